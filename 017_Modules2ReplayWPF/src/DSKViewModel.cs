/*
 * Mirrors one downstream keyer's settings into dependency properties through two-way bindings. The
 * keyer is taken from the overlay set at a fixed output index. The class also wires that keyer's
 * shortcuts to reset, fade and speed-preset handlers. Once RefreshBindingsToModel has bound each
 * property to the model, every change except Source passes through OnDataChanged, which re-raises
 * DataChanged and may switch on positioning or crop. The Converter's DataModelChange flag is state
 * shared between the binding helpers and EnableCheckBoxes: SetBinding sets it,
 * RefreshSourceBindingToModel clears it, and EnableCheckBoxes does nothing while it is set. The
 * constructor also keeps the take shortcut's on/off state in step with the model's fader.
 */
namespace Modules2.Replay.WPF {
  using System;
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Data;
  using System.Windows.Input;

  using Components.UI.Shortcuts;

  public class DSKViewModel : DpRecorder {
    /// <summary>
    /// Invoked after every change to a property registered with OnDataChanged, with the view model
    /// as sender and a fresh copy of the change args.
    /// </summary>
    public DependencyPropertyChangedEventHandler DataChanged;
    /// <summary>
    /// Invoked with empty args whenever Source changes, whether it is set from code or pushed in by
    /// its binding.
    /// </summary>
    public EventHandler SourceChanged;
    /// <summary>
    /// Together with m_outputIndex this locates the model; Model asks it for the keyer on every
    /// read, so nothing is cached here.
    /// </summary>
    private Overlays m_overlays;
    private int m_outputIndex;

    private ExecuteShortcutCommand m_reset_position_cmd;
    private ExecuteShortcutCommand m_reset_crop_command;
    private ExecuteShortcutCommand m_auto_cmd;
    private ExecuteShortcutCommand m_take_cmd;

    /// <summary>
    /// Wraps the base Converter and is used only for the Source binding.
    /// </summary>
    private CvtDSKSource m_source_binding_converter;

    private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      DSKViewModel This = d as DSKViewModel;
      if (This.DataChanged != null) {
        // Re-fire the event to interested external listeners
        This.DataChanged(This, new DependencyPropertyChangedEventArgs(e.Property, e.OldValue, e.NewValue));
      }

      // Runs after external listeners have been told, so a DataChanged handler sees the change
      // before any switch it triggers is turned on.
      This.EnableCheckBoxes(e.Property.Name);
    }

    private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      DSKViewModel This = d as DSKViewModel;
      if (This.SourceChanged != null) {
        This.SourceChanged(This, EventArgs.Empty);
      }
    }

    public bool BlockShortcutRecording { get; set; }

    public ICommand ResetPosCmd {
      get { return m_reset_position_cmd; }
    }

    public ICommand ResetCropCmd {
      get { return m_reset_crop_command; }
    }

    public ICommand PerformAutoCmd {
      get { return m_auto_cmd; }
    }

    public ICommand PerformTakeCmd {
      get { return m_take_cmd; }
    }

    /// <summary>
    /// Read live on each access, so bindings made later follow whatever keyer the overlay set
    /// returns at that time; null when no overlay set was given.
    /// </summary>
    public DSKModel Model {
      get {
        if (null != m_overlays) {
          return m_overlays.GetDSKOnOutput(m_outputIndex);
        }
        else {
          return null;
        }
      }
    }

    /// <summary>
    /// The name passed to the base is one-based: output index 0 gives "dsk1".
    /// </summary>
    public DSKViewModel(Overlays overlays, int outputIndex) : base(String.Format("dsk{0}", outputIndex + 1)) {
      m_source_binding_converter = new CvtDSKSource(Converter);
      // Both fields are assigned before Model is first read below, since Model depends on them.
      m_outputIndex = outputIndex;
      m_overlays = overlays;

      // Both reset shortcuts share one handler, which tells them apart by the suffix appended
      // here.
      string resetPos = m_serializationName + "_reset_position";
      string resetCrop = m_serializationName + "_reset_crop";
      m_reset_position_cmd = new ExecuteShortcutCommand(resetPos);
      m_reset_crop_command = new ExecuteShortcutCommand(resetCrop);
      Shortcuts.GetShortcuts().AttachToShortcut(resetPos, new EventHandler<ShortcutEventArgs>(HandleResetSettingsShortcut));
      Shortcuts.GetShortcuts().AttachToShortcut(resetCrop, new EventHandler<ShortcutEventArgs>(HandleResetSettingsShortcut));

      string auto = m_serializationName + "_auto";
      string take = m_serializationName + "_take";
      m_auto_cmd = new ExecuteShortcutCommand(auto); 
      m_take_cmd = new ExecuteShortcutCommand(take);
      // Auto and take also share a handler that splits on the name's ending.
      Shortcuts.GetShortcuts().AttachToShortcut(auto, new EventHandler<ShortcutEventArgs>(HandleToggleShortcut)); 
      Shortcuts.GetShortcuts().AttachToShortcut(take, new EventHandler<ShortcutEventArgs>(HandleToggleShortcut));
      // Seeds the take shortcut's state. Only a fader that is fully On counts here, whereas
      // OnFaderPropertyChanged also counts FadingOn.
      Shortcuts.GetShortcuts().SetState(take, Model.Fader.State == FaderState.On);
      // From here on, every fader property change refreshes that state.
      Model.Fader.PropertyChanged += OnFaderPropertyChanged;

      // Unlike the four shortcuts above, this one gets no command property in this class.
      Shortcuts.GetShortcuts().AttachToShortcut(m_serializationName + "_next_fxrate_preset", new EventHandler<ShortcutEventArgs>(HandleNextFXRatePresetShortcut));
    }

    /// <summary>
    /// Binds each dependency property two-way to the model member of the same name.
    /// IsFadeOnTransitionProperty is registered as "IsFadeOn", which matches its path.
    /// SuppressMacrosSpoofing is held true while the bindings are attached and push the model's
    /// values in.
    /// </summary>
    public void RefreshBindingsToModel() {
      SuppressMacrosSpoofing = true;

      SetBinding(EnablePositioningProperty, "EnablePositioning");
      SetBinding(IsFadeOnTransitionProperty, "IsFadeOn");
      SetBinding(EnableCropProperty, "EnableCrop");
      SetBinding(LengthMultiplierProperty, "LengthMultiplier");
      SetBinding(DefaultLengthProperty, "DefaultLength");
      SetBinding(OffsetXProperty, "OffsetX");
      SetBinding(OffsetYProperty, "OffsetY");
      SetBinding(ScaleXProperty, "ScaleX");
      SetBinding(ScaleYProperty, "ScaleY");
      SetBinding(CropLeftProperty, "CropLeft");
      SetBinding(CropRightProperty, "CropRight");
      SetBinding(CropTopProperty, "CropTop");
      SetBinding(CropBottomProperty, "CropBottom");
      // Runs last, so its clearing of DataModelChange leaves the flag false once binding is done;
      // later user edits can then switch on positioning or crop.
      RefreshSourceBindingToModel();

      SuppressMacrosSpoofing = false;
    }

    private void RefreshSourceBindingToModel() {
      // Source alone gets the CvtDSKSource converter; the other paths bind without one.
      Binding b = new Binding("Source");
      b.Mode = BindingMode.TwoWay;
      b.Source = Model;
      b.Converter = m_source_binding_converter;
      BindingOperations.SetBinding(this, SourceProperty, b);

      Converter.DataModelChange = false;
    }

    private void SetBinding(DependencyProperty property, string path) {
      Binding b = new Binding(path);
      b.Mode = BindingMode.TwoWay;
      b.Source = Model;
      BindingOperations.SetBinding(this, property, b);

      // Marks the following property changes as coming from the model until
      // RefreshSourceBindingToModel clears the flag.
      Converter.DataModelChange = true;
    }

    /// <summary>
    /// A user edit of any offset or scale turns positioning on, and any crop edit turns crop on.
    /// Other properties change nothing, including the two switches themselves, so setting a switch
    /// here does not recurse.
    /// </summary>
    private void EnableCheckBoxes(string propertyName) {
      if (Converter.DataModelChange)       // Don't fire the event if data is changed by the model.
        ;
      else if (propertyName == "OffsetX" || propertyName == "OffsetY" || propertyName == "ScaleX" || propertyName == "ScaleY")
        EnablePositioning = true;
      else if (propertyName == "CropLeft" || propertyName == "CropRight" || propertyName == "CropTop" || propertyName == "CropBottom")
        EnableCrop = true;
    }


    // Shortcut Event Handling -----------------------------
    private void HandleSelectSourceShortcut(object sender, ShortcutEventArgs e) {
      // Do nothing; not implemented.
    }

    /// <summary>
    /// Both reset shortcuts arrive here, and the name's ending picks the group: position goes back
    /// to offset 0 and scale 1, crop to 0 on every side. Each switch is cleared last because every
    /// offset, scale or crop assignment passes through EnableCheckBoxes, which may have just
    /// switched it back on.
    /// </summary>
    private void HandleResetSettingsShortcut(object sender, ShortcutEventArgs e) {
      string commandName = e.ShortcutName;
      if (commandName.EndsWith("position")) {
        OffsetX = OffsetY = 0.0;
        ScaleX = ScaleY = 1.0;
        EnablePositioning = false;
      }
      else if (commandName.EndsWith("crop")) {
        CropRight = CropBottom = 0.0;
        CropLeft = CropTop = 0.0;
        EnableCrop = false;
      }
    }

    /// <summary>
    /// Auto asks the switcher config to fade this keyer with true and take with false; any other
    /// name is ignored.
    /// </summary>
    private void HandleToggleShortcut(object sender, ShortcutEventArgs e) {
      App app = Application.Current as App;
      string name = e.ShortcutName;
      if (name.EndsWith("auto"))
        app.Controller.GetSwitcherConfig().FadeOnDSK(m_outputIndex, true);

      else if (name.EndsWith("take"))
        app.Controller.GetSwitcherConfig().FadeOnDSK(m_outputIndex, false);
    }

    /// <summary>
    /// Cycles slow 2.0 → medium 1.0 → fast 0.5 → slow. Any other multiplier, such as 1.5, goes to
    /// slow.
    /// </summary>
    private void HandleNextFXRatePresetShortcut(object sender, ShortcutEventArgs e) {
      /* SPEEDS: 0.5(fast), 1(medium), 2(slow) */
      if (LengthMultiplier == SlowFXSpeed)
        LengthMultiplier = MediumFXSpeed;

      else if (LengthMultiplier == MediumFXSpeed)
        LengthMultiplier = FastFXSpeed;

      else
        LengthMultiplier = SlowFXSpeed;
    }

    /// <summary>
    /// Only FaderData senders are acted on, but the state is read from Model.Fader. The take name
    /// is rebuilt the same way as the base name, so output index 1 gives "dsk2_take"; the state is
    /// true while the fader is On or FadingOn.
    /// </summary>
    private void OnFaderPropertyChanged(object sender, PropertyChangedEventArgs e) {
      FaderData fader = sender as FaderData;
      if (null == fader)
        return;

      string shortcutName = String.Format("dsk{0}", m_outputIndex + 1) + "_take";
      bool onScreen = false;
      if(Model.Fader.State == FaderState.FadingOn || Model.Fader.State == FaderState.On)
        onScreen = true;

      Shortcuts.GetShortcuts().SetState(shortcutName, onScreen, "", true);
    }


    // Bindable properties -----------------------
    public static readonly DependencyProperty FXPathProperty = DependencyProperty.Register(
        "FXPath", typeof(string), typeof(DSKViewModel), new UIPropertyMetadata("", OnDataChanged));

    /// <summary>
    /// Both length values default to 1.0; LengthMultiplier is the value the FX rate preset shortcut
    /// cycles.
    /// </summary>
    public static readonly DependencyProperty DefaultLengthProperty = DependencyProperty.Register(
        "DefaultLength", typeof(double), typeof(DSKViewModel), new UIPropertyMetadata(1.0, OnDataChanged));

    public static readonly DependencyProperty LengthMultiplierProperty = DependencyProperty.Register(
        "LengthMultiplier", typeof(double), typeof(DSKViewModel), new UIPropertyMetadata(1.0, OnDataChanged));

    public static readonly DependencyProperty EnablePositioningProperty = DependencyProperty.Register(
        "EnablePositioning", typeof(bool), typeof(DSKViewModel), new UIPropertyMetadata(false, OnDataChanged));

    /// <summary>
    /// Defaults match the values HandleResetSettingsShortcut restores: offsets 0, scales 1 and
    /// crops 0.
    /// </summary>
    public static readonly DependencyProperty OffsetXProperty = DependencyProperty.Register(
        "OffsetX", typeof(double), typeof(DSKViewModel), new UIPropertyMetadata(0.0, OnDataChanged));

    public static readonly DependencyProperty OffsetYProperty = DependencyProperty.Register(
        "OffsetY", typeof(double), typeof(DSKViewModel), new UIPropertyMetadata(0.0, OnDataChanged));

    public static readonly DependencyProperty ScaleXProperty = DependencyProperty.Register(
        "ScaleX", typeof(double), typeof(DSKViewModel), new UIPropertyMetadata(1.0, OnDataChanged));

    public static readonly DependencyProperty ScaleYProperty = DependencyProperty.Register(
        "ScaleY", typeof(double), typeof(DSKViewModel), new UIPropertyMetadata(1.0, OnDataChanged));

    public static readonly DependencyProperty EnableCropProperty = DependencyProperty.Register(
        "EnableCrop", typeof(bool), typeof(DSKViewModel), new UIPropertyMetadata(false, OnDataChanged));

    public static readonly DependencyProperty CropLeftProperty = DependencyProperty.Register(
        "CropLeft", typeof(double), typeof(DSKViewModel), new UIPropertyMetadata(0.0, OnDataChanged));

    public static readonly DependencyProperty CropRightProperty = DependencyProperty.Register(
        "CropRight", typeof(double), typeof(DSKViewModel), new UIPropertyMetadata(0.0, OnDataChanged));

    public static readonly DependencyProperty CropTopProperty = DependencyProperty.Register(
        "CropTop", typeof(double), typeof(DSKViewModel), new UIPropertyMetadata(0.0, OnDataChanged));

    public static readonly DependencyProperty CropBottomProperty = DependencyProperty.Register(
        "CropBottom", typeof(double), typeof(DSKViewModel), new UIPropertyMetadata(0.0, OnDataChanged));


    /// <summary>
    /// Registered under "IsFadeOn", so the CLR wrapper and the binding path use that name rather
    /// than the field's.
    /// </summary>
    public static readonly DependencyProperty IsFadeOnTransitionProperty = DependencyProperty.Register(
        "IsFadeOn", typeof(bool), typeof(DSKViewModel), new UIPropertyMetadata(false, OnDataChanged));

    /// <summary>
    /// Only Source uses OnSourceChanged, so its changes never raise DataChanged or touch the
    /// positioning and crop switches.
    /// </summary>
    public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
        "Source", typeof(string), typeof(DSKViewModel), new UIPropertyMetadata("live_input0", OnSourceChanged));


    // Bindable property getters/setters ----------
    public double SlowFXSpeed {
      // These three presets are the only values HandleNextFXRatePresetShortcut cycles through;
      // changing one changes the cycle.
      get { return 2.0; }
    }

    public double MediumFXSpeed {
      get { return 1.0; }
    }

    public double FastFXSpeed {
      get { return 0.5; }
    }

    public string Source {
      get { return (string)GetValue(SourceProperty); }
      set { SetValue(SourceProperty, value); }
    }

    public string FXPath {
      get { return (string)GetValue(FXPathProperty); }
      set { SetValue(FXPathProperty, value); }
    }

    public double DefaultLength {
      get { return (double)GetValue(DefaultLengthProperty); }
      set { SetValue(DefaultLengthProperty, value); }
    }

    public double LengthMultiplier {
      get { return (double)GetValue(LengthMultiplierProperty); }
      set { SetValue(LengthMultiplierProperty, value); }
    }

    public bool EnablePositioning {
      get { return (bool)GetValue(EnablePositioningProperty); }
      set { SetValue(EnablePositioningProperty, value); }
    }

    public double OffsetX {
      get { return (double)GetValue(OffsetXProperty); }
      set { SetValue(OffsetXProperty, value); }
    }

    public double OffsetY {
      get { return (double)GetValue(OffsetYProperty); }
      set { SetValue(OffsetYProperty, value); }
    }

    public double ScaleX {
      get { return (double)GetValue(ScaleXProperty); }
      set { SetValue(ScaleXProperty, value); }
    }

    public double ScaleY {
      get { return (double)GetValue(ScaleYProperty); }
      set { SetValue(ScaleYProperty, value); }
    }

    public bool EnableCrop {
      get { return (bool)GetValue(EnableCropProperty); }
      set { SetValue(EnableCropProperty, value); }
    }

    public double CropLeft {
      get { return (double)GetValue(CropLeftProperty); }
      set { SetValue(CropLeftProperty, value); }
    }

    public double CropRight {
      get { return (double)GetValue(CropRightProperty); }
      set { SetValue(CropRightProperty, value); }
    }

    public double CropTop {
      get { return (double)GetValue(CropTopProperty); }
      set { SetValue(CropTopProperty, value); }
    }

    public double CropBottom {
      get { return (double)GetValue(CropBottomProperty); }
      set { SetValue(CropBottomProperty, value); }
    }

    public bool IsFadeOn {
      get { return (bool)GetValue(IsFadeOnTransitionProperty); }
      set { SetValue(IsFadeOnTransitionProperty, value); }
    }
  }
}
