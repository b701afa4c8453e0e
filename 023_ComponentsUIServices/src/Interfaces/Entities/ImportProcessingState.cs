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
        Canceled
    }
}
