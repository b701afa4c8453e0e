using System.Windows;
using System.Windows.Media;
using Forms = System.Windows.Forms;

namespace Framework.UI.Graphics
{
    public static partial class DisplayManager
    {
        /// <summary>Where a panel opened from an element goes, first choice first.</summary>
        public enum PanelPlacement
        {
            /// <summary>Below the element, else above it; from its left edge rightwards, else leftwards from its right edge.</summary>
            BelowAbove_RightLeft
        }

        /// <summary>
        /// The top left corner for a panel opened from the target, in the coordinates of the target's
        /// root element, so that the whole panel stays on the target's display where it can.
        /// </summary>
        public static Point GetPlacementPointForPanel(FrameworkElement target, FrameworkElement panel, PanelPlacement placement)
        {
            PresentationSource source = PresentationSource.FromVisual(target);
            if (source == null)
                return new Point();
            var root = (Visual)source.RootVisual;
            Point origin = target.TranslatePoint(new Point(), (UIElement)root);

            panel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Size size = panel.DesiredSize;

            // The display's working area and the target, in device-independent units on the desktop.
            Point screenOrigin = target.PointToScreen(new Point());
            Matrix fromDevice = source.CompositionTarget.TransformFromDevice;
            System.Drawing.Rectangle area = Forms.Screen.FromPoint(new System.Drawing.Point((int)screenOrigin.X, (int)screenOrigin.Y)).WorkingArea;
            Point areaTopLeft = fromDevice.Transform(new Point(area.Left, area.Top));
            Point areaBottomRight = fromDevice.Transform(new Point(area.Right, area.Bottom));
            Point targetTopLeft = fromDevice.Transform(screenOrigin);

            double x = targetTopLeft.X + size.Width <= areaBottomRight.X
                ? targetTopLeft.X
                : targetTopLeft.X + target.ActualWidth - size.Width;
            double y = targetTopLeft.Y + target.ActualHeight + size.Height <= areaBottomRight.Y
                ? targetTopLeft.Y + target.ActualHeight
                : targetTopLeft.Y - size.Height;
            x = System.Math.Max(x, areaTopLeft.X);
            y = System.Math.Max(y, areaTopLeft.Y);

            return new Point(origin.X + x - targetTopLeft.X, origin.Y + y - targetTopLeft.Y);
        }
    }
}
