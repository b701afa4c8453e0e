using NTUtility = FrameWork.Win32Utilities.Utilities;

namespace Components.UI.Controls
{
    public class ZennoNiaUtilities
    {
        // Based on FrameworkDebugOutput() in FrameworkUtilities.
        // Pass in condition as some complicated if so that it can all be put on one line.
        public static void FDebugIf(bool condition, string message, string category = "WPF_IF")
        {
            // The caller builds the message even when the condition is false; only the output is
            // skipped.
            if (condition)
            {
                NTUtility.FrameworkDebugOutput(message, category);
            }
        }

        // Alternate version, bypasses type checking.
        public static void FDebugIf(bool condition, object value, string category = "WPF_IF")
        {
            if (condition)
            {
                // A null value is written as the text "null".
                NTUtility.FrameworkDebugOutput(value == null ? "null" : value.ToString(), category);
            }
        }
    }
}
