/*
 * Holds a descriptor placeholder that the static constructor sets to null, and an extension
 * registration hook that adds nothing to the registry it is given.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Router {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGenerated()]
  public static class RouterConfiguration {
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static constructor
    static RouterConfiguration() {
      // Reading Descriptor from another class forces this constructor to run first.
      Descriptor = null;
    }
    #endregion
    
  }
}
#endregion Designer generated code
