/*
 * Holds a static Descriptor field that is set to null on first use of the class, plus an
 * extension-registration method that adds nothing to the registry it is given.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.HardwareCodecs {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class HardwareCodecs {
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    #region Static constructor
    static HardwareCodecs() {
      // Anything reading Descriptor gets null and must handle that case.
      Descriptor = null;
    }
    #endregion
    /// <summary>
    /// Leaves the registry unchanged, so repeated calls have no effect.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
  }
}

#pragma warning restore 1591, 0612, 3021
#endregion
