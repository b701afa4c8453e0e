/*
 * Contract for one audio mixer stream: identity and position, fader, mute, solo, noise gate, input
 * type and delay, per-channel collections, and its macro, equalizer and compressor child models.
 */
using System;
using System.Collections.ObjectModel;
using static FrameWork.Data.AudioMixer.ui_configuration.Types;

namespace Framework.UI.Video.AudioMixer
{
    public interface IAudioStream
    {
        string Id { get; set; }
        int Index { get; set; }
        double FaderLevelDb { get; set; }
        bool Mute { get; set; }
        bool Solo { get; set; }
        double NoiseGateThreshold { get; set; }
        bool IsNoiseGateEnabled { get; set; }
        input_type InputType { get; set; }
        float AudioDelay { get; set; }

        /// <summary>
        /// These are get-only, so callers change the contents but never swap the collection.
        /// </summary>
        ObservableCollection<float> Gain { get; }
        ObservableCollection<float> GainVus { get; }
        ObservableCollection<long> RoutingMasks { get; }

        AudioMacroData MacroData { get;}
        Eq Eq { get; }
        Compressor Compressor { get; }
    }
}
