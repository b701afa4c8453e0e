namespace Components.UI.Switcher
{
    using System.Collections.Generic;

    /// <summary>
    /// This class defines an audio input for the switcher
    /// </summary>
    public class AudioInput : ISwitcherInput
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioInput"/> class.
        /// </summary>
        public AudioInput()
        {
            // The list starts empty, so callers can add to it without checking for null.
            this.ListOfAudioInputs = new List<AudioInputSwitcher>();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the internal name of the switcher input.
        /// This is the name used by other controls and is the first name
        /// given to a switcher input
        /// </summary>
        public string InternalName { get; set; }

        /// <summary>
        /// Gets or sets the long name of the switcher input.
        /// This is the long name used in the button
        /// </summary>
        public string DefaultLongName { get; set; }

        /// <summary>
        /// Gets or sets the short name of the switcher input.
        /// This is the short name used in the button
        /// </summary>
        public string DefaultShortName { get; set; }

        /// <summary>
        /// Gets or sets the audio name of the switcher input.
        /// </summary>
        public string DefaultAudioName { get; set; }

        /// <summary>
        /// Gets or sets the Alias of the switcher input.
        /// This is a name based on a projector layout
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// Gets or sets the type of switcher input.
        /// This is used to identify the sounddelay
        /// control to the switcher control
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the switcher input number.
        /// This is the number associated with
        /// the array of switcher inputs
        /// </summary>
        public int SwitcherInputNumber { get; set; }

        /// <summary>
        /// Gets or sets the list of audio input switchers of this audio input.
        /// </summary>
        public List<AudioInputSwitcher> ListOfAudioInputs { get; set; }
        #endregion Properties
    }
}
