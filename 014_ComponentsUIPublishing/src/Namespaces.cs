// Namespaces that this part's files name in a using line and from which they use nothing.
namespace Framework.UI.Input { }
namespace Framework.UI.Shortcuts.Models { }
namespace Components.UI.Model { }
namespace Framework.Publishing.Model { }
