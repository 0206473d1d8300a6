/*
 * Shows a value as integer text and parses text back to an integer, using "" and 0 as fallbacks on
 * failure.
 */
using System;
using System.Windows.Data;

namespace LaserHeadMonitor
{
    class IntToStringConverter : IValueConverter
    {
        #region IValueConverter 成员
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A double is rounded half-to-even, so 2.5 shows as "2" and 3.5 as "4".
                int i = System.Convert.ToInt32(value);

                return i.ToString();
            }
            catch { }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string str = value as string;
                // Null gives 0; empty or non-numeric text throws and also ends as 0.
                return System.Convert.ToInt32(str);
            }
            catch { }
            return 0;
        }
        #endregion
    }
}
