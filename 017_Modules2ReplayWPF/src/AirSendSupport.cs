/*
 * Bridges one numbered replay output to an XML command channel and to network tally state. The
 * constructor reloads saved store/restore queries and hooks the session's exit save. It then opens
 * an XmlCommunicationServer under a per-output name, writes that name into the matching network
 * output and subscribes to that output's tally events. Incoming airsend_cmd messages become
 * output-prefixed shortcut triggers. For clip_store and clip_restore they instead become work
 * posted to the WPF dispatcher, which queries or restores output state through the AMP server.
 * Tally changes from XML messages or from network Tally events are folded into a two-bit flag
 * value; only a changed value updates the output model and may raise AutoPlayEvent on the
 * dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Threading;
using Framework.UI.Net;
using Components.UI.Config;
using Components.UI.Shortcuts;
using Framework.Island.Domain;
using Framework.UI.Events;
using Framework.UI.Video.Network.Output;
using Framework.UI.Video;
using Framework.UI.Video.Network;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// This class glues the AMP Xml messages with the Replay solution.
    /// </summary>
    public class AirSendSupport : IXmlMessageReceiver
    {
        /// <summary>
        /// Filled with the zero-based instance, so instance 1 gives "UI|airsend|1:command". The
        /// same string names the XML server and is written as the network output's Fc3Destination.
        /// </summary>
        private static readonly string m_NetOutFC3DestinationFormat = "UI|airsend|{0}:command";

        /// <summary>
        /// Bit values combined into m_TallyFlags: program only gives 1, preview only gives 2, both
        /// give 3 and neither gives 0.
        /// </summary>
        private const int TallyProgramOn = 1;
        private const int TallyPreviewOn = 2;

        /// <summary>
        /// Instance is zero-based, i.e., value of 1 corresponds to output 2
        /// </summary>
        private int m_Instance;
        private string m_XmlServerName;
        private XmlCommunicationServer m_XmlServer;

        private OutputModel m_Output;

        /// <summary>
        /// Used to detect player tally status changes
        /// </summary>
        private int m_TallyFlags;

        /// <summary>
        /// Note track which query has been sent down which output-fc3.
        /// This is needed because restore can occur without associated save.
        /// </summary>
        private Dictionary<string, string> m_QueryOutputMap = new Dictionary<string, string>();

        /// <summary>
        /// Order matters here. m_XmlServerName must be set before the server is created and before
        /// SetNetOutFC3Destination copies it into the network output. Saved queries are loaded
        /// first because DeserializeOutputQueries does nothing once the map holds entries.
        /// </summary>
        public AirSendSupport(MainController parent, int instance)
        {
            m_Instance = instance;
            m_Output = parent.Model.Output(instance);
            DeserializeOutputQueries();
            // SerializeOutputQueries runs when the session saves for exit, writing the map back so
            // a later construction can reload it.
            SessionHandler.GetSessionHandler().SaveForExit += SerializeOutputQueries;
            m_XmlServerName = String.Format(m_NetOutFC3DestinationFormat, instance);
            m_XmlServer = new XmlCommunicationServer(this, m_XmlServerName, false);
            SetNetOutFC3Destination(parent);
        }

        /// <summary>
        /// Raised when a tally change should start auto play.
        /// </summary>
        public event EventHandler AutoPlayEvent;

        public int OutputIndex
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// Listener for received XML commands from APE.
        /// </summary>
        /// <param name="xml">XML Message packetized from player client</param>
        public void ReceiveXml(XElement xml)
        {
            // Messages named anything other than airsend_cmd or airsend_tally fall through both
            // branches and are ignored.
            if (xml.Name == "airsend_cmd")
            {
                // translates to a Shortcuts event handle shortcut commands
                string command = (string)xml.Attribute("value");
                Shortcuts shortcuts = Shortcuts.GetShortcuts();
                // Shortcut keys are scoped per output with a one-based prefix: instance 0 yields
                // "out1_", so clip_select triggers "out1_clip_select".
                String prefix = "out" + (m_Instance + 1) + "_";

                if ("clip_select" == command)
                {
                    // A missing or empty index attribute drops the command without triggering
                    // anything.
                    string index = xml.Attribute("index") != null ? xml.Attribute("index").Value : "";
                    if (!String.IsNullOrEmpty(index))
                    {
                        string key = prefix + "clip_select";
                        shortcuts.TriggerShortcut(key, new ShortcutEventArgs(key, index), false);
                    }
                }
                else if ("clip_move" == command)
                {
                    // The explicit XAttribute conversion to int? gives null when the attribute is
                    // absent, so a missing distance skips the command. A present but non-numeric
                    // value throws FormatException.
                    int? distance = (int?)xml.Attribute("distance");
                    if (distance.HasValue)
                    {
                        string key = prefix + "clip_move";
                        shortcuts.TriggerShortcut(key, new ShortcutEventArgs(key, distance.Value), false);
                    }
                }
                else if ("clip_play" == command)
                {
                    double? position = (double?)xml.Attribute("position");
                    double? speed = (double?)xml.Attribute("speed");
                    // Either attribute alone is enough, and only the ones present are set on the
                    // arguments. For example, speed="0.5" without a position sends only speed to
                    // the "position_play" shortcut.
                    if (position.HasValue || speed.HasValue)
                    {
                        string key = prefix + "position_play";
                        ShortcutEventArgs sea = new ShortcutEventArgs();
                        if (position.HasValue)
                        {
                            sea.SetValue("position", position.Value);
                        }
                        if (speed.HasValue)
                        {
                            sea.SetValue("speed", speed.Value);
                        }
                        shortcuts.TriggerShortcut(key, sea, false);
                    }
                }
                else if ("clip_scrub" == command)
                {
                    double? distance = (double?)xml.Attribute("distance");
                    if (distance.HasValue)
                    {
                        // Scrub is forwarded as this output's "jog" shortcut, with the distance as
                        // a double.
                        string key = prefix + "jog";
                        shortcuts.TriggerShortcut(key, new ShortcutEventArgs(key, distance.Value), false);
                    }
                }
                else
                {
                    // Needed for clip_store/clip_restore
                    
                    // The controller may not be available yet if any of these commands arrive before the pipeline
                    // is fully constructed.
                    App uiApp = System.Windows.Application.Current as App;
                    if (uiApp == null)
                    {
                        return;
                    }
                    MainController theController = uiApp.Controller;
                    if (theController == null)
                    {
                        return;
                    }
                    if ("clip_store" == command)
                    {
                        string id = xml.Attribute("index") != null ? xml.Attribute("index").Value : "";
                        // Posted to the dispatcher rather than run here, so m_QueryOutputMap is
                        // read and written on the UI thread; the id is captured now for the queued
                        // call.
                        uiApp.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => clip_store(theController, id)));
                    }
                    else if ("clip_restore" == command)
                    {
                        string id = xml.Attribute("index") != null ? xml.Attribute("index").Value : "";
                        uiApp.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => clip_restore(theController, id)));
                    }
                }
            }
            else if (xml.Name == "airsend_tally")
            {
                // Absent attributes convert to null and count as off.
                bool? tally_on_preview = (bool?) xml.Attribute("on_preview");
                bool? tally_on_program = (bool?) xml.Attribute("on_program");

                int tallyFlags = 0;
                if (tally_on_program != null && tally_on_program.Value)
                {
                    tallyFlags |= TallyProgramOn;
                }

                if (tally_on_preview != null && tally_on_preview.Value)
                {
                    tallyFlags |= TallyPreviewOn;
                }

                if (m_TallyFlags != tallyFlags)
                {
                    // Only act on a changed state
                    bool wasPlaying = (m_TallyFlags & TallyProgramOn) != 0;
                    // Auto play needs the setting on and program going from off to on. Previous
                    // flags 2 with new flags 1 or 3 qualify, while previous flags 1 or 3 do not.
                    bool autoPlay = SerializedSettings.Instance.AirPlayAutoPlay && (!wasPlaying && tally_on_program != null && tally_on_program.Value);
                    // Updated before dispatching, so a repeat of the same state that arrives
                    // before the UI applies it is still dropped.
                    m_TallyFlags = tallyFlags;
                    App uiApp = System.Windows.Application.Current as App;
                    if (uiApp != null)
                    {
                        uiApp.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                                     new Action(() =>
                                                                    {
                                                                        // Runs on the dispatcher thread, so the output model
                                                                        // and AutoPlayEvent subscribers are reached on the
                                                                        // UI thread.
                                                                        m_Output.TallyFlags = tallyFlags;
                                                                        // In a thread-safe manner:
                                                                        if ((autoPlay) && (AutoPlayEvent != null))
                                                                        {
                                                                            AutoPlayEvent(this, EventArgs.Empty);
                                                                        }
                                                                    }));
                    }
                }
            }
        }

        /// <summary>
        /// Only the network output at index m_Instance is touched. If the list has fewer entries,
        /// no destination is set and no tally events are hooked.
        /// </summary>
        public void SetNetOutFC3Destination(MainController parent)
        {
            List<Framework.UI.Video.Network.Output.Output> outputs = parent.Model.NetoutDirtyOutputs;
            for (int i = 0; i < outputs.Count; ++i)
            {
                if (i == m_Instance)
                {
                    outputs[i].Fc3Destination = m_XmlServerName;
                    outputs[i].Tally.IsOnPreviewChanged += OnTallyPreviewChanged;
                    outputs[i].Tally.IsOnProgramChanged += OnTallyProgramChanged;
                }
            }
        }

        /// <summary>
        /// Applies the same flag fold and change check as the airsend_tally branch of ReceiveXml,
        /// but reads from a network Tally object. Both paths share m_TallyFlags, so a state already
        /// applied by one is not reapplied by the other.
        /// </summary>
        private void UpdateTallyStates(Tally networkTally)
        {
            int tallyFlags = 0;
            if (networkTally.IsOnProgram)
            {
                tallyFlags |= TallyProgramOn;
            }

            if (networkTally.IsOnPreview)
            {
                tallyFlags |= TallyPreviewOn;
            }

            if (m_TallyFlags != tallyFlags)
            {
                // Only act on a changed state
                bool wasPlaying = (m_TallyFlags & TallyProgramOn) != 0;
                bool autoPlay = SerializedSettings.Instance.AirPlayAutoPlay && (!wasPlaying && networkTally.IsOnProgram);
                m_TallyFlags = tallyFlags;
                App uiApp = System.Windows.Application.Current as App;
                if (uiApp != null)
                {
                    uiApp.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new Action(() =>
                            {
                                m_Output.TallyFlags = tallyFlags;
                                // In a thread-safe manner:
                                if ((autoPlay) && (AutoPlayEvent != null))
                                {
                                    AutoPlayEvent(this, EventArgs.Empty);
                                }
                            }));
                }
            }
        }

        private void OnTallyProgramChanged(object sender, EventArgs e)
        {
            // Both tally handlers recompute from the whole Tally, so either event carries both
            // program and preview state. Senders that are not a Tally are ignored.
            Tally networkTally = sender as Tally;
            if (networkTally != null)
            {
                UpdateTallyStates(networkTally);
            }
        }

        private void OnTallyPreviewChanged(object sender, EventArgs e)
        {
            Tally networkTally = sender as Tally;
            if (networkTally != null)
            {
                UpdateTallyStates(networkTally);
            }
        }

        /// <summary>
        /// Queries the current output state from the AMP server and stores it under the given id.
        /// </summary>
        private void clip_store(MainController theController, string id)
        {
            AMPServer apeServer = theController.theAMPServer;
            if (apeServer == null)
            {
                return;
            }
            // A null or empty query result leaves any earlier entry for this id untouched, while a
            // non-empty one overwrites it.
            string restoreFormat = apeServer.QueryOutput(m_Instance);
            if (!String.IsNullOrEmpty(restoreFormat))
            {
                m_QueryOutputMap[id] = restoreFormat;
            }
        }

        /// <summary>
        /// Clears the output and restores the state stored under the given id through the AMP server.
        /// </summary>
        private void clip_restore(MainController theController, string id)
        {
            AMPServer apeServer = theController.theAMPServer;
            if (apeServer == null)
            {
                return;
            }
            // Unknown ids do nothing, so the output is cleared only when there is saved state to
            // put back, and the clear always precedes the restore.
            if (m_QueryOutputMap.ContainsKey(id))
            {
                apeServer.ClearOutput(m_Instance);
                apeServer.RestoreOutput(m_QueryOutputMap[id], m_Instance);
            }
        }

        private void SerializeOutputQueries(object sender, EventArgs e)
        {
            SessionHandler sh = SessionHandler.GetSessionHandler();

            // Entries are numbered from 0 in dictionary enumeration order. Instance 0 with two
            // entries writes "airsend0_query0" and "airsend0_query1", then a count of "2" under
            // "airsend0_queries".
            int count = 0;
            foreach (var pair in m_QueryOutputMap)
            {
                string namespaceId = String.Format("airsend{0}_query{1}", m_Instance, count++);
                sh.SetAttribute("key", pair.Key, namespaceId, false);
                sh.SetAttribute("value", pair.Value, namespaceId, false);
            }
            // The count is written last, and this is the only call here that passes true.
            sh.SetAttribute("count", m_QueryOutputMap.Count.ToString(), String.Format("airsend{0}_queries", m_Instance), true);
        }

        private void DeserializeOutputQueries()
        {
            // Loading is skipped once the map holds entries, so it never overwrites queries
            // already stored.
            if (m_QueryOutputMap.Count > 0)
            {
                return;
            }
            SessionHandler sh = SessionHandler.GetSessionHandler();

            int count = 0;
            string queryCount = sh.GetAttribute("count", String.Format("airsend{0}_queries", m_Instance));
            if (!String.IsNullOrEmpty(queryCount))
            {
                // A non-numeric count makes TryParse set count to 0, so nothing is loaded.
                Int32.TryParse(queryCount, out count);
            }

            for (int i = 0; i < count; ++i)
            {
                string namespaceId = String.Format("airsend{0}_query{1}", m_Instance, i);
                string key = sh.GetAttribute("key", namespaceId);
                string value = sh.GetAttribute("value", namespaceId);
                // Entries with a null key or an empty value are skipped, and a later duplicate key
                // overwrites an earlier one.
                if ((key != null) && (!String.IsNullOrEmpty(value)))
                {
                    m_QueryOutputMap[key] = value;
                }
            }
        }
    }
}
