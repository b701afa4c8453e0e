/*
 * Code-behind for a XAML-defined input workspace that can be built for a viewer window or a remote
 * capture window, with an optional preview offset for the viewer case.
 */
using Framework.UI;


namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// Interaction logic for InputWorkspace_1_4.xaml
    /// </summary>
    public partial class InputWorkspace_1_4 : WorkspaceBase
    {
        /// <summary>
        /// Assigned before InitializeComponent, so it already holds its value while the markup
        /// loads; the constructors without an offset leave it at 0.
        /// </summary>
        public int InputPreviewOffset { get; private set; }

        public InputWorkspace_1_4(NDIViewerWindow parentWindow)
            : base(parentWindow)
        {
            this.InitializeComponent();
        }

        public InputWorkspace_1_4(NDIViewerWindow parentWindow, int inputPreviewOffset)
            : base(parentWindow)
        {
            this.InputPreviewOffset = inputPreviewOffset;
            this.InitializeComponent();
        }


        public InputWorkspace_1_4(RemoteCaptureWindow parentWindow)  : base(parentWindow)
        {
            this.InitializeComponent();
        }


    }
}
