using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.DDR {
  /// <summary>
  /// Holder for reflection information generated from DDR.proto
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class DDR {
    #region Extension registration
    /// <summary>
    /// Registers all extensions defined in this proto file with the supplied ExtensionRegistry.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    /// <summary>
    /// Typed as object rather than a file descriptor, and never assigned anything but null, so any
    /// caller reading it must handle null.
    /// </summary>
    internal static readonly object Descriptor;
    #endregion
    /// <summary>
    /// The static constructor runs once before first use of DDR.
    /// </summary>
    static DDR() {
      Descriptor = null;
    }
  }
}
