// Namespaces that this part's files name in a using line and from which they use nothing.
namespace Components.UI.Program { }
namespace Framework.Common.Identifiers { }
namespace Framework.UI.Video.Contracts { }
namespace Framework.UI.Video.Input { }
namespace Framework.UI.Video.Recordings { }
namespace Utilities.ProtocolBuffers { }
