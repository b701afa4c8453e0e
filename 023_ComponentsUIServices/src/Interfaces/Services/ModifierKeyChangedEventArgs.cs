/*
 * Event data naming a modifier key and the boolean value it changed to, both fixed at
 * construction.
 */
using System;

namespace Components.UI.Services.Interfaces.Services
{
    public class ModifierKeyChangedEventArgs : EventArgs
    {
        public ModifierKeyChangedEventArgs(string modifierKey, bool newValue)
        {
            ModifierKey = modifierKey;
            NewValue = newValue;
        }

        public string ModifierKey { get; private set; }
        public bool NewValue { get; private set; }
    }
}
