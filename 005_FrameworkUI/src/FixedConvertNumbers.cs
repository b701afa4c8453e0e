using System;
using System.Globalization;

namespace Framework.UI
{
    public static partial class FixedConvert
    {
        /// <summary>
        /// The number as invariant text, e.g. 12.5 as "12.5" whatever the regional format.
        /// </summary>
        public static string ToString(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a number written by ToString; text that is no number throws FormatException.
        /// </summary>
        public static double ToDouble(object value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Like ToDouble, but gives false and 0 for text that is no number.
        /// </summary>
        public static bool ToDoubleTry(string value, out double result)
        {
            return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
        }
    }
}
