/*
 * Routes named shortcut commands: providers register, handlers attach to shortcut names, and
 * commands are performed, triggered, sent to macros or have state updated, either through a
 * provider or by name alone.
 */
using System;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Interfaces.Services
{
    public interface IShortcutsService
    {
        #region Methods
        void RegisterProvider(IShortcutProvider shortcutsProvider, bool children);
        void AttachHandler(string shortcutName, CommandHandler handler);
        void PerformCommand(IShortcutProvider shortcutsProvider, string command, ICommandState state);
        void PerformCommand(string shortcutName, ICommandState state);
        /// <summary>
        /// macro defaults to true and value to null; the name-only overload requires value but
        /// keeps the macro default.
        /// </summary>
        void TriggerCommand(IShortcutProvider shortcutProvider, string commandName, object value = null, bool macro = true);
        void TriggerCommand(string commandName, object value, bool macro = true);
        void SentToMacros(IShortcutProvider shortcutProvider, string commandName, object value = null);
        void UpdateState(IShortcutProvider shortcutProvider, String commandName, object value);
        void UpdateState(String commandName, object value);
        string GetShortcutName(IShortcutProvider shortcutsProvider);
        #endregion
    }
}
