/*
 * Describes one mixer stream for the UI: identity and display name, fader, mute, solo and
 * noise-gate settings, a silence test and flags for its kind.
 */
using Framework.UI.Video.AudioMixer;

namespace Components.UI.AudioMixer
{
    public interface IAudioStream
    {
        #region properties

        string Id { get; set; }

        int Index { get; set; }

        float FaderLevelDb { get; set; }

        bool Mute { get; set; }

        bool Solo { get; set; }

        float NoiseGateThreshold { get; set; }

        string DisplayName { get; set; }

        #endregion

        #region methods

        void TriggerConfigRequest( AudioConfigRequestEventArgs args );

        /// <summary>
        /// OutputStream, which implements this, treats a soloed stream as audible when forPhones is
        /// true.
        /// </summary>
        bool GetIsSilent( bool forPhones, bool applyMute = true );

        #endregion

        bool IsOutput { get;  }
        bool IsIpSource { get; }
        bool IsTalkbackSource { get; }
        
    }
}
