using System;

namespace Components.UI.Shortcuts
{
    /// <summary>A shortcut name with the handler that runs when it is triggered.</summary>
    public class ShortcutAction
    {
        public string Event { get; set; }

        public EventHandler<ShortcutEventArgs> Action { get; set; }
    }
}
