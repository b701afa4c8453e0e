// Stand-in for FrameWork.Display.CLR (the display bridge over the engine): the window-focus call the programs make.
using System;
using System.Runtime.InteropServices;

namespace FrameWork.Display.CLR
{
    public static class Utilities
    {
        [DllImport("user32.dll")] private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")] private static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr processId);
        [DllImport("kernel32.dll")] private static extern uint GetCurrentThreadId();
        [DllImport("user32.dll")] private static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool attach);
        [DllImport("user32.dll")] private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")] private static extern IntPtr SetFocus(IntPtr hWnd);

        /// <summary>
        /// Brings the window to the front even when another process holds the foreground: this thread's input is joined
        /// to the foreground window's thread for the call, which Windows otherwise refuses.
        /// </summary>
        public static void SetForegroundWindowEvil(IntPtr hWnd)
        {
            uint foregroundThread = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
            uint thisThread = GetCurrentThreadId();
            bool attached = foregroundThread != thisThread && AttachThreadInput(thisThread, foregroundThread, true);
            try
            {
                SetForegroundWindow(hWnd);
                SetFocus(hWnd);
            }
            finally
            {
                if (attached)
                    AttachThreadInput(thisThread, foregroundThread, false);
            }
        }
    }
}
