/*
 * Code-behind for a XAML-defined input workspace built for a viewer window, with an optional flag
 * for a reversed layout.
 */
using Framework.UI;


namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// Interaction logic for InputWorkspace_1_4_QuadLink_1.xaml
    /// </summary>
    public partial class InputWorkspace_1_4_QuadLink_1 : WorkspaceBase
    {

        /// <summary>
        /// Set before InitializeComponent so the value exists while the markup loads; false unless
        /// the two-argument constructor is used.
        /// </summary>
        public bool ShowReverseWorkspace { get; private set; }

        public InputWorkspace_1_4_QuadLink_1(NDIViewerWindow parentWindow)
            : base(parentWindow)
        {
            this.InitializeComponent();
        }

        public InputWorkspace_1_4_QuadLink_1(NDIViewerWindow parentWindow, bool showReverseWorkspace)
            : base(parentWindow)
        {
            this.ShowReverseWorkspace = showReverseWorkspace;
            this.InitializeComponent();
        }
    }
}
