using System;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Track index and input index, returned via selection of a timeline or similar
    /// </summary>
    [Serializable()]
    public struct TrackNo_InputNo_Pair
    {
        /// <summary>
        /// Serializable, so renaming these fields changes any data that has been serialized with
        /// them.
        /// </summary>
        public int m_track_no;
        public int m_input_no;
    }
}
