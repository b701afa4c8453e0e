/*
 * Exposes a static Descriptor field, which the static constructor sets to null, and an extension
 * registration hook for Protocol Buffers registries.
 */
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.AudioMixer {
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public static class AudioMixerConfiguration {
		#region Static variables
		internal static readonly object Descriptor;
		#endregion
		#region Extension registration
		/// <summary>
		/// Leaves the given registry unchanged, since the body registers no extensions.
		/// </summary>
		public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
		}
		#endregion
		#region Static initialization
		static AudioMixerConfiguration() {
			Descriptor = null;
		}
		#endregion
	}
}
