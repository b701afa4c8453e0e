/*
 * Adds drag-rectangle (rubber band) selection of ListBoxItems to any element through the
 * MultiSelect attached property, which hooks the element's preview mouse events and ScrollViewer
 * scroll changes. Mouse-down on empty space records the anchor point and captures the mouse.
 * Mouse-move calls UpdateSelection to hit-test the rectangle and auto-scrolls when the pointer
 * leaves the ScrollViewer. Mouse-up commits the result and ends the drag. The items inside the
 * band are gathered in one static list by the hit-test filter callbacks, and all drag state
 * (anchor, last point, adorner) lives in static fields shared by every element with MultiSelect
 * set. With PreviewDrag set, a RubberBandAdorner draws the rectangle and selection is applied only
 * on release; otherwise ListBox selection follows the band on every move.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using Cursor = System.Windows.Forms.Cursor;

namespace Components.UI.FileBrowsers
{
    public class FileBrowserRubberBanding : FrameworkElement
    {
        /// <summary>
        /// ListBoxItems currently inside the band; filled and pruned by the hit-test filter
        /// functions during UpdateSelection and cleared when a new drag starts.
        /// </summary>
        private static List<ListBoxItem> _selectedItem = new List<ListBoxItem>();

        #region Create Proxy Property

        /// <summary>
        /// Setting MultiSelect to true attaches the mouse and scroll handlers to the element, and
        /// setting it to false detaches them, through OnMultiSelectInvalidated.
        /// </summary>
        public static readonly DependencyProperty MultiSelectProperty =
            DependencyProperty.RegisterAttached("MultiSelect", typeof(bool), typeof(FileBrowserRubberBanding),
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
        /// When true, the drag draws a RubberBandAdorner and leaves item selection until mouse-up,
        /// instead of updating ListBox selection on every move.
        /// </summary>
        public static readonly DependencyProperty PreviewDragProperty =
            DependencyProperty.RegisterAttached("PreviewDrag", typeof(bool), typeof(FileBrowserRubberBanding));

        public static bool GetPreviewDrag(DependencyObject sender)
        {
            return (bool)sender.GetValue(PreviewDragProperty);
        }

        public static void SetPreviewDrag(DependencyObject sender, bool value)
        {
            sender.SetValue(PreviewDragProperty, value);
        }

        /// <summary>
        /// True while a band drag is in progress; set it through SetIsDragging, which also resets
        /// the shared positions and creates or removes the adorner.
        /// </summary>
        public static readonly DependencyProperty IsDraggingProperty =
            DependencyProperty.RegisterAttached("isDragging", typeof(bool), typeof(FileBrowserRubberBanding));

        public static bool IsRubberBanding(FrameworkElement frmEle)
        {
            return GetIsDragging(frmEle);
        }

        public static bool GetIsDragging(DependencyObject sender)
        {
            return (bool)sender.GetValue(IsDraggingProperty);
        }

        /// <summary>
        /// Ending a drag resets both points to the (-1,-1) sentinel, which UpdateSelection reads as
        /// no anchor, and removes the adorner. Starting one with PreviewDrag adds a single adorner
        /// to the element's adorner layer, reused until the drag ends.
        /// </summary>
        public static void SetIsDragging(DependencyObject sender, bool value)
        {
            FrameworkElement _frmEle = sender as FrameworkElement;

            sender.SetValue(IsDraggingProperty, value);

            if (!value)
            {
                _lastPos = _initialPoint;
                _startPos = _initialPoint;
                if (GetPreviewDrag(_frmEle) && _adorner != null)
                {
                    AdornerLayer.GetAdornerLayer(_frmEle).Remove(_adorner);
                    _adorner = null;
                }
            }
            else if (GetPreviewDrag(_frmEle) && _adorner == null)
            {
                AdornerLayer myAdornerLayer = AdornerLayer.GetAdornerLayer(_frmEle);
                _adorner = new Components.UI.Controls.RubberBandAdorner(_frmEle);
                myAdornerLayer.Add(_adorner);
            }
        }

        #endregion

        #region Private Methods


        /// <summary>
        /// Runs whenever the MultiSelect value changes and hooks or unhooks the handlers to match
        /// the new value.
        /// </summary>
        private static void OnMultiSelectInvalidated(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement f_e = dependencyObject as FrameworkElement;
            SetupListBox(f_e, (bool)e.NewValue);
        }

        /// <summary>
        /// Writing back the same MultiSelect value does not raise the change callback again, so
        /// this does not recurse.
        /// </summary>
        private static void SetupListBox(FrameworkElement frmEle, bool bValue)
        {
            if (bValue)
            {
                SetMultiSelect(frmEle, true);
                frmEle.PreviewMouseDown += LvElement_PreviewMouseDown;
                frmEle.PreviewMouseMove += LvElement_PreviewMouseMove;
                frmEle.PreviewMouseUp += LvElement_PreviewMouseUp;
                frmEle.AddHandler(ScrollViewer.ScrollChangedEvent, new RoutedEventHandler(LvElement_ScrollChanged));
            }
            else
            {
                SetMultiSelect(frmEle, false);
                frmEle.PreviewMouseDown -= LvElement_PreviewMouseDown;
                frmEle.PreviewMouseMove -= LvElement_PreviewMouseMove;
                frmEle.PreviewMouseUp -= LvElement_PreviewMouseUp;
                frmEle.RemoveHandler(ScrollViewer.ScrollChangedEvent, new RoutedEventHandler(LvElement_ScrollChanged));
            }
        }

        /// <summary>
        /// Hit-tests one point and climbs from the visual hit through non-FrameworkElement parents,
        /// returning the first ListBoxItem met. The climb stops at the first FrameworkElement, so a
        /// hit on a FrameworkElement itself, or one whose nearest FrameworkElement ancestor is not
        /// a ListBoxItem, yields null.
        /// </summary>
        private static System.Windows.Controls.ListBoxItem GetSelectedItem(FrameworkElement frmEle, Point position)
        {
            HitTestResult hitTestResult = VisualTreeHelper.HitTest(frmEle, position);

            if (hitTestResult == null)
                return null;

            DependencyObject ele = hitTestResult.VisualHit;
            while (!(ele is FrameworkElement) && ele != null)
            {
                ele = VisualTreeHelper.GetParent(ele);
                if (ele is System.Windows.Controls.ListBoxItem)
                {
                    return ele as System.Windows.Controls.ListBoxItem;
                }
            }
            return null;
        }
        /// <summary>
        /// (-1,-1) marks no active drag; _startPos is the band's anchor and _lastPos the corner
        /// from the previous update, both in the element's coordinates.
        /// </summary>
        static Point _initialPoint = new Point(-1, -1);
        static Point _startPos = _initialPoint;
        static Point _lastPos = _initialPoint;

        /// <summary>
        /// Recorded on mouse-down and read on mouse-up, which selects this item and, when it was
        /// already selected, first clears the other selections.
        /// </summary>
        static System.Windows.Controls.ListBoxItem _itemUnderMouse = null;
        static bool _itemAlreadySelected = false;

        static object _lockObj = new object();

        /// <summary>
        /// Exists only while a PreviewDrag band is being dragged; created and removed by
        /// SetIsDragging.
        /// </summary>
        static Components.UI.Controls.RubberBandAdorner _adorner = null;

        /// <summary>
        /// A Rect built from two points normalizes them, so dragging up or left works: anchor
        /// (100,50) and current (40,80) give a rect at (40,50) sized 60 by 30. Items in the
        /// previous rectangle are removed from the list first and items in the new one added after,
        /// so an item in both is removed then re-added, while one that left the band stays removed.
        /// </summary>
        private static void UpdateSelection(FrameworkElement frmEle, Point current)
        {
            lock(_lockObj)
            {
                Rect newRect = new Rect(_startPos, current);
                Rect oldRect = new Rect(_startPos, _lastPos);
                // Saved now so the next call removes exactly the area covered by this one.
                _lastPos = current;

                //Delete items in oldRect not in newRect
                VisualTreeHelper.HitTest(frmEle, new HitTestFilterCallback(UnselectHitTestFilterFunc),
                    new HitTestResultCallback(SelectResultCallback), new GeometryHitTestParameters(new RectangleGeometry(oldRect)));

                //Add items in newRect
                VisualTreeHelper.HitTest(frmEle, new HitTestFilterCallback(SelectHitTestFilterFunc),
                    new HitTestResultCallback(SelectResultCallback), new GeometryHitTestParameters(new RectangleGeometry(newRect)));

                // Without PreviewDrag the ListBox selection is rebuilt on every move: multi-select
                // lists are cleared and each item in the band is marked selected. When the element
                // is not a ListBox itself, the same is done for each ListBox found beneath it.
                if (!GetPreviewDrag(frmEle))
                {
                    // If this is a WrapPanel, treat it as a ListBox in it's children
                    if (frmEle is ListBox)
                    {
                        ListBox lb = (ListBox)frmEle;
                        if (lb.SelectionMode == SelectionMode.Multiple || lb.SelectionMode == SelectionMode.Extended)
                        {
                            lb.SelectedItems.Clear();
                        }

                        foreach (ListBoxItem item in _selectedItem)
                        {
                            item.IsSelected = true;
                        }
                        lb.Focus();
                    }
                    else
                    {
                        Components.UI.Controls.ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<ListBox>(frmEle, (lb) =>
                        {
                            if (lb.SelectionMode == SelectionMode.Multiple || lb.SelectionMode == SelectionMode.Extended)
                            {
                                lb.SelectedItems.Clear();
                            }

                            foreach (ListBoxItem item in _selectedItem)
                            {
                                item.IsSelected = true;
                            }
                            lb.Focus();
                        });
                    }
                }
                else
                {
                    // With PreviewDrag only the adorner's rectangle is redrawn; a (-1,-1) anchor
                    // means no drag is active, so the drawn rectangle is collapsed to zero size.
                    if (_startPos != _initialPoint)
                    {
                        _adorner.select_rect = newRect;
                        _adorner.InvalidateVisual();
                        _adorner.UpdateLayout();
                    }
                    else
                    {
                        _adorner.select_rect.Width = _adorner.select_rect.Height = 0;
                        _adorner.InvalidateVisual();
                        _adorner.UpdateLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Scrolling moves content under a still pointer, so both stored points are shifted against
        /// the scroll delta to stay on the same content before the selection is recomputed.
        /// Example: scrolling down by 20 moves an anchor at Y=100 to Y=80.
        /// </summary>
        private static void LvElement_ScrollChanged(object sender, RoutedEventArgs e)
        {
            FrameworkElement frmEle = sender as FrameworkElement;
            if (GetIsDragging(frmEle))
            {
                ScrollChangedEventArgs changes = e as ScrollChangedEventArgs;
                if (changes != null)
                {
                    _startPos.Y -= changes.VerticalChange;
                    _lastPos.Y -= changes.VerticalChange;
                    _startPos.X -= changes.HorizontalChange;
                    _lastPos.X -= changes.HorizontalChange;
                }
                UpdateSelection(frmEle, _lastPos);
            }
        }

        /// <summary>
        /// A band starts only for a single left click whose point hit-tests to no ListBoxItem; any
        /// earlier drag is ended first.
        /// </summary>
        private static void LvElement_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;

            FrameworkElement frmEle = sender as FrameworkElement;

            SetIsDragging(frmEle, false);

            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 1 && GetSelectedItem(frmEle, e.GetPosition(frmEle)) == null)
            {
                // Clicks directly on a Border, Image or TextBlock are left to the control's normal
                // click handling.
                if (e.MouseDevice.DirectlyOver != null)
                {
                    IInputElement inEle = e.MouseDevice.DirectlyOver;
                    if (inEle is Border || inEle is Image || inEle is TextBlock)
                    {
                        return;
                    }
                }

                // Ctrl and Shift clicks keep the ListBox's own extend and toggle selection.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    return;
                }

                // Start Rubber banding selection only if you don't click on rubber banding adorner
                bool _startRubberBanding = true;
                // Recorded for mouse-up; an item that was already selected does not start a band.
                _itemUnderMouse = GetSelectedItem(frmEle, e.GetPosition(frmEle));
                _itemAlreadySelected = (_itemUnderMouse != null) && _itemUnderMouse.IsSelected;

                // If This is another Adorner control, don't do any rubberbanding ... bail out
                if (e.MouseDevice.DirectlyOver.Focusable)
                {
                    // The element under the pointer can take focus, so the click is left to it and
                    // no band starts.
                    return;
                }
                if (_itemAlreadySelected)
                {
                    _startRubberBanding = false;
                }
                else
                {
                    // Clicking empty space clears any multi-item selection, in the element itself
                    // if it is a ListBox or in each ListBox beneath it.
                    if (frmEle is ListBox)
                    {
                        ListBox lb = (ListBox)frmEle;
                        if (lb.SelectionMode == SelectionMode.Multiple || lb.SelectionMode == SelectionMode.Extended)
                        {
                            lb.SelectedItems.Clear();
                        }
                    }
                    else
                    {
                        Components.UI.Controls.ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<ListBox>(frmEle, (lb) =>
                        {
                            if (lb.SelectionMode == SelectionMode.Multiple || lb.SelectionMode == SelectionMode.Extended)
                                lb.SelectedItems.Clear();
                        });
                    }
                }

                // Marks the event handled only when an item was recorded, so the ListBox does not
                // also process the click.
                if (_itemUnderMouse != null)
                    e.Handled = true;

                // Starting the drag here also creates the adorner when PreviewDrag is set.
                SetIsDragging(frmEle, _startRubberBanding);

                if (_startRubberBanding)
                {
                    // Capture goes to the first ScrollViewer in the element's tree so moves and
                    // the release still arrive when the pointer leaves it; the element is its
                    // ancestor, so these preview handlers still see them.
                    GetScrollviewer(frmEle).CaptureMouse();
                    if (frmEle is ListBox)
                    {
                        ListBox lb = (ListBox)frmEle;
                        if (lb.SelectionMode == SelectionMode.Multiple || lb.SelectionMode == SelectionMode.Extended)
                        {
                            lb.SelectedItems.Clear();
                        }
                    }
                    else
                    {
                        Components.UI.Controls.ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<ListBox>(frmEle, (lb) =>
                        {
                            if (lb.SelectionMode == SelectionMode.Multiple || lb.SelectionMode == SelectionMode.Extended)
                                lb.SelectedItems.Clear();
                        });
                    }
                    // The anchor and last point start at the click position, and the band list
                    // starts empty.
                    _startPos = e.MouseDevice.GetPosition(frmEle);
                    _lastPos = _startPos;
                    _selectedItem.Clear();
                }
            }
        }

        /// <summary>
        /// Depth-first search for the first visual whose exact type is ScrollViewer. Derived types
        /// are not matched, and a child that is not a FrameworkElement ends its branch because the
        /// cast yields null.
        /// </summary>
        static ScrollViewer GetScrollviewer(FrameworkElement fe)
        {
            if (fe == null)
                return null;
            else if (fe.GetType() == typeof(ScrollViewer))
                return fe as ScrollViewer;

            ScrollViewer foundScrollViewer = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(fe); i++)
            {
                foundScrollViewer = GetScrollviewer(VisualTreeHelper.GetChild(fe, i) as FrameworkElement);
                if (foundScrollViewer != null)
                    break;
            }
            return foundScrollViewer;
        }

        private static void LvElement_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            FrameworkElement frmEle = sender as FrameworkElement;
            // Ends the drag as soon as a move arrives without the left button pressed.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                SetIsDragging(frmEle, false);
            }

            if (GetIsDragging(frmEle))
            {
                UpdateSelection(frmEle, e.MouseDevice.GetPosition(frmEle));
            }

            // Auto-scroll: when the pointer lies outside the ScrollViewer, each direction scrolls
            // by the overshoot plus a 2-pixel margin and moves the screen cursor back by the same
            // amount. Example: Y=-10 relative to the viewer gives an offset of 12, scrolling up 12
            // and moving the cursor down 12; downward, Y=310 in a 300-high viewer gives
            // 310+2-300+2=14.
            if (GetIsDragging(frmEle))
            {
                System.Drawing.Point mouse = System.Windows.Forms.Cursor.Position;
                Point curPosInWindow = new Point(mouse.X, mouse.Y);
                ScrollViewer scrollviewer = GetScrollviewer(frmEle);
                // Touch panning is limited to vertical while a band is dragged.
                if (scrollviewer != null)
                    scrollviewer.PanningMode = PanningMode.VerticalOnly;
                curPosInWindow = e.GetPosition(scrollviewer);
                double offset = 0;
                //up
                if (curPosInWindow.Y < 0 && scrollviewer.VerticalOffset != 0)
                {
                    // Runs only while the viewer is not already at the top.
                    offset = 0 - curPosInWindow.Y + 2;
                    mouse.Y = mouse.Y + (int)offset;
                    scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - offset);
                    scrollviewer.UpdateLayout();
                }
                //down
                if ((curPosInWindow.Y > scrollviewer.ActualHeight) && (scrollviewer.VerticalOffset - scrollviewer.ScrollableHeight != 0))
                {
                    // Runs only while the viewer is not already scrolled to the bottom, that is
                    // while VerticalOffset differs from ScrollableHeight.
                    offset = curPosInWindow.Y + 2 - scrollviewer.ActualHeight + 2;
                    mouse.Y = mouse.Y - (int)offset;
                    scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset + offset);
                    scrollviewer.UpdateLayout();
                }
                //left
                if (curPosInWindow.X < 0 && scrollviewer.HorizontalOffset != 0)
                {
                    // Runs only while the viewer is not already at its left edge.
                    offset = 0 - curPosInWindow.X + 2;
                    mouse.X = mouse.X + (int)offset;
                    scrollviewer.ScrollToHorizontalOffset(scrollviewer.HorizontalOffset - offset);
                    scrollviewer.UpdateLayout();
                }
                //right
                if ((curPosInWindow.X > scrollviewer.ActualWidth) && (scrollviewer.HorizontalOffset - scrollviewer.ScrollableWidth != 0))
                {
                    // Runs only while the viewer is not already scrolled fully right.
                    offset = curPosInWindow.X + 2 - scrollviewer.ActualWidth + 2;
                    mouse.X = mouse.X - (int)offset;
                    scrollviewer.ScrollToHorizontalOffset(scrollviewer.HorizontalOffset + offset);
                    scrollviewer.UpdateLayout();
                }

                // offset keeps the amount from the last branch taken, and every branch yields a
                // positive value, so the cursor moves whenever any branch ran; mouse holds the sum
                // of all branch adjustments.
                if (offset != 0)
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(mouse.X, mouse.Y);

                // Handled so the ListBox does not react to moves during the band drag.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Commits the click or band. A recorded item is selected, after the others are cleared if
        /// it was already selected. A PreviewDrag band replaces the selection with its collected
        /// items, then the drag ends and capture is released.
        /// </summary>
        private static void LvElement_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement frmEle = sender as FrameworkElement;

            if (_itemUnderMouse != null)
            {
                if (_itemAlreadySelected)
                {
                    if (frmEle is ListBox)
                    {
                        ListBox lb = (ListBox)frmEle;
                        if (lb.SelectionMode == SelectionMode.Multiple || lb.SelectionMode == SelectionMode.Extended)
                        {
                            lb.SelectedItems.Clear();
                        }
                    }
                    else
                    {
                        Components.UI.Controls.ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<ListBox>(frmEle, (lb) =>
                        {
                            if (lb.SelectionMode == SelectionMode.Multiple || lb.SelectionMode == SelectionMode.Extended)
                                lb.SelectedItems.Clear();
                        });
                    }
                }
                _itemUnderMouse.IsSelected = true;
            }

            if (GetIsDragging(frmEle))
            {
                if (GetPreviewDrag(frmEle) && _selectedItem.Count != 0)
                {
                    if (frmEle is ListBox)
                    {
                        ListBox lb = (ListBox)frmEle;
                        if (lb.SelectionMode == SelectionMode.Multiple || lb.SelectionMode == SelectionMode.Extended)
                        {
                            lb.SelectedItems.Clear();
                        }
                    }
                    else
                    {
                        Components.UI.Controls.ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<ListBox>(frmEle, (lb) =>
                        {
                            if (lb.SelectionMode == SelectionMode.Multiple || lb.SelectionMode == SelectionMode.Extended)
                            {
                                lb.SelectedItems.Clear();
                            }
                        });
                    }
                    foreach (ListBoxItem item in _selectedItem)
                    {
                        item.IsSelected = true;
                    }
                }

                // Ending the drag resets the shared points and removes the adorner.
                SetIsDragging(frmEle, false);
                Mouse.Capture(null);
            }
            else
            {
                // Capture is released even when no drag was running.
                Mouse.Capture(null);
            }
        }

        #endregion

        /// <summary>
        /// Hit-test results are ignored: all collecting happens in the filter functions, and
        /// Continue lets the test visit every element in the rectangle.
        /// </summary>
        public static HitTestResultBehavior SelectResultCallback(HitTestResult result)
        {
            return HitTestResultBehavior.Continue;
        }

        /// <summary>
        /// Adds each ListBoxItem touched by the new rectangle and skips its children, so the item
        /// is added once per test rather than once for each visual inside it.
        /// </summary>
        public static HitTestFilterBehavior SelectHitTestFilterFunc(DependencyObject potentialHitTestTarget)
        {
            if (potentialHitTestTarget is System.Windows.Controls.ListBoxItem)
            {
                System.Windows.Controls.ListBoxItem listBoxItem = potentialHitTestTarget as System.Windows.Controls.ListBoxItem;
                _selectedItem.Add(listBoxItem);
                return HitTestFilterBehavior.ContinueSkipChildren;
            }
            else
                return HitTestFilterBehavior.Continue;
        }

        /// <summary>
        /// Removes each ListBoxItem touched by the previous rectangle from the band list;
        /// List.Remove drops only the first matching entry.
        /// </summary>
        public static HitTestFilterBehavior UnselectHitTestFilterFunc(DependencyObject potentialHitTestTarget)
        {
            if (potentialHitTestTarget is System.Windows.Controls.ListBoxItem)
            {
                System.Windows.Controls.ListBoxItem listBoxItem = potentialHitTestTarget as System.Windows.Controls.ListBoxItem;
                _selectedItem.Remove(listBoxItem);
                return HitTestFilterBehavior.ContinueSkipChildren;
            }
            else
                return HitTestFilterBehavior.Continue;
        }
    }
}
