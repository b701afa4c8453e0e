/*
 * Converts between linear amplitude ratios and decibels with 20·log10(ratio) and its inverse,
 * mapping a zero ratio to a floor of -59.8 dB.
 */
namespace Components.UI.RemoteCapture
{
    using System;

    public class AudioUtilities
    {
        public static double RatioToDB(double ratio_value)
        {
            if (ratio_value == 0.0)
            {
                return -59.8;
            }

            return 20 * Math.Log10(ratio_value);
        }

        public static double DBToRatio(double db_value)
        {
            return Math.Pow(10, db_value * 0.05);
        }
    }
}
