using System.Windows;
using System.Windows.Media;

namespace Components.UI.CG
{
    /// <summary>
    /// An image area of a title page shown over the preview; the editor sends its stretch mode
    /// once its fill has changed.
    /// </summary>
    public class CGPath : FrameworkElement
    {
        public int Index { get; set; }
        public bool FillChanged { get; set; }
        public Stretch ImageStretch { get; set; }
    }
}
