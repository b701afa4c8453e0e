/*
 * Holds Protocol Buffers registration hooks for switcher input settings, but it registers no
 * extensions and exposes a null descriptor.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.Switcher {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class SwitcherInputSettings {
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    #region Extensions
    /// <summary>
    /// Leaves the registry unchanged, so passing one here adds no extensions.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion

    static SwitcherInputSettings() {
      // Descriptor stays null after type initialization, so callers must handle null.
      Descriptor = null;
    }
  }
}

#pragma warning restore 1591, 0612, 3021
#endregion
