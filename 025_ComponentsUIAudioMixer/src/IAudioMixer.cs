/*
 * Declares the mixer operations AudioMixer4 implements: setting follow info, querying AGC and solo
 * state, restoring defaults, watching external source changes and fetching the input/output list
 * as XML.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Components.UI.AudioMixer
{
    public partial interface IAudioMixer
    {
        #region Methods
        /// <summary>
        /// Set which audio inputs are visible
        /// </summary>
        /// <param name="inputsToChange"></param>
        void SetVisibleSources(Dictionary<int, SourceFollowInfo> inputsToChange);
        bool IsStreamAgcEnabled();
        bool IsAnySoloChecked();
        void SetToDefaults(bool preservePersistenceFile);
        void StartWatchingInputChanges();
        XElement GetAudioList();
        #endregion
    }
}
