/*
 * Converts a duration string between milliseconds and frames using the framerate in
 * SwitcherProperties. Until those properties are set, and for null, empty or non-string input, the
 * value passes through unchanged.
 */
using Components.UI.Config;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace Components.UI.Macros
{
    public class MillisecsToFramesConverter : IValueConverter
    {
        public object Convert(object value, Type TargetType, object param, CultureInfo Culture)
        {
            if (SwitcherProperties.PropertiesSet && value is string && !string.IsNullOrEmpty(value as string))
            {
                double doubleValue = double.NaN;
                // TryParse leaves 0 on failure, so unparsable text converts as 0; only text that
                // parses to NaN falls through.
                Double.TryParse(value as string, out doubleValue);

                if (!double.IsNaN(doubleValue))
                {
                    // frames = ms × numerator / (denominator × 1000); with 30000/1001, 1000 ms
                    // gives 29.97.
                    return Math.Round((doubleValue * SwitcherProperties.FramerateNumerator) / (SwitcherProperties.FramerateDenominator * 1000), 2).ToString("F");
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type TargetType, object param, CultureInfo Culture)
        {
            if (SwitcherProperties.PropertiesSet && value is string && !string.IsNullOrEmpty(value as string))
            {
                // Any "m", as in "500ms", marks milliseconds, which are returned as parsed. Other
                // text counts as frames, so "30" at 30000/1001 gives 1001.00.
                bool isMillisecond = (value as string).ToLower().Contains("m");
                double doubleValue = double.NaN;

                Regex rgx = new Regex("[a-zA-Z]");
                Double.TryParse(rgx.Replace(value as string, ""), out doubleValue);

                if (!double.IsNaN(doubleValue))
                {
                    return ((isMillisecond ? doubleValue : (doubleValue * 1000 * SwitcherProperties.FramerateDenominator) / SwitcherProperties.FramerateNumerator)).ToString("F");
                }
            }

            return value;
        }
    }
}
