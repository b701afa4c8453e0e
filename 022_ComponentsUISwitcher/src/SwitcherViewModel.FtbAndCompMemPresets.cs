/*
 * Handles fade-to-black shortcuts and their indicator blinking, publishes an XML summary of every
 * switcher's effect bins and comp bins, and manages composition memory presets and the comp bin
 * items that mirror them. Comp bin items and memory presets are paired by slot: the item with
 * 1-based Index k matches the memory preset at list position k-1. Saving, the effects page, and
 * item change handling are all gated by Switcher.bLoadedAllSwitcherPreset. The PreViz transfer
 * flags also block saving and clearing, so work does not start while presets are loading or state
 * is moving to or from PreViz.
 */
using Components.UI.Engine;
using System;

using FrameWork.Versions.CLR;


using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;

using Components.UI.Styles;
using Components.UI.Config;

using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;


using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Components.UI.VideoControls.PresetDock;

using Components.UI.Services.Services;
using Components.UI.Services.Interfaces;
using Components.UI.Services.Interfaces.Constants;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Controls;
using Framework.UI;
using Components.UI.Switcher.Models;
using System.Threading.Tasks;


using Components.UI.Shortcuts;
using Components.UI.Inspector;
using Components.UI.LiveSetControls;

using FrameWork.Communication.CLR;

using System.Dynamic;

using Framework.Data.Validations;
using System.Xml.Linq;
using Components.UI.FileBrowsers;

using VideoSourceType = Framework.UI.Video.Switcher.Thumbnail.Thumbnail.VideoSourceType;
using FrameWork.Win32Utilities;
using Components.UI.Switcher.CompMemPresets;
using WindowsInput;

using File = System.IO.File;

namespace Components.UI.Switcher
{
    public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane
    {
        /// <summary>
        /// Returns null when the piped delegate string is null or contains the background DSK
        /// shortcut name. Otherwise it splits on '|' and returns true only if every entry reads a
        /// T-bar position of exactly 0. An entry adds a nonzero value only if it contains dskN,
        /// CheckAllTBarValues(iBkgdIndex + N) is true and that DSK's position is nonzero. Example:
        /// "dsk1|dsk3" with dsk1 at 0.5 and its check true gives false.
        /// </summary>
        internal System.Nullable<bool> CheckIfActiveDSKDelegateTBarsAllAtZero()
        {
            // Stays null when the check is skipped, so callers can tell "not applicable" apart
            // from true or false.
            System.Nullable<bool> bIsAllZero = null;
            var CheckingDelagate = this.GetPipedSelectedDelegates();
            // The `is string` test is also false for null, so a null result from
            // GetPipedSelectedDelegates skips the check.
            if (CheckingDelagate is string && !CheckingDelagate.Contains(TheSwitcherPaneData.BKGD_DSK_ShortCutName))
            {
                bIsAllZero = CheckingDelagate.Split('|').ToList().TrueForAll(delegate (string dsk)
                        {
                            // Entries that match no dskN branch, or whose CheckAllTBarValues is
                            // false, keep 0 and so count as being at zero.
                            double d = 0d;
                            if (dsk.Contains("dsk1") && CheckAllTBarValues(TheSwitcherPaneData.iBkgdIndex + 1))
                            {
                                d = TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(1);
                            }
                            else if (dsk.Contains("dsk2") && CheckAllTBarValues(TheSwitcherPaneData.iBkgdIndex + 2))
                            {
                                d = TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(2);
                            }
                            else if (dsk.Contains("dsk3") && CheckAllTBarValues(TheSwitcherPaneData.iBkgdIndex + 3))
                            {
                                d = TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(3);
                            }
                            else if (dsk.Contains("dsk4") && CheckAllTBarValues(TheSwitcherPaneData.iBkgdIndex + 4))
                            {
                                d = TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(4);
                            }
                            return d == 0;
                        }
                    );

            }
            return bIsAllZero;
        }

        public void ProcessLookAheadCurrentDelegate()
        {

        }

        #region Event Handlers
        /// <summary>
        /// Dispatches one shortcut to FTB auto, take, auto-reverse, or a live speed change,
        /// depending on which configured name it equals. It returns early unless the helper reports
        /// the name as non-blank, so the Equals calls below never run on a null name.
        /// </summary>
        private void OnShortcutFTBChanged(object sender, ShortcutEventArgs e)
        {

            if (!ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(e.ShortcutName))
                return;

            if (e.ShortcutName.Equals(this.TheSwitcherPaneData.FTBAuto))
            {
                // Decides whether the modifier counts as held. By default this is Shift. The
                // ftb_without_modifiers setting forces it to true, and otherwise alt_modifier_only
                // makes it follow Alt. Both settings are compared to "true" without regard to
                // case.
                bool _actionFTB = _cS.Shift;

                if (System.String.Equals(FrameWork.Versions.CLR.Access.Setting("/surface/ftb_without_modifiers"), "true", System.StringComparison.OrdinalIgnoreCase))
                {
                    _actionFTB = true;
                }
                else if (System.String.Equals(FrameWork.Versions.CLR.Access.Setting("/surface/alt_modifier_only"), "true", System.StringComparison.OrdinalIgnoreCase))
                {
                    _actionFTB = _cS.Alt;
                }

                // Keyboard, macros and an empty sender always run the auto. Because && binds
                // tighter than ||, the T-bar test applies only to "external", and its three terms
                // reduce to: modifier held, or T-bar not at 0. Example: an external press with no
                // modifier and the T-bar at 0 goes to the blink branch. Any other sender name also
                // goes there.
                if (string.IsNullOrEmpty(e.SenderName)
                    || e.SenderName.Equals("keyboard")
                    || e.SenderName.Equals("macros")
                    || e.SenderName.Equals("external") && (_actionFTB && this.TheSwitcherPaneData.IncSimInpData.FTBTBarPosition == 0d
                                                                       ||
                                                                         !_actionFTB && this.TheSwitcherPaneData.IncSimInpData.FTBTBarPosition != 0d
                                                                       ||
                                                                         _actionFTB && this.TheSwitcherPaneData.IncSimInpData.FTBTBarPosition != 0d
                                                                        )
                    )
                {
                    // Takes the speed from the first DSK's transition in Dsk mode and from the
                    // first live set otherwise. First() throws if that collection is empty.
                    double DSK_Duration = (this.SwitcherPaneMode == SwitcherConfigurationMode.Dsk) ? this.TheSwitcherPaneData.DSKs.First().Transition.Speed : this.TheSwitcherPaneData.LiveSet.First().TransitionSpeed;
                    // The fourth argument is false here and true in the FTBAutoReverse branch;
                    // that is the only difference between the two calls. The Black column is
                    // looked up by name on each press.
                    DSK_Auto(eTransitionTypes.TransitionType_DSK,
                        this.TheSwitcherPaneData.FTB_DSK_ShortCutName,
                        _columnList.GetColumnByName("Black").ColumnIndex,
                        false,
                        DSK_Duration,
                        TheSwitcherPaneData.iFTBIndex,
                        false
                        );
                }
                else
                {
                    // Signals that a modifier is needed by blinking the shift indicators. Because
                    // BlinkFTBShift itself waits 333 ms, they turn on at about 0.33 s and the off
                    // request is scheduled about 3.33 s after the press. The continuation is not
                    // awaited, so this handler returns at once.
                    BlinkFTBShift(true);
                    Task.Delay(3000).ContinueWith(t =>
                    {
                        // Sets the FTB blink back on only while the FTB T-bar is away from 0.
                        // BlinkFTBShift(false) also writes the FTB blink state, and each call
                        // schedules its own 333 ms delay.
                        BlinkFTBCheck();
                        BlinkFTBShift(false);
                    });
                }


            }
            else if (e.ShortcutName.Equals(this.TheSwitcherPaneData.FTBTake))
            {
                // A take has no duration, so no speed lookup is needed here.
                DSK_Take(eTransitionTypes.TransitionType_DSK,
                    this.TheSwitcherPaneData.FTB_DSK_ShortCutName,
                    _columnList.GetColumnByName("Black").ColumnIndex,
                    TheSwitcherPaneData.iFTBIndex
                    );
            }
            else if (e.ShortcutName.Equals(this.TheSwitcherPaneData.FTBAutoReverse))
            {
                // Unlike FTBAuto, this runs for any sender with no modifier or T-bar gating.
                double DSK_Duration = (this.SwitcherPaneMode == SwitcherConfigurationMode.Dsk) ? this.TheSwitcherPaneData.DSKs.First().Transition.Speed : this.TheSwitcherPaneData.LiveSet.First().TransitionSpeed;
                DSK_Auto(eTransitionTypes.TransitionType_DSK,
                    this.TheSwitcherPaneData.FTB_DSK_ShortCutName,
                    _columnList.GetColumnByName("Black").ColumnIndex,
                    true,
                    DSK_Duration,
                    TheSwitcherPaneData.iFTBIndex,
                    false
                    );
            }
            else if (e.ShortcutName.Equals(this.TheSwitcherPaneData.LIVESET_ZOOM_DURATION) && e.Value != null && e.Value is double && this.SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                // Applies only in LiveSet mode and only when the shortcut carries a double. That
                // double is passed straight through as the new speed for the running auto.
                ChangeFTBSpeedWhileAUTOing((double)e.Value);
            }
        }
        #endregion Event Handlers

        #region EVENTS, ACTIONS, METHODS of No UI Use 
        /// <summary>
        /// Writes the FTB blink state after 333 ms on a continuation that nobody awaits, so callers
        /// never block. Pulse is captured by the lambda, so the value at call time is used.
        /// </summary>
        private void BlinkFTB(bool Pulse)
        {
            Task.Delay(333).ContinueWith(t =>
            {
                var PulseState = Pulse;
                shortCuts.SetState(this.ShortcutPrefix + "_ftb_blink", PulseState);
            });
        }
        /// <summary>
        /// Can only turn the FTB blink on; it never turns it off.
        /// </summary>
        private void BlinkFTBCheck()
        {
            if (TheSwitcherPaneData.IncSimInpData.FTBTBarPosition != 0d)
            {
                BlinkFTB(true);
            }
        }
        /// <summary>
        /// Sets four indicator states to the same value after 333 ms. Two of them use fixed names,
        /// so they change whatever this switcher's ShortcutPrefix is.
        /// </summary>
        private void BlinkFTBShift(bool Pulse)
        {
            Task.Delay(333).ContinueWith(t =>
            {
                var PulseState = Pulse;
                shortCuts.SetState("gemini_shift_blink", PulseState);
                shortCuts.SetState(this.ShortcutPrefix + "_shift_blink", PulseState);
                shortCuts.SetState("main_shift_blink", PulseState);
                shortCuts.SetState(this.ShortcutPrefix + "_ftb_blink", PulseState);
            });
        }
        #endregion EVENTS, ACTIONS, METHODS, of No UI Use

        #region OnFrameBufferChanged
        /// <summary>
        /// OnFrameBufferChanged
        /// </summary>
        private void OnFrmBfrChanged(FrmBfrChangedEventArgs e)
        {
            // The null test avoids a NullReferenceException when nobody has subscribed. The event
            // is raised with a null sender.
            if (FrmBfrChanged != null)
                FrmBfrChanged(null, e);
        }
        #endregion OnFrameBufferChanged

        /// <summary>
        /// Builds a switcher_ui_effects document with one switcher element per non-null view model
        /// and sends it to the page dictionary. For each model, the first state element from
        /// GetDSKsSavedState becomes the background effect_bin plus the comp_bins list. Each later
        /// element becomes a dsk element (main switcher) or a key element wrapping its own
        /// effect_bin. Nothing is built until all switcher presets have loaded.
        /// </summary>
        internal void UpdateEffectBingPage()
        {
                if (!Switcher.bLoadedAllSwitcherPreset)
                   return;

            XElement xeSwitcherUIEffects = new XElement("switcher_ui_effects");

            List<SwitcherViewModel> _module = new List<SwitcherViewModel>();
            _module.AddRange(Switcher.ListOfTheSwitcherViewModels);
            // The PreViz model is appended last. It may be null, and the check below skips it.
            _module.Add(Switcher.PREVIZSwitcherVIewModel);

            foreach (var switModel in _module)
            {
                if (switModel != null)
                {
                    XElement xeDSKssStates = new XElement("dsks");

                    // Fills xeDSKssStates with one child per bin. The child order decides which
                    // one becomes the background bin below.
                    switModel.GetDSKsSavedState(xeDSKssStates, SwitcherViewModel.GetDSKStateFrom.UpateWebPage);

                    XElement xeSwitUIEffects = new XElement("switcher",
                                                  new XAttribute("name", switModel.SwitcherName.ToString()));

                    (from x in xeDSKssStates.Elements()
                     select new { xe = x, Index = xeDSKssStates.Elements().ToList().IndexOf(x) }).ToList().ForEach(
                        bin =>
                        {
                            // Index comes from IndexOf over a list of the same XElement instances,
                            // so it is each child's position. Position 0 is treated as the
                            // background bin.
                            if (bin.Index == 0)
                            {
                                XElement xeBinParent = new XElement("effect_bin");
                                xeSwitUIEffects.Add(xeBinParent);
                                if (bin.xe.Name.LocalName.Equals("liveset"))
                                {
                                    // A live set contributes a single effect0 entry. A missing
                                    // effect_path attribute becomes an empty effect value instead
                                    // of throwing.
                                    xeBinParent.Add(new XElement("effect" + bin.Index.ToString(), new XAttribute("effect", bin.xe.Attribute("effect_path") == null ? string.Empty : bin.xe.Attribute("effect_path").Value))
                                      );
                                }
                                else if (bin.xe.Element("presets") != null && bin.xe.Element("presets").Elements("preset").Count() > 0)
                                {
                                    (from x in bin.xe.Element("presets").Elements("preset")
                                     select new { preset = x, Index = bin.xe.Element("presets").Elements("preset").ToList().IndexOf(x) }).ToList().ForEach(
                                         Bin =>
                                         {
                                             // Each preset becomes effectN in document order. A
                                             // path ending exactly in \Transitions\ names only the
                                             // folder, so it is reported as "Fade". Every preset
                                             // is assumed to carry a path attribute; a missing one
                                             // throws NullReferenceException.
                                             xeBinParent.Add(new XElement("effect" + Bin.Index.ToString(), new XAttribute("effect", Bin.preset.Attribute("path").Value.EndsWith(@"\Transitions\") ? "Fade" : Bin.preset.Attribute("path").Value)));


                                         });
                                }
                                // Comp bins are listed only once per switcher, under the
                                // background bin.
                                if (switModel.TheSwitcherPaneData.CompDataItems != null &&
                                    switModel.TheSwitcherPaneData.CompDataItems.Count > 0)
                                {
                                    XElement xeCompBin = null;

                                    xeSwitUIEffects.Add(xeCompBin = new XElement("comp_bins"));
                                    (from compbin in switModel.TheSwitcherPaneData.CompDataItems
                                     select compbin).ToList().ForEach(compbin =>
                                     {
                                         // The action attribute maps New, Updated and Deleted to
                                         // lowercase words. Any other status gives an empty
                                         // string.
                                         xeCompBin.Add(new XElement("compbin",

                                                             new XAttribute("name", compbin.Alias),
                                                             new XAttribute("thumbnail", compbin.ThumbnailFile),
                                                             new XAttribute("action", compbin.Status == CompDataItem.CompItemStatus.New ? "new" :
                                                                                      compbin.Status == CompDataItem.CompItemStatus.Updated ? "updated" :
                                                                                      compbin.Status == CompDataItem.CompItemStatus.Deleted ? "deleted" : string.Empty)
                                                             ));
                                         // Resets each item after it is reported, so a status
                                         // change shows up in one page build only. Example: an
                                         // item marked New by InitCompDataItems is sent as "new"
                                         // once and as "" afterwards. This also changes items of
                                         // the other switchers in the list.
                                         compbin.Status = CompDataItem.CompItemStatus.Nada;
                                     });

                                }
                            }

                            else
                            {
                                XElement xeBinParent = new XElement("effect_bin");
                                // The wrapper element name depends on IsMain of the switcher being
                                // described, not of the one running this method.
                                xeSwitUIEffects.Add(new XElement(switModel.IsMain ? "dsk" : "key", xeBinParent));

                                if (bin.xe.Element("presets") != null && bin.xe.Element("presets").Elements("preset").Count() > 0)
                                {
                                    (from x in bin.xe.Element("presets").Elements("preset")
                                     select new { preset = x, Index = bin.xe.Element("presets").Elements("preset").ToList().IndexOf(x) }).ToList().ForEach(
                                         Bin =>
                                         {
                                             // Same effectN mapping as the background bin, except
                                             // a bare \Overlays\ folder path is reported as
                                             // "Fade".
                                             xeBinParent.Add(new XElement("effect" + Bin.Index.ToString(), new XAttribute("effect", Bin.preset.Attribute("path").Value.EndsWith(@"\Overlays\") ? "Fade" : Bin.preset.Attribute("path").Value)));


                                         });
                                }

                            }
                        });
                    xeSwitcherUIEffects.Add(xeSwitUIEffects);
                }
            }

            if (Switcher.bLoadedAllSwitcherPreset)
            {
                // The XML is turned into a string inside the task. The element is not touched
                // again in this method, so the page gets the finished tree. The task is not
                // awaited.
                Task.Run(() =>
                {
                    Switcher.pgDic.UpdatePage("switcher_ui_effects", xeSwitcherUIEffects.ToString());
                }).ConfigureAwait(false);
            }
            else
            {
                Switcher.pgDic.UpdatePage("switcher_ui_effects", xeSwitcherUIEffects.ToString());
            }

        }

        /// <summary>
        /// Makes sure a preset file exists, then saves the session as a new preset with the given
        /// input-name option.
        /// </summary>
        public void CreatePresetFileAndSerialize(SwitcherViewModel.IsNewPreset newPreset, SimulatedInputData.SaveSourceAsInputName SaveAsInputName = SimulatedInputData.SaveSourceAsInputName.No)
        {
            // Directory.Exists tests whether a directory has the file's path, so an existing
            // preset file still passes. File.Create then truncates that file to zero length before
            // SaveSession runs.
            if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(TheSwitcherPaneData.PresetFileName) && !Directory.Exists(TheSwitcherPaneData.PresetFileName))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(TheSwitcherPaneData.PresetFileName));
                // The using block only disposes the stream that File.Create returns, leaving an
                // empty file.
                using (File.Create(TheSwitcherPaneData.PresetFileName))
                {
                }
            }
            SaveSession(SwitcherViewModel.IsNewPreset.Yes, SaveAsInputName, null);
        }

        private void SetPresetFileName(int iPreset, string Name)
        {
            // Builds <session dir>presets\<Name>\Preset<iPreset>.preset. Example: iPreset 3 and
            // Name "A" give ...presets\A\Preset3.preset. GetDirectory is joined by plain
            // concatenation, so its result must end with a separator. PresetFileName must not be
            // null, or Equals throws.
            string presetFileName = SessionHandler.GetSessionHandler().GetDirectory() + @"presets\" + Name + @"\Preset" + iPreset.ToString() + ".preset";
            if (!TheSwitcherPaneData.PresetFileName.Equals(presetFileName))
            {
                TheSwitcherPaneData.PresetFileName = presetFileName;
            }
        }

        #region DeferSaveToPreset & DeferSaveToPresetAction
                /// <summary>
                /// Schedules a save 100 ms later, but only after all presets have loaded and while
                /// no PreViz preparation, send or take is running. This keeps loading and transfers
                /// from writing a half-built state back to the preset.
                /// </summary>
                internal void DeferSaveToPreset()
                {
                        if (Switcher.bLoadedAllSwitcherPreset && !IsPreparingToSendPreViz && !IsSendingToPreViz && !IsTakingFromPreViz)
                        {
                                DeferSaveToPresetAction(100);
                        }
                }

                private void DeferSaveToPresetAction(double time)
                {
                        _deferSaveToPresetAction.Defer(TimeSpan.FromMilliseconds(time));
                }
        #endregion DeferSaveToPreset & DeferSaveToPresetAction

        #region CompMemPresets
            /// <summary>
            /// Writes the current state into the memory preset's files, then saves it into the
            /// matching comp bin item. memPreset.Index is used as a list position into
            /// CompDataItems; the item at position k has Index k+1 (see InitCompDataItems). Indexes
            /// past the end skip the item save.
            /// </summary>
            private void OnCompMemPresetSave(object sender, MemPresetEventArgs e)
            {
                MemPreset memPreset = e.MemPreset;

                SaveToCompMemPreset(memPreset);

                if (memPreset.Index < TheSwitcherPaneData.CompDataItems.Count)
                {

                    CompDataItem cdi = TheSwitcherPaneData.CompDataItems[memPreset.Index];
                    if (cdi != null)
                    {
                        SaveToCompBinItem(cdi);

                    }
                }


            }
            /// <summary>
            /// Serializes the current state with input names turned off and writes it as the whole
            /// XML file. A failure only posts a notification. The thumbnail and the save_comp
            /// notice, carrying the switcher prefix and slot index, still go out either way.
            /// </summary>
            private void SaveToCompMemPreset(MemPreset memPreset)
            {
                string filename = memPreset.SavedXmlFilename;
                string Index = memPreset.Index.ToString();
                XElement xePreset = SaveCurrentStateToPreset(SimulatedInputData.SaveSourceAsInputName.No
                                                            );

                try
                {
                    // When the folder exists, the old file is deleted before saving; File.Delete
                    // does not throw if the file is absent. Otherwise the folder is created so
                    // Save can write.
                    if (Directory.Exists(Path.GetDirectoryName(filename)))
                    {
                        File.Delete(filename);
                    }
                    else
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(filename));
                    }

                    XDocument xdoc = new XDocument(xePreset);

                    xdoc.Save(filename);
                }
                catch
                {
                    NotificationSystem.Instance.AddMessage("MemPreset failed to save to: " + filename);
                }

                CreateMemPresetThumbnail(memPreset);

                var dict = new Dictionary<string, string>();
                dict.Add("switcher", this.ShortcutPrefix);
                dict.Add("index", Index);

                shortCuts.ReferCommandToStateListeners("save_comp", dict);

            }

            /// <summary>
            /// Loads a memory preset into the composition only when its XML file exists and is
            /// non-empty, then sends load_comp with the switcher prefix and slot index. A missing
            /// or empty file instead saves the current state into that slot, so pressing an empty
            /// slot stores what is on air.
            /// </summary>
            private void OnCompMemPresetLoad(object sender, MemPresetEventArgs e)
            {
                MemPreset memPreset = e.MemPreset;
                string filename = memPreset.SavedXmlFilename;
                string Index = memPreset.Index.ToString();
                if (memPreset != null && File.Exists(filename) && new System.IO.FileInfo(filename).Length != 0)
                {
                    {

                        Composition.LetTheGamesBegin(filename);

                        var dict = new Dictionary<string, string>();
                        dict.Add("switcher", this.ShortcutPrefix);
                        dict.Add("index", Index);

                        shortCuts.ReferCommandToStateListeners("load_comp", dict);
                    }

                }
                else
                {   // No preset, create one
                    OnCompMemPresetSave(null, e);
                }
            }


            private void OnCompMemPresetDefault(object sender, MemPresetEventArgs e)
            {
                MemPreset memPreset = e.MemPreset;
            }

            /// <summary>
            /// Reacts to changes raised by a MemPreset sender. Clearing deletes the slot's files
            /// and clears the comp bin item at the same list position. An alias change copies
            /// DisplayName to that item's Alias, and the item's Alias handler in InitCompDataItems
            /// then writes that same text back to DisplayName.
            /// </summary>
            private void MemCompPresetChanged(object sender, MemPresetChangedEventArgs e)
            {
                if (e.MemPresetChangeType == MemPresetChangeType.MemPresetCleared)
                {

                    MemPreset memPreset = sender as MemPreset;
                    if (memPreset != null)
                    {
                        DeleteCompMemPreset(memPreset);

                        if (memPreset.Index < TheSwitcherPaneData.CompDataItems.Count)
                        {
                            CompDataItem cdi = TheSwitcherPaneData.CompDataItems[memPreset.Index];
                            if(cdi!=null)
                                cdi.Clear();
                        }

                    }
                }
                else if (e.MemPresetChangeType == MemPresetChangeType.MemPresetAliasChanged)
                {
                    MemPreset memPreset = sender as MemPreset;
                    if ((memPreset != null) && (memPreset.Index < TheSwitcherPaneData.CompDataItems.Count))
                    {
                        CompDataItem cdi = TheSwitcherPaneData.CompDataItems[memPreset.Index];
                        if (cdi != null)
                            cdi.Alias = memPreset.DisplayName ;
                    }

                }
            }

            private void DeleteCompMemPreset(MemPreset MemoryPreset)
            {
                // Builds <session dir>presets\<SwitcherName>_compisotab\Preset<Index> without an
                // extension. Example: switcher S and Index 2 give ...presets\S_compisotab\Preset2,
                // so Preset2.xml and Preset2.jpg are removed.
                string directory = Path.Combine(SessionHandler.GetSessionHandler().GetDirectory() + @"presets\" + SwitcherName.ToString() + @"_compisotab", "Preset" + MemoryPreset.Index);
                
                // Path.GetDirectoryName yields the _compisotab folder, so nothing is deleted when
                // that folder does not exist.
                if (!string.IsNullOrEmpty(directory) && Directory.Exists(Path.GetDirectoryName(directory)))
                {
                    string xmlFilename = directory + ".xml";
                    string imageFilename = directory + ".jpg";
                    if (File.Exists(xmlFilename))
                        File.Delete(xmlFilename);
                    if (File.Exists(imageFilename))
                        File.Delete(imageFilename);
                }

            }
        /// <summary>
        /// Snapshots the main output (input -1) for the main switcher, or this switcher's simulated
        /// input as a comp iso otherwise. The image goes to the preset's thumbnail file, scaled to
        /// fit within 480 pixels. When the snapshot finishes, the callback refreshes the preset's
        /// thumbnail through InvokeIfNecessary.
        /// </summary>
        internal void CreateMemPresetThumbnail(MemPreset memPreset)
        {
            TeeManager.SingletonInstance.TakeSnapshot(this.IsMain ? VideoSourceType.VideoSourceType_Main : VideoSourceType.CompIso,
                                                  this.IsMain ? -1 : this.TheSwitcherPaneData.iSimulatedInputNumber,
                                                  memPreset.SavedThumbFilename,
                                                  null,
                                                  480,
                                                  true,  // Scale to fit
                                                  true,  // Treat width and height as maxima if Scale To Fit true
                                                  (filename, parms1, parms2, userData) =>
                                                  {
                                                      NetUtilities.InvokeIfNecessary(() =>
                                                      {
                                                          memPreset.RefreshThumbnail();
                                                      });
                                                  }
                                                );
        }
        #endregion CompMemPresets
        #region CompBins

        /// <summary>
        /// Both the comp bin items and the memory presets come from svmTarget. Each item with
        /// 1-based Index k overwrites the files of memory preset k-1, so Index 1 fills
        /// MemPresets[0]. A file missing on the item side deletes the matching target file, so each
        /// slot ends up mirroring its bin.
        /// </summary>
        internal void CopyCompBinItemsToCompMemPresets(SwitcherViewModel svmTarget)
        {
            foreach (CompDataItem SourceCompDataItem in svmTarget.TheSwitcherPaneData.CompDataItems)
            {
                if (SourceCompDataItem != null)
                {
                    int TargetIndex = SourceCompDataItem.Index - 1;
                    if (svmTarget.CompMemPresetModel != null && TargetIndex < svmTarget.CompMemPresetModel.MemPresets.Count)
                    {
                        MemPreset TargetMemPreset = svmTarget.CompMemPresetModel.MemPresets[TargetIndex];
                        if (TargetMemPreset != null)
                        {
                            // Errors are caught per item and written to debug output, so one
                            // failed copy does not stop the others.
                            try
                            {
                                if (!string.IsNullOrEmpty(SourceCompDataItem.SavedThumbFilename) && System.IO.File.Exists(SourceCompDataItem.SavedThumbFilename))
                                {
                                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(TargetMemPreset.SavedThumbFilename)))
                                    {
                                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(TargetMemPreset.SavedThumbFilename));
                                    }

                                    File.Copy(SourceCompDataItem.SavedThumbFilename, TargetMemPreset.SavedThumbFilename, true);
                                }
                                else
                                {
                                    if (System.IO.File.Exists(TargetMemPreset.SavedThumbFilename))
                                        System.IO.File.Delete(TargetMemPreset.SavedThumbFilename);
                                }

                                if (!string.IsNullOrEmpty(SourceCompDataItem.SavedXmlFilename) && System.IO.File.Exists(SourceCompDataItem.SavedXmlFilename))
                                {
                                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(TargetMemPreset.SavedXmlFilename)))
                                    {
                                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(TargetMemPreset.SavedXmlFilename));
                                    }
                                    File.Copy(SourceCompDataItem.SavedXmlFilename, TargetMemPreset.SavedXmlFilename, true);


                                }
                                else
                                {
                                    if (System.IO.File.Exists(TargetMemPreset.SavedXmlFilename))
                                        System.IO.File.Delete(TargetMemPreset.SavedXmlFilename);
                                }
                                // Refreshes even after deletions, so an emptied slot also updates
                                // its thumbnail.
                                TargetMemPreset.RefreshThumbnail();
                            }
                            catch(Exception ex)
                            {
                                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ex.Message, "Copy.Comps.Error");
                            }
                            
                        }

                    }
                }

            }
        }
        #region InitCompDataItems
        /// <summary>
        /// On the first call, this creates iCompBinNumColumns * iCompBinNumRows items with Index
        /// 1..N; for example, 4 columns and 2 rows give 8 items, Index 1 to 8. It also hooks each
        /// item's change handler. On later calls it only re-syncs the existing items against their
        /// saved files.
        /// </summary>
        internal void InitCompDataItems()
        {
            if (this.TheSwitcherPaneData.CompDataItems == null)
            {

                if (this.TheSwitcherPaneData.CompSpeed == null)
                {
                    // The comp speed defaults to 1 when no value has been set.
                    this.TheSwitcherPaneData.CompSpeed = new Position_Value<double>(1);
                }

                string SwitcherNameStr = this.SwitcherName.ToString();

                this.TheSwitcherPaneData.CompDataItems = new ObservableCollection<CompDataItem>();
                (from c in Enumerable.Range(1, iCompBinNumColumns * iCompBinNumRows)
                 select c).ToList().ForEach
                        (compDataItemIndex =>
                        {
                            this.TheSwitcherPaneData.CompDataItems.Add(new CompDataItem(SwitcherNameStr)
                            {
                                Index = compDataItemIndex,
                                HasClear = false,
                                HasConfigure = false,
                                AnimateSelection = false

                            });

                            // An item counts as populated only when both its thumbnail and XML
                            // files exist and are non-empty.
                            if (File.Exists(this.TheSwitcherPaneData.CompDataItems.Last().SavedThumbFilename) && new System.IO.FileInfo(this.TheSwitcherPaneData.CompDataItems.Last().SavedThumbFilename).Length != 0
                            &&
                                File.Exists(this.TheSwitcherPaneData.CompDataItems.Last().SavedXmlFilename) && new System.IO.FileInfo(this.TheSwitcherPaneData.CompDataItems.Last().SavedXmlFilename).Length != 0)
                            {
                                // Marking the item New makes the next UpdateEffectBingPage report
                                // it as "new".
                                this.TheSwitcherPaneData.CompDataItems.Last().Status = CompDataItem.CompItemStatus.New;
                                this.TheSwitcherPaneData.CompDataItems.Last().ThumbnailFile = this.TheSwitcherPaneData.CompDataItems.Last().SavedThumbFilename;

                                this.TheSwitcherPaneData.CompDataItems.Last().Filename = this.TheSwitcherPaneData.CompDataItems.Last().SavedXmlFilename;
                            }
                            this.TheSwitcherPaneData.CompDataItems.Last().PropertyChanged += (s, e) =>
                            {
                                // Changes are ignored until all presets have loaded and while a
                                // preset paste is in progress.
                                if (Switcher.bLoadedAllSwitcherPreset && !this.TheSwitcherPaneData.IsPresetPasting)
                                {
                                    CompDataItem cdi = (CompDataItem)s;
                                    // An Update request is forwarded only when a composition
                                    // exists; otherwise it is dropped.
                                    if (e.PropertyName.Equals("Update") && this.TheSwitcherPaneData.Composition != null)
                                    {
                                        this.TheSwitcherPaneData.Composition.OnCompBinItemUpdateRequestChanged(new CompBinItemUpdateRequestEventArgs(cdi));

                                    }
                                    else if (e.PropertyName.Equals("Alias"))
                                    {
                                        if( Switcher.bLoadedAllSwitcherPreset)
                                        {
                                            // Keeps the paired memory preset's name in step with
                                            // the item. cdi.Index - 1 converts the 1-based item
                                            // index to the list position.
                                            if (_CompMemPresetModel != null && (cdi.Index - 1) < _CompMemPresetModel.MemPresets.Count)
                                            {
                                                MemPreset memPreset = _CompMemPresetModel.MemPresets[cdi.Index - 1];
                                                if (memPreset != null)
                                                    memPreset.DisplayName = cdi.Alias;
                                            }
                                        }
                                        DeferSaveToPreset();
                                        // The page rebuild is deferred 250 ms, while the preset
                                        // save is deferred 100 ms.
                                        _deferUpdatingFXBingPage.Defer(TimeSpan.FromMilliseconds(250));

                                    }
                                    else if (e.PropertyName.Equals("Clear"))
                                    {
                                        // Skipped during loading and PreViz transfers. The macro
                                        // receives the 1-based Index, but listeners and MemPresets
                                        // use the 0-based index. Example: cdi.Index 3 sends 3 to
                                        // the macro, "2" to clear_comp, and deletes the files of
                                        // MemPresets[2].
                                        if (!TheSwitcherPaneData.IsLoadingPreset && !IsTakingFromPreViz && !IsSendingToPreViz && !IsPreparingToSendPreViz)
                                        {
                                            var sc = new ShortcutEventArgs();
                                            sc.ShortcutName = ShortcutPrefix + "_delete_compbin";
                                            sc.Value = cdi.Index;
                                            shortCuts.SendShortcutToMacro(ShortcutPrefix + "_delete_compbin", sc);
                                            var index = cdi.Index - 1;
                                            var dict = new Dictionary<string, string>();
                                            dict.Add("switcher", this.ShortcutPrefix);
                                            dict.Add("index", index.ToString());

                                            shortCuts.ReferCommandToStateListeners("clear_comp", dict);

                                            if (_CompMemPresetModel != null && index < _CompMemPresetModel.MemPresets.Count)
                                            {
                                                MemPreset memPreset = _CompMemPresetModel.MemPresets[index];
                                                if (memPreset != null)
                                                    DeleteCompMemPreset(memPreset);
                                            }

                                        }
                                        if (!TheSwitcherPaneData.IsLoadingPreset && !IsSendingToPreViz && !IsTakingFromPreViz && !IsPreparingToSendPreViz)
                                        {
                                            DeferSaveToPreset();
                                        }

                                        // Unlike the Alias case, the page is rebuilt at once
                                        // rather than deferred.
                                        UpdateEffectBingPage();
                                    }
                                }
                            };

                        });
            }
            else
            {
                (from cdi in this.TheSwitcherPaneData.CompDataItems select cdi).ToList().ForEach
                    (cdi =>
                        {
                            // Items missing either file, or having an empty one, are cleared. The
                            // others point their thumbnail and filename at their saved files.
                            if (File.Exists(cdi.SavedThumbFilename) && new System.IO.FileInfo(cdi.SavedThumbFilename).Length != 0
                                &&
                                File.Exists(cdi.SavedXmlFilename) && new System.IO.FileInfo(cdi.SavedXmlFilename).Length != 0)
                            {
                                cdi.ThumbnailFile = cdi.SavedThumbFilename;
                                cdi.Filename = cdi.SavedXmlFilename;
                            }
                            else
                                cdi.Clear();
                        });
            }
        }

        /// <summary>
        /// Clears every comp bin item. CompDataItems must already exist, so InitCompDataItems has
        /// to run first, or this throws.
        /// </summary>
        internal void ClearTheCompBins()
        {
            (from cdi in this.TheSwitcherPaneData.CompDataItems select cdi).ToList().ForEach
                   (cdi =>
                   {
                       cdi.Clear(); 
                   });
        } 
        #endregion InitCompDataItems
        #endregion CompBins
   }


}
