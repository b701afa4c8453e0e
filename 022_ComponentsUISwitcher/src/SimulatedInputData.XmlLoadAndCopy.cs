/*
 * Converts simulated-input state to and from XML for a main or non-main mixer instance.
 * GetSimulatedInput clones the stored full XML, rewrites source attributes with
 * GetInputNameFromInputInt or the SourceXSwitcherID values, rewrites or clears tbar animation
 * attributes from current engine state, and drops matte, crop and procamp once the switcher has
 * finished loading. In the other direction, LoadPositioningDataOnly and LoadSimulatedInput
 * (through CopySimulatedInputData) read an element and push its values into setters. Both bracket
 * that work with BeginChanges(false) and FinishChanges(false). Two CopySourceABCDPositionData
 * overloads apply per-layer scale, offset, crop, rotation, border, animation and tracking values,
 * one from a typed SourceABCD and one from a position element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Framework.UI;
using Components.UI.Controls;
using System.IO;
using Version = Components.UI.Switcher.Entities.Versioning;
using Components.UI.Switcher.Base;
using SNI = Components.UI.Switcher.SimulatedInputNS;
using Components.UI.Switcher.Entities;

namespace Components.UI.Switcher {
    public partial class SimulatedInputData {

        #region XML Helpers

        /// <summary>
        /// Gets the simulated input including DSKs. This is the version with all fields which get sent over the wire to the simulated input for processing on the simulated switcher engines
        /// </summary>
        /// <param name="SaveAsInputName">Whether the sources are being saved as input names.</param>
        internal XElement GetSimulatedInput(SaveSourceAsInputName SaveAsInputName = SaveSourceAsInputName.No) {
            // The XElement copy constructor gives a separate tree, so every edit below changes
            // only the returned element and leaves _simInpFullXml as it was.
            XElement retVal = new XElement(this._simInpFullXml); 

            #region process source_a,b,c,d main source 
            // Main mixer path. When names are not being saved, main_source and preview_source are
            // passed to GetInputNameFromInputInt with DefSourceASource and DefSourceBSource as the
            // defaults. Both attributes must exist here, because .Value is read without a null
            // check.
            if (bIsMain) {
                if (SaveAsInputName.Equals(SaveSourceAsInputName.No)) {//Changing the main_source from a videoSource:"caption" to its 'number' is unnecessary when FileManager is saving the LiveSets
                    retVal.SetAttributeValue("main_source", GetInputNameFromInputInt(retVal.Attribute("main_source").Value, Switcher.DefSourceASource));
                    retVal.SetAttributeValue("preview_source", GetInputNameFromInputInt(retVal.Attribute("preview_source").Value, Switcher.DefSourceBSource));
                }
                // Guarantees that an effect attribute is present in the output, set to an empty
                // string when it is missing or null.
                if (!retVal.IsXAttributeExistAndNotNull("effect"))
                    retVal.SetAttributeValue("effect", String.Empty);
                // SetAttributeValue with null removes the attribute, so barrier, speed and smooth
                // are dropped from the main tbar while swap_at_end is forced to true.
                if (retVal.Element("tbar") != null) { //apply main crossmix override feature here if main tbar node != null - essentially demanding a forced override to both 'main' tbar element and the default_effect on the output.
                    retVal.Element("tbar").SetAttributeValue("swap_at_end", true);
                    retVal.Element("tbar").SetAttributeValue("barrier", null);//Set back to null so ProcessSourceChanges invokes AnimateToPosition on DynSimInp.
                    retVal.Element("tbar").SetAttributeValue("speed", null);
                    retVal.Element("tbar").SetAttributeValue("smooth", null);
                        // The position comes from the Twin of the Main entry in
                        // AllSimulatedInputData. It is written only when that nullable has a
                        // value; otherwise the cloned position is kept.
                        var offset = Switcher.AllSimulatedInputData[eSimInpDataType.Main].Twin.BKGDTBarPositionDbl;
                        if (offset != null && offset.HasValue) {
                            retVal.Element("tbar").SetAttributeValue("position", offset.Value);
                        }
                }
            }
                else if (SaveAsInputName.Equals(SaveSourceAsInputName.No)) {
                    // Non-main path. Each source_a to source_d child gets its source replaced by
                    // the matching SourceXSwitcherID, and its position element gets smooth -1 and
                    // speed 1000. A source child without a position element throws
                    // NullReferenceException here.
                    retVal.Elements().ForEach(xe => {
                        if (xe.Name.LocalName.Equals("source_a")) {
                            var sourceaval = xe.Attribute("source").Value;
                            xe.SetAttributeValue("source", SourceASwitcherID);
                            // These -1 and 1000 values are the same defaults the XML overload of
                            // CopySourceABCDPositionData applies when smooth or speed is missing.
                            xe.Element("position").SetAttributeValue("smooth", -1d);
                            xe.Element("position").SetAttributeValue("speed", 1000d);
                            return;
                        }
                        if (xe.Name.LocalName.Equals("source_b")) {
                            var sourcebval = xe.Attribute("source").Value;
                            xe.SetAttributeValue("source", SourceBSwitcherID);
                            xe.Element("position").SetAttributeValue("smooth", -1d);
                            xe.Element("position").SetAttributeValue("speed", 1000d);
                            return;
                        }
                        if (xe.Name.LocalName.Equals("source_c")) {
                            var sourcecval = xe.Attribute("source").Value;
                            xe.SetAttributeValue("source", SourceCSwitcherID);
                            xe.Element("position").SetAttributeValue("smooth", -1d);
                            xe.Element("position").SetAttributeValue("speed", 1000d);
                            return;
                        }
                        if (xe.Name.LocalName.Equals("source_d")) {
                            var sourcedval = xe.Attribute("source").Value;
                            xe.SetAttributeValue("source", SourceDSwitcherID);
                            xe.Element("position").SetAttributeValue("smooth", -1d);
                            xe.Element("position").SetAttributeValue("speed", 1000d);
                        }
                });
            }
            #endregion
            #region Overlays
            // Overlays are matched to defaults by their position among the overlay elements. An
            // index equal to the DSK count (MainNumDSKs on main, MENumDSKs otherwise) uses
            // DefFTBSource, and any other index uses the list entry at that index. For example,
            // overlay index 1 falls back to DefOvr2Source. An index of five or more that does not
            // equal the DSK count throws ArgumentOutOfRangeException.
            if (SaveAsInputName.Equals(SaveSourceAsInputName.No)) {
                List<string> ListOfDefOverlaySources = new List<string>() { Switcher.DefOvr1Source, Switcher.DefOvr2Source, Switcher.DefOvr3Source, Switcher.DefOvr4Source, Switcher.DefFTBSource }; 
                retVal.Elements("overlay").Select((x, i) => new { Value = x, Index = i }).ForEach(overlay => {
                    if (overlay.Value.IsXAttributeExistAndNotNull("source")) {
                        string sval = overlay.Value.Attribute("source").Value;
                        overlay.Value.SetAttributeValue("source",
                            GetInputNameFromInputInt(sval, Version.MainNumDSKs == overlay.Index && bIsMain || Version.MENumDSKs == overlay.Index && !bIsMain ?
                                    Switcher.DefFTBSource : ListOfDefOverlaySources[overlay.Index]));
                    }
                });
            }
            #endregion
            #region tbar processing
            // temp is shared by the main tbar block and the overlay loop, and the loop reassigns
            // it for each overlay that has a tbar.
            var temp = string.Empty;
            double? tbarPosition = null;
            if (retVal.Element("tbar") != null) {
                retVal.Element("tbar").SetAttributeValue("speed", null); // Out of the box Switcher generates a "speed" attribute for the mixer tbar, which will prevent the reaching of the barrier value. SetBKGDTBarPostion will set this xAttribute again, which will then enable proper cross mix
                // In look-ahead preview, an Outgoing direction reads this instance's DynSimInp and
                // any other direction reads the Twin's. A comma list is reduced to its first
                // number for comparison, so "0.5,0.7" gives tbarPosition 0.5. Outside look-ahead,
                // temp comes from this DynSimInp and tbarPosition stays null.
                if (bIsLookAheadPreview) {
                        temp = XMLDirection.Equals(ProcessSourceChanges.xml_direction.Outgoing) ? this.DynSimInp.tbar.position : Twin.DynSimInp.tbar.position;
                        if (temp.IsNOTNullOrEmptyOrEmptySpace()) {
                            if (temp.Contains(',')) {
                                tbarPosition = FixedConvert.ToDouble(temp.Split(',')[0]);
                            }
                            else {
                                tbarPosition = FixedConvert.ToDouble(temp);
                            }
                        }
                    }
                else {
                        temp = this.DynSimInp.tbar.position;
                    }
                 // The position is written when BKGDTBarPositionDbl is unset, or when both values
                 // exist and differ. For example, a stored 0.3 against a parsed 0.5 writes temp,
                 // and the full string including any comma parts is written. Outside look-ahead
                 // with a stored value, tbarPosition is null, so nothing is written. An empty temp
                 // writes "0.0".
                 if (!BKGDTBarPositionDbl.HasValue || BKGDTBarPositionDbl.HasValue &&  tbarPosition.HasValue && !BKGDTBarPositionDbl.Value.Equals(tbarPosition.Value)) {
                    retVal.Element("tbar").SetAttributeValue("position", temp.IsNOTNullOrEmptyOrEmptySpace() ? temp : "0.0");
                 }
                // For a non-main, non-look-ahead instance, barrier and smooth are also removed, so
                // the tbar carries only its position.
                if (!bIsMain && !bIsLookAheadPreview) {
                    retVal.Element("tbar").SetAttributeValue("barrier", null); //Set back to null so ProcessSourceChanges invokes AnimateToPosition on DynSimInp.
                    retVal.Element("tbar").SetAttributeValue("speed", null);
                    retVal.Element("tbar").SetAttributeValue("smooth", null);
                }
            }
            // Each overlay tbar takes its position from DynSimInp.overlay at the same index. The
            // Twin is used only when not in look-ahead and the direction is Outgoing.
            // DynSimInp.overlay must have at least as many entries as there are overlay elements.
            foreach (var overlay in retVal.Elements("overlay").Select((x, i) => new { Value = x, Index = i })) {
                if (overlay.Value.Element("tbar") != null) {
                    if (bIsLookAheadPreview) {
                        temp = DynSimInp.overlay[overlay.Index].tbar.position.ToString(); 
                    }
                    else if (XMLDirection.Equals(ProcessSourceChanges.xml_direction.Outgoing)) { 
                        temp = Twin.DynSimInp.overlay[overlay.Index].tbar.position.ToString();
                    }
                    else { 
                        temp = DynSimInp.overlay[overlay.Index].tbar.position.ToString(); /*Current "engine" state behavior is required*/
                    }
                    // Speed, barrier and smooth are removed before the position is written. An
                    // empty position string becomes "0.0".
                    overlay.Value.Element("tbar").SetAttributeValue("speed", null);
                    overlay.Value.Element("tbar").SetAttributeValue("barrier", null); //Set back to null so ProcessSourceChanges invokes AnimateToPosition on DynSimInp.
                    overlay.Value.Element("tbar").SetAttributeValue("smooth", null);
                    overlay.Value.Element("tbar").SetAttributeValue("position", temp.IsNOTNullOrEmptyOrEmptySpace() ? temp : "0.0");
               }
                // Animation smoothing and speed are removed from each overlay position element as
                // well, so only the geometry is sent.
                if (overlay.Value.Element("position") != null) {
                    overlay.Value.Element("position").SetAttributeValue("smooth", null);
                    overlay.Value.Element("position").SetAttributeValue("speed", null);
                }
            }
            #endregion
            #region Prefilter out xml processing

            // These elements pass through while the switcher is still loading and are stripped
            // once bFinishedLoading is true. Element(...).Remove() removes only the first child
            // with each name.
            if (Switcher.bFinishedLoading) {
                if (retVal.Element("matte") != null)
                    retVal.Element("matte").Remove();
                if (retVal.Element("crop") != null)
                    retVal.Element("crop").Remove();
                if (retVal.Element("procamp") != null)
                    retVal.Element("procamp").Remove();
            }
            #endregion
            return retVal;
        }

        /// <summary>
        /// Loads only layout and transition state. Source ABCD layers and the overlays below
        /// iDSKCount ignore border names, and no source names are changed. A null input loads
        /// nothing and calls Switcher.DebuggerBreak.
        /// </summary>
        internal void LoadPositioningDataOnly(XElement xeLoad, bool bSendWithRegular = false) {
            var IgnoreBorder = true;
            if (xeLoad != null) {
                // Loading reads from a copy, so the caller's element stays unchanged during the
                // load.
                var xeLoadCopy = new XElement(xeLoad);
                BeginChanges(false);
                // Only non-main instances carry the four source ABCD layers.
                if (!bIsMain) {
                    LoadSimulatedInputSourceABCD(xeLoadCopy, "source_a", IgnoreBorder);
                    LoadSimulatedInputSourceABCD(xeLoadCopy, "source_b", IgnoreBorder);
                    LoadSimulatedInputSourceABCD(xeLoadCopy, "source_c", IgnoreBorder);
                    LoadSimulatedInputSourceABCD(xeLoadCopy, "source_d", IgnoreBorder);
                }
                // A main effect ending in .liveset, compared case-insensitively (for example
                // "Show.LIVESET"), clears BCKDEffect and forces the default effect to "fade". Any
                // other effect value is taken as is. A missing or null effect clears BCKDEffect.
                // The inner else belongs to the extension check and the outer else to the
                // attribute check.
                if (xeLoadCopy.IsXAttributeExistAndNotNull("effect"))
                    if (bIsMain && Path.GetExtension(xeLoadCopy.Attribute("effect").Value).ToLower().Equals(".liveset")) {
                        BCKDEffect = String.Empty;
                        BCKDDefaultEffect = "fade";
                    }
                    else
                        BCKDEffect = xeLoadCopy.Attribute("effect").Value;
                else
                    BCKDEffect = String.Empty;
                // When default_effect is present, main always gets "fade" whatever the value is,
                // and non-main takes the value. When the attribute is absent, the default effect
                // is left unchanged.
                if (xeLoadCopy.IsXAttributeExistAndNotNull("default_effect")) {
                    if (bIsMain) {
                        BCKDDefaultEffect = "fade";
                    }
                    else {
                        BCKDDefaultEffect = xeLoadCopy.Attribute("default_effect").Value;
                    }
                }

                #region Loading DSK overlay positioning
                // Overlay indices 0 to 3 are loaded only while they are below iDSKCount, and their
                // borders are ignored. An element named preset is first unwrapped to
                // siminp/simulated_input, which must exist.
                if (iDSKCount > 0) {
                    LoadSimulatedInputOverlays(xeLoadCopy.Name.LocalName.Equals("preset") ? xeLoadCopy.Element("siminp").Element("simulated_input") : xeLoadCopy, 0, false, IgnoreBorder);
                }

                if (iDSKCount > 1) {
                    LoadSimulatedInputOverlays(xeLoadCopy.Name.LocalName.Equals("preset") ? xeLoadCopy.Element("siminp").Element("simulated_input") : xeLoadCopy, 1, false, IgnoreBorder);
                }

                if (iDSKCount > 2) {
                    LoadSimulatedInputOverlays(xeLoadCopy.Name.LocalName.Equals("preset") ? xeLoadCopy.Element("siminp").Element("simulated_input") : xeLoadCopy, 2, false, IgnoreBorder);
                }

                if (iDSKCount > 3) {
                    LoadSimulatedInputOverlays(xeLoadCopy.Name.LocalName.Equals("preset") ? xeLoadCopy.Element("siminp").Element("simulated_input") : xeLoadCopy, 3, false, IgnoreBorder);
                }
                // The overlay at index iDSKCount is always loaded, and its border is not ignored.
                // For example, iDSKCount 2 loads 0 and 1 without borders, then 2 with its border.
                LoadSimulatedInputOverlays(xeLoadCopy.Name.LocalName.Equals("preset") ? xeLoadCopy.Element("siminp").Element("simulated_input") : xeLoadCopy, iDSKCount, false, false);
                #endregion

                #region Loading background transistion position

                // A position or speed value containing a comma goes to the string property, and a
                // single number goes to the double property. For example, "0.25,0.75" sets
                // BKGDTBarPositionStr and "0.5" sets BKGDTBarPositionDbl to 0.5. The double cast
                // uses XML number rules and throws FormatException on any other text.
                var xeBKGD = xeLoadCopy.Element("tbar");
                if (xeBKGD != null) {
                    if (xeBKGD.Attribute("position") != null) {
                        if (xeBKGD.Attribute("position").Value.Contains(','))
                            BKGDTBarPositionStr = xeBKGD.Attribute("position").Value;
                        else
                            BKGDTBarPositionDbl = (double)xeBKGD.Attribute("position");
                    }
                    if (xeBKGD.Attribute("speed") != null) {
                        if (xeBKGD.Attribute("speed").Value.Contains(','))
                            BKGDTBarSpeedStr = xeBKGD.Attribute("speed").Value;
                        else
                            BKGDTBarSpeedDbl = (double)xeBKGD.Attribute("speed");
                    }
                    // The explicit bool casts accept true, false, 1 or 0, and throw
                    // FormatException on anything else.
                    if (xeBKGD.Attribute("reverse") != null)
                        BKGDTBarReverse = (bool)xeBKGD.Attribute("reverse");
                    if (xeBKGD.Attribute("barrier") != null)
                        BKGDTBarBarrierStr = (string)xeBKGD.Attribute("barrier");
                    if (xeBKGD.Attribute("smooth") != null)
                        BKGDTBarSmoothStr = (string)xeBKGD.Attribute("smooth");
                    if (xeBKGD.Attribute("swap_at_end") != null)
                        BKGDTBarSwapAtEnd = (bool)xeBKGD.Attribute("swap_at_end");
                    if (xeBKGD.Attribute("auto_dirn") != null)
                        BKGDTBarAutoDirn = (bool)xeBKGD.Attribute("auto_dirn");
                }
                #endregion

                // This closes the BeginChanges(false) opened before any property was set, so the
                // whole load is applied as one batch.
                FinishChanges(false);
            }
            else Switcher.DebuggerBreak();
        }

        /// <summary>
        /// Delegates to CopySimulatedInputData with xeLoad and IgnoreCertainData.
        /// </summary>
        internal void LoadSimulatedInput(XElement xeLoad, bool bSendWithRegular = false, bool IgnoreCertainData = false, bool IsUTorCompLoading = false) {
            CopySimulatedInputData(xeLoad, IgnoreCertainData);
        }

        #endregion

        #region private methods Copying of SimulatedInput Positioning and sourase video data

        /// <summary>
        /// Copies the simulated input data.
        /// </summary>
        /// <param name="xeSimInpSource">The xe sim inp source.</param>
        /// <param name="IgnoreCertainData">if set to <c>true</c> only "positioning" data of the incoming XML will be transferred.</param>
        private void CopySimulatedInputData(XElement xeSimInpSource, bool IgnoreCertainData = false) {
            // Every setter call below runs between BeginChanges(false) and FinishChanges(false).
            BeginChanges(false);
            // When IgnoreCertainData is true, effect and all source assignments are skipped.
            // Default effect, preload, positions and tbar values are still copied.
            if (!IgnoreCertainData && xeSimInpSource.Attribute("effect") != null)
                SetBCKDEffect(xeSimInpSource.Attribute("effect").Value, false);

            if (xeSimInpSource.Attribute("default_effect") != null) {
                SetBCKDDefaultEffect(xeSimInpSource.Attribute("default_effect").Value);
            }

            // The bool cast throws FormatException if preload is not true, false, 1 or 0.
            if (xeSimInpSource.Attribute("preload") != null) {
                SetPreLoad((bool)xeSimInpSource.Attribute("preload"));
            }
            // main_source and preview_source are applied first, so a source attribute on source_a
            // or source_b further down overrides SourceASource or SourceBSource.
            if (!IgnoreCertainData && xeSimInpSource.Attribute("main_source") != null)
                SourceASource = xeSimInpSource.Attribute("main_source").Value;
            if (!IgnoreCertainData && xeSimInpSource.Attribute("preview_source") != null)
                SourceBSource = xeSimInpSource.Attribute("preview_source").Value;

            // id maps source_a to source_d onto layer indices 1 to 4. A layer element without a
            // source attribute is skipped entirely, including its positioning.
            int id = -1;
            if (xeSimInpSource.Element("source_a") != null && xeSimInpSource.Element("source_a").Attribute("source") != null) {
                id = 1;
                if (!IgnoreCertainData) //set source only if ProcesosingPosition mode is off           
                    SourceASource = xeSimInpSource.Element("source_a").Attribute("source").Value;
                // A missing position element passes null, which the overload below ignores without
                // changing anything.
                CopySourceABCDPositionData(xeSimInpSource.Element("source_a").Element("position"), id);
            }
            if (xeSimInpSource.Element("source_b") != null && xeSimInpSource.Element("source_b").Attribute("source") != null) {
                id = 2;
                if (!IgnoreCertainData) //set source only if ProcesosingPosition mode is off                 
                    SourceBSource = xeSimInpSource.Element("source_b").Attribute("source").Value;
                CopySourceABCDPositionData(xeSimInpSource.Element("source_b").Element("position"), id);
            }
            if (xeSimInpSource.Element("source_c") != null && xeSimInpSource.Element("source_c").Attribute("source") != null) {
                id = 3;
                if (!IgnoreCertainData) //set source only if ProcesosingPosition mode is off                 
                    SourceCSource = xeSimInpSource.Element("source_c").Attribute("source").Value;
                CopySourceABCDPositionData(xeSimInpSource.Element("source_c").Element("position"), id);
            }
            if (xeSimInpSource.Element("source_d") != null && xeSimInpSource.Element("source_d").Attribute("source") != null) {
                id = 4;
                if (!IgnoreCertainData) //set source only if ProcesosingPosition mode is off                 
                    SourceDSource = xeSimInpSource.Element("source_d").Attribute("source").Value;
                CopySourceABCDPositionData(xeSimInpSource.Element("source_d").Element("position"), id);
            }

            // DSK index is z_order_position plus 1, so z_order_position 0 targets DSK 1. Every
            // overlay needs that attribute, because the int cast throws on a missing attribute
            // once a source, effect, tbar or position is copied.
            xeSimInpSource.Elements("overlay").ForEach(xeOverlay => {
                if (!IgnoreCertainData && xeOverlay.Attribute("source") != null) { //set source only if ProcesosingPosition mode is off  
                    SetDSKSourceByIndex((int)xeOverlay.Attribute("z_order_position") + 1, xeOverlay.Attribute("source").Value);
                }
                if (!IgnoreCertainData && xeOverlay.Attribute("effect") != null) { //set source only if ProcesosingPosition mode is off  
                    SetDSKEffectByIndex((int)xeOverlay.Attribute("z_order_position") + 1, xeOverlay.Attribute("effect").Value);
                }
                if (xeOverlay.Element("tbar") != null) {
                    var xeDSKTbar = xeOverlay.Element("tbar");
                    CopyDskTBarData((int)xeOverlay.Attribute("z_order_position") + 1, xeDSKTbar);
                }
                CopyDskPositionData(xeOverlay.Element("position"), (int)xeOverlay.Attribute("z_order_position") + 1, false, false);

            });
            // Same background tbar handling as in LoadPositioningDataOnly: comma lists go to the
            // string properties, single numbers to the doubles, and booleans are cast directly.
            if (xeSimInpSource.Element("tbar") != null) {
                if (xeSimInpSource.Element("tbar").Attribute("position") != null) {
                    if (xeSimInpSource.Element("tbar").Attribute("position").Value.Contains(','))
                        BKGDTBarPositionStr = xeSimInpSource.Element("tbar").Attribute("position").Value;
                    else
                        BKGDTBarPositionDbl = (double)xeSimInpSource.Element("tbar").Attribute("position");
                }
                if (xeSimInpSource.Element("tbar").Attribute("speed") != null) {
                    if (xeSimInpSource.Element("tbar").Attribute("speed").Value.Contains(','))
                        BKGDTBarSpeedStr = xeSimInpSource.Element("tbar").Attribute("speed").Value;
                    else
                        BKGDTBarSpeedDbl = (double)xeSimInpSource.Element("tbar").Attribute("speed");
                }
                if (xeSimInpSource.Element("tbar").Attribute("reverse") != null)
                    BKGDTBarReverse = (bool)xeSimInpSource.Element("tbar").Attribute("reverse");
                if (xeSimInpSource.Element("tbar").Attribute("barrier") != null)
                    BKGDTBarBarrierStr = (string)xeSimInpSource.Element("tbar").Attribute("barrier");
                if (xeSimInpSource.Element("tbar").Attribute("smooth") != null)
                    BKGDTBarSmoothStr = (string)xeSimInpSource.Element("tbar").Attribute("smooth");
                if (xeSimInpSource.Element("tbar").Attribute("swap_at_end") != null)
                    BKGDTBarSwapAtEnd = (bool)xeSimInpSource.Element("tbar").Attribute("swap_at_end");
                if (xeSimInpSource.Element("tbar").Attribute("auto_dirn") != null)
                    BKGDTBarAutoDirn = (bool)xeSimInpSource.Element("tbar").Attribute("auto_dirn");
            }
            FinishChanges(false);
        }
        #endregion

        /// <summary>
        /// Copies only the attributes that are present. Each must hold a single number, because the
        /// double cast throws FormatException on a comma list or other text.
        /// </summary>
        private void CopyDskTBarData(int DskIndex, XElement xeOverlayTBar) {
            if (xeOverlayTBar.Attribute("position") != null)
                SetDSKTBarPositionByIndex(DskIndex, (double)xeOverlayTBar.Attribute("position"), false);
            if (xeOverlayTBar.Attribute("speed") != null)
                SetDSKTBarSpeedByIndex(DskIndex, (double)xeOverlayTBar.Attribute("speed"), false);
            if (xeOverlayTBar.Attribute("barrier") != null)
                SetDskTBarBarrier(DskIndex, (double)xeOverlayTBar.Attribute("barrier"));
            if (xeOverlayTBar.Attribute("smooth") != null)
                SetDskTBarSmooth(DskIndex, (double)xeOverlayTBar.Attribute("smooth"));
        }

        /// <summary>
        /// Applies a typed SourceABCD to one layer. Values are used as they are, with no crop
        /// scaling, unlike the XML overload. Smoothness and speed are always set, and tracking is
        /// always switched on with track_from. A null SrcABCD changes nothing.
        /// </summary>
        internal void CopySourceABCDPositionData(int sourceABCDIndex, SNI.SourceABCD SrcABCD, bool IgnoreBorder = false, bool IsLoadingCompBin = false) {
            if (SrcABCD != null) {
                double Width = SrcABCD.position.scale_x; double Height = SrcABCD.position.scale_y;
                SetSourceABCDScaleByIndex(sourceABCDIndex, Width, Height);
                double posx = SrcABCD.position.offset_x; double posy = SrcABCD.position.offset_y;
                SetSourceABCDPositionByIndex(sourceABCDIndex, posx, posy);
                double cropleft = SrcABCD.position.crop_left; double cropright = SrcABCD.position.crop_right;
                double croptop = SrcABCD.position.crop_top; double cropbottom = SrcABCD.position.crop_bottom;
                double cropSmoothh = SrcABCD.position.crop_smooth_horizontal; double cropSmoothv = SrcABCD.position.crop_smooth_vertical;
                // The crop argument order is top, left, bottom, right, then horizontal smoothness.
                SetSourceABCDCropByIndex(sourceABCDIndex, croptop, cropleft, cropbottom, cropright, cropSmoothh);
                double rotx = SrcABCD.position.rotation_x; double roty = SrcABCD.position.rotation_y; double rotz = SrcABCD.position.rotation_z;
                SetSourceABCDRotationByIndex(sourceABCDIndex, rotx, roty, rotz);
                if (!IgnoreBorder) {
                    var borderName = SrcABCD.position.border_name;
                    SetSourceABCDBorderByIndex(sourceABCDIndex, borderName);
                }
                var smooth = SrcABCD.position.smooth;
                     SetSourceABCDAnimPosSmoothnessByIndex(sourceABCDIndex, smooth);
                var speed = SrcABCD.position.speed;
                    SetSourceABCDAnimPosSpeedByIndex(sourceABCDIndex, speed);
            var intTrackFrom = SrcABCD.position.track_from;
            // Tracking is enabled whatever track_from holds. Only the XML overload can switch
            // tracking off.
            SetTrackingSourceForSourceABCDByIndex(sourceABCDIndex, true, intTrackFrom);
            }
        }
        /// <summary>
        /// Applies a position element to one layer, and a null element changes nothing. Scale,
        /// offset, crop and rotation attributes are required, because the explicit double cast
        /// throws on a missing attribute.
        /// </summary>
        internal void CopySourceABCDPositionData(XElement xeSourceABCDPositioning, int sourceABCDIndex, bool IgnoreBorder = false) {

            if (xeSourceABCDPositioning != null) {
                double Width = (double)xeSourceABCDPositioning.Attribute("scale_x"); double Height = (double)xeSourceABCDPositioning.Attribute("scale_y");
                SetSourceABCDScaleByIndex(sourceABCDIndex, Width, Height);
                double posx = (double)xeSourceABCDPositioning.Attribute("offset_x"); double posy = (double)xeSourceABCDPositioning.Attribute("offset_y");
                SetSourceABCDPositionByIndex(sourceABCDIndex, posx, posy);
                // Crop values are scaled by 100 before being applied, so crop_left 0.25 becomes
                // 25.
                double cropleft = (double)xeSourceABCDPositioning.Attribute("crop_left") * 100; double cropright = (double)xeSourceABCDPositioning.Attribute("crop_right") * 100;
                double croptop = (double)xeSourceABCDPositioning.Attribute("crop_top") * 100; double cropbottom = (double)xeSourceABCDPositioning.Attribute("crop_bottom") * 100;
                double cropSmoothh = (double)xeSourceABCDPositioning.Attribute("crop_smooth_horizontal") * 100; double cropSmoothv = (double)xeSourceABCDPositioning.Attribute("crop_smooth_vertical") * 100;
                SetSourceABCDCropByIndex(sourceABCDIndex, croptop, cropleft, cropbottom, cropright, cropSmoothh);
                double rotx = (double)xeSourceABCDPositioning.Attribute("rotation_x"); double roty = (double)xeSourceABCDPositioning.Attribute("rotation_y"); double rotz = (double)xeSourceABCDPositioning.Attribute("rotation_z");
                SetSourceABCDRotationByIndex(sourceABCDIndex, rotx, roty, rotz);
                if (!IgnoreBorder) {
                    // The string cast gives null for a missing border_name, so the border is set
                    // to null rather than left unchanged.
                    var borderName = (string)xeSourceABCDPositioning.Attribute("border_name");
                    SetSourceABCDBorderByIndex(sourceABCDIndex, borderName);
                }
                // A missing or null smooth sets smoothness to -1.
                if (xeSourceABCDPositioning.IsXAttributeExistAndNotNull("smooth")) {
                    var smooth = (double)xeSourceABCDPositioning.Attribute("smooth");
                    SetSourceABCDAnimPosSmoothnessByIndex(sourceABCDIndex, smooth);
                }
                else {
                    SetSourceABCDAnimPosSmoothnessByIndex(sourceABCDIndex, -1d);
                }
                //Without an incoming speed value the animation speed defaults to 1000.
                if (xeSourceABCDPositioning.IsXAttributeExistAndNotNull("speed")) {
                    var speed = (double)xeSourceABCDPositioning.Attribute("speed");
                    SetSourceABCDAnimPosSpeedByIndex(sourceABCDIndex, speed);
                }
                else {
                    SetSourceABCDAnimPosSpeedByIndex(sourceABCDIndex, 1000d); 
                }
                // With track_from present, tracking is switched on for that source. Without it,
                // tracking is switched off with -1.
                if (xeSourceABCDPositioning.IsXAttributeExistAndNotNull("track_from")) {
                     var intTrackFrom =(int) xeSourceABCDPositioning.Attribute("track_from");
                     SetTrackingSourceForSourceABCDByIndex(sourceABCDIndex, true, intTrackFrom);
                }
                else {
                    SetTrackingSourceForSourceABCDByIndex(sourceABCDIndex, false, -1);
                }
           }
            }
        }
    }
