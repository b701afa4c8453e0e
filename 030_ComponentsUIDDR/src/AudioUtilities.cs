/*
 * Converts between linear amplitude ratios and decibels with 20·log10; a zero ratio returns a
 * fixed floor rather than negative infinity.
 */
namespace Components.UI.DDR
{
    using System;

    class AudioUtilities
    {
        public static double RatioToDB(double ratio_value)
        {
            if (ratio_value == 0)
                return -59.8; // lowest dB value (0.001)
            return (20.0 * Math.Log10(ratio_value));
        }


        public static double DBToRatio(double db_value)
        {
            return Math.Pow(10.0, (db_value * 0.05));
        }
    }
}
