using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Diagnostics;
using System.Windows.Documents;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Switcher.Interfaces;
using FrameWork.Win32Utilities;
using Components.UI.Services.Interfaces;
using Components.UI.VideoControls;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Entities;
using Components.UI.Controls;
using Components.UI.VideoControls.PresetDock;
using Components.UI.Shortcuts;
using Framework.UI.Video.Switcher;
using Framework.UI.Global;
using Components.UI.VideoControls.Interfaces;
using Components.UI.LiveSetControls.Interfaces;
using Framework.UI.Keyer.Recording;
using Framework.UI.Video.Switcher.SwitcherBin;
using WindowsInput;
using FrameWork.Logger;
using Utilities.LiveSet.Compiler.ViewModels;
using Framework.UI.Keyer;
using Utilities.LiveSet.Compiler.Engine;
using Utilities.LiveSet.Compiler.Interfaces;
using Framework.UI.MVVM;
using Components.UI.Sideboard;
using Components.UI.FileBrowsers;
using Framework.UI.ComponentInterfaces.ME;
using Framework.UI.Video;
using Framework.Debug.Network;
using FrameWork.Debug.CLR.x64;
using Components.UI.VideoControls.VirtualInput;
using Components.UI.VideoControls.VirtualInput.AutoSwitch;
using Framework.UI.Video.Switcher.LiveSet;
using Framework.UI.Video.Switcher.LiveSet.ViewModel;
using Components.UI.Switcher;

namespace Components.UI.Switcher
{
    /// <seealso cref="Components.UI.Services.Interfaces.Entities.ISwitcherViewModel" />
    public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane
    {
        #region CompBin methods

        /// <summary>
        /// Restores the bin aliases and the comp speed from a preset's extra_data element. A null
        /// element, or one without extra_data, changes nothing. The attributes read here are the
        /// ones BuildAndGetCurrentPresetState writes.
        /// </summary>
        internal void LoadExtraData4CompBinAliases(XElement xeDeserialize)
        {
            if (xeDeserialize != null && xeDeserialize.Element(@"extra_data") != null)
            {
                if (xeDeserialize.Element(@"extra_data").Attribute(@"CompBinAliases") != null)
                {
                    var CompBinAliases = xeDeserialize.Element(@"extra_data").Attribute(@"CompBinAliases").Value;
                    // Aliases are piped in bin order, so "Intro||Outro" gives bin 0 "Intro", bin 1
                    // an empty alias and bin 2 "Outro". A value with no pipe at all is skipped
                    // entirely, and parts beyond the bin count are ignored.
                    if (CompBinAliases.Contains('|'))
                    {
                        CompBinAliases.Split('|').Select((x, i) => new { Index = i, Value = x }).ToList().ForEach((compBinName) =>
                        {
                            // Only an alias that differs is written, so an unchanged bin triggers
                            // no update.
                            if (TheSwitcherPaneData.CompDataItems != null && compBinName.Index < TheSwitcherPaneData.CompDataItems.Count
                                && TheSwitcherPaneData.CompDataItems[compBinName.Index].Alias != compBinName.Value)
                            {
                                // Manages the composition bins of a switcher pane and the XML
                                // preset state that they hold. Shortcut handlers turn 1-based bin
                                // numbers into 0-based indexes and call SelectCompBinItem,
                                // SaveToCompBinItem or Clear, and most of them act only once
                                // Switcher.bLoadedAllSwitcherPreset is set. Saving a bin takes a
                                // thumbnail snapshot and stores the XML that
                                // BuildAndGetCurrentPresetState builds through
                                // SaveCurrentStateToPreset. The extra_data of that XML carries the
                                // bin aliases and the speed, which LoadExtraData4CompBinAliases
                                // reads back. ExportCompBinItems and ImportCompBinItems copy each
                                // bin's thumbnail and XML pair to and from a per-memory-preset
                                // "PresetN" folder. SaveSession and RetrieveSessionXml keep the
                                // current preset, or a freshly built default one, in the session
                                // handler under the switcher's name.
                                TheSwitcherPaneData.CompDataItems[compBinName.Index].Alias = compBinName.Value;
                                // The memory preset with the same index shows the alias as its
                                // display name. This happens only after all switcher presets have
                                // loaded, and only when that preset exists.
                                if (Switcher.bLoadedAllSwitcherPreset && _CompMemPresetModel != null && compBinName.Index < _CompMemPresetModel.MemPresets.Count)
                                {
                                    var memPreset = _CompMemPresetModel.MemPresets[compBinName.Index];
                                    if (memPreset != null)
                                    {
                                        memPreset.DisplayName = compBinName.Value;
                                    }
                                }
                            }
                        });
                    }
                }
                if (xeDeserialize.Element(@"extra_data").Attribute(@"CompBinSpeed") != null)
                {
                    double speed = 0;
                    // Parsing uses the invariant culture with thousands separators allowed, so
                    // "1.5" gives 1.5 and "1,000" gives 1000. Any text that fails to parse resets
                    // the speed to 1 rather than keeping the old value.
                    if (double.TryParse(xeDeserialize.Element(@"extra_data").Attribute(@"CompBinSpeed").Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out speed))
                    {
                        TheSwitcherPaneData.CompSpeed.Value = speed;
                    }
                    else
                    {
                        TheSwitcherPaneData.CompSpeed.Value = 1;
                    }
                }
            }
        }

        #region Shortcut methods

        /// <summary>
        /// Shortcut values are 1-based bin numbers, so a value of 1 selects bin 0. The boxed value
        /// must be an int, or the cast throws.
        /// </summary>
        private void OnShortCutLoadCompBin(object sender, ShortcutEventArgs e)
        {
            if (e.Value != null)
            {
                int CompBinIndex = ((int)e.Value) - 1;
                SelectCompBinItem(CompBinIndex);
            }
        }

        /// <summary>
        /// Stores the current state both into the numbered bin and into the memory preset at the
        /// same index.
        /// </summary>
        private void OnShortCutSaveToCompBin(object sender, ShortcutEventArgs e)
        {
            if (e.Value != null)
            {
                int CompBinIndex = ((int)e.Value) - 1;
                if (Switcher.bLoadedAllSwitcherPreset && CompBinIndex >= 0 && CompBinIndex < TheSwitcherPaneData.CompDataItems.Count)
                {
                    // workaround for showing all transitions as if fully transitioned first
                    Task.Delay(333).ContinueWith((_) =>
                    {
                        // The save runs on the UI dispatcher because the delay continuation runs
                        // off the UI thread. Bounds are checked again because the bin list can
                        // change during the delay.
                        return Application.Current.Dispatcher.Invoke(new Action<int>((int compBinIndex) =>
                        {
                            if (compBinIndex < TheSwitcherPaneData.CompDataItems.Count)
                            {
                                var cdi = TheSwitcherPaneData.CompDataItems[compBinIndex];
                                if (cdi != null)
                                {
                                    SaveToCompBinItem(cdi);
                                }
                            }

                            if (_CompMemPresetModel != null && compBinIndex < _CompMemPresetModel.MemPresets.Count)
                            {
                                MemPreset memPrsetItem = _CompMemPresetModel.MemPresets[compBinIndex];
                                if (memPrsetItem != null)
                                {
                                    SaveToCompMemPreset(memPrsetItem);
                                }
                            }

                        }), CompBinIndex);
                    });
                }
            }
        }

        /// <summary>
        /// Clears the numbered bin in memory. The same 1-based numbering and loaded-preset check as
        /// in the other bin shortcuts apply.
        /// </summary>
        private void OnShortCutDeleteCompBin(object sender, ShortcutEventArgs e)
        {
            if (e.Value != null)
            {
                int CompBinIndex = ((int)e.Value) - 1;
                if (Switcher.bLoadedAllSwitcherPreset && CompBinIndex >= 0 && CompBinIndex < TheSwitcherPaneData.CompDataItems.Count)
                {
                    var cdi = TheSwitcherPaneData.CompDataItems[CompBinIndex];
                    if (cdi != null)
                    {
                        cdi.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Needs both an "index" value (a 1-based int) and an "alias" value (a string); if either
        /// is missing, nothing happens. Unlike LoadExtraData4CompBinAliases, only the bin alias
        /// changes here, not the memory preset display name.
        /// </summary>
        private void OnShortCutRenameCompBin(object sender, ShortcutEventArgs e)
        {
            if (e.GetValue("index") == null || e.GetValue("alias") == null)
            {
                return;
            }
            int CompBinIndex = ((int)e.GetValue("index")) - 1;
            string newName = ((string)e.GetValue("alias"));
            if (Switcher.bLoadedAllSwitcherPreset && CompBinIndex >= 0 && CompBinIndex < TheSwitcherPaneData.CompDataItems.Count)
            {
                if (CompBinIndex < TheSwitcherPaneData.CompDataItems.Count)
                {
                    var cdi = TheSwitcherPaneData.CompDataItems[CompBinIndex];
                    if (cdi != null)
                    {
                        cdi.Alias = newName;
                    }
                }
            }
        }

        /// <summary>
        /// Opening and closing the bin view are handed to the composition object; the shortcut
        /// value is not used.
        /// </summary>
        private void OnShortCutOpenCompBin(object sender, ShortcutEventArgs e)
        {
            Composition.OnOpenCompBinChanged();
        }

        private void OnShortCutCloseCompBin(object sender, ShortcutEventArgs e)
        {
            Composition.OnCloseCompBinChanged();
        }

        #endregion Shortcut methods

        /// <summary>
        /// Selecting a bin either plays it or fills it. A bin with a saved, non-empty XML file is
        /// loaded into the composition, and a "load_comp" notice with the 0-based index goes to the
        /// state listeners. A missing or empty file instead saves the current state into the bin
        /// and into its matching memory preset.
        /// </summary>
        internal void SelectCompBinItem(int CompBinIndex)
        {
            if (Switcher.bLoadedAllSwitcherPreset && CompBinIndex >= 0 && CompBinIndex < TheSwitcherPaneData.CompDataItems.Count)
            {
                var cdi = TheSwitcherPaneData.CompDataItems[CompBinIndex];
                if (cdi != null)
                {
                    if (File.Exists(cdi.SavedXmlFilename) && (new FileInfo(cdi.SavedXmlFilename)).Length > 0)
                    {
                        Composition.LetTheGamesBegin(cdi.SavedXmlFilename);

                        shortCuts.ReferCommandToStateListeners(@"load_comp", new Dictionary<string, string>() {
                            { @"switcher", ShortcutPrefix },
                            { @"index", CompBinIndex.ToString() }
                        });
                    }
                    else
                    {
                        SaveToCompBinItem(cdi);
                        if (_CompMemPresetModel != null && CompBinIndex < _CompMemPresetModel.MemPresets.Count)
                        {
                            var memPrsetItem = _CompMemPresetModel.MemPresets[CompBinIndex];
                            if (memPrsetItem != null)
                            {
                                SaveToCompMemPreset(memPrsetItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// IsSaving stops a second save of the same bin while its snapshot is pending. The snapshot
        /// callback sets the new thumbnail and clears the flag, while the XML save below runs
        /// straight away without waiting for it.
        /// </summary>
        internal void SaveToCompBinItem(CompDataItem cdi)
        {
            if (cdi != null && !cdi.IsSaving)
            {
                cdi.IsSaving = true;
                // For the main switcher the snapshot source is the main output, with input -1.
                // Otherwise it is this pane's simulated input, using the EFM type when
                // bIs460AndAbove is set and the ME type when it is not.
                VideoControls.TeeManager.SingletonInstance.TakeSnapshot(IsMain ? Framework.UI.Video.Switcher.Thumbnail.Thumbnail.VideoSourceType.MP : (TheSwitcherPaneData.bIs460AndAbove ? Framework.UI.Video.Switcher.Thumbnail.Thumbnail.VideoSourceType.EFM : Framework.UI.Video.Switcher.Thumbnail.Thumbnail.VideoSourceType.ME),
                    IsMain ? -1 : TheSwitcherPaneData.iSimulatedInputNumber, cdi.SavedThumbFilename, null, 480, true, true,
                    (filename, inputID, layerMappingReference, lockByThisVm) =>
                    {
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format(@"(delay 1s) To take snapshot @ {0}", filename), @"SVM.cs CallBack");
                        cdi.ThumbnailFile = filename;
                        cdi.IsSaving = false;
                    }, null);

                // The state is built with UpdateCompDataItemsInfo set to false, so bin info is not
                // rebuilt into the XML stored in the bin.
                var thePresetXml = SaveCurrentStateToPreset(SimulatedInputData.SaveSourceAsInputName.No, false);
                cdi.SaveXmlToPreset(thePresetXml);

                cdi.AnimateSelection = true;

                OnForcePresetSaveChanged();

                _compositions.ResetStatus();

                // cdi.Index is 1-based, so the broadcast index is 0-based. This matches the index
                // that SelectCompBinItem sends for "load_comp".
                shortCuts.ReferCommandToStateListeners(@"save_comp", new Dictionary<string, string>() {
                            { @"switcher", ShortcutPrefix },
                            { @"index", (cdi.Index - 1).ToString() }
                        });
            }
        }

        /// <summary>
        /// Exports this switcher's bins onto itself, which copies each bin's current files into the
        /// PresetN folder for the given memory preset.
        /// </summary>
        internal void SaveCompBinItemsForMemPreset(int MemPresetIndex)
        {
            ExportCompBinItems(this, this, MemPresetIndex);
        }

        /// <summary>
        /// Copies each source bin's XML and thumbnail into the target bin at the same position.
        /// With MemPresetIndex -1 the target's own saved paths are used. With 0 to 8 the files go
        /// into a "PresetN" folder beside the target's saved thumbnail, so index 2 and
        /// "bins\comp1.jpg" give "bins\Preset2\comp1.jpg".
        /// </summary>
        internal void ExportCompBinItems(SwitcherViewModel svmTarget, SwitcherViewModel svmSource, int MemPresetIndex = -1)
        {

            #region Validate svmTarget as the object to save transition thumbnails to

            if (svmTarget == null)
            {
                return;
            }

            #endregion Validate svmTarget as the object to save transition thumbnails to

            // The builders are reused for every bin and are emptied at the top of each pass of the
            // loop.
            StringBuilder SourceTransThmbfileName = new StringBuilder();
            StringBuilder TargetSavedThumbFilename = new StringBuilder();
            StringBuilder TargetSavedXmlFilename = new StringBuilder();

            StringBuilder TargetDirectory = new StringBuilder();


            foreach (var compBinItem in svmSource.TheSwitcherPaneData.CompDataItems)
            {
                SourceTransThmbfileName.Length = 0;
                TargetSavedThumbFilename.Length = 0;
                TargetSavedXmlFilename.Length = 0;

                // Bin Index is 1-based, so source bin 1 maps to target slot 0.
                var compBinToSaveItem = svmTarget.TheSwitcherPaneData.CompDataItems[compBinItem.Index - 1];
                if (compBinToSaveItem != null)
                {
                    if (MemPresetIndex == -1)
                    {
                        TargetSavedThumbFilename.Append(compBinToSaveItem.SavedThumbFilename);
                        TargetSavedXmlFilename.Append(compBinToSaveItem.SavedXmlFilename);
                    }
                    else
                    {
                        #region Validate MemPresetIndex which is limited [0-8] (9 presets)

                        // The index is constant for the call, so an index outside 0 to 8 stops the
                        // loop on the first bin and nothing is exported.
                        if (MemPresetIndex < 0 || MemPresetIndex >= 9)
                        {
                            break;
                        }

                        #endregion Validate MemPresetIndex which is limited [0-8] (9 presets)

                        try
                        {
                            TargetDirectory.Length = 0;
                            // The folder is created when it is absent. If anything here throws,
                            // the error is only logged and the target paths stay empty for this
                            // bin.
                            TargetDirectory.Append(Path.Combine(Path.GetDirectoryName(compBinToSaveItem.SavedThumbFilename), @"Preset" + MemPresetIndex));
                            if (!Directory.Exists(TargetDirectory.ToString()))
                            {
                                Directory.CreateDirectory(TargetDirectory.ToString());
                            }

                            TargetSavedThumbFilename.Append(Path.Combine(TargetDirectory.ToString(), Path.GetFileName(compBinToSaveItem.SavedThumbFilename)));
                            TargetSavedXmlFilename.Append(Path.Combine(TargetDirectory.ToString(), Path.GetFileName(compBinToSaveItem.SavedXmlFilename)));

                        }
                        catch (Exception ex)
                        {
                            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ex.ToString(), @"SwitcherPaneViewModel.ExportCompBinItems1");
                        }
                    }

                    try
                    {
                        if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(compBinItem.Filename) && File.Exists(compBinItem.Filename))
                        {
                            // The source thumbnail is expected next to the source XML, with the
                            // same name and a .jpg extension.
                            SourceTransThmbfileName.Append(Path.ChangeExtension(compBinItem.Filename, @".jpg"));

                            // Files are copied only when both the source XML and its thumbnail
                            // exist. Copies overwrite, and a target whose saved path is empty or
                            // whitespace is skipped.
                            if (compBinToSaveItem != null && File.Exists(SourceTransThmbfileName.ToString()))
                            {
                                if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(compBinToSaveItem.SavedThumbFilename))
                                {
                                    File.Copy(SourceTransThmbfileName.ToString(), TargetSavedThumbFilename.ToString(), true);
                                }
                                if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(compBinToSaveItem.SavedXmlFilename))
                                {
                                    File.Copy(compBinItem.Filename, TargetSavedXmlFilename.ToString(), true);
                                }
                                // The exporting flag is set on this view model's pane data, not on
                                // the target's.
                                TheSwitcherPaneData.IsExportingPreset = true;
                            }
                        }
                        else
                        {
                            // A source bin with no file removes the target's files, so empty bins
                            // are mirrored as empty. A source that has XML but no thumbnail leaves
                            // the target untouched.
                            if (File.Exists(TargetSavedThumbFilename.ToString()))
                            {
                                File.Delete(TargetSavedThumbFilename.ToString());
                            }
                            if (File.Exists(TargetSavedXmlFilename.ToString()))
                            {
                                File.Delete(TargetSavedXmlFilename.ToString());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ex.ToString(), @"SwitcherPaneViewModel.ExportCompBinItems2");
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every bin from the PresetN folder of the given memory preset, clearing each bin
        /// first. A bin is refilled only when both its thumbnail and its XML exist there and are
        /// non-empty. In that case they are copied over the bin's saved files and the bin points at
        /// them with status New. Bins without a full pair stay empty.
        /// </summary>
        internal void ImportCompBinItems(int MemPresetIndex)
        {
            StringBuilder SourceSavedThumbFilename = new StringBuilder();
            StringBuilder SourceSavedXmlFilename = new StringBuilder();
            StringBuilder SourceDirectory = new StringBuilder();

            TheSwitcherPaneData.CompDataItems.ForEach((cdi) =>
            {
                cdi.Clear();

                SourceSavedThumbFilename.Length = 0;
                SourceSavedXmlFilename.Length = 0;
                SourceDirectory.Length = 0;

                SourceDirectory.Append(Path.Combine(Path.GetDirectoryName(cdi.SavedThumbFilename), @"Preset" + MemPresetIndex));
                SourceSavedThumbFilename.Append(Path.Combine(SourceDirectory.ToString(), Path.GetFileName(cdi.SavedThumbFilename)));
                SourceSavedXmlFilename.Append(Path.Combine(SourceDirectory.ToString(), Path.GetFileName(cdi.SavedXmlFilename)));

                if (File.Exists(SourceSavedThumbFilename.ToString()) && (new FileInfo(SourceSavedThumbFilename.ToString())).Length > 0
                    && File.Exists(SourceSavedXmlFilename.ToString()) && (new FileInfo(SourceSavedXmlFilename.ToString())).Length > 0)
                {
                    cdi.Status = CompDataItem.CompItemStatus.New;

                    File.Copy(SourceSavedThumbFilename.ToString(), cdi.SavedThumbFilename, true);
                    cdi.ThumbnailFile = cdi.SavedThumbFilename;

                    File.Copy(SourceSavedXmlFilename.ToString(), cdi.SavedXmlFilename, true);
                    cdi.Filename = cdi.SavedXmlFilename;
                }
            });
        }

        internal void LoadCompDataItems(List<string> ListOfCompDataItemThmbnls, List<string> ListOfCompDataItemNames)
        {
            InitCompDataItems();
        }

        /// <summary>
        /// Sets the comp speed.
        /// </summary>
        /// <param name="speed">The speed.</param>
        public void SetCompSpeed(double speed)
        {
            // Raises the "<SwitcherName>_comp_speed" shortcut with the new value instead of
            // writing CompSpeed here. An equal value raises nothing.
            if (TheSwitcherPaneData.CompSpeed.Value != speed)
            {
                shortCuts.TriggerShortcut(TheSwitcherPaneData.SwitcherName + @"_comp_speed", speed);
            }
        }

        private void OnShortcutCompSpeed(object sender, ShortcutEventArgs e)
        {
            // Only a boxed double is accepted, so an int value is ignored. The change notification
            // fires only when the speed actually differs.
            if (e.Value is double)
            {
                double speed = (double)e.Value;
                if (TheSwitcherPaneData.CompSpeed.Value != speed)
                {
                    TheSwitcherPaneData.CompSpeed.Value = speed;
                    OnCompSpeedChanged();
                }
            }
        }

        internal void CreateNewPreset(SimulatedInputData.SaveSourceAsInputName SaveAsInputName = SimulatedInputData.SaveSourceAsInputName.No)
        {
            CreatePresetFileAndSerialize(SwitcherViewModel.IsNewPreset.Yes, SaveAsInputName);
        }

        /// <summary>
        /// Called when [preset changed].
        /// </summary>
        public void OnPresetChanged()
        {
            // Ignored while an undo, a redo or an undo/redo save-all is in progress.
            if (!Undoing && !Redoing && !IsUndoRedoSavingAll)
            {
                // The flag stays set only while the state check and the undo notice run. While it
                // is set, BuildAndGetCurrentPresetState leaves out the alias, speed and delegate
                // attributes.
                _isPresetChanged = true;

                // An undo step is recorded when positioning data changed, when a live set is being
                // tracked, or when the switcher state differs.
                if (_positioningDataChanged || _isTrackingLiveSet || IsCurrentSwitcherStateChanged())
                {
                    #region Switcher State Change

                    OnUndoRedoChanged(new UndoRedoChangedEventArgs(UndoRedoChangedEventArgs.UndoRedoAction.RedoLimit));

                    #endregion Switcher State Change
                }

                _isPresetChanged = false;
            }
        }
        /// <summary>
        /// Clears the data-changed flags before building, then returns the built preset. Any
        /// exception is logged and null is returned, so callers must handle null.
        /// </summary>
        internal XElement SaveCurrentStateToPreset(SimulatedInputData.SaveSourceAsInputName SaveAsInputName = SimulatedInputData.SaveSourceAsInputName.No, bool UpdateCompDataItemsInfo = true)
        {
            XElement presetToSave = null;

            try
            {
                ResetDataChanged();

                presetToSave = BuildAndGetCurrentPresetState(SaveAsInputName, UpdateCompDataItemsInfo);
            }
            catch (Exception ex)
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ex.ToString(), @"SwitcherPaneViewModel.SavePreset");
            }
            return presetToSave;
        }

        /// <summary>
        /// Saves the session with source names, but only when StartedSaveOnVirtualIndex is not -1.
        /// </summary>
        internal void ExitingSoSaveCurrentState()
        {
            if (TheSwitcherPaneData.StartedSaveOnVirtualIndex != -1)
            {
                SaveSession(SwitcherViewModel.IsNewPreset.No, SimulatedInputData.SaveSourceAsInputName.Yes);
            }
        }

        /// <summary>
        /// Builds the preset XML from the DSK states; if GetDSKsSavedState adds no elements, or if
        /// TheSwitcherPaneData is null, the result is null. Child 0 of the dsks element is the
        /// background and child 1 is DSK 1. Children 2 to 4 become dsk2 to dsk4 only when present,
        /// so a two-child result gives no dsk2 to dsk4 elements.
        /// </summary>
        internal XElement BuildAndGetCurrentPresetState(SimulatedInputData.SaveSourceAsInputName SaveAsInputName = SimulatedInputData.SaveSourceAsInputName.No, bool UpateCompDataItemsInfo = true)
        {
            XElement currentPresetState = null;

            XElement dsks = new XElement(@"dsks");
            XElement Backgrd = null;
            GetDSKsSavedState(dsks, GetDSKStateFrom.Switcher);

            if (dsks.HasElements)
            {
                var presetXAtrribute = new XAttribute(@"preset_index", 1);
                XElement dsk1 = new XElement(TheSwitcherPaneData.FXMIXModel.SaveState());
                Backgrd = dsks.Elements().ElementAt(0);
                var dsk_1 = dsks.Elements().ElementAt(1);
                XElement dsk_2 = dsks.Elements().Count() > 2 ? new XElement(@"dsk2", presetXAtrribute, dsks.Elements().ElementAt(2)) : null;
                XElement dsk_3 = dsks.Elements().Count() > 3 ? new XElement(@"dsk3", presetXAtrribute, dsks.Elements().ElementAt(3)) : null;
                XElement dsk_4 = dsks.Elements().Count() > 4 ? new XElement(@"dsk4", presetXAtrribute, dsks.Elements().ElementAt(4)) : null;

                #region Validate property TheSwitcherPaneData is NOT NULL!

                if (TheSwitcherPaneData == null)
                {
                    return currentPresetState;
                }

                #endregion Validate property TheSwitcherPaneData is NOT NULL!

                // While a composition is running and both cached states exist, the cached XML is
                // reused, with or without source names, instead of being built from the live
                // state. That cached element is then changed in place below, since no copy is
                // made.
                if (TheSwitcherPaneData.CompActStatus == CompositionEventArgs.CompositionAction.Start
                    && TheSwitcherPaneData.SaveCurrentPresetStateWithNames != null && TheSwitcherPaneData.SaveCurrentPresetState != null)
                {
                    if (SaveAsInputName == SimulatedInputData.SaveSourceAsInputName.Yes)
                    {
                        currentPresetState = TheSwitcherPaneData.SaveCurrentPresetStateWithNames;
                    }
                    else
                    {
                        currentPresetState = TheSwitcherPaneData.SaveCurrentPresetState;
                    }
                }
                else
                {
                    currentPresetState = new XElement("preset",
                        new XAttribute("Name", TheSwitcherPaneData.PresetNametag ?? string.Empty),
                        new XElement("configmode", SwitcherPaneMode),
                        dsk1,
                        new XElement(@"bkgd", Backgrd),
                        new XElement(@"dsk1", presetXAtrribute, dsk_1),
                        dsk_2,
                        dsk_3,
                        dsk_4,
                        SerializeRowOptions(),
                        new XElement(@"siminp", GetSimInpXML2Serialize(SaveAsInputName))
                        );
                }

                #region extra_data

                XElement extra_data = null;
                // Without a SaveUIExtraInfo delegate, a default extra_data is built, with
                // "1|2|3|4|5" as the preset dock names when none are set. Otherwise the delegate
                // builds it.
                if (TheSwitcherPaneData.SaveUIExtraInfo == null)
                {
                    ///1. preset dock names
                    extra_data = new XElement(@"extra_data");
                    extra_data.Add(new XElement("presetdock_preset_names",
                        new XAttribute("preset_names", TheSwitcherPaneData.PresetDockPresetNames ?? "1|2|3|4|5")));

                    ///2. comp bin thumbnails for xml persistency
                    if (UpateCompDataItemsInfo)
                    {
                        XElement comp_bins = CreateXECompDataItems();

                        extra_data.Add(comp_bins);
                    }
                }
                else
                {
                    extra_data = TheSwitcherPaneData.SaveUIExtraInfo(UpateCompDataItemsInfo);
                }

                // An existing extra_data, such as one on a cached state, is replaced rather than
                // added to, so the preset never carries two.
                if (currentPresetState.Element(@"extra_data") != null)
                {
                    currentPresetState.Element(@"extra_data").ReplaceWith(extra_data);
                }
                else
                {
                    currentPresetState.Add(extra_data);
                }

                extra_data.Add(new XAttribute(@"SourcesCount", TheSwitcherPaneData.SourcesCount));

                #endregion extra_data

                // Aliases, speed and delegates are written only for a normal save, not during
                // undo/redo, shortcut saving or OnPresetChanged. Aliases are piped in bin order,
                // the format that LoadExtraData4CompBinAliases splits. The double speed goes
                // through XmlConvert, which the invariant parse there reads back.
                if (!Undoing && !Redoing && !IsUndoRedoSavingAll &&
                    !IsPreparing4UndoRedoSave && !_isShortCutSaving && !_isPresetChanged)
                {
                    extra_data.Add(new XAttribute(@"TransDelegates", GetPipedSelectedDelegates()),
                        new XAttribute(@"CompBinAliases", string.Join(@"|", TheSwitcherPaneData.CompDataItems.Select((compbin) => compbin.Alias))),
                        new XAttribute(@"CompBinSpeed", TheSwitcherPaneData.CompSpeed.Value));
                }
            }

            return currentPresetState;
        }

        internal XElement CreateXECompDataItems()
        {
            return null;
        }

        /// <summary>
        /// Returns this switcher's session element from the session handler. When none exists, a
        /// default preset is built and stored by SaveSession and wrapped in an element named after
        /// the switcher.
        /// </summary>
        internal XElement RetrieveSessionXml()
        {
            var xelemName = SwitcherName.ToString();
            var session = Components.UI.Config.SessionHandler.GetSessionHandler().GetXmlElement(xelemName);
            if (session == null)
            {
                session = new XElement(xelemName, SaveSession(IsNewPreset.Yes));
            }
            return session;
        }

        /// <summary>
        /// Stores a preset in the session under the switcher's name and returns it. A null
        /// SessionXml is built fresh: as a default state for IsNewPreset.Yes, or from the current
        /// state otherwise. A root not named "preset" is replaced by its "preset" child; without
        /// one, nothing is stored and null is returned.
        /// </summary>
        internal XElement SaveSession(SwitcherViewModel.IsNewPreset isNewPreset, SimulatedInputData.SaveSourceAsInputName ssain = SimulatedInputData.SaveSourceAsInputName.Yes, XElement SessionXml = null)
        {
            // To save session
            var xelemName = SwitcherName.ToString();

            if (SessionXml == null)
            {
                SessionXml = isNewPreset == SwitcherViewModel.IsNewPreset.Yes ? SaveNewStateToPreset(ssain) : SaveCurrentStateToPreset(ssain);
            }
            else if (!(SessionXml.Name.LocalName.Equals(@"preset")))
            {
                if (SessionXml.Elements().Any((xe) => xe.Name.LocalName.Equals(@"preset")))
                {
                    SessionXml = SessionXml.Element(@"preset");
                }
                else
                {
                    return null;
                }
            }

            // The preset is wrapped in a new element named after the switcher, which is the same
            // name RetrieveSessionXml looks up.
            Components.UI.Config.SessionHandler.GetSessionHandler().SetXmlElement(new XElement(xelemName, SessionXml), false);

            return SessionXml;
        }

        /// <summary>
        /// Builds a default preset and resets the live simulated input state to match it.
        /// </summary>
        internal XElement SaveNewStateToPreset(SimulatedInputData.SaveSourceAsInputName SaveAsInputName = SimulatedInputData.SaveSourceAsInputName.No)
        {
            XElement si = null;
            if (IsMain)
            {
                // For the main switcher the sim input XML is created without a column, while ME
                // panes pass their output column. When source names are not being saved, the new
                // XML is loaded into the output state at once.
                si = SimulatedInputData.CreateSimInpInOutXml(null, SimulatedInputData.SimulatedInputType.Main, SaveAsInputName);
                if (SaveAsInputName == SimulatedInputData.SaveSourceAsInputName.No)
                {
                    TheSwitcherPaneData.OutSimInpData.LoadSimulatedInput(si, false, false);
                }
            }
            else
            {
                si = SimulatedInputData.CreateSimInpInOutXml(TheSwitcherPaneData.OutSimInpData.TheeColumn, SimulatedInputData.SimulatedInputType.ME, SaveAsInputName);
                if (SaveAsInputName == SimulatedInputData.SaveSourceAsInputName.No)
                {
                    TheSwitcherPaneData.OutSimInpData.LoadSimulatedInput(si, false, false);
                }

                // ME panes also call GrabTbar with the background, dsk1 to dsk4 and ftb layer
                // names.
                GrabTbar(new List<string>() { @"background", @"dsk1", @"dsk2", @"dsk3", @"dsk4", @"ftb" });
            }

            XElement dfltDsk = null;

            SwitcherPaneMode = SwitcherConfigurationMode.Dsk;

            XElement ele4PmyBkgd = null;
            if (SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                ele4PmyBkgd = CreateDefaultDSK();
            else
                ele4PmyBkgd = CreateDefaultLiveSet();//get default liveset

            // re-calculate tally
            UpdateSwitBtnStateAndColorGrp((int)PreviewType.PGM);
            UpdateSwitBtnStateAndColorGrp((int)PreviewType.PRV);
            if (!IsMain)
            {
                UpdateSwitBtnStateAndColorGrp((int)PreviewType.ME1PGM);
                UpdateSwitBtnStateAndColorGrp((int)PreviewType.ME1PRV);
            }

            // The DSK count comes from the switcher settings for ME or main panes. DSKs beyond
            // that count get empty sources and no element.
            int numDsks = !IsMain ? Switcher.iME_num_dsks : Switcher.iMain_num_dsks;

            // Each DSK's source is read from the overlay whose z_order_position matches, 0 for DSK
            // 1 up to 3 for DSK 4. A non-empty source is resolved by GetDSKSource, and -1 is
            // passed on when none was resolved.
            var dsk1Source = si.Elements(@"overlay").FirstOrDefault(xe => xe.Attribute(@"z_order_position").Value.Equals("0")).Attribute(@"source").Value;
            int? dsk1Dfltsrc = null;
            var dsk2Source = (numDsks > 1) ? si.Elements(@"overlay").FirstOrDefault(xe => xe.Attribute(@"z_order_position").Value.Equals("1")).Attribute(@"source").Value : string.Empty;
            int? dsk2Dfltsrc = null;
            var dsk3Source = (numDsks > 2) ? si.Elements(@"overlay").FirstOrDefault(xe => xe.Attribute(@"z_order_position").Value.Equals("2")).Attribute(@"source").Value : string.Empty;
            int? dsk3Dfltsrc = null;
            var dsk4Source = (numDsks > 3) ? si.Elements(@"overlay").FirstOrDefault(xe => xe.Attribute(@"z_order_position").Value.Equals("3")).Attribute(@"source").Value : string.Empty;
            int? dsk4Dfltsrc = null;

            if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(dsk1Source))
            {
                dsk1Dfltsrc = GetDSKSource(dsk1Source, dsk1Dfltsrc);
            }
            if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(dsk2Source))
            {
                dsk2Dfltsrc = GetDSKSource(dsk2Source, dsk2Dfltsrc);
            }
            if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(dsk3Source))
            {
                dsk3Dfltsrc = GetDSKSource(dsk3Source, dsk3Dfltsrc);
            }
            if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(dsk4Source))
            {
                dsk4Dfltsrc = GetDSKSource(dsk4Source, dsk4Dfltsrc);
            }

            // The default preset uses name "1" and preset_index "0" for every layer. Each DSK is
            // built from its resolved source and the switcher's default overlay source in lower
            // case.
            dfltDsk = new XElement("preset",
                    new XAttribute("name", "1"),
                    new XElement("configmode", TheSwitcherPaneData.SwitcherPaneMode.ToString()),
                    new XElement("bkgd", new XAttribute("preset_index", "0"), ele4PmyBkgd),
                    new XElement("dsk1", new XAttribute("preset_index", "0"), CreateDefaultDSK(dsk1Dfltsrc.HasValue ? dsk1Dfltsrc.Value : -1, Switcher.DefOvr1Source.ToLower())),
                    numDsks > 1 ? new XElement("dsk2", new XAttribute("preset_index", "0"),
                        CreateDefaultDSK(dsk2Dfltsrc.HasValue ? dsk2Dfltsrc.Value : -1, Switcher.DefOvr2Source.ToLower())) : null,
                    numDsks > 2 ? new XElement("dsk3", new XAttribute("preset_index", "0"),
                        CreateDefaultDSK(dsk3Dfltsrc.HasValue ? dsk3Dfltsrc.Value : -1, Switcher.DefOvr3Source.ToLower())) : null,
                    numDsks > 3 ? new XElement("dsk4", new XAttribute("preset_index", "0"),
                        CreateDefaultDSK(dsk4Dfltsrc.HasValue ? dsk4Dfltsrc.Value : -1, Switcher.DefOvr4Source.ToLower())) : null,
                    CreateDefaultRowOptions(),
                    new XElement(@"siminp", si)
                    );

            if (dfltDsk != null)
            {

                // When an extra-info delegate exists, the bins are cleared before extra_data is
                // generated, so a new preset starts with empty comp bins.
                if (TheSwitcherPaneData.SaveUIExtraInfo != null)
                {
                    ClearTheCompBins();
                    XElement extra_data = TheSwitcherPaneData.SaveUIExtraInfo(true);
                    dfltDsk.Add(extra_data);
                }

                if (SaveAsInputName == SimulatedInputData.SaveSourceAsInputName.No)
                {
                    // When source names are not saved, the preset is passed through UnFluff and
                    // its siminp/simulated_input is loaded back into the output state. This keeps
                    // the live state matched to the returned XML.
                    UnFluff(ref dfltDsk, false);

                    XElement thesiminp = dfltDsk.Element(@"siminp").Element(@"simulated_input");
                    TheSwitcherPaneData.OutSimInpData.LoadSimulatedInput(thesiminp, false, false);
                }
            }

            // The preset-changed notice is raised only once the switcher has finished loading, and
            // not while the ME tab index is changing.
            if (Switcher.bFinishedLoading && !IsMETabIndexChanging)
            {
                OnPresetChanged();  //Preset has been changed             
            }

            return dfltDsk;
        }

        #endregion CompBin methods

    }

}
