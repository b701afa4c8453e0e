/*
 * Code-behind for a workspace on WorkspaceBase. Each constructor first runs the base constructor,
 * which gives the control a name scope and registers ThisWorkspace, and only then calls
 * InitializeComponent to load the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// This is a VectorScopeWorkspace that only supports a single channel,
    /// Interaction logic for VectorscopeWorkspace_SingleChannel.xaml
    /// </summary>
    public partial class VectorscopeWorkspace_SingleChannel : WorkspaceBase
    {
        /// <summary>
        /// Stays 0 unless the three-argument constructor sets it, and it is set before the XAML
        /// loads.
        /// </summary>
        public int InputPreviewOffset { get; private set; }

        public VectorscopeWorkspace_SingleChannel(RemoteCaptureWindow parentWindow) : base(parentWindow)
        {
            InitializeComponent();
        }

        public VectorscopeWorkspace_SingleChannel(NDIViewerWindow parentWindow) : base(parentWindow)
        {
            InitializeComponent();
        }

        public VectorscopeWorkspace_SingleChannel(NDIViewerWindow parentWindow, int inputPreviewOffset) : base(parentWindow)
        {
            InputPreviewOffset = inputPreviewOffset;
            InitializeComponent();
        }
        /// <summary>
        /// Only closes the popup; its opening is relayed to the container by the base class
        /// handler.
        /// </summary>
        private void OnProcampPopupCloseClicked(object sender, RoutedEventArgs e)
        {
            ProcampPopup.IsOpen = false;
        }
    }
}
