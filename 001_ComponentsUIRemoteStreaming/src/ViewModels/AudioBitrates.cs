/*
 * Read-only list of the eleven audio bitrates from 64 to 320 kbps in ascending order, built from
 * shared static Bitrate instances.
 */
using System.Collections.Generic;

namespace Components.UI.RemoteStreaming.ViewModels
{
    public sealed class AudioBitrates : System.Collections.ObjectModel.ReadOnlyCollection<Bitrate>
    {
        /// <summary>
        /// Other code references these instances directly, for example VideoFormatController's
        /// presets. Because Bitrate equality compares Value, a separately created Bitrate(160)
        /// still equals _160.
        /// </summary>
        public static Bitrate _64 = new Bitrate(64);
        public static Bitrate _80 = new Bitrate(80);
        public static Bitrate _96 = new Bitrate(96);
        public static Bitrate _112 = new Bitrate(112);
        public static Bitrate _128 = new Bitrate(128);
        public static Bitrate _144 = new Bitrate(144);
        public static Bitrate _160 = new Bitrate(160);
        public static Bitrate _192 = new Bitrate(192);
        public static Bitrate _224 = new Bitrate(224);
        public static Bitrate _256 = new Bitrate(256);
        public static Bitrate _320 = new Bitrate(320);

        public AudioBitrates()
            : base(new List<Bitrate>()
            {
                _64, _80, _96, _112, _128, _144, _160, _192, _224, _256, _320
            })
        {
        }
    }
}
