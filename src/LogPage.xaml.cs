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

        /// <summary>
        /// The log box has one parent, so the page holds it only while it is shown.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            LogContainer.Child = FloatingWindow.GlobalInst.LogBox;
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            LogContainer.Child = null;
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            // Static hook on Monitor; with no handler attached, clicking does nothing.
            Monitor.PageClosed?.Invoke();
        }
    }
}
