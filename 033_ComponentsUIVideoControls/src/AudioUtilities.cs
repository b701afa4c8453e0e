/*
 * Converts between linear gain ratios, decibels and a 0-to-1 range, and exposes the ratio/decibel
 * pair as a WPF binding converter so a bound ratio can be shown and edited in decibels. A ratio of
 * zero and the -59.8 dB floor map onto each other.
 */
namespace Components.UI.VideoControls
{
    using System;
    using System.Windows.Data;
    using Framework.UI;

    public class AudioUtilities
    {
        public static double RatioToDB(double ratio_value)
        {
            // Log10(0) is negative infinity, so zero is pinned to the same floor that DBToRatio
            // treats as silence.
            if (ratio_value == 0)
                return -59.8;

            return 20 * Math.Log10(ratio_value);
        }
        public static double DBToRatio(double db_value)
        {
            if (db_value <= -59.8)
                return 0;

            return Math.Pow(10, db_value * 0.05);
        }
        /// <summary>
        /// Linear map with no clamping: -60 gives 0, 0 dB gives 0.75 and 20 gives 1.
        /// </summary>
        public static double DBToRange(double db_value)
        {
            return (db_value + 60) / 80.0;
        }
    }

    public class RatioToDBConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-numeric input yields RatioToDB(1.0), which is 0 dB.
            if (!(value is double || value is float))
                return AudioUtilities.RatioToDB(1.0);

            return AudioUtilities.RatioToDB(FixedConvert.ToDouble(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is double || value is float))
                return AudioUtilities.DBToRatio(0.0);

            return AudioUtilities.DBToRatio(FixedConvert.ToDouble(value));
        }
    }
}
