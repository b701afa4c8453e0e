/*
 * View model for one receiver in the routing tree: it holds the receiver's full name and label,
 * stream types, wanted sender, connection state, video timing and audio statistics, and a format
 * text, and it raises PropertyChanged for each value that changes so WPF bindings refresh. It is
 * filled from a receiver_type record, or copied from another instance, through UpdateParams, which
 * the controller calls on data changes. Status and Streams are computed from stored fields, so the
 * setters of those fields also notify the derived names.
 */
using System;
using System.Linq;
using System.ComponentModel;

using FrameWork.Data.Network.NDI;
using receiver_type = FrameWork.Data.Network.NDI.router.Types.receiver_type;
using Google.ProtocolBuffers;

namespace Application.UI.NDIRouting
{
    public class RxTreeItemVM : INotifyPropertyChanged
    {
        public RxTreeItemVM(string fullName, string label)
        {
            FullName = fullName;
            Label = label;
        }

        /// <summary>
        /// Values pass through the private setters, so notifications are raised, though no handler
        /// can be attached yet.
        /// </summary>
        public RxTreeItemVM(string fullName, string label, bool forVideo, bool forAudio, string connectedTo, bool isConnected)
        {
            FullName = fullName; 
            Label = label;
            ForVideo = forVideo;
            ForAudio = forAudio;
            ConnectedTo = connectedTo;
            IsConnected = isConnected;
        }

        /// <summary>
        /// Fills every value from the record at once through UpdateParams.
        /// </summary>
        public RxTreeItemVM(string fullName, string label, receiver_type receiver)
        {
            FullName = fullName;
            Label = label;
            UpdateParams(receiver);
        }

        public string FullName { get; private set; }
        public string Label { get; private set; }

        /// <summary>
        /// Example: not connected with wanted sender 'PC1 (Cam 2)' gives 'Disconnected'; not
        /// connected with no wanted sender gives 'NA'.
        /// </summary>
        public string Status
        {
            get
            {
                if (IsConnected)
                    return "Connected";
                if (!string.IsNullOrEmpty(_ConnectedTo))
                    return "Disconnected";
                return "NA";
            }
        }

        /// <summary>
        /// Changing it also changes Status, so both names are notified.
        /// </summary>
        public bool IsConnected
        {
            get { return _IsConnected; }
            private set
            {
                if (_IsConnected != value)
                {
                    _IsConnected = value;
                    NotifyPropertyChanged("Status");
                    NotifyPropertyChanged("IsConnected");
                }
            }
        }
        private bool _IsConnected;

        public string ConnectedTo
        {
            // The getter shows 'None' for an empty or null value, but the setter compares against
            // the raw field, so UpdateParams copies _ConnectedTo rather than this text.
            get { return string.IsNullOrEmpty(_ConnectedTo) ? "None" : _ConnectedTo; }
            private set
            {
                if (_ConnectedTo != value)
                {
                    _ConnectedTo = value;
                    NotifyPropertyChanged("Status");
                    NotifyPropertyChanged("ConnectedTo");
                }
            }
        }
        private string _ConnectedTo = "";

        /// <summary>
        /// Returns 'AV' when both flags are set, 'A' or 'V' for one, and 'NA' for neither.
        /// </summary>
        public string Streams
        {
            get
            {
                if (ForAudio)
                    return ForVideo ? "AV" : "A";
                if (ForVideo)
                    return "V";
                return "NA";
            }
        }

        public bool ForVideo
        {
            get { return _ForVideo; }
            // Notifies only Streams; ForVideo itself raises no change event.
            private set
            {
                if (_ForVideo != value)
                {
                    _ForVideo = value;
                    NotifyPropertyChanged("Streams");
                }
            }
        }
        private bool _ForVideo;

        public bool ForAudio
        {
            get { return _ForAudio; }
            private set
            {
                if (_ForAudio != value)
                {
                    _ForAudio = value;
                    NotifyPropertyChanged("Streams");
                }
            }
        }
        private bool _ForAudio;

        public float AveFrameTime
        {
            get { return _aveFrameTime; }
            private set
            {
                // Floats are compared exactly, so any change, however small, raises a
                // notification.
                if (value != _aveFrameTime)
                {
                    _aveFrameTime = value;
                    NotifyPropertyChanged("AveFrameTime");
                }
            }
        }
        private float _aveFrameTime;

        public float MinFrameTime
        {
            get { return _minFrameTime; }
            private set
            {
                if (value != _minFrameTime)
                {
                    _minFrameTime = value;
                    NotifyPropertyChanged("MinFrameTime");
                }
            }
        }
        private float _minFrameTime;

        public float MaxFrameTime
        {
            get { return _maxFrameTime; }
            private set
            {
                if (value != _maxFrameTime)
                {
                    _maxFrameTime = value;
                    NotifyPropertyChanged("MaxFrameTime");
                }
            }
        }
        private float _maxFrameTime;

        public float StdDevFrameTime
        {
            get { return _stdDevFrameTime; }
            private set
            {
                if (value != _stdDevFrameTime)
                {
                    _stdDevFrameTime = value;
                    NotifyPropertyChanged("StdDevFrameTime");
                }
            }
        }
        private float _stdDevFrameTime;

        public float AudioLatency
        {
            get { return _audioLatency; }
            private set
            {
                if (value != _audioLatency)
                {
                    _audioLatency = value;
                    NotifyPropertyChanged("AudioLatency");
                }
            }
        }
        private float _audioLatency;

        public float AudioUnderrunMax
        {
            get { return _audioUnderrunMax; }
            private set
            {
                if (value != _audioUnderrunMax)
                {
                    _audioUnderrunMax = value;
                    NotifyPropertyChanged("AudioUnderrunMax");
                }
            }
        }
        private float _audioUnderrunMax;

        public float AudioOverrunMax
        {
            get { return _audioOverrunMax; }
            private set
            {
                if (value != _audioOverrunMax)
                {
                    _audioOverrunMax = value;
                    NotifyPropertyChanged("AudioOverrunMax");
                }
            }
        }
        private float _audioOverrunMax;

        public float AudioJitter
        {
            get { return _audioJitter; }
            private set
            {
                if (value != _audioJitter)
                {
                    _audioJitter = value;
                    NotifyPropertyChanged("AudioJitter");
                }
            }
        }
        private float _audioJitter;

        /// <summary>
        /// Copies all values from another instance through the setters, so only values that differ
        /// raise notifications; the format record is copied silently, and FormatString is notified
        /// by hand because its setter raises nothing.
        /// </summary>
        public void UpdateParams(RxTreeItemVM from)
        {
            ForVideo = from._ForVideo;
            ForAudio = from._ForAudio;
            ConnectedTo = from._ConnectedTo;
            IsConnected = from._IsConnected;
            AveFrameTime = from.AveFrameTime;
            MinFrameTime = from.MinFrameTime;
            MaxFrameTime = from.MaxFrameTime;
            StdDevFrameTime = from.StdDevFrameTime;
            AudioJitter = from.AudioJitter;
            AudioLatency = from.AudioLatency;
            AudioOverrunMax = from.AudioOverrunMax;
            AudioUnderrunMax = from.AudioUnderrunMax;
            _Format_Type = from._Format_Type;
            if (!FormatString.Equals(from.FormatString))
            {
                FormatString = from.FormatString;
                NotifyPropertyChanged("FormatString");
            }
        }

        /// <summary>
        /// Reads one receiver record, setting the stream flags first so the format checks below see
        /// the new flags, then connection, video timing and audio statistics.
        /// </summary>
        public void UpdateParams(receiver_type receiver)
        {
            ForVideo = receiver.RxBasicNfo.ForVideo;
            ForAudio = receiver.RxBasicNfo.ForAudio;
            ConnectedTo = receiver.RxBasicNfo.WantedSender;
            // Connected only when both the network address and the port are non-zero; either being
            // 0 counts as not connected.
            IsConnected = receiver.RxId.NetIp != 0 && receiver.RxId.Port != 0;

            AveFrameTime = receiver.RxStats.RxVideo.AveFrameTime;
            MinFrameTime = receiver.RxStats.RxVideo.MinFrameTime;
            MaxFrameTime = receiver.RxStats.RxVideo.MaxFrameTime;
            StdDevFrameTime = receiver.RxStats.RxVideo.StdDeviation;

            // AudioJitter takes the audio mean absolute deviation.
            AudioJitter = receiver.RxStats.RxAudio.MeanAbsDeviation;
            AudioLatency = receiver.RxStats.RxAudio.Latency;
            AudioOverrunMax = receiver.RxStats.RxAudio.OverrunMax;
            AudioUnderrunMax = receiver.RxStats.RxAudio.UnderrunMax;

            if (ForVideo)
            {
                // The text is rebuilt only when the video format differs from the stored one;
                // _Format_Type starts as the default instance, so any non-default format counts as
                // a change the first time.
                if (!_Format_Type.Video.Equals(receiver.RxFormat.Video))
                {
                    // The stored format is rebuilt with a copy of the incoming video part, keeping
                    // its audio part.
                    _Format_Type = _Format_Type.ToBuilder().SetVideo(receiver.RxFormat.Video.ToBuilder().Clone()).Build();
                    // A zero denominator leaves the text empty instead of dividing by zero.
                    if (_Format_Type.Video.FrDen != 0)
                    {
                        // Example: FrNum 60000 and FrDen 1001 give 59.94 with 'N2', so a preview
                        // 1920x1080 feed reads 'Preview 1920x1080 59.94 FPS'.
                        var fps = (float)_Format_Type.Video.FrNum / (float)_Format_Type.Video.FrDen;
                        FormatString = string.Format("{0} {1}x{2} {3} FPS",
                            _Format_Type.Video.OnAir ? "On Air" : "Preview", _Format_Type.Video.Xres, _Format_Type.Video.Yres, fps.ToString("N2"));
                    }
                    else
                        FormatString = "";
                    NotifyPropertyChanged("FormatString");
                }
            }

            // For a receiver with both streams this runs after the video check, so when the audio
            // format changes the text is replaced by the audio description.
            if (ForAudio)
            {
                if (!_Format_Type.Audio.Equals(receiver.RxFormat.Audio))
                {
                    _Format_Type = _Format_Type.ToBuilder().SetAudio(receiver.RxFormat.Audio.ToBuilder().Clone()).Build();
                    // Example: 2 channels at 48000 give '2 channels 48000 Hz'; zero channels clear
                    // the text.
                    if (_Format_Type.Audio.NumCh != 0)
                        FormatString = string.Format("{0} channels {1} Hz", _Format_Type.Audio.NumCh, _Format_Type.Audio.Rate);
                    else
                        FormatString = "";
                    NotifyPropertyChanged("FormatString");
                }
            }
        }

        public string FormatString
        {
            get { return _FormatString; }
            // Setting FormatString raises no notification; callers raise it themselves.
            private set { _FormatString = value; }
        }
        private string _FormatString = "";

        private format_type _Format_Type = format_type.DefaultInstance;

        /// <summary>
        /// Orders items by Label with string.CompareTo, which uses the current culture.
        /// </summary>
        public int CompareTo(RxTreeItemVM that)
        {
            return this.Label.CompareTo(that.Label);
        }

        //---
        #region INotifyPropertyChanged Interface
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        #endregion
    }
}
