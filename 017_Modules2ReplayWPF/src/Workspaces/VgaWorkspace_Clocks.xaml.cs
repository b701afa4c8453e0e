/*
 * A clocks workspace layout whose constructor hands its window and display name to WorkspaceBase
 * before loading XAML; it reports holding no clip angle previews.
 */
using System.Windows;
using System.Windows.Controls;

namespace Modules2.Replay.WPF.Workspaces
{
    /// <summary>
    /// Interaction logic for VgaWorkspace_Clocks.xaml
    /// </summary>
    public partial class VgaWorkspace_Clocks : WorkspaceBase
    {
        public VgaWorkspace_Clocks(MainWindow parentWindow, string textName)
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
