/*
 * Copies one file on a background thread by running the Windows robocopy tool into a temp folder
 * at the root of the destination drive, then moves the result to the target path and name.
 * Progress percentages parsed from robocopy's output, and a final success or failure, are raised
 * as events off the caller's thread. Callers start with CopyFile and cancel by setting pbCancel to
 * a non-zero value; the polling loop then deletes the partial file and kills the process. A second
 * CopyFile while one is running is ignored.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

// ReSharper disable InconsistentNaming

namespace Framework.UI.Admin
{
    // waits until the whole file is copied before reporting completion
    // it supports the functionality above by adding different events
    // uses Robocopy to copy a file while the pbCancel is 0
    public sealed class Robocopy
    {
        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public int pbCancel;
        public event FileCopy.FileCopyCompletedEventHandler FileCopyCompleted;
        public event EventHandler<FileCopy.CopyProgressEventArgs> CopyProgress
        {
            add { CopyProgressEventHandlerDelegate += value; }
            remove { CopyProgressEventHandlerDelegate -= value; }
        }

        /// <summary>
        /// Reentrancy guard: it is set in CopyFile and cleared only after FileCopyCompleted
        /// handlers return, or when the source file does not exist.
        /// </summary>
        private bool m_IsCopying;
        /// <summary>
        /// Highest percentage reported so far; a progress event fires only for a parsed value above
        /// it, so repeated or falling output lines are dropped.
        /// </summary>
        private decimal lastProgress;
        private EventHandler<FileCopy.CopyProgressEventArgs> CopyProgressEventHandlerDelegate;

        public void CopyFile(string sourceFile, string outFile)
        {
            // A busy copier or an empty path returns without raising any event.
            if (m_IsCopying || string.IsNullOrEmpty(sourceFile) || string.IsNullOrEmpty(outFile)) return;
            pbCancel = 0;
            m_IsCopying = true;
            // A missing source clears the guard and returns without raising FileCopyCompleted, so
            // callers waiting on that event get no call.
            if (File.Exists(sourceFile))
            {
                Thread thread = new Thread(() =>
                {
                    // copy into a temp folder on the destination drive first, then move it into place
                    var sourceFolder = Path.GetDirectoryName(sourceFile);
                    var outFolder = Path.GetDirectoryName(outFile);
                    // Example: outFile D:\media\clip.mov gives outFolder D:\media and tempPath
                    // D:\temp, so the final move stays on one drive.
                    var tempPath = Path.GetFullPath(Path.Combine(Path.GetPathRoot(outFolder), "temp"));
                    string sourceFileName = Path.GetFileName(sourceFile);
                    string destFileName = Path.GetFileName(outFile);

                    // create the directory if it does not exist
                    try
                    {
                        if (!Directory.Exists(outFolder))
                            Directory.CreateDirectory(outFolder);
                    }
                    catch { }

                    // The arguments are source folder, destination folder and a file-name filter,
                    // so only that one file is copied. Trailing backslashes are trimmed because
                    // one placed before a closing quote would escape the quote. /r:3 /w:5 retry
                    // three times, five seconds apart, and /ipg adds a gap between packets that
                    // throttles the copy.
                    var processStartInfo = new ProcessStartInfo("robocopy.exe", $"/ipg:224 /r:3 /w:5 \"{sourceFolder.TrimEnd('\\')}\" \"{tempPath.TrimEnd('\\')}\" \"{sourceFileName}\"")
                    {
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true
                    };

                    var process = new Process { StartInfo = processStartInfo, EnableRaisingEvents = true };

                    process.OutputDataReceived += (sender, args) =>
                    {
                        if (string.IsNullOrEmpty(args.Data)) return;
                        // Robocopy prints progress lines such as "  42.5%". Trimmed to "42.5%",
                        // the sign is cut off, and 42.5 is raised if it beats lastProgress.
                        var largestPercent = args.Data.Trim();
                        if (largestPercent.Length <= 0 || !largestPercent.EndsWith("%")) return;
                        var result = largestPercent.Substring(0, largestPercent.Length - 1);
                        float outVal;
                        if (Single.TryParse(result, out outVal) && ((decimal)outVal > lastProgress))
                        {
                            lastProgress = (decimal)outVal;
                            TriggerCopyProgressEvent(new FileCopy.CopyProgressEventArgs(lastProgress));
                        }
                    };

                    process.Start();
                    // Priority can only be set once the process has started.
                    process.PriorityClass = ProcessPriorityClass.BelowNormal;
                    // Asynchronous reading must begin after Start, and it keeps the redirected
                    // output from filling up and stalling robocopy.
                    process.BeginOutputReadLine();

                    // Polls every 100 ms for a cancel request.
                    while (!process.HasExited)
                    {
                        if (pbCancel != 0)
                        {
                            // delete the partially copied file
                            try
                            {
                                File.Delete(Path.Combine(tempPath, sourceFileName));
                            }
                            catch { }

                            // kill process
                            process.Kill();
                            // Waiting for exit makes HasExited true so the loop ends; Kill ends
                            // the process with exit code -1 on Windows, so cancellation reports
                            // failure.
                            process.WaitForExit();
                        }
                        else
                            Thread.Sleep(100);
                    }

                    // Robocopy exit code 0 means nothing needed copying and 1 means files were
                    // copied; higher codes signal mismatches or errors.
                    var isSuccessful = process.ExitCode == 0 || process.ExitCode == 1;

                    if (isSuccessful)
                    {
                        // move the completely copied file to the output location
                        try
                        {
                            // The move also applies the destination file name, which may differ
                            // from the source name; any exception, such as one from an existing
                            // target file, turns the result into a failure.
                            File.Move(Path.GetFullPath(Path.Combine(tempPath, sourceFileName)), Path.GetFullPath(Path.Combine(outFolder, destFileName)));
                        }
                        catch
                        {
                            isSuccessful = false;
                        }
                        // A final 100 percent event follows only a successful move.
                        if (isSuccessful)
                            TriggerCopyProgressEvent(new FileCopy.CopyProgressEventArgs(100));
                    }

                    TriggerFileCopyCompletedEvent(isSuccessful);
                })
                { IsBackground = true, Name = "Importing: Robocopy" };
                thread.Start();
            }
            else
                m_IsCopying = false;
        }

        // Raises the copyProgress event
        private void TriggerCopyProgressEvent(FileCopy.CopyProgressEventArgs args)
        {
            if (CopyProgressEventHandlerDelegate != null)
                CopyProgressEventHandlerDelegate(this, args);
        }

        // Raises the FileCopyCompleted event
        private void TriggerFileCopyCompletedEvent(bool isSuccessful)
        {
            if (FileCopyCompleted != null)
                FileCopyCompleted(this, new FileCopy.FileCopyCompletedEventArgs(isSuccessful));
            // Cleared after the handlers run, so a CopyFile call made from inside a completion
            // handler is ignored by the guard.
            m_IsCopying = false;
        }
    }

}
