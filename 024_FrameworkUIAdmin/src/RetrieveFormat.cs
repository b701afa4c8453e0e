/*
 * Reads the format definitions XML packed into this assembly on every call and returns the child
 * element whose format_name equals the given name; with duplicates the last one wins, and no match
 * returns null.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using System.IO;

namespace Framework.UI.Admin
{
    public class RetrieveFormat
    {
        public RetrieveFormat()
        {
        }

        public static XElement Retrieve(string formatName)
        {
            StreamReader s = new StreamReader(Application.GetResourceStream(new Uri("pack://application:,,,/Framework.UI.Admin;component/XML/XD Formats.xml")).Stream);
            XElement root = XElement.Parse(s.ReadToEnd());

            s.Close();

            XElement format = null;
            foreach (XElement node in root.Elements())
            {
                if (node.Attribute("format_name").Value == formatName)
                    format = node;
            }

            return format;
        }
    }
}
