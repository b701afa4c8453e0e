/*
 * A contract through which an application exposes its input counts and index offsets, its
 * combine-video, playback, network-output and switcher settings, and its lists of external input
 * and output source controllers. All properties have only getters.
 */
using System.Collections.Generic;
using Framework.UI.Video;
using Framework.UI.Video.CombineVideo;
using Framework.UI.Video.Network.Output;
using Framework.UI.Video.Playback;
using Framework.UI.Video.Switcher;
using Framework.UI.Video.Switcher.InputPriority;
using Components.UI.VideoControls;

namespace Components.UI.Ext
{
    public interface IExtApp
    {
        int NumInputs { get; }
        int NumSwitcherInputs { get; }
        int NumNetInOffsetIndex { get;  }
        int NumNetInputMediaOffsetIndex { get; }
        int NumOverlayInputs { get; }
        Framework.UI.Video.CombineVideo.Configuration CombineVideoConfiguration { get; }
        List<ExternalInputSourceController> ExtInputVideoSourceControllerList { get; }
        List<ExternalInputSourceController> ExtInputAudioSourceControllerList { get; } 
        List<ExternalOutputSourceController> ExtOutputAudioSourceControllerList { get; }
        Framework.UI.Video.Switcher.InputPriority.InputPriority SwitcherInputPriority { get; }
        TeeConfig TeeConfig { get; }
        Controllers Controllers { get; }
        Framework.UI.Video.Playback.Configuration PlaybackSettings { get; }
        Framework.UI.Video.Network.Output.Configuration NetworkOutputConfiguration { get; }

        Framework.UI.Video.CombInputSettings SwitcherInputSettings { get; }
        /// <summary>
        /// The contract's only method; the implementer decides how the total is computed.
        /// </summary>
        int GetNumTotalIOChannels();
    }
}
