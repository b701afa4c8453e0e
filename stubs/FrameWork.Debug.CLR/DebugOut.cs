// Stand-in for the engine's debug-output bridge (FrameWork.Debug.CLR.DebugOut): writes each line,
// marked with its category, to standard error.
using System;

namespace FrameWork.Debug.CLR
{
    public static class DebugOut
    {
        public static void FrameworkDebugOutput(string str)
        {
            FrameworkDebugOutput(str, "WPF");
        }

        public static void FrameworkDebugOutput(string str, string category)
        {
            Console.Error.WriteLine("[" + category + "] " + str);
        }
    }
}
