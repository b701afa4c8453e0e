/*
 * Gives a simulated video input a view model for procamp, matte, crop and alpha settings. It also
 * mirrors eight tally-trigger macro settings to and from named shortcuts. Init builds one
 * InputTallyMacros per trigger. When the shortcut prefix changes, the handler subscribes to each
 * entry's changes and attaches the incoming handlers to shortcut names built from the prefix, the
 * trigger and a suffix. Local changes go out through SendShortcutToMacro, the global-enable one
 * after a delay, and RetrieveInputTallyMacros routes incoming values to the matching entry.
 * Members for features this input lacks return fixed values and ignore sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FrameWork.RemoteSource.CLR;

using Components.UI.Controls;
using Components.UI.Macros;
using Components.UI.Shortcuts;

using FrameWork.FcDefaults;

namespace Framework.UI.Video
{
  public class SimulatedInput : ViewModel, IInput
  {
    private Procamp _Procamp;
    private Matte _Matte;

    private Cropping _Crop;

    private bool _GenerateAlpha;

    private Components.UI.Shortcuts.Shortcuts m_ShortCuts;

    /// <summary>
    /// Name parts: a per-trigger shortcut is ShortcutsPrefix, then _state_change_, then the
    /// lower-cased trigger name, then one of the three suffixes; for example, PGM_Row with _enabled
    /// gives ShortcutsPrefix followed by _state_change_pgm_row_enabled.
    /// </summary>
    private static readonly string _state_change_ = "_state_change_";
    private static readonly string _enabled = "_enabled";
    private static readonly string _on_event_macro = "_on_event";
    private static readonly string _off_event_macro = "_off_event";
    /// <summary>
    /// The global-enable shortcut carries no trigger name: ShortcutsPrefix followed by
    /// _state_change_is_enabled.
    /// </summary>
    private static readonly string _state_change_is_enabled = "_state_change_is_enabled";

    /// <summary>
    /// Compared against the PropertyName of a change notice to pick which shortcut the new value is
    /// sent to.
    /// </summary>
    private static readonly string IsEnabledGlobally = "IsEnabledGlobally";
    private static readonly string IsEnabled = "IsEnabled";
    private static readonly string SelectedOnEvent = "SelectedOnEvent";
    private static readonly string SelectedOffEvent = "SelectedOffEvent";

    public SimulatedInput(RootViewModel owner, ViewModel parent)
      : base(owner, parent)
    {
      this.m_ShortCuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();

      ShortcutsPrefixChanged += SimulatedInput_ShortcutsPrefixChanged;

      // The deferred action sends the value it is given to the global-enable shortcut, using the
      // prefix that is current when the action runs.
      this.deferIsEnabledGlobally = new DeferAction<object>((ObjValue) =>
      {
        m_ShortCuts.SendShortcutToMacro((ShortcutsPrefix + _state_change_is_enabled), ObjValue);
      });
    }

    public override void Init()
    {
      // One entry per trigger, eight in all, keyed by the trigger; RetrieveInputTallyMacros
      // indexes this dictionary directly, so every trigger it tests must be present.
      InputTallyMacrosS = new Dictionary<InputTallyMacros.InputTallyMacrosTriggers, InputTallyMacros>
      {
        { InputTallyMacros.InputTallyMacrosTriggers.PGM_Row, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.PGM_Row) },
        { InputTallyMacros.InputTallyMacrosTriggers.Program_Tally, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.Program_Tally) },
        { InputTallyMacros.InputTallyMacrosTriggers.PREV_Row, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.PREV_Row) },
        { InputTallyMacros.InputTallyMacrosTriggers.Preview_Tally, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.Preview_Tally) },
        { InputTallyMacros.InputTallyMacrosTriggers.ME_Row_A, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.ME_Row_A) },
        { InputTallyMacros.InputTallyMacrosTriggers.ME_Any_Row, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.ME_Any_Row) },
        { InputTallyMacros.InputTallyMacrosTriggers.DSK, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.DSK) },
        { InputTallyMacros.InputTallyMacrosTriggers.KEY, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.KEY) }
      };

      base.Init();
    }

    private void SimulatedInput_ShortcutsPrefixChanged(object sender, EventArgs e)
    {
      // Runs on each prefix change and relies on Init having filled InputTallyMacrosS; each entry
      // gets three shortcuts (enabled, on event and off event) under the new prefix.
      this.m_ShortCuts.AttachToShortcut(ShortcutsPrefix + _state_change_is_enabled, OnIsEnabledGlobally);

      foreach (KeyValuePair<InputTallyMacros.InputTallyMacrosTriggers, InputTallyMacros> temp in InputTallyMacrosS)
      {
        temp.Value.InputTallyMacroChanged += InputTallyMacroChanged;

        this.m_ShortCuts.AttachToShortcut(ShortcutsPrefix + _state_change_ + temp.Key.ToString().ToLower() + _enabled, OnInEnable);

        this.m_ShortCuts.AttachToShortcut(ShortcutsPrefix + _state_change_ + temp.Key.ToString().ToLower() + _on_event_macro, OnSelectedOnEvent);

        this.m_ShortCuts.AttachToShortcut(ShortcutsPrefix + _state_change_ + temp.Key.ToString().ToLower() + _off_event_macro, OnSelectedOffEvent);
      }
    }
      

    private void InputTallyMacroChanged(object sender, InputTallyMacros.InputAutomationTallyEventArgs e)
    {
      // Recomputed on every notice, before the IgnoreNotifications test, so it stays current even
      // for notices that are not forwarded; it is true when any entry is both enabled and enabled
      // globally.
      AreAnyTallyEventsEnabled = InputTallyMacrosS.Values.Any((InputTallyMacros ITM) => ITM.IsEnabled && ITM.IsEnabledGlobally);

      InputTallyMacros ITM_EVENTTRIGGER = sender as InputTallyMacros;
      // Notices are forwarded only from an InputTallyMacros whose IgnoreNotifications is false; a
      // property name that matches none of the four is ignored.
      if((ITM_EVENTTRIGGER != null) && (ITM_EVENTTRIGGER.IgnoreNotifications == false))
      {
        if ((e.PropertyName.Equals(IsEnabledGlobally)) == true)
        {
          // The global flag goes through deferIsEnabledGlobally with a 55.5 ms delay, while the
          // other three properties are sent at once.
          deferIsEnabledGlobally.Defer(TimeSpan.FromMilliseconds(55.5), e.ProperyValue);
        }
        else if ((e.PropertyName.Equals(IsEnabled)) == true)
        {
          this.m_ShortCuts.SendShortcutToMacro(ShortcutsPrefix + _state_change_ + e.PropertyInputTally.ToString().ToLower() + _enabled, e.ProperyValue);
        }
        else if ((e.PropertyName.Equals(SelectedOnEvent)) == true)
        {
          this.m_ShortCuts.SendShortcutToMacro(ShortcutsPrefix + _state_change_ + e.PropertyInputTally.ToString().ToLower() + _on_event_macro, e.ProperyValue);
        }
        else if ((e.PropertyName.Equals(SelectedOffEvent)) == true)
        {
          this.m_ShortCuts.SendShortcutToMacro(ShortcutsPrefix + _state_change_ + e.PropertyInputTally.ToString().ToLower() + _off_event_macro, e.ProperyValue);
        }
      }
    }

    private DeferAction<object> deferIsEnabledGlobally;

    private void OnIsEnabledGlobally(object sender, ShortcutEventArgs e)
    {
      if ((InputTallyMacrosS == null) || (InputTallyMacrosS.Count == 0))
        return;

      // The incoming global flag is written only to the first entry that the dictionary
      // enumerates.
      InputTallyMacros ITM_EVENTTRIGGER = (InputTallyMacrosS.FirstOrDefault()).Value;

      if (ITM_EVENTTRIGGER != null)
      {
        // Values that are not bool are ignored; IgnoreSendToMacro is held true only for the
        // assignment itself and is lowered right after it.
        if (e.Value is bool)
        {
          ITM_EVENTTRIGGER.IgnoreSendToMacro = true;
          ITM_EVENTTRIGGER.IsEnabledGlobally = (bool)e.Value;
          ITM_EVENTTRIGGER.IgnoreSendToMacro = false;
        }
      }
    }

    private void OnInEnable(object sender, ShortcutEventArgs e)
    {
      if ((InputTallyMacrosS == null) || (InputTallyMacrosS.Count == 0))
        return;

      InputTallyMacros ITM_EVENTTRIGGER = null;

      // The entry is found from the name of the shortcut that fired, not from the sender.
      ITM_EVENTTRIGGER = RetrieveInputTallyMacros(e.ShortcutName);

      if (ITM_EVENTTRIGGER != null)
      {
        if (e.Value is bool)
        {
          ITM_EVENTTRIGGER.IgnoreSendToMacro = true;
          ITM_EVENTTRIGGER.IsEnabled = (bool)e.Value;
          ITM_EVENTTRIGGER.IgnoreSendToMacro = false;
        }
      }
    }

    private void OnSelectedOnEvent(object sender, ShortcutEventArgs e)
    {
      if ((InputTallyMacrosS == null) || (InputTallyMacrosS.Count == 0))
        return;

      InputTallyMacros ITM_EVENTTRIGGER = null;

      ITM_EVENTTRIGGER = RetrieveInputTallyMacros(e.ShortcutName);

      if (ITM_EVENTTRIGGER != null)
      {
        // Only string values set the on-event selection; values of any other type are ignored.
        if (e.Value is string)
        {
          ITM_EVENTTRIGGER.IgnoreSendToMacro = true;
          ITM_EVENTTRIGGER.SelectedOnEvent = (string)e.Value;
          ITM_EVENTTRIGGER.IgnoreSendToMacro = false;
        }
      }
    }

    private void OnSelectedOffEvent(object sender, ShortcutEventArgs e)
    {
      if ((InputTallyMacrosS == null) || (InputTallyMacrosS.Count == 0))
        return;

      InputTallyMacros ITM_EVENTTRIGGER = null;

      ITM_EVENTTRIGGER = RetrieveInputTallyMacros(e.ShortcutName);

      if (ITM_EVENTTRIGGER != null)
      {
        if (e.Value is string)
        {
          ITM_EVENTTRIGGER.IgnoreSendToMacro = true;
          ITM_EVENTTRIGGER.SelectedOffEvent = (string)e.Value;
          ITM_EVENTTRIGGER.IgnoreSendToMacro = false;
        }
      }
    }

    /// <summary>
    /// Picks the entry whose lower-cased trigger name occurs anywhere in the lower-cased shortcut
    /// name, prefix included, testing triggers in the order below and taking the first hit; for
    /// example, a name ending in _state_change_dsk_off_event matches DSK, and a name matching none
    /// gives null.
    /// </summary>
    private InputTallyMacros RetrieveInputTallyMacros(string ShortcutName)
    {
      InputTallyMacros ITM_EVENTTRIGGER = null;

      if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.PGM_Row.ToString().ToLower()) == true)
      {
        ITM_EVENTTRIGGER = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.PGM_Row];
      }
      else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.Program_Tally.ToString().ToLower()) == true)
      {
        ITM_EVENTTRIGGER = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.Program_Tally];
      }
      else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.PREV_Row.ToString().ToLower()) == true)
      {
        ITM_EVENTTRIGGER = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.PREV_Row];
      }
      else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.Preview_Tally.ToString().ToLower()) == true)
      {
        ITM_EVENTTRIGGER = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.Preview_Tally];
      }
      else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.ME_Row_A.ToString().ToLower()) == true)
      {
        ITM_EVENTTRIGGER = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.ME_Row_A];
      }
      else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.ME_Any_Row.ToString().ToLower()) == true)
      {
        ITM_EVENTTRIGGER = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.ME_Any_Row];
      }
      else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.DSK.ToString().ToLower()) == true)
      {
        ITM_EVENTTRIGGER = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.DSK];
      }
      else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.KEY.ToString().ToLower()) == true)
      {
        ITM_EVENTTRIGGER = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.KEY];
      }

      return ITM_EVENTTRIGGER;
    }

    [VmBinding("Procamp", typeof(FrameWork.Data.Switcher.input_settings.Types.simulated_input_type.Builder))]
    public virtual Procamp Procamp
    {
      get
      {
        return _Procamp;
      }
      set
      {
        // Setters return early on an equal value, so NotifyPropertyChanged fires only on a real
        // change.
        if (value == _Procamp)
          return;

        _Procamp = value;
        NotifyPropertyChanged("Procamp");
      }
    }

    [VmBinding("Matte", typeof(FrameWork.Data.Switcher.input_settings.Types.simulated_input_type.Builder))]
    public virtual Matte Matte
    {
      get
      {
        return _Matte;
      }
      set
      {
        if (value == _Matte)
          return;

        _Matte = value;
        NotifyPropertyChanged("Matte");
      }
    }

    /// <summary>
    /// Crop is bound to both the input_settings and the input_settings_ui builders, and its
    /// shortcuts get the extra _crop modifier.
    /// </summary>
    [VmBinding("Crop", typeof(FrameWork.Data.Switcher.input_settings.Types.simulated_input_type.Builder))]
    [VmBinding("Crop", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type.Builder))]
    [ShortcutPrefixModifier("_crop")]
    public virtual Cropping Crop
    {
      get
      {
        return _Crop;
      }
      set
      {
        if (value == _Crop)
          return;

        _Crop = value;
        NotifyPropertyChanged("Crop");
      }
    }

    /// <summary>
    /// The attribute sets the default to false.
    /// </summary>
    [VmBinding("GenerateAlpha", typeof(FrameWork.Data.Switcher.input_settings.Types.simulated_input_type.Builder))]
    [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
    public bool GenerateAlpha
    {
      get
      {
        return _GenerateAlpha;
      }
      set
      {
        if (value == _GenerateAlpha)
          return;

        _GenerateAlpha = value;
        NotifyPropertyChanged("GenerateAlpha");
      }
    }

    #region Sub Window Reset Properties

    /// <summary>
    /// The getter is fixed and the setter empty: reads give false and writes are discarded unless a
    /// derived class overrides them.
    /// </summary>
    public virtual bool FrameSync
    {
      get { return false; }
      set { }
    }

    /// <summary>
    /// Reads give -1 here.
    /// </summary>
    public virtual int ActAsAlphaFor
    {
      get { return -1; }
      set { }
    }

    public virtual bool Frozen
    {
      get { return false; }
      set { }
    }

    /// <summary>
    /// HotSpots and ObjectTracking read as null here, so callers must allow for a null value.
    /// </summary>
    public virtual ThreadSafeObservableCollection<HotSpot> HotSpots
    {
      get { return null; }
      set { }
    }

    public virtual ObjectTracking ObjectTracking
    {
      get { return null; }
      set { }
    }

    public virtual bool HotspotsEnabled
    {
      get { return false; }
      set { }
    }

    public virtual bool HotspotsEnabledGlobally
    {
      get { return false; }
      set { }
    }
    public virtual bool IsAtLeastOneHotspotEnabled
    {
      get { return false; }
      set { }
    }

    /// <summary>
    /// Adds nothing and reports false.
    /// </summary>
    public virtual bool AddHotSpot()
    {
      return false;
    }

    /// <summary>
    /// Null until Init runs; the incoming shortcut handlers return early while it is null or empty.
    /// </summary>
    public virtual Dictionary<InputTallyMacros.InputTallyMacrosTriggers, InputTallyMacros> InputTallyMacrosS { get; set; }
    /// <summary>
    /// Not virtual: it reads ERROR and ignores writes.
    /// </summary>
    public FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.frame_sync_type_enum FrameSyncType
    {
      get { return FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.frame_sync_type_enum.ERROR; }
      set { }
    }

    public Dictionary<FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.frame_sync_type_enum, string> FrameSyncTypes
    {
      // A new empty dictionary is built on every read.
      get { return new Dictionary<FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.frame_sync_type_enum, string>() { }; }
    }


    /// <summary>
    /// Set from InputTallyMacroChanged, and it notifies only when the value actually changes.
    /// </summary>
    public bool AreAnyTallyEventsEnabled
    {
      get { return _AreAnyTallyEventsEnabled; }
      set
      {
        if (value != _AreAnyTallyEventsEnabled)
        {
          _AreAnyTallyEventsEnabled = value;
          NotifyPropertyChanged("AreAnyTallyEventsEnabled");
        }
      }
    }

    private bool _AreAnyTallyEventsEnabled;
    #endregion


  }
}
