/*
 * Shows text sent on the display_message and display_error shortcuts through the notification
 * system: messages as Benign, errors as Important. Creating an instance subscribes it.
 */
using Components.UI.Config;

namespace Components.UI.Shortcuts
{
    /// <summary>
    /// These errors are non-fatal and will be reported through the notification system
    /// </summary>
    public class ErrorServer
    {
        public readonly string ERROR_SHORTCUT = "display_error";
        public readonly string MESSAGE_SHORTCUT = "display_message";

        public ErrorServer()
        {
            Shortcuts.GetShortcuts().AttachToShortcut(ERROR_SHORTCUT, HandleErrorShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut(MESSAGE_SHORTCUT, HandleErrorShortcut);
        }

        private void HandleErrorShortcut(object sender, ShortcutEventArgs e)
        {
            // Values that are not strings are ignored.
            if (e.Value is string)
            {
                // Any other name subscribed here, that is display_error, gets Important priority.
                if (e.ShortcutName == MESSAGE_SHORTCUT)
                {
                    NotificationSystem.Instance.AddMessage((string)e.Value, PriorityLevel.Benign);
                }
                else
                {
                    NotificationSystem.Instance.AddMessage((string)e.Value, PriorityLevel.Important);
                }
            }
        }
    }
}
