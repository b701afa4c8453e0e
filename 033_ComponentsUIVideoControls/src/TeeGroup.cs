using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Components.UI.Macros;

namespace Components.UI.VideoControls
{
    public class TeeGroup
    {
        /// <summary>
        /// ctor
        /// </summary>
        public TeeGroup(TeeGroupDefinition definition)
        {
            Mappings = new List<TeeMapping>();

            Name = definition.Name;

            HasResend = definition.HasResend;
            
            // Every channel starts mapped to itself, e.g. Size 3 gives 0->0, 1->1, 2->2; a Size of
            // zero leaves the list empty.
            for (int i = 0; i < definition.Size; i++)
            {
                TeeMapping tm = new TeeMapping(i, i);
                Mappings.Add(tm);
            }
        }

        /// <summary>
        /// get an xml repersenting this tee group.
        /// </summary>
        public XElement GetXml()
        {
            // Name becomes the root element name, so it must be a valid XML name or this throws.
            XElement xml = new XElement(Name);

            foreach (var mapping in Mappings)
            {
                XElement xmlMapping = new XElement("assign", 
                                           new XAttribute("in",mapping.In),
                                           new XAttribute("out",mapping.Out));
                if (mapping.Resend)
                {
                    // The resend attribute is written only when set, so a missing attribute means
                    // false.
                    xmlMapping.SetAttributeValue("resend", mapping.Resend);
                }
                xml.Add(xmlMapping);
            }
            // Format entries always follow all assign elements, in the dictionary's enumeration
            // order.
            foreach (var format in Formats.Values)
            {
                xml.Add(format);
            }
            return xml;
        }

        /// <summary>
        /// clears resend flag for all mappings.
        /// </summary>
        public void ClearResend()
        {
            // Each element is stored back into the list so the cleared flag holds whether
            // TeeMapping is a class or a struct.
            for (int i = 0; i < Mappings.Count(); i++)
            {
                var mapping = Mappings[i];
                mapping.Resend = false;
                Mappings[i] = mapping;
            }
        }

        /// <summary>
        /// the name of the tee group eg. videoin or videoout. 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// the tee mappings belonging to this tee group
        /// </summary>
        public List<TeeMapping> Mappings { get; set; }

        /// <summary>
        /// if the tee group contains a resend flag
        /// </summary>
        public bool HasResend { get; set; }

        /// <summary>
        /// The formats in the tee group.
        /// </summary>
        public Dictionary<int, XElement> Formats = new Dictionary<int, XElement>();
    }
}
