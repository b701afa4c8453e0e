using System;
using System.Globalization;

namespace Framework.UI
{
    /// <summary>
    /// Time codes as the displays show them: a sign column (' ' or '-'), then
    /// hours:minutes:seconds.frames, such as " 00:01:05.12".
    /// </summary>
    public static partial class TimeCodeUtilities
    {
        // Keeps a value stored a hair under a frame boundary on that frame.
        private const double FrameEpsilon = 1e-6;

        /// <summary>
        /// Seconds as a time code: whole seconds of the clock, then the frame reached within the
        /// second at the given rate. A rate of zero or less shows frame 00.
        /// </summary>
        public static string ConvertSecondsToString(double seconds, double frameRate)
        {
            double magnitude = Math.Abs(seconds);
            long wholeSeconds = (long)Math.Floor(magnitude);
            long frames = 0;
            if (frameRate > 0)
            {
                frames = (long)Math.Floor((magnitude - wholeSeconds) * frameRate + FrameEpsilon);
                if (frames >= (long)Math.Ceiling(frameRate - FrameEpsilon))
                {
                    wholeSeconds++;
                    frames = 0;
                }
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}{1:00}:{2:00}:{3:00}.{4:00}",
                seconds < 0 ? "-" : " ", wholeSeconds / 3600, wholeSeconds / 60 % 60, wholeSeconds % 60, frames);
        }

        /// <summary>
        /// Reads typed time code. Fields are separated by ':', '.', ';' or ',' and read from the
        /// right: frames, seconds, minutes, hours, so "2.00" is two seconds and "15" fifteen
        /// frames. A leading '+' or '-' adds to or takes from <paramref name="currentSeconds"/>.
        /// Text that is no time code, or a rate of zero or less, gives
        /// <paramref name="currentSeconds"/> back unchanged.
        /// </summary>
        public static double ConvertStringToSeconds(string text, double frameRate, double currentSeconds = 0)
        {
            if (string.IsNullOrWhiteSpace(text) || frameRate <= 0)
                return currentSeconds;

            string timeCode = text.Trim();
            int direction = 0;
            if (timeCode[0] == '+' || timeCode[0] == '-')
            {
                direction = timeCode[0] == '+' ? 1 : -1;
                timeCode = timeCode.Substring(1);
            }

            string[] fields = timeCode.Split(':', '.', ';', ',');
            if (fields.Length > 4)
                return currentSeconds;

            double[] unitSeconds = { 1.0 / frameRate, 1, 60, 3600 };
            double total = 0;
            for (int i = 0; i < fields.Length; i++)
            {
                string field = fields[fields.Length - 1 - i].Trim();
                long value = 0;
                if (field.Length > 0 && !long.TryParse(field, NumberStyles.None, CultureInfo.InvariantCulture, out value))
                    return currentSeconds;
                total += value * unitSeconds[i];
            }

            return direction == 0 ? total : currentSeconds + direction * total;
        }

        /// <summary>
        /// A frame count as seconds at the given rate; a rate of zero or less gives 0.
        /// </summary>
        public static double ConvertFramesToSeconds(long frames, double frameRate)
        {
            return frameRate > 0 ? frames / frameRate : 0;
        }
    }
}
