/*
 * Hosts one of three views in a draggable floating window by swapping its Content. It opens on the
 * round view, which becomes the rectangle view while the mouse is over the window. Closing either
 * of those opens the monitor view. Minimizing the monitor returns to the round view, and closing
 * it closes the window. IsMonitor stops hovering from replacing the monitor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LaserHeadMonitor
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : FloatingWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            ShowRound();
        }
        private void ShowMonitor()
        {
            try
            {
                Monitor monitor = new Monitor();
                monitor.MonitorMinimized += ShowRound;
                // Closing the monitor view closes the whole window.
                monitor.MonitorClosed += Close;
                this.Content = monitor;
                // Set after the swap so the hover handlers leave the monitor in place.
                IsMonitor = true;
            }
            catch
            {
                // If the view's constructor throws, Content and IsMonitor keep their previous
                // values.
                LogHelper.Error(Properties.Resources.页面切换错误);
            }
        }
        private void ShowRound()
        {
            try
            {
                RoundWindow roundWindow = new RoundWindow();
                roundWindow.RoundClosed += ShowMonitor;
                this.Content=roundWindow;
                IsMonitor = false;
            }
            catch
            {
                LogHelper.Error(Properties.Resources.页面切换错误);
            }
        }
        private void ShowRectangle()
        {
            try
            {
                RectangleWindow rectangle = new RectangleWindow();
                rectangle.RectangleClosed += ShowMonitor;
                this.Content = rectangle;
                IsMonitor = false;
            }
            catch
            {
                LogHelper.Error(Properties.Resources.页面切换错误);
            }
        }
        private void FloatingWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // Left button only, because DragMove needs the left button to be held down.
                this.DragMove();
            }
        }

        private void FloatingWindow_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!IsMonitor)
            {
                ShowRectangle();
            }
        }

        private void FloatingWindow_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!IsMonitor)
            {
                ShowRound();
            }
        }
    }
}
