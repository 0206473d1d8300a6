#pragma warning disable CS8632
#pragma warning disable CS0168
#pragma warning disable CS0219
using LaserHeadMonitor._6_Helper.OP.OP_Entity;
using LaserHeadMonitor._6_Helper.SECSGEM.Entity;
using LaserHeadMonitor._6_Helper.Utility;
using LaserHeadMonitor.Communication.Dtos;
using LaserHeadMonitor.Communication.MachineDtos;
using LaserHeadMonitor.Communication.MachineDtos.DeviceMessage;
using LaserHeadMonitor.Communication.MachineDtos.EquipmentMessage;
using LaserHeadMonitor.Communication.MachineDtos.Message;
using LaserHeadMonitor.SystemSetting;
using LaserHeadMonitor.View;
using System.Windows;
using System.Windows.Controls;

namespace LaserHeadMonitor._1_Page
{
    /// <summary>
    /// HintWindow.xaml 的交互逻辑
    /// </summary>
    public partial class HintWindow : Window
    {
        /// <summary>
        /// No message is passed in or set here, so the window's text comes from its XAML layout.
        /// </summary>
        public HintWindow()
        {
            // Must run first: it builds the controls from the XAML, and without it the window
            // opens empty.
            InitializeComponent();
        }
    }

}
