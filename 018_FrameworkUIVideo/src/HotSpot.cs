/*
 * Models one hot spot of an input: its position, its size, an enable flag from the data side, one
 * from the UI and two event triggers chosen by GUID. SetModuleEnabled recomputes the effective
 * IsEnabled whenever any of these change. The result is the AND of the UI flag, the per-input flag
 * and the global flag. When it flips, both triggers follow it and EnabledChanged fires.
 * TriggerOnEvent and TriggerOffEvent run the matching trigger and return its result.
 */
using System;
using System.Windows;
using Components.UI.Shortcuts;

namespace Framework.UI.Video
{
    public class HotSpot : ViewModel
    {
        #region Constants
        public const int MINIMUM_TRIGGER_DELAY = 1000;
        #endregion

        #region Members
        #region Backing fields
        private bool _IsEnabled;
        private bool _IsUiEnabled;
        private bool _AreHotspotsEnabledGlobally;
        private bool _AreHotspotsEnabledByInput;
        private float _X;
        private float _Y;
        private float _Size;
        #endregion
        /// <summary>
        /// Created in the constructor and not replaced in this class. The selected event GUID and
        /// the enable flag live on these objects, not in fields here.
        /// </summary>
        private Framework.UI.Video.Events.HotspotsEventTrigger m_OnEventTrigger;
        private Framework.UI.Video.Events.HotspotsEventTrigger m_OffEventTrigger;
        #endregion

        #region Events
        /// <summary>
        /// Raised only from SetModuleEnabled, when the computed state differs from the current
        /// IsEnabled.
        /// </summary>
        public event EventHandler EnabledChanged;
        #endregion

        #region Properties
        [VmBinding("Enabled", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type.Builder))]
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                if (value == _IsEnabled)
                {
                    return;
                }
                _IsEnabled = value;
                // This call can overwrite the value just stored. For example, with IsUiEnabled
                // false, assigning true stores true; the check computes false and sets IsEnabled
                // back to false, which updates the triggers and raises EnabledChanged. This frame
                // then copies false to the triggers, so the property ends at the computed value.
                SetModuleEnabled();
                NotifyPropertyChanged("IsEnabled");

                // Runs after SetModuleEnabled, so the triggers get the final value even when the
                // nested call changed it.
                m_OnEventTrigger.IsEnabled = IsEnabled;
                m_OffEventTrigger.IsEnabled = IsEnabled;
            }
        }

        [VmBinding("Enabled", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type.Builder))]
        [ShortcutsSuffix("_is_enabled")]
        public bool IsUiEnabled
        {
            get
            {
                return _IsUiEnabled;
            }
            set
            {
                if (value == _IsUiEnabled)
                {
                    return;
                }
                _IsUiEnabled = value;
                SetModuleEnabled();
                NotifyPropertyChanged("IsUiEnabled");
            }
        }

        [VmBinding("X", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type.Builder)), ShortcutsSuffix("_x")]
        public float X
        {
            get
            {
                return _X;
            }
            set
            {
                if (value == _X)
                {
                    return;
                }
                _X = value;
                NotifyPropertyChanged("X");
                // Position and size are not part of the AND; the call only re-applies it.
                SetModuleEnabled();
            }
        }

        [VmBinding("Y", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type.Builder)), ShortcutsSuffix("_y")]
        public float Y
        {
            get
            {
                return _Y;
            }
            set
            {
                if (value == _Y)
                {
                    return;
                }
                _Y = value;
                NotifyPropertyChanged("Y");
                SetModuleEnabled();
            }
        }

        [VmBinding("Size", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type.Builder)), ShortcutsSuffix("_size")]
        public float Size
        {
            get
            {
                return _Size;
            }
            set
            {
                if (value == _Size)
                {
                    return;
                }
                _Size = value;
                NotifyPropertyChanged("Size");
                SetModuleEnabled();
            }
        }

        [ShortcutsSuffix("_selected_on_event"),
        VmBinding("SelectedOnEvent", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type.Builder))]
        public string SelectedOnEvent
        {
            get
            {

                // Guid.Empty means no event is selected and shows as the literal "[none]". Other
                // GUIDs use the default hyphenated ToString form.
                if (m_OnEventTrigger.ID == Guid.Empty)
                    return "[none]";
                return m_OnEventTrigger.ID.ToString();
            }
            set
            {
                // Compares text with the getter's output. A GUID written in another case or
                // format, or "[NONE]" in capitals, counts as a change and is re-parsed and
                // re-notified even when it names the same trigger.
                if (value == this.SelectedOnEvent)
                    return;

                // Null, empty or "[none]" in any letter case clears the selection.
                if (string.IsNullOrEmpty(value) || string.Compare(value, "[none]", true) == 0)
                {
                    this.m_OnEventTrigger.ID = Guid.Empty;
                }
                else
                {
                    // new Guid throws FormatException on text that is not a GUID, before the
                    // assignment, so the previous selection stays.
                    this.m_OnEventTrigger.ID = new Guid(value);
                }
                NotifyPropertyChanged("SelectedOnEvent");
                SetModuleEnabled();
            }
        }

        [ShortcutsSuffix("_selected_off_event"),
        VmBinding("SelectedOffEvent", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type.Builder))]
        public string SelectedOffEvent
        {
            get
            {

                if (m_OffEventTrigger.ID == Guid.Empty)
                    return "[none]";
                return m_OffEventTrigger.ID.ToString();
            }
            set
            {
                if (value == this.SelectedOffEvent)
                    return;

                if (string.IsNullOrEmpty(value) || string.Compare(value, "[none]", true) == 0)
                {
                    this.m_OffEventTrigger.ID = Guid.Empty;
                }
                else
                {
                    this.m_OffEventTrigger.ID = new Guid(value);
                }
                NotifyPropertyChanged("SelectedOffEvent");
                SetModuleEnabled();
            }
        }

        /// <summary>
        /// Not bound by attribute; it only feeds the AND in SetModuleEnabled.
        /// </summary>
        public bool AreHotspotsEnabledGlobally
        {
            get
            {
                return _AreHotspotsEnabledGlobally;
            }
            set
            {
                if (_AreHotspotsEnabledGlobally != value)
                {
                    _AreHotspotsEnabledGlobally = value;
                    SetModuleEnabled();
                    NotifyPropertyChanged("AreHotspotsEnabledGlobally");
                }
            }
        }

        public bool AreHotspotsEnabledByInput
        {
            get
            {
                return _AreHotspotsEnabledByInput;
            }
            set
            {
                if (_AreHotspotsEnabledByInput != value)
                {
                    _AreHotspotsEnabledByInput = value;
                    SetModuleEnabled();
                    NotifyPropertyChanged("AreHotspotsEnabledByInput");
                }
            }
        }

        /// <summary>
        /// Alias that reads and writes AreHotspotsEnabledGlobally, including its notification and
        /// recomputation.
        /// </summary>
        public bool IsEnabledGlobally
        {
            get { return this.AreHotspotsEnabledGlobally; }
            set { this.AreHotspotsEnabledGlobally = value; }
        }
        #endregion

        #region Constructors
        public HotSpot(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
            // Both triggers start globally enabled. Their IsEnabled is driven later from the
            // IsEnabled setter.
            this.m_OnEventTrigger = new Framework.UI.Video.Events.HotspotsEventTrigger
            {
                Name = "OnEvent",
                IsGloballyEnabled = true,
                MinimumDelayBetweenTriggers = MINIMUM_TRIGGER_DELAY
            };
            this.m_OffEventTrigger = new Framework.UI.Video.Events.HotspotsEventTrigger
            {
                Name = "OffEvent",
                IsGloballyEnabled = true,
                MinimumDelayBetweenTriggers = MINIMUM_TRIGGER_DELAY
            };
        }
        #endregion

        #region Methods
        public bool TriggerOnEvent()
        {
            // Returns false without running when the trigger is missing; otherwise returns
            // whatever Execute reports.
            return this.m_OnEventTrigger != null && this.m_OnEventTrigger.Execute();
        }

        public bool TriggerOffEvent()
        {
            return this.m_OffEventTrigger != null && this.m_OffEventTrigger.Execute();
        }

        /// <summary>
        /// Computes IsUiEnabled AND AreHotspotsEnabledByInput AND AreHotspotsEnabledGlobally, so
        /// true, true, false gives false. Assigning IsEnabled re-enters this method, but by then
        /// the values match, so the nested call does nothing and the recursion stops after one
        /// level.
        /// </summary>
        protected void SetModuleEnabled()
        {
            var isEnabled = (this.IsUiEnabled && AreHotspotsEnabledByInput && AreHotspotsEnabledGlobally);
            if (IsEnabled != isEnabled && IsEnabled != isEnabled)
            {
                this.IsEnabled = isEnabled;
                if (this.EnabledChanged != null)
                {
                    this.EnabledChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion
    }
    
}
