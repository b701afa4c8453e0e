/*
 * Turns named shortcut events into actions on the DDR control's playlists and clips, and adds
 * dropped files on a background thread. ApplyShortcuts registers one handler per event name on
 * SharedShortcuts, and each handler reads Model, the current or playing preset and MyListBox only
 * when it fires. Most handlers return early when Model or the preset they need is null, and
 * several swallow exceptions from bad arguments. Sharing and framebuffer handlers do not act
 * directly: they build a new ShortcutEventArgs and trigger another shortcut. AddFiles converts
 * paths off the UI thread, shows a wait dialog only if a conversion asks for one, then adds the
 * converted files back on the UI thread.
 */
using Components.UI.Config;
using Components.UI.DDR.DDRScripts;
using Components.UI.DDR.DDRScripts.Actions;
using Components.UI.DDR.DDRScripts.Conditions;
using Components.UI.DDR.DDRScripts.Routines;
using Components.UI.DDR.Interfaces;
using Components.UI.DDR.Models;
using Components.UI.Macros;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Components.UI.VideoControls.PresetDock;
using Components.UI.WindowedControls;
using Framework.UI;
using Framework.UI.Localization;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using autoplay_transition_type_enum = FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum;

namespace Components.UI.DDR
{
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;
    /// <summary>
    ///     DDR user control. 
    /// </summary>
    public partial class DDR : UserControl, IHasDeck, I_TabWithPresets, INotifyPropertyChanged, IDDRSwitchedOnOffMain
    {

        #region " Shortcuts " 
        /// <summary>
        /// Shortcut registry taken from Shortcuts.GetShortcuts() when the control is constructed;
        /// ApplyShortcuts adds every handler below to it.
        /// </summary>
        private Shortcuts SharedShortcuts = Shortcuts.GetShortcuts();

        /// <summary>
        /// Registers every clip, selection, playlist and clipboard handler on SharedShortcuts. The
        /// lambdas capture this control, so Model, MyListBox and the presets are looked up each
        /// time an event fires, not when it is registered.
        /// </summary>
        private void ApplyShortcuts()
        {
            {
                // Shared worker for clip-setting shortcuts: property is the argument name this
                // caller handles, and setter writes its value. Each entry in e.Values is a
                // "name:value" string, applied to the selected clip or, if none is selected, to
                // every clip of the current preset.
                Action<ShortcutEventArgs, string, Action<ClipModel, object>> SetClipProperty = (e, property, setter) =>
                    {
                        // MyListBox is checked as well as the preset because the target clips come
                        // from its selection.
                        if (Model != null && Model.CurrentPreset != null && MyListBox != null)
                        {
                            //Set currently selected clip, if empty, set all
                            List<ClipModel> clipsList = new List<ClipModel>();

                            if (MyListBox.SelectedItem != null)
                            {
                                clipsList.Add((ClipModel)MyListBox.SelectedItem);
                            }

                            // Without a selection the change falls back to all clips, so an
                            // unselected list is edited in bulk.
                            if (clipsList.Count == 0)
                            {
                                foreach (var elem in Model.CurrentPreset.Clips)
                                {
                                    clipsList.Add(elem);
                                }
                            }

                            foreach (var clip in clipsList)
                            {
                                //If no parameters, reset to default
                                if (e.Value == null)
                                {
                                    // A shortcut with no value resets the whole clip instead of
                                    // setting one property; continue skips the argument parsing
                                    // for that clip.
                                    clip.Reset();
                                    continue;
                                }

                                foreach (var value in e.Values)
                                {
                                    // Entries must split into exactly two parts, so a value that
                                    // itself contains a colon, such as "path:C:\a", gives three
                                    // parts and is skipped.
                                    var values = ((string)value).Split(':');
                                    if (values.Length != 2)
                                    {
                                        continue;
                                    }

                                    //Special case
                                    if(property == null && values[0] == "audio_level")
                                    {
                                        // Only reached when the caller passes a null property
                                        // name; the value is read as decibels and stored as a
                                        // ratio through AudioUtilities.DBToRatio.
                                        clip.AudioLevel = AudioUtilities.DBToRatio(Convert.ToDouble(values[1]));
                                    }
                                    else if (property != null && values[0] == property)
                                    {
                                        // The entry matching the caller's property name goes to
                                        // the caller's setter with the raw text, e.g.
                                        // "comment:intro" calls setter(clip, "intro").
                                        setter(clip, values[1]);
                                    }
                                    else if (values[0] == "pan_crop_scope_file" || values[0] == "pan_crop_layout_file" || values[0] == "layout_file")
                                    {
                                        // These three path-valued names are unescaped with
                                        // Utils.UnescapeExternalPath before being handed to the
                                        // caller's setter.
                                        setter(clip, Utils.UnescapeExternalPath(values[1]));
                                    }
                                    else
                                    {
                                        // Any other name is looked up as a public property of the
                                        // clip by reflection. An unknown name leaves prop null,
                                        // and the resulting exception lands in the catch, which
                                        // logs the name.
                                        try
                                        {
                                            //Use reflection to set
                                            var prop = clip.GetType().GetProperty(values[0]);
                                            if (prop.PropertyType.Name == "Int32" ||
                                                prop.PropertyType.Name == "Boolean" ||
                                                prop.PropertyType.Name == "Single")
                                            {
                                                // Convert.ChangeType parses the text into the
                                                // property's type, so "5" sets an Int32 and "True"
                                                // sets a Boolean; unparsable text throws into the
                                                // catch below.
                                                prop.SetValue(clip, Convert.ChangeType(values[1], prop.PropertyType), null);
                                            }
                                            else if (prop.PropertyType.Name == "Double")
                                            {
                                                prop.SetValue(clip, Convert.ToDouble(values[1]), null);
                                            }
                                            else if (prop.PropertyType.Name == "String")
                                            {
                                                // Properties of any type other than Int32, Boolean,
                                                // Single, Double or String fall through every branch
                                                // and are left unchanged.
                                                prop.SetValue(clip, values[1], null);
                                            } 
                                        }
                                        catch
                                        {
                                            Log.Exception("Invalid setting \"" + values[0] + "\"");
                                        }
                                    }
                                }
                            }
                        }
                    };

                // Sets the comment of the selected clip, or of all clips, through SetClipProperty
                // with the "comment" argument name.
                SharedShortcuts.AddShortcut(CreateShortcut("clip_comment_set", (sender, e) =>
                    SetClipProperty(e, "comment", (clip, value) => clip.Comment = value as string
                    )));
            }

            SharedShortcuts.AddShortcut(CreateShortcut("clip_select_index", (sender, e) =>
                {
                    if (Model == null || Model.CurrentPreset == null)
                    {
                        return;
                    }

                    // A negative integer counts back from the end: with 5 clips, -1 selects index
                    // 4 and -5 selects index 0; -6 exceeds the count and changes nothing.
                    if(e.Value is int && (int)e.Value < 0 && Model.CurrentPreset.Clips.Count >= Math.Abs((int)e.Value))
                    {
                        Model.CurrentPreset.SelectedClipIndex = Model.CurrentPreset.Clips.Count + (int)e.Value;
                    }

                    int index = 0;
                    // A non-negative in-range integer selects that index directly; negative values
                    // fail the index >= 0 test here, so they are handled only by the branch above.
                    if (ShortcutEventArgs.GetValueAsInteger(e, out index)
                        && index >= 0 && index < Model.CurrentPreset.Clips.Count)
                    {
                        Model.CurrentPreset.SelectedClipIndex = index;
                    }
                }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_select", (sender, e) =>
                {
                    if (Model == null || Model.CurrentPreset == null)
                    {
                        return;
                    }

                    List<ClipModel> items = new List<ClipModel>();

                    // The string "-1" selects every clip of the current preset.
                    if (e.Value is string && "-1".Equals((string)e.Value))
                    {
                        //Select all clips
                        foreach (var clip in Model.CurrentPreset.Clips)
                        {
                            items.Add(clip);
                        }
                    }

                    else if (!(e.Value is string) || !Equals((string)e.Value, "-2"))
                    {
                        //Handle multiple selection: indexes separated by "," or "|"
                        string[] indexes = new string[] { };
                        // Any other value except "-2" is a list of indexes separated by "," or
                        // "|", e.g. "0,2|3" selects clips 0, 2 and 3; "-2", a non-string value or
                        // an empty string leaves items empty, which clears the selection.
                        if (e.Value is string && !string.IsNullOrEmpty((string)e.Value))
                        {
                            // RemoveEmptyEntries drops empty pieces, so "1,,2" yields only "1" and
                            // "2".
                            indexes = ((string)e.Value).Split(new char[] { '|', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        }

                        //Set the selection mode only when necessary
                        MyListBox.SelectionMode = SelectionMode.Extended;

                        foreach (var index in indexes)
                        {
                            int flagIndex = -1;
                            // Text that is not a number leaves flagIndex at 0 after TryParse, so
                            // that piece selects the first clip.
                            int.TryParse(index, out flagIndex);
                            if (flagIndex >= 0 && flagIndex < Model.CurrentPreset.Clips.Count)
                            {
                                items.Add(Model.CurrentPreset.Clips[flagIndex]);
                            }
                        }
                    }

                    // UpdateSelectionState runs after every selection change so that state derived
                    // from the list box selection follows it.
                    MyListBox.SelectItems(items);
                    UpdateSelectionState();
                }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_deselect", (sender, e) =>
            {
                // Passing null to SelectItems clears the selection.
                MyListBox.SelectItems(null);
                UpdateSelectionState();
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_select_all", (sender, e) =>
            {
                MyListBox.SelectAll();
                UpdateSelectionState();
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_select_flag", (sender, e) =>
            {
                if (Model == null || Model.CurrentPreset == null)
                {
                    return;
                }

                List<ClipModel> items = new List<ClipModel>();
                string[] tags = new string[] { };

                if (e.Value is string && !string.IsNullOrEmpty((string)e.Value))
                {
                    // The value holds tags separated by "|"; every clip whose Tag equals any of
                    // them is selected, e.g. "a|b" selects all clips tagged "a" or "b".
                    tags = ((string)e.Value).Split('|');
                }

                //Set the selection mode only when necessary
                MyListBox.SelectionMode = SelectionMode.Extended;

                foreach (var tag in tags)
                {
                    // Empty tags from input such as "a||b" are skipped, so untagged clips with an
                    // empty Tag are not matched.
                    if (!string.IsNullOrEmpty(tag))
                    {
                        for (int i = 0; i < Model.CurrentPreset.Clips.Count; i++)
                        {
                            if (Model.CurrentPreset.Clips[i].Tag == tag)
                            {
                                items.Add(Model.CurrentPreset.Clips[i]);
                            }
                        }
                    }
                }

                // When no tag matches, items is empty and the selection is cleared.
                MyListBox.SelectItems(items);
                UpdateSelectionState();
            }));

            // Selects a clip in the preset that is playing, not the current one, and plays it at
            // once.
            SharedShortcuts.AddShortcut(CreateShortcut("clip_select_playing", (sender, e) =>
            {
                if (Model == null || Model.PlayingPreset == null)
                {
                    return;
                }

                int index = 0;
                if (ShortcutEventArgs.GetValueAsInteger(e, out index)
                    && index < Model.PlayingPreset.Clips.Count
                    && Model.PlayingPreset.Clips.Count > 0)
                {
                    // Any negative index maps to the last clip, e.g. -1 with 4 clips gives index
                    // 3; the count check above makes sure at least one clip exists.
                    if (index < 0)
                    {
                        index = Model.PlayingPreset.Clips.Count - 1;
                    }
                    Model.PlayingPreset.SelectedClipIndex = index;

                    // Plays the clip that SelectedClipIndex now points at.
                    Model.Play(Model.PlayingPreset.SelectedClip, null, false);
                }
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clips_copy", (sender, e) =>
            {
               try
               { 
                   // The flag is true only for an odd integer value, e.g. 3 passes true and 2 or a
                   // non-integer passes false; any exception from CopyItems is discarded.
                   CopyItems(e.Value is int && ((int)e.Value & 1) == 1);
               }
               catch
               {
               }
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clips_paste", (sender, e) =>
            {
                int? index = e.Value as int?;
                // The value picks the paste position: -2 means after the last clip of the current
                // preset, or 10000000 when there is none; -1 means the start, index 0; any other
                // value, including null, is passed through as it is.
                PasteItems(index == -2 ? Model != null && Model.CurrentPreset != null ? Model.CurrentPreset.Clips.Count : 10000000 : index == -1 ? 0 : index);
            }));

            // Sharing and framebuffer assignment are handled by the named methods further down.
            SharedShortcuts.AddShortcut(CreateShortcut("clip_share_add", ShareSelectedClips));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_to_framebuffer", SendClipToFramebuffer));
            
            SharedShortcuts.AddShortcut(CreateShortcut("clip_auto_play_switcher", (sender, e) =>
                {
                    if (Model == null || Model.PlayingPreset == null)
                    {
                        return;
                    }
                    // The auto-play handlers below write to the playing preset; Convert.ToInt32
                    // turns a null value into 0.
                    Model.PlayingPreset.AutoPlaySwitcherIndex = Convert.ToInt32(e.Value);
                }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_auto_play_in_transition_type", (sender, e) =>
            {
                if (Model == null || Model.PlayingPreset == null)
                {
                    return;
                }
                // The integer is cast straight to the transition enum, so the argument must carry
                // the enum's numeric value.
                Model.PlayingPreset.AutoPlayInTransitionType = (autoplay_transition_type_enum)Convert.ToInt32(e.Value);
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_auto_play_in_transition_index", (sender, e) =>
            {
                if (Model == null || Model.PlayingPreset == null)
                {
                    return;
                }
                Model.PlayingPreset.AutoPlayInSelectedTransitionIndex = Convert.ToInt32(e.Value);
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_auto_play_out_transition", (sender, e) =>
            {
                if (Model == null || Model.PlayingPreset == null)
                {
                    return;
                }
                Model.PlayingPreset.AutoPlayOutTransitionType = (autoplay_transition_type_enum)Convert.ToInt32(e.Value);
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_auto_play_out_transition_selected_index", (sender, e) =>
            {
                if (Model == null || Model.PlayingPreset == null)
                {
                    return;
                }
                Model.PlayingPreset.AutoPlayOutSelectedTransitionIndex = Convert.ToInt32(e.Value);
            }));

            // Sets the audio level of chosen clips; db selects whether "level" is in decibels,
            // converted with DBToRatio, or already a ratio.
            Action<ShortcutEventArgs, bool> SetAudioLevel = (e, db) =>
            {
                if (Model == null || Model.CurrentPreset == null)
                {
                    return;
                }

                List<ClipModel> clipsList = new List<ClipModel>();

                // A "clip_tag" argument takes precedence over "clip_index", and only the first
                // clip with that tag is used.
                if(e.HasValue("clip_tag"))
                {
                    var taggedClip = Model.CurrentPreset.Clips.FirstOrDefault(x => x.Tag == e.GetValue("clip_tag").ToString());
                    if (taggedClip != null)
                    {
                        clipsList.Add(taggedClip);
                    }
                }
                else if(e.HasValue("clip_index"))
                {
                    // "clip_index" may be a single index or several separated by "|", e.g. "0|2";
                    // entries that do not parse or are out of range are skipped.
                    var indexes = e.GetValue("clip_index") as string;
                    if (!string.IsNullOrEmpty(indexes))
                    {
                        var indexesList = new List<string>();
                        if (indexes.Contains('|'))
                        {
                            indexesList = indexes.Split(new char[] { '|' }).ToList();
                        }
                        else
                        {
                            indexesList.Add(indexes);
                        }
                        foreach (var index in indexesList)
                        {
                            int i = -1;
                            if (int.TryParse(index, out i)
                            && i >= 0 && i < Model.CurrentPreset.Clips.Count)
                            {
                                clipsList.Add(Model.CurrentPreset.Clips[i]);
                            }
                        }
                    }
                }

                //If no clip found, use the selected one
                if (clipsList.Count == 0 && Model.CurrentPreset.SelectedClip != null)
                {
                    // When neither argument names a valid clip, the selected clip of the current
                    // preset is used; with no selection the loop below does nothing.
                    clipsList.Add(Model.CurrentPreset.SelectedClip);
                }

                foreach (var clip in clipsList)
                {
                    // FixedConvert reads "level" for each clip, so every target gets the same
                    // value.
                    clip.AudioLevel = db
                        ? AudioUtilities.DBToRatio(FixedConvert.ToDouble(e.GetValue("level")))
                        : FixedConvert.ToDouble(e.GetValue("level"));
                }
            };

            // The registered event always treats the level as decibels.
            SharedShortcuts.AddShortcut(CreateShortcut("clip_audio_level_set", (sender, e) => SetAudioLevel(e, true)));

            SharedShortcuts.AddShortcut(CreateShortcut("playlist_load", (x, e) =>
            {
                if (Model == null)
                {
                    return;
                }

                // When the arguments carry an "index" value the handler does nothing; only a plain
                // value selects the playlist.
                if (e.HasValue("index"))
                {
                    return;
                }

                int playlistIndex = Convert.ToInt32(e.Value);
                // An out-of-range playlist number leaves CurrentPreset unchanged.
                if (playlistIndex >= 0 && playlistIndex < Model.Presets.Count)
                {
                    Model.CurrentPreset = Model.Presets[playlistIndex];
                }
            }));

            #region "Share clip shortcuts"

            SharedShortcuts.AddShortcut(CreateShortcut("clip_single_clip_enable", (sender, e) =>
            {
                if (Model == null || Model.CurrentPreset == null)
                {
                    return;
                }

                var newValue = Model.CurrentPreset.SingleClipEnabled;
                // No value toggles single-clip mode; any other value is converted with
                // Convert.ToBoolean and set directly.
                if (e.Value == null)
                {
                    newValue = !newValue;
                }
                else
                {
                    newValue = Convert.ToBoolean(e.Value);
                }

                Model.CurrentPreset.SingleClipEnabled = newValue;
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_single_clip_disable", (sender, e) =>
            {
                if (Model == null || Model.CurrentPreset == null)
                {
                    return;
                }

                // Works on the inverse of the flag: with no value, newValue becomes the current
                // state again and the final negation toggles it; with true, newValue is true and
                // the flag is set to false, so true disables.
                var newValue = !Model.CurrentPreset.SingleClipEnabled;
                if (e.Value == null)
                {
                    newValue = !newValue;
                }
                else
                {
                    newValue = Convert.ToBoolean(e.Value);
                }

                Model.CurrentPreset.SingleClipEnabled = !newValue;
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_autoplay_enable", (sender, e) =>
            {
                if (Model == null || Model.CurrentPreset == null)
                {
                    return;
                }

                // Same pattern as single-clip: a null value toggles auto-play, otherwise the value
                // is converted to a boolean.
                var newValue = Model.CurrentPreset.AutoPlayEnabled;
                if (e.Value == null)
                {
                    newValue = !newValue;
                }
                else
                {
                    newValue = Convert.ToBoolean(e.Value);
                }

                Model.CurrentPreset.AutoPlayEnabled = newValue;
            }));


            SharedShortcuts.AddShortcut(CreateShortcut("clip_loop_enable", (sender, e) =>
            {
                if (Model == null || Model.CurrentPreset == null)
                {
                    return;
                }

                // A null value toggles looping; any other value is converted to a boolean.
                var newValue = Model.CurrentPreset.LoopEnabled;
                if (e.Value == null)
                {
                    newValue = !newValue;
                }
                else
                {
                    newValue = Convert.ToBoolean(e.Value);
                }

                Model.CurrentPreset.LoopEnabled = newValue;
            }));
            #endregion

            #region "SPM / Clipboard"

            SharedShortcuts.AddShortcut(CreateShortcut("clip_copy", (sender, e) =>
            {
                if (Model == null)
                {
                    return;
                }

                try
                {
                    // The value is a playlist index; an invalid index or value throws into the
                    // empty catch, leaving the clipboard unchanged.
                    int t = Convert.ToInt32(e.Value);
                    // The whole preset is wrapped by CreatePresetObjectData and put on the system
                    // clipboard.
                    Clipboard.SetDataObject(CreatePresetObjectData(Model.Presets[t]));
                }

                catch
                {
                }
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_paste", (sender, e) =>
            {
                if (Model == null)
                {
                    return;
                }

                try
                {
                    int t = Convert.ToInt32(e.Value);
                    // Only data stored under the preset clipboard format name is accepted, and it
                    // must cast to PresetDataObject before SetToPreset copies it into the target
                    // playlist.
                    if (Clipboard.ContainsData("ZennoNia.IxteZo.Preset"))
                    {
                        var obj = Clipboard.GetData("ZennoNia.IxteZo.Preset") as PresetDataObject;
                        if (obj != null)
                        {
                            obj.SetToPreset(Model.Presets[t]);
                        }
                    }
                }

                catch
                {
                }
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_remove", (sender, e) =>
            {
                if (Model == null)
                {
                    return;
                }

                try
                {
                    // "playlists" is a comma-separated list of playlist indexes; a piece that
                    // int.Parse rejects throws, and the catch abandons the whole removal.
                    int[] playlists = e.HasValue("playlists")
                        ? ((string)e.GetValue("playlists")).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(x => int.Parse(x))
                            .ToArray()
                        : new int[] { };
                    // Clip indexes from "index" and "indices" are joined, e.g. index 1 and indices
                    // "3,5" become "1,3,5".
                    string[] clips = ((e.HasValue("index") ? e.GetValue("index").ToString() : string.Empty)
                                     + (e.HasValue("indices") ? "," + e.GetValue("indices") : string.Empty))
                        .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // When "current" is true and the current preset is in the list of presets, its
                    // index is added to the playlists unless already named, so the removal also
                    // reaches the current playlist.
                    if (e.HasValue("current")
                        && e.GetValue("current") is bool
                        && Model.Presets.IndexOf(Model.CurrentPreset) >= 0
                        && (bool)e.GetValue("current")
                        && !playlists.Contains(Model.Presets.IndexOf(Model.CurrentPreset)))
                    {
                        //Make sure that the current preset gets across in case the clip is being deleted from this
                        playlists = playlists.Union(new int[] { Model.Presets.IndexOf(Model.CurrentPreset) }).ToArray();
                    }

                    foreach (var pi in playlists)
                    {
                        List<ClipModel> wrappers = new List<ClipModel>();
                        // Playlist indexes outside the preset list are skipped.
                        if (pi >= 0 && pi < Model.Presets.Count)
                        {
                            PresetModel preset = Model.Presets[pi];
                            foreach (var clip in clips)
                            {
                                int ci;
                                if (int.TryParse(clip, out ci))
                                {
                                    //Support -1 as the last index
                                    if (ci < 0)
                                    {
                                        // Any negative clip index refers to the last clip, e.g. -1
                                        // with 3 clips removes index 2.
                                        ci = preset.Clips.Count - 1;
                                    }
                                    if (ci >= 0 && ci < preset.Clips.Count)
                                    {
                                        wrappers.Add(preset.Clips[ci]);
                                    }
                                }
                            }

                            // The current preset is changed through RemoveItems so the list
                            // control takes part in the removal.
                            if (preset == Model.CurrentPreset)
                            {
                                //We're removing from the current preset, go through the animated route
                                RemoveItems(wrappers.ToArray(), false);
                            }
                            else
                            {
                                // Clips are gathered first and located again with IndexOf before
                                // each RemoveClip, because removing one clip shifts the indexes of
                                // those after it.
                                foreach (var clip in wrappers)
                                {
                                    int i = preset.Clips.IndexOf(clip);
                                    if (i >= 0)
                                    {
                                        preset.RemoveClip(i);
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }));
            #endregion

            #region "UI oriented shortcuts"
            //Move cached items only if the user presses Cut and Paste
            SharedShortcuts.AddShortcut(CreateShortcut("clips_cut", (c, d) => _cachedItems = MyListBox.SelectedItems.Cast<ClipModel>().ToArray()));
            // Removes the clips stored by clips_cut through RemoveItems with true, then clears the
            // cache so a second paste does nothing.
            SharedShortcuts.AddShortcut(CreateShortcut("clips_paste_cut", (c, d) =>
            {
                if (_cachedItems == null || _cachedItems.Length < 1)
                {
                    return;
                }
                RemoveItems(_cachedItems, true);
                _cachedItems = null;
            }));

            SharedShortcuts.AddShortcut(CreateShortcut("clip_insert_crossfade", (c, d) =>
            {
                if (Model == null || Model.CurrentPreset == null)
                {
                    return;
                }

                if (SelectedItems == null)
                {
                    return;
                }

                // Transitions themselves are excluded, so a crossfade is placed only after real
                // clips.
                var clips = SelectedItems.Where(clip => !clip.IsTransition).ToArray();
                if (clips.Length == 0)
                {
                    return;
                }

                // The index function gives the position just after the i-th selected clip, e.g. a
                // clip at index 2 gets a "fade" transition at 3; it reads the clip's index when
                // called for each clip, so earlier insertions are reflected.
                AddTransitions(i => Model.CurrentPreset.Clips.IndexOf(clips[i]) + 1,
                               clips.Length, false, "fade");
            }));

            SharedShortcuts.AddShortcut(new ShortcutAction { Event = "clip_set_speed", Action = (sender, e) =>
            {
                try
                {
                    // The speed is read with FixedConvert; a value it cannot convert or a failure
                    // in SetClipsSpeed is discarded by the empty catch.
                    SetClipsSpeed(FixedConvert.ToDouble(e.Value));
                }
                catch
                {
                }
            }});

            SharedShortcuts.AddShortcut(CreateShortcut("clip_transcode_avc", (sender, e) =>
                {
                    if (Model == null || Model.CurrentPreset == null)
                    {
                        return;
                    }

                    if (SelectedItems == null)
                    {
                        return;
                    }

                    // The value is a file path, matched against each clip's Path ignoring case;
                    // only the first match is queued with Transcoder.Instance.
                    var path = e.Value as string;
                    if (string.IsNullOrEmpty(path))
                    {
                        return;
                    }

                    var clip = Model.CurrentPreset.Clips.FirstOrDefault(x => string.Compare(x.Path, path, true) == 0);
                    if (clip != null)
                    {
                        Transcoder.Instance.Add(clip);
                    }
                }));

            #endregion

        }

        /// <summary>_publish_selected_clips: each selected clip goes to the publishing queue (share_add).</summary>
        private void ShareSelectedClips(object sender, ShortcutEventArgs e)
        {
            // For each clip selected in MyListBox, builds the arguments of a "share_add" shortcut
            // and triggers it, so one share request is raised per clip.
            if (Model == null || Model.CurrentPreset == null)
            {
                return;
            }

            var s = Shortcuts.GetShortcuts();
            var session = SessionHandler.GetSessionHandler().GetSessionName();
            
            foreach (var clip in MyListBox.SelectedItems.Cast<ClipModel>())
            {
                var outpoint = clip.ClipOut;
                // A ClipOut of 0 is read as no out point set, so the full Duration is sent
                // instead.
                if (outpoint == 0)
                {
                    outpoint = clip.Duration;
                }

                ShortcutEventArgs f = new ShortcutEventArgs();
                f.SetValue("filename", clip.Path);
                f.SetValue("inpoint", clip.ClipIn);
                f.SetValue("outpoint", outpoint);
                f.SetValue("title", clip.Alias);
                f.SetValue("comment", clip.Comment);
                f.SetValue("asstill", false);
                // Images, and the other clip type tested here, are sent with "asstill" true; all
                // other types keep false.
                if (clip.Type == DirectoryProperties.ShortcutType.ZennoNiaVideo
                    || clip.Type == DirectoryProperties.ShortcutType.Image)
                {
                    f.SetValue("asstill", true);
                }

                s.TriggerShortcut("share_add", f);
            }
        }

        /// <summary>_send_to_framebuffer: assigns the clip at playlist_index (or with clip_tag) to buffer_number.</summary>
        private void SendClipToFramebuffer(object sender, ShortcutEventArgs e)
        {
            // Assigns one clip of the current preset to a framebuffer by triggering
            // "framebuffer_preset_assign"; "buffer_number" must be a boxed int or nothing happens.
            if (Model == null || Model.CurrentPreset == null)
            {
                return;
            }

            if (e.GetValue("buffer_number") != null
                && e.GetValue("buffer_number").GetType() == typeof(int))
            {
                bool clipFound = false;
                int clipIndex = 0;
                // "playlist_index" must also be a boxed int; another numeric type, such as long,
                // is ignored.
                if (e.GetValue("playlist_index") != null
                    && e.GetValue("playlist_index").GetType() == typeof(int))
                {
                    clipIndex = (int)e.GetValue("playlist_index");
                    clipFound = true;
                }

                // A matching "clip_tag" is checked after the index and overrides it, and the first
                // clip with that tag wins.
                if ((e.GetValue("clip_tag") != null)
                    && e.GetValue("clip_tag").GetType() == typeof(string))
                {
                    string tag = e.GetValue("clip_tag") as string;
                    for (int index = 0; index < this.Model.CurrentPreset.Clips.Count; index++)
                    {
                        if (this.Model.CurrentPreset.Clips[index] != null
                            && this.Model.CurrentPreset.Clips[index].Tag == tag)
                        {
                            clipIndex = index;
                            clipFound = true;
                            break;
                        }
                    }
                }

                // Neither a usable index nor a matching tag was found, so no assignment is made.
                if (!clipFound)
                {
                    return;
                }
                int bufferNumber = (int)e.GetValue("buffer_number");

                ClipModel clip = null;
                // An index given through "playlist_index" is still range-checked here, since it
                // was not checked when read.
                if (clipIndex > -1 && clipIndex < this.Model.CurrentPreset.Clips.Count)
                {
                    clip = this.Model.CurrentPreset.Clips[clipIndex];
                }

                // Only clips whose file exists are assigned.
                if (clip != null && clip.FileExists)
                {
                    ShortcutEventArgs s = new ShortcutEventArgs();
                    s.SetValue("index", bufferNumber);
                    // preset_index is sent as -1 and "select" as true alongside the buffer index
                    // and file path.
                    s.SetValue("preset_index", -1);
                    s.SetValue("filename", clip.Path);
                    s.SetValue("select", true);
                    Shortcuts.GetShortcuts().TriggerShortcut("framebuffer_preset_assign", s);
                }
            }
        }
        #endregion

        /// <summary>A file drop: the files are converted and added at the index, recorded for macros.</summary>
        private void AddFiles(int? index, string[] files)
        {
            // Uses the defaults for a drop: transition clips are created automatically, the
            // addition is recorded for macros, and there is no completion callback.
            AddFiles(index, true, files, true, null);
        }

        /// <summary>
        /// Marks the preset as loading, then converts the files on a new thread and adds them on
        /// the UI thread. loaded is passed through to AddFilesInternal, and spoofShortcut decides
        /// whether the original paths are sent to the macro recorder.
        /// </summary>
        private void AddFiles(int? index, bool autoClipForTransitions, string[] files, bool spoofShortcut, Action loaded)
        {
            // An empty file array leaves Loading false; the thread still runs and adds nothing.
            Model.CurrentPreset.Loading = files.Length > 0;

            var thread = new Thread(() =>
            {
                bool dialogCreated = false;
                WaitDialogModel waitDialog = null;
                var convertedFiles = new List<string>();
                foreach (var file in files)
                {
                    // The dialog callback is chosen each time ConvertPath is called, so once one
                    // conversion has asked for the dialog, later files get null and no second
                    // dialog is opened.
                    convertedFiles.Add(Model.ConvertPath(Model.CurrentPreset, file, dialogCreated ? null : (Action)(() =>
                    {
                        dialogCreated = true;

                        // The dialog title shows the file name for a single drop and a fixed text
                        // for several.
                        var inputFileName = files.Length > 1 ? "multiple files" : Path.GetFileName(files[0]);
                        // The dialog is opened asynchronously on the UI thread, so waitDialog is
                        // assigned some time after this callback returns.
                        NetUtilities.BeginInvokeIfNecessary(() =>
                            {
                                var title = string.Format(LocalizedString.GetStringResource("ConvertingToTitle"), inputFileName);
                                waitDialog = new WaitDialogModel(title, LocalizedString.GetStringResource("PleaseWaitEllipsis"));
                                Mouse.OverrideCursor = Cursors.Wait;
                                DialogModel.OpenDialog(waitDialog, Application.Current.MainWindow);
                                return;
                            });
                    })));
                }

                if (dialogCreated)
                {
                    // Polls every 20 ms until the UI thread has created the dialog; closing it
                    // before it exists would leave it open.
                    while (waitDialog == null)
                    {
                        Thread.Sleep(20);
                    }
                }

                // The rest runs synchronously on the UI thread because it touches the cursor, the
                // dialog and the list of clips.
                NetUtilities.InvokeIfNecessary(() =>
                {
                    if (waitDialog != null)
                    {
                        // The wait cursor set when the dialog opened is cleared before the dialog
                        // is closed with Ok.
                        Mouse.OverrideCursor = null;
                        waitDialog.Ok();
                    }

                    // If AddFilesInternal reports false, Loading is cleared here; otherwise
                    // clearing it is left to AddFilesInternal.
                    if (!AddFilesInternal(index, autoClipForTransitions, convertedFiles.ToArray(), false, loaded))
                    {
                        Model.CurrentPreset.Loading = false;
                    }

                    if (spoofShortcut)
                    {
                        // The macro recorder receives the paths as dropped, not the converted
                        // ones.
                        SendAddClipsToMacro(files);
                    }
                });
            });

            // The thread is not joined, so AddFiles returns before any file is added.
            thread.Start();
        }
    }
}
