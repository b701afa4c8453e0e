using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Framework.UI
{
    /// <summary>
    /// Thumb placed in a window's content so that dragging it moves the window.
    /// </summary>
    public class WindowDragger : Thumb
    {
        /// <summary>Raised when a drag starts, before the window moves.</summary>
        public event EventHandler PreviewDrag;

        /// <summary>Raised when a drag ends.</summary>
        public event EventHandler PreviewDragFinished;

        public WindowDragger()
        {
            DragStarted += (s, e) => PreviewDrag?.Invoke(this, EventArgs.Empty);
            DragCompleted += (s, e) => PreviewDragFinished?.Invoke(this, EventArgs.Empty);
            DragDelta += OnDragDelta;
        }

        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.Left += e.HorizontalChange;
                window.Top += e.VerticalChange;
                e.Handled = true;
            }
        }

        [DllImport("user32.dll")]
        public static extern bool RedrawWindow(IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, uint flags);
    }
}
