using System;

namespace Components.UI.DDR
{
    internal static class Utils
    {
        /// <summary>
        /// A path that comes from outside (a macro's "name:value" pair) is percent-escaped, so that
        /// its ':' does not split the pair; this gives the path back.
        /// </summary>
        public static string UnescapeExternalPath(string path)
        {
            return Uri.UnescapeDataString(path);
        }
    }

    /// <summary>DDR's log: the debug output.</summary>
    internal static class Log
    {
        public static void Exception(string message)
        {
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(message);
        }
    }
}
