using System.Windows;
using System.Windows.Media;

namespace Framework.UI.Graphics
{
    public static partial class DisplayManager
    {
        /// <summary>Where a panel opens beside its target, in order of preference.</summary>
        public enum PanelPlacement
        {
            /// <summary>Below the target, else above it; extending to the right, else to the left.</summary>
            BelowAbove_RightLeft
        }

        /// <summary>
        /// The top-left point, in the coordinates of the target's window, at which the panel opens
        /// beside the target so that it stays inside the window where it can.
        /// </summary>
        public static Point GetPlacementPointForPanel(FrameworkElement target, FrameworkElement panel, PanelPlacement placement)
        {
            var root = Window.GetWindow(target) as FrameworkElement;
            if (root == null || !root.IsAncestorOf(target))
                return new Point();

            Point topLeft = target.TransformToAncestor(root).Transform(new Point(0, 0));
            if (panel.ActualWidth <= 0 || panel.ActualHeight <= 0)
                panel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double width = panel.ActualWidth > 0 ? panel.ActualWidth : panel.DesiredSize.Width;
            double height = panel.ActualHeight > 0 ? panel.ActualHeight : panel.DesiredSize.Height;

            double x = topLeft.X;
            double y = topLeft.Y + target.ActualHeight;
            if (y + height > root.ActualHeight && topLeft.Y - height >= 0)
                y = topLeft.Y - height;
            if (x + width > root.ActualWidth && topLeft.X + target.ActualWidth - width >= 0)
                x = topLeft.X + target.ActualWidth - width;
            return new Point(x, y);
        }
    }
}
