namespace Components.UI.DDR
{
	#region Using Directives
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Components.UI.Config;
    using Components.UI.CG;
    using Components.UI.Controls;
    using Components.UI.Macros;
    using Components.UI.Services;
    using Components.UI.Shortcuts;
    using Components.UI.Switcher;
    using Components.UI.VideoControls.PresetDock;

    using Framework.UI;
    using Framework.UI.Processors;
    using autoplay_transition_type_enum = FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum;

    using Color = System.Windows.Media.Color;
    using Brush = System.Windows.Media.Brush;
    using KeyEventArgs = System.Windows.Input.KeyEventArgs;
    using MessageBox = System.Windows.MessageBox;
    using System.Windows.Shapes;
    using System.Windows.Media;
    using Components.UI.DDR.Models;
    using FrameWork.Data.CLR;
    using Components.UI.FileBrowsers;
    using Framework.UI.Localization;
	#endregion
    /// <summary>
    /// Interaction logic for DDR.xaml
    /// </summary>
    public partial class DDR : UserControl, VideoControls.IHasDeck, I_TabWithPresets, INotifyPropertyChanged, Interfaces.IDDRSwitchedOnOffMain
    {
        /// <summary>   Data object to send deserialized clip data to preset's position in playlist. </summary>
        [System.SerializableAttribute()]
        public class ClipDataObject : IFrameBufferClipboardItem
        {
            /// <summary>   Gets or sets the identifier. </summary>
            /// <value> The identifier. </value>
            public int? Id { get; set; }
            /// <summary>   Gets or sets the full pathname of the main angle file. </summary>
            /// <value> The full pathname of the main angle file. </value>
            public string MainAnglePath { get; set; }
            /// <summary>   Gets or sets the full pathname of the file. </summary>
            /// <value> The full pathname of the file. </value>
            public string Path { get; set; }
            /// <summary>   Gets or sets the alias. </summary>
            /// <value> The alias. </value>
            public string Alias { get; set; }
            /// <summary>   Gets or sets the comment. </summary>
            /// <value> The comment. </value>
            public string Comment { get; set; }
            /// <summary>   Gets or sets the duration. </summary>
            /// <value> The duration. </value>
            public double Duration { get; set; }
            /// <summary>   Gets or sets the framerate. </summary>
            /// <value> The framerate. </value>
            public double Framerate { get; set; }
            /// <summary>   Gets or sets the start time. </summary>
            /// <value> The start time. </value>
            public double StartTime { get; set; }
            /// <summary>   Gets or sets the clip in. </summary>
            /// <value> The clip in. </value>
            public double ClipIn { get; set; }
            /// <summary>   Gets or sets the clip out. </summary>
            /// <value> The clip out. </value>
            public double ClipOut { get; set; }
            /// <summary>   Gets or sets the speed. </summary>
            /// <value> The speed. </value>
            public double Speed { get; set; }
            /// <summary>   Gets or sets the full pathname of the thumbnail file. </summary>
            /// <value> The full pathname of the thumbnail file. </value>
            public string ThumbnailPath { get; set; }
            /// <summary>   Gets or sets a value indicating whether this object is recording. </summary>
            /// <value> true if this object is recording, false if not. </value>
            public bool IsRecording { get; set; }
            /// <summary>   Gets or sets the type. </summary>
            /// <value> The type. </value>
            public DirectoryProperties.ShortcutType Type { get; set; }
            /// <summary>   Gets or sets a value indicating whether this object has audio. </summary>
            /// <value> true if this object has audio, false if not. </value>
            public bool HasAudio { get; set; }
            /// <summary>   Gets or sets a value indicating whether this object is valid. </summary>
            /// <value> true if this object is valid, false if not. </value>
            public bool IsValid { get; set; }
            /// <summary>   Gets or sets the full pathname of the transition audio file. </summary>
            /// <value> The full pathname of the transition audio file. </value>
            public string TransitionAudioPath { get; set; }
            /// <summary>   Gets or sets the full pathname of the transition reverse audio file. </summary>
            /// <value> The full pathname of the transition reverse audio file. </value>
            public string TransitionRevAudioPath { get; set; }
            /// <summary>   Gets or sets the duration of the transition. </summary>
            /// <value> The duration of the transition. </value>
            public double TransitionDuration { get; set; }
            /// <summary>   Gets or sets the audio level. </summary>
            /// <value> The audio level. </value>
            public double AudioLevel { get; set; }
            /// <summary>   Gets or sets the name of the start macro. </summary>
            /// <value> The name of the start macro. </value>
            public string StartMacroName { get; set; }
            /// <summary>   Gets or sets the name of the stop macro. </summary>
            /// <value> The name of the stop macro. </value>
            public string StopMacroName { get; set; }
            /// <summary>   Gets or sets a value indicating whether the file exits. </summary>
            /// <value> true if the file exits, false if not. </value>
            public bool FileExits { get; set; }

            /// <summary>   Default constructor. </summary>
            public ClipDataObject()
            {
            }

            /// <summary>   Constructor. </summary>
            /// <param name="clip">         The clip. </param>
            /// <param name="automation">   (Optional) true to automation. </param>
            public ClipDataObject(ClipModel clip, bool automation = false)
            {
                // A null clip leaves every field at its default, so the object still serializes
                // but carries an empty path and zero timing.
                if (clip == null)
                    return;
                Id = clip.Id;
                Path = clip.Path;
                Alias = clip.Alias;
                Comment = clip.Comment;
                Duration = clip.Duration;
                Framerate = clip.Framerate;
                StartTime = clip.StartTime;
                ClipIn = clip.ClipIn;
                ClipOut = clip.ClipOut;
                Speed = clip.Speed;
                ThumbnailPath = clip.ThumbnailPath;
                IsRecording = clip.IsRecording;
                Type = clip.Type;
                HasAudio = clip.HasAudio;
                TransitionAudioPath = clip.TransitionAudioPath;
                TransitionRevAudioPath = clip.TransitionRevAudioPath;
                AudioLevel = clip.AudioLevel;
                TransitionDuration = clip.TransitionDuration;
                // Macro names are copied only when automation is requested; otherwise they stay
                // null and SetToClip writes null into the target clip, clearing any macros it had.
                if (automation)
                {
                    StartMacroName = clip.StartMacroName;
                    StopMacroName = clip.StopMacroName;
                }

                // Existence is captured at copy time and is not rechecked here, so a pasted clip
                // reports the state the file had when it was copied.
                FileExits = clip.FileExists;
            }

            /// <summary>   Sets to clip. </summary>
            /// <param name="clip"> The clip. </param>
            public void SetToClip(ClipModel clip)
            {
                if (clip == null)
                    return;
                // Connection shortcuts keep the target's own path; every other type takes the
                // copied path.
                if (Type != DirectoryProperties.ShortcutType.Connection)
                    clip.Path = Path;
                clip.Alias = Alias;
                clip.Comment = Comment;
                clip.Duration = Duration;
                clip.Framerate = Framerate;
                clip.StartTime = StartTime;
                clip.ClipIn = ClipIn;
                clip.ClipOut = ClipOut;
                clip.Speed = Speed;
                clip.Type = Type;
                clip.HasAudio = HasAudio;
                clip.TransitionAudioPath = TransitionAudioPath;
                clip.TransitionRevAudioPath = TransitionRevAudioPath;
                clip.AudioLevel = AudioLevel;
                clip.TransitionDuration = TransitionDuration;
                // These are written unconditionally, so a data object built without automation
                // clears the target's start and stop macros.
                clip.StartMacroName = StartMacroName;
                clip.StopMacroName = StopMacroName;
                clip.FileExists = FileExits;

                // Registers the copied timing and type with the loader before the thumbnail is
                // set, so clip information is known without rereading the file.
                ClipInfoLoader.AddClip(clip, Duration, Framerate, StartTime, Type, HasAudio);

                // The thumbnail comes last, after path and type are in place.
                clip.SetThumbnail(ThumbnailPath);
            }
        }

        /// <summary>   Data object to send preset data to recipient. </summary>
        [System.SerializableAttribute()]
        public class PresetDataObject
        {
            /// <summary>   Gets or sets the clips. </summary>
            /// <value> The clips. </value>
            public ClipDataObject[] Clips { get; set; }
            /// <summary>   Gets or sets the loop enabled. </summary>
            /// <value> The loop enabled. </value>
            public bool LoopEnabled { get; set; }
            /// <summary>   Gets or sets the single clip enabled. </summary>
            /// <value> The single clip enabled. </value>
            public bool SingleClipEnabled { get; set; }
            /// <summary>   Gets or sets the auto play enabled. </summary>
            /// <value> The auto play enabled. </value>
            public bool AutoPlayEnabled { get; set; }
            /// <summary>   Gets or sets the speed. </summary>
            /// <value> The speed. </value>
            public double Speed { get; set; }
            /// <summary>   Gets or sets the index of the automatic play switcher. </summary>
            /// <value> The index of the automatic play switcher. </value>
            public int AutoPlaySwitcherIndex { get; set; }
            /// <summary>   Gets or sets the type of the auto play in transition. </summary>
            /// <value> The type of auto play in transition. </value>
            public autoplay_transition_type_enum AutoPlayInTransitionType { get; set; }
            /// <summary>   Gets or sets the type of the auto play out transition. </summary>
            /// <value> The type of auto play out transition. </value>
            public autoplay_transition_type_enum AutoPlayOutTransitionType { get; set; }
            /// <summary>   Gets or sets the index of the selected auto play in transition. </summary>
            /// <value> The index of the selected auto play in transition. </value>
            public int AutoPlayInSelectedTransitionIndex { get; set; }
            /// <summary>   Gets or sets the index of the selected auto play out transition. </summary>
            /// <value> The index of the selected auto play out transition. </value>
            public int AutoPlayOutSelectedTransitionIndex { get; set; }

            /// <summary>   Default constructor. </summary>
            public PresetDataObject()
            {
            }

            /// <summary>   Constructor. </summary>
            /// <param name="preset">   The preset. </param>
            public PresetDataObject(PresetModel preset)
            {
                if (preset == null)
                    return;
                // Clips are built with the default automation flag, so a pasted playlist carries
                // no start or stop macro names and SetToClip clears them on every target clip.
                Clips = preset.Clips
                    .Select(clip => new ClipDataObject(clip))
                    .ToArray()
                    ;
                LoopEnabled = preset.LoopEnabled;
                SingleClipEnabled = preset.SingleClipEnabled;
                AutoPlayEnabled = preset.AutoPlayEnabled;
                Speed = preset.Speed;
                AutoPlaySwitcherIndex = preset.AutoPlaySwitcherIndex;
                AutoPlayInTransitionType = preset.AutoPlayInTransitionType;
                AutoPlayOutTransitionType = preset.AutoPlayOutTransitionType;
                AutoPlayInSelectedTransitionIndex = preset.AutoPlayInSelectedTransitionIndex;
                AutoPlayOutSelectedTransitionIndex = preset.AutoPlayOutSelectedTransitionIndex;
            }

            /// <summary>   Sets to preset. </summary>
            /// <param name="preset">   The preset. </param>
            public void SetToPreset(PresetModel preset)
            {
                // A null preset is ignored; Clips is not checked, so an object made with the
                // default constructor or from a null preset throws on Clips.Length.
                if (preset == null)
                    return;

                // The change block groups every edit to the owner so it can be checked for a
                // concurrent change at the end.
                using (var c = new RootViewModel.ChangeBlock(preset.Owner))
                {
                    // The whole replacement repeats until ChangedAndSync accepts the block, so
                    // each step must be safe to run again on a partly pasted preset.
                    do
                    {
                        // Loading is set before the clips are replaced and is not cleared in this
                        // method.
                        preset.Loading = true;

                        // Clips are removed from the front one at a time; if a removal is refused
                        // the loop stops rather than spinning, and the leftover clips stay ahead
                        // of the new ones.
                        while (preset.Clips.Count > 0)
                        {
                            if (!preset.RemoveClip(0))
                                break;
                        }
                        // One default clip is added per copied clip and then filled by index,
                        // offset past any old clips that could not be removed.
                        var first = preset.Clips.Count;
                        for (var i = 0; i < Clips.Length; i++)
                        {
                            var dp = preset.AddDefaultClip(preset.Clips);
                            // A refused addition ends the paste early, so the preset may hold
                            // fewer clips than were copied.
                            if (dp == null)
                                break;
                            Clips[i].SetToClip(preset.Clips[first + i]);
                        }

                        // The loaded flag is reset so LoadClipsInfo runs again for the replaced
                        // clips instead of treating them as already loaded.
                        preset.ClipsInfoLoaded = false;
                        preset.LoadClipsInfo();

                        // Playlist settings are applied after the clips so they act on the new
                        // clip list.
                        preset.LoopEnabled = LoopEnabled;
                        preset.SingleClipEnabled = SingleClipEnabled;
                        preset.AutoPlayEnabled = AutoPlayEnabled;
                        preset.Speed = Speed;
                        preset.AutoPlaySwitcherIndex = AutoPlaySwitcherIndex;
                        preset.AutoPlayInTransitionType = AutoPlayInTransitionType;
                        preset.AutoPlayOutTransitionType = AutoPlayOutTransitionType;
                        preset.AutoPlayInSelectedTransitionIndex = AutoPlayInSelectedTransitionIndex;
                        preset.AutoPlayOutSelectedTransitionIndex = AutoPlayOutSelectedTransitionIndex;

                    } while (!preset.Owner.ChangedAndSync(c));
                }
            }
        }

        /// <summary>
        /// Explicit implementation that forwards the interface's Tag to the control's own Tag.
        /// </summary>
        object Interfaces.IDDRSwitchedOnOffMain.Tag { get => Tag; set => Tag = value; }

        private void SaveIsCountdown(object save_sender, EventArgs save_args)
        {
            // The attribute key is built from the control name in lower case, so controls with
            // names that differ only by case share one stored value.
            SessionHandler.GetSessionHandler().SetAttribute(Name.ToLower() + "_is_countdown", TheTimeCodeDisplay.IsCountdown.ToString(), false);
        }
    }
}
