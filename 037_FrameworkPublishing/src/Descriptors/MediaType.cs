using System;

namespace Framework.Publishing.Descriptors
{
    /// <summary>
    /// Media types supported
    /// </summary>
    [Flags]
    public enum MediaType
        : byte
    {
        /// <summary>
        /// These are bit values, so Both is 0x03 and can be tested with HasFlag.
        /// </summary>
        Stills = 0x02,
        Clips = 0x01,
        Both = Stills | Clips
    }
}
