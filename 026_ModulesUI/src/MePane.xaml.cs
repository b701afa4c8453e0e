/*
 * Builds the lower tab strip that holds the ME input tabs, a PreViz tab and the crosspoint output
 * tabs, all sharing one switcher pane view. The constructor subscribes to the switcher's
 * view-models-created event and also calls that handler itself. The handler does the one-time
 * setup: it fills the shared color palettes, assigns tab colors, creates the pane view, binds tab
 * headers to column names, wires shortcuts and context menus, and restores the saved tab. After
 * that, the two tab controls keep at most one selection between them through their
 * SelectionChanged handlers. Those handlers also save both indices to the session once the
 * crosspoint index has been restored.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Styles;
using Framework.UI.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Components.UI.Services.Views;
using UserControl = System.Windows.Controls.UserControl;
using FrameWork.Versions.CLR;

namespace Modules.UI
{
  /// <summary>
  /// Interaction logic for MePane.xaml
  /// </summary>
  public partial class MePane : UserControl, IVirtualInputsContainer
  {
    /// <summary>
    /// These tab brushes are dependency properties so they can be bound. The setup handler fills
    /// them from Switcher.METabColors and Switcher.CPTabColors, and they keep their default until
    /// that handler runs.
    /// </summary>
    public static readonly DependencyProperty ME1TabColorProperty = DependencyProperty.Register("ME1TabColor", typeof(Brush), typeof(MePane), new UIPropertyMetadata());
    public static readonly DependencyProperty ME2TabColorProperty = DependencyProperty.Register("ME2TabColor", typeof(Brush), typeof(MePane), new UIPropertyMetadata());
    public static readonly DependencyProperty ME3TabColorProperty = DependencyProperty.Register("ME3TabColor", typeof(Brush), typeof(MePane), new UIPropertyMetadata());
    public static readonly DependencyProperty ME4TabColorProperty = DependencyProperty.Register("ME4TabColor", typeof(Brush), typeof(MePane), new UIPropertyMetadata());
    public static readonly DependencyProperty ME5TabColorProperty = DependencyProperty.Register("ME5TabColor", typeof(Brush), typeof(MePane), new UIPropertyMetadata());
    public static readonly DependencyProperty ME6TabColorProperty = DependencyProperty.Register("ME6TabColor", typeof(Brush), typeof(MePane), new UIPropertyMetadata());
    public static readonly DependencyProperty ME7TabColorProperty = DependencyProperty.Register("ME7TabColor", typeof(Brush), typeof(MePane), new UIPropertyMetadata());
    public static readonly DependencyProperty ME8TabColorProperty = DependencyProperty.Register("ME8TabColor", typeof(Brush), typeof(MePane), new UIPropertyMetadata());
    public static readonly DependencyProperty PREVIZTabColorProperty = DependencyProperty.Register("PREVIZTabColor", typeof(Brush), typeof(MePane), new UIPropertyMetadata());
    public static readonly DependencyProperty Crosspoint1TabColorProperty = DependencyProperty.Register(
      "Crosspoint1TabColor", typeof(Brush), typeof(MePane), new PropertyMetadata());
    public static readonly DependencyProperty Crosspoint2TabColorProperty = DependencyProperty.Register(
      "Crosspoint2TabColor", typeof(Brush), typeof(MePane), new PropertyMetadata());

    public Brush ME1TabColor { get { return (Brush)GetValue(ME1TabColorProperty); } set { SetValue(ME1TabColorProperty, value); } }
    public Brush ME2TabColor { get { return (Brush)GetValue(ME2TabColorProperty); } set { SetValue(ME2TabColorProperty, value); } }
    public Brush ME3TabColor { get { return (Brush)GetValue(ME3TabColorProperty); } set { SetValue(ME3TabColorProperty, value); } }
    public Brush ME4TabColor { get { return (Brush)GetValue(ME4TabColorProperty); } set { SetValue(ME4TabColorProperty, value); } }
    public Brush ME5TabColor { get { return (Brush)GetValue(ME5TabColorProperty); } set { SetValue(ME5TabColorProperty, value); } }
    public Brush ME6TabColor { get { return (Brush)GetValue(ME6TabColorProperty); } set { SetValue(ME6TabColorProperty, value); } }
    public Brush ME7TabColor { get { return (Brush)GetValue(ME7TabColorProperty); } set { SetValue(ME7TabColorProperty, value); } }
    public Brush ME8TabColor { get { return (Brush)GetValue(ME8TabColorProperty); } set { SetValue(ME8TabColorProperty, value); } }
    public Brush PREVIZTabColor { get { return (Brush)GetValue(PREVIZTabColorProperty); } set { SetValue(PREVIZTabColorProperty, value); } }
    public Brush Crosspoint1TabColor { get { return (Brush)GetValue(Crosspoint1TabColorProperty); } set { SetValue(Crosspoint1TabColorProperty, value); } }
    public Brush Crosspoint2TabColor { get { return (Brush)GetValue(Crosspoint2TabColorProperty); } set { SetValue(Crosspoint2TabColorProperty, value); } }

    #region DataContext
    /// <summary>
    /// The single switcher pane view shared by the ME tabs. It stays null until
    /// SetupMESwitcherPaneView runs, which happens only when at least one input column exists.
    /// </summary>
    private SwitcherPaneView V1SwitcherPaneView = null;
    private CrosspointModel _CrosspointModel;
    /// <summary>
    /// The setter spreads the model's rows over the two crosspoint panes. Rows before
    /// CpPane2.CpRowStart go to CpPane1 and later rows go to CpPane2, each into slot i % 4.
    /// Assigning the same instance again does nothing. The value must be non-null, because its Rows
    /// are read right after it is stored.
    /// </summary>
    public CrosspointModel CrosspointModel
    {
      get { return _CrosspointModel; }
      set
      {
        if (!ReferenceEquals(_CrosspointModel, value))
        {
          _CrosspointModel = value;
          for (int i = 0; i < _CrosspointModel.Rows.Count; i++)
          {
              CpPane1.CrosspointParent = _CrosspointModel;
              CpPane2.CrosspointParent = _CrosspointModel;
              
              // If CpRowStart were 4, rows 0 to 3 would fill CpPane1 slots 0 to 3, and rows 4 to 7
              // would fill CpPane2 slots 0 to 3.
              int rowIndex = i % 4;
              if (i < CpPane2.CpRowStart)
              {
                  CpPane1.Crosspoints[rowIndex] = _CrosspointModel.Rows[i];
              }
              else
              {
                  CpPane2.Crosspoints[rowIndex] = _CrosspointModel.Rows[i];
              }

          }
        }
      }
    }
    #endregion

    /// <summary>
    /// The subscription comes before InitializeComponent, but InitAlready stays false until the
    /// named XAML elements exist, so an event raised earlier is ignored. The direct call afterwards
    /// runs the setup without waiting for the event. ProcessedAlready then keeps any later event
    /// from repeating it.
    /// </summary>
    public MePane()
    {
      Switcher.SwitcherViewModelsCreated += Switcher_SwitcherViewModelsCreated;
      InitializeComponent();

      InitAlready = true;
      Switcher_SwitcherViewModelsCreated(null, EventArgs.Empty);
    }

    private bool InitAlready = false;
    /// <summary>
    /// Runs the one-time setup of the pane. The guards skip it for the FX_M6 product type, before
    /// construction has finished, and on every call after the first one that passed those two
    /// checks.
    /// </summary>
    void Switcher_SwitcherViewModelsCreated(object sender, EventArgs e)
    {
      if (Access.ProductType() == FrameWork.Versions.Base.CLR.ProductType.FX_M6)
      {
        return;
      }

      if (!InitAlready)
      {
        return;
      }

      if (ProcessedAlready)
      {
        return;
      }
      ProcessedAlready = true;

      Brush RowAForeground, RowBForeground, RowCForeground, RowDForeground;
      // Nine brushes: indices 0 to 7 go to the input tabs, and PreViz takes the index equal to the
      // input column count.
      Switcher.METabColors = new List<Brush>
      {
        (Brush) new BrushConverter().ConvertFrom("#FF00B2F7"),
        (Brush) new BrushConverter().ConvertFrom("#FF3Cf3DD"),
        (Brush) new BrushConverter().ConvertFrom("#FFE695AE"),
        (Brush) new BrushConverter().ConvertFrom("#FFFE7652"),
        (Brush) new BrushConverter().ConvertFrom("#FF0282FF"),
        (Brush) new BrushConverter().ConvertFrom("#FFFF86FF"),
        (Brush) new BrushConverter().ConvertFrom("#FFA8FF00"),
        (Brush) new BrushConverter().ConvertFrom("#FFC42172"),
        (Brush) new BrushConverter().ConvertFrom("#FFAABBCC")
      };

      Switcher.CPTabColors = new List<Brush>
      {
        (Brush) new BrushConverter().ConvertFrom("#FFDDCC44"),
        (Brush) new BrushConverter().ConvertFrom("#FF11FF55")
      };

      // Each row foreground brush is frozen, which makes it unmodifiable and usable across
      // threads. The brushes are then handed to the pane view's attached row foreground
      // properties.
      RowAForeground = (Brush) new BrushConverter().ConvertFrom("#FF00A9C7");
      RowAForeground.Freeze();
      RowBForeground = (Brush)new BrushConverter().ConvertFrom("#FFBC6D00");
      RowBForeground.Freeze();
      RowCForeground = (Brush)new BrushConverter().ConvertFrom("#FF952A95");
      RowCForeground.Freeze();
      RowDForeground = (Brush)new BrushConverter().ConvertFrom("#FF74A000");
      RowDForeground.Freeze();
      ME1TabColor = Switcher.METabColors.ElementAt(0);
      ME2TabColor = Switcher.METabColors.ElementAt(1);
      ME3TabColor = Switcher.METabColors.ElementAt(2);
      ME4TabColor = Switcher.METabColors.ElementAt(3);
      // ME5 to ME8 get colors only when there are more than four input columns; otherwise those
      // properties keep their default.
      if (ColumnList.GetColumnList().CountOfType(ColumnType.Input) > 4)
      {
        ME5TabColor = Switcher.METabColors.ElementAt(4);
        ME6TabColor = Switcher.METabColors.ElementAt(5);
        ME7TabColor = Switcher.METabColors.ElementAt(6);
        ME8TabColor = Switcher.METabColors.ElementAt(7);
      }
      // With four input columns PreViz takes index 4, the same brush ME5 would use. With eight it
      // takes index 8, the last one.
      int previzNumber = ColumnList.GetColumnList().CountOfType(ColumnType.Input);
      PREVIZTabColor = Switcher.METabColors.ElementAt(previzNumber);
      Crosspoint1TabColor = Switcher.CPTabColors.ElementAt(0);
      Crosspoint2TabColor = Switcher.CPTabColors.ElementAt(1);

      // The pane view is created only when input columns exist. The following lines give it
      // automatic height and a 40-unit bottom margin and add it to TheGrid.
      if (ColumnList.GetColumnList().CountOfType(ColumnType.Input) > 0)
        SetupMESwitcherPaneView(RowAForeground, RowBForeground, RowCForeground, RowDForeground);

      V1SwitcherPaneView.Height = double.NaN;
      V1SwitcherPaneView.Margin = new Thickness(0, 0, 0, 40);
      TheGrid.Children.Add(V1SwitcherPaneView);

      // Headers v1 to v4 are always bound. v5 to v8 are bound when there are more than four inputs
      // and collapsed otherwise, so the visible input tabs match the column count.
      METabHeaderBinding("v1", V1_Tab);
      METabHeaderBinding("v2", V2_Tab);
      METabHeaderBinding("v3", V3_Tab);
      METabHeaderBinding("v4", V4_Tab);
      if (ColumnList.GetColumnList().CountOfType(ColumnType.Input) > 4)
      {
        METabHeaderBinding("v5", V5_Tab);
        METabHeaderBinding("v6", V6_Tab);
        METabHeaderBinding("v7", V7_Tab);
        METabHeaderBinding("v8", V8_Tab);
      }
      else
      {
        V5_Tab.Visibility = System.Windows.Visibility.Collapsed;
        V6_Tab.Visibility = System.Windows.Visibility.Collapsed;
        V7_Tab.Visibility = System.Windows.Visibility.Collapsed;
        V8_Tab.Visibility = System.Windows.Visibility.Collapsed;
      }
      
      // TryParse leaves 0 when the setting is missing or not a number, so in those cases, and for
      // values below 1, the crosspoint tab control is hidden and the ME tab control loses its
      // margin.
      string numCrosspointsStr = Access.Setting("/product/num_crosspoint_outputs");
      int numCrosspoints = 0;
      int.TryParse(numCrosspointsStr, out numCrosspoints);
      if (numCrosspoints < 1)
      {
        CrosspointTabControl.Visibility = System.Windows.Visibility.Collapsed;
        ParentTabControl.Margin = new Thickness(0);
      }

      METabHeaderBinding("previz", PREVIZ_Tab);

      // METabList holds the visible ME tabs followed by PreViz. Here it is used to pick a readable
      // foreground for each tab.
      METabList = new List<OnyxLowerTabItem>{V1_Tab, V2_Tab, V3_Tab, V4_Tab};
      if (ColumnList.GetColumnList().CountOfType(ColumnType.Input) > 4)
      {
        METabList.Add(V5_Tab);
        METabList.Add(V6_Tab);
        METabList.Add(V7_Tab);
        METabList.Add(V8_Tab);
      }
      METabList.Add(PREVIZ_Tab);

      // A tab whose background channels sum above 425 gets black text, and any other tab gets the
      // ForegroundBrush resource. For example, R=200, G=200, B=50 sums to 450 and gives black.
      // Each tab background has to be a SolidColorBrush for its Color to be read.
      const int CutOffColor = 425;
      foreach (OnyxLowerTabItem tabItem in METabList)
      {
        tabItem.Foreground = System.Windows.Media.Brushes.Red;
        SolidColorBrush scb = tabItem.Background as SolidColorBrush;
        if (scb.Color.R + scb.Color.G + scb.Color.B > CutOffColor)
          tabItem.Foreground = System.Windows.Media.Brushes.Black;
        else
          tabItem.Foreground = (Brush)FindResource("ForegroundBrush");
      }

      // All nine container grids are listed, whatever the input count.
      MEContainerGRids = new List<Grid>{gridV1, gridV2, gridV3, gridV4, gridV5, gridV6, gridV7, gridV8, gridPreviz};

      ColumnList columnList = Switcher.TheColumnList;
      Shortcuts shortcuts = Shortcuts.GetShortcuts();
      // Each input column gets a shortcut named from its lowercased Id, so a column with Id V3
      // attaches to show_v3_tab. These shortcuts, along with the PreViz and output ones, are all
      // handled by ShowTabShortcut.
      columnList.Where(col => col.Type == ColumnType.Input).ToList().ForEach(column => {
        shortcuts.AttachToShortcut("show_"+ column.Id.ToLower() + "_tab" ,ShowTabShortcut);
      });
      shortcuts.AttachToShortcut("show_previz_tab", ShowTabShortcut);
      shortcuts.AttachToShortcut("show_out1_tab", ShowTabShortcut);
      shortcuts.AttachToShortcut("show_out2_tab", ShowTabShortcut);

      // TabItemList holds only the visible input tabs, not PreViz. The program and preview
      // selection methods walk this list.
      TabItemList = new List<OnyxLowerTabItem>();
      TabItemList.Add(V1_Tab);
      TabItemList.Add(V2_Tab);
      TabItemList.Add(V3_Tab);
      TabItemList.Add(V4_Tab);
      if (ColumnList.GetColumnList().CountOfType(ColumnType.Input) > 4)
      {
        TabItemList.Add(V5_Tab);
        TabItemList.Add(V6_Tab);
        TabItemList.Add(V7_Tab);
        TabItemList.Add(V8_Tab);
      }

      List<OnyxLowerTabItem> tabs = new List<OnyxLowerTabItem> {V1_Tab, V2_Tab, V3_Tab, V4_Tab};
      if (ColumnList.GetColumnList().CountOfType(ColumnType.Input) > 4)
      {
        tabs.Add(V5_Tab);
        tabs.Add(V6_Tab);
        tabs.Add(V7_Tab);
        tabs.Add(V8_Tab);
      }
      // Each input tab gets a context menu whose Configure item asks the switcher to configure the
      // column named by the tab's Tag. PreViz is added to the list only after this, so it gets no
      // menu.
      tabs.ForEach(tab =>
      {
          tab.ContextMenu = new ContextMenu();
          MenuItem configMenuItem = new MenuItem { Header = Strings.Configure_Ell };
          var frmWrk = tab;
          configMenuItem.Click += (ss, ee) => Switcher.RequestInputConfig(ColumnList.GetColumnList().GetColumnByName((string)tab.Tag), frmWrk);
          tab.ContextMenu.Items.Add(configMenuItem);
      });
      tabs.Add(PREVIZ_Tab);

      // Restore the tab that was selected in the last session
      LoadSavedTab();

      // The selection handlers are attached only after the saved tab is restored. Restoring the
      // tab therefore raises no TabSelectionChanged call and writes nothing back to the session.
      ParentTabControl.SelectionChanged += TabSelectionChanged;
      CrosspointTabControl.SelectionChanged += CrosspointTabControl_SelectionChanged;
    }

    /// <summary>
    /// Restores the crosspoint selection from the crosspoint_tab_index session attribute, and
    /// clears it to -1 when the attribute is absent or empty. It is called once, from the first
    /// crosspoint SelectionChanged.
    /// </summary>
    private void LoadCrosspointTab()
    {
        String crosspoint_tab_string = SessionHandler.GetSessionHandler().GetAttribute("crosspoint_tab_index");
        if (!String.IsNullOrEmpty(crosspoint_tab_string))
        {
            int tabCount = CrosspointTabControl.Items.Count;
            // A saved index below the tab count is applied both now and again through the
            // dispatcher. With two tabs, a saved 1 selects the second tab, while a saved 2 leaves
            // the selection as it was.
            if (crosspoint_tab_string.ToInteger() < tabCount)
            {
                CrosspointTabControl.SelectedIndex = crosspoint_tab_string.ToInteger();
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //Hiding the TabItem on load doesn't select it, but we still want to select it, since there's no interaction.
                    CrosspointTabControl.SelectedIndex = crosspoint_tab_string.ToInteger();
                }));
            }
        }
        else
        {
            CrosspointTabControl.SelectedIndex = -1;
        }
    }


    /// <summary>
    /// Sets up the switcher pane control for ME inputs and populates it with the correct Data from Column.
    /// </summary>
    /// <param name="RowAForeground">SolidColorBrush for foreground color of Type A menu text.</param>
    /// <param name="RowBForeground">SolidColorBrush for foreground color of Type B menu text.</param>
    /// <param name="RowCForeground">SolidColorBrush for foreground color of Type C menu text.</param>
    /// <param name="RowDForeground">SolidColorBrush for foreground color of Type D menu text.</param>
    private void SetupMESwitcherPaneView(Brush RowAForeground, Brush RowBForeground, Brush RowCForeground, Brush RowDForeground)
    {
        // One view serves every ME tab. It is registered in Switcher.ListOfTheSwitcherViews, given
        // the v1 shortcut prefix and view-state name with VirtualInputIndex 1, and reports this
        // pane as its VirtualInputsContainer.
        V1SwitcherPaneView = new SwitcherPaneView(false);
        Switcher.ListOfTheSwitcherViews.Add(V1SwitcherPaneView);

        V1SwitcherPaneView.Name = "MESwitcherPane";
        ShortcutsManager.SetPrefix(V1SwitcherPaneView, "v1");
        ViewStateManager.SetName(V1SwitcherPaneView, "v1");
        V1SwitcherPaneView.VirtualInputIndex = 1;
        V1SwitcherPaneView.VirtualInputsContainer = this;

        
        SwitcherPaneView.SetRowAForeground(V1SwitcherPaneView, RowAForeground);
        SwitcherPaneView.SetRowBForeground(V1SwitcherPaneView, RowBForeground);
        SwitcherPaneView.SetRowCForeground(V1SwitcherPaneView, RowCForeground);
        SwitcherPaneView.SetRowDForeground(V1SwitcherPaneView, RowDForeground);

        V1SwitcherPaneView.Margin = new Thickness(0, 0, 0, 0);
        V1SwitcherPaneView.HorizontalAlignment = HorizontalAlignment.Stretch;
    }

    /// <summary>
    /// Binds the column's long name to the tab header, so the tab shows the current name of the column.
    /// </summary>
    /// <param name="strVIName">Name of the column which to bind to the tab</param>
    /// <param name="VITab">The tab being bound.</param>
    private void METabHeaderBinding(string strVIName, OnyxLowerTabItem VITab)
    {
      ColumnList columnList = Switcher.TheColumnList;
      var theColumn = columnList.GetColumnByName(strVIName);

      if ((theColumn != null) && (VITab != null))
      {
        // The path indexes the column list by the column Id, so a column with Id v2 binds to
        // [v2].CustomLongName, and two-way mode lets changes flow in both directions. Nothing is
        // bound when the name matches no column or the tab is null.
        var nameBinding = new Binding("[" + theColumn.Id + "].CustomLongName");
        nameBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
        nameBinding.Mode = BindingMode.TwoWay;
        nameBinding.Source = columnList;
        VITab.SetBinding(HeaderedContentControl.HeaderProperty, nameBinding);
      }
    }

    /// <summary>
    /// Opens an ME tab based on the given input.
    /// </summary>
    /// <param name="input">The input number of the column.</param>
    public void OpenTabForInputNumber(int input)
    {
        // Turns the column Id into a tab index: for an Id starting with v, the first run of digits
        // minus one, so v5 selects index 4. A PreViz Id selects PREVIZ_Tab's position if that tab
        // is in the control. Any other Id changes nothing.
        string columnId = ColumnList.GetColumnList().GetColumn(input).Id;
        if (columnId.StartsWith("v", StringComparison.OrdinalIgnoreCase))
        {
            string numberStr = Regex.Match(columnId, @"\d+").Value;

            if (!String.IsNullOrEmpty(numberStr))
            {
                int number = Int32.Parse(numberStr);
                ParentTabControl.SelectedIndex = number - 1;
            }
        }
        else if (String.Equals(columnId, "PreViz", StringComparison.OrdinalIgnoreCase))
        {
            int result = ParentTabControl.Items.IndexOf(PREVIZ_Tab);

            if (result != -1)
                ParentTabControl.SelectedIndex = result;
        }
    }

    /// <summary>
    /// opens an ME tab based on the given name.
    /// </summary>
    /// <param name="tabName">The tab's name that you want to show</param>
    public void OpenTabWithName(string tabName)
    {
      // FindName searches this control's XAML name scope. The element is selected only if it is an
      // OnyxLowerTabItem whose direct parent is a TabControl.
      var tab = FindName(tabName) as OnyxLowerTabItem;

      if ((tab != null) && (tab.Parent as TabControl) != null)
      {
        (tab.Parent as TabControl).SelectedItem = tab;
      }
    }

    private List<OnyxLowerTabItem> TabItemList = null;
    /// <summary>
    /// Marks each input tab as on program when its SourcesList contains the given source. Nothing
    /// happens before the setup has filled TabItemList.
    /// </summary>
    public void ProcessNewProgramSelection(int program)
    {
      if (TabItemList == null || TabItemList.Count() < 1)
        return;

      foreach (OnyxLowerTabItem tabItem in TabItemList)
      {
        tabItem.IsProgram = tabItem.SourcesList.Contains(program);
      }
    }

    /// <summary>
    /// Same as the program case, but sets IsPreview for the given preview source.
    /// </summary>
    public void ProcessNewPreviewSelection(int preview)
    {
      if (TabItemList == null || TabItemList.Count() < 1)
        return;

      foreach (OnyxLowerTabItem tabItem in TabItemList)
      {
        tabItem.IsPreview = tabItem.SourcesList.Contains(preview);
      }
    }

    private List<Grid> MEContainerGRids = null;
    private List<OnyxLowerTabItem> METabList = null;
    /// <summary>
    /// Index of the selected ME tab. It is -1 while a crosspoint tab holds the selection.
    /// </summary>
    public int SelectedIndex
    {
      get { return ParentTabControl.SelectedIndex; }
    }

    /// <summary>
    /// Loads the tab saved from last user session (i.e. the user was in input tab, closes the program, then starts it again; it will open to the input tab).
    /// </summary>
    private void LoadSavedTab()
    {
      //get stored tab index and this is the default
      SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
      // A saved index is used only if it is below the number of input columns; otherwise the first
      // tab is chosen. With eight inputs, a saved 8 selects 0. When nothing is saved, the XAML
      // default selection stays.
      String tab_string = sessionHandler.GetAttribute("me_tab_index");
      if (!String.IsNullOrEmpty(tab_string))
      {
        int inputs = ColumnList.GetColumnList().Count(col => col.Type == ColumnType.Input); // Expected 8

        if (tab_string.ToInteger() < inputs)
          ParentTabControl.SelectedIndex = Int16.Parse(tab_string);
        else
          ParentTabControl.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Set by the first setup pass so that later SwitcherViewModelsCreated events do nothing.
    /// </summary>
    private bool ProcessedAlready = false;

    /// <summary>
    /// This container exposes no virtual inputs; the getter returns null.
    /// </summary>
    public Components.UI.Switcher.Interfaces.Views.IVirtualInput[] VirtualInputs
    {
      get { return null; }
    }

    /// <summary>
    /// When a tab shortcut is received, e.g. command for switching to an input tab, the previz tab or an output tab, changes the tab selection based on the command.
    /// </summary>
    private void ShowTabShortcut(object sender, ShortcutEventArgs e)
    {
      // The PreViz and output names are checked before the digit parse because show_out1_tab and
      // show_out2_tab also contain digits. Without that order they would select ME tabs 0 and 1.
      if (e.ShortcutName.Equals("show_previz_tab"))
      {
          int result = ParentTabControl.Items.IndexOf(PREVIZ_Tab);

          if (result != -1)
              ParentTabControl.SelectedIndex = result;
      }
      else if (e.ShortcutName.Equals("show_out1_tab"))
      {
          CrosspointTabControl.SelectedIndex = 0;
      }
      else if (e.ShortcutName.Equals("show_out2_tab"))
      {
          CrosspointTabControl.SelectedIndex = 1;
      }
      else
      {
        // For an input shortcut, the first run of digits gives the tab number, so show_v6_tab
        // selects index 5. Keyboard focus is moved onto ParentTabControl before the selection
        // changes.
        String tab_string = Regex.Match(e.ShortcutName, @"\d+").Value;

        if (!String.IsNullOrEmpty(tab_string))
        {
          int tab = Int32.Parse(tab_string);
          //HACK to get the tab click to place keyboard focus at that tab so the tabs can be navigated using ctrl+tab 
          var focusedElement = Keyboard.FocusedElement;
          if (focusedElement != null)
          {
            focusedElement.Focusable = false;
            focusedElement.Focusable = true;
          }
          var elmnt = ParentTabControl as IInputElement;
          if (elmnt != null) Keyboard.Focus(elmnt);
          ParentTabControl.SelectedIndex = tab - 1;
       }
      }
    }

    /// <summary>
    /// Handles a routed event from a TabItem. It shows the shared pane view and the ME color bar,
    /// clears the crosspoint selection, and turns the tab's position among the visible tabs into a
    /// macro shortcut and a me_preview_index trigger. For example, the third visible tab sends
    /// show_v3_tab and preview index 2. Afterwards it asks the main window, when that window is a
    /// TCHDLive, to recompute monitor sizes.
    /// </summary>
    private void SpoofTabShortcut(object sender, RoutedEventArgs e)
    {
        if (sender is System.Windows.Controls.TabItem && V1SwitcherPaneView != null)
        {
            this.V1SwitcherPaneView.Visibility = Visibility.Visible;
            this.M_E_Color_Rect.Visibility = Visibility.Visible;
            CrosspointTabControl.SelectedIndex = -1;
            this.C_P_Color_Rect.Visibility = Visibility.Collapsed;

            List<System.Windows.Controls.TabItem> visibleList = ParentTabControl.Items.OfType<System.Windows.Controls.TabItem>().Where(ti => ti.Visibility == Visibility.Visible).ToList();
            int tabIndex = visibleList.IndexOf((System.Windows.Controls.TabItem)sender) + 1;

            Shortcuts.GetShortcuts().SendShortcutToMacro("show_v" + (tabIndex).ToString() + "_tab");
            Shortcuts.GetShortcuts().TriggerShortcut("me_preview_index", new ShortcutEventArgs("me_preview_index", tabIndex - 1));

            //fix up the monitors
            TCHDLive parentWindow = Application.Current.MainWindow as TCHDLive;
            if (parentWindow != null)
                parentWindow.ProcessMonitorsSizeChange();

        }
    }

    private void CrosspointTabSelected(object sender, RoutedEventArgs e) {
        
    }
    /// <summary>
    /// Brings the ME section forward automatically when one of the tabs on the tab panel gets clicked on.
    /// </summary>
    private void OnSelectorClicked(object sender, RoutedEventArgs e)
    {
        if (Mouse.RightButton == MouseButtonState.Pressed)
            return;
        if (sender.GetType() == typeof(OnyxLowerTabItem))
        {
            OnyxLowerTabItem oTabItem = sender as OnyxLowerTabItem;
            if (oTabItem != null && oTabItem.IsSelected)
            {
                Shortcuts.GetShortcuts().TriggerShortcut("me_pane_show", false);
                e.Handled = true;
            } 
        }
        else if (sender.GetType() == typeof(OnyxCrosspointTabItem))
        {
            OnyxCrosspointTabItem oTabItem = sender as OnyxCrosspointTabItem;
            if (oTabItem != null && oTabItem.IsSelected)
            {
                if (((OnyxCrosspointTabItem)sender).IsSelected)
                {
                    var grid = (Grid)oTabItem.Template.FindName("RootGrid", oTabItem);
                    if (grid.NotNullAndEmpty())
                    {
                        if (grid.IsMouseOver)
                        {
                            Shortcuts.GetShortcuts().TriggerShortcut("me_pane_show", false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Saves both tab indices only once the crosspoint index has been restored, so selection
    /// changes made while loading are not stored. Selecting an ME tab clears the crosspoint
    /// selection. When the crosspoint handler sets this control back to -1, the &gt;= 0 test skips
    /// the rest, which keeps the two handlers from clearing each other in a loop.
    /// </summary>
    protected void TabSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (m_HasDeserializedTabSelections)
        {
            SessionHandler.GetSessionHandler().SetAttribute("crosspoint_tab_index", CrosspointTabControl.SelectedIndex.ToString(), false);
            SessionHandler.GetSessionHandler().SetAttribute("me_tab_index", ParentTabControl.SelectedIndex.ToString(), false);
            SessionHandler.GetSessionHandler().SaveSession();
        } 
        if (ParentTabControl.SelectedIndex >= 0)
        {
            this.V1SwitcherPaneView.Visibility = Visibility.Visible;
            M_E_Color_Rect.Visibility = Visibility.Visible;
            CrosspointTabControl.SelectedIndex = -1;
            C_P_Color_Rect.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Stays false until the first crosspoint SelectionChanged has run LoadCrosspointTab. Until
    /// then, no tab index is written to the session.
    /// </summary>
    private bool m_HasDeserializedTabSelections = false;

    /// <summary>
    /// The first call restores the saved crosspoint tab before anything is saved. A non-negative
    /// selection clears the ME selection, hides the shared pane view and the ME color bar, and
    /// shows the crosspoint color bar.
    /// </summary>
    private void CrosspointTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (!m_HasDeserializedTabSelections)
        {
            LoadCrosspointTab();
            m_HasDeserializedTabSelections = true;
        }
        
        if (CrosspointTabControl.SelectedIndex >= 0)
        {
            ParentTabControl.SelectedIndex = -1;
            this.C_P_Color_Rect.Visibility = Visibility.Visible;
            this.V1SwitcherPaneView.Visibility = Visibility.Collapsed;
            this.M_E_Color_Rect.Visibility = Visibility.Collapsed;
        }
    }
  }
}
