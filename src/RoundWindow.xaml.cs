/*
 * A UserControl that only raises RoundClosed on a double-click, leaving the actual closing to
 * subscribers; if nothing is subscribed, the double-click does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LaserHeadMonitor
{
    /// <summary>
    /// RoundWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RoundWindow : UserControl
    {
        public event Action RoundClosed;
        public RoundWindow()
        {
            InitializeComponent();
        }

        #region 方法

        #region 鼠标双击关闭窗口


        private void UserControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RoundClosed?.Invoke();
        }

        #endregion


        #endregion

    }
}
