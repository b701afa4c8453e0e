using System;

namespace Components.UI.Controls
{
    /// <summary>
    /// The movement of a drag, sent by ScrubBar.DeltaChanged while visual updates are disabled.
    /// </summary>
    public class DeltaEventArgs : EventArgs
    {
        public double Delta { get; set; }
    }

    /// <summary>
    /// Which end of an in/out range changed.
    /// </summary>
    public enum IoChangeType
    {
        In,
        Out
    }
}
