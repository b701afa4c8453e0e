using System;

namespace Components.UI.AudioMixer
{
    /// <summary>
    /// Describes which stream changed and what kind of setting changed.
    /// </summary>
    public class AudioConfigChangedEventArgs
    {
        public AudioConfigChangedEventArgs()
        { }

        public enum StreamType { Output, Input, Unknown };
        public enum ChangedType { AdvancedAudio, Delay, Levels, All, AdvancedSettings = AdvancedAudio,
            // The main program's names: a fader move is a level change; an input type change comes with all settings.
            Fader = Levels, InputType = All };

        private StreamType _Stream = StreamType.Unknown;

        public StreamType Stream
        {
            get { return _Stream; }
            set { _Stream = value; }
        }
        /// <summary>
        /// Stays -1 until set, as does Stream staying Unknown, so readers can tell an unfilled
        /// event.
        /// </summary>
        private int _Index = -1;

        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        private ChangedType _Type;

        public ChangedType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
    }

}
