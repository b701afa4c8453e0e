/*
 * Provides an extension registration point that does nothing: RegisterAllExtensions leaves the
 * registry it is given unchanged, and the static constructor sets Descriptor to null, so
 * registering these extensions has no effect.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Ext.Output {
  #region Messages

  #region Extensions
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class ExtOutput {
    internal static readonly object Descriptor;
    #region Extensions
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion Extensions
    static ExtOutput() {
      Descriptor = null;
    }
  }
  #endregion

  #endregion Messages
}

#endregion Designer generated code
