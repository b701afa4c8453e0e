/*
 * Code-behind for a full-screen workspace: it passes the window and name to WorkspaceBase, loads
 * its XAML, and reports full-screen with no clip angle previews.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Framework.ReplayService;

namespace Modules2.Replay.WPF.Workspaces
{
	/// <summary>
	/// Interaction logic for CaseDisplayWorkspace_A.xaml
	/// </summary>
	public partial class CaseDisplayWorkspace_A : WorkspaceBase
		{
		public CaseDisplayWorkspace_A(MainWindow parentWindow, string textName)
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
