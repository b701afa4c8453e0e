using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Linq;

using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Ext;
using Components.UI.FileBrowsers;
using Components.UI.Macros;
using Components.UI.Publishing;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using Components.UI.WindowedControls;
using Framework.Data;
using Framework.Publishing;
using Framework.UI;
using Framework.UI.Localization;
using Framework.UI.Video;
using Framework.Versions;
using Modules2.ListMedia;
using Modules2.Replay.WPF.Workspaces;
using Framework.UI.Graphics;



namespace Modules2.Replay.WPF
{
	public partial class MainWindow : Window, INotifyPropertyChanged, ControlsHelper.IHasSwitcherHwnd
	{
		private void OnTimeCodeSettingChanged(object sender, EventArgs e)
		{
			TimePicker tp = sender as TimePicker;
			if (null == tp)
			{
				return; 
			}

			CheckBox cb_chk_box = null;
			if (tp.Name == "StartTimeCodePicker")
			{
				cb_chk_box = StartTimeCodeEnabled;
			}
			else if (tp.Name == "EndTimeCodePicker")
			{
				cb_chk_box = EndTimeCodeEnabled;
			}

			// The picker's time reaches the master timecode only while its enable box is checked.
			// Pickers with other names are ignored.
			if ((null != cb_chk_box) && 
				(cb_chk_box.IsChecked.HasValue && cb_chk_box.IsChecked.Value))
			{
				if (tp.Name == "StartTimeCodePicker")
				{
					MasterTimecode.CurrentMasterTimecode.StartTime = tp.Time;
				}
				else
				{
					MasterTimecode.CurrentMasterTimecode.EndTime = tp.Time;
				}
			}
		}


		private void OnToggleClick_LockDashboard(object sender, RoutedEventArgs e)
		{
			ToggleButton btn = sender as ToggleButton;
			if (null == btn)
			{
				return;
			}

			// Locking the dashboard removes the cached show and hide triggers. Unlocking adds both
			// back, and the Contains check prevents them from being added twice.
			if (btn.IsChecked.Value)
			{
				// Remove the triggers
				Triggers.Remove(m_cached_trigger_hide_dashboard);
				Triggers.Remove(m_cached_trigger_show_dashboard);
			}
			else
			{
				// (Re)add the triggers
				if (!Triggers.Contains(m_cached_trigger_hide_dashboard))
				{
					Triggers.Add(m_cached_trigger_hide_dashboard);
					Triggers.Add(m_cached_trigger_show_dashboard);
				}
			}
		}
		#region VGA and Aux External Output Controls
		
		private void OnAuxOutputTypeChanged(object sender, SelectionChangedEventArgs e)
		{
			System.Windows.Controls.ComboBox cb = sender as System.Windows.Controls.ComboBox;
			if (null == cb)
			{
				return;
			}

			if (string.IsNullOrEmpty(cb.Name))
			{
				return;
			}

			switch (cb.SelectedIndex)
			{
				case 0:
					m_main_model.AuxAnalogConnection = OutputModel.ConnectionType.eComponent;
					break;
				case 1:
					m_main_model.AuxAnalogConnection = OutputModel.ConnectionType.eYC;
					break;
			}
		}

		private void OnOutputTypeChanged(object sender, SelectionChangedEventArgs e)
		{
			System.Windows.Controls.ComboBox cb = sender as System.Windows.Controls.ComboBox;
			if (null == cb)
			{
				return;
			}

			if (string.IsNullOrEmpty(cb.Name))
			{
				return;
			}

			// Determine index
			int index = -1;
			// The trailing letter of the combo's name picks the output: A is 0 and B is 1. Any
			// other name is ignored.
			if (cb.Name.EndsWith("A"))
			{
				index = 0;
			}
			else if (cb.Name.EndsWith("B"))
			{
				index = 1;
			}

			if (index == -1)
			{
				return;
			}

			switch (cb.SelectedIndex)
			{
				case 0:
					m_main_model.Output(index).AnalogType = OutputModel.ConnectionType.eComponent;
					break;
				case 1:
					m_main_model.Output(index).AnalogType = OutputModel.ConnectionType.eYC;
					break;
			}
		}

		#endregion

		#region Utility
		private void OnDataGridSliderLoaded(object sender, RoutedEventArgs e)
		{
			var c = sender as System.Windows.Controls.Control;
			if (c == null)
			{
				return;
			}

			c.IsTabStop = false;
		}
		#endregion

		#region Workspaces

		/// <summary>
		/// Renders the current playlist to a .mov file in MyVideos under the session folder. It
		/// refuses while recording, while any player is running, while a push to program is
		/// pending, or when the name is empty or not a valid file name.
		/// </summary>
		private void OnRenderPlaylist(object sender, RoutedEventArgs e)
		{
			PlaylistModel playlist = GetCurrentPlaylistModel();
			if (playlist == null)
			{
				return;
			}

			if (1 > playlist.Count)
			{
				return;
			}

			if (m_main_model.Recording)
			{
				MessageBox("txt_StopRecordingToRender");
				return;
			}

			// Need to verify no playbacks are active. 
			if (!m_controller_main.GetActivePlaya().IsStopped())
			{
				MessageBox("txt_StopPlaybackToRender");
				return;
			}

			// Players are asked for by increasing index until a null comes back. The loop
			// therefore assumes the indices are contiguous.
			int i = 0;
			PlaybackController pb = m_controller_main.Playa(i++);
			while(null != pb)
			{
				if (!pb.IsStopped())
				{
					MessageBox("txt_StopPlaybackToRender");
					return;
				}

				pb = m_controller_main.Playa(i++);
			}

			if (!m_controller_main.HasPushToProgramCompleted())
			{
				MessageBox("txt_WaitOnBusSwapForRender");
				return;
			}

			string list_name = playlist.Name.Trim();
			if (list_name.Length == 0)
			{
				MessageBox("txt_EnterPlaylistName");
				return;
			}

			// Check file name
			if (list_name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) > -1)
			{
				MessageBox("txt_PlaylistNameHasInvalids");
				return;
			}

			string output_dir = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.eMyVideos);
			output_dir = System.IO.Path.Combine(output_dir, SessionName);
			Directory.CreateDirectory(output_dir);

			string ext = ".mov";
			string filepath = System.IO.Path.Combine(output_dir, list_name + ext);

			int file_prefix = 1; 
			// Picks the first free name. Given "Goal.mov" and "Goal(1).mov", it writes
			// "Goal(2).mov".
			while (File.Exists(filepath))
			{
				filepath = System.IO.Path.Combine(output_dir, list_name + "(" + file_prefix.ToString() + ")" + ext);
				++file_prefix;
			}

			// Keep an active output on playlist mode
			if (OutputModel.Mode.ePlaylist != GetCurrentOutputActiveMode())
			{
				m_main_model.Output(m_main_model.ActiveOutput).ActiveMode = OutputModel.Mode.ePlaylist;
			}

			var sw = theController.GetSwitcherConfig();
			var mix = theController.GetAudioMixer();
			// The active output is mirrored on all switcher and mixer outputs for the duration of
			// the render. The value -1 afterwards turns the mirroring off again, so both calls
			// must stay paired around the dialog.
			if (sw != null && mix != null)
			{
				// Duplicate!
				sw.DuplicateOutputOnAll(m_main_model.ActiveOutput);
				mix.DuplicateOutputOnAll(m_main_model.ActiveOutput);
			}

			// Find all the output preview windows
			List<OutputVideoPreview> outputs = new List<OutputVideoPreview>();
			// HUDs on the other main output previews are hidden while rendering. Only the ones
			// this code hid are recorded, so only those are shown again afterwards.
			foreach (PreviewWindowHandler.PreviewWindowData pw in m_PreviewHandler)
			{
				if (pw.preview is OutputVideoPreview && pw.main)
				{
					OutputVideoPreview vp = pw.preview as OutputVideoPreview;
					if (null != vp && null != vp.Model && 
						(OutputIndexFromPreviewWindowModel(vp.Model) != m_main_model.ActiveOutput))
					{
						if (vp.Model.IsHudVisible)
						{
							outputs.Add(vp);
							vp.Model.IsHudVisible = false;
						}
					}
				}
			}

			RenderFileProgressDialog progress = new RenderFileProgressDialog(m_main_model, m_controller_main, filepath);
			progress.Owner = this;
			UiUtils.CenterWindowOnPrimary(progress);
			progress.ShowDialog();

			if (sw != null && mix != null)
			{
				// Duplicate OFF!
				sw.DuplicateOutputOnAll(-1);
				mix.DuplicateOutputOnAll(-1);
			}

			foreach (OutputVideoPreview vp in outputs)
			{
				if (null != vp.Model)
				{
					vp.Model.IsHudVisible = true; 
				}
			}

			// A nonzero ExitCode is treated as success. The rendered file is then imported into
			// the current clip list.
			if (0 != progress.ExitCode)
			{
				// SUCCESS!!!
				ClipsModel clips = GetCurrentClipsModel();
				if (null != clips)
				{
					ArrayList files = new ArrayList();
					files.Add(filepath);
					clips.import_clips(files, true);
				}
			}
		}

		private void OnGrabStill(object sender, RoutedEventArgs e)
		{
			Shortcuts shorts = Shortcuts.GetShortcuts();
			shorts.TriggerShortcut(@"grab_still");
		}

		private void OnActivated(object sender, EventArgs e)
		{

		}

		private void OnClipsContextMenuOpened(object sender, RoutedEventArgs e)
		{
			ContextMenu ctx = sender as ContextMenu;
			if (ctx == null)
			{
				return;
			}

			if (ctx.PlacementTarget == null)
			{
				return;
			}

			MenuItem link_to_audio_levels_menu = null;
			foreach (object o in ctx.Items)
			{
				MenuItem mi = o as MenuItem;
				if (null != mi)
				{
					if (mi.Name == "AudioLevelsMenu")
					{
						link_to_audio_levels_menu = mi; 
						break;
					}
				}
			}

			if (null == link_to_audio_levels_menu)
			{
				return;
			}

			ReplayDataGrid datagrid = ctx.PlacementTarget as ReplayDataGrid;
			if (datagrid == null)
			{
				return;
			}

			HashSet<object> rows = new HashSet<object>();
			foreach (DataGridCellInfo dci in datagrid.SelectedCells)
			{
				rows.Add(dci.Item);
			}

			link_to_audio_levels_menu.IsEnabled = (rows.Count > 0);

			// if its disabled, don't bother with the following
			if (! link_to_audio_levels_menu.IsEnabled)
			{
				return;
			}

			// Find focused row and select audio enabled flag with its audio level value
			object focused_row = null;
			var focused_cell = datagrid.CurrentCell;
			if (datagrid.CurrentCell.IsValid)
			{
				focused_row = datagrid.CurrentCell.Item;
			}
			else if (rows.Count > 0)
			{
				// Use the last selected cell as the current cell...
				focused_row = datagrid.SelectedCells[datagrid.SelectedCells.Count - 1].Item;
			}

			// Find the state of the 'audio enabled' flag to use
			bool audio_enabled = true;
			// MaxValue matches no menu tag, so no level is checked unless a clip supplies one.
			// This is always the case for playlists.
			double audio_level = Double.MaxValue;
			if (null != focused_row && rows.Count == 1)
			{
				// Just use the focused row value only if it is the only one selected!
				if (!datagrid.IsPlaylist)
				{
					audio_enabled = (focused_row as Clip).AudioEnabled;
					audio_level = (focused_row as Clip).AudioLevel;
				}
			}
			else if (rows.Count > 1 && !datagrid.IsPlaylist)
			{
				// Use the value of another selected row
				foreach (object o in rows)
				{
					if (o != focused_row)
					{
						audio_enabled = (o as Clip).AudioEnabled;
						audio_level = (o as Clip).AudioLevel;
					}
				}
			}

			// Update all the menu items to select corresponding audio level state
			foreach(object o in link_to_audio_levels_menu.Items)
			{
				MenuItem mi = o as MenuItem;
				if (null != mi)
				{
					mi.IsChecked = false;

					if (!string.IsNullOrEmpty(mi.Tag as string))
					{
						double db_level = Framework.UI.FixedConvert.ToDouble(mi.Tag as string);
						// Tags below -60 dB stand for the OFF entry. It is checked only when the
						// clip's audio is disabled.
						if (!audio_enabled && db_level < -60.0)
						{
							// audio clip is not marked as enabled, so select OFF
							mi.IsChecked = true; 
						}
						else if (audio_enabled && db_level == audio_level)
						{
							// audio clip is marked as enabled and this menu level is set
							mi.IsChecked = true; 
						}
					}
				}
			}
		}
		private void OnAudioLevelMenuClicked(object sender, RoutedEventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (null == mi)
			{
				return; 
			}

			if (mi.Tag == null || mi.Tag.GetType() != typeof(string))
			{
				return;
			}

			double db_level = Framework.UI.FixedConvert.ToDouble(mi.Tag as string);

			ContextMenu ctx = UiUtils.GetLogicalParent<ContextMenu>(mi);
			if (ctx == null || ctx.PlacementTarget == null)
			{
				return; 
			}

			ReplayDataGrid datagrid = ctx.PlacementTarget as ReplayDataGrid;
			if (datagrid == null)
			{
				return;
			}

			// See if focused row is among the selection so it is updated as well
			object focused_row = null;
			var focused_cell = datagrid.CurrentCell;
			if (datagrid.CurrentCell.IsValid)
			{
				focused_row = datagrid.CurrentCell.Item;
			}
			else if (datagrid.SelectedCells.Count > 0)
			{
				// Use the last selected cell as the current cell...
				focused_row = datagrid.SelectedCells[datagrid.SelectedCells.Count - 1].Item;
			}

			if (null == focused_row)
			{
				return;
			}

			if (!datagrid.IsPlaylist)
			{
				Clip c = focused_row as Clip;
				// Any level below -59.8 dB disables audio. The stored level is then left
				// unchanged, so re-enabling restores the previous level.
				c.AudioEnabled = (db_level >= -59.8);
				if (c.AudioEnabled)
				{
					// Only update audio level if audio is still enabled
					c.AudioLevel = db_level;
				}

				SpoofDataGridItemShortcut(c, -1, "AudioEnabled");
				SpoofDataGridItemShortcut(c, -1, "AudioLevel");
				OnCliplistDataGridCellEditEnded(datagrid, true, false, string.Empty);
			}
		}
		private void OnSelectWorkspaceShortcutTriggered(object sender, ShortcutEventArgs e)
		{
			if (e == null || e.Value == null)
			{
				return;
			}

			string name = e.Value.ToString();
			if (e.ShortcutName == @"change_main_workspace")
			{
				foreach (WorkspaceBase ws in m_InputWorkspaces)
				{
					if (ws.TextName == name)
					{
						// Switch this layout in!
						InputsContainer.Content = ws;

						m_InputWorkspacesMenus
							.ForEach(
								(mi) => mi.IsChecked = (mi.Tag == ws)
							);

						break;
					}
				}
			}
			else
			{
				// Iterate each list and find the work space
				foreach (int id in m_VgaWorkspacesDictionary.Keys)
				{
					foreach (WorkspaceBase ws in m_VgaWorkspacesDictionary[id])
					{
						if (ws.TextName == name)
						{
							// Switch this layout in!
							if (m_VgaScreenList[id] != null)
							{
								m_VgaScreenList[id].Workspace = ws;
							}

							m_VgaWorkspacesMenuDictionary[id]
								.ForEach(
									(mi) => mi.IsChecked = (mi.Tag == ws)
								);

							break;
						}
					}
				}
			}
		}

		private void OnSelectWorkspace(object sender, RoutedEventArgs args)
		{
			FrameworkElement fe = sender as FrameworkElement;
			if (fe == null)
			{
				return;
			}

			if (!(fe.Tag is WorkspaceBase))
			{
				return;
			}

			WorkspaceBase workspace = fe.Tag as WorkspaceBase;

			// For each process, flip the flag, then close the menu...
			if(m_InputWorkspaces.Contains(workspace))
			{
				m_InputWorkspacesMenus
					.ForEach(
						(mi) => mi.IsChecked = (mi.Tag == workspace)
					);

				// Switch this layout in!
				InputsContainer.Content = workspace;
			}
			else
			{
				// Iterate each list and find the work space
				foreach (int id in m_VgaWorkspacesDictionary.Keys)
				{
					if(m_VgaWorkspacesDictionary[id].Contains(workspace))
					{
						m_VgaWorkspacesMenuDictionary[id]
							.ForEach(
								(mi) => mi.IsChecked = (mi.Tag == workspace)
							);
						
						// Switch this layout in!
						if (m_VgaScreenList[id] != null)
						{
							m_VgaScreenList[id].Workspace = workspace;
						}
					}
				}
			}
		}
		private void OnSelectVgaResolution(object sender, RoutedEventArgs e)
		{
			FrameworkElement fe = sender as FrameworkElement;
			if (fe == null)
			{
				return;
			}

			if (!(fe.Tag is DisplayMode))
			{
				return;
			}

			// Can only switch resolution in full screen since it messes with the window decorations and focus
			// (programmatically, I mean)
			if (!DisplayManager.SecondaryDisplay.IsAttached)
			{
				return; 
			}

			DisplayMode tag = fe.Tag as DisplayMode;
			bool is_current_resolution = 
				(tag.Width == DisplayManager.SecondaryDisplay.CurrentDisplayMode.Width &&
				 tag.Height == DisplayManager.SecondaryDisplay.CurrentDisplayMode.Height);

			MenuItem mi = fe as MenuItem;
			if (mi != null && mi.IsCheckable)
			{
				mi.IsChecked = is_current_resolution;
			}

			ComboBoxItem cbi = fe as ComboBoxItem;
			if (cbi != null)
			{
				cbi.IsSelected = true;
			}

			// When pressed, switch the monitor mode, if need be
			if (!is_current_resolution && (!IsInWindowMode()))
			{
				// Plus, it must be active to change it...
				ScreenUtilities.SetMonitorFrequencyAndResolution(DisplayManager.SecondaryDisplay, tag.Width, tag.Height, tag.Frequency);
			}
		}
		#endregion

		#region Preview Windows Handling
		private void TogglePreviewWindowStoryboards(PreviewWindow currentPreview)
		{
			if (m_PreviewHandler == null)
			{
				return; 
			}

			foreach (object o in m_PreviewHandler)
			{
				PreviewWindow pvw = ((PreviewWindowHandler.PreviewWindowData)o).preview;
				if (pvw.IsVisible)
				{
					pvw.ToggleMouseStoryboards(pvw == currentPreview);
				}
			}
		}
		#endregion

		#region Win32 Helpers
		/// <summary>
		/// Climbs Win32 parents until none is left, and returns the outermost window that hosts
		/// this one. When the window is hosted inside another window, that host is what must be
		/// focused.
		/// </summary>
		protected IntPtr GetParentHwnd()
		{
			IntPtr hwnd = new WindowInteropHelper(this).Handle;

			IntPtr hwnd_parent = IntPtr.Zero;
			while (true)
			{
				hwnd_parent = WpfUtilities.GetParent(hwnd);

				if (hwnd_parent == IntPtr.Zero)
				{
					break; 
				}

				hwnd = hwnd_parent;
			}

			return hwnd;
		}
		public void SetFocusOnWindow(bool evilly = false)
		{
			IntPtr active_window = NativeMethods.GetActiveWindow();
			StringBuilder sb = new StringBuilder(256);
			NativeMethods.GetWindowText(active_window, sb, 255);

			FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(sb.ToString(), "UIWIND");

			IntPtr trikbox = new WindowInteropHelper(Application.Current.MainWindow).Handle;
			// Focus is forced when the caller asks for it, or when neither this application's main
			// window nor its top-level host is currently active.
			bool evilness = (evilly || (active_window != trikbox && active_window != GetParentHwnd()));

			if (evilness)
			{
				// Evilly steal focus away from another window
				try
				{
					FrameWork.Display.CLR.Utilities.SetForegroundWindowEvil(trikbox);
				}
				catch (System.IO.FileNotFoundException)
				{
					// Proceed...

					// Missing the other 64bit version of Display.dll
					// Will just leave this window blurred instead of active
				}
			}

			Activate();
			Focus();

			FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(@"Called FocusIxteZoWindow(). Evilly = " + evilness.ToString(), "UIWIND");
		}

		/// <summary>
		/// Entered from WndProc for mouse and context-menu messages coming from external preview
		/// windows. It re-raises them as WPF mouse events on the PreviewWindow under the cursor. A
		/// return value of 1 with handled set tells the sender the message was consumed.
		/// </summary>
		private IntPtr OnPreviewWindowMouseMessage(int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return IntPtr.Zero; 
			}

			// Message coordinates are in device pixels, while hit testing uses DIPs. At a
			// PrimaryDpi of 150, the scale is 1.5, so an lParam x of 300 maps to 200.
			double dpi_scale = Display.PrimaryDpi / 100.0;
			Point screenPosition = new Point(NativeMethods.GET_X_LPARAM(lParam) / dpi_scale, NativeMethods.GET_Y_LPARAM(lParam) / dpi_scale);
			PreviewWindow preview = UiUtils.GetVisualParentFromPoint<PreviewWindow>(main_window, screenPosition);

			// Storyboards toggle on every move, even when no preview is under the cursor. That way
			// a preview the mouse has just left gets its storyboards turned off.
			if (msg == NativeMethods.WM_MOUSEMOVE)
			{
				TogglePreviewWindowStoryboards(preview);
			}

			// Events are forwarded only when a preview is hit and WPF itself sees nothing under
			// the mouse. Otherwise WPF is already routing real input, and forwarding would deliver
			// every event twice.
			if (preview == null || Mouse.DirectlyOver != null)
			{
				// Only if there is a preview window present, and the mouse is outside our normal
				// windows (the mouse is not over us...)
				
				if (msg == NativeMethods.WM_MOUSEMOVE)
				{
					// Lets okay them for mouse hover events (tooltips, etc)
					if ((int)wParam >= NativeMethods.MK_LBUTTON)
					{
						// WM_MOUSEMOVE where wParam contains flags for pressed buttons... say its okay
						handled = true;
						return (IntPtr)1;
					}
				}

				return IntPtr.Zero;
			}

			// Raise the combined pair of Avalon events (preview first, regular)
			// this is not a great idea, but to PRESERVE BACKWARDS COMPATIBILITY
			// This occurs here
			List<MouseEventArgs> mouse_events = new List<MouseEventArgs>();

			MouseEventArgs mea = null;
			bool was_button_down = false;
			bool allow_event = true;

			// This timestamp is only the millisecond part of the wall clock (0 to 999). It wraps
			// every second, so it is not monotonic across events.
			int ms = DateTime.Now.Millisecond;

			switch(msg)
			{
				case NativeMethods.WM_MOUSEMOVE:
					mouse_events.Add(new MouseEventArgs(Mouse.PrimaryDevice, ms) { RoutedEvent = Mouse.PreviewMouseMoveEvent });
					mouse_events.Add(new MouseEventArgs(Mouse.PrimaryDevice, ms) { RoutedEvent = Mouse.MouseMoveEvent });
					break;

				case NativeMethods.WM_LBUTTONDOWN:
					was_button_down = true;
					main_window.m_LastWin32MouseDown = DateTime.Now;
					mouse_events.Add(new MouseButtonEventArgs(Mouse.PrimaryDevice, ms, MouseButton.Left) { RoutedEvent = Mouse.PreviewMouseDownEvent });
					mouse_events.Add(new MouseButtonEventArgs(Mouse.PrimaryDevice, ms, MouseButton.Left) { RoutedEvent = Mouse.MouseDownEvent });
					break;
				
				case NativeMethods.WM_LBUTTONUP:
					mouse_events.Add(new MouseButtonEventArgs(Mouse.PrimaryDevice, ms, MouseButton.Left) { RoutedEvent = Mouse.PreviewMouseUpEvent });
					mouse_events.Add(new MouseButtonEventArgs(Mouse.PrimaryDevice, ms, MouseButton.Left) { RoutedEvent = Mouse.MouseUpEvent });
					break;

				case NativeMethods.WM_RBUTTONDOWN:
					was_button_down = true;
					mouse_events.Add(new MouseButtonEventArgs(Mouse.PrimaryDevice, ms, MouseButton.Right) { RoutedEvent = Mouse.PreviewMouseDownEvent });
					mouse_events.Add(new MouseButtonEventArgs(Mouse.PrimaryDevice, ms, MouseButton.Right) { RoutedEvent = Mouse.MouseDownEvent });
					break;

				// The context menu is opened here directly and no routed events are raised. The
				// return of 1 stops the sender from showing a menu of its own.
				case NativeMethods.WM_CONTEXTMENU:
					// Closing all, opening corresponding popup menu
					Components.UI.Controls.PopupCloser.CloseAllClickAwayPopups();
					ContextMenu ctx = TryFindResource("OverlayMenu") as ContextMenu;
					if (ctx != null)
					{
						ctx.PlacementTarget = preview;
						ctx.IsOpen = true;
					}
					handled = true;
					return (IntPtr)1;

				// A double click counts only if it arrives within the system double-click time of
				// the previous left button press. m_LastWin32MouseDown is updated on button down
				// and here, as a double-click message is itself a press.
				case NativeMethods.WM_LBUTTONDBLCLK:
					// Detects a WM_LBUTTONDBLCLK from an overlay/external window...
					DateTime dt = DateTime.Now;
					if (dt.Subtract(main_window.m_LastWin32MouseDown) < TimeSpan.FromMilliseconds(NativeMethods.GetDoubleClickTime()))
					{
						// Switch to IxteZo if unfocused
						if (!main_window.IsActive || !main_window.IsFocused)
						{
							SetFocusOnWindow();
							FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(@"Focusing this window due to config open", "UIWIND");
						}

						// Double-click events are raised directly on the preview rather than
						// pushed through InputManager. A missed window falls back to a plain
						// button up, so a press is never left unreleased.
						allow_event = false;
						was_button_down = true;
						mouse_events.Add(new MouseButtonEventArgs(Mouse.PrimaryDevice, ms, MouseButton.Left) { RoutedEvent = Control.PreviewMouseDoubleClickEvent });
						mouse_events.Add(new MouseButtonEventArgs(Mouse.PrimaryDevice, ms, MouseButton.Left) { RoutedEvent = Control.MouseDoubleClickEvent });
					}
					else
					{
						// Too late for a double click, treat it as a button release
						mouse_events.Add(new MouseButtonEventArgs(Mouse.PrimaryDevice, ms, MouseButton.Left) { RoutedEvent = Mouse.PreviewMouseUpEvent });
						mouse_events.Add(new MouseButtonEventArgs(Mouse.PrimaryDevice, ms, MouseButton.Left) { RoutedEvent = Mouse.MouseUpEvent });
					}

					main_window.m_LastWin32MouseDown = dt;
					break;
			}

			if (mouse_events.Count == 0)
			{
				return IntPtr.Zero;
			}

			// This walks up to the top-level parent and brings it to the foreground, so that a
			// press on an external window makes this application active.
			if (was_button_down)
			{
				if (Keyboard.FocusedElement != preview)
				{
					IntPtr hwnd = new WindowInteropHelper(this).Handle;

					IntPtr hwnd_parent = IntPtr.Zero;
					while (true)
					{
						hwnd_parent = NativeMethods.GetParent(hwnd);

						if (hwnd_parent == IntPtr.Zero)
						{
							break;
						}

						hwnd = hwnd_parent;
					}

					if (hwnd != IntPtr.Zero)
					{
						NativeMethods.SetForegroundWindow(hwnd);
					}
				}
			}

			for (int i = 0; i < mouse_events.Count; ++i)
			{
				mea = mouse_events[i];
				// Every forwarded event is sourced from the preview's PreviewArea, so handlers see
				// it as input on that area. preview is non-null here because of the earlier check.
				mea.Source = preview.PreviewArea;
				if (allow_event)
				{
					handled = InputManager.Current.ProcessInput(mea);
				}
				else
				{
					preview.RaiseEvent(mea);
					if (mea.Handled)
					{
						handled = true;
					}
				}
			}

			// After forwarding, the drag rule at the early exit is applied again, so moves with a
			// button held are still claimed.
			if (msg == NativeMethods.WM_MOUSEMOVE)
			{
				// Lets okay them for mouse hover events (tooltips, etc)
				if ((int)wParam >= NativeMethods.MK_LBUTTON)
				{
					// WM_MOUSEMOVE where wParam contains flags for pressed buttons... say its okay
					handled = true;
					return (IntPtr)1;
				}
			}

			return IntPtr.Zero;

		}
		/// <summary>
		/// This hook is static, so it must find the window through Application.Current. It returns
		/// zero while the application or MainWindow is not yet available. handled is cleared first
		/// so that unlisted messages pass through.
		/// </summary>
		private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			handled = false;

			if (Application.Current == null)
			{
				return IntPtr.Zero;
			}

			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return IntPtr.Zero;
			}

			switch (msg)
			{
				case NativeMethods.WM_CONTEXTMENU:
				case NativeMethods.WM_MOUSEMOVE:
				case NativeMethods.WM_LBUTTONDOWN:
				case NativeMethods.WM_RBUTTONDOWN:
				case NativeMethods.WM_LBUTTONUP:
				case NativeMethods.WM_LBUTTONDBLCLK:
					return main_window.OnPreviewWindowMouseMessage(msg, wParam, lParam, ref handled);
			}

			return IntPtr.Zero;
		}
		#endregion

		#region Transition Preset
		private void OnPresetButton_Click(object sender, EventArgs e)
		{
			Button btn = sender as Button;
			if (btn != null)
			{
				DataGridCell dgc = UiUtils.GetVisualParent<DataGridCell>(btn);
				if (dgc != null)
				{
					// its a click coming from the playlist, update the transition preset module
					// with the currently selected data grid cell's playlist item
					PlayListItem pli = dgc.DataContext as PlayListItem;
					if (pli == null || m_PlaylistTransition == null)
					{
						return; 
					}

					m_PlaylistTransition.EffectPath = pli.TransitionEffectPath;
					m_PlaylistTransition.EffectAudioFilePath = pli.EffectAudioFilePath;
					m_PlaylistTransition.EffectReverseAudioFilePath = pli.EffectReverseAudioFilePath;
					m_PlaylistTransition.TransitionName = pli.TransitionName;
				}
				
				Transition_popup.PlacementTarget = btn;
				Transition_popup.IsOpen = true;
			}
		}

		private void OnPlaylistTransitionSelectedIndexChanged(object sender, EventArgs e)
		{
			PlaylistTransition pt = sender as PlaylistTransition;
			if (pt == null) return;

			System.Windows.Controls.Button btn = Transition_popup.PlacementTarget as System.Windows.Controls.Button;
			if (null == btn)
			{
				return;
			}

			DataGridCell dgc = UiUtils.GetVisualParent<DataGridCell>(btn);
			if (dgc != null)
			{
				// its a click coming from the playlist, update the transition preset module
				// with the currently selected data grid cell's playlist item
				PlayListItem pli = dgc.DataContext as PlayListItem;
				if (pli == null)
				{
					return;
				}

				// Save visual response to user's changing this transition
				SessionHandler.GetSessionHandler().SetAttribute("SelectedIndex", pt.SelectedIndex.ToString(), @"TransOut", false);

				// update all places...
				
				// The clip in the playlist selects this configuration and information
				pli.TransitionEffectPath = pt.EffectPath;
				pli.EffectAudioFilePath = pt.EffectAudioFilePath;
				pli.EffectReverseAudioFilePath = pt.EffectReverseAudioFilePath;
				pli.TransitionName = pt.TransitionName;
				// Every preset turns on the transition. Only an unnamed custom choice can turn it
				// off, and only when that choice is a cut.
				pli.UseTransition = true; // All transitions activate it... CUT transition has its own special purpose
				pli.TransitionMultiplier = PlayListItem.ms_default_transition_multiplier;
				
				// If the transition name is undefined, the user likely selected custom transition, so set accordingly...
				if (String.IsNullOrEmpty(pli.TransitionName) && String.IsNullOrEmpty(pli.TransitionEffectPath))
				{
					pli.TransitionName = pt.IsFade ? @"FADE" : @"CUT";
					pli.UseTransition = (pli.TransitionName != @"CUT" && ! pt.IsCut) ? true : false;
				}

				// A duration of zero or less falls back to 1.0. A cut always uses the fixed cut
				// duration instead.
				double i_def = pt.EffectDuration;
				if (0.0 >= i_def)
				{
					i_def = 1.0;
				}
				pli.TransitionDefaultLength = ((@"CUT" == pli.TransitionName || pt.IsCut) ? 
					PlayListItem.m_transition_cut_duration : i_def);

				SpoofItemPropertyChange(@"playlist", @"TransitionIndex", pt.SelectedIndex);

				// The static transition menu selects this input info for the next clip added to the playlist
				PlayListItem.ms_default_transition_path = pli.TransitionEffectPath;
				PlayListItem.ms_default_EffectAudioFilePath = pli.EffectAudioFilePath;
				PlayListItem.ms_transition_name = pli.TransitionName;
				PlayListItem.ms_default_transition_multiplier = pli.TransitionMultiplier;
				m_controller_main.TheApp.Settings.DefaultLengthTransitions = pli.TransitionDefaultLength;

				// If item selected is part of a multi-select, each item must support this new transition
				ReplayDataGrid datagrid = m_playlist_spreadsheets[m_main_model.ActiveOutput];
				if (datagrid == null)
				{
					return; 
				}

				List<PlayListItem> rows = new List<PlayListItem>();
				foreach (DataGridCellInfo dci in datagrid.SelectedCells)
				{
					rows.Add(dci.Item as PlayListItem);
				}

				// With multiple rows selected, the edit-ended handler is run to apply the change
				// to all of them. A single row only raises the change notification.
				if (rows.Count > 1)
				{
					OnPlaylistDataGridCellEditEnded(datagrid, string.Empty);
				}
				else
				{
					// Fire off the property changed event so it updates the UI
					pli.SignalParamSetEvent(@"EffectPath");
				}
			}

			if (Keyboard.FocusedElement == null)
			{
				btn.Focus();
			}
		}

		private void Preset_Select(object sender, MouseEventArgs e)
		{
			m_PlaylistTransition.SelectedIndex = m_PresetList.IndexOf(sender as Onyx_TransitionPreset);
			Transition_popup.IsOpen = false;
		}

		private void Preset_Set(object sender, RoutedEventArgs e)
		{
			BrowseTransitionPresets(sender as Onyx_TransitionPreset);
		}

		private void Preset_Clear(object sender, RoutedEventArgs e)
		{
			//clear preset
			Onyx_TransitionPreset preset = (Onyx_TransitionPreset)sender;
			// Clears the preset's path and reports its index with an empty path.
			string path = preset.Path = string.Empty;
			int selectedIndex = m_PresetList.IndexOf(preset);
			OnPresetChanged(selectedIndex, path);
		}
		#endregion
	}
}
