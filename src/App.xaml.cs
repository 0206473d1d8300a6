using System;
using System.Globalization;
using System.Windows;

namespace LaserHeadMonitor
{
    public enum BSKType
    {
        BS12K,
        KE
    }

    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The program's folder, with no trailing separator.
        /// </summary>
        public static string Path = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');

        public static bool bSimulationMode = false;

        public static BSKType AppBSKType = BSKType.BS12K;

        /// <summary>
        /// Each start argument is optional and may come in any order: a StartType name, a BSKType
        /// name and "Simulation". The saved language applies to the resources from here on.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            LaserHeadMonitor.Properties.Resources.Culture = new CultureInfo(CommunicationData.SaveSource.Language);
            StartType startType = StartType.Normal;
            foreach (string arg in e.Args)
            {
                if (Enum.TryParse(arg, out StartType type) && Enum.IsDefined(typeof(StartType), type))
                {
                    startType = type;
                }
                else if (Enum.TryParse(arg, out BSKType bskType) && Enum.IsDefined(typeof(BSKType), bskType))
                {
                    AppBSKType = bskType;
                }
                else if (arg == "Simulation")
                {
                    bSimulationMode = true;
                }
            }
            CommunicationData.Source.StartType = startType;
            if (startType == StartType.Overflow)
            {
                MainWindow = new MainWindowForOverflow();
            }
            else
            {
                MainWindow = new MainWindow();
            }
            MainWindow.Show();
        }
    }
}
