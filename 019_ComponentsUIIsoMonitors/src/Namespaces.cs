// Namespaces that this part's files name in a using line and from which they use nothing.
namespace Components.UI.IsoMonitors.Views.Interfaces { }
namespace Components.UI.Settings { }
namespace Components.UI.Switcher.Interfaces.Layers { }
namespace Components.UI.Switcher.Interfaces.Positioning { }
namespace Components.UI.WindowedControls.Framework { }
namespace Framework.UI.Api { }
namespace Framework.UI.Controls { }
namespace Framework.UI.Preferences { }
namespace Framework.UI.Styles { }
