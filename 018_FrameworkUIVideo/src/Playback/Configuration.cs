namespace Framework.UI.Video.Playback
{
    using System;

    using FrameWork.Data.Playback;

    /// <summary>
    /// Provides a mechanism to for playback view connections.
    /// </summary>
    public class Configuration :
        RootViewModel<FrameWork.Data.Playback.configuration.Builder>
    {
        public Configuration(string fcName)
            :
            base(fcName)
        {
        }

        private ThreadSafeObservableCollection<Player> _players;
        /// <summary>
        /// The list of players.
        /// </summary>
        [VmBinding("PlayersList")]
        public ThreadSafeObservableCollection<Player> Players 
        {
            get { return this._players; }
            set
            {
                if ((object)this._players == (object)value) return;
                this._players = value;
                this.NotifyPropertyChanged("Players");
            }
        }
    }

    /// <summary>
    /// Connection between server's player behaviour (state) and GUI frontend.
    /// </summary>
    public class Player : ViewModel
    {
        public Player(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        private string _fileName;
        /// <summary>
        /// Filename/URL to play.
        /// </summary>
        [VmBinding]
        public string FileName 
        {
            get { return this._fileName; }
            set 
            {
                if (this._fileName == value) return;
                this._fileName = value;
                this.NotifyPropertyChanged("FileName");
            }
        }

        private bool _play;
        /// <summary>
        /// Trigger to initiate playing media.
        /// </summary>
        [VmBinding]
        public bool Play 
        {
            get { return this._play; }
            set 
            {
                if (this._play == value) return;
                this._play = value;
                this.NotifyPropertyChanged("Play");
            }
        }

        private bool _stop;
        /// <summary>
        /// Trigger to initiate stopping a current play operation.
        /// </summary>
        [VmBinding]
        public bool Stop 
        {
            get { return this._stop; }
            set 
            {
                if (this._stop == value) return;
                this._stop = value;
                this.NotifyPropertyChanged("Stop");
            }
        }

        private bool _loop;
        /// <summary>
        /// When true, player will loop the current file/URL in the query.
        /// </summary>
        [VmBinding]
        public bool Loop 
        {
            get { return this._loop; }
            set 
            {
                if (this._loop == value) return;
                this._loop = value;
                this.NotifyPropertyChanged("Loop");
            }
        }

        private bool _recue;
        /// <summary>
        /// Trigger to re-cue media.
        /// </summary>
        [VmBinding]
        public bool Recue 
        {
            get { return this._recue; }
            set 
            {
                if (this._recue == value) return;
                this._recue = value;
                this.NotifyPropertyChanged("Recue");
            }
        }

        private bool _resend;
        /// <summary>
        /// Trigger to resend settings to drivers.
        /// </summary>
        [VmBinding]
        public bool Resend 
        {
            get { return this._resend; }
            set 
            {
                if (this._resend == value) return;
                this._resend = value;
                this.NotifyPropertyChanged("Resend");
            }
        }

        private State _state;
        /// <summary>
        /// Player's state.
        /// </summary>
        [VmBinding]
        public State State 
        {
            get { return this._state; }
            set 
            {
                // Reference comparison only. Replacing State with another instance notifies even
                // when the contents match.
                if ((object)this._state == (object)value) return;
                this._state = value;
                this.NotifyPropertyChanged("State");
            }
        }

        private ThreadSafeObservableCollection<string> _videoDestinations;
        /// <summary>
        /// List of video destinations (possible names of Video Mixers).
        /// </summary>
        [VmBinding("VideoDestinationsList")]
        public ThreadSafeObservableCollection<string> VideoDestinations 
        {
            get { return this._videoDestinations; }
            set 
            {
                if ((object)this._videoDestinations == (object)value) return;
                this._videoDestinations = value;
                this.NotifyPropertyChanged("VideoDestinations");
            }
        }

        private ThreadSafeObservableCollection<string> _audioDestinations;
        /// <summary>
        /// List of audio destinations (possible names of Audio Mixers).
        /// </summary>
        [VmBinding("AudioDestinationsList")]
        public ThreadSafeObservableCollection<string> AudioDestinations 
        {
            get { return this._audioDestinations; }
            set 
            {
                if ((object)this._audioDestinations == (object)value) return;
                this._audioDestinations = value;
                // Notifies using the property name "AudioDestinations" rather than the binding
                // name "AudioDestinationsList".
                this.NotifyPropertyChanged("AudioDestinations");
            }
        }
    }

    /// <summary>
    /// Tracks the important status of the player.
    /// </summary>
    public class State : ViewModel
    {
        /// <summary>
        /// Re-raised from the FrameRate object with this State as the sender.
        /// </summary>
        public event EventHandler FrameRateChanged;

        private object _evLock = new object();
        private System.Collections.Generic.List<System.Threading.AutoResetEvent> _events =
                    new System.Collections.Generic.List<System.Threading.AutoResetEvent>();

        public State(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
            
            // Subscribes only to the FrameRate present at Init. A FrameRate assigned later through
            // the setter is not hooked.
            if (this.FrameRate != null)
            {
                this.FrameRate.FrameRateChanged += OnFrameRateChanged;
            }
        }

        /// <summary>
        /// The event is signalled once, on the next SetNewData, and then dropped from the list.
        /// Callers wait on it to learn that fresh data has arrived.
        /// </summary>
        public void AddWaitEvent(System.Threading.AutoResetEvent ev)
        {
            lock (_evLock)
            {
                this._events.Add(ev);
            }
        }

        public override bool SetNewData(Google.ProtocolBuffers.IBuilderLite oldData, Google.ProtocolBuffers.IBuilderLite newData, bool sendChanges = false)
        {
            // Base data is applied before the waiters are released, so woken threads see the new
            // values.
            bool ret = base.SetNewData(oldData, newData, sendChanges);
            System.Threading.AutoResetEvent[] evs = null;
            // The list is copied and cleared under the lock, and events are set outside it. An
            // event added during signalling waits for the next update.
            lock (this._evLock)
            {
                evs = this._events.ToArray();
                this._events.Clear();
            }
            if (evs != null)
            {
                foreach (var ev in evs)
                {
                    ev.Set();
                }
            }
            return ret;
        }

        private string _fileName;
        /// <summary>
        /// Filename of open media.
        /// </summary>
        [VmBinding]
        public string FileName 
        {
            get { return this._fileName; }
            set 
            {
                if (this._fileName == value) return;
                this._fileName = value;
                this.NotifyPropertyChanged("FileName");
            }
        }

        private bool _isPlaying;
        /// <summary>
        /// Determines if the player is currently playing media.
        /// </summary>
        [VmBinding("Playing")]
        public bool IsPlaying 
        {
            get { return this._isPlaying; }
            set 
            {
                if (this._isPlaying == value) return;
                this._isPlaying = value;
                this.NotifyPropertyChanged("IsPlaying");
            }
        }

        private Launcher.FrameRate _frameRate;
        /// <summary>
        /// Frame rate of currently loaded media.
        /// </summary>
        [VmBinding]
        public Launcher.FrameRate FrameRate 
        {
            get { return this._frameRate; }
            set 
            {
                if ((object)this._frameRate == (object)value) return;
                this._frameRate = value;
                this.NotifyPropertyChanged("FrameRate");
            }
        }

        private long _startTimecode;
        /// <summary>
        /// Starting timecode of file/URL as specified from metadata of file.
        /// Not to be confused with Position which is not sourced from metadata.
        /// </summary>
        [VmBinding]
        public long StartTimecode 
        {
            get { return this._startTimecode; }
            set 
            {
                if (this._startTimecode == value) return;
                this._startTimecode = value;
                this.NotifyPropertyChanged("StartTimecode");
            }
        }

        private long _timecode;
        /// <summary>
        /// Timecode of current position in media.
        /// </summary>
        [VmBinding]
        public long Timecode 
        {
            get { return this._timecode; }
            set 
            {
                if (this._timecode == value) return;
                this._timecode = value;
                this.NotifyPropertyChanged("Timecode");
            }
        }

        private long _position;
        /// <summary>
        /// Position in media where zero is the first frame.
        /// </summary>
        [VmBinding]
        public long Position 
        {
            get { return this._position; }
            set 
            {
                if (this._position == value) return;
                this._position = value;
                this.NotifyPropertyChanged("Position");
            }
        }

        private long _duration;
        /// <summary>
        /// An indication of the total duration of the current media.
        /// </summary>
        [VmBinding]
        public long Duration 
        {
            get { return this._duration; }
            set 
            {
                if (this._duration == value) return;
                this._duration = value;
                this.NotifyPropertyChanged("Duration");
            }
        }

        private FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type.Types.e_media_type _mediaType;
        /// <summary>
        /// Identifies the player's media type (none, image, video, audio, etc.).
        /// </summary>
        [VmBinding]
        public FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type.Types.e_media_type MediaType 
        {
            get { return this._mediaType; }
            set 
            {
                if (this._mediaType == value) return;
                this._mediaType = value;
                this.NotifyPropertyChanged("MediaType");
            }
        }

        private void OnFrameRateChanged(object sender, System.EventArgs e)
        {
            if (this.FrameRateChanged != null)
            {
                this.FrameRateChanged(this, e);
            }
        }
    }
}
