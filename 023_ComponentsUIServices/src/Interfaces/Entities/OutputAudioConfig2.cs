using Components.UI.Services.Interfaces.Services;

namespace Components.UI.Services.Interfaces.Entities
{
    //
    // Summary:
    //      Represent the OutputAudioConfig2 object
    public class OutputAudioConfig2
    {
        #region Init

        /// <summary>
        /// Both names are stored as given, without null or empty checks. Afterwards only this class
        /// or a subclass can change them.
        /// </summary>
        public OutputAudioConfig2(string physicalOutput, string logicalOutput)
        {
            PhysicalOutput = physicalOutput;
            LogicalOutput = logicalOutput;
        }

        #endregion
        
        #region Public Properties
        /// <summary>
        /// Returns the physical output associated with the audio source 
        /// </summary>
        public string PhysicalOutput { get; protected set; }

        /// <summary>
        /// Returns the logical output associated with the audio source 
        /// </summary>
        public string LogicalOutput { get; protected set; }

        #endregion
    }
}
