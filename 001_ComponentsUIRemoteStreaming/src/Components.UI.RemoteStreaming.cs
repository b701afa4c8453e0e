/*
 * Starts and stops an external encoder process (the ffmpegrtmp executable) for a
 * StreamController's selected stream targets, and prepares the paths of its selected record
 * targets. StartStreaming validates the selections and record paths, caps and rounds the frame
 * size, resets the timecode counters and reports the frame rate on the UI dispatcher, then builds
 * the command line and hands it to LauchFFMPEG. LauchFFMPEG starts the process hidden and watches
 * its stderr, matching lines against ErrorList to produce a localized error and stop the stream on
 * a background thread. StopStreaming asks the process to quit, kills it if it lingers, runs each
 * stream target's stop action and posts any captured error. _process, _error and IsEncoding are
 * shared between these calls and the process event handlers, so StopStreaming can be reached from
 * a caller, an error line, an unexpected exit or a failed launch.
 */
namespace Components.UI.RemoteStreaming
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using System.Xml.Linq;
    using FrameWork.Communication3.CLR;
    using FrameWork.Win32Utilities;
    using Utilities = FrameWork.Win32Utilities.Utilities;
    using Framework.UI;
    using Framework.UI.Localization;
    using Components.UI.Config;
    using ViewModels;

    #region SimulationStreamer

    public class SimulationStreamer
    {
        #region Private member variables

        private const int SWITCHER_RECORD_START_TIMEOUT = 7*1000;
        /// <summary>
        /// How long StopStreaming waits, in milliseconds, for the process to exit after sending 'q'
        /// before it kills the process.
        /// </summary>
        private const int FFMPEG_EXIT_TIMEOUT           = 5*1000;
        private const int MIN_STREAM_TIME_FOR_RESTART   = 30;
        private const int FACEBOOK_MAX_TIME             = 4 * 60 * 60;      // 4 hours, max streaming-lived
        private const int ERROR_MSG_TIMEOUT             = 5*1000;
        private const int RESTART_WAIT_TIME             = 5 * 1000;    // 5 seconds

        StreamController _controller;
        /// <summary>
        /// Error text captured from the encoder's stderr by the ErrorDataReceived handler, kept
        /// apart from the public Error. StopStreaming posts it as a notification, and while it is
        /// set the Exited handler does not call StopStreaming. StartStreaming clears it.
        /// </summary>
        private string _error = string.Empty;
        /// <summary>
        /// Current encoder process, null before a launch and after StopStreaming. HasExited is read
        /// inside try/catch because it throws for a Process that was never started.
        /// </summary>
        Process _process;
        /// <summary>
        /// Resolved once in the constructor and may name a missing file; StartStreaming checks it
        /// before any stream launch.
        /// </summary>
        private string applicationPath;
        /// <summary>
        /// Timecode.OffsetTime, read just after the process is started.
        /// </summary>
        private double ffmpeg_start_time;  
        /// <summary>
        /// Time from launch to the first stderr progress line, computed as Timecode.CurrentTime
        /// minus ffmpeg_start_time. Zero means no progress line has been seen since the last
        /// launch.
        /// </summary>
        private double stream_connected_offset;
        /// <summary>
        /// The frame rate sent to the UI. It comes from the selected profile, but the switcher's
        /// rate replaces it when the profile's rate is higher.
        /// </summary>
        int framerateNumerator;
        int framerateDenominator;

        /// <summary>
        /// One pattern in ErrorList. A line matches when it contains cSearch1 and, if cSearch2 is
        /// set, cSearch2 as well. ErrorString is a localized resource key, or null to report the
        /// stderr line itself.
        /// </summary>
        struct searchStrings
        {
            public string cSearch1;
            public string cSearch2;
            public string ErrorString;
        }

        /// <summary>
        /// The list is scanned top to bottom and the first match wins, so entries with a cSearch2
        /// qualifier must stay ahead of the unqualified entry for the same cSearch1. For example, a
        /// connect-socket line containing 10060 maps to ConnectionToServerTimedOut, while one with
        /// neither number falls through to CannotConnectToRTMPServer.
        /// </summary>
        static private searchStrings[] ErrorList = new searchStrings[]{
            new searchStrings() { cSearch1 = "Video encoding failed",                                   cSearch2 = null, ErrorString = "VideoEncodingFailed" },
                                                                                                                                                
            new searchStrings() { cSearch1 = "RTMP_Connect0, failed to connect socket.",                cSearch2 = "10061", ErrorString = "ConnectionRefusedByServer" },
            new searchStrings() { cSearch1 = "RTMP_Connect0, failed to connect socket.",                cSearch2 = "10060", ErrorString = "ConnectionToServerTimedOut" },
            new searchStrings() { cSearch1 = "RTMP_Connect0, failed to connect socket.",                cSearch2 = null, ErrorString = "CannotConnectToRTMPServer" },
            new searchStrings() { cSearch1 = "RTMP_Connect0, SOCKS negotiation failed.",                cSearch2 = null, ErrorString = "CannotConnectToRTMPServer" },
            new searchStrings() { cSearch1 = "RTMP_Connect0, failed to create socket.",                cSearch2 = null, ErrorString = "CannotConnectToRTMPServer" },
            new searchStrings() { cSearch1 = "Setting socket timeout to",                               cSearch2 = "failed!", ErrorString = null },
            new searchStrings() { cSearch1 = "Setting socket send buffer to size",                      cSearch2 = "failed!", ErrorString = null },
            new searchStrings() { cSearch1 = "Setting socket TCP_NODELAY to",                           cSearch2 = "failed!", ErrorString = null },
            new searchStrings() { cSearch1 = "TLS_Connect failed",                                      cSearch2 = null, ErrorString = "CannotConnectPeriodTLSConnectFailed" },
            new searchStrings() { cSearch1 = "handshake failed.",                                       cSearch2 = null, ErrorString = "CannotConnectPeriodHandshakeFailed" },
            new searchStrings() { cSearch1 = "RTMP connect failed",                                     cSearch2 = null, ErrorString = "CannotConnectPeriodRTMPConnectToServerFailed" },

            new searchStrings() { cSearch1 = "wrong pubUser & pubPasswd for publisher auth",            cSearch2 = null, ErrorString = "AuthenticationFailedPeriodWrongCredentials" },
            new searchStrings() { cSearch1 = "need to set pubUser & pubPasswd for publisher auth",      cSearch2 = null, ErrorString = "AuthenticationRequired" },
            new searchStrings() { cSearch1 = "Authentication failed: wrong password",                   cSearch2 = null, ErrorString = null },
            new searchStrings() { cSearch1 = "Authentication failed: no such user",                     cSearch2 = null, ErrorString = null },
            new searchStrings() { cSearch1 = "Authentication failed: unknown auth mode:",               cSearch2 = null, ErrorString = null },
            new searchStrings() { cSearch1 = "PublisherAuth, Authentication failed",                    cSearch2 = null, ErrorString = "AuthenticationFailedPeriodWrongCredentials" },

            new searchStrings() { cSearch1 = "rtmp server sent error",                                  cSearch2 = null, ErrorString = null },
            new searchStrings() { cSearch1 = "rtmp server requested close",                             cSearch2 = null, ErrorString = null },
            new searchStrings() { cSearch1 = "RTMP send error",                                         cSearch2 = null, ErrorString = "ConnectionLostPeriodAborted" },
            new searchStrings() { cSearch1 = "RTMP_ReadPacket, failed to read RTMP packet header",      cSearch2 = null, ErrorString = "CantReadFromRTMPServerPeriodConnectionLost" },
            new searchStrings() { cSearch1 = "authentication failed.",                                  cSearch2 = null, ErrorString = "RTMPServerSaysAuthenticationFailed" },
            new searchStrings() { cSearch1 = "Property:",                                               cSearch2 = "No such application.", ErrorString = "RTMPServerSaysNoSuchApplication" },

            new searchStrings() { cSearch1 = "NetStream.Publish.Failed",                                cSearch2 = null, ErrorString = "RTMPPublishFailedPeriodCheckAccountSettings" },
            new searchStrings() { cSearch1 = "NetStream.Publish.Denied",                                cSearch2 = null, ErrorString = "RTMPPublishDeniedPeriodPossibleDuplicateMBRStreamIDsPeriodCheckAccountSettings" },

            new searchStrings() { cSearch1 = "Problem accessing the DNS",                               cSearch2 = null, ErrorString = "StreamingColonProblemAccessingTheDNSPeriod" },
            new searchStrings() { cSearch1 = "No such file or directory",                               cSearch2 = null, ErrorString = null },

            new searchStrings() { cSearch1 = "Selected ratecontrol mode is not supported by the QSV runtime.",   cSearch2 = null, ErrorString = null },  

            new searchStrings() { cSearch1 = "Error while opening encoder for output",                  cSearch2 = null, ErrorString = "EncoderSettingsErrorPeridoMayBeBitrateCommaWidthCommaOrHeight" },  
            
            new searchStrings() { cSearch1 = "Unknown error",                                           cSearch2 = null, ErrorString = null },  // this must be the last one - it returns whatever the text says
           
       };
        #endregion

        #region Public methods (and overridden methods)

        public SimulationStreamer()
        {
            var exeName = "ffmpegrtmp.x64.exe";
            var pathResource = "C:\\";
            var installPath2 = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            if (installPath2 != null)
                pathResource = installPath2.FullName;
            // The string concatenations assume the base path ends in a directory separator.
            applicationPath = pathResource + exeName;
            if (!File.Exists(applicationPath))
                applicationPath = pathResource + @"bin64\utilities\" + exeName;
            if (!File.Exists(applicationPath))
                applicationPath = pathResource + @"utilities\" + exeName;
            if (!File.Exists(applicationPath))
                applicationPath = pathResource + @"..\..\Common\Bin\Debug\Utilities\" + exeName;

            IsEncoding = false;
            _process = null;
        }

        /// <summary>
        /// Returns false with Error set when nothing is selected, a record path is invalid, the
        /// executable is missing or the stream arguments fail validation. A record-only start
        /// returns true without launching a process; otherwise the result is IsEncoding after the
        /// launch. With restart, the running frame count is kept as an offset instead of being
        /// cleared.
        /// </summary>
        public bool StartStreaming(StreamController controller, bool restart = false)
        {
            // Clearing _error matters because the stderr scan only records an error while _error
            // is empty, and StopStreaming would post a stale message again.
            _error  = string.Empty;
            Error   = string.Empty;

            // Stored for the dispatcher callback and for the channel number in the stderr error
            // text.
            _controller = controller;
            var activeConfigs = controller.GetSelectedItems(eItemType.StreamItems);
            var recConfigs = controller.GetSelectedItems(eItemType.RecordItems);
            if (activeConfigs.Count == 0 && recConfigs.Count == 0)
            {
                Error = LocalizedString.GetStringResource("NothingToStreamPleaseCheckYourSelectedStreamSettings");
                return false;
            }

            // Paths are cleared up front, so when the loop breaks on an invalid path, the configs
            // after it keep an empty path.
            recConfigs.ForEach((c) => { c.ResolvedRecordPath = string.Empty; });
            foreach (var c in recConfigs)
            {
                string recordPath = c.GenerateBroadcastUrl();

                if (recordPath == "#ERROR#")
                {
                    c.ResolvedRecordPath = string.Empty;
                    Error = LocalizedString.GetStringResource("RecordFilenameIsInvalid");
                    break;
                }
                if (recordPath.StartsWith("file://")) { recordPath = recordPath.Replace("file://", ""); }
                // if two files are being recorded, then need to make sure the files exist, because ffmpeg for some reason, can't figure out that the file has to be created
                if (recConfigs.Count > 1)
                {
                    // Creating and immediately closing leaves an empty file. Any failure is
                    // ignored and the path is still used.
                    try
                    {
                        File.Create(recordPath).Close();
                    }
                    catch { }
                }
                Utilities.FrameworkDebugOutput(string.Format("record file: {0}", recordPath), "STREAM" + controller.Index);
                {
                    c.ResolvedRecordPath = recordPath;
                }

            }
            // Runs only when there is more than one record target. It covers every config,
            // skipping those left with an empty path by an earlier break.
            if (recConfigs.Count > 1)
            {
                // Need to delete record dest file when done, as otherwise when we start next time, we will be appending, instead of overwriting.

                foreach (var c in recConfigs)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(c.ResolvedRecordPath) && File.Exists(c.ResolvedRecordPath))
                        {
                            File.Delete(c.ResolvedRecordPath);
                        }
                    }
                    catch { }
                }
            }

            // Checked after the delete pass, so that pass still runs when a record path was
            // invalid.
            if (!string.IsNullOrEmpty(Error))
            {
                return false;
            }

            // The executable and argument checks apply only when something is streamed;
            // record-only starts skip them.
            if (activeConfigs.Count > 0)
            {
                if (!File.Exists(applicationPath))
                {
                    Error = LocalizedString.GetStringResource("UnableToLaunchRTMPProcess");
                    return false;
                }
                // An error supplied by the controller takes precedence over the generic missing
                // URL or stream ID message.
                if (!controller.StreamArgumentsValid())
                {
                    if (!string.IsNullOrEmpty(controller.Error))
                    {
                        Error = controller.Error;
                    }
                    else
                    {
                        Error = LocalizedString.GetStringResource("MissingOrInvalidBroadcastURLorStreamID");
                    }
                    return false;
                }
            }

            // Need to cap frame size locally.

            var xres = controller.SelectedProfile.Framesize.FrameWidth;                  // force max res to switcher max res
            // Each dimension is capped separately. For example, a 3840x1080 profile on a 1920x1080
            // switcher becomes 1920x1080, and the user is notified.
            var yres = controller.SelectedProfile.Framesize.FrameHeight;

            if (xres > SwitcherProperties.XRes)
                xres = SwitcherProperties.XRes;
            
            if (yres > SwitcherProperties.YRes)
                yres = SwitcherProperties.YRes;

            if ((xres != controller.SelectedProfile.Framesize.FrameWidth) || (yres != controller.SelectedProfile.Framesize.FrameHeight))
            {
                var mesg = LocalizedString.GetStringResource("StreamingResolutionHasBeenLimitedToSession");
                NotificationSystem.Instance.AddMessage(mesg, PriorityLevel.Priority400);
            }

            // M2-31484 Streaming: AMD GPU supported video resolutions
            // Lowest common sizes for all supported GPU platforms i.e., a multiple of 8 for both N and V directions.
            // Intel, AMD  - No mention of requiring multiple of eight in input frame resolution.
            // nVidia - May work without multiple of eight, but lower quality unless input resolutions are multiples of 8. 

            xres = (xres + 7) & ~7;
            // Together with the line above, this rounds each dimension up to a multiple of 8 by
            // adding 7 and clearing the low three bits. For example, 1366 becomes 1373 & ~7 =
            // 1368, while 720 stays 720.
            yres = (yres + 7) & ~7;

            // Compares against the profile rather than the capped size, so a change made only by
            // the cap is logged too.
            if((xres != controller.SelectedProfile.Framesize.FrameWidth) || (yres != controller.SelectedProfile.Framesize.FrameHeight))
            {
                Utilities.FrameworkDebugOutput(string.Format("adjusted resolution: xres={0} yres={1}", xres, yres), "STREAM" + controller.Index);
            }

            framerateNumerator = _controller.SelectedProfile.Framerate.Numerator;
            framerateDenominator = _controller.SelectedProfile.Framerate.Denominator;

            // Invoke blocks until the callback has run on the UI thread at Background priority.
            // The counters are therefore reset and the response sent before the process is
            // launched below.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
                {
                    if (!restart) // clear counters if this is a real start, not a restart after a reconfigure window while streaming
                    {
                        _controller.Timecode.FrameCount = 0;
                        _controller.Timecode.FrameCountOffset = 0;
                    }
                    else // If this is a restart after a shutdown, then save the frame count offset before zeroing the count.
                    {
                        // Example: a restart after 9000 frames stores 9000 in FrameCountOffset and
                        // restarts FrameCount at 0.
                        _controller.Timecode.FrameCountOffset = _controller.Timecode.FrameCount;
                        _controller.Timecode.FrameCount = 0;
                    }
                    // The override needs the switcher properties to be known. The comparison is
                    // done in floating point, so a 60/1 profile against a switcher rate of 59.94
                    // takes the switcher's numerator and denominator, while an equal or lower rate
                    // is kept.
                    if (SwitcherProperties.PropertiesSet)
                    {
                        // M2-31057 - if switcher is an NTSC fractional, but Streamer is an integer version of same rate, we would fail if we throw subsequent
                        // frames at the switcher. For example we might pass 60.0 fps frames to STL or 120.0 fps frames to 8U (if we were at the wrong 
                        // resolution and me needed to otherwise Scale to a different rate).
                        // Therefore we must override the actual stream rate and use the fractional rate on the switcher.
                        if ((double)framerateNumerator / framerateDenominator > SwitcherProperties.Framerate)
                        {
                            framerateNumerator = SwitcherProperties.FramerateNumerator;
                            framerateDenominator = SwitcherProperties.FramerateDenominator;
                        }
                    }

                    // Carries the channel id, the frame count (which both branches above have just
                    // set to 0) and the frame rate, possibly overridden.
                    using (var x = new Xml(new XElement("stream",
                                                        new XAttribute("id", _controller.Index),
                                                        new XAttribute("no_frames", _controller.Timecode.FrameCount),
                                                        new XAttribute("frame_rate_n", framerateNumerator),
                                                        new XAttribute("frame_rate_d", framerateDenominator)  
                                                        ).ToString()))
                    {
                        x.Send("UI|streaming:response");
                    }
                }));

            // Record-only start: the response has been sent and no encoder process is started.
            if (activeConfigs.Count == 0)
            {
                return true;
            }

            // The input is a fixed clip under the current working directory. Every "-i" in the
            // command line gets "-re" in front of it, which makes ffmpeg read the input at its
            // native frame rate rather than as fast as it can.
            var commandline = controller.GenerateStreamCommandLine(Directory.GetCurrentDirectory() + @"\media\clips\balloonloop.mp4");
            commandline = commandline.Replace("-i", "-re -i");
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("commandline: " + commandline, "STREAM" + controller.Index);
            LauchFFMPEG(commandline, controller);

            // IsEncoding is true only if Start succeeded and the process had not exited by the
            // check in LauchFFMPEG; otherwise that check calls StopStreaming, which clears it.
            return IsEncoding;
        }

        /// <summary>
        /// IsEncoding is cleared first so that the Exited event raised by stopping the process does
        /// not call StopStreaming again. The restart argument only appears in the debug output.
        /// </summary>
        public void StopStreaming(StreamController controller, bool restart = true)
        {
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("StopStreaming - restart = " + restart.ToString(), "STREAM" + controller.Index);

            IsEncoding = false;

            bool running = false;
            try
            {
                running = _process != null && !_process.HasExited;
            }
            catch { }

            if (running)
            {
                // Writing 'q' to standard input asks ffmpeg to finish its output and exit. This is
                // only possible when input was redirected at launch.
                if (_process.StartInfo.RedirectStandardInput)
                {
                    _process.StandardInput.Write('q');
                }

                _process.WaitForExit(FFMPEG_EXIT_TIMEOUT);
            }

            // The exit check is repeated because WaitForExit may have timed out; a process still
            // running after FFMPEG_EXIT_TIMEOUT is killed.
            try
            {
                running = _process != null && !_process.HasExited;
            }
            catch { }

            if (running)
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("StopStreaming - ffmpeg did not exit.", "STREAM" + controller.Index);
                _process.Kill();
            }
            _process = null;

            //foreach the profiles in each of the selected stream targets
            //  for each profile preform http post actions to stop the stream on particalar platforms
            //  ie: For MHS, post an end (or stop) on its rtmp/flash URL to stop recording.  This will not kill the stream - some rtmp servers will leave thenm running without supplying any
            //      actual stream after the post is received

            var sTargets = controller.GetSelectedItems(eItemType.StreamItems);
            // Each selected stream target runs its stop action and is told whether the stream
            // ended with a captured error.
            foreach (var t in sTargets)
            {
                t.PostStopAPIExec(!string.IsNullOrEmpty(_error));
            }

            // Clearing controller.IsStreaming also keeps a later Exited event from calling
            // StopStreaming.
            controller.IsStreaming = IsEncoding = false;

            // Only errors found in stderr are posted here; startup failures are reported through
            // Error instead.
            if (!String.IsNullOrEmpty(_error))
                NotificationSystem.Instance.AddMessage(_error, PriorityLevel.Priority500);
        }

        #endregion

        #region Private methods

        #region Properties

        public string Error { get; set; }

        public bool IsEncoding { get; set; }

        #endregion

        /// <summary>
        /// Starts the process with no window and all three standard streams redirected. The exit
        /// and stderr handlers are attached before Start, and stderr is then read line by line
        /// asynchronously. Start failures are swallowed and detected afterwards through HasExited.
        /// </summary>
        private void LauchFFMPEG(string command_line, StreamController controller)
        {
            var ff = new ProcessStartInfo();
            ff.WorkingDirectory = Path.GetDirectoryName(applicationPath);
            ff.FileName = applicationPath;
            ff.Arguments = command_line;
            ff.WindowStyle = ProcessWindowStyle.Hidden;
            ff.CreateNoWindow = true;
            ff.ErrorDialog = false;
            ff.UseShellExecute = false;
            ff.RedirectStandardOutput = true;
            ff.RedirectStandardError = true;
            ff.RedirectStandardInput = true;

            _process = new Process();
            _process.EnableRaisingEvents = true;
            // An exit counts as unexpected only while still encoding and streaming with no
            // captured error. In every other case, StopStreaming has already been called or is
            // queued by the error handler.
            _process.Exited += (Sender, Args) =>
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("ffmpeg process {0} exitted. IsStreaming {1}, error '{2}'", ((Process)Sender).Id, controller.IsStreaming, _error), "STREAM" + controller.Index);

                if (IsEncoding && controller.IsStreaming && string.IsNullOrEmpty(_error))
                    StopStreaming(controller);                      // this is an unexpected exit
            };

            _process.ErrorDataReceived += (Sender, dataArgs) =>
            {
                if (dataArgs.Data != null)
                {
                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("({0}) {1}", ((Process)Sender).Id, dataArgs.Data), "STREAM" + controller.Index);

                    // Progress lines contain both "frame=" and "time=". The first one after launch
                    // sets stream_connected_offset, and progress lines never reach the error scan.
                    if (dataArgs.Data.Contains("frame=") && dataArgs.Data.Contains("time="))
                    {
                        if (stream_connected_offset == 0)
                            stream_connected_offset = controller.Timecode.CurrentTime - ffmpeg_start_time;
                        return;
                    }

                    // Only the first error is recorded; once _error is set, later lines are just
                    // logged.
                    if (String.IsNullOrEmpty(_error))
                    {
                        for (int i = 0; i < ErrorList.Length; i++)
                        {
                            if (dataArgs.Data.Contains(ErrorList[i].cSearch1))
                            {
                                if ((string.IsNullOrEmpty(ErrorList[i].cSearch2) || dataArgs.Data.Contains(ErrorList[i].cSearch2)))
                                {
                                    if (!string.IsNullOrEmpty(ErrorList[i].ErrorString))
                                    {
                                        _error = LocalizedString.GetStringResource(ErrorList[i].ErrorString);
                                    }
                                    else
                                    {
                                        // Entries without a resource key report the raw line, cut
                                        // to at most 250 characters.
                                        _error = dataArgs.Data.Substring(0, Math.Min(dataArgs.Data.Length, 250));
                                    }

                                    var str_running = LocalizedString.GetStringResource("StreamingChannel");
                                    // The channel number is Index + 1. For example, Index 0 with a
                                    // refused connection gives the StreamingChannel text, then
                                    // "1:", then the localized ConnectionRefusedByServer message.
                                    _error = string.Format("{0} {1}: {2}", str_running, _controller.Index + 1, _error);

                                    // StopStreaming can wait up to FFMPEG_EXIT_TIMEOUT for the
                                    // process. Calling it inline would block this stderr callback
                                    // during that wait, so it runs on a separate background STA
                                    // thread.
                                    var stopper = new Thread(new ThreadStart(() =>
                                    {
                                        StopStreaming(controller);
                                    }))
                                    { IsBackground = true, Name = "GPUStreamer:StopStreaming" };
                                    stopper.SetApartmentState(ApartmentState.STA);
                                    stopper.Start();
                                    return;
                                }
                            }
                        }
                    }
                }
            };
            try
            {
                _process.StartInfo = ff;
                _process.Start();
                _process.BeginErrorReadLine();

                // Reached only if neither Start nor BeginErrorReadLine threw.
                IsEncoding = true;

            }
            catch { }

            // Set after Start returns, together with the offset reset, so stream_connected_offset
            // is measured from this launch.
            ffmpeg_start_time = controller.Timecode.OffsetTime;
            stream_connected_offset = 0;

            bool isRunning = false;
            try
            {
                isRunning = _process != null && !_process.HasExited;
            }
            catch { }
            // A process that failed to start or has already exited triggers a channel-numbered
            // notification and a StopStreaming call, which still runs the stream targets' stop
            // actions.
            if (!isRunning)
            {
                Error = LocalizedString.GetStringResource("UnableToLaunchRTMPProcess");
                var str_running = LocalizedString.GetStringResource("StreamingChannel");
                var mesg = string.Format("{0} {1}: {2}", str_running, controller.Index + 1, Error);
                NotificationSystem.Instance.AddMessage(mesg, PriorityLevel.Priority500);
                StopStreaming(controller, false);
            }
        }

        #endregion
    }

    #endregion

}
