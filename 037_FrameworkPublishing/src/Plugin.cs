using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Framework.Publishing
{
    /// <summary>
    /// This is the native plugin interop class, used to abstract the 
    /// command line interface to that of the managed code layer.
    /// </summary>
    public sealed class Plugin
    {
        /// <summary>
        /// Guards _IsRunning, which the wait loop, the output handler thread and Stop all touch.
        /// </summary>
        private object SyncObject = new object();
        private bool _IsRunning;
        public bool IsRunning
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsRunning;
                }
                return result;
            }
            private set
            {
                lock (SyncObject)
                {
                    _IsRunning = value;
                }
            }
        }
        /// <summary>
        /// The last output line starting with "link:", prefix included. It is reset to empty at
        /// each Start.
        /// </summary>
        public string Link { get; private set; }

        /// <summary>
        /// The command line interface that is used to call and start the plugins
        /// </summary>
        /// <param name="appLocation">The location on disk of the plugin</param>
        /// <param name="args">The agruments to be passed to the plugin, using -mode as the first argument</param>
        /// <param name="progressCallback">The callback that receives the reported progress</param>
        /// <returns>True when the plugin finished without reporting an error</returns>
        public bool Start(string appLocation, string args, Action<double> progressCallback)
        {
            bool result = false;
            // One run per instance at a time; a call made while running returns false at once.
            if (IsRunning)
                return result;

            // IsRunning also serves as the cancel flag. Stop clears it, and the wait loop then
            // kills the process.
            IsRunning = true;
            Link = string.Empty;
            try
            {
                if (File.Exists(appLocation))
                {
                    // Standard output is redirected without a shell so it can be read line by
                    // line.
                    ProcessStartInfo processInfo = new ProcessStartInfo(appLocation, args)
                    {
                        CreateNoWindow = true,
                        RedirectStandardOutput = true,
                        UseShellExecute = false,
                        WindowStyle = ProcessWindowStyle.Hidden
                    };

                    double lastProgress = 0;
                    bool error = false;
                    Process process = new Process() { StartInfo = processInfo };
                    process.EnableRaisingEvents = true;
                    process.OutputDataReceived += (sender, dataArgs) =>
                    {
                        if (progressCallback != null && IsRunning)
                        {
                            string data = dataArgs.Data;
                            if (!string.IsNullOrEmpty(data))
                            {
                                double progress = 0;
                                // Progress lines look like "[42.5%]"; stripping the brackets and
                                // "%" leaves "42.5", parsed with the current culture.
                                if (double.TryParse(data.Replace("[", "").Replace("%]", ""), out progress))
                                {
                                    // Only changed values are reported. BeginInvoke runs the
                                    // callback asynchronously, so reports may arrive after this
                                    // method returns.
                                    if (lastProgress != progress)
                                    {
                                        progressCallback.BeginInvoke(progress, progressCallback.EndInvoke, null);
                                        lastProgress = progress;
                                    }
                                    return;
                                }
                                else
                                if (data.StartsWith("Error:"))
                                {
                                    ErrorCodes.FormatErrorMessage(ErrorCode.None);
                                    // An "Error:" line containing "00000000" is not a failure; any
                                    // other "Error:" line fails the run.
                                    if (!data.Contains(string.Format("{0:x8}", 0)))
                                    {
                                        error = true;
                                        return;
                                    }
                                }
                                else
                                if (data.StartsWith("link:"))
                                {
                                    Link = data;
                                }
                            }
                        }
                    };

                    process.Start();
                    // The priority can only be set once the process has started.
                    process.PriorityClass = ProcessPriorityClass.BelowNormal;
                    process.BeginOutputReadLine();
                    // Polls every 100 ms. Once Stop clears IsRunning, the process is killed and
                    // the loop ends when it has exited.
                    while (!process.HasExited)
                    {
                        if (!IsRunning)
                        {
                            process.Kill();
                            process.WaitForExit();
                        }
                        else
                            Thread.Sleep(100);
                    }
                    // Pause before reading the error flag, giving output events still in flight
                    // time to set it.
                    Thread.Sleep(250);
                    // A stopped run returns false even if the plugin exited cleanly, because
                    // IsRunning is false by then.
                    result = (!error && IsRunning);
                }
            }
            catch
            { }
            // Any exception, such as a failed start, is swallowed. The method then returns false,
            // and the instance can run again.
            IsRunning = false;

            return result;
        }

        /// <summary>
        /// Deletes a token from the token store via the plugin command line arguments
        /// </summary>
        /// <param name="appLocation">The location of the plugin</param>
        /// <param name="username">The username of the account</param>
        public void DeleteToken(string appLocation, string username)
        {
            if (IsRunning)
                return;

            IsRunning = true;
            try
            {
                if (File.Exists(appLocation))
                {
                    // The username is escaped so that quotes or trailing backslashes cannot split
                    // it into several arguments.
                    string args = string.Format("-mode \"DeleteToken\" -user \"{0}\"", EscapeArgument(username));
                    ProcessStartInfo processInfo = new ProcessStartInfo(appLocation, args)
                    {
                        CreateNoWindow = true,
                        RedirectStandardOutput = true,
                        UseShellExecute = false,
                        WindowStyle = ProcessWindowStyle.Hidden
                    };

                    Process process = new Process() { StartInfo = processInfo };
                    process.Start();
                    // Blocks until the plugin exits, with no timeout.
                    process.WaitForExit();
                }
            }
            catch
            { }
            IsRunning = false;
        }

        /// <summary>
        /// Stops the plugin if it is still running
        /// </summary>
        public void Stop()
        {
            // Only signals; Start's wait loop does the kill.
            IsRunning = false;
        }

        /// <summary>
        /// Escapes a value so that it stays a single quoted command line argument
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            // Backslashes before a quote are doubled and the quote is escaped. For example, a\"b
            // becomes a\\\"b.
            string escaped = Regex.Replace(value, "(\\\\*)\"", "$1$1\\\"");
            // Trailing backslashes are doubled so they do not escape the closing quote the caller
            // adds. For example, dir\ becomes dir\\.
            return Regex.Replace(escaped, "(\\\\+)$", "$1$1");
        }
    }
}
