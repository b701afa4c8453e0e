/*
 * Exposes one node of an XML view-state document owned by a ViewStateService. Each element wraps
 * an XElement, caches wrappers for its children by name, and converts text and attributes to the
 * types callers ask for. Structural edits in GetChild and SetAttribute take the service lock first
 * and release it in finally. Every change marks the service dirty rather than the element. Binding
 * and property-change calls are forwarded to the service together with the owning
 * ViewStateRequester.
 */
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Services;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Components.UI.Services.Entities
{
    internal class ViewStateElement : IViewStateElement
    {
        private readonly Dictionary<string, ViewStateElement> _children;

        public ViewStateElement()
        {
            _children = new Dictionary<string, ViewStateElement>();
        }

        public ViewStateElement(ViewStateService service, XElement element) : this()
        {
            this.Service = service;
            this.XElement = element;
        }

        public ViewStateService Service { get; private set; }

        public IViewStateRequester ViewStateRequester { get; internal set; }

        public XElement XElement { get; protected set; }

        public string Value
        {
            get
            {
                return this.XElement.Value;
            }
            set
            {
                XElement.Value = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// A cached wrapper is reused only while its node is still a direct child of this node;
        /// after a Delete or a move it is dropped and the XML is searched again. With create false,
        /// a missing child gives null.
        /// </summary>
        public IViewStateElement GetChild(string name, bool create)
        {
            if (_children.ContainsKey(name) && _children[name].XElement.Parent == XElement)
                return _children[name];
            _children.Remove(name);

            var xElement = XElement.Element(name);

            if (xElement == null && create)
            {
                xElement = new XElement(name);
                // The new node is added under the service lock, and EndChanging runs even if Add
                // throws, so the lock is released either way.
                Service.WaitForUnlock(true);

                try
                {
                    XElement.Add(xElement);
                    IsDirty = true;
                }
                finally
                {
                    Service.EndChanging();
                }
            }

            if (xElement == null)
                return null;

            var viewStateReader = new ViewStateElement(Service, xElement);

            _children.Add(name, viewStateReader);

            return viewStateReader;
        }

        /// <summary>
        /// Missing attributes read as null. Unlike SetAttribute, the setter writes straight to the
        /// XML without taking the service lock or setting the dirty mark.
        /// </summary>
        public string this[string attribute]
        {
            get
            {
                var att = XElement.Attribute(attribute);
                if (att != null)
                    return att.Value;

                return null;
            }
            set
            {
                XElement.SetAttributeValue(attribute, value);
            }
        }

        public bool IsLoading { get; set; }

        public bool IsDirty
        {
            get
            {
                return Service.IsDirty;
            }
            // Any assigned value, true or false, sets the service's shared flag to true.
            protected set
            {
                Service.IsDirty = true;
            }
        }

        public bool IsLocked
        {
            get
            {
                return Service.IsLocked;
            }
        }

        /// <summary>
        /// An XElement value is stored as the only child of a value element, replacing an earlier
        /// one. Any other value becomes the node's text and replaces all of its child nodes.
        /// </summary>
        public void SetValue(object value)
        {
            if (value is XElement)
            {
                XElement.Elements("value").Remove();
                XElement.Add(new XElement("value", value));
            }
            else
                XElement.SetValue(value);
            IsDirty = true;
        }

        /// <summary>
        /// For XElement, the first node inside value is returned, or null if there is none. Other
        /// types convert the node's full text, which XElement.Value builds from all descendant
        /// text.
        /// </summary>
        public object GetValue(Type valueType)
        {
            if(valueType == typeof(XElement))
            {
                var valueElement = XElement.Element("value");
                if (valueElement != null)
                    return valueElement.FirstNode;
                
                return null;
            }
            return Convert(XElement.Value, valueType);
        }

        public T GetValue<T>()
        {
            return (T)GetValue(typeof(T));
        }

        public void SetAttribute(string attribute, object value)
        {
            Service.WaitForUnlock(true);

            try
            {
                XElement.SetAttributeValue(attribute, value);
                IsDirty = true;
            }
            finally
            {
                Service.EndChanging();
            }
        }

        public object GetAttribute(string attribute, Type valueType)
        {
            var att = XElement.Attribute(attribute);

            if (att == null)
                return null;

            return Convert(att.Value, valueType);
        }

        /// <summary>
        /// Enums parse by name or number through Enum.Parse, which throws on unknown names because
        /// it sits outside the try. Other types go through Convert.ChangeType with the current
        /// culture and give null on failure; for example "42" to int gives 42, and "abc" gives
        /// null.
        /// </summary>
        public object Convert(string value, Type valueType)
        {
            if (valueType.IsEnum)
                return Enum.Parse(valueType, value);

            try
            {
                return System.Convert.ChangeType(value, valueType);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A missing attribute or a failed conversion yields null, and casting that null to a value
        /// type T throws.
        /// </summary>
        public T GetAttribute<T>(string attribute)
        {
            return (T)GetAttribute(attribute, typeof(T));
        }

        public void PropertyChanged(string properyName)
        {
            Service.PropertyChanged(ViewStateRequester, properyName);
        }

        public void AddObject(object component, bool mapUnmarkedMembers, params string[] membersName)
        {
            AddObject(null, component, mapUnmarkedMembers, membersName);
        }

        public void AddObject(string prefix, object component, bool mapUnmarkedMembers, params string[] membersName)
        {
            Service.BindDependencyProperties(ViewStateRequester, prefix, component, mapUnmarkedMembers, membersName);
        }

        /// <summary>
        /// RemoveAll drops attributes as well as child nodes and text.
        /// </summary>
        public void Clear()
        {
            _children.Clear();
            XElement.RemoveAll();
            IsDirty = true;
        }

        public void ClearChildren()
        {
            _children.Clear();
            XElement.RemoveNodes();
            IsDirty = true;
        }

        public void ClearAttributes()
        {
            XElement.RemoveAttributes();
            IsDirty = true;
        }

        /// <summary>
        /// Detaches the node from its parent. The parent's cached wrapper then fails its parent
        /// check, so GetChild looks the XML up again.
        /// </summary>
        public void Delete()
        {
            XElement.Remove();
            IsDirty = true;
        }
    }
}
