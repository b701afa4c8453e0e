/*
 * A workspace layout for a maximum of eight preview angles; its constructor hands window and name
 * to WorkspaceBase, and it reports holding clip angle previews.
 */
using System.Windows;
using System.Windows.Controls;

namespace Modules2.Replay.WPF.Workspaces
{
    /// <summary>
    /// Interaction logic for VgaWorkspace_Preview_Angles_Max_1_8.xaml
    /// </summary>
    public partial class VgaWorkspace_Preview_Angles_Max_1_8 : WorkspaceBase
    {
        public VgaWorkspace_Preview_Angles_Max_1_8(MainWindow parentWindow, string textName)
            : base(parentWindow, textName)
        {
            InitializeComponent();
        }

        public override bool ContainsClipAnglePreviews()
        {
            return true;
        }
    }
}
