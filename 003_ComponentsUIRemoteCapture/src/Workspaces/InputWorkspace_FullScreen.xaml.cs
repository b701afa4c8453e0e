/*
 * Code-behind for a full-screen input workspace that can be built for a remote capture window or a
 * viewer window. Its only behaviour beyond loading the XAML is tagging its monitor with an input
 * number.
 */
using System.Windows.Controls;
using Components.UI.WindowedControls;
using Framework.UI;
using Components.UI.Controls.Containers;


namespace Components.UI.RemoteCapture.Workspaces
{
   

    /// <summary>
    /// Interaction logic for InputWorkspace_FullScreen.xaml
    /// </summary>
    public partial class InputWorkspace_FullScreen : WorkspaceBase
    {
         
     

        public InputWorkspace_FullScreen(RemoteCaptureWindow parentWindow)
            : base(parentWindow)
        {
          

            this.InitializeComponent();
        }

         public InputWorkspace_FullScreen(NDIViewerWindow parentWindow)
            : base(parentWindow)
        {
           

            this.InitializeComponent();
        }


        /// <summary>
        /// The number is stored in the monitor's Tag as text, so 3 becomes "3". Nothing happens
        /// while the named monitor element is null.
        /// </summary>
        public void SetInputPreviewTag(int idNum)
        {
            if (Input_Full_Monitor != null)
                Input_Full_Monitor.Tag = idNum.ToString();
        }






   


}

     
}        
