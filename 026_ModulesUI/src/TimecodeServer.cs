/*
 * Collects DDR timecode updates and playlist XML from any thread and publishes them from one
 * background thread. Callers enqueue through UpdateTimecode(DdrTcUpdate) and UpdatePlaylistXml.
 * Roughly every 100 ms the worker thread drains both queues and sends the results to the clients
 * that registered through ProcessXml. It also pushes "ddr_timecode" and "ddr_playlist" pages to
 * the PageDictionary and writes per-DDR timer entries into the "TimeCode.configuration" state.
 * Each pass also builds a batch of scheduler triggers, covering time of day, production offsets
 * and fixed and randomised intervals, and sends the batch when macros automation is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Timers;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using FrameWork.Communication3.CLR;
using FrameWork.Communication4.CLR;
using Components.UI.DDR;
using ProcessAutoPlay;
using Components.UI.Shortcuts;
using Components.UI.Controls;
using Components.UI.Config;
using Components.UI.Switcher;
using Components.UI.Services;
using Framework.UI.Localization;
using FrameWork.Win32Utilities.CLR.x64;
using Framework.Publishing.PublishingInternal;
using FrameWork.Versions.CLR;
using Framework.UI;
using Components.UI.Styles;
using Components.UI.Services.Interfaces.Services;
using System.Windows.Interop;
using ProcessAutoPlay.Utilities;
using Components.UI.Ext;
using Components.UI.Macros;
using Framework.UI.Video;
using Processing.FileReader.Main;
using Framework.UI.Video.WebServer;
using Google.ProtocolBuffers;
using FrameWork.Data.WebServer.TimeCode;


namespace Modules.UI
{
    public class TimecodeServer : CommunicationsServerInterface, IDdrTimecodeServer , Components.UI.Services.Interfaces.Services.ITimecodeServer
    {
        /// <summary>
        /// Parses the incoming message and acts on its root element name: new_tc_client,
        /// remove_tc_client, new_playlist_client or remove_playlist_client. Any other name is
        /// ignored, and so is a message that has no "name" attribute.
        /// </summary>
        override public void ProcessXml(Xml p_msg)
        {
            XElement messageElement = XElement.Parse(p_msg.GetDataString());
            if (messageElement.Name == "new_tc_client")
            {
                bool bExist = false;
                if (messageElement.Attribute("name") != null)
                {
                    lock (m_DdrTcClients)
                    {
                        foreach (DdrTcClient client in m_DdrTcClients)
                        {
                            if (client.Name == messageElement.Attribute("name").Value)
                            {
                                bExist = true;
                                break;
                            }
                        }

                        // Client names stay unique: a repeated registration under an existing name
                        // leaves the list unchanged.
                        if (!bExist)
                        {
                            m_DdrTcClients.Add(new DdrTcClient(messageElement.Attribute("name").Value));
                        }
                    }
                }
            }

            if (messageElement.Name == "remove_tc_client")
            {
                if (messageElement.Attribute("name") != null)
                {
                    lock (m_DdrTcClients)
                    {
                        // Matches are copied with ToList before removal, because List.Remove
                        // cannot be called while the Where query is still enumerating the same
                        // list. Every entry with the name is removed.
                        List<DdrTcClient> lstRemove = m_DdrTcClients.Where(client => (messageElement.Attribute("name").Value == client.Name)).ToList();
                        foreach (DdrTcClient tcUpdate in lstRemove)
                        {
                            m_DdrTcClients.Remove(tcUpdate);
                        }
                    }
                }
            }

            if (messageElement.Name == "new_playlist_client")
            {
                bool bExist = false;
                if (messageElement.Attribute("name") != null)
                {
                    lock (m_DdrPlaylistClients)
                    {
                        foreach (DdrTcClient client in m_DdrPlaylistClients)
                        {
                            if (client.Name == messageElement.Attribute("name").Value)
                            {
                                bExist = true;
                                break;
                            }
                        }

                        if (!bExist)
                        {
                            m_DdrPlaylistClients.Add(new DdrTcClient(messageElement.Attribute("name").Value));
                        }
                    }

                    // Only a newly added playlist client triggers a resend, so a repeated
                    // registration does not flood the other clients. The call comes after the
                    // client lock is released, so the two locks are never held together here.
                    if (!bExist)
                    {
                        ResendPlaylistXml();
                    }
                }
            }

            if (messageElement.Name == "remove_playlist_client")
            {
                if (messageElement.Attribute("name") != null)
                {
                    lock (m_DdrPlaylistClients)
                    {
                        List<DdrTcClient> lstRemove = m_DdrPlaylistClients.Where(client => (messageElement.Attribute("name").Value == client.Name)).ToList();
                        foreach (DdrTcClient tcUpdate in lstRemove)
                        {
                            m_DdrPlaylistClients.Remove(tcUpdate);
                        }
                    }
                }
            }
        }     

        //time of day
        private TimeClient m_TimeClient = new TimeClient();
        public const int MAX_UPDATES_PER_SECOND = 10;
        /// <summary>
        /// Interval lengths in seconds, from 1 s up to 2 h. Each index has its own fixed and random
        /// trigger time in the two arrays below.
        /// </summary>
        public int[] INTERVALS = { 1, 5, 10, 30, 60, 5 * 60, 15 * 60, 30 * 60, 60 * 60, 2 * 60 * 60 };

        /// <summary>
        /// Absolute time-of-day at which each INTERVALS entry next fires; index i belongs to
        /// INTERVALS[i].
        /// </summary>
        private TimeSpan[] m_IntervalTriggerTimes;
        private TimeSpan[] m_RandomIntervalTriggerTimes;
        /// <summary>
        /// Spread for random intervals. At 0.4, a 10 s interval fires after a uniform 6 to 14 s.
        /// </summary>
        public double RAND_FACTOR = 0.4;

        Server fc3Server = null;
        private bool m_Exiting = false;
        /// <summary>
        /// Filled by callers on any thread under locktimecodeUpdatesList and drained by the worker
        /// thread.
        /// </summary>
        private Queue<DdrTcUpdate> timecodeUpdates = new Queue<DdrTcUpdate>();
        private Queue<XElement> playlistUpdates = new Queue<XElement>();
        /// <summary>
        /// Latest playlist XML per player, keyed by the name of the playlist's first child element;
        /// the "ddr_playlist" page is merged from these.
        /// </summary>
        private Dictionary<string, XElement> lastPlaylistUpdates = new Dictionary<string, XElement>();
        /// <summary>
        /// Latest timecode element per DDR name. It is written only on the worker thread, and every
        /// pass sends all stored entries, not just the new ones.
        /// </summary>
        private Dictionary<string, XElement> lastTimecodeUpdates = new Dictionary<string, XElement>();
        private object locktimecodeUpdatesList = new object();
        private object lockplaylistUpdatesList = new object();

        /// <summary>
        /// Clients are locked on the list objects themselves, both here and in SendToClients.
        /// </summary>
        private List<DdrTcClient> m_DdrTcClients = new List<DdrTcClient>();
        private List<DdrTcClient> m_DdrPlaylistClients = new List<DdrTcClient>();

        private XElement currentTimecodeMessage = null;
        private Random m_RandomGen = new Random();
        private PageDictionary _pageDict = null;

        /// <summary>
        /// Persisted timer entries, one per DDR and two-letter code, rewritten in UpdateTimecode
        /// for each accepted update.
        /// </summary>
        private StateData<configuration.Builder> _timeCodeConfiguration = new StateData<configuration.Builder>("TimeCode.configuration", configuration.CreateBuilder());

        /// <summary>
        /// Selects which client list SendToClients targets.
        /// </summary>
        enum MessageType
        {
            Playlist,
            TimeCode,
        }

        /// <summary>
        /// Sets every trigger time to the smallest possible TimeSpan as a "not yet scheduled"
        /// marker. It then registers for exit, creates the message server with this object as its
        /// handler, and starts the worker thread.
        /// </summary>
        public TimecodeServer(String input_response, PageDictionary pageDict)
        {
            _pageDict = pageDict;
            // initialize interval event variables
            m_IntervalTriggerTimes = new TimeSpan[INTERVALS.Count()];
            m_RandomIntervalTriggerTimes = new TimeSpan[INTERVALS.Count()];
            for (int i = 0; i < INTERVALS.Count(); i++)
            {
                m_IntervalTriggerTimes[i] = TimeSpan.FromTicks(Int64.MinValue);
                m_RandomIntervalTriggerTimes[i] = TimeSpan.FromTicks(Int64.MinValue);
            }

            // The exit event sets m_Exiting, which stops the worker loop after its current pass.
            SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;
            fc3Server = new Server(input_response, this, true);
            Thread timecodeThread = new Thread(TimecodeThreadProc);
            timecodeThread.Name = "UI.DdrTimecodeServer";
            timecodeThread.Priority = ThreadPriority.Normal;
            // As a background thread it does not keep the process alive at shutdown.
            timecodeThread.IsBackground = true;
            timecodeThread.Start();
        }

        /// <summary>
        /// Producer side; any thread may call this. The worker thread decides later whether the
        /// update is sent or superseded.
        /// </summary>
        public void UpdateTimecode(DdrTcUpdate update)
        {
            lock (locktimecodeUpdatesList)
            {
                timecodeUpdates.Enqueue(update);
            }
        }

        /// <summary>
        /// Queues the playlist for sending and republishes the merged page at once. A null argument
        /// is ignored.
        /// </summary>
        public void UpdatePlaylistXml(XElement newListXml)
        {
            lock (lockplaylistUpdatesList)
            {
                if (newListXml != null)
                {
                    playlistUpdates.Enqueue(newListXml);

                    // Playlists with no child elements are still queued for sending, but they are
                    // not stored and do not change the page.
                    if (newListXml.Elements().Count() > 0 && newListXml.Elements().First().Name != null)
                    {
                        lastPlaylistUpdates[newListXml.Elements().First().Name.ToString()] = newListXml;

                        // Merges the children of every stored playlist. For example, with entries
                        // keyed "ddr1" and "ddr2", the page holds both players' items under one
                        // <playlist>.
                        XElement finalxml = new XElement("playlist");
                        foreach (KeyValuePair<string, XElement> item in lastPlaylistUpdates)
                        {
                            finalxml.Add(item.Value.Elements());
                        }

                        _pageDict.UpdatePage("ddr_playlist", finalxml.ToString());
                    }
                    
                }
            }
        }

        /// <summary>
        /// Queues every stored playlist again, so that a newly registered client receives the
        /// current state of all players.
        /// </summary>
        public void ResendPlaylistXml()
        {
            lock (lockplaylistUpdatesList)
            {
                foreach (var item in lastPlaylistUpdates.Values)
                {
                    playlistUpdates.Enqueue(item);
                }

                // The stored set is refilled from the queue as the timecode thread sends these
                // again, so the merged page keeps every player's playlist.
                lastPlaylistUpdates.Clear();
            }
        }
        #region Thread-Mapped Code
        /// <summary>
        /// Exceptions from one pass are logged by PerformActionAndLogExceptions and the loop goes
        /// on, so a single failing pass does not end the thread.
        /// </summary>
        private void TimecodeThreadProc()
        {
            while (!m_Exiting)
            {
                ExceptionLogger.PerformActionAndLogExceptions(UpdateTimecode);
            }
        }

        /// <summary>
        /// One pass of the worker: send playlists, then coalesce and send timecodes, then build and
        /// send scheduler triggers, then sleep 100 ms.
        /// </summary>
        private void UpdateTimecode()
        {

            // Collects all scheduler triggers for this pass, so they go out as one message.
            XElement schedulerMessage = new XElement("trigger_batch");

            if (playlistUpdates.Count > 0)
            {
                lock (lockplaylistUpdatesList)
                {

                    while (playlistUpdates.Count > 0)
                    {
                        XElement playlistUpdate = playlistUpdates.Dequeue();
                        if (playlistUpdate.Elements().Count() > 0)
                        {
                            // Refills the stored set that ResendPlaylistXml emptied, keyed the
                            // same way as in UpdatePlaylistXml.
                            lastPlaylistUpdates[playlistUpdate.Elements().First().Name.ToString()] = playlistUpdate;
                        }
                        SendToClients(playlistUpdate.ToString(), MessageType.Playlist);
                    }
                }
            }

            if (timecodeUpdates.Count > 0)
            {
                // A fresh message each pass, later filled with the latest state of every known
                // DDR.
                currentTimecodeMessage = new XElement("timecode_update");

                while (timecodeUpdates.Count > 0)
                {
                    DdrTcUpdate item;
                    bool skipUpdate = false; //if an update is not mandatory and multiple updates exist only the last one should be taken into account

                    lock (locktimecodeUpdatesList)
                    {
                        item = timecodeUpdates.Dequeue();

                        // Mandatory updates are always kept. Example: for a queue [A, B, A] where
                        // the first A is not mandatory, that A is dropped because a later A is
                        // still queued.
                        if (!item.IsMandatory)
                        {
                            foreach (var queueItem in timecodeUpdates)
                            {
                                if (item.DdrName == queueItem.DdrName)
                                    skipUpdate = true;
                            }
                        }
                    }

                    if (!skipUpdate)
                    {
                        // Stuff for DDR plugin
                        XElement tcXml = new XElement(item.DdrName);
                        tcXml.SetAttributeValue("clip_seconds_elapsed", item.ClipSecondsElapsed);
                        tcXml.SetAttributeValue("clip_seconds_remaining", item.ClipSecondsRemaining);
                        tcXml.SetAttributeValue("clip_embedded_timecode", item.ClipEmbeddedTimecode);
                        tcXml.SetAttributeValue("clip_in", item.ClipIn);
                        tcXml.SetAttributeValue("clip_out", item.ClipOut);
                        tcXml.SetAttributeValue("file_duration", item.FileDurationInSeconds);
                        tcXml.SetAttributeValue("clip_framerate", item.ClipFrameRate);
                        tcXml.SetAttributeValue("playlist_seconds_elapsed", item.PlaylistSecondsElapsed);
                        tcXml.SetAttributeValue("playlist_seconds_remaining", item.PlaylistSecondsRemaining);
                        tcXml.SetAttributeValue("preset_index", item.PresetIndex);
                        tcXml.SetAttributeValue("clip_index", item.ClipIndex);
                        tcXml.SetAttributeValue("num_clips", item.NumClips);

                        // Save latest update for DDR on each client
                        lastTimecodeUpdates[item.DdrName] = tcXml;

                        // Four triggers per DDR, named by the DDR name plus a suffix, such as
                        // "ddr1_clip_elapsed", so scheduler rules can react to each player
                        // separately.
                        schedulerMessage.Add(
                            new XElement("scheduler_trigger",
                                new XAttribute("name", item.DdrName + "_clip_elapsed"),
                                new XAttribute("value", item.ClipSecondsElapsed)
                            )
                        );

                        schedulerMessage.Add(
                            new XElement("scheduler_trigger",
                                new XAttribute("name", item.DdrName + "_clip_remaining"),
                                new XAttribute("value", item.ClipSecondsRemaining)
                            )
                        );

                        schedulerMessage.Add(
                            new XElement("scheduler_trigger",
                                new XAttribute("name", item.DdrName + "_playlist_elapsed"),
                                new XAttribute("value", item.PlaylistSecondsElapsed)
                            )
                        );

                        schedulerMessage.Add(
                            new XElement("scheduler_trigger",
                                new XAttribute("name", item.DdrName + "_playlist_remaining"),
                                new XAttribute("value", item.PlaylistSecondsRemaining)
                            )
                        );

                        // Runs through NetUtilities.InvokeIfNecessary. The lambda captures this
                        // iteration's item, so each call works on its own update.
                        NetUtilities.InvokeIfNecessary(new Action(() =>
                        {
                            // The timer id is built from the upper-cased first and last characters
                            // of the DDR name, followed by a two-letter code from the dictionary.
                            // Example: "ddr1" with "CE" gives the characters D, 1, C, E.
                            char[] fourcc = new char[4];
                            fourcc[0] = item.DdrName.ToUpper().First();
                            fourcc[1] = item.DdrName.ToUpper().Last();

                            var dict = new Dictionary<String, double>
                            {
                                {"CE", item.ClipEmbeddedTimecode},
                                {"CI", item.ClipIn},
                                {"CO", item.ClipOut},
                                {"FD", item.FileDurationInSeconds},
                                {"PR", item.PlaylistSecondsRemaining}
                            };
                            
                            // The full set of edits is repeated until ChangedAndSync() returns
                            // true.
                            do
                            {
                                foreach (var key in dict.Keys)
                                {
                                    fourcc[2] = key[0];
                                    fourcc[3] = key[1];

                                    int fourCcInt = FourCcFromArray(fourcc);

                                    // Seconds are scaled by 1e10 and stored as an Int64. Example:
                                    // 2.5 s becomes 25,000,000,000.
                                    var timecode = dict[key] * 1e10;

                                    //remove old value
                                    var currentIndex = -1;
                                    // Only an entry with the same timer id and a frame rate of
                                    // zero or more counts as the old value to replace.
                                    var oldEntry = _timeCodeConfiguration.GetData().EntriesList
                                        .Where(entry => entry.TimerId == fourCcInt && entry.FrameRate >= 0)
                                        .FirstOrDefault();

                                    if (oldEntry != null)
                                    {
                                        currentIndex = _timeCodeConfiguration.GetData().EntriesList.IndexOf(oldEntry);
                                        _timeCodeConfiguration.GetData().EntriesList.Remove(oldEntry);
                                    }

                                    var newEntry = configuration.Types.entry.CreateBuilder();

                                    newEntry.TimerId = fourCcInt;
                                    newEntry.Timecode = System.Convert.ToInt64(timecode);
                                    newEntry.FrameRate = item.ClipFrameRate;

                                    // Reinserting at the old index keeps the list order stable. An
                                    // id that is new is appended at the end.
                                    if (currentIndex >= 0)
                                        _timeCodeConfiguration.GetData().EntriesList.Insert(currentIndex, newEntry.Build());
                                    else
                                        _timeCodeConfiguration.GetData().EntriesList.Add(newEntry.Build());
                                }
                            }
                            while (!_timeCodeConfiguration.ChangedAndSync());
                        }));
                    }
                }

                // Sends the stored state of every DDR, so a DDR without an update this pass still
                // appears with its last values.
                foreach (var item in lastTimecodeUpdates.Values)
                {
                    currentTimecodeMessage.Add(item);
                }

                SendToClients(currentTimecodeMessage.ToString(), MessageType.TimeCode);

                // Stuff for WebServer
                currentTimecodeMessage.Name = "timecode";
                _pageDict.UpdatePage("ddr_timecode", currentTimecodeMessage.ToString());
            }

            // Sent on every pass, whether or not any timecode arrived.
            schedulerMessage.Add(
                new XElement("scheduler_trigger",
                    new XAttribute("name", "time_of_day"),
                    new XAttribute("value", m_TimeClient.CurrentTS.TotalSeconds)
                )
            );

            // Production offsets are added only once the time client holds a value above
            // TimeSpan.MinValue.
            if (m_TimeClient.FromStartTS > TimeSpan.MinValue)
            {
                schedulerMessage.Add(
                    new XElement("scheduler_trigger",
                        new XAttribute("name", "time_from_production_start"),
                        new XAttribute("value", m_TimeClient.FromStartTS.TotalSeconds)
                    )
                );
            }

            if (m_TimeClient.FromEndTS > TimeSpan.MinValue)
            {
                schedulerMessage.Add(
                    new XElement("scheduler_trigger",
                        new XAttribute("name", "time_from_production_end"),
                        new XAttribute("value", m_TimeClient.FromEndTS.TotalSeconds)
                    )
                );
            }

            //compute trigger ci=1,5,10,30,60,5*60,15*60,30*60,60*60,2*60*60
            if (m_IntervalTriggerTimes.Count() > 0 && m_IntervalTriggerTimes[0] < TimeSpan.Zero &&
                m_TimeClient.CurrentTS > TimeSpan.Zero)
            {
                // This runs once, when the first slot still holds the marker set in the
                // constructor and the clock reads a positive time. Each interval is then scheduled
                // from now.
                for (int i = 0; i < INTERVALS.Count(); i++)
                {
                    m_IntervalTriggerTimes[i] = m_TimeClient.CurrentTS.Add(TimeSpan.FromSeconds(INTERVALS[i]));
                    m_RandomIntervalTriggerTimes[i] =
                            m_TimeClient.CurrentTS.Add(TimeSpan.FromSeconds(GetRandomInterval(INTERVALS[i])));
                }
            }


            // Fires when the trigger time has passed, or when it lies more than one interval
            // ahead, for example after the clock has jumped backwards. Example: for a 5 s interval
            // and a clock at 100 s, it fires once the clock passes 105 s.
            for (int i = 0; i < INTERVALS.Count(); i++)
            {
                //this ci update

                if (m_IntervalTriggerTimes[i] < m_TimeClient.CurrentTS ||
                    m_IntervalTriggerTimes[i] - m_TimeClient.CurrentTS > TimeSpan.FromSeconds(INTERVALS[i]))
                {
                    schedulerMessage.Add(
                        new XElement("scheduler_trigger",
                            new XAttribute("name", "interval"),
                            new XAttribute("value", INTERVALS[i])
                        )
                    );
                    // The next trigger is counted from the current time, not from the old trigger
                    // time, so a late pass does not produce catch-up bursts.
                    m_IntervalTriggerTimes[i] = m_TimeClient.CurrentTS.Add(TimeSpan.FromSeconds(INTERVALS[i]));
                }

                // The bound here is the largest random interval, interval × (1 + RAND_FACTOR), so
                // a valid random schedule is never reset early.
                if (m_RandomIntervalTriggerTimes[i] < m_TimeClient.CurrentTS ||
                    m_RandomIntervalTriggerTimes[i] - m_TimeClient.CurrentTS > TimeSpan.FromSeconds(INTERVALS[i] * (1 + RAND_FACTOR)))
                {
                    schedulerMessage.Add(
                        new XElement("scheduler_trigger",
                            new XAttribute("name", "random_interval"),
                            new XAttribute("value", INTERVALS[i])
                        )
                    );

                    m_RandomIntervalTriggerTimes[i] =
                        m_TimeClient.CurrentTS.Add(TimeSpan.FromSeconds(GetRandomInterval(INTERVALS[i])));
                }

            }

            // The trigger batch is built on every pass but sent only when this setting reads
            // exactly "true".
            if (FrameWork.Versions.CLR.Access.Setting("/features/macros_automation").Equals("true"))
            {
                SendTriggersToScheduler(schedulerMessage.ToString());
            }

            // Sets the pace at about ten passes per second.
            Thread.Sleep(100);
        }

        /// <summary>
        /// Packs up to four characters into an int with the first character in the top byte.
        /// Example: 'D','1','C','E' gives 0x44314345. Missing positions add zero.
        /// </summary>
        int FourCcFromArray(char[] fourcc)
        {
            var retval = 0;

            retval += (fourcc.Length > 0) ? (fourcc[0] << 24) : 0;
            retval += (fourcc.Length > 1) ? (fourcc[1] << 16) : 0;
            retval += (fourcc.Length > 2) ? (fourcc[2] << 8) : 0;
            retval += (fourcc.Length > 3) ? (fourcc[3]) : 0;

            return retval;
        }

        /// <summary>
        /// Sends the batch to the "UI|Scheduler:server" endpoint and releases the message when
        /// done.
        /// </summary>
        private void SendTriggersToScheduler(string schedulerXml)
        {
            using (var schedMsg = new Xml(schedulerXml.ToString()))
            {
                schedMsg.Send("UI|Scheduler:server");
            }
        }

        /// <summary>
        /// Sends one message to each client of the chosen list. A failed send raises that client's
        /// NumFailures and a successful send resets it to zero.
        /// </summary>
        private void SendToClients(string cmd, MessageType messageType)
        {
            Xml xmlMsg = new Xml(cmd);
            using (xmlMsg)
            {
                String dataString = xmlMsg.GetDataString();
                List<DdrTcClient> lstCloseClients = new List<DdrTcClient>();

                List<DdrTcClient> clientList = messageType == MessageType.Playlist ? m_DdrPlaylistClients : m_DdrTcClients;
                List<DdrTcClient> activeClients;
                lock (clientList)
                {
                    // Sending works on a snapshot copy, so the lock is not held during the network
                    // sends. Clients that register meanwhile get the next message.
                    activeClients = clientList.ToList();
                }

                foreach (DdrTcClient ddrClient in activeClients)
                {
                    if (!xmlMsg.Send(ddrClient.Name))
                    {
                        ddrClient.NumFailures++;
                    }
                    else
                    {
                        ddrClient.NumFailures = 0;
                    }

                    // Two failures in a row remove the client, and a single success in between
                    // resets the count.
                    if (ddrClient.NumFailures > 1)
                    {
                        lstCloseClients.Add(ddrClient);
                    }
                }

                // Removal takes the same list lock that ProcessXml uses.
                foreach (DdrTcClient ddrClient in lstCloseClients)
                {
                    var clients = messageType == MessageType.Playlist ? m_DdrPlaylistClients : m_DdrTcClients;

                    lock (clients)
                    {
                        clients.Remove(ddrClient);
                    }
                }
            }
        }

        /// <summary>
        /// Only sets the flag. The worker thread finishes its current pass and then leaves its
        /// loop.
        /// </summary>
        private void OnTCHDExit(object sender, EventArgs e)
        {
            m_Exiting = true;
        }

        /// <summary>
        /// Returns a uniform value in [interval × (1 − RAND_FACTOR), interval × (1 + RAND_FACTOR)).
        /// Example: 60 gives 36 to 84 seconds.
        /// </summary>
        private double GetRandomInterval(double originalInterval)
        {
            return m_RandomGen.NextDouble() * (originalInterval * (1 + RAND_FACTOR) - originalInterval * (1 - RAND_FACTOR)) + (originalInterval * (1 - RAND_FACTOR));
        }

        #endregion Thread-Mapped Code
    }
}
