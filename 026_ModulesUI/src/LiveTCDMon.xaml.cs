/*
 * Keeps switcher tally state in step with the live window and handles several of its panes and
 * popups. SetupNDITally keeps a "tally" XML element of per-column program/preview flags, queues
 * its text when it changes and copies the same flags onto the matching video source settings.
 * SetHWTally maps hardware input keys to columns, merges inputs that land on the same column,
 * writes a colour code per input into xeTally and sends that XML to the input and output command
 * targets. The rest wires the ghost buttons and shortcuts, shows and hides the ME and media panes,
 * and opens or closes the input config popup.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Components.UI.CG;
using Components.UI.Ext;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Switcher.Interfaces;
using Framework.UI.Video.External;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Logic;
using Components.UI.Services.Interfaces.Handlers;
using Components.UI.Styles;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Framework.UI.Video;
using Components.UI.Config;
using Components.UI.Publishing;
using Components.UI.Record;
using Components.UI.Publishing.Models;
using Framework.Publishing;
using Framework.UI.Video.Admin;
using Framework.UI.Video.Local;
using Components.UI.Services.Interfaces.Events;

namespace Modules.UI
{
	/// <summary>
	/// Interaction logic for TCHDLive
	/// </summary>
	public partial class TCHDLive : Window, I_PreviewHandler, ITitleEditOwner, IShortcutProvider, ITCHDLiveService, IExtApp, ControlsHelper.IHasSwitcherHwnd, IDisposable
	{
		void SetupNDITally(Dictionary<int, SourceActive> ActiveColumnSources)
		{
			// All settings edits below happen inside one change block on SettingsUi, and the loop
			// repeats the whole pass while ChangedAndSync reports the batch changed, so the tally
			// XML and source flags are rebuilt against the synced settings.
			using (var batch = new RootViewModel.ChangeBlock(_TcModel.SettingsUi))
			{
				while (true)
				{
					var oldTallyXElement = (XElement)null;
					// On the first call the element is built from scratch; later calls only update
					// the attributes of column elements that already exist, matched by their
					// "index" attribute.
					if (tallyXElement == null)
					{
						tallyXElement = new XElement("tally");
						ActiveColumnSources.ForEach(kv =>
						{
							var Col = m_Columns.GetColumnByColumnIndex(kv.Key);
							if (Col != null)
							{
								// SourceActive is tested as bit flags, so a value carrying both
								// bits sets both on_pgm and on_prev to true.
								var onpgm = (kv.Value & SourceActive.OnProgram) == SourceActive.OnProgram;
								var onprv = (kv.Value & SourceActive.OnPreview) == SourceActive.OnPreview;
								var xelem = new XElement("column", new XAttribute("name", Col.Id.ToLower()),
									new XAttribute("index", kv.Key), new XAttribute("on_pgm", onpgm),
									new XAttribute("on_prev", onprv));
								// Only IP sources with a switcher input number get the extra
								// ndi_id attribute.
								if (Col.IsIPSource && Col.SwitcherInputNumber.HasValue)
									xelem.Add(new XAttribute("ndi_id", Col.SwitcherInputNumber.Value));
								tallyXElement.Add(xelem);
								//Update the source names
								if (!string.IsNullOrEmpty(Col.Id))
								{
									// Names are compared lower-cased, so a column "CAM1" matches
									// an existing source "cam1" and no second entry is added;
									// otherwise a default VideoSources item is appended and named
									// after the column.
									if
										(!_TcModel.SettingsUi.VideoSources.Select(ai => ai.DefaultName.ToLower()).Contains(Col.Id.ToLower()))
									{
										_TcModel.SettingsUi.AddDefaultItemToList("VideoSources");
										_TcModel.SettingsUi.VideoSources.Last().DefaultName = Col.Id;
										_TcModel.SettingsUi.VideoSources.Last().SwitcherRowNumber = Col.ColumnIndex;
									}
								}

								// FirstOrDefault() gives null if no entry matches, as when Col.Id
								// is empty and the step above adds none.
								Framework.UI.Video.VideoSourceDesc theSource =
									_TcModel.SettingsUi.VideoSources.Where(vsource =>
										vsource.DefaultName.ToLower().Equals(Col.Id.ToLower())).FirstOrDefault();
								if (theSource != null)
								{
									theSource.Tally.IsOnPreview = onprv;
									theSource.Tally.IsOnProgram = onpgm;
								}
							}
						});
						// The snapshot is taken after building, so here old and new compare equal
						// and only the _process1stTally flag can cause the first queue add.
						oldTallyXElement = new XElement(tallyXElement);
					}
					else
					{
						// The snapshot is taken before the updates so the comparison below can
						// detect whether any on_pgm/on_prev value changed.
						oldTallyXElement = new XElement(tallyXElement);
						ActiveColumnSources.ForEach(kv =>
						{
							var Col = m_Columns.GetColumnByColumnIndex(kv.Key);
							if (Col != null)
							{
								var onpgm = (kv.Value & SourceActive.OnProgram) == SourceActive.OnProgram;
								var onprv = (kv.Value & SourceActive.OnPreview) == SourceActive.OnPreview;
								// The key is compared as text with the stored "index" attribute; a
								// column with no existing element gets no tally entry here, though
								// its video source flags are still updated below.
								var xelem =
									tallyXElement.Elements().FirstOrDefault(
										xe => xe.Attribute("index").Value.Equals(kv.Key.ToString()));
								if (xelem != null)
								{
									xelem.SetAttributeValue("on_pgm", onpgm);
									xelem.SetAttributeValue("on_prev", onprv);
								}
								//Update the source names
								if (!string.IsNullOrEmpty(Col.Id))
								{
									if
										(!_TcModel.SettingsUi.VideoSources.Select(ai => ai.DefaultName.ToLower()).Contains(Col.Id.ToLower()))
									{
										_TcModel.SettingsUi.AddDefaultItemToList("VideoSources");
										_TcModel.SettingsUi.VideoSources.Last().DefaultName = Col.Id;
										_TcModel.SettingsUi.VideoSources.Last().SwitcherRowNumber = Col.ColumnIndex;
									}
								}

								Framework.UI.Video.VideoSourceDesc theSource =
									_TcModel.SettingsUi.VideoSources.Where(vsource =>
										vsource.DefaultName.ToLower().Equals(Col.Id.ToLower())).FirstOrDefault();
								if (theSource != null)
								{
									theSource.Tally.IsOnPreview = onprv;
									theSource.Tally.IsOnProgram = onpgm;
								}
							}
						});
					}

					// The tally text is queued only when it differs from the snapshot, or once
					// unconditionally before _process1stTally has been set.
					if (!ControlsHelper.XElementsEqual(oldTallyXElement, tallyXElement) || !_process1stTally)
					{
						_process1stTally = true;
						_TallyPageQueue.Add(tallyXElement.ToString());
					}

					if (_TcModel.SettingsUi.Owner.ChangedAndSync(batch))
						continue;
					break;
				}
			}
		}

		/// <summary>
		/// Recomputes the hardware tally: each entry is mapped to a column index, entries that
		/// share a column or moved off their own position are grouped, xeTally colour values are
		/// reset and rewritten, VideoInput tally flags are set, and the result is sent.
		/// </summary>
		private void SetHWTally(Dictionary<int, SourceActive> dictSources, ISourceNotifier IpSourceNotifier)
		{
			var Processed = new List<int>();
			// Only entries whose key, or whose SourceActive value as an int, is between 0 and 5
			// are considered.
			dictSources.Where(
				kv =>
					new[] {0, 1, 2, 3, 4, 5}.Contains(kv.Key) || new[] {0, 1, 2, 3, 4, 5}.Contains((int) kv.Value))
				.ForEach(kv =>
				{
					int hw = kv.Key;

					// Without a notifier, or when no column matches, the key itself is used as the
					// column index.
					if (IpSourceNotifier != null)
					{
						var src = IpSourceNotifier.GetSourceOnSwitcher(kv.Key);
						if (src != null)
						{
							// A column matches when its Id equals the switcher source name with
							// spaces removed and upper-cased, so a source named "cam 1" matches Id
							// "CAM1".
							var theColumn =
								m_ColumnList.FirstOrDefault(
									Col =>
										Col.Id.FastEquals(src.Name
											.Replace(" ", string.Empty)
											.ToUpper()));
							if (theColumn != null)
							{
								hw = theColumn.ColumnIndex;
							}
						}
					}

					// Position i in Processed holds the column index for the i-th filtered entry,
					// and later steps read dictSources by that position.
					Processed.Add(hw);
				});
			var duplicates = ControlsHelper.CreateHashSetAsKeyDictionary<int, SourceActive>();
			Processed.Select((x, i) => new {Value = x, Index = i}).ForEach(hw =>
			{
				// Collects every position that maps to the same column. For Processed = [0, 2, 2],
				// position 1 yields indexes [1, 2]; it differs from its own position, so a group
				// is formed.
				var indexes = Enumerable.Range(0, Processed.Count()).Where(i => Processed[i] == hw.Value).ToList();
				if (hw.Value != hw.Index || indexes.Count() > 1)
				{
					var hash = new HashSet<int>();
					var src = SourceActive.NotActive;
					indexes.ForEach(i =>
					{
						hash.Add(i);
						// The group's state is the OR of all its members' states, so one input on
						// program and another on preview give a combined value with both bits.
						src |= dictSources[i];
					});
					if (hash.Count != 0)
						if (!duplicates.ContainsKey(hash))
							duplicates.Add(hash, src);
				}
			});
			var processed = new List<int>();
			// Every attribute of xeTally's child elements is zeroed first, so inputs not written
			// below end with no tally.
			SetInOutTallyToDefaults();
			Processed.Select((x, i) => new {RealIndex = x, Index = i}).ForEach(hwInput =>
			{
				//check if we are working with the real one or with the duplicate
				var isRealIndex = (hwInput.Index == hwInput.RealIndex &&
									Processed.Count(i => i == hwInput.Index) == 1);
				var TheRealIndex = isRealIndex ? hwInput.Index : hwInput.RealIndex;
				//skip all binds that were already processed
				if (processed.Contains(TheRealIndex) || (TheRealIndex) == -1) return;
				//process not double sources first
				ExternalSourceModel extSrcModel;
				bool reply = RetrieveHWExtScrModel(hwInput.Index, out extSrcModel);
				// For a non-real position the hardware model at its own index has its tally
				// cleared, and its target column is recorded as processed only when that model
				// exists.
				if ((!isRealIndex) && reply)
				{
					var videoInput = extSrcModel.CurrentVideoInput as VideoInput;
					if (videoInput != null)
					{
						videoInput.TallyProgram = false;
						videoInput.TallyPreview = false;
					}
					processed.Add(TheRealIndex);
				}
				var src1 = SourceActive.NotActive;
				if (isRealIndex) src1 = dictSources[TheRealIndex];
				else
				{
					// For a merged input the combined state comes from the duplicate group whose
					// key set contains TheRealIndex; with no such group src1 stays NotActive.
					var dupl = duplicates.FirstOrDefault(kv => kv.Key.Contains(TheRealIndex));
					if (dupl.IsKeyValuePairNotDefault())
					{
						src1 = dupl.Value;
					}
				}
				ProcessHWSources(TheRealIndex, src1);
				reply = RetrieveHWExtScrModel(TheRealIndex, out extSrcModel);
				if (reply)
				{
					var videoInput = extSrcModel.CurrentVideoInput as VideoInput;
					if (videoInput != null)
					{
						// Only the exact values are matched, so any other combination clears both
						// flags.
						if (src1 == SourceActive.ONPGM_ONPVW)
						{
							videoInput.TallyProgram = true;
							videoInput.TallyPreview = true;
						}
						else if (src1 == SourceActive.OnProgram)
						{
							videoInput.TallyProgram = true;
							videoInput.TallyPreview = false;
						}
						else if (src1 == SourceActive.OnPreview)
						{
							videoInput.TallyProgram = false;
							videoInput.TallyPreview = true;
						}
						else
						{
							videoInput.TallyProgram = false;
							videoInput.TallyPreview = false;
						}
					}
				}
			});
			SendInputOutputTally();
		}


		//Process HW sources on interface
		void ProcessHWSources(int TheRealIndex, SourceActive srcActive)
		{
			if (srcActive == SourceActive.ONPGM_ONPVW)
			{
				SetInOutTally(TheRealIndex, (int) SourceActive.ONPGM_ONPVW);
			}
			else if (srcActive == SourceActive.OnProgram)
			{
				SetInOutTally(TheRealIndex, (int) SourceActive.OnProgram);
			}
			else if (srcActive == SourceActive.OnPreview)
			{
				SetInOutTally(TheRealIndex, (int) SourceActive.OnPreview);
			}
			else
			{
				SetInOutTally(TheRealIndex, 0);
			}
		}

		/// <summary>
		/// The same serialised xeTally document is sent twice, once to the input command target and
		/// once to the output command target.
		/// </summary>
		void SendInputOutputTally()
		{
			using (FrameWork.Communication3.CLR.Xml xmDOM = new FrameWork.Communication3.CLR.Xml(xeTally.ToString()))
			{
				xmDOM.Send("hd_input:command");
			}

			using (FrameWork.Communication3.CLR.Xml xmDOM = new FrameWork.Communication3.CLR.Xml(xeTally.ToString()))
			{
				xmDOM.Send("hd_output:command");
			}
		}

		/// <summary>
		/// Nothing happens when xeTally is null or has no child elements.
		/// </summary>
		void SetInOutTallyToDefaults()
		{
			if (xeTally != null && xeTally.HasElements)
				xeTally.Elements().Attributes().ToList().ForEach(
					tallyrow => tallyrow.SetValue(0)
				);
		}

		/// <summary>
		/// The index counts "color" attributes across all child elements in document order; an
		/// index at or past that count is ignored.
		/// </summary>
		void SetInOutTally(int tallyIndex, int tallyValue)
		{
			if (xeTally != null && xeTally.HasElements && tallyIndex < xeTally.Elements().Attributes("color").Count())
				xeTally.Elements().Attributes("color").ElementAt(tallyIndex).SetValue(tallyValue);
		}

		//Retrieve the ExtSourceModel of the HW Input index
		private bool RetrieveHWExtScrModel(int HWInputIndex, out ExternalSourceModel extSrcModel)
		{
			extSrcModel = null;
			bool reply = false;
			if (m_HW_ExternalInputModel != null)
			{
				reply = m_HW_ExternalInputModel.TryGetValue(HWInputIndex, out extSrcModel);
			}

			if (!reply && m_ExtInputVideoSourceControllerList != null && HWInputIndex < m_ExtInputVideoSourceControllerList.Count)
			{
				// The fallback only counts when the controller's current source is an
				// ExternalInputModel.
				var c = m_ExtInputVideoSourceControllerList[HWInputIndex].CurrentExternalSource as ExternalInputModel;
				if (c != null)
				{
					extSrcModel = c;
					reply = true;
				}
			}
			return reply;
		}

		/// <summary>
		/// Tears down the title editor when its window closes, then returns keyboard focus to the
		/// main window.
		/// </summary>
		void TheTitleEditWindowClosed(object sender, EventArgs e)
		{
			if (m_TitleEditor != null)
			{
				// On HLC100 the editor is not treated as a TitleEditWindow, so the explicit close
				// and RequestClose unsubscribe are skipped.
				if (!_isHLC100)
				{
					var tiOk = m_TitleEditor as TitleEditWindow;
					tiOk.CloseTitleEdit();
					tiOk.RequestClose -= RequestClose;
				}

				// Handlers are removed and the field cleared so a later editor can be opened and
				// this handler does not run again for the closed window.
				m_TitleEditor.Closed -= TheTitleEditWindowClosed;
				m_TitleEditor = null;
				// Auto scroll on every DDR in the lower tab pane is turned back on once the editor
				// is gone.
				foreach (Components.UI.DDR.DDR ddr in m_LowerTabPane.DdrList.Select(x => x.Ddr))
				{
					ddr.SuppressAutoScroll = false;
				}
				GC.Collect();
			}
			if (Application.Current != null && Application.Current.MainWindow != null)
			{
				Keyboard.Focus(Application.Current.MainWindow);
				Application.Current.MainWindow.Activate();
			}
		}

		#region Overrides

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			// Both ME pane shortcuts share one handler, and both config shortcuts share
			// OnToggleInputConfig, which tells them apart by shortcut name.
			Shortcuts scuts = Shortcuts.GetShortcuts();
			scuts.AttachToShortcut("me_pane_show", OnMEPaneShortcutTriggered);
			scuts.AttachToShortcut("me_pane_toggle", OnMEPaneShortcutTriggered);
			scuts.AttachToShortcut("show_preview_config", OnToggleInputConfig);
			scuts.AttachToShortcut("toggle_input_config", OnToggleInputConfig);
		}
		#endregion

		#region ME Pane

		private void AttachMeGhostButtons()
		{
			// Without any effect column the ghost buttons are left untouched.
			if (!m_Columns.Where(col => col.Type == ColumnType.Effect).Any())
				return;

			for (int i = 0; i < 8; i++)
			{
				// Template buttons are named Me1GhostButton to Me8GhostButton, and each one's Tag
				// holds the column name it stands for.
				OnyxButton btn = ME_Pane_Expander_Button.Template.FindName("Me" + (i + 1).ToString() + "GhostButton", ME_Pane_Expander_Button) as OnyxButton;
				if (btn == null)
					continue;

				var col = m_Columns.GetColumnByName((string)btn.Tag);

				if (btn != null && col != null)
				{
					// Only as many ME buttons as there are video columns are wired; for example
					// with 4 video columns, buttons 5 to 8 are hidden.
					if (i < Components.UI.Switcher.Switcher.TheColumnList.CountOfType(ColumnType.Video))
					{
						var scutName = "show_v" + (i + 1).ToString() + "_tab";
						btn.Click += (sender, args) =>
						{
							Shortcuts.GetShortcuts().TriggerShortcut(scutName);
							// me_pane_show is posted at Background priority so it runs after the
							// tab shortcut has been handled.
							this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
							(Action)(() => Shortcuts.GetShortcuts().TriggerShortcut("me_pane_show", true)));
							args.Handled = true;
						};
						METabHeaderBinding(col, btn);
					}
					else
					{
						btn.Visibility = System.Windows.Visibility.Hidden;
					}
				}
				else
				{
					btn.Visibility = System.Windows.Visibility.Hidden;
				}

				OnyxButton outBtn1 = ME_Pane_Expander_Button.Template.FindName("OutGroup1GhostButton", ME_Pane_Expander_Button) as OnyxButton;
				OnyxButton outBtn2 = ME_Pane_Expander_Button.Template.FindName("OutGroup2GhostButton", ME_Pane_Expander_Button) as OnyxButton;

				if (outBtn1 != null)
				{
					outBtn1.Click += (sender, args) =>
					{
						Shortcuts.GetShortcuts().TriggerShortcut("show_out1_tab");
						this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
							(Action)(() => Shortcuts.GetShortcuts().TriggerShortcut("me_pane_show", true)));
					};
				}

				if (outBtn2 != null)
				{
					outBtn2.Click += (sender, args) =>
					{
						Shortcuts.GetShortcuts().TriggerShortcut("show_out2_tab");
						this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
							(Action)(() => Shortcuts.GetShortcuts().TriggerShortcut("me_pane_show", true)));
					};
				}
			}

			// The previz button is wired when any of the VMC1, XD410, XD460, XD860, XD8000,
			// TC1MINI or TC1 flags is set; otherwise it is hidden.
			if (!(!_isVMC1 && !_isXD410 && !_isXD460 && !_isXD860 && !_isXD8000 && !_isTC1MINI)
				|| _isTC1)
			{
				OnyxButton PrevizBtn = ME_Pane_Expander_Button.Template.FindName("PrevizGhostButton", ME_Pane_Expander_Button) as OnyxButton;
				if (PrevizBtn != null)
					PrevizBtn.Click += (sender, args) =>
					{
						Shortcuts.GetShortcuts().TriggerShortcut("show_previz_tab");
						this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
							(Action)(() => Shortcuts.GetShortcuts().TriggerShortcut("me_pane_show", true))
							);
					};
			}
			else
			{
				OnyxButton PrevizBtn = ME_Pane_Expander_Button.Template.FindName("PrevizGhostButton", ME_Pane_Expander_Button) as OnyxButton;
				PrevizBtn.Visibility = System.Windows.Visibility.Hidden;
			}
		}

		private void METabHeaderBinding(Column col, OnyxButton VITab)
		{
			if (col != null && VITab != null)
			{
				// The indexer path binds the button content one way to the column's CustomLongName
				// in the shared column list, so renames show on the button.
				var b = new System.Windows.Data.Binding("[" + col.Id + "].CustomLongName");
				b.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
				b.Mode = System.Windows.Data.BindingMode.OneWay;
				b.Source = Components.UI.Switcher.Switcher.TheColumnList;
				VITab.SetBinding(Button.ContentProperty, b);
			}
		}

		private void OnMEExpandClicked(object sender, RoutedEventArgs e)
		{
			// The ME pane cannot be opened unless an effect column exists.
			if (!m_Columns.Where(col => col.Type == ColumnType.Effect).Any())
				return;

			ShowMEPane();
			// The new pane state is also sent to the macro side of the shortcuts.
			Shortcuts.GetShortcuts().SendShortcutToMacro("me_pane_show", true);
		}

		private void OnMECollapsedClicked(object sender, RoutedEventArgs e)
		{
			HideMEPane();
			Shortcuts.GetShortcuts().SendShortcutToMacro("me_pane_show", false);
		}


		private void OnMediaExpanderClicked(object sender, RoutedEventArgs e)
		{
			if (MediaPane.Visibility == Visibility.Visible)
				HideMediaPane();
			else
				ShowMediaPane();
		}

		private void HideMediaPaneHandler(object sender, EventArgs e)
		{
			HideMediaPane();
		}

		private void ShowMediaPane()
		{
			MediaPane.Visibility = Visibility.Visible;

			MEDIA_Pane_Expander_Button.Visibility = Visibility.Hidden;
			MEDIA_Pane_Collapser_Button.Visibility = Visibility.Visible;

			// The static Switcher.MediaPane mirrors the pane's visibility for code outside this
			// window.
			Components.UI.Switcher.Switcher.MediaPane = Visibility.Visible;
		}

		private void HideMediaPane()
		{
			MediaPane.Visibility = Visibility.Hidden;

			MEDIA_Pane_Expander_Button.Visibility = Visibility.Visible;
			MEDIA_Pane_Collapser_Button.Visibility = Visibility.Hidden;

			Components.UI.Switcher.Switcher.MediaPane = Visibility.Hidden;
		}



		private void ShowMEPane()
		{
			// On HLC100 the ME pane is never shown.
			if (!_isHLC100)
			{
				this.MePane.Visibility = System.Windows.Visibility.Visible;

				ME_Pane_Expander_Button.Visibility = System.Windows.Visibility.Hidden;
				ME_Pane_Collapser_Button.Visibility = System.Windows.Visibility.Visible;

				// Monitor sizes are recalculated after the pane becomes visible, since it changes
				// the space the monitors have.
				ProcessMonitorsSizeChange();
			}
		}

		private void HideMEPane()
		{
			this.MePane.Visibility = System.Windows.Visibility.Hidden;

			ME_Pane_Expander_Button.Visibility = System.Windows.Visibility.Visible;
			ME_Pane_Collapser_Button.Visibility = System.Windows.Visibility.Hidden;
		}


		private void ToggleMEPane()
		{
			// Unlike Show/Hide, toggling uses Collapsed: a visible pane becomes Collapsed with the
			// expander Visible, and a non-visible pane becomes Visible with the expander
			// Collapsed.
			Visibility expanderVis = this.MePane.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
			Visibility collapsedVis = this.MePane.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;

			this.MePane.Visibility = expanderVis;

			ME_Pane_Expander_Button.Visibility = collapsedVis;
			ME_Pane_Collapser_Button.Visibility = expanderVis;
		}


		private void OnToggleInputConfig(object sender, ShortcutEventArgs e)
		{
			Column theColumn = null;

			// toggle_input_config finds the column from the Id passed in the shortcut value;
			// show_preview_config uses the column at the current preview index.
			if (String.Equals(e.ShortcutName, "toggle_input_config", StringComparison.OrdinalIgnoreCase))
			{
				var id = e.Value as String;
				theColumn = m_ColumnList.GetColumnById(id);
			}
			else if (String.Equals(e.ShortcutName, "show_preview_config", StringComparison.OrdinalIgnoreCase))
			{
				theColumn = m_ColumnList.GetColumnByColumnIndex(_previewIndex);
			}

			// Nothing opens for an unknown column, a column index below -1, or a column without a
			// switcher input number.
			if (theColumn == null || theColumn.ColumnIndex < -1 || theColumn.SwitcherInputNumber == null)
				return;

			// Triggering again for the column already shown closes the popup; ids are compared
			// ignoring case.
			if (TheConfigPopup.IsOpen && String.Equals(TheConfigPanel.Column.Id, theColumn.Id, StringComparison.OrdinalIgnoreCase))
			{
				TheConfigPopup.IsOpen = false;
			}
			else
			{
				// The popup is placed on the monitors grid unless an iso monitor is assigned to
				// the column's index, in which case the first such monitor is used.
				FrameworkElement thePlacementTarget = Monitors_Grid;

				if (interfaceWorkspace != null)
				{
					foreach (Components.UI.IsoMonitors.IsoMonitorLayout mon in interfaceWorkspace.IsoMonitors)
						if (mon.SwitcherIoIndex == theColumn.ColumnIndex)
						{
							thePlacementTarget = mon;
							break;
						}
				}

				OpenConfigPanel(thePlacementTarget, theColumn, false);
			}
		}
		#endregion

	}
}
