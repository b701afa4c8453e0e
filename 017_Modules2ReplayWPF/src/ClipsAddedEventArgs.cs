/*
 * Event data holding two caller-supplied lists: added Clip objects and integer clip angles.
 */
using System;
using System.Collections.Generic;

namespace Modules2.Replay.WPF {
    public class ClipsAddedEventArgs : EventArgs {
        /// <summary>
        /// Stores both list references as given, without copying or null checks.
        /// </summary>
        public ClipsAddedEventArgs(List<Clip> clipsAdded, List<int> clipAngles) {
            ClipsAdded = clipsAdded;
            ClipAngles = clipAngles;
        }
        public List<Clip> ClipsAdded { get; set; }
        public List<int> ClipAngles { get; set; }
    }
}
