namespace Components.UI.Switcher
{
    using System.Collections.Generic;

    /// <summary>
    /// Simulated input that groups physical inputs. It sits in its own registry list, which comes
    /// after the physical inputs in the merged list.
    /// </summary>
    public class SimulatedInputSwitcher : ISwitcherInput, IPhysicalSource
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SimulatedInputSwitcher"/> class.
        /// </summary>
        public SimulatedInputSwitcher()
           : base()
        {
            // Both lists start empty so configuration can fill them. The entries here are separate
            // references from the ones in the static registry's lists unless the same objects are
            // added to both.
            this.ListOfPhysInputs = new List<PhysicalInputSwitcher>();
            this.ListOfAudioInputs = new List<AudioInputSwitcher>();
        }

        #endregion Constructors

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
        /// Gets or sets the Alias of the switcher input.
        /// This is a name based on a projector layout
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// Gets or sets the type of switcher input.
        /// This is used to identify the SimulatedInput
        /// control to the switcher control
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        ///Gets or sets the switcher input number.
        /// This is the number associated with
        /// the array of switcher inputs
        /// </summary>
        public int SwitcherInputNumber { get; set; }

        /// <summary>
        /// Gets or sets a list of physical inputs that this Simulated input is controlling. This is taken from the configuration file.
        /// </summary>
        public List<PhysicalInputSwitcher> ListOfPhysInputs { get; set; }

        /// <summary>
        /// Gets or sets the list of audio commands - when an audio input is set to the Same audi input as the source, it will be added to this list
        /// </summary>
        public List<AudioInputSwitcher> ListOfAudioInputs { get; set; }
        #endregion
    }
}
