using System;
using System.Globalization;

namespace Framework.UI
{
    /// <summary>
    /// Conversions fixed to the invariant culture, so values written to settings, XML and
    /// commands read back the same on every machine, whatever its regional format.
    /// </summary>
    public static partial class FixedConvert
    {
        /// <summary>
        /// Converts text to the given type: an enum by its name or number, a nullable type to its
        /// underlying type, anything else through Convert.ChangeType with the invariant culture.
        /// Text that does not fit the type throws FormatException.
        /// </summary>
        public static object ChangeType(string value, Type conversionType)
        {
            Type type = Nullable.GetUnderlyingType(conversionType) ?? conversionType;
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
