using System;

namespace Components.UI.Shortcuts
{
    public partial class Shortcuts
    {
        /// <summary>Adds the action's shortcut, if new, and attaches its handler.</summary>
        public bool AddShortcut(ShortcutAction action)
        {
            if (action == null || string.IsNullOrEmpty(action.Event))
                return false;
            bool added = AddDynamicShortcut(action.Event);
            AttachToShortcut(action.Event.ToLower(), action.Action);
            return added;
        }

        /// <summary>
        /// With forceShortcutExecution the shortcut runs at once, before this call returns,
        /// instead of in its default processing.
        /// </summary>
        public bool TriggerShortcut(string shortcut, ShortcutEventArgs e, bool isLogged = true, bool forceShortcutExecution = false)
        {
            return TriggerShortcut(shortcut, e, forceShortcutExecution ? ShortcutProcessing.Immediate : ShortcutProcessing.NotSpecified, isLogged);
        }
    }
}
