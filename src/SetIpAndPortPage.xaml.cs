using System.Windows;
using System.Windows.Controls;

namespace LaserHeadMonitor
{
    /// <summary>
    /// SetIpAndPortPage.xaml 的交互逻辑
    /// </summary>
    public partial class SetIpAndPortPage : Page
    {
        public SetIpAndPortPage()
        {
            InitializeComponent();
        }
        #region button

        /// <summary>
        /// The bindings write only here; a port that is not a number is refused by its binding and
        /// the old one stays. ClientHelper reconnects to the saved address once its socket closes.
        /// </summary>
        private void Save(object sender, RoutedEventArgs e)
        {
            textIP.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            textPort.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            EMXMLConfig.WriteXMLFile(CommunicationData.prameterFilePath, CommunicationData.SaveSource);
            Monitor.PageClosed?.Invoke();
        }
        private void Cancel(object sender, RoutedEventArgs e)
        {
            Monitor.PageClosed?.Invoke();
        }
        #endregion
    }
}
