/*
 * Static protocol-buffer holder: registering its extensions adds nothing to the registry, and its
 * descriptor stays null once the type is initialized.
 */
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.Network {
  [global::System.Diagnostics.DebuggerNonUserCode]
  public static class NetworkSnapshot {
    #region Extension registration
    /// <summary>
    /// Callers can pass any registry, which comes back unchanged.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    internal static readonly object Descriptor;
    static NetworkSnapshot() {
      Descriptor = null;
    }
    #endregion
  }
}
