/*
 * Converts between linear amplitude ratios and decibels with 20·log10, so a ratio of 1 is 0 dB and
 * 0.5 is about -6.02 dB.
 */
using System;

namespace Components.UI.AudioMixer
{
    public class AudioUtilities
    {
        public AudioUtilities() { }

        public static double RatioToDB(double ratio_value)
        {
            // A ratio of zero maps to a fixed floor instead of negative infinity.
            if (ratio_value == 0) return -59.8; // prevents negative infinity conversion
            return 20 * Math.Log10(ratio_value);
        }

        public static double DBToRatio(double db_value)
        {
            // Inverse of RatioToDB, 10^(dB/20); the -59.8 dB floor maps back to about 0.001, not
            // to 0.
            return Math.Pow(10, db_value * 0.05);
        }

    }
}
