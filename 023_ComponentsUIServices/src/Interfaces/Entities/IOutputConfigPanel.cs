using System;

namespace Components.UI.Services.Interfaces.Entities
{
    public enum GrabSourceTypeEnum
    {
        Output,
        Column,
        Program,
        Preview,
        Clean,
        // The names the grab configuration uses; SingleNetwork is a network output, resolved
        // through GetOutputVideoSource.
        SingleNetwork,
        SingleTeeable = Column,
        SingleProgram = Output,
        SinglePreview = Preview,
        SingleClean = Clean,
        // The output config panel's names: the clean program bus, and no source found for an output.
        ProgramClean = Clean,
        Invalid = -1
    }

    public interface IOutputConfigPanel
    {
        event EventHandler<OutputAudioSourceEventArgs> OutputAudioSourceChanged;

        /// <summary>
        /// sourceData's meaning depends on the returned sourceType.
        /// </summary>
        void GetOutputVideoSource(int outputIndex, out GrabSourceTypeEnum sourceType, out object sourceData);

        string GetOutputAudioSource(int outputIndex);

        /// <summary>
        /// Null when no output is assigned to program.
        /// </summary>
        int? ProgramOutputIndex { get; }

        int? PreviewOutputIndex { get; }
    }
}
