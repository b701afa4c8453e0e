/*
 * Holds fixed limits for a mixer display: timing intervals in milliseconds, gain and meter decibel
 * ranges, and a default thumb height.
 */
using System;

namespace Components.UI.RemoteCapture
{
    public class AudioMixerConstants
    {
        public const Int32 MINIMUM_MILLISECONDS_BETWEEN_UPDATES = 40;
        public const Double MAXIMUM_MILLISECONDS_PER_VU = 2;
        public const Int32 MAXIMUM_MILLISECONDS_VU_NETWORK_SENDS = 166;
        public const Double MAX_DB = 20.0;
        public const Double MIN_DB = -60.0;
        /// <summary>
        /// Works out to -59.8 dB, which is 0.2 above the minimum.
        /// </summary>
        public const Double MUTE_DB = MIN_DB + 0.2;
        public const Double MUTE_RATIO = 0.001023;
        public const Double DB_RANGE = MAX_DB - MIN_DB;
        public const Double DB_DEFAULT = 0;
        public const Double MIN_VU_DB = -65;
        public const Double MAX_VU_DB = 25.0;
        /// <summary>
        /// 25 minus -65 gives a 90 dB meter span.
        /// </summary>
        public const Double VU_DB_RANGE = MAX_VU_DB - MIN_VU_DB;
        public const Int32 DEFAULT_THUMB_HEIGHT = 33;
    }
}
