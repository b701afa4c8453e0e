/*
 * Adds XElement extension methods that report whether a named attribute or child element exists by
 * testing each lookup for null; SiteMetadata.Reload uses them.
 */
using System;
using System.Xml.Linq;

namespace Framework.Publishing.Descriptors
{
    public static class NewExtensions
    {
        public static bool HasAttribute(this XElement element, string name)
        {
            return element.Attribute(name) != null;
        }

        public static bool HasElement(this XElement element, string name)
        {
            return element.Element(name) != null;
        }
    }
}
