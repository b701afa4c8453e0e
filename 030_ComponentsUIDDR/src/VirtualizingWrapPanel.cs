/*
 * Lays out the items of an ItemsControl as equal-sized tiles in rows that wrap at the viewport
 * width, and scrolls them vertically itself through IScrollInfo. Containers are created only for
 * rows near the visible area. MeasureOverride and ArrangeOverride both go through Arrange. Arrange
 * updates viewport and extent, realizes containers for the needed index range, stores each child's
 * tile rectangle in its Tag and rearranges when something moved. Scrolling shifts the whole panel
 * with a TranslateTransform and asks for a new Arrange only when the first visible row changes.
 * With CustomKeyboardNavigation on, arrow, Home, End and page keys move the current item of the
 * owner's item collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Components.UI.DDR
{
    public class VirtualizingWrapPanel : VirtualizingPanel, IScrollInfo
    {
        public VirtualizingWrapPanel()
        {
            // The field initializer runs before this body, so _trans already exists; moving its Y
            // is how the panel scrolls content without re-arranging every child.
            RenderTransform = _trans;
        }

        /// <summary>
        /// The size of the extent
        /// </summary>
        protected Size _extent = new Size(0, 0);
        
        /// <summary>
        /// The size of the viewport on which the extent is viewed.
        /// </summary>
        protected Size _viewport = new Size(0, 0);
        
        /// <summary>
        /// The owner that is using the IScrollInfo
        /// </summary>
        private ScrollViewer _owner;

        private bool _canHScroll = false;
        private bool _canVScroll = false;
        
        private TranslateTransform _trans = new TranslateTransform();

        #region IScrollInfo Members

        public bool CanHorizontallyScroll
        {
            get { return _canHScroll; }
            set { _canHScroll = value; }
        }

        public bool CanVerticallyScroll
        {
            get { return _canVScroll; }
            set { _canVScroll = value; }
        }

        public void LineLeft()
        {
        }

        public void LineRight()
        {
        }

        /// <summary>
        /// A line step moves by one unit, a wheel step by 30 and a page step by the viewport
        /// height, and every one goes through SetVerticalOffset, which clamps the result;
        /// horizontal requests have no effect.
        /// </summary>
        public void LineUp()
        {
            SetVerticalOffset(VerticalOffset - 1);
        }

        public void LineDown()
        {
            SetVerticalOffset(VerticalOffset + 1);
        }

        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            return rectangle;
        }

        public void MouseWheelLeft()
        {
        }

        public void MouseWheelRight()
        {
        }

        public void MouseWheelUp()
        {
            SetVerticalOffset(VerticalOffset - 30);
        }

        public void MouseWheelDown()
        {
            SetVerticalOffset(VerticalOffset + 30);
        }

        public void PageLeft()
        {
        }

        public void PageRight()
        {
        }

        public void PageUp()
        {
            SetVerticalOffset(VerticalOffset - _viewport.Height);
        }

        public void PageDown()
        {
            SetVerticalOffset(VerticalOffset + _viewport.Height);
        }

        /// <summary>
        /// The hosting ScrollViewer assigns itself here; each InvalidateScrollInfo call on it makes
        /// it re-read extent, viewport and offset.
        /// </summary>
        public ScrollViewer ScrollOwner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public void SetHorizontalOffset(double offset)
        {
        }

        public void SetVerticalOffset(double offset)
        {
            // Clamps to the scrollable range: with viewport 400 and extent 1000 a request of 700
            // becomes 600, a negative request becomes 0, and any request becomes 0 when the extent
            // fits in the viewport.
            if (offset < 0 || _viewport.Height >= _extent.Height) offset = 0;
            else if (offset + _viewport.Height >= _extent.Height + 0) offset = _extent.Height - _viewport.Height;

            // Returning on an unchanged offset also ends the cycle in which Arrange calls back
            // into this method.
            if (_offset.Y == offset) { return; }
            _offset.Y = offset;
            if (_owner != null) _owner.InvalidateScrollInfo();
            // Content moves up by the offset through the render transform while children keep
            // their arranged positions.
            _trans.Y = -offset;

            double itemWidth = ItemWidth;
            double itemHeight = ItemHeight;
            double tilesPadding = TilesPadding;
            
            int cols = GetColumnsCount();
            int newFirstIndex = CalculateFirstVisibleIndex(offset, cols);
            // A layout pass is forced only when scrolling reaches a different first visible row,
            // so scrolling within a row costs only the transform update.
            if (_firstVisibleItemIndex != newFirstIndex)
            {
                ForceArrange(this.RenderSize, true);
            }
        }

        /// <summary>
        /// Overridable hook for the re-layout that scrolling triggers; by default it runs a full
        /// Arrange with measuring.
        /// </summary>
        protected virtual Size ForceArrange(Size givenSize, bool measure)
        {
            return Arrange(givenSize, measure);
        }

        /// <summary>
        /// Only the Y part of _offset is ever set, so the horizontal offset stays 0.
        /// </summary>
        public double HorizontalOffset
        {
            get { return _offset.X; }
        }

        public double VerticalOffset
        {
            get { return _offset.Y; }
        }
        
        public double ExtentHeight
        {
            get { return _extent.Height; }
        }

        public double ExtentWidth
        {
            get { return _extent.Width; }
        }

        public double ViewportHeight
        {
            get { return _viewport.Height; }
        }

        public double ViewportWidth
        {
            get { return _viewport.Width; }
        }
        #endregion

        #region Dependency properties

        /// <summary>
        /// Tiles default to 100 by 100, with 2 units of padding between tiles and around the grid.
        /// </summary>
        public static DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth", typeof(double), typeof(VirtualizingWrapPanel), new PropertyMetadata((double)100));
        public static DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight", typeof(double), typeof(VirtualizingWrapPanel), new PropertyMetadata((double)100));
        public static DependencyProperty TilesPaddingProperty = DependencyProperty.Register("TilesPadding", typeof(double), typeof(VirtualizingWrapPanel), new PropertyMetadata((double)2));

        /// <summary>
        /// ClearUp defaults to false; when true, Arrange widens its index range by
        /// ViewPortCacheScale and then removes containers outside the range.
        /// </summary>
        public static DependencyProperty ClearUpProperty = DependencyProperty.Register("ClearUp", typeof(bool), typeof(VirtualizingWrapPanel));

        public static DependencyProperty ViewPortCacheScaleProperty = DependencyProperty.Register("ViewPortCacheScale", typeof(double), typeof(VirtualizingWrapPanel), new PropertyMetadata((double)2));

        /// <summary>
        /// Defaults to false, which leaves key handling to the base panel.
        /// </summary>
        public static DependencyProperty CustomKeyboardNavigationProperty = DependencyProperty.Register("CustomKeyboardNavigation", typeof(bool), typeof(VirtualizingWrapPanel),
            new PropertyMetadata(false));

        public double ItemWidth
        {
            get
            {
                return (double)GetValue(ItemWidthProperty);
            }
            set
            {
                SetValue(ItemWidthProperty, value);
            }
        }

        public double ItemHeight
        {
            get
            {
                return (double)GetValue(ItemHeightProperty);
            }
            set
            {
                SetValue(ItemHeightProperty, value);
            }
        }

        public double TilesPadding
        {
            get
            {
                return (double)GetValue(TilesPaddingProperty);
            }
            set
            {
                SetValue(TilesPaddingProperty, value);
            }
        }
        
        public bool ClearUp
        {
            get
            {
                return (bool)GetValue(ClearUpProperty);
            }
            set
            {
                SetValue(ClearUpProperty, value);
            }
        }

        public double ViewPortCacheScale
        {
            get
            {
                return (double)GetValue(ViewPortCacheScaleProperty);
            }
            set
            {
                SetValue(ViewPortCacheScaleProperty, value);
            }
        }
       
        public bool CustomKeyboardNavigation
        {
            get
            {
                return (bool)GetValue(CustomKeyboardNavigationProperty);
            }
            set
            {
                SetValue(CustomKeyboardNavigationProperty, value);
            }
        }
        #endregion

        #region Panel

        //Типа _itemsHost, только просто сохранённый ItemsControl, поэтому не надо трогать свойство ItemsHost
        protected ItemsControl _itemsControl;

        //Типа _ItemsHost.Children
        protected UIElementCollection _children;

        //Типа _itemsHost.ItemContainerGenerator
        protected IItemContainerGenerator _generator;

        /// <summary>
        /// Index of the first item in the row at the top of the viewport, recomputed on every
        /// measuring Arrange.
        /// </summary>
        protected int _firstVisibleItemIndex;
        protected Point _offset;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // GetItemsOwner gives null when the panel is not an items host; the cached children
            // and generator belong to this panel itself.
            _itemsControl = ItemsControl.GetItemsOwner(this);
            _children = this.InternalChildren;
            _generator = ItemContainerGenerator;
        }



        /// <summary>
        /// Measuring and arranging share one routine; only measuring realizes containers, and both
        /// report the whole given size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            return Arrange(availableSize, true);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return Arrange(finalSize, false);
        }

        /// <summary>
        /// Расставление детей, а также Measure() детей, если measure = true
        /// </summary>
        /// <param name="givenSize"></param>
        /// <param name="measure"></param>
        /// <returns></returns>
        protected virtual Size Arrange(Size givenSize, bool measure)
        {
            double itemWidth = ItemWidth;
            double itemHeight = ItemHeight;
            double tilesPadding = TilesPadding;

            object content = _itemsControl;

            // The size handed to layout becomes the viewport, and the owner is told so its
            // scrollbars follow.
            if (givenSize != _viewport)
            {
                _viewport = givenSize;
                if (_owner != null) _owner.InvalidateScrollInfo();
            }

            int cols = GetColumnsCount();
            // Extent height counts every item, not only realized ones. With padding 2, no margin,
            // height 100, 25 items and 4 columns there are 7 rows, giving 2 + 102 × 7 = 716. Width
            // is the given width, so there is no horizontal range.
            Size extent = new Size(givenSize.Width, Math.Ceiling(tilesPadding + Margin.Top + Margin.Bottom + (itemHeight + tilesPadding) * Math.Ceiling((double)CountOfVisibleItems() / cols)));
            if (extent != _extent)
            {
                _extent = extent;
                if (_owner != null) _owner.InvalidateScrollInfo();
            }

            if (measure)
            {
                // Share of the visible rows kept realized on each side: ViewPortCacheScale 2 gives
                // (2 − 1) / 2 = 0.5; a scale below 1 counts as 1 and gives 0, and ClearUp off also
                // gives 0.
                double clearUpScale = ClearUp ? (Math.Max(1, ViewPortCacheScale) - 1) / 2 : 0;

                double offset = VerticalOffset;

                //визуализируемое число строк
                int visibleLines = (int)Math.Ceiling((_viewport.Height * 1.2 + (offset % _viewport.Height)) / (itemHeight + tilesPadding));

                // The rows to fill are the viewport height plus 20% plus the offset's remainder
                // within one viewport height. Viewport 400 and offset 250 give (480 + 250) / 102,
                // rounded up to 8 rows.
                _firstVisibleItemIndex = CalculateFirstVisibleIndex(offset, cols);
                int firstIndex = Math.Max(0, _firstVisibleItemIndex - (int)(clearUpScale * visibleLines * cols));

                // Continuing with 4 columns, first visible index 8 and scale 0.5: the range starts
                // at max(0, 8 − 16) = 0 and ends at 8 + 32 − 1 + 16 = 55.
                int lastIndex = _firstVisibleItemIndex + CountOfVisibleItems(_firstVisibleItemIndex, visibleLines, cols) - 1 + (int)(clearUpScale * visibleLines * cols);

                // Generation starts at the first visible item. A non-zero Offset means that item
                // has no container yet, so its slot among the children follows the realized item
                // at Index, hence Index + 1.
                GeneratorPosition generatorPositionFromIndex = _generator.GeneratorPositionFromIndex(_firstVisibleItemIndex);
                //если у позиции генератора есть offset, отбрасываем его и берём следующий индекс среди детей
                int childIndex = (generatorPositionFromIndex.Offset == 0) ? generatorPositionFromIndex.Index : generatorPositionFromIndex.Index + 1;
                
                // A negative slot ends the pass without generating anything.
                if (childIndex < 0)
                {
                    return givenSize;
                }

                bool foundStart = false;
                bool visibilityChanged = false;
                // The generator advances only when GenerateNext is called, so items skipped below
                // do not move it.
                using (_generator.StartAt(generatorPositionFromIndex, GeneratorDirection.Forward, true))
                {
                    for (int i = firstIndex; i <= lastIndex; ++i)
                    {
                        Rect bound = GetItemBoundRect(tilesPadding, Margin, itemWidth, itemHeight, cols, i);

                        //пропускаем все, кроме тех, которые входят в _viewport
                        if (bound.Top + itemHeight < offset) continue;
                        // Items ending above the offset, or starting more than one tile, the
                        // padding and the top margin below the viewport's bottom, are left
                        // unrealized.
                        if (bound.Top > offset + _viewport.Height + itemHeight + tilesPadding + Margin.Top) continue;

                        bool newlyRealized;
                        UIElement child = _generator.GenerateNext(out newlyRealized) as UIElement;

                        // The first container that has to be created extends the range by another
                        // screen of items, visibleLines × cols, so the loop keeps realizing past
                        // the viewport.
                        if (!foundStart && newlyRealized)
                        {
                            foundStart = true;
                            lastIndex += visibleLines * cols;
                        }

                        if (newlyRealized)
                        {
                            // A slot past the end is appended; an insertion shifts later children,
                            // so the whole set is rearranged afterwards.
                            if (childIndex >= _children.Count)
                            {
                                AddInternalChild(child);
                            }
                            else
                            {
                                InsertInternalChild(childIndex, child);
                                visibilityChanged = true;
                            }
                            // The container is prepared by the generator before PrepareNewChild
                            // measures it at tile size and places it.
                            _generator.PrepareItemContainer(child);
                            this.PrepareNewChild(child, i, cols);

                            // The tile rectangle kept in Tag lets later passes see whether an
                            // existing container has to move.
                            if (child is FrameworkElement) (child as FrameworkElement).Tag = bound;
                        }
                        else
                        {
                            // A reused container whose stored rectangle differs, as after a
                            // column-count change, gets the new one and triggers a rearrange.
                            if (child is FrameworkElement && ((Rect)(child as FrameworkElement).Tag) != bound)
                            {
                                visibilityChanged = true;
                                (child as FrameworkElement).Tag = bound;
                            }
                        }
                        ++childIndex;
                    }
                }

                // Containers outside _firstVisibleItemIndex to the extended lastIndex are removed.
                if (ClearUp)
                    CleanUpItems(_firstVisibleItemIndex, lastIndex);

                if (visibilityChanged)
                    ArrangeChildren();
            }

            // Re-applies clamping against the new extent; if the stored offset is now out of range
            // it moves, which may lead to another Arrange.
            SetVerticalOffset(VerticalOffset);
            return givenSize;
        }

        /// <summary>
        /// Measures the new child at exactly one tile and places it in its grid cell.
        /// </summary>
        protected virtual void PrepareNewChild(UIElement child, int itemIndex, int cols)
        {
            child.Measure(new Size(ItemWidth, ItemHeight));
            ArrangeChild(child, TilesPadding, Margin, ItemWidth, ItemHeight, cols, itemIndex);
        }

        /// <summary>
        /// Column is index % cols and row is index / cols. With padding 2, no margin, 100 × 100
        /// tiles and 4 columns, item 9 is at column 1, row 2, so its rectangle starts at (104,
        /// 206).
        /// </summary>
        protected virtual Rect GetItemBoundRect(double tilesPadding, Thickness margin, double itemWidth, double itemHeight, int cols, int itemIndex, double xoffset = 0, double yoffset = 0)
        {
            return new Rect(
                xoffset + tilesPadding + margin.Left + (itemWidth + tilesPadding) * (itemIndex % cols),
                yoffset + tilesPadding + margin.Top + (itemHeight + tilesPadding) * (itemIndex / cols),
                itemWidth,
                itemHeight);
        }

        protected virtual void ArrangeChild(UIElement child, double tilesPadding, Thickness margin, double itemWidth, double itemHeight, int cols, int itemIndex, double xoffset = 0, double yoffset = 0)
        {
            child.Arrange(GetItemBoundRect(tilesPadding, margin, itemWidth, itemHeight, cols, itemIndex, xoffset, yoffset));
        }

        public virtual void ArrangeChildren()
        {
            double itemWidth = ItemWidth;
            double itemHeight = ItemHeight;
            double tilesPadding = TilesPadding;

            ItemsControl content = _itemsControl;
            int cols = GetColumnsCount();
            int visibleLines = content != null ? content.Items.Count : this.InternalChildren.Count;

            int itemIndex = 0, nChild = 0;
            // Walks items and children together, expecting children in item order, and stops when
            // either list runs out.
            for (; itemIndex < _itemsControl.Items.Count && nChild < _children.Count; ++itemIndex)
            {
                ContentControl child = _children[nChild] as ContentControl;
                // A ContentControl child holding a different item means this item has no
                // container, so only the item index advances; other child types are placed at the
                // current index without a check.
                if (child != null && (_itemsControl.Items[itemIndex] != child.Content)) continue;
                ArrangeChild(_children[nChild], tilesPadding, Margin, itemWidth, itemHeight, cols, itemIndex);
                nChild++;
            }
        }

        private void CleanUpItems(int firstVisibleItemIndex, int lastVisibleItemIndex)
        {
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;

            // Walking backwards keeps the positions of children not yet visited valid while others
            // are removed.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                // Offset 0 names the realized child at position i, which the generator maps back
                // to its item index.
                GeneratorPosition childGeneratorPos = new GeneratorPosition(i, 0);
                int itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);

                if (itemIndex < firstVisibleItemIndex || itemIndex > lastVisibleItemIndex)
                {
                    // The generator entry and the child are removed together so both stay in step.
                    generator.Remove(childGeneratorPos, 1);
                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            //Инвалидируем Item'ы..
            base.OnItemsChanged(sender, args);

            // On removal only containers that existed are taken out, using the same slot rule as
            // Arrange, and the remaining children move into their new tiles.
            if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                if (args.ItemUICount > 0)
                {
                    int childIndex = (args.Position.Offset == 0) ? args.Position.Index : args.Position.Index + 1;
                    RemoveInternalChildRange(childIndex, args.ItemUICount);
                    ArrangeChildren();
                }
            }

            //Если добавление - заново расставляем детей панели
            if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                // Additions go through a full measuring Arrange so new items near the viewport get
                // containers and the extent grows.
                Arrange(this.RenderSize, true);
            }
        }

        public int FirstVisibleItemIndex
        {
            get { return _firstVisibleItemIndex; }
        }

        //Любое изменение размера панели .. ставим детей по новым местам
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // Any size change re-places the realized children, since the column count follows the
            // width.
            base.OnRenderSizeChanged(sizeInfo);
            ArrangeChildren();
        }

        protected virtual int CalculateFirstVisibleIndex(double offset, int cols)
        {
            // Counts whole rows above the offset and multiplies by the column count. Offset 250,
            // no top margin and a tile plus padding of 102 give 250 / 102 = 2 rows, so index 8
            // with 4 columns. Row height is truncated to an integer, and a negative result becomes
            // 0.
            return Math.Max(0, ((int)(offset - Margin.Top)) / ((int)(ItemHeight + TilesPadding)) * cols);
        }

        /// <summary>
        /// By default every line holds a full row of cols items, whatever the starting index.
        /// </summary>
        protected virtual int CountOfVisibleItems(int index, int visibleLines, int cols)
        {
            return visibleLines * cols;
        }

        /// <summary>
        /// Counts all items of the owner, or the realized children when there is no owner.
        /// </summary>
        protected virtual int CountOfVisibleItems()
        {
            return _itemsControl != null ? _itemsControl.Items.Count : this.InternalChildren.Count;
        }

        protected virtual int GetColumnsCount()
        {
            // How many tiles plus padding fit after the margins and the leading padding: width
            // 430, no margin, padding 2 and tile width 100 give 428 / 102 = 4 columns, and never
            // fewer than 1.
            return Math.Max(1, (int)((ViewportWidth - Margin.Left - Margin.Right - TilesPadding) / (ItemWidth + TilesPadding)));
        }

        /// <summary>
        /// Counts one row of columns back from the collection's current position, which is also
        /// what OnKeyDown passes in.
        /// </summary>
        protected virtual int GetAboveIndex(int index)
        {
            return (_itemsControl.Items.CurrentPosition - GetColumnsCount());
        }

        protected virtual int GetBelowIndex(int index)
        {
            return (_itemsControl.Items.CurrentPosition + GetColumnsCount());
        }

        protected virtual int GetNextPageIndex(int index)
        {
            // Only ViewportHeight is truncated before the division: 400 over 102 is about 3.92,
            // rounded up to 4 rows, so with 4 columns a page is 16 items, capped at the last
            // index.
            int visibleRows = Math.Max(1, (int)Math.Ceiling((int)ViewportHeight / (ItemHeight + TilesPadding)));

            int columns = GetColumnsCount();

            // Normalize        
            return Math.Min(_itemsControl.Items.Count - 1, index + (visibleRows * columns));
        }

        protected virtual int GetPrevPageIndex(int index)
        {
            // Uses the same page size as GetNextPageIndex, stopping at index 0.
            int visibleRows = Math.Max(1, (int)Math.Ceiling((int)ViewportHeight / (ItemHeight + TilesPadding)));

            int columns = GetColumnsCount();

            // Normalize        
            return Math.Max(0, index - (visibleRows * columns));
        }
        
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Keys already handled, and every key while custom navigation is off, go straight to
            // the base panel.
            if (e.Handled || !CustomKeyboardNavigation)
                base.OnKeyDown(e);
            else
            {
                if (e.Key == Key.Right)
                {
                    e.Handled = true;
                    // At either end the current item stays on the last or first item instead of
                    // moving off the collection.
                    if (!_itemsControl.Items.MoveCurrentToNext())
                        _itemsControl.Items.MoveCurrentToLast();
                }
                if (e.Key == Key.Left)
                {
                    e.Handled = true;
                    if (!_itemsControl.Items.MoveCurrentToPrevious())
                        _itemsControl.Items.MoveCurrentToFirst();
                }
                if (e.Key == Key.Up)
                {
                    e.Handled = true;
                    // A target outside the collection leaves the current item where it is.
                    int newNdx = GetAboveIndex(_itemsControl.Items.CurrentPosition);
                    if (newNdx >= 0 && newNdx < _itemsControl.Items.Count)
                        _itemsControl.Items.MoveCurrentToPosition(newNdx);
                }
                if (e.Key == Key.Down)
                {
                    e.Handled = true;
                    int newNdx = GetBelowIndex(_itemsControl.Items.CurrentPosition);
                    if (newNdx >= 0 && newNdx < _itemsControl.Items.Count)
                        _itemsControl.Items.MoveCurrentToPosition(newNdx);
                }
                if (e.Key == Key.End)
                {
                    e.Handled = true;
                    _itemsControl.Items.MoveCurrentToLast();
                }
                if (e.Key == Key.Home)
                {
                    e.Handled = true;
                    _itemsControl.Items.MoveCurrentToFirst();
                }
                if (e.Key == Key.Next)
                {
                    e.Handled = true;
                    _itemsControl.Items.MoveCurrentToPosition(GetNextPageIndex(_itemsControl.Items.CurrentPosition));
                }
                if (e.Key == Key.Prior)
                {
                    e.Handled = true;
                    _itemsControl.Items.MoveCurrentToPosition(GetPrevPageIndex(_itemsControl.Items.CurrentPosition));
                }
                // The base handler still runs after custom handling, with Handled already set for
                // recognized keys.
                base.OnKeyDown(e);
            }
        }

        #endregion

        protected override void OnVisualParentChanged(System.Windows.DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
        }
    }
}
