using System.Windows;
using System.Windows.Controls;
using Components.UI.RemoteCapture;
namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// Interaction logic for VectorscopeWorkspace.xaml
    /// This is a VectorScopeWorkspace for NDI and Sync server VS workspaces.
    /// We support both 8 inputs/4 channels and 4 inputs/4 channels.
    /// 
    /// Both workspaces are in this XAML file,with independent element arrangement.
    /// </summary>
    public partial class VectorscopeWorkspace : WorkspaceBase
    {
        public int InputPreviewOffset { get; private set; }

        public bool HasEightInputs { get; private set; }
        
        public VectorscopeWorkspace(RemoteCaptureWindow parentWindow): base(parentWindow)
        {
            // Set before InitializeComponent so anything the markup reads from it during load sees
            // the final value; the property raises no change notification.
            HasEightInputs = (theApp.NumInputs == 8);
            InitializeComponent();
        }
        public VectorscopeWorkspace(NDIViewerWindow parentWindow) : base(parentWindow)
        {
            HasEightInputs = (theApp.NumInputs == 8);
            InitializeComponent();
        }
        /// <summary>
        /// The offset is stored before InitializeComponent for the same reason; the other
        /// constructors leave it at 0.
        /// </summary>
        public VectorscopeWorkspace(NDIViewerWindow parentWindow, int inputPreviewOffset) : base(parentWindow)
        {
            InputPreviewOffset = inputPreviewOffset;
            HasEightInputs = (theApp.NumInputs == 8);
            InitializeComponent();
        }
        private void OnProcampPopupCloseClicked(object sender, RoutedEventArgs e)
        {
            ProcampPopup.IsOpen = false;
        }
    }
}
