/*
 * Declares delegate types for shortcut triggering, with no arguments, and for toggling, with a
 * bool result.
 */
using Framework.UI.Input;
using Framework.UI.Shortcuts.Models;

namespace Components.UI.Publishing.Data
{
    public delegate void ShortcutTriggeredEvent();
    public delegate void ShortcutToggledEvent(bool result);
}
