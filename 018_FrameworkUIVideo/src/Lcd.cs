/*
 * Root view model for the LCD configuration, exposing a video format, a rotation and tally-overlay
 * flags. The video format is derived from a PAL flag by PopulateVideoFormat, which runs at
 * construction and whenever IsPal actually changes. Rotation and TallyOverlay are plain notifying
 * properties.
 */
using static FrameWork.Data.LCD.configuration;

namespace Framework.UI.Video
{
    public class Lcd : RootViewModel<Builder>
    {
        public Lcd(bool isPal)
            : base("LCD.configuration")
        {
            // _IsPal must be set before PopulateVideoFormat reads it. Writing the field directly
            // also bypasses the IsPal setter's change check.
            _IsPal = isPal;
            PopulateVideoFormat();
        }

        #region "Public Members"
        [Framework.UI.Video.VmBinding()]
        public Framework.UI.Video.Launcher.VideoSettings VideoFormat
        {
            get { return _VideoFormat; }
            set
            {
                if (value == _VideoFormat) return;
                _VideoFormat = value;
                NotifyPropertyChanged("VideoFormat");
            }
        }

        /// <summary>
        /// Defaults to rotation_90 through Fc4Default.
        /// </summary>
        [Framework.UI.Video.VmBinding()]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, FrameWork.Data.LCD.configuration.Types.e_rotation.rotation_90)]
        public Types.e_rotation Rotation
        {
            get { return _Rotation; }
            set
            {
                if (value == _Rotation) return;
                _Rotation = value;
                NotifyPropertyChanged("Rotation");
            }
        }

        [Framework.UI.Video.VmBinding()]
        public TallyOverlayType TallyOverlay
        {
            get { return _TallyOverlay; }
            set
            {
                if (value == _TallyOverlay) return;
                _TallyOverlay = value;
                NotifyPropertyChanged("TallyOverlay");
            }
        }

        /// <summary>
        /// No VmBinding and no notification; a change only rewrites VideoFormat.
        /// </summary>
        public bool IsPal
        {
            get { return _IsPal; }
            set
            {
                if (_IsPal != value)
                {
                    _IsPal = value;
                    PopulateVideoFormat();
                }
            }
        }
        #endregion

        #region "Private Members"
        /// <summary>
        /// Writes the format inside a ChangeBlock and repeats the writes until
        /// Owner.ChangedAndSync(c) returns true. PAL gives 720x576 at 30000/1200 = 25 frames per
        /// second; otherwise it is 720x480 at 30000/1001, about 29.97. Both are fielded with a 4:3
        /// aspect ratio. VideoFormat and its FrameRate must already hold objects.
        /// </summary>
        private void PopulateVideoFormat()
        {
            using (var c = new ChangeBlock(this))
                do
                {
                    VideoFormat.XRes = 720;
                    VideoFormat.YRes = _IsPal ? 576 : 480;
                    VideoFormat.FrameRate.N = 30000;
                    VideoFormat.FrameRate.D = _IsPal ? 1200 : 1001;
                    VideoFormat.Fielded = true;

                    VideoFormat.AspectRatio = 4.0f / 3;
                } while (!Owner.ChangedAndSync(c));
        }

        private Framework.UI.Video.Launcher.VideoSettings _VideoFormat;
        private Types.e_rotation _Rotation;
        private TallyOverlayType _TallyOverlay;
        private bool _IsPal;
        #endregion
    }

    /// <summary>
    /// Two notifying flags for the program-row and preview-row overlays; each setter ignores an
    /// unchanged value.
    /// </summary>
    public class TallyOverlayType : ViewModel
    {
        public TallyOverlayType(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        #region "Public Members"
        [Framework.UI.Video.VmBinding()]
        public bool OnProgramRow
        {
            get { return _OnProgramRow; }
            set
            {
                if (value == _OnProgramRow) return;
                _OnProgramRow = value;
                NotifyPropertyChanged("OnProgramRow");
            }
        }

        [Framework.UI.Video.VmBinding()]
        public bool OnPreviewRow
        {
            get { return _OnPreviewRow; }
            set
            {
                if (value == _OnPreviewRow) return;
                _OnPreviewRow = value;
                NotifyPropertyChanged("OnPreviewRow");
            }
        }
        #endregion

        private bool _OnProgramRow;
        private bool _OnPreviewRow;
    }
}
