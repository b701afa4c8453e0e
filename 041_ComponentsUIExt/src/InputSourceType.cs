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

}
