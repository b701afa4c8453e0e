/*
 * Declares a static class whose Descriptor is set to null by its static constructor and whose
 * extension registration adds nothing to the registry.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
#endregion

namespace FrameWork.Data.Network.Output {

  #region Static variables for externally generated Files
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class NetworkOutput {

    internal static readonly object Descriptor;

    #region Extension registration
    /// <summary>
    /// The body is empty, so any registry argument, even null, is accepted with no effect.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion

    #region Static initializer
    static NetworkOutput() {
      // Because the field is readonly, Descriptor stays null after this one-time run.
      Descriptor = null;
    }
    #endregion

  }
  #endregion

}

#pragma warning restore 1591, 0612, 3021
