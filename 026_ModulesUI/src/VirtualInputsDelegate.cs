/*
 * Relays switcher shortcuts fired under one prefix to every selected option, and folds those
 * options' states back into combined state under the same prefix. DelegateShortcut takes a name
 * such as "virtualinputs_…", swaps the prefix for each selected option's prefix, and re-triggers a
 * cloned event marked CreatedByDelegate. Some kinds get special handling: row toggles clamp the
 * value to the options allowed for each option's source count, take/auto/animate choose which
 * options to flip, and speed and transition changes only move the options that lag behind.
 * DelegateState listens to per-option state attached in the constructor and publishes combined
 * values under Prefix; row flags are ANDed together, takes need all options on and auto needs any
 * option on. T-bar value and selection changes end in SetTBarLighting, and the follow-preview
 * setting is kept as a session attribute that is read at construction and written back on each
 * change.
 */
using Framework.UI;
using Components.UI.Shortcuts;
using Components.UI.Functions;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Components.UI.Config;
using Framework.UI.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Components.UI.Publishing;
using Framework.Publishing.Configurations;
using Framework.UI.Admin;
using Components.UI.Controls;
using Components.UI.FileBrowsers;
using System.Diagnostics.Contracts;
using ProcessingCommon;
using FrameMsg;


namespace Modules.UI
{
    /// <summary>
    /// Handles the processing for the main Virtual Input's delegate
    /// </summary>
    public sealed class VirtualInputsDelegate : Components.UI.Shortcuts.Delegate
    {
        /// <summary>
        /// A list of options handled by the virtual input's delegate
        /// </summary>
        private static readonly string[] VirtualInputsOptions = new string[]
        {
            "v1",
            "v2",
            "v3",
            "v4",
            "v5",
            "v6",
            "v7",
            "v8",
            "previz",
            "main"
        };

        /// <summary>
        /// A list of ABCD options used when Gemini is connected handled by the virtual input's delegate
        /// </summary>
        private static readonly string[] GeminiAdditionalVirtualInputsOptions = new string[]
        {
            "mix1",
            "mix2",
            "mix3",
            "mix4",
            "out1",
            "out2",
            "out3",
            "out4",
            "out5",
            "out6",
            "out7",
            "out8"
        };

        /// <summary>
        /// the speed (percentage) when the slide is considered to be close to the end
        /// and so is given the snap to the end position
        /// </summary>
        private static readonly double SPEED_SNAP_DISTANCE = 0.066;

        /// <summary>
        /// Suffixes appended to Prefix by the properties at the end of the class, so with prefix
        /// "virtualinputs" the take shortcut is "virtualinputs_overlay_take". _SetMixFXBinIndex
        /// also ends with _MixFXBinIndex, which decides the order of the matching branches in
        /// DelegateShortcut.
        /// </summary>
        private static readonly string _FollowPreviewShortcutSuffix = "_follow_preview";
        private static readonly string _VirtualInputsShortcutSelectSuffix = "_delegate";
        private static readonly string _TakeShortcutSuffix = "_overlay_take";
        private static readonly string _AutoShortcutSuffix = "_overlay_auto";
        private static readonly string _AnimateShortcutSuffix = "_toggle_animate_zoom";
        private static readonly string _SwitchTransitionShortcutSuffix = "_overlay_switch_transition";
        private static readonly string _SelectTransitionShortcutSuffix = "_overlay_select_transition_index";
        private static readonly string _OverlaySpeedShortcutSuffix = "_overlay_adjust_speed";
        private static readonly string _ZoomSpeedShortcutSuffix = "_adjust_zoom";
        private static readonly string _SetMixFXBinIndex = "_set_mix_effect_bin_index";
        private static readonly string _MixFXBinIndex = "_mix_effect_bin_index";

        /// <summary>
        /// A list of shortcuts used to override the client shortcuts
        /// </summary>
        private static readonly string[] VirtualInputsShortcuts = new string[]
        {
            "_value", 
            "_select_delegate",
            "_select_delegate_flags",
            "_select_dskrow_delegate",
            "_select_dskrow_delegate_flags",
            "_select_rowtoggle_ac_delegate",
            "_select_rowtoggle_ac_delegate_flags",
            "_select_rowtoggle_bd_delegate",
            "_select_rowtoggle_bd_delegate_flags",
            "_select_rowtoggle_acbd_delegate",
            "_select_rowtoggle_acbd_delegate_flags",
            "_dskrow_select",
            "_dskrow_select_named_input",
            "_load_compbin",
            "_save_compbin",
            "_delete_compbin",
            "_comp_preset_focus_select",
            "_comp_preset_select",
            "_load_from_emem",
            "_save_to_emem",
            "_clear_emem",
            "_rowtoggle_ac_row",
            "_rowtoggle_ac_row_named_input",
            "_rowtoggle_bd_row",
            "_rowtoggle_bd_row_named_input",
            "_rowtoggle_acbd_ac_row",
            "_rowtoggle_acbd_ac_row_named_input",
            "_rowtoggle_acbd_bd_row",
            "_rowtoggle_acbd_bd_row_named_input",
            "_a_row",
            "_b_row",
            "_c_row",
            "_d_row",
            "_dsk1_select",
            "_dsk2_select",
            "_dsk3_select",
            "_dsk4_select",
            "_dsk1_select_named_input",
            "_dsk2_select_named_input",
            "_dsk3_select_named_input",
            "_dsk4_select_named_input",
            "_a_row_named_input",
            "_b_row_named_input",
            "_c_row_named_input",
            "_d_row_named_input",
            "_take",
            "_auto",
            "_reversed_auto",
            "_dsk1_reversed_auto",
            "_dsk2_reversed_auto",
            "_dsk3_reversed_auto",
            "_dsk4_reversed_auto",
            "_select_preset",
            "_select_zoom_preset",
            "_toggle_animate_zoom",
            "_switch_transition",
            "_adjust_speed",
            "_dsk1_switch_transition",
            "_dsk1_adjust_speed",
            "_dsk1_speed_next_preset",
            "_zoom_speed_next_preset",
            "_a_position_x_delta_value",
            "_a_position_y_delta_value",
            "_a_scale_x_delta_value",
            "_a_scale_y_delta_value",
            "_a_scale_delta_value",
            "_a_position_reset",
            "_a_scale_reset",
            "_a_rotation_x_delta_value",
            "_a_rotation_y_delta_value",
            "_a_rotation_z_delta_value",
            "_a_rotation_reset",
            "_a_left_delta_value",
            "_a_right_delta_value",
            "_a_up_delta_value",
            "_a_down_delta_value",
            "_a_all_delta_value",
            "_a_crop_reset",
            "_b_position_x_delta_value",
            "_b_position_y_delta_value",
            "_b_scale_x_delta_value",
            "_b_scale_y_delta_value",
            "_b_scale_delta_value",
            "_b_position_reset",
            "_b_scale_reset",
            "_b_rotation_x_delta_value",
            "_b_rotation_y_delta_value",
            "_b_rotation_z_delta_value",
            "_b_rotation_reset",
            "_b_left_delta_value",
            "_b_right_delta_value",
            "_b_up_delta_value",
            "_b_down_delta_value",
            "_b_all_delta_value",
            "_b_crop_reset",
            "_c_position_x_delta_value",
            "_c_position_y_delta_value",
            "_c_scale_x_delta_value",
            "_c_scale_y_delta_value",
            "_c_scale_delta_value",
            "_c_position_reset",
            "_c_scale_reset",
            "_c_rotation_x_delta_value",
            "_c_rotation_y_delta_value",
            "_c_rotation_z_delta_value",
            "_c_rotation_reset",
            "_c_left_delta_value",
            "_c_right_delta_value",
            "_c_up_delta_value",
            "_c_down_delta_value",
            "_c_all_delta_value",
            "_c_crop_reset",
            "_d_position_x_delta_value",
            "_d_position_y_delta_value",
            "_d_scale_x_delta_value",
            "_d_scale_y_delta_value",
            "_d_scale_delta_value",
            "_d_position_reset",
            "_d_scale_reset",
            "_d_rotation_x_delta_value",
            "_d_rotation_y_delta_value",
            "_d_rotation_z_delta_value",
            "_d_rotation_reset",
            "_d_left_delta_value",
            "_d_right_delta_value",
            "_d_up_delta_value",
            "_d_down_delta_value",
            "_d_all_delta_value",
            "_d_crop_reset",
            "_dsk1_take",
            "_dsk1_auto",
            "_dsk1_position_x_delta_value",
            "_dsk1_position_y_delta_value",
            "_dsk1_scale_x_delta_value",
            "_dsk1_scale_y_delta_value",
            "_dsk1_scale_delta_value",
            "_dsk1_position_reset",
            "_dsk1_scale_reset",
            "_dsk1_rotation_x_delta_value",
            "_dsk1_rotation_y_delta_value",
            "_dsk1_rotation_z_delta_value",
            "_dsk1_rotation_reset",
            "_dsk1_left_delta_value",
            "_dsk1_right_delta_value",
            "_dsk1_up_delta_value",
            "_dsk1_down_delta_value",
            "_dsk1_all_delta_value",
            "_dsk1_crop_reset",
            "_dsk2_take",
            "_dsk2_auto",
            "_dsk2_position_x_delta_value",
            "_dsk2_position_y_delta_value",
            "_dsk2_scale_x_delta_value",
            "_dsk2_scale_y_delta_value",
            "_dsk2_scale_delta_value",
            "_dsk2_position_reset",
            "_dsk2_scale_reset",
            "_dsk2_rotation_x_delta_value",
            "_dsk2_rotation_y_delta_value",
            "_dsk2_rotation_z_delta_value",
            "_dsk2_rotation_reset",
            "_dsk2_left_delta_value",
            "_dsk2_right_delta_value",
            "_dsk2_up_delta_value",
            "_dsk2_down_delta_value",
            "_dsk2_all_delta_value",
            "_dsk2_crop_reset",
            "_dsk3_take",
            "_dsk3_auto",
            "_dsk3_position_x_delta_value",
            "_dsk3_position_y_delta_value",
            "_dsk3_scale_x_delta_value",
            "_dsk3_scale_y_delta_value",
            "_dsk3_scale_delta_value",
            "_dsk3_position_reset",
            "_dsk3_scale_reset",
            "_dsk3_rotation_x_delta_value",
            "_dsk3_rotation_y_delta_value",
            "_dsk3_rotation_z_delta_value",
            "_dsk3_rotation_reset",
            "_dsk3_left_delta_value",
            "_dsk3_right_delta_value",
            "_dsk3_up_delta_value",
            "_dsk3_down_delta_value",
            "_dsk3_all_delta_value",
            "_dsk3_crop_reset",
            "_dsk4_take",
            "_dsk4_auto",
            "_dsk4_position_x_delta_value",
            "_dsk4_position_y_delta_value",
            "_dsk4_scale_x_delta_value",
            "_dsk4_scale_y_delta_value",
            "_dsk4_scale_delta_value",
            "_dsk4_position_reset",
            "_dsk4_scale_reset",
            "_dsk4_rotation_x_delta_value",
            "_dsk4_rotation_y_delta_value",
            "_dsk4_rotation_z_delta_value",
            "_dsk4_rotation_reset",
            "_dsk4_left_delta_value",
            "_dsk4_right_delta_value",
            "_dsk4_up_delta_value",
            "_dsk4_down_delta_value",
            "_dsk4_all_delta_value",
            "_dsk4_crop_reset",
            "_ftb_auto",
            "_ftb_blink",
            "_shift_blink",
            "_select_fade",
            "_select_saved_nonfade_transition",
            "_zoom_speed_value",
            "_panx_speed_value",
            "_pany_speed_value",
            "_adjust_zoom",
            "_toggle_reverse",
            "_speed_next_preset",
            "_toggle_mix_effect_mode",
            "_a_switch_color_group",
            "_b_switch_color_group",
            "_c_switch_color_group",
            "_d_switch_color_group",
            "_dskrow_switch_color_group",
            "_dsk1_switch_color_group",
            "_dsk2_switch_color_group",
            "_dsk3_switch_color_group",
            "_dsk4_switch_color_group",
            "_a_select_color_group",
            "_b_select_color_group",
            "_c_select_color_group",
            "_d_select_color_group",
            "_dskrow_select_color_group",
            "_dsk1_select_color_group",
            "_dsk2_select_color_group",
            "_dsk3_select_color_group",
            "_dsk4_select_color_group",
            "_a_toggle_color_group",
            "_b_toggle_color_group",
            "_c_toggle_color_group",
            "_d_toggle_color_group",
            "_dskrow_toggle_color_group",
            "_dsk1_toggle_color_group",
            "_dsk2_toggle_color_group",
            "_dsk3_toggle_color_group",
            "_dsk4_toggle_color_group",
            "_copy_to_previz",
            "_load_from_previz",
            "_set_mix_effect_bin_index",
            "_ac_switch_color_group",
            "_bd_switch_color_group"
        };

        /// <summary>
        /// Colour-group names that a "_row_named_input" shortcut may carry as its value, with the
        /// index that the "_select_color_group" shortcut expects in their place.
        /// </summary>
        private Dictionary<string, int> _colorGroupTranslations = new Dictionary<string,int> 
        { 
            { "fx"  , 0 },
            { "gold", 1 },
            { "blue", 2 },
            { "red" , 3 } 
        };

        /// <summary>
        /// T-Bar specific shortcuts
        /// </summary>
        public readonly string[] TBarOptions = new string[]
        {
            "_background_value", 
            "_dsk1_value", 
            "_dsk2_value", 
            "_dsk3_value", 
            "_dsk4_value"
        };

        /// <summary>
        /// Main virtual delegate constructor.
        /// </summary>
        public VirtualInputsDelegate(string prefix, int? stripIndex = null)
            : base(prefix, prefix + _VirtualInputsShortcutSelectSuffix)
        {
            // _Prefix and _StripIndex must be set before anything reads Options, ClientShortcuts
            // or the shortcut-name properties, because all of them are built from these two
            // fields.
            _Prefix = prefix;
            // Strips light their own T-bar, named by their prefix (for example "strip3"). Every
            // other prefix lights "tbar2", except that SetTBarLighting switches to "tbar1" for
            // main when the prefix is "virtualinputs".
            _TBarLightingPrefix = Prefix.StartsWith("strip") ? Prefix : "tbar2";
            // A value here switches the class into strip mode: Options gets a different list, the
            // extra mix/out options get fewer attachments, FollowPreviewShortcut is null and the
            // mix-bin shortcut is attached.
            _StripIndex = stripIndex;

            //Extention of base's Init();
            base.Init();

            // Builds the map of source count per switcher prefix now, because the row-toggle
            // branches of DelegateShortcut and DelegateState look up option prefixes in it. Those
            // branches also rebuild it before each use.
            UpdateDictSourceCountPerMaMe();
            // Starts empty. This class only reads the list, in the "_value" branch of
            // DelegateShortcut, so entries have to be added through the public property.
            TransDelegates = new List<TransitionDelegate>();
            base.SelectionChanged += OnSelectionChanged;

            //We keep track of the delegate flags per option so we can always
            //reset a delegate when the switcher modifies it.
            foreach (string option in Options)
            {
                // ReplaceFirst swaps the first occurrence of m_delegatePrefix in the name for the
                // option. When m_delegatePrefix equals prefix, "virtualinputs_delegate" becomes
                // "v3_delegate" for option v3, and DelegateState then recombines every selected
                // option's state after it changes.
                string attachPath = DelegateStringExtension.ReplaceFirst(prefix + "_delegate", m_delegatePrefix, option);
                ms_shortcuts.AttachToStateChange(attachPath, DelegateState);

                // The flags state of each option is watched as well, so that the combined
                // "_select_delegate_flags" is recomputed whenever the switcher changes any one
                // option.
                attachPath = DelegateStringExtension.ReplaceFirst(prefix + "_delegate_flags", m_delegatePrefix, option);
                ms_shortcuts.AttachToStateChange(attachPath, DelegateState);

                // In strip mode the mix/out options only get the two attachments above; they get
                // no dsk row, row toggle, T-bar or background attachments.
                if (_StripIndex.HasValue && GeminiAdditionalVirtualInputsOptions.Contains(option))
                {
                    continue;
                }

                // Each of the dsk row and three row-toggle delegate names is attached the same
                // way, so a change on any selected option reaches DelegateState. There the
                // "_rowtoggle_acbd_delegate" name has its own branch and the others fall into the
                // combined-flags branch.
                attachPath = DelegateStringExtension.ReplaceFirst(prefix + "_dskrow_delegate", m_delegatePrefix, option);
                ms_shortcuts.AttachToStateChange(attachPath, DelegateState);

                attachPath = DelegateStringExtension.ReplaceFirst(prefix + "_rowtoggle_ac_delegate", m_delegatePrefix, option);
                ms_shortcuts.AttachToStateChange(attachPath, DelegateState);

                attachPath = DelegateStringExtension.ReplaceFirst(prefix + "_rowtoggle_bd_delegate", m_delegatePrefix, option);
                ms_shortcuts.AttachToStateChange(attachPath, DelegateState);

                attachPath = DelegateStringExtension.ReplaceFirst(prefix + "_rowtoggle_acbd_delegate", m_delegatePrefix, option);
                ms_shortcuts.AttachToStateChange(attachPath, DelegateState);

                // T-bar names are built by plain concatenation, not by ReplaceFirst, for example
                // "v1_background_value" or "main_dsk2_value". Their changes go to TBarValueState
                // for lighting only.
                TBarOptions.ForEach(tbarOption => ms_shortcuts.AttachToStateChange(option + tbarOption, TBarValueState));

                // Only outside strip mode, and only for the "main" option, are the background
                // select index and fade states watched.
                if (!_StripIndex.HasValue)
                {
                    if (option.Equals("main"))
                    {
                        attachPath = DelegateStringExtension.ReplaceFirst(prefix + "_background_select_index", m_delegatePrefix, option);
                        ms_shortcuts.AttachToStateChange(attachPath, DelegateState);

                        attachPath = DelegateStringExtension.ReplaceFirst(prefix + "_background_select_fade", m_delegatePrefix, option);
                        ms_shortcuts.AttachToStateChange(attachPath, DelegateState);
                    }
                }
            }

            // In strip mode the prefix's "_mix_effect_bin_index" shortcut is routed into
            // DelegateShortcut, where the _MixFXBinIndex branch forwards it to the first selected
            // option's effect.
            if (_StripIndex.HasValue)
            {
                // Currently set up for Strips' ABCD effects to be able to set their mix bin
                string shortcutName = prefix + _MixFXBinIndex;
                ms_shortcuts.AttachToShortcut(shortcutName, DelegateShortcut);
            }

            // Has no effect in strip mode, because FollowPreviewShortcut is then null.
            PrepareFollowPreview();
            Switcher.GeminiChanged += new EventHandler<GeminiEventArgs>( Switcher_GeminiChanged );
            // Watches this delegate's own selection state, so that T-bar lighting also follows
            // selections made by presets.
            Shortcuts.GetShortcuts().AttachToStateChange(Prefix + "_delegate", HandleSelectionChanged);
        }

        /// <summary>
        /// Restores the saved follow-preview choice by firing the shortcut with the saved value, so
        /// HandleFollowPreviewChanged sets both the state and m_followsPreview. That handler
        /// ignores every prefix except "virtualinputs".
        /// </summary>
        private void PrepareFollowPreview()
        {
            // Null in strip mode, so strips never attach to, restore or save a follow-preview
            // setting.
            if (!string.IsNullOrEmpty(FollowPreviewShortcut))
            {
                Shortcuts.GetShortcuts().AttachToShortcut(FollowPreviewShortcut, HandleFollowPreviewChanged);

                //Set our initial state based upon the export flag
                SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
                // The attribute holds what HandleFollowPreviewChanged saved, the text of
                // bool.ToString ("True" or "False").
                string setting = sessionHandler.GetAttribute(FollowPreviewShortcut, "virtual_inputs_delegate");
                // A missing or empty attribute means false. Any other text that is not a boolean
                // makes bool.Parse throw FormatException here, inside the constructor.
                bool enabled = !string.IsNullOrEmpty(setting) && bool.Parse(setting);
                ShortcutEventArgs args = new ShortcutEventArgs() { ShortcutName = FollowPreviewShortcut, Value = enabled };
                // DelegatedNoLoggingFlags is used so that restoring the setting at start-up goes
                // through the usual handler, sent with the no-logging variant of the delegated
                // flags.
                Shortcuts.GetShortcuts().TriggerShortcut(FollowPreviewShortcut, args, ShortcutProcessing.DelegatedNoLoggingFlags);
            }
        }

        /// <summary>
        /// Replaces the whole map with a fresh one from the current switcher view models, keyed by
        /// ShortcutPrefix and valued by the pane's SourcesCount. ToDictionary throws
        /// ArgumentException if two view models share a prefix.
        /// </summary>
        private void UpdateDictSourceCountPerMaMe()
        {
            m_DictSourceCountPerMaMe = Switcher.ListOfTheSwitcherViewModels.ToDictionary(
                switModel => switModel.ShortcutPrefix,
                switModel => switModel.TheSwitcherPaneData.SourcesCount);
        }

        private void Switcher_GeminiChanged(object sender, GeminiEventArgs e)
        {
        }

        private void OnSelectionChanged(object sender, DelegateSelectionChangedArgs e)
        {
        }

        #region DELEGATED SHORTCUT HANDLERS
        /// <summary>
        /// Fires when the delegate gets a changed command.
        /// </summary>
        protected sealed override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            // Rowtoggle changes are handled here since they get changed in the background without UI involvement
            if (e.ShortcutName.Contains("_row_named_input") && 
                _colorGroupTranslations.ContainsKey(e.Value as string))
            {
                e.Value = _colorGroupTranslations[e.Value as string];
                e.ShortcutName = e.ShortcutName.Replace("_row_named_input","_select_color_group");
            }

            // Maps "<Prefix>_select_delegate…" to "<option>_delegate…" for each selected option,
            // so "_select_delegate_flags" also lands here. Each option gets its own clone, and the
            // original is marked Delegated so it counts as handled.
            if (e.ShortcutName.StartsWith(Prefix + "_select_delegate"))
            {
                foreach (DelegateOption option in SelectedOptions)
                {
                    string id = e.ShortcutName.ReplaceFirst(Prefix + "_select", option.Prefix);
                    ShortcutEventArgs newEventArgs = e.Clone();
                    newEventArgs.ShortcutName = id;
                    newEventArgs.CreatedByDelegate = true;
                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(id, newEventArgs, ShortcutProcessing.DelegatedFlags, e.IsLogged);
                }
            }
            else if (e.ShortcutName.StartsWith(Prefix + "_select_dskrow_delegate"))
            {
                // The same fan-out for the dsk row: "<Prefix>_select_dskrow_delegate" becomes
                // "<option>_dskrow_delegate".
                foreach (DelegateOption option in SelectedOptions)
                {
                    string id = e.ShortcutName.ReplaceFirst(Prefix + "_select", option.Prefix);
                    ShortcutEventArgs newEventArgs = e.Clone();
                    newEventArgs.ShortcutName = id;
                    newEventArgs.CreatedByDelegate = true;
                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(id, newEventArgs, ShortcutProcessing.DelegatedFlags, e.IsLogged);
                }
            }
            else if (e.ShortcutName.StartsWith(Prefix + "_select_rowtoggle_acbd_delegate"))
            {
                //[HARDCODED]
                UpdateDictSourceCountPerMaMe();

                // Each selected option gets the requested A/C toggle value only if its source
                // count allows it; otherwise it gets the first allowed value. With 3 sources the
                // allowed list is {1,2,3}, so 2 passes and 4 becomes 1. With 2 sources only 1 is
                // allowed.
                foreach (DelegateOption option in SelectedOptions)
                {
                    int sourcesCount;
                    
                    string id = e.ShortcutName.ReplaceFirst(Prefix + "_select", option.Prefix);
                    ShortcutEventArgs newEventArgs = e.Clone();
                    newEventArgs.ShortcutName = id;
                    newEventArgs.CreatedByDelegate = true;

                    // Options whose prefix is missing from the map are forwarded with the value
                    // unchanged. A source count other than 2, 3 or 4 has no entry in
                    // m_DictSourceCountRowToggleABCD, and the indexer then throws
                    // KeyNotFoundException.
                    if(m_DictSourceCountPerMaMe.TryGetValue(option.Prefix, out sourcesCount))
                    {
                        // (int)e.Value requires the event value to be a boxed int. It widens to
                        // long for the Contains test against the long list.
                        if(m_DictSourceCountRowToggleABCD[sourcesCount].First.Contains((int)e.Value))
                        {
                            //Since v1(previz), v2(main), v3(strip1), v7(strip5), v8(strip6) don't have 
                            //'c' source, it's hardcoded here to use v1 only available 'a' source as 
                            //the default. Aug 07, 2014
                        }
                        else
                        {
                            newEventArgs.Value = m_DictSourceCountRowToggleABCD[sourcesCount].First.First();
                        }
                    }

                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(id, newEventArgs, ShortcutProcessing.DelegatedFlags, e.IsLogged);
                }
            }
            else if (e.ShortcutName.StartsWith(Prefix + "_select_rowtoggle_ac_delegate"))
            {
                //[HARDCODED]
                UpdateDictSourceCountPerMaMe();

                // Same clamping as the AC/BD branch, against the First (A/C) list of each option's
                // source count.
                foreach (DelegateOption option in SelectedOptions)
                {
                    int sourcesCount;

                    string id = e.ShortcutName.ReplaceFirst(Prefix + "_select", option.Prefix);
                    ShortcutEventArgs newEventArgs = e.Clone();
                    newEventArgs.ShortcutName = id;
                    newEventArgs.CreatedByDelegate = true;

                    if (m_DictSourceCountPerMaMe.TryGetValue(option.Prefix, out sourcesCount))
                    {
                        if (m_DictSourceCountRowToggleABCD[sourcesCount].First.Contains((int)e.Value))
                        {
                            //Since v1(previz), v2(main), v3(strip1), v7(strip5), v8(strip6) don't have 
                            //'c' source, it's hardcoded here to use v1 only available 'a' source as 
                            //the default. Aug 07, 2014
                        }
                        else
                        {
                            newEventArgs.Value = m_DictSourceCountRowToggleABCD[sourcesCount].First.First();
                        }
                    }

                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(id, newEventArgs, ShortcutProcessing.DelegatedFlags, e.IsLogged);
                }
            }
            else if (e.ShortcutName.StartsWith(Prefix + "_select_rowtoggle_bd_delegate"))
            {
                //[HARDCODED]
                UpdateDictSourceCountPerMaMe();

                // The B/D toggle clamps against the Second list instead. With 3 sources only 1 is
                // allowed, so a request of 2 is sent as 1.
                foreach (DelegateOption option in SelectedOptions)
                {
                    int sourcesCount;

                    string id = e.ShortcutName.ReplaceFirst(Prefix + "_select", option.Prefix);
                    ShortcutEventArgs newEventArgs = e.Clone();
                    newEventArgs.ShortcutName = id;
                    newEventArgs.CreatedByDelegate = true;

                    if (m_DictSourceCountPerMaMe.TryGetValue(option.Prefix, out sourcesCount))
                    {
                        if (m_DictSourceCountRowToggleABCD[sourcesCount].Second.Contains((int)e.Value))
                        {
                            //Since v1(previz), v2(main), v3(strip1), v7(strip5), v8(strip6) don't have 
                            //'4' source, it's hardcoded here to use v1 only available 'b' source as 
                            //the default. Aug 07, 2014
                        }
                        else
                        {
                            newEventArgs.Value = m_DictSourceCountRowToggleABCD[sourcesCount].Second.First();
                        }
                    }

                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(id, newEventArgs, ShortcutProcessing.DelegatedFlags, e.IsLogged);
                }
            }            
            else if (e.ShortcutName == SwitchTransitionShortcut)
            {
                //Be sure it's left 
                bool goLeft = (e.Value is int) && ((int)e.Value < 0);
                // Only a negative int value steps left; a positive int, a non-int or a null value
                // steps right.
                LineupEffectSelection(null, e, goLeft);
            }
            else if (e.ShortcutName == OverlaySpeedShortcut)
            {
                // Overlay speed and zoom speed deltas both go through LineupSpeed, which lets
                // lagging options catch up with the first one instead of keeping their own
                // offsets.
                LineupSpeed(null, e);
            }
            else if (e.ShortcutName == ZoomSpeedShortcut)
            {
                // Same handling as the overlay speed shortcut, for the zoom speed.
                LineupSpeed(null, e);
            }
            else if (e.ShortcutName == AutoShortcut || e.ShortcutName == TakeShortcut || e.ShortcutName == AnimateShortcut)
            {
                //We allow for the direct relaying on known shortcuts
                if (e.Value == null)
                {
                    //We have 3 possible states for our selections, either all true
                    //all false, or mixed.  If mixed only affect true

                    //Current Take value
                    bool newTakeValue = true;

                    //Is Time Up timer elapsing? New Auto Value
                    bool isAnyOnAir = false;

                    //Is Time Up timer elapsing? New Auto Value
                    bool isAnyInStreaming = false;

                    //Calculate the Current Take value
                    foreach (DelegateOption option in SelectedOptions)
                    {
                        // First pass over the selection. isAnyInStreaming turns true when any
                        // option's take state is the bool false. newTakeValue stays true only if
                        // no option's state for the fired shortcut is false, and isAnyOnAir turns
                        // true when any option's state is not false, including when it is null or
                        // not a bool.
                        string takeId = TakeShortcut.ReplaceFirst(m_delegatePrefix, option.Prefix);
                        object takeState = ms_shortcuts.GetState(takeId);
                        if(takeState is bool 
                            && !(bool)takeState)
                            isAnyInStreaming = true;

                        // The state read here belongs to the shortcut actually fired (take, auto
                        // or animate) and drives the toggle decision. The take read above only
                        // feeds the auto rule.
                        string id = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix);
                        object state = ms_shortcuts.GetState(id);

                        if (state is bool && !(bool)state)
                            newTakeValue = false;
                        else
                            isAnyOnAir = true; //There is at least one in the set that is OnAir
                    }

                    // Second pass: each option is sent the inverse of its current state, but only
                    // when that state equals the target. For take or animate with v1 on and v2
                    // off, newTakeValue is false, so only v2 fires and turns on. Once all are on,
                    // they all fire and turn off.
                    foreach (DelegateOption option in SelectedOptions)
                    {
                        string id = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix);
                        object state = ms_shortcuts.GetState(id);

                        bool isAuto = state is bool && (bool)state;

                        ShortcutEventArgs newEventArgs = e.Clone();
                        newEventArgs.ShortcutName = id;
                        newEventArgs.CreatedByDelegate = true;
                        // A state that is null or not a bool counts as off, so the option is asked
                        // to turn on.
                        newEventArgs.Value = !isAuto;

                        bool newValueToCheck = newTakeValue;
                        // If the auto button, change newValueToCheck according to the take state
                        if (e.ShortcutName == AutoShortcut)
                        {
                            // For auto the target is "any on". If some selected auto is on, only
                            // the ones that are on fire (turning them off); if none is on, the
                            // ones that are off fire (turning them on).
                            newValueToCheck = isAnyOnAir;

                            // make sure we did not change it, cause it was already set
                            // meaning that at least one of the selected has OnAir set
                            if (!isAnyOnAir)
                            {
                                // lets check the take state of this one in that case
                                string takeId = TakeShortcut.ReplaceFirst(m_delegatePrefix, option.Prefix);
                                // When nothing is in auto, this option's take state decides
                                // whether it may start.
                                object takeState = ms_shortcuts.GetState(takeId);
                                bool takenOnAir = takeState is bool && (bool)takeState;

                                // if the take is streaming and the take is OnAir, lets not change the auto state
                                if (isAnyInStreaming && takenOnAir)
                                {
                                    // An option that is already taken on air is left alone while
                                    // another selected option's take is off. For example, with v1
                                    // taken, v2 not taken and neither in auto, only v2 is sent
                                    // auto on.
                                    continue;
                                }
                            }
                            else
                                newValueToCheck = isAnyOnAir;
                        }

                        if (newValueToCheck == isAuto)
                        {
                            e.Delegated = true;
                            // Fired through the overload with a plain true flag, not through
                            // ShortcutProcessing.DelegatedFlags, unlike the row relays above.
                            ms_shortcuts.TriggerShortcut(id, newEventArgs, true);
                        }
                    }
                }
                else
                {
                    //The normal event processing will just find the current shortcut name within our options and perform
                    //the function based upon its state.
                    base.DelegateShortcut(sender, e);
                }
            }
            else if (e.ShortcutName.Equals(Prefix + "_value"))
            {
                // The base relay and the updates to unselected options' transition delegates both
                // run between BeginChanges and FinishChanges.
                SwitcherOutXmlMsg.BeginChanges();

                //The normal event processing will just find the current shortcut name within our options and perform
                //the function based upon its state.
                base.DelegateShortcut(sender, e);

                //First of all, we have to update our transitiondelegates.
                foreach (var d in m_optionList)
                {
                    //Ok we found the slected item, move on
                    if (SelectedOptions.Contains(d))
                        continue;

                    // For every option that is not selected, each transition delegate with the
                    // same prefix receives the new T-bar value; e.Value must be a boxed double for
                    // the cast. Selected options have already been served by the base relay.
                    if (TransDelegates != null
                        && TransDelegates.Count > 0)
                    {
                        foreach (var TransDel in TransDelegates)
                        {
                            if (d.Prefix == TransDel.Prefix)
                            {
                                //It called from thick left column tbar.
                                TransDel.ProcessTbarChangedWithoutMe((double)e.Value);
                            }
                        }
                    }
                }

                SwitcherOutXmlMsg.FinishChanges();
            }
            else if (e.ShortcutName.EndsWith("_compbin") ||
                     e.ShortcutName.EndsWith("_emem"))
            {
                // For deltas, we need to send the base Comp Bin, so select it here
                List<string> list = SelectedOptions.Select(delOpt => delOpt.Prefix).ToList();
                // Comp bin and E-mem commands go to one option only: the selected prefix that
                // sorts first under the default string ordering. For the selection {v3, main,
                // previz} the target is "main". An empty selection makes First() throw
                // InvalidOperationException.
                list.Sort();
                string firstPrefixAlphabeticallyOrdered = list.First();
                string id = e.ShortcutName.ReplaceFirst(m_delegatePrefix, firstPrefixAlphabeticallyOrdered);
                ShortcutEventArgs newEventArgs = e.Clone();
                newEventArgs.ShortcutName = id;
                newEventArgs.CreatedByDelegate = true;
                e.Delegated = true;
                ms_shortcuts.TriggerShortcut(id, newEventArgs, ShortcutProcessing.DelegatedFlags, e.IsLogged);
            }
            else if (e.ShortcutName.EndsWith(_SetMixFXBinIndex) &&
                     e.Value != null)
            {
                List<string> list = SelectedOptions.Select(delOpt => delOpt.Prefix).ToList();
                list.Sort();
                string firstPrefixAlphabeticallyOrdered = list.First();
                int value = e.ShortcutName.EndsWith("_background_select_fade") ? 0 : (int)e.Value;
            }
            else if (e.ShortcutName.EndsWith("_ac_switch_color_group") && e.Value != null)
            {
                // The combined A/C-B/D toggle published by DelegateState decides which row gets
                // the colour-group change. The cast requires the state to be an int or null, and a
                // null state forwards nothing.
                int? acbdState = (int?)ms_shortcuts.GetState(Prefix + "_select_rowtoggle_acbd_delegate_flags");
                if (acbdState.HasValue)
                {
                    string id = string.Empty;
                    foreach (DelegateOption option in SelectedOptions)
                    {
                        // With flags 1 or 3 the name goes to the A row, for example
                        // "v2_ac_switch_color_group" becomes "v2_a_switch_color_group". With 2 it
                        // goes to the C row, and any other value forwards nothing. Replace changes
                        // every "ac" in the whole name, not only the row token.
                        if (acbdState == 1 || acbdState == 3) // neither horizontal not vertical - show ac & bd
                        {
                            id = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix).Replace("ac", "a");
                            ShortcutEventArgs newEventArgs = e.Clone();
                            newEventArgs.ShortcutName = id;
                            newEventArgs.CreatedByDelegate = true;
                            e.Delegated = true;
                            ms_shortcuts.TriggerShortcut(id, newEventArgs, ShortcutProcessing.DelegatedFlags, e.IsLogged);
                        }
                        else if (acbdState == 2 || acbdState == 3) // horizontal or vertical - show ac only
                        {
                            id = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix).Replace("ac", "c");
                            ShortcutEventArgs newEventArgs = e.Clone();
                            newEventArgs.ShortcutName = id;
                            newEventArgs.CreatedByDelegate = true;
                            e.Delegated = true;
                            ms_shortcuts.TriggerShortcut(id, newEventArgs, ShortcutProcessing.DelegatedFlags, e.IsLogged);
                        }
                    }
                }
            }
            else if (e.ShortcutName.EndsWith("_bd_switch_color_group") && e.Value != null)
            {
                // Mirror of the A/C branch for B/D: flags 1 or 3 send it to the B row, flags 2 to
                // the D row, and other values to no row.
                int? acbdState = (int?)ms_shortcuts.GetState(Prefix + "_select_rowtoggle_acbd_delegate_flags");
                if (acbdState.HasValue)
                {
                    string id = string.Empty;
                    foreach (DelegateOption option in SelectedOptions)
                    {
                        if (acbdState == 1 || acbdState == 3) // neither horizontal not vertical - show ac & bd
                        {
                            id = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix).Replace("bd", "b");
                            ShortcutEventArgs newEventArgs = e.Clone();
                            newEventArgs.ShortcutName = id;
                            newEventArgs.CreatedByDelegate = true;
                            e.Delegated = true;
                            ms_shortcuts.TriggerShortcut(id, newEventArgs, ShortcutProcessing.DelegatedFlags, e.IsLogged);
                        }
                        else if (acbdState == 2 || acbdState == 3) // horizontal or vertical - show ac only
                        {
                            id = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix).Replace("bd", "d");
                            ShortcutEventArgs newEventArgs = e.Clone();
                            newEventArgs.ShortcutName = id;
                            newEventArgs.CreatedByDelegate = true;
                            e.Delegated = true;
                            ms_shortcuts.TriggerShortcut(id, newEventArgs, ShortcutProcessing.DelegatedFlags, e.IsLogged);
                        }
                    }
                }
            }
            else if (e.ShortcutName.EndsWith(_MixFXBinIndex) && e.Value != null)
            {
                // Only names ending in "_mix_effect_bin_index" without the "_set" part reach this
                // branch, because the _SetMixFXBinIndex test above catches those first. The target
                // is again the selected prefix that sorts first, and an empty selection makes
                // First() throw.
                List<string> list = SelectedOptions.Select(delOpt => delOpt.Prefix).ToList();
                list.Sort();
                string firstPrefixAlphabeticallyOrdered = list.First();
                string id = string.Empty;
                ShortcutEventArgs newEventArgs = e.Clone();
                newEventArgs.ShortcutName = id;
                newEventArgs.CreatedByDelegate = true;
                e.Delegated = true;

                //Forward the mix bin selection to the effect selected on the first delegate
                object delegateState = ms_shortcuts.GetState(firstPrefixAlphabeticallyOrdered + _VirtualInputsShortcutSelectSuffix);
                if (delegateState != null && e.Value is int)
                {
                    // The "<prefix>_delegate" state holds '|'-separated entries, and only the
                    // first entry is used. For state "a|b" and bin 3 the target is
                    // "a_select_index" with value 3; bin 0 sends "a_select_fade" with a null value
                    // instead.
                    string selectedDelegate = ((string)delegateState).Split('|').FirstOrDefault();
                    int binIndex = (int)e.Value;
                    // Entries starting with "main_background" go to fixed "main_background" names.
                    // Any other entry containing "background" is re-sent as "<first
                    // prefix>_set_mix_effect_bin_index" with the bin index kept.
                    if (selectedDelegate.StartsWith("main_background"))
                    {
                        if (binIndex == 0)
                        {
                            id = "main_background_select_fade";
                            newEventArgs.Value = null;
                        }
                        else
                        {
                            id = "main_background_select_index";
                        }
                    }
                    else if (selectedDelegate.Contains("background"))
                    {
                        id = firstPrefixAlphabeticallyOrdered + _SetMixFXBinIndex;
                    }
                    else
                    {
                        if (binIndex == 0)
                        {
                            id = selectedDelegate + "_select_fade";
                            newEventArgs.Value = null;
                        }
                        else
                        {
                            id = selectedDelegate + "_select_index";
                        }
                    }
                    newEventArgs.ShortcutName = id;
                    ms_shortcuts.TriggerShortcut(id, newEventArgs, ShortcutProcessing.DelegatedFlags, e.IsLogged);
                }

                // (int)e.Value requires an int value. The bin index is then also recorded for this
                // delegate's Prefix through ProductSurfaceDelegate.SetGeminiEffectState.
                int value = e.ShortcutName.EndsWith("_background_select_fade") ? 0 : (int)e.Value;
                //Also need to set the mixbin index on the delegate
                ProductSurfaceDelegate.SetGeminiEffectState(Prefix, value);
            }
            else
            {
                // Every name not matched above is relayed by the base class to the selected
                // options.
                base.DelegateShortcut(sender, e);
            }
        }
        #endregion

        #region DELEGATE STATE HANDLER
        protected sealed override void DelegateState(object sender, FeedbackEventArgs e)
        {
            // Maps an option's state name back to this delegate: the first '_'-separated token is
            // swapped for Prefix, so "v3_overlay_take" becomes "virtualinputs_overlay_take".
            string shortcutName = e.ShortcutName.ReplaceFirst(e.ShortcutName.Split('_')[0], Prefix);
            // Everything from the first underscore on, for example "_overlay_take". A name with no
            // underscore makes IndexOf return -1, and Substring then throws.
            string stateShortcutSuffix = e.ShortcutName.Substring(e.ShortcutName.IndexOf('_')); //ie: _delegate, _rowtoggle_ac_delegate, etc.
            string autoShortcutSuffix = AutoShortcut.Substring(AutoShortcut.IndexOf('_'));
            string takeShortcutSuffix = TakeShortcut.Substring(TakeShortcut.IndexOf('_'));
            string animateShortcutSuffix = AnimateShortcut.Substring(AnimateShortcut.IndexOf('_'));
            // Suffixes are compared instead of full names, so a change from any option counts,
            // whatever its prefix.
            bool isTakeAutoOrAnimate = stateShortcutSuffix == autoShortcutSuffix || stateShortcutSuffix == takeShortcutSuffix ||
                stateShortcutSuffix == animateShortcutSuffix;
            if (isTakeAutoOrAnimate)
            {
                bool takeValue = true;
                bool current = false;
                // With nothing selected, both the combined take and the combined auto come out
                // false.
                if (SelectedOptions.Count() == 0)
                {
                    takeValue = false;
                }
                // Take and animate are published as "all selected on", auto as "any selected on".
                // For example, if v1 is on and v2 is off, the combined take is false but the
                // combined auto is true.
                foreach (DelegateOption option in SelectedOptions)
                {
                    //Since we are using 4 axis and main, we need to combine the state
                    //We can do takes/autos on multiple axis at one time so we cant just take the last channels value
                    string stateShortcutName = e.ShortcutName.ReplaceFirst(e.ShortcutName.Split('_')[0], option.Prefix);

                    // States may be a bool or a string. A non-empty string that is not a boolean
                    // makes bool.Parse throw FormatException.
                    object state = ms_shortcuts.GetState(stateShortcutName);

                    //String state is also used.
                    if ((state is bool && (bool)state) ||
                        (state is string && !string.IsNullOrEmpty((string)state) && bool.Parse((string)state)))
                    {
                        current = true;
                    }
                    else
                    {
                        takeValue = false;
                    }
                }
                if(stateShortcutSuffix == autoShortcutSuffix)
                   ms_shortcuts.SetState(shortcutName, current);
                else
                   ms_shortcuts.SetState(shortcutName, takeValue);
            }
            else if (e.ShortcutName.EndsWith("_rowtoggle_acbd_delegate"))
            {
                // Collects the int A/C-B/D toggle of every selected option; options with a null
                // state are skipped. This branch has to come before the "_delegate" branch below,
                // because the watched name also contains "_delegate".
                List<int> current = new List<int>();
                foreach (DelegateOption option in SelectedOptions)
                {
                    object state = ms_shortcuts.GetState(option.Prefix + "_rowtoggle_acbd_delegate_flags");
                    if (state != null)
                    {
                        current.Add((int)state);
                    }
                }
                // One shared value is published as is. Mixed values, or no values at all, publish
                // 1. For example, [2,2] gives 2, while [2,3] and [] both give 1.
                if (current.Distinct().Count() == 1)
                {
                    ms_shortcuts.SetState(Prefix + "_select_rowtoggle_acbd_delegate_flags", current.First());
                }
                else
                {
                    ms_shortcuts.SetState(Prefix + "_select_rowtoggle_acbd_delegate_flags", 1);
                }
            }
            else if (e.ShortcutName.Contains("_delegate") || e.ShortcutName.Contains("_a_row"))
            {
                // A flag value of 0 doubles as "nothing seen yet": the first long value is adopted
                // and later ones are ANDed in. For example, 6 and then 3 give 2. Whenever the AND
                // reaches 0, the next option's value is adopted again instead of being ANDed.
                long flags = 0;
                long flags2 = 0;
                long flags3 = 0;
                long flags4 = 0;

                //[HARDCODED]
                UpdateDictSourceCountPerMaMe();

                foreach (DelegateOption option in SelectedOptions)
                {
                    object state = ms_shortcuts.GetState(option.Prefix + "_delegate_flags");
                    object state2 = ms_shortcuts.GetState(option.Prefix + "_dskrow_delegate_flags");
                    object state3 = ms_shortcuts.GetState(option.Prefix + "_rowtoggle_ac_delegate_flags");
                    object state4 = ms_shortcuts.GetState(option.Prefix + "_rowtoggle_bd_delegate_flags");

                    if (state is long)
                    {
                        if (flags == 0) flags = (long)state;
                        else flags &= (long)state;
                    }

                    if (state2 is long)
                    {
                        if (flags2 == 0) flags2 = (long)state2;
                        else flags2 &= (long)state2;
                    }

                    // For the A/C row, the first long value from an option whose prefix has a
                    // known source count sets flags3. After that, only int values change it: an
                    // int within the allowed list is ANDed in, and any other int resets flags3 to
                    // the first allowed value.
                    if (state3 is long && flags3 == 0)
                    {
                        int sourcesCount;
                        if (m_DictSourceCountPerMaMe.TryGetValue(option.Prefix, out sourcesCount))
                        {
                            if (m_DictSourceCountRowToggleABCD[sourcesCount].First.Contains((long)state3))
                            {
                                flags3 = (long)state3;
                            }
                            else
                            {
                                flags3 = (long)state3;
                            }
                        }
                    }
                    else if(state is long && state3 is int)
                    {
                        int sourcesCount;
                         if (m_DictSourceCountPerMaMe.TryGetValue(option.Prefix, out sourcesCount))
                         {
                             if (m_DictSourceCountRowToggleABCD[sourcesCount].First.Contains((int)state3))
                             {
                                 flags3 &= (int)state3;
                             }
                             else
                             {
                                 //Since v1(previz), v2(main), v3(strip1), v7(strip5), v8(strip6) don't have 
                                 //'c' source, it's hardcoded here to use v1 only available 'a' source as 
                                 //the default. Aug 07, 2014
                                 flags3 = m_DictSourceCountRowToggleABCD[sourcesCount].First.First();
                             }
                         }
                    }

                    // For the B/D row, the first long value is kept if that option's source count
                    // allows it and otherwise replaced by the first allowed value. With 3 sources
                    // a 2 becomes 1. Later values are ANDed in the same way, but only for options
                    // whose main flags are also a long.
                    if (state4 is long)
                    {
                        if (flags4 == 0)
                        {
                            int sourcesCount;
                            if (m_DictSourceCountPerMaMe.TryGetValue(option.Prefix, out sourcesCount))
                            {
                                if (m_DictSourceCountRowToggleABCD[sourcesCount].Second.Contains((long)state4))
                                {
                                    flags4 = (long)state4;
                                }
                                else
                                {
                                    //Since v1(previz), v2(main), v3(strip1), v7(strip5), v8(strip6) don't have 
                                    //'4' source, it's hardcoded here to use v1 only available 'b' source as 
                                    //the default. Aug 07, 2014
                                    flags4 = m_DictSourceCountRowToggleABCD[sourcesCount].Second.First();
                                }
                            }
                        }
                        else if (state is long && state4 is long)
                        {
                            int sourcesCount;
                            if (m_DictSourceCountPerMaMe.TryGetValue(option.Prefix, out sourcesCount))
                            {
                                if (m_DictSourceCountRowToggleABCD[sourcesCount].Second.Contains((long)state4))
                                {
                                    flags4 &= (long)state4;
                                }
                                else
                                {
                                    //Since v1(previz), v2(main), v3(strip1), v7(strip5), v8(strip6) don't have 
                                    //'4' source, it's hardcoded here to use v1 only available 'b' source as 
                                    //the default. Aug 07, 2014
                                    flags4 = m_DictSourceCountRowToggleABCD[sourcesCount].Second.First();
                                }
                            }
                        }
                    }

                }

                // The combined values go to the "_select_…_flags" names, the same names that
                // DelegateShortcut fans out and that the colour-group branches read back.
                ms_shortcuts.SetState(Prefix + "_select_delegate_flags", flags);
                ms_shortcuts.SetState(Prefix + "_select_dskrow_delegate_flags", flags2);
                ms_shortcuts.SetState(Prefix + "_select_rowtoggle_ac_delegate_flags", flags3);
                ms_shortcuts.SetState(Prefix + "_select_rowtoggle_bd_delegate_flags", flags4);

                //Update our delegate row
                if (e.ShortcutName.Contains("_a_row")) base.DelegateState(sender, e);
                // Only a change of an option's selection state (a name ending "_delegate", not
                // "_flags") refreshes T-bar lighting, using the new state text as the
                // '|'-separated delegate list.
                if (e.ShortcutName.EndsWith("_delegate"))
                {
                    //Refresh Tbar color when the delegate selection is changed through preset.
                    SetTBarLightingOnTransDelChange(e.Value as string);
                }
            }
            else
            {
                // Every other state change is left to the base class.
                base.DelegateState(sender, e);
            }
        }
        
        /// <summary>
        /// Runs when this delegate's own selection state changes. The first '_' token of the new
        /// value names an option, and that option's "_delegate" state is used to relight the T-bar.
        /// </summary>
        void HandleSelectionChanged(object sender, FeedbackEventArgs e)
        {
            // When a preset is loaded, state isnt explicitly set, so change the tbar color here
            if (e.Value != null && e.Value is string)
            {
                string m = (e.Value as string).Split('_')[0];
                object val = ms_shortcuts.GetState(m + "_delegate");
                if (val != null) SetTBarLightingOnTransDelChange((string)val);
            }
        }

        private void SetTBarLightingOnTransDelChange(string delegates)
        {
            // Reads the T-bar value of the first entry in the '|'-separated list, so "v1|v3" reads
            // "v1_value". Lighting is applied only when that state is a boxed double, because "as
            // double?" yields null for anything else.
            string prefix = delegates.Split('|')[0];
            string fromState = prefix + "_value";
            double? beforeState = ms_shortcuts.GetState(fromState) as double?; 
            double? afterState = beforeState;
            if (afterState.HasValue && beforeState.HasValue)
            {
                SetTBarLighting(fromState, beforeState.Value, delegates);
            }
        }
        
        /// <summary>
        /// The first token of a T-bar name picks the option whose selection list is used;
        /// "v1_dsk2_value" reads "v1_delegate". The cast requires the new value to be a boxed
        /// double.
        /// </summary>
        private void TBarValueState(object sender, FeedbackEventArgs e)
        {
            string key = e.ShortcutName.Split('_')[0];
            object val = ms_shortcuts.GetState(key + "_delegate");

            if (val != null) SetTBarLighting(e.ShortcutName, (double)e.Value, (string)val);
        }

        private void SetTBarLighting(string shortcutName, double value, string current_delegates )
        {
            // Lighting follows the first selected option only, and nothing happens while the
            // selection is empty.
            if (SelectedOptions.Count() < 1) return;

            DelegateOption deleOpt = SelectedOptions.First();
            if (deleOpt != null && !string.IsNullOrEmpty(shortcutName) && !string.IsNullOrEmpty(current_delegates))
            {
                double tbarValue = value;
                string MAMEName = shortcutName.Split('_')[0];

                // Lighting applies only when the changed name starts with the first entry of the
                // delegate list and its first token equals the first selected option's prefix
                // exactly (ordinal comparison).
                if (shortcutName.StartsWith(current_delegates.Split('|')[0]) &&
                    //And handle the comparison.
                    string.CompareOrdinal(deleOpt.Prefix, MAMEName) == 0)
                {
                    List<Column> colList = ColumnList.GetColumnList().GetColumnByType(Components.UI.Switcher.Interfaces.Constants.ColumnType.SOURCE);
                    //Add previz as a source for determining modicitation
                    colList.Add(ColumnList.GetColumnList().GetColumnByName("PREVIZ"));
                    // The column index is 1-based over the SOURCE columns followed by PREVIZ. With
                    // columns V1, V2 and V3, "previz" gives 4 and "v2" gives 2. The Id match
                    // ignores case, and a name with no matching column gives 0.
                    int theColumnIndex = colList.FindIndex(col => string.Compare(col.Id, MAMEName, true) == 0) + 1;

                    SwitcherViewModel.SetTbarLighting(Prefix.Equals("virtualinputs") && MAMEName.Equals("main") ? "tbar1" : _TBarLightingPrefix,
                                                      current_delegates, tbarValue, theColumnIndex);
                }
            }
        }
        #endregion

        #region PROPERTIES
        public string Prefix
        {
            get { return _Prefix; }
            set { _Prefix = value; }
        }
        public override string[] Options
        {
            get 
            {
                int nSrcCount = ColumnList.GetColumnList().GetColumnByType(Components.UI.Switcher.Interfaces.Constants.ColumnType.SOURCE).Count;
                List<string> options = new List<string>();

                // Strip mode builds the list fresh on each read: "main", every SOURCE column id in
                // lower case, "previz", then the twelve mix/out names. With columns V1 and V2 that
                // gives main, v1, v2, previz, mix1…out8. Every other prefix gets the fixed ten
                // VirtualInputsOptions.
                if (_StripIndex.HasValue)
                {
                    options.Add("main");
                    ColumnList.GetColumnList().GetColumnByType(Components.UI.Switcher.Interfaces.Constants.ColumnType.SOURCE).ForEach(col => options.Add(col.Id.ToLower()));
                    options.Add("previz");
                    options.AddRange(GeminiAdditionalVirtualInputsOptions);
                }
                else
                {
                    options.AddRange(VirtualInputsOptions);
                }

                return options.ToArray();
            }
        }
        public override string[] ClientShortcuts
        {
            get
            {
                // Built on first read and cached, so changing Prefix later does not rename these
                // shortcuts. For example, "_take" becomes "virtualinputs_take".
                if (_ClientShortcuts == null)
                {
                    _ClientShortcuts = VirtualInputsShortcuts.Select(suffix => Prefix + suffix).ToArray();
                }

                return _ClientShortcuts;
            }
        }
        #endregion

        #region HANDLERS
        public override void HandlePreviewRowChanged(string newPreviewColumnName)
        {
            // Column names are lower-cased to match option prefixes, so column "V4" selects option
            // "v4". The option is selected only while following preview, only if it is one of
            // Options and only if it is not already selected.
            string id = newPreviewColumnName.ToLower();
            bool optionAlreadySelected = false;
            foreach (DelegateOption option in SelectedOptions)
            {
                if (option.Prefix == id) optionAlreadySelected = true;
            }
            if (m_followsPreview && Options.Contains(id) && !optionAlreadySelected) SelectDelegate(id);
        }

        void HandleFollowPreviewChanged(object sender, ShortcutEventArgs e)
        {
            //Accept only events from your state
            if (e.Value.GetType() != typeof(bool)) return;

            // Only the instance whose prefix is "virtualinputs" keeps and saves this setting.
            if (Prefix != "virtualinputs")
                return;

            bool follow = ((bool)e.Value);

            //Force our instances to reflect the state in the others
            if (e.SenderName != null && e.SenderName.ToLower() == "external")
                follow = !m_followsPreview;

            m_followsPreview = follow;
            Shortcuts.GetShortcuts().SetState(FollowPreviewShortcut, m_followsPreview);

            //Save the preferences
            SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
            // bool.ToString stores "True" or "False", which PrepareFollowPreview reads back with
            // bool.Parse.
            sessionHandler.SetAttribute(FollowPreviewShortcut, m_followsPreview.ToString(), "virtual_inputs_delegate", false);
        }

        private void LineupEffectSelection(object sender, ShortcutEventArgs e, bool goLeft)
        {
            if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
            {
                // First pass: the lowest and highest selected transition index across the selected
                // options, where an option with no int state counts as -1.
                int maxValue = Int32.MinValue;
                int minValue = Int32.MaxValue;

                foreach (DelegateOption option in SelectedOptions)
                {
                    //We need the shortcutName because the Rows and Dsk use separate index shortcuts
                    string id = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix);

                    //So do our top level settings to work out min / max
                    string selectEffectId = SelectTransitionShortcut.ReplaceFirst(m_delegatePrefix, option.Prefix);
                    int currentValue = -1;
                    object state = ms_shortcuts.GetState(selectEffectId);
                    if (state is int) currentValue = (int)state;

                    if (currentValue < minValue) minValue = currentValue;
                    if (currentValue > maxValue) maxValue = currentValue;
                }

                //Now go again but action only if we are at min or max
                foreach (DelegateOption option in SelectedOptions)
                {
                    string id = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix);
                    string selectEffectId = SelectTransitionShortcut.ReplaceFirst(m_delegatePrefix, option.Prefix);
                    int currentValue = -1;
                    object state = ms_shortcuts.GetState(selectEffectId);

                    if (state is int) currentValue = (int)state;

                    // Only options at the limit are stepped: stepping right moves those at the
                    // minimum, stepping left those at the maximum. With indices v1=2, v2=5, v3=2,
                    // a right step moves v1 and v3; a left step moves only v2.
                    int limitingValue = goLeft ? maxValue : minValue;

                    if (limitingValue != currentValue) continue;

                    ShortcutEventArgs newEventArgs = e.Clone();
                    newEventArgs.ShortcutName = id;
                    newEventArgs.CreatedByDelegate = true;
                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(id, newEventArgs, true);
                }
            }
        }

        private void LineupSpeed(object sender, ShortcutEventArgs e)
        {
            // Double.MinValue serves as "no target yet". The first option that has a double state
            // sets the target to its state plus the delta.
            double minValue = Double.MinValue;

            if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
            {
                foreach (DelegateOption option in SelectedOptions)
                {
                    //We need the shortcutName because the Rows and Dsk use separate shortcuts
                    string id = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix);
                    string speedId = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix);

                    double currentValue = Double.MinValue;
                    double currentValueInterval = Double.MinValue;
                    object state = ms_shortcuts.GetState(speedId);

                    // A delta given as text is converted in place on the original event, so every
                    // clone made afterwards carries the double.
                    if (e.Value is string)
                        e.Value = FixedConvert.ToDouble(e.Value);

                    if (state is double) currentValue = (double)state;
                    if (state is double && e.Value is double) currentValueInterval = (double)state + (double)e.Value;

                    // While no target exists, the option is sent the plain delta and its new
                    // position becomes the target. For example, v1 at 0.50 with delta +0.05 sets
                    // the target 0.55 and v1 is sent +0.05.
                    if (minValue < 0 && currentValue >= Double.MinValue)
                    {
                        minValue = currentValueInterval;
                    }
                    else if (minValue >= 0 && currentValue >= Double.MinValue)
                    {
                        // Later options snap onto the target when their moved position would land
                        // within SPEED_SNAP_DISTANCE of it. v2 at 0.47 would reach 0.52, which is
                        // 0.03 away, so it is sent 0.55−0.47=0.08. v2 at 0.30 would reach 0.35,
                        // 0.20 away, so it is skipped.
                        double difference = minValue - currentValue;
                        double distance = minValue - currentValueInterval;

                        // if outside the range to snap, then continue to next slider as the current on has reached the end
                        if(Math.Abs(distance) > SPEED_SNAP_DISTANCE)
                        {
                            continue; 
                        }

                        e.Value = difference;
                    }

                    ShortcutEventArgs newEventArgs = e.Clone();
                    newEventArgs.ShortcutName = id;
                    newEventArgs.CreatedByDelegate = true;
                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(id, newEventArgs, true);
                }
            }
        }
        #endregion

        /// <summary>
        /// Read only by the "_value" branch of DelegateShortcut, which matches entries against
        /// options by Prefix.
        /// </summary>
        public List<TransitionDelegate> TransDelegates { get; set; }

        private const string _underscore = "_";

        private readonly string _TBarLightingPrefix;
        private string _Prefix = null;
        private string[] _ClientShortcuts = null;
        private int? _StripIndex = null;
        /// <summary>
        /// this dictionary stores the number of sources for per MaMe
        /// </summary>
        private Dictionary<string, int> m_DictSourceCountPerMaMe;
        /// <summary>
        /// Allowed row-toggle values by source count, shared by all instances. First holds the A/C
        /// values and Second the B/D values. A requested value not in the list is replaced by the
        /// list's first entry. Only counts 2, 3 and 4 have entries; any other count makes the
        /// indexer throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<long, Pair<List<long>, List<long>>> m_DictSourceCountRowToggleABCD = 
            new Dictionary<long, Pair<List<long>, List<long>>>
            {
                { 2,
                    new Pair<List<long>, List<long>>
                    {
                        //[HARDCODED] : Let's hardcode here ATM.
                        First = new List<long> {1},
                        Second = new List<long> {1}
                    }
                },
                { 3,
                    new Pair<List<long>, List<long>>
                    {
                        //[HARDCODED] : Let's hardcode here ATM.
                        First = new List<long> {1,2,3},
                        Second = new List<long> {1}
                    }
                },
                { 4,
                    new Pair<List<long>, List<long>>
                    {
                        First = new List<long> {1,2,3},
                        Second = new List<long> {1,2,3}
                    }
                }
            };
        /// <summary>
        /// Off until PrepareFollowPreview restores the saved choice or HandleFollowPreviewChanged
        /// sets it. While off, HandlePreviewRowChanged selects nothing.
        /// </summary>
        private bool m_followsPreview = false;

        public override string[] DisabledOptions
        {
            get
            {
                List<string> disabledOptions = new List<string>();

                int srcCount = ColumnList.GetColumnList().CountOfType(Components.UI.Switcher.Interfaces.Constants.ColumnType.SOURCE);

                // "vN" is disabled when there are fewer than N source columns. With 5 sources v6,
                // v7 and v8 are disabled; with 0 sources all eight are.
                for (int i = 0; i < 8; i++)
                {
                    if (!(srcCount > i))
                    {                        
                        disabledOptions.Add("v" + (i + 1));
                    }
                }
                
                return disabledOptions.ToArray();
            }
        }

        // Follow preview shortcuts
        public string FollowPreviewShortcut
        {
            // Null in strip mode, and every follow-preview step checks for that. Otherwise it is,
            // for example, "virtualinputs_follow_preview".
            get { return _StripIndex.HasValue ? null : Prefix + _FollowPreviewShortcutSuffix; }
        }

        // Delegate button selection shortcut
        public string VirtualInputsShortcutSelect
        {
            // Gives the same name that the constructor passes to the base class as its selection
            // shortcut, as long as Prefix keeps its constructor value.
            get { return Prefix + _VirtualInputsShortcutSelectSuffix; }
        }

        // Take shortcuts
        public string TakeShortcut
        {
            get { return Prefix + _TakeShortcutSuffix; }
        }

        // Auto shortcut
        public string AutoShortcut
        {
            get { return Prefix + _AutoShortcutSuffix; }
        }
        // Animate shortcut
        public string AnimateShortcut
        {
            get { return Prefix + _AnimateShortcutSuffix; }
        }

        // Effect 
        public string SwitchTransitionShortcut
        {
            // Compared against incoming names in DelegateShortcut; a match is lined up by
            // LineupEffectSelection.
            get { return Prefix + _SwitchTransitionShortcutSuffix; }
        }

        // Effect 
        public string SelectTransitionShortcut
        {
            // Read per option by LineupEffectSelection to find each option's current transition
            // index.
            get { return Prefix + _SelectTransitionShortcutSuffix; }
        }

        // Effect 
        public string OverlaySpeedShortcut
        {
            // Both speed names are matched in DelegateShortcut and handled by LineupSpeed.
            get { return Prefix + _OverlaySpeedShortcutSuffix; }
        }

        // Effect 
        public string ZoomSpeedShortcut
        {
            get { return Prefix + _ZoomSpeedShortcutSuffix; }
        }
    }
}
