using System;

namespace Components.UI.Switcher.Models
{
    /// <summary>
    /// Raised by a keyer before it steps its transition preset; a handler that takes the step sets Handled.
    /// </summary>
    public class SwitchBinEventArgs : EventArgs
    {
        public int Seed { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Raised by a keyer before it selects a transition preset; a handler that takes the selection
    /// sets Handled and hands the keyer the index to keep in SavePresetIndex.
    /// </summary>
    public class UpdatingTransitionEventArgs : EventArgs
    {
        public int PresetIndex { get; set; }
        public int SavePresetIndex { get; set; }
        public bool Handled { get; set; }
    }
}
