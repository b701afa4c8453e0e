/*
 * Removes or escapes the five XML-special characters (double and single quote, ampersand, angle
 * brackets) in strings, and can also remove characters the platform forbids in file names. The
 * Clean methods delete those characters outright, while EncodeXML and DecodeXML convert to and
 * from HTML entities through HttpUtility, so text can round-trip. Each string method returns null
 * or empty input unchanged.
 */
using System;
using System.Linq;
using System.IO;
using System.Web;

namespace Components.UI.Config
{
    public class XMLValidator
    {
        public static char[] GetInvalidXmlCharacters()
        {
            return new[] { '\'', '\"', '&', '<', '>' };
        }

        public static char[] GetInvalidXmlAndFilenameCharacters()
        {
            // The result can hold a character twice, because the platform's invalid file-name set
            // can overlap the XML set.
            return GetInvalidXmlCharacters().Concat(Path.GetInvalidFileNameChars()).ToArray();
        }

        public static string CleanXML(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return xml;
            }

            string clean = xml;

            // Replacing with null deletes every occurrence: "a<b>&c" loses '&', then '>', then
            // '<', and becomes "abc".
            if (clean.Contains("\""))
                clean = clean.Replace("\"", null);

            if (clean.Contains("\'"))
                clean = clean.Replace("\'", null);

            if (clean.Contains("&"))
                clean = clean.Replace("&", null);

            if (clean.Contains(">"))
                clean = clean.Replace(">", null);

            if (clean.Contains("<"))
                clean = clean.Replace("<", null);

            return clean;
        }

        public static string CleanForFilenameAndXML(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return xml;
            }

            string clean = xml;

            // Invalid file-name characters go first, and the XML pass below then removes whatever
            // is left.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                string s = new string(c, 1);
                if (clean.Contains(c))
                    clean = clean.Replace(s, null);
            }


            if (clean.Contains("\""))
                clean = clean.Replace("\"", null);

            if (clean.Contains("\'"))
                clean = clean.Replace("\'", null);

            if (clean.Contains("&"))
                clean = clean.Replace("&", null);

            if (clean.Contains(">"))
                clean = clean.Replace(">", null);

            if (clean.Contains("<"))
                clean = clean.Replace("<", null);

            return clean;
        }


        public static string EncodeXML(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return xml;
            }

            // Unlike CleanXML this escapes rather than removes, so "a<b" becomes "a&lt;b".
            return HttpUtility.HtmlEncode(xml);
        }

        public static string DecodeXML(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return xml;
            }

            return HttpUtility.HtmlDecode(xml);
        }
    }
}
