/*
 * Keeps one switcher slot in either DSK mode or LiveSet mode, and marks exactly one of the two
 * child models active when Mode is Dsk or LiveSet (neither when it is None). Nine preset slots are
 * held in CompPresets, and PresetIndex selects one of them. Selecting a slot loads its entry:
 * "cut" or "fade" set the DSK transition, a .liveset file switches to LiveSet mode, and any other
 * existing file loads into the DSK model. Shortcut commands, DSK events, XML load and default
 * filling all funnel through PresetIndex and Mode. A nestable suspension counter
 * (SuspendChanges/ResumeChanges) together with IsLoading stops these internal writes from
 * re-running the preset load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Views;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.VideoControls;
using System.Xml.Linq;
using Components.UI.LiveSetControls;
using Components.UI.Config;
using System.Windows.Data;
using Components.UI.Switcher.Models;

namespace Components.UI.Switcher
{
    #region EffectMixTogglerModel

    /// <summary>
    /// Implements the shortcut-provider contract so its commands can be registered under a parent
    /// provider's prefix.
    /// </summary>
    public class EffectMixTogglerModel : FrameworkElement, Services.Interfaces.Entities.IPreviewModeSupport, Services.Interfaces.Entities.IShortcutProvider
    {
        /// <summary>
        /// The default None keeps both child models inactive until a switcher index or a command
        /// picks a mode.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(SwitcherConfigurationMode), typeof(EffectMixTogglerModel)
                , new PropertyMetadata(SwitcherConfigurationMode.None, DP_ModeChanged));

        public static readonly DependencyProperty RowASelectionProperty =
            DependencyProperty.Register("RowASelection", typeof(string), typeof(EffectMixTogglerModel),
                new PropertyMetadata("black"));

        public static readonly DependencyProperty RowBSelectionProperty =
            DependencyProperty.Register("RowBSelection", typeof(string), typeof(EffectMixTogglerModel),
                new PropertyMetadata("black"));

        /// <summary>
        /// Two-way bound into both child models by the constructor, so a change made on either side
        /// reaches all three.
        /// </summary>
        public static readonly DependencyProperty IsDelegatedProperty =
            DependencyProperty.Register("IsDelegated", typeof(bool), typeof(EffectMixTogglerModel)
                , new PropertyMetadata());

        /// <summary>
        /// The default -1 selects no slot; UpdatePreset ignores any index outside
        /// 0..CompPresets.Length-1.
        /// </summary>
        public static readonly DependencyProperty PresetIndexroperty =
            DependencyProperty.Register("PresetIndex", typeof(int), typeof(EffectMixTogglerModel),
                new PropertyMetadata(-1, DP_PresetIndexChanged, DP_PresetIndexCoerce));

        /// <summary>
        /// The default -1 makes the constructor's assignment of 0 or any positive index raise
        /// DP_Changed; assigning -1 raises nothing.
        /// </summary>
        public static readonly DependencyProperty SwitcherIndexProperty =
            DependencyProperty.Register("SwitcherIndex", typeof(int), typeof(EffectMixTogglerModel),
                new PropertyMetadata(-1, DP_Changed));

        public event EventHandler ModeChanged;

        /// <summary>
        /// Stores the child models before SwitcherIndex is set, because DP_Changed can reach
        /// UpdatePreset and OnModeChanged, and both dereference DskModel.
        /// </summary>
        public EffectMixTogglerModel(IShortcutProvider parentShorcutProvider, DskModel dskModel, LiveSetModel livesetModel, int switcherIndex)
        {

            ParentShortcutsProvider = parentShorcutProvider;
            DskModel = dskModel;
            LiveSetModel = livesetModel;

            // Array position 0 holds Index 1 (the cut icon) and position 1 holds Index 2 (the fade
            // icon); positions 2 to 8 are the user-assignable slots.
            CompPresets = Enumerable.Range(0, 9).Select(x => new PresetItem() { Index = x + 1 }).ToArray<IBinDataItem>();
            SwitcherIndex = switcherIndex;

            // Because both bindings use this element as source, a change to IsDelegated on the
            // LiveSet model flows here and then on to the DSK model.
            livesetModel.SetBinding(LiveSetModel.IsDelegatedProperty, new System.Windows.Data.Binding(EffectMixTogglerModel.IsDelegatedProperty.Name) { Source = this, Mode = BindingMode.TwoWay });
            dskModel.SetBinding(DskModel.IsDelegatedProperty, new System.Windows.Data.Binding(EffectMixTogglerModel.IsDelegatedProperty.Name) { Source = this, Mode = BindingMode.TwoWay });

            // A dependency-property callback fires only on a real change, so this explicit call
            // pushes the initial active flags even when Mode stays at None.
            OnModeChanged();

            DskModel.SwitchBin += DskModel_SwitchBin;
            DskModel.UpdatingTransition += DskModel_UpdatingTransition;
        }
        /// <summary>
        /// Only a positive switcher index claims the DSK model's bin-switch event; index 0 leaves
        /// Handled as it is.
        /// </summary>
        private void DskModel_SwitchBin(object sender, SwitchBinEventArgs e)
        {
            e.Handled = SwitcherIndex > 0; 
        }
        /// <summary>
        /// For positive switchers, the current index is handed back in SavePresetIndex and the
        /// requested index is adopted; the assignment runs UpdatePreset unless changes are locked.
        /// </summary>
        private void DskModel_UpdatingTransition(object sender, UpdatingTransitionEventArgs e)
        {
            if (SwitcherIndex <= 0) return;
            e.SavePresetIndex = PresetIndex;
            PresetIndex = e.PresetIndex;
            e.Handled = true;
        }
       
        public DskModel DskModel { get; private set; }
        

        public LiveSetModel LiveSetModel { get; private set; }

        /// <summary>
        /// Stored as an attached value on this element through ShortcutsManager rather than in a
        /// field; ShortcutPrefix below works the same way.
        /// </summary>
        public IShortcutProvider ParentShortcutsProvider
        {
            get { return Components.UI.Services.Views.ShortcutsManager.GetParent(this); }
            set { ShortcutsManager.SetParent(this, value); }
        }
        
        public string ShortcutPrefix
        {
            get { return Components.UI.Services.Views.ShortcutsManager.GetPrefix(this); }
            set { ShortcutsManager.SetPrefix(this, value); }
        }

        public IShortcutsService ShortcutsService { get; set; }

        public IShortcutProvider[] ShortcutProviderChildren
        {
            get { return new IShortcutProvider[] { }; }
        }

        /// <summary>
        /// Builds a new array of seven commands on each read, each command bound to one of the
        /// private handlers below.
        /// </summary>
        public ICommand[] Commands
        {
            get
            {
                var items = new[]
                {
                    new Command(this, "toggle_mix_effect_mode",  ModeHandler, true),
                    new Command(this, "select_effect_mode",  EffectModeHandler, true),
                    new Command(this, "select_bkgd_mode",  BackgroundModeHandler, true),
                    new Command(this, "zoom_speed_next_preset",  TransitionSpeedCycleHandler, true),
                    new Command(this, "set_mix_effect_bin_index", SetCompPresetIndex, true),
                    new Command(this, "set_mix_effect_bin_file", SetCompPresetFile, true),
                    new Command(this, "background_switch_transition", SwitchBinHandler, false)
                };

                return items;
            }
        }

        public void ShortcutsRegisterBegin()
        {
        }

        /// <summary>
        /// Syncs the toggle state to the current mode, then links the LiveSet model's background
        /// shortcuts to its DSK shortcuts.
        /// </summary>
        public void ShortcutsRegisterEnd()
        {
            if (ShortcutsService != null)
            {
                ShortcutsService.UpdateState(this, "toggle_mix_effect_mode", (Mode == SwitcherConfigurationMode.LiveSet));
                var liveSetPrefix = ShortcutsService.GetShortcutName(LiveSetModel);
                if (!string.IsNullOrEmpty(liveSetPrefix))
                {
                    // Outside DSK mode, a background take on the LiveSet prefix is re-fired as
                    // that prefix's dsk1 take; the auto handler below does the same for auto.
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(liveSetPrefix + "_background_take", 
                        (sender, e) =>
                        {
                            if (Mode != SwitcherConfigurationMode.Dsk)
                                Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(liveSetPrefix + "_dsk1_take", e);
                        });
                        

                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(liveSetPrefix + "_background_auto", 
                        (sender, e) =>
                        {
                            if (Mode != SwitcherConfigurationMode.Dsk)
                                Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(liveSetPrefix + "_dsk1_auto", e);

                        });
                }
            }
        }

        /// <summary>
        /// The getter calls into ShortcutsService, so it must be set before this is read; the
        /// returned Commands element has no children.
        /// </summary>
        public XElement MacroState
        {
            get
            {
                string prefix = ShortcutsService.GetShortcutName(this);
                var root = new XElement("Commands");

                return root;

            }
        }

        public SwitcherConfigurationMode Mode
        {
            get { return (SwitcherConfigurationMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        public bool PreviewMode { get; set; }
        public int SwitcherIndex
        {
            get { return (int)GetValue(SwitcherIndexProperty); }
            set { SetValue(SwitcherIndexProperty, value); }
        }
        public int PresetIndex
        {
            get { return (int)GetValue(PresetIndexroperty); }
            set { SetValue(PresetIndexroperty, value); }
        }
        public string RowASelection
        {
            get { return (string)GetValue(RowASelectionProperty); }
            set { SetValue(RowASelectionProperty, value); }
        }

        public string RowBSelection
        {
            get { return (string)GetValue(RowBSelectionProperty); }
            set { SetValue(RowBSelectionProperty, value); }
        }
        public bool IsDelegated
        {
            get { return (bool)GetValue(IsDelegatedProperty); }
            set { SetValue(IsDelegatedProperty, value); }
        }
        
        public IBinDataItem[] CompPresets { get; private set;}

        /// <summary>
        /// Copies the DSK model's effect files into the slots from index 2 onward, leaving the cut
        /// and fade slots alone, and then adopts its selected index.
        /// </summary>
        public void CopyFromEffectsToComp()
        {
            if (CompPresets == null || DskModel == null) return;
            // Runs up to the shorter of the two arrays, so with 12 DSK presets slots 2 through 8
            // are copied.
            for (var i = 2; i < Math.Min(CompPresets.Length, DskModel.CompPresets.Length); i++)
                CompPresets[i].Filename = DskModel.CompPresets[i].Filename;
            // This assignment reloads the selected slot through DP_PresetIndexChanged unless
            // changes are locked.
            PresetIndex = DskModel.PresetIndex;
        }

        public void CopyFromCompToEffects()
        {
            if (CompPresets == null || DskModel == null) return;
            // Passes every slot's filename to LoadEffects but replaces .liveset paths with null,
            // compared case-insensitively. For example, "a.LiveSet" becomes null, while "b.xml"
            // and "" pass through unchanged.
            DskModel.LoadEffects(CompPresets.Select(x =>
                (string.IsNullOrEmpty(x.Filename) || string.Equals(".liveset", Path.GetExtension(x.Filename), StringComparison.OrdinalIgnoreCase) == false) ? x.Filename : null).ToArray(), PresetIndex);
        }





        /// <summary>
        /// Depth of nested SuspendChanges calls; any value above zero locks changes.
        /// </summary>
        private int _callingFromThisCode;

        internal void SuspendChanges()
        {
            ++_callingFromThisCode;
        }

        /// <summary>
        /// Clamps at zero so that an unmatched resume cannot leave the counter negative.
        /// </summary>
        internal void ResumeChanges()
        {
            --_callingFromThisCode;
            if (_callingFromThisCode < 0) _callingFromThisCode = 0;
        }

        /// <summary>
        /// True while IsLoading is set or any suspension is open; the preset-index callback and the
        /// command handlers return early while it holds.
        /// </summary>
        internal bool IsChangesLocked
        {
            get
            {
                return IsLoading || _callingFromThisCode > 0;

            }
        }
        public bool IsLoading { get; internal set; }

        private static void DP_ModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EffectMixTogglerModel)d).OnModeChanged();
        }


        /// <summary>
        /// Sets each child model's active flag from Mode, refreshes the toggle shortcut state, and
        /// then raises ModeChanged.
        /// </summary>
        private void OnModeChanged()
        {
            

            DskModel.IsActive = (Mode == SwitcherConfigurationMode.Dsk);
            if(LiveSetModel != null)
                LiveSetModel.IsActive = (Mode == SwitcherConfigurationMode.LiveSet);
            if (ShortcutsService != null)
                ShortcutsService.UpdateState(this, "toggle_mix_effect_mode", (Mode == SwitcherConfigurationMode.LiveSet));

            if (ModeChanged != null)
                ModeChanged(this, new EventArgs());
        }

        /// <summary>
        /// Ignored while changes are locked. The suspension keeps any PresetIndex writes made by
        /// ModeChanged listeners from reloading a preset.
        /// </summary>
        private void BackgroundModeHandler(ICommandState state)
        {
            if (IsChangesLocked) return;

            SuspendChanges();
            try
            {
                Mode = SwitcherConfigurationMode.Dsk;
            }
            finally
            {
                ResumeChanges();
            }
        }

        private void EffectModeHandler(ICommandState state)
        {
            if (IsChangesLocked) return;
            SuspendChanges();
            try
            {
               Mode = SwitcherConfigurationMode.LiveSet;
            }
            finally
            {
                ResumeChanges();
            }
        }

        /// <summary>
        /// An explicit mode passed in the command value wins. Otherwise the mode toggles, and None
        /// goes to Dsk because anything other than Dsk maps to Dsk.
        /// </summary>
        private void ModeHandler(ICommandState state)
        {
            if (IsChangesLocked) return;

            SuspendChanges();
            try
            {
                if (state.Value != null && state.Value is SwitcherConfigurationMode)
                {
                    Mode = (SwitcherConfigurationMode)state.Value;
                    // Returning from inside the try still runs the finally block, so the
                    // suspension is always released.
                    return;
                }
                Mode = Mode == SwitcherConfigurationMode.Dsk ? SwitcherConfigurationMode.LiveSet : SwitcherConfigurationMode.Dsk;
            }
            finally
            {
                ResumeChanges();
            }
        }

        /// <summary>
        /// Only acts in DSK mode, where it forwards to the global virtual-inputs speed shortcut.
        /// </summary>
        private void TransitionSpeedCycleHandler(ICommandState state)
        {
            if (Mode != SwitcherConfigurationMode.Dsk) return;
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("virtualinputs_speed_next_preset");
        }

        /// <summary>
        /// The command value is zero-based and is stored one higher, so 0 selects slot 1 (fade). A
        /// non-int value throws on the cast and is swallowed.
        /// </summary>
        private void SetCompPresetIndex(ICommandState state)
        {
            try
            {
                if (state.Value != null)
                    PresetIndex = (int)state.Value + 1;
            }
            catch
            { }
        }

        /// <summary>
        /// Expects a dictionary holding "index" (zero-based) and "filename". Only existing files
        /// can be assigned to slots 2 and up.
        /// </summary>
        private void SetCompPresetFile(ICommandState state)
        {
            try
            {
                var data = state.Value as Dictionary<string, object>;
                if (data != null && data.ContainsKey("index") && data.ContainsKey("filename"))
                {

                    var index = (int)data["index"] + 1;
                    // An external index of 0 maps to slot 1 and is rejected, which keeps the cut
                    // and fade slots fixed; external 1 maps to slot 2.
                    if (index < 2) return;

                    var filename = (string)data["filename"];
                    if (index >= 0 && index < CompPresets.Length && string.IsNullOrEmpty(filename) == false && File.Exists(filename))
                    {
                        CompPresets[index].Filename = filename;
                        // Reloads immediately only when the changed slot is the selected one.
                        if (PresetIndex == index)
                            UpdatePreset();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Steps PresetIndex by the command value and clamps it to 0..Length-1. With 9 slots, 8
        /// plus 1 stays at 8, and 1 minus 3 gives 0.
        /// </summary>
        private void SwitchBinHandler(ICommandState state)
        {
            try
            {
                if (SwitcherIndex < 1) return;
                var lastIndex = CompPresets == null ? 0 : CompPresets.Length;
                PresetIndex = Math.Min(lastIndex - 1, Math.Max(0, PresetIndex + Convert.ToInt32(state.Value)));
            }
            catch { }
        }

        /// <summary>
        /// Writes format version 2. Switcher 0 saves the DSK model's index and effects instead of
        /// its own slots, and the first two entries are skipped with null filenames written as
        /// empty paths.
        /// </summary>
        public XElement SaveState()
        {
            return new XElement("mix_effect", 
                        new XAttribute("ver", 2),
                        new XElement("switcher", 
                            new XAttribute("index", SwitcherIndex),
                            new XAttribute("preset_index", (SwitcherIndex == 0 ? DskModel.PresetIndex : PresetIndex)),
                            (SwitcherIndex == 0
                                ? DskModel.CompPresets.Skip(2).Select(x =>
                                    new XElement("item",
                                        new XAttribute("path", x.Filename ?? string.Empty)))
                                : CompPresets.Skip(2).Select(x =>
                                    new XElement("item",
                                        new XAttribute("path", x.Filename ?? string.Empty))))));
        } 
        
        /// <summary>
        /// Restores slots from index 2 onward. PresetIndex is applied under suspension, so no
        /// preset is loaded here.
        /// </summary>
        public void LoadState(XElement element)
        {
            if (element == null) return;
            var switcher = element.Element("switcher");
            if (switcher == null) return;

            
            var defaultPresets = DefaultPresets;
            var children = switcher.Elements("item").ToArray();
            var offset = 0;
            // A missing "ver" attribute counts as version 0. A non-integer value throws from the
            // cast.
            var ver = element.Attribute("ver") == null ? 0 : (int)element.Attribute("ver");

            // check for version 1
            var cutOrFade = (children.Length > 0 && children[0].Attribute("path") != null) ?  children[0].Attribute("path").Value : null;
            // In older data, a first item that is missing, empty, "fade" or has no file name part
            // is skipped by shifting every read by one.
            if (ver < 2)
            {
                if(string.IsNullOrEmpty(cutOrFade) || string.Compare(cutOrFade, "fade", true) == 0 || string.IsNullOrEmpty(Path.GetFileName(cutOrFade)))
                    offset = 1;
            }


            // Only as many slots are filled as there are items, up to 7. With an offset of 1, the
            // last filled slot reads past the items and takes its default instead.
            var limit = Math.Min(children.Length, CompPresets.Length - 2);
            for (var i = 0; i < limit; i++)
            {
                var dstIndex = i + 2;
                var srcIndex = i + offset;
                var preset = CompPresets[dstIndex];
                // An item without a path attribute falls back to the default preset for that slot,
                // where one exists.
                if (srcIndex < children.Length && children[srcIndex].Attribute("path") != null)
                    preset.Filename = children[srcIndex].Attribute("path").Value;

                else if (dstIndex < defaultPresets.Length)
                    preset.Filename = defaultPresets[dstIndex];
            }
            SuspendChanges();
            try
            {
                // The saved index is shifted by the same offset as the items; if it is absent,
                // slot 0 is selected.
                PresetIndex = switcher.Attribute("preset_index") != null ? (int) switcher.Attribute("preset_index") + offset : 0;
            }
            finally
            {
                ResumeChanges();
            }
        }

        /// <summary>
        /// Loads the selected slot. Out-of-range indexes, missing files and empty names do nothing;
        /// "cut" and "fade" need no file.
        /// </summary>
        internal void UpdatePreset()
        {
            if (IsChangesLocked) return;
            SuspendChanges();
            try
            {
                var preset = CompPresets == null
                    ? null
                    : (PresetIndex >= 0 && PresetIndex < CompPresets.Length) ? CompPresets[PresetIndex] : null;


                if (preset != null && (preset.Filename == "cut" || preset.Filename == "fade" || (string.IsNullOrEmpty(preset.Filename) == false && File.Exists(preset.Filename))))
                {

                    // The extension is lowered before comparing, so ".LIVESET" also counts as a
                    // LiveSet file.
                    if (preset.Filename != "cut" && preset.Filename != "fade" && Path.GetExtension(preset.Filename).ToLower().Equals(".liveset"))
                    {
                        Mode = SwitcherConfigurationMode.LiveSet;
                        LiveSetModel.Load(preset.Filename);
                    }
                    else
                    {
                        // Mode is set before loading, so the child models' active flags switch
                        // first.
                        Mode = SwitcherConfigurationMode.Dsk;
                        if (preset.Filename == "fade")
                            DskModel.SetToFade();
                        else if(preset.Filename == "cut")
                             DskModel.SetToCut();
                        else
                            DskModel.Load(preset.Filename, PresetIndex);
                    }
                }
            }
            finally
            {
                ResumeChanges();
            }
        }

        /// <summary>
        /// Skipped while locked, so internal writes neither reload nor publish. Otherwise the slot
        /// is loaded and the new index is published.
        /// </summary>
        private static void DP_PresetIndexChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var m = sender as EffectMixTogglerModel;
            if (m == null) return;
            if (m.IsChangesLocked) return;

            m.UpdatePreset();

            if(m.ShortcutsService != null)
            {
                 // Needs ParentShortcutsProvider whenever ShortcutsService is set. The shortcut
                 // state gets the raw index, while macros get it zero-based: PresetIndex 3 is sent
                 // as 2.
                 Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m.ParentShortcutsProvider.ShortcutPrefix + "_set_mix_effect_bin_index", e.NewValue);
                 m.ShortcutsService.SentToMacros(m, "set_mix_effect_bin_index", Convert.ToInt32(e.NewValue) - 1);
            }
            
        }

        private static object DP_PresetIndexCoerce(DependencyObject d, object v)
        {
            var value = (int)v;

            return v;
        }

        /// <summary>
        /// Builds one entry per background effect: 0 is "cut" and 1 is "fade". The rest use the
        /// comp preset when its file exists, or else the effect name under the Macros directory.
        /// </summary>
        private string[] DefaultPresets
        {
            get
            {
                var compPresets = Components.UI.VideoControls.Interfaces.Defaults.DefaultCompPresets.ToArray();
                var effects = Components.UI.VideoControls.Interfaces.Defaults.BackgroundEffects.ToArray();


                for (int i = 2; i < compPresets.Length; i++)
                {
                    // A .liveset name is looked up in the LiveSet directory and any other name in
                    // Macros. A name not found there stays relative to the current directory.
                    var fullName = Path.Combine(DirectoryProperties.GetDirectory(Path.GetExtension(compPresets[i]).ToLower() == ".liveset" ? DirectoryProperties.ShortcutType.LiveSet : DirectoryProperties.ShortcutType.Macros), compPresets[i]);
                    if (File.Exists(fullName))
                        compPresets[i] = fullName;

                }

                for (int i = 2; i < effects.Length; i++)
                    effects[i] = Path.Combine(DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Macros), effects[i]);
                // Effects are not checked for existence, so an entry may name a missing file,
                // which UpdatePreset then ignores.
                return effects.Select((x, i) => i == 1 ? "fade" : (i == 0 ? "cut" : (i < compPresets.Length && File.Exists(compPresets[i]) ? compPresets[i] : (i < effects.Length ? effects[i] : null)))).ToArray();
            }
        }

        /// <summary>
        /// Handles only SwitcherIndex: positive values fill defaults, 0 forces DSK mode, and
        /// negative values do nothing.
        /// </summary>
        private static void DP_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            var m = sender as EffectMixTogglerModel;
            if (e.Property == SwitcherIndexProperty)
            {
                var value = (int)e.NewValue;
                if (value > 0)
                {
                    var defaultPresets = m.DefaultPresets;
                    for (var i = 0; i < m.CompPresets.Length; i++)
                    {
                        var filename = i < defaultPresets.Length ? defaultPresets[i] : null;
                        // Empty or missing defaults leave the slot's current filename in place.
                        if (string.IsNullOrEmpty(filename) == false)
                            m.CompPresets[i].Filename = filename;
                    }
                    // Selects the fade slot. If PresetIndex is already 1, no change is raised and
                    // nothing reloads.
                    m.PresetIndex = 1;
                }
                else if (value == 0)
                {
                    m.Mode = SwitcherConfigurationMode.Dsk;
                }
            }
        }
    }
    #endregion
}
