/*
 * Converts a boolean binding value to a Visibility, with the converter parameter choosing the
 * mapping: 1 shows on true, -1 shows on false. Any other parameter, or input that cannot be
 * converted, gives Visible. ConvertBack turns Visible into 1 and every other Visibility into -1.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LaserHeadMonitor
{
    class BoolToVisibilityConverter : IValueConverter
    {

        #region IValueConverter 成员
        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>显示值
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>若为1 当value为true 显示 false 当value为true 隐藏（xml调为-1）
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Accepts a bool, a number (nonzero is true) or the text "True"/"False". A null
                // value gives false. A null parameter becomes 0, so it reaches the fallback branch
                // below.
                bool IsShow = System.Convert.ToBoolean(value);
                int p = System.Convert.ToInt32(parameter);
                if (p == 1)
                {
                    if (IsShow)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        // Hidden still reserves layout space, unlike Collapsed. For example, value
                        // false with parameter "1" from XAML keeps the element's slot empty.
                        return Visibility.Hidden;
                    }
                }
                else if (p == -1)
                {
                    if (IsShow)
                    {
                        return Visibility.Hidden;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                else
                {
                    //ERR
                    return Visibility.Visible;
                }
            }
            catch
            {
                // For example, a value of "abc" makes ToBoolean throw, and the element stays
                // Visible.
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>可视性
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns> 若为Visible 返回1当value为true 显示 显示当value为false 相反返回-1
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A value that is not a boxed Visibility makes this cast throw. The catch then
                // falls through to the default of 1 below.
                Visibility vb = (Visibility)value;
                if (vb == Visibility.Visible)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            catch { }
            return 1;
        }
        #endregion
    }
}
