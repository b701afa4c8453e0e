/*
 * Bindable view models for stream-out encoding settings. ACC wraps the aac settings builder, and
 * H264 wraps the h264 settings builder. H264 nests FrameRateType, which stores a frame rate as a
 * numerator N and a denominator D and converts the pair to a float. Every setter ignores equal
 * values and notifies under the property name. For several properties that name differs from the
 * string given to VmBinding.
 */
using static FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types;
using static FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types;

namespace Framework.UI.Video.HardwareCodecs.StreamOut
{
    public class ACC : ViewModel<FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings.Builder>
    {
        /// <summary>
        /// Plain int fields; none of the setters checks ranges, so zero or negative rates and
        /// counts pass through.
        /// </summary>
        private int _sampleRate;
        private int _numChannels;
        private int _bitrate;

        public ACC(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        [VmBinding]
        public int SampleRate
        {
            get { return _sampleRate; }
            set
            {
                if (_sampleRate == value) return;
                _sampleRate = value;
                NotifyPropertyChanged("SampleRate");
            }
        }

        /// <summary>
        /// The bound name is "NoChannels", while the change notification uses "NumChannels".
        /// </summary>
        [VmBinding("NoChannels")]
        public int NumChannels
        {
            get { return _numChannels; }
            set
            {
                if (_numChannels == value) return;
                _numChannels = value;
                NotifyPropertyChanged("NumChannels");
            }
        }

        /// <summary>
        /// The bound name is "BitRate", while the notification uses "Bitrate", with a lowercase r.
        /// </summary>
        [VmBinding("BitRate")]
        public int Bitrate
        {
            get { return _bitrate; }
            set
            {
                if (_bitrate == value) return;
                _bitrate = value;
                NotifyPropertyChanged("Bitrate");
            }
        }
    }

    public class H264 : ViewModel<FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Builder>
    {
        /// <summary>
        /// Stores the frame rate as a ratio so that rates such as 30000/1001 need no rounding.
        /// </summary>
        public class FrameRateType : ViewModel<frame_rate_type.Builder>
        {
            private int m_n;
            private int m_d;

            public FrameRateType(RootViewModel owner, ViewModel parent)
                : base(owner, parent)
            {
            }

            [VmBinding]
            public int N
            {
                get { return m_n; }
                set
                {
                    if (m_n == value) return;
                    m_n = value;
                    NotifyPropertyChanged("N");
                }
            }

            [VmBinding]
            public int D
            {
                get { return m_d; }
                set
                {
                    if (m_d == value) return;
                    m_d = value;
                    NotifyPropertyChanged("D");
                }
            }

            /// <summary>
            /// Computed and unbound: changing N or D raises notifications for N or D, never for
            /// Value.
            /// </summary>
            public float Value
            {
                get
                {
                    // With N nonzero the result is N/D, so N=30000 and D=1001 give about 29.97,
                    // and N=25 with D=1 gives 25. With N at 0 it falls back to the switcher's
                    // configured frame rate. With N nonzero and D at 0, float division gives
                    // infinity rather than throwing.
                    return (N != 0) ? (((float)N) / ((float)D)) : (float)Components.UI.Config.SwitcherProperties.Framerate;
                }
            }
        }

        private int _xres;
        private int _yres;
        private FrameRateType _framerate;
        private float _aspectRation;
        private bool _progressive;
        private e_codec_profile _codecProfile;
        private int _avgBitrate;
        private int _maxBitrate;

        public H264(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        /// <summary>
        /// The bound name is "Xres", while the notification uses "XRes"; YRes below follows the
        /// same pattern with "Yres".
        /// </summary>
        [VmBinding("Xres")]
        public int XRes
        {
            get { return _xres; }
            set
            {
                if (_xres == value) return;
                _xres = value;
                NotifyPropertyChanged("XRes");
            }
        }

        [VmBinding("Yres")]
        public int YRes
        {
            get { return _yres; }
            set
            {
                if (_yres == value) return;
                _yres = value;
                NotifyPropertyChanged("YRes");
            }
        }

        /// <summary>
        /// Replacing the whole FrameRateType object notifies here; edits to N or D inside it notify
        /// only on that object.
        /// </summary>
        [VmBinding]
        public FrameRateType Framerate
        {
            get { return _framerate; }
            set
            {
                if (_framerate == value) return;
                _framerate = value;
                NotifyPropertyChanged("Framerate");
            }
        }

        [VmBinding]
        public float AspectRatio
        {
            get { return _aspectRation; }
            set
            {
                if (_aspectRation == value) return;
                _aspectRation = value;
                NotifyPropertyChanged("AspectRatio");
            }
        }

        [VmBinding]
        public bool Progressive
        {
            get { return _progressive; }
            set
            {
                if (_progressive == value) return;
                _progressive = value;
                NotifyPropertyChanged("Progressive");
            }
        }

        [VmBinding]
        public e_codec_profile CodecProfile
        {
            get { return _codecProfile; }
            set
            {
                if (_codecProfile == value) return;
                _codecProfile = value;
                NotifyPropertyChanged("CodecProfile");
            }
        }

        /// <summary>
        /// The bound name is "AvgBitrate", while the notification uses "AverageBitrate". Neither
        /// setter compares the average bitrate with MaxBitrate.
        /// </summary>
        [VmBinding("AvgBitrate")]
        public int AverageBitrate
        {
            get { return _avgBitrate; }
            set
            {
                if (_avgBitrate == value) return;
                _avgBitrate = value;
                NotifyPropertyChanged("AverageBitrate");
            }
        }

        [VmBinding]
        public int MaxBitrate
        {
            get { return _maxBitrate; }
            set
            {
                if (_maxBitrate == value) return;
                _maxBitrate = value;
                NotifyPropertyChanged("MaxBitrate");
            }
        }
    }
}
