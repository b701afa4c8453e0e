/*
 * Drives one streaming channel by configuring one output of a shared switcher record object with
 * H.264 video, audio and one muxer per selected destination. When live destinations are selected,
 * it also launches an external ffmpeg-based RTMP helper whose command line is built from the
 * stream muxer's named-pipe filename. StartStreaming validates the controller's presets, clamps
 * resolution and frame rate, and writes the output settings inside a change block. It then hands
 * the process launch to a background thread. Muxer status events drive IsEncoding and the
 * controller's IsStreaming and push frame counts to the UI, while the helper's stderr and exit are
 * watched for errors. StopStreaming releases the muxers and the process, runs post-stop hooks on
 * the presets and may call StartStreaming again to restart a stream that ran long enough.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;

using FrameWork.Communication3.CLR;
using FrameWork.Win32Utilities;
using Utilities = FrameWork.Win32Utilities.Utilities;
using Framework.UI.Localization;
using Framework.UI.Video;
using Framework.UI.Video.HardwareCodecs.Switcher;
using Components.UI.Config;
using Components.UI.VideoControls;

using e_codec_profile = FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.e_codec_profile;
using e_container_format = FrameWork.Data.HardwareCodecs.muxer.Types.settings.Types.e_container_format;
using e_codec_status = FrameWork.Data.HardwareCodecs.switcher.Types.@record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.Types.e_codec_status;
using StatusType = Framework.UI.Video.HardwareCodecs.Switcher.RecordOutput.Muxer.StatusType;

namespace Components.UI.RemoteStreaming
{
    public class GPUStreamer
    {
        /// <summary>
        /// Static, so every GPUStreamer instance shares this one record object. Each instance
        /// writes only Outputs[controller.Index], and every edit goes through a ChangeBlock with a
        /// ChangedAndSync retry loop.
        /// </summary>
        static Framework.UI.Video.HardwareCodecs.Switcher.Record _switcherRecord = new Framework.UI.Video.HardwareCodecs.Switcher.Record();
        
        /// <summary>
        /// File-recording muxers created by the last StartStreaming pass. StopStreaming walks this
        /// list to collect their filenames, detach H264_File_Status_PropertyChanged and set them
        /// INACTIVE.
        /// </summary>
        List<Framework.UI.Video.HardwareCodecs.Switcher.RecordOutput.Muxer> _RecordMuxers = new List<Framework.UI.Video.HardwareCodecs.Switcher.RecordOutput.Muxer>();

        /// <summary>
        /// Muxer feeding the live stream; it carries the pipe filename and
        /// H264_Status_PropertyChanged. StopStreaming sets it back to null, so the next start
        /// builds a new one.
        /// </summary>
        private Framework.UI.Video.HardwareCodecs.Switcher.RecordOutput.Muxer _StreamMuxer = null;

        StreamController _controller = null;
        /// <summary>
        /// Prefix for the stream muxer's output name; StartStreaming appends DateTime.Now.Ticks, so
        /// every start, restarts included, gets a distinct pipe name.
        /// </summary>
        const string pipe_prefix = @"\\.\pipe\gpustream";
        Process _process = null;

        private string _stream_pipe_filename;
        /// <summary>
        /// Message for callers, set when StartStreaming returns false or when the launch thread
        /// fails to start the encoder or the helper.
        /// </summary>
        public string Error { get; set; }
        /// <summary>
        /// Holds the first ffmpeg stderr error of a run. When non-empty it blocks FFmpegExited from
        /// acting and is passed as a failure flag to each preset's PostStopAPIExec. It is also
        /// shown to the user when StopStreaming does not restart.
        /// </summary>
        private string _error = string.Empty;

        /// <summary>
        /// Milliseconds LauchFFMPEG spins waiting for IsEncoding to turn true before reporting that
        /// the encoder did not start.
        /// </summary>
        const int SWITCHER_RECORD_START_TIMEOUT = 7000;   // to allow for time to droplets to sync up after offline
        /// <summary>
        /// Milliseconds StopStreaming lets the helper exit on its own before killing it.
        /// </summary>
        const int FFMPEG_EXIT_TIMEOUT = 20000;      // be generous to allow it to complete uploading of chunk.
        /// <summary>
        /// Seconds of connected streaming required: StopStreaming restarts only when streamTime
        /// exceeds it, and FFmpegExited shows the unknown-error notice when streamTime is at or
        /// below it.
        /// </summary>
        const int MIN_STREAM_TIME_FOR_RESTART = 30;        // seconds
        /// <summary>
        /// 4 * 3600 = 14400 seconds; at or beyond this streamTime, the preset with the special name
        /// always gets PostStopAPIExec, even on a restart.
        /// </summary>
        const int FACEBOOK_MAX_TIME = (4 * 3600);           // seconds


        const int ERROR_MSG_TIMEOUT = 5000;
        const int RESTART_WAIT_TIME = 5000;       
        /// <summary>
        /// True only while StopStreaming is inside its nested StartStreaming(controller, true)
        /// call.
        /// </summary>
        public bool InRestart { get; set; } = false;
        public bool AbortRestart { get; set; } = false;

        /// <summary>
        /// Set by the muxer State handlers (true only for ACTIVE) and cleared first thing in
        /// StopStreaming. LauchFFMPEG waits for it, and the NumFrames handlers and FFmpegExited
        /// ignore events while it is false.
        /// </summary>
        public bool IsEncoding { get; set; } = false;

        /// <summary>
        /// Reads output 0 of the shared record, not this instance's Outputs[controller.Index];
        /// returns 0 when the list is empty or its first entry is null.
        /// </summary>
        public int SelectedAudioOutput
        {
            get 
            {
                if((_switcherRecord.Outputs.Count > 0)&&(_switcherRecord.Outputs[0] != null))
                {
                    return _switcherRecord.Outputs[0].AudioOutputIndex; 
                }
                return 0;
            }
        }

        string applicationPath = null;

        /// <summary>
        /// One ErrorList rule: a stderr line matches when it contains cSearch1 and, if cSearch2 is
        /// non-empty, also cSearch2. ErrorString is a LocalizedString resource key; when it is null
        /// or empty, the matched line itself becomes the error text.
        /// </summary>
        struct searchStrings
        {
            public string cSearch1;
            public string cSearch2;
            public string ErrorString;
        }


        public GPUStreamer()
        {
            string Utility = @"ffmpegrtmp.x64.exe";
            string current = @"C:\";
            DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            if (d != null)
            {
                current = d.FullName;
            }
            this.applicationPath = current + Utility;
            if (!File.Exists(this.applicationPath))
            {
                this.applicationPath = current + @"bin64\utilities\" + Utility;
            }
            if (!File.Exists(this.applicationPath))
            {
                this.applicationPath = current + @"utilities\" + Utility;
            }
            if (!File.Exists(this.applicationPath))
            {
                this.applicationPath = current + @"..\..\Common\Bin\Debug\Utilities\" + Utility;
            }

            IsEncoding = false;
            _process = null;
        }

        /// <summary>
        /// Returns false with Error set when nothing is selected, a record path is invalid, the
        /// helper is missing or the stream arguments are invalid. Otherwise it writes the switcher
        /// output and returns true. For live streams, true only means the launch thread was
        /// started, because the process is started asynchronously. restart keeps the timecode's
        /// frame count running across the restart.
        /// </summary>
        public bool StartStreaming(StreamController controller, bool restart = false)
        {
            // Both error fields are cleared, so a leftover _error from a previous run cannot block
            // FFmpegExited or be reported again by StopStreaming.
            _error = string.Empty;
            Error = string.Empty;
            _controller = controller;

            _stream_pipe_filename = pipe_prefix + DateTime.Now.Ticks.ToString();

            List<ViewModels.StreamConnectionPreset> steam_lst = controller.GetSelectedItems(eItemType.StreamItems);
            List<ViewModels.StreamConnectionPreset> record_lst = controller.GetSelectedItems(eItemType.RecordItems);

            if ((steam_lst.Count == 0) && (record_lst.Count == 0))
            {
                this.Error = LocalizedString.GetStringResource("NothingToStreamPleaseCheckYourSelectedStreamSettings");
                return false;
            }

            if((steam_lst.Count == 0) && (controller.IsArchiveStreamEnabled) && (!string.IsNullOrEmpty(controller.GetArchiveFilename())))
            {
                this._stream_pipe_filename = controller.GetArchiveFilename();
            }

            // Clears paths from any previous run, so a preset skipped by the break below keeps no
            // stale path.
            record_lst.ForEach((preset) => { preset.ResolvedRecordPath = string.Empty; });
            foreach (ViewModels.StreamConnectionPreset rs in record_lst)
            {
                string recordUrl = rs.GenerateBroadcastUrl();
                if (recordUrl == "#ERROR#")
                {
                    rs.ResolvedRecordPath = string.Empty;
                    this.Error = LocalizedString.GetStringResource("RecordFilenameIsInvalid");
                    // Stops the loop at the first invalid path. Presets after it keep an empty
                    // ResolvedRecordPath, and the start is refused below regardless.
                    break;
                }

                if (recordUrl.StartsWith("file://"))
                {
                    recordUrl = recordUrl.Replace("file://", "");
                }
                // With more than one record preset, each resolved path is created as an empty file
                // before the next preset's URL is generated, and creation errors are ignored. The
                // loop below deletes these placeholders again once every path is resolved.
                if (record_lst.Count > 1)
                {
                    try
                    {
                        File.Create(recordUrl).Close();
                    }
                    catch { }
                }

                Utilities.FrameworkDebugOutput(string.Format("record file: {0}", recordUrl), "STREAM" + controller.Index.ToString());
                rs.ResolvedRecordPath = recordUrl;
            }
            if (record_lst.Count > 1)
            {
                foreach (ViewModels.StreamConnectionPreset rs in record_lst)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(rs.ResolvedRecordPath) && File.Exists(rs.ResolvedRecordPath))
                        {
                            File.Delete(rs.ResolvedRecordPath);
                        }
                    }
                    catch { }
                } 
            }
            // A non-empty Error from the record loop refuses the start, after the placeholder
            // files have been removed.
            if (!string.IsNullOrEmpty(this.Error))
            {
                return false;
            }

            // The helper executable and the controller's stream arguments matter only when live
            // destinations are selected; record-only sessions skip both checks.
            if (steam_lst.Count > 0)
            {
                if (!File.Exists(applicationPath))
                {
                    this.Error = LocalizedString.GetStringResource("UnableToLaunchRTMPProcess");
                    return false;
                }
                // The controller's own validation message is preferred; an empty one falls back to
                // the generic broadcast URL message.
                if (!controller.StreamArgumentsValid())
                {
                    if (!string.IsNullOrEmpty(controller.Error))
                    {
                        this.Error = controller.Error;
                    }
                    else
                    {
                        this.Error = LocalizedString.GetStringResource("MissingOrInvalidBroadcastURLorStreamID");
                    }
                    return false;
                }
            }

            // Frame size is capped at the switcher's resolution. For example, a 1920x1080 profile
            // on a 1280x720 switcher becomes 1280x720, and the user is notified at medium
            // priority.
            int xres = controller.SelectedProfile.Framesize.FrameWidth;
            int yres = controller.SelectedProfile.Framesize.FrameHeight;

            if (xres > SwitcherProperties.XRes)
            {
                xres = SwitcherProperties.XRes;
            }
            if (yres > SwitcherProperties.YRes)
            {
                yres = SwitcherProperties.YRes;
            }

            if ((xres != controller.SelectedProfile.Framesize.FrameWidth) || (yres != controller.SelectedProfile.Framesize.FrameHeight))
            {
                string sResolutionLimitMessage = LocalizedString.GetStringResource("StreamingResolutionHasBeenLimitedToSession");
                NotificationSystem.Instance.AddMessage(sResolutionLimitMessage, PriorityLevel.Medium);
            }

            // ffmpeg really doesn't like frame sizes which are not multiples of 8

            xres = (xres + 7) & ~0x7;
            // (n + 7) & ~7 rounds up to the next multiple of 8: 1366 becomes 1368 and 1082 becomes
            // 1088, while 1280 and 720 stay unchanged.
            yres = (yres + 7) & ~0x7;

            // Compares against the profile again, so this log fires for a clamp, a rounding, or
            // both.
            if ((xres != controller.SelectedProfile.Framesize.FrameWidth) || (yres != controller.SelectedProfile.Framesize.FrameHeight))
            {
                Utilities.FrameworkDebugOutput(string.Format("adjusted resolution: xres={0} yres={1}", xres, yres), "STREAM" + controller.Index.ToString());
            }

            // Kept in fields because the UI-thread lambda below may lower them, and the NumFrames
            // handlers later send them with every frame-count update.
            framerateNumerator = _controller.SelectedProfile.Framerate.Numerator;
            framerateDenominator = _controller.SelectedProfile.Framerate.Denominator;

            // Dispatcher.Invoke is synchronous, so the adjusted frame rate is in the fields before
            // the switcher output is written below.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (System.Action)(() =>
            {

                // A fresh start zeroes the count. A restart folds the current count into
                // FrameCountOffset, which the NumFrames handlers add to the muxer's count. For
                // example, a restart at FrameCount 9000 gives offset 9000, and a later NumFrames
                // of 30 shows 9030.
                if (!restart)
                {
                    _controller.Timecode.FrameCount = 0;
                    _controller.Timecode.FrameCountOffset = 0;
                }
                else
                {
                    _controller.Timecode.FrameCountOffset = _controller.Timecode.FrameCount;
                    _controller.Timecode.FrameCount = 0;
                }

                // When switcher properties are known, a profile faster than the switcher is
                // replaced by the switcher's own numerator and denominator; a 60/1 profile on a
                // 30000/1001 switcher becomes 30000/1001. Slower profiles are kept.
                if(SwitcherProperties.PropertiesSet && (((double)framerateNumerator/framerateDenominator) > SwitcherProperties.Framerate))
                {
                    framerateNumerator = SwitcherProperties.FramerateNumerator;
                    framerateDenominator = SwitcherProperties.FramerateDenominator;
                }

                // Announces the stream with FrameCount, which is 0 at this point in both branches,
                // and the final frame rate.
                using (Xml xml = new Xml(new XElement("stream",
                                                        new XAttribute("id", _controller.Index),
                                                        new XAttribute("no_frames", _controller.Timecode.FrameCount),
                                                        new XAttribute("frame_rate_n", framerateNumerator),
                                                        new XAttribute("frame_rate_d", framerateDenominator)).ToString()))
                {
                    xml.Send("UI|streaming:response");
                }
            }));

            // The body may run several times, because it repeats until ChangedAndSync(cb) returns
            // true. Each pass must therefore rebuild the same state, which is why the Muxers list
            // and _RecordMuxers are cleared before muxers are added again.
            using (Framework.UI.Video.RootViewModel.ChangeBlock cb = new Framework.UI.Video.RootViewModel.ChangeBlock(_switcherRecord))
            {
                do
                {
                    // Pads Outputs until controller.Index is a valid position. For example, Index
                    // 2 with one existing output adds two defaults, each with video and audio
                    // index 0.
                    while (_switcherRecord.Outputs.Count <= controller.Index)
                    {
                        Framework.UI.Video.HardwareCodecs.Switcher.RecordOutput output_item = _switcherRecord.AddDefaultItemToList("Outputs") as Framework.UI.Video.HardwareCodecs.Switcher.RecordOutput;
       
                        if (output_item != null)
                        {
                            output_item.VideoOutputIndex = 0;
                            output_item.AudioOutputIndex = 0;

                        }
                    }

                    Framework.UI.Video.HardwareCodecs.Switcher.RecordOutput output = _switcherRecord.Outputs[controller.Index];  

                    // Only when the is_mds feature setting equals "true", compared
                    // case-insensitively, are AGC and level set: AGC from the controller and the
                    // level from a ratio of 1.0.
                    if (string.Compare(FrameWork.Versions.CLR.Access.Setting(@"/features/is_mds"), "true", true) == 0)
                    {
                        output.AudioSettings.AGC = controller.IsAGCEnabled;
                        output.AudioSettings.LevelDB = (float)AudioUtilities.RatioToDB(1.0);
                    }

                    // Audio is always stereo; the profile's audio bitrate is multiplied by 1000,
                    // so 128 becomes 128000.
                    output.AudioCodecSettings.NumChannels = 2;
                    output.AudioCodecSettings.Bitrate = controller.SelectedProfile.AudioBitrate * 1000;
                    output.AudioCodecSettings.SampleRate = controller.SelectedProfile.SampleRate;

                    string clog = "unknown";
                    // A profile outside these three leaves CodecProfile as it was and logs
                    // "unknown".
                    switch (controller.SelectedProfile.Profile)
                    {
                        case ViewModels.H264Profile.Baseline:
                            clog = "Baseline";
                            output.VideoCodecSettings.CodecProfile = e_codec_profile.BASELINE;
                            break;
                        case ViewModels.H264Profile.Main:
                            clog = "Main";
                            output.VideoCodecSettings.CodecProfile = e_codec_profile.MAIN;
                            break;
                        case ViewModels.H264Profile.High:
                            clog = "High";
                            output.VideoCodecSettings.CodecProfile = e_codec_profile.HIGH;
                            break;
                    }
                    // These are the possibly clamped values from the UI-thread step, not
                    // necessarily the profile's.
                    output.VideoCodecSettings.Framerate.N = framerateNumerator;
                    output.VideoCodecSettings.Framerate.D = framerateDenominator;
                    output.VideoCodecSettings.XRes = xres;
                    output.VideoCodecSettings.YRes = yres;
                    output.VideoCodecSettings.AverageBitrate = controller.SelectedProfile.VideoBitrate * 1000;
                    // Peak bitrate is 10% above average: a VideoBitrate of 4000 gives 4000000
                    // average and 4400000 maximum, truncated to int.
                    output.VideoCodecSettings.MaxBitrate = (int)((controller.SelectedProfile.VideoBitrate * 1000) * 1.1);

                    Utilities.FrameworkDebugOutput(string.Format("Start Streaming at {0}x{1}, {2}/{3} fps. VideoBitrate: {4} Profile: {5}",
                                                                    output.VideoCodecSettings.XRes, output.VideoCodecSettings.YRes, 
                                                                    output.VideoCodecSettings.Framerate.N, output.VideoCodecSettings.Framerate.D, 
                                                                    controller.SelectedProfile.VideoBitrate, clog), "STREAM" + _controller.Index.ToString());

                    // Muxers from any earlier pass or session are removed before the selected ones
                    // are added.
                    output.Clear("Muxers");
                    _RecordMuxers.Clear();

                    if (steam_lst.Count > 0)
                    {
                        // A new stream muxer is made when there is none or the existing one is no
                        // longer in this output's Muxers. The old one's handler is detached first,
                        // so it can no longer change IsEncoding.
                        if((_StreamMuxer == null) || (!output.Muxers.Contains(_StreamMuxer)))
                        {
                            if(_StreamMuxer != null)
                            {
                                _StreamMuxer.Status.PropertyChanged -= H264_Status_PropertyChanged;
                            }
                            _StreamMuxer = output.AddDefaultItemToList("Muxers") as Framework.UI.Video.HardwareCodecs.Switcher.RecordOutput.Muxer;
                            if (_StreamMuxer != null)
                            {
                                _StreamMuxer.Status.PropertyChanged += H264_Status_PropertyChanged;
                                _StreamMuxer.MuxerSettings.Format = e_container_format.FLV;
                                _StreamMuxer.Filename = this._stream_pipe_filename;
                            }
                        }
                    }

                    // One AVI_CODEC_INTERLEAVED muxer per record preset, writing to the path
                    // resolved earlier. Each is tracked in _RecordMuxers so StopStreaming can
                    // release it.
                    record_lst.ForEach((Item) =>
                    {
                        string filename = Item.ResolvedRecordPath;
                        Framework.UI.Video.HardwareCodecs.Switcher.RecordOutput.Muxer muxer = output.AddDefaultItemToList("Muxers") as Framework.UI.Video.HardwareCodecs.Switcher.RecordOutput.Muxer;
                        if (muxer != null)
                        {
                            _RecordMuxers.Add(muxer);
                            muxer.Status.PropertyChanged += H264_File_Status_PropertyChanged;

                            muxer.MuxerSettings.Format = e_container_format.AVI_CODEC_INTERLEAVED;
                            muxer.Filename = filename;
                        }
                    });
                } while (!_switcherRecord.ChangedAndSync(cb));
            }

            // Record-only sessions need no external process; IsStreaming then follows the file
            // muxers' State events.
            if (steam_lst.Count == 0)
            {
                return true;
            }

            if(_StreamMuxer != null)
            {
                // The controller builds the command line from the stream muxer's pipe filename.
                // LauchFFMPEG starts the process on its own thread, and this method returns before
                // that happens.
                string command_line = controller.GenerateStreamCommandLine(_StreamMuxer.Filename);

                Utilities.FrameworkDebugOutput("commandline: [redacted]", "STREAM" + controller.Index.ToString());

                LauchFFMPEG(command_line, controller);
            }
            return true;
        }

        /// <summary>
        /// ffmpeg_start_time is the timecode's OffsetTime at launch. stream_connected_offset stays
        /// 0 until the first stderr line containing both frame= and time=, then becomes CurrentTime
        /// minus ffmpeg_start_time. streamTime elsewhere is CurrentTime minus this value, or 0
        /// while it is still zero.
        /// </summary>
        private double ffmpeg_start_time = 0;
        private double stream_connected_offset = 0;

        private int framerateNumerator = 0;
        private int framerateDenominator = 0;

        /// <summary>
        /// Raised when the helper process ends. It acts only if the encoder is still on, the
        /// controller still streams and no stderr error was recorded, because a recorded error has
        /// already started StopStreaming. The restart decision itself is left to StopStreaming.
        /// </summary>
        private void FFmpegExited(object sender, EventArgs Args)
        {
            Utilities.FrameworkDebugOutput(string.Format("ffmpeg process {0} exitted. IsStreaming {1}, error '{2}'", ((Process)sender).Id, _controller.IsStreaming, _error), "STREAM" + _controller.Index.ToString());

            double streamTime = 0;
            if(stream_connected_offset > 0)
            {
                streamTime = _controller.Timecode.CurrentTime - this.stream_connected_offset;
            }

            if ((IsEncoding)&&(_controller.IsStreaming)&&(string.IsNullOrEmpty(this._error)))
            {
                
                // For example, a run that connected for 12 seconds shows the notice, and
                // StopStreaming will not restart it; a 300-second run is restarted without a
                // notice.
                if (streamTime <= MIN_STREAM_TIME_FOR_RESTART)
                {
                    this.Error = LocalizedString.GetStringResource("StreamingColonUnknownErrorPeriod");
                    NotificationSystem.Instance.AddMessage(Error, PriorityLevel.High);
                }
                StopStreaming(_controller, true);
            }
        }
 
        /// <summary>
        /// Called from FFmpegExited, the stderr and codec-error threads, LauchFFMPEG's failure
        /// paths and public callers. The order matters: IsEncoding is cleared first, so an exit
        /// during the wait below is ignored by FFmpegExited. Then muxers are released, the process
        /// is waited on or killed, and preset hooks run before any restart.
        /// </summary>
        public void StopStreaming(StreamController controller, bool restart = true)
        {
            Utilities.FrameworkDebugOutput("StopStreaming - restart = " + restart.ToString(), "STREAM" + controller.Index.ToString());

            IsEncoding = false;

            // Record filenames are captured before they are blanked, so they can be passed to
            // SetRecordLevel after the session ends; the HashSet drops duplicates.
            HashSet<string> newlyRecordedFiles = new HashSet<string>();

            using (Framework.UI.Video.RootViewModel.ChangeBlock cb = new Framework.UI.Video.RootViewModel.ChangeBlock(_switcherRecord))
            {
                do
                {
                    // Handlers are detached before State is set to INACTIVE, so they cannot react
                    // to this method's own state change.
                    if(_StreamMuxer != null)
                    {
                        _StreamMuxer.Filename = string.Empty;
                        _StreamMuxer.Status.PropertyChanged -= H264_Status_PropertyChanged;
                        _StreamMuxer.Status.State = e_codec_status.INACTIVE;
                    }
                    _RecordMuxers.ForEach((Item) => 
                    { 
                        if(Item != null)
                        { 
                            newlyRecordedFiles.Add(Item.Filename);
                            Item.Filename = string.Empty; 
                            Item.Status.PropertyChanged -= H264_File_Status_PropertyChanged;
                            Item.Status.State = e_codec_status.INACTIVE;
                        }
                    });
                } while (!_switcherRecord.ChangedAndSync(cb));
            }

            // Forgetting the muxer makes the next StartStreaming add a fresh one.
            _StreamMuxer = null;

            bool IsRunning = false;
            // HasExited throws when no process was ever started, for example after a failed Start,
            // so the check is guarded and treated as not running.
            try
            {
                IsRunning = (_process != null) && (_process.HasExited == false);
            }
            catch { }
            
            if (IsRunning)
            {
                _process.WaitForExit(FFMPEG_EXIT_TIMEOUT);
            }

            try
            {
                IsRunning = (_process != null) && (_process.HasExited == false);
            }
            catch { }
            // Still running after the 20-second wait: Exited is unsubscribed before Kill, so the
            // kill does not re-enter FFmpegExited and start another StopStreaming.
            if (IsRunning)
            {
                Utilities.FrameworkDebugOutput("StopStreaming - ffmpeg did not exit.", "STREAM" + controller.Index.ToString());
                _process.Exited -= FFmpegExited;
                _process.Kill();
            }
            _process = null;

            Utilities.FrameworkDebugOutput("StopStreaming - elapsed time: " + controller.Timecode.CurrentTime.ToString(), "STREAM" + controller.Index.ToString());

            Utilities.FrameworkDebugOutput("restart check time: " + (controller.Timecode.CurrentTime - this.stream_connected_offset).ToString(), "STREAM" + controller.Index.ToString());


            // Connected time of this run in timecode seconds; it stays 0 if the helper never
            // printed a progress line.
            double streamTime = 0;
            if (stream_connected_offset > 0)
            {
                streamTime = controller.Timecode.CurrentTime - this.stream_connected_offset;
            }

            // Every selected stream preset gets PostStopAPIExec, with a flag telling whether
            // _error is set. The exception is the specially named preset on a restart: it is
            // called only when streamTime is under MIN_STREAM_TIME_FOR_RESTART. That limit does
            // not apply once the run reached FACEBOOK_MAX_TIME; then it is always called.
            foreach (ViewModels.StreamConnectionPreset rs in controller.GetSelectedItems(eItemType.StreamItems))
            {
                if (rs.Name == "Facebook" && (streamTime >= FACEBOOK_MAX_TIME))
                {
                    rs.PostStopAPIExec(!string.IsNullOrEmpty(_error));
                }
                else if(rs.Name == "Facebook" && restart)
                {
                    if(streamTime < MIN_STREAM_TIME_FOR_RESTART)
                    {
                        rs.PostStopAPIExec(!string.IsNullOrEmpty(_error));
                    }
                }
                else
                {
                    rs.PostStopAPIExec(!string.IsNullOrEmpty(_error));
                }
            }

            // Restarts only when asked to and connected for more than 30 seconds. IsStreaming is
            // set true before the nested StartStreaming and then to its result, so a refused
            // restart ends the channel.
            if(restart && (streamTime > MIN_STREAM_TIME_FOR_RESTART))
            {
                this.InRestart = true;
                controller.IsStreaming = true;
                controller.IsStreaming = StartStreaming(controller, true);

                this.InRestart = false;
            }
            else
            {
                // Final stop: the channel is marked idle, and any recorded ffmpeg error is shown
                // at high priority.
                controller.IsStreaming = false;

                if (!string.IsNullOrEmpty(_error))
                {
                    NotificationSystem.Instance.AddMessage(_error, PriorityLevel.High);
                }
            }
            // Record files from the ended session get SetRecordLevel(filename, 20); blank names
            // are skipped.
            foreach(string filename in newlyRecordedFiles)
            {
                if(!string.IsNullOrEmpty(filename))
                {
                    
                    FrameWork.Win32Utilities.Utilities.SetRecordLevel(filename, 20);
                }
            }
        }

        /// <summary>
        /// Starts the helper on a background STA thread and returns at once. The thread first waits
        /// up to SWITCHER_RECORD_START_TIMEOUT for a State ACTIVE event to set IsEncoding, so the
        /// helper starts only after a muxer on this output reports ACTIVE. If that never happens,
        /// or the process cannot be started, it notifies the channel and calls StopStreaming
        /// without restart.
        /// </summary>
        private void LauchFFMPEG(string command_line, StreamController controller)
        {
            Thread thread = new Thread(() => {

                Utilities.FrameworkDebugOutput("StartStreaming - wait for switcher.record.", "STREAM" + controller.Index.ToString());

                if (!SpinWait.SpinUntil(() => IsEncoding, SWITCHER_RECORD_START_TIMEOUT))
                {

                    Error = "Encoder did not start.";

                    string sChannel = LocalizedString.GetStringResource("StreamingChannel");
                    // Messages name the channel one-based: Index 0 shows as channel 1.
                    string message = string.Format("{0} {1}: {2}", sChannel, controller.Index + 1, Error);
                    NotificationSystem.Instance.AddMessage(message, PriorityLevel.High);

                    StopStreaming(controller, false);
                    return;
                }

                // Hidden, shell-less start with redirected output, so stderr can be read line by
                // line through ErrorDataReceived.
                ProcessStartInfo process = new ProcessStartInfo();
                process.WorkingDirectory = Path.GetDirectoryName(applicationPath);
                process.FileName = applicationPath;
                process.Arguments = command_line;

                process.WindowStyle = ProcessWindowStyle.Hidden;
                process.CreateNoWindow = true;
                process.ErrorDialog = false;
                process.UseShellExecute = false;
                process.RedirectStandardOutput = true;
                process.RedirectStandardError = true;

                // Exited is hooked and EnableRaisingEvents set before Start, so an early exit
                // still reaches FFmpegExited.
                _process = new Process();
                _process.EnableRaisingEvents = true;
                _process.Exited += FFmpegExited;

                // Runs on a background thread for each stderr line; a null Data marks the end of
                // the stream and is ignored. Progress lines set the connected offset once. Other
                // lines are matched against ErrorList only while no error is recorded, so only the
                // first match of a run stops the stream.
                _process.ErrorDataReceived += (sender, dataArgs) =>
                {
                    if (dataArgs.Data != null)
                    {
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("({0}) {1}", ((Process)sender).Id, dataArgs.Data), "STREAM" + controller.Index.ToString());

                        if(dataArgs.Data.Contains("frame=") && dataArgs.Data.Contains("time="))
                        {
                            // this indicates that streaming has started.
                            if(this.stream_connected_offset == 0)
                            {
                                stream_connected_offset = controller.Timecode.CurrentTime - this.ffmpeg_start_time;
                            }
                        }
                        else
                        {

                            if (string.IsNullOrEmpty(_error))
                            {
                                // ErrorList is scanned in order, and the first matching rule wins.
                                // For example, a socket-connect failure line that also contains
                                // 10060 hits the rule keyed ConnectionToServerTimedOut before the
                                // generic CannotConnectToRTMPServer rule.
                                for (int i = 0; i < ErrorList.Length; i++)
                                {
                                    if (dataArgs.Data.Contains(ErrorList[i].cSearch1))
                                    {
                                        if (string.IsNullOrEmpty(ErrorList[i].cSearch2) || (dataArgs.Data.Contains(ErrorList[i].cSearch2)))
                                        {
                                            if (!string.IsNullOrEmpty(ErrorList[i].ErrorString))
                                            {
                                                _error = LocalizedString.GetStringResource(ErrorList[i].ErrorString);
                                            }
                                            else
                                            {
                                                // Rules without a resource key show the raw line cut
                                                // to at most 250 characters: a 300-character line
                                                // shows its first 250.
                                                _error = dataArgs.Data.Substring(0, Math.Min(dataArgs.Data.Length, 250));
                                            }

                                            string sChannel = LocalizedString.GetStringResource("StreamingChannel");
                                            _error = string.Format("{0} {1}: {2}", sChannel, _controller.Index + 1, _error);
                                            
                                            // StopStreaming runs on its own thread with the
                                            // default restart=true, so this callback returns at
                                            // once instead of waiting through StopStreaming's wait
                                            // for the process to exit.
                                            Thread thread2 = new Thread(() => { StopStreaming(controller); }) { IsBackground = true, Name = @"GPUStreamer:StopStreaming" };
                                            thread2.SetApartmentState(ApartmentState.STA);
                                            thread2.Start();


                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
                // Start failures are swallowed; they surface below, because HasExited then throws
                // or reports an exit, leaving IsRunning false.
                try
                {
                    _process.StartInfo = process;
                    _process.Start();
                    _process.BeginErrorReadLine();
                }
                catch { }
                // Start time is taken after the process was started, and the connected offset is
                // reset for this run.
                ffmpeg_start_time = controller.Timecode.OffsetTime;
                stream_connected_offset = 0;

                bool IsRunning = false;
                try
                {
                    IsRunning = (_process != null) && (_process.HasExited == false);
                }
                catch { }
                // Not running right after Start covers both a failed Start and an immediate exit;
                // either way the channel stops without restart.
                if (!IsRunning)
                {
                    Error = LocalizedString.GetStringResource("UnableToLaunchRTMPProcess");

                    string sChannel = LocalizedString.GetStringResource("StreamingChannel");
                    string message = string.Format("{0} {1}: {2}", sChannel, controller.Index + 1, Error);
                    NotificationSystem.Instance.AddMessage(message, PriorityLevel.High);

                    StopStreaming(controller, false);
                }
            }) { IsBackground = true, Name = @"GPUStreamer:LaunchFFPEG" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            return;
        }

        /// <summary>
        /// Status events of the stream muxer. NumFrames updates are marshalled to the UI thread to
        /// advance the timecode and resend the stream message. State drives IsEncoding and
        /// IsStreaming, and CodecError notifies the user and stops the channel on a new thread.
        /// </summary>
        private void H264_Status_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            StatusType status = sender as StatusType;
            if (status != null)
            {
                if (e.PropertyName == "NumFrames")
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (System.Action)(() =>
                    {
                        // Zero counts, and events after StopStreaming cleared IsEncoding, are
                        // dropped. FrameCount includes the restart offset, so offset 9000 and
                        // NumFrames 250 give 9250.
                        if ((status.NumFrames != 0) && (IsEncoding))
                        {
                            _controller.Timecode.FrameCount = _controller.Timecode.FrameCountOffset + status.NumFrames;


                            using (Xml xml = new Xml(new XElement("stream",
                                                            new XAttribute("id", _controller.Index),
                                                            new XAttribute("no_frames", _controller.Timecode.FrameCount),
                                                            new XAttribute("frame_rate_n", framerateNumerator),
                                                            new XAttribute("frame_rate_d", framerateDenominator)).ToString()))
                            {
                                xml.Send("UI|streaming:response");
                            }
                        }
                    }));
                }
                else if (e.PropertyName == "State")
                {
                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("state: {0}", status.State), "STREAM" + _controller.Index.ToString());
                    // State changes are ignored while CodecError contains "Error submitting", so
                    // IsEncoding and IsStreaming keep their values then.
                    if(!status.CodecError.Contains("Error submitting"))
                    { 
                        _controller.IsStreaming = IsEncoding = (status.State == e_codec_status.ACTIVE);
                    }
                }
                else if (e.PropertyName == "CodecError")
                {

                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("error: {0}", status.CodecError), "STREAM" + _controller.Index.ToString());

                    string sChannel = LocalizedString.GetStringResource("StreamingChannel");
                    string msg = string.Format("{0} {1}: Codec error - {2}", sChannel, _controller.Index + 1, status.CodecError);
                    sChannel = LocalizedString.GetStringResource("StreamingChannel");
                    msg = string.Format("{0} {1}: {2}", sChannel, _controller.Index + 1, msg);

                    // A bandwidth error stops without restart. Any other codec error asks
                    // StopStreaming to restart, which it does only after more than 30 connected
                    // seconds.
                    bool bRetry = !status.CodecError.Contains("Insufficient bandwidth for stream");

                    NotificationSystem.Instance.AddMessage(msg, PriorityLevel.High);
                    Thread thread2 = new Thread(() => { StopStreaming(_controller, bRetry); }) { IsBackground = true, Name = @"GPUStreamer:StopStreaming" };
                    thread2.SetApartmentState(ApartmentState.STA);
                    thread2.Start();
                }
            }
        }

        /// <summary>
        /// Same handling for the file-recording muxers, except that State always updates IsEncoding
        /// and IsStreaming, with no CodecError check. All muxers of this output share these two
        /// flags, so the last State event from any of them, stream or file, decides both.
        /// </summary>
        private void H264_File_Status_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            StatusType status = sender as StatusType;
            if (status != null)
            {
                if (e.PropertyName == "NumFrames")
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (System.Action)(() =>
                    {

                        if ((status.NumFrames != 0) && (IsEncoding))
                        {
                            _controller.Timecode.FrameCount = _controller.Timecode.FrameCountOffset + status.NumFrames;

                            using (Xml xml = new Xml(new XElement("stream",
                                                            new XAttribute("id", _controller.Index),
                                                            new XAttribute("no_frames", _controller.Timecode.FrameCount),
                                                            new XAttribute("frame_rate_n", framerateNumerator),
                                                            new XAttribute("frame_rate_d", framerateDenominator)).ToString()))
                            {
                                xml.Send("UI|streaming:response");
                            }
                        }
                    }));
                }
                else if (e.PropertyName == "State")
                {
                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("state: {0}", status.State), "STREAM" + _controller.Index.ToString());
                    _controller.IsStreaming = IsEncoding = (status.State == e_codec_status.ACTIVE);
                }
                else if (e.PropertyName == "CodecError")
                {
                    // Computed as for the stream muxer: only a bandwidth error prevents the
                    // restart request.
                    bool bRetry = !status.CodecError.Contains("Insufficient bandwidth for stream");

                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("error: {0}", status.CodecError), "STREAM" + _controller.Index.ToString());

                    string sChannel = LocalizedString.GetStringResource("StreamingChannel");
                    string msg = string.Format("{0} {1}: Codec error - {2}", sChannel, _controller.Index + 1, status.CodecError);
                    sChannel = LocalizedString.GetStringResource("StreamingChannel");
                    msg = string.Format("{0} {1}: {2}", sChannel, _controller.Index + 1, msg);

                    NotificationSystem.Instance.AddMessage(msg, PriorityLevel.High);
                    Thread thread2 = new Thread(() => { StopStreaming(_controller, bRetry); }) { IsBackground = true, Name = @"GPUStreamer:StopStreaming" };
                    thread2.SetApartmentState(ApartmentState.STA);
                    thread2.Start();
                }
            }
            
        }


        /// <summary>
        /// Rules checked top to bottom by the stderr handler, and the first match wins. That is why
        /// the socket-failure entries with a second string precede the generic entry with the same
        /// first string. ErrorString values are LocalizedString keys; a null key makes the matched
        /// line itself the message.
        /// </summary>
        static searchStrings[] ErrorList =
        {
            new searchStrings() { cSearch1 = "Video encoding failed",                                      cSearch2 = null, ErrorString = "VideoEncodingFailed"},
            new searchStrings() { cSearch1 = "RTMP_Connect0, failed to connect socket.",                   cSearch2 = "10061", ErrorString = "ConnectionRefusedByServer"},
            new searchStrings() { cSearch1 = "RTMP_Connect0, failed to connect socket.",                   cSearch2 = "10060", ErrorString = "ConnectionToServerTimedOut"},
            new searchStrings() { cSearch1 = "RTMP_Connect0, failed to connect socket.",                   cSearch2 = null, ErrorString = "CannotConnectToRTMPServer"},
            new searchStrings() { cSearch1 = "RTMP_Connect0, SOCKS negotiation failed.",                   cSearch2 = null, ErrorString = "CannotConnectToRTMPServer"},
            new searchStrings() { cSearch1 = "RTMP_Connect0, failed to create socket.",                    cSearch2 = null, ErrorString = "CannotConnectToRTMPServer"},

            new searchStrings() { cSearch1 = "Setting socket timeout to",                                  cSearch2 = "failed!", ErrorString = null},
            new searchStrings() { cSearch1 = "Setting socket send buffer to size",                         cSearch2 = "failed!", ErrorString = null},
            new searchStrings() { cSearch1 = "Setting socket TCP_NODELAY to",                              cSearch2 = "failed!", ErrorString = null},

            new searchStrings() { cSearch1 = "TLS_Connect failed",                                         cSearch2 = null, ErrorString = "CannotConnectPeriodTLSConnectFailed"},
            new searchStrings() { cSearch1 = "handshake failed.",                                          cSearch2 = null, ErrorString = "CannotConnectPeriodHandshakeFailed"},
            new searchStrings() { cSearch1 = "RTMP connect failed",                                        cSearch2 = null, ErrorString = "CannotConnectPeriodRTMPConnectToServerFailed"},
            new searchStrings() { cSearch1 = "wrong pubUser & pubPasswd for publisher auth",               cSearch2 = null, ErrorString = "AuthenticationFailedPeriodWrongCredentials"},
            new searchStrings() { cSearch1 = "need to set pubUser & pubPasswd for publisher auth",         cSearch2 = null, ErrorString = "AuthenticationRequired"},
            new searchStrings() { cSearch1 = "Authentication failed: wrong password",                     cSearch2 = null, ErrorString = null},
            new searchStrings() { cSearch1 = "Authentication failed: no such user",                        cSearch2 = null, ErrorString = null},
            new searchStrings() { cSearch1 = "Authentication failed: unknown auth mode:",                  cSearch2 = null, ErrorString = null},
            new searchStrings() { cSearch1 = "PublisherAuth, Authentication failed",                       cSearch2 = null, ErrorString = "AuthenticationFailedPeriodWrongCredentials"},

            new searchStrings() { cSearch1 = "rtmp server sent error",                                     cSearch2 = null, ErrorString = null},
            new searchStrings() { cSearch1 = "rtmp server requested close",                                cSearch2 = null, ErrorString = null},
            new searchStrings() { cSearch1 = "RTMP send error",                                            cSearch2 = null, ErrorString = "ConnectionLostPeriodAborted"},
            new searchStrings() { cSearch1 = "RTMP_ReadPacket, failed to read RTMP packet header",         cSearch2 = null, ErrorString = "CantReadFromRTMPServerPeriodConnectionLost"},
            new searchStrings() { cSearch1 = "authentication failed.",                                     cSearch2 = null, ErrorString = "RTMPServerSaysAuthenticationFailed"},
            new searchStrings() { cSearch1 = "Property:",                                                  cSearch2 = "No such application.", ErrorString = "RTMPServerSaysNoSuchApplication"},
            new searchStrings() { cSearch1 = "NetStream.Publish.Failed",                                   cSearch2 = null, ErrorString = "RTMPPublishFailedPeriodCheckAccountSettings"},
            new searchStrings() { cSearch1 = "NetStream.Publish.Denied",                                   cSearch2 = null, ErrorString = "RTMPPublishDeniedPeriodPossibleDuplicateMBRStreamIDsPeriodCheckAccountSettings"},

            new searchStrings() { cSearch1 = "Problem accessing the DNS",                                  cSearch2 = null, ErrorString = "StreamingColonProblemAccessingTheDNSPeriod"},
            new searchStrings() { cSearch1 = "No such file or directory",                                  cSearch2 = null, ErrorString = null},

            new searchStrings() { cSearch1 = "Selected ratecontrol mode is not supported by the QSV runtime.", cSearch2 = null, ErrorString = null},
            new searchStrings() { cSearch1 = "Error while opening encoder for output",                     cSearch2 = null, ErrorString = "EncoderSettingsErrorPeridoMayBeBitrateCommaWidthCommaOrHeight"},

            new searchStrings() { cSearch1 = "Unknown error",                                              cSearch2 = null, ErrorString = null},
        };
    }
}
