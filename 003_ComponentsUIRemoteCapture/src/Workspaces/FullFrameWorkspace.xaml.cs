/*
 * Code-behind for a workspace that shows one full-frame preview. It holds its parent viewer window
 * so that, when selected, it can put itself into that window's primary or secondary input
 * container.
 */
using System.Windows.Controls;
using Components.UI.WindowedControls;
using Framework.UI;
using Components.UI.Controls.Containers;


namespace Components.UI.RemoteCapture.Workspaces
{
   

    /// <summary>
    /// Interaction logic for FullFrameWorkspace.xaml
    /// </summary>
    public partial class FullFrameWorkspace : WorkspaceBase
    {
         protected NDIViewerWindow m_ParentWindow;

        public FullFrameWorkspace(RemoteCaptureWindow parentWindow)
            : base(parentWindow)
        {
            m_ParentWindow = parentWindow;

            this.InitializeComponent();
        }

         public FullFrameWorkspace(NDIViewerWindow parentWindow)
            : base(parentWindow)
        {
            m_ParentWindow = parentWindow;

            this.InitializeComponent();
        }

         public bool IsSelected { get; set; }

        /// <summary>
        /// The tag is set only when the named monitor element is not null; otherwise the call does
        /// nothing.
        /// </summary>
        public void SetPreviewTag(string idNum)
        {
            if (Full_Frame_Monitor != null)
                Full_Frame_Monitor.Tag = idNum;
        }

         /// <summary>
         /// A null isPrimary counts as primary. The window's full-frame preview flag is then raised
         /// and this workspace becomes the primary container's content, while false hands it to the
         /// secondary container's Workspace. With no parent window nothing changes, IsSelected
         /// included.
         /// </summary>
         public void OnSelectFullFrameWorkspace(bool? isPrimary)
         {
             if (m_ParentWindow == null)
                 return;

             if (isPrimary ?? true)
             {
                 m_ParentWindow.ShowFullFramePreview = true;
                 m_ParentWindow.PrimaryInputContainer.Content = this;
             }
             
             else
             {
                 m_ParentWindow.SecondaryInputContainer.Workspace = this;
             }

             this.IsSelected = true;

         }

   


}

     
}
