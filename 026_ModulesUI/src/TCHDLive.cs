/*
 * Handles the main switcher window's keyboard shortcuts, its title editor window and its reaction
 * to switcher source changes. Holding Alt or Ctrl+Alt selects a switcher bank on key down, and
 * releasing those keys selects a lower bank again, with _IsAltDown tracking the Alt state. Both
 * title-editor entry points unpack their argument the same way and pass it to OpenTitleWindow,
 * which creates or reuses the single m_TitleEditor, restores its saved size and position and shows
 * it. When switcher inputs change, InputsChanged sends scheduler triggers for newly changed
 * columns, updates hardware, NDI and ISO tally, and records the main and preview indices. Changes
 * are found by comparing the new active sources with the PreviousActiveColumnSources stored by the
 * previous call.
 */
namespace Modules.UI
{
	using System;
	using System.Linq;
	using System.IO;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Data;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using System.Windows.Input;
	using Framework.Communication;
	using Components.UI;
	using Components.UI.Config;
	using Components.UI.Controls;
	using Components.UI.AudioMixer;
	using Components.UI.Record;
	using Components.UI.VideoControls;
	using Components.UI.Switcher;
	using Components.UI.Macros;
	using Components.UI.CG;
	using Modules.MediaSource;
	using Modules.MediaSource.Config;
	using Modules.Streaming;
	using Modules.MonitorControl;
	using Modules.Sequencer;
	using FrameWork;
	using Framework;
	using FrameWork.Data;
	using Components.UI.Ext;

	using System.Windows.Interop;
	using Framework.TwitchEngine;
	using System.Xml.Linq;
	using Components.UI.DDR;
	using Components.UI.DDR.Models;
	using ClipModel = Components.UI.DDR.Models.ClipModel;
	using DDRModel = Components.UI.DDR.Models.DDRModel;
	using RootViewModel = Framework.UI.Video.RootViewModel;
	using Microsoft.Win32;
	using Components.UI.Services.Interfaces.Entities;
	using Components.UI.Services.Interfaces.Services;
	using Components.UI.Shortcuts;
	using Framework.UI.Data;
	using Framework.UI.Admin;
	using Framework.UI.Admin.Data;
	using Framework.UI.Video;
	using Framework.UI;
	using Integration.Web;
	using Framework.UI.Graphics;
	using Framework.Versions.CLR.Access;
	using Framework.Publishing;
	using Modules.MobileDevice;
	using Components.UI.WindowedControls.Resources;
	using Components.UI.PTZ.Modules.PTZCamera;
	using Framework.UI.FileBrowser;
	using Components.UI.Config.MetaData;
	using System.Reflection;
	using Framework.UI.Localization;
	using Framework.PerformanceMonitor;
	using Components.UI.Record.Podio;
	using Modules.Betty;

	using Framework.UI.CustomEventArgs;
	using Components.UI.Switcher.Interfaces;

	public partial class TCHDLive : Window, I_PreviewHandler, ITitleEditOwner, IShortcutProvider, ITCHDLiveService, Components.UI.Ext.IExtApp, ControlsHelper.IHasSwitcherHwnd
	{
		void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Both flags come from the live keyboard state, so they also reflect keys held before
			// this event.
			bool altAlone = Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
			bool ctrl = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

			// With Alt held, WPF reports the key as Key.System and puts the real key in SystemKey,
			// which is why SystemKey is read below.
			if ((e.Key == Key.System || e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl ||
				e.Key == Key.LeftAlt) || e.Key == Key.RightAlt)
			{
				ModifierKeys modifier = Keyboard.Modifiers;
				Key k = e.SystemKey;
				// Alt+Space and F10 are swallowed so the window's system menu or menu bar does not
				// open.
				if (((altAlone && k == Key.Space) || k == Key.F10))
				{
					e.Handled = true;
				}
				else if (altAlone && ctrl)
				{
					_IsAltDown = true;
					Switcher.TriggerSwitcherBank(2);
				}
				else if (altAlone)
				{
					_IsAltDown = true;
					Switcher.TriggerSwitcherBank(1);
				}
			}

			// Bank selection above still runs while typing, but Escape, Tab and macro shortcuts
			// are skipped while a text-entry control has focus, so those keys reach the control
			// instead.
			Type t = Keyboard.FocusedElement != null ? Keyboard.FocusedElement.GetType() : null;
			if (Keyboard.FocusedElement != null &&
				(t == typeof(System.Windows.Controls.TextBox) ||
				t.IsSubclassOf(typeof(System.Windows.Controls.TextBox)) ||
				t == typeof(TextBlock) ||
				t == typeof(TextControl) ||
				t == typeof(ComboBoxItem) ||
				t == typeof(PasswordBox)))
			{
				return;
			}

			if (e.Key == Key.Escape)
			{
				// Escape first closes click-away popups or a visible m_Editor; Escape is consumed
				// only when something was closed or when Ctrl+Alt is held.
				if (PopupCloser.CloseAllClickAwayPopups() ||
					(m_Editor != null && m_Editor.Visibility == Visibility.Visible))
				{
					if (m_Editor != null)
						m_Editor.Hide();
					e.Handled = true;
				}
				else if (altAlone && ctrl)
				{
					e.Handled = true;
				}
			}
			else if (e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Shift)
			{
				Switcher.TriggerSwitcherBank(Switcher.CurrentPage - 1);
				e.Handled = true;
			}
			else if (e.Key == Key.Tab)
			{
				Switcher.TriggerSwitcherBank(Switcher.CurrentPage + 1);
				// The crosspoint pane named CpPane1 also switches its own banks on Tab.
				CrosspointPane cp = (CrosspointPane)LogicalTreeHelper.FindLogicalNode(this, "CpPane1");
				cp.CpSwitchBanks();
				e.Handled = true;
			}

			// Macros get every key that passed the focus check, even one already handled above; a
			// positive result from ProcessKeyCombo marks the key as handled.
			if (Macros.InputHandler.ProcessKeyCombo(e) > 0)
				e.Handled = true;
		}

		/// <summary>
		/// KeyUp event on the IxteZo Window.
		/// 
		/// Disable Alt-Key menu popup and select the switcher bank
		/// with Alt-Key and Ctrl-Key combinations 
		/// </summary>
		void OnIxteZoKeyUp(object sender, KeyEventArgs e)
		{
			bool altAlone = Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
			bool ctrl = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

			// Releasing Alt returns to bank 0 only once no Alt key is still down, so releasing one
			// of two held Alt keys changes nothing.
			if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt || e.Key == Key.LeftAlt || e.Key == Key.RightAlt)
			{
				e.Handled = true;
				if (!altAlone)
				{
					Switcher.TriggerSwitcherBank(0);
					_IsAltDown = false;
				}
			}

			// Releasing Ctrl while Alt stays down goes back from bank 2 to bank 1. For example,
			// Ctrl+Alt gives bank 2, releasing Ctrl gives bank 1, and releasing Alt gives bank 0.
			if (e.SystemKey == Key.LeftCtrl || e.SystemKey == Key.RightCtrl || e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
			{
				if (altAlone && !ctrl)
				{
					Switcher.TriggerSwitcherBank(1);
					_IsAltDown = true;
				}
			}
		}

		void TcPreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			// Mouse-up is forwarded only when a _TcWndProc exists.
			if (_TcWndProc != null) _TcWndProc.HandleTcMouseUp();
		}

		/// <summary>
		/// Check to see if the title editor should close when clicked away from
		/// </summary>
		void TcPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (m_TitleEditor != null)
			{
				// The point is relative to the editor window, so a click outside it gives a
				// negative coordinate or one beyond its Width or Height. For example, X = -5 or X
				// = Width + 1 closes the editor.
				Point p = e.GetPosition(m_TitleEditor as Window);
				if (p.X < 0 || p.Y < 0 || p.X > m_TitleEditor.Width || p.Y > m_TitleEditor.Height)
				{
					CloseTitleEditWindow();
				}
			}
		}

		void OnScreensInitialized(object sender, EventArgs e)
		{
			FocusIxteZoWindow(true);
		}

		/// <summary>
		/// Walks up the native parent chain from this window's handle and returns the topmost
		/// ancestor. It returns IntPtr.Zero when this window has no handle yet.
		/// </summary>
		IntPtr GetParentHwnd()
		{
			IntPtr hwndParent = new WindowInteropHelper(this).Handle;
			IntPtr hwnd = IntPtr.Zero;

			while (hwndParent != IntPtr.Zero)
			{
				hwnd = hwndParent;
				hwndParent = WpfUtilities.GetParent(hwnd);
			}
			return hwnd;
		}

		#region ITitleEditOwner Members

		/// <summary>
		/// The editor counts as open whenever m_TitleEditor is set, whether or not its window is
		/// visible.
		/// </summary>
		public bool IsTitleEditOpen
		{
			get { return m_TitleEditor != null; }
		}

		/// <summary>
		/// Accepts either a two-element array of TitleEditor and ClipModel or an object whose exact
		/// type is FrameBufferTitle. Any other input leaves title null, so OpenTitleWindow returns
		/// without doing anything.
		/// </summary>
		public void OpenTitleEditor(object itemToUpdate)
		{
			if (itemToUpdate == null) return;
			ITitleHost title = null;
			string titleFile = string.Empty;
			object playlistItem = null;
			bool isPlaying = false;
			bool useDataLink = false;
			ObservableCollection<FBBinDataItem> simplePresets = null;

			if (itemToUpdate is object[] && (itemToUpdate as object[]).Length == 2)
			{
				TitleEditor te = (itemToUpdate as object[])[0] as TitleEditor;
				ClipModel cm = (itemToUpdate as object[])[1] as ClipModel;
				PresetModel pm = cm.Preset;
				DDRModel m = pm.DDR;
				title = te;
				titleFile = cm.Path;
				// The clip counts as playing only if its DDR plays this clip's preset, that preset
				// plays this clip, and the clip is not paused.
				isPlaying = m.PlayingPreset == pm && pm.PlayingClip == cm && !cm.IsPaused;
				playlistItem = cm;
				useDataLink = true;
			}
			else if (itemToUpdate.GetType() == typeof(FrameBufferTitle))
			{
				FrameBufferTitle t = (FrameBufferTitle)itemToUpdate;

				// A FrameBufferTitle without a Host or BinItem leaves title null, so no editor
				// opens.
				if (t != null && t.Host != null && t.BinItem != null)
				{
					playlistItem = t.BinItem;
					titleFile = t.BinItem.Filename;
					title = t.Host;
					useDataLink = true;
					simplePresets = t.SimplePresets;
				}
			}
			OpenTitleWindow(title, playlistItem, titleFile, useDataLink, isPlaying, simplePresets);
		}

		public void CloseTitleEditor()
		{
			CloseTitleEditWindow();
		}

		void TitleEditCloseExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			CloseTitleEditWindow();
		}

		/// <summary>
		/// Unpacks the command parameter with the same rules as OpenTitleEditor, then marks the
		/// command as handled.
		/// </summary>
		void TitleEditOpenExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			ITitleHost title = null;
			string titleFile = string.Empty;
			object playlistItem = null;
			bool isPlaying = false;
			bool useDataLink = false;
			ObservableCollection<FBBinDataItem> simplePresets = null;

			if (e.Parameter is object[] && (e.Parameter as object[]).Length == 2)
			{
				TitleEditor te = (e.Parameter as object[])[0] as TitleEditor;
				ClipModel cm = (e.Parameter as object[])[1] as ClipModel;
				PresetModel pm = cm.Preset;
				DDRModel m = pm.DDR;
				title = te;
				titleFile = cm.Path;
				isPlaying = m.PlayingPreset == pm && pm.PlayingClip == cm && !cm.IsPaused;
				playlistItem = cm;
				useDataLink = true;
			}
			else if (e.Parameter.GetType() == typeof(FrameBufferTitle))
			{
				FrameBufferTitle t = (FrameBufferTitle)e.Parameter;
				if (t != null && t.Host != null && t.BinItem != null)
				{
					playlistItem = t.BinItem;
					titleFile = t.BinItem.Filename;
					title = t.Host;
					useDataLink = true;
					simplePresets = t.SimplePresets;
				}
			}
			OpenTitleWindow(title, playlistItem, titleFile, useDataLink, isPlaying, simplePresets);

			e.Handled = true;
		}

		/// <summary>
		/// Only one editor exists at a time: a second call reuses it and updates host, item and
		/// file, but m_TitleItemToUpdate is set only when the editor is created.
		/// </summary>
		private void OpenTitleWindow(ITitleHost theHost, object _itemToUpdate, string titleFile, bool _useDataLink, bool _isPlaying, ObservableCollection<FBBinDataItem> _simplePresets)
		{
			if (theHost == null) return;
			System.Drawing.Rectangle a = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Bounds;
			if (m_TitleEditor == null)
			{
				// The HLC100 variant gets the simple presets, while the full editor restores its
				// saved size.
				if (_isHLC100)
				{
					HlcTitleWindow hlcWindow = new HlcTitleWindow();
					hlcWindow.SimplePresets = _simplePresets;
					m_TitleEditor = hlcWindow;
					m_TitleEditor.Owner = this;
				}
				else
				{
					TitleEditWindow r = new TitleEditWindow();
					r.RequestClose += new RoutedEventHandler(RequestClose);
					r.IsSimpleEdit = false;

					double width = r.Width;
					double height = r.Height;
					// Saved sizes are raised to at least 488 by 480 and applied only if both fit
					// the primary display. For example, a saved 2000x900 on a 1920x1080 display
					// keeps the default size.
					if (!string.IsNullOrEmpty(SessionHandler.GetSessionHandler().GetAttribute("WindowWidth", "TitleEditWindow_Settings")))
						width = Math.Max(488, SessionHandler.GetSessionHandler().GetAttribute("WindowWidth", "TitleEditWindow_Settings").ToDouble());
					if (!string.IsNullOrEmpty(SessionHandler.GetSessionHandler().GetAttribute("WindowHeight", "TitleEditWindow_Settings")))
						height = Math.Max(480, SessionHandler.GetSessionHandler().GetAttribute("WindowHeight", "TitleEditWindow_Settings").ToDouble());
					if (width <= a.Width && height <= a.Height)
					{
						r.Width = width;
						r.Height = height;
					}

					m_TitleEditor = r;
				}
				m_TitleItemToUpdate = _itemToUpdate;
			}

			// Removing the handler before adding it keeps one Closed subscription when the editor
			// is reused.
			m_TitleEditor.Closed -= new EventHandler(TheTitleEditWindowClosed);
			m_TitleEditor.Closed += new EventHandler(TheTitleEditWindowClosed);
			m_TitleEditor.UseDataLink = _useDataLink;
			m_TitleEditor.OpenedPlaying = _isPlaying;

			IntPtr previewHandle = (IntPtr)_TcModel.DisplaySettings.SwitcherWindows.HwndPreviews;
			if (previewHandle != IntPtr.Zero)
			{
				// Sets the private owner-handle field of WPF's Window to the native preview
				// window, so the editor is owned by a window outside WPF.
				typeof(Window).InvokeMember("_ownerHandle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetField, null, m_TitleEditor, new object[] { previewHandle });
			}

			m_TitleEditor.TitleHost = theHost;
			m_TitleEditor.CurrentPlaylistItem = _itemToUpdate;
			m_TitleEditor.Filename = titleFile;

			//Top and Left title
			double left = 0, top = 0;
			bool bLeft = false;
			bool bTop = false;

			if (!string.IsNullOrEmpty(SessionHandler.GetSessionHandler().GetAttribute("WindowLeft", "TitleEditWindow_Settings")))
			{
				bLeft = true;
				left = SessionHandler.GetSessionHandler().GetAttribute("WindowLeft", "TitleEditWindow_Settings").ToDouble();
			}
			if (!string.IsNullOrEmpty(SessionHandler.GetSessionHandler().GetAttribute("WindowTop", "TitleEditWindow_Settings")))
			{
				bTop = true;
				top = SessionHandler.GetSessionHandler().GetAttribute("WindowTop", "TitleEditWindow_Settings").ToDouble();
			}

			// The saved position is used only if both values exist and lie inside the display
			// size. Otherwise the editor is centred; on a 1920x1080 display at the origin, an
			// 800-wide editor gets Left = 960 - 400 = 560.
			if (bLeft && bTop && left >= 0 && top >= 0 &&
				left < a.Width && top < a.Height)
			{
				m_TitleEditor.Left = left;
				m_TitleEditor.Top = top;
			}
			else
			{
				m_TitleEditor.Left = a.Left + a.Width / 2f - m_TitleEditor.Width / 2;
				m_TitleEditor.Top = a.Top + a.Height / 2f - m_TitleEditor.Height / 2;
			}

			m_TitleEditor.Show();
		}

		void TitleEditCloseCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		void TitleEditOpenCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		#endregion

		void TheSwitcherPane_LookAheadPreviewChanged(object sender, LookAheadPreviewEventArgs e)
		{
		}

		/// <summary>
		/// Refreshes the switcher page first, then does the remaining work through
		/// InvokeIfNecessary with the three dictionaries from the event.
		/// </summary>
		void InputsChanged(object sender, InputChangedArgs e)
		{
			if (e == null) return;
			if (Switcher.pgDic != null)
			{
				Switcher.UpdatePage();
			}
			Framework.UI.NetUtilities.InvokeIfNecessary<Dictionary<eAllSwitcherSources, int>
				, Dictionary<int, SourceActive>, Dictionary<eAllSwitcherSources, Pair<int, SourceActive>>>((SourcesCurrentlyChanged, ActiveColumnSources, AllStates) =>
				{
					Column c = null;
					// No triggers are sent on the first call, because PreviousActiveColumnSources
					// is still empty then.
					if (PreviousActiveColumnSources.Count() != 0 && ActiveColumnSources.Count() > 0)
					{
						// Except compares key-value pairs, so a column counts as changed when it
						// is new or its active flags differ. It becomes visible when its flags
						// include OnOutput and hidden otherwise.
						ControlsHelper.ForEach(ActiveColumnSources.Except(PreviousActiveColumnSources), kv =>
						{
							c = m_Columns.GetColumn(kv.Key);
							if (c != null)
							{
								bool bActiveOnMain = (kv.Value & SourceActive.OnOutput) == SourceActive.OnOutput;
								xeScheduler.SetAttributeValue("value", c.Id + (bActiveOnMain ? "|becomes visible" : "|becomes hidden"));
								// The trigger is only sent to the scheduler when the
								// macros_automation setting is exactly "true".
								if (FrameWork.Versions.CLR.Access.Setting("/features/macros_automation").Equals("true"))
								{
									Switcher.SendTriggersToScheduler(xeScheduler.ToString());
								}
							}
						});
					}
					#region TallyWork
					SetHWTally(e.ActiveColumnSources, e.IpSourceNotifier);
					SetupNDITally(ActiveColumnSources);
					SetupIsoTally(SourcesCurrentlyChanged, ActiveColumnSources);
					#endregion

					// Only indices present in this change set are updated; the other one keeps its
					// last value.
					if (SourcesCurrentlyChanged.Any(kv => kv.Key == eAllSwitcherSources.Main))
						_mainIndex = SourcesCurrentlyChanged[eAllSwitcherSources.Main];
					if (SourcesCurrentlyChanged.Any(kv => kv.Key == eAllSwitcherSources.Preview))
					{
						_previewIndex = SourcesCurrentlyChanged[eAllSwitcherSources.Preview];

						m_TeeConfig.PreviewRow = _previewIndex;
						bool bIsBlackColumn = m_Columns.GetColumnByName("Black").ColumnIndex == _previewIndex;
						// A tab opens when either follow option is on and the preview column
						// exists and is not Black. With only TabsFollowVirtualInputs on, it opens
						// only for Input columns; any exception while opening the tab is ignored.
						if (TopBarControl.MenuController.GetOption(MenuOption.TabsFollowPreview) ||
							TopBarControl.MenuController.GetOption(MenuOption.TabsFollowVirtualInputs))
						{
							try
							{
								if (!bIsBlackColumn && m_Columns.GetColumn(_previewIndex) != null &&
									(m_Columns.GetColumn(_previewIndex).Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.Input ||
									TopBarControl.MenuController.GetOption(MenuOption.TabsFollowPreview)))
									OpenTabForInputNumber(_previewIndex);
							}
							catch { }
						}

						if (DelegateManager != null)
						{
							Column col = m_Columns.GetColumn(_previewIndex);
							foreach (Components.UI.Shortcuts.Delegate d in DelegateManager.DelegateList)
							{
								// Each delegate gets the preview column's Id, or "Black" when the
								// column is Black or not found.
								string columnName = bIsBlackColumn ? "Black" : (col != null ? col.Id : "Black");
								d.HandlePreviewRowChanged(columnName);
							}
						}
					}

					// Stored for the next call, which compares its new sources against these.
					PreviousActiveColumnSources = ActiveColumnSources;
				}, e.SourcesCurrentlyChanged, e.ActiveColumnSources, e.AllStates);
		}

		/// <summary>
		/// Fresh lists are built on each call, and one source can be in both lists if it is on
		/// output and preview at once.
		/// </summary>
		void SetupIsoTally(Dictionary<eAllSwitcherSources, int> SourcesCurrentlyChanged, Dictionary<int, SourceActive> ActiveColumnSources)
		{
			m_inputsOnOutput = new List<int>();
			m_inputsOnPreview = new List<int>();

			foreach (KeyValuePair<int, SourceActive> kv in ActiveColumnSources)
			{
				if ((kv.Value & SourceActive.OnOutput) == SourceActive.OnOutput)
				{
					m_inputsOnOutput.Add(kv.Key);
				}
				if ((kv.Value & SourceActive.OnPreview) == SourceActive.OnPreview)
				{
					m_inputsOnPreview.Add(kv.Key);
				}
			}

			using (RootViewModel.ChangeBlock change = new RootViewModel.ChangeBlock(_TcModel.DisplaySettings))
			{
				// The ISO monitor updates are applied again until ChangedAndSync accepts the
				// change block, so the loop body must stay safe to repeat.
				do
				{
					foreach (var ws in Workspaces)
					{
						foreach (var monitor in ws.IsoMonitors)
						{
							monitor.SetInputsVisibleOnOutput(m_inputsOnOutput);
							monitor.SetInputsVisibleOnPreview(m_inputsOnPreview);
						}
					}
				} while (!_TcModel.DisplaySettings.Owner.ChangedAndSync(change));
			}

			ColumnList _ColumnList = ColumnList.GetColumnList();
			// Program and preview are taken from the switcher itself rather than from the event.
			// They are mapped to column indices for the ISO monitors, the lower tab pane and
			// MePane, and are skipped when no column matches.
			Column mainColumn = _ColumnList.GetColumnByInternalSwitcherModuleId(Switcher.GetMainSource());
			if (mainColumn != null)
			{
				foreach (var ws in Workspaces)
				{
					foreach (var monitor in ws.IsoMonitors)
					{
						monitor.ProcessProgramRowChanged(mainColumn.ColumnIndex);
					}
				}
				m_LowerTabPane.ProcessNewProgramSelection(mainColumn.ColumnIndex);
				MePane.ProcessNewProgramSelection(mainColumn.ColumnIndex);
			}

			Column previewColumn = _ColumnList.GetColumnByInternalSwitcherModuleId(Switcher.GetPrevSource());
			if (previewColumn != null)
			{
				foreach (var ws in Workspaces)
				{
					foreach (var monitor in ws.IsoMonitors)
					{
						monitor.ProcessPreviewRowChanged(previewColumn.ColumnIndex);
					}
				}
				m_LowerTabPane.ProcessNewPreviewSelection(previewColumn.ColumnIndex);
				MePane.ProcessNewPreviewSelection(previewColumn.ColumnIndex);
			}
		}
	}
}
