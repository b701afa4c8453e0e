/*
 * Dialog model that holds one audio mixer reference and can copy itself.
 */
using System.Windows;
using System.Windows.Controls;
using Framework.UI;

namespace Components.UI.AudioMixer
{
    public class AudioMixerDialog : DialogModel
    {
        private IAudioMixer _Audiomixer;

        public AudioMixerDialog(IAudioMixer audiomixer)
        {
            Audiomixer = audiomixer;
        }

        public IAudioMixer Audiomixer
        {
            get { return _Audiomixer; }
            set { _Audiomixer = value; }
        }

        public override object Clone()
        {
            // The copy wraps the same mixer reference, so the original and the clone act on one
            // mixer.
            return new AudioMixerDialog(Audiomixer);
        }
    }
}
