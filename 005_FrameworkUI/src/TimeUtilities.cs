using System;
using System.Globalization;

namespace Framework.UI
{
    /// <summary>
    /// Times of day held as a TimeSpan from midnight, shown and typed in the user's own format.
    /// </summary>
    public static class TimeUtilities
    {
        /// <summary>
        /// Reads a time of day typed in the current culture ("2:30 PM", "14:30:05"). Text that is
        /// no time gives TimeSpan.MinValue, the value that stands for "no time given".
        /// </summary>
        public static TimeSpan ConvertStringToTimeSpan(string text)
        {
            DateTime time;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AllowWhiteSpaces, out time))
                return time.TimeOfDay;
            return TimeSpan.MinValue;
        }

        /// <summary>
        /// Shows a time of day with a date-time pattern of the current culture, such as its
        /// LongTimePattern.
        /// </summary>
        public static string ConvertTimeToString(TimeSpan time, string format)
        {
            return DateTime.MinValue.Add(time).ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Shows a time of day on the 24-hour clock, hours, minutes and seconds ("14:30:05"), which
        /// ConvertStringToTimeSpan reads back.
        /// </summary>
        public static string ConvertTimeSpanToString(TimeSpan time)
        {
            return ConvertTimeToString(time, "HH:mm:ss");
        }
    }
}
