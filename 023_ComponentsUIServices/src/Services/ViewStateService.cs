/*
 * Stores UI state for named requesters in an XML element tree and restores it. Requesters register
 * under the root, with their children nested below a "viewStates" child; Initialize then binds
 * marked dependency properties and notifying properties to saver objects and loads stored values
 * into them. Each later change is written back as an attribute or as a child of "values", with
 * serialized values as base64 BinaryFormatter output. A background thread, application exit,
 * session ending and SaveForExit all call OnSave, which raises Save only while IsDirty is set and
 * coordinates with writers through IsLocked and the busy counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Components.UI.Services.Entities;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Config;
using System.Linq;

namespace Components.UI.Services.Services
{
    public class ViewStateService : IViewStateService
    {
        /// <summary>
        /// Raised by OnSave so subscribers can write out the tree; OnSave does nothing while no
        /// handler is attached.
        /// </summary>
        public event EventHandler Save;
        /// <summary>
        /// Per-requester map from lowercased storage key to the saver bound to that key.
        /// BindDependencyProperties fills it and OnAutoInitialize reads it.
        /// </summary>
        readonly Dictionary<IViewStateRequester, Dictionary<string, BasePropertySaver>> _dpss;
        /// <summary>
        /// Top-level requesters by registration name; the background thread does not save while
        /// this is empty.
        /// </summary>
        readonly Dictionary<string, IViewStateRequester> _viewStates;
        /// <summary>
        /// Count of open changes, changed through Interlocked; IsBusy follows it.
        /// </summary>
        int _busyCount;

        /// <summary>
        /// Subscribes to Application.Current, so the WPF application object must exist before this
        /// is constructed.
        /// </summary>
        public ViewStateService(XElement rootElement)
        {
            _viewStates = new Dictionary<string, IViewStateRequester>();
            _dpss = new Dictionary<IViewStateRequester, Dictionary<string, BasePropertySaver>>();

            ViewStateRoot = new ViewStateElement(this, rootElement);
            Application.Current.Exit += Current_Exit;
            Application.Current.SessionEnding += Current_SessionEnding;
            SessionHandler handler = SessionHandler.GetSessionHandler();
            handler.SaveForExit += ViewStateService_SaveForExit;

            // A background thread at lowest priority does not keep the process alive; it polls for
            // dirty state until ApplicationExited is set.
            var thread = new Thread(ThreadHandler) { Name = "ViewStateThread", IsBackground = true, Priority = ThreadPriority.Lowest };
            thread.Start();
        }

        private void ViewStateService_SaveForExit(object sender, EventArgs e)
        {
            OnSave();
        }

        /// <summary>
        /// Set on application exit, which ends the polling loop.
        /// </summary>
        public bool ApplicationExited { get; protected set; }
        /// <summary>
        /// True only while OnSave runs the Save handlers; WaitForUnlock spins on it.
        /// </summary>
        public bool IsLocked { get; protected set; }
        /// <summary>
        /// Never set to true inside this class; OnSave clears it after each save, even if a Save
        /// handler throws.
        /// </summary>
        public bool IsDirty { get; internal set; }
        public bool IsBusy { get; private set; }
        public int BusyCount
        {
            get
            {
                return _busyCount;
            }
        }

        internal ViewStateElement ViewStateRoot { get; private set; }

        /// <summary>
        /// Attaches the root's child element with this name as the requester's ViewState, creating
        /// it if absent, so a name always maps to the same element. A null requester is ignored, a
        /// name already in use throws, and children are registered only when asked.
        /// </summary>
        public virtual void RegisterRequester(string name, IViewStateRequester viewStateRequester, bool children)
        {
            if (viewStateRequester == null) return;
            if (_viewStates.ContainsKey(name)) throw new Exception("Already a view state requester has registered with the same name!");

            viewStateRequester.ViewState = ViewStateRoot.GetChild(name, true);
            _viewStates.Add(name, viewStateRequester);

            RegisterRequester(viewStateRequester, children);
        }

        /// <summary>
        /// Walks child requesters depth-first, placing each under a "viewStates" element of its
        /// parent's ViewState and then visiting its own children.
        /// </summary>
        protected virtual void RegisterRequester(IViewStateRequester viewStateRequester, bool children)
        {
            if (!children || viewStateRequester == null || viewStateRequester.ViewStateRequesterChildren == null) return;

            var viewStates = viewStateRequester.ViewState == null ? null : viewStateRequester.ViewState.GetChild("viewStates", true);
            foreach (var lViewStateRequester in viewStateRequester.ViewStateRequesterChildren)
            {
                if (lViewStateRequester == null) continue;
                // A child without an element name gets a MocViewState instead of a node in the
                // tree, and its own children are not visited.
                if (string.IsNullOrEmpty(lViewStateRequester.ViewStateElementName))
                {
                    lViewStateRequester.ViewState = new MocViewState();
                    continue;
                }
                // An existing parent link is kept; only a missing one is filled in.
                if (lViewStateRequester.ParentViewStateRequester == null) lViewStateRequester.ParentViewStateRequester = viewStateRequester;

                // The element also gets a back reference to its requester; the cast expects
                // GetChild to return a ViewStateElement.
                var viewState = viewStates.GetChild(lViewStateRequester.ViewStateElementName, true);
                ((ViewStateElement)viewState).ViewStateRequester = lViewStateRequester;
                lViewStateRequester.ViewState = viewState;

                RegisterRequester(lViewStateRequester, true);
            }
        }

        internal void WaitForUnlock()
        {
            WaitForUnlock(false);
        }

        /// <summary>
        /// Polls every 100 ms until no save is running. With startChanging set it also opens a
        /// change, which the caller must close with EndChanging.
        /// </summary>
        internal void WaitForUnlock(bool startChanging)
        {
            while (IsLocked) Thread.Sleep(100);

            if (startChanging) BeginChange();
        }

        /// <summary>
        /// Each call must be balanced by EndChanging, or IsBusy stays true and OnSave waits the
        /// full five seconds every time.
        /// </summary>
        internal void BeginChange()
        {
            Interlocked.Increment(ref _busyCount);
            IsBusy = true;
        }

        internal void EndChanging()
        {
            Interlocked.Decrement(ref _busyCount);
            // Reads the counter after decrementing and clears IsBusy at zero or below. Example:
            // with two open changes, the first EndChanging leaves 1 and IsBusy stays true.
            if (_busyCount <= 0) IsBusy = false;
        }

        /// <summary>
        /// Saves only when a Save handler exists and the state is dirty. It waits up to five
        /// seconds for open changes to finish, then goes ahead anyway, locking writers out while
        /// the handlers run.
        /// </summary>
        protected virtual void OnSave()
        {
            if (Save == null || !IsDirty) return;

            var start = DateTime.Now;
            while (IsBusy && (DateTime.Now - start).TotalSeconds < 5)
                Thread.Sleep(100);

            // IsLocked holds WaitForUnlock callers, and the extra BeginChange keeps IsBusy true
            // for the length of the save.
            IsLocked = true;
            BeginChange();
            try
            {
                Save(this, new EventArgs());
            }
            finally
            {
                // This runs in finally, so the state counts as clean and the lock is released even
                // if a Save handler throws.
                IsDirty = false;
                EndChanging();
                IsLocked = false;
            }
        }

        /// <summary>
        /// Loop of the background thread. It checks every 200 ms while nothing is registered or
        /// dirty, and pauses 10 seconds after each save, so its saves are at least 10 seconds
        /// apart.
        /// </summary>
        void ThreadHandler()
        {
            while (!ApplicationExited)
            {
                if (_viewStates.Count < 1 || !IsDirty)
                {
                    Thread.Sleep(200);
                    continue;
                }
                OnSave();

                Thread.Sleep(10000);
            }
        }

        /// <summary>
        /// Saves when the Windows session ends.
        /// </summary>
        void Current_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            OnSave();
        }

        /// <summary>
        /// Setting the exit flag first stops the background loop at its next check.
        /// </summary>
        void Current_Exit(object sender, ExitEventArgs e)
        {
            ApplicationExited = true;
            OnSave();
        }

        #region View State Auto Attribute

        /// <summary>
        /// Loads state into a requester tree. Children are initialized depth-first before the
        /// parent binds its own members and loads its values. The parent's ViewState.IsLoading
        /// stays true throughout, and the Begin and End callbacks bracket the whole step.
        /// </summary>
        public void Initialize(IViewStateRequester viewStateRequester, bool children)
        {
            if (viewStateRequester == null) return;

            if (viewStateRequester.ViewState != null) viewStateRequester.ViewState.IsLoading = true;
            viewStateRequester.ViewStateInitializeBegin();
            if (children && viewStateRequester.ViewStateRequesterChildren != null)
                foreach (var x in viewStateRequester.ViewStateRequesterChildren)
                    Initialize(x, true);

            // Binding must come before OnAutoInitialize, which loads values only into savers
            // already registered for this requester.
            OnBindingDependencyProperties(viewStateRequester);

            OnAutoInitialize(viewStateRequester);

            if (viewStateRequester.ViewState != null) viewStateRequester.ViewState.IsLoading = false;
            viewStateRequester.ViewStateInitializeEnd();
        }

        /// <summary>
        /// Binds the requester's own members with no prefix, and only those marked with
        /// ViewStateAutoAttribute.
        /// </summary>
        protected virtual void OnBindingDependencyProperties(IViewStateRequester viewStateRequester)
        {
            BindDependencyProperties(viewStateRequester, null, viewStateRequester, false);
        }

        /// <summary>
        /// Creates a saver for each eligible member of component and records it under the
        /// requester. DependencyProperty fields are used only when component is a DependencyObject,
        /// and properties only when it implements INotifyPropertyChanged. A non-empty membersName
        /// limits the members; unmarked members are taken only with mapUnmarkedMembers. A later
        /// saver with the same key replaces the earlier entry.
        /// </summary>
        public virtual void BindDependencyProperties(IViewStateRequester viewStateRequester, string prefix, object component, bool mapUnmarkedMembers, params string[] membersName)
        {
            if (viewStateRequester == null || component == null) return;

            var componentType = component.GetType();

            // GetFields with no flags also returns public static fields, which is where
            // DependencyProperty identifiers are declared.
            var fields = componentType.GetFields();
            for (var lI = 0; lI < fields.Length; lI++)
            {
                var fieldInfo = fields[lI];
                if (fieldInfo.FieldType != typeof(DependencyProperty) || component as DependencyObject == null) continue;

                // For a static field the instance argument of GetValue is ignored.
                var dp = ((DependencyProperty)fieldInfo.GetValue(viewStateRequester));
                // A member is selected by either its field name or its registered property name,
                // such as "WidthProperty" or "Width".
                if (membersName != null && membersName.Length > 0 && !membersName.Any(x => x == fieldInfo.Name || x == dp.Name)) continue;

                var attributes = fieldInfo.GetCustomAttributes(typeof(ViewStateAutoAttribute), true);
                if ((attributes == null || attributes.Count() < 1) && !mapUnmarkedMembers) continue;

                var attribute = ((ViewStateAutoAttribute)attributes.FirstOrDefault());
                if (attribute == null && !mapUnmarkedMembers) continue;

                // Without an attribute the member gets defaults: it is stored under its own name
                // and serialized only for serializable types that are neither primitive nor
                // string; other values become attributes. Example: a double goes in an attribute,
                // and a serializable class goes in a base64 element.
                if (attribute == null) attribute = new ViewStateAutoAttribute
                {
                    Name = dp.Name,
                    Serialize = !dp.PropertyType.IsPrimitive && dp.PropertyType != typeof(string) && dp.PropertyType.IsSerializable,
                };

                // Keys are lowercased and joined to the prefix with an underscore: prefix "grid"
                // and property "Width" give "grid_width".
                var vname = string.IsNullOrEmpty(attribute.Name) ? dp.Name.ToLower() : attribute.Name.ToLower();
                if (!string.IsNullOrEmpty(prefix)) vname = string.Format("{0}_{1}", prefix, vname);

                var dpss = GetAutoProperties(viewStateRequester, true);
                var vdp = new DependencyPropertySaver(this, viewStateRequester, (DependencyObject)component, dp, vname, attribute.Element, attribute.Serialize);

                if (dpss.ContainsKey(vname)) dpss[vname] = vdp;
                else dpss.Add(vname, vdp);
            }

            // Properties are bound only for components that raise PropertyChanged, because
            // PropertySaver relies on that event.
            if (component as INotifyPropertyChanged == null) return;

            var properties = componentType.GetProperties();
            for (var lI = 0; lI < properties.Length; lI++)
            {
                var propInfo = properties[lI];
                // Unlike fields, properties are matched by their own name alone.
                if (membersName != null && membersName.Length > 0 && !membersName.Any(x => x == propInfo.Name)) continue;

                var attributes = propInfo.GetCustomAttributes(typeof(ViewStateAutoAttribute), true);
                if ((attributes == null || attributes.Count() < 1) && !mapUnmarkedMembers) continue;

                var attribute = ((ViewStateAutoAttribute)attributes.FirstOrDefault());
                if (attribute == null && !mapUnmarkedMembers) continue;

                if (attribute == null) attribute = new ViewStateAutoAttribute
                {
                    Name = propInfo.Name,
                    Serialize = !propInfo.PropertyType.IsPrimitive && propInfo.PropertyType != typeof(string) && propInfo.PropertyType.IsSerializable,
                };

                var vname = string.IsNullOrEmpty(attribute.Name) ? propInfo.Name.ToLower() : attribute.Name.ToLower();
                if (!string.IsNullOrEmpty(prefix)) vname = string.Format("{0}_{1}", prefix, vname);

                var dpss = GetAutoProperties(viewStateRequester, true);
                var vp = new PropertySaver(this, viewStateRequester, (INotifyPropertyChanged)component, propInfo, vname, attribute.Element, attribute.Serialize);
                if (dpss.ContainsKey(vname)) dpss[vname] = vp;
                else dpss.Add(vname, vp);
            }
        }

        /// <summary>
        /// Returns the requester's saver map. An empty map is created and stored only when create
        /// is true; otherwise an unknown requester gets null.
        /// </summary>
        protected Dictionary<string, BasePropertySaver> GetAutoProperties(IViewStateRequester viewStateRequester, bool create)
        {
            if (_dpss.ContainsKey(viewStateRequester)) return _dpss[viewStateRequester];
            if (!create) return null;

            var result = new Dictionary<string, BasePropertySaver>();
            _dpss.Add(viewStateRequester, result);

            return result;
        }

        /// <summary>
        /// Restores stored values in two passes. First come the requester's public properties
        /// marked with ViewStateAutoAttribute, set directly by reflection; then come the savers
        /// bound earlier. A value that is missing, null or unreadable leaves the member unchanged.
        /// </summary>
        protected virtual void OnAutoInitialize(IViewStateRequester viewStateRequester)
        {
            if (viewStateRequester == null || viewStateRequester.ViewState == null) return;

            var type = viewStateRequester.GetType();
            // The lookup does not create the element, so a requester with no stored elements gets
            // null here and only attribute values are found.
            var values = viewStateRequester.ViewState.GetChild("values", false);
            foreach (var prop in type.GetProperties())
            {
                var attributes = prop.GetCustomAttributes(typeof(ViewStateAutoAttribute), true);
                if (attributes == null || attributes.Count() < 1) continue;

                var attribute = ((ViewStateAutoAttribute)attributes.First());
                var name = string.IsNullOrEmpty(attribute.Name) ? prop.Name.ToLower() : attribute.Name.ToLower();

                object value;
                if (!GetValue(viewStateRequester, values, prop.PropertyType, name, attribute.Element, attribute.Serialize, out value)) continue;

                prop.SetValue(viewStateRequester, value, null);
            }

            var dps = GetAutoProperties(viewStateRequester, false);
            if (dps == null) return;

            foreach (var lI in dps)
            {
                var name = lI.Key;
                var property = lI.Value;

                object value;
                if (!GetValue(viewStateRequester, property.ValueType, name, property.IsElement, property.Serialize, out value)) continue;

                // Locking the saver keeps the change notification raised by SetValue from writing
                // the same value straight back into the tree.
                property.IsLocked = true;
                try
                {
                    property.SetValue(value);
                }
                finally
                {
                    property.IsLocked = false;
                }
            }
        }

        /// <summary>
        /// Reads from the requester's "values" child; the requester's ViewState must not be null.
        /// </summary>
        public bool GetValue(IViewStateRequester viewStateRequester, Type propType, string name, bool isElement, bool serialize, out object value)
        {
            return GetValue(viewStateRequester, viewStateRequester.ViewState.GetChild("values", false), propType, name, isElement, serialize, out value);
        }

        /// <summary>
        /// Elements and serialized values sit under the "values" child, keyed by name; plain values
        /// are attributes of the requester's ViewState. Returns true only for a non-null value, so
        /// a stored null reads as not found, except an empty serialized string with a Nullable
        /// target.
        /// </summary>
        bool GetValue(IViewStateRequester viewStateRequester, IViewStateElement viewState, Type propType, string name, bool isElement, bool serialize, out object value)
        {
            value = null;

            if (isElement || serialize)
            {
                if (viewState == null) return false;
                var element = viewState.GetChild(name, false);
                if (element == null) return false;

                if (!serialize)
                {
                    try
                    {
                        value = element.GetValue(propType);
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    // Serialized values are stored as a base64 string of BinaryFormatter output,
                    // the reverse of SetValue.
                    var values = ((string)element.GetValue(typeof(string)));
                    if (!string.IsNullOrEmpty(values))
                    {
                        using (var ms = new MemoryStream(Convert.FromBase64String(values)))
                        {
                            try
                            {
                                value = new BinaryFormatter().Deserialize(ms);
                            }
                            catch
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // An empty string is how SetValue stores null, and for a Nullable type it
                        // reads back as a found null. For any other type the value stays null and
                        // the final check returns false.
                        if (propType.IsGenericType && propType.GetGenericTypeDefinition() == typeof(Nullable<>))
                        {
                            value = null;
                            return true;
                        }
                    }
                }
            }
            else
            {
                try
                {
                    // Attributes are read from the requester's own ViewState; the viewState
                    // argument is used only for elements.
                    value = viewStateRequester.ViewState.GetAttribute(name, propType);
                }
                catch
                {
                    return false;
                }
            }

            return value != null;
        }

        /// <summary>
        /// Writes the current value of a requester's public property, found by name; an unknown
        /// name is ignored. An unmarked property is still written with default settings, so it ends
        /// up as an attribute under its lowercased name.
        /// </summary>
        public void PropertyChanged(IViewStateRequester viewStateRequester, string properyName)
        {
            if (viewStateRequester == null) return;
            var propInfo = viewStateRequester.GetType().GetProperty(properyName);
            if (propInfo == null) return;

            var attributes = propInfo.GetCustomAttributes(typeof(ViewStateAutoAttribute), true);
            ViewStateAutoAttribute attribute = null;
            if (attributes == null || attributes.Count() < 1) attribute = new ViewStateAutoAttribute();
            else attribute = ((ViewStateAutoAttribute)attributes.First());

            var name = string.IsNullOrEmpty(attribute.Name) ? propInfo.Name.ToLower() : attribute.Name.ToLower();

            SetValue(viewStateRequester, propInfo.PropertyType, name, attribute.Element, attribute.Serialize, propInfo.GetValue(viewStateRequester, null));
        }

        public void SetValue(IViewStateRequester viewStateRequester, Type propType, string name, bool isElement, bool serialize, object value)
        {
            SetValue(viewStateRequester.ViewState, propType, name, isElement, serialize, value);
        }

        /// <summary>
        /// Mirror of GetValue. With isElement or serialize the value goes into a values/key child,
        /// created as needed; otherwise it is set as an attribute of viewState.
        /// </summary>
        public void SetValue(IViewStateElement viewState, Type propType, string name, bool isElement, bool serialize, object value)
        {
            if (isElement || serialize)
            {
                var s = viewState.GetChild("values", true).GetChild(name, true);
                if (!serialize)
                {
                    s.SetValue(value);
                    return;
                }
                // Null becomes an empty string, which GetValue turns back into null only for
                // Nullable types.
                if (value == null)
                {
                    s.Value = "";
                    return;
                }

                using (var ms = new MemoryStream())
                {
                    // A value whose type is not serializable makes BinaryFormatter throw, and the
                    // exception reaches the caller.
                    new BinaryFormatter().Serialize(ms, value);
                    ms.Position = 0;
                    var values = Convert.ToBase64String(ms.ToArray());
                    s.Value = values;
                }
            }
            else viewState.SetAttribute(name, value);
        }

        #endregion

        #region BasePropertySaver

        /// <summary>
        /// Links one member of a component to a storage key under a requester. Subclasses supply
        /// how the value is read, written and watched, and call OnValueChanged when it changes.
        /// </summary>
        public abstract class BasePropertySaver
        {
            public abstract Type ValueType { get; }

            public abstract object GetValue();
            public abstract void SetValue(object value);

            protected BasePropertySaver(ViewStateService service, IViewStateRequester viewStateRequester, string name, bool isElement, bool serialize)
            {
                Service = service;
                ViewStateRequester = viewStateRequester;
                ElementName = name;
                IsElement = isElement;
                Serialize = serialize;
            }

            public ViewStateService Service { get; private set; }
            public IViewStateRequester ViewStateRequester { get; private set; }
            public string ElementName { get; private set; }
            public bool IsElement { get; private set; }
            public bool Serialize { get; private set; }
            /// <summary>
            /// OnAutoInitialize sets this while it loads a value, so the change notification that
            /// follows is not written back.
            /// </summary>
            public bool IsLocked { get; internal set; }

            /// <summary>
            /// Writes the member's current value into the requester's state under ElementName,
            /// using this saver's element and serialize settings.
            /// </summary>
            protected virtual void OnValueChanged()
            {
                if (IsLocked) return;
                Service.SetValue(ViewStateRequester, ValueType, ElementName, IsElement, Serialize, GetValue());
            }
        }
        #endregion

        #region PropertySaver
        /// <summary>
        /// Saver for a plain property of an INotifyPropertyChanged component.
        /// </summary>
        public class PropertySaver : BasePropertySaver
        {
            /// <summary>
            /// Shared by all services: savers grouped by component, so each component's
            /// PropertyChanged event gets only one subscription.
            /// </summary>
            static readonly Dictionary<INotifyPropertyChanged, List<PropertySaver>> _instances;

            static PropertySaver()
            {
                _instances = new Dictionary<INotifyPropertyChanged, List<PropertySaver>>();
            }

            public PropertySaver(ViewStateService service, IViewStateRequester viewStateRequester, INotifyPropertyChanged component, PropertyInfo property, string name, bool isElement, bool serialize)
                : base(service, viewStateRequester, name, isElement, serialize)
            {
                Component = component;
                PropertyInfo = property;

                AddToList();
            }

            public INotifyPropertyChanged Component { get; private set; }
            public PropertyInfo PropertyInfo { get; private set; }

            public override Type ValueType { get { return PropertyInfo.PropertyType; } }

            public override object GetValue()
            {
                return PropertyInfo.GetValue(Component, null);
            }

            private void AddToList()
            {
                List<PropertySaver> list;

                if (_instances.ContainsKey(Component)) list = _instances[Component];
                else
                {
                    list = new List<PropertySaver>();
                    _instances.Add(Component, list);

                    // Only the first saver for a component subscribes; later savers just join the
                    // list that the static handler searches.
                    Component.PropertyChanged += Component_PropertyChanged;
                }
                list.Add(this);
            }

            public override void SetValue(object value)
            {
                PropertyInfo.SetValue(Component, value, null);
            }

            /// <summary>
            /// Finds the first saver in the component's list whose property name matches the
            /// changed name. A notification for an unbound property, or one with an empty name, is
            /// ignored.
            /// </summary>
            static void Component_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                var component = sender as INotifyPropertyChanged;
                if (component == null || !_instances.ContainsKey(component)) return;

                var ds = _instances[component].FirstOrDefault(x => x.PropertyInfo.Name == e.PropertyName);
                if (ds == null) return;

                ds.OnValueChanged();
            }
        }

        #endregion

        #region DependencyPropertySaver

        /// <summary>
        /// Saver for a dependency property, watched through a value-changed handler on its
        /// DependencyPropertyDescriptor.
        /// </summary>
        public class DependencyPropertySaver : BasePropertySaver
        {
            public DependencyPropertySaver(ViewStateService service, IViewStateRequester viewStateRequester, DependencyObject component, DependencyProperty dependencyProperty, string name, bool isElement, bool serialize)
                : base(service, viewStateRequester, name, isElement, serialize)
            {
                Component = component;
                DependencyProperty = dependencyProperty;

                // Each saver adds its own handler, so two savers bound to the same property on one
                // component both write on every change.
                var dpd = DependencyPropertyDescriptor.FromProperty(dependencyProperty, component.GetType());
                dpd.AddValueChanged(component, ValueChanged);
            }

            public DependencyObject Component { get; private set; }
            public DependencyProperty DependencyProperty { get; private set; }

            public override Type ValueType { get { return DependencyProperty.PropertyType; } }

            public override object GetValue()
            {
                return Component.GetValue(DependencyProperty);
            }

            void ValueChanged(object sender, EventArgs e)
            {
                OnValueChanged();
            }

            public override void SetValue(object value)
            {
                Component.SetValue(DependencyProperty, value);
            }
        }
        #endregion
    }
}
