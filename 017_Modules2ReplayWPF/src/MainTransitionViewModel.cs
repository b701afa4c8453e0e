/*
 * Drives the main bus transition by binding the auto-transition parameters and the transition
 * volume from the app controller into dependency properties. It maps shortcuts to push-to-program,
 * speed presets and FX selection, and keeps a list of FX file paths. The path list and the
 * selected index are loaded from the session once at construction. They are written back whenever
 * a path is stored or the selection changes. SetFXPathAt does not edit the list itself; it
 * triggers a shortcut whose handler validates and stores the path, so direct calls and shortcut
 * triggers take the same route.
 */
namespace Modules2.Replay.WPF {
  using System;
  using System.Collections.ObjectModel;
  using System.Windows;
  using System.Windows.Data;
  using System.Windows.Input;

  using Components.UI.Shortcuts;

  public class MainTransitionViewModel : DpRecorder {
    private ExecuteShortcutCommand m_auto_cmd;
    private ExecuteShortcutCommand m_take_cmd;
    private int m_fxCount;
    private ObservableCollection<string> m_fxPaths = new ObservableCollection<string>();

    /// <summary>
    /// Reads the controller through Application.Current, so it must be built after the App and its
    /// Controller exist. Saved paths are loaded before the shortcuts are attached and before any
    /// binding is made.
    /// </summary>
    public MainTransitionViewModel() : base("mainbus") {
      // Data binding
      App app = Application.Current as App;
      MainData = app.Controller.Model;
      FXVolumeData = app.Controller.TransitionVolumeController;
      Controller = app.Controller;
      DeserializeFXPaths();

      string auto = "main_auto";
      string take = "main_take";
      m_auto_cmd = new ExecuteShortcutCommand(auto);
      m_take_cmd = new ExecuteShortcutCommand(take);
      Shortcuts.GetShortcuts().AttachToShortcut(auto, new EventHandler<ShortcutEventArgs>(HandleToggleShortcut));
      Shortcuts.GetShortcuts().AttachToShortcut(take, new EventHandler<ShortcutEventArgs>(HandleToggleShortcut));
      Shortcuts.GetShortcuts().AttachToShortcut("main_next_fxrate_preset", new EventHandler<ShortcutEventArgs>(HandleNextFXRatePresetShortcut));
      Shortcuts.GetShortcuts().AttachToShortcut("main_cycle_fxsel", new EventHandler<ShortcutEventArgs>(HandleCycleFXSelectionShortcut));
      Shortcuts.GetShortcuts().AttachToShortcut("select-transition", new EventHandler<ShortcutEventArgs>(OnSelectTransitionTriggered));
      // The name built here must match the one SetFXPathAt triggers; both use m_serializationName
      // plus the same suffix.
      Shortcuts.GetShortcuts().AttachToShortcut(m_serializationName + ms_set_preset_shortcut_suffix, new EventHandler<ShortcutEventArgs>(HandleFXPathChangedShortcut));

      RefreshBindingsToModel();
    }


    // Data Model ---------------------------------
    public int FXCount {
      get { return m_fxCount; }
      // Setting a positive count while nothing is selected (the index defaults to -1) selects the
      // first FX: count 3 with index -1 gives index 0. Lowering the count never moves an existing
      // selection.
      set {
        m_fxCount = value;

        if (0 > SelectedFXIndex && value > 0)
          SelectedFXIndex = 0;
      }
    }

    /* SPEEDS: 0.5(fast), 1(medium), 2(slow) */
    public double SlowFXSpeed {
      // These three values are the only ones HandleNextFXRatePresetShortcut lands on.
      get { return 2.0; }
    }

    public double MediumFXSpeed {
      get { return 1.0; }
    }

    public double FastFXSpeed {
      get { return 0.5; }
    }
    

    // Button Bindings ---------------------
    public ICommand PerformAutoCmd {
      get { return m_auto_cmd; }
    }

    public ICommand PerformTakeCmd {
      get { return m_take_cmd; }
    }

    /// <summary>
    /// Auto pushes to program with true and take with false; any other name is ignored.
    /// </summary>
    private void HandleToggleShortcut(object sender, ShortcutEventArgs e) {
      string name = e.ShortcutName;
      if (name.EndsWith("auto"))
        Controller.PushToProgram(true);

      else if (name.EndsWith("take"))
        Controller.PushToProgram(false);
    }
  
    /// <summary>
    /// Applied to FXDuration, which is bound to LengthMultiplier: 2.0 → 1.0 → 0.5 → 2.0, and any
    /// other value goes to 2.0.
    /// </summary>
    private void HandleNextFXRatePresetShortcut(object sender, ShortcutEventArgs e) {
      /* SPEEDS: 0.5(fast), 1(medium), 2(slow) */
      if (FXDuration == SlowFXSpeed)
        FXDuration = MediumFXSpeed;

      else if (FXDuration == MediumFXSpeed)
        FXDuration = FastFXSpeed;

      else
        FXDuration = SlowFXSpeed;
    }

    /// <summary>
    /// Moves the selection by a signed step carried as a boxed int. With index 2, step +1 and
    /// FXCount 3, the target 3 is out of range and the selection stays put, so there is no
    /// wrap-around.
    /// </summary>
    private void HandleCycleFXSelectionShortcut(object sender, ShortcutEventArgs e) {
      if (!(e.Value is int))
        return;

      int increment = (int)e.Value;
      int newIndex = SelectedFXIndex
                   + increment;

      if (newIndex < 0 || newIndex >= FXCount)
        return;

      SelectedFXIndex = newIndex;
    }

    private void OnSelectTransitionTriggered(object sender, ShortcutEventArgs e) {
      if (!(e.Value is int))
        return;

      // Shortcut values are one-based: 1 selects index 0, while 0 or negative values are dropped.
      int newIndex = (int)e.Value - 1;
      if (newIndex < 0)
        return;

      SelectedFXIndex = newIndex;
    }

    /// <summary>
    /// Stores a path only if its index lies in 0..FXCount-1 and the file exists. The list is first
    /// padded with empty strings so the index is addressable: with 1 entry and index 3, three
    /// blanks are added and slot 3 takes the path. The new count and this one path are saved to the
    /// session; padding entries are not saved as paths.
    /// </summary>
    private void HandleFXPathChangedShortcut(object sender, ShortcutEventArgs e) {
      // SetFXPathAt
      int? index = e.GetValue("index") as int?;
      string path = e.GetValue("path") as string;

      if (!index.HasValue || String.IsNullOrEmpty(path))
        return;

      if (index.Value < 0 || index.Value >= FXCount)
        return;

      if (!System.IO.File.Exists(path))
        return;

      while (index.Value >= m_fxPaths.Count)
        m_fxPaths.Add("");

      m_fxPaths[index.Value] = path;

      Components.UI.Config.SessionHandler.GetSessionHandler().SetAttribute("Count", m_fxPaths.Count.ToString(), "TransOutFX", false);
      Components.UI.Config.SessionHandler.GetSessionHandler().SetAttribute("Path", path, String.Format("TransOutFXPath{0}", index.Value), false);
    }


    // Dependency Property Bindings --------------
    public void RefreshBindingsToModel() {
      // SuppressMacrosSpoofing is held true only while the bindings are attached and push their
      // first values.
      SuppressMacrosSpoofing = true;

      SetFXBinding(FXDefaultDurationProperty, "DefaultLength");
      SetFXBinding(FXDurationProperty, "LengthMultiplier");
      SetFXBinding(FXReversedProperty, "Reverse");
      SetFXBinding(FXAutoPlaysProperty, "AutoPlay");
      SetFXBinding(FXPingPongsProperty, "PingPong");
      SetBinding(FXVolumeProperty, FXVolumeData, "CurrentVolume");

      SuppressMacrosSpoofing = false;
    }

    /// <summary>
    /// Every FX binding targets the model's AutoTransParams: FXDuration binds to LengthMultiplier
    /// and FXDefaultDuration to DefaultLength.
    /// </summary>
    private void SetFXBinding(DependencyProperty property, string path) {
      SetBinding(property, MainData.AutoTransParams, path);
    }

    /// <summary>
    /// Every binding here goes through the base Converter and leaves DataModelChange false
    /// afterwards.
    /// </summary>
    private void SetBinding(DependencyProperty property, object source, string path) {
      Binding b = new Binding(path);
      b.Mode = BindingMode.TwoWay;
      b.Source = source;
      b.Converter = Converter;
      BindingOperations.SetBinding(this, property, b);

      Converter.DataModelChange = false;
    }


    public ObservableCollection<string> FXPaths {
      get { return m_fxPaths; }
    }

    /// <summary>
    /// Routes through the shortcut system rather than editing FXPaths directly, so
    /// HandleFXPathChangedShortcut applies its checks and saving. An index at or past FXCount is
    /// dropped without notice.
    /// </summary>
    public void SetFXPathAt(int index, string path) {
      // Also used to add new FXPaths
      ShortcutEventArgs parameters = new ShortcutEventArgs();
      parameters.ShortcutName = m_serializationName + ms_set_preset_shortcut_suffix;
      parameters.SetValue("index", index);
      parameters.SetValue("path", path);

      Shortcuts.GetShortcuts().TriggerShortcut(parameters.ShortcutName, parameters);
    }

    /// <summary>
    /// Saves every selection change to the session, including the one made while loading.
    /// </summary>
    private static void OnSelectedFXIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      Components.UI.Config.SessionHandler.GetSessionHandler().SetAttribute("SelectedIndex", e.NewValue.ToString(), "TransOutFX", false);
    }

    /// <summary>
    /// When the switcher config is missing, the video path is skipped but the audio effect is still
    /// loaded. A duration of zero or less is stored as 1.0.
    /// </summary>
    public void UpdateSelectedFXParams(double duration, string video, string audio, string reversedAudio) {
      SwitcherConfig config = Controller.GetSwitcherConfig();
      if (null != config)
        config.PrimaryFXPath = video;

      Controller.GetAudioMixer().LoadAudioEffect(audio, reversedAudio);

      if (duration <= 0.0)
        duration = 1.0;

      MainData.AutoTransParams.DefaultLength = duration;
    }


    // Dependency Properties -----------------------
    public static readonly DependencyProperty SelectedFXIndexProperty = DependencyProperty.Register(
        "SelectedFXIndex", typeof(int), typeof(MainTransitionViewModel), new UIPropertyMetadata(-1, OnSelectedFXIndexChanged));

    /// <summary>
    /// Only this property carries DpNotRecorded.
    /// </summary>
    [DpNotRecorded]
    public static readonly DependencyProperty FXDefaultDurationProperty = DependencyProperty.Register(
        "FXDefaultDuration", typeof(double), typeof(MainTransitionViewModel), new UIPropertyMetadata(1.0));

    public static readonly DependencyProperty FXDurationProperty = DependencyProperty.Register(
        "FXDuration", typeof(double), typeof(MainTransitionViewModel), new UIPropertyMetadata(1.0));

    public static readonly DependencyProperty FXReversedProperty = DependencyProperty.Register(
        "FXReversed", typeof(bool), typeof(MainTransitionViewModel), new UIPropertyMetadata(false));

    public static readonly DependencyProperty FXAutoPlaysProperty = DependencyProperty.Register(
        "FXAutoPlays", typeof(bool), typeof(MainTransitionViewModel), new UIPropertyMetadata(false));

    public static readonly DependencyProperty FXPingPongsProperty = DependencyProperty.Register(
        "FXPingPongs", typeof(bool), typeof(MainTransitionViewModel), new UIPropertyMetadata(false));

    public static readonly DependencyProperty FXVolumeProperty = DependencyProperty.Register(
        "FXVolume", typeof(double), typeof(MainTransitionViewModel), new UIPropertyMetadata(0.0));

    private static string ms_set_preset_shortcut_suffix = "_set_transition_preset_at";

    public int SelectedFXIndex {
      get { return (int)GetValue(SelectedFXIndexProperty); }
      set { SetValue(SelectedFXIndexProperty, value); }
    }

    public double FXDefaultDuration {
      get { return (double)GetValue(FXDefaultDurationProperty); }
      set { SetValue(FXDefaultDurationProperty, value); }
    }

    public double FXDuration {
      get { return (double)GetValue(FXDurationProperty); }
      set { SetValue(FXDurationProperty, value); }
    }

    public bool FXReversed {
      get { return (bool)GetValue(FXReversedProperty); }
      set { SetValue(FXReversedProperty, value); }
    }

    public bool FXAutoPlays {
      get { return (bool)GetValue(FXAutoPlaysProperty); }
      set { SetValue(FXAutoPlaysProperty, value); }
    }

    public bool FXPingPongs {
      get { return (bool)GetValue(FXPingPongsProperty); }
      set { SetValue(FXPingPongsProperty, value); }
    }

    public double FXVolume {
      get { return (double)GetValue(FXVolumeProperty); }
      set { SetValue(FXVolumeProperty, value); }
    }

    /// <summary>
    /// Read straight from the volume controller on each access; unlike FXVolume, these limits are
    /// not dependency properties.
    /// </summary>
    public double FXVolumeMax {
      get { return FXVolumeData.MaximumVolume; }
    }

    public double FXVolumeMin {
      get { return FXVolumeData.MinimumVolume; }
    }

    private MainModel MainData { get; set; }
    private AudioMixerVolumeController FXVolumeData { get; set; }
    private MainController Controller { get; set; }


    // Save & load custom presets
    private void DeserializeFXPaths() {
      if (m_fxPaths.Count > 0)
        return;                           // To make sure this doesn't get called multiple times.

      // A missing or unparsable count leaves fxCount at 0, so nothing is loaded and the selection
      // keeps its default.
      int fxCount = 0;
      string value = Components.UI.Config.SessionHandler.GetSessionHandler().GetAttribute("Count", "TransOutFX");
      if (!String.IsNullOrEmpty(value))
        Int32.TryParse(value, out fxCount);

      if (fxCount > 0) {
        // Paths are read in index order so each list position matches its saved key; for example,
        // TransOutFXPath2 goes to slot 2.
        for (int i = 0; i < fxCount; ++i)
          m_fxPaths.Add(Components.UI.Config.SessionHandler.GetSessionHandler().GetAttribute("Path", String.Format("TransOutFXPath{0}", i)));

        int selectedIndex = 0;
        value = Components.UI.Config.SessionHandler.GetSessionHandler().GetAttribute("SelectedIndex", "TransOutFX");
        if (!String.IsNullOrEmpty(value))
          Int32.TryParse(value, out selectedIndex);

        SuppressMacrosSpoofing = true;
        // A negative saved index is raised to 0. FXCount is not set here, so the index is not
        // checked against it.
        SelectedFXIndex = selectedIndex > 0 ? selectedIndex : 0;
        SuppressMacrosSpoofing = true;
      }
    }
  }
}
