using System;

namespace Components.UI.Controls
{
    /// <summary>
    /// Just some information about the new time
    /// </summary>
    public class TimeDisplayChangedEventArgs : EventArgs
    {
        // The new Time as sent to the output device
        string m_NewTime;

        /// <summary>
        /// When the Time changes we want to just send a string that is in the correct format for the output device.
        /// </summary>
        /// <param name="newTimeString"></param>
        public TimeDisplayChangedEventArgs(string newTimeString)
        {
            m_NewTime = newTimeString;
        }

        /// <summary>
        /// When we have no string to send we just use nothing. Sometimes this happens on init.
        /// </summary>
        public TimeDisplayChangedEventArgs()
        {
            // Handlers must allow for NewTime being null when this constructor is used.
            m_NewTime = null;
        }

        /// <summary>
        /// The new Time as sent to the output device
        /// </summary>
        public string NewTime
        { 
            get
            {
                return m_NewTime;
            }
            // The setter lets a handler replace the string after the event is raised.
            set
            {
                m_NewTime = value;
            }
        }
    }
}
