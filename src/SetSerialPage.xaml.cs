/*
 * Lets the user change the device serial number: opening the page requests the current value, and
 * confirming sends the typed text and closes the page.
 */
using System.Net.WebSockets;
using System.Windows;
using System.Windows.Controls;

namespace LaserHeadMonitor
{
    /// <summary>
    /// SetSerialPage.xaml 的交互逻辑
    /// </summary>
    public partial class SetSerialPage : Page
    {
        public SetSerialPage()
        {
            InitializeComponent();
            ClientHelper.GlobalClientHelper.SendGetSerialCommand(false);
        }
        #region button

        private void ChangeSerial(object sender, RoutedEventArgs e)
        {
            // A failed send is only logged, and the page closes whether or not it succeeded.
            try
            {
                ClientHelper.GlobalClientHelper.SendSetSerialCommand(textSerial.Text);
            }
            catch
            {
                LogHelper.Error(Properties.Resources.设置序列号错误);

            }
            Monitor.PageClosed?.Invoke();
        }
        private void Cancel(object sender, RoutedEventArgs e)
        {
            Monitor.PageClosed?.Invoke();
        }
        #endregion
    }
}
