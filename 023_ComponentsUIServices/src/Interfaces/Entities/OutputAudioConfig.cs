using Components.UI.Services.Interfaces.Constants;

namespace Components.UI.Services.Interfaces.Entities
{
    public class OutputAudioConfig
    {
        #region Init

        /// <summary>
        /// Index defaults to 0. Both properties stay publicly settable after construction.
        /// </summary>
        public OutputAudioConfig(OutputAudioType sourceType, int sourceIndex = 0)
        {
            AudioType = sourceType;
            Index = sourceIndex;
        }

        #endregion
        
        #region Public Properties
        /// <summary>
        /// Gets the Type of the Source 
        /// </summary>
        public OutputAudioType AudioType { get; set; }

        /// <summary>
        /// Gets the index of the Source
        /// </summary>
        public int Index { get; set; }

        #endregion
    }
}
