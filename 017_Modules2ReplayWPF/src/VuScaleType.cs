namespace Modules2.Replay.WPF
{
    public enum VuScaleType
    {
        /// <summary>
        /// Values are set explicitly, so reordering the names keeps the stored numbers.
        /// </summary>
        dBVU = 0,
        dBFS = 1,
        dBU = 2
    }
}
