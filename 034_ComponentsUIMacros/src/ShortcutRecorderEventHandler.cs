/*
 * Delegate type for handlers that receive a numeric delta and a shortcut string.
 */
namespace Components.UI.Macros
{
    internal delegate void ShortcutRecorderEventHandler(double delta, string shortcut);
}
