/*
 * Part of the switcher pane view that carries T-bar positions, row source selections and
 * fade-to-black input into the pane's controls. Simulated input changes for this virtual input
 * arrive as dictionaries of new and previous values. Each key present updates button rows, the
 * LiveSet background toggle or one of the six T-bars (background, DSK1 to DSK4, FTB). Most changes
 * are handed to NetUtilities invoke helpers as lambdas with their arguments. DSK and FTB positions
 * meet in DSK_TBar_Changed, which feeds the DSK progress bars and, when that layer drives the
 * selected transition, the main T-bar; most paths end by deferring a preset save.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls.Interfaces;
using Components.UI.VideoControls.PresetStore.Providers;
using Framework.UI;
using Framework.UI.Video.VideoPlayer;
using Processing.Text;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using WindowsInput;
using static Components.UI.LiveSetControls.Views.LiveSetKeyerSettingsView;
using Components.UI.Switcher.Interfaces.Constants;
using Framework.Debug;
using Components.UI.Controls.Utilities;
using static Components.UI.Switcher.SimulatedInputData;
using Components.UI.Services;
using Utilities.ProtocolBuffers;
using Components.UI.CG.Views;
using Components.UI.LiveSetControls.Views;
using Framework.UI.Video.Interfaces;
using Components.UI.Styles;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Interaction logic for SwitcherPaneView.xaml
    /// </summary>
    public sealed partial class SwitcherPaneView : BaseSwitcherPaneView, ISwitcherView, ISwitcherPaneShortCuts, IVirtualInput, ISwticherViewPane
    {
        #region Simulated Input Data
        /// <summary>
        /// Returns early only when the sender is a SimulatedInputData whose VirtualIndex differs
        /// from this view's VirtualInputIndex. A sender of any other type is not filtered out and
        /// goes on to processing.
        /// </summary>
        private void IncSimInpData_SimulatedInputDataChanged(object sender, SimulatedInputDataChangedEventArgs e)
        {
            // Early out if can't cast to SimulatedInputData or if the index is wrong (meant for another virtual input)
            if (sender is SimulatedInputData data
                && data.VirtualIndex != VirtualInputIndex)
                return;

            // The lambda receives e.DataChanged as NewValues and e.PreviousData as PrevValues.
            // Each key is tested on its own, so one event can update several rows and T-bars in a
            // single pass.
            NetUtilities.InvokeIfNecessary((NewValues, PrevValues) =>
            {
                // With IP sources present, the whole current button page is redrawn rather than
                // just row A.
                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceASource, out ValueWrapper<string> rowASelection))
                {
                    string sourceAName = rowASelection.Value;
                    int index = (int)eSwitcherButtonLayout.ROW_A;

                    if (Switcher.IPSourcesExist)
                        ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, true);
                    else
                        UpdateSwitcherButtonUIByIndex(sourceAName, index);
                    // The LiveSet background toggle mirrors the row A choice only outside simple
                    // mode and only when its model exists.
                    if (!IsSimple && LiveSet_BKGD_Toggle_Control?.Model != null)
                        LiveSet_BKGD_Toggle_Control.Model.RowASelection = sourceAName;
                }

                // Row B follows the same rules as row A: page redraw when IP sources exist,
                // otherwise a single-row update, then the LiveSet mirror.
                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceBSource, out ValueWrapper<string> rowBSelection))
                {
                    string sourceBName = rowBSelection.Value;
                    int index = (int)eSwitcherButtonLayout.ROW_B;

                    if (Switcher.IPSourcesExist)
                        ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, true);
                    else
                        UpdateSwitcherButtonUIByIndex(sourceBName, index);
                    if (!IsSimple && LiveSet_BKGD_Toggle_Control?.Model != null)
                        LiveSet_BKGD_Toggle_Control.Model.RowBSelection = sourceBName;
                }

                // Rows C and D reuse the rowASelection variable and never check IPSourcesExist.
                // After the row is updated, its active indicator is cleared.
                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceCSource, out rowASelection))
                {
                    string sourceAName = rowASelection.Value;
                    int index = (int)eSwitcherButtonLayout.ROW_C;
                    UpdateSwitcherButtonUIByIndex(sourceAName, index);
                    ClearActiveIndicatiorSwitcherBtn(index);
                }

                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceDSource, out rowASelection))
                {
                    string sourceAName = rowASelection.Value;
                    int index = (int)eSwitcherButtonLayout.ROW_D;
                    UpdateSwitcherButtonUIByIndex(sourceAName, index);
                    ClearActiveIndicatiorSwitcherBtn(index);
                }

                // The background position arrives as a string, unlike the DSK positions, and empty
                // or whitespace-only values are skipped. Only the first comma-separated field is
                // parsed, with the invariant culture, so "0.25,1.0" moves the T-bar to 0.25.
                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarPos, out ValueWrapper<string> bkgdPos) && bkgdPos.Value.IsNOTNullOrEmptyOrEmptySpace())
                {
                    // Note that there are two pieces of data as comma separated values: 0.0,1.0
                    BKGDTBarChanged(Convert.ToDouble(bkgdPos.Value.Split(',')[0], CultureInfo.InvariantCulture));
                    // BKGDTBarChanged also defers a save inside its own queued work, so this path
                    // requests a save twice.
                    this.DeferSaveToPreset();
                }

                // DSK and FTB positions arrive as doubles, and one Sw_Perct variable is reused for
                // every key. Wrapping the value in double? and reading .Value passes the same
                // number through unchanged.
                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarPos, out ValueWrapper<double> Sw_Perct))
                {
                    double? d1Pos = Sw_Perct.Value;
                    DSK1TBarChanged(d1Pos.Value);
                    this.DeferSaveToPreset();
                }
                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarPos, out Sw_Perct))
                {
                    double? d2Pos = Sw_Perct.Value;
                    DSK2TBarChanged(d2Pos.Value);
                    this.DeferSaveToPreset();
                }

                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarPos, out Sw_Perct))
                {
                    double? d3Pos = Sw_Perct.Value;
                    DSK3TBarChanged(d3Pos.Value);
                    this.DeferSaveToPreset();
                }

                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarPos, out Sw_Perct))
                {
                    double? d4Pos = Sw_Perct.Value;
                    DSK4TBarChanged(d4Pos.Value);
                    this.DeferSaveToPreset();
                }

                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.FtbTBarPos, out Sw_Perct))
                {
                    double? ftbPos = Sw_Perct.Value;
                    FTBTBarChanged(ftbPos.Value);
                    this.DeferSaveToPreset();
                }

                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out ValueWrapper<string> aTBarSpeed) &&
                    PrevValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out ValueWrapper<string> tBarSpeed))
                {
                    string newTBarSpeed = aTBarSpeed.Value;
                    string prevTBarSpeed = tBarSpeed.Value;
                    if (m_ViewModel.TheSwitcherPaneData.SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                    {
                        double newTBarSpd = Convert.ToDouble(newTBarSpeed.Contains(",") ? newTBarSpeed.Split(',')[0] : newTBarSpeed);
                        double prevTBarSpd = Convert.ToDouble(prevTBarSpeed.Contains(",") ? prevTBarSpeed.Split(',')[0] : prevTBarSpeed);
                        if (newTBarSpd == 0.0 && prevTBarSpd != 0.0)
                        {
                            ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, true);
                        }
                    }
                }

            }, e.DataChanged, e.PreviousData);

        }

        private void OutSimInpData_SimulatedInputDataChanged(object sender, SimulatedInputDataChangedEventArgs e)
        {
        }
        #endregion Simulated Input Data
        /// <summary>
        /// These event-handler overloads pass only e.dNewValue to the private double overloads of
        /// the same names and ignore the sender.
        /// </summary>
        public void BKGD_TBar_Changed(object sender, PositionValueEventArgs e) { BKGDTBarChanged(e.dNewValue); }

        public void DSK1TBarChanged(object sender, PositionValueEventArgs e) { DSK1TBarChanged(e.dNewValue); }

        public void DSK2TBarChanged(object sender, PositionValueEventArgs e) { DSK2TBarChanged(e.dNewValue); }

        public void DSK3TBarChanged(object sender, PositionValueEventArgs e) { DSK3TBarChanged(e.dNewValue); }

        public void DSK4TBarChanged(object sender, PositionValueEventArgs e) { DSK4TBarChanged(e.dNewValue); }

        public void FTBTBarChanged(object sender, PositionValueEventArgs e) { FTBTBarChanged(e.dNewValue); }

        /// <summary>
        /// Each key is matched against the shortcut names in the pane data in a fixed order, and
        /// the first match wins. A pair whose key matches none of the six names is dropped without
        /// notice. For example, a pair keyed with the FTB shortcut name and the value 1.0 goes to
        /// FTBTBarChanged(1.0).
        /// </summary>
        public void SetTBarVisuals(params KeyValuePair<string, double>[] plist)
        {
            // Set the position of each slider while updating the xml
            foreach (KeyValuePair<string, double> p in plist)
            {
                string key = p.Key;
                double val = p.Value;
                if (m_ViewModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName.Equals(key))
                    BKGDTBarChanged(val);
                else if (m_ViewModel.TheSwitcherPaneData.DSK1_DSK_ShortCutName.Equals(key))
                    DSK1TBarChanged(val);
                else if (m_ViewModel.TheSwitcherPaneData.DSK2_DSK_ShortCutName.Equals(key))
                    DSK2TBarChanged(val);
                else if (m_ViewModel.TheSwitcherPaneData.DSK3_DSK_ShortCutName.Equals(key))
                    DSK3TBarChanged(val);
                else if (m_ViewModel.TheSwitcherPaneData.DSK4_DSK_ShortCutName.Equals(key))
                    DSK4TBarChanged(val);
                else if (m_ViewModel.TheSwitcherPaneData.FTB_DSK_ShortCutName.Equals(key))
                    FTBTBarChanged(val);
            }
        }


        /// <summary>
        /// The main T-bar moves only when the first selected transition delegate equals the
        /// background shortcut name. The SwitcherOutXmlMsg begin/finish pair and the deferred save
        /// run even when it does not match.
        /// </summary>
        private void BKGDTBarChanged(double dNewValue)
        {
            NetUtilities.BeginInvokeIfNecessary((double TBarValue) =>
            {
                SwitcherOutXmlMsg.BeginChanges();
                if (GetFirstSelectedTransDelegate().Equals(m_ViewModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName))
                    UpdateUIMainTBar(TBarValue);
                SwitcherOutXmlMsg.FinishChangesSilently();
                this.DeferSaveToPreset();
            }, dNewValue);
        }

        /// <summary>
        /// DSK1 to DSK4 each take the layer index and prefix from their own control's model, and
        /// the prefix serves as the shortcut name. If the control or its model is null, the value
        /// is dropped and no save is deferred.
        /// </summary>
        private void DSK1TBarChanged(double dNewValue)
        {
            NetUtilities.BeginInvokeIfNecessary((double NewValue) =>
            {
                if (_dSK1_Control != null && _dSK1_Control.Model != null)
                {
                    DSK_TBar_Changed(NewValue, _dSK1_Control.Model.LayerIndex, _dSK1_Control.Model.LayerPrefix.ToString());
                }
            }, dNewValue);
        }

        private void DSK2TBarChanged(double dNewValue)
        {
            NetUtilities.BeginInvokeIfNecessary((double NewValue) =>
            {
                if (_dSK2_Control != null && _dSK2_Control.Model != null)
                {
                    DSK_TBar_Changed(NewValue, _dSK2_Control.Model.LayerIndex, _dSK2_Control.Model.LayerPrefix.ToString());
                }
            }, dNewValue);
        }

        private void DSK3TBarChanged(double dNewValue)
        {
            NetUtilities.BeginInvokeIfNecessary((double NewValue) =>
            {
                if (_dSK3_Control != null && _dSK3_Control.Model != null)
                {
                    DSK_TBar_Changed(NewValue, _dSK3_Control.Model.LayerIndex, _dSK3_Control.Model.LayerPrefix.ToString());
                }
            }, dNewValue);
        }

        private void DSK4TBarChanged(double dNewValue)
        {
            NetUtilities.BeginInvokeIfNecessary((double NewValue) =>
            {
                if (_dSK4_Control != null && _dSK4_Control.Model != null)
                {
                    DSK_TBar_Changed(NewValue, _dSK4_Control.Model.LayerIndex, _dSK4_Control.Model.LayerPrefix.ToString());
                }
            }, dNewValue);
        }

        /// <summary>
        /// FTB takes its index and shortcut name from the pane data rather than from a control, so
        /// no null check guards this call.
        /// </summary>
        private void FTBTBarChanged(double dNewValue)
        {
            NetUtilities.BeginInvokeIfNecessary((double NewValue) =>
            {
                DSK_TBar_Changed(NewValue, m_ViewModel.TheSwitcherPaneData.iFTBIndex, m_ViewModel.TheSwitcherPaneData.FTB_DSK_ShortCutName);

                // The 0.0001 threshold sets the toggle: 0.00005 leaves FTB unchecked and 0.5
                // checks it. The property is written only when it differs from the current state.
                bool ftbChecked = NewValue > 0.0001;
                if (!IsSimple && LiveSet_BKGD_Toggle_Control.FTB != ftbChecked)
                    LiveSet_BKGD_Toggle_Control.FTB = ftbChecked;
            }, dNewValue);
        }

        // When you click down the FTB pulse starts but a click occurs only when you release the mouse so the pulse 
        // is stopped too early. To compensate a Mouse Down/Preview handler is used which 
        // starts the pulse immediately when the mouse is pressed down. Then this call works quite nicely - both the pulse
        // and the button animation reflect the transitioning state of the FTB.
        private void FTB_Btn_Click(object sender, RoutedEventArgs e)
        {
            FTBBtnAction(sender, e);
        }

        private void FTB_Btn_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FTBBtnAction(sender, e);
        }

        // Trigger the FTB, which is started by a button click, but will happen if a button is clicked
        // or previewed (mouseDown), in which case a reference to the button is passed via sender
        private void FTBBtnAction(object sender, RoutedEventArgs e)
        {
            if (m_ViewModel.TheSwitcherPaneData.bIs460AndAbove)
            {
                // In 4.6 this works by ctrl + FTB button
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    FTBAction.Invoke();
                    e.Handled = true; ;
                }
            }
            else
            {
                // The pressed button is stored before FTBAction runs. The stored value is null
                // when the sender is not a PulseButton.
                FTBpulseBtn = sender as PulseButton;
                FTBAction.Invoke();
                e.Handled = true;
            }
        }

        /// <summary>
        /// An FTB change is recognised by comparing the shortcut name with the pane's FTB name. The
        /// main T-bar stays in sync when the first selected delegate contains this shortcut name,
        /// which is a substring test rather than an equality test.
        /// </summary>
        private void DSK_TBar_Changed(double dTBarValue, int iIndex, string ShortcutName)
        {
            bool ftbChanged = ShortcutName.Equals(m_ViewModel.TheSwitcherPaneData.FTB_DSK_ShortCutName);
            string firstSelectedDelegate = GetFirstSelectedTransDelegate();

            // DSK (Not ftb)
            if (!ftbChanged                                             // Not ftb
                && iIndex > 0                                           // DSK1 - DSK4 the FTB is also a DSK so you need to ignore that
                && iIndex <= OverlayDsks.Count()                        // From 1 to <= ^that 
                && OverlayDsks[iIndex - 1] != null)                     // The associated dsk for overlary dsk index
            {
                // ftbChanged is already false inside this block, so the cast branch is always
                // taken. The index is 1-based, so DSK2 (iIndex 2) reads OverlayDsks[1].
                DskModel model = ftbChanged ? null : (DskModel)OverlayDsks[iIndex - 1];

                // The progress bar is not updated for a Wipe DSK while the FX view reports that
                // Auto has started.
                if (model != null)
                {
                    // Don't allow FX events when the DSK is a Wipe & Auto mode is in progress
                    if (!(model.TransitionType == eTransitionTypes.Wipe && m_ViewModel.FxViewAction == FXViewEventArgs.FXViewAction.AutoStarted))
                        m_ViewModel.UpdateDSKsPrgBar(iIndex, dTBarValue);
                }
            }

            // If this DSK triggered the current transition, keep main t-bar in synch.
            if (firstSelectedDelegate.IsNOTNullOrEmptyOrEmptySpace() // check just in case it's null, even tho it shouldn't be
                && firstSelectedDelegate.Contains(ShortcutName))
                UpdateUIMainTBar(dTBarValue);

            // An empty or whitespace delegate calls Switcher.DebuggerBreak. The save is still
            // deferred afterwards.
            if (!firstSelectedDelegate.IsNOTNullOrEmptyOrEmptySpace())
                Switcher.DebuggerBreak();

            // The save is deferred on every path through this method, including FTB changes and
            // indexes outside the overlay range.
            DeferSaveToPreset();
        }

        private void Tbar_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void Tbar_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Acts only when the sender is a Grid and the right button is pressed. The right press is
        /// then handled through the T-bar's mouse-down path with a null sender.
        /// </summary>
        private void Zoom_Grid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            bool isGrid = sender is Grid;

            bool rightButtonIsDown = e.RightButton == MouseButtonState.Pressed;
            if (isGrid && rightButtonIsDown)
            {
                // This flag is set before the shared mouse-down path runs.
                _convinceRightHandThatItsTheLeftHand = true;
                Tbar_MouseDown(null, e);
                Main_TBar.Focus();
                // The press position is recorded relative to Main_TBar, not to the grid. Capturing
                // the mouse then routes later mouse input to the T-bar even when the pointer
                // leaves it.
                m_mouseDownLocation = e.GetPosition(Main_TBar);
                Main_TBar.CaptureMouse();
            }
        }
    }
}
