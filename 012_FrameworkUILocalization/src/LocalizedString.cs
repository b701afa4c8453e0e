/*
 * Looks up localized text through the Strings resource manager for its current culture and returns
 * a fixed placeholder when the key is missing or the lookup throws. The brace helper strips braces
 * and delegates to that lookup.
 */
using System;

namespace Framework.UI.Localization
{
    public class LocalizedString
    {

        public static string GetStringResource(string key)
        {
            string displayValue = null;

            try
            {
                displayValue = Strings.ResourceManager.GetString(key, Strings.Culture);
            }
            catch{}

            // A null result and a swallowed exception both end here, so callers always receive a
            // non-null string.
            if (displayValue == null)
            {
                displayValue = "%s%";
            }

            return displayValue;
        }

        public static bool DoesStringResourceExist(string key)
        {
            string displayValue = null;

            try
            {
                displayValue = Strings.ResourceManager.GetString(key, Strings.Culture);
            }
            catch { return false; }

            // An exception counts as absent, matching the placeholder case above.
            if (displayValue == null)
            {
                return false;
            }
            
            return true;
        }

        public static string GetStringResourceIfInsideCurlies(string possibleKey)
        {
            // Input " {a.b} " passes the trimmed check and yields the value for key "a.b", since
            // every brace is removed. Any other input is returned unchanged.
            string val = possibleKey;

            // translate values between curlies like {popup.booking.summary.cruiseprices}
            if (possibleKey.Trim().StartsWith("{") && possibleKey.Trim().EndsWith("}"))
                val = GetStringResource(possibleKey.Replace("{", "").Replace("}", ""));

            return val;
        }

    }
}
