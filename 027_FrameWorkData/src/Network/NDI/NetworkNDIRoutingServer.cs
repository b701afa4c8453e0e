/*
 * Holds a Descriptor field, which the static constructor sets to null, and an extension hook that
 * registers nothing; the message classes' static constructors read Descriptor, which runs this
 * constructor first.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace FrameWork.Data.Network.NDI {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public static class NetworkNDIRoutingServer {
    #region Extensions
    internal static readonly object Descriptor;
    /// <summary>
    /// Has an empty body, so the registry passed in gets no extensions.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }

    #endregion
    #region Static constructor
    static NetworkNDIRoutingServer() {
      Descriptor = null;
    }
    #endregion
  }
}
#endregion Designer generated code
