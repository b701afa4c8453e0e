/*
 * Keeps an XML tally of which switcher columns are on program and on preview, and sends it to a
 * list of mailboxes. A static constructor builds one column element per input-like column, with
 * all flags false. Each instance then hooks the switcher's input-change and finished-processing
 * events and registers the default mailbox. An input change rewrites the column attributes and
 * publishes the program and preview column Ids as shortcut states. It resends the tally only when
 * the tally differs from the last snapshot, and only after the first both-direction finished event
 * has sent the whole tally once. The mailbox list, tally, snapshot and previous Id strings are
 * static and shared by every instance, while the sent-once flag belongs to each instance.
 */
namespace Components.UI.Switcher {
    using Components.UI.Config;
    using Components.UI.Controls;
    using Components.UI.Services.Interfaces.Entities;
    using Components.UI.Shortcuts;
    using Components.UI.Switcher.Interfaces.Constants;
    using FrameWork.Communication3.CLR;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;
    using FinishedProcessingMsgsheDirection = ProcessSourceChanges.xml_direction;

    public class ProcessTally
    {
        #region Public Constructor
        /// <summary>
        /// Subscribes before it registers the default mailbox. Registering sends at once only when
        /// the switcher has finished loading; otherwise the first send waits for
        /// FinishedProcessingIncXml.
        /// </summary>
        public ProcessTally()
        {
            Switcher.FinishedProcessingMsgs += FinishedProcessingIncXml;
            AddFc3ClientToTally(FC3MailBox);
            // Put EH here for SENDING FC3 if Tally Changes
            Switcher.process_Incoming_Source_Changes.InputChanged += ProcessSourceChanges_InputChanged;
        }
        #endregion

        #region Public Add, Remove, Properties and Methods
        /// <summary>
        /// Ignores a null argument and passes any other change to ProcessFC3Tally.
        /// </summary>
        [DebuggerStepThrough]
        private void ProcessSourceChanges_InputChanged(object sender, InputChangedArgs e) {
            if (e != null) { ProcessFC3Tally(e); }
        }

        /// <summary>
        /// Runs once before first use. It builds the tally from Switcher.TheColumnList, keeping
        /// only hardware input, network, DDR, physical DDR, frame buffer and virtual input columns.
        /// Each becomes a column element with its index and three false flags. Columns of other
        /// types never get an element, so later updates for them find nothing to write.
        /// </summary>
        static ProcessTally() {
            TheColumnList = ColumnList.GetColumnList();
            _FC3OutputCmdStrings = new List<string>();
            _xeFC3Tally = new XElement("tally", Switcher.TheColumnList.Where(col => (col.Type == ColumnType.HardwareInput) ||
                                                            (col.Type == ColumnType.Network) ||
                                                            (col.Type == ColumnType.DDR) ||
                                                            (col.Type == ColumnType.PhysicalDdr) ||
                                                            (col.Type == ColumnType.FrameBuffer) ||
                                                            (col.Type == ColumnType.VirtualInput)).
                                                Select(Col => Col.ColumnIndex).
                                                Select(i => new XElement("column", new XAttribute("index", i), new XAttribute("on_pgm", false), new XAttribute("on_prev", false), new XAttribute("visible", false))));
        }
        /// <summary>
        /// Mailboxes are kept without duplicates, so adding a listed one does nothing and sends
        /// nothing. A mailbox added after loading gets the current tally at once, but the send goes
        /// to every listed mailbox, not only the new one.
        /// </summary>
        [DebuggerStepThrough]
        public static void AddFc3ClientToTally(string fc3Mailbox) {
            if (!_FC3OutputCmdStrings.Contains(fc3Mailbox)) {
                _FC3OutputCmdStrings.Add(fc3Mailbox);
                if (Switcher.bFinishedLoading) { SendFC3Tally(); }  // If we are past the initialisation process then we need to do the SendFC3Tally when adding..
            }
        }
        /// <summary>
        /// Removing an unlisted mailbox does nothing, and removal never sends.
        /// </summary>
        [DebuggerStepThrough]
        public static void RemoveFc3ClientFromTally(string fc3Mailbox) {
            if (_FC3OutputCmdStrings.Contains(fc3Mailbox)) {
                _FC3OutputCmdStrings.Remove(fc3Mailbox);
            }
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Serialises the current tally once per mailbox and sends it in a fresh Xml message, which
        /// is disposed after its send. With no mailboxes nothing is sent.
        /// </summary>
        private static void SendFC3Tally() {
            _FC3OutputCmdStrings.ForEach(fc3CmdStr => { using (Xml TempXML = new Xml(_xeFC3Tally.ToString())) { TempXML.Send(fc3CmdStr); } });
        }
        /// <summary>
        /// Sends the full tally the first time processing finishes in both directions. It then sets
        /// the flag that lets ProcessFC3Tally send later changes, and every later event is ignored.
        /// </summary>
        private void FinishedProcessingIncXml(object sender, FinishedProcessingMsgsEventArgs e) {
            if (!bOnly1Time && e.Direction == FinishedProcessingMsgsheDirection.BothServerAndClient) {
                SendFC3Tally();
                bOnly1Time = true;
            }
        }
        private readonly List<ColumnType> ListOfAllowedColumnTypes = new List<ColumnType>() { ColumnType.HardwareInput, ColumnType.VirtualInput };
        /// <summary>
        /// Applies one input change to the shared tally. Null or empty sources only set visible to
        /// false on every column and leave on_pgm and on_prev as they were.
        /// </summary>
        private void ProcessFC3Tally(InputChangedArgs e) {
            if (e.ActiveColumnSources == null || e.ActiveColumnSources.Count() == 0) {
                _xeFC3Tally.Elements("column").ForEach(xe => xe.SetAttributeValue("visible", false));
            }
            else {
                Dictionary<int, SourceActive> ListOfActiveSources = e.ActiveColumnSources;
                StringBuilder sbProgram = new StringBuilder();
                StringBuilder sbPreview = new StringBuilder();
                XElement xeColumn = null;
                // Mirrors the type filter used when the tally was built, so accepted keys line up
                // with existing column elements.
                Func<ColumnType, bool> IsCorrectColumnType = (Type) =>
                                                    (Type == ColumnType.HardwareInput) ||
                                                    (Type == ColumnType.Network) ||
                                                    (Type == ColumnType.DDR) ||
                                                    (Type == ColumnType.PhysicalDdr) ||
                                                    (Type == ColumnType.FrameBuffer) ||
                                                    (Type == ColumnType.VirtualInput);
                List<int> AlreadyProcessed = new List<int>();
                // Keeps only entries whose key resolves through GetColumn to a column of an
                // accepted type. The column elements themselves are matched by their index
                // attribute.
                ListOfActiveSources.Where(KV => Switcher.TheColumnList.GetColumn(KV.Key) != null && IsCorrectColumnType(Switcher.TheColumnList.GetColumn(KV.Key).Type)).ForEach(kv => {
                    // A key with no column element, or one already handled in
                    // this pass, is skipped.
                    if (_xeFC3Tally.Elements("column").Any(xe => kv.Key == (int)xe.Attribute("index")) && !AlreadyProcessed.Contains(kv.Key)) {
                        // As this could be an IP source then check to see if something is already active on this column and if it is an IP Source, if it is then mark it as not on pgm or prev so it doesnt show up on tally..
                        int Index = kv.Key;
                        // kvalue is the state actually applied. It starts as the reported state
                        // and may be forced to ActiveOnNeither below.
                        SourceActive kvalue = kv.Value;
                        if (e.IpSourceNotifier != null) {
                            ISourceBase ISB = e.IpSourceNotifier.GetSourceOnSwitcher(kv.Key);
                            // When a source that is not remote sits on this column and the column
                            // is active, the column is cleared and treated as active on neither.
                            if (kv.Value != SourceActive.ActiveOnNeither && ISB != null && _xeFC3Tally.Elements("column").Any(xe => kv.Key == (int)xe.Attribute("index")) && !(ISB is IRemoteSource)) {
                                Index = kv.Key;
                                kvalue = SourceActive.ActiveOnNeither;
                                // The common code below then rewrites these attributes with kvalue
                                // of ActiveOnNeither, which again leaves all three false.
                                xeColumn = _xeFC3Tally.Elements("column").FirstOrDefault(xe => kv.Key == (int)xe.Attribute("index"));
                                if (xeColumn != null) {
                                    xeColumn.SetAttributeValue("on_pgm", false);
                                    xeColumn.SetAttributeValue("on_prev", false);
                                    xeColumn.SetAttributeValue("visible", false);
                                }
                            }
                        }
                        // Preview is applied before program, so visible ends true only when the
                        // column is on program. The preview branch always clears visible and the
                        // program branch sets it. Example: a value with both the ActiveOnMain and
                        // ActiveOnPreview bits gives on_prev true, on_pgm true and visible true,
                        // and the column Id is added to both strings.
                        xeColumn = _xeFC3Tally.Elements("column").FirstOrDefault(xe => Index == (int)xe.Attribute("index"));
                        if (xeColumn != null) {
                            if ((kvalue & SourceActive.ActiveOnPreview) == SourceActive.ActiveOnPreview) {
                                xeColumn.SetAttributeValue("on_prev", true);
                                xeColumn.SetAttributeValue("visible", false);
                                if (Switcher.TheColumnList.GetColumnByColumnIndex(Index) != null) {
                                    // Ids are joined with '|' and no leading separator, so Ids A
                                    // then B give "A|B".
                                    if (sbPreview.Length == 0) {
                                        sbPreview.Append(Switcher.TheColumnList.GetColumnByColumnIndex(Index).Id);
                                    }
                                    else {
                                        sbPreview.Append('|').Append(Switcher.TheColumnList.GetColumnByColumnIndex(Index).Id);
                                    }
                                }
                            }
                            else {
                                xeColumn.SetAttributeValue("on_prev", false);
                                xeColumn.SetAttributeValue("visible", false);
                            }
                            if ((kvalue & SourceActive.ActiveOnMain) == SourceActive.ActiveOnMain) {
                                xeColumn.SetAttributeValue("on_pgm", true);
                                xeColumn.SetAttributeValue("visible", true);
                                if (Switcher.TheColumnList.GetColumnByColumnIndex(Index) != null) {
                                    if (sbProgram.Length == 0) {
                                        sbProgram.Append(Switcher.TheColumnList.GetColumnByColumnIndex(Index).Id);
                                    }
                                    else {
                                        sbProgram.Append('|').Append(Switcher.TheColumnList.GetColumnByColumnIndex(Index).Id);
                                    }
                                }
                            }
                            else {
                                xeColumn.SetAttributeValue("on_pgm", false);
                                xeColumn.SetAttributeValue("visible", false);
                            }
                            AlreadyProcessed.Add(Index);
                        }
                    }
                });
                // The shortcut state is set only for a non-empty string when a previous value
                // exists and is either empty or different. _previousPrg starts null, so the first
                // non-empty result after startup is recorded but not published. An empty result is
                // recorded but never published.
                if (sbProgram.Length != 0 && _previousPrg != null) {
                    if (_previousPrg.Equals(string.Empty) || _previousPrg.NotEquals(sbProgram.ToString())) { Shortcuts.GetShortcuts().SetState("program_tally", sbProgram.ToString()); }
                }
                _previousPrg = sbProgram.ToString();

                // Follows the same rule as program, using the preview string and the preview_tally
                // state.
                if (sbPreview.Length != 0 && _previousPrv != null) {
                    if (_previousPrv.Equals(string.Empty) || _previousPrv.NotEquals(sbPreview.ToString())) { Shortcuts.GetShortcuts().SetState("preview_tally", sbPreview.ToString()); }
                }

                _previousPrv = sbPreview.ToString();
            }

            // Reached from both branches. A deep comparison with the last snapshot keeps an
            // unchanged tally from being resent. The snapshot is a copy, so later attribute edits
            // on the live tally do not alter it.
            if (_xePrevousFC3Tally == null || !_xePrevousFC3Tally.IsXElementDeepEqual(_xeFC3Tally)) {
                // Before the first both-direction finish, changes move the snapshot forward but
                // are not sent; that finish then sends the whole current tally.
                if (bOnly1Time) { SendFC3Tally(); }

                _xePrevousFC3Tally = new XElement(_xeFC3Tally);
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Mailbox names the tally is sent to, in the order they were added.
        /// </summary>
        private static List<string> _FC3OutputCmdStrings;
        /// <summary>
        /// The live tally, and a deep copy of it as it stood at the last comparison.
        /// </summary>
        private static XElement _xeFC3Tally, _xePrevousFC3Tally;
        /// <summary>
        /// Program and preview Id strings from the previous pass that had active sources; null
        /// until the first such pass.
        /// </summary>
        private static string _previousPrg, _previousPrv;
        private static readonly ColumnList TheColumnList;
        /// <summary>
        /// Per-instance flag set by the first both-direction finished event; it gates sending from
        /// ProcessFC3Tally.
        /// </summary>
        private bool bOnly1Time;
        #endregion

        #region Constants
        /// <summary>
        /// Default mailbox registered by the constructor of every instance.
        /// </summary>
        private const string FC3MailBox = "tally|0:command";
        #endregion
    }

}
