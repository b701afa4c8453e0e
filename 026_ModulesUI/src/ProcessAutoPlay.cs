/*
 * Keeps the audio mixer's per-column follow (mute) state in step with which switcher columns come
 * on or go off an output, and fires a switcher pane's auto shortcut when a DDR nears the end of
 * its playlist. The constructor maps each DDR to a column index and builds an XML list of non-DDR
 * columns. It then subscribes to the switcher's outgoing and incoming source-change events.
 * Outgoing events record columns that came on as unmuted and run the hardware tally pass; incoming
 * events record columns that went off as muted. Both paths write into one shared follow dictionary
 * and push a copy of it to the mixer. The outgoing handler also stores the active-source snapshot
 * that DDRNearEndOfPlaylist reads later.
 */
#region 'using'

using Framework.Publishing;
using Framework.UI;
using Framework.UI.Video;
using Components.UI.AudioMixer;
using Components.UI.Controls;
using Components.UI.DDR;
using Components.UI.DDR.Interfaces;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Constants = Components.UI.Switcher.Interfaces.Constants;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

#endregion

namespace Modules.UI
{
    /// <summary>
    /// Event data naming which default output, Program or Preview, changed.
    /// </summary>
    public class DefaultOutputChangedEventArgs : EventArgs
    {
        public enum Output
        {
            Program,
            Preview
        }
        /// <summary>
        /// Set once in the constructor and read-only afterwards.
        /// </summary>
        public readonly Output DefaultOutput;
        /// <summary>
        /// Provide a reference to the default output change.
        /// </summary>
        /// <param name="DefaultOutput">Which default output was changed.</param>
        public DefaultOutputChangedEventArgs(Output DefaultOutput)
        {
            this.DefaultOutput = DefaultOutput;
        }
    }

    /// <summary>
    /// The follow dictionary and the last active-source snapshot persist across events, so each
    /// change builds on the state left by earlier ones.
    /// </summary>
    public class ProcessAutoPlay
    {
        #region fields
        /// <summary>
        /// Keyed by column index; entries are added or overwritten but never removed here, and the
        /// whole dictionary is sent to the mixer on each change.
        /// </summary>
        private Dictionary<Int32, SourceFollowInfo> m_FollowDict = new Dictionary<Int32, SourceFollowInfo>();

        /// <summary>
        /// Null until the first outgoing event, which replaces it even when that event lists no
        /// changes; DDRNearEndOfPlaylist treats null as "no active DDR".
        /// </summary>
        Dictionary<Int32, SourceActive> dictDDRSources;
        /// <summary>
        /// Only gates the Splitter branch when a virtual input is expanded in DDRNearEndOfPlaylist.
        /// </summary>
        public Boolean DisableDDREndOfPlaylist { get; set; }
        /// <summary>
        /// Passed to DDRSwitchedOffMain when a DDR column goes off.
        /// </summary>
        public Boolean ExtendPlay { get { return _ExtendPlay; } set { _ExtendPlay = value; } }
        private Boolean _ExtendPlay = false;
        #endregion
        #region public

        public ProcessAutoPlay(IEnumerable<AutoPlayAction> _actions,
                            IAudioMixer _AudioMixer,
                            IEnumerable<IDDRSwitchedOnOffMain> _DDRList,
                            List<ISwitcherViewModel> MEPanes,
                            LowerTabPane lowerTabPane,
                            List<Framework.UI.Video.Network.Output.Output> MyNetOutHwInputs)
        {

            // m_ColumnList is static, so every instance shares it and each construction reassigns
            // it.
            m_ColumnList = Switcher.TheColumnList;

            m_ShortCuts = Shortcuts.GetShortcuts();

            m_AudioMixer = _AudioMixer;
            // The key is the column found by DDR name, falling back to the column whose internal
            // module id equals the DDR's Tag string; two DDRs resolving to the same index make
            // ToDictionary throw.
            m_DDRList = _DDRList.ToDictionary(ddr => m_ColumnList.GetColumnByName(ddr.Name) != null ?
                                m_ColumnList.GetColumnByName(ddr.Name).ColumnIndex : m_ColumnList.GetColumnByInternalSwitcherModuleId(ddr.Tag as String).ColumnIndex, ddr => ddr);
            m_LowerTabPane = lowerTabPane;
            _myNetOutHwInputs = MyNetOutHwInputs;
            m_SwitcherViewModels = MEPanes;
            // One child per column, named by column Id, carrying column_index and audio_index;
            // only columns listed here can get follow entries outside the DDR branch.
            xeFollowForNonDDRs = new XElement("follow");
            // Because && binds tighter than ||, NDI columns qualify only when their Id is "Black",
            // while Virtual, RemoteStreaming, Hardware and NetSource columns always qualify.
            m_ColumnList.Where(col => (col.Type == Constants.ColumnType.Virtual || col.Type == Constants.ColumnType.RemoteStreaming || col.Type == Constants.ColumnType.Hardware || col.Type == Constants.ColumnType.NetSource) || col.Type == Constants.ColumnType.NDI && col.Id.Equals("Black")).ForEach(Col =>
            {
                xeFollowForNonDDRs.Add(new XElement(Col.Id, new XAttribute("column_index", Col.ColumnIndex), new XAttribute("audio_index", Col.AudioNum)));
            });
            // Each handler is attached only if its change processor already exists when this
            // object is built.
            if (Switcher.process_Outgoing_Source_Changes != null)
                Switcher.process_Outgoing_Source_Changes.InputChanged += ProcessOutgoingSourceChanges;
            if (Switcher.process_Incoming_Source_Changes != null)
                Switcher.process_Incoming_Source_Changes.InputChanged += ProcessIncomingSourceChanges;
        }

        #endregion

        #region private

        #region Internal

        #endregion

        #endregion

        #region events

        /// <summary>
        /// Entries whose value is false are columns that went off; they are recorded as muted, and
        /// no active-source snapshot is passed, so the unused-source muting step is skipped.
        /// </summary>
        private void ProcessIncomingSourceChanges(Object sender, InputChangedArgs e)
        {
            if (e == null || e.ActiveColumnSources == null || e.SourcesOnOutputChanged == null) return;

            var SourcesOnOutputChanged = new Dictionary<Int32, Boolean>(e.SourcesOnOutputChanged);
            if (SourcesOnOutputChanged.Count == 0) return;
            var MuteON = true;
            var CameON = false;
            ProcessSourceChanges(SourcesOnOutputChanged, MuteON, CameON);
        }
        private void ProcessOutgoingSourceChanges(Object sender, InputChangedArgs e)
        {
            if (e == null || e.ActiveColumnSources == null || e.SourcesOnOutputChanged == null) return;

            // Stored before the empty-change check so DDRNearEndOfPlaylist always sees the latest
            // snapshot.
            dictDDRSources = new Dictionary<Int32, SourceActive>(e.ActiveColumnSources);
            var SourcesOnOutputChanged = new Dictionary<Int32, Boolean>(e.SourcesOnOutputChanged);

            if (SourcesOnOutputChanged.Count == 0) return;

            var MuteON = false;
            var CameON = true;
            // The tally pass runs after the general pass, so a hardware column it re-mutes
            // overrides the entry written here.
            ProcessSourceChanges(SourcesOnOutputChanged, MuteON, CameON, dictDDRSources);
            ProcessHwdNDITally(SourcesOnOutputChanged,CameON);
        }

        /// <summary>
        /// Handles only entries whose value equals CameON. Example: an outgoing event {3:true,
        /// 5:false} with column 3 a user DDR processes only 3, calls DDRSwitchedOnMain if the
        /// special preset flag is set, writes m_FollowDict[3] = (muted false, current AUTO state)
        /// and sends the mixer a copy.
        /// </summary>
        private void ProcessSourceChanges(Dictionary<Int32, Boolean> SourcesOnOutputChanged, Boolean MuteON, Boolean CameON, Dictionary<Int32, SourceActive> ActiveColumnSources = null)
        {
            var Changed = false;
            var bAnySourceUnmuted = false;
            // Sampled once, so every entry written in this call carries the same AUTO state.
            var IsAUTOing = IsMainAUTOing();
            foreach (var colindex in SourcesOnOutputChanged)
            {
                if (colindex.Value == CameON)
                {
                    if (m_ColumnList.GetColumnByColumnIndex(colindex.Key) != null && m_ColumnList.GetColumnByColumnIndex(colindex.Key).IsUserDdr)
                    {
                        var ddr = m_DDRList.FirstOrDefault(x => x.Key.Equals(colindex.Key));
                        // The DDR on/off call needs the special preset-loaded flag, but the follow
                        // entry below is written either way.
                        if (!ddr.IsNull() && Switcher.bLoadedAllSwitcherPresetSpecial)
                        {
                            if (CameON)
                            {
                                NetUtilities.InvokeIfNecessary(new Action(() => ddr.Value.DDRSwitchedOnMain()));
                            }
                            else
                            {
                                NetUtilities.InvokeIfNecessary(new Action(() => ddr.Value.DDRSwitchedOffMain(ExtendPlay)));
                            }
                        }
                        m_FollowDict[colindex.Key] = new 
                            SourceFollowInfo(MuteON, IsAUTOing);

                        Changed = true;
                    }
                    else //video, DD3 Video and Hardware
                    {
                        // Reads the entry before it is overwritten below, so the flag means this
                        // non-DDR column was already unmuted; only the outgoing path passes
                        // ActiveColumnSources.
                        if (Switcher.bLoadedAllSwitcherPreset && ActiveColumnSources != null && m_FollowDict.ContainsKey(colindex.Key))
                        {
                            bAnySourceUnmuted |= !m_FollowDict[colindex.Key].IsMuted;
                        }
                        // A column absent from the non-DDR list gets no entry and does not mark
                        // the dictionary changed.
                        foreach (var x in xeFollowForNonDDRs.Elements())
                        {
                            if ((Int32)x.Attribute("column_index") == colindex.Key)
                            {
                                m_FollowDict[colindex.Key] = new SourceFollowInfo(MuteON, IsAUTOing);
                                Changed = true;
                            }
                        }
                    }
                }
            }
            // Example: follow {2: unmuted, 4: unmuted} with active flags {2: Active, 4: Preroll}
            // leaves 2 and mutes 4, since 4 is prerolled but not in use.
            if (Switcher.bLoadedAllSwitcherPreset & bAnySourceUnmuted && ActiveColumnSources != null)
            {
                Boolean muteOn = true;
                //now that video (yellow column , dd3) is unmuted 
                //so the non used sources (sources we have preroll but not used) should be muted
                var c = new Dictionary<Int32, SourceFollowInfo>(m_FollowDict);
                foreach (var x in c)
                {
                    if (!x.Value.IsMuted && ActiveColumnSources.ContainsKey(x.Key) &&
                        !ActiveColumnSources[x.Key].HasFlag(SourceActive.Active))
                    {
                        m_FollowDict[x.Key] = new SourceFollowInfo(muteOn, IsAUTOing);
                    }
                }
            }
            // The copy is taken when the delegate runs, possibly later on the UI thread, so the
            // mixer receives the dictionary as it is then.
            if (m_FollowDict.Count() != 0 && Changed)
            {
                NetUtilities.InvokeIfNecessary(new Action(() => m_AudioMixer.SetVisibleSources(m_FollowDict.ToDictionary(kv => kv.Key, kv => kv.Value))));
            }
        }

        /// <summary>
        /// Among columns that went off, keeps Hardware columns whose network output, found at the
        /// list position equal to the column index, still reports a program tally, and records them
        /// as muted.
        /// </summary>
        private void ProcessHwdNDITally(Dictionary<Int32, Boolean> SourcesOnOutputChanged,Boolean bCameON)
        {
            var SourcesNowOnProgramOrOffPProgram = new Dictionary<Int32, Boolean>();
            foreach (var item in SourcesOnOutputChanged)
            {
                if (item.Key == -1) continue; //black

                var outputcol = m_ColumnList.GetColumnByColumnIndex(item.Key);

                // Only Hardware columns pass, and the index check keeps ElementAt within the list.
                if (outputcol != null && outputcol.Type == Constants.ColumnType.Hardware && !item.Value && Switcher.process_Outgoing_Source_Changes != null &&
                    _myNetOutHwInputs != null && _myNetOutHwInputs.Count > 0 && outputcol.ColumnIndex < _myNetOutHwInputs.Count())
                {
                    var net = _myNetOutHwInputs.ElementAt(outputcol.ColumnIndex);

                    if (net != null && net.Tally != null)
                    {
                        if (net.Tally.IsOnProgram)
                        {
                            SourcesNowOnProgramOrOffPProgram.Add(item.Key, item.Value);
                        }
                    }
                }
            }

            var IsAUTOing = IsMainAUTOing();
            var MuteON = true; //hardware or NDI sources can never be unMuted , so they will only MUTE the audio sources, never UnMute
            var bChanged = false;
            // Entries are written only when the follow dictionary already holds something, so
            // nothing is recorded before an earlier change populated it.
            SourcesNowOnProgramOrOffPProgram.ForEach(KV =>
            {
                foreach (var x in xeFollowForNonDDRs.Elements())
                {
                    if (m_FollowDict.Count() != 0 && (Int32)x.Attribute("column_index") == KV.Key)
                    {
                        m_FollowDict[KV.Key] = new SourceFollowInfo(MuteON, IsAUTOing);
                        bChanged = true;
                    }
                }
            });

            if (m_FollowDict.Count() != 0 && bChanged)
            {
                NetUtilities.InvokeIfNecessary(new Action(() => m_AudioMixer.SetVisibleSources(m_FollowDict.ToDictionary(kv => kv.Key, kv => kv.Value))));
            }
        }

      
        /// <summary>
        /// Returns weather main switcher is AUTOing or not.
        /// </summary>
        private Boolean IsMainAUTOing()
        {
            // Uses the first entry of the switcher's global view-model list, not
            // m_SwitcherViewModels; First throws if that list is empty.
            return Switcher.ListOfTheSwitcherViewModels.First().TheSwitcherPaneData.OutSimInpData.IsBKGDAUTOing;
        }

        /// <summary>
        /// Notification that the very end level tree on DDR assasert its near EOP state.
        /// </summary>
        /// <param name="sender">sending DDR.</param>
        internal void DDRNearEndOfPlaylist(Object sender, EventArgs e)
        {

            // The sender is resolved to a column index; if that fails the index stays -1 and
            // nothing happens.
            if (sender != null)
            {
                var SwitIndex = -1;
                var PrdType = FrameWork.Versions.CLR.Access.ProductType();
                var isHLC = PrdType == FrameWork.Versions.Base.CLR.ProductType.HLC_Family;

                if (isHLC)
                {
                    // On the HLC product family the sender is cast straight to DDR_HLC and matched
                    // by its Tag module id; otherwise it is matched by reference in the lower tab
                    // pane's DDR list.
                    var HLCDDr = (DDR_HLC)sender;
                    if (HLCDDr != null)
                    {
                        var column = m_ColumnList.GetColumnByInternalSwitcherModuleId(HLCDDr.Tag as String);

                        if (column != null)
                        {
                            SwitIndex = column.ColumnIndex;
                        }
                    }
                }
                else
                {
                    var ddr = m_LowerTabPane.DdrList.FirstOrDefault(Ddr => Ddr.Ddr == (DDR)sender);
                    if (ddr != null)
                    {
                        SwitIndex = ddr.SwitIndex;
                    }
                }

                if (SwitIndex != -1)
                {
                    if (m_SwitcherViewModels.Count > 0)
                    {
                        ConcurrentDictionary<eAllSwitcherSources, Int32> ListOfInputs = new ConcurrentDictionary<eAllSwitcherSources, Int32>();

                        // By default only the main pane and its row A selection are checked.
                        ISwitcherViewModel switMainModel = m_SwitcherViewModels.Take(1).First();

                        Dictionary<ISwitcherViewModel, List<Int32>> SwitModelAndItsActiveSources = new Dictionary<ISwitcherViewModel, List<Int32>>();
                        SwitModelAndItsActiveSources.Add(switMainModel, new List<Int32>() { switMainModel.RowASelection() });

                        Column column = m_ColumnList.GetColumn(switMainModel.RowASelection());
                        // When the main pane's row A is a virtual column at virtual input 0, its
                        // children are expanded into source-slot-to-column pairs and the map is
                        // rebuilt from user-DDR children only.
                        if (switMainModel.VirtualInputIndex == 0 && column != null && column.Type == Constants.ColumnType.Virtual)
                        {
                            Switcher.process_Incoming_Source_Changes.TraverseVirtualInputChildren2(ListOfInputs, eAllSwitcherSources.SourceA, column, null);

                            SwitModelAndItsActiveSources.Clear();
                            for (int i = 0; i < ListOfInputs.Count(); i++)
                            {
                                Switcher.ListOfTheSwitcherViewModels.Skip(1).ForEach(switModel =>
                                {
                                    if (m_ColumnList.GetColumn(ListOfInputs.Values.ElementAt(i)) != null && m_ColumnList.GetColumn(ListOfInputs.Values.ElementAt(i)).IsUserDdr)
                                    {
                                        // A Splitter pane whose source A matches the child slot is
                                        // credited with that child unless end-of-playlist handling
                                        // is disabled.
                                        if (switModel.SwitcherPaneMode == Constants.SwitcherConfigurationMode.Splitter && !DisableDDREndOfPlaylist &&
                                            switModel.eSourceA == ListOfInputs.Keys.ElementAt(i))
                                        {
                                            SwitModelAndItsActiveSources.AddOrUpdateList(switModel, ListOfInputs.Values.ElementAt(i));
                                        }
                                        else if (switModel.SwitcherPaneMode == Constants.SwitcherConfigurationMode.AlphaKey &&
                                                 ListOfInputs.Keys.ElementAt(i) == switModel.eSourceA ||
                                                 switModel.eSourceA == ListOfInputs.Keys.ElementAt(i))
                                        {
                                            SwitModelAndItsActiveSources.AddOrUpdateList(switMainModel, ListOfInputs.Values.ElementAt(i));
                                        }
                                    }
                                });
                            }
                        }

                        // Only Splitter panes whose sources include the sender's column fire; the
                        // column must appear in the last snapshot with a value other than exactly
                        // Preroll.
                        SwitModelAndItsActiveSources.ForEach(switcherPane =>
                        {
                            switcherPane.Value.Distinct().ForEach(DDRSource =>
                            {
                                if (switcherPane.Key.SwitcherPaneMode == Constants.SwitcherConfigurationMode.Splitter && DDRSource == SwitIndex)
                                {
                                    //don't allow eop if other pane is on transition, and don't allow eop if pane is on transition
                                    Int32 DDRIndex = SwitIndex;
                                    if (dictDDRSources != null && dictDDRSources.Any(kv => kv.Key == DDRIndex && !kv.Value.Equals(SourceActive.Preroll)))
                                    {
                                        var IsAUTOingS = switcherPane.Key.TheSwitcherPaneData.OutSimInpData.Twin.IsBKGDAUTOing;
                                        if (IsAUTOingS)
                                        {
                                            // Returns from this lambda only, skipping this source
                                            // while the pane's twin is AUTOing; other panes are
                                            // still checked.
                                            return;
                                        }
                                        // Fires the shortcut named after the pane plus "_auto",
                                        // unlogged.
                                        m_ShortCuts.TriggerShortcut(switcherPane.Key.SwitcherName + "_auto", new ShortcutEventArgs { SenderName = "ui.switcher", IsLogged = false });
                                    }
                                }
                            });
                        });

                    }
                }
            }
        }
        #endregion

        #region vars
        /// <summary>
        /// Receives the follow dictionary copies through SetVisibleSources.
        /// </summary>
        internal IAudioMixer m_AudioMixer;
        /// <summary>
        /// Column index to DDR, built in the constructor.
        /// </summary>
        internal Dictionary<Int32, IDDRSwitchedOnOffMain> m_DDRList;
        /// <summary>
        /// Shared by all instances and reassigned by each constructor.
        /// </summary>
        static ColumnList m_ColumnList;
        LowerTabPane m_LowerTabPane;
        /// <summary>
        /// Its first entry is the main pane for end-of-playlist checks.
        /// </summary>
        List<ISwitcherViewModel> m_SwitcherViewModels;
        private Shortcuts m_ShortCuts;
        /// <summary>
        /// Built once in the constructor; later column changes are not reflected.
        /// </summary>
        private XElement xeFollowForNonDDRs;
        /// <summary>
        /// Indexed by column index in the tally pass.
        /// </summary>
        private List<Framework.UI.Video.Network.Output.Output> _myNetOutHwInputs = null;
        #endregion
    }
}
