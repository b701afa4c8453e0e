// Namespace that Command.cs names in a using line and from which it uses nothing.
namespace Components.UI.Shortcuts.Interface { }
