using System;

namespace Components.UI.Services.Interfaces.Entities
{
    //
    // Summary:
    //   The event argument for the audio source index changes
    public class OutputAudioSourceEventArgs : EventArgs
    {
        /// <summary>
        /// Settable after creation, so every handler sharing this instance sees a change.
        /// </summary>
        public int OutputIndex { get; set; }
    }
}
