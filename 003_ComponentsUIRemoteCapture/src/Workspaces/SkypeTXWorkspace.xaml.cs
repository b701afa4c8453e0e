/*
 * Code-behind for a workspace built for a viewer window. It keeps a reference to the border
 * element named in its XAML and exposes it through BorderHostElement.
 */
using System.Windows.Controls;
using Framework.UI;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Windows.Threading;
using Framework.Communication.MediaRendering;
using System.Windows;
using Components.UI.Controls;

namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// Interaction logic for SkypeTXWorkspace.xaml
    /// </summary>
    public partial class SkypeTXWorkspace : WorkspaceBase
    {
        private NDIViewerWindow m_ParentWindow;

        private Border m_BorderHostElement;

        /// <summary>
        /// Returns the border captured in the constructor, so it is non-null only once construction
        /// has finished.
        /// </summary>
        public Border BorderHostElement { get { return this.m_BorderHostElement; } }

        public SkypeTXWorkspace(NDIViewerWindow parentWindow)
            : base(parentWindow)
        {


            this.InitializeComponent();

            m_ParentWindow = parentWindow;

            // Copied after InitializeComponent because the named ControlHostElement field is
            // assigned while the markup loads; read any earlier, it would be null.
            this.m_BorderHostElement = ControlHostElement;


        }

        private void OnSkypeTXExternalLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }


    }
}
