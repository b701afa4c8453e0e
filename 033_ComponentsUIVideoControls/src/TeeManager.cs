/*
 * Keeps a local model of a tee's input-to-output mappings and formats, and sends it as XML to a
 * command point over the communication library. SetMappings fills the static element arrays from
 * an inputs/outputs description. Mappings, formats and captures use those arrays to turn a source
 * type and index into an element position. Setters only mark the model dirty, and SendXml pushes
 * it when it is dirty or forced. A nested response server handles "refresh" and capture replies,
 * and a second snapshot path queues switcher thumbnails that one background task completes by
 * polling named wait events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using Components.UI.VideoControls.Entities;
using FrameWork.Communication3.CLR;
using Framework.UI.Video;
using Framework.UI.Video.Switcher.Thumbnail;
using TeeElementType = Components.UI.VideoControls.Entities.TeeElementType;
using TeeSource = Components.UI.VideoControls.Entities.TeeSource;
using TeeSourceType = Components.UI.VideoControls.Entities.TeeSourceType;

namespace Components.UI.VideoControls
{
    public class TeeManager
    {
        /// <summary>
        /// Receives messages on the response point. A "refresh" message forces a full resend of the
        /// tee state. A "capture" message completes the snapshot request registered under its
        /// action_name.
        /// </summary>
        public class TeeManagerResponseServer : CommunicationsServerInterface
        {
            private Server m_server;
            private TeeManager m_Parent;

            public TeeManagerResponseServer(TeeManager par, string frameCommPoint)
            {
                m_Parent = par;
                m_server = new Server(frameCommPoint, this, true);
            }
            public override void ProcessXml(Xml p_msg)
            {
                // Only the root element's name is checked. A message with any other name is
                // ignored.
                XElement xmlMessage = XElement.Parse(p_msg.GetDataString());
                if (xmlMessage.Name == "refresh")
                {
                    m_Parent.SendXml(true);
                }
                else if (xmlMessage.Name == "capture")
                {
                    string actionName = "";
                    // The lock is held while the callback runs. So TakeSnapshots on another thread
                    // waits before registering new callbacks until the callback returns.
                    lock (m_Parent._listOfGrabCallbacks)
                    {
                        try
                        {
                            // The assignment inside the condition captures the action name, which
                            // the finally block needs. A reply whose action_name is missing or not
                            // registered does nothing.
                            if (xmlMessage.Attribute("action_name") != null && m_Parent._listOfGrabCallbacks.ContainsKey((actionName = (string)xmlMessage.Attribute("action_name"))))
                            {
                                try
                                {
                                    var cb_data = m_Parent._listOfGrabCallbacks[actionName];
                                    // A missing filename, warning or error attribute reaches the
                                    // callback as an empty string. The last argument is the data
                                    // object stored with the callback at registration.
                                    cb_data.Key(xmlMessage.Attribute("filename") != null ? (string)xmlMessage.Attribute("filename") : "", xmlMessage.Attribute("warning") != null ? (string)xmlMessage.Attribute("warning") : "", xmlMessage.Attribute("error") != null ? (string)xmlMessage.Attribute("error") : "", cb_data.Value);
                                }
                                catch { }
                                finally { m_Parent._listOfGrabCallbacks.Remove(actionName); }
                            }
                        }
                        catch { }
                    }
                }
            }
        }
        private static object _singletonLock = new object();
        private static TeeManager _singletonInstance;
        /// <summary>
        /// Double-checked locking: the unlocked read serves the common case, and the second check
        /// inside the lock stops two threads from both constructing. SetMappings must already have
        /// filled OutputVideoElements and OutputAudioElements. Their lengths size the video and
        /// audio groups, so a null array throws here.
        /// </summary>
        public static TeeManager SingletonInstance
        {
            get
            {
                if (_singletonInstance != null) return _singletonInstance;
                lock (_singletonLock)
                {
                    if (_singletonInstance != null) return _singletonInstance;
                    _singletonInstance = new TeeManager("pgm_aux_record_tee:command", "pgm_aux_record_tee:response",
                                                    new TeeGroupDefinition[] { new TeeGroupDefinition("video", OutputVideoElements.Length, true),
                                                    new TeeGroupDefinition("audio", OutputAudioElements.Length, false) });
                    return _singletonInstance;
                }
            }
        }
        private bool m_thumbnail_thread = false;
        private ThumbnailSettings _switcherThumbnail;
        /// <summary>
        /// One group per definition. Groups are found by their Name, "video" or "audio".
        /// </summary>
        List<TeeGroup> _groups;
        string _commandTarget;
        string _myResponsePoint;
        /// <summary>
        /// Video formats are keyed by output number and audio formats by input element index.
        /// GetXml hands these dictionaries to the matching group on every send.
        /// </summary>
        Dictionary<int, XElement> _video_formats = new Dictionary<int, XElement>();
        Dictionary<int, XElement> _audio_formats = new Dictionary<int, XElement>();
        /// <summary>
        /// Maps a thumbnail filename to its named wait event and to the callbacks waiting for that
        /// file. This dictionary also serves as the lock for m_thumbnail_thread.
        /// </summary>
        Dictionary<string, KeyValuePair<EventWaitHandle, List<Action<string, string, string, object>>>> m_thumbnail_capturing = new Dictionary<string, KeyValuePair<EventWaitHandle, List<Action<string, string, string, object>>>>();
        private object _switcherThumbnailLock = new object();
        /// <summary>
        /// Maps a capture action_name (a new GUID) to its callback and user data. Entries are added
        /// by TakeSnapshots and removed when the response server handles the matching reply.
        /// </summary>
        Dictionary<string, KeyValuePair<Action<string, string, string, object>, object>> _listOfGrabCallbacks = new Dictionary<string, KeyValuePair<Action<string, string, string, object>, object>>();
        public TeeManager(string commandTarget, string myResponsePoint, IEnumerable<TeeGroupDefinition> groupDefins)
        {
            _commandTarget = commandTarget;
            _myResponsePoint = myResponsePoint;
            _groups = new List<TeeGroup>();
            foreach (TeeGroupDefinition defin in groupDefins)
            {
                _groups.Add(new TeeGroup(defin));
            }
            // Creating the server registers this manager at the response point, so replies and
            // refresh requests can reach it.
            new TeeManagerResponseServer(this, myResponsePoint);
        }
        /// <summary>
        /// Dirty flag, true at the start so that the first SendXml always sends. Mapping and format
        /// changes set it, and SendXml clears it.
        /// </summary>
        private bool _teeChanged = true;

        /// <summary>
        /// Resolves both sources to element positions and maps them without sending. A null inp
        /// maps to -1, which leaves the output unmapped. Every output element matching outp's type
        /// and index gets the same input.
        /// </summary>
        public void SetMapping(string groupName, TeeSource inp, TeeSource outp)
        {
            TeeElementType groupType = groupName == "video" ? TeeElementType.InputVideo : TeeElementType.InputAudio;
            TeeElementType elementType = groupName == "video" ? TeeElementType.OutputVideo : TeeElementType.OutputAudio;
            TeeElement[] inputs = GetElements(groupType);
            if (inputs == null) return;
            TeeElement input = inp == null ? null : inputs.FirstOrDefault(x => x.SourceType == inp.Type && x.Index == inp.Index);
            TeeElement[] outputs = GetElements(elementType);
            if (outputs == null) return;
            foreach (TeeElement output in outputs.Where(x => x.SourceType == outp.Type && x.Index == outp.Index))
            {
                SetMapping(groupName, input == null ? -1 : input.ElementIndex, output.ElementIndex);
            }
        }
        /// <summary>
        /// Sets -1 as the input of every output element that matches outp, then sends. An element
        /// index beyond the group's mapping count is skipped.
        /// </summary>
        public void ClearMapping(string groupName, TeeSource outp)
        {
            TeeElementType elementType = groupName == "video" ? TeeElementType.OutputVideo : TeeElementType.OutputAudio;
            TeeElement[] outputs = GetElements(elementType);
            if (outputs == null) return;
            foreach (TeeElement output in outputs.Where(x => x.SourceType == outp.Type && x.Index == outp.Index))
            {
                foreach (TeeGroup tee in _groups)
                {
                    if (tee.Name == groupName && output.ElementIndex < tee.Mappings.Count)
                    {
                        tee.Mappings[output.ElementIndex] = new TeeMapping(-1, output.ElementIndex);
                        _teeChanged = true;
                    }
                }
            }
            SendXml(false);
        }
        public void SetAndSendMapping(string groupName, TeeSource inp, TeeSource outp)
        {
            SetMapping(groupName, inp, outp);
            SendXml(false);
        }
        /// <summary>
        /// Replaces a mapping only when it differs, so repeating a call does not set the dirty
        /// flag. An outp outside 0 to Count-1 is ignored; for example, with 4 mappings an outp of 5
        /// or -1 changes nothing.
        /// </summary>
        public void SetMapping(string groupName, int inp, int outp)
        {
            foreach (TeeGroup group in _groups)
            {
                if (group.Name == groupName)
                {
                    if (outp >= 0 && outp < group.Mappings.Count)
                    {
                        if (group.Mappings[outp].In != inp || group.Mappings[outp].Out != outp)
                        {
                            TeeMapping newMapping = new TeeMapping(inp, outp);
                            // In a group without resend, a new mapping always starts with Resend
                            // false.
                            if (!group.HasResend)
                                newMapping.Resend = false;
                            group.Mappings[outp] = newMapping;
                            _teeChanged = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Inverse lookup: finds the output element for outp, then the mapping whose Out is that
        /// element's index, then the input element at the mapping's In position. Any step that
        /// finds nothing returns null.
        /// </summary>
        public TeeSource GetInputByOutput(TeeSource outp, bool audio)
        {
            if (outp == null) return null;
            string groupName = audio ? "audio" : "video";
            TeeGroup group = _groups.First(x => x.Name == groupName);
            if (group == null) return null;
            TeeElementType outputGroupType = audio ? TeeElementType.OutputAudio : TeeElementType.OutputVideo;
            TeeElementType inputElementType = audio ? TeeElementType.InputAudio : TeeElementType.InputVideo;
            TeeElement[] outputs = GetElements(outputGroupType);
            if (outputs == null) return null;
            TeeElement output = outputs.FirstOrDefault(x => x.SourceType == outp.Type && x.Index == outp.Index);
            if (output == null) return null;
            TeeMapping mapping = group.Mappings.FirstOrDefault(x => x.Out == output.ElementIndex);
            // The result is accepted only when its Out equals the output's element index.
            if (mapping.Out != output.ElementIndex) return null;
            TeeElement[] inputs = GetElements(inputElementType);
            if (inputs == null) return null;
            TeeElement input = inputs.FirstOrDefault(x => x.ElementIndex == mapping.In);
            if (input == null) return null;
            return new TeeSource(input.SourceType, input.Index);
        }
        public void SetAndSendMapping(string groupName, int inpt, int outp)
        {
            SetMapping(groupName, inpt, outp);
            SendXml(false);
        }
        /// <summary>
        /// The aspect ratio and frame-rate fraction are written as given. Calling again for the
        /// same output replaces its format.
        /// </summary>
        public void SetVideoFormat(int outp, int xres, int yres, bool interlaced, string aspectRatio, int numerator, int denominator)
        {
            _video_formats[outp] = new XElement("format", new XAttribute("out", outp), new XAttribute("xres", xres), new XAttribute("yres", yres), new XAttribute("interlaced", interlaced), new XAttribute("aspect_ratio", aspectRatio), new XAttribute("frame_rate_numerator", numerator), new XAttribute("frame_rate_denominator", denominator));
            _teeChanged = true;
        }
        /// <summary>
        /// Removal does not set the dirty flag. It reaches the target only with the next change or
        /// a forced send.
        /// </summary>
        public void RemoveVideoFormat(int outp)
        {
            if (_video_formats.ContainsKey(outp))
                _video_formats.Remove(outp);
        }
        /// <summary>
        /// The latency is stored under the input's element index, not under the TeeSource index. An
        /// unknown source is ignored.
        /// </summary>
        public void SetAudioFormat(TeeSource inp, double latency)
        {
            TeeElement[] inputs = GetElements(TeeElementType.InputAudio);
            if (inputs == null) return;
            TeeElement input = inputs.FirstOrDefault(x => x.SourceType == inp.Type && x.Index == inp.Index);
            if (input == null) return;
            _audio_formats[input.ElementIndex] = new XElement("format", new XAttribute("in", input.ElementIndex), new XAttribute("latency", latency));
            _teeChanged = true;
        }
        public void RemoveAudioFormat(int inp)
        {
            if (_audio_formats.ContainsKey(inp))
                _audio_formats.Remove(inp);
        }
        public static TeeElement[] InputVideoElements { get; private set; }
        public static TeeElement[] InputAudioElements { get; private set; }
        public static TeeElement[] OutputVideoElements { get; private set; }
        public static TeeElement[] OutputAudioElements { get; private set; }
        /// <summary>
        /// Element indexes are positions in document order. For example, the third video input gets
        /// index 2. A missing path throws, and the exception is printed. Arrays assigned before the
        /// failing line keep their new values, and the rest keep their old ones.
        /// </summary>
        public static void SetMappings(XElement elm)
        {
            if (elm == null)
                return;
            try
            {
                InputVideoElements = elm.Element("inputs").Element("video").Elements("input").Select((inputElement, i) => TeeElement.Parse(TeeElementType.InputVideo, inputElement, i)).ToArray();
                InputAudioElements = elm.Element("inputs").Element("audio").Elements("input").Select((inputElement, i) => TeeElement.Parse(TeeElementType.InputAudio, inputElement, i)).ToArray();
                OutputVideoElements = elm.Element("outputs").Element("video").Elements("output").Select((inputElement, i) => TeeElement.Parse(TeeElementType.OutputVideo, inputElement, i)).ToArray();
                OutputAudioElements = elm.Element("outputs").Element("audio").Elements("output").Select((inputElement, i) => TeeElement.Parse(TeeElementType.OutputAudio, inputElement, i)).ToArray();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Returns null for an element type with no case here, or before SetMappings has filled the
        /// arrays.
        /// </summary>
        public static TeeElement[] GetElements(TeeElementType elementType)
        {
            TeeElement[] elements = null;
            switch (elementType)
            {
                case TeeElementType.InputVideo: elements = InputVideoElements; break;
                case TeeElementType.InputAudio: elements = InputAudioElements; break;
                case TeeElementType.OutputVideo: elements = OutputVideoElements; break;
                case TeeElementType.OutputAudio: elements = OutputAudioElements; break;
            }
            return elements;
        }
        /// <summary>
        /// Filters the array for one element type down to a single source type.
        /// </summary>
        public static TeeElement[] GetElements(TeeElementType elementType, TeeSourceType sourceType)
        {
            return GetElements(elementType).Where(item => item.SourceType == sourceType).ToArray();
        }
        /// <summary>
        /// After sending, the dirty flag and each group's resend markers are cleared, so the next
        /// unforced call sends nothing until something changes.
        /// </summary>
        public void SendXml(bool forceSendIfUnchanged)
        {
            if (_teeChanged || forceSendIfUnchanged)
            {
                using (Xml send_xml = new Xml(GetXml().ToString()))
                {
                    send_xml.Send(_commandTarget);
                }
                _teeChanged = false;
                ClearResend();
            }
        }
        /// <summary>
        /// Builds a "tee" root with one child per group. Assigning the formats first makes each
        /// group's XML carry the current format dictionaries.
        /// </summary>
        public XElement GetXml()
        {
            XElement xml = new XElement("tee");
            foreach (var tee in _groups)
            {
                if (tee.Name == "video")
                    tee.Formats = _video_formats;
                else if (tee.Name == "audio")
                    tee.Formats = _audio_formats;
                xml.Add(tee.GetXml());
            }
            return xml;
        }
        public void ClearResend()
        {
            foreach (TeeGroup group in _groups)
            {
                group.ClearResend();
            }
        }
        /// <summary>
        /// Wraps the single request in one-element arrays and uses the batch path.
        /// </summary>
        public bool TakeSnapshot(TeeSource inp, string filename, int? xres, int? yres, bool filterBlack, bool defield, Action<string, string, string, object> callback, object data = null)
        {
            return TakeSnapshots(new TeeSource[] { inp }, new string[] { filename }, xres, yres, filterBlack, defield, callback, data);
        }
        /// <summary>
        /// Only min(inps, filenames) captures are built. For example, 3 sources and 2 filenames
        /// give 2 captures. A null source reports an error through the callback and is skipped. An
        /// unknown source returns false before anything is sent.
        /// </summary>
        public bool TakeSnapshots(TeeSource[] inps, string[] filenames, int? xres, int? yres, bool filterBlack, bool defield, Action<string, string, string, object> callback, object data = null)
        {
            int numPics = Math.Min(inps == null ? 0 : inps.Length, filenames == null ? 0 : filenames.Length);
            TeeElement[] inputs = GetElements(TeeElementType.InputVideo);
            if (inputs == null) return false;
            XElement videoElement = new XElement("video");
            for (int i = 0; i < numPics; i++)
            {
                TeeSource inp = inps[i];
                if (inp == null)
                {
                    if (callback != null)
                        callback(null, null, "tee mapping not available!", data);
                    continue;
                }
                string filename = filenames[i];
                TeeElement input = inputs.FirstOrDefault(x => x.SourceType == inp.Type && x.Index == inp.Index);
                if (input == null) return false;
                // Booleans are written in lowercase, "true" or "false", not as .NET prints them.
                XElement newSnap = new XElement("capture", new XAttribute("filename", filename),
                                                            new XAttribute("in", input.ElementIndex),
                                                            new XAttribute("filter_black", filterBlack.ToString().ToLower()),
                                                            new XAttribute("defield", defield.ToString().ToLower()));
                if (xres != null) newSnap.Add(new XAttribute("xres", xres.Value));
                if (yres != null) newSnap.Add(new XAttribute("yres", yres.Value));
                // The callback is registered before the message is sent, so even a quick reply
                // finds its action_name. The fc3_response attribute tells the target where to send
                // the reply.
                if (callback != null)
                {
                    newSnap.Add(new XAttribute("fc3_response", _myResponsePoint));
                    string action_name = Guid.NewGuid().ToString();
                    newSnap.Add(new XAttribute("action_name", action_name));
                    lock (_listOfGrabCallbacks)
                    {
                        _listOfGrabCallbacks.Add(action_name, new KeyValuePair<Action<string, string, string, object>, object>(callback, data));
                    }
                }
                videoElement.Add(newSnap);
            }
            // All captures go out in one "tee_update" message. It is sent, and true is returned,
            // even when every source was null and the video element is empty.
            using (Xml xml = new Xml(new XElement("tee_update", videoElement).ToString()))
            {
                xml.Send(_commandTarget);
            }
            return true;
        }

        /// <summary>
        /// The switcher thumbnail below under the names the DDR's snapshot uses: cb gets the file once
        /// it is written. A second request for a file already being captured always joins that
        /// capture; skipDuplicate and callDirectlyIfShot ask nothing more of it.
        /// </summary>
        public bool TakeSnapshot(Thumbnail.VideoSourceType videoType, int rowNumber, string filename, int? xres, int? yres, bool skipDuplicate, bool callDirectlyIfShot, Action<string, string, string, object> cb)
        {
            // The request is forwarded with filterBlack and defield false and no user data.
            return TakeSnapshot(videoType, rowNumber, filename, xres, yres, false, false, cb, null);
        }

        /// <summary>
        /// Queues a thumbnail request in the shared switcher settings, keyed by filename, with a
        /// new GUID-named wait event. The other side signals that event once the file exists. A
        /// background task watches the events and calls the callbacks waiting for each file. The
        /// filterBlack and defield arguments are not used on this path.
        /// </summary>
        public bool TakeSnapshot(Thumbnail.VideoSourceType videoType, int rowNumber, string filename, int? xres, int? yres, bool filterBlack, bool defield, Action<string, string, string, object> callback, object data = null)
        {
            string guid;
            // The settings object is created lazily and only once. The lock keeps two first
            // callers from creating two instances.
            lock (_switcherThumbnailLock)
            {
                if (this._switcherThumbnail == null)
                {
                    this._switcherThumbnail = new ThumbnailSettings();
                }
            }

            if (this._switcherThumbnail == null) return false;

            guid = Guid.NewGuid().ToString();

            lock (m_thumbnail_capturing)
            {
                if (m_thumbnail_capturing.ContainsKey(filename))
                {
                    if (callback != null)
                    {
                        var captureData = m_thumbnail_capturing[filename];
                        // The wrapper passes the stored data, because the watcher calls every
                        // callback with null as its last argument. Returning false tells the
                        // caller that no new capture was started.
                        captureData.Value.Add((f, w, e, d) => callback(f, w, e, data));
                    }

                    return false;
                }

                // A named event with this access rule can be opened by name and signalled from
                // another process running as a built-in user. The thumbnail item carries the same
                // name in EventName.
                var eventAccessRule = new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Allow);
                var eventAccessSecurity = new EventWaitHandleSecurity();
                eventAccessSecurity.AddAccessRule(eventAccessRule);

                bool createWaitEvent;
                var waitEvent = new EventWaitHandle(false, EventResetMode.ManualReset, guid, out createWaitEvent, eventAccessSecurity);
                var callbacks = new List<Action<string, string, string, object>>();
                if (callback != null)
                {
                    callbacks.Add((f, w, e, d) => callback(f, w, e, data));
                }

                m_thumbnail_capturing[filename] = new KeyValuePair<EventWaitHandle, List<Action<string, string, string, object>>>(waitEvent, callbacks);
            }

            // Adds and fills a new item again while ChangedAndSync returns false, until the change
            // is accepted. If no Thumbnail item can be added, false is returned.
            using (var changeBlock = new RootViewModel.ChangeBlock(this._switcherThumbnail))
            {
                do
                {
                    var addedItem = this._switcherThumbnail.AddDefaultItemToList("Thumbnails", null) as Thumbnail;
                    if (addedItem == null) return false;

                    addedItem.EventName = guid;
                    addedItem.Path = filename;
                    addedItem.XRes = xres ?? -1;
                    addedItem.YRes = yres ?? -1;
                    addedItem.VideoType = videoType;
                    if (rowNumber >= 0)
                    {
                        addedItem.VideoRowNumber = rowNumber;
                    }
                } while (!this._switcherThumbnail.ChangedAndSync(changeBlock));
            }

            // Start the event listener.
            lock (this.m_thumbnail_capturing)
            {
                // m_thumbnail_thread is read and set under the same lock that the task uses to
                // clear it when the dictionary empties. So a request either is seen by the running
                // task or starts a new one, and only one polling task runs at a time.
                if (this.m_thumbnail_thread)
                {
                    return true;
                }

                this.m_thumbnail_thread = true;
            }

            Task.Run(() =>
            {
                int next = 0;
                while (true)
                {
                    KeyValuePair<string, KeyValuePair<EventWaitHandle, List<Action<string, string, string, object>>>> current;
                    lock (this.m_thumbnail_capturing)
                    {
                        if (this.m_thumbnail_capturing.Count < 1)
                        {
                            this.m_thumbnail_thread = false;
                            break;
                        }

                        // The index is incremented before use, and the modulo keeps it within the
                        // current count, which may have shrunk. For example, with next at 2 and
                        // the count dropping to 2, the next pick is index 1.
                        next = (next + 1) % this.m_thumbnail_capturing.Count;
                        current = this.m_thumbnail_capturing.ElementAt(next);
                    }

                    // The wait is bounded to 100 ms so that one slow capture cannot block the
                    // others. An unsignalled entry is removed and re-added, and the next pass
                    // looks at the following entry so a different file gets its turn.
                    var waitStatus = current.Value.Key.WaitOne(100);
                    lock (this.m_thumbnail_capturing)
                    {
                        // A signalled entry is removed here. A later request for the same filename
                        // then starts a fresh capture.
                        this.m_thumbnail_capturing.Remove(current.Key);
                        if (!waitStatus)
                        {
                            this.m_thumbnail_capturing.Add(current.Key, current.Value);
                            continue;
                        }
                    }

                    // Call each of the interested parties.
                    foreach (var cb in current.Value.Value)
                    {
                        cb(current.Key, null, null, null);
                    }

                    // The event and the callback list are released only after every callback has
                    // returned.
                    current.Value.Key.Dispose();
                    current.Value.Value.Clear();
                }
            });

            return true;
        }
    }
}
