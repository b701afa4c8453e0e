/*
 * Shortcut definitions are loaded from an XML file into a list of handler pairs sorted by
 * lowercase name. Triggered shortcuts then pass through filters, type checks and range clamping
 * before reaching their handlers, either inline or through a queue drained by a background thread.
 * State values go the other way through SetState into the handler pairs and out to a web-page
 * event. Handler attachments and state sets made before InitShortcuts are held in pending lists
 * and replayed once initialization finishes. Lookups use a binary search, so the handler list must
 * stay sorted. Logged shortcuts go to an optional logger and to macro recording, and oled_bitmap
 * surface commands are spaced out on a background task.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FrameWork.Win32Utilities;
using Utilities = FrameWork.Win32Utilities.Utilities;
using FrameWork.Communication3.CLR;
using Framework.UI;

namespace Components.UI.Shortcuts
{
    public partial class Shortcuts
    {
	    #region Event Defintions

	    /// <summary>
	    /// Raised once, from inside InitShortcuts while the init lock is still held, after the
	    /// handler list is built and pending calls have been replayed.
	    /// </summary>
	    public event EventHandler ShortcutsInitialized;
        /// <summary>
        /// Relays the server's FullStateChanged event, with this object as the sender in place of
        /// the server.
        /// </summary>
        public event EventHandler FullStateChanged;
        /// <summary>
        /// Raised by HandleOledRequest, with the singleton instance as sender.
        /// </summary>
        public event EventHandler SurfaceOledRequest;
        /// <summary>
        /// Raised for shortcuts with web_access set: during XML loading with a false value when the
        /// pair reports a bool state, and by SetState after a state update is accepted.
        /// </summary>
        public event EventHandler<Components.UI.Shortcuts.FeedbackEventArgs> UpdateStateWebPage;
        /// <summary>
        /// Raised by SendShortcutToMacro with the caller's original arguments as the sender and the
        /// formatted arguments (toggle state applied) as the event arguments.
        /// </summary>
        public event EventHandler<ShortcutEventArgs> RecordShortcut;
	
	    #endregion
	
	    #region Public Variables
	
	    /// <summary>
	    /// The file that logged shortcuts and the pauses between them are written to; null or empty stops the logging.
	    /// </summary>
	    public string LogFilePath
	    {
	        // Reports the path held by the current logger, or null when no logger exists.
	        get { return m_Logger != null ? m_Logger.LogFilePath : null; }
	        // Every assignment builds a new logger, even for the same path, so nothing from the
	        // previous logger carries over.
	        set { m_Logger = string.IsNullOrEmpty(value) ? null : new ShortcutsLogger(value); }
	    }

        /// <summary>
        /// The time of the last logged shortcut
        /// </summary>
        public DateTime LastShortcutTimestamp
        {
            // Only written by PerformShortcutPostProcessing when a logger exists and the shortcut
            // is logged. Until then it holds DateTime's default value, so the first logged pause
            // is measured from that value.
            get;
            private set;
        }

        /// <summary>
        /// Describes the different Types shortcuts can be
        /// </summary>
        public string[] TypeString = new string[] { "bool", "int", "long", "ulong", "double", "string", "dictionary" };

        /// <summary>
        /// The different Types a Shortcut could be specified as in Shortcut XML file
        /// </summary>
        public Type[] Types = new Type[] { typeof(bool), typeof(int), typeof(long), typeof(ulong), typeof(double), typeof(string), typeof(Dictionary<string, object>) };

        #endregion

        #region Public Accessors

        /// <summary>
        /// Refer to TypeStringDictionary
        /// </summary>
        public Dictionary<string, Type> TypeDictionary { get { return TypeStringDictionary; } }
	
	
	    /// <summary>
        /// If true, the shortcuts are initialized and will process incoming and outgoing shortcut messages
        /// </summary>
        public bool IsInitialized { get { return m_IsInitialized; } }
		
		/// <summary>
		/// The value is stored here and pushed to the server only if one already exists.
		/// InitShortcuts sets this to true before the server is created.
		/// </summary>
		public bool IsEnabled
        {
            set 
            {
                m_IsEnabled = value;

                if (m_ShortcutsServer != null)
                    m_ShortcutsServer.IsEnabled = m_IsEnabled;
            }
            get { return m_IsEnabled; }
        }

		/// <summary>
		/// Becomes true through Shutdown and is never cleared.
		/// </summary>
		public bool IsShuttingDown { get { return m_IsShuttingDown; } }

		/// <summary>
		/// Pointer to where we are in the shortcuts server
		/// </summary>
		public string CurrentSurfaceName
        {
			// Null until InitShortcuts has created the server.
			get { return m_ShortcutsServer != null ? m_ShortcutsServer.CurrentSurfaceName : null; }
		}		

	    #endregion

		#region Private Variables
        /// <summary>
        /// Defines the default behavior for all shortcuts. Once 'IsInitialized' is true, then this value cannot change.
        /// </summary>
        private ShortcutProcessing _DefaultProcessing = ShortcutProcessing.Immediate;

        /// <summary>
        /// Concurrent queue of Shortcut Commands to be processed
        /// </summary>
        private BlockingCollection<ShortcutCommand> _CommandQueue = new BlockingCollection<ShortcutCommand>(new ConcurrentQueue<ShortcutCommand>());

        /// <summary>
        /// Map of string shortcut type descriptors to the actual Type
        /// </summary>
        private Dictionary<string, Type> TypeStringDictionary = new Dictionary<string, Type>();

        /// <summary>
        /// A list of the states that need to be initialized after shortcuts are initialized
        /// </summary>
        private List<string> m_StatesToCreateOnInitialized = new List<string>();

		/// <summary>
		/// A list of the Shortcut Handlers configured through Shortcut.xml.
		/// NOTE: should be sorted alphabetically for FindShortcutHandlerPair()
		/// </summary>
		private List<ShortcutHandlerPair> m_HandlerList = new List<ShortcutHandlerPair>();

        private ArrayList m_StateList = new ArrayList();

        /// <summary>
        /// Initialization lock for shortcuts, right now this basically just means shortcuts 
        /// can't be dynamically created while shortcut initialization is taking place.
        /// </summary>
        private object m_InitLockObject = new object();

        /// <summary>
        /// Filters that can be used to filter shortcuts at the entry node.
        /// This allows the shortcuts object to be aware of filters without specifying
        /// what filters are to be used within.
        /// </summary>
        private List<Filter> m_FilterList = new List<Filter>();

        /// <summary>
        /// Semaphore to limit the number of OLED messages
        /// so the OLED LED surface scans don't peg out
        /// </summary>
        private System.Threading.Semaphore m_SpacedOutSemaphore = new System.Threading.Semaphore(2, 2);
        /// <summary>
        /// Serializes the drain loops started by ProcessSpacedOutSurfaceCommands, so only one of
        /// them sends at a time even when both semaphore permits are in use.
        /// </summary>
        private object m_SpacedOutLock = new object();
        /// <summary>
        /// oled_bitmap commands waiting to be sent. Enqueue and Dequeue lock on the queue object
        /// itself.
        /// </summary>
        private Queue<XElement> m_SpacedOutSurfaceMessages = new Queue<XElement>();

        /// <summary>
        /// Since Shortcuts are a singleton, yet not 'Initialized' until outside code decides to call 'Init'
        /// it is possible for outside code to attach to shortcuts (and receive states) before Init has been called
        /// In this case we store the calls in a temporary list until Init is called... and then all the appropriate
        /// wire ups take place
        /// </summary>
        private List<Tuple<string, EventHandler<ShortcutEventArgs>>> _PreInitAttachShortcut = new List<Tuple<string, EventHandler<ShortcutEventArgs>>>();
        /// <summary>
        /// State-change handlers attached before initialization, replayed by HandlePreInitCommands.
        /// </summary>
        private List<Tuple<string, EventHandler<FeedbackEventArgs>>> _PreInitAttachState = new List<Tuple<string, EventHandler<FeedbackEventArgs>>>();
        /// <summary>
        /// Shortcut name, value and sender of SetState calls made before initialization. They are
        /// replayed with ForceUpdate false, because the pending entry does not keep that flag.
        /// </summary>
        private List<Tuple<string, object, string>> _PreInitSetStates = new List<Tuple<string, object, string>>();

	    #endregion

	    #region Constructor

	    /// <summary>
	    /// Builds the name-to-type lookup used for the shortcut_type, state_type and dictionary
	    /// entry attributes in the XML.
	    /// </summary>
	    public Shortcuts()
	    {
		    // Pairs the two arrays by index and stops at the shorter one. With both holding seven
		    // entries, "int" maps to typeof(int) and "dictionary" maps to Dictionary<string,
		    // object>.
		    for(int i = 0; i < TypeString.Count() && i < Types.Count(); i++)
		    {
			    TypeStringDictionary.Add(TypeString[i], Types[i]);
		    }
	    }

	    #endregion

        /// <summary>
        /// Only raises the flag. After this, TriggerCommand refuses new commands and
        /// ThreadedAndInvoke commands are skipped, but Threaded commands already queued still run
        /// on the worker thread.
        /// </summary>
        public void Shutdown()
        {
            m_IsShuttingDown = true;
        }

        /// <summary>
        /// Initializes the Shortcuts with and Xml for shortcut information
        /// </summary>
        /// <param name="cfg_filename_path">Path to the Xml</param>
        public void InitShortcuts(string input_response, string output_command, string cfg_filename_path)
        {
            // Any exception, such as malformed XML or a missing name attribute, lands in the catch
            // below. It is only logged there, so m_IsInitialized stays false and no server is
            // created.
            try
            {
                // Enables shortcuts on every call, including calls made after initialization has
                // already happened.
                IsEnabled = true;
                ArrayList shortcut_name_list = new ArrayList();

                // Double-checked: the unlocked test skips the lock once initialized, and the test
                // under the lock stops two callers from both loading the file.
                if (!m_IsInitialized)
                {
                    lock (m_InitLockObject)
                    {
                        if (!m_IsInitialized)
                        {
                            // When the file is missing, the server is still created with an empty
                            // name list and the object is still marked initialized, so only
                            // handlers added through AddShortcut or AddDynamicShortcut exist.
                            if (File.Exists(cfg_filename_path))
                            {
                                List<ShortcutHandlerPair> shortcut_list = new List<ShortcutHandlerPair>();

                                // XElement.Load throws on unreadable or malformed XML. That goes
                                // to the outer catch and aborts the whole initialization.
                                var xml_doc = XElement.Load(cfg_filename_path);
                                if (xml_doc != null && xml_doc.Name == "shortcuts")
                                {
                                    // The root shortcuts_processing attribute sets the default for
                                    // every shortcut that gives none of its own. It is compared
                                    // case-insensitively, and a missing or unknown value leaves
                                    // the field at Immediate.
                                    if (String.Equals("threaded_and_invoke", (string)xml_doc.Attribute("shortcuts_processing"), StringComparison.OrdinalIgnoreCase))
                                    {
                                        _DefaultProcessing = ShortcutProcessing.ThreadedAndInvoke;
                                    }
                                    if (String.Equals("threaded", (string)xml_doc.Attribute("shortcuts_processing"), StringComparison.OrdinalIgnoreCase))
                                    {
                                        _DefaultProcessing = ShortcutProcessing.Threaded;
                                    }
                                    if (String.Equals("immediate", (string)xml_doc.Attribute("shortcuts_processing"), StringComparison.OrdinalIgnoreCase))
                                    {
                                        _DefaultProcessing = ShortcutProcessing.Immediate;
                                    }

                                    // Only direct children named shortcut or group are read. Any
                                    // other element is ignored.
                                    foreach (var element in xml_doc.Elements())
                                    {
                                        if (element.Name == "shortcut")
                                        {
                                            ShortcutProperties properties = new ShortcutProperties();
                                            // NotSpecified makes TriggerCommand and
                                            // ProcessCommands fall back to the root default when
                                            // the shortcut runs.
                                            properties.DefaultProcessing = ShortcutProcessing.NotSpecified;
                                            string maximum_str = null;
                                            string minimum_str = null;
                                            // Only the text "true", in any case, turns these flags
                                            // on. A missing attribute means false.
                                            properties.HasWebAccess = element.Attribute("web_access") != null && element.Attribute("web_access").Value.ToLower().Equals("true");
                                            properties.IsToggle = element.Attribute("is_toggle") != null && element.Attribute("is_toggle").Value.ToLower().Equals("true");
                                            // Logging is on by default and turned off only by the
                                            // text "false" in any case. An unrecognized value such
                                            // as "no" keeps it on.
                                            properties.SupportsLogging = element.Attribute("supports_logging") == null ||
                                                (element.Attribute("supports_logging") != null && !element.Attribute("supports_logging").Value.ToLower().Equals("false"));

                                            // The bound strings are read for every shortcut, but
                                            // they become values only when shortcut_type names a
                                            // scalar type found in the lookup.
                                            maximum_str = (string)element.Attribute("maximum");
                                            minimum_str = (string)element.Attribute("minimum");

                                            object maximum = null;
                                            object minimum = null;
                                            // A per-shortcut value overrides the root default. An
                                            // unrecognized value leaves NotSpecified.
                                            string shorcut_processing = (string)element.Attribute("shortcuts_processing");
                                            if (!string.IsNullOrEmpty(shorcut_processing))
                                            {
                                                if (String.Equals(shorcut_processing, "threaded", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    properties.DefaultProcessing = ShortcutProcessing.Threaded;
                                                }
                                                if (String.Equals(shorcut_processing, "immediate", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    properties.DefaultProcessing = ShortcutProcessing.Immediate;
                                                }
                                                if (String.Equals(shorcut_processing, "threaded_and_invoke", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    properties.DefaultProcessing = ShortcutProcessing.ThreadedAndInvoke;
                                                }
                                            }

                                            if (element.Attribute("shortcut_type") != null)
                                            {
                                                // dynamically sized shortcut type
                                                if ("dynamic".Equals(element.Attribute("shortcut_type").Value, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    // A dynamic shortcut gets no bounds even when
                                                    // maximum or minimum is present.
                                                    properties.ShortcutType = new ShortcutType(true);
                                                }
                                                else if (TypeStringDictionary.Keys.Contains(element.Attribute("shortcut_type").Value))
                                                {
                                                    properties.ShortcutType = new ShortcutType(TypeStringDictionary[element.Attribute("shortcut_type").Value]);
                                                    // The converter turns the bound text into the
                                                    // shortcut's own type. For example, maximum="100" on
                                                    // an int shortcut becomes a boxed int 100, which
                                                    // matches the exact type test in
                                                    // CoerceShortcutValue.
                                                    TypeConverter converter = TypeDescriptor.GetConverter(properties.ShortcutType.Type);

                                                    if (converter != null)
                                                    {
                                                        if (maximum_str != null)
                                                        {
                                                            try
                                                            {
                                                                // Text that fails to convert leaves the bound null,
                                                                // so that side is never clamped.
                                                                maximum = converter.ConvertFromString(maximum_str);
                                                            }
                                                            catch
                                                            {
                                                                maximum = null;
                                                            }
                                                        }
                                                        if (minimum_str != null)
                                                        {
                                                            try
                                                            {
                                                                minimum = converter.ConvertFromString(minimum_str);
                                                            }
                                                            catch
                                                            {
                                                                minimum = null;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // An unknown state_type is ignored. The state type is
                                            // used by SetState only to log type mismatches.
                                            if (element.Attribute("state_type") != null && TypeStringDictionary.Keys.Contains(element.Attribute("state_type").Value))
                                            {
                                                properties.StateType = new ShortcutType(TypeStringDictionary[element.Attribute("state_type").Value]);
                                            }
                                            // A shortcut_dictionary replaces any shortcut_type.
                                            // Entries missing key or type are skipped, but an
                                            // unknown type name or a repeated key throws and
                                            // aborts initialization through the outer catch.
                                            if (element.Element("shortcut_dictionary") != null)
                                            {
                                                Dictionary<string, Type> mapping = new Dictionary<string, Type>();
                                                foreach (var sub in element.Element("shortcut_dictionary").Elements("entry"))
                                                {
                                                    if (sub.Attribute("key") != null && sub.Attribute("type") != null)
                                                    {
                                                        mapping.Add(sub.Attribute("key").Value, TypeStringDictionary[sub.Attribute("type").Value]);
                                                    }
                                                }
                                                properties.ShortcutType = new ShortcutType(mapping);
                                            }
                                            // Collects the state_dictionary keys marked
                                            // state_key="true" (case-insensitive). They are stored
                                            // on the pair as StateKeys.
                                            List<string> state_key_subset_list = new List<string>();
                                            if (element.Element("state_dictionary") != null)
                                            {
                                                Dictionary<string, Type> mapping = new Dictionary<string, Type>();

                                                foreach (var sub in element.Element("state_dictionary").Elements("entry"))
                                                {
                                                    if (sub.Attribute("key") != null && sub.Attribute("type") != null)
                                                    {
                                                        mapping.Add(sub.Attribute("key").Value, TypeStringDictionary[sub.Attribute("type").Value]);

                                                        if (sub.Attribute("state_key") != null && String.Equals("true", sub.Attribute("state_key").Value, StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            state_key_subset_list.Add(sub.Attribute("key").Value);
                                                        }
                                                    }
                                                }
                                                properties.ShortcutType = new ShortcutType(mapping);
                                            }

                                            // Names are lowercased here because
                                            // FindShortcutHandlerPair lowercases its input before
                                            // searching. A shortcut element without a name
                                            // attribute throws and aborts initialization.
                                            ShortcutHandlerPair shp = new ShortcutHandlerPair(element.Attribute("name").Value.ToLower(), properties);

                                            // Pushes a default false to the web page for
                                            // web-accessible shortcuts whose pair reports a bool
                                            // state, before any real state has been set.
                                            if (shp.GetState() is bool)
                                            {
                                                if (shp.Properties.HasWebAccess && UpdateStateWebPage != null)
                                                {
                                                    UpdateStateWebPage(this, new FeedbackEventArgs() { ShortcutName = shp.Shortcut, Value = false, SenderName = "default" });
                                                }
                                            }
                                            shp.Maximum = maximum;
                                            shp.Minimum = minimum;
                                            shp.StateKeys = state_key_subset_list;
                                            shortcut_list.Add(shp);

                                            // The server receives the name as written in the XML,
                                            // not lowercased.
                                            shortcut_name_list.Add(element.Attribute("name").Value);
                                        }
                                        else if (element.Name == "group")
                                        {
                                            // Prefixes are gathered in a first pass, so their
                                            // position in the group relative to the suffixes does
                                            // not matter.
                                            List<string> prefixes = new List<string>();
                                            foreach (var sub_element in element.Elements())
                                            {
                                                if (sub_element.Name == "prefix")
                                                {
                                                    prefixes.Add(sub_element.Attribute("name").Value);
                                                }
                                            }
                                            // Each suffix is combined with every prefix. Prefixes
                                            // "left_" and "right_" with suffix "gain" produce
                                            // "left_gain" and "right_gain", and both share the
                                            // suffix's attributes.
                                            foreach (var sub_element in element.Elements())
                                            {
                                                if (sub_element.Name == "suffix")
                                                {
                                                    foreach (string prefix in prefixes)
                                                    {
                                                        string name = prefix + sub_element.Attribute("name").Value;

                                                        // The attribute handling matches the single shortcut
                                                        // element, read from the suffix element, so every
                                                        // prefixed copy gets identical properties.
                                                        ShortcutProperties properties = new ShortcutProperties();
                                                        properties.DefaultProcessing = ShortcutProcessing.NotSpecified;
                                                        string maximum_str = null;
                                                        string minimum_str = null;
                                                        properties.HasWebAccess = sub_element.Attribute("web_access") != null && sub_element.Attribute("web_access").Value.ToLower().Equals("true");
                                                        properties.IsToggle = sub_element.Attribute("is_toggle") != null && sub_element.Attribute("is_toggle").Value.ToLower().Equals("true");
                                                        properties.SupportsLogging = sub_element.Attribute("supports_logging") == null ||
                                                            (sub_element.Attribute("supports_logging") != null && !sub_element.Attribute("supports_logging").Value.ToLower().Equals("false"));

                                                        maximum_str = (string)sub_element.Attribute("maximum");
                                                        minimum_str = (string)sub_element.Attribute("minimum");

                                                        object maximum = null;
                                                        object minimum = null;
                                                        string shorcut_processing = (string)sub_element.Attribute("shortcuts_processing");
                                                        if (!string.IsNullOrEmpty(shorcut_processing))
                                                        {
                                                            if (String.Equals(shorcut_processing, "threaded", StringComparison.OrdinalIgnoreCase))
                                                            {
                                                                properties.DefaultProcessing = ShortcutProcessing.Threaded;
                                                            }
                                                            if (String.Equals(shorcut_processing, "immediate", StringComparison.OrdinalIgnoreCase))
                                                            {
                                                                properties.DefaultProcessing = ShortcutProcessing.Immediate;
                                                            }
                                                            if (String.Equals(shorcut_processing, "threaded_and_invoke", StringComparison.OrdinalIgnoreCase))
                                                            {
                                                                properties.DefaultProcessing = ShortcutProcessing.ThreadedAndInvoke;
                                                            }
                                                        }

                                                        if (sub_element.Attribute("shortcut_type") != null)
                                                        {
                                                            // dynamically sized shortcut type
                                                            if ("dynamic".Equals(sub_element.Attribute("shortcut_type").Value, StringComparison.OrdinalIgnoreCase))
                                                            {
                                                                properties.ShortcutType = new ShortcutType(true);
                                                            }
                                                            else if (TypeStringDictionary.Keys.Contains(sub_element.Attribute("shortcut_type").Value))
                                                            {
                                                                properties.ShortcutType = new ShortcutType(TypeStringDictionary[sub_element.Attribute("shortcut_type").Value]);
                                                                TypeConverter converter = TypeDescriptor.GetConverter(properties.ShortcutType.Type);

                                                                if (converter != null)
                                                                {
                                                                    if (maximum_str != null)
                                                                    {
                                                                        try
                                                                        {
                                                                            maximum = converter.ConvertFromString(maximum_str);
                                                                        }
                                                                        catch
                                                                        {
                                                                            maximum = null;
                                                                        }
                                                                    }
                                                                    if (minimum_str != null)
                                                                    {
                                                                        try
                                                                        {
                                                                            minimum = converter.ConvertFromString(minimum_str);
                                                                        }
                                                                        catch
                                                                        {
                                                                            minimum = null;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        if (sub_element.Attribute("state_type") != null && TypeStringDictionary.Keys.Contains(sub_element.Attribute("state_type").Value))
                                                        {
                                                            properties.StateType = new ShortcutType(TypeStringDictionary[sub_element.Attribute("state_type").Value]);
                                                        }
                                                        if (sub_element.Element("shortcut_dictionary") != null)
                                                        {
                                                            Dictionary<string, Type> mapping = new Dictionary<string, Type>();

                                                            foreach (var sub in sub_element.Element("shortcut_dictionary").Elements("entry"))
                                                            {
                                                                if (sub.Attribute("key") != null && sub.Attribute("type") != null)
                                                                {
                                                                    mapping.Add(sub.Attribute("key").Value, TypeStringDictionary[sub.Attribute("type").Value]);
                                                                }
                                                            }
                                                            properties.ShortcutType = new ShortcutType(mapping);
                                                        }

                                                        List<string> state_key_subset_list = new List<string>();
                                                        if (sub_element.Element("state_dictionary") != null)
                                                        {
                                                            Dictionary<string, Type> mapping = new Dictionary<string, Type>();

                                                            foreach (var sub in sub_element.Element("state_dictionary").Elements("entry"))
                                                            {
                                                                if (sub.Attribute("key") != null && sub.Attribute("type") != null)
                                                                {
                                                                    mapping.Add(sub.Attribute("key").Value, TypeStringDictionary[sub.Attribute("type").Value]);

                                                                    if (sub.Attribute("state_key") != null && String.Equals("true", sub.Attribute("state_key").Value, StringComparison.OrdinalIgnoreCase))
                                                                    {
                                                                        state_key_subset_list.Add(sub.Attribute("key").Value);
                                                                    }
                                                                }
                                                            }
                                                            properties.ShortcutType = new ShortcutType(mapping);
                                                        }

                                                        // The combined name is lowercased for the sorted
                                                        // lookup, while the name list sent to the server
                                                        // keeps the original case.
                                                        ShortcutHandlerPair shp = new ShortcutHandlerPair(name.ToLower(), properties);

                                                        if (shp.GetState() is bool)
                                                        {
                                                            if (shp.Properties.HasWebAccess && UpdateStateWebPage != null)
                                                            {
                                                                UpdateStateWebPage(this, new FeedbackEventArgs() { ShortcutName = shp.Shortcut, Value = false, SenderName = "default" });
                                                            }
                                                        }
                                                        shp.Maximum = maximum;
                                                        shp.Minimum = minimum;
                                                        shp.StateKeys = state_key_subset_list;
                                                        shortcut_list.Add(shp);

                                                        shortcut_name_list.Add(name);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A root element that is not named shortcuts is only logged.
                                    // The server is still created and initialization still
                                    // completes with no XML shortcuts.
                                    Utilities.FrameworkDebugOutput("Failed to load shortcuts XML", "WPF");
                                }

                                // The first count is of handlers added through AddShortcut or
                                // AddDynamicShortcut before initialization. The second is of
                                // handlers parsed from the XML.
                                Utilities.FrameworkDebugOutput("Number of Shortcut Handlers in temp list: " + m_HandlerList.Count().ToString(), "SHP");
                                Utilities.FrameworkDebugOutput("Number of Shortcut Handlers in preinit list: " + shortcut_list.Count().ToString(), "SHP");

                                // XML-parsed handlers come first, then those added before
                                // initialization. Distinct drops entries that
                                // ShortcutHandlerPair's own equality treats as the same.
                                shortcut_list.AddRange(m_HandlerList);
                                m_HandlerList = shortcut_list.Distinct().ToList();

                                Utilities.FrameworkDebugOutput("Number of Shortcut Handlers: " + m_HandlerList.Count().ToString(), "SHP");

                                // Sorting must finish before m_IsInitialized is set, because
                                // FindShortcutHandlerPair and the BinarySearch calls in the Add
                                // methods assume sorted order.
                                m_HandlerList.Sort();
                            }
                            else
                            {
                                Utilities.FrameworkDebugOutput("Shortcuts XML not found.", "WPF");
                                // The message box blocks this thread, while it holds the init
                                // lock, until the user dismisses it.
                                MessageBox.Show("Shortcuts XML not found.");
                            }

                            // Only XML names are passed in. States for handlers added before
                            // initialization come through m_StatesToCreateOnInitialized below.
                            m_ShortcutsServer = new ShortcutsServer(input_response, output_command, shortcut_name_list, this);
                            m_ShortcutsServer.FullStateChanged += this.OnShortcutsServerFullStateChanged;
                            // Creates the states that AddShortcut could not create earlier because
                            // no server existed yet.
                            foreach (string state in m_StatesToCreateOnInitialized)
                            {
                                m_ShortcutsServer.AddState(state);
                            }

                            // Must be set before HandlePreInitCommands. Otherwise the replayed
                            // Attach and SetState calls would see the uninitialized flag and
                            // append to the very lists being iterated, which throws
                            // InvalidOperationException.
                            m_IsInitialized = true;

                            // handle any calls that we retained from before
                            HandlePreInitCommands();

                            if (ShortcutsInitialized != null)
                            {
                                ShortcutsInitialized(this, EventArgs.Empty);
                            }
                        }

                        // dispatch the shortcut queue processing thread
                        new System.Threading.Thread(new System.Threading.ThreadStart(CommandThreadProc))
                        {
                            // A background thread, so it does not keep the process alive. It
                            // blocks on _CommandQueue through CommandThreadProc and runs every
                            // command that TriggerCommand does not handle inline.
                            Name = "UI.Shortcuts",
                            Priority = System.Threading.ThreadPriority.Normal,
                            IsBackground = true
                        }.Start();
                    }
                }
            }

            catch (Exception e)
            {
                // Failures are not reported to the caller. IsInitialized staying false is the only
                // visible sign.
                Utilities.FrameworkDebugOutput("Failed to InitShortcuts " + "Exception Thrown: " + e.ToString(), "WPF");
            }
        }

		/// <summary>
		/// Forwards the server's notification with this object as the sender.
		/// </summary>
		private void OnShortcutsServerFullStateChanged(Object sender, EventArgs e)
		{
			if (this.FullStateChanged != null) {
				this.FullStateChanged( this, EventArgs.Empty );
			}
		}

        /// <summary>
        /// Adds a dynamically size shortcut to the system if it doesn't already exist.
        /// </summary>
        /// <param name="shortcut">The shortcut to add.</param>
        /// <returns>True if successful.</returns>
        public bool AddDynamicShortcut(string shortcut)
        {
            // A dynamic shortcut has no state type and no bounds. Its name is lowercased to match
            // the sorted lookup.
            ShortcutHandlerPair shp = new ShortcutHandlerPair(shortcut.ToLower(), new ShortcutProperties()
            {
                ShortcutType = new ShortcutType(true),
                StateType = null,
                IsToggle = false,
                SupportsLogging = true,
                DefaultProcessing = ShortcutProcessing.NotSpecified
            }
            );
            // Stays -1 before initialization, so the add branch is always taken then. Duplicates
            // added at that point are dropped later by Distinct in InitShortcuts.
            int index = -1;
            if (m_IsInitialized)
            {
                // BinarySearch uses ShortcutHandlerPair's comparison. A miss returns the
                // complement of the insertion point: searching "b" in [a, c] returns -2, and ~(-2)
                // is 1, so "b" goes between them.
                index = m_HandlerList.BinarySearch(shp);
            }

			// ok to add 
            if (index < 0)
            {
                if (m_IsInitialized)
                {
                    // Inserting at the complemented index keeps the list sorted, which the binary
                    // searches depend on.
                    index = ~index;
                    m_HandlerList.Insert(index, shp);
                }
                else
                {
                    // Rechecks under the init lock because InitShortcuts may have finished since
                    // the first test.
                    lock (m_InitLockObject)
                    {
                        if (m_IsInitialized)
                        {
                            index = ~index;
                            m_HandlerList.Insert(index, shp);
                        }
                        else
                        {
                            // Before initialization the pair is appended unsorted. InitShortcuts
                            // merges and sorts the list before any search runs.
                            m_HandlerList.Add(shp);
                        }
                    }
                }
            }
            else
            {
                // A pair that compares equal is already present. It is left unchanged and the call
                // reports failure.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a shortcut to the system if it doesn't already exist.
        /// Shortcuts should be added inside the Init function body. 
        /// This is so we can guarantee that our printing mechanism will always print shortcuts ordered by name.
        /// </summary>
        /// <param name="shortcut">The shortcut to add.</param>
        /// <param name="shortcut_type">The type of the shortcut.</param>
        /// <param name="state_type">The type of the state linked to the shortcut.</param>
        /// <returns>True if successful.</returns>
        public bool AddShortcut(string shortcut, Type shortcut_type, Type state_type)
        {
            // The pair carries fixed shortcut and state types and no bounds, so
            // CoerceShortcutValue never clamps it.
            ShortcutHandlerPair shp = new ShortcutHandlerPair(shortcut.ToLower(), new ShortcutProperties()
            {
                ShortcutType = new ShortcutType(shortcut_type),
                StateType = new ShortcutType(state_type),
                IsToggle = false,
                SupportsLogging = true,
                DefaultProcessing = ShortcutProcessing.NotSpecified
            }
            );
            int index = -1;
            if (m_IsInitialized)
            {
                index = m_HandlerList.BinarySearch(shp);
            }

			// ok to add 
            if (index < 0)
            {
                if (m_IsInitialized)
                {
                    index = ~index;
                    m_HandlerList.Insert(index, shp);
                }
                else
                {
                    lock (m_InitLockObject)
                    {
                        if (m_IsInitialized)
                        {
                            index = ~index;
                            m_HandlerList.Insert(index, shp);
                        }
                        else
                        {
                            m_HandlerList.Add(shp);
                        }
                    }
                }

                if (m_ShortcutsServer != null)
                {
                    // Once the server exists, the state is created right away, using the name as
                    // passed rather than lowercased.
                    m_ShortcutsServer.AddState(shortcut);
                }
                else
                {
                    // Queued for InitShortcuts, which creates these states right after
                    // constructing the server.
                    m_StatesToCreateOnInitialized.Add(shortcut);
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs after the handler, both inline from TriggerCommand and on the worker thread from
        /// ProcessCommands. It handles logging, macro recording, surface-macro forwarding and debug
        /// output.
        /// </summary>
        private void PerformShortcutPostProcessing(ShortcutCommand command, bool rc, bool isLogged)
		{
			// Catch Command Processing Behavior after sorting out processing time
			if (!command.Args.Delegated  && !command.Args.ShortcutName.StartsWith(BypassRecordPrefix))
			{
				// An unhandled result is only logged. It does not stop recording.
				if (!rc)
				{
					Utilities.FrameworkDebugOutput("Shortcut Unhandled: " + command.Args.ShortcutName);
				}

				// Measures the pause since the last logged shortcut. For example, a previous log
				// at 10:00:00.000 and now 10:00:01.250 gives 1250 ms; the cast to long drops any
				// fraction.
				var delta = DateTime.Now.Subtract(LastShortcutTimestamp);
				if (isLogged && (m_Logger != null))
				{
					// The pause is written before the shortcut it precedes, and the timestamp
					// moves only when something was actually logged.
					m_Logger.LogSleep((long)delta.TotalMilliseconds);
					m_Logger.LogShortcut(command.Args);
					LastShortcutTimestamp = DateTime.Now;
				}

				// Macro forwarding does not depend on a logger. SendShortcutToMacro rechecks
				// SupportsLogging and IsLogged on its own.
				if (isLogged)
				{
					SendShortcutToMacro(command.Shortcut, command.Args);
				}
			}

			// Runs for every command, including delegated ones and ones whose name starts with the
			// bypass prefix.
			SendShortcutToMacroSurfaceManager(command.Shortcut, command.Args);

			// Log Behavior after processing
			string arg_val = (command.Args.Value == null) ? "null" : command.Args.Value.ToString();
			// Dictionaries are printed key by key: {x: 1, y: 2} becomes "x: 1 y: 2 " with a
			// trailing space.
			if ((command.Args.Value != null) && (command.Args.Value.GetType() == typeof(Dictionary<string, object>)))
			{
				arg_val = "";
				foreach (var kv in ((Dictionary<string, object>)command.Args.Value))
				{
					arg_val += kv.Key + ": " + kv.Value + " ";
				}
			}

            // The debug line is written only when feedback is enabled through the settings or the
            // registry.
            if (IsShortcutsFeedbackEnabled())
			{
				Utilities.FrameworkDebugOutput("Shortcut Triggered: " + command.Args.ShortcutName + "(" + arg_val + ")", "SCUTALL");
			}
		}

        /// <summary>
        /// Complete all post scut processing and determine when to actually trigger the
        /// shortcut on its EventHandler list.
        /// </summary>
        /// <param name="command">The shortcut command to trigger</param>
        private bool TriggerCommand(ShortcutCommand command)
        {
            // Before InitShortcuts or after Shutdown, nothing runs and no filter sees the command.
            if (!m_IsInitialized || m_IsShuttingDown)
            {
                return false;
            }

            string shortcut = command.Shortcut;

			
            // Apply Filter Behavior at Entry
            foreach (Filter fil in m_FilterList)
            {
                // Filters run in the order added, each receiving the previous filter's output. A
                // filter may replace the arguments object entirely or set Handled.
                command.Args = fil.FilterShortcut(command.Args);
            }
            // A filter that marks the arguments handled ends processing before the lookup, and the
            // caller gets false.
            if (command.Args.Handled)
            {
                return false;
            }
            
			// Get some knowledge of Cardinalities
            command.Args.Delegated = false;
			string arg_val = (command.Args.Value == null) ? "null" : command.Args.Value.ToString();

			// Initiate Handling of Shortcut
			ShortcutHandlerPair shp = FindShortcutHandlerPair(shortcut);
            // Stored on the arguments even when null, so handlers and later steps can reach the
            // pair without another lookup.
            command.Args.ShortcutHandlerPair = shp;

            if (shp == null)
            {
                // An unknown name is reported as a high-priority notification. The caller gets
                // false and nothing is queued.
                Config.NotificationSystem.Instance.AddMessage(
                    String.Format("Shortcut Not Found: {0}", shortcut),
                    Config.PriorityLevel.High);
                return false;
            }
			else
			{
				// Process information - set the processing style according to defaults, then override with specifications
				ShortcutProcessing default_processing = (shp.Properties.DefaultProcessing == ShortcutProcessing.NotSpecified) ? _DefaultProcessing : shp.Properties.DefaultProcessing;
				ShortcutProcessing processing = (command.SProcessing == ShortcutProcessing.NotSpecified) ? default_processing : command.SProcessing;

				// Type Specifications (i.e 'int' 'long' 'bool' 'double' 'dictionary')
				if (shp.Properties.ShortcutType != null)
				{
					// Check for type mismatch
					if ((command.Args.Value != null) && (!WpfUtilities.AreTypesConvertable(shp.Properties.ShortcutType.Type, command.Args.Value.GetType())))
					{
						string incorrect_type = shp.Properties.ShortcutType.Type.ToString();
						string correct_type = command.Args.Value.GetType().ToString();

						// A mismatch is only logged. The value reaches the handler unchanged and
						// unclamped.
						Utilities.FrameworkDebugOutput("Wrong type for shortcut: " + shp.Shortcut + "(" + arg_val + ")" + ",expecting " + incorrect_type + "  got " + correct_type, "SCUT");
					}
					//If numeric, enforce maximums and minimums
					else
					{
						// Clamping applies only to values whose type passed the convertibility
						// check above.
						command.Args.Value = CoerceShortcutValue(command.Args, shp);
					}
				}

				// Check dictionary keys, if not a dynamic type
				if (shp.Properties.ShortcutType != null && shp.Properties.ShortcutType.Type == typeof(Dictionary<string, object>) && !shp.Properties.ShortcutType.IsDynamicDictionary)
				{
					// For a fixed dictionary shortcut, each key in the incoming dictionary must be
					// declared. Extra keys fail the check, but missing keys do not. A failure is
					// only logged.
					bool type_match = ((command.Args.Value != null) && (command.Args.Value.GetType() == typeof(Dictionary<string, object>)));

					if (type_match)
					{
						foreach (var applied_type in ((Dictionary<string, object>)command.Args.Value))
						{
							if (!shp.Properties.ShortcutType.DictionaryTypes.ContainsKey(applied_type.Key))
							{
								type_match = false;
								break;
							}
						}
					}

					if (!type_match)
					{
						Utilities.FrameworkDebugOutput("Wrong types for shortcut: " + shp.Shortcut, "SCUT");
					}
				}

				// Now that we're settled for presentation information, let's Handle shortcuts processing time

				// Process in-line if Immediate
				if (processing == ShortcutProcessing.Immediate && !m_IsShuttingDown)
				{
                    bool rc = false;
                    // rc is written inside the lambda and read after InvokeIfNecessary returns,
                    // then passed to post-processing.
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        rc = shp.TriggerShortcut(command.Args);
                    });
                    PerformShortcutPostProcessing(command, rc, command.Args.IsLogged);
				}
				// Otherwise queue Shortcut Execution
				else if (!m_IsShuttingDown)
				{
					// Threaded and ThreadedAndInvoke commands wait here for ProcessCommands on the
					// worker thread, and post-processing happens there.
					_CommandQueue.Add(command);
				}
			}

			// True means the command was accepted and dispatched, not that a handler handled it.
			// The handler's result only feeds post-processing.
			return true;
		}

        /// <summary>
        /// Triggers with no value. The command is logged and uses the configured processing mode.
        /// </summary>
        public bool TriggerShortcut(string shortcut)
        {
            ShortcutCommand command = new ShortcutCommand();

            command.Args = new ShortcutEventArgs();
            command.Args.ShortcutName = shortcut;
            command.Shortcut = shortcut;
            command.SProcessing = ShortcutProcessing.NotSpecified;
            command.Args.IsLogged = true;

            return TriggerCommand(command);
        }

		/// <summary>
		/// Same as the name-only overload, with a value attached to fresh arguments.
		/// </summary>
		public bool TriggerShortcut(string shortcut, object value) 
		{
            ShortcutCommand command = new ShortcutCommand();

            command.Args = new ShortcutEventArgs();
            command.Args.ShortcutName = shortcut;
            command.Args.Value = value;
            command.Shortcut = shortcut;
            command.SProcessing = ShortcutProcessing.NotSpecified;
            command.Args.IsLogged = true;

			return TriggerCommand(command);
        }

        /// <summary>
        /// The caller's arguments object is used directly, so its ShortcutName is overwritten and
        /// filters or handlers may change it further.
        /// </summary>
        public bool TriggerShortcut(string shortcut, ShortcutEventArgs e)
        {
            ShortcutCommand command = new ShortcutCommand();

            command.Args = e;
            command.Args.ShortcutName = shortcut;
            command.Shortcut = shortcut;
            command.SProcessing = ShortcutProcessing.NotSpecified;
            command.Args.IsLogged = e.IsLogged;

			return TriggerCommand(command);
        }

        /// <summary>
        /// Same as the previous overload, but the logging flag is taken from the parameter instead
        /// of from the arguments.
        /// </summary>
        public bool TriggerShortcut(string shortcut, ShortcutEventArgs e, bool isLogged)
        {
            ShortcutCommand command = new ShortcutCommand();

            command.Args = e;
            command.Args.ShortcutName = shortcut;
            command.Shortcut = shortcut;
            command.SProcessing = ShortcutProcessing.NotSpecified;
            command.Args.IsLogged = isLogged;

			return TriggerCommand(command);
        }

		/// <summary>
		/// Lets the caller force a processing mode over the XML and root defaults.
		/// </summary>
		public bool TriggerShortcut(string shortcut, ShortcutEventArgs e, ShortcutProcessing sprocessing) 
		{
            ShortcutCommand command = new ShortcutCommand();

            command.Args = e;
            command.Args.ShortcutName = shortcut;
            command.Shortcut = shortcut;
            command.SProcessing = sprocessing;
            command.Args.IsLogged = e.IsLogged;

			return TriggerCommand(command);
		}

		/// <summary>
		/// Combines a forced processing mode with an explicit logging flag.
		/// </summary>
		public bool TriggerShortcut(string shortcut, ShortcutEventArgs e, ShortcutProcessing sprocessing, bool isLogged) 
		{
            ShortcutCommand command = new ShortcutCommand();
			
			command.Args = e;
			command.Args.ShortcutName = shortcut;
			command.Shortcut = shortcut;
			command.SProcessing = sprocessing;
			command.Args.IsLogged = isLogged;

			return TriggerCommand(command);
		}

        /// <summary>
        /// The loop has no exit. Each pass runs ProcessCommands through
        /// Controls.ExceptionLogger.PerformActionAndLogExceptions.
        /// </summary>
        protected void CommandThreadProc()
        {
			// runs until the process completes
			while(true)
			{
				Controls.ExceptionLogger.PerformActionAndLogExceptions(ProcessCommands);
			}
        }

        /// <summary>
        /// Handles one queued command per call, blocking until one is available.
        /// </summary>
        protected void ProcessCommands()
        {
			if (!m_IsInitialized)
			{
				// Polls every 400 ms while uninitialized instead of blocking on the queue.
				System.Threading.Thread.Sleep(400);
				return;
			}

            // Take blocks this background thread until TriggerCommand adds a command.
            var command = _CommandQueue.Take();
			if (command.Args == null)
			{
				return;
			}

            string shortcut = command.Args.ShortcutName;
			// Looks the pair up by Args.ShortcutName, while TriggerCommand used command.Shortcut.
			// The two are equal unless a filter renamed the arguments.
			ShortcutHandlerPair shp = FindShortcutHandlerPair(shortcut);
			if (shp == null)
			{
                Config.NotificationSystem.Instance.AddMessage(
                    String.Format("Shortcut Not Found: {0}",shortcut), 
                    Config.PriorityLevel.High);

				return;
			}

			// Recomputes the same three-level processing choice used in TriggerCommand.
			ShortcutProcessing default_processing = (shp.Properties.DefaultProcessing == ShortcutProcessing.NotSpecified) ? _DefaultProcessing : shp.Properties.DefaultProcessing;
			ShortcutProcessing processing = (command.SProcessing == ShortcutProcessing.NotSpecified) ? default_processing : command.SProcessing;

            // Process the shortcut
            bool rc = false;
            if (processing == ShortcutProcessing.ThreadedAndInvoke)
            {
                // Skips the handler once the application is gone, its dispatcher is shutting down,
                // or Shutdown was called. rc stays false, but post-processing still runs.
                if (Application.Current != null &&
                    !Application.Current.Dispatcher.HasShutdownStarted &&
                    !m_IsShuttingDown)
                {
                    // Exceptions from the invoked handler are swallowed here, so they never reach
                    // the outer exception logger.
                    try
                    {
                        NetUtilities.InvokeIfNecessary(() =>
                        {
                            rc = shp.TriggerShortcut(command.Args);
                        });
                    }
                    catch (Exception)
                    { /* if it fails, then doesn't matter... probably is shutting down anyway */ }
                }
            }
            else
            {
                // Threaded commands, and any mode other than ThreadedAndInvoke, run the handler
                // directly on this worker thread.
                rc = shp.TriggerShortcut(command.Args);
            }

            // Post-processing runs on the worker thread for every queued command, whatever the
            // handler returned.
            PerformShortcutPostProcessing(command, rc, command.Args.IsLogged);

        }

        /// <summary>
        /// Coerces the Event Argument Value to the
        /// Maximum or Minimum specified
        /// </summary>
        /// <param name="sargs"></param>
        /// <param name="shp"></param>
        /// <returns></returns>
        private object CoerceShortcutValue(ShortcutEventArgs sargs, ShortcutHandlerPair shp)
        {
            // Returns the original value unless it lies outside a bound of exactly the same type.
            object val = sargs.Value;

            if (shp.Properties.ShortcutType != null)
            {
                // The value's runtime type must match the bound's exactly. An int 5 sent to a long
                // shortcut is not clamped, because it fails the is long test.
                if (shp.Properties.ShortcutType.Type == typeof(int))
                {
                    // With int bounds 0 to 100, a value of 150 becomes 100 and -5 becomes 0. The
                    // maximum is tested first, so a value above it never reaches the minimum test.
                    if (shp.Maximum != null && shp.Maximum is int &&
                        sargs.Value is int &&
                        (int)sargs.Value > (int)shp.Maximum)
                    {
                        val = shp.Maximum;
                    }
                    else if (shp.Minimum != null && shp.Minimum is int &&
                        sargs.Value is int &&
                        (int)sargs.Value < (int)shp.Minimum)
                    {
                        val = shp.Minimum;
                    }
                }
                else if (shp.Properties.ShortcutType.Type == typeof(long))
                {
                    if (shp.Maximum != null && shp.Maximum is long &&
                        sargs.Value is long &&
                        (long)sargs.Value > (long)shp.Maximum)
                    {
                        val = shp.Maximum;
                    }
                    else if (shp.Minimum != null && shp.Minimum is long &&
                        sargs.Value is long &&
                        (long)sargs.Value < (long)shp.Minimum)
                    {
                        val = shp.Minimum;
                    }
                }
                else if (shp.Properties.ShortcutType.Type == typeof(double))
                {
                    // Doubles are clamped the same way. NaN compares false to both bounds and
                    // passes through unchanged.
                    if (shp.Maximum != null && shp.Maximum is double &&
                        sargs.Value is double &&
                        (double)sargs.Value > (double)shp.Maximum)
                    {
                        val = shp.Maximum;
                    }
                    else if (shp.Minimum != null && shp.Minimum is double &&
                        sargs.Value is double &&
                        (double)sargs.Value < (double)shp.Minimum)
                    {
                        val = shp.Minimum;
                    }
                }
            }

            return val;
        }

        /// <summary>
        /// Normalize a Shortcut Value to between [0,1]
        /// </summary>
        /// <param name="sargs"></param>
        /// <returns></returns>
        public object GetNormalizedShortcutValue(ShortcutEventArgs sargs)
        {
            // Finds the shortcut's pair to read the bounds parsed from the XML.
            ShortcutHandlerPair shp = FindShortcutHandlerPair(sargs.ShortcutName);
            object val = sargs.Value;

            // Without both bounds, the raw value is returned unchanged, as it is for non-numeric
            // values.
            if (shp.Minimum != null && shp.Maximum != null)
            {
                if (sargs.Value is double ||
                    sargs.Value is long ||
                    sargs.Value is int)
                {
                    // Mixed numeric types are all converted to double, so an int value with long
                    // bounds still normalizes.
                    double dval = Convert.ToDouble(sargs.Value);
                    double min = Convert.ToDouble(shp.Minimum);
                    double max = Convert.ToDouble(shp.Maximum);


                    // Equal bounds return a boxed int 0, not a double.
                    if (max - min == 0) return 0;  // avoid division by zero
                    // A value at or below the minimum returns 0.0. Otherwise the clamped value is
                    // scaled: with bounds 0 to 200, 50 gives 0.25 and 250 clamps to 200 and gives
                    // 1.0.
                    if ((dval < min ? min : dval > max ? max : dval) == min) return (double)(0);

                    // Scales the clamped value into [0,1]
                    val = ((dval < min ? min : dval > max ? max : dval) - min) / (max - min);
                }
            }

            return val;
        }

        /// <summary>
        /// Sends the shortcut command to the macro surface manager
        /// </summary>
        /// <param name="shortcut">the shortcut</param>
        /// <param name="e">the shortcut arguments</param>
        private void SendShortcutToMacroSurfaceManager(string shortcut, ShortcutEventArgs e)
        {
            // The decision uses the name on the arguments, not the shortcut parameter.
            string sname = e.ShortcutName;
            // Only these two names are forwarded to the macro surface manager.
            if (sname == "surface_macro" || sname == "record_surface_macro")
            {
                // When Value is null, the null content is skipped by XElement, so the gesture has
                // only its type attribute.
                XElement gest_item = new XElement("gesture", new object[] { new XAttribute("type", "Surface"), e.Value != null ? new XAttribute("value", e.Value) : null });

                // send the shortcut to the macro surface manager
                using (Xml comm = new Xml(gest_item.ToString(SaveOptions.None)))
                {
                    // The message is sent with the value 500 passed to Send, and the Xml object is
                    // disposed right afterwards.
                    comm.Send("Macro|surface:manager", 500);
                }
            }
        }

        /// <summary>
        /// Sends the given shortcut to the macro surface manager
        /// to check if there is any macros to be run.
        /// </summary>
        /// <param name="shortcut">the shortcut</param>
        /// <param name="val">the attribute</param>
		public bool SendShortcutToMacro(string shortcut, object val = null)
		{
            // Wraps a bare value in new arguments. IsLogged keeps whatever default
            // ShortcutEventArgs gives it.
            ShortcutEventArgs e = new ShortcutEventArgs();
            e.ShortcutName = shortcut;
            e.Value = val;
			return SendShortcutToMacro(shortcut, e);
        }

        /// <summary>
        /// Records a shortcut for macros after several guards, each returning false: unknown name,
        /// not initialized, logging disabled for the shortcut, or arguments not logged.
        /// </summary>
        public bool SendShortcutToMacro(string shortcut, ShortcutEventArgs e)
        {

			ShortcutHandlerPair shp = FindShortcutHandlerPair(shortcut);
			if (shp == null)
			{
				return false;
			}
			if (!m_IsInitialized)
			{
				return false;
			}
			if (!shp.Properties.SupportsLogging) 
			{
				return false;
			}
			if (!e.IsLogged)
			{
				return false;
			}
			// This name counts as success but is neither formatted, logged nor passed to
			// RecordShortcut.
			if (shortcut == "switcher_force_finish_and_send_changes")
			{
				return true;
			}

			// The pair was found above, so FormatArgs does not return null here. It copies the
			// value and applies toggle state.
			ShortcutEventArgs arguments = FormatArgs(shortcut, e);
            TriggerSCUTMessage(shortcut, arguments.Value);
			
			if (this.RecordShortcut != null)
			{
                // Listeners get the caller's arguments as the sender and the formatted copy as the
                // event arguments.
                this.RecordShortcut(e, arguments);
			}

			return true;
        }

		/// <summary>
		/// Returns null for an empty name, before initialization, or when no pair matches. Misses
		/// are logged only when logFailures is set and feedback is enabled.
		/// </summary>
		public ShortcutHandlerPair FindShortcutHandlerPair(string findShortcut, bool logFailures=true)
		{
            if (String.IsNullOrEmpty(findShortcut) || !m_IsInitialized)
			{
                if (!m_IsInitialized && IsShortcutsFeedbackEnabled() && logFailures)
                {
                    Utilities.FrameworkDebugOutput("Failed to find SHPair " + findShortcut + ", due to being uninitialized.", "SHP");
                }

				return null;
			}

            // binary search over the sorted m_HandlerList
            string findIndex = findShortcut.Trim().ToLower();
            int min = 0;
            int max = m_HandlerList.Count - 1;
            while (min <= max)
            {
                // Standard binary search over m_HandlerList. It relies on the list being sorted in
                // the same ordinal order used by the comparison below.
                int mid = (min + max) / 2;
                var comparing_shp = m_HandlerList[mid];

                // Searching "gain" in [bass, gain, mute]: mid 1 matches at once. Searching "zoom":
                // mid 1 gives "zoom" > "gain", so min becomes 2; mid 2 gives "zoom" > "mute", so
                // min becomes 3, the loop ends, and null is returned.
                int comp_val = String.CompareOrdinal(findIndex, comparing_shp.Shortcut);
                if (comp_val == 0)
                {
                    return comparing_shp;
                }
                else if (comp_val < 0)
                {
                    max = mid - 1;
                }
                else if (comp_val > 0)
                {
                    min = mid + 1;
                }
            }

            // A miss after the search is logged with the handler count, to help spot names that
            // never loaded.
            if (logFailures && IsShortcutsFeedbackEnabled())
            {
                Utilities.FrameworkDebugOutput(String.Format("Failed to find SHPair: {0}. Total number of Shortcut Handlers: {1}", findShortcut, m_HandlerList.Count().ToString()), "SHP");
            }

            return null;
	    }

        /// <summary>
        /// Queries the current state of particular shortcut.
        /// </summary>
        /// <param name="shortcut">The shortcut who's state we would like to know.</param>
        /// <returns>It's state.</returns>
        public object GetState(string shortcut)
        {
            // Returns null both before initialization and for unknown shortcuts, so callers cannot
            // tell these cases from a null state.
            if (!m_IsInitialized)
            {
                return null;
            }

            // Lookup failures are not logged for state queries.
            ShortcutHandlerPair shp = FindShortcutHandlerPair(shortcut, false);
            if (shp != null)
            {
                return shp.GetState();
            }
            return null;
        }

        /// <summary>
        /// Queries the current state of a group of shortcuts.
        /// </summary>
        /// <param name="shortcut">The shortcut prefix of the group who's state we would like to know.</param>
        /// <returns>All of the the group's states.</returns>
        public IEnumerable<object> GetStates(string shortcut)
        {
            // Returns an empty list rather than null before initialization and for unknown names.
            if (!m_IsInitialized)
            {
                return new List<object>();
            }

            ShortcutHandlerPair shp = FindShortcutHandlerPair(shortcut, false);
            if (shp != null)
            {
                return shp.GetStates();
            }
            return new List<object>();
        }

        /// <summary>
        /// Just forwards to SetState and returns its result.
        /// </summary>
        public bool SetAndSendState(string shortcut, object state_value)
        {
            return SetState(shortcut, state_value);
        }

        public bool SetAndSendState(string shortcut, object state_value, string sender)
        {
            return SetState(shortcut, state_value, sender);
        }

        /// <summary>
        /// Updates a shortcut's state and notifies listeners. It returns true only when the pair
        /// exists and accepts the update.
        /// </summary>
        public bool SetState(string shortcut, object state_value, string sender, bool ForceUpdate)
        {
            if (!m_IsInitialized)
            {
                // Queued for replay after initialization. The caller gets false even though the
                // value will be applied later.
                _PreInitSetStates.Add(new Tuple<string,object,string>(shortcut, state_value, sender));
                return false;
            }

            FeedbackEventArgs feedback_args = new FeedbackEventArgs();
            feedback_args.ShortcutName = shortcut;
            feedback_args.Value = state_value;
            feedback_args.SenderName = sender;

            // State filters run in the order added and may change the name, value or sender.
            foreach (Filter fil in m_FilterList)
            {
                feedback_args = fil.FilterState(feedback_args);
            }

            // The lookup uses the filtered name, so a filter can redirect a state to a different
            // shortcut.
            ShortcutHandlerPair shp = FindShortcutHandlerPair(feedback_args.ShortcutName, false);
            // The validation, debug output and web page update below happen only when UpdateState
            // reports true.
            if (shp != null && shp.UpdateState(feedback_args.Value, sender, ForceUpdate))
            {
                // validation
                if (shp.Properties.StateType != null && (feedback_args.Value != null) &&
                    (!WpfUtilities.AreTypesConvertable(shp.Properties.StateType.Type, feedback_args.Value.GetType())))
                {
                    // A type mismatch is only logged after the state has been accepted. The value
                    // is not rejected.
                    Utilities.FrameworkDebugOutput("Wrong type for state: " + shp.Shortcut + "(" + feedback_args.Value.ToString() + ") is " + feedback_args.Value.GetType().ToString() + ". Expecting " + shp.Properties.StateType.Type.ToString(), "SCUT");
                }
                if (IsShortcutsFeedbackEnabled())
                {
                    if (shp.Properties.SupportsLogging)
                    {
                        Utilities.FrameworkDebugOutput(shortcut + ": " + (feedback_args.Value ?? "null").ToString(), "STATE");
                    }
                }
                // Web-accessible shortcuts push the filtered arguments to the web page handler.
                if (feedback_args != null && shp.Properties.HasWebAccess && UpdateStateWebPage != null)
                {
                    UpdateStateWebPage(this, feedback_args);
                }

                return true;
            }

            // An unknown name, or an update that UpdateState declines, returns false.
            return false;
        }

        public bool SetState(string shortcut, object state_value)
        {
            return SetState(shortcut, state_value, null, false);
        }

        public bool SetState(string shortcut, object state_value, string sender)
        {
            return SetState(shortcut, state_value, sender, false);
        }

        /// <summary>
        /// Attaches an EventHandler to the Shortcut event.
        /// </summary>
        /// <param name="shortcut">The shortcut.</param>
        /// <param name="handler">The EventHandler.</param>
        public void AttachToShortcut(string shortcut, EventHandler<ShortcutEventArgs> handler)
        {
            if (!m_IsInitialized)
            {
                // Null names or handlers are dropped silently. Everything else waits for
                // HandlePreInitCommands.
                if (shortcut != null && handler != null)
                {
                    _PreInitAttachShortcut.Add(new Tuple<string, EventHandler<ShortcutEventArgs>>(shortcut, handler));
                }
                return;
            }

            // An unknown name is logged, if feedback is on, and otherwise ignored.
            ShortcutHandlerPair shp = FindShortcutHandlerPair(shortcut, true);
            if (shp != null)
            {
                shp.AttachToShortcut(handler);
            }
        }

        /// <summary>
        /// Removes an EventHandler from the Shortcut event.
        /// </summary>
        /// <param name="shortcut">The shortcut.</param>
        /// <param name="handler">The EventHandler.</param>
        public void RemoveFromShortcut(string shortcut, EventHandler<ShortcutEventArgs> handler)
        {
            if (!m_IsInitialized)
            {
                // Matches pending entries by name and delegate equality, then removes every match.
                var to_remove = _PreInitAttachShortcut.Where(t => t.Item1.Equals(shortcut) && t.Item2.Equals(handler)).ToList();
                foreach (var i in to_remove)
                {
                    _PreInitAttachShortcut.Remove(i);
                }
            }

            // This runs before initialization too, but FindShortcutHandlerPair returns null then,
            // so only the pending list is affected.
            ShortcutHandlerPair shp = FindShortcutHandlerPair(shortcut, true);
            if (shp != null)
            {
                shp.RemoveFromShortcut(handler);
            }
        }

        /// <summary>
        /// Attaches an EventHandler to the StateChanged event.
        /// </summary>
        /// <param name="shortcut">The shortcut.</param>
        /// <param name="handler">The EventHandler.</param>
        public void AttachToStateChange(string shortcut, EventHandler<FeedbackEventArgs> handler)
        {
            if (!m_IsInitialized)
            {
                if (shortcut != null && handler != null)
                {
                    // Held until initialization, then attached in HandlePreInitCommands.
                    _PreInitAttachState.Add(new Tuple<string, EventHandler<FeedbackEventArgs>>(shortcut, handler));
                }
                return;
            }

            // Unlike attaching to a shortcut, lookup failures here are not logged.
            ShortcutHandlerPair shp = FindShortcutHandlerPair(shortcut, false);
            if (shp != null)
            {
                shp.AttachToStateChange(handler);
            }
        }


        /// <summary>
        /// Removes an EventHandler from the StateChanged event.
        /// </summary>
        /// <param name="shortcut">The shortcut.</param>
        /// <param name="handler">The EventHandler.</param>
        public void RemoveFromStateChange(string shortcut, EventHandler<FeedbackEventArgs> handler)
        {
            if (!m_IsInitialized)
            {
                // Pending entries are matched by name and delegate equality, as for shortcut
                // handlers.
                var to_remove = _PreInitAttachState.Where(t => t.Item1.Equals(shortcut) && t.Item2.Equals(handler)).ToList();
                foreach (var i in to_remove)
                {
                    _PreInitAttachState.Remove(i);
                }
            }

            ShortcutHandlerPair shp = FindShortcutHandlerPair(shortcut, false);
            if (shp != null)
            {
                shp.RemoveFromStateChange(handler);
            }
        }

        /// <summary>
        /// Adds a filter applied to every shortcut event
        /// </summary>
        /// <param name="fil">The trigger filter to add.</param>
        public void AddFilter(Filter fil)
        {
            // Adding the same filter twice has no effect. Filters run in the order they were
            // added.
            if (!m_FilterList.Contains(fil))
            {
                m_FilterList.Add(fil);
            }
        }

        /// <summary>
        /// Removes a type of filter from the filter list
        /// </summary>
        /// <param name="filterType">The type of filter to remove</param>
        public void RemoveFilterType(Type filterType)
        {
            // Matches the exact runtime type only, so filters of derived types stay in the list.
            List<Filter> toRemove = new List<Filter>();
            foreach (Filter fil in this.m_FilterList)
            {
                if (fil.GetType() == filterType && !toRemove.Contains(fil))
                {
                    toRemove.Add(fil);
                }
            }
            foreach (Filter fil in toRemove)
            {
                this.m_FilterList.Remove(fil);
            }
        }

        /// <summary>
        /// This function refers a Command, typically received with a Destination of State:Listener
        /// to all state Listeners.  Listeners are some function that responds to Discussion with a given process
        /// Namely, a Listener has 
        ///    1.  a port in State:Listener
        ///    2.  Hereon, the State:Listener sends to Listener, but Listener may send to the 
        ///        to itself
        ///    3.   Server may correlate X:Listener to whatever it wants on its side.
        /// </summary>
        /// <param name="command"></param>
        public void ReferCommandToStateListeners(String command, Dictionary<string, string> attributesDictionary)
        {
            // Does nothing before initialization, because the server does not exist yet.
            if (m_IsInitialized)
            {
                m_ShortcutsServer.ReferCommandToStateListeners(command, attributesDictionary);
            }
        }

        /// <summary>
        /// Lazily creates the shared instance with a double-checked lock. The constructor is
        /// public, so other instances can still be created directly.
        /// </summary>
        public static Shortcuts GetShortcuts()
        {
            if (m_Shortcuts == null)
            {
                lock (m_InstanceCreationLock)
                {
                    if (m_Shortcuts == null)
                    {
                        m_Shortcuts = new Shortcuts();
                    }
                }
            }
            return m_Shortcuts;
        }

        public XElement GetShortcutStatesInfo()
        {
            // Returns null before initialization. Otherwise the server builds the full states XML.
            if (!m_IsInitialized)
            {
                return null;
            }

            return m_ShortcutsServer.GenerateCompleteStatesMessageXML();
        }

        /// <summary>
        /// A null command returns false. An oled_bitmap command is queued and spaced out unless
        /// ignore_oled_bitmap is set, and anything else goes straight to the server.
        /// </summary>
        public bool SendSurfaceCommand(XElement command, bool ignore_oled_bitmap = false)
        {
            if (command == null)
                return false;

            // The element's local name is compared case-sensitively.
            if (String.Equals(command.Name.LocalName, "oled_bitmap") && !ignore_oled_bitmap)
            {
                lock (m_SpacedOutSurfaceMessages)
                {
                    m_SpacedOutSurfaceMessages.Enqueue(command);
                }
                ProcessSpacedOutSurfaceCommands();
            }
            else
            {
                // Direct sends return the server's result, while queued sends report true as soon
                // as the command is enqueued.
                return m_ShortcutsServer.SendSurfaceCommand(command);
            }

            return true;
        }

        public void HandleOledRequest()
        {
            if (SurfaceOledRequest != null)
            {
                // The sender is the singleton instance rather than this object.
                SurfaceOledRequest(m_Shortcuts, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Pause in milliseconds after each queued oled_bitmap send.
        /// </summary>
        public const int MillisecondsToSpaceOutOledSurfaceMessages = 55;
        private void ProcessSpacedOutSurfaceCommands()
        {
            // WaitOne(0) never blocks, and the semaphore holds two permits. If three bitmaps
            // arrive together, the first call starts a drain task, the second starts one that
            // waits on the lock, and the third finds no permit and returns; the running loop still
            // sends its message.
            if (m_SpacedOutSemaphore.WaitOne(0))
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    lock (m_SpacedOutLock)
                    {
                        // Keeps sending until the queue is empty, so messages added while a send
                        // is in progress are picked up by the same loop.
                        while(m_SpacedOutSurfaceMessages.Count > 0)
                        {
                            XElement next;
                            lock (m_SpacedOutSurfaceMessages)
                            {
                                next = m_SpacedOutSurfaceMessages.Dequeue();
                            }
                            m_ShortcutsServer.SendSurfaceCommand(next);
                            // Sleeping after each send spaces consecutive messages at least 55 ms
                            // apart.
                            System.Threading.Thread.Sleep(MillisecondsToSpaceOutOledSurfaceMessages);
                            Utilities.FrameworkDebugOutput("Surface Msg sent: " + DateTime.Now.TimeOfDay.TotalMilliseconds.ToString(), "OLED");
                        }
                    }
                    // The permit is given back after the drain ends, so a later enqueue can start
                    // a new task.
                    m_SpacedOutSemaphore.Release(1);
                });
            }
        }

        /// <summary>
        /// Replays pre-initialization calls in a fixed order: shortcut handlers first, then state
        /// handlers, then state values. State handlers are therefore attached before the queued
        /// states are set and receive them.
        /// </summary>
        private void HandlePreInitCommands()
        {
            foreach (var call in _PreInitAttachShortcut)
            {
                AttachToShortcut(call.Item1, call.Item2);
            }
            foreach (var call in _PreInitAttachState)
            {
                AttachToStateChange(call.Item1, call.Item2);
            }
            foreach (var call in _PreInitSetStates)
            {
                SetState(call.Item1, call.Item2, call.Item3);
            }
        }

        /// <summary>
        /// Returns null when the shortcut is unknown. Otherwise it returns new arguments carrying
        /// the shortcut name and the caller's value.
        /// </summary>
        private ShortcutEventArgs FormatArgs(string shortcut, ShortcutEventArgs e)
        {
			ShortcutHandlerPair shp = FindShortcutHandlerPair(shortcut);
            if (shp == null)
            {
                Utilities.FrameworkDebugOutput("Shortcut Not Found: " + e.ShortcutName, "SCUT");
                return null;
            }

			// If a full ShortcutEventArgs object isn't passed in, then create it
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = shortcut;
            // A null argument object gives a null value instead of throwing.
            if (e == null)
            {
                args.Value = null;
            }
            else
            {
                args.Value = e.Value;
            }

			// If the shortcut is configured as a toggle button then override this value with its state
			if (shp.Properties.IsToggle)
			{
				// For a toggle shortcut, the recorded value is the current bool state. An incoming
				// value of 5 is recorded as true if the state is true, and a non-bool state leaves
				// the incoming value.
				object state = GetState(shortcut);
                if (state is bool)
                {
                    args.Value = (bool)state;
                }
			}

            return args;
        }

        private void TriggerSCUTMessage(string shortcut, object value)
        {
            // Writes the formatted shortcut and value only when feedback is enabled. Dictionaries
            // are shown key by key.
            if (IsShortcutsFeedbackEnabled())
            {
                string arg_val = (value == null) ? "null" : value.ToString();
                if ((value != null) && (value.GetType() == typeof(Dictionary<string, object>)))
                {
                    arg_val = "";
                    foreach (var kv in ((Dictionary<string, object>)value))
                    {
                        arg_val += kv.Key + ": " + kv.Value + " ";
                    }
                }

                Utilities.FrameworkDebugOutput("Shortcut Triggered: " + shortcut + "(" + arg_val + ")", "SCUT");
            }
        }

        /// <summary>
        /// Determines if shortcut feedback is allowed to be logged. This can be
        /// enabled either through settings.ini or through registry editing. Returns false
        /// if a problem occurs or if neither method is set.
        /// </summary>
        /// <returns></returns>
        private static bool? _shortcutsFeedbackEnabled = null;
        /// <summary>
        /// The result is worked out once and cached for the life of the process. The settings entry
        /// is checked first, then the registry value, which must be a positive int.
        /// </summary>
        public static bool IsShortcutsFeedbackEnabled()
        {
            if (!_shortcutsFeedbackEnabled.HasValue)
            {
                _shortcutsFeedbackEnabled = false;
                // The setting text is compared after lowercasing, so "TRUE" also enables feedback.
                if (FrameWork.Versions.CLR.Access.Setting("/feedback/shortcuts_messages").ToLower() == "true")
                {
                    _shortcutsFeedbackEnabled = true;
                }
                else
                {
                    var feedback_key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SCUT_FEEDBACK_REGISTRY_PATH);
                    if (feedback_key != null)
                    {
                        // A registry value stored as a string is not an int and leaves feedback
                        // off.
                        var value = feedback_key.GetValue(SCUT_FEEDBACK_REGISTRY_KEY) as int?;
                        if (value != null && value > 0)
                        {
                            _shortcutsFeedbackEnabled = true;
                        }
                    }
                }
            }
            return _shortcutsFeedbackEnabled.Value;
        }

		/// <summary>
		/// Shortcuts whose names start with this text skip logging and macro recording in
		/// PerformShortcutPostProcessing, but still reach the surface manager step. The test is
		/// case-sensitive.
		/// </summary>
		private const string BypassRecordPrefix = "joystickmode";

        /// <summary>
        /// Registry path under LocalMachine read by IsShortcutsFeedbackEnabled when the settings
        /// entry is not "true".
        /// </summary>
        private const string SCUT_FEEDBACK_REGISTRY_PATH = @"Software\ZennoNia\XD\";
        private const string SCUT_FEEDBACK_REGISTRY_KEY = "shortcuts_feedback";

        /// <summary>
        /// Instance created and returned by GetShortcuts.
        /// </summary>
        private static Shortcuts m_Shortcuts = null;
        /// <summary>
        /// Lock for the instance creation in GetShortcuts.
        /// </summary>
        private static Object m_InstanceCreationLock = new Object();

        /// <summary>
        /// Null unless LogFilePath has been set to a non-empty path.
        /// </summary>
        private ShortcutsLogger m_Logger;
        /// <summary>
        /// Set only in InitShortcuts, while the init lock is held, and never cleared. Most public
        /// methods check it before touching the handler list or the server.
        /// </summary>
        private bool m_IsInitialized;
        private bool m_IsEnabled;
        /// <summary>
        /// Created by InitShortcuts. It stays null before initialization and after a failed
        /// initialization.
        /// </summary>
        private ShortcutsServer m_ShortcutsServer;
		/// <summary>
		/// Set by Shutdown and read by TriggerCommand and ProcessCommands.
		/// </summary>
		private bool m_IsShuttingDown;
    }
}
