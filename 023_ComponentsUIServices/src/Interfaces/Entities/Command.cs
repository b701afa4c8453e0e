/*
 * Describes a command: a name, the handler that runs it, an optional state handler, an async flag
 * and the shortcut provider it was created with. All values are set once by the constructors and
 * are read-only from outside.
 */
using Components.UI.Shortcuts.Interface;

namespace Components.UI.Services.Interfaces.Entities
{
    public class Command : ICommand
    {
        /// <summary>
        /// Chains to the full constructor with a null state handler.
        /// </summary>
        public Command(IShortcutProvider shortcutsProvider, string name, CommandHandler handler, bool isAsync = false) : this(shortcutsProvider, name, handler, null, isAsync)
        {
        }

        public Command(IShortcutProvider shortcutsProvider, string name, CommandHandler commandHandler, CommandHandler stateHandler, bool isAsync)
        {
            ShortcutsProvider = shortcutsProvider;
            Name = name;
            CommandHandler = commandHandler;
            StateHandler = stateHandler;
            IsAsync = isAsync;
        }

        public IShortcutProvider ShortcutsProvider { get; private set; }
        public string Name { get; private set; }
        public CommandHandler CommandHandler { get; private set; }
        public CommandHandler StateHandler { get; private set; }
        public bool IsAsync { get; private set; }
    }
}
