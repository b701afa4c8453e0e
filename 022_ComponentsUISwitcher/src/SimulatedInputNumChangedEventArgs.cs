/*
 * Event data holding one integer, set by the constructor and kept fixed by readonly.
 */
using System;

namespace Components.UI.Switcher
{
    public class SimulatedInputNumChangedEventArgs : EventArgs
    {
        public readonly int iSimInpNum;

        public SimulatedInputNumChangedEventArgs(int SIN)
        {
            iSimInpNum = SIN;
        }
    }
}
