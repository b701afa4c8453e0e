using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
// for decorators
using Google.ProtocolBuffers;
using Components.UI.Shortcuts;

namespace Framework.UI.Video
{
    /// <summary>
    /// Holds the reflected properties of a view model type, with their attributes and accessor
    /// methods keyed by property name.
    /// </summary>
    public class VmClassInfo
    {
        private List<PropertyInfo> _Properties;
        private ConcurrentDictionary<string, IEnumerable<Attribute>> _propertyAttributes = null;
        private ConcurrentDictionary<string, MethodInfo> _propertySetters = null;
        private ConcurrentDictionary<string, MethodInfo> _propertyGetters = null;

        public List<PropertyInfo> Properties { get { return _Properties; } set { _Properties = value; } }
        public ConcurrentDictionary<string, IEnumerable<Attribute>> PropertyAttributes { get { return _propertyAttributes; } set { _propertyAttributes = value; } }
        public ConcurrentDictionary<string, MethodInfo> PropertySetters { get { return _propertySetters; } set { _propertySetters = value; } }
		public ConcurrentDictionary<string, MethodInfo> PropertyGetters { get { return _propertyGetters; } set { _propertyGetters = value; } }

    }

    /// <summary>
    /// Attribute carrying a shortcut suffix string for the marked member.
    /// </summary>
    public class ShortcutsSuffix : Attribute
    {
        public string Value { get; set; }
		public ShortcutsSuffix(string suffix)
        {
            Value = suffix;
        }
	}
    public class ShortcutsStateSuffix : Attribute
    {
        public string Value { get; set; }
        public ShortcutsStateSuffix(string suffix)
        {
            Value = suffix;
        }
    }
	public class ShortcutPrefixModifier : Attribute
	{
		public string Value { get; set; }
		public ShortcutPrefixModifier(string modifier)
		{
			Value = modifier;
		}
	}

    /// <summary>
    /// AllowMultiple lets one property bind to same-named fields in several data builders, one
    /// attribute per builder type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public class VmBinding : Attribute
    {
		// Binds to the named data property
		public VmBinding(string dataPropertyName)
        {
            DataPropertyName = dataPropertyName;
            DataType = null;
        }

		// Binds to the named data property of the given data type
		public VmBinding(string dataPropertyName, Type dataType)
		{
			DataPropertyName = dataPropertyName;
			DataType = dataType;
		}

		// Sets both the data property name and the data type to null
		public VmBinding()
        {
            DataPropertyName = null;
            DataType = null;
        }

        public string DataPropertyName { get; set; }
		public Type DataType { get; set; }
    }

    /// <summary>
    /// Chooses how a bound property gets its default; CustomDefault is only set by the two-argument
    /// constructor and stays null otherwise.
    /// </summary>
    public class Fc4Default : Attribute
    {
		//The constructor that takes a type and an object
        public Fc4Default(DefaultType defaultType, object customDefault)
        {
            Value = defaultType;
            CustomDefault = customDefault;
        }

		//The constructor that takes just a type
		public Fc4Default(DefaultType defaultType)
        {
            Value = defaultType;
        }

		//Defines how the default value of a property is chosen
         public enum DefaultType { UseProtoDefault, UseCustomDefault, None, NoSerialize, Name, ManualReset, Value = UseCustomDefault }
        
		//Defines a type property as well as a custom default object property using the enumeration above
        public DefaultType  Value { get; set; }
        public object CustomDefault { get; set; }
    }

	//Defines a custom attribute class that can be used to mark which proto properties we should ignore external changes
    public class IgnoreExternalChanges : Attribute
    {
        public IgnoreExternalChanges()
        {
        }
    }

	//Defines a custom attribute class that can be used to mark properties as local only
	public class LocalOnly : Attribute
	{
		public LocalOnly()
		{
		}
	}


    /// <summary>
    /// View model tied to builder type T; adds routed shortcuts whose full name is the current
    /// shortcuts prefix plus a registered suffix.
    /// </summary>
    public class ViewModel<T> : ViewModel where T : IBuilderLite
    {

		// Used to register a new dependency property
		public static DependencyProperty Register(string propertyName, Type propertyType, Type ownerType, PropertyMetadata metadata)
        {
            return DependencyProperty.Register(propertyName, propertyType, ownerType, metadata);
		}

		// Used to register a dependency property holding a ThreadSafeObservableCollection of I
		public static DependencyProperty RegisterList<I>(string propertyName, Type ownerType)
        {
            return DependencyProperty.Register(propertyName, typeof(ThreadSafeObservableCollection<I>), ownerType);
        }

		//Defines a constructor for the ViewModel class, taking the owning root view model and the parent view model
        public ViewModel(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

		#region Routed Shortcuts

		// Maps a shortcut suffix to the property to set and a delegate returning the view model that holds it
		private Dictionary<string, object[]> _routedShortcutMappings = new Dictionary<string, object[]>();
		
		//Gets the routed shortcuts prefix based on its number (not object)
		public virtual string GetRoutedPrefix(int index)
		{
			return "";
		}

		//Tells whether the routed prefix with the given index is enabled
		public virtual bool IsRoutedPrefixEnabled(int index)
		{
			return false;
		}

		//Adds a routed shortcut: the suffix is tied to a property and a delegate returning the view model to set it on
		protected void AddRoutedShortcut(string suffix, PropertyInfo propInfo, Func<ViewModel> DelegateVM)
		{
			if (string.IsNullOrEmpty(suffix) || DelegateVM == null || _routedShortcutMappings.ContainsKey(suffix))
			 return;

			_routedShortcutMappings.Add(suffix, new object[]{ propInfo, DelegateVM });
		}

		//Called whenever the shortcuts prefix changes; both the new and old values are passed in
		protected override void ProcessShortcutsPrefixChanged(string newValue, string oldValue)
		{
			// The handler is removed under the old prefix before being attached under the new one,
			// so it is never left on a stale name.
			base.ProcessShortcutsPrefixChanged(newValue, oldValue);

			string pNew = newValue;
			string pOld = oldValue;

			//For each mapped suffix, detach from the shortcut under the old prefix and attach to the one under the new prefix
			foreach (var entry in _routedShortcutMappings)
			{
				var suffix = entry.Key;
				Components.UI.Shortcuts.Shortcuts.GetShortcuts().RemoveFromShortcut(pOld + suffix, OnRoutedShortcutTriggered);
				Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(pNew + suffix, OnRoutedShortcutTriggered);
			}
		}

		//Called when one of the attached routed shortcuts is triggered
		private void OnRoutedShortcutTriggered(object sender, ShortcutEventArgs e)
		{
			// Ignores shortcuts that do not start with the current prefix, since the handler may
			// still be reached under another name.
			if (!e.ShortcutName.StartsWith(ShortcutsPrefix))
				return;

			//Strip the prefix to find the mapped suffix
			var sName = e.ShortcutName.Remove(0, ShortcutsPrefix.Length);
			if (!_routedShortcutMappings.ContainsKey(sName))
				return;

			//Get the property and the view model that holds it
			var shortcut = _routedShortcutMappings[sName];
			var prop = shortcut[0] as PropertyInfo;
			// The target view model is resolved at trigger time, so a delegate returning null
			// simply skips the update.
			var Vm = (shortcut[1] as Func<ViewModel>).Invoke();
			if (Vm == null)
				return;

			// A value that cannot be converted to the property type is dropped silently, as is any
			// exception from the setter.
			try
			{
				//Set the new value on the view model, converted to the property type
				if (e.Value != null)
					prop.SetValue(Vm, Convert.ChangeType(e.Value, prop.PropertyType));
			}
			catch { }
		}

		#endregion
	}

	#region Routed Shortcuts

    /// <summary>
    /// Attribute naming a shortcut suffix and the index of the routed prefix it is combined with;
    /// index 0 is used when none is given.
    /// </summary>
    public class RoutedShortcut : Attribute
    {
		//Instantiate using a suffix plus the index of a routed prefix
      
        public RoutedShortcut(string suffix)
            : this(suffix, 0)
        { }

        public string Suffix { get; set; }

		private int _routIndex;
        public RoutedShortcut(string suffix, int routIndex)
        {
            Suffix = suffix;
            _routIndex = routIndex;
        }

		//Returns whether the routed prefix of this shortcut is enabled on the view model
        public bool IsEnabled<T>(ViewModel<T> vm) where T : IBuilderLite
        {
            return vm.IsRoutedPrefixEnabled(_routIndex);
        }

		//Returns the full shortcut name: the routed prefix followed by the suffix
        public string GetShortcut<T>(ViewModel<T> vm) where T : IBuilderLite
        {
            return vm.GetRoutedPrefix(_routIndex) + Suffix;
        }
    }

	#endregion
}
