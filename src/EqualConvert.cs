/*
 * One-way converter that reports whether the bound value equals the converter parameter;
 * ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LaserHeadMonitor
{
    class EqualConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Equals on boxed values checks both type and value, so int 1 and string "1" differ. A
            // null value yields null, not false.
            return value?.Equals(parameter);

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Only OneWay");
        }


    }
}
