/*
 * Holds one tee endpoint (its element kind, source kind, index and element position) and builds it
 * from an XML element by reading whichever attribute fits the kind.
 */
using System;
using System.Xml.Linq;

namespace Components.UI.VideoControls.Entities
{
    public class TeeElement
    {
        public TeeElement() { }


        public TeeElement(TeeElementType elementType, TeeSourceType sourceType, int index, int elementIndex)
        {
            ElementType = elementType;
            SourceType = sourceType;
            Index = index;
            ElementIndex = elementIndex;
        }
       
        public TeeElementType ElementType { get; set; }

        public TeeSourceType SourceType { get; set; }

        public int Index { get; set; }

        public int ElementIndex { get; set; }

        

        /// <summary>
        /// Returns null for a null element. Input and InputAudio read source, other kinds read
        /// target. A missing attribute gives undefined and a missing index gives 0. Enum.Parse is
        /// case-sensitive and throws on an unknown name, and the int cast throws on a non-integer
        /// index.
        /// </summary>
        public static TeeElement Parse(TeeElementType type, XElement xe, int elementIndex)
        {
            if (xe == null) return null;
            var attrName =  (type == TeeElementType.Input || type == TeeElementType.InputAudio) ? "source" : "target";

            return new TeeElement(type, xe.Attribute(attrName) == null ? TeeSourceType.undefined : (TeeSourceType)Enum.Parse(typeof(TeeSourceType), xe.Attribute(attrName).Value), xe.Attribute("index") == null ? 0 : (int)xe.Attribute("index"), elementIndex);
        }
    }
}
