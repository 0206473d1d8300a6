/*
 * Shows device state, requesting it on opening and on each refresh press, but only when the saved
 * connection type is WiFi; other connection types send nothing from this page.
 */
using System.Net.WebSockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace LaserHeadMonitor
{
    /// <summary>
    /// StateMonitorPage.xaml 的交互逻辑
    /// </summary>
    public partial class StateMonitorPage : Page
    {
        public StateMonitorPage()
        {
            InitializeComponent();
            if (CommunicationData.SaveSource.MonitorConnectType == ConnectType.Wifi)
            {
                // Same request as the refresh button, so the page starts with current state.
                ClientHelper.GlobalClientHelper.SendGetStateCommand(true);
            }
        }
        #region button

        private void UpdateState(object sender, RoutedEventArgs e)
        {
            if (CommunicationData.SaveSource.MonitorConnectType == ConnectType.Wifi)
            {
                ClientHelper.GlobalClientHelper.SendGetStateCommand(true);
            }
        }
        private void Cancel(object sender, RoutedEventArgs e)
        {
            Monitor.PageClosed?.Invoke();
        }
        #endregion

    }
}
