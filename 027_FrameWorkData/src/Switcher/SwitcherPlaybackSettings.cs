/*
 * Exposes a Protocol Buffers extension-registration hook and an internal descriptor field, both
 * without content: registration adds nothing and the descriptor stays null.
 */
using pb = global::Google.ProtocolBuffers;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class SwitcherPlaybackSettings {
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    #region Extensions
    /// <summary>
    /// Empty body, so the registry passed in gains no extensions.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static constructor
    static SwitcherPlaybackSettings() {
      // Any reader of Descriptor gets null.
      Descriptor = null;
    }
    #endregion
  }
}
