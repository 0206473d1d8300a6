/*
 * Edits the head's alarm thresholds, bound to the shared DataSource, and sends them on Write. A
 * flag set on construction and cleared on unload stops the polling from refreshing the edited
 * values in between. Write picks the sender that matches the saved connection type, passes all
 * twelve values, and then closes the page through Monitor.PageClosed, as Cancel does.
 */
using System.Windows;
using System.Windows.Controls;

namespace LaserHeadMonitor
{
    /// <summary>
    /// SetConfigPage.xaml 的交互逻辑
    /// </summary>
    public partial class SetConfigPage : Page
    {
        private DataSource datasource = CommunicationData.Source;

        /// <summary>
        /// While the page is shown the polling leaves the thresholds alone, so it does not
        /// overwrite what is being typed.
        /// </summary>
        public SetConfigPage()
        {
            InitializeComponent();
            datasource.IsConfigSetting = true;
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing the flag here, instead of in Write or Cancel, lets the polling refresh the
            // thresholds again whichever button closed the page.
            datasource.IsConfigSetting = false;
        }
        #region button

        private void Write(object sender, RoutedEventArgs e)
        {
            // With ConnectType.PLC the default branch sends nothing, but the page still closes.
            switch (CommunicationData.SaveSource.MonitorConnectType)
            {
                case ConnectType.Wifi:
                    ClientHelper.GlobalClientHelper.SendSetConfigCommand(datasource.Config_Offset, datasource.Config_UpTmp, datasource.Config_DownTmp, datasource.Config_FcsTmp, datasource.Config_ColTmp, datasource.Config_TempRise, datasource.Config_TRiseProm, datasource.Config_TempProm, datasource.Config_ColProm, datasource.Config_CavPre, datasource.ForbiddenDewTempDiffAlarm, datasource.DewTempLimit);
                    break;
                case ConnectType.ModBus:
                    ModbusHelper.GlobalModbusHelper.SetConfigCommand(datasource.Config_Offset, datasource.Config_UpTmp, datasource.Config_DownTmp, datasource.Config_FcsTmp, datasource.Config_ColTmp, datasource.Config_TempRise, datasource.Config_TRiseProm, datasource.Config_TempProm, datasource.Config_ColProm, datasource.Config_CavPre, datasource.ForbiddenDewTempDiffAlarm, datasource.DewTempLimit);
                    break;
                default:
                    break;
            }
            // The page closes once the command is handed to the helper; whether the head accepted
            // it is not checked here.
            Monitor.PageClosed?.Invoke();
        }
        private void Cancel(object sender, RoutedEventArgs e)
        {
            Monitor.PageClosed?.Invoke();
        }
        #endregion
    }
}
