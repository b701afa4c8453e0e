/*
 * Shows a full-frame video preview and, on a click, hands display control back to the viewer
 * window. The constructor picks the element that acts as the preview area and wires the
 * sub-control events. A left mouse release checks the enclosing workspace before asking the
 * NDIViewerWindow to switch workspaces.
 */
using Framework.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using Framework.UI.Video.Port5.Infrastructure;
using System.Windows.Threading;
using Utilities.Render;
using Framework.Versions;
using Framework.Win32Utilities.CLR;
using Framework.Win32Utilities;
using FrameWork.Win32Utilities.CLR;
using Components.UI.Config.SessionStates;
using Components.UI.RemoteCapture.Workspaces;
using Framework.UI.Video;
using Framework.UI.Video.Playback;

namespace Components.UI.RemoteCapture
{
    public partial class FullFrameVideoPreview : PreviewWindow
    {
        private FrameworkElement m_PreviewArea;

        public FullFrameVideoPreview() : base()
        {
            InitializeComponent();
            
            // If the template has no element named PreviewGrid, the control itself is used, so
            // m_PreviewArea is never null after construction.
            m_PreviewArea = FindName("PreviewGrid") as FrameworkElement;
            if (m_PreviewArea == null)
            {
                m_PreviewArea = this;
            }

            SetSubControlEvents();
        }

        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The cast gives null for any other workspace type, so clicks in workspaces that are
            // not full-frame do nothing.
            var workspace = UiUtils.GetVisualParent<WorkspaceBase>(this) as FullFrameWorkspace;
            if (workspace != null && workspace.IsSelected)
            {
                var ndiViewerWindow = m_App.Window as NDIViewerWindow;
                if (ndiViewerWindow != null)
                {
                    ndiViewerWindow.SetDisplayWorkspace(workspace.IsPrimaryWorkspace);
                    // Only a primary workspace also hides the full-frame preview; a secondary one
                    // just switches the display.
                    if (workspace.IsPrimaryWorkspace)
                    {
                        ndiViewerWindow.ShowFullFramePreview = false;
                    }
                }
            }
        }
    }
}
