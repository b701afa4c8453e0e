/*
 * Drives this switcher pane's transitions and layer layout by writing to the outgoing
 * simulated-input data (TheSwitcherPaneData.OutSimInpData), copying some values into the incoming
 * copy, and reading T-bar directions back from IncSimInpData. Auto takes, transition edits and
 * effect swaps for the background and DSK layers all end up as T-bar speed, effect, source and
 * audio-slot updates. Layout edits reach the same output data, and for DSKs also the preview data,
 * with _positioningDataChanged recording whether anything changed. Most writes are wrapped in
 * SwitcherOutXmlMsg.BeginChanges and FinishChanges so they go out as one batch. Sending to PreViz
 * copies this pane's session and composition bins into the PreViz view model on a timed task, then
 * loads that session in the last switcher view.
 */
using Components.UI.Config;
using Components.UI.Controls.Utilities;
using Components.UI.Controls.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Components.UI.FileBrowsers;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher.LayoutEditableControls.GPIOScripting;
using Components.UI.Switcher.Models;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Switcher.Models.Router;
using Components.UI.Switcher.Models.UM;
using Components.UI.Switcher.Models.Xml;
using Components.UI.Switcher.ViewModels;
using Components.UI.Switcher.ViewModels.Keyer;
using Components.UI.Switcher.ViewModels.Mixer;
using Components.UI.Switcher.Views;
using Components.UI.Switcher.Views.Keyer;
using Components.UI.Switcher.Views.Mixer;
using Components.UI.Switcher.Views.UM;
using Components.UI.VideoControls.Interfaces;
using Framework.Debug;
using Framework.LiveSetCommon.Interfaces;
using Framework.Presets;
using Framework.Presets.Interfaces;
using Framework.UI;
using Framework.UI.Video.Controls;
using Framework.UI.Video.Controls.ColorHues;
using Framework.UI.Video.Controls.Interfaces;
using Framework.Localization;
using Components.UI.Switcher.LayoutEditableControls.GPIOScripting.FEC;
using Components.UI.Switcher.Models.RestProviding;
using Components.UI.Switcher.Models.GPIOScripting.FEC;
using Components.UI.Switcher.Models.LiveSetMonitoring;
using Components.UI.Switcher.Models.Serialized.Presets;

namespace Components.UI.Switcher
{
    public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane
    {
        /// <summary>
        /// Starts, cuts or stops an auto transition on one DSK layer or on FTB by setting a signed
        /// T-bar speed. Any other transition type leaves everything untouched.
        /// </summary>
        void DSK_Auto(eTransitionTypes eTT, string strDSKPrefix, int SourceIndex, bool IsReverse,
            double Speed, int LayerIndex, bool IsCUT = false)
        {
            // Absolute layer index. Subtracting VirtualInputIndex from it gives the audio slot
            // that UpdateDSKEffect loaded the forward clip into.
            int DSKIndex = TheSwitcherPaneData.iBkgdIndex + LayerIndex;
            // The FTB calls pass their layer with the DSK type that DSK_Take takes; here it runs as FTB.
            if (LayerIndex == TheSwitcherPaneData.iFTBIndex) eTT = eTransitionTypes.FTB;
            if (eTT == eTransitionTypes.DSK || eTT == eTransitionTypes.FTB)
            {
                Dictionary<eDSK, Position_Value<TBarDirection>> TBarDirections
                    = TheSwitcherPaneData.IncSimInpData.TBarDirections;
                // Layers 1 to 4 map to their own direction key. FTB, and any other layer index,
                // read the FTB key.
                TBarDirection eTBarDirection = TBarDirections[
                    eTT == eTransitionTypes.FTB ? eDSK_FTB
                    : LayerIndex == 1 ? eDSK_DSK1
                    : LayerIndex == 2 ? eDSK_DSK2
                    : LayerIndex == 3 ? eDSK_DSK3
                    : LayerIndex == 4 ? eDSK_DSK4 : eDSK_FTB].Value;

                // A null result sends control to the stop branch below, which sets the speed to 0.
                bool? bIs2bTransposed = FigureOutDirectionForDSK(eTBarDirection, strDSKPrefix, false);

                // The speed is the reciprocal of the duration: Speed 2 gives 0.5, and Speed 0
                // gives infinity, which turns the auto into a take below. FTB in LiveSet mode
                // always runs at 1.0.
                double dcTBarSpeed = (eTT == eTransitionTypes.FTB &&
                      SwitcherPaneMode == SwitcherConfigurationMode.LiveSet) ? 1.0
                      : 1.0 / Speed;
                if (eTBarDirection != TBarDirection.NONE)
                {
                    // The sign is the direction of travel. A bar at the bottom always runs
                    // negative. Otherwise it is negated when the transpose flag and IsReverse
                    // agree (both false or both true); for example, not transposed with IsReverse
                    // true keeps +0.5.
                    if (eTBarDirection == TBarDirection.AT_BOTTOM)
                        dcTBarSpeed *= -1.0;
                    else if (bIs2bTransposed.HasValue)
                    {
                        if ((!bIs2bTransposed.Value && !IsReverse) ||
                            (bIs2bTransposed.Value && IsReverse))
                            dcTBarSpeed *= -1.0;
                    }
                }

                // Null when LayerIndex is past the end of DSKs, and in that case the too-fast
                // check below is false.
                DskModel eDskModel = (LayerIndex < TheSwitcherPaneData.DSKs.Count ?
                             TheSwitcherPaneData.DSKs[LayerIndex] : null);
                // Counts as too fast when Transition.Speed times the frame rate is 2.0 or less;
                // for example, 0.05 at 30 gives 1.5, which triggers a take.
                bool bIsSpeedTooFast = (eDskModel == null) ? false :
                              (eDskModel.Transition.Speed * SwitcherProperties.Framerate) <= 2.0;
                // A zero duration, an explicit cut or a too-fast transition is done as an instant
                // take through the layer's "_take" shortcut, and the T-bar is never grabbed.
                if (double.IsInfinity(dcTBarSpeed) || IsCUT || bIsSpeedTooFast)
                {
                    shortCuts.TriggerShortcut(strDSKPrefix + "_take",
                                               new ShortcutEventArgs() { SenderName = "ui.switcher" });
                    return;
                }

                // Uses only the part of the prefix after its last underscore, so "a_b" becomes
                // "b"; a prefix with no underscore is used whole.
                var ePrefix = new List<string>();
                ePrefix.Add(strDSKPrefix.Split('_').Last());

                GrabTbar(ePrefix);


                // The whole block sits in one change batch, so the effect, source and T-bar
                // settings are written together.
                if (bIs2bTransposed.HasValue)
                {
                    SwitcherOutXmlMsg.BeginChanges();

                    // Before a DSK runs, the layer model's effect is pushed into both the outgoing
                    // and the incoming data if the outgoing copy differs, so the run uses the
                    // currently configured effect.
                    if (eTT == eTransitionTypes.DSK &&
                        !TheSwitcherPaneData.OutSimInpData.GetDSKEffectByIndex(LayerIndex).Equals(eDskModel.Effect))
                    {
                        TheSwitcherPaneData.OutSimInpData.SetDSKEffectByIndex(LayerIndex, eDskModel.Effect);
                        TheSwitcherPaneData.IncSimInpData.SetDSKEffectByIndex(LayerIndex, eDskModel.Effect);
                        Switcher.UpdatePage();
                    }

                    // The source is taken from the column at SourceIndex by its SwitcherModuleId
                    // and is written only when it differs from the current one. FTB skips both the
                    // effect and the source updates.
                    string strDSKSource = string.Empty;
                    strDSKSource = _columnList.GetColumn(SourceIndex).SwitcherModuleId;
                    if (eTT == eTransitionTypes.DSK &&
                        !TheSwitcherPaneData.OutSimInpData.GetDSKSourceByIndex(LayerIndex).Equals(strDSKSource))
                    {
                        TheSwitcherPaneData.OutSimInpData.SetDSKSourceByIndex(LayerIndex, strDSKSource);
                    }
                    // Only the speed carries this call's result. The smoothing, barrier and
                    // animation values are the same fixed set that the stop branch writes.
                    TheSwitcherPaneData.OutSimInpData.SetDSKTBarSpeedByIndex(LayerIndex, dcTBarSpeed, false);
                    TheSwitcherPaneData.OutSimInpData.SetDSKTBarSmoothByIndex(LayerIndex, 0);
                    TheSwitcherPaneData.OutSimInpData.SetDSKTBarBarrierByIndex(LayerIndex, -1);
                    TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSmoothnessByIndex(LayerIndex, -1);
                    TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSpeedByIndex(LayerIndex, 1000);
                    SwitcherOutXmlMsg.FinishChanges();

                    // Sound plays only at the start of a run: the forward clip when a resting bar
                    // moves positive, and the reverse clip (true) when a bar at the bottom moves
                    // negative. Other combinations stay silent.
                    if (eTT == eTransitionTypes.DSK)
                    {
                        // and also playing cut1->cut2 effect
                        if (eTBarDirection == TBarDirection.NONE && Math.Sign(dcTBarSpeed) == 1)
                        {
                            PlayEffectAudio(DSKIndex - VirtualInputIndex, false);
                        }
                        else if (eTBarDirection == TBarDirection.AT_BOTTOM && Math.Sign(dcTBarSpeed) == -1)
                        {
                            PlayEffectAudio(DSKIndex - VirtualInputIndex, true);
                        }
                    }
                }
                else
                {
                    // No direction could be worked out, so the bar is stopped with speed 0.0,
                    // using the same fixed values as the running case.
                    SwitcherOutXmlMsg.BeginChanges();

                    TheSwitcherPaneData.OutSimInpData.SetDSKTBarSpeedByIndex(LayerIndex, 0.0, false);
                    TheSwitcherPaneData.OutSimInpData.SetDSKTBarSmoothByIndex(LayerIndex, 0);
                    TheSwitcherPaneData.OutSimInpData.SetDSKTBarBarrierByIndex(LayerIndex, -1);
                    TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSmoothnessByIndex(LayerIndex, -1);
                    TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSpeedByIndex(LayerIndex, 1000);
                    SwitcherOutXmlMsg.FinishChanges();

                    if (eTT == eTransitionTypes.DSK)
                    {
                        // Stops both audio slots that UpdateDSKEffect loads: the forward slot, and
                        // the reverse slot iTotalNumberOfDSKs further on.
                        StopEffectAudio(DSKIndex - VirtualInputIndex);
                        StopEffectAudio(DSKIndex + Switcher.iTotalNumberOfDSKs - VirtualInputIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the requested auto direction for a layer from shortcut state under
        /// "&lt;prefix&gt;_direction", with "ftb_direction" for the FTB index. The FTB index is
        /// checked before the DSK count.
        /// </summary>
        internal TBarDirection GetDSKAutoTakeDirectionByIndex(int iIndex)
        {
            string strDSKPrefix = string.Empty;
            if (iIndex == TheSwitcherPaneData.iFTBIndex)
                strDSKPrefix = "ftb_direction";
            else if (iIndex < TheSwitcherPaneData.DSKs.Count())
                strDSKPrefix = TheSwitcherPaneData.DSKs.ElementAt(iIndex).LayerPrefix + "_direction";
            else
                return TBarDirection.NOT_SET;

            object objDir = null;
            objDir = shortCuts.GetState(strDSKPrefix);
            // A stored int of 1 means GOING_DOWN and any other int means GOING_UP. A missing or
            // non-int state gives NOT_SET, as does an index that is neither FTB nor within DSKs.
            if (objDir is int)
            {
                if ((int)objDir == 1) return TBarDirection.GOING_DOWN;
                else return TBarDirection.GOING_UP;
            }
            return TBarDirection.NOT_SET;
        }

        /// <summary>
        /// Sets the background auto flag. Clearing it, whether to false or null, also zeroes the
        /// background T-bar speed so a running bar stops. Setting it to true leaves the speed as it
        /// is.
        /// </summary>
        private void SetAUTOing(bool? AUTOing)
        {
            IsAUTOing = AUTOing;
            if (!AUTOing.HasValue || !AUTOing.Value)
                TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl = 0.0;
        }

        /// <summary>
        /// Applies an edited transition (effect, reverse, speed, source) for the background or for
        /// one DSK layer. Every write sits in a single change batch, and other transition types
        /// produce an empty batch.
        /// </summary>
        void Transition_Changed(eTransitionTypes eTT, string strDSKPrefix, string EffectPath, bool Reverse,
            double Speed, int SourceIndex, int LayerIndex,
            string AudioPathFwd, string AudioPathRev)
        {
            SwitcherOutXmlMsg.BeginChanges();
            if (eTT == eTransitionTypes.BKGD)
            {
                // Until all switcher presets are loaded, the preset index is stored in shortcut
                // state: the first DSK's index for the main pane, and the FX mix index under this
                // pane's prefix otherwise.
                if (!Switcher.bLoadedAllSwitcherPreset)
                {
                    if (IsMain) shortCuts.SetState("main_background_select_index", this.TheSwitcherPaneData.DSKs.First().PresetIndex);
                    else shortCuts.SetState(this.ShortcutPrefix + "_set_mix_effect_bin_index", this.TheSwitcherPaneData.FXMIXModel.PresetIndex);
                }

                // A null path leaves the effect alone. A different path is applied, and while
                // loading (either the switcher or a preset) even the same path is applied again.
                if (EffectPath != null)
                {
                    if (!TheSwitcherPaneData.OutSimInpData.BCKDEffect.Equals(EffectPath) // different effect
                        || ((!Switcher.bFinishedLoading || TheSwitcherPaneData.IsLoadingPreset)
                            && TheSwitcherPaneData.OutSimInpData.BCKDEffect.Equals(EffectPath))) // the effect is trying to be set or reset to the same thing
                    {
                        UpdateBKGDEffect(EffectPath, AudioPathFwd, AudioPathRev);
                        // After a background effect is applied, the pane is switched into Dsk mode
                        // if it is not already.
                        if (SwitcherPaneMode != SwitcherConfigurationMode.Dsk)
                            SwitcherPaneMode = SwitcherConfigurationMode.Dsk;
                    }
                }

                TBarDirection eTBarDirection = TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_BGKD].Value;

                // On a SwitcherVI pane in LiveSet mode the background bar is always forward.
                // Everywhere else Reverse is copied, and only when it differs.
                if (SwitcherPaneType == eSwitcherPaneType.SwitcherVI)
                {
                    if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarReverse = false;
                    else
                    {
                        if (TheSwitcherPaneData.OutSimInpData.BKGDTBarReverse != Reverse)
                            TheSwitcherPaneData.OutSimInpData.BKGDTBarReverse = Reverse;
                    }
                }
                else
                {
                    if (TheSwitcherPaneData.OutSimInpData.BKGDTBarReverse != Reverse)
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarReverse = Reverse;
                }

                // Runs when no speed has been stored yet or when the stored value is not equal to
                // Speed.
                if (TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl == null ||
                    (TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl.HasValue &&
                      TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl != Speed))
                {
                    // While the background is AUTOing and its bar is moving, a duration of zero or
                    // infinity parks the bar at 0 with speed 0. Otherwise a non-zero running speed
                    // becomes 1/Speed (Speed 4 gives 0.25), and a stopped bar is not restarted. In
                    // all other cases the speed goes to ChangeFTBSpeedWhileAUTOing.
                    if (GetAUTOState("0", eTransitionTypes.BKGD) &&
                        (eTBarDirection == TBarDirection.GOING_DOWN || eTBarDirection == TBarDirection.GOING_UP))
                    {
                        if (double.IsInfinity(Speed) || Speed == 0.0)
                        {
                            TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl = 0.0;
                            TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl = 0.0;
                        }
                        else if (TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl != 0.0)
                            TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl = 1 / Speed;
                    }
                    else ChangeFTBSpeedWhileAUTOing(Speed);
                }
            }
            else if (eTT == eTransitionTypes.DSK)
            {
                if (!TheSwitcherPaneData.OutSimInpData.GetDSKEffectByIndex(LayerIndex).Equals(EffectPath) // different effect
                    || ((!Switcher.bFinishedLoading || TheSwitcherPaneData.IsLoadingPreset)
                        && TheSwitcherPaneData.OutSimInpData.GetDSKEffectByIndex(LayerIndex).Equals(EffectPath)))
                { // the effect is trying to be set or reset to the same thing
                    UpdateDSKEffect(LayerIndex, EffectPath, AudioPathFwd, AudioPathRev);
                    UpdateEffectBingPage();
                }


                Dictionary<eDSK, Position_Value<TBarDirection>> TBarDirections
                    = TheSwitcherPaneData.IncSimInpData.TBarDirections;
                // Unlike DSK_Auto there is no FTB check here: layers 1 to 4 use their own key and
                // any other index reads the FTB key.
                TBarDirection eTBarDirection = TBarDirections[
                    LayerIndex == 1 ? eDSK_DSK1
                    : LayerIndex == 2 ? eDSK_DSK2
                    : LayerIndex == 3 ? eDSK_DSK3
                    : LayerIndex == 4 ? eDSK_DSK4 : eDSK_FTB].Value;
                // A SourceIndex of -1 means the source is not being changed.
                if (SourceIndex != -1)
                {
                    Column column = _columnList.GetColumn(SourceIndex);
                    string strDSKSource = string.Empty;

                    // Virtual-input and DDR columns are addressed by their SwitcherModuleId. Other
                    // columns are addressed by the index as text, so 3 becomes "3". Before loading
                    // has finished, the source is written even when it is unchanged.
                    if ((column != null && column.Type == ColumnType.VirtualInput) || (column != null && column.Type == ColumnType.DDR))
                    {
                        if (!Switcher.bFinishedLoading || !TheSwitcherPaneData.OutSimInpData.GetDSKSourceByIndex(LayerIndex).Equals(column.SwitcherModuleId))
                        {
                            strDSKSource = column.SwitcherModuleId;
                            TheSwitcherPaneData.OutSimInpData.SetDSKSourceByIndex(LayerIndex, strDSKSource);
                        }
                    }
                    else
                    {
                        if (!Switcher.bFinishedLoading || !TheSwitcherPaneData.OutSimInpData.GetDSKSourceByIndex(LayerIndex).Equals(SourceIndex.ToString()))
                        {
                            strDSKSource = SourceIndex.ToString();
                            TheSwitcherPaneData.OutSimInpData.SetDSKSourceByIndex(LayerIndex, strDSKSource);
                        }
                    }
                }


                // Speed edits reach a moving bar only after loading has finished, which keeps a
                // running DSK auto in step with the new duration.
                if (Switcher.bFinishedLoading)
                {
                    double dblSpeed = TheSwitcherPaneData.OutSimInpData.GetDSKSpeedByIndex(LayerIndex);
                    if (!dblSpeed.Equals(Speed))
                    {
                        // The reciprocal is kept positive for GOING_DOWN and negated for GOING_UP;
                        // for example, Speed 2 going up gives -0.5. A bar at rest keeps its stored
                        // speed.
                        if (eTBarDirection == TBarDirection.GOING_DOWN || eTBarDirection == TBarDirection.GOING_UP)
                        {
                            double _dblSpeed = 1 / Speed;
                            TheSwitcherPaneData.OutSimInpData.SetDSKTBarSpeedByIndex(LayerIndex,
                                         eTBarDirection == TBarDirection.GOING_DOWN ? _dblSpeed : _dblSpeed * -1, false);
                        }
                    }
                }
            }
            SwitcherOutXmlMsg.FinishChanges();
        }

        /// <summary>
        /// Replaces a DSK layer's effect in both the outgoing and the incoming data and reloads
        /// that layer's forward and reverse audio.
        /// </summary>
        internal void UpdateDSKEffect(int LayerIndex, string EffectPath, string AudioPathFwd, string AudioPathRev)
        {
            int BkgdIndex = TheSwitcherPaneData.iBkgdIndex;
            int DSKIndex = BkgdIndex + LayerIndex;
            // The path is resolved through FindFilePathAmongDrives, and a null result becomes an
            // empty string.
            TheSwitcherPaneData.OutSimInpData.SetDSKEffectByIndex(LayerIndex, IoPathUtilities.FindFilePathAmongDrives(EffectPath) ?? string.Empty);
            TheSwitcherPaneData.IncSimInpData.SetDSKEffectByIndex(LayerIndex, IoPathUtilities.FindFilePathAmongDrives(EffectPath) ?? string.Empty);
            Switcher.UpdatePage();
            // The forward clip goes into slot iBkgdIndex + LayerIndex - VirtualInputIndex, and the
            // reverse clip goes iTotalNumberOfDSKs slots later. For instance, with iBkgdIndex 10,
            // layer 2, VirtualInputIndex 10 and 5 DSKs, the slots are 2 and 7.
            LoadEffectAudio(AudioPathFwd, DSKIndex - VirtualInputIndex);
            LoadEffectAudio(AudioPathRev, DSKIndex + Switcher.iTotalNumberOfDSKs - VirtualInputIndex);
        }

        /// <summary>
        /// Replaces the background effect. The incoming copy is set through BCKDEffectSilent while
        /// the outgoing copy is set through BCKDEffect.
        /// </summary>
        internal void UpdateBKGDEffect(string EffectPath, string AudioPathFwd, string AudioPathRev)
        {
            SimulatedInputData eOut = null;
            eOut = TheSwitcherPaneData.OutSimInpData;
            // An existing file is applied only if it differs ignoring case, so an unchanged path
            // refreshes no pages. A missing file clears the effect and always refreshes.
            if (System.IO.File.Exists(EffectPath))
            {
                if (!eOut.BCKDEffect.ToLower().Equals(EffectPath.ToLower()))
                {
                    eOut.BCKDEffect = EffectPath;
                    TheSwitcherPaneData.IncSimInpData.BCKDEffectSilent = EffectPath;
                    UpdateEffectBingPage();
                    Switcher.UpdatePage();
                }
            }
            else
            {
                eOut.BCKDEffect = string.Empty;
                TheSwitcherPaneData.IncSimInpData.BCKDEffectSilent = string.Empty;
                UpdateEffectBingPage();
                Switcher.UpdatePage();
            }

            // The audio is reloaded in every case, including when the effect itself was unchanged.
            // The reverse slot sits iTotalNumberOfDSKs after the forward one, as it does for DSKs.
            LoadEffectAudio(AudioPathFwd, TheSwitcherPaneData.iBkgdIndex - VirtualInputIndex);
            LoadEffectAudio(AudioPathRev, TheSwitcherPaneData.iBkgdIndex - VirtualInputIndex + Switcher.iTotalNumberOfDSKs);
        }

        /// <summary>
        /// Clears both the positioning-changed flag and the LiveSet tracking flag.
        /// </summary>
        internal void ResetDataChanged()
        {
            if (_positioningDataChanged)
                _positioningDataChanged = false;

            if (_isTrackingLiveSet)
                _isTrackingLiveSet = false;
        }

        /// <summary>
        /// Copies the chosen parts of a layout edit into the simulated-input data for a DSK
        /// (iDSKIndex) or a source row (iRowIndex). ChangeType is a bit set, so one call can apply
        /// several parts.
        /// </summary>
        void Positioning_Changed(
            int iDSKIndex,
            int iRowIndex,
            PositioningChangeType ChangeType,
            IPositioning positioning)
        {
            // A SwitcherVI pane in Dsk mode ignores source-row edits.
            if (SwitcherPaneType == eSwitcherPaneType.SwitcherVI &&
                iRowIndex != -1 &&
                TheSwitcherPaneData.SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                return;
            // While a composition auto is running, everything except ZIndex and the
            // IsTrackingEnabled path is skipped.
            bool bCompActStatInProcess = (TheSwitcherPaneData.CompActStatus == CompositionEventArgs.CompositionAction.AutoStarted) ? true : false;
            // Having no DSK index and no row index is treated as a caller error.
            if (iDSKIndex == -1 && iRowIndex == -1)
            {
                Switcher.DebuggerBreak();
                return;
            }

            // The outgoing data is always updated. DSK edits also go to the preview data (PREVIEW
            // for the main pane, ME_PREVIEW otherwise), except in LiveSet with the background
            // delegate selected, where only ForcedDSKIndex still reaches the preview.
            List<SimulatedInputData> siDataList = new List<SimulatedInputData>()
            {
              TheSwitcherPaneData.OutSimInpData
            };

            if (iDSKIndex != -1)
            {
                if ((TheSwitcherPaneData.SwitcherPaneMode != SwitcherConfigurationMode.LiveSet) ||
                    !IsBKGDDelSelected() ||
                    iDSKIndex == ForcedDSKIndex)
                    siDataList.Add(IsMain ? Switcher.AllSimulatedInputData[eSimInpDataType.PREVIEW]
                            : Switcher.AllSimulatedInputData[eSimInpDataType.ME_PREVIEW]);
            }

            SwitcherOutXmlMsg.BeginChanges();
            // The flag is reset once for the whole batch, so a change in any item decides whether
            // FinishChanges is sent or the batch is finished silently.
            _positioningDataChanged = false;
            foreach (var item in siDataList)
            {
                // When both indexes are given, the edit goes to the source row, not to the DSK.
                bool bIsForDSK = (iDSKIndex != -1 && iRowIndex == -1);
                // Each applied part sets the index. It stays -1 when no part applied, which skips
                // the automation reset below.
                int iSendingIndex = -1;

                if (!bCompActStatInProcess && (ChangeType & PositioningChangeType.Position) == PositioningChangeType.Position)
                {
                    Func<int, double, double, bool> theMothod;
                    if (bIsForDSK)
                    {
                        iSendingIndex = iDSKIndex;
                        theMothod = item.SetDskPositionByIndex;
                    }
                    else
                    {
                        iSendingIndex = iRowIndex;
                        theMothod = item.SetSourceABCDPositionByIndex;
                    }

                    // Position is combined with |= so changes from earlier items are kept.
                    _positioningDataChanged |= theMothod(iSendingIndex, positioning.Position.X, positioning.Position.Y);
                }

                if (!bCompActStatInProcess && (ChangeType & PositioningChangeType.Scale) == PositioningChangeType.Scale)
                {
                    Func<int, double, double, bool> theMothod;
                    if (bIsForDSK)
                    {
                        iSendingIndex = iDSKIndex;
                        theMothod = item.SetDskScaleByIndex;
                    }
                    else
                    {
                        iSendingIndex = iRowIndex;
                        theMothod = item.SetSourceABCDScaleByIndex;
                    }

                    _positioningDataChanged |= theMothod(iSendingIndex, positioning.Scale.Horizontoal, positioning.Scale.Vertical);
                }

                if (!bCompActStatInProcess && (ChangeType & PositioningChangeType.Rotation) == PositioningChangeType.Rotation)
                {
                    Func<int, double, double, double, bool> theMothod;
                    if (bIsForDSK)
                    {
                        iSendingIndex = iDSKIndex;
                        theMothod = item.SetDskRotationByIndex;
                    }
                    else
                    {
                        iSendingIndex = iRowIndex;
                        theMothod = item.SetSourceABCDRotationByIndex;
                    }

                    _positioningDataChanged |= theMothod(iSendingIndex, positioning.Rotation.X, positioning.Rotation.Y, positioning.Rotation.Z);
                }

                if (!bCompActStatInProcess && (ChangeType & PositioningChangeType.Crop) == PositioningChangeType.Crop)
                {
                    if (bIsForDSK)
                    {
                        iSendingIndex = iDSKIndex;
                        _positioningDataChanged |= item.SetDskCropXYZByIndex(iSendingIndex,
                             positioning.Crop.Top, positioning.Crop.Left, positioning.Crop.Bottom, positioning.Crop.Right, positioning.Crop.Feather);
                    }
                    else
                    {
                        iSendingIndex = iRowIndex;
                        _positioningDataChanged |= item.SetSourceABCDCropByIndex(iSendingIndex,
                             positioning.Crop.Top, positioning.Crop.Left, positioning.Crop.Bottom, positioning.Crop.Right, positioning.Crop.Feather);
                    }
                }

                if (!bCompActStatInProcess && (ChangeType & PositioningChangeType.Border) == PositioningChangeType.Border)
                {
                    if (bIsForDSK)
                    {
                        iSendingIndex = iDSKIndex;
                        _positioningDataChanged |= item.SetDskBorderByIndex(iSendingIndex, positioning.BorderPath);
                    }
                    else
                    {
                        iSendingIndex = iRowIndex;
                        _positioningDataChanged |= item.SetSourceABCDBorderByIndex(iSendingIndex, positioning.BorderPath);
                    }
                }

                // Layer order is applied even during a composition auto.
                if ((ChangeType & PositioningChangeType.ZIndex) == PositioningChangeType.ZIndex)
                {
                    if (bIsForDSK)
                    {
                        iSendingIndex = iDSKIndex;
                        _positioningDataChanged |= item.SetDskLayerPriorityByIndex(iSendingIndex, positioning.ZIndex);
                    }
                    else
                    {
                        iSendingIndex = iRowIndex;
                        _positioningDataChanged |= item.SetSourceABCDLayerPriorityByIndex(iSendingIndex, positioning.ZIndex);
                    }
                }

                if (!bCompActStatInProcess && (ChangeType & PositioningChangeType.LockedToVirtualSet) == PositioningChangeType.LockedToVirtualSet)
                {
                    if (bIsForDSK) // LockedToVirtualSet applies to DSKs only
                    {
                        iSendingIndex = iDSKIndex;
                        _positioningDataChanged |= item.SetDskTrackMEPosEnableByIndex(iSendingIndex, positioning.IsLockedToVirtualSet);
                    }
                }

                if (!bCompActStatInProcess && (ChangeType & PositioningChangeType.Parallex) == PositioningChangeType.Parallex)
                {
                    if (bIsForDSK) // Parallex applies to DSKs only
                    {
                        iSendingIndex = iDSKIndex;
                        // The value is passed divided by 100, and a zero value is passed as 0.
                        _positioningDataChanged |= item.SetDskTrackMEPosParallaxByIndex(iSendingIndex, positioning.Parallex == 0 ? 0 : positioning.Parallex / 100);
                    }
                }

                // Tracking is written when the TrackingSource bit is set outside a composition
                // auto, or whenever the IsTrackingEnabled bit is set. The source is sent as -1
                // when tracking is off.
                if ((!bCompActStatInProcess && (ChangeType & PositioningChangeType.TrackingSource) == PositioningChangeType.TrackingSource) ||
                    (ChangeType & PositioningChangeType.IsTrackingEnabled) == PositioningChangeType.IsTrackingEnabled)
                {
                    Func<int, bool, int, bool> theMothod;
                    if (bIsForDSK)
                    {
                        iSendingIndex = iDSKIndex;
                        theMothod = item.SetDskTrackingSourceByIndex;
                    }
                    else
                    {
                        iSendingIndex = iRowIndex;
                        theMothod = item.SetTrackingSourceForSourceABCDByIndex;
                    }

                    _positioningDataChanged |= theMothod(iSendingIndex,
                        positioning.IsTrackingEnabled, positioning.IsTrackingEnabled ? positioning.TrackingSource : -1);
                }

                // Once a position-related setter has run, the item's automation smoothness and
                // speed are reset, so an automated move does not keep easing toward the old
                // values.
                if (!bCompActStatInProcess && iSendingIndex != -1)
                {
                    if (bIsForDSK)
                        item.ResetDskAutomationSmoothnessAndSpeedByIndex(iSendingIndex);
                    else
                        item.ResetSourceABCDAutomationSmoothnessAndSpeedByIndex(iSendingIndex);
                }

                // Apply-to-comps goes to _compositions rather than to the simulated data and does
                // not touch _positioningDataChanged. Because it sits inside the loop, it runs once
                // for each item in siDataList.
                if (!bCompActStatInProcess && (ChangeType & PositioningChangeType.ApplyToComps) == PositioningChangeType.ApplyToComps)
                {
                    bool isEnabled = positioning.IsApplyToCompsEnabled;
                    if (bIsForDSK)
                        _compositions.SetDskApplyToComp(iDSKIndex, isEnabled);
                    else
                        _compositions.SetRowApplyToComp(iRowIndex, isEnabled);
                }
            }

            if (_positioningDataChanged == true)
                SwitcherOutXmlMsg.FinishChanges();
            else
                SwitcherOutXmlMsg.FinishChangesSilently();

            // Outside preset loading, each edit schedules a deferred preset save.
            if (!TheSwitcherPaneData.IsLoadingPreset)
                DeferSaveToPreset();
        }

        /// <summary>
        /// Resets source positions to defaults: sources 1 and 2 on every pane, and sources 3 and 4
        /// only when the pane is not the main one.
        /// </summary>
        internal void ResetSourceABCDPositioningData(SimulatedInputData sid)
        {
            SwitcherOutXmlMsg.BeginChanges();
            sid.ResetSourcePosData2Defaults(1);
            sid.ResetSourcePosData2Defaults(2);
            if (!IsMain)
            {
                sid.ResetSourcePosData2Defaults(3);
                sid.ResetSourcePosData2Defaults(4);
            }
            SwitcherOutXmlMsg.FinishChanges();
        }

        /// <summary>
        /// Resets the position data of overlays 1 to 4 in one batch.
        /// </summary>
        internal void ResetSourceDSKsPositioningData(SimulatedInputData sid)
        {
            SwitcherOutXmlMsg.BeginChanges();
            sid.ResetOverlayPosData2Defaults(1);
            sid.ResetOverlayPosData2Defaults(2);
            sid.ResetOverlayPosData2Defaults(3);
            sid.ResetOverlayPosData2Defaults(4);
            SwitcherOutXmlMsg.FinishChanges();
        }

        /// <summary>
        /// Moves the T-bars of DSKs 1 to 4 to 0.0 in one batch.
        /// </summary>
        internal void ResetDSKsTBarPosition(SimulatedInputData sid)
        {
            SwitcherOutXmlMsg.BeginChanges();
            sid.SetDSKTBarPositionByIndex(1, 0.0, false);
            sid.SetDSKTBarPositionByIndex(2, 0.0, false);
            sid.SetDSKTBarPositionByIndex(3, 0.0, false);
            sid.SetDSKTBarPositionByIndex(4, 0.0, false);
            SwitcherOutXmlMsg.FinishChanges();
        }


        void OnShortCutCopyToPreViz(object sender, ShortcutEventArgs e)
        {
            SendToPreViz();
        }

        void OnShortCutLoadFromPreViz(object sender, ShortcutEventArgs e)
        {
            PreVizTAKE();
        }

        /// <summary>
        /// Schedules the copy of ModelSource's session and composition bins into ModelTarget as a
        /// sequence of actions spaced _PreVizTime milliseconds apart. It returns true once that
        /// task has been scheduled, and false after a reported exception.
        /// </summary>
        bool PrepareForPreViz(SwitcherViewModel ModelTarget, SwitcherViewModel ModelSource,
                                   out Task TaskToDoAfter, bool SendToPreviz = true)
        {
            TaskToDoAfter = null;
            bool bIsSetupCompleted = false;
            // Both preparing flags are set here and are cleared only by the last scheduled action,
            // so they stay set if scheduling fails.
            IsPreparingToSendPreViz = ModelTarget.IsPreparingToSendPreViz = true;

            try
            {
                // The actions run in this order: save the session into the target, then show the
                // PreViz, then copy the composition bins. When SendToPreviz is false the middle
                // action is null.
                Action[] eActions = new Action[] {
                    () => {
                        // ensure Switched out saves the inputs back out to it's config (if needed)
                        ModelSource.OnForcePresetSaveChanged();

                        // Copy Main's session to PreViz session
                        XElement eXML = ModelSource.RetrieveSessionXml();
                        // Only the first child element of the source session XML is saved, so that
                        // XML needs at least one child or First throws.
                        ModelTarget.SaveSession(SwitcherViewModel.IsNewPreset.No,
                            SimulatedInputData.SaveSourceAsInputName.Yes, eXML.Elements().First()); // SAVE The Pane from Main to the PreViz
                    },
                    SendToPreviz ? (Action)(() => {
                        // Initiating preview Input in either case
                        shortCuts.TriggerShortcut("me_pane_show", true);

                        // OPEN THE PREVIZ
                        if (Switcher.PREVIZSwitcherVIewModel.ConnectedToSwitcherView == false)
                        {
                            var shortCutStr = "show_previz_tab";

                            shortCuts.TriggerShortcut(shortCutStr, new ShortcutEventArgs(shortCutStr, null));
                        }
                    }) : null,
                    () =>  // Copy Main's INT Bins to the PreViz INT Bins
                        {

                            // The target's bins are cleared first, so only the exported bin data
                            // remains. InitCompDataItems runs after the copy into comp memory
                            // presets.
                            ModelTarget.ClearTheCompBins();
                            // This next line copies just the last (at index -1) comp bin data
                            ExportCompBinItems(ModelTarget, ModelSource, -1);
                            CopyCompBinItemsToCompMemPresets(ModelTarget);

                            ModelTarget.InitCompDataItems();

                            IsPreparingToSendPreViz = ModelTarget.IsPreparingToSendPreViz = false;
                    }};

                // The returned task is what SendToPreViz continues from. The _PreVizTime spacing
                // gives each step time to take effect before the next one runs.
                TaskToDoAfter = PeriodicTask.RunSuccessive(TimeSpan.FromMilliseconds(_PreVizTime),
                    default(CancellationToken), eActions);

                bIsSetupCompleted = true;
            }
            catch (Exception e)
            {
                // The error is reported at high priority and false is returned, so no continuation
                // is attached.
                LetTheWorldKnowMyProblems(e.Message, "WFP", PriorityLevel.High);
            }

            return bIsSetupCompleted;
        }

        /// <summary>
        /// Sends this pane to PreViz and, once the timed copy finishes, loads the copied session in
        /// the last switcher view.
        /// </summary>
        internal void SendToPreViz()
        {
            IsSendingToPreViz = true;

            SwitcherViewModel ModelTarget = Switcher.PREVIZSwitcherVIewModel,
                        ModelSource = this;
            // Records which virtual input the PreViz content came from.
            TheSwitcherPaneData.PrevizSentFrom = VirtualInputIndex;
            Task TaskToDoAfter = null;
            if (PrepareForPreViz(ModelTarget, ModelSource, out TaskToDoAfter))
            {
                // IsSendingToPreViz is cleared only inside this continuation, so it stays true if
                // preparation fails or the wait below returns false.
                if (TaskToDoAfter != null)
                    TaskToDoAfter.ContinueWith((ant) => {
                        // The continuation runs after the antecedent has finished, so this wait
                        // returns at once for a completed task.
                        if (ant.Wait(_PreVizTime))
                        {
                            // Show the PreViz site
                            if (Switcher.PREVIZSwitcherVIewModel.ConnectedToSwitcherView)
                            {
                                // The continuation is not on the UI thread, so the session load is
                                // marshalled through the WPF dispatcher. The last entry in
                                // ListOfTheSwitcherViews is taken to be the PreViz view.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    Switcher.ListOfTheSwitcherViews.Last().LoadSession(SwitcherViewModel.LoadSwitcherXml.FromPreViz);
                                }));
                            }
                            IsSendingToPreViz = false;
                        }
                    });
            }
        }
    }
}
