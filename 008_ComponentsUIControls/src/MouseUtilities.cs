/*
 * Reads the cursor through the Win32 GetCursorPos call in screen pixels, then converts it with
 * PointFromScreen into coordinates relative to a given visual, so a position is available without
 * a mouse event.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Components.UI.Controls
{

    /// <summary>
    /// This class contains methods for manipulating and retrieving information
    /// about the mouse.
    /// </summary>
    public partial class MouseUtilities
    {
        /// <summary>
        /// Sequential layout keeps X then Y as two 32-bit integers, matching the POINT structure
        /// that user32 fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        };
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);

        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        public static Point GetMousePosition(Visual relativeTo)
        {
            Win32Point mouse = new Win32Point();
            GetCursorPos(ref mouse);
            return relativeTo.PointFromScreen(new Point((double)mouse.X, (double)mouse.Y));
        }
    }

}
