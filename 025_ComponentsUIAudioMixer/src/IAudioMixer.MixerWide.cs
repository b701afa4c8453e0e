/*
 * Declares the mixer-wide part of the partial mixer interface, which also inherits output
 * configuration: input and output counts and names, recording and output-configured flags, master
 * volume and LTC control.
 */
using System.Collections.Generic;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.VideoControls;

namespace Components.UI.AudioMixer
{
    public partial interface IAudioMixer : IConfiguresAudioOutputs
    {
        #region properties

        int NumInputs { get; }

        int NumOutputs { get; }

        TeeManager TeeManager { get; set; }


        List<string> InputNames { get; }

        bool CurrentlyRecording { get; set; }

        bool IsOutput2AudioConfigured { get; set; }

        bool IsOutput1AudioConfigured { get; set; }

        #endregion

        #region methods

        void SetMasterVolume( double v );

        void EnableLtc( int inputNumber );
        /// <summary>
        /// Matches the standard event-handler signature, so it can be subscribed directly to an
        /// event carrying SDIAudioEventArgs.
        /// </summary>
        void OnAllowSDIEmbeddedChanged( object sender, SDIAudioEventArgs e );

        #endregion
    }
}
