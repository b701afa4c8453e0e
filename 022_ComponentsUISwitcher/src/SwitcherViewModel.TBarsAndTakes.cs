/*
 * Handles T-bar movement and the take and auto buttons for the background and DSK layers of the
 * switcher pane, and keeps the row buttons in step with the selected sources. Button and
 * transition events from DskModel views are routed by TransitionType to BKGD_Take, DSK_Take,
 * BKGD_Auto or DSK_Auto. These write the outgoing values into TheSwitcherPaneData.OutSimInpData
 * between SwitcherOutXmlMsg.BeginChanges and a FinishChanges call. Incoming T-bar values come
 * through BKGDTBarChanged and DSKTBarChanged, which update lighting, progress bars, TBarPosition
 * and the composition. Most handlers end with DeferSaveToPreset, and all of them share
 * TheSwitcherPaneData, _columnList and ListOfSwitcherRows.
 */
#region Using Directives 
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.FileBrowsers;
using Components.UI.FileBrowsers.AudioFileBrowser;
using Components.UI.LiveSetControls;
using Versioning = Components.UI.Switcher.Entities.Versioning;
using Components.UI.Logger;
using Components.UI.Services;
using Components.UI.Services.Events;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Controllers;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Switcher.Models;
using Components.UI.Switcher.Views.Analog;
using Components.UI.Switcher.Views.DSKs;
using Components.UI.Switcher.Views.Presets;
using Components.UI.Switcher.Views.Scenario;
using Components.UI.Switcher.Views.Sources;
using Components.UI.Switcher.Views.SwitcherVI;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Components.UI.VideoControls.ViewModels.Interface;
using Framework.UI;
using Framework.UI.Localization;
using Framework.UI.Services.Events;
#endregion

namespace Components.UI.Switcher
{
    public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport{

        #region Public Methods

        #region BACKGROUND T-Bar Changed
        /// <summary>
        /// Handle Background T-Bar Change
        /// </summary>
        /// <param name="dNewValue">The value to set the t-bar at</param>
        public void BKGDTBarChanged(double dNewValue)
        {
            // The body runs as a delegate that receives dNewValue as TBarValue; the steps below
            // read TBarValue, except the composition call, which is passed dNewValue, the same
            // number.
            NetUtilities.BeginInvokeIfNecessary<double>((TBarValue) =>
            {
                // With no DSK entries nothing happens at all: no lighting, no progress bar, no
                // TBarPosition update and no preset save.
                if (this.TheSwitcherPaneData.DSKs != null && TheSwitcherPaneData.DSKs.Count() > 0)
                {
                    if (SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                    {
                        // Only the exact endpoints 0 and 1 count as a finished transition, so a
                        // value such as 0.999 skips the ping-pong handling.
                        if (TBarValue == 1
                            || TBarValue == 0)
                        {
                            SwitcherOutXmlMsg.BeginChanges();

                            // Handle Pingpong
                            // xml bkgd trans PP = 0, end bkgd pos = 0, then we need to rev.
                            if (TBarValue == 0
                                && TheSwitcherPaneData.DSKs.First().Transition.PingPong)
                                    TheSwitcherPaneData.DSKs.First().Transition.Reverse = !(TheSwitcherPaneData.DSKs.First().Transition.Reverse);
                            // The ping-pong change is closed with FinishChangesSilently, while the
                            // take and auto paths further down close their groups with
                            // FinishChanges.
                            SwitcherOutXmlMsg.FinishChangesSilently();
                        }
                    }

                    // GetPipedSelectedDelegates returns an object; lighting is set only when it is
                    // a non-blank string, which is split on '|' with only the first segment
                    // tested.
                    object strDelegateRows = this.GetPipedSelectedDelegates();
                    if (strDelegateRows != null && strDelegateRows is string &&
                        strDelegateRows.ToString().IsNOTNullOrEmptyOrEmptySpace())
                    {
                        string[] arrDelegateRows = strDelegateRows.ToString().Split('|');
                        // "background|dsk1" lights "tbar1" on the main pane, but "dsk1|background"
                        // does not, because only the first segment is checked.
                        if (IsMain && (arrDelegateRows[0].Contains("background"))) // m/e 1 tbar 1 only
                            SetTbarLighting("tbar1", strDelegateRows.ToString(), TBarValue, 0);
                    }

                    // The progress bar update is skipped in one case only: an auto has started and
                    // bBKGDTBarPosChanged is explicitly false; a null flag counts as changed.
                    if ((FxViewAction != FXViewEventArgs.FXViewAction.AutoStarted) || (TheSwitcherPaneData.bBKGDTBarPosChanged == null) || (TheSwitcherPaneData.bBKGDTBarPosChanged == true))
                    {
                        // Slot 0 of the deferred progress-bar list is the one the background T-bar
                        // drives.
                        UpdateDSKsPrgBar(0, TBarValue);
                    }

                    TBarPosition = TBarValue;
                    // The property name is passed as a string, so renaming TBarPosition means
                    // changing this literal too.
                    NotifyPropertyChanged("TBarPosition");

                    if (TheSwitcherPaneData.Composition != null)
                        TheSwitcherPaneData.Composition.TBarChanged(TheSwitcherPaneData.eDSK_BGKD, dNewValue);

                    // Every processed background change schedules a preset save.
                    DeferSaveToPreset();
                }
            }, dNewValue);
        }

        /// <summary>
        /// The first value in a burst waits SWITCHER_UI_TBAR_PGRBAR_DEFER milliseconds; a value
        /// that arrives while a deferral is running is passed with a zero delay. ElementAt throws
        /// when Index is past the end of the list.
        /// </summary>
        public void UpdateDSKsPrgBar(int Index, double dTBarValue)
        {
            if (_listOfDeferActPgrBar.ElementAt(Index).IsCurrentlyDeferring())
            {
                _listOfDeferActPgrBar.ElementAt(Index).Defer(TimeSpan.FromMilliseconds(0), dTBarValue);
            }
            else
            {
                _listOfDeferActPgrBar.ElementAt(Index).Defer(TimeSpan.FromMilliseconds(SWITCHER_UI_TBAR_PGRBAR_DEFER), dTBarValue);
            }
        }
        #endregion

        #region DSK T-Bar Changed
        /// <summary>
        /// Handle a DSK t-bar changed event 
        /// </summary>
        /// <param name="eDsk"></param>
        /// <param name="dNewValue"></param>
        public void DSKTBarChanged(eDSK eDsk, double dNewValue)
        {
            // Same selected-delegate test as for the background, except the first segment must
            // name the DSK that moved ("dsk1" to "dsk4"); each match lights "tbar1" on the main
            // pane.
            object strDelegateRows = this.GetPipedSelectedDelegates();
            if (strDelegateRows != null && strDelegateRows is string &&
                strDelegateRows.ToString().IsNOTNullOrEmptyOrEmptySpace())
            {
                string[] arrDelegateRows = strDelegateRows.ToString().Split('|');
                if (IsMain && (arrDelegateRows[0].Contains("dsk1")) && eDsk == TheSwitcherPaneData.eDSK_DSK1) // m/e 1 tbar 1 only
                    SetTbarLighting("tbar1", strDelegateRows.ToString(), dNewValue, 0);
                else if (IsMain && (arrDelegateRows[0].Contains("dsk2")) && eDsk == TheSwitcherPaneData.eDSK_DSK2) // m/e 1 tbar 1 only
                    SetTbarLighting("tbar1", strDelegateRows.ToString(), dNewValue, 0);
                else if (IsMain && (arrDelegateRows[0].Contains("dsk3")) && eDsk == TheSwitcherPaneData.eDSK_DSK3) // m/e 1 tbar 1 only
                    SetTbarLighting("tbar1", strDelegateRows.ToString(), dNewValue, 0);
                else if (IsMain && (arrDelegateRows[0].Contains("dsk4")) && eDsk == TheSwitcherPaneData.eDSK_DSK4) // m/e 1 tbar 1 only
                    SetTbarLighting("tbar1", strDelegateRows.ToString(), dNewValue, 0);
            }

            // Endpoints are compared exactly, so only 0 or 1 reach the auto-complete step.
            if (dNewValue == 0 || dNewValue == 1)
            {
                // Maps the layer to a 1-based index; a layer that is none of the four DSKs gets
                // the DSK count plus one, for example 5 on a main pane with iMain_num_dsks of 4.
                int dskIndex = (eDsk == TheSwitcherPaneData.eDSK_DSK1) ? 1 :
                    (eDsk == TheSwitcherPaneData.eDSK_DSK2) ? 2 :
                    (eDsk == TheSwitcherPaneData.eDSK_DSK3) ? 3 :
                    (eDsk == TheSwitcherPaneData.eDSK_DSK4) ? 4 :
                     (IsMain) ? Switcher.iMain_num_dsks + 1 : Switcher.iME_num_dsks + 1;

                DskAutoComplete(dskIndex);
            }


            // The composition receives every DSK value, not just the endpoints.
            if (TheSwitcherPaneData.Composition != null)
                TheSwitcherPaneData.Composition.TBarChanged(eDsk, dNewValue);

            DeferSaveToPreset();
        }

        /// <summary>
        /// The dsk auto complete call. 
        /// </summary>
        /// <param name="DskIndex">
        /// The dsk index.
        /// </param>
        private void DskAutoComplete(int DskIndex)
        {
        }
        #endregion

        #region Process DSK TBar Position Change
        /// <summary>
        /// Process the DSK TBar position changes.
        /// </summary>
        /// <param name="DSKIndex">
        /// The DSK index.
        /// </param>
        /// <param name="AUTOing">
        /// Determines if it is AUTOing or not 
        /// </param>
        /// <param name="dir">
        /// Determines the direction 
        /// </param>
        private void ProcessDSKTBarPosChange(int DSKIndex, bool AUTOing, Position_Value<TBarDirection> dir)
        {
            // No flags change while a composition action is at Start. DSKIndex is passed to
            // ElementAt, so it is a 0-based position in the DSKs list.
            if (TheSwitcherPaneData.CompActStatus != CompositionEventArgs.CompositionAction.Start)
            {
                if (TheSwitcherPaneData.DSKs != null && TheSwitcherPaneData.DSKs.Count() > 0)
                {
                    // At the top the layer counts as not taken; at the bottom it counts as taken.
                    if (dir.Value == TBarDirection.HELD_AT_TOP)
                    {
                        TheSwitcherPaneData.DSKs.ElementAt(DSKIndex).TBar.HasTaken = false;
                        return;
                    }
                    else if (dir.Value == TBarDirection.AT_BOTTOM)
                    {
                        TheSwitcherPaneData.DSKs.ElementAt(DSKIndex).TBar.HasTaken = true;
                        return;
                    }
                    else if (dir.Value == TBarDirection.GOING_DOWN)
                    {
                        // IsTaking is set only during an auto; a manual drag down or up leaves
                        // both flags unchanged.
                        if (AUTOing && !TheSwitcherPaneData.DSKs.ElementAt(DSKIndex).TBar.IsTaking)
                        {
                            TheSwitcherPaneData.DSKs.ElementAt(DSKIndex).TBar.IsTaking = true;
                            return;
                        }
                    }
                    else if (dir.Value == TBarDirection.GOING_UP)
                    {
                        if (AUTOing && !TheSwitcherPaneData.DSKs.ElementAt(DSKIndex).TBar.IsTaking)
                        {
                            TheSwitcherPaneData.DSKs.ElementAt(DSKIndex).TBar.IsTaking = true;
                            return;
                        }
                    }
                    else if (dir.Value == TBarDirection.HELD_IN_MIDDLE)
                    {
                        // Stopping part way clears IsTaking, so the next auto movement sets it
                        // again.
                        TheSwitcherPaneData.DSKs.ElementAt(DSKIndex).TBar.IsTaking = false;
                    }
                }
            }
        }
        #endregion

        #region Check Color Group 
        /// <summary>
        /// Check the matching color group buttons in the switcher view. 
        /// </summary>
        private void CheckColorGroup()
        {
            // Rows 0 and 1 are tied to the outgoing Source A and Source B; a source with no
            // matching column leaves its row without a notification.
            if (TheSwitcherPaneData.RowModels == null || TheSwitcherPaneData.RowModels.Count() == 0) { return; }

            {
                // The braces scope each column variable so that both blocks can use the same name.
                var column = _columnList.GetColumnByInternalSwitcherModuleId(TheSwitcherPaneData.OutSimInpData.SourceASource);
                if (column != null)
                {
                    // Notify the switcher row
                    TheSwitcherPaneData.RowModels.ElementAt(0).SendNotificationOfSilentRowChanged(ListOfSwitcherRows.ElementAt(0).RowNamedInput, column.Id);
                }
            }

            {
                var column = _columnList.GetColumnByInternalSwitcherModuleId(TheSwitcherPaneData.OutSimInpData.SourceBSource);
                if (column != null)
                {
                    // Notify the switcher row
                    TheSwitcherPaneData.RowModels.ElementAt(1).SendNotificationOfSilentRowChanged(ListOfSwitcherRows.ElementAt(1).RowNamedInput,column.Id);
                }
            }
        }
        #endregion

        #region Set SwitcherButton State
        /// <summary>
        /// Set switcher button state. 
        /// </summary>
        /// <param name="ShortcutRow">
        /// The rows shortcut input 
        /// </param>
        /// <param name="Source">
        /// The source to set state. 
        /// </param>
        public void SetSwitcherButtonState(string ShortcutRow, string Source)
        {
            // Every row whose named or plain input matches ShortcutRow is updated, not just the
            // first one found.
            ListOfSwitcherRows.ForEach(switcherRow =>
                {
                    if ((switcherRow != null) && (switcherRow.RowNamedInput.Equals(ShortcutRow) || switcherRow.RowInput.Equals(ShortcutRow)))
                    {
                        var column = _columnList.GetColumnByInternalSwitcherModuleId(Source);
                        // The named shortcut gets the column Id and the plain one its ColumnIndex;
                        // a source with no column falls back to the "black" column for both.
                        shortCuts.SetState(switcherRow.RowNamedInput, (column != null) ? column.Id : _columnList.GetColumnByName("black").Id);
                        shortCuts.SetState(switcherRow.RowInput, (column != null) ? column.ColumnIndex : _columnList.GetColumnByName("black").ColumnIndex);
                        // The raw column, which may be null, is passed on, so the handler sees an
                        // unknown source as null rather than as black.
                        OnRowButtonSetState(switcherRow.RowInput + "_button", column);
                    }
                });
        }
        #endregion

        #region UpdateSwitcherButton ColorGroupState
        /// <summary>
        /// Set switcher button state for color group. 
        /// </summary>
        /// <param name="ShortcutRow">
        /// The rows shortcut input 
        /// </param>
        /// <param name="Source">
        /// The source to set state. 
        /// </param>
        public void UpdateSwitcherButtonColorGroupInfo(string ShortcutRow, string Source)
        {
            ListOfSwitcherRows.ForEach(switcherRow =>
            {
                if ((switcherRow != null) && (switcherRow.RowNamedInput.Equals(ShortcutRow) || switcherRow.RowInput.Equals(ShortcutRow)))
                {
                    var column = _columnList.GetColumnByInternalSwitcherModuleId(Source);
                    // Selection falls back to the "black" column, but the frame-buffer name and
                    // index below change only for a known column, so an unknown source keeps the
                    // previous frame buffer.
                    switcherRow.SelectedInput = (column != null) ? column.ColumnIndex : _columnList.GetColumnByName("black").ColumnIndex;
                    switcherRow.SelectedNameInput = (column != null) ? column.Id : _columnList.GetColumnByName("black").Id;

                    if (column != null)
                    {
                        // Indexes ListOfSwitcherRows by RowIndex, which relies on each row's
                        // RowIndex being its position in the list.
                        this.ListOfSwitcherRows[switcherRow.RowIndex].CurrentFrmBfrName = column.Id;
                        this.ListOfSwitcherRows[switcherRow.RowIndex].CurrentFrmBfrIndex = column.ColumnIndex;
                    }
                }
            });
        }
        #endregion

        #region Switchers Is Connected to Switcher View
        /// <summary>
        /// Handle Switchers Is Connected to Switcher View
        /// </summary>
        /// <param Name="sender">The object in which the event is being called.</param>
        /// <param Name="e">The event args</param>
        void OnSwitcherViewModelConnectedChanged(Object sender, EventArgs e)
        {
            // The sender is cast to SwitcherViewModel, so any other sender throws; senders with
            // VirtualInputIndex 0 are ignored.
            if (((SwitcherViewModel)sender).VirtualInputIndex != 0)
            {
                // When this view model raises the event it becomes connected; when another one
                // does, this one disconnects. The pane data is written only when the flag actually
                // changes.
                if (sender == this)
                {
                    if (_connectedToSwitcherView == false)
                    {
                        TheSwitcherPaneData.ConnectedToSwitcherView = _connectedToSwitcherView = true;
                    }
                }
                else
                {
                    // If this view model is connected, and the switcher doesn't was set to this switcher view model, then update the switcher value.
                    if (_connectedToSwitcherView == true)
                    {
                        TheSwitcherPaneData.ConnectedToSwitcherView = _connectedToSwitcherView = false;
                    }
                }
            }
        } 
        #endregion

        internal void DSK_TakePushed(object sender, TBarEventArgs e)
        {
            // Views that are not a DskModel are ignored.
            DskModel dsk = e.View as DskModel;
            if (dsk != null)
            {
                if (dsk.TransitionType == eTransitionTypes.Bkgd && SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                {
                    // A cut requested while the background T-bar is not at 0 goes through
                    // PerformTBarAtZeroAndBKGDTake; any other background take calls BKGD_Take.
                    if (TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl != 0
                       && ControlsHelper.FastEquals(dsk.Transition.EffectPath, "cut"))
                    {
                        PerformTBarAtZeroAndBKGDTake();
                    }
                    else
                    {
                        BKGD_Take(dsk.TransitionType, e.View.ShortcutPrefix);
                    }
                }
                else if (dsk.TransitionType == eTransitionTypes.Dsk)
                {
                    // Only the DSK branch saves to the preset here; the background branch does
                    // not.
                    DSK_Take(dsk.TransitionType, e.View.ShortcutPrefix, dsk.Transition.SourceIndex, dsk.LayerIndex);
                    DeferSaveToPreset();
                }
            }
        }
        
        /// <summary>
        /// Views that are not a DskModel are ignored; the save at the end runs for every DskModel,
        /// even when neither branch matched.
        /// </summary>
        internal void DSK_AutoPushed(object sender, TBarEventArgs e)
        {
            DskModel dsk = e.View as DskModel;
            if (dsk != null)
            {
                
                if (dsk.TransitionType == eTransitionTypes.Bkgd && SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                {
                  
                    // The T-bar's IsReverse is passed as the direction and the transition's
                    // Reverse as the ping-pong reverse, and an effect named "Cut" turns the auto
                    // into a take.
                    BKGD_Auto(dsk.TransitionType,
                                      TheSwitcherPaneData.SwitcherName.ToString(),
                                      e.TBar.IsReverse,
                                      dsk.Transition.Reverse,
                                      ((IDsk)e.View).Transition.Speed,
                        ControlsHelper.FastEquals(dsk.EffectName, "Cut"));

                }
                else if (dsk.TransitionType == eTransitionTypes.Dsk)
                {
                    DSK_Auto(dsk.TransitionType,
                        dsk.LayerPrefix.ToString(),
                        dsk.Transition.SourceIndex,
                        e.TBar.IsReverse,
                        ((IDsk)e.View).Transition.Speed,
                        dsk.LayerIndex,
                        ControlsHelper.FastEquals(dsk.EffectName, "Cut"));
                }

                
                DeferSaveToPreset();
            }
        } 

        internal void Transition_Changed(object sender, TransitionChangeEventArgs e)
        {
            // The hard cast throws when the model is not a DskModel; background transitions are
            // ignored in LiveSet mode.
            DskModel dsk = (DskModel)e.Model;
            if (dsk.TransitionType == eTransitionTypes.Bkgd && SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                return;
   

            ITransition transition = e.Transition;
            // Forwards the effect, direction, speed, source, layer and both audio paths to the
            // overload with the same name.
            Transition_Changed(dsk.TransitionType, 
                dsk.ShortcutPrefix, 
                transition.EffectPath, 
                transition.Reverse, 
                transition.Speed,
                transition.SourceIndex,
                dsk.LayerIndex, transition.AudioPathFwd, transition.AudioPathRev);
            DeferSaveToPreset();
        }

        void DskModel9BinOverlayEffectChanged(object sender, PropertyChangedEventArgs e)
        {
            // The effect bin page is refreshed only after all presets have loaded and only for
            // IconImageSource changes.
            if (Switcher.bLoadedAllSwitcherPreset && 
                ControlsHelper.FastEquals(e.PropertyName, "IconImageSource"))
            {
                UpdateEffectBingPage();
            }
        }

        internal void Positioning_Changed(object sender, PositioningChangedEventArgs e)
        {
            // -1 marks whichever of the DSK index or the row index does not apply to the view that
            // raised the change.
            int DskIndex = -1;
            int RowIndex = -1;
            List<int> PlaceHolderList = new List<int>();

            if (e != null && e.View is IDsk)
            {
                DskIndex = ((IDsk)e.View).LayerIndex;
                // Positioning changes caused by a tab-change load are not sent back out.
                if (this.LoadSwitcherXmlStatus != LoadSwitcherXml.FromTabChange)
                {
                    Positioning_Changed(DskIndex, RowIndex, e.ChangeType, e.Positioning);
                }
            }
            else if (e.View is RowOptionsModel)
            {
                // The row index is raised by one to match the row numbering of the session XML.
                RowIndex = ((RowOptionsModel)e.View).RowIndex + 1; // To Match Session XML Row Input

                // A change to the row equal to SourcesCount fans out to every row from
                // SourcesCount up to 4 inclusive; for example, with SourcesCount 2, rows 2, 3 and
                // 4 all receive it.
                if (RowIndex == TheSwitcherPaneData.SourcesCount)
                {
                    for (int i = TheSwitcherPaneData.SourcesCount; i <= 4; i++)
                    {
                        PlaceHolderList.Add(i);
                    }
                }
                else
                {
                    PlaceHolderList.Add(RowIndex);
                }

                if (this.LoadSwitcherXmlStatus != LoadSwitcherXml.FromTabChange)
                {
                    // Row changes are grouped between BeginChanges and FinishChanges, while the
                    // single DSK change above is not.
                    SwitcherOutXmlMsg.BeginChanges();
                    PlaceHolderList.ForEach(rowIndex =>
                            {
                                Positioning_Changed(DskIndex, rowIndex, e.ChangeType, e.Positioning);
                            });

                    SwitcherOutXmlMsg.FinishChanges();
                }
            }

            // The save runs for any event outside a preset load, even when no branch matched.
            if (!TheSwitcherPaneData.IsLoadingPreset)
                DeferSaveToPreset();
        }
       

        internal void BKGD_Take(eTransitionTypes eTT, string strDSKPrefix)
        {          
            if (eTT == eTransitionTypes.Bkgd && SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
            {
                // A background take in Dsk mode swaps program and preview and then stops the
                // effect audio for both of its slots.
                SwapProgPrevXML();        
                //Stop Audio for this Cut;
                StopEffectAudio(TheSwitcherPaneData.iBkgdIndex - VirtualInputIndex);
                // The second audio slot lies iTotalNumberOfDSKs past the first; for example,
                // iBkgdIndex 0, 4 DSKs and VirtualInputIndex 0 give slots 0 and 4.
                StopEffectAudio(TheSwitcherPaneData.iBkgdIndex + Switcher.iTotalNumberOfDSKs - VirtualInputIndex);
            }
        }
        
        internal void DSK_Take(eTransitionTypes eTT, string strDSKPrefix, int SourceIndex, int LayerIndex)
        {
            // Base index for the DSK's audio slots, used at the end of the DSK take.
            int iDirectFromSource = TheSwitcherPaneData.iBkgdIndex + LayerIndex;

            if (eTT == eTransitionTypes.Dsk || eTT == eTransitionTypes.Bin)
            {
                string strDSKForShortCut = TheSwitcherPaneData.SwitcherName + "_" + strDSKPrefix;
                TBarDirection dir;
                var grabDsk = new List<string>();
                // For a bin whose prefix contains '_', only the last segment is grabbed; for
                // example, "a_dsk2" grabs "dsk2".
                grabDsk.Add((eTT == eTransitionTypes.Bin && strDSKPrefix.Contains('_')) ? strDSKPrefix.Split('_').Last() : strDSKPrefix);
                GrabTbar(grabDsk);
                // Layers 1 to 4 read their own direction entry; any other layer index reads the
                // FTB entry.
                dir = TheSwitcherPaneData.IncSimInpData.TBarDirections[(LayerIndex == 1) ? eDSK_DSK1 :
                                                                        (LayerIndex == 2) ? eDSK_DSK2 :
                                                                        (LayerIndex == 3) ? eDSK_DSK3 :
                                                                        (LayerIndex == 4) ? eDSK_DSK4 : eDSK_FTB]
                                                                        .Value;

                bool? isReverse = FigureOutDirectionForDSK(dir, strDSKForShortCut, true); 

                // When no direction can be derived, the take goes to the nearer endpoint: a
                // position of 0.7 gives true (end at 1), and 0.3 gives false (end at 0).
                if (isReverse == null)
                {
                    double dskValue = TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(LayerIndex);
                    isReverse = (dskValue.roundValue(0.01) >= 0.5) ? true : false;
                }
                else if (TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(LayerIndex) == 0)
                {
                    isReverse = true;
                }
                
                SwitcherOutXmlMsg.BeginChanges();
                // The lambda is invoked at once; it only groups the writes. GetColumn must find
                // SourceIndex, or reading SwitcherModuleId fails.
                new Action(() =>
                    {
                        string strSwitcherModuleId = string.Empty;
                        strSwitcherModuleId = this._columnList.GetColumn(SourceIndex).SwitcherModuleId;

                        if (eTT == eTransitionTypes.Dsk)
                        {
                            // Only a DSK take changes the source, and only when it differs from
                            // the current one; a bin take keeps its source.
                            if (!TheSwitcherPaneData.OutSimInpData.GetDSKSourceByIndex(LayerIndex).Equals(strSwitcherModuleId))
                            {
                                TheSwitcherPaneData.OutSimInpData.SetDSKSourceByIndex(LayerIndex, strSwitcherModuleId);
                            }
                        }                       

                        if (isReverse.Value)
                        {
                            TheSwitcherPaneData.OutSimInpData.SetDSKTBarPositionByIndex(LayerIndex, 1, false);//1. This is what forces the T-bar change to the right value
                        }
                        else
                        {
                            TheSwitcherPaneData.OutSimInpData.SetDSKTBarPositionByIndex(LayerIndex, 0, false);//1. This is what forces the T-bar change to the right value
                        }
                        // The position jump comes first and the speed of 0 second, as the inline
                        // notes say; smoothing, barrier and animation values are then written to
                        // finish the take.
                        TheSwitcherPaneData.OutSimInpData.SetDSKTBarSpeedByIndex(LayerIndex, 0, false);//2. This forces the stop of the T-bar moving
                        TheSwitcherPaneData.OutSimInpData.SetDSKTBarSmoothByIndex(LayerIndex, 0);//Smoothness is 0
                        TheSwitcherPaneData.OutSimInpData.SetDSKTBarBarrierByIndex(LayerIndex, -1);//barrier is -1 for the same reason it is in auto mode
                        TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSmoothnessByIndex(LayerIndex, -1);
                        TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSpeedByIndex(LayerIndex, 1000);
                    })();
                SwitcherOutXmlMsg.FinishChanges();

                // Effect audio is stopped only for a DSK take, not for a bin take.
                if (eTT == eTransitionTypes.Dsk)
                {
                    //Stop Audio for this Cut;
                    StopEffectAudio(iDirectFromSource - VirtualInputIndex);
                    StopEffectAudio(iDirectFromSource + Switcher.iTotalNumberOfDSKs - VirtualInputIndex);
                }
            }
        }
        internal bool GetIfDskAutoingByIndex(int iIndex)
        {
            return TheSwitcherPaneData.IncSimInpData.GetIfDskAutoingByIndex(iIndex);
        }

        private void BKGDAUTOComplete()
        {
            // Nothing is done while a composition auto has started.
            if (TheSwitcherPaneData.CompActStatus != CompositionEventArgs.CompositionAction.AutoStarted)
            {

                // Slot 0 is checked against the incoming Source A and slot 1 against Source B, and
                // the row buttons are then refreshed through CheckColorGroup.
                CheckIfNeedToUpdateOutgoingSourceAOrSourceB(TheSwitcherPaneData.IncSimInpData.SourceASource, 0);
                CheckIfNeedToUpdateOutgoingSourceAOrSourceB(TheSwitcherPaneData.IncSimInpData.SourceBSource, 1);

                CheckColorGroup();

                // -1 means no previous autoplay transition; on the main pane it is cleared back to
                // -1 in its own silent group.
                if (IsMain && _previousTransitionIndex != -1)
                {
                    SwitcherOutXmlMsg.BeginChanges();
                    ((ISwitcherPane)this).SetAutoPlayTransition(-1);
                    SwitcherOutXmlMsg.FinishChangesSilently();
                }
            }
        }

        private void BKGD_Auto(eTransitionTypes eTT, string strDSKPrefix, bool IsReverse, bool IsPingPongReverse, double Speed, bool IsCUT = false)
        {
            if (eTT == eTransitionTypes.Bkgd && SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
            {
              
                TBarDirection dir = TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_BGKD].Value;

                // A negative speed stops here before any state is written.
                if (Speed < 0)
                {
                    //if somehow the UI sends us a negative number, break into the debugger and bail before an unmanaged exception happens in the libs
                    Switcher.DebuggerBreak();
                    return;
                }
                // A reverse request is dropped when the bar is held at the top.
                if (IsReverse) IsReverse = (dir != TBarDirection.HELD_AT_TOP);
                // Speed 2 gives 0.5, or -0.5 when reversed; a Speed of 0 gives infinity, which the
                // check below turns into a take.
                double dTmpSpeed = 1 / ((IsReverse ? -1 : 1) * Speed); // speed calculation


                // The first DSK entry's transition speed times the frame rate is compared to 2;
                // for example, 0.05 at 30 frames gives 1.5, so the auto is treated as instant.
                bool isInstant = TheSwitcherPaneData.DSKs[0].Transition.Speed * SwitcherProperties.Framerate <= 2;
                
                // An infinite speed, a zero speed at the top, a cut or an instant transition
                // triggers the "<SwitcherName>_take" shortcut instead, and returns before
                // BeginChanges, so no group is left open.
                if (((double.IsInfinity(dTmpSpeed) || (dir == TBarDirection.HELD_AT_TOP) && (Math.Sign(Speed) == -1 || Speed == 0)) || IsCUT) || isInstant)
                {
                    shortCuts.TriggerShortcut(TheSwitcherPaneData.SwitcherName + "_take", new ShortcutEventArgs { SenderName = "ui.switcher" });
                    return;
                    // This fixes the exception in the left part of the method when AUTOing at 0 and we don't want to change any variables
                }

                
                
                //BRACKETS ensure it doesn't include the processing of _columnList or the processing of SAB local variables when checking to see if it needs undo saving.
                {
                    // The undo snapshot is taken now, before any auto values are written, and the
                    // queued action stores that pre-auto state.
                    if (Versioning.SwitcherUndo == true && IsMain == true && IsCurrentSwitcherStateChanged())
                    {
                        //store the saveMaMEPreset to send to MaMEsLib
                        Dictionary<XElement, XElement> SaveMaMEPreset = GetMaMEsCurrentPresetState();

                        SwitcherUndoRedoSaveMessages.Add(new Action(() =>
                        {
                            urss.URST = UndoRedoSaveState.UndoRedoSaveType.SaveA2;
                            urss.SICT = SaveOriginatingFrom.MainSourceA;

                            urss.PresetToSave = SaveMaMEPreset;
                        }));

                        TriggerUndoRedoSaveAll();
                    }
                }

                SwitcherOutXmlMsg.BeginChanges();
                // The background T-bar is grabbed inside the same change group as the values
                // below.
                GrabTbar(new List<string>() { "background" });
                TheSwitcherPaneData.OutSimInpData.BKGDTBarReverse = IsPingPongReverse;
                // Pressing auto while the bar is already moving stops it: speed 0, no smoothing
                // and barrier -1, with the effect audio stopped and AUTOing set to null.
                if (dir == TBarDirection.GOING_DOWN || dir == TBarDirection.GOING_UP)
                {
                    TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl = 0;
                    TheSwitcherPaneData.OutSimInpData.BKGDTBarSmoothStr = "0.0";
                    TheSwitcherPaneData.OutSimInpData.BKGDTBarBarrierStr = "-1.0";
                    // SwitcherVI panes take the barrier and smoothing without decimals and also
                    // clear the auto direction.
                    if (SwitcherPaneType == eSwitcherPaneType.SwitcherVI)
                    {
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarBarrierStr = "-1";
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarSmoothStr = "0";
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarAutoDirn = false;
                    }
                    StopEffectAudio(TheSwitcherPaneData.iBkgdIndex - VirtualInputIndex);
                    StopEffectAudio(TheSwitcherPaneData.iBkgdIndex + Switcher.iTotalNumberOfDSKs - VirtualInputIndex);

                    SetAUTOing(null);
                }
                else
                {
                    if (SwitcherPaneType == eSwitcherPaneType.SwitcherVI)
                    {
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarBarrierStr = "-1";
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarSmoothStr = "0";
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarAutoDirn = false;

                        if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                        {
                            TheSwitcherPaneData.OutSimInpData.BKGDTBarSwapAtEnd = false;
                            bool? isReverse =  FigureOutDirectionForDSK(dir, strDSKPrefix, false);
                            if (!IsReverse && isReverse != null && !isReverse.Value)
                            {
                                dTmpSpeed *= -1;
                            }
                        }
                        else
                        {
                            // Outside LiveSet, a SwitcherVI pane swaps at the end of the auto.
                            TheSwitcherPaneData.OutSimInpData.BKGDTBarSwapAtEnd = true;
                        }
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl = dTmpSpeed;
                    }

                    else
                    {
                        // Other pane types get the signed speed with smoothing "0" and barrier
                        // "-1.0".
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl = dTmpSpeed;
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarSmoothStr = "0";
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarBarrierStr = "-1.0";
                    }

                    // Audio plays only when the bar leaves an endpoint toward the other: from the
                    // top with a positive speed using IsPingPongReverse, or from the bottom with a
                    // negative speed using its inverse.
                    if (dir == TBarDirection.HELD_AT_TOP && Math.Sign(dTmpSpeed) == 1)
                        PlayEffectAudio(TheSwitcherPaneData.iBkgdIndex - VirtualInputIndex, IsPingPongReverse);
                    else if (dir == TBarDirection.AT_BOTTOM && Math.Sign(dTmpSpeed) == -1)
                        PlayEffectAudio(TheSwitcherPaneData.iBkgdIndex - VirtualInputIndex, !IsPingPongReverse);

                    // AUTOing is set to true only when an auto starts, and to null when a moving
                    // bar is stopped.
                    SetAUTOing(true);
                }

                // Closes the group opened before GrabTbar, after every background value has been
                // written.
                SwitcherOutXmlMsg.FinishChanges();               
            }
        }

        #endregion
    }
}
