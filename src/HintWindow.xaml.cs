/*
 * WPF window code-behind that adds no logic beyond its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace LaserHeadMonitor
{
    /// <summary>
    /// HintWindow.xaml 的交互逻辑
    /// </summary>
    public partial class HintWindow : Window
    {
        public HintWindow()
        {
            // Without this call the controls declared in the XAML are never created.
            InitializeComponent();
        }
    }

}
