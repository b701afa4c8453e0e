namespace Components.UI.Switcher
{
    using System.Collections.Generic;

    /// <summary>
    /// Physical switcher input. Its list position in SwitcherInputs is independent of
    /// SwitcherInputNumber, and lookups match it by InternalName, with blank names skipped.
    /// </summary>
    public class PhysicalInputSwitcher : ISwitcherInput
    {
        public PhysicalInputSwitcher()
        {
            // The list starts empty so configuration loading can append to it without a null
            // check.
            ListOfAudioInputs = new List<AudioInputSwitcher>();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the internal name of the switcher input.
        /// This is the name used by the Config and other controls and is the first name
        /// given to a switcher input.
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
        /// Gets or sets the Readme velocity command for the read state of the input
        /// </summary>
        public string ResponseName { get; set; }

        /// <summary>
        /// The Write command for the the switcher
        /// </summary>
        public string CommandName { get; set; }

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
        /// Gets or sets the readme to change and the command to change the channel.
        /// This will be populated by the Configuration file
        /// </summary>
        public List<AudioInputSwitcher> ListOfAudioInputs { get; set; }

        /// <summary>
        /// Gets or sets the flag for if the physical input is a IP source
        /// </summary>
        public bool IsIPSource { get; set; }

        #endregion Properties

      
    }
}
