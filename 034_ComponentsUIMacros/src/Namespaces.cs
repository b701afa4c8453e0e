// Namespaces that this part's files name in a using line and take nothing from: declared empty here
// so that the using lines resolve.
namespace Components.UI.Macros.Editor { }
namespace Components.UI.Macros.InputBuilding { }
namespace Components.UI.Macros.Extensions { }
namespace Components.UI.Macros.Management { }
namespace Macros { }
namespace Onyx.UI.Languages { }
namespace Onyx.UI.Controls { }
namespace WIN32API { }
namespace Framework.Communication { }
namespace FrameWork.Configuration { }
namespace FrameWork.Net { }
namespace FrameWork.Communication.V4CLRAccess { }
namespace Framework.UI.Conflicts { }
namespace Framework.UI.ContentManagement { }
namespace Framework.UI.NetworkManagement { }
namespace Framework.UI.Debugger { }
