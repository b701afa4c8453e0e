// The files name the Config2 namespace of Components.UI.Config by its last part (Config2.Show).
global using Config2 = Components.UI.Config.Config2;

// Namespaces that this part's files name in a using line and from which they use nothing.
namespace Framework.Debug.CLR { }
namespace Framework.UI.BaseControls { }
namespace Framework.UI.Controls { }
namespace Framework.UI.Models { }
namespace Framework.UI.Utilities { }
namespace FrameWork.Win32Utilities.CLR { }
namespace FrameWork.Win32Utilities.CLR.Graphics { }
