/*
 * Declares a protocol-buffers-style static holder whose extension registration adds nothing and
 * whose Descriptor is always null.
 */
namespace FrameWork.Data.Network.Input.Record
{
    using global::Google.ProtocolBuffers;
    using global::Google.ProtocolBuffers.Collections;
    using global::Google.ProtocolBuffers.Descriptors;
    using pb = global::Google.ProtocolBuffers;
    using pbc = global::Google.ProtocolBuffers.Collections;
    using pbd = global::Google.ProtocolBuffers.Descriptors;
    using scg = global::System.Collections.Generic;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class NetworkInputRecord
    {
        internal static readonly object Descriptor;
        /// <summary>
        /// The body is empty, so the registry, even a null one, is never touched.
        /// </summary>
        public static void RegisterAllExtensions(pb::ExtensionRegistry registry)
        {
        }

        static NetworkInputRecord()
        {
            // Runs once before first use, so readers of Descriptor always get null.
            Descriptor = null;
        }
    }
}
