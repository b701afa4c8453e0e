/*
 * Gives a borderless window resize thumbs. On load it hooks every template Thumb whose name
 * contains Top, Bottom, Left or Right. Each drag delta moves those edges of the hosting Window
 * within the working area of the display that holds the window's top-left corner. EnableVert,
 * EnableHorz and EnableScroll can later enable or disable groups of thumbs and re-hook them by
 * name; corner thumbs, whose names contain two edges, join a group only while the other direction
 * is also on. The hosting Window is found through the logical tree and cached.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Framework.UI;
using Framework.UI.Graphics;

namespace Components.UI.Controls
{
    /// <summary>
    /// This control provides a resize border that you can wrap around any 
    /// window content to give both borderless windows and borderless 
    /// dialogs a resize behavior.
    /// </summary>
    public class WindowResizeBorder : ContentControl
    {
        /// <summary>
        /// Cached result of GetWindow; reused once found.
        /// </summary>
        private Window _Window;

        [DllImport("user32", EntryPoint = "SetWindowPos")]
        private static extern int SetWindowPos(IntPtr hWnd, int hwndInsertAfter, int x, int y, int cx, int cy, uint wFlags);

        static WindowResizeBorder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                  typeof(WindowResizeBorder),
                  new FrameworkPropertyMetadata(typeof(WindowResizeBorder)));
        }

        /// <summary>
        /// Both directions start enabled. Each setter reads the other flag to decide whether corner
        /// thumbs are included.
        /// </summary>
        private bool _EnableHorz = true;
        private bool _EnableVert = true;

        public WindowResizeBorder()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Loaded += OnLoaded;
            }
        }

        /// <summary>
        /// Sets horizontal first, then vertical. Starting from both off, EnableScroll = true first
        /// enables only the thumbs named exactly Left and Right. It then enables vertical with
        /// horizontal now on, which enables every thumb containing Top or Bottom, corners included,
        /// so all thumbs end enabled.
        /// </summary>
        public bool EnableScroll
        {
            set
            {
                EnableHorz = value;
                EnableVert = value;
            }
        }

        public bool EnableVert
        {
            get
            {
                return _EnableVert;
            }
            set
            {
                _EnableVert = value;
                var thumbs = this.FindVisualChildren<Thumb>();
                foreach (Thumb thumb in thumbs)
                {
                    if (value)
                    {
                        if (_EnableHorz)
                        {
                            if (thumb.Name.Contains("Top") || thumb.Name.Contains("Bottom"))
                            {
                                // The handler is removed before it is added, so a thumb already
                                // hooked by OnLoaded or an earlier call ends up with one
                                // HandleResize subscription rather than two.
                                thumb.DragDelta -= HandleResize;
                                thumb.DragDelta += HandleResize;
                                thumb.IsEnabled = true;
                            }
                        }
                        else
                        {
                            // With horizontal off, only the plain Top and Bottom thumbs are
                            // re-enabled; corner thumbs keep their current state.
                            if (thumb.Name.Equals("Top") || thumb.Name.Equals("Bottom"))
                            {
                                thumb.DragDelta -= HandleResize;
                                thumb.DragDelta += HandleResize;
                                thumb.IsEnabled = true;
                            }
                        }
                    }
                    else
                    {
                        // Disabling also catches the corners, because any name containing Top or
                        // Bottom matches.
                        if (thumb.Name.Contains("Top") || thumb.Name.Contains("Bottom"))
                        {
                            thumb.DragDelta -= HandleResize;
                            thumb.IsEnabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of EnableVert for the Left and Right thumbs, with the vertical flag deciding
        /// whether corner thumbs are included.
        /// </summary>
        public bool EnableHorz
        {
            get
            {
                return _EnableHorz;
            }
            set
            {
                _EnableHorz = value;
                var thumbs = this.FindVisualChildren<Thumb>();
                foreach (Thumb thumb in thumbs)
                {
                    if (value)
                    {
                        if (_EnableVert)
                        {
                            if (thumb.Name.Contains("Left") || thumb.Name.Contains("Right"))
                            {
                                thumb.DragDelta -= HandleResize;
                                thumb.DragDelta += HandleResize;
                                thumb.IsEnabled = true;
                            }
                        }
                        else
                        {
                            if (thumb.Name.Equals("Left") || thumb.Name.Equals("Right"))
                            {
                                thumb.DragDelta -= HandleResize;
                                thumb.DragDelta += HandleResize;
                                thumb.IsEnabled = true;
                            }
                        }
                    }
                    else
                    {
                        if (thumb.Name.Contains("Left") || thumb.Name.Contains("Right"))
                        {
                            thumb.DragDelta -= HandleResize;
                            thumb.IsEnabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Locates all the Thumbs in the style and attaches to 
        /// the DragDelta event
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Detaches at once, so this wiring runs on the first Loaded only, whether or not any
            // thumbs were found.
            this.Loaded -= OnLoaded;
            var thumbs = this.FindVisualChildren<Thumb>();
            foreach (Thumb thumb in thumbs)
            {
                if (thumb.Name.Contains("Top") || thumb.Name.Contains("Bottom") ||
                    thumb.Name.Contains("Left") || thumb.Name.Contains("Right"))
                {
                    thumb.DragDelta += HandleResize;
                }
            }
        }

        /// <summary>
        /// Checks for a resize action and determines
        /// if the action is valid and then goes ahead an
        /// resizes the window.
        /// </summary>
        private void HandleResize(object sender, DragDeltaEventArgs e)
        {
            var window = GetWindow();
            if (window == null) return;
            var thumb = sender as Thumb;
            if (thumb == null) return;
            bool resizeTop = thumb.Name != null && thumb.Name.Contains("Top");
            bool resizeBottom = thumb.Name != null && thumb.Name.Contains("Bottom");
            bool resizeLeft = thumb.Name != null && thumb.Name.Contains("Left");
            bool resizeRight = thumb.Name != null && thumb.Name.Contains("Right");

            // Minimums never go below 10.
            var minHeight = Math.Max(10d, window.MinHeight);
            var minWidth = Math.Max(10d, window.MinWidth);
            var display = DisplayManager.GetDisplayFromPoint(new System.Drawing.Point((int)window.Left, (int)window.Top));
            // These are the largest height and width that keep the bottom and right edges inside
            // the working area. For example, a working-area bottom of 1040 and a Top of 100 allow
            // a height of at most 940.
            double maxBottomDown = display.WorkingArea.Bottom - window.Top;
            double maxWidthRight = display.WorkingArea.Right - window.Left;

            // The top and left edges may not be dragged above or to the left of the working area.
            double maxTop = display.WorkingArea.Top;
            double maxLeft = display.WorkingArea.Left;

            double newHeight = window.Height;
            double newWidth = window.Width;
            double newTop = window.Top;
            double newLeft = window.Left;

            // Each edge changes only if the new size stays above the minimum and inside the
            // working area. Otherwise that edge's delta is dropped, while other edges still apply.
            if (resizeBottom && window.Height + e.VerticalChange > minHeight && window.Height + e.VerticalChange <= maxBottomDown)
                newHeight = newHeight + e.VerticalChange;

            if (resizeRight && window.Width + e.HorizontalChange > minWidth && window.Width + e.HorizontalChange <= maxWidthRight)
                newWidth = newWidth + e.HorizontalChange;

            // Dragging the top edge down by 20 from Top 100 with height 300 gives Top 120 and
            // height 280, which keeps the bottom at 400.
            if (resizeTop && window.Height - e.VerticalChange > minHeight && window.Top + e.VerticalChange >= maxTop)
            {
                newTop += e.VerticalChange;
                newHeight -= e.VerticalChange;
            }

            if (resizeLeft && window.Width - e.HorizontalChange > minWidth && window.Left + e.HorizontalChange >= maxLeft)
            {
                newLeft += e.HorizontalChange;
                newWidth -= e.HorizontalChange;
            }
            // The order matters here !! 
            // If we reset top or left first when we are moving the corner AND the new height/width
            // is larger, then the corner (top or left) will temporarily go off screen before the
            // resize completes. Making the size change first insures the resize completes before the window
            // is repositioned.
            if (newTop > window.Top)
            {
                // When the top moved down, the height drops first and the window moves after; for
                // example, the height goes from 300 to 280, then Top goes from 100 to 120.
                // Otherwise the window moves first and the height changes after.
                window.Height = newHeight;
                window.Top = newTop;
            }
            else
            {
                window.Top = newTop;
                window.Height = newHeight;
            }

            if (newLeft > window.Left)
            {
                // The same order rule applies to the left edge and the width.
                window.Width = newWidth;
                window.Left = newLeft;
            }
            else
            {
                window.Left = newLeft;
                window.Width = newWidth;
            }

            // The event is marked handled even when no edge changed.
            e.Handled = true;
        }

        /// <summary>
        /// Tries to locate the window that hosts this control.
        /// </summary>
        private Window GetWindow()
        {
            // Walks the logical parents until a Window is reached. A failed lookup stays null and
            // is retried on the next drag.
            if (_Window == null)
            {
                DependencyObject parent = Parent;
                while (!(parent is Window) && parent != null)
                    parent = LogicalTreeHelper.GetParent(parent);
                _Window = parent as Window;
            }
            return _Window;
        }
    }
}
