/*
 * A file being imported. It reports progress through ProgressChanged and Progress, has in and out
 * points and a state, and can start transcoding or be cancelled.
 */
using System;

namespace Components.UI.Services.Interfaces.Entities
{
    public interface IImportableItem
    {
        event EventHandler ProgressChanged;
        
        string FileLocation { get; }

        string TargetLocation { get; }

        double Progress { get; }

        double Inpoint { get; }

        double Outpoint { get; }

        ImportProcessingState State { get; }

        bool BeginTranscoding(bool force_copy = false);

        void Cancel();
    }
}
