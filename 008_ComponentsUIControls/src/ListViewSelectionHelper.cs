/*
 * Adds rubber-band selection to a ListBox through attached properties. Setting MultiSelect true
 * hooks preview mouse and scroll handlers, and a left press on empty list space starts a drag that
 * selects the items inside the rectangle from the press point to the pointer. Each update rebuilds
 * the collected items with two geometry hit tests: items inside the previous rectangle are removed
 * first, then items inside the new one are added. With PreviewDrag off the selection follows the
 * pointer live; with it on, a RubberBandAdorner draws the rectangle and the items are selected on
 * mouse up. Dragging past the edges scrolls the list, and scroll changes shift the stored anchor.
 * All drag state lives in static fields, so every list box using the helper shares it.
 */
using Components.UI.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;

namespace Components.UI.Controls
{
    /// <summary>
    /// Draws the band over the adorned list, using select_rect, which the helper writes in the
    /// list's own coordinates.
    /// </summary>
    public class RubberBandAdorner : Adorner
    {
        /// <summary>
        /// Public so the helper can set it directly; an empty Rect draws nothing.
        /// </summary>
        public Rect select_rect;

        public RubberBandAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // Keeps the adorner out of mouse input and hit testing, so presses and drags still
            // reach the list beneath it.
            this.IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (! select_rect.IsEmpty)
            {
                Rect r = new Rect(AdornedElement.RenderSize);
                // Clips the rectangle to the list's rendered size so nothing is drawn past its
                // edges. Intersect also changes the stored select_rect, which becomes empty if the
                // two don't overlap.
                select_rect.Intersect(r);
                // A new fill brush is built on each render at 0.73 opacity, so the items
                // underneath stay visible, and the outline is drawn with a 2-pixel pen.
                Brush brush = new SolidColorBrush(new Color() {R = 0x53, G = 0x6F, B = 0xA0, A = 0xFF });
                brush.Opacity = 0.73;
                drawingContext.DrawRectangle(brush, new Pen(new SolidColorBrush(new Color() { R = 0x6F, G = 0x70, B = 0x7F, A = 0xFF }), 2.0), select_rect);
            }
        }
    }

    public class ListViewSelectionHelper : FrameworkElement
    {

        /// <summary>
        /// Items found inside the current band. The hit-test filters add and remove entries, and
        /// updateSelection or mouse up turn them into the real selection.
        /// </summary>
        static List<System.Windows.Controls.ListBoxItem> _selectedItem = new List<System.Windows.Controls.ListBoxItem>();

        /// <summary>
        /// (-1,-1) marks "no anchor". _startPos and _lastPos are reset to it whenever dragging
        /// ends, and updateSelection compares against it.
        /// </summary>
        static Point _initialPoint = new Point(-1, -1);
        static Point _startPos = _initialPoint;
        /// <summary>
        /// _startPos is where the button went down and _lastPos the last corner applied, both in
        /// list coordinates; together they give the previous rectangle.
        /// </summary>
        static Point _lastPos = _initialPoint;

        /// <summary>
        /// Set on mouse down and read on mouse up to decide which single item ends up selected.
        /// </summary>
        static System.Windows.Controls.ListBoxItem _itemUnderMouse = null;
        static bool _itemAlreadySelected = false;
        /// <summary>
        /// Makes the two hit tests and the selection update in updateSelection run as one step.
        /// </summary>
        static object lockObj = new object();

        /// <summary>
        /// One adorner is shared by all lists. It exists only while a PreviewDrag list is dragging.
        /// </summary>
        static RubberBandAdorner adorner = null;


        #region styleable properties

        /// <summary>
        /// On a ListBox, true switches to Extended selection and hooks the handlers, and false
        /// unhooks them.
        /// </summary>
        public static readonly DependencyProperty MultiSelectProperty =
            DependencyProperty.RegisterAttached("MultiSelect", typeof(bool), typeof(ListViewSelectionHelper),
                                                new PropertyMetadata(OnMultiSelectInvalidated));
        public static bool GetMultiSelect(DependencyObject sender)
        {
            return (bool)sender.GetValue(MultiSelectProperty);
        }
        public static void SetMultiSelect(DependencyObject sender, bool value)
        {
            sender.SetValue(MultiSelectProperty, value);
        }

        /// <summary>
        /// When true, a drag only draws the rectangle, and the collected items are selected on
        /// mouse up instead of on every move.
        /// </summary>
        public static readonly DependencyProperty PreviewDragProperty =
            DependencyProperty.RegisterAttached("PreviewDrag", typeof(bool), typeof(ListViewSelectionHelper));
        public static bool GetPreviewDrag(DependencyObject sender)
        {
            return (bool)sender.GetValue(PreviewDragProperty);
        }
        public static void SetPreviewDrag(DependencyObject sender, bool value)
        {
            sender.SetValue(PreviewDragProperty, value);
        }

        /// <summary>
        /// Lets outside code ask whether a band drag is running on the list.
        /// </summary>
        public static bool IsRubberBanding(System.Windows.Controls.ListBox lb)
        {
            return GetIsDragging(lb);
        }

        /// <summary>
        /// Per-list drag flag. All code here changes it through SetIsDragging, which also resets
        /// the anchor and manages the adorner.
        /// </summary>
        protected static readonly DependencyProperty IsDraggingProperty =
            DependencyProperty.RegisterAttached("isDragging", typeof(bool), typeof(ListViewSelectionHelper));
        protected static bool GetIsDragging(DependencyObject sender)
        {
            return (bool)sender.GetValue(IsDraggingProperty);
        }
        /// <summary>
        /// Setting false resets both positions to the marker and, for PreviewDrag lists, removes
        /// the shared adorner. Setting true creates and adds the adorner only if none exists. The
        /// sender is cast to ListBox, so it must be one.
        /// </summary>
        protected static void SetIsDragging(DependencyObject sender, bool value)
        {
            sender.SetValue(IsDraggingProperty, value);
            if (value == false)
            {
                _lastPos = _initialPoint;
                _startPos = _initialPoint;
                System.Windows.Controls.ListBox lvSender = (System.Windows.Controls.ListBox)sender;

                if (GetPreviewDrag(lvSender) && adorner != null)
                {
                    AdornerLayer parentLv = AdornerLayer.GetAdornerLayer(lvSender);
                    parentLv.Remove(adorner);
                    adorner = null;
                }
            }
            else
            {
                System.Windows.Controls.ListBox lvSender = (System.Windows.Controls.ListBox)sender;
                if (GetPreviewDrag(lvSender))
                {
                    if (adorner == null)
                    {
                        AdornerLayer parentLv = AdornerLayer.GetAdornerLayer(lvSender);
                        adorner = new RubberBandAdorner(lvSender);
                        parentLv.Add(adorner);
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// Casts the target to FrameworkElement, then acts only on ListBox instances; other
        /// elements are left untouched.
        /// </summary>
        private static void OnMultiSelectInvalidated(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)dependencyObject;

            if(element is System.Windows.Controls.ListBox)
            { 

                System.Windows.Controls.ListBox lvElement = (System.Windows.Controls.ListBox)element;
                if ((bool)e.NewValue)
                {
                    SetMultiSelect(element, true);

                    lvElement.SelectionMode = SelectionMode.Extended;

                    #region Event handlers for rubber banding and multiselect
                    lvElement.PreviewMouseDown += new MouseButtonEventHandler(lvElement_PreviewMouseDown);
                    lvElement.PreviewMouseMove += new MouseEventHandler(lvElement_PreviewMouseMove);
                    lvElement.PreviewMouseUp += new MouseButtonEventHandler(lvElement_PreviewMouseUp);
                    // ScrollChanged is raised by the inner ScrollViewer and bubbles, so it is
                    // hooked on the list through AddHandler.
                    lvElement.AddHandler(ScrollViewer.ScrollChangedEvent, new RoutedEventHandler(lvElement_ScrollChanged));
                    #endregion

                }
                else
                {
                    SetMultiSelect(element, false);
                    
                    #region Event handlers for rubber banding and multiselect
                    lvElement.PreviewMouseDown -= new MouseButtonEventHandler(lvElement_PreviewMouseDown);
                    lvElement.PreviewMouseMove -= new MouseEventHandler(lvElement_PreviewMouseMove);
                    lvElement.PreviewMouseUp -= new MouseButtonEventHandler(lvElement_PreviewMouseUp);
                    // The new delegates compare equal to the ones added, because they wrap the
                    // same static methods, so each removal undoes its matching add.
                    lvElement.RemoveHandler(ScrollViewer.ScrollChangedEvent, new RoutedEventHandler(lvElement_ScrollChanged));
                    #endregion
                }
            }

        }

        /// <summary>
        /// Get ListBoxItem that was clicked on, if any
        /// </summary>
        /// <param name="lvSender"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        private static System.Windows.Controls.ListBoxItem getSelectedItem(System.Windows.Controls.ListBox lvSender, Point position)
        {
            HitTestResult result = VisualTreeHelper.HitTest(lvSender, position);
            if (result == null)
                return null;

            DependencyObject obj = result.VisualHit;

            // Climbs from the hit visual's parent toward the root and returns the first
            // ListBoxItem met; reaching the ListBox or the root first gives null.
            while (!(obj is System.Windows.Controls.ListBox) && obj != null)
            {
                obj = VisualTreeHelper.GetParent(obj);

                if (obj is System.Windows.Controls.ListBoxItem)
                    return obj as System.Windows.Controls.ListBoxItem;
            }
            return null;
        }

        /// <summary>
        /// Recomputes the items inside the rectangle from _startPos to current, then applies them
        /// according to PreviewDrag.
        /// </summary>
        private static void updateSelection(System.Windows.Controls.ListBox lvSender, Point current)
        {
            if (lvSender == null) return;

            lock (lockObj)
            {
                // A Rect built from two points is the smallest rectangle holding both, so dragging
                // up or left works: start (100,80) and current (40,20) give X=40, Y=20, width 60,
                // height 60.
                Rect currentRect = new Rect(_startPos, current);
                Rect oldRect = new Rect(_startPos, _lastPos);
                _lastPos = current; // only update lastpos when currentRect is constructed
                // Removing first and re-adding second drops items the band has left and keeps
                // those still inside. For example, shrinking the height from 80 to 50 removes
                // every item in 0–80, then re-adds only those in 0–50.
                RectangleGeometry geometry = new RectangleGeometry(oldRect);

                // determine the items to unselect
                VisualTreeHelper.HitTest(lvSender, UnselectHitTestFilterFunc, SelectResultCallback, new GeometryHitTestParameters(geometry));

                // determine the items to select
                geometry.Rect = currentRect;
                // The result callback just lets the walk continue; the collecting happens in the
                // filter functions.
                VisualTreeHelper.HitTest(lvSender, SelectHitTestFilterFunc, SelectResultCallback, new GeometryHitTestParameters(geometry));

                // Live mode replaces the list's selection with exactly the collected items on
                // every update. This relies on SelectionMode being Multiple during the drag, so
                // setting IsSelected doesn't clear the other items.
                if (GetPreviewDrag(lvSender) == false)
                {
                    // unselect everything
                    lvSender.SelectedItems.Clear();


                    // select the items within the hit test area.
                    foreach (System.Windows.Controls.ListBoxItem item in _selectedItem)
                        item.IsSelected = true;

                    lvSender.Focus();
                }
                else
                {
                    // Preview mode only moves the adorner. With no anchor set, the drawn rectangle
                    // is shrunk to zero size instead.
                    if (_startPos != _initialPoint)
                    {
                        if (adorner != null)
                        {
                            // set select rect
                            adorner.select_rect = currentRect;
                            adorner.InvalidateVisual();
                            adorner.UpdateLayout();
                        }
                    }
                    else
                    {
                        if (adorner != null)
                        {
                            adorner.select_rect.Width = adorner.select_rect.Height = 0;
                            adorner.InvalidateVisual();
                            adorner.UpdateLayout();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the selection when the listview is scrolled.
        /// </summary>
        private static void lvElement_ScrollChanged(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.ListBox lvSender = sender as System.Windows.Controls.ListBox;

            // Scrolling only matters during a drag, because it changes what lies under the fixed
            // anchor.
            if (GetIsDragging(lvSender))
            {
                
                ScrollChangedEventArgs scrollChange = e as ScrollChangedEventArgs;

                if (scrollChange != null)
                {
                    // Positions are in list coordinates. When the content scrolls, the anchor
                    // moves the other way so it stays on the same content. For example, an anchor
                    // at Y=100 becomes Y=70 after scrolling down 30 pixels. A list that scrolls by
                    // items gives the change in items, which the first shown item's height turns
                    // into pixels: 2 items of 20 pixels move the anchor up 40.
                    double itemHeight = 1;
                    ScrollViewer sv = GetScrollviewer(lvSender);
                    // With item-based scrolling, VerticalOffset counts items, so its integer part
                    // indexes the first shown item, whose container supplies the height.
                    FrameworkElement firstItem = sv == null ? null : lvSender.ItemContainerGenerator.ContainerFromIndex((int)sv.VerticalOffset) as FrameworkElement;
                    // The item height is used only when content scrolling is on, the item panel
                    // implements IScrollInfo and ScrollUnit is Item; otherwise the change is
                    // already in pixels and the factor stays 1.
                    if (firstItem != null && sv.CanContentScroll && VisualTreeHelper.GetParent(firstItem) is System.Windows.Controls.Primitives.IScrollInfo
                        && VirtualizingPanel.GetScrollUnit(lvSender) == ScrollUnit.Item)
                        itemHeight = firstItem.ActualHeight;
                    _startPos.Y -= scrollChange.VerticalChange * itemHeight;
                    _lastPos.Y -= scrollChange.VerticalChange * itemHeight;

                    // The horizontal change is applied as pixels, with no item factor.
                    _startPos.X -= scrollChange.HorizontalChange;
                    _lastPos.X -= scrollChange.HorizontalChange;                 
                }

                // Reapplies the band with the shifted anchor and the same corner, so items that
                // scrolled into or out of the rectangle are updated.
                updateSelection(lvSender, _lastPos);
            }
        }

        private static void lvElement_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;
            System.Windows.Controls.ListBox lvSender = sender as System.Windows.Controls.ListBox;

            // Ends any drag left over from an earlier press, which resets the anchor and drops the
            // adorner.
            SetIsDragging(lvSender, false);



            // only drag when the user clicked on the empty part of the listview  
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 1)
            {
                
                // Only a single left press that hits no ListBoxItem goes further; presses on items
                // are left to the list.
                if (getSelectedItem(lvSender, e.GetPosition(lvSender)) == null)
                {
                    if (e.MouseDevice.DirectlyOver != null)
                    {
                        // A press directly over an element whose exact type name is listed, or
                        // over one named Gear, returns without starting a band. Matching is by
                        // name string, so subclasses with other names don't match.
                        switch (e.MouseDevice.DirectlyOver.GetType().Name)
                        {
                            case "Border":
                            case "ClassicBorderDecorator":
                            case "ScrollChrome":
                            case "Rectangle":
                            case "TextBoxView":
                                return;
                        }
                        if (((FrameworkElement)e.MouseDevice.DirectlyOver).Name == "Gear")
                            return;
                    }
                    // With Ctrl or Shift held, the press is left to the list's Extended selection.
                    if (Keyboard.IsKeyDown(Key.LeftCtrl)
                        || Keyboard.IsKeyDown(Key.RightCtrl)
                        || Keyboard.IsKeyDown(Key.LeftShift)
                        || Keyboard.IsKeyDown(Key.RightShift)
                        )
                        return;
                    bool dragging = true;
                    _itemUnderMouse = getSelectedItem(lvSender, e.GetPosition(lvSender));
                    _itemAlreadySelected = (_itemUnderMouse != null && _itemUnderMouse.IsSelected);

                    // A focusable element under the pointer keeps the press, and no band starts.
                    if (e.MouseDevice.DirectlyOver.Focusable)
                    {
                        return;
                    }

                    if(_itemAlreadySelected)
                        dragging = false;
                    else if (lvSender != null)
                        lvSender.SelectedItems.Clear();

                    if(_itemUnderMouse != null)
                        e.Handled = true;

                    // For PreviewDrag lists this also creates the adorner before the anchor is
                    // set.
                    SetIsDragging(lvSender, dragging);

                    if (dragging)
                    {
                        // Capture goes to the inner ScrollViewer, so moves and the release outside
                        // the list still reach these preview handlers. The list's template must
                        // contain a ScrollViewer.
                        GetScrollviewer(lvSender).CaptureMouse();
                        // Multiple mode lets several items be set selected without each clearing
                        // the rest; mouse up restores Extended.
                        lvSender.SelectionMode = SelectionMode.Multiple;
                        lvSender.SelectedItems.Clear();

                        // The anchor is in list coordinates, the same frame the hit tests and the
                        // adorner use.
                        _startPos = e.MouseDevice.GetPosition(lvSender);
                        _lastPos = _startPos;

                        // The collected set starts empty for each new band.
                        _selectedItem.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Finds deepest scrollviewer that manages scrolling
        /// </summary>
        /// <param name="fe">The root Framworkelement</param>
        /// <returns>A scrollViewer or null if not found</returns>
        static ScrollViewer GetScrollviewer(FrameworkElement fe)
        {
            // Depth-first search in child order that checks the element itself first and returns
            // the first element whose exact type is ScrollViewer; subclasses don't match, and null
            // means none was found.
            if (fe == null) return null;
            if (fe.GetType() == typeof(ScrollViewer)) return (ScrollViewer)fe;
            ScrollViewer sv = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(fe); i++)
            {
                sv = GetScrollviewer(VisualTreeHelper.GetChild(fe, i) as FrameworkElement);
                if (sv != null) break;
            }
            return sv;
        }

        private static void lvElement_PreviewMouseMove(object sender, MouseEventArgs e)
        {

            System.Windows.Controls.ListBox lvSender = sender as System.Windows.Controls.ListBox;

            // only update selecttion if necessary
            if (e.LeftButton == MouseButtonState.Released)
                SetIsDragging(lvSender, false);

            // update the selection
            if (GetIsDragging(lvSender))
                updateSelection(lvSender, e.MouseDevice.GetPosition(lvSender));

            #region scrollviewere autoscroll

            // scroll into view automatically
            if (GetIsDragging(lvSender))
            {
                
                // mPos holds the cursor in screen pixels for moving the pointer later; p is then
                // replaced by the position relative to the ScrollViewer to test its edges.
                global::System.Drawing.Point mPos = System.Windows.Forms.Cursor.Position;
                Point p = new Point(mPos.X, mPos.Y);

                ScrollViewer sv = GetScrollviewer(lvSender);
                p = e.GetPosition(sv);

                Double spd=0;
                // Above the top edge, and if not already at the top, the view scrolls up by the
                // overshoot plus 2 and the cursor moves down by the same amount. For example, p.Y
                // = -10 gives spd 12.
                if (p.Y < 0)
                {
                    if (sv.VerticalOffset != 0)
                    {
                        spd = p.Y * -1 + 2;
                        mPos.Y = mPos.Y + (int)spd;
                        sv.ScrollToVerticalOffset(sv.VerticalOffset - spd);
                    }
                }
                else if (p.Y > sv.ActualHeight)
                {
                    // Below the bottom edge and not yet at ScrollableHeight: p.Y = ActualHeight +
                    // 5 gives spd = (ActualHeight + 7) - ActualHeight + 2 = 9, so the view scrolls
                    // down 9 and the cursor moves up 9.
                    if ((sv.VerticalOffset - sv.ScrollableHeight) != 0)
                    {
                        spd = (p.Y + 2) - sv.ActualHeight + 2;
                        mPos.Y = mPos.Y - (int)spd;
                        sv.ScrollToVerticalOffset(sv.VerticalOffset + spd);
                    }
                }


                // The horizontal edges follow the same rule. If both a vertical and a horizontal
                // scroll happen, spd ends up holding the horizontal amount.
                if (p.X < 0)
                {
                    if (sv.HorizontalOffset != 0)
                    {
                        spd = p.X * -1 + 2;
                        mPos.X = mPos.X + (int)spd;
                        sv.ScrollToHorizontalOffset(sv.HorizontalOffset - spd);
                    }
                }
                else if (p.X > sv.ActualWidth)
                {
                    if ((sv.HorizontalOffset - sv.ScrollableWidth) != 0)
                    {
                        spd = (p.X + 2) - sv.ActualWidth + 2;
                        mPos.X = mPos.X - (int)spd;
                        sv.ScrollToHorizontalOffset(sv.HorizontalOffset + spd);
                    }
                }

                // The cursor is moved only after a scroll, by the amounts added to mPos above.
                if (spd != 0)
                {
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(mPos.X, mPos.Y);
                }

                // Marks the move handled, so the list's handlers that skip handled events don't
                // react to it.
                e.Handled = true;
            }

            #endregion
        }

        /// <summary>
        /// Finishes a press: selects the remembered item, commits the band in preview mode, ends
        /// the drag, restores Extended selection and releases capture.
        /// </summary>
        private static void lvElement_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {

            System.Windows.Controls.ListBox lvSender = sender as System.Windows.Controls.ListBox;

            // If the item was already selected, the rest of the selection is cleared first, so the
            // item ends up selected alone.
            if (_itemUnderMouse != null)
            {
                if (_itemAlreadySelected && lvSender != null)
                    lvSender.SelectedItems.Clear();

                _itemUnderMouse.IsSelected = true;
            }

            if (GetIsDragging(lvSender))
            {

                // Preview mode applies the collected items only now. When none were collected, the
                // list's selection is left as it is.
                if (GetPreviewDrag(lvSender) && _selectedItem.Count != 0)
                {
                    if (lvSender != null)
                        lvSender.SelectedItems.Clear();
                    foreach (System.Windows.Controls.ListBoxItem item in _selectedItem)
                        item.IsSelected = true;
                }
                // Ending the drag resets the anchor and removes the adorner.
                SetIsDragging(lvSender, false);
            }
            else if (e.MouseDevice.DirectlyOver.Focusable)
            {
                // Outside a drag, a release over a focusable element only drops capture and leaves
                // SelectionMode unchanged.
                Mouse.Capture(null);
                return;
            }

            // When exactly one item is selected and the list lacks focus, focus moves to the list.
            if (lvSender != null && lvSender.SelectedItems.Count == 1 &&  !lvSender.IsFocused)
            {
                lvSender.Focus();
            }

            // Undoes the Multiple mode set when the drag began.
            lvSender.SelectionMode = SelectionMode.Extended;
            // Releases the capture taken at mouse down.
            Mouse.Capture(null);
        }




        /// <summary>
        /// Lets the geometry hit test keep walking past every hit.
        /// </summary>
        public static HitTestResultBehavior SelectResultCallback(HitTestResult result)
        {
            return HitTestResultBehavior.Continue;
        }

        /// <summary>
        /// Adds each ListBoxItem that reaches this filter to _selectedItem and stops the walk from
        /// descending into that item's children.
        /// </summary>
        public static HitTestFilterBehavior SelectHitTestFilterFunc(DependencyObject potentialHitTestTarget)
        {
            // check if the hit test end up at a ListBoxItem
            if (potentialHitTestTarget is System.Windows.Controls.ListBoxItem)
            {
                System.Windows.Controls.ListBoxItem item = potentialHitTestTarget as System.Windows.Controls.ListBoxItem;
                _selectedItem.Add(item);
                return HitTestFilterBehavior.ContinueSkipChildren; // don't search visual child of list item element

            }
            return HitTestFilterBehavior.Continue;  // search visual child of current potentialHitTestTarget
        }

        /// <summary>
        /// Counterpart run on the previous rectangle: removes one occurrence of each ListBoxItem it
        /// meets, and Remove ignores items not in the list.
        /// </summary>
        public static HitTestFilterBehavior UnselectHitTestFilterFunc(DependencyObject potentialHitTestTarget)
        {
            // check if the hit test end up at a ListBoxItem
            if (potentialHitTestTarget is System.Windows.Controls.ListBoxItem)
            {
                System.Windows.Controls.ListBoxItem item = potentialHitTestTarget as System.Windows.Controls.ListBoxItem;
                _selectedItem.Remove(item);
                return HitTestFilterBehavior.ContinueSkipChildren; // don't search visual child of list item element
            }
            return HitTestFilterBehavior.Continue;  // search visual child of current potentialHitTestTarget
        }

    } // end of class definition
}
