/*
 * Declares a static holder whose descriptor field is set to null and whose extension registration
 * adds nothing.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.PTZ {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class PTZSettings {
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    #region Extensions
    /// <summary>
    /// Leaves the given registry unchanged, so calling it registers no extensions.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    /// <summary>
    /// Runs once before the class is first used, so Descriptor is null from then on.
    /// </summary>
    static PTZSettings() {
      Descriptor = null;
    }
  }
  #endregion
}
