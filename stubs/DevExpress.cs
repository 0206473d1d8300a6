// Stand-in for DevExpress WPF (DevExpress.Xpf.Core themes and DevExpress.Xpf.Charts), which no
// registry here serves. It is a renderer, so this plain replacement only keeps what it is handed
// and draws nothing.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/charts", "DevExpress.Xpf.Charts")]

namespace DevExpress.Xpf.Core
{
    public class Theme
    {
        public string Name { get; private set; }

        public static Theme FindTheme(string name)
        {
            return new Theme { Name = name };
        }
    }

    public static class ThemeManager
    {
        private static readonly Dictionary<DependencyObject, Theme> themes = new Dictionary<DependencyObject, Theme>();

        /// <summary>
        /// This stub only records the theme; DevExpress applies it to the element's look.
        /// </summary>
        public static void SetTheme(DependencyObject element, Theme theme)
        {
            themes[element] = theme;
        }
    }
}

namespace DevExpress.Xpf.Charts
{
    [ContentProperty("Diagram")]
    public class ChartControl : Control
    {
        public XYDiagram2D Diagram { get; set; }
    }

    public class XYDiagram2D : DependencyObject
    {
        public List<SplineSeries2D> Series { get; } = new List<SplineSeries2D>();

        public AxisY2D AxisY { get; set; }
    }

    public class AxisY2D : DependencyObject
    {
        public Range VisualRange { get; set; }
    }

    public class Range : DependencyObject
    {
        public object MinValue { get; set; }

        public object MaxValue { get; set; }
    }

    public class SplineSeries2D : DependencyObject
    {
        public string DisplayName { get; set; }

        public List<KeyValuePair<double, double>> Points { get; } = new List<KeyValuePair<double, double>>();

        public void AddPoint(double argument, double value)
        {
            Points.Add(new KeyValuePair<double, double>(argument, value));
        }
    }
}
