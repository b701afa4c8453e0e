namespace Components.UI.Ext
{
     /// <summary>
     /// Kind of entry shown in an input source list. Separator marks a divider row rather than a
     /// real source.
     /// </summary>
     public enum InputSourceType
        {
            None,
            NDISource,
            ExtSource,
            MediaSource,
            FollowSource,
            Separator,
            // The names the audio mixer and remote-capture parts use: an audio follow source is an
            // external input, a network source an NDI source, a file a media source.
            AudioSource = ExtSource,
            Undefined = None,
            NDI = NDISource,
            Network = NDISource,
            ExtInput = ExtSource,
            Media = MediaSource,
            File = MediaSource,
            FileIn = MediaSource,
            Follow = FollowSource,
            // The main program's names: an external input, a local NDI source, a media file.
            NetInput = ExtSource,
            Local = NDISource,
            TSlate = MediaSource
        }

    public static class InputSourceTypeNames
    {
        // The declared names: a value with several names prints any one of them, and the selected
        // sources page tells the source types apart by name.
        static readonly string[] names = { nameof(InputSourceType.None), nameof(InputSourceType.NDISource), nameof(InputSourceType.ExtSource), nameof(InputSourceType.MediaSource), nameof(InputSourceType.FollowSource), nameof(InputSourceType.Separator) };

        public static string Name(this InputSourceType type) => names[(int)type];
    }
}
