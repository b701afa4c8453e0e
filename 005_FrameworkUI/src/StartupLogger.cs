/*
 * Declares a type built from a log path, UI thread and millisecond interval.
 */
using System.Threading;

namespace Framework.UI
{
    public class StartupLogger
    {
        public StartupLogger(string logPath, Thread uiThread, int millisecondInterval)
        {
        }
    }
}
