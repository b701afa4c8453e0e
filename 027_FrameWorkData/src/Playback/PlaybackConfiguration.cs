/*
 * Holds a Descriptor that its static constructor sets to null, and a RegisterAllExtensions that
 * leaves the registry unchanged.
 */
namespace FrameWork.Data.Playback
{
    #region Static variables

    [System.Diagnostics.DebuggerNonUserCode()]
    public static class PlaybackConfiguration
    {
        internal static readonly object Descriptor;
        public static void RegisterAllExtensions(Google.ProtocolBuffers.ExtensionRegistry registry)
        {
        }
        static PlaybackConfiguration()
        {
            Descriptor = null;
        }
    }

    #endregion

}
