using System.Windows.Controls;

namespace Components.UI.WindowedControls
{
    /// <summary>
    /// A small information spot placed beside a setting; its content (or tool tip) holds the text.
    /// </summary>
    public class InfoWidget : ContentControl
    {
    }
}
