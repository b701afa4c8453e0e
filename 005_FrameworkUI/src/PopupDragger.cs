using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Framework.UI.Graphics;
using Drawing = System.Drawing;
using Forms = System.Windows.Forms;

namespace Framework.UI
{
    /// <summary>
    /// Thumb placed inside a Popup's content so dragging it moves the whole popup, kept inside the
    /// desktop rectangle.
    /// </summary>
    public class PopupDragger : Thumb
    {
        private Popup m_Popup;
        private Point m_MouseDownLocation = new Point(0,0);
        private Display _Display;
        private int _moves;

        public PopupDragger()
        {
            DragDelta += PopupMoveDragDelta;
            PreviewMouseLeftButtonDown += PopupMoveMouseLeftButtonDown;
        }

        /// <summary>
        /// Popups the move mouse left button down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void PopupMoveMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Popup popup = GetPopup();
            if (popup != null)
            {
                // Offset of the press inside the popup content, subtracted later so the popup does
                // not jump to put its corner under the cursor.
                m_MouseDownLocation = Mouse.GetPosition(popup.Child);
                var currentX = Forms.Cursor.Position.X;
                var currentY = Forms.Cursor.Position.Y;
                _Display = DisplayManager.GetDisplayFromPoint(new Drawing.Point(currentX, currentY));
            }
        }

        /// <summary>
        /// Popups the move drag delta.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DragDeltaEventArgs"/> instance containing the event data.</param>
        private void PopupMoveDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Only every second drag delta is handled; the counter runs for the object's lifetime,
            // so which half is skipped depends on earlier drags.
            if (_moves++%2 == 0) return;

            Popup popup = GetPopup();
            if (popup != null)
            {
                // Uses screen cursor coordinates rather than the drag delta, so the position is
                // absolute and matches PlacementMode.Absolute below.
                double x = Forms.Cursor.Position.X - m_MouseDownLocation.X;
                double y = Forms.Cursor.Position.Y - m_MouseDownLocation.Y;
                Drawing.Rectangle rect = new Drawing.Rectangle(0, 0, 0, 0);
                if (popup.Child != null)
                {
                    // Clamping order puts left/top first, then right/bottom; a popup larger than
                    // the desktop ends up aligned to the right/bottom edge.
                    rect = DisplayManager.DesktopRect;
                    x = Math.Max(rect.Left, x);
                    y = Math.Max(rect.Top, y);
                    if (x + popup.Child.DesiredSize.Width > rect.Right)
                        x = rect.Right - popup.Child.DesiredSize.Width;
                    if (y + popup.Child.DesiredSize.Height > rect.Bottom)
                        y = rect.Bottom - popup.Child.DesiredSize.Height;
                }

                // Offsets are zeroed so the placement rectangle alone decides where the popup
                // appears.
                popup.PlacementRectangle = new Rect(x, y, 0, 0);
                popup.VerticalOffset = 0;
                popup.HorizontalOffset = 0;
                popup.Placement = PlacementMode.Absolute;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Gets the popup.
        /// </summary>
        /// <returns></returns>
        private Popup GetPopup()
        {
            // Search up the logical tree to find the PopUp control. 
            // Once we have it cache it, since it isn't going to change. 
            if (m_Popup == null)
            {
                // A dragger with no logical parent yet returns null and is not cached, so the
                // lookup is retried on the next event.
                DependencyObject parent = Parent;

                if (parent == null)
                    return null;

                // Search up the logical tree for a popup, until we run out of parents. 
                do
                {
                    parent = LogicalTreeHelper.GetParent(parent);
                }
                while (!(parent is Popup) && parent != null);
                // Null when no Popup ancestor exists; that case is also retried later because the
                // cache stays null.
                m_Popup = parent as Popup;
            }

            return m_Popup;
        }
    }
}
