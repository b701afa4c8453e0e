/*
 * Holds a static Descriptor that the static constructor sets to null, and an
 * extension-registration method whose empty body adds nothing to the given registry.
 */
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.AudioMixer
{
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public static class AudioMixerVUMeters {
		
		#region Static variables

		internal static readonly object Descriptor;
		static AudioMixerVUMeters() {
			Descriptor = null;
		}
		#endregion
		#region Extension registration
		public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
		}
		#endregion
	}
}
