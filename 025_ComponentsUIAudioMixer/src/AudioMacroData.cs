/*
 * Holds the bindable state of one audio-mixer macro: an on trigger and an off trigger, each chosen
 * by a Guid shown to the view as text, plus two enable flags and a threshold. Each setter ignores
 * an unchanged value, stores the new one and raises a property notification. Some setters then
 * pass the change on: IsEnabled goes to both triggers and MacroThreshold raises ThresholdChanged.
 * The selected-event properties convert between the "[none]" text and Guid.Empty. Callers fire the
 * triggers through TriggerOnEvent and TriggerOffEvent, which return the result of Execute.
 */
using System;
using FrameWork.Communication;
using Framework.UI;
using Framework.UI.Video;
using Framework.UI.Video.Events;
using Components.UI.Controls;

namespace Components.UI.AudioMixer
{
    public class AudioMacroData : ViewModel
    {
        /// <summary>
        /// the delay cannot be lower than 1 second (1000ms)
        /// </summary>
        public const int MINIMUM_TRIGGER_DELAY = 1000;
        /// <summary>
        /// triggered when the <see cref="MacroThreshold"/> is changed
        /// </summary>
        public EventHandler ThresholdChanged;


        private bool _IsEnabled;
        private bool _IsEnabledGlobally;
        private float _MacroThreshold;


        // Events fired when the start and stop events are trigger
        private AudioMixerEventTrigger m_OnEventTrigger = new AudioMixerEventTrigger()
        {
            Name = "OnEvent"
        };

        /// <summary>
        /// Neither trigger field is reassigned in this class, so TriggerOnEvent and TriggerOffEvent
        /// always reach these same two instances.
        /// </summary>
        private AudioMixerEventTrigger m_OffEventTrigger = new AudioMixerEventTrigger()
        {
            Name = "OffEvent"
        };

        [VmBinding]
        public string SelectedOnEvent
        {
            get
            {
                // Guid.Empty is shown as "[none]"; any other ID is shown in Guid.ToString's
                // default hyphenated form.
                if (m_OnEventTrigger.ID == Guid.Empty)
                    return "[none]";

                return m_OnEventTrigger.ID.ToString();
            }
            set
            {
                // Ordinal comparison with the getter's text, so only that exact form returns
                // early; "[NONE]" or a braced Guid falls through, is applied again and still
                // raises a notification.
                if (value == SelectedOnEvent)
                    return;

                // Null, empty or "[none]" in any casing clears the selection; anything else must
                // parse as a Guid, or the Guid constructor throws FormatException before the ID
                // changes or a notification is raised.
                if (string.IsNullOrEmpty(value) || string.Compare(value, "[none]", true) == 0)
                {
                    m_OnEventTrigger.ID = Guid.Empty;
                }
                else
                {
                    m_OnEventTrigger.ID = new Guid(value);
                }

                NotifyPropertyChanged("SelectedOnEvent");
            }
        }
        [VmBinding]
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
                // Same conversion rules as SelectedOnEvent, applied to the off trigger.
                if (value == SelectedOffEvent)
                    return;

                if (string.IsNullOrEmpty(value) || string.Compare(value, "[none]", true) == 0)
                {
                    m_OffEventTrigger.ID = Guid.Empty;
                }
                else
                {
                    m_OffEventTrigger.ID = new Guid(value);
                }

                NotifyPropertyChanged("SelectedOffEvent");
            }
        }


        [VmBinding]
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (value == _IsEnabled)
                {
                    return;
                }

                // The notification is raised before the triggers are updated, so IsEnabled
                // handlers run while both triggers still hold the old state.
                _IsEnabled = value;
                NotifyPropertyChanged("IsEnabled");
                m_OnEventTrigger.IsEnabled = IsEnabled;
                m_OffEventTrigger.IsEnabled = IsEnabled;
            }
        }

        /// <summary>
        /// is the macro globally enabled by the user
        /// </summary>
        [VmBinding]
        public bool IsEnabledGlobally
        {
            get { return _IsEnabledGlobally; }
            set
            {
                if (value == _IsEnabledGlobally)
                {
                    return;
                }

                // Only stored and announced; nothing in this class passes this flag to the
                // triggers.
                _IsEnabledGlobally = value;
                NotifyPropertyChanged("IsEnabledGlobally");
            }
        }


        [VmBinding]
        public float MacroThreshold
        {
            get { return _MacroThreshold; }
            set
            {
                // Exact float comparison, so any different value, however close, notifies and
                // raises ThresholdChanged.
                if (value == _MacroThreshold)
                {
                    return;
                }

                _MacroThreshold = value;
                NotifyPropertyChanged("MacroThreshold");
                // ThresholdChanged is a public delegate field that may hold null, so it is checked
                // first; it fires after the property notification, with this object as sender.
                if (ThresholdChanged != null)
                {
                    ThresholdChanged(this, EventArgs.Empty);
                }
            }
        }



        public AudioMacroData(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
            
        }



        public override void Init()
        {
            base.Init();
        }

        public bool TriggerOnEvent()
        {
            // Short-circuit: a null trigger gives false without calling Execute; otherwise the
            // result of Execute is returned.
            return m_OnEventTrigger != null && m_OnEventTrigger.Execute();
        }

        public bool TriggerOffEvent()
        {
            return m_OffEventTrigger != null && m_OffEventTrigger.Execute();
        }
    }
}
