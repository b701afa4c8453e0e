/*
 * Lays out the DDR list on a virtualizing wrap grid in which ordinary clips take cells by
 * DisplayIndex. Bound transitions become 62x40 icons placed in their DisplayIndex cell, shifted
 * half an item width right and 20 pixels up, and raised above the clips with z-index 10000. The
 * layout, scrolling and keyboard overrides translate between list indexes, which count
 * transitions, and display cells, which do not. While HoldOn is set, arranging and scrolling are
 * suspended, though ForceArrange still lays out.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Input;

using WpfControlsLibrary.Primitives.GridPanels;
using Components.UI.DDR.Models;
using Components.UI.DDR.Views;
using Components.UI.VideoControls;


namespace Components.UI.DDR
{
    public class DDRItemsPanel : VirtualizingWrapPanel
    {
        /// <summary>
        /// Used both to size the transition containers and, halved with integer division (-40 / 2 =
        /// -20), as the upward offset of their icons.
        /// </summary>
        private const int TransitionIconWidth = 62;
        private const int TransitionIconHeight = 40;

        protected override Size MeasureOverride(Size availableSize)
        {
            // In an unbounded dimension the panel reports an empty size instead of wrapping;
            // otherwise measuring goes through Arrange, so while HoldOn is set the measure simply
            // returns availableSize.
            if (availableSize.Width == Double.PositiveInfinity || availableSize.Height == Double.PositiveInfinity)
            {
                return Size.Empty;
            }

            return Arrange(availableSize, true);
        }

        protected override void PrepareNewChild(UIElement child, int itemIndex, int cols)
        {
            // Indexes outside Items, children that are not FrameworkElements and items that are
            // not ClipModels get no preparation at all.
            if (itemIndex < 0 || itemIndex >= _itemsControl.Items.Count || !(child is FrameworkElement))
            {
                return;
            }

            var clip = _itemsControl.Items[itemIndex] as ClipModel;
            if (clip == null)
            {
                return;
            }

            if (!clip.IsBoundTransition)
            {
                base.PrepareNewChild(child, itemIndex, cols);
                Panel.SetZIndex(child, 0);
            }
            else
            {
                // Unlike ordinary clips, transitions skip the base preparation; they are forced to
                // icon size and arranged with an offset of (ItemWidth / 2, -20), for example 80
                // pixels right when ItemWidth is 160.
                var element = child as FrameworkElement;
                if (element != null)
                {
                    element.Width = TransitionIconWidth;
                    element.Height = TransitionIconHeight;
                }
                child.Measure(new Size(TransitionIconWidth, TransitionIconHeight));

                ArrangeChild(child, TilesPadding, Margin, ItemWidth, ItemHeight, cols, itemIndex,
                    ItemWidth / 2, -TransitionIconHeight / 2);

                Panel.SetZIndex(child, 10000);
            }
        }

        protected override Rect GetItemBoundRect(double tilesPadding, Thickness margin, double itemWidth,
            double itemHeight, int cols, int itemIndex, double xoffset = 0, double yoffset = 0)
        {
            // An index past the end falls back to the base calculation on the raw index, and a
            // non-ClipModel item gets a rectangle at the origin.
            if (_itemsControl.Items.Count <= itemIndex)
            {
                return base.GetItemBoundRect(tilesPadding, margin, itemWidth, itemHeight, cols, itemIndex, xoffset, yoffset);
            }

            var clip = _itemsControl.Items[itemIndex] as ClipModel;
            if (clip == null)
            {
                return new Rect(0, 0, itemWidth, itemHeight);
            }

            // The cell comes from DisplayIndex, not from the list index; for example, a transition
            // with DisplayIndex 3 sits in cell 2 shifted by the icon offset, and any caller
            // offsets are replaced for transitions.
            var idx = clip.DisplayIndex - 1;
            return !clip.IsBoundTransition ?
               base.GetItemBoundRect(tilesPadding, margin, itemWidth, itemHeight, cols, idx, xoffset, yoffset) :
               base.GetItemBoundRect(tilesPadding, margin, itemWidth, itemHeight, cols, idx, ItemWidth / 2, -TransitionIconHeight / 2);
        }

        protected override Size Arrange(Size givenSize, bool measure)
        {
            // Returns the given size without positioning anything, so the layout stays frozen
            // while HoldOn is set.
            if (HoldOn)
            {
                return givenSize;
            }

            return base.Arrange(givenSize, measure);
        }

        protected override Size ForceArrange(Size givenSize, bool measure)
        {
			// Arrange() leaves layout untouched while HoldOn is set.
			// Bypass that check and run the base class's layout regardless.
            return base.Arrange(givenSize, measure);
        }

        public override void ArrangeChildren()
        {
			// Also does nothing while HoldOn is set.
			if (_itemsControl == null || HoldOn)
            {
                return;
            }

            var itemWidth = ItemWidth;
            var itemHeight = ItemHeight;

            var tilesPadding = TilesPadding;
            var itemsControl = _itemsControl;
            var cols = GetColumnsCount();
            var count = (itemsControl == null) ? InternalChildren.Count : itemsControl.Items.Count;
            var itemsCount = 0;
            var generator = _generator.GetItemContainerGeneratorForPanel(this);

            for (var i = 0; i < count; ++i)
            {
                var container = generator.ContainerFromIndex(i) as ContentControl;

                // Only realized containers whose Content is still the item at this index are
                // arranged, so stale or recycled containers are skipped.
                if (container == null || _itemsControl.Items[i] != container.Content)
                {
                    continue;
                }

                var clip = _itemsControl.Items[i] as ClipModel;
                if (clip == null)
                {
                    continue;
                }

                if (clip.IsBoundTransition)
                {
                    // Size and z-index are reset only when the container's size differs, so
                    // containers that are already correct are just repositioned.
                    if (container.Width != TransitionIconWidth || container.Height != TransitionIconHeight)
                    {
                        container.Width = TransitionIconWidth;
                        container.Height = TransitionIconHeight;
                        container.Measure(new Size(TransitionIconWidth, TransitionIconHeight));

                        Panel.SetZIndex(container, 10000);
                    }

                    ArrangeChild(container, tilesPadding, Margin, itemWidth, itemHeight, cols, i,
                        itemWidth / 2, -TransitionIconHeight / 2);
                }
                else
                {
                    if (container.Width != itemWidth || container.Height != itemHeight)
                    {
                        container.Width = itemWidth;
                        container.Height = itemHeight;

                        container.Measure(new Size(itemWidth, itemWidth));

                        Panel.SetZIndex(container, 0);
                    }

                    ArrangeChild(container, tilesPadding, Margin, itemWidth, itemHeight, cols, i, 0, 0);

                    itemsCount++;
                }
            }
        }

        /// <summary>
        /// Converts a zero-based display cell into a list index by finding the first non-transition
        /// clip whose DisplayIndex is displayIndex + 1. For example, with items [clip D1,
        /// transition D1, clip D2] and displayIndex 1, it returns 2. It returns 0 when Items is
        /// empty and -1 when nothing matches.
        /// </summary>
        private int GetListIndex(int displayIndex, int startListIndex = 0)
        {
            var count = _itemsControl.Items.Count;
            if (count < 1)
            {
                return 0;
            }

            for (var i = startListIndex; i < count; i++)
            {
                var clip = _itemsControl.Items[i] as ClipModel;
                if (clip == null)
                {
                    continue;
                }

                if (!clip.IsBoundTransition && clip.DisplayIndex == displayIndex + 1)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// The cell count is the DisplayIndex of the last item, so 5 clips and 4 transitions ending
        /// at DisplayIndex 5 give 5 cells, not 9; it is 0 when the list is empty or the last item
        /// is not a ClipModel.
        /// </summary>
        protected override int CountOfVisibleItems()
        {
            var count = _itemsControl.Items.Count;
            if (count < 1)
            {
                return 0;
            }

            var clip = _itemsControl.Items[count - 1] as ClipModel;
            if (clip != null)
            {
                return clip.DisplayIndex;
            }

            return 0;
        }

        /// <summary>
        /// The base class yields a display cell, which is converted to a list index and can be -1
        /// when no clip matches.
        /// </summary>
        protected override int CalculateFirstVisibleIndex(double offset, int cols)
        {
            int index = base.CalculateFirstVisibleIndex(offset, cols);

            return GetListIndex(index);
        }

        /// <summary>
        /// Returns the full item count whatever the index or line count.
        /// </summary>
        protected override int CountOfVisibleItems(int index, int visibleLines, int cols)
        {
            return _itemsControl.Items.Count;
        }

        internal void ScrollToItemIndex(int index)
        {
			if (HoldOn)
            {
                return;
            }

            var itemCount = _itemsControl.Items.Count;
            if (index < 0 || index >= itemCount)
            {
                return;
            }

            var clip = _itemsControl.Items[index] as ClipModel;
            // The list index becomes a display cell; a non-ClipModel item is treated as cell 0.
            index = clip == null ? 0 : clip.DisplayIndex - 1;

            var height = ItemHeight;

            var pad = TilesPadding;
            var margin = Margin;

            var verticalOffset = VerticalOffset;

            var cols = GetColumnsCount();
            // Example: pad 4, Margin.Top 0, ItemHeight 100, 3 columns and DisplayIndex 8 give cell
            // 7 and row 2, so the top is 4 + 104 * 2 = 212 and the height is 104.
            var elementTop = pad + margin.Top + (height + pad) * (index / cols);
            var elementHeight = height + pad;

            // A row above the viewport is scrolled to its top minus the padding, and a row below
            // is scrolled so its bottom meets the bottom of RenderSize; a row already visible
            // causes no scroll.
            if (elementTop - verticalOffset < 0)
            {
                SetVerticalOffset(elementTop - pad);
                return;
            }

            if (elementTop + elementHeight - verticalOffset > RenderSize.Height)
            {
                SetVerticalOffset(elementTop - RenderSize.Height + elementHeight);

            }
        }

        /// <summary>
        /// Walks back over the list, counting only non-transition clips, and returns the cols-th
        /// one; for example, with 3 columns and items [C, T, C, C, C] starting at 4, it passes 3,
        /// 2, skips 1 and returns 0. The early -1 check compares the list index, not the display
        /// cell, with cols.
        /// </summary>
        protected override int GetAboveIndex(int index)
        {
            int cols = GetColumnsCount();
            if (index < cols)
            {
                return -1;
            }

            int line = 0;
            while (index >= 0)
            {
                index--;

                if (index < 0)
                {
                    return -1;
                }

                var clip = _itemsControl.Items[index] as ClipModel;
                if (clip == null || clip.IsBoundTransition)
                {
                    continue;
                }

                line++;

                if (line >= cols)
                {
                    return index;
                }
            }

            return index;
        }

        /// <summary>
        /// Mirrors GetAboveIndex going forward; it returns -1 when cols or fewer list items remain,
        /// or when the walk runs past the end.
        /// </summary>
        protected override int GetBelowIndex(int index)
        {
            var count = _itemsControl.Items.Count;
            var cols = GetColumnsCount();
            if ((count - index) <= cols)
            {
                return -1;
            }

            int line = 0;
            while (index < count)
            {
                index++;

                if (index >= count)
                {
                    return -1;
                }

                var clip = _itemsControl.Items[index] as ClipModel;
                if (clip == null || clip.IsBoundTransition)
                {
                    continue;
                }

                line++;

                if (line >= cols)
                {
                    return index;
                }
            }

            return index;
        }

        protected override int GetNextPageIndex(int index)
        {
            var count = _itemsControl.Items.Count;
            var cols = GetColumnsCount();
            // Items per page are visible rows times columns, with at least one row; for example, a
            // 450 high viewport with ItemHeight 100 and pad 4 gives ceil(4.33) = 5 rows, which is
            // 15 items at 3 columns.
            int lines = Math.Max(1, (int)Math.Ceiling((int)_viewport.Height / (ItemHeight + TilesPadding))) * cols;
            if ((count - index) <= lines)
            {
                // Near the end it lands on the last item instead of failing.
                return count - 1;
            }

            int line = 0;
            while (index < count)
            {
                index++;

                if (index >= count)
                {
                    return count - 1;
                }

                var clip = _itemsControl.Items[index] as ClipModel;
                if (clip == null || clip.IsBoundTransition)
                {
                    continue;
                }

                line++;

                if (line >= lines)
                {
                    return index;
                }
            }

            return index;
        }

        /// <summary>
        /// Mirrors GetNextPageIndex going backward and clamps to 0 rather than to the last item.
        /// </summary>
        protected override int GetPrevPageIndex(int index)
        {
            int cols = GetColumnsCount();
            int lines = Math.Max(1, (int)Math.Ceiling((int)_viewport.Height / (ItemHeight + TilesPadding))) * cols;
            if (index < lines)
            {
                return 0;
            }

            int line = 0;
            while (index >= 0)
            {
                index--;

                if (index < 0)
                {
                    return 0;
                }

                var clip = _itemsControl.Items[index] as ClipModel;
                if (clip == null || clip.IsBoundTransition)
                {
                    continue;
                }

                line++;

                if (line >= lines)
                {
                    return index;
                }
            }

            return index;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Already-handled keys, or disabled custom navigation, go straight to the base class.
            if (e.Handled || !CustomKeyboardNavigation)
            {
                base.OnKeyDown(e);
                return;
            }

            // If the current item is a Transition, align it with its previous clip.

            var currentClip = _itemsControl.Items.CurrentItem as ClipModel;

            switch (e.Key)
            {
                case Key.Down:
                case Key.Up:
                    {
                        if (_itemsControl.Items != null && _itemsControl.Items.CurrentItem != null && currentClip != null)
                        {
                            if (currentClip.IsBoundTransition)
                            {
                                // The key is consumed here, so the base Up/Down handling does not
                                // also run on this press.
                                _itemsControl.Items.MoveCurrentToPrevious();
                                e.Handled = true;
                                return;
                            }
                        }
                        break;
                    }
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Re-runs layout against the stored viewport size.
        /// </summary>
        public void Arrange()
        {
            if (HoldOn)
            {
                return;
            }

            Arrange(_viewport, true);
        }

        /// <summary>
        /// While true, Arrange, ArrangeChildren, ScrollToItemIndex and the parameterless Arrange do
        /// nothing; ForceArrange is the only way to lay out.
        /// </summary>
        public bool HoldOn { get; set; }
    }
}
