using System;
using System.Diagnostics;
using System.Windows.Controls;
using Components.UI.Config;
using WriteDebugOutput = FrameWork.Win32Utilities.Utilities;

namespace Components.UI.Controls
{
    public static class ExceptionLogger
    {
        /// <summary>
        /// Performs an action and logs exceptions onto the output window
        /// Typically, this would be used in UI situations where you don't want 
        /// an exception percolating up to the UI - you may just want to log it.
        /// </summary>
        public static void PerformActionAndLogExceptions(Action action)
        {
            // A null action does nothing.
            if (action == null) return;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// Logs the exception information to the output window.
        /// Typically, this is used in UI situations where you don't want to throw an exception
        /// all the way to the top (and which may or may not cause your UI to become unresponsive)
        /// but where you want to notify of an exception and are happy to continue.
        /// </summary>
        public static void LogException(this Exception e)
        {
            // Passing true asks for file information. Line numbers exist only where symbol files
            // are available; otherwise every frame reports 0.
            var st = new StackTrace(e, true);

            // Get the first stack frame that has a line number
            int lineNumber = 0;
            // Stops at the first frame with a non-zero line; stays 0 if no frame has one.
            for (int i = 0; (lineNumber == 0) && (i < st.FrameCount); i++)
            { 
                lineNumber = st.GetFrame(i).GetFileLineNumber();       
            }

            WriteDebugOutput.FrameworkDebugOutput("Exception on Line Number: " + lineNumber.ToString(), "WPF");
            WriteDebugOutput.FrameworkDebugOutput(e.ToString(), "WPF");

            // Besides the debug output, posts a notification at Monitor priority for every logged
            // exception.
            NotificationSystem.Instance.AddMessage("Exception Logged.", PriorityLevel.Monitor);
        }


    }
}
