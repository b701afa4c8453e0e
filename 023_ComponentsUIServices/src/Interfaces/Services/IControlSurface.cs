/*
 * Reports the Ctrl, Shift, Alt and Macro modifier states of a control surface and declares a
 * ModifierKeyChanged event.
 */
using System;

namespace Components.UI.Services.Interfaces.Services
{
    public interface IControlSurface
    {
        #region Events
        event EventHandler<ModifierKeyChangedEventArgs> ModifierKeyChanged;
        #endregion
        #region Properties
        bool Ctrl { get; }
        bool Shift { get; }
        bool Alt { get; }
        bool Macro { get; }
        #endregion
    }
}
