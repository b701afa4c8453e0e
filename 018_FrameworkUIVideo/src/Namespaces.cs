// Namespaces that this part's files name in a using line and from which they use nothing:
// declared here so that those lines compile.
namespace Framework.UI.IdControl { }
namespace Framework.UI.Switcher { }
namespace Framework.UI.Update { }
namespace Framework.UI.ViewModels { }
namespace Framework.UI.Backend { }
namespace Framework.Admin { }
namespace Framework.Data.XData { }
namespace Framework.Data.Configuration { }
namespace Framework.Debug { }
namespace Framework.Digging { }
namespace Framework.Digging.Old { }
namespace Framework.Macros { }
namespace Components.Data { }
namespace Components.UI.Widget { }
namespace Platform.Config { }
namespace NDIViewState.Types { }
namespace VirtualSwitcher.Types { }
namespace DiagnosticsTraceSource.Protobuf { }
namespace Utilities.ProtocolBuffers { }
namespace Utilities.DataFlow { }
namespace Utilities.DataFlow.UIControls { }
namespace FrameWork.FcDefaults { }
namespace FrameWork.TimeCode.Common.Types { }
namespace FrameWork.RemoteSource.CLR { }
namespace FrameWork.RemoteSource.IdentifySources.CLR { }
