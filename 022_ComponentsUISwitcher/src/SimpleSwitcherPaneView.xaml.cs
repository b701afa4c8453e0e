/*
 * Code-behind for a WPF switcher pane with one button row. It ties the pane's controls (switcher
 * buttons, row options, the background rocker, up to two DSK controls, bank toggles and a preset
 * dock) to the first SwitcherViewModel in Switcher.ListOfTheSwitcherViewModels. Construction waits
 * until those view models exist; then InitSwitcherPaneView builds the buttons and calls
 * ConnectViewToViewModel, which subscribes to simulated-input data, T-bar, transition, positioning
 * and preset-dock events. The Initialized and Loaded handlers each run their body once, adding
 * bank toggles, the take and FTB actions and the first session load. Incoming data changes are
 * marshalled to the UI thread and turned into button toggles, progress bars and opacity fades, and
 * most changes end in DeferSaveToPreset, which arms a delayed session save unless loading,
 * mode-change, ME-tab or PreViz flags block it. SetupMETab removes the handlers before
 * reconnecting, so each subscribe list must keep an unsubscribe partner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.Interfaces;
using Components.UI.LiveSetControls;
using Versioning = Components.UI.Switcher.Entities.Versioning;
using Components.UI.LiveSetControls.Entities;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Services;
using Components.UI.Services.Views;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Components.UI.VideoControls.PresetDock;

using Framework.UI;
using Framework.UI.Localization;
using Framework.UI.Video.Switcher.Thumbnail;
using FrameWork.Versions.Base.CLR;
using FrameWork.Versions.CLR;
using Thumbnail = Framework.UI.Video.Switcher.Thumbnail.Thumbnail;
using InputSimulator = WindowsInput.InputSimulator;
using VirtualKeyCode = WindowsInput.Native.VirtualKeyCode;
using UserControl = System.Windows.Controls.UserControl;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Interaction logic for SimpleSwitcherPaneView.xaml
    /// </summary>
    public sealed partial class SimpleSwitcherPaneView : BaseSwitcherPaneView, ISwitcherView, ISwitcherPaneShortCuts, IVirtualInput, ISwticherViewPane
    {
        /// <summary>
        /// Height given to each switcher button row by RowOptionBindings;
        /// TheSwitcherPane_Initialized lowers it from 51 to 38 when the product reports crosspoint
        /// outputs.
        /// </summary>
        private int ButtonRowHeight = 51;

        ShortcutsService shortcutsService = new ShortcutsService(Components.UI.Shortcuts.Shortcuts.GetShortcuts());

        private int[] _overlayDirections = new int[5];

        /// <summary>
        /// Static, so the setting read by the last pane to initialize is shared by every instance;
        /// any non-blank value turns HasCrosspoints on.
        /// </summary>
        private static string numCrosspointOutsStr;

        List<string> _listOfLookAheadIngorePosition = new List<string> { "source", "position", "speed" };

        public RockerDsk RockerDsk;

        public LiveSet_DSK_Toggle_Control LiveSet_BKGD_Toggle_Control;

        /// <summary>
        /// Serializes SaveToSessionAndMaybeToMemPreset, so a preset-dock save and a deferred or
        /// forced session save never build and store preset XML at the same time.
        /// </summary>
        private object m_PresetLock = new object();

        private Pair<bool, String> _newPreset = new Pair<bool, string>(false, string.Empty);

        private List<String> _grabTBarList = new List<string>();
        private Dictionary<String, double> _tbarlist = new Dictionary<string, double>();

        public const int MaximumMainSources = 2;
        public const int MaximumVirtualInputSources = 4;

        public const int NumRows = 4;

        Dictionary<ContextMenu, bool> _alreadySetFrmBfrs =
           new Dictionary<ContextMenu, bool>();

        Dictionary<int, List<ItemsControl>> _listOfItmsCntrlFrmBfr = new Dictionary<int, List<ItemsControl>>();

        private bool ignBimboSel;
        
        /// <summary>
        /// Names of shortcuts whose macro logging is switched off while the FX preview runs and
        /// switched back on afterwards; rebuilt on each ConnectViewToViewModel.
        /// </summary>
        private List<String> ListOfShrtCuts4MacroLogging = new List<String>();

        private Dictionary<int, SwitcherButton> SwitcherBtnBanks = new Dictionary<int, SwitcherButton>(4);

        private List<int> _listOfSelPreVizMAMEs = new List<int>(9);

        private InputSimulator m_InputSimulator = new InputSimulator();

        /// <summary>
        /// Set by OnSelectMemPresetShortcut and read again by the delayed thumbnail callback, so
        /// that callback uses whatever preset was loaded last.
        /// </summary>
        private MemPreset _currentMemPreset;
        /// <summary>
        /// Filled lazily by IVirtualInput.InputSources on first read and then reused; it stays null
        /// while the view model is missing or color groups are disabled.
        /// </summary>
        private IInputSource[] _inputSources;

        /// <summary>
        /// One-shot guards: m_Initialized and m_Loaded keep the Initialized and Loaded handlers
        /// from running their body twice; m_Exiting, set on session exit, stops any further preset
        /// saves.
        /// </summary>
        private bool m_Initialized;
        private bool m_Loaded;
        private bool m_Exiting;

        /// <summary>
        /// Created in SwitcherPaneViewSetup; until then DeferSaveToPreset does nothing because it
        /// checks this for null.
        /// </summary>
        private DeferredAction m_DeferSaveToPresetAction;

        /// <summary>
        /// Static copy of the last PreViz session XML, written by SaveToSessionAndMaybeToMemPreset
        /// instead of a memory preset when the pane type is PreViz.
        /// </summary>
        private static XElement _fXTransPreviewSimInp = null;

        /// <summary>
        /// Pair of borders that BkgdHasTaken swaps for 155 ms after a take while the background DSK
        /// is delegated; nothing flashes unless both are non-null.
        /// </summary>
        private Border _borderON;
        private Border _borderOFF;

        /// <summary>
        /// FTBAction and _takeAction are built in TheSwitcherPane_Initialized; FTBpulseBtn records
        /// the pulse button that last fired FTB on products below the bIs460AndAbove level.
        /// </summary>
        private Action FTBAction;
        private PulseButton FTBpulseBtn;
        private Action _takeAction;

        internal static int PrevizSentFrom = -1;

        /// <summary>
        /// Found on Loaded by the logical name "CpPane1" in the parent window; the bank toggles
        /// keep its CpCurrentBank in step when it is present.
        /// </summary>
        private Window theRoot;
        private CrosspointPane CpPane;

        /// <summary>
        /// Loaded once in the static constructor from the assembly's cursor resource and shown
        /// while the mouse is over a switcher button.
        /// </summary>
        private static Cursor _blueArrowCursor = null;

        /// <summary>
        /// Gets the switch inp num.
        /// </summary>
        /// <value>
        /// The switch inp num.
        /// </value>
        public int SwitInpNum
        {
            // Simulated input number of the connected view model; SetupMETab builds the "v" +
            // number id from it to decide whether the ME follows a virtual input.
            get { return m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber; }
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
            get { return (Brush)GetValue(TBarLightingTransProperty); }
            set { SetValue(TBarLightingTransProperty, value); }
        }

        public int VirtualInputIndex
        {
            get { return (int)GetValue(VirtualInputIndexProperty); }
            set { SetValue(VirtualInputIndexProperty, value); }
        }

        /// <summary>
        /// Attached brushes read once by SwitcherPaneViewSetup, in A-to-D order, as the foreground
        /// of the matching button row; rows beyond m_RowControls are ignored.
        /// </summary>
        public static readonly DependencyProperty RowAForegroundProperty = DependencyProperty.RegisterAttached("RowAForeground", typeof(Brush), typeof(SimpleSwitcherPaneView), new UIPropertyMetadata(_defaultRowForeground));
        public static readonly DependencyProperty RowBForegroundProperty = DependencyProperty.RegisterAttached("RowBForeground", typeof(Brush), typeof(SimpleSwitcherPaneView), new UIPropertyMetadata(_defaultRowForeground));
        public static readonly DependencyProperty RowCForegroundProperty = DependencyProperty.RegisterAttached("RowCForeground", typeof(Brush), typeof(SimpleSwitcherPaneView), new UIPropertyMetadata(_defaultRowForeground));
        public static readonly DependencyProperty RowDForegroundProperty = DependencyProperty.RegisterAttached("RowDForeground", typeof(Brush), typeof(SimpleSwitcherPaneView), new UIPropertyMetadata(_defaultRowForeground));
        /// <summary>
        /// Flags value; the default allows both Dsk and LiveSet configuration.
        /// </summary>
        public static readonly DependencyProperty AllowedConfigurationModesProperty = DependencyProperty.Register("AllowedConfigurationModes", typeof(SwitcherConfigurationMode), typeof(SimpleSwitcherPaneView), new PropertyMetadata(SwitcherConfigurationMode.Dsk | SwitcherConfigurationMode.LiveSet));
        
        public static readonly DependencyProperty SwitcherPaneTypeProperty = DependencyProperty.RegisterAttached("SwitcherPaneType", typeof(eSwitcherPaneType), typeof(SimpleSwitcherPaneView), new UIPropertyMetadata(eSwitcherPaneType.SwitcherMain));

        public static readonly DependencyProperty SwitcherNameProperty = DependencyProperty.RegisterAttached("SwitcherName", typeof(eLayerPrefix), typeof(SimpleSwitcherPaneView), new UIPropertyMetadata(eLayerPrefix.SPGM));

        public static readonly DependencyProperty VirtualInputIndexProperty = DependencyProperty.Register("VirtualInputIndex", typeof(int), typeof(SimpleSwitcherPaneView), new PropertyMetadata(0));

        public static readonly DependencyProperty TBarLightingProperty = DependencyProperty.Register("TBarLighting", typeof(Brush), typeof(SimpleSwitcherPaneView), new UIPropertyMetadata());
        public static readonly DependencyProperty TBarLightingTransProperty = DependencyProperty.Register("TBarLightingTrans", typeof(Brush), typeof(SimpleSwitcherPaneView), new UIPropertyMetadata());


        /// <summary>
        /// Defaults come from the SwitcherViewModel static column and row counts of the composition
        /// bin.
        /// </summary>
        public static readonly DependencyProperty CompBinNumColProperty = DependencyProperty.Register("CompBinNumCol", typeof(int), typeof(SimpleSwitcherPaneView), new UIPropertyMetadata(SwitcherViewModel.iCompBinNumColumns));
        public static readonly DependencyProperty CompBinNumRowProperty = DependencyProperty.Register("CompBinNumRow", typeof(int), typeof(SimpleSwitcherPaneView), new UIPropertyMetadata(SwitcherViewModel.iCompBinNumRows));

        /// <summary>
        /// Width cap for one switcher button; a row's MaxWidth is the page's column count times
        /// this, e.g. 10 columns give 860.
        /// </summary>
        public static readonly double SwitcherButtonMaxWidth = 86;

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
        public static eLayerPrefix GetSwitcherName(DependencyObject obj)
        {
            return (eLayerPrefix)obj.GetValue(SwitcherNameProperty);
        }

        [DebuggerStepThrough]
        public static void SetSwitcherName(DependencyObject obj, eLayerPrefix value)
        {
            obj.SetValue(SwitcherNameProperty, value);
        }

        public SwitcherViewType TheSwitcherViewType { get; set; }

        public SwitcherConfigurationMode AllowedConfigurationModes
        {
            get { return (SwitcherConfigurationMode)GetValue(AllowedConfigurationModesProperty); }
            set { SetValue(AllowedConfigurationModesProperty, value); }
        }

        public IFTB FTB
        {
            // This pane exposes no IFTB object; callers of the FTB property always get null here.
            get { return null; }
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
            get { return m_ViewModel.TheSwitcherPaneData.OutSimInpData.SimulatedInputColumnIndex; }
        }

        /// <summary>
        /// Frozen in the static constructor, which lets the one brush instance be shared across
        /// threads and elements.
        /// </summary>
        private static Brush _defaultRowForeground = (Brush)new BrushConverter().ConvertFrom("#FF500000");

        private double _bkgdTemp;
        private double _dsk1Temp;
        private double _dsk2Temp;
        private double _ftbTemp;


        /// <summary>
        /// Nesting counter for SuspendChanges and ResumeChanges; _isChangesLocked is true while it
        /// is above zero.
        /// </summary>
        private int _callingFromThisCode = 0;

        /// <summary>
        /// Runs once per process before any pane is created: freezes the shared row brush and loads
        /// the blue arrow cursor stream from the assembly's pack URI.
        /// </summary>
        static SimpleSwitcherPaneView()
        {
            _defaultRowForeground.Freeze();
            _blueArrowCursor = new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/Components.UI.Switcher;component/Cursors/TCBlueSingle.cur", UriKind.RelativeOrAbsolute)).Stream);
        }

        List<int> _registeredMEs = null;

        /// <summary>
        /// Marks the pane as Simple and main before InitializeComponent, so XAML-triggered handlers
        /// already see those values.
        /// </summary>
        public SimpleSwitcherPaneView()
        {
            IsMain = true;

            TheSwitcherViewType = SwitcherViewType.Simple;

            // Subscribed before InitializeComponent so outgoing-message completion is caught even
            // while the rest of setup is pending.
            Switcher.FinishedProcessingMsgs += FinishedProcessingIncXml;

            InitializeComponent();
            // In the designer no view models exist, so all wiring is skipped.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // If the view models already exist, setup runs now; otherwise it runs when
                // Switcher raises SwitcherViewModelsCreated.
                if (Switcher.IsSwitcherViewModelsCreated)
                {
                    InitSwitcherPaneView();
                }
                else
                {
                    Switcher.SwitcherViewModelsCreated += Switcher_SwitcherViewModelsCreated;
                }
                // Runs in both branches and only touches row option controls, so it does not need
                // the view model.
                SetupColorGroupAndMacroLogging();

            }

        }

        private void Switcher_SwitcherViewModelsCreated(object sender, EventArgs e)
        {
            InitSwitcherPaneView();
        }


        /// <summary>
        /// Set up view model info after all view models are created
        /// </summary>
        private void InitSwitcherPaneView()
        {
            // First throws on an empty list; the null check only covers a null first entry, in
            // which case the pane stays unconnected and later handlers return early on a null
            // m_ViewModel.
            SwitcherViewModel foo = Switcher.ListOfTheSwitcherViewModels.First();

            if (foo == null)
            {
                return;
            }

            m_ViewModel = foo;
            IsMain = foo.IsMain;

            // This pane always shows a single row, so both the local count and the shared pane
            // data maximum are forced to 1; SwitcherButtonSetup and RowOptionBindings loop over
            // this count.
            m_NumRows = m_ViewModel.TheSwitcherPaneData.MaxNumRows = 1;

            // Only row A, its sub-grid, its row options and the two DSK controls are supplied to
            // the base setup; every other slot of the four-row layout is null.
            SetupAbstractBase(foo, null, null, null, null, null, UniRowA, null, null, null, UniRowAsub, null, null, null, RowOptions1, null, null, null, DSK1_Control, DSK2_Control, null, null);


            _registeredMEs = new List<int>();

            AttachToShortcuts();
            AttachToStates();

            // Any column property change (name, type and so on) schedules a preset save, but only
            // after the switcher finished loading, so initial population does not trigger saves.
            m_ColumnList.ForEach(col =>
            {
                col.PropertyChanged += (s, e) =>
                {
                    if (Switcher.bFinishedLoading)
                        DeferSaveToPreset();
                };
            });

            // Shortcuts that copy main to PreViz and take PreViz back to main; both go straight to
            // the view model.
            m_ShortCuts.AttachToShortcut("copy_main_to_previz", OnCopyMAME2PreViz);
            m_ShortCuts.AttachToShortcut("copy_previz_to_main", OnCopyPreViz2MAME);

            // Buttons must exist before ConnectViewToViewModel, which maps m_RowControls[0] to the
            // first switcher row and binds the row options to it.
            SwitcherButtonSetup();
            ConnectViewToViewModel(m_ViewModel);

            // The setting is compared case-insensitively with "false"; any other value, including
            // a missing one, keeps the preset docks visible.
            if (string.Equals(FrameWork.Versions.CLR.Access.Setting("/features/preset_docks"), "false", StringComparison.OrdinalIgnoreCase))
            {
                ThePresetDockGrid.Visibility = Visibility.Collapsed;
                PresetDock_Slideout.Visibility = Visibility.Collapsed;
                PresetDock_Slideout_02.Visibility = Visibility.Collapsed;
                Main_Switcher_Area.Margin = new Thickness(0);
            }

            // Lets the pane stop saving presets once session exit begins.
            SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;
        }

        private void TheSwitcherPane_Initialized(object sender, EventArgs e)
        {
            // Initialized can fire more than once; m_Initialized keeps this body to one run.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            if (m_Initialized)
                return;

            m_Initialized = true;

            // M1734
            if (IsMain)
            {
                // On the Z3 product type the bank toggles are collapsed entirely.
                bool isDirectIOEnabled = FrameWork.Versions.CLR.Access.ProductType() == ProductType.Z3;
                banks.Visibility = isDirectIOEnabled ? Visibility.Collapsed : Visibility.Visible;

                Bank1 = bank1;
                // Each bank toggle selects switcher bank 0, 1 or 2 unless Switcher.IgnoreBanks is
                // set, and always keeps the crosspoint pane's bank in step when that pane was
                // found.
                Bank1.Checked += (s, ee) =>
                {
                    if (!Switcher.IgnoreBanks)
                        Switcher.TriggerSwitcherBank(0);
                    if (CpPane != null)
                        CpPane.CpCurrentBank = 0;
                };
                Bank2 = bank2;
                Bank2.Checked += (s, ee) =>
                {
                    if (!Switcher.IgnoreBanks)
                        Switcher.TriggerSwitcherBank(1);
                    if (CpPane != null)
                        CpPane.CpCurrentBank = 1;
                };
                Bank3 = bank3;
                Bank3.Checked += (s, ee) =>
                {
                    if (!Switcher.IgnoreBanks)
                        Switcher.TriggerSwitcherBank(2);
                    if (CpPane != null)
                        CpPane.CpCurrentBank = 2;
                };
                // Clicking an already checked bank is swallowed, so a bank cannot be unchecked by
                // clicking it again.
                bank1.PreviewMouseLeftButtonDown += (s, ee) =>
                {
                    if (bank1.IsChecked.Value)
                        ee.Handled = true;
                };
                bank2.PreviewMouseLeftButtonDown += (s, ee) =>
                {
                    if (bank2.IsChecked.Value)
                        ee.Handled = true;
                };
                bank3.PreviewMouseLeftButtonDown += (s, ee) =>
                {
                    if (bank3.IsChecked.Value)
                        ee.Handled = true;
                };
            }

            // Any non-blank setting, whatever its value, marks the product as having crosspoint
            // outputs.
            numCrosspointOutsStr = FrameWork.Versions.CLR.Access.Setting("/product/num_crosspoint_outputs");

            if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(numCrosspointOutsStr))
            {
                HasCrosspoints = true;
            }

            // Fade to black: with either Shift key down the reverse-auto shortcut fires, otherwise
            // the forward-auto shortcut named in the pane data.
            FTBAction = () =>
            {
                if (null != m_ViewModel && null != m_ShortCuts)
                {
                    bool back =
                        Keyboard.IsKeyDown(Key.LeftShift) ||
                        Keyboard.IsKeyDown(Key.RightShift);
                    m_ShortCuts.TriggerShortcut(back ? m_ViewModel.TheSwitcherPaneData.FTBAutoReverse
                                                    : m_ViewModel.TheSwitcherPaneData.FTBAuto);
                }
            };
            // Ctrl plus take runs the FTB action instead; a plain take fires "<prefix>_take"
            // locally with sender "ui.switcher" and then flashes the background take indicator.
            _takeAction = () =>
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    FTBAction();
                }
                else
                {
                    m_ShortCuts.TriggerShortcut(string.Format("{0}_take", ShortcutPrefix),
                        new ShortcutEventArgs { SenderName = "ui.switcher" }, ShortcutProcessing.Local, true);

                    BkgdHasTaken();
                }
            };

            // Crosspoint products use the shorter 38 row height; this must precede
            // RowOptionBindings, which applies it.
            if (HasCrosspoints)
                ButtonRowHeight = 38;

            // Banks are only shown when visible, with more than one page and at most two sources;
            // 2 pages show two toggles, 3 or 4 pages show three, and other page counts leave
            // visibility as is.
            if (banks.Visibility == Visibility.Visible && Switcher.NumberOfPages != 1 && SourcesCount <= 2)
            {
                // M936 
                if (Switcher.NumberOfPages == 2)
                {
                    bank1.Visibility = Visibility.Visible;
                    bank2.Visibility = Visibility.Visible;
                    bank3.Visibility = System.Windows.Visibility.Collapsed;
                }
                // M938
                else if (Switcher.NumberOfPages == 3)
                {
                    bank1.Visibility = Visibility.Visible;
                    bank2.Visibility = Visibility.Visible;
                    bank3.Visibility = Visibility.Visible;
                }
                // M1119
                else if (Switcher.NumberOfPages == 4)
                {
                    bank1.Visibility = Visibility.Visible;
                    bank2.Visibility = Visibility.Visible;
                    bank3.Visibility = Visibility.Visible;
                }
            }
        }

        private void RowOptionBindings()
        {
            // Each row control gets the current ButtonRowHeight and sits in grid column 1.
            for (int i = 0; i < m_NumRows; i++)
            {
                m_RowControls[i].Height = ButtonRowHeight;
                Grid.SetColumn(m_RowControls[i], 1);
            }

            if (m_RowControls.Count > 0)
            {
                // The rows column follows the first row's MaxWidth and MinWidth, which
                // SwitcherButtonSetup sets from the button count.
                RowsColumn.SetBinding(ColumnDefinition.MaxWidthProperty, new Binding("MaxWidth") { Source = m_RowControls[0], Mode = BindingMode.Default });
                RowsColumn.SetBinding(ColumnDefinition.MinWidthProperty, new Binding("MinWidth") { Source = m_RowControls[0], Mode = BindingMode.Default });
            }

            for (int i = 0; i < AllRowOptions.Count(); i++)
            {
                // Main panes label row 0 with the localized PGM string and later rows with PREV;
                // other panes use letters, e.g. index 1 gives "B".
                AllRowOptions[i].RowLabel = IsMain ? (i == 0 ? LocalizedString.GetStringResource("PgmAllCaps") : LocalizedString.GetStringResource("PrevAllCaps")) : new string((char)('A' + i), 1);
            }
        }

        #region Shortcut Management

        void AttachToShortcuts()
        {
            // Attached once per view-model setup; the handlers currently do nothing with the
            // events.
            m_ShortCuts.AttachToShortcut("cs_shift_changed", OnShortcutCSSHIFTChanged);
            m_ShortCuts.AttachToShortcut("cs_ctrl_changed", OnShortcutCSCTRLChanged);
        }
        #endregion

        #region Fader Bar Conversion

        void AttachToStates()
        {
        }

        #endregion

        private void TheSwitcherPane_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Loaded can fire again when the pane is re-parented; m_Loaded keeps setup to a single
            // run, and a missing view model leaves setup undone.
            if (m_Loaded)
                return;
            m_Loaded = true;

            if (null == m_ViewModel)
                return;

            bool loadedForTheFirstTime = false;
            // A non-main pane shown before its ME tab was ever opened skips the session load;
            // SetupMETab loads it when the tab is first used.
            if (!IsMain && !Switcher.bMETabOpenedFirstTime)
                loadedForTheFirstTime = true;

            SwitcherPaneViewSetup();
            if (!loadedForTheFirstTime)
                LoadSession(SwitcherViewModel.LoadSwitcherXml.FromTCStart);

            Preset_Dock.DockOpenChanged += Preset_Dock_DockOpening;

            // The crosspoint pane lives elsewhere in the same window, so it is looked up by name
            // rather than referenced from XAML.
            theRoot = this.GetParentWindow();
            CpPane = (CrosspointPane)LogicalTreeHelper.FindLogicalNode(theRoot, "CpPane1");
        }

        private void SwitcherPaneViewSetup()
        {
            // Subscribes to effect-load notifications so transitions and LiveSets whose file path
            // matches can show a loading animation.
            Switcher.SwitcherEffectLoadedEvent += Switcher_SwitcherEffectLoadedEvent;

            Brush[] rowforegrounds = 
                new Brush[] 
                { 
                    GetRowAForeground(this),  
                    GetRowBForeground(this), 
                    GetRowCForeground(this), 
                    GetRowDForeground(this) 
                };

           // Applies the four attached row brushes to as many row controls as exist, e.g. one row
           // gets only the row A brush.
           for (int i = 0; i < Math.Min(rowforegrounds.Count(), m_RowControls.Count()); ++i)
            {
                ((UserControl)(object)m_RowControls[i]).Foreground = rowforegrounds[i];
            }

           // Deferred save: the session XML is rebuilt without marking a new preset;
           // DeferSaveToPreset is the only caller that arms it.
           m_DeferSaveToPresetAction = DeferredAction.Create(() =>
           {
               m_ViewModel.SaveSession(SwitcherViewModel.IsNewPreset.No, SimulatedInputData.SaveSourceAsInputName.Yes);
           });

            // M1654
            Preset_Dock.Visibility = Visibility.Visible;
            Tab_Background_new.Visibility = Visibility.Visible;
          
            // On every product type except M2_bb a right click on the main grid opens the context
            // menu of the button under the mouse.
            if (FrameWork.Versions.CLR.Access.ProductType() != ProductType.M2_bb)
            {
                MainGrid.MouseRightButtonDown += OnMainGridMouseRightButtonDown;
            }
        } 
        #region FinishedProcessingIncXml
        private void FinishedProcessingIncXml(object sender, FinishedProcessingMsgsEventArgs e)
        {
            // Only outgoing message batches matter; once one finishes, a pending PreLoad flag on
            // the outgoing data is cleared.
            if (e.Direction != ProcessSourceChanges.xml_direction.Outgoing) return;
            if (m_ViewModel == null) return;
            if (m_ViewModel.TheSwitcherPaneData.OutSimInpData.PreLoad)
            {
                // The flag change is wrapped in Begin/FinishChangesSilently so clearing it does
                // not itself send another outgoing message.
                SwitcherOutXmlMsg.BeginChanges();
                m_ViewModel.TheSwitcherPaneData.OutSimInpData.PreLoad = false;
                SwitcherOutXmlMsg.FinishChangesSilently();
            }
        }
        #endregion

        private void ConnectViewToViewModel(SwitcherViewModel svm)
        {
            // Called at startup and from SetupMETab; SetupMETab removes the handlers added here
            // first, so each += needs a matching -= there.
            m_ViewModel = svm;

            Preset_Dock.Model = m_ViewModel.MemPresetDockModel;

            m_ViewModel.MemPresetDockModel.MemPresetSaveRequest += OnMemPresetSave;
            m_ViewModel.MemPresetDockModel.MemPresetLoadRequest += OnMemPresetLoad;
            m_ViewModel.MemPresetDockModel.MemPresetRequestDefault += OnMemPresetDefault;

            // Non-main panes watch the shared ME preview data, outgoing side directly and incoming
            // side through its Twin.
            if (!IsMain)
            {
                m_ViewModel.TheSwitcherPaneData.OutSimInpData.LookAheadPreview = Switcher.AllSimulatedInputData[eSimInpDataType.ME_PREVIEW];
                m_ViewModel.TheSwitcherPaneData.IncSimInpData.LookAheadPreview = Switcher.AllSimulatedInputData[eSimInpDataType.ME_PREVIEW].Twin;
            }

            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SetupLookAheadPreview();
            m_ViewModel.TheSwitcherPaneData.Composition = m_ViewModel.Composition;
            m_ViewModel.ConnectedToSwitcherView = true;

            m_ViewModel.ForcePresetSaveChanged += ViewModelForcePresetSaveChanged;
            m_ViewModel.NotifyViewToSave += ViewModelNotifyToSave;
            m_ViewModel.UnLoadPreset += ViewModelUnLoadPreset;

            m_ViewModel.BkgdHasTakenChanged += BkgdHasTakenChanged;

            // The single row control is fed by the view model's first switcher row.
            MapSwitcherRow((IViewSwitcherRow)(object)m_RowControls[0], m_ViewModel.ListOfSwitcherRows[0]);

            // Order matters: sources, background, DSKs, row options, then delegate state
            // shortcuts; the macro logging list is cleared before it is rebuilt so names from a
            // previous view model do not stay.
            SourcesChangesSetup();
            BKGDSetup();
            DSKsSetup();

            RowOptionsSetup();

            TransitionDelegateMEChangedSetup();

            FXViewClearShortCutsMacroLogging();
            FXViewPrepareShortCutsMacroLogging();
        }

        private void MapSwitcherRow(IViewSwitcherRow TargetSwitcherRow, SwitcherRow SourceSwitcherRow)
        {
            TargetSwitcherRow.ViewModelSwitcherRow = SourceSwitcherRow;
        }

        private void RowOptionsSetup()
        {
            // Without row models there is nothing to bind, so the row options keep their previous
            // model.
            if (m_ViewModel.TheSwitcherPaneData.RowModels.Count() == 0) return;

            var newRowOptionsCntrl = AllRowOptions.ElementAt(0);
            // Set the model for RowOptions to the ViewModel.ButtonRowModel
            var rowOptionsModel = m_ViewModel.TheSwitcherPaneData.RowModels[0];
            newRowOptionsCntrl.Model = rowOptionsModel;

            // For every pane type except PreViz the button row's group color follows the row
            // options model one-way.
            if (m_ViewModel.SwitcherPaneType != eSwitcherPaneType.PreViz)
            {
                m_RowControls[0].SetBinding(SwitcherButtonRow.GroupColorProperty, new Binding("GroupColor") { Source = rowOptionsModel, Mode = BindingMode.OneWay });
            }
        }

        internal void ResetColorGroupsToDefaults()
        {
            m_ViewModel.ResetColorGroupsToDefaults();
        }


        private void BKGDSetup()
        {

            // The rocker control from XAML becomes the background DSK; BKGDControlSetup must run
            // before UpdateMode, and the rocker's model is the first DSK in the pane data.
            this.RockerDsk = TheRockerDSK;

            BKGDControlSetup();
            UpdateMode(); // Set up the Mode from the model after BKGDControl has been initialized.
            RockerDsk.Model = m_ViewModel.TheSwitcherPaneData.DSKs.First();

            SubscribeToBKGDEvents();
        }

        internal void SubscribeToBKGDEvents()
        {
            // Every background transition, take, auto-take or positioning change leads to
            // DeferSaveToPreset; UnSubscribeToBKGDEvents must remove the same four handlers.
            BackgroundDsk.Transition.Changed += Transition_Changed;
            BackgroundDsk.TBar.TakePushed += DSK_TakePushed;
            BackgroundDsk.TBar.AutoTakePushed += TBar_AutoTakePushed;
            BackgroundDsk.Positioning.Changed += Positioning_Changed;
        }

        internal void UnSubscribeToBKGDEvents()
        {
            BackgroundDsk.Transition.Changed -= Transition_Changed;
            BackgroundDsk.TBar.TakePushed -= DSK_TakePushed;
            BackgroundDsk.TBar.AutoTakePushed -= TBar_AutoTakePushed;
            BackgroundDsk.Positioning.Changed -= Positioning_Changed;
        }

        void Transition_Changed(object sender, TransitionChangeEventArgs e)
        {
            // The three handlers below share one rule: while the ME tab index is changing no save
            // is scheduled, since the change itself would be written into the wrong preset.
            if (SwitcherViewModel.IsMETabIndexChanging)
                return;

            DeferSaveToPreset();
        }

        void TBar_AutoTakePushed(object sender, TBarEventArgs e)
        {
            if (SwitcherViewModel.IsMETabIndexChanging)
                return;

            DeferSaveToPreset();
        }

        void Positioning_Changed(object sender, PositioningChangedEventArgs e)
        {
            if (SwitcherViewModel.IsMETabIndexChanging)
                return;

            DeferSaveToPreset();
        }

        internal void BKGDControlSetup()
        {
            // Name and view-state key for the rocker, then it stretches to fill grid column 3.
            RockerDsk.Name = "LiveSet_BKGD_Toggle_Control";
            ViewStateManager.SetName(RockerDsk, "comapct_background_transition");

            RockerDsk.HorizontalAlignment = HorizontalAlignment.Stretch;
            RockerDsk.VerticalAlignment = VerticalAlignment.Stretch;
            
            Grid.SetColumn(RockerDsk, 3);
        }

        private void DSKsSetup()
        {
            // Main panes use Switcher.iMain_num_dsks and other panes Switcher.iME_num_dsks; DSK1
            // needs at least one and DSK2 at least two.
            if ((IsMain && Switcher.iMain_num_dsks > 0) || (!IsMain && Switcher.iME_num_dsks > 0))
            {
                // set the dsk1 source box
                if (IsMain)
                {
                    //1st svm
                    Switcher.ListOfTheSwitcherViewModels.Take(1).ForEach(SwitViewModel =>
                    {
                        // The main pane's DSK1 combobox is handed to the first view model's DSK at
                        // index 1; the else branch gives it to every other view model.
                        SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(1).DSKSourceCombobox = DSK1_Control.DSK_Source_Combobox;
                    });
                }
                else
                {

                    Switcher.ListOfTheSwitcherViewModels.Skip(1).ForEach(SwitViewModel =>
                    {
                        SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(1).DSKSourceCombobox = DSK1_Control.DSK_Source_Combobox;
                    });
                }

                // DSK index 0 is the background, so DSK1 uses index 1 and DSK2 index 2.
                DSK1_Control.Model = m_ViewModel.TheSwitcherPaneData.DSKs[1];
                // Pane type value 0 gets "DSK 1", any other type "KEY 1"; DSK1 defaults to the
                // Stills column, DSK2 to Titles.
                DSK1_Control.Title = ((int)m_ViewModel.SwitcherPaneType == 0 ? "DSK " + (1) : "KEY " + (1));
                DSK1_Control.Model.DefaultSource = SwitcherColumn.Stills;
                DSK1_Control.Model.SwitcherPane = m_ViewModel;

                if (IsMain)
                {
                    // The main switcher area needs room for the DSK1 control.
                    Main_Switcher_Area.MinHeight = 158;
                }
            }

            if ((IsMain && Switcher.iMain_num_dsks > 1) || (!IsMain && Switcher.iME_num_dsks > 1))
            {
                // set the dsk2 source box
                if (IsMain)
                {

                    Switcher.ListOfTheSwitcherViewModels.Take(1).ForEach(SwitViewModel =>
                    {
                        SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(2).DSKSourceCombobox = DSK2_Control.DSK_Source_Combobox;
                    });
                }
                else
                {
                    Switcher.ListOfTheSwitcherViewModels.Skip(1).ForEach(SwitViewModel =>
                    {
                        SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(2).DSKSourceCombobox = DSK2_Control.DSK_Source_Combobox;
                    });

                }
                DSK2_Control.Model = m_ViewModel.TheSwitcherPaneData.DSKs[2];
                DSK2_Control.Title = ((int)m_ViewModel.SwitcherPaneType == 0 ? "DSK " + (2) : "KEY " + (2));
                DSK2_Control.Model.DefaultSource = SwitcherColumn.Titles;
                DSK2_Control.Model.SwitcherPane = m_ViewModel;
            }

            DsksEventSubscribeSetup();
        }

        private void DsksEventSubscribeSetup()
        {
            // DSK1 is always subscribed and DSK2 whenever the control exists, even if its model
            // was never assigned in DSKsSetup.
            SubscribeToDSKEvents(DSK1_Control);

            if (DSK2_Control != null)
                SubscribeToDSKEvents(DSK2_Control);
        }

        private void DsksEventUnSubsribeSetup()
        {
            UnSubscribeToDSKEvents(DSK1_Control);

            if (DSK2_Control != null)
                UnSubscribeToDSKEvents(DSK2_Control);
        }

        internal void SubscribeToDSKEvents(CompactDSK DSKCntrl)
        {
            DSKCntrl.Model.Transition.Changed += Transition_Changed;
            DSKCntrl.Model.TBar.TakePushed += DSK_TakePushed;
            DSKCntrl.Model.TBar.AutoTakePushed += TBar_AutoTakePushed;
            DSKCntrl.Model.Positioning.Changed += Positioning_Changed;
            DSKCntrl.Model.PositioningStarted += DSK_PositioningOpened;
            DSKCntrl.Model.PositioningEnded += DSK_PositioningClosed;

            // Each call adds the row options positioning handler to every row model again, once
            // per DSK control, so subscribe and unsubscribe calls must stay paired.
            m_ViewModel.TheSwitcherPaneData.RowModels.ForEach(rom =>
            {
                rom.PositioningStarted += RowOptions_DSK_PositioningOpened;
            });

        }

       
        internal void UnSubscribeToDSKEvents(CompactDSK DSKCntrl)
        {
            DSKCntrl.Model.Transition.Changed -= Transition_Changed;
            DSKCntrl.Model.TBar.TakePushed -= DSK_TakePushed;
            DSKCntrl.Model.TBar.AutoTakePushed -= TBar_AutoTakePushed;
            DSKCntrl.Model.Positioning.Changed -= Positioning_Changed;
            DSKCntrl.Model.PositioningStarted -= DSK_PositioningOpened;
            DSKCntrl.Model.PositioningEnded -= DSK_PositioningClosed;

            m_ViewModel.TheSwitcherPaneData.RowModels.ForEach(rom =>
            {
                rom.PositioningStarted -= RowOptions_DSK_PositioningOpened;
            });

        }

        private void SourcesChangesSetup()
        {
            // Incoming data drives the buttons and T-bars; outgoing data is only inspected.
            m_ViewModel.TheSwitcherPaneData.IncSimInpData.SimulatedInputDataChanged += IncSimInpData_SimulatedInputDataChanged;
            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SimulatedInputDataChanged += OutSimInpData_SimulatedInputDataChanged;
        }

        private void IncSimInpData_SimulatedInputDataChanged(object sender, SimulatedInputDataChangedEventArgs e)
        {

            // The handler may be raised off the UI thread; the body runs through InvokeIfNecessary
            // with the new and previous value dictionaries.
            this.InvokeIfNecessary(new System.Action<Dictionary<eSimInpDataChanged, IValueWrapper>,Dictionary<eSimInpDataChanged, IValueWrapper>>((NewValues, PrevValues) =>
            {

                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceASource, out ValueWrapper<string> Source0))
                {
                    var Value = Source0.Value;
                    // Source A maps to row control 0; with IP sources the whole current button
                    // page is redrawn instead of one row.
                    int Index = 0x0; // M501
                    if (Switcher.IPSourcesExist)
                        ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, true);
                    else
                        UpdateSwitcherButtonUIByIndex(Value, Index);

                    // When source A changes outside a background auto, the button fade is redrawn
                    // from the current background T-bar position.
                    if (!m_ViewModel.TheSwitcherPaneData.IncSimInpData.IsBKGDAUTOing)
                    {
                        BKGDTBarChanged(m_ViewModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.Value);
                    }
                }

                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceBSource, out Source0))
                {
                    var Value = Source0.Value;
                    int Index = 0x1; // M501
                    if (Switcher.IPSourcesExist)
                        ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, true);
                    else
                        UpdateSwitcherButtonUIByIndex(Value, Index);
                }

                // Sources C and D map to rows 2 and 3; besides the toggle, the row's active
                // indicator is cleared.
                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceCSource, out Source0))
                {
                    
                    var Value = Source0.Value;
                    int Index = 2; // M501
                    UpdateSwitcherButtonUIByIndex(Value, Index);
                    ClearActiveIndicatiorSwitcherBtn(Index);
                }

                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceDSource, out Source0))
                {
                    var Value = Source0.Value;
                    int Index = 3; // M501
                    UpdateSwitcherButtonUIByIndex(Value, Index);
                    ClearActiveIndicatiorSwitcherBtn(Index);
                }

                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarPos, out ValueWrapper<string> TBarPos))
                {
                    var TBarPosVal = TBarPos.Value;
                    if (TBarPosVal.IsNOTNullOrEmptyOrEmptySpace())
                    {
                        // The position arrives as text; only the part before the first comma is
                        // parsed with invariant culture, e.g. "0.25,1" gives 0.25.
                        var newTBarVal = Convert.ToDouble(TBarPosVal.Split(',')[0], CultureInfo.InvariantCulture);
                        BKGDTBarChanged(newTBarVal);
                        DeferSaveToPreset();
                    }
                }

                // DSK1, DSK2 and FTB positions arrive as doubles and each also schedules a preset
                // save.
                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarPos, out ValueWrapper<double> Dsk1TBarPos))
                {
                    double? newDsk1TBarValue = Dsk1TBarPos.Value;
                    DSK1TBarChanged(newDsk1TBarValue.Value);
                    DeferSaveToPreset();
                }

                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarPos, out ValueWrapper<double> Dsk2TBarPos))
                {
                    double? newDsk2TBarValue = Dsk2TBarPos.Value;
                    DSK2TBarChanged(newDsk2TBarValue.Value);
                    DeferSaveToPreset();
                }

                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.FtbTBarPos, out ValueWrapper<double> FtbTBarPos))
                {
                    double? newFtbTBarValue = FtbTBarPos.Value;
                    FTBTBarChanged(newFtbTBarValue.Value);
                    DeferSaveToPreset();
                }

                // Needs both new and previous background speed; the part before a comma is parsed
                // when a comma is present.
                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out ValueWrapper<string> newBKGDTBarSpd) 
                    && PrevValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out ValueWrapper<string> prevBKGDTBarSpd))
                {
                    var iSwMode = m_ViewModel.TheSwitcherPaneData.SwitcherPaneMode;
                    if (iSwMode == SwitcherConfigurationMode.Dsk)
                    {
                        var newValue = Convert.ToDouble(newBKGDTBarSpd.Value.Contains(",") ? newBKGDTBarSpd.Value.Split(',')[0] : newBKGDTBarSpd.Value);
                        var prevValue = Convert.ToDouble(prevBKGDTBarSpd.Value.Contains(",") ? prevBKGDTBarSpd.Value.Split(',')[0] : prevBKGDTBarSpd.Value);
                        // In Dsk mode, a speed that drops to 0 from non-zero means an auto has
                        // ended: buttons are reset, the page redrawn and the view model checks the
                        // auto completed.
                        if (newValue == 0 && prevValue != 0)
                        {
                            ResetSwitcherButtons();
                            ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, true);
                            m_ViewModel.VerifyAutoCompletion();
                        }
                    }
                }

            }), e.DataChanged, e.PreviousData);
        }

        private void OutSimInpData_SimulatedInputDataChanged(object sender, SimulatedInputDataChangedEventArgs e)
        {
            var dict = e.DataChanged;
            // Source keys and the background position take precedence; only when all are absent
            // are the DSK and FTB position keys read, and the per-layer speed keys only when the
            // background speed key is also absent.
            if (!dict.TryGetWrappedValue(eSimInpDataChanged.SourceASource, out ValueWrapper<string> srcAStr) &&
                  !dict.TryGetWrappedValue(eSimInpDataChanged.SourceBSource, out ValueWrapper<string> srcBStr) &&
                    !dict.TryGetWrappedValue(eSimInpDataChanged.SourceCSource, out ValueWrapper<string> srcCStr) &&
                      !dict.TryGetWrappedValue(eSimInpDataChanged.SourceDSource, out ValueWrapper<string> srcDStr) &&
                        !dict.TryGetWrappedValue(eSimInpDataChanged.Dsk1Source, out ValueWrapper<string> dsk1Src) &&
                          !dict.TryGetWrappedValue(eSimInpDataChanged.Dsk2Source, out ValueWrapper<string> dsk2Src) &&
                            !dict.TryGetWrappedValue(eSimInpDataChanged.Dsk3Source, out ValueWrapper<string> dsk3Src) &&
                              !dict.TryGetWrappedValue(eSimInpDataChanged.Dsk4Source, out ValueWrapper<string> dsk4Src) &&
                                !dict.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarPos, out ValueWrapper<string> posStr))
            {
                if (dict.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarPos, out ValueWrapper<double> ValueDsk1Pos))
                {
                    double newTBarVal = ValueDsk1Pos.Value;
                }
                else if (dict.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarPos, out ValueWrapper<double> ValueDsk2Pos))
                {
                    double newTBarVal = ValueDsk2Pos.Value;
                }
                else if (dict.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarPos, out ValueWrapper<double> ValueDsk3Pos))
                {
                    double newTBarVal = ValueDsk3Pos.Value;
                }
                else if (dict.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarPos, out ValueWrapper<double> ValueDsk4Pos))
                {
                    double newTBarVal = ValueDsk4Pos.Value;
                }
                else if (dict.TryGetWrappedValue(eSimInpDataChanged.FtbTBarPos, out ValueWrapper<double> ValueFtbPos))
                {
                    double newTBarVal = ValueFtbPos.Value;
                }
                else if (!dict.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out ValueWrapper<string> BkgdSpd))
                {
                    if (dict.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarSpd, out ValueWrapper<double> ValueDsk1Spd))
                    {
                        double newVal = ValueDsk1Spd.Value;
                    }
                    else if (dict.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarSpd, out ValueWrapper<double> ValueDsk2Spd))
                    {
                        double newVal = ValueDsk2Spd.Value;
                    }
                    else if (dict.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarSpd, out ValueWrapper<double> ValueDsk3Spd))
                    {
                        double newVal = ValueDsk3Spd.Value;
                    }
                    else if (dict.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarSpd, out ValueWrapper<double> ValueDsk4Spd))
                    {
                        double newVal = ValueDsk4Spd.Value;
                    }
                    else if (dict.TryGetWrappedValue(eSimInpDataChanged.FtbTBarSpd, out ValueWrapper<double> ValueFtbSpd))
                    {
                        double newVal = ValueFtbSpd.Value;

                    }
                }
            }
        }

        /// <summary>
        /// Event-handler forms of the T-bar updates, taking the new position from the event
        /// arguments.
        /// </summary>
        public void BKGD_TBar_Changed(object sender, PositionValueEventArgs e)
        {
            BKGDTBarChanged(e.dNewValue);
        }

        public void DSK1TBarChanged(object sender, PositionValueEventArgs e)
        {
            DSK1TBarChanged(e.dNewValue);
        }

        public void DSK2TBarChanged(object sender, PositionValueEventArgs e)
        {
            DSK2TBarChanged(e.dNewValue);
        }

        public void FTBTBarChanged(object sender, PositionValueEventArgs e)
        {
            FTBTBarChanged(e.dNewValue);
        }

        /// <summary>
        /// Matches each pair's key against the shortcut names of background, DSK1, DSK2 and FTB;
        /// unmatched names are ignored.
        /// </summary>
        public void SetTBarVisuals(params KeyValuePair<string, double>[] plist)
        {
            foreach (var pair in plist)
            {
                var ShortcutName = pair.Key;
                var NewValue = pair.Value;
                if (m_ViewModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName.Equals(ShortcutName))
                {
                    BKGDTBarChanged(NewValue);
                }
                else if (m_ViewModel.TheSwitcherPaneData.DSK1_DSK_ShortCutName.Equals(ShortcutName))
                {
                    DSK1TBarChanged(NewValue);
                }
                else if (m_ViewModel.TheSwitcherPaneData.DSK2_DSK_ShortCutName.Equals(ShortcutName))
                {
                    DSK2TBarChanged(NewValue);
                }
                else if (m_ViewModel.TheSwitcherPaneData.FTB_DSK_ShortCutName.Equals(ShortcutName))
                {
                    FTBTBarChanged(NewValue);
                }
            }
        }

        /// <summary>
        /// Background T-bar visual: the button coming off fades and the one coming on shows
        /// progress, e.g. 0.25 gives opacity 0.75 and progress 25.
        /// </summary>
        private void BKGDTBarChanged(double dNewValue)
        {
            // The save is queued on the UI thread, while the visual update below runs on the
            // calling thread.
            this.BeginInvokeIfNecessary(newValue => DeferSaveToPreset(), dNewValue);
            ResetSwitcherButtons();
            var btn = GetSwitcherButtonComingOFF();
            var newbtn = GetSwitcherButtonComingON();

            // Without a checked button or a button matching incoming source B no fade can be
            // drawn; all buttons are still reset above.
            if (btn == null || newbtn == null)
                return;

            var wtf1 = btn.Template.FindName("On", btn) as Grid;
            if (wtf1 != null)
                wtf1.Opacity = 1.0 - dNewValue;

            var pb = (newbtn.Template.FindName("SwitcherButtonProgress", newbtn) as ProgressBar);
            if (pb != null)
            {
                // At exactly 0 the progress bar hides; any other value shows it scaled to 0-100.
                if (dNewValue == 0)
                    pb.Visibility = Visibility.Collapsed;
                else
                {
                    pb.Visibility = Visibility.Visible;
                    pb.Value = (dNewValue * 100);
                }
            }
        }

        /// <summary>
        /// DSK T-bar changes are queued to the UI thread and skipped when the control or its model
        /// is missing.
        /// </summary>
        private void DSK1TBarChanged(double dNewValue)
        {
            this.BeginInvokeIfNecessary(NewValue =>
            {
                if (DSK1_Control != null && DSK1_Control.Model != null)
                    DSK_TBar_Changed(NewValue, DSK1_Control.Model.LayerIndex, DSK1_Control.Model.LayerPrefix.ToString());
            }, dNewValue);
        }

        private void DSK2TBarChanged(double dNewValue)
        {
            this.BeginInvokeIfNecessary(NewValue =>
            {
                if (DSK2_Control != null && DSK2_Control.Model != null)
                    DSK_TBar_Changed(NewValue, DSK2_Control.Model.LayerIndex, DSK2_Control.Model.LayerPrefix.ToString());

            }, dNewValue);
        }

        /// <summary>
        /// FTB uses the pane data's FTB index and FTB shortcut name instead of a DSK control.
        /// </summary>
        private void FTBTBarChanged(double dNewValue)
        {
            this.BeginInvokeIfNecessary(NewValue =>
            {
                DSK_TBar_Changed(NewValue,
                                m_ViewModel.TheSwitcherPaneData.iFTBIndex,
                                m_ViewModel.TheSwitcherPaneData.FTB_DSK_ShortCutName);
            }, dNewValue);
        }

        private void FTB_Btn_Click(object sender, RoutedEventArgs e)
        {
            FTBBtnAction(sender, e);
        }

        private void FTB_Btn_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FTBBtnAction(sender, e);
        }

        /// <summary>
        /// On bIs460AndAbove products FTB fires only with Ctrl held; on older products any press
        /// fires it and records the pulse button.
        /// </summary>
        private void FTBBtnAction(object sender, RoutedEventArgs e)
        {
            if (m_ViewModel.TheSwitcherPaneData.bIs460AndAbove)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    FTBAction();
                    e.Handled = true;
                }
            }
            else
            {
                FTBpulseBtn = sender as PulseButton;
                FTBAction();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Updates the view model's DSK progress bar for a 1-based overlay index, e.g. iIndex 2
        /// reads OverlayDsks[1], the DSK at pane index 2.
        /// </summary>
        private void DSK_TBar_Changed(double dTBarValue, int iIndex, string ShortcutName)
        {
            bool isFTB = ShortcutName.Equals(m_ViewModel.TheSwitcherPaneData.FTB_DSK_ShortCutName);
            var FirstDelSel = GetFirstSelectedTransDelegate();
            // The FTB shortcut passes the guard but gets a null model, so FTB never updates a DSK
            // progress bar here.
            if (isFTB || (iIndex > 0 && iIndex <= OverlayDsks.Count() && OverlayDsks[iIndex - 1] != null))
            {
                var DskModel = isFTB ? null : (DskModel)OverlayDsks[iIndex - 1];
                // An EFFECT transition is left alone while an FX view auto is running.
                if (DskModel != null && !(DskModel.TransitionType == eTransitionTypes.EFFECT && m_ViewModel.FxViewAction == FXViewEventArgs.FXViewAction.AutoStarted))
                {
                    m_ViewModel.UpdateDSKsPrgBar(iIndex, dTBarValue);
                }
            }

            // With no selected transition delegate Switcher.DebuggerBreak is called; the save is
            // scheduled either way.
            if (!FirstDelSel.IsNOTNullOrEmptyOrEmptySpace())
                Switcher.DebuggerBreak();

            DeferSaveToPreset();
        }

        // Keeps track of the TBAR positions when the
        // mouse button is pressed down
        private void Tbar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Snapshots background, DSK1, DSK2 and FTB positions when a T-bar press starts; DSK2
            // only when the pane has more than two DSKs.
            if (m_ViewModel != null)
            {
                _bkgdTemp = m_ViewModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.Value;
                _dsk1Temp = m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(DSK1_Control.Model.LayerIndex);

                if (AllDsks.Count() > 2)
                    _dsk2Temp = m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(DSK2_Control.Model.LayerIndex);

                _ftbTemp = m_ViewModel.TheSwitcherPaneData.IncSimInpData.FTBTBarPosition;
            }
        }

        private void Zoom_Grid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right-button press on the zoom grid takes the same snapshot.
            Grid zoomGrid = sender as Grid;
            bool isRightButtonPressed = e.RightButton == MouseButtonState.Pressed;

            if (null != zoomGrid && isRightButtonPressed)
            {
                Tbar_MouseDown(null, e);
            }
        }

        private void Zoom_Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (m_ViewModel == null) return;

            // Shift plus a left double click on the zoom grid cuts the LiveSet T-bar to position
            // 0.
            if ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) &&
                e.LeftButton == MouseButtonState.Pressed && e.ClickCount == 2)
            {
                m_ViewModel.LiveSetTBarCut(m_ViewModel.TheSwitcherPaneData.OutSimInpData, 0, 0, 0);
            }
        }

        private void Tbar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Without Shift or Ctrl alone, PageUp and PageDown are swallowed and return early, and
            // the Up and Down arrows are swallowed too.
            if (e.KeyboardDevice.Modifiers != ModifierKeys.Shift
                && e.KeyboardDevice.Modifiers != ModifierKeys.Control
                && e.Key != Key.LeftShift
                && e.Key != Key.RightShift
                && e.Key != Key.LeftCtrl
                && e.Key != Key.RightCtrl)
            {
                if (e.Key == Key.Prior || e.Key == Key.Next)
                {
                    e.Handled = true;
                    return;
                }

                if (e.Key == Key.Down || e.Key == Key.Up)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Shortcut handlers: main to PreViz sends the current state, PreViz to main performs the
        /// PreViz take.
        /// </summary>
        public void OnCopyMAME2PreViz(object sender, ShortcutEventArgs e)
        {
            m_ViewModel.SendToPreViz();
        }

        public void OnCopyPreViz2MAME(object sender, ShortcutEventArgs e)
        {
            m_ViewModel.PreVizTAKE();
        }

        private void OnShortcutCSSHIFTChanged(object sender, ShortcutEventArgs e)
        {

        }

        private void OnShortcutCSCTRLChanged(object sender, ShortcutEventArgs e)
        {

        }

        #region Control API

        /// <summary>
        /// Prepare a List of Shortcuts which need to be
        /// logged by the MacroController
        /// </summary>
        private void FXViewPrepareShortCutsMacroLogging()
        {
   
            // Color Groups
            new List<String>() { "_a", "_b", "_c", "_d" }
            .Take(IsMain ? 2 : 4).ForEach(row => ListOfShrtCuts4MacroLogging.Add(SwitcherName + row + "_select_color_group"));

            // Rows Options
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_a_row_named_input");
            // Row names for a to d, plus delegate, data entry, goto top/bottom and background/FTB
            // take and auto names make 32 more entries, so the list holds 34 names on a main pane
            // and 36 otherwise.
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_a_row");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_b_row_named_input");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_b_row");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_c_row_named_input");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_c_row");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_d_row_named_input");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_d_row");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_delegate");


            // DataEntry
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk1_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk2_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk3_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk4_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_value");

            // GotoTop
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_goto_top");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk1_goto_top");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk2_goto_top");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk3_goto_top");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk4_goto_top");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_goto_top");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk1_goto_bottom");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk2_goto_bottom");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk3_goto_bottom");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk4_goto_bottom");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_goto_bottom");

            // BKGD
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_take");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_auto");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_reversed_auto");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_auto");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_take");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_reversed_auto");
        }

        private void FXViewClearShortCutsMacroLogging()
        {
            // Cleared before each rebuild so a view-model change does not leave duplicate names.
            ListOfShrtCuts4MacroLogging.Clear();
        }


        /// <summary>
        /// Disable at start of preview, for Color Groups of the current switcher preview pane only
        /// </summary>
        private void FXViewDisableColorGroupsForCurrent()
        {
            // Marks rows 0 and 1, and for non-main panes rows 2 and 3, as in FX view mode; the row
            // list must hold that many rows.
            m_ViewModel.ListOfSwitcherRows[0].IsInFXViewMode = true;
            m_ViewModel.ListOfSwitcherRows[1].IsInFXViewMode = true;
            if (!IsMain)
            {
                m_ViewModel.ListOfSwitcherRows[2].IsInFXViewMode = true;
                m_ViewModel.ListOfSwitcherRows[3].IsInFXViewMode = true;
            }
        }

        /// <summary>
        /// Enable at end of preview
        /// </summary>
        private void FXViewEnableColorGroupsForCurrent()
        {
            m_ViewModel.ListOfSwitcherRows[0].IsInFXViewMode = false;
            m_ViewModel.ListOfSwitcherRows[1].IsInFXViewMode = false;
            if (!IsMain)
            {
                m_ViewModel.ListOfSwitcherRows[2].IsInFXViewMode = false;
                m_ViewModel.ListOfSwitcherRows[3].IsInFXViewMode = false;
            }
        }

        /// <summary>
        /// Turn off logging for the listed shortcuts that support it, drop the others from the list,
        /// then put the controls into preview mode.
        /// </summary>
        private void FXViewDisableMacroLogging()
        {
            // Iterates a copy because names without logging support are removed from the live list
            // inside the loop.
            new List<String>(ListOfShrtCuts4MacroLogging).ForEach(shortcut =>
            {
                var trippleFeatures = Components.UI.Shortcuts.Shortcuts.GetShortcuts().FindShortcutHandlerPair(shortcut, true);
                if(null != trippleFeatures && trippleFeatures.Properties.SupportsLogging)
                {
                    trippleFeatures.UpdateShortcutPropertieLogging(false);
                }
                else
                {
                    ListOfShrtCuts4MacroLogging.Remove(shortcut);
                }
            });

            // After logging is off, the view model, background DSK, FX mix model, row models and
            // DSKs all enter preview mode.
            m_ViewModel.PreviewMode = true;
            BackgroundDsk.PreviewMode = true;
            m_ViewModel.TheSwitcherPaneData.FXMIXModel.PreviewMode = true;
            m_ViewModel.TheSwitcherPaneData.RowModels.ForEach(rowOpt =>
            {
                rowOpt.PreviewMode = true;
            });
            m_ViewModel.TheSwitcherPaneData.DSKs.ForEach(dsk =>
            {
                dsk.PreviewMode = true;
            });
        }

        /// <summary>
        /// After All Preview-Controls had been setup, Disable the Preview-Mode so
        /// Shortcuts and Controls will be working again.
        /// </summary>
        private void FXViewEnableMacroLogging()
        {
            // Only names still in the list are re-enabled, i.e. those that supported logging when
            // it was disabled.
            ListOfShrtCuts4MacroLogging.ForEach(shortcut =>
            {
                var trippleFeatures = Components.UI.Shortcuts.Shortcuts.GetShortcuts().FindShortcutHandlerPair(shortcut, true);
                if (null != trippleFeatures)
                {
                    trippleFeatures.UpdateShortcutPropertieLogging(true);
                }
            });

            m_ViewModel.PreviewMode = false;
            BackgroundDsk.PreviewMode = false;
            m_ViewModel.TheSwitcherPaneData.FXMIXModel.PreviewMode = false;
            m_ViewModel.TheSwitcherPaneData.RowModels.ForEach(rowOpt =>
            {
                rowOpt.PreviewMode = false;
            });
            m_ViewModel.TheSwitcherPaneData.DSKs.ForEach(dsk =>
            {
                dsk.PreviewMode = false;
            });
        }
        #endregion

        private void RowOptions_DSK_PositioningOpened(object sender, EventArgs e)
        {
        }

        private void ResetTBarSpeedForIncLookAheadPreview(double? TBarSpeed, string Value)
        {
            // The look-ahead background speed is cleared silently when the new text is exactly
            // "0.000000" and the speed is not 0; a null speed also counts as not 0.
            if (TBarSpeed != 0x0 && Value.Equals("0.000000"))
            {
                SwitcherOutXmlMsg.BeginChanges();
                m_ViewModel.TheSwitcherPaneData.IncSimInpData.LookAheadPreview.BKGDTBarSpeedDbl = 0;
                SwitcherOutXmlMsg.FinishChangesSilently();
            }
        }

        private void UpdateIncomingLookAheadPreviewSources(SimInpDataChangedEventArgs e, int Index)
        {
            // Source A or B values that match the input number of a column other than Audio or
            // Count may update the outgoing source; the button row is updated in every case.
            var Value = (string)e.value;
            if ((Index == 0x0 || Index == 0x1))
            {
                if (m_ColumnList.Any(col => col.Type != ColumnType.Audio && col.Type != ColumnType.Count && col.SwitcherInputNumber.ToString().Equals(Value)))
                {
                    m_ViewModel.CheckIfNeedToUpdateOutgoingSourceAOrSourceB(Value, Index);
                }
            }
            UpdateSwitcherButtonUIByIndex(Value, Index);
        }


        void DSK_TakePushed(object sender, TBarEventArgs e)
        {
            if (SwitcherViewModel.IsMETabIndexChanging)
                return;

            // e.View is cast to DskModel; only a TRANSITION take in Dsk mode flashes the
            // background take indicator.
            var DskModel = (DskModel)e.View;
            if (DskModel.TransitionType == eTransitionTypes.TRANSITION && SwitcherPaneMode.Equals(SwitcherConfigurationMode.Dsk))
            {
                BkgdHasTaken();
            }
        }

        private void BkgdHasTakenChanged(object sender, EventArgs e)
        {
            BkgdHasTaken();
        }

        public void BkgdHasTaken()
        {
            if (SwitcherViewModel.IsMETabIndexChanging)
                return;

            // HasTaken goes true now and false about 100 ms later, so the T-bar shows a short take
            // pulse.
            if (!BackgroundDsk.TBar.HasTaken)
                BackgroundDsk.TBar.HasTaken = true;
            // Task.Delay continues on a thread-pool thread, so the reset goes back through the
            // Dispatcher.
            Task.Delay(100).ContinueWith(_ => this.Dispatcher.Invoke(new Action(() => { if (BackgroundDsk.TBar.HasTaken) BackgroundDsk.TBar.HasTaken = false; }))); // M501
            // When the background DSK is delegated and both borders exist, the ON border shows for
            // about 155 ms before OFF returns.
            if (m_ViewModel.TheSwitcherPaneData.DSKs.First().IsDelegated && _borderON != null && _borderOFF != null)
            {
                if (_borderON.Visibility != Visibility.Visible)
                    _borderON.Visibility = Visibility.Visible;
                if (_borderOFF.Visibility != Visibility.Collapsed)
                    _borderOFF.Visibility = Visibility.Collapsed;

                Task.Delay(155).ContinueWith(_ =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (_borderON.Visibility != Visibility.Collapsed)
                            _borderON.Visibility = Visibility.Collapsed;
                        if (_borderOFF.Visibility != Visibility.Visible)
                            _borderOFF.Visibility = Visibility.Visible;
                    }));
                }); // M501
            }
        }

        private void TransitionDelegateMEChangedSetup()
        {
            // Delegate, auto and reversed-auto state changes of this pane's prefix; SetupMETab
            // removes the same three.
            m_ShortCuts.AttachToStateChange(ShortcutPrefix + "_delegate", OnShortcutStateChanged);
            m_ShortCuts.AttachToStateChange(ShortcutPrefix + "_auto", OnShortcutStateChanged);
            m_ShortCuts.AttachToStateChange(ShortcutPrefix + "_reversed_auto", OnShortcutStateChanged);
        }

        [DebuggerStepThrough]
        internal override void ProcessDelegateSelection(string del)
        {
            // The piped list is handled last to first, e.g. "main_background|main_dsk1" processes
            // "main_dsk1" first.
            del.Split('|').Reverse().ForEach(value =>
            {
                var IsMain = value.Contains("main_");
                // A value for background, FTB or a known DSK qualifies; main values drop their
                // five-character "main_" prefix before the DSK name comparison.
                if (value.Contains("_background") || value.Contains("_ftb") || Switcher.ListOfAvaileDSKs.Any(eDsk => eDsk.ToString().ToLower().Equals(IsMain ? value.Substring("main_".ToCharArray().Count()) : value.ToLower())))
                {
                    // Each qualifying value re-applies delegation for background, DSK1 and, if
                    // present, DSK2 with their current T-bar positions; any other value triggers
                    // "<name>_delegate" with "<name>_dsk1".
                    DelegateSelection(del, value, m_ViewModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName, 0, m_ViewModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.GetValueOrDefault(), m_ViewModel.TheSwitcherPaneData.DSKs.First());
                    DelegateSelection(del, value, m_ViewModel.TheSwitcherPaneData.DSK1_DSK_ShortCutName, DSK1_Control.Model.LayerIndex, m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(1), m_ViewModel.TheSwitcherPaneData.DSKs.ElementAt(1));

                    if (DSK2_Control != null)
                    {
                        DelegateSelection(del, value, m_ViewModel.TheSwitcherPaneData.DSK2_DSK_ShortCutName, DSK2_Control.Model.LayerIndex, m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(2), m_ViewModel.TheSwitcherPaneData.DSKs.ElementAt(2));
                    }
                }
                else
                    m_ShortCuts.TriggerShortcut(m_ViewModel.SwitcherName.ToString() + "_delegate", m_ViewModel.SwitcherName.ToString() + "_dsk1");
            });
            // Runs once after all values are handled.
            DisableTakeAndTransitionWhileInEFFECTMode();
        }

        internal override void UpdateUIMainTBar(double dTBarValue)
        {
        }

        private void OnShortcutStateChanged(object sender, FeedbackEventArgs e)
        {
        }

        #region Button APApi
        /// <summary>
        /// Initial Setup of the Switcher Buttons
        /// </summary>
        private void SwitcherButtonSetup()
        {
            // The button page starts at Page1, and only row A and its sub-grid are built.
            Switcher.SwitcherBtnCurrentPage = Switcher.SwitBtnPage.Page1;
            var sbRows = new SwitcherButtonRow[] { UniRowA };
            var sbRowsSub = new Grid[] { UniRowAsub };

            // Each page enum value gets its column list once; pages with no list are skipped, but
            // page 0 must exist for the lookup below.
            foreach (Switcher.SwitBtnPage switPageVal in Enum.GetValues(typeof(Switcher.SwitBtnPage)))
            {
                if (!RowPageButtons.ContainsKey((int)switPageVal))
                {
                    var switBtnColory = m_ColumnList.GetSwitcherBtnColumnListForPage(switPageVal, true);
                    if (switBtnColory != null)
                        RowPageButtons.Add((int)switPageVal, switBtnColory);
                }
            }

            var foooCols = RowPageButtons[0];

            bool FirstTimeBanks = false;

            for (int i = 0; i < m_NumRows; i++)
            {
                var thisRow = sbRows[i];
                var thisRowSub = sbRowsSub[i];
                // Row and sub-row widths are capped at column count times the button maximum
                // width.
                thisRow.MaxWidth = foooCols.Count * SwitcherButtonMaxWidth;
                thisRowSub.MaxWidth = foooCols.Count * SwitcherButtonMaxWidth;

                foreach (var xx in foooCols.Select((x, ii) => new { Value = x, Index = ii }))
                {
                    var newBtn = new SwitcherButton();
                    newBtn.Name = xx.Value.Id;
                    newBtn.InternalName = xx.Value.Id;
                    newBtn.DefaultLongName = xx.Value.CustomLongName;
                    newBtn.DefaultShortName = xx.Value.CustomShortName;
                    newBtn.Type = xx.Value.Type;
                    newBtn.SwitcherNum = xx.Value.ColumnIndex;

                    // Buttons take the off brush and Onyx template from resources; with
                    // crosspoints the template is applied now, otherwise the button grid is drawn
                    // with aliased edges.
                    newBtn.SetResourceReference(SwitcherButton.BackgroundProperty, "OnyxButtonOffBrush");
                    if(HasCrosspoints)
                    {
                        newBtn.SetResourceReference(Button.TemplateProperty, "Onyx_SwitcherButton");
                        newBtn.ApplyTemplate();
                    }
                    else
                    {
                        RenderOptions.SetEdgeMode(
                            (Grid)LogicalTreeHelper.FindLogicalNode(thisRow, "SwitcherBtnGrid"), EdgeMode.Aliased);

                        newBtn.SetResourceReference(Button.TemplateProperty, "Onyx_SwitcherButton");
                    }

                    newBtn.Foreground = (Brush)new BrushConverter().ConvertFrom("#FFB4B4B4");

                    newBtn.MaxWidth = SwitcherButtonMaxWidth;
                    newBtn.Tag = xx.Value;
                    newBtn.Type = xx.Value.Type;
                    // On color follows the row's Foreground and off color the row's GroupColor, so
                    // row brushes and color groups recolor every button.
                    newBtn.SetBinding(OnyxToggleButton.OnColorProperty, new Binding("Foreground") { Source = thisRow, Mode = BindingMode.OneWay });
                    newBtn.SetBinding(OnyxToggleButton.OffColorProperty, new Binding("GroupColor") { Source = thisRow, Mode = BindingMode.OneWay });
                    newBtn.MouseEnter += switcherBtn_MouseEnter;
                    newBtn.MouseLeave += switcherBtn_MouseLeave;

                    // One new grid column per button, indexed by its position in the page's column
                    // list.
                    var myrowColumn = new ColumnDefinition();
                    thisRow.SwitcherBtnGrid.ColumnDefinitions.Add(myrowColumn);
                    newBtn.SetValue(Grid.ColumnProperty, xx.Index);

                    thisRow.SwitcherBtnGrid.Children.Add(newBtn);

                    // Without re-entrancy, virtual-input buttons stay hidden on non-main panes but
                    // still take their column.
                    if (!Versioning.ReEntrancy_Enabled && !IsMain && xx.Value.Type == ColumnType.VirtualInput)
                        newBtn.Visibility = Visibility.Hidden;

                    // A hidden label button per column in the sub-grid, tagged with the row index
                    // and as wide as its switcher button.
                    var offBtn = new OnyxButton();
                    offBtn.Visibility = Visibility.Hidden;
                    offBtn.Tag = i; //row letter

                    offBtn.Click += new RoutedEventHandler(OnyxButtonLabelClickHandle);
                    TextBlock offView = new System.Windows.Controls.TextBlock();
                    offBtn.Content = offView;
                    offView.Text = String.Empty;

                    offView.Foreground = (Brush)new BrushConverter().ConvertFrom("#FFB4B4B4");

                    offView.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    offView.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    offView.TextAlignment = TextAlignment.Center;
                    offView.Padding = new Thickness(0);
                    offView.SetBinding(TextBlock.WidthProperty, new Binding("ActualWidth") { Source = newBtn });

                    offView.MaxWidth = SwitcherButtonMaxWidth;
                    offView.Margin = new Thickness(0, 0, 1, 0);
                    if (!HasCrosspoints)
                    {
                        RenderOptions.SetEdgeMode(offView, EdgeMode.Aliased);
                    }
                    // With crosspoints, the row options control is nudged up by one pixel.
                    if (HasCrosspoints)
                    {
                        _rowOptions1.Margin = new Thickness(0, -1, 0, 1);
                    }

                    sbRowsSub[i].SetValue(Grid.ColumnProperty, xx.Index);
                    sbRowsSub[i].Children.Add(offBtn);

                    var myrowColumnSub = new ColumnDefinition();
                    sbRowsSub[i].ColumnDefinitions.Add(myrowColumnSub);
                    offBtn.SetValue(Grid.ColumnProperty, xx.Index);

                    // All three bank toggles take the width of the row's first button.
                    if (!FirstTimeBanks)
                    {
                        bank1.SetBinding(WidthProperty, new Binding("ActualWidth") { Source = newBtn });
                        bank2.SetBinding(WidthProperty, new Binding("ActualWidth") { Source = newBtn });
                        bank3.SetBinding(WidthProperty, new Binding("ActualWidth") { Source = newBtn });
                        FirstTimeBanks = true;
                    }
                }

                thisRow.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

                // Lookup-Array for Accessing Buttonrows
                m_RowControls.Add(thisRow);

                // The context menu exists only once the template is applied, so its Configure item
                // is hooked on Loaded; -= before += avoids doubled handlers on repeated loads.
                thisRow.SwitcherBtnGrid.Children.OfType<SwitcherButton>().ForEach(sb =>
                {
                    // Context menu for setup ContextMenu
                    sb.Loaded += (s, ee) =>
                    {
                        SwitcherButton btn = (SwitcherButton)s;
                        ContextMenu context = btn.Template.FindName("SwitcherContextMenu", btn) as ContextMenu;
                        if (context != null)
                            foreach (MenuItem ssBtnItem in context.Items.OfType<MenuItem>())
                            {
                                if (ssBtnItem.Header is string &&
                                    ((string)ssBtnItem.Header).Equals(Strings.Configure_Ell))
                                {
                                    ssBtnItem.Click -= MenuItemRenamePress;
                                    ssBtnItem.Click += MenuItemRenamePress;
                                    ssBtnItem.Tag = sb;
                                    break;
                                }
                            }
                    };
                    // Binings ...
                    SwitcherButtonBindingSetup(sb);
                }
                );
            }

            //all switcher buttons have been added
            RowOptionBindings();
        }

        private void switcherBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            // Cursor changes are skipped while the wait cursor is showing.
            if (Cursor != Cursors.Wait)
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void switcherBtn_MouseEnter(object sender, MouseEventArgs e)
        {

            if (Cursor != Cursors.Wait)
            {
                Mouse.OverrideCursor = _blueArrowCursor;
            }
        }

        /// <summary>
        /// Bind the Colum from the SwitcherButton to its defined columns
        /// controlled by the Switcher-ViewModel
        /// </summary>
        /// <param name="sb">Reference to a SwitcherButton in a framelwork control</param>
        private void SwitcherButtonBindingSetup(SwitcherButton sb)
        {
            // Get the port connected with a column with the name of the button (internal name)
            // to provide the dataflow from order to the Switcher Button
            var column4Type = m_ColumnList.GetColumnByName(sb.InternalName);
            // Only buttons whose internal name matches a column get click, context-menu and press
            // handlers; the column replaces the tag set during creation.
            if (column4Type != null)
            {
                sb.Click += new RoutedEventHandler(SwitcherButtonClick);
                sb.Focusable = false;
                sb.ContextMenuOpening += new ContextMenuEventHandler(SwitcherButtonContextMenuOpening);
                sb.PreviewMouseLeftButtonDown += SwitcherButtn_PreviewMouseLeftBtnDown;
                // Set the corresponding ButtonPort from the Switcher to the Button
                sb.Tag = column4Type;

                // Bind the SwitcherButton-Content with our Column-Objects Property which is the SwitcherInputId
                var bindingtextblock = GetColumnShortNameBindingForSwitcherButton((Column)sb.Tag);
                // Content shows the column's short name and IsExtSrcBlack binds two-way to the
                // column's IsExternalSourceBlack.
                sb.SetBinding(ContentProperty, bindingtextblock);

                var LockSourceBlackBinding = new Binding("IsExternalSourceBlack")
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay,
                    Source = column4Type
                };
                sb.SetBinding(OnyxToggleButton.IsExtSrcBlackProperty, LockSourceBlackBinding);
            }
        }

        private void MenuItemRenamePress(object sender, RoutedEventArgs e)
        {
            MenuItem _butSanta = sender as MenuItem;

            // Menu item tag gives the button, whose tag gives the column, for the input
            // configuration request.
            if (_butSanta != null && _butSanta.Tag != null && _butSanta.Tag is SwitcherButton)
            {
                SwitcherButton _butRudolph = _butSanta.Tag as SwitcherButton;
                // Get column of switcher button context menu was clicked on
                Column _columnColor = _butRudolph.Tag as Column;
                if (_columnColor != null)
                    Switcher.RequestInputConfig(_columnColor, _butRudolph);
            }
        }

        private void SwitcherButtonContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            SwitcherButton sbutton = sender as SwitcherButton;
            if (sbutton == null)
                return;
            GetRowIndexBySwitBtn(sbutton);
            Column column4Type = sbutton.Tag as Column;

            // The Black column never shows a context menu; e is null when opened from the
            // right-click handler.
            if (column4Type != null && column4Type.Id.Equals("Black"))
            {
                if (e != null)
                    e.Handled = true;
                return;
            }

            bool backgrounds = FrameWork.Versions.CLR.Access.Setting("/features/supports_framebuffers").Equals("true", StringComparison.OrdinalIgnoreCase);

            // Router entries are added only when routers are allowed and the template has the
            // context menu.
            ContextMenu btnContext = sbutton.Template.FindName("SwitcherContextMenu", sbutton) as ContextMenu;
            // switch input context menu renaming
            if (btnContext != null && _routersAllowed)
                SetupRouter(column4Type, btnContext);

        }
        // Map Switcher Button to Row-Index
        int GetRowIndexBySwitBtn(SwitcherButton SB)
        {
            // Initialized with a invalid Address of the Button
            int iRowResult = -1;
            // Returns the first row whose buttons include SB, or -1 for a null or unknown button.
            if (SB != null)
                for (int iRow = 0; iRow < m_NumRows; iRow++)
                {
                    if (iRow < m_ViewModel.ListOfSwitcherRows.Count)
                    {
                        if (((IViewSwitcherRow)(object)m_RowControls[iRow]).GetSwitcherButtons().Exists(sb => sb == SB))
                        {
                            iRowResult = iRow;
                            break;
                        }
                    }
                }
            return iRowResult;
        }
        #endregion Button APApi

        #region Show and hide row previews via right mouse button

        // If mouse right button is pressed on Switcher within the button row,
        // open the context menu of the switcher button under the mouse

        private void OnMainGridMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Works only when the mouse is inside this pane and at least one row exists; row 0
            // decides.
            if (ControlsHelper.IsCurrentMouseCoordinateWithinControlRelative2Window(this) && m_RowControls != null && m_RowControls.Count > 0)
            {
                double originalX = e.GetPosition(this).X;
                double x;
                double xbegin;
                SwitcherButton fooBtn1 = ((IViewSwitcherRow)(object)m_RowControls[0]).GetSwitcherButtons().First();
                SwitcherButton fooBtn2;
                x = ControlsHelper.GetPosition(this, fooBtn1).X;
                fooBtn2 = ((IViewSwitcherRow)(object)m_RowControls[0]).GetSwitcherButtons().Last();
                xbegin = ControlsHelper.GetPosition(this, fooBtn2).X;
                // Width estimate from left edges, e.g. first at 100, last at 730, 8 buttons give
                // 78.75.
                var buttonWidth = (xbegin - x) / ((IViewSwitcherRow)(object)m_RowControls[0]).GetSwitcherButtons().Count;
                if (originalX < x)
                {
                    e.Handled = true;
                    return;
                }
                // Clicks left of the first button or past the last button's estimated right edge
                // are swallowed.
                if (originalX > xbegin + buttonWidth)
                {
                    e.Handled = true;
                    return;
                }
                // Walking from the right, the first button whose left edge is left of the click is
                // the one under it.
                foreach (SwitcherButton foo in Enumerable.Reverse(((IViewSwitcherRow)(object)m_RowControls[0]).GetSwitcherButtons()))
                {
                    System.Windows.Point switPos = ControlsHelper.GetPosition(this, foo);
                    if (originalX > switPos.X)
                    {
                        var context = foo.Template.FindName("SwitcherContextMenu", foo) as ContextMenu;
                        // The Black button swallows the click without a menu; others get the same
                        // setup as a normal opening before the menu opens.
                        if (foo.Name.Equals("Black"))
                        {
                            e.Handled = true;
                            return;
                        }
                        if (context != null)
                        {
                            SwitcherButtonContextMenuOpening(foo, null);
                            context.IsOpen = true;
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        #region ButtonClickEvent
        private void SwitcherButtonClick(object sender, RoutedEventArgs e)
        {
            // The click checks the button, then reuses the press handler with null mouse
            // arguments.
            e.Handled = true;
            SwitcherButton squid = sender as SwitcherButton;

            if (squid != null)
                squid.IsChecked = true;

            SwitcherButtn_PreviewMouseLeftBtnDown(sender, null);
        }

        /// <summary>
        /// Handles a changed Switcher-Button
        /// </summary>
        /// <param name="sender">A reference to a button</param>
        /// <param name="e">Event properties for the Button-Control-drawing System</param>
        void SwitcherButtn_PreviewMouseLeftBtnDown(object sender, MouseButtonEventArgs e)
        {
            var cbtn = sender as SwitcherButton;
            if (cbtn != null)
            {
                var col = cbtn.Tag as Column;
                // Button clicked, so lets see if we are allowed to process
                var switPane = (cbtn.FindSpecificParent<UserControl>()) as IViewModelSwitcherRow;
                if (col != null && switPane != null)
                {
                    TriggerSwitcherButtonShortcut(switPane, col, false);
                }
            }
            if (e != null)
                e.Handled = true;
        }        

        internal void TriggerSwitcherButtonShortcut(IViewModelSwitcherRow SwitcherRow, Column col, bool IsOriginatingFromTake)
        {
            // A button only triggers when its row has a named input.
            if (col != null && SwitcherRow.RowNamedInput.IsNOTNullOrEmptyOrEmptySpace())
            {
                m_ViewModel.TriggerSwitcherButton(col, false);
            }
        }
        #endregion
        #region RowLogicUpdater
        private void UpdateSwitcherButtonUIByIndex(string Value, int i)
        {
            // Rows beyond the existing row controls are ignored.
            if (m_RowControls.Count() > i)
            {
                IUISwitcherRow RowControl = (IUISwitcherRow)(object)m_RowControls[i];

                // An unknown module id falls back to the "black" column, whose index decides which
                // button is toggled on.
                var column = m_ColumnList.GetColumnByInternalSwitcherModuleId(Value);
                if (column == null)
                    column = m_ColumnList.GetColumnByName("black");

                UpdateSwitcherButtonToggle(RowControl.GetSwitcherButtons(), column.ColumnIndex.ToString());
            }
        }

        // Resets the progress bar and on-state opacity of all Switcher Buttons
        private SwitcherButton ResetSwitcherButtons()
        {
            // Every button in row 0 gets its progress bar hidden at 0 and its "On" layer at full
            // opacity; properties are set only when they differ.
            SwitcherButton cBtn = null;
            if (m_RowControls.Count() > 0)
            {
                IUISwitcherRow RowControl = (IUISwitcherRow)(object)m_RowControls[0];

                if (RowControl != null)
                {
                    foreach (var sb in RowControl.GetSwitcherButtons())
                    {
                        var progressBar = sb.Template.FindName("SwitcherButtonProgress", sb) as ProgressBar;
                        if (progressBar != null)
                        {
                            if (progressBar.Visibility != Visibility.Collapsed)
                                progressBar.Visibility = Visibility.Collapsed;
                            if (progressBar.Value != 0)
                                progressBar.Value = 0.0;
                        }

                        var wtf = sb.Template.FindName("On", sb) as Grid;
                        if (wtf != null && wtf.Opacity != 1)
                            wtf.Opacity = 1.0;
                    }
                }

            }

            return cBtn;
        }

        private SwitcherButton GetSwitcherButtonComingOFF()
        {
            SwitcherButton cBtn = null;
            if (m_RowControls.Count() > 0)
            {
                IUISwitcherRow RowControl = (IUISwitcherRow)(object)m_RowControls[0];
                if (RowControl != null)
                {
                    // The first checked button in row 0 is the one fading out.
                    cBtn = RowControl.GetSwitcherButtons().FirstOrDefault(sb => sb.IsChecked.Value);
                }
            }

            return cBtn;
        }

        private SwitcherButton GetSwitcherButtonComingON()
        {
            // The incoming button is the one whose column module id equals incoming source B.
            var newValue = m_ViewModel.TheSwitcherPaneData.IncSimInpData.SourceBSource;

            SwitcherButton cBtn = null;
            if (m_RowControls.Count() > 0)
            {
                IUISwitcherRow RowControl = (IUISwitcherRow)(object)m_RowControls[0];
                if (RowControl != null)
                {
                    cBtn = RowControl.GetSwitcherButtons().FirstOrDefault(sb => ((Column)sb.Tag).SwitcherModuleId.FastEquals(newValue));
                }
            }

            return cBtn;
        }
        #endregion

        public string RowNamedInputSuffix
        {
            get;
            set;
        }

        public string RowInputSuffix
        {
            get;
            set;
        }

        #region Row Visual Updater

        #region Business Logic
        private void SetVMCButtonVisualProperties(RowOptions_Control thisRow)
        {
        }
        #region LiveSetBussinessLogicEvents
        private void LiveSet_InfoChanged(object sender, EventArgs e)
        {
            // In LiveSet mode with LiveSet info, the view model is told unless the ME tab is
            // changing, and row indicators are adjusted by source count; in other modes the count
            // falls back to the minimum.
            if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                if (m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info != null)
                {
                    // A null e clears the background taking flag; SetupMETab passes
                    // EventArgs.Empty, so it does not.
                    if (e == null)
                    {
                        BackgroundDsk.TBar.IsTaking = false;
                    }
                    if (!SwitcherViewModel.IsMETabIndexChanging)
                        m_ViewModel.LiveSet_InfoChanged(sender, e);

                    if (SourcesCount == 2)
                    {
                        if (HasCrosspoints)
                            SetVMCButtonVisualProperties(_rowOptions1);
                        DisableSourceCandD();
                    }
                    else if (Versioning.MaxLivesetSources > 2 && SourcesCount == 3)
                    {
                        // M1397
                        if (HasCrosspoints)
                            SetVMCButtonVisualProperties(_rowOptions1);
                        ClearActiveIndicatiorSwitcherBtn(0);
                        ClearActiveIndicatiorSwitcherBtn(1);
                        ClearActiveIndicatiorSwitcherBtn(2);
                        ClearActiveIndicatiorSwitcherBtn(3);
                    }
                    else if (Versioning.MaxLivesetSources > 3 && SourcesCount == 4)
                    {
                        // Four sources shrink the bank row to 2 px with crosspoints and 0 without.
                        if (HasCrosspoints)
                            BanksRow.Height = new GridLength(2);
                        else
                            BanksRow.Height = new GridLength(0);

                        if (HasCrosspoints)
                            SetVMCButtonVisualProperties(_rowOptions1);
                        if (HasCrosspoints)
                            SetVMCButtonVisualProperties(_rowOptions1);
                        ClearActiveIndicatiorSwitcherBtn(0);
                        ClearActiveIndicatiorSwitcherBtn(1);
                        ClearActiveIndicatiorSwitcherBtn(2);
                        ClearActiveIndicatiorSwitcherBtn(3);
                        ClearActiveIndicatiorSwitcherBtn(2);
                        ClearActiveIndicatiorSwitcherBtn(3);
                    }
                    // The button page is redrawn without the flag used by the incoming data
                    // handler.
                    ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, false);
                }
            }
            else
            {
                DisableSourceCandD();
                SourcesCount = SwitcherViewModel.MinLivesetSources;

            }

            // Schedules a save unless the ME tab is changing.
            if (!SwitcherViewModel.IsMETabIndexChanging)
                DeferSaveToPreset();
        }
        #endregion

        #region EffectMixBuissnessLogic
        private void ModeChanged(object sender, EventArgs e)
        {
            UpdateMode();

            var thisMode = ((EffectMixTogglerModel)sender).Mode;
        }

        private void UpdateMode()
        {
            // The whole mode switch is batched into one outgoing message; IsModeChanging blocks
            // preset saves until the end.
            SwitcherOutXmlMsg.BeginChanges();
            m_ViewModel.TheSwitcherPaneData.IsModeChanging = true;
            m_ViewModel.UpdateMode();
            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SetupLookAheadPreview();

            if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                SetRowOptionsVisibility(true);
            }
            else
            {
                SetRowOptionsVisibility(false);
                DisableSourceCandD();
            }
            // Row options show only in LiveSet mode; in both modes hidden sources C and D are
            // locked before the batch closes.
            m_ViewModel.LockHiddenSourceCAndOrD();
            SwitcherOutXmlMsg.FinishChanges();

            DisableTakeAndTransitionWhileInEFFECTMode();

            m_ViewModel.TheSwitcherPaneData.IsModeChanging = false;
        }

        private void DisableSourceCandD()
        {
        }
        #endregion
        #endregion
        #endregion

        #region Suspend Changes
        // Counts nested calls made from this code
        private void SuspendChanges()
        {
            // Calls nest: two suspends and one resume leave the count at 1, still locked; extra
            // resumes stop at 0.
            _callingFromThisCode = _callingFromThisCode + 1;
        }

        private void ResumeChanges()
        {
            _callingFromThisCode = _callingFromThisCode - 1;
            if (_callingFromThisCode < 0)
                _callingFromThisCode = 0;
        }
        #endregion

        #region Switcher Transition Animation
        private void Switcher_SwitcherEffectLoadedEvent(object sender, SwitcherEffectLoaded e)
        {
            // Upload starts the loading animation, mem_off stops it; other cache states are
            // ignored.
            if (e.eSC == Switcher.eSwitcherCache.mem_upload)
            {
                SetSwitcherEffectAnimation(e, true);
            }
            else if (e.eSC == Switcher.eSwitcherCache.mem_off)
            {
                SetSwitcherEffectAnimation(e, false);
            }
        }

        private void SetSwitcherEffectAnimation(SwitcherEffectLoaded e, bool bAnimationON)
        {
            var strEffect = string.Empty;
            // In LiveSet mode the LiveSet whose file path matches, ignoring case, is told the load
            // state; otherwise the background transition's loading flag changes.
            if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                var foolive = m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info;
                if (foolive != null && foolive.FilePath.IsNOTNullOrEmptyOrEmptySpace() && foolive.FilePath.ToLower().Equals(e.strEFXPath.ToLower()))
                {
                    m_ViewModel.TheSwitcherPaneData.LiveSet.First().LivesetLoaded(bAnimationON);
                }
            }
            else
            {
                strEffect = BackgroundDsk.Transition.EffectPath;
                if (strEffect.IsNOTNullOrEmptyOrEmptySpace() && e.strEFXPath.ToLower().Equals(strEffect.ToLower()))
                {
                    BackgroundDsk.Transition.IsLoading = bAnimationON;
                }
            }

            // Overlay DSKs whose effect path matches get the same flag in either mode.
            OverlayDsks.ForEach(dsk =>
            {
                strEffect = dsk.Transition.EffectPath;
                if (strEffect.IsNOTNullOrEmptyOrEmptySpace() && e.strEFXPath.ToLower().Equals(strEffect.ToLower()))
                {
                    dsk.Transition.IsLoading = bAnimationON;
                }
            });
        }
        #endregion

        #region ME Setup Tab
        public void OnMEIndexChanged(object sender, ShortcutEventArgs e)
        {
            // Calls without a shortcut name or value are ignored.
            if (!e.ShortcutName.IsNOTNullOrEmptyOrEmptySpace() || e.Value == null)
                return; // M501

            // With all presets loaded, undo/redo is aborted for the tab change.
            if (Switcher.bLoadedAllSwitcherPreset)
                SwitcherViewModel.AbortUndoRedo = true;

            SwitcherViewModel.IsMETabIndexChanging = true;

            // The pending save is flushed synchronously so it lands on the old view model.
            if (Switcher.bFinishedLoading)
                this.Dispatcher.Invoke(new Action(() =>
                {
                    ForcePresetSaveIfPending();
                }));

            // Only an Int32 me_preview_index switches tabs, queued on the dispatcher; other
            // shortcuts just clear the flags.
            if (e.ShortcutName.Equals("me_preview_index") && e.Value is Int32)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // A first-time open before all presets load only clears the flags.
                        if (!Switcher.bLoadedAllSwitcherPreset && Switcher.bMETabOpenedFirstTime)
                        {
                            SwitcherViewModel.IsMETabIndexChanging = false;
                            SwitcherViewModel.AbortUndoRedo = false;
                            return;
                        }

                        // The shortcut value is 0-based and SetupMETab takes 1-based, e.g. 0
                        // becomes 1.
                        SetupMETab((int)e.Value + 1);

                        SwitcherViewModel.IsMETabIndexChanging = false;
                        SwitcherViewModel.AbortUndoRedo = false;
                    }));
            }
            else
            {
                SwitcherViewModel.IsMETabIndexChanging = false;
                SwitcherViewModel.AbortUndoRedo = false;
            }
        }

        private void SetupMETab(int iMEIndex)
        {
            // When loading is finished, minimal XML is paused during the switch and restarted at
            // the end.
            if (Switcher.bFinishedLoading)
                SwitcherOutXmlMsg.IgnMinXml();
            // iMEIndex only gates this block, e.g. 3 with two view models skips it; the view model
            // used is the list's first.
            if (Switcher.ListOfTheSwitcherViewModels.Count() > 0 && iMEIndex <= Switcher.ListOfTheSwitcherViewModels.Count())
            {
                // Detach from the current view model
                if (Switcher.bLoadedAllSwitcherPreset)
                {
                    // With all presets loaded, every handler and link from ConnectViewToViewModel
                    // is removed and preset state cleared.
                    m_ViewModel.TheSwitcherPaneData.CompActStatus = CompositionEventArgs.CompositionAction.None;
                    m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetStateWithNames = m_ViewModel.Composition.SaveCurrentPresetStateWithNames = null;
                    m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetState = m_ViewModel.Composition.SaveCurrentPresetState = null;
                    m_ViewModel.MemPresetDockModel.MemPresetSaveRequest -= OnMemPresetSave;
                    m_ViewModel.MemPresetDockModel.MemPresetLoadRequest -= OnMemPresetLoad;
                    m_ViewModel.MemPresetDockModel.MemPresetImportFinished -= OnMemPresetLoad;
                    m_ViewModel.MemPresetDockModel.MemPresetRequestDefault -= OnMemPresetDefault;
                    m_ViewModel.TheSwitcherPaneData.Composition.CompBinItemUpdateRequestChanged -= CompBinItemUpdateRequestChanged;
                    m_ViewModel.TheSwitcherPaneData.Composition = null;
                    if (!m_ViewModel.TheSwitcherPaneData.IsExpressMode)
                        LiveSet_BKGD_Toggle_Control.Model.ModeChanged -= ModeChanged;

                    m_ViewModel.ForcePresetSaveChanged -= ViewModelForcePresetSaveChanged;
                    m_ViewModel.NotifyViewToSave -= ViewModelNotifyToSave;
                    m_ViewModel.UnLoadPreset -= ViewModelUnLoadPreset;

                    // State-change handlers come off under both the switcher name and the prefix.
                    m_ShortCuts.RemoveFromStateChange(m_ViewModel.SwitcherName.ToString() + "_delegate", OnShortcutStateChanged);
                    m_ShortCuts.RemoveFromStateChange(m_ViewModel.ShortcutPrefix + "_delegate", OnShortcutStateChanged);
                    m_ShortCuts.RemoveFromStateChange(m_ViewModel.ShortcutPrefix + "_auto", OnShortcutStateChanged);
                    m_ShortCuts.RemoveFromStateChange(m_ViewModel.ShortcutPrefix + "_reversed_auto", OnShortcutStateChanged);

                    // Background and DSK handlers, the macro list, UI extra info, data-change
                    // handlers and look-ahead links follow.
                    UnSubscribeToBKGDEvents();
                    FXViewClearShortCutsMacroLogging();
                    DsksEventUnSubsribeSetup();
                    m_ViewModel.TheSwitcherPaneData.SaveUIExtraInfo = null;
                    m_ViewModel.TheSwitcherPaneData.IncSimInpData.SimulatedInputDataChanged -= IncSimInpData_SimulatedInputDataChanged;
                    m_ViewModel.TheSwitcherPaneData.OutSimInpData.SimulatedInputDataChanged -= OutSimInpData_SimulatedInputDataChanged;
                    m_ViewModel.TheSwitcherPaneData.OutSimInpData.LookAheadPreview = null;
                    m_ViewModel.TheSwitcherPaneData.IncSimInpData.LookAheadPreview = null;
                }
                // Get next SwitcherPaneData
                SwitcherViewModel svm = Switcher.ListOfTheSwitcherViewModels[0];
                if (!IsMain)
                {
                    // Non-main panes are renamed, e.g. virtual input 2 gives "V2SwitcherPane" and
                    // prefix "v2"; PreViz uses its switcher name.
                    this.Name = svm.SwitcherPaneType == eSwitcherPaneType.PreViz ? svm.SwitcherName.ToString().UppercaseFirstChar() : "V" + svm.VirtualInputIndex + "SwitcherPane";
                    ShortcutsManager.SetPrefix(this, svm.SwitcherPaneType == eSwitcherPaneType.PreViz ? svm.SwitcherName.ToString() : "v" + svm.VirtualInputIndex);
                    ViewStateManager.SetName(this, svm.SwitcherPaneType == eSwitcherPaneType.PreViz ? svm.SwitcherName.ToString() : "v" + svm.VirtualInputIndex);
                    VirtualInputIndex = svm.VirtualInputIndex;
                }

                // Reconnect, then load the session as a tab change.
                ConnectViewToViewModel(svm);
                LoadSession(SwitcherViewModel.LoadSwitcherXml.FromTabChange);//M1138
                // If "v<number>" names a virtual-input column, or the input number resolves to the
                // PREVIZ column, the ME follows that input with the fade default effect.
                if (m_ColumnList.GetColumnByInternalSwitcherModuleId("v" + SwitInpNum) != null && m_ColumnList.GetColumnByInternalSwitcherModuleId("v" + SwitInpNum).Type == ColumnType.VirtualInput ||
                    m_ColumnList.GetColumnByColumnIndex(m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber) != null && m_ColumnList.GetColumnBySwitcherInputNumber(m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber, SwitcherType.Simulated) != null && m_ColumnList.GetColumnBySwitcherInputNumber(m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber, SwitcherType.Simulated).Id.Equals("PREVIZ"))
                {
                    m_ViewModel.TheSwitcherPaneData.MEFollow.SourceASource = "v" + SwitInpNum;
                    m_ViewModel.TheSwitcherPaneData.MEFollow.BCKDEffect = string.Empty;
                    m_ViewModel.TheSwitcherPaneData.MEFollow.BCKDDefaultEffect = "fade";
                }
                LiveSet_InfoChanged(null, EventArgs.Empty);
            }
            // Marks that an ME tab was opened, which changes Loaded and OnMEIndexChanged.
            if (!Switcher.bMETabOpenedFirstTime)
                Switcher.bMETabOpenedFirstTime = true;
            if (Switcher.bFinishedLoading)
                SwitcherOutXmlMsg.StartMinXml();
        }
        #endregion
        #region DSK Transition Button
        private void DSK_PositioningOpened(object sender, EventArgs e)
        {
            var dskName = ((DskModel)sender).LayerPrefix.ToString();
            var index = ((DskModel)sender).LayerIndex;
            // Opening positioning at T-bar 0 forces this DSK's index and turns its look-ahead
            // preview on in one batch.
            if (m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(index) == 0)
            {
                m_ViewModel.ForcedDSKIndex = index;

                SwitcherOutXmlMsg.BeginChanges();
                m_ViewModel.TheSwitcherPaneData.OutSimInpData.SetupLookAheadPreview4DskKey(dskName, index, true, false);
                SwitcherOutXmlMsg.FinishChanges();
            }
        }

        private void DSK_PositioningClosed(object sender, EventArgs e)
        {
            string PipedDelegates = m_ViewModel.GetPipedSelectedDelegates();
            var dskName = ((DskModel)sender).LayerPrefix.ToString();
            var index = ((DskModel)sender).LayerIndex;
            //if current dsk delegated, don't do lookup table business
            if (PipedDelegates.Contains(dskName))
            {
                // A delegated DSK only clears the forced index.
                m_ViewModel.ForcedDSKIndex = -1;
                return;
            }

            Components.UI.Shortcuts.Shortcuts.GetShortcuts().GetState((SwitcherName + "_delegate"));

            SwitcherOutXmlMsg.BeginChanges();
            // Otherwise look-ahead is turned off, passing whether a forced index was set, and then
            // cleared.
            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SetupLookAheadPreview4DskKey(dskName, index, false, m_ViewModel.ForcedDSKIndex != -1);
            SwitcherOutXmlMsg.FinishChanges();

            m_ViewModel.ForcedDSKIndex = -1;
        }
        #endregion
        #region Hover Logic
        public List<RowOptions_Control> AllRowOptions
        {
            // A new one-item list with the single row options control each time.
            get { return new List<RowOptions_Control> { _rowOptions1 }; }
        }
        #endregion

        #region DepenencyProperties

        [DebuggerStepThrough]
        public static Brush GetRowAForeground(DependencyObject obj)
        {
            // Attached row brush accessors read by SwitcherPaneViewSetup.
            return (Brush)obj.GetValue(RowAForegroundProperty);
        }

        [DebuggerStepThrough]
        public static void SetRowAForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowAForegroundProperty, value);
        }


        [DebuggerStepThrough]
        public static Brush GetRowBForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(RowBForegroundProperty);
        }

        [DebuggerStepThrough]
        public static void SetRowBForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowBForegroundProperty, value);
        }

        [DebuggerStepThrough]
        public static Brush GetRowCForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(RowCForegroundProperty);
        }

        [DebuggerStepThrough]
        public static void SetRowCForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowCForegroundProperty, value);
        }

        [DebuggerStepThrough]
        public static Brush GetRowDForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(RowDForegroundProperty);
        }

        [DebuggerStepThrough]
        public static void SetRowDForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowDForegroundProperty, value);
        }

        #endregion DepenencyProperties

        #region IVirtualInput
        public string ShortcutPrefix
        {
            // Prefix, background and DSK arrays come from the view model and throw while it is
            // null.
            get { return m_ViewModel.ShortcutPrefix; }
        }

        public IDsk BackgroundDsk
        {
            // DSK 0 is the background.
            get { return m_ViewModel.TheSwitcherPaneData.DSKs.First(); }
        }

        public IDsk[] AllDsks
        {
            get
            {
                // A new array per call, so changes to it do not reach the pane data.
                var dsks = m_ViewModel.TheSwitcherPaneData.DSKs.ToArray();

                return dsks;
            }
        }

        public IDsk[] OverlayDsks
        {
            get
            {
                // All DSKs after the background; overlay position n is pane index n+1.
                var dsks = m_ViewModel.TheSwitcherPaneData.DSKs.Skip(1).ToArray();

                return dsks;
            }
        }

        public IDsk GetDskByIndex(int layerIndex)
        {
            // These IVirtualInput members throw NotSupportedException.
            throw new NotSupportedException();
        }

        public XElement GetXML(int SimInpNum)
        {
            throw new NotSupportedException();
        }

        public void SetTBar(bool holdAtBottom, params KeyValuePair<string, double>[] plist)
        {
            throw new NotSupportedException("This method will eventually be removed and handled on the ViewModel side");
        }
        #endregion IVirtualInput

        #region Switcher Preset Loading/Saving

        internal void DeferSaveToPreset()
        {
            // Saves are scheduled only when loading finished, the action exists and no ignore,
            // tab, drag, preset-load, mode or PreViz flag is set.
            if (Switcher.bLoadedAllSwitcherPreset && Switcher.bFinishedLoading && m_DeferSaveToPresetAction != null && !_ignoreSaveToPreset &&
                !SwitcherViewModel.IsMETabIndexChanging &&
                !m_ViewModel.TheSwitcherPaneData.bDragModeEnabled &&
                !m_ViewModel.TheSwitcherPaneData.IsLoadingPreset &&
                !m_ViewModel.TheSwitcherPaneData.IsModeChanging &&
                !m_ViewModel.IsPreparingToSendPreViz &&
                !m_ViewModel.IsSendingToPreViz &&
                !m_ViewModel.IsTakingFromPreViz)
            {
                // Each call passes a fresh 3000 ms delay to the deferred action.
                m_DeferSaveToPresetAction.Defer(TimeSpan.FromMilliseconds(3000));
                // Records the virtual input index the save started on; -1 means none pending.
                m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex = m_ViewModel.VirtualInputIndex;
            }
        }

        private void ViewModelNotifyToSave(object sender, EventArgs e)
        {
            DeferSaveToPreset();
        }

        public Boolean IsCurrentlySavingPreset()
        {
            // True while a save is pending, i.e. the marker is not -1.
            return !(m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex == -1);
        }

        public void VIMouseMove(object sender, MouseEventArgs e)
        {
            // Preset dock animation follows the mouse only over the second slide-out; elsewhere it
            // clears.
            if (PresetDock_Slideout_02.IsMouseOver)
                Preset_Dock.OnPresetBinMouseMove(sender, e);
            else
                Preset_Dock.ClearDockAnim();
        }

        public void VIMouseLeave(object sender, MouseEventArgs e)
        {
            Preset_Dock.ClearDockAnim();
        }

        /// <summary>
        /// Manage preset save in a central place. M1421
        /// </summary>
        /// <param name="memPreset"></param>
        private void SaveToSessionAndMaybeToMemPreset(MemPreset memPreset, SwitcherViewModel.IsNewPreset inp = SwitcherViewModel.IsNewPreset.No)
        {
            // Exiting, ignore, preset loading or mode change skip saving.
            if (m_Exiting || _ignoreSaveToPreset || m_ViewModel.TheSwitcherPaneData.IsLoadingPreset || m_ViewModel.TheSwitcherPaneData.IsModeChanging)
                return;

            // The lock serializes saves from the deferred action, forced saves and preset-dock
            // requests.
            lock (m_PresetLock)
            {
                try
                {
                    XElement Xe = m_ViewModel.SaveSession(inp, SimulatedInputData.SaveSourceAsInputName.Yes);
                    if (m_ViewModel.SwitcherPaneType == eSwitcherPaneType.PreViz)
                    {
                        // PreViz saves go to the static copy, parsed from the text so it is
                        // independent.
                        _fXTransPreviewSimInp = XElement.Parse(Xe.ToString());
                    }
                    else
                    {
                        if (memPreset != null)
                        {
                            memPreset.SaveXmlToPreset(Xe);
                            // Comp bin items are saved for existing presets only.
                            if (inp == SwitcherViewModel.IsNewPreset.No) 
                            {
                                m_ViewModel.SaveCompBinItemsForMemPreset(memPreset.Index);
                            }
                            // Preset change is raised after loading, outside tab changes and
                            // undo/redo default saves.
                            if (Switcher.bFinishedLoading && !SwitcherViewModel.IsMETabIndexChanging && !SwitcherViewModel.UndoRedoIgnoreIncDefSave)
                                m_ViewModel.OnPresetChanged();
                        }
                        // The undo/redo flag is cleared after one save.
                        if (SwitcherViewModel.UndoRedoIgnoreIncDefSave)
                            SwitcherViewModel.UndoRedoIgnoreIncDefSave = false;
                    }

                    // Clears the pending marker; after an exception it stays set.
                    m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex = -1;
                }
                catch
                {
                    // Failures are logged and do not reach the caller.
                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Could not save Switcher Preset", "UI");
                }
            }
        }

        private void ViewModelUnLoadPreset(object sender, EventArgs e)
        {
            // Only a non-empty undo/redo preset is loaded, with minimal XML paused.
            if (m_ViewModel.xeUndoRedoPreset != null && m_ViewModel.xeUndoRedoPreset.HasElements)
            {
                SwitcherOutXmlMsg.IgnMinXml();
                LoadSwitcherXML(SwitcherViewModel.LoadSwitcherXml.FromUndoRedo, m_ViewModel.xeUndoRedoPreset, true);
                m_ViewModel.ProcessLookAheadCurrentDelegate();
                m_ViewModel.xeUndoRedoPreset = null;
                SwitcherOutXmlMsg.StartMinXml();
            }
        }

        public void ForcePresetSaveIfPending()
        {
            // Flushes a pending save now.
            if (Switcher.bFinishedLoading && m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex != -1)
            {
                // The deferred action gets -1 ms before the direct save.
                if (m_DeferSaveToPresetAction != null)
                    m_DeferSaveToPresetAction.Defer(TimeSpan.FromMilliseconds(-1));
                DirectPresetSave();
                m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex = -1;
            }
        }

        private void DirectPresetSave()
        {
            // A direct save writes only the session.
            SaveToSessionAndMaybeToMemPreset(null);
        }

        private void ViewModelForcePresetSaveChanged(object sender, EventArgs e)
        {
            ForcePresetSaveIfPending();
        }

        public void LoadSession(SwitcherViewModel.LoadSwitcherXml lsx = SwitcherViewModel.LoadSwitcherXml.FromTCStart)
        {
            XElement allElements = m_ViewModel.RetrieveSessionXml();

            // Without session XML, a new state is wrapped in an element named after the switcher.
            if (allElements == null || !allElements.HasElements)
            {
                var switcherPaneName = m_ViewModel.SwitcherName.ToString();
                XElement elementspg = m_ViewModel.SaveNewStateToPreset(SimulatedInputData.SaveSourceAsInputName.Yes);
                allElements = new XElement(switcherPaneName, elementspg);
            }

            // The first child element is loaded.
            LoadSwitcherXML(lsx, allElements.Elements().First(), true);
        }
        #endregion

        #region Color Groups and Macro Logging
        private void SetupColorGroupAndMacroLogging()
        {
            // Row options start with color groups off.
            for (int i = 0; i < AllRowOptions.Count(); i++)
                if (AllRowOptions[i] != null)
                {
                    AllRowOptions[i].HasColorGroup = false;
                }
        }
        #endregion

        #region Bin Combo Control - ComboBox
        private void bimbo_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A bin combo becoming visible takes keyboard focus.
            if ((bool)e.NewValue)
            {
                var bimboo = sender as BinCombo;
                if (bimboo != null)
                {
                    bimboo.Focusable = true;
                    Keyboard.Focus(bimboo);
                }
            }
        }

        private void BinCombo_SelectionChanged(object sender, EventArgs e)
        {
            var bimb = sender as ComboBox;
            if (bimb != null && !ignBimboSel)
            {
                // The first row is null, so index 0 loads bin 1.
                var compbinShortCutArgEventId = bimb.SelectedIndex + 1; // because the first row is null
                // The load is wrapped in begin/finish shortcuts.
                m_ShortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(), true);
                m_ShortCuts.TriggerShortcut(ShortcutPrefix + "_load_compbin", compbinShortCutArgEventId);
                m_ShortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(), true);
           }
            // The selection resets to -1 with ignBimboSel set, so the reset does not load again.
            ignBimboSel = true;
            bimb.SelectedIndex = -1;
            ignBimboSel = false;

        }

        private void Preset_Dock_DockOpening(object sender, EventArgs e)
        {
        }

        private void BinCombo_ContextMenuOpening(object sender, EventArgs e)
        {
            // This is for compbin BnumViewer's context menu (save, delete, etc.)
            if (m_ViewModel != null)
            {
                // Current state is captured with and without names before composition starts.
                m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetStateWithNames = m_ViewModel.Composition.SaveCurrentPresetStateWithNames = m_ViewModel.BuildAndGetCurrentPresetState(SimulatedInputData.SaveSourceAsInputName.Yes, false);

                m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetState = m_ViewModel.Composition.SaveCurrentPresetState = m_ViewModel.BuildAndGetCurrentPresetState(SimulatedInputData.SaveSourceAsInputName.No, false);

                m_ViewModel.Composition.CompStart();
            }
        }

        private void BinCombo_ContextMenuClosing(object sender, EventArgs e)
        {
            if (m_ViewModel != null)
            {
                // A composition still started when the menu closes is aborted, and states cleared.
                if (m_ViewModel.Composition.CompositionActinStatus == CompositionEventArgs.CompositionAction.Start)
                {
                    m_ViewModel.Composition.CompAbort();
                    m_ViewModel.Composition.SaveCurrentPresetStateWithNames = null;
                    m_ViewModel.Composition.SaveCurrentPresetState = null;
                }
                m_ViewModel.TheSwitcherPaneData.CompDataItems.ForEach(cdi => cdi.AnimateSelection = false);
                m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetStateWithNames = null;
                m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetState = null;
            }
        }

        private void BinCombo_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void BinCombo_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void SaveToCompBinItem(object sender)
        {
            var cdi = sender as CompDataItem;
            if (cdi == null)
                return;
            m_ShortCuts.TriggerShortcut(ShortcutPrefix + "_save_compbin", cdi.Index);
        }

        private void BinCombo_AliasEdited(object sender)
        {
            var cdi = sender as CompDataItem;
            if (cdi == null)
                return;            
            // Renames go to the macro system with index and alias, then a save is scheduled.
            var ShortcutName = ShortcutPrefix + "_rename_compbin";
            var CmdToUi = new ShortcutEventArgs() { ShortcutName = ShortcutName };
            CmdToUi.SetValue("index", cdi.Index);
            CmdToUi.SetValue("alias", cdi.Alias);
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutName, CmdToUi);
            DeferSaveToPreset();
        }

        private void CompBinItemUpdateRequestChanged(object sender, CompBinItemUpdateRequestEventArgs e)
        {
            var cdi = e.cdi;

            // An update request saves that comp bin item.
            SaveToCompBinItem(cdi);
        }
        #endregion

        internal override void LoadExtraData(XElement xeDeserialize)
        {
            // Base extra data loads only when extra_data exists.
            var exElement = xeDeserialize.Element("extra_data");
            if (exElement != null)
            {
                base.LoadExtraData(xeDeserialize);
            }
        }

        /// <summary>
        /// Set the First/Selected Delegation after loading EXPRESS-Data, as they are Patches.
        /// </summary>
        /// <param name="xeDeserialize">Source of data</param>
        internal override void LoadExtraData4Delegate(XElement xeDeserialize)
        {
            string trans_delegates = string.Empty;
            // M589
            if (ControlsHelper.IsXAttributeExistAndNotNull(xeDeserialize.Element("extra_data"), "TransDelegates"))
            {
                // With extra_data TransDelegates, the prefix before the first '_' becomes this
                // switcher's name, e.g. "x_dsk1" under SPGM gives "SPGM_dsk1".
                trans_delegates = xeDeserialize.Element("extra_data").Attribute("TransDelegates").Value;
                if (trans_delegates.Contains('|'))
                {
                    var orgFirstDel = trans_delegates.Substring(0, trans_delegates.IndexOf('_'));
                    trans_delegates = trans_delegates.Replace(orgFirstDel, m_ViewModel.SwitcherName.ToString());
                }
                else
                {
                    trans_delegates = m_ViewModel.SwitcherName.ToString() + trans_delegates.Substring(trans_delegates.IndexOf('_'));
                }

                // The delegates are passed through SetEXPRESSDelegate and then applied to the
                // view.
                trans_delegates = m_ViewModel.SetEXPRESSDelegate(trans_delegates);

                ProcessDelegateSelection(trans_delegates);
            }
            else
            {
                // Without TransDelegates an empty string is used.
                trans_delegates = m_ViewModel.SetEXPRESSDelegate("");
            }
            // DSK transitions/transition speeds
            m_ViewModel.ProcessDelegateSelection(trans_delegates);
        }

        public bool IsPresetXml
        {
            // Always true for this pane.
            get { return true; }
        }

        private void OnMemPresetSave(object sender, Components.UI.VideoControls.PresetDock.MemPresetEventArgs e)
        {
            // Save preset, then capture thumbnail.
            MemPreset memPreset = e.MemPreset;
            SaveToSessionAndMaybeToMemPreset(memPreset);

            // capture thumbnail
            string CompletePath = memPreset.SavedThumbFilename;
            CreateMemPresetThumbnail(memPreset, CompletePath);
        }

        private void CreateMemPresetThumbnail(MemPreset memPreset, string CompletePath)
        {
            // Main captures whole port, others ET_Processed; 480x480; refresh on UI thread.
            TeeManager.SingletonInstance.TakeSnapshot(IsMain ? Thumbnail.VideoSourceType.WholePort : Thumbnail.VideoSourceType.ET_Processed, IsMain ? -1 : m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber, CompletePath,
                480, 480, true, true, (a, b, c, d) => this.InvokeIfNecessary(() => memPreset.RefreshThumbnail(false)));
        }

        private void OnMemPresetDefault(object sender, Components.UI.VideoControls.PresetDock.MemPresetEventArgs e)
        {
            MemPreset memPreset = e.MemPreset;
            // Default request saves as new preset.
            SaveToSessionAndMaybeToMemPreset(memPreset, SwitcherViewModel.IsNewPreset.Yes);
        }

        private void OnMemPresetLoad(object sender, Components.UI.VideoControls.PresetDock.MemPresetEventArgs e)
        {
            // Load goes through preset index.
            OnSelectMemPresetShortcut(e.MemPreset.Index);
        }

        private void OnSelectMemPresetShortcut(int MemPresetIndex)
        {
            // IsLoadingPreset blocks saves until load ends.
            m_ViewModel.TheSwitcherPaneData.IsLoadingPreset = true;
            // ElementAt throws out of range.
            _currentMemPreset = Preset_Dock.Model.MemPresets.ElementAt(MemPresetIndex);
            XElement SwitcherInfoXmlElement = null;
            if (_currentMemPreset != null && (SwitcherInfoXmlElement = _currentMemPreset.LoadXmlFromPreset()) != null)
            {
                // A failed load clears the preset; success imports comp bins, saves, maybe
                // thumbnails.
                if (LoadSwitcherXML(SwitcherViewModel.LoadSwitcherXml.FromMemoryPreset, SwitcherInfoXmlElement, true)) // M1880
                {
                    m_ViewModel.ClearTheCompBins();
                    m_ViewModel.ImportCompBinItems(MemPresetIndex);
                    m_ViewModel.CopyCompBinItemsToCompMemPresets(m_ViewModel);
                    m_ViewModel.LoadExtraData4CompBinAliases(SwitcherInfoXmlElement);
                    m_ViewModel.SaveSession(SwitcherViewModel.IsNewPreset.No, SimulatedInputData.SaveSourceAsInputName.Yes);

                    // A default thumbnail gets a new capture after about 255 ms.
                    if (_currentMemPreset.ThumbnailImage.UriSource.AbsoluteUri.Equals(_currentMemPreset.DefaultThumbUri))
                    {
                        
                        Task.Delay(255).ContinueWith(_ => this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            CreateMemPresetThumbnail(_currentMemPreset, _currentMemPreset.SavedThumbFilename);
                        })));
                    }
                }
                else
                {
                    _currentMemPreset.Clear();
                }
            }
            // The loading flag is cleared after load.
            m_ViewModel.TheSwitcherPaneData.IsLoadingPreset = false;
        }

        public IVirtualInputsContainer VirtualInputsContainer { get; set; }

        public string Title { get; set; }

        IInputSource[] IVirtualInput.ActiveInputSources
        {
            get
            {
                // LiveSetWidget.SourcesCount is not set when in Dsk mode, so we will use 2 unless a LiveSet
                // is loaded, in which case its source count is used
                int activeCount = m_ViewModel.TheSwitcherPaneData.FXMIXModel.Mode == SwitcherConfigurationMode.LiveSet
                    ? (m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info == null ? 0 : m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info.SourcesCount)
                    : 2;
                // LiveSet uses LiveSet count or 0, other modes 2; null sources give empty.
                return (((IVirtualInput)this).InputSources ?? new IInputSource[0]).Take(activeCount).ToArray();
            }
        }

        IInputSource[] IVirtualInput.InputSources
        {
            get
            {
                // Built once with row A label.
                if (m_ViewModel != null && _inputSources == null && Versioning.IsColorGroupEnabled)
                    _inputSources = new[] { new SwitcherRowInputSource(m_ViewModel.SwitcherName.ToString(), (object)m_RowControls[0] as IUISwitcherRow, AllRowOptions[0].RowLabel, 0) };

                return _inputSources;
            }
        }

        private void OnTCHDExit(object sender, EventArgs e)
        {
            // Exit stops saves.
            m_Exiting = true;
        }

        internal override void DisableTakeAndTransitionWhileInEFFECTMode()
        {
        }

        /// <summary>
        /// Win32 keyboard state, 256 bytes.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetKeyboardState", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool NativeGetKeyboardState([Out] byte[] keyStates);

        private static bool GetKeyboardState(byte[] keyStates)
        {
            // Validates the 256-byte buffer.
            if (keyStates == null)
                throw new ArgumentNullException("keyState");

            if (keyStates.Length != 256)
                throw new ArgumentException("The buffer must be 256 bytes long.", "keyState");

            return NativeGetKeyboardState(keyStates);
        }

        private static byte[] GetKeyboardState()
        {
            var rawState = new byte[256];
            try
            {
                // Failure is caught, buffer returned.
                if (!GetKeyboardState(rawState))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            catch { }
            return rawState;
        }

        private static Boolean AnyKeyPressed()
        {
            bool isPressed = false;
            try
            {
                // Descending removals keep indices valid.
                var state = GetKeyboardState().ToList();
                state.RemoveAt((byte)VirtualKeyCode.RCONTROL);
                state.RemoveAt((byte)VirtualKeyCode.LCONTROL);
                state.RemoveAt((byte)VirtualKeyCode.RSHIFT);
                state.RemoveAt((byte)VirtualKeyCode.LSHIFT);
                state.RemoveAt((byte)VirtualKeyCode.PAUSE);
                state.RemoveAt((byte)VirtualKeyCode.MENU);
                state.RemoveAt((byte)VirtualKeyCode.CONTROL);
                state.RemoveAt((byte)VirtualKeyCode.SHIFT);
                // After skipping the first eight codes, a set high bit means any other key is
                // down.
                isPressed = state.Skip((byte)VirtualKeyCode.BACK).Any(s => (s & 0x80) != 0);
            }
            catch { }
            return isPressed;
        }

        private bool _isChangesLocked
        {
            // True while suspended.
            get { return _callingFromThisCode > 0; }
        }
    }
}
