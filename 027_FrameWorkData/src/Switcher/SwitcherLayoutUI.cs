/*
 * Exposes a static Descriptor that the static constructor sets to null, and a
 * RegisterAllExtensions method whose empty body leaves the passed registry unchanged.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class SwitcherLayoutUI {
    #region Extension registration
    /// <summary>
    /// Being readonly, this can be assigned only in the static constructor, which leaves it null.
    /// </summary>
    internal static readonly object Descriptor;
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    #endregion
    static SwitcherLayoutUI() {
      Descriptor = null;
    }
  }
}

#endregion Designer generated code
