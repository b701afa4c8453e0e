/*
 * Drives one MP4 or MP3 recording row by sending XML commands to an external recorder and
 * following its replies through a nested listener on the row's response channel. The constructor
 * builds shared source lists the first time any instance is created. It then picks the
 * video-output list (MP4) or the master/aux/input list (MP3) for its row, and routes the row's
 * chosen audio into the mixer. StartRecording picks a free file name and sends the record command
 * off the calling thread. IsRecording changes only when status, error or end messages come back,
 * and these raise StartedRecording, TimecodeUpdated and StoppedRecording.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Record.Interfaces;
using Components.UI.Services.Interfaces;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Entities;
using Components.UI.VideoControls.Interfaces;
using Framework.UI;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using System.Threading.Tasks;

namespace Components.UI.Record.Models
{
    /// <summary>
    /// IsRecording is set only from incoming messages, so callers of StartRecording and
    /// StopRecording must wait for the events to see the state change.
    /// </summary>
    public class TeeRecorder : IRecorder, INotifyPropertyChanged
    {
        private bool _recording;
        private double _timecode;
        private double _framerate;
        /// <summary>
        /// Response listener for this row, created in the constructor once Row is assigned.
        /// </summary>
        private FC3Server _server;
        /// <summary>
        /// Used only to expand Row.BaseName into the final file name before recording.
        /// </summary>
        private DataLinkDataProvider _dtp;
        /// <summary>
        /// Guards the one-time build of the two static source arrays shared by every TeeRecorder
        /// instance.
        /// </summary>
        private static object _lockStatic = new object();
        /// <summary>
        /// Shared by all MP4 rows, so Row.SourceIndex values mean the same source in every MP4 row;
        /// the MP3 array below works the same way.
        /// </summary>
        private static IRecordSource[] _mp4SourcesStatic;
        private static IRecordSource[] _mp3SourcesStatic;
        /// <summary>
        /// Created on first read of Options, and only for MP4 rows.
        /// </summary>
        private MP4RecorderProperties _options;

        public event EventHandler StartedRecording;
        public event EventHandler StoppedRecording;
        public event EventHandler TimecodeUpdated;

        /// <summary>
        /// Receives XML on "UI|mp{3|4}_record_config|{LocalIndex}:response" and turns each message
        /// into recorder state changes and notifications.
        /// </summary>
        private class FC3Server : FrameWork.Communication3.CLR.CommunicationsServerInterface
        {
            public enum NotificationMode
            {
                None,
                Info,
                Warning,
                Error
            }

            private TeeRecorder _recorder;
            private FrameWork.Communication3.CLR.Server m_server = null;

            public FC3Server(TeeRecorder recorder)
            {
                _recorder = recorder;
                // For an MP4 row with LocalIndex 2, the channel is
                // "UI|mp4_record_config|2:response"; Row must already be set on the recorder
                // because it is read here.
                m_server = new FrameWork.Communication3.CLR.Server(string.Format("UI|mp{0}_record_config|{1}:response", _recorder.Row.RecordType == RecordTypeEnum.MP4 ? 4 : 3, _recorder.Row.LocalIndex), this);
            }

            /// <summary>
            /// Dispatches on the root element name: refresh, record or record_end. Any exception,
            /// such as unparsable XML, a missing no_frames attribute or a failed cast, becomes an
            /// error notification carrying the exception message.
            /// </summary>
            public override void ProcessXml(FrameWork.Communication3.CLR.Xml p_msg)
            {
                try
                {
                    XElement msg = XElement.Parse(p_msg.GetDataString());

                    // A refresh while this recorder believes it is recording is reported as a
                    // crash and ends the recording locally.
                    if (msg.Name == "refresh")
                    {
                        //Restablecer estado, coger la info de la instancia
                        if (_recorder.IsRecording)
                        {
                            OnNotificationOcurred(NotificationMode.Error, "Crashed!");
                            _recorder.OnStopRecording();
                        }
                    }
                    else if (msg.Name == "record")
                    {
                        // Notification is an error with non terminal effects for the current recording (ie: command not possible due to codec/profile constraints)
                        if ((msg.Attribute("notification") != null) && !string.IsNullOrEmpty(msg.Attribute("notification").Value))
                        {
                            OnNotificationOcurred(NotificationMode.Warning, (string)msg.Attribute("notification"));
                        }
                        // Error is a high level event for a recording crash/interruption
                        else if ((msg.Attribute("error") != null) && !string.IsNullOrEmpty(msg.Attribute("error").Value))
                        {
                            OnNotificationOcurred(NotificationMode.Error, (string)msg.Attribute("error"));
                            _recorder.OnStopRecording();
                        }
                        // Regular status update
                        else if ((msg.Attribute("frame_rate_n") != null) && (msg.Attribute("frame_rate_d") != null))
                        {
                            // The first status update is what marks the start, so StartedRecording
                            // fires here rather than in StartRecording.
                            if (!_recorder.IsRecording)
                                _recorder.OnStartRecording();

                            double n, d;
                            // When numerator equals denominator, the switcher's configured frame
                            // rate replaces the one in the message.
                            if (((double)msg.Attribute("frame_rate_n")) == ((double)msg.Attribute("frame_rate_d")))
                            {
                                n = SwitcherProperties.FramerateNumerator;
                                d = SwitcherProperties.FramerateDenominator;
                            }
                            else
                            {
                                n = (double)msg.Attribute("frame_rate_n");
                                d = (double)msg.Attribute("frame_rate_d");
                            }
                            // Elapsed time is the frame count divided by the frame rate: with
                            // frame_rate_n 25, frame_rate_d 1 and no_frames 250, Timecode becomes
                            // 10 and Framerate 25.
                            _recorder.Timecode = d * (double)msg.Attribute("no_frames") / n;
                            _recorder.Framerate = n / d;

                            // Raised after both Timecode and Framerate are assigned, so handlers
                            // read matching values.
                            _recorder.OnTimecodeUpdated();
                        }
                    }
                    else if (msg.Name == "record_end")
                    {
                        _recorder.OnStopRecording();
                    }
                }
                catch (Exception e)
                {
                    OnNotificationOcurred(NotificationMode.Error, e.Message);
                }
            }

            protected void OnNotificationOcurred(NotificationMode mode, string message)
            {
                // The mode is not forwarded; only the text reaches NotificationSystem.
                NotificationSystem.Instance.AddMessage(message);
            }
        }

        /// <summary>
        /// Points at one of the static arrays, and Row.SourceIndex is a position in it, so the
        /// array's order is part of the saved state.
        /// </summary>
        public IList<IRecordSource> Sources { get; private set; }

        /// <summary>
        /// Assigned inside the background task only after the record command was sent, so it can
        /// lag behind StartRecording.
        /// </summary>
        public string RecordPath { get; private set; }

        public IRecordRow Row { get; private set; }

        public IConfiguresAudioOutputs AudioMixer { get; private set; }

        public IRecordService RecordService { get; private set; }

        /// <summary>
        /// The Framerate, IsRecording and Timecode setters raise PropertyChanged only when the
        /// value actually changes.
        /// </summary>
        public double Framerate
        {
            get { return _framerate; }
            set
            {
                if (_framerate == value)
                    return;
                _framerate = value;
                OnPropertyChanged("Framerate");
            }
        }

        public bool IsRecording
        {
            get { return _recording; }
            set
            {
                if (_recording == value)
                    return;
                _recording = value;
                OnPropertyChanged("IsRecording");
            }
        }

        public double Timecode
        {
            get { return _timecode; }
            set
            {
                if (_timecode == value)
                    return;
                _timecode = value;
                OnPropertyChanged("Timecode");
            }
        }

        //Persistence
        public enum RecordSourceType
        {
            /// <summary>
            /// Member names are written as the source_type attribute and read back with Enum.Parse,
            /// so renaming one makes saved rows fail to restore their source.
            /// </summary>
            Output,
            AudioMixerMaster,
            AudioMixerAux,
            AudioMixerInput
        }

        /// <summary>
        /// The getter writes source_type and source_index for the chosen source. For MP4 rows with
        /// a profile it also writes a profile element with bitrate and optional xres and yres. The
        /// setter reads the same shapes back.
        /// </summary>
        public IEnumerable<XObject> XML
        {
            get
            {
                List<XObject> ret = new List<XObject>();
                if (Row.Source is TeeRecordSource)
                {
                    ret.Add(new XAttribute("source_type", (Row.Source as TeeRecordSource).Type));
                    ret.Add(new XAttribute("source_index", (Row.Source as TeeRecordSource).Index));
                }
                if (HasOptions)
                {
                    MP4ProfileType prof = (Options as MP4RecorderProperties).Profile;
                    if (prof != null)
                    {
                        XElement nodo = new XElement("profile", new XAttribute("bitrate", prof.Bitrate));
                        if (prof.Xres.HasValue)
                            nodo.Add(new XAttribute("xres", prof.Xres.Value));
                        if (prof.Yres.HasValue)
                            nodo.Add(new XAttribute("yres", prof.Yres.Value));

                        ret.Add(nodo);
                    }
                }
                return ret;
            }
            set
            {
                // A null sequence, or one lacking either attribute, resets the source to the row's
                // own LocalIndex.
                XAttribute sourceType = (value == null) ? null : value.FirstOrDefault(x => (x is XAttribute) && (x as XAttribute).Name == "source_type") as XAttribute;
                XAttribute sourceIndex = (value == null) ? null : value.FirstOrDefault(x => (x is XAttribute) && (x as XAttribute).Name == "source_index") as XAttribute;
                if ((sourceType != null) && (sourceIndex != null))
                {
                    try
                    {
                        // An unknown type name or a non-integer index throws here, and the catch
                        // then leaves Row.SourceIndex unchanged.
                        RecordSourceType sType = (RecordSourceType)Enum.Parse(typeof(RecordSourceType), sourceType.Value);
                        int sIndex = (int)sourceIndex;

                        var src = Sources.Cast<TeeRecordSource>().FirstOrDefault(x => (x.Type == sType) && (x.Index == sIndex));
                        // If no shared source has the saved type and index, for example an output
                        // index beyond NumberOfNetworkOutputs, the row falls back to LocalIndex.
                        Row.SourceIndex = (src == null) ? Row.LocalIndex : Sources.IndexOf(src);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    Row.SourceIndex = Row.LocalIndex;
                }

                if (HasOptions)
                {
                    XElement prof = (value == null) ? null : value.FirstOrDefault(x => (x is XElement) && (x as XElement).Name == "profile") as XElement;
                    if (prof != null)
                    {
                        try
                        {
                            // A missing bitrate becomes -1. A profile from MP4ProfileType.UIItems
                            // is chosen only when bitrate, xres and yres all match, and otherwise
                            // the current profile stays.
                            int bitrate = prof.Attribute("bitrate") == null ? -1 : (int)prof.Attribute("bitrate");
                            int? xres = prof.Attribute("xres") == null ? null : (int?)prof.Attribute("xres");
                            int? yres = prof.Attribute("yres") == null ? null : (int?)prof.Attribute("yres");
                            MP4ProfileType mprof = MP4ProfileType.UIItems.Where(x => x is MP4ProfileType).Cast<MP4ProfileType>().FirstOrDefault(x => x.Bitrate == bitrate && x.Xres == xres && x.Yres == yres);
                            if (mprof != null)
                            {
                                (Options as MP4RecorderProperties).Profile = mprof;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        public string AudioName
        {
            get
            {
                // For an MP4 row with LocalIndex 0 this gives "mp4_recorder1", 1-based, and
                // matches the output name UpdateAudio sends to the mixer.
                return string.Format("mp{0}_recorder{1}", Row.RecordType == RecordTypeEnum.MP4 ? 4 : 3, Row.LocalIndex + 1);
            }
        }

        //OPTIONS
        public bool HasOptions
        {
            get
            {
                // Only MP4 rows carry profile options; for MP3 rows Options returns null and
                // profile persistence is skipped.
                return Row.RecordType == RecordTypeEnum.MP4;
            }
        }
        public DialogModel Options
        {
            get
            {
                if (!HasOptions)
                    return null;
                if (_options == null)
                    _options = new MP4RecorderProperties();
                return _options;
            }
            set
            {
                // Any value that is not MP4RecorderProperties stores null, so the next read
                // creates fresh default options.
                _options = value as MP4RecorderProperties;
            }
        }

        /// <summary>
        /// Type and Index identify a source for persistence and routing, while Title is the bound
        /// display text.
        /// </summary>
        private class TeeRecordSource : RecordSource
        {
            public RecordSourceType Type { get; set; }

            public int Index { get; set; }

            public override string Name
            {
                get
                {
                    // Output index 0 gives "Output1", Aux index 2 gives "Aux 3", and Master
                    // ignores Index.
                    switch (Type)
                    {
                        case RecordSourceType.Output: return string.Format("Output{0}", Index + 1);
                        case RecordSourceType.AudioMixerMaster: return string.Format("Master");
                        case RecordSourceType.AudioMixerAux: return string.Format("Aux {0}", Index + 1);
                        case RecordSourceType.AudioMixerInput: return string.Format("Input{0}", Index + 1);
                        default: return null;
                    }
                }
            }
        }

        /// <summary>
        /// AudioMixer must be set before the static build, which reads NumIpInputs. Row must be set
        /// before FC3Server, which reads RecordType and LocalIndex.
        /// </summary>
        public TeeRecorder(IRecordService recordService, DataLinkDataProvider dtp, IConfiguresAudioOutputs audioMixer, IRecordRow row)
        {
            _dtp = dtp;
            AudioMixer = audioMixer;
            Row = row;

            _server = new FC3Server(this);
            RecordService = recordService;

            // Only the first constructor to get here builds the templates, so the IP input count
            // comes from that instance's mixer and later instances reuse the result.
            lock (_lockStatic)
            {
                if ((_mp4SourcesStatic == null) || (_mp3SourcesStatic == null))
                {
                    //Templates
                    _mp4SourcesStatic = Enumerable.Range(0, Components.UI.VideoControls.Interfaces.Constants.NumberOfNetworkOutputs).Select(i =>
                    {
                        // Called for each output index before the binding to Item[i] on OutputList
                        // is created.
                        OutputList.Instance.GrowToIndex(i);
                        TeeRecordSource r = new TeeRecordSource()
                        {
                            Type = RecordSourceType.Output,
                            Index = i,
                            Title = String.Format("OUT {0}", i + 1)
                        };
                        // Title starts as "OUT n" and is then bound one-way to that output's
                        // DisplayName in OutputList.
                        BindingOperations.SetBinding(r, RecordSource.TitleProperty, new Binding()
                        {
                            Path = new PropertyPath("Item[(0)].DisplayName", i),
                            Source = OutputList.Instance,
                            Mode = BindingMode.OneWay
                        });
                        return r;
                    }).ToArray();

                    // The MP3 order is Master at 0, then the aux buses, then the IP inputs. With
                    // two aux buses, position 1 is "Aux 1", position 2 is "Aux 2" and position 3
                    // is the first input.
                    _mp3SourcesStatic = new IRecordSource[]
                    {
                        new TeeRecordSource() { Title = "Master", Type = RecordSourceType.AudioMixerMaster }
                    }.Concat(Enumerable.Range(0, Components.UI.VideoControls.Interfaces.Constants.NumberOfAuxAudios).Select(i => new TeeRecordSource() { Title = "Aux " + (i + 1), Type = RecordSourceType.AudioMixerAux, Index = i })).ToArray();

                    // IP columns are sorted by ColumnIndex. The input count is the smaller of the
                    // mixer's NumIpInputs and the number of such columns, so 8 mixer inputs and 4
                    // columns give 4 entries.
                    Column[] inputs = ColumnList.GetColumnList().GetColumnByType(Components.UI.Switcher.Interfaces.Constants.ColumnType.ip).OrderBy(x => x.ColumnIndex).ToArray();
                    _mp3SourcesStatic = _mp3SourcesStatic.Concat(
                        Enumerable.Range(0, Math.Min(AudioMixer.NumIpInputs, inputs.Length)).Select(i =>
                        {
                            TeeRecordSource r = new TeeRecordSource()
                            {
                                Type = RecordSourceType.AudioMixerInput,
                                Index = i,
                                Title = String.Format("INPUT {0}", i + 1)
                            };
                            // Each input title follows the matching column's CustomLongName.
                            Binding rr = new Binding("CustomLongName")
                            {
                                Source = (i >= 0 && i < inputs.Length) ? inputs[i] : null
                            };
                            BindingOperations.SetBinding(r, RecordSource.TitleProperty, rr);
                            return r;
                        }
                        )).ToArray();
                }
            }

            Sources = ((row.RecordType == RecordTypeEnum.MP4) ? _mp4SourcesStatic : _mp3SourcesStatic);

            // The file-number counter restarts whenever the name inputs change. A Source change
            // counts only when BaseName is empty, because the source title then becomes the file
            // name.
            row.PropertyChanged += (s, e) =>
            {
                if (((e.PropertyName == "Source") && (string.IsNullOrEmpty(Row.BaseName))) ||
                    (e.PropertyName == "BaseName") || (e.PropertyName == "Folder"))
                {
                    FilenameSequenceNumber = 0;
                }

                if (e.PropertyName == "Source")
                {
                    UpdateAudio();
                }
            };

            // Routes the current source's audio as soon as the recorder exists, before any
            // recording.
            UpdateAudio();
        }

        public void StartRecording()
        {
            // Returns without effect when already recording or when the row's source is not one of
            // the shared TeeRecordSource entries.
            TeeRecordSource s = (Row.Source as TeeRecordSource);

            //Validate could be starting
            if (IsRecording || s == null)
                return;

            // Re-applies the audio routing on the calling thread before the command is built.
            UpdateAudio();

            // Name selection, folder creation and sending run off the calling thread, and every
            // failure inside is reported as a notification, so StartRecording returns before any
            // of this finishes and RecordPath may still hold the previous path.
            Task.Run(() =>
                {
                    try
                    {
                        // An empty BaseName, or one that expands to an empty string, falls back to
                        // the source's Title.
                        string fname = string.IsNullOrEmpty(Row.BaseName) ? string.Empty : _dtp.GetFinalString(Row.BaseName);
                        //Use default name
                        if (string.IsNullOrEmpty(fname))
                        {
                            fname = Row.Source.Title;
                        }

                        //Remove Chars not allowed on directory names
                        foreach (Char c in RecordConfiguration.InvalidChars)
                        {
                            fname = fname.Replace(c, '-');
                        }

                        //Stream full name
                        string strStreamFullName;
                        // Starting from the current counter, tries "name.ext", then "name (1).ext"
                        // and so on until a path does not exist. The counter ends one past the
                        // chosen number, so after "Cam.mp4" is picked the next start begins at
                        // "Cam (1).mp4".
                        do
                        {
                            strStreamFullName = Path.Combine(Row.Folder,
                                string.Format("{0}{1}{2}", fname,
                                FilenameSequenceNumber == 0 ? "" : string.Format(" ({0})", FilenameSequenceNumber),
                                Row.RecordType == RecordTypeEnum.MP4 ? ".mp4" : ".mp3"));
                            FilenameSequenceNumber++;
                        }
                        while (File.Exists(strStreamFullName));

                        //Create folder if doesn't exist
                        try
                        {
                            // Failures creating the folder are swallowed and the command is still
                            // sent.
                            string dirName = Path.GetDirectoryName(strStreamFullName);
                            if (!Directory.Exists(dirName))
                                Directory.CreateDirectory(dirName);
                        }
                        catch
                        {
                        }

                        //Assign input source to the encoders
                        if (Row.RecordType == RecordTypeEnum.MP4)
                        {
                            // Maps the chosen output tee onto this row's MP4 encoder;
                            // OnStopRecording clears this mapping.
                            TeeManager.SingletonInstance.SetAndSendMapping("video", new TeeSource(TeeSourceType.OutputTee, s.Index), new TeeSource(TeeSourceType.MP4Record, Row.LocalIndex));
                        }

                        //Generate xml oder
                        XElement xml = new XElement("record",
                            new XAttribute((Row.RecordType == RecordTypeEnum.MP4) ? "filename" : "audio_ext_filename", strStreamFullName),
                            new XAttribute("db_offset", Row.AGC ? "agc" : AudioUtilities.RatioToDB(Row.Gain).ToString(CultureInfo.InvariantCulture)));
                        if (Row.RecordType == RecordTypeEnum.MP4)
                        {
                            xml.Add(new XAttribute("defield", false),
                                new XAttribute("level_0", true), new XAttribute("level_1", true), new XAttribute("format", 420));

                            // Options is non-null here because this branch runs only for MP4 rows.
                            MP4ProfileType prof = (Options as MP4RecorderProperties).Profile;
                            if (prof != null)
                            {
                                xml.Add(new XAttribute("bit_rate", prof.Bitrate));
                                if (prof.Yres.HasValue)
                                    xml.Add(new XAttribute("yres", prof.Yres.Value));
                                if (prof.Xres.HasValue)
                                    xml.Add(new XAttribute("xres", prof.Xres.Value));
                            }
                        }

                        // If sending throws, the session path and RecordPath are not updated and
                        // the message goes to NotificationSystem.
                        SendCommand(xml.ToString());

                        RecordConfiguration.AddRecordPathToSession(strStreamFullName);
                        RecordPath = strStreamFullName;
                    }
                    catch (Exception e)
                    {
                        NotificationSystem.Instance.AddMessage(e.Message);
                    }
                });
        }

        private int FilenameSequenceNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Sends a record command with empty file names and video and audio off. IsRecording stays
        /// true until the recorder answers with record_end or an error.
        /// </summary>
        public void StopRecording(bool force = false)
        {
            SendCommand(new XElement("record",
                            new XAttribute("filename", string.Empty),
                            new XAttribute("audio_ext_filename", string.Empty),
                            new XAttribute("video", false),
                            new XAttribute("audio", false),
                            new XAttribute("format", 420),
                            new XAttribute("bit_rate", 100000000)).ToString());
        }

        /// <summary>
        /// Maps the source to a mixer bus name: aux index 0 becomes "aux1", input index 0 becomes
        /// "input1", and Master, Output sources or no source give "master".
        /// </summary>
        private void UpdateAudio()
        {
            TeeRecordSource source = Row.Source as TeeRecordSource;
            string src = "master";
            if (source != null)
            {
                switch (source.Type)
                {
                    case RecordSourceType.AudioMixerAux:
                        src = "aux" + (source.Index + 1);
                        break;
                    case RecordSourceType.AudioMixerInput:
                        src = "input" + (source.Index + 1);
                        break;
                }
            }

            // The output name has the same "mp{3|4}_recorder{LocalIndex+1}" form as AudioName.
            AudioMixer.SetAudioOutputs(new OutputAudioConfig2[]{
                    new OutputAudioConfig2(string.Format("mp{0}_recorder{1}", Row.RecordType == RecordTypeEnum.MP4 ? 4 : 3, Row.LocalIndex + 1), 
                        !string.IsNullOrEmpty(src) ? src : "master")});
        }

        /// <summary>
        /// Exposes Timecode under the interface name, with the same value and no separate state.
        /// </summary>
        double IRecorder.RecordedTimecode
        {
            get { return Timecode; }
        }

        /// <summary>
        /// Commands go to "mp{3|4}_record|{LocalIndex}:command", and the Xml wrapper is disposed
        /// after the send.
        /// </summary>
        private void SendCommand(string msg)
        {
            using (FrameWork.Communication3.CLR.Xml x = new FrameWork.Communication3.CLR.Xml(msg))
            {
                x.Send(string.Format("mp{0}_record|{1}:command", Row.RecordType == RecordTypeEnum.MP4 ? 4 : 3, Row.LocalIndex));
            }
        }

        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region OnStartRecording
        
        /// <summary>
        /// Called by FC3Server on the first status update received while not recording.
        /// </summary>
        private void OnStartRecording()
        {
            IsRecording = true;

            if (StartedRecording != null)
                StartedRecording(this, new EventArgs());
        }

        /// <summary>
        /// Reached on refresh during recording, on an error attribute and on record_end. For MP4
        /// rows it also removes the encoder mapping that StartRecording set.
        /// </summary>
        private void OnStopRecording()
        {
            IsRecording = false;

            if (StoppedRecording != null)
                StoppedRecording(this, new EventArgs());


            //Restablecer configuracion si procede
            if (Row.RecordType == RecordTypeEnum.MP4)
            {
                TeeManager.SingletonInstance.ClearMapping("video", new TeeSource(TeeSourceType.MP4Record, Row.LocalIndex));
            }
        }
        
        /// <summary>
        /// Raised by FC3Server after each status update has refreshed Timecode and Framerate.
        /// </summary>
        private void OnTimecodeUpdated()
        {
            if (TimecodeUpdated != null)
                TimecodeUpdated(this, new EventArgs());
        }
        #endregion

        #region IRecorder

        public bool CanSetCheck(IRecordSource source, bool isChecked, bool noISO)
        {
            // Every source and check combination is accepted.
            return true;
        }

        public Dictionary<string, string> GetChangesForMacroRecording(DialogModel old_data, DialogModel new_data)
        {
            return null;
        }

        public void ApplyMacorCommand(string name, string value)
        {
        }
        #endregion
    }
}
