namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Specifies whether the wheel control is being used for jogging or shuttling
    /// </summary>
    public enum WheelStates
    {
        /// <summary>
        /// Jogging and shuttling are the only two states the wheel has.
        /// </summary>
        Jogging,
        Shuttling
    }
}
