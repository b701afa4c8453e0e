/*
 * A WPF workspace whose layout lives entirely in its XAML; the code-behind only forwards
 * construction to WorkspaceBase, loads the markup, and answers the clip-angle-preview query with
 * false.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Components.UI.Ext;
using Components.UI.Workspace;
using Components.UI.VideoControls;

using Framework.Publishing.Protocol;
using Framework.Publishing.Translator;

using Utilities.ProtocolBuffers.CLR;

using Framework.Data.Models.CLR;
using Framework.Data.Models.Data;
using Framework.Data.Models.Replay;

using Framework.Versions.CLR;
using Framework.Utilities.Assert;
using Framework.Utilities.Marshal;

using Modules2.Replay.WPF;
using Framework.UI.Adorners;

namespace Modules2.Replay.WPF.Workspaces
{
	/// <summary>
	/// Interaction logic for VgaWorkSpace_1_4_DSKs.xaml
	/// </summary>
	public partial class VgaWorkSpace_1_4_DSKs : WorkspaceBase
	{
        /// <summary>
        /// The owning window and display text go unchanged to WorkspaceBase.
        /// </summary>
        public VgaWorkSpace_1_4_DSKs(MainWindow parentWindow, String textName)
			: base(parentWindow, textName)
		{
			// Loads the XAML; its named elements are null before this call.
			this.InitializeComponent();
		}

        // ----------------------------------------------------------------------
		public override bool ContainsClipAnglePreviews()
        {
            return false;
        }
	}
}
