using System;
using System.Runtime.InteropServices;

namespace Components.UI.Controls
{
    public partial class MouseUtilities
    {
        private const uint MOUSEEVENTF_LEFTDOWN = 0x02;
        private const uint MOUSEEVENTF_LEFTUP = 0x04;
        private const uint MOUSEEVENTF_RIGHTDOWN = 0x08;
        private const uint MOUSEEVENTF_RIGHTUP = 0x10;

        [DllImport("user32.dll")]
        private static extern bool SetCursorPos(int x, int y);

        [DllImport("user32.dll")]
        private static extern void mouse_event(uint flags, int dx, int dy, uint data, UIntPtr extraInfo);

        /// <summary>
        /// Moves the cursor to the screen point (pixels) and clicks the right button there.
        /// </summary>
        public static void RightMouseClick(int x, int y)
        {
            SetCursorPos(x, y);
            mouse_event(MOUSEEVENTF_RIGHTDOWN, 0, 0, 0, UIntPtr.Zero);
            mouse_event(MOUSEEVENTF_RIGHTUP, 0, 0, 0, UIntPtr.Zero);
        }

        /// <summary>
        /// Moves the cursor to the screen point (pixels) and clicks the left button there, twice for a double click.
        /// </summary>
        public static void LeftMouseClick(int x, int y, bool doubleClick)
        {
            SetCursorPos(x, y);
            for (int click = doubleClick ? 2 : 1; click > 0; click--)
            {
                mouse_event(MOUSEEVENTF_LEFTDOWN, 0, 0, 0, UIntPtr.Zero);
                mouse_event(MOUSEEVENTF_LEFTUP, 0, 0, 0, UIntPtr.Zero);
            }
        }
    }
}
