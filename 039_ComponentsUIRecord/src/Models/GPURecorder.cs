/*
 * Drives one recording row through a hardware switcher record model that every recorder shares.
 * The switcher's network outputs are offered as sources, and starting a recording writes codec,
 * audio and filename settings into the row's output slot and syncs them. Options hold the chosen
 * signal type, codec, video and audio bitrates and channel count. The XML property saves and
 * restores these together with the chosen source, and the macro methods turn them into name/value
 * pairs and back. Once a muxer is attached, its status events feed Timecode and IsRecording, which
 * raises StartedRecording or StoppedRecording.
 */
using Components.UI.Record.Interfaces;
using Components.UI.Record.Views;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Framework.UI;
using Framework.UI.Video;
using Framework.UI.Video.HardwareCodecs.Switcher;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Xml.Linq;
using System.IO;
using System.Threading.Tasks;
using Components.UI.Config;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows;
namespace Components.UI.Record.Models
{
    public class GPURecorder : IRecorder, INotifyPropertyChanged
    {
        /// <summary>
        /// A selectable source standing for one switcher network output; Index is zero-based, is
        /// written to the output's video and audio index at start, and is saved as source_index.
        /// </summary>
        private class GPURecordSource : RecordSource
        {
            public int Index { get; set; }

            override public string Name
            {
                // The shown name is one-based, so Index 0 gives Output1.
                get { return String.Format("Output{0}", Index + 1); }
            }
        }

        /// <summary>
        /// Interface view of the same value as Timecode, in seconds as set by the muxer status
        /// handler.
        /// </summary>
        double IRecorder.RecordedTimecode { get { return Timecode; } }

        /// <summary>
        /// Next suffix to try when building a filename; StartRecording advances it past existing
        /// files, and the row handler resets it to 0 when the name inputs change.
        /// </summary>
        private int FilenameSequenceNumber { get; set; }
        private bool _recording;
        private double _timecode;
        private double _framerate; 
        public event EventHandler StartedRecording;
        public event EventHandler StoppedRecording;
        public event EventHandler TimecodeUpdated;

        public IList<IRecordSource> Sources { get; private set; }

        public string RecordPath { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public IRecordRow Row { get; private set; }

        public IConfiguresAudioOutputs AudioMixer { get; private set; }
        public IRecordService RecordService { get; private set; }

        /// <summary>
        /// Set once OutputAudioSourceChanged is hooked, so the constructor and StartRecording
        /// between them subscribe at most once, even when the panel only appears later.
        /// </summary>
        bool _eventHandlerAssigned = false;
        private DataLinkDataProvider _dtp;
        public double Framerate 
        { 
            get { return _framerate; } 
            set 
            {
                // Equal values return early so PropertyChanged is raised only on a real change.
                if (_framerate == value)
                {
                    return;
                }
                _framerate = value;
                OnPropertyChanged("Framerate");
            }
        }

        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        private void OnTimecodeUpdated()
        {
            if (TimecodeUpdated != null)
            {
                TimecodeUpdated(this, new EventArgs());
            }
        }
        public bool IsRecording
        {
            get
            {
                return _recording;
            }
            set
            {
                // An unchanged value returns here, so repeated muxer states don't raise
                // StartedRecording or StoppedRecording twice.
                if (_recording == value)
                {
                    return;
                }

                _recording = value;

                OnPropertyChanged(nameof(IsRecording));

                // PropertyChanged for IsRecording fires first, then exactly one of
                // StartedRecording or StoppedRecording follows the new value.
                if (value == true)
                {
                    if (StartedRecording != null)
                    {
                        StartedRecording(this, new EventArgs());
                    }
                }
                else
                {
                    if (StoppedRecording != null)
                    {
                        StoppedRecording(this, new EventArgs());
                    }
                }
            }
        }

        public double Timecode
        {
            get
            {
                return _timecode;
            }
            set
            {
                if (_timecode == value)
                {
                    return;
                }

                _timecode = value;

                OnPropertyChanged("Timecode");
            }
        }

        /// <summary>
        /// Persists the row's source and options as a flat list of attributes plus one signal_type
        /// element; the setter reads the same names back and skips any piece that is missing or
        /// fails to parse.
        /// </summary>
        public IEnumerable<XObject> XML
        {
            get
            {
                List<XObject> res = new List<XObject>();
                // source_index is written only when the row points at one of these outputs;
                // otherwise nothing about the source is saved.
                if( Row.Source is GPURecordSource )
                    res.Add(new XAttribute("source_index", (Row.Source as GPURecordSource).Index));

                if (HasOptions)
                {
                    var dialog = Options as GPURecorderProperties;

                    if (dialog != null)
                    {
                        if (dialog.SignalType != null)
                        {
                            res.Add(new XElement("signal_type",
                                new XAttribute("framerate_n", dialog.SignalType.FramerateN),
                                new XAttribute("framerate_d", dialog.SignalType.FramerateD),
                                new XAttribute("xres", dialog.SignalType.Xres),
                                new XAttribute("yres", dialog.SignalType.Yres)));
                        }
                        // Options values are written as stored, before the multiplying by 1000
                        // done at start, so a reload gives back the same numbers.
                        res.Add(new XAttribute("bitrate", dialog.Bitrate));
                        res.Add(new XAttribute("codec", dialog.Codec));
                        res.Add(new XAttribute("audio_bitrate", dialog.AudioBitrate));
                        res.Add(new XAttribute("audio_channels", dialog.AudioChannels));
                    }
                }

                return res;
            }
            set
            {
                {
                    // The saved source_index is an output Index, not a list position; it is mapped
                    // back to a position in Sources.
                    XAttribute att = value == null ? null : value.FirstOrDefault(x => x is XAttribute && (x as XAttribute).Name == "source_index") as XAttribute;

                    if (att != null)
                    {
                        try
                        {
                            Int32 sindex = (int)att;

                            GPURecordSource source = Sources.Cast<GPURecordSource>().FirstOrDefault(x => x.Index == sindex);
                            // Example: source_index 2 finds the source with Index 2 and sets
                            // Row.SourceIndex to its position; source_index 7 with only four
                            // outputs finds nothing and falls back to Row.LocalIndex.
                            Row.SourceIndex = source == null ? Row.LocalIndex : Sources.IndexOf(source);
                        }
                        catch { }
                    }
                    else
                    {
                        // Without a saved source, the row takes the source at its own local index.
                        Row.SourceIndex = Row.LocalIndex;
                    }
                }

                {
                    var dialog = Options as GPURecorderProperties;
                    if (HasOptions && dialog != null)
                    {
                        XElement elem = value == null ? null : value.FirstOrDefault(x => x is XElement && (x as XElement).Name == "signal_type") as XElement;

                        if (elem != null)
                        {
                            try
                            {
                                // A missing attribute stays null and then matches any value, so a
                                // partial element can still select a signal type.
                                int? framerateN = elem.Attribute("framerate_n") == null ? (int?)null : (int)elem.Attribute("framerate_n");
                                int? framerateD = elem.Attribute("framerate_d") == null ? (int?)null : (int)elem.Attribute("framerate_d");
                                int? xres = elem.Attribute("xres") == null ? (int?)null : (int)elem.Attribute("xres");
                                int? yres = elem.Attribute("yres") == null ? (int?)null : (int)elem.Attribute("yres");

                                // Separators in UIItems are filtered out, and the first entry in
                                // table order that agrees with every present attribute wins; with
                                // only xres 1920 and yres 1080 in the NTSC table this is 1080p60.
                                // No match leaves the current signal type unchanged.
                                var val = GPUSignalType.UIItems.Where(x => x is GPUSignalType && true).Cast<GPUSignalType>().FirstOrDefault(x => (framerateN != null && x.FramerateN == framerateN || framerateN == null)
                                    && (framerateD != null && x.FramerateD == framerateD || framerateD == null)
                                    && (xres != null && x.Xres == xres || xres == null)
                                    && (yres != null && x.Yres == yres || yres == null));

                                if (val != null)
                                {
                                    dialog.SignalType = val;
                                }
                            }
                            catch { }
                        }

                        {
                            XAttribute at = value == null ? null : value.FirstOrDefault(x => x is XAttribute && (x as XAttribute).Name == "bitrate") as XAttribute;

                            if (at != null)
                            {
                                try
                                {
                                    dialog.Bitrate = (int)at;
                                }
                                catch { }
                            }
                        }

                        {
                            XAttribute at = value == null ? null : value.FirstOrDefault(x => x is XAttribute && (x as XAttribute).Name == "codec") as XAttribute;
                            if (at != null)
                            {
                                try
                                {
                                    // The codec is stored by enum name, so the saved text must
                                    // match a GPUCodecEnum member name; anything else throws and
                                    // the current codec is kept.
                                    dialog.Codec = (GPUCodecEnum)Enum.Parse(typeof(GPUCodecEnum), at.Value);
                                }
                                catch { }
                            }
                        }

                        {
                            XAttribute at = value == null ? null : value.FirstOrDefault(x => x is XAttribute && (x as XAttribute).Name == "audio_bitrate") as XAttribute;
                            if (at != null)
                            {
                                try
                                {
                                    dialog.AudioBitrate = (int)at;
                                }
                                catch { }
                            }
                        }

                        {
                            XAttribute at = value == null ? null : value.FirstOrDefault(x => x is XAttribute && (x as XAttribute).Name == "audio_channels") as XAttribute;
                            if (at != null)
                            {
                                try
                                {
                                    dialog.AudioChannels = (int)at;
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Lower-case name of the selected output, one-based like the source Name; null when the
        /// row's source isn't one of these outputs.
        /// </summary>
        public string AudioName
        {
            get
            {
                GPURecordSource source = Row.Source as GPURecordSource;

                if (source == null)
                    return null;

                return String.Format("output{0}", source.Index + 1);
            }
        }

        public GPURecorder(IRecordService recordService, DataLinkDataProvider dtp, IConfiguresAudioOutputs audioMixer, IRecordRow row)
        {
            _dtp = dtp;            AudioMixer = audioMixer;
            RecordService = recordService;
            Row = row;

            // The lock makes the shared source array get built only once even if two constructors
            // run at the same time; later instances reuse it.
            lock (_lockStatic)
            {
                if (_sourcesStatic == null)
                {
                    List<IRecordSource> sources = new List<IRecordSource>();

                    // Growing the output list first means OutputList.Instance has an item at every
                    // index the title bindings below refer to.
                    OutputList.Instance.GrowToIndex(RecordService.NetworkOutputRecorders.Count - 1);
                    for (int index = 0; index < RecordService.NetworkOutputRecorders.Count; ++index)
                    {
                        GPURecordSource source = new GPURecordSource() { Index = index };
                        // Binds each source's Title one-way to the display name of the output at
                        // the same index, so renames in the output list show up in the source
                        // list.
                        var displayNameBinding = new Binding()
                        {
                            Path = new PropertyPath("Item[(0)].DisplayName", index),
                            Source = OutputList.Instance,
                            Mode = BindingMode.OneWay
                        };
                        System.Windows.Data.BindingOperations.SetBinding(source, RecordSource.TitleProperty, displayNameBinding);

                        sources.Add(source);

                        _sourcesStatic = sources.ToArray();
                    }
                }
            }

            Sources = _sourcesStatic;

            // Resets the filename counter when anything that shapes the name changes: the base
            // name, the folder, or the source while the base name is empty, since the title is
            // then used. Because && binds tighter than ||, the source case needs an empty base
            // name.
            row.PropertyChanged += ((s, e) =>
            {
                if (e.PropertyName == nameof(Row.Source) && String.IsNullOrEmpty(Row.BaseName) || e.PropertyName == nameof(Row.BaseName) || e.PropertyName == nameof(Row.Folder))
                {
                    FilenameSequenceNumber = 0;
                }
                if (e.PropertyName == nameof(Row.Source))
                {
                    UpdateAudio();
                }
            });

            // If the panel isn't available yet, StartRecording subscribes later.
            if (RecordService.OutputConfigPanel != null)
            {
                _eventHandlerAssigned = true;
                RecordService.OutputConfigPanel.OutputAudioSourceChanged += OutputConfigPanel_OutputAudioSourceChanged;
            }

            UpdateAudio();
        }

        /// <summary>
        /// Returns immediately and does the work on a pool thread. IsRecording and RecordPath are
        /// set only after the hardware settings have synced, and any exception there is reported
        /// as a notification, so a failed start leaves IsRecording false.
        /// </summary>
        public void StartRecording()
        {
            // Nothing starts while a recording is running or when the row's source isn't one of
            // these outputs.
            GPURecordSource source = Row.Source as GPURecordSource;

            if (IsRecording == true || source == null)
            {
                return;
            }

            if (_eventHandlerAssigned == false && RecordService.OutputConfigPanel != null)
            {
                _eventHandlerAssigned = true;
                RecordService.OutputConfigPanel.OutputAudioSourceChanged += OutputConfigPanel_OutputAudioSourceChanged;
            }

            UpdateAudio();

            Task.Run((Action)(delegate()
            {
                try
                {
                    // The base name is resolved through the data provider and falls back to the
                    // source title; each invalid file-name character is then replaced by a dash.
                    String baseName = String.IsNullOrEmpty(Row.BaseName) ? String.Empty : _dtp.GetFinalString(Row.BaseName);

                    if (String.IsNullOrEmpty(baseName))
                    {
                        baseName = Row.Source.Title;
                    }

                    foreach (var c in RecordConfiguration.InvalidChars)
                    {
                        baseName = baseName.Replace(c, '-');
                    }

                    String path;

                    // Check for file to avoid existing filenames
                    do
                    {
                        // Tries names until one doesn't exist, leaving the counter one past the
                        // chosen suffix. Example: with Show.mp4 and Show (1).mp4 present it tries
                        // 0, 1 and 2, picks Show (2).mp4 and leaves the counter at 3, so the next
                        // start begins at Show (3).mp4.
                        path = Path.Combine(Row.Folder, string.Format("{0}{1}.mp4", baseName, FilenameSequenceNumber == 0 ? "" : string.Format(" ({0})", FilenameSequenceNumber)));
                        FilenameSequenceNumber++;
                    }
                    while (File.Exists(path));
                    // Make sure that the directory exists to record in.
                    try
                    {
                        // A failure to create the folder is ignored here and the start carries on.
                        var directory = Path.GetDirectoryName(path);
                        if (!Directory.Exists(directory))
                        {
                            Directory.CreateDirectory(directory);
                        }
                    }
                    catch { }

                    // Counts failed sync attempts; after the eleventh failure the task returns
                    // without setting IsRecording or RecordPath.
                    int limit = 0;

                    GPURecorderProperties recOption = Options as GPURecorderProperties;

                    // All edits to the shared record model happen inside one change block and are
                    // pushed by ChangedAndSync; every setting is written again on each retry.
                    using (var changes = new RootViewModel.ChangeBlock(_switcherRecord))
                    {
                        while (true)
                        {
                            // The shared model is grown with default outputs until an output
                            // exists at this row's local index.
                            while (_switcherRecord.Outputs.Count <= Row.LocalIndex)
                            {
                                _switcherRecord.AddDefaultItemToList("Outputs");
                            }
                            RecordOutput output = _switcherRecord.Outputs[Row.LocalIndex];

                            output.AudioSettings.AGC = Row.AGC;
                            output.AudioSettings.LevelDB = (float)AudioUtilities.RatioToDB(Row.Gain);

                            // Frame rate and size come from the chosen signal type, or from the
                            // switcher's own settings when none is chosen. Example: 1080p50 gives
                            // N 60000, D 1200 and 1920 by 1080.
                            output.VideoCodecSettings.Framerate.D = (recOption == null || recOption.SignalType == null ? SwitcherProperties.FramerateDenominator : recOption.SignalType.FramerateD);
                            output.VideoCodecSettings.Framerate.N = (recOption == null || recOption.SignalType == null ? SwitcherProperties.FramerateNumerator : recOption.SignalType.FramerateN);
                            output.VideoCodecSettings.XRes = (recOption == null || recOption.SignalType == null ? SwitcherProperties.XRes : recOption.SignalType.Xres);
                            output.VideoCodecSettings.YRes = (recOption == null || recOption.SignalType == null ? SwitcherProperties.YRes : recOption.SignalType.Yres);

                            if (recOption != null)
                            {
                                output.AudioCodecSettings.NumChannels = recOption.AudioChannels;
                                // Option bitrates are multiplied by 1000 for the encoder, so a
                                // Bitrate of 8000 becomes 8000000.
                                output.AudioCodecSettings.Bitrate = recOption.AudioBitrate * 1000;
                                output.VideoCodecSettings.AverageBitrate = recOption.Bitrate * 1000;
                                
                                // High profile is the default, and any codec value not handled by
                                // the switch keeps it.
                                FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.e_codec_profile profile = FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.e_codec_profile.E_PROFILE_HIGH;
                                switch (recOption.Codec)
                                {
                                    case GPUCodecEnum.H264High:
                                        profile = FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.e_codec_profile.E_PROFILE_HIGH;
                                        break;
                                    case GPUCodecEnum.H264Main:
                                        profile = FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.e_codec_profile.E_PROFILE_MAIN;
                                        break;
                                    case GPUCodecEnum.H264Base:
                                        profile = FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.e_codec_profile.E_PROFILE_BASE;
                                        break;
                                    case GPUCodecEnum.HEVCMain:
                                        profile = FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.e_codec_profile.E_PROFILE_HEVC_MAIN;
                                        break;
                                }
                                output.VideoCodecSettings.CodecProfile = profile;
                            }

                            // Video and audio both come from the same switcher output that the row
                            // selected.
                            output.VideoOutputIndex = source.Index;
                            output.AudioOutputIndex = source.Index;

                            // Check existing muxers to see if we have a muxer with the same settings that we can reuse
                            if(_h264Recorder == null || !output.Muxers.Contains(_h264Recorder))
                            {
                                // the old muxer is no longer connected to a recorder, 
                                // so we need to create a new one and reestablish the event handler
                                if (_h264Recorder != null)
                                    _h264Recorder.Status.PropertyChanged -= H264_Status_PropertyChanged;

                                _h264Recorder = output.AddDefaultItemToList("Muxers") as RecordOutput.Muxer;

                                _h264Recorder.Status.PropertyChanged += H264_Status_PropertyChanged;
                            }
                            // The filename is set on every attempt, whether the muxer is new or
                            // reused.
                            _h264Recorder.Filename = path;

                            // The loop ends only on a true result from the sync; otherwise every
                            // setting above is applied again.
                            if (_switcherRecord.ChangedAndSync(changes) == true)
                            {
                                break;
                            }

                            if(limit++ >= 10)
                            {
                                return;
                            }
                        }
                    }

                    // Reached only after a successful sync; the frame rate is read back from the
                    // muxer's output, so later NumFrames-to-seconds conversions use the rate the
                    // hardware was given.
                    Framerate = (Double)_h264Recorder.RecordOutput.VideoCodecSettings.Framerate.Value;
                    IsRecording = true;

                    RecordPath = path;

                    // The path is added to the session list only after the start has gone through.
                    RecordConfiguration.AddRecordPathToSession(path);
                }
                catch (Exception e)
                {
                    NotificationSystem.Instance.AddMessage(e.Message);
                }
            }));
        }

        /// <summary>
        /// Clears the muxer's filename and marks the row stopped at once, without waiting for the
        /// muxer state to report it; with no muxer yet, only IsRecording changes.
        /// </summary>
        public void StopRecording(bool force)
        {
            if (_h264Recorder != null)
            {
                _h264Recorder.Filename = String.Empty;
            }

            IsRecording = false;
        }

        private void UpdateAudio()
        {
        }

        /// <summary>
        /// Reacts only when the changed output is the one this row records from.
        /// </summary>
        private void OutputConfigPanel_OutputAudioSourceChanged(object sender, OutputAudioSourceEventArgs e)
        {
            GPURecordSource source = Row.Source as GPURecordSource;

            if (source != null && source.Index == e.OutputIndex)
            {
                UpdateAudio();
            }
        }

        /// <summary>
        /// Handles status events from the current muxer. NumFrames is turned into seconds using the
        /// frame rate captured at start, and TimecodeUpdated is raised. State sets IsRecording,
        /// which is true only for the start status.
        /// </summary>
        private void H264_Status_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RecordOutput.Muxer.StatusType data = sender as RecordOutput.Muxer.StatusType;
            if (e.PropertyName == nameof(RecordOutput.Muxer.StatusType.NumFrames))
            {
                Timecode = TimeCodeUtilities.ConvertFramesToSeconds(data.NumFrames, Framerate);
                if (this.TimecodeUpdated != null)
                {
                    this.TimecodeUpdated(this, new EventArgs());
                }
            }
            else if (e.PropertyName == nameof(RecordOutput.Muxer.StatusType.State))
            {
                IsRecording = data.State == FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.Types.e_codec_status.E_CODEC_STATUS_START;
            }
        }

        private RecordOutput.Muxer _h264Recorder;

        /// <summary>
        /// Builds the name/value pairs a macro needs to reproduce new_data, keeping only the fields
        /// that differ from old_data. With no old_data, integer fields compare against -1 and the
        /// codec against H264High, so every integer field is listed and the codec only if it isn't
        /// H264High. Returns null when new_data isn't GPURecorderProperties.
        /// </summary>
        public Dictionary<string, string> GetChangesForMacroRecording(DialogModel old_data, DialogModel new_data)
        {
            GPURecorderProperties old = old_data as GPURecorderProperties;
            GPURecorderProperties val = new_data as GPURecorderProperties;

            if (val == null)
            {
                return null;
            }

            Dictionary<String, String> res = new Dictionary<string, string>();

            if(val.SignalType != null)
            {
                // Signal types are compared by reference; they all come from the same static
                // table, and the title is what gets stored.
                if (old?.SignalType != val.SignalType)
                {
                    res.Add("signal_type", val.SignalType.Title);
                }
            }

            if ((old?.Bitrate ?? -1) != val.Bitrate)
            {
                res.Add("bitrate", val.Bitrate.ToString());
            }

            if ((old?.Codec ?? GPUCodecEnum.H264High) != val.Codec)
            {
                res.Add("codec", val.Codec.ToString());
            }

            if ((old?.AudioBitrate ?? -1) != val.AudioBitrate)
            {
                res.Add("audio_bitrate", val.AudioBitrate.ToString());
            }

            if ((old?.AudioChannels ?? -1) != val.AudioChannels)
            {
                res.Add("audio_channels", val.AudioChannels.ToString());
            }

            return res;
        }

        /// <summary>
        /// Inverse of GetChangesForMacroRecording: the name is matched ignoring case, and an
        /// unknown name or a value that doesn't parse leaves the options unchanged. Options always
        /// yields an instance here, because HasOptions is true and the getter creates one on
        /// demand.
        /// </summary>
        public void ApplyMacorCommand(string name, string value)
        {
            if (String.IsNullOrEmpty(name))
            {
                return;
            }

            var target = Options as GPURecorderProperties;

            switch (name.ToLower())
            {
                case "signal_type":
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            // Titles are compared ignoring case against the currently loaded
                            // table, so 1080p60 resolves only while the NTSC table is loaded.
                            var old = GPUSignalType.UIItems.Where(x => x is GPUSignalType).FirstOrDefault(x => (x as GPUSignalType).Title.ToLower() == value.ToLower()) as GPUSignalType;
                            if(old != null)
                            {
                                target.SignalType = old;

                                return;
                            }
                        }
                    }

                    break;

                case "bitrate":
                    {
                        int i;
                        if (Int32.TryParse(value, out i) == true)
                        {
                            target.Bitrate = i;

                            return;
                        }
                    }
                    break;

                case "codec":
                    {
                        GPUCodecEnum en;
                        // Enum.TryParse matches member names case-sensitively and also accepts
                        // numeric strings.
                        if (String.IsNullOrEmpty(value) == false && Enum.TryParse(value, out en) == true)
                        {
                            target.Codec = en;

                            return;
                        }
                    }
                    break;

                case "audio_bitrate":
                    {
                        int i;
                        if (Int32.TryParse(value, out i) == true)
                        {
                            target.AudioBitrate = i;

                            return;
                        }
                    }
                    break;

                case "audio_channels":
                    {
                        int i;
                        if (Int32.TryParse(value, out i) == true)
                        {
                            target.AudioChannels = i;

                            return;
                        }
                    }
                    break;
            }

        }

        private static Object _lockStatic = new Object();

        /// <summary>
        /// One record model shared by all recorders; each row uses the output at its local index
        /// within it.
        /// </summary>
        private static Framework.UI.Video.HardwareCodecs.Switcher.Record _switcherRecord = new Framework.UI.Video.HardwareCodecs.Switcher.Record();

        /// <summary>
        /// Built by the first constructor and reused by every later recorder.
        /// </summary>
        private static IRecordSource[] _sourcesStatic;

        public bool HasOptions 
        { 
            get 
            {
                return true;
            } 
        }

        GPURecorderProperties _options;
        public Framework.UI.DialogModel Options
        {
            get
            {
                // Creates default options on first read; a value that isn't GPURecorderProperties
                // is stored as null, so the next read creates fresh defaults.
                return HasOptions == false ? null : _options == null ? _options = new GPURecorderProperties() : _options;
            }
            set
            {
                _options = value as GPURecorderProperties;
            }
        }


        /// <summary>
        /// Every source and check state is accepted.
        /// </summary>
        public bool CanSetCheck(IRecordSource source, bool isChecked, bool noISO)
        {
            return true;
        }
    }
}
