using System;

namespace Components.UI.Controls
{
    public class StringUtilities
    {
        /// <summary>
        /// Capitalizes the first character of the string. Just provide a null if no string.
        /// </summary>
        /// <param name="input">A "real" string or null</param>
        /// <returns>Null if the input is null and the string with the first char capitalized.</returns>
        public static string FirstCharToUpper(string input)
        {
            // Null is returned as null and an empty string is returned unchanged.
            if (input == null) return null;
            if (input.Length == 0) return input;
            // Only the first UTF-16 char is upper-cased, using the current culture: "abc" becomes
            // "Abc".
            return input[0].ToString().ToUpper() + input.Substring(1);
        }
    }
}
