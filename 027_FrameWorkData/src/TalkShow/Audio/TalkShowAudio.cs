/*
 * Keeps a protocol-buffers extension hook that registers nothing, and a descriptor that the static
 * constructor sets to null.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.TalkShow.Audio {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class TalkShowAudio {
    #region Extension registration
    /// <summary>
    /// The body is empty, so the registry passed in is left as it was.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    /// <summary>
    /// Typed as object and null once the type is initialized, so readers must expect null.
    /// </summary>
    internal static readonly object Descriptor;
    #endregion
    static TalkShowAudio() {
      Descriptor = null;
    }
  }
}

#pragma warning restore 1591, 0612, 3021
#endregion
