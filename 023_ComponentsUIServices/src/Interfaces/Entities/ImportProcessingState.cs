namespace Components.UI.Services.Interfaces.Entities
{
    /// <summary>
    /// Canceled and Failed are terminal alongside Complete; ProcessingComplete comes before
    /// Complete.
    /// </summary>
    public enum ImportProcessingState
    {
        Waiting,
        Configured,
        Processing,
        ProcessingComplete,
        Complete,
        Failed,
        Canceled,
        // 026's importer: an item dropped while no import runs, its partial output deleted.
        PendingRemoval,
        // Other spellings used by 026's importer.
        Idle = Waiting,
        Completed = Complete,
        Stopped = Canceled
    }
}
