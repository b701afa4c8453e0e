/*
 * Wraps a named shortcut as a WPF command. Executing it passes the command parameter to
 * TriggerShortcut on the shared shortcut registry, and it can execute only while ShortcutName is
 * non-empty.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Components.UI.Shortcuts;

namespace Modules2.Replay.WPF
{
    public class ExecuteShortcutCommand : ICommand
    {
#pragma warning disable 067
        /// <summary>
        /// This event is never raised, which is why the unused-event warning is suppressed.
        /// Changing ShortcutName does not prompt WPF to query CanExecute again.
        /// </summary>
        public event EventHandler CanExecuteChanged;
#pragma warning restore 067

        public bool CanExecute (object parameter)
        {
            return !string.IsNullOrEmpty(this.ShortcutName);
        }

        public void Execute (object parameter)
        {
            if (!string.IsNullOrEmpty(this.ShortcutName))
            {
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(this.ShortcutName, parameter);
            }
        }

        public ExecuteShortcutCommand (string shortcut)
        {
            ShortcutName = shortcut;
        }

        public ExecuteShortcutCommand ()
        {
        }

        public string ShortcutName { get; set; }
    }
}
