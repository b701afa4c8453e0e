/*
 * Carries a request to configure one audio stream, with the element that a popup can be placed
 * against; both start unset and are filled in by the sender.
 */
using System.Windows;

namespace Components.UI.AudioMixer
{
    public class AudioConfigRequestEventArgs
    {
        private System.Windows.FrameworkElement _PlacementTarget = null;
        private IAudioStream _AudioStream;

        public AudioConfigRequestEventArgs()
        {
        }

        public FrameworkElement PlacementTarget
        {
            get { return _PlacementTarget; }
            set { _PlacementTarget = value; }
        }

        public IAudioStream AudioStream
        {
            get { return _AudioStream; }
            set { _AudioStream = value; }
        }

    }
}
