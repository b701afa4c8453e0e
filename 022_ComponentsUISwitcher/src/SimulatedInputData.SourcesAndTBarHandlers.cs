/*
 * Loads a downstream key's placement settings (scale, offset, crop, rotation, border, animation
 * smoothness and speed, tracking and layer priority) from one of three sources: a Position object,
 * another SimulatedInputData, or an XML element. It also wraps access to sources A to D and to
 * T-bar smoothness, barrier and position for the background, the DSKs and the fade-to-black bar,
 * all kept in DynSimInp. Writers change DynSimInp between BeginChanges and FinishChanges and skip
 * the write when the value is unchanged. When XMLDirection is NoDirection, position writers mirror
 * the value into Twin and call CheckTBarsDirection.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;
using System.Collections.Concurrent;

using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.Switcher.SimulatedInputNS;

namespace Components.UI.Switcher {
    public partial class SimulatedInputData {

        /// <summary>
        /// Copies every placement field of a Position object into the DSK at DskIndex. Each value
        /// goes through its own setter, so each setter's checks and notifications apply one field
        /// at a time. A null Position leaves the DSK untouched.
        /// </summary>
        internal void CopyDskPositionData(int DskIndex,
                                          Position eoDskPosition,
                                          bool IgnoreBorder = false,
                                          bool IsLoadingCompBin = false) {
            // Guards against a null source; nothing here checks DskIndex against the DSK count,
            // unlike the XML overload.
            if (eoDskPosition != null) {
                // Set scale.
                double dblScaleX = eoDskPosition.scale_x;
                double dblScaleY = eoDskPosition.scale_y;
                // Scale and offset are passed on unchanged, while crop values below are multiplied
                // by 100.
                SetDskScaleByIndex(DskIndex, dblScaleX, dblScaleY);
                // Set position.
                double dblOffsetX = eoDskPosition.offset_x;
                double dblOffsetY = eoDskPosition.offset_y;
                SetDskPositionByIndex(DskIndex, dblOffsetX, dblOffsetY);
                // Set crop.
                double dblCropL = (100 * eoDskPosition.crop_left);
                double dblCropR = (100 * eoDskPosition.crop_right);
                double dblCropT = (100 * eoDskPosition.crop_top);
                double dblCropB = (100 * eoDskPosition.crop_bottom);
                double dblCropSmoothHorizontal = (100 * eoDskPosition.crop_smooth_horizontal);
                double dblCropSmoothVertical = eoDskPosition.crop_smooth_vertical;
                // The setter receives top, left, bottom, right, then horizontal smoothing, in that
                // order, not the order they were read. Each crop value was multiplied by 100
                // above, so a stored crop_left of 0.25 arrives as 25.
                SetDskCropXYZByIndex(DskIndex, dblCropT, dblCropL, dblCropB, dblCropR, dblCropSmoothHorizontal);
                // Set rotation.
                double dblRotationX = eoDskPosition.rotation_x;
                double dblRotationY = eoDskPosition.rotation_y;
                double dblRotationZ = eoDskPosition.rotation_z;
                SetDskRotationByIndex(DskIndex, dblRotationX, dblRotationY, dblRotationZ);
                //
                if (!IgnoreBorder ||
                    !IsLoadingCompBin) {
                    // Reached unless IgnoreBorder and IsLoadingCompBin are both true; either flag
                    // alone still copies the border name.
                    string strDskBorderName = eoDskPosition.border_name;
                    SetDskBorderByIndex(DskIndex, strDskBorderName);
                }
                double dblSmooth = eoDskPosition.smooth;
                // Smoothness and speed are copied in every case, including when a comp bin is
                // loading.
                SetDSKAnimPosSmoothnessByIndex(DskIndex, dblSmooth);
                double dblSpeed = eoDskPosition.speed;
                SetDSKAnimPosSpeedByIndex(DskIndex, dblSpeed);
                if (!IsLoadingCompBin) {
                    // Tracking source, ME-position tracking and parallax are skipped while a comp
                    // bin loads, so the DSK keeps its current tracking settings in that case. The
                    // true argument is passed unconditionally with the tracking source.
                    int iTrackingSource = eoDskPosition.track_from;
                    SetDskTrackingSourceByIndex(DskIndex, true, iTrackingSource);
                    bool bDskTrackMEPosEnabled = eoDskPosition.track_me_position_enabled;
                    SetDskTrackMEPosEnableByIndex(DskIndex, bDskTrackMEPosEnabled);
                    double dblDskTrackMEPosParallax = eoDskPosition.track_me_position_parallax;
                    SetDskTrackMEPosParallaxByIndex(DskIndex, dblDskTrackMEPosParallax);
                }
                //
                int iLayerPriority = eoDskPosition.layer_priority;
                // Layer priority is applied last and regardless of either flag.
                SetDskLayerPriorityByIndex(DskIndex, iLayerPriority);
            }
        }

        /// <summary>
        /// Copies the DSK placement at DskIndex from another SimulatedInputData into this one,
        /// using the same index on both sides. It reads each field through the source's getter and
        /// hands it to this instance's matching setter. The flags gate the border and tracking
        /// steps exactly as in the Position overload.
        /// </summary>
        internal void CopyDskPositionData(SimulatedInputData siminpdatSrc,
                                          int DskIndex,
                                          bool IgnoreBorder = false,
                                          bool IsLoadingCompBin = false) {
            // A null source makes the call do nothing.
            if (siminpdatSrc != null) {
                // Set scale.
                double dblScaleX = 0.0;
                double dblScaleY = 0.0;
                // Each field is read into a local through an out parameter and then written, so an
                // unchanged getter result still goes through the setter.
                siminpdatSrc.GetDskScaleByIndex(DskIndex, out dblScaleX, out dblScaleY);
                SetDskScaleByIndex(DskIndex, dblScaleX, dblScaleY);
                // Set position.
                double dblOffsetX = 0.0;
                double dblOffsetY = 0.0;
                siminpdatSrc.GetDskPositionByIndex(DskIndex, out dblOffsetX, out dblOffsetY);
                SetDskPositionByIndex(DskIndex, dblOffsetX, dblOffsetY);
                // Set crop.
                double dblCropX = 0.0;
                double dblCropY = 0.0;
                double dblCropZ = 0.0;
                double dblCropW = 0.0;
                double dblCropT = 0.0;
                // The getter returns five crop values named X, Y, Z, W and T, written in that
                // order below.
                siminpdatSrc.GetCropXYZForDSKsByIndex(DskIndex, out dblCropX, out dblCropY, out dblCropZ, out dblCropW, out dblCropT);
                // All five values are multiplied by 100, as in the other overloads. That includes
                // the fifth (smoothing) value; a getter result of 0.1 becomes 10 here.
                SetDskCropXYZByIndex(DskIndex, (100 * dblCropX), (100 * dblCropY), (100 * dblCropZ), (100 * dblCropW), (100 * dblCropT));
                // Set rotation.
                double dblRotationX = 0.0;
                double dblRotationY = 0.0;
                double dblRotationZ = 0.0;
                siminpdatSrc.GetDskRotationByIndex(DskIndex, out dblRotationX, out dblRotationY, out dblRotationZ);
                SetDskRotationByIndex(DskIndex, dblRotationX, dblRotationY, dblRotationZ);
                //
                if (!IgnoreBorder ||
                    !IsLoadingCompBin) {
                    string strDskBorderName = string.Empty;
                    // Same border gate as the Position overload: skipped only when both flags are
                    // true.
                    siminpdatSrc.GetDskBorderByIndex(DskIndex, out strDskBorderName);
                    SetDskBorderByIndex(DskIndex, strDskBorderName);
                }
                double dblSmooth = 0.0;
                siminpdatSrc.GetDSKAnimPosSmoothnessByIndex(DskIndex, out dblSmooth);
                SetDSKAnimPosSmoothnessByIndex(DskIndex, dblSmooth);
                double dblSpeed = 0.0;
                siminpdatSrc.GetDSKAnimPosSpeedByIndex(DskIndex, out dblSpeed);
                SetDSKAnimPosSpeedByIndex(DskIndex, dblSpeed);
                if (!IsLoadingCompBin) {
                    int iTrackingSource = 0;
                    // Tracking values are copied only outside comp-bin loading, again passing true
                    // with the source index.
                    siminpdatSrc.GetTrackingSourceForDSKsByIndex(DskIndex, out iTrackingSource);
                    SetDskTrackingSourceByIndex(DskIndex, true, iTrackingSource);
                    bool bDskTrackMEPosEnabled = false;
                    siminpdatSrc.GetDskTrackMEPosEnableByIndex(DskIndex, out bDskTrackMEPosEnabled);
                    SetDskTrackMEPosEnableByIndex(DskIndex, bDskTrackMEPosEnabled);
                    double dblDskTrackMEPosParallax = 0.0;
                    siminpdatSrc.GetDskTrackMEPosParallaxByIndex(DskIndex, out dblDskTrackMEPosParallax);
                    SetDskTrackMEPosParallaxByIndex(DskIndex, dblDskTrackMEPosParallax);
                }
                //
                int iLayerPriority = 0;
                // Layer priority is copied last in every case.
                siminpdatSrc.GetDskLayerPriorityByIndex(DskIndex, out iLayerPriority);
                SetDskLayerPriorityByIndex(DskIndex, iLayerPriority);
            }
        }

        /// <summary>
        /// Reads a DSK's placement from XML attributes and applies it. Element names are read by
        /// attribute name, and numeric attributes are converted through XAttribute's explicit
        /// casts.
        /// </summary>
        internal void CopyDskPositionData(XElement xeOverlayPosition,
                                          int DskIndex,
                                          bool IgnoreBorder = false,
                                          bool IsLoadingCompBin = false) {
            // Runs only for a non-null element and a DskIndex not above iDSKCount; otherwise the
            // call returns without changes.
            if (xeOverlayPosition != null &&
                DskIndex <= iDSKCount) {
                // Set scale.
                double dblScaleX = (double)xeOverlayPosition.Attribute("scale_x");
                double dblScaleY = (double)xeOverlayPosition.Attribute("scale_y");
                SetDskScaleByIndex(DskIndex, dblScaleX, dblScaleY);
                // Set position.
                double dblOffsetX = (double)xeOverlayPosition.Attribute("offset_x");
                double dblOffsetY = (double)xeOverlayPosition.Attribute("offset_y");
                SetDskPositionByIndex(DskIndex, dblOffsetX, dblOffsetY);
                // Set crop.
                double dblCropL = (100 * (double)xeOverlayPosition.Attribute("crop_left"));
                double dblCropR = (100 * (double)xeOverlayPosition.Attribute("crop_right"));
                double dblCropT = (100 * (double)xeOverlayPosition.Attribute("crop_top"));
                double dblCropB = (100 * (double)xeOverlayPosition.Attribute("crop_bottom"));
                double dblCropSmoothHorizontal = (100 * (double)xeOverlayPosition.Attribute("crop_smooth_horizontal"));
                double dblCropSmoothVertical = (double)xeOverlayPosition.Attribute("crop_smooth_vertical");
                // Same argument order and scaling as the Position overload: top, left, bottom,
                // right, horizontal smoothing, each times 100.
                SetDskCropXYZByIndex(DskIndex, dblCropT, dblCropL, dblCropB, dblCropR, dblCropSmoothHorizontal);
                // Set rotation.
                double dblRotationX = (double)xeOverlayPosition.Attribute("rotation_x");
                double dblRotationY = (double)xeOverlayPosition.Attribute("rotation_y");
                double dblRotationZ = (double)xeOverlayPosition.Attribute("rotation_z");
                SetDskRotationByIndex(DskIndex, dblRotationX, dblRotationY, dblRotationZ);
                if (!IgnoreBorder ||
                    !IsLoadingCompBin) {
                    // A cast of a missing attribute to string yields null rather than throwing, so
                    // a missing border_name passes null to the setter.
                    string strDskBorderName = (string)xeOverlayPosition.Attribute("border_name");
                    SetDskBorderByIndex(DskIndex, strDskBorderName);
                }
                // IMPORTANT: We have to check up, that XML attributes exist - for the compatibility needards!
                if (ControlsHelper.IsXAttributeExistAndNotNull(xeOverlayPosition, "smooth")) {
                    // smooth and speed are optional; they are read only when the helper reports
                    // the attribute exists and is not null.
                    double dblSmooth = (double)xeOverlayPosition.Attribute("smooth");
                    SetDSKAnimPosSmoothnessByIndex(DskIndex, dblSmooth);
                } else {
                    // Without a smooth attribute, smoothness is set to -1.
                    SetDSKAnimPosSmoothnessByIndex(DskIndex, -1);
                }
                if (ControlsHelper.IsXAttributeExistAndNotNull(xeOverlayPosition, "speed")) {
                    double dblSpeed = (double)xeOverlayPosition.Attribute("speed");
                    SetDSKAnimPosSpeedByIndex(DskIndex, dblSpeed);
                } else {
                    // Without a speed attribute, speed is set to 1000.
                    SetDSKAnimPosSpeedByIndex(DskIndex, 1000);
                }
                if (!IsLoadingCompBin) {
                    // Outside comp-bin loading, track_from, track_me_position_enabled and
                    // track_me_position_parallax are read with non-nullable casts, so all three
                    // must exist.
                    int iTrackingSource = (int)xeOverlayPosition.Attribute("track_from");
                    SetDskTrackingSourceByIndex(DskIndex, true, iTrackingSource);
                    bool bDskTrackMEPosEnabled = (bool)xeOverlayPosition.Attribute("track_me_position_enabled");
                    SetDskTrackMEPosEnableByIndex(DskIndex, bDskTrackMEPosEnabled);
                    double dblDskTrackMEPosParallax = (double)xeOverlayPosition.Attribute("track_me_position_parallax");
                    SetDskTrackMEPosParallaxByIndex(DskIndex, dblDskTrackMEPosParallax);
                }
                //
                int iLayerPriority = (int)xeOverlayPosition.Attribute("layer_priority");
                SetDskLayerPriorityByIndex(DskIndex, iLayerPriority);
            }
        }

        #region Sources A:D handlers.

        /// <summary>
        /// Sets the overlay source.
        /// </summary>
        /// <param name="source">Source.</param>
        private void SetSourceASource(string source, bool Silent = false) {
            // Only an exactly empty string is skipped; a null or whitespace value is still
            // forwarded to SetSourceForABCD.
            if (source != string.Empty) {
                SetSourceForABCD(SimulatedInputData.eElements.source_a, source, Silent);
            }
        }

        private void SetSourceBSource(string source, bool Silent = false) {
            // Same as source A, with the caller's Silent flag passed through.
            if (source != string.Empty) {
                SetSourceForABCD(SimulatedInputData.eElements.source_b, source, Silent);
            }
        }

        private void SetSourceCSource(string source) {
            // Sources C and D take no Silent flag and always forward false.
            if (source != string.Empty) {
                SetSourceForABCD(SimulatedInputData.eElements.source_c, source, false);
            }
        }

        private void SetSourceDSource(string source) {
            // Same empty-string rule as the other sources.
            if (source != string.Empty) {
                SetSourceForABCD(SimulatedInputData.eElements.source_d, source, false);
            }
        }

        /// <summary>
        /// Maps a zero-based index to a source: 0 to A, 1 to B, 2 to C, 3 to D. Any other index,
        /// including negative ones, returns an empty string instead of throwing.
        /// </summary>
        public string GetSourceByIndex(int index) {
            if (index == 0) {
                return GetSourceASource();
            } else if (index == 1) {
                return GetSourceBSource();
            } else if (index == 2) {
                return GetSourceCSource();
            } else if (index == 3) {
                return GetSourceDSource();
            } else {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the overlay source.
        /// </summary>
        /// <returns>The overlay source.</returns>
        private string GetSourceASource() {
            // Each per-letter getter just selects the matching element for GetSourceForABCD.
            return GetSourceForABCD(SimulatedInputData.eElements.source_a);
        }

        private string GetSourceBSource() {
            return GetSourceForABCD(SimulatedInputData.eElements.source_b);
        }

        private string GetSourceCSource() {
            return GetSourceForABCD(SimulatedInputData.eElements.source_c);
        }

        private string GetSourceDSource() {
            return GetSourceForABCD(SimulatedInputData.eElements.source_d);
        }

        #endregion

        #region T-Bar position handlers.

        /// <summary>
        /// TBar smoothness.
        /// </summary>
        private double GetTBarSmooth(SimulatedInputData.eElements TBarName, out string TBarValue) {
            // The out value starts empty, so the fallback branch returns 0 with an empty string.
            TBarValue = string.Empty;
            //
            if (TBarName.Equals(SimulatedInputData.eElements.bkgd)) {
                TBarValue = DynSimInp.tbar.smooth;
                if (TBarValue.Contains(",")) {
                    return Convert.ToDouble(TBarValue.Split(',')[0]);
                } else {
                    return Convert.ToDouble(TBarValue);
                }
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk1) && DynSimInp.overlay.Count > 0) {
                // DSK smoothness is already a double; the out string is its ToString form. dsk1 to
                // dsk4 map to overlay[0] to overlay[3], and each branch needs that many overlays.
                double dblTBarValue = DynSimInp.overlay[0].tbar.smooth;
                TBarValue = dblTBarValue.ToString();
                return dblTBarValue;
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk2) && DynSimInp.overlay.Count > 1) {
                double dblTBarValue = DynSimInp.overlay[1].tbar.smooth;
                TBarValue = dblTBarValue.ToString();
                return dblTBarValue;
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk3) && DynSimInp.overlay.Count > 2) {
                double dblTBarValue = DynSimInp.overlay[2].tbar.smooth;
                TBarValue = dblTBarValue.ToString();
                return dblTBarValue;
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk4) && DynSimInp.overlay.Count > 3) {
                double dblTBarValue = DynSimInp.overlay[3].tbar.smooth;
                TBarValue = dblTBarValue.ToString();
                return dblTBarValue;
            } else {
                // Reached for any other element, or when the overlay list is too short; it breaks
                // into the debugger and returns 0.
                Switcher.DebuggerBreak();
                return 0;
            }
        }

        private double GetTBarBarrier(SimulatedInputData.eElements TBarName, out string TBarValue) {
            // Same shape as GetTBarSmooth but for the barrier value.
            TBarValue = string.Empty;
            //
            if (TBarName.Equals(SimulatedInputData.eElements.bkgd)) {
                // The background barrier is turned into a string first; a comma-containing string
                // is parsed up to its first comma, otherwise the value is converted directly.
                TBarValue = DynSimInp.tbar.barrier.ToString();
                if (TBarValue.Contains(",")) {
                    return Convert.ToDouble(TBarValue.Split(',')[0]);
                } else {
                    return Convert.ToDouble(DynSimInp.tbar.barrier);
                }
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk1) && DynSimInp.overlay.Count > 0) {
                // DSK barriers come straight from overlay[0] to overlay[3], with the ToString form
                // in the out string.
                double dblTBarValue = DynSimInp.overlay[0].tbar.barrier;
                TBarValue = dblTBarValue.ToString();
                return dblTBarValue;
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk2) && DynSimInp.overlay.Count > 1) {
                double dblTBarValue = DynSimInp.overlay[1].tbar.barrier;
                TBarValue = dblTBarValue.ToString();
                return dblTBarValue;
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk3) && DynSimInp.overlay.Count > 2) {
                double dblTBarValue = DynSimInp.overlay[2].tbar.barrier;
                TBarValue = dblTBarValue.ToString();
                return dblTBarValue;
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk4) && DynSimInp.overlay.Count > 3) {
                double dblTBarValue = DynSimInp.overlay[3].tbar.barrier;
                TBarValue = dblTBarValue.ToString();
                return dblTBarValue;
            } else {
                // Unmatched element or too few overlays: debugger break and 0.
                Switcher.DebuggerBreak();
                return 0;
            }
        }

        /// <summary>
        /// Index is one-based here: 1 writes overlay[0], 4 writes overlay[3]. An index outside 1 to
        /// 4, a missing overlay, or an unchanged value leaves everything as is.
        /// </summary>
        private void SetDskTBarBarrier(int Index, double TBarValue) {
            if (Index == 1 && DynSimInp.overlay.Count > 0 &&
                            DynSimInp.overlay[0].tbar.barrier != TBarValue) {
                // Each write sits between BeginChanges(false) and FinishChanges(false), so barrier
                // changes are never silent.
                BeginChanges(false);
                DynSimInp.overlay[0].tbar.barrier = TBarValue;
                FinishChanges(false);
            } else if (Index == 2 && DynSimInp.overlay.Count > 1 &&
                                     DynSimInp.overlay[1].tbar.barrier != TBarValue) {
                BeginChanges(false);
                DynSimInp.overlay[1].tbar.barrier = TBarValue;
                FinishChanges(false);
            } else if (Index == 3 && DynSimInp.overlay.Count > 2 &&
                                     DynSimInp.overlay[2].tbar.barrier != TBarValue) {
                BeginChanges(false);
                DynSimInp.overlay[2].tbar.barrier = TBarValue;
                FinishChanges(false);
            } else if (Index == 4 && DynSimInp.overlay.Count > 3 &&
                                     DynSimInp.overlay[3].tbar.barrier != TBarValue) {
                BeginChanges(false);
                DynSimInp.overlay[3].tbar.barrier = TBarValue;
                FinishChanges(false);
            }
        }

        /// <summary>
        /// Same rules as SetDskTBarBarrier, applied to smoothness: one-based index, a write only on
        /// change, never silent.
        /// </summary>
        private void SetDskTBarSmooth(int Index, double TBarValue) {
            if (Index == 1 && DynSimInp.overlay.Count > 0 &&
                            DynSimInp.overlay[0].tbar.smooth != TBarValue) {
                BeginChanges(false);
                DynSimInp.overlay[0].tbar.smooth = TBarValue;
                FinishChanges(false);
            } else if (Index == 2 && DynSimInp.overlay.Count > 1 &&
                                     DynSimInp.overlay[1].tbar.smooth != TBarValue) {
                BeginChanges(false);
                DynSimInp.overlay[1].tbar.smooth = TBarValue;
                FinishChanges(false);
            } else if (Index == 3 && DynSimInp.overlay.Count > 2 &&
                                     DynSimInp.overlay[2].tbar.smooth != TBarValue) {
                BeginChanges(false);
                DynSimInp.overlay[2].tbar.smooth = TBarValue;
                FinishChanges(false);
            } else if (Index == 4 && DynSimInp.overlay.Count > 3 &&
                                     DynSimInp.overlay[3].tbar.smooth != TBarValue) {
                BeginChanges(false);
                DynSimInp.overlay[3].tbar.smooth = TBarValue;
                FinishChanges(false);
            }
        }

        /// <summary>
        /// SetTBarPosition.
        /// </summary>
        private void SetTBarPosition(SimulatedInputData.eElements TBarName, double? TBarValue, string strTBarValue, bool Silent = false) {
            // Sets the position of the named T-bar. For the background, a numeric TBarValue takes
            // precedence over strTBarValue; the DSK and FTB branches use only TBarValue and ignore
            // the string. Silent writes positionSilent instead of position and is passed to
            // BeginChanges and FinishChanges.
            if (TBarName.Equals(SimulatedInputData.eElements.bkgd)) {
                if (TBarValue != null) {
                    // The background position is a string, so the new number is formatted and
                    // compared ordinally; an identical text means no change and no events.
                    if (!(String.CompareOrdinal(DynSimInp.tbar.position, TBarValue.Value.ToString()) == 0)) {
                        // The old position is stored in PreviousData under BkgdTBarPos before it
                        // is overwritten, so the earlier value stays retrievable.
                        BeginChanges(Silent);
                        // Save previous data.
                        PreviousData.AddOrUpdate(eSimInpDataChanged.BkgdTBarPos, DynSimInp.tbar.position);
                        // ===================
                        if (Silent) {
                            // A silent change goes to positionSilent; the normal path writes
                            // position.
                            DynSimInp.tbar.positionSilent = TBarValue.Value.ToString();
                        } else {
                            DynSimInp.tbar.position = TBarValue.Value.ToString();
                        }
                        FinishChanges(Silent);
                        // Sources checks.
                        if (XMLDirection == ProcessSourceChanges.xml_direction.NoDirection) {
                            // Mirroring into Twin happens after FinishChanges and only when
                            // XMLDirection is NoDirection.
                            Twin.BKGDTBarPositionDblSilent = TBarValue.Value;
                            CheckTBarsDirection();
                        }
                    }
                } else if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(strTBarValue)) {
                    // Used when TBarValue is null: a non-blank string is stored as given, with the
                    // same change check, history and mirroring as the numeric path.
                    if (!(String.CompareOrdinal(DynSimInp.tbar.position, strTBarValue) == 0)) {
                        BeginChanges(Silent);
                        // Save previous data.
                        PreviousData.AddOrUpdate(eSimInpDataChanged.BkgdTBarPos, DynSimInp.tbar.position);
                        // ===================
                        if (Silent) {
                            DynSimInp.tbar.positionSilent = strTBarValue;
                        } else {
                            DynSimInp.tbar.position = strTBarValue;
                        }
                        FinishChanges(Silent);
                        // Sources checks.
                        if (XMLDirection == ProcessSourceChanges.xml_direction.NoDirection) {
                            Twin.BKGDTBarPositionStrSilent = strTBarValue;
                            CheckTBarsDirection();
                        }
                    }
                } else {
                    // Neither a number nor a usable string was given, so nothing is written.
                    Switcher.DebuggerBreak();
                }
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk1) && DynSimInp.overlay.Count > 0) {
                // For DSKs a null TBarValue or an unchanged position is ignored without a debugger
                // break. dsk1 needs at least one overlay.
                if (TBarValue != null && DynSimInp.overlay[0].tbar.position != TBarValue.Value) {
                    BeginChanges(Silent);
                    // Save previous data.
                    PreviousData.AddOrUpdate(eSimInpDataChanged.Dsk1TBarPos, DynSimInp.overlay[0].tbar.position);
                    // ===================
                    if (Silent) {
                        DynSimInp.overlay[0].tbar.positionSilent = TBarValue.Value;
                    } else {
                        DynSimInp.overlay[0].tbar.position = TBarValue.Value;
                    }
                    // On-the-fly DSK preview building for us DSK animation.
                    if (IsProcessing4LookAheadPreviewOK()) {
                        // The look-ahead preview is built after the new position is stored but
                        // before FinishChanges, and only when IsProcessing4LookAheadPreviewOK
                        // allows it. The delegate and the one-based DSK number identify the key.
                        ProcessDSKTBarPos4LookAheadPreview(TBarValue.Value, Dsk1Delegated, 1, Silent);
                    }
                    // FinishChanges closes the change opened above, then Twin is updated outside
                    // it.
                    FinishChanges(Silent);
                    // Sources checks.
                    if (XMLDirection == ProcessSourceChanges.xml_direction.NoDirection) {
                        Twin.DSK1TBarPositionSilent = TBarValue.Value;
                        CheckTBarsDirection();
                    }
                }
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk2) && DynSimInp.overlay.Count > 1) {
                // dsk2 follows the dsk1 steps on overlay[1], with Dsk2TBarPos history and
                // Dsk2Delegated.
                if (TBarValue != null && DynSimInp.overlay[1].tbar.position != TBarValue.Value) {
                    BeginChanges(Silent);
                    // Save previous data.
                    PreviousData.AddOrUpdate(eSimInpDataChanged.Dsk2TBarPos, DynSimInp.overlay[1].tbar.position);
                    // ===================
                    if (Silent) {
                        DynSimInp.overlay[1].tbar.positionSilent = TBarValue.Value;
                    } else {
                        DynSimInp.overlay[1].tbar.position = TBarValue.Value;
                    }
                    // On-the-fly DSK preview building for us DSK animation.
                    if (IsProcessing4LookAheadPreviewOK()) {
                        ProcessDSKTBarPos4LookAheadPreview(TBarValue.Value, Dsk2Delegated, 2, Silent);
                    }
                    FinishChanges(Silent);
                    // Sources checks.
                    if (XMLDirection == ProcessSourceChanges.xml_direction.NoDirection) {
                        Twin.DSK2TBarPositionSilent = TBarValue.Value;
                        CheckTBarsDirection();
                    }
                }
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk3) && DynSimInp.overlay.Count > 2) {
                // dsk3 uses overlay[2], Dsk3TBarPos and Dsk3Delegated.
                if (TBarValue != null && DynSimInp.overlay[2].tbar.position != TBarValue.Value) {
                    BeginChanges(Silent);
                    // Save previous data.
                    PreviousData.AddOrUpdate(eSimInpDataChanged.Dsk3TBarPos, DynSimInp.overlay[2].tbar.position);
                    // ===================
                    if (Silent) {
                        DynSimInp.overlay[2].tbar.positionSilent = TBarValue.Value;
                    } else {
                        DynSimInp.overlay[2].tbar.position = TBarValue.Value;
                    }
                    // On-the-fly DSK preview building for us DSK animation.
                    if (IsProcessing4LookAheadPreviewOK()) {
                        ProcessDSKTBarPos4LookAheadPreview(TBarValue.Value, Dsk3Delegated, 3, Silent);
                    }
                    FinishChanges(Silent);
                    // Sources checks.
                    if (XMLDirection == ProcessSourceChanges.xml_direction.NoDirection) {
                        Twin.DSK3TBarPositionSilent = TBarValue.Value;
                        CheckTBarsDirection();
                    }
                }
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk4) && DynSimInp.overlay.Count > 3) {
                // dsk4 uses overlay[3], Dsk4TBarPos and Dsk4Delegated.
                if (TBarValue != null && DynSimInp.overlay[3].tbar.position != TBarValue.Value) {
                    BeginChanges(Silent);
                    // Save previous data.
                    PreviousData.AddOrUpdate(eSimInpDataChanged.Dsk4TBarPos, DynSimInp.overlay[3].tbar.position);
                    // ===================
                    if (Silent) {
                        DynSimInp.overlay[3].tbar.positionSilent = TBarValue.Value;
                    } else {
                        DynSimInp.overlay[3].tbar.position = TBarValue.Value;
                    }
                    // On-the-fly DSK preview building for us DSK animation.
                    if (IsProcessing4LookAheadPreviewOK()) {
                        ProcessDSKTBarPos4LookAheadPreview(TBarValue.Value, Dsk4Delegated, 4, Silent);
                    }
                    FinishChanges(Silent);
                    // Sources checks.
                    if (XMLDirection == ProcessSourceChanges.xml_direction.NoDirection) {
                        Twin.DSK4TBarPositionSilent = TBarValue.Value;
                        CheckTBarsDirection();
                    }
                }
            } else if (TBarName.Equals(SimulatedInputData.eElements.ftb) && TBarValue != null) {
                // The fade-to-black bar is stored at overlay[iDSKCount], the slot after the DSKs,
                // so the list must hold an element at that index. A null TBarValue is filtered in
                // the branch condition.
                if (DynSimInp.overlay[iDSKCount].tbar.position != TBarValue.Value) {
                    BeginChanges(Silent);
                    // Save previous data.
                    PreviousData.AddOrUpdate(eSimInpDataChanged.FtbTBarPos, DynSimInp.overlay[iDSKCount].tbar.position);
                    // ===================
                    if (Silent) {
                        DynSimInp.overlay[iDSKCount].tbar.positionSilent = TBarValue.Value;
                    } else {
                        DynSimInp.overlay[iDSKCount].tbar.position = TBarValue.Value;
                    }
                    // On-the-fly DSK preview building for us DSK animation.
                    if (IsProcessing4LookAheadPreviewOK()) {
                        // The preview call for FTB passes iFtbIndex as the number, together with
                        // Dsk4Delegated.
                        ProcessDSKTBarPos4LookAheadPreview(TBarValue.Value, Dsk4Delegated, iFtbIndex, Silent);
                    }
                    FinishChanges(Silent);
                    // Sources checks.
                    if (XMLDirection == ProcessSourceChanges.xml_direction.NoDirection) {
                        // The FTB position is mirrored into Twin.FTBTBarPositionSilent under the
                        // same NoDirection rule.
                        Twin.FTBTBarPositionSilent = TBarValue.Value;
                        CheckTBarsDirection();
                    }
                }
            }
        }

        private double GetTBarPosition(SimulatedInputData.eElements TBarName, out string TBarValue) {
            // The out string is filled only for the background; for DSKs and FTB it stays empty.
            TBarValue = string.Empty;
            //
            if (TBarName.Equals(SimulatedInputData.eElements.bkgd)) {
                // The raw background position string is returned through the out parameter.
                TBarValue = DynSimInp.tbar.position;
                // Also originated by old XMLs.
                if (!string.IsNullOrEmpty(TBarValue)) {
                    // Example 3.0. - original XML.
                    if (TBarValue.Count(ch => (ch == ',')) == 1) {
                        // A string with exactly one comma gets ",0" appended, so "0.5,1" comes
                        // back as "0.5,1,0". Strings with no comma or with two or more commas are
                        // left as they are.
                        TBarValue = TBarValue + ",0";
                    }
                }
                // ========================
                if (ControlsHelper.IsNullEmptyEmptySpace(TBarValue)) {
                    // A null, empty or whitespace position returns 0.
                    return 0;
                } else {
                    if (!DynSimInp.tbar.position.Contains(",")) {
                        // Parsing reads DynSimInp.tbar.position, not the padded out string, using
                        // the invariant culture, unlike the smoothness and barrier getters. "0.75"
                        // and "0.75,1" both return 0.75.
                        return Convert.ToDouble(DynSimInp.tbar.position, CultureInfo.InvariantCulture);
                    } else {
                        return Convert.ToDouble(DynSimInp.tbar.position.Split(',')[0], CultureInfo.InvariantCulture);
                    }
                }
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk1) && DynSimInp.overlay.Count > 0) {
                // DSK positions are doubles and are returned directly from overlay[0] to
                // overlay[3].
                return DynSimInp.overlay[0].tbar.position;
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk2) && DynSimInp.overlay.Count > 1) {
                return DynSimInp.overlay[1].tbar.position;
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk3) && DynSimInp.overlay.Count > 2) {
                return DynSimInp.overlay[2].tbar.position;
            } else if (TBarName.Equals(SimulatedInputData.eElements.dsk4) && DynSimInp.overlay.Count > 3) {
                return DynSimInp.overlay[3].tbar.position;
            } else if (TBarName.Equals(SimulatedInputData.eElements.ftb)) {
                // FTB is read from overlay[iDSKCount] without checking the overlay count.
                return DynSimInp.overlay[iDSKCount].tbar.position;
            } else {
                // Any other element, or too few overlays for a DSK, breaks into the debugger and
                // returns 0.
                Switcher.DebuggerBreak();
                return 0;
            }
        }

        #endregion
    }
}
