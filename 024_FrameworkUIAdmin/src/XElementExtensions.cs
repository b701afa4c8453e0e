using System.Xml;
using System.Xml.Linq;

namespace Framework.UI.Admin
{
    public static class XElementExtensions
    {
        /// <summary>The element as a document of the older XML API, for the JSON converter.</summary>
        public static XmlNode ToXmlNode(this XElement element)
        {
            var document = new XmlDocument();
            using (XmlReader reader = element.CreateReader())
            {
                document.Load(reader);
            }
            return document;
        }
    }
}
