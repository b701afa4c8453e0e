// Namespaces that the part's files name in using lines and that hold no types (PLAN.md rule 4).
namespace FrameWork.Types { }
namespace Utilities.ProtocolBuffers.CLR { }
