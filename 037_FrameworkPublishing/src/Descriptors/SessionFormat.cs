using System;

namespace Framework.Publishing.Descriptors
{
    /// <summary>
    /// Format of the session
    /// </summary>
    public enum SessionFormat
        : Int32
    {
        NTSC,

        PAL,

        /// <summary>
        /// ANY is set apart at 127, so it does not follow on from NTSC at 0 and PAL at 1.
        /// </summary>
        ANY = 127
    }
}
