/*
 * String helpers for emptiness checks. ContainsValue reports whether any argument is non-null and
 * non-empty, whatever string it is called on, and returns false for an empty list. IsEmpty wraps
 * String.IsNullOrEmpty.
 */
using System;

namespace Modules.UI.Importing
{
    public static class ExperimentalExtensions
    {
        public static bool ContainsValue(this String obj, params String[] values)
        {
            foreach (String value in values)
                if (!String.IsNullOrEmpty(value))
                    return true;

            return false;
        }

        public static bool IsEmpty(this String value)
        {
            return String.IsNullOrEmpty(value);
        }
    }
}
