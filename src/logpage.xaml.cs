using System.Windows;
using System.Windows.Controls;

namespace LaserHeadMonitor
{
    public partial class LogPage : Page
    {
        public LogPage()
        {
            InitializeComponent();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            // Static hook on Monitor; with no handler attached, clicking does nothing.
            Monitor.PageClosed?.Invoke();
        }
    }
}
