/*
 * Builds a read-only view of a "mesh" XML settings file. Load reads the file and passes its root
 * to the constructor. The constructor copies the version and type attributes, gives the "info"
 * child to LiveSetInfoConfig and the "UI" child to LivesetUIConfig. A missing or unreadable file
 * still yields an object filled with the nested defaults.
 */
#region

using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.Xml.Serialization;

#endregion

namespace Components.UI.LiveSetControls.Entities
{
    [Serializable]
    [XmlRoot("mesh")]
    public class LiveSetConfig
    {
        public LiveSetConfig()
        {
        }

        public LiveSetConfig(string filePath, XElement element)
        {
            // A non-null root with another name returns at once, leaving every property at its
            // default, including a null FilePath and Details.
            if (element != null && element.Name != "mesh")
            {
                return;
            }

            FilePath = filePath;

            XAttribute xAttribute;

            xAttribute = element == null ? null : element.Attribute("version");
            if (xAttribute != null)
            {
                Version = xAttribute.Value;
            }

            // The type attribute is compared to Constants.HoloSet1 ignoring case; an absent type
            // gives false.
            IsHoloset = element != null && element.Attribute("type") != null &&
                         element.Attribute("type").Value.Equals(Constants.HoloSet1, StringComparison.CurrentCultureIgnoreCase);

            xAttribute = element == null ? null : element.Attribute("type");
            if (xAttribute != null)
            {
                Type = xAttribute.Value;
            }

            // Runs even for a null element, so Details is never null here and carries defaults
            // such as two inputs.
            Details = new LiveSetInfoConfig(element == null ? null : element.Element("info"));

            if (Details.Type != null)
            {
                HasLiveSet3Features = Details.Type.Equals(Constants.LiveSet3, StringComparison.CurrentCultureIgnoreCase);
            }

            if (element != null && element.Element("UI") != null)
            {
                // LiveSet3 and holoset files pass null, so LivesetUIConfig keeps its defaults and
                // HasEndScale stays false. UI itself stays null when there is no UI element.
                UI = new LivesetUIConfig(HasLiveSet3Features || IsHoloset ? null : element.Element("UI"));

                if (Details.Settings != null)
                {
                    // A parsed end scale replaces the max_zoom value read from settings.
                    if (UI.HasEndScale)
                    {
                        Details.Settings.MaxScale = UI.EndScale;
                    }
                }
            }
        }

        public string FilePath {get; private set;}

        [XmlAttribute("version")]
        public string Version {get; set;}

        [XmlAttribute("type")]
        public string Type {get; set;}

        [XmlElement("info", IsNullable = true)]
        public LiveSetInfoConfig Details {get; set;}

        public int SourcesCount
        {
            get
            {
                if (Details != null &&
                     Details.Inputs != null && Details.Inputs.Length >= 1)
                {
                    // Highest input number plus one, so inputs numbered 0 and 3 give 4 sources.
                    return Details.Inputs.Max(x => x.Number) + 1;
                }

                return 2;
            }
        }

        public LivesetUIConfig UI {get; private set;}

        public static LiveSetConfig Load(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            XElement element = null;

            // Any read or parse error is swallowed, leaving element null so the constructor falls
            // back to defaults.
            try
            {
                element = string.IsNullOrEmpty(filePath) || !File.Exists(filePath) ? null : XElement.Load(filePath);
            }
            catch
            {
            }

            return new LiveSetConfig(filePath, element);
        }

        public bool HasLiveSet3Features { get; private set; }

        public bool IsHoloset { get; private set; }
    }
}
