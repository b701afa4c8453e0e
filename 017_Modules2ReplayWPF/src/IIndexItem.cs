using System;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Interface that all index items must implement
    /// </summary>
    interface IIndexItem : IComparable, IComparable<IIndexItem>
    {
        /// <summary>
        /// Both values are 64-bit so long recordings do not overflow them.
        /// </summary>
        long PTS { get; }
        long TimeCode { get; }
    }
}
