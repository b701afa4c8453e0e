/*
 * A ToggleButton that adds an IsPulsing flag, false by default, for its style to react to. It
 * registers its own type as the default style key, so WPF applies a style defined for PulseButton.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Components.UI.Styles
{
    public class PulseButton : ToggleButton
    {
        public static readonly DependencyProperty IsPulsingProperty =
            DependencyProperty.Register("IsPulsing", typeof (bool), typeof (PulseButton), new UIPropertyMetadata(false));

        static PulseButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (PulseButton),
                new FrameworkPropertyMetadata(typeof (PulseButton)));
        }

        public bool IsPulsing
        {
            get { return (bool) GetValue(IsPulsingProperty); }
            set { SetValue(IsPulsingProperty, value); }
        }
    }
}
