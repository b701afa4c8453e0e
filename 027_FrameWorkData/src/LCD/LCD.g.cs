#pragma warning disable 1591, 0612

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.LCD {
  #region Messages
  #endregion

  [global::System.Diagnostics.DebuggerNonUserCode]
  public static partial class LCD {
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion

    #region Static variables
    internal static readonly object Descriptor = null;
    #endregion
  }
}
