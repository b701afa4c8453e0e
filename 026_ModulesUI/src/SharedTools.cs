using System.Diagnostics;

namespace Modules.UI
{
    /// <summary>
    /// Starting another program, for the program to launch when this one exits.
    /// </summary>
    public static class SharedTools
    {
        /// <summary>
        /// Starts the program with its arguments (null for none) and waits up to waitMilliseconds for it to end
        /// (0 does not wait). Returns whether it started.
        /// </summary>
        public static bool RunProcess(string fileName, bool useShellExecute, int waitMilliseconds, string arguments)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments ?? string.Empty) { UseShellExecute = useShellExecute };
            using (Process process = Process.Start(startInfo))
            {
                if (process != null && waitMilliseconds > 0)
                    process.WaitForExit(waitMilliseconds);
                return process != null;
            }
        }
    }
}
