/*
 * Code-behind for a network program input workspace defined in XAML, constructible for either a
 * remote capture window or a viewer window.
 */
using System.Windows.Controls;
using Framework.UI;
using Components.UI.Controls;


namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// Interaction logic for NetProgramInputWorkspace_1_4.xaml
    /// </summary>
    public partial class NetProgramInputWorkspace_1_4 : WorkspaceBase
    {
      
       

        public NetProgramInputWorkspace_1_4(RemoteCaptureWindow parentWindow)
            : base(parentWindow)
        {
            this.InitializeComponent();
        }


        public NetProgramInputWorkspace_1_4(NDIViewerWindow parentWindow)
            : base(parentWindow)
        {
            this.InitializeComponent();
        }
    }
}
