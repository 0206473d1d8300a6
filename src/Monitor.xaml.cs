/*
 * Hosts the main monitoring control. Popup menus open settings and tool pages into one floating
 * frame, and the link-type and language menus save their choices to the XML config held in
 * CommunicationData.SaveSource. The static PageClosed and PageChanged delegates are bound to this
 * instance's frame methods, so pages can close or swap the frame through the type without a
 * reference to the control. A firmware update builds a start folder from the language, the device
 * type and MV, then passes a chosen .bin file to the client's HTTP server and update command.
 * Minimize and close only raise events for the host to act on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using System.Windows.Shapes;
using LaserHeadMonitor.Properties;

namespace LaserHeadMonitor
{
    /// <summary>
    /// Monitor.xaml 的交互逻辑
    /// </summary>
    public partial class Monitor : UserControl
    {
        /// <summary>
        /// Static and reassigned by every Monitor constructor, so after construction it targets the
        /// frame of the most recently built control; it is null until one is built.
        /// </summary>
        public static Action PageClosed;
        /// <summary>
        /// Bound the same way as PageClosed; the page passed in replaces whatever the floating
        /// frame is showing.
        /// </summary>
        public static Action <Page> PageChanged;
        public Monitor()
        {
            InitializeComponent();
            // Maps each language radio button to the culture name that BtnLanguage_Click saves; a
            // button left out of this map would make that lookup throw.
            dicLanguage.Add(radio_Chinese, "zh-CN");
            dicLanguage.Add(radio_Czech, "cs-CZ");
            dicLanguage.Add(radio_German, "de-DE");
            dicLanguage.Add(radio_English, "en-US");
            dicLanguage.Add(radio_Spanish, "es-ES");
            dicLanguage.Add(radio_French, "fr-FR");
            dicLanguage.Add(radio_Italian, "it-IT");
            dicLanguage.Add(radio_Japanese, "ja-JP");
            dicLanguage.Add(radio_Korean, "ko-KR");
            dicLanguage.Add(radio_Russian, "ru-RU");
            dicLanguage.Add(radio_Portuguese, "pt-PT");
            dicLanguage.Add(radio_Turkish, "tr-TR");
            dicLanguage.Add(radio_Vietnamese, "vi-VN");
            dicLanguage.Add(radio_Hungarian, "hu-HU");
            dicLanguage.Add(radio_Polish, "pl-PL");
            PageClosed = CloseFloatingPage;
            PageChanged = ChangeFloatingPage;
            // Checked only once, at construction: choosing or leaving PLC later through the link
            // menu does not hide or show SetOffsetsThresholds again until a new Monitor is built.
            if (CommunicationData.SaveSource.MonitorConnectType == ConnectType.PLC)
            {
                SetOffsetsThresholds.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Created once with the control and reused on every show, so each button press reopens the
        /// same window instance rather than a new one.
        /// </summary>
        private ErrorRecordChartWindow errorChartWindow = new ErrorRecordChartWindow();
        private RealtimeRecordChartWindow realtimeChartWindow = new RealtimeRecordChartWindow();
        private Dictionary<RadioButton, string> dicLanguage = new Dictionary<RadioButton, string>();

        #region 设置界面按键事件

        private void ShowSerialPortPage(object sender, RoutedEventArgs e)
        {
            // Each menu handler builds a fresh page, so no page state carries over from an earlier
            // showing, and then closes the popup that launched it.
            FloatingPage.Navigate(new SerialPortPage());
            SettingPopMenu.IsOpen = false;
        }

        private void ShowIpAndPortPage(object sender, RoutedEventArgs e)
        {
            FloatingPage.Navigate(new SetIpAndPortPage());
            SettingPopMenu.IsOpen = false;
        }

        private void ShowSetSerialPage(object sender, RoutedEventArgs e)
        {
            FloatingPage.Navigate(new SetSerialPage());
            SettingPopMenu.IsOpen = false;
        }

        private void ShowSetWifiPage(object sender, RoutedEventArgs e)
        {
            FloatingPage.Navigate(new SetWifiPage());
            SettingPopMenu.IsOpen = false;
        }

        private void ShowSetConfigPage(object sender, RoutedEventArgs e)
        {
            FloatingPage.Navigate(new SetConfigPage());
            SettingPopMenu.IsOpen = false;
        }

        private void ShowDeveloperParamReadPage(object sender, RoutedEventArgs e)
        {
            FloatingPage.Navigate(new DevelopParamReadPage());
            SettingPopMenu.IsOpen = false;
        }

        private void ShowDeveloperParamWritePage(object sender, RoutedEventArgs e)
        {
            // The write option navigates to PasswordPage, not to a parameter page.
            FloatingPage.Navigate(new PasswordPage());
            SettingPopMenu.IsOpen = false;
        }

        #endregion

        #region 其他界面的按键事件

        private void ShowStateMonitorPage(object sender, RoutedEventArgs e)
        {
            FloatingPage.Navigate(new StateMonitorPage());
            OtherPopMenu.IsOpen = false;
        }

        private void ShowLogPage(object sender, RoutedEventArgs e)
        {
            FloatingPage.Navigate(new LogPage());
            OtherPopMenu.IsOpen = false;
        }
        #endregion



        private void SettingMenuOpen(object sender, RoutedEventArgs e)
        {
            SettingPopMenu.IsOpen = true;
        }
        private void OtherMenuOpen(object sender, RoutedEventArgs e)
        {
            OtherPopMenu.IsOpen = true;
        }

        /// <summary>
        /// Closes first, so the outgoing page is cleared and its journal entry removed before the
        /// new page is navigated to.
        /// </summary>
        private void ChangeFloatingPage(Page page)
        {
            CloseFloatingPage();
            FloatingPage.Navigate(page);
        }

        /// <summary>
        /// Clearing Content empties the frame, and RemoveBackEntry drops the most recent back-stack
        /// entry, so the closed page cannot be returned to through frame navigation.
        /// </summary>
        private void CloseFloatingPage()
        {
            FloatingPage.Content = null;
            FloatingPage.NavigationService.RemoveBackEntry();
        }

        #region 窗口按钮事件
        public event Action MonitorMinimized;
        private void Minimize_Click(object sender, RoutedEventArgs e)
        {
            // The control does not minimize anything itself; a host subscribed to MonitorMinimized
            // does, and with no subscriber the click has no effect.
            MonitorMinimized?.Invoke();
        }
        public event Action MonitorClosed;
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as minimize: closing is left entirely to MonitorClosed subscribers.
            MonitorClosed?.Invoke();
        }
        #endregion

        #region 切换其他事件处理函数
        private void BtnLinkType_Click(object sender, RoutedEventArgs e)
        {
            LinkTypePopMenu.IsOpen = true;
        }
        private void BtnLanguageType_Click(object sender, RoutedEventArgs e)
        {
            LanguageTypePopMenu.IsOpen = true;
        }

        private void BtnUpdateFirmware_Click(object sender, RoutedEventArgs e)
        {
            // The update runs only over the Wifi link and with an HTTP server present, because the
            // chosen file is served through that server further down; otherwise the click is
            // ignored.
            if (CommunicationData.SaveSource.MonitorConnectType != ConnectType.Wifi || ClientHelper.GlobalClientHelper.HttpServer == null)
            {
                return;
            }
            // The start folder is App.Path\Firmware\, then a zh-CN or other-language subfolder,
            // then a device-type subfolder. It only sets the dialog's initial directory, so the
            // user can still browse elsewhere.
            string path = App.Path + "\\Firmware\\" ;
            if (CommunicationData.SaveSource.Language == "zh-CN")
            {
                path += "固件升级\\";
            }
            else
            {
                path += "Update\\";
            }
            switch (CommunicationData.Source.Type)
            {
                case 1:
                    // X4 pads to at least four hex digits and Substring keeps the last four. For
                    // example, MV 512 gives "0200", and MV 0x10300 gives "10300" and then "0300".
                    // Any other ending shows the update error message and returns without opening
                    // the dialog.
                    string MVHex = CommunicationData.Source.MV.ToString("X4");
                    string FirmwareHex = MVHex.Substring(MVHex.Length-4);
                    if (CommunicationData.SaveSource.Language == "zh-CN")
                    {
                        if (FirmwareHex == "0200")
                        {
                            path += "BS模拟量V200\\";
                        }
                        else if (FirmwareHex == "0300")
                        {
                            path += "BS模拟量V300\\";
                        }
                        else
                        {
                            FloatingWindow.GlobalInst.FirmwareUpdatingMsg = Properties.Resources.固件更新错误;
                            return;
                        }
                    }
                    else
                    {

                        if (FirmwareHex == "0200")
                        {
                            path += "BSAnalogV200\\";
                        }
                        else if (FirmwareHex == "0300")
                        {
                            path += "BSAnalogV300\\";
                        }
                        else
                        {
                            FloatingWindow.GlobalInst.FirmwareUpdatingMsg = Properties.Resources.固件更新错误;
                            return;
                        }
                    }
                    break;
                case 2:
                    if (CommunicationData.SaveSource.Language == "zh-CN")
                    {
                        path += "BS总线\\";
                    }
                    else
                    {
                        path += "BSEthercat\\";
                    }
                    break;
                // Type 3 adds no subfolder, so the dialog starts in the language folder; any type
                // not listed uses BM.
                case 3:
                    break;
                default:
                    path += "BM\\";
                    break;
            }
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "(*.bin)|*.bin";
            dlg.InitialDirectory = path;
            // The upload steps run only when the user confirms a file; cancelling leaves the
            // updating flag and message untouched.
            if ((bool)dlg.ShowDialog())
            {
                FloatingWindow.GlobalInst.IsFirmwareUpdating = true;
                FloatingWindow.GlobalInst.FirmwareUpdatingMsg = "Upadating!";
                string directoryName = System.IO.Path.GetDirectoryName(dlg.FileName);
                // The server root becomes the chosen file's folder. Only that folder's last name,
                // the server address and the file name go into the command; for example,
                // ...\Update\BM\a.bin sends "BM" and "a.bin".
                ClientHelper.GlobalClientHelper.HttpServer.SetRootDir(directoryName);
                string dirName = directoryName.Split("\\".ToArray()).Last();
                ClientHelper.GlobalClientHelper.SendUpdateFirmwareCommand(dirName, ClientHelper.GlobalClientHelper.HttpServer.IP, ClientHelper.GlobalClientHelper.HttpServer.Port, dlg.SafeFileName);
            }


        }

        private void LinkTypePopMenu_Closed(object sender, EventArgs e)
        {
            // Runs when the popup closes: the checked radio becomes the saved link type. The
            // config file is written even if no radio is checked, in which case the old type is
            // kept.
            if (this.radio_Wifi.IsChecked == true)
            {
                CommunicationData.SaveSource.MonitorConnectType = ConnectType.Wifi;
            }
            else if (this.radio_ModBus.IsChecked == true)
            {
                CommunicationData.SaveSource.MonitorConnectType = ConnectType.ModBus;
            }
            else if (this.radio_PLC.IsChecked == true)
            {
                CommunicationData.SaveSource.MonitorConnectType = ConnectType.PLC;
            }
            EMXMLConfig.WriteXMLFile(CommunicationData.prameterFilePath, CommunicationData.SaveSource);
        }
        private void LinkTypePopMenu_Opened(object sender, EventArgs e)
        {
            // Resyncs the radios from the saved type on every open, so the popup reflects the
            // stored setting, including changes made outside this menu.
            this.radio_Wifi.IsChecked = (CommunicationData.SaveSource.MonitorConnectType== ConnectType.Wifi);
            this.radio_ModBus.IsChecked = (CommunicationData.SaveSource.MonitorConnectType == ConnectType.ModBus);
            this.radio_PLC.IsChecked = (CommunicationData.SaveSource.MonitorConnectType == ConnectType.PLC);
        }

        private void BtnLanguage_Click(object sender, RoutedEventArgs e)
        {
            // Relies on e.Source being a radio button registered in dicLanguage, since any other
            // source fails the cast or the lookup. The choice is saved at once, but nothing here
            // re-applies resources to the open UI.
            RadioButton radio =  (RadioButton)e.Source;
            CommunicationData.SaveSource.Language = dicLanguage[radio];
            EMXMLConfig.WriteXMLFile(CommunicationData.prameterFilePath, CommunicationData.SaveSource);
        }

        #endregion

        private void ShowErrorChartWindow(object sender, RoutedEventArgs e)
        {
            errorChartWindow.Show();
        }

        private void ShowRealtimeChartWindow(object sender, RoutedEventArgs e)
        {
            // Reinitialized before every show, unlike the error chart, which is shown as it is.
            realtimeChartWindow.InitializeRecord();
            realtimeChartWindow.Show();
        }
    }
}
