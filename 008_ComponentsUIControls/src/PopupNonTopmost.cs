using System;
using System.Runtime.InteropServices;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace Components.UI.Controls
{
    /// <summary>
    /// A popup that does not stay above other programs' windows: once open, its window is moved
    /// out of the topmost band.
    /// </summary>
    public class PopupNonTopmost : Popup
    {
        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private const uint SWP_NOSIZE_NOMOVE_NOACTIVATE = 0x0001 | 0x0002 | 0x0010;

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            var source = Child == null ? null : HwndSource.FromVisual(Child) as HwndSource;
            if (source != null)
                SetWindowPos(source.Handle, HWND_NOTOPMOST, 0, 0, 0, 0, SWP_NOSIZE_NOMOVE_NOACTIVATE);
        }
    }
}
