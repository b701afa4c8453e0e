/*
 * Event data that carries a time value in seconds, set once at construction.
 */
using System;

namespace Components.UI.DDR
{
    public class TimeCodeInputEventArgs : EventArgs
    {
        public readonly double Seconds;

        public TimeCodeInputEventArgs(double secs)
        {
            Seconds = secs;
        }
    }
}
