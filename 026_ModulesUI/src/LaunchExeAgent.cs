using System;
using System.Diagnostics;
using System.IO;

using Components.UI.Config;
using Components.UI.Shortcuts;
using FrameWork.Win32Utilities;

namespace Modules.UI
{
    // The namespace Utilities (020's Utilities.VideoEffect) would hide 002's class.
    using Utilities = FrameWork.Win32Utilities.Utilities;
    internal class LaunchExeAgent
    {
        private StreamWriter logWriter = null;
        private Object lockObject = new Object();
		
        public LaunchExeAgent()
        {
            Shortcuts.GetShortcuts().AttachToShortcut("launch_exe",              new EventHandler<ShortcutEventArgs>(HandleLaunchExe));
            Shortcuts.GetShortcuts().AttachToShortcut("launch_and_log_exe",      new EventHandler<ShortcutEventArgs>(HandleLaunchAndLogExe));
            Shortcuts.GetShortcuts().AttachToShortcut("clear_zennonia_temp_files", new EventHandler<ShortcutEventArgs>(ClearTempFiles));
        }
        
        /// <summary>
        /// Called on a process reader thread, so writes to the shared writer are serialised by the
        /// lock; a null Data marks end of stream and is skipped.
        /// </summary>
        private void OnDataReceived(object sender, DataReceivedEventArgs e)
        {
            // could pass more data back as state if needed
            lock (lockObject)
            {
                if(e.Data != null)
                    logWriter.WriteLine(e.Data);
            }
        }

        private void ClearTempFiles(object shortcut_sender, ShortcutEventArgs args)
        {
            // Only this application's own folder under the user temp path is removed, with
            // everything below it; a missing folder is not an error.
            String tempPath = Environment.ExpandEnvironmentVariables("%temp%\\ZennoNia\\");
            try
            {   // There may be megabytes of files to remove
                if (Directory.Exists(tempPath))
                {
                    Directory.Delete(tempPath, recursive: true);
                }
            } catch
            {
                Utilities.FrameworkDebugOutput("ClearTempFiles Failed");
            }
        }

        private void HandleLaunchAndLogExe(object shortcut_sender, ShortcutEventArgs args)
        {
            String execName;
            String execFolder;
            {
                String launchDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // The log goes to a Logs folder beside the application, named after the
                // executable, for example tool.exe writes Logs\tool.log, appended on each run.
                execFolder = new DirectoryInfo(launchDirectory).ToString();
                execFolder = Path.Combine(execFolder, "Logs");
            }

            //  Get the file_path name
            String file_name = args.GetValue("file_path") as string;
            // Environment variables in the path are expanded, so "%ProgramFiles%\x.exe" works; an
            // empty or missing path, or one that does not exist, does nothing.
            file_name = string.IsNullOrEmpty(file_name) ? "" : 
                Environment.ExpandEnvironmentVariables(file_name);

            if(!string.IsNullOrEmpty(file_name) && File.Exists(file_name)) {
                String cmd_prms = "";
                if(args.HasValue("command_line")) {
                    cmd_prms = args.GetValue("command_line") as string;
                }

                // prepare log file hanndling
                String logName = Path.Combine( execFolder, Path.GetFileNameWithoutExtension(file_name) + ".log");
                logWriter = File.AppendText( logName );

                //run process and write data to log file
                String time_and_date = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
                logWriter.WriteLine(time_and_date);

                var process = new Process();
                process.StartInfo.WorkingDirectory = Path.GetDirectoryName(file_name);
                process.StartInfo.FileName = Path.GetFileName(file_name);
                process.StartInfo.Arguments = Environment.ExpandEnvironmentVariables(cmd_prms);
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.ErrorDialog = false;
                // Shell execute must be off for stream redirection; standard output and standard
                // error are both read and written to the log.
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;

                process.ErrorDataReceived += OnDataReceived;
                process.OutputDataReceived += OnDataReceived;
                process.EnableRaisingEvents = true;

                process.Start();

                process.BeginErrorReadLine();
                process.BeginOutputReadLine();
                // Blocks the shortcut handler until the program exits, so the exit code is known
                // before the result is logged and announced.
                process.WaitForExit();

                // merely used to store data if needed.
                Shortcuts.GetShortcuts().SetState("launch_and_log_exe", process.ExitCode);

                if(process.ExitCode!=0) {
                    String msg = Path.GetFileName(file_name) + " returned error code " + process.ExitCode.ToString() +	", see Logs\\" + Path.GetFileName(logName);

                    NotificationSystem.Instance.AddMessage(msg, PriorityLevel.ERROR);
                    logWriter.WriteLine(msg);
                } else {
                	String msgGood = Path.GetFileName(file_name) + " returned with no errors.";
                	NotificationSystem.Instance.AddMessage(msgGood, PriorityLevel.INFO);
                	logWriter.WriteLine(msgGood);
                }

                logWriter.WriteLine();
                // The writer is a field shared across calls and closed here; it is reopened in
                // append mode on the next run.
                logWriter.Close();
            }
        }

        /// <summary>
        /// Starts the program without waiting, logging or checking its exit code, from its own
        /// folder as working directory.
        /// </summary>
        private void HandleLaunchExe(object shortcut_sender, ShortcutEventArgs args)
        {
     
            String file_name = args.GetValue("file_path") as string;

            file_name = String.IsNullOrEmpty(file_name) ? "" :
                Environment.ExpandEnvironmentVariables(file_name);

            if (!String.IsNullOrEmpty(file_name) && File.Exists(file_name))
            {
                String cmd_prms = "";

                if (args.HasValue("command_line"))
                {
                    cmd_prms = args.GetValue("command_line") as string;
                }

                var process = new Process();
                process.StartInfo.WorkingDirectory = Path.GetDirectoryName(file_name);
                process.StartInfo.FileName = Path.GetFileName(file_name);
                process.StartInfo.Arguments = Environment.ExpandEnvironmentVariables(cmd_prms);
                process.Start();
            }
        }
    }
}
