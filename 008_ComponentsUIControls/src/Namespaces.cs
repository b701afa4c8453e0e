// Namespaces that this part's files name in a using line and from which they use nothing.
namespace Components.UI.Controls.MediaTrimming.Dynamic { }
namespace Components.UI.Controls.MediaTrimming.Controls.Dynamic { }
namespace Framework.UI.Controls { }
namespace Framework.Platform { }
namespace FrameWork.Display.CLR { }
