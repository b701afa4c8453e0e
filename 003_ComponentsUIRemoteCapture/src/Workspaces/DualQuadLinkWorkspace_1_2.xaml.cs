/*
 * A workspace whose constructors differ only in ShowReverseWorkspace. The one-argument form leaves
 * it false, while the other sets it before InitializeComponent. Because it is a plain
 * auto-property with no change notification, anything that reads it during or after loading sees
 * the given value.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using FrameWork.Win32Utilities;
using Framework.UI;
using Components.UI.Shortcuts;

namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// Interaction logic for DualQuadLinkWorkspace_1_2.xaml
    /// </summary>
    public partial class DualQuadLinkWorkspace_1_2 : WorkspaceBase
    {
        /// <summary>
        /// It has no notification, so it is fixed once the constructor returns.
        /// </summary>
        public bool ShowReverseWorkspace { get; private set; }
        public DualQuadLinkWorkspace_1_2(NDIViewerWindow parentWindow) : base (parentWindow)
        {
            InitializeComponent();
        }
        public DualQuadLinkWorkspace_1_2(NDIViewerWindow parentWindow, bool showReverseWorkspace) : base(parentWindow)
        {
            ShowReverseWorkspace = showReverseWorkspace;
            InitializeComponent();
        }

    }
}
