using System;
using System.Runtime.InteropServices;

namespace FrameWork.Win32Utilities
{
    /// <summary>
    /// Window placement through user32.
    /// </summary>
    public static class WindowManager
    {
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_SHOWWINDOW = 0x0040;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

        /// <summary>Places and sizes the window; hWndInsertAfter is its z-order place (0: the top), flags are SWP_ flags.</summary>
        public static bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
        {
            return SetWindowPos(hWnd, new IntPtr(hWndInsertAfter), x, y, cx, cy, flags);
        }

        /// <summary>Puts the window above all windows that are not topmost, where it stays; its place and size are kept.</summary>
        public static bool SetWindowTopmost(IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero)
                return false;
            return SetWindowPos(hWnd, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_SHOWWINDOW);
        }
    }
}
