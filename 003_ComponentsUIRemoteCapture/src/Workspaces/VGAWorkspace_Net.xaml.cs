using System.Windows;
using System.Windows.Controls;

namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// This is a WebServer workspace for VGA workspace.
    /// Interaction logic for VGAWorkspace_Net.xaml
    /// </summary>
    public partial class VgaWorkspace_Net : WorkspaceBase
    {
        /// <summary>
        /// Each window is passed on as the IContainer that receives this workspace's relayed
        /// events.
        /// </summary>
        public VgaWorkspace_Net(RemoteCaptureWindow parentWindow) : base(parentWindow)
        {
             InitializeComponent();
        }
        public VgaWorkspace_Net(NDIViewerWindow parentWindow) : base(parentWindow)
        {
            InitializeComponent();
        }
    }
}
