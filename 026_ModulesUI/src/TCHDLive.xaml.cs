using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media;

using Components.UI.CG;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.FileBrowsers;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Components.UI.Versioning;
using Components.UI.Windows;
using FrameWork.Datum;
using FrameWork.Modules.Communication;
using FrameWork.Win32Utilities;

using Framework.Communication;
using Framework.Communication.FC3Net;
using Framework.Debug;
using Framework.UI;
using Framework.UI.Admin;
using Framework.UI.Admin.Licensing;
using Framework.UI.Animation;
using Framework.UI.Localization;
using Utilities.ProtocolBuffers;

using Modules.Subspace.Switcher;
using Modules.FileReader;
using Modules.UI.ConfiguratorConfiguration;
using Modules.UI.InputAdvancedSetup;
using Modules.UI.IsoMonitors;
using Framework.Publishing;
using Components.UI.Controls.Transcript;
using Components.UI.GPI.Configuration;
using Components.UI.GPI.WebPage;
using Modules.UI.Ext;

using Component.Behavior.KeyCaptureManager;
using Component.Behavior.ShortcutManager;
using Component.Behavior.ShortcutManager.Attributes;
using Component.Behavior.ShortcutManager.Utilities;
using Component.Behavior.ShortcutManager.Shortcuts;
using Component.Connect.Command;
using Framework.Behavior.Logging;
using Framework.Behavior.Logging.Attributes;
using Framework.Behavior.Serialization.Attributes;
using Components.UI.DDR.DDRAudio;
using Framework.UI.Video.DBAccess;
using Framework.UI.Video.LocalPanner;
using Framework.UI.Video.Logging;
using Framework.UI.Video.Network;
using Framework.UI.Video.ShortCuts;
using Framework.UI.Video.Switcher;
using Framework.UI.Video.Switcher.DataAccess;
using Framework.UI.Video.Switcher.DataAccess.Schema;
using Framework.UI.Video.Switcher.InputPriority;
using Framework.UI.Video.UserControl;
using Framework.UI.Video.Network.Output;
using Framework.UI.Video.RecentClips;
using Framework.UI.Video.CombineVideo;
using Framework.UI.Video.Launcher;
using Framework.UI.Video.NDI;
using Framework.UI.Video.WebServer;
using Modules.UI.ConfiguratorConfiguration.ProcessConfiguration;
using Components.UI.LiveSetControls;
using Components.UI.MiniPGM;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Framework.Debug.ConsoleLogging;
using NDI.recv;
using Components.UI.Macros;
using System.Collections.Concurrent;
using Components.UI.Switcher.Policy;
using Modules.UI.ConfiguratorConfiguration.DataTransfer;
using System.Windows.Threading;
using static Components.UI.Controls.ControlsHelper;
using Components.UI.Controls.TrialTimeRemaining;
using Components.UI.DDR;
using Components.UI.DDR.Streaming;
using Components.UI.DDR.Streaming.FileTransfer;
using Components.UI.Ext;
using Components.UI.RemoteStreaming;
using Framework.UI.Localization.Attributes;
using Microsoft.Win32;
using Component.Behavior.ShortcutManager.Actions;
using Components.UI.AudioMixer;
using Components.UI.CG.Modules.Pages;
using Components.UI.InputDevices.Joysticks;
using Components.UI.WindowedControls;
using Framework.UI.Admin.Entities;
using Framework.UI.Admin.WebServer;
using Framework.UI.Video.EditingPlatform;
using Framework.UI.Video.RecentRecordClips;
using Framework.UI.Video.WebServer.Handlers;
using Modules.UI.ConfigHelpers;

namespace Modules.UI
{
    public partial class TCHDLive : Window, I_PreviewHandler
                                            , ITitleEditOwner
                                            , IShortcutProvider
                                            , ITCHDLiveService
                                            , IExtApp
                                            , IHasSwitcherHwnd
                                            , IDisposable
    {
        private XDDelegateManager _delegateManager = null;
        private TopBar _TopBarControl;

        /// <summary>
        /// This is separate from m_Loaded and m_SwitcherLoaded and marks that loading has fully
        /// finished.
        /// </summary>
        private bool m_completelyLoaded = false;
        
        public event System.EventHandler ConfigProcessed;

        #region Private members

        private bool _Disposed = false;

        public const string ANIM_SHARE_NAME = "Animation Stores";
        public const string FBANIM_SHARE_NAME = "Frame Buffer Animations";
        public const string LIVESET_SHARE_NAME = "Livesets";

        private const string SHARE_NOCONFIGURATION_TITLE = "Non-Usable Configuration";
        private const string SHARE_NOCONFIGURATION_MESSAGE = "Error: [Unhandled message Error]";
        public const double FTB_DIP_VALUE = 0.95;
        /// <summary>
        /// Total workspace slots. Workspaces is created with this same capacity, 8.
        /// </summary>
        public const int NUM_TOTAL_WORKSPACE_SLOTS = 8;
        /// <summary>
        /// Slots per workspace range from MIN_SLOTS_PER_WORSPACE (2) to this value (4). With 8
        /// total slots, that allows 2 to 4 workspaces.
        /// </summary>
        public const int MAX_SLOTS_PER_WORKSPACE = 4;
        public const int MIN_SLOTS_PER_WORSPACE = 2;


        #endregion

        #region public interface
        /// <summary>
        /// Readiness gate, part one. OnConfigProcessed fires once both this flag and
        /// IsXamlInitialized are true, whichever of the two is set last. Setting either flag back
        /// to false never raises the event.
        /// </summary>
        public bool HasConfigBeenProcessed
        {
            get
            {
                return _HasConfigBeenProcessed;
            }


            set
            {
                // Double-checked: the unlocked comparison skips the lock when nothing changes, and
                // the second comparison inside the lock stops two threads that both passed the
                // first check from both raising the event.
                if (value != _HasConfigBeenProcessed)
                {
                    // This shares _ProcessConfigLock with IsXamlInitialized so the two flags are
                    // read and written under one lock. Without that, each setter could see the
                    // other flag as false and the event would never fire, or both could see true
                    // and it would fire twice.
                    lock (_ProcessConfigLock)
                    {
                        if (value != _HasConfigBeenProcessed)
                        {
                            _HasConfigBeenProcessed = value;
                            // Clearing the flag only records the new state; it never raises the
                            // event.
                            if (!_HasConfigBeenProcessed) return;

                            // If the XAML is not ready yet, this exits silently. The
                            // IsXamlInitialized setter raises the event later, when it sees this
                            // flag already true.
                            if (!m_XamlInitialized) return;

                            // The setter may run on a worker thread, so OnConfigProcessed is
                            // marshalled to the window's thread before it touches the UI. It is
                            // invoked while the lock is still held.
                            Framework.UI.NetUtilities.InvokeIfNecessary(() => OnConfigProcessed(_StartupTime));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Readiness gate, part two. This mirrors HasConfigBeenProcessed, with the two checks in
        /// the opposite order, so whichever flag becomes true second triggers OnConfigProcessed.
        /// </summary>
        public bool IsXamlInitialized
        {
            get
            {
                return m_XamlInitialized;
            }

            set
            {
                if (value != m_XamlInitialized)
                {
                    lock (_ProcessConfigLock)
                    {
                        if (value != m_XamlInitialized)
                        {
                            m_XamlInitialized = value;

                            // Configuration not processed yet: the HasConfigBeenProcessed setter
                            // raises the event once it arrives.
                            if (!_HasConfigBeenProcessed) return;

                            if (!m_XamlInitialized) return;

                            // Same marshalling as in HasConfigBeenProcessed, under the same lock.
                            Framework.UI.NetUtilities.InvokeIfNecessary(() => OnConfigProcessed(_StartupTime));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assigning a manager also runs SetupDelegateManager every time, including when the same
        /// instance or null is assigned again.
        /// </summary>
        public XDDelegateManager DelegateManager
        {
            get { return _delegateManager; }
            set
            {
                _delegateManager = value;
                this.SetupDelegateManager();
            }
        }

        public TcModel TcModel
        {
            get
            {
                return _TcModel;
            }
        }

        public Framework.UI.Video.Switcher.DisplaySettings.DisplaySettings SwitcherDisplaySettings
        {
            get
            {
                return _TcModel.DisplaySettings;
            }
        }

        public Framework.UI.Video.Network.Output.Configuration NetworkOutputConfiguration
        {
            get
            {
                return _TcModel.NetworkOutputConfiguration;
            }
        }

        public List<Framework.UI.Video.Network.Output.Output> NetoutOutputClones
        {
            get
            {
                return _TcModel.NetOutOutputClones;
            }
        }

        public List<Framework.UI.Video.Network.Output.Output> NetoutHwInputs
        {
            get
            {
                return _TcModel.NetoutHwInputs;
            }
        }

        public List<Framework.UI.Video.Network.Output.Output> NetoutDdrInputs
        {
            get
            {
                return _TcModel.NetoutDdrInputs;
            }
        }

        public List<Framework.UI.Video.Network.Output.Output> NetoutBfrInputs
        {
            get
            {
                return _TcModel.NetoutBfrInputs;
            }
        }

        public Framework.UI.Video.Network.Output.Record RecordConfiguration
        {
            get
            {
                return _TcModel.RecordConfiguration;
            }
        }

        public List<Framework.UI.Video.Network.Output.Recorder> RecorderOutputClones
        {
            get
            {
                return _TcModel.RecorderOutputClones;
            }
        }

        public List<Framework.UI.Video.Network.Output.Recorder> RecorderHwInputs
        {
            get
            {
                return _TcModel.RecorderHwInputs;
            }
        }

        public TimecodeController TimecodeController
        {
            get
            {
                return m_TimecodeController;
            }
        }

        public ExternalInputSourceController ExternalAudioTimeCodeController
        {
            get
            {
                return m_ExternalAudioTimeCodeController;
            }
        }

        public bool HasCleanedUp
        {
            get
            {
                return m_HasCleanedUp;
            }
        }

        public LowerTabPane LowerTabsPane
        {
            get
            {
                return m_LowerTabPane;
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when the lower tab pane or its DDR list does not exist
        /// yet, so callers must check for null. Otherwise the result holds the DDRIndex of every
        /// DDR whose ContentTypes contains "Clips", sorted ascending. For example, DDRs 3, 1 and 2
        /// where only 3 and 1 hold clips give {1, 3}.
        /// </summary>
        int[] ITCHDLiveService.DDRIndeciesForReplay
        {
            get
            {
                if (LowerTabsPane == null || LowerTabsPane.DdrList == null)
                {
                    return null;
                }

                // The sort makes the order independent of the order of the DDR list.
                return LowerTabsPane.DdrList
                    .Where(x => x.Ddr.ContentTypes.Contains("Clips"))
                    .Select(x => x.Ddr.DDRIndex)
                    .OrderBy(x => x)
                    .ToArray();
            }
        }

        #endregion

        #region Private fields and constants

        private TcModel _TcModel;

        private bool m_SwitcherLoaded;
        private bool m_Loaded;
        private bool m_XamlInitialized;

        private bool m_ShuttingDown;
        private bool m_HasCleanedUp;
        private MePreviewManager m_MePreviewManager = null;
        private DwmManager m_DwmManager = null;
        private ErrorServer m_ErrorServer = null;
        private TCHDCommand m_TCHDCommand = null;
        private HardwareOutResponseServer m_HWOutResponseServer = null;
        private AudioEffectsResponseServer m_AudioEffectsResponseServer = null;
        private ProcessAutoPlay processAutoPlay;
        private ProcessSourceChanges process_Incoming_MainANDPreview_Changes;
        private SwitcherEventsServer m_SwitcherEventsServer = null;
        private Fc3ServiceDelegate m_ServiceDelegate = null;
        private TimecodeServer m_TimecodeServer = null;

        public static double MEDIA_PANE_DEFAULT_HEIGHT = 390;
        private LowerTabPane m_LowerTabPane;

        /// <summary>
        /// This count must match the lengths of TAB_NAMES and TAB_INPUT_INDEXES. The three are
        /// parallel, so position 0 pairs "DDR" with 2000 and position 3 pairs "Transcript" with
        /// 9999.
        /// </summary>
        public readonly int NUM_LOWER_TABS = 4;
        public readonly List<string> TAB_NAMES = new List<string>() { "DDR", "Macros", "Livesets", "Transcript" };
        /// <summary>
        /// Changing a tab's position means changing the same position in TAB_NAMES as well.
        /// </summary>
        public readonly List<int> TAB_INPUT_INDEXES = new List<int>() { 2000, 1100, 9998, 9999 };

        private object m_TitleItemToUpdate = null;

        private const int AUDIO_MIXER_PRESET_DOCK_COUNT = 2;

        public static System.Windows.DependencyProperty XDSourceDataProperty = System.Windows.DependencyProperty.Register("XDSourceData", typeof(Components.UI.Switcher.SourceData), typeof(Modules.UI.TCHDLive), new System.Windows.PropertyMetadata(null));

        /// <summary>
        /// AffectsRender makes the window re-render whenever the recording state changes.
        /// </summary>
        public static System.Windows.DependencyProperty RecordingProperty = System.Windows.DependencyProperty.Register("Recording", typeof(bool), typeof(TCHDLive), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly System.Windows.DependencyProperty SwitcherTabColorProperty = System.Windows.DependencyProperty.Register("SwitcherTabColor", typeof(Brush), typeof(TCHDLive), new UIPropertyMetadata());

        private ITitleEditor m_TitleEditor = null;

        private Components.UI.IsoMonitors.IsoContextMenu m_IsoContextMenu = null;

        private Components.UI.AudioMixer.AudioMixer4 m_AudioMixer;


        private List<OpenGLPreview> m_PreviewRECTS;

        /// <summary>
        /// This starts at construction time rather than DateTime.MinValue, so the first time
        /// comparison measures from window creation.
        /// </summary>
        private DateTime m_LastWin32MouseDown = System.DateTime.Now;

        private bool m_WindowedMode;


        private Components.UI.Switcher.ColumnList m_Columns = new Components.UI.Switcher.ColumnList();

        private WorkspaceManager interfaceWorkspace;

        /// <summary>
        /// A capacity of 3 only presizes the list; it does not cap how many workspaces it holds.
        /// </summary>
        private List<WorkspaceManager> multiviewWorkspaces = new List<WorkspaceManager>(3);

        private WorkspaceManager caseDisplayWorkspace;

        /// <summary>
        /// The capacity of 8 matches NUM_TOTAL_WORKSPACE_SLOTS.
        /// </summary>
        private List<WorkspaceManager> Workspaces = new List<WorkspaceManager>(8);

        /// <summary>
        /// Four slots, each starting at 0; this has the same shape as m_inputsOnPreview.
        /// List&lt;int&gt;(4) only sets the capacity, while the initializer supplies the four
        /// entries.
        /// </summary>
        private List<int> m_inputsOnOutput = new List<int>(4) { 0, 0, 0, 0};
        private List<int> m_inputsOnPreview = new List<int>(4) { 0, 0, 0, 0 };

        private string m_ProcessToLaunchOnExit = null;
        private string m_ExitProcessArgs = null;

        /// <summary>
        /// Zero means no handle has been obtained.
        /// </summary>
        private IntPtr m_HideEvent = IntPtr.Zero;
        private IntPtr m_ConfiguredEvent = IntPtr.Zero;

        #region NT WINDOW MESSAGE SUPPORT

#if TCWNDPROC_ADAPTER
        // Left out of the build: TcWndproc stands in full in TCHDLive.WndProc.cs and TCHDLive.InitializeComponent.xaml.cs, with its own hook
        // and WndProc, and a class is built once; this is the other copy, an adapter to a TCHDLive.WndProc that no file holds.
        /// <summary>
        /// This adapter forwards window messages to the parent's WndProc and converts msg from int
        /// to uint. A reference is kept in _TcWndProc so the delegate created from WndProc stays
        /// reachable while it is hooked.
        /// </summary>
        private class TcWndproc
        {
            private TCHDLive ParentWindow = null;

            public TcWndproc(TCHDLive window)
            {
                ParentWindow = window;
            }

            public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
            {
                return ParentWindow.WndProc(hwnd, (uint)msg, (IntPtr)wParam, (IntPtr)lParam, ref handled);
            }

        }
#endif

        private TcWndproc _TcWndProc;

        private Dictionary<int, SourceActive> PreviousActiveColumnSources = new Dictionary<int, SourceActive>();


        private System.Xml.Linq.XElement xeScheduler;
        private LaunchExeAgent launchExeAgent;

        #endregion

        #endregion

        #region WEBSERVER KEYBOARD SUPPORT

        /// <summary>
        /// This object is used only as a lock for shortcut-state work.
        /// </summary>
        private object _ShortcutStatesFc4Lock = new object();
        /// <summary>
        /// BlockingCollection defaults to a ConcurrentQueue, so items come out in the order they
        /// were added, and producers and consumers may run on different threads.
        /// </summary>
        private readonly BlockingCollection<object> _ShortcutStatesFc4Queue = new BlockingCollection<object>();
        private readonly BlockingCollection<object> _TallyPageQueue = new BlockingCollection<object>();
        private BlockingCollection<object>[] _tallyCollections;

        private IxteZoTeeConfiguration m_TeeConfig;

        private Framework.UI.Video.WebServer.PageDictionary _pgDict = null;
        private Framework.UI.Video.Launcher.Configuration _launcherConfiguration;
        private XElement tallyXElement;
        private Components.UI.Switcher.ColumnList m_ColumnList;
        #endregion WEBSERVER KEYBOARD SUPPORT

        #region BACK INTO ONIDEAS VERBAGE, PRETTY MUC

        private DispatcherTimer _UpdateStateTimer;
        private DispatcherTimer _SetForegroundForDisplayChangeTimer;
        private int _SetForegroundForDisplayChangeCount;
        private bool _IsAltDown;

        #endregion

        #region BASIC WPF MANAGEMENT ALL ROUND

        private Object _ProcessConfigLock = new Object();

        private bool _HasConfigBeenProcessed = false;
        private DateTime _StartupTime;

        public TopBar TopBarControl
        {
            get { return _TopBarControl; }
            set { _TopBarControl = value; }
        }

        public TopBar ZennoNiaTopBar
        {
            get { return _TopBarControl; }
        }

        public Brush SwitcherTabColor
        {
            get { return (Brush)GetValue(SwitcherTabColorProperty); }
            set { SetValue(SwitcherTabColorProperty, value); }
        }

        public static bool IsSocialMediaPluginsAuthorized { get; set; }

        #endregion

        #region LEFT OVER STUFF
        private Components.UI.RemoteStreaming.ImageViewer m_Receiver;

        private List<ExternalInputSourceController> m_ExtInputVideoSourceControllerList;
        private List<ExternalInputSourceController> m_ExtInputAudioSourceControllerList;
        private TimecodeController m_TimecodeController;
        private ExternalInputSourceController m_ExternalAudioTimeCodeController;
      
        private Components.UI.Switcher.CrosspointModel _CrosspointModel;
        #endregion

        #region HardwareItems_IO

        protected List<ExternalOutputSourceController> m_ExtOutputAudioSourceControllerList;
        private Dictionary<int, ExternalSourceModel> m_HW_ExternalInputModel;

        private System.Xml.Linq.XElement xeTally;

        protected ExternalOutputPhoneController m_ExternalOutputPhoneController;


        private int m_num_video_inputs;
        private int m_num_audio_inputs;
        /// <summary>
        /// A constant count of audio inputs that do not follow video; it is fixed, unlike the two
        /// counts above.
        /// </summary>
        private const int m_num_no_follow_audio_inputs = 2;
        private int m_timecode_index;
        private bool _isHLC100 = false;
        private bool _isXD410 = false;
        private bool _isXD460 = false;
        private bool _isXD860 = false;
        private bool _isXD8000 = false;
        private bool _isTC1MINI = false;
        private bool _isVMC1 = false;
        private bool _isTC1 = false;
        /// <summary>
        /// -1 means no main or preview index has been set yet.
        /// </summary>
        private int _mainIndex = -1;
        private int _previewIndex = -1;
        
        #endregion HalfHardware

        #region Macros Interface
        /// <summary>
        /// These are static, so macro initialization and the single editor are shared by every
        /// TCHDLive instance in the process.
        /// </summary>
        private static bool m_MacrosInitialized = false;
        private static MacrosExplorer m_Editor = null;

        #endregion Macros Interface

        private bool _process1stTally = false;

        #region Advanced IO Items

        /// <summary>
        /// These are static, so the configuration is shared across instances, and it stays null
        /// until something assigns it.
        /// </summary>
        protected static Framework.UI.Video.CombineVideo.Configuration m_combineVideoConfiguration = null;
        protected static Framework.UI.Video.Switcher.InputPriority.InputPriority m_switcherInputPriority = null;

        #endregion

        private ShowTab _showTab;
        private ShortcutStateConfiguration _shortcutStateConfiguration;
        private DeferredAction _WaitForLoadedDeferredAction;
    }
}
