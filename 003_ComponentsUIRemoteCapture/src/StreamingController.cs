/*
 * Holds display state for one stream, identified by an ID, and raises PropertyChanged for the
 * frame count, the frame-rate parts, and the button and timecode flags. OnStreamCtrlChange lets
 * another object push a value by naming the property, passing the new value as the sender rather
 * than the source object.
 */
using System.ComponentModel;

namespace Components.UI.RemoteCapture
{
    public class StreamingController : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string property)
        {
            // With no subscriber the event is null, and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// The sender is unboxed to the property's exact type, so NumFrames needs a boxed long and
        /// the two frame-rate parts need a boxed int. Unknown property names are ignored.
        /// </summary>
        public void OnStreamCtrlChange(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "NumFrames": NumFrames = (long)sender; break;
                case "FrameRateN": FrameRateN = (int)sender; break;
                case "FrameRateD": FrameRateD = (int)sender; break;
                case "StreamingBtnState": StreamingBtnState = (bool?)sender; break;
                case "StreamingBtnEnabled": StreamingBtnEnabled = (bool?)sender; break;
                case "FlashTimecodeDisplay": FlashTimecodeDisplay = (bool?)sender; break;
            }
        }

        private int     _ID;
        private string  _timeCode;
        private double  _frameRate;
        private long    _no_frames;
        private int     _frame_rate_n;
        private int     _frame_rate_d;
        private bool?   _flashTimecodeDisplay;
        private bool?   _streamingBtnState;
        private bool?   _streamingBtnEnabled;

        /// <summary>
        /// Starts with timecode "-1", frame rate -1.0, zero counts, the streaming button off but
        /// enabled, and no timecode flashing.
        /// </summary>
        public StreamingController(int ID)
        {
            _ID = ID;
            _timeCode       = "-1";
            _frameRate      = -1.0;
            _no_frames      = 0;
            _frame_rate_n   = 0;
            _frame_rate_d   = 0;
            _streamingBtnState  = false;
            _streamingBtnEnabled = true;
            _flashTimecodeDisplay = false;
        }

        public int ID
        {
            get { return _ID; }
        }

        /// <summary>
        /// TimeCode and FrameRate store changes without raising PropertyChanged, so bindings are
        /// not told of updates to them.
        /// </summary>
        public string TimeCode
        {
            get { return _timeCode; }
            set
            {
                if (_timeCode != value)
                {
                    _timeCode = value;
                }
            }
        }

        public double FrameRate
        {
            get { return _frameRate; }
            set
            {
                if (_frameRate != value)
                {
                    _frameRate = value;
                }
            }
        }

        /// <summary>
        /// This setter and the ones below raise PropertyChanged only when the value actually
        /// changes, so repeated equal pushes from OnStreamCtrlChange stay silent.
        /// </summary>
        public long NumFrames
        {
            get { return _no_frames; }
            set
            {
                if (_no_frames != value)
                {
                    _no_frames = value;
                    NotifyPropertyChanged("NumFrames");
                }
            }
        }

        public int FrameRateN
        {
            get { return _frame_rate_n; }
            set
            {
                if (_frame_rate_n != value)
                {
                    _frame_rate_n = value;
                    NotifyPropertyChanged("FrameRateN");
                }
            }
        }

        public int FrameRateD
        {
            get { return _frame_rate_d; }
            set
            {
                if (_frame_rate_d != value)
                {
                    _frame_rate_d = value;
                    NotifyPropertyChanged("FrameRateD");
                }
            }
        }

        /// <summary>
        /// The comparison is on nullable values, so moving between null and false counts as a
        /// change and raises the event.
        /// </summary>
        public bool? FlashTimecodeDisplay
        {
            get { return _flashTimecodeDisplay; }
            set
            {
                if (_flashTimecodeDisplay != value)
                {
                    _flashTimecodeDisplay = value;
                    NotifyPropertyChanged("FlashTimecodeDisplay");
                }
            }
        }

        public bool? StreamingBtnState
        {
            get { return _streamingBtnState; }
            set
            {
                if (_streamingBtnState != value)
                {
                    _streamingBtnState = value;
                    NotifyPropertyChanged("StreamingBtnState");
                }
            }
        }

        public bool? StreamingBtnEnabled
        {
            get { return _streamingBtnEnabled; }
            set
            {
                if (_streamingBtnEnabled != value)
                {
                    _streamingBtnEnabled = value;
                    NotifyPropertyChanged("StreamingBtnEnabled");
                }
            }
        }
    }
}
