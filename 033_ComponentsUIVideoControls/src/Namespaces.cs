// Namespaces that this part's files name in a using line and from which they use nothing
// are declared here so that those lines compile.
namespace Components.UI.Controls.Overlays { }
namespace Components.UI.Controls.Resources { }
namespace Components.UI.Styles.Resources { }
namespace FrameWork.Data.Settings { }
namespace Framework.UI.Admin.Localization { }
namespace Framework.Win32Utilities { }
namespace Framework.Versions { }
namespace Framework.UI.Video.Volumetrics { }
