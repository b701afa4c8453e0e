using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using FrameWork.Win32Utilities;

namespace Modules.UI
{
    // The namespace Utilities (020's Utilities.VideoEffect) would hide 002's class.
    using Utilities = FrameWork.Win32Utilities.Utilities;
    /// <summary>
    /// Shares folders over the network using net.exe and icacls.exe running as hidden child
    /// processes.
    /// </summary>
    public class ShareUtilities
    {
        /// <summary>
        /// Returns silently on empty names or on quotes, because either value would break out of
        /// the quoted command-line arguments. The work runs on a pool thread, so the caller is
        /// never told whether it succeeded.
        /// </summary>
        public static void SharePath(string Path, string shareName)
        {
            if (String.IsNullOrEmpty(Path) || String.IsNullOrEmpty(shareName))
                return;

            // quotes would break out of the quoted command-line arguments
            if (ContainsQuote(Path) || ContainsQuote(shareName))
                return;

            #region Invoke in a new thread
            Task.Run(() =>
            {
                try
                {
                    string fullPath = System.IO.Path.GetFullPath(Path);

                    // ensure the directory exists
                    try
                    {
                        if (!Directory.Exists(fullPath))
                        {
                            Directory.CreateDirectory(fullPath);
                        }
                    }
                    catch(Exception e)
                    {
                        Utilities.FrameworkDebugOutput(String.Format("Failed to share {0} at {1} due to exception: {2}", shareName, Path, e.Message), "SHARE");
                        return;
                    }

                    #region for sharing path with share name
                    Process p = new Process();
                    p.StartInfo.FileName = "net.exe";
                    // fullPath itself is shared, without a trailing separator. For example,
                    // "C:\Media\Macros\" shares "C:\Media\Macros".
                    string sharedPath = fullPath.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                    p.StartInfo.Arguments = String.Format(@"share ""{0}""=""{1}"" /Grant:Everyone,Change /unlimited", shareName, sharedPath);
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.Start();
                    // Waits at most one second before setting permissions. If net.exe is still
                    // running, icacls may start while sharing is still in progress.
                    p.WaitForExit(1000); // wait for 1 sec for completing the process
                    #endregion

                    #region for applying permissions for all users
                    Process p1 = new Process();
                    p1.StartInfo.FileName = @"Icacls.exe";
                    // (OI)(CI) makes files and subfolders inherit the right to modify, not full control,
                    // and /C keeps going past errors.
                    p1.StartInfo.Arguments = String.Format(@"""{0}"" /grant Everyone:(OI)(CI)M /inheritance:e /C", sharedPath);
                    p1.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p1.Start();
                    #endregion
                }
                catch
                {
                    Utilities.FrameworkDebugOutput(@"Failed to share " + shareName);
                }
            });
            #endregion
        }

        /// <summary>
        /// Removes the share without confirmation (/y). It waits for the command to end, so a share
        /// made next is not removed by it; its exit result is not checked.
        /// </summary>
        public static void UnshareShareName(string shareName)
        {
            if (ContainsQuote(shareName))
                return;

            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "net.exe";
                p.StartInfo.Arguments = String.Format(@"share ""{0}"" /d /y", shareName);
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                p.WaitForExit();
            }
            catch
            {
                Utilities.FrameworkDebugOutput(@"Failed to unshare " + shareName);
            }
        }

        private static bool ContainsQuote(string value)
        {
            return value != null && value.IndexOf('"') >= 0;
        }
    }
}
