/*
 * A dynamic object that keeps property values in a dictionary keyed by name and raises
 * PropertyChanged when they change. The constructor seeds one entry per public property of the
 * runtime type, except the four infrastructure properties. GetPropertyValue and SetPropertyValue
 * read and write the dictionary under a lock on SyncContext. Dynamic member access falls back to
 * these methods when no real member matches. NotifyPropertyChanged is called after the lock is
 * released, and the PropertyChanged event refuses to add the same handler twice.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Components.UI.Controls
{
    public abstract partial class DynamicBindableObject : DynamicObject, INotifyPropertyChanged
    {
        public object SyncContext { get; }

        public bool IgnoreNotifications { get; set; }

        public bool ForceNotifications { get; set; }

        private PropertyChangedEventHandler m_PropertyChanged;
        /// <summary>
        /// Mirrors the delegate's subscribers so that add and remove can check for duplicates; the
        /// two are kept in step.
        /// </summary>
        private List<PropertyChangedEventHandler> m_Handlers;

        protected Dispatcher Dispatcher
        {
            get
            {
                return this.m_CurrentDispatcher;
            }
        }

        /// <summary>
        /// Dispatcher of the thread that constructed the object.
        /// </summary>
        protected internal Dispatcher m_CurrentDispatcher;

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                if (!this.m_Handlers.Contains(value))
                {
                    this.m_Handlers.Add(value);
                    this.m_PropertyChanged += value;
                }
            }

            remove
            {
                if (this.m_Handlers.Contains(value))
                {
                    this.m_Handlers.Remove(value);

                    if (this.m_PropertyChanged != null)
                    {
                        this.m_PropertyChanged -= value;
                    }
                }
            }
        }

        public DynamicBindableObject()
        {
            this.SyncContext = new object();
            this.m_Handlers = new List<PropertyChangedEventHandler>();
            this.m_DictonaryValues = new Dictionary<string, object>();
            this.m_CurrentDispatcher = Dispatcher.CurrentDispatcher;

            // GetType() returns the runtime type, so properties declared in derived classes are
            // included even though this runs before the derived constructor body. A derived class
            // with an int Count and a string Name starts with Count=0 and Name=null.
            var properties = this.GetType().GetProperties();
            string[] excludedProps = { "SyncContext", "Dispatcher", "IgnoreNotifications", "ForceNotifications" };

            foreach (var prop in properties)
            {
                string name = prop.Name;

                // defer to derived class to define what it should bind
                if (excludedProps.Contains(name) == false)
                {
                    if (prop.PropertyType.IsValueType)
                    {
                        // this is a value type, apply default
                        if (this.m_DictonaryValues.ContainsKey(name) == false)
                        {
                            // Storing the zero value of value types means a later
                            // GetPropertyValue<T> for that type unboxes a real value instead of
                            // null.
                            object newValueType = Activator.CreateInstance(prop.PropertyType);
                            this.m_DictonaryValues.Add(name, newValueType);
                        }
                    }
                    else if (this.m_DictonaryValues.ContainsKey(name) == false)
                    {
                        // this is a reference type, apply null
                        this.m_DictonaryValues.Add(name, null);
                    }
                }
            }
        }

        protected internal Dictionary<String, Object> m_DictonaryValues;

        public object GetPropertyValue(string propertyName)
        {
            object returnValue = null;

            lock (SyncContext)
            {
                // An unknown name and a stored null both return null.
                returnValue = this.m_DictonaryValues.ContainsKey(propertyName) ? this.m_DictonaryValues[propertyName] : null;
            }

            return returnValue;
        }

        /// <summary>
        /// With CallerMemberName, a property getter can call GetPropertyValue&lt;int&gt;() and pass
        /// its own name. An unknown name gives default(T), and a stored value of another type makes
        /// the cast throw.
        /// </summary>
        public T GetPropertyValue<T>([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            T returnValue;

            lock (SyncContext)
            {
                returnValue = this.m_DictonaryValues.ContainsKey(propertyName) ? (T)this.m_DictonaryValues[propertyName] : default(T);
            }

            return returnValue;
        }

        [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public void SetPropertyValue(string propertyName, object value)
        {
            object oldValue = null;

            lock (SyncContext)
            {
                if (this.m_DictonaryValues.ContainsKey(propertyName) == true)
                {
                    oldValue = this.m_DictonaryValues[propertyName];
                    this.m_DictonaryValues[propertyName] = value;
                }
                else
                {
                    this.m_DictonaryValues.Add(propertyName, value);
                }
            }

            // A notification goes out when forced, when the old value was null, or when Equals
            // reports a change. A null old value covers new keys and null written over null.
            // Setting 5 over 5 is silent, while setting null over 5 notifies because
            // 5.Equals(null) is false.
            if (this.ForceNotifications || oldValue == null || (oldValue.Equals(value) == false))
                NotifyPropertyChanged(propertyName);
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            bool success = base.TryGetMember(binder, out result);

            if (success == false)
            {
                // A stored null is treated like an unknown name, so the method returns false for
                // both.
                result = this.GetPropertyValue(binder.Name);

                // Member exists
                if (result != null)
                    success = true;
            }

            return success;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // call base implementation first
            if (base.TrySetMember(binder, value) == false)
                this.SetPropertyValue(binder.Name, value);

            return true;
        }

        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // IgnoreNotifications suppresses forced notifications as well.
            if (String.IsNullOrEmpty(propertyName) || m_PropertyChanged == null || IgnoreNotifications == true)
                return;

            this.m_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
