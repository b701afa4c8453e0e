/*
 * Code-behind for an input workspace whose layout lives entirely in its XAML; it only passes the
 * parent window to the base and loads the markup.
 */
using Framework.UI;


namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// Interaction logic for InputWorkspace_1_2.xaml
    /// </summary>
    public partial class InputWorkSpace_1_2 : WorkspaceBase
    {

        public InputWorkSpace_1_2(NDIViewerWindow parentWindow)
            : base(parentWindow)
        {
            this.InitializeComponent();
        }


    }
}
