/*
 * Bindable video format settings for the launcher configuration: resolution, frame rate, fielded
 * flag, aspect ratio, color space and color coding. Besides property notifications it raises two
 * events. ColorCodingChanged comes straight from the ColorCoding setter. FrameRateChanged is
 * relayed from the FrameRate object's own event. Init subscribes only the FrameRate present when
 * it runs, so a FrameRate assigned later through the setter is not relayed.
 */
using static FrameWork.Data.Launcher.configuration.Types;
using System;

namespace Framework.UI.Video.Launcher
{
    public class VideoSettings : ViewModel
    {
        private int _XRes;
        private int _YRes;
        private FrameRate _FrameRate;
        private bool _Fielded;
        private float _AspectRatio;
        private video_settings_type.Types.e_color_space _ColorSpace;
        private video_settings_type.Types.e_color_coding _ColorCoding;

        public event EventHandler FrameRateChanged;

        public event EventHandler ColorCodingChanged;

        public VideoSettings(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
            // With no FrameRate yet, Init subscribes nothing and FrameRateChanged will never fire.
            if (FrameRate != null)
            {
                FrameRate.FrameRateChanged += OnFrameRateChanged;
            }
        }

        /// <summary>
        /// The defaults describe 1920x1080, fielded, with a 16:9 aspect ratio, Rec. 709 color space
        /// and YUV 4:2:2 coding.
        /// </summary>
        [VmBinding("Xres"), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 1920)]
        public int XRes
        {
            get { return _XRes; }
            set
            {
                if (value == _XRes) return;
                _XRes = value;
                NotifyPropertyChanged("XRes");
            }
        }

        [VmBinding("Yres"), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 1080)]
        public int YRes
        {
            get { return _YRes; }
            set
            {
                if (value == _YRes) return;
                _YRes = value;
                NotifyPropertyChanged("YRes");
            }
        }

        [VmBinding]
        public FrameRate FrameRate
        {
            get { return _FrameRate; }
            set
            {
                // The comparison is by reference, so assigning a different FrameRate object with
                // equal values still notifies.
                if (value == _FrameRate) return;
                _FrameRate = value;
                NotifyPropertyChanged("FrameRate");
            }
        }

        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, true)]
        public bool Fielded
        {
            get { return _Fielded; }
            set
            {
                if (value == _Fielded) return;
                _Fielded = value;
                NotifyPropertyChanged("Fielded");
            }
        }

        /// <summary>
        /// 16.0f/9.0f is evaluated at compile time to about 1.778.
        /// </summary>
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 16.0f/9.0f)]
        public float AspectRatio
        {
            get { return _AspectRatio; }
            set
            {
                if (value == _AspectRatio) return;
                _AspectRatio = value;
                NotifyPropertyChanged("AspectRatio");
            }
        }

        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, video_settings_type.Types.e_color_space.E_COLOR_SPACE_REC709)]
        public video_settings_type.Types.e_color_space ColorSpace
        {
            get { return _ColorSpace; }
            set
            {
                if (value == _ColorSpace) return;
                _ColorSpace = value;
                NotifyPropertyChanged("ColorSpace");
            }
        }

        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, video_settings_type.Types.e_color_coding.E_COLOR_CODING_YUV_422)]
        public video_settings_type.Types.e_color_coding ColorCoding
        {
            get { return _ColorCoding; }
            set
            {
                if (value == _ColorCoding) return;
                _ColorCoding = value;
                NotifyPropertyChanged("ColorCoding");
                // Raised after the field and the bindings are updated, and only on a real change;
                // null means no subscribers.
                if (ColorCodingChanged != null)
                {
                    ColorCodingChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Re-raised with this VideoSettings as sender and EventArgs.Empty. Listeners never see the
        /// FrameRate object or its original arguments.
        /// </summary>
        private void OnFrameRateChanged(object sender, EventArgs e)
        {
            if (FrameRateChanged != null)
            {
                FrameRateChanged(this, EventArgs.Empty);
            }
        }
    }
}
