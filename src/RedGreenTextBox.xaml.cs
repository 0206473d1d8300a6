/*
 * A text box that carries two extra true/false flags as dependency properties, both false by
 * default, so markup can bind to them or use them in style triggers. The class only stores the
 * flags and never sets them itself.
 */
namespace LaserHeadMonitor
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// RedGreenTextBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RedGreenTextBox : TextBox
    {
        public RedGreenTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The registered name must stay "IsValueWarning", matching the wrapper property, because
        /// markup refers to the property by that name.
        /// </summary>
        public static readonly DependencyProperty IsValueWarningProperty =
            DependencyProperty.Register("IsValueWarning", typeof(bool), typeof(RedGreenTextBox), new PropertyMetadata(false));

        /// <summary>
        /// Only forwards to GetValue and SetValue. Bindings and styles change the value without
        /// calling this wrapper, so checks added here would not run for them.
        /// </summary>
        public bool IsValueWarning
        {
            get
            {
                return (bool)GetValue(IsValueWarningProperty);
            }

            set
            {
                SetValue(IsValueWarningProperty, value);
            }
        }

        /// <summary>
        /// Follows the same pattern as IsValueWarningProperty and is independent of it, so both
        /// flags can be true together.
        /// </summary>
        public static readonly DependencyProperty IsValueOverProperty =
                DependencyProperty.Register("IsValueOver", typeof(bool), typeof(RedGreenTextBox), new PropertyMetadata(false));

        public bool IsValueOver
        {
            get
            {
                return (bool)GetValue(IsValueOverProperty);
            }

            set
            {
                SetValue(IsValueOverProperty, value);
            }
        }
    }
}
