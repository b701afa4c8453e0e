using System.Windows;

namespace Components.UI.RemoteCapture
{
    /// <summary>
    /// Channel count type.
    /// </summary>
    public enum ChannelCountType
    {
        /// <summary>
        /// 4 channels
        /// </summary>
        Quad,
        /// <summary>
        /// 2 channels
        /// </summary>
        Stereo,
        /// <summary>
        /// 1 channel
        /// </summary>
        Mono
    };

    /// <summary>
    /// Members take implicit values in declaration order, so inserting or reordering one shifts the
    /// numbers of every member after it.
    /// </summary>
    public enum IsoProductType
    {
        Connect,
        Connect4K,
        IsoCorder,
        VMC1IN,
        VMC1OUT,
        MDS1,
        VS4000,
        Unknown,
        STANDARD,
        ISO_MS2RC
    };

 }
