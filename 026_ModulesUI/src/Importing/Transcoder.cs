/*
 * Runs an external transcoder executable, chosen by process bitness, as a hidden child process and
 * reports its percentage output through a callback. Start passes arguments built by the caller,
 * while CreatePreview builds them itself to write a .preview file next to the source. Both block
 * the calling thread, polling every 100 ms until exit, and succeed only on exit code 0. One
 * process at a time is held in _Process, which IsRunning and Stop consult, and a new run is
 * refused while it is alive. A missing executable and a caught exception both end in false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using AssemblyResolver = System.AssemblyResolver;

namespace Modules.UI.Importing
{
    public sealed class Transcoder
    {
        #region IsRunning
        private Process _Process;

        public Boolean IsRunning
        {
            get
            {
                // False before the first run and after exit; true only while the child process is
                // alive.
                return (_Process != null) && !_Process.HasExited;
            }
        }
        #endregion IsRunning

        #region IsProRes
        public Boolean IsProRes
        {
            get;
            set;
        }
        #endregion IsProRes

        #region SyncObject
        Object SyncObject = new Object();
        #endregion SyncObject

        #region Construction
        /// <summary>
        /// IsProRes affects only how CreatePreview parses output and whether Start posts its
        /// missing-executable hint.
        /// </summary>
        public Transcoder(Boolean isProRes = false)
        {
            IsProRes = isProRes;
        }
        #endregion Construction
        
        #region Public Methods
        public bool Start(String args, Action<Double> progressCallback, ProcessPriorityClass priority = ProcessPriorityClass.BelowNormal)
        {
            Boolean success = false;
            // A call made while the previous process is alive returns false without starting
            // anything.
            if ((_Process == null) || _Process.HasExited)
            {
                try
                {
                    String transcoderLocation = GetTranscoderLocation();
                    DirectoryInfo basePath = new DirectoryInfo(Path.GetFullPath(AssemblyResolver.BaseDirectory));

                    if (File.Exists(transcoderLocation))
                    {
                        // Define the process that runs the transcoder
                        ProcessStartInfo startInfo = new ProcessStartInfo(transcoderLocation, args)
                        {
                            CreateNoWindow = true, RedirectStandardOutput = true, UseShellExecute = false, WindowStyle = ProcessWindowStyle.Hidden
                        };

                        // lastProgress starts at 0, so an initial report of 0 is not forwarded,
                        // and repeated values are skipped.
                        Double lastProgress = 0;

                        _Process = new Process() { StartInfo = startInfo };
                        if (progressCallback != null)
                        {
                            _Process.EnableRaisingEvents = true;
                            _Process.OutputDataReceived += (sender, dataArgs) =>
                                {
                                    String outputData = dataArgs.Data;
                                    if (!String.IsNullOrEmpty(outputData))
                                    {
                                        Double currentProgress = 0;

                                        // Brackets and the percent sign are stripped from a line
                                        // such as [42.5%], leaving 42.5. Lines that do not parse
                                        // under the current culture are ignored.
                                        String numericInteger = outputData.Replace("[", "").Replace("%]", "");
                                        if (Double.TryParse(numericInteger, out currentProgress) && (lastProgress != currentProgress))
                                        {
                                            // BeginInvoke runs the callback on a thread pool
                                            // thread, with EndInvoke as its completion, so output
                                            // reading does not wait on the callback.
                                            progressCallback.BeginInvoke(currentProgress, progressCallback.EndInvoke, null);
                                            lastProgress = currentProgress;
                                        }
                                    }
                                };
                        }

                        // Priority is set after Start because it can only be applied to a running
                        // process.
                        _Process.Start();
                        // Specirfy process priority
                        _Process.PriorityClass = priority;
                        // Wait for the process to finish, so we can report back status
                        _Process.BeginOutputReadLine();
                        // Polls HasExited every 100 ms on the calling thread, while the output
                        // handler keeps firing on its own thread.
                        while ((_Process != null) && !_Process.HasExited)
                        {
                            Task.Delay(100).Wait();
                        }
                        success = _Process.ExitCode == 0;
                    }
                    else  // transcoder missing
                    {
                        // Hint to how to make it work on GUI:
                        if (IsProRes && (basePath.Name == "Release" || basePath.Name == "Debug"))
                        {
                            // When the executable is absent, a ProRes run from a directory named
                            // Release or Debug posts a low-priority hint.
                            Components.UI.Config.NotificationSystem notifications = Components.UI.Config.NotificationSystem.Instance;
                            notifications.AddMessage("Unable to Find QTConverter.x86.exe, Did you build Win32 version?", Components.UI.Config.PriorityLevel.Low);
                        }

                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is swallowed, so success stays false.
                    String error = ex.Message;
                }
            }
            return success;
        }

        /// <summary>
        /// Also requires the source file to exist. Output goes to the source path plus .preview,
        /// for example a.mov to a.mov.preview.
        /// </summary>
        public bool CreatePreview(String fileLocation, Action<Double> progressCallback, ProcessPriorityClass priority = ProcessPriorityClass.BelowNormal)
        {
            Boolean success = false;
            if ((_Process == null || _Process.HasExited) && !String.IsNullOrEmpty(fileLocation) && File.Exists(fileLocation))
            {
                try
                {
                    String transcoderLocation = GetTranscoderLocation();


                    if (File.Exists(transcoderLocation))
                    {
                        // Define the process that runs the transcoder
                        ProcessStartInfo startInfo = new ProcessStartInfo(transcoderLocation, String.Format("\"{0}\" \"{0}.preview\"", fileLocation))
                        {
                            CreateNoWindow = true, RedirectStandardOutput = true, UseShellExecute = false, WindowStyle = ProcessWindowStyle.Hidden
                        };

                        Double lastProgress = 0;

                        _Process = new Process() { StartInfo = startInfo };
                        if (progressCallback != null)
                        {
                            _Process.EnableRaisingEvents = true;
                            _Process.OutputDataReceived += (sender, dataArgs) =>
                                {
                                    String outputData = dataArgs.Data;
                                    if (!String.IsNullOrEmpty(outputData))
                                    {
                                        Double currentProgress = 0;
                                        // Non-ProRes lines are parsed whole, as in Start. ProRes
                                        // lines are first cut at the first space, so [12%] frame
                                        // 30 yields 12.
                                        if (!IsProRes)
                                        {
                                            String numericInteger = outputData.Replace("[", "").Replace("%]", "");
                                            if (Double.TryParse(numericInteger, out currentProgress) && (lastProgress != currentProgress))
                                            {
                                                progressCallback.BeginInvoke(currentProgress, progressCallback.EndInvoke, null);
                                                lastProgress = currentProgress;
                                            }
                                        }
                                        else
                                        {
                                            String numericInteger = outputData.Split(' ')[0].Replace("[", "").Replace("%]", "");
                                            if (Double.TryParse(numericInteger, out currentProgress) && (lastProgress != currentProgress))
                                            {
                                                progressCallback.BeginInvoke(currentProgress, progressCallback.EndInvoke, null);
                                                lastProgress = currentProgress;
                                            }
                                        }
                                    }
                                };
                        }

                        _Process.Start();

                        // Specirfy process priority
                        _Process.PriorityClass = priority;

                        // Wait for the process to finish, so we can report back status
                        _Process.BeginOutputReadLine();
                        while ((_Process != null) && !_Process.HasExited)
                        {
                            Task.Delay(100).Wait();
                        }
                        success = _Process.ExitCode == 0;
                    }
                    else
                        success = false;
                }
                catch (Exception ex)
                {
                    String error = ex.Message;
                }
            }
            return success;
        }

        public void Stop()
        {
            if ((_Process != null) && !_Process.HasExited)
            {
                try
                {
                    // Kill then waits for exit. Any exception is ignored, for example when the
                    // process exits between the check and Kill.
                    _Process.Kill();
                    _Process.WaitForExit();
                }
                catch
                {
                }
            }

        }

        #endregion Public Methods
        #region Private Methods

        private String GetTranscoderLocation()
        {
            String relativeLocation = String.Empty;

            DirectoryInfo basePath = new DirectoryInfo(Path.GetFullPath(AssemblyResolver.BaseDirectory));
            // Picks x64 when pointers are 8 bytes and x86 otherwise, giving
            // Application.Transcoder.x64.exe in a 64-bit process.
            relativeLocation = String.Format("./Application.Transcoder.{0}.exe", IntPtr.Size == 8 ? "x64" : "x86");

            // The relative name is appended directly to BaseDirectory, so it resolves inside that
            // directory only when BaseDirectory ends with a separator.
            return Path.GetFullPath(AssemblyResolver.BaseDirectory + relativeLocation);
        }

        #endregion Private Methods
    }
}
