using System;
using Components.UI.VideoControls.Interfaces;

namespace Components.UI.VideoControls.Classes
{
    /// <summary>
    /// The pan and zoom rules of a LiveSet preview: scale runs from 0 to MaximumZoom, and the view
    /// offset is the screen offset times 1.42222222222222 * scale across and 0.8 * scale down, sign
    /// flipped, as LiveSetModel.ConvertOffset does for a LiveSet that is not a holoset.
    /// </summary>
    public class PanAndZoomController : IPanAndZoomController
    {
        public PanAndZoomController()
        {
            MaximumZoom = 5;
        }

        public string Version { get; set; }

        public bool HasLiveSet3Features { get; set; }

        public double MaximumZoom { get; set; }

        public bool CoerceScale(ref double scaleInViewSystem)
        {
            var coerced = Math.Max(0, Math.Min(MaximumZoom, scaleInViewSystem));
            if (coerced == scaleInViewSystem)
                return false;
            scaleInViewSystem = coerced;
            return true;
        }

        public bool CoerceOffset(double scaleInViewSystem, ref double offsetXInViewSystem, ref double offsetYInViewSystem)
        {
            // Only the original (non-LiveSet3) sets limit movement: the view may not leave the set.
            if (HasLiveSet3Features)
                return false;
            var x = Clamp(offsetXInViewSystem, 1.422 * scaleInViewSystem);
            var y = Clamp(offsetYInViewSystem, .8 * scaleInViewSystem);
            if (x == offsetXInViewSystem && y == offsetYInViewSystem)
                return false;
            offsetXInViewSystem = x;
            offsetYInViewSystem = y;
            return true;
        }

        public double ConvertScale(double scale, bool reverse)
        {
            // Screen and view data share the zoom scale; only offsets are converted.
            return scale;
        }

        public Point ConvertOffset(Point offset, double scaleInViewSystem, bool reverse)
        {
            if (scaleInViewSystem == 0)
                return new Point(0, 0);
            double fx = -1.42222222222222 * scaleInViewSystem, fy = -.8 * scaleInViewSystem;
            // Forward gives the view offset, reverse the screen offset, as LiveSetModel's convertBack.
            return reverse ? new Point(offset.X / fx, offset.Y / fy) : new Point(offset.X * fx, offset.Y * fy);
        }

        private static double Clamp(double value, double limit)
        {
            limit = Math.Abs(limit);
            return Math.Max(-limit, Math.Min(limit, value));
        }
    }
}
