/*
 * Reads and writes the switcher's simulated-input settings held in DynSimInp: transition-bar
 * properties, the A–D source selections, the downstream-key (DSK) overlay sources and effects,
 * preload, the background effects, and resets of per-source and per-overlay position data. Most
 * setters follow one sequence: compare with the stored value, call BeginChanges, save the old
 * value in PreviousData, write either the normal or the "Silent" property, update the look-ahead
 * preview when IsProcessing4LookAheadPreviewOK allows it, call FinishChanges, and then mirror the
 * value to Twin when XMLDirection is normal_direction. DSK entries dsk1–dsk4 map to overlay
 * indices 0–3 and are checked against overlay.Count first, while ftb uses the overlay at index
 * iDSKCount. Getters fall back to empty, false or 0 when the element has no backing value.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Components.UI.Controls.Utilities;
using Components.UI.Switcher.Interfaces.Preferences;
using Components.UI.Switcher.SimulatedInputNS;
using Components.UI.Controls;
using Components.UI.Switcher.Interfaces.Constants;
using System.IO;

namespace Components.UI.Switcher
{
    public partial class SimulatedInputData
    {
        /// <summary>
        /// The background speed is stored as text, and the DSK and ftb speeds as doubles. For the
        /// background, either argument can supply the value, and a non-blank strTBarValue wins over
        /// TBarValue. Example: TBarValue 25, strTBarValue null and a stored "30" give a mismatch,
        /// so the text of 25 is written. A "Silent" write goes to the speedSilent member, and
        /// BeginChanges and FinishChanges receive the same Silent flag.
        /// </summary>
        private void SetTBarSpeed(eElements TBarName, double? TBarValue, string strTBarValue, bool Silent = false)
        {
            if (TBarName.Equals(eElements.bkgd))
            {
                // With neither form supplied there is nothing to compare or store, so the method
                // leaves before BeginChanges is called.
                if (!TBarValue.HasValue && string.IsNullOrEmpty(strTBarValue)) return;

                var currentSpeed = Silent ? DynSimInp.tbar.speedSilent : DynSimInp.tbar.speed;

                // A change is detected when either supplied form differs from the stored speed
                // text, compared with FastNotEquals. The double is compared through its ToString()
                // text.
                if ((TBarValue.HasValue && TBarValue.HasValue && DynSimInp.tbar.speed.FastNotEquals(TBarValue.Value.ToString())) ||
                    (!string.IsNullOrEmpty(strTBarValue) && DynSimInp.tbar.speed.FastNotEquals(strTBarValue)))
                {
                    BeginChanges(Silent);
                    // The value being replaced is saved under BkgdTBarSpd. This must come before
                    // the assignment below, while the old text is still readable.
                    PreviousData.AddOrUpdate(eSimInpDataChanged.BkgdTBarSpd, DynSimInp.tbar.speed);
                    if (Silent)
                    {
                        DynSimInp.tbar.speedSilent = strTBarValue.IsNullEmptyEmptySpace() ? TBarValue.ToString() : strTBarValue;
                    }
                    else
                    {
                        DynSimInp.tbar.speed = strTBarValue.IsNullEmptyEmptySpace() ? TBarValue.ToString() : strTBarValue;
                    }
                    FinishChanges(Silent);
                    // Twin is updated only in the normal XML direction, and always through its
                    // Silent setters.
                    if (XMLDirection == ProcessSourceChanges.xml_direction.normal_direction)
                    {
                        // Twin receives the same form the caller supplied: the text when it is
                        // non-blank, otherwise the double.
                        if (strTBarValue.IsNOTNullOrEmptyOrEmptySpace())
                        {
                            Twin.BKGDTBarSpeedStrSilent = strTBarValue;
                        }
                        else if (TBarValue.HasValue)
                        {
                            Twin.BKGDTBarSpeedDblSilent = TBarValue.Value;
                        }
                    }
                }
            }
            else if (TBarName.Equals(eElements.dsk1) && DynSimInp.overlay.Count > 0)
            {
                // This is a lifted comparison of the stored double against the nullable argument.
                // When it holds, the value is read through TBarValue.Value.
                if (DynSimInp.overlay[0].tbar.speed != TBarValue)
                {
                    BeginChanges(Silent);
                    // The old speed is captured before the write so it can be used both for
                    // PreviousData and for the zero-crossing test below.
                    var currentTbarSpeed = DynSimInp.overlay[0].tbar.speed;
                    PreviousData.AddOrUpdate(eSimInpDataChanged.Dsk1TBarSpd, currentTbarSpeed);
                    if (Silent)
                    {
                        DynSimInp.overlay[0].tbar.speedSilent = TBarValue.Value;
                    }
                    else
                    {
                        DynSimInp.overlay[0].tbar.speed = TBarValue.Value;
                    }
                    // The preview is reprocessed only when the speed crosses zero. Leaving zero
                    // always triggers it, and going to zero triggers it only if
                    // IsProcessing4LookAheadPreviewOK. Examples: old 0 and new 15 trigger it; old
                    // 20 and new 0 trigger it only when preview processing is OK; old 20 and new
                    // 30 do not trigger it.
                    if ((IsProcessing4LookAheadPreviewOK() && TBarValue.Value == 0 && currentTbarSpeed != 0) ||
                        (TBarValue.Value != 0 && currentTbarSpeed == 0))
                    {
                        // The key number passed here is 1-based, so overlay[0] is key 1, and it is
                        // paired with that key's delegated flag.
                        ProcessDskTBarSpeed4LookAheadPreview(TBarValue.Value, 1, Dsk1Delegated, Silent);
                    }
                    FinishChanges(Silent);
                    if (XMLDirection == ProcessSourceChanges.xml_direction.normal_direction)
                    {
                        Twin.DSK1TBarSpeedSilent = TBarValue.Value;
                    }
                }
            }
            else if (TBarName.Equals(eElements.dsk2) && DynSimInp.overlay.Count > 1)
            {
                // Same sequence as dsk1, applied to overlay[1] and key number 2, and guarded by
                // overlay.Count > 1.
                if (DynSimInp.overlay[1].tbar.speed != TBarValue)
                {
                    BeginChanges(Silent);
                    var currentTbarSpeed = DynSimInp.overlay[1].tbar.speed;
                    PreviousData.AddOrUpdate(eSimInpDataChanged.Dsk2TBarSpd, currentTbarSpeed);
                    if (Silent)
                    {
                        DynSimInp.overlay[1].tbar.speedSilent = TBarValue.Value;
                    }
                    else
                    {
                        DynSimInp.overlay[1].tbar.speed = TBarValue.Value;
                    }
                    if ((IsProcessing4LookAheadPreviewOK() && TBarValue.Value == 0 && currentTbarSpeed != 0) ||
                        (TBarValue.Value != 0 && currentTbarSpeed == 0))
                    {
                        ProcessDskTBarSpeed4LookAheadPreview(TBarValue.Value, 2, Dsk2Delegated, Silent);
                    }
                    FinishChanges(Silent);
                    if (XMLDirection == ProcessSourceChanges.xml_direction.normal_direction)
                    {
                        Twin.DSK2TBarSpeedSilent = TBarValue.Value;
                    }
                }
            }
            else if (TBarName.Equals(eElements.dsk3) && DynSimInp.overlay.Count > 2)
            {
                // Same sequence as dsk1, applied to overlay[2] and key number 3.
                if (DynSimInp.overlay[2].tbar.speed != TBarValue)
                {
                    BeginChanges(Silent);
                    var currentTbarSpeed = DynSimInp.overlay[2].tbar.speed;
                    PreviousData.AddOrUpdate(eSimInpDataChanged.Dsk3TBarSpd, currentTbarSpeed);
                    if (Silent)
                    {
                        DynSimInp.overlay[2].tbar.speedSilent = TBarValue.Value;
                    }
                    else
                    {
                        DynSimInp.overlay[2].tbar.speed = TBarValue.Value;
                    }
                    if ((IsProcessing4LookAheadPreviewOK() && TBarValue.Value == 0 && currentTbarSpeed != 0) ||
                        (TBarValue.Value != 0 && currentTbarSpeed == 0))
                    {
                        ProcessDskTBarSpeed4LookAheadPreview(TBarValue.Value, 3, Dsk3Delegated, Silent);
                    }
                    FinishChanges(Silent);
                    if (XMLDirection == ProcessSourceChanges.xml_direction.normal_direction)
                    {
                        Twin.DSK3TBarSpeedSilent = TBarValue.Value;
                    }
                }
            }
            else if (TBarName.Equals(eElements.dsk4) && DynSimInp.overlay.Count > 3)
            {
                // Same sequence as dsk1, applied to overlay[3] and key number 4.
                if (DynSimInp.overlay[3].tbar.speed != TBarValue)
                {
                    BeginChanges(Silent);
                    var currentTbarSpeed = DynSimInp.overlay[3].tbar.speed;
                    PreviousData.AddOrUpdate(eSimInpDataChanged.Dsk4TBarSpd, currentTbarSpeed);
                    if (Silent)
                    {
                        DynSimInp.overlay[3].tbar.speedSilent = TBarValue.Value;
                    }
                    else
                    {
                        DynSimInp.overlay[3].tbar.speed = TBarValue.Value;
                    }
                    if ((IsProcessing4LookAheadPreviewOK() && TBarValue.Value == 0 && currentTbarSpeed != 0) ||
                        (TBarValue.Value != 0 && currentTbarSpeed == 0))
                    {
                        ProcessDskTBarSpeed4LookAheadPreview(TBarValue.Value, 4, Dsk4Delegated, Silent);
                    }
                    FinishChanges(Silent);
                    if (XMLDirection == ProcessSourceChanges.xml_direction.normal_direction)
                    {
                        Twin.DSK4TBarSpeedSilent = TBarValue.Value;
                    }
                }
            }
            else if (TBarName.Equals(eElements.ftb))
            {
                // The ftb overlay sits at index iDSKCount, after the DSK entries. This branch has
                // no overlay.Count guard.
                if (DynSimInp.overlay[iDSKCount].tbar.speed != TBarValue)
                {
                    BeginChanges(Silent);
                    PreviousData.AddOrUpdate(eSimInpDataChanged.FtbTBarSpd, DynSimInp.overlay[iDSKCount].tbar.speed);
                    if (Silent)
                    {
                        DynSimInp.overlay[iDSKCount].tbar.speedSilent = TBarValue.Value;
                    }
                    else
                    {
                        DynSimInp.overlay[iDSKCount].tbar.speed = TBarValue.Value;
                    }
                    // Unlike the DSK branches, there is no zero-crossing test here. The preview is
                    // reprocessed on every change while preview processing is OK, and it is
                    // addressed by iFtbIndex.
                    if (IsProcessing4LookAheadPreviewOK())
                        ProcessDskTBarSpeed4LookAheadPreview(TBarValue.Value, iFtbIndex, Dsk4Delegated, Silent);
                    FinishChanges(Silent);
                    if (XMLDirection == ProcessSourceChanges.xml_direction.normal_direction)
                    {
                        Twin.FTBTBarSpeedSilent = TBarValue.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the speed as a double. For the background it also returns the raw stored text
        /// through the out parameter; for every other element that text stays empty. An element
        /// with no matching branch, such as dsk3 when only two overlays exist, hits DebuggerBreak
        /// and returns 0.
        /// </summary>
        private double GetTBarSpeed(eElements TBarName, out string TBarValue)
        {
            TBarValue = string.Empty;
            if (TBarName.Equals(eElements.bkgd))
            {
                TBarValue = DynSimInp.tbar.speed;
                // Parsing uses the invariant culture, so a comma is not a decimal mark. Only the
                // part before the first comma is read: "25,5" yields 25, while "1.5" yields 1.5.
                if (TBarValue.Contains(','))
                    return Convert.ToDouble(TBarValue.Split(',')[0], CultureInfo.InvariantCulture);
                else
                    return Convert.ToDouble(TBarValue, CultureInfo.InvariantCulture);
            }
            else if (TBarName.Equals(eElements.dsk1) && DynSimInp.overlay.Count > 0)
            {
                return DynSimInp.overlay[0].tbar.speed;
            }
            else if (TBarName.Equals(eElements.dsk2) && DynSimInp.overlay.Count > 1)
            {
                return DynSimInp.overlay[1].tbar.speed;
            }
            else if (TBarName.Equals(eElements.dsk3) && DynSimInp.overlay.Count > 2)
            {
                return DynSimInp.overlay[2].tbar.speed;
            }
            else if (TBarName.Equals(eElements.dsk4) && DynSimInp.overlay.Count > 3)
            {
                return DynSimInp.overlay[3].tbar.speed;
            }
            else if (TBarName.Equals(eElements.ftb))
            {
                // This mirrors the setter: ftb reads the overlay at index iDSKCount with no count
                // check.
                return DynSimInp.overlay[iDSKCount].tbar.speed;
            }
            else
                Switcher.DebuggerBreak();
            return 0;
        }

        /// <summary>
        /// Reverse is stored only for the background transition bar; other elements are ignored.
        /// The value is written only when it differs, inside a BeginChanges/FinishChanges pair that
        /// uses the default Silent argument.
        /// </summary>
        private void SetTBarReverse(eElements TBarName, bool TBarValue)
        {
            if (TBarName.Equals(eElements.bkgd) && DynSimInp.tbar.reverse != TBarValue)
            {
                BeginChanges();
                DynSimInp.tbar.reverse = TBarValue;
                FinishChanges();
            }
        }

        /// <summary>
        /// Elements other than bkgd have no reverse setting, so false is returned for them.
        /// </summary>
        private bool GetTBarReverse(eElements TBarName)
        {
            if (TBarName.Equals(eElements.bkgd)) return DynSimInp.tbar.reverse;
            return false;
        }

        /// <summary>
        /// Same pattern as SetTBarReverse, for the auto-direction flag. It applies to the
        /// background only and writes only when the value changes.
        /// </summary>
        private void SetTBarAutoDirn(eElements TBarName, bool TBarValue)
        {
            if (TBarName.Equals(eElements.bkgd) && DynSimInp.tbar.auto_dirn != TBarValue)
            {
                BeginChanges();
                DynSimInp.tbar.auto_dirn = TBarValue;
                FinishChanges();
            }
        }

        /// <summary>
        /// Returns false for any element other than bkgd.
        /// </summary>
        private bool GetTBarAutoDirn(eElements TBarName)
        {
            if (TBarName.Equals(eElements.bkgd)) return DynSimInp.tbar.auto_dirn;
            return false;
        }

        /// <summary>
        /// The barrier is kept as a string on the background bar. The else branch is taken both for
        /// non-bkgd elements and when the text is unchanged.
        /// </summary>
        private void SetTBarBarrier(eElements TBarName, string strTBarValue)
        {
            if (TBarName.Equals(eElements.bkgd) && DynSimInp.tbar.barrier.FastNotEquals(strTBarValue))
            {
                BeginChanges();
                DynSimInp.tbar.barrier = strTBarValue;
                FinishChanges();
            }
            else
                Switcher.DebuggerBreak();
        }

        /// <summary>
        /// Same pattern as SetTBarBarrier, for the background bar's smooth text.
        /// </summary>
        private void SetTBarSmooth(eElements TBarName, string strTBarValue)
        {
            if (TBarName.Equals(eElements.bkgd) && DynSimInp.tbar.smooth.FastNotEquals(strTBarValue))
            {
                BeginChanges();
                DynSimInp.tbar.smooth = strTBarValue;
                FinishChanges();
            }
            else
                Switcher.DebuggerBreak();
        }

        /// <summary>
        /// Same pattern as SetTBarReverse, for the swap-at-end flag. Only bkgd is stored.
        /// </summary>
        private void SetTBarSwapAtEnd(eElements TBarName, bool TBarValue)
        {
            if (TBarName.Equals(eElements.bkgd) && DynSimInp.tbar.swap_at_end != TBarValue)
            {
                BeginChanges();
                DynSimInp.tbar.swap_at_end = TBarValue;
                FinishChanges();
            }
        }

        /// <summary>
        /// Returns false for any element other than bkgd.
        /// </summary>
        private bool GetTBarSwapAtEnd(eElements TBarName)
        {
            if (TBarName.Equals(eElements.bkgd)) return DynSimInp.tbar.swap_at_end;
            return false;
        }

        /// <summary>
        /// bIsMain selects the interface DynSimInp is cast to. On main, only A and B exist, mapped
        /// to main_source and preview_source. Otherwise A–D map to source_a..source_d. Changes are
        /// detected by ordinal comparison, so case differences count as changes. Only A and B
        /// record PreviousData entries and mirror to Twin.
        /// </summary>
        private void SetSourceForABCD(eElements ElemName, string source, bool Silent = false)
        {
            if (bIsMain)
            {
                if (ElemName.Equals(eElements.source_a) && string.CompareOrdinal(((IMASimulatedInput)DynSimInp).main_source, source) != 0)
                {
                    BeginChanges(Silent);
                    PreviousData.AddOrUpdate(eSimInpDataChanged.SourceASource, ((IMASimulatedInput)DynSimInp).main_source);
                    if (Silent)
                    {
                        ((IMASimulatedInput)DynSimInp).main_source_Silent = source;
                    }
                    else
                    {
                        ((IMASimulatedInput)DynSimInp).main_source = source;
                    }
                    // On main, the preview follows source changes only in Dsk pane mode.
                    if (IsProcessing4LookAheadPreviewOK() && SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                    {
                        // When IsNotBkgdAndAnyKeyDelegated holds, A feeds preview A. Otherwise the
                        // slots swap and A feeds preview B; the source_b branch does the reverse.
                        if (IsNotBkgdAndAnyKeyDelegated())
                            LookAheadPreview.SourceASource = source;
                        else
                            LookAheadPreview.SourceBSource = source;
                    }
                    FinishChanges(Silent);

                    // Twin is written only when its current value differs, which avoids re-setting
                    // an identical source.
                    if (XMLDirection == ProcessSourceChanges.xml_direction.normal_direction && Twin.SourceASource.FastNotEquals(source))
                    {
                        Twin.SourceASourceSilent = source;
                    }
                }
                else if (ElemName.Equals(eElements.source_b) && string.CompareOrdinal(((IMASimulatedInput)DynSimInp).preview_source, source) != 0)
                {
                    BeginChanges(Silent);
                    PreviousData.AddOrUpdate(eSimInpDataChanged.SourceBSource, ((IMASimulatedInput)DynSimInp).preview_source);
                    if (Silent)
                    {
                        ((IMASimulatedInput)DynSimInp).preview_source_Silent = source;
                    }
                    else
                    {
                        ((IMASimulatedInput)DynSimInp).preview_source = source;
                    }
                    if (IsProcessing4LookAheadPreviewOK() && SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                    {
                        if (IsNotBkgdAndAnyKeyDelegated())
                            LookAheadPreview.SourceBSource = source;
                        else
                            LookAheadPreview.SourceASource = source;
                    }
                    FinishChanges(Silent);

                    if (XMLDirection == ProcessSourceChanges.xml_direction.normal_direction && Twin.SourceBSource.FastNotEquals(source))
                    {
                        Twin.SourceBSourceSilent = source;
                    }
                }
            }
            else
            {
                // The non-main path casts to IMESimulatedInput, whose sources each carry their own
                // source and sourceSilent members.
                if (ElemName.Equals(eElements.source_a) && string.CompareOrdinal(((IMESimulatedInput)DynSimInp).source_a.source, source) != 0)
                {
                    BeginChanges(Silent);
                    PreviousData.AddOrUpdate(eSimInpDataChanged.SourceASource, ((IMESimulatedInput)DynSimInp).source_a.source);
                    if (Silent)
                    {
                        ((IMESimulatedInput)DynSimInp).source_a.sourceSilent = source;
                    }
                    else
                    {
                        ((IMESimulatedInput)DynSimInp).source_a.source = source;
                    }
                    // In LiveSet mode, the preview is updated only when
                    // IsNotBkgdAndAnyKeyDelegated holds, and then without the A/B swap used in Dsk
                    // mode.
                    if (IsProcessing4LookAheadPreviewOK())
                    {
                        if (SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                        {
                            if (IsNotBkgdAndAnyKeyDelegated())
                                LookAheadPreview.SourceASource = source;
                            else
                                LookAheadPreview.SourceBSource = source;
                        }
                        else if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                        {
                            if (IsNotBkgdAndAnyKeyDelegated())
                                LookAheadPreview.SourceASource = source;
                        }
                    }
                    FinishChanges(Silent);

                    if (XMLDirection == ProcessSourceChanges.xml_direction.normal_direction && Twin.SourceASource.FastNotEquals(source))
                    {
                        Twin.SourceASourceSilent = source;
                    }
                }
                else if (ElemName.Equals(eElements.source_b) && string.CompareOrdinal(((IMESimulatedInput)DynSimInp).source_b.source, source) != 0)
                {
                    BeginChanges(Silent);
                    PreviousData.AddOrUpdate(eSimInpDataChanged.SourceBSource, ((IMESimulatedInput)DynSimInp).source_b.source);
                    if (Silent)
                    {
                        ((IMESimulatedInput)DynSimInp).source_b.sourceSilent = source;
                    }
                    else
                    {
                        ((IMESimulatedInput)DynSimInp).source_b.source = source;
                    }
                    // Same mode rules as the source_a branch. In Dsk mode, B feeds preview A when
                    // the condition is false.
                    if (IsProcessing4LookAheadPreviewOK())
                    {
                        if (SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                        {
                            if (IsNotBkgdAndAnyKeyDelegated())
                                LookAheadPreview.SourceBSource = source;
                            else
                                LookAheadPreview.SourceASource = source;
                        }
                        else if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                        {
                            if (IsNotBkgdAndAnyKeyDelegated())
                                LookAheadPreview.SourceBSource = source;
                        }
                    }
                    FinishChanges(Silent);

                    if (XMLDirection == ProcessSourceChanges.xml_direction.normal_direction && Twin.SourceBSource.FastNotEquals(source))
                    {
                        Twin.SourceBSourceSilent = source;
                    }
                }
                else if (ElemName.Equals(eElements.source_c) && string.CompareOrdinal(((IMESimulatedInput)DynSimInp).source_c.source, source) != 0)
                {
                    BeginChanges(Silent);
                    PreviousData.AddOrUpdate(eSimInpDataChanged.SourceCSource, ((IMESimulatedInput)DynSimInp).source_c.source);
                    if (Silent)
                    {
                        ((IMESimulatedInput)DynSimInp).source_c.sourceSilent = source;
                    }
                    else
                    {
                        ((IMESimulatedInput)DynSimInp).source_c.source = source;
                    }
                    // C and D reach the preview only in LiveSet mode with a delegated key. These
                    // branches neither record previous data nor mirror to Twin.
                    if (IsProcessing4LookAheadPreviewOK() && SwitcherPaneMode == SwitcherConfigurationMode.LiveSet && IsNotBkgdAndAnyKeyDelegated())
                        LookAheadPreview.SourceCSource = source;
                    FinishChanges(Silent);
                }
                else if (ElemName.Equals(eElements.source_d) && string.CompareOrdinal(((IMESimulatedInput)DynSimInp).source_d.source, source) != 0)
                {
                    BeginChanges(Silent);
                    PreviousData.AddOrUpdate(eSimInpDataChanged.SourceDSource, ((IMESimulatedInput)DynSimInp).source_d.source);
                    if (Silent)
                    {
                        ((IMESimulatedInput)DynSimInp).source_d.sourceSilent = source;
                    }
                    else
                    {
                        ((IMESimulatedInput)DynSimInp).source_d.source = source;
                    }
                    if (IsProcessing4LookAheadPreviewOK() && SwitcherPaneMode == SwitcherConfigurationMode.LiveSet && IsNotBkgdAndAnyKeyDelegated())
                        LookAheadPreview.SourceDSource = source;
                    FinishChanges(Silent);
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the element has no mapping. Examples are source_c or
        /// source_d on main, or any non-source element.
        /// </summary>
        private string GetSourceForABCD(eElements ElemName)
        {
            string retStr = string.Empty;
            if (bIsMain)
            {
                if (ElemName.Equals(eElements.source_a))
                {
                    retStr = ((IMASimulatedInput)DynSimInp).main_source;
                }
                else if (ElemName.Equals(eElements.source_b))
                {
                    retStr = ((IMASimulatedInput)DynSimInp).preview_source;
                }
            }
            else
            {
                if (ElemName.Equals(eElements.source_a))
                {
                    retStr = ((IMESimulatedInput)DynSimInp).source_a.source;
                }
                else if (ElemName.Equals(eElements.source_b))
                {
                    retStr = ((IMESimulatedInput)DynSimInp).source_b.source;
                }
                else if (ElemName.Equals(eElements.source_c))
                {
                    retStr = ((IMESimulatedInput)DynSimInp).source_c.source;
                }
                else if (ElemName.Equals(eElements.source_d))
                {
                    retStr = ((IMESimulatedInput)DynSimInp).source_d.source;
                }
            }
            return retStr;
        }

        /// <summary>
        /// A null overlay list returns before BeginChanges, so no change bracket is opened. Past
        /// that point, BeginChanges and FinishChanges run even when no branch matches or the source
        /// is unchanged. No PreviousData or Twin update happens here.
        /// </summary>
        private void SetSourceForDSK(eElements ElemName, string source)
        {
            if(DynSimInp.overlay == null)
            {
                return;
            }

            BeginChanges();
            if (ElemName == eElements.dsk1 && DynSimInp.overlay.Count > 0 && DynSimInp.overlay[0].source != source)
            {
                DynSimInp.overlay[0].source = source;
                // The preview is skipped when IsLiveSetModeAndBkgdDelegatedOnly holds, as well as
                // when preview processing is not OK.
                if (IsProcessing4LookAheadPreviewOK() && !IsLiveSetModeAndBkgdDelegatedOnly())
                {
                    _lookAheadPreview.DSK1Source = source;
                }
            }
            else if (ElemName == eElements.dsk2 && DynSimInp.overlay.Count > 1 && DynSimInp.overlay[1].source != source)
            {
                DynSimInp.overlay[1].source = source;
                if (IsProcessing4LookAheadPreviewOK() && !IsLiveSetModeAndBkgdDelegatedOnly())
                {
                    _lookAheadPreview.DSK2Source = source;
                }
            }
            else if (ElemName == eElements.dsk3 && DynSimInp.overlay.Count > 2 && DynSimInp.overlay[2].source != source)
            {
                DynSimInp.overlay[2].source = source;
                if (IsProcessing4LookAheadPreviewOK() && !IsLiveSetModeAndBkgdDelegatedOnly())
                {
                    _lookAheadPreview.DSK3Source = source;
                }
            }
            else if (ElemName == eElements.dsk4 && DynSimInp.overlay.Count > 3 && DynSimInp.overlay[3].source != source)
            {
                DynSimInp.overlay[3].source = source;
                if (IsProcessing4LookAheadPreviewOK() && !IsLiveSetModeAndBkgdDelegatedOnly())
                {
                    _lookAheadPreview.DSK4Source = source;
                }
            }
            FinishChanges();
        }

        /// <summary>
        /// Returns an empty string after DebuggerBreak when the key number is outside the overlays
        /// present.
        /// </summary>
        private string GetSourceForDSK(eElements ElemName)
        {
            string retStr = string.Empty;
            if (ElemName == eElements.dsk1 && DynSimInp.overlay.Count > 0)
            {
                retStr = DynSimInp.overlay[0].source;
            }
            else if (ElemName == eElements.dsk2 && DynSimInp.overlay.Count > 1)
            {
                retStr = DynSimInp.overlay[1].source;
            }
            else if (ElemName == eElements.dsk3 && DynSimInp.overlay.Count > 2)
            {
                retStr = DynSimInp.overlay[2].source;
            }
            else if (ElemName == eElements.dsk4 && DynSimInp.overlay.Count > 3)
            {
                retStr = DynSimInp.overlay[3].source;
            }
            else
                Switcher.DebuggerBreak();
            return retStr;
        }

        public XElement GetSourceABCDsPositioningData(eElements ElemName)
        {
            return null;
        }

        /// <summary>
        /// Preload is written only on change, without a Silent variant.
        /// </summary>
        private void SetPreLoad(bool preload)
        {
            if (DynSimInp.preload != preload)
            {
                BeginChanges();
                DynSimInp.preload = preload;
                FinishChanges();
            }
        }

        private bool GetPreLoad()
        {
            return DynSimInp.preload;
        }

        /// <summary>
        /// The change test uses Equals on the stored effect. The write goes to effect_Silent or
        /// effect according to Silent, and the preview gets the new effect unless the LiveSet
        /// background-only condition holds.
        /// </summary>
        private void SetBCKDEffect(string effect, bool Silent = false)
        {
            if (!DynSimInp.effect.Equals(effect))
            {
                BeginChanges(Silent);
                if (Silent)
                {
                    DynSimInp.effect_Silent = effect;
                }
                else
                {
                    DynSimInp.effect = effect;
                }
                if (IsProcessing4LookAheadPreviewOK() && !IsLiveSetModeAndBkgdDelegatedOnly())
                    _lookAheadPreview.BCKDEffect = effect;
                FinishChanges(Silent);
            }
        }

        private string GetBCKDEffect()
        {
            return DynSimInp.effect;
        }

        /// <summary>
        /// The default effect is kept only when bIsMain is false. On main, the setter ignores the
        /// call.
        /// </summary>
        private void SetBCKDDefaultEffect(string effect)
        {
            if (!bIsMain && DynSimInp.default_effect.FastNotEquals(effect))
            {
                BeginChanges();
                DynSimInp.default_effect = effect;
                FinishChanges();
            }
        }

        /// <summary>
        /// Returns an empty string on main, where no default effect is kept.
        /// </summary>
        private string GetBCKDDefaultEffect()
        {
            string ret = string.Empty;
            if (!bIsMain)
            {
                return DynSimInp.default_effect;
            }
            return ret;
        }

        /// <summary>
        /// The checks are separate if statements rather than an else-if chain, but only the branch
        /// for ElemName can match. A path for which File.Exists is false is stored as empty, while
        /// the preview still receives the path as given.
        /// </summary>
        private void SetEffectForDSK(eElements ElemName, string effect)
        {
            if (ElemName == eElements.dsk1 && DynSimInp.overlay.Count > 0 && DynSimInp.overlay[0].effect != effect)
            {
                BeginChanges();
                DynSimInp.overlay[0].effect = File.Exists(effect) ? effect : string.Empty;
                if (IsProcessing4LookAheadPreviewOK() && !IsLiveSetModeAndBkgdDelegatedOnly())
                    _lookAheadPreview.SetDSKEffectByIndex(1, effect);
                FinishChanges();
            }
            if (ElemName == eElements.dsk2 && DynSimInp.overlay.Count > 1 && DynSimInp.overlay[1].effect != effect)
            {
                BeginChanges();
                DynSimInp.overlay[1].effect = File.Exists(effect) ? effect : string.Empty;
                if (IsProcessing4LookAheadPreviewOK() && !IsLiveSetModeAndBkgdDelegatedOnly())
                    _lookAheadPreview.SetDSKEffectByIndex(2, effect);
                FinishChanges();
            }
            if (ElemName == eElements.dsk3 && DynSimInp.overlay.Count > 2 && DynSimInp.overlay[2].effect != effect)
            {
                BeginChanges();
                DynSimInp.overlay[2].effect = File.Exists(effect) ? effect : string.Empty;
                if (IsProcessing4LookAheadPreviewOK() && !IsLiveSetModeAndBkgdDelegatedOnly())
                    _lookAheadPreview.SetDSKEffectByIndex(3, effect);
                FinishChanges();
            }
            if (ElemName == eElements.dsk4 && DynSimInp.overlay.Count > 3 && DynSimInp.overlay[3].effect != effect)
            {
                BeginChanges();
                DynSimInp.overlay[3].effect = File.Exists(effect) ? effect : string.Empty;
                if (IsProcessing4LookAheadPreviewOK() && !IsLiveSetModeAndBkgdDelegatedOnly())
                    _lookAheadPreview.SetDSKEffectByIndex(4, effect);
                FinishChanges();
            }
        }

        /// <summary>
        /// Returns an empty string when the requested key has no overlay.
        /// </summary>
        private string GetEffectForDSK(eElements ElemName)
        {
            string retStr = string.Empty;
            if (ElemName == eElements.dsk1 && DynSimInp.overlay.Count > 0)
            {
                return DynSimInp.overlay[0].effect;
            }
            else if (ElemName == eElements.dsk2 && DynSimInp.overlay.Count > 1)
            {
                return DynSimInp.overlay[1].effect;
            }
            else if (ElemName == eElements.dsk3 && DynSimInp.overlay.Count > 2)
            {
                return DynSimInp.overlay[2].effect;
            }
            else if (ElemName == eElements.dsk4 && DynSimInp.overlay.Count > 3)
            {
                return DynSimInp.overlay[3].effect;
            }
            return retStr;
        }

        /// <summary>
        /// Restores one A–D source's layout: scale 1×1, position 0,0, five zero crop values, zero
        /// rotation on three axes, no border, animation smoothness -1 and animation speed 1000.
        /// Each call goes through the index-based setters.
        /// </summary>
        internal void ResetSourcePosData2Defaults(int iSrcIndex)
        {
            SetSourceABCDScaleByIndex(iSrcIndex, 1.0d, 1.0d);
            SetSourceABCDPositionByIndex(iSrcIndex, 0.0d, 0.0d);
            SetSourceABCDCropByIndex(iSrcIndex, 0.0d, 0.0d, 0.0d, 0.0d, 0.0d);
            SetSourceABCDRotationByIndex(iSrcIndex, 0.0d, 0.0d, 0.0d);
            SetSourceABCDBorderByIndex(iSrcIndex, string.Empty);
            SetSourceABCDAnimPosSmoothnessByIndex(iSrcIndex, -1.0d);
            SetSourceABCDAnimPosSpeedByIndex(iSrcIndex, 1000.0d);
        }

        /// <summary>
        /// Applies the same reset to an overlay, and also clears layer priority and ME position
        /// tracking along with its parallax. Indices above iDSKCount are ignored, while iDSKCount
        /// itself is accepted.
        /// </summary>
        internal void ResetOverlayPosData2Defaults(int iDSKIndex)
        {
            if (iDSKIndex <= iDSKCount)
            {
                SetDskScaleByIndex(iDSKIndex, 1.0d, 1.0d);
                SetDskPositionByIndex(iDSKIndex, 0.0d, 0.0d);
                SetDskCropXYZByIndex(iDSKIndex, 0.0d, 0.0d, 0.0d, 0.0d, 0.0d);
                SetDskRotationByIndex(iDSKIndex, 0.0d, 0.0d, 0.0d);
                SetDskBorderByIndex(iDSKIndex, string.Empty);
                SetDskLayerPriorityByIndex(iDSKIndex, 0);
                SetDskTrackMEPosEnableByIndex(iDSKIndex, false);
                SetDskTrackMEPosParallaxByIndex(iDSKIndex, 0.0d);
                SetDSKAnimPosSmoothnessByIndex(iDSKIndex, -1.0d);
                SetDSKAnimPosSpeedByIndex(iDSKIndex, 1000.0d);
            }
        }
    }
}
