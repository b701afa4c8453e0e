/*
 * Runs the UI's remote streaming features from static state. Initialize works out where settings
 * live, builds the plugin list from built-in classes and SDK assemblies, creates one
 * StreamController per channel, and restores saved connection presets and channel settings, or
 * builds defaults when that fails; it then opens a listener for encoder replies. ToggleStreaming,
 * StartAll and StopAll drive a channel through a GPU streamer thread, an XML command sent over the
 * pipe, or a simulation timer. ProcessCommunications turns incoming stream and browser_event
 * messages into streaming flags, timecode, notifications and autoconfigure downloads on the UI
 * dispatcher. Edits to presets and profiles are copied into each channel's matching items and
 * written out by Save, which stores readable XML plus a compressed, byte-reversed settings file
 * that LoadConfiguration reads back.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using FrameWork.Communication4.CLR;


using NotificationSystem = Components.UI.Config.NotificationSystem;
using QSV = FrameWork.Intel.CLR.QSV;
using SessionHandler = Components.UI.Config.SessionHandler;
using CommunicationsServer = FrameWork.Communication3.CLR.Experimental.CommunicationsServer;
using CommunicationsMessageEventArgs = FrameWork.Communication3.CLR.Experimental.CommunicationsMessageEventArgs;
using CommunicationXmlOutput = FrameWork.Communication3.CLR.Xml;
using InputPriority = FrameWork.Data.Switcher.input_priority;



using PriorityLevel = Components.UI.Config.PriorityLevel;
using Utilities = FrameWork.Win32Utilities.Utilities;
using Versions = FrameWork.Versions.CLR.Access;
using LocalizedString = Framework.UI.Localization.LocalizedString;

namespace Components.UI.RemoteStreaming
{
    /// <summary>
    /// Static class representing acceess to Remote Streaming features
    /// </summary>
    public static class StreamingConfiguration
    {
        // streaming limits
        public static int MAX_STREAMING_CHANNELS = 4;

        // intel features
        public static bool UseQuickSync { get; private set; }

        // multi destination streamer software
        public static bool IsMDS { get; private set; }

        // add-ons
        public static bool IsSubWindowOpen { get; set; }
        /// <summary>
        /// Set only through SetBroadcastFormat below, which also raises BroadcastFormatChanged, so
        /// subscribers hear of each change made that way.
        /// </summary>
        public static ViewModels.BroadcastFormat BroadcastFormat { get; private set; }

        // configuration log items
        private static List<bool> m_StreamQualities = new List<bool>();
        /// <summary>
        /// Identifier of the connection preset whose AutoconfigurePlugin is being set up.
        /// ConfigureConnectionPreset writes it, and the before_navigate branch of
        /// ProcessCommunications reads it to find the preset that receives a captured download.
        /// While it is Guid.Empty, that branch drops the event.
        /// </summary>
        public static Guid EditedPresetIdentifier { get; set; }
        /// <summary>
        /// Holds values from the latest browser_event message. The command id is replaced on each
        /// such message, but the page fields change only when a document_complete child arrives, so
        /// later events see values left by earlier pages.
        /// </summary>
        private static BrowserEventData m_BrowserEventData = new BrowserEventData();

        // streaming configuration definitions
        public static ObservableCollection<ViewModels.Plugin> PluginCollection { get; private set; }
        /// <summary>
        /// Stock profiles from the embedded resource come first. When custom profiles exist, a
        /// placeholder entry with an empty name and the fixed separator Guid precedes them, and
        /// ConfigureStreamingProfile and RemoveProfile add or drop that entry as custom profiles
        /// appear or vanish.
        /// </summary>
        public static ObservableCollection<ViewModels.StreamingProfile> StreamingProfileCollection { get; private set; }
        /// <summary>
        /// One controller per channel, created in Initialize with its loop index.
        /// ProcessCommunications looks controllers up by position using the incoming id attribute,
        /// while ToggleStreaming builds command addresses from controller.Index.
        /// </summary>
        public static ObservableCollection<StreamController> StreamControllerCollection { get; private set; }
        /// <summary>
        /// Master list of connection presets, written out by Save. The entry carrying the separator
        /// Guid divides the multi-channel MDS presets, listed first, from the rest;
        /// OnConnectionPresetCollectionChanged inserts it and RemoveConnection removes it.
        /// </summary>
        public static ObservableCollection<ViewModels.StreamConnectionPreset> ConnectionPresetCollection { get; private set; }
        /// <summary>
        /// Eight fixed frame sizes, from 1920x1080 down to 426x240, filled once by the static
        /// constructor.
        /// </summary>
        public static ObservableCollection<ViewModels.Framesize> DefaultFramesizes { get; private set; }

        // events
        public static event EventHandler StreamingStatesChanged;
        public static event BroadcastFormatChangedEvent BroadcastFormatChanged;
        /// <summary>
        /// Raised on the application dispatcher at ContextIdle by ConfigureConnectionPreset, with
        /// the preset found in the master list, after keyboard focus has been moved to the main
        /// window.
        /// </summary>
        public static event ConnectionConfigurationEvent ConnectionRequiresConfiguration;
        /// <summary>
        /// Raised on the application dispatcher by ConfigureStreamingProfile, after the new
        /// default-valued profile has been added to StreamingProfileCollection.
        /// </summary>
        public static event StreamProfileConfigurationEvent ProfileRequiresConfiguration;
        /// <summary>
        /// Raised on the dispatcher whenever a frame report with a positive numerator and
        /// denominator updates a controller's timecode. Reports from real encoders and from the
        /// simulation timer both take this path.
        /// </summary>
        public static event TimecodeUpdateEvent TimecodeChanged;

        // instance objects
        static private AutoResetEvent SaveEvent = new AutoResetEvent(true);
        /// <summary>
        /// Set at the very end of Initialize; together with IsInitializing, it makes repeat calls
        /// return at once.
        /// </summary>
        static private bool IsInitialized = false;
        static private bool IsInitializing = false;
        /// <summary>
        /// Dispatcher.CurrentDispatcher is evaluated in the type initializer, so this is the
        /// dispatcher of the thread that first touches the class. Work marshaled through it reaches
        /// the UI only if that first access happened on the UI thread.
        /// </summary>
        static private Dispatcher Dispatcher = Dispatcher.CurrentDispatcher;
        /// <summary>
        /// Receives replies addressed to "UI|streaming:response". The simulation timer posts to the
        /// same address, so simulated frames take the same path as real ones.
        /// </summary>
        static private CommunicationsServer StreamingListener = null;
        /// <summary>
        /// True only while LoadConfiguration runs; its finally block resets it.
        /// ApplyStreamConnectionChanges skips saving while it is set.
        /// </summary>
        static private bool IsLoading = false;

        // simulation objects
        static private DispatcherTimer m_SimulationTimer = null;
        /// <summary>
        /// Frames counted by the simulation timer since the last simulated start. It is shared by
        /// all channels, as is m_SimulationTimer, so starting a simulation on one channel replaces
        /// the timer that fed another.
        /// </summary>
        static private int SimCount = 0;

        // storage paths
        static private string storageLocation;
        /// <summary>
        /// Per-session copy of the StreamSelections document, which records the selected presets.
        /// It lives under the session directory even when the main settings live elsewhere.
        /// </summary>
        static private string sessionLocation;
        /// <summary>
        /// Custom profiles file. It is plain UTF-8 XML that Save rewrites, and Save deletes it when
        /// no custom profiles remain.
        /// </summary>
        static private string profileLocation;
        /// <summary>
        /// Readable XML copy of the same StreamConfiguration document that goes, compressed, into
        /// storageLocation.
        /// </summary>
        static private string storagexmlLocation;
        /// <summary>
        /// LoadConfiguration refreshes the backups, but only after a load that produced at least
        /// one preset.
        /// </summary>
        static private string storageBackup;
        /// <summary>
        /// Backup of the readable XML, refreshed together with storageBackup.
        /// </summary>
        static private string storagexmlBackup;

        //process switcher priority logic for recording
        static StateDataNonblocking<InputPriority.Builder> m_switcher_input_qualities = new StateDataNonblocking<InputPriority.Builder>("Switcher.input_priority", InputPriority.CreateBuilder());

        /// <summary>
        /// static constructor initializes base collections
        /// </summary>
        static StreamingConfiguration()
        {
            // The hardware check runs once at type initialization. Initialize may later clear the
            // flag through the registry override, but nothing here sets it back to true.
            UseQuickSync = (QSV.CheckHardwareSupport() == QSV.gen_4_hardware);
            // The collections exist from type initialization onward, empty until Initialize fills
            // them.
            PluginCollection = new ObservableCollection<ViewModels.Plugin>();
            StreamingProfileCollection = new ObservableCollection<ViewModels.StreamingProfile>();
            ConnectionPresetCollection = new ObservableCollection<ViewModels.StreamConnectionPreset>();
            StreamControllerCollection = new ObservableCollection<StreamController>();

            // Ordered from largest to smallest; each entry carries only a width and a height.
            DefaultFramesizes = new ObservableCollection<ViewModels.Framesize>(new List<ViewModels.Framesize>
                                                                               {
                                                                                   new ViewModels.Framesize
                                                                                   {
                                                                                       FrameWidth = 1920,
                                                                                       FrameHeight = 1080
                                                                                   },
                                                                                   new ViewModels.Framesize
                                                                                   {
                                                                                       FrameWidth = 1280,
                                                                                       FrameHeight = 720
                                                                                   },
                                                                                   new ViewModels.Framesize
                                                                                   {
                                                                                       FrameWidth = 960,
                                                                                       FrameHeight = 540
                                                                                   },
                                                                                   new ViewModels.Framesize
                                                                                   {
                                                                                       FrameWidth = 854,
                                                                                       FrameHeight = 480
                                                                                   },
                                                                                   new ViewModels.Framesize
                                                                                   {
                                                                                       FrameWidth = 640,
                                                                                       FrameHeight = 480
                                                                                   },
                                                                                   new ViewModels.Framesize
                                                                                   {
                                                                                       FrameWidth = 640,
                                                                                       FrameHeight = 360
                                                                                   },
                                                                                   new ViewModels.Framesize
                                                                                   {
                                                                                       FrameWidth = 480,
                                                                                       FrameHeight = 270
                                                                                   },
                                                                                   new ViewModels.Framesize
                                                                                   {
                                                                                       FrameWidth = 426,
                                                                                       FrameHeight = 240
                                                                                   }
                                                                               });
        }


        /// <summary>
        /// accessibale method called to initialize the streaming api
        /// </summary>
        static public void Initialize(int numOfChannels = 4)
        {
            // Guards against re-entry: a call during a running initialization, or after a finished
            // one, returns without touching any state.
            if (IsInitialized || IsInitializing)
            {
                return;
            }

            IsInitializing = true;
            // The match is case-insensitive, so "TRUE" or "True" also selects MDS mode; any other
            // value, or a missing setting, selects standard mode.
            IsMDS = (string.Compare(Versions.Setting("/features/is_mds"), "true", true) == 0);
            // Values below one become one, so 0 or -3 yield a single channel and 6 yields six.
            // Step 4 below creates exactly this many controllers.
            MAX_STREAMING_CHANNELS = numOfChannels >= 1 ? numOfChannels : 1;

            // validate
            string key_name = IsMDS ? "mds1" : "stream";
            string local_dir = string.Empty;
            // The session directory holds the per-session selection file. The key_name above picks
            // "mds1" or "stream" as the base of each file name built below.
            string sesssion_dir = SessionHandler.GetSessionHandler().GetDirectory();

            if (!string.IsNullOrEmpty(sesssion_dir))
            {
                // A non-empty result is normalized to an absolute path; an empty one is left
                // empty.
                sesssion_dir = Path.GetFullPath(SessionHandler.GetSessionHandler().GetDirectory());
            }

            // Plain concatenation: an empty session directory becomes the relative "Streaming\",
            // which the Directory calls resolve against the current directory.
            sesssion_dir = sesssion_dir + "Streaming\\";

            // Save writes the selection file into this folder without creating the folder itself,
            // so it is created here.
            if (!Directory.Exists(sesssion_dir))
            {
                Directory.CreateDirectory(sesssion_dir);
            }

            // MDS isn't protected so it doesn't need any special handling
            if (IsMDS)
            {
                // In MDS mode, settings, profiles and selections all live in the session Streaming
                // folder.
                local_dir = sesssion_dir;
            }
            else
            {

                // Candidate locations come from the directory properties, and their order decides
                // which one is chosen below.
                IEnumerable<string> directories = Components.UI.Config.DirectoryProperties.GetDirectories(Components.UI.Config.DirectoryProperties.ShortcutType.DO_NOT_USE_THIS);

                // With no candidates, the current directory's Streaming folder is used and
                // created. The search and fallback below then leave it alone, because local_dir is
                // no longer empty.
                if (directories.Count() == 0)
                {
                    local_dir = Directory.GetCurrentDirectory() + "\\Streaming\\"; //just default production if nothing else is avilable

                    // make sure it exists
                    if (!Directory.Exists(local_dir))
                    {
                        Directory.CreateDirectory(local_dir);
                    }
                }

                // default logic is to place it in the local directory if possible
                foreach (string path in directories)
                {
                    // The first candidate that already has a Streaming subfolder wins; the
                    // candidate string is joined to "Streaming\" by plain concatenation.
                    if (Directory.Exists(path + "Streaming\\"))
                    {
                        local_dir = path + "Streaming\\";
                        break;
                    }
                }

                // create it if necessary
                if (string.IsNullOrEmpty(local_dir))
                {
                    // When no candidate has a Streaming subfolder, the last candidate itself
                    // becomes the storage folder, with no Streaming suffix, and is created if
                    // missing.
                    local_dir = directories.LastOrDefault();

                    // make sure it exists
                    if (!Directory.Exists(local_dir))
                    {
                        Directory.CreateDirectory(local_dir);
                    }
                }
            }

            // get our full path for the operation
            storageLocation = Path.GetFullPath(Path.Combine(local_dir, string.Format("./{0}.settings", key_name)));
            // In standard mode the local folder receives stream.settings, stream.xml,
            // custom_profiles.nspc, stream_backup.settings and stream_backup.xml, while the
            // selections go to stream.xml in the session Streaming folder. MDS mode uses mds1 as
            // the base name instead of stream.
            sessionLocation = Path.GetFullPath(Path.Combine(sesssion_dir, string.Format("./{0}.xml", key_name)));
            profileLocation = Path.GetFullPath(Path.Combine(local_dir, "./custom_profiles.nspc"));

            // The readable XML and both backups sit beside storageLocation; only sessionLocation
            // uses the session folder.
            storagexmlLocation = Path.GetFullPath(Path.Combine(local_dir, string.Format("./{0}.xml", key_name)));
            storageBackup = Path.GetFullPath(Path.Combine(local_dir, string.Format("./{0}.settings", key_name + "_backup")));
            storagexmlBackup = Path.GetFullPath(Path.Combine(local_dir, string.Format("./{0}.xml", key_name + "_backup")));


            // test to see if we have had QSV disabled on this system - in case we leave if on for all other
            // computers, we want to have a way to disable it internally, in case we find internal problems
            // that would effect any system that I would create a disable for on computers that can't have
            // an update to disable it
            try
            {
                // A DWORD named QSV under a debugging key in HKLM can switch QuickSync off. When
                // it equals the fixed constant 0x314159 the flag is cleared; any other value, a
                // missing key or a read error leaves the hardware result unchanged.
                int value = 0;
                //look for the registry entry
                RegistryKey rKey = Registry.LocalMachine.OpenSubKey(@"Software\ZennoNia\Debugging\", false);
                // The (int) cast throws when the value is not a DWORD; the empty catch swallows
                // that and keeps the hardware result.
                if (rKey != null && rKey.GetValue("QSV") != null)
                {
                    // if it exists on the local machine load it
                    value = (int)rKey.GetValue("QSV");
                }

                // verify that we haven't disabled this gorgeous unit
                UseQuickSync = (value != 0x314159) && UseQuickSync;
            }
            catch
            {
                // ignored
            }

            // LoadStreamingProfiles, called next, relies on profileLocation having been set above.
            // plugin_dir is filled in at step 2.
            string plugin_dir;

            // load old profile settings
            LoadStreamingProfiles();

            // -------------------------------
            // --
            // --     step 0: load the basic plugins
            // --
            // -------------------------------
            PluginCollection.Add(new Plugins.WowzaEngine());
            // The built-in plugins are added in a fixed order. PluginCollection.ElementAt(0) later
            // serves as the plugin behind separator entries created in
            // OnConnectionPresetCollectionChanged.
            PluginCollection.Add(new Plugins.WowzaCloud());
            PluginCollection.Add(new Plugins.AzurePlugin());
            PluginCollection.Add(new Plugins.UStreamPlugin());
            PluginCollection.Add(new Plugins.FacebookPlugin());
            PluginCollection.Add(new Plugins.YoutubePlugin());
            PluginCollection.Add(new Plugins.TwitchTV());
            PluginCollection.Add(new Plugins.Fenvoriope());
            PluginCollection.Add(new Plugins.RestreamPlugin());
            PluginCollection.Add(new Plugins.VimeoPlugin());
            PluginCollection.Add(new Plugins.ChurchStreamingTV());
            PluginCollection.Add(new Plugins.TheCubePlugin());
            PluginCollection.Add(new Plugins.LiveArena());
            PluginCollection.Add(new Plugins.MediaFusionApp());
            PluginCollection.Add(new Plugins.NFHSNetworkPlugin());
            PluginCollection.Add(new Plugins.StreamingMediaHosting());

            //MDS doesn't support recording or transcoding, so just 'hide' the plugin unless someone forces it to turn on
            if (!IsMDS)
            {
                // RecordFile is left out entirely in MDS mode, so no default preset is built for
                // it and saved connections naming it are skipped on load.
                PluginCollection.Add(new Plugins.RecordFile());
            }

            // CustomPlugin closes the built-in list; SDK plugins found below are appended after
            // it.
            PluginCollection.Add(new Plugins.CustomPlugin());


            // -------------------------------
            // --
            // --     step 2: load any plugin SDKs into the system
            // --
            // -------------------------------
            plugin_dir = Directory.GetCurrentDirectory() + "\\Plugins\\Streaming\\";
            // Each DLL in the Plugins\Streaming folder under the current directory is loaded and
            // scanned; a missing folder simply means no SDK plugins.
            if (Directory.Exists(plugin_dir))
            {
                foreach (string file in Directory.GetFiles(plugin_dir, "*.dll"))
                {
                    // Assembly.LoadFile loads by exact path. Exceptions from loading, scanning or
                    // creating instances are not caught inside Initialize.
                    Assembly asm = Assembly.LoadFile(file);
                    asm.GetExportedTypes();
                    foreach (Type type in asm.GetExportedTypes())
                    {
                        // Selection is by member name only. Any exported class exposing a member
                        // called IsSDKPlugin is created with its parameterless constructor, cast
                        // to Plugin, and kept when that property returns true.
                        if (type.IsClass &&
                            type.GetMember("IsSDKPlugin").Count() > 0)
                        {
                            object asm_obj = Activator.CreateInstance(type);
                            if (asm_obj != null && ((ViewModels.Plugin)asm_obj).IsSDKPlugin)
                            {
                                PluginCollection.Add(asm_obj as ViewModels.Plugin);
                            }
                        }
                    }
                }
            }


            // -------------------------------
            // --
            // --     step 4: load the stream control collection
            // --
            // -------------------------------
            for (int i = 0; i < MAX_STREAMING_CHANNELS; i++)
            {
                // The loop index is passed to the controller, so the controller at position i is
                // built for channel i.
                StreamController controller = new StreamController(i);

                StreamControllerCollection.Add(controller);

                // Each controller's streaming-state change is re-raised as the single static
                // StreamingStatesChanged event with a null sender, so listeners learn that some
                // channel changed but not which one.
                controller.IsStreamingStateChanged += (sender, args) =>
                                                      {
                                                          if (StreamingStatesChanged != null)
                                                          {
                                                              StreamingStatesChanged(null, EventArgs.Empty);
                                                          }
                                                      };


                // Input changes matter only in MDS mode, where the handler recomputes channel
                // links.
                controller.InputSourceChanged += OnStreamingControllerVideoInputChanged;
            }


            // -------------------------------
            // --
            // --     step 5: initialize the plugins
            // --
            // -------------------------------
            foreach (ViewModels.Plugin plugin in PluginCollection)
            {
                // Initialization happens before LoadConfiguration, which rebuilds saved
                // connections through CreatePreset against these plugin instances.
                plugin.Initialize();
            }


            // -------------------------------
            // --
            // --     step 6: load the connection preset definitions
            // --
            // -------------------------------
            if (!LoadConfiguration())
            {
                // LoadConfiguration returned false: there was no file, a wrong root or version, or
                // an exception, so default presets are built here. First, each plugin that is both
                // multi-channel and MDS-only gets one preset.
                List<ViewModels.Plugin> plugins = PluginCollection.Where(item =>
                                                              item.AllowMultiChannelSelections &&
                                                              item.MDSOnly).ToList();
                // With no such plugins, the separator step is skipped and only the ordinary
                // defaults below are built.
                if (plugins.Count > 0)
                {

                    foreach (ViewModels.Plugin plugin in plugins)
                    {
                        plugin.Initialize();
                        ViewModels.StreamConnectionPreset preset = ViewModels.StreamConnectionPreset.CreatePreset(plugin, Guid.Empty, false, false);
                        preset.Name = plugin.Name;
                        // Default presets are named after their plugin and marked configured when
                        // they are created.
                        preset.IsConfigured = true;
                        ConnectionPresetCollection.Add(preset);

                        // Removing these plugins stops the loop below from creating a second
                        // preset for them and keeps them out of PluginCollection afterwards. The
                        // foreach walks the copied list, so removing from PluginCollection here
                        // does not disturb the iteration.
                        PluginCollection.Remove(plugin);
                    }

                    if (ConnectionPresetCollection.Count > 0)
                    {
                        // A separator preset is added after the multi-channel presets. Its fixed
                        // Guid lets RemoveConnection and OnConnectionPresetCollectionChanged find
                        // it.
                        ViewModels.StreamConnectionPreset preset = ViewModels.StreamConnectionPreset.CreatePreset(plugins.ElementAt(0),
                                                                                                         new Guid("00000000-0000-0000-0000-000000000001"), true, false);
                        ConnectionPresetCollection.Add(preset);
                    }
                }


                // create presets for these defaults
                foreach (ViewModels.Plugin plugin in PluginCollection)
                {
                    // Each remaining plugin is initialized a second time here. A preset is skipped
                    // only for a plugin that is both named "custom", in any case, and a recorder.
                    // Every other preset is kept in MDS mode; in standard mode only plugins
                    // flagged IsTCDefault keep theirs, and the rest are built and discarded.
                    plugin.Initialize();

                    // ignore custom RTMP stream for TC
                    if (string.Compare(plugin.Name, "custom", true) != 0 || !plugin.IsRecorder)
                    {
                        ViewModels.StreamConnectionPreset preset = ViewModels.StreamConnectionPreset.CreatePreset(plugin, Guid.Empty, false, false);
                        preset.Name = plugin.Name;
                        preset.IsConfigured = true;

                        if (IsMDS || (!IsMDS && plugin.IsTCDefault))
                        {
                            ConnectionPresetCollection.Add(preset);
                        }
                    }
                }



                // if true then we have to test the plugin and link this to the default item
                if (IsMDS)

                {
                    // In MDS mode, the first preset in the master list becomes the selection on
                    // each channel. It is matched by Identifier in each channel's own preset
                    // collection, and channels without a match are left unselected.
                    ViewModels.StreamConnectionPreset initialSelectedItem = ConnectionPresetCollection.First();

                    foreach (StreamController channel in StreamControllerCollection)
                    {
                        ViewModels.StreamConnectionPreset selected =
                            channel.ConnectionPresetCollection.Where(
                                                                     item => item.Identifier == initialSelectedItem.Identifier)
                                   .FirstOrDefault();

                        if (selected != null)
                        {
                            selected.IsSelected = true;
                        }
                    }
                }
            }


            // -------------------------------
            // --
            // --     step 7: establish communications receipt
            // --
            // -------------------------------
            StreamingListener = new CommunicationsServer("UI|streaming:response");
            // The listener is created after presets and controllers exist, so incoming replies
            // find populated collections.
            StreamingListener.CommunicationsReceived += OnStreamingCommunicationsReceived;

            // Subscribed after loading, so presets added by LoadConfiguration or by the defaults
            // do not trigger separator insertion; later additions do.
            ConnectionPresetCollection.CollectionChanged += OnConnectionPresetCollectionChanged;

            // Both flags change together only here; from now on Initialize returns immediately.
            IsInitialized = true;
            IsInitializing = false;
        }


        /// <summary>
        ///  application use function, starts any selected streams
        /// </summary>
        static public void StartAll()
        {
            // NoneEnabled ends true when at least one channel start returned true. The warning
            // below appears only when none did, which includes the case where every channel was
            // already streaming.
            bool NoneEnabled = false;
            foreach (StreamController controller in StreamControllerCollection)
            {
                if (!controller.IsStreaming)
                {
                    // Uses the default pipe encoder. A channel counts as streaming if it already
                    // was or if the toggle reported success.
                    bool newstate = ToggleStreaming(controller, true);
                    controller.IsStreaming = (controller.IsStreaming || newstate);
                    NoneEnabled |= newstate;
                }
            }
            if (!NoneEnabled)
            {
                string message = LocalizedString.GetStringResource("NothingToStreamPleaseCheckYourSelectedStreamSettings");
                NotificationSystem.Instance.AddMessage(message, PriorityLevel.High);
            }
        }


        /// <summary>
        /// application use function, stops all streaming sessions
        /// </summary>
        static public void StopAll()
        {
            // Sends a stop to each channel through the default pipe encoder; ToggleStreaming
            // builds a stop command only for channels whose IsStreaming is true.
            foreach (StreamController controller in StreamControllerCollection)
            {
                ToggleStreaming(controller, false);
            }
        }



        /// <summary>
        /// save the streaming settings and the custom streaming profiles to disk
        /// </summary>
        static public void Save()
        {
            // lock the file to one save function call
            SaveEvent.WaitOne();
            // The AutoResetEvent starts signaled, so the first caller passes and later callers
            // wait for the Set at the end, which serializes writes to the settings files. The
            // early return below also sets it again.
            SaveEvent.Reset();



            Utilities.FrameworkDebugOutput("Saving streaming config.", "STREAMING");

            try
            {
                // gotta love the new language features
                XElement accounts = new XElement("accounts");
                // Two documents are built side by side: StreamConfiguration holds full preset
                // state and channel settings, while StreamSelections holds only which presets are
                // selected.
                XElement stream_configuration = new XElement("StreamConfiguration", new XAttribute("ver", "1.0"));

                XElement selected_accounts = new XElement("accounts");
                XElement stream_selections = new XElement("StreamSelections", new XAttribute("ver", "1.0"));

                // With no presets nothing is written at all. Existing files keep their last
                // contents, and the custom profile file is left untouched too, because the method
                // returns before reaching it.
                if (ConnectionPresetCollection.Count > 0)
                {
                    for (int i = 0; i < ConnectionPresetCollection.Count; i++)
                    {
                        // get the current item
                        ViewModels.StreamConnectionPreset connection = ConnectionPresetCollection.ElementAt(i);

                        // save the last state for the plugin connection items
                        XElement element = connection.SaveState();
                        // Presets walk in master-list order. A preset whose SaveState returns null
                        // is left out of the configuration, and one whose SaveSelectionState
                        // returns null is left out of the selection file.
                        if (element != null)
                        {
                            accounts.Add(element);
                        }


                        // save information about selected items for the next startup restoration
                        XElement preset = connection.SaveSelectionState();
                        if (preset != null)
                        {
                            selected_accounts.Add(preset);
                        }
                    }
                }
                else
                {
                    Utilities.FrameworkDebugOutput("Streaming Config: Nothing to save!", "STREAMING");
                    SaveEvent.Set();
                    return;
                }


                // if it has elements save it
                if (accounts.HasElements)
                {
                    // Empty accounts elements are not added, so a document may hold only channel
                    // elements.
                    stream_configuration.Add(accounts);
                }


                // selected accounts
                if (selected_accounts.HasElements)
                {
                    stream_selections.Add(selected_accounts);
                }



                // -------------------------------
                // --
                // --	Step 8: save our main channel options
                // --
                // -------------------------------
                foreach (StreamController controller in StreamControllerCollection)
                {
                    // Each controller adds one channel element, in collection order;
                    // LoadConfiguration feeds the n-th channel element back to the n-th
                    // controller.
                    XElement element = controller.Save();

                    if (element != null)
                    {
                        stream_configuration.Add(element);
                    }
                }


                // -------------------------------
                // --
                // --	Step 10: write data to disk
                // --
                // -------------------------------

                // if the file doesn't exist already create it
                if (!File.Exists(storageLocation))
                {
                    // An empty file is created first, so the target and its folder exist before
                    // the compressed data is written.
                    string path = Path.GetDirectoryName(storageLocation);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    // force creation of the file with no requirement for it to be written to
                    using (File.Create(storageLocation)) { }
                }

                // persist xml to the disk in case there was a problem
                stream_configuration.Save(storagexmlLocation);
                // The selection file goes to the session folder; the readable configuration XML
                // goes beside the compressed file.
                stream_selections.Save(sessionLocation);

                // create the binary formatter to save the data in a compact manner
                BinaryFormatter bf = new BinaryFormatter();
                // On-disk format: the XML text is serialized as a string by BinaryFormatter,
                // gzip-compressed, then byte-reversed and written. LoadConfiguration undoes these
                // steps in the opposite order.
                using (MemoryStream serialized_stream = new MemoryStream())
                {
                    // SaveOptions.None keeps the indented form of the XML inside the payload.
                    bf.Serialize(serialized_stream, stream_configuration.ToString(SaveOptions.None));
                    byte[] serialized_data = serialized_stream.ToArray();

                    using (MemoryStream mem = new MemoryStream())
                    {
                        // With leaveOpen set to true, mem stays usable after the GZipStream is
                        // disposed. Disposal flushes the final compressed block, so mem is read
                        // only after this block ends.
                        using (GZipStream z = new GZipStream(mem, CompressionMode.Compress, true))
                        {
                            z.Write(serialized_data, 0, serialized_data.Length);
                        }

                        // reset the offset of the data
                        mem.Seek(0, SeekOrigin.Begin);

                        // The whole array is reversed before writing; reversing again on load
                        // restores the gzip header to the front.
                        byte[] compressed_data = mem.ToArray();
                         
                        // save it to disk
                        using (FileStream stream = new FileStream(storageLocation, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                        {
                            // reverse the original
                            Array.Reverse(compressed_data);
                             
                            // save it
                            stream.SetLength(0);
                            stream.Write(compressed_data, 0, compressed_data.Length);
                        }
                    }
                }
            }
            catch
            {
                // unable to save the configuration
                Utilities.FrameworkDebugOutput("Error saving streaming config.", "STREAMING");
            }


            // -------------------------------
            // --
            // --	Store the custom streaming profiles into the ndfling xml format
            // --
            // -------------------------------
            try
            {
                // we build the xml object from scratch while using the classes inside value converters to generate the raw data
                XElement profiles = new XElement("StreamingProfiles", new XAttribute("ver", "1.0"));
                // Only profiles flagged IsCustom are stored; stock profiles come from the embedded
                // resource, and the separator entry is not custom.
                List<ViewModels.StreamingProfile> custom_profiles = StreamingProfileCollection.Where(item => item.IsCustom).ToList();

                // save it
                if (custom_profiles.Count > 0)
                {
                    foreach (ViewModels.StreamingProfile profile in custom_profiles)
                    {
                        XElement element = profile.Save();
                        if (element != null)
                        {
                            profiles.Add(element);
                        }
                    }

                    // write it to disk ( this should NEVER cause an exception )
                    using (FileStream stream = new FileStream(profileLocation, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                    {
                        // save it
                        byte[] xml_data = System.Text.Encoding.UTF8.GetBytes(profiles.ToString(SaveOptions.None));
                        // Truncating before the write drops any tail left by a longer earlier
                        // file, since OpenOrCreate keeps existing content.
                        stream.SetLength(0);
                        stream.Write(xml_data, 0, xml_data.Length);
                    }
                }
                else
                {
                    // we need to delete the profile path since we have no custom profiles
                    if (File.Exists(profileLocation))
                    {
                        try
                        {
                            // With no custom profiles the file is deleted, so the next load adds
                            // no separator entry; a failed delete is ignored.
                            File.Delete(profileLocation);
                        }
                        catch { }
                    }
                }
            }
            catch
            {
                // pretend it worked
                Utilities.FrameworkDebugOutput("Error saving custom encoder presets.", "STREAMING");
            }


            // free the lock
            SaveEvent.Set();
        }


        /// <summary>
        /// return a stream controller class item from the list
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        static public StreamController GetControllerFromIndex(int index)
        {
            // Indices at or past the end return null; a negative index reaches ElementAt and
            // throws ArgumentOutOfRangeException.
            if (StreamControllerCollection.Count > index)
            {
                return StreamControllerCollection.ElementAt(index);
            }

            return null;
        }


        /// <summary>
        /// provide an accessible method into how we configure the streaming profile
        /// </summary>
        /// <param name="profile"></param>
        static public void ApplyStreamingProfileChanges(ViewModels.StreamingProfile profile)
        {
            // A null profile is ignored, and nothing is saved.
            if (profile == null)
            {
                return;
            }

            // -------------------------------
            // --
            // --     Changes made from the streaming config screen are always considered global
            // --
            // -------------------------------
            foreach (StreamController channel in StreamControllerCollection)
            {
                // Each channel holds its own profile objects. Matching by Identifier lets one edit
                // reach each channel's copy, since Clone is called on the copy with the edited
                // profile. Save then runs even when no channel held a match.
                ViewModels.StreamingProfile prof =
                    channel.StreamingProfileCollection.Where(item => item.Identifier == profile.Identifier)
                    .FirstOrDefault();

                if (prof != null)
                {
                    prof.Clone(ref profile);
                }
            }


            // ------------------
            // --
            // --    Save the information in case of a critical failure
            // --
            // ------------------
            Save();
        }


        /// <summary>
        /// provide an accessible method into how we configure base streaming parameters
        /// </summary>
        /// <param name="preset"></param>
        static public void ApplyStreamConnectionChanges(ViewModels.StreamConnectionPreset preset)
        {
            // A null preset is ignored, and nothing is saved.
            if (preset == null)
            {
                return;
            }

            try
            {
                // -------------------------------
                // --
                // --     Get all instances of custom streaming elements out of the system
                // --
                // -------------------------------
                foreach (StreamController channel in StreamControllerCollection)
                {
                    // Null entries in a channel's list are skipped, and every entry with the same
                    // Identifier is updated, not only the first.
                    channel.ConnectionPresetCollection.Where(
                        connection => connection != null && (connection.Identifier == preset.Identifier))
                        .ToList()
                        .ForEach(item =>
                        {
                            // The selection flag is read before Clone; if it was set,
                            // ToggleSelection runs once after the copy.
                            bool is_selected = (item.IsSelected);
                            item.Clone(ref preset);

                            // restore selection state
                            if (is_selected)
                            {
                                item.ToggleSelection();
                            }
                        }
                        );
                }



                // -------------------------------
                // --
                // --     save or persist the settings
                // --
                // -------------------------------
                if (!IsLoading)
                {
                    // Saving is skipped while LoadConfiguration is running, so changes applied
                    // during loading do not rewrite the files being read.
                    Save();
                }
            }
            catch ( Exception ex)
            {
                // Any exception while updating channels is logged and leaves the remaining
                // channels unchanged.
                Utilities.FrameworkDebugOutput("error in ApplyStreamConnectionChanges(): " + ex.Message, "STREAMING");
            }
        }


        /// <summary>
        /// create a new streaming profile
        /// </summary>
        static public void ConfigureStreamingProfile()
        {
            // dispatcher reference
            Dispatcher dispatcher = Application.Current.Dispatcher;

            // new streaming profile ref
            ViewModels.StreamingProfile streamingProfile = new ViewModels.StreamingProfile();
            // The new profile starts from SetToDefaults; it is added to the collection on the
            // dispatcher, not here.
            streamingProfile.SetToDefaults();

            // -------------------------------
            // --
            // --     setup a non-blocking task to determine our next action
            // --
            // -------------------------------
            Task.Run((() =>
            {
                // The task only queues work on the application dispatcher at ContextIdle, and the
                // caller returns at once. The profile is added and the event raised after
                // higher-priority work, such as input and rendering, has been handled.
                dispatcher.BeginInvoke(new Action<ViewModels.StreamingProfile>((profile) =>
                {
                    // ----------------------------
                    // --
                    // --  reorder the focus so it always falls back onto the application and not one of the UI elements
                    // -
                    // ----------------------------
                    IInputElement focus_target = Keyboard.FocusedElement;
                    // Making the focused element non-focusable for a moment while the main window
                    // takes focus moves keyboard focus off that element; Focusable is then
                    // restored. If the main window already holds focus, it is simply focused
                    // again.
                    if (focus_target != null && focus_target != Application.Current.MainWindow)
                    {
                        focus_target.Focusable = false;
                        Application.Current?.MainWindow?.Focus();
                        focus_target.Focusable = true;
                    }
                    else
                    {
                        Application.Current?.MainWindow?.Focus();
                    }



                    // ----------------------------
                    // --
                    // -- if necessary we need to add the default stock profile to the custom items
                    // -
                    // ----------------------------
                    if (!StreamingProfileCollection.Any(item => item.IsCustom))
                    {
                        // When no custom profile exists yet, the separator entry is added first,
                        // so the new profile follows it, matching the layout LoadStreamingProfiles
                        // builds.
                        ViewModels.StreamingProfile item = new ViewModels.StreamingProfile
                        {
                            DisplayName = String.Empty,
                            IsCustom = false,
                            Identifier = new Guid("00000000-0000-0000-0000-000000000001")
                        };

                        StreamingProfileCollection.Add(item);
                    }
                    

                    // add the profile reference here (saved for later)
                    StreamingProfileCollection.Add(profile);
                    


                    // ----------------------------
                    // --
                    // --  trigger an event to open a configuration panel
                    // --
                    // ----------------------------
                    if (ProfileRequiresConfiguration != null)
                    {
                        // The handler receives the same object that was placed in the collection,
                        // so changes made through it are changes to the listed profile.
                        ProfileRequiresConfiguration(profile);
                    }

                }) , DispatcherPriority.ContextIdle , streamingProfile );
            })).ConfigureAwait(false);
        }


        /// <summary>
        /// create a new streaming target
        /// </summary>
        static public void CreateConnectionPreset(ViewModels.Plugin plugin)
        {
            // A null plugin does nothing. Otherwise a new preset named after the plugin joins the
            // master list, which can queue a separator through
            // OnConnectionPresetCollectionChanged, and configuration then starts.
            if (plugin != null)
            {
                // create a new preset and add it to the list of selection targets
                ViewModels.StreamConnectionPreset connectionPreset = ViewModels.StreamConnectionPreset.CreatePreset(plugin, Guid.Empty, false, true);
                connectionPreset.Name = plugin.Name;
                ConnectionPresetCollection.Add( connectionPreset );


                // ----------------------------
                // --
                // --  Configure the streaming preset
                // --
                // ----------------------------
                ConfigureConnectionPreset( connectionPreset );
            }
        }


        /// <summary>
        /// Configure the streaming preset item
        /// </summary>
        /// <param name="connectionPreset"></param>
        static public void ConfigureConnectionPreset(ViewModels.StreamConnectionPreset connectionPreset)
        {
            // A null preset, or one without a plugin, is ignored.
            if (connectionPreset == null || connectionPreset.Plugin == null)
            {
                return;
            }

            // dispatcher reference
            Dispatcher dispatcher = Application.Current.Dispatcher;

            // -------------------------------
            // --
            // --     setup a non-blocking task to determine our next action
            // --
            // -------------------------------
            Task.Run( () =>
            {
                // The preset is looked up again in the master list on a task-pool thread; a preset
                // that is not in the list is never configured.
                ViewModels.StreamConnectionPreset item = ConnectionPresetCollection.Where(item1 => item1.Identifier == connectionPreset.Identifier).FirstOrDefault();
                if (item != null)
                {
                    if ( item.Plugin is Plugins.AutoconfigurePlugin)
                    {
                        // Remembered so that the before_navigate branch of ProcessCommunications
                        // can hand captured downloads to this preset.
                        EditedPresetIdentifier = item.Identifier;
                    }


                    // we need to run this configuration item on the dispatcher
                    dispatcher.BeginInvoke(new Action<ViewModels.StreamConnectionPreset>((connection) =>
                    {
                        // ----------------------------
                        // --
                        // --  reorder the focus so it always falls back onto the application and not one of the UI elements
                        // -
                        // ----------------------------
                        IInputElement focus_target = Keyboard.FocusedElement;
                        // Same focus shift as in ConfigureStreamingProfile: the focused element is
                        // made non-focusable while the main window takes focus.
                        if (focus_target != null)
                        {
                            if (!Equals(focus_target, Application.Current?.MainWindow))
                            {
                                focus_target.Focusable = false;
                                Application.Current?.MainWindow?.Focus();
                                focus_target.Focusable = true;
                            }
                            else
                            {
                                Application.Current?.MainWindow?.Focus();
                            }
                        }
                        else
                        {
                            Application.Current?.MainWindow?.Focus();
                        }



                        // ----------------------------
                        // --
                        // --  trigger an event to update the services protocol could now be viable
                        // -
                        // ----------------------------
                        if (ConnectionRequiresConfiguration != null)
                        {
                            // The handler receives the instance from the master list, which may be
                            // a different object from the caller's argument when only the
                            // identifiers match.
                            ConnectionRequiresConfiguration(connection);
                        }

                    }), DispatcherPriority.ContextIdle, item);
                }
            } ).ConfigureAwait(false);
        }


        /// <summary>
        /// remove an existing streaming destination
        /// </summary>
        /// <param name="connection"></param>
        static public void RemoveConnection( ViewModels.StreamConnectionPreset connection )
        {
            // Null is ignored without saving; a preset that is not found still leads to Save
            // below.
            if (connection == null)
            {
                return;
            }


            // let's see if it exists in the existing paths
            ViewModels.StreamConnectionPreset preset = ConnectionPresetCollection.Where(item => item.Identifier == connection.Identifier).FirstOrDefault();
            if (preset != null)
            {
                // Only the master-list entry is removed here; this method does not touch the
                // channel copies.
                ConnectionPresetCollection.Remove(preset);


                // if the only thing that exists is the multi streaming section we need to remove it as well ( for all items )
                Guid separator = new Guid("00000000-0000-0000-0000-000000000001");
                // For example, with [multi-channel A, separator, B], removing B leaves only A and
                // the separator. No preset that is both non-separator and not multi-channel
                // remains, so each separator entry is removed too.
                if (ConnectionPresetCollection.Where(item => item.Identifier != separator && !item.MultiChannelEnabled).Count() == 0)
                {
                    // now we need to clear out the separator
                    List<ViewModels.StreamConnectionPreset> preset_list = ConnectionPresetCollection.Where(item => item.Identifier == separator).ToList();
                    if (preset_list != null && preset_list.Count > 0)
                    {
                        preset_list.ForEach(item =>
                                            {
                                                ConnectionPresetCollection.Remove(item);
                                            });
                    }
                }
            }


            Save();
        }



        /// <summary>
        /// remove an existing streaming destination
        /// </summary>
        /// <param name="profile"></param>
        static public void RemoveProfile(ViewModels.StreamingProfile profile)
        {
            // Null is ignored; otherwise Save runs whether or not a match was removed.
            if (profile == null)
            {
                return;
            }


            // let's see if it exists in the existing paths
            ViewModels.StreamingProfile preset = StreamingProfileCollection.Where(item => item.Identifier == profile.Identifier).FirstOrDefault();
            if (preset != null)
            {
                StreamingProfileCollection.Remove(preset);


                // if the only thing that exists is the default profiles (stock) we need to remove it as well ( for all items )
                if (StreamingProfileCollection.Where(item => item.IsCustom).Count() <= 0)
                {
                    // When the last custom profile goes, the placeholder with the separator Guid
                    // is removed, leaving only stock profiles.
                    Guid separator = new Guid("00000000-0000-0000-0000-000000000001");
                    ViewModels.StreamingProfile element = StreamingProfileCollection.Where(item => item.Identifier == separator).FirstOrDefault();

                    if (element != null)
                    {
                        StreamingProfileCollection.Remove(element);
                    }
                }
            }


            Save();
        }


        /// <summary>
        /// change the streaming state of a specific active streaming endpoint
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="startStreaming"></param>
        /// <returns></returns>
        static public bool ToggleStreaming(StreamController controller, bool startStreaming, EncoderType Encoder = EncoderType.ePipe)
        {
            // result stays false on each early exit; the encoder argument defaults to the pipe.
            bool result = false;

            if (controller == null)
            {
                return result;
            }

            // Three paths: eSwitcher runs a GPU streamer on its own thread, ePipe sends XML
            // commands and relies on replies, and eSimulation fakes frames with a timer.
            switch (Encoder)
            {
                case EncoderType.eSwitcher:
                    // -------------------------------
                    // --
                    // --     If the session is already in a restart mode we will simply abort the process
                    // --
                    // -------------------------------
                    if (controller.GpuStreamer != null && controller.GpuStreamer.InRestart)
                    {
                        // just abort
                        controller.GpuStreamer.AbortRestart = true;
                        // While the GPU streamer is restarting, any call, start or stop, only sets
                        // AbortRestart and returns false.
                        return result;
                    }

                    // start
                    if (startStreaming)
                    {
                        // The GPU streamer is created on the first start and reused afterwards.
                        if (controller.GpuStreamer == null)
                        {
                            controller.GpuStreamer = new GPUStreamer();
                        }

                        if (controller.GpuStreamer != null)
                        {
                            // The frame counter and its offset are reset before the start, so the
                            // timecode begins at zero.
                            controller.Timecode.FrameCount = 0;
                            controller.Timecode.FrameCountOffset = 0;

                            // The start runs on a background thread. On success the start
                            // notification API is posted; if that post fails, the stream is
                            // stopped and a "Channel N" error is shown, where N = Index + 1.
                            Thread start = new Thread(() =>
                            {
                                result = controller.GpuStreamer.StartStreaming(controller);
                                if (result)
                                {
                                    // try and post the api notification to the username authority
                                    if (!(result = controller.PostStartAPIExec()))
                                    {
                                        controller.GpuStreamer.StopStreaming(controller);

                                        // let the user know that they screwed up
                                        string channel = LocalizedString.GetStringResource( "StreamingChannel");
                                        string message = "Error starting stream. Check account.";

                                        // Channel numbers shown to the user are one-based, so
                                        // Index 0 appears as channel 1.
                                        string error = string.Format("{0} {1}: {2}", channel, (controller.Index + 1), message);
                                        NotificationSystem.Instance.AddMessage(error, PriorityLevel.High);
                                    }
                                }
                                else if (!String.IsNullOrEmpty(controller.GpuStreamer.Error))
                                {
                                    // let the user know that they screwed up
                                    string channel = LocalizedString.GetStringResource("StreamingChannel");
                                    string error = string.Format("{0} {1}: {2}", channel,
                                                                 (controller.Index + 1), controller.GpuStreamer.Error);
                                    NotificationSystem.Instance.AddMessage(error, PriorityLevel.High);
                                    // A failed start with an error text clears IsStreaming; a
                                    // failed start with an empty Error leaves IsStreaming
                                    // untouched.
                                    controller.IsStreaming = false;
                                }
                            });
                            // The thread runs in a single-threaded COM apartment and, as a
                            // background thread, does not keep the process alive at exit.
                            start.SetApartmentState(ApartmentState.STA);
                            start.IsBackground = true;
                            start.Name = "StreamingConfiguration:Start stream";
                            start.Start();
                            // The method returns true once the thread has been launched. The real
                            // outcome reaches the user only through the thread's notifications and
                            // IsStreaming changes.
                            result = true;
                        }
                    }
                    // stop
                    else if (controller.IsStreaming && (controller.GpuStreamer != null))
                    {
                        // The stop runs synchronously and only when IsStreaming is set;
                        // IsStreaming itself is not changed here.
                        controller.GpuStreamer.StopStreaming(controller);
                    }
                    break;
                case EncoderType.ePipe:
                    // -------------------------------
                    // --
                    // --     determine our current streaming state and the next message to trigger
                    // --
                    // -------------------------------
                    string message_open = String.Empty;
                    // The command address for channel n is "streaming|n:command"; for example,
                    // channel 2 yields "streaming|2:command".
                    string message_close = String.Concat("streaming|", controller.Index, ":command");


                    // if we want to stop streaming
                    if (controller.IsStreaming)
                    {
                        if (!startStreaming)
                        {
                            // A stop is built only for a channel that is streaming. A start
                            // request on a streaming channel, or a stop on an idle one, leaves
                            // message_open empty, so nothing is sent and result stays false.
                            message_open = new XElement("stream", new XAttribute("start", "false")).ToString(SaveOptions.None);
                        }
                    }
                    else
                    {
                        if (startStreaming)
                        {
                            // -------------------------------
                            // --
                            // --     we can't stream without any accounts
                            // --
                            // -------------------------------
                            if (controller.GetSelectedItems(eItemType.AllItems).Count == 0)
                            {
                                // With no selected connection presets there is no command, and the
                                // method returns false without any message.
                                return result;
                            }

                            // -------------------------------
                            // --
                            // --     we can't stream without any arguments for RTMP since there is an endpoint present
                            // --
                            // -------------------------------
                            if (!controller.StreamArgumentsValid())
                            {
                                // let the user know that they screwed up
                                string ch = LocalizedString.GetStringResource("StreamingChannel");
                                string message = LocalizedString.GetStringResource("MissingBroadcastURLorStreamID");
                                string error = string.Format("{0} {1}: {2}", ch, (controller.Index + 1), message);
                                NotificationSystem.Instance.AddMessage(error, PriorityLevel.High);
                                // Invalid arguments produce a "Channel N: ..." notification with
                                // the localized missing URL or stream ID text, and the method
                                // returns false.
                                return false;
                            }

                            // The start command is the full stream XML built by GenerateStreamXML.
                            message_open = GenerateStreamXML(controller);
                        }
                    }


                    // delayed responses to anything are handled by the monitor type.
                    if (!String.IsNullOrEmpty(message_open))
                    {
                        // we have to read our data as xml but we don't want to stream the piped xml into the other structures within the processing system
                        using (CommunicationXmlOutput output = new CommunicationXmlOutput(message_open))
                        {
                            // result reflects only whether the message was sent. IsStreaming
                            // changes later, through the start, frame or stopped replies handled
                            // in ProcessCommunications.
                            result = output.Send(message_close);

                            if (result)
                            {
                                // let it take effect right away
                                if (startStreaming)
                                {
                                    // On a sent start the counter is reset, so the timecode
                                    // display restarts at zero without waiting for the first frame
                                    // report.
                                    controller.Timecode.FrameCount = 0;
                                }
                            }
                        }
                    }


                    // -------------------------------
                    // --
                    // --     update the service broadcast states
                    // --
                    // -------------------------------
                    if (startStreaming)
                    {
                        // try and post the api notification to the username authority
                        controller.PostStartAPIExec();
                    }
                    else
                    {
                        // For start requests, PostStartAPIExec runs whenever this point is
                        // reached, whether or not a command was sent; for stop requests,
                        // PostStopAPIExec receives whether a stop command went out.
                        controller.PostStopAPIExec(result);
                    }
                    break;
                // Unlike the other two paths, this one sets IsStreaming itself at the end, from
                // result.
                case EncoderType.eSimulation:
                    if (startStreaming)
                    {
                        if (controller.SimStreamer == null)
                        {
                            controller.SimStreamer = new SimulationStreamer();
                        }

                        if (controller.SimStreamer != null)
                        {
                            controller.Timecode.FrameCount = 0;
                            controller.Timecode.FrameCountOffset = 0;
                            result = controller.SimStreamer.StartStreaming(controller);

                            // can't do this unless we are streaming okay
                            if (result)
                            {
                                // SimCount restarts at zero and any running timer is stopped, so
                                // only the most recently started channel receives simulated
                                // frames.
                                SimCount = 0;

                                // temporary check to test against the PTZ api
                                if ((m_SimulationTimer != null) && m_SimulationTimer.IsEnabled)
                                {
                                    m_SimulationTimer.Stop();
                                }

                                // A fresh timer at Background priority replaces the earlier one.
                                m_SimulationTimer = new DispatcherTimer(DispatcherPriority.Background);
                                // A 33 ms interval gives roughly 30 ticks per second, and each
                                // tick adds one frame.
                                m_SimulationTimer.Interval = TimeSpan.FromMilliseconds(33);
                                m_SimulationTimer.Tick += (sndr, ee) =>
                                                          {
                                                              // Each tick invokes onto the application dispatcher
                                                              // at Background priority, where SimCount is
                                                              // incremented and a frame packet is sent while the
                                                              // controller is streaming.
                                                              Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                                                              {
                                                                  SimCount++;

                                                                  if ((SimCount != 0) && controller.IsStreaming)
                                                                  {
                                                                      // The frame count is the offset plus the ticks; for
                                                                      // example, offset 0 after 90 ticks gives 90. The
                                                                      // reported frame rate comes from the selected
                                                                      // profile.
                                                                      controller.Timecode.FrameCount = controller.Timecode.FrameCountOffset + SimCount;

                                                                      // craft packet
                                                                      XElement msg = new XElement("stream",
                                                                                                  new XAttribute("id", controller.Index),
                                                                                                  new XAttribute("no_frames", controller.Timecode.FrameCount),
                                                                                                  new XAttribute("frame_rate_n", controller.SelectedProfile.Framerate.Numerator),
                                                                                                  new XAttribute("frame_rate_d", controller.SelectedProfile.Framerate.Denominator));


                                                                      // process locally
                                                                      using ( CommunicationXmlOutput output = new CommunicationXmlOutput( msg.ToString() ) )
                                                                      {
                                                                          // Posting to the listener's own address sends the
                                                                          // packet through OnStreamingCommunicationsReceived
                                                                          // and ProcessCommunications like an encoder report,
                                                                          // which updates the timecode and raises
                                                                          // TimecodeChanged.
                                                                          output.Send( "UI|streaming:response" );
                                                                      }

                                                                  }
                                                              }));
                                                          };
                                // The timer starts before the start notification API is posted; a
                                // failed post stops it again below.
                                m_SimulationTimer.Start();


                                // try and post the api notification to the username authority
                                if (!(result = controller.PostStartAPIExec()))
                                {
                                    // A failed start notification stops the simulated stream and
                                    // the timer, leaves result false, and shows "Channel N: Error
                                    // starting stream. Check account."
                                    controller.SimStreamer.StopStreaming(controller);

                                    if ((m_SimulationTimer != null) && m_SimulationTimer.IsEnabled)
                                    {
                                        m_SimulationTimer.Stop();
                                    }

                                    // let the user know that they screwed up
                                    string channel = LocalizedString.GetStringResource("StreamingChannel");
                                    string message = "Error starting stream. Check account.";
                                    string error = string.Format("{0} {1}: {2}", channel, (controller.Index + 1), message);
                                    NotificationSystem.Instance.AddMessage(error, PriorityLevel.High);
                                }
                            }
                            else if (!String.IsNullOrEmpty(controller.SimStreamer.Error))
                            {
                                // let the user know that they screwed up ( temporary)
                                string channel = LocalizedString.GetStringResource("StreamingChannel");
                                // When StartStreaming fails, its Error text is shown and the timer
                                // is stopped; result stays false.
                                string error = string.Format("{0} {1}: {2}", channel, (controller.Index + 1), controller.SimStreamer
                                    .Error);
                                NotificationSystem.Instance.AddMessage(error, PriorityLevel.High);


                                // temporary check to test against the PTZ api
                                if ((m_SimulationTimer != null) && m_SimulationTimer.IsEnabled)
                                {
                                    m_SimulationTimer.Stop();
                                }
                            }
                        }
                    }
                    else if (controller.IsStreaming)
                    {
                        // This stop path runs only for a streaming channel; result stays false, so
                        // IsStreaming is cleared below.
                        if (controller.SimStreamer != null)
                        {
                            controller.SimStreamer.StopStreaming(controller);
                        }

                        // temporary check to test against the PTZ api
                        if ((m_SimulationTimer != null) && m_SimulationTimer.IsEnabled)
                        {
                            m_SimulationTimer.Stop();
                        }
                    }
                    // A successful start leaves IsStreaming true; every other case, including
                    // stops and failures, sets it false.
                    controller.IsStreaming = result;
                    break;
            }

            return result;
        }


        /// <summary>
        /// toggle the selection state of a connection preset and persist the change
        /// </summary>
        /// <param name="connection"></param>
        static public void ToggleSelectionState( ViewModels.StreamConnectionPreset connection)
        {
            // Flips the selection flag; a null connection throws NullReferenceException here.
            if ( connection.IsSelected )
            {
                connection.IsSelected = false;
            } 
            else
            {
                connection.IsSelected = true;
            }


            // -------------------------------
            // --
            // --     if necessary we need to update the states of our related channels thisware
            // --
            // -------------------------------
            if ( IsMDS )
            {
                // In MDS mode the link update is queued at ContextIdle on the class dispatcher
                // rather than run inline; Save below does not wait for it.
                Dispatcher.BeginInvoke( new Action( () =>
                {
                    UpdateChannelLinks();
                } ) , DispatcherPriority.ContextIdle );
            }


            // -------------------------------
            // --
            // --     save or persist the changes
            // --
            // -------------------------------
            Save();
        }


        #region SDISettings Implementation

        /// <summary>
        /// Stores the format and raises BroadcastFormatChanged only when the new value differs by
        /// !=; setting the same value again raises nothing.
        /// </summary>
        static public void SetBroadcastFormat(ViewModels.BroadcastFormat format)
        {
            if ( BroadcastFormat != format )
            {
                BroadcastFormat = format;

                if ( BroadcastFormatChanged != null )
                {
                    BroadcastFormatChanged();
                }
            }
        }

        #endregion


        /// <summary>
        /// Tracks, for each switcher input, whether it is recording. On each change of that flag,
        /// it moves the input's DisplayRefCount in the shared Switcher.input_priority state by +1
        /// or -1. For example, a first call (3, true) pads the local list to four false entries,
        /// sets entry 3, and raises input 3's count by one. Repeating (3, true) changes nothing,
        /// and (3, false) lowers the count by one. A first call (3, false) changes nothing, because
        /// padding uses false.
        /// </summary>
        public static void AdjustQualityForRecordingState( int switcher_in , bool recording )
        {
            while ( m_StreamQualities.Count <= switcher_in )
            {
                m_StreamQualities.Add( false );
            }

            
            if ( m_StreamQualities[switcher_in ] != recording )
            {
                m_StreamQualities[switcher_in ] = recording;

                // Read, edit and write repeat until ChangedAndSync returns true. Each pass
                // rebuilds the input from GetData(), so a retry applies the step to the data
                // present at that time.
                while ( true )
                {
                    while ( m_switcher_input_qualities.GetData().InputsCount <= switcher_in )
                    {
                        // Pads the shared list with empty inputs, so GetInputs(switcher_in) has an
                        // entry to read.
                        m_switcher_input_qualities.GetData().AddInputs( new InputPriority.Types.input_type.Builder() );
                    }

                    // The input is turned into a builder, adjusted, and written back with
                    // SetInputs at the same index.
                    InputPriority.Types.input_type.Builder input = m_switcher_input_qualities.GetData().GetInputs( switcher_in ).ToBuilder();
                    input.DisplayRefCount = input.DisplayRefCount + ( recording ? 1 : -1 );
                    m_switcher_input_qualities.GetData().SetInputs( switcher_in , input );

                    if ( m_switcher_input_qualities.ChangedAndSync() )
                    {
                        break;
                    }
                }
            }
        }


        #region private/protected calls


        /// <summary>
        /// load pre-generated encoder presets - the main list from the ndi encoder
        /// file and the custom list from the shared data file
        /// </summary>
        static private void LoadStreamingProfiles()
        {
            // Stock profiles load first, then the separator entry and the custom profiles. Any
            // exception ends loading silently and keeps whatever was added so far.
            Utilities.FrameworkDebugOutput("loading profiles.", "STRLOAD");

            try
            {
                // -------------------------------
                // --
                // --	Step 1: Load the primary application presets
                // --
                // -------------------------------
                Uri resource = new Uri("pack://application:,,,/Components.UI.RemoteStreaming;component/default.nspc");
                // A pack URI does not use the file scheme, so IsFile is false and the embedded
                // default.nspc is read through Application.GetResourceStream.
                if (!resource.IsFile)
                {
                    System.Windows.Resources.StreamResourceInfo info = Application.GetResourceStream(resource);
                    if (info != null)
                    {
                        using (StreamReader reader = new StreamReader(info.Stream))
                        {
                            XElement data = XElement.Parse(reader.ReadToEnd());
                            // The root name is compared case-insensitively. Each profile child
                            // that TryLoad accepts is added as a stock profile, with IsCustom set
                            // to false.
                            if (string.Compare(data.Name.LocalName, "streamingprofiles", true) == 0)
                            {
                                IEnumerable<XElement> elements = data.Elements("profile");
                                if (elements != null)
                                {
                                    foreach (XElement element in elements)
                                    {
                                        ViewModels.StreamingProfile profile = new ViewModels.StreamingProfile();
                                        if (profile.TryLoad(element))
                                        {
                                            profile.IsCustom = false;
                                            StreamingProfileCollection.Add(profile);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }



                // -------------------------------
                // --
                // --	Step 2: if possible load custom streaming profiles stored within a format string
                // --
                // -------------------------------

                // save it to the same local path as the main settings file
                if (!Directory.Exists(Path.GetDirectoryName(profileLocation)))
                {
                    try
                    {
                        // A failed folder creation is ignored, and reading below still proceeds.
                        Directory.CreateDirectory(Path.GetDirectoryName(profileLocation));
                    }
                    catch
                    {
                        // ignored
                    }
                }


                // Custom profiles are read from the plain XML file that Save writes; only version
                // "1.0" documents are used.
                if (File.Exists(profileLocation))
                {
                    XElement data = XElement.Load(profileLocation);
                    if (String.Compare(data.Name.LocalName, "StreamingProfiles", true) == 0 && data.Attribute("ver") != null)
                    {
                        // The separator entry is added once, just before the first profile that
                        // loads, so a file whose profiles all fail to load adds nothing.
                        bool added_default = false;

                        // solve the other versions as we go along using this logic
                        if (String.CompareOrdinal(data.Attribute("ver")?.Value ?? "", "1.0") == 0)
                        {
                            IEnumerable<XElement> elements = data.Elements("profile");
                            if (elements != null && elements.Count() > 0)
                            {
                                foreach (XElement element in elements)
                                {
                                    ViewModels.StreamingProfile profile = new ViewModels.StreamingProfile();
                                    if (profile.TryLoad(element))
                                    {
                                        if (!added_default)
                                        {
                                            StreamingProfileCollection.Add(new ViewModels.StreamingProfile
                                            {
                                                DisplayName = String.Empty,
                                                IsCustom = false,
                                                Identifier = new Guid("00000000-0000-0000-0000-000000000001")
                                            });
                                        }

                                        // add it to the collection
                                        StreamingProfileCollection.Add(profile);
                                        added_default = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // intentionally ignored
            }
        }


        /// <summary>
        /// load the persisted streaming configuration and the session selections
        /// </summary>
        static bool LoadConfiguration()
        {
            // our flag to know if we want to keep the config or not
            bool result = false;
            // IsLoading stays set until the finally block, which stops
            // ApplyStreamConnectionChanges from saving during the load.
            IsLoading = true;


            Utilities.FrameworkDebugOutput("loading steaming condig.", "STREAMING");

            // -------------------------------
            // --
            // --    as we are doing wrapping around streaming technology we need to expect failures
            // -
            // -------------------------------
            try
            {
                // -------------------------------
                // --
                // --    load our persistent streaming config
                // --
                // -------------------------------
                XElement element = null;
                XElement session_element = null;

                // A missing settings file leaves element null, so the method returns false and
                // Initialize builds defaults; the session selections are still read below.
                if (File.Exists(storageLocation))
                {
                    using (FileStream stream = new FileStream(storageLocation, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                    {
                        // we need to read our contents in reverse order
                        byte[] data = new byte[stream.Length];

                        // now load the serialized data
                        stream.Read(data, 0, data.Length);

                        // reverse the array
                        Array.Reverse(data);

                        // holds the decompressed payload
                        byte[] data_size;

                        // we have to decompress the stream
                        using (MemoryStream mem = new MemoryStream(data))
                        {
                            // The bytes were reversed just above, which restores the gzip stream
                            // that Save wrote. The decompressed bytes are the BinaryFormatter
                            // payload.
                            using (GZipStream z = new GZipStream(mem, CompressionMode.Decompress, true))
                            using (MemoryStream decompressed = new MemoryStream())
                            {
                                // fetch the datastream, decompress it and load it
                                z.CopyTo(decompressed);
                                data_size = decompressed.ToArray();
                            }

                            // reset the offset of the data stream
                            mem.Seek(0, SeekOrigin.Begin);

                            // copy it into memory
                            using (MemoryStream serialized_data = new MemoryStream(data_size))
                            {
                                // load the binary formatter and decompress the file format
                                BinaryFormatter bf = new BinaryFormatter();
                                // The binder throws for any type the formatter asks it to resolve.
                                // Reading succeeds for the plain string payload that Save writes
                                // and throws for payloads that need a type lookup, which the outer
                                // catch turns into a false result.
                                bf.Binder = new StringOnlyBinder();

                                int offset = (int)serialized_data.Length;
                                using (MemoryStream serialized_data_stream = new MemoryStream(serialized_data.ToArray(), 0, offset, false, true))
                                {
                                    // decompress it to create the stream
                                    element = XElement.Parse(bf.Deserialize(serialized_data) as string);
                                }
                            }
                        }
                    }
                }



                // -------------------------------
                // --
                // --    load our temporary session configuration
                // --
                // -------------------------------
                IEnumerable<XElement> items = null;
                // A broken or unreadable selection file is ignored. items stays null, so the
                // selection flags stored in the configuration stay as they are.
                if (File.Exists(sessionLocation))
                {
                    try
                    {
                        session_element = XElement.Load(sessionLocation);
                        if (session_element != null && String.Compare(session_element.Name.LocalName, "StreamSelections", true) == 0 && session_element.Attribute("ver") != null)
                        {
                            // Only a "1.0" StreamSelections root with an accounts child supplies
                            // items; otherwise items stays null.
                            if (String.CompareOrdinal(session_element.Attribute("ver")?.Value ?? "", "1.0") == 0)
                            {
                                XElement preset = session_element.Element("accounts");
                                if (preset != null)
                                {
                                    items = preset.Elements("connection");
                                }
                            }
                        }
                    }
                    catch
                    {
                        // ignored - use the defaults
                        items = null;
                    }
                }


                // Only a "1.0" StreamConfiguration root is used; other versions or roots leave
                // result false.
                if (element != null && String.Compare(element.Name.LocalName, "StreamConfiguration", true) == 0 && element.Attribute("ver") != null)
                {
                    if (String.CompareOrdinal(element.Attribute("ver")?.Value ?? "", "1.0") == 0)
                    {
                        XElement connections = element.Element("accounts");
                        // Channel elements sit directly under the root, while the accounts child
                        // holds the connection elements.
                        IEnumerable<XElement> input_nodes = element.Elements("channel");


                        // ---------------------------
                        // --
                        // --   load the temporaries
                        // --
                        // ---------------------------
                        List<ViewModels.StreamConnectionPreset> special_presets = new List<ViewModels.StreamConnectionPreset>();
                        List<ViewModels.StreamConnectionPreset> other_presets = new List<ViewModels.StreamConnectionPreset>();


                        // ---------------------------
                        // --
                        // --   load our stream connections
                        // ---------------------------
                        if (connections != null)
                        {
                            IEnumerable<XElement> nodes = connections.Elements("connection");
                            if (nodes != null && nodes.Count() > 0)
                            {
                                foreach (XElement connection in nodes)
                                {
                                    // Connections with a missing or non-GUID plugin attribute are
                                    // skipped.
                                    Guid pluginID = new Guid();
                                    if (connection?.Attribute("plugin") != null)
                                    {
                                        // call this repeatedly due to platform inconsistency
                                        if (Guid.TryParse(connection.Attribute("plugin")?.Value, out pluginID))
                                        {
                                            // -------------------------------
                                            // --
                                            // --  Locate the enboxed selection information and pour it into the config for
                                            // --  this operation - it really does seem like there should be a better way to do it
                                            // --  this is pretty gross but it's whatever
                                            // --
                                            // -------------------------------
                                            if (items != null)
                                            {
                                                // Example: a saved connection with
                                                // is_selected_for_main="true", whose session entry
                                                // with the same id says "false", loads unselected
                                                // for main. A connection with no session entry gets
                                                // both flags reset to "false". With no usable
                                                // session file at all, the saved flags are kept. A
                                                // flag is copied only when both sides carry that
                                                // attribute.
                                                IEnumerable<XElement> enumerator =
                                                    items.Where(item =>
                                                                (item.Attribute("id") != null) &&
                                                                (item.Attribute("id")?.Value == connection.Attribute("id")?.Value))
                                                         .Select(item => item.Element("configuration"));
                                                if (enumerator.Any())
                                                {
                                                    XElement selected_item = enumerator.First();
                                                    XElement new_item = connection.Element("configuration");

                                                    if (new_item != null)
                                                    {
                                                        if (new_item.Attribute("is_selected_for_main") != null &&
                                                            selected_item.Attribute("is_selected_for_main") != null)
                                                        {
                                                            new_item.Attribute("is_selected_for_main")
                                                                    ?.SetValue(selected_item.Attribute("is_selected_for_main")?.Value ??
                                                                               "false");
                                                        }

                                                        if (new_item.Attribute("is_selected_for_aux") != null &&
                                                            selected_item.Attribute("is_selected_for_aux") != null)
                                                        {
                                                            new_item.Attribute("is_selected_for_aux")
                                                                    ?.SetValue(selected_item.Attribute("is_selected_for_aux")?.Value ??
                                                                               "false");
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    XElement new_item = connection.Element("configuration");

                                                    if (new_item != null)
                                                    {
                                                        new_item.Attribute("is_selected_for_main")?.SetValue("false");
                                                        new_item.Attribute("is_selected_for_aux")?.SetValue("false");
                                                    }
                                                }
                                            }



                                            // -------------------------------
                                            // --
                                            // --  Create this element
                                            // --
                                            // -------------------------------
                                            ViewModels.Plugin plugin = PluginCollection.FirstOrDefault(item =>
                                                                                                              item.Identifier ==
                                                                                                              pluginID);
                                            // A connection whose plugin identifier matches no
                                            // loaded plugin, such as one from an SDK plugin that
                                            // is no longer present, is dropped.
                                            if (plugin != null)
                                            {
                                                ViewModels.StreamConnectionPreset preset = ViewModels.StreamConnectionPreset.CreatePreset(plugin, connection);

                                                // Same split as in the default path: plugins that
                                                // are both multi-channel and MDS-only go to the
                                                // special group.
                                                if (plugin.AllowMultiChannelSelections && plugin.MDSOnly)
                                                {
                                                    special_presets.Add(preset);
                                                }
                                                else
                                                {
                                                    other_presets.Add(preset);
                                                }
                                            }
                                        }
                                    }
                                }
                            }


                            // if we have multi monitor selections we need to set these one first (at the top)
                            if (special_presets.Count > 0)
                            {
                                // add this to our plugin setup
                                List<ViewModels.Plugin> plugins = PluginCollection.Where(item =>
                                                                          item.AllowMultiChannelSelections && item.MDSOnly).ToList();

                                // iterate and update
                                foreach (ViewModels.Plugin plugin in plugins)
                                {
                                    // As in the default path, the MDS-only multi-channel plugins
                                    // leave PluginCollection once their presets are restored.
                                    PluginCollection.Remove(plugin);
                                }



                                // add the remaining presets
                                foreach (ViewModels.StreamConnectionPreset preset in special_presets)
                                {
                                    // The special presets go in first, so they head the master
                                    // list.
                                    ConnectionPresetCollection.Add(preset);
                                }


                                // add a divider (if necessary)
                                if (other_presets.Count > 0)
                                {
                                    // create and add it as the separator if possible
                                    ViewModels.StreamConnectionPreset preset
                                        = ViewModels.StreamConnectionPreset.CreatePreset(plugins.ElementAt(0),
                                                                                         new Guid("00000000-0000-0000-0000-000000000001"), false, false);
                                    // The separator goes between the two groups only when both are
                                    // non-empty.
                                    ConnectionPresetCollection.Add(preset);
                                }
                            }


                            // add the other elements to the listing
                            foreach (ViewModels.StreamConnectionPreset preset in other_presets)
                            {
                                // The remaining presets follow in file order.
                                ConnectionPresetCollection.Add(preset);
                            }
                        }


                        // ---------------------------
                        // --
                        // --    load our channel items
                        // ---------------------------
                        if (input_nodes != null && input_nodes.Count() > 0)
                        {
                            int total = input_nodes.Count();
                            // Channel elements are applied by position up to the smaller count.
                            // For example, six saved channels with four controllers load the first
                            // four, and extra controllers are not touched.
                            for (int i = 0; i < total && i < StreamControllerCollection.Count; i++)
                            {
                                StreamControllerCollection[i].TryLoad(input_nodes.ElementAt(i));
                            }
                        }

                        // save out a backup copy of this working connection
                        if ( ConnectionPresetCollection.Count > 0 )
                        {
                            // The settings files just read are copied to the backup names only
                            // after a load that produced presets; a copy failure is ignored.
                            try
                            {
                                // save it as is for backup recall
                                File.Copy(storageLocation, storageBackup, true);
                                File.Copy(storagexmlLocation, storagexmlBackup, true);
                            }
                            catch
                            {
                                // ignored
                            }
                        }

                        // set the flag to indicate we were successful
                        result = true;
                    }
                }
            }
            catch
            {
                // Any exception, including one from a corrupt settings file, ends up here, and the
                // method returns false. Presets already added before the exception stay in the
                // collection.
                Utilities.FrameworkDebugOutput("Eror loading streaming condig, creating defaults", "STREAMING");
            }
            finally
            {
                // Cleared in finally, so a failed load does not leave saving suppressed.
                IsLoading = false;
            }

            return result;
        }


        /// <summary>
        /// recieve any notifications from the presetList update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static private void OnConnectionPresetCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // -------------------------------
            // --
            // --     If it's an addition make sure the separator item exists after the multi channel items
            // --
            // -------------------------------
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Runs on each add. When no separator exists yet, one is created and inserted
                // after the multi-channel presets.
                Guid separator = new Guid("00000000-0000-0000-0000-000000000001");
                IEnumerable<ViewModels.StreamConnectionPreset> items = ConnectionPresetCollection.Where(item => item.Identifier == separator);

                // the item exists so just ignore it
                ViewModels.StreamConnectionPreset seperator = items.FirstOrDefault();


                // we need to create a new instance of this for the user
                if (seperator == null)
                {
                    // The insertion index equals the number of presets flagged
                    // MultiChannelEnabled; for example, two such presets put the separator at
                    // index 2. The index is computed now, when the insertion is queued.
                    int index = ConnectionPresetCollection.Where(item => item.MultiChannelEnabled).Count();
                    // The separator borrows the first plugin in PluginCollection.
                    seperator = ViewModels.StreamConnectionPreset.CreatePreset(PluginCollection.ElementAt(0), separator, true, false );

                    // insert it on the dispatcher
                    Dispatcher.BeginInvoke( new Action<int>(( i ) =>
                    {
                        // The insert is queued on the dispatcher, so it happens after the current
                        // CollectionChanged notification has finished.
                        ConnectionPresetCollection.Insert(i, seperator);
                    } ) , DispatcherPriority.ContextIdle , index );
                }
            }
        }


        /// <summary>
        /// Get notifications from the streaming class
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static private void OnStreamingCommunicationsReceived(object sender, CommunicationsMessageEventArgs e)
        {
            // parse the xml content
            try
            {
                // Parsing happens on the listener's thread, and malformed XML is dropped by the
                // empty catch. Handling of valid messages moves to a task-pool thread.
                XElement content = XElement.Parse(e.Message);
                

                Task.Factory.StartNew( ( message ) =>
                {
                    if ( message is XElement )
                    {
                        ProcessCommunications((XElement)message);
                    }
                } , content , CancellationToken.None ).ConfigureAwait(false);
            }
            catch { }
        }


        /// <summary>
        /// Process the incoming message type
        /// </summary>
        static void ProcessCommunications(XElement element)
        {
            // Messages are dispatched by root name: "stream" messages update channels,
            // "browser_event" messages drive the autoconfigure browser flow, and other names are
            // ignored. An exception is logged and ends handling of that message.
            if (element == null)
            {
                return;
            }
            try
            {
                // 'stream'
                switch (element.Name.ToString())
                {
                    case "stream":

                        // -------------------------------
                        // --
                        // --     if we have a notification instead we will issue it straight to the notification system
                        // --
                        // -------------------------------
                        if (element.Attribute("notification") != null)
                        {
                            // A notification attribute bypasses all channel handling: the text is
                            // shown at normal priority on the dispatcher, and nothing else in the
                            // message is read.
                            string message = element.Attribute("notification") != null ? element.Attribute("notification")?.Value : null;
                            if (!String.IsNullOrEmpty(message))
                            {
                                // let the streaming listener handle this message 
                                Action<string> callback =
                                    (message_content) =>
                                    {
                                        // Notifications coming from the encoder use normal
                                        // priority.
                                        TriggerNotificationSystem(message_content, PriorityLevel.Normal, 5.0f);
                                    };

                                // cross thread
                                Dispatcher.BeginInvoke(callback, DispatcherPriority.ContextIdle, element.Attribute("notification")?.Value);
                            }

                            break;
                        }
                       
                        
                        // -------------------------------
                        // --
                        // --     we should recieve an id parameter on every submission
                        // --
                        // -------------------------------
                        if (element.Attribute("id") != null)
                        {
                            // A non-integer id makes the explicit conversion throw, and an id
                            // outside the collection makes ElementAt throw; both end in the catch
                            // at the end of the method.
                            int id = (int)element.Attribute("id");
                            StreamController stream_controller = StreamControllerCollection.ElementAt(id);





                            // -------------------------------
                            // --
                            // --     handle console request to refresh the setup
                            // --
                            // -------------------------------
                            if (string.Compare(element.Name.LocalName, "refresh") == 0)
                            {
                                string message_close = string.Format("streaming|{0}:command", id);

                                // resend the reload data
                                using (CommunicationXmlOutput output = new CommunicationXmlOutput(GenerateStreamXML(stream_controller)))
                                {
                                    output.Send(message_close);
                                }

                                break;
                            }




                            // streaming item
                            if (string.Compare(element.Name.LocalName, "stream") == 0)
                            {
                                // -------------------------------
                                // --
                                // --     frames available - confirmation that the streaming connection has taken effect
                                // --
                                // -------------------------------
                                if (element.Attribute("no_frames") != null
                                    || element.Attribute("frame_rate_n") != null || element.Attribute("frame_rate_d") != null)
                                {
                                    // -------------------------------
                                    // --
                                    // --     parse the data and trigger the framerate code on the Stream controller
                                    // --
                                    // -------------------------------
                                    long frames;
                                    // Missing or unparsable values become 0, and a zero numerator
                                    // or denominator makes the update below do nothing.
                                    long.TryParse(element.Attribute("no_frames")?.Value, out frames);

                                    int framerate_N;
                                    int.TryParse(element.Attribute("frame_rate_n")?.Value, out framerate_N);

                                    int framerate_D;
                                    int.TryParse(element.Attribute("frame_rate_d")?.Value, out framerate_D);



                                    if (StreamControllerCollection.Count <= id)
                                    {
                                        return;
                                    }

                                    // Dispatcher.Invoke below is synchronous, so this task-pool
                                    // thread waits until the dispatcher has applied the timecode.
                                    // Only the first matching attribute group in a message is
                                    // handled, in this order: frames, then start, stopped and
                                    // error.
                                    StreamController controller = StreamControllerCollection.ElementAt(id);

                                    // update the user interface item
                                    Action<StreamController> update_action = new Action<StreamController>((item) =>
                                    {
                                        // only do this if the streamer is actually streaming 
                                        if (framerate_D > 0 && framerate_N > 0)
                                        {
                                            // A channel not marked as streaming is switched on
                                            // when the reported frame count differs from the
                                            // stored one, so frame reports alone can mark a stream
                                            // as live.
                                            if (!controller.IsStreaming && item.Timecode.FrameCount != frames)
                                            {
                                                controller.IsStreaming = true;
                                            }

                                            // Rates and count are stored as reported; for example,
                                            // 30000/1001 with 900 frames. The event receives the
                                            // updated Timecode object.
                                            item.Timecode.FramerateN = framerate_N;
                                            item.Timecode.FramerateD = framerate_D;
                                            item.Timecode.FrameCount = frames;

                                            if (TimecodeChanged != null)
                                            {
                                                TimecodeChanged(item.Timecode);
                                            }
                                        }
                                    });

                                    // cross thread
                                    Dispatcher.Invoke(update_action, DispatcherPriority.Normal, controller);
                                    break;
                                }



                                // -------------------------------
                                // --
                                // --     if starting
                                // --
                                // -------------------------------
                                if (element.Attribute("start") != null)
                                {
                                    if (StreamControllerCollection.Count <= id)
                                    {
                                        return;
                                    }
                                    else
                                    {
                                        StreamController controller = StreamControllerCollection.ElementAt(id);
                                        if (!controller.IsStreaming)
                                        {
                                            // cross thread invokation
                                            Dispatcher.Invoke(new Action<StreamController>((item) =>
                                            {
                                                // A start confirmation marks the channel as
                                                // streaming; a channel that is already streaming is
                                                // left alone.
                                                item.IsStreaming = true;
                                            }), DispatcherPriority.ContextIdle, controller);
                                        }
                                    }
                                    break;
                                }


                                // -------------------------------
                                // --
                                // --     error or stopped - same thing for our purpoese
                                // --
                                // -------------------------------
                                if (element.Attribute("stopped") != null)
                                {
                                    if (StreamControllerCollection.Count <= id)
                                    {
                                        return;
                                    }
                                    else
                                    {
                                        // A stopped reply clears IsStreaming, but only when it is
                                        // set.
                                        StreamController controller = StreamControllerCollection.ElementAt(id);
                                        if (controller.IsStreaming)
                                        {
                                            // cross thread invokation
                                            Dispatcher.Invoke(new Action<StreamController>((item) =>
                                            {
                                                item.IsStreaming = false;
                                            }), DispatcherPriority.ContextIdle, controller);
                                        }
                                    }
                                    break;
                                }


                                // -------------------------------
                                // --
                                // --     if error
                                // --
                                // -------------------------------
                                if (element?.Attribute("error") != null)
                                {
                                    // let the user know that they screwed up
                                    string error_message = element.Attribute("error")?.Value;
                                    // Level mapping: "high" gives High, "low" gives Low, and
                                    // anything else, including the default "medium" used when no
                                    // level is given, gives Normal.
                                    string error_priority = element.Attribute("level") != null
                                                                ? element.Attribute("level")?.Value
                                                                : "medium";

                                    // ignore the null cases
                                    if (!String.IsNullOrEmpty(error_message))
                                    {
                                        // configure the error to include the event
                                        string channel = LocalizedString.GetStringResource("StreamingChannel");
                                        error_message = string.Format("{0} {1}: {2}", channel, (id + 1), error_message);

                                        // The error is shown as "Channel N: text", where N = id +
                                        // 1; for example, id 0 appears as channel 1.
                                        TriggerNotificationSystem(error_message,
                                                                  error_priority == "high" ? PriorityLevel.High :
                                                                  error_priority == "low" ? PriorityLevel.Low :
                                                                                            PriorityLevel.Normal,
                                                                  5.0);




                                        // turn off the streaming state (if any )
                                        if (StreamControllerCollection.Count > id)
                                        {
                                            // After an error, the channel's streaming flag is
                                            // cleared synchronously on the dispatcher.
                                            StreamController controller = StreamControllerCollection.ElementAt(id);

                                            // only call this if we are actually streaming
                                            if (controller.IsStreaming)
                                            {
                                                // call this on the calling thread
                                                Dispatcher.Invoke(new Action<StreamController>((item) =>
                                                {
                                                    item.IsStreaming = false;
                                                }), DispatcherPriority.ContextIdle, controller);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Only browser_event messages carrying a command_id are handled; that id is
                    // kept as the reply address for navigate commands.
                    case "browser_event":
                        if (element.Attribute("command_id") != null)
                        {
                            // if this is directed at us, handle it, otherwise filter it out.
                            m_BrowserEventData.IE_CommandID = element.Attribute("command_id") != null? element.Attribute("command_id")?.Value: null;

                            // -----------------------------
                            // ---
                            // ---    handle page load event, parse event args and inspect to see if we should redirect, and setup javascript
                            // ---
                            // -----------------------------

                            XElement docComplete = element?.Element("document_complete");

                            // document_complete takes priority; before_navigate is checked only
                            // when there is no document_complete child.
                            if (docComplete != null)
                            {
                                // get the current url of whatever was loaded into the browser
                                string url = (docComplete.Attribute("url") != null) ? docComplete.Attribute("url")?.Value : "";
                                // the page we expect to be sent to after password is successful
                                m_BrowserEventData.Page_Redirect = (docComplete.Attribute("page_redirect") != null) ? docComplete.Attribute("page_redirect")?.Value : "";
                                // a page we can send user to if they press cancel
                                m_BrowserEventData.Cancel_Redirect = (docComplete.Attribute("cancel_redirect") != null) ? docComplete.Attribute("cancel_redirect")?.Value : "";
                                // Both flags are true only for the exact value "1".
                                m_BrowserEventData.bIsAPIPage = (docComplete.Attribute("api_enabled") != null) && (docComplete.Attribute("api_enabled")?.Value == "1");
                                m_BrowserEventData.bRequireAuth = (docComplete.Attribute("require_auth") != null) && (docComplete.Attribute("require_auth")?.Value == "1");

                                
                                // if this page supports API calls (this is a setting in the xml of the plugin installed)
                                // figure out the root URI that we will want to send our commands to
                                Uri uri = new Uri(url);
                                // new Uri throws for an empty or relative url, which ends handling
                                // through the outer catch. Otherwise only the scheme and host are
                                // kept, without port or path.
                                m_BrowserEventData.WebAPIHost = uri.Scheme + "://" + uri.Host;


                                Utilities.FrameworkDebugOutput("document_complete event. IsApiPage=" + m_BrowserEventData.bIsAPIPage.ToString(), "AUTODL");

                                // On an API page with both a command id and a redirect target, a
                                // navigate command carrying the redirect url is sent back to the
                                // command id address.
                                if (m_BrowserEventData.bIsAPIPage && !string.IsNullOrEmpty(m_BrowserEventData.IE_CommandID) && !string.IsNullOrEmpty(m_BrowserEventData.Page_Redirect))
                                {
                                    // send navigate command back to IE plugin to redirect to the path specified by the XML that plugin provided
                                    using (CommunicationXmlOutput output = new CommunicationXmlOutput(new XElement("navigate", new XAttribute("url", m_BrowserEventData.Page_Redirect)).ToString(SaveOptions.None)))
                                    {
                                        output.Send(m_BrowserEventData.IE_CommandID);
                                    }
                                }

                            }


                            // -----------------------------
                            // ---
                            // ---    handle page about to navigate event, parse event args and inspect to see if we should capture a download
                            // ---
                            // -----------------------------
                            else if (element?.Element("before_navigate") != null)
                            {
                                XElement beforeNavigate = element.Element("before_navigate");
                                if (beforeNavigate != null)
                                {
                                    // Absent attributes become empty strings before being passed
                                    // on.
                                    string url = (beforeNavigate.Attribute("url") != null) ? beforeNavigate.Attribute("url")?.Value : "";
                                    string userAgent = (beforeNavigate.Attribute("user_agent") != null) ? beforeNavigate.Attribute("user_agent")?.Value : "";
                                    string httpheaders = (beforeNavigate.Attribute("headers") != null) ? beforeNavigate.Attribute("headers")?.Value : "";
                                    string cookies = (beforeNavigate.Attribute("cookies") != null) ? beforeNavigate.Attribute("cookies")?.Value : "";


                                    Utilities.FrameworkDebugOutput("Got before_navigate event.", "AUTODL");

                                    // invalid ID so we do nothing
                                    if (EditedPresetIdentifier == Guid.Empty)
                                    {
                                        // With no preset under autoconfiguration, the event is
                                        // ignored.
                                        break;
                                    }


                                    // locate the connection preset item for this activation and send the required information to it to process
                                    ViewModels.StreamConnectionPreset connectionItem = ConnectionPresetCollection.FirstOrDefault( item => item.Identifier == EditedPresetIdentifier );
                                    // The captured url, user agent, headers and cookies go to the
                                    // plugin's AutoDownload on the dispatcher. This happens only
                                    // when the remembered preset still exists and its plugin is an
                                    // AutoconfigurePlugin.
                                    if ( connectionItem?.Plugin is Plugins.AutoconfigurePlugin )
                                    {
                                        Dispatcher.BeginInvoke(new Action<string, string, string, string>((url_captured, ua_captured, headers_captured, cookies_captured) =>
                                        {
                                            connectionItem.Plugin.AutoDownload( url_captured , ua_captured , headers_captured , cookies_captured );
                                            
                                        }) , url , userAgent , httpheaders , cookies );
                                    }

                                }
                            }
                        }
                        else
                        {
                            Utilities.FrameworkDebugOutput("Got brower event with no command ID.", "AUTODL");
                        }
                        break;
                }
            }
            catch
            {
                Utilities.FrameworkDebugOutput("Error processing streaming message.", "STREAMING");
            }
        }



        /// <summary>
        /// build the start message for the pipe encoder of a channel
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        static string GenerateStreamXML(StreamController channel)
        {
            // -------------------------------
            // --
            // --   Step 1: contruct the required headerblock
            // --
            // -------------------------------
            XElement data_node = new XElement("stream", new XAttribute("start", "true"));
            // The result is a stream element with start="true" wrapping a format element of type
            // pipe with an empty profilepath, an optional db_offset="agc", and the channel's own
            // XML inside.
            XElement format_node = new XElement("format", new XAttribute("type", "pipe"), new XAttribute("profilepath", ""));
            
            // -------------------------------
            // --
            // --     determine whether we use the AGC or not
            // --
            // -------------------------------
            if ( channel.IsAGCEnabled )
            {
                format_node.Add( new XAttribute( "db_offset" , "agc" ) );
            }


            // -------------------------------
            // --
            // --     use the xmlData implementation provided so implementation inconsistencies are limited
            // --
            // -------------------------------
            XElement channels = channel.GenerateStreamXML();
            // The channel-specific content comes entirely from the controller's own
            // GenerateStreamXML.
            format_node.Add( channels );

            
            // -------------------------------
            // --
            // --    Step 2: setup the final data object format for this particular operation
            // --
            // -------------------------------
            data_node.Add( format_node );

            
            // return the formatted string
            return data_node.ToString(SaveOptions.None);
        }


        /// <summary>
        /// Send a message to the notification system
        /// </summary>
        /// <param name="message"></param>
        /// <param name="level"></param>
        static private void TriggerNotificationSystem( string message , PriorityLevel level , double duration )
        {
            // we have a message for the notification system so craft a new instance of the item and send it in
            NotificationSystem.Instance.AddMessage( message , level );
        }


        #endregion


        /// <summary>
        /// change in input source on the switcher, examine the list of streams selected to see if
        /// any of them are now related, setup their linkid so we can do broadcast all only to
        /// linked destinations.
        /// </summary>
        static void OnStreamingControllerVideoInputChanged( object sender , EventArgs args )
        {
            // Only MDS mode links channels; in other modes, input changes are ignored here.
            if ( IsMDS )
            {
                UpdateChannelLinks();
            }
        }


        /// <summary>
        /// call on initialize or change streaming input selection on the switcher
        /// </summary>
        static private void UpdateChannelLinks()
        {
            // -------------------------------
            // --
            // --     Don't update link selections unless this is a non-default streaming application
            // --
            // -------------------------------
            int linkID = 1;
            // linkID starts at 1 and rises by one per group found, so groups get consecutive ids
            // in controller order.
            string inputSource = String.Empty;
            string other_inputSource = String.Empty;
            List<StreamController> items = new List<StreamController>();


            // ------------
            // --
            // --   give everyone a default
            // --
            // ------------
            foreach (StreamController stream in StreamControllerCollection)
            {
                // All links are cleared first, so a channel that no longer matches loses its link;
                // LinkID values are left as they were.
                stream.IsLinked = false;
            }


            // ------------
            // --
            // --   iterate through all of the controllers and compare those against each other
            // --   if one has a reference to another create the link connection name and appyl it
            // --
            // ------------
            foreach (StreamController stream in StreamControllerCollection)
            {
                // ignore linked streams
                if ( stream.IsLinked || (stream.InputSourceName == "Black" ) )
                {
                    // Channels already placed in a group, and those on the "Black" input, start no
                    // group.
                    continue;
                }


                // -------------------------------
                // --
                // --     Search through all available streams to find those that match this one
                // --
                // -------------------------------
                items.Clear();
                foreach (StreamController tmp_stream in StreamControllerCollection)
                {
                    if (stream != tmp_stream)
                    {
                        other_inputSource = tmp_stream.InputSourceName;
                        inputSource = stream.InputSourceName;
                        if (string.Compare(other_inputSource, inputSource) == 0)
                        {
                            int count = (tmp_stream.SelectedConnectionPresetCollection.Count);
                            // Two channels match when they share the input name and have the same
                            // non-zero number of selected presets, with equal identifiers in the
                            // same order. So [A,B] and [B,A] do not match.
                            if (count > 0 && (count == stream.SelectedConnectionPresetCollection.Count))
                            {
                                int currentEqualities = 0;
                                for (int j = 0; j < count; j++)
                                {
                                    currentEqualities +=
                                        (tmp_stream.SelectedConnectionPresetCollection[j].Identifier ==
                                         stream.SelectedConnectionPresetCollection[j].Identifier)
                                            ? 1
                                            : 0;
                                    // The comparison stops at the first mismatch, since
                                    // currentEqualities then falls behind j + 1.
                                    if (currentEqualities != (j + 1))
                                    {
                                        break;
                                    }
                                }

                                if (currentEqualities == count)
                                {
                                    // The current channel is added once per group, and each
                                    // matching partner is added once during this pass.
                                    if (!items.Contains(stream))
                                    {
                                        items.Add(stream);
                                    }

                                    // Example: channels 0, 1 and 2 on "Cam1" all select [A,B], and
                                    // channel 3 is on "Cam2". Channel 0's pass collects 0, 1 and 2
                                    // under link 1. Channels 1 and 2 are then skipped as linked,
                                    // and channel 3 finds no match and stays unlinked.
                                    items.Add(tmp_stream);
                                }
                            }
                        }
                    }
                }


                if (items.Count > 0)
                {
                    items.ForEach((item) =>
                    {
                        item.IsLinked = true;
                        // Each member of a group gets the same LinkID; the first group found gets
                        // 1.
                        item.LinkID = linkID;
                    });
                    linkID++;
                }
            }

        }








        /// <summary>
        /// Plain holder for the values of the latest browser event; it is written and read inside
        /// ProcessCommunications.
        /// </summary>
        private class BrowserEventData
        {
            /// <summary>
            /// Address of the browser component's command channel, used as the target of navigate
            /// replies.
            /// </summary>
            public string IE_CommandID;
            public string Page_Redirect;
            public string Cancel_Redirect;
            public string WebAPIHost;
            /// <summary>
            /// True when the loaded page declared api_enabled="1"; only then is a redirect navigate
            /// sent.
            /// </summary>
            public bool bIsAPIPage;
            public bool bRequireAuth;
        }


        /// <summary>
        /// only allows the stored configuration string to be read back, any other type is rejected
        /// </summary>
        private sealed class StringOnlyBinder : SerializationBinder
        {
            /// <summary>
            /// Called for each type reference the formatter must resolve. Throwing here makes
            /// LoadConfiguration fail and Initialize fall back to defaults.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Unexpected type in streaming configuration.");
            }
        }



        /// <summary>
        /// Extension on JObject. It returns false and default(T) for a null object, a missing
        /// property, or a value that ToObject cannot convert; for example, {"a":"x"} read as int
        /// gives false and 0.
        /// </summary>
        public static bool TryGetValue<T>(this JObject sender, string propertyName, out T result)
        {
            result = default(T);

            if (sender == null)
            {
                return false;
            }


            JToken value = null;
            if (sender.TryGetValue(propertyName, out value))
            {
                try
                {
                    // A conversion exception is swallowed, and result still holds default(T).
                    result = value.ToObject<T>();
                    return true;
                }
                catch
                {
                }
            }

            return false;
        }
    }
}
