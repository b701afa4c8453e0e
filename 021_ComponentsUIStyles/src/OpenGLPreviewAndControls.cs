using System.Windows;
using System.Windows.Controls;

namespace Components.UI.Styles
{
    /// <summary>
    /// The layer over a monitor's video preview: its children (labels, overlays, controls) are stacked on it.
    /// Muted tells whether the monitor's audio is muted.
    /// </summary>
    public class OpenGLPreviewAndControls : Grid
    {
        public static readonly DependencyProperty MutedProperty =
            DependencyProperty.Register("Muted", typeof(bool), typeof(OpenGLPreviewAndControls), new PropertyMetadata(false));

        public bool Muted
        {
            get { return (bool)GetValue(MutedProperty); }
            set { SetValue(MutedProperty, value); }
        }
    }

    /// <summary>The audio level meter of a monitor: a plain control that the layout sizes and styles.</summary>
    public class VUMeter2 : Control
    {
    }
}
