/*
 * Gives popup content a draggable resize border. Once the control loads, it hooks every template
 * Thumb whose name contains Top, Bottom, Left or Right. Each drag delta from those thumbs resizes
 * either the hosting Popup or its child, then moves the popup by rewriting its PlacementRectangle.
 * A mouse press on a thumb refreshes the lock flag that the drag handler reads later. The first
 * drag on a popup that is not yet in absolute placement only pins it in absolute placement at the
 * child's current screen position, and resizing starts with the next delta. The hosting Popup is
 * found through the logical tree and cached.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Framework.UI;
using Framework.UI.Graphics;

namespace Components.UI.Controls
{
    /// <summary>
    /// This control provides a resize border that you can wrap around any 
    /// popup content to give it a resize behavior.
    /// </summary>
    public class PopupResizeBorder : ContentControl
    {
        /// <summary>
        /// Refreshed from the user attribute on each thumb press. When it is false, HandleResize
        /// nudges zero or negative coordinates to 1 before looking up the display.
        /// </summary>
        private bool _IsLocked;
        /// <summary>
        /// Cached result of GetPopup; once a Popup has been found it is reused for the life of this
        /// control.
        /// </summary>
        private Popup m_Popup;

        /// <summary>
        /// Points the default style key at this type so the theme template for it is applied; that
        /// template supplies the named thumbs the handlers look for.
        /// </summary>
        static PopupResizeBorder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                  typeof(PopupResizeBorder),
                  new FrameworkPropertyMetadata(typeof(PopupResizeBorder)));
        }

        public PopupResizeBorder()
        {
            // In the designer no Loaded handler is attached, so no thumbs are ever hooked there.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Loaded += OnLoaded;
            }
        }

        /// <summary>
        /// Locates all the Thumbs in the style and attaches to 
        /// the DragDelta event
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var thumbs = this.FindVisualChildren<Thumb>();

            // The handler detaches itself only after thumbs exist. If the template has produced
            // none yet, it stays subscribed and tries again on the next Loaded.
            if (thumbs != null && thumbs.Count() > 0)
            {
                this.Loaded -= OnLoaded;

                foreach (Thumb thumb in thumbs)
                {
                    // Names are matched by substring, so a corner thumb such as one named TopLeft
                    // is hooked here and later sets two edge flags in HandleResize.
                    if (thumb.Name.Contains("Top") || thumb.Name.Contains("Bottom") ||
                        thumb.Name.Contains("Left") || thumb.Name.Contains("Right"))
                    {
                        thumb.PreviewMouseLeftButtonDown += OnThumbPreviewMouseDown;
                        thumb.DragDelta += HandleResize;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the preview press, before any DragDelta, so each drag sees the attribute's
        /// current value. A non-empty value must be "true" or "false" (case-insensitive), or
        /// Boolean.Parse throws FormatException.
        /// </summary>
        void OnThumbPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            string temp = Config.UserHandler.GetUserHandler().GetAttribute("lock_mouse");
            if (String.IsNullOrEmpty(temp))
            {
                _IsLocked = false;
            }
            else
            {
                _IsLocked = Boolean.Parse(temp);
            }
        }

        /// <summary>
        /// Turns one DragDelta into a new size and top-left position. It checks them against the
        /// minimum size, the bounds of the display that contains the new top-left corner, and a
        /// maximum size, and applies them only if every check passes.
        /// </summary>
        private void HandleResize(object sender, DragDeltaEventArgs e)
        {
            var popup = GetPopup();
            if (popup == null) return;
            double minHeight = 0;
            double minWidth = 0;
            // Starting maxima; a display found below can only raise them.
            double maxAvailableHeight = 900;
            double maxAvailableWidth = 1440;
            double top = 0;
            double left =0;

            var thumb = sender as Thumb;
            if(thumb == null) return;
            bool isLocked = _IsLocked;
            bool resizeTop = thumb.Name.Contains("Top");
            bool resizeBottom = thumb.Name.Contains("Bottom");
            bool resizeLeft = thumb.Name.Contains("Left");
            bool resizeRight = thumb.Name.Contains("Right");
            if (!resizeTop && !resizeBottom && !resizeLeft && !resizeRight)
            {
                return;
            }
            var target = popup as FrameworkElement;

            if (popup.Child != null)
            {
                var child = popup.Child as FrameworkElement;
                if(child != null)
                {
                    // When the popup itself has a zero or NaN Width or Height according to
                    // IsZeroOrNaN, the child's size is changed instead of the popup's.
                    if (popup.Width.IsZeroOrNaN() || popup.Height.IsZeroOrNaN())
                        target = child;
                }         
            }

            double newHeight = 0;
            double newWidth  = 0;
            double newTop    = 0;
            double newLeft   = 0;

            const int xIncre = 1;
            const int yIncre = 1;

            // Minimums never go below 10, even when MinHeight or MinWidth is 0.
            minHeight = Math.Max(10, target.MinHeight);
            minWidth = Math.Max(10, target.MinWidth);
            
            // On the first drag of a popup with relative placement, it is pinned in absolute mode
            // at the child's current screen point (or 0,0 without a child) with its offsets
            // cleared. This delta is consumed without resizing, so later deltas can read the
            // position back from PlacementRectangle.
            if (popup.Placement != PlacementMode.Absolute && popup.Placement != PlacementMode.AbsolutePoint)
            {
                if (popup.Child != null)
                {
                    Point screenPoint = popup.Child.PointToScreen(new Point(0, 0));
                    left = screenPoint.X;
                    top = screenPoint.Y;
                }
                popup.Placement = PlacementMode.Absolute;
                popup.HorizontalOffset = popup.VerticalOffset = 0;
                popup.PlacementRectangle = new Rect(left, top, 0, 0);
                e.Handled = true;
                return;
            }

            // The current screen position is the rectangle plus the offsets, the inverse of how
            // the rectangle is written back at the end.
            left = popup.PlacementRectangle.Left + popup.HorizontalOffset;
            top = popup.PlacementRectangle.Top + popup.VerticalOffset;
            newTop = top;
            newLeft = left;
            newHeight = target.Height;
            newWidth = target.Width;

            // An Auto (NaN) size falls back to the rendered size so the arithmetic below starts
            // from real numbers.
            if (double.IsNaN(newHeight))
                newHeight = target.ActualHeight;

            if (double.IsNaN(newWidth))
                newWidth = target.ActualWidth;

            if (resizeBottom)
            {
                // Bottom and right edges grow by the delta. For example, a height of 200 with a
                // VerticalChange of 15 becomes 215, provided the result stays above the minimum.
                if (target.Height + e.VerticalChange > minHeight)
                    newHeight = newHeight + (yIncre * e.VerticalChange);
            }

            if (resizeRight)
            {
                if (target.Width + e.HorizontalChange > minWidth)
                    newWidth = newWidth + (xIncre * e.HorizontalChange);
            }

            if (resizeTop)
            {
                // Dragging the top edge moves the top and changes the height by the opposite
                // amount. Top 100, height 200 and VerticalChange -20 give top 80 and height 220,
                // which keeps the bottom at 300.
                if (target.Height - e.VerticalChange > minHeight)
                {
                    newTop += yIncre * e.VerticalChange;
                    newHeight -= yIncre * e.VerticalChange;
                }
            }

            if (resizeLeft)
            {
                if (target.Width - e.HorizontalChange > minWidth)
                {
                    newLeft += xIncre * e.HorizontalChange;
                    newWidth -= xIncre * e.HorizontalChange;
                }
            }

            double rightSide = newLeft + newWidth;
            double bottom = newTop + newHeight;
            bool movingAction = true;
            // The display is chosen from the new top-left corner. Unless locked, a coordinate at
            // or below 0 is replaced by 1; when locked, the truncated values are used as they are.
            var display = DisplayManager.GetDisplayFromPoint(new System.Drawing.Point(!isLocked && newLeft <= 0 ? 1 : (int)newLeft, !isLocked && newTop <= 0 ? 1 : (int)newTop));
            if (display != null)
            {
                System.Drawing.Rectangle rect = display.CurrentDisplayMode.Bounds;
                // The move is allowed only if every edge being dragged stays inside the display
                // bounds; edges that are not being dragged are not checked.
                movingAction = ((!resizeRight || (rect.Right >= rightSide)) &&
                                (!resizeBottom || (rect.Bottom >= bottom)) &&
                                (!resizeLeft || (rect.Left <= newLeft)) &&
                                (!resizeTop || (rect.Top <= newTop)));
                // The maxima become 82.5% of the display mode size when that is larger. For
                // example, a mode 2560 wide gives 2112 instead of 1440.
                maxAvailableWidth = Math.Max(maxAvailableWidth, (display.CurrentDisplayMode.Width * .825D));
                maxAvailableHeight = Math.Max(maxAvailableHeight, (display.CurrentDisplayMode.Height * .825D));
            }

            // Width and height must be strictly below the maxima; otherwise the delta is ignored
            // and not marked handled.
            if (movingAction && newWidth < maxAvailableWidth && newHeight < maxAvailableHeight)
            {
                // When exactly one of the top or left edges moved inward (its position increased),
                // that side's dimension is applied and a layout pass is forced before the other
                // dimension is set. When both moved inward, both are set before the layout pass,
                // and with neither, the sizes are set with no forced layout.
                if (newTop > top && newLeft > left)
                {
                    target.Width = newWidth;
                    target.Height = newHeight;
                    popup.InvalidateMeasure();
                    popup.UpdateLayout();
                }
                else if (newTop > top)
                {
                    target.Height = newHeight;
                    popup.InvalidateMeasure();
                    popup.UpdateLayout();
                    target.Width = newWidth;
                }
                else if (newLeft > left)
                {
                    target.Width = newWidth;
                    popup.InvalidateMeasure();
                    popup.UpdateLayout();
                    target.Height = newHeight;
                }
                else
                {
                    target.Width = newWidth;
                    target.Height = newHeight;
                }

                // Runs at Send priority, so on the UI thread the position is written back before
                // the handler returns. The offsets are subtracted so that rectangle plus offsets
                // equals newLeft and newTop, matching how the position was read above.
                this.Dispatcher.Invoke((Action)(() =>
                    {
                        popup.PlacementRectangle = new Rect(newLeft - popup.HorizontalOffset, newTop - popup.VerticalOffset, 0, 0);
                        popup.Placement = PlacementMode.Absolute;
                    }), System.Windows.Threading.DispatcherPriority.Send, null);

                // The event is marked handled only when the resize was applied.
                e.Handled = true;
            }
        }

      /// <summary>
      /// Walks the logical parents from this control until a Popup is reached. It returns null when
      /// there is no parent or no Popup ancestor, and it caches only a Popup it actually found, so
      /// a failed lookup is retried on the next drag.
      /// </summary>
      private Popup GetPopup()
      {
            if (m_Popup == null)
            {
                DependencyObject parent = Parent;
                if (parent == null)
                {
                    return null;
                }

                while (!(parent is Popup) && parent != null)
                {
                    parent = LogicalTreeHelper.GetParent(parent);
                }
                m_Popup = parent as Popup;
            }
            return m_Popup;
      }
   }
}
