/*
 * Implements the redo half of an undo/redo system that several switcher view models share, listed
 * in Switcher.ListOfTheSwitcherViewModels, together with the XML snapshots and comparisons it
 * relies on. Static state ties the instances together: urss, LastUndoRedoAction, the
 * Undoing/Redoing/Saving flags and the SwitcherUndoRedoSaveMessages queue. RedoAction moves
 * snapshots from RedoStack to UndoStack, publishes the one to restore in urss.PresetsToSave and
 * fires one "_redo" shortcut per switcher; LoadUndoRedoPreset restores a view model's own entry,
 * looked up by VirtualInputIndex. Snapshots come from GetPresetState and
 * GetMaMEsCurrentPresetState and are compared by schema-based normalized equality, using looser
 * "Exclude" settings while undo, redo or saving is under way. Save requests pass through a
 * blocking queue whose consumer drops them while any of those operations is active.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Services;
using Components.UI.Services.Interfaces;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Entities;
using Components.UI.Switcher.Properties;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using Components.UI.Controls;
using System.Windows.Controls.Primitives;
using Framework.UI;
using FrameWork.Win32Utilities;

namespace Components.UI.Switcher
{
    #region SwitcherViewModel

    public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel
    {
        /// <summary>
        /// Installs RedoAction and binds the "switcher_redo" shortcut to a click on the redo
        /// expander button, so keyboard redo and button redo take the same path; RedoAction is only
        /// assigned once this method has run.
        /// </summary>
        private void SetupRedo()
        {
            RedoAction = () =>
            {
                // Redoing is set before anything else, so queued save messages are dropped and the
                // change checks below use the Exclude settings; every branch that refuses the redo
                // clears it again.
                Redoing = true;
                // Despite its name, this flag is true when any switcher differs from its last
                // saved snapshot; in that case the redo is refused and only RedoLimit is raised.
                bool bAllSwitcherFresh = Switcher.ListOfTheSwitcherViewModels.Any(switMod => switMod.IsCurrentSwitcherStateChanged() == true);
                // Collapsing equal neighbours before counting keeps a redo from landing on a
                // snapshot that matches the one beneath it; entries tagged "1st" are kept.
                RemoveUndoRedoDuplicate(RedoStack);
                if (bAllSwitcherFresh == false)
                {
                    if (RedoStack.Count() > 0)
                    {
                        // With an empty undo stack, the first redo moves up to two entries: the
                        // top becomes the undo baseline and the next one is published. Example:
                        // Redo [S1,S2,S3] gives Undo [S2,S1], PresetsToSave = S2 and Redo [S3].
                        if (UndoStack.Count() == 0)
                        {
                            if (RedoStack.Count() != 0)
                            {
                                UndoStackPush(RedoStack.Pop()); // To Add the frst preset state
                                if (RedoStack.Count() != 0)
                                {
                                    UndoStackPush(urss.PresetsToSave = RedoStack.Pop());
                                }
                            }
                        }
                        else
                        {
                            if (RedoStack.Count() != 0)
                            {
                                // Directly after an undo, the top entry is moved without being
                                // published unless it is the only one, and the entry after it is
                                // published after another duplicate pass. Example: Redo [A,B]
                                // moves A and publishes B; Redo [A] publishes A.
                                if (LastUndoRedoAction == UndoRedoLastAction.Undo)
                                {
                                    if (RedoStack.Count() != 0)
                                    {
                                        if (RedoStack.Count() == 1)
                                        {
                                            UndoStackPush(urss.PresetsToSave = RedoStack.Pop()); // To Add the frst preset state
                                        }
                                        else
                                        {
                                            UndoStackPush(RedoStack.Pop()); // To Add the frst preset state
                                        }

                                        if (RedoStack.Count() != 0)
                                        {
                                            RemoveUndoRedoDuplicate(RedoStack);
                                            UndoStackPush(urss.PresetsToSave = RedoStack.Pop());
                                        }
                                    }
                                }
                                else
                                {
                                    // After a previous redo, exactly one entry is moved and
                                    // published.
                                    UndoStackPush(urss.PresetsToSave = RedoStack.Pop());
                                }
                            }
                        }
                        {
                            // switcher_ingminxml and switcher_startminxml bracket the per-switcher
                            // redo triggers, and all of them are dispatched asynchronously.
                            shortCuts.TriggerShortcut("switcher_ingminxml", new ShortcutEventArgs("switcher_ingminxml", true), ShortcutProcessing.Asynchronous, false);

                            Switcher.ListOfTheSwitcherViewModels.ForEach(model =>
                            {
                                string srcTrigger = $"{model.SwitcherName.ToString()}_redo";
                                // The check is repeated for each switcher, so setting
                                // AbortUndoRedo or clearing Redoing part way through suppresses
                                // the remaining triggers.
                                if (AbortUndoRedo == false && Redoing == true)
                                {
                                    shortCuts.TriggerShortcut(srcTrigger, new ShortcutEventArgs(srcTrigger, true), ShortcutProcessing.Asynchronous, false);
                                }
                            });
                        }

                        // NoLimit is reported only while both stacks still hold entries; if either
                        // stack is empty, RedoLimit is reported.
                        if (UndoStack.Count() > 0 && RedoStack.Count() > 0)
                        {
                            OnUndoRedoChanged(new UndoRedoChangedEventArgs(UndoRedoChangedEventArgs.UndoRedoAction.NoLimit));
                        }
                        else
                        {
                            OnUndoRedoChanged(new UndoRedoChangedEventArgs(UndoRedoChangedEventArgs.UndoRedoAction.RedoLimit));
                        }
                        shortCuts.TriggerShortcut("switcher_startminxml", new ShortcutEventArgs("switcher_startminxml", true), ShortcutProcessing.Asynchronous, false);
                        // Redoing is not cleared on this path; DeferRedoing is scheduled 150 ms
                        // out, and recording Redo makes the next redo take the one-entry branch.
                        DeferRedoing.Defer(TimeSpan.FromMilliseconds(150), false);
                        LastUndoRedoAction = UndoRedoLastAction.Redo;
                    }
                    else
                    {
                        Redoing = false;
                        OnUndoRedoChanged(new UndoRedoChangedEventArgs(UndoRedoChangedEventArgs.UndoRedoAction.RedoLimit));
                    }
                }
                else
                {
                    Redoing = false;
                    OnUndoRedoChanged(new UndoRedoChangedEventArgs(UndoRedoChangedEventArgs.UndoRedoAction.RedoLimit));
                }
            };

            // Attach shortcut properly
            shortCuts.AttachToShortcut("switcher_redo", new EventHandler<ShortcutEventArgs>((s, e) =>
            {
                // The shortcut only acts while the redo button is visible; raising
                // ButtonBase.ClickEvent runs that button's Click handlers.
                if (Switcher.BtnExpanderRedo.Visibility == Visibility.Visible)
                {
                    Switcher.BtnExpanderRedo.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                }
            }));
        }

        /// <summary>
        /// Ignores the event arguments and restores this view model's entry from
        /// urss.PresetsToSave.
        /// </summary>
        private void OnShortcutRedo(object sender, ShortcutEventArgs e)
        {
            LoadUndoRedoPreset();
        }

        /// <summary>
        /// Recursively removes neighbouring snapshots that compare equal until the first two
        /// entries differ, fewer than two remain, or the entry that would be dropped is tagged
        /// "1st".
        /// </summary>
        private void RemoveUndoRedoDuplicate(StackSizeLimited<Dictionary<int, XElement>> stack)
        {
            bool bIsCondition = stack.Any(stk => stk == null);
            if (stack.Count >= 2)
            {
                // These are the first two entries in the stack's enumeration order, and each maps
                // a switcher key to that switcher's preset XML.
                var TopMost = stack.ElementAt(0);
                var PenUltimate = stack.ElementAt(1);
                int iTopMostCount = TopMost.Count;
                int iPenUltimateCount = PenUltimate.Count;

                // Compare from the smallest in the order where both are equal and only value is different
                // Compare only if the number of switchers are same.
                bool bSingnatureCompare = false;
                // When the first entry has no more switchers than the second, only its keys are
                // compared; a key missing from the second entry does not count as a change, and
                // the loop stops at the first switcher that differs.
                if (iTopMostCount <= iPenUltimateCount)
                {
                    foreach (var item in TopMost) // Iterating from the smallest element to largest.
                    {
                        XElement valueInPenultimate;
                        if (PenUltimate.TryGetValue(item.Key, out valueInPenultimate))
                        {
                            bSingnatureCompare = DetectIfPresetXMLChanged(item.Value, valueInPenultimate);
                        }
                        if (bSingnatureCompare) break;
                    }
                    if (bSingnatureCompare == false)
                    {
                        // GetPresetState tags the initial baseline "1st"; such an entry is never
                        // dropped, which also ends the recursion.
                        string sanityCheck = TopMost.First().Value.Annotation<string>();
                        if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(sanityCheck) && sanityCheck.Equals("1st")) return;
                        // Pops and recurses so that a run of equal snapshots collapses to one.
                        // Example: [X, X', X'', Y] with X, X' and X'' equal becomes [X'', Y].
                        stack.Pop();
                        RemoveUndoRedoDuplicate(stack);
                    }
                }
                else
                {
                    // When the first entry holds more switchers, the second entry's shared keys
                    // are compared with it, and if nothing differs the smaller second entry is
                    // removed and the larger first entry is kept.
                    bSingnatureCompare = (PenUltimate.Keys.Any(k => TopMost.ContainsKey(k)
                        && DetectIfPresetXMLChanged(PenUltimate[k], TopMost[k])));
                    if (bSingnatureCompare == false)
                    {
                        string sanityCheck = PenUltimate.First().Value.Annotation<string>();
                        if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(sanityCheck) && sanityCheck.Equals("1st")) return;
                        stack.Remove(PenUltimate);
                        RemoveUndoRedoDuplicate(stack);
                    }
                }
            }
        }

        /// <summary>
        /// Reads only static state and is true in three cases: an undo/redo-originated SaveA2, a
        /// main-preset-load SaveUndo, or any SaveUndo right after a redo.
        /// </summary>
        private static bool ShouldSaveAllMaMEsState()
        {
            return ((urss.SICT == SaveOriginatingFrom.Undo_Redo
                    && urss.URST == UndoRedoSaveState.UndoRedoSaveType.SaveA2
                    )
                     ||
                    (urss.SICT == SaveOriginatingFrom.MainPresetLoad && urss.URST == UndoRedoSaveState.UndoRedoSaveType.SaveUndo)
                    )
                ||
                (LastUndoRedoAction == UndoRedoLastAction.Redo && urss.URST == UndoRedoSaveState.UndoRedoSaveType.SaveUndo);
        }

        /// <summary>
        /// Fills both refs with a preset and simulated-input snapshot; a ref is left unchanged
        /// whenever building the current state returns null.
        /// </summary>
        private void GetPresetState(ref XElement xePresetToSave, ref XElement xeSimInpToSave)
        {
            // The first call, and any call before the switcher has finished loading, builds a
            // fresh snapshot, stores it in _previousSavedPreset and _previousSavedSimInp and tags
            // it "1st" as the baseline.
            if (_previousSavedPreset == null || Switcher.bFinishedLoading == false)
            {
                _previousSavedPreset = xePresetToSave = BuildAndGetCurrentPresetState(SimulatedInputData.SaveSourceAsInputName.No, true);
                if (_previousSavedPreset != null)
                {
                    xePresetToSave.AddAnnotation("1st");
                    _previousSavedSimInp = xeSimInpToSave = GetSimInpXML2Serialize(SimulatedInputData.SaveSourceAsInputName.No);
                }
            }
            else if (urss.PresetToSave != null && urss.PresetToSave.Count() != 0)
            {
                if (urss.URST == UndoRedoSaveState.UndoRedoSaveType.SaveUndo || urss.URST == UndoRedoSaveState.UndoRedoSaveType.SaveA2)
                {
                    // For SaveUndo and SaveA2 the pair is taken by position from the dictionary
                    // filled by GetMaMEsCurrentPresetState, so VirtualInputIndex must be less than
                    // its entry count.
                    var IndexedPresetAndSimInpXML = urss.PresetToSave.ElementAt(VirtualInputIndex);
                    xePresetToSave = IndexedPresetAndSimInpXML.Key;
                    xeSimInpToSave = IndexedPresetAndSimInpXML.Value;
                }
                else
                {
                    XElement CurrentPresetState = BuildAndGetCurrentPresetState(SimulatedInputData.SaveSourceAsInputName.No, true);
                    if (CurrentPresetState != null)
                    {
                        xePresetToSave = CurrentPresetState;
                        xeSimInpToSave = GetSimInpXML2Serialize(SimulatedInputData.SaveSourceAsInputName.No);
                    }
                }
            }
            else
            {
                XElement CurrentPresetState = BuildAndGetCurrentPresetState(SimulatedInputData.SaveSourceAsInputName.No, true);
                if (CurrentPresetState != null)
                {
                    xePresetToSave = CurrentPresetState;
                    xeSimInpToSave = GetSimInpXML2Serialize(SimulatedInputData.SaveSourceAsInputName.No);
                }
            }
        }

        private void LoadUndoRedoPreset()
        {
            // Does nothing unless an entry exists for this view model's VirtualInputIndex and no
            // abort is pending.
            if (urss.PresetsToSave != null && urss.PresetsToSave.Count() > 0 && 
                urss.PresetsToSave.ContainsKey(VirtualInputIndex) && AbortUndoRedo == false)
            {
                SwitcherOutXmlMsg.IgnMinXml();
                // When connected to the view, IsUndoPreset is set before UnLoadPreset is raised so
                // handlers see it, and the XML is left in xeUndoRedoPreset for them; otherwise the
                // preset is deserialized here and the session is saved.
                if (TheSwitcherPaneData.ConnectedToSwitcherView)
                {
                    TheSwitcherPaneData.IsUndoPreset = true;
                    xeUndoRedoPreset = urss.PresetsToSave[VirtualInputIndex];
                    OnUnLoadPreset();
                }
                else
                {
                    DeSerialization(urss.PresetsToSave[VirtualInputIndex], true, false);
                    TheSwitcherPaneData.IsUndoPreset = true;
                    SaveSession(IsNewPreset.No, SimulatedInputData.SaveSourceAsInputName.No, null);
                }

                SwitcherOutXmlMsg.StartMinXml();
            }
        }

        /// Called from the UI thread. Check whether anything has changed or not
        /// compared to the current value of the '_previousSavedPreset' and '_previousSavedSimInp'
        internal Boolean IsCurrentSwitcherStateChanged()
        {
            // Both snapshots are rebuilt on every call, and the result is true if either the
            // preset or the simulated input differs under the settings the Detect methods pick.
            XElement CurrentPresetState = BuildAndGetCurrentPresetState(SimulatedInputData.SaveSourceAsInputName.No, true);
            XElement CurrentSimInpState = GetSimInpXML2Serialize(SimulatedInputData.SaveSourceAsInputName.No);
            bool isChanged =  (DetectIfPresetXMLChanged(_previousSavedPreset, CurrentPresetState) 
                || DetectIfSimInpXMLChanged(_previousSavedSimInp, CurrentSimInpState));
            return (isChanged);
        }

        private void OnUnLoadPreset()
        {
            if (UnLoadPreset != null)
            {
                UnLoadPreset(this, EventArgs.Empty);
            }
        }

        public void OnCompSpeedChanged()
        {
            if (CompSpeedChanged != null)
            {
                CompSpeedChanged(this, EventArgs.Empty);
            }
        }

        private void OnUndoRedoChanged(UndoRedoChangedEventArgs e)
        {
            if (UndoRedoChanged != null)
            {
                UndoRedoChanged(this, e);
            }
        }

        /// <summary>
        /// Runs as a long-lived consumer: GetConsumingEnumerable blocks until items arrive or the
        /// collection is marked complete. Items taken while undo, redo or saving is active are
        /// consumed and dropped rather than retried, and any exception ends the loop.
        /// </summary>
        private static void ProcessSwitcherUndoRedoSaveMessages()
        {
            try 
            {
                foreach (var item in SwitcherUndoRedoSaveMessages.GetConsumingEnumerable())
                {
                    if (Undoing == false && Redoing == false && Saving == false)
                    {
                        item();
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace st = new StackTrace(exception, true);
                int line = 0;
                // Walks the frames until one reports a non-zero line number; line stays 0 when no
                // frame carries line information.
                for (int i = 0; line < 1 && i < st.FrameCount; line = st.GetFrame(i).GetFileLineNumber(), ++i) { }
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Exception on Line Number: " + line, "WPF");
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(exception.ToString(), "WPF");
                NotificationSystem.Instance.AddMessage("Exception Logged.", PriorityLevel.Low);
            }
        }

        /// <summary>
        /// Returns true only when settings were chosen and the two elements are not
        /// normalized-equal under that settings object's schemas; null settings report no change.
        /// </summary>
        internal bool DetectIfPresetXMLChanged(XElement xe1, XElement xe2)
        {
            System.Xml.XmlReaderSettings xrs = null;
            // The Exclude settings apply during undo, redo, save-all, shortcut saving or a preset
            // change; the main switcher always uses the mix-mode pair, and other switchers choose
            // by LiveSet mode.
            if (Undoing || Redoing || IsUndoRedoSavingAll || _isShortCutSaving || _isPresetChanged)
            {
                if (IsMain)
                {
                    xrs = MixModeExcludeXRS;
                }
                else
                {
                    xrs = SwitcherPaneMode == SwitcherConfigurationMode.LiveSet ? LiveSetExcludeXRS : MixModeExcludeXRS;
                }
            }
            else
            {
                if (IsMain)
                {
                    xrs = MixModeXRS;
                }
                else
                {
                    xrs = SwitcherPaneMode == SwitcherConfigurationMode.LiveSet ? LiveSetXRS : MixModeXRS;
                }
            }
            // Each element is placed in its own XDocument so that the comparison works on the two
            // document roots.
            XDocument xd1 = new XDocument();
            xd1.Add(xe1);
            XDocument xd2 = new XDocument();
            xd2.Add(xe2);
            bool result =  xrs != null && !ControlsHelper.IsXElementsNormalizedEqual(xd1.Root, xd2.Root, xrs.Schemas);
            return (result);
        }

        internal bool DetectIfSimInpXMLChanged(XElement xe1, XElement xe2)
        {
            // Same rule as the preset check, but _isShortCutSaving is not part of the condition
            // and the pane mode plays no part.
            System.Xml.XmlReaderSettings xrs = (Undoing || Redoing || IsUndoRedoSavingAll || _isPresetChanged) ? SimInpExcludeXRS : SimInpXRS;
            XDocument xd1 = new XDocument();
            xd1.Add(xe1);
            XDocument xd2 = new XDocument();
            xd2.Add(xe2);
            return (xrs != null && !ControlsHelper.IsXElementsNormalizedEqual(xd1.Root, xd2.Root, xrs.Schemas));
        }

        internal void TriggerSaveForMainPresetLoad()
        {
            // Acts only when SwitcherUndo versioning is on and no undo, redo or save-all is
            // running.
            if (Entities.Versioning.SwitcherUndo && Undoing == false && Redoing == false
                && IsUndoRedoSavingAll == false)
            {
                // The snapshot is taken on the calling thread before anything is enqueued, so it
                // records the state at load time; the queued action only publishes it in urss, and
                // it is dropped if undo, redo or saving is active when it is consumed.
                Dictionary<XElement, XElement> MaMEPresetAndSimInpXML = GetMaMEsCurrentPresetState();
                SwitcherUndoRedoSaveMessages.Add(() =>
                {
                    urss.URST = UndoRedoSaveState.UndoRedoSaveType.SaveA1;
                    urss.SICT = SaveOriginatingFrom.MainPresetLoad;
                    urss.PresetToSave = MaMEPresetAndSimInpXML;
                });
                TriggerUndoRedoSaveAll();
            }
        }


        internal Dictionary<XElement, XElement> GetMaMEsCurrentPresetState()
        {
            // The flag stays true for the whole pass over all switchers.
            IsPreparing4UndoRedoSave = true;
            XElement xeCurrentPresetState = null;
            XElement xeCurrentSimInpState = null;
            XElement xeCurrentPresetStateSimInp = null;
            Dictionary<XElement, XElement> MaMEPresetAndSimInpXML =  new Dictionary<XElement, XElement>();
            Switcher.ListOfTheSwitcherViewModels.ForEach(switMod =>
            {
                xeCurrentPresetState = switMod.BuildAndGetCurrentPresetState(SimulatedInputData.SaveSourceAsInputName.No, true);
                if (xeCurrentPresetState == null) return;
                try
                {
                    // If the preset has no "siminp" element, the chained call throws and the catch
                    // falls back to the pane's live simulated input. When the element is found, it
                    // is the one inside the preset, so the edits below change the preset snapshot
                    // as well.
                    xeCurrentSimInpState = (xeCurrentPresetState.Element("siminp").Element("simulated_input"));
                }
                catch
                {
                    xeCurrentSimInpState = switMod.TheSwitcherPaneData.OutSimInpData.GetSimulatedInput(SimulatedInputData.SaveSourceAsInputName.No);
                }
                if (xeCurrentPresetState.Element("siminp") != null && xeCurrentPresetState.Element("siminp").Element("simulated_input") != null)
                {
                    xeCurrentPresetStateSimInp = xeCurrentPresetState.Element("siminp").Element("simulated_input");
                }
                if (switMod.IsMain)
                {
                    if (switMod.TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl != null)
                    {
                        // On the main switcher a T-bar at exactly 1.0 is stored as 0.0, while
                        // other switchers have their preload attribute removed instead.
                        if (switMod.TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl.Value == 1.0)
                        {
                            xeCurrentSimInpState.Element("tbar").SetAttributeValue("position", 0.0d);
                        }
                    }
                }
                else
                {
                    if (xeCurrentSimInpState.Attribute("preload") != null)
                    {
                        xeCurrentSimInpState.Attribute("preload").Remove();
                    }
                }
                // Each entry is keyed by the preset element and holds its simulated input,
                // inserted in the order of ListOfTheSwitcherViewModels.
                MaMEPresetAndSimInpXML.Add(xeCurrentPresetState, xeCurrentSimInpState);

                // Synchronize color group all over when undo performed starts.
                for (int i = 0; i < TheSwitcherPaneData.MaxNumRows; i++)
                {
                    // Row bounds come from this view model's MaxNumRows and row count and from
                    // switMod's row count; only rows whose ColorInputSource has an Index and a
                    // SelectedInput that are set and not -1 are synced.
                    if (i < ListOfSwitcherRows.Count() && i < switMod.ListOfSwitcherRows.Count() && switMod.ListOfSwitcherRows.ElementAt(i).ColorInputSource != null)
                    {
                        int sel = switMod.ListOfSwitcherRows.ElementAt(i).ColorInputSource.Index;
                        int? selectedInput = switMod.ListOfSwitcherRows.ElementAt(i).ColorInputSource.SelectedInput;
                        if (sel != -1 && selectedInput != null && xeCurrentPresetStateSimInp != null && selectedInput != null && selectedInput.Value != -1)
                        {
                            // This view model's _columnList decides the prefix: selected input 3
                            // on a VirtualInput column gives "v3", and on any other column gives
                            // "3".
                            string src = _columnList.GetColumn(selectedInput.Value).Type == ColumnType.VirtualInput
                                ? "v" + selectedInput.Value : selectedInput.Value.ToString();
                            UndoRedoSave_SyncColorGroups(xeCurrentPresetStateSimInp, i, src);
                            UndoRedoSave_SyncColorGroups(xeCurrentSimInpState, i, src);
                        }
                    }
                }
                // Synchronize color group all over when undo performed ended.
            });
            IsPreparing4UndoRedoSave = false;
            return MaMEPresetAndSimInpXML;
        }

        /// <summary>
        /// Synchronize the color bus selection state whenever undo/redo performed.
        /// </summary>
        private static void UndoRedoSave_SyncColorGroups(XElement xeSimInp, int Index, string Source)
        {
            // With both main_source and preview_source present, row 0 updates main_source, row 1
            // updates preview_source and other rows are ignored. Otherwise rows 0 to 3 update the
            // "source" attribute of source_a to source_d; a higher row or a missing child changes
            // nothing, and values are written only when they differ.
            if (ControlsHelper.IsXAttributeExist(xeSimInp, "main_source")
                    && ControlsHelper.IsXAttributeExist(xeSimInp, "preview_source")
                    )
            {
                if (Index == 0 && ControlsHelper.NotEquals(xeSimInp.Attribute("main_source").Value, Source))
                {
                    xeSimInp.SetAttributeValue("main_source", Source);
                }
                else if (Index == 1 && ControlsHelper.NotEquals(xeSimInp.Attribute("preview_source").Value, Source))
                {
                    xeSimInp.SetAttributeValue("preview_source", Source);
                }
            }
            else
            {
                XElement xe1 = null;
                if (Index == 0 && xeSimInp.Element("source_a") != null)
                {
                    xe1 = xeSimInp.Element("source_a");
                }
                if (Index == 1 && xeSimInp.Element("source_b") != null)
                {
                    xe1 = xeSimInp.Element("source_b");
                }
                if (Index == 2 && xeSimInp.Element("source_c") != null)
                {
                    xe1 = xeSimInp.Element("source_c");
                }
                if (Index == 3 && xeSimInp.Element("source_d") != null)
                {
                    xe1 = xeSimInp.Element("source_d");
                }
                if (xe1 != null && ControlsHelper.NotEquals(xe1.Attribute("source").Value, Source))
                {
                    xe1.SetAttributeValue("source", Source);
                }
            }
        }

        /// <summary>
        /// True only when the undo and redo expander buttons are both visible and enabled; the
        /// buttons are read through InvokeIfNecessary and the result is returned after that call.
        /// </summary>
        private static bool IsUndoRedoNoLimit()
        {
            bool isUndoRedoNoLimit = false;
            NetUtilities.InvokeIfNecessary(() =>
            {
                isUndoRedoNoLimit = (Switcher.BtnExpanderUndo.IsVisible && Switcher.BtnExpanderUndo.IsEnabled)
                && (Switcher.BtnExpanderRedo.IsVisible && Switcher.BtnExpanderRedo.IsEnabled);
            });
            return isUndoRedoNoLimit;
        }

        /// <summary>
        /// Resets the source A to D positioning data on this pane's output simulated input.
        /// </summary>
        internal void LoadRowOptPositioningDefaultValues()
        {
            SimulatedInputData simInp = TheSwitcherPaneData.OutSimInpData;
            ResetSourceABCDPositioningData(simInp);
        }
    }
    #endregion
}
