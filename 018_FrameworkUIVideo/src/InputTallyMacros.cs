/*
 * Holds the macro settings for one tally source: an on trigger and an off trigger, whether they
 * are enabled, and which event each fires, given as a GUID string or "[none]". Property values
 * live in the DynamicBindableObject store. Every notification routed through NotifyPropertyChanged
 * is raised again as InputTallyMacroChanged, tagged with the tally source passed to the
 * constructor. TriggerOnEvent and TriggerOffEvent fire only while IsEnabledGlobally is true.
 */
using Components.UI.Controls;
using System;
using Framework.UI.Video.Events;

namespace Framework.UI.Video
{
    public class InputTallyMacros : DynamicBindableObject
    {
        #region enums
        // Temporarily the enum trigger corresponds to a method name
        // The method make sure the event is triggered

        // ID of the trigger set via the property string
        public enum InputTallyMacrosTrigger
        {
            TriggerOnEvent,
            TriggerOffEvent,
            // The names the switcher events server uses.
            TriggerOn = TriggerOnEvent,
            TriggerOff = TriggerOffEvent
        }

        public enum InputTallyMacrosTriggers
        {
            PGM_Row,
            Program_Tally,
            PREV_Row,
            Preview_Tally,
            ME_Row_A,
            ME_Any_Row,
            DSK,
            KEY
        }
        #endregion

        public class InputAutomationTallyEventArgs : EventArgs
        {
            /// <summary>
            /// Carries the tally source, the property name and that property's value as read after
            /// the change.
            /// </summary>
            public InputAutomationTallyEventArgs(InputTallyMacrosTriggers inputtally, string ptyName, Object ptyValue)
            {
                PropertyInputTally = inputtally;
                PropertyName = ptyName;
                ProperyValue = ptyValue;
            }
            public readonly InputTallyMacrosTriggers PropertyInputTally;
            public readonly string PropertyName;
            public readonly Object ProperyValue;
        }

        public event EventHandler<InputAutomationTallyEventArgs> InputTallyMacroChanged;

        #region Public Members
        public bool IsEnabled
        {
            get { return GetPropertyValue<bool>("IsEnabled"); }
            set
            {
                // Both triggers take this flag before it is stored.
                m_OffEventTrigger.IsEnabled = m_OnEventTrigger.IsEnabled = value;

                SetPropertyValue("IsEnabled", value);
            }
        }


        public bool IsEnabledGlobally
        {
            get { return GetPropertyValue<bool>("IsEnabledGlobally"); }
            set
            {
                SetPropertyValue("IsEnabledGlobally", value);
            }
        }

        public string SelectedOnEvent
        {
            get { return GetPropertyValue<string>("SelectedOnEvent"); }
            set
            {
                string _NoEventText = "[none]";

                // Null, empty, or "[none]" in any casing clears the trigger to Guid.Empty and
                // stores "[none]". Any other text must parse as a GUID, since new Guid throws
                // FormatException otherwise, and it is stored as given.
                if (!string.IsNullOrEmpty(value) && String.Compare(value, _NoEventText, true) != 0)
                {
                    m_OnEventTrigger.ID = new Guid(value);
                    // From here the local holds the value to store rather than the no-event text.
                    _NoEventText = value;
                }
                else
                    m_OnEventTrigger.ID = Guid.Empty;

                SetPropertyValue("SelectedOnEvent", _NoEventText);
            }
        }

        public string SelectedOffEvent
        {
            get { return GetPropertyValue<string>("SelectedOffEvent"); }
            set
            {
                string _NoEventText = "[none]";

                // Same rules as SelectedOnEvent.
                if (!string.IsNullOrEmpty(value) && String.Compare(value, _NoEventText, true) != 0)
                {
                    m_OffEventTrigger.ID = new Guid(value);
                    _NoEventText = value;
                }
                else
                    m_OffEventTrigger.ID = Guid.Empty;

                SetPropertyValue("SelectedOffEvent", _NoEventText);
            }
        }

        private Framework.UI.Video.Events.InputTallyEventTrigger m_OnEventTrigger = null;
        private Framework.UI.Video.Events.InputTallyEventTrigger m_OffEventTrigger = null;
        private InputTallyMacrosTriggers m_InputTallyTrigger;

        public InputTallyMacros(InputTallyMacrosTriggers inputtallyTrigger)
        {
            m_InputTallyTrigger = inputtallyTrigger;

            // Both triggers are created globally enabled; gating by IsEnabledGlobally happens in
            // TriggerOnEvent and TriggerOffEvent.
            m_OffEventTrigger = new InputTallyEventTrigger()
            {
                Name = "OffEvent",
                IsGloballyEnabled = true,
            };
            m_OnEventTrigger = new InputTallyEventTrigger()
            {
                Name = "OnEvent",
                IsGloballyEnabled = true,
            };
        }

        /// <summary>
        /// Disables both triggers and clears both event IDs, so each selection reads "[none]".
        /// </summary>
        public void RestoreDefaults()
        {
            IsEnabled = false;

            SelectedOnEvent = "[none]";
            SelectedOffEvent = "[none]";
        }

        public bool TriggerOnEvent()
        {
            // Returns the trigger's Execute result, or false without executing while
            // IsEnabledGlobally is false.
            if (m_OnEventTrigger != null && IsEnabledGlobally)
                return m_OnEventTrigger.Execute();

            return false;
        }   

        public bool TriggerOffEvent()
        {
            if (m_OffEventTrigger != null && IsEnabledGlobally)
                return m_OffEventTrigger.Execute();

            return false;
        }        

        public bool IgnoreSendToMacro { get; set; }
        #endregion

        #region "Private members"
        /// <summary>
        /// The base notification runs first; the value passed on is read back from the store at
        /// that point.
        /// </summary>
        protected override void NotifyPropertyChanged(string propertyName)
        {
            base.NotifyPropertyChanged(propertyName);

            if (InputTallyMacroChanged != null)
            {
                InputTallyMacroChanged(this,
                    new InputAutomationTallyEventArgs(m_InputTallyTrigger, propertyName, GetPropertyValue(propertyName)));
            }
        }
        #endregion
    }
}
