/*
 * Builds one switcher pane, either the program switcher or a preview switcher, and binds it to one
 * of the shared switcher view models. The constructor picks the row count and then either sets up
 * at once or waits for the view models to exist; InitSwitcherPaneView then picks a model and hands
 * it to SetupSwitcherPaneView. SetupSwitcherPaneView passes the XAML rows, T-bar and DSK controls
 * to the base class and attaches shortcuts and states. It also resets the five T-bar trackers,
 * including static TBarInfo state shared by every pane, and arms a one-shot timer. Dependency
 * properties expose row brushes, comp-bin grid size, T-bar lighting and mouse sensitivity to XAML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Services.Services;
using Components.UI.Styles;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.Views;
using Framework.UI;
using Action = System.Action;
using Application = System.Windows.Application;
using Cursor = System.Windows.Input.Cursor;

namespace Components.UI.Switcher
{
    public sealed partial class SwitcherPaneView : BaseSwitcherPaneView, ISwitcherView, ISwitcherPaneShortCuts, IVirtualInput, ISwticherViewPane
    {
        /// <summary>
        /// Must stay above the four Row*Foreground registrations, because static field initializers
        /// run in textual order and those registrations read this brush as their default. The
        /// static constructor freezes it, which makes it immutable and usable from any thread.
        /// </summary>
        private static Brush _defaultRowForeground = (Brush)new BrushConverter().ConvertFrom("#FF500000");

        /// <summary>
        /// All four row foreground properties share the single frozen brush as their default, so a
        /// row shows it until a style or a SetValue call overrides it.
        /// </summary>
        public static readonly DependencyProperty RowAForegroundProperty =
            DependencyProperty.RegisterAttached("RowAForeground", typeof(Brush), typeof(SwitcherPaneView), new UIPropertyMetadata(_defaultRowForeground));

        public static readonly DependencyProperty RowBForegroundProperty =
            DependencyProperty.RegisterAttached("RowBForeground", typeof(Brush), typeof(SwitcherPaneView), new UIPropertyMetadata(_defaultRowForeground));

        public static readonly DependencyProperty RowCForegroundProperty =
            DependencyProperty.RegisterAttached("RowCForeground", typeof(Brush), typeof(SwitcherPaneView), new UIPropertyMetadata(_defaultRowForeground));

        public static readonly DependencyProperty RowDForegroundProperty =
            DependencyProperty.RegisterAttached("RowDForeground", typeof(Brush), typeof(SwitcherPaneView), new UIPropertyMetadata(_defaultRowForeground));

        /// <summary>
        /// The default is a flags combination, so both the Dsk and LiveSet modes are allowed unless
        /// a binding narrows it.
        /// </summary>
        public static readonly DependencyProperty AllowedConfigurationModesProperty = DependencyProperty.Register(
            "AllowedConfigurationModes", typeof(SwitcherConfigurationMode), typeof(SwitcherPaneView),
            new PropertyMetadata(SwitcherConfigurationMode.Dsk | SwitcherConfigurationMode.LiveSet));

        /// <summary>
        /// These are attached properties, so any element can carry a pane type or switcher name,
        /// read through the static Get/Set pairs below. Unset elements report SwitcherMain and
        /// Unknown.
        /// </summary>
        public static readonly DependencyProperty SwitcherPaneTypeProperty =
            DependencyProperty.RegisterAttached("SwitcherPaneType", typeof(eSwitcherPaneType), typeof(SwitcherPaneView), new UIPropertyMetadata(eSwitcherPaneType.SwitcherMain));

        public static readonly DependencyProperty SwitcherNameProperty =
            DependencyProperty.RegisterAttached("SwitcherName", typeof(Components.UI.VideoControls.Interfaces.eLayerPrefix), typeof(SwitcherPaneView), new UIPropertyMetadata(Components.UI.VideoControls.Interfaces.eLayerPrefix.Unknown));

        /// <summary>
        /// Holds 0 until set. The preview path reads the view model's own VirtualInputIndex when
        /// choosing the ME tab, not this property.
        /// </summary>
        public static readonly DependencyProperty VirtualInputIndexProperty = DependencyProperty.Register(
            "VirtualInputIndex", typeof(Int32), typeof(SwitcherPaneView), new PropertyMetadata(0)
        );

        public static readonly DependencyProperty TBarLightingProperty = DependencyProperty.Register("TBarLighting", typeof (Brush), typeof (SwitcherPaneView),
                                                                                                     new UIPropertyMetadata());

        public static readonly DependencyProperty TBarLightingTransProperty =
            DependencyProperty.Register("TBarLightingTrans", typeof (Brush), typeof (SwitcherPaneView), new UIPropertyMetadata());

        /// <summary>
        /// The comp-bin grid defaults come from SwitcherViewModel's static values at registration
        /// time. Changing those statics later does not change the registered defaults.
        /// </summary>
        public readonly static DependencyProperty CompBinNumColProperty =
            DependencyProperty.Register("CompBinNumCol", typeof (int), typeof (SwitcherPaneView),
                                        new UIPropertyMetadata(SwitcherViewModel.iCompBinNumColumns));

        public readonly static DependencyProperty CompBinNumRowProperty = DependencyProperty.Register("CompBinNumRow", typeof (int), typeof (SwitcherPaneView),
                                                                                                      new UIPropertyMetadata(SwitcherViewModel.iCompBinNumRows));

        /// <summary>
        /// Attached, default 1.0. Callers read it per element through GetMouseSensitivity.
        /// </summary>
        public readonly static DependencyProperty MouseSensitivityProperty = DependencyProperty.RegisterAttached("MouseSensitivity", typeof(double),
            typeof(SwitcherPaneView), new PropertyMetadata(1.0));

        public static readonly double SwitcherButtonMaxWidth = 86.0;

        private static string numCrosspointOutsStr;

        public RockerDsk RockerDsk;
        public LiveSet_DSK_Toggle_Control LiveSet_BKGD_Toggle_Control;

        /// <summary>
        /// NumRows is split by the constructor: the program pane gets NumRows / 2 = 2 rows and a
        /// preview pane gets all 4.
        /// </summary>
        public const int MaximumMainSources = 2;
        public const int MaximumVirtualInputSources = 4;
        public const int NumRows = 4;

        private Components.UI.VideoControls.PresetDock.MemPreset _currentMemPreset;
        private IInputSource[] _inputSources;
        private bool m_Initialized;
        private bool m_Loaded;
        private Point? m_mouseDownLocation;
        private int _callingFromThisCode;
        private List<int> _registeredMEs;
        private bool m_Exiting;
        private DeferredAction m_DeferSaveToPresetAction;
        private static XElement _fXTransPreviewSimInp = null;
        private Border _borderON;
        private Border _borderOFF;
        private Action FTBAction;
        private PulseButton FTBpulseBtn;
        private Action _autoAction;
        private Action _takeAction;
        private bool _convinceRightHandThatItsTheLeftHand;
        /// <summary>
        /// Static, so one value is shared across every pane instance. It starts at -1.
        /// </summary>
        internal static int PrevizSentFrom = -1;
        private Window theRoot;
        private CrosspointPane CpPane;
        private System.Timers.Timer _CloseCompBinWindow;
        /// <summary>
        /// Stays null when the static constructor runs without an application main window or in the
        /// designer, so any code that uses it must handle null.
        /// </summary>
        private static Cursor _blueArrowCursor = null;
        private CompBinWindow CompBinNotPopup;
        private List<TBarInfo> _tBarsPosition;

        private int ButtonRowHeight = 36;
        private int ButtonRowSpacer = 1;
        private int BankRowHeight = 32;
        private int ButtonBankLabelHeight = 14;

        /// <summary>
        /// Win32 GetKeyboardState fills a caller-supplied 256-byte array with one state byte per
        /// virtual key. SetLastError lets a failure code be read through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetKeyboardState", SetLastError = true)]
        private static extern bool NativeGetKeyboardState([Out] byte[] keyStates);

        static SwitcherPaneView()
        {
            _defaultRowForeground.Freeze();

            // The && checks short-circuit, so the design-mode check only runs when a main window
            // exists. The cursor stream is then loaded once from the assembly's embedded pack
            // resource.
            if (Application.Current != null && Application.Current.MainWindow != null && !DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                _blueArrowCursor = new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/Components.UI.Switcher;component/Cursors/TCBlueSingle.cur", UriKind.RelativeOrAbsolute)).Stream);
            }
        }

        public int SwitInpNum
        {
            // Reads through m_ViewModel on every call, so calling it before a model has been bound
            // would dereference null.
            get { return (m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber); }
        }
        public int CompBinNumCol
        {
            get { return (int)GetValue(CompBinNumColProperty); }
            set { SetValue(CompBinNumColProperty, value); }
        }

        public int CompBinNumRow
        {
            get { return (int)GetValue(CompBinNumRowProperty); }
            set { SetValue(CompBinNumRowProperty, value); }
        }

        public Brush TBarLighting
        {
            get { return (Brush)GetValue(TBarLightingProperty); }
            set { SetValue(TBarLightingProperty, value); }
        }

        public Brush TBarLightingTrans
        {
            get { return (Brush) GetValue(TBarLightingTransProperty); }
            set { SetValue(TBarLightingTransProperty, value); }
        }

        public int VirtualInputIndex
        {
            get { return (int)GetValue(VirtualInputIndexProperty); }
            set { SetValue(VirtualInputIndexProperty, value); }
        }

        public static eSwitcherPaneType GetSwitcherPaneType(DependencyObject obj)
        {
            return (eSwitcherPaneType)obj.GetValue(SwitcherPaneTypeProperty);
        }

        [DebuggerStepThrough]
        public static void SetSwitcherPaneType(DependencyObject obj, eSwitcherPaneType value)
        {
            obj.SetValue(SwitcherPaneTypeProperty, value);
        }

        [DebuggerStepThrough]
        public static Components.UI.VideoControls.Interfaces.eLayerPrefix GetSwitcherName(DependencyObject obj)
        {
            return (Components.UI.VideoControls.Interfaces.eLayerPrefix)obj.GetValue(SwitcherNameProperty);
        }

        [DebuggerStepThrough]
        public static void SetSwitcherName(DependencyObject obj, Components.UI.VideoControls.Interfaces.eLayerPrefix value)
        {
            obj.SetValue(SwitcherNameProperty, value);
        }

        public SwitcherConfigurationMode AllowedConfigurationModes
        {
            get { return (SwitcherConfigurationMode)GetValue(AllowedConfigurationModesProperty); }
            set { SetValue(AllowedConfigurationModesProperty, value); }
        }

        /// <summary>
        /// whether the switcher is currently displaying the Simple version of the Row Options
        /// </summary>
        public bool IsSimple
        {
            get
            {
                return false;
            }
            set
            {
                
            }
        }

        public SwitcherViewModel ViewModel
        {
            get { return m_ViewModel; }
        }

        public ISwitcherViewModel iSwitModel
        {
            get { return ViewModel; }
        }

        public int? MESimInpNum
        {
            // Returns null when the pane data carries no simulated input column index.
            get { return m_ViewModel.TheSwitcherPaneData.OutSimInpData.SimulatedInputColumnIndex; }
        }

        public static double GetMouseSensitivity(DependencyObject obj)
        {
            return (double)obj.GetValue(MouseSensitivityProperty);
        }

        public static void SetMouseSensitivity(DependencyObject obj, double value)
        {
            obj.SetValue(MouseSensitivityProperty, value);
        }

        public SwitcherViewType TheSwitcherViewType { get; set; }

        #region ShortcutsService

        /// <summary>
        /// Built by a field initializer, which runs before any constructor body, so the service
        /// exists before InitializeComponent or setup code runs.
        /// </summary>
        private ShortcutsService shortcutsService = new ShortcutsService(Components.UI.Shortcuts.Shortcuts.GetShortcuts());

        private int[] _overlayDirections = new int[5];

        /// <summary>
        /// don't get position from back-end when one of these has changed
        /// </summary>
        List<string> _listOfLookAheadIngorePosition = new List<string>() { "source", "position", "speed" };

        #region ByTouch prev-next new preset logic

        private object m_PresetLock = new object();
        /// <summary>
        /// Starts as (false, empty).
        /// </summary>
        private Pair<bool, string> _newPreset = new Pair<bool, string>(false, string.Empty);

        // list of names (do not include mes) in tbar order from backend
        private List<string> _grabTBarList = new List<string>();

        /// <summary>
        /// dictionary containing all TBar (key=name, value=position)
        /// </summary>
        private Dictionary<string, double> _tbarlist = new Dictionary<string, double>();

        #endregion

        #region [Options] ContextMenu
        private Dictionary<ContextMenu, bool> _alreadySetFrmBfrs = new Dictionary<ContextMenu, bool>();
        private Dictionary<int, List<ItemsControl>> _listOfItmsCntrlFrmBfr = new Dictionary<int, List<ItemsControl>>();
        #endregion

        //We need to keep a register of all the shortcut settings that have been in use so that we can log in the macro, the shortcut settings in use.
        //Note: we don't need to log the sysview of TB4 since those settings aren't really "used" to alter the state of the system.
        private List<String> ListOfShrtCuts4MacroLogging = new List<string>();

        /// <summary>
        /// The capacity of 4 only sizes the dictionary at creation. More than four entries can
        /// still be added.
        /// </summary>
        private Dictionary<Int32, SwitcherButton> SwitcherBtnBanks = new Dictionary<Int32, SwitcherButton>(4);

        /// <summary>
        /// The capacity of 9 is an initial size hint, not a limit.
        /// </summary>
        private List<int> _listOfSelPreVizMAMEs = new List<int>(9);

        private WindowsInput.InputSimulator m_InputSimulator = new WindowsInput.InputSimulator();

        /// <summary>
        /// Starts at -1.
        /// </summary>
        private int m_CompItemPrevNextDirection = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isMain">true for the program switcher, false for the preview switcher</param>
        public SwitcherPaneView(bool isMain = true)
        {
            // The flag passed in is only provisional: InitSwitcherPaneView and
            // SetupSwitcherPaneView both overwrite IsMain from the chosen view model.
            IsMain                   = isMain;
            TheSwitcherViewType      = IsMain ? SwitcherViewType.Program : SwitcherViewType.Preview;
            // Example: isMain true gives 4 / 2 = 2 rows, and false gives 4. SetupSwitcherPaneView
            // later copies this value into the model's MaxNumRows.
            m_NumRows                = isMain ? NumRows / 2 : NumRows;

            // Subscribed before InitializeComponent and before any model exists, so this pane
            // receives finished-message notifications even if setup is deferred.
            Switcher.FinishedProcessingMsgs += FinishedProcessingIncXml;
            InitializeComponent();

            // In the designer no view model is bound, so the pane shows only its XAML.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Setup runs immediately if the shared view models already exist. Otherwise it
                // waits for the SwitcherViewModelsCreated event, so construction order between
                // panes and models does not matter.
                if (Switcher.IsSwitcherViewModelsCreated)
                    InitSwitcherPaneView();
                else
                    Switcher.SwitcherViewModelsCreated += Switcher_SwitcherViewModelsCreated;
            }
        }

        /// <summary>
        /// Only reached on the deferred path. The program pane also refreshes the effect page and
        /// triggers the undo/redo save after setup, which the immediate path in the constructor
        /// does not do.
        /// </summary>
        private void Switcher_SwitcherViewModelsCreated(object sender, EventArgs e)
        {
            InitSwitcherPaneView();

            if(IsMain)
            {
                m_ViewModel.UpdateEffectBingPage();
                m_ViewModel.TriggerUndoRedoSaveAll();
            }
        }

        private void InitSwitcherPaneView()
        {
            SwitcherViewModel model = null;
            // The program pane always takes the first model in the shared list, while preview
            // panes take models from the second position on.
            if (IsMain)
            {
                // make sure the model is the Main TakeContext if this is the "live" switcher
                model = Switcher.ListOfTheSwitcherViewModels.First();
                IsMain = model.IsMain;
                // NOTE: IsMain !== TheSwitcherViewType = program view 
                // "IsMain" is efectively the switcher in the Program View outside of special cases since we don't support two switchers in Program co-existing...yet            
                model.TheSwitcherPaneData.MaxNumRows = m_NumRows;
            }
            else if (Switcher.ListOfTheSwitcherViewModels.Count > 1)
            {
                // The preview pane takes the second model in the list. With fewer than two
                // models, no model is chosen and setup is skipped.
                model = Switcher.ListOfTheSwitcherViewModels.Skip(1).First();       // skip the first model, take the second

                //the Preview's Switcher is allowed to have n Rows
                model.TheSwitcherPaneData.MaxNumRows = 4;

                // The session attribute can redirect a preview pane to a later model. It counts
                // models after the first, bounded by the number of VirtualInput columns.
                var attribute = SessionHandler.GetSessionHandler().GetAttribute("me_tab_index"); // override ME TAB index to get to a different layer
                if (!string.IsNullOrEmpty(attribute))
                {
                    int numIndex = ColumnList.GetColumnList().Count(col => col.Type == ColumnType.VirtualInput);
                    // Index 0 is rejected because Skip(1).ElementAt(0) is the default model
                    // anyway. Example: attribute "2" with 4 VirtualInput columns passes 2 < 4 and
                    // 2 > 0, so the model at position 2 after skipping the first is chosen, which
                    // is the fourth in the list.
                    if (attribute.ToInteger() < numIndex && attribute.ToInteger() > 0)
                        model = Switcher.ListOfTheSwitcherViewModels.Skip(1).ElementAt((Int16.Parse(attribute)));
                }

            }
           

            // Receives null when a preview pane finds fewer than two models. In that case the
            // method returns at once and the rest of setup never runs.
            SetupSwitcherPaneView(model);
        }

        /// <summary>
        /// Binds the pane to one view model and wires its controls. With a null model nothing is
        /// wired: no buttons, T-bar trackers, timer or exit handler.
        /// </summary>
        private void SetupSwitcherPaneView(SwitcherViewModel spvm)
        {
            if (spvm == null)
                return;

            // Taken again from the model so that IsMain matches the model actually chosen,
            // including one picked through the session attribute.
            IsMain = spvm.IsMain;
            // Overwrites any MaxNumRows set in InitSwitcherPaneView with this pane's row count: 2
            // for the program pane, 4 for a preview.
            spvm.TheSwitcherPaneData.MaxNumRows = m_NumRows;

            // Base-class setup, shortcuts and states are only attached when at least one view
            // model exists.
            if (Switcher.ListOfTheSwitcherViewModels != null && Switcher.ListOfTheSwitcherViewModels.Count() > 0)
            {
                _registeredMEs = new List<int>();
                if (IsMain)
                {
                    SetupTheRouter();

                    // Every column's PropertyChanged gets a handler. Until
                    // Switcher.bFinishedLoading is true, changes made during loading do not
                    // trigger a deferred preset save.
                    Switcher.TheColumnList.ForEach(col => col.PropertyChanged += (s, e) =>
                                                                                     {
                                                                                         if (Switcher.bFinishedLoading) DeferSaveToPreset();
                                                                                     });

                    // Both branches assign the same delegate that calls CompPreVizAction.
                    _compPreVizAction = () =>
                                            {
                                                    CompPreVizAction();
                                            };

                }
                else
                {
                    _compPreVizAction = () =>
                    {
                        CompPreVizAction();
                    };
                }


                // Passes the named XAML elements in a fixed order: T-bar, zoom and take grids, the
                // four rows and their sub-rows, four row-option panels and four DSK controls. The
                // order must match the base method's parameters.
                SetupAbstractBase(spvm, Main_TBar, Zoom_Grid, Take_Grid, Take, Transition, UniRowA, UniRowB, UniRowC, UniRowD, UniRowAsub,
                            UniRowBsub, UniRowCsub, UniRowDsub, RowOptions1, RowOptions2, RowOptions3, RowOptions4, DSK1_Control,
                            DSK2_Control, DSK3_Control, DSK4_Control);

                AttachToShortcuts();
                AttachToStates();
            }

            // Runs even when the model list is empty, unlike the base setup above.
            SwitcherButtonSetup();

            // The program pane connects view and model directly, while a preview pane sets up its
            // ME tab from the model's virtual input index.
            if (IsMain)
            {
                ConnectViewToViewModel(m_ViewModel);
            }
            else
            {
                SetupMETab(m_ViewModel.VirtualInputIndex);
            }

            #region Compact Button

            // Hooked on every pane that reaches this point, both program and preview.
            CompTglBtn.Click += CompTglBtn_Click;

            #endregion
            


            // collapse/show Preset Docks and move button to top accordingly
            if (string.Equals(FrameWork.Versions.CLR.Access.Setting("/features/preset_docks"), "false", StringComparison.OrdinalIgnoreCase))
            {
                // Only the exact value "false", in any letter case, hides the docks. A missing or
                // different setting leaves them visible with the switcher area's margin unchanged.
                ThePresetDockGrid.Visibility = Visibility.Collapsed;
                PresetDock_Slideout.Visibility = Visibility.Collapsed;
                PresetDock_Slideout_02.Visibility = Visibility.Collapsed;
                Main_Switcher_Area.Margin = new Thickness(0);
            }


            // initialize TBar positions
            _tBarsPosition = new List<TBarInfo>()
                             {
                                 new TBarInfo
                                 {
                                     // One tracker each for the background and four DSK T-bars.
                                     // Each starts with no direction, no delegation and a NaN
                                     // position, so any position received afterwards compares as a
                                     // change.
                                     TBarName = "background",
                                     Direction = (int)DIRECTION.None,
                                     Is1stDelegated = false,
                                     IsDelegated = false,
                                     TBarPosition = double.NaN,
                                     IsTBarPositionEqualTo1stDelegated = null,
                                     HasReachedLimit = null,
                                     IsLastDelegate = false,
                                 },
                                 new TBarInfo
                                 {
                                     TBarName = "dsk1",
                                     Direction = (int)DIRECTION.None,
                                     Is1stDelegated = false,
                                     IsDelegated = false,
                                     TBarPosition = double.NaN,
                                     IsTBarPositionEqualTo1stDelegated = null,
                                     HasReachedLimit = null,
                                     IsLastDelegate = false,
                                 },
                                 new TBarInfo
                                 {
                                     TBarName = "dsk2",
                                     Direction = (int)DIRECTION.None,
                                     Is1stDelegated = false,
                                     IsDelegated = false,
                                     TBarPosition = double.NaN,
                                     IsTBarPositionEqualTo1stDelegated = null,
                                     HasReachedLimit = null,
                                     IsLastDelegate = false,
                                 },
                                 new TBarInfo
                                 {
                                     TBarName = "dsk3",
                                     Direction = (int)DIRECTION.None,
                                     Is1stDelegated = false,
                                     IsDelegated = false,
                                     TBarPosition = double.NaN,
                                     IsTBarPositionEqualTo1stDelegated = null,
                                     HasReachedLimit = null,
                                     IsLastDelegate = false,
                                 },
                                 new TBarInfo
                                 {
                                     TBarName = "dsk4",
                                     Direction = (int)DIRECTION.None,
                                     Is1stDelegated = false,
                                     IsDelegated = false,
                                     TBarPosition = double.NaN,
                                     IsTBarPositionEqualTo1stDelegated = null,
                                     HasReachedLimit = null,
                                     IsLastDelegate = false,
                                 }
                             };

            // These TBarInfo members are static, so setting up any pane clears the first-delegate
            // state shared by all panes, not just this one's.
            TBarInfo.Has1stDelegateReachedLimit = null;
            TBarInfo.TBarPositionFor1stDelegate = null;
            TBarInfo.Get1stDelegatedDirection = null;

            // setup timer for mouse over effect to timeout: (3.5557 secs)
            double timeOutInMilliseconds = 3555.7;
            // This timer has no SynchronizingObject, so Elapsed is raised on a thread-pool thread
            // rather than the UI thread.
            _CloseCompBinWindow = new System.Timers.Timer(timeOutInMilliseconds);
            _CloseCompBinWindow.Elapsed += OnTimedEvent;
            // With AutoReset off, each Start fires Elapsed once and then stops until restarted.
            _CloseCompBinWindow.AutoReset = false;

            // Registered only once setup reaches this point, so a pane that returned early on a
            // null model gets no exit callback.
            SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;
        }


        #endregion
    }
}
