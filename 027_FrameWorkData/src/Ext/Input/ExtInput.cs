/*
 * Holds the Protocol Buffers extension hooks for this input namespace, with a null descriptor and
 * no extensions to register.
 */
namespace FrameWork.Data.Ext.Input {
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static class ExtInput {
        #region Static variables
        internal static readonly object Descriptor;
        static ExtInput() {
            Descriptor = null;
        }
        #endregion

        #region Extensions
        /// <summary>
        /// Leaves the registry unchanged, so calling it has no effect.
        /// </summary>
        public static void RegisterAllExtensions(global::Google.ProtocolBuffers.ExtensionRegistry registry) {
        }
        #endregion
    }
}
