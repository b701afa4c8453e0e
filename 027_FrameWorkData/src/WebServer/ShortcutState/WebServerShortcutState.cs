/*
 * Holds a Descriptor field that the static constructor sets to null, and a RegisterAllExtensions
 * method that adds nothing to the registry it is given.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;

namespace FrameWork.Data.WebServer.ShortcutState {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class WebServerShortcutState {
    #region Extension registration
    internal static readonly object Descriptor;
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    #endregion
    static WebServerShortcutState() {
      Descriptor = null;
    }
  }
}
