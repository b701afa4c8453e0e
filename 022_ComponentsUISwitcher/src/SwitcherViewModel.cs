/*
 * Shared and per-instance state, events and one-time static setup for the switcher view model are
 * declared here. The static constructor sets shared flags and creates an action queue, starts one
 * background thread running ProcessSwitcherUndoRedoSaveMessages, and loads embedded XSD schemas
 * into XmlReaderSettings for preset and simulated-input files. It also creates deferred setters
 * for the undo, redo and saving flags and the two undo/redo stacks. Every static member is shared
 * by all instances, so undo/redo state, colour tables and the connection event span every switcher
 * view model in the process. Instance properties expose the composition, the preset dock models
 * and PreViz command names built from the switcher name.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using Framework.Contexts;
using Framework.DataContracts;
using System.Collections.Generic;
using Components.UI.VideoControls;
using Framework.Contexts.Interfaces;
using FrameWork.Win32Utilities;
using System.ComponentModel;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Models.Input;
using Components.UI.VideoControls.Interfaces;
using Components.UI.Switcher.Interfaces.Models;
using Framework.UI;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using Components.UI.FileBrowsers.Interfaces.Models.XmlBrowsers;
using Components.UI.Services.Interfaces.Entities.Context;
using Components.UI.Services.Interfaces.Services;
using Framework.Data;
using Framework.UI.Video;
using Components.UI.Switcher.Properties;
using Components.UI.FileBrowsers.Interfaces.Models.AudioBrowsers;
using Framework.UI.Controls.Views;
using Components.UI.VideoControls.PresetDock;
using System.Collections.Concurrent;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

using Framework.Contexts.Interfaces.Events;
using Components.UI.Services.Interfaces.Models.EventArgs;

namespace Components.UI.Switcher
{
    using Utilities = FrameWork.Win32Utilities.Utilities;
    public sealed partial class
        SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Sixteen composition presets, which equals the 4 columns times 4 rows declared by
        /// iCompBinNumColumns and iCompBinNumRows below.
        /// </summary>
        public const int NUM_COMP_PRESETS = 16;
        private bool _isMain;
        /// <summary>
        /// Being static readonly without an initializer, this can only be set in the static
        /// constructor, which sets it to 75.
        /// </summary>
        internal static readonly double SWITCHER_UI_TBAR_PGRBAR_DEFER;
        /// <summary>
        /// Set to 2 in the static constructor.
        /// </summary>
        internal static readonly int MinLivesetSources;
        public static readonly int iCompBinNumColumns = 4;
        public static readonly int iCompBinNumRows = 4;
        private IShortcutsService m_ShortcutsService;
        internal bool IsSwapping;
        /// <summary>
        /// Static, so one cache keyed by int is shared by all instances.
        /// </summary>
        private static Dictionary<int, string> _cachedAudioEffectLoadCommands = new Dictionary<int, string>();
        private bool _DisableLiveSetAndDskModels;
        private ColumnList _columnList;
        private Components.UI.Shortcuts.Shortcuts shortCuts;
        private SwitcherPaneData _switcherPaneData;
        private int _virtualInputIndex;
        private bool _isLiveSetLegacy;
        private bool _manuallyLoadedNewLiveSet;
        private bool _connectedToSwitcherView;
        private DeferredAction _deferSaveToPresetAction;
        private DeferredAction _deferCheckingDragModeEnabled;
        private DeferredAction _deferSwitcherUndoRedoSave;
        private XElement _previousSavedPreset;
        private XElement _previousSavedSimInp;
        private Action _saveAction;
        private bool _isPresetChanged;
        private bool _isShortCutSaving;
        /// <summary>
        /// Caps both UndoStack and RedoStack, so each holds at most 100 entries.
        /// </summary>
        private const int MAX_UNDO_REDO_STACK_SIZE = 100;
        /// <summary>
        /// There is one deferred action per progress bar, so each bar's pending update is held
        /// separately from the others.
        /// </summary>
        private DeferAction<double> _deferUpdateBKGDPrgBar;
        private DeferAction<double> _deferUpdateDSK1PrgBar;
        private DeferAction<double> _deferUpdateDSK2PrgBar;
        private DeferAction<double> _deferUpdateDSK3PrgBar;
        private DeferAction<double> _deferUpdateDSK4PrgBar;
        private DeferAction<double> _deferUpdateFTBPrgBar;
        private DeferredAction _deferUpdatingFXBingPage;
        private bool _positioningDataChanged;
        private bool _isTrackingLiveSet;
        /// <summary>
        /// Holds the single attribute name "z_order_position" and is shared by all instances.
        /// </summary>
        private static List<string> PresetListIgnoreZOrderPos = new List<string> { "z_order_position" };
        /// <summary>
        /// One lock object for the whole type, so every block that locks on it runs one at a time
        /// across all switcher view models.
        /// </summary>
        private static object m_SerializationObjectLock = new object();
        /// <summary>
        /// The single thread for the process, started once by the static constructor unless it runs
        /// in design mode.
        /// </summary>
        private static Thread SwitcherUndoRedoSaveThread;
        /// <summary>
        /// Deferred setter whose only effect is to assign Ignore1stPresetChanged.
        /// </summary>
        private static DeferAction<bool> KeepBarelyAlive1;
        private static UndoRedoLastAction LastUndoRedoAction;
        private static UndoRedoSaveState urss;
        private static DeferAction<bool> DeferRedoing;
        private static DeferAction<bool> DeferUndoing;
        private static DeferAction<bool> DeferSaving;
        /// <summary>
        /// These seven reader settings are created only in the static constructor after the
        /// design-mode check, so they stay null in the designer.
        /// </summary>
        private static XmlReaderSettings MixModeXRS;
        private static XmlReaderSettings MixModeExcludeXRS;
        private static XmlReaderSettings LiveSetXRS;
        private static XmlReaderSettings LiveSetExcludeXRS;
        private static XmlReaderSettings SimInpXRS;
        private static XmlReaderSettings SimInpExcludeXRS;
        private static XmlReaderSettings SimInpExcludeTBarPosSpdXRS;
        private static bool Ignore1stPresetChanged = false;
        private Compositions _compositions;
        private MemPresetDockModel _MemPresetDockModel;
        private MemPresetDockModel _CompMemPresetModel;
        /// <summary>
        /// Top and bottom colour tables are static and keyed by string, so entries added by one
        /// instance are visible to all.
        /// </summary>
        private static Dictionary<string, Color> TopColors = new Dictionary<string, Color>();
        private static Dictionary<string, Color> BottomColors = new Dictionary<string, Color>();
        /// <summary>
        /// XPath matching any descendant element of the context node that carries a main_source,
        /// preview_source or source attribute; the same three names are listed in ListXPaths.
        /// </summary>
        private const string _main_source_preview_source_source = ".//*[@main_source|@preview_source|@source]";
        private static List<string> ListXPaths;
        private const double DoCutIfLessThanOrEqualToFrames = 2d;

        /// <summary>
        /// Nullable, so it has three states: null, true and false.
        /// </summary>
        public bool? IsAUTOing { get; set; }

        public bool IsMain
        {
            get { return _isMain; }
            set { _isMain = value; }
        }

        public bool SwitcherViewModelFinishedSetup { get; set; }

        public SimulatedInputData FXViewSimInpData { get; set; }

        public string UndoPresetFilePath { get; private set; }

        public XElement xeUndoRedoPreset { get; internal set; }

        public static string SaveUndoIndex { get; set; }

        public static bool AbortUndoRedo { get; set; }

        public static bool IsUndoRedoSavingAll { get; set; }

        public static bool IsPreparing4UndoRedoSave { get; set; }

        public static Action UndoAction { get; set; }

        public static Action RedoAction { get; set; }

        internal static bool Undoing { get; set; }

        internal static bool Redoing { get; set; }

        internal static bool Saving { get; set; }

        internal static Dictionary<string, string> SwitcherBtnShrtCt2SrcNameMapping { get; set; }

        internal static StackSizeLimited<Dictionary<int, XElement>> UndoStack { get; set; }

        internal static StackSizeLimited<Dictionary<int, XElement>> RedoStack { get; set; }

        internal static bool AnyMainMEPresetChanged { get; set; }

        internal static BlockingCollection<Action> SwitcherUndoRedoSaveMessages { get; set; }

        internal static bool UndoRedoAddedToDict { get; set; }

        internal static bool UndoRedoIgnoreIncDefSave { get; set; }

        internal static bool IsMETabIndexChanging { get; set; }

        internal FXViewEventArgs.FXViewAction FxViewAction { get; private set; }

        internal List<string> UndoRedoList { get; set; }

        internal XElement FXStartingSimInp { get; set; }

        public bool IsSendingToPreViz { get; set; }

        public bool IsPreparingToSendPreViz { get; set; }

        public bool IsTakingFromPreViz { get; set; }

        /// <summary>
        /// The setter writes the same value to TheSwitcherPaneData and the backing field, then
        /// raises the static connection event with this instance as sender.
        /// </summary>
        public bool ConnectedToSwitcherView
        {
            get { return _connectedToSwitcherView; }
            set
            {
                TheSwitcherPaneData.ConnectedToSwitcherView = _connectedToSwitcherView = value;
                // The event is raised on every set, including when the value does not change, and
                // only when at least one handler is attached.
                if (SwitcherViewModelConnectedChanged != null)
                {
                    SwitcherViewModelConnectedChanged(this, EventArgs.Empty);
                }
            }
        }

        public Compositions Composition
        {
            get { return _compositions; }
        }

        public MemPresetDockModel MemPresetDockModel
        {
            get { return _MemPresetDockModel; }
        }

        public MemPresetDockModel CompMemPresetModel
        {
            get { return _CompMemPresetModel; }
        }

        /// <summary>
        /// Each read calls GenerateMacroXML, so every access builds the XML again instead of
        /// returning a stored element.
        /// </summary>
        public XElement MacroState
        {
            get { return GenerateMacroXML(); }
        }

        /// <summary>
        /// For a switcher named "ME1" this returns "ME1_copy_to_previz".
        /// </summary>
        public string CopyToPreViz
        {
            get { return TheSwitcherPaneData.SwitcherName + "_copy_to_previz"; }
        }

        /// <summary>
        /// For a switcher named "ME1" this returns "ME1_load_from_previz".
        /// </summary>
        public string LoadFromPreViz
        {
            get { return TheSwitcherPaneData.SwitcherName + "_load_from_previz"; }
        }

        public List<SwitcherRow> ListOfSwitcherRows { get; set; }

        public LoadSwitcherXml LoadSwitcherXmlStatus { get; set; }

        public event EventHandler<TbarGrabbedEventArgs> TbarGrabbed;
        public event EventHandler NotifyViewToSave;
        public event EventHandler ModeChanged;
        public event EventHandler ForcePresetSaveChanged;
        /// <summary>
        /// Private and static, so it can only be raised from inside this type, and handlers hear
        /// changes from every instance.
        /// </summary>
        private static event EventHandler SwitcherViewModelConnectedChanged;
        public static event EventHandler<FrmBfrChangedEventArgs> FrmBfrChanged;
        public event EventHandler UnLoadPreset;
        public event EventHandler<UndoRedoChangedEventArgs> UndoRedoChanged;
        public event EventHandler<SimulatedInputNumChangedEventArgs> SwitcherPaneModeChanged;
        public event EventHandler CompSpeedChanged;
        public event EventHandler BkgdHasTakenChanged;
        
        #region CTOR
        /// <summary>
        /// Runs once before the type is first used; the whole body is inside a try block, so a
        /// failure partway through is only logged and leaves every later field unset.
        /// </summary>
        static SwitcherViewModel()
        {
            try
            {
                SWITCHER_UI_TBAR_PGRBAR_DEFER = 75d;
                MinLivesetSources = 2;

                // Shared undo/redo flags start cleared and the shortcut-to-source mapping starts
                // empty.
                IsUndoRedoSavingAll = false;
                AbortUndoRedo = false;
                IsPreparing4UndoRedoSave = false;
                SwitcherBtnShrtCt2SrcNameMapping = new Dictionary<string, string>();

                AnyMainMEPresetChanged = false;
                UndoRedoAddedToDict = false;
                UndoRedoIgnoreIncDefSave = false;

                // The queue and ListXPaths are created before the design-mode check, so both exist
                // even in the designer.
                SwitcherUndoRedoSaveMessages = new BlockingCollection<Action>();
                ListXPaths = new List<string> { "main_source", "preview_source", "source" };

                // In design mode setup stops here: no thread is started, and the reader settings,
                // deferred actions, urss and both stacks remain null.
                if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    return;
                }

                // IsBackground is true, so this thread does not keep the process alive when the
                // foreground threads end.
                SwitcherUndoRedoSaveThread = new Thread(ProcessSwitcherUndoRedoSaveMessages)
                {
                    Name = "UI.SwitcherUndoRedoSaveMsgs",
                    Priority = ThreadPriority.Normal, IsBackground = true
                };
                SwitcherUndoRedoSaveThread.Start();


                // Deferred assignment of Ignore1stPresetChanged, created once for the whole type.
                KeepBarelyAlive1 =
                    new DeferAction<bool>(x => { Ignore1stPresetChanged = x; });
                //Settings up xml reader settings with schema validation for bin/preset files used
                MixModeXRS = new XmlReaderSettings {ValidationType = ValidationType.Schema};
                // GetManifestResourceStream returns null when the named resource is not embedded;
                // in that case the settings are kept with validation type Schema but no schema
                // added, and each of the seven settings below follows this pattern.
                var xsdMS = Assembly.GetExecutingAssembly().GetManifestResourceStream("Components.UI.Switcher.Schemas.dsk_preset.xsd");                
                if (xsdMS != null)
                    MixModeXRS.Schemas.Add(null, XmlReader.Create(xsdMS));                
                // The exclude variant gets its own settings and schema, kept apart from
                // MixModeXRS.
                MixModeExcludeXRS = new XmlReaderSettings {ValidationType = ValidationType.Schema};
                xsdMS = Assembly.GetExecutingAssembly().GetManifestResourceStream("Components.UI.Switcher.Schemas.dsk_preset_exclude.xsd");
                if (xsdMS != null)
                    MixModeExcludeXRS.Schemas.Add(null, XmlReader.Create(xsdMS));
                LiveSetXRS = new XmlReaderSettings {ValidationType = ValidationType.Schema};
                xsdMS = Assembly.GetExecutingAssembly().GetManifestResourceStream("Components.UI.Switcher.Schemas.liveset_preset.xsd");
                if (xsdMS != null)
                    LiveSetXRS.Schemas.Add(null, XmlReader.Create(xsdMS));
                LiveSetExcludeXRS = new XmlReaderSettings {ValidationType = ValidationType.Schema};
                xsdMS = Assembly.GetExecutingAssembly().GetManifestResourceStream("Components.UI.Switcher.Schemas.liveset_preset_exclude.xsd");
                if (xsdMS != null)
                    LiveSetExcludeXRS.Schemas.Add(null, XmlReader.Create(xsdMS));
                SimInpXRS = new XmlReaderSettings {ValidationType = ValidationType.Schema};
                xsdMS = Assembly.GetExecutingAssembly().GetManifestResourceStream("Components.UI.Switcher.Schemas.simulated_input.xsd");
                if (xsdMS != null)
                    SimInpXRS.Schemas.Add(null, XmlReader.Create(xsdMS));
                SimInpExcludeXRS = new XmlReaderSettings {ValidationType = ValidationType.Schema};
                xsdMS = Assembly.GetExecutingAssembly().GetManifestResourceStream("Components.UI.Switcher.Schemas.simulated_input_exclude.xsd");
                if (xsdMS != null)
                    SimInpExcludeXRS.Schemas.Add(null, XmlReader.Create(xsdMS));
                // A third simulated-input variant with its own schema, separate from SimInpXRS and
                // SimInpExcludeXRS.
                SimInpExcludeTBarPosSpdXRS = new XmlReaderSettings { ValidationType = ValidationType.Schema };
                xsdMS = Assembly.GetExecutingAssembly().GetManifestResourceStream("Components.UI.Switcher.Schemas.simulated_input_exclude_tbar_positionspeed.xsd");
                if (xsdMS != null)
                    SimInpExcludeTBarPosSpdXRS.Schemas.Add(null, XmlReader.Create(xsdMS));

                // Each deferred action assigns one shared flag: Redoing, Undoing or
                // IsUndoRedoSavingAll.
                DeferRedoing = new DeferAction<bool>(delegate(bool redoing) { Redoing = redoing; });
                DeferUndoing = new DeferAction<bool>(delegate(bool undoing) { Undoing = undoing; });
                DeferSaving = new DeferAction<bool>(delegate(bool saving) { IsUndoRedoSavingAll = saving; });

                // The single shared undo/redo save state, created once.
                urss = new UndoRedoSaveState();
                // Both stacks are built with MAX_UNDO_REDO_STACK_SIZE, so each holds at most 100
                // snapshots; each snapshot is an int-keyed dictionary of XElements.
                RedoStack = new StackSizeLimited<Dictionary<int, XElement>>(MAX_UNDO_REDO_STACK_SIZE);
                UndoStack = new StackSizeLimited<Dictionary<int, XElement>>(MAX_UNDO_REDO_STACK_SIZE);
            }
            catch (Exception e)
            {
                // Exceptions are not rethrown; the text goes to debug output tagged
                // "SwitcherPaneViewModel.ctor" and the type stays usable with whatever fields were
                // set before the failure.
                Utilities.FrameworkDebugOutput(e.ToString(), "SwitcherPaneViewModel.ctor");
            }
        }

        


        #endregion CTOR
    }
}
