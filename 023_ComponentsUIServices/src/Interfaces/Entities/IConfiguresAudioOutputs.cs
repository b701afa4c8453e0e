/*
 * Configures audio outputs by index or by string name, one at a time or in batches, with
 * sendLevels defaulting to true. VuLookup maps string keys to doubles, and GetOutputSource returns
 * a change-notifying source per audio name.
 */
using System.Collections.Generic;

namespace Components.UI.Services.Interfaces.Entities
{
    public interface IConfiguresAudioOutputs
    {
        void SetAudioOutput(int outputIndex, OutputAudioConfig config, bool sendLevels = true);

        void SetAudioOutputList(List<OutputAudioConfig> configs);

        void SetAudioOutput(string outputString, OutputAudioConfig config, bool sendLevels = true);

        void SetAudioOutputs(params OutputAudioConfig2[] configs);

        int NumIpInputs { get; }

        bool IsStreamAgcEnabled();

        Dictionary<string, double> VuLookup { get; }

        System.ComponentModel.INotifyPropertyChanged GetOutputSource(string audioName);
    }
}
