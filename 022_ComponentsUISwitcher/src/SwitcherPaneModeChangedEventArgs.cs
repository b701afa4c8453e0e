/*
 * Carries the new switcher configuration mode to pane-mode change handlers as a read-only field.
 */
using System;
using Components.UI.Switcher.Interfaces.Constants;

namespace Components.UI.Switcher
{
    public class SwitcherPaneModeChangedEventArgs : EventArgs
    {
        public readonly SwitcherConfigurationMode Mode;

        public SwitcherPaneModeChangedEventArgs(SwitcherConfigurationMode scm)
        {
            Mode = scm;
        }
    }
}
