/*
 * A recorded-material workspace layout whose constructor hands its window and display name to
 * WorkspaceBase; it reports holding no clip angle previews.
 */
using System.Windows;
using System.Windows.Controls;

namespace Modules2.Replay.WPF.Workspaces
{
    /// <summary>
    /// Interaction logic for VgaWorkspace_Recorded.xaml
    /// </summary>
    public partial class VgaWorkspace_Recorded : WorkspaceBase
    {
        public VgaWorkspace_Recorded(MainWindow parentWindow, string textName)
            : base(parentWindow, textName)
        {
            InitializeComponent();
        }
		
		public override bool ContainsClipAnglePreviews()
		{
			return false;
		}
    }
}
