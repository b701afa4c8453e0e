/*
 * Holds a static descriptor that is always null, and offers an extension registration method that
 * leaves the given registry untouched.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.AudioMixer {
  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class AudioMixerConfigurationUI {
    internal static readonly object Descriptor;
    /// <summary>
    /// The body is empty, so repeated calls change nothing.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    static AudioMixerConfigurationUI() {
      Descriptor = null;
    }
  }
}
