/*
 * Exposes a static protocol buffer holder whose descriptor is null and whose extension
 * registration adds nothing to the given registry.
 */
using Google.ProtocolBuffers;
using pb = global::Google.ProtocolBuffers;
namespace FrameWork.Data.Network {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class NetworkInputsUI {
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    #region Extensions
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static constructor
    static NetworkInputsUI() {
      // Descriptor is readonly, so it keeps this null value for the life of the program.
      Descriptor = null;
    }
    #endregion
  }
}
