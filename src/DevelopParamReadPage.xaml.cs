/*
 * Code-behind page whose Cancel handler raises the shared Monitor.PageClosed callback; the ?.
 * skips the call when nothing is subscribed.
 */
using System.Windows;
using System.Windows.Controls;

namespace LaserHeadMonitor
{
    /// <summary>
    /// DevelopParamReadPage.xaml 的交互逻辑
    /// </summary>
    public partial class DevelopParamReadPage : Page
    {
        public DevelopParamReadPage()
        {
            InitializeComponent();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            Monitor.PageClosed?.Invoke();
        }

    }

}
