using System;
using System.Collections.Generic;
using System.Linq;
using FrameWork.Communication3.CLR;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using FrameWork.Versions.CLR;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Constants = Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Controls;
using static Framework.UI.Video.InputTallyMacros;
using static Framework.UI.Video.InputTallyMacrosAliases;

namespace Modules.UI
{
    public class SwitcherEventsServer : CommunicationsServerInterface
    {
        Server m_server;

        TCHDLive m_parent = null;

        ColumnList m_columnList = Switcher.TheColumnList;

        Dictionary<int, SourceActive> m_dictActiveSources;

        internal static bool DebugInputTally = false;

        internal static bool _debugStateChangeAutomation = false;

        /// <summary>
        /// This dictionary tracks the previous state of all of the source buttons.
        /// When the macros trigger, we should only consider the one that changed.
        /// </summary>
        Dictionary<eAllSwitcherSources, Pair<int, SourceActive>> PreviousAllStates = new Dictionary<eAllSwitcherSources, Pair<int, SourceActive>>();

        /// <summary>
        /// This dictionary tracks the previous state of the columns.
        /// When the macros trigger, we should only consider the one that changed.
        /// </summary>
        Dictionary<int, SourceActive> PreviousActiveColumnSources = new Dictionary<int, SourceActive>();

        /// <summary>
        /// This dictionary prevents the duplicate triggers for the inputs that are routed to multiple buses/rearpanels.
        /// </summary>
        Dictionary<InputTallyMacrosTriggers, List<int>> PreventDupONTriggers;

        /// <summary>
        /// This list contains the sources we want to ignore when checking for changed sources.
        /// Namely M/E Mix / Key output sources.
        /// </summary>
        List<eAllSwitcherSources> IgnPrevChanges;

        /// <summary>
        /// This list contains the DSK's
        /// </summary>
        List<eAllSwitcherSources> Dsks;

        /// <summary>
        /// This list contains the Keys
        /// </summary>
        List<eAllSwitcherSources> Keys;

        public static bool Disable { get; set; }

        public static bool OutputOnly { get; set; }

        public SwitcherEventsServer(TCHDLive par, string myCommPoint)
        {
            m_server = new Server(myCommPoint, this);

            m_parent = par;

            this.PreventDupONTriggers = new Dictionary<InputTallyMacrosTriggers, List<int>>
            {
                { InputTallyMacrosTriggers.TallyProgram, new List<int>() },
                { InputTallyMacrosTriggers.TallyPreview, new List<int>() },
                { InputTallyMacrosTriggers.TallyPreviewProgram, new List<int>() },
                { InputTallyMacrosTriggers.TallyProgramPreview, new List<int>() },
                { InputTallyMacrosTriggers.AnyMEPreview, new List<int>() },
                { InputTallyMacrosTriggers.AnyMEProgram, new List<int>() },
                { InputTallyMacrosTriggers.DSKState, new List<int>() },
                { InputTallyMacrosTriggers.KeyState, new List<int>() }
            };

            this.IgnPrevChanges = new List<eAllSwitcherSources>
            {
                //MEs 1-8 Mix/Key Output to M/E Row
                eAllSwitcherSources.ME1Output,
                eAllSwitcherSources.ME2Output,
                eAllSwitcherSources.ME3Output,
                eAllSwitcherSources.ME4Output,
                eAllSwitcherSources.ME5Output,
                eAllSwitcherSources.ME6Output,
                eAllSwitcherSources.ME7Output,
                eAllSwitcherSources.ME8Output,
                
                //AUX 5-8 Bus to AUX Row
                eAllSwitcherSources.aux5,
                eAllSwitcherSources.aux5_Program,
                
                eAllSwitcherSources.aux6,
                eAllSwitcherSources.aux6_Program,

                eAllSwitcherSources.aux7,
                eAllSwitcherSources.aux7_Program,

                eAllSwitcherSources.aux8,
                eAllSwitcherSources.aux8_Program
            };

            this.Dsks = new List<eAllSwitcherSources>
            {
                eAllSwitcherSources.DSK1,
                eAllSwitcherSources.DSK2,
                eAllSwitcherSources.DSK3,
                eAllSwitcherSources.DSK4
            };

            this.Keys = new List<eAllSwitcherSources>
            {
                eAllSwitcherSources.ME1Key1,
                eAllSwitcherSources.ME1Key2,
                eAllSwitcherSources.ME1Key3,
                eAllSwitcherSources.ME1Key4,
                eAllSwitcherSources.ME2Key1,
                eAllSwitcherSources.ME2Key2,
                eAllSwitcherSources.ME2Key3,
                eAllSwitcherSources.ME2Key4,
                eAllSwitcherSources.ME3Key1,
                eAllSwitcherSources.ME3Key2,
                eAllSwitcherSources.ME3Key3,
                eAllSwitcherSources.ME3Key4,
                eAllSwitcherSources.ME4Key1,
                eAllSwitcherSources.ME4Key2,
                eAllSwitcherSources.ME4Key3,
                eAllSwitcherSources.ME4Key4,
                eAllSwitcherSources.ME5Key1,
                eAllSwitcherSources.ME5Key2,
                eAllSwitcherSources.ME5Key3,
                eAllSwitcherSources.ME5Key4,
                eAllSwitcherSources.ME6Key1,
                eAllSwitcherSources.ME6Key2,
                eAllSwitcherSources.ME6Key3,
                eAllSwitcherSources.ME6Key4,
                eAllSwitcherSources.ME7Key1,
                eAllSwitcherSources.ME7Key2,
                eAllSwitcherSources.ME7Key3,
                eAllSwitcherSources.ME7Key4,
                eAllSwitcherSources.ME8Key1,
                eAllSwitcherSources.ME8Key2,
                eAllSwitcherSources.ME8Key3,
                eAllSwitcherSources.ME8Key4,
            };

            if (Switcher.process_Incoming_Source_Changes != null)
                Switcher.process_Incoming_Source_Changes.InputChanged += this.processSourceChanges_InputChanged;
        }

        void processSourceChanges_InputChanged(object sender, InputChangedArgs e)
        {
            if (e == null)
                return;

            if(e.ActiveColumnSources.Count > 0)
                m_dictActiveSources = e.ActiveColumnSources;

            this.ProcessIncomingSourceChanges(e);
        }

        private void ProcessIncomingSourceChanges(InputChangedArgs e)
        {
            //Clears all of out of the lists we've created.
            this.PreventDupONTriggers.Values.ForEach(list => list.Clear());

            //Grabs all of the newly routed sources from the input changed args.
            Dictionary<eAllSwitcherSources, Pair<int, SourceActive>> AllStates = e.AllStates;

            //Gets the ActiveColumnSources from the input changed args.
            Dictionary<int, SourceActive> ActiveColumnSources = e.ActiveColumnSources;

            //Sets the current states as the previously chosen states and the current columns as the previously changed columns.
            if (this.PreviousAllStates.Count == 0)
                this.PreviousAllStates = AllStates;
            if (this.PreviousActiveColumnSources.Count == 0)
                this.PreviousActiveColumnSources = ActiveColumnSources;

            //Creates a dictionary containing all of the successfully changed column sources.
            Dictionary<int, SourceActive> diffONColSrcs = ActiveColumnSources.Except(this.PreviousActiveColumnSources).ToDictionary(KV => KV.Key, KV => KV.Value);
            Dictionary<int, SourceActive> diffOFFColSrcs = this.PreviousActiveColumnSources.Except(ActiveColumnSources).ToDictionary(KV => KV.Key, KV => KV.Value);

            //Creates a dictionary containing all of the successfully changed switcher sources.
            Dictionary<eAllSwitcherSources, Pair<int, SourceActive>> diffONAllStates = AllStates.Except(this.PreviousAllStates).ToDictionary(KV => KV.Key, KV => KV.Value);
            Dictionary<eAllSwitcherSources, Pair<int, SourceActive>> diffOFFAllStates = this.PreviousAllStates.Except(AllStates).ToDictionary(KV => KV.Key, KV => KV.Value);


            //Loops through the changed switcher sources and processes them.
            diffONAllStates.ForEach(kv =>
            {
                if(IgnPrevChanges.Any(ign => ign.Equals(kv.Key)) == false)
                {
                    // The OFF set goes in as the "other side" so the handler can compare the new
                    // pair for the same source against its old pair.
                    this.ProcessSrcChange(kv, InputTallyMacrosTrigger.TriggerOn, PreventDupONTriggers, diffOFFAllStates, diffONColSrcs, diffOFFColSrcs);
                }
            });

            //Loops through the changed switcher sources going from active to inactive and processes them.
            diffOFFAllStates.ForEach(kv =>
            {
                if(IgnPrevChanges.Any(ign => ign.Equals(kv.Key)) == false)
                {
                    // Here the roles swap: the ON set is the "other side", so lastFlag inside the
                    // handler holds the newer pair of the same source.
                    this.ProcessSrcChange(kv, InputTallyMacrosTrigger.TriggerOff, PreventDupONTriggers, diffONAllStates, diffONColSrcs, diffOFFColSrcs);
                }
            });

            //Sets the current states as the previously processed states this way when we process the next packet we don't duplicate triggers.
            this.PreviousAllStates = AllStates;
            this.PreviousActiveColumnSources = ActiveColumnSources;
        }

        /// <summary>
        /// Fires the input tally macros of the column whose source state changed.
        /// </summary>
        /// <param name="currState"></param>
        /// <param name="trgType"></param>
        /// <param name="preventDupTriggers"></param>
        /// <param name="OnOrOff"></param>
        private void ProcessSrcChange(KeyValuePair<eAllSwitcherSources, Pair<int, SourceActive>> currState, InputTallyMacrosTrigger trgType, Dictionary<InputTallyMacrosTriggers, List<int>> preventDupTriggers, Dictionary<eAllSwitcherSources, Pair<int, SourceActive>> OnOrOff, Dictionary<int, SourceActive> TallyOnChd, Dictionary<int, SourceActive> TallyOffChd)
        {
            if(currState.IsKeyValuePairNotDefault())
            {
                Column currentColumn = ColumnList.GetColumnList().GetColumnByColumnIndex(currState.Value.First);

                //This protects us from being able to not set channel based states on certain clients.
                //We'll have to change it with DDR functionality for other clients because we could have more plugouts than just channel.
                if (currentColumn.Input == null)
                    return;

                eAllSwitcherSources eASS = currState.Key;

                SourceActive tChanAct;
                bool tChanValid = TallyOnChd.TryGetValue(currState.Value.First, out tChanAct);

                SourceActive tLastChanAct;
                bool tLastChanValid = TallyOffChd.TryGetValue(currState.Value.First, out tLastChanAct);

                Pair<int, SourceActive> lastFlag;

                bool lastValid = OnOrOff.TryGetValue(currState.Key, out lastFlag);

                if (eASS == eAllSwitcherSources.None)
                    return;

                var isTrgOn = trgType == InputTallyMacrosTrigger.TriggerOn;
                var isTrgOff = trgType == InputTallyMacrosTrigger.TriggerOff;

                if (eASS == eAllSwitcherSources.ME1MixBus || eASS == eAllSwitcherSources.ME1MixBusProgram)
                {
                    Pair<int, SourceActive> ChanTwoFlagInTally;
                    bool chanTwoValid = OnOrOff.TryGetValue(eAllSwitcherSources.ME1MixBusProgram, out ChanTwoFlagInTally);

                    // A new mix channel means the mix bus source is paired with a different column
                    // on the other side of the diff, which means the input on that bus changed.
                    var newMixChan = eASS == eAllSwitcherSources.ME1MixBus && lastValid && currState.Value.First != lastFlag.First;
                    // With no program-side entry on the other side this counts as true; otherwise
                    // the program row has to show this same column as Program only.
                    var secondCueLast = !chanTwoValid || (ChanTwoFlagInTally.First == currState.Value.First && ChanTwoFlagInTally.Second == SourceActive.Program);
                    // This catches a column that had Program alone and now has Preview and Program
                    // together on the program row, which fires TallyProgram even when the channel
                    // stays the same.
                    var secondCueTrg = eASS == eAllSwitcherSources.ME1MixBusProgram && currState.Value.Second == (SourceActive.Preview | SourceActive.Program) &&
                        tLastChanValid && tLastChanAct == SourceActive.Program;

                    if (isTrgOn && ((newMixChan && secondCueLast) || secondCueTrg))
                    {
                        TriggerTheEvent(trgType, currentColumn, InputTallyMacrosTriggers.TallyProgram, preventDupTriggers);
                    }
                    else if (isTrgOff && newMixChan)
                    {
                        TriggerTheEvent(trgType, currentColumn, InputTallyMacrosTriggers.TallyProgram, preventDupTriggers);
                    }
                }

                // Preview fires only on an edge: ON needs the column's Preview bit set now and
                // clear before, OFF needs the reverse, using the column diffs and not the source's
                // own state.
                if (currState.Value.Second.HasFlag(SourceActive.Preview) ||
                    eASS == eAllSwitcherSources.ME1MixBusProgram && tChanValid && tChanAct.HasFlag(SourceActive.Preview) && tLastChanValid && tLastChanAct == SourceActive.Program)
                {
                    if ((isTrgOn && tChanValid && tChanAct.HasFlag(SourceActive.Preview) && tLastChanValid && !tLastChanAct.HasFlag(SourceActive.Preview))
                    || (isTrgOff && tLastChanValid && tLastChanAct.HasFlag(SourceActive.Preview) && tChanValid && !tChanAct.HasFlag(SourceActive.Preview))
                    )
                    {
                        TriggerTheEvent(eASS, trgType, currentColumn, InputTallyMacrosTriggers.TallyPreview, preventDupTriggers);
                    }
                }

                if (eASS == eAllSwitcherSources.ME1MixBusProgram)
                {
                    bool sameChanSwap = false;

                    if (lastValid && currState.Value.First == lastFlag.First && tChanValid && tLastChanValid)
                    {
                        if (isTrgOn)
                            sameChanSwap = tChanAct.HasFlag(SourceActive.Program) && tLastChanAct == SourceActive.None;
                        else if (isTrgOff)
                            sameChanSwap = tChanAct == SourceActive.None && tLastChanAct.HasFlag(SourceActive.Program);
                    }

                    // A column change on the program row fires TallyPreviewProgram on both passes,
                    // once as ON for the new column and once as OFF for the old one.
                    var chanChanged = lastValid && currState.Value.First != lastFlag.First;

                    if ((isTrgOn && (chanChanged || sameChanSwap)) || (isTrgOff && (chanChanged || sameChanSwap)))
                    {
                        TriggerTheEvent(eASS, trgType, currentColumn, InputTallyMacrosTriggers.TallyPreviewProgram, preventDupTriggers);
                    }
                }

                if (eASS != eAllSwitcherSources.ME1MixBus && currState.Value.Second.HasFlag(SourceActive.Program))
                {
                    // The tChanAct read earlier is overwritten here: ON checks the column's new
                    // active state and OFF checks its old one, and each must include Program.
                    if (isTrgOn && TallyOnChd.TryGetValue(currState.Value.First, out tChanAct) && tChanAct.HasFlag(SourceActive.Program) || (isTrgOff && TallyOffChd.TryGetValue(currState.Value.First, out tChanAct) && tChanAct.HasFlag(SourceActive.Program)))
                        TriggerTheEvent(eASS, trgType, currentColumn, InputTallyMacrosTriggers.TallyProgramPreview, preventDupTriggers);
                }

                if (eASS == eAllSwitcherSources.ME1A || eASS == eAllSwitcherSources.ME2A || eASS == eAllSwitcherSources.ME3A || eASS == eAllSwitcherSources.ME4A
                    || eASS == eAllSwitcherSources.ME5A || eASS == eAllSwitcherSources.ME6A || eASS == eAllSwitcherSources.ME7A || eASS == eAllSwitcherSources.ME8A)
                {
                    //Only trigger when the same input was not already on this M/E.
                    if (!OnOrOff.Any(kv => kv.Key == eASS && kv.Value.First == currState.Value.First))
                        TriggerTheEvent(eASS, trgType, currentColumn, InputTallyMacrosTriggers.AnyMEPreview, preventDupTriggers);
                }

                if (eASS == eAllSwitcherSources.ME1A || eASS == eAllSwitcherSources.ME2A || eASS == eAllSwitcherSources.ME3A || eASS == eAllSwitcherSources.ME4A
                    || eASS == eAllSwitcherSources.ME5A || eASS == eAllSwitcherSources.ME6A || eASS == eAllSwitcherSources.ME7A || eASS == eAllSwitcherSources.ME8A
                    || eASS == eAllSwitcherSources.ME1B || eASS == eAllSwitcherSources.ME2B || eASS == eAllSwitcherSources.ME3B || eASS == eAllSwitcherSources.ME4B
                    || eASS == eAllSwitcherSources.ME5B || eASS == eAllSwitcherSources.ME6B || eASS == eAllSwitcherSources.ME7B || eASS == eAllSwitcherSources.ME8B
                    || eASS == eAllSwitcherSources.ME1C || eASS == eAllSwitcherSources.ME2C || eASS == eAllSwitcherSources.ME3C || eASS == eAllSwitcherSources.ME4C
                    || eASS == eAllSwitcherSources.ME5C || eASS == eAllSwitcherSources.ME6C || eASS == eAllSwitcherSources.ME7C || eASS == eAllSwitcherSources.ME8C
                    || eASS == eAllSwitcherSources.ME1D || eASS == eAllSwitcherSources.ME2D || eASS == eAllSwitcherSources.ME3D || eASS == eAllSwitcherSources.ME4D
                    || eASS == eAllSwitcherSources.ME5D || eASS == eAllSwitcherSources.ME6D || eASS == eAllSwitcherSources.ME7D || eASS == eAllSwitcherSources.ME8D)
                {
                    // Any change on an A, B, C or D bus of any M/E fires AnyMEProgram with no edge
                    // check, so only the duplicate lists stop it from firing again within one
                    // packet.
                    TriggerTheEvent(eASS, trgType, currentColumn, InputTallyMacrosTriggers.AnyMEProgram, preventDupTriggers);
                }

                /*
                * Keys need to be treated differently. We cannot mix the button funcitons on Key states on the UI. This means we need to know
                * explictly if a Key State button is on or off.
                * If the input that is on when this -ONE- state is activated, is the same as the previous state was and the
                * previous state was an Off State/Mix Output State we need to trigger the TriggerOn Macro.
                * If the input that is on when this state is changing from on to off, and the previou
                * state is either an On State/Mix Output State we trigger the TriggerOn macro to hide the Key State button.
                * To summarize most of the Key State Button function code in this if block, Key States are triggered separately.
                * They are triggered on when the state needs to be on and off when it's not.
                */
                if (this.Dsks.Any(eass => eass.Equals(eASS)))
                {
                    if (isTrgOn)
                    {
                        // A DSK is only turned on when its new state is exactly Preview; combined
                        // flags do not count.
                        if (currState.Value.Second == SourceActive.Preview)
                            TriggerTheEvent(eASS, trgType, currentColumn, InputTallyMacrosTriggers.DSKState, preventDupTriggers);
                    }
                    else
                    {
                        // On the OFF pass lastFlag is the newer pair, so this fires when the DSK
                        // moved to another column while it was in Preview, or stayed on the same
                        // column and went from Preview to None or Program.
                        if (OnOrOff.TryGetValue(currState.Key, out lastFlag))
                        {
                            if (currState.Value.First != lastFlag.First && currState.Value.Second == SourceActive.Preview ||
                                (currState.Value.First == lastFlag.First && currState.Value.Second == SourceActive.Preview &&
                                    (lastFlag.Second == SourceActive.None || lastFlag.Second == SourceActive.Program)))
                                        TriggerTheEvent(eASS, trgType, currentColumn, InputTallyMacrosTriggers.DSKState, preventDupTriggers);
                        }
                    }
                }

                if (this.Keys.Any(eass => eass.Equals(eASS)))
                {
                    if (isTrgOn)
                    {
                        //Key equal to auto is preview/program rapid fire changes. If we miss one state we miss correct Triggers and miss the Key State.
                        if ((currState.Value.Second.HasFlag(SourceActive.Preview) || currState.Value.Second.HasFlag(SourceActive.Auto)) && lastValid &&
                                (currState.Value.First != lastFlag.First || lastFlag.Second == SourceActive.Cleared || lastFlag.Second == SourceActive.None))
                            TriggerTheEvent(eASS, trgType, currentColumn, InputTallyMacrosTriggers.KeyState
                                , preventDupTriggers);
                    }
                    else
                    {
                        //Key equal to auto is preview/program rapid fire changes. If we miss one state we miss correct Triggers and miss the Key State.
                        if ((currState.Value.Second.HasFlag(SourceActive.Auto) || currState.Value.Second.HasFlag(SourceActive.Preview)) && lastValid &&
                            (currState.Value.First != lastFlag.First || lastFlag.Second == SourceActive.Cleared))
                            TriggerTheEvent(eASS, trgType, currentColumn, InputTallyMacrosTriggers.KeyState, preventDupTriggers);
                    }
                }
            }
        }

        /// <summary>
        /// The source argument is not used; this overload only forwards to the one below.
        /// </summary>
        static void TriggerTheEvent(eAllSwitcherSources eASS, InputTallyMacrosTrigger trgType, Column colActive, InputTallyMacrosTriggers eITMT, Dictionary<InputTallyMacrosTriggers, List<int>> preventDupTriggers)
        {
            SwitcherEventsServer.TriggerTheEvent(trgType, colActive, eITMT, preventDupTriggers);
        }

        static bool TriggerTheEvent(InputTallyMacrosTrigger trgType, Column colActive, InputTallyMacrosTriggers eITMT, Dictionary<InputTallyMacrosTriggers, List<int>> preventDupTriggers)
        {
            bool ret = false;
            // Columns with no switcher input number never fire, and a column already in the list
            // for this trigger is skipped, so each column fires each trigger at most once per
            // packet.
            if (colActive.SwitcherInputNumber != null && !preventDupTriggers[eITMT].Contains(colActive.ColumnIndex))
            {
                if (trgType == InputTallyMacrosTrigger.TriggerOn)
                    ret = colActive.Input.InputTallyMacrosS[eITMT].TriggerOnEvent();
                else
                    ret = colActive.Input.InputTallyMacrosS[eITMT].TriggerOffEvent();

                // A column is only marked as fired when the macro call returns true, so a failed
                // call can still be tried again by a later source in the same packet.
                if (ret)
                {
                    if (!preventDupTriggers[eITMT].Contains(colActive.ColumnIndex))
                    {
                        preventDupTriggers[eITMT].Add(colActive.ColumnIndex);
                    }
                }
            }

            return ret;
        }

        public override void ProcessXml( Xml p_msg )
        {
            if (m_parent == null) return;
            if (Disable) return;
            // Any message that fails to parse throws here, because nothing catches the parse
            // error.
            XDocument newWYPIWYDoc = XDocument.Parse(p_msg.GetDataString());

            switch (newWYPIWYDoc.Root.Name.LocalName)
            {
                case "input_event":
                    {
                        if (newWYPIWYDoc.Element("input_event").Attribute("from") != null && newWYPIWYDoc.Element("input_event").Attribute("type") != null)
                        {
                            string from = newWYPIWYDoc.Element("input_event").Attribute("from").Value;
                            string Type = newWYPIWYDoc.Element("input_event").Attribute("type").Value;
                            // hot spots
                            if (Type.Contains("hot_spot"))
                            {
                                int input_num = -1;
                                int spot_num = -1;
                                // Only the first number in each string is used: the input number
                                // comes from "from" and the hot-spot number from "type". If there
                                // is no number, the value stays -1.
                                string pattern = @"\d+";
                                Regex r = new Regex(pattern);

                                Match match = r.Match(from);
                                if (match.Success)
                                {
                                    input_num = int.Parse(match.Value);
                                }

                                Column col = ColumnList.GetColumnList().GetColumnByPhysicalIndex(input_num);

                                // A hot spot that comes from an AUX column is sent to the first
                                // DDR column that uses that input as its A or B source. If no DDR
                                // column matches, the AUX column is kept.
                                if (col != null && col.Type == Constants.ColumnType.AUX)
                                {
                                    foreach (Column column in ColumnList.GetColumnList().Where(c => c.Type == Constants.ColumnType.DDRSourceA))
                                    {
                                        if (column.DdrSourceA == input_num || column.DdrSourceB == input_num)
                                        {
                                            col = column;
                                            break;
                                        }
                                    }
                                }

                                // m_dictActiveSources is only set once a source-change packet with
                                // active columns has arrived: hot spots before then are ignored. With
                                // OutputOnly, hot spots are ignored unless the column has Preview.
                                if (col == null || m_dictActiveSources == null || !m_dictActiveSources.ContainsKey(col.ColumnIndex) || (OutputOnly && (m_dictActiveSources[col.ColumnIndex] & SourceActive.Preview) != SourceActive.Preview))
                                {
                                    // This break leaves the switch, so nothing is dispatched.
                                    break;
                                }

                                match = r.Match(Type);
                                if (match.Success)
                                {
                                    spot_num = int.Parse(match.Value);
                                }

                                if (input_num != -1 && spot_num != -1)
                                {
                                    // Macros and the scheduler message run on the UI thread. col
                                    // and spot_num are captured, and the DDR A/B checks are made
                                    // there at run time.
                                    m_parent.Dispatcher.BeginInvoke(new Action<TCHDLive>((Owner) =>
                                    {

                                        // On a DDR column, an event from the A or B source only
                                        // counts while that side is the active one.
                                        if (col.Type == Constants.ColumnType.DDRSourceA && col.DdrSourceA == input_num && col.DdrActiveSource != Column.ActiveSource.A)
                                            return;

                                        if (col.Type == Constants.ColumnType.DDRSourceA && col.DdrSourceB == input_num && col.DdrActiveSource != Column.ActiveSource.B)
                                            return;

                                        // Trigger macros
                                        if (col.Input.HotSpots != null)
                                        {
                                            bool boolHotVisible = (Type.Contains("_visible"));
                                            if (boolHotVisible)
                                            {
                                                // Hot-spot numbers are zero-based indexes into
                                                // HotSpots. Anything out of range skips the macro,
                                                // but the scheduler message is still sent.
                                                if (spot_num < col.Input.HotSpots.Count)
                                                    col.Input.HotSpots[spot_num].TriggerOnEvent();
                                            }
                                            else
                                            {
                                                if (spot_num < col.Input.HotSpots.Count)
                                                    col.Input.HotSpots[spot_num].TriggerOffEvent();
                                            }

                                            // The scheduler uses one-based numbers, so hot spot
                                            // index 0 on column "X" that becomes visible is sent
                                            // as "X|hotspot1|on".
                                            string triggerValue = col.Id + "|hotspot" + (spot_num + 1).ToString() + "|" + (boolHotVisible ? "on" : "off");

                                            XElement schedulerMacroTrigger = new XElement("scheduler_trigger", new XAttribute("name", "hotspot_focus"), new XAttribute("value", triggerValue));

                                            // The scheduler only gets this message when the
                                            // macros_automation setting is exactly the string
                                            // "true".
                                            if (Access.Setting("/features/macros_automation").Equals("true"))
                                            {
                                                using (FrameWork.Communication3.CLR.Xml aXMl = new Xml(schedulerMacroTrigger.ToString()))
                                                {
                                                    aXMl.Send("UI|Scheduler:server");
                                                }
                                            }

                                        }

                                    }), m_parent);
                                }
                            }

                        }
                        break;
                    }
            }
        }
    }
}
