/*
 * Drives one output's downstream keyer overlay: a take toggle, an Auto button, and a hierarchical
 * picker of key sources (cameras, clip list previews, frame buffers, network input, the other
 * output, black). The constructor takes the overlay, frame buffer and switcher objects from the
 * App's model and controller, and the load handler then attaches the per-output source shortcut,
 * builds the DSK view model and fills the picker. Source strings made by CvtDSKSource are the
 * common currency: they are stored in each menu item's Tag and passed to the view model, the
 * shortcut state and macros. Picker changes that come from the model are wrapped in
 * m_indirectSourceChangeCount, so only picks made in the combo are sent on to macros. After a
 * preview-to-program push, every binding and the picker selection are refreshed on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel; // Needed for IsInDesignMode check.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;

using Framework.UI;

using Framework.UI.Graphics; // DisplayManager
using Framework.Publishing;

using Components.UI.Styles;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using Components.UI.Macros;
using Components.UI.VideoControls;
using Components.UI.Config;

namespace Modules2.Replay.WPF
{
  /// <summary>
  /// Interaction logic for OverlayControl.xaml
  /// </summary>
  public partial class OverlayControl : UserControl
  {
    /// <summary>
    /// Text of the DSK label; it defaults to "DSK" until set.
    /// </summary>
    public static readonly DependencyProperty DSKLabelProperty =
      DependencyProperty.Register( "DSKLabel", typeof( string ), typeof( OverlayControl ), new PropertyMetadata("DSK") );

    /// <summary>
    /// Zero-based output this overlay controls, defaulting to 0; a change re-points the gear popup
    /// and the take toggle at the new output.
    /// </summary>
    public static readonly DependencyProperty OutputIndexProperty =
      DependencyProperty.Register(
        "OutputIndex", typeof(Int32), typeof(OverlayControl), new UIPropertyMetadata(0, new PropertyChangedCallback(OutputIndexChanged)) );

    /// <summary>
    /// Raised at the end of each handled combo selection, even when there is no view model yet, but
    /// not when the selection yields no source string.
    /// </summary>
    public event EventHandler DskSourceChanged;

    /// <summary>
    /// Copies the new index into the gear popup's DSKControl, reloads its view model, then rebinds
    /// the take toggle to the DSK on that output.
    /// </summary>
    private static void OutputIndexChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      OverlayControl overlayControl = dependencyObject as OverlayControl;
      if (overlayControl != null)
      {
        DSKControl dskControl = overlayControl.DSK_Control;
        if (dskControl != null)
        {
          // The gear popup's DSK settings are this overlay's output's.
          dskControl.OutputIndex = overlayControl.OutputIndex;
          if (dskControl.ViewModel != null)
            dskControl.ViewModel.RefreshBindingsToModel();
        }

        overlayControl.UpdateBindings();
      }
    }

    //// -------------------------------------------------------------------

    public OverlayControl()
    {
      // When the application is not an App, or has no model, the overlay and frame buffer objects
      // stay null and UpdateBindings returns without binding.
      m_App = Application.Current as App;
      if (m_App != null)
      {
        if (m_App.Model != null)
        {
          m_overlays = m_App.Model.GetOverlays();
          m_frameBuffers = m_App.Model.GetFrameBuffers();
        }
        if (m_App.Controller != null)
        {
          m_switcherController = m_App.Controller.GetSwitcherConfig();
        }
      }

      // Init controls.
      InitializeComponent();

      // Init bindings.
      UpdateBindings();

      // The network input panel asks to close through this event, and the handler closes the popup
      // that hosts it.
      NetInputConfig_Panel.RequestCloseEvent += OnCloseConfigureNetworkInput;

      // Listen for preview to program event.
      if (m_App != null && m_App.Controller != null)
      {
        // The handler only queues its work on the dispatcher, so the refresh runs after the push's
        // own handlers have returned.
        m_App.Controller.EventPreviewToProgramDone += new EventHandler<PushToProgramDoneEventArgs>(OnPreviewToProgramDone);
      }
    }

    public DSKViewModel ViewModel
    {
      get
      {
        return m_ViewModel;
      }
    }

    // UI Binding: DSK label text
    public string DSKLabel
    {
      set
      {
        SetValue(DSKLabelProperty, value);
      }
      get
      {
        return (string)GetValue(DSKLabelProperty);
      }
    }

    // UI Binding: output index
    public int OutputIndex
    {
      set
      {
        SetValue(OutputIndexProperty, value);
      }
      get
      {
        return (Int32)GetValue(OutputIndexProperty);
      }
    }

    /// <summary>
    /// Can run on every load, but the shortcut and view model guards below make the set-up happen
    /// once.
    /// </summary>
    private void OnLoaded(object sender, EventArgs e)
    {
      // Detect if (Viusal Studio) desinger is the one that invoked the load event.
      //  If so, we abort setting model and populating popup lists.
      bool inDesigner = DesignerProperties.GetIsInDesignMode(this);
      if (inDesigner)
      {
        return;
      }

      // The name starts empty, so the first load builds it from the one-based output number:
      // output 0 gives "dsk1_source_select".
      if (string.IsNullOrEmpty(m_selectSourceShortcutName))
      {
        m_selectSourceShortcutName = string.Format("dsk{0}_source_select", (OutputIndex + 1));
        Shortcuts.GetShortcuts().AttachToShortcut(m_selectSourceShortcutName,
                                  new EventHandler<ShortcutEventArgs>(HandleSelectSourceShortcut));
      }

      if (m_ViewModel == null)
      {
        // Set up model if model has not been already set.
        
        App app = Application.Current as App;
        if (app != null)
        {
          var model = app.Model;
          if (model != null)
          {
            m_ViewModel = new DSKViewModel(model.GetOverlays(), OutputIndex);
          }
        }

        // Any combo selection change that the set-up or the refresh causes reaches OnSetDSKSources
        // with the count above zero, so it is not sent to macros as if the user had picked it.
        m_indirectSourceChangeCount++;
        SetUpDskSources();
        if (m_ViewModel != null)
        {
          m_ViewModel.RefreshBindingsToModel();
          // Subscribed only after the first refresh, so the later model changes are what move the
          // combo selection.
          m_ViewModel.SourceChanged += new System.EventHandler(HandleDSKSourceChanged);
        }
        m_indirectSourceChangeCount--;       

        // The gear popup's DSKControl makes its view model now, not first when the popup opens: the DSK and Auto
        // buttons run its commands.
        DSK_Control.RaiseEvent(new RoutedEventArgs(LoadedEvent));
      }
    }

    /// <summary>
    /// Keeps the picker showing whatever source the model now holds.
    /// </summary>
    private void HandleDSKSourceChanged(Object sender, EventArgs e)
    {
      UpdateDskSourcesSelectedIndex();
    }

    // Keep preview and program sides in synch.
    private void OnPreviewToProgramDone(object sender, EventArgs e)
    {
      // Refreshes run in order: the popup controls first, then this overlay's view model (counted
      // as an indirect change), the picker selection, the take toggle binding, and the other
      // output item's enabled binding.
      Application.Current.Dispatcher.BeginInvoke(
              DispatcherPriority.Normal,
              new Action(() =>
              {
                if (DSK_Control != null && DSK_Control.ViewModel != null)
                {
                  DSK_Control.ViewModel.RefreshBindingsToModel();
                }
                if (NetInputConfig_Panel != null && NetInputConfig_Panel.ViewModel != null)
                {
                  NetInputConfig_Panel.ViewModel.RefreshBindingsToModel();
                }

                if (m_ViewModel != null)
                {
                  m_indirectSourceChangeCount++;
                  m_ViewModel.RefreshBindingsToModel();
                  m_indirectSourceChangeCount--;
                }

                UpdateDskSourcesSelectedIndex();             
                UpdateBindings();
                if (m_OutputMenu != null)
                {
                  UpdateOutputSourceBindings(m_OutputMenu);
                }
              }));
    }

    /// <summary>
    /// Relies on DSK_Control's view model existing, which the Loaded event raised in the load
    /// handler provides.
    /// </summary>
    private void OnClick_AutoButton(object sender, RoutedEventArgs e)
    {
      DSK_Control.ViewModel.PerformAutoCmd.Execute(null);
    }

    /// <summary>
    /// The click has already flipped IsChecked locally; UpdateTarget puts it back to the fader
    /// state, since the binding never writes to the model. The chosen command then changes the
    /// fader: Auto when a fade is set, otherwise Take.
    /// </summary>
    private void OnDSKButtonClicked(object sender, RoutedEventArgs e)
    {
      var button = sender as ToggleButton;
      if (button == null)
        return;

      var bindingExpr = button.GetBindingExpression(OnyxToggleButton.IsCheckedProperty);
      if (bindingExpr == null)
      {
        return;
      }

      bindingExpr.UpdateTarget();
      if (DSK_Control.ViewModel.IsFadeOn)
      {
        DSK_Control.ViewModel.PerformAutoCmd.Execute(null);
      }
      else
      {
        DSK_Control.ViewModel.PerformTakeCmd.Execute(null);
      }

    }

    /// <summary>
    /// The parent menu item's Tag gives the buffer's list index, and SelectFile takes it one
    /// higher: InstanceNum 0 selects file slot 1. The event is marked handled even when nothing was
    /// selected, which stops it from routing further up.
    /// </summary>
    private void OnBufferMenusBrowseButtonClicked(object sender, MouseButtonEventArgs e)
    {
      Button button = sender as Button;
      if (button == null)
        return;

      ObservableCollection<FrameBufferModel> buffers = m_frameBuffers.FrameBufferInputs;
      MenuItem parentItem = UiUtils.GetVisualParent<MenuItem>(button);
      if (parentItem != null)
      {
        DSKSource source = CvtDSKSource.ConvertFromString(parentItem.Tag.ToString());
        if (source.Type == DSKSource.TypeEnum.FrameBuffer)
        {
          int index = source.InstanceNum;
          if ((index >= 0) && (index < buffers.Count))
          {
            // FrameBuffer 0 is always off.
            index += 1;

            m_frameBuffers.SelectFile(index);
          }
        }
      }
      e.Handled = true;
    }

    /// <summary>
    /// Clears a buffer by triggering the "framebuffer_clear" shortcut with the buffer's
    /// BufferNumber, not its list index; the event is marked handled only when the index is in
    /// range.
    /// </summary>
    private void OnBufferMenuItemClosed(object sender, MouseButtonEventArgs e)
    {
      Button button = sender as Button;
      if (button == null)
        return;

      ObservableCollection<FrameBufferModel> buffers = m_frameBuffers.FrameBufferInputs;
      MenuItem parentItem = UiUtils.GetVisualParent<MenuItem>(button);
      if (parentItem != null)
      {
        DSKSource source = CvtDSKSource.ConvertFromString(parentItem.Tag.ToString());
        if (source.Type == DSKSource.TypeEnum.FrameBuffer)
        {
          int index = source.InstanceNum;
          if ((index >= 0) && (index < buffers.Count))
          {
            // Broadcast source disconnect event, which will clear the image
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.SetValue("index", buffers[index].BufferNumber);
            Shortcuts.GetShortcuts().TriggerShortcut("framebuffer_clear", args);

            e.Handled = true;
          }
        }
      }
    }

    /// <summary>
    /// Closes the source dropdown, measures the panel at unlimited size to get its desired size,
    /// and places the popup so that it is centred in the primary display's working area.
    /// </summary>
    private void OnConfigureNetworkInput(object sender, MouseButtonEventArgs e)
    {
      DskSources_Combo.ThePopup.IsOpen = false;

      NetInputConfig_Panel.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

      System.Drawing.Rectangle rect = DisplayManager.PrimaryDisplay.WorkingArea;

      // Working area values are integers, so halving them truncates: with Left 0, Width 1920 and a
      // panel 400 wide, spx = 0 + 960 - 200 = 760.
      double spx = rect.Left + (rect.Width / 2) - (NetInputConfig_Panel.DesiredSize.Width / 2);
      double spy = rect.Top + (rect.Height / 2) - (NetInputConfig_Panel.DesiredSize.Height / 2);

      // now we know the point we wish to palce at the center of the primary screen
      NetInputConfig_Popup.Placement = PlacementMode.Absolute;
      NetInputConfig_Popup.PlacementRectangle = new Rect(spx, spy, 0, 0);
      NetInputConfig_Popup.IsOpen = true;
    }

    private void OnDisconnectNetworkInput(object sender, MouseButtonEventArgs e)
    {
    }

    private void OnCloseConfigureNetworkInput(object sender, EventArgs e)
    {
      NetInputConfig_Popup.IsOpen = false;
    }

    private void DskSources_Combo_SelectedItemChanged(object sender, EventArgs e)
    {
      var hc = sender as HierarchicalCombo;
      if (hc == null)
        return;

      OnSetDSKSources(hc);
    }

    /// <summary>
    /// This method that takes care of populating all dsk sources in the popup dialogue
    /// </summary>
    private void SetUpDskSources()
    {
      // Item order sets the menu order. One DSKSource is reused for all items; each Tag takes its
      // own string from ConvertToString before the next mutation, so later changes don't alter
      // earlier tags.
      HierarchicalCombo hc = DskSources_Combo;
      if ( hc == null )
        return;

      App app = Application.Current as App;
      if ( app == null )
        return;

      MainWindow mainWindow = app.MainWindow as MainWindow;
      if ( mainWindow == null )
        return;

      DSKSource source = new DSKSource();
      source.InstanceNum = -1;

      //CameraAuxes
      m_CameraCategoryMenuItem = hc.AddCategory("Cameras");
      source.Type = DSKSource.TypeEnum.LiveCamera;
      // Needs InputPreviewModels to hold at least NumRecordedInputs entries.
      for (int i = 0; i < mainWindow.NumRecordedInputs; i++)
      {
        source.InstanceNum = i;
        string cameraName = mainWindow.InputPreviewModels[i].Name;
        MenuItem ddlMenuItem = hc.AddMenuItem(cameraName, m_CameraCategoryMenuItem);

        ddlMenuItem.Tag = CvtDSKSource.ConvertToString(source); // store tuple into menuitem tag.
        ddlMenuItem.MaxWidth = 150;

        this.UpdateCameraHeaderBinding(ddlMenuItem, mainWindow.InputPreviewModels[i]);
      }

      //Playback
      {
        m_PreviewCategoryMenuItem = hc.AddCategory("Clip List Preview");
        string headerString = "PVW {0}";
        source.Type = DSKSource.TypeEnum.LowRezPlayback;
        for (int i = 0; i < mainWindow.NumRecordedInputs; i++)
        {
          source.InstanceNum = i;
          string cameraName = mainWindow.InputPreviewModels[i].Name;
          MenuItem ddlMenuItem = hc.AddMenuItemWithFormatting(cameraName, m_PreviewCategoryMenuItem, headerString);

          ddlMenuItem.Tag = CvtDSKSource.ConvertToString(source); // store tuple into menuitem tag.
          ddlMenuItem.MaxWidth = 150;

          this.UpdateCameraHeaderBinding(ddlMenuItem, mainWindow.InputPreviewModels[i]);
        }

        // The preview category is shown only when ThumbsPreviewFeature is true; it is still filled
        // either way.
        m_PreviewCategoryMenuItem.Visibility = (m_switcherController.ThumbsPreviewFeature == true)
            ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
      }

      // FrameBuffers
      ObservableCollection<FrameBufferModel> frameBuffers = m_frameBuffers.FrameBufferInputs;
      // With no buffer list, the buffer, network, output and black items are not added, and the
      // selection is not synced.
      if (frameBuffers == null)
      {
        return;
      }

      // Buffer section
      m_frameBuffers.AttachToShortcuts();
      m_BuffersCatagoryMenuItem = hc.AddCategory("Buffer");
      source.Type = DSKSource.TypeEnum.FrameBuffer;

      for (int i = 0; i < frameBuffers.Count; i++)
      {
        string frameBufferName = frameBuffers[i].DisplayName;
        // The item below is still added with the old, empty name; the header binding set later
        // replaces it with the loaded DisplayName.
        if (String.IsNullOrEmpty(frameBufferName))
        {
          frameBuffers[i].DisplayName = SessionHandler.GetSessionHandler().GetAttribute("display_name", string.Format("FrameBuffer_Names_{0}", i));
        }
        source.InstanceNum = i;
        MenuItem ddlMenuItem = hc.AddMenuItem(frameBufferName, m_BuffersCatagoryMenuItem);
        ddlMenuItem.Tag = CvtDSKSource.ConvertToString(source); // store tuple into menuitem tag.
        ddlMenuItem.IsCheckable = false;
        ddlMenuItem.Style = Resources["FrameBufferMenu"] as Style;

        this.UpdateFrameBufferHeaderBinding(ddlMenuItem, frameBuffers[i]);

        // Every buffer watches the same folder, the one stored for the Location8 shortcut type.
        frameBuffers[i].WatchFolder = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Location8);
      }

      // The single items that follow all use instance 0.
      source.InstanceNum = 0;

      //Network Inputs
      source.Type = DSKSource.TypeEnum.NetInputs;
      MenuItem networkItem = hc.AddMenuItem("Network Input", true);

      networkItem.Tag = CvtDSKSource.ConvertToString(source); // store tuple into menuitem tag.
      networkItem.IsCheckable = false;
      networkItem.Style = Resources["NetworkInputMenu"] as Style;

      // Output
      source.Type = DSKSource.TypeEnum.Output;
      // The item names the other output: output 0 shows "Output B", and any other index shows
      // "Output A".
      m_OutputMenu = ( (OutputIndex == 0) ? hc.AddMenuItem("Output B", true)
                       : hc.AddMenuItem("Output A", true) );
      m_OutputMenu.Tag = CvtDSKSource.ConvertToString(source); // store tuple into menuitem tag.
      UpdateOutputSourceBindings(m_OutputMenu);

      // Black
      source.Type = DSKSource.TypeEnum.Black;
      MenuItem ddlMenuItem3 = hc.AddMenuItem("Black", true);
      ddlMenuItem3.Tag = CvtDSKSource.ConvertToString(source); // store tuple into menuitem tag.

      // Selects the item matching the model's current source, now that every tag exists.
      UpdateDskSourcesSelectedIndex();
    }


    /// <summary>
    /// This method that takes care of calling command to set DSK source in the dataModel
    /// </summary>
    private void HandleSelectSourceShortcut(object sender, ShortcutEventArgs e)
    {
      // Sets the view model directly, without going through the combo, so nothing is sent back to
      // macros from here.
      string source = e.Value as string;
      if (!string.IsNullOrEmpty(source))
      {
        m_ViewModel.Source = source;
      }
    }

    /// <summary>
    /// Takes the source string from the selected menu item's Tag or, when a collection item such as
    /// a network input is picked, builds a NetInputs source whose instance is that item's index.
    /// </summary>
    private void OnSetDSKSources(HierarchicalCombo combo)
    {
      if (m_ViewModel != null)
      {
        string source = null;

        if (combo.SelectedItem != null)
        {
          source = combo.SelectedItem.Tag as string;
        }
        else if (combo.SelectedCollectionItem != null)
        {
          DSKSource dskSource = new DSKSource();

          dskSource.Type = DSKSource.TypeEnum.NetInputs;
          dskSource.InstanceNum = combo.SelectedCollectionItemIndex;

          source = CvtDSKSource.ConvertToString(dskSource);
        }

        if (source == null)
        {
          return;
        }

        // Set model's source.
        m_ViewModel.Source = source;

        // Only picks made directly in the combo are sent to macros; the shortcut state records the
        // source in both cases.
        if (m_indirectSourceChangeCount == 0)
        {
          ShortcutEventArgs args = new ShortcutEventArgs(m_selectSourceShortcutName, source);

          Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
        }
        // register with the new source
        Shortcuts.GetShortcuts().SetState(m_selectSourceShortcutName, source);
      }

      if (DskSourceChanged != null)
      {
        DskSourceChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Turns the DSK's source into the same string format as the Tags; when no item matches,
    /// FindValue gives -1 and the current selection is kept.
    /// </summary>
    private void UpdateDskSourcesSelectedIndex()
    {
      DSKModel dskModel = m_overlays.GetDSKOnOutput(OutputIndex);
      if (dskModel != null)
      {
        string sourceString = CvtDSKSource.ConvertToString(dskModel.Source);

        int index = DskSources_Combo.FindValue(sourceString);
        if (index > -1)
        {
          DskSources_Combo.SelectedIndex = index;
        }
      }
    }

    // ======================== Bindings ===========================

    // Set up the bindings between ui controls and the model
    private void UpdateBindings()
    {
      // Don't continue if we don't have a model object.
      if (m_overlays == null)
      {
        return;
      }

      // TwoWay with an Explicit trigger means values flow back only on UpdateSource, and the
      // converter's ConvertBack gives UnsetValue, so the toggle never writes to the fader.
      Binding b = new Binding("State");
      b.Source = this.m_overlays.GetDSKOnOutput(OutputIndex).Fader;
      b.Converter = Convert_FaderStateToTakeOn.Instance;
      b.Mode = BindingMode.TwoWay;
      b.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
      BindingOperations.SetBinding(this.DSK_Action, ToggleButton.IsCheckedProperty, b);


    }

    //Binding to disable the output area on the respective menu.
    private void UpdateOutputSourceBindings(FrameworkElement control)
    {
      // The output item's enabled state follows the other output's DSK source: output 0 watches
      // output 1, and any other index watches output 0.
      Binding b = new Binding("Source");
      b.Source = (OutputIndex == 0) ? m_overlays.GetDSKOnOutput(1) : m_overlays.GetDSKOnOutput(0);
      b.Mode = BindingMode.TwoWay;
      b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
      b.Converter = Convert_IsOutputMenuEnabled.Instance;

      control.SetBinding(MenuItem.IsEnabledProperty, b);
    }

    /// <summary>
    /// The header shows DisplayName through a converter that also receives the buffer's number, and
    /// it updates as the name changes.
    /// </summary>
    private void UpdateFrameBufferHeaderBinding(MenuItem control, FrameBufferModel model)
    {
      Binding b = new Binding("DisplayName");
      b.Source = model;
      b.Mode = BindingMode.TwoWay;
      b.Converter = Convert_FrameBufferHeader.Instance;
      b.ConverterParameter = model.BufferNumber;
      b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

      control.SetBinding(MenuItem.HeaderProperty, b);
    }

    /// <summary>
    /// No converter is set, so the camera item's header is the preview's Name exactly, updated one
    /// way.
    /// </summary>
    private void UpdateCameraHeaderBinding(MenuItem control, PreviewWindowModel preview)
    {
      Binding b = new Binding("Name");
      b.Source = preview;
      b.Mode = BindingMode.OneWay;
      b.Converter = null;
      b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

      control.SetBinding(MenuItem.HeaderProperty, b);
    }

    /// <summary>
    /// Checks a category item when the view model's source is of that category's type; it does
    /// nothing without a view model, and it skips categories not yet built.
    /// </summary>
    private void UpdateBindingsForParentMenuItemCheckMarks()
    {
      if (ViewModel == null)
      {
        return;
      }

      // Set the check mark for top-level menu items.
      if (m_CameraCategoryMenuItem != null)
      {
        UpdateParentMenuItemCheckMarkBinding(m_CameraCategoryMenuItem,
                                             DSKSource.TypeEnum.LiveCamera);
      }

      if (m_PreviewCategoryMenuItem != null)
      {
        UpdateParentMenuItemCheckMarkBinding(m_PreviewCategoryMenuItem,
                                             DSKSource.TypeEnum.LowRezPlayback);
      }

      if (m_BuffersCatagoryMenuItem != null)
      {
        UpdateParentMenuItemCheckMarkBinding(m_BuffersCatagoryMenuItem, 
                                             DSKSource.TypeEnum.FrameBuffer);
      }
    }

    private void UpdateParentMenuItemCheckMarkBinding(MenuItem control,
                                                      DSKSource.TypeEnum match)
    {
      Binding b = new Binding("Source");
      b.Source = ViewModel;
      b.Mode = BindingMode.OneWay;
      b.Converter = Convert_DSKSourceIsType.Instance;
      b.ConverterParameter = match;

      control.SetBinding(MenuItem.IsCheckedProperty, b);
    }

    /// <summary>
    /// A counter rather than a flag, so bracketed sections may nest; above zero means the current
    /// source change comes from the model, not the user.
    /// </summary>
    private int m_indirectSourceChangeCount;
    private App m_App;
    private Overlays m_overlays;
    private SwitcherConfig m_switcherController;
    private DSKViewModel m_ViewModel;
    private MenuItem m_OutputMenu;
    private MenuItem m_CameraCategoryMenuItem;
    private MenuItem m_PreviewCategoryMenuItem;
    private MenuItem m_BuffersCatagoryMenuItem;
    private FrameBuffers m_frameBuffers;
    private const int NUM_BUFFER_INPUTS = 8;
    /// <summary>
    /// Empty until the first load builds the per-output shortcut name.
    /// </summary>
    private string m_selectSourceShortcutName = "";
  }

    /// <summary>
    /// Shows the take toggle as on while the fader is On or FadingOff, and as off in every other
    /// state.
    /// </summary>
    public class Convert_FaderStateToTakeOn : System.Windows.Data.IValueConverter
    {
        private Convert_FaderStateToTakeOn()
        {
        }

        public static Convert_FaderStateToTakeOn Instance
        {
            get { return ms_instance; }
        }

        public object Convert(object value, System.Type TargetType,
                              object param, System.Globalization.CultureInfo Culture)
        {
            // A null value becomes the enum's zero value; a value of any other type makes the
            // unboxing throw.
            FaderState state = ((FaderState?)value).GetValueOrDefault();
            return (FaderState.On == state) || (FaderState.FadingOff == state);
        }

        public object ConvertBack(object value, Type TargetType,
                                  object param, System.Globalization.CultureInfo Culture)
        {
            // Returns UnsetValue so the bound fader state is never written from the toggle.
            return System.Windows.DependencyProperty.UnsetValue;
        }

        private static Convert_FaderStateToTakeOn ms_instance =
            new Convert_FaderStateToTakeOn();
    }

}
