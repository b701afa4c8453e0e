// Holder class of the utility protocol file; the AutoColor and CombineVideo view models (018) name it by alias.
namespace FrameWork.Utility.ProtocolBuffer {
  public static partial class utility {
  }
}
