/*
 * Static holder for a protocol-buffer file descriptor and extension registration, though the
 * descriptor stays null and registering extensions adds nothing to the registry.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.Switcher {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class SwitcherInputSettingsUI {
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    #region Extensions
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    /// <summary>
    /// Runs once before the class is first used, so every read of Descriptor sees null.
    /// </summary>
    static SwitcherInputSettingsUI() {
      Descriptor = null;
    }
  }
}
