/*
 * Extends OnyxButton with dependency properties for a style or template to bind to. They are a
 * numeric range with a current value, brushes for a progress look and an error look, and an error
 * flag. The class has no logic of its own. What it shows comes from the style that WPF finds
 * through the default style key set in the static constructor.
 */
using System.Windows;
using System.Windows.Media;

namespace Components.UI.Styles
{
    public class OnyxButtonExtended : OnyxButton
    {
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(OnyxButtonExtended), new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(OnyxButtonExtended), new UIPropertyMetadata(100.0));
        /// <summary>
        /// Value has no coercion or validation callback, so nothing here keeps it between MinValue
        /// and MaxValue. With the defaults of 0, 100 and 50, it starts at the midpoint of the
        /// range.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(OnyxButtonExtended), new UIPropertyMetadata(50.0));
        /// <summary>
        /// ProgressBrush and ErrorBrush both default to null and stay null until a style or a
        /// caller sets them.
        /// </summary>
        public static readonly DependencyProperty ProgressBrushProperty = DependencyProperty.Register("ProgressBrush", typeof(Brush), typeof(OnyxButtonExtended), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ErrorBrushProperty = DependencyProperty.Register("ErrorBrush", typeof(Brush), typeof(OnyxButtonExtended), new UIPropertyMetadata(null));
        public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register("IsError", typeof(bool), typeof(OnyxButtonExtended), new UIPropertyMetadata(false));

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public Brush ProgressBrush
        {
            get { return (Brush)GetValue(ProgressBrushProperty); }
            set { SetValue(ProgressBrushProperty, value); }
        }

        public Brush ErrorBrush
        {
            get { return (Brush)GetValue(ErrorBrushProperty); }
            set { SetValue(ErrorBrushProperty, value); }
        }

        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }

        static OnyxButtonExtended()
        {
            // Makes WPF look for a default style keyed by this exact type. Without this override,
            // the lookup would use the key inherited from the base type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OnyxButtonExtended), new FrameworkPropertyMetadata(typeof(OnyxButtonExtended)));
        }
    }
}
