// Namespaces that this part's files name in a using line and from which they use nothing.
namespace Components.UI.RemoteCapture.Control.Audio { }
namespace FrameWork.Data.Bindings { }
namespace FrameWork.Data.Bindings.Controllers { }
namespace Framework.UI.Input { }
namespace Framework.UI.Video.SourceProperties { }
