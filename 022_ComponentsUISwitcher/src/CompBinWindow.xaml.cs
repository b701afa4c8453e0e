/*
 * A click-away popup window that shows the comp bins of a SwitcherViewModel in a list. Picking a
 * bin loads it, and the speed combo sets the transition speed, capped at 30 displayed units.
 * Per-bin commands raise browse, configure, clear and alias-edit events. Activation, selection,
 * speed edits, context-menu closes and every command each ask for mouse capture through one shared
 * deferred action, and ContextMenuOpened holds those requests back while the list's menu is open.
 * Layout and button options are dependency properties with defaults, and the ViewModel setter
 * wires the list's data and item menus.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using Components.UI.Controls;
using Components.UI.Services;
using Components.UI.VideoControls;
using Components.UI.WindowedControls;
using Framework.UI;
using Framework.UI.Commands;

namespace Components.UI.Switcher
{
  public partial class CompBinWindow : ClickAwayWindow
  {
    /// <summary>
    /// Filled by SpeedComboInitialized from its sender, so it is null until that event fires;
    /// TransitionSpeedSlider_TimeChanged checks for that before rebinding.
    /// </summary>
    public SpeedComboControl TransitionSpeedSlider;
    private SwitcherViewModel _viewModel;
    /// <summary>
    /// Every capture request is routed through this single action via SetMouseCapture rather than
    /// capturing straight away.
    /// </summary>
    private DeferredAction _deferMouseCaptureAction;
    /// <summary>
    /// True from the list's ContextMenuOpening until its ContextMenuClosing. While it is set,
    /// selection changes and slider capture loss do not ask for capture.
    /// </summary>
    private bool ContextMenuOpened;
    /// <summary>
    /// Browse, Configure and AliasEditFinished raise their event with the command parameter when it
    /// has a subscriber. A ClearClicked subscriber replaces the built-in clear entirely.
    /// </summary>
    public event Action<object> BrowseClicked;
    public event Action<object> ConfigureClicked;
    public event Action<object> ClearClicked;
    public event Action<object> AliasEdited;

    /// <summary>
    /// SetOwner runs right after InitializeComponent, so Application.Current.MainWindow must
    /// already exist when this window is constructed.
    /// </summary>
    public CompBinWindow()
    {
      InitializeComponent();
      ShowInTaskbar = false;
      TheItemsControl.SelectionChanged += TheItemsControl_SelectionChanged;
      SetOwner();
      _deferMouseCaptureAction = DeferredAction.Create(() =>
                                                       {
                                                         // If any Window, this one included, already holds
                                                         // the mouse, capture is left alone. Otherwise the
                                                         // window captures with SubTree mode, so its child
                                                         // controls still receive input.
                                                         if (!(Mouse.Captured is Window))
                                                         {
                                                           Mouse.Capture(this, CaptureMode.SubTree);
                                                         }
                                                       });
      TheItemsControl.ContextMenuOpening += TheItemsControl_ContextMenuOpening;
      TheItemsControl.ContextMenuClosing += TheItemsControl_ContextMenuClosing;
    }

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);
      // Every activation asks for capture again, because activation can follow a capture loss.
      SetMouseCapture();
    }

    private void TheItemsControl_ContextMenuClosing(object sender, ContextMenuEventArgs e)
    {
      // Closing the menu asks for the capture that selection changes skipped while the menu was
      // open.
      SetMouseCapture();
      ContextMenuOpened = false;
    }

    private void TheItemsControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      ContextMenuOpened = true;
    }

    /// <summary>
    /// Sets the WPF Owner to the main window, then overwrites the non-public _ownerHandle field of
    /// Window by reflection. The handle comes from GetSwitcherHandle when the main window
    /// implements IHasSwitcherHwnd, otherwise from the main window's HWND.
    /// </summary>
    private void SetOwner()
    {
      Owner = Application.Current.MainWindow;

      var handle = IntPtr.Zero;
      var iHasSwitcherHwnd = Application.Current.MainWindow as ControlsHelper.IHasSwitcherHwnd;
      if (iHasSwitcherHwnd != null)
      {
        handle = iHasSwitcherHwnd.GetSwitcherHandle();
      }
      else
      {
        handle = new WindowInteropHelper(Application.Current.MainWindow).Handle;
      }

      // A zero handle, as WindowInteropHelper returns before the window's HWND exists, leaves the
      // field and the plain Owner untouched. InvokeMember throws if Window has no such field.
      if (handle != IntPtr.Zero)
      {
        typeof(Window).InvokeMember("_ownerHandle", System.Reflection.BindingFlags.Instance
                                                    | System.Reflection.BindingFlags.Public
                                                    | System.Reflection.BindingFlags.NonPublic
                                                    | System.Reflection.BindingFlags.SetField, null, this, new object[] { handle });
      }
    }

    private void TheItemsControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Skipped while the context menu is open, so the deferred capture cannot run while the menu
      // is showing.
      if (ContextMenuOpened == false)
      {
        SetMouseCapture();
      }

      // A pick loads that bin (1-based), as the show tab's does, in one batch of changes; the
      // selection is then cleared so the same bin can be picked again (that clearing loads nothing).
      if (TheItemsControl.SelectedIndex < 0) return;
      var shortcuts = Shortcuts.Shortcuts.GetShortcuts();
      shortcuts.TriggerShortcut(Shortcuts.Delegate.SWITCHER_BEGIN_CHANGES, new Shortcuts.ShortcutEventArgs(), true);
      shortcuts.TriggerShortcut(ViewModel.ShortcutPrefix + "_load_compbin", TheItemsControl.SelectedIndex + 1);
      shortcuts.TriggerShortcut(Shortcuts.Delegate.SWITCHER_FINISH_CHANGES, new Shortcuts.ShortcutEventArgs(), true);
      // Setting -1 raises SelectionChanged again. That pass requests capture and then stops at the
      // index check above.
      TheItemsControl.SelectedIndex = -1;
    }

    /// <summary>
    /// Wired as the speed combo's Initialized handler. The sender must be a SpeedComboControl, or
    /// the next line dereferences null.
    /// </summary>
    private void SpeedComboInitialized(object sender, EventArgs e)
    {
      TransitionSpeedSlider = sender as SpeedComboControl;
      TransitionSpeedSlider.LostMouseCapture += TransitionSpeedSlider_LostMouseCapture;
    }

    private void TransitionSpeedSlider_LostMouseCapture(object sender, MouseEventArgs e)
    {
      // Once the slider releases the mouse, the window takes it back unless the context menu is
      // open.
      if (ContextMenuOpened == false)
      {
        SetMouseCapture();
      }
    }

    private void TransitionSpeedSlider_TimeChanged(object sender, TimeDisplayChangedEventArgs e)
    {
      var ctrl = sender as SpeedComboControl;
      if (ctrl == null) return;

      // Caps the displayed value at 30. With DisplayMultiplier 2 and Seconds 20, 40 exceeds 30, so
      // Seconds becomes 15. This pass then returns without saving.
      if (ctrl.Seconds * ctrl.DisplayMultiplier > 30)
      {
        ctrl.Seconds = 30 / ctrl.DisplayMultiplier;
        return;
      }

      if (ViewModel == null) return;

      // Stores the new speed in the view model. The slider is then bound one-way to
      // CompSpeed.Value, replacing any earlier binding or local value, so later pane changes reach
      // the slider.
      ViewModel.SetCompSpeed(ctrl.Seconds);

      if (TransitionSpeedSlider != null)
        TransitionSpeedSlider.SetBinding(SpeedComboControl.SecondsProperty, new Binding("Value")
                                                                            {
                                                                              Source = ViewModel.TheSwitcherPaneData.CompSpeed,
                                                                              Mode = BindingMode.OneWay
                                                                            });

      // No capture is requested while a TimeCodeDisplay holds the mouse, so that display keeps its
      // capture.
      if (Mouse.Captured is TimeCodeDisplay == false)
      {
        SetMouseCapture();
      }
      // Runs after each speed change that passes the cap and the null check.
      ViewModel.DeferSaveToPreset();
    }

    private void SetMouseCapture()
    {
      // Capture happens 55.5 ms later through the shared action, not inside the event that asked
      // for it.
      _deferMouseCaptureAction.Defer(TimeSpan.FromMilliseconds(55.5));
    }

    /// <summary>
    /// Registered without change callbacks or validation, so any int is accepted; both BinRows and
    /// BinColumns default to 3, giving a 3 by 3 grid.
    /// </summary>
    public int BinRows
    {
      get { return (int)GetValue(BinRowsProperty); }
      set { SetValue(BinRowsProperty, value); }
    }

    // Using a DependencyProperty as the backing store for BinRows.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty BinRowsProperty =
      DependencyProperty.Register("BinRows", typeof(int), typeof(CompBinWindow), new PropertyMetadata(3));

    public int BinColumns
    {
      get { return (int)GetValue(BinColumnsProperty); }
      set { SetValue(BinColumnsProperty, value); }
    }

    // Using a DependencyProperty as the backing store for BinColumns.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty BinColumnsProperty =
      DependencyProperty.Register("BinColumns", typeof(int), typeof(CompBinWindow), new PropertyMetadata(3));

    /// <summary>
    /// HasComboAddButton, HasComboClearButton, HasComboConfigureButton, ShowBinItemSelection and
    /// ClosePopupOnClick all default to true. Nothing in this class reads them.
    /// </summary>
    public bool HasComboAddButton
    {
      get { return (bool)GetValue(HasComboAddButtonProperty); }
      set { SetValue(HasComboAddButtonProperty, value); }
    }

    // Using a DependencyProperty as the backing store for HasComboAddButton.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty HasComboAddButtonProperty =
      DependencyProperty.Register("HasComboAddButton", typeof(bool), typeof(CompBinWindow), new PropertyMetadata(true));

    public bool HasComboClearButton
    {
      get { return (bool)GetValue(HasComboClearButtonProperty); }
      set { SetValue(HasComboClearButtonProperty, value); }
    }

    // Using a DependencyProperty as the backing store for HasComboClearButton.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty HasComboClearButtonProperty =
      DependencyProperty.Register("HasComboClearButton", typeof(bool), typeof(CompBinWindow), new PropertyMetadata(true));

    public bool HasComboConfigureButton
    {
      get { return (bool)GetValue(HasComboConfigureButtonProperty); }
      set { SetValue(HasComboConfigureButtonProperty, value); }
    }

    // Using a DependencyProperty as the backing store for HasComboConfigureButton.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty HasComboConfigureButtonProperty =
      DependencyProperty.Register("HasComboConfigureButton", typeof(bool), typeof(CompBinWindow), new PropertyMetadata(true));

    public bool ShowBinItemSelection
    {
      get { return (bool)GetValue(ShowBinItemSelectionProperty); }
      set { SetValue(ShowBinItemSelectionProperty, value); }
    }

    // Using a DependencyProperty as the backing store for ShowBinItemSelection.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty ShowBinItemSelectionProperty =
      DependencyProperty.Register("ShowBinItemSelection", typeof(bool), typeof(CompBinWindow), new PropertyMetadata(true));

    public bool ClosePopupOnClick
    {
      get { return (bool)GetValue(ClosePopupOnClickProperty); }
      set { SetValue(ClosePopupOnClickProperty, value); }
    }

    // Using a DependencyProperty as the backing store for ClosePopupOnClick.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty ClosePopupOnClickProperty =
      DependencyProperty.Register("ClosePopupOnClick", typeof(bool), typeof(CompBinWindow), new PropertyMetadata(true));

    /// <summary>
    /// The default bin item size is 200 by 113.
    /// </summary>
    public double BinItemWidth
    {
      get { return (double)GetValue(BinItemWidthProperty); }
      set { SetValue(BinItemWidthProperty, value); }
    }

    // Using a DependencyProperty as the backing store for BinItemWidth.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty BinItemWidthProperty =
      DependencyProperty.Register("BinItemWidth", typeof(double), typeof(CompBinWindow), new PropertyMetadata(200.00));

    public double BinItemHeight
    {
      get { return (double)GetValue(BinItemHeightProperty); }
      set { SetValue(BinItemHeightProperty, value); }
    }

    // Using a DependencyProperty as the backing store for BinItemHeight.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty BinItemHeightProperty =
      DependencyProperty.Register("BinItemHeight", typeof(double), typeof(CompBinWindow), new PropertyMetadata(113.00));

    /// <summary>
    /// Defaults to false and is not read anywhere in this class.
    /// </summary>
    public bool SpecialKeyBoardFocusOn
    {
      get { return (bool)GetValue(SpecialKeyBoardFocusOnProperty); }
      set { SetValue(SpecialKeyBoardFocusOnProperty, value); }
    }

    // Using a DependencyProperty as the backing store for SpecialKeyBoardFocusOn.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty SpecialKeyBoardFocusOnProperty =
      DependencyProperty.Register("SpecialKeyBoardFocusOn", typeof(bool), typeof(CompBinWindow), new PropertyMetadata(false));

    /// <summary>
    /// The setter requires a non-null value whose TheSwitcherPaneData.CompSpeed is set, since it
    /// reads the speed straight away. The list and ThreesCompany share it as their DataContext.
    /// </summary>
    public SwitcherViewModel ViewModel
    {
      get
      {
        return _viewModel;
      }
      set
      {
        _viewModel = value;
        TheItemsControl.DataContext = _viewModel;
        SpeedCombo.Seconds = ViewModel.TheSwitcherPaneData.CompSpeed.Value;
        // Every set adds another Loaded handler, so setting the view model twice hooks each item's
        // menu twice. Setting it after the list has loaded hooks nothing until the list loads
        // again.
        TheItemsControl.Loaded += (s, e) =>
                                  {
                                    // Each item must be a CompDataItem or Cast throws. Items with
                                    // no generated container yet get null from ContainerFromItem
                                    // and no hook.
                                    TheItemsControl.Items.Cast<CompDataItem>().ForEach(cbi =>
                                                                                       {
                                                                                         var listItem = TheItemsControl.ItemContainerGenerator.ContainerFromItem(cbi) as ListViewItem;
                                                                                         if (listItem != null)
                                                                                         {
                                                                                           listItem.ContextMenuClosing += (ss, ee) =>
                                                                                                                          {
                                                                                                                            // This action sets the capture to one of the child control.  So it could fail if trying to capture the non-child
                                                                                                                            // controls such as the speed combo.  However, the speed combo does not get initialized at the loading of the item event.
                                                                                                                            // Anyhow, we schedule the defer action to set capture 
                                                                                                                            SetMouseCapture();
                                                                                                                          };
                                                                                         }
                                                                                       });
                                  };
        ThreesCompany.DataContext = _viewModel;
      }
    }

    /// <summary>
    /// Each read builds a new command that calls Clear with the command parameter. The other
    /// command properties below work the same way.
    /// </summary>
    public ICommand ClearCommand
    {
      get { return new DelegateCommandWithParameter(Clear); }
    }

    /// <summary>
    /// With a subscriber, only the event is raised and no capture is requested here. Otherwise, a
    /// parameter that is not an IBinDataItem is ignored, and a bin item is cleared before capture
    /// is requested.
    /// </summary>
    private void Clear( object sender )
    {
      if (ClearClicked != null)
      {
        ClearClicked(sender);
        return;
      }

      var item = sender as IBinDataItem;
      if (item == null) return;
      item.Clear();
      SetMouseCapture();
    }

    public ICommand BrowseCommand
    {
      get { return new DelegateCommandWithParameter(Browse); }
    }

    /// <summary>
    /// With or without a subscriber, capture is requested afterwards, as in Configure and
    /// AliasEditFinished.
    /// </summary>
    private void Browse( object sender )
    {
      if (BrowseClicked != null)
      {
        BrowseClicked(sender);
      }
      SetMouseCapture();
    }

    public ICommand ConfigureCommand
    {
      get { return new DelegateCommandWithParameter(Configure); }
    }

    private void Configure( object sender )
    {
      if (ConfigureClicked != null)
      {
        ConfigureClicked(sender);
      }
      SetMouseCapture();
    }

    public ICommand AliasEditFinishedCommand
    {
      get { return new DelegateCommandWithParameter(AliasEditFinished); }
    }

    private void AliasEditFinished( object sender )
    {
      if (AliasEdited != null)
      {
        AliasEdited(sender);
      }
      SetMouseCapture();
    }
  }
}
