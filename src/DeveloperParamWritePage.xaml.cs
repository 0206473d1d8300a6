using System.Windows;
using System.Windows.Controls;

namespace LaserHeadMonitor
{
    /// <summary>
    /// DeveloperParamWritePage.xaml 的交互逻辑
    /// </summary>
    public partial class DeveloperParamWritePage : Page
    {
        private DataSource datasource = CommunicationData.Source;

        /// <summary>
        /// While the page is shown the polling leaves registers 40 to 46 alone, so it does not
        /// overwrite what is being typed.
        /// </summary>
        public DeveloperParamWritePage()
        {
            InitializeComponent();
            datasource.IsDeveloperParamSetting = true;
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            datasource.IsDeveloperParamSetting = false;
        }
        #region button

        private void Write(object sender, RoutedEventArgs e)
        {
            ModbusHelper.GlobalModbusHelper.SetDeveloperParamWriteCommand(datasource.OpticalRatio, datasource.LeadScrew, datasource.FocusPowerOnBack, datasource.DeveloperParamEditable1, datasource.StrayLightAlarmSensitivity, datasource.DeveloperParamEditable2, datasource.DeveloperParamEditable3);
            Monitor.PageClosed?.Invoke();
        }
        private void Cancel(object sender, RoutedEventArgs e)
        {
            Monitor.PageClosed?.Invoke();
        }
        #endregion
    }
}
