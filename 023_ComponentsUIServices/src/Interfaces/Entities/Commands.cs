/*
 * A command pairs a name with a command handler and a state handler, both taking an ICommandState.
 * The state's details are read-only except Handled, which handlers may set.
 */
using Components.UI.Services.Interfaces.Services;

namespace Components.UI.Services.Interfaces.Entities
{
    public delegate void CommandHandler(ICommandState state);

    public interface ICommand
    {
        IShortcutProvider ShortcutsProvider { get; }

        string Name { get; }

        CommandHandler CommandHandler { get; }

        CommandHandler StateHandler { get; }

        bool IsAsync { get; }
    }

    public interface ICommandState
    {
        string CommandName { get; }

        string SenderName { get; }

        object Key { get; }

        bool Handled { get; set; }

        bool CreatedByDelegate { get; }

        bool Delegated { get; }

        object Value { get; }
    }
}
