using System.Diagnostics;

namespace Framework.UI.Admin
{
    public static class SystemUtilities
    {
        /// <summary>Starts a program with its arguments, e.g. ("control", "input.dll").</summary>
        public static void RunCommandLine(string program, string arguments)
        {
            Process.Start(program, arguments);
        }
    }
}
