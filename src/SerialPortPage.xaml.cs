using System.Windows;
using System.Windows.Controls;

namespace LaserHeadMonitor
{
    /// <summary>
    /// SerialPortPage.xaml 的交互逻辑
    /// </summary>
    public partial class SerialPortPage : Page
    {
        public SerialPortPage()
        {
            InitializeComponent();
            ModbusHelper.COMs = ModbusHelper.MulGetHardwareInfo();
            comboCOM.ItemsSource = ModbusHelper.COMs;
            comboCOM.SelectedItem = CommunicationData.SaveSource.COM;
        }
        #region button

        /// <summary>
        /// The Modbus loop opens the saved port at its next attempt; with nothing chosen the old
        /// port stays.
        /// </summary>
        private void Save(object sender, RoutedEventArgs e)
        {
            if (comboCOM.SelectedItem is string com)
            {
                CommunicationData.SaveSource.COM = com;
                EMXMLConfig.WriteXMLFile(CommunicationData.prameterFilePath, CommunicationData.SaveSource);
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
