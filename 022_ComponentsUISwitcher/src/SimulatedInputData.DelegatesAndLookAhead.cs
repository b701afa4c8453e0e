/*
 * Tracks which layers (background and up to four DSKs) a control set is delegated to, and keeps a
 * look-ahead preview simulated input in step with that choice. Shortcut events become a
 * pipe-separated delegate string for ProcessDelegateSelection. It sets the per-layer flags on this
 * object and on Twin, then calls SetupLookAheadPreview, which handles the background first and
 * then each DSK key. T-bar and speed changes reach the preview through the ProcessDSK methods.
 * Outgoing messages are bracketed by SwitcherOutXmlMsg BeginChanges/FinishChanges pairs, and
 * helpers read source and overlay elements from simulated input XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Components.UI.Controls;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.SimulatedInputNS;
using Framework.Debug;
using Framework.Queues;

namespace Components.UI.Switcher
{
    /// <summary>
    /// SimulatedInputData
    /// </summary>
    public partial class SimulatedInputData
    {
        #region Enums

        /// <summary>
        /// Changed shares the value 1 with PartialFull, and Incremental and Tags share 2 with
        /// ChangesOnly, so aliases compare equal and Enum.ToString on such a value may return any
        /// of its names.
        /// </summary>
        public enum XmlType
        {
            /// <summary>
            /// full = output embedded as default for : SaveSimInp & UT & UTC
            /// </summary>
            Full = 0,
            /// <summary>
            /// full filtered = output filtered as default embedded in Comp.bin
            /// </summary>
            PartialFull = 1,
            /// <summary>
            /// Incremental output embedded in set timeline-state in animation track
            /// </summary>
            ChangesOnly = 2,
            // The senders' and GetChanges' names: Changed (full mode) sends the changes as they are,
            // Incremental and Tags (minimal mode) leave out an input whose changes are its defaults.
            Changed = PartialFull,
            Incremental = ChangesOnly,
            Tags = ChangesOnly,
        }

        /// <summary>
        /// SetupLookAheadPreview4DskKey does nothing for DDR, Preview and WebFollow, and
        /// IsProcessing4LookAheadPreviewOK accepts only Main, ME and Previz.
        /// </summary>
        public enum SimulatedInputType
        {
            Main,
            ME,
            Preview,
            DDR,
            Previz,
            WebFollow
        }

        /// <summary>
        /// source_letter bus names
        /// </summary>
        public enum eElements
        {
            /// <summary>
            /// none is the zero value, so it is what a default-initialized eElements holds.
            /// </summary>
            none,
            source_a,
            source_b,
            source_c,
            source_d,
            dsk1,
            dsk2,
            dsk3,
            dsk4,
            ftb,
            bkgd,
        }

        /// <summary>
        /// The LiveSet branch of SetupLookAheadPreview4BKGD asks GetSimulatedInput for No when it
        /// builds the preview copy.
        /// </summary>
        public enum SaveSourceAsInputName
        {
            Yes = 0,
            No = 1
        }
        #endregion Enums

        #region Private Fields

        #region Strings for Element names

        private static List<String> ListOfAttrsToIgnore = new List<string>() { "simulated_input_number", "z_order_position" };
        #endregion Strings for Element names

        #endregion Private Fields

        public static readonly string SuffixSilent = "_silent";

        public bool bIsMain
        {
            get;
            private set;
        }

        /// <summary>
        /// Stays null until ProcessDelegateSelection gets a non-blank string with SwitModel set;
        /// SetupLookAheadPreview treats null as "load the saved selection". Entries are matched
        /// exactly (FastEquals) when setting the flags, but by substring (Contains) in the
        /// look-ahead setup methods.
        /// </summary>
        private List<string> SelectedDelegates
        {
            get;
            set;
        }

        #region Private Methods
        #region LoadSimulatedInputSourceABCD
        /// <summary>
        /// Returns false, breaking into the debugger first, when the element is null or Source is
        /// blank; returns false without a break when the element has no child named Source.
        /// </summary>
        private bool LoadSimulatedInputSourceABCD(XElement xeSimInpSource, string Source, bool IsLoadingCompBin = false)
        {

            if (xeSimInpSource == null || !Source.IsNOTNullOrEmptyOrEmptySpace())
            {
                Switcher.DebuggerBreak();
                return false;
            }

            #region current simInpData's Source
            // Any Source other than source_a, source_b or source_c falls to the source_d branch.
            // The cast requires DynSimInp to implement IMESimulatedInput.
            switch (Source)
            {
                case "source_a":
                    {
                        var _ = ((IMESimulatedInput)DynSimInp).source_a;
                        break;
                    }
                case "source_b":
                    {
                        var _ = ((IMESimulatedInput)DynSimInp).source_b;
                        break;
                    }
                case "source_c":
                    {
                        var _ = ((IMESimulatedInput)DynSimInp).source_c;
                        break;
                    }
                default:
                    {
                        var _ = ((IMESimulatedInput)DynSimInp).source_d;
                        break;
                    }
            }

            #endregion current simInpData's Source

            XElement xeSrcABCD = xeSimInpSource.Element(Source);
            if (xeSrcABCD == null)
            {
                return false;
            }

            // Maps the name to a one-based id, for example "source_c" gives 3; any name other than
            // the first three gives 4.
            int SrcId = Source == "source_a" ? 1 : Source == "source_b" ? 2 : Source == "source_c" ? 3 : 4;

            CopySourceABCDPositionData(xeSrcABCD.Element("position"), SrcId);

            return true;
        }
        #endregion LoadSimulatedInputSourceABCD

        #region GetSourceABCD4MainSourceAB
        /// <summary>
        /// Returns the "source" attribute of the child named Source, or an empty string when the
        /// arguments are invalid or the child or attribute is missing. Each of those failures also
        /// breaks into the debugger.
        /// </summary>
        private string GetSourceABCD4MainSourceAB(XElement xeSimInpSource, string Source)
        {


            if (xeSimInpSource == null || !Source.IsNOTNullOrEmptyOrEmptySpace())
            {
                Switcher.DebuggerBreak();
                return String.Empty;
            }

            XElement elemSrc = null;
            elemSrc = xeSimInpSource.Element(Source);

            if (elemSrc == null)
            {
                Switcher.DebuggerBreak();
            }
            else
            {
                if (elemSrc.IsXAttributeExistAndNotNull("source"))
                {
                    return elemSrc.Attribute("source").Value;
                }

                Switcher.DebuggerBreak();
            }

            return String.Empty;
        }
        #endregion GetSourceABCD4MainSourceAB

        #region LoadSimulatedInputOverlays
        /// <summary>
        /// DskIndex is zero-based and matches the overlay's z_order_position text, while the DSK
        /// setters are one-based. For example, DskIndex 0 picks the overlay with z_order_position
        /// "0" and writes DSK 1.
        /// </summary>
        private void LoadSimulatedInputOverlays(XElement xeSimInpSource, int DskIndex, bool IsLoadingCompBin = false, bool IsLoadingPreViz = false)
        {
            if (xeSimInpSource == null)
            {
                Switcher.DebuggerBreak();
                return;
            }

            XElement xeDskOvl = null;
            // Overlays without a z_order_position attribute are skipped; only the first match is
            // used, and if none matches the method does nothing.
            xeDskOvl = xeSimInpSource.Elements("overlay").FirstOrDefault(elem => elem.Attribute("z_order_position") != null && elem.Attribute("z_order_position").Value.Equals(DskIndex.ToString()));

            if (xeDskOvl != null)
            {
                // On the ME_PREVIEW column the "effect" attribute of the source element is blanked
                // instead of applying the overlay's effect to the DSK.
                if (iSwitcherColumnIndex == Switcher.TheColumnList.GetColumnByName("ME_PREVIEW").ColumnIndex)
                {
                    xeSimInpSource.SetAttributeValue("effect", string.Empty);
                }
                else
                {
                    SetDSKEffectByIndex(DskIndex + 1, xeDskOvl.Attribute("effect").Value);
                }

                // The DSK source is left untouched while loading Comp.bin; position and tbar data
                // are still copied.
                if (!IsLoadingCompBin)
                {
                    SetDSKSourceByIndex(DskIndex + 1, xeDskOvl.Attribute("source").Value);
                }

                CopyDskPositionData(xeDskOvl.Element("position"), DskIndex + 1, false, IsLoadingCompBin);

                CopyDskTBarData(DskIndex + 1, xeDskOvl.Element("tbar"));
            }
        }
        #endregion LoadSimulatedInputOverlays

        /// <summary>
        /// Messages are bracketed only for outgoing XML and when not Silent; FinishChanges must be
        /// called with the same conditions so that begin and end stay paired.
        /// </summary>
        private void BeginChanges(bool Silent = false)
        {
            if (XMLDirection == ProcessSourceChanges.xml_direction.Outgoing && !Silent)
            {
                SwitcherOutXmlMsg.BeginChanges();
            }
        }

        private void FinishChanges(bool Silent = false)
        {
            if (XMLDirection == ProcessSourceChanges.xml_direction.Outgoing  && !Silent)
            {
                SwitcherOutXmlMsg.FinishChanges();
            }
        }

        #region ManageDelegateChanged
        /// <summary>
        /// Handles two shortcut kinds. A "_delegate" shortcut carries the pipe-separated delegate
        /// string itself. A "_delegate_flags" shortcut carries a bitmask that is turned into the
        /// same string form.
        /// </summary>
        private void OnShortcutDelSelChanged(object sender, Shortcuts.ShortcutEventArgs e)
        {
            if (e.ShortcutName.EndsWith("_delegate"))
            {
                SwitcherOutXmlMsg.BeginChanges();

                ProcessDelegateSelection((String)e.Value);

                SwitcherOutXmlMsg.FinishChanges();
            }
            else if (e.ShortcutName.EndsWith("_delegate_flags"))
            {
                // Each set bit adds PrefixName plus the flag's enum name. For example, with prefix
                // P and the _background and _dsk2 bits set, the result is "P_background|P_dsk2".
                var StrBuild = new System.Text.StringBuilder();

                if (((int)SwitcherViewModel.BkgdDskDelegateFlag._background & (int)e.Value) != 0)
                {
                    StrBuild.Append(this.PrefixName + SwitcherViewModel.BkgdDskDelegateFlag._background);
                }

                if (((int)SwitcherViewModel.BkgdDskDelegateFlag._dsk1 & (int)e.Value) != 0)
                {
                    // A "|" separator is added only when something is already in the builder, so
                    // the string never starts with one.
                    StrBuild.Append(string.IsNullOrEmpty(StrBuild.ToString()) ? String.Empty : "|").Append(this.PrefixName + SwitcherViewModel.BkgdDskDelegateFlag._dsk1);
                }

                if (((int)SwitcherViewModel.BkgdDskDelegateFlag._dsk2 & (int)e.Value) != 0)
                {
                    StrBuild.Append(string.IsNullOrEmpty(StrBuild.ToString()) ? String.Empty : "|").Append(this.PrefixName + SwitcherViewModel.BkgdDskDelegateFlag._dsk2);
                }

                if (((int)SwitcherViewModel.BkgdDskDelegateFlag._dsk3 & (int)e.Value) != 0)
                {
                    StrBuild.Append(string.IsNullOrEmpty(StrBuild.ToString()) ? String.Empty : "|").Append(this.PrefixName + SwitcherViewModel.BkgdDskDelegateFlag._dsk3);
                }

                if (((int)SwitcherViewModel.BkgdDskDelegateFlag._dsk4 & (int)e.Value) != 0)
                {
                    StrBuild.Append(string.IsNullOrEmpty(StrBuild.ToString()) ? String.Empty : "|").Append(this.PrefixName + SwitcherViewModel.BkgdDskDelegateFlag._dsk4);
                }

                // With no bits set the string is empty and ProcessDelegateSelection ignores it,
                // but an empty change bracket is still sent.
                SwitcherOutXmlMsg.BeginChanges();
                ProcessDelegateSelection(StrBuild.ToString());
                SwitcherOutXmlMsg.FinishChanges();
            }
        }

        /// <summary>
        /// Blank input or a null SwitModel leaves every flag and SelectedDelegates unchanged.
        /// Otherwise each flag is true only when some entry equals that layer's shortcut name, so
        /// "P_dsk1|P_dsk3" sets Dsk1 and Dsk3 and clears the background, Dsk2 and Dsk4 flags on
        /// both this object and Twin.
        /// </summary>
        public void ProcessDelegateSelection(string del)
        {

            if (del.IsNOTNullOrEmptyOrEmptySpace() && SwitModel != null)
            {
                SelectedDelegates = del.Split('|').ToList();

                this.BkgdDelegated = Twin.BkgdDelegated = SelectedDelegates.Any(Del => Del.FastEquals(SwitModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName));
                this.Dsk1Delegated = Twin.Dsk1Delegated = SelectedDelegates.Any(Del => Del.FastEquals(SwitModel.TheSwitcherPaneData.DSK1_DSK_ShortCutName));
                this.Dsk2Delegated = Twin.Dsk2Delegated = SelectedDelegates.Any(Del => Del.FastEquals(SwitModel.TheSwitcherPaneData.DSK2_DSK_ShortCutName));
                this.Dsk3Delegated = Twin.Dsk3Delegated = SelectedDelegates.Any(Del => Del.FastEquals(SwitModel.TheSwitcherPaneData.DSK3_DSK_ShortCutName));
                this.Dsk4Delegated = Twin.Dsk4Delegated = SelectedDelegates.Any(Del => Del.FastEquals(SwitModel.TheSwitcherPaneData.DSK4_DSK_ShortCutName));

                // The preview is rebuilt on every accepted selection, so any earlier preview state
                // derived from the old delegates is replaced.
                SetupLookAheadPreview();
            }
        }
        #endregion ManageDelegateChanged

        /// <summary>
        /// With no selection yet, loads the saved "_delegate" shortcut state, or defaults to
        /// background only. ProcessDelegateSelection calls back into this method, so on that first
        /// pass the full setup runs inside the nested call and then again here. If SwitModel is
        /// null, SelectedDelegates stays null and the setup below is skipped.
        /// </summary>
        internal void SetupLookAheadPreview()
        {
            if (SelectedDelegates == null)
            {
                var strTmpDel = shortCuts.GetState(PrefixName + "_delegate") as String;
                if (string.IsNullOrEmpty(strTmpDel))
                {
                    strTmpDel = PrefixName + "_background";
                }
                ProcessDelegateSelection(strTmpDel);
            }

            if (SelectedDelegates != null && LookAheadPreview != null)
            {
                SetupLookAheadPreview4BKGD();

                // In LiveSet mode, when the background is delegated (alone or with keys), the DSK
                // keys are not set up here.
                if (!IsLiveSetModeAndBkgdDelegatedOnly() && !IsLiveSetModeAndBkgdAndAnyKey())
                {
                    SetupLookAheadPreview4DskKey("_dsk1", 1);
                    SetupLookAheadPreview4DskKey("_dsk2", 2);
                    SetupLookAheadPreview4DskKey("_dsk3", 3);
                    SetupLookAheadPreview4DskKey("_dsk4", 4);
                }
            }
        }

        /// <summary>
        /// Does nothing when there is no preview or when the pane mode is neither Dsk nor LiveSet.
        /// </summary>
        internal void SetupLookAheadPreview4BKGD()
        {
            if (LookAheadPreview == null)
                return;

            if (SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
            {
                // The background counts as delegated when any entry contains the background
                // shortcut name. The preview then gets A and B swapped, its T-bar at 0 and its
                // effect cleared.
                if (SelectedDelegates.Any(del => del.Contains(SwitModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName)))
                {
                    LookAheadPreview.SourceASource = this.SourceBSource;
                    LookAheadPreview.SourceBSource = this.SourceASource;
                    if (!LookAheadPreview.BKGDTBarPositionDbl.HasValue || LookAheadPreview.BKGDTBarPositionDbl.Value != 0)
                    {
                        LookAheadPreview.BKGDTBarPositionDbl = 0;
                    }
                    LookAheadPreview.BCKDEffect = string.Empty;
                }
                else
                {
                    LookAheadPreview.SourceASource = this.SourceASource;
                    LookAheadPreview.SourceBSource = this.SourceBSource;
                    // After switcher loading has finished the T-bar comes from IncSimInpData;
                    // before that, this input's own value is used.
                    LookAheadPreview.BKGDTBarPositionDbl = Switcher.bFinishedLoading ? SwitModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl : this.BKGDTBarPositionDbl;
                    LookAheadPreview.BCKDEffect = this.BCKDEffect;
                }

                LookAheadPreview.BCKDDefaultEffect = "fade";
                // The default effect and the positioning reset apply in both Dsk branches.
                SwitModel.ResetSourceABCDPositioningData(LookAheadPreview);
            }
            else if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                // Background delegated in LiveSet switches the preview to the fixed effect-mode
                // setup and skips the XML copy.
                if (SelectedDelegates.Any(del => del.Contains(SwitModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName)))
                {
                    SetupLookAheadPreview4EffectMode();

                    return;
                }

                var simInpData = GetSimulatedInput(SaveSourceAsInputName.No);

                if (simInpData == null)
                    return;

                // The XElement copy constructor makes a deep copy, so zeroing the overlay T-bars
                // below does not change the data returned by GetSimulatedInput.
                var simInputDataInvant = new XElement(simInpData);

                var numdsks = Switcher.iME_num_dsks;

                // Sets the FTB index one past the last DSK; with 4 DSKs it is 5. The ProcessDSK
                // methods reject any DskIndex above it.
                iFtbIndex = numdsks + 1;

                // revert TBar.position of overlay with z_order = 0;
                var ovl = simInputDataInvant.Elements("overlay").FirstOrDefault(xe => xe.Attribute("z_order_position").Value.Equals("0"));
                // Each reset needs the overlay, its tbar child and the position attribute;
                // anything missing is left as is.
                if (ovl != null && ovl.Element("tbar") != null && ovl.Element("tbar").Attribute("position") != null)
                {
                    ovl.Element("tbar").Attribute("position").SetValue(0.0);
                }

                // revert TBar.position of overlay with z_order = 1;
                var ovl1 = numdsks > 1 ? simInputDataInvant.Elements("overlay").FirstOrDefault(xe => xe.Attribute("z_order_position").Value.Equals("1")) : null;
                if (ovl1 != null && ovl1.Element("tbar") != null && ovl1.Element("tbar").Attribute("position") != null)
                {
                    ovl1.Element("tbar").Attribute("position").SetValue(0.0);
                }

                // revert TBar.position of overlay with z_order = 2;
                var ovl2 = numdsks > 2 ? simInputDataInvant.Elements("overlay").FirstOrDefault(xe => xe.Attribute("z_order_position").Value.Equals("2")) : null;
                if (ovl2 != null && ovl2.Element("tbar") != null && ovl2.Element("tbar").Attribute("position") != null)
                {
                    ovl2.Element("tbar").Attribute("position").SetValue(0.0);
                }

                // revert TBar.position of overlay with z_order = 3;
                var ovl3 = numdsks > 3 ? simInputDataInvant.Elements("overlay").FirstOrDefault(xe => xe.Attribute("z_order_position").Value.Equals("3")) : null;
                if (ovl3 != null && ovl3.Element("tbar") != null && ovl3.Element("tbar").Attribute("position") != null)
                {
                    ovl3.Element("tbar").Attribute("position").SetValue(0.0);
                }

                // The preview is loaded in one step from the adjusted copy, with IsUTorCompLoading
                // set.
                LookAheadPreview.LoadSimulatedInput(simInputDataInvant, IsUTorCompLoading: true);
            }
        }

        /// <summary>
        /// Resets the preview to a fixed state whose source A is this input's own number, for
        /// example 7 gives "v7". All T-bars go to 0 with speed 0, smoothness 0 and barrier -1. The
        /// bracket is sent directly, without the direction and Silent checks of BeginChanges.
        /// </summary>
        private void SetupLookAheadPreview4EffectMode()
        {
            if (LookAheadPreview == null)
                return;

            SwitcherOutXmlMsg.BeginChanges();

            LookAheadPreview.SourceASource = "v" + SwitModel.TheSwitcherPaneData.iSimulatedInputNumber;

            LookAheadPreview.BCKDEffect = String.Empty;
            LookAheadPreview.BCKDDefaultEffect = "fade";

            LookAheadPreview.BKGDTBarSwapAtEnd = true;
            LookAheadPreview.BKGDTBarAutoDirn = false;
            LookAheadPreview.BKGDTBarSmoothStr = "0,0,0,0";
            LookAheadPreview.BKGDTBarBarrierStr = "-1";

            SwitModel.ResetSourceABCDPositioningData(LookAheadPreview);
            SwitModel.ResetSourceDSKsPositioningData(LookAheadPreview);

            LookAheadPreview.BKGDTBarPositionDbl = 0;

            LookAheadPreview.DSK1TBarPosition = 0;
            LookAheadPreview.SetDSKTBarSpeedByIndex(1, 0);
            LookAheadPreview.SetDSKTBarSmoothByIndex(1, 0);
            LookAheadPreview.SetDSKTBarBarrierByIndex(1, -1);

            LookAheadPreview.DSK2TBarPosition = 0;
            LookAheadPreview.SetDSKTBarSpeedByIndex(2, 0);
            LookAheadPreview.SetDSKTBarSmoothByIndex(2, 0);
            LookAheadPreview.SetDSKTBarBarrierByIndex(2, -1);

            // DSK 3 and 4 are reset only when at least that many DSKs are configured; DSK 1 and 2
            // are always reset.
            if (iDSKCount > 2)
            {
                LookAheadPreview.DSK3TBarPosition = 0;
                LookAheadPreview.SetDSKTBarSpeedByIndex(3, 0);
                LookAheadPreview.SetDSKTBarSmoothByIndex(3, 0);
                LookAheadPreview.SetDSKTBarBarrierByIndex(3, -1);
            }

            if (iDSKCount > 3)
            {
                LookAheadPreview.DSK4TBarPosition = 0;
                LookAheadPreview.SetDSKTBarSpeedByIndex(4, 0);
                LookAheadPreview.SetDSKTBarSmoothByIndex(4, 0);
                LookAheadPreview.SetDSKTBarBarrierByIndex(4, -1);
            }

            LookAheadPreview.FTBTBarPosition = 0;

            SwitcherOutXmlMsg.FinishChanges();
        }

        /// <summary>
        /// Returns for preview-less or DDR, Preview and WebFollow inputs, and for an index above
        /// iDSKCount. Nothing is done when there is no selection or the name is null.
        /// ForceShowDskON treats the key as delegated; ForceShowDskOFF forces the mirroring branch
        /// even in LiveSet with the background delegated.
        /// </summary>
        internal void SetupLookAheadPreview4DskKey(String DSK_ShortCutName, int iDSKIndex, bool ForceShowDskON = false, bool ForceShowDskOFF = false)
        {
            if (LookAheadPreview == null || SimInpType == SimulatedInputData.SimulatedInputType.DDR || SimInpType == SimulatedInputData.SimulatedInputType.Preview || SimInpType == SimulatedInputData.SimulatedInputType.WebFollow)
                return;

            if (iDSKIndex > iDSKCount)
                return;

            if (SelectedDelegates != null && SelectedDelegates.Count != 0 && DSK_ShortCutName != null)
            {
                if (SelectedDelegates.Any(del => del.Contains(DSK_ShortCutName)) || ForceShowDskON)
                {
                    LookAheadPreview.CopyDskPositionData(iDSKIndex, GetDSKsPositioningDataByIndex(iDSKIndex), false);

                    // A delegated key's preview shows the opposite end of the T-bar. Any live
                    // position other than 1 puts the preview at 1, and a live 1 puts it at 0. The
                    // live value comes from IncSimInpData once all presets have loaded, and from
                    // this input before that.
                    if ((Switcher.bLoadedAllSwitcherPreset ? SwitModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(iDSKIndex) : GetDSKTBarPositionByIndex(iDSKIndex)) != 1)
                    {
                        if (LookAheadPreview.GetDSKTBarPositionByIndex(iDSKIndex) != 1)
                        {
                            LookAheadPreview.SetDSKTBarPositionByIndex(iDSKIndex, 1);
                        }
                    }
                    else
                    {
                        if (LookAheadPreview.GetDSKTBarPositionByIndex(iDSKIndex) != 0)
                        {
                            LookAheadPreview.SetDSKTBarPositionByIndex(iDSKIndex, 0);
                        }
                    }

                    // Each preview setting below is written only when it differs from the target
                    // value, which avoids emitting changes that are not needed.
                    if (LookAheadPreview.GetDSKSourceByIndex(iDSKIndex) != GetDSKSourceByIndex(iDSKIndex))
                    {
                        LookAheadPreview.SetDSKSourceByIndex(iDSKIndex, GetDSKSourceByIndex(iDSKIndex));
                    }

                    if (LookAheadPreview.GetDSKSpeedByIndex(iDSKIndex) != 0)
                    {
                        LookAheadPreview.SetDSKTBarSpeedByIndex(iDSKIndex, 0);
                    }

                    if (!LookAheadPreview.GetDSKTBarSmoothByIndex(iDSKIndex).HasValue || LookAheadPreview.GetDSKTBarSmoothByIndex(iDSKIndex) != 0)
                    {
                        LookAheadPreview.SetDSKTBarSmoothByIndex(iDSKIndex, 0);
                    }

                    if (!LookAheadPreview.GetDSKTBarBarrierByIndex(iDSKIndex).HasValue || LookAheadPreview.GetDSKTBarBarrierByIndex(iDSKIndex) != -1)
                    {
                        LookAheadPreview.SetDSKTBarBarrierByIndex(iDSKIndex, -1);
                    }

                    if (!LookAheadPreview.GetAnimPosSmoothnessForDSKsByIndex(iDSKIndex).HasValue || LookAheadPreview.GetAnimPosSmoothnessForDSKsByIndex(iDSKIndex) != 0)
                    {
                        LookAheadPreview.SetDSKAnimPosSmoothnessByIndex(iDSKIndex, -1);
                    }

                    if (!LookAheadPreview.GetAnimPosSpeedForDSKsByIndex(iDSKIndex).HasValue || LookAheadPreview.GetAnimPosSpeedForDSKsByIndex(iDSKIndex) != 1000)
                    {
                        LookAheadPreview.SetDSKAnimPosSpeedByIndex(iDSKIndex, 1000);
                    }
                }
                else if (SwitcherPaneMode != SwitcherConfigurationMode.LiveSet || !BkgdDelegated || ForceShowDskOFF)
                {
                    double value = 0;
                    if (iDSKIndex == 1)
                    {
                        value = this.DSK1TBarPosition;
                    }
                    else if (iDSKIndex == 2)
                    {
                        value = this.DSK2TBarPosition;
                    }
                    else if (iDSKCount > 2 && iDSKIndex == 3)
                    {
                        value = this.DSK3TBarPosition;
                    }
                    else if (iDSKCount > 3 && iDSKIndex == 4)
                    {
                        value = this.DSK4TBarPosition;
                    }
                    else
                    {
                        // Reached only for an index outside 1 to 4 (indexes above iDSKCount have
                        // already returned); the value then comes from IncSimInpData.
                        value = SwitModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(iDSKIndex);
                    }

                    LookAheadPreview.SetDSKTBarPositionByIndex(iDSKIndex, value);

                    value = 0;
                    if (iDSKIndex == 1)
                    {
                        value = this.DSK1TBarSpeed;
                    }
                    else if (iDSKIndex == 2)
                    {
                        value = this.DSK2TBarSpeed;
                    }
                    else if (iDSKCount > 2 && iDSKIndex == 3)
                    {
                        value = this.DSK3TBarSpeed;
                    }
                    else if (iDSKCount > 3 && iDSKIndex == 4)
                    {
                        value = this.DSK4TBarSpeed;
                    }

                    // For an index outside 1 to 4 the speed stays at 0.
                    LookAheadPreview.SetDSKTBarSpeedByIndex(iDSKIndex, value);

                    if (Controls.ControlsHelper.NotEquals(LookAheadPreview.GetDSKEffectByIndex(iDSKIndex), GetDSKEffectByIndex(iDSKIndex)))
                    {
                        LookAheadPreview.SetDSKEffectByIndex(iDSKIndex, GetDSKEffectByIndex(iDSKIndex));
                    }

                    if (Controls.ControlsHelper.NotEquals(LookAheadPreview.GetDSKSourceByIndex(iDSKIndex), GetDSKSourceByIndex(iDSKIndex)))
                    {
                        LookAheadPreview.SetDSKSourceByIndex(iDSKIndex, GetDSKSourceByIndex(iDSKIndex));
                    }

                    LookAheadPreview.CopyDskPositionData(iDSKIndex, GetDSKsPositioningDataByIndex(iDSKIndex), false);
                }
            }
        }

        /// <summary>
        /// Returns when there is no preview, in LiveSet with only the background delegated, or for
        /// an index above iFtbIndex. A delegated key inverts only the end positions (1 gives 0, 0
        /// gives 1), so an intermediate T such as 0.5 leaves the preview unchanged. A key that is
        /// not delegated mirrors T.
        /// </summary>
        private void ProcessDSKTBarPos4LookAheadPreview(double? T, bool DskDelegated, int DskIndex, bool IsSilent = false)
        {
            if (_lookAheadPreview == null || this.IsLiveSetModeAndBkgdDelegatedOnly() || DskIndex > iFtbIndex)
                return;

            if (DskDelegated)
            {
                if (T.Value == 1)
                {
                    _lookAheadPreview.SetDSKTBarPositionByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKTBarSpeedByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKTBarSmoothByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKTBarBarrierByIndex(DskIndex, -1);
                    _lookAheadPreview.SetDSKAnimPosSmoothnessByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKAnimPosSpeedByIndex(DskIndex, 0);
                }
                else if (T.Value == 0)
                {
                    _lookAheadPreview.SetDSKTBarPositionByIndex(DskIndex, 1);
                    _lookAheadPreview.SetDSKTBarSpeedByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKTBarSmoothByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKTBarBarrierByIndex(DskIndex, -1);
                    _lookAheadPreview.SetDSKAnimPosSmoothnessByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKAnimPosSpeedByIndex(DskIndex, 0);
                }
            }
            else
            {
                // A silent update moves only the position and leaves the preview's speed,
                // smoothness and barrier as they were.
                _lookAheadPreview.SetDSKTBarPositionByIndex(DskIndex, (double)T, IsSilent: IsSilent);

                if (!IsSilent)
                {
                    _lookAheadPreview.SetDSKTBarSpeedByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKTBarSmoothByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKTBarBarrierByIndex(DskIndex, -1);
                    _lookAheadPreview.SetDSKAnimPosSmoothnessByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKAnimPosSpeedByIndex(DskIndex, 0);
                }
            }
        }

        /// <summary>
        /// Uses the same guards as the T-bar method; only a key that is not delegated has its speed
        /// mirrored, and a delegated key's preview speed is left alone.
        /// </summary>
        private void ProcessDskTBarSpeed4LookAheadPreview(double dNewValue, int DskIndex, bool DskDelegated, bool IsSilent = false)
        {
            if (_lookAheadPreview == null || this.IsLiveSetModeAndBkgdDelegatedOnly() || DskIndex > iFtbIndex)
                return;

            if (!DskDelegated)
            {
                _lookAheadPreview.SetDSKTBarSpeedByIndex(DskIndex, dNewValue, IsSilent: IsSilent);

                if (!IsSilent)
                {
                    _lookAheadPreview.SetDSKTBarSmoothByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKTBarBarrierByIndex(DskIndex, -1);
                    _lookAheadPreview.SetDSKAnimPosSmoothnessByIndex(DskIndex, 0);
                    _lookAheadPreview.SetDSKAnimPosSpeedByIndex(DskIndex, 0);
                }
            }
        }

        /// <summary>
        /// True only in LiveSet mode with the background as the sole delegated layer.
        /// </summary>
        internal bool IsLiveSetModeAndBkgdDelegatedOnly()
        {
            return this.SwitcherPaneMode == SwitcherConfigurationMode.LiveSet &&
                   BkgdDelegated && !Dsk1Delegated && !Dsk2Delegated && !Dsk3Delegated && !Dsk4Delegated;
        }

        /// <summary>
        /// True only in LiveSet mode with the background and at least one DSK key delegated.
        /// </summary>
        internal bool IsLiveSetModeAndBkgdAndAnyKey()
        {
            return this.SwitcherPaneMode == SwitcherConfigurationMode.LiveSet &&
                   BkgdDelegated && (Dsk1Delegated || Dsk2Delegated || Dsk3Delegated || Dsk4Delegated);
        }

        /// <summary>
        /// Unlike the LiveSet checks above, these ignore the pane mode.
        /// </summary>
        internal bool IsNotBkgdAndAnyKeyDelegated()
        {
            return !BkgdDelegated && (Dsk1Delegated || Dsk2Delegated || Dsk3Delegated || Dsk4Delegated);
        }

        internal bool IsBkgdAndAnyKeyDelegated()
        {
            return this.IsBkgdDelegated() && (Dsk1Delegated || Dsk2Delegated || Dsk3Delegated || Dsk4Delegated);
        }

        internal bool IsBkgdDelegated()
        {
            return BkgdDelegated;
        }

        /// <summary>
        /// Returns whether any DSK key is delegated and outputs their prefixed names joined by "|".
        /// Every name except dsk4 carries a trailing bar, so dsk1 and dsk2 give "P_dsk1|P_dsk2|".
        /// The output is empty when none is delegated.
        /// </summary>
        internal bool IsAnyDskKeyDelegated(out string dskDel)
        {
            var str = new System.Text.StringBuilder();
            if (Dsk1Delegated)
            {
                str.Append(PrefixName).Append("_dsk1|");
            }
            if (Dsk2Delegated)
            {
                str.Append(PrefixName).Append("_dsk2|");
            }
            if (Dsk3Delegated)
            {
                str.Append(PrefixName).Append("_dsk3|");
            }
            if (Dsk4Delegated)
            {
                str.Append(PrefixName).Append("_dsk4");
            }

            dskDel = str.ToString();

            return (Dsk1Delegated || Dsk2Delegated || Dsk3Delegated || Dsk4Delegated);
        }

        /// <summary>
        /// True only for outgoing XML with a preview present and an input type of Main, ME or
        /// Previz.
        /// </summary>
        private bool IsProcessing4LookAheadPreviewOK()
        {
            return XMLDirection == ProcessSourceChanges.xml_direction.Outgoing && _lookAheadPreview != null &&
                (SimInpType == SimulatedInputType.Main || SimInpType == SimulatedInputType.ME || SimInpType == SimulatedInputType.Previz);
        }
        #endregion Private Methods
    }

    /// <summary>
    /// Both dictionaries are copied in the constructor, so later changes to the caller's
    /// dictionaries do not show in the event; passing null for either one throws
    /// ArgumentNullException.
    /// </summary>
    public class SimulatedInputDataChangedEventArgs : EventArgs
    {
        public readonly Dictionary<eSimInpDataChanged, UI.Controls.Utilities.IValueWrapper> DataChanged;
        public readonly Dictionary<eSimInpDataChanged, UI.Controls.Utilities.IValueWrapper> PreviousData;

        public SimulatedInputDataChangedEventArgs(Dictionary<eSimInpDataChanged, UI.Controls.Utilities.IValueWrapper> dataChanged, Dictionary<eSimInpDataChanged, UI.Controls.Utilities.IValueWrapper> previousData)
        {
            this.DataChanged = new Dictionary<eSimInpDataChanged, UI.Controls.Utilities.IValueWrapper>(dataChanged);
            this.PreviousData = new Dictionary<eSimInpDataChanged, UI.Controls.Utilities.IValueWrapper>(previousData);
        }
    }
}
