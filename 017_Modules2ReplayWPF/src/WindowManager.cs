using System;
using System.Runtime.InteropServices;

namespace Modules2.Replay.WPF
{
    /// <summary>Places native windows on the desktop.</summary>
    internal static class WindowManager
    {
        /// <summary>Win32 SetWindowPos: position, size and z-order of a window in one call.</summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

        public static bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
        {
            return SetWindowPos(hWnd, new IntPtr(hWndInsertAfter), x, y, cx, cy, flags);
        }
    }
}
