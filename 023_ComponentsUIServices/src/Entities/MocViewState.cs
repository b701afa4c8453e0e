/*
 * Keeps view state in memory with dictionaries instead of an XML tree, behind the same
 * IViewStateElement interface. Attributes and the stored object value live in private fields. The
 * Value string property is a separate auto-property that SetValue and GetValue do not touch.
 * Children are created on first request by name and reused after that. The binding and
 * change-notification members do nothing here.
 */
using Components.UI.Services.Interfaces.Entities;
using System;
using System.Collections.Generic;

namespace Components.UI.Services.Entities
{
    public class MocViewState : IViewStateElement
    {
        private Dictionary<string, object> _attributes = new Dictionary<string, object>();
        private Dictionary<string, IViewStateElement> _children = new Dictionary<string, IViewStateElement>();
        private object _value;

        public bool IsLoading { get; set; }
        public bool IsDirty { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Any unseen name gets a new empty child whatever create says, so this never returns null.
        /// The same instance comes back for that name until Clear or ClearChildren runs.
        /// </summary>
        public IViewStateElement GetChild(string name, bool create)
        {
            IViewStateElement res = null;
            if (!_children.ContainsKey(name))
            {
                res = new MocViewState();
                _children.Add(name, res);
            }
            else
            {
                res = _children[name];
            }

            return res;
        }

        public string this[string attribute]
        {
            get
            {
                return GetAttribute<string>(attribute);
            }
            set
            {
                SetAttribute(attribute, value);
            }
        }

        public void SetValue(object value)
        {
            _value = value;
        }

        public object GetValue(Type valueType)
        {
            return _value;
        }

        /// <summary>
        /// Casting a null stored value to a value type T throws NullReferenceException.
        /// </summary>
        public T GetValue<T>()
        {
            return (T)_value;
        }

        public void SetAttribute(string attribute, object value)
        {
            _attributes[attribute] = value;
        }

        /// <summary>
        /// A missing attribute gives null. valueType is not used for conversion, so the stored
        /// object comes back exactly as it was set.
        /// </summary>
        public object GetAttribute(string attribute, Type valueType)
        {
            if (!_attributes.ContainsKey(attribute))
                return null;

            return _attributes[attribute];
        }

        public T GetAttribute<T>(string attribute)
        {
            return (T)GetAttribute(attribute, typeof(T));
        }

        public void PropertyChanged(string properyName)
        {
        }

        public void AddObject(object component, bool mapUnmarkedMembers, params string[] membersName)
        {
        }

        public void AddObject(string prefix, object component, bool mapUnmarkedMembers, params string[] membersName)
        {
        }

        public void Clear()
        {
            _value = null;
            ClearAttributes();
            ClearChildren();
        }

        public void ClearChildren()
        {
            _children.Clear();
        }

        public void ClearAttributes()
        {
            _attributes.Clear();
        }

        public void Delete()
        {

        }
    }
}
