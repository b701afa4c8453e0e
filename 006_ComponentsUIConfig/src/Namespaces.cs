// Namespaces that other parts name in using lines and from which they use nothing.
// Components.UI.Config.Xml and Components.UI.Config.DirectoryProperties are left out: a namespace
// of that name would hide the bus's Xml type here, and the DirectoryProperties class.
namespace FrameWork.Communication.CLR { }
namespace Components.UI.Config.BackGroundConfig { }
namespace Components.UI.Config.Config2.Output { }
namespace Components.UI.Config.ConfigHelper { }
namespace Components.UI.Config.CurrentUserConfig { }
namespace Components.UI.Config.Entities { }
namespace Components.UI.Config.Interfaces.Constants { }
namespace Components.UI.Config.Interfaces.Varieties { }
namespace Components.UI.Config.LiveSetConfig { }
namespace Components.UI.Config.MetaData { }
namespace Components.UI.Config.PathsAndXML.UserXML { }
namespace Components.UI.Config.PresetConfig { }
namespace Components.UI.Config.ProductConfig { }
namespace Components.UI.Config.SessionStates { }
