/*
 * Loads the switcher pane's preset file and rebuilds background and downstream-key (DSK) state
 * from its XML. StartDeSerialization holds the serialization lock while it reads the file. It
 * checks the DSK element count against the pane type, sets source count, preset-dock names and
 * pane mode, then passes the XML to DeSerialization. A missing, empty or mismatched file makes it
 * create a new preset instead. DeserializeDSKs walks the bkgd and dsk elements and loads either
 * the live set or a DSK for the background and DSK state for the others. Helper checks decide
 * whether source identifiers containing 'v' resolve to permitted column types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Styles.Helpers;
using Components.UI.Switcher.Models;
using Components.UI.Shortcuts.Entities;
using Components.UI.Services.Interfaces;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.CGAddin;
using Components.UI.Styles;
using Framework.Versions;
using Components.UI.Services;
using FrameWork.Win32Utilities;
using Components.UI.Switcher.Entities;
using Framework.UI.Styles;
using System.Windows;
using Framework.UI.DisplayCards;
using Framework.UI.Dialogs;
using Framework.UI;
using Components.UI.Config;
using Components.UI.Config.Interfaces;
using Components.UI.LiveSetControls;
using Components.UI.Config.Entities;
using Components.UI.Config.Interfaces.Constants;
using Components.UI.Styles.Components;
using Utilities.LiveSet.Compiler;
using Framework.Data;
using Components.UI.Controls;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Serializes , Deserializes the SwitcherPaneModel
    /// </summary>
    public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane
    {

        #region Serialization And Deserialization
        /// <summary>
        /// Does nothing when PresetFileName is null, empty or whitespace. SaveAsInputName is only
        /// forwarded to CreatePresetFileAndSerialize, on each of the three paths where a new preset
        /// is written.
        /// </summary>
        private void StartDeSerialization(SimulatedInputData.SaveSourceAsInputName SaveAsInputName = SimulatedInputData.SaveSourceAsInputName.No)
        {
            if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(TheSwitcherPaneData.PresetFileName))
            {
                // Reading happens under m_SerializationObjectLock, so other code that takes the
                // same lock cannot run while the preset file is loaded and applied.
                lock (m_SerializationObjectLock)
                {
                    try
                    {                        
                        if (File.Exists(TheSwitcherPaneData.PresetFileName) == true)
                        {
                            FileInfo _infoFile = new FileInfo(TheSwitcherPaneData.PresetFileName);
                            // A zero-length file is handled like a missing one: a new preset is
                            // created rather than letting XElement.Load fail on empty content.
                            if (_infoFile.Length > 0)
                            { 
                            XElement xeDeserialize = XElement.Load(TheSwitcherPaneData.PresetFileName);
                            // When the number of dsk1..dsk4 elements does not match this pane's
                            // DSK count, the file is not loaded and a new preset replaces it (the
                            // else branch below).
                            if (VerifyDSKsMatchPreset(xeDeserialize))
                            {
#pragma warning disable 168
                                // this string will be compared to the saved live set number to see if they are the same
                                TheSwitcherPaneData.PresetNametag = xeDeserialize.Attribute("name") == null ? string.Empty : xeDeserialize.Attribute("name").Value;
                                string sLiveSetNametag = string.Empty;
#pragma warning restore 168
                                // Live-set mode is chosen only when the configmode element's text
                                // is exactly "LiveSet", compared case-sensitively; a missing
                                // element means preset mode.
                                bool IsLiveSet = xeDeserialize.Element("configmode") == null ? false : (xeDeserialize.Element("configmode").Value.Equals("LiveSet"));

                                    // Both siminp and its simulated_input child are required.
                                    // Without them, nothing is applied and Switcher.DebuggerBreak
                                    // is called instead.
                                    if (xeDeserialize.Element("siminp") != null && xeDeserialize.Element("siminp").Element("simulated_input") != null)
                                    {
                                        if (IsLiveSet)
                                        {
                                            // For live sets, the bkgd live set's effect_path is
                                            // copied into simulated_input's effect attribute. This
                                            // happens before DeSerialization reads the XML, so
                                            // both places name the same background effect.
                                            MatchBKGDLiveSet2SimInpEffect(xeDeserialize, sLiveSetNametag);
                                        }

                                        if (xeDeserialize.Element("extra_data") != null)
                                        {
                                            // The SourcesCount attribute is read with 2 passed as
                                            // its default. Preset-dock names fall back to
                                            // "1|2|3|4|5" when the presetdock_preset_names element
                                            // or its preset_names attribute is missing.
                                            this.TheSwitcherPaneData.SourcesCount = xeDeserialize.Element("extra_data").Attribute("SourcesCount").GetXAttrValueOrDefault<int>(2);
                                            this.TheSwitcherPaneData.PresetDockPresetNames = (xeDeserialize.Element("extra_data").Element("presetdock_preset_names") != null && xeDeserialize.Element("extra_data").Element("presetdock_preset_names").Attribute("preset_names") != null) ? xeDeserialize.Element("extra_data").Element("presetdock_preset_names").Attribute("preset_names").Value : "1|2|3|4|5";
                                        }
                                        else
                                        {
                                            // Without extra_data, the source count becomes
                                            // MinLivesetSources and PresetDockPresetNames keeps
                                            // its current value.
                                            this.TheSwitcherPaneData.SourcesCount = MinLivesetSources;
                                        }
                                        // DeserializeDSKs can later replace this mode with Dsk or
                                        // LiveSet, unless it is loading position data only.
                                        SwitcherPaneMode = IsLiveSet ? SwitcherConfigurationMode.LiveSet : SwitcherConfigurationMode.Preset;

                                        DeSerialization(xeDeserialize, true);
                                    }
                                    else
                                    {
                                        Switcher.DebuggerBreak();
                                    }

                            }
                            else
                            {
                                CreatePresetFileAndSerialize(IsNewPreset.Yes, SaveAsInputName);
                            }
                            }
                            else
                            {
                                CreatePresetFileAndSerialize(IsNewPreset.Yes, SaveAsInputName);
                            }
                        }
                        else
                        {                            
                            CreatePresetFileAndSerialize(IsNewPreset.Yes, SaveAsInputName);
                        }
                    }
                    catch (Exception error)
                    {
                        // Any exception from reading, parsing or applying the file is written to
                        // debug output and swallowed. In that case no new preset is created, and
                        // whatever state was applied before the failure remains.
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(error.ToString(), "SwitcherPaneViewModel.StartSerialization");
                    }
                }
            }
        }


        /// <summary>
        /// Counts the direct children whose local name is dsk1..dsk4 and compares the count with
        /// MainNumDSKs or MENumDSKs for this pane type. The bkgd element is not counted, and a
        /// repeated name counts twice. For example, a file holding dsk1 and dsk2 passes only when
        /// the constant is 2.
        /// </summary>
        internal bool VerifyDSKsMatchPreset(XElement xeDeserialize)
        {
            var ListOfDSKNames = new List<string> { "dsk1", "dsk2", "dsk3", "dsk4" };
            return xeDeserialize.Elements().Count(c => ListOfDSKNames.Any(dskName => dskName.Equals(c.Name.LocalName) ) ) == (this.IsMain ? Components.UI.Switcher.Entities.Versioning.MainNumDSKs : Components.UI.Switcher.Entities.Versioning.MENumDSKs);
        }

        /// <summary>
        /// Expects a siminp element, because Element("siminp") is dereferenced directly. Only
        /// source values containing 'v' are checked; any other value passes. The first failing
        /// source returns false immediately.
        /// </summary>
        internal bool VerifySourcesValid(XElement xeDeserialize)
        {
            bool bVerify = true;
            XElement xeSource = xeDeserialize.Element("siminp").Element("simulated_input");
            if (xeSource == null)
            {
                // If it's null there's no inputs to worry about - so it's valid
                return bVerify;
            }
            // Only Main panes check the main_source and preview_source attributes. ME panes go
            // straight to the per-child source checks.
            if (IsMain)
            {
                if (xeSource.Attribute("main_source") != null)
                {
                    if (xeSource.Attribute("main_source").Value.Contains<Char>('v'))
                    {
                        string sCCU = xeSource.Attribute("main_source").Value;
                        // The two checks together accept columns of type VirtualInput, DDR or
                        // RawDdr. An id with no matching column fails both checks.
                        bVerify = VerifyColNumIsVirtualInput(sCCU) || VerifyColNumIsDDRTransition(sCCU);
                    }
                }
                if (bVerify == false)
                {
                    return bVerify;
                }
                if (xeSource.Attribute("preview_source") != null)
                {
                    if (xeSource.Attribute("preview_source").Value.Contains<Char>('v'))
                    {

                        string sCCU = xeSource.Attribute("preview_source").Value;
                        bVerify = VerifyColNumIsVirtualInput(sCCU) || VerifyColNumIsDDRTransition(sCCU);
                    }
                }
            }
            if (bVerify == false)
            {
                return bVerify;
            }
            // Children without a source attribute are skipped. A source without 'v' leaves bVerify
            // unchanged, and it is already true at that point.
            foreach (var item in xeSource.Elements())
            {
                if (item.Attribute("source") != null)
                {
                    string sCCU = item.Attribute("source").Value;
                    if (item.Attribute("source").Value.Contains<Char>('v'))
                    {
                        bVerify = VerifyColNumIsVirtualInput(sCCU) || VerifyColNumIsDDRTransition(sCCU);
                    }
                    if (bVerify == false)
                    {
                        return bVerify;
                    }
                }
            }
            return bVerify;
        }

        /// <summary>
        /// Resolves the id through _columnList by internal switcher module id. Returns false when
        /// no column matches, and true only for VirtualInput or DDR columns.
        /// </summary>
        internal bool VerifyColNumIsVirtualInput(string Input) 
        {
            bool bVerify = true;
            Column Column = _columnList.GetColumnByInternalSwitcherModuleId(Input);
            if (Column == null)
            {
                return false;
            }
            bVerify = Column.Type == ColumnType.VirtualInput || Column.Type == ColumnType.DDR;
            return bVerify;
        }

        /// <summary>
        /// Same lookup as VerifyColNumIsVirtualInput, but accepts only RawDdr columns. Used as the
        /// second half of the combined check.
        /// </summary>
        internal bool VerifyColNumIsDDRTransition(string Input)
        {
            bool bVerify = true;
            Column Column = _columnList.GetColumnByInternalSwitcherModuleId(Input);
            if (Column == null)
            {
                return false;
            }
            bVerify = Column.Type == ColumnType.RawDdr;
            return bVerify;
        }

       

        /// <summary>
        /// LoadPositionDataOnly skips pane-mode changes and the effect and T-bar bookkeeping.
        /// FromCompBin skips resetting DSK automation smoothness and the default T-bar motion
        /// values. Live-set detection runs only on non-Main panes, so a Main pane is always treated
        /// as DSK mode.
        /// </summary>
        public void DeserializeDSKs(XElement xeDeserialize, bool bSetSwitcherPaneMode, bool LoadPositionDataOnly = false, bool FromCompBin = false)
        {
            #region Deserialize DSKs
            XElement xeDsk = null;
            int iDskIndex = -1;
            // Index 0 is the background and 1..4 are dsk1..dsk4; a name's position here is used
            // directly as the index into DSKs. Take limits the names to the number of DSK slots,
            // so three slots process only bkgd, dsk1 and dsk2.
            var ListOfDSKs = new List<string> { "bkgd", "dsk1", "dsk2", "dsk3", "dsk4" };
            bool bIsLiveSet = false;
            if (IsMain == false)
            {
                bIsLiveSet = xeDeserialize.Element("configmode") == null ? false : (xeDeserialize.Element("configmode").Value.Equals("LiveSet"));

            }
            if (!LoadPositionDataOnly)
            {
                if (bIsLiveSet == true && SwitcherPaneMode != SwitcherConfigurationMode.LiveSet)
                {
                    SwitcherPaneMode = SwitcherConfigurationMode.LiveSet;
                }
                else if (bIsLiveSet == false && SwitcherPaneMode != SwitcherConfigurationMode.Dsk)
                {
                    SwitcherPaneMode = SwitcherConfigurationMode.Dsk;
                }

                // Keeps the FX/MIX model's mode in step with the pane mode just chosen.
                if (TheSwitcherPaneData.FXMIXModel != null && TheSwitcherPaneData.FXMIXModel.Mode != SwitcherPaneMode)
                {
                    TheSwitcherPaneData.FXMIXModel.Mode = SwitcherPaneMode;
                }
            }

            // A missing mix_effect element is replaced with an empty one, so LoadState always
            // receives an element.
            XElement xeMixEffect = xeDeserialize.Element("mix_effect") != null ? xeDeserialize.Element("mix_effect") : new XElement("mix_effect");
            // During an auto-started composition, the mix effect and background are left
            // untouched. DSKs 1 and up are loaded only where GetDskApplyToComp returns true for
            // their index.
            bool IsAutoStarted = Composition.CompositionActinStatus == CompositionEventArgs.CompositionAction.AutoStarted;
            if (!IsAutoStarted)
            {
                TheSwitcherPaneData.FXMIXModel.LoadState(xeMixEffect);
            }
            foreach (string sDSK in ListOfDSKs.Take(TheSwitcherPaneData.DSKs.Count()))
            {
                // Slots whose element is missing or has no children are skipped and keep their
                // current state.
                if (xeDeserialize.Element(sDSK) != null && xeDeserialize.Element(sDSK).HasElements)
                {
                    xeDsk = xeDeserialize.Element(sDSK);
                    if (xeDsk.HasElements)
                    {
                        iDskIndex = (ListOfDSKs.IndexOf(sDSK));
                        if (iDskIndex == 0)
                        {
                            //Automation tab does not change background in automation frames.
                            if (!IsAutoStarted)
                            {
                                if (bIsLiveSet)
                                {
                                    // bLoadingLiveSetFromPreset is raised just while the live
                                    // set's LoadState runs and lowered right after. Malformed XML
                                    // resets the live set instead.
                                    TheSwitcherPaneData.bLoadingLiveSetFromPreset = true;
                                    try
                                    {
                                        XElement xeLiveSet = xeDsk.Element("liveset");
                                        TheSwitcherPaneData.LiveSet.First().LoadState(xeLiveSet, IsAutoStarted);
                                    }
                                    catch (XmlException)
                                    {
                                        TheSwitcherPaneData.LiveSet.First().Reset();
                                    }
                                    TheSwitcherPaneData.bLoadingLiveSetFromPreset = false;
                                    // The background effect becomes the live set's file path, or
                                    // empty when it has no Info. The background DSK is then reset,
                                    // so only the live set drives the background.
                                    TheSwitcherPaneData.IncSimInpData.BCKDEffect = TheSwitcherPaneData.LiveSet.First().Info != null ? TheSwitcherPaneData.LiveSet.First().Info.FilePath : string.Empty;
                                    UpdateEffectBingPage();
                                    TheSwitcherPaneData.DSKs[iDskIndex].Reset(false);
                                }
                                else
                                {
                                    try
                                    {
                                        // DSK background path: the bkgd element's dsk child is
                                        // loaded into slot 0. Afterwards the live set is reset so
                                        // the two are not active together.
                                        XElement xeDSK = xeDsk.Element("dsk");
                                        TheSwitcherPaneData.DSKs[iDskIndex].LoadState(xeDSK, false, IsAutoStarted, false, false, false, LoadPositionDataOnly);
                                    }
                                    catch (XmlException)
                                    {
                                        TheSwitcherPaneData.DSKs[iDskIndex].Reset(false);
                                    }
                                    TheSwitcherPaneData.IncSimInpData.BCKDEffect = TheSwitcherPaneData.DSKs[iDskIndex].Effect??string.Empty;
                                    UpdateEffectBingPage();
                                    if (TheSwitcherPaneData.LiveSet != null)
                                    {
                                        TheSwitcherPaneData.LiveSet.First().Reset();
                                    }
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                XElement xeDSK = xeDsk.Element("dsk");
                                // During auto-start, a DSK not applied to compositions is skipped
                                // entirely, including the T-bar bookkeeping below.
                                if (IsAutoStarted && !_compositions.GetDskApplyToComp(iDskIndex))
                                {
                                    continue;
                                }
                                // After a full switcher preset load, the composition's
                                // apply-to-comps value overwrites the isApplyToCompsEnabled
                                // attribute on the positioning element before LoadState reads it.
                                if (Switcher.bLoadedAllSwitcherPreset)
                                {
                                    xeDSK.Element("positioning").SetAttributeValue("isApplyToCompsEnabled", _compositions.GetDskApplyToComp(iDskIndex));
                                }
                                TheSwitcherPaneData.DSKs[iDskIndex].LoadState(xeDSK, IsAutoStarted, IsAutoStarted, IsAutoStarted, IsAutoStarted, IsAutoStarted, false, IsAutoStarted);
                            }
                            catch (XmlException)
                            {
                                TheSwitcherPaneData.DSKs[iDskIndex].Reset(false);
                            }

                            // Automation smoothness and speed for this DSK are reset except on
                            // composition-bin loads and tab changes.
                            if (!FromCompBin && LoadSwitcherXmlStatus != SwitcherViewModel.LoadSwitcherXml.FromTabChange)
                            {
                                TheSwitcherPaneData.OutSimInpData.ResetDskAutomationSmoothnessAndSpeedByIndex(iDskIndex);
                            }

                            if (!LoadPositionDataOnly)
                            {

                                if (LoadSwitcherXmlStatus != SwitcherViewModel.LoadSwitcherXml.FromTabChange)
                                {
                                    TheSwitcherPaneData.IncSimInpData.SetDSKEffectByIndex(iDskIndex, TheSwitcherPaneData.DSKs[iDskIndex].Effect);
                                }
                                // Until loading finishes, the DSK's T-bar position is published as
                                // shortcut state under ShortcutPrefix + "_" + name + "_value", for
                                // example a key ending in "_dsk2_value". A position of exactly 1
                                // marks the T-bar as taken.
                                if (!Switcher.bFinishedLoading)
                                {
                                    shortCuts.SetState(ShortcutPrefix + "_" + sDSK + "_value", TheSwitcherPaneData.OutSimInpData.GetDSKTBarPositionByIndex(iDskIndex), "Module.Switcher::Response");
                                    if (TheSwitcherPaneData.OutSimInpData.GetDSKTBarPositionByIndex(iDskIndex) == 1)
                                    {
                                        TheSwitcherPaneData.DSKs.ElementAt(iDskIndex).TBar.HasTaken = true;
                                    }
                                }

                                // HasTaken is cleared whenever the position is not exactly 1, so
                                // the flag stays true only for a fully taken T-bar.
                                if (TheSwitcherPaneData.OutSimInpData.GetDSKTBarPositionByIndex(iDskIndex) != 1 && TheSwitcherPaneData.DSKs.ElementAt(iDskIndex).TBar.HasTaken)
                                {
                                    TheSwitcherPaneData.DSKs.ElementAt(iDskIndex).TBar.HasTaken = false;
                                }
                            }

                        }
                    }
                }
            }
#endregion
            // Tab-change loads skip this trailing block entirely.
            if (LoadSwitcherXmlStatus != SwitcherViewModel.LoadSwitcherXml.FromTabChange)
            {
                if (!LoadPositionDataOnly)
                {
                    if (bSetSwitcherPaneMode)
                    {

                        // The background T-bar swaps at the end for Main panes and for ME panes
                        // not in live-set mode; it is false only for an ME live set.
                        TheSwitcherPaneData.OutSimInpData.BKGDTBarSwapAtEnd = IsMain || !bIsLiveSet;
                    }
                }
                if (Switcher.bLoadedAllSwitcherPreset)
                {
                    //This number has been pre-determinted with all other values for consistancy
                    if(FromCompBin == false)
                    {
                        // Range(1, N) yields DSK indices 1..N, so with N = 4 it yields 1, 2, 3 and
                        // 4 and the background at index 0 is left alone. Each DSK gets speed 0,
                        // barrier and smoothness -1, animation smoothness -1 and animation speed
                        // 1000.
                        Enumerable.Range(1, IsMain ? Components.UI.Switcher.Entities.Versioning.MainNumDSKs : Components.UI.Switcher.Entities.Versioning.MENumDSKs).ForEach((int dskIndex) =>
                        {
                            TheSwitcherPaneData.OutSimInpData.SetDSKTBarSpeedByIndex(dskIndex, 0, false);
                            TheSwitcherPaneData.OutSimInpData.SetDSKTBarBarrierByIndex(dskIndex, -1);
                            TheSwitcherPaneData.OutSimInpData.SetDSKTBarSmoothByIndex(dskIndex, -1);
                            TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSmoothnessByIndex(dskIndex, -1);
                            TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSpeedByIndex(dskIndex, 1000);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Copies the bkgd live set's effect_path, or empty when that attribute is absent, into
        /// simulated_input's effect attribute. Assumes siminp/simulated_input exist, which
        /// StartDeSerialization checks first. The string passed in is overwritten locally, and the
        /// caller's variable is not changed.
        /// </summary>
        private void MatchBKGDLiveSet2SimInpEffect(XElement xeDeserialize, string bkgdLiveSet)
        {
            if (xeDeserialize.Element("bkgd") != null && xeDeserialize.Element("bkgd").Element("liveset") != null)
            {
                bkgdLiveSet = (string)xeDeserialize.Element("bkgd").Element("liveset").Attribute("effect_path") ?? string.Empty;
                xeDeserialize.Element("siminp").Element("simulated_input").SetAttributeValue("effect", bkgdLiveSet);
            }
        }
        #endregion Serialization And Deserialization
    }
}
