/*
 * Reacts to control and tab events in the switcher pane by resizing and hiding the source rows A
 * to D, switching between the live set and take layouts, tracking effect-loading animations, and
 * rebinding the pane to another view model when the ME tab index changes. The row layout depends
 * on SwitcherPaneMode, the live set's SourcesCount and whether the pane IsMain, and several
 * methods overwrite each other's heights, so the order of calls decides the final sizes.
 * SwitcherViewModel.IsMETabIndexChanging is shared state: OnMEIndexChanged sets it before
 * rebinding and clears it afterwards, and while it is set, view model notifications and deferred
 * preset saves are suppressed. Output message changes are bracketed by
 * SwitcherOutXmlMsg.BeginChanges and FinishChanges calls. DSK access is split into the background
 * DSK, which is the first one, and the overlays, which are the rest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Components.UI.Controls;
using Components.UI.LiveSetControls.Entities;
using Components.UI.Services.Views;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls.PresetDock;
using Framework.UI;

namespace Components.UI.Switcher
{
    public sealed partial class SwitcherPaneView
    {
        #region controlsEvents

        /// <summary>
        /// Lays out the rows for the live set's source count. It is reached from the live set
        /// model's InfoChanged event, from UpdateMode with a null e, and from SetupMETab with
        /// EventArgs.Empty. In live set mode with Info present, the rows are sized for 2, 3 or 4
        /// sources; 3 and 4 are used only when Versioning.MaxLivesetSources allows them. Outside
        /// live set mode, rows C and D are hidden and SourcesCount is reset to the minimum.
        /// </summary>
        private void LiveSet_InfoChanged(object sender, EventArgs e)
        {
            if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                // First() throws if LiveSet is empty. When Info is null, the rows and the button
                // page are left as they were, but the deferred save at the end can still be
                // queued.
                if (m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info != null)
                {
                    // Only the UpdateMode call passes a null e, so only a mode switch clears the
                    // background T-bar's taking state. SetupMETab passes EventArgs.Empty, which
                    // leaves that state alone.
                    if (e == null)
                    {
                        BackgroundDsk.TBar.IsTaking = false;
                    }

                    // While OnMEIndexChanged is rebinding the pane, the change is not forwarded to
                    // the view model.
                    if (!SwitcherViewModel.IsMETabIndexChanging)
                    {
                        m_ViewModel.LiveSet_InfoChanged(sender, e);
                    }

                    // With two sources, rows A and B keep their spacer and bank label parts, and
                    // rows C and D are hidden by DisableSourceCandD below.
                    if (SourcesCount == 2)
                    {
                        if (HasCrosspoints)
                        {
                            SetVMCButtonVisualProperties(_rowOptions1);
                            SetVMCButtonVisualProperties(_rowOptions2);
                        }

                        // A non-main pane sets every part of row A here. The main pane sets only
                        // the top spacer, the banks row and row B, and leaves row A to
                        // DisableSourceCandD.
                        if (!IsMain)
                        {
                            TopSpacer.Height = new GridLength(9);
                            BanksRow.Height = new GridLength(BankRowHeight);
                            RowAPartA.Height = new GridLength(1);
                            RowAPartB.Height = new GridLength(ButtonRowHeight);
                            RowAPartC.Height = new GridLength(1);
                            RowAPartD.Height = new GridLength(ButtonBankLabelHeight);
                            RowBPartA.Height = new GridLength(2);
                            RowBPartB.Height = new GridLength(ButtonRowHeight);
                            RowBPartC.Height = new GridLength(1);
                            RowBPartD.Height = new GridLength(ButtonBankLabelHeight);
                        }
                        else
                        {
                            TopSpacer.Height = new GridLength(ButtonBankLabelHeight);
                            BanksRow.Height = new GridLength(BankRowHeight);
                            RowBPartA.Height = new GridLength(2);
                            RowBPartB.Height = new GridLength(ButtonRowHeight);
                            RowBPartC.Height = new GridLength(1);
                            RowBPartD.Height = new GridLength(ButtonBankLabelHeight);
                        }

                        // This call comes after the heights above and overrides some of them. For
                        // the main pane, RowBPartA ends at 4 instead of 2 and RowAPartD ends at
                        // 14. For other panes, BanksRow ends at 32 instead of BankRowHeight.
                        DisableSourceCandD();
                    }
                    else if (Versioning.MaxLivesetSources > 2 && SourcesCount == 3)
                    {
                        TopSpacer.Height = new GridLength(0);
                        BanksRow.Height = new GridLength(0);

                        RowAPartA.Height = new GridLength(9);
                        RowAPartB.Height = new GridLength(ButtonRowHeight);
                        RowAPartC.Height = new GridLength(0);
                        RowAPartD.Height = new GridLength(0);

                        RowBPartA.Height = new GridLength(15);
                        RowBPartB.Height = new GridLength(ButtonRowHeight);
                        RowBPartC.Height = new GridLength(0);
                        RowBPartD.Height = new GridLength(0);

                        _rowOptions3.Visibility = Visibility.Visible;
                        if (HasCrosspoints)
                        {
                            SetVMCButtonVisualProperties(_rowOptions1);
                            SetVMCButtonVisualProperties(_rowOptions2);
                            SetVMCButtonVisualProperties(_rowOptions3);
                        }

                        RowCPartA.Height = new GridLength(16);
                        RowCPartB.Height = new GridLength(ButtonRowHeight);
                        RowCPartC.Height = new GridLength(0);
                        RowCPartD.Height = new GridLength(0);

                        BottomSpacer.Height = new GridLength(4);

                        _rowOptions4.Visibility = Visibility.Collapsed;
                        RowDPartA.Height = new GridLength(0);
                        RowDPartB.Height = new GridLength(0);
                        RowDPartC.Height = new GridLength(0);
                        RowDPartD.Height = new GridLength(0);

                        _uniRowCsub.Visibility = Visibility.Collapsed;
                        _uniRowDsub.Visibility = Visibility.Collapsed;

                        ClearActiveIndicatiorSwitcherBtn(0);
                        ClearActiveIndicatiorSwitcherBtn(1);
                        ClearActiveIndicatiorSwitcherBtn(2);
                        ClearActiveIndicatiorSwitcherBtn(3);
                    }
                    else if (Versioning.MaxLivesetSources > 3 && SourcesCount == 4)
                    {
                        if (HasCrosspoints)
                        {
                            BanksRow.Height = new GridLength(2);
                        }
                        else
                        {
                            BanksRow.Height = new GridLength(0);
                        }
                        TopSpacer.Height = new GridLength(3);

                        RowAPartA.Height = new GridLength(1);
                        RowAPartB.Height = new GridLength(ButtonRowHeight);
                        RowAPartC.Height = new GridLength(0);
                        RowAPartD.Height = new GridLength(0);

                        RowBPartA.Height = new GridLength(1);
                        RowBPartB.Height = new GridLength(ButtonRowHeight);
                        RowBPartC.Height = new GridLength(0);
                        RowBPartD.Height = new GridLength(0);

                        _rowOptions3.Visibility = Visibility.Visible;
                        if (HasCrosspoints)
                        {
                            SetVMCButtonVisualProperties(_rowOptions1);
                            SetVMCButtonVisualProperties(_rowOptions2);
                            SetVMCButtonVisualProperties(_rowOptions3);
                        }

                        _rowOptions4.Visibility = Visibility.Visible;
                        if (HasCrosspoints)
                        {
                            SetVMCButtonVisualProperties(_rowOptions1);
                            SetVMCButtonVisualProperties(_rowOptions2);
                            SetVMCButtonVisualProperties(_rowOptions3);
                            SetVMCButtonVisualProperties(_rowOptions4);
                        }

                        _uniRowCsub.Visibility = Visibility.Collapsed;
                        RowCPartA.Height = new GridLength(1);
                        RowCPartB.Height = new GridLength(ButtonRowHeight);
                        RowCPartC.Height = new GridLength(0);
                        RowCPartD.Height = new GridLength(0);

                        _uniRowDsub.Visibility = Visibility.Collapsed;
                        RowDPartA.Height = new GridLength(1);
                        RowDPartB.Height = new GridLength(ButtonRowHeight);
                        RowDPartC.Height = new GridLength(0);
                        RowDPartD.Height = new GridLength(0);

                        ClearActiveIndicatiorSwitcherBtn(0);
                        ClearActiveIndicatiorSwitcherBtn(1);
                        ClearActiveIndicatiorSwitcherBtn(2);
                        ClearActiveIndicatiorSwitcherBtn(3);
                        ClearActiveIndicatiorSwitcherBtn(2);
                        ClearActiveIndicatiorSwitcherBtn(3);
                    }

                    // Redraws the current button page with the new layout. This also runs when
                    // SourcesCount matches none of the branches above (for example 3 while
                    // MaxLivesetSources is 2), and in that case the heights stay as they were.
                    ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, false);
                }
            }
            else
            {
                // Outside live set mode only two rows are used. Rows C and D are hidden first, and
                // then rows A and B get their spacer and label heights.
                DisableSourceCandD();

                if (!IsMain)
                {
                    TopSpacer.Height = new GridLength(11);
                    BanksRow.Height = new GridLength(BankRowHeight);
                    RowAPartA.Height = new GridLength(1);
                    RowBPartA.Height = new GridLength(2);
                }
                else
                {
                    // For the main pane, DisableSourceCandD has just set RowBPartA to 4, and the
                    // line below sets it back to 2.
                    TopSpacer.Height = new GridLength(11);
                    RowBPartA.Height = new GridLength(2);
                }

                RowAPartC.Height = new GridLength(ButtonRowSpacer);
                RowAPartD.Height = new GridLength(ButtonBankLabelHeight);
                RowBPartC.Height = new GridLength(ButtonRowSpacer);
                RowBPartD.Height = new GridLength(ButtonBankLabelHeight);

                SourcesCount = SwitcherViewModel.MinLivesetSources;
            }

            /* When LiveSet mode changes add preset to save queue */
            if (!SwitcherViewModel.IsMETabIndexChanging)
            {
                // DeferSaveToPreset applies its own guards. A call coming from UpdateMode finds
                // IsModeChanging still true, so nothing is queued.
                DeferSaveToPreset();
            }
        }

        /// <summary>
        /// Handles the background toggle's ModeChanged event and refreshes the layout through
        /// UpdateMode. SetupMETab removes this handler when the pane is rebound.
        /// </summary>
        private void ModeChanged(object sender, EventArgs e)
        {
            UpdateMode();

            var mode = ((EffectMixTogglerModel)sender).Mode;
        }

        /// <summary>
        /// Switches between two layouts: live set mode shows the zoom grid and row options, and
        /// take mode shows the take grid and hides rows C and D. IsModeChanging stays true for the
        /// whole method, so saves requested by the nested layout calls are refused by
        /// DeferSaveToPreset.
        /// </summary>
        private void UpdateMode()
        {
            SwitcherOutXmlMsg.BeginChanges();

            m_ViewModel.TheSwitcherPaneData.IsModeChanging = true;
            
            m_ViewModel.UpdateMode();
            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SetupLookAheadPreview();

            CompPreVizAction();

            if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                _zoom_Grid.Visibility = Visibility.Visible;
                _take_Grid.Visibility = Visibility.Collapsed;
                SetRowOptionsVisibility(true);

                // A simple pane has no BackgroundLiveSet (the property returns null when
                // IsSimple), so the live set layout pass is skipped for it.
                if (!IsSimple)
                {
                    LiveSet_InfoChanged(BackgroundLiveSet, null);
                }
            }
            else
            {
                _zoom_Grid.Visibility = Visibility.Collapsed;
                _take_Grid.Visibility = Visibility.Visible;
                SetRowOptionsVisibility(false);
                DisableSourceCandD();
            }

            // Runs after the layout for either mode and before the output changes are finished.
            m_ViewModel.LockHiddenSourceCAndOrD();

            SwitcherOutXmlMsg.FinishChanges();

            // Runs after FinishChanges, while IsModeChanging is still true.
            DisableTakeAndTransitionWhileInEFFECTMode();

            m_ViewModel.TheSwitcherPaneData.IsModeChanging = false;

        }

        /// <summary>
        /// Hides rows C and D by zeroing all four parts of each and collapsing their option
        /// controls. It also adjusts the spacing of rows A and B: the main pane gets 14-pixel label
        /// parts and a 4-pixel gap before B, and other panes get a 32-pixel banks row. Callers that
        /// need other A/B values set them after calling this.
        /// </summary>
        private void DisableSourceCandD()
        {
            if (IsMain)
            {
                RowAPartD.Height = new GridLength(14);
                RowBPartA.Height = new GridLength(4);
                RowBPartD.Height = new GridLength(14);
            }
            else
            {
                BanksRow.Height = new GridLength(32);
                RowBPartA.Height = new GridLength(2);
            }

            RowCPartA.Height = new GridLength(0);
            RowCPartB.Height = new GridLength(0);
            RowCPartC.Height = new GridLength(0);
            RowCPartD.Height = new GridLength(0);
            _rowOptions3.Visibility = Visibility.Collapsed;

            RowDPartA.Height = new GridLength(0);
            RowDPartB.Height = new GridLength(0);
            RowDPartC.Height = new GridLength(0);
            RowDPartD.Height = new GridLength(0);
            _rowOptions4.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// _callingFromThisCode counts nested suspensions. ResumeChanges clamps the count at zero,
        /// so an extra resume has no effect: one suspend followed by two resumes leaves 0, not -1.
        /// </summary>
        private void SuspendChanges() { _callingFromThisCode++; }
        private void ResumeChanges() { _callingFromThisCode--; if (_callingFromThisCode < 0) { _callingFromThisCode = 0; } }
 
        /// <summary>
        /// A mem_upload cache event turns the loading animation on and an fs_copy event turns it
        /// off. Other cache states are ignored.
        /// </summary>
        private void Switcher_SwitcherEffectLoadedEvent(object sender, SwitcherEffectLoaded e)
        {
            if (e.eSC == Switcher.eSwitcherCache.mem_upload)
            {
                SetSwitcherEffectAnimation(e, true);
            }
            else if (e.eSC == Switcher.eSwitcherCache.fs_copy)
            {
                SetSwitcherEffectAnimation(e, false);
            }
        }

        /// <summary>
        /// Compares the loaded effect path, case-insensitively through ToLower, with the live set's
        /// file in live set mode or with the background transition's effect otherwise. It then
        /// checks every overlay DSK transition the same way and sets the loading flag on each
        /// match. Empty or whitespace-only paths never match.
        /// </summary>
        private void SetSwitcherEffectAnimation(SwitcherEffectLoaded e, bool bAnimationON)
        {
            var strEffect = string.Empty;

            if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                LiveSetConfig lsInfo = m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info;
                if (lsInfo != null)
                {
                    if ((ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(lsInfo.FilePath)) && (lsInfo.FilePath.ToLower().Equals(e.strEFXPath.ToLower())))
                    {
                        // The live set entry gets bAnimationON through LivesetLoaded instead of a
                        // loading flag.
                        m_ViewModel.TheSwitcherPaneData.LiveSet.First().LivesetLoaded(bAnimationON);
                    }
                }
            }
            else
            {
                //Effect Animation Preview
                strEffect = (BackgroundDsk.Transition.EffectPath);
                if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(strEffect) && e.strEFXPath.ToLower().Equals(strEffect.ToLower()))
                {
                    BackgroundDsk.Transition.IsLoading = bAnimationON;
                }
            }

            //Overlay Animation Preview
            ControlsHelper.ForEach(OverlayDsks, delegate(IDsk dsk)
            {
                strEffect = (dsk.Transition.EffectPath);
                if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(strEffect) && e.strEFXPath.ToLower().Equals(strEffect.ToLower()))
                {
                    dsk.Transition.IsLoading = bAnimationON;
                }
            });
        }

        /// <summary>
        /// Handles ME tab index shortcuts and ignores events that have no name or no value. It sets
        /// IsMETabIndexChanging, plus AbortUndoRedo once all presets are loaded, before any other
        /// work. Both flags are cleared on every exit path: at once for other shortcut names, or at
        /// the end of the queued dispatcher action for "me_preview_index".
        /// </summary>
        public void OnMEIndexChanged(object sender, ShortcutEventArgs e)
        {
            if (!ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(e.ShortcutName) || e.Value == null)
            {
                return;
            }

            if (Switcher.bLoadedAllSwitcherPreset)
            {
                SwitcherViewModel.AbortUndoRedo = true;
            }

            // Closes the comp bin popup on the UI thread if it is open, before the tab changes.
            NetUtilities.InvokeIfNecessary(() => 
            {
                if (CompBinNotPopup != null && CompBinNotPopup.IsVisible)
                {
                    CompBinNotPopup.Close();
                    CompBinNotPopup.SpecialKeyBoardFocusOn = false;
                }
            });
           
            SwitcherViewModel.IsMETabIndexChanging = true;

            if (Switcher.bFinishedLoading == true)
            {
                // Invoke is synchronous, so ForcePresetSaveIfPending finishes on the UI thread
                // before the tab switch is queued below.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    ForcePresetSaveIfPending();
                }));
            }

            // The shortcut value is offset by one: a value of 2 is compared with a
            // VirtualInputIndex of 3 and, if they differ, passed to SetupMETab as 3.
            if (e.ShortcutName.Equals("me_preview_index") && e.Value is int)
            {
                // BeginInvoke only queues the work, so both flags stay set until it runs. Any save
                // requested in between is refused by DeferSaveToPreset.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Before all presets are loaded, only the first tab opening gets through to
                    // SetupMETab, which then sets bMETabOpenedFirstTime. Later changes in that
                    // period only reset the flags.
                    if (Switcher.bLoadedAllSwitcherPreset == false &&
                        Switcher.bMETabOpenedFirstTime == true)
                    {
                        SwitcherViewModel.IsMETabIndexChanging = false;
                        SwitcherViewModel.AbortUndoRedo = false;
                        return;
                    }

                    if ((((int)e.Value) + 1) != VirtualInputIndex)
                    {
                        SetupMETab(((int)e.Value) + 1);
                    }

                    SwitcherViewModel.IsMETabIndexChanging = false;
                    SwitcherViewModel.AbortUndoRedo = false;
                }));
            }
            else
            {
                SwitcherViewModel.IsMETabIndexChanging = false;
                SwitcherViewModel.AbortUndoRedo = false;
            }
        }

        /// <summary>
        /// Rebinds the pane to the view model for iMEIndex. Once all presets are loaded, it first
        /// detaches the current view model by clearing its composition and save state and unhooking
        /// its preset dock, composition, live set, shortcut and simulated input handlers. It then
        /// connects the new view model, loads its session and reruns the live set layout. IgnMinXml
        /// and StartMinXml bracket the method only when bFinishedLoading is true.
        /// </summary>
        private void SetupMETab(int iMEIndex)
        {
            if (Switcher.bFinishedLoading == true)
            {
                SwitcherOutXmlMsg.IgnMinXml();
            }

            // iMEIndex may equal the count, and that index selects PREVIZSwitcherVIewModel. For
            // example, with 4 view models, indexes 0 to 3 pick from the list, 4 picks PreViz, and
            // 5 skips the rebinding but still sets bMETabOpenedFirstTime.
            if (Switcher.ListOfTheSwitcherViewModels.Count() > 0 &&
                iMEIndex <= Switcher.ListOfTheSwitcherViewModels.Count())
            {
                // The outgoing view model is detached only after every preset has loaded. During
                // loading the pane goes straight to connecting the new one.
                if (Switcher.bLoadedAllSwitcherPreset == true)
                {
                    {
                        m_ViewModel.TheSwitcherPaneData.CompActStatus = CompositionEventArgs.CompositionAction.None;
                        // Each chained assignment clears the value on both the pane data and the
                        // composition.
                        m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetStateWithNames = m_ViewModel.Composition.SaveCurrentPresetStateWithNames = null;
                        m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetState = m_ViewModel.Composition.SaveCurrentPresetState = null;

                        // Remove previous stuff
                        {
                            // Remove Memory Presets
                            m_ViewModel.MemPresetDockModel.MemPresetSaveRequest -= new EventHandler<MemPresetEventArgs>(OnMemPresetSave);
                            m_ViewModel.MemPresetDockModel.MemPresetLoadRequest -= new EventHandler<MemPresetEventArgs>(OnMemPresetLoad);
                            m_ViewModel.MemPresetDockModel.MemPresetRequestDefault -= new EventHandler<MemPresetEventArgs>(OnMemPresetDefault);

                            // Remove Composition stuff
                            m_ViewModel.TheSwitcherPaneData.Composition.CompBinItemUpdateRequestChanged -= new EventHandler<CompBinItemUpdateRequestEventArgs>(CompBinItemUpdateRequestChanged);
                            m_ViewModel.TheSwitcherPaneData.Composition.OpenCompBinChanged -= OpenCompBin;
                            m_ViewModel.TheSwitcherPaneData.Composition.CloseCompBinChanged -= CloseCompBin;
                            // Composition is nulled only after its three handlers are removed,
                            // because they are removed through this reference.
                            m_ViewModel.TheSwitcherPaneData.Composition = null;

                            // Remove Composite ShortCuts
                            m_ShortCuts.RemoveFromShortcut(m_ViewModel.TheSwitcherPaneData.SwitcherName + "_comp_preset_focus_select", OnShortCutCompPresetFocusSelect);
                            m_ShortCuts.RemoveFromShortcut(m_ViewModel.TheSwitcherPaneData.SwitcherName + "_comp_preset_select", OnShortCutCompPresetSelect);

                            // Only non-simple panes have a live set control, so only they had
                            // these two handlers.
                            if (!IsSimple)
                            {
                                BackgroundLiveSet.Model.InfoChanged -= new System.EventHandler(LiveSet_InfoChanged);
                                LiveSet_BKGD_Toggle_Control.Model.ModeChanged -= new System.EventHandler(ModeChanged);
                            }

                            // UNSUBSCRIBE TO VIEWMODEL EVENTS HERE
                            m_ViewModel.ForcePresetSaveChanged -= new EventHandler(ViewModelForcePresetSaveChanged);
                            m_ViewModel.NotifyViewToSave -= new EventHandler(ViewModelNotifyToSave);
                            m_ViewModel.UnLoadPreset -= new EventHandler(ViewModelUnLoadPreset);
                        }

                        // State-change handlers are keyed by name strings built from the outgoing
                        // view model's SwitcherName and ShortcutPrefix. They must be removed
                        // before the pane switches to the new view model, whose names differ.
                        m_ShortCuts.RemoveFromStateChange(m_ViewModel.SwitcherName + "_delegate", OnShortcutStateChanged);
                        m_ShortCuts.RemoveFromStateChange(m_ViewModel.ShortcutPrefix + "_delegate", OnShortcutStateChanged);
                        m_ShortCuts.RemoveFromStateChange(m_ViewModel.ShortcutPrefix + "_auto", OnShortcutStateChanged);
                        m_ShortCuts.RemoveFromStateChange(m_ViewModel.ShortcutPrefix + "_reversed_auto", OnShortcutStateChanged);

                        UnSubscribeToBKGDEvents();

                        FXViewClearShortCutsMacroLogging();

                        DsksEventUnSubsribeSetup();

                        m_ViewModel.TheSwitcherPaneData.SaveUIExtraInfo = null;

                        m_ViewModel.TheSwitcherPaneData.IncSimInpData.SimulatedInputDataChanged -= IncSimInpData_SimulatedInputDataChanged;
                        m_ViewModel.TheSwitcherPaneData.OutSimInpData.SimulatedInputDataChanged -= OutSimInpData_SimulatedInputDataChanged;
                        m_ViewModel.TheSwitcherPaneData.OutSimInpData.LookAheadPreview = null;
                        m_ViewModel.TheSwitcherPaneData.IncSimInpData.LookAheadPreview = null;
                    }
                }

                var theViewModel = iMEIndex < Switcher.ListOfTheSwitcherViewModels.Count() ?
                    Switcher.ListOfTheSwitcherViewModels[iMEIndex] : Switcher.PREVIZSwitcherVIewModel;


                // A non-main pane takes its name, shortcut prefix and view-state name from the new
                // view model. A PreViz pane uses its switcher name, and a virtual input uses "v"
                // plus its index: index 2 gives the pane name "V2SwitcherPane" and the prefix
                // "v2".
                if (!IsMain)
                {
                    this.Name = (theViewModel.SwitcherPaneType == eSwitcherPaneType.PreViz) ?
                        theViewModel.SwitcherName.ToString().UppercaseFirstChar() : "V" + theViewModel.VirtualInputIndex + "SwitcherPane";

                    ShortcutsManager.SetPrefix(this, (theViewModel.SwitcherPaneType == eSwitcherPaneType.PreViz) ?
                        theViewModel.SwitcherName.ToString() : "v" + theViewModel.VirtualInputIndex);

                    ViewStateManager.SetName(this, (theViewModel.SwitcherPaneType == eSwitcherPaneType.PreViz) ?
                        theViewModel.SwitcherName.ToString() : "v" + theViewModel.VirtualInputIndex);

                    // Needed when switching ME tabs
                    VirtualInputIndex = theViewModel.VirtualInputIndex;
                }

                ConnectViewToViewModel(theViewModel);

                LoadSession(SwitcherViewModel.LoadSwitcherXml.FromTabChange);


                var zVITest = m_ViewModel.SwitcherName.ToString();

                // If this pane's "v" column is a VirtualInput column, or its simulated input
                // column is the PREVIZ column, ME follow is reset to source "v" plus SwitInpNum,
                // with no background effect and "fade" as the default.
                if (((m_ColumnList.GetColumnByInternalSwitcherModuleId("v" + SwitInpNum) != null) && (m_ColumnList.GetColumnByInternalSwitcherModuleId("v" + SwitInpNum).Type == ColumnType.VirtualInput)) ||
                    (m_ColumnList.GetColumnByColumnIndex(m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber) != null && m_ColumnList.GetColumnBySwitcherInputNumber(m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber, SwitcherType.Simulated) != null && m_ColumnList.GetColumnBySwitcherInputNumber(m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber, SwitcherType.Simulated).Id.Equals("PREVIZ")))
                {
                    m_ViewModel.TheSwitcherPaneData.MEFollow.SourceASource = "v" + SwitInpNum;
                    m_ViewModel.TheSwitcherPaneData.MEFollow.BCKDEffect = string.Empty;
                    m_ViewModel.TheSwitcherPaneData.MEFollow.BCKDDefaultEffect = "fade";
                }

                // EventArgs.Empty is not null, so the T-bar taking state is kept. When reached
                // from OnMEIndexChanged, IsMETabIndexChanging is still set, so the view model is
                // not notified and no save is queued.
                LiveSet_InfoChanged(null, EventArgs.Empty);
            }

            //bMETabOpenedFirstTime - flag to disable loading switcher view model in the background, because the view is not ready
            if (Switcher.bMETabOpenedFirstTime == false)
            {
                Switcher.bMETabOpenedFirstTime = true;
            }

            // Pairs with IgnMinXml at the start of the method under the same bFinishedLoading
            // check.
            if (Switcher.bFinishedLoading == true)
            {
                SwitcherOutXmlMsg.StartMinXml();
            }
        }

        /// <summary>
        /// While a DSK's positioning is open, this turns on that key's look-ahead preview and
        /// raises its layer priority to 100 in the PREVIEW simulated data (main pane) or the
        /// ME_PREVIEW data (other panes). If the incoming T-bar for that DSK is not at
        /// MIN_MIX_RATE_VALUE, it returns before changing anything.
        /// </summary>
        private void DSK_PositioningOpened(object sender, EventArgs e)
        {
            DskModel dsk = (DskModel)sender;
            string DSK = dsk.LayerPrefix.ToString();
            int dskIndex = dsk.LayerIndex;

            // Don't launch the preview for the fullscreen MT PiP DSK
            double dblTB = m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(dskIndex);
            if (dblTB != (double)eSimInpLimit.MIN_MIX_RATE_VALUE)
            {
                return;
            }

            // Records the forced DSK. DSK_PositioningClosed reads this value and resets it to -1.
            m_ViewModel.ForcedDSKIndex = dskIndex;
            SwitcherOutXmlMsg.BeginChanges();
            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SetupLookAheadPreview4DskKey(DSK, dskIndex, true, false);

            SimulatedInputData SimulatedData = IsMain ? Switcher.AllSimulatedInputData[eSimInpDataType.PREVIEW] :
                                                       Switcher.AllSimulatedInputData[eSimInpDataType.ME_PREVIEW];
            SimulatedData.SetDskLayerPriorityByIndex(dskIndex, 100);
            SwitcherOutXmlMsg.FinishChanges();
        }

        /// <summary>
        /// Restores the DSK's layer priority from its positioning ZIndex. If the DSK prefix appears
        /// in the pipe-joined selected delegates string, the preview is left as it is. Otherwise
        /// the key's look-ahead preview is turned off, passing whether a DSK index was forced when
        /// positioning opened. ForcedDSKIndex is reset to -1 on both paths.
        /// </summary>
        private void DSK_PositioningClosed(object sender, EventArgs e)
        {
            DskModel dsk = (DskModel)sender;
            string SelectedDelegates = m_ViewModel.GetPipedSelectedDelegates();
            string DSK = dsk.LayerPrefix.ToString();
            int dskIndex = dsk.LayerIndex;
            SwitcherOutXmlMsg.BeginChanges();

            SimulatedInputData SimulatedData = IsMain ? Switcher.AllSimulatedInputData[eSimInpDataType.PREVIEW] :
                                                       Switcher.AllSimulatedInputData[eSimInpDataType.ME_PREVIEW];
            SimulatedData.SetDskLayerPriorityByIndex(dskIndex, dsk.Positioning.ZIndex);

            // FinishChanges also runs on this early path, so the BeginChanges above is always
            // matched.
            if (SelectedDelegates.Contains(DSK))
            {
                SwitcherOutXmlMsg.FinishChanges();
                m_ViewModel.ForcedDSKIndex = -1;
                return;
            }

            Components.UI.Shortcuts.Shortcuts.GetShortcuts().GetState(SwitcherName + "_delegate");
            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SetupLookAheadPreview4DskKey(DSK, dskIndex, false, m_ViewModel.ForcedDSKIndex != -1);

            SwitcherOutXmlMsg.FinishChanges();
            m_ViewModel.ForcedDSKIndex = -1;
        }

        #endregion

        public String RowNamedInputSuffix { get; set; }
        public String RowInputSuffix { get; set; }
        /// <summary>
        /// Builds a new list on every read, ordered rows 1 to 4, and includes collapsed rows.
        /// </summary>
        public List<RowOptions_Control> AllRowOptions { get { return new List<RowOptions_Control>() {_rowOptions1, _rowOptions2, _rowOptions3, _rowOptions4, }; } }

        /// <summary>
        /// Attached-property accessors for the foreground brush of each row. The getters cast the
        /// stored value to Brush.
        /// </summary>
        [DebuggerStepThrough]
        public static Brush GetRowAForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(RowAForegroundProperty);
        }

        [DebuggerStepThrough]
        public static void SetRowAForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowAForegroundProperty, value);
        }

        [DebuggerStepThrough]
        public static Brush GetRowBForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(RowBForegroundProperty);
        }

        [DebuggerStepThrough]
        public static void SetRowBForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowBForegroundProperty, value);
        }

        [DebuggerStepThrough]
        public static Brush GetRowCForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(RowCForegroundProperty);
        }

        [DebuggerStepThrough]
        public static void SetRowCForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowCForegroundProperty, value);
        }

        [DebuggerStepThrough]
        public static Brush GetRowDForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(RowDForegroundProperty);
        }

        [DebuggerStepThrough]
        public static void SetRowDForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowDForegroundProperty, value);
        }

        public String ShortcutPrefix
        {
            get
            {
                return m_ViewModel.ShortcutPrefix;
            }
        }
        
        /// <summary>
        /// Null for simple panes. UpdateMode and SetupMETab check IsSimple before touching it.
        /// </summary>
        public LiveSetControls.LiveSet_Control BackgroundLiveSet
        {
            get
            {   
                return IsSimple ? null : LiveSet_BKGD_Toggle_Control.LiveSet;
            }
        }

        /// <summary>
        /// The first DSK is the background one. First() throws if DSKs is empty.
        /// </summary>
        public Interfaces.Views.IDsk BackgroundDsk
        {
            get { return m_ViewModel.TheSwitcherPaneData.DSKs.First(); }
        }

        public Interfaces.Views.IDsk[] AllDsks
        {
            get
            {
                var allD = m_ViewModel.TheSwitcherPaneData.DSKs.ToArray();
                return allD;
            }
        }

        /// <summary>
        /// Every DSK after the background, as a new array on each read. It is empty when only the
        /// background DSK exists.
        /// </summary>
        public Interfaces.Views.IDsk[] OverlayDsks
        {
            get
            {
                return m_ViewModel.TheSwitcherPaneData.DSKs.Skip(1).ToArray();
            }
        }

        public Interfaces.Views.IFTB FTB { get { return ftb_Control; } }
        #region Implementation of ISwitcherCommands

        public bool bSwitcherPanelFinishedLoading { get; set; }

        #endregion

        /// <summary>
        /// Queues a preset save only when loading has finished, all presets are loaded, a defer
        /// action exists, saving is not being ignored, and the pane is in none of these states: tab
        /// change, drag, preset load, mode change, or PreViz prepare, send or take. If any one
        /// condition fails, the request is dropped rather than postponed.
        /// </summary>
        internal void DeferSaveToPreset()
        {
            if (Switcher.bLoadedAllSwitcherPreset &&
                Switcher.bFinishedLoading &&
                m_DeferSaveToPresetAction != null &&
                _ignoreSaveToPreset == false &&
                SwitcherViewModel.IsMETabIndexChanging == false &&
                m_ViewModel.TheSwitcherPaneData.bDragModeEnabled == false &&
                m_ViewModel.TheSwitcherPaneData.IsLoadingPreset == false &&
                m_ViewModel.TheSwitcherPaneData.IsModeChanging == false &&
                m_ViewModel.IsPreparingToSendPreViz == false &&
                m_ViewModel.IsSendingToPreViz == false &&
                m_ViewModel.IsTakingFromPreViz == false)
            {
                // Defer for 3 sec, save it in a queue
                m_DeferSaveToPresetAction.Defer(TimeSpan.FromMilliseconds(3000));
                // Capture who started the preset save
                m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex = m_ViewModel.VirtualInputIndex;

            }
        }


        /// <summary>
        /// The view model's NotifyViewToSave event goes through the same guarded deferral.
        /// SetupMETab unsubscribes this handler when the pane is rebound.
        /// </summary>
        private void ViewModelNotifyToSave(object sender, EventArgs e)
        {
            DeferSaveToPreset();
        }
    }
}
