/*
 * View model for one physical video input. It keeps per-input video settings (procamp, matte,
 * crop, frame sync, freeze, alpha source, object tracking and source index) as change-notifying
 * properties. It pushes the input-level and global hotspot switches down into every hotspot and
 * tracks whether any hotspot is enabled. It also links a set of tally macros with the shortcuts
 * system in both directions. Init builds the tally dictionary and the WPF bindings. The
 * ShortcutsPrefixChanged handler then attaches shortcut handlers for each tally entry, so Init has
 * to run before the prefix changes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using Framework.UI;
using Framework.UI.Video;
using System.Linq;
using Framework.Data.XData;
using physical_input_type = FrameWork.Data.Switcher.input_settings.Types.physical_input_type;
using frame_sync_type_enum = FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.frame_sync_type_enum;
using Components.UI.Macros;
using Framework.Macros;
using Framework.Debug;
using Framework.Digging.Old;
using Components.UI.Config;
using Platform.Config;
using Components.UI.Widget;
using Framework.Digging;

namespace Framework.UI.Video
{
    public class PhysicalInput : ViewModel, IInput
    {
        #region Fields

        /// <summary>
        /// Name fragments for shortcuts. Each is appended to ShortcutsPrefix, with a lower-cased
        /// trigger name in between, for example prefix + "_state_change_" + "dsk" + "_enabled".
        /// </summary>
        private static readonly string _state_change_ = "_state_change_";
        private static readonly string _enabled = "_enabled";
        private static readonly string _on_event_macro = "_on_event";
        private static readonly string _off_event_macro = "_off_event";
        private static readonly string _state_change_is_enabled = "_state_change_is_enabled";
        /// <summary>
        /// Property names compared with InputAutomationTallyEventArgs.PropertyName in
        /// InputTallyMacroChanged to choose which shortcut is sent.
        /// </summary>
        private static readonly string IsEnabledGlobally = "IsEnabledGlobally";
        private static readonly string IsEnabled = "IsEnabled";
        private static readonly string SelectedOnEvent = "SelectedOnEvent";
        private static readonly string SelectedOffEvent = "SelectedOffEvent";
        /// <summary>
        /// Starts at -1 rather than 0, so the first assignment of 0 still counts as a change and
        /// raises PropertyChanged.
        /// </summary>
        private int _VideoFromSource = -1;
        private Procamp _Procamp = null;
        private Matte _Matte = null;
        private Cropping _Crop = null;
        private bool _FrameSync;
        private frame_sync_type_enum _FrameSyncType;
        private int _ActAsAlphaFor;
        private bool _Frozen;
        private bool _HotspotsEnabled;
        private bool _AreAnyTallyEventsEnabled;
        /// <summary>
        /// Held by OnInEnable, OnSelectedOnEvent and OnSelectedOffEvent while they raise
        /// IgnoreSendToMacro, write a value and lower it again. This keeps those three steps from
        /// interleaving between handlers.
        /// </summary>
        private object objLock = new object();
        ThreadSafeObservableCollection<HotSpot> _HotSpots;
        private ObjectTracking _ObjectTracking = null;
        private Shortcuts m_ShortCuts;
        /// <summary>
        /// Built in the constructor. Its action sends the value it is given to the prefix +
        /// "_state_change_is_enabled" shortcut, and InputTallyMacroChanged hands it global-enable
        /// changes with a 55.5 ms delay.
        /// </summary>
        private DeferAction<object> deferGlobalIsEnabled = null;

        #endregion

        /// <summary>
        /// The constructor only fetches the shortcuts service and listens for prefix changes.
        /// Shortcut names are built from ShortcutsPrefix, so attaching to them waits until a prefix
        /// is set.
        /// </summary>
        public PhysicalInput(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
            m_ShortCuts = Shortcuts.GetShortcuts();
            ShortcutsPrefixChanged += PhysicalInput_ShortcutsPrefixChanged;

            // The delegate reads ShortcutsPrefix when it runs, not when it is created, so a later
            // prefix change is picked up by the deferred send.
            deferGlobalIsEnabled = new DeferAction<object>(delegate(object ObjValue)
            {
                m_ShortCuts.SendShortcutToMacro(ShortcutsPrefix + _state_change_is_enabled, ObjValue);
            });
        }

        #region HotspotsEnabledGlobally

        /// <summary>
        /// Defaults to true. When the parent is CombInputSettings, Init binds it one way to the
        /// parent's AreHotSpotsEnabled. Each change re-applies both enable flags to every hotspot.
        /// </summary>
        public static readonly DependencyProperty HotspotsEnabledGloballyProperty = DependencyProperty.Register("HotspotsEnabledGlobally", typeof(bool), typeof(PhysicalInput), new UIPropertyMetadata(true, new PropertyChangedCallback(OnHotspotsEnabledGloballyChanged)));
        protected static void OnHotspotsEnabledGloballyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            foreach (HotSpot hotspot in (sender as PhysicalInput).HotSpots)
            {
                hotspot.AreHotspotsEnabledByInput = (sender as PhysicalInput).HotspotsEnabled;
                hotspot.AreHotspotsEnabledGlobally = (sender as PhysicalInput).HotspotsEnabledGlobally;
            }
        }

        public bool HotspotsEnabledGlobally
        {
            get { return (bool)GetValue(HotspotsEnabledGloballyProperty); }
            set { SetValue(HotspotsEnabledGloballyProperty, value); }
        }

        #endregion

        #region IsAtLeastOneHotspotEnabled

        /// <summary>
        /// Set only by CheckIfAnyHotspotsAreEnabled. WPF calls the change callback only when the
        /// value actually changes, and the callback raises the plain CLR event so code that doesn't
        /// use WPF bindings can react.
        /// </summary>
        public static readonly DependencyProperty IsAtLeastOneHotspotEnabledProperty = DependencyProperty.Register("IsAtLeastOneHotspotEnabled", typeof(bool), typeof(PhysicalInput), new UIPropertyMetadata(false, new PropertyChangedCallback(OnIsAtLeastOneHotspotEnabledChanged)));
        protected static void OnIsAtLeastOneHotspotEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender as PhysicalInput).IsAtLeastOneHotspotEnabledChanged != null)
            {
                (sender as PhysicalInput).IsAtLeastOneHotspotEnabledChanged(sender as PhysicalInput, EventArgs.Empty);
            }
        }

        public bool IsAtLeastOneHotspotEnabled
        {
            get { return (bool)GetValue(IsAtLeastOneHotspotEnabledProperty); }
            set { SetValue(IsAtLeastOneHotspotEnabledProperty, value); }
        }

        public event EventHandler IsAtLeastOneHotspotEnabledChanged;

        #endregion

        #region Procamp

        /// <summary>
        /// Like the other simple settings below, the setter returns early on the same value
        /// (reference equality for class types) and otherwise stores it and raises PropertyChanged
        /// under the property's own name.
        /// </summary>
        [VmBinding("Procamp", typeof(physical_input_type.Builder))]
        public Procamp Procamp
        {
            get { return _Procamp; }
            set
            {
                if (value == _Procamp)
                {
                    return;
                }
                _Procamp = value; NotifyPropertyChanged("Procamp");
            }
        }

        #endregion

        #region Matte

        [VmBinding("Matte", typeof(physical_input_type.Builder))]
        public Matte Matte
        {
            get { return _Matte; }
            set
            {
                if (value == _Matte)
                {
                    return;
                }
                _Matte = value; NotifyPropertyChanged("Matte");
            }
        }

        #endregion

        #region Crop

        /// <summary>
        /// Unlike Procamp and Matte, Crop is tagged for both the input_settings and the
        /// input_settings_ui builder types, and carries the "_crop" shortcut prefix modifier.
        /// </summary>
        [VmBinding("Crop", typeof(physical_input_type.Builder))]
        [VmBinding("Crop", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Builder))]
        [ShortcutPrefixModifier("_crop")]
        public Cropping Crop
        {
            get { return _Crop; }
            set
            {
                if (value == _Crop)
                {
                    return;
                }
                _Crop = value; NotifyPropertyChanged("Crop");
            }
        }

        #endregion

        #region FrameSync

        [VmBinding("FrameSync", typeof(physical_input_type.Builder))]
        public bool FrameSync
        {
            get { return _FrameSync; }
            set
            {
                if (value == _FrameSync)
                {
                    return;
                }
                _FrameSync = value; NotifyPropertyChanged("FrameSync");
            }
        }

        #endregion

        #region FrameSyncType

        [VmBinding("FrameSyncType", typeof(physical_input_type.Builder))]
        public frame_sync_type_enum FrameSyncType
        {
            get { return _FrameSyncType; }
            set
            {
                if (value == _FrameSyncType)
                {
                    return;
                }
                _FrameSyncType = value; NotifyPropertyChanged("FrameSyncType");
            }
        }

        /// <summary>
        /// A new dictionary is built on every read. It maps each frame sync mode to the text shown
        /// for it.
        /// </summary>
        public Dictionary<frame_sync_type_enum, string> FrameSyncTypes
        {
            get { return new Dictionary<frame_sync_type_enum, string>() { { frame_sync_type_enum.Off, "Off" }, { frame_sync_type_enum.On, "On" }, { frame_sync_type_enum.Auto, "Automatic (recommended)" } }; }
        }

        #endregion

        #region ActAsAlphaFor

        [VmBinding("ActAsAlphaFor", typeof(physical_input_type.Builder))]
        public int ActAsAlphaFor
        {
            get { return _ActAsAlphaFor; }
            set
            {
                if (value == _ActAsAlphaFor)
                {
                    return;
                }
                _ActAsAlphaFor = value; NotifyPropertyChanged("ActAsAlphaFor");
            }
        }

        #endregion

        #region Frozen

        [VmBinding("Frozen", typeof(physical_input_type.Builder))]
        public bool Frozen
        {
            get { return _Frozen; }
            set
            {
                if (value == _Frozen)
                {
                    return;
                }
                _Frozen = value; NotifyPropertyChanged("Frozen");
            }
        }

        #endregion

        #region HotspotsEnabled

        /// <summary>
        /// Tagged only for the input_settings_ui builder, with "_hotspots_enabled" as both the
        /// shortcut suffix and the state suffix.
        /// </summary>
        [VmBinding("HotspotsEnabled", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Builder))]
        [ShortcutsSuffix("_hotspots_enabled")]
        [ShortcutsStateSuffix("_hotspots_enabled")]
        public bool HotspotsEnabled
        {
            get { return _HotspotsEnabled; }
            set
            {
                if (value == _HotspotsEnabled)
                {
                    return;
                }
                _HotspotsEnabled = value; NotifyPropertyChanged("HotspotsEnabled");
                // After notifying, the setter copies both this flag and the current global flag
                // into every hotspot, so each hotspot always sees the pair together.
                foreach (HotSpot hotspot in HotSpots)
                {
                    hotspot.AreHotspotsEnabledByInput = HotspotsEnabled;
                    hotspot.AreHotspotsEnabledGlobally = HotspotsEnabledGlobally;
                }
            }
        }

        #endregion

        #region

        /// <summary>
        /// Not set from outside in this class. InputTallyMacroChanged recomputes it whenever any
        /// tally macro reports a change.
        /// </summary>
        public bool AreAnyTallyEventsEnabled
        {
            get { return _AreAnyTallyEventsEnabled; }
            set
            {
                if (value == _AreAnyTallyEventsEnabled)
                {
                    return;
                }
                _AreAnyTallyEventsEnabled = value; NotifyPropertyChanged("AreAnyTallyEventsEnabled");
            }
        }

        #endregion

        #region HotSpots

        /// <summary>
        /// Tagged for both builder types and uses "_hotspot" as the shortcut prefix modifier for
        /// its items.
        /// </summary>
        [VmBinding("HotSpotsList", typeof(physical_input_type.Builder))]
        [VmBinding("HotSpotsList", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Builder))]
        [ShortcutPrefixModifier("_hotspot")]
        public ThreadSafeObservableCollection<HotSpot> HotSpots
        {
            get { return _HotSpots; }
            set
            {
                if (value == _HotSpots)
                {
                    return;
                }
                _HotSpots = value; NotifyPropertyChanged("HotSpots");
                // Assigning null clears the field and notifies, but skips all hotspot wiring.
                if (_HotSpots != null)
                {
                    foreach (HotSpot hotspot in HotSpots)
                    {
                        hotspot.AreHotspotsEnabledByInput = HotspotsEnabled;
                        hotspot.AreHotspotsEnabledGlobally = HotspotsEnabledGlobally;
                    }
                }
                if (_HotSpots != null)
                {
                    // SetUpHotspots subscribes to each hotspot's EnabledChanged, and
                    // CheckIfAnyHotspotsAreEnabled then sets the aggregate from the new items.
                    SetUpHotspots();
                    CheckIfAnyHotspotsAreEnabled();
                    // The handler is removed before it is added, so the same collection never gets
                    // two subscriptions.
                    HotSpots.CollectionChanged -= OnHotSpotsCollectionChanged;
                    HotSpots.CollectionChanged += OnHotSpotsCollectionChanged;
                }
            }
        }

        /// <summary>
        /// Runs on any add, remove or replace. It rewires every hotspot, so newly added ones get
        /// the enable flags and the EnabledChanged subscription, and then it recomputes the
        /// aggregate.
        /// </summary>
        private void OnHotSpotsCollectionChanged(System.Object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            SetUpHotspots();
            CheckIfAnyHotspotsAreEnabled();
        }

        public void OnHotspotEnabledChanged(Object sender, System.EventArgs e)
        {
            CheckIfAnyHotspotsAreEnabled();
        }
        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription per hotspot, even
        /// though this runs again on every collection change for hotspots it has already seen.
        /// </summary>
        private void SetUpHotspots()
        {
            foreach (HotSpot hotspot in HotSpots)
            {
                hotspot.EnabledChanged -= OnHotspotEnabledChanged;
                hotspot.EnabledChanged += OnHotspotEnabledChanged;
                hotspot.AreHotspotsEnabledByInput = HotspotsEnabled;
                hotspot.AreHotspotsEnabledGlobally = HotspotsEnabledGlobally;
            }
        }

        /// <summary>
        /// Stops at the first enabled hotspot. For example, with three hotspots where only the
        /// second is enabled, it sets true after checking two. An empty collection gives false.
        /// </summary>
        private void CheckIfAnyHotspotsAreEnabled()
        {
            foreach (HotSpot hotspot in HotSpots)
            {
                if (hotspot.IsEnabled)
                {
                    IsAtLeastOneHotspotEnabled = true;
                    return;
                }
            }
            IsAtLeastOneHotspotEnabled = false;
        }

        #endregion

        #region ObjectTracking

        [VmBinding("ObjectTracking", typeof(physical_input_type.Builder))]
        [VmBinding("ObjectTracking", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Builder))]
        public ObjectTracking ObjectTracking
        {
            get { return _ObjectTracking; }
            set
            {
                if (value == _ObjectTracking)
                {
                    return;
                }
                _ObjectTracking = value; NotifyPropertyChanged("ObjectTracking");
            }
        }

        #endregion

        #region VideoFromSource

        [VmBinding("VideoFromSource", typeof(physical_input_type.Builder))]
        public int VideoFromSource
        {
            get { return _VideoFromSource; }
            set
            {
                if (value == _VideoFromSource)
                {
                    return;
                }
                _VideoFromSource = value; NotifyPropertyChanged("VideoFromSource");
            }
        }

        #endregion

        #region Methods

        public override void Init()
        {
            // One InputTallyMacros entry per trigger, keyed by that same trigger: PGM_Row,
            // Program_Tally, PREV_Row, Preview_Tally, ME_Row_A, ME_Any_Row, DSK and KEY. It is
            // built before base.Init runs.
            InputTallyMacrosS = new Dictionary<InputTallyMacros.InputTallyMacrosTriggers, InputTallyMacros>() { { InputTallyMacros.InputTallyMacrosTriggers.PGM_Row, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.PGM_Row) }, { InputTallyMacros.InputTallyMacrosTriggers.Program_Tally, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.Program_Tally) }, { InputTallyMacros.InputTallyMacrosTriggers.PREV_Row, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.PREV_Row) }, { InputTallyMacros.InputTallyMacrosTriggers.Preview_Tally, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.Preview_Tally) }, { InputTallyMacros.InputTallyMacrosTriggers.ME_Row_A, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.ME_Row_A) }, { InputTallyMacros.InputTallyMacrosTriggers.ME_Any_Row, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.ME_Any_Row) }, { InputTallyMacros.InputTallyMacrosTriggers.DSK, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.DSK) }, { InputTallyMacros.InputTallyMacrosTriggers.KEY, new InputTallyMacros(InputTallyMacros.InputTallyMacrosTriggers.KEY) } };
            base.Init();
            // Without a CombInputSettings parent there is no binding, and HotspotsEnabledGlobally
            // keeps its default of true.
            if (_parent as CombInputSettings != null)
            {
                Binding binding = new Binding();
                binding.Source = _parent;
                binding.Mode = BindingMode.OneWay;
                binding.Path = new PropertyPath("AreHotSpotsEnabled");
                BindingOperations.SetBinding(this, PhysicalInput.HotspotsEnabledGloballyProperty, binding);
            }

            // Matte and ObjectTracking each bind their IsColorPicking two way to the same Procamp
            // property, so a change in any one of the three reaches the other two. Either binding
            // is skipped if the object it needs is null.
            if (Procamp != null && Matte != null)
            {
                Binding binding = new Binding("IsColorPicking");
                binding.Source = this.Procamp;
                binding.Mode = BindingMode.TwoWay;
                BindingOperations.SetBinding(this.Matte, Framework.UI.Video.Matte.IsColorPickingProperty, binding);
            }
            if (Procamp != null && ObjectTracking != null)
            {
                Binding binding = new Binding("IsColorPicking");
                binding.Source = this.Procamp;
                binding.Mode = BindingMode.TwoWay;
                BindingOperations.SetBinding(this.ObjectTracking, Framework.UI.Video.ObjectTracking.IsColorPickingProperty, binding);
            }
        }

        #region "Shortcuts"

        /// <summary>
        /// For each trigger this attaches three shortcuts, named prefix + "_state_change_" + the
        /// trigger in lower case + "_enabled", "_on_event" or "_off_event". For example, the KEY
        /// trigger yields prefix + "_state_change_key_on_event". It also subscribes to each macro's
        /// change event, and it attaches one shared "_state_change_is_enabled" shortcut for the
        /// global flag.
        /// </summary>
        private void PhysicalInput_ShortcutsPrefixChanged(object sender, EventArgs e)
        {
            m_ShortCuts.AttachToShortcut(ShortcutsPrefix + _state_change_is_enabled, this.OnIsEnabledGlobally);
            foreach (KeyValuePair<InputTallyMacros.InputTallyMacrosTriggers, InputTallyMacros> ITM in InputTallyMacrosS)
            {
                ITM.Value.InputTallyMacroChanged += InputTallyMacroChanged;
                m_ShortCuts.AttachToShortcut(ShortcutsPrefix + _state_change_ + ITM.Key.ToString().ToLower() + _enabled, OnInEnable);
                m_ShortCuts.AttachToShortcut(ShortcutsPrefix + _state_change_ + ITM.Key.ToString().ToLower() + _on_event_macro, OnSelectedOnEvent);
                m_ShortCuts.AttachToShortcut(ShortcutsPrefix + _state_change_ + ITM.Key.ToString().ToLower() + _off_event_macro, OnSelectedOffEvent);
            }
        }

        /// <summary>
        /// Handles changes reported by a tally macro. AreAnyTallyEventsEnabled becomes true only if
        /// some entry is both enabled and globally enabled. For example, DSK with IsEnabled true
        /// but IsEnabledGlobally false does not count.
        /// </summary>
        private void InputTallyMacroChanged(object sender, InputTallyMacros.InputAutomationTallyEventArgs e)
        {
            AreAnyTallyEventsEnabled = InputTallyMacrosS.Values.Any(delegate(InputTallyMacros ITM)
            {
                return ITM.IsEnabled && ITM.IsEnabledGlobally;
            });

            InputTallyMacros IInputTallyMacros = sender as InputTallyMacros;
            // Macros flagged with IgnoreNotifications still update AreAnyTallyEventsEnabled above,
            // but nothing is forwarded to the shortcuts.
            if (IInputTallyMacros != null && !IInputTallyMacros.IgnoreNotifications)
            {
                if (e.PropertyName.Equals(IsEnabledGlobally))
                {
                    // The global flag goes through the deferred action after 55.5 ms, while the
                    // other three properties are sent at once. The early returns mean at most one
                    // shortcut is sent per change.
                    deferGlobalIsEnabled.Defer(TimeSpan.FromMilliseconds(55.5), e.ProperyValue);
                    return;
                }
                if (e.PropertyName.Equals(IsEnabled))
                {
                    // PropertyInputTally is lower-cased the same way as the names attached in
                    // PhysicalInput_ShortcutsPrefixChanged, so the sent name matches the attached
                    // one.
                    m_ShortCuts.SendShortcutToMacro(ShortcutsPrefix + _state_change_ + e.PropertyInputTally.ToString().ToLower() + _enabled, e.ProperyValue);
                    return;
                }
                if (e.PropertyName.Equals(SelectedOnEvent))
                {
                    m_ShortCuts.SendShortcutToMacro(ShortcutsPrefix + _state_change_ + e.PropertyInputTally.ToString().ToLower() + _on_event_macro, e.ProperyValue);
                    return;
                }
                if (e.PropertyName.Equals(SelectedOffEvent))
                {
                    m_ShortCuts.SendShortcutToMacro(ShortcutsPrefix + _state_change_ + e.PropertyInputTally.ToString().ToLower() + _off_event_macro, e.ProperyValue);
                    return;
                }
            }
        }

        /// <summary>
        /// Handles the shared "_state_change_is_enabled" shortcut. The incoming global flag is
        /// written only to the first entry the dictionary enumerates. Values that are not bool are
        /// ignored.
        /// </summary>
        private void OnIsEnabledGlobally(object sender, ShortcutEventArgs e)
        {
            if (InputTallyMacrosS == null || InputTallyMacrosS.Count == 0)
            {
                return;
            }
            InputTallyMacros ITM = InputTallyMacrosS.FirstOrDefault().Value;
            if (ITM != null && e.Value is bool)
            {
                // IgnoreSendToMacro is raised only for the duration of the assignment and cleared
                // straight after.
                ITM.IgnoreSendToMacro = true;
                ITM.IsEnabledGlobally = (bool)e.Value;
                ITM.IgnoreSendToMacro = false;
                return;
            }
        }

        /// <summary>
        /// Handles the per-trigger "_enabled" shortcuts. The target entry is found from the
        /// shortcut name, and only bool values are applied.
        /// </summary>
        private void OnInEnable(object sender, ShortcutEventArgs e)
        {
            if (InputTallyMacrosS == null || InputTallyMacrosS.Count == 0)
            {
                return;
            }
            InputTallyMacros ITM = null;
            ITM = RetrieveInputTallyMacros(e.ShortcutName);
            if (ITM != null && e.Value is bool)
            {
                lock (objLock)
                {
                    ITM.IgnoreSendToMacro = true;
                    ITM.IsEnabled = (bool)e.Value;
                    ITM.IgnoreSendToMacro = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Handles the per-trigger "_on_event" shortcuts. Only string values are applied, to the
        /// entry found from the shortcut name.
        /// </summary>
        private void OnSelectedOnEvent(object sender, ShortcutEventArgs e)
        {
            if (InputTallyMacrosS == null || InputTallyMacrosS.Count == 0)
            {
                return;
            }
            InputTallyMacros ITM = null;
            ITM = RetrieveInputTallyMacros(e.ShortcutName);
            if (ITM != null && e.Value is string)
            {
                lock (objLock)
                {
                    ITM.IgnoreSendToMacro = true;
                    ITM.SelectedOnEvent = (string)e.Value;
                    ITM.IgnoreSendToMacro = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Handles the per-trigger "_off_event" shortcuts, in the same way as OnSelectedOnEvent but
        /// writing SelectedOffEvent.
        /// </summary>
        private void OnSelectedOffEvent(object sender, ShortcutEventArgs e)
        {
            if (InputTallyMacrosS == null || InputTallyMacrosS.Count == 0)
            {
                return;
            }
            InputTallyMacros ITM = null;
            ITM = RetrieveInputTallyMacros(e.ShortcutName);
            if (ITM != null && e.Value is string)
            {
                lock (objLock)
                {
                    ITM.IgnoreSendToMacro = true;
                    ITM.SelectedOffEvent = (string)e.Value;
                    ITM.IgnoreSendToMacro = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Finds the tally entry by case-insensitive substring search of the shortcut name, testing
        /// the triggers in a fixed order where the first hit wins. For example,
        /// "cam_state_change_preview_tally_enabled" skips "pgm_row", "program_tally" and
        /// "prev_row", then matches "preview_tally". A name with no trigger text returns null.
        /// </summary>
        private InputTallyMacros RetrieveInputTallyMacros(string ShortcutName)
        {
            if (InputTallyMacrosS == null || InputTallyMacrosS.Count == 0)
            {
                return null;
            }
            InputTallyMacros ITM = null;
            if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.PGM_Row.ToString().ToLower()))
            {
                ITM = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.PGM_Row];
            }
            else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.Program_Tally.ToString().ToLower()))
            {
                ITM = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.Program_Tally];
            }
            else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.PREV_Row.ToString().ToLower()))
            {
                ITM = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.PREV_Row];
            }
            else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.Preview_Tally.ToString().ToLower()))
            {
                ITM = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.Preview_Tally];
            }
            else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.ME_Row_A.ToString().ToLower()))
            {
                ITM = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.ME_Row_A];
            }
            else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.ME_Any_Row.ToString().ToLower()))
            {
                ITM = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.ME_Any_Row];
            }
            else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.DSK.ToString().ToLower()))
            {
                ITM = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.DSK];
            }
            else if (ShortcutName.ToLower().Contains(InputTallyMacros.InputTallyMacrosTriggers.KEY.ToString().ToLower()))
            {
                ITM = InputTallyMacrosS[InputTallyMacros.InputTallyMacrosTriggers.KEY];
            }
            return ITM;
        }

        #endregion

        /// <summary>
        /// Stays null until Init runs. The shortcut handlers guard against null or empty, but the
        /// prefix-change handler enumerates it directly.
        /// </summary>
        public Dictionary<InputTallyMacros.InputTallyMacrosTriggers, InputTallyMacros> InputTallyMacrosS { get; set; }

        /// <summary>
        /// Asks the base class for a default item on the "HotSpots" list, and reports true when one
        /// is returned.
        /// </summary>
        public bool AddHotSpot()
        {
            return AddDefaultItemToList("HotSpots") != null;
        }

        #endregion
    }
}
