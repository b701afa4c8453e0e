using Components.UI.Switcher;
using Framework.UI;
using Framework.UI.Video;
using static FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ShortcutType = Components.UI.Config.DirectoryProperties.ShortcutType;

namespace Components.UI.DDR.Models
{
    public partial class DDRModel : ViewModel
    {
        #region constructor
        public DDRModel(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
            RegisterList(ref _presets);
            RegisterList(ref _transitionPresets);

            // MainSwitcherPane is taken from the first pane whenever the panes collection service
            // is notified. An empty collection leaves it unset, and TransitionSpeed and
            // IsCurrentlyOnOutput then fall back to their defaults (speed 1.0, flag only).
            Components.UI.Services.Interfaces.Services.ServiceResolver.AddServiceNotifier<Services.Interfaces.Services.ISwitcherPanesCollection>(service =>
            {
                if (service.Count < 1)
                    return;
                MainSwitcherPane = service[0];
            });
        }
        #endregion
        #region variables
        /// <summary>
        /// True when either feature setting reads "true" in any letter case, so "TRUE" for animated
        /// titles is enough on its own.
        /// </summary>
        private static readonly bool _supportsPsdConversion = FrameWork.Versions.CLR.Access.Setting("/features/psd_conversion").Equals("true", StringComparison.OrdinalIgnoreCase) || FrameWork.Versions.CLR.Access.Setting("/features/animated_titles").Equals("true", StringComparison.OrdinalIgnoreCase);
        /// <summary>
        /// string.Compare here is case-sensitive, so only the exact lower-case "true" enables the
        /// run log that LogDdr writes; "True" leaves it off, unlike the case-insensitive check
        /// above.
        /// </summary>
        private static bool EnableRunLog { get; } = string.Compare(FrameWork.Versions.CLR.Access.Setting("/features/ddr_run_log"), "true") == 0;
        /// <summary>
        /// Polls one recording file through RecordingFileInfo on a one-shot timer and pushes
        /// IsRecording and Duration to every ClipModel held by its ReferenceCounter. When the file
        /// stops recording, UpdateUI disposes the reader, which raises Done once; the Done handler
        /// set in ProcessCheckForRecording then removes the path from _infoReaders.
        /// </summary>
        private class InfoReader : IDisposable
        {
            public event EventHandler Done;
            public InfoReader(DDRModel ddr, string path)
            {
                _ddr = ddr;
                _infoReader = new Components.UI.DDR.QuickTimeStubs.RecordingFileInfo(path);
            }
            private QuickTimeStubs.RecordingFileInfo _infoReader;
            private ReferenceCounter<InfoReader> _rc;
            private System.Threading.Timer _updateTimer;
            /// <summary>
            /// Interval is the delay in milliseconds before each timer poll (10 s); MinLatancy is
            /// the minimum gap in milliseconds between two real reads in Update.
            /// </summary>
            public const int Interval = 10000;
            public const int MinLatancy = 300;
            private bool _disposed = false;
            private DDRModel _ddr;
            private DateTime _lastUpdate;
            /// <summary>
            /// Reads the recording state fresh. When the file is no longer recording, a forced
            /// UpdateUI writes the final duration to every holder and then disposes the reader, so
            /// the reader cannot be used again after this returns false.
            /// </summary>
            public bool CheckRecording()
            {
                IsRecording = _infoReader.IsRecording();
                if (!IsRecording)
                    UpdateUI(true);
                return IsRecording;
            }
            /// <summary>
            /// Throttles file reads: calls at 0 ms and 200 ms read once, a call at 350 ms reads
            /// again. _lastUpdate starts at DateTime.MinValue, so the first call always reads.
            /// </summary>
            public void Update()
            {
                if ((DateTime.Now - _lastUpdate).TotalMilliseconds < MinLatancy)
                    return;
                _lastUpdate = DateTime.Now;
                IsRecording = _infoReader.IsRecording();
                Duration = _infoReader.Duration();
            }
            /// <summary>
            /// Refreshes state, then copies the holders to an array before dispatching to the UI
            /// thread, so changes to the holder list during dispatch cannot break the loop. The
            /// playing clip is handled by UpdateRecordingPlayItemStatus, which may throttle it; any
            /// other holder gets the duration directly. An exception from one holder is swallowed
            /// so the rest are still updated.
            /// </summary>
            public void UpdateUI(bool forceUpdate)
            {
                Update();
                if (_rc != null && _rc.Holders != null)
                {
                    var holders = _rc.Holders.ToArray();
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        foreach (ClipModel holder in holders)
                        {
                            holder.IsRecording = IsRecording;
                            try
                            {
                                if (!_ddr.UpdateRecordingPlayItemStatus(holder, Duration, forceUpdate))
                                    holder.Duration = Duration;
                                if (holder == _ddr.PlayingClip)
                                    _ddr.PlayingPreset.UpdatePlaylist(holder, true);
                            }
                            catch
                            {
                            }
                        }
                    });
                }

                if (IsRecording)
                {
                    // The timer is created with period -1, so it fires once; each UpdateUI re-arms
                    // it for another Interval, which means polling continues only while the file
                    // keeps reporting that it is recording.
                    if (_updateTimer != null)
                        _updateTimer.Change(Interval, -1);
                }
                else
                {
                    // The file is no longer recording, we can close timer and recording information.
                    Dispose();
                }
            }
            public bool IsRecording { get; set; }
            public double Duration { get; set; }

            /// <summary>
            /// Each resource is nulled before it is disposed. Disposing _rc disposes its Value,
            /// which is this reader, so Dispose re-enters; the nulled fields make that second pass
            /// skip everything, and _disposed keeps Done from firing twice.
            /// </summary>
            public void Dispose()
            {
                if (_infoReader != null)
                {
                    var tmp = _infoReader;
                    _infoReader = null;
                    tmp.Dispose();
                }
                if (_rc != null)
                {
                    var tmp = _rc;
                    _rc = null;
                    tmp.Dispose();
                }
                if(_updateTimer != null)
                {
                    var tmp = _updateTimer;
                    _updateTimer = null;
                    tmp.Dispose();
                }

                if (!_disposed)
                {
                    if (Done != null)
                        Done(this, null);
                    _disposed = true;
                }
                _ddr = null;
            }

            /// <summary>
            /// Must be called once, after the reader is wrapped in its counter: it stores the
            /// counter whose holders receive updates and starts the first poll Interval
            /// milliseconds later.
            /// </summary>
            public void SetRC(ReferenceCounter<InfoReader> rc)
            {
                _rc = rc;
                _updateTimer = new System.Threading.Timer(UpdateHandler, null, Interval, -1);
            }

            private void UpdateHandler(object state)
            {
                UpdateUI(false);
            }

            public void ResetTimer()
            {
                if (_updateTimer != null)
                {
                    _updateTimer.Change(Interval, -1);
                }
            }
        }
        /// <summary>
        /// Format for the name of the Server that NLEServer creates; {0} is filled with DDRIndex,
        /// so each DDR listens on its own name.
        /// </summary>
        private static string _nle_global_response_name = "UI|preview|{0}:command";
        /// <summary>
        /// Keys are lower-cased paths: CheckForRecording lowers the path before
        /// ProcessCheckForRecording adds a reader, and RemoveRecordCheck and UpdateSelectedClip
        /// lower it before looking up.
        /// </summary>
        private Dictionary<string, ReferenceCounter<InfoReader>> _infoReaders = new Dictionary<string, ReferenceCounter<InfoReader>>();
        /// <summary>
        /// Lower-cased paths reported by the add_to_playlist_updated shortcut;
        /// AddCurrentlyRecordingItem adds them and ClearRecordingItems removes them.
        /// </summary>
        private ThreadSafeList<string> _currentlyRecordingPaths = new ThreadSafeList<string>();
        #endregion
        #region methods
        /// <summary>
        /// UpdateRecordingItemsEnabled is set before base.Init so recording durations may be
        /// written from the start. AssignCurrentPreset then binds the preset at SelectedPresetIndex
        /// (still -1 unless SetXML chose one, which gives a null CurrentPreset), and UpdateCSStates
        /// publishes the toggles before transcoder events start arriving.
        /// </summary>
        public override void Init()
        {
            UpdateRecordingItemsEnabled = true;
            base.Init();
            AssignCurrentPreset(SelectedPresetIndex);
            UpdateCSStates();
            Transcoder.Instance.IsTranscodingChanged += IsTranscodingChanged;
        }
        public event EventHandler<ClipThumbnailEventArgs> ThumbnailChanged;
        #endregion
        #region properties
        /// <summary>
        /// The setter clamps into the preset range: with 3 presets, 7 becomes 2 and -4 becomes 0.
        /// With no presets Min gives -1 and Max raises it to 0, and AssignCurrentPreset(0) then
        /// clears CurrentPreset through its own range check. Any exception from AssignCurrentPreset
        /// is swallowed after the index and notification have already changed.
        /// </summary>
        [VmBinding("SelectedPreset")]
        public int SelectedPresetIndex 
        {
            get { return _selectedPresetIndex; }
            set
            {
                // prevent index underflow
                value = Math.Max(0, Math.Min(value, Presets.Count - 1));

                if (value == _selectedPresetIndex)
                    return;

                _selectedPresetIndex = value;
                NotifyPropertyChanged("SelectedPresetIndex", true);

                // catch out of range exception
                try{
                    AssignCurrentPreset(value);
                }catch{
                }
            }
        }
        #region settable variables
        public bool PreviewingTransition { get; private set; }
        /// <summary>
        /// Pending skip count in single-clip mode, set by NLESkip and read by NLESendList;
        /// SkippingInSingleModeClip is the target clip that NLESendList finds, cleared by NLEServer
        /// once that clip reaches the playhead.
        /// </summary>
        public int? SkippingInSingleMode { get; private set; }
        public ClipModel SkippingInSingleModeClip { get; private set; }
        #endregion    
        /// <summary>
        /// True when the DDR was marked as on output, or when it is on the program row of the main switcher pane.
        /// </summary>
        public bool IsCurrentlyOnOutput
        {
            get
            {
                return _isOnOutput || (MainSwitcherPane != null && MainSwitcherPane.ColumnIndexOnProgramRow == this.ColumnIndex); 
            }
            // Only the flag is stored; setting false does not make the getter false while the
            // DDR's column is on the main pane's program row.
            set
            {
                _isOnOutput = value;
            }
        }
        /// <summary>
        /// Compares this DDR's column with the program row of the pane GetShowOnSwitcherPane picks;
        /// the on-PGM pane it also returns is ignored, and a missing pane gives false.
        /// </summary>
        public bool IsOnShowOnSwitcher
        {
            get
            {
                Services.Interfaces.Entities.ISwitcherPane optional;
                Services.Interfaces.Entities.ISwitcherPane determined = GetShowOnSwitcherPane(out optional);

                if (determined == null)
                    return false;
                return ColumnIndex == determined.ColumnIndexOnProgramRow;
            }
        }
        [VmBinding("PresetsList")]
        public ThreadSafeObservableCollection<PresetModel> Presets
        {
            get { return _presets; }
            // Replacing the collection re-runs AssignCurrentPreset so CurrentPreset points into
            // the new list rather than the old one.
            set
            {
                if (value == _presets)
                    return;
                _presets = value;
                NotifyPropertyChanged("Presets");
                AssignCurrentPreset(SelectedPresetIndex);
            }
        }
        [VmBinding("TransitionPresetsList")]
        public ThreadSafeObservableCollection<string> TransitionPresets
        {
            get { return _transitionPresets; }
            set
            {
                if (value == _transitionPresets)
                    return;
                _transitionPresets = value;
                NotifyPropertyChanged("TransitionPresets");
            }
        }
        public PresetModel CurrentPreset
        {
            get { return _currentPreset; }
            // Each change of current preset also schedules UpdatePlaylistXml, so the timecode
            // server sees the new selection.
            set
            {
                if (value == _currentPreset)
                    return;
                _currentPreset = value;
                NotifyPropertyChanged("CurrentPreset");
                UpdatePlaylistXml();
            }
        }
        public PresetModel PlayingPreset
        {
            get { return _playingPreset; }
            // A null value falls back to CurrentPreset; if that is also null and nothing was
            // playing, the setter returns. The old preset's handler is removed first, the new
            // value is stored and announced, and only then is the old preset's PlayingClip
            // cleared, so bindings already see the new preset. OnPlayingPresetChanged sends the
            // new playlist before the property handler is attached.
            set
            {
                if (value == null)
                    value = CurrentPreset;
                if (value == _playingPreset)
                    return;

                // cache the old playing preset so we can clear the clip's highlighting
                var old_pp = _playingPreset;
                if (old_pp != null)
                {
                    old_pp.PropertyChanged -= PlayingPreset_PropertyChanged;
                }
                _playingPreset = value;
                NotifyPropertyChanged("PlayingPreset");
                // check if it exists, some other viewmodel or views may have been bound to the value already
                if (old_pp != null)
                {
                    old_pp.PlayingClip = null;
                }
                // call the playing preset changed callback
                OnPlayingPresetChanged();
                UpdateCSStates();
                
                if (value != null)
                {
                    value.PropertyChanged += PlayingPreset_PropertyChanged;
                }
            }
        }
        public bool HasPlayback
        {
            get
            {
                return _hasPlayback;
            }
            set
            {
                if (value == _hasPlayback)
                    return;
                _hasPlayback = value;
                NotifyPropertyChanged("HasPlayback");
            }
        }
        /// <summary>
        /// Only presets ever get this handler (attached in the PlayingPreset setter), so the cast
        /// holds; turning auto play off on the playing preset clears IsAutoPlaying.
        /// </summary>
        private void PlayingPreset_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AutoPlayEnabled" && !(sender as PresetModel).AutoPlayEnabled)
            {
                IsAutoPlaying = false;
            }
        }
        /// <summary>
        /// Gets boost value in Db
        /// </summary>
        public double BoostNonNativeClipsDb
        {
            get
            {
                // Returns 0 dB when the live service is not registered; AddFile converts this
                // value to a ratio for new clips without a recorded level.
                var svc = Components.UI.Services.Interfaces.Services.ServiceResolver.ResolveService<Services.Interfaces.Services.ITCHDLiveService>(); if (svc != null)
                    return svc.BoostNonNativeClipsDb;
                return 0;
            }
        }
        public bool IsPerformingExtendedPlay
        {
            get { return _IsPerformingExtendedPlay; }
            set { _IsPerformingExtendedPlay = value; }
        }

        public Services.Interfaces.Entities.ISwitcherPane MainSwitcherPane
        {
            get; 
            private set;
        }

        public double TransitionSpeed
        {
            get
            {
                // Without a main pane the speed defaults to 1.0, which ShowONTransitionSpeed and
                // the Show ON checks use.
                if (MainSwitcherPane == null)
                    return 1.0;
                return MainSwitcherPane.BackgroundTransitionSpeed;
            }
        }

        public double ShowONTransitionSpeed
        {
            get
            {
                // Returns 1.0 with no playing preset and 0.0 for a SHOW_ON out type. Otherwise the
                // speed comes from the main pane for switcher index 0 or from the Show ON pane,
                // and drops to 0.0 when the clip is too short for twice the transition at playback
                // speed: speed 1.0, preset speed 100, clip speed 50 gives 1.0 * 2 * 1.0 * 0.5 =
                // 1.0 s, so a 0.8 s clip returns 0.0.
                var preset = PlayingPreset;
                if (preset == null)
                    return 1.0;
                if (preset.AutoPlayOutTransitionType == preset_type.Types.autoplay_transition_type_enum.SHOW_ON)
                    return 0.0;

                double speed = 0.0;
                if (preset.AutoPlaySwitcherIndex == 0)
                {
                    speed = TransitionSpeed;
                }
                else
                {
                    Services.Interfaces.Entities.ISwitcherPane optional;
                    var determined = GetShowOnSwitcherPane(out optional);
                    if (determined == null)
                        return 1.0;
                    speed = determined.BackgroundTransitionSpeed;
                }

                var playingClip = PlayingClip;
                if (playingClip != null && playingClip.CalculatedDuration < (speed * 2 * (preset.Speed / 100.0) * (playingClip.Speed / 100.0)))
                    return 0.0;

                return speed;
            }
        }
        
        #endregion
        #region playlist editor
        /// <summary>
        /// Resumes the clip already at the playhead; nothing happens when no preset or clip is
        /// playing.
        /// </summary>
        public void Play()
        {
            if (PlayingPreset == null || PlayingPreset.PlayingClip == null)
                return;
            Play(PlayingPreset.PlayingClip, false);
        }
        /// <summary>
        /// pause: true queues the clip paused, false plays it, and null keeps the current play
        /// state. ignoreIfPlaying skips the call while any clip is running. shouldResetCrop and
        /// autoplayOnly are the callers' asks (keep the crop; a cue for auto-play): the player here
        /// has neither, and the clip is played as above.
        /// </summary>
        public void Play(ClipModel clip, bool? pause = null, bool ignoreIfPlaying = false, bool shouldResetCrop = true, bool autoplayOnly = false)
        {
            // pause true gives _playPressed false, pause false gives true, and null copies the
            // current IsPlaying, so _playPressed decides whether the clip ends up running or only
            // queued at its clip-in.
            var preset = PlayingPreset;
            _playPressed = pause.HasValue ? !pause.Value : IsPlaying;
            if (clip != null && !clip.IsBoundTransition) // a regular clip
            {
                if (!clip.IsValid || clip.IsTransition)
                    return;

                // Regular clips must belong to the playing preset, so callers switch PlayingPreset
                // first, as AssignCurrentPreset does before it calls Play.
                if (clip.Preset != PlayingPreset)
                    return;

                // With ignoreIfPlaying, a running clip (PlayingClip present and not paused) makes
                // the call do nothing.
                if (ignoreIfPlaying && PlayingClip != null && !PlayingClip.IsPaused)
                    return;

                // if we're asking to play the same clip
                if (preset.PlayingClip == clip)
                {
                    if (_playPressed)
                    {
                        // forceSeek is passed to NLEResume as its loop argument, so looping is
                        // requested only while Show ON is not active. Without it, a playhead at or
                        // past the clip end (ClipOut 0 means Duration) is first reset: ClipOut 0,
                        // Duration 12, CurrentTime 12 seeks back to ClipIn before resuming.
                        bool forceSeek = !AutoPlayInActivated && preset.LoopEnabled;
                        if (!forceSeek)
                        {
                            // sanity: force seek, if playhead is out of the clip
                            if (clip.Preset.CurrentTime >= (clip.ClipOut == 0 ? clip.Duration : clip.ClipOut))
                                NLESeek(clip, true);
                        }
                        NLEResume(preset.Speed, forceSeek);
                    }
                    return;
                }
            }

            // cancel up-next transition
            IsAutoPlaying = false;
            // Starting another clip cancels Show ON; when it was active, the AutoPlayInActivated
            // setter restores the saved switcher transition, pauses the player and re-sends the
            // playlist. In HLC mode the running clip is paused only when pause is explicitly true.
            AutoPlayInActivated = false;

            // cancel current playback
            if (IsPlaying && (!IsHlcPlayback || pause == true))
                NLEPause();

            // is the clip before the selected a transition?
            ClipModel secondHalf = null;
            if (preset != null && preset.Clips != null)
            {
                var idx = preset.Clips.IndexOf(clip);
                // A bound transition with a clip before it is played by running that earlier clip
                // into the transition. Example: SafeClipOut 20 and a 2 s transition seek to 20 - 1
                // - 1 = 18, one second before the halfway point of the transition.
                if (clip != null && idx > 0 && idx - 1 < preset.Clips.Count && clip.IsBoundTransition)
                {
                    // Play a transition, 
                    // - Play the previous clip from clipout - transition / 2
                    // - End the current play when playhead reaches clipout
                    secondHalf = clip;
                    // From here clip is the clip before the transition, and secondHalf keeps the
                    // transition so the seek below starts in the tail. In single-clip mode
                    // NLESendList is sent for that clip before seeking, so the player has the
                    // right one-clip list.
                    clip = preset.Clips[idx - 1];
                }
            }

            if (clip != null)
            {

                if (clip.Preset.SingleClipEnabled)
                {
                    NLESendList(preset, clip);
                }

                // start playing
                if (secondHalf != null)
                    NLESeek(clip, clip.SafeClipOut - (secondHalf.TransitionCalculatedDuration / 2) - 1, true);
                else
                    NLESeek(clip, true);

                // if we're in "play" mode, continue playing, otherwise only queued the item at playhead
                if (_playPressed)
                    NLEResume(preset.Speed, preset.LoopEnabled);
            }
        }
        /// <summary>
        /// Jumps current previewing clip using timecode
        /// <param name="seconds">seconds to jump the playhead</param>
        /// <param name="noclipped">true to make the playhead at clip out point when playhead exceeds clipout due to jump value, otherwise the playhead is at start point of next clip.</param>
        /// </summary>
        public void Jump(double seconds, bool noclipped = false)
        {
            // A backward no-clip jump is clamped to the clip start: CurrentTime 3 with -5 becomes
            // -3, and at CurrentTime 0 nothing is sent. Forward jumps and clipped jumps go
            // straight to NLEJump.
            if (noclipped && PlayingPreset != null && seconds < 0.0)
            {
                if (PlayingPreset.CurrentTime + seconds < 0.0)
                {
                    if(PlayingPreset.CurrentTime > 0.0)
                        seconds = -PlayingPreset.CurrentTime;
                    else
                        return;
                }
            }
            NLEJump(seconds, noclipped);
        }
        /// <summary>
        /// Shuttle current previewing clip using timecode, this acts like playing the clip if you set normal speed, negative values plays the video backward.
        /// </summary>
        public void Shuttle(double speed)
        {
            if (PlayingPreset == null || PlayingPreset.PlayingClip == null)
                return;
            // A nonzero speed resumes at that rate (NLEResume truncates it to whole percent, so
            // 100 is normal speed and negative plays backward). Speed 0 returns to the preset
            // speed if play was pressed, otherwise it pauses.
            if (speed != 0)
            {
                NLEResume(speed, PlayingPreset.LoopEnabled);
            }
            else if (_playPressed)
            {
                NLEResume(PlayingPreset.Speed, PlayingPreset.LoopEnabled);
            }
            else
            {
                NLEPause();
            }
        }
        public void Pause()
        {
            _playPressed = false;
            // cancel continuous playback
            IsPerformingExtendedPlay = false;
            NLEPause();
        }
        /// <summary>prefer_realtime: the caller's ask for a quick seek; the player's seek has one speed.</summary>
        public void Seek(PresetModel preset, double time, bool mute = false, bool prefer_realtime = false)
        {
            // Only the playing preset's playing clip can be sought; prefer_realtime is ignored,
            // and extended play is cancelled so the auto-play logic in NLEServer treats the next
            // stop as final.
            if (preset != PlayingPreset || preset == null || preset.PlayingClip == null)
                return;

            IsPerformingExtendedPlay = false;
            NLESeek(preset.PlayingClip, time, mute);
        }
        /// <summary>
        /// Makes the clip jump forward or backward.
        /// </summary>
        /// note: Do not use this to seek, use Seek method instead.
        /// <param name="seed">times to jump between clips, positive value jumps forward, negative values jumps backward.</param>
        public bool Skip(int seed)
        {
            if (PlayingPreset == null || PlayingClip == null)
                return false;

            // Step is +1 or -1 by the sign of seed. Walking that way, bound transitions are passed
            // over and only valid clips are counted, until the counted clip's DisplayIndex equals
            // the target or the list ends. Example: playing A (display 0), seed 2, list A, T, B
            // (display 1), C invalid, D (display 2): T skipped, B counts 1, C not counted, D
            // counts 2 and matches, so NLESkip(2).
            int clipIndex = PlayingPreset.Clips.IndexOf(PlayingClip);
            int displayIndex = PlayingClip.DisplayIndex + seed;
            int step = Math.Abs(seed) / seed;
            int count = 0;
            do
            {
                clipIndex += step;
                if (clipIndex < 0 || clipIndex >= PlayingPreset.Clips.Count)
                    break;
                if (PlayingPreset.Clips[clipIndex].IsBoundTransition)
                    continue;
                if (PlayingPreset.Clips[clipIndex].IsValid)
                {
                    count++;
                    if (PlayingPreset.Clips[clipIndex].DisplayIndex == displayIndex)
                        break;
                }
            } while (true);
            // No valid clip in that direction gives false, and DoTransport then falls back to its
            // own index stepping.
            if (count <= 0)
                return false;

            NLESkip(count * step);
            return true;
        }

        public void UpdatePlaylist(PresetModel preset, IEnumerable<ClipModel> clips)
        {
            if (preset != PlayingPreset || preset == null)
                return;

            // Re-sends the playing preset's list; the clips argument plays no part, so in
            // single-clip mode NLESendList falls back to the preset's SelectedClip.
            NLESendList(preset);
        }

        /// <summary>
        /// Text changed, so, update the playlist for currently playing preset.
        /// </summary>
        public void UpdatePlaylist(PresetModel preset)
        {
            if (preset != PlayingPreset || preset == null)
                return;

            // The preset's requested clip is preferred so that, in single-clip mode, a clip just
            // asked for stays in the list even before the playhead reports it.
            NLESendList(preset, preset.RequestedPlayingClip ?? preset.PlayingClip);
        }

        /// <summary>
        /// Preview the previous clip with transition.
        /// </summary>
        /// <param name="item">out going transition, or, left half of transition</param>
        public void PreviewTransition(ClipModel item)
        {
            // Only bound transitions with a clip before them (index 1 or more in CurrentPreset)
            // can be previewed.
            if (item == null || !item.IsBoundTransition)
                return;

            var index = CurrentPreset.Clips.IndexOf(item);
            if (index < 1)
                return;
            // is there a next clip?
            bool isLast = false;
            // isLast becomes true when a valid non-transition clip follows the transition; if none
            // follows, the earlier clip is simply played.
            for (int i = index + 1; i < CurrentPreset.Clips.Count; i++)
            {
                if (CurrentPreset.Clips[i].IsValid && !CurrentPreset.Clips[i].IsTransition)
                {
                    isLast = true;
                    break;
                }
            }
            if (!isLast)
            {
                Play(CurrentPreset.Clips[index - 1], false);
                return;
            }

            // cancel current playback
            NLEPause();

            var previous = CurrentPreset.Clips[index - 1];
            // In single or loop mode preview mode is entered: NLESendList then takes its preview
            // branch and sends a two-segment list around the transition before the seek to the
            // earlier clip's ClipIn. Otherwise the normal list stays and the seek goes to the
            // tail, half the transition plus one second before SafeClipOut.
            if (CurrentPreset.SingleClipEnabled || CurrentPreset.LoopEnabled)
            {
                PreviewingTransition = true;

                NLESendList(item.Preset, item);

                NLESeek(previous, true);
            }
            else
            {
                NLESeek(previous, previous.SafeClipOut - (item.TransitionCalculatedDuration / 2) - 1, true);
            }

            // Resumes at 100, normal speed, regardless of the preset speed; the loop flag is
            // dropped by NLEResume while PreviewingTransition is set.
            NLEResume(100, CurrentPreset.LoopEnabled);
        }

        /// <summary>
        /// detaches the previewing mode
        /// </summary>
        public void EndPreviewTransition()
        {
            // Pausing first keeps the preview list from playing on; the full list is then re-sent
            // and the playing or selected clip is queued paused at its clip-in.
            NLEPause();

            PreviewingTransition = false;

            if (PlayingPreset == null)
                PlayingPreset = CurrentPreset;
            UpdatePlaylist(PlayingPreset);
            Play(PlayingPreset.PlayingClip ?? PlayingPreset.SelectedClip, true);
        }
        /// <summary>
        /// You should use this when preset settings changes (such as speed, loop options)
        /// </summary>
        public void UpdatePlaylistSettings(PresetModel preset)
        {
            if (preset != PlayingPreset)
                return;
            // Re-sends resume so new speed or loop settings reach the player; speed 0, which sends
            // a pause message, is used when nothing plays or the clip is paused, so a settings
            // change never starts playback.
            NLEResume(preset.PlayingClip == null || preset.PlayingClip.IsPaused ? 0 : preset.Speed, preset.LoopEnabled);
        }
        public string Name { get; set; }
        public string ShortcutPrefix
        {
            get
            {
                return _shortcutPrefix;
            }
            set
            {
                // Equal values do nothing. AttachShortcuts stores the prefix and attaches another
                // set of handlers under the new names, then the data link is pushed, which
                // InitializeDataLink does only until one push has succeeded.
                if (_shortcutPrefix == value)
                    return;

                AttachShortcuts(value);

                if (_nle_server != null)
                    _nle_server.InitializeDataLink();
            }
        }
        public ClipModel AddFile(PresetModel preset, string path, int? index, bool convertPath, bool ignoreLoadThumbnail = false, bool load = false, bool retain_selection = false)
        {
            // Empty paths add nothing. The file is inserted at index when 0 <= index < count and
            // appended otherwise (null, negative or too large), as a transition or a clip
            // depending on ClipModel.IsFileTransition.
            if (String.IsNullOrEmpty(path))
                return null;
            bool isTransition = !string.IsNullOrEmpty(path) && ClipModel.IsFileTransition(path);

            ClipModel clip = null;
            if (load && ClipsAddStarted != null)
                ClipsAddStarted(this, new ClipsAddStartEventArgs { CacheSelection = retain_selection });

            if (index.HasValue && index >= 0 && index < preset.Clips.Count)
            {
                if (isTransition)
                    clip = preset.InsertDefaultTransition(index.Value, preset.Clips);
                else
                    clip = preset.InsertDefaultClip(index.Value, preset.Clips);
                if (clip == null)
                    return null;
            }
            else
            {
                if (isTransition)
                    clip = preset.AddDefaultTransition(preset.Clips);
                else
                    clip = preset.AddDefaultClip(preset.Clips);
                if (clip == null)
                    return null;
            }

            if (clip == null)
                return null;

            // ignoreLoadThumbnail makes OnThumbnailChanged skip the clip; AddToPlaylistHandler
            // passes the recording flag here so recording clips get deferred thumbnails instead.
            clip.IgnoreThumbnailOnLoad = ignoreLoadThumbnail;
            if (!String.IsNullOrEmpty(path))
                clip.Alias = ExtensionMethods.GetFileNameWithoutExtension(path);

            // With convertPath the stored path goes through ConvertPath for the preset; the alias
            // was already taken from the original file name.
            clip.Path = convertPath ? ConvertPath(preset, path, null) : path;
            // update audio
            if (!clip.RecordedAudioLevel.HasValue && !isTransition)
            {
                // Clips with no recorded level and that are not transitions start at the live
                // service boost, converted from dB to a ratio; with no service that is 0 dB.
                clip.AudioLevel = AudioUtilities.DBToRatio(BoostNonNativeClipsDb);
            }

            if (!retain_selection)
                clip.SelectOnAdd = true;
            // The clip is returned at once; with load, its info is loaded first and then, on the
            // UI thread, display indices are rebuilt, the clip is selected and ClipsAdded is
            // raised for the current preset.
            if (load)
            {
                // trigger loading failsafe thumbnail
                preset.LoadClipsInfo(new[] { clip }, (IEnumerable<ClipModel> c) =>
                {
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        preset.UpdateDisplayIndices();
                        preset.SelectedClip = clip;
                        clip.NotifyAllProperties();

                        if (preset == CurrentPreset)
                        {
                            if (ClipsAdded != null)
                            {
                                ClipsAdded(this, new ClipsAddedEventArgs { Clips = new[] { clip }, RetrieveSelection = retain_selection });
                            }
                        }
                    });
                });
            }
            return clip;
        }
        /// <summary>
        /// Sets the current frame as thumbnail for selected clip.
        /// </summary>
        public void SetThumbnailToClip()
        {
            // A frame is grabbed only when the selected clip of the current preset is the one
            // playing, so the thumbnail matches what is on the playhead.
            if (PlayingPreset == null || PlayingPreset.PlayingClip == null 
                || CurrentPreset == null || CurrentPreset != PlayingPreset || CurrentPreset.SelectedClip != PlayingPreset.PlayingClip)
                return;

            // User DDR columns ordered by ColumnIndex; the DDRIndex-th entry is taken as this
            // DDR's column, so a DDR with no such entry takes no snapshot.
            Column[] columnList = ColumnList.GetColumnList().Where(col => col.IsUserDdr).OrderBy(x => x.ColumnIndex).ToArray();

            if (columnList == null || columnList.Length <= DDRIndex)
                return;

            var column = columnList[DDRIndex];
            if (column == null)
                return;

            // not take snapshot on reload
            if (column.DdrActiveSource == Column.ActiveSource.LiveSource)
                return;

            // set
            var itemPath = PlayingPreset.PlayingClip.Path;
            // Snapshots land in the session's presets\<Name>\thumbnails folder under a fresh GUID
            // name, so two grabs never collide.
            var thumbnailsFolder = System.IO.Path.Combine(Config.SessionHandler.GetSessionHandler().GetDirectory(), String.Format("presets\\{0}\\thumbnails", Name));
            if (!System.IO.Directory.Exists(thumbnailsFolder))
                System.IO.Directory.CreateDirectory(thumbnailsFolder);
            string path = System.IO.Path.Combine(thumbnailsFolder, String.Format("{0}.jpg", Guid.NewGuid()));

            if (column.SwitcherInputNumber.HasValue)
            {
                // The snapshot is taken from the column's switcher input; a column without an
                // input number gets no snapshot.
                VideoControls.TeeManager.SingletonInstance.TakeSnapshot(Framework.UI.Video.Switcher.Thumbnail.Thumbnail.VideoSourceType.vstSwitcherConverter, column.SwitcherInputNumber.Value, path, null, 200, skipDuplicate: false, callDirectlyIfShot: true, cb: (path_, warning, error, data) =>
                {
                    if (!string.IsNullOrEmpty(error))
                        return;

                    if (!string.IsNullOrEmpty(itemPath) && System.IO.File.Exists(itemPath))
                    {
                        try
                        {
                            // On NTFS the JPEG bytes go into a named stream on the clip file;
                            // elsewhere into a side file with ".Thumbnail" appended. Write
                            // failures are swallowed so the thumbnail is still applied below.
                            if (IoPathUtilities.DriveIsNTFS(itemPath, true))
                            {
                                using (System.IO.FileStream fs = API.NativeMethods.CreateFileStream(itemPath + ":WELLEDEX_Thumbnail", System.IO.FileAccess.Write, System.IO.FileMode.Create, System.IO.FileShare.Read))
                                {
                                    var bytes = System.IO.File.ReadAllBytes(path_);
                                    fs.Write(bytes, 0, bytes.Length);
                                }
                            }
                            else
                            {
                                // write a side file next to the clip
                                using (System.IO.FileStream fs = API.NativeMethods.CreateFileStream(itemPath + ".Thumbnail", System.IO.FileAccess.Write, System.IO.FileMode.Create, System.IO.FileShare.Read))
                                {
                                    var bytes = System.IO.File.ReadAllBytes(path_);
                                    fs.Write(bytes, 0, bytes.Length);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    if (ExtensionMethods.IsFilePathValid(path_) && System.IO.File.Exists(path_))
                    {
                        // The thumbnail is applied to whichever clip is playing when the UI thread
                        // runs this, and the temporary JPEG is then deleted.
                        NetUtilities.InvokeIfNecessary(() =>
                        {
                            try
                            {
                                PlayingPreset.PlayingClip.SetThumbnail(path_, true);
                                System.IO.File.Delete(path_);
                            }
                            catch
                            {
                            }
                        });
                    }
                });
            }
        }

        
        #endregion

        #region Hardware Hook
        protected override void ProcessShortcutsPrefixChanged(string newValue, string oldValue)
        {
            base.ProcessShortcutsPrefixChanged(newValue, oldValue);

            // The timecode update carries ShortcutsPrefix as DdrName, so after a prefix change one
            // update is sent under the new name.
            if (_nle_server != null)
                _nle_server.SendTimecodeUpdate(0.0);
        }
        #endregion
        #region properties
        public bool IsPlaying
        {
            get
            {
                // Derived from IsPaused, which NLEServer sets from speed_num in each
                // heads_up_display message, so it follows the player's reports rather than the
                // last command sent.
                return PlayingPreset != null && PlayingPreset.PlayingClip != null && !PlayingPreset.PlayingClip.IsPaused;
            }
        }
        public ClipModel PlayingClip
        {
            get
            {
                if (PlayingPreset == null)
                    return null;
                return PlayingPreset.PlayingClip;
            }
        }
        /// <summary>
        /// The currently playing clip on NLE server is updated when it evaluated from play head position, There is a delay because transition between two clips are possibly not complete.
        /// However, on macro scripts, WaitState macro should be able to wait for the correct clip being in play and turn things red that was invoked, by the time the transition is completed, red-necessary buttons are available.
        /// This enables rapid playback because two cut to channel does not have to wait the transition completion, they are turned red when the proper time of time arrive.
        /// </summary>
        public ClipModel RequestedPlayingClip
        {
            get 
            {
                // This lock, CanUseShowOn and ToggleAutoPlay all lock the model itself; the pair
                // of clip and time is read and written together so CanUseShowOn sees a consistent
                // request.
                lock (this)
                {
                    return _RequestedPlayingClip;
                }
            }
            internal set
            {
                // Distinct from the preset's RequestedPlayingClip: NLESeek sets this one, and
                // CanUseShowOn compares it with PlayingClip.
                if (_RequestedPlayingClip == value)
                    return;
                lock (this)
                {
                    _RequestedPlayingClip = value;
                    _RequestedPlayingClipTime = DateTime.Now;
                }
            }
        }
        /// <summary>
        /// Time when RequestedPlayingClip was set.
        /// </summary>
        public DateTime RequestedPlayingClipTime
        {
            get
            {
                lock (this)
                {
                    return _RequestedPlayingClipTime;
                }
            }
        }
        #endregion

        /// <summary>
        /// This methods allows to refresh the recording clip duration. (no UI update)
        /// </summary>
        public void ResetRecordUpdateTimer()
        {
            // Restarting this clock makes UpdateRecordingPlayItemStatus hold back duration writes
            // to the playing clip for 10 s, and the playing clip's reader, if any, is re-armed for
            // a full Interval.
            _recordingFileLastUpdatedTime = DateTime.Now;
            if (PlayingClip != null)
            {
                var path = PlayingClip.Path;
                if (_infoReaders.ContainsKey(path))
                {
                    _infoReaders[path].Value.ResetTimer();
                }
            }
        }
        /// <summary>
        /// Flag for updating recording items's duration. Stop update when user is seeking in the playlist (this is for performance enhancement)
        /// </summary>
        public bool UpdateRecordingItemsEnabled { get; set; }

        #region Auto Play
        public bool IsAutoPlaying { get; internal set; }
        public bool AutoPlayInActivated
        {
            get
            {
                return _autoPlayInActivated;
            }
            internal set
            {
                if (_autoPlayInActivated == value)
                    return;
                // Turning Show ON off restores the background transition saved by AutoPlayIn on
                // the Show ON pane and unhooks the T-bar handler, then pauses and re-sends the
                // normal list, because AutoPlayIn may have sent a forced single-clip list. This
                // path reads PlayingPreset, so one must be set.
                if (!value)
                {
                    // restore the current transition
                    if (_currentBackgroundTransitionIndex.HasValue)
                    {
                        var index = _currentBackgroundTransitionIndex.Value;
                        _currentBackgroundTransitionIndex = null;
                        Services.Interfaces.Entities.ISwitcherPane optional;
                        var determined = GetShowOnSwitcherPane(out optional);
                        if (determined != null)
                        {
                            determined.SetAutoPlayTransition(index);
                            determined.PropertyChanged -= switcherPane_PropertyChanged;
                        }
                    }
                    NLEPause();
                    // rollback 
                    if (!PlayingPreset.SingleClipEnabled) // we don't need to send playlist in single mode.
                        UpdatePlaylist(PlayingPreset);
                }
                _autoPlayInActivated = value;
                NotifyPropertyChanged("AutoPlayInActivated");

                // The "_show_on_switcher" shortcut state follows the flag on every change, on or
                // off.
                Shortcuts.Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_show_on_switcher", value);
            }
        }
        public bool AutoPlayOutActivated
        {
            get
            {
                return _autoPlayOutActivated;
            }
            internal set
            {
                if (_autoPlayOutActivated == value)
                    return;
                // Clearing the out flag also clears IsAutoPlaying and AutoPlayInActivated, so the
                // in-flag rollback runs before the out flag itself changes.
                if (!value)
                {
                    IsAutoPlaying = false;
                    AutoPlayInActivated = false;
                }
                _autoPlayOutActivated = value;
                NotifyPropertyChanged("AutoPlayInActivated");
            }
        }
        #endregion
        public bool SkipTransitionEnabled { get; set; }
        #region show ON methods
        /// <summary>
        /// Updates the time CanUseShowOn uses to prevent Show ON right after a change.
        /// </summary>
        internal void UpdateCanUseShowOn()
        {
            // Stamps the time CanUseShowOn measures its 100 ms hold from, then notifies bindings.
            lock (this)
            {
                _canUseShowOn = DateTime.Now;
            }

            NotifyPropertyChanged("CanUseShowOn");
        }
        internal bool CanUseShowOn
        {
            get
            {
                // False for 100 ms after UpdateCanUseShowOn. After that it is true when no clip is
                // requested, the request is 4 s old or more, or the requested clip is already
                // PlayingClip. Example: a seek at t to clip B gives false until the player reports
                // B or t + 4 s passes.
                lock (this)
                {
                    // give a small delay after the last update
                    if ((DateTime.Now - _canUseShowOn).TotalMilliseconds < 100)
                        return false;

                    // a clip requested within the last 4 sec must have reached the playhead
                    if (RequestedPlayingClip == null || (DateTime.Now - RequestedPlayingClipTime).TotalSeconds >= 4 || RequestedPlayingClip == PlayingClip)
                        return true;
                    return false;
                }
            }
        }
        #endregion

        #region attach to shortcuts
        public ShortcutType ContentTypes
        {
            get { return _contentTypes; }
            set
            {
                // Every set, even to the same value, reloads the current preset's clip info so
                // clips are re-read for the new types.
                _contentTypes = value;
                if (CurrentPreset != null)
                    CurrentPreset.LoadClipsInfo();
                NotifyPropertyChanged("ContentTypes");
                NotifyPropertyChanged("IsStillPlayer");
            }
        }

        public bool IsStillPlayer
        {
            // True only when the types are exactly Directory: "stills" alone qualifies, while
            // "clips,stills" gives Clips|Directory and false.
            get { return ContentTypes == ShortcutType.Directory; }
        }

        public DDR MainDDR { get; internal set; }

        public IDdrTimecodeServer TimecodeServer
        {
            get
            {
                // Resolved lazily and cached once found; a missing service or a server of another
                // type returns null and is tried again on the next read.
                if (_timecodeServer == null)
                {
                    var svc = Components.UI.Services.Interfaces.Services.ServiceResolver.ResolveService<Components.UI.Services.Interfaces.Services.ITCHDLiveService>();
                    if (svc == null)
                        return null;
                    _timecodeServer = svc.TimecodeServer as IDdrTimecodeServer;
                }
                return _timecodeServer;
            }
        }

        public AllDDRsModel AllDDRs
        {
            get
            {
                return this.Parent as AllDDRsModel;
            }
        }

        ThreadSafeObservableCollection<PresetModel> _presets = new ThreadSafeObservableCollection<PresetModel>();
        ThreadSafeObservableCollection<string> _transitionPresets = new ThreadSafeObservableCollection<string>();
        PresetModel _currentPreset;
        PresetModel _playingPreset;
        TitleEditor _titleEditor;

        private bool _isOnOutput = false;
        private bool _IsPerformingExtendedPlay = false;

        // Won't be changed immediately after the shortcuts was invoked, because, the clip added time duration of transition was also calculated.
        private ClipModel _RequestedPlayingClip = null;
        private DateTime _RequestedPlayingClipTime = DateTime.Now;
        private DateTime _canUseShowOn;

        #region NLE
        /// <summary>
        /// Shares one disposable among several holders: Remove disposes everything when the last
        /// holder leaves, and the implicit conversions let an InfoReader and its counter stand in
        /// for each other.
        /// </summary>
        private class ReferenceCounter<T> : IDisposable where T : class,IDisposable
        {
            public T Value { get; set; }
            public static implicit operator T(ReferenceCounter<T> refrence)
            {
                if (refrence == null)
                    return default(T);
                return refrence.Value;
            }
            /// <summary>
            /// Each conversion builds a new counter with no holders, so callers convert once and
            /// keep that counter, as ProcessCheckForRecording does.
            /// </summary>
            public static implicit operator ReferenceCounter<T>(T value)
            {
                if (value == null)
                    return null;
                return new ReferenceCounter<T>() { Value = value };
            }
            public void Add(object holder)
            {
                _holders.Add(holder);
            }
            public void Remove(object holder)
            {
                if (_holders.Contains(holder))
                    _holders.Remove(holder);
                // Removing the last holder disposes the counter and its Value. For an InfoReader
                // that raises Done, whose handler removes the path from _infoReaders.
                if (_holders.Count < 1)
                    Dispose();
            }
            public object[] Holders { get { return _holders.ToArray(); } }
            private ThreadSafeList<object> _holders = new ThreadSafeList<object>();
            /// <summary>
            /// Holders are cleared and Value disposed once; both are nulled first, so the
            /// InfoReader's own call back into this Dispose finds nothing left to do.
            /// </summary>
            public void Dispose()
            {
                if (_holders != null)
                {
                    var holders = _holders;
                    _holders = null;
                    holders.Clear();
                }
                if(Value != null)
                {
                    var value = Value;
                    Value = default(T);
                    value.Dispose();
                }
            }
        }
        /// <summary>
        /// Receives the player's heads_up_display messages for this DDR and turns them into model
        /// state. With nle_server true it listens through a Server; in HLC mode HlcUpdateNLE calls
        /// ProcessXml directly.
        /// </summary>
        private class NLEServer : FrameWork.Communication3.CLR.CommunicationsServerInterface
        {
            private FrameWork.Communication3.CLR.Server m_server;
            /// <summary>
            /// Starts at -1 so the first file_id seen differs from it and releases waiting
            /// head-change events.
            /// </summary>
            private int _lastPlayheadId = -1;
            private DDRModel _model;
            private ClipModel _lastPlayingClip;
            private System.DateTime _startTimeLog;
            /// <summary>
            /// _startEventFired and _endEventClip track macro on/off events across messages;
            /// _skipEndMacroTriggerClipId marks a clip whose end must not fire after a seek or
            /// skip.
            /// </summary>
            private bool _startEventFired;
            private ClipModel _endEventClip;
            private int? _skipEndMacroTriggerClipId;
            private bool _playing;
            private System.Threading.Timer _updateTitleTimer;
            private bool _dataLinkInitialized;
            private object _titleTimerLock = 1;
            public NLEServer(DDRModel model, bool nle_server)
            {
                _model = model;

                if (nle_server)
                {
                    // The Server name embeds DDRIndex, so each DDR model has its own listener.
                    m_server = new FrameWork.Communication3.CLR.Server(string.Format(_nle_global_response_name, model.DDRIndex), this);
                }
            }

            public override void ProcessXml(FrameWork.Communication3.CLR.Xml p_msg)
            {
                var xml = System.Xml.Linq.XElement.Parse(p_msg.GetDataString());
                ProcessXml(xml);
            }
            public void ProcessXml(System.Xml.Linq.XElement xml)
            {
                // inside the background thread, we can change the thread's culture and will not affect the overall application state.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US", false);
                if (xml.Name == "heads_up_display")
                {
                    // Messages without file_tc are ignored; the rest are handled asynchronously on
                    // the UI thread with the parsed element captured.
                    if (xml.Attribute("file_tc") != null)
                    {
                        NetUtilities.BeginInvokeIfNecessary(() =>
                        {
                            var playingPreset = _model.PlayingPreset;
                            if (playingPreset == null)
                                return;
                            ClipModel playingClip = null;
                            var oldPlaying = _lastPlayingClip;
                            bool oldPaused = true;
                            AutoResetEvent[] events;
                            // Registered head events are taken and cleared on every message, and
                            // they are set only when file_id differs from the last one seen, so
                            // waiters from AddHeadChangeEvent are released by a clip change.
                            lock (_model.m_headEventLock)
                            {
                                events = _model.m_headEvents.ToArray();
                                _model.m_headEvents.Clear();
                            }
                            if (xml.Attribute("file_id") != null)
                            {
                                int fileId = (int)xml.Attribute("file_id");
                                if (_lastPlayheadId != fileId)
                                {
                                    foreach (var ev in events)
                                        ev.Set();
                                }
                                _lastPlayheadId = fileId;
                                // 99999999 is the segment id this class sends for black and the id
                                // HlcUpdateNLE reports with no clip; for it and 99999998 the
                                // preset's PlayingClip is left as is while the local playingClip
                                // stays null.
                                if (fileId != 99999999 && fileId != 99999998)
                                {
                                    playingClip = playingPreset.PlayingClip;
                                    // The current clip is reused when its Id matches; otherwise it
                                    // is looked up by Id, and an unknown Id sets PlayingClip to
                                    // null.
                                    if (playingClip == null || playingClip.Id != fileId)
                                        playingClip = playingPreset.Clips.FirstOrDefault(clip => clip.Id == fileId);
                                    playingPreset.PlayingClip = playingClip;
                                    if (playingClip != null)
                                    {
                                        oldPaused = playingClip.IsPaused;
                                        // A missing speed_num or a value of 0 marks the clip
                                        // paused; oldPaused keeps the earlier flag to detect
                                        // run-to-stop and stop-to-run edges below.
                                        playingClip.IsPaused = xml.Attribute("speed_num") == null || FixedConvert.ToDouble(xml.Attribute("speed_num").Value) == 0;
                                    }
                                }
                            }

                            // Compared with _lastPlayingClip, the clip from the previous message,
                            // not with the preset's PlayingClip, which was just updated above.
                            if (oldPlaying != playingClip)
                            {
                                _model.IsAutoPlaying = false;

                                if (oldPlaying != null)
                                {
                                    // The old clip is reset to paused and not playing. Its end
                                    // macro fires when it was running and the previous playhead
                                    // was within 0.2 s of its out point: SafeClipOut 10.0 and
                                    // CurrentTime 9.85 fires; CurrentTime still holds the last
                                    // message's time because it is updated only further down.
                                    var old_paused = oldPlaying.IsPaused;
                                    oldPlaying.IsPlaying = false;
                                    oldPlaying.IsPaused = true;

                                    // trigger clip end macro when the playhead was passing the clipout
                                    if (!old_paused && playingPreset.CurrentTime > oldPlaying.SafeClipOut - 0.2f)
                                    {
                                        FireMacroEvent(oldPlaying, true);
                                        _startEventFired = false;
                                        _endEventClip = null;
                                    }
                                }

                                // A clip the preset asked for has now reached the playhead, so the
                                // request is cleared.
                                if (playingPreset != null && playingPreset.RequestedPlayingClip == playingClip)
                                    playingPreset.RequestedPlayingClip = null;

                                UpdateDataLink_CurrentlyPlaying();

                                // reset before change to prevent resetting thumbnail
                                _model.AutoPlayOutActivated = false;
                                // When Show ON was active, clearing these runs its rollback
                                // (restore transition, pause, re-send list) before the clip-change
                                // event and playlist XML go out.
                                _model.AutoPlayInActivated = false;

                                _model.OnPlayingClipChanging();
                                _model.UpdatePlaylistXml();

                                // log
                                _model.LogDdr(oldPlaying, _startTimeLog);
                                // LogDdr has just logged the old clip from _startTimeLog to now;
                                // the clock restarts for the new clip.
                                _startTimeLog = DateTime.Now;

                              
                                #region Reset skipping as it is cancelled (switched)
                                // The single-mode skip has landed on its target, so skip mode ends
                                // first and the list is re-sent through the normal single-clip
                                // branch for that clip; the target is cleared last because it is
                                // the argument.
                                if (_model.SupportsTransiton && _model.SkippingInSingleModeClip != null && _model.SkippingInSingleModeClip == playingClip)
                                {
                                    _model.SkippingInSingleMode = null;
                                    _model.NLESendList(_model.PlayingPreset, _model.SkippingInSingleModeClip);
                                    _model.SkippingInSingleModeClip = null;
                                }
                                #endregion
                            }

                            // handle title stop refresh
                            lock (_titleTimerLock)
                            {
                                // A title clip playing outside Show ON gets a 250 ms one-shot
                                // timer that re-arms itself in its finally block, so it ticks
                                // roughly every 250 ms until cancelled.
                                if (_updateTitleTimer == null && _model.PlayingPreset.PlayingClip != null && _model.PlayingPreset.PlayingClip.IsTitle && !_model.AutoPlayInActivated)
                                {
                                    _updateTitleTimer = new System.Threading.Timer(thecase =>
                                     {
                                         // Holding the timer while the tick is dispatched keeps
                                         // ticks from overlapping; BeginInvoke returns at once, so
                                         // the finally below re-arms before the UI work runs.
                                         if (_updateTitleTimer != null)
                                             _updateTitleTimer.Change(-1, -1);

                                         try
                                         {
                                             // On the UI thread the timer disposes itself once no
                                             // title is playing or Show ON is active; otherwise a
                                             // paused title is sent NLEPause again. That pause
                                             // passes cancel_timer false to NLESend, while any
                                             // other command sent through NLESend disposes this
                                             // timer.
                                             NetUtilities.BeginInvokeIfNecessary(new Action(() =>
                                             {
                                                 if (_model.PlayingPreset == null || _model.PlayingPreset.PlayingClip == null || !_model.PlayingPreset.PlayingClip.IsTitle || _model.AutoPlayInActivated)
                                                 {
                                                     lock (_titleTimerLock)
                                                     {
                                                         if (_updateTitleTimer != null)
                                                         {
                                                             _updateTitleTimer.Dispose();
                                                             _updateTitleTimer = null;
                                                         }
                                                         return;
                                                     }
                                                 }
                                                 if (_model.PlayingPreset != null && _model.PlayingPreset.PlayingClip != null && _model.PlayingPreset.PlayingClip.IsPaused && !_model.AutoPlayInActivated)
                                                     _model.NLEPause();
                                             }));
                                         }
                                         finally
                                         {
                                             lock (_titleTimerLock)
                                             {
                                                 if (_updateTitleTimer != null)
                                                     _updateTitleTimer.Change(250, -1);
                                             }
                                         }
                                     }, null, 250, -1);
                                }
                            }

                            // Saved for the next message's clip-change test and for
                            // SendTimecodeUpdate's frame rate and clip bounds.
                            _lastPlayingClip = playingClip;
                            // clip-based playhead
                            double clipTime = 0.0;
                            // An empty preset zeroes all four times, and clipTime stays 0 for the
                            // timecode update.
                            if (playingPreset.Clips.Count < 1)
                            {
                                playingPreset.CurrentTime = playingPreset.CurrentEmbeddedTime = playingPreset.ProjectTime = playingPreset.ProjectDuration = 0;
                            }
                            else
                            {
                                // project-based timer
                                playingPreset.ProjectDuration = xml.Attribute("project_len") == null ? 0 : FixedConvert.ToDouble(xml.Attribute("project_len").Value) / 1e7;
                                // Times arrive in units of 1e-7 s and are divided by 1e7:
                                // project_time 25000000 becomes 2.5 s.
                                playingPreset.ProjectTime = xml.Attribute("project_time") == null ? 0 : FixedConvert.ToDouble(xml.Attribute("project_time").Value) / 1e7;

                                // Clip time is file time minus the clip's StartTime: file_tc
                                // 123000000 is 12.3 s, and with StartTime 10 the clip time is 2.3
                                // s.
                                clipTime = FixedConvert.ToDouble(xml.Attribute("file_tc").Value) / 1e7 - (playingClip != null ? playingClip.StartTime : 0);
                                playingPreset.CurrentEmbeddedTime = FixedConvert.ToDouble(xml.Attribute("file_tc").Value) / 1e7;

                                // Leaving the clip whose end macro was suppressed also drops the
                                // pending end-event clip, so that suppressed end does not fire
                                // late.
                                if (playingClip != oldPlaying && _skipEndMacroTriggerClipId.HasValue && oldPlaying != null && _skipEndMacroTriggerClipId.Value == oldPlaying.Id)
                                    _endEventClip = null;
                                // The suppression ends on any clip change or when time does not
                                // advance (a pause or backward seek). Below, a time that rounds to
                                // ClipIn at two decimals is snapped there: 4.99996 with ClipIn 5.0
                                // stores 5.0, so the playhead shows the clip-in exactly.
                                if (playingClip != oldPlaying || clipTime <= playingPreset.CurrentTime)
                                    _skipEndMacroTriggerClipId = null;

                                // DDRT-20 Playhead jumps few seconds back/forward when it comes at detault playhead positions
                                if (playingClip != null && Math.Round(clipTime, 2) == playingClip.ClipIn)
                                    playingPreset.CurrentTime = Math.Round(clipTime, 2);
                                else
                                    playingPreset.CurrentTime = clipTime;

                                // check if it's out position of the media
                                if (playingClip != null && !oldPaused && playingClip.IsPaused && clipTime >= playingClip.SafeClipOut - 0.5)
                                {
                                    // Running to paused within 0.5 s of SafeClipOut fires the end
                                    // macro: SafeClipOut 10, stop at 9.6 fires.
                                    _startEventFired = false;
                                    _endEventClip = null;
                                    FireMacroEvent(playingClip, true);
                                }
                                // check if it's in position of the media
                                else if (playingClip != null && !playingClip.IsPaused && oldPaused && clipTime < playingClip.ClipIn + 0.1)
                                {
                                    // Paused to running within 0.1 s after ClipIn fires the start
                                    // macro and marks the start as fired.
                                    FireMacroEvent(playingClip, false);
                                    _startEventFired = true;
                                }
                                else if (_startEventFired && _endEventClip != null && _endEventClip != playingClip && playingClip != null && !playingClip.IsPaused &&
                                    clipTime >= playingClip.ClipIn + 0.5)
                                {
                                    // After a started clip, a running different clip 0.5 s past
                                    // its ClipIn fires the end macro for the earlier clip, so a
                                    // playlist moving on without a pause still ends the previous
                                    // clip's macro.
                                    _startEventFired = false;
                                    var tmp = _endEventClip;
                                    _endEventClip = null;
                                    FireMacroEvent(tmp, true);
                                }
                            }

                            // Sent on every message, so external timecode follows the playhead at
                            // the player's report rate.
                            SendTimecodeUpdate(clipTime);

                            // The warning shows when nothing loops and the playhead is on the
                            // final clip: any clip in single-clip mode, the list's last clip
                            // otherwise.
                            playingPreset.IsWarningOn = playingPreset.Clips.Count > 0 && !playingPreset.LoopEnabled &&
                                (playingPreset.SingleClipEnabled || playingClip == playingPreset.Clips.Last());

                            // clip was leaving but it's paused now
                            if (playingClip != null && !oldPaused && xml.Attribute("speed_num") != null && ((double)xml.Attribute("speed_num")) == 0)
                            {
                                // Run-to-stop edge: macro state is reset and the clip marked
                                // paused. With both Show ON flags set and no auto play in
                                // progress, listeners are asked to switch the DDR off; otherwise,
                                // off output, needToTrigger is set for switcher index 0 or when
                                // Show ON is idle.
                                _startEventFired = false;
                                _endEventClip = null;
                                _skipEndMacroTriggerClipId = null;
                                playingClip.IsPaused = true;
                                bool needToTrigger = false;

                                // for show in show out, make sure this view was on main switcher
                                if (_model.IsAutoPlaying == false && _model.AutoPlayInActivated && _model.AutoPlayOutActivated && _model.DDRSwitchedOffMainRequested != null)
                                    _model.DDRSwitchedOffMainRequested(this, null);
                                else if (!_model.IsCurrentlyOnOutput)
                                {
                                    // needToTrigger allows the auto-play continuation below only
                                    // when this DDR was not on output.
                                    if (_model.PlayingPreset.AutoPlaySwitcherIndex == 0 || (!_model.AutoPlayInActivated && !_model.AutoPlayOutActivated))
                                        needToTrigger = true;
                                }
                                // All auto-play flags are cleared before the preview check;
                                // clearing AutoPlayInActivated pauses the player and re-sends the
                                // list when it was set.
                                _model.IsAutoPlaying = false;
                                _model.AutoPlayOutActivated = false;
                                _model.AutoPlayInActivated = false;

                                if (_model.PreviewingTransition)
                                {
                                    _model.EndPreviewTransition();
                                }

                                // Auto play continues when the project is within 0.2 s of its end:
                                // single mode without extended play seeks back to ClipIn, single
                                // mode with extended play steps to the next clip through
                                // DoTransport(1), and playlist mode without extended play plays
                                // the first clip again.
                                if (needToTrigger && _model.PlayingPreset != null && _model.PlayingPreset.AutoPlayEnabled &&
                                    (_model.PlayingPreset.ProjectDuration - _model.PlayingPreset.ProjectTime < 0.2))
                                {
                                    if (!_model.IsPerformingExtendedPlay && _model.PlayingPreset.SingleClipEnabled)
                                    {
                                        _model.Seek(_model.PlayingPreset, playingClip.ClipIn, true);
                                    }
                                    else if (_model.IsPerformingExtendedPlay && _model.PlayingPreset.SingleClipEnabled)
                                    {
                                        _model.DoTransport(1);
                                    }
                                    else if (!_model.IsPerformingExtendedPlay && !_model.PlayingPreset.SingleClipEnabled)
                                    {
                                        _model.Play(_model.PlayingPreset.Clips.FirstOrDefault());
                                    }
                                }
                            }
                            else if (playingClip != null && _endEventClip == null)
                            {
                                // While a clip runs it is recorded as the pending end-event clip,
                                // so the third macro rule above can end it once the next clip
                                // takes over.
                                _endEventClip = playingClip;
                            }
                            // the clip timer is not zero, it may on play. DDR applciation and ShowON uses this check !(speedNum == 0) as an indicator whether the DDR was playing
                            var newPlayingState = xml.Attribute("speed_num") != null && !((double)xml.Attribute("speed_num") == 0);
                            // Changes in the playing state, a nonzero speed_num, push the play and
                            // stop shortcut states for the playing preset.
                            if (newPlayingState != _playing)
                            {
                                _playing = newPlayingState;
                                if (_model.PlayingPreset != null)
                                    _model.UpdateCSStates(_model.PlayingPreset, "Stop/Play");
                            }
                        });
                    }
                }
            }

            public void SendTimecodeUpdate(double currentTime)
            {
                if (_model.TimecodeServer == null)
                    return;
                // clip's fps
                var clip = _lastPlayingClip;
                // Frame rate for the boundary test is the clip's rate when above 10 fps and 10
                // otherwise, so 1/fps is at most 0.1 s.
                double fps = 10;
                if (clip != null && clip.Framerate > 10)
                    fps = clip.Framerate;

                // Clip fields are zero when no clip is known; elapsed and remaining times are
                // rounded to 6 decimals, and the remaining time runs to SafeClipOut.
                DdrTcUpdate tc = new DdrTcUpdate();
                tc.DdrName = _model.ShortcutsPrefix;
                // timecode
                tc.ClipSecondsElapsed = (clip == null ? 0 : Math.Round(currentTime - clip.ClipIn, 6));
                tc.ClipSecondsRemaining = (clip == null ? 0 : Math.Round(clip.SafeClipOut - currentTime, 6));
                tc.ClipEmbeddedTimecode = _model.PlayingPreset.CurrentEmbeddedTime;                
                tc.ClipIn = (clip == null ? 0 : Math.Round(clip.ClipIn, 6));
                tc.ClipOut = (clip == null ? 0 : Math.Round(clip.SafeClipOut, 6));
                tc.FileDurationInSeconds = (clip == null ? 0 : Math.Round(clip.Duration, 6));
                tc.ClipFrameRate = clip == null ? Config.SwitcherProperties.Framerate : clip.Framerate;
                tc.PlaylistSecondsElapsed = Math.Round(_model.PlayingPreset.ProjectTime, 6);
                tc.PlaylistSecondsRemaining = Math.Round(_model.PlayingPreset.ProjectDuration - _model.PlayingPreset.ProjectTime, 6);
                tc.DdrIndex = _model.DDRIndex;
                // ClipIndex is -1 with no playing clip, and PresetIndex is -1 when the playing
                // preset is not in Presets.
                tc.ClipIndex = _model.PlayingClip == null ? -1 : _model.PlayingPreset.Clips.IndexOf(_model.PlayingClip);
                tc.NumClips = _model.PlayingPreset == null ? 0 : _model.PlayingPreset.Clips.Count;
                tc.PresetIndex = _model.Presets.IndexOf(_model.PlayingPreset);
                // check if we can guess from the timecode movements that the playhead is on clip in or clipout
                // if so, send mandatory update so that the timecode can be used as trigger for manual PGM play
                if ((clip == null ? 0 : Math.Abs(currentTime - clip.ClipIn)) < 1/fps || 
                    (clip == null ? 0 : Math.Abs(currentTime - clip.ClipOut)) < 1/fps)
                {
                    // Within one frame of ClipIn or ClipOut the update is marked mandatory. At 25
                    // fps (0.04 s), time 9.97 with ClipOut 10 qualifies and the 0.03 s remaining
                    // is sent as 0. With no clip both differences are 0, so the update is always
                    // mandatory.
                    tc.IsMandatory = true;

                    // if playhead is less than 1 frame off, move to the timecode boundary so trigger the event of timecode
                    if (tc.ClipSecondsElapsed < 1/fps)
                        tc.ClipSecondsElapsed = 0;
                    if (tc.ClipSecondsRemaining < 1/fps)
                        tc.ClipSecondsRemaining = 0;
                    if (tc.PlaylistSecondsElapsed < 1/fps)
                        tc.PlaylistSecondsElapsed = 0;
                    if (tc.PlaylistSecondsRemaining < 1/fps)
                        tc.PlaylistSecondsRemaining = 0;
                }

                // send the timecode update to external application
                if (_model.TimecodeServer != null)
                    _model.TimecodeServer.UpdateTimecode(tc);
            }

            /// <summary>
            /// end true runs the clip's macro-off event, false its macro-on event.
            /// </summary>
            private void FireMacroEvent(ClipModel clip, bool end)
            {
                if (end)
                    clip.TriggerMacroOffEvent();
                else
                    clip.TriggerMacroOnEvent();
            }

            /// <summary>
            /// Pushes the data link only until one push has succeeded, which sets
            /// _dataLinkInitialized.
            /// </summary>
            public void InitializeDataLink()
            {
                if (!_dataLinkInitialized)
                    UpdateDataLink_CurrentlyPlaying();
            }

            public void UpdateDataLink_CurrentlyPlaying()
            {
                // Without a prefix or playing preset nothing is sent and the data link stays
                // uninitialised, so InitializeDataLink tries again later.
                if (string.IsNullOrEmpty(_model.ShortcutPrefix) || _model == null || _model.PlayingPreset == null)
                    return;

                var comment = "";
                var alias = "";
                if (_model.PlayingPreset.PlayingClip != null)
                {
                    alias = _model.PlayingPreset.PlayingClip.Alias ?? "";
                    comment = _model.PlayingPreset.PlayingClip.Comment ?? "";
                }
                // Keys are built from the upper-cased prefix: prefix "ddr1" gives "DDR1 Clip
                // Alias" and "DDR1 Clip Comment". With no playing clip both values are sent empty,
                // clearing them.
                var cmmentTag = string.Format("{0} Clip Comment", _model.ShortcutPrefix.ToUpper());
                var aliasTag = string.Format("{0} Clip Alias", _model.ShortcutPrefix.ToUpper());
                // Two set_datalink shortcuts are triggered, one per key, with logging off.
                var kv1 = new Shortcuts.ShortcutEventArgs { IsLogged = false, ShortcutName = "set_datalink" };
                kv1.SetValue("datalink_key", aliasTag);
                kv1.SetValue("datalink_value", alias);
                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(kv1.ShortcutName, kv1);
                var kv2 = new Shortcuts.ShortcutEventArgs { IsLogged = false, ShortcutName = "set_datalink" };
                kv2.SetValue("datalink_key", cmmentTag);
                kv2.SetValue("datalink_value", comment);
                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(kv2.ShortcutName, kv2);
                _dataLinkInitialized = true;
            }


            /// <summary>
            /// Called after each seek and skip: the current clip's end macro is suppressed and
            /// pending start and end state dropped, so a jump is not taken for reaching the clip
            /// end.
            /// </summary>
            public void SkipEndMacroTrigger()
            {
                _skipEndMacroTriggerClipId = _lastPlayingClip != null ? (int?)_lastPlayingClip.Id : null;
                _startEventFired = false;
                _endEventClip = null;
            }

            public void CancelTitleTimer()
            {
                lock (_titleTimerLock)
                {
                    if (_updateTitleTimer != null)
                    {
                        _updateTitleTimer.Dispose();
                        _updateTitleTimer = null;
                    }
                }
            }
        }
        #endregion

        #region Shortcut Management
        public event EventHandler PlayingClipChanging;
        public Column Column { get; private set; }
        protected void OnPlayingClipChanging()
        {
            if (PlayingClipChanging != null)
                PlayingClipChanging(this, new EventArgs());
        }
        #endregion

        #region xml
        /// <summary>
        /// Writes one "preset" child per preset, in list order, and the selected index as an
        /// attribute; a null element gives false.
        /// </summary>
        public override bool GetXML(System.Xml.Linq.XElement elm)
        {
            if (elm == null)
                return false;

            elm.Add(Presets.Select(x =>
            {
                var xml = new System.Xml.Linq.XElement("preset");
                x.GetXML(xml);
                return xml;
            }));

            elm.Add(new System.Xml.Linq.XAttribute("selected_preset", SelectedPresetIndex));
            return true;
        }
        public override void SetXML(System.Xml.Linq.XElement elm)
        {
            if (elm == null)
                return;

            // Changed() is ignored while suppressed, so loading does not mark the model dirty;
            // finally lifts the suppression even when a preset throws.
            SuppressChanges();
            try
            {
                // setting presets
                var current = 0;
                // Existing presets are reused in order, extras appended and leftovers removed: 3
                // presets and 5 XML entries update 3 and add 2, while 2 entries update 2 and
                // remove the third.
                var total = Presets.Count;
                var count = 0;
                foreach (var xmlPreset in elm.Elements("preset"))
                {
                    count++;
                    if (current < total)
                    {
                        Presets[current++].SetXML(xmlPreset);
                        continue;
                    }

                    PresetModel new_preset = new PresetModel(Owner, this);
                    new_preset.SetXML(xmlPreset);

                    Presets.Add(new_preset);
                }
                while (Presets.Count > count)
                {
                    Presets.RemoveAt(count);
                }

                // select preset
                if (elm.Attribute("selected_preset") != null)
                {
                    // An out-of-range selected_preset leaves the selection unchanged instead of
                    // being clamped.
                    int selectedPreset = (int)elm.Attribute("selected_preset");
                    if (selectedPreset >= 0 && selectedPreset < Presets.Count)
                        SelectedPresetIndex = selectedPreset;
                }
            }
            finally
            {
                UnsuppressChanges();
            }
        }
        bool _changed = false;
        private object _change_lock = new object();
        int _suppress_changes = 0;
        /// <summary>
        /// Marks the model dirty only when no suppression is active; SuppressChanges calls nest, so
        /// two suppressions need two UnsuppressChanges.
        /// </summary>
        protected override void Changed()
        {
            lock (_change_lock)
            {
                if (_suppress_changes <= 0)
                    _changed = true;
            }
        }
        /// <summary>
        /// Reads and clears the dirty flag under the lock, so two callers cannot both get the same
        /// change; false means nothing changed since the last call.
        /// </summary>
        public bool GetChanges(System.Xml.Linq.XElement elm)
        {
            lock (_change_lock)
            {
                if (!_changed)
                    return false;
                _changed = false;
                return GetXML(elm);
            }
        }
        public void SuppressChanges()
        {
            lock (_change_lock)
            {
                _suppress_changes++;
            }
        }
        public void UnsuppressChanges()
        {
            lock (_change_lock)
            {
                // Clamped at 0, so an extra UnsuppressChanges cannot leave later suppressions
                // without effect.
                _suppress_changes = Math.Max(0, _suppress_changes - 1);
            }
        }
        #endregion

        #region tweaks
        /// <summary>
        /// One queued shortcut call. GetState is captured on the UI thread just before Command runs
        /// and handed to Check, which is then polled until it returns true or CheckTimeoutMS
        /// passes.
        /// </summary>
        private class CommandItem
        {
            public EventHandler<Shortcuts.ShortcutEventArgs> Command;
            public Shortcuts.ShortcutEventArgs CommandArgs;
            public Func<object, bool> Check;
            public int CheckTimeoutMS = 500;
            public Func<object> GetState;
            public object State;
        }
        private Queue<CommandItem> _shortcutsQueue = new Queue<CommandItem>();
        #endregion
        /// <summary>
        /// Shortcuts with a check, and all calls while the queue is busy, a macro runs or the
        /// playing preset is loading, are queued and run in order on the UI thread. Other calls run
        /// at once. handlerPriority: the caller's rank among a shortcut's handlers, which Shortcuts
        /// does not rank.
        /// </summary>
        internal void AttachToShortcut(string shortcut, EventHandler<Shortcuts.ShortcutEventArgs> run, Func<object, bool> check = null, Func<object> get_state = null, int timeoutms = 500, int handlerPriority = 0)
        {
            // Empty shortcut names and null handlers are ignored.
            if (string.IsNullOrEmpty(shortcut) || run == null)
                return;


            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(shortcut, (sender, args) =>
            {
                // Under the queue lock a call is queued when the worker is busy, a check is given,
                // items are waiting or the playing preset is loading; otherwise it runs at once
                // under that lock, so other shortcut calls wait until it returns. The loading test
                // reads PlayingPreset, so one must be set.
                lock (_shortcutsQueue)
                {
                    //
                    // Prevent adding of fresh clip when a clip is added or there are rapid clip additions
                    //
                    if (_processingMacros || check != null || _shortcutsQueue.Count > 0 || PlayingPreset.Loading)
                    {
                        _shortcutsQueue.Enqueue(new CommandItem { Command = run, CommandArgs = args, Check = check, CheckTimeoutMS = timeoutms, GetState = get_state });
                        // start processing queue
                        if (!_processingMacros)
                        {
                            // The flag is set before the task starts, so calls arriving meanwhile
                            // queue behind this one instead of starting a second worker.
                            _processingMacros = true;
                            System.Threading.Tasks.Task.Run(() =>
                            {
                                CommandItem[] items = null;

                                try
                                {
                                    // Each round takes a snapshot of the queue and clears it;
                                    // items added while a round runs are handled in the next
                                    // round, keeping arrival order, and the loop ends on an empty
                                    // snapshot.
                                    do
                                    {
                                        lock (_shortcutsQueue)
                                        {
                                            // _processingMacros is already set before Task.Run, so
                                            // later calls only queue while this worker drains.
                                            _processingMacros = true;
                                            items = _shortcutsQueue.ToArray();
                                            _shortcutsQueue.Clear();
                                        }
                                        foreach (var item in items)
                                        {
                                            // The command runs on the UI thread; the worker waits
                                            // for it before polling the check.
                                            NetUtilities.InvokeIfNecessary(() =>
                                            {
                                                if (item.GetState != null)
                                                    item.State = item.GetState();
                                                item.Command(null, item.CommandArgs);
                                            });
                                            if (item.Check != null)
                                            {
                                                // The check is polled on the UI thread every 20 ms
                                                // until true or the timeout: 1000 ms allows about 50
                                                // polls. A timed-out check lets the next item run
                                                // anyway.
                                                var start = DateTime.Now;
                                                bool finished = false;
                                                do
                                                {
                                                    NetUtilities.InvokeIfNecessary(() =>
                                                    {
                                                        finished = item.Check(item.State);
                                                    });
                                                    if (!finished)
                                                        System.Threading.Thread.Sleep(20);
                                                    if (finished)
                                                        break;
                                                } while ((DateTime.Now - start).TotalMilliseconds < item.CheckTimeoutMS);
                                            }
                                        }
                                    } while (items.Length != 0);
                                }
                                finally
                                {
                                    // Cleared in finally so a throwing command does not leave
                                    // later calls queued forever with no worker.
                                    lock (_shortcutsQueue)
                                    {
                                        _processingMacros = false;
                                    }
                                }
                            });
                        }
                        return;
                    }

                    // processed without queueing, (run synchronously)
                    run(sender, args);
                }
            });
        }
        internal void UpdateContentTypes(string contentTypesString)
        {
            if (contentTypesString == null)
                return;
            // Case-insensitive substring match: "Clips,Stills" gives Clips|Directory. Unknown
            // words are ignored, an empty string gives no flags, and null leaves ContentTypes
            // unchanged.
            contentTypesString = contentTypesString.ToLower();
            ShortcutType newContentTypes = 0;
            if (contentTypesString.Contains("clips"))
                newContentTypes |= ShortcutType.Clips;
            if (contentTypesString.Contains("audio"))
                newContentTypes |= ShortcutType.Audio;
            if (contentTypesString.Contains("stills"))
                newContentTypes |= ShortcutType.Directory;
            if (contentTypesString.Contains("titles"))
                newContentTypes |= ShortcutType.Titles;
            if (contentTypesString.Contains("animationstores"))
                newContentTypes |= ShortcutType.AnimationStores;

            ContentTypes = newContentTypes;
        }

        private bool _processingMacros = false;
        private object m_transcodingProgressLock = new object();
        private System.Windows.Threading.DispatcherTimer m_transcodingProgressTimer;
        internal void IsTranscodingChanged(object sender, EventArgs e)
        {
            // When the model shows no transcoding, one progress poll runs first, which may turn
            // IsTranscoding on from the transcoder's report before the branch below.
            if (!IsTranscoding)
                UpdateTranscodingProgress(null, null);
            lock (m_transcodingProgressLock)
            {
                if (IsTranscoding)
                {
                    // start transcode progress handling
                    if (m_transcodingProgressTimer == null)
                    {
                        // A DispatcherTimer ticks on the dispatcher of the thread that created it;
                        // it is created once and polls every 200 ms at Input priority.
                        m_transcodingProgressTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Input);
                        m_transcodingProgressTimer.Interval = TimeSpan.FromMilliseconds(200);
                        m_transcodingProgressTimer.Tick += UpdateTranscodingProgress;
                    }
                    m_transcodingProgressTimer.Start();
                }
                else
                {
                    // stop transcode progress handling
                    if (m_transcodingProgressTimer != null)
                    {
                        // Stopping also forces the flag off and notifies, so the UI clears even if
                        // the last poll saw transcoding.
                        m_transcodingProgressTimer.Stop();
                    }
                    IsTranscoding = false;
                    NotifyPropertyChanged("IsTranscoding");
                }
            }
        }
        private void UpdateTranscodingProgress(object sender, EventArgs e)
        {
            bool newIsTranscoding;
            // Progress and state are read for this DDRIndex, and bindings are notified only on
            // change.
            double newProgress = Transcoder.Instance.GetProgressByDDR(DDRIndex, out newIsTranscoding);
            if (IsTranscoding != newIsTranscoding)
            {
                IsTranscoding = newIsTranscoding;
                NotifyPropertyChanged("IsTranscoding");
            }
            if (newProgress != TranscodeProgress)
            {
                TranscodeProgress = newProgress;
                NotifyPropertyChanged("TranscodeProgress");
            }
        }
        /// <summary>
        /// Is any clip being transcoded
        /// </summary>
        public bool IsTranscoding { get; set; }
        public double TranscodeProgress { get; set; }
        #region HLC
        private void SetupPlayback()
        {
            // HLC only. Playback configuration and players are static, shared by every DDR model,
            // so _playbackLock serialises setup and only the first model to arrive builds the
            // players.
            if (!IsHlcPlayback)
                return;
            // The configurations window (configuration.xaml) is derived from RootViewModel that does not support nesting "BeginChange()" calls.
            // App configuration may have a session for it, so we have to make sure that there is a single BeginChange on the app configuration while number of players are increasing.
            lock (_playbackLock)
            {
                // In case of the application is just being initialized.
                if (_playbackConfig == null)
                {
                    // The configuration stays assigned even if the build below returns early, so
                    // later models skip straight to picking their player.
                    _playbackConfig = new Framework.UI.Video.Playback.Configuration("Playback.configuration");
                    // As HLC does not support embedded timecode for preview plackback, we grab a little complicated path to associate playback with preview (Preview - Playback is not open-channel connectivity)
                    // We conduct it by specifing the sources of inputs and outputs we need for imitating previre supplies.
                    var columns = ColumnList.GetColumnList().Where(col => col.IsUserDdr).OrderBy(x => x.SwitcherInputNumber).ToArray();
                    // User DDR columns ordered by switcher input number; the player at position
                    // DDRIndex in this order serves this DDR.
                    if (columns == null)
                        return;

                    // create all the imitated playback players, so that every single player can catch up with info player.
                    // multiple Begins are not allowed on settings vm, so we put everything in single transaction block.
                    using (var begin = new Framework.UI.Video.RootViewModel.ChangeBlock(_playbackConfig))
                    {
                        // One ChangeBlock covers the whole build; the pass restarts from index 0
                        // until ChangedAndSync reports true.
                        do
                        {
                            int index = 0;
                            foreach (var column in columns)
                            {
                                // The player at this position is reused, or a default one is
                                // added; a null result abandons the whole setup inside the block.
                                Framework.UI.Video.Playback.Player current = _playbackConfig.Players.Count() <= index ? (_playbackConfig.AddDefaultItemToList("Players", null) as Framework.UI.Video.Playback.Player) : _playbackConfig.Players[index];
                                index++;
                                if (current == null)
                                    return;

                                // if the source column is simulated player, (uses output of simulated A and B player for preview device)
                                var inputA = column.IsSimulated ? column.DdrSourceA : column.SwitcherInputNumber;
                                // Simulated columns feed from DdrSourceA; input 3 with audio 5
                                // gives "switcher|input|3:frame" and "mixer|input|5:frame", added
                                // once each.
                                var audio = column.AudioNum;
                                // use compinput outputs with frame converter so that the playback can communicate with imitated sources.
                                // preview and info player use frame conversion on its own.

                                // Imitates compressive input for this playback io.
                                var videoSource = string.Format("switcher|input|{0}:frame", inputA);
                                var audioSource = string.Format("mixer|input|{0}:frame", audio);
                                if (!current.VideoDestinations.Contains(videoSource))
                                    current.VideoDestinations.Add(videoSource);
                                if (!current.AudioDestinations.Contains(audioSource))
                                    current.AudioDestinations.Add(audioSource);
                            }
                            // add info player to last index
                            _info_player = _playbackConfig.Players.Count() <= index ? (_playbackConfig.AddDefaultItemToList("Players", null) as Framework.UI.Video.Playback.Player) : _playbackConfig.Players[index];
                            // One more player is placed after the per-column players and kept in
                            // _info_player.
                            index++;

                        } while (!_playbackConfig.ChangedAndSync(begin));
                    }
                }

                // now, find our player
                if (DDRIndex >= _playbackConfig.Players.Count())
                    return;

                // A DDRIndex beyond the player count leaves _player null, and SendHlcCommand then
                // does nothing.
                _player = _playbackConfig.Players[DDRIndex];

                // update info
                _player.State.PropertyChanged += (s, e) =>
                {
                    // Only duration, timecode, play state and position changes rebuild the
                    // heads_up_display message.
                    if (e.PropertyName != "Duration" && e.PropertyName != "Timecode" && e.PropertyName != "StartTimecode" && e.PropertyName != "IsPlaying" && e.PropertyName != "Position")
                        return;
                    HlcUpdateNLE();
                };
            }
        }
        /// <summary>
        /// Clip last loaded by a SetClip command; its Id is reported as file_id, so NLEServer maps
        /// HLC state to the right ClipModel.
        /// </summary>
        private ClipModel _hlc_playing_clip = null;
        private void HlcUpdateNLE()
        {
            if (_nle_server == null || _player == null || _player.State == null)
                return;
            var state = _player.State;
            if (state == null)
                return;

            System.Xml.Linq.XElement e = null;
            lock (_hlc_command_lock)
            {
                // The message is built under the command lock so the clip cannot change mid-build;
                // position is sent both as project time and file time, and the speed as 1 or 0.
                e = new System.Xml.Linq.XElement("heads_up_display",
                    new System.Xml.Linq.XAttribute("file_id", _hlc_playing_clip == null ? 99999999 : _hlc_playing_clip.Id),
                    new System.Xml.Linq.XAttribute("project_len", state.Duration),
                    new System.Xml.Linq.XAttribute("project_time", state.Position),
                    new System.Xml.Linq.XAttribute("file_tc", state.Position),
                    new System.Xml.Linq.XAttribute("speed_num", state.IsPlaying ? 1 : 0));
            }
            // Going through ProcessXml gives HLC playback the same clip, time, macro and timecode
            // handling as player messages.
            _nle_server.ProcessXml(e);
        }
        #region HLC Message
        enum HlcCommandType
        {
            SetClip,
            Resume,
            Pause,
            Recue,
            Loop
        }
        private List<KeyValuePair<HlcCommandType, object[]>> _hlc_command_queue = null;
        private bool _hlc_command_thread_running = false;
        private object _hlc_command_lock = new object();
        /// <summary>
        /// Order queue and send
        /// </summary>
        private void SendHlcCommand(HlcCommandType f_command, params object[] f_values)
        {
            // Without a player, commands are dropped rather than queued.
            if (_player == null)
                return;
            lock (_hlc_command_lock)
            {
                if (_hlc_command_queue == null)
                    _hlc_command_queue = new List<KeyValuePair<HlcCommandType, object[]>>();
                _hlc_command_queue.Add(new KeyValuePair<HlcCommandType, object[]>(f_command, f_values));

                // com wait thread is not running
                if (!_hlc_command_thread_running)
                {
                    // A single worker task drains the queue in order; it is started only when none
                    // is running.
                    _hlc_command_thread_running = true;
                    Task.Run(() =>
                    {
                        // A pool thread's name is set only while unnamed.
                        if (System.Threading.Thread.CurrentThread.Name == null)
                            System.Threading.Thread.CurrentThread.Name = "HLC Command Thread";
                        KeyValuePair<HlcCommandType, object[]>[] queue = null;
                        do
                        {
                            lock (_hlc_command_lock)
                            {
                                queue = _hlc_command_queue.ToArray();
                                _hlc_command_queue.Clear();
                            }
                            foreach(var next in queue)
                            {
                                switch (next.Key)
                                {
                                    case HlcCommandType.SetClip:
                                        {
                                            var clip = next.Value[0] as ClipModel;
                                            var clipPath = clip == null ? string.Empty : clip.Path;
                                            // Same file but a different clip only needs a recue.
                                            // Otherwise FileName is set and polled below; for the
                                            // same clip and path the loop exits on its first
                                            // check.
                                            if (_player.State.FileName == clipPath && clip != _hlc_playing_clip)
                                            {
                                                // Each property command is a request the player
                                                // clears when done: it is re-raised every 10 ms, up
                                                // to 51 times (about 0.5 s), until cleared or the
                                                // application exits.
                                                _player.Recue = true;
                                                for (int i = 0; i <= 50; i++)
                                                {
                                                    System.Threading.Thread.Sleep(10);
                                                    if (!_player.Recue) break;
                                                    _player.Recue = false;
                                                    _player.Recue = true;
                                                    if (NetUtilities.ApplicationExited) break;
                                                }
                                            }
                                            else
                                            {
                                                var loadedPath = new System.Threading.AutoResetEvent(false);
                                                _player.State.AddWaitEvent(loadedPath);
                                                _player.FileName = clipPath;

                                                // Waits up to 50 ms per try for the load event,
                                                // about 101 tries (roughly 5 s). From the 20th try
                                                // and every 10th after, FileName is cleared and set
                                                // again to restart the load.
                                                int tries = 0;
                                                do
                                                {
                                                    var waitfor = loadedPath.WaitOne(50);
                                                    if (_player.State.FileName == clipPath)
                                                        break;
                                                    // slow handling of event which seems happen at SOM clip
                                                    if (waitfor)
                                                    {
                                                        // If the event fired but the name still differs, it
                                                        // is reset and registered again so the next load can
                                                        // signal.
                                                        loadedPath.Reset();
                                                        _player.State.AddWaitEvent(loadedPath);
                                                    }
                                                    // in case of BBVS-58 cannot load 1 min clip properly issue, set empty and sets the clip, this will restart HLC.
                                                    if (tries++ > 9 && tries % 10 == 0)
                                                    {
                                                        _player.FileName = string.Empty;
                                                        _player.FileName = clipPath;
                                                    }
                                                } while (tries <= 100 && !NetUtilities.ApplicationExited);
                                            }
                                            // The clip is recorded even if loading timed out, and
                                            // an update message is sent at once.
                                            lock (_hlc_command_lock)
                                            {
                                                _hlc_playing_clip = clip;
                                            }
                                            HlcUpdateNLE();
                                        }
                                        break;
                                    case HlcCommandType.Resume:
                                        {
                                            // Resume and Pause act only when the player state
                                            // differs, so repeated commands cost nothing.
                                            if (!_player.State.IsPlaying)
                                            {
                                                // play from 0 does not quite work, busy to wait until it has been played
                                                _player.Play = true;
                                                for (int i = 0; i <= 50; i++)
                                                {
                                                    System.Threading.Thread.Sleep(10);
                                                    if (!_player.Play) break;
                                                    _player.Play = false;
                                                    _player.Play = true;
                                                    if (NetUtilities.ApplicationExited) break;
                                                }
                                            }

                                        }
                                        break;
                                    case HlcCommandType.Pause:
                                        {
                                            if (_player.State.IsPlaying)
                                            {
                                                _player.Stop = true;
                                                for (int i = 0; i <= 50; i++)
                                                {
                                                    System.Threading.Thread.Sleep(10);
                                                    if (!_player.Stop) break;
                                                    _player.Stop = false;
                                                    _player.Stop = true;
                                                    if (NetUtilities.ApplicationExited) break;
                                                }
                                            }

                                        }
                                        break;
                                    case HlcCommandType.Recue:
                                        {
                                            if (!_player.State.IsPlaying)
                                            {
                                                _player.Recue = true;
                                                for (int i = 0; i <= 50; i++)
                                                {
                                                    System.Threading.Thread.Sleep(10);
                                                    if (!_player.Recue) break;
                                                    _player.Recue = false;
                                                    _player.Recue = true;
                                                    if (NetUtilities.ApplicationExited) break;
                                                }
                                            }

                                        }
                                        break;
                                    case HlcCommandType.Loop:
                                        {
                                            var loop = (bool)next.Value[0];
                                            if (_player.Loop != loop)
                                            {
                                                // Loop is not a clearing request: the worker waits
                                                // until the player reports the new value, for at
                                                // most about 0.5 s.
                                                _player.Loop = loop;
                                                // wait until answer
                                                for (int i = 0; i <= 50; i++)
                                                {
                                                    System.Threading.Thread.Sleep(10);
                                                    if (_player.Loop == loop || NetUtilities.ApplicationExited)
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        } while (queue.Length != 0);
                        // quit if the command queue is empty
                        lock (_hlc_command_lock)
                        {
                            // Cleared under the lock after an empty snapshot, so the next
                            // SendHlcCommand starts a new worker.
                            _hlc_command_thread_running = false;
                        }
                    });
                }
            }
        }
        #endregion
        #endregion
        #region variables
        private string _shortcutPrefix = "";
        /// <summary>
        /// Starts at -1, so the first clamped SelectedPresetIndex, never below 0, always differs
        /// and assigns a preset.
        /// </summary>
        private int _selectedPresetIndex = -1;
        /// <summary>
        /// While false, NLEResume sends nothing, so the DDR can be held without starting playback.
        /// </summary>
        private bool _hasPlayback = true;
        private bool _playPressed = false;
        /// <summary>
        /// Clock that UpdateRecordingPlayItemStatus measures its 10 s hold from;
        /// ResetRecordUpdateTimer restarts it.
        /// </summary>
        private DateTime _recordingFileLastUpdatedTime = DateTime.Now;
        private bool _autoPlayOutActivated;
        private bool _autoPlayInActivated;
        /// <summary>
        /// Switcher transition index saved by AutoPlayIn or AutoPlayOut before a BKGD transition is
        /// applied; the AutoPlayInActivated setter restores it and clears it.
        /// </summary>
        private int? _currentBackgroundTransitionIndex = null;
        private IDdrTimecodeServer _timecodeServer = null;
        private ShortcutType _contentTypes;
        #endregion
        object _xml_page_lock = 1;
        public void NLEUpdateDatalink()
        {
            if (_nle_server != null)
                _nle_server.UpdateDataLink_CurrentlyPlaying();
        }

        /// <summary>
        /// Set while one delayed playlist XML send is pending, so calls within its 10 ms window add
        /// no second send.
        /// </summary>
        private bool waiting_to_update_playlist_xml = false;
        /// <summary>
        /// Sends the playlist command. 
        /// </summary>
        /// <param name="preset">If playlist to send was the currently playing preset.</param>
        /// <param name="clip">Only use this clip in the list, for play back.</param>
        /// <param name="forceSingle">use single clip mode regardless of the clip mode.</param>
        private void NLESendList(PresetModel preset, ClipModel clip = null, bool forceSingle = false)
        {
            // Add the given item to playlist element.
            void addItemToPlaylist(System.Xml.Linq.XElement playlistElement, ClipModel item, ClipModel transition, double clipin, double clipout) 
            {
                // Clips that are invalid, not yet loaded or missing on disk are left out, so the
                // player only gets segments it can open.
                if (item == null || !item.IsValid || !item.InfoLoaded || !item.FileExists)
                    return;
                // Each segment carries times offset by StartTime: StartTime 3600, clip-in 2,
                // clip-out 10 give in 3602 and out 3610. Front and rear volume are both the clip
                // level in dB plus any recorded level in dB.
                playlistElement.Add(new System.Xml.Linq.XElement("segment",
                    // clip ID
                    new System.Xml.Linq.XAttribute("id", item.Id),
                    // clip path
                    new System.Xml.Linq.XAttribute("path", item.Path ?? ""),
                    // clip speed
                    new System.Xml.Linq.XAttribute("spd_percent", item.Speed),
                    // transition Duration
                    new System.Xml.Linq.XAttribute("trans_dur", transition == null || string.IsNullOrEmpty(transition.Path) ? 0.0 : transition.TransitionCalculatedDuration),
                    // transition Path
                    new System.Xml.Linq.XAttribute("trans_path", transition == null || string.IsNullOrEmpty(transition.Path) ? "" : transition.Path),
                    // transition Audio LTR Path
                    new System.Xml.Linq.XAttribute("audfx", transition == null || string.IsNullOrEmpty(transition.TransitionAudioPath) ? "" : transition.TransitionAudioPath),
                    // transition Audio RTL Path
                    new System.Xml.Linq.XAttribute("rev_audfx", transition == null || string.IsNullOrEmpty(transition.TransitionRevAudioPath) ? "" : transition.TransitionRevAudioPath),
                    // transition Audio Gain
                    new System.Xml.Linq.XAttribute("audfx_vol", transition == null ? 0 : AudioUtilities.RatioToDB(transition.AudioLevel)),
                    // Front Audio Gain
                    new System.Xml.Linq.XAttribute("front_volume", AudioUtilities.RatioToDB(item.AudioLevel) + (item.RecordedAudioLevel.HasValue ? AudioUtilities.RatioToDB(item.RecordedAudioLevel.Value) : 0)),
                    // Rear audio gain
                    new System.Xml.Linq.XAttribute("rear_volume", AudioUtilities.RatioToDB(item.AudioLevel) + (item.RecordedAudioLevel.HasValue ? AudioUtilities.RatioToDB(item.RecordedAudioLevel.Value) : 0)),
                    // Player In
                    new System.Xml.Linq.XAttribute("in", item.StartTime + clipin),
                    // Player Out
                    new System.Xml.Linq.XAttribute("out", item.StartTime + clipout),
                    // Clip flags (ClipModel.CLIP_FADEIN_ONLAY)
                    new System.Xml.Linq.XAttribute("flags", item.Flags),
                    // Player Render Start, legacy snapshot
                    new System.Xml.Linq.XAttribute("render_start", 0))
                    );
            }

            // Nothing is sent while the preset loads; callers re-send once loading finishes.
            if (preset == null || preset.Loading)
                return;

            #region HLC
            if (IsHlcPlayback)
            {
                // HLC plays one clip: the given clip, else the preset's selected clip, and a clip
                // not in the preset becomes null, which loads an empty path.
                if (clip == null)
                    clip = ((preset ?? PlayingPreset ?? CurrentPreset).SelectedClip);
                // only supports single clip mode
                if (clip != null && !preset.Clips.Contains(clip))
                    clip = null;

                SendHlcCommand(HlcCommandType.SetClip, clip);
                return;
            }
            #endregion
            // The preset's request is cleared before any list goes out; single-clip mode sets it
            // again at the end.
            preset.RequestedPlayingClip = null;
            #region transition preview mode (only transition items are listed)
            if (SupportsTransiton && PreviewingTransition)
            {
                // Preview mode sends only the two segments around a transition. Non-transition
                // clips send nothing, which keeps the preview list in place.
                if (clip != null && clip.IsBoundTransition)
                {
                    // do not process transition without duration
                    if (clip.Duration <= 0)
                        return;
                    var index = preset.Clips.IndexOf(clip);

                    // in case of the clip is transition, it should have >= 1
                    if (index < 1)
                        return;

                    var playlist = new System.Xml.Linq.XElement("playlist_update", new System.Xml.Linq.XAttribute("id", DDRIndex + 1), new System.Xml.Linq.XAttribute("output_idx", DDRIndex));

                    // previous item
                    var previous = preset.Clips[index - 1];
                    // Earlier clip from one second before the transition's midpoint to its end:
                    // SafeClipOut 20 with a 2 s transition gives 18 to 20, clamped at 0.
                    addItemToPlaylist(playlist, previous, clip, Math.Max(0, previous.SafeClipOut - (clip.TransitionCalculatedDuration / 2) - 1), previous.SafeClipOut);
                    // next item
                    int? nextItemIndex = null;
                    // has next item
                    if (index + 1 >= preset.Clips.Count)
                        // single mode: only 2 clips will be listed
                        // regular mode: next item is the first 
                        nextItemIndex = preset.SingleClipEnabled ? null : ((index - 1) > 0 ? (int?)0 : null);
                    else
                        nextItemIndex = index + 1;

                    // A following clip is the next entry; for a transition that is last, playlist
                    // mode wraps to the first clip when the transition sits at index 2 or later,
                    // and single mode sends nothing.
                    if (nextItemIndex != null)
                    {
                        var next = preset.Clips[nextItemIndex.Value];
                        // Following clip from ClipIn to ClipIn plus half the transition, enough to
                        // finish it.
                        addItemToPlaylist(playlist, next, null, next.ClipIn, next.ClipIn + (clip.TransitionCalculatedDuration / 2));
                    }
                    else
                    {
                        //  it doesn't have next item, do not record list.
                        return;
                    }
                    NLESend(playlist.ToString());
                }
                // avoid sending the list on single mode when prewviewing the transition
                return;
            }
            #endregion
            #region single clip skipping mode, avoiding black between every skip in playhead
            if (SupportsTransiton && SkippingInSingleMode != null)
            {
                // Walks from the playhead clip by the skip count, counting only non-transition
                // clips. List A, T1, B, C at A with slip 1: T1 is not counted, B counts 1, so B is
                // the target.
                var slip = SkippingInSingleMode.Value;
                // the clip at playhead
                var steppedFrom = clip == null ? -1 : preset.Clips.IndexOf(clip);
                var steppedTo = steppedFrom;
                int skipped = 0;
                do
                {
                    steppedTo += slip > 0 ? 1 : -1;
                    if (steppedTo < 0 || steppedTo >= preset.Clips.Count)
                        break;
                    if (!preset.Clips[steppedTo].IsTransition)
                        skipped++;
                } while (skipped < Math.Abs(slip));

                // Running off the list before enough clips gives no target; skip mode is then
                // reset and nothing sent, and NLESkip still sends its single step.
                SkippingInSingleModeClip = skipped >= Math.Abs(slip) ? preset.Clips[steppedTo] : null;
                if (SkippingInSingleModeClip != null)
                {
                    // it's been a single clip available to skip but there are transitions, build the transition
                    // after
                    var transition = slip > 0 ? (steppedFrom + 1 < preset.Clips.Count && preset.Clips[steppedFrom + 1].IsTransition ? preset.Clips[steppedFrom + 1] :
                                            (preset.Clips[steppedTo - 1].IsTransition ? preset.Clips[steppedTo - 1] : null)) :
                                            (steppedFrom > 0 && preset.Clips[steppedFrom - 1].IsTransition ? preset.Clips[steppedFrom - 1] :
                                            (preset.Clips[steppedTo + 1].IsTransition ? preset.Clips[steppedTo + 1] : null));

                    // Forward lists current then target, backward lists target then current, each
                    // joined by the transition found next to the current clip or the target.
                    var playlist = new System.Xml.Linq.XElement("playlist_update", new System.Xml.Linq.XAttribute("id", DDRIndex + 1), new System.Xml.Linq.XAttribute("output_idx", DDRIndex));
                    // the last clip becomes the previous, (slip < 0)
                    if (slip < 0)
                        addItemToPlaylist(playlist, SkippingInSingleModeClip, transition, SkippingInSingleModeClip.ClipIn, SkippingInSingleModeClip.SafeClipOut);
                    // previous clip becomes the current (skip twice back, skip forward again case)
                    if (clip != null)
                        addItemToPlaylist(playlist, clip, transition, clip.ClipIn, clip.SafeClipOut);

                    // selected jump becomes the next
                    if (slip > 0)
                        addItemToPlaylist(playlist, SkippingInSingleModeClip, null, SkippingInSingleModeClip.ClipIn, SkippingInSingleModeClip.SafeClipOut);

                    // fx_every_skip asks the player to apply the transition on this skip.
                    playlist.Add(new System.Xml.Linq.XAttribute("fx_every_skip", true));

                    // send the playlist command
                    NLESend(playlist.ToString());
                    return;
                }
                // nothing skipped, reset the skipping mode
                SkippingInSingleMode = null;
                return;
            }
            #endregion
            // create list of clips to perform update
            ClipModel[] clips = (forceSingle || preset.SingleClipEnabled
                                ? (((clip ?? preset.SelectedClip) != null && preset.Clips.Contains(clip ?? preset.SelectedClip))
                                ? new[] { clip ?? preset.SelectedClip } : new ClipModel[0])
                                : preset.Clips.ToArray());
            // Single mode lists only the given or selected clip when it is in the preset, playlist
            // mode lists every clip. An empty list sends the black segment (id 99999999) and
            // zeroes the preset's playhead and times.
            if (clips.Length == 0)
            {
                #region HLC
                if (IsHlcPlayback)
                {
                    SendHlcCommand(HlcCommandType.SetClip, new object[] { null });
                    return;
                }
                #endregion
                RequestedPlayingClip = null;
                NLESend("<playlist id=\"99999999\" output_idx=\"" + DDRIndex + "\"><segment id=\"99999999\" path=\"black\" in=\"0\" out=\"0.001\" /></playlist>");
                preset.PlayingClip = null;
                preset.ProjectTime = preset.CurrentTime = preset.CurrentEmbeddedTime = preset.ProjectDuration = 0;
                return;
            }

            // make sure there is no transition between previous and next. (force autoplay transition on single mode)
            ClipModel previousTransition = null;
            // play list
            var playlistElement = new System.Xml.Linq.XElement("playlist_update", new System.Xml.Linq.XAttribute("id", DDRIndex + 1), new System.Xml.Linq.XAttribute("output_idx", DDRIndex));
            for (int i = 0; i < clips.Length; i++)
            {
                var item = clips[i];
                if (!item.IsValid || !item.InfoLoaded)
                    continue;
                // Transition neighbours are used only when transitions are supported and the next
                // entry has the Transition type.
                var nextTransition = (SupportsTransiton && i + 1 < clips.Length && clips[i + 1].Type == ShortcutType.Transition) ? clips[i + 1] : null;
                // An element directly after a transition starts no earlier than half its duration,
                // and a clip before one ends half its duration early: Duration 30, SafeClipOut 30,
                // 2 s transition ends at 29.
                var clipin = (previousTransition == null) ? item.ClipIn : Math.Max(item.ClipIn, (previousTransition.TransitionCalculatedDuration / 2));
                var clipout = (nextTransition == null) ? item.SafeClipOut : Math.Min(item.SafeClipOut, item.Duration - (nextTransition.TransitionCalculatedDuration / 2));
                addItemToPlaylist(playlistElement, item, nextTransition, clipin, clipout);
                // keep the previous one
                previousTransition = nextTransition;
            }
            // Applies the transition on every skip when SkipTransitionEnabled is set.
            if (SkipTransitionEnabled)
                playlistElement.Add(new System.Xml.Linq.XAttribute("fx_every_skip", true));

            if (preset.SingleClipEnabled)
            {
                // A clip that is not yet PlayingClip, including null, is recorded as the preset's
                // request, which NLEServer clears once reached.
                if (PlayingClip == null || clip != PlayingClip)
                    preset.RequestedPlayingClip = clip;
            }

            NLESend(playlistElement.ToString());
        }
        /// <summary>
        /// Static because the playback configuration it guards is shared by all DDR models.
        /// </summary>
        private static object _playbackLock = new object();
        /// <summary>
        /// Sends black: in HLC an empty clip, otherwise the black segment with id 99999999, after
        /// clearing the requested clip so CanUseShowOn is not held.
        /// </summary>
        internal void SendBlack()
        {
            #region HLC
            if (IsHlcPlayback)
            {
                SendHlcCommand(HlcCommandType.SetClip, new object[] { null });
                return;
            }
            #endregion
            RequestedPlayingClip = null;
            NLESend("<playlist id=\"99999999\" output_idx=\"" + DDRIndex + "\"><segment id=\"99999999\" path=\"black\" in=\"0\" out=\"0.001\" /></playlist>");
        }
        /// <summary>
        /// Asks NLE to clip playhead to the clip-in position
        /// </summary>
        private void NLESeek(ClipModel clip, bool mute)
        {
            // Seeks to the clip's own ClipIn.
            NLESeek(clip, clip.ClipIn, mute);
        }
        /// <summary>
        /// Asks NLE to move playhead to the clip time.
        /// </summary>
        private void NLESeek(ClipModel clip, double time, bool mute)
        {
            #region HLC
            // HLC can only recue to the file start, so a seek to any nonzero time, such as a
            // ClipIn of 2.5, is dropped.
            if (IsHlcPlayback)
            {
                // only supports movement at first of the file
                if (_player == null || time != 0)
                    return;
                SendHlcCommand(HlcCommandType.Recue);
                return;
            }
            #endregion
            if (clip == null || clip.Preset.Loading)
                return;

            // local_seek_time is StartTime plus time, the same file-time base as segment in and
            // out points.
            var message = string.Format("<playback_update local_playback=\"0\" local_seek_id=\"{1}\" is_muted=\"{3}\" local_seek_time=\"{2}\" output_idx=\"{0}\" />", DDRIndex, clip.Id, clip.StartTime + time, mute ? 1 : 0);

            // The request holds CanUseShowOn false until the player reports this clip or 4 s pass;
            // the end macro is then suppressed so the jump is not taken for a clip ending.
            RequestedPlayingClip = clip;

            NLESend(message);
            if (_nle_server != null)
                _nle_server.SkipEndMacroTrigger();
        }
        private object m_headEventLock = new object();
        private List<AutoResetEvent> m_headEvents = new List<AutoResetEvent>();
        /// <summary>
        /// The event is reset on registration, so a caller waiting on it is released by the next
        /// file_id change reported in ProcessXml.
        /// </summary>
        public void AddHeadChangeEvent(AutoResetEvent ev)
        {
            lock (m_headEventLock)
            {
                m_headEvents.Add(ev);
                ev.Reset();
            }
        }
        /// <summary>
        /// Asks NLE to make skip foward (positive) or backward (negative) by specified times.
        /// </summary>
        private void NLESkip(int seed)
        {
            #region HLC
            // HLC cannot skip, so the call does nothing there.
            if (IsHlcPlayback)
            {
                // it does not support time movement now.
                return;
            }
            #endregion
            if (seed == 0)
                return;

            // In single mode the list holds only the current clip and the target, so after
            // NLESendList builds it the player is told to skip one step in that direction: seed 3
            // sends skip="1".
            if (PlayingPreset != null && PlayingPreset.SingleClipEnabled)
            {
                SkippingInSingleMode = seed;
                NLESendList(PlayingPreset, PlayingClip);
                seed = seed > 0 ? 1 : -1;
            }

            // The request is cleared because the skip target is not known here; the end macro is
            // then suppressed as for a seek.
            RequestedPlayingClip = null;
            NLESend(string.Format("<playback_update skip=\"{1}\" output_idx=\"{0}\" />", DDRIndex, seed));
            _nle_server.SkipEndMacroTrigger();
        }
        public void NLEJump(double seconds, bool noclipped)
        {
            #region HLC
            if (IsHlcPlayback)
            {
                // it does not support time movement in middle now.
                return;
            }
            #endregion
            if (PlayingPreset == null || PlayingPreset.Loading)
                return;

            // Jump is sent with speed 0, so the playhead lands paused; noclipped goes in
            // local_playback.
            NLESend(string.Format("<playback_update local_playback=\"{2}\" speed_factor_num=\"0\" speed_factor_den=\"1\" output_idx=\"{0}\" jump_delta=\"{1}\"/>", DDRIndex, seconds, noclipped ? 1 : 0));
        }
        /// <summary>
        /// Asks NLE to move playhead to pause position.
        /// </summary>
        public void NLEPause()
        {
            NLEPause(false);
        }
        private void NLEPause(bool shuttle)
        {
            #region HLC
            if (IsHlcPlayback)
            {
                SendHlcCommand(HlcCommandType.Pause);
                return;
            }
            #endregion
            if (PlayingPreset == null || PlayingPreset.Loading)
                return;

            // Passes cancel_timer false, so the title refresh timer can send this pause without
            // cancelling itself.
            NLESend(string.Format("<playback_update local_playback=\"{1}\" speed_factor_num=\"0\" speed_factor_den=\"1\" output_idx=\"{0}\" />", DDRIndex, shuttle ? 1 : 0), false);
        }
        /// <summary>
        /// Asks NLE to move playhead forward with specified speed. If the speed is 0, the same as NLEPause()
        /// </summary>
        /// <param name="speed">Speed can be negative value, to play clip reversely.</param>
        /// <param name="loop">Loop playhead back to start when it hits end point.</param>
        private void NLEResume(double speed, bool loop)
        {
            NLEResume(speed, loop, false);
        }
        private void NLEResume(double speed, bool loop, bool shuttle)
        {
            // No playback means no resume, in either mode.
            if (!HasPlayback)
                return;
            #region HLC
            if (IsHlcPlayback)
            {
                // HLC sets looping only when RecordingFileInfo is available, then resumes or
                // pauses by whether speed is nonzero.
                if (QuickTimeStubs.RecordingFileInfo.Available) // BBVS-47
                    SendHlcCommand(HlcCommandType.Loop, loop);
                if (speed != 0)
                {
                    SendHlcCommand(HlcCommandType.Resume);
                }
                else
                {
                    SendHlcCommand(HlcCommandType.Pause);
                }
                return;
            }
            #endregion
            if (PlayingPreset == null || PlayingPreset.Loading)
                return;
            // Speed is in whole percent over 100: 150.7 becomes 150, sent as 150/100 = 1.5x.
            // Negative values play backward, and 0 sends the pause form.
            speed = (int)speed;
            if (speed == 0)
            {
                NLESend(string.Format("<playback_update local_playback=\"{1}\" speed_factor_num=\"0\" speed_factor_den=\"1\" output_idx=\"{0}\" />", DDRIndex, shuttle ? 1 : 0));
            }
            else
            {
                // Loop is sent off during transition preview so the two-segment preview list does
                // not repeat.
                NLESend(string.Format("<playback_update local_playback=\"{4}\" speed_factor_num=\"{1}\" speed_factor_den=\"{2}\" output_idx=\"{0}\" loop=\"{3}\"/>", DDRIndex, (int)speed, 100, (loop && !PreviewingTransition ? 1 : 0), shuttle ? 1 : 0));
            }
        }

        /// <summary>
        /// Sends the message to NLE to trigger the media playback.
        /// </summary>
        private void NLESend(string xml, bool cancel_timer = true)
        {
            // Messages are dropped while LockNLE holds a count or before SetupNLE has run; by
            // default the title refresh timer is cancelled first.
            if (_lockCount > 0 || _nle_server == null)
                return;
            if (cancel_timer)
                _nle_server.CancelTitleTimer();
            var xmlMessage = new FrameWork.Communication3.CLR.Xml(xml);
            xmlMessage.Send(_nle_dest_name);
        }
        /// <summary>
        /// Destination every playback message is sent to; the DDR is told apart by output_idx in
        /// the message.
        /// </summary>
        private string _nle_dest_name = "playback:command";
        private NLEServer _nle_server;
        /// <summary>
        /// Sets up NLE server for this DDR
        /// </summary>
        private void SetupNLE()
        {
            if (_nle_server != null)
                _nle_server.Dispose();
            // Recreated on each DDRIndex change so its listener name carries the new index; in HLC
            // no listener is created.
            _nle_server = new NLEServer(this, !IsHlcPlayback);
        }
        int _ddrIndex = -1;
        int _columnIndex = -1;
        private static Framework.UI.Video.Playback.Configuration _playbackConfig;
        /// <summary>
        /// Extra player added after the per-column players during the first HLC setup.
        /// </summary>
        internal static Framework.UI.Video.Playback.Player _info_player;
        private Framework.UI.Video.Playback.Player _player = null;
        /// <summary>
        /// 0 based DDR index.
        /// </summary>
        public int DDRIndex
        {
            get { return _ddrIndex; }
            // Order matters: the NLE server exists before SetupPlayback hooks HlcUpdateNLE, and
            // shortcut states are pushed last.
            set
            {
                if (_ddrIndex == value)
                    return;
                _ddrIndex = value;
                SetupNLE();
                SetupPlayback();
                UpdateCSStates();
            }
        }
        #region Columns
        /// <summary>
        /// The zero based ColumnIndex matching with Column's DisplayIndex. -1 if DDR is not supported by the current switcher type.
        /// </summary>
        public int ColumnIndex
        {
            get
            {
                // Once a non-negative index is cached it is returned without another lookup; until
                // then every read searches again.
                if (_columnIndex >= 0)
                    return _columnIndex;
                var old = Column;
                // Column named "DDR" plus the 1-based index: DDRIndex 0 looks up "DDR1". Column
                // bindings are notified when the found column changes.
                Column = ColumnList.GetColumnList().GetColumnByName("DDR" + (DDRIndex + 1).ToString());
                if (old != Column)
                    NotifyPropertyChanged("Column");
                if (Column == null)
                    return -1;
                // We need always valid int value of the column index here
                _columnIndex = Column.ColumnIndex;
                // The on-output flag is refreshed from the main pane's program row when the index
                // is first cached.
                if (MainSwitcherPane != null)
                    IsCurrentlyOnOutput = MainSwitcherPane.ColumnIndexOnProgramRow == _columnIndex;
                return _columnIndex;
            }
        }
        #endregion
        public bool IsHlcPlayback
        {
            get;
            set;
        }

        private int _lockCount = 0;
        /// <summary>
        /// LockNLE and UnlockNLE nest: two locks need two unlocks before NLESend sends again, and
        /// the count never drops below 0.
        /// </summary>
        internal void LockNLE()
        {
            _lockCount++;
        }
        internal void UnlockNLE()
        {
            _lockCount = Math.Max(0, _lockCount - 1);
        }
        #endregion
        #region backup and restore methods

        public bool SupportsTransiton
        {
            get 
            { 
                // Transitions are off in HLC mode and when the content type is exactly Audio;
                // mixed types keep them.
                return !IsHlcPlayback && ContentTypes != ShortcutType.Audio;
            }
        }
        public void SyncSelection(object caller, IEnumerable<ClipModel> clips)
        {
            if (SelectionChanged != null)
            {
                // UI elements raise the event only when they hold keyboard focus, so selection
                // changes in an unfocused view do not echo to other views.
                if(!(caller is System.Windows.FrameworkElement) || (caller as System.Windows.FrameworkElement).IsKeyboardFocusWithin)
                    SelectionChanged(this, new SelectionChangedEventArgs(caller, clips));
            }
        }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public class SelectionChangedEventArgs : EventArgs
        {
            public SelectionChangedEventArgs(object caller, IEnumerable<ClipModel> clips)
            {
                Caller = caller;
                Clips = clips;
            }
            public object Caller { get; private set; }
            public IEnumerable<ClipModel> Clips { get; private set; }
        }

        public void ReloadThumbnail(ClipModel clip, bool reload)
        {
            if (ThumbnailChanged != null)
                ThumbnailChanged(this, new ClipThumbnailEventArgs { Clip = clip, NotReload = !reload });
        }
        /// <summary>
        /// The editor is created on first use; a prefix change through ShortcutsPrefix replaces it.
        /// </summary>
        public void EditTitle(PresetModel preset, ClipModel clip)
        {
            if (_titleEditor == null)
                _titleEditor = new TitleEditor(this, ShortcutsPrefix);
            _titleEditor.Edit(preset, clip);
        }
        /// <summary>
        /// Overrides shortcut prefix update, on prefix update, title editor should be refreshed.
        /// </summary>
        public override string ShortcutsPrefix
        {
            get
            {
                return base.ShortcutsPrefix;
            }
            set
            {
                if (ShortcutsPrefix == value)
                    return;
                base.ShortcutsPrefix = value;
                // A new editor is built with the new prefix; AttachShortcuts sets this property
                // each time ShortcutPrefix changes.
                _titleEditor = new TitleEditor(this, ShortcutsPrefix);
            }
        }

        #endregion
        #region event handler
        public event EventHandler<ClipsAddedEventArgs> ClipsAdded;
        public class ClipsAddedEventArgs : EventArgs
        {
            public ClipModel[] Clips { get; set; }
            /// <summary>
            /// retain caller section, when on set, clips wont be selected on add.
            /// </summary>
            public bool RetrieveSelection { get; set; }
        }
        public event EventHandler<ClipsAddStartEventArgs> ClipsAddStarted;
        public class ClipsAddStartEventArgs : EventArgs
        {
            public bool CacheSelection { get; set; }
        }
        public class ClipThumbnailEventArgs : EventArgs
        {
            public ClipModel Clip { get; set; }
            /// <summary>
            /// Explicitly omits on thumbnail update reset video playback.
            /// </summary>
            public bool NotReload { get; set; }
        }
        public event EventHandler DDRSwitchedOffMainRequested;
        public event EventHandler PlayinPresetChanged;
        #endregion
        #region window tweaks

        protected override void ProcessCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.ProcessCollectionChanged(sender, e);

            // Adding, removing or replacing presets re-evaluates CurrentPreset at the current
            // index.
            if (sender == Presets)
            {
                AssignCurrentPreset(SelectedPresetIndex);
            }
        }
        private void AssignCurrentPreset(int index)
        {
            // An index out of range or a null entry clears CurrentPreset and touches nothing else.
            if (index < 0 || Presets == null || index >= Presets.Count || Presets[index] == null)
            {
                // nullify
                CurrentPreset = null;
                return;
            }
            var oldCurrentPreset  = CurrentPreset;
            // The old preset's selection is saved and written back after switching, so returning
            // to that preset shows the same clip.
            var oldCurrentClip = oldCurrentPreset == null ? null : CurrentPreset.SelectedClip;

            if (Presets == null || index < 0 || index >= Presets.Count)
                return;

            CurrentPreset = Presets[index];

            // curent preset will be enabled perpetually.
            CurrentPreset.Enabled = true;

            if (oldCurrentPreset != null)
            {
                oldCurrentPreset.SelectedClip = oldCurrentClip;
            }


            if (CurrentPreset == null)
                return;

            // make sure something is selected on the preset
            if (CurrentPreset.Clips != null && CurrentPreset.SelectedClip == null && CurrentPreset.Clips.Count > 0)
            {
                // A preset with clips and no selection gets its first clip selected, so Play below
                // has a clip to queue.
                CurrentPreset.SelectedClip = CurrentPreset.Clips[0];
            }

            // automatically start playing the new clip and move the playhead on the first loaded clip of the new preset
            if (CurrentPreset != PlayingPreset)
            {
                // If the old preset has nothing running (none, no clip or paused), the new preset
                // becomes the playing one and its selection is queued paused at its clip-in. If a
                // clip is running, it keeps playing and the new preset only has its PlayingClip
                // cleared.
                PresetModel old_preset = PlayingPreset;
                if (old_preset == null || old_preset.PlayingClip == null || old_preset.PlayingClip.IsPaused)
                {
                    // cancel the playing of the previous clip
                    if (old_preset != null)
                    {
                        old_preset.PlayingClip = null;
                    }

                    PlayingPreset = CurrentPreset;

                    Play(CurrentPreset.SelectedClip, true);
                }
                else
                {
                    // paused so we can start from where we stopped before
                    CurrentPreset.PlayingClip = null;
                }
            }
            // Clip info for the new current preset is loaded after the switch.
            CurrentPreset.LoadClipsInfo();
        }
        private void AttachShortcuts(string prefix)
        {
            _shortcutPrefix = prefix;

            // specify default class name for shortcut prefix
            ShortcutsPrefix = prefix;
            // Handlers are named from the prefix, "ddr1" giving "ddr1_add_to_playlist". Adding to
            // a playlist waits, for up to 1000 ms, until the target preset stops loading, so rapid
            // additions are handled one at a time.
            AttachToShortcut(prefix + "_add_to_playlist", AddToPlaylistHandler, state => !(PlayingPreset ?? CurrentPreset).Loading, null, 1000);
            // attach to NLE recordings update and set thumbnail
            AttachToShortcut(prefix + "_add_to_playlist_updated", AddToPlaylistUpdatedHandler);
            AttachToShortcut(prefix + "_add_to_playlist_finished", AddToPlaylistFinishedHandler);
            AttachToShortcut(prefix + "_set_clip_thumbnail", SetClipThumbnail);
            AttachToShortcut(prefix + "_set_currentframe_as_thumbnail", (s, e) => SetThumbnailToClip());
            AttachToShortcut(prefix + "_request_timecode_update", OnTimecodeUpdateRequested);
            // A play-speed value that cannot convert to an integer is ignored.
            AttachToShortcut(prefix + "_playspeed", (s, e) =>
            {
                try
                {
                    (PlayingPreset ?? CurrentPreset).Speed = Convert.ToInt32(e.Value);
                }
                catch
                {
                }
            });

            UpdateCSStates();
        }


        private void MainTBarStatusChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs only while ToggleAutoPlay has started watching the T-bar.
            if (!watchingTBar)
                return;

            NetUtilities.InvokeIfNecessary(() =>
            {
                var preset = CurrentPreset;
                if (preset == null)
                    return;

                int index = preset.AutoPlaySwitcherIndex;
                var panes = Components.UI.Services.Interfaces.Services.ServiceResolver.ResolveService<Services.Interfaces.Services.ISwitcherPanesCollection>();

                if (panes == null || panes.Count <= index)
                    return;
                var pane = index >= 0 && index < panes.Count ? panes[index] : null;
                if (pane == null)
                    return;

                // Once the auto-play pane's T-bar is back at the top, watching stops and
                // ToggleAutoPlay is retried 300 ms later on the UI thread; the one-shot timer
                // disposes itself.
                if (pane.IsMainTBarAtTop)
                {
                    watchingTBar = false;
                    pane.RemoveMainTBarStatusWatcher(MainTBarStatusChanged);
 
                    System.Threading.Timer timer = null;
                    timer = new System.Threading.Timer(dummy =>
                    {
                        NetUtilities.InvokeIfNecessary(() =>
                        {
                            timer.Dispose();
                            ToggleAutoPlay();
                        });
                    }, null, 300, -1);
                }
            });
        }
        bool watchingTBar = false;

        #region show on command
        /// <summary>
        /// Set while a polling task waits for CanUseShowOn, so a second toggle meanwhile does
        /// nothing.
        /// </summary>
        private bool _togglingAutoplay = false;
        public void ToggleAutoPlay()
        {
            var preset = PlayingPreset ?? CurrentPreset;
            if (preset == null)
                return;

            Services.Interfaces.Entities.ISwitcherPane optional;
            // Show ON works only on a pane in MIX mode; a missing pane or another mode ignores the
            // toggle.
            var determined = GetShowOnSwitcherPane(out optional);

            // Show ON is only operated on a pane in MIX mode, we wait until a running MIX transition is finished.
            if (determined == null || !determined.MixMode)
                return;
            if (AutoPlayInActivated && determined.IsMainTBarMoving)
                return;
            // A T-bar move during Show ON ignores the toggle; a move before it starts watching,
            // and MainTBarStatusChanged calls back once the T-bar is at the top.
            if (!AutoPlayInActivated && determined.IsMainTBarMoving)
            {
                // at MIX transition, click on the AUTO again later
                if (!watchingTBar)
                {
                    watchingTBar = true;
                    determined.AddMainTBarStatusWatcher(MainTBarStatusChanged);
                }
                return;
            }
            if (watchingTBar)
            {
                watchingTBar = false;
                determined.RemoveMainTBarStatusWatcher(MainTBarStatusChanged);
            }

            // Toggling while Show ON is active takes it off air.
            if (AutoPlayInActivated)
            {
                AutoPlayOut();
            }
            else
            {
                // wait here
                lock (this)
                {
                    if (_togglingAutoplay)
                        return;

                    // try re-selecting playing clip
                    if (PlayingClip == null)
                    {
                        // With no playing clip, a selected regular clip is queued paused. A
                        // missing or bound-transition selection is replaced by PlayingClip, which
                        // is null on this path, and the null check below then ends the toggle.
                        var pp = preset.SelectedClip;
                        if (pp == null || pp.IsBoundTransition)
                            (PlayingPreset ?? CurrentPreset).SelectedClip = PlayingClip;
                        else if (PlayingClip != pp)
                            Play(pp, true);
                    }

                    // request SHOW ON
                    if (CanUseShowOn)
                    {
                        if (PlayingClip == null)
                            return;
                        AutoPlayIn();
                        return;
                    }
                    // CanUseShowOn was false, so the polling task below is started and the flag
                    // blocks repeat toggles.
                    _togglingAutoplay = true;
                }

                int tries = 0;
                // Polls CanUseShowOn every 100 ms, 21 times (about 2.1 s), running AutoPlayIn on
                // the UI thread on success; otherwise a timeout notice is posted. The toggling
                // flag is cleared either way.
                Task task = new Task(() =>
                {
                    var showNotification = true;
                    do
                    {
                        if (CanUseShowOn)
                        {
                            // finally triggered show
                            NetUtilities.InvokeIfNecessary(() =>
                            {
                                // auto play called successfully we'll cancel the notification
                                showNotification = false;
                                AutoPlayIn();
                            });
                            break;
                        }
                        System.Threading.Thread.Sleep(100);

                    } while (tries++ < 20);
                    lock (this)
                    {
                        _togglingAutoplay = false;
                    }
                    if (showNotification)
                    {
                        Config.NotificationSystem.Instance.AddMessage("Could not perform \"Show ON PGM\" due to timeout! please try again");
                    }
                });
                task.Start();
            }
        }
        public Services.Interfaces.Entities.ISwitcherPane GetShowOnSwitcherPane(out Services.Interfaces.Entities.ISwitcherPane onPGMPane)
        {
            onPGMPane = null;
            var preset = (PlayingPreset ?? CurrentPreset);
            if (preset == null)
                return null;
            // On-PGM Show ON takes pane 0 and hands back the configured pane as onPGMPane: index 2
            // with OnPGMAutoPlay returns panes[0] and onPGMPane panes[2]; without it, panes[2]. A
            // missing service or index gives null.
            bool useOnPGM = preset.OnPGMAutoPlay && preset.AutoPlaySwitcherIndex > 0;
            int panelIndex = useOnPGM ? 0 : preset.AutoPlaySwitcherIndex;
            Services.Interfaces.Services.ISwitcherPanesCollection panes = Components.UI.Services.Interfaces.Services.ServiceResolver.ResolveService<Components.UI.Services.Interfaces.Services.ISwitcherPanesCollection>();

            if (panes == null || panes.Count <= panelIndex)
                return null;
            if (useOnPGM)
            {
                var determined = preset.AutoPlaySwitcherIndex;
                onPGMPane = determined >= 0 && determined < panes.Count ? panes[determined] : null;
            }
            if (panelIndex < 0 || panelIndex >= panes.Count)
                return null;
            return panes[panelIndex];
        }
        public void AutoPlayIn(bool forcePlay = false)
        {
            // The output flag is refreshed from the main pane before Show ON starts.
            if (MainSwitcherPane != null)
                IsCurrentlyOnOutput = ColumnIndex == MainSwitcherPane.ColumnIndexOnProgramRow;

            Services.Interfaces.Entities.ISwitcherPane optional; // set if default Show ON was applied 
            var switcherPane = GetShowOnSwitcherPane(out optional);

            // no pane available
            if (switcherPane == null)
                return;

            if (optional != null)
            {
                // The on-PGM pane has this DDR's prefix put on row A before the switch.
                optional.SetRowA(this.ShortcutPrefix);
            }
            if (switcherPane == null)
                return;

            var current = PlayingPreset ?? CurrentPreset;
            // make sure preset has transition or a BKGD transition was set to the switcher.

            Action back = () =>
            {
                // back applies the out transition: for BKGD the pane's current index is saved once
                // and the preset's out transition set, otherwise a saved index is restored. It
                // then hooks the T-bar handler so a manual T-bar move ends Show ON.
                if (current.AutoPlayOutTransitionType == preset_type.Types.autoplay_transition_type_enum.BKGD)
                {
                    if (!_currentBackgroundTransitionIndex.HasValue)
                        _currentBackgroundTransitionIndex = switcherPane.SelectedTransitionIndex;
                    switcherPane.SetAutoPlayTransition(PlayingPreset.AutoPlayOutSelectedTransitionIndex);
                }
                else if (_currentBackgroundTransitionIndex.HasValue)
                {
                    var lastBkgd = _currentBackgroundTransitionIndex.Value;
                    _currentBackgroundTransitionIndex = null;
                    switcherPane.SetAutoPlayTransition(lastBkgd);
                }
                switcherPane.PropertyChanged += switcherPane_PropertyChanged;
            };
            // play sends a forced single-clip list in playlist mode, then either plays the clip at
            // once (forcePlay) or sets the flag and goes through TransportPlay.
            Action play = () =>
            {
                if (!current.SingleClipEnabled)
                    NLESendList(current, current.PlayingClip, true);

                if (forcePlay)
                {
                    Play(current.PlayingClip, false);
                    AutoPlayInActivated = true;
                }
                else
                {
                    AutoPlayInActivated = true;
                    TransportPlay();
                }
            };
            // A DDR already on the program row skips the switcher move: only back and play run.
            if (optional != null)
            {
                // the DDR is already on the program row of the Show ON pane
                if (optional.SwitcherPaneColumnIndex == switcherPane.ColumnIndexOnProgramRow)
                {
                    back();
                    play();
                    return;
                }
            }
            else
            {
                var column = ColumnList.GetColumnList().GetColumnByName("DDR" + (DDRIndex + 1).ToString());
                if (column != null && column.ColumnIndex == switcherPane.ColumnIndexOnProgramRow)
                {
                    back();
                    play();
                    return;
                }
            }

            if (current.AutoPlayInTransitionType == preset_type.Types.autoplay_transition_type_enum.BKGD)
            {
                _currentBackgroundTransitionIndex = switcherPane.SelectedTransitionIndex;
                switcherPane.SetAutoPlayTransition(PlayingPreset.AutoPlayInSelectedTransitionIndex);
            }
            else
            {
                _currentBackgroundTransitionIndex = null;
            }

            // all transitions will be CUT if clip is too short for the transition time.
            bool cut = current.AutoPlayInTransitionType == preset_type.Types.autoplay_transition_type_enum.SHOW_ON || (PlayingClip != null && PlayingClip.CalculatedDuration < (switcherPane.BackgroundTransitionSpeed * 2 * (PlayingPreset.Speed / 100.0) * (PlayingClip.Speed / 100.0)));

            // Every in transition becomes a cut when the clip is shorter than twice the pane's
            // speed at playback rate: speed 1.5, preset and clip at 100 give 3.0 s, so a 2.5 s
            // clip cuts and a notice is shown (not for SHOW_ON, which always cuts).
            if (cut && current.AutoPlayInTransitionType != preset_type.Types.autoplay_transition_type_enum.SHOW_ON)
            {
                Config.NotificationSystem.Instance.AddMessage("Transition was skipped because it was too long for SHOW ON.");
            }

            switcherPane.PropertyChanged -= switcherPane_PropertyChanged;
            // On-PGM uses "V" plus the switcher index, such as "V2"; otherwise the DDR prefix is
            // the source taken to air.
            var name = optional != null ? "V" + current.AutoPlaySwitcherIndex : ShortcutsPrefix;
            switcherPane.DoAutoPlay(name, cut, () =>
            {
                // After the switcher acts, the T-bar is sampled every 100 ms: the loop ends when
                // it returns to 0 after moving, or after more than ten samples in a row equal to
                // the first reading.
                Task.Run(() =>
                {
                    var position = switcherPane.TBarPosition;
                    // latcen between sends the value (separately)
                    System.Threading.Thread.Sleep(100);
                    var no_move_try = 0;

                    var last_pos = position;
                    var ever_moved = false;
                    do
                    {
                        position = switcherPane.TBarPosition;

                        if (!ever_moved)
                            ever_moved = position != 0;
                        else if (position == 0)
                        {
                            break;
                        }

                        if (last_pos == position)
                        {
                            if (++no_move_try > 10)
                                break;
                        }
                        else
                            no_move_try = 0;
                        System.Threading.Thread.Sleep(100);
                    } while (true);
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        // Back at 0 means the transition finished, so the out transition is armed;
                        // any other position ends Show ON.
                        if (position == 0)
                            back();
                        else
                            AutoPlayInActivated = false;
                    });
                });
            });
            play();
        }
        private void switcherPane_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only T-bar changes count; the handler unhooks itself and ends Show ON as a manual
            // T-bar move.
            if (e.PropertyName != "TBarPosition")
                return;
            (sender as Services.Interfaces.Entities.ISwitcherPane).PropertyChanged -= switcherPane_PropertyChanged;
            AutoPlayOut(true);
        }
        public void AutoPlayOut(bool manual_tbar = false)
        {
            Services.Interfaces.Entities.ISwitcherPane optional;
            Services.Interfaces.Entities.ISwitcherPane switcherPane = GetShowOnSwitcherPane(out optional);

            if (switcherPane == null)
                return;
            // The T-bar handler is unhooked before any check so it cannot call AutoPlayOut a
            // second time.
            switcherPane.PropertyChanged -= switcherPane_PropertyChanged;

            if ((PlayingPreset ?? CurrentPreset) == null || !AutoPlayInActivated)
                return;

            // was showing on, it should be reset
            AutoPlayOutActivated = true;

            // With the DDR on both program and preview rows there is nothing to transition to, so
            // listeners are only asked to switch off when it plays.
            if (ColumnIndex == switcherPane.ColumnIndexOnProgramRow && ColumnIndex == switcherPane.ColumnIndexOnPreviewRow)
            {
                if (IsPlaying && DDRSwitchedOffMainRequested != null)
                    DDRSwitchedOffMainRequested(this, new EventArgs());
                return;
            }

            // push fade for AUTO ON
            if (PlayingPreset.AutoPlayOutTransitionType == preset_type.Types.autoplay_transition_type_enum.BKGD)
            {
                // BKGD out saves the pane's transition once and sets the preset's out transition,
                // which the AutoPlayInActivated setter restores later.
                if (!_currentBackgroundTransitionIndex.HasValue)
                    _currentBackgroundTransitionIndex = switcherPane.SelectedTransitionIndex;
                switcherPane.SetAutoPlayTransition(PlayingPreset.AutoPlayOutSelectedTransitionIndex);
            }

            bool cut = false;
            // Unless the T-bar was moved by hand, a cut is chosen when the T-bar is not at the
            // top, the transition index is 0, the out type is SHOW_ON, or the clip is too short as
            // in AutoPlayIn. The switcher then takes Black or preview.
            if (!manual_tbar)
            {
                // clip is too short to take a time for transition to occur for the current ddr, we control transition.
                cut = !switcherPane.IsMainTBarAtTop || switcherPane.SelectedTransitionIndex == 0 || PlayingPreset.AutoPlayOutTransitionType == preset_type.Types.autoplay_transition_type_enum.SHOW_ON ||// zero means the current is a cut transition
                PlayingClip != null && PlayingClip.CalculatedDuration < (switcherPane.BackgroundTransitionSpeed * 2 * (PlayingPreset.Speed / 100.0) * (PlayingClip.Speed / 100.0));
                // Out to black takes the switcher's Black source to air; otherwise preview is taken.
                if (_autoPlayOutToBlack)
                    switcherPane.DoAutoPlay("Black", cut);
                else
                    switcherPane.DoAutoPlay("", cut);
            }

            // A cut finishes at once, so the flags are cleared now; otherwise a task watches the
            // T-bar as in AutoPlayIn.
            if (cut && !manual_tbar)
            {
                if (IsPlaying && DDRSwitchedOffMainRequested != null)
                    DDRSwitchedOffMainRequested(this, null);

                AutoPlayInActivated = false;
                AutoPlayOutActivated = false;
            }
            else
            {
                // wait till the effect ends
                Task.Run(() =>
                {
                    double position = switcherPane.TBarPosition;

                    // latcen between sends the value (separately)
                    System.Threading.Thread.Sleep(100);
                    var no_move_try = 0;

                    var last_pos = position;
                    var ever_moved = false;
                    do
                    {
                        position = switcherPane.TBarPosition;

                        if (!ever_moved)
                            ever_moved = position != 0;
                        else if (position == 0)
                        {
                            break;
                        }

                        if (last_pos == position)
                        {
                            if (++no_move_try > 10)
                                break;
                        }
                        else
                            no_move_try = 0;
                        System.Threading.Thread.Sleep(100);
                    } while (true);
                    if (PlayingPreset != null)
                    {
                        // After the T-bar settles, the DDR is switched off and the flags cleared
                        // unless auto play continues on switcher 0.
                        if (!PlayingPreset.AutoPlayEnabled || PlayingPreset.AutoPlaySwitcherIndex != 0)
                        {
                            NetUtilities.InvokeIfNecessary(() =>
                            {
                                if (DDRSwitchedOffMainRequested != null)
                                    DDRSwitchedOffMainRequested(this, null);
                                AutoPlayInActivated = false;
                                AutoPlayOutActivated = false;
                            });
                        }
                    }
                });
            }
        }
        #endregion
        #region transport control methods
        public void TransportPlay()
        {
            // A selected bound transition with nothing running previews that transition instead of
            // playing.
            if (CurrentPreset != null && CurrentPreset.SelectedClip != null && CurrentPreset.SelectedClip.IsBoundTransition)
            {
                // showing preiew transition countdown and transition marker changes on timeline editor.
                if (PlayingClip == null || PlayingClip.IsPaused)
                {
                    PreviewTransition(CurrentPreset.SelectedClip);
                    return;
                }
            }
            if (PlayingClip == null)
            {
                var preset = PlayingPreset ?? CurrentPreset;
                var selected = preset.SelectedClip;
                // With no playing clip, the selected clip or the first non-transition clip becomes
                // the playing one and is sought to ClipIn muted; in single mode the preset's
                // playlist is updated first. An empty preset plays nothing.
                if (selected == null)
                    selected = preset.Clips.FirstOrDefault(x => !x.IsBoundTransition);
                var clip = selected;
                if (clip != null)
                {
                    // simulate moving playhead to selected clip
                    preset.PlayingClip = clip;
                    if (preset.SingleClipEnabled)
                    {
                        preset.UpdatePlaylist(clip, false);
                    }
                    Seek(PlayingPreset, PlayingPreset.PlayingClip.ClipIn, true);
                }
                else
                {
                    // no clip, no play
                    return;
                }
            }
            else
            {
                // Move the playhead to in
                if (PlayingPreset == CurrentPreset)
                {
                    // When playing and current preset are the same, the selection follows the
                    // playhead.
                    CurrentPreset.SelectedClip = PlayingPreset.PlayingClip;
                }

                // The playhead is at the end of the clip: restart from the first clip (playlist mode) or from the clip in.
                if (PlayingPreset.PlayingClip.IsPaused && PlayingPreset.CurrentTime >= (PlayingPreset.PlayingClip.SafeClipOut - 0.1))
                {
                    // A clip paused within 0.1 s of its end restarts: playlist mode goes back to
                    // the first clip, then the playhead is sought to ClipIn.
                    if (!PlayingPreset.SingleClipEnabled && PlayingPreset.PlayingClip != PlayingPreset.Clips[0])
                        PlayingPreset.PlayingClip = PlayingPreset.Clips[0];
                    Seek(PlayingPreset, PlayingPreset.PlayingClip.ClipIn, true);
                }
            }
            // Ends by playing unpaused, which also cancels Show ON inside Play.
            Play(PlayingPreset.PlayingClip, false);
        }
        public void DoTransport(int seed)
        {
            DoTransport(seed, false);
        }
        public void DoTransport(int seed, bool forcePause, bool transition = false, ClipModel index_clip = null)
        {
            if (this == null || PlayingPreset == null || PlayingPreset.Clips.Count <= 0)
                return;

            #region Extended Clip Start Processing
            // Stepping back more than 3 s into a clip only rewinds to its ClipIn and keeps the run
            // state: ClipIn 0 at CurrentTime 5 seeks to 0.
            if (PlayingClip != null && seed == -1 && PlayingPreset.CurrentTime > PlayingClip.ClipIn + 3)
            {
                bool play = (!forcePause && !PlayingClip.IsPaused);
                NLESeek(PlayingClip, PlayingClip.ClipIn, true);
                if (play)
                    NLEResume(PlayingPreset.Speed, PlayingPreset.LoopEnabled);
                return;
            }

            // With transitions and the transition flag, Skip steps by display index; if it finds
            // nothing, index stepping below is used.
            if (SupportsTransiton && transition && Skip(seed))
                return;
            #endregion

            // The start index is index_clip when it is in the list, else the playing clip's index,
            // else 0.
            int plID = PlayingPreset.PlayingClip == null ? 0 : ((index_clip != null && PlayingPreset.Clips.Contains(index_clip)) ? PlayingPreset.Clips.IndexOf(index_clip) : (PlayingPreset.Clips.Contains(PlayingPreset.PlayingClip) ? PlayingPreset.Clips.IndexOf(PlayingPreset.PlayingClip) : 0));
            int start = plID;
            ClipModel item = null;
            bool overflow = false;
            do
            {
                // Steps by seed, wrapping both ways, until a valid clip is found or it is back at
                // the start. With 5 clips, 0 - 1 gives Min(4, 5 + 1 + 1) = 4, and 4 + 1 gives 5 %
                // 5 = 0. A second backward wrap stops the walk.
                plID += seed;
                if (plID < 0)
                {
                    if (overflow) break;
                    overflow = true;
                    plID = Math.Min(PlayingPreset.Clips.Count - 1, PlayingPreset.Clips.Count - plID + 1);
                }
                plID %= PlayingPreset.Clips.Count;
                item = PlayingPreset.Clips[plID];
            } while (!item.IsValid && plID != start);

            if (item == null)
                return;

            // The run state is read before selection changes, so the new clip keeps running only
            // if the old one was running.
            bool playing = IsPlaying;
            // When the target is already selected it is queued if needed and sought to ClipIn;
            // otherwise it is only selected. Play then pauses when forced, when nothing plays or
            // when nothing was running.
            if (PlayingPreset.SelectedClip == item)
            {
                if (PlayingPreset.PlayingClip != item)
                {
                    Play(item, true);
                }
                Seek(PlayingPreset, item.ClipIn, true);
            }else
            {
                PlayingPreset.SelectedClip = item;
            }
            Play(item, forcePause || PlayingPreset.PlayingClip == null || !playing);
        }
        #endregion
        #endregion
        #region Shortcut callbacks
        private void OnTimecodeUpdateRequested(object sender, Shortcuts.ShortcutEventArgs e)
        {
            // Sends the playing preset's current time on request; PlayingPreset must be set.
            _nle_server.SendTimecodeUpdate(PlayingPreset.CurrentTime);
        }
        private void AddToPlaylistHandler(object sender, Shortcuts.ShortcutEventArgs e)
        {
            // trigger new clip list
            if (!e.HasValue("filename") || !(e.GetValue("filename") is string))
                return;
            // A missing, non-string or empty filename adds nothing.
            string filename = (string)e.GetValue("filename");
            if (string.IsNullOrEmpty(filename))
                return;
            // additional parameters
            #region extract parameters
            bool recording = e.HasValue("recording") && e.GetValue("recording") is bool ? (bool)e.GetValue("recording") : false;
            string comment = e.HasValue("comment") ? e.GetValue("comment").ToString() : "";
            string alias = e.HasValue("alias") ? e.GetValue("alias").ToString() : "";
            string tag = e.HasValue("clip_tag") ? e.GetValue("clip_tag").ToString() : "";
            // "playlists" is a comma list of preset indexes: "0,2" targets Presets[0] and
            // Presets[2], out-of-range indexes are dropped, and a non-number throws. "current"
            // adds the current preset, and an empty result falls back to it.
            var playlistIndex = e.HasValue("playlists") && e.GetValue("playlists") is string ?
                e.GetValue("playlists").ToString().Split(',').Select(x => int.Parse(x)).Where(x => x >= 0 && x < Presets.Count).Select(x => Presets[x]).ToArray() :
                new PresetModel[] { };
            // always add to current playlist
            if (e.HasValue("current") && e.GetValue("current") is bool && ((bool)e.GetValue("current")) && !playlistIndex.Contains(CurrentPreset))
                playlistIndex = playlistIndex.Union(new[] { CurrentPreset }).ToArray();
            // ignore empty / non-existing playlists
            if (playlistIndex.Length < 1)
                playlistIndex = playlistIndex.Union(new[] { CurrentPreset }).ToArray();
            #endregion

            ThreadSafeList<ClipModel> syncData = new ThreadSafeList<ClipModel>();

            foreach (var preset in playlistIndex)
            {
                // Loading stays set until clip info loads, which keeps queued add_to_playlist
                // calls waiting on their check.
                preset.Loading = true;


                // Only the current preset can select the new clip, and only with "select";
                // ClipsAddStarted tells views whether to keep their selection.
                bool selectOnAdd = preset == CurrentPreset && e.HasValue("select") ? Convert.ToBoolean(e.GetValue("select")) : false;
                if (preset == CurrentPreset)
                {
                    if (ClipsAddStarted != null)
                        ClipsAddStarted(this, new ClipsAddStartEventArgs { CacheSelection = !selectOnAdd });

                }
                // Replay applies only to DDR 0 or 1 and only when the target is the playing
                // preset; an empty playing preset instead gets the new clip moved to the playhead.
                bool replay = e.HasValue("replay") && (bool)e.GetValue("replay") &&
                    (DDRIndex == 0 || DDRIndex == 1);
                replay &= (PlayingPreset == preset);

                bool movePlayhead = !replay && (PlayingPreset == preset) && (preset.Clips.Count < 1);

                // Index comes from "index"; the path is converted; recording clips skip thumbnail
                // loading; selection is kept unless selecting.
                ClipModel clip = AddFile(
                    preset,
                    filename,
                    e.HasValue("index") ? Convert.ToInt32(e.GetValue("index")) : (int?)null,
                    true,
                    recording,
                    false,
                    !selectOnAdd);
                if (clip != null)
                {
                    clip.IsRecording = recording;
                    clip.Tag = tag;
                    clip.Comment = comment;
                    if (!string.IsNullOrEmpty(alias))
                        clip.Alias = alias;
                    if(e.HasValue("chop_index") && e.GetValue("chop_index") is int)
                        clip.ChopIndex = (int)e.GetValue("chop_index");
                    // save time
                    if (e.HasValue("timecode") && e.GetValue("timecode") is double)
                        clip.Duration = (double)e.GetValue("timecode");
                    if (e.HasValue("inpoint") && e.GetValue("inpoint") is double)
                        clip.ClipIn = (double)e.GetValue("inpoint");
                    if (e.HasValue("outpoint") && e.GetValue("outpoint") is double)
                        clip.ClipOut = (double)e.GetValue("outpoint");
                    if (e.HasValue("speed"))
                    {
                        try
                        {
                            clip.Speed = (double)e.GetValue("speed");
                        }
                        catch
                        {
                            // A bad speed value clears Loading before the error goes up, so the
                            // preset is not left blocking the queue.
                            preset.Loading = false;
                            throw;
                        }
                    }

                    clip.JustAdded = true;
                    syncData.Add(clip);

                    // After info loads, on the UI thread: Loading is cleared, indices rebuilt, the
                    // clip optionally selected and ClipsAdded raised for the current preset.
                    // Replay or an empty preset then queues the clip, and replay also toggles Show
                    // ON.
                    preset.LoadClipsInfo(new[] { clip }, (IEnumerable<ClipModel> c) =>
                    {
                        NetUtilities.InvokeIfNecessary(() =>
                        {
                            preset.Loading = false;
                            preset.UpdateDisplayIndices();

                            if (selectOnAdd)
                                preset.SelectedClip = clip;

                            clip.NotifyAllProperties();

                            if (preset == CurrentPreset)
                            {
                                if (ClipsAdded != null)
                                    ClipsAdded(this, new ClipsAddedEventArgs { Clips = new[] { clip }, RetrieveSelection = !selectOnAdd });
                            }

                            // check if we have to move playhead after the clip was added
                            if (movePlayhead || replay)
                            {
                                Play(clip, true);
                            }

                            if (replay)
                            {
                                ToggleAutoPlay();
                            }

                        });
                    });
                }
                else
                    preset.Loading = false;
            }

            // defer thumbnail
            if (recording)
            {
                // Recording clips get their thumbnails deferred, from "thumbnail_path" when given.
                var defered_thumbnail = e.HasValue("thumbnail_path") ? e.GetValue("thumbnail_path").ToString() : null;
                ThumbnailGenerator.Instance.AddDeferedThumbnail(syncData.ToArray(), defered_thumbnail);
            }
        }
        private void AddToPlaylistUpdatedHandler(object sender, Shortcuts.ShortcutEventArgs e)
        {
            if (!e.HasValue("filename") || !(e.GetValue("filename") is string))
                return;
            string path = (string)e.GetValue("filename");

            // Marks the file as recording here, which retires any polling reader for it, then
            // updates every clip with that path in any letter case.
            AddCurrentlyRecordingItem(path);

            foreach (var preset in Presets)
            {
                // update durations
                ClipModel[] items = (preset.Clips.Where(x => string.Compare(x.Path, path, true) == 0)).ToArray();
                if (e.HasValue("timecode") && e.GetValue("timecode") is double)
                {
                    double timecode = (double)e.GetValue("timecode");
                    foreach (var item in items)
                        item.Duration = timecode;
                }

                // chop_index picks one recorded clip; a new out point past its duration grows the
                // duration first: duration 40 with out 42 sets both to 42.
                if (e.HasValue("chop_index") && e.GetValue("chop_index") is int)
                {
                    int chopIndex = (int)e.GetValue("chop_index");
                    ClipModel currentRecordedItem = items.FirstOrDefault(x => x.ChopIndex == chopIndex);
                    if (currentRecordedItem != null)
                    {
                        if (e.HasValue("in") && e.GetValue("in") is double)
                        {
                            currentRecordedItem.ClipIn = (double)e.GetValue("in");
                        }
                        if (e.HasValue("out") && e.GetValue("out") is double)
                        {
                            var clipOut = (double)e.GetValue("out");
                            if (currentRecordedItem.Duration < clipOut)
                                currentRecordedItem.Duration = clipOut;
                            currentRecordedItem.ClipOut = clipOut;
                        }
                    }
                }
            }

        }
        private void AddToPlaylistFinishedHandler(object sender, Shortcuts.ShortcutEventArgs e)
        {
            // Finished recordings reset clip states through ClearRecordingItems.
            string path = e.HasValue("filename") ? e.GetValue("filename") as string : null;
            if (string.IsNullOrEmpty(path))
                return;
            ClearRecordingItems(path);
        }

        private void SetClipThumbnail(object sender, Shortcuts.ShortcutEventArgs e)
        {
            if (CurrentPreset == null || !e.HasValue("record_filename") || !e.HasValue("thumbnail_filename") || !e.HasValue("chop_index"))
                return;
            string filename = e.GetValue("record_filename") as string;
            string thumbnailFilename = e.GetValue("thumbnail_filename") as string;
            int chopIndex = (int)e.GetValue("chop_index");
            // Matched by exact path and chop index in the current preset only.
            var item = CurrentPreset.Clips.FirstOrDefault(x => x.Path == filename && x.ChopIndex == chopIndex);
            if (item != null)
            {
                item.SetThumbnail(thumbnailFilename, true);
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Copies a title file into the preset's directory, returns the new path or the given path if nothing was copied.
        /// </summary>
        public static string CopyTitleToSession(PresetModel preset, string path, Action showDialog = null)
        {
            // Only existing .cgxml and .cgxml2 files are copied; anything else returns the path
            // unchanged.
            if (string.IsNullOrEmpty(path))
                return path;
            string extension = ExtensionMethods.GetFileExtension(path);
            if (string.Compare(extension, ".cgxml", true) != 0 && string.Compare(extension, ".cgxml2", true) != 0)
                return path;
            if (!System.IO.File.Exists(path))
                return path;
            if (showDialog != null)
                showDialog();

            string directory = preset.Directory;
            if (!string.IsNullOrEmpty(directory))
            {
                // The name is a yyMMddhhmm stamp (hh is the 12-hour clock); when taken, a dash and
                // a counter padded to four digits are added, starting at 0002. An empty preset
                // directory returns the original path.
                string target = directory + "\\" + DateTime.Now.ToString("yyMMddhhmm") + ".cgxml2";
                long counter = 1;
                while (System.IO.File.Exists(target))
                {
                    counter++;
                    string suffix = counter.ToString().PadLeft(4, '0');
                    target = directory + "\\" + DateTime.Now.ToString("yyMMddhhmm-") + suffix + ".cgxml2";
                }
                System.IO.Directory.CreateDirectory(directory);
                TitleEditor.CopyTitleToSession(path, target);
                return target;
            }
            return path;
        }
        internal virtual void OnThumbnailChanged(ClipModel clip)
        {
            if (clip == null || clip.IgnoreThumbnailOnLoad || clip.IsTranscoding)
                return;
            OnThumbnailChanged(clip, true);
        }
        /// <summary>
        /// The event is raised asynchronously on the UI thread; ignored and transcoding clips raise
        /// nothing.
        /// </summary>
        internal virtual void OnThumbnailChanged(ClipModel clip, bool reload)
        {
            if (clip == null || clip.IgnoreThumbnailOnLoad || clip.IsTranscoding)
                return;
            if (ThumbnailChanged != null)
            {
                NetUtilities.BeginInvokeIfNecessary(() =>
                {
                    ThumbnailChanged(this, new ClipThumbnailEventArgs { Clip = clip, NotReload = !reload });
                });
            }
        }
        private void ClearRecordingItems(string path)
        {
            // ignore empty path
            if (string.IsNullOrEmpty(path))
                return;

            foreach (var preset in Presets)
            {
                // hook main thread
                NetUtilities.InvokeIfNecessary(() =>
                {
                    // On the UI thread, clips with this path in any letter case stop recording,
                    // and the invalid ones get duration 0.
                    ClipModel[] items = (preset.Clips.Where(x => string.Compare(x.Path, path, true) == 0)).ToArray();

                    // the recording has finished, reset the recording state
                    foreach (var item in items.Where(x => x.IsRecording).ToArray())
                    {
                        item.IsRecording = false;
                        if(!item.IsValid)
                            item.Duration = 0;
                    }

                    // reload invalid clips once the file can be opened
                    var invalidItems = items.Where(x => !x.IsValid).ToArray();
                    if (invalidItems.Length != 0)
                    {
                        // Invalid clips are retried in the background: up to 11 rounds try to open
                        // every file, sleeping 50 ms after a failure; their info is then reloaded,
                        // the playlist updated and thumbnails refreshed.
                        Task.Run(() =>
                        {
                            // check if is still unavailable item
                            for (int i = 0; i <= 10; i++)
                            {
                                bool available = true;
                                foreach (var item in invalidItems)
                                {
                                    try
                                    {
                                        var x = System.IO.File.OpenRead(item.Path);
                                        x.Close();
                                        x.Dispose();
                                    }
                                    catch
                                    {
                                        available = false;
                                        System.Threading.Thread.Sleep(50);
                                        break; // busy to wait
                                    }
                                }
                                if (available)
                                    break;
                            }

                            // request file info(update the clip duration)
                            foreach (var item in invalidItems)
                                item.InfoLoaded = false;
                            NetUtilities.InvokeIfNecessary(() =>
                            {
                                ClipInfoLoader.Instance.Add(invalidItems, () =>
                                {
                                    NetUtilities.InvokeIfNecessary(() => preset.UpdatePlaylist(null, false));
                                });
                            });

                            foreach (var item in invalidItems)
                                OnThumbnailChanged(item, true);
                        });
                    }
                });
                // The path is lower-cased to match the recording list.
                path = path.ToLower();
                if (_currentlyRecordingPaths.Contains(path))
                    _currentlyRecordingPaths.Remove(path);

                // reset clips still marked as recording a little later
                System.Threading.Timer timer = null;
                // After 200 ms, once this path is no longer listed and its reader is absent or
                // reports it finished, every clip still marked recording in this preset is
                // reloaded and marked finished; the one-shot timer disposes itself.
                timer = new System.Threading.Timer(state =>
                {
                    NetUtilities.BeginInvokeIfNecessary(() =>
                    {
                        var finishedItems = preset.Clips.Where(item => item.IsRecording && !_currentlyRecordingPaths.Contains(path)
                            && (!_infoReaders.ContainsKey(path) || !_infoReaders[path].Value.CheckRecording())).ToArray();
                        ClipInfoLoader.Instance.Add(finishedItems, null);
                        foreach (var item in finishedItems)
                        {
                            item.IsRecording = false;
                            OnThumbnailChanged(item, false);
                        }
                    });
                    timer.Dispose();
                }, null, 200, -1);
            }
        }
        private void AddCurrentlyRecordingItem(string path)
        {
            // ignore empty path
            if (string.IsNullOrEmpty(path))
                return;
            // Lower-cased to match the list keys; .mov files are not tracked here.
            path = path.ToLower();
            if (string.Compare(ExtensionMethods.GetFileExtension(path), ".mov", true) == 0)
                return;

            // add - only if does not already exist in the list
            lock (_currentlyRecordingPaths)
            {
                if (!_currentlyRecordingPaths.Contains(path))
                    _currentlyRecordingPaths.Add(path);
            }

            ReferenceCounter<InfoReader> infoReaderRef = null;
            lock (_infoReaders)
            {
                if (_infoReaders.ContainsKey(path))
                    infoReaderRef = _infoReaders[path];
            }

            // A file reported by the recording shortcut supersedes polling: clips held by its
            // reader lose the external-recording flag, and the reader is disposed, which removes
            // it from _infoReaders through Done.
            if (infoReaderRef != null)
            {
                // UN-record all clips that was refer the recordeing file.
                if (infoReaderRef.Holders != null)
                    foreach (ClipModel holder in infoReaderRef.Holders.ToArray())
                        holder.IsExternalRecording = false;
                infoReaderRef.Dispose();
            }
        }

        /// <summary>
        /// Checks whether the file of the clip is being recorded.
        /// </summary>
        private void ProcessCheckForRecording(ClipModel item, string path)
        {
            // verify is recording
            using (var infoReader = new QuickTimeStubs.RecordingFileInfo(path))
            {
                // Files that cannot play while recording are checked once with a short-lived
                // reader and made invalid while recording; no polling reader is kept.
                if (!infoReader.CanPlayWhileRecording())
                {
                    var isRec = infoReader.IsRecording();
                    item.IsRecording = isRec;
                    if (isRec)
                    {
                        item.IsValid = false;
                        OnThumbnailChanged(item);
                    }
                    return;
                }
            }
            // recording
            if (_currentlyRecordingPaths.Contains(path))
            {
                // A file the recording shortcut reports is marked recording, with its info and
                // thumbnail queued.
                if (!item.IsRecording)
                {
                    item.IsRecording = true;
                    ClipInfoLoader.Instance.Add(item);
                    OnThumbnailChanged(item);
                }
                return;
            }
            ReferenceCounter<InfoReader> infoReaderRef = null;
            #region no remote recording...
            // for the first time of asking recording state
            if (_infoReaders.ContainsKey(path))
            {
                // One reader is shared per path. A new one is kept only when the file is
                // recording; otherwise it is disposed at once.
                infoReaderRef = _infoReaders[path];
            }
            else
            {
                var reader = new InfoReader(this, path);
                reader.Update();
                if (reader.IsRecording)
                {
                    // The handler reads infoReaderRef, assigned on the next line before Done can
                    // fire, and removes the path when polling ends.
                    reader.Done += (object q, System.EventArgs w) =>
                    {
                        infoReaderRef.Dispose();
                        _infoReaders.Remove(path);
                    };
                    // The implicit conversion wraps the reader in a new counter, which the reader
                    // then uses to reach its holders.
                    infoReaderRef = reader;
                    reader.SetRC(infoReaderRef);
                    _infoReaders.Add(path, infoReaderRef);
                }
                else
                {
                    reader.Dispose();
                }
            }
            if (infoReaderRef != null)
            {
                item.IsRecording = infoReaderRef.Value.IsRecording;
                // recording status was determined by infoReader, (not internal recording)
                item.IsExternalRecording = true;
                // The clip joins the counter's holders; removing the last holder later disposes
                // the reader.
                infoReaderRef.Add(item);
            }
            #endregion
        }
        private void CheckForRecording(ClipModel item)
        {
            if (item.IsTranscoding)
                return;
            if (string.IsNullOrEmpty(item.Path))
                return;
            // Clips already marked recording are not checked again, and UNC paths are checked on a
            // background task.
            var path = item.Path.ToLower();

            // need not to check if it is recording
            if (!item.IsRecording)
            {
                // on UNC path, avoid asking recording state on the UI Thread.
                if (IoPathUtilities.PathIsUNC(path))
                {
                    Task.Run(() =>
                    {
                        ProcessCheckForRecording(item, path);
                    });
                }
                else
                {
                    ProcessCheckForRecording(item, path);
                }
            }
        }
        private void RemoveRecordCheck(ClipModel item)
        {
            if (string.IsNullOrEmpty(item.Path))
                return;

            var itemPath = item.Path.ToLower();
            if (!_infoReaders.ContainsKey(itemPath))
                return;

            // Removing the last clip disposes the reader through ReferenceCounter.Remove.
            _infoReaders[itemPath].Remove(item);
        }
        /// <summary>
        /// Disposes every reader and empties the map after a collection reset.
        /// </summary>
        private void ResetRecordCheck()
        {
            // kill all refrences
            foreach (var reader in _infoReaders.Values.ToArray())
                reader.Dispose();
            _infoReaders.Clear();
        }
        internal void UpdateRecordingItems(PresetModel preset, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Added clips start recording checks and removed clips leave their readers; Replace
            // does both, Reset drops every reader, and Move changes nothing.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    {
                        if (e.NewItems == null)
                            break;
                        foreach (ClipModel newItem in e.NewItems)
                            CheckForRecording(newItem);
                    }
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    {
                        if (e.OldItems == null)
                            break;
                        foreach (ClipModel oldItem in e.OldItems)
                            RemoveRecordCheck(oldItem);
                        break;
                    }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    {
                        if (e.NewItems != null)
                        {
                            foreach (ClipModel newItem in e.NewItems)
                                CheckForRecording(newItem);
                        }
                        if (e.OldItems != null)
                        {
                            foreach (ClipModel oldItem in e.OldItems)
                                RemoveRecordCheck(oldItem);
                        }
                        break;
                    }

                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    ResetRecordCheck();
                    break;
            }
        }
        internal void UpdateSelectedClip(PresetModel preset)
        {
            if (preset == null)
                return;
            var clip = preset.SelectedClip;
            // A selected recording clip gets an immediate forced refresh from its reader.
            if (clip != null && clip.IsRecording && !string.IsNullOrEmpty(clip.Path))
            {
                string itemPath = clip.Path.ToLower();
                if (_infoReaders.ContainsKey(itemPath))
                {
                    _infoReaders[itemPath].Value.UpdateUI(true);
                }
            }
        }
        private bool UpdateRecordingPlayItemStatus(ClipModel item, double duration, bool forceUpdate)
        {
            // True marks the clip as the playing one, so InfoReader leaves its duration alone. The
            // duration is written only when forced, or when updates are enabled and 10 s have
            // passed since ResetRecordUpdateTimer: reset at t, a tick at t + 5 writes nothing, at
            // t + 12 it writes.
            if (item == PlayingClip)
            {
                // it's playing, the current status of duration should be in the container.
                if (forceUpdate || (UpdateRecordingItemsEnabled && (DateTime.Now - _recordingFileLastUpdatedTime).TotalSeconds >= 10))
                    PlayingClip.Duration = duration;
                return true;
            }
            return false;
        }
        protected void OnPlayingPresetChanged()
        {
            if (PlayingPreset != null && PlayingPreset.Clips != null)
            {
                // The list is sent only when clip info is loaded or the preset is empty, which
                // sends black; a loading preset sends later.
                if (PlayingPreset.ClipsInfoLoaded || PlayingPreset.Clips.Count < 1)
                    UpdatePlaylist(PlayingPreset);
            }

            if (PlayinPresetChanged != null)
            {
                PlayinPresetChanged(this, new EventArgs());
            }
        }
        internal void UpdatePlaylistXml()
        {
            var currentPlaying = PlayingPreset ?? CurrentPreset;
            // Skipped while loading, while the owner is changing, without a timecode server or
            // without a prefix.
            if (currentPlaying == null || currentPlaying.Loading || Owner.Changing || TimecodeServer == null || string.IsNullOrEmpty(this.ShortcutsPrefix))
                return;
            if (!waiting_to_update_playlist_xml)
            {
                waiting_to_update_playlist_xml = true;            
                // Debounced: calls within 10 ms share one send, built from the state when the
                // delay ends.
                Task.Delay(10).ContinueWith(_ =>
                {
                    waiting_to_update_playlist_xml = false;
                    var xml = GetListXml();
                    TimecodeServer.UpdatePlaylistXml(xml);
                });
            }
        }
        internal void LogDdr(ClipModel clip, DateTime startTime)
        {
            if (clip == null || !EnableRunLog)
                return;
            try
            {
                // The clip is named by its alias, else its file name; the prefix is right-aligned
                // in 5 characters and the name left-aligned in 12.
                string name = string.IsNullOrEmpty(clip.Alias) ? System.IO.Path.GetFileNameWithoutExtension(clip.Path) : clip.Alias;
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("{0,5}|{1,-12}|Started: {2}|Finish: {3}", ShortcutsPrefix, name, startTime.ToString("HH:mm:ss.fff"), DateTime.Now.ToString("HH:mm:ss.fff")), "DDRLOG");
            }
            catch (Exception)
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Minor: DDR Logging Failed due to unknown exception.", "DDRLOG");
            }
        }



        private System.Xml.Linq.XElement GetListXml()
        {
            if (string.IsNullOrEmpty(ShortcutsPrefix))
                return null;

            // The playing preset is listed with the playhead and its clip index; when the
            // selection differs, a second playlist lists the selected preset, so the server sees
            // both.
            bool same_selected = PlayingPreset == CurrentPreset;

            var elm = new System.Xml.Linq.XElement(ShortcutsPrefix);
            try
            {
                if (PlayingPreset != null)
                {
                    var playing = new System.Xml.Linq.XElement("playlist",
                       new System.Xml.Linq.XAttribute("contains_playhead", true),
                       new System.Xml.Linq.XAttribute("is_selected", same_selected),
                       new System.Xml.Linq.XAttribute("preset_index", Presets.IndexOf(PlayingPreset)),
                       new System.Xml.Linq.XAttribute("current_clip", PlayingClip == null ? -1 : PlayingPreset.Clips.IndexOf(PlayingClip)),
                       PlayingPreset.Clips.Select(x => x.GetStatusXml()));
                    elm.Add(playing);
                }
                if (!same_selected && (CurrentPreset ?? PlayingPreset) != null)
                {
                    var playing = new System.Xml.Linq.XElement("playlist",
                       new System.Xml.Linq.XAttribute("contains_playhead", false),
                       new System.Xml.Linq.XAttribute("preset_index", SelectedPresetIndex),
                       new System.Xml.Linq.XAttribute("is_selected", true),
                       (CurrentPreset ?? PlayingPreset).Clips.Select(x => x.GetStatusXml()));
                    elm.Add(playing);
                }
            }
            catch (Exception)
            {
            }
            // Errors while building are swallowed, and whatever was built is still wrapped and
            // returned.
            return new System.Xml.Linq.XElement("playlist_update", elm);
        }
        internal void UpdateCSStates(PresetModel preset = null, string property = null)
        {
            // Only updates for the playing preset are sent, since the play and stop controls act
            // on it; a null preset means the playing one.
            if (string.IsNullOrEmpty(ShortcutsPrefix) || (preset != null && preset != PlayingPreset))
                return;

            // state update maps playing preset, otherwise it won't work on PLAY/STOP because pop-up is a selected-based master play button, on default preset pop up proceeds nothing.
            // so we have to bind the playing preset. it's the same rule as other DDR channels and macros.
            preset = PlayingPreset;
            // A null or empty property sends every state; "Stop/Play" sends only _play and _stop.
            if (preset == null)
                return;
            // Autoplay
            if (string.IsNullOrEmpty(property) || property == "AutoPlayEnabled")
                Shortcuts.Shortcuts.GetShortcuts().SetAndSendState(ShortcutsPrefix + "_autoplay_mode_toggle", preset.AutoPlayEnabled);
            // Loop
            if (string.IsNullOrEmpty(property) || property == "LoopEnabled")
                Shortcuts.Shortcuts.GetShortcuts().SetAndSendState(ShortcutsPrefix + "_loop_mode_toggle", preset.LoopEnabled);

            // play mode
            if (string.IsNullOrEmpty(property) || property == "SingleClipEnabled")
            {
                Shortcuts.Shortcuts.GetShortcuts().SetAndSendState(ShortcutsPrefix + "_single_mode_toggle", preset.SingleClipEnabled);
                Shortcuts.Shortcuts.GetShortcuts().SetAndSendState(ShortcutsPrefix + "_playlist_mode_toggle", !preset.SingleClipEnabled);
            }

            // Stop / Play
            if (string.IsNullOrEmpty(property) || property == "Stop/Play")
            {
                Shortcuts.Shortcuts.GetShortcuts().SetAndSendState(ShortcutsPrefix + "_play", this.IsPlaying);
                Shortcuts.Shortcuts.GetShortcuts().SetAndSendState(ShortcutsPrefix + "_stop", !this.IsPlaying);
            }
        }
        #endregion
    }
}
