using System;

namespace Components.UI.Controls
{
    /// <summary>
    /// So we can keep track of the value of a time and its display
    /// </summary>
    public class DisplayTimePair
    {
        public TimeCodeDisplay Display
        {
            get;
            set;
        }

        public Double Time
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing here checks either value, and Time is stored in whatever unit the caller uses.
        /// </summary>
        public DisplayTimePair(TimeCodeDisplay display, Double time)
        {
            this.Display = display;
            this.Time = time;
        }
    }
}
