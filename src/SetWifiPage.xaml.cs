/*
 * Configures the device's WiFi: opening requests current settings, Connect sends the typed ID and
 * password, and DisConnect sends empty values. The page stays open after either and closes only on
 * Cancel.
 */
using System.Net.WebSockets;
using System.Windows;
using System.Windows.Controls;

namespace LaserHeadMonitor
{
    /// <summary>
    /// SetWifiPage.xaml 的交互逻辑
    /// </summary>
    public partial class SetWifiPage : Page
    {
        public SetWifiPage()
        {
            InitializeComponent();
            ClientHelper.GlobalClientHelper.SendGetWifiCommand(false);
        }
        #region button

        private void DisConnect(object sender, RoutedEventArgs e)
        {
            try
            {
                ClientHelper.GlobalClientHelper.SendSetWifiCommand("", "");
            }
            catch
            {
                 LogHelper.Error(Properties.Resources.断开WIFI错误);
            }
        }
        private void Connect(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both fields go as typed, with no check for empty values; a send failure is
                // logged and the page stays open.
                ClientHelper.GlobalClientHelper.SendSetWifiCommand(textID.Text, textPassword.Text);
            }
            catch
            {
                 LogHelper.Error(Properties.Resources.设置WIFI错误);
            }
        }
        private void Cancel(object sender, RoutedEventArgs e)
        {
            Monitor.PageClosed?.Invoke();
        }
        #endregion
    }
}
