/*
 * Loads keyboard shortcut mappings from an XML file into a KeyboardConfiguration. TryLoad searches
 * the configured directories for the file, and Load turns each keyboard_mapping element into a
 * KeyMapping and each reservedkey element into reserved key entries. A mapping may carry condition
 * elements that are checked while loading, either against a setting read through Access.Setting or
 * against values stored by SetInputConfiguration, so that method has to run before Load for key
 * conditions to match. Modifier strings are put into a fixed ALT, CTRL, SHIFT, WIN order by
 * SortModifiers, and KeyMapping holds one binding with locked property access and change
 * notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;

using FrameWork.Versions.CLR;
using Framework.UI.Localization;
using System.Windows.Controls;

namespace Components.UI.Macros.Input
{
    /// <summary>
    /// Holds two separate lists: the loaded mappings, which enumeration, Sort and Clear act on, and
    /// the reserved keys exposed through ReservedKeys. Instances come only from Load, since the
    /// constructor is private.
    /// </summary>
    public sealed class KeyboardConfiguration : IEnumerable<KeyMapping>
    {
        #region vars
        /// <summary>
        /// This field is static, so changing KeyboardCfgFilename affects every later TryLoad call
        /// in the process.
        /// </summary>
        private static string _KeyboardCfgFilename = "keyboard_cfg.xml";
        private List<KeyMapping> _Mappings = null;
        private List<KeyMapping> _ReservedMappings = null;

        /// <summary>
        /// These are the modifier combinations that a reservedkey with modifiers="all" expands
        /// into, giving one reserved entry per string; "none" gives an entry whose Modifiers stays
        /// null.
        /// </summary>
        private static List<string> Modies = new List<string> { "alt", "alt+ctrl", "alt+shift", "alt+ctrl+shift", "alt+ctrl+shift+win", "ctrl", "ctrl+shift", "ctrl+shift+win", "shift", "shift+win", "win", "none" };
        /// <summary>
        /// Shared by all instances. SetInputConfiguration fills it, and key conditions in
        /// CheckCompare read it.
        /// </summary>
        private static Dictionary<string, string> _KeyValuePairs = new Dictionary<string, string>();
        #endregion

        #region Public Properties
        /// <summary>
        /// Count and the indexer cover the loaded mappings only, not the reserved keys.
        /// </summary>
        public int Count { get { return _Mappings.Count; } }

        public KeyMapping this[int index] { get { return _Mappings[index]; } }

        public static string KeyboardCfgFilename
        {
            get { return KeyboardConfiguration._KeyboardCfgFilename; }
            set { KeyboardConfiguration._KeyboardCfgFilename = value; }
        }

        /// <summary>
        /// Returns the live list itself, so changes made by a caller change this configuration.
        /// </summary>
        public List<KeyMapping> ReservedKeys { get { return _ReservedMappings; } }

        #endregion

        #region Constructors
        private KeyboardConfiguration()
        {
            _Mappings = new List<KeyMapping>();
            _ReservedMappings = new List<KeyMapping>();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Empties only the mappings and leaves the reserved keys in place.
        /// </summary>
        public void Clear()
        {
            this._Mappings.Clear();
        }

        public void Sort()
        {
            // Orders mappings by Alias ignoring case, with the comparer mapping the Compare result
            // to -1, 0 or 1.
            this._Mappings.Sort(delegate(KeyMapping left, KeyMapping right)
            {
                int n = String.Compare(left.Alias, right.Alias, true);
                if (n > 0)
                    return 1;
                if (n < 0)
                    return -1;
                else
                    return 0;
            });
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _Mappings.GetEnumerator();
        }

        IEnumerator<KeyMapping> IEnumerable<KeyMapping>.GetEnumerator()
        {
            return _Mappings.GetEnumerator();
        }

        /// <summary>
        /// Probes each directory returned for the IMT shortcut type, in order, and stops at the
        /// first one that holds the file. If that file fails to load, later directories are not
        /// tried and the method returns false with a null result. It also returns false when no
        /// directory has the file.
        /// </summary>
        public static bool TryLoad(out KeyboardConfiguration mappings)
        {
            mappings = null;

            IEnumerable<string> directories = Components.UI.Config.DirectoryProperties.GetDirectories(Components.UI.Config.DirectoryProperties.ShortcutType.IMT);

            foreach (string directory in directories)
            {
                string filelocation = System.IO.Path.GetFullPath(System.IO.Path.Combine(directory + KeyboardConfiguration.KeyboardCfgFilename));

                if (File.Exists(filelocation))
                {
                    mappings = KeyboardConfiguration.Load(filelocation);
                    break;
                }
            }

            return (mappings != null);

        }

        /// <summary>
        /// Returns null in three cases: the file is missing, the root has no child elements, or
        /// anything throws while parsing. Otherwise it returns a configuration, even one in which
        /// no child was usable.
        /// </summary>
        public static KeyboardConfiguration Load(string filelocation)
        {
            int count = 0;
            KeyboardConfiguration mCollection = null;

            if (!File.Exists(filelocation))
                return mCollection;

            try
            {
                XElement e = XElement.Load(filelocation, LoadOptions.None);
                var elements = e.Elements();

                if (e != null && elements != null && elements.Count() > 0)
                {
                    mCollection = new KeyboardConfiguration();
                    // Read once per load. When the av_test setting is exactly "true", mappings
                    // marked av_test_only are kept as well.
                    bool supportAVTests = Access.Setting("av_test") == "true";

                    foreach (var element in elements)
                    {
                        // Only elements with at least one attribute are considered. A
                        // keyboard_mapping without attributes falls through to the reservedkey
                        // test and is ignored.
                        if (element != null && element.HasAttributes && element.Name == "keyboard_mapping")
                        {
                            if (element.Name == "keyboard_mapping")
                            {
                                count++;
                                Guid value;
                                value = Guid.Empty;

                                KeyMapping createdMapping = new KeyMapping();
                                XAttribute av_Only = element.Attribute("av_test_only");
                                XAttribute shortcut = element.Attribute("shortcut");
                                XAttribute aliasL = element.Attribute("alias");
                                XAttribute value_value = element.Attribute("shortcut_value");
                                XAttribute key = element.Attribute("key");
                                XAttribute modifiers = element.Attribute("modifiers");
                                XAttribute hidden = element.Attribute("hidden");
                                XAttribute identifier = element.Attribute("identifier");
                                IEnumerable<XElement> conditions = element.Elements("condition");

                                // The mapping is skipped when av_test_only is "true" in any letter
                                // case and AV tests are off; a missing or different value keeps
                                // it.
                                if (supportAVTests || av_Only == null || !av_Only.Value.Equals("true", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (shortcut != null)
                                        createdMapping.Shortcut = shortcut.Value;

                                    if (value_value != null)
                                        createdMapping.Value = value_value.Value;

                                    // Keys are stored upper-case, so "f5" becomes "F5". A missing
                                    // or empty attribute leaves the property null.
                                    if (key != null && !String.IsNullOrEmpty(key.Value))
                                        createdMapping.Key = key.Value.ToUpper();

                                    if (modifiers != null && !String.IsNullOrEmpty(modifiers.Value))
                                        createdMapping.Modifiers = SortModifiers(modifiers.Value);

                                    // Boolean.Parse accepts only true or false in any case. Any
                                    // other text throws, and the outer catch then discards the
                                    // whole file by returning null.
                                    if (hidden != null && !String.IsNullOrEmpty(hidden.Value))
                                        createdMapping.IsHidden = Boolean.Parse(hidden.Value.ToLower());

                                    // An identifier that is not a valid GUID leaves Identifier at
                                    // Guid.Empty.
                                    if (identifier != null && !string.IsNullOrEmpty(identifier.Value) && Guid.TryParse(identifier.Value, out value))
                                        createdMapping.Identifier = value;

  
                                    // The alias is trimmed first, so a whitespace-only alias stays
                                    // empty and is not looked up. Otherwise the braces are
                                    // stripped and the rest is used as the resource key, so
                                    // "{Save}" is looked up as "Save".
                                    if (aliasL != null && !string.IsNullOrEmpty(aliasL.Value))
                                    {
                                        createdMapping.Alias = aliasL.Value.Trim();

                                        if (!string.IsNullOrEmpty(createdMapping.Alias))
                                            createdMapping.Alias = LocalizedString.GetStringResource(createdMapping.Alias.Replace("{", "").Replace("}", ""));                                
                                    }

                                    // When condition elements exist, the mapping is added only if
                                    // every parsed condition holds. If none of them parsed, the
                                    // empty list passes and the mapping is added anyway. A mapping
                                    // without conditions is always added.
                                    if (conditions != null && conditions.Count() > 0)
                                    {
                                        foreach (var focusElement in conditions)
                                        {
                                            XAttribute xa = focusElement.Attribute("version_path");
                                            XAttribute json_value = focusElement.Attribute("value");
                                            XAttribute json_type = focusElement.Attribute("type");
                                            XAttribute json_key = focusElement.Attribute("key");

                                            // A condition with version_path is a setting
                                            // comparison and needs value and type. Any other
                                            // condition is a key comparison and needs key, value
                                            // and type. Incomplete conditions, and types that
                                            // Enum.TryParse rejects, are dropped without error.
                                            if (xa != null)
                                            {
                                                if (json_value != null && json_type != null)
                                                {
                                                    ConditionComparisonType type = ConditionComparisonType.Equals;
                                                    if (Enum.TryParse<ConditionComparisonType>(json_type.Value, out type))
                                                    {
                                                        MappingCondition condition = new MappingCondition
                                                        {
                                                            Path = xa.Value,
                                                            Value = json_value.Value,
                                                            ComparerType = type

                                                        };

                                                        createdMapping.MappingConditions.Add(condition);
                                                    }
                                                }
                                            }
                                            else if (json_key != null && json_value != null && json_type != null)
                                            {
                                                ConditionComparisonType type = ConditionComparisonType.Equals;
                                                if (Enum.TryParse<ConditionComparisonType>(json_type.Value, out type))
                                                {
                                                    MappingCondition condition = new MappingCondition
                                                    {
                                                        Key = json_key.Value,
                                                        Value = json_value.Value,
                                                        ComparerType = type

                                                    };

                                                    createdMapping.MappingConditions.Add(condition);
                                                }
                                            }

                                        }

                                        //conditions met
                                        if (KeyboardConfiguration.CheckConditions(createdMapping.MappingConditions))
                                            mCollection._Mappings.Add(createdMapping);
                                    }
                                    else
                                    {
                                        mCollection._Mappings.Add(createdMapping);
                                    }
                                }
                                
                            }
                        }
                        else if (element.Name == "reservedkey" && element.HasAttributes)
                        {
                            // A reservedkey needs key and modifiers attributes, and without
                            // modifiers nothing is added. Unlike mapping keys, its key keeps its
                            // original case.
                            XAttribute key = element.Attribute("key");
                            if (key != null)
                            {
                                KeyMapping mapping = new KeyMapping();
                                mapping.Key = key.Value;

                                XAttribute modifiers = element.Attribute("modifiers");
                                if (modifiers != null)
                                {
                                    string mapValue = modifiers.Value;

                                    // Any value other than "all" is normalised by SortModifiers. A
                                    // value with no known modifier gives a reserved entry whose
                                    // Modifiers is null.
                                    if (mapValue != "all")
                                    {                                      
                                        mapping.Modifiers = SortModifiers(mapValue);   
                                        mCollection._ReservedMappings.Add(mapping);
                                    }
                                    else
                                    {
                                        // Expands to one reserved entry per combination in Modies,
                                        // twelve in all, each with the same key.
                                        foreach(string module in Modies)
                                        {
                                            KeyMapping m = new KeyMapping();
                                            m.Key = mapping.Key;

                                            if (module != "none")
                                                m.Modifiers = SortModifiers(module);
      
                                            mCollection._ReservedMappings.Add(m);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
                return null;
            }

            return mCollection;
        }

        /// <summary>
        /// Counts physical_input elements whose type is exactly "hardware_input" and stores the
        /// total as num_hardware_inputs for key conditions, e.g. two such inputs give "2".
        /// </summary>
        public static void SetInputConfiguration(XElement inputElement)
        {
            // Clearing first means each call replaces the earlier count rather than adding a
            // second entry. Because the dictionary is static, the count applies to every later
            // Load.
            _KeyValuePairs.Clear();

          int hardware_count =  0;

          var physical_inputs = inputElement.Elements("physical_input");
          if (physical_inputs != null)
          {
            foreach (var physical_input in physical_inputs)
            {
                  var xa = physical_input.Attribute("type");
                  if (xa != null)
                  {
                    hardware_count += xa.Value == "hardware_input" ? 1 : 0;
                  }
              
            }
          }
          _KeyValuePairs.Add("num_hardware_inputs", hardware_count.ToString());

        }



        /// <summary>
        /// A logical AND over the list that stops at the first failing condition; an empty list
        /// returns true.
        /// </summary>
        private static bool CheckConditions(List<MappingCondition> conditions)
        {
            foreach (MappingCondition condition in conditions)
            {
                if (!CheckCompare(condition))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Evaluates one condition. A non-empty Path reads that setting and compares against it. If
        /// the setting is empty, the condition falls through to the key branch, which matches only
        /// a key present in the values from SetInputConfiguration. With neither a setting value nor
        /// a key, the result is false.
        /// </summary>
        private static bool CheckCompare(MappingCondition mCondition)
        {
            bool success = false;

            string key = mCondition.Key;

            string value = string.IsNullOrEmpty(mCondition.Path) ? "" : Access.Setting(mCondition.Path);

            if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(key))
                return success;

            if (!string.IsNullOrEmpty(value))//path comparison
            {
                // Ordered comparisons need both sides to parse as int, or the result is false. For
                // example, setting "3" with Greater_Than_Equals and value "2" gives 3 >= 2, which
                // is true. Equals compares the two strings ignoring case.
                if (mCondition.ComparerType != ConditionComparisonType.Equals)
                {
                    int value1 = 0;
                    int value2 = 0;

                    if (!int.TryParse(value, out value1) || !int.TryParse(mCondition.Value, out value2))
                        return success;

                    if (mCondition.ComparerType == ConditionComparisonType.Greater_Than)
                        success = value1 > value2;
                    else if (mCondition.ComparerType == ConditionComparisonType.Greater_Than_Equals)
                        success = value1 >= value2;
                    else if (mCondition.ComparerType == ConditionComparisonType.Less_Than)
                        success = value1 < value2;
                    else if (mCondition.ComparerType == ConditionComparisonType.Less_Than_Equals)
                        success = value1 <= value2;

                }
                else
                    success = String.Compare(value, mCondition.Value, true) == 0;
            }
            else if (!string.IsNullOrEmpty(key) && _KeyValuePairs.ContainsKey(key))//value key comparison
            {
                // The same rules apply to the stored value. With two hardware inputs, key
                // num_hardware_inputs with Greater_Than and value "1" gives 2 > 1, which is true.
                if (mCondition.ComparerType != ConditionComparisonType.Equals)
                {
                    int value1 = 0;
                    int value2 = 0;

                    if (!int.TryParse(_KeyValuePairs[key], out value1) || !int.TryParse(mCondition.Value, out value2))
                        return success;

                    if (mCondition.ComparerType == ConditionComparisonType.Greater_Than)
                        success = value1 > value2;
                    else if (mCondition.ComparerType == ConditionComparisonType.Greater_Than_Equals)
                        success = value1 >= value2;
                    else if (mCondition.ComparerType == ConditionComparisonType.Less_Than)
                        success = value1 < value2;
                    else if (mCondition.ComparerType == ConditionComparisonType.Less_Than_Equals)
                        success = value1 <= value2;

                }
                else
                    success = String.Compare(_KeyValuePairs[key], mCondition.Value, true) == 0;
            }
            return success;
        }

        /// <summary>
        /// Turns a "+"-separated modifier list into upper-case names in ALT, CTRL, SHIFT, WIN
        /// order. Unknown tokens and empty pieces are dropped, and "windows" counts as WIN. For
        /// example, "shift+Ctrl" collects SHIFT and CTRL and returns "CTRL+SHIFT". A single known
        /// token is returned as is, and no known token gives null.
        /// </summary>
        private static string SortModifiers(string value)
        {
            string[] subitems = value.Split(@"+".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
          
            List<string> temp = new List<string>();
            foreach (string sub in subitems)
            {
                if (String.Compare(sub, "alt", true) == 0)
                    temp.Add("ALT");

                if (String.Compare(sub, "ctrl", true) == 0)
                    temp.Add("CTRL");

                if (String.Compare(sub, "shift", true) == 0)
                    temp.Add("SHIFT");

                if (String.Compare(sub, "win", true) == 0)
                    temp.Add("WIN");

                if (String.Compare(sub, "windows", true) == 0)
                    temp.Add("WIN");
            }


            //sort in order alt - ctrl - shift - winkey
            if (temp.Count > 1)
            {
                int count = 0;
                // The array is sized by distinct modifiers. So "win+windows" collects WIN twice
                // but still yields the single entry "WIN".
                string[] sortedValue = new string[temp.Distinct().Count()];
                // Each pass writes every distinct modifier found in temp, so a single pass fills
                // sortedValue.
                while (count < sortedValue.Length)
                {
                    if (temp.Contains("ALT"))
                        sortedValue[count++] = "ALT";

                    if (temp.Contains("CTRL"))
                        sortedValue[count++] = "CTRL";

                    if (temp.Contains("SHIFT"))
                        sortedValue[count++] = "SHIFT";

                    if (temp.Contains("WIN"))
                        sortedValue[count++] = "WIN";

                }

                return String.Join("+", sortedValue).ToUpper();


            }
            else
                return temp.Count > 0 ? temp[0] : null;
        }
        #endregion

    }



    /// <summary>
    /// One shortcut binding. Every property read and write goes through SyncObject. Setters raise
    /// PropertyChanged only when the stored value changed, delivered on the Dispatcher captured in
    /// the constructor.
    /// </summary>
    public sealed class KeyMapping : INotifyPropertyChanged
    {
        #region vars
        private object SyncObject;

        private string _Alias;

        private string _Shortcut;
        private string _Key;
        private string _Value;

        private string _Modifiers;

        private bool _IsHidden;
        private Guid _Identifier;

        /// <summary>
        /// This private event is reachable only through the explicit INotifyPropertyChanged
        /// implementation, so subscribers must go through the interface.
        /// </summary>
        private event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Dispatcher of the thread that built the mapping; NotifyPropertyChanged sends events to
        /// it.
        /// </summary>
        private Dispatcher Dispatcher;



        #endregion

        #region Public Properties

        public string Shortcut
        {
            get
            {
                string temp = String.Empty;
                lock (SyncObject)
                {
                    temp = _Shortcut;
                }
                return temp;
            }
            set
            {
                // Every setter below follows this pattern: read the old value through the getter,
                // store the new one under the lock, then re-read and compare, so an unchanged
                // assignment raises nothing.
                string currentValue = this.Shortcut;
                lock (SyncObject)
                {
                    _Shortcut = value;
                }
                //only notify when changed
                if (this.Shortcut != currentValue)
                    NotifyPropertyChanged("Shortcut");
            }
        }

        /// <summary>
        /// Localized String
        /// </summary>
        public string Alias
        {
            get
            {
                string temp = String.Empty;
                lock (SyncObject)
                {
                    temp = _Alias;
                }
                return temp;
            }
            set
            {
                string currentValue = this.Alias;
                lock (SyncObject)
                {
                    _Alias = value;
                }

                //only notify when changed
                if (this.Alias != currentValue)
                    NotifyPropertyChanged("Alias");

            }
        }

        public bool IsHidden
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsHidden;
                }
                return result;
            }
            set
            {
                bool currentValue = this.IsHidden;

                lock (SyncObject)
                {
                    _IsHidden = value;
                }

                //only notify when changed
                if (this.IsHidden != currentValue)
                    NotifyPropertyChanged("IsHidden");
            }
        }

        public string Value
        {
            get
            {
                string temp = String.Empty;
                lock (SyncObject)
                {
                    temp = _Value;
                }
                return temp;
            }
            set
            {
                string currentValue = this.Value;

                lock (SyncObject)
                {
                    _Value = value;
                }

                //only notify when changed
                if (this.Value != currentValue)
                    NotifyPropertyChanged("Value");
            }
        }

        public string Key
        {
            get
            {
                string temp = String.Empty;
                lock (SyncObject)
                {
                    temp = _Key;
                }
                return temp;
            }
            set
            {
                string currentValue = this.Key;

                lock (SyncObject)
                {
                    _Key = value;
                }

                //only notify when changed
                if (this.Key != currentValue)
                    NotifyPropertyChanged("Key");

            }
        }

        public string Modifiers
        {
            get
            {
                string temp = String.Empty;
                lock (SyncObject)
                {
                    temp = _Modifiers;
                }
                return temp;
            }
            set
            {
                string currentValue = this.Modifiers;
                lock (SyncObject)
                {
                    _Modifiers = value;
                }

                //only notify when changed
                if (this.Modifiers != currentValue)
                    NotifyPropertyChanged("Modifiers");

            }
        }

        public Guid Identifier
        {
            get
            {
                Guid result;
                result = Guid.Empty;
                lock (SyncObject)
                {
                    result = _Identifier;
                }
                return result;
            }
            set
            {
                Guid currentValue = this._Identifier;

                lock (SyncObject)
                {
                    _Identifier = value;
                }

                if (Identifier != currentValue)
                    NotifyPropertyChanged("Identifier");
            }
        }

        /// <summary>
        /// KeyboardConfiguration.Load adds the parsed conditions to this list. Outside code can
        /// change its contents but cannot replace the list.
        /// </summary>
        public List<MappingCondition> MappingConditions { get; private set; }
        #endregion

        #region events
        event PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { this.PropertyChanged += value; }
            remove { this.PropertyChanged -= value; }
        }
        #endregion

        #region Constructors
        public KeyMapping()
        {
            this.SyncObject = new object();
            this.Dispatcher = Dispatcher.CurrentDispatcher;
            this.MappingConditions = new List<MappingCondition>();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Builds a "modifiers+key" string. Empty segments in Modifiers are removed, and a purely
        /// numeric key gets a "D" prefix. So Modifiers "ALT+CTRL" with Key "5" gives "ALT+CTRL+D5",
        /// and Key "F5" alone gives "F5". With no key, only the modifiers are returned; with
        /// neither, the result is an empty string.
        /// </summary>
        public string GetKeyboardShortcut()
        {
            string value = "";

            string mKey = "";

            string mMod = Modifiers;

            if (Modifiers != null)
            {
                string[] mod = Modifiers.Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);

                mMod = string.Join("+", mod);

                
                //we've got modifiers, add the modifiers to the beginning
                value += mMod;
            }

            mKey = Key;

            int test = 0;

            if(int.TryParse(Key, out test))
            {
                mKey = "D" + Key;
            }

            if (!String.IsNullOrEmpty(Key))
            {
                //if we dont have a modifier, no '+' at beginning
                value += String.IsNullOrEmpty(mMod) ? mKey : "+" + mKey;
            }

            return value;
        }
        #endregion

        #region private methods
        private void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                // On the owning thread the handlers run directly. From any other thread, Invoke
                // blocks until they have finished on the owning thread.
                if (this.Dispatcher.CheckAccess())
                {
                    this.PropertyChanged(this, args);
                }
                else
                {
                    this.Dispatcher.Invoke(this.PropertyChanged, this, args);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// One loaded condition. Path marks a setting comparison and Key marks a comparison against
    /// SetInputConfiguration values. Value is the right-hand operand for ComparerType.
    /// </summary>
    public sealed class MappingCondition
    {

        public string Key { get; set; }

        public string Path { get; set; }

        public string Value { get; set; }

        public ConditionComparisonType ComparerType { get; set; }

    }



}
