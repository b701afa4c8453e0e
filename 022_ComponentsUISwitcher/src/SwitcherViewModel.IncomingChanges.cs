/*
 * Turns incoming data changes for a switcher pane into view-model state. The T-bar handlers read
 * each known key from a dictionary of new values and a dictionary of previous values, and act only
 * when both hold that key. Speed changes between zero and non-zero drive the AUTO states. Position
 * changes update shortcut states, the stored per-layer direction, the layer handlers, the live-set
 * preview and page refreshes, then queue a deferred preset save. Source changes map sources A to D
 * onto button rows 0 to 3 and rebuild each row's active pages, while Setup chooses the pane mode
 * and builds shortcut names from the switcher name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Components.UI.CG;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.Helpers;
using Components.UI.Controls.Utilities;
using Components.UI.FileBrowsers.Model;
using Components.UI.LiveSetControls;
using Components.UI.Services;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Components.UI.FileBrowsers.Entities;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Models;
using FrameWork.Data;

namespace Components.UI.Switcher
{
    public partial class SwitcherViewModel
    {
        #region IncSimData change event handling

        /// <summary>
        /// Compares each layer's new T-bar speed with its previous one and switches AUTO indicators
        /// on or off at the edges where speed leaves or returns to zero; keys missing from either
        /// dictionary are ignored.
        /// </summary>
        private void IncTBarSpeedChanges(Dictionary<eSimInpDataChanged, IValueWrapper> NewValues,
            Dictionary<eSimInpDataChanged, IValueWrapper> PrevValues)
        {
            // The background speed arrives as a string, while the DSK and FTB speeds arrive as
            // doubles, so two pairs of out variables are kept.
            ValueWrapper<string> newKeyValue;
            ValueWrapper<string> prevKeyValue;
            ValueWrapper<double> newKeyValue2;
            ValueWrapper<double> prevKeyValue2;

            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out newKeyValue)
                && PrevValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out prevKeyValue))
            {
                string newValue = newKeyValue.Value;
                string prevValue = prevKeyValue.Value;

                // Background speed only affects state in Dsk mode; in LiveSet mode the value is
                // read but nothing is changed.
                if (TheSwitcherPaneData.SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                {
                    // Only the text before the first comma is parsed, with the invariant culture
                    // so '.' is always the decimal point; for example "0.5,1,0" gives 0.5, and a
                    // plain "0" gives 0.
                    double new_d = Convert.ToDouble((newValue.Contains(",") ? newValue.Split(',')[0] : newValue), CultureInfo.InvariantCulture);
                    double prev_d = Convert.ToDouble((prevValue.Contains(",") ? prevValue.Split(',')[0] : prevValue), CultureInfo.InvariantCulture);
                    // Non-zero to zero means the background auto run ended: the background AUTO
                    // state is cleared, completion is signalled and the general AUTO state is
                    // turned off. Zero to zero matches no branch and changes nothing.
                    if (new_d == 0 && prev_d != 0)
                    {
                        SetBKGDAUTOState(false);
                        BKGDAUTOComplete();
                        SetAUTOState(string.Empty, eTransitionTypes.OFF, false);
                    }
                    else if (new_d != 0 && prev_d == 0)
                    {
                        // Zero to non-zero starts an auto run, so both the background AUTO flag
                        // and the general AUTO state are set on.
                        SetBKGDAUTOState(true);
                        SetAUTOState(string.Empty, eTransitionTypes.OFF, true);
                    }
                    else if (new_d != 0 && prev_d != 0)
                    {
                        // A speed that stays non-zero only keeps the background AUTO flag on,
                        // without touching the general AUTO state again.
                        SetBKGDAUTOState(true);
                    }
                }
            }

            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarSpd, out newKeyValue2)
                && PrevValues.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarSpd, out prevKeyValue2))
            {
                var newValue = newKeyValue2.Value;
                var prevValue = prevKeyValue2.Value;

                // DSK1 speed drives the AUTO state of the DSKs entry at index 1, named by its
                // LayerPrefix. Index 0 is not used by these DSK speed branches.
                if (newValue == 0 && prevValue != 0)
                {
                    // The count guard skips the call when the pane has fewer than two DSK entries,
                    // so a pane with fewer layers never indexes past the end.
                    if (TheSwitcherPaneData.DSKs.Count > 1)
                    {
                        SetAUTOState(TheSwitcherPaneData.DSKs.ElementAt(1).LayerPrefix.ToString(),
                            eTransitionTypes.DSK, false);
                    }
                }
                else if (newValue != 0 && prevValue == 0)
                {
                    if (TheSwitcherPaneData.DSKs.Count > 1)
                    {
                        SetAUTOState(TheSwitcherPaneData.DSKs.ElementAt(1).LayerPrefix.ToString(),
                            eTransitionTypes.DSK, true);
                    }
                }
                else if (newValue != 0)
                {
                }
            }
            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarSpd, out newKeyValue2)
                && PrevValues.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarSpd, out prevKeyValue2))
            {
                var newValue = newKeyValue2.Value;
                var prevValue = prevKeyValue2.Value;

                if (newValue == 0 && prevValue != 0)
                {
                    // Same edge logic as DSK1, shifted to DSKs index 2; it needs at least three
                    // entries.
                    if (TheSwitcherPaneData.DSKs.Count > 2)
                    {
                        SetAUTOState(TheSwitcherPaneData.DSKs.ElementAt(2).LayerPrefix.ToString(),
                            eTransitionTypes.DSK, false);
                    }
                }
                else if (newValue != 0 && prevValue == 0)
                {
                    if (TheSwitcherPaneData.DSKs.Count > 2)
                    {
                        SetAUTOState(TheSwitcherPaneData.DSKs.ElementAt(2).LayerPrefix.ToString(),
                            eTransitionTypes.DSK, true);
                    }
                }
                else if (newValue != 0)
                {
                }
            }
            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarSpd, out newKeyValue2)
                && PrevValues.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarSpd, out prevKeyValue2))
            {
                var newValue = newKeyValue2.Value;
                var prevValue = prevKeyValue2.Value;

                if (newValue == 0 && prevValue != 0)
                {
                    // DSK3 maps to DSKs index 3 and needs at least four entries.
                    if (TheSwitcherPaneData.DSKs.Count > 3)
                    {
                        SetAUTOState(TheSwitcherPaneData.DSKs.ElementAt(3).LayerPrefix.ToString(),
                            eTransitionTypes.DSK, false);
                    }
                }
                else if (newValue != 0 && prevValue == 0)
                {
                    if (TheSwitcherPaneData.DSKs.Count > 3)
                    {
                        SetAUTOState(TheSwitcherPaneData.DSKs.ElementAt(3).LayerPrefix.ToString(), eTransitionTypes.DSK,
                            true);
                    }
                }
                else if (newValue != 0)
                {
                }
            }
            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarSpd, out newKeyValue2)
                && PrevValues.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarSpd, out prevKeyValue2))
            {
                var newValue = newKeyValue2.Value;
                var prevValue = prevKeyValue2.Value;

                if (newValue == 0 && prevValue != 0)
                {
                    // DSK4 maps to DSKs index 4 and needs at least five entries.
                    if (TheSwitcherPaneData.DSKs.Count > 4)
                    {
                        SetAUTOState(TheSwitcherPaneData.DSKs.ElementAt(4).LayerPrefix.ToString(),
                            eTransitionTypes.DSK, false);
                    }
                }
                else if (newValue != 0 && prevValue == 0)
                {
                    if (TheSwitcherPaneData.DSKs.Count > 4)
                    {
                        SetAUTOState(TheSwitcherPaneData.DSKs.ElementAt(4).LayerPrefix.ToString(),
                            eTransitionTypes.DSK, true);
                    }
                }
                else if (newValue != 0)
                {
                }
            }
            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.FtbTBarSpd, out newKeyValue2)
                && PrevValues.TryGetWrappedValue(eSimInpDataChanged.FtbTBarSpd, out prevKeyValue2))
            {
                var newValue = newKeyValue2.Value;
                var prevValue = prevKeyValue2.Value;

                if (newValue == 0 && prevValue != 0)
                {
                }
                else if (newValue != 0 && prevValue == 0)
                {
                }
                else if (newValue != 0)
                {
                }
            }
        }

        /// <summary>
        /// Handles T-bar position changes for the background, DSK1 to DSK4 and FTB layers. Each
        /// present key publishes the position to shortcuts, records the movement direction, calls
        /// the layer's change handler and ends with DeferSaveToPreset.
        /// </summary>
        private void IncTBarPositionChanges(Dictionary<eSimInpDataChanged, IValueWrapper> DataChanged,
            Dictionary<eSimInpDataChanged, IValueWrapper> PreviousData)
        {
            ValueWrapper<string> newKeyValue;
            ValueWrapper<string> prevKeyValue;
            ValueWrapper<double> newKeyValue2;
            ValueWrapper<double> prevKeyValue2;

            if (DataChanged.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarPos, out newKeyValue)
                && PreviousData.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarPos, out prevKeyValue))
            {
                // The background position is the first comma-separated field of a string, such as
                // "0.25,1.5,90" giving 0.25. The previous value falls back to 0 when it is null,
                // empty or whitespace, so the first update is measured against the top of the bar.
                double _currPos = Convert.ToDouble(newKeyValue.Value.Split(',')[0], CultureInfo.InvariantCulture);
                double _prevPos = prevKeyValue.Value.IsNullEmptyEmptySpace()
                    ? 0
                    : Convert.ToDouble(prevKeyValue.Value.Split(',')[0], CultureInfo.InvariantCulture);

                // Publishes the raw position under "<SwitcherName>_background_value" with the
                // response tag shared by every layer in this method.
                shortCuts.SetState(TheSwitcherPaneData.SwitcherName + "_background_value", _currPos, "Module.Switcher::Response");
                // Direction is stored in the incoming data under the background layer key, using
                // the rules in ConvertTBarDirection.
                TheSwitcherPaneData.IncSimInpData.TBarDirections[TheSwitcherPaneData.eDSK_BGKD].Value = ConvertTBarDirection(_currPos, _prevPos);

                BKGDTBarChanged(_currPos);
                // In LiveSet mode the same string can carry zoom and rotation as its second and
                // third fields. For example "0.25,1.5,90" gives position 0.25, zoom 1.5 and
                // rotation 90, while "0.25" alone gives zoom 0 and rotation 0.
                if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                {
                    double _zoom =
                        (newKeyValue.Value.Contains(',') && newKeyValue.Value.Split(',').Count() > 1 && (newKeyValue.Value.Split(',')[1]).NotNullEmptyWhiteSpace())
                        ? Convert.ToDouble(newKeyValue.Value.Split(',')[1], CultureInfo.InvariantCulture)
                        : 0;
                    double _rot =
                        (newKeyValue.Value.Contains(',') && newKeyValue.Value.Split(',').Count() > 2 && (newKeyValue.Value.Split(',')[2]).NotNullEmptyWhiteSpace())
                        ? Convert.ToDouble(newKeyValue.Value.Split(',')[2], CultureInfo.InvariantCulture)
                        : 0;
                    // The preview is applied to the first live-set entry only.
                    TheSwitcherPaneData.LiveSet.First().SetPreview(_currPos, _zoom, _rot);
                }
                // Each handled position change queues a deferred preset save rather than saving at
                // once.
                DeferSaveToPreset();
            }

            if (DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarPos, out newKeyValue2)
                && PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarPos, out prevKeyValue2))
            {
                // DSK and FTB positions arrive as doubles, not strings, so no parsing or blank
                // handling is needed.
                var _currPos = (double?)newKeyValue2.Value;
                var _prevPos = (double?)prevKeyValue2.Value;

                // For DSK layers the layer handler runs before the shortcut state is published;
                // the background branch publishes first.
                DSKTBarChanged(eDSK_DSK1, _currPos.Value);
                shortCuts.SetState(TheSwitcherPaneData.SwitcherName + "_dsk1_value", _currPos.Value, "Module.Switcher::Response");
                TheSwitcherPaneData.IncSimInpData.TBarDirections[TheSwitcherPaneData.eDSK_DSK1].Value = ConvertTBarDirection(_currPos.Value, _prevPos.Value);

                //Update live set if its at start or end of the tbar (Else we want to keep it isolated!)
                if (Switcher.pgDic != null && (_currPos.Value == 0 || _currPos.Value == 1))
                {
                    Switcher.UpdatePage();
                }

                DeferSaveToPreset();
            }

            if (DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarPos, out newKeyValue2)
                && PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarPos, out prevKeyValue2))
            {
                var _currPos = (double?)newKeyValue2.Value;
                var _prevPos = (double?)prevKeyValue2.Value;

                DSKTBarChanged(eDSK_DSK2, _currPos.Value);
                shortCuts.SetState(TheSwitcherPaneData.SwitcherName + "_dsk2_value", _currPos.Value, "Module.Switcher::Response");
                TheSwitcherPaneData.IncSimInpData.TBarDirections[TheSwitcherPaneData.eDSK_DSK2].Value = ConvertTBarDirection(_currPos.Value, _prevPos.Value);

                //Update live set if its at start or end of the tbar (Else we want to keep it isolated!)
                if (Switcher.pgDic != null && (_currPos.Value == 0 || _currPos.Value == 1))
                {
                    Switcher.UpdatePage();
                }

                DeferSaveToPreset();
            }

            if (DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarPos, out newKeyValue2)
                && PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarPos, out prevKeyValue2))
            {
                var _currPos = (double?)newKeyValue2.Value;
                var _prevPos = (double?)prevKeyValue2.Value;

                DSKTBarChanged(eDSK_DSK3, _currPos.Value);
                shortCuts.SetState(TheSwitcherPaneData.SwitcherName + "_dsk3_value", _currPos.Value, "Module.Switcher::Response");
                TheSwitcherPaneData.IncSimInpData.TBarDirections[TheSwitcherPaneData.eDSK_DSK3].Value = ConvertTBarDirection(_currPos.Value, _prevPos.Value);

                //Update live set if its at start or end of the tbar (Else we want to keep it isolated!)
                if (Switcher.pgDic != null && (_currPos.Value == 0 || _currPos.Value == 1))
                {
                    Switcher.UpdatePage();
                }

                DeferSaveToPreset();
            }

            if (DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarPos, out newKeyValue2)
                && PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarPos, out prevKeyValue2))
            {
                var _currPos = (double?)newKeyValue2.Value;
                var _prevPos = (double?)prevKeyValue2.Value;

                DSKTBarChanged(eDSK_DSK4, _currPos.Value);
                shortCuts.SetState(TheSwitcherPaneData.SwitcherName + "_dsk4_value", _currPos.Value, "Module.Switcher::Response");
                TheSwitcherPaneData.IncSimInpData.TBarDirections[TheSwitcherPaneData.eDSK_DSK4].Value = ConvertTBarDirection(_currPos.Value, _prevPos.Value);

                //Update live set if its at start or end of the tbar (Else we want to keep it isolated!)
                if (Switcher.pgDic != null && (_currPos.Value == 0 || _currPos.Value == 1))
                {
                    Switcher.UpdatePage();
                }

                DeferSaveToPreset();
            }

            if (DataChanged.TryGetWrappedValue(eSimInpDataChanged.FtbTBarPos, out newKeyValue2)
                && PreviousData.TryGetWrappedValue(eSimInpDataChanged.FtbTBarPos, out prevKeyValue2))
            {
                var _currPos = (double?)newKeyValue2.Value;
                var _prevPos = (double?)prevKeyValue2.Value;

                DSKTBarChanged(eDSK_FTB, _currPos.Value);
                shortCuts.SetState(TheSwitcherPaneData.SwitcherName + "_ftb_value", _currPos.Value, "Module.Switcher::Response");
                TheSwitcherPaneData.IncSimInpData.TBarDirections[TheSwitcherPaneData.eDSK_FTB].Value = ConvertTBarDirection(_currPos.Value, _prevPos.Value);

                // FTB blinks whenever its bar is above 0.0001, so values such as 0.00005 count as
                // fully up, and exactly 0 stops the blink.
                bool _blink = (_currPos.Value > (1d / 10000d));
                BlinkFTB(_blink);

                if (_blink)
                {
                    // The delayed check is started without waiting, so this handler returns at
                    // once and BlinkFTBCheck runs about three seconds later in a continuation.
                    Task.Delay(3000).ContinueWith(t => BlinkFTBCheck());
                }
                //Update live set if its at start or end of the tbar (Else we want to keep it isolated!)
                if (_currPos.Value == 0 || _currPos.Value == 1)
                {
                    if (Switcher.pgDic != null)
                    {
                        Switcher.UpdatePage();
                    }
                }

                DeferSaveToPreset();
            }
        }

        /// <summary>
        /// Maps a new position against the old one to a direction. Exactly 0 or 1 wins over any
        /// comparison, so moving from 0.8 to 1 gives AT_BOTTOM, not GOING_DOWN. Otherwise 0.3 to
        /// 0.4 gives GOING_DOWN, 0.4 to 0.3 gives GOING_UP, and equal values between the ends give
        /// NOT_SET.
        /// </summary>
        private static TBarDirection ConvertTBarDirection(double tbar_new_position, double tbar_old_position)
        {
            if (tbar_new_position == 0)
            {
                return TBarDirection.AT_TOP;
            }
            if (tbar_new_position == 1)
            {
                return TBarDirection.AT_BOTTOM;
            }
            if (tbar_new_position > tbar_old_position)
            {
                return TBarDirection.GOING_DOWN;
            }
            if (tbar_new_position < tbar_old_position)
            {
                return TBarDirection.GOING_UP;
            }
            else
            {
                return TBarDirection.NOT_SET;
            }
        }

        /// <summary>
        /// Each source key present in the new values refreshes its own row: A is row 0, B row 1, C
        /// row 2 and D row 3. Rows whose key is absent keep their current pages.
        /// </summary>
        private void IncSourceChanges(Dictionary<eSimInpDataChanged, IValueWrapper> NewValues)
        {
            ValueWrapper<string> newKeyValue;

            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceASource, out newKeyValue))
            {
                string _source = newKeyValue.Value;
                const int rowIndex = 0;
                // The active pages must be rebuilt before the row's button state and colour group
                // are updated, since the second call works on the result of the first.
                UpdateActiveSwitcherBtnPagesForRow(_source, rowIndex);
                UpdateSwitBtnStateAndColorGrp(rowIndex);
            }

            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceBSource, out newKeyValue))
            {
                string _source = newKeyValue.Value;
                const int rowIndex = 1;
                UpdateActiveSwitcherBtnPagesForRow(_source, rowIndex);
                UpdateSwitBtnStateAndColorGrp(rowIndex);
            }

            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceCSource, out newKeyValue))
            {
                string _source = newKeyValue.Value;
                const int rowIndex = 2;
                UpdateActiveSwitcherBtnPagesForRow(_source, rowIndex);
                UpdateSwitBtnStateAndColorGrp(rowIndex);
            }

            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceDSource, out newKeyValue))
            {
                string _source = newKeyValue.Value;
                const int rowIndex = 3;
                UpdateActiveSwitcherBtnPagesForRow(_source, rowIndex);
                UpdateSwitBtnStateAndColorGrp(rowIndex);
            }
        }

        /// <summary>
        /// Replaces the active page list for one button row with the pages whose columns match the
        /// given module id.
        /// </summary>
        internal void UpdateActiveSwitcherBtnPagesForRow(string SwitcherModuleId, int SwitcherBtnRowIndex)
        {
            List<Switcher.SwitBtnPage> _newActivePages = GetActivePages(SwitcherModuleId);

            // The row dictionary is created on first use, so callers need not initialise it.
            if ( TheSwitcherPaneData.SwitBtnRowsActivePage == null)
                TheSwitcherPaneData.SwitBtnRowsActivePage = new Dictionary<int, List<Switcher.SwitBtnPage>>();

            if (TheSwitcherPaneData.SwitBtnRowsActivePage.ContainsKey(SwitcherBtnRowIndex))
            {
                // An existing row keeps its list object and only its contents are replaced, so any
                // other holder of that list sees the new pages.
                TheSwitcherPaneData.SwitBtnRowsActivePage[SwitcherBtnRowIndex].Clear();
                TheSwitcherPaneData.SwitBtnRowsActivePage[SwitcherBtnRowIndex].AddRange(_newActivePages);
            }
            else
            {
                // A new row stores the list returned by GetActivePages itself.
                TheSwitcherPaneData.SwitBtnRowsActivePage.Add(SwitcherBtnRowIndex, _newActivePages);
            }
        }

        /// <summary>
        /// An unknown module id yields an empty list, which clears the row's active pages instead
        /// of failing.
        /// </summary>
        private List<Switcher.SwitBtnPage> GetActivePages(string SwitcherModuleId)
        {
            Column _columnToSend = _columnList.GetColumnByInternalSwitcherModuleId(SwitcherModuleId);
            if (_columnToSend == null)
            {
                return new List<Switcher.SwitBtnPage>();
            }
            return _columnList.GetSwitBtnPagesWhereColumnExist(_columnToSend);
        }

        public void SetupDSKEnums()
        {
            // Each chained assignment copies the view model's DSK source value into both the
            // incoming and the outgoing data, keeping the two in step.
            TheSwitcherPaneData.OutSimInpData.eDSK1Source = TheSwitcherPaneData.IncSimInpData.eDSK1Source = eDSK1Source;
            TheSwitcherPaneData.OutSimInpData.eDSK2Source = TheSwitcherPaneData.IncSimInpData.eDSK2Source = eDSK2Source;
            TheSwitcherPaneData.OutSimInpData.eDSK3Source = TheSwitcherPaneData.IncSimInpData.eDSK3Source = eDSK3Source;
            TheSwitcherPaneData.OutSimInpData.eDSK4Source = TheSwitcherPaneData.IncSimInpData.eDSK4Source = eDSK4Source;
        }

        /// <summary>
        /// Creates switcher names for shortcuts
        /// Checks if the switcherpane is the main one (disk switcher to work in netgear motion 1440)
        /// Sets BKGDSwapAtEnd depending on SwitcherPaneMode
        /// Tells any page changes to save to file
        /// </summary>
        private void Setup()
        {
            // Only a pane that is not main and has IsNX1440 set runs in LiveSet mode; all others
            // run in Dsk mode.
            if (IsMain || !TheSwitcherPaneData.IsNX1440)
            {
                SwitcherPaneMode = SwitcherConfigurationMode.Dsk;
            }
            else
            {
                SwitcherPaneMode = SwitcherConfigurationMode.LiveSet;
                
            }
            // Shortcut names are the switcher name plus fixed suffixes; for a switcher named "sw1"
            // they become "sw1_ftb", "sw1_ftb_auto", "sw1_ftb_take" and "sw1_ftb_reversed_auto".
            TheSwitcherPaneData.FTB_DSK_ShortCutName = TheSwitcherPaneData.SwitcherName + "_ftb";
            TheSwitcherPaneData.FTBShortcut = SwitcherName + "_ftb";

            TheSwitcherPaneData.FTBAuto = SwitcherName + "_ftb_auto";
            TheSwitcherPaneData.FTBTake = SwitcherName + "_ftb_take";
            TheSwitcherPaneData.FTBAutoReverse = SwitcherName + "_ftb_reversed_auto";

            // Only a pane that is not main gets a live-set zoom duration shortcut name.
            if (!IsMain)
            {
                TheSwitcherPaneData.LIVESET_ZOOM_DURATION = SwitcherName  + "_set_zoom_duration";
            }

            // A main pane leaves BKGDTBarSwapAtEnd as it already is; only other panes set it from
            // the mode.
            if (!IsMain)
            {
                TheSwitcherPaneData.OutSimInpData.BKGDTBarSwapAtEnd = SwitcherPaneMode == SwitcherConfigurationMode.Dsk; //If mode is LiveSet then SwapAtStart (default is BKGDSwapAtEnd)
            }

            // Once subscribed, any color-group detach-all change queues a deferred preset save,
            // the same as a T-bar move.
            RowOptionsModel.ColorGroupDetachAllChanged += (s, e) =>
            {
                DeferSaveToPreset();
            };
        }
        #endregion
    }
}
