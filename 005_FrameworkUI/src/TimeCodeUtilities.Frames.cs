using System;

namespace Framework.UI
{
    public static partial class TimeCodeUtilities
    {
        // Frame rates that differ by less than this are the same rate (29.97 and 30000/1001).
        private const double FrameRateTolerance = 0.001;

        /// <summary>
        /// Seconds as a whole frame count at the given rate, counted as ConvertSecondsToString counts frames; a rate of
        /// zero or less gives 0.
        /// </summary>
        public static long ConvertSecondsToFrames(double seconds, double frameRate)
        {
            return frameRate > 0 ? (long)Math.Floor(seconds * frameRate + FrameEpsilon) : 0;
        }

        /// <summary>True when two frame rates are the same rate.</summary>
        public static bool TimecodeCompare(double frameRate, double otherFrameRate)
        {
            return Math.Abs(frameRate - otherFrameRate) < FrameRateTolerance;
        }
    }
}
