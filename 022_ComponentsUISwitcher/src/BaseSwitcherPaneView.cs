/*
 * Shared code-behind for switcher pane views. A derived view passes its controls to
 * SetupAbstractBase, and only then can this class load pane state from XML, lay out source buttons
 * for each page bank, drive the T-bar and its lighting, and build router context menus for
 * hardware inputs. LoadSwitcherXML is the main path: it sets the pane mode, writes DSK border
 * names into the XML, lets the view model deserialize, then restores row options, delegates and
 * button toggles, with IgnMinXml and StartMinXml around the work. The router flag, controller and
 * input mapping are static, so every pane instance shares them. T-bar colours are computed on a
 * worker task and handed back to the UI thread through the dispatcher.
 */
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.FileBrowsers;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls;
using FrameWork.Versions.CLR;
using Framework.UI;
using Framework.UI.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;
using System.Xml.XPath;
using Media = System.Windows.Media;
using XAttribute = System.Xml.Linq.XAttribute;
using XElement = System.Xml.Linq.XElement;
using XName = System.Xml.Linq.XName;

using System.IO;
using System.Windows.Threading;
using System.Threading.Tasks;
using Path = System.IO.Path;

namespace Components.UI.Switcher
{
    public class BaseSwitcherPaneView : UserControl
    {
        /// <summary>
        /// XML element and attribute names used while reading pane XML. _path, _effect and
        /// _effect_path are also the attribute names PreparePaths tries, in the order set by
        /// ListXPaths.
        /// </summary>
        internal const string _path = "path";
        internal const string _effect = "effect";
        internal const string _liveset = "liveset";
        internal const string _bkgd = "bkgd";
        internal const string _siminp = "siminp";                           // switcher simulated input
        internal const string _simulated_input = "simulated_input";         // switcher simulated input
        /// <summary>
        /// One of the three attribute names that can hold a file path. PreparePaths rewrites it in
        /// place when it finds one.
        /// </summary>
        internal const string _effect_path = "effect_path";
        /// <summary>
        /// Prefix for the per-DSK elements: VerifyBorders reads dsk1, dsk2 and so on, each with a
        /// nested dsk element. SetTbarLighting also looks for this text inside the piped delegate
        /// string.
        /// </summary>
        internal const string _dsk = "dsk";
        internal const string _presets = "presets";
        internal const string _preset = "preset";
        internal const string _selected_preset_index = "selected_preset_index";
        internal const string _simulated_input_number = "simulated_input_number";
        // Note : it looks at "effect_path" FIRST, then it looks at "path", then "effect"
        internal const string _effectpath_path_effect = @".//*[@effect_path|@path|@effect]";

        /// <summary>
        /// Set only by SetupAbstractBase. Most members read it without a null check, so they must
        /// not run before setup.
        /// </summary>
        internal SwitcherViewModel m_ViewModel;
        /// <summary>
        /// The column list shared through Switcher.TheColumnList. Router callbacks return early
        /// while it is still null, before setup.
        /// </summary>
        internal ColumnList m_ColumnList;
        internal Shortcuts.Shortcuts m_ShortCuts;
        internal bool _ignoreSaveToPreset;
        /// <summary>
        /// Optional action run by LoadSwitcherPaneMode when the pane is not in express mode. It
        /// runs inline once all presets are loaded, otherwise it is queued on the dispatcher.
        /// </summary>
        internal Action _compPreVizAction;
        /// <summary>
        /// Maps a page number, cast from Switcher.SwitBtnPage, to the columns shown on that page in
        /// button order. ShowSwitcherBtnPage indexes it directly, so it must hold an entry for
        /// every page passed to that method.
        /// </summary>
        internal Dictionary<int, List<Column>> RowPageButtons = new Dictionary<int, List<Column>>();
        /// <summary>
        /// One control per button row, indexed like rows A to D. ShowSwitcherBtnPage casts each
        /// entry to IUISwitcherRow.
        /// </summary>
        internal List<FrameworkElement> m_RowControls = new List<FrameworkElement>();
        
        public SwitcherButtonRow _uniRowA;
        public SwitcherButtonRow _uniRowB;
        public SwitcherButtonRow _uniRowC;
        public SwitcherButtonRow _uniRowD;

        public Grid _uniRowAsub;
        public Grid _uniRowBsub;
        public Grid _uniRowCsub;
        public Grid _uniRowDsub;

        public RowOptions_Control _rowOptions1;
        public RowOptions_Control _rowOptions2;
        public RowOptions_Control _rowOptions3;
        public RowOptions_Control _rowOptions4;

        internal CompactDSK _dSK1_Control;
        internal CompactDSK _dSK2_Control;
        internal CompactDSK _dSK3_Control;
        internal CompactDSK _dSK4_Control;

        internal Grid _zoom_Grid;
        internal Grid _take_Grid;

        public Components.UI.Styles.OnyxButton _take;
        public Components.UI.Styles.OnyxToggleButton _transition;
        public OnyxToggleButton Bank1 { get; set; }
        public OnyxToggleButton Bank2 { get; set; }
        public OnyxToggleButton Bank3 { get; set; }
        public Slider TheTBar;

        /// <summary>
        /// Attribute names PreparePaths tries on each matched element, in order. Only the first one
        /// present on an element is used.
        /// </summary>
        public List<String> ListXPaths;

        /// <summary>
        /// Number of button rows the view lays out. SourcesCount falls back to it when there is no
        /// view model.
        /// </summary>
        internal int m_NumRows { get; set; }

        /// <summary>
        /// Static router state shared by all pane instances. SetupTheRouter replaces the controller
        /// each time it runs. The dictionary maps a hardware-input column index to the router input
        /// feeding it, and -1 means the default mapping, where router input N feeds column N.
        /// </summary>
        protected static bool _routersAllowed = false;
        protected static RouterControllerFC4 _routerCntrlr;
        protected static Dictionary<int, int> _dictHardwareInputRouterInputMapping = new Dictionary<int, int>();
        

        public static readonly DependencyProperty HasCrosspointsProperty = DependencyProperty.Register("HasCrosspoints", typeof(bool), typeof(SimpleSwitcherPaneView), new PropertyMetadata(false));

        public bool HasCrosspoints
        {
            get { return (bool)GetValue(HasCrosspointsProperty); }
            set { SetValue(HasCrosspointsProperty, value); }
        }
        /// <summary>
        /// Reads the source count from the pane data when a view model exists and falls back to
        /// m_NumRows otherwise. The setter writes straight to the view model, so it needs setup to
        /// have run first.
        /// </summary>
        public int SourcesCount
        {
            get
            {
                if (m_ViewModel != null)
                {
                    return m_ViewModel.TheSwitcherPaneData.SourcesCount;
                }
                return m_NumRows;
            }
            set
            {
                m_ViewModel.TheSwitcherPaneData.SourcesCount = value;
            }
        }
        /// <summary>
        /// The mode lives in the view model, and the getter returns None until one is attached. The
        /// private setter also swaps the zoom and take grids: LiveSet shows zoom and hides take,
        /// Dsk does the reverse, and any other mode only stores the value. With no view model the
        /// setter does nothing.
        /// </summary>
        public SwitcherConfigurationMode SwitcherPaneMode
        {
            get
            {
                if (m_ViewModel == null)
                {
                    return SwitcherConfigurationMode.None;
                }
                return m_ViewModel.SwitcherPaneMode;
            }
            private set
            {
                if (m_ViewModel != null)
                {
                    m_ViewModel.SwitcherPaneMode = value;
                    if (value == SwitcherConfigurationMode.LiveSet)
                    {
                        if (_zoom_Grid != null)
                        {
                            _zoom_Grid.Visibility = Visibility.Visible;
                        }
                        if (_take_Grid != null)
                        {
                            _take_Grid.Visibility = Visibility.Collapsed;
                        }
                    }
                    else if (value == SwitcherConfigurationMode.Dsk)
                    {
                        if (_zoom_Grid != null)
                        {
                            _zoom_Grid.Visibility = Visibility.Collapsed;
                        }
                        if (_take_Grid != null)
                        {
                            _take_Grid.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Empty until a view model is attached. The name feeds the shortcut keys built as
        /// SwitcherName + "_delegate" and the colour choice in SetTbarLighting.
        /// </summary>
        public String SwitcherName
        {
            get
            {
                if (m_ViewModel != null)
                {
                    return m_ViewModel.TheSwitcherPaneData.SwitcherName.ToString();
                }
                return String.Empty;
            }
        }

        private bool _isMain;
        /// <summary>
        /// Marks the main switcher pane. It blocks LiveSet mode on load, limits router remapping
        /// while a source is on PGM, picks the DSK count, and keeps rows C and D out of
        /// ToggleTheSwitcherButtons.
        /// </summary>
        public bool IsMain
        {
            get { return _isMain; }
            set { _isMain = value; }
        }

        public BaseSwitcherPaneView()
        {
        }

        /// <summary>
        /// Wires the derived view's controls and view model into the shared fields. It must run
        /// before loading or layout, because nearly every other member reads these references. It
        /// also fetches the shortcuts singleton and clears _ignoreSaveToPreset.
        /// </summary>
        internal void SetupAbstractBase(SwitcherViewModel spvm, Slider main_tbar, Grid Zoom_Grid, Grid Take_Grid, Components.UI.Styles.OnyxButton Take, Components.UI.Styles.OnyxToggleButton Transition, SwitcherButtonRow UniRowA, SwitcherButtonRow UniRowB, SwitcherButtonRow UniRowC, SwitcherButtonRow UniRowD, Grid UniRowAsub, Grid UniRowBsub, Grid UniRowCsub, Grid UniRowDsub, RowOptions_Control _rowOptions1, RowOptions_Control _rowOptions2, RowOptions_Control _rowOptions3, RowOptions_Control _rowOptions4, CompactDSK DSK1_Control, CompactDSK DSK2_Control, CompactDSK DSK3_Control, CompactDSK DSK4_Control)
        {
            m_ViewModel = spvm;
            TheTBar = main_tbar;
            _zoom_Grid = Zoom_Grid;
            _take_Grid = Take_Grid;
            _take = Take;
            _transition = Transition;
            m_ColumnList = Switcher.TheColumnList;
            m_ShortCuts = Shortcuts.Shortcuts.GetShortcuts();
            _ignoreSaveToPreset = false;

            #region bind DP to grids - Row A, B, C and D respectively
            _uniRowA = UniRowA;
            _uniRowB = UniRowB;
            _uniRowC = UniRowC;
            _uniRowD = UniRowD;
            _uniRowAsub = UniRowAsub;
            _uniRowBsub = UniRowBsub;
            _uniRowCsub = UniRowCsub;
            _uniRowDsub = UniRowDsub;
            this._rowOptions1 = _rowOptions1;
            this._rowOptions2 = _rowOptions2;
            this._rowOptions3 = _rowOptions3;
            this._rowOptions4 = _rowOptions4;
            _dSK1_Control = DSK1_Control;
            _dSK2_Control = DSK2_Control;
            _dSK3_Control = DSK3_Control;
            _dSK4_Control = DSK4_Control;
            #endregion

            // Fixes the order PreparePaths tries attribute names: effect_path, then path, then
            // effect.
            ListXPaths = new List<string> { _effect_path, _path, _effect };
        }

        /// <summary>
        /// Builds the shared router controller when the "/features/router_allowed" setting is
        /// exactly the string "true"; the comparison is case sensitive. Otherwise nothing changes
        /// and the router fields keep their earlier values.
        /// </summary>
        protected void SetupTheRouter() 
        {
            _routersAllowed = FrameWork.Versions.CLR.Access.Setting("/features/router_allowed").Equals("true");
            if (_routersAllowed)
            {
                // Adds a default (-1) mapping entry for each hardware-input column not already
                // present, so entries kept from an earlier call survive.
                Switcher.TheColumnList
                    .Where(col => col.Type == ColumnType.HardwareInput)
                    .ForEach(Col =>
                    {
                        if (!_dictHardwareInputRouterInputMapping.ContainsKey(Col.ColumnIndex))
                        {
                            _dictHardwareInputRouterInputMapping.Add(Col.ColumnIndex, -1);
                        }
                    });
                RouterMappingsChangedDelegate RtrCntrlChgMapDel = new RouterMappingsChangedDelegate(RtrCntrlChangedMapping);
                RouterRenameInputDelegate RtrCntrlUpdateInputNamesDel = new RouterRenameInputDelegate(RtrUpdateDisplayNames);
                // The controller gets the hardware-input count, the command and response channel
                // names, and the two callbacks below, which it calls when a mapping changes or an
                // input is renamed.
                _routerCntrlr = new RouterControllerFC4(Switcher.TheColumnList.Count(col => col.Type == ColumnType.HardwareInput), "router|0:command", "UI|router_config|0:response", RtrCntrlChgMapDel, RtrCntrlUpdateInputNamesDel);
                // Gives each hardware input its starting router source name. It uses the input's
                // own column index unless the mapping holds a value of 0 or more. Example: column
                // 2 mapped to 5 with seven names takes name 5. An index out of range, or no names
                // at all, clears the name to null.
                foreach(var hwInput in Switcher.TheColumnList.Where(c => c.Type == ColumnType.HardwareInput))
                {
                    string[] rtrSourceNames = _routerCntrlr.GetInputNames(hwInput.ColumnIndex);
                    if (rtrSourceNames != null && rtrSourceNames.Count() > 0)
                    {
                        int map2ndx = hwInput.ColumnIndex;
                        // The bound check compares the column index with the entry count, not with
                        // the keys. A mapping is used only when the index is below that count.
                        if (hwInput.ColumnIndex < _dictHardwareInputRouterInputMapping.Count() && _dictHardwareInputRouterInputMapping[hwInput.ColumnIndex] >= 0)
                        {
                            map2ndx = _dictHardwareInputRouterInputMapping[hwInput.ColumnIndex]; // special mapping (rather than Index = Index)
                        }
                        if (map2ndx >= 0 && map2ndx < rtrSourceNames.Count())
                        {
                            // if we haven't yet specified where we get our description, we use the description associated with the router input.
                            if (string.IsNullOrEmpty(hwInput.CurrentRouterSourceName))
                            {
                                hwInput.CurrentRouterSourceName = rtrSourceNames[map2ndx];
                            }
                        }
                        else
                        {
                            hwInput.CurrentRouterSourceName = null;
                        }
                    }
                    else
                    {
                        hwInput.CurrentRouterSourceName = null;
                    }
                }
            }
        }

        /// <summary>
        /// Controller callback for a mapping change: router input inputNum now feeds the hardware
        /// column outputNum. Only columns already in the mapping dictionary are updated. The
        /// column's router source name changes only when inputNum is a valid index into
        /// routerNames, so -1 records the mapping but leaves the name alone.
        /// </summary>
        private void RtrCntrlChangedMapping(int inputNum, int outputNum, string[] routerNames)
        {
            if (m_ColumnList == null)
            {
                return;
            }
            if (_dictHardwareInputRouterInputMapping.NotNullAndEmpty() && _dictHardwareInputRouterInputMapping.ContainsKey(outputNum))
            {
                _dictHardwareInputRouterInputMapping[outputNum] = inputNum;
                Column col = m_ColumnList.GetColumn(outputNum);
                if (col != null && inputNum >= 0 && inputNum < routerNames.Count())
                {
                    col.CurrentRouterSourceName = routerNames[inputNum];
                }
            }
        }
        /// <summary>
        /// Controller callback for input renames. Non-empty long and short names replace the
        /// column's custom names, and empty ones leave the old names in place. Unknown columns, or
        /// a call before setup, are ignored.
        /// </summary>
        private void RtrUpdateDisplayNames(int hwInputNo, string swLongName, string swShortName, string audioLongName)
        {
            if (m_ColumnList == null)
            {
                return;
            }
            Column col = m_ColumnList.GetColumn(hwInputNo);
            if(col == null)
            {
                return;
            }
            // NOTE: audioLongName is ignored for now, there are no controls for assigning aud_src (audio router src) for now.
            if (!string.IsNullOrEmpty(swLongName))
            {
                col.CustomLongName = swLongName;
            }
            if (!string.IsNullOrEmpty(swShortName))
            {
                col.CustomShortName = swShortName;
            }
        }

        /// <summary>
        /// Fills a column's context menu with one checkable item per router input and sets
        /// IsConnectedToRouter to match. Non-hardware columns, or a controller that reports zero
        /// outputs, zero inputs or no names, end with IsConnectedToRouter false and the menu
        /// untouched. Needs _routerCntrlr, so SetupTheRouter must have created it.
        /// </summary>
        protected void SetupRouter(Column col, ContextMenu cm)
        {
            // only deal with hardware inputs
            if (col == null || col.Type != ColumnType.HardwareInput)
            {
                if (col != null)
                {
                    col.IsConnectedToRouter = false;
                }
                return;
            }
            int numOutputs = _routerCntrlr.GetNumOutputs(col.ColumnIndex);
            if (numOutputs == 0)
            {
                col.IsConnectedToRouter = false;
                return;
            }
            int numInputs = _routerCntrlr.GetNumInputs(col.ColumnIndex);
            string[] inputNames = _routerCntrlr.GetInputNames(col.ColumnIndex);
            if (numInputs == 0 || numOutputs == 0 || inputNames.Count() == 0)
            {
                col.IsConnectedToRouter = false;
                return;
            }

            // remove old router items that may be left over
            List<MenuItem> MIs = new List<MenuItem>();
            MIs.AddRange(cm.Items.OfType<MenuItem>());
            MIs.ForEach(mi =>
            {
                if(mi.Header is String && !((String)mi.Header).Equals(Strings.Configure_Ell))
                {
                    cm.Items.Remove(mi);
                }
            });
            MIs.Clear();

            // If it's the MainSwitcher, then we don't allow router mapping changes to auxs routed to PGM (or to others while PGM is routed to them)
            // --> effectively (although not explicitly) also limits changes to rows C/D ( or to hw sources routed to rows C/D).
            // Unless the project has AllowMappingChangeOnPgm enabled - this option is disabled by default.
            if (!_routerCntrlr.AllowMappingChangeOnPgm && IsMain)
            {   // if mapping change NOT allowed and it's the Mainswitcher ...
                // Compares against the incoming source A as a column-index string. On a match only
                // the separators are removed, no router items are added, and IsConnectedToRouter
                // keeps its previous value.
                if (m_ViewModel.TheSwitcherPaneData.IncSimInpData.SourceASource.Equals(col.ColumnIndex.ToString()))
                {   // ... and we found our view is routing a source that is PGM --> NO MENU 4 U!
                    List<Separator> SEPAs = new List<Separator>();
                    cm.Items.OfType<Separator>().ForEach(sepa => SEPAs.Add(sepa));
                    SEPAs.ForEach(sepa => cm.Items.Remove(sepa));
                    return;
                }
                //Menus are kept if source not 4 PGM!
            }
            // Each item's Tag holds the column and the router input index, which
            // RouterMenuItemClick reads back.
            inputNames.Select((x, i) => new { Value = x, Index = i }).ForEach(data =>
            {
                MIs.Add(
                    new MenuItem() 
                    { 
                        Header = data.Value,
                        IsCheckable = true,
                        Tag = new object[] { col, data.Index }
                    }
                );
            });
            // Pairs router inputs 1..numInputs with the built items by position. An item is
            // checked when the stored mapping equals its index, or when the mapping is -1 and the
            // column index equals its index. Example: column 2 with mapping -1 checks the third
            // item.
            foreach (int n in Enumerable.Range(1,numInputs))
            {
                MenuItem MI = MIs.ElementAt(n-1);
                if (MI != null)
                {
                    MI.Click += RouterMenuItemClick;
                    if (_dictHardwareInputRouterInputMapping.NotNullAndEmpty() && _dictHardwareInputRouterInputMapping.ContainsKey(col.ColumnIndex)
                        && (_dictHardwareInputRouterInputMapping[col.ColumnIndex] == n - 1 || (_dictHardwareInputRouterInputMapping[col.ColumnIndex] == -1 && col.ColumnIndex == n - 1)))
                    {   
                        MI.IsChecked = true;
                    }
                    else
                    {
                        MI.IsChecked = false;
                    }
                    // Inserting context menu in supplied order, check for self not required as
                    // we pass in top level menu (parent of any recursive sub-menues), not sub-menues themselves.
                    if (cm.Items.Count == 1)
                    {                       
                        cm.Style = this.FindResource("ContextMenuForRouters") as Style;                        
                        cm.Items.Add(new Separator() { Style = this.FindResource("InvisibleSeparator") as Style });
                        cm.Items.Add(new Separator() { Style = this.FindResource("InvisibleSeparator") as Style });
                        cm.Items.Add(new Separator() { Style = this.FindResource("InvisibleSeparator") as Style });
                        cm.Items.Add(new Separator());
                        cm.Items.Add(new Separator());
                        cm.Items.Add(new Separator());
                        cm.Items.Add(new Separator());
                    }
                    cm.Items.Add(MI);
                }
            }
            col.IsConnectedToRouter = true;
        }
        
        /// <summary>
        /// Click handler for router menu items. It reads the column and input index from the Tag,
        /// tells the controller to route that input to the column, and records the new mapping for
        /// columns already in the dictionary. The same PGM rule as in SetupRouter applies: a
        /// blocked click is unchecked and marked handled, and no mapping is sent.
        /// </summary>
        protected void RouterMenuItemClick(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null && ((object[])mi.Tag).Count() == 2)
            {
                object[] objs = (object[])mi.Tag;
                Column col = (Column)objs[0];
                int inx = (int)objs[1];
                if (col != null && inx != -1)
                {
                    // If it's the MainSwitcher, then we don't allow router mapping changes to auxs routed to PGM
                    // --> effectively (although not explicitly) also limits changes to rows C/D ( or to hw sources routed to rows C/D).
                    // Unless the project has AllowMappingChangeOnPgm enabled - this option is disabled by default.
                    if (!_routerCntrlr.AllowMappingChangeOnPgm && IsMain) 
                    {  // if mapping change NOT allowed and it's the Mainswitcher ...
                        if (m_ViewModel.TheSwitcherPaneData.IncSimInpData.SourceASource.Equals(col.ColumnIndex.ToString()))
                        {   // ... and we found our view is routing a source that is PGM --> NO SEAT 4 U!
                            mi.IsChecked = false;
                            e.Handled = true;
                            return; // fugettahboutit!
                        }
                    }
                    _routerCntrlr.SetMapping(inx, col.ColumnIndex);
                    if (_dictHardwareInputRouterInputMapping.NotNullAndEmpty() && _dictHardwareInputRouterInputMapping.ContainsKey(col.ColumnIndex))
                    {
                        _dictHardwareInputRouterInputMapping[col.ColumnIndex] = inx; // specify special mapping for this source
                    }
                }
            }
        }

        /// <summary>
        /// Loads pane state from XML. It returns false when the element is null or has no children,
        /// or when LoadSwitcherPaneMode refuses the config. Otherwise it runs every step and
        /// returns true. LoadSwitcherXmlStatus holds lsx for the whole load and goes back to None
        /// at the end, so view model code can tell which kind of load is running.
        /// </summary>
        internal virtual bool LoadSwitcherXML(SwitcherViewModel.LoadSwitcherXml lsx, XElement xeDeserialize, bool UnFluff = true)
        {
            bool bSuccess = false;
            if (xeDeserialize == null || !xeDeserialize.HasElements)
            {
                return bSuccess; // Nothing to deserialize. Bail Out!
            }
            m_ViewModel.LoadSwitcherXmlStatus = lsx;

            if (!LoadSwitcherPaneMode(xeDeserialize))
            {
                return bSuccess;
            }

            //update is prv paste
            if (m_ViewModel.SwitcherPaneType != eSwitcherPaneType.PreViz
                && xeDeserialize != null && xeDeserialize.Element(_siminp) != null && xeDeserialize.Element(_siminp).Element(_simulated_input) != null
                && xeDeserialize.Element(_siminp).Element(_simulated_input).IsXAttributeExistAndNotNull(_simulated_input_number))
            {
                if (m_ColumnList.GetColumnByName("PREVIZ") != null && m_ColumnList.GetColumnByName("PREVIZ").SwitcherInputNumber.HasValue)
                {
                    m_ViewModel.TheSwitcherPaneData.IsPreVizPasting = (int)xeDeserialize.Element(_siminp).Element(_simulated_input).Attribute(_simulated_input_number) == m_ColumnList.GetColumnByName("PREVIZ").SwitcherInputNumber.Value;
                }
            }

            // SWOUT send xml ignore set on warmup/initial, reentrancy to off, enable send PC xm
            SwitcherOutXmlMsg.IgnMinXml();
            if (Switcher.bFinishedLoading && !SwitcherViewModel.IsMETabIndexChanging)
            {
                m_ViewModel.TheSwitcherPaneData.OutSimInpData.PreLoad = true; // Out source focus will be determined later, we make sure that PC message for out-sources are not sent initially. PC already knows.
            }


            // VerifyBorders changes xeDeserialize in place, so the border names it writes are
            // present when DeSerialization reads the XML below.
            m_ViewModel.LoadSourceCount(xeDeserialize);
            VerifyBorders(xeDeserialize);
            // Full deserialization runs only for undo/redo after all presets are loaded, tab
            // changes, memory presets and PreViz loads, or for any load into a PreViz pane. Other
            // loads keep the view model's current data.
            if ((Switcher.bLoadedAllSwitcherPreset && lsx == SwitcherViewModel.LoadSwitcherXml.FromUndoRedo) || lsx == SwitcherViewModel.LoadSwitcherXml.FromTabChange || lsx == SwitcherViewModel.LoadSwitcherXml.FromMemoryPreset || lsx == SwitcherViewModel.LoadSwitcherXml.FromPreViz || m_ViewModel.SwitcherPaneType == eSwitcherPaneType.PreViz)
            {
                m_ViewModel.DeSerialization(xeDeserialize, UnFluff, SwitcherViewModel.AbortUndoRedo && lsx == SwitcherViewModel.LoadSwitcherXml.FromTabChange);
            }
            // Until all presets are loaded, only the row-option colour groups come from the XML.
            // After that, the current button page is laid out again.
            if (!Switcher.bLoadedAllSwitcherPreset)
            {
                m_ViewModel.DeserializeRowOptionsColorGroup(xeDeserialize);
            }
            else
            {
                ShowSwitcherBtnPage(Switcher.SwitcherBtnCurrentPage);
            }
            DisableTakeAndTransitionWhileInEFFECTMode();


            // The flag is raised only for this call, so row-option changes made here can be told
            // apart from user edits by code that checks it.
            _ignoreSaveToPreset = true;
            SetRowOptionsVisibility(m_ViewModel.TheSwitcherPaneData.FXMIXModel.Mode == SwitcherConfigurationMode.LiveSet);
            _ignoreSaveToPreset = false;

            DisableTakeAndTransitionWhileInEFFECTMode();
            // This section has to appear last, because it is the part that requires undoredo to start operating...
            if (xeDeserialize.Element("extra_data") != null)
            {
                if (!Switcher.bFinishedLoading || (!SwitcherViewModel.Undoing && !SwitcherViewModel.Redoing && !SwitcherViewModel.IsUndoRedoSavingAll))
                {
                    LoadExtraData(xeDeserialize);
                }
            }
            else
            {
                string lastExecuted = Shortcuts.Shortcuts.GetShortcuts().GetState(SwitcherName + "_delegate") as String;
                m_ViewModel.ProcessDelegateSelection(lastExecuted);
            }
            ToggleTheSwitcherButtons();
            // Only tab changes move the T-bar to the position of the first selected delegate.
            if (lsx == SwitcherViewModel.LoadSwitcherXml.FromTabChange)
            {
                SetUITBarBaseOnFirstDelegate();
            }

            // Tell ourselves what the priginal simulated input is. 
            m_ViewModel.OnSwitcherPaneModeChanged(new SimulatedInputNumChangedEventArgs(m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber));

            //SWOUT now send some minimum data, for real.
            SwitcherOutXmlMsg.StartMinXml();
            m_ViewModel.TheSwitcherPaneData.IsImportingPreset = false;
            m_ViewModel.TheSwitcherPaneData.IsPreVizPasting = false;
            m_ViewModel.TheSwitcherPaneData.PrevizSentFrom = -1;

            m_ViewModel.LoadSwitcherXmlStatus = SwitcherViewModel.LoadSwitcherXml.None;
            bSuccess = true;
            return bSuccess;
        }

        /// <summary>
        /// Moves the on-screen T-bar to the stored position of the first selected delegate. The
        /// background position is nullable and counts as 0 when unset. A missing list, an empty
        /// first entry or an unknown delegate name gives 0.0. It does nothing while the pane data
        /// or incoming simulated input is missing.
        /// </summary>
        internal void SetUITBarBaseOnFirstDelegate()
        {
            if (m_ViewModel == null || m_ViewModel.TheSwitcherPaneData == null || m_ViewModel.TheSwitcherPaneData.IncSimInpData == null)
            {
                return;
            }
            double dbl = 0.0;
            List<String> _lsSelectedDelegates = m_ViewModel.TheSwitcherPaneData.SelectedDelegates;
            if (_lsSelectedDelegates != null && !String.IsNullOrEmpty(_lsSelectedDelegates.FirstOrDefault()))
            {
                if (_lsSelectedDelegates.FirstOrDefault().Equals(m_ViewModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName))
                {
                    if (m_ViewModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.HasValue)
                    {
                        dbl = m_ViewModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.Value;
                    }
                }
                else if (_lsSelectedDelegates.FirstOrDefault().Equals(m_ViewModel.TheSwitcherPaneData.DSK1_DSK_ShortCutName))
                {
                    dbl = m_ViewModel.TheSwitcherPaneData.IncSimInpData.DSK1TBarPosition;
                }
                else if (_lsSelectedDelegates.FirstOrDefault().Equals(m_ViewModel.TheSwitcherPaneData.DSK2_DSK_ShortCutName))
                {
                    dbl = m_ViewModel.TheSwitcherPaneData.IncSimInpData.DSK2TBarPosition;
                }
                else if (_lsSelectedDelegates.FirstOrDefault().Equals(m_ViewModel.TheSwitcherPaneData.DSK3_DSK_ShortCutName))
                {
                    dbl = m_ViewModel.TheSwitcherPaneData.IncSimInpData.DSK3TBarPosition;
                }
                else if (_lsSelectedDelegates.FirstOrDefault().Equals(m_ViewModel.TheSwitcherPaneData.DSK4_DSK_ShortCutName))
                {
                    dbl = m_ViewModel.TheSwitcherPaneData.IncSimInpData.DSK4TBarPosition;
                }
            }
            UpdateUIMainTBar(dbl);
        }
        /// <summary>
        /// Picks LiveSet or Dsk from the configmode element and applies it. The value is
        /// lower-cased before the comparison, so "LiveSet" and "LIVESET" both count, and a missing
        /// or empty element means Dsk. Returns false for a main pane given LiveSet, or when the
        /// view model, pane data or FX/MIX model is missing, and true once the mode is applied.
        /// </summary>
        internal virtual bool LoadSwitcherPaneMode(XElement xeDeserialize)
        {
            if (xeDeserialize != null)
            {
                bool isLiveset = xeDeserialize.Element("configmode") != null && !String.IsNullOrEmpty(xeDeserialize.Element("configmode").Value)
                    ? xeDeserialize.Element("configmode").Value.ToLower().Equals(_liveset)
                    : false;
                if (IsMain && isLiveset)
                {
                    return false;
                }

                SwitcherConfigurationMode before = this.SwitcherPaneMode;
                if (m_ViewModel != null && m_ViewModel.TheSwitcherPaneData != null && m_ViewModel.TheSwitcherPaneData.FXMIXModel != null)
                {
                    var SwitcherPaneMdl = m_ViewModel.TheSwitcherPaneData.FXMIXModel;
                    var mode_value = isLiveset
                        ? SwitcherConfigurationMode.LiveSet
                        : SwitcherConfigurationMode.Dsk;

                    // Sets the model's mode and the pane's mode together. Going through the
                    // property setter also toggles the zoom and take grids.
                    this.SwitcherPaneMode = SwitcherPaneMdl.Mode = mode_value;
                    // When the mode really changes, the previous XML kept by the view model is
                    // reset. Row toggles are reset only once all presets are loaded and the Gemini
                    // connection flag is set.
                    if (this.SwitcherPaneMode != before)
                    {
                        if (Switcher.bLoadedAllSwitcherPreset && Switcher.IsGeminiConnected)
                        {
                            m_ViewModel.ResetRowToggleABCD();
                        }
                        m_ViewModel.ResetPreviousXE();
                    }
                    if (!m_ViewModel.TheSwitcherPaneData.IsExpressMode && _compPreVizAction != null)
                    {
                        if (Switcher.bLoadedAllSwitcherPreset)
                        {
                            _compPreVizAction(); // some work here is moved to switcherpaneview from that method.
                        }
                        else
                        {
                            Application.Current.Dispatcher.BeginInvoke(_compPreVizAction, DispatcherPriority.Background); // some work here is moved to switcherpaneview from that method.
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Copies each DSK's selected border name onto its overlay in the simulated input XML. For
        /// dskN it reads dskN/dsk/positioning/borders: enabled defaults to false and selected_index
        /// defaults to -1. The name is the selected child's path attribute when borders are
        /// enabled, and empty otherwise, which includes index -1. It is written to the overlay
        /// whose z_order_position is N-1. Example: dsk2 with enabled="true" and selected_index="1"
        /// writes the second border's path to the overlay at z-order 1.
        /// </summary>
        private void VerifyBorders(XElement xeDeserialize)
        {
            // Main panes and ME panes have their own DSK counts.
            int num_dsks = IsMain ? Switcher.iMain_num_dsks : Switcher.iME_num_dsks;
            Enumerable.Range(1, num_dsks).ForEach( index=>
            {
                if (xeDeserialize.Element(_dsk + index.ToString()) != null && xeDeserialize.Element(_dsk + index.ToString()).Element(_dsk) != null
                    && xeDeserialize.Element(_dsk + index.ToString()).Element(_dsk).Element("positioning") != null
                    && xeDeserialize.Element(_dsk + index.ToString()).Element(_dsk).Element("positioning").Element("borders") != null)
                {
                    XElement bordersEle = xeDeserialize.Element(_dsk + index.ToString()).Element(_dsk).Element("positioning").Element("borders");
                    bool borders_enabled = bordersEle.IsXAttributeExist("enabled") ? (bool)bordersEle.Attribute("enabled") : false;
                    int borders_border_index = bordersEle.IsXAttributeExist("selected_index") ? (int)bordersEle.Attribute("selected_index") : -1;
                    if (bordersEle.HasElements && borders_border_index < bordersEle.Elements().Count())
                    {
                        XElement borderEle = borders_border_index == -1 ? null : bordersEle.Elements().ElementAt(borders_border_index);
                        string border_name = borders_enabled && borderEle != null && borderEle.IsXAttributeExist(_path) ? (string)borderEle.Attribute(_path) : String.Empty;

                        if (xeDeserialize.Element(_siminp) != null && xeDeserialize.Element(_siminp).Element(_simulated_input) != null)
                        {
                            XElement simulated_inputEle = xeDeserialize.Element(_siminp).Element(_simulated_input);
                            if (simulated_inputEle != null)
                            {
                                var overlayEle = simulated_inputEle.Elements("overlay").FirstOrDefault(xe => xe.Attribute("z_order_position") != null && xe.Attribute("z_order_position").Value.Equals((index - 1).ToString()));
                                if(overlayEle != null && overlayEle.Element("position") != null)
                                {
                                    overlayEle.Element("position").SetAttributeValue("border_name", border_name);
                                }
                            }
                        }
                    }

                }
            });
        }

        /// <summary>
        /// Shows a page of source buttons on every visible row and marks the active source. Nothing
        /// happens unless IP sources exist. The bank toggles are updated to match the page, each
        /// buttons' column is assigned by position, and for each row the active column is taken
        /// from the outgoing simulated input, or the incoming one when UseIncSimInpData is set.
        /// </summary>
        public virtual void ShowSwitcherBtnPage(Switcher.SwitBtnPage pagina, Boolean UseIncSimInpData = false)
        {
            if (Switcher.IPSourcesExist)
            {
                Switcher.SwitcherBtnCurrentPage = pagina;

                if (Bank1.IsChecked.Value != (pagina == Switcher.SwitBtnPage.Page1))
                {
                    Bank1.IsChecked = (pagina == Switcher.SwitBtnPage.Page1);
                }
                
                if (Bank2.IsChecked.Value != (pagina == Switcher.SwitBtnPage.Page2))
                {
                    Bank2.IsChecked = (pagina == Switcher.SwitBtnPage.Page2);
                }

                if (Bank3.IsChecked.Value != (pagina == Switcher.SwitBtnPage.Page3))
                {
                    Bank3.IsChecked = (pagina == Switcher.SwitBtnPage.Page3);
                }

                SwitcherButtonRow[] rowGrids = { _uniRowA, _uniRowB, _uniRowC, _uniRowD };
                // Needs a column named Black with a switcher input number. The list starts with as
                // many copies of that number as there are virtual-input columns, and hidden button
                // positions are added to it later.
                int iBlackSwitchIndex = m_ColumnList.GetColumnByName("Black").SwitcherInputNumber.Value;
                List<int> reentrencyIgnore = Enumerable.Repeat(iBlackSwitchIndex, m_ColumnList.CountOfType(ColumnType.VirtualInput)).ToList(); // Used to ignore buttons that are already taken for reentrencies.

                List<Column> DefSwitcherButtonColumns = RowPageButtons[(int)pagina];
                if (DefSwitcherButtonColumns.Count() != 0)
                {
                    // Rows stop at the smaller of m_NumRows and the pane's source count. Example:
                    // four rows laid out but two sources stop after row B.
                    for (int SwitcherBtnRowIndex = 0; SwitcherBtnRowIndex < m_NumRows; SwitcherBtnRowIndex++)
                    {
                        if (SwitcherBtnRowIndex >= m_ViewModel.TheSwitcherPaneData.SourcesCount)
                        {
                            break;
                        }

                        // Buttons are paired with the page's columns by their position among the
                        // grid's SwitcherButton children. Buttons beyond the page's column count
                        // stay visible with their old column.
                        rowGrids[SwitcherBtnRowIndex].SwitcherBtnGrid.Children.OfType<SwitcherButton>().Select((x, ii) => new { Value = x, Index = ii }).ForEach(switBtn =>
                        {
                            SwitcherButton switcherButton = switBtn.Value;
                            switcherButton.Visibility = Visibility.Visible;

                            var colForButton = DefSwitcherButtonColumns.Count() > switBtn.Index ? DefSwitcherButtonColumns.ElementAt(switBtn.Index) : null;
                            if (colForButton != null)
                            {
                                // On non-main panes with re-entrancy off, virtual-input buttons
                                // are hidden and their positions are added to the ignore list.
                                // Every other column is bound to the button.
                                if (!Versioning.ReEntrancy_Enabled && !IsMain && colForButton.Type == ColumnType.VirtualInput)
                                {
                                    switcherButton.Visibility = Visibility.Hidden;
                                    if (!reentrencyIgnore.Contains(switBtn.Index))
                                    {
                                        reentrencyIgnore.Add(switBtn.Index);// the first one gets applied as black, others hidden!
                                        return;
                                    }
                                }
                                else
                                {
                                    ChangeSwitcherButtonToCol(colForButton, switcherButton);
                                }
                            }
                        });


                        SimulatedInputData simulatedInput = (UseIncSimInpData) ? m_ViewModel.TheSwitcherPaneData.IncSimInpData : m_ViewModel.TheSwitcherPaneData.OutSimInpData;
                        // Now highlight the active switcher button (if required)
                        Column colActive = SwitcherBtnRowIndex == 0 ? simulatedInput.SourceAColumn() : SwitcherBtnRowIndex == 1 ? simulatedInput.SourceBColumn() : SwitcherBtnRowIndex == 2 ? simulatedInput.SourceCColumn() : simulatedInput.SourceDColumn();
                        if (colActive != null)
                        {
                            IUISwitcherRow uiRow = (IUISwitcherRow)this.m_RowControls[SwitcherBtnRowIndex];
                            UpdateSwitcherButtonToggle(uiRow.GetSwitcherButtons(), colActive.ColumnIndex.ToString());
                            m_ViewModel.UpdateActiveSwitcherBtnPagesForRow(colActive.SwitcherModuleId, SwitcherBtnRowIndex);

                            var view_model_list = m_ViewModel.TheSwitcherPaneData.SwitBtnRowsActivePage;
                            if (view_model_list != null)
                            {
                                Grid[] rowGridsSub = new Grid[] { _uniRowAsub, _uniRowBsub, _uniRowCsub, _uniRowDsub };
                                // The sub-grid label shows only on panes with at most two sources,
                                // and only when the active column is not on the page being shown.
                                // It then shows the active column's short name on the sub-button
                                // at that column's position on the first page that holds it.
                                // Example: two sources, with row A's active column only on Page2
                                // while Page1 is shown, labels the matching sub-button.
                                if (this.SourcesCount > 2 || view_model_list[SwitcherBtnRowIndex].Any(pg => pg == pagina))
                                {
                                    ClearActiveIndicatiorSwitcherBtn(SwitcherBtnRowIndex);
                                }
                                else
                                {
                                    Int32 IndexOfSelectedSwitcherButton = -1;
                                    if (view_model_list[SwitcherBtnRowIndex].Count != 0)
                                    {
                                        Switcher.SwitBtnPage switBtnPage = view_model_list[SwitcherBtnRowIndex].First();
                                        IndexOfSelectedSwitcherButton = m_ColumnList.GetIndexOfColumnFromPage(switBtnPage, colActive);
                                    }

                                    foreach (var otb in
                                        rowGridsSub[SwitcherBtnRowIndex].Children.OfType<OnyxButton>().Select((x, i) => new { Value = x, Index = i }))
                                    {
                                        if (otb.Value.Content as TextBlock == null)
                                            continue;
                                        TextBlock ttxt = otb.Value.Content as TextBlock;

                                        if (otb.Index == IndexOfSelectedSwitcherButton && !reentrencyIgnore.Contains(otb.Index))
                                        { 
                                            // The label follows the column's short name one-way,
                                            // and its background follows the row control's
                                            // Foreground, so the label takes the row's colour.
                                            Binding labelBinding = new Binding("CustomShortName");
                                            labelBinding.Source = colActive;
                                            labelBinding.Mode = BindingMode.OneWay;
                                            ttxt.SetBinding(TextBlock.TextProperty, labelBinding);
                                            ttxt.Margin = new Thickness { Bottom = 1, Top = -1 };

                                            Binding backgroundBinding = new Binding("Foreground");
                                            backgroundBinding.Source = rowGrids[SwitcherBtnRowIndex];
                                            ttxt.SetBinding(TextBlock.BackgroundProperty, backgroundBinding);
                                            ttxt.Foreground = Brushes.Black;
                                            otb.Value.Visibility = Visibility.Visible;
                                        }
                                        else
                                        {
                                            ttxt.Text = String.Empty;
                                            ttxt.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFB4B4B4");
                                            ttxt.Background = null;
                                            otb.Value.Visibility = Visibility.Collapsed;
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        // We no longer use M.E. and Auxes, so, we should not disable Take & Transition buttons (ST attually displays effect, or enables FTB)
        // Only B. Ground should disable Take and Trans, ME & Auxes control blending modes (or layer transitions) only.
        internal virtual void DisableTakeAndTransitionWhileInEFFECTMode()
        {
            // Only non-main panes in LiveSet mode whose whole piped delegate string equals the
            // background shortcut name have Take and Transition disabled. Every other case enables
            // both.
            if (!this.IsMain && SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                var sel_delgts = m_ViewModel.GetPipedSelectedDelegates();
                if (sel_delgts.IsNOTNullOrEmptyOrEmptySpace() 
                    && sel_delgts.Equals(m_ViewModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName))
                {
                    _take.IsEnabled = false;
                    _transition.IsEnabled = false;
                }
                else
                {
                    _take.IsEnabled = true;
                    _transition.IsEnabled = true;
                }
            }
            else
            {
                _take.IsEnabled = true;
                _transition.IsEnabled = true;
            }
        }

        /// <summary>
        /// Passes the same flag to each row-options model's position indicator. Rows whose control
        /// or model is missing are skipped.
        /// </summary>
        internal virtual void SetRowOptionsVisibility(Boolean visibility)
        {
            if (_rowOptions1 != null && _rowOptions1.Model != null)
            {
                _rowOptions1.Model.SetPositionIndicatorVisibility(visibility);
            }
            if (_rowOptions2 != null && _rowOptions2.Model != null)
            {
                _rowOptions2.Model.SetPositionIndicatorVisibility(visibility);
            }
            if (_rowOptions3 != null && _rowOptions3.Model != null)
            {
                _rowOptions3.Model.SetPositionIndicatorVisibility(visibility);
            }
            if (_rowOptions4 != null && _rowOptions4.Model != null)
            {
                _rowOptions4.Model.SetPositionIndicatorVisibility(visibility);
            }
        }

        /// <summary>
        /// Applies delegates first, then the composition bin aliases, and only when extra_data
        /// exists.
        /// </summary>
        internal virtual void LoadExtraData(XElement xeDeserialize)
        {
            if (xeDeserialize.Element("extra_data") != null)
            {
                LoadExtraData4Delegate(xeDeserialize);
                m_ViewModel.LoadExtraData4CompBinAliases(xeDeserialize);
            }
        }
        /// <summary>
        /// Checks the button for each row's outgoing source. The incoming source is tested only for
        /// being non-blank. Row A is always handled, row B only outside express mode, and rows C
        /// and D only when also not the main pane. Nothing runs until all presets are loaded and
        /// both simulated input records exist.
        /// </summary>
        internal virtual void ToggleTheSwitcherButtons()
        {
            if (Switcher.bLoadedAllSwitcherPreset)
            {
                // Potential for NULLs from initial _effect. We must have all this data to be able to carry on...
                if (m_ViewModel != null && m_ViewModel.TheSwitcherPaneData != null && m_ViewModel.TheSwitcherPaneData.IncSimInpData != null && m_ViewModel.TheSwitcherPaneData.OutSimInpData != null)
                {
                    if (m_ViewModel.TheSwitcherPaneData.IncSimInpData.SourceASource.IsNOTNullOrEmptyOrEmptySpace())
                    {
                        List<SwitcherButton> lsSb = ((IViewSwitcherRow)_uniRowA).GetSwitcherButtons();
                        Column col = m_ViewModel.TheSwitcherPaneData.OutSimInpData.SourceAColumn();
                        if (lsSb != null && col != null)
                        {
                            UpdateSwitcherButtonToggle(lsSb, col.ColumnIndex.ToString());
                        }
                    }
                    if (!m_ViewModel.TheSwitcherPaneData.IsExpressMode)
                    {
                        if (m_ViewModel.TheSwitcherPaneData.IncSimInpData.SourceBSource.IsNOTNullOrEmptyOrEmptySpace())
                        {
                            List<SwitcherButton> lsSb = ((IViewSwitcherRow)_uniRowB).GetSwitcherButtons();
                            Column col = m_ViewModel.TheSwitcherPaneData.OutSimInpData.SourceBColumn();
                            if (lsSb != null && col != null)
                            {
                                UpdateSwitcherButtonToggle(lsSb, col.ColumnIndex.ToString());
                            }
                        }
                        if (!IsMain)
                        {
                            if (m_ViewModel.TheSwitcherPaneData.IncSimInpData.SourceCSource.IsNOTNullOrEmptyOrEmptySpace())
                            {
                                List<SwitcherButton> lsSb = ((IViewSwitcherRow)_uniRowC).GetSwitcherButtons();
                                Column col = m_ViewModel.TheSwitcherPaneData.OutSimInpData.SourceCColumn();
                                if (lsSb != null && col != null)
                                {
                                    UpdateSwitcherButtonToggle(lsSb, col.ColumnIndex.ToString());
                                }
                            }
                            if (m_ViewModel.TheSwitcherPaneData.IncSimInpData.SourceDSource.IsNOTNullOrEmptyOrEmptySpace())
                            {
                                List<SwitcherButton> lsSb = ((IViewSwitcherRow)_uniRowD).GetSwitcherButtons();
                                Column col = m_ViewModel.TheSwitcherPaneData.OutSimInpData.SourceDColumn();
                                if (lsSb != null && col != null)
                                {
                                    UpdateSwitcherButtonToggle(lsSb, col.ColumnIndex.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rewrites file paths found in the XML through IoPathUtilities.FindFilePathAmongDrives.
        /// For each element with an effect_path, path or effect attribute, the first name in
        /// ListXPaths that yields a value is the only one looked at. It is rewritten only if it is
        /// non-blank, has an extension and contains the directory separator. ListXPaths comes from
        /// SetupAbstractBase, so setup must run first.
        /// </summary>
        internal virtual void PreparePaths(XElement xeDeserialize)
        {
            StringBuilder o_Str = new StringBuilder(0xFF);
            foreach (var xe in xeDeserialize.XPathSelectElements(_effectpath_path_effect))
            {
                foreach (var s in ListXPaths)
                {
                    if (xe.TryGetValueFromAttribute(s, o_Str))
                    {
                        if (o_Str.ToString().IsNOTNullOrEmptyOrEmptySpace() && Path.HasExtension(o_Str.ToString()) && o_Str.ToString().Contains(Path.DirectorySeparatorChar))
                        {
                            xe.SetAttributeValue(s, IoPathUtilities.FindFilePathAmongDrives(o_Str.ToString()));
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Rebinds a button only when it shows a different column or its content has no binding, so
        /// calling it again for the same column does nothing. The button takes the column's id,
        /// names, index and type. Its content binds through the short-name converter, and its
        /// external-black flag binds two-way to the column.
        /// </summary>
        internal virtual void ChangeSwitcherButtonToCol(Column colFrmBfrCol, SwitcherButton sb)
        {
            if (sb.Tag != colFrmBfrCol || BindingOperations.GetBindingExpression(sb, SwitcherButton.ContentProperty) == null)
            {
                sb.Tag = colFrmBfrCol;
                sb.Name = colFrmBfrCol.Id;
                sb.InternalName = colFrmBfrCol.Id;
                sb.DefaultLongName = colFrmBfrCol.CustomLongName;
                sb.DefaultShortName = colFrmBfrCol.CustomShortName;
                sb.SwitcherNum = colFrmBfrCol.ColumnIndex;
                sb.Type = colFrmBfrCol.Type;
                Binding labelBinding = GetColumnShortNameBindingForSwitcherButton(colFrmBfrCol);
                sb.SetBinding(SwitcherButton.ContentProperty, labelBinding);
                Binding colSelExtBlkBinding = new Binding("IsExternalSourceBlack");
                colSelExtBlkBinding.Source = colFrmBfrCol;
                colSelExtBlkBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                colSelExtBlkBinding.Mode = BindingMode.TwoWay;
                sb.SetBinding(OnyxToggleButton.IsExtSrcBlackProperty, colSelExtBlkBinding);
            }
        }
        /// <summary>
        /// The binding follows the column's CustomShortName two-way, with the column index as the
        /// converter parameter. A null column gives a bare Binding with no path or source.
        /// </summary>
        internal virtual Binding GetColumnShortNameBindingForSwitcherButton(Column col)
        {
            Binding labelBinding;
            if (col != null)
            {
                labelBinding = new Binding("CustomShortName");
                labelBinding.Converter = new ColumnNumberToMultilineShortNameConverter();
                labelBinding.ConverterParameter = col.ColumnIndex.ToString();
                labelBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                labelBinding.Mode = BindingMode.TwoWay;
                labelBinding.Source = col;
            }
            else
            {
                labelBinding = new Binding();
            }

            return labelBinding;
        }
        /// <summary>
        /// Checks the button whose SwitcherNum text equals source and unchecks every other checked
        /// button. The matched button is returned, or null when none matches. Sources equal to the
        /// PREVIEW, ME_PREVIEW or PREVIZ column index return null at once and leave the buttons as
        /// they are. IsChecked must not be null on unmatched buttons, because .Value is read.
        /// </summary>
        internal virtual SwitcherButton UpdateSwitcherButtonToggle(List<SwitcherButton> BtnLst, String source)
        {
            SwitcherButton sb = null;
            SwitcherButton sbBlk = null;

            int sic = source.ToInteger();
            if ((Switcher.TheColumnList.GetColumnByName("PREVIEW") != null && sic == Switcher.TheColumnList.GetColumnByName("PREVIEW").ColumnIndex
                                                                || (Switcher.TheColumnList.GetColumnByName("ME_PREVIEW") != null && sic == Switcher.TheColumnList.GetColumnByName("ME_PREVIEW").ColumnIndex))
                                                                || (Switcher.TheColumnList.GetColumnByName("PREVIZ") != null && sic == Switcher.TheColumnList.GetColumnByName("PREVIZ").ColumnIndex))
            {
                return null;
            }
            BtnLst.ForEach(SwitBtn =>
            {
                if (SwitBtn.Name.IsNOTNullOrEmptyOrEmptySpace() && SwitBtn.Name.Equals("Black"))
                {
                    sbBlk = SwitBtn;
                }
                if (SwitBtn.SwitcherNum.ToString().Equals(source))
                {
                    (sb = SwitBtn).IsChecked = true;
                }
                else if (SwitBtn.IsChecked.Value)
                {
                    SwitBtn.IsChecked = false;
                }
            }
                );
            return sb;
        }

        /// <summary>
        /// Hides every sub-grid button of the row and clears its label. Buttons whose content is
        /// not a TextBlock are left alone. Only row indexes 0 to 3 are valid.
        /// </summary>
        internal virtual void ClearActiveIndicatiorSwitcherBtn(Int32 SwitcherBtnRowIndex)
        {
            Grid[] rowGridsSub = new Grid[] { _uniRowAsub, _uniRowBsub, _uniRowCsub, _uniRowDsub };
            rowGridsSub[SwitcherBtnRowIndex].Children.OfType<OnyxButton>().ForEach
                (otb =>
                    {
                        var ttxt = otb.Content as TextBlock;
                        if (ttxt != null)
                        {
                            ttxt.Background = null;
                            ttxt.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFB4B4B4");
                            ttxt.Text = String.Empty;
                            otb.Visibility = Visibility.Collapsed;
                        }
                    }
                );
        }

        /// <summary>
        /// The clicked label button's Tag holds its row index. The view switches to the first page
        /// containing that row's active outgoing column, and does nothing when no page holds it.
        /// </summary>
        internal virtual void OnyxButtonLabelClickHandle(object sender, RoutedEventArgs e)
        {
            OnyxButton o = sender as OnyxButton;
            if (o != null && o.Tag is Int32)
            {
                Int32 SwitcherBtnRowIndex = (Int32)o.Tag;
                SimulatedInputData simulatedInput = m_ViewModel.TheSwitcherPaneData.OutSimInpData;
                Column colActive = SwitcherBtnRowIndex == 0 ? simulatedInput.SourceAColumn() : SwitcherBtnRowIndex == 1 ? simulatedInput.SourceBColumn() : SwitcherBtnRowIndex == 2 ? simulatedInput.SourceCColumn() : simulatedInput.SourceDColumn();
                if (colActive != null)
                {
                    List<Switcher.SwitBtnPage> lsPagesContainingColum = m_ColumnList.GetSwitBtnPagesWhereColumnExist(colActive);
                    if (lsPagesContainingColum.Count != 0)
                    {
                        Switcher.SwitchToPage((Int32)lsPagesContainingColum.First(), true);
                    }
                }
            }
        }
        /// <summary>
        /// Restores the transition delegates saved in extra_data and renames them for this
        /// switcher. A piped value has every occurrence of the text before its first underscore
        /// replaced by this switcher's name. Example: "me1_dsk1|me1_background" on switcher me2
        /// becomes "me2_dsk1|me2_background". A single value keeps its text from the first
        /// underscore on, so "main_dsk2" becomes "me2_dsk2". Both forms rely on an underscore being
        /// present.
        /// </summary>
        internal virtual void LoadExtraData4Delegate(XElement xeDeserialize)
        {
            String strLastDelegate = String.Empty;
            if (xeDeserialize.Element("extra_data").IsXAttributeExistAndNotNull("TransDelegates"))
            {
                strLastDelegate = xeDeserialize.Element("extra_data").Attribute("TransDelegates").Value;
                if (strLastDelegate.Contains('|'))
                {
                    String s = strLastDelegate.Substring(0, strLastDelegate.IndexOf('_'));
                    strLastDelegate = strLastDelegate.Replace(s, m_ViewModel.SwitcherName.ToString());
                }
                else
                {
                    strLastDelegate = m_ViewModel.SwitcherName.ToString() + strLastDelegate.Substring(strLastDelegate.IndexOf('_'));
                }
                // The renamed value is sent through the shortcut, applied by this view's
                // ProcessDelegateSelection, then applied again by the view model below. Without
                // the attribute, only the view model applies the saved shortcut state.
                String cmd = SwitcherName.ToString() + "_delegate";
                m_ShortCuts.TriggerShortcut(cmd, new ShortcutEventArgs(cmd, strLastDelegate), false);
                ProcessDelegateSelection(strLastDelegate);
            }
            else
            {
                strLastDelegate = m_ShortCuts.GetState(SwitcherName + "_delegate") as String;
            }
            m_ViewModel.ProcessDelegateSelection(strLastDelegate);
        }

        /// <summary>
        /// Handles the piped delegate entries in reverse order. An entry naming background, ftb or
        /// a known DSK updates the background, DSK1 and any further DSKs this pane has. Any other
        /// entry sends the delegate shortcut for this switcher's dsk1. Take and Transition are
        /// re-checked at the end.
        /// </summary>
        internal virtual void ProcessDelegateSelection(String del)
        {
            del.Split(new Char[] { '|' }).Reverse().ForEach(value =>
            {
                // This local hides the IsMain property. It is true when the entry has the "main_"
                // prefix, which is also stripped before comparing with DSK names.
                bool IsMain = value.Contains("main_");
                bool is_bkgd_or_ftb_or_dsk = value.Contains("_background") || value.Contains("_ftb") || Switcher.ListOfAvaileDSKs.Any(eDsk => eDsk.ToString().ToLower().Equals(IsMain ? value.Substring("main_".ToCharArray().Count()) : value.ToLower()));

                if (is_bkgd_or_ftb_or_dsk)
                {
                    DelegateSelection(del, value, m_ViewModel.TheSwitcherPaneData.BKGD_DSK_ShortCutName, 0, m_ViewModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.GetValueOrDefault(), m_ViewModel.TheSwitcherPaneData.DSKs.First());
                    DelegateSelection(del, value, m_ViewModel.TheSwitcherPaneData.DSK1_DSK_ShortCutName, _dSK1_Control.Model.LayerIndex, m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(1), m_ViewModel.TheSwitcherPaneData.DSKs.ElementAt(1));
                    // DSK2 to DSK4 run only when their control exists and the pane's DSK count
                    // reaches them. Background and DSK1 always run and need DSKs to hold at least
                    // two entries.
                    if (_dSK2_Control != null && ((IsMain && Switcher.iMain_num_dsks > 1) || (!IsMain && Switcher.iME_num_dsks > 1)))
                    {
                        DelegateSelection(del, value, m_ViewModel.TheSwitcherPaneData.DSK2_DSK_ShortCutName, _dSK2_Control.Model.LayerIndex, m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(2), m_ViewModel.TheSwitcherPaneData.DSKs.ElementAt(2));
                    }
                    if (_dSK3_Control != null && ((IsMain && Switcher.iMain_num_dsks > 2) || (!IsMain && Switcher.iME_num_dsks > 2)))
                    {
                        DelegateSelection(del, value, m_ViewModel.TheSwitcherPaneData.DSK3_DSK_ShortCutName, _dSK3_Control.Model.LayerIndex, m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(3), m_ViewModel.TheSwitcherPaneData.DSKs.ElementAt(3));
                    }
                    if (_dSK4_Control != null && ((IsMain && Switcher.iMain_num_dsks > 3) || (!IsMain && Switcher.iME_num_dsks > 3)))
                    {
                        DelegateSelection(del, value, m_ViewModel.TheSwitcherPaneData.DSK4_DSK_ShortCutName, _dSK4_Control.Model.LayerIndex, m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(4), m_ViewModel.TheSwitcherPaneData.DSKs.ElementAt(4));
                    }
                }
                else
                {
                    m_ShortCuts.TriggerShortcut(m_ViewModel.SwitcherName + "_delegate", m_ViewModel.SwitcherName.ToString() + "_dsk1");
                }
            }
            );
            DisableTakeAndTransitionWhileInEFFECTMode();
        }

        /// <summary>
        /// Applies one delegate entry to one DSK model. An exact name match sets the model as
        /// delegated, moves the T-bar outside express mode, and updates the progress bar. A name
        /// absent from the whole piped string clears the delegated flag and updates the progress
        /// bar. A name found only in another part of the string leaves the model unchanged. Returns
        /// whether this name is the first selected transition delegate.
        /// </summary>
        internal virtual bool DelegateSelection(String del, String value, String DelegateName, Int32 Index, Double TBarValue, DskModel otb)
        {
            if (value.Equals(DelegateName))
            {
                if (!otb.IsDelegated)
                {
                    otb.IsDelegated = true;
                }
                if (!m_ViewModel.TheSwitcherPaneData.IsExpressMode)
                {
                    UpdateUIMainTBar(TBarValue);
                }
                m_ViewModel.UpdateDSKsPrgBar(Index, TBarValue);
            }
            else if (!del.Contains(DelegateName))
            {
                if (otb.IsDelegated)
                {
                    otb.IsDelegated = false;
                }
                m_ViewModel.UpdateDSKsPrgBar(Index, TBarValue);
            }

            bool isInTrans = false;
            if (GetFirstSelectedTransDelegate() != null)
            {
                isInTrans = GetFirstSelectedTransDelegate().Equals(DelegateName);
            }

            return isInTrans;
        }

        /// <summary>
        /// Sets the slider and then recomputes the T-bar lighting from the new value.
        /// </summary>
        internal virtual void UpdateUIMainTBar(Double dTBarValue)
        {
            this.TheTBar.Value = dTBarValue;
            SetTbarLighting();
        }
        /// <summary>
        /// Recomputes the T-bar lighting brushes. Values that touch UI objects, such as the name,
        /// slider value and ME tab colour, are read on the calling thread. The colour mix runs on a
        /// worker task, and both brushes are set back through the dispatcher. An ME index outside
        /// 1..METabColors count gives the default Color. Nothing is set when the switcher name or
        /// the selected delegates are blank.
        /// </summary>
        public void SetTbarLighting()
        {
            if (m_ViewModel == null)
                return;
            bool isbackground = false, isdsk_or_ftb = false;

            Color mecolor = !(m_ViewModel.VirtualInputIndex >= 1 && m_ViewModel.VirtualInputIndex <= Switcher.METabColors.Count())
                ? new Color()
                : ((SolidColorBrush)Switcher.METabColors.ElementAt(m_ViewModel.VirtualInputIndex - 1)).Color;

            // These should be "thread safe" copies.
            String switcherName = SwitcherName;
            Double valTbar = this.TheTBar.Value;
            Color meTopColor = mecolor;

            // We build a task which performs all the calculations and those calculations then need to be marshalled back to the UI thead when completed. Cuts load times almost in half.
            Task.Run
            (() =>
                {
                    String lastdelupdlayer_after = m_ViewModel.GetPipedSelectedDelegates();
                    if (!switcherName.IsNOTNullOrEmptyOrEmptySpace() || String.IsNullOrWhiteSpace(lastdelupdlayer_after))
                    {
                        return;
                    }

                    // update bg_changes
                    isdsk_or_ftb = lastdelupdlayer_after.Contains(_dsk) || lastdelupdlayer_after.Contains("ftb");
                    isbackground = lastdelupdlayer_after.Contains("background");

                    bool isPreViz = switcherName.Equals("previz");

                    // Takes the last digit 1 to 8 the name ends with. "me3" gives 3, and a name
                    // ending in any other character gives 0. That value indexes nocolors, which
                    // has entries 0 to 8.
                    Int32 meLocalIndex = 0;
                    for (Int32 i = 1; i <= 8; i++)
                    {
                        if (switcherName.EndsWith(i.ToString()))
                        {
                            meLocalIndex = i;
                        }
                    }
                    Color nocolor = Color.FromRgb(0, 0, 0);

                    var nocolors = new Color[] {
                        Color.FromRgb(0, 80, 0),      // force me to green here since None is the index starter!
                        nocolor,
                        nocolor,
                        nocolor,
                        nocolor,
                        nocolor,
                        nocolor,
                        nocolor,
                        nocolor
                    };

                    var color_highlighted = Colors.White; var color_source_highlighted = Colors.White;
                    // There are three colour pairs: background without any layer delegate,
                    // background together with a layer delegate, and layer delegates only. A
                    // background-only pane with an ME index or named previz uses its ME tab colour
                    // as the highlight.
                    if (isbackground && !isdsk_or_ftb)
                    {
                        color_source_highlighted = nocolors[meLocalIndex];
                        if (meLocalIndex > 0 || isPreViz)
                        {
                            color_highlighted = meTopColor;
                        }
                        else
                        {
                            color_highlighted = (Color)ColorConverter.ConvertFromString("#FFB90000");
                            color_source_highlighted = (Color)ColorConverter.ConvertFromString("#FF00AF00");
                        }
                    }
                    else if (isbackground)
                    {
                        color_highlighted = (Color)ColorConverter.ConvertFromString("#FF000023");
                        color_source_highlighted = (Color)ColorConverter.ConvertFromString("#FF0000FF");
                    }
                    else
                    {
                        color_highlighted = (Color)ColorConverter.ConvertFromString("#FF170021");
                        color_source_highlighted = (Color)ColorConverter.ConvertFromString("#FF9C00FF");
                    }

                    float[] destColor = new float[3];
                    // Mixes the two colours by the slider value into destColor. Each channel is
                    // truncated to an integer and written as two hex digits.
                    RGBHSL.InterpolateColor(new float[] { color_highlighted.R, color_highlighted.G, color_highlighted.B }, new float[] { color_source_highlighted.R, color_source_highlighted.G, color_source_highlighted.B }, destColor, (float)valTbar);
                    Int32 erc = (Int32)destColor[0];
                    Int32 egc = (Int32)destColor[1];
                    Int32 ebc = (Int32)destColor[2];
                    BrushConverter brushConverter = new BrushConverter();  

                    // Builds one opaque brush and one fully transparent brush with the same RGB.
                    // Both are frozen so the UI thread can use brushes created on the worker task.
                    SolidColorBrush scb = brushConverter.ConvertFrom("#FF" + erc.ToString("X2") + egc.ToString("X2") + ebc.ToString("X2")) as SolidColorBrush;
                    scb.Freeze();
                    SolidColorBrush scbtrans = brushConverter.ConvertFrom("#00" + erc.ToString("X2") + egc.ToString("X2") + ebc.ToString("X2")) as SolidColorBrush;
                    scbtrans.Freeze();

                    // marshal to UI thread.
                    Dispatcher.BeginInvoke((Action<SwitcherPaneView, SolidColorBrush>)((switpane, brush)
                        => switpane.TBarLighting = brush), this, scb);
                    Dispatcher.BeginInvoke((Action<SwitcherPaneView, SolidColorBrush>)((switpane, brushTrans)
                        => switpane.TBarLightingTrans = brushTrans), this, scbtrans);

                }
            ).ConfigureAwait(false);

        }
        /// <summary>
        /// Returns an empty string while there is no view model. DelegateSelection compares its
        /// result to each delegate name.
        /// </summary>
        internal virtual String GetFirstSelectedTransDelegate()
        {
            if (m_ViewModel == null)
            {
                return String.Empty;
            }
            return m_ViewModel.GetFirstSelectedTransDelegate();
        }
    }
}
