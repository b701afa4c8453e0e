using System;
using System.Globalization;

namespace Framework.UI
{
    public static partial class FixedConvert
    {
        /// <summary>
        /// Reads invariant number text, as "text".ToDouble(); text that is no number throws FormatException.
        /// </summary>
        public static double ToDouble(this string value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }
}
