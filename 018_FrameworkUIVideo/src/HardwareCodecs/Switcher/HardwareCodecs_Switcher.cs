/*
 * Bindable view model tree for switcher recording settings. Record is the root and holds a list of
 * RecordOutput. Each RecordOutput combines H264 video settings, ACC audio settings, an audio level
 * and AGC block, a list of muxers, and switcher and mixer output numbers. Each Muxer pairs
 * container settings and a filename with a StatusType reporting frames written, codec state and an
 * error text. Nested types reach their owning RecordOutput by casting _parent.
 */
using static FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types;
using static FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types;
using static FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.Types;

namespace Framework.UI.Video.HardwareCodecs.Switcher
{
    public class RecordOutput : ViewModel<FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Builder>
    {
        public class AudioSettingsType : ViewModel<audio_settings_type.Builder>
        {
            private float _level;
            private bool _agc;

            public AudioSettingsType(RootViewModel owner, ViewModel parent)
                : base(owner, parent)
            {
            }

            /// <summary>
            /// The bound name is "LevelDb", while the notification uses "LevelDB"; AGC likewise
            /// binds as "AgcEnabled".
            /// </summary>
            [VmBinding("LevelDb")]
            public float LevelDB
            {
                get { return _level; }
                set
                {
                    if (_level == value) return;
                    _level = value;
                    NotifyPropertyChanged("LevelDB");
                }
            }

            [VmBinding("AgcEnabled")]
            public bool AGC
            {
                get { return _agc; }
                set
                {
                    if (_agc == value) return;
                    _agc = value;
                    NotifyPropertyChanged("AGC");
                }
            }

            /// <summary>
            /// The as cast gives null, not an exception, when the parent is missing or is not a
            /// RecordOutput.
            /// </summary>
            public RecordOutput Recorder { get { return _parent as RecordOutput; } }
        }

        /// <summary>
        /// Inside RecordOutput this nested class hides the outer HardwareCodecs.Muxer. That is why
        /// the container settings type below is written with its full name.
        /// </summary>
        public class Muxer : ViewModel<muxer_type.Builder>
        {
            /// <summary>
            /// A short name would resolve to this nested class itself, not to the container format
            /// model.
            /// </summary>
            private Framework.UI.Video.HardwareCodecs.Muxer _muxerSettings;
            private string _filename;
            /// <summary>
            /// Typed by the nested StatusType class declared further down in this class.
            /// </summary>
            private StatusType _status;

            public Muxer(RootViewModel owner, ViewModel parent)
                : base(owner, parent)
            {
            }

            [VmBinding]
            public Framework.UI.Video.HardwareCodecs.Muxer MuxerSettings
            {
                get { return _muxerSettings; }
                set
                {
                    if (_muxerSettings == value) return;
                    _muxerSettings = value;
                    NotifyPropertyChanged("MuxerSettings");
                }
            }

            [VmBinding]
            public string Filename
            {
                get { return _filename; }
                set
                {
                    if (_filename == value) return;
                    _filename = value;
                    NotifyPropertyChanged("Filename");
                }
            }

            [VmBinding]
            public StatusType Status
            {
                get { return _status; }
                set
                {
                    if (_status == value) return;
                    _status = value;
                    NotifyPropertyChanged("Status");
                }
            }

            /// <summary>
            /// Returns null when the parent is not a RecordOutput; the property shares its name
            /// with that type.
            /// </summary>
            public RecordOutput RecordOutput { get { return _parent as RecordOutput; } }

            public class StatusType : ViewModel<status_type.Builder>
            {
                /// <summary>
                /// long, so the frame count fits beyond the int range, for example over
                /// 2,147,483,647 frames.
                /// </summary>
                private long _numFrames;
                private e_codec_status _state;
                private string _codecError;

                public StatusType(RootViewModel owner, ViewModel parent)
                    : base(owner, parent)
                {
                }

                /// <summary>
                /// The bound name is "NoFramesWritten", while the notification uses "NumFrames".
                /// </summary>
                [VmBinding("NoFramesWritten")]
                public long NumFrames
                {
                    get { return _numFrames; }
                    set
                    {
                        if (_numFrames == value) return;
                        _numFrames = value;
                        NotifyPropertyChanged("NumFrames");
                    }
                }

                [VmBinding("CodecStatus")]
                public e_codec_status State
                {
                    get { return _state; }
                    set
                    {
                        if (_state == value) return;
                        _state = value;
                        NotifyPropertyChanged("State");
                    }
                }

                /// <summary>
                /// Like the other string setters, null and "" count as different values and notify.
                /// </summary>
                [VmBinding]
                public string CodecError
                {
                    get { return _codecError; }
                    set
                    {
                        if (_codecError == value) return;
                        _codecError = value;
                        NotifyPropertyChanged("CodecError");
                    }
                }
            }
        }

        /// <summary>
        /// The video and audio codec settings reuse the stream-out H264 and ACC models.
        /// </summary>
        private Framework.UI.Video.HardwareCodecs.StreamOut.H264 _h264;
        private Framework.UI.Video.HardwareCodecs.StreamOut.ACC _acc;
        private AudioSettingsType _audioSettings;
        private ThreadSafeObservableCollection<Muxer> _muxers;
        private int _videoOutput;
        private int _audioOuput;

        public RecordOutput(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        [VmBinding]
        public Framework.UI.Video.HardwareCodecs.StreamOut.H264 VideoCodecSettings
        {
            get { return _h264; }
            set
            {
                if (_h264 == value) return;
                _h264 = value;
                NotifyPropertyChanged("VideoCodecSettings");
            }
        }

        [VmBinding]
        public Framework.UI.Video.HardwareCodecs.StreamOut.ACC AudioCodecSettings
        {
            get { return _acc; }
            set
            {
                if (_acc == value) return;
                _acc = value;
                NotifyPropertyChanged("AudioCodecSettings");
            }
        }

        [VmBinding]
        public AudioSettingsType AudioSettings
        {
            get { return _audioSettings; }
            set
            {
                if (_audioSettings == value) return;
                _audioSettings = value;
                NotifyPropertyChanged("AudioSettings");
            }
        }

        /// <summary>
        /// Replacing the collection notifies; adding or removing muxers inside it does not pass
        /// through this setter.
        /// </summary>
        [VmBinding("MuxersList")]
        public ThreadSafeObservableCollection<Muxer> Muxers
        {
            get { return _muxers; }
            set
            {
                if (_muxers == value) return;
                _muxers = value;
                NotifyPropertyChanged("Muxers");
            }
        }

        /// <summary>
        /// The bound name is "SwitcherOutputNo", while the notification uses "VideoOutputIndex". No
        /// range is checked against the actual outputs.
        /// </summary>
        [VmBinding("SwitcherOutputNo")]
        public int VideoOutputIndex
        {
            get { return _videoOutput; }
            set
            {
                if (_videoOutput == value) return;
                _videoOutput = value;
                NotifyPropertyChanged("VideoOutputIndex");
            }
        }

        /// <summary>
        /// The bound name is "AudioMixerOutputNo", while the notification uses "AudioOutputIndex".
        /// </summary>
        [VmBinding("AudioMixerOutputNo")]
        public int AudioOutputIndex
        {
            get { return _audioOuput; }
            set
            {
                if (_audioOuput == value) return;
                _audioOuput = value;
                NotifyPropertyChanged("AudioOutputIndex");
            }
        }
    }

    public class Record : RootViewModel<FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Builder>
    {
        private ThreadSafeObservableCollection<RecordOutput> _outputs;

        /// <summary>
        /// The base name is the fixed string "Switcher.record.settings", where InputSettings and
        /// OutputSettings take theirs from the caller.
        /// </summary>
        public Record() : base("Switcher.record.settings")
        {
        }

        [VmBinding("OutputsList")]
        public ThreadSafeObservableCollection<RecordOutput> Outputs
        {
            get { return _outputs; }
            set
            {
                if (_outputs == value) return;
                _outputs = value;
                NotifyPropertyChanged("Outputs");
            }
        }
    }
}
