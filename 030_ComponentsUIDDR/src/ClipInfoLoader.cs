/*
 * Fills in clip media info (duration, frame rate, start time, content type, audio presence) in the
 * background. Single clips queue in a spool that a 100 ms timer drains. Batches either get stills
 * and titles filled locally or go straight to a free Client. Each Client sends a load_clips_list
 * command and receives a clips_loaded_list reply. In playback product mode it instead builds that
 * reply itself by loading each path into DDRModel._info_player. The reply is matched back to the
 * clips in request order and applied through AddClip. A Client counts as Busy from SendList until
 * ProcessXml's finally block resets it. DoesFileExist answers existence checks through a callback,
 * probing UNC paths on short-lived threads that a watchdog timer can abort.
 */
namespace Components.UI.DDR
{
    using FrameWork.Communication3.CLR;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using Components.UI.Config;
    using Components.UI.Controls;
    using Components.UI.DDR.Models;
    using Components.UI.Services;
    using Framework.UI;
    using Framework.UI.Config;
    using Framework.UI.Localization;
    using FrameWork.Versions.CLR;
    using FrameWork.Versions.Base.CLR;

    class ClipInfoLoader
    {
        /// <summary>
        /// Polling timer for the spool; Thread stops it during a pass and restarts it at 100 ms in
        /// its finally block, so passes never overlap.
        /// </summary>
        private Timer _timer;
        #region Client

        /// <summary>
        /// One request/response channel; a pool of these lets several batches be in flight at once,
        /// each identified by its own response name.
        /// </summary>
        class Client : CommunicationsServerInterface
        {
            public Client()
            {
                _id = Guid.NewGuid();
                // The Guid makes each Client's response name unique, so the responder's reply
                // reaches only the Server registered by this Client, which passes it to
                // ProcessXml.
                _responseTarget = string.Format("playback|import:response:{0}", _id);
                m_server = new global::FrameWork.Communication3.CLR.Server( _responseTarget, this);
            }

            global::FrameWork.Communication3.CLR.Server m_server;
            private Guid _id;
            private Action _finished;
            private string _responseTarget;
            /// <summary>
            /// Clips in the order reply entries are matched; when _grouped is true each inner array
            /// shares one path and consumes a single reply entry, otherwise there is one array
            /// holding every clip.
            /// </summary>
            private KeyValuePair<ClipModel, string>[][] _groupedList;
            private bool _grouped;

            public event EventHandler Done;
            /// <summary>
            /// Set in SendList and cleared only in ProcessXml's finally block; CreateClient hands
            /// work only to a Client whose Busy is false.
            /// </summary>
            public bool Busy { get; set; }

            /// <summary>
            /// Sends distinct paths when duplicates are common enough, otherwise one path per clip.
            /// Example: 10 clips with 4 distinct paths gives 4 &lt; 6, so 4 paths are sent. 10
            /// clips with 8 distinct paths gives 8 &gt;= 6, so all 10 paths are sent in clip order
            /// as one group.
            /// </summary>
            public void SendList(KeyValuePair<ClipModel, string>[] clips, Action finished)
            {
                // Returns before Busy is set and without calling finished; CreateClient checks the
                // same condition before choosing a Client.
                if (_isHlcPlayback && (DDRModel._info_player == null)) return;

                Busy = true;
                _grouped = false;
                _finished = finished;

                // GroupBy yields groups in order of each key's first appearance, and groups is
                // enumerated again at the paths line, so path order matches the _groupedList order
                // used to match replies.
                var groups = clips.GroupBy(y => y.Value);
                _groupedList = groups.Select(x => x.ToArray()).ToArray();
                if (_groupedList.Length < (clips.Length * .6))
                    _grouped = true;
                else
                    _groupedList = new KeyValuePair<ClipModel, string>[][] { clips };
                var paths = _grouped ? groups.Select(x => x.Key) : clips.Select(x => x.Value);

                // In playback mode no command is sent. Each path is loaded into the info player,
                // and its state is turned into the same clips_loaded_list XML a remote reply would
                // carry. That XML goes to ProcessXml on the task's thread.
                if (_isHlcPlayback)
                {
                    XElement xml = new XElement("clips_loaded_list");
                    // This state object is captured once and polled for every path after the
                    // player's FileName is assigned.
                    var state = DDRModel._info_player.State;
                    Task.Run(() =>
                    {
                        using (AutoResetEvent stateChanged = new AutoResetEvent(false))
                        {
                            foreach (var path in paths)
                            {
                                // When the player already holds this path, its current state is
                                // written without reloading.
                                if (DDRModel._info_player.State.FileName != path)
                                {
                                    // Registering the event before assigning FileName means a
                                    // state change raised by the assignment itself is not missed.
                                    stateChanged.Reset();
                                    state.AddWaitEvent(stateChanged);
                                    DDRModel._info_player.FileName = path;
                                    int counter = 0;
                                    // Waits in 50 ms slices until the state shows this path with a
                                    // known media type. Counter passes 1 to 101 run at most, about
                                    // 5 s when nothing signals. After passes 20, 30, ... 100 the
                                    // file name is cleared and set again, 9 reloads in all. The
                                    // loop also ends once the application exits.
                                    do
                                    {
                                        var result = stateChanged.WaitOne(50);
                                        if (state.FileName == path && state.MediaType != FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type.Types.e_media_type.media_type_unknown)
                                        {
                                            break;
                                        }
                                        // After a signal that did not bring the expected state,
                                        // the event is reset and registered again so the next
                                        // change is caught.
                                        if (result) { stateChanged.Reset(); state.AddWaitEvent(stateChanged); }
                                        if ((counter++ > 9) && (counter % 10 == 0))
                                        {
                                            DDRModel._info_player.FileName = String.Empty;
                                            DDRModel._info_player.FileName = path;
                                        }
                                    } while ((counter <= 100) && !NetUtilities.ApplicationExited);
                                }
                                // Written even after a timeout, using whatever the state holds; if
                                // its FileName differs from the requested path, ProcessXml marks
                                // the clip invalid. The media_type_ prefix is stripped so the type
                                // can match ProcessXml's switch. Frame rate is N/D, e.g.
                                // 30000/1001 ≈ 29.97.
                                xml.Add(new XElement("clip",
                                    new XAttribute("path", state.FileName),
                                    new XAttribute("duration", ((double)state.Duration) / 1e7),
                                    new XAttribute("start_tc", 0),
                                    new XAttribute("type", Components.UI.Controls.ControlsHelper.RemoveStrFromBeginning(state.MediaType.ToString(), "media_type_")),
                                    new XAttribute("frame_rate", (float)state.FrameRate.N / (float)state.FrameRate.D)));
                            }
                        }
                        ProcessXml(xml);
                    });
                }
                else
                    SendList(paths);
            }

            /// <summary>
            /// response_name routes the reply back to this Client's Server; a null path is sent as
            /// an empty string, which will not match the clip's stored path.
            /// </summary>
            private void SendList(IEnumerable<string> paths)
            {
                var doc = new XElement("load_clips_list",
                                new XAttribute("response_name", _responseTarget),
                                new XAttribute("duration_stills", 5),
                                new XAttribute("boost_audio_level", false),
                                from path in paths
                                select new XElement("clip",
                                        new XAttribute("path", path ?? String.Empty)));

                Send(doc.ToString());
            }

            private void Send(string xml)
            {
                Xml xmlData = new Xml(xml);
                xmlData.Send("playback|import:command");
            }

            /// <summary>
            /// Unparseable reply data becomes an empty clips_loaded_list, so no clip is updated but
            /// the finally block still clears Busy and runs the callbacks.
            /// </summary>
            public override void ProcessXml(Xml p_msg)
            {
                XElement xml;
                try { xml = XElement.Parse(p_msg.GetDataString()); }
                catch (System.Xml.XmlException) { xml = new XElement("clips_loaded_list"); }
                ProcessXml(xml);
            }

            /// <summary>
            /// Walks the groups in request order and takes reply entries by index; any early return
            /// still reaches the finally block, which resets the Client and signals completion.
            /// </summary>
            public void ProcessXml(XElement xml)
            {
                try
                {
                    // Sets the thread's culture to en-US before values are read; the setting stays
                    // on this thread after the method returns.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
                    if (xml.Name != "clips_loaded_list")
                        return;
                    var xmlClips = xml.Elements("clip").ToArray();
                    int xmlClipIndex = 0;
                    foreach (var group in _groupedList)
                    {
                        foreach (var pair in group)
                        {
                            var clip = pair.Key;
                            // When the reply has fewer entries than expected, the remaining clips
                            // are left as they were.
                            if (xmlClipIndex >= xmlClips.Length)
                                return;
                            var xmlClip = xmlClips[xmlClipIndex];
                            // Without grouping each clip consumes its own entry; with grouping the
                            // index advances once per group after the inner loop. Example: groups
                            // [[a,b],[c]] give entry 0 to a and b, and entry 1 to c.
                            if (!_grouped)
                                xmlClipIndex++;

                            // An entry is rejected if it carries an error, lacks a path, or names
                            // a path other than the one requested. The clip is still marked
                            // InfoLoaded so it stops waiting. Outside preset loading the change
                            // goes through NetUtilities.InvokeIfNecessary.
                            if ((xmlClip.Attribute("error") != null) || (xmlClip.Attribute("path") == null) || ((string)xmlClip.Attribute("path") != pair.Value))
                            {
                                if (clip.Preset.Loading)
                                {
                                    clip.IsValid = false;
                                    clip.InfoLoaded = true;
                                }
                                else
                                {
                                    NetUtilities.InvokeIfNecessary(() =>
                                {
                                    clip.IsValid = false;
                                    clip.InfoLoaded = true;
                                });
                                }
                            }
                            else
                            {
                                double duration = 0.0;
                                if (xmlClip.Attribute("duration") != null)
                                {
                                    duration = FixedConvert.ToDouble(xmlClip.Attribute("duration").Value);
                                }
                                double startTime = 0.0;
                                if (xmlClip.Attribute("start_tc") != null)
                                {
                                    startTime = FixedConvert.ToDouble(xmlClip.Attribute("start_tc").Value);
                                }
                                bool hasAudio = false;
                                if (xmlClip.Attribute("has_audio") != null)
                                {
                                    hasAudio = (bool)xmlClip.Attribute("has_audio");
                                }
                                // Missing type leaves None; "audio", "still" and "title" map to
                                // Audio, Means and Title, and any other value maps to Talent.
                                DirectoryProperties.ShortcutType cat = DirectoryProperties.ShortcutType.None;
                                if (xmlClip.Attribute("type") != null)
                                {
                                    switch ((string)xmlClip.Attribute("type"))
                                    {
                                        case "audio":
                                            cat = DirectoryProperties.ShortcutType.Audio;
                                            break;
                                        case "still":
                                            cat = DirectoryProperties.ShortcutType.Means;
                                            break;
                                        case "title":
                                            cat = DirectoryProperties.ShortcutType.Title;
                                            break;
                                        default:
                                            cat = DirectoryProperties.ShortcutType.Talent;
                                            break;
                                    }
                                }
                                // Stills (Means) keep the switcher frame rate even when the reply
                                // reports one.
                                double framerate = SwitcherProperties.Framerate;
                                if ((cat != DirectoryProperties.ShortcutType.Means) && (xmlClip.Attribute("frame_rate") != null))
                                {
                                    framerate = FixedConvert.ToDouble(xmlClip.Attribute("frame_rate").Value);
                                }
                                AddClip(clip, duration, framerate, startTime, cat, hasAudio);
                            }
                        }
                        if (_grouped)
                            xmlClipIndex++;
                    }
                }
                finally
                {
                    // Per-request state and Busy are cleared before finished and Done run, so
                    // those callbacks can hand this Client new work at once.
                    _groupedList = null;
                    _grouped = false;
                    Busy = false;
                    if (_finished != null)
                        _finished();
                    if (Done != null)
                        Done(this, null);
                }
            }
        }
        #endregion Client

        /// <summary>
        /// Created once in the static constructor after MAX_RESPONSE_TARGETS is final.
        /// </summary>
        public static ClipInfoLoader Instance { get; private set; }
        /// <summary>
        /// Compared in AddClip against file size in bits divided by duration.
        /// </summary>
        public const int MAX_FILE_BITRATE = 335544320;
       /// <summary>
       /// Size of the Client pool; the static constructor lowers it to 1 in playback mode, so only
       /// one info-player probe can run at a time.
       /// </summary>
       static int MAX_RESPONSE_TARGETS = 4;
        private Client[] _clients;
        static readonly bool _isHlcPlayback = Access.ProductType() == ProductType.Playback;
        /// <summary>
        /// Clips queued by Add(ClipModel) with the path captured at enqueue time; always accessed
        /// under its own lock.
        /// </summary>
        List<KeyValuePair<ClipModel, string>> _inSpool = new List<KeyValuePair<ClipModel, string>>();

        /// <summary>
        /// UNC paths found missing; a listed path is answered false without a new probe. The list
        /// keeps at most 100 entries, dropping the oldest.
        /// </summary>
        static List<string> _notAvialablePaths = new List<string>();
        /// <summary>
        /// Running UNC probe threads with their start times; each probe removes its own entry
        /// before calling back.
        /// </summary>
        private static List<KeyValuePair<Thread, DateTime>> _pathCheckTasks = new List<KeyValuePair<Thread, DateTime>>();
        private static Timer _pathCheckTimer;

        static ClipInfoLoader()
        {

                // Watchdog created disabled; DoesFileExist arms it once for 30 ms. On firing it
                // disarms itself and aborts probes older than 100 ms, and an aborted probe never
                // calls its callback. It fires once per arming, so a younger probe is revisited
                // only if a later call arms it again.
                _pathCheckTimer = new Timer(c =>
                {
                    _pathCheckTimer.Change(-1, -1);
                    lock (_pathCheckTasks)
                        foreach(var p in _pathCheckTasks.ToArray())
                            if ((DateTime.Now - p.Value).TotalMilliseconds > 100.0)
                            {
                                p.Key.Abort();
                                _pathCheckTasks.Remove(p);
                            }
                }, null, -1, -1);

            if (_isHlcPlayback)
            {
                MAX_RESPONSE_TARGETS = 1;
            }
            Instance = new ClipInfoLoader();
        }

        /// <summary>
        /// Builds the Client pool first, then starts the spool timer at a 100 ms period.
        /// </summary>
        private ClipInfoLoader() 
        {
            _clients = new Client[MAX_RESPONSE_TARGETS];
            for (int i = 0; i < _clients.Length; i++)
            {
                _clients[i] = new Client();
            }
            _timer = new Timer(Thread, null, 100, 100);
        }

        /// <summary>
        /// Snapshots and empties the spool under its lock, then sends the whole snapshot as one
        /// request. It retries every 100 ms until a Client is free, blocking this timer callback
        /// meanwhile; an empty snapshot does nothing.
        /// </summary>
        private void Thread(object state)
        {
            _timer.Change(-1, -1);
            try
            {
                KeyValuePair<ClipModel, string>[] l = null;
                lock (_inSpool)
                {
                    l = _inSpool.ToArray();
                    _inSpool.Clear();
                }
                while (l.Length >= 1)
                {
                    if (CreateClient(l, null))
                        break;
                    System.Threading.Thread.Sleep(100);
                }
            }
            finally { _timer.Change(100, 100); }
        }

        /// <summary>
        /// Marks a transition clip as loaded before reading its XML, so a missing or unreadable
        /// file still ends loaded. The built-in "fade" has no file to read. Relative audio paths
        /// resolve against the transition file's directory, e.g. "a.wav" beside a file in C:\t
        /// becomes C:\t\a.wav. Audio and duration are read in separate try blocks, so a failure in
        /// one does not skip the other.
        /// </summary>
        private void SetupTransition(ClipModel trans)
        {
            if ((trans == null) || !trans.FileExists)
                return;
            trans.Type = DirectoryProperties.ShortcutType.Transition;
            trans.IsValid = false;
            trans.InfoLoaded = true;
            if (string.IsNullOrEmpty(trans.Path))
                return;
            try
            {
                if (trans.Path == "fade")
                    return;
                var xml = XElement.Load(trans.Path);
                try
                {
                    var audioInfo = xml.XPathSelectElement("./info/audio");
                    if ( audioInfo != null)
                    {
                        trans.TransitionAudioPath = (audioInfo.Attribute("file_name") != null) ? (string)audioInfo.Attribute("file_name") : "";
                        trans.TransitionRevAudioPath = (audioInfo.Attribute("file_name_rev") != null) ? (string)audioInfo.Attribute("file_name_rev") : "";
                        if (!string.IsNullOrEmpty(trans.TransitionAudioPath) && !Path.IsPathRooted(trans.TransitionAudioPath))
                            trans.TransitionAudioPath = Path.Combine(Path.GetDirectoryName(trans.Path), trans.TransitionAudioPath);
                        if (!string.IsNullOrEmpty(trans.TransitionRevAudioPath) && !Path.IsPathRooted(trans.TransitionRevAudioPath))
                            trans.TransitionRevAudioPath = Path.Combine(Path.GetDirectoryName(trans.Path), trans.TransitionRevAudioPath);
                        trans.HasAudio = !string.IsNullOrEmpty(trans.TransitionAudioPath);
                    }
                    else
                    {
                        trans.TransitionAudioPath = "";
                        trans.TransitionRevAudioPath = "";
                        trans.HasAudio = false;
                    }
                }
                catch { }
                try
                {
                    var durationInfo = xml.XPathSelectElement("./info/duration");
                    if ((durationInfo != null) && (durationInfo.Attribute("seconds") != null))
                    {
                        trans.TransitionDuration = FixedConvert.ToDouble(durationInfo.Attribute("seconds").Value);
                    }
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Transitions are set up at once; other existing clips are only queued, and the timer pass
        /// sends them later.
        /// </summary>
        public void Add(ClipModel clip)
        {
            if ((clip == null) || !clip.FileExists)
                return;

            if (ClipModel.IsFileTransition(clip.Path))
            {
                SetupTransition(clip);
                return;
            }
            AddToSpool(new[] { clip });
        }

        private void AddToSpool(IEnumerable<ClipModel> clips)
        {
            // This filter is deferred, so FileExists is evaluated inside the lock when AddRange
            // enumerates it.
            clips = clips.Where(x => x.FileExists);
            lock (_inSpool)
                _inSpool.AddRange(clips.Select(clip => new KeyValuePair<ClipModel, string>(clip, clip.Path)));
        }

        /// <summary>
        /// Stills (.jpg, .png, .gif) and titles (.cgxml, .cgxml2) are filled locally with a 5 s
        /// default duration and no audio. Clips still not InfoLoaded are sent at once. Returns
        /// false when no Client can take them; nothing is queued and finished is not called. When
        /// nothing needs querying, finished runs synchronously and true is returned.
        /// </summary>
        public bool Add(IEnumerable<ClipModel> clips, Action finished)
        {
            Action<ClipModel, DirectoryProperties.ShortcutType, double> addFunc = delegate(ClipModel clip, DirectoryProperties.ShortcutType type, double duration)
                {
                    clip.IsTitle = (type & DirectoryProperties.ShortcutType.Title) == DirectoryProperties.ShortcutType.Title;

                    // An existing duration is kept; only a zero duration on a non-recording clip
                    // is replaced.
                    if ((clip.Duration == 0) && !clip.IsRecording)
                        clip.Duration = duration;

                    clip.Framerate = SwitcherProperties.Framerate;
                    clip.Type = type;
                    clip.HasAudio = false;
                    // Valid only when every bit of the type is among the preset DDR's
                    // ContentTypes.
                    clip.IsValid = (clip.Preset.DDR.ContentTypes & type) == type;
                    clip.InfoLoaded = true;
                    clip.JustAdded = false;
                };

            foreach (var clip in clips)
            {
                if (ClipModel.IsFileTransition(clip.Path))
                {
                    SetupTransition(clip);
                    continue;
                }
                var ext = clip.Path.GetFileExtension().ToLower();
                if (ext == ".jpg" || ext == ".png" || ext == ".gif")
                    addFunc(clip, DirectoryProperties.ShortcutType.Means, /* default duration */5.0);
                else if (ext == ".cgxml" || ext == ".cgxml2")
                    addFunc(clip, DirectoryProperties.ShortcutType.Title, /* default duration */5.0);
            }

            // Enumerates clips a second time; clips marked loaded by the loop above, or loaded
            // earlier, are left out.
            var list = clips.Where(x => !ClipModel.IsFileTransition(x.Path) && !x.InfoLoaded).Select(clip => new KeyValuePair<ClipModel, string>(clip, clip.Path)).ToArray();
            if (list.Length < 1)
            {
                if (finished != null) finished();
                return true;
            }
            return CreateClient(list, finished);
        }

        private bool CreateClient(KeyValuePair<ClipModel, string>[] clips,Action finished)
        {
            // The lock keeps two callers from choosing the same idle Client; Busy is set inside
            // SendList while the lock is still held.
            lock (_clients)
                if (_clients.All(client => client.Busy) || (_isHlcPlayback && (DDRModel._info_player == null)))
                    return false;
                else
                {
                    _clients.First(x => !x.Busy).SendList(clips, finished);
                    return true;
                }
        }

        /// <summary>
        /// Applies media info to a clip, directly while its preset is loading and otherwise through
        /// NetUtilities.InvokeIfNecessary. That second path also honours SelectOnAdd and PlayOnAdd
        /// once each, clearing the flag first. A bitrate warning check on local files follows.
        /// </summary>
        public static void AddClip(ClipModel clip, double duration, double framerate, double startTime, DirectoryProperties.ShortcutType cat, bool hasAudio)
        {
            if ((clip == null) || !clip.FileExists)
                return;

            Action setFields = delegate()
                {
                    clip.IsTitle = (cat & DirectoryProperties.ShortcutType.Title) == DirectoryProperties.ShortcutType.Title;

                    if ((clip.Duration == 0) && !clip.IsRecording)
                        clip.Duration = duration;

                    clip.Framerate = framerate;
                    clip.StartTime = startTime;
                    clip.Type = cat;
                    clip.HasAudio = hasAudio;
                    clip.IsValid = (clip.Preset.DDR.ContentTypes & cat) == cat;
                    clip.InfoLoaded = true;
                    clip.JustAdded = false;
                };

            if (clip.Preset.Loading)
            {
                setFields();
            }
            else
            {
                NetUtilities.InvokeIfNecessary(() =>
                {
                    setFields();
                    if (clip.SelectOnAdd)
                    {
                        clip.SelectOnAdd = false;
                        // If the clip is already selected, OnSelectClip is called directly instead
                        // of assigning the same value again.
                        if (clip.Preset.SelectedClip == clip)
                            clip.Preset.OnSelectClip(clip, null);
                        else
                            clip.Preset.SelectedClip = clip;
                    }
                    if (clip.PlayOnAdd)
                    {
                        clip.PlayOnAdd = false;
                        clip.Preset.DDR.Play(clip, false, false);
                    }
                });
            }

            // For local, non-recording files, bitrate is the file length in bits divided by
            // duration. Example: 500,000,000 bytes over 10 s gives 400,000,000 b/s, which is above
            // the limit and adds a notification. Any exception during the check is swallowed.
            NetUtilities.InvokeIfNecessary(() =>
                {
                    if (!IoPathUtilities.PathIsUNC(clip.Path) && !clip.IsRecording)
                    {
                        try
                        {
                            var clipInfo = new FileInfo(clip.Path);
                            var fileBitrate = (long)(clipInfo.Length*8/duration);
                            if (clipInfo != null && fileBitrate > MAX_FILE_BITRATE)
                            {
                                NetUtilities.InvokeIfNecessary(() =>
                                    {
                                        NotificationSystem.Instance.AddMessage(clip.Alias + " has extremely high bitrate.  DDR performance may be affected.");
                                    });
                            }                                               
                        }
                        catch
                        {
                        }
                    }
                });
        }

        /// <summary>
        /// Reports existence through action rather than a return value. Empty paths give false and
        /// "fade" (any case) gives true, both synchronously. Local paths use File.Exists
        /// synchronously. UNC paths already known missing give false; otherwise a new thread probes
        /// the path and calls action on that thread. A probe the watchdog aborts never calls
        /// action.
        /// </summary>
        public static void DoesFileExist(string path, Action<bool> action)
        {
            if (action == null)
                return;
            if (string.IsNullOrEmpty(path))
            {
                action(false);
                return;
            }
            if (string.Compare(path, "fade", true) == 0)
            {
                action(true);
                return;
            }

            if (!IoPathUtilities.PathIsUNC(path))
            {
                action(File.Exists(path));
                return;
            }


            bool result = true;
            lock (_notAvialablePaths)
                result = !_notAvialablePaths.Contains(path);

            if (result == true)
            {
                Thread thread = new Thread(state =>
                    {
                        bool found = new FileInfo(path).Exists;
                        if (!found)
                            lock (_notAvialablePaths)
                            {
                                if (!_notAvialablePaths.Contains(path))
                                    _notAvialablePaths.Add(path);
                                // When a 101st entry is added, the oldest one is removed.
                                if (_notAvialablePaths.Count > 100)
                                    _notAvialablePaths.RemoveAt(0);
                            }
                        lock(_pathCheckTasks)
                            _pathCheckTasks.Remove((KeyValuePair<Thread, DateTime>)state);
                        action(found);
                    });
                var _wait = new KeyValuePair<Thread, DateTime>(thread, DateTime.Now);
                lock (_pathCheckTasks)
                    _pathCheckTasks.Add(_wait);
                thread.Start(_wait);
                // Arms the watchdog for a single check 30 ms from now.
                _pathCheckTimer.Change(30, -1);
            }
            else
                action(false);
        }
    }
}
