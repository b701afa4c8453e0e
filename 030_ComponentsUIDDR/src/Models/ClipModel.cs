/*
 * Holds the state of one clip in a preset's playlist: its file path, in and out points, duration,
 * speed, audio level, start and stop macros, and transcoding flags. Nearly every setter ignores
 * unchanged values, raises change notifications, and pushes the change to the parent preset
 * through Preset.UpdatePlaylist; some also send a shortcut message to the macro system. Setting a
 * path resolves it against the session directory and asks ClipInfoLoader whether the file exists;
 * the callback then reads a recorded audio level and decides whether the file needs transcoding.
 * GetXML and SetXML save and restore the persistent fields; SetXML clears InfoLoaded first so the
 * load does not send shortcut messages. Preset is just Parent cast to PresetModel, and many
 * setters use it unchecked, so the clip must sit under a preset before they run.
 */
using API;
using API.Internal;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.CG;
using Components.UI.DataPanel;
using Components.UI.DDR.QuickTimeStubs;
using Components.UI.Macros.UserControls;
using Components.UI.Macros.Windows;
using Components.UI.Services;
using Components.UI.Shortcuts;
using FrameWork.Win32Utilities;
using FrameWork.Win32Utilities.Native.Window;
using Framework.Communication.Module.ShortcutProtocol;
using Framework.UI;
using Framework.UI.FileBrowser;
using Framework.UI.Communication.Utilities;
using Framework.UI.Control.Localization;
using Framework.UI.MenuSystem.WPF;
using Framework.UI.Video;
using Framework.UI.Video.Events;
using Framework.UI.Video.Layout;
using Framework.UI.Video.UserControls;
using Framework.UI.Video.Window;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.IO;
using Framework.Versions;
using Framework.UI.Versions.DataPanel;
using ShortcutType = Components.UI.Config.DirectoryProperties.ShortcutType;

namespace Components.UI.DDR.Models
{
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;
    using Utilities = FrameWork.Win32Utilities.Utilities;
    public partial class ClipModel : ViewModel
    {
        /// <summary>
        /// Shared by all instances. The constructor takes the next value, and so does every path
        /// change that replaces an earlier path, giving the clip a new Id.
        /// </summary>
        private static int _globalIndex = 1;
        private bool _isValid;

        private bool _isTitle;

        private double _frameRate;
        private bool _hasAudio;
        private double _startTime;
        private double _duration;
        private ShortcutType _type;
        private bool _infoLoaded;
        // to determine whether to lock the in and out point combos when the clip is playing
        private bool _canChangeInOutPointWhenPlaying;
        private bool _isTransition;
        private bool _isBoundTransition;
        private int _displayIndex;
        private double _clipIn;
        private double _clipOut;
        private double? _recordedAudioLevel;

        private bool _recording;
        private bool _isplaying;
        private string _alias;
        private string _comment;
        private string _path;
        private string _relativePath;
        private string _tag;
        /// <summary>
        /// A gain ratio; 1.0 matches the Fc4Default on AudioLevel. It is converted to dB whenever
        /// it leaves this class.
        /// </summary>
        private double _audioLevel = 1.0;
        private int _chopIndex;
        /// <summary>
        /// A new clip starts out paused, not playing.
        /// </summary>
        private bool _ispaused = true;
        private double _speed = 100.0;
        private bool _shouldTranscode;
        private bool _isTranscoding;
        private int _transcodeProgress;
        private int _id;
        private double _ProgressWidth;

        /// <summary>
        /// Starts empty rather than null, so the first assignment of null still counts as a change.
        /// </summary>
        private string _thumbnailPath = string.Empty;
        /// <summary>
        /// Computed once for the type. Trailing separators are trimmed so that index
        /// SessionDir.Length in RelativePath lands on the separator after the session prefix.
        /// Appending a relative path that starts with "\" then yields exactly one separator.
        /// </summary>
        static string SessionDir = SessionHandler.GetSessionHandler().GetDirectory().TrimEnd('\\', '/');
        public ClipModel(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
            // The Id setter updates the playlist only when InfoLoaded and IsValid are both true,
            // and both are false in a new instance, so this assignment does not touch Preset.
            Id = _globalIndex++;
            // The triggers store the macro chosen for start and stop as a Guid. StartMacroName and
            // StopMacroName read and write that ID, and Guid.Empty means no macro.
            m_SelectedOnEvent = new DDREventTrigger() { Name = "OnEvent", IsGloballyEnabled = true };
            m_SelectedOffEvent = new DDREventTrigger() { Name = "OffEvent", IsGloballyEnabled = true };
        }

        public int Id
        {
            get
            {
                return _id;
            }
            internal set
            {
                if (value == _id)
                {
                    return;
                }
                _id = value;
                // The playlist is told only about loaded, valid clips. This is the one caller in
                // the class that passes true as the second argument.
                if (InfoLoaded && IsValid)
                {
                    Preset.UpdatePlaylist(this, true);
                }
            }
        }

        public override void Init()
        {
            base.Init();
        }

        #region Properties

        #region Playing Properties

        /// <summary>
        /// Represents this clip's current playing position inside the playlist.
        /// </summary>
        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public int DisplayIndex
        {
            get { return _displayIndex; }
            set 
            {
                if (value == _displayIndex)
                {
                    return;
                }

                _displayIndex = value;
                NotifyPropertyChanged("DisplayIndex");
            }
        }

        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public string DisplayDuration
        {
            get
            {
                // Formats CalculatedDuration as a timecode at Framerate. Duration, ClipIn, ClipOut
                // and Framerate each raise DisplayDuration so bindings refresh.
                return TimeCodeUtilities.ConvertSecondsToString(CalculatedDuration, Framerate);
            }

            // Assignments are ignored; the value is always derived.
            set
            {
            }
        }

        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public double CalculatedDuration
        {
            get
            {
                // A ClipOut of 0 means no out point, so the end of the file is used.
                double _out = ClipOut == 0 ? Duration : ClipOut;
                // Example with Duration 10 and ClipIn 2: ClipOut 0 gives 10 - 2 = 8. ClipOut 12
                // gives min(10, 12) - 2 = 8, but while recording it gives 12 - 2 = 10, because the
                // out point may pass the file's current length. A negative ClipIn counts as 0.
                return (IsRecording ? _out : Math.Min(Duration, _out)) - Math.Max(0, ClipIn);
            }
            set
            {
            }
        }

        private bool _isSelected;
        /// <summary>
        /// Whether the clip is selected in the playlist; DDR's list binds its items' selection to it.
        /// </summary>
        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value == _isSelected)
                    return;
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public bool IsPlaying
        {
            get { return _isplaying; }
            set 
            {
                if (value == _isplaying)
                {
                    return;
                }

                _isplaying = value;
                NotifyPropertyChanged("IsPlaying");
            }
        }

        /// <summary>
        /// Is true when the Playback is paused while this Clip is playing.
        /// </summary>
        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public bool IsPaused
        {
            get { return _ispaused; }
            set 
            {
                if (value == _ispaused)
                {
                    return;
                }

                _ispaused = value;
                NotifyPropertyChanged("IsPaused");
            }
        }

        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public bool IsRecording
        {
            get { return _recording; }
            set 
            { 
                if(value == _recording)
                {
                    return;
                }

                _recording = value;
                NotifyPropertyChanged("IsRecording");
            }
        }

        public bool IsMacroAttached
        {
            get 
            {
                // The macro name getters return "[none]" for an empty ID and never return null or
                // empty. This is therefore true exactly when either trigger holds a non-empty
                // Guid.
                return (!String.IsNullOrEmpty(StartMacroName) && String.Compare(StartMacroName, "[none]", true) != 0) ||
                    (!String.IsNullOrEmpty(StopMacroName) && String.Compare(StopMacroName, "[none]", true) != 0);
            }
            // The value is ignored; assigning only re-raises the notification.
            set
            {
                NotifyPropertyChanged("IsMacroAttached");
            }
        }

        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public string StartMacroName
        {
            get
            {
                // The macro is exposed as the Guid's string form, with "[none]" standing for
                // Guid.Empty.
                return m_SelectedOnEvent.ID == Guid.Empty ? "[none]" : m_SelectedOnEvent.ID.ToString();
            }
            set
            {
                // Compared with the getter's output, so assigning "[none]" when no macro is set,
                // or the same Guid string, is a no-op.
                if (value == this.StartMacroName)
                    return;

                if (String.IsNullOrEmpty(value) || String.Compare(value, "[none]", true) == 0)
                {
                    m_SelectedOnEvent.ID = Guid.Empty;
                }
                else
                {
                    // The Guid constructor throws FormatException for text that is not a GUID, so
                    // callers must pass a GUID string, null, empty, or "[none]" (in any case).
                    m_SelectedOnEvent.ID = new Guid(value);
                }

                NotifyPropertyChanged("StartMacroName", true);
                // IsMacroAttached is derived from both macro names, so it is re-announced too.
                NotifyPropertyChanged("IsMacroAttached");
            }
        }

        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public string StopMacroName
        {
            get
            {
                return m_SelectedOffEvent.ID == Guid.Empty ? "[none]" : m_SelectedOffEvent.ID.ToString();
            }
            set
            {
                // Same rules as StartMacroName, applied to the stop trigger.
                if (value == this.StopMacroName)
                    return;

                if (string.IsNullOrEmpty(value) || string.Compare(value, "[none]", true) == 0)
                {
                    m_SelectedOffEvent.ID = Guid.Empty;
                }
                else
                {
                    // A non-GUID string throws here, before any notification is raised.
                    m_SelectedOffEvent.ID = new Guid(value);
                }

                NotifyPropertyChanged("StopMacroName", true);
                NotifyPropertyChanged("IsMacroAttached");
            }
        }

        #endregion

        #region Clip Properties
        /// <summary>
        /// Returns whether the clip file exists and has standard extensions.
        /// </summary>
        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public bool IsValid
        {
            get { 
                return _isValid; 
            }
            set 
            {
                if (_isValid == value)
                {
                    return;
                }

                _isValid = value;
                NotifyPropertyChanged("IsValid");

                // The ShouldTranscode getter returns _isValid && _shouldTranscode. Invalidating
                // clears the stored flag. Becoming valid while the flag is set turns the effective
                // value from false to true, so it must be announced again.
                if(!value)
                {
                    this.ShouldTranscode = false;
                }
                else if (ShouldTranscode)
                {
                    NotifyPropertyChanged("ShouldTranscode");
                }

                // Runs on every validity change, in both directions.
                Preset.UpdatePlaylist(this, false);
            }
        }

        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public bool IsTitle
        {
            get
            {
                return _isTitle;
            }
            set
            {
                if (_isTitle == value)
                    return;

                _isTitle = value;
                NotifyPropertyChanged("IsTitle");
            }
        }

        public bool IsTransition
        {
            get { return _isTransition; }
            set
            {
                if (_isTransition == value)
                {
                    return;
                }

                _isTransition = value;
                NotifyPropertyChanged("IsTransition");
                // Display indices are recalculated only when a clip becomes a transition, not when
                // it stops being one.
                if (value)
                {
                    Preset.UpdateDisplayIndices(false);
                }
            }
        }

        public bool IsBoundTransition
        {
            get { return _isBoundTransition; }
            set
            {
                if (_isBoundTransition == value)
                {
                    return;
                }
                _isBoundTransition = value;
                NotifyPropertyChanged("IsBoundTransition");
            }
        }

        public bool HasAudio
        {
            get { return _hasAudio; }
            set 
            {
                if (_hasAudio == value)
                {
                    return;
                }

                _hasAudio = value;
                NotifyPropertyChanged("HasAudio");
            }
        }

        [VmBinding]
        public string Alias
        {
            get { return _alias; }
            set
            {
                if(_alias == value)
                {
                    return;
                }

                _alias = value;
                NotifyPropertyChanged("Alias", true);
                // need to update PlayingClip UIClip info
                if (Preset != null && Preset.PlayingClip == this && Preset.DDR != null)
                {
                    Preset.DDR.NLEUpdateDatalink();
                }
            }
        }

        /// <summary>
        /// Read-only. It is set only by LookupRecordLevel, raises no notification, and stays null
        /// until a level of 0 or more has been read.
        /// </summary>
        public double? RecordedAudioLevel
        {
            get { return _recordedAudioLevel; }
        }

        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.Value, 1.0)]
        public double AudioLevel
        {
            get { return _audioLevel; }
            set
            {
                if (_audioLevel == value)
                    return;

                _audioLevel = value;
                // Uses this class's three-argument overload, which may also update the playlist.
                NotifyPropertyChanged("AudioLevel", true, true);
                // While info is not loaded, for example during SetXML, the level is stored but no
                // shortcut message is sent.
                if (!this.InfoLoaded)
                    return;

                ShortcutEventArgs args = new ShortcutEventArgs();
                args.ShortcutName = Preset.DDR.ShortcutsPrefix + "_set_audio_level";
                // The clip is addressed by its tag when it has one, otherwise by its position in
                // Preset.Clips; IndexOf returns -1 if the clip is not in that list.
                if (String.IsNullOrEmpty(Tag))
                {
                    args.SetValue("clip_index", Preset.Clips.IndexOf(this));
                }
                else
                {
                    args.SetValue("clip_tag", Tag);
                }
                // The macro receives decibels converted from the stored ratio.
                args.SetValue("level", AudioUtilities.RatioToDB(value));
                Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
            }
        }

        [VmBinding("Filename")]
        public string RelativePath
        {
            get
            {
                return _relativePath;
            }
            set
            {
                // Null or empty input leaves both stored paths unchanged, so a path cannot be
                // cleared through this setter.
                if (string.IsNullOrEmpty(value) || value == _relativePath)             
                    return;

                // A leading slash or backslash on a non-UNC path marks it as relative to the
                // session directory, for example "\media\a.mov".
                bool is_relative_path = !String.IsNullOrEmpty(value) &&
                    (value.StartsWith("\\") || value.StartsWith("/")) && 
                    !IoPathUtilities.PathIsUNC(value);
                // An absolute path inside the session directory is stored in relative form. With
                // SessionDir "C:\S", "C:\S\media\a.mov" becomes "\media\a.mov". The separator
                // check stops "C:\Sx\a.mov" from matching.
                if (!is_relative_path && !String.IsNullOrEmpty(value) 
                    && value.Length > SessionDir.Length
                    && value.StartsWith(SessionDir, StringComparison.OrdinalIgnoreCase)
                    && (value[SessionDir.Length] == '\\' || value[SessionDir.Length] == '/'))
                {
                    _relativePath = value.Remove(0, SessionDir.Length).TrimStart('\\', '/');
                    _relativePath = "\\" + _relativePath;
                }
                else
                {
                    _relativePath = value;
                }

                // Kept so the callback can tell whether the resolved path really changed and
                // whether a previous path existed.
                string oldPath = _path;

                // Relative input is resolved against the session directory; with SessionDir
                // "C:\S", "\media\a.mov" becomes "C:\S\media\a.mov". Any other input is used as
                // given.
                _path = is_relative_path ? SessionDir + _relativePath : value;

                NotifyPropertyChanged("RelativePath", true, true);

                // FileExists stays false until the existence callback reports.
                FileExists = false;
                // Records how far the callback got, for the log written in the catch block. The
                // try only covers exceptions raised while DoesFileExist itself is running.
                int part = 0;
                try
                {
                    ClipInfoLoader.DoesFileExist(_path, new Action<bool>((bool exists) => {
                        FileExists = exists;
                        // _path is read when the callback runs, so this compares against the path
                        // at that moment.
                        if (oldPath != _path)
                        {
                            NotifyPropertyChanged("Path");

                            // For a missing file the clip is marked as loaded, which notifies the
                            // Transcoder and the playlist. _relativePath is reset to the raw value
                            // passed in, and the probing below is skipped.
                            if (!FileExists)
                            {
                                InfoLoaded = true;
                                _relativePath = value;
                                return;
                            }
                            part = 1;
                            // "fade" is the reserved Quick-Mix name and has no file. When the path
                            // is not found, other drives are searched. A match is assigned to
                            // Path, which runs the whole setter chain and a new existence check,
                            // so this pass stops.
                            if (!"fade".Equals(Path) && !File.Exists(Path))
                            {
                                string new_path = IoPathUtilities.FindFilePathAmongDrives(Path);
                                if (!String.IsNullOrEmpty(new_path) && System.IO.File.Exists(new_path))
                                {
                                    Path = new_path;
                                    return;
                                }
                            }

                            part = 2;
                            // Still images never get the transcoding check below.
                            bool isImage = Type == ShortcutType.Still;
                            part = 3;
                            if (!string.IsNullOrEmpty(Path))
                            {
                                // On NTFS the ":" suffix names an alternate data stream of the
                                // media file itself; on other file systems "." names a sibling
                                // file.
                                string fn = Path + (IoPathUtilities.DriveIsNTFS(Path, true) ? ":" : ".") + "WELLEDEX_Audio_Level";
                                if (IoPathUtilities.PathIsUNC(Path))
                                {
                                    // For UNC paths the lookup and probing run on a thread-pool
                                    // task. Task.Run returns at once, so the steps from part 4
                                    // onward run before _recordedAudioLevel and ShouldTranscode
                                    // are set.
                                    Task.Run(() =>
                                    {
                                        LookupRecordLevel(fn);

                                        // Only ordinary media that is not already flagged is
                                        // probed. A file missing its preview stream or its video
                                        // index stream is flagged for transcoding.
                                        if (!isImage && !IsTransition && !IsTitle && !ShouldTranscode)
                                        {
                                            using (RecordingFileInfo qtinfo = new RecordingFileInfo(Path))
                                            {
                                                ShouldTranscode = !qtinfo.HasPreviewStream() || !qtinfo.HasVideoIndexStream();
                                            }
                                        }
                                    });
                                }
                                else
                                {
                                    LookupRecordLevel(fn);
                                    if (!isImage && !IsTransition && !IsTitle && !ShouldTranscode)
                                    {
                                        using (RecordingFileInfo qtinfo = new RecordingFileInfo(Path))
                                        {
                                            ShouldTranscode = !qtinfo.HasPreviewStream() || !qtinfo.HasVideoIndexStream();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With no path there is nothing to transcode.
                                ShouldTranscode = false;
                            }
                            part = 4;
                            // When an earlier path is being replaced, the clip gets a fresh Id,
                            // the playlist is updated, and DDR is told the thumbnail changed.
                            if (!String.IsNullOrEmpty(oldPath))
                            {
                                Id = _globalIndex++;
                                Preset.UpdatePlaylist(this, false);
                                Preset.DDR.OnThumbnailChanged(this);
                            }
                            // While the clip is transcoding, DDR's recording items are not told
                            // about it.
                            if(!IsTranscoding)
                            {
                                Preset.DDR.UpdateRecordingItems(Preset, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, this));
                            }
                            if (this.InfoLoaded)
                            {
                                Preset.UpdatePlaylist(this, false);
                            }
                        }
                    }));
                }
                catch (Exception er)
                {
                    // The second log line records the value of part when the exception was caught.
                    Utilities.FrameworkDebugOutput(er.ToString(), "WPF");
                    Utilities.FrameworkDebugOutput("In Relative Path part " + part.ToString(), "WPF");
                }
            }
        }

        public string Path
        {
            get { return _path; }
            set
            {
                if (value == _path)
                {
                    return;
                }

                // The Transcoder may rewrite the path through ref. If the rewritten path equals
                // the current one, nothing changes.
                Transcoder.Instance.ReplaceDuplicatePath(this, ref value);
                if (value == _path)
                {
                    return;
                }

                // RelativePath does the normalization and the asynchronous existence check; this
                // setter then queues loading and thumbnail work.
                RelativePath = value;

                if (string.IsNullOrEmpty(value)) return;

                // The clip is queued for info loading only when the preset has finished its own
                // clip info pass and is not loading.
                if (Preset.ClipsInfoLoaded && !Preset.Loading && !String.IsNullOrEmpty(_path))
                {
                    ClipInfoLoader.Instance.Add(this);
                }
                Preset.DDR.OnThumbnailChanged(this);
            }
        }

        [VmBinding]
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value)
                {
                    return;
                }

                _comment = value;
                NotifyPropertyChanged("Comment", true);

                // need to update PlayingClip UIClip info
                if (Preset != null && Preset.PlayingClip == this && Preset.DDR != null)
                {
                    Preset.DDR.NLEUpdateDatalink();
                }
                // The comment is forwarded only after info has loaded. The clip is addressed by
                // its tag when it has one, otherwise by its index in the preset.
                if (!this.InfoLoaded)
                {
                    return;
                }
                ShortcutEventArgs args = new ShortcutEventArgs();
                args.ShortcutName = Preset.DDR.ShortcutsPrefix + "_set_clip_comment";
                if (String.IsNullOrEmpty(Tag))
                {
                    args.SetValue("clip_index", Preset.Clips.IndexOf(this));
                }
                else
                {
                    args.SetValue("clip_tag", Tag);
                }
                // A null comment is sent to the macro system as an empty string.
                args.SetValue("comment", value ?? String.Empty);
                Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
            }
        }

        /// <summary>
        /// Describes the entire duration of the file in pts.
        /// </summary>
        [VmBinding]
        public double Duration
        {
            get { return _duration; }
            set 
            {
                if (_duration == value)
                {
                    return;
                }

                _duration = value;
                // CalculatedDuration, DisplayDuration and SafeClipOut all fall back to Duration
                // when ClipOut is 0, so all three are re-announced.
                NotifyPropertyChanged("Duration", true, true);

                NotifyPropertyChanged("CalculatedDuration");
                NotifyPropertyChanged("DisplayDuration");
                NotifyPropertyChanged("SafeClipOut");

                // Every duration change reaches the playlist, whether or not info is loaded.
                Preset.UpdatePlaylist(this, false);
            }
        }

        public double Framerate
        {
            get { return _frameRate; }
            set
            {
                if (_frameRate == value)
                {
                    return;
                }
                _frameRate = value;
                NotifyPropertyChanged("Framerate");

                NotifyPropertyChanged("DisplayDuration");
            }
        }

        /// <summary>
        /// Start point from within the file in pts.
        /// </summary>
        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public double StartTime
        {
            get { return _startTime; }
            set 
            {
                if (_startTime == value)
                {
                    return;
                }

                _startTime = value;
                NotifyPropertyChanged("StartTime");
                // Both embedded points are offset by StartTime.
                NotifyPropertyChanged("EmbeddedClipIn");
                NotifyPropertyChanged("EmbeddedClipOut");
            }
        }

        /// <summary>
        /// Expresses the number of milliseconds the media should be cut-off at the start.
        /// </summary>
        [VmBinding("In")]
        public double ClipIn
        {
            get { return this._clipIn; }
            set
            {
                if (value == this._clipIn)
                    return;

                // An in point at or past the out point clears the out point, so the clip plays to
                // the end of the file. With ClipOut 5, setting ClipIn 6 sets ClipOut to 0. When
                // ClipOut is already 0, that assignment is a no-op.
                if (value >= this.ClipOut)
                {
                    this.ClipOut = 0;
                }

                this._clipIn = value;
                this.NotifyPropertyChanged("ClipIn", true, true);
                this.NotifyPropertyChanged("EmbeddedClipIn");
                this.NotifyPropertyChanged("CalculatedDuration");
                this.NotifyPropertyChanged("DisplayDuration");
                // When the out point was cleared above, the playlist has already been updated once
                // by the ClipOut setter.
                this.Preset.UpdatePlaylist(this, false);
            }
        }

        /// <summary>
        /// Expresses the number of milliseconds the media should be cut-off at the end.
        /// </summary>
        [VmBinding("Out")]
        public double ClipOut
        {
            get { return _clipOut; }
            set
            {
                if (value == _clipOut)
                {
                    return;
                }
                // An out point at or before the in point resets the in point to 0. With ClipIn 4,
                // setting ClipOut 3 sets ClipIn to 0. A value of 0 is exempt because it means the
                // end of the file.
                if (value > 0 && value <= ClipIn)
                {
                    ClipIn = 0;
                }

                _clipOut = value; 
                NotifyPropertyChanged("ClipOut", true, true);

                NotifyPropertyChanged("SafeClipOut");
                NotifyPropertyChanged("EmbeddedClipOut");

                NotifyPropertyChanged("CalculatedDuration");
                NotifyPropertyChanged("DisplayDuration");

                Preset.UpdatePlaylist(this, false);
            }
        }

        public double EmbeddedClipIn
        {
            // Maps the in point to file time. StartTime 2 and ClipIn 1 give 3.
            get { return StartTime + ClipIn; }
            // Assignments are ignored; the value is always derived.
            set { }
        }

        public double EmbeddedClipOut
        {
            // StartTime 2, ClipOut 0 and Duration 10 give 2 + 10 = 12.
            get { return StartTime + (ClipOut == 0 ? Duration : ClipOut); }
            set { }
        }

        public double SafeClipOut
        {
            get
            {
                // The out point with the 0 sentinel resolved to Duration.
                return ClipOut == 0 ? Duration : ClipOut;
            }
            set
            {
                // Compared with the resolved value. With ClipOut 0 and Duration 10, assigning 10
                // does nothing; assigning 8 sets ClipOut to 8.
                if ((ClipOut == 0 ? Duration : ClipOut) == value)
                    return;
                ClipOut = value;
                NotifyPropertyChanged("SafeClipOut");
            }
        }

        private static void DP_StartTimeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ClipModel clip = sender as ClipModel;
            clip.EmbeddedClipIn = clip.StartTime + clip.ClipIn;
            clip.EmbeddedClipOut = clip.StartTime + (clip.ClipOut == 0 ? clip.Duration : clip.ClipOut);
        }

        public int ChopIndex
        {
            get { return _chopIndex; }
            set
            {
                if (_chopIndex == value)
                {
                    return;
                }
                _chopIndex = value;
                NotifyPropertyChanged("ChopIndex");
            }
        }

        #region IExportableToXML Members

        [VmBinding]
        public string Tag
        {
            get { return _tag; }
            set
            {
                if (_tag == value)
                {
                    return;
                }
                _tag = value;
                NotifyPropertyChanged("Tag", true);
            }
        }

        [VmBinding]
        public double Speed
        {
            get { return _speed; }
            set
            {
                if (_speed == value)
                {
                    return;
                }

                _speed = value;
                NotifyPropertyChanged("Speed", true, true);

                // The playlist hears about speed changes only after info has loaded.
                if (InfoLoaded)
                {
                    Preset.UpdatePlaylist(this, false);
                }
            }
        }

        public bool CanSetSpeed
        {
            get
            {
                // Stills and audio-only clips have no adjustable speed.
                return this.Type != ShortcutType.Still && this.Type != ShortcutType.Audio;
            }
        }


        /// <summary>
        /// Gets or Sets the Thumbnail-Path for this Clip and also cares about
        /// deleting old thumbnails, when a new one is set.
        /// </summary>
        [VmBinding]
        public string ThumbnailPath
        {
            get { return _thumbnailPath; }
            set
            {
                if (_thumbnailPath == value)
                {
                    return;
                }

                // Kept so the previous thumbnail file can be deleted once the new one is stored.
                string oldPath = _thumbnailPath;
                
                _thumbnailPath = value;
                NotifyPropertyChanged("ThumbnailPath", true);

                // Delete old Hard-Linked Screen-Grab, because no reference is pointing to it anymore and it's no longer needed.
                string linkFolder = System.IO.Path.Combine(SessionDir, "presets") + "\\";
                // Only files under the session's presets folder are deleted; that folder is where
                // SetThumbnail creates its hard links. Thumbnails elsewhere are left in place, and
                // any error from Delete is discarded.
                if (!String.IsNullOrEmpty(oldPath) && oldPath.StartsWith(linkFolder, StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(oldPath))
                {
                    try
                    {
                        System.IO.File.Delete(oldPath);
                    }
                    catch
                    {
                    }
                }
                // Assigning any thumbnail clears IgnoreThumbnailOnLoad.
                IgnoreThumbnailOnLoad = false;
                // DDR is notified only when this clip's preset is the current one.
                if (Preset.DDR.CurrentPreset == Preset)
                {
                    Preset.DDR.OnThumbnailChanged(this);
                }
            }
        }

        public bool CanChangeInOutPointWhenPlaying
        {
            get
            {
                return _canChangeInOutPointWhenPlaying;
            }
            set
            {
                if (_canChangeInOutPointWhenPlaying == value)
                {
                    return;
                }

                _canChangeInOutPointWhenPlaying = value;
                NotifyPropertyChanged("CanChangeInOutPointWhenPlaying");
            }
        }

        [Fc4Default(Fc4Default.DefaultType.NoSerialize)]
        public ShortcutType Type
        {
            get { return _type; }
            set
            {
                if (_type == value)
                {
                    return;
                }

                _type = value;
                NotifyPropertyChanged("Type");

                // Type drives three other properties. Becoming a transition recalculates display
                // indices. Stills, audio and external media never transcode. Stills and audio
                // cannot change in or out points while playing.
                IsTransition = (value == ShortcutType.Transition);
                if(value == ShortcutType.Still || value == ShortcutType.Audio || value == ShortcutType.ExternalMedia)
                {
                    ShouldTranscode = false;
                }
                CanChangeInOutPointWhenPlaying = !(value == ShortcutType.Still || value == ShortcutType.Audio);
            }
        }

        public double ProgressWidth
        {
            get { return _ProgressWidth; }
            set
            {
                if (_ProgressWidth == value)
                {
                    return;
                }
                _ProgressWidth = value;
                NotifyPropertyChanged("ProgressWidth");
            }
        }
        #endregion
        #endregion

        #endregion

        public PresetModel Preset
        {
            get
            {
                // Null when the parent is not a PresetModel. Many setters use the result without a
                // null check.
                return Parent as PresetModel;
            }
        }

        /// <summary>
        /// We need variables to store UI changes until all clip infos are checked on start and they are all valid.
        /// Can't broadcast the change while the UI is initializing itself. ... it would call this function twice
        /// </summary>
        public bool SelectOnAdd { get; set; }
        public bool PlayOnAdd { get; set; }

        public bool IgnoreThumbnailOnLoad { get; set; }

        public void SetThumbnail(string path, bool createHardlink = false)
        {
            string thumbToSave = path;
            if (!String.IsNullOrEmpty(path) && createHardlink)
            {
                // The folder is the session directory plus presets\<DDR name>\Preset<index of this
                // preset in DDR.Presets>. A preset missing from that list gives "Preset-1".
                string presetFolder = System.IO.Path.Combine(SessionHandler.GetSessionHandler().GetDirectory(), String.Format(@"presets\{0}\Preset{1}", Preset.DDR.Name, Preset.DDR.Presets.IndexOf(Preset)));
                string ext = ExtensionMethods.GetFileExtension(path);
                // A new GUID name that keeps the original extension, so every call creates a
                // distinct link.
                thumbToSave = System.IO.Path.Combine(presetFolder, String.Format("{0}{1}", Guid.NewGuid(), ext));
                if (!System.IO.Directory.Exists(presetFolder))
                {
                    System.IO.Directory.CreateDirectory(presetFolder);
                }

                // The Win32 CreateHardLink call adds a second name for the same file data, which
                // only works on the same volume. If it fails, the original path is stored instead.
                if (!API.NativeMethods.CreateHardLink(thumbToSave, path, IntPtr.Zero))
                {
                    thumbToSave = path;
                }
            }
            // The ThumbnailPath setter removes the previous link if it lies under the presets
            // folder.
            ThumbnailPath = thumbToSave;
        }

        /// <summary>
        /// Whether this clip was created from a recording of an external source.
        /// </summary>
        public bool IsExternalRecording 
        {
            get; 
            set; 
        }


        public bool InfoLoaded
        {
            get
            {
                return _infoLoaded;
            }
            set
            {
                if (_infoLoaded == value)
                {
                    return;
                }
                _infoLoaded = value;
                NotifyPropertyChanged("InfoLoaded");
                // Any change of the loaded state updates the Transcoder's bookkeeping and the
                // playlist.
                Transcoder.Instance.UpdateTranscodingInfo(this);
                Preset.UpdatePlaylist(this, false);
            }
        }

        /// <summary>
        /// Identifies whether this clip was just added (to start its loading correctly).
        /// </summary>
        public bool JustAdded
        {
            get;
            set;
        }

        /// <summary>
        /// If this clip is a boundtransition then this property 
        /// will keep track of how many boundtransitions are pointing 
        /// at it as a in or out point. When this count is 0 then
        /// the clip must be removed from the playlist.
        /// </summary>
        public int CountOfBoundTransitionsToThisClip
        {
            get;
            internal set;
        }

        public override bool IsRoutedPrefixEnabled(int index)
        {
            // The index is ignored. The prefix applies only while this clip is the playing clip of
            // DDR's playing preset.
            return Preset.DDR.PlayingPreset == Preset && Preset.PlayingClip == this;
        }

        public override string GetRoutedPrefix(int index)
        {
            // Every index gets DDR's shortcut prefix.
            return Preset.DDR.ShortcutsPrefix;
        }

        /// <summary>
        /// Returns whether the file has the correct transition file extension or the reserved Quick-Mix ('fade') type.
        /// </summary>
        /// <returns>True if the file has the correct transition file extension or the reserved Quick-Mix ('fade') type.</returns>
        public static bool IsFileTransition(String path)
        {
            if (String.IsNullOrEmpty(path)) return false;
            // The exact lowercase "fade" is the only name accepted without an extension.
            if (path == "fade") return true;

            string ext = ExtensionMethods.GetFileExtension(path);
            // The extension comparison ignores case.
            return (String.Compare(ext, ".trans", true) == 0 || String.Compare(ext, ".effect", true) == 0);
        }

        public string TransitionAudioPath { get; set; }
        public string TransitionRevAudioPath { get; set; }
        public double TransitionDuration { get; set; }

        public double TransitionCalculatedDuration
        {
            get
            {
                // A zero for either value is replaced by a factor of 1, and Duration is divided by
                // 100. TransitionDuration 2 with Duration 50 gives 2 * 0.5 = 1; with Duration 0 it
                // gives 2.
                return (TransitionDuration == 0 ? 1 : TransitionDuration) * (Duration == 0 ? 1 : (Duration / 100));
            }
        }

        public bool FileExists
        {
            get;
            set;
        }

        public bool ShouldTranscode
        {
            get
            {
                // The effective value also requires the clip to be valid. A flag set while the
                // clip is invalid is stored but reads false until IsValid turns true.
                return _isValid && _shouldTranscode; 
            }
            set
            {
                // Compares the stored flag, not the effective value.
                if (_shouldTranscode == value)
                    return;
                _shouldTranscode = value;
                NotifyPropertyChanged("ShouldTranscode");
            }
        }

        public bool IsTranscoding
        {
            get
            {
                return _isTranscoding;
            }
            set
            {
                if (_isTranscoding == value)
                {
                    return;
                }

                _isTranscoding = value;
                NotifyPropertyChanged("IsTranscoding");

                // DDR is told only when a clip starts transcoding and DDR is not already
                // transcoding; a clip that stops transcoding does not notify DDR.
                if (value && !Preset.DDR.IsTranscoding)
                {
                    Preset.DDR.IsTranscodingChanged(null, null);
                }
            }
        }

        public int TranscodeProgress
        {
            get
            {
                return _transcodeProgress;
            }
            set
            {
                if (_transcodeProgress == value)
                {
                    return;
                }
                _transcodeProgress = value;
                NotifyPropertyChanged("TranscodeProgress");
            }
        }

        #region Serialize

        public override bool GetXML(XElement elm)
        {
            // Serializes without converting paths.
            return GetXML(elm, null);
        }

        public bool GetXML(XElement elm, Func<string, string> path_converter)
        {
            if (elm == null) return false;

            // path_converter is applied only to the path and the thumbnail. A null RelativePath is
            // written as empty. Null entries are skipped by XElement.Add. start_macro and
            // stop_macro are always written, because the getters return "[none]" when no macro is
            // set. Type is stored as its integer value.
            elm.Add(new XAttribute("path", path_converter == null ? RelativePath ?? String.Empty : path_converter(RelativePath ?? String.Empty)),
                String.IsNullOrEmpty(ThumbnailPath) ? null : new XAttribute("thumbnail_path", path_converter != null ? path_converter(ThumbnailPath) : ThumbnailPath),
                String.IsNullOrEmpty(Alias) ? null : new XAttribute("alias", Alias),
                String.IsNullOrEmpty(Comment) ? null : new XAttribute("comment", Comment),
                String.IsNullOrEmpty(Tag) ? null : new XAttribute("tag", Tag),
                String.IsNullOrEmpty(StartMacroName) ? null : new XAttribute("start_macro", StartMacroName),
                String.IsNullOrEmpty(StopMacroName) ? null : new XAttribute("stop_macro", StopMacroName),
                new XAttribute("speed", Speed),
                new XAttribute("audio_level", AudioLevel),
                new XAttribute("has_audio", HasAudio),
                new XAttribute("clipin", ClipIn),
                new XAttribute("clipout", ClipOut),
                new XAttribute("start_time", StartTime),
                new XAttribute("duration", Duration),
                new XAttribute("type", (int)Type));

            return true;
        }

        public override void SetXML(XElement elm)
        {
            SetXML(elm, null);
        }

        public void SetXML(XElement elm, Func<string, string> path_converter)
        {
            if (elm == null) return;

            // Cleared first, so the AudioLevel and Comment setters send no shortcut messages and
            // Speed skips its playlist update while the element is read.
            InfoLoaded = false;

            int type;
            // Type is applied before the path, so the path's existence callback reads the loaded
            // type.
            if (ControlsHelper.TryGetValueFromAttribute(elm, "type", out type)) Type = (ShortcutType)type;
            if (elm.Attribute("path") != null)
            {
                string m_path = elm.Attribute("path").Value;
                RelativePath = path_converter == null ? m_path : path_converter(m_path);
            }
            // A missing attribute gives null, which the setter treats as no macro.
            StartMacroName = elm.Attribute("start_macro") != null ? elm.Attribute("start_macro").Value : null;
            StopMacroName = elm.Attribute("stop_macro") != null ? elm.Attribute("stop_macro").Value : null;
            string thumb = elm.Attribute("thumbnail_path") != null ? elm.Attribute("thumbnail_path").Value : null;
            // When the attribute is absent, null is passed to path_converter, which must accept
            // it.
            ThumbnailPath = path_converter == null ? thumb : path_converter(thumb);
            Alias = elm.Attribute("alias") != null ? elm.Attribute("alias").Value : null;
            Comment = elm.Attribute("comment") != null ? elm.Attribute("comment").Value : null;
            Tag = elm.Attribute("tag") != null ? elm.Attribute("tag").Value : null;

            double duration;
            if (ControlsHelper.TryGetValueFromAttribute(elm, "duration", out duration)) Duration = duration;

            double speed;
            if (ControlsHelper.TryGetValueFromAttribute(elm, "speed", out speed)) Speed = speed;

            double clipin;
            // ClipIn and ClipOut adjust each other. A saved pair whose out point is above 0 but
            // not above the in point loads with the in point reset to 0. For example, in 4 and out
            // 3 load as in 0 and out 3.
            if (ControlsHelper.TryGetValueFromAttribute(elm, "clipin", out clipin)) ClipIn = clipin;

            double clipout;
            if (ControlsHelper.TryGetValueFromAttribute(elm, "clipout", out clipout)) ClipOut = clipout;

            double start_time;
            if (ControlsHelper.TryGetValueFromAttribute(elm, "start_time", out start_time)) StartTime = start_time;

            bool has_audio;
            if (ControlsHelper.TryGetValueFromAttribute(elm, "has_audio", out has_audio)) HasAudio = has_audio;

            double audio_level;
            if (ControlsHelper.TryGetValueFromAttribute(elm, "audio_level", out audio_level)) AudioLevel = audio_level;
        }

        #endregion

        private void LookupRecordLevel(string fn)
        {
            // A missing or empty hidden stream leaves the recorded level unchanged.
            string stream = Utilities.GetHiddenStream(fn);
            if (String.IsNullOrEmpty(stream)) return;

            float level = Utilities.GetRecordLevel(fn);
            // Negative levels are ignored. The value is stored directly, with no change
            // notification.
            if (level >= 0) _recordedAudioLevel = (double)level;
        }

        internal void NotifyAllProperties()
        {
        }

        /// <summary>
        /// Creates an XML element that represents the current status of this clip.
        /// </summary>
        /// <returns>The a new instance of an XElement that represents the current status of the clip.</returns>
        internal XElement GetStatusXml()
        {
            // Unlike GetXML, this reports the resolved Path and gives the audio level in dB. Frame
            // rate, in point and out point are written only when greater than 0, and clip_length
            // is the CalculatedDuration.
            return new XElement("clip",
                String.IsNullOrEmpty(Alias) ? null : new XAttribute("alias", Alias),
                String.IsNullOrEmpty(Comment) ? null : new XAttribute("comment", Comment),
                Framerate > 0 ? new XAttribute("frame_rate", Framerate) : null,
                new XAttribute("file_length", Duration),
                !String.IsNullOrEmpty(Path) ? new XAttribute("filename", Path) : null,
                new XAttribute("audio_level", AudioUtilities.RatioToDB(AudioLevel)),
                ClipIn > 0 ? new XAttribute("in_point", ClipIn) : null,
                ClipOut > 0 ? new XAttribute("out_point", ClipOut) : null,
                new XAttribute("clip_length", CalculatedDuration));
        }

        protected void NotifyPropertyChanged(string prop, bool update_playlist, bool serialize)
        {
            NotifyPropertyChanged(prop, serialize);

            // && binds tighter than ||. The update runs when update_playlist is set, single-clip
            // mode is on and DDR's playing clip is this one. It also runs, whatever
            // update_playlist is, when single-clip mode is off and DDR's playing preset is this
            // preset.
            if (update_playlist && Preset.SingleClipEnabled && Preset.DDR.PlayingClip == this || 
                !Preset.SingleClipEnabled && Preset.DDR.PlayingPreset == Preset)
            {
                // Only a Duration change passes false as the second argument.
                Preset.UpdatePlaylist(this, prop != "Duration");
            }
        }

        /// <summary>
        /// Holds the start macro's Guid. It is created in the constructor and is never reassigned
        /// in this class.
        /// </summary>
        private DDREventTrigger m_SelectedOnEvent;
        public void TriggerMacroOnEvent()
        {
            // Runs whatever macro the trigger currently references.
            if (m_SelectedOnEvent != null)
                m_SelectedOnEvent.Execute();
        }

        /// <summary>
        /// Holds the stop macro's Guid. Like the start trigger, it is created in the constructor.
        /// </summary>
        private DDREventTrigger m_SelectedOffEvent;
        public void TriggerMacroOffEvent()
        {
            if (m_SelectedOffEvent != null)
                m_SelectedOffEvent.Execute();
        }
    }
}
