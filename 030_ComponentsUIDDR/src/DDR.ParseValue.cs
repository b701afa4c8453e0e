using System;
using System.Globalization;
using Components.UI.Shortcuts;

namespace Components.UI.DDR
{
    // The value readers that DDR's shortcut handlers (AttachHandlersToShortcuts) use.
    public partial class DDR
    {
        /// <summary>A shortcut's value as a number, 0 when it has none or it is no number.</summary>
        private static double ParseValue(ShortcutEventArgs e)
        {
            return ParseValue(e, 0.0);
        }

        /// <summary>A shortcut's value as a T, def when it has none or it will not convert.</summary>
        private static T ParseValue<T>(ShortcutEventArgs e, T def)
        {
            return e == null ? def : ParseValue(e.Value, def);
        }

        /// <summary>A value (invariant text or a number) as a T, def when it is null or will not convert.</summary>
        private static T ParseValue<T>(object value, T def)
        {
            if (value == null)
                return def;
            try
            {
                return (T)Convert.ChangeType(value is string ? ((string)value).Trim() : value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return def;
            }
        }

        /// <summary>A value as a flag: "true"/"false" in any case, or a number (not 0 is true); def otherwise.</summary>
        private static bool ParseBool(object value, bool def)
        {
            double number;
            if (value is string && double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number != 0;
            return ParseValue(value, def);
        }
    }
}
