/*
 * Wires a switcher pane's background toggle, its downstream key controls and their model events,
 * and routes edits into a deferred preset save. The setup methods pick what to configure from
 * IsSimple, IsMain and the per-pane key counts on Switcher. DSKsSetup assigns models to up to four
 * key controls and then calls DsksEventSubscribeSetup, whose handlers for transition, auto-take
 * and positioning changes call DeferSaveToPreset. Those handlers skip the save while the view
 * model flags an ME tab index change. DsksEventUnSubsribeSetup repeats the subscribe gating to
 * detach the same controls, and SourcesChangesSetup hooks the incoming and outgoing simulated
 * input data.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Components.UI.Controls;
using Components.UI.LiveSetControls;
using Components.UI.Services.Views;
using Components.UI.Styles;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Switcher.Models;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Interaction logic for SwicherPaneView.xaml
    /// </summary>
    public sealed partial class SwitcherPaneView : BaseSwitcherPaneView, ISwitcherView, ISwitcherPaneShortCuts, IVirtualInput, ISwticherViewPane
    {
        /// <summary>
        /// Runs when a key's transition settings change. While IsMETabIndexChanging is set, the
        /// event is dropped and no save is scheduled; otherwise the save is deferred rather than
        /// written on the spot.
        /// </summary>
        private void Transition_Changed(object sender, TransitionChangeEventArgs e)
        {
            // dont save to preset anymore
            if (SwitcherViewModel.IsMETabIndexChanging) return;

            DeferSaveToPreset();
        }

        /// <summary>
        /// Same guard as Transition_Changed, applied to an auto take on a key's T-bar.
        /// </summary>
        private void TBar_AutoTakePushed(object sender, TBarEventArgs e)
        {
            // dont save to preset anymore
            if (SwitcherViewModel.IsMETabIndexChanging) return;

            DeferSaveToPreset();
        }

        /// <summary>
        /// Same guard as Transition_Changed, applied to key position edits.
        /// </summary>
        private void Positioning_Changed(object sender, PositioningChangedEventArgs e)
        {
            // dont save to preset anymore
            if (SwitcherViewModel.IsMETabIndexChanging) return;

            DeferSaveToPreset();
        }
        

        /// <summary>
        /// The simple layout uses the compact rocker and the full layout uses the live-set toggle.
        /// Both get the Name "LiveSet_BKGD_Toggle_Control", so a lookup by that name finds
        /// whichever one is active. Both are stretched and placed in grid column 3, so the two
        /// layouts occupy the same cell.
        /// </summary>
        internal void BKGDControlSetup()
        {
            if (IsSimple)
            {
                RockerDsk.Name = "LiveSet_BKGD_Toggle_Control";
                ViewStateManager.SetName(RockerDsk, "comapct_background_transition");
                RockerDsk.HorizontalAlignment = HorizontalAlignment.Stretch;
                RockerDsk.VerticalAlignment = VerticalAlignment.Stretch;
                Grid.SetColumn(RockerDsk, 3);
            }
            else
            {
                LiveSet_BKGD_Toggle_Control.Name = "LiveSet_BKGD_Toggle_Control";
                ViewStateManager.SetName(LiveSet_BKGD_Toggle_Control, "live_set_dsk_combo");
                // The two-way binding with a PropertyChanged trigger keeps the spinner's XValue
                // and the live set's XOffset in step on every change from either side, not only
                // when focus is lost.
                var bindingv = new Binding("XValue")
                {
                    Source = LiveSet_Position_Spinner,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                LiveSet_BKGD_Toggle_Control.LiveSet.SetBinding(
                    LiveSet_Control.XOffsetProperty, bindingv);

                // The binding variable is reused for the Y axis, tying YValue to YOffset in the
                // same way.
                bindingv = new Binding("YValue")
                {
                    Source = LiveSet_Position_Spinner,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                LiveSet_BKGD_Toggle_Control.LiveSet.SetBinding(
                    LiveSet_Control.YOffsetProperty, bindingv);

                // The main pane allows only Dsk mode. Any other pane allows InputX2 when the pane
                // data reports IsNX1440, and Aux otherwise. Both branches set a zero margin.
                if (IsMain)
                {
                    LiveSet_BKGD_Toggle_Control.AllowedModes = SwitcherConfigurationMode.Dsk;
                    LiveSet_BKGD_Toggle_Control.Margin = new Thickness(0, 0, 0, 0);
                }
                else
                {
                    LiveSet_BKGD_Toggle_Control.AllowedModes =
                        m_ViewModel.TheSwitcherPaneData.IsNX1440
                        ? SwitcherConfigurationMode.InputX2
                        : SwitcherConfigurationMode.Aux;
                    LiveSet_BKGD_Toggle_Control.Margin = new Thickness(0, 0, 0, 0);
                }
                LiveSet_BKGD_Toggle_Control.HorizontalAlignment = HorizontalAlignment.Stretch;
                LiveSet_BKGD_Toggle_Control.VerticalAlignment = VerticalAlignment.Stretch;
                Grid.SetColumn(LiveSet_BKGD_Toggle_Control, 3);
            }
        }

        /// <summary>
        /// Four near-identical blocks each handle one key slot. Block n runs only when the pane's
        /// count (iMain_num_dsks for the main pane, iME_num_dsks otherwise) exceeds n-1. For
        /// example, a count of 2 configures DSK1 and DSK2 and leaves DSK3 and DSK4 as they were.
        /// Key models are read from DSKs by index 1 to 4, so slot 0 is never touched here.
        /// </summary>
        private void DSKsSetup()
        {
            // we always want the row at leat a height of the DSK1 width
            if (((IsMain && Switcher.iMain_num_dsks > 0) || (!IsMain && Switcher.iME_num_dsks > 0)))
            {
                if (_dSK1_Control != null)
                {
                    _dSK1_Control.Visibility = Visibility.Visible;
                    if (IsMain)
                    {
                        // The main pane hands its source combobox to the first view model in
                        // ListOfTheSwitcherViewModels only. The other branch hands it to every
                        // view model after the first.
                        ControlsHelper.ForEach(Switcher.ListOfTheSwitcherViewModels.Take(1), SwitViewModel =>
                        {
                            SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(1).DSKSourceCombobox = _dSK1_Control.DSK_Source_Combobox;
                        });
                    }
                    else
                    {
                        ControlsHelper.ForEach(Switcher.ListOfTheSwitcherViewModels.Skip(1), SwitViewModel =>
                        {
                            SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(1).DSKSourceCombobox = _dSK1_Control.DSK_Source_Combobox;
                        });
                    }
                    _dSK1_Control.Model = m_ViewModel.TheSwitcherPaneData.DSKs[1];
                    // The title reads "DSK 1" when the pane is in Dsk mode, and "KEY 1" in any
                    // other mode.
                    _dSK1_Control.Title = m_ViewModel.SwitcherPaneMode == SwitcherConfigurationMode.Dsk ? "DSK " + 1 : "KEY " + 1;
                    // Each slot gets its own default source: Stills here, then Titles, DDR and
                    // DDR2 for slots 2 to 4.
                    _dSK1_Control.Model.DefaultSource = SwitcherColumn.Stills;
                    // The model keeps a reference back to this pane's view model.
                    _dSK1_Control.Model.SwitcherPane = m_ViewModel;
                }
                if (IsMain)
                {
                    // The 158 minimum height applies only to the main pane, and only when it has
                    // at least one key.
                    Main_Switcher_Area.MinHeight = 158;
                }
            }
            if (((IsMain && Switcher.iMain_num_dsks > 1) || (!IsMain && Switcher.iME_num_dsks > 1)))
            {
                if (_dSK2_Control != null)
                {
                    _dSK2_Control.Visibility = Visibility.Visible;
                    if (IsMain)
                    {
                        ControlsHelper.ForEach(Switcher.ListOfTheSwitcherViewModels.Take(1), SwitViewModel =>
                        {
                            SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(2).DSKSourceCombobox = _dSK2_Control.DSK_Source_Combobox;
                        });
                    }
                    else
                    {
                        ControlsHelper.ForEach(Switcher.ListOfTheSwitcherViewModels.Skip(1), SwitViewModel =>
                        {
                            SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(2).DSKSourceCombobox = _dSK2_Control.DSK_Source_Combobox;
                        });
                    }
                    _dSK2_Control.Model = m_ViewModel.TheSwitcherPaneData.DSKs[2];
                    // The title follows the same rule as DSK1, with the number 2.
                    _dSK2_Control.Title = m_ViewModel.SwitcherPaneMode == SwitcherConfigurationMode.Dsk ? "DSK " + 2 : "KEY " + 2;
                    _dSK2_Control.Model.DefaultSource = SwitcherColumn.Titles;
                    _dSK2_Control.Model.SwitcherPane = m_ViewModel;
                }

            }
            if (((IsMain && Switcher.iMain_num_dsks > 2) || (!IsMain && Switcher.iME_num_dsks > 2)))
            {
                if (_dSK3_Control != null)
                {
                    _dSK3_Control.Visibility = Visibility.Visible;
                    if (IsMain)
                    {
                        ControlsHelper.ForEach(Switcher.ListOfTheSwitcherViewModels.Take(1), SwitViewModel =>
                        {
                            SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(3).DSKSourceCombobox = _dSK3_Control.DSK_Source_Combobox;
                        });
                    }
                    else
                    {
                        ControlsHelper.ForEach(Switcher.ListOfTheSwitcherViewModels.Skip(1), SwitViewModel =>
                        {
                            SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(3).DSKSourceCombobox = _dSK3_Control.DSK_Source_Combobox;
                        });
                    }
                    _dSK3_Control.Model = m_ViewModel.TheSwitcherPaneData.DSKs[3];
                    _dSK3_Control.Title = m_ViewModel.SwitcherPaneMode == SwitcherConfigurationMode.Dsk ? "DSK " + 3 : "KEY " + 3;
                    // Slot 3 defaults to DDR.
                    _dSK3_Control.Model.DefaultSource = SwitcherColumn.DDR;
                    _dSK3_Control.Model.SwitcherPane = m_ViewModel;
                }

            }
            if (((IsMain && Switcher.iMain_num_dsks > 3) || (!IsMain && Switcher.iME_num_dsks > 3)))
            {
                if (_dSK4_Control != null)
                {
                    _dSK4_Control.Visibility = Visibility.Visible;
                    if (IsMain)
                    {
                        ControlsHelper.ForEach(Switcher.ListOfTheSwitcherViewModels.Take(1), SwitViewModel =>
                        {
                            SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(4).DSKSourceCombobox = _dSK4_Control.DSK_Source_Combobox;
                        });
                    }
                    else
                    {
                        ControlsHelper.ForEach(Switcher.ListOfTheSwitcherViewModels.Skip(1), SwitViewModel =>
                        {
                            SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(4).DSKSourceCombobox = _dSK4_Control.DSK_Source_Combobox;
                        });
                    }
                    _dSK4_Control.Model = m_ViewModel.TheSwitcherPaneData.DSKs[4];
                    _dSK4_Control.Title = m_ViewModel.SwitcherPaneMode == SwitcherConfigurationMode.Dsk ? "DSK " + 4 : "KEY " + 4;
                    // Slot 4 defaults to DDR2.
                    _dSK4_Control.Model.DefaultSource = SwitcherColumn.DDR2;
                    _dSK4_Control.Model.SwitcherPane = m_ViewModel;
                }
            }

            // This call must come after the models are assigned, because SubscribeToDSKEvents
            // skips any control whose Model is still null.
            DsksEventSubscribeSetup();
        }

        /// <summary>
        ///  Handles all the subscribing of events for all DSKS
        /// </summary>
        private void DsksEventSubscribeSetup()
        {
            // DSK1 is subscribed without a count check. A missing control or model is absorbed by
            // the null checks inside SubscribeToDSKEvents.
            SubscribeToDSKEvents(_dSK1_Control);

            if (_dSK2_Control != null)
            {
                if ((IsMain && Switcher.iMain_num_dsks > 1) || (!IsMain && Switcher.iME_num_dsks > 1))
                {
                    SubscribeToDSKEvents(_dSK2_Control);
                }
            }
            if (_dSK3_Control != null)
            {
                if ((IsMain && Switcher.iMain_num_dsks > 2) || (!IsMain && Switcher.iME_num_dsks > 2))
                {
                    SubscribeToDSKEvents(_dSK3_Control);
                }
            }
            if (_dSK4_Control != null)
            {
                if ((IsMain && Switcher.iMain_num_dsks > 3) || (!IsMain && Switcher.iME_num_dsks > 3))
                {
                    SubscribeToDSKEvents(_dSK4_Control);
                }
            }
        }

        /// <summary>
        ///  Handles all the unsubscribing of events for all DSKS
        /// </summary>
        private void DsksEventUnSubsribeSetup()
        {
            // The gating matches DsksEventSubscribeSetup, so it detaches the same controls as long
            // as the counts and models have not changed since subscribing.
            UnSubscribeToDSKEvents(_dSK1_Control);

            if (_dSK2_Control != null)
            {
                if ((IsMain && Switcher.iMain_num_dsks > 1) || (!IsMain && Switcher.iME_num_dsks > 1))
                {
                    UnSubscribeToDSKEvents(_dSK2_Control);
                }
            }
            if (_dSK3_Control != null)
            {
                if ((IsMain && Switcher.iMain_num_dsks > 2) || (!IsMain && Switcher.iME_num_dsks > 2))
                {
                    UnSubscribeToDSKEvents(_dSK3_Control);
                }
            }
            if (_dSK4_Control != null)
            {
                if ((IsMain && Switcher.iMain_num_dsks > 3) || (!IsMain && Switcher.iME_num_dsks > 3))
                {
                    UnSubscribeToDSKEvents(_dSK4_Control);
                }
            }
        }

        /// <summary>
        /// Attaches six model events: transition, take, auto take, position change, and position
        /// start and end. It also adds the row positioning handler to every row model. Since that
        /// row step runs once per subscribed key, three keys leave each row model with three
        /// registrations of RowOptions_DSK_PositioningOpened.
        /// </summary>
        internal void SubscribeToDSKEvents(CompactDSK DSKCntrl)
        {
            if (DSKCntrl != null && DSKCntrl.Model != null)
            {
                DSKCntrl.Model.Transition.Changed += Transition_Changed;
                DSKCntrl.Model.TBar.TakePushed += DSK_TakePushed;
                DSKCntrl.Model.TBar.AutoTakePushed += TBar_AutoTakePushed;
                DSKCntrl.Model.Positioning.Changed += Positioning_Changed;
                DSKCntrl.Model.PositioningStarted += DSK_PositioningOpened;
                DSKCntrl.Model.PositioningEnded += DSK_PositioningClosed;

                // Every row model in RowModels is hooked, whatever key control triggered the call.
                m_ViewModel.TheSwitcherPaneData.RowModels.ForEach(rom => rom.PositioningStarted += RowOptions_DSK_PositioningOpened);
            }
        }

        /// <summary>
        /// Mirrors SubscribeToDSKEvents. Each -= removes one registration, so one call per earlier
        /// subscribe clears all the row handlers added.
        /// </summary>
        internal void UnSubscribeToDSKEvents(CompactDSK DSKCntrl)
        {
            if (DSKCntrl != null && DSKCntrl.Model != null)
            {
                DSKCntrl.Model.Transition.Changed -= Transition_Changed;
                DSKCntrl.Model.TBar.TakePushed -= DSK_TakePushed;
                DSKCntrl.Model.TBar.AutoTakePushed -= TBar_AutoTakePushed;
                DSKCntrl.Model.Positioning.Changed -= Positioning_Changed;
                DSKCntrl.Model.PositioningStarted -= DSK_PositioningOpened;
                DSKCntrl.Model.PositioningEnded -= DSK_PositioningClosed;

                // Removes a single row-handler registration from each row model, matching the one
                // added by the paired subscribe call.
                m_ViewModel.TheSwitcherPaneData.RowModels.ForEach(rom => rom.PositioningStarted -= RowOptions_DSK_PositioningOpened);
            }
        }



        /// <summary>
        /// Hooks change notifications from both the incoming and outgoing simulated input data to
        /// their handlers. Each call adds another registration, so calling it twice makes each
        /// handler run twice per change.
        /// </summary>
        private void SourcesChangesSetup()
        {
            m_ViewModel.TheSwitcherPaneData.IncSimInpData.SimulatedInputDataChanged += IncSimInpData_SimulatedInputDataChanged;
            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SimulatedInputDataChanged += OutSimInpData_SimulatedInputDataChanged;
        }


    }
}
