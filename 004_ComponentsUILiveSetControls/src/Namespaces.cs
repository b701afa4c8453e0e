// Namespaces that this part's files name in a using line and from which they use nothing,
// declared here so that those lines compile.
namespace Components.UI.Config.ConfigHelper { }
namespace Components.UI.Styles.OnyxMeters { }
namespace Framework.Storage.Files.Versions { }
namespace Framework.Storage.Files.Versions.V2 { }
namespace Framework.Storage.Files.Versions.V3 { }
namespace Mapping { }
namespace OnyxLoggerSpace { }
namespace Utilities.LiveSet.Compiler.Data { }
namespace Utilities.LiveSet.Compiler.Utilities { }
