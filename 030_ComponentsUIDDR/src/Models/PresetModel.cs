/*
 * View-model for one DDR preset: it holds a thread-safe list of ClipModel items, the selected and
 * playing clip, and playlist options (speed, single clip, loop, autoplay, autoplay switcher
 * transitions). Most setters skip unchanged values, raise change notifications and then push the
 * new value to the parent DDRModel or send it to macros as a shortcut under the DDR's prefix.
 * Loading is a time-limited flag that holds back playlist rebuilds and collection-change handling
 * while clip info is read by ClipInfoLoader on background tasks. GetXML and SetXML save and
 * restore the clip list and the settings, with SetXML reusing existing ClipModel objects by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using static FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types;
using Framework.UI;
using Framework.UI.Video;
using Components.UI.Shortcuts;
using Components.UI.Config;
using System.Collections.Specialized;
using System.IO;
using System.Threading.Tasks;
using Components.UI.DDR.QuickTimeStubs;
using System.Threading;

namespace Components.UI.DDR.Models
{
	using Shortcuts = Components.UI.Shortcuts.Shortcuts;

	public partial class PresetModel : ViewModel
	{
		public PresetModel(RootViewModel owner, ViewModel parent)
			: base(owner, parent)
		{
			// The clip list is handed to the base view model by reference;
			// ProcessCollectionChanged below compares the sender against Clips before acting.
			RegisterList(ref _clips);
		}

		public override void Init()
		{
			base.Init();
		}

		/// <summary>
		/// Guards _lastLoadingTime, which is read and written both from the UI thread and from the
		/// Task.Run bodies in LoadClipsInfo.
		/// </summary>
		object _loadLock = new object();
		DateTime? _lastLoadingTime;
		
		#region Properties

		[VmBinding("ClipsList")]
		public ThreadSafeObservableCollection<ClipModel> Clips
		{
			get { return _clips; }
			// Replacing the list re-resolves SelectedClip from the current index, so a clip from
			// the old list is not kept; for example, index 2 with a new one-item list gives a null
			// SelectedClip.
			set
			{
				if (value == _clips) return;
				
				_clips = value;
				NotifyPropertyChanged("Clips");

				AssignSelectedClip(SelectedClipIndex);
			}
		}

		bool _onPGMAutoplay;

		public double ProjectDuration
		{
			get { return _projectDuration; }
			set
			{
				if (value == _projectDuration) return;
				_projectDuration = value;
				NotifyPropertyChanged("ProjectDuration");
			}
		}

		public double ProjectTime
		{
			get { return _projectTime; }
			set
			{
				if (value == _projectTime) return;

				_projectTime = value;
				NotifyPropertyChanged("ProjectTime");
			}
		}
		

		public double CurrentTime
		{
			get { return _currentTime; }
			set
			{
				if (value == _currentTime) return;
				_currentTime = value;
				NotifyPropertyChanged("CurrentTime");
			}
		}



		public double CurrentEmbeddedTime
		{
			get { return _currentEmbeddedTime; }
			set
			{
				if (value == _currentEmbeddedTime) return;
				_currentEmbeddedTime = value;
				NotifyPropertyChanged("CurrentEmbeddedTime");
			}
		}

		[RoutedShortcut("_playspeed")]
		[VmBinding()]
		public double Speed
		{
			get { return _speed; }
			// Returns early on equal values, so the macro and the playlist settings only see real
			// changes.
			set
			{
				if (value == _speed) return;

                double oldValue = _speed;

				_speed = value;
                NotifyPropertyChanged("Speed", pcd: true);

                // Going from speed 0 to any other speed on the preset that is playing resumes the
                // paused playing clip.
                if (oldValue == 0 && this == DDR.PlayingPreset && PlayingClip != null)
                {
                    PlayingClip.IsPaused = false;
                }

				DDR.UpdatePlaylistSettings(this);

                // The speed shortcut is sent only for the preset that is playing or, when nothing
                // plays, for the current preset.
                if ((DDR.PlayingPreset ?? DDR.CurrentPreset) == this)
                {
                    Shortcuts.GetShortcuts().SendShortcutToMacro(DDR.ShortcutPrefix + "_playspeed", value);
                }
            }
		}

		public bool IsWarningOn
		{
			get { return _isWarningOn; }
			set
			{
				if (value == _isWarningOn) return;

				_isWarningOn = value;
				NotifyPropertyChanged("IsWarningOn");
			}
		}

		[VmBinding("SingleClip")]
		public bool SingleClipEnabled
		{
			get { return _singleModeEnabled; }
			// Under HLC playback any value is turned into true before the equality check, so
			// turning single mode off is silently ignored there.
			set
			{
				if (DDR.IsHlcPlayback)
				{
					// Single clip mode must be always enabled for HLC playback.
					value = true;
				}

				if (_singleModeEnabled == value) return;


				_singleModeEnabled = value;

				// While clip info is loading the playlist is not rebuilt; the load completion
				// calls UpdatePlaylist itself.
				if (!Loading)
				{
					UpdatePlaylist();
				}

				if (DDR.PlayingPreset == this)
				{
					Shortcuts.GetShortcuts().SendShortcutToMacro(DDR.ShortcutsPrefix + "_single_mode_toggle", value);
				}

				// CS states are refreshed twice: once with a null name before the notification and
				// once with this property's name after it.
				DDR.UpdateCSStates(this, null);

				NotifyPropertyChanged("SingleClipEnabled", pcd: true);

                DDR.UpdateCSStates(this, "SingleClipEnabled");
			}
		}

		[VmBinding("Loop")]
		public bool LoopEnabled
		{
			get { return _loop; }
			// Under HLC playback, when no recording file info is available, loop is forced off
			// before the equality check.
			set
			{
				if (DDR.IsHlcPlayback)
				{
					if (!RecordingFileInfo.Available)
					{
						// For QuickTime file sources, mark preset/clip as One Show plays.
						value = false;
					}
				}
				if (value == _loop) return;

				_loop = value;
				NotifyPropertyChanged("LoopEnabled", pcd: true);

				DDR.UpdatePlaylistSettings(this);

				// Unlike Speed, the loop shortcut is sent whatever preset is playing.
				Shortcuts.GetShortcuts().SendShortcutToMacro(DDR.ShortcutsPrefix + "_loop_mode_toggle", value);

				DDR.UpdateCSStates(this, "LoopEnabled");
			}
		}

		/// <summary>The preset's playlist loop: LoopEnabled under the name the loop shortcut uses.</summary>
		public bool PlaylistLoopEnabled
		{
			get { return LoopEnabled; }
			set { LoopEnabled = value; }
		}

		[VmBinding("Autoplay")]
		public bool AutoPlayEnabled
		{
			get { return _autoplayEnabled; }
			set
			{
				if (value == _autoplayEnabled) return;

				_autoplayEnabled = value;
				NotifyPropertyChanged("AutoPlayEnabled", pcd: true);

				Shortcuts.GetShortcuts().SendShortcutToMacro(DDR.ShortcutsPrefix + "_autoplay_mode_toggle", value);

                DDR.UpdateCSStates(this, "AutoPlayEnabled");
			}
		}

		public ClipModel SelectedClip
		{
			get { return _selectedClip; }
			// The equality check also ends the cycle this setter starts: OnSelectClip sets
			// SelectedClipIndex, whose setter calls AssignSelectedClip, which assigns the same
			// clip back here and returns at once.
			set
			{
				if (value == _selectedClip) return;

				var oldValue = _selectedClip;

				_selectedClip = value;
                NotifyPropertyChanged("SelectedClip");


				OnSelectClip(value, oldValue);
			}
		}

		/// <summary>
		/// -1 stands for no selection; AssignSelectedClip maps it to a null SelectedClip.
		/// </summary>
		int _selectedClipIndex = -1;

		[VmBinding("Clipindex")]
		public int SelectedClipIndex
		{
			get
			{
				return _selectedClipIndex;
			}
			set
			{
				if (value == _selectedClipIndex)
					return;

                _selectedClipIndex = value;

                NotifyPropertyChanged("SelectedClipIndex", pcd: true);

                // Reads the property just set, so SelectedClip follows the index; an out-of-range
                // index gives null.
                AssignSelectedClip(SelectedClipIndex);

                DDR.UpdateCanUseShowOn();
            }
		}

		ClipModel _playingClip;

		public ClipModel PlayingClip
		{
			get { return _playingClip; }
			// Moves the IsPlaying flag from the previous clip to the new one, and when nothing is
			// selected the new playing clip becomes the selection, which goes through
			// OnSelectClip.
			set
			{
				if (value == _playingClip) return;

				var old = _playingClip;

				_playingClip = value;

				DDR.UpdateCanUseShowOn();

				NotifyPropertyChanged("PlayingClip");

				if (old != null)
				{
					old.IsPlaying = false;
				}
				if (value != null)
				{
					value.IsPlaying = true;
					if (SelectedClip == null)
					{
						SelectedClip = value;
					}
				}
			}			
		}

		/// <summary>
		/// Plain storage with no notification; nothing in this class reads it.
		/// </summary>
		public ClipModel RequestedPlayingClip { get; set; }

		private bool _singleModeEnabled = true;

		double _speed = 100.0;
		bool _enabled = true;

		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (value == _enabled) return;

				_enabled = value;
				NotifyPropertyChanged("Enabled");
			}
		}

		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType.Name)]
		public string Name
		{
			get { return _name; }
			set
			{
				if (value == _name) return;

				_name = value;
				NotifyPropertyChanged("Name", pcd: true);
			}
		}

		public DDRModel DDR
		{
			get
			{
				return this.Parent as DDRModel;
			}
		}

		public string Directory { get; set; }
		public bool ClipsInfoLoaded { get; set; }

		/// <summary>
		/// Not a plain flag: setting true stamps the current time and the getter returns true only
		/// for 30 seconds after that, so a load whose completion never fires stops blocking
		/// updates; a read 31 seconds after the stamp returns false. Setting false clears the
		/// stamp.
		/// </summary>
		public bool Loading
		{
			get
			{
				lock (_loadLock)
				{
					if (_lastLoadingTime.HasValue)
					{
						return (DateTime.Now - _lastLoadingTime.Value).TotalSeconds < 30;
					}

					return false;
				}
			}
			set
			{
				lock (_loadLock)
				{
					_lastLoadingTime = value == false ? null : (DateTime?)DateTime.Now;
				}
			}
		}

		[VmBinding]
		public int AutoPlaySwitcherIndex
		{
			get { return _autoplaySwitcherIndex; }
			set
			{
				if (value == _autoplaySwitcherIndex) return;
				
				_autoplaySwitcherIndex = value;
				NotifyPropertyChanged("AutoPlaySwitcherIndex", pcd: true);

				Shortcuts.GetShortcuts().SendShortcutToMacro(DDR.ShortcutsPrefix + "_set_show_on_switcher_index", value);
			}
		}

		
		[VmBinding]
		public autoplay_transition_type_enum AutoPlayInTransitionType
		{
			get { return _autoplayInTransitionType; }
			set
			{
				if (value == _autoplayInTransitionType) return;

				_autoplayInTransitionType = value;
				NotifyPropertyChanged("AutoPlayInTransitionType", pcd: true);

				Shortcuts.GetShortcuts().SendShortcutToMacro(DDR.ShortcutsPrefix + "_set_show_on_switcher_in_transition_type", value);
			}
		}

		[VmBinding]
		public autoplay_transition_type_enum AutoPlayOutTransitionType
		{
			get { return _autoplayOutTransitionType; }
			set
			{
				if (value == _autoplayOutTransitionType) return;

				_autoplayOutTransitionType = value;
				NotifyPropertyChanged("AutoPlayOutTransitionType", pcd: true);

				Shortcuts.GetShortcuts().SendShortcutToMacro(DDR.ShortcutsPrefix + "_set_show_on_switcher_out_transition_type", value);
			}
		}

		[VmBinding]
		public int AutoPlayInSelectedTransitionIndex
		{
			get { return _autoplayInSelectedTransitionIndex; }
			set
			{
				if (value == _autoplayInSelectedTransitionIndex) return;

				_autoplayInSelectedTransitionIndex = value;
				NotifyPropertyChanged("AutoPlayInSelectedTransitionIndex", pcd: true);

				Shortcuts.GetShortcuts().SendShortcutToMacro(DDR.ShortcutsPrefix + "_set_show_on_switcher_in_transition_index", value);
			}
		}

		[VmBinding(DataPropertyName = "OnPGMAutoplay")]
		public bool OnPGMAutoPlay
		{
			get { return _onPGMAutoplay; }
			set
			{
				if (_onPGMAutoplay == value) return;

				_onPGMAutoplay = value;
				NotifyPropertyChanged("OnPGMAutoPlay", pcd: true);
			}
		}


		[VmBinding]
		public int AutoPlayOutSelectedTransitionIndex
		{
			get { return _autoplayOutSelectedTransitionIndex; }
			set
			{
				if (value == _autoplayOutSelectedTransitionIndex) return;

				_autoplayOutSelectedTransitionIndex = value;
				NotifyPropertyChanged("AutoPlayOutSelectedTransitionIndex", pcd: true);

				Shortcuts.GetShortcuts().SendShortcutToMacro(DDR.ShortcutsPrefix + "_set_show_on_switcher_out_transition_index", value);
			}
		}


		#endregion
		#region fields

		ThreadSafeObservableCollection<ClipModel> _clips;
		private double _projectDuration;
		private double _projectTime;
		private double _currentTime;
		private double _currentEmbeddedTime;
		private bool _loop;
		private bool _autoplayEnabled;
		private ClipModel _selectedClip;
		private string _name;
		private bool _isWarningOn;
		private int _autoplaySwitcherIndex;
		private autoplay_transition_type_enum _autoplayInTransitionType;
		private autoplay_transition_type_enum _autoplayOutTransitionType;
		private int _autoplayInSelectedTransitionIndex;
		private int _autoplayOutSelectedTransitionIndex;

		#endregion

        public bool BinInitialized { get; set; }

		private void UpdatePlaylist()
		{
			DDR.UpdatePlaylist(this);
		}

		private void UpdatePlaylist(IEnumerable<ClipModel> clips)
		{
			DDR.UpdatePlaylist(this, clips);
		}

		/// <summary>
		/// Skips the rebuild while loading, or for a non-null clip that is recording (unless
		/// allow_recording), a non-transition clip that is invalid, lacks info or is not the
		/// playing clip in single mode, or any transition while single mode is on. A null clip
		/// rebuilds the whole playlist unless loading.
		/// </summary>
		internal void UpdatePlaylist(ClipModel clip, bool allow_recording = false)
		{
			if (Loading || clip != null && (!allow_recording && clip.IsRecording || (!clip.IsTransition && (!clip.IsValid || !clip.InfoLoaded || SingleClipEnabled && PlayingClip != clip) ||
				(clip.IsTransition && SingleClipEnabled))))
			{
				return;
			}
			UpdatePlaylist();
		}

		/// <summary>
		/// Any index below 0 or at or past Count selects nothing; for example, -1 or Clips.Count
		/// both give null.
		/// </summary>
		private void AssignSelectedClip(int index)
		{
			SelectedClip =  index < 0 || index >= Clips.Count ? null : Clips[index];
		}
		/// <summary>
		/// Ignored while loading and for collections other than Clips, so bulk changes during a
		/// load leave the selection and indices untouched until a later change.
		/// </summary>
		protected override void ProcessCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			base.ProcessCollectionChanged(sender, e);

			if (Loading) return;

			if (sender != Clips) return;

			// If the selected clip moved, the index follows it; if it was removed, the stale index
			// is then range-checked below.
			if (SelectedClip != null && Clips.Contains(SelectedClip))
			{
				SelectedClipIndex = Clips.IndexOf(SelectedClip);
			}

			if (SelectedClipIndex < 0 || SelectedClipIndex >= Clips.Count)
			{
				SelectedClipIndex = -1;
			}
			else
			{
				AssignSelectedClip(SelectedClipIndex);
			}

			UpdateDisplayIndices(force: false);

			if (sender is ThreadSafeObservableCollection<ClipModel>)
			{
				if (e.Action == NotifyCollectionChangedAction.Remove)
				{
					if (e.OldItems != null)
					{
						// Thumbnails of removed clips are deleted; any file error is swallowed so
						// one failed delete does not stop the rest or the recording update.
						foreach (ClipModel clip in e.OldItems)
						{
							try
							{
								if (!string.IsNullOrEmpty(clip.ThumbnailPath) && File.Exists(clip.ThumbnailPath))
								{
									File.Delete(clip.ThumbnailPath);
								}
							}
							catch
							{
							}				
						};
					}
				}
				DDR.UpdateRecordingItems(this, e);
			}
		}

		/// <summary>
		/// Numbers clips for display: a transition right after a normal clip shares that clip's
		/// number and is marked bound; any other item gets the next number. For [A, T1, T2, B]:
		/// A=1, T1=1 bound, T2=2 unbound, B=3. The bound-transition count is a running total, never
		/// reset, giving 0, 1, 1, 1.
		/// </summary>
		public void UpdateDisplayIndices(bool force = false)
		{
			if (!force && Loading) return;

			var p = 0;
			var transition_possible = false;
			var transitions_for_this_clip = 0;
			foreach(var item in Clips)
			{
				// An item without loaded info whose path is a transition file is marked as a
				// transition, invalid and info-loaded, so the loader is not needed for it.
				if (!item.IsTransition && !item.InfoLoaded && ClipModel.IsFileTransition(item.Path))
				{
					item.IsTransition = true;
					item.IsValid = false;
					item.InfoLoaded = true;
				}

				if (item.IsTransition && transition_possible)
				{
					item.DisplayIndex = p;
					item.IsBoundTransition = true;
					transition_possible = false;
					transitions_for_this_clip++;
				}
				else
				{
					item.DisplayIndex = ++p;
					item.IsBoundTransition = false;
					if (!item.IsTransition)
					{
						transition_possible = true;
					}
				}
				item.CountOfBoundTransitionsToThisClip = transitions_for_this_clip;
			}
		}

		/// <summary>
		/// Syncs the index, tells the DDR about the selection, and cues the clip only when nothing
		/// is playing or playback is paused.
		/// </summary>
		public void OnSelectClip(ClipModel clip, ClipModel oldClip = null)
		{
			SelectedClipIndex = (clip == null || !Clips.Contains(clip)) ? -1 : Clips.IndexOf(clip);
			DDR.UpdateSelectedClip(this);
			if (clip != null)
			{
				if (DDR.PlayingClip == null || DDR.PlayingClip.IsPaused)
				{
					// Moving from a bound transition to the clip sharing its display number seeks
					// to that clip's in-point instead of starting it again.
					if (oldClip != null && oldClip.IsBoundTransition && clip.DisplayIndex == oldClip.DisplayIndex)
					{
						DDR.Seek(DDR.PlayingPreset, clip.ClipIn, prefer_realtime: true);
					}
					else
					{
						DDR.Play(clip, autoplayOnly: true);
					}
				}
			}
		}

		/// <summary>
		/// Routed shortcuts act only on the preset that is currently playing.
		/// </summary>
		public override bool IsRoutedPrefixEnabled(int index)
		{
			return DDR.PlayingPreset == this;
		}

		public override string GetRoutedPrefix(int index)
		{
			return DDR.ShortcutsPrefix;
		}

		/// <summary>
		/// A null or empty input clears Loading and returns without calling finished.
		/// </summary>
		public void LoadClipsInfo(IEnumerable<ClipModel> clips, Action<IEnumerable<ClipModel>> finished)
		{
			{
				if (clips == null || clips.Count() < 1)
				{
					Loading = false;
					return;
				}

				Loading = true;
				// The loader may refuse a batch; the worker retries on the UI thread every 100 ms
				// until Add returns true.
				Task.Run(() =>
				{
					{
						bool loaded = false;
						do
						{
							NetUtilities.InvokeIfNecessary(() =>
							{
								{
									loaded = ClipInfoLoader.Instance.Add(clips, () =>
									{
										{
											{
												// The completion clears Loading before rebuilding,
												// since UpdatePlaylist returns early while loading.
												Loading = false;
												NetUtilities.InvokeIfNecessary(() =>
												{
													{
														UpdatePlaylist(clip: null);
														if (finished != null)
														{
															finished(clips);
														}		
													}
												});
											}		
										}
									});
								}
							});
							if (loaded)
								break;
							Thread.Sleep(100);
						} while (true);
					}
				});
			}
		}

		/// <summary>
		/// Runs once per preset: ClipsInfoLoaded is set before any work, so later calls return even
		/// if the list is empty or the load is still in progress.
		/// </summary>
		public void LoadClipsInfo()
		{
            if (DDR.ContentTypes == DirectoryProperties.ShortcutType.None || ClipsInfoLoaded) return;

			ClipsInfoLoaded = true;
			if (Clips.Count < 1) return;
			Loading = true;

			// The snapshot decides whether a second batch is queued; the batch contents are read
			// later from the live list.
			var clipsCount = Clips.Count;		//Snapshot - the clips list is different by the time of processing of 'second run'

			Task.Run(() =>
			{
				//The list can be changed/extended in xml while property "loading" is true
				//But there is the issue: if we add a clip first time, it is selected and assigned to player - in such situation 
				//we get black video on player after switch off-show off on-show mode
				//So list is divided into two parts. First 50 clips are loaded first, then all other clips (can appear because 
				//"Loading" property can have effect as timeout - 30 seconds

				bool loaded = false;
				do
				{
					NetUtilities.InvokeIfNecessary(() =>
					{
						// First batch: the first 50 clips, plus the selected clip when its index
						// is 50 or more. With 120 clips and index 70 the batch has 51 clips; Union
						// drops duplicates.
						var loadableClips = Clips.Take(50);
						if (SelectedClipIndex >= 50)
							loadableClips = new[] { SelectedClip }.Union(loadableClips);
						
						loadableClips = loadableClips.ToArray();

						{
							loaded = ClipInfoLoader.Instance.Add(loadableClips, () =>
							{
								{
									{
										NetUtilities.InvokeIfNecessary(() =>
										{
											{
												Loading = false;
												UpdatePlaylist(clips: loadableClips);
												// After a batch loads, the selection is re-cued in
												// autoplay-only mode when this preset is playing a
												// clip other than the selected one.
												if (DDR.PlayingPreset == this && PlayingClip != SelectedClip)
												{
													DDR.Play(SelectedClip, autoplayOnly: true);
												}
											}
										});

									}

								}
							});
						}
					});
					if (loaded)
						break;
					Thread.Sleep(100);
				} while (true);

				// The second batch is queued as soon as the loader accepts the first, without
				// waiting for its completion callback.
				if (clipsCount > 50)
				{
					loaded = false;
					do
					{
						NetUtilities.InvokeIfNecessary(() =>
						{
							{
								Loading = true;

								// Takes every clip past the first 50 in the current list, so clips
								// added since the snapshot are included and a selected clip past
								// 50 is queued again.
								var batch = Clips.Skip(50).ToArray();
								loaded = ClipInfoLoader.Instance.Add(batch, () =>
								{
									{
										{
											NetUtilities.InvokeIfNecessary(() =>
											{
												{
													Loading = false;
													UpdatePlaylist(clips: batch);
													if (DDR.PlayingPreset == this && PlayingClip != SelectedClip)
													{
														DDR.Play(SelectedClip, autoplayOnly: true);
													}
												}
											});

										}

									}
								});
							}
						});
						if (loaded)
							break;
						Thread.Sleep(100);
					} while (true);
				}
				else
				{
					// With 50 or fewer clips at the snapshot there is no second batch, and Loading
					// is cleared here on the worker thread, which the lock in Loading allows.
					Loading = false;
				}
			});
		}

		internal bool RemoveClip(int index)
		{
			// The clip is captured before removal because afterwards the index refers to a
			// different clip or none.
			var clip = (index >= 0 && index < Clips.Count) ? Clips[index] : null;
			var result = RemoveFromList<ClipModel>(index, Clips);
			// Transcoding is stopped only when removal succeeded.
			if (result && clip != null && clip.IsTranscoding)
			{
				Transcoder.Instance.Remove(clip);
			}
			return result;
		}

		#region Xml

		public override bool GetXML(XElement elm)
		{
			return GetXML(elm, null);
		}

		/// <summary>
		/// Each clip writes itself into its own "clip" child through path_converter; transition
		/// types are stored as ints. Returns false only for a null element.
		/// </summary>
		public bool GetXML(XElement elm, Func<string, string> path_converter)
		{
			if (elm == null) return false;

			elm.Add(
				Clips.Select(x =>
				{
					var socket = new XElement("clip");
					x.GetXML(socket, path_converter);
					return socket;
				}),
				new XAttribute("speed", Speed),
				new XAttribute("single_mode", SingleClipEnabled),
				new XAttribute("loop", LoopEnabled),
				new XAttribute("auto_play", AutoPlayEnabled),
				new XAttribute("selected_index", SelectedClipIndex),
				new XAttribute("name", Name),
				new XAttribute("ap_switcher_index", AutoPlaySwitcherIndex),
				new XAttribute("ap_switcher_transition",AutoPlaySwitcherIndex),
				new XAttribute("ap_on_pgm", OnPGMAutoPlay),
				new XAttribute("ap_in_trans_type", (int)AutoPlayInTransitionType),
				new XAttribute("ap_in_trans_index", AutoPlayInSelectedTransitionIndex),
				new XAttribute("ap_out_trans_type", (int)AutoPlayOutTransitionType),
				new XAttribute("ap_out_trans_index", AutoPlayOutSelectedTransitionIndex)				 
				);

			return true;
		}

		public override void SetXML(XElement elm)
		{
			SetXML(elm, null);
		}

		/// <summary>
		/// Reuses existing ClipModels by position: with 5 clips and 3 XML entries the first 3 are
		/// updated and 2 removed; with 2 clips and 4 entries, 2 are updated and 2 appended.
		/// </summary>
		public void SetXML(XElement elm, Func<string, string> path_converter)
		{
			if (elm == null) return;

			var index = 0;
			var count = Clips.Count;
			var new_count = 0;

			foreach (var socket in elm.Elements("clip"))
			{
				new_count++;
				if (index < count)
				{
					Clips[index++].SetXML(socket, path_converter);
					continue;
				}

				var socket_new = new ClipModel(Owner, this);
				socket_new.SetXML(socket, path_converter);
				Clips.Add(socket_new);
			}

			// Uses the index from before the attributes are read and before trimming, so the mark
			// can land on a clip that is removed next.
			if (SelectedClipIndex >= 0 && SelectedClipIndex < Clips.Count)
			{
				Clips[SelectedClipIndex].SelectOnAdd = true;
			}

			while (Clips.Count > new_count)
			{ // Removing elements lower last element
				Clips.RemoveAt(new_count);
			}

			// Without force this is skipped while loading, leaving numbering to a later change.
			UpdateDisplayIndices();

			// Missing attributes fall back to defaults (speed 100, single mode on, others false or
			// 0). Each assignment runs its setter's side effects; a malformed value stops the
			// remaining assignments, which keep their previous values.
			try
			{
				Speed = elm.Attribute("speed") != null ? (double)elm.Attribute("speed") : 100;
				LoopEnabled = elm.Attribute("loop") != null ? (bool)elm.Attribute("loop") : false;
				SingleClipEnabled = elm.Attribute("single_mode") != null ? (bool)elm.Attribute("single_mode") : true;
				AutoPlayEnabled = elm.Attribute("auto_play") != null ? (bool)elm.Attribute("auto_play") : false;
				SelectedClipIndex = elm.Attribute("selected_index") != null ? (int)elm.Attribute("selected_index") : 0;
				Name = elm.Attribute("name") != null ? elm.Attribute("name").Value : string.Empty;
				AutoPlaySwitcherIndex = elm.Attribute("ap_switcher_index") != null ? (int)elm.Attribute("ap_switcher_index") : 0;
				OnPGMAutoPlay = elm.Attribute("ap_on_pgm") != null ? (bool)elm.Attribute("ap_on_pgm") : false;
				AutoPlayInTransitionType = (autoplay_transition_type_enum)(elm.Attribute("ap_in_trans_type") != null ? (int)elm.Attribute("ap_in_trans_type") : 0);
				AutoPlayInSelectedTransitionIndex = elm.Attribute("ap_in_trans_index") != null ? (int)elm.Attribute("ap_in_trans_index") : 0;
				AutoPlayOutTransitionType = (autoplay_transition_type_enum)(elm.Attribute("ap_out_trans_type") != null ? (int)elm.Attribute("ap_out_trans_type") : 0);
				AutoPlayOutSelectedTransitionIndex = elm.Attribute("ap_out_trans_index") != null ? (int)elm.Attribute("ap_out_trans_index") : 0;
			}
			catch { }
		}

		#endregion
	}
}
