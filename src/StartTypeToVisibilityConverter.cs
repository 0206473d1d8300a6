/*
 * Two one-way converters that compare a StartType value with a StartType parameter: the first
 * shows the element only on a match, the second only on a mismatch.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LaserHeadMonitor
{
    class StartTypeEqualToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            StartType t1 = (StartType)value;
            // The parameter must be a boxed StartType, for example from x:Static. A plain XAML
            // string makes this cast throw, and nothing here catches it.
            StartType t2 = (StartType)parameter;
            if (t1 == t2)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Only OneWay");
        }

    }

    class StartTypeNotEqualToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            StartType t1 = (StartType)value;
            // Same comparison as above with the result inverted, and the same requirement that the
            // parameter be a StartType.
            StartType t2 = (StartType)parameter;
            if (t1 == t2)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Only OneWay");
        }

    }
}
