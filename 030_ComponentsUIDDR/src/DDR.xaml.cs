/*
 * Hosts a clip-playing deck as a WPF user control, binding its preset dock, keyboard input and
 * named shortcuts to the Model that does the playback work. Control_Loaded runs its setup once per
 * instance: it hooks each dock preset's events, binds preset models to dock slots and restores
 * session settings such as the countdown display. AttachHandlersToShortcuts registers every
 * shortcut under ShortcutsPrefix; each handler parses its ShortcutEventArgs and calls into the
 * Model, and nothing is registered while Model is null. DDRSwitchedOnMain and DDRSwitchedOffMain
 * drive autoplay when the deck goes on or off the main output, sharing _canAutoPlay, _autoPlayClip
 * and _lastOffMainHandled under lock(this).
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Components.UI.Controls;
using Components.UI.DDR.Interfaces;
using Components.UI.DDR.Models;
using Components.UI.Shortcuts;
using Components.UI.VideoControls.PresetDock;

namespace Components.UI.DDR
{
	public partial class DDR : System.Windows.Controls.UserControl, Components.UI.VideoControls.IHasDeck, I_TabWithPresets, INotifyPropertyChanged, IDDRSwitchedOnOffMain
	{
		#region dependency properties

		/// <summary>
		/// Wraps SupportsAutoPlayFeatureProperty; the value lives in the dependency property
		/// system, so bindings and styles can set it as well as code.
		/// </summary>
		public bool SupportsAutoPlayFeature
		{
			get { return (bool)GetValue(SupportsAutoPlayFeatureProperty); }
			set { SetValue(SupportsAutoPlayFeatureProperty, value); }
		}

		public bool HasAutoplay
		{
			get { return (bool)GetValue(HasAutoplayProperty); }
			set { SetValue(HasAutoplayProperty, value); }
		}

		public bool SkipTransitionEnabled
		{
			get { return (bool)GetValue(SkipTransitionEnabledProperty); }
			set { SetValue(SkipTransitionEnabledProperty, value); }
		}

		/// <summary>
		/// The getter casts whatever is stored to IEnumerable&lt;ClipModel&gt;, so only values of
		/// that type (or null) can be read back.
		/// </summary>
		public IEnumerable<ClipModel> SelectedItems
		{
			get { return (IEnumerable<ClipModel>)GetValue(SelectedItemsProperty); }
			set { SetValue(SelectedItemsProperty, value); }
		}

		public bool ShowEmbeddedTimecode
		{
			get { return (bool)GetValue(ShowEmbeddedTimecodeProperty); }
			set { SetValue(ShowEmbeddedTimecodeProperty, value); }
		}

		public bool MultiSelect
		{
			get { return (bool)GetValue(MultiSelectProperty); }
			set { SetValue(MultiSelectProperty, value); }
		}

		#endregion

		/// <summary>
		/// The base handler runs first and the event is not marked handled. Ctrl+A is only claimed
		/// when the playlist list box itself has keyboard focus. It becomes the _select_clips
		/// shortcut with "-1", which that handler reads as the number -1, meaning every clip of the
		/// current preset.
		/// </summary>
		protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			if (e.Key == System.Windows.Input.Key.A && (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control && System.Windows.Input.Keyboard.FocusedElement == MyListBox)
			{
				Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_select_clips", "-1");
			}
		}

		/// <summary>
		/// Does nothing before Control_Loaded has run. The background-priority timer defers
		/// focusing by 100 ms, and it stops itself on its first tick, so the focus call happens
		/// once per request.
		/// </summary>
		public void FocusListBox()
		{
			if (m_Loaded)
			{
				var timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Background);
				timer.Interval = TimeSpan.FromMilliseconds(100);
				timer.Tick += ((tickSender, args) =>
				{
					MyListBox.Focus();
					System.Windows.Input.Keyboard.Focus(MyListBox);
					((System.Windows.Threading.DispatcherTimer)tickSender).Stop();
				});
				timer.Start();
			}
		}

		public Components.UI.Controls.TimeCodeDisplay GetTimeCodeDisplay()
		{
			return this.TheTimeCodeDisplay;
		}

		public void RefreshOutput()
		{
			// do nothing
		}

		/// <summary>
		/// Reports false for any clip.
		/// </summary>
		public bool Contains(ClipModel pli)
		{
			return false;
		}

		private void NotifyPropertyChanged(string property)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
			}
		}

		/// <summary>
		/// Loaded can fire again when the control is re-added to a visual tree; the m_Loaded guard
		/// keeps the event hooks and session handlers below from being attached twice. In design
		/// mode it returns before m_Loaded is set.
		/// </summary>
		private void Control_Loaded(object sender, RoutedEventArgs e)
		{
			if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
			{
				return; // Don't run stuff at design time
			}

			if (m_Loaded)
			{
				return;
			}
			m_Loaded = true;

			// A ContextMenu is not part of the control's visual tree, so it is given this
			// control's name scope to let names inside the menu resolve against the control.
			NameScope.SetNameScope(TheContextMenu, NameScope.GetNameScope(this));

			// ContentTypes must be set before load, since ToLower is called on it directly; for
			// example "Clips,Stills" lowercases to contain "clips" and enables playback.
			this.CanPlayVideo = this.ContentTypes.ToLower().Contains("clips");
			if (this.CanPlayVideo == false)
			{
				// Without video the speed controls are hidden and disabled, and the slider is
				// collapsed so it takes no layout space.
				Speed_BG_Shape_Off.Visibility = Visibility.Hidden;
				SpeedSliderGrid.Visibility = Visibility.Hidden;
				TheSpeedSlider.Width = 10;
				TheSpeedSlider.Visibility = Visibility.Collapsed;
				TheSpeedSlider.IsEnabled = false;
			}

			// Dock presets are found by the names "Preset0" up to "Preset" plus MaxNumPresets
			// minus one; a name that is not found leaves a null slot, which is skipped here.
			Preset[] presets = new Preset[PresetDock.MaxNumPresets];

			for (int n = 0; n < PresetDock.MaxNumPresets; n++)
			{
				string _id = "Preset" + n.ToString();
				presets[n] = (Preset)Preset_Dock.FindName(_id);
				if (presets[n] != null)
				{
					presets[n].SetAncestorTab(this);
					presets[n].LoadThumbnailFromDisk();
					presets[n].Deleted += DDR_PresetDeleted;
					presets[n].PreviewExport += DDR_PreviewExport;
					presets[n].Imported += DDR_Import;
				}
			}

			// Binds each preset model that already exists to its dock slot; models added later
			// arrive through Presets_CollectionChanged.
			if (Model != null)
				for (int i = 0; i < Model.Presets.Count; i++)
				{
					UpdatePresetBin(i);
				}

			string error = null;
			// The default preset index is stored under the lowercased control name and indexes the
			// presets array directly, so it must lie between 0 and MaxNumPresets minus one; a slot
			// whose preset was not found selects null.
			int defaultPreset = Components.UI.Config.SessionHandler.GetSessionHandler().LoadTabElement(this.Name.ToLower(), ref error, "");

			this.Preset_Dock.SelectedPreset = presets[defaultPreset];

			// Only an explicit "false", in any letter case, turns the countdown off; a missing or
			// other value leaves the display's current setting.
			string is_countdown = Components.UI.Config.SessionHandler.GetSessionHandler().GetAttribute(this.Name.ToLower() + "_is_countdown"); //the key is ddr1_is_countdown.
			if (string.Equals(is_countdown, "false", StringComparison.OrdinalIgnoreCase) == true)
			{
				this.TheTimeCodeDisplay.IsCountdown = false; //hardcoded as global for all DDR
			}

			// At exit the flag is written as "True" or "False", which the case-insensitive check
			// above reads back next session.
			Components.UI.Config.SessionHandler.GetSessionHandler().SaveForExit += ((save_sender, save_args) =>
			{
				//global for all DDR (all instances)
				Components.UI.Config.SessionHandler.GetSessionHandler().SetAttribute(this.Name.ToLower() + "_is_countdown", this.TheTimeCodeDisplay.IsCountdown.ToString(), false); //the key is ddr1_is_countdown.
			});
			// SaveIsCountdown writes the same attribute with the same value, so the second write changes nothing.
			Components.UI.Config.SessionHandler.GetSessionHandler().SaveForExit += SaveIsCountdown;
		}

		/// <summary>
		/// Binds a dock preset to its model once. It needs the model, the dock slot and the
		/// preset's file name. Until the file name is known it returns without setting
		/// BinInitialized, so a later call can still bind it.
		/// </summary>
		private void UpdatePresetBin(int index)
		{
			Preset p = index < Preset_Dock.NumPresets ? Preset_Dock.GetPreset(index) : null;
			PresetModel m = Model == null || index >= Model.Presets.Count ? null : Model.Presets[index];

			if (m == null || m.BinInitialized || p == null || string.IsNullOrEmpty(p.Filename))
				return;

			// Two-way bindings keep the dock preset's on-disk flag in step with the model's
			// Enabled and its name tag with the model's Name.
			p.SetBinding(Preset.ExistsOnDiskProperty, new Binding() { Source = m, Path = new System.Windows.PropertyPath("Enabled"), Mode = BindingMode.TwoWay });
			p.SetBinding(Preset.NametagProperty, new Binding() { Source = m, Path = new System.Windows.PropertyPath("Name"), Mode = BindingMode.TwoWay });

			// The bin folder sits beside the preset file and is named after it: a Filename of
			// C:\p\Preset3.xml gives C:\p\Preset3.
			m.Directory = Path.Combine(Path.GetDirectoryName(p.Filename), Path.GetFileNameWithoutExtension(p.Filename));

			m.BinInitialized = true;
		}

		/// <summary>
		/// Item i of items maps to dock slot i + startIndex; with no items the whole Presets list
		/// is processed from slot 0.
		/// </summary>
		private void UpdatePresets(IList<PresetModel> items = null, int startIndex = 0)
		{
			if (Model == null)
				return;

			if (items == null)
				items = Model.Presets;

			for (int i = 0; i < items.Count; i++)
			{
				int index = i + startIndex;
				PresetModel model = items[i];
				Preset p = index < Preset_Dock.NumPresets ? Preset_Dock.GetPreset(index) : null;

				// With the full list (startIndex 0), this enables the first preset when no preset
				// is enabled, so at least one stays usable.
				if (model == Model.Presets[0] && Model.Presets.Any(x => x.Enabled) == false)
				{
					Model.Presets[i].Enabled = true;
				}

				// Unnamed presets get their 1-based slot number: slot 2 is named "3".
				if (string.IsNullOrEmpty(model.Name))
				{
					model.Name = (index + 1).ToString();
				}

				// Naming and enabling still apply to a model with no dock slot; only the bin
				// binding needs the slot.
				if (p == null)
					continue;

				UpdatePresetBin(index);
			}
		}

		/// <summary>
		/// Remove and Reset notifications carry no NewItems and are ignored. Added items start at
		/// NewStartingIndex, so they are passed with it to line up with their dock slots.
		/// </summary>
		private void Presets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems == null)
				return;

			UpdatePresets(e.NewItems.Cast<PresetModel>().ToArray(), e.NewStartingIndex);
		}

		/// <summary>
		/// The shortcuts instance is fetched and discarded before registering. Because registration
		/// ends early when Model is null, this must be called again once a Model is present. Every
		/// shortcut is named prefix plus suffix; with a prefix P, play is "P_play".
		/// </summary>
		public void AttachHandlersToShortcuts()
		{
			Components.UI.Shortcuts.Shortcuts.GetShortcuts();

			string prefix = ShortcutsPrefix;

			if (Model == null)
				return;

			Model.AttachToShortcut(prefix + "_play", TransportPlay);
			Model.AttachToShortcut(prefix + "_stop", TransportStop, x => ParseValue(x, false), null, 1000);
			Model.AttachToShortcut(prefix + "_back", TransportBackward, x => ParseValue(x, false));
			Model.AttachToShortcut(prefix + "_forward", TransportForward, x => ParseValue(x, false));
			Model.AttachToShortcut(prefix + "_remove_currently_selected_clips", (sender, e) => RemoveCurrentlySelectedClipsButton(e));
			Model.AttachToShortcut(prefix + "_shuttle", Shuttle);

			// Stops when the Model reports playing, otherwise plays, passing the same sender and
			// arguments to either handler.
			Model.AttachToShortcut(prefix + "_play_toggle", (sender, e) => { if (Model != null && Model.IsPlaying) TransportStop(sender, e); else if (Model != null) TransportPlay(sender, e); });

			// A from-end time is turned into an absolute one: with a Duration of 60 and a value of
			// 5 the seek goes to 55, and with nothing playing it goes to 0. The final flag is true
			// here, unlike the relative seeks below, which pass false.
			Action<double, bool> Scrub = (time, fromEnd) =>
			{
				if (Model != null && fromEnd)
				{
					time = (Model.PlayingPreset == null) ? (0.0) : (ScrubBar.Duration - time);
				}

				Model.Seek(Model.PlayingPreset, time, true);
			};
			Model.AttachToShortcut(prefix + "_scrub_to_time_from_beginning", (sender, e) => { Scrub(ParseValue(e), false); });
			Model.AttachToShortcut(prefix + "_scrub_to_time_from_end", (sender, e) => { Scrub(ParseValue(e), true); });

			Model.AttachToShortcut(prefix + "_relative_time", (sender, e) => { if (Model != null) Model.Seek(Model.PlayingPreset, ParseValue(e), false); });
			// Frame counts are converted to seconds through the time code display before the
			// relative seek; the _full variant does the same.
			Model.AttachToShortcut(prefix + "_relative_frame", (sender, e) => { if (Model != null) Model.Seek(Model.PlayingPreset, TheTimeCodeDisplay.FrameNumberToTime(ParseValue(e)), false); });
			Model.AttachToShortcut(prefix + "_relative_frame_full", (sender, e) => { if (Model != null) Model.Seek(Model.PlayingPreset, TheTimeCodeDisplay.FrameNumberToTime(ParseValue(e)), false); });
			Model.AttachToShortcut(prefix + "_mark_in", (sender, e) => { if (Model != null) Model.MarkIn(ParseValue(e)); });
			Model.AttachToShortcut(prefix + "_set_duration", (sender, e) => { if (Model != null) Model.SetDuration(ParseValue(e)); });
			Model.AttachToShortcut(prefix + "_mark_out", (sender, e) => { if (Model != null) Model.MarkOut(ParseValue(e)); });
			Model.AttachToShortcut(prefix + "_split", (sender, e) => { if (Model != null) Model.MarkSplit(ParseValue(e)); });
			Model.AttachToShortcut(prefix + "_mark_in_reset", (sender, e) => { if (Model != null) Model.ResetMarkIn(); });
			Model.AttachToShortcut(prefix + "_mark_out_reset", (sender, e) => { if (Model != null) Model.ResetMarkOut(); });
			Model.AttachToShortcut(prefix + "_mark_in_out_clear", (sender, e) => { if (Model != null) Model.ClearMarks(); });

			// FindClips is declared before use and assigned further down.
			Func<ShortcutEventArgs, ClipModel[]> FindClips = null;

			// The value is a '|'-separated list of paths (the import's file, a recorded macro's list), as DDR_HLC
			// takes it; blank entries and files that do not exist are dropped. The next queued add waits for the
			// preset to finish loading these.
			Model.AttachToShortcut(prefix + "_add_clips", (sender, e) => { if (Model != null && e.Value is string) AddFiles(null, false, false, e.Value.ToString().Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(filename => filename.Trim()).Where(filename => !String.IsNullOrEmpty(filename) && File.Exists(filename)).ToArray()); }, (state) => state is PresetModel && !((PresetModel)state).Loading, () => Model.CurrentPreset);

			// The parsed value is truncated to an int. An index outside the current preset's clips
			// gives an empty array, so FirstOrDefault hands null to PlayFile or SelectFile; for
			// example 3 clips and index 3 give nothing.
			FindClips = (e) =>
			{
				// Parse the playlist_index
				int playlist_index = (int)ParseValue(e);

				if (Model == null || Model.CurrentPreset.Clips.Count <= playlist_index || playlist_index < 0)
					return new ClipModel[] { };

				return Model.CurrentPreset.Clips.Where((x, i) => i == playlist_index).ToArray();
			};

			Model.AttachToShortcut(prefix + "_play_file", (sender, e) => { if (Model != null) Model.PlayFile(FindClips(e).FirstOrDefault()); });
			Model.AttachToShortcut(prefix + "_select_file", (sender, e) => { if (Model != null) Model.SelectFile(FindClips(e).FirstOrDefault()); });

			// Sets one property on the first clip matching by path (case-insensitive), by
			// playlist_index (a number or "current"), or, with no valid index, on the clip that is
			// playing. The key argument is not used by the body.
			Action<ShortcutEventArgs, string, Action<ClipModel, object>> SetClipProperty = (e, key, action) =>
			{
				// Each argument is read as a string; a value of another type becomes null.
				string path = e.GetValue("path") as string;
				string value = e.GetValue("value") as string;
				string playlist_index_str = e.GetValue("playlist_index") as string;

				bool match_found = false;
				int playlist_index = -1;
				if (!string.IsNullOrEmpty(playlist_index_str))
				{
					// "current" resolves to the selected clip index of the current preset.
					if (string.Equals(playlist_index_str, "current") && Model != null)
					{
						playlist_index = Model.CurrentPreset.SelectedClipIndex;
					}
					else
					{
						if (!Int32.TryParse(playlist_index_str, out playlist_index))
						{
							playlist_index = -1; //index is 0-based, this ensures no match is found
						}
					}
				}

				// An index only picks a clip when it lies inside the current preset's clip list;
				// otherwise indexed_clip stays null and the playing clip becomes the fallback
				// target.
				ClipModel indexed_clip = (Model != null && Model.CurrentPreset != null && playlist_index >= 0 && playlist_index < Model.CurrentPreset.Clips.Count) ? Model.CurrentPreset.Clips[playlist_index] : null;

				// Only check until the first match is found
				Action<ClipModel> SetProperty = new Action<ClipModel>(x =>
				{
					if (x != null)
					{
						// A clip matches on a case-insensitive path, on being the indexed clip,
						// or, with no indexed clip, on being the playing clip. With no path, no
						// valid index and nothing playing, nothing is set.
						if (System.String.Equals(x.Path, path, System.StringComparison.OrdinalIgnoreCase) || match_found == true || (indexed_clip == null && x == Model.PlayingClip) || x == indexed_clip)
						{
							match_found = true;
							action(x, value);
						}
					}
				});

				if (Model != null)
					foreach (PresetModel pm in Model.Presets)
					{
						// The search spans every preset, not only the current one, and walks a
						// ToList snapshot so the action may change pm.Clips without disturbing the
						// loop. For a clip with a ClipModel parent, the parent is tested too and
						// may receive the value.
						foreach (ClipModel clip in pm.Clips.ToList())
						{
							SetProperty(clip);
							if (match_found) break;

							// If there are partial matches, check for a match
							// ONLY for the originating clip file
							if ((clip.Parent != null) && (clip.Parent is ClipModel))
							{
								SetProperty(clip.Parent as ClipModel);
								if (match_found) break;
							}
						}
						if (match_found) break;
					}
			};

			// The value arrives as a string or null, so a missing value sets the tag, alias or
			// comment to null.
			Model.AttachToShortcut(prefix + "_set_clip_tag", (sender, e) => { if (Model != null) SetClipProperty(e, "tag", (x, v) => x.Tag = (string)v); });
			Model.AttachToShortcut(prefix + "_set_clip_alias", (sender, e) => { if (Model != null) SetClipProperty(e, "alias", (x, v) => x.Alias = (string)v); });
			Model.AttachToShortcut(prefix + "_set_clip_comment", (sender, e) => { if (Model != null) SetClipProperty(e, "comment", (x, v) => x.Comment = (string)v); });
			// The index comes as an int or as a string whose first comma-separated entry is
			// parsed, so "2,5" picks 2. SelectedClipIndex only changes when the index lies within
			// the current preset's clips.
			Model.AttachToShortcut(prefix + "_select_clip", (sender, e) =>
			{
				//Select the given clip and unselect all others
				int target_index = -1;
				object playlistindex = e.GetValue("playlist_index");
				if (playlistindex is int == true)
				{
					target_index = (int)(playlistindex);
				}
				else if (playlistindex is string == true)
				{
					string[] indices = ((string)(playlistindex)).Split(',');
					if (indices.Length >= 1)
					{
						if (int.TryParse(indices[0], out target_index) == false)
						{
							target_index = -1;
						}
					}
				}

				if (Model != null)
					for (int i = 0; i < Model.CurrentPreset.Clips.Count; i++)
					{
						var clip = Model.CurrentPreset.Clips[i];
						if (i == target_index)
						{
							Model.CurrentPreset.SelectedClipIndex = target_index;
						}
					}
			});
			// Commands: "true" or "false" set or clear selection for the "index" value (none means
			// every clip), a numeric string selects that clip, and "toggle" clears the given index
			// or, without one, selects every clip.
			Model.AttachToShortcut(prefix + "_select_clips", (sender, e) =>
			{
				Action<object, bool> SetValue = (index_obj, is_selected) =>
				{
					if (Model != null)
						for (int i = 0; i < Model.CurrentPreset.Clips.Count; i++)
						{
							ClipModel clip = Model.CurrentPreset.Clips[i];
							// The index arrives as an int or a double; a missing index means -1 and
							// anything else becomes 0. -1 means every clip in the current preset.
							int index = (index_obj == null) ? -1 : (index_obj is int) ? (int)index_obj : (int)(index_obj as double? ?? 0.0);
							if (index == -1 || index == i)
							{
								clip.IsSelected = is_selected;
							}
						}
				};

				// An empty Command falls back to the "command" value; a null Command stays null,
				// and null matches no case, so nothing changes.
				string command = e.Command == "" ? (e.GetValue("command") as string ?? "") : (e.Command);

				bool _b;
				double _d;
				if (bool.TryParse(command, out _b))
				{
					SetValue(e.GetValue("index"), _b);
				}
				else if (double.TryParse(command, out _d))
				{
					SetValue(_d, true);
				}
				else
				{
					switch (command)
					{
						case "toggle": SetValue(e.GetValue("index"), e.GetValue("index") == null); break;
					}
				}
			});
			// Deselect and select-all re-trigger _select_clips with "false" or "true" and the
			// original values, so an "index" value still limits them to one clip.
			Model.AttachToShortcut(prefix + "_deselect_clips", (sender, e) => { Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(prefix + "_select_clips", new ShortcutEventArgs() { Command = "false", Values = e.Values }); });
			Model.AttachToShortcut(prefix + "_selectall_clips", (sender, e) => { Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(prefix + "_select_clips", new ShortcutEventArgs() { Command = "true", Values = e.Values }); });

			// Each clip's selection is replaced by whether its tag equals the given one; a missing
			// tag is compared with the empty string.
			Model.AttachToShortcut(prefix + "_select_clips_by_tag", (sender, e) =>
			{
				if (Model != null)
					for (int i = 0; i < Model.CurrentPreset.Clips.Count; i++)
					{
						ClipModel clip = Model.CurrentPreset.Clips[i];
						clip.IsSelected = clip.Tag == (e.GetValue("tag") as string ?? "");
					}
			});
			// Parsed like _select_clip; an unreadable index reaches MoveToClip as -1.
			Model.AttachToShortcut(prefix + "_move_playhead_to_clip", (sender, e) =>
			{
				int clip_index = -1;
				object v = e.GetValue("playlist_index");
				if (v is int)
				{
					clip_index = (int)(v);
				}
				else if (v is string)
				{
					string[] indices = ((string)(v)).Split(',');
					if (indices.Length >= 1)
					{
						if (int.TryParse(indices[0], out clip_index) == false)
						{
							clip_index = -1;
						}
					}
				}

				if (Model != null) Model.MoveToClip(clip_index);
			});
			Model.AttachToShortcut(prefix + "_copy_selected", (sender, e) => { if (Model != null) Model.TransactionCopy(); });
			Model.AttachToShortcut(prefix + "_paste_selected", (sender, e) => { if (Model != null) Model.TransactionPaste(); });
			Model.AttachToShortcut(prefix + "_publish_selected_clips", ShareSelectedClips);
			Model.AttachToShortcut(prefix + "_send_to_framebuffer", SendClipToFramebuffer);

			Model.AttachToShortcut(prefix + "_select_angle_index", SelectAngleIndexHandler);
			Model.AttachToShortcut(prefix + "_select_angle_index_delta", SelectAngleIndexDeltaHandler);

			Model.AttachToShortcut(prefix + "_show_on_switcher", AutoPlayButtonClicked);

			Model.AttachToShortcut(prefix + "_set_show_on_switcher_index", (sender, e) => { if (Model != null) Model.ConfigMainSwitcherAutoplayDestination(ParseValue(e, -1), null, null); });
			// The in-transition type is chosen from Command ("Buffer", "Cut" or "Dissolve"); any
			// other command is ignored.
			Model.AttachToShortcut(prefix + "_set_show_on_switcher_in_transition_type", (sender, e) =>
			{
				if (Model != null)
				{
					switch (e.Command)
					{
						case "Buffer": Model.ConfigFrameBufferTransition(0); break;
						case "Cut": Model.ConfigCutTransitions(); break;
						case "Dissolve": Model.ConfigMixTransitions(); break;
						default: break;
					}
				}
			});
			Model.AttachToShortcut(prefix + "_set_show_on_switcher_in_transition_index", (sender, e) => { if (Model != null) Model.ConfigFrameBufferTransition(ParseValue(e, 0), false); });

			// The out-transition versions pass true for the out side and, for Cut and Dissolve,
			// whether the main switcher pane's black layer is on; a missing pane counts as off.
			Model.AttachToShortcut(prefix + "_set_show_on_switcher_out_transition_type", (sender, e) =>
			{
				if (Model != null)
				{
					switch (e.Command)
					{
						case "Buffer": Model.ConfigFrameBufferTransition(0, true); break;
						case "Cut": Model.ConfigCutTransitions(Model.MainSwitcherPane != null && Model.MainSwitcherPane.BlackLayerEnabled, true); break;
						case "Dissolve": Model.ConfigMixTransitions(Model.MainSwitcherPane != null && Model.MainSwitcherPane.BlackLayerEnabled, true); break;
						default: break;
					}
				}
			});
			Model.AttachToShortcut(prefix + "_set_show_on_switcher_out_transition_index", (sender, e) => { if (Model != null) Model.ConfigFrameBufferTransition(ParseValue(e, 0), true); });

			// Chooses between the mute and fade levels from the "mute" or "fade" value. The
			// fallback given to ParseBool is whether the level is not the fade level, so with no
			// value it toggles: fade goes to mute, and any other level goes to fade.
			Action<ShortcutEventArgs, bool> SetAudioLevel = (e, enableMute) =>
			{
				if (Model == null || Model.CurrentPreset == null)
					return;

				if (!ParseBool(e.GetValue(enableMute ? "mute" : "fade"), Model.CurrentPreset.AudioLevel != Model.CurrentPreset.FADE_AUDIO_LEVEL))
					Model.CurrentPreset.AudioLevel = Model.CurrentPreset.MUTE_AUDIO_LEVEL;
				else
					Model.CurrentPreset.AudioLevel = Model.CurrentPreset.FADE_AUDIO_LEVEL;
			};

			Model.AttachToShortcut(prefix + "_set_audio_level", (sender, e) => { if (Model != null) SetAudioLevel(e, true); });

			// The parsed value is cast to an int and passed to AddPresetClick as the preset to
			// select.
			Model.AttachToShortcut(prefix + "_select_preset", (sender, e) =>
			{
				if (Model != null)
					AddPresetClick((int)ParseValue(e));
			}, x => ParseValue(x, false), () => Model.Presets.Count);

			// The flag becomes the opposite of the parsed value, with the current flag as
			// fallback, so an absent value flips it. The playlist-mode toggle below runs the same
			// code on the same flag.
			Model.AttachToShortcut(prefix + "_single_mode_toggle", (sender, e) =>
			{
				if (Model != null)
				{
					if (Model.CurrentPreset != null)
						Model.CurrentPreset.SingleClipEnabled = !ParseBool(e.GetValue("value"), Model.CurrentPreset.SingleClipEnabled);
				}
			});
			Model.AttachToShortcut(prefix + "_playlist_mode_toggle", (sender, e) =>
			{
				if (Model != null)
				{
					if (Model.CurrentPreset != null)
						Model.CurrentPreset.SingleClipEnabled = !ParseBool(e.GetValue("value"), Model.CurrentPreset.SingleClipEnabled);
				}
			});
			Model.AttachToShortcut(prefix + "_autoplay_mode_toggle", (sender, e) => { if (Model != null) if (Model.CurrentPreset != null) Model.CurrentPreset.AutoPlayEnabled = !ParseBool(e.GetValue("value"), Model.CurrentPreset.AutoPlayEnabled); });
			Model.AttachToShortcut(prefix + "_loop_mode_toggle", (sender, e) => { if (Model != null) if (Model.CurrentPreset != null) Model.CurrentPreset.PlaylistLoopEnabled = !ParseBool(e.GetValue("value"), Model.CurrentPreset.PlaylistLoopEnabled); });

			Model.AttachToShortcut(prefix + "_copy_preset", (sender, e) => { if (Model != null) Model.TransactionCopyPreset(); });
			Model.AttachToShortcut(prefix + "_paste_preset", (sender, e) => { if (Model != null) Model.TransactionPastePreset(); });

			// The first selected clip's position is taken before removal, so after the move the
			// next remaining clip sits under the playhead. For example, in A, B, C with B
			// selected, index 1 then holds C; with nothing selected the index is -1.
			Model.AttachToShortcut(prefix + "_remove_from_playlist", (sender, e) =>
			{
				if (Model == null || Model.CurrentPreset == null) return;
				List<ClipModel> removeList = Model.CurrentPreset.Clips.Where(x => x.IsSelected).ToList();
				int index = this.Model.CurrentPreset.Clips.IndexOf(removeList.FirstOrDefault());
				RemoveFromPlaylist(removeList);
				Model.MoveToClip(index, false);
			});

			Model.AttachToShortcut(prefix + "_cache_currently_selected_clips", (sender, e) =>
			{
				if (Model != null)
				{
					if (Model.CurrentPreset == null)
						return;

					Model.CacheSelected();
				}
			});

			Model.AttachToShortcut(prefix + "_remove_currently_cached_clips", (sender, e) => { if (Model != null) Model.ClearCache(); });

			// Sets IsFaded on each selected clip, keeping its current value when none is given,
			// then records the fade-in flag for the selection in a single transaction.
			Model.AttachToShortcut(prefix + "_set_fade_transition_to_currently_selected_clips",
				(sender, e) =>
				{
					if (Model != null)
						if (Model.CurrentPreset != null)
						{
							foreach (ClipModel c in Model.CurrentPreset.Clips)
							{
								if (c.IsSelected)
									c.IsFaded = ParseBool(e.GetValue("value"), c.IsFaded);
							}
							Model.EditSelectClipFlagsTransaction(ClipModel.CLIP_FADEIN_ONLAY, true);
						}
				}
			);

			// Requires a selected clip and a "value" that double.Parse accepts in the current
			// culture's number format.
			Model.AttachToShortcut(prefix + "_set_clip_speed", (sender, e) => { if (Model != null) if (Model.CurrentPreset != null) Model.CurrentPreset.SelectedClip.Speed = double.Parse((string)e.GetValue("value")); });

			Model.AttachToShortcut(prefix + "_transcode_selected", TranscodeClick);
			// The clip is looked up by the "path" value and passed to TranscodeClip.
			Model.AttachToShortcut(prefix + "_transcode_file", (sender, e) => { if (Model != null) Model.TranscodeClip(Model.FindClip(e.GetValue("path") as string)); });
		}

		/// <summary>
		/// Points the clip at another source file. If the clip is the one playing, its time and
		/// play state are taken first, then the playlist is rebuilt, playback seeks back to the
		/// same time and resumes if it was playing; otherwise only the path changes.
		/// </summary>
		private void SelectAngle(ClipModel clip, string path)
		{
			if (Model == null)
				return;

			Nullable<double> time = (Model.PlayingClip == clip) ? (Model.PlayingPreset.CurrentTime) : (new Nullable<double>());
			var isPlaying = Model.IsPlaying;

			clip.Path = path;

			if (time != null)
			{
				Model.UpdatePlaylist(Model.PlayingPreset);
				Model.Seek(Model.PlayingPreset, (double)time, true);
				if (isPlaying) Model.Play();
			}
		}

		/// <summary>
		/// Uses e.Value as an absolute angle index through Convert.ToInt32, so "2" gives 2 and null
		/// gives 0. It needs at least two angles, and the chosen angle's file must exist. The
		/// clip's panel drops its thumbnail flag before the path is changed.
		/// </summary>
		private void SelectAngleIndexHandler(object sender, ShortcutEventArgs e)
		{
			if (this.Model == null || this.Model.CurrentPreset == null || this.Model.CurrentPreset.SelectedClip == null)
				return;

			ClipModel clip = this.Model.CurrentPreset.SelectedClip;

			List<Angle> angles = GetAngeles(clip);

			if (angles.Count < 2)
				return;

			int index = Convert.ToInt32(e.Value);

			if (index < 0 || index >= angles.Count || angles[index] == null || string.IsNullOrEmpty(angles[index].Path) || !System.IO.File.Exists(angles[index].Path))
				return;

			var panel = GetRootPanelFromItem(clip);
			if (panel != null)
				panel.HasThumbnail = false;
			SelectAngle(clip, angles[index].Path);
		}

		/// <summary>
		/// Steps from the angle whose path matches the clip's, compared without regard to case, by
		/// e.Value. For example, with 3 angles, current 1 and delta +1 the result is 2; a delta of
		/// -3 clamps to 0; +5 is past the end and changes nothing. If the clip's path matches no
		/// angle, angle 0 is chosen.
		/// </summary>
		private void SelectAngleIndexDeltaHandler(object sender, ShortcutEventArgs e)
		{
			if (this.Model == null || this.Model.CurrentPreset == null || this.Model.CurrentPreset.SelectedClip == null)
				return;

			ClipModel clip = this.Model.CurrentPreset.SelectedClip;
			List<Angle> angles = GetAngeles(clip);

			int? current_index = null;
			for (int i = 0; i < angles.Count; i++)
				if (string.Compare(clip.Path, angles[i].Path, true) == 0)
				{
					current_index = i;
					break;
				}

			int new_index = -1;
			if (current_index != null)
			{
				new_index = (int)current_index + Convert.ToInt32(e.Value);
			}
			else
			{
				new_index = 0;
			}

			if (new_index < 0)
				new_index = 0;

			if (new_index < 0 || new_index >= angles.Count || angles[new_index] == null || string.IsNullOrEmpty(angles[new_index].Path) || !System.IO.File.Exists(angles[new_index].Path))
				return;

			var panel = GetRootPanelFromItem(clip);
			if (panel != null)
				panel.HasThumbnail = false;
			SelectAngle(clip, angles[new_index].Path);
		}

		// Shortcut interface
		private void Shuttle(object sender, ShortcutEventArgs e)
		{
			// Only a boxed int or double is accepted; strings and other types are ignored.
			if (Model == null || e == null || e.Value == null || (e.Value.GetType() != typeof(int) && e.Value.GetType() != typeof(double)))
				return;

			Model.Shuttle(Convert.ToDouble(e.Value));
		}

		#region Import/Export Event Handling

		private void DDR_PreviewExport(object sender, EventArgs e)
		{
			if (Model == null)
				return;

			Preset p = sender as Preset;
			SerializePreset(p);
		}

		private void DDR_Import(object sender, EventArgs e)
		{
			if (Model == null)
				return;

			Preset p = sender as Preset;
			DeserializePreset(p);
		}

		#endregion

		#region Preset Delete Event Handling

		/// <summary>
		/// Empties the deleted preset's clips one at a time from the front, then disables its
		/// model. A preset the dock cannot locate gives a negative index and is ignored.
		/// </summary>
		private void DDR_PresetDeleted(object sender, EventArgs e)
		{
			if (Model == null)
				return;

			Preset p = sender as Preset;

			int preset_index = Preset_Dock.GetPresetIndex(p);
			if (preset_index < 0) return;

			while (Model.Presets[preset_index].Clips.Count > 0)
			{
				this.Model.Presets[preset_index].RemoveClip(0);
			}

			Model.Presets[preset_index].Enabled = false;
		}

		#endregion

		#region Share Events

		private void Share_Click(object sender, RoutedEventArgs e)
		{
			// The feature setting must be exactly "true"; the comparison is case-sensitive.
			if (!FrameWork.Versions.CLR.Access.Setting("/features/share_social_media").Equals("true"))
				return;

			Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_publish_selected_clips");
		}

		#endregion

		#region Send To Framebuffer

		private void OnDDRMenuSendToOverlay(object sender, RoutedEventArgs e)
		{
			if (Model == null || Model.CurrentPreset == null || Model.CurrentPreset.SelectedClip == null)
				return;

			// The menu item's Tag must be a boxed int holding the 0-based buffer; Tag 0 is sent as
			// buffer_number 1, along with the selected clip's position in the current preset.
			var m = sender as System.Windows.Controls.MenuItem;
			if (m == null) return;
			if (m.Tag == null) return;
			if (m.Tag.GetType() != typeof(int)) return;
			int playlist_index = Model.CurrentPreset.Clips.IndexOf(Model.CurrentPreset.SelectedClip);
			int buffer_number = (int)(m.Tag) + 1;

			// Buffer is 0 based, ClipModel is 1 based

			var args = new ShortcutEventArgs();
			args.SetValue("playlist_index", playlist_index);
			args.SetValue("buffer_number", buffer_number);

			Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_send_to_framebuffer", args);
		}

		#endregion

		#region Autoplay Event Handler

		/// <summary>
		/// Marks the deck as on output and re-arms _canAutoPlay under the shared lock. Autoplay
		/// only starts when the playing preset has it enabled and no autoplay is running.
		/// </summary>
		public void DDRSwitchedOnMain()
		{
			if (Model == null)
				return;

			Model.IsCurrentlyOnOutput = true;
			lock (this)
			{
				_canAutoPlay = true;
			}

			if (Model.PlayingPreset != null && Model.PlayingPreset.AutoPlayEnabled && !Model.IsAutoPlaying)
			{
				// After an extended play, playlist mode rewinds to the start and clears the flag,
				// while single-clip mode keeps its position.
				if (Model.IsPerformingExtendedPlay && Model.PlayingPreset.SingleClipEnabled == false)
				{
					Model.Seek(Model.PlayingPreset, 0.0);
					Model.IsPerformingExtendedPlay = false;
				}
				else if (Model.IsPerformingExtendedPlay && Model.PlayingPreset.SingleClipEnabled == true)
				{
					// Do nothing
				}
				else
				{
					// Hack so that if time is already at the end, when we autoplay, this
					// will rewind the video if it is not playing, but will not rewind if playing
					if (Math.Abs(this.ScrubBar.Value - this.ScrubBar.OutPoint) <= 3 / this.TheTimeCodeDisplay.FrameRate && Model.PlayingPreset.SingleClipEnabled == false)
					{
						Model.Seek(Model.PlayingPreset, 0.0);
					}
				}

				// When the selected clip is a bound transition and nothing is playing or the
				// playing clip is paused, the selection steps back one clip before play.
				if (Model.CurrentPreset != null && Model.CurrentPreset.SelectedClip != null)
					if (Model.CurrentPreset.SelectedClip.IsBoundTransition == true)
					{
						if (Model.PlayingClip == null || Model.PlayingClip.IsPaused == true)
						{
							Model.CurrentPreset.SelectedClipIndex--;
						}
					}

				TransportPlay();
			}
		}

		public void DDRSwitchedOffMain(bool extendPlay = false)
		{
			// Only acts when the playing preset has autoplay enabled; it then forwards with me
			// false, which is subject to the _canAutoPlay check.
			if (Model == null || Model.PlayingPreset == null || !Model.PlayingPreset.AutoPlayEnabled)
				return;

			DDRSwitchedOffMain(extendPlay, false);
		}

		/// <summary>
		/// Takes and clears _autoPlayClip under the lock as prev. Unless me is true, the call is
		/// dropped when _canAutoPlay is false; the flag is then re-armed.
		/// </summary>
		public void DDRSwitchedOffMain(bool extendPlay, bool me)
		{
			ClipModel prev;
			bool transitionNext;

			lock (this)
			{
				prev = this._autoPlayClip;
				this._autoPlayClip = null;

				if (!me && !this._canAutoPlay)
					return;

				this._canAutoPlay = true;

				// We were getting DDR clips that were starting early due to
				// multiple AUX events firing with attempting to perform an Autoplay certain times
				DateTime lastHandled = this._lastOffMainHandled;
				// The timestamp is updated even on dropped calls, so calls at 0, 300 and 900 ms
				// handle the first (if the previous one was over 500 ms before) and the third,
				// since 900 is 600 ms after 300.
				this._lastOffMainHandled = DateTime.Now;

				if ((DateTime.Now - lastHandled).TotalMilliseconds < 500)
					return;
			}

			transitionNext = false;
			if (Model != null)
			{
				// Whether to continue is decided from the output flag before it is recomputed;
				// when me is false the flag becomes whether this deck's column is on the program
				// row. transitionNext is read before AutoPlayInActivated is cleared.
				bool handle = me || this.Model.IsCurrentlyOnOutput;

				transitionNext = Model.AutoPlayInActivated;

				if (!me)
					this.Model.IsCurrentlyOnOutput = Model.MainSwitcherPane != null && Model.ColumnIndex == Model.MainSwitcherPane.ColumnIndexOnProgramRow;

				Model.IsAutoPlaying = false;
				Model.AutoPlayInActivated = false;

				if (!handle)
					return;
			}

			if (Model == null || Model.PlayingPreset == null)
				return;

			// Extended play is only recorded when it was requested and the Model is playing.
			Model.IsPerformingExtendedPlay = extendPlay && Model.IsPlaying;

			// Only during single clip mode can this play without autoplay
			if (!extendPlay && Model.PlayingPreset.SingleClipEnabled)
				this.TransportStop();

			if (Model == null || Model.PlayingPreset == null || Model.PlayingClip == null)
				return;

			if (!Model.IsPerformingExtendedPlay)
			{
				// The end window in seconds is the transition speed, at least 0.1, scaled by the
				// preset and clip speed percentages: a TransitionSpeed of 1.0 with the preset at
				// 100 and the clip at 50 gives 0.5.
				double speed =
					Math.Max(0.1, Model.AutoPlayInActivated ? Model.ShowONTransitionSpeed : Model.TransitionSpeed)
					* (Model.PlayingPreset.Speed / 100.0)
					* (Model.PlayingClip.Speed / 100.0);

				// Single-clip mode compares the clip time against SafeClipOut, and playlist mode
				// compares project time against project duration. Only when within the window does
				// it advance one step, refreshing the playlist first if a transition was active in
				// playlist mode.
				if ((Model.PlayingPreset.SingleClipEnabled && Model.PlayingPreset.CurrentTime >= Model.PlayingPreset.PlayingClip.SafeClipOut - speed) ||
					(Model.PlayingPreset.SingleClipEnabled == false && Model.PlayingPreset.ProjectTime >= Model.PlayingPreset.ProjectDuration - speed))
				{
					if (transitionNext && Model.PlayingPreset.SingleClipEnabled == false)
						Model.UpdatePlaylist(Model.PlayingPreset);

					Model.DoTransport(1, true, false, prev);
					// prev: we autoPlayed and thus are playing, but the DoTransport call can still keep us playing.
					// We need a strong hint that we're done.
					// pausing gives us that depspite internal playing flag being retained.
					Model.Pause();
				}
			}
		}

		#endregion

		#region IHasDeck

		/// <summary>
		/// Pushes the playing preset's playlist through Model.UpdatePlaylist.
		/// </summary>
		public void SendXMLList()
		{
			if (Model == null)
				return;

			Model.UpdatePlaylist(Model.PlayingPreset);
		}

		/// <summary>
		/// The time argument is not used; only the scrub bar minimum is reset to 0.
		/// </summary>
		public void UpdateTimeCode(double time)
		{
			ScrubBar.Minimum = 0.0;
		}

		#endregion

		#region Split Button Hook

		public System.Windows.Controls.Primitives.ToggleButton TransitionButton { get; set; }
		#endregion

		#region Playlist Listbox Item Selection

		/// <summary>
		/// Returns the clip bound as the item's DataContext; a null item or a context of another
		/// type gives null.
		/// </summary>
		public static ClipModel GetClipFromListViewItem(System.Windows.Controls.ListViewItem item)
		{
			if (item == null)
				return null;

			return item.DataContext as ClipModel;
		}

		#endregion

		#region ViewModel

		public ClipModel PlaylistItemRightClicked { get; set; }

		/// <summary>
		/// The setter forwards the types to the Model and shows embedded timecode when they contain
		/// "clips" in any letter case, treating null as empty. Control_Loaded applies the same test
		/// to CanPlayVideo.
		/// </summary>
		public string ContentTypes
		{
			get
			{
				return _contentTypes;
			}
			set
			{
				_contentTypes = value;

				if (this.Model != null)
					this.Model.UpdateContentTypes(value);

				this.ShowEmbeddedTimecode = (value ?? "").ToLower().Contains("clips");
			}
		}

		/// <summary>
		/// Acts only on a change, and only a change to false does layout work, through
		/// ShiftToRight.
		/// </summary>
		public bool OnLeftSide
		{
			get
			{
				return this._onLeftSide;
			}
			set
			{
				if (this._onLeftSide == value)
					return;

				this._onLeftSide = value;

				if (!value)
					this.ShiftToRight();
			}
		}

		/// <summary>
		/// True unless the setting equals "false" in any letter case, so a missing setting keeps
		/// the dock.
		/// </summary>
		public bool HasPresetDock
		{
			get
			{
				return !String.Equals(FrameWork.Versions.CLR.Access.Setting("/features/preset_docks"), "false", StringComparison.OrdinalIgnoreCase);
			}
		}

		public bool CanPlayVideo
		{
			get;
			set;
		}

		public bool IsReadyForShortcuts
		{
			get;
			set;
		}

		public bool SuppressAutoScroll
		{
			get;
			set;
		}
		#endregion
	}
}
