// Namespaces that the part's files name in using lines and that hold no types.
namespace FrameWork.Types { }
namespace Utilities.ProtocolBuffers.CLR { }
