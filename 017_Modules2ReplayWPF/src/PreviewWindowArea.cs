using System;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Modules2.Replay.WPF
{
	public class PreviewWindowArea : FrameworkElement
	{
		protected override Size MeasureOverride(Size availableSize)
		{
			// Rows other than this one only count when their height is absolute; Auto and star
			// rows add nothing, so the estimate can leave too much room.
			if (Parent is Grid)
			{
				Grid grid = Parent as Grid;
				int rowInParent = Grid.GetRow(this);
				double visibleRowsHeight = 0;
				for (int i = 0; i < grid.RowDefinitions.Count; i++)
				{
					if (i != rowInParent)
					{
						var uiElement = grid.RowDefinitions[i] as RowDefinition;
						if (uiElement.Height.IsAbsolute)
						{
							visibleRowsHeight += uiElement.Height.Value;
						}
					}
				}

				PreviewWindow parentWindow = UiUtils.GetVisualParent<PreviewWindow>(this);
				if (parentWindow != null)
				{
					// An unbounded height, as inside a StackPanel or ScrollViewer, is swapped for
					// the window height less the fixed rows, clamped at zero, so a window of 600
					// with rows of 40 and 60 gives 500.
					if (double.IsNaN(availableSize.Height) || double.IsPositiveInfinity(availableSize.Height))
					{
						availableSize.Height = Math.Max(parentWindow.ActualHeight - visibleRowsHeight, 0);
					}
				}
			}

			Size size = UiUtils.ConstraintSize(availableSize, false);

			// Each axis is capped by the available size only when that size is finite; otherwise
			// the constrained size from UiUtils is returned as is.
			return new Size
			{
				Width = !double.IsNaN(availableSize.Width) && !double.IsPositiveInfinity(availableSize.Width) ? Math.Min(size.Width, availableSize.Width) : size.Width,
				Height = !double.IsNaN(availableSize.Height) && !double.IsPositiveInfinity(availableSize.Height) ? Math.Min(size.Height, availableSize.Height) : size.Height
			};
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// Arrange uses the same constraint as measure, so the arranged size agrees with the
			// size that was reported.
			Size result = base.ArrangeOverride(UiUtils.ConstraintSize(finalSize, false));
			return result;
		}
	}
}
