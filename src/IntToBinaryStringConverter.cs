/*
 * Shows an integer as base-2 text and parses text back to an integer, returning "" or 0 when
 * conversion fails.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LaserHeadMonitor
{
    class IntToBinaryStringConverter : IValueConverter
    {
        #region IValueConverter 成员
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                int i = System.Convert.ToInt32(value);

                // For example, 5 becomes "101", and -1 becomes 32 ones, its two's-complement bits.
                return System.Convert.ToString(i, 2);
            }
            catch { }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string str = value as string;
                // Convert.ToInt32 of a null string gives 0. Text it cannot parse throws and also
                // ends as 0.
                return System.Convert.ToInt32(str);
            }
            catch { }
            return 0;
        }
        #endregion
    }
}
