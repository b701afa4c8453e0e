/*
 * Marks a field or property for automatic view state storage. Name overrides the stored key,
 * Element picks a child element over an attribute, and Serialize selects binary serialization.
 */
using System;

namespace Components.UI.Services.Interfaces.Entities
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ViewStateAutoAttribute : Attribute
    {
        public ViewStateAutoAttribute()
        {
        }


        public ViewStateAutoAttribute(bool serialize)
        {
            Serialize = serialize;
        }

        public string Name { get; set; }
        public bool Element { get; set; }
        public bool Serialize { get; set; }
        public Type ValueType { get; set; }
    }
}
