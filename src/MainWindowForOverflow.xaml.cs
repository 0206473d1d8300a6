/*
 * Shows a rectangle view sized to fill this window, and when that view reports closing, opens a
 * separate borderless, topmost window hosting a Monitor. IsMonitor keeps a second monitor window
 * from opening while one is open.
 */
using System.Windows;
using System.Windows.Input;

namespace LaserHeadMonitor
{
    public partial class MainWindowForOverflow : FloatingWindow
    {
        public MainWindowForOverflow()
        {
            InitializeComponent();
            InitializeRectangleWindow();
        }

        private void InitializeRectangleWindow()
        {
            RectangleWindowForOverflow rectangle = new();
            rectangle.RectangleClosed += ShowMonitor;
            // The window takes the rectangle's size, so its size follows the rectangle's size when
            // it is built.
            Width = rectangle.Width;
            Height = rectangle.Height;
            Content = rectangle;
            IsMonitor = false;
        }

        private void ShowMonitor()
        {
            if (!IsMonitor)
            {

                Window newWindow = new()
                {
                    AllowsTransparency = true,
                    WindowStyle = WindowStyle.None,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    Topmost = true,
                };
                // With no title bar, a left-button press anywhere in the window starts a drag to
                // move it.
                newWindow.MouseDown += (sender, e) =>
                {
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        newWindow.DragMove();
                    }
                };
                // Clearing the flag on close lets a later RectangleClosed open a new monitor
                // window.
                newWindow.Closed += (sender, e) => { IsMonitor = false; };

                Monitor monitor
                    = new();
                // Minimizing or closing the monitor closes its host window, and that window's
                // Closed handler then clears IsMonitor.
                monitor.MonitorMinimized += newWindow.Close;
                monitor.MonitorClosed += newWindow.Close;
                newWindow.Content = monitor;
                IsMonitor = true;
                newWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                newWindow.Show();
            }
        }
    }
}
