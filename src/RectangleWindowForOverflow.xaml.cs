/*
 * A UserControl that only raises RectangleClosed when double-clicked; removing or hiding it is up
 * to the subscriber, and with no subscriber attached the double-click has no effect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LaserHeadMonitor
{
    /// <summary>
    /// RectangleWindowForOverflow.xaml 的交互逻辑
    /// </summary>
    public partial class RectangleWindowForOverflow : UserControl
    {
        public event Action RectangleClosed;
        public RectangleWindowForOverflow()
        {
            InitializeComponent();
        }

        #region 方法

        #region 鼠标双击关闭窗口


        private void UserControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RectangleClosed?.Invoke();
        }

        #endregion


        #endregion

    }
}
