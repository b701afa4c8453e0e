/*
 * Read-only list of the two shared channel layouts, stereo then four channels. The static fields
 * are the same instances that VideoFormatController's presets use.
 */
using System.Collections.Generic;

namespace Components.UI.RemoteStreaming.ViewModels
{
    public sealed class AudioChannelFormatCollection : System.Collections.ObjectModel.ReadOnlyCollection<AudioChannelFormat>
    {
        public static AudioChannelFormat Stereo = new AudioChannelFormat(2, "Stereo");
        public static AudioChannelFormat QuadChannel = new AudioChannelFormat(4, "Quad Channel");

        public AudioChannelFormatCollection()
            : base (new List<AudioChannelFormat>()
            {
                Stereo, QuadChannel
            })
        { }
    }
}
