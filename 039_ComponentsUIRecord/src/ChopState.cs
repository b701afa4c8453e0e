/*
 * Holds the per-recording chop state as a value type. Reset clears the chop, its in point and the
 * replay flag, gives chopOuts a new empty list, and leaves chop_index and lastTimecodeUpdate as
 * they were.
 */
using System;
using System.Collections.Generic;

namespace Components.UI.Record
{
    internal struct ChopState
    {
        public int? chop;
        public int chop_index;
        public double chopIn;
        public bool hasChopIn;
        public List<double> chopOuts;
        public bool replay;
        public DateTime lastTimecodeUpdate;

        internal void Reset()
        {
            chop = null;
            chopIn = 0.0;
            chopOuts = new List<double>();
            hasChopIn = false;
            replay = false;
        }
    }
}
