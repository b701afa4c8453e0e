using System.Windows;

namespace Components.UI.Controls
{
    /// <summary>
    /// The three-axis form of a spinner change (position, scale or rotation): X and Y are the new
    /// values, Z the third axis.
    /// </summary>
    public partial class QuadChangedEventArgs
    {
        public QuadChangedEventArgs(double x, double y, double z)
            : this(x, y, x, y)
        {
            Z = z;
        }

        public double X { get { return NewX; } }
        public double Y { get { return NewY; } }
        public double Z { get; internal set; }
    }

    public partial class TextSliderValueChangedEventArgs
    {
        /// <summary>The slider's new value.</summary>
        public double TextSliderValue { get { return NewValue; } }
    }

    public partial class TextSlider
    {
        public static readonly DependencyProperty WrapProperty =
            DependencyProperty.Register("Wrap", typeof(bool), typeof(TextSlider), new PropertyMetadata(false));

        /// <summary>Whether a rotation spinner past this slider's range rolls over to the other end.</summary>
        public bool Wrap
        {
            get { return (bool)GetValue(WrapProperty); }
            set { SetValue(WrapProperty, value); }
        }
    }
}
