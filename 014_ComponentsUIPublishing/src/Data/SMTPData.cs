/*
 * Stores SMTP settings and converts them to and from a single query-style location string.
 * GetExportLocation writes the string only when HasVerifyProperties passes, and FromExportLocation
 * reads the same format back into a new instance. Sender and recipient pass through IsValidEmail,
 * which uses DomainMapper to turn the domain part into its ASCII form before the pattern test.
 * When authentication is on, the username and password are stored in the string as UTF-8 Base64
 * text with its characters reversed, and parsing undoes those steps in the opposite order.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Components.UI.Publishing.Data
{
    public sealed class SMTPData
    {
        public int Port { get; set; }
        public bool UseAuthentication { get; set; }
        public bool EnableSSL { get; set; }
        public string Host { get; set; }
        public string Sender { get; set; }
        public string Recipient { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Port 0 counts as unset, so a location needs a non-empty host and a non-zero port.
        /// </summary>
        public bool HasVerifyProperties()
        {
            bool hasHostPort = (!string.IsNullOrEmpty(Host) && Port != 0);
            bool hasSender = IsValidEmail(Sender);
            bool hasRecipient = IsValidEmail(Recipient);
            // Credentials are only required when UseAuthentication is true; with it off, empty
            // username and password still pass.
            bool hasAuthCredentials = (!UseAuthentication || (UseAuthentication && !string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password)));
            return (hasHostPort && hasSender && hasRecipient && hasAuthCredentials);
        }

        public string GetExportLocation()
        {
            string location = string.Empty;

            // Settings that fail the check give an empty string, not a partial location. For
            // example, Host "relay", Port 25, auth off and SSL on gives
            // "relay:25?sender=...&recipient=...&auth=false&ssl=true".
            if (HasVerifyProperties())
            {
                // SSL/TLS 25/465/587 smtp/smtps[s]
                location = string.Format("{0}:{1}?sender={2}&recipient={3}&auth={4}&ssl={5}", Host, Port, Uri.EscapeDataString(Sender), Uri.EscapeDataString(Recipient), UseAuthentication.ToString().ToLower(), EnableSSL.ToString().ToLower());
                if (UseAuthentication)
                {
                    // Each value is UTF-8 encoded, Base64 encoded, then character-reversed, and
                    // finally escaped so that Base64 '+', '/' and '=' survive the '&' and '='
                    // splitting in FromExportLocation.
                    string base64Username = new string(Convert.ToBase64String(Encoding.UTF8.GetBytes(Username)).Reverse().ToArray());
                    string base64Password = new string(Convert.ToBase64String(Encoding.UTF8.GetBytes(Password)).Reverse().ToArray());
                    location += string.Format("&user={0}&credentials={1}", Uri.EscapeDataString(base64Username), Uri.EscapeDataString(base64Password));
                }
            }

            return location;
        }

        private bool IsValidEmail(string value)
        {
            bool isValid = false;

            string stext = value;

            // Return false if the string is empty
            if (string.IsNullOrEmpty(value))
                return isValid;

            // Convert the domain part after the @ to its ASCII (IDN) form
            try
            {
                // A regex timeout throws, and the empty catch below turns that into false.
                stext = Regex.Replace(value, @"(@)(.+)$", this.DomainMapper, RegexOptions.None, TimeSpan.FromMilliseconds(200));

                // Match our domain-specific strings.
                if (!string.IsNullOrEmpty(stext))
                    isValid = Regex.IsMatch(stext, @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch { }

            return isValid;
        }

        private string DomainMapper(Match match)
        {
            string s = string.Empty;
            IdnMapping idn = new IdnMapping();
            // Group 2 is everything after the '@'. If GetAscii throws, an empty string replaces
            // the whole "@domain" match, so the text has no '@' left and the address pattern
            // cannot match.
            string domainName = match.Groups[2].Value;

            try
            {
                domainName = idn.GetAscii(domainName);
                s = match.Groups[1].Value + domainName;
            }
            catch { }

            return s;
        }

        public static SMTPData FromExportLocation(string exportLocation)
        {
            SMTPData data = new SMTPData();

            if (!string.IsNullOrEmpty(exportLocation))
            {
                // Only the first '?' separates the server part from the settings; any further '?'
                // segments are ignored. A null or empty location returns defaults, with Port 0.
                var tokens = exportLocation.Split('?');

                // Get our server/port segments.
                var serverTokens = tokens[0].Split(':');
                data.Host = serverTokens[0];
                int port;
                // A missing or non-numeric port leaves Port at 0, which HasVerifyProperties then
                // rejects.
                if (serverTokens.Length > 1 && int.TryParse(serverTokens[1], out port))
                    data.Port = port;

                // Get value tokens
                if (tokens.Length > 1)
                {
                    var valueTokens = tokens[1];
                    foreach (string valueToken in valueTokens.Split('&'))
                    {
                        var valueTokenSegments = valueToken.Split('=');
                        // Tokens without '=' and unknown names are skipped, and only the text
                        // between the first and second '=' is kept.
                        if (valueTokenSegments.Length > 1)
                        {
                            // Determine the name of the token and its value.
                            string name = valueTokenSegments[0];
                            string value = valueTokenSegments[1];

                            // Flags are true only for the exact lowercase "true" that
                            // GetExportLocation writes, and both "tls" and "ssl" set EnableSSL.
                            if (string.Compare(name, "sender", true) == 0) data.Sender = Uri.UnescapeDataString(value);
                            else if (string.Compare(name, "recipient", true) == 0) data.Recipient = Uri.UnescapeDataString(value);
                            else if (string.Compare(name, "auth", true) == 0) data.UseAuthentication = value.Equals("true");
                            else if (string.Compare(name, "tls", true) == 0 || string.Compare(name, "ssl", true) == 0) data.EnableSSL = value.Equals("true");
                            else if (string.Compare(name, "user", true) == 0)
                            {
                                // Reverses the steps in GetExportLocation: unescape, restore the
                                // character order, decode the Base64, then read the bytes as
                                // UTF-8.
                                char[] chars = Uri.UnescapeDataString(value).Reverse().ToArray();
                                byte[] bytes = Convert.FromBase64CharArray(chars, 0, chars.Length);
                                data.Username = Uri.UnescapeDataString(Encoding.UTF8.GetString(bytes));
                            }
                            else if (string.Compare(name, "credentials", true) == 0)
                            {
                                char[] chars = Uri.UnescapeDataString(value).Reverse().ToArray();
                                byte[] bytes = Convert.FromBase64CharArray(chars, 0, chars.Length);
                                data.Password = Uri.UnescapeDataString(Encoding.UTF8.GetString(bytes));
                            }
                        }
                    }
                }
            }

            return data;
        }
    }
}
