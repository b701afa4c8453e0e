// Namespaces that this part's files name in a using line and from which they use nothing,
// declared here so that those lines compile.
namespace Components.UI.Ext.Controls.Models { }
namespace Components.UI.Ext.Settings { }
namespace Components.UI.Services.Udp { }
namespace FrameWork.Communication { }
namespace FrameWork.Win32Utilities.CLR { }
namespace Framework.UI.Video.Settings { }
