// Namespaces that this part's files name in a using line and from which they use nothing,
// declared here so that those lines compile.
namespace Common.Net { }
namespace CommServer.Requests { }
namespace Components.UI.Record.Media { }
namespace Components.UI.Record.Rendering { }
namespace Components.UI.Record.Views { }
namespace Components.UI.Services { }
namespace Components.UI.Services.Extensions { }
namespace Components.UI.Switcher.Interfaces { }
namespace Components.UI.VideoControls.Configuration { }
namespace Framework.Data { }
namespace Framework.Debug { }
namespace Framework.Services { }
namespace Framework.Utilities { }
