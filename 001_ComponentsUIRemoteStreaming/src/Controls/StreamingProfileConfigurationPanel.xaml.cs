/*
 * Code-behind for a user control whose constructor only loads its XAML content; it holds no state
 * or handlers of its own.
 */
using System.Windows;
using System.Windows.Controls;

using Components.UI.VideoControls;

namespace Components.UI.RemoteStreaming.Controls
{
    /// <summary>
    /// Interaction logic for StreamProfileConfigurationPanel.xaml
    /// </summary>
    public partial class StreamingProfileConfigurationPanel : UserControl
    {
        public StreamingProfileConfigurationPanel()
        {
            this.InitializeComponent();
        }

    }
}
