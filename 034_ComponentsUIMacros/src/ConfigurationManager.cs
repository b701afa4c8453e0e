/*
 * Holds the macro engine's global state in static members: the controller tree, favourites,
 * selection, clipboard, gesture lists and the playing and recording counters. The static
 * constructor creates the collections, opens three communication servers and attaches shortcut and
 * exit handlers. Load must then build the tree, either from the keyboard configuration or from the
 * stored system file, and only after that does Save write anything. Save writes children of the
 * session folder to a session file and every other top-level controller to the shared system file,
 * each through a ".temp" copy. Cut, Copy, Paste and the clone actions move controllers between the
 * selected folder, the clipboard list and the flat gesture list, then re-sort gestures, refresh
 * conflicts and transport controls, and save.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.Generic;

using Components.UI.Config;
using Framework.UI.Debugger;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using FrameWork.Versions.CLR;

using FrameWork.Communication3.CLR.Experimental;
using Components.UI.Macros.Input;
using System.Collections.ObjectModel;
using System.Threading;

namespace Components.UI.Macros
{
    /// <summary>
    /// Handles the top level access of the Macro Engine.
    /// </summary>
    public sealed partial class ConfigurationManager
    {
        #region Fields
        /// <summary>
        /// The collection of components that will be notified when a configuration is loaded or unloaded.
        /// </summary>
        private static List<IMacroManagerComponent> ManagerComponents
            = new List<IMacroManagerComponent>();

        private static List<IMacroWebInterface> WebInterfaceComponents
            = new List<IMacroWebInterface>();

        /// <summary>
        /// SyncObject guards the recording and surface counters, and UpdateSync makes
        /// IsRecordingChanged handlers run for one setter at a time.
        /// </summary>
        private static object UpdateSync = new object();
        private static object SyncObject = new object();

        /// <summary>
        /// Set once Load is past its early-return check and cleared on both of Load's later exits,
        /// so a nested Load call made while loading returns at once.
        /// </summary>
        private static bool isLoading = false;
        private static bool IsUpdating = false;
        /// <summary>
        /// True after Cut, meaning ClipboardItems hold the removed originals. The next Cut, Copy or
        /// clone first calls RemoveNotificationHandler on them, and Paste empties the clipboard so
        /// cut items paste only once.
        /// </summary>
        private static bool AreCliboardItemsFromCut = false;
        /// <summary>
        /// Read from the "/features/macro_sessions" setting in Load. It decides whether the session
        /// file is loaded when no system file exists, and whether Save writes the session file.
        /// </summary>
        private static bool AreSessionFoldersEnabled = false;

        private static bool _SendNotificationSystem = true;

        /// <summary>
        /// Kept as a long so that Interlocked.Read and Interlocked.Add give atomic 64-bit access.
        /// The other two counters are guarded by SyncObject instead.
        /// </summary>
        private static long _IsPlayingCount = 0;
        private static int _IsRecordingCount = 0;
        private static int _SurfacePlayCount = 0;

        private static bool IgnoreNameChanges = false;
        private static bool IgnoreLoopChanges = false;
        private static bool IgnoreFavoriteChanges = false;
        private static bool IgnorePlayspeedChanges = false;
        private static bool IgnoreIsDisabledChanges = false;

        private static MacroController RecordingItem = null;
        private static MacroController SessionFolder = null;
        private static MacroController LastSelectedItem = null;
        private const bool EnableOSCFolders = false;
        private const bool EnableSessionFolders = false;
        private const int MAX_COLUMNS = 19;

        /// <summary>
        /// Flat list of the gestures of every loaded macro. Load, Paste and CloneFolder add to it
        /// and Cut removes from it, and each of them then runs the sort and conflict update.
        /// </summary>
        internal static List<Gesture> Gestures;
        private static List<MacroExplorerController> Editors;
        private static List<MacroController> ClipboardItems;
        /// <summary>
        /// Holds the default gestures of hidden mappings that have no alias, plus the reserved
        /// keys. Load sorts it by value, ignoring case.
        /// </summary>
        private static List<Gesture> NonbindableGestures;

        private static CommunicationsServer OSCListener = null;
        private static CommunicationsServer InputListener = null;
        private static CommunicationsServer SurfaceListener = null;
        private static object SyncPendingListeners = new object();
        /// <summary>
        /// Names of listeners waiting for the "macros_initialized" message. Load sends that message
        /// to each of them once loading succeeds, then clears the list while holding
        /// SyncPendingListeners.
        /// </summary>
        private static List<string> PendingListeners = new List<string>();

        private static KeyboardConfiguration KeyboardConfiguration = null;
        /// <summary>
        /// Controllers for hidden mappings without an alias, kept out of the visible System
        /// Commands folder.
        /// </summary>
        private static ObservableCollection<MacroController> HiddenControllers;
        /// <summary>
        /// Only one macro holds this role at a time. SetInteruptMacro resets the previous holder,
        /// and Cut clears the field when the holder is cut.
        /// </summary>
        private static MacroController InteruptMacro = null;

        /// <summary>
        /// An initial count of one admits a single holder at a time.
        /// </summary>
        private static SemaphoreSlim MessageProcessingSemaphore = new SemaphoreSlim(1);
        #endregion Fields

        #region Properties
        /// <summary>
        /// Taken from the session handler during a successful Load.
        /// </summary>
        public static string SessionName { get; private set; }

        /// <summary>
        /// Determines if an explorer drag'n'drop is for macros and folders and
        /// thus a mixed drag.
        /// </summary>
        public static bool IsMixedDrag
        {
            get
            {
                return (IsMacroDrag && IsFolderDrag);
            }
        }

        /// <summary>
        /// Determines if an explorer drag'n'drop is for macros.
        /// </summary>
        public static bool IsMacroDrag { get; private set; } = false;
        /// <summary>
        /// Determines if an explorer drag'n'drop is for folders.
        /// </summary>
        public static bool IsFolderDrag { get; private set; } = false;

        /// <summary>
        /// True while ClipboardItems is non-empty. Cut, Copy and Paste recompute it, and the two
        /// clone actions force it to false.
        /// </summary>
        public static bool CanPaste { get; private set; } = false;
        public static bool IsLoaded { get; private set; } = false;

        public static bool IsPlaying
        {
            get
            {
                // Playing means the counter is above zero, so overlapping plays keep the flag true
                // until the last one stops.
                return (System.Threading.Interlocked.Read(ref _IsPlayingCount) > 0);
            }
            internal set
            {
                // True adds one and false subtracts one, so each start must be paired with a stop.
                // Example: two macros start, giving a count of 2. One stops, giving 1: IsPlaying
                // stays true and IsPlayingChanged is not raised, but ControllersPlayingChanged is
                // raised because the count moved.
                int inc = -1;
                Int64 prev = 0;
                // Captured before the counter changes, so the event below fires only when the
                // aggregate state flips.
                bool hadValue = IsPlaying;
                Int64 current = 0;
                
                if (value == true)
                    inc = 1;
                
                prev = System.Threading.Interlocked.Read(ref _IsPlayingCount);
                System.Threading.Interlocked.Add(ref _IsPlayingCount, inc);
                current = System.Threading.Interlocked.Read(ref _IsPlayingCount);
               
                // A false at zero drives the count to -1, and this loop brings it back to 0. Then
                // current equals prev, so ControllersPlayingChanged is not raised either.
                while (current < 0)
                {
                    // it should never be < 0
                    System.Threading.Interlocked.Increment(ref _IsPlayingCount);
                    current = System.Threading.Interlocked.Read(ref _IsPlayingCount);
                }
                
                // Raised with a null sender because the property is static, and only on a change
                // between zero and a positive count.
                if (IsPlayingChanged != null && IsPlaying != hadValue)
                {
                    IsPlayingChanged.Invoke(null, EventArgs.Empty);
                }

                // Raised on any change in the number of playing controllers, not only on the
                // on/off flip.
                if (ControllersPlayingChanged != null && current != prev)
                {
                    ControllersPlayingChanged.Invoke(null, EventArgs.Empty);
                }
            }
        }

        public static bool IsRecording
        {
            get
            {
                bool res = false;
                lock (SyncObject)
                {
                    res = (_IsRecordingCount > 0);
                }
                return res;
            }
            internal set
            {
                // Same counting scheme as IsPlaying, but the count is clamped to zero inside the
                // lock instead of being incremented back.
                int inc = -1;
                // Despite its name, this holds the recording state from before the change, which
                // is compared with the new state below.
                bool hasChanged = IsRecording;

                if (value) 
                    inc = 1;

                lock (SyncObject)
                {
                    _IsRecordingCount += inc;
                    if (_IsRecordingCount < 0) _IsRecordingCount = 0;
                }

                lock (UpdateSync)
                {
                    if (IsRecording != hasChanged && IsRecordingChanged != null)
                    {
                        IsRecordingChanged.Invoke(null, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Counts surface plays through SurfacePlayCount. Setting false at zero leaves the count at
        /// zero because of the clamp below.
        /// </summary>
        public static bool IsMacroWithSurfacePlaying
        {
            get
            {
                return (SurfacePlayCount > 0);
            }
            set
            {
                if (value)
                {
                    SurfacePlayCount++;
                }
                else
                {
                    SurfacePlayCount--;
                }

                if (SurfacePlayCount <= 0)
                {
                    SurfacePlayCount = 0;
                }
            }
        }

        public static int SurfacePlayCount
        {
            get
            {
                int result = 0;
                lock (SyncObject)
                {
                    result = _SurfacePlayCount;
                }
                return result;
            }
            private set
            {
                lock (SyncObject)
                {
                    _SurfacePlayCount = value;
                }
            }
        }        

        /// <summary>
        /// Save returns at once while this is true. Save also sets it for the duration of its own
        /// write, so a Save reached from inside a save is skipped.
        /// </summary>
        public static bool IgnoreSaveRequests { get; set; } = false;

        /// <summary>
        /// Load assigns only OSC_With_MacroExplorer or MacroExplorer. Save does nothing while the
        /// profile is Disabled.
        /// </summary>
        public static FeatureProfile FeatureProfile { get; private set; }
        public static TransportController TransportController { get; private set; }
        public static MacroController SelectedFolder { get; private set; } = null;
        public static ObservableCollection<MacroController> Favorites { get; private set; }
        public static ObservableCollection<MacroController> Controllers { get; private set; }
        public static ObservableCollection<MacroController> SelectedItems { get; private set; }
        public static bool IsParentedMacroDrag { get; private set; } = false;
        public static bool AttemptedDrag { get; set; }

        /// <summary>
        /// A static field initializer, so it is evaluated before the static constructor body, even
        /// in design mode. It compares "true" ignoring case, unlike the settings read in Load.
        /// </summary>
        private static readonly bool _supportsExcel =
            Access.Setting("/features/macro_excel")
                .Equals("true", StringComparison.OrdinalIgnoreCase);
        #endregion Properties

        #region Events
        public static event EventHandler IsPlayingChanged;
        public static event EventHandler IsRecordingChanged;
        internal static event EventHandler SelectedFolderChanged;
        internal static event EventHandler ControllersPlayingChanged;
        internal static event EventHandler ScrollRequest = null;

        #endregion Events

        #region Constructors
        /// <summary>
        /// Runs once, before the first use of any static member.
        /// </summary>
        static ConfigurationManager()
        {
            // The designer check is made only on the UI thread with a main window present. In
            // design mode the constructor returns before any collection, listener or handler is
            // set up.
            if (Application.Current != null &&
                Application.Current.Dispatcher.CheckAccess() &&
                Application.Current.MainWindow != null)
            {
                if (DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
                {
                    return;
                }
            }

            // The setters decrement from zero and clamp, so the counters stay at 0. No change
            // events fire, because the aggregate state does not flip.
            IsLoaded = false;
            IsPlaying = false;
            IsRecording = false;

            TransportController = new TransportController();

            Gestures = new List<Gesture>();
            Editors = new List<MacroExplorerController>();
            ClipboardItems = new List<MacroController>();
            NonbindableGestures = new List<Gesture>();
            Favorites = new ObservableCollection<MacroController>();
            Controllers = new ObservableCollection<MacroController>();
            SelectedItems = new ObservableCollection<MacroController>();
            HiddenControllers = new ObservableCollection<MacroController>();

            // OSC traffic has its own handler, while the input and surface servers share
            // OnCommunicationsRecieved.
            OSCListener = new CommunicationsServer("Macros|osc:listener");
            OSCListener.CommunicationsReceived += OnOSCCommunicationsReceived;

            InputListener = new CommunicationsServer("Macros|input:listener");
            InputListener.CommunicationsReceived += OnCommunicationsRecieved;

            SurfaceListener = new CommunicationsServer("Macro|surface:manager");
            SurfaceListener.CommunicationsReceived += OnCommunicationsRecieved;

            // The three play shortcuts (by name, by id and normalized) all go to
            // OnMacroPlayShortcutTriggered, which must tell them apart.
            Components.UI.Shortcuts.Shortcuts shortcuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
            shortcuts.AttachToShortcut("play_macro_byname", OnMacroPlayShortcutTriggered);
            shortcuts.AttachToShortcut("play_macro_byid", OnMacroPlayShortcutTriggered);
            shortcuts.AttachToShortcut("play_normalized_macro", OnMacroPlayShortcutTriggered);
            shortcuts.AttachToShortcut("continue_pausedmacro", OnContinuePausedMacro);
            shortcuts.AttachToShortcut("stop_all_macros", OnStopAllMacrosShortcutTriggered);
            shortcuts.AttachToShortcut("stop_macro_byname", OnStopMacroByNameShortcutTriggered);
            shortcuts.AttachToShortcut("stop_macro_byid", OnStopMacroByIDShortcutTriggered);
            shortcuts.AttachToShortcut("record_macro_byname", OnRecordMacroByNameShortcutTriggered);
            shortcuts.AttachToShortcut("stop_record_macro", OnStopRecordMacroShortcutTriggered);
            shortcuts.AttachToShortcut("macro_is_enabled_byname", OnMacroIsEnabledByNameTriggered);
            shortcuts.AttachToShortcut("macro_is_enabled_byid", OnMacroIsEnabledByIdTriggered);
            shortcuts.AttachToShortcut("get_macroid_byname", OnFindMacroIDByNameTriggered);

            SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
            sessionHandler.SaveForExit += OnSaveForExit;
        }

        internal static void AddEditor(MacroExplorerController editor)
        {
            if (!Editors.Contains(editor))
            {
                Editors.Add(editor);
            }
        }
        #endregion Constructors

        #region Load/Save
        /// <summary>
        /// Runs until a load succeeds. The isLoading flag stops a nested call during loading from
        /// starting a second load.
        /// </summary>
        public static void Load()
        {
            // Returns at once when already loaded or while a load is running.
            if (IsLoaded || isLoading)
            {
                return;
            }

            // Runs first so that a system file found at an old location is moved into place before
            // the existence check below.
            DoConfigurationDirectoryCleanup();

            // An exact, case-sensitive match with "true", as is the enable_macros check below.
            AreSessionFoldersEnabled = FrameWork.Versions.CLR.Access.Setting("/features/macro_sessions").Equals("true");
            isLoading = true;
            FeatureProfile = FrameWork.Versions.CLR.Access.Setting("/features/enable_macros").Equals("true") ?
                FeatureProfile.OSC_With_MacroExplorer : FeatureProfile.MacroExplorer;

            KeyboardConfiguration = null;
            // If the keyboard configuration or an existing system file cannot be loaded, nothing
            // else is loaded and IsLoaded stays false, so a later call to Load tries again.
            if (KeyboardConfiguration.TryLoad(out KeyboardConfiguration))
            {
                // Sorted before the mappings are turned into controllers, so System Commands
                // children are created in sorted order.
                KeyboardConfiguration.Sort();

                SessionName = SessionHandler.GetSessionHandler().GetSessionName();
                // The system file lives under the user-data Macros folder, and the session file
                // lives in the current session's directory.
                string baseConfig = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.UserData) + "Macros";
                string sessionConfig = System.IO.Path.GetFullPath(System.IO.Path.Combine(SessionHandler.GetSessionHandler().GetDirectory(), "./session.xdm"));
                string systemConfig = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseConfig, "./system_macros.xdm"));

                // With no stored system file, a read-only System Commands folder is built from the
                // keyboard mappings.
                if (!System.IO.File.Exists(systemConfig))
                {
                    MacroController controller = new MacroController(MacroController.SystemCommandIdentifier, false)
                    {
                        Name = "System Commands",
                        Type = ElementType.SystemFolder,
                        IsReadOnly = true,
                    };

                    // A mapping is shown in the folder if it has an alias or is not hidden. A
                    // hidden mapping without an alias goes to HiddenControllers and its default
                    // gesture becomes non-bindable. In both cases all four gestures join the
                    // Gestures list for conflict checks.
                    foreach (KeyMapping mapping in KeyboardConfiguration)
                    {
                        MacroController item = ConfigurationManager.CreateItemFromMapping(mapping);
                        if (!string.IsNullOrEmpty(mapping.Alias) || !mapping.IsHidden)
                        {
                            controller.Children.Add(item);
                        }
                        else
                        {
                            HiddenControllers.Add(item);
                            ConfigurationManager.NonbindableGestures.Add(item.DefaultGesture);
                        }
                        ConfigurationManager.Gestures.Add(item.PrimaryGesture);
                        ConfigurationManager.Gestures.Add(item.SecondaryGesture);
                        ConfigurationManager.Gestures.Add(item.AlternateGesture);
                        ConfigurationManager.Gestures.Add(item.SecondAlternateGesture);
                    }

                    ConfigurationManager.Controllers.Add(controller);

                    // Only on this branch does Load itself call LoadSessionConfiguration.
                    if (AreSessionFoldersEnabled)
                    {
                        LoadSessionConfiguration(sessionConfig);
                    }
                }
                else // if system config file exists
                {
                    // A failed load clears isLoading and returns with IsLoaded still false,
                    // skipping reserved keys, add-ons and listener notification.
                    if (!LoadConfiguration(systemConfig))
                    {
                        isLoading = false;
                        return;
                    }
                }

                foreach (KeyMapping mapping in KeyboardConfiguration.ReservedKeys)
                {
                    AddToNonbindable(mapping);
                }

                // The comparison ignores case, and the result is normalised to -1, 0 or 1.
                NonbindableGestures.Sort((Gesture left, Gesture right) =>
                {
                    int result = string.Compare(left.Value, right.Value, true);
                    if (result != 0)
                    {
                        return result > 0 ? 1 : -1;
                    }
                    else
                    {
                        return 0;
                    }
                });

                // Add-on macros are loaded before sorting, so they are included in the name sort,
                // the gesture sort and the conflict update.
                LoadAddOnMacros();
                SortControllersByName();

                SortGestures();
                UpdateConflicts();

                // Set before the web interfaces and pending listeners are told, so anything they
                // query sees a loaded configuration.
                IsLoaded = true;

                UpdateWebInterfaces();

                lock (SyncPendingListeners)
                {
                    // One element instance is sent to every pending listener.
                    XElement loadMessage = new XElement("macros_initialized");

                    foreach (string listener in PendingListeners)
                    {
                        SendMessage(loadMessage, listener);
                    }

                    PendingListeners.Clear();
                }
            }
            else
            {
                IsLoaded = false;
            }

            isLoading = false;
        }

        /// <summary>
        /// Skipped when saving is suppressed, when the feature is disabled, or before a successful
        /// Load, so an empty tree never overwrites the stored files.
        /// </summary>
        public static void Save()
        {
            if ((IgnoreSaveRequests) || (FeatureProfile == FeatureProfile.Disabled) || !IsLoaded)
            {
                return;
            }

            // Suppresses any Save reached while this one runs. The finally block below resets it.
            IgnoreSaveRequests = true;
            try
            {

            string sessionDir = SessionHandler.GetSessionHandler().GetDirectory();
            string baseConfig = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.UserData) + "Macros";

            string systemConfigPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseConfig, "./system_macros.xdm"));
            string sessionConfigPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(sessionDir, "./session.xdm"));
            string systemBackUpPath = systemConfigPath + ".temp";
            string sessionBackUpPath = sessionConfigPath + ".temp";

            // Both files share the same root element and attributes and differ only in content.
            XElement sessionData = new XElement("Header", new XAttribute("type", "text"), new XAttribute("ver", "1.1"));
            XElement sharedData = new XElement("Header", new XAttribute("type", "text"), new XAttribute("ver", "1.1"));

            // For the session folder, only its children are written, to the session file. Every
            // other top-level controller, including System Commands, goes to the shared file. A
            // null GetObjectData result is skipped.
            foreach (MacroController controller in Controllers)
            {
                if (controller.Identifier == MacroController.SessionFolderIdentifier)
                {
                    if (controller.Children.Count > 0)
                    {
                        foreach (MacroController child in controller.Children)
                        {
                            XElement data = child.GetObjectData();

                            if (data != null)
                            {
                                sessionData.Add(data);
                            }
                        }
                    }
                }
                else   // shared session
                {
                    XElement data = controller.GetObjectData();

                    if (data != null)
                    {
                        sharedData.Add(data);
                    }
                }
            }

            string systemDir = Path.GetDirectoryName(systemBackUpPath);
            string sessionDir2 = Path.GetDirectoryName(sessionBackUpPath);

            if (!Directory.Exists(systemDir))
            {
                Directory.CreateDirectory(systemDir);
            }

            // Any old temp file is removed first, so the temp file holds only this save.
            if (System.IO.File.Exists(systemBackUpPath))
                System.IO.File.Delete(systemBackUpPath);

            File.WriteAllText(systemBackUpPath, sharedData.ToString(), Encoding.UTF8);

            if (AreSessionFoldersEnabled)
            {
                if (!Directory.Exists(sessionDir2))
                {
                    Directory.CreateDirectory(sessionDir2);
                }

                if (System.IO.File.Exists(sessionBackUpPath))
                {
                    System.IO.File.Delete(sessionBackUpPath);
                }

                System.IO.File.WriteAllText(sessionBackUpPath, sessionData.ToString(), System.Text.Encoding.UTF8);
            }

            // Each temp file is copied over its target with overwrite. Any exception is swallowed,
            // leaving the temp file in place, and if the system copy throws, the session copy is
            // skipped.
            try
            {
                System.IO.File.Copy(systemBackUpPath, systemConfigPath, true);

                if (AreSessionFoldersEnabled)
                {
                    System.IO.File.Copy(sessionBackUpPath, sessionConfigPath, true);
                }
            }
            catch
            {
                // ignored
            }

            // Runs even when the copy above failed.
            UpdateWebInterfaces();
            }
            finally
            {
                // Reset on every path, so an exception does not leave later saves skipped.
                IgnoreSaveRequests = false;
            }
        }

        /// <summary>
        /// For each listed location, if the file exists there and nothing is yet at the current
        /// path, the target folder is created, the file is copied without overwrite, and the old
        /// file's whole directory is deleted recursively. After one copy succeeds, the target
        /// exists, so later locations are skipped. Any failure is swallowed.
        /// </summary>
        private static void DoConfigurationDirectoryCleanup()
        {
            // Old locations of the system configuration file
            var oldLocations = new List<string>();
            oldLocations.Add(@"C:\IxteZo\Configuration\Macros\system_macros.xdm");
            oldLocations.Add(Path.GetFullPath(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"./ZennoNia/Macros/system_macros.xdm")));

            string configDir = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.UserData) + "Macros";
            string configPath = System.IO.Path.Combine(configDir, "system_macros.xdm");

            foreach (var location in oldLocations)
                if (System.IO.File.Exists(location) && !System.IO.File.Exists(configPath))
                {
                    try
                    {
                        // If they are move them there and delete the old location
                        if (!Directory.Exists(configDir))
                        {
                            Directory.CreateDirectory(configDir);
                        }
                        System.IO.File.Copy(location, configPath);
                        System.IO.Directory.Delete(Path.GetDirectoryName(location), true);
                    }
                    catch
                    {
                        // ignored
                    }
                }
        }

        /// <summary>
        /// Builds an XML snapshot of the tree, one level deep. Each top-level controller becomes an
        /// element named after its lowercased type, with name and identifier attributes. The
        /// "isreadonly" attribute appears only when it is true.
        /// </summary>
        private static XElement GetPageUpdates()
        {
            XElement baseElement = new XElement("macros");

            foreach (MacroController macro in Controllers)
            {
                ElementType type = macro.Type;
                string name = macro.Name;
                Guid identifier = macro.Identifier;

                XElement rootElement = new XElement(type.ToString().ToLower());
                rootElement.Add(new XAttribute("name", name));
                rootElement.Add(new XAttribute("identifier", identifier));

                if (macro.IsReadOnly)
                {
                    rootElement.Add(new XAttribute("isreadonly", macro.IsReadOnly));
                }

                // Only top-level macros get a gestures block. Folders go straight to their
                // children.
                if (type.ToString().ToLower() == "macro")
                {
                    XElement gestures = new XElement("gestures");
                    XElement defaultGesture = new XElement("default");

                    defaultGesture.Add(new XAttribute("type", macro.DefaultGesture.Type));
                    defaultGesture.Add(new XAttribute("value", macro.DefaultGesture.Value));

                    gestures.Add(defaultGesture);

                    foreach (Gesture gesture in macro.Gestures)
                    {
                        // The index is the gesture's position in the list, and empty gestures are
                        // dropped below. Example: gestures [A, empty, B] produce A with index 0
                        // and B with index 2.
                        int index = macro.Gestures.IndexOf(gesture);

                        XElement gestureElement = new XElement("gesture");
                        gestureElement.Add(new XAttribute("type", gesture.Type));
                        gestureElement.Add(new XAttribute("value", gesture.Value));
                        gestureElement.Add(new XAttribute("index", index));

                        if (!String.IsNullOrEmpty(gesture.Value))
                        {
                            gestures.Add(gestureElement);
                        }
                    }
                }

                // Child items
                if (macro.Children.Count > 0)
                {
                    // Every child is written as a "macro" element whatever its own type, and
                    // grandchildren are not included.
                    foreach (MacroController child in macro.Children)
                    {
                        XElement childElement = new XElement("macro");
                        XElement gestures = new XElement("gestures");
                        XElement defaultGesture = new XElement("default");

                        childElement.Add(new XAttribute("name", child.Name));
                        childElement.Add(new XAttribute("identifier", child.Identifier.ToString()));
                        if (child.IsReadOnly)
                        {
                            childElement.Add(new XAttribute("isreadonly", child.IsReadOnly));
                        }

                        defaultGesture.Add(new XAttribute("type", child.DefaultGesture.Type));
                        defaultGesture.Add(new XAttribute("value", child.DefaultGesture.Value));

                        gestures.Add(defaultGesture);

                        foreach (Gesture gesture in child.Gestures)
                        {
                            int index = child.Gestures.IndexOf(gesture);

                            XElement gestureElement = new XElement("gesture");
                            gestureElement.Add(new XAttribute("type", gesture.Type));
                            gestureElement.Add(new XAttribute("value", gesture.Value));
                            gestureElement.Add(new XAttribute("index", index));

                            if (!String.IsNullOrEmpty(gesture.Value))
                            {
                                gestures.Add(gestureElement);
                            }
                        }

                        childElement.Add(gestures);
                        rootElement.Add(childElement);
                    }
                }

                baseElement.Add(rootElement);
            }

            return baseElement;
        }
        #endregion Load/Save

        #region GeneralActions
        /// <summary>
        /// Acts only on the current selection, then refreshes the transport controls.
        /// </summary>
        public static void Play()
        {
            foreach (MacroController controller in SelectedItems)
            {
                controller.Play("macros", true);
            }

            UpdateTransportControls();
        }

        public static void Stop()
        {
            foreach (MacroController controller in SelectedItems)
            {
                controller.Stop();
            }

            UpdateTransportControls();
        }

        /// <summary>
        /// Stops top-level controllers and their direct children. Unlike Stop, it does not refresh
        /// the transport controls.
        /// </summary>
        public static void StopAll()
        {
            foreach (MacroController controller in Controllers)
            {
                controller.Stop();

                foreach (MacroController child in controller.Children)
                {
                    child.Stop();
                }
            }
        }

        public static void Cut()
        {
            // Items left over from an earlier cut lose their notification handlers before the
            // clipboard is emptied.
            if (AreCliboardItemsFromCut)
            {
                foreach (MacroController item in ClipboardItems)
                {
                    item.RemoveNotificationHandler();
                }
            }

            ClipboardItems.Clear();

            foreach (MacroController controller in SelectedItems)
            {
                // Every selected item is unselected and leaves edit mode, but read-only items and
                // non-macros are not cut.
                controller.Unselect();
                controller.IsEditing = false;

                if (controller.IsReadOnly || controller.Type != ElementType.Macro)
                {
                    continue;
                }

                // The macro is stopped and taken out of SelectedFolder's children. It keeps living
                // in the clipboard as the original object, not a copy.
                controller.Stop();
                controller.IgnoreRemoveHandlers = false;
                SelectedFolder.Children.Remove(controller);
                ClipboardItems.Add(controller);

                // Gestures cannot be disabled, this is to prevent conflicts
                Gestures.Remove(controller.PrimaryGesture);
                Gestures.Remove(controller.SecondaryGesture);
                Gestures.Remove(controller.SecondAlternateGesture);
                Gestures.Remove(controller.AlternateGesture);

                if (InteruptMacro == controller)
                {
                    InteruptMacro = null;
                }

                if (controller.IsFavorite)
                {
                    Favorites.Remove(controller);
                }
            }

            // The selection is emptied because its items were moved. The state change is then
            // saved.
            SelectedItems.Clear();
            AreCliboardItemsFromCut = true;
            CanPaste = ClipboardItems.Count > 0;
            UpdateTransportControls();
            Save();
        }

        /// <summary>
        /// Puts copies on the clipboard with read-only and parent flags cleared. The tree and
        /// gesture list are untouched, and nothing is saved.
        /// </summary>
        public static void Copy()
        {
            if (AreCliboardItemsFromCut)
            {
                foreach (MacroController item in ClipboardItems)
                {
                    item.RemoveNotificationHandler();
                }
            }

            ClipboardItems.Clear();

            foreach (MacroController controller in SelectedItems)
            {
                MacroController item = controller.Copy();
                item.IsReadOnly = false;
                item.IsParented = false;
                item.IsParentDisabled = false;
                ClipboardItems.Add(item);
            }

            AreCliboardItemsFromCut = false;
            CanPaste = ClipboardItems.Count > 0;
        }
        
        /// <summary>
        /// Passing the current holder does nothing. Otherwise the previous holder is reset and
        /// replaced, and passing null just clears the role.
        /// </summary>
        public static void SetInteruptMacro(MacroController controller)
        {
            if (InteruptMacro == controller) return;

            if (InteruptMacro != null)
            {
                InteruptMacro.ResetInterupt();
            }

            InteruptMacro = controller;
        }

        public static void Paste()
        {
            // Needs something on the clipboard and a writable selected folder.
            if (ClipboardItems.Count == 0 || SelectedFolder == null || SelectedFolder.IsReadOnly) return;

            ClearSelections();

            // Works on a reversed copy of the clipboard, so items are added in reverse order.
            // SortChildren reorders the folder afterwards.
            List<MacroController> controllers = new List<MacroController>(ClipboardItems);
            controllers.Reverse();

            foreach (MacroController controller in controllers)
            {
                // Each paste inserts a fresh clone, so copied items can be pasted again and again.
                // Items from a cut are dropped from the clipboard below.
                MacroController pastedItem = controller.Clone(false);
                pastedItem.IsReadOnly = false;
                // The pasted item inherits the disabled state of the folder it lands in.
                pastedItem.IsParentDisabled = SelectedFolder.IsDisabled;

                // The clone's gestures are registered and enabled, so the conflict update below
                // covers them.
                foreach (Gesture gesture in pastedItem.Gestures)
                {
                    Gestures.Add(gesture);
                    gesture.IsEnabled = true;
                }

                if (pastedItem.IsFavorite)
                {
                    AddToFavorites(pastedItem);
                }

                // Pasted items become the new selection, and the last one pasted is remembered as
                // LastSelectedItem.
                ForceSelect(pastedItem, false);

                LastSelectedItem = pastedItem;
                SelectedFolder.Children.Add(pastedItem);
            }

            if (AreCliboardItemsFromCut)
            {
                ClipboardItems.Clear();
            }

            SelectedFolder.SortChildren();
            CanPaste = ClipboardItems.Count > 0;
            SortGestures();
            UpdateConflicts();
            UpdateTransportControls();
            Save();
            AreCliboardItemsFromCut = false;

            // The index is passed as the sender argument, boxed as a double.
            if (ScrollRequest !=null)
            {
                double index = SelectedFolder.Children.IndexOf(controllers.First());
                ScrollRequest(index, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clones the selected children of SelectedFolder and pastes them into the same folder. Any
        /// earlier clipboard content is lost, and the clipboard is empty again afterwards.
        /// </summary>
        public static void CloneSelections()
        {
            if (AreCliboardItemsFromCut)
            {
                foreach (MacroController item in ClipboardItems)
                {
                    item.RemoveNotificationHandler();
                }
            }
            ClipboardItems.Clear();
            CanPaste = false;

            for (int i = 0; i < SelectedFolder.Children.Count; i++)
            {
                MacroController controller = SelectedFolder.Children[i];

                if (controller.IsSelected)
                {
                    MacroController item = controller.Clone(false);
                    item.IgnoreFavoriteChange = true;
                    item.IsReadOnly = false;
                    item.IsParented = false;
                    item.IsParentDisabled = false;
                    // The default keyboard gesture is cleared so the clone does not share its
                    // shortcut with the original.
                    item.DefaultGesture.SetGesture(GestureType.Keyboard, String.Empty);
                    ClipboardItems.Add(item);
                }
            }

            AreCliboardItemsFromCut = false;

            Paste();
            ClipboardItems.Clear();
            CanPaste = false;
        }

        /// <summary>
        /// Clones the selected folder as a new top-level folder. Its type is forced to Folder, so a
        /// clone of a system folder becomes an ordinary editable folder.
        /// </summary>
        public static void CloneFolder()
        {
            if (AreCliboardItemsFromCut)
            {
                foreach (MacroController item in ClipboardItems)
                {
                    item.RemoveNotificationHandler();
                }
            }

            ClipboardItems.Clear();
            CanPaste = false;

            if (SelectedFolder != null)
            {
                MacroController pastedItem = SelectedFolder.Clone(false);
                pastedItem.Type = ElementType.Folder;
                pastedItem.IsReadOnly = false;
                pastedItem.IsParented = false;

                // Children lose favourite, read-only and parent flags and their default keyboard
                // gesture. Their other gestures are added to the flat list.
                foreach (MacroController child in pastedItem.Children)
                {
                    child.IgnoreFavoriteChange = true;
                    child.IsFavorite = false;
                    child.IsReadOnly = false;
                    child.IsParented = false;
                    child.IsParentDisabled = pastedItem.IsDisabled;
                    child.DefaultGesture.SetGesture(GestureType.Keyboard, String.Empty);

                    foreach (Gesture gesture in child.Gestures)
                    {
                        Gestures.Add(gesture);
                    }
                }

                ConfigurationManager.Controllers.Add(pastedItem);

                SelectFolder(pastedItem, true);
                // Conflicts are reset before the gestures are sorted and rechecked with the new
                // clones included.
                ResetConflicts();
                SortGestures();
                UpdateConflicts();
                UpdateTransportControls();
                Save();
            }
            // Cleared even when no folder was selected, because the clipboard was emptied above.
            AreCliboardItemsFromCut = false;
        }
        #endregion GeneralActions
    }
}
