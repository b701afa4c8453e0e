// Stand-in for FrameWork.TimeCode.CLR, the bridge to the engine's house timecode reader: with no timecode hardware here, the time of day comes from this machine's clock and is never locked to a reference.
using System;

namespace FrameWork.TimeCode.CLR
{
    public class Timecode
    {
        private static readonly Timecode instance = new Timecode();

        /// <summary>The one reader that every caller shares.</summary>
        public static Timecode GetTimecodeInstance()
        {
            return instance;
        }

        /// <summary>The current time as DateTime ticks.</summary>
        public long CurrentTime
        {
            get { return DateTime.Now.Ticks; }
        }

        /// <summary>True when locked to an external timecode; there is none here.</summary>
        public bool IsLocked
        {
            get { return false; }
        }
    }
}
