/*
 * Provides a static extension-registration hook whose body adds nothing to the registry, and a
 * readonly Descriptor field that nothing in this class assigns, so it stays null.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class SwitcherThumbnails {
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
  }
  
}
