/*
 * Event data reporting a push from one output index to another, plus an auto flag.
 */
using System;

namespace Modules2.Replay.WPF {
    public class PushToProgramDoneEventArgs : EventArgs {
        /// <summary>
        /// Values are fixed at construction; private setters stop event handlers from changing
        /// them.
        /// </summary>
        public PushToProgramDoneEventArgs(int fromOutputIndex, int toOutputIndex, bool auto) {
            FromOutputIndex = fromOutputIndex;
            ToOutputIndex = toOutputIndex;
            Auto = auto;
        }
        public int FromOutputIndex { get; private set; }
        public int ToOutputIndex { get; private set; }
        public bool Auto { get; private set; }
    }
}
