/*
 * Keeps a tree of viewmodels in two-way step with protocol buffer builders, using
 * attribute-declared bindings that map properties, child viewmodels and lists onto builder fields.
 * Init reads each class's attributes once into a shared static cache, creates the bindings and
 * child viewmodels, and pulls data in through SetNewData. Property changes flow back out through
 * NotifyPropertyChanged and BaseProcessProperty, and reading RequiresSync pulls rebuilt child
 * messages up into the parent's builders. Builder writes happen under the owner's _ProtoDataLock,
 * mostly inside loops repeated until the owner's ChangedAndSync returns true. Bound properties can
 * also be driven by named shortcuts whose prefix children inherit from their parent.
 */
namespace Framework.UI.Video
{
    using Components.UI.Controls;
    using Components.UI.Config;
    using Components.UI.Shortcuts;
    using Google.ProtocolBuffers;
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Threading.Tasks;

    /// <summary>
    /// This provides functionality for viewmodels generally, and can serve as a class for other
    /// viewmodels to inherit from.
    /// </summary>
    public class ViewModel : DependencyObject, INotifyPropertyChanged, IRestoresDefaults
    {
        /// <summary>
        /// Value behind ViewModelClass; when a buffer type has a ViewModelClass property, Init
        /// binds it so the string is stored with the data and later read by
        /// GetTypeFromViewModelClassProperty to choose the child type.
        /// </summary>
        private string _ViewModelClass = null;
        /// <summary>
        /// Starts true so a new viewmodel counts as unsynced; the RequiresSync getter returns this
        /// after pushing child data upward, and ClearRequireSyncs resets it.
        /// </summary>
        private bool _RequiresSync = true;
        /// <summary>
        /// Either inherited from the parent in Init or assigned through ShortcutsPrefix.
        /// </summary>
        private string _ShortcutsPrefix = null;
        /// <summary>
        /// Set once ShortcutsPrefix is assigned directly; from then on the parent-change handler
        /// installed in Init stops copying the parent's prefix.
        /// </summary>
        private bool _HasOwnShortcutsPrefix = false;
        /// <summary>
        /// The owner supplies _ProtoDataLock and the ChangedAndSync loop used around builder
        /// writes; the parent supplies the inherited shortcut prefix.
        /// </summary>
        protected RootViewModel _owner;
        protected ViewModel _parent;
        /// <summary>
        /// Viewmodels whose sync flags ClearRequireSyncs clears recursively before clearing this
        /// one's.
        /// </summary>
        internal List<ViewModel> _removeRequireSync = new List<ViewModel>();
        /// <summary>
        /// Names of properties marked IgnoreExternalChanges; SetNewData does not overwrite these
        /// scalar properties from incoming data.
        /// </summary>
        private HashSet<string> _propertiesThatIgnoreExternalChanges = new HashSet<string>();
        /// <summary>
        /// Default rule per property name, filled from Fc4Default attributes in Init or by
        /// SetDefault, and read by RestoreDefault.
        /// </summary>
        private Dictionary<string, Fc4Default> _defaults = new Dictionary<string, Fc4Default>();
        /// <summary>
        /// All bindings recorded by SetFc4Binding. Most loops iterate a ToList copy of it, since
        /// enumerating a List&lt;T&gt; while it changes throws.
        /// </summary>
        private List<Fc4Binding> _bindings = new List<Fc4Binding>();
        /// <summary>
        /// Bound builders; AddData admits one per runtime type, and SetNewData swaps in a
        /// replacement of the same type at the same position.
        /// </summary>
        protected List<IBuilderLite> _buffers = new List<IBuilderLite>();
        /// <summary>
        /// Viewmodels that mirror this one: BaseProcessProperty replays each property change except
        /// ViewModelClass on them.
        /// </summary>
        protected List<ViewModel> _slaves = new List<ViewModel>();
        /// <summary>
        /// Public properties of each buffer type, recorded when the buffer is added; Init scans
        /// them for a ViewModelClass property.
        /// </summary>
        private Dictionary<Type, PropertyInfo[]> _dataPropInfos = new Dictionary<Type, PropertyInfo[]>();
        protected bool _isInitialized = false;
        /// <summary>
        /// Reflection cache per concrete viewmodel type, shared by all instances; entries are added
        /// with a check, lock, check-again pattern on _ClassInfoLock so each type is described
        /// once.
        /// </summary>
        private static ConcurrentDictionary<Type, VmClassInfo> _ClassInfo = new ConcurrentDictionary<Type, VmClassInfo>();
        private static object _ClassInfoLock = new object();
        /// <summary>
        /// Gate for pushing viewmodel changes into the builders: cleared while data flows into the
        /// viewmodel (SetNewData, SetFc4Binding, BaseProcessProperty's own writes) so those sets
        /// are not echoed back.
        /// </summary>
        protected bool _sendDpChangesToData = true;
        /// <summary>
        /// When true, BaseProcessProperty reports property changes to the shortcut macro;
        /// OnSuffixShortcutTriggered clears it so a change that came from a shortcut is not sent
        /// back out as one.
        /// </summary>
        protected bool _spoofDpChangesAsShortcuts = true;
        /// <summary>
        /// Maps each ShortcutsSuffix value to its bound property, so a triggered shortcut name can
        /// be resolved to the property to set.
        /// </summary>
        protected Dictionary<string, PropertyDescriptor> _suffixToPropertyDict = new Dictionary<string, PropertyDescriptor>();
        private object _listAddRemoveBlock = new object();

        /// <summary>
        /// This event notifies when the ShortcutsPrefix property changes.
        /// </summary>
        public event EventHandler ShortcutsPrefixChanged;

        /// <summary>
        /// This event notifies that a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This event indicates when the viewmodel has been initialized.
        /// </summary>
        public event EventHandler Initialized;

        /// <summary>
        /// This initializes static members of the <see cref="ViewModel" /> class.
        /// This makes sure attribute information is convenient.
        /// </summary>
        static ViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModel" /> class. This constructor accepts a proto buffer object
        /// and a RootViewModel to which the ViewModel belongs.
        /// Generally viewmodels constructed this way will be the root ViewModel for a file.
        /// </summary>
        /// <param name="data">The data proto buffer.</param>
        /// <param name="owner">The RootViewMOdel associated with this viewmodel.</param>
        public ViewModel(IBuilderLite data, RootViewModel owner, ViewModel parent)
        {
            _owner = owner;
            _parent = parent;

            // The builder is stored before SetNewData runs; with no bindings yet, SetNewData only
            // swaps it into the buffer list, and the real field mapping waits for Init.
            _buffers.Add(data);
            _dataPropInfos[data.GetType()] = data.GetType().GetProperties();
            SetNewData(null, data);

            // Check, lock, check again: the first test avoids the lock on the common path, the
            // second stops two threads that both missed from describing the same type twice.
            if (!_ClassInfo.ContainsKey(this.GetType()))
            {
                lock (_ClassInfoLock)
                {
                    if (!_ClassInfo.ContainsKey(this.GetType()))
                    {
                        // For a direct subclass of ViewModel, DeclaredOnly limits the scan to that
                        // subclass's own public properties, leaving out those declared here such
                        // as Owner and RequiresSync; deeper subclasses get all public properties,
                        // inherited ones included.
                        BindingFlags findNonStaticFlag = (this.GetType().BaseType == typeof(ViewModel) ? BindingFlags.DeclaredOnly | BindingFlags.Public : BindingFlags.Public);
                        _ClassInfo[this.GetType()] = new VmClassInfo()
                        {
                            Properties = this.GetType().GetProperties(findNonStaticFlag | BindingFlags.Instance).ToList(),
                            PropertyAttributes = new ConcurrentDictionary<string, IEnumerable<Attribute>>(),
                            PropertySetters = new ConcurrentDictionary<string, MethodInfo>(),
                            PropertyGetters = new ConcurrentDictionary<string, MethodInfo>(),
                        };
                        // ViewModelClass is appended explicitly so Init still reads its attributes
                        // when DeclaredOnly has filtered it out.
                        _ClassInfo[this.GetType()].Properties.Add(this.GetType().GetProperty("ViewModelClass"));
                    }
                }
            }
        }

        /// <summary>
        /// Stores each given builder in order, running SetNewData for each, then fills the class
        /// cache as the other constructors do.
        /// </summary>
        public ViewModel(IList<IBuilderLite> dataObjects, RootViewModel owner, ViewModel parent)
        {
            _owner = owner;
            _parent = parent;

            foreach (IBuilderLite data in dataObjects)
            {
                _buffers.Add(data);
                _dataPropInfos[data.GetType()] = data.GetType().GetProperties();
                SetNewData(null, data);
            }

            if (!_ClassInfo.ContainsKey(this.GetType()))
            {
                lock (_ClassInfoLock)
                {
                    if (!_ClassInfo.ContainsKey(this.GetType()))
                    {
                        BindingFlags findNonStaticFlag = (this.GetType().BaseType == typeof(ViewModel) ? BindingFlags.DeclaredOnly | BindingFlags.Public : BindingFlags.Public);
                        _ClassInfo[this.GetType()] = new VmClassInfo()
                        {
                            Properties = this.GetType().GetProperties(findNonStaticFlag | BindingFlags.Instance).ToList(),
                            PropertyAttributes = new ConcurrentDictionary<string, IEnumerable<Attribute>>(),
                            PropertySetters = new ConcurrentDictionary<string, MethodInfo>(),
                            PropertyGetters = new ConcurrentDictionary<string, MethodInfo>(),
                        };
                        _ClassInfo[this.GetType()].Properties.Add(this.GetType().GetProperty("ViewModelClass"));
                    }
                }
            }
        }

        /// <summary>
        /// Starts with no buffers; data arrives later through AddData. SetFc4Binding, SetNewData
        /// and InsertDefaultItemToList create children through Activator with (owner, this), so
        /// subclasses used as children need a constructor taking (RootViewModel, ViewModel).
        /// </summary>
        public ViewModel(RootViewModel owner, ViewModel parent)
        {
            if (!_ClassInfo.ContainsKey(this.GetType()))
            {
                lock (_ClassInfoLock)
                {
                    if (!_ClassInfo.ContainsKey(this.GetType()))
                    {
                        BindingFlags findNonStaticFlag = (this.GetType().BaseType == typeof(ViewModel) ? BindingFlags.DeclaredOnly | BindingFlags.Public : BindingFlags.Public);
                        _ClassInfo[this.GetType()] = new VmClassInfo()
                        {
                            Properties = this.GetType().GetProperties(findNonStaticFlag | BindingFlags.Instance).ToList(),
                            PropertyAttributes = new ConcurrentDictionary<string, IEnumerable<Attribute>>(),
                            PropertySetters = new ConcurrentDictionary<string, MethodInfo>(),
                            PropertyGetters = new ConcurrentDictionary<string, MethodInfo>(),
                        };
                        _ClassInfo[this.GetType()].Properties.Add(this.GetType().GetProperty("ViewModelClass"));
                    }
                }
            }

            _owner = owner;
            _parent = parent;
        }

        #region Slave Viewmodels
        /// <summary>
        /// A slave is accepted only when its type is this type or a base of it, it is not already
        /// present, and it is not this instance. Whether or not it was accepted, matching child
        /// viewmodels and list items are then slaved recursively. Lists pair by index up to the
        /// shorter length, so 3 items against 5 link only 3 pairs. Returns whether the slave itself
        /// was added.
        /// </summary>
        public bool AddSlave(ViewModel slave)
        {
            bool success = slave.GetType().IsAssignableFrom(this.GetType()) && !_slaves.Contains(slave) && this != slave;
            if (success)
            {
                this._slaves.Add(slave);
            }

            List<Fc4Binding> bindings = _bindings.ToList();
            foreach (Fc4Binding b in bindings)
            {
                if (b.Type == Fc4Binding.BindingType.ViewModel)
                {
                    // PropertyGet resolves getters through this instance's class cache, keyed by
                    // property name plus the target's runtime type, so the slave's own type gets
                    // its own entry.
                    ViewModel myVm = (ViewModel)PropertyGet(b.ViewModelProperty, this);
                    ViewModel theirVm = (ViewModel)PropertyGet(b.ViewModelProperty, slave);
                    myVm.AddSlave(theirVm);
                }

                if (typeof(IEnumerable).IsAssignableFrom(b.ViewModelProperty.PropertyType)
                    && b.ViewModelProperty.PropertyType.GetGenericArguments().Count() > 0
                    && typeof(ViewModel).IsAssignableFrom(b.ViewModelProperty.PropertyType.GetGenericArguments().First())
                    )
                {
                    IList myVmList = (PropertyGet(b.ViewModelProperty, this)) as IList;
                    IList theirVmList = (PropertyGet(b.ViewModelProperty, slave)) as IList;
                    for (int i = 0; i < myVmList.Count && i < theirVmList.Count; i++)
                    {
                        (myVmList[i] as ViewModel).AddSlave(theirVmList[i] as ViewModel);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Counterpart of AddSlave: drops the slave if present, then unlinks child viewmodels and
        /// list items pairwise by index. Child properties are picked here by their declared type,
        /// not by binding kind.
        /// </summary>
        public bool RemoveSlave(ViewModel slave)
        {
            bool success =  _slaves.Contains(slave);

            if (success)
            {
                _slaves.Remove(slave);
            }

            List<Fc4Binding> bindings = _bindings.ToList();
            foreach (Fc4Binding b in bindings)
            {
                if (typeof(ViewModel).IsAssignableFrom(b.ViewModelProperty.PropertyType))
                {
                    ViewModel myVm = (ViewModel)PropertyGet(b.ViewModelProperty, this);
                    ViewModel theirVm = (ViewModel)PropertyGet(b.ViewModelProperty, slave);
                    myVm.RemoveSlave(theirVm);
                }

                if (typeof(IEnumerable).IsAssignableFrom(b.ViewModelProperty.PropertyType)
                    && b.ViewModelProperty.PropertyType.GetGenericArguments().Count() > 0
                    && typeof(ViewModel).IsAssignableFrom(b.ViewModelProperty.PropertyType.GetGenericArguments().First())
                    )
                {
                    IList myVmList = (PropertyGet(b.ViewModelProperty, this)) as IList;
                    IList theirVmList = (PropertyGet(b.ViewModelProperty, slave)) as IList;
                    for (int i = 0; i < myVmList.Count && i < theirVmList.Count; i++)
                    {
                        (myVmList[i] as ViewModel).RemoveSlave(theirVmList[i] as ViewModel);
                    }
                }
            }

            return success;
        }
        #endregion

        #region FC4 Annotations
        public string ViewModelClass
        {
            get
            {
                return _ViewModelClass;
            }

            set
            {
                // Equal values return early with no notification; otherwise NotifyPropertyChanged
                // pushes the string into any buffer Init bound to ViewModelClass.
                if (value == _ViewModelClass)
                {
                    return;
                }

                _ViewModelClass = value;
                NotifyPropertyChanged("ViewModelClass");
            }
        }

        /// <summary>
        /// Sets a property through a setter MethodInfo cached per viewmodel class, keyed by
        /// property name followed by the target's runtime type name: name Width on an object of
        /// type A.B gives key WidthA.B. GetSetMethod(true) includes non-public setters; a property
        /// without a setter caches null and the call is skipped. The target is a parameter, so the
        /// same method writes both viewmodel properties and builder fields.
        /// </summary>
        public void PropertySet(PropertyDescriptor pd, object obj, object value)
        {
            MethodInfo m = null;            
            var p = pd.ComponentType.GetProperty(pd.Name);
            string propObjType = pd.Name + obj.GetType().ToString();
            if (!_ClassInfo[this.GetType()].PropertySetters.ContainsKey(propObjType))
            {
                lock (_ClassInfoLock)
                {
                    if (!_ClassInfo[this.GetType()].PropertySetters.ContainsKey(propObjType))
                    {
                        _ClassInfo[this.GetType()].PropertySetters[propObjType] = p.GetSetMethod(true);
                    }
                }
            }
            m = _ClassInfo[this.GetType()].PropertySetters[propObjType];

            if (m != null)
            {
                m.Invoke(obj, new object[] { value });
            }
        }

        /// <summary>
        /// Counterpart of PropertySet with its own getter cache; returns null when the property has
        /// no getter. Needs this class's entry in _ClassInfo, which every constructor creates.
        /// </summary>
        public object PropertyGet(PropertyDescriptor pd, object obj)
        {
            MethodInfo m = null;
            var p = pd.ComponentType.GetProperty(pd.Name);
            string propObjType = pd.Name + obj.GetType().ToString();
            if (!_ClassInfo[this.GetType()].PropertyGetters.ContainsKey(propObjType))
            {
                lock (_ClassInfoLock)
                {
                    if (!_ClassInfo[this.GetType()].PropertyGetters.ContainsKey(propObjType))
                    {
                        _ClassInfo[this.GetType()].PropertyGetters[propObjType] = p.GetGetMethod(true);
                    }
                }
            }
            m = _ClassInfo[this.GetType()].PropertyGetters[propObjType];

            if (m != null)
            {
                return m.Invoke(obj, new object[] { });
            }

            return null;
        }

        /// <summary>
        /// You must call this public method after the extender is constructed with
        /// whatever protocol buffer they use as a reference. This will set up the
        /// necessary bindings with the protocol buffer object, and consequently with the
        /// view model class. 
        /// </summary>
        public virtual void Init()
        {
            // A second call returns at once; children found below are initialized only when they
            // are not already.
            if (_isInitialized)
            {
                return;
            }

            // A child starts with its parent's prefix. This first registration runs before any
            // binding exists, so it registers no shortcuts but does raise ShortcutsPrefixChanged
            // for this viewmodel's own children.
            if (_parent != null)
            {
                _ShortcutsPrefix = _parent.ShortcutsPrefix;
                if (_ShortcutsPrefix != null)
                {
                    NotifyPropertyChanged("ShortcutsPrefix");
                    ProcessShortcutsPrefixChanged(_ShortcutsPrefix, null);
                }

                _parent.ShortcutsPrefixChanged += (sender, args) =>
                {
                    // The parent's prefix is copied only while this viewmodel has none of its own,
                    // and only when it differs, so repeated announcements cause no
                    // re-registration.
                    if (!_HasOwnShortcutsPrefix && this.ShortcutsPrefix != _parent.ShortcutsPrefix)
                    {
                        string oldVal = _ShortcutsPrefix;
                        _ShortcutsPrefix = _parent.ShortcutsPrefix;
                        NotifyPropertyChanged("ShortcutsPrefix");
                        ProcessShortcutsPrefixChanged(_ShortcutsPrefix, oldVal);
                    }
                };
            }

            // Each property's cached attributes decide whether it gets a binding, a default rule,
            // or protection from incoming data.
            foreach (var propertyInfo in _ClassInfo[this.GetType()].Properties)
            {
                Type associatedType = null;
                // A VmBinding without an explicit DataType binds against the first buffer's type;
                // with no buffers this stays null.
                if (_buffers.Count() > 0)
                {
                    associatedType = _buffers[0].GetType();
                }

                if (!_ClassInfo[this.GetType()].PropertyAttributes.ContainsKey(propertyInfo.Name))
                {
                    lock (_ClassInfoLock)
                    {
                        if (!_ClassInfo[this.GetType()].PropertyAttributes.ContainsKey(propertyInfo.Name))
                        {
                            _ClassInfo[this.GetType()].PropertyAttributes[propertyInfo.Name] = propertyInfo.GetCustomAttributes();
                        }
                    }
                }
                // LocalOnly suppresses only the VmBinding; Fc4Default and IgnoreExternalChanges on
                // the same property are still recorded.
                bool localOnly = _ClassInfo[this.GetType()].PropertyAttributes[propertyInfo.Name].Any((p) => p is LocalOnly);
                foreach (var attr in _ClassInfo[this.GetType()].PropertyAttributes[propertyInfo.Name])
                {
                    if (attr is VmBinding && !localOnly)
                    {
                        VmBinding binding = (VmBinding)attr;
                        // DataPropertyName and DataType fall back to the viewmodel property's own
                        // name and the first buffer's type, so a VmBinding with neither set binds
                        // to the same-named field of the first buffer.
                        SetFc4Binding(new Fc4Binding(
                            propertyInfo.Name, this.GetType(), binding.DataPropertyName ?? propertyInfo.Name,
                            binding.DataType ?? associatedType
                            ));
                    }
                    else if (attr is Fc4Default)
                    {
                        Fc4Default def = (Fc4Default)attr;
                        _defaults[propertyInfo.Name] = def;
                    }
                    else if (attr is IgnoreExternalChanges)
                    {
                        _propertiesThatIgnoreExternalChanges.Add(propertyInfo.Name);
                    }
                }
            }

            // Each buffer whose type has a property named ViewModelClass, matched
            // case-insensitively, gets a binding for it, so the chosen subclass name is written
            // into the data and read back on load.
            for (int i = 0; i < _buffers.Count(); i++)
            {
                IBuilderLite building = _buffers[i];
                if (building != null && _dataPropInfos.ContainsKey(building.GetType()))
                {
                    if (_dataPropInfos[building.GetType()].Where(p => "ViewModelClass".Equals(p.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault() != null)
                    {
                        SetFc4Binding(new Fc4Binding("ViewModelClass", this.GetType(), "ViewModelClass", building.GetType()));
                    }

                }
            }

            // Children created by SetFc4Binding are initialized here, after this viewmodel's
            // bindings exist, so their own attributes and data are wired before data is pushed
            // through them.
            foreach (Fc4Binding binding in _bindings.ToList())
            {
                if (binding.Type == Fc4Binding.BindingType.ViewModel)
                {
                    if (PropertyGet(binding.ViewModelProperty, this) != null && PropertyGet(binding.ViewModelProperty, this) is ViewModel && !(PropertyGet(binding.ViewModelProperty, this) as ViewModel)._isInitialized)
                    {
                        (PropertyGet(binding.ViewModelProperty, this) as ViewModel).Init();
                    }
                }
                
                if (binding.Type == Fc4Binding.BindingType.ListOfViewModel)
                {
                    IEnumerable vmList = PropertyGet(binding.ViewModelProperty, this) as IEnumerable;
                    if (vmList != null)
                    {
                        foreach (var o in vmList)
                        {
                            if (o is ViewModel && !(o as ViewModel)._isInitialized)
                            {
                                (o as ViewModel).Init();
                            }
                        }
                    }
                }
                
                // Detaching before attaching means a repeated setup does not add a second
                // OnCollectionChanged subscription.
                if (binding.IsObservableCollection)
                {
                    var notifyChanged = PropertyGet(binding.ViewModelProperty, this) as INotifyCollectionChanged;
                    if (notifyChanged != null)
                    {
                        notifyChanged.CollectionChanged -= this.OnCollectionChanged;
                        notifyChanged.CollectionChanged += this.OnCollectionChanged;
                    }
                }
            }

            // Every buffer is run through SetNewData with no old data, which copies each bound
            // field into the viewmodel; sendChanges is false, so those sets are not pushed back to
            // the builders.
            lock (_owner._ProtoDataLock)
            {
                foreach (var building in _buffers.ToList())
                {
                    SetNewData(null, building);
                }
            }

            // Shortcuts are registered now that bindings exist.
            if (_ShortcutsPrefix != null)
            {
                ProcessShortcutsPrefixChanged(_ShortcutsPrefix, null);
            }

            // bindings are populated
            // processdata
            _isInitialized = true;

            // Initialized is raised last, after the flag is set and all bindings and children are
            // in place.
            if (Initialized != null)
            {
                Initialized(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds a data object to this view model.
        /// </summary>
        /// <param name="data">The data object.</param>
        /// <returns>True if succesfully added, false otherwise.</returns>
        public bool AddData(IBuilderLite data)
        {
            // One builder per runtime type: a second builder of a type already present returns
            // false and replaces nothing; SetNewData is the path for replacement.
            foreach (IBuilderLite building in _buffers)
            {
                if (building.GetType() == data.GetType())
                {
                    return false;
                }
            }
            
            // Added under the owner's data lock, which guards builder state throughout this class.
            lock (_owner._ProtoDataLock)
            {
                _buffers.Add(data);
            }
            _dataPropInfos[data.GetType()] = data.GetType().GetProperties();
                
            // Before Init no bindings exist, so mapping this data waits for Init, which runs
            // SetNewData on every buffer.
            if (_isInitialized)
            {
                SetNewData(null, data);
            }
            return true;
        }

        public RootViewModel Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>A list of the protocol buffer objects this viewmodel is bound to.</returns>
        public List<IBuilderLite> GetData()
        {
            // Returns a copy, so callers can iterate it while buffers are added or swapped.
            return _buffers.ToList();
        }

        /// <summary>
        /// Determines if this viewmodel is in sync with its protocol buffer equivalent or if its equivalent has
        /// changed since the last time this viewmodel was synced.
        /// </summary>
        public bool RequiresSync
        {
            get
            {
                // Reading this property has side effects: it rebuilds the messages of every bound
                // child or list item that reports RequiresSync, writes them into this viewmodel's
                // builder fields, and marks this viewmodel as needing sync. Each child check calls
                // the child's own getter, so the push runs bottom-up through the whole tree before
                // the flag is returned.
                List<IBuilderLite> bufferSnapshot = _buffers.ToList();
                for (int b = 0; b < _bindings.Count; b++)
                {
                    Fc4Binding binding = _bindings[b];
                    if (binding.Type == Fc4Binding.BindingType.ViewModel)
                    {
                        // Finds the buffer that holds this binding's field; a binding whose data
                        // type has no buffer is skipped.
                        IBuilderLite myData = bufferSnapshot.FirstOrDefault((d) => d.GetType() == binding.DataType);
                        if (myData != null)
                        {
                            ViewModel myVm = (ViewModel)PropertyGet(binding.ViewModelProperty, this);
                            if (myVm != null && myVm.RequiresSync)
                            {
                                foreach (IBuilderLite data in myVm.GetData())
                                {
                                    IMessageLite message;
                                    lock (_owner._ProtoDataLock)
                                    {
                                        message = data.WeakBuild();
                                    }
                                    // A child can hold builders of several types; only a built
                                    // message that fits the field's type is written.
                                    if (binding.DataProperty.PropertyType.IsAssignableFrom(message.GetType()))
                                    {
                                        this.PropertySet(
                                            binding.DataProperty,
                                            myData,
                                            message);

                                        RequiresSync = true;
                                    }
                                }
                            }
                        }
                    }

                    if (binding.Type == Fc4Binding.BindingType.ListOfViewModel)
                    {
                        // Items pair by index up to the shorter list: 4 viewmodels against 3 data
                        // items push only items 0 to 2.
                        lock (_owner._ProtoDataLock)
                        {
                            IList myVms = PropertyGet(binding.ViewModelProperty, this) as IList;
                            IList myData = (IList)PropertyGet(
                                binding.DataProperty,
                                bufferSnapshot.FirstOrDefault((d) => d.GetType() == binding.DataType));
                            for (int i = 0; i < myVms.Count && i < myData.Count; i++)
                            {
                                ViewModel oneVm = (ViewModel)myVms[i];
                                if (oneVm.RequiresSync)
                                {
                                    foreach (IBuilderLite data in oneVm.GetData())
                                    {
                                        IMessageLite message = data.WeakBuild();
                                        // The built message replaces element i only when it fits
                                        // the data list's element type.
                                        if (myData.GetType().GetGenericArguments()[0].IsAssignableFrom(message.GetType()))
                                        {
                                            myData[i] = message;

                                            RequiresSync = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return _RequiresSync;
            }

            set
            {
                _RequiresSync = value;
            }
        }

        /// <summary>
        /// Clears flags depth-first through _removeRequireSync, then this viewmodel's own.
        /// </summary>
        internal void ClearRequireSyncs()
        {
            foreach (ViewModel vm in _removeRequireSync)
            {
                vm.ClearRequireSyncs();
            }

            RequiresSync = false;
            // Reading the property runs its getter, which pushes still-flagged children's data
            // upward and may set the flag back to true.
            bool var = RequiresSync;
        }

        /// <summary>
        /// Picks the viewmodel type to create for a message: the type named by its ViewModelClass
        /// string when Type.GetType resolves it, otherwise defaultType. A null message, no such
        /// property, an empty string or an unknown name all give defaultType. Type.GetType needs an
        /// assembly-qualified name for types outside the calling assembly and the core library,
        /// which is the form InsertDefaultItemToList stores.
        /// </summary>
        private Type GetTypeFromViewModelClassProperty(IMessageLite msg, Type defaultType)
        {
            if (msg == null)
            {
                return defaultType;
            }
            Type returnval = defaultType;
            PropertyInfo pi = msg.GetType().GetProperty("ViewModelClass");
            if (pi != null)
            {
                // The getter is bound to the message as a typed Func delegate, whose Method is
                // then invoked on the message to read the string.
                var func = System.Delegate.CreateDelegate(typeof(Func<>).MakeGenericType(pi.PropertyType), msg, pi.GetGetMethod());
                var str = func.Method.Invoke(msg, new object[] { }) as string;
                if (!string.IsNullOrEmpty(str))
                {
                    Type type = Type.GetType(str);
                    if (type != null)
                    {
                        returnval = type;
                    }
                }
            }

            return returnval;
        }

        /// <summary>
        /// Applies one binding to the buffers already present, then records it. A child viewmodel
        /// property gets a child if missing plus a builder of the bound message; a list of
        /// viewmodels gets a list if missing and one child per message; a plain list gets the data
        /// items copied in. The binding is appended only at the end, so lookups in _bindings do not
        /// find it while the properties are set here.
        /// </summary>
        private void SetFc4Binding(Fc4Binding binding)
        {
            List<IBuilderLite> bState = _buffers.ToList();

            if (binding.Type == Fc4Binding.BindingType.ViewModel)
            {
                foreach (IBuilderLite building in bState)
                {
                    if (building.GetType() == binding.DataType)
                    {
                        if (this.PropertyGet(binding.ViewModelProperty, this) == null)
                        {
                            // The child type comes from the message's ViewModelClass string when
                            // it names a loadable type, else from the property's declared type.
                            Type t = GetTypeFromViewModelClassProperty(this.PropertyGet(binding.DataProperty, building) as IMessageLite, binding.ViewModelProperty.PropertyType);
                            // Sending to data is off around the set, so creating the child is not
                            // written back to the builders.
                            _sendDpChangesToData = false;
                            this.PropertySet(
                                binding.ViewModelProperty, 
                                this, 
                                Activator.CreateInstance(t, new object[] { _owner, this }));
                            _sendDpChangesToData = true;
                        }

                        if (this.PropertyGet(binding.ViewModelProperty, this) != null &&
                            this.PropertyGet(binding.ViewModelProperty, this) is ViewModel)
                        {
                            (PropertyGet(binding.ViewModelProperty, this) as ViewModel).AddData((this.PropertyGet(binding.DataProperty, building) as IMessageLite).WeakToBuilder());
                        }
                    }
                }
            }
            else if (binding.Type == Fc4Binding.BindingType.ListOfViewModel)
            {
                foreach (IBuilderLite building in bState)
                {
                    if (building.GetType() == binding.DataType)
                    {
                        IEnumerable dataList = (IEnumerable)this.PropertyGet(binding.DataProperty, building);
                        List<IBuilderLite> protoBuilds = new List<IBuilderLite>();
                        foreach (IMessageLite message in dataList)
                        {
                            protoBuilds.Add(message.WeakToBuilder());
                        }

                        if (this.PropertyGet(binding.ViewModelProperty, this) == null)
                        {
                            // The new list is built from the property's generic type definition
                            // with the same element type, so a property declared as List<X> gets a
                            // new List<X>; the property type must be a constructed generic type.
                            Type listT = binding.ViewModelProperty.PropertyType.GetGenericTypeDefinition().MakeGenericType(
                                new Type[] { binding.ViewModelProperty.PropertyType.GetGenericArguments().First() });
                            _sendDpChangesToData = false;
                            this.PropertySet(
                                binding.ViewModelProperty, 
                                this, 
                                Activator.CreateInstance(listT));
                            _sendDpChangesToData = true;
                        }

                        IList oneToManyVms = this.PropertyGet(binding.ViewModelProperty, this) as IList;
                        // Positions past the current list length get a new child; existing
                        // children are reused and just receive the builder, which AddData ignores
                        // when they already hold one of that type.
                        for (int i = 0; i < protoBuilds.Count; i++)
                        {
                            if (oneToManyVms.Count <= i)
                            {
                                Type t;
                                // The message is built under the owner's lock before its
                                // ViewModelClass string is read.
                                lock (_owner._ProtoDataLock)
                                {
                                    t = GetTypeFromViewModelClassProperty(protoBuilds[i].WeakBuild(), binding.ViewModelProperty.PropertyType.GetGenericArguments().First());
                                }

                                oneToManyVms.Add((ViewModel)Activator.CreateInstance(
                                                    t, 
                                                    new object[] { _owner, this }));
                            }
                            (oneToManyVms[i] as ViewModel).AddData(protoBuilds[i]);
                        }
                    }
                }
            }
            else if (binding.Type == Fc4Binding.BindingType.ListOfOther)
            {
                foreach (IBuilderLite building in bState)
                {
                    if (building.GetType() == binding.DataType)
                    {
                        IList dataList = this.PropertyGet(binding.DataProperty, building) as IList;

                        if (this.PropertyGet(binding.ViewModelProperty, this) == null)
                        {
                            Type listT = binding.ViewModelProperty.PropertyType.GetGenericTypeDefinition().MakeGenericType(
                                new Type[] { binding.ViewModelProperty.PropertyType.GetGenericArguments().First() });
                            _sendDpChangesToData = false;
                            this.PropertySet(
                                binding.ViewModelProperty, 
                                this, 
                                Activator.CreateInstance(listT));
                            _sendDpChangesToData = true;
                        }

                        IList otherList = this.PropertyGet(binding.ViewModelProperty, this) as IList;
                        // ToList snapshots the data items, which are then appended to whatever the
                        // viewmodel list already holds.
                        foreach (var o in dataList.Cast<object>().ToList())
                        {
                            otherList.Add(o);
                        }
                    }
                }
            }

            _bindings.Add(binding);
        }

        /// <summary>
        /// Finds the viewmodel list bound under the name, matched case-insensitively, and removes
        /// items from the end one RemoveFromList call at a time until it is empty; an unknown name
        /// does nothing.
        /// </summary>
        public void Clear(string listProperty)
        {
            IList foundlist = null;
            foreach (Fc4Binding binding in _bindings.ToList())
            {
                if (string.Equals(binding.ViewModelProperty.Name, listProperty, StringComparison.OrdinalIgnoreCase))
                {
                    foundlist = (PropertyGet(binding.ViewModelProperty, this)) as IList;
                }
            }

            while (foundlist != null && foundlist.Count > 0)
            {
                this.RemoveFromList(foundlist.Count - 1, listProperty);
            }
        }

        public bool RemoveFromList(int index, string listProperty)
        {
            // Removes element index from every binding on the named property, in both the
            // viewmodel list and the bound data list. Returns true when at least one data element
            // was removed. First throws when no buffer has a binding's data type.
            Dictionary<ViewModel, IList> toManyRemove = new Dictionary<ViewModel, IList>();
            bool returnval = false;

            foreach (Fc4Binding binding in _bindings.ToList())
            {
                if (string.Equals(binding.ViewModelProperty.Name, listProperty, StringComparison.OrdinalIgnoreCase))
                {
                    IBuilderLite myData = _buffers.First((b) => b.GetType() == binding.DataType);

                    IList myVmList = (PropertyGet(binding.ViewModelProperty, this)) as IList;
                    IList myDataList = (IList)PropertyGet(binding.DataProperty, myData);

                    // Child viewmodels are removed only after all bindings are processed, so
                    // bindings sharing this list all see the same index; the dictionary keeps a
                    // single removal per child.
                    if (binding.Type == Fc4Binding.BindingType.ListOfViewModel)
                    {
                        if (myVmList.Count > index && !toManyRemove.ContainsKey(myVmList[index] as ViewModel))
                        {
                            toManyRemove.Add(myVmList[index] as ViewModel, myVmList);
                        }
                    }
                    else
                    {
                        if (myVmList.Count > index)
                        {
                            myVmList.RemoveAt(index);
                        }
                    }

                    // The data element is removed inside a loop repeated until the owner's
                    // ChangedAndSync returns true, and only when the list accepts changes and the
                    // index exists.
                    lock (_owner._ProtoDataLock)
                    {
                        do
                        {
                            if (!myDataList.IsReadOnly && myDataList.Count > index)
                            {
                                myDataList.RemoveAt(index);
                                RequiresSync = true;
                                returnval = true;
                            }
                        } while (!_owner.ChangedAndSync());
                    }
                }
            }

            // Remove drops each child by equality, so its current position no longer matters.
            foreach (KeyValuePair<ViewModel, IList> kv in toManyRemove)
            {
                kv.Value.Remove(kv.Key);
            }

            return returnval;
        }

        public object AddDefaultItemToList(string listProperty, Type modelType = null)
        {
            // Index -1 means append, since InsertDefaultItemToList moves an out-of-range index to
            // the end.
            return InsertDefaultItemToList(-1, listProperty, modelType);
        }

        public bool GrowToAtLeast(string listProperty, int newCount)
        {
            // Appends default items until the named list, of viewmodels or plain values, holds
            // newCount: with 2 items and newCount 5, three are added and true is returned. A count
            // already at or above newCount adds nothing and returns false.
            bool actionTaken = false;
            foreach (var binding in _bindings.ToList())
            {
                if (string.Equals(binding.ViewModelProperty.Name, listProperty, StringComparison.OrdinalIgnoreCase))
                {
                    if (binding.Type == Fc4Binding.BindingType.ListOfViewModel || binding.Type == Fc4Binding.BindingType.ListOfOther)
                    {
                        IList myVmList = (PropertyGet(binding.ViewModelProperty, this)) as IList;
                        while (myVmList.Count < newCount)
                        {
                            this.AddDefaultItemToList(listProperty);
                            actionTaken = true;
                        }
                    }
                }
            }

            return actionTaken;
        }

        /// <summary>
        /// Adds a default instance of the type of item that "listProperty" contains to the end of the list.
        /// </summary>
        /// <param name="listProperty">The list property.</param>
        /// <param name="modelType">The model type if your list is a ListOf ViewModel. It is the type of viewmodel that the default item is.</param>
        /// <returns></returns>
        public object InsertDefaultItemToList(int index, string listProperty, Type modelType = null)
        {
            // Returns the last item created or reused for the named list; null when no binding
            // matches the name.
            object returnval = null;

            // New children are collected here and initialized after all bindings are processed,
            // outside the data lock.
            List<ViewModel> newOneToManies = new List<ViewModel>();
            Dictionary<ViewModel, string> folderVmDict = new Dictionary<ViewModel, string>();
            List<Fc4Binding> bindings = _bindings.ToList();
            foreach (Fc4Binding binding in bindings)
            {
                if (string.Equals(binding.ViewModelProperty.Name, listProperty, StringComparison.OrdinalIgnoreCase))
                {
                    if (binding.Type == Fc4Binding.BindingType.ListOfViewModel)
                    {
                        _owner.Sync();
                        lock (_owner._ProtoDataLock)
                        {
                            IBuilderLite dataBuilder = _buffers.First((b) => b.GetType() == binding.DataType);
                            IList dataList = (IList)PropertyGet(binding.DataProperty, dataBuilder);
                            IList oneToManyVms = (PropertyGet(binding.ViewModelProperty, this)) as IList;

                            // An index below zero or past the end becomes the end: with 3 data
                            // items, index 7 or -1 both insert at 3.
                            if (index < 0 || index > dataList.Count)
                            {
                                index = dataList.Count;
                            }

                            do
                            {
                                dataList = (IList)PropertyGet(binding.DataProperty, dataBuilder);
                                Type itemType = binding.DataProperty.PropertyType.GetGenericArguments().First();
                                // The inserted element is the default instance of the list's
                                // message type, obtained through that type's static parameterless
                                // CreateBuilder; the list is fetched again on each pass.
                                IBuilderLite builder = (IBuilderLite)itemType.GetMethod("CreateBuilder", Type.EmptyTypes).Invoke(null, null);

                                dataList.Insert(index, builder.WeakDefaultInstanceForType);
                                RequiresSync = true;
                            } while (!_owner.ChangedAndSync());

                            oneToManyVms = (PropertyGet(binding.ViewModelProperty, this)) as IList;
                            // When the viewmodel list is already as long as the data list, no
                            // child is created and the child at index is given the data instead.
                            if (oneToManyVms.Count < dataList.Count)
                            {
                                while (oneToManyVms.Count < dataList.Count)
                                {
                                    Type listType = binding.ViewModelProperty.PropertyType;
                                    string viewModelClassString = null;

                                    // Without a modelType the child uses the list's element type;
                                    // an explicit modelType is also recorded by its
                                    // assembly-qualified name so the child's ViewModelClass can be
                                    // set after Init.
                                    if (modelType == null)
                                    {
                                        modelType = listType.GetGenericArguments().First();
                                    }
                                    else
                                    {
                                        viewModelClassString = modelType.AssemblyQualifiedName;
                                    }


                                    _sendDpChangesToData = false;
                                    ViewModel inst = ((ViewModel)Activator.CreateInstance(modelType, new object[] { _owner, this }));

                                    // The child goes at index when that position exists in the
                                    // viewmodel list, otherwise at the end: with 2 children and
                                    // index 5 it goes at 2.
                                    int modVmIndex = (index < oneToManyVms.Count) ? index : oneToManyVms.Count;
                                    // Insert is called through reflection on the declared list
                                    // type.
                                    listType.GetMethod("Insert").Invoke(PropertyGet(binding.ViewModelProperty, this), new object[] { modVmIndex, inst });

                                    _sendDpChangesToData = true;

                                    // ViewModelClass:
                                    if (!string.IsNullOrEmpty(viewModelClassString))
                                    {
                                        folderVmDict[oneToManyVms[modVmIndex] as ViewModel] = viewModelClassString;
                                    }

                                    // The child receives a builder of the data element at the same
                                    // position and is flagged for sync, so the parent's
                                    // RequiresSync getter pushes it back up.
                                    newOneToManies.Add(oneToManyVms[modVmIndex] as ViewModel);
                                    (oneToManyVms[modVmIndex] as ViewModel).AddData(((IMessageLite)dataList[modVmIndex]).WeakToBuilder());
                                    
                                    (oneToManyVms[modVmIndex] as ViewModel).RequiresSync = true;
                                    returnval = oneToManyVms[modVmIndex];
                                }
                            }
                            else
                            {
                                (oneToManyVms[index] as ViewModel).AddData(((IMessageLite)dataList[index]).WeakToBuilder());
                                
                                (oneToManyVms[index] as ViewModel).RequiresSync = true;
                                returnval = oneToManyVms[index];
                            }
                        }
                    }
                    else
                    {
                        object defaultitem;
                        IList ofOneToManyVms;
                        lock (_owner._ProtoDataLock)
                        {
                            IBuilderLite dataBuilder = _buffers.First((b) => b.GetType() == binding.DataType);
                            IList dataList = (IList)PropertyGet(binding.DataProperty, dataBuilder);
                            ofOneToManyVms = (PropertyGet(binding.ViewModelProperty, this)) as IList;

                            if (index < 0)
                            {
                                index = dataList.Count;
                            }

                            Type itemType = binding.ViewModelProperty.PropertyType.GetGenericArguments().First();
                            // Plain lists take string.Empty for strings, since string has no
                            // parameterless constructor, and Activator's default instance for
                            // other types; the same object is appended at the end of both the data
                            // list and the viewmodel list.
                            defaultitem = (itemType == typeof(string)) ? string.Empty : Activator.CreateInstance(itemType);
                            do
                            {
                                dataList.Add(defaultitem);
                                RequiresSync = true;
                            } while (!_owner.ChangedAndSync());
                        }

                        ofOneToManyVms.Add(defaultitem);
                        returnval = defaultitem;
                    }
                }
            }

            // Each new child is initialized before RestoreDefaults(true) so its bindings exist;
            // ViewModelClass is set last so its binding writes the chosen type name into the
            // child's data.
            foreach (ViewModel vm in newOneToManies)
            {
                vm.Init();
                vm.RestoreDefaults(true);
                if (folderVmDict.ContainsKey(vm))
                {
                    vm.ViewModelClass = folderVmDict[vm];
                }
            }

            return returnval;
        }

        /// <summary>
        /// This serves two purposes. First we add all of the bindings that we haven't already seen, as long as
        /// the data types match up. This will take the iterator around all of the classes, to all of the attributes.
        /// After we init, we need to process data in the repeated fields.
        /// </summary>
        /// <param name="protoData">The new protocol buffer data for the viewmodel to adapt itself to.</param>
        public virtual bool SetNewData(IBuilderLite oldData, IBuilderLite newData, bool sendChanges = false)
        {
            // Nothing to do when both are null; when both are given and build to equal messages,
            // returns false and changes nothing. Otherwise the new builder replaces the buffer of
            // its type and every binding on that type is refreshed. The result says whether any
            // bound value changed.
            if (oldData == null && newData == null)
            {
                return false;
            }

            if (oldData != null && newData != null)
            {
                if (oldData.WeakBuild().Equals(newData.WeakBuild()))
                {
                    return false;
                }
            }

            // sendChanges both flags this viewmodel for sync and, through _sendDpChangesToData,
            // lets property sets made during the update flow back to the builders.
            if (sendChanges)
            {
                RequiresSync = true;
            }

           
            bool dataHasChanged;
            List<Fc4Binding> bindings;
            // C# locks are re-entrant on the same thread, so the nested locks on this object below
            // do not block.
            lock (_owner._ProtoDataLock)
            {
                _sendDpChangesToData = sendChanges;
                dataHasChanged = false;
                for (int i = 0; i < _buffers.Count; i++) // replace out-of-date buffers
                {
                    if (_buffers[i].GetType() == newData.GetType())
                    {
                        _buffers[i] = newData;
                    }
                }

                bindings = _bindings.ToList();
                foreach (var binding in bindings)
                {
                    if (binding.DataType == newData.GetType())
                    {
                        var vmProperty = binding.ViewModelProperty;
                        var dataProperty = binding.DataProperty;
                        // Child viewmodel: recurse with builders of the old and new sub-messages;
                        // the result is ORed in so any nested change is reported.
                        if (typeof(ViewModel).IsAssignableFrom(vmProperty.PropertyType))
                        {
                            lock (_owner._ProtoDataLock)
                            {
                                if (this.PropertyGet(vmProperty, this) is ViewModel)
                                {
                                    dataHasChanged = (this.PropertyGet(vmProperty, this) as ViewModel).SetNewData(
                                        oldData == null ? null : (this.PropertyGet(dataProperty, oldData) as IMessageLite).WeakToBuilder(),
                                        (this.PropertyGet(dataProperty, newData) as IMessageLite).WeakToBuilder(),
                                        sendChanges) || dataHasChanged;
                                }
                            }
                        }
                        else if (typeof(IList).IsAssignableFrom(vmProperty.PropertyType))
                        {
                            IList viewmodels, oldDatas, newDatas;
                            lock (_owner._ProtoDataLock)
                            {
                                viewmodels = this.PropertyGet(vmProperty, this) as IList;
                                oldDatas = oldData == null ? null : this.PropertyGet(dataProperty, oldData) as IList;
                                newDatas = this.PropertyGet(dataProperty, newData) as IList;
                            }

                            if (viewmodels != null && newDatas != null)
                            {
                                // Grow: each missing child is created with the type named by its
                                // data's ViewModelClass, given a builder of that element and
                                // initialized at once; for plain lists the raw element is
                                // appended.
                                while (viewmodels.Count < newDatas.Count)
                                {
                                    if (typeof(ViewModel).IsAssignableFrom(vmProperty.PropertyType.GetGenericArguments()[0]))
                                    {
                                        var ind = viewmodels.Count;
                                        Type t = GetTypeFromViewModelClassProperty(newDatas[ind] as IMessageLite, binding.ViewModelProperty.PropertyType.GetGenericArguments().First());
                                        viewmodels.Add((ViewModel)Activator.CreateInstance(
                                            t,
                                            new object[] { _owner, this }
                                            ));

                                        (viewmodels[viewmodels.Count - 1] as ViewModel).AddData(((IMessageLite)newDatas[viewmodels.Count - 1]).WeakToBuilder());
                                        (viewmodels[viewmodels.Count - 1] as ViewModel).Init();
                                    }
                                    else
                                    {
                                        viewmodels.Add(newDatas[viewmodels.Count]);
                                    }
                                }

                                while (viewmodels.Count > newDatas.Count)
                                {
                                    // Shrink: before removing a viewmodel, other bindings sharing
                                    // this viewmodel property are checked. If any of their data
                                    // lists holds at least as many items as the viewmodel list,
                                    // this data list is padded with a default element instead.
                                    // With 4 viewmodels, 3 new items and another bound list of 4,
                                    // a default fourth item is added here; if that list has 3, the
                                    // last viewmodel is removed.
                                    int maxDataCount = 0;
                                    foreach (var innerBinding in bindings)
                                    {
                                        if (!object.ReferenceEquals(binding, innerBinding)
                                            && object.ReferenceEquals(binding.ViewModelProperty, innerBinding.ViewModelProperty))
                                        {
                                            lock (_owner._ProtoDataLock)
                                            {
                                                for (int i = 0; i < _buffers.Count; i++)
                                                {
                                                    if (_buffers[i].GetType() == innerBinding.DataType)
                                                    {
                                                        IList dataList = this.PropertyGet(innerBinding.DataProperty, _buffers[i]) as IList;
                                                        maxDataCount = Math.Max(maxDataCount, dataList.Count);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (maxDataCount >= viewmodels.Count) // add an element to the newDatas, and sync.
                                    {
                                        do
                                        {
                                            Type t = binding.DataProperty.PropertyType.GetGenericArguments().First();
                                            IBuilderLite builder = (IBuilderLite)t.GetMethod("CreateBuilder", Type.EmptyTypes).Invoke(null, null);
                                            newDatas.Add(builder.WeakDefaultInstanceForType);
                                            RequiresSync = true;
                                        } while (!_owner.ChangedAndSync());
                                    }
                                    else
                                    {
                                        viewmodels.RemoveAt(viewmodels.Count - 1);
                                    }
                                }
                                
                                // With lengths now equal, each child is refreshed from its old and
                                // new element, the old counting as missing beyond the old list's
                                // length; plain elements are replaced only when they differ.
                                for (int i = 0; i < viewmodels.Count; i++)
                                {
                                    if (typeof(ViewModel).IsAssignableFrom(vmProperty.PropertyType.GetGenericArguments()[0]))
                                    {
                                        ViewModel viewmodel = viewmodels[i] as ViewModel;
                                        bool wasNull = oldDatas == null || !(oldDatas.Count > i);
                                        dataHasChanged = viewmodel.SetNewData(
                                            wasNull ? null : (oldDatas[i] as IMessageLite).WeakToBuilder(),
                                            (newDatas[i] as IMessageLite).WeakToBuilder(),
                                            sendChanges
                                            ) || dataHasChanged;
                                    }
                                    else if (oldDatas == null || !(oldDatas.Count > i) || !object.Equals(oldDatas[i], newDatas[i]))
                                    {
                                        dataHasChanged = true;
                                        viewmodels[i] = newDatas[i];
                                    }
                                }
                            }                            
                        }
                        else if (oldData == null || !object.Equals(PropertyGet(dataProperty, oldData), PropertyGet(dataProperty, newData)))
                        {
                            // Scalar fields are copied when there was no old data or the value
                            // changed, except for properties marked IgnoreExternalChanges.
                            if (!_propertiesThatIgnoreExternalChanges.Contains(vmProperty.Name))
                            {
                                dataHasChanged = true;
                                PropertySet(binding.ViewModelProperty, this, PropertyGet(binding.DataProperty, newData));
                            }
                        }
                    }
                }
            
                // Sending to data is re-enabled whatever sendChanges was, so later edits to the
                // viewmodel reach the builders.
                _sendDpChangesToData = true;
            }
            
            return dataHasChanged;
        }

        #endregion

        public ICommand RestoreDefaultsCommand
        {
            get
            {
                // Each read returns a new DelegateCommand bound to RDefaults.
                return new DelegateCommand(RDefaults);
            }
        }

        public void RDefaults()
        {
            // Restores as for an existing viewmodel, so ManualReset values and proto defaults are
            // applied.
            RestoreDefaults(false);
        }

        public virtual void RestoreDefaults(bool isNewViewModel = false)
        {
            // Restores each bound property that is not a DependencyPropertyDescriptor, inside a
            // ChangeBlock on the owner. If no property reports a restore it returns at once;
            // otherwise the pass repeats until the owner's Owner returns true from ChangedAndSync
            // for this block. proceed is kept across passes.
            bool proceed = false;
            using (RootViewModel.ChangeBlock block = new RootViewModel.ChangeBlock(_owner))
            {
                do
                {
                    foreach (var normalProp in _bindings.Where((binding) => binding.ViewModelProperty != null && !(binding.ViewModelProperty is DependencyPropertyDescriptor)).Select((binding) => binding.ViewModelProperty).ToList())
                    {
                        proceed = RestoreDefault(normalProp, isNewViewModel) || proceed;
                    }

                    if (!proceed)
                    {
                        return;
                    }
                } while (!_owner.Owner.ChangedAndSync(block));
            }
        }

        public bool SetDefault(string propertyName, object newDefault)
        {

            // The name is matched case-insensitively but stored under the property's real name,
            // which is the key RestoreDefault reads; an unknown name returns false. Only later
            // restores use the new value.
            var metaProp = _ClassInfo[this.GetType()].Properties.Where(p => p.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            if (metaProp != null)
            {
                _defaults[metaProp.Name] = new Fc4Default(Fc4Default.DefaultType.UseCustomDefault, newDefault);
                return true;
            }

            return false;
        }

        public bool RestoreDefault(string propertyName, bool isNewViewModel = false)
        {
            // Matches the name exactly, case-sensitively, among bound properties that are not
            // DependencyPropertyDescriptors; false when none matches.
            var normalProp = _bindings.Where((binding) => binding.ViewModelProperty != null && !(binding.ViewModelProperty is DependencyPropertyDescriptor)).Select((binding) => binding.ViewModelProperty).Where((p) => string.Equals(p.Name, propertyName)).FirstOrDefault();
            return normalProp != null && RestoreDefault(normalProp);
        }

        public bool RestoreDefault(PropertyDescriptor normalProp, bool isNewViewModel = false)
        {
            // A property without a recorded rule uses the builder's default. Checks run in order:
            // child viewmodel, list of viewmodels, other list, then the rule. Returns false only
            // for a proto default on a new viewmodel; every other path returns true.
            var defaultType = Fc4Default.DefaultType.UseProtoDefault;
            object customDefault = null;
            if (_defaults.ContainsKey(normalProp.Name))
            {
                defaultType = _defaults[normalProp.Name].Value;
                customDefault = _defaults[normalProp.Name].CustomDefault;
            }

            if (typeof(ViewModel).IsAssignableFrom(normalProp.PropertyType)
                )
            {
                // Child viewmodels, and below each item of a viewmodel list, restore their own
                // defaults as existing viewmodels.
                ViewModel v = (ViewModel)PropertyGet(normalProp, this);
                if (v != null)
                {
                    v.RestoreDefaults(false);
                }
            }
            else if (typeof(IEnumerable).IsAssignableFrom(normalProp.PropertyType)
                && normalProp.PropertyType.GetGenericArguments().Count() > 0
                && typeof(ViewModel).IsAssignableFrom(normalProp.PropertyType.GetGenericArguments().First()))
            {
                IEnumerable viewmodels = PropertyGet(normalProp, this) as IEnumerable;

                if (viewmodels != null)
                {
                    foreach (var viewmodel in viewmodels)
                    {
                        if (viewmodel is ViewModel)
                        {
                            (viewmodel as ViewModel).RestoreDefaults(false);
                        }
                    }
                }
            }
            else if (typeof(IList).IsAssignableFrom(normalProp.PropertyType))
            {
                // don't restore default for repeated fields.
            }
            else if (defaultType == Fc4Default.DefaultType.UseCustomDefault
                || (defaultType == Fc4Default.DefaultType.ManualReset && !isNewViewModel))
            {
                // A custom default is applied in every case; ManualReset applies its stored value
                // only on an existing viewmodel, and on a new one falls past the checks below
                // without a change.
                PropertySet(normalProp, this, customDefault);
            }
            else if (defaultType == Fc4Default.DefaultType.UseProtoDefault)
            {
                // For a new viewmodel the proto default is skipped, and false tells
                // RestoreDefaults nothing was restored.
                if (isNewViewModel)
                {
                    return false;
                }

                // The default is read from a freshly constructed builder of the binding's data
                // type; First throws when the property has no binding.
                Fc4Binding binding = _bindings.Where((candidate) => candidate.ViewModelProperty.Name == normalProp.Name).First();
                IBuilderLite b = (IBuilderLite)Activator.CreateInstance(binding.DataType);
                PropertySet(normalProp, this, PropertyGet(binding.DataProperty, b));
            }

            return true;
        }

        #region ShortcutsSupport

        public bool SpoofChangesAsShortcuts
        {
            get
            {
                // Exposes the flag that lets BaseProcessProperty forward property changes to the
                // shortcut macro.
                return _spoofDpChangesAsShortcuts;
            }

            set
            {
                _spoofDpChangesAsShortcuts = value;
            }
        }

        public string ShortcutsPrefix
        {
            get
            {
                return _ShortcutsPrefix;
            }

            set
            {
                // A different value becomes this viewmodel's own prefix, so the parent's later
                // changes are no longer copied; registrations under the old prefix are replaced by
                // new ones.
                if (_ShortcutsPrefix != value)
                {
                    string oldValue = _ShortcutsPrefix;
                    _ShortcutsPrefix = value;
                    _HasOwnShortcutsPrefix = true;
                    NotifyPropertyChanged("ShortcutsPrefix");
                    ProcessShortcutsPrefixChanged(_ShortcutsPrefix, oldValue);
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether this viewmodel is initialized.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
        /// </value>
        public bool IsInitialized
        {
            get
            {
                return _isInitialized;
            }
        }

        protected void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Attached by Init to each bound observable collection; overriding
            // ProcessCollectionChanged changes what happens.
            ProcessCollectionChanged(sender, e);
        }

        protected virtual void ProcessShortcutsPrefixChanged(string newValue, string oldValue)
        {
            // Moves shortcut registrations from the old prefix to the new one: each
            // ShortcutsSuffix on a bound property yields a shortcut named prefix plus suffix and a
            // second one with _delta appended, both handled by OnSuffixShortcutTriggered. A null
            // prefix means nothing to remove or nothing to add. Ends by raising
            // ShortcutsPrefixChanged, which children without their own prefix follow.
            string prefix = newValue;
            string oldPrefix = oldValue;

            List<Fc4Binding> bindings = _bindings.ToList();
            if (oldPrefix != null)
            {
                foreach (Fc4Binding binding in bindings)
                {
                    foreach (ShortcutsSuffix attr in _ClassInfo[this.GetType()].PropertyAttributes[binding.ViewModelProperty.Name].OfType<ShortcutsSuffix>())
                    {
                        Shortcuts.GetShortcuts().RemoveFromShortcut(oldPrefix + attr.Value, OnSuffixShortcutTriggered);
                        Shortcuts.GetShortcuts().RemoveFromShortcut(oldPrefix + attr.Value + "_delta", OnSuffixShortcutTriggered);
                        // Clearing the suffix map here matters because Dictionary.Add below throws
                        // when a suffix is already mapped.
                        _suffixToPropertyDict.Remove(attr.Value);
                    }
                }
            }

            if (prefix != null)
            {
                foreach(Fc4Binding binding in bindings)
                {
                    // This checks out of bounds errors and also makes 
                    // sure that the property is not hidden.
                    if (_ClassInfo[this.GetType()].PropertyAttributes.ContainsKey(binding.ViewModelProperty.Name))
                    {
                        foreach (ShortcutsSuffix attr in _ClassInfo[this.GetType()].PropertyAttributes[binding.ViewModelProperty.Name].OfType<ShortcutsSuffix>())
                        {
                            // Both shortcuts carry the property's type; for prefix p_ and suffix
                            // zoom they are named p_zoom and p_zoom_delta.
                            Shortcuts.GetShortcuts().AddShortcut(prefix + attr.Value, binding.ViewModelProperty.PropertyType, binding.ViewModelProperty.PropertyType);
                            Shortcuts.GetShortcuts().AddShortcut(prefix + attr.Value + "_delta", binding.ViewModelProperty.PropertyType, binding.ViewModelProperty.PropertyType);
                            Shortcuts.GetShortcuts().AttachToShortcut(prefix + attr.Value, OnSuffixShortcutTriggered);
                            Shortcuts.GetShortcuts().AttachToShortcut(prefix + attr.Value + "_delta", OnSuffixShortcutTriggered);

                            object state = this.PropertyGet(binding.ViewModelProperty, this);
                            // The current value seeds the shortcut's state, except when the
                            // property holds a child viewmodel.
                            if (!(state is ViewModel))
                            {
                                Shortcuts.GetShortcuts().SetState(prefix + attr.Value, state);
                            }

                            _suffixToPropertyDict.Add(attr.Value, binding.ViewModelProperty);
                        }
                    }

                    // A ShortcutPrefixModifier gives the child viewmodel a prefix built from this
                    // one: prefix a_ with modifier b_ gives a_b_. Assigning through the setter
                    // marks it as the child's own prefix.
                    foreach (ShortcutPrefixModifier attr in _ClassInfo[this.GetType()].PropertyAttributes[binding.ViewModelProperty.Name].OfType<ShortcutPrefixModifier>())
                    {
                        ViewModel viewModel = (this.PropertyGet(binding.ViewModelProperty, this) as ViewModel);
                        if (viewModel != null && !string.IsNullOrEmpty(this.ShortcutsPrefix))
                        {
                            viewModel.ShortcutsPrefix = ShortcutsPrefix + attr.Value;
                        }
                    }
                }
            }

            if (ShortcutsPrefixChanged != null)
            {
                ShortcutsPrefixChanged(this, EventArgs.Empty);
            }
        }

        private void OnSuffixShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            // Spoofing is off for the duration, so the property change this causes is not sent
            // back out as a shortcut.
            _spoofDpChangesAsShortcuts = false;
            bool asDelta = false;
            // The name is lowercased before the prefix is removed, so lookups resolve lowercase
            // prefixes and suffix keys. For p_zoom_delta with prefix p_ the suffix becomes zoom
            // and the value is applied as a delta.
            string modifiedSuffix = (e.ShortcutName.ToLower().Replace(ShortcutsPrefix, ""));
            if (modifiedSuffix.EndsWith("_delta"))
            {
                modifiedSuffix = modifiedSuffix.Replace("_delta", "");
                asDelta = true;
            }

            // A bool shortcut sent without a value toggles the stored state; with no stored state
            // the value stays null, which SetProperty turns into the proto default.
            if ((e.ShortcutHandlerPair.Properties.ShortcutType.Type == typeof(bool))
                 && e.Value == null)
            {
                // Toggle Bool Value.
                bool? state = Shortcuts.GetShortcuts().GetState(e.ShortcutName) as bool?;
                if (state != null)
                {
                    e.Value = !state.Value;
                }
            }

            string property = (_suffixToPropertyDict.ContainsKey(modifiedSuffix)) ?
                _suffixToPropertyDict[modifiedSuffix].Name :
                null;

            if (property != null)
            {
                // Values travel as strings, and SetProperty parses them back to the property's
                // type.
                SetProperty(property, e.Value == null ? null : e.Value.ToString(), asDelta);
            }
            
            _spoofDpChangesAsShortcuts = true;
        }

        /// <summary>
        /// This is where we propagates changes to and from the backend. It will also set the shortcuts.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        /// <param name="newValue">The new value of the changed property.</param>
        private void BaseProcessProperty(string propertyName, object newValue)
        {
            // ViewModelClass changes are neither replayed on slaves nor reported to shortcuts.
            bool isViewModelClass = string.Equals(propertyName, "ViewModelClass", StringComparison.OrdinalIgnoreCase);

            // Slaves receive the change first, each running this same method against its own data.
            foreach (var viewmodel in _slaves.Where((s) => !isViewModelClass))
            {
                viewmodel.BaseProcessProperty(propertyName, newValue);
            }
            
            lock (_owner._ProtoDataLock)
            {
                // Skipped while data is being pushed into this viewmodel, which keeps changes that
                // came from the builders from being written back.
                if (_sendDpChangesToData)
                {
                    
                    do
                    {
                        var bindings = _bindings.ToList();
                        List<IBuilderLite> bufferList = _buffers.ToList();
                        foreach (Fc4Binding binding in bindings)
                        {
                            if (binding.ViewModelProperty.Name == propertyName)
                            {
                                foreach (var data in bufferList)
                                {
                                    // Only buffers of the binding's data type whose field differs
                                    // are written; sending is off around the write so the matching
                                    // viewmodel set does not recurse back here.
                                    if (data.GetType() == binding.DataType
                                        && !object.Equals(this.PropertyGet(binding.DataProperty, data), newValue))
                                    {
                                        _sendDpChangesToData = false;
                                        this.PropertySet(binding.DataProperty, data, newValue);
                                        // The viewmodel property is also set when it does not
                                        // already hold the value, as on a slave reached through
                                        // the slave loop above.
                                        if (!object.Equals(this.PropertyGet(binding.ViewModelProperty, this), newValue))
                                        {
                                            this.PropertySet(binding.ViewModelProperty, this, newValue);
                                        }

                                        _sendDpChangesToData = true;
                                        RequiresSync = true;
                                    }
                                }
                            }
                        }
                    } while (!_owner.ChangedAndSync());
                }

                // Shortcut side: the change goes to the macro only while spoofing is on, but state
                // suffixes are updated on every change.
                if (!string.IsNullOrEmpty(ShortcutsPrefix) && !isViewModelClass)
                {
                    foreach (var binding in _bindings.ToList())
                    {
                        if (binding.ViewModelProperty.Name == propertyName)
                        {
                            if (_spoofDpChangesAsShortcuts)
                            {
                                // A shortcut needs to be set.
                                foreach (ShortcutsSuffix attr in _ClassInfo[this.GetType()].PropertyAttributes[binding.ViewModelProperty.Name].OfType<ShortcutsSuffix>())
                                {
                                    ShortcutEventArgs args = new ShortcutEventArgs();
                                    args.ShortcutName = ShortcutsPrefix + attr.Value;
                                    args.Value = newValue;
                                    Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args.Value);
                                }
                            }

                            foreach (ShortcutsStateSuffix attr in _ClassInfo[this.GetType()].PropertyAttributes[binding.ViewModelProperty.Name].OfType<ShortcutsStateSuffix>())
                            {
                                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + attr.Value, newValue);
                            }
                        }
                    }
                }
            }
        }

        protected virtual void ProcessCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!_sendDpChangesToData)
            {
                // This change came from the other way around.
                return;
            }

            // The data list is rebuilt as a copy of the whole viewmodel list rather than by
            // applying the event's single change, inside a loop repeated until the owner's
            // ChangedAndSync returns true. Nothing is copied unless a binding is found for the
            // sender and its AreListArgumentsEqual returns true.
            do
            {
                var binding = GetBindingForViewModelObject(sender);
                if (binding != null)
                {
                    lock (_owner._ProtoDataLock)
                    {
                        IBuilderLite firstData = _buffers.FirstOrDefault((d) => d.GetType() == binding.DataType);
                        IList dataList = (IList)PropertyGet(binding.DataProperty, firstData);
                        IList vmList = sender as IList;
                        if (dataList != null && vmList != null && binding.AreListArgumentsEqual())
                        {
                            dataList.Clear();
                            foreach (object o in vmList)
                            {
                                dataList.Add(o);
                            }
                            RequiresSync = true;
                        }
                    }
                }
            } while (!_owner.ChangedAndSync());
        }

        /// <summary>
        /// Returns the databinding data for a specific viewmodel object, for instance, a viewmodel list or single.
        /// </summary>
        /// <param name="obj">The obj we wish to get DataBinding info from.</param>
        /// <returns>The corresponding DataBinding</returns>
        protected Fc4Binding GetBindingForViewModelObject(object obj)
        {
            // == on object compares references, so only the exact collection instance a property
            // holds matches; the first such binding is returned, else null.
            foreach (Fc4Binding binding in _bindings.ToList())
            {
                if (this.PropertyGet(binding.ViewModelProperty, this) == obj)
                {
                    return binding;
                }
            }

            return null;
        }

        protected void NotifyPropertyChanged(string property)
        {
            // Bound values go to BaseProcessProperty synchronously, before listeners are notified.
            foreach (var binding in _bindings.ToList())
            {
                if (binding.ViewModelProperty.Name == property)
                {
                    BaseProcessProperty(property, PropertyGet(binding.ViewModelProperty, this));
                }
            }

            if (PropertyChanged != null)
            {
                // PropertyChanged is raised from a thread-pool task, so listeners run
                // asynchronously and not on the caller's thread; the handler is checked again
                // inside the task since it may have been removed meanwhile.
                Task.Run(() =>
                {
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(property));
                    }
                });
            }
        }
        
        protected void SetProperty(string propertyName, string propertyValue, bool asDelta)
        {
            // Converts a string value for every binding on the named property. Null restores the
            // proto default from a fresh builder, colors go through ColorConverter, and int, float
            // or double deltas add to the current value: current 10 with value -3 as a delta gives
            // 7. Other cases convert with FixedConvert.ChangeType and replace the value.
            foreach (var binding in _bindings.ToList())
            {
                PropertyDescriptor property = binding.ViewModelProperty;
                if (property.Name == propertyName)
                {
                    try
                    {
                        object curr = PropertyGet(property, this);
                        if (propertyValue == null)
                        {
                            IBuilderLite b = (IBuilderLite)Activator.CreateInstance(binding.DataType);
                            PropertySet(property, this, PropertyGet(binding.DataProperty, b));
                        }
                        else if (property.PropertyType == typeof(Color))
                        {
                            PropertySet(property, this, ColorConverter.ConvertFromString(propertyValue));
                        }
                        else if (asDelta && property.PropertyType == typeof(int))
                        {
                            PropertySet(property, this, (int)FixedConvert.ChangeType(propertyValue, property.PropertyType) + (int)curr);
                        }
                        else if (asDelta && property.PropertyType == typeof(float))
                        {
                            PropertySet(property, this, (float)FixedConvert.ChangeType(propertyValue, property.PropertyType) + (float)curr);
                        }
                        else if (asDelta && property.PropertyType == typeof(double))
                        {
                            PropertySet(property, this, (double)FixedConvert.ChangeType(propertyValue, property.PropertyType) + (double)curr);
                        }
                        else
                        {
                            PropertySet(property, this, FixedConvert.ChangeType(propertyValue, property.PropertyType));
                        }
                    }
                    catch
                    {
                        // Any failure in parsing or setting is reported through NotificationSystem
                        // and not rethrown.
                        NotificationSystem.Instance.AddMessage("Property Value for  " + property.Name + " property is wrong type, should be " + property.PropertyType.ToString());
                    }
                }
            }
        }
    }
}
