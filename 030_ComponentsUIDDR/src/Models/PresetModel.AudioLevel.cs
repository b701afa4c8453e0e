namespace Components.UI.DDR.Models
{
    public partial class PresetModel
    {
        /// <summary>The preset levels DDR's _set_audio_level shortcut switches between (ratios).</summary>
        public readonly double MUTE_AUDIO_LEVEL = 0.0;
        public readonly double FADE_AUDIO_LEVEL = 1.0;

        private double _audioLevel = 1.0;

        /// <summary>
        /// The whole preset's audio level (a ratio). The player's playlist carries each clip's own
        /// volume only, so this level is the preset's setting, not sent to the player.
        /// </summary>
        public double AudioLevel
        {
            get { return _audioLevel; }
            set
            {
                if (value == _audioLevel) return;
                _audioLevel = value;
                NotifyPropertyChanged("AudioLevel");
            }
        }
    }
}
