/*
 * Code-behind for a second full-screen workspace: it passes the window and name to WorkspaceBase,
 * loads its XAML, and reports full-screen with no clip angle previews.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Framework.ReplayService;

namespace Modules2.Replay.WPF.Workspaces
{
	/// <summary>
	/// Interaction logic for CaseDisplayWorkspace_B.xaml
	/// </summary>
	public partial class CaseDisplayWorkspace_B : WorkspaceBase
		{
		public CaseDisplayWorkspace_B(MainWindow parentWindow, string textName)
			: base(parentWindow, textName)
			{
			InitializeComponent();
			}

		public override bool IsFullScreen { get { return true; } }

		public override bool
		ContainsClipAnglePreviews ()
			{
			return false;
			}
		}
	}
