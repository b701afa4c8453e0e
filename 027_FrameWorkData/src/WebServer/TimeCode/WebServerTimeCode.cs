/*
 * Static holder with a descriptor field set to null and a RegisterAllExtensions method whose body
 * is empty, so calling it leaves the registry it is given unchanged.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.WebServer.TimeCode {
  #region Static variables
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class WebServerTimeCode {
    internal static readonly object Descriptor = null;
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
  }
  #endregion
}

#endregion Designer generated code
