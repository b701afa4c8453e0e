/*
 * A node in a tree of shortcut providers, with a parent, children, a name prefix and its own
 * commands, plus a pair of begin and end registration calls.
 */
using Components.UI.Services.Interfaces.Services;

namespace Components.UI.Services.Interfaces.Entities
{
    public interface IShortcutProvider
    {
        IShortcutsService ShortcutsService { get; set; }
        IShortcutProvider ParentShortcutsProvider { get; set; }
        string ShortcutPrefix { get; set; }

        IShortcutProvider[] ShortcutProviderChildren { get; }

        ICommand[] Commands { get; }

        void ShortcutsRegisterBegin();
        void ShortcutsRegisterEnd();
    }
}
