/*
 * Code-behind for a WPF workspace whose layout comes wholly from its XAML markup. After
 * WorkspaceBase receives the parent window and text name, the constructor builds the XAML tree.
 * Two fixed overrides mark the workspace as full screen and as holding no clip angle previews.
 */
using System.Windows;
using System.Windows.Controls;
using Components.UI.Controls;
using Replay.DataModels.Global;
using Framework.Data;
using Framework.Data.DataTypes;
using Framework.Publishing.Common;
using Framework.UI.Communication;
using Framework.UI.Data;
using Framework.UI.FactoryComponents;
using Framework.UI.Providers;
using Framework.UI.Providers.Download;
using Framework.UI.Providers.Global;
using Framework.UI.Providers.Settings;
using Framework.UI.Publishing.ComponentModel;
using Framework.UI.Workspaces;
using Modules2.Replay.WPF.Monitors;
using Replay.Controls;
using Replay.DataModels.Disks;
using Replay.DataModels.HUD;
using Replay.DataModels.Machine;
using Replay.DataModels.Output;
using Replay.Macros;
using Replay.UI.Components.VideoControls;
using Replay.UI.Data;
using Replay.VideoControls.Extensions;
using Replay.Workspaces;
using Replay.Workspaces.BMTStatus;
using Framework.UI.Workspaces.Layout.Grids;
using Framework.UI.Workspaces.Layout;
using Framework.UI.Workspaces.ComponentModel;
using System.Windows.Threading;
using Modules2.Replay.WPF.Publishing;

namespace Modules2.Replay.WPF.Workspaces
{
	/// <summary>
	/// Interaction logic for VgaWorkspace_1_A.xaml
	/// </summary>
	public partial class VgaWorkspace_1_A : WorkspaceBase
	{
		

        public VgaWorkspace_1_A(MainWindow parentWindow, string textName):base(parentWindow, textName)
		{
			// Controls named in the XAML exist only after this call, so any setup added here that
			// touches them must come after it.
			this.InitializeComponent();			
		}

        public override bool IsFullScreen
        {
            get
            {
                // This is a fixed value, and nothing in this class can switch full screen off.
                return true;
            }
        }

        public override bool ContainsClipAnglePreviews()
        {
            // The answer is a constant false for every instance.
            return false;
        }
    }
}
