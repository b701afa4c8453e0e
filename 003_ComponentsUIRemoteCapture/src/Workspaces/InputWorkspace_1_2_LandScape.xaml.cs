/*
 * Code-behind for a landscape input workspace defined wholly in XAML; the constructor only hands
 * the parent window to the base and loads the markup.
 */
using Framework.UI;


namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// Interaction logic for InputWorkspace_1_2_LandScape.xaml
    /// </summary>
    public partial class InputWorkspace_1_2_LandScape : WorkspaceBase
    {

        public InputWorkspace_1_2_LandScape(NDIViewerWindow parentWindow)
            : base(parentWindow)
        {
            this.InitializeComponent();
        }


    }
}
