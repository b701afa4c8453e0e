/*
 * Contract for a named manager that keeps a list of macro events, can be globally enabled,
 * registers or unregisters events, and triggers one for a sender.
 */
namespace Components.UI.Macros
{
    using System.Collections.Generic;

    public interface IMacroManagerComponent
    {
        string Name { get; }
        
        bool GloballyEnabled { get; set; }

        IList<IMacroEventComponent> MacroEvents { get; }

        void RemoveAllEvents();

        void RegisterEvent(IMacroEventComponent eventComponent);

        bool UnregisterEvent(IMacroEventComponent eventComponent);

        bool TriggerEvent(IMacroEventComponent eventComponent, string sender, bool isLogged = true);
    }
}
