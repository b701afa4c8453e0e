/*
 * Implements a WPF control that holds nine transition preset slots and exposes the selected slot's
 * effect file, duration and forward and reverse audio paths. Changing SelectedIndex, assigning
 * Presets, or calling SetEffect or SetPreset writes a slot's Filename. For the selected slot,
 * UpdateEffectInfo then copies the parsed values into the Effect properties. When its Filename
 * changes, each Preset derives a thumbnail path and may read audio and duration from the file's
 * XML. Presets fills empty or missing entries from default names and directories chosen by
 * TransitionType and HasAnimationDefaults, so those two must be set before Presets is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.Overlays;
using Components.UI.Controls.Resources;
using Components.UI.FileBrowsers;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Styles.Resources;
using Components.UI.VideoControls.Interfaces;
using Framework.UI;


namespace Components.UI.VideoControls
{
    public partial class Onyx_TransitionCombo
    {
        #region Fields

        public static readonly DependencyProperty BrowseVirtualSetsProperty =
            DependencyProperty.Register("BrowseVirtualSets", typeof (bool), typeof (Onyx_TransitionCombo),
                                        new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsLoadingTransitionProperty =
            DependencyProperty.Register("IsLoadingTransition", typeof (bool), typeof (Onyx_TransitionCombo),
                                        new UIPropertyMetadata(false));

        public static readonly DependencyProperty TransitionTypeProperty =
            DependencyProperty.Register("TransitionType", typeof (eTransitionTypes), typeof (Onyx_TransitionCombo),
                                        new PropertyMetadata(eTransitionTypes.None));

        /// <summary>
        /// The default of -1 means no selection. The change callback ignores values outside the
        /// slot range, so those neither refresh the Effect values nor raise IndexChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(Onyx_TransitionCombo),
                new PropertyMetadata(-1, DP_SelectedIndexChanged));

        public static readonly DependencyProperty ShowTitleProperty =
            DependencyProperty.Register("ShowTitle", typeof(bool), typeof(Onyx_TransitionCombo),
                new PropertyMetadata(true));
        
        /// <summary>
        /// Holds the raw array last assigned to Presets. The getter returns it unchanged even for
        /// slots that fell back to a default file.
        /// </summary>
        private string[] _presets;
        /// <summary>
        /// Mirrors the last in-range SelectedIndex and is written only by the change callback.
        /// </summary>
        private int _selectedIndex = -1;

        #endregion

        public Onyx_TransitionCombo()
        {
            // Creates nine slots whose Index values run from 1 to 9. Because this runs before
            // InitializeComponent, PresetItems is already non-null while the markup loads.
            PresetItems = Enumerable.Range(0, 9).Select(i => new Preset(i)).ToArray();

            InitializeComponent();

            // In the designer the constructor returns early, so CanOpenPopup keeps its default of
            // false.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            CanOpenPopup = true;
        }

        #region Properties
        public eTransitionTypes TransitionType
        {
            get { return (eTransitionTypes)GetValue(TransitionTypeProperty); }
            set { SetValue(TransitionTypeProperty, value); }
        }
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }
        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }


        /// <summary>
        /// Copies the selected slot's Filename, Duration and audio paths into the Effect
        /// properties. With no valid selection the previous Effect values stay as they were.
        /// </summary>
        private void UpdateEffectInfo()
        {
            if (PresetItems == null || SelectedIndex < 0 || SelectedIndex >= PresetItems.Length)
                return;

            var p = PresetItems[SelectedIndex];
            EffectPath = p.Filename;
            EffectDuration = p.Duration;
            EffectAudioFilePath = p.AudioPathFwd;
            EffectReverseAudioFilePath = p.AudioPathRev;
        }

        /// <summary>
        /// Replaces the selected slot's file, refreshes the Effect values and raises PresetChanged
        /// with the index and path. SelectedIndex must address a slot. Fade and cut slots are left
        /// untouched and raise nothing.
        /// </summary>
        public void SetEffect(string path)
        {
            var p = PresetItems[SelectedIndex];
            if (p.IsFade || p.IsCut) return;
            
            p.Filename = path;
            UpdateEffectInfo();
            OnPresetChanged(SelectedIndex, path);
        }

        /// <summary>
        /// Writes any slot by index without raising PresetChanged. Only fade slots are refused,
        /// whereas SetEffect also refuses cut slots. Passing the current path does nothing, and the
        /// Effect values are refreshed only when index is the selected slot.
        /// </summary>
        public void SetPreset(int index, string path)
        {
            var p = PresetItems[index];
            if (p.IsFade)
                return;

            if(p.Filename != path)
            {
                p.Filename = path;
                if(index == SelectedIndex)
                    UpdateEffectInfo();
            }
        }

        public string EffectPath { get; private set; }

        public double EffectDuration { get; private set; }

        public string EffectAudioFilePath { get; private set; }

        public string EffectReverseAudioFilePath { get; private set; }

        public int PresetCount
        {
            get { return PresetItems.Length; }
        }

        public bool HasAnimationDefaults { get; set; }

        /// <summary>
        /// Builds one path per default name per effect directory, ordered by name and then by
        /// directory. For example, two names and three directories give six entries. Names of four
        /// characters or fewer are repeated unchanged once per directory. With no directories the
        /// result is empty.
        /// </summary>
        public static string[] GetDefaultTransitions(bool background)
        {
            var trans_paths =
                DirectoryProperties.GetDirectories(background
                                                      ? DirectoryProperties.ShortcutType.EFFECTS_BACKGROUND
                                                      : DirectoryProperties.ShortcutType.EFFECTS_OVERLAY);
            return
                (background ? Defaults.BackgroundEffects : Defaults.OverlayEffects).SelectMany(
                    filename =>
                    trans_paths.Select(
                        path => filename.Length <= 4 ? filename : Path.Combine(path, filename))).ToArray();
        }

        /// <summary>
        /// Works like GetDefaultTransitions but draws from the animation or background directories.
        /// An empty default name becomes "fade" for each directory instead of being combined with a
        /// path.
        /// </summary>
        public static string[] GetDefaultTransitionsFor3Play(bool backgroundAnimation)
        {
            var trans_paths = DirectoryProperties.GetDirectories(backgroundAnimation ? DirectoryProperties.ShortcutType.ANIMATIONS_BACKGROUND : DirectoryProperties.ShortcutType.EFFECTS_BACKGROUND);
            return (backgroundAnimation ? Defaults.BackgroundAndAnimationEffects : Defaults.BackgroundEffects).SelectMany(
                    x => trans_paths.Select(
                        path => x == "" ? "fade" : Path.Combine(path, x))).ToArray();
        }

        /// <summary>
        /// Assigning this fills each slot from the matching entry when that file exists, and
        /// otherwise from the default name for that slot. Slots beyond the end of the array keep
        /// their current file. Changing TransitionType or HasAnimationDefaults afterwards does not
        /// redo this.
        /// </summary>
        public string[] Presets
        {
            get { return _presets; }
            set
            {
                _presets = value;
                int i = 0;
                var preset_dirs = new List<string>();
                IEnumerable<string> anim_dirs = new List<string>();

                string[] defaults;

                // Animation defaults apply only to the background-and-animation type with
                // HasAnimationDefaults set. Every other case searches the background or overlay
                // effect directories.
                if (TransitionType == eTransitionTypes.BACKGROUND_AND_ANIMATION && HasAnimationDefaults)
                {
                    
                    // Maps each directory to its grandparent when it has a parent. For example,
                    // C:\A\B\C becomes C:\A. This query is lazy, so the mapping reruns for each
                    // slot that falls back to a default.
                    anim_dirs = DirectoryProperties.GetDirectories(TransitionType == eTransitionTypes.BACKGROUND_AND_ANIMATION? DirectoryProperties.ShortcutType.ANIMATIONS_BACKGROUND : DirectoryProperties.ShortcutType.EFFECTS_BACKGROUND).Select(tp => Directory.GetParent(tp) == null ? tp : Directory.GetParent(tp).Parent.FullName);
                    defaults = TransitionType == eTransitionTypes.BACKGROUND_AND_ANIMATION ? Defaults.BackgroundAndAnimationEffects : Defaults.BackgroundEffects;
                }
                else
                {
                    var trans_paths =
                        DirectoryProperties.GetDirectories(TransitionType == eTransitionTypes.BACKGROUND
                                                               ? DirectoryProperties.ShortcutType.EFFECTS_BACKGROUND
                                                               : DirectoryProperties.ShortcutType.EFFECTS_OVERLAY);
                    defaults = TransitionType == eTransitionTypes.BACKGROUND ? Defaults.BackgroundEffects : Defaults.OverlayEffects;
                    anim_dirs = trans_paths;
                }

                // Runs for at most nine slots, or fewer when the array is shorter. A null array
                // skips the loop, but UpdateEffectInfo still runs.
                if(PresetItems != null && value != null)
                    while (i < value.Length && i < PresetItems.Length)
                    {
                        // An explicit entry wins only if it names an existing file.
                        if (!string.IsNullOrEmpty(value[i]) && File.Exists(value[i]))
                            PresetItems[i].Filename = value[i];
                        else
                        {
                            // defaults[i] must exist for every slot reached, or this throws.
                            // anim_dirs holds the animation directories when animation defaults
                            // apply, otherwise the effect directories. Of several
                            // matching directories, the first in order wins.
                            var fullpath = string.IsNullOrEmpty(defaults[i]) || i < 0
                                ? null
                                : anim_dirs.Select(path => Path.Combine(path, defaults[i])).Where(p => File.Exists(p)).FirstOrDefault();
                            // With no default file found, the slot's Filename becomes null. That
                            // clears its thumbnail and resets its audio and duration.
                            PresetItems[i].Filename = string.IsNullOrEmpty(fullpath) || !File.Exists(fullpath) ? null : fullpath;
                        }
                        i++;
                    }

               UpdateEffectInfo();
            }
        }

        /// <summary>
        /// Runs after the dependency property changes. Values outside the slot range return before
        /// anything else happens.
        /// </summary>
        private static void DP_SelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = d as Onyx_TransitionCombo;

            var i = (int)e.NewValue;
            if (p.PresetItems == null || i < 0 || i >= p.PresetItems.Length)
                return;
            if(p._selectedIndex != i)
                p._selectedIndex = i;

            if (i >= 0 && i < p.PresetItems.Length)
                p.UpdateEffectInfo();

            // IndexChanged is raised only for an in-range index, after the Effect values have been
            // refreshed.
            p.OnIndexChanged();
        }

        public bool BrowseVirtualSets
        {
            get { return (bool)GetValue(BrowseVirtualSetsProperty); }
            set { SetValue(BrowseVirtualSetsProperty, value); }
        }

        public bool IsLoadingTransition
        {
            get { return (bool)GetValue(IsLoadingTransitionProperty); }
            set { SetValue(IsLoadingTransitionProperty, value); }
        }

        /// <summary>
        /// Returns the selected slot's icon, or null with no selection. Nothing raises a change
        /// notification for it.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                if(SelectedIndex >= 0 && SelectedIndex < PresetItems.Length)
                    return PresetItems[SelectedIndex].IconImageSource;
                return null;
            }
        }

        /// <summary>
        /// Slot 0 and indices beyond the last slot return without browsing.
        /// </summary>
        public void Browse()
        {
            if (SelectedIndex <= 0 || SelectedIndex >= PresetItems.Length) return;
            Browse(PresetItems[SelectedIndex]);
        }

        #endregion


        #region Classes
        /// <summary>
        /// One transition slot. Setting Filename derives the thumbnail, icon, audio paths, duration
        /// and HasAudio and raises change notifications for bindings.
        /// </summary>
        public class Preset : IBinDataItem, INotifyPropertyChanged
        {
            public Preset(int index)
            {
                // Stores a one-based index, so slot 0 of PresetItems has Index 1.
                Index = index + 1;
            }

            #region IBinDataItem Protocol Members

            public int Index { get; set; }
            public string Alias { get; set; }
            private string _filename;
            public string Filename
            {
                get { return _filename; }
                set
                {
                    // Assigning the current value returns early, with no notification and no
                    // reparse.
                    if (value == _filename)
                        return;
                    _filename = value;
                    OnPropertyChanged("Filename");

                    // Only slots with Index above 1 get a thumbnail and icon from the file. The
                    // first slot keeps whatever icon IsFade or IsCut gave it.
                    if (Index > 1)
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            var tdir = Path.GetDirectoryName(value);
                            // The thumbnail sits beside the file with a .png extension. For
                            // example, C:\fx\Wipe.trans gives C:\fx\Wipe.png. Set IsFade and IsCut
                            // before Filename, because they are passed along here.
                            ThumbnailFile = Path.Combine(tdir, Path.GetFileNameWithoutExtension(value)+ ".png");
                            IconImageSource = Onyx_Preset.GetThumbnailSource(ThumbnailFile, IsFade, IsCut, false);
                        }
                        else
                        {
                            ThumbnailFile = null;
                            IconImageSource = null;
                        }
                    }

                    // Every file change resets audio to empty and duration to one second, which
                    // are the values kept when the file isn't parsed.
                    AudioPathFwd = string.Empty;
                    AudioPathRev = string.Empty;
                    Duration = 1.0d;
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Audio names in the XML are relative to the effect's folder. For example,
                        // file_name="w.wav" with C:\fx\Wipe.trans gives C:\fx\w.wav.
                        var dir = Path.GetDirectoryName(Filename) + "\\";
                        var extension = Path.GetExtension(Filename);
                        if (!string.IsNullOrEmpty(extension))
                        {
                            // Only extensions containing "effect" or "trans", in any case, are
                            // read as XML. Parse failures are swallowed, keeping whatever was set
                            // before the error.
                            if (extension.ToLower().Contains("effect") || extension.ToLower().Contains("trans"))
                            {
                                try
                                {
                                    XElement root = null;
                                    if (File.Exists(Filename))
                                        root = XElement.Load(Filename);
                                    if (root != null)
                                    {
                                        //Parse Audio
                                        foreach (var aud in root.Descendants("audio"))
                                        {
                                            // When several audio elements carry a name, the last
                                            // one wins for each direction.
                                            if (aud.Attribute("file_name") != null && !string.IsNullOrEmpty(aud.Attribute("file_name").Value))
                                                AudioPathFwd = dir + aud.Attribute("file_name").Value;
                                            if (aud.Attribute("file_name_rev") != null && !string.IsNullOrEmpty(aud.Attribute("file_name_rev").Value))
                                                AudioPathRev = dir + aud.Attribute("file_name_rev").Value;
                                        }
                                        // The last duration element whose seconds value parses
                                        // wins. Unparseable values leave the previous duration.
                                        foreach (var dur in root.Descendants("duration"))
                                        {
                                            if (dur.Attribute("seconds") != null && !string.IsNullOrEmpty(dur.Attribute("seconds").Value))
                                            {
                                                var durD = 1.0d;
                                                if (FixedConvert.ToDoubleTry(dur.Attribute("seconds").Value, out durD))
                                                    Duration = durD;
                                            }

                                        }
                                    }
                                    // A file with neither forward nor reverse audio leaves
                                    // HasAudio as it was.
                                    if (!string.IsNullOrEmpty(AudioPathFwd) || !string.IsNullOrEmpty(AudioPathRev))
                                        HasAudio = true;
                                }
                                catch { }
                            }
                        }
                    }
                    // Raised after every derived value is updated, whereas the Filename
                    // notification fires before them.
                    OnPropertyChanged("TransitionName");
                }
            }
            public string ToolTipText
            {
                get
                {
                    // Falls back to "Fade" when the slot has no file. The setter ignores writes.
                    return !string.IsNullOrEmpty(_filename) ? Path.GetFileNameWithoutExtension(_filename) : "Fade";
                }
                set { }
            }
            public string ThumbnailFile { get; set; }
            public bool CacheThumbnails
            {
                get { return true; }
            }
            private ImageSource _icon;
            public ImageSource IconImageSource
            {
                get { return _icon; }
                set
                {
                    if (value == _icon)
                        return;
                    _icon = value;
                    OnPropertyChanged("IconImageSource");
                }
            }

            public bool HasConfigure
            {
                get { return false; }
                set { }
            }

            public bool HasClear
            {
                get { return false; }
                set { }
            }

            public bool HasAdd
            {
                // Fade and cut slots report that no file can be added.
                get { return !IsFade && !IsCut; }
                set { }
            }

            public void Clear()
            {
            }

            #endregion

            #region INotifyPropertyChanged Protocol Members

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string prop)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }

            #endregion

            public double Duration { get; set; }

            public string AudioPathFwd { get; set; }

            public string AudioPathRev { get; set; }

            public bool HasAudio { get; set; }


            private bool _fade;
            /// <summary>
            /// Turning fade on swaps the icon to the fade thumbnail. Turning it off leaves the icon
            /// unchanged.
            /// </summary>
            public bool IsFade
            {
                get { return _fade; }
                set
                {
                    if (value == _fade)
                        return;
                    _fade = value;
                    if (value)
                        IconImageSource = Onyx_Preset.FadeDisabledThumbnailSource;
                }
            }

            private bool _cut;
            /// <summary>
            /// Turning cut on swaps the icon to the cut thumbnail. Turning it off leaves the icon
            /// unchanged.
            /// </summary>
            public bool IsCut
            {
                get { return _cut; }
                set
                {
                    if (value == _cut)
                        return;
                    _cut = value;
                    if (value)
                        IconImageSource = Onyx_Preset.CutThumbnailSource;
                }
            }
        }
        #endregion

        public Preset[] PresetItems { get; private set; }

        #region Events
        public event EventHandler<PresetChangedEventArgs> PresetChanged;
        /// <summary>
        /// Raised from SetEffect only. SetPreset and Presets change slots silently.
        /// </summary>
        protected virtual void OnPresetChanged(int index, string path)
        {
            if (PresetChanged == null) return;
            PresetChanged(this, new PresetChangedEventArgs(index, path));
        }

        public event EventHandler IndexChanged;
        protected virtual void OnIndexChanged()
        {
            if(IndexChanged == null) return;
            IndexChanged(this, new EventArgs());
        }

        public event EventHandler<LoadLivesetEventArgs> LivesetLoaded;

        /// <summary>
        /// Forwards a slot to Browse. An argument that isn't a Preset arrives as null.
        /// </summary>
        private void Preset_Set(object preset)
        {
            Browse(preset as Preset);
        }

        #endregion

        public bool CanOpenPopup { get; set; }
    }
    #region Event Args
    /// <summary>
    /// Carries the slot index and new file path from SetEffect. Both are fixed at construction.
    /// </summary>
    public class PresetChangedEventArgs : EventArgs
    {
        public PresetChangedEventArgs(int index, string path)
        {
            Index = index;
            Path = path;
        }

        public int Index { get; private set; }
        public string Path { get; private set; }
    }

    public class LoadLivesetEventArgs : EventArgs
    {
        public string Path { get; set; }
    }
    #endregion
}
