/*
 * Base user control for workspace layouts. The constructor captures the parent window plus the
 * running App's controller and model, gives the control its own name scope registered as
 * "ThisWorkspace", and hooks resizing. The preview Loaded handlers, given a preview window as
 * sender, attach a configuration popup and bind the preview's context menu to this workspace's
 * PreviewContextMenu, then forward to the parent window. Subclasses must state whether they hold
 * clip angle previews.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

namespace Modules2.Replay.WPF.Workspaces
{
	/// <summary>
	/// Base class for all workspaces
	/// </summary>
	public abstract class WorkspaceBase : UserControl
	{
		/// <summary>
		/// Defaults to the empty string; the main constructor sets it from its textName argument.
		/// </summary>
		public static readonly DependencyProperty TextNameProperty =
			DependencyProperty.Register(
					"TextName",
					typeof(string),
					typeof(WorkspaceBase),
					new PropertyMetadata(string.Empty));

		/// <summary>
		/// Defaults to null; previews bind one-way to it, so assigning a menu here updates the
		/// ContextMenu of every bound preview.
		/// </summary>
		public static readonly DependencyProperty PreviewContextMenuProperty =
			DependencyProperty.Register(
					"PreviewContextMenu",
					typeof(ContextMenu),
					typeof(WorkspaceBase),
			        new PropertyMetadata(null));

		protected MainWindow m_ParentWindow;
		protected MainModel m_MainModel;
		protected MainController m_MainController;

		/// <summary>
		/// Leaves window, model and controller null; the handlers that check m_ParentWindow then do
		/// no forwarding, and no name scope or resize hook is set up.
		/// </summary>
		public WorkspaceBase()
		{
		}

		public WorkspaceBase(MainWindow parentWindow, string textName)
		{
			// Controller and model come from the running App object rather than from arguments.
			App app = App.Current as App;
			this.m_ParentWindow = parentWindow;
			this.m_MainController = app.Controller;
			this.m_MainModel = app.Model;

			//	Workaround for bug in .NET WPF where UserControls do not register themselves as named elements
			if (NameScope.GetNameScope(this) == null)
			{
				NameScope.SetNameScope(this, new NameScope());
			}
			// Lets bindings inside this scope refer to the workspace by the name ThisWorkspace.
			this.RegisterName("ThisWorkspace", this);

			// Every resize asks the parent window to refresh its preview monitors.
			this.SizeChanged += new SizeChangedEventHandler(OnSizeChanged);
			this.TextName = textName;
		}

		public MainWindow ParentWindow
		{
			get { return this.m_ParentWindow; }
		}

		public object Header
		{
			get
			{
				// Looked up afresh on each read, returning null when no "Header" resource is
				// found; pointing its DataContext at this lets the header bind to workspace
				// properties such as TextName.
				FrameworkElement content = this.TryFindResource("Header") as FrameworkElement;
				if (content != null)
				{
					content.DataContext = this;
				}
				return content;
			}
		}

		public string TextName
		{
			get { return (string)GetValue(TextNameProperty); }
			set { SetValue(TextNameProperty, value); }
		}

		public abstract bool ContainsClipAnglePreviews();

		public ContextMenu PreviewContextMenu
		{
			get { return (ContextMenu)GetValue(PreviewContextMenuProperty); }
			set { SetValue(PreviewContextMenuProperty, value); }
		}
		
		public virtual bool IsFullScreen
		{
			get { return false; }
		}
		
		protected void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (this.m_ParentWindow != null)
			{
				this.m_ParentWindow.UpdatePreviewMonitors(true, false);
			}
		}

		/// <summary>
		/// Differs from OnInputPreviewLoaded only by passing true, not false, to
		/// InputPreviewLoaded.
		/// </summary>
		protected void OnPrimaryInputPreviewLoaded(object sender, RoutedEventArgs e)
		{
			SetConfigurationPopup(sender as PreviewWindow);
			BindPreviewContextMenu(sender as PreviewWindow);

			if (this.m_ParentWindow != null)
			{
				this.m_ParentWindow.InputPreviewLoaded(sender, e, true);
			}
		}

		protected void OnInputPreviewLoaded(object sender, RoutedEventArgs e)
		{
			SetConfigurationPopup(sender as PreviewWindow);
			BindPreviewContextMenu(sender as PreviewWindow);

			if (this.m_ParentWindow != null)
			{
				this.m_ParentWindow.InputPreviewLoaded(sender, e, false);
			}
		}

		protected void OnOutputPreviewLoaded(object sender, RoutedEventArgs e)
		{
			SetConfigurationPopup(sender as PreviewWindow);
			BindPreviewContextMenu(sender as PreviewWindow);

			if (this.m_ParentWindow != null)
			{
				this.m_ParentWindow.OutputPreviewLoaded(sender, e, false);
			}
		}
		
		/// <summary>
		/// Playback previews get no popup or context-menu setup; the window is only notified.
		/// </summary>
		protected void OnPlaybackPreviewLoaded(object sender, RoutedEventArgs e)
		{
			if (this.m_ParentWindow != null)
			{
				this.m_ParentWindow.PlaybackPreviewLoaded(sender, e, true, false);
			}
		}
		
		protected void OnVgaPlaybackPreviewLoaded(object sender, RoutedEventArgs e)
		{
			if (this.m_ParentWindow != null)
			{
				this.m_ParentWindow.VgaPlaybackPreviewLoaded(sender, e);
			}
		}
		
		protected void OnDSKPreviewLoaded(object sender, RoutedEventArgs e)
		{
			SetConfigurationPopup(sender as PreviewWindow);
			BindPreviewContextMenu(sender as PreviewWindow);

			if (this.m_ParentWindow != null)
			{
				this.m_ParentWindow.DskInputPreviewLoaded(sender, e, false);
			}
		}

		protected void OnInputPreviewClick(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Opens the preview's configuration popup at the mouse position; senders that are not
		/// PreviewWindow are ignored.
		/// </summary>
		protected void OnInputPreviewDoubleClick(object sender, MouseButtonEventArgs e)
		{
			PreviewWindow preview = sender as PreviewWindow;
			if (preview != null)
			{
				preview.OpenConfigurationPopup(true, preview, PlacementMode.Mouse);
			}
		}

		/// <summary>
		/// Only InputVideoPreview receives the window's input config popup; any other preview is
		/// assigned null, clearing an earlier popup.
		/// </summary>
		private void SetConfigurationPopup(PreviewWindow preview)
		{
			if (preview == null)
			{
				return;
			}

			Popup configurationPopup = null;
			if (preview is InputVideoPreview)
			{
				configurationPopup = this.ParentWindow.InputConfigPopup;
			}
			preview.ConfigurationPopup = configurationPopup;
		}

		private void BindPreviewContextMenu(PreviewWindow preview)
		{
			if (preview == null)
			{
				return;
			}

			// Loaded can fire again when a preview re-enters the tree, so an existing binding to
			// this workspace is kept rather than replaced; a binding from another source is
			// overwritten.
			Binding binding = BindingOperations.GetBinding(preview, PreviewWindow.ContextMenuProperty);
			if (binding != null && binding.Source == this)
			{
				return;
			}

			binding = new Binding("PreviewContextMenu");
			binding.Source = this;
			binding.Mode = BindingMode.OneWay;
			preview.SetBinding(PreviewWindow.ContextMenuProperty, binding);
		}
	}
}
