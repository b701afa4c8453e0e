/*
 * Workspace view derived from WorkspaceBase that loads its layout from the matching XAML and
 * states that it contains no clip angle previews.
 */
using Framework.Data;
using System.Windows;
using System.Windows.Controls;
using Framework.UI.Video;
using Framework.UI;
using Framework.UI.Localization;
using Utilities;
using FrameWork.Win32Utilities.DataStructures;
using FrameWork.Display.Infrastructure;
using Framework.Versions;
using Components.Data;

namespace Modules2.Replay.WPF.Workspaces
{
    /// <summary>
    /// Interaction logic for InputWorkspace_Recorded.xaml
    /// </summary>
    public partial class InputWorkspace_Recorded : Modules2.Replay.WPF.Workspaces.WorkspaceBase
    {
        /// <summary>
        /// Takes the owning main window and a text name, both forwarded untouched to the base class
        /// before the markup is loaded.
        /// </summary>
        public InputWorkspace_Recorded(Modules2.Replay.WPF.MainWindow parentWindow, string textName)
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
