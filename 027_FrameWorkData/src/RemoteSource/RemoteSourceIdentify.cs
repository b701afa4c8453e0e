/*
 * Exposes a static Descriptor that the static constructor sets to null, and a
 * RegisterAllExtensions method that leaves the given registry unchanged, so this class registers
 * no extensions.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.RemoteSource {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static partial class RemoteSourceIdentify {
    internal static readonly object Descriptor;
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    static RemoteSourceIdentify() {
      Descriptor = null;
    }
  }
}

#endregion Designer generated code
