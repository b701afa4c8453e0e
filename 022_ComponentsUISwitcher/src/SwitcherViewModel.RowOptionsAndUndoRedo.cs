using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Services;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Models;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher.Misc;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces.Models;
using Components.UI.VideoControls.Interfaces.Views;
using Components.UI.VideoControls.Models.Configuration;
using Framework.Communication;
using Framework.Communication.Xml;
using Framework.Communication.Protocol;
using Framework.Communication.Protocol.Message;
using Framework.UI;
using Framework.UI.Localization;
using Framework.UI.Video;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Misc.Extensions;
using Components.UI.VideoControls.Interfaces;
using Utilities.ProtocolBuffers;

// ReSharper disable InvokeAsExtensionMethod

namespace Components.UI.Switcher
{
    /// <summary>
    /// The view model for Switcher control
    /// </summary>
    public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane, IDisposable
    {
        /// <summary>
        /// Serializes the switcher row options.
        /// </summary>
        /// <returns></returns>
        public XElement SerializeRowOptions()
        {
            // Returns null rather than an empty "rowopts" element when there are no rows, so
            // callers must handle a null result.
            if (TheSwitcherPaneData.RowModels == null || TheSwitcherPaneData.RowModels.Count == 0)
                return null;

            var xeRowOpts = new XElement("rowopts");

            TheSwitcherPaneData.RowModels.ForEach(rowOptModel =>
            {
                if (rowOptModel != null)
                {
                    // Rows at or beyond SourcesCount count as input rows. For these,
                    // SelectedRowIndex is never taken from a color source.
                    bool rowOptInput = (rowOptModel.RowIndex >= TheSwitcherPaneData.SourcesCount);
                    bool isFinishedLoadingAndValidRowIndex = (Switcher.bFinishedLoading && !rowOptInput && TheSwitcherPaneData.StartedSaveOnVirtualIndex != -1);

                    // ElementAt assumes ListOfSwitcherRows has an entry for every RowIndex. It
                    // throws ArgumentOutOfRangeException if it does not.
                    bool hasColorSource = (ListOfSwitcherRows.ElementAt(rowOptModel.RowIndex).ColorInputSource != null);

                    // externalize for possible dispatcher thread deadlock
                    bool RowOptModIsActive = false;
                    // IsActive is read through InvokeIfNecessary and copied into a local, so the
                    // attribute list below works on a plain value.
                    NetUtilities.InvokeIfNecessary(() => RowOptModIsActive = rowOptModel.IsActive);

                    // SelectedRowIndex has this precedence. Once loading has finished, a non-input
                    // row with a color source stores that source's Index. Otherwise input rows and
                    // inactive rows store -1, and any other row stores SelectedColorIndex.
                    // IsActive is true in that same color-source case, or when the model itself is
                    // active.
                    xeRowOpts.Add(new XElement("rowopt",
                        new XAttribute("KeepAspectRatio", rowOptModel.Positioning.KeepAspectRatio),
                        new XAttribute("PositioningEnabled", rowOptModel.Positioning.IsPositioningEnabled),
                        new XAttribute("CropEnabled", rowOptModel.Positioning.IsCropEnabled),
                        new XAttribute("TrackingEnabled", rowOptModel.Positioning.IsTrackingEnabled),
                        new XAttribute("IsApplyToCompsEnabled", rowOptModel.Positioning.IsApplyToCompsEnabled),
                        new XAttribute("SelectedRowIndex", (isFinishedLoadingAndValidRowIndex && hasColorSource ? ListOfSwitcherRows.ElementAt(rowOptModel.RowIndex).ColorInputSource.Index : rowOptInput || !RowOptModIsActive ? -1 : rowOptModel.SelectedColorIndex)),
                        new XAttribute("IsActive", (isFinishedLoadingAndValidRowIndex && hasColorSource || RowOptModIsActive)),
                        new XAttribute("IsBorderEnabled", rowOptModel.Positioning.IsBorderEnabled),
                        RetrievePositioningData(rowOptModel.Positioning, true))
                    );
                }
            });
            return xeRowOpts;
        }

        /// <summary>
        /// Create a default position data.
        /// </summary>
        /// <returns><see cref="XElement"/> with default position data.</returns>
        public static XElement CreateDefaultPositionData()
        {
            return new XElement("position",
                new XAttribute("track_from", "-1"),
                new XAttribute("scale_x", "1.0"),
                new XAttribute("scale_y", "1.0"),
                new XAttribute("offset_x", "0.0"),
                new XAttribute("offset_y", "0.0"),
                new XAttribute("crop_left", "0.0"),
                new XAttribute("crop_right", "0.0"),
                new XAttribute("crop_top", "0.0"),
                new XAttribute("crop_bottom", "0.0"),
                new XAttribute("crop_smooth_horizontal", 0d),
                new XAttribute("crop_smooth_vertical", 0d),
                new XAttribute("rotation_x", "0.0"),
                new XAttribute("rotation_y", "0.0"),
                new XAttribute("rotation_z", "0.0")
            );
        }

        /// <summary>
        /// Retrieve the positioning data in provided <param name="t"></param> model. 
        /// </summary>
        /// <param name="t"></param>
        /// <param name="bSerialize"></param>
        /// <returns><see cref="XElement"/> with setup provided from <param name="t"></param>.</returns>
        public static XElement RetrievePositioningData<T>(T t, bool bSerialize) where T : IPositioning
        {
            // SetAttributeValue replaces values in place, so the attributes keep the order set by
            // the defaults. Only layer_priority, and border_name or the borders child, are
            // appended after them.
            var x = CreateDefaultPositionData();

            x.SetAttributeValue("offset_x", t.Position.X);
            x.SetAttributeValue("offset_y", t.Position.Y);

            x.SetAttributeValue("scale_x", t.Scale.Horizontoal);
            x.SetAttributeValue("scale_y", t.Scale.Vertical);

            x.SetAttributeValue("rotation_x", t.Rotation.X);
            x.SetAttributeValue("rotation_y", t.Rotation.Y);
            x.SetAttributeValue("rotation_z", t.Rotation.Z);

            // The model holds crop as a percentage but the XML holds a fraction. For example, Left
            // 25 is written as 0.25.
            x.SetAttributeValue("crop_left", t.Crop.Left / 100d);
            x.SetAttributeValue("crop_right", t.Crop.Right / 100d);
            x.SetAttributeValue("crop_top", t.Crop.Top / 100d);
            x.SetAttributeValue("crop_bottom", t.Crop.Bottom / 100d);
            // One Feather value is written to both the horizontal and the vertical smoothing
            // attribute.
            x.SetAttributeValue("crop_smooth_horizontal", t.Crop.Feather);
            x.SetAttributeValue("crop_smooth_vertical", t.Crop.Feather);

            x.SetAttributeValue("track_from", t.TrackingSource);

            // Saving writes a "borders" child with every preset. A preset with an empty Path
            // becomes a bare "border" element. Otherwise only border_name is written, and it is
            // empty when borders are disabled.
            if (bSerialize)
            {
                x.Add(
                    new XElement("borders",
                        new XAttribute("enabled", t.IsBorderEnabled),
                        new XAttribute("selected_index", t.BorderIndex),
                        t.BorderPresets == null ? null : t.BorderPresets.Select(preset =>
                            new XElement("border",
                                string.IsNullOrEmpty(preset.Path) ? null : new XAttribute("path", preset.Path))
    )));
            }
            else
            {
                x.SetAttributeValue("border_name", t.IsBorderEnabled ? t.BorderPath : string.Empty);
            }

            x.SetAttributeValue("layer_priority", t.ZIndex);
            return x;
        }

        /// <summary>
        /// Loads the previous row options positioning previous values.
        /// </summary> 
        internal void LoadRowOptPositioningPrevValues()
        {
            // if there are 4 row options presets we have row option A, B ,C ,D.
            var simInpData = TheSwitcherPaneData.OutSimInpData;

            // All copies into the simulated input data are bracketed by BeginChanges and
            // FinishChanges. Keep FinishChanges after the loop.
            SwitcherOutXmlMsg.BeginChanges();

            // preset of Row options
            List<IPositioning> ListXENamePerPositioning = new List<IPositioning>();

            TheSwitcherPaneData.RowModels.ForEach(rowOptModel =>
            {
                ListXENamePerPositioning.Add(rowOptModel.Positioning);
            });

            // The index counts every row, including null ones, so row i always maps to slot i + 1
            // and a skipped row leaves its slot untouched.
            foreach (var item in ListXENamePerPositioning.Select((x, i) => new { Value = x, Index = i }))
                if (item.Value != null)
                    simInpData.CopySourceABCDPositionData(RetrievePositioningData(item.Value, false), item.Index + 1, false); // rows are 0 based

            SwitcherOutXmlMsg.FinishChanges();
        }

        /// <summary>
        /// Deserializes the row options color group.
        /// </summary>
        /// <param name="xeStartup">The xe startup.</param>
        public void DeserializeRowOptionsColorGroup(XElement xeStartup)
        {
            if (xeStartup == null)
                return;

            if (xeStartup.Element("rowopts") == null)
                return;

            var rowOptsElement = xeStartup.Element("rowopts");

            if (rowOptsElement.HasElements == false)
                return;

            // If even one "rowopt" element has no attributes, the whole load is abandoned.
            if (rowOptsElement.Elements("rowopt").All(xe => xe.HasAttributes) == false)
                return;

            var simInpData = xeStartup.Element("siminp") == null ? null : xeStartup.Element("siminp").Element("simulated_input");

            // performed by Switcher after creating the new sim input so we're passed the new sim input.
            // we just need to return the state of the positioning data or the sim input may not contain,
            // for example, the switcher inputs, since they may not currently be selected.
            if (simInpData == null)
                return;

            // no need to load these if this is switcher_main and we're
            // loading a startup file; the MixVideoPresetsWithStartup should
            // have put the our data in and used it to create the proper sim input. 
            // to switcher main, this is telling it that it's done.
            if (IsMain == false)
                LoadRowOptionsPositioningData(rowOptsElement);
            
            LoadRowOptionsColorGroups(rowOptsElement, simInpData);
        }

        #region internal methods

        internal void TriggerUndoRedoSaveAll()
        {
            // trigger shortcuts to save current row on all switchers
            // our switchers are first created on the base of the savelist
            // we build one switcher for each entry in the save list
            // we'll take advantage of the save list and set all of our switchers to save with our current state
            // this keeps things simple, we have one trigger to save and one trigger to undo, which saves us room 
            // on the undo/redo dictionary by storing everything into one key/value pair

            shortCuts.TriggerShortcut("switcher_saveall", new ShortcutEventArgs { ShortcutName = "switcher_saveall" });
        }

        /// <summary>
        /// UndoStack and RedoStack are static, so every switcher view model pushes into the same
        /// history.
        /// </summary>
        private static void UndoStackPush(Dictionary<int, XElement> pushItem)
        {
            Debug.WriteLine("UndoStackPush -> Dic<int, XElem>");
            UndoStack.Push(pushItem);
            Debug.WriteLine("UndoStack.Count: " + UndoStack.Count);
        }
        private static void RedoStackPush(Dictionary<int, XElement> pushItem)
        {
            Debug.WriteLine("RedoStackPush -> Dic<int, XElem>");
            RedoStack.Push(pushItem);
            Debug.WriteLine("RedoStack.Count: " + RedoStack.Count);
        }
        #endregion internal methods

        #region internal branch methods

        private void SetupSave()
        {
            _saveAction = new Action(delegate
            {
                Debug.WriteLine("SaveAction:");
                IsUndoRedoSavingAll = true;
                // we wish to fill up our Undo stack with our currently saved states
                // if we have an item in our redo stack, then we just went undo -1     push to undo
                // otherwise, we're fresh and have nothing yet                          do nothing

                if (RedoStack.Count() != 0)
                {
                    if (RedoStack.Count() != 0)
                    {
                        // A new save after an undo moves the top redo entry back onto the undo
                        // stack. The rest of the redo history is then discarded.
                        UndoStackPush(RedoStack.Pop());
                    }
                    RedoStack.Clear();
                }

                Switcher.ListOfTheSwitcherViewModels.ForEach(model =>
                {
                    var eventName = model.SwitcherName + "_save";

                    // AbortUndoRedo is checked for each switcher, so setting it during the loop
                    // stops the remaining save triggers.
                    if (!AbortUndoRedo)
                    {
                        shortCuts.TriggerShortcut(eventName, new ShortcutEventArgs(eventName, true));
                    }
                });

                if (Switcher.bFinishedLoading)
                {
                    if (AnyMainMEPresetChanged)
                    {
                        AnyMainMEPresetChanged = false;
                        Debug.WriteLine("AnyMainMEPresetChanged -> false");
                    }

                    UndoRedoAddedToDict = false;
                    urss.URST = UndoRedoSaveState.UndoRedoSaveType.None;
                    urss.SICT = SaveOriginatingFrom.None;
                }

                // NoLimit is raised only when both stacks hold entries. Every other case reports
                // RedoLimit.
                if (UndoStack.Count() != 0 && RedoStack.Count() != 0)
                {
                    OnUndoRedoChanged(new UndoRedoChangedEventArgs(UndoRedoChangedEventArgs.UndoRedoAction.NoLimit));
                }
                else
                {
                    OnUndoRedoChanged(new UndoRedoChangedEventArgs(UndoRedoChangedEventArgs.UndoRedoAction.RedoLimit));
                }

                if (IsUndoRedoSavingAll)
                {
                    // Saving is deferred by 150 ms only while IsUndoRedoSavingAll is still true
                    // after the triggers above.
                    DeferSaving.Defer(TimeSpan.FromMilliseconds(150), false);
                }
            });

            shortCuts.AttachToShortcut("switcher_saveall", delegate
            {
                // The shortcut only queues the save action in SwitcherUndoRedoSaveMessages instead
                // of running it directly.
                SwitcherUndoRedoSaveMessages.Add(_saveAction);
            });
        }

        private void OnShortcutSave(object sender, ShortcutEventArgs e)
        {
            bool bQuery1 = true;

            _isShortCutSaving = true;
            XElement _theCurrentSavedPreset = null;
            XElement _theCurrentSavedSimInp = null;

            GetPresetState(ref _theCurrentSavedPreset, ref _theCurrentSavedSimInp);

            bool bQuery2 = ShouldSaveAllMaMEsState();

            if (bQuery1 || bQuery2 || urss.URST == UndoRedoSaveState.UndoRedoSaveType.None)
            {
                AnyMainMEPresetChanged = true;

                // The main switcher opens a new history entry. Other switchers add their preset to
                // the top entry under VirtualInputIndex, so one entry holds the state of all
                // switchers.
                if (IsMain)
                {
                    if (urss.URST == UndoRedoSaveState.UndoRedoSaveType.None)
                    {
                        // new save state
                        UndoStack.Clear();
                        // A save with no undo/redo type in progress starts a fresh history.
                        // Earlier undo entries are cleared first.
                        UndoStackPush(new Dictionary<int, XElement> { { VirtualInputIndex, _theCurrentSavedPreset } });
                    }
                    else if (urss.URST == UndoRedoSaveState.UndoRedoSaveType.SaveUndo)
                    {
                        // During an undo (SaveUndo), the main switcher's current state goes to the
                        // redo stack so it can be restored by redo.
                        RedoStackPush(new Dictionary<int, XElement> { { VirtualInputIndex, _theCurrentSavedPreset } });
                    }
                    else
                    {
                        UndoStackPush(new Dictionary<int, XElement> { { VirtualInputIndex, _theCurrentSavedPreset } });

                        if (urss.SICT == SaveOriginatingFrom.MainSourceA && urss.URST == UndoRedoSaveState.UndoRedoSaveType.SaveA2)
                        {
                            // The annotation marks the entry's origin. Undo later checks
                            // Annotation<String>() to decide how many entries to pop.
                            UndoStack.Peek().First().Value.AddAnnotation(SaveOriginatingFrom.MainSourceA.ToString());
                            Debug.WriteLine("UndoStack.Peek().Value.AddAnnotation(SaveOriginatingFrom.MainSourceA.ToString());");
                        }
                        else if (urss.SICT == SaveOriginatingFrom.MainPresetLoad)
                        {
                            UndoStack.Peek().First().Value.AddAnnotation(SaveOriginatingFrom.MainPresetLoad.ToString());
                            Debug.WriteLine("UndoStack.Peek().Value.AddAnnotation(SaveOriginatingFrom.MainPresetLoad.ToString());");
                        }
                    }
                }
                else
                {
                    if (urss.URST == UndoRedoSaveState.UndoRedoSaveType.SaveUndo)
                    {
                        // should add to peek
                        if (RedoStack.Count() != 0)
                        {
                            // Dictionary.Add throws ArgumentException if this switcher already has
                            // a preset in the top redo entry.
                            RedoStack.Peek().Add(VirtualInputIndex, _theCurrentSavedPreset);
                        }
                        else
                        {
                            RedoStackPush(new Dictionary<int, XElement> { { VirtualInputIndex, _theCurrentSavedPreset } });
                        }
                    }
                    else if (UndoStack.Count() != 0)
                    {
                        Dictionary<int, XElement> dictWalker;
                        dictWalker = UndoStack.Peek();
                        // The undo path replaces an existing key here, unlike the redo path above.
                        if (!dictWalker.ContainsKey(VirtualInputIndex))
                        {
                            dictWalker.Add(VirtualInputIndex, _theCurrentSavedPreset);
                        }
                        else
                        {
                            dictWalker[VirtualInputIndex] = _theCurrentSavedPreset;
                        }
                    }
                    else
                    {
                        Switcher.DebuggerBreak();    // there is a case where your UndoStack has no items and you haven't pressed er.. undo 
                    }
                }
            }

            // don't update when undoing presets;
            if (urss.URST != UndoRedoSaveState.UndoRedoSaveType.SaveUndo && urss.URST != UndoRedoSaveState.UndoRedoSaveType.None)
            {
                // The previous preset and sim input are kept only for save types other than
                // SaveUndo and None.
                _previousSavedPreset = _theCurrentSavedPreset;
                _previousSavedSimInp = _theCurrentSavedSimInp;
            }

            _isShortCutSaving = false;
        }

        private void SetupUndo()
        {

            UndoAction = delegate
            {
                // if any no input switchers have changed
                Undoing = true;

                var noInputSwitchersChanged = Switcher.ListOfTheSwitcherViewModels.Any(switMod =>
                {
                    return switMod.IsCurrentSwitcherStateChanged() == true;
                });
                
                // Duplicates are removed before the stack counts below are taken.
                RemoveUndoRedoDuplicate(UndoStack);
                
                // Undo proceeds when the history has entries, or when it is empty but some
                // switcher reports a changed state.
                if ((UndoStack.Count() > 0) || ((UndoStack.Count() == 0) && noInputSwitchersChanged))         // no SaveUndo, RecallPreset / Mix Takes and pressing undo (Do Nothing)
                {
                    urss.SICT = (noInputSwitchersChanged ? SaveOriginatingFrom.MainSourceA : SaveOriginatingFrom.Other);
                    bool bNoRedo = (RedoStack.Count() == 0);
                    bool __SIOT_Other = false;
                    if (bNoRedo)
                    {
                        if (urss.SICT == SaveOriginatingFrom.Other)
                        {
                            if (UndoStack.Count() != 0)
                            {
                                if (UndoStack.Count() != 1)
                                {
                                    var kv = UndoStack.Peek().First();
                                    // An unannotated top entry is discarded. The entry beneath it
                                    // becomes the preset to restore and is also pushed to redo.
                                    if (kv.Value.Annotation<String>() == null)
                                    {
                                        UndoStack.Pop();
                                        if (UndoStack.Count() != 0)
                                        {
                                            RedoStackPush(urss.PresetsToSave = UndoStack.Pop());
                                        }
                                        bNoRedo = false;
                                    }
                                    else
                                    {
                                        urss.PresetsToSave = UndoStack.Pop();
                                    }
                                }
                                else
                                {
                                    urss.PresetsToSave = UndoStack.Pop();
                                }
                            }
                        }
                        else
                        {
                            if (UndoStack.Count() != 0)
                            {
                                // The current state goes to redo first, then the next entry down
                                // becomes the preset to restore.
                                RedoStackPush(UndoStack.Pop());

                                // this means if our count != 0; there is more than one item in the undo stack. we should push back to redo
                                // if our undo stack is not empty on a peek, we push our peek to redo

                                if (UndoStack.Count() != 0)
                                {
                                    // remove our peek if there are duplicates
                                    RemoveUndoRedoDuplicate(UndoStack);

                                    RedoStackPush(urss.PresetsToSave = UndoStack.Pop());
                                    // push Peek
                                }
                            }
                            bNoRedo = false;
                        }
                    }
                    else
                    {

                        if (urss.SICT == SaveOriginatingFrom.Other)
                        {
                            if (RedoStack.Count() != 0)
                            {
                                urss.PresetsToSave = RedoStack.Pop();
                            }

                            // When the undo came from a non-main origin with redo present, redo is
                            // emptied. The popped preset is pushed back after the undo triggers
                            // run.
                            RedoStack.Clear();
                            __SIOT_Other = true;
                        }
                        else if (UndoStack.Count() != 0)
                        {
                            // After a redo, two entries are moved, so the state the redo restored
                            // is stepped back over.
                            if (LastUndoRedoAction == UndoRedoLastAction.Redo)
                            {
                                RedoStackPush(UndoStack.Pop());

                                if (UndoStack.Count() != 0)
                                {
                                    RedoStackPush(urss.PresetsToSave = UndoStack.Pop());
                                }
                            }
                            else
                            {
                                RedoStackPush(urss.PresetsToSave = UndoStack.Pop());
                            }
                        }
                    }

                    // "switcher_ingminxml" is triggered before the per-switcher undo triggers, and
                    // "switcher_startminxml" after them. Keep this order.
                    shortCuts.TriggerShortcut("switcher_ingminxml", new ShortcutEventArgs("switcher_ingminxml", true));

                    Switcher.ListOfTheSwitcherViewModels.ForEach(model =>
                    {
                        var eventName = model.SwitcherName + "_undo";

                        // Undoing is rechecked per switcher, so a handler that clears it stops the
                        // rest of the loop.
                        if (!AbortUndoRedo && Undoing)
                        {
                            shortCuts.TriggerShortcut(eventName, new ShortcutEventArgs(eventName, true));
                        }
                    });


                    // The restored preset is pushed to redo only after every switcher has handled
                    // its undo trigger.
                    if ((bNoRedo || __SIOT_Other) && urss.PresetsToSave != null)
                    {
                        RedoStackPush(urss.PresetsToSave);
                    }
                    
                    // NoLimit is raised only when both stacks hold entries. Otherwise UndoLimit is
                    // reported.
                    if (UndoStack.Count() != 0 && RedoStack.Count() != 0)
                    {
                        OnUndoRedoChanged(new UndoRedoChangedEventArgs(UndoRedoChangedEventArgs.UndoRedoAction.NoLimit));
                    }
                    else
                    {
                        OnUndoRedoChanged(new UndoRedoChangedEventArgs(UndoRedoChangedEventArgs.UndoRedoAction.UndoLimit));
                    }

                    urss.URST = UndoRedoSaveState.UndoRedoSaveType.None;
                    urss.SICT = SaveOriginatingFrom.None;

                    shortCuts.TriggerShortcut("switcher_startminxml", new ShortcutEventArgs("switcher_startminxml", true));

                    // The undo is deferred by 250 ms, after the undo/redo state has been reset to
                    // None.
                    DeferUndoing.Defer(TimeSpan.FromMilliseconds(250), false);

                    LastUndoRedoAction = UndoRedoLastAction.Undo;
                    return;
                }

                // else
                Undoing = false;
                OnUndoRedoChanged(new UndoRedoChangedEventArgs(UndoRedoChangedEventArgs.UndoRedoAction.UndoLimit));
            };

            shortCuts.AttachToShortcut("switcher_undo", (s, e) =>
            {
                // The shortcut works only while the undo button is visible. It raises a Click on
                // the button instead of calling UndoAction directly.
                if (Switcher.BtnExpanderUndo.Visibility == Visibility.Visible)
                {
                    // some action has to be taken or the undo won't be fired...
                    Switcher.BtnExpanderUndo.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }
            });
        }

        private void OnShortcutUndo(object sender, ShortcutEventArgs e)
        {
            // switcher main shortcut takes no qualifier, it's only triggered when no previews have been changed
            // when switcher main is triggered, we trigger the undo action

            // if a preset has been triggered to switch back to switcher main we have to come back and execute
            // UndoAction() after sucessfully recalling a ME preset
            if (IsMain && urss.SICT == SaveOriginatingFrom.Other)
            {
                // When the main switcher is reached with origin Other, its current state is first
                // saved as SaveUndo, which pushes it to redo, and then the preset is loaded.
                urss.URST = UndoRedoSaveState.UndoRedoSaveType.SaveUndo;
                _saveAction();
            }

            // if this happens in the post message received this won't be hit
            LoadUndoRedoPreset();
        }

        #endregion internal branch methods
    }
}
