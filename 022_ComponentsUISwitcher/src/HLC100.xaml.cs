/*
 * Drives a single-row video switcher pane in WPF: it binds to the first switcher view model,
 * builds one row of switcher buttons from the shared column list, wires the background,
 * picture-in-picture, titles and fade-to-black DSK models to handlers, and redraws buttons and
 * T-bar crossfade visuals when incoming simulated-input data changes. Setup runs from the
 * constructor through InitSwitcherPaneView, either at once or when the view models are created.
 * The Initialized handler then adds bank and take actions, and the Loaded handler creates the
 * deferred save action and loads the session. Edits funnel into DeferSaveToPreset, which schedules
 * a session save and marks it pending in StartedSaveOnVirtualIndex; ForcePresetSaveIfPending
 * flushes it before an ME tab change. On a tab change, SetupMETab detaches every subscription from
 * the old view model and then calls ConnectViewToViewModel again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using Components.UI.CG;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.LiveSetControls;
using Versioning = Components.UI.Switcher.Entities.Versioning;
using Components.UI.LiveSetControls.Entities;
using Components.UI.Services.Views;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Microviewers;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Components.UI.VideoControls.PresetDock;
using Framework.UI;
using Framework.UI.Video.Switcher.Thumbnail;
using FrameWork.Win32Utilities;
using WindowsInput;
using Components.UI.Switcher.Interfaces.Views;
using System.Windows.Controls.Primitives;
using Components.UI.Styles;
using Framework.UI.Localization;
using UserControl = System.Windows.Controls.UserControl;

namespace Components.UI.Switcher
{
    public sealed partial class HLC100 : BaseSwitcherPaneView, ISwitcherView, ISwitcherPaneShortCuts, IVirtualInput, ISwticherViewPane
    {
        /// <summary>
        /// Reference value for the mix2 output source: incoming "mix2_output_source" values that
        /// differ from it open an aux button, and reverting triggers the shortcut with this value
        /// again.
        /// </summary>
        private string _defaultOutputSource = "Program";

        /// <summary>
        /// Before all switcher presets are loaded, the setter only stores the value. After that it
        /// either closes the open aux selection or broadcasts the new default straight away.
        /// </summary>
        public string DefaultOutputSource
        {
            get
            {
                return _defaultOutputSource;
            }
            set
            {
                _defaultOutputSource = value;
                if (Switcher.bLoadedAllSwitcherPreset)
                {
                    if(_actionAuxXButton != null)
                    {
                       // The stored aux action itself triggers "mix2_output_source" with the newly
                       // stored default and hides its button, so returning here keeps the shortcut
                       // from being triggered twice.
                       SetMix2Output2Program();
                        return;
                    }

                    m_ShortCuts.TriggerShortcut("mix2_output_source", _defaultOutputSource);
                }
            }
        }

        /// <summary>
        /// Simulated input number of the connected pane data; SetupMETab builds "v" plus this
        /// number to find the pane's virtual-input column, e.g. 3 gives "v3".
        /// </summary>
        public int SwitInpNum
        {
            get
            {
                return m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber;
            }
        }

        private Components.UI.Services.Services.ShortcutsService shortcutsService = new Components.UI.Services.Services.ShortcutsService(Shortcuts.Shortcuts.GetShortcuts());

        /// <summary>
        /// Assigned from TheRockerDSK in BKGDSetup and bound there to the first DSK model, the
        /// background.
        /// </summary>
        public RockerDsk RockerDsk;
        /// <summary>
        /// Read in SetupMETab only when the pane data is not in express mode, and
        /// InitSwitcherPaneView turns express mode on for this pane.
        /// </summary>
        public LiveSet_DSK_Toggle_Control LiveSet_BKGD_Toggle_Control;
        /// <summary>
        /// Composition bin grid size as dependency properties, so XAML can bind to them; their
        /// defaults come from SwitcherViewModel.iCompBinNumColumns and iCompBinNumRows in the
        /// static constructor.
        /// </summary>
        public int CompBinNumCol
        {
            get
            {
                return (int)GetValue(CompBinNumColProperty);
            }
            set
            {
                SetValue(CompBinNumColProperty, value);
            }
        }
        public int CompBinNumRow
        {
            get
            {
                return (int)GetValue(CompBinNumRowProperty);
            }
            set
            {
                SetValue(CompBinNumRowProperty, value);
            }
        }

        /// <summary>
        /// T-bar lighting brushes are registered with empty metadata, so they read as null until
        /// something sets them.
        /// </summary>
        public Brush TBarLighting
        {
            get
            {
                return (Brush)GetValue(TBarLightingProperty);
            }
            set
            {
                SetValue(TBarLightingProperty, value);
            }
        }

        public Brush TBarLightingTrans
        {
            get
            {
                return (Brush)GetValue(TBarLightingTransProperty);
            }
            set
            {
                SetValue(TBarLightingTransProperty, value);
            }
        }

        /// <summary>
        /// Set in SetupMETab from the connected view model on non-main panes; main panes keep the
        /// registered default of 0.
        /// </summary>
        public int VirtualInputIndex
        {
            get { return (int)GetValue(VirtualInputIndexProperty); }
            set { SetValue(VirtualInputIndexProperty, value); }
        }

        private readonly int[] _overlayDirections = new int[5];
        private List<string> _listOfLookAheadIngorePosition = new List<string> { "source", "position", "speed" };
        public const int MaximumMainSources = 2;
        public const int MaximumVirtualInputSources = 4;

        public const int NumRows = 4;
        /// <summary>
        /// Per-row foreground brushes as attached properties; SwitcherPaneViewSetup reads them from
        /// this pane in A to D order and applies them to as many row controls as exist.
        /// </summary>
        public static readonly DependencyProperty RowAForegroundProperty;
        public static readonly DependencyProperty RowBForegroundProperty;
        public static readonly DependencyProperty RowCForegroundProperty;
        public static readonly DependencyProperty RowDForegroundProperty;
        /// <summary>
        /// Defaults to both Dsk and LiveSet flags combined, so both modes are allowed unless a
        /// caller narrows the value.
        /// </summary>
        public static readonly DependencyProperty AllowedConfigurationModesProperty;
        public static readonly DependencyProperty SwitcherPaneTypeProperty;
        public static readonly DependencyProperty SwitcherNameProperty;
        public static readonly DependencyProperty VirtualInputIndexProperty;
        public static readonly DependencyProperty TBarLightingProperty;
        public static readonly DependencyProperty TBarLightingTransProperty;
        public static readonly DependencyProperty CompBinNumColProperty;
        public static readonly DependencyProperty CompBinNumRowProperty;
        public static readonly double SwitcherButtonMaxWidth;
        private ITitleEditOwner _titleEditOwner;
        /// <summary>
        /// Set while BinCombo_SelectionChanged resets the combo to no selection, so the
        /// SelectionChanged raised by that reset does not load a bin.
        /// </summary>
        private bool ignBimboSel;
        /// <summary>
        /// Product setting read once per Initialized; any non-blank value turns on HasCrosspoints,
        /// which changes the button template and margins in SwitcherButtonSetup.
        /// </summary>
        private static string numCrosspointOutsStr;
        /// <summary>
        /// Serializes the body of SaveToSessionAndMaybeToMemPreset so that two saves never write
        /// the session or a preset at the same time.
        /// </summary>
        private readonly object m_PresetLock = new object();
        private Pair<bool, string> _newPreset = new Pair<bool, string>(false, string.Empty);
        private List<string> _grabTBarList = new List<string>();
        private Dictionary<string, double> _tbarlist = new Dictionary<string, double>();
        private Dictionary<ContextMenu, bool> _alreadySetFrmBfrs = new Dictionary<ContextMenu, bool>();
        private Dictionary<int,List<ItemsControl>> _listOfItmsCntrlFrmBfr = new Dictionary<int,List<ItemsControl>>();
        private List<string> ListOfShrtCuts4MacroLogging = new List<string>();
        private Dictionary<int, SwitcherButton> SwitcherBtnBanks = new Dictionary<int, SwitcherButton>(4);
        private List<int> _listOfSelPreVizMAMEs = new List<int>(9);
        private InputSimulator m_InputSimulator = new InputSimulator();

        /// <summary>
        /// One-shot guards that make the Initialized and Loaded handlers run their setup once per
        /// instance, even if WPF raises those events again.
        /// </summary>
        private bool m_Initialized;
        private bool m_Loaded;
        /// <summary>
        /// Frozen in the static constructor, so one instance can serve as the default value of all
        /// four row foreground properties.
        /// </summary>
        private static Brush _defaultRowForeground;
        /// <summary>
        /// Snapshots of the incoming background, DSK and FTB T-bar positions, taken by
        /// Tbar_MouseDown when a T-bar is pressed.
        /// </summary>
        private double _bkgdTemp;
        private double _dsk1Temp;
        private double _dsk2Temp;
        private double _ftbTemp;
        /// <summary>
        /// Nesting counter behind SuspendChanges and ResumeChanges; _isChangesLocked is true while
        /// it is above zero.
        /// </summary>
        private int _callingFromThisCode;
        private List<int> _registeredMEs;
        /// <summary>
        /// Set by OnTCHDExit when the session handler raises SaveForExit; once true,
        /// SaveToSessionAndMaybeToMemPreset does nothing.
        /// </summary>
        private bool m_Exiting;
        /// <summary>
        /// Created in SwitcherPaneViewSetup during Loaded; until then DeferSaveToPreset sees null
        /// and schedules nothing.
        /// </summary>
        private DeferredAction m_DeferSaveToPresetAction;

        /// <summary>
        /// The setter forwards the owner to Titles_Control when it exists, and DSKsSetup copies it
        /// again after models are attached, so setting it before or after setup both reach the
        /// control.
        /// </summary>
        public ITitleEditOwner TitleEditOwner
        {
            get { return _titleEditOwner; }
            set {
                _titleEditOwner = value;
                if (Titles_Control != null)
                {
                    Titles_Control.TitleEditOwner = value;
                }
            }
        }


        /// <summary>
        /// Preset being loaded by OnSelectMemPresetShortcut; the delayed thumbnail callback reads
        /// this field, not a local copy.
        /// </summary>
        private Components.UI.VideoControls.PresetDock.MemPreset _currentMemPreset;
        /// <summary>
        /// On becoming visible, the BinCombo is made focusable and given keyboard focus; a change
        /// to hidden returns at once.
        /// </summary>
        private void bimbo_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                return;
            }
            var bimbo = sender as Components.UI.VideoControls.BinCombo;
            if (bimbo != null)
            {
                bimbo.Focusable = true;
                System.Windows.Input.Keyboard.Focus(bimbo);
            }
        }
        /// <summary>
        /// Lazily built cache for IVirtualInput.InputSources; it stays null until the build
        /// conditions hold.
        /// </summary>
        private IInputSource[] _inputSources;
        /// <summary>
        /// The count depends on mode. In LiveSet it is the first LiveSet's SourcesCount, or 0
        /// without Info; otherwise it is 2. If InputSources holds one entry outside LiveSet,
        /// Take(2) still yields one, and a null InputSources yields an empty array.
        /// </summary>
        IInputSource[] IVirtualInput.ActiveInputSources
        {
            get
            {
                int i = (m_ViewModel.TheSwitcherPaneData.FXMIXModel.Mode == SwitcherConfigurationMode.LiveSet) ? ((m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info == null) ? 0 : m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info.SourcesCount) : 2;
                return (((IVirtualInput)this).InputSources ?? new IInputSource[0]).Take(i).ToArray();
            }
        }

        /// <summary>
        /// The cache is built on the first call that finds a view model and color groups enabled: a
        /// single source wrapping row control 0 with the first row label. Until then each call
        /// returns null and tries again.
        /// </summary>
        IInputSource[] IVirtualInput.InputSources
        {
            get
            {
                if (m_ViewModel != null && _inputSources == null && Versioning.IsColorGroupEnabled)
                {
                    _inputSources = new[]
                    {
                        new SwitcherRowInputSource(m_ViewModel.SwitcherName.ToString(),this.m_RowControls[0] as IUISwitcherRow, AllRowOptions[0].RowLabel, 0)
                    };
                }
                return _inputSources;
            }
        }
        public IVirtualInputsContainer VirtualInputsContainer {get; set; }
        public string Title { get; set; }

        /// <summary>
        /// This pane does not hand out DSKs by index through this interface member; every call
        /// throws NotSupportedException.
        /// </summary>
        public IDsk GetDskByIndex(int layerIndex)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// XML export through this member is not supported by this pane; every call throws
        /// NotSupportedException.
        /// </summary>
        public XElement GetXML(int SimInpNum)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Forwards straight to the view model; the visual T-bar update is SetTBarVisuals.
        /// </summary>
        public void SetTBar(bool holdAtBottom, params KeyValuePair<string, double>[] plist)
        {
            m_ViewModel.SetTBar(holdAtBottom, plist);
        }
        public SwitcherViewType TheSwitcherViewType { get; set; }
        /// <summary>
        /// Registers all dependency properties once per type. The default row brush is frozen
        /// before it is passed as metadata, because a shared default value must not be mutable.
        /// </summary>
        static HLC100()
        {
            _defaultRowForeground = (Brush)new BrushConverter().ConvertFrom("#FF500000");
            _defaultRowForeground.Freeze();
            RowAForegroundProperty = DependencyProperty.RegisterAttached("RowAForeground", typeof(Brush), typeof(HLC100), new UIPropertyMetadata(_defaultRowForeground));
            RowBForegroundProperty = DependencyProperty.RegisterAttached("RowBForeground", typeof(Brush), typeof(HLC100), new UIPropertyMetadata(_defaultRowForeground));
            RowCForegroundProperty = DependencyProperty.RegisterAttached("RowCForeground", typeof(Brush), typeof(HLC100), new UIPropertyMetadata(_defaultRowForeground));
            RowDForegroundProperty = DependencyProperty.RegisterAttached("RowDForeground", typeof(Brush), typeof(HLC100), new UIPropertyMetadata(_defaultRowForeground));
            AllowedConfigurationModesProperty = DependencyProperty.Register("AllowedConfigurationModes", typeof(SwitcherConfigurationMode), typeof(HLC100), new PropertyMetadata(SwitcherConfigurationMode.Dsk | SwitcherConfigurationMode.LiveSet));
            SwitcherPaneTypeProperty = DependencyProperty.RegisterAttached("SwitcherPaneType", typeof(eSwitcherPaneType), typeof(HLC100), new UIPropertyMetadata(eSwitcherPaneType.SwitcherMain));
            SwitcherNameProperty = DependencyProperty.RegisterAttached("SwitcherName", typeof(eLayerPrefix), typeof(HLC100), new UIPropertyMetadata(eLayerPrefix.ME));
            VirtualInputIndexProperty = DependencyProperty.Register("VirtualInputIndex", typeof(int), typeof(HLC100), new PropertyMetadata(0));
            TBarLightingProperty = DependencyProperty.Register("TBarLighting", typeof(Brush), typeof(HLC100), new UIPropertyMetadata());
            TBarLightingTransProperty = DependencyProperty.Register("TBarLightingTrans", typeof(Brush), typeof(HLC100), new UIPropertyMetadata());
            CompBinNumColProperty = DependencyProperty.Register("CompBinNumCol", typeof(int), typeof(HLC100), new UIPropertyMetadata(SwitcherViewModel.iCompBinNumColumns));
            CompBinNumRowProperty = DependencyProperty.Register("CompBinNumRow", typeof(int), typeof(HLC100), new UIPropertyMetadata(SwitcherViewModel.iCompBinNumRows));
        }

        /// <summary>
        /// Accessor pair for the attached property; any DependencyObject can carry the value, and
        /// SwitcherPaneViewSetup reads it back from this pane.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public static Brush GetRowAForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(RowAForegroundProperty);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static void SetRowAForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowAForegroundProperty, value);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static Brush GetRowBForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(RowBForegroundProperty);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static void SetRowBForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowBForegroundProperty, value);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static Brush GetRowCForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(RowCForegroundProperty);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static void SetRowCForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowCForegroundProperty, value);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static Brush GetRowDForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(RowDForegroundProperty);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static void SetRowDForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(RowDForegroundProperty, value);
        }

        public static eSwitcherPaneType GetSwitcherPaneType(DependencyObject obj)
        {
            return (eSwitcherPaneType)obj.GetValue(SwitcherPaneTypeProperty);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static void SetSwitcherPaneType(DependencyObject obj, eSwitcherPaneType value)
        {
            obj.SetValue(SwitcherPaneTypeProperty, value);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static eLayerPrefix GetSwitcherName(DependencyObject obj)
        {
            return (eLayerPrefix)obj.GetValue(SwitcherNameProperty);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static void SetSwitcherName(DependencyObject obj, eLayerPrefix value)
        {
            obj.SetValue(SwitcherNameProperty, value);
        }

        public SwitcherConfigurationMode AllowedConfigurationModes
        {
            get
            {
                return (SwitcherConfigurationMode)this.GetValue(AllowedConfigurationModesProperty);
            }
            set
            {
                this.SetValue(AllowedConfigurationModesProperty, value);
            }
        }

        /// <summary>
        /// This pane exposes no FTB through the interface; the getter always returns null.
        /// </summary>
        public IFTB FTB
        {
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




        /// <summary>
        /// Column index of the outgoing simulated input, or null when none is assigned.
        /// </summary>
        public int? MESimInpNum
        {
            get
            {
                return m_ViewModel.TheSwitcherPaneData.OutSimInpData.SimulatedInputColumnIndex;
            }
        }

        /// <summary>
        /// FinishedProcessingMsgs is hooked before InitializeComponent. The aux buttons are
        /// captured only after it, because the named grid exists only once the XAML has been
        /// loaded.
        /// </summary>
        public HLC100()       // switcher main
        {
            this.IsMain = true;
            this.TheSwitcherViewType = SwitcherViewType.HLC100;

            Switcher.FinishedProcessingMsgs += FinishedProcessingIncXml;
            InitializeComponent();

            _listOfAuxButtons = new List<OnyxButton>(Aux_Button_UniformGrid.Children.OfType<OnyxButton>());
            // The row options grid is shown only when the product type is TC1 or the product name
            // setting equals "TC1MINI", compared without regard to case.
            if (FrameWork.Versions.CLR.Access.ProductType() == FrameWork.Versions.Base.CLR.ProductType.TC1 || string.Equals(FrameWork.Versions.CLR.Access.Setting("/product/name"), "TC1MINI", StringComparison.OrdinalIgnoreCase))
            {
                RowOptions_grid.Visibility = System.Windows.Visibility.Visible;
            }
            // If the switcher view models already exist, the pane is set up now; otherwise setup
            // waits for the SwitcherViewModelsCreated event.
            if (Switcher.IsSwitcherViewModelsCreated)
            {
                InitSwitcherPaneView();
            }
            else
            {
                Switcher.SwitcherViewModelsCreated += new System.EventHandler(Switcher_SwitcherViewModelsCreated);
            }
        }

        private void Switcher_SwitcherViewModelsCreated(object sender, System.EventArgs e)
        {
            InitSwitcherPaneView();
        }

        /// <summary>
        /// Binds the pane to the first switcher view model. First() throws on an empty list, so the
        /// null check only covers a null entry.
        /// </summary>
        private void InitSwitcherPaneView()
        {
            var svm = Switcher.ListOfTheSwitcherViewModels.First();
            if (svm != null)
            {
                m_ViewModel = svm;
                this.IsMain = svm.IsMain;
                // This pane runs in express mode with exactly one row. SwitcherButtonSetup indexes
                // one-element arrays by row, so m_NumRows must stay 1.
                svm.TheSwitcherPaneData.IsExpressMode = true;

                m_NumRows = svm.TheSwitcherPaneData.MaxNumRows = 1;
                m_ColumnList = Switcher.TheColumnList;

                m_ShortCuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
                _registeredMEs = new List<int>();


                // Only the first row, its label sub-grid and its row options are passed to the
                // base setup; every other row slot is null.
                SetupAbstractBase   (
                                        svm,
                                        null, null, null, null,
                                        null, this.UniRowA, null, null, null,
                                        UniRowAsub, null, null, null,
                                        RowOptions1,
                                        null, null,
                                        null, null,
                                        null,
                                        null, null
                                    );
                AttachToShortcuts();
                AttachToStates();

                SetupTheRouter();

                // Column edits schedule a preset save only after Switcher.bFinishedLoading, so
                // loading the column list does not trigger saves.
                Components.UI.Controls.ControlsHelper.ForEach(m_ColumnList, col =>
                {
                    col.PropertyChanged += (s, e) =>
                                        {
                                            if (Switcher.bFinishedLoading)
                                            {
                                                DeferSaveToPreset();
                                            };
                                        };
                });
                m_ShortCuts.AttachToShortcut("copy_main_to_previz", OnCopyMAME2PreViz);
                m_ShortCuts.AttachToShortcut("copy_previz_to_main", OnCopyPreViz2MAME);

                // SwitcherButtonSetup appends the button row to m_RowControls;
                // ConnectViewToViewModel then maps m_RowControls[0] to the first view-model row,
                // so this order is kept.
                SwitcherButtonSetup();
                ConnectViewToViewModel(m_ViewModel);

                // A "preset_docks" feature setting of "False", compared without regard to case,
                // collapses all preset dock parts and removes the switcher area's margin.
                if (string.Equals(FrameWork.Versions.CLR.Access.Setting("/features/preset_docks"), "False", StringComparison.OrdinalIgnoreCase))
                {
                    this.ThePresetDockGrid.Visibility = System.Windows.Visibility.Collapsed;
                    this.PresetDock_Slideout.Visibility = System.Windows.Visibility.Collapsed;
                    this.PresetDock_Slideout_02.Visibility = System.Windows.Visibility.Collapsed;
                    this.Main_Switcher_Area.Margin = new Thickness(0);
                }

                // Marks the pane as exiting when the session saves for exit, which turns later
                // preset saves into no-ops.
                SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;
            }
        }

        /// <summary>
        /// Skipped in the designer and after the first run. Bank buttons are wired only on the main
        /// pane, and the whole bank strip is collapsed when the product type is TCMini.
        /// </summary>
        private void TheSwitcherPane_Initialized(object sender, System.EventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            if (m_Initialized)
            {
                return;
            }
            m_Initialized = true;

            if (this.IsMain)
            {
                bool isTC1 = FrameWork.Versions.CLR.Access.ProductType() == FrameWork.Versions.Base.CLR.ProductType.TCMini;
                this.banks.Visibility = (isTC1) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;

                this.Bank1 = bank1;
                // Each bank sends its zero-based index to the switcher unless Switcher.IgnoreBanks
                // is set. The crosspoint pane's current bank is updated either way, when that pane
                // was found.
                bank1.Checked += delegate(object s, RoutedEventArgs ee)
                {
                    if (!Switcher.IgnoreBanks)
                    {
                        Switcher.TriggerSwitcherBank(0);
                    }
                    if (this.CpPane != null)
                    {
                        this.CpPane.CpCurrentBank = 0;
                    }
                };

                this.Bank2 = bank2;
                bank2.Checked += delegate(object s, RoutedEventArgs ee)
                {
                    if (!Switcher.IgnoreBanks)
                    {
                        Switcher.TriggerSwitcherBank(1);
                    }
                    if (this.CpPane != null)
                    {
                        this.CpPane.CpCurrentBank = 1;
                    }
                };
            
                this.Bank3 = bank3;
                bank3.Checked += delegate(object s, RoutedEventArgs ee)
                {
                    if (!Switcher.IgnoreBanks)
                    {
                        Switcher.TriggerSwitcherBank(2);
                    }
                    if (this.CpPane != null)
                    {
                        this.CpPane.CpCurrentBank = 2;
                    }
                };
            
                // Swallowing a press on a bank that is already checked keeps a second click from
                // changing its state.
                bank1.PreviewMouseLeftButtonDown += delegate(object s, System.Windows.Input.MouseButtonEventArgs ee) { if (bank1.IsChecked.Value) ee.Handled = true; };
                bank2.PreviewMouseLeftButtonDown += delegate(object s, System.Windows.Input.MouseButtonEventArgs ee) { if (bank2.IsChecked.Value) ee.Handled = true; };
                bank3.PreviewMouseLeftButtonDown += delegate(object s, System.Windows.Input.MouseButtonEventArgs ee) { if (bank3.IsChecked.Value) ee.Handled = true; }; 
            }

            numCrosspointOutsStr = FrameWork.Versions.CLR.Access.Setting("/product/num_crosspoint_outputs");
            if(numCrosspointOutsStr.IsNOTNullOrEmptyOrEmptySpace())
            {
                this.HasCrosspoints = true;
            }
            // Fade-to-black action: with Shift held it triggers the pane's FTBAutoReverse
            // shortcut, otherwise FTBAuto. Without a view model or shortcuts it does nothing.
            this.FTBAction = new Action(() =>
            {
                if (this.m_ViewModel != null && this.m_ShortCuts != null)
                {
                    bool IsShlftKeyPressed = (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) || Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift));
                    this.m_ShortCuts.TriggerShortcut(IsShlftKeyPressed ? this.m_ViewModel.TheSwitcherPaneData.FTBAutoReverse : this.m_ViewModel.TheSwitcherPaneData.FTBAuto);
                }
                return;
            });

            // Take action: with Ctrl held it runs the FTB action instead. Otherwise it triggers
            // "<prefix>_take" asynchronously, tagged with sender "ui.switcher", and flashes the
            // take state through BkgdHasTaken.
            this._takeAction = new Action(() =>
            {
                if (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
                {
                    this.FTBAction.Invoke();
                }
                else
                {
                    this.m_ShortCuts.TriggerShortcut(this.ShortcutPrefix + "_take", new Components.UI.Shortcuts.ShortcutEventArgs { SenderName = "ui.switcher" }, Components.UI.Shortcuts.ShortcutProcessing.Asynchronous, true);
                    this.BkgdHasTaken();
                }
                return;
            });
            
            // Bank visibility follows the page count only when banks are shown, there is more than
            // one page and at most two sources. Two pages show banks 1 and 2; three or four pages
            // show all three, since there is no fourth bank button.
            if (this.banks.Visibility == System.Windows.Visibility.Visible && Switcher.NumberOfPages != 1 && this.SourcesCount <= 2)
            {
                if (Switcher.NumberOfPages == 2)
                {
                    this.bank1.Visibility = System.Windows.Visibility.Visible;
                    this.bank2.Visibility = System.Windows.Visibility.Visible;
                    this.bank3.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (Switcher.NumberOfPages == 3)
                {
                    this.bank1.Visibility = System.Windows.Visibility.Visible;
                    this.bank2.Visibility = System.Windows.Visibility.Visible;
                    this.bank3.Visibility = System.Windows.Visibility.Visible;
                }
                else if (Switcher.NumberOfPages == 4)
                {
                    this.bank1.Visibility = System.Windows.Visibility.Visible;
                    this.bank2.Visibility = System.Windows.Visibility.Visible;
                    this.bank3.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Places every row control in grid column 1 and binds RowsColumn's min and max width to
        /// the first row. Main panes label row 0 with the "PgmAllCaps" resource and later rows with
        /// "PrevAllCaps"; other panes use letters, so i = 2 gives "C".
        /// </summary>
        private void RowOptionBindings()
        {
            for (int i = 0; i < this.m_NumRows; i++)
            {
                System.Windows.Controls.Grid.SetColumn(m_RowControls[i], 1);
            }
            if (m_RowControls.Count > 0)
            {
                var rowwb = new Binding("MaxWidth");
                rowwb.Source = m_RowControls[0];
                RowsColumn.SetBinding(ColumnDefinition.MaxWidthProperty, rowwb);
                rowwb = new Binding("MinWidth");
                rowwb.Source = m_RowControls[0];
                RowsColumn.SetBinding(ColumnDefinition.MinWidthProperty, rowwb);
            }

            for (int i = 0; i < AllRowOptions.Count(); i++)
            {
                AllRowOptions[i].RowLabel = IsMain ? (i == 0 ? LocalizedString.GetStringResource("PgmAllCaps") : LocalizedString.GetStringResource("PrevAllCaps")) : new string((char)('A' + i), 1);
            }
        }

        /// <summary>
        /// The CS shift and ctrl handlers are empty; mix2_output_source triggers drive the aux
        /// buttons through OnShortcutOutput2Changed.
        /// </summary>
        private void AttachToShortcuts()
        {
            m_ShortCuts.AttachToShortcut("cs_shift_changed", OnShortcutCSSHIFTChanged);
            m_ShortCuts.AttachToShortcut("cs_ctrl_changed", OnShortcutCSCTRLChanged);
            m_ShortCuts.AttachToShortcut("mix2_output_source", OnShortcutOutput2Changed);
        }

        /// <summary>
        /// State changes of mix2_output_source, as opposed to triggers, act only before all presets
        /// are loaded; see OnShortcutOutput2StateChanged.
        /// </summary>
        private void AttachToStates()
        {
            m_ShortCuts.AttachToStateChange("mix2_output_source", OnShortcutOutput2StateChanged);
        }

        /// <summary>
        /// m_Loaded is set before the view-model check, so a Loaded raised while m_ViewModel is
        /// still null is not retried on a later Loaded.
        /// </summary>
        private void TheSwitcherPane_Loaded(object sender, System.Windows.RoutedEventArgs e)    
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            if (m_Loaded)
            {
                return;
            }
            m_Loaded = true;

            if (m_ViewModel == null) return;
            bool isTC1 = false;

            // A secondary pane loaded before any ME tab was opened skips LoadSession here;
            // SetupMETab loads its session when the tab opens.
            if (!IsMain && !Switcher.bMETabOpenedFirstTime)
            {
                isTC1 = true;
            }

            // Each aux button's X_Button is found in its applied template at load time; an aux
            // button whose template has no such part gets no click handler.
            _listOfAuxButtons.ForEach(auxBtn =>
            {
                OnyxButton btnX = auxBtn.Template.FindName("X_Button", auxBtn) as OnyxButton;
                if (btnX != null)
                {
                    btnX.Click += X_Btn_Click;
                }
            });


            SwitcherPaneViewSetup();

            if (!isTC1)
            {
                LoadSession(SwitcherViewModel.LoadSwitcherXml.FromTCStart);
            }
            Preset_Dock.DockOpenChanged += Preset_Dock_DockOpening;

            // CpPane is found by the logical name "CpPane1" in the parent window and stays null if
            // it is absent; the bank handlers check for null before using it.
            this.theRoot = ControlsHelper.GetParentWindow(this);
            this.CpPane = (CrosspointPane)LogicalTreeHelper.FindLogicalNode(theRoot, "CpPane1");
        }

        /// <summary>
        /// Applies the attached row foregrounds to the row controls. Math.Min caps the loop at four
        /// brushes and at the number of rows, so a single row takes only RowAForeground.
        /// </summary>
        private void SwitcherPaneViewSetup()
        {
            Switcher.SwitcherEffectLoadedEvent += Switcher_SwitcherEffectLoadedEvent;
            Brush[] foregrounds =
            {
                GetRowAForeground(this),
                GetRowBForeground(this),
                GetRowCForeground(this),
                GetRowDForeground(this)
            };
            for (int i = 0; i < Math.Min(foregrounds.Count(), m_RowControls.Count()); i++)
            {
                ((UserControl)m_RowControls[i]).Foreground = foregrounds[i];
            }

            // The deferred action calls SaveSession directly, so the exit, loading and mode-change
            // checks of SaveToSessionAndMaybeToMemPreset do not apply when it fires;
            // DeferSaveToPreset checks its own conditions when scheduling.
            m_DeferSaveToPresetAction = DeferredAction.Create(() => 
                {
                    m_ViewModel.SaveSession(SwitcherViewModel.IsNewPreset.No);
                }, null);

            Preset_Dock.Visibility = Visibility.Visible;
            Tab_Background_new.Visibility = Visibility.Visible;
            // The right-click handler that opens button menus from anywhere over the row is
            // attached on every product type except TC1.
            if (FrameWork.Versions.CLR.Access.ProductType() != FrameWork.Versions.Base.CLR.ProductType.TC1)
            {
                this.MainGrid.MouseRightButtonDown += OnMainGridMouseRightButtonDown;
            }
        }

        /// <summary>
        /// After an incoming XML batch is processed, the outgoing data's PreLoad flag is cleared
        /// once. The reset is batched and closed with FinishChangesSilently instead of
        /// FinishChanges.
        /// </summary>
        private void FinishedProcessingIncXml(object sender, FinishedProcessingMsgsEventArgs e )
        {
            if (e.Direction == ProcessSourceChanges.xml_direction.Incoming)
            {
                if (m_ViewModel != null)
                {
                    if (m_ViewModel.TheSwitcherPaneData.OutSimInpData.PreLoad)
                    {
                        SwitcherOutXmlMsg.BeginChanges();
                        m_ViewModel.TheSwitcherPaneData.OutSimInpData.PreLoad = false;
                        SwitcherOutXmlMsg.FinishChangesSilently();
                    }
                }
            }
        }
        /// <summary>
        /// Called at startup and again by SetupMETab on each tab change. SetupMETab detaches the
        /// handlers added here from the old view model first, so each event keeps a single
        /// subscription.
        /// </summary>
        private void ConnectViewToViewModel(SwitcherViewModel svm)
        {
            m_ViewModel = svm;
            Preset_Dock.Model = m_ViewModel.MemPresetDockModel;
            m_ViewModel.MemPresetDockModel.MemPresetSaveRequest += OnMemPresetSave;
            m_ViewModel.MemPresetDockModel.MemPresetLoadRequest += OnMemPresetLoad;
            m_ViewModel.MemPresetDockModel.MemPresetRequestDefault += OnMemPresetDefault;

            // Non-main panes share the global ME_PREVIEW look-ahead data: the outgoing data takes
            // it directly and the incoming data takes its Twin.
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

            // Sub-setups run after the view-model events are hooked; the macro-logging list is
            // cleared before it is rebuilt, so reconnects do not add duplicate names.
            MapSwitcherRow((IViewSwitcherRow)m_RowControls[0], m_ViewModel.ListOfSwitcherRows[0]);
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

        /// <summary>
        /// Without row models nothing is bound. Otherwise the single row-options control takes row
        /// model 0, and except on PreViz panes the row's GroupColor follows that model one way.
        /// </summary>
        private void RowOptionsSetup()
        {
            if (m_ViewModel.TheSwitcherPaneData.RowModels.Count() == 0) return;
            
            RowOptions_Control rocAB = AllRowOptions.ElementAt(0);
            
            RowOptionsModel romAB = m_ViewModel.TheSwitcherPaneData.RowModels[0];
           
            rocAB.Model = romAB;

            if (m_ViewModel.SwitcherPaneType != eSwitcherPaneType.PreViz)
            {
                m_RowControls[0].SetBinding(SwitcherButtonRow.GroupColorProperty, new Binding("GroupColor") { Source = romAB, Mode = BindingMode.OneWay });
            }
        }

        internal void ResetColorGroupsToDefaults()
        {
            m_ViewModel.ResetColorGroupsToDefaults();
        }

        #region DSKs

        /// <summary>
        /// RockerDsk is assigned before BKGDControlSetup, which dereferences it. UpdateMode then
        /// runs a mode change batch before the rocker is bound to the first DSK, the background,
        /// and its events are hooked.
        /// </summary>
        private void BKGDSetup()
        {
            RockerDsk = this.TheRockerDSK;
            BKGDControlSetup();
            UpdateMode();
            RockerDsk.Model = m_ViewModel.TheSwitcherPaneData.DSKs.First();
            SubscribeToBKGDEvents();
        }

        /// <summary>
        /// BackgroundDsk is resolved through m_ViewModel at call time, so SetupMETab calls
        /// UnSubscribeToBKGDEvents while the old view model is still connected; otherwise the old
        /// handlers would stay attached.
        /// </summary>
        internal void SubscribeToBKGDEvents()
        {
            this.BackgroundDsk.Transition.Changed += Transition_Changed;
            this.BackgroundDsk.TBar.TakePushed += DSK_TakePushed;
            this.BackgroundDsk.TBar.AutoTakePushed += TBar_AutoTakePushed;
            this.BackgroundDsk.Positioning.Changed += Positioning_Changed;
        }

        internal void UnSubscribeToBKGDEvents()
        {
            this.BackgroundDsk.Transition.Changed -= Transition_Changed;
            this.BackgroundDsk.TBar.TakePushed -= DSK_TakePushed;
            this.BackgroundDsk.TBar.AutoTakePushed -= TBar_AutoTakePushed;
            this.BackgroundDsk.Positioning.Changed -= Positioning_Changed;
        }

        /// <summary>
        /// Transition, auto-take and positioning changes only schedule a save, and all three are
        /// ignored while the ME tab index is changing so the tab switch's own reload does not
        /// schedule saves.
        /// </summary>
        private void Transition_Changed(object sender, TransitionChangeEventArgs e)
        {
            if (!SwitcherViewModel.IsMETabIndexChanging)
            {
                eTransitionTypes SetTransitionType = (e.Model as DskModel).TransitionType;
                DeferSaveToPreset();
            }
        }

        private void TBar_AutoTakePushed(object sender, TBarEventArgs e)
        {
            if (!SwitcherViewModel.IsMETabIndexChanging)
            {
                DeferSaveToPreset();
            }
        }

        /// <summary>
        /// Same rule as the transition handler: positioning changes schedule a save unless the ME
        /// tab index is changing.
        /// </summary>
        private void Positioning_Changed(object sender, PositioningChangedEventArgs e)
        {
            if (!SwitcherViewModel.IsMETabIndexChanging)
            {
                DeferSaveToPreset();
            }
        }

        /// <summary>
        /// Gives the rocker its element name and view-state name, stretches it, and places it in
        /// grid column 3.
        /// </summary>
        internal void BKGDControlSetup()
        {
            RockerDsk.Name = "LiveSet_BKGD_Toggle_Control"; 
            ViewStateManager.SetName(RockerDsk, "comapct_background_transition");

            RockerDsk.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            RockerDsk.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            Grid.SetColumn(RockerDsk, 3);
        }

        /// <summary>
        /// Needs at least three DSKs. DSK 1 goes to the PiP control with Stills as default source,
        /// and DSK 2 to the titles control with BFR1. The PiP source combobox is handed to DSK 1 of
        /// the first switcher view model only, through Take(1).
        /// </summary>
        private void DSKsSetup()
        {
            Components.UI.Controls.ControlsHelper.ForEach(Switcher.ListOfTheSwitcherViewModels.Take(1), SwitViewModel => SwitViewModel.TheSwitcherPaneData.DSKs.ElementAt(1).DSKSourceCombobox = PiP_Control.DSK_Source_Combobox);
            PiP_Control.Model = m_ViewModel.TheSwitcherPaneData.DSKs[1];
            PiP_Control.Model.DefaultSource = Components.UI.Switcher.Interfaces.Constants.SwitcherColumn.Stills;
            PiP_Control.Model.SwitcherPane = m_ViewModel;
            Titles_Control.Model = m_ViewModel.TheSwitcherPaneData.DSKs[2];
            Titles_Control.Model.DefaultSource = Components.UI.Switcher.Interfaces.Constants.SwitcherColumn.BFR1;
            Titles_Control.Model.SwitcherPane = m_ViewModel;
            Titles_Control.TitleEditOwner = this.TitleEditOwner;
            SubscribeToDSKEvents(PiP_Control.Model);
            SubscribeToDSKEvents(Titles_Control.Model);
        }

        /// <summary>
        /// Besides the DSK's own events, this hooks PositioningStarted on every row model once per
        /// call, so DSKsSetup's two calls add it twice per row model; UnSubscribeToDSKEvents
        /// removes it the same number of times.
        /// </summary>
        internal void SubscribeToDSKEvents(DskModel dskModel)
        {
            dskModel.Transition.Changed += Transition_Changed;
            dskModel.TBar.TakePushed += DSK_TakePushed;
            dskModel.TBar.AutoTakePushed += TBar_AutoTakePushed;
            dskModel.Positioning.Changed += Positioning_Changed;
            dskModel.PositioningStarted += DSK_PositioningOpened;
            dskModel.PositioningEnded += DSK_PositioningClosed;
            m_ViewModel.TheSwitcherPaneData.RowModels.ForEach(rom => rom.PositioningStarted += RowOptions_DSK_PositioningOpened);
        }

        internal void UnSubscribeToDSKEvents(DskModel dskModel)
        {
            dskModel.Transition.Changed -= Transition_Changed;
            dskModel.TBar.TakePushed -= DSK_TakePushed;
            dskModel.TBar.AutoTakePushed -= TBar_AutoTakePushed;
            dskModel.Positioning.Changed -= Positioning_Changed;
            dskModel.PositioningStarted -= DSK_PositioningOpened;
            dskModel.PositioningEnded -= DSK_PositioningClosed;
            m_ViewModel.TheSwitcherPaneData.RowModels.ForEach(rom => rom.PositioningStarted -= RowOptions_DSK_PositioningOpened);
        }

        #endregion
        #region SOURCES
        private void SourcesChangesSetup()
        {
            m_ViewModel.TheSwitcherPaneData.IncSimInpData.SimulatedInputDataChanged += IncSimInpData_SimulatedInputDataChanged;
            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SimulatedInputDataChanged += OutSimInpData_SimulatedInputDataChanged;
        }

        /// <summary>
        /// Runs the handler on the UI thread with the new and previous change dictionaries. Each
        /// section acts only when its key is in the new values, so one batch can update sources,
        /// T-bars and speeds together.
        /// </summary>
        private void IncSimInpData_SimulatedInputDataChanged(object sender, SimulatedInputDataChangedEventArgs e)
        {
            NetUtilities.InvokeIfNecessary(
                    (NewValues, PrevValues) =>
                    {
                        ValueWrapper<string> sourceStr;
                        #region BKGD Preview Mode
                        // Incoming source A. With IP sources present the whole current button page
                        // is redrawn; otherwise only the toggle of row index 0 is moved to the new
                        // source.
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceASource, out sourceStr))
                        {
                            string Value = sourceStr.Value;
                            int i = 0; //incoming A
                            ValueWrapper<string> keyStr;
                            ValueWrapper<string> prevkeyStr;
                            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out keyStr) && PrevValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out prevkeyStr) &&
                                    (keyStr.Value.FastEquals("0") && prevkeyStr.Value.FastNotEquals("0")))
                            {
                                
                            }

                            if (Switcher.IPSourcesExist)
                                ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, true);
                            else
                                UpdateSwitcherButtonUIByIndex(Value, i);

                            // While a background auto transition is running the crossfade visuals
                            // are left alone; otherwise they are redrawn for the current incoming
                            // background T-bar position.
                            if (!m_ViewModel.TheSwitcherPaneData.IncSimInpData.IsBKGDAUTOing)
                            {
                                BKGDTBarChanged(m_ViewModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.Value);
                            }
                        }
                        #endregion

                        #region Preview Preset Source B 
                        // Incoming source B is handled like A, at row index 1;
                        // UpdateSwitcherButtonUIByIndex acts only when a row control exists at
                        // that index.
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceBSource, out sourceStr))
                        {
                            string Value = sourceStr.Value;
                            int i = 1;
                            ValueWrapper<string> keyStr;
                            ValueWrapper<string> prevkeyStr;
                            if (NewValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out keyStr) && PrevValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out prevkeyStr) &&
                                    (keyStr.Value.FastEquals("0") && prevkeyStr.Value.FastNotEquals("0")))
                            {
                               
                            }

                            if (Switcher.IPSourcesExist)
                                ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, true);
                            else
                                UpdateSwitcherButtonUIByIndex(Value, i);
                        }
                        #endregion

                        #region Preview Preset Source C

                        // Sources C and D update the rows at indexes 2 and 3, when such rows
                        // exist, and clear their active indicators.
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceCSource, out sourceStr))
                        {
                            string Value = sourceStr.Value;
                            int i = 2;
                            UpdateSwitcherButtonUIByIndex(Value, i);
                            ClearActiveIndicatiorSwitcherBtn(2);
                        }
                        #endregion

                        #region Preview Preset Source D

                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceDSource, out sourceStr))
                        {
                            string Value = sourceStr.Value;
                            int i = 3;
                            UpdateSwitcherButtonUIByIndex(Value, i);
                            ClearActiveIndicatiorSwitcherBtn(3);
                        }
                        #endregion

                        #region TBar Position Change
                        //BKGD
                        ValueWrapper<string> posStr;

                        // The background position arrives as a string that may hold
                        // comma-separated fields; only the first is parsed, with invariant
                        // culture. For example "0.25,1" gives 0.25, which dims the outgoing
                        // button's On grid to 0.75 and sets the incoming button's progress to 25.
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarPos, out posStr))
                        {
                            string pos = posStr.Value;
                            if (pos.IsNOTNullOrEmptyOrEmptySpace())
                            {
                                double dPos = System.Convert.ToDouble(pos.Split(',')[0], System.Globalization.CultureInfo.InvariantCulture);

                                BKGDTBarChanged(dPos);
                                DeferSaveToPreset();
                            }
                        }
                        #endregion
                        //INCOMING DSK1
                        ValueWrapper<double> valueD;
                        // DSK and FTB positions arrive as doubles. Each one updates its T-bar
                        // visuals through the matching handler and schedules a save.
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarPos, out valueD))
                        {
                            double? pos = valueD.Value;
                            DSK1TBarChanged(pos.Value);
                            DeferSaveToPreset();
                        }
                        //INCOMING DSK2
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarPos, out valueD))
                        {
                            double? pos = valueD.Value;
                            DSK2TBarChanged(pos.Value);
                            DeferSaveToPreset();
                        }
                        //incoming FTB
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.FtbTBarPos, out valueD))
                        {
                            double? pos = valueD.Value;
                            FTBTBarChanged(pos.Value);
                            DeferSaveToPreset();
                        }

                        #region BKGD KEY Mode
                        //incoming BKGD KEY

                        {
                        ValueWrapper<string> keyStr;
                        ValueWrapper<string> prevkeyStr;
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out keyStr) && PrevValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out prevkeyStr))
                        {
                            string spdStr = keyStr.Value;
                            string prevspdStr = prevkeyStr.Value;
                            if(m_ViewModel.TheSwitcherPaneData.SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                            {
                                double spdValue = Convert.ToDouble((spdStr.Contains(",")) ? spdStr.Split(',')[0] : spdStr);
                                double spdPrevValue = Convert.ToDouble((prevspdStr.Contains(",")) ? prevspdStr.Split(',')[0] : prevspdStr);

                                if (spdValue == 0 && spdPrevValue != 0)
                                {
                                    ResetSwitcherButtons();
                                    ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, true);
                                    m_ViewModel.VerifyAutoCompletion();
                                }
                                else if (spdValue != 0 && spdPrevValue == 0)
                                {
                                }
                                else if (spdValue != 0 && spdPrevValue != 0)
                                {

                                }
                            }
                         }
                        #endregion
                        }
                        ValueWrapper<double> speedValueD;
                        ValueWrapper<double> prevspeedValueD;
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarSpd, out speedValueD) && PrevValues.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarSpd, out prevspeedValueD))
                        {
                            double spdValue = speedValueD.Value;
                            double spdPrevValue = prevspeedValueD.Value;
                            if (spdValue != 0 && spdPrevValue == 0)
                            {

                            }
                            else if (spdValue == 0 && spdPrevValue != 0)
                            {
                            }
                            else if (spdValue != 0 && spdPrevValue != 0)
                            {

                            }
                        }
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarSpd, out speedValueD) && PrevValues.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarSpd, out prevspeedValueD))
                        {
                            double spdValue = speedValueD.Value;
                            double spdPrevValue = prevspeedValueD.Value;
                            if (spdValue != 0 && spdPrevValue == 0)
                            {

                            }
                            else if (spdValue == 0 && spdPrevValue != 0)
                            {
                            }
                            else if (spdValue != 0 && spdPrevValue != 0)
                            {

                            }
                        }
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarSpd, out speedValueD) && PrevValues.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarSpd, out prevspeedValueD))
                        {
                            double spdValue = speedValueD.Value;
                            double spdPrevValue = prevspeedValueD.Value;
                            if (spdValue != 0 && spdPrevValue == 0)
                            {

                            }
                            else if (spdValue == 0 && spdPrevValue != 0)
                            {

                            }
                            else if (spdValue != 0 && spdPrevValue != 0)
                            {

                            }
                        }
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarSpd, out speedValueD) && PrevValues.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarSpd, out prevspeedValueD))
                        {
                            double spdValue = speedValueD.Value;
                            double spdPrevValue = prevspeedValueD.Value;
                            if (spdValue != 0 && spdPrevValue == 0)
                            {

                            }
                            else if (spdValue == 0 && spdPrevValue != 0)
                            {

                            }
                            else if (spdValue != 0 && spdPrevValue != 0)
                            {

                            }
                        }
                        //FTB
                        if (NewValues.TryGetWrappedValue(eSimInpDataChanged.FtbTBarSpd, out speedValueD) && PrevValues.TryGetWrappedValue(eSimInpDataChanged.FtbTBarSpd, out prevspeedValueD))
                        {
                            double spdValue = speedValueD.Value;
                            double spdPrevValue = prevspeedValueD.Value;
                            if (spdValue != 0 && spdPrevValue == 0)
                            {

                            }
                            else if (spdValue == 0 && spdPrevValue != 0)
                            {
                            }
                            else if (spdValue != 0 && spdPrevValue != 0)
                            {

                            }
                        }
                    }, 
                    e.DataChanged, e.PreviousData
            );
        }

        private void OutSimInpData_SimulatedInputDataChanged(object sender, SimulatedInputDataChangedEventArgs e)
        {
            Dictionary<eSimInpDataChanged, IValueWrapper> NewValues = e.DataChanged;
            ValueWrapper<string> valueStr;
            ValueWrapper<double> valueD;
            if (!NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceASource, out valueStr) &&
                !NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceBSource, out valueStr) &&
                !NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceCSource, out valueStr) &&
                !NewValues.TryGetWrappedValue(eSimInpDataChanged.SourceDSource, out valueStr) &&
                !NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk1Source, out valueStr) &&
                !NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk2Source, out valueStr) &&
                !NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk3Source, out valueStr) &&
                !NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk4Source, out valueStr) &&
                !NewValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarPos, out valueStr))
            {
                if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarPos, out valueD))
                {
                    double? pos = valueD.Value;
                }
                else if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarPos, out valueD))
                {
                    double? pos = valueD.Value;
                }
                else if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarPos, out valueD))
                {
                    double? pos = valueD.Value;
                }
                else if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarPos, out valueD))
                {
                    double? pos = valueD.Value;
                }
                else if (NewValues.TryGetWrappedValue(eSimInpDataChanged.FtbTBarPos, out valueD))
                {
                    double? pos = valueD.Value;
                }
                else if (!NewValues.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out valueStr))
                {
                    ValueWrapper<double> speedValueD;
                    if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarSpd, out speedValueD))
                    {
                        double spdValue = speedValueD.Value;
                    }
                    else if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarSpd, out speedValueD))
                    {
                        double spdValue = speedValueD.Value;
                    }
                    else if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarSpd, out speedValueD))
                    {
                        double spdValue = speedValueD.Value;
                    }
                    else if (NewValues.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarSpd, out speedValueD))
                    {
                        double spdValue = speedValueD.Value;
                    }
                    else if (NewValues.TryGetWrappedValue(eSimInpDataChanged.FtbTBarSpd, out speedValueD))
                    {
                        double spdValue = speedValueD.Value;
                    }
                }
            }
        }
        #endregion
        #region Old TBar Stuff
        /// <summary>
        /// Event-handler adapters for T-bar controls; each forwards the event's new value to the
        /// private overload of the same layer.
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
        #endregion
        #region TBar
        /// <summary>
        /// Each pair's key is matched against the pane's shortcut names in the order background,
        /// DSK1, DSK2, FTB, and the first match wins; unknown keys are ignored. For example the
        /// DSK1 name with 0.4 calls DSK1TBarChanged(0.4).
        /// </summary>
        public void SetTBarVisuals(params KeyValuePair<string, double>[] plist)
        {
            foreach (var kvp in plist)
            {
                string ShortCutName = kvp.Key;
                double dTBarValue = kvp.Value;
                if (m_ViewModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName.Equals(ShortCutName))
                {
                    BKGDTBarChanged(dTBarValue);
                }
                else if (m_ViewModel.TheSwitcherPaneData.DSK1_DSK_ShortCutName.Equals(ShortCutName))
                {
                    DSK1TBarChanged(dTBarValue);
                }
                else if (m_ViewModel.TheSwitcherPaneData.DSK2_DSK_ShortCutName.Equals(ShortCutName))
                {
                    DSK2TBarChanged(dTBarValue);
                }
                else if (m_ViewModel.TheSwitcherPaneData.FTB_DSK_ShortCutName.Equals(ShortCutName))
                {
                    FTBTBarChanged(dTBarValue);
                }

            }
        }

        /// <summary>
        /// The save is queued onto the UI thread, while the visuals are changed directly, so this
        /// must run on the UI thread. All buttons are reset first. The coming-off button is the
        /// checked one and the coming-on button matches incoming source B; both must be found for
        /// any crossfade to be drawn.
        /// </summary>
        private void BKGDTBarChanged(double dNewValue)
        {
            NetUtilities.BeginInvokeIfNecessary(TBarValue =>
            {
                DeferSaveToPreset();
            }, dNewValue);

            ResetSwitcherButtons();
            SwitcherButton sbONxcrssFade = GetSwitcherButtonComingOFF();
            SwitcherButton sbYYxcrssFade = GetSwitcherButtonComingON();
            if (sbONxcrssFade != null && sbYYxcrssFade!= null)
            {
                Grid On = sbONxcrssFade.Template.FindName("On", sbONxcrssFade) as Grid;
                if (On != null)
                {
                    On.Opacity = 1 - dNewValue;
                }

                ProgressBar prgBar = sbYYxcrssFade.Template.FindName("SwitcherButtonProgress", sbYYxcrssFade) as ProgressBar;
                if (prgBar != null)
                {
                    // At exactly 0 the progress bar is collapsed; any other value shows it at
                    // value times 100, e.g. 0.6 gives 60.
                    if (dNewValue == 0.00)
                    {
                        prgBar.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        prgBar.Visibility = System.Windows.Visibility.Visible;
                        prgBar.Value = dNewValue * 100;
                    }
                    
                }
            }
        }

        /// <summary>
        /// DSK1 maps to the PiP control's layer and DSK2 to the titles control's layer; each runs
        /// on the UI thread and does nothing if the control or its model is not there yet.
        /// </summary>
        private void DSK1TBarChanged(double dNewValue)
        {
            NetUtilities.BeginInvokeIfNecessary(NewValue =>
            {
                if (PiP_Control != null && PiP_Control.Model != null)
                {
                    DSK_TBar_Changed(NewValue, PiP_Control.Model.LayerIndex, PiP_Control.Model.LayerPrefix.ToString());
                }
            }, dNewValue);
        }

        private void DSK2TBarChanged(double dNewValue)
        {
                NetUtilities.BeginInvokeIfNecessary(NewValue =>
                 {
                     if (Titles_Control != null && Titles_Control.Model != null)
                     {
                         DSK_TBar_Changed(NewValue, Titles_Control.Model.LayerIndex, Titles_Control.Model.LayerPrefix.ToString());
                     }
                 }, dNewValue);
        }

        /// <summary>
        /// FTB has no control of its own: its index and shortcut name come from the pane data, and
        /// DSK_TBar_Changed detects it by that shortcut name.
        /// </summary>
        private void FTBTBarChanged(double dNewValue)
        {
            NetUtilities.BeginInvokeIfNecessary(NewValue =>
            {
                DSK_TBar_Changed(NewValue, m_ViewModel.TheSwitcherPaneData.iFTBIndex, m_ViewModel.TheSwitcherPaneData.FTB_DSK_ShortCutName);
            }, dNewValue);
        }

        /// <summary>
        /// Click and the preview mouse press both lead to FTBBtnAction. In the older-version path
        /// the press is marked handled, which keeps the button from also raising Click for it.
        /// </summary>
        private void FTB_Btn_Click(object sender, RoutedEventArgs e)
        {
            FTBBtnAction(sender, e);
        }
        private void FTB_Btn_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            FTBBtnAction(sender, e);
        }
        /// <summary>
        /// On bIs460AndAbove the FTB runs only while Ctrl is held. Otherwise the pressed
        /// PulseButton is remembered in FTBpulseBtn and the FTB runs on every press.
        /// </summary>
        private void FTBBtnAction(object sender, RoutedEventArgs e)
        {
            if (m_ViewModel.TheSwitcherPaneData.bIs460AndAbove)
            {
                if (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
                {
                    FTBAction();
                    e.Handled = true;
                }
                return;
            }

            else
            {
                FTBpulseBtn = sender as PulseButton;
                FTBAction();
                e.Handled = true;
            }
        }

        /// <summary>
        /// iIndex is 1-based into OverlayDsks, the DSKs after the background, so 1 selects DSKs[1],
        /// the PiP. Out-of-range indexes and the FTB path update no progress bar. A delegated DSK
        /// while the FX view auto is running is skipped, and a save is scheduled in every case.
        /// </summary>
        private void DSK_TBar_Changed(double dTBarValue, int iIndex, string ShortcutName)
        {
            bool isFTBTBarChng = ShortcutName.Equals(m_ViewModel.TheSwitcherPaneData.FTB_DSK_ShortCutName);
            string first = GetFirstSelectedTransDelegate();
            
            if (isFTBTBarChng || (iIndex > 0 && iIndex <= OverlayDsks.Count() && this.OverlayDsks[iIndex - 1] != null))
            {
                DskModel dskToUpdate = isFTBTBarChng ? null : this.OverlayDsks[iIndex - 1] as DskModel;
                if (dskToUpdate != null)
                {
                    bool isDelegatedAndIsFXViewAutoRunning = dskToUpdate.TransitionType == eTransitionTypes.Delegated && m_ViewModel.FxViewAction == FXViewEventArgs.FXViewAction.AutoStarted;
                    if (!isDelegatedAndIsFXViewAutoRunning)
                    {
                        m_ViewModel.UpdateDSKsPrgBar(iIndex, dTBarValue);
                    }
                }
            }

            if (first.IsNOTNullOrEmptyOrEmptySpace())
            {
                first.Contains(ShortcutName);
            }

            if (!first.IsNOTNullOrEmptyOrEmptySpace())
            {
                Switcher.DebuggerBreak();
            }
            DeferSaveToPreset();
        }

        /// <summary>
        /// The titles position is read only when there are more than two DSKs, while the PiP is
        /// always read, so the PiP model must be attached.
        /// </summary>
        private void Tbar_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (m_ViewModel != null)
            {
                _bkgdTemp = m_ViewModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.Value;
                _dsk1Temp = m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(PiP_Control.Model.LayerIndex);
                if (AllDsks.Count() > 2)
                {
                    _dsk2Temp = m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(Titles_Control.Model.LayerIndex);
                }
                _ftbTemp = m_ViewModel.TheSwitcherPaneData.IncSimInpData.FTBTBarPosition;
            }
        }

        /// <summary>
        /// A right-button press on the zoom grid takes the same position snapshots as pressing a
        /// T-bar.
        /// </summary>
        private void Zoom_Grid_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is Grid && e.RightButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                Tbar_MouseDown(null, e);
            }
        }

        /// <summary>
        /// Shift plus a left double-click cuts the outgoing LiveSet T-bars, with all three values
        /// set to 0.
        /// </summary>
        private void Zoom_Grid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (m_ViewModel == null) return;
            if ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) &&
                e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                if (e.ClickCount == 2)
                {
                    m_ViewModel.LiveSetTBarCut(m_ViewModel.TheSwitcherPaneData.OutSimInpData, 0.00, 0.00, 0.00); //TBAR CUT! all to 0
                }
            }
        }

        /// <summary>
        /// Page Up, Page Down, Up and Down are swallowed before the T-bar sees them, unless Shift
        /// alone or Ctrl alone is the modifier or the key itself is a Shift or Ctrl key. So a plain
        /// Up is handled here, while Shift+Up reaches the T-bar.
        /// </summary>
        private void Tbar_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.KeyboardDevice.Modifiers != System.Windows.Input.ModifierKeys.Shift &&
                e.KeyboardDevice.Modifiers != System.Windows.Input.ModifierKeys.Control &&
                e.Key != System.Windows.Input.Key.LeftShift && e.Key != System.Windows.Input.Key.RightShift &&
                e.Key != System.Windows.Input.Key.LeftCtrl && e.Key != System.Windows.Input.Key.RightCtrl)
            {
                #region Pagge Keys Handling
                if (e.Key == Key.Prior || e.Key == Key.Next)
                {
                    e.Handled = true;
                }
                #endregion
                else if (e.Key == Key.Down || e.Key == Key.Up)
                {
                    e.Handled = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Shortcut handlers for copying between the main output and PreViz; both just delegate to
        /// the view model.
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

        /// <summary>
        /// Builds the names whose macro logging FX view mode turns off. Main panes add color-group
        /// names for rows a and b, others for a to d, then 32 fixed names, so the list holds 34 or
        /// 36 entries after a clear.
        /// </summary>
        private void FXViewPrepareShortCutsMacroLogging()
        {
            Components.UI.Controls.ControlsHelper.ForEach(new List<string>() { "_a", "_b", "_c", "_d" }.Take(IsMain ? 2 : 4), row => ListOfShrtCuts4MacroLogging.Add(SwitcherName + row + "_select_color_group"));
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_a_row_named_input");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_a_row");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_b_row_named_input");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_b_row");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_c_row_named_input");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_c_row");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_d_row_named_input");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_d_row");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_delegate");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk1_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk2_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk3_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk4_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_value");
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
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_take");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_auto");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_reversed_auto");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_auto");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_take");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_reversed_auto");
        }

        /// <summary>
        /// Called before the list is rebuilt in ConnectViewToViewModel and in SetupMETab, so
        /// reconnecting does not repeat names.
        /// </summary>
        private void FXViewClearShortCutsMacroLogging()
        {
            ListOfShrtCuts4MacroLogging.Clear();
        }

        /// <summary>
        /// Rows 0 and 1 always change, and rows 2 and 3 only on non-main panes, so
        /// ListOfSwitcherRows needs two entries, or four when not main.
        /// </summary>
        private void FXViewDisableColorGroupsForCurrent()
        {
            m_ViewModel.ListOfSwitcherRows[0].IsInFXViewMode = true;
            m_ViewModel.ListOfSwitcherRows[1].IsInFXViewMode = true;

            if (!IsMain)
            {
                m_ViewModel.ListOfSwitcherRows[2].IsInFXViewMode = true;
                m_ViewModel.ListOfSwitcherRows[3].IsInFXViewMode = true;
            }

        }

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
        /// Loops over a copy so names can be removed from the real list inside the loop. Names with
        /// no handler, or whose handler does not support logging, are dropped, so the later enable
        /// pass only touches shortcuts that were turned off here.
        /// </summary>
        private void FXViewDisableMacroLogging()
        {
            var ListCopy = new List<string>(ListOfShrtCuts4MacroLogging);
            ListCopy.ForEach(shortcut =>
            {
                var pair = Shortcuts.Shortcuts.GetShortcuts().FindShortcutHandlerPair(shortcut, true);
                if (pair != null && pair.Properties.SupportsLogging)
                {
                    pair.UpdateShortcutPropertieLogging(false);
                }
                else
                {
                    ListOfShrtCuts4MacroLogging.Remove(shortcut);
                }
            });
            // Preview mode is then set on the view model, the background DSK, the FX mix model,
            // every row model and every DSK.
            this.m_ViewModel.PreviewMode = true;
            this.BackgroundDsk.PreviewMode = true;
            m_ViewModel.TheSwitcherPaneData.FXMIXModel.PreviewMode = true;
            m_ViewModel.TheSwitcherPaneData.RowModels.ForEach( rowOpt => rowOpt.PreviewMode = true);
            m_ViewModel.TheSwitcherPaneData.DSKs.ForEach(dsk => dsk.PreviewMode = true);
        }

        /// <summary>
        /// Turns logging back on for every name still in the list and clears preview mode on the
        /// same models the disable pass set.
        /// </summary>
        private void FXViewEnableMacroLogging()
        {
            ListOfShrtCuts4MacroLogging.ForEach(shortcut =>
            {
                var pair = Shortcuts.Shortcuts.GetShortcuts().FindShortcutHandlerPair(shortcut, true);
                if (pair != null)
                {
                    pair.UpdateShortcutPropertieLogging(true);
                }
            });
            this.m_ViewModel.PreviewMode = false;
            this.BackgroundDsk.PreviewMode = false;
            m_ViewModel.TheSwitcherPaneData.FXMIXModel.PreviewMode = false;
            m_ViewModel.TheSwitcherPaneData.RowModels.ForEach(rowOpt => rowOpt.PreviewMode = false);
            foreach (var dsk in m_ViewModel.TheSwitcherPaneData.DSKs)
            {
                dsk.PreviewMode = false;
            }
        }

        /// <summary>
        /// Only a DSK whose incoming T-bar sits at 0 is forced into look-ahead preview while its
        /// positioning is open; the forced index tells the closing handler that this happened.
        /// </summary>
        private void DSK_PositioningOpened(object sender, System.EventArgs e)
        {
            string LayerPrefix = (sender as DskModel).LayerPrefix.ToString();
            int Index = (sender as DskModel).LayerIndex;
            if (m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(Index) == 0)
            {
                m_ViewModel.ForcedDSKIndex = Index;
                SwitcherOutXmlMsg.BeginChanges();
                m_ViewModel.TheSwitcherPaneData.OutSimInpData.SetupLookAheadPreview4DskKey(LayerPrefix, Index, true, false);
                SwitcherOutXmlMsg.FinishChanges();
            }
        }

        /// <summary>
        /// If the DSK is among the selected delegates, only the forced index is cleared. Otherwise
        /// the look-ahead preview for it is torn down; the last flag is true when the opening
        /// handler had forced an index.
        /// </summary>
        private void DSK_PositioningClosed(object sender, System.EventArgs e)
        {
            string delegates = m_ViewModel.GetPipedSelectedDelegates();
            string LayerPrefix = (sender as DskModel).LayerPrefix.ToString();
            int Index = (sender as DskModel).LayerIndex;

            if (delegates.Contains(LayerPrefix))
            {
                m_ViewModel.ForcedDSKIndex = -1;
                return;
            }
            var value = Shortcuts.Shortcuts.GetShortcuts().GetState(this.SwitcherName + "_delegate");

            SwitcherOutXmlMsg.BeginChanges();
            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SetupLookAheadPreview4DskKey(LayerPrefix, Index, false, 
                                                            !(m_ViewModel.ForcedDSKIndex == -1));
            SwitcherOutXmlMsg.FinishChanges();
            m_ViewModel.ForcedDSKIndex = -1;
        }

        /// <summary>
        /// Zeroes the incoming look-ahead background speed, silently, only when the speed is
        /// non-zero and the value string is exactly "0.000000"; a value such as "0" does not match.
        /// </summary>
        private void ResetTBarSpeedForIncLookAheadPreview(double? TBarSpeed, string Value)
        {
            if (TBarSpeed != 0 && Value.Equals("0.000000"))
            {
                SwitcherOutXmlMsg.BeginChanges();
                m_ViewModel.TheSwitcherPaneData.IncSimInpData.LookAheadPreview.BKGDTBarSpeedDbl = 0;
                SwitcherOutXmlMsg.FinishChangesSilently();
            }
        }

        /// <summary>
        /// For rows 0 and 1, the outgoing A or B source is checked only when the value matches the
        /// SwitcherInputNumber of a column that is neither Audio nor Count; the buttons are updated
        /// for any index.
        /// </summary>
        private void UpdateIncomingLookAheadPreviewSources(SimInpDataChangedEventArgs e, int Index)
        {
            string Value = (string)e.value;
            if (Index == 0 || Index == 1)
            {
                if (m_ColumnList.Any(col => col.Type != ColumnType.Audio && col.Type != ColumnType.Count && col.SwitcherInputNumber.ToString().Equals(Value)))
                {
                    m_ViewModel.CheckIfNeedToUpdateOutgoingSourceAOrSourceB(Value, Index);
                }
            }
            UpdateSwitcherButtonUIByIndex(Value, Index);
        }

        /// <summary>
        /// A take on a delegated DSK in Dsk mode flashes the background take state; takes are
        /// ignored while the ME tab index is changing.
        /// </summary>
        private void DSK_TakePushed(object sender, TBarEventArgs e)
        {
            if (!SwitcherViewModel.IsMETabIndexChanging)
            {
                DskModel dsk = e.View as DskModel;
                if (dsk.TransitionType == eTransitionTypes.Delegated && this.SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                {
                    BkgdHasTaken();
                }
                else
                {
                    eTransitionTypes lTransitionType = dsk.TransitionType;
                }
            }
        }

        private void BkgdHasTakenChanged(object sender, EventArgs e)
        {
            BkgdHasTaken();
        }

        /// <summary>
        /// HasTaken is raised and cleared after 100 ms. The continuation runs off the UI thread, so
        /// the reset goes through Dispatcher.Invoke. When the background is delegated and both
        /// borders are set, the ON border shows for 155 ms before the OFF border returns.
        /// </summary>
        public void BkgdHasTaken()
        {
            if (!SwitcherViewModel.IsMETabIndexChanging)
            {
                if (!this.BackgroundDsk.TBar.HasTaken)
                {
                    this.BackgroundDsk.TBar.HasTaken = true;
                }
                Task.Delay(100).ContinueWith(_ =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (this.BackgroundDsk.TBar.HasTaken)
                        {
                            this.BackgroundDsk.TBar.HasTaken = false;
                        }
                    }));
                });
                if (m_ViewModel.TheSwitcherPaneData.DSKs.First().IsDelegated && _borderON != null && _borderOFF != null)
                {
                    if (_borderON.Visibility != System.Windows.Visibility.Visible)
                    {
                        _borderON.Visibility = Visibility.Visible;
                    }
                    if (_borderOFF.Visibility != Visibility.Collapsed)
                    {
                        _borderOFF.Visibility = Visibility.Collapsed;
                    }
                    Task.Delay(155).ContinueWith(_ =>
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (_borderON.Visibility != Visibility.Collapsed)
                            {
                                _borderON.Visibility = Visibility.Collapsed;
                            }
                            if (_borderOFF.Visibility != Visibility.Visible)
                            {
                                _borderOFF.Visibility = Visibility.Visible;
                            }
                        }));
                    });
                }

            }
        }

        /// <summary>
        /// Delegate, auto and reversed-auto state changes for this pane's prefix all go to
        /// OnShortcutStateChanged.
        /// </summary>
        private void TransitionDelegateMEChangedSetup()
        {
            m_ShortCuts.AttachToStateChange(ShortcutPrefix + "_delegate", OnShortcutStateChanged);
            m_ShortCuts.AttachToStateChange(ShortcutPrefix + "_auto", OnShortcutStateChanged);
            m_ShortCuts.AttachToStateChange(ShortcutPrefix + "_reversed_auto", OnShortcutStateChanged);
        }

        /// <summary>
        /// The pipe-separated list is walked from last to first. A "main_" prefix is stripped
        /// before comparing with the available DSK names, so "main_dsk1" is compared as "dsk1".
        /// Matching values re-run delegate selection for background, PiP and, if present, titles
        /// with the whole list; any other value triggers "&lt;name&gt;_delegate" with
        /// "&lt;name&gt;_dsk1".
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        internal override void ProcessDelegateSelection(string del)
        {
            Components.UI.Controls.ControlsHelper.ForEach(del.Split('|').Reverse(), value =>
            {
                bool IsMain = value.Contains("main_");
                if (value.Contains("_background") ||
                    value.Contains("_ftb") ||
                    Switcher.ListOfAvaileDSKs.Any(eDsk => eDsk.ToString().ToLower().Equals(IsMain ? value.Substring("main_".ToCharArray().Count()) : value.ToLower()))
                )
                {
                    DelegateSelection(del, value, m_ViewModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName, 0, m_ViewModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.GetValueOrDefault(), m_ViewModel.TheSwitcherPaneData.DSKs.First());
                    DelegateSelection(del, value, m_ViewModel.TheSwitcherPaneData.DSK1_DSK_ShortCutName, PiP_Control.Model.LayerIndex, m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(1), m_ViewModel.TheSwitcherPaneData.DSKs.ElementAt(1));
                    if (Titles_Control != null)
                    {
                        DelegateSelection(del, value, m_ViewModel.TheSwitcherPaneData.DSK2_DSK_ShortCutName, Titles_Control.Model.LayerIndex, m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(2), m_ViewModel.TheSwitcherPaneData.DSKs.ElementAt(2));
                    }
                }
                else
                {
                    m_ShortCuts.TriggerShortcut(m_ViewModel.SwitcherName + "_delegate", m_ViewModel.SwitcherName.ToString() + "_dsk1");
                }
            });
            DisableTakeAndTransitionWhileInEFFECTMode();
        }

        internal override void UpdateUIMainTBar(double dTBarValue)
        {
        }

        /// <summary>
        /// Queued onto the application dispatcher. It returns early on a blank name or null value,
        /// and only the "&lt;SwitcherName&gt;_delegate" state leads to action here.
        /// </summary>
        private void OnShortcutStateChanged(object sender, FeedbackEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action<string, object>((ShortcutName, Value) =>
            {
                if (!ShortcutName.IsNOTNullOrEmptyOrEmptySpace() || Value == null) return;

                if (ShortcutName.Equals(ShortcutPrefix + "_auto"))
                {
                    if (Value is bool)
                    {
                    }
                }
                else if (ShortcutName.Equals(ShortcutPrefix + "_reversed_auto"))
                {
                    if (Value is bool)
                    {
                    }
                }
                else if (ShortcutName.Equals(m_ViewModel.SwitcherName.ToString() + "_delegate"))
                {
                    ProcessDelegateSelection((string) e.Value);
                }
            }), e.ShortcutName, e.Value);
        }


        /// <summary>
        /// Makes Page1 current and caches one column list per page that is not cached yet and has a
        /// list, then builds buttons from page 0. RowPageButtons must hold key 0 afterwards, since
        /// the indexer throws otherwise.
        /// </summary>
        private void SwitcherButtonSetup()
        {
            Components.UI.Switcher.Switcher.SwitcherBtnCurrentPage = Switcher.SwitBtnPage.Page1;
            SwitcherButtonRow[] trrs = { UniRowA };
            Grid[] crrs = { UniRowAsub };
            //Setup page dictionary's containing column list
            foreach (Switcher.SwitBtnPage pg in Enum.GetValues(typeof(Switcher.SwitBtnPage)))
            {
                if (!RowPageButtons.ContainsKey((int)pg))
                {
                    var stcl = m_ColumnList.GetSwitcherBtnColumnListForPage(pg, true);
                    if (stcl != null)
                        RowPageButtons.Add((int)pg, stcl);
                }
            }
            var ls = RowPageButtons[0]; //first page...currentPage
            bool bWasPst = false;
            for (int rw = 0; rw < m_NumRows; rw++)
            {
                SwitcherButtonRow trr = trrs[rw];
                Grid crr = crrs[rw];
                foreach (var ii in ls.Select((x, i) => new { Value = x, Index = i }))
                {
                    // Each button is named after its column Id and keeps the column's custom
                    // names, type, ColumnIndex and its position on the page as Index. Index also
                    // picks the matching aux button later.
                    var sb = new SwitcherButton
                    {
                        Name = ii.Value.Id,
                        InternalName = ii.Value.Id,
                        DefaultLongName = ii.Value.CustomLongName,
                        DefaultShortName = ii.Value.CustomShortName,
                        Type = ii.Value.Type,
                        SwitcherNum = ii.Value.ColumnIndex,
                        Index = ii.Index
                    };
                    // A resource reference, unlike a fixed brush, follows later changes to
                    // "OnyxButtonOffBrush".
                    sb.SetResourceReference(BackgroundProperty, "OnyxButtonOffBrush");
                    // In crosspoint mode the template's "Ro" border is dimmed to 0.4, guarded
                    // because the lookup can return nothing; without crosspoints the grid is drawn
                    // aliased and the Onyx template is applied instead.
                    if (HasCrosspoints)
                    {
                        var temp = sb.Template;

                        var ro = sb.Template.FindName("Ro", sb) as Border;
                        if (ControlsHelper.NotNullAndEmpty(ro)) ro.Opacity = .4;
                        var grd = (Grid)LogicalTreeHelper.FindLogicalNode(trr, "SwitcherBtnGrid");
                        grd.Margin = new Thickness(0, 0, 2, 0);
                    }
                    else
                    {
                        RenderOptions.SetEdgeMode((Grid)LogicalTreeHelper.FindLogicalNode(trr, "SwitcherBtnGrid"), EdgeMode.Aliased);
                        sb.SetResourceReference(TemplateProperty, "Onyx_SwitcherButton");
                    }
                    sb.Foreground = (Brush)new BrushConverter().ConvertFrom("#FFB4B4B4");

                    sb.Tag = ii.Value;
                    sb.Type = ii.Value.Type;
                    // On and off colors follow the row's Foreground and GroupColor one way, so the
                    // attached row foregrounds and the row-options group color reach every button.
                    sb.SetBinding(OnyxToggleButton.OnColorProperty, new Binding("Foreground") { Source = trr, Mode = BindingMode.OneWay });
                    sb.SetBinding(OnyxToggleButton.OffColorProperty, new Binding("GroupColor") { Source = trr, Mode = BindingMode.OneWay });

                    // One column definition is added per button, and the button goes into the
                    // column at its page index, so button n sits in column n.
                    ColumnDefinition cl = new ColumnDefinition();
                    trr.SwitcherBtnGrid.ColumnDefinitions.Add(cl);
                    sb.SetValue(Grid.ColumnProperty, ii.Index);
                    trr.SwitcherBtnGrid.Children.Add(sb);

                    // When re-entrancy is off, virtual-input buttons on secondary panes are
                    // hidden, not collapsed, so the remaining buttons keep their columns.
                    if (Versioning.ReEntrancy_Enabled == false)
                    {
                        // hide virtual input buttons on secondary panes
                        if (IsMain == false && ii.Value.Type == ColumnType.VirtualInput)
                        {
                            sb.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }

                    var tb = new TextBlock
                    {
                        Text = "",
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#FFB4B4B4"),
                        MaxWidth = SwitcherButtonMaxWidth,
                        Margin = new Thickness(0, 0, 1, 0)
                    };
                    if (!HasCrosspoints)
                    {
                        RenderOptions.SetEdgeMode(tb, EdgeMode.Aliased);
                    }
                    else
                    {
                        _rowOptions1.Margin = new Thickness(0, -1, 0, 1);
                    }
                    crr.SetValue(Grid.ColumnProperty, ii.Index);
                    crr.Children.Add(tb);

                    // The label grid gets one column per button as well, and each label takes its
                    // button's column, so the labels line up under the buttons.
                    ColumnDefinition ucl = new ColumnDefinition();
                    crr.ColumnDefinitions.Add(ucl);
                    tb.SetValue(Grid.ColumnProperty, ii.Index);
                }

                var allbuts = trr.SwitcherBtnGrid.Children.OfType<SwitcherButton>();

                trr.HorizontalAlignment = HorizontalAlignment.Stretch;
                m_RowControls.Add(trr);

                Components.UI.Controls.ControlsHelper.ForEach(trr.SwitcherBtnGrid.Children.OfType<SwitcherButton>(), sb =>
                {
                    // The Configure menu item is found on each Loaded because it lives in the
                    // template. Removing the handler before adding it keeps repeated Loaded events
                    // from stacking handlers, and the item's Tag carries the button for
                    // MenuItemRenamePress.
                    sb.Loaded += (s, ee) =>
                    {
                        var swib = (SwitcherButton)s;
                        var ConMnu = swib.Template.FindName("SwitcherContextMenu", swib) as ContextMenu;
                        if (ConMnu != null)
                        {
                            IEnumerable<MenuItem> MIs = ConMnu.Items.OfType<MenuItem>();
                            foreach (MenuItem mi in MIs)
                            {
                                if ((mi.Header is string) && (string)mi.Header == Framework.UI.Localization.Strings.Configure_Ell)
                                {
                                    mi.Click -= MenuItemRenamePress;
                                    mi.Click += MenuItemRenamePress;
                                    mi.Tag = sb;
                                    break;
                                }
                            }
                        }
                    };
                    SwitcherButtonBindingSetup(sb);
                });
            }
        }

        /// <summary>
        /// Only buttons whose InternalName is a known column are wired. Their Tag is replaced by
        /// that Column, content binds to its short name, and IsExternalSourceBlack binds two way.
        /// </summary>
        private void SwitcherButtonBindingSetup(SwitcherButton sb)
        {
            Column col;
            if ((col = m_ColumnList.GetColumnByName(sb.InternalName)) != null)
            {
                sb.Click += SwitcherButtonClick;
                sb.Focusable = false;
                sb.ContextMenuOpening += SwitcherButtonContextMenuOpening;
                sb.PreviewMouseLeftButtonDown += SwitcherButtn_PreviewMouseLeftBtnDown;

                sb.Tag = col;
                Binding btnContentbinding = GetColumnShortNameBindingForSwitcherButton(sb.Tag as Column);
                sb.SetBinding(ContentProperty, btnContentbinding);

                Binding isblackExtBinding = new Binding("IsExternalSourceBlack") { Source = col, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay };
                sb.SetBinding(OnyxToggleButton.IsExtSrcBlackProperty, isblackExtBinding);
            }
        }

        /// <summary>
        /// Opens the input configuration for the column behind the button stored in the menu item's
        /// Tag.
        /// </summary>
        private void MenuItemRenamePress(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;
            if (mi != null)
            {
                if (mi.Tag != null && mi.Tag is SwitcherButton)
                {
                    SwitcherButton sb = mi.Tag as SwitcherButton;
                    var col = sb.Tag as Column;

                    if (col != null)
                    {
                        Switcher.RequestInputConfig(col, sb);
                    }
                }
            }
        }

        /// <summary>
        /// Also called from OnMainGridMouseRightButtonDown with null event args. The "Black" column
        /// never shows a menu, and the router entries are set up only when routers are allowed.
        /// </summary>
        private void SwitcherButtonContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var sb = sender as SwitcherButton;
            if (sb == null) return;
            int switcherRow = GetRowIndexBySwitBtn(sb);

            Column col = sb.Tag as Column;
            if (col != null && col.Id.Equals("Black"))
            {
                if (e != null)
                {
                    e.Handled = true;
                }
                return;
            }

            bool supportsFrameBuffers = FrameWork.Versions.CLR.Access.Setting("/features/supports_framebuffers").Equals("true", StringComparison.OrdinalIgnoreCase);
            var mnu = sb.Template.FindName("SwitcherContextMenu", sb) as ContextMenu;
            if (mnu != null && BaseSwitcherPaneView._routersAllowed)
            {
                SetupRouter(col, mnu);
            }
        }

        /// <summary>
        /// Returns the row holding the button, or -1 for null or not found; only rows within both
        /// m_NumRows and ListOfSwitcherRows are searched.
        /// </summary>
        private int GetRowIndexBySwitBtn(SwitcherButton SB)
        {
            int i = -1;

            if (SB != null)
            {
                for (int x = 0; x < m_NumRows; x++)
                {
                    if (x < m_ViewModel.ListOfSwitcherRows.Count())
                    {
                        if (((IViewSwitcherRow)m_RowControls[x]).GetSwitcherButtons().Exists(sb => sb == SB))
                        {
                            i = x;
                            break;
                        }
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// Clicks are mapped to buttons by X position. If the first button starts at 10, the last
        /// at 310 and there are 4 buttons, the width estimate is 300 / 4 = 75, so clicks left of 10
        /// or right of 385 are swallowed.
        /// </summary>
        private void OnMainGridMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ControlsHelper.IsCurrentMouseCoordinateWithinControlRelative2Window(this) && m_RowControls != null && m_RowControls.Count > 0)
            {
                var firstRow = (IViewSwitcherRow)m_RowControls[0];
                var MP = e.GetPosition(this);
                double mpx = MP.X;
                SwitcherButton TheFirstSwitcherButton = firstRow.GetSwitcherButtons().First();
                double thestartx = ControlsHelper.GetPosition(this, TheFirstSwitcherButton).X;
                SwitcherButton TheLastSwitcherButton = firstRow.GetSwitcherButtons().Last();
                double thelimitx = ControlsHelper.GetPosition(this, TheLastSwitcherButton).X;
                double btnwindth = (thelimitx - thestartx) / firstRow.GetSwitcherButtons().Count;

                if (mpx < thestartx)
                {
                    e.Handled = true;
                    return;
                }

                if (mpx > (thelimitx + btnwindth))
                {
                    e.Handled = true;
                    return;
                }
                
                // Buttons are scanned from last to first, so the first one whose left edge is left
                // of the pointer is the one under it; its menu is prepared and opened, except for
                // Black.
                IEnumerable<SwitcherButton> allbtns = firstRow.GetSwitcherButtons().AsEnumerable().Reverse();
                foreach(var sb in allbtns)
                {
                    var spx = ControlsHelper.GetPosition(this, sb).X;
                    if (mpx > spx)
                    {
                        var conMnu = sb.Template.FindName("SwitcherContextMenu", sb) as ContextMenu;
                        if (sb.Name.Equals("Black"))
                        {
                            e.Handled = true;
                            return;
                        }
                        if (conMnu != null)
                        {
                            SwitcherButtonContextMenuOpening(sb, null);
                            conMnu.IsOpen = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forces the button checked, so a click never toggles it off, and reuses the press handler
        /// with null args.
        /// </summary>
        private void SwitcherButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            e.Handled = true;
            var sbtn = sender as SwitcherButton;
            if (sbtn != null)
            {
                sbtn.IsChecked = true;
            }

            SwitcherButtn_PreviewMouseLeftBtnDown(sender, null);
        }

        /// <summary>
        /// Marking the press handled stops the button's own click processing, so for mouse input
        /// this handler acts and SwitcherButtonClick covers clicks raised other ways. With Alt held
        /// and a hidden aux button at the same index, the column's lowercased Id becomes the mix2
        /// output source.
        /// </summary>
        private void SwitcherButtn_PreviewMouseLeftBtnDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var switcherBtn = sender as SwitcherButton;
            if (switcherBtn != null)
            {
                var colForBtn = switcherBtn.Tag as Column;
                var switcherRow = ControlsHelper.FindSpecificParent<UserControl>(switcherBtn) as IViewModelSwitcherRow;

                if (colForBtn != null && switcherRow != null)
                {
                    if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && switcherBtn.Index < _listOfAuxButtons.Count && _listOfAuxButtons.ElementAt(switcherBtn.Index).Visibility != Visibility.Visible)
                    {
                        this.m_ShortCuts.TriggerShortcut("mix2_output_source", colForBtn.Id.ToLower());
                    }
                    else
                    {
                        TriggerSwitcherButtonShortcut(switcherRow, colForBtn, false);
                    }
                }
            }
            if (e != null)
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// State-change feedback opens an aux button only before all presets are loaded; afterwards
        /// only explicit triggers handled by OnShortcutOutput2Changed do.
        /// </summary>
        private void OnShortcutOutput2StateChanged(object sender, FeedbackEventArgs e)
        {
            if (!Switcher.bLoadedAllSwitcherPreset && e.Value is string)
            {
                string SwitcherButtonName = (string)e.Value;
                if (SwitcherButtonName.FastNotEquals(_defaultOutputSource))
                {
                    ProcessSwitcherAuxBtn(SwitcherButtonName);
                }
            }
        }

        /// <summary>
        /// Any string value other than the default output source selects that source's aux button.
        /// </summary>
        private void OnShortcutOutput2Changed(object sender, ShortcutEventArgs e)
        {
            if (e.Value is string)
            {
                string SwitcherButtonName = (string)e.Value;
                if (SwitcherButtonName.FastNotEquals(_defaultOutputSource))
                {
                    ProcessSwitcherAuxBtn(SwitcherButtonName);
                }
            }
        }

        /// <summary>
        /// Hides every aux button, then shows the one at the index of the button whose column Id
        /// matches. Selecting the source whose aux button was already visible reverts to program.
        /// An unknown name leaves all hidden and keeps the stored revert action.
        /// </summary>
        private void ProcessSwitcherAuxBtn(string SwitcherButtonName)
        {
            var switcherBtnsRow = m_RowControls[0] as IUISwitcherRow;
            if (switcherBtnsRow != null)
            {
                var visibleAuxButton = _listOfAuxButtons.FirstOrDefault(ob => ob.Visibility == System.Windows.Visibility.Visible);
                _listOfAuxButtons.ForEach(ob => ob.Visibility = System.Windows.Visibility.Hidden);
                SwitcherButton sw = switcherBtnsRow.GetSwitcherButtons().FirstOrDefault(sb => ((Column)sb.Tag).Id.FastEquals(SwitcherButtonName, true));
                if (sw != null)
                {
                    if (sw.Index < _listOfAuxButtons.Count)
                    {
                        var AuxBtn = _listOfAuxButtons.ElementAt(sw.Index);
                        if (ReferenceEquals(visibleAuxButton, AuxBtn))
                        {
                            SetMix2Output2Program();
                            return;
                        }
                        AuxBtn.Visibility = Visibility.Visible;
                        // Reverting triggers the shortcut with the default value, which
                        // OnShortcutOutput2Changed ignores, so no loop arises.
                        _actionAuxXButton = () =>
                                            {
                                                this.m_ShortCuts.TriggerShortcut("mix2_output_source", _defaultOutputSource);
                                                AuxBtn.Visibility = Visibility.Hidden;
                                            };
                    }
                }
            }
        }

        private void X_Btn_Click(object sender, RoutedEventArgs e)
        {
            SetMix2Output2Program();
        }

        /// <summary>
        /// The revert action runs at most once; clearing it makes later X clicks and default
        /// changes find nothing to undo.
        /// </summary>
        private void SetMix2Output2Program()
        {
            if (_actionAuxXButton != null)
            {
                _actionAuxXButton.Invoke();
            }

            _actionAuxXButton = null;
        }

        /// <summary>
        /// Acts only when the row has a named input; the view model is told to trigger the column's
        /// button.
        /// </summary>
        internal void TriggerSwitcherButtonShortcut(IViewModelSwitcherRow SwitcherRow, Column col, bool IsOriginatingFromTake)
        {
            if (col != null && SwitcherRow.RowNamedInput.IsNOTNullOrEmptyOrEmptySpace())
            {
                m_ViewModel.TriggerSwitcherButton(col, false);
            }
        }

        /// <summary>
        /// The value is a switcher module id; an id with no column falls back to the "black"
        /// column, and the row's toggle moves to that column's ColumnIndex.
        /// </summary>
        private void UpdateSwitcherButtonUIByIndex(string Value, int i)
        {
            if (m_RowControls.Count() > i)
            {
                var sbs = (IUISwitcherRow)m_RowControls[i];
                var col = m_ColumnList.GetColumnByInternalSwitcherModuleId(Value);
                if (col == null)
                {
                    col = m_ColumnList.GetColumnByName("black");
                }
                UpdateSwitcherButtonToggle(sbs.GetSwitcherButtons(), col.ColumnIndex.ToString());
            }
        }

        /// <summary>
        /// Clears every progress bar to collapsed and 0 and restores the On grid opacity to 1 on
        /// row 0, writing a property only when its value differs.
        /// </summary>
        private SwitcherButton ResetSwitcherButtons()
        {
            //reset all Switcher Button ProgBars
            SwitcherButton sb = null;
            if (m_RowControls.Count() > 0)
            {
                var switcherRow = m_RowControls[0] as IUISwitcherRow;
                if (switcherRow != null)
                {
                    foreach (var s in switcherRow.GetSwitcherButtons())
                    {
                        ProgressBar prgBar = s.Template.FindName("SwitcherButtonProgress", s) as ProgressBar;
                        if (prgBar != null)
                        {
                            if (prgBar.Visibility != System.Windows.Visibility.Collapsed)
                            {
                                prgBar.Visibility = Visibility.Collapsed;
                            }
                            if (prgBar.Value != 0)
                            {
                                prgBar.Value = 0;
                            }
                        }

                        Grid On = s.Template.FindName("On", s) as Grid;
                        if (On != null && On.Opacity != 1)
                        {
                            On.Opacity = 1;
                        }
                    }
                }
            }
            return sb;
        }

        /// <summary>
        /// The coming-off button is the first checked button on row 0.
        /// </summary>
        private SwitcherButton GetSwitcherButtonComingOFF()
        {
            SwitcherButton sb = null;
            if (m_RowControls.Count() > 0)
            {
                var switcherRow = m_RowControls[0] as IUISwitcherRow;
                if (switcherRow != null)
                {
                    sb = switcherRow.GetSwitcherButtons().FirstOrDefault(sbtn => sbtn.IsChecked.Value);
                }
            }
            return sb;
        }

        /// <summary>
        /// The coming-on button is the one whose column's SwitcherModuleId matches the incoming
        /// source B.
        /// </summary>
        private SwitcherButton GetSwitcherButtonComingON()
        {
            var Source = m_ViewModel.TheSwitcherPaneData.IncSimInpData.SourceBSource;
            SwitcherButton sb = null;
            if (m_RowControls.Count() > 0)
            {
                var switcherRow = m_RowControls[0] as IUISwitcherRow;
                if (switcherRow != null)
                {
                    sb = switcherRow.GetSwitcherButtons().FirstOrDefault(sbtn => (((Column)sbtn.Tag).SwitcherModuleId.FastEquals(Source)));
                }
            }
            return sb;
        }

        #region LiveSet
        
        private void SetVMCButtonVisualProperties(RowOptions_Control thisRow)
        {
        }
        /// <summary>
        /// In LiveSet mode with Info loaded, a null EventArgs also clears the T-bar's taking state;
        /// SetupMETab passes EventArgs.Empty, so that call does not. With three or four sources,
        /// when the version allows, all four indicators are cleared before the page is redrawn.
        /// </summary>
        private void LiveSet_InfoChanged(object sender, System.EventArgs e)
        {
            if (this.SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                if (m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info != null)
                {
                    if (e == null)
                    {
                        this.BackgroundDsk.TBar.IsTaking = false;
                    }
                    if (!SwitcherViewModel.IsMETabIndexChanging)
                    {
                        m_ViewModel.LiveSet_InfoChanged(sender, e);
                    }
                   
                    if (this.SourcesCount == 2)
                    {
                        if (HasCrosspoints)
                        {
                            SetVMCButtonVisualProperties(_rowOptions1);
                        }
                        DisableSourceCandD();
                    }
                    else if (Versioning.MaxLivesetSources > 2 && this.SourcesCount == 3)
                    {
                        if (HasCrosspoints)
                        {
                            SetVMCButtonVisualProperties(_rowOptions1);
                        }
                        ClearActiveIndicatiorSwitcherBtn(0);
                        ClearActiveIndicatiorSwitcherBtn(1);
                        ClearActiveIndicatiorSwitcherBtn(2);
                        ClearActiveIndicatiorSwitcherBtn(3);
                    }
                    else if (Versioning.MaxLivesetSources > 3 && SourcesCount == 4)
                    {
                        if (HasCrosspoints)
                        {
                            SetVMCButtonVisualProperties(_rowOptions1);
                        }

                        ClearActiveIndicatiorSwitcherBtn(0);
                        ClearActiveIndicatiorSwitcherBtn(1);
                        ClearActiveIndicatiorSwitcherBtn(2);
                        ClearActiveIndicatiorSwitcherBtn(3);
                        ClearActiveIndicatiorSwitcherBtn(2);
                        ClearActiveIndicatiorSwitcherBtn(3);
                    }

                    ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage, false);
                }
            }
            else
            {
                // Outside LiveSet the source count falls back to
                // SwitcherViewModel.MinLivesetSources.
                DisableSourceCandD();
                this.SourcesCount = SwitcherViewModel.MinLivesetSources;
            }
            if (!SwitcherViewModel.IsMETabIndexChanging)
            {
                DeferSaveToPreset();
            }
        }

        private void ModeChanged(object sender, System.EventArgs e)
        {
            UpdateMode();
            if (((EffectMixTogglerModel)sender).Mode == SwitcherConfigurationMode.Dsk)
            {

            }
        }

        /// <summary>
        /// IsModeChanging stays true for the whole batch, which keeps DeferSaveToPreset and
        /// SaveToSessionAndMaybeToMemPreset from saving a half-changed state. Row options are shown
        /// only in LiveSet, and hidden C and D sources are locked before the batch is sent.
        /// </summary>
        private void UpdateMode()
        {
            SwitcherOutXmlMsg.BeginChanges();
            m_ViewModel.TheSwitcherPaneData.IsModeChanging = true;
            m_ViewModel.UpdateMode();
            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SetupLookAheadPreview();
            if (this.SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                SetRowOptionsVisibility(true);
            }
            else
            {
                SetRowOptionsVisibility(false);
                DisableSourceCandD();
            }
            m_ViewModel.LockHiddenSourceCAndOrD();
            SwitcherOutXmlMsg.FinishChanges();
            DisableTakeAndTransitionWhileInEFFECTMode();
            m_ViewModel.TheSwitcherPaneData.IsModeChanging = false;
        }

        private void DisableSourceCandD()
        {
        }
        #endregion

        /// <summary>
        /// Nesting counter: two suspends and one resume still leave changes locked, and a resume
        /// without a suspend is clamped at zero.
        /// </summary>
        private void SuspendChanges()
        {
            _callingFromThisCode++;
        }

        private void ResumeChanges()
        {
            --_callingFromThisCode;
            if (_callingFromThisCode < 0)
            {
                _callingFromThisCode = 0;
            }
        }

        /// <summary>
        /// A mem_upload cache event turns the loading animation on and a localDisk one turns it
        /// off; other cache values are ignored.
        /// </summary>
        private void Switcher_SwitcherEffectLoadedEvent(object sender, SwitcherEffectLoaded e)
        {
            if (e.eSC == Switcher.eSwitcherCache.mem_upload)
            {
                SetSwitcherEffectAnimation(e, true);
            }
            else if (e.eSC == Switcher.eSwitcherCache.localDisk)
            {
                SetSwitcherEffectAnimation(e, false);
            }
        }

        /// <summary>
        /// Paths are compared after lowercasing both. In LiveSet mode the current liveset file is
        /// checked, otherwise the background transition's effect; overlay DSK transitions are
        /// checked in every mode.
        /// </summary>
        private void SetSwitcherEffectAnimation(SwitcherEffectLoaded e, bool bAnimationON)
        {
            string strEffect = string.Empty;
            if (this.SwitcherPaneMode == SwitcherConfigurationMode.LiveSet )
            {
                LiveSetConfig ldc = m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info;
                if (ldc != null && ldc.FilePath.IsNOTNullOrEmptyOrEmptySpace() && ldc.FilePath.ToLower().Equals(e.strEFXPath.ToLower()))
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

            Components.UI.Controls.ControlsHelper.ForEach(OverlayDsks, dsk =>
            {
                strEffect = dsk.Transition.EffectPath;
                if (strEffect.IsNOTNullOrEmptyOrEmptySpace() && e.strEFXPath.ToLower().Equals(strEffect.ToLower()))
                {
                    dsk.Transition.IsLoading = bAnimationON;
                }
            });
        }
        
        /// <summary>
        /// Ignores events with a blank name or null value. Undo and redo are aborted once presets
        /// are loaded, and IsMETabIndexChanging suppresses save scheduling for the whole switch. A
        /// pending save is flushed synchronously first, so it lands in the outgoing view model.
        /// </summary>
        public void OnMEIndexChanged(object sender, ShortcutEventArgs e)
        {
            if (!Components.UI.Controls.ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(e.ShortcutName) || e.Value == null)
            {
                return;
            }
            if (Switcher.bLoadedAllSwitcherPreset)
            {
                SwitcherViewModel.AbortUndoRedo = true;
            }

            SwitcherViewModel.IsMETabIndexChanging = true;

            if (Switcher.bFinishedLoading)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    ForcePresetSaveIfPending();
                }));
            }

            // Only "me_preview_index" with an int value switches tabs, asynchronously and 1-based,
            // so 0 calls SetupMETab(1). Both flags are cleared when that work ends, or right away
            // for any other shortcut.
            if (e.ShortcutName.Equals("me_preview_index") && e.Value is int)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (!Switcher.bLoadedAllSwitcherPreset && Switcher.bMETabOpenedFirstTime)
                    {
                        SwitcherViewModel.IsMETabIndexChanging = false;
                        SwitcherViewModel.AbortUndoRedo = false;
                        return;
                    }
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

        /// <summary>
        /// Outgoing minimal XML is suspended during the switch and restarted at the end, both only
        /// after loading has finished. Once presets are loaded, every subscription made by
        /// ConnectViewToViewModel and the DSK setup is removed from the old view model before
        /// reconnecting.
        /// </summary>
        private void SetupMETab(int iMEIndex)
        {
            if (Switcher.bFinishedLoading)
            {
                SwitcherOutXmlMsg.IgnMinXml();
            }
            if (Switcher.ListOfTheSwitcherViewModels.Count() > 0 && iMEIndex <= Switcher.ListOfTheSwitcherViewModels.Count())
            {
                if (Switcher.bLoadedAllSwitcherPreset)
                {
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
                    {
                        this.LiveSet_BKGD_Toggle_Control.Model.ModeChanged -= ModeChanged;
                    }
                    m_ViewModel.ForcePresetSaveChanged -= ViewModelForcePresetSaveChanged;
                    m_ViewModel.NotifyViewToSave -= ViewModelNotifyToSave;
                    m_ViewModel.UnLoadPreset -= ViewModelUnLoadPreset;
                    m_ShortCuts.RemoveFromStateChange(m_ViewModel.SwitcherName + "_delegate", OnShortcutStateChanged);
                    m_ShortCuts.RemoveFromStateChange(m_ViewModel.ShortcutPrefix + "_delegate", OnShortcutStateChanged);
                    m_ShortCuts.RemoveFromStateChange(m_ViewModel.ShortcutPrefix + "_auto", OnShortcutStateChanged);
                    m_ShortCuts.RemoveFromStateChange(m_ViewModel.ShortcutPrefix + "_reversed_auto", OnShortcutStateChanged);

                    UnSubscribeToBKGDEvents();
                    FXViewClearShortCutsMacroLogging();
                    //DSKs
                    UnSubscribeToDSKEvents(PiP_Control.Model);
                    UnSubscribeToDSKEvents(Titles_Control.Model);

                    this.m_ViewModel.TheSwitcherPaneData.SaveUIExtraInfo = null;


                    this.m_ViewModel.TheSwitcherPaneData.IncSimInpData.SimulatedInputDataChanged -= IncSimInpData_SimulatedInputDataChanged;
                    this.m_ViewModel.TheSwitcherPaneData.OutSimInpData.SimulatedInputDataChanged -= OutSimInpData_SimulatedInputDataChanged;

                    m_ViewModel.TheSwitcherPaneData.OutSimInpData.LookAheadPreview = null;
                    m_ViewModel.TheSwitcherPaneData.IncSimInpData.LookAheadPreview = null;
                }
                // The view model connected is always the first in the list; iMEIndex only gates
                // the bounds check above.
                var act = Switcher.ListOfTheSwitcherViewModels[0];
                // Secondary panes are renamed. With VirtualInputIndex 2 and a non-PreViz type, the
                // name becomes "V2SwitcherPane" and the shortcut prefix and view-state name "v2";
                // PreViz panes use the switcher name.
                if (!IsMain)
                {
                    this.Name = (act.SwitcherPaneType == eSwitcherPaneType.PreViz) ? ControlsHelper.UppercaseFirstChar(act.SwitcherName.ToString()) : "V" + act.VirtualInputIndex + "SwitcherPane";
                    ShortcutsManager.SetPrefix(
                                this,
                                (act.SwitcherPaneType == eSwitcherPaneType.PreViz) ? act.SwitcherName.ToString() : "v" + act.VirtualInputIndex
                   );
                    ViewStateManager.SetName(this, (act.SwitcherPaneType == eSwitcherPaneType.PreViz) ? act.SwitcherName.ToString() : "v" + act.VirtualInputIndex);
                    this.VirtualInputIndex = act.VirtualInputIndex;
                }
                ConnectViewToViewModel(act);
                LoadSession(SwitcherViewModel.LoadSwitcherXml.FromTabChange);
                // When "v" plus the input number is a virtual-input column, or the simulated
                // input's column is "PREVIZ", the ME follow source A is set to that "v" id with no
                // effect and "fade" as default.
                if(this.m_ColumnList.GetColumnByInternalSwitcherModuleId("v" + this.SwitInpNum) != null && this.m_ColumnList.GetColumnByInternalSwitcherModuleId("v" + this.SwitInpNum).Type == ColumnType.VirtualInput ||
                    this.m_ColumnList.GetColumnByColumnIndex(m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber) != null && this.m_ColumnList.GetColumnBySwitcherInputNumber(m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber, SwitcherType.Simulated) != null && this.m_ColumnList.GetColumnBySwitcherInputNumber(m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber, SwitcherType.Simulated).Id.Equals("PREVIZ"))
                {
                    m_ViewModel.TheSwitcherPaneData.MEFollow.SourceASource = "v" + this.SwitInpNum;
                    m_ViewModel.TheSwitcherPaneData.MEFollow.BCKDEffect = string.Empty;
                    m_ViewModel.TheSwitcherPaneData.MEFollow.BCKDDefaultEffect = "fade";
                }
                // Refreshes the source-count dependent button state for the newly connected view
                // model.
                LiveSet_InfoChanged(null, EventArgs.Empty);
            }

            if (!Switcher.bMETabOpenedFirstTime)
            {
                Switcher.bMETabOpenedFirstTime = true;
            }
            if (Switcher.bFinishedLoading)
                SwitcherOutXmlMsg.StartMinXml();
        }
        #region RowControlsPositioning
        private void RowOptions_DSK_PositioningOpened(object sender, System.EventArgs e)
        {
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

        /// <summary>
        /// A new one-element list on every read, so loops over it touch only _rowOptions1 and
        /// changes to the list itself are not kept.
        /// </summary>
        public List<RowOptions_Control> AllRowOptions
        {
            get
            {
                return new List<RowOptions_Control> { _rowOptions1 };
            }
        }

        public string ShortcutPrefix
        {
            get
            {
                return m_ViewModel.ShortcutPrefix;
            }
        }

        /// <summary>
        /// The preset dock animates only while the mouse is over the second slideout; elsewhere its
        /// animation is cleared.
        /// </summary>
        public void VIMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (PresetDock_Slideout_02.IsMouseOver)
            {
                Preset_Dock.OnPresetBinMouseMove(sender, e);
            }
            else
            {
                Preset_Dock.ClearDockAnim();
            }
        }

        public void VIMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Preset_Dock.ClearDockAnim();
        }

        private void SaveToSessionAndMaybeToMemPreset(MemPreset memPreset, SwitcherViewModel.IsNewPreset inp = SwitcherViewModel.IsNewPreset.No)
        {
            // An exit in progress, a preset being loaded or a mode change turns the whole call
            // into a no-op, which keeps a load from being written back into the preset it is
            // reading. A null preset still saves the session.
            if (!m_Exiting && !_ignoreSaveToPreset && !m_ViewModel.TheSwitcherPaneData.IsLoadingPreset && !m_ViewModel.TheSwitcherPaneData.IsModeChanging)
            {
                // Everything inside the lock is in a try, so a failed save is logged and leaves
                // the pending marker set.
                lock (m_PresetLock)
                {
                    try
                    {
                        #region WriteMemPreset
                        var newPresetNode = m_ViewModel.SaveSession(inp); 
                        // PreViz panes keep their state in the static _fXTransPreviewSimInp,
                        // shared by all instances; parsing the string form gives an independent
                        // copy of the node.
                        if (m_ViewModel.SwitcherPaneType == eSwitcherPaneType.PreViz)
                        {
                            _fXTransPreviewSimInp = XElement.Parse(newPresetNode.ToString());
                        }
                        else
                        {
                            if (memPreset != null)
                            {
                                memPreset.SaveXmlToPreset(newPresetNode);
                                // Comp bin items are stored only for existing presets, and not
                                // when a preset is created as default.
                                if (inp == SwitcherViewModel.IsNewPreset.No)
                                {
                                    m_ViewModel.SaveCompBinItemsForMemPreset(memPreset.Index);
                                }
                                // Preset-changed notifications are held back during loading,
                                // during a tab switch and on the save that follows undo or redo.
                                if (Switcher.bFinishedLoading && !SwitcherViewModel.IsMETabIndexChanging && !SwitcherViewModel.UndoRedoIgnoreIncDefSave)
                                {
                                    m_ViewModel.OnPresetChanged();
                                }
                            }
                            // The undo/redo flag covers exactly one save and is cleared here after
                            // use.
                            if (SwitcherViewModel.UndoRedoIgnoreIncDefSave)
                            {
                                SwitcherViewModel.UndoRedoIgnoreIncDefSave = false;
                            }
                        }
                        #endregion
                        // Resetting the marker tells IsCurrentlySavingPreset and
                        // ForcePresetSaveIfPending that nothing is pending.
                        m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex = -1;
                    }
                    catch
                    {
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Could not save Switcher Preset", "UI");
                    }
                }
            }
        }

        /// <summary>
        /// Reloads an undo or redo snapshot only when it has child elements, with minimal XML
        /// suspended, then reapplies the look-ahead delegate and drops the snapshot.
        /// </summary>
        private void ViewModelUnLoadPreset(object sender, System.EventArgs e)
        {
            if (m_ViewModel.xeUndoRedoPreset != null && m_ViewModel.xeUndoRedoPreset.HasElements)
            {
                SwitcherOutXmlMsg.IgnMinXml();
                LoadSwitcherXML(SwitcherViewModel.LoadSwitcherXml.FromUndoRedo, m_ViewModel.xeUndoRedoPreset, true);
                m_ViewModel.ProcessLookAheadCurrentDelegate();
                m_ViewModel.xeUndoRedoPreset = null;
                SwitcherOutXmlMsg.StartMinXml();
            }
        }

        /// <summary>
        /// A save counts as pending when StartedSaveOnVirtualIndex is not -1, which
        /// DeferSaveToPreset sets. The scheduled action is given a -1 ms span, then the save runs
        /// at once and the marker is cleared.
        /// </summary>
        public void ForcePresetSaveIfPending()
        {
            if (Switcher.bFinishedLoading)
            {
                if (m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex != -1)
                {
                    if (m_DeferSaveToPresetAction != null)
                    {
                        m_DeferSaveToPresetAction.Defer(TimeSpan.FromMilliseconds(-1));
                    }
                    // With a null preset this saves the session only.
                    this.DirectPresetSave();
                    m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex = -1;
                }
            }
        }

        private void DirectPresetSave()
        {
            SaveToSessionAndMaybeToMemPreset(null);
        }

        private void ViewModelForcePresetSaveChanged(object sender, EventArgs e)
        {
            ForcePresetSaveIfPending();
        }

        /// <summary>
        /// With no stored session, or one without children, a new element named after the switcher
        /// is built around a freshly saved state; the first child is what gets loaded in both
        /// cases.
        /// </summary>
        public void LoadSession(SwitcherViewModel.LoadSwitcherXml lsx = SwitcherViewModel.LoadSwitcherXml.FromTCStart)
        {
            XElement wrkgNode = m_ViewModel.RetrieveSessionXml();
            if (wrkgNode == null || !wrkgNode.HasElements)
            {
                string strName = m_ViewModel.SwitcherName.ToString();
                XElement wrkgState = m_ViewModel.SaveNewStateToPreset();
                wrkgNode = new XElement(strName, wrkgState);
            }
            LoadSwitcherXML(lsx, wrkgNode.Elements().First(), true);
        }
        #region Color Groups and Macro logging
        /// <summary>
        /// PreViz panes turn color groups and macro logging off and clear HasColorGroup on the row
        /// options; all other panes turn both back on.
        /// </summary>
        private void SetupColorGroupAndMacroLogging()
        {
            if (m_ViewModel.SwitcherPaneType == eSwitcherPaneType.PreViz)
            {
                FXViewDisableColorGroupsForCurrent();
                FXViewDisableMacroLogging();
                for (int row = 0; row < AllRowOptions.Count(); row++)
                {
                    AllRowOptions[row].HasColorGroup = false;
                }
            }
            else
            {
                FXViewEnableColorGroupsForCurrent();
                FXViewEnableMacroLogging();
                for (int row = 0; row < AllRowOptions.Count(); row++)
                {
                    AllRowOptions[row].HasColorGroup = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Selection index 0 loads comp bin 1, wrapped in begin and finish change shortcuts. The
        /// combo is then reset to no selection under ignBimboSel, so choosing the same bin again
        /// raises SelectionChanged again.
        /// </summary>
        private void BinCombo_SelectionChanged(object sender, System.EventArgs e)
        {
            var combo = sender as ComboBox;
            if (combo != null && !ignBimboSel)
            {
                int index = combo.SelectedIndex + 1;
                m_ShortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(), true);
                m_ShortCuts.TriggerShortcut(ShortcutPrefix + "_load_compbin", index);
                m_ShortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(), true);
            }
            ignBimboSel = true;
            combo.SelectedIndex = -1;
            ignBimboSel = false;
        }


        private void Preset_Dock_DockOpening(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Snapshots the current preset state twice, with source names and without, on both the
        /// pane data and the composition, before starting a composition.
        /// </summary>
        private void BinCombo_ContextMenuOpening(object sender, System.EventArgs e)
        {
            if (m_ViewModel != null)
            {
                m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetStateWithNames = m_ViewModel.Composition.SaveCurrentPresetStateWithNames = m_ViewModel.BuildAndGetCurrentPresetState(SimulatedInputData.SaveSourceAsInputName.Yes, false);
                m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetState = m_ViewModel.Composition.SaveCurrentPresetState = m_ViewModel.BuildAndGetCurrentPresetState(SimulatedInputData.SaveSourceAsInputName.No, false);
                m_ViewModel.Composition.CompStart();
            }
        }

        /// <summary>
        /// A composition still in Start state when the menu closes is aborted; the snapshots and
        /// selection animations are cleared in every case.
        /// </summary>
        private void BinCombo_ContextMenuClosing(object sender, System.EventArgs e)
        {
            if (m_ViewModel != null)
            {
                if (m_ViewModel.Composition.CompositionActinStatus == CompositionEventArgs.CompositionAction.Start)
                {
                    m_ViewModel.Composition.CompAbort();
                    m_ViewModel.Composition.SaveCurrentPresetStateWithNames = null;
                    m_ViewModel.Composition.SaveCurrentPresetState = null;
                }
                Components.UI.Controls.ControlsHelper.ForEach(m_ViewModel.TheSwitcherPaneData.CompDataItems, cdi => cdi.AnimateSelection = false);
                m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetStateWithNames = null;
                m_ViewModel.TheSwitcherPaneData.SaveCurrentPresetState = null;
            }
        }

        private void BinCombo_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (m_ViewModel != null)
            {
                if (m_ViewModel.TheSwitcherPaneData.bIs460AndAbove)
                {
                }
            }
        }

        private void BinCombo_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (m_ViewModel != null)
            {
                if (m_ViewModel.TheSwitcherPaneData.bIs460AndAbove)
                {
                }
            }
        }

        /// <summary>
        /// Saving into a comp bin goes through the "&lt;prefix&gt;_save_compbin" shortcut with the
        /// item's index.
        /// </summary>
        private void SaveToCompBinItem(object sender)
        {
            CompDataItem cdi = sender as CompDataItem;
            if (cdi == null) return;
            m_ShortCuts.TriggerShortcut(ShortcutPrefix + "_save_compbin", cdi.Index);
        }

        /// <summary>
        /// The rename is sent to the macro recorder with index and alias values rather than
        /// triggered, then a save is scheduled.
        /// </summary>
        private void BinCombo_AliasEdited(object sender)
        {
            var cdi = sender as CompDataItem;
            if (cdi == null) return;
            Components.UI.Shortcuts.ShortcutEventArgs se = new Components.UI.Shortcuts.ShortcutEventArgs { ShortcutName = ShortcutPrefix + "_rename_compbin" };
            se.SetValue("index", cdi.Index);
            se.SetValue("alias", cdi.Alias);
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutPrefix + "_rename_compbin", se);
            DeferSaveToPreset();
        }

        private void CompBinItemUpdateRequestChanged(object sender, CompBinItemUpdateRequestEventArgs e)
        {
            CompDataItem cdi = e.cdi;
            SaveToCompBinItem(cdi);
        }

        /// <summary>
        /// The base loader runs only when the XML has an "extra_data" element.
        /// </summary>
        internal override void LoadExtraData(XElement xeDeserialize)
        {
            if (xeDeserialize.Element("extra_data") != null)
            {
                base.LoadExtraData(xeDeserialize);
                if (m_ViewModel.TheSwitcherPaneData.IsExpressMode)
                {

                }
            }
        }

        /// <summary>
        /// The stored delegate's switcher prefix is swapped for this pane's name. For a list,
        /// everything before the first underscore is replaced wherever it occurs, so
        /// "old_dsk1|old_background" becomes "new_dsk1|new_background"; a single value keeps its
        /// text from the underscore on.
        /// </summary>
        internal override void LoadExtraData4Delegate(XElement xeDeserialize)
        {
            string _delegate = string.Empty;
            if (ControlsHelper.IsXAttributeExistAndNotNull(xeDeserialize.Element("extra_data"), "TransDelegates"))
            {
                _delegate = xeDeserialize.Element("extra_data").Attribute("TransDelegates").Value;
                if (_delegate.Contains('|'))
                {
                    string x = _delegate.Substring(0, _delegate.IndexOf('_'));
                    _delegate = _delegate.Replace(x, m_ViewModel.SwitcherName.ToString());
                }
                else
                {
                    _delegate = m_ViewModel.SwitcherName + _delegate.Substring(_delegate.IndexOf('_'));
                }

                // The rewritten delegate goes through SetEXPRESSDelegate, then to the view's
                // selection, then to the view model's; without the attribute only an empty
                // delegate reaches the view model.
                _delegate = m_ViewModel.SetEXPRESSDelegate(_delegate);
                this.ProcessDelegateSelection(_delegate);
            }
            else
            {
                _delegate = m_ViewModel.SetEXPRESSDelegate("");
            }
            m_ViewModel.ProcessDelegateSelection(_delegate);
        }
        #region MemPreset Stuff
        public bool IsPresetXml
        {
            get
            {
                return true;
            }
        }

        #region MemPreset stuff from VideoControls
        /// <summary>
        /// Saves the session into the preset, then captures a thumbnail into the preset's saved
        /// thumbnail file.
        /// </summary>
        private void OnMemPresetSave(object sender, Components.UI.VideoControls.PresetDock.MemPresetEventArgs e)
        {
            MemPreset memPreset = e.MemPreset;
            this.SaveToSessionAndMaybeToMemPreset(memPreset, SwitcherViewModel.IsNewPreset.No);
            var savedThumbPath = memPreset.SavedThumbFilename;
            this.CreateMemPresetThumbnail(memPreset, savedThumbPath);
        }

        /// <summary>
        /// Main panes snapshot the composite output with input -1, other panes their ME at the
        /// simulated input number; when the snapshot completes, the preset's thumbnail is refreshed
        /// on the UI thread.
        /// </summary>
        private void CreateMemPresetThumbnail(MemPreset memPreset, string CompletePath)
        {
            Components.UI.VideoControls.TeeManager.SingletonInstance.TakeSnapshot(
            (IsMain ? Thumbnail.VideoSourceType.Composite : Thumbnail.VideoSourceType.ME),
            (IsMain ? -1 : m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber),
            CompletePath, null,
            480, true, true,
            new Action<string, string, string, object>((a, b, c, d) =>
            {
                NetUtilities.InvokeIfNecessary(() =>
                {
                    memPreset.RefreshThumbnail(false);
                });
            }),
            null);
        }

        /// <summary>
        /// A default request saves as a new preset, which skips storing comp bin items.
        /// </summary>
        private void OnMemPresetDefault(object sender, Components.UI.VideoControls.PresetDock.MemPresetEventArgs e)
        {
            MemPreset memPreset = e.MemPreset;
            this.SaveToSessionAndMaybeToMemPreset(memPreset, SwitcherViewModel.IsNewPreset.Yes);
        }

        private void OnMemPresetLoad(object sender, Components.UI.VideoControls.PresetDock.MemPresetEventArgs e)
        {
            OnSelectMemPresetShortcut(e.MemPreset.Index);
        }

        /// <summary>
        /// IsLoadingPreset blocks saves for the whole load, so loading does not write back into the
        /// preset being read. ElementAt throws if the index is past the dock's presets.
        /// </summary>
        private void OnSelectMemPresetShortcut(int MemPresetIndex)
        {
            m_ViewModel.TheSwitcherPaneData.IsLoadingPreset = true;
            _currentMemPreset = Preset_Dock.Model.MemPresets.ElementAt(MemPresetIndex);
            XElement memPresetNode = null;
            if (_currentMemPreset != null)
            {
                if ((memPresetNode = _currentMemPreset.LoadXmlFromPreset()) != null)
                {
                    // After a successful load the comp bins are replaced by the preset's, then the
                    // session is saved; a preset still showing the default thumbnail gets a real
                    // one 255 ms later. A failed load clears the preset.
                    if (LoadSwitcherXML(SwitcherViewModel.LoadSwitcherXml.FromMemoryPreset, memPresetNode, true))
                    {
                        m_ViewModel.ClearTheCompBins();
                        this.m_ViewModel.ImportCompBinItems(MemPresetIndex);
                        this.m_ViewModel.CopyCompBinItemsToCompMemPresets(this.m_ViewModel);
                        m_ViewModel.LoadExtraData4CompBinAliases(memPresetNode);
                        this.m_ViewModel.SaveSession(SwitcherViewModel.IsNewPreset.No);
                        if (_currentMemPreset.ThumbnailImage.UriSource.AbsoluteUri.Equals(_currentMemPreset.DefaultThumbUri))
                        {
                            Task.Delay(255).ContinueWith(_ =>this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    this.CreateMemPresetThumbnail(_currentMemPreset, _currentMemPreset.SavedThumbFilename);
                                })));
                        }
                    }
                    else
                    {
                        _currentMemPreset.Clear();
                    }
                }
            }
            m_ViewModel.TheSwitcherPaneData.IsLoadingPreset = false;
        }
        #endregion
        #endregion

        #region HLC SPECIFIC EXPERIMENTAL
        private void OnTCHDExit(object sender, EventArgs e)
        {
            m_Exiting = true;
        }
        #endregion

        /// <summary>
        /// Static, so every PreViz pane instance writes the same saved state.
        /// </summary>
        private static XElement _fXTransPreviewSimInp = null;
        private Border _borderON;
        private Border _borderOFF;
        private Action FTBAction;
        private PulseButton FTBpulseBtn;
        private Action _takeAction;
        internal static int PrevizSentFrom = -1;
        private Window theRoot;
        private CrosspointPane CpPane;
        /// <summary>
        /// Aux buttons in grid order; index n belongs to the switcher button with Index n.
        /// </summary>
        private System.Collections.Generic.List<Styles.OnyxButton> _listOfAuxButtons;
        /// <summary>
        /// Single pending revert action for the visible aux button; null when no aux selection is
        /// open.
        /// </summary>
        private Action _actionAuxXButton;

        internal override void DisableTakeAndTransitionWhileInEFFECTMode()
        {
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why the call failed.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetKeyboardState", SetLastError = true)]
        private static extern bool NativeGetKeyboardState([System.Runtime.InteropServices.Out] byte[] keyStates);

        /// <summary>
        /// GetKeyboardState fills one byte per virtual key, so the buffer must be exactly 256
        /// bytes.
        /// </summary>
        private static bool GetKeyboardState(byte[] keyStates)
        {
            if (keyStates == null)
            {
                throw new ArgumentNullException("keyState");
            }
            if (keyStates.Length != 256)
            {
                throw new ArgumentException("The buffer must be 256 bytes long.", "keyState");
            }
            return NativeGetKeyboardState(keyStates);
        }

        /// <summary>
        /// A failure raises Win32Exception, which the empty catch swallows, so the buffer is
        /// returned either way.
        /// </summary>
        private static byte[] GetKeyboardState()
        {
            byte[] _keyStates = new byte[256];
            try
            {
                if (!GetKeyboardState(_keyStates))
                {
                    throw new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error());
                }
            }
            catch
            {
            }

            return _keyStates;
        }

        /// <summary>
        /// Removal runs from the highest index to the lowest so earlier removals do not shift later
        /// ones. The remaining 248 entries skip the first 8, and a set 0x80 bit marks a key as
        /// down.
        /// </summary>
        private static bool AnyKeyPressed()
        {
            bool retVal = false;

            try
            {
                var keyStateList = GetKeyboardState().ToList();

                keyStateList.RemoveAt(163);

                keyStateList.RemoveAt(162);

                keyStateList.RemoveAt(161);

                keyStateList.RemoveAt(160);

                keyStateList.RemoveAt(19);

                keyStateList.RemoveAt(18);

                keyStateList.RemoveAt(17);

                keyStateList.RemoveAt(16);

                retVal = keyStateList.Skip(8).Any((state) => (state & 0x80) != 0);
            }
            catch
            {
            }
            
            return retVal;
        }

        private bool _isChangesLocked { get { return _callingFromThisCode > 0; } }

        /// <summary>
        /// The first DSK is the background; null without a view model or DSKs.
        /// </summary>
        public IDsk BackgroundDsk
        {
            get
            {
                if(m_ViewModel != null)
                {
                    if(m_ViewModel.TheSwitcherPaneData.DSKs.Any())
                    {
                        IDsk bgdsk = m_ViewModel.TheSwitcherPaneData.DSKs.First();
                        return bgdsk;
                    }
                }
                return null;
            }
        }

        public IDsk[] AllDsks
        {
            get
            {
                IDsk[] dsks = m_ViewModel.TheSwitcherPaneData.DSKs.ToArray();
                return dsks;
            }
        }

        /// <summary>
        /// All DSKs after the background, so index 0 here is DSKs[1]; DSK_TBar_Changed converts its
        /// 1-based layer index with minus one.
        /// </summary>
        public IDsk[] OverlayDsks
        {
            get { IDsk[] dsks = m_ViewModel.TheSwitcherPaneData.DSKs.Skip(1).ToArray();
            return dsks;
            }
        }

        #region DeferSaveToPreset
        /// <summary>
        /// A save is scheduled only after full loading, outside drag mode, tab switches, preset
        /// loads, mode changes and PreViz transfers. Each call pushes the deferred save 3000 ms out
        /// and records the pane's virtual index as the pending marker.
        /// </summary>
        internal void DeferSaveToPreset()
        {
                if (Switcher.bLoadedAllSwitcherPreset && Switcher.bFinishedLoading && m_DeferSaveToPresetAction != null && !_ignoreSaveToPreset && !SwitcherViewModel.IsMETabIndexChanging && !m_ViewModel.TheSwitcherPaneData.bDragModeEnabled)
                {
                    if (!m_ViewModel.TheSwitcherPaneData.IsLoadingPreset && !m_ViewModel.TheSwitcherPaneData.IsModeChanging && !m_ViewModel.IsPreparingToSendPreViz && !m_ViewModel.IsSendingToPreViz && !m_ViewModel.IsTakingFromPreViz)
                    {
                        m_DeferSaveToPresetAction.Defer(TimeSpan.FromMilliseconds(3000));
                        m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex = m_ViewModel.VirtualInputIndex;
                    }
                }
                return;
        }

        private void ViewModelNotifyToSave(object sender, EventArgs e)
        {
            DeferSaveToPreset();
        }
        #endregion

        /// <summary>
        /// True while a deferred save is pending, i.e. while the marker is not -1.
        /// </summary>
        public bool IsCurrentlySavingPreset()
        {
            bool bIsSaving = (m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex == -1 ? false : true);
            return bIsSaving;
        }
    }
}
