/*
 * A WPF preview window for a network input source exposes its preview and overlay areas to the
 * base class and holds video and audio source controllers as dependency properties. The
 * constructor looks up named grids from the XAML, using the window itself when no preview grid
 * exists, then wires sub-control events. The full-frame button walks up the visual tree to the
 * enclosing workspace and asks each full-frame workspace with the same primary flag and the same
 * Tag to select itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Components.UI.RemoteCapture.Workspaces;
using Components.UI.Ext.Controls;
using Components.UI.Record;
using Framework.UI.Presenter;

namespace Components.UI.RemoteCapture
{
	//=========================================================================
	/// <summary>
	/// Interaction logic for NetInputVideoPreview.xaml
	/// </summary>
	public partial class NetInputVideoPreview : PreviewWindow
	{
		#region Fields

		private FrameworkElement m_PreviewArea;
		private FrameworkElement m_HudArea;

		#endregion Fields

		#region Constructors

		/// Constructs a new NetInputVideoPreview object
		public NetInputVideoPreview() 
		{
			InitializeComponent();
			// FindName searches the XAML namescope, so it must run after InitializeComponent; the
			// fallback keeps PreviewArea non-null.
			m_PreviewArea = this.FindName("PreviewGrid") as FrameworkElement;
			if ( m_PreviewArea == null )
				m_PreviewArea = this;
			// Unlike the preview area, HudArea has no fallback and stays null when the XAML has no
			// HudGrid.
			m_HudArea = this.FindName("HudGrid") as FrameworkElement;
			// Runs after both areas are resolved.
			SetSubControlEvents();
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Registered as a dependency property so it can be set by binding; it defaults to null.
		/// </summary>
		public Components.UI.Ext.ExternalInputSourceController NetInputVideoSourceController
		{
			get { return (Components.UI.Ext.ExternalInputSourceController)this.GetValue(NetInputVideoSourceControllerProperty); }
			set { this.SetValue(NetInputVideoSourceControllerProperty, value); }
		}

		/// Identifies the NetInputVideoSourceController dependency property
		public static readonly DependencyProperty NetInputVideoSourceControllerProperty =
			DependencyProperty.Register("NetInputVideoSourceController", typeof(Components.UI.Ext.ExternalInputSourceController), typeof(NetInputVideoPreview), new UIPropertyMetadata(null));

		public Components.UI.Ext.ExternalInputSourceController NetInputAudioSourceController
		{
			get { return (Components.UI.Ext.ExternalInputSourceController)this.GetValue(NetInputAudioSourceControllerProperty); }
			set { this.SetValue(NetInputAudioSourceControllerProperty, value); }
		}
		
		/// Identifies the NetInputAudioSourceController dependency property
		public static readonly DependencyProperty NetInputAudioSourceControllerProperty =
			DependencyProperty.Register("NetInputAudioSourceController", typeof(Components.UI.Ext.ExternalInputSourceController), typeof(NetInputVideoPreview), new UIPropertyMetadata(null));

		//The area actually showing the preview
		public override FrameworkElement PreviewArea
		{
			get { return m_PreviewArea; }
		}

		//The area overlayed on top of the preview, having the audio meter, etc
		public override FrameworkElement HudArea
		{
			get { return m_HudArea; }
		}

		#endregion Properties

		private void OnFullFrameButtonClicked( Object sender, RoutedEventArgs e )
		{
			NetInputVideoPreview parent = this;
			// The handler returns without action when the preview is not hosted inside a
			// workspace.
			WorkspaceBase workspace = UiUtils.GetVisualParent<WorkspaceBase>(parent as DependencyObject);
			if ( workspace == null )
				return;

			Nullable<bool> isPrimary = workspace.IsPrimaryWorkspace;

			NDIViewerWindow window = m_App.Window as NDIViewerWindow;
			if ( window == null )
				return;

			// Keeps only the full-frame workspaces on the same primary or secondary side as the
			// enclosing workspace.
			List<WorkspaceBase> fullFrameWorkspaces = window.FullFrameWorkspaces.Where( x => x != null && x.IsPrimaryWorkspace == isPrimary.Value ).ToList();
			for ( int i = 0; i < fullFrameWorkspaces.Count; ++i )
			{
				FullFrameWorkspace ws = fullFrameWorkspaces[ i ] as FullFrameWorkspace;
				if ( ws == null )
					continue;
				
				ws.IsSelected = ws.IsSelected;
				// Tags are compared as text, so an integer Tag 2 matches a string Tag "2".
				if ( ws.Tag.ToString() != parent.Tag.ToString() )
					continue;
				ws.OnSelectFullFrameWorkspace(isPrimary);
			}
		}
	}
}
