/*
 * Maps a ConnectType to Visibility by the converter parameter: 0 shows only for Wifi, 1 shows only
 * for ModBus, and 2 shows for every type except PLC. Any other parameter or a conversion failure
 * collapses the element. ConvertBack inverts parameters 0 and 1 between Wifi and ModBus and
 * returns Wifi for anything else.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LaserHeadMonitor
{
    class ConnectTypeToVisibilityConverter : IValueConverter
    {

        #region IValueConverter 成员
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A null value makes this cast throw, and the catch below collapses the element.
                ConnectType type = (ConnectType)value;
                int p = System.Convert.ToInt32(parameter);
                if (p == 0)
                {
                    if (type == ConnectType.Wifi)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (p == 1)
                {
                    if (type == ConnectType.ModBus)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (p == 2)
                {
                    // Parameter 2 inverts the sense: here a matching type hides the element.
                    if (type == ConnectType.PLC)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                else
                {
                    //ERR
                    return Visibility.Collapsed;
                }
            }
            catch
            {
                // For example, a parameter of "x" fails ToInt32 and ends here.
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // With parameter 0, Visible means Wifi and any hidden state means ModBus;
                // parameter 1 swaps the two.
                Visibility vb = (Visibility)value;
                int p = System.Convert.ToInt32(parameter);
                if (p == 0)
                {
                    if (vb == Visibility.Visible)
                    {
                        return ConnectType.Wifi;
                    }
                    else
                    {
                        return ConnectType.ModBus;
                    }
                }
                else if (p == 1)
                {
                    if (vb == Visibility.Visible)
                    {
                        return ConnectType.ModBus;
                    }
                    else
                    {
                        return ConnectType.Wifi;
                    }
                }
                else
                {
                    return ConnectType.Wifi;
                }
            }
            catch { }
            // Reached when the cast or the parameter conversion throws.
            return ConnectType.Wifi;
        }
        #endregion
    }
}
