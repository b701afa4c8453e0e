using Components.UI.VideoControls.Interfaces;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// The transition kinds under the names the replay program uses: a playlist's crossfade is the playlist transition.
    /// </summary>
    public static class TransitionTypeConstants
    {
        public const eTransitionTypes eCrossFade = eTransitionTypes.Playlist;
    }
}
