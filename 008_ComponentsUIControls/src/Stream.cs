using System.Windows;
using System.Windows.Controls;

namespace Components.UI.Controls
{
    /// <summary>
    /// A drawing host: its shapes (ButtonThumb, GuideLineX, RecordButton...) are laid out on a canvas,
    /// each at its own X and Y. Used as the Track and Thumb resources of a RangeAnimator and as a status strip.
    /// </summary>
    public class Stream : Canvas
    {
        public static readonly DependencyProperty BuildProperty =
            DependencyProperty.Register("Build", typeof(string), typeof(Stream), new PropertyMetadata(""));

        public static readonly DependencyProperty ElementTypeProperty =
            DependencyProperty.Register("ElementType", typeof(string), typeof(Stream), new PropertyMetadata("Canvas"));

        public string Build
        {
            get { return (string)GetValue(BuildProperty); }
            set { SetValue(BuildProperty, value); }
        }

        /// <summary>The kind of panel the shapes are laid out on; only "Canvas" is used.</summary>
        public string ElementType
        {
            get { return (string)GetValue(ElementTypeProperty); }
            set { SetValue(ElementTypeProperty, value); }
        }
    }
}
