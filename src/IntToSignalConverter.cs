/*
 * Maps the integer 1 to the resource text 有 and everything else, including unconvertible input, to
 * 无. ConvertBack turns 有 back into 1 and any other text into 0.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LaserHeadMonitor
{
    class IntToSignalConverter : IValueConverter
    {
        #region IValueConverter 成员
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                int i = System.Convert.ToInt32(value);

                // Only exactly 1 counts; 2, 0 or a negative value all show 无.
                if (i == 1)
                {
                    return Properties.Resources.有;
                }
                else
                {
                    return Properties.Resources.无;
                }
            }
            catch
            {
                return Properties.Resources.无;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string str = value as string;
                // The comparison uses the resource text for the current UI culture, so the string
                // must come from that same resource.
                if (str == Properties.Resources.有)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            catch { }
            return 0;
        }
        #endregion
    }
}
