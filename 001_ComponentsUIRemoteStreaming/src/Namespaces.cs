// Namespaces that this part's files name in a using line and from which they use nothing.
namespace Components.UI.ServicesResources { }
namespace Components.UI.Tools { }
namespace Components.UI.RemoteStreaming.Streaming { }
namespace Framework.Data.Directory { }
namespace Framework.Data.Transfer { }
namespace Framework.UI.Controls { }
namespace Framework.UI.Data { }
namespace FrameWork.Communication.CLR { }
namespace FrameWork.Win32Utilities.CLR { }
