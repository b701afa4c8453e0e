/*
 * Root view model bound under Network.Input.Record.feedback, holding a thread-safe collection of
 * per-recorder entries. Each entry mirrors state such as enabled and recording flags, path,
 * frame-rate fraction, timecodes, frame count, gain and VU level, notifying only on real changes.
 * Once an entry is initialized it stores its position in its parent's collection as Index, so the
 * parent must be a Record whose Recorders collection already holds the entry.
 */
using System;
using Framework.UI;

namespace Framework.UI.Video.Network.Input
{
	public class RecordFeedback : ViewModel<FrameWork.Data.Network.Input.Record.feedback.Types.state_data.Builder>
	{
	    public RecordFeedback(RootViewModel owner, ViewModel parent) : base(owner, parent)
	    {
            // Index is set once, when Initialized fires, and is not updated if the collection is
            // later reordered.
            Initialized             += delegate(object sender, EventArgs args)
            {
                Index = (parent as Record).Recorders.IndexOf(this);
            };
	    }

        public int Index { get; private set; }

	    private bool _enabled;
		[VmBinding]
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (value == _enabled) return;
				_enabled = value;
				NotifyPropertyChanged("Enabled");
			}
		}
		private bool _isRecording;
		/// <summary>
		/// Bound as On in the data, exposed here as IsRecording.
		/// </summary>
		[VmBinding("On")]
		public bool IsRecording
		{
			get { return _isRecording; }
			set
			{
				if (value == _isRecording) return;
				_isRecording = value;
				NotifyPropertyChanged("IsRecording");
			}
		}
		private string _path;
		[VmBinding]
		public string Path
		{
			get { return _path; }
			set
			{
				if (value == _path) return;
				_path = value;
				NotifyPropertyChanged("Path");
			}
		}
		/// <summary>
		/// The frame rate is split into numerator and denominator, as in 30000/1001.
		/// </summary>
		private int _frNum;
		[VmBinding]
		public int FrameRateNum
		{
			get { return _frNum; }
			set
			{
				if (value == _frNum) return;
				_frNum = value;
				NotifyPropertyChanged("FrameRateNum");
			}
		}
		private int _frDen;
		[VmBinding]
		public int FrameRateDen
		{
			get { return _frDen; }
			set
			{
				if (value == _frDen) return;
				_frDen = value;
				NotifyPropertyChanged("FrameRateDen");
			}
		}
		private long _startTimecode;
		[VmBinding]
		public long StartTimecode
		{
			get { return _startTimecode; }
			set
			{
				if (value == _startTimecode) return;
				_startTimecode = value;
				NotifyPropertyChanged("StartTimecode");
			}
		}
		private long _lastTimecode;
		[VmBinding]
		public long LastTimecode
		{
			get { return _lastTimecode; }
			set
			{
				if (value == _lastTimecode) return;
				_lastTimecode = value;
				NotifyPropertyChanged("LastTimecode");
			}
		}
		private long _numFrames;
		[VmBinding]
		public long NumFrames
		{
			get { return _numFrames; }
			set
			{
				if (value == _numFrames) return;
				_numFrames = value;
				NotifyPropertyChanged("NumFrames");
			}
		}
		private float _gain;
		[VmBinding]
		public float Gain
		{
			get { return _gain; }
			set
			{
				if (value == _gain) return;
				_gain = value;
				NotifyPropertyChanged("Gain");
			}
		}
		private float _vuLevel;
		/// <summary>
		/// Bound as VuLevel; the notification name is VULevel.
		/// </summary>
		[VmBinding("VuLevel")]
		public float VULevel
		{
			get { return _vuLevel; }
			set
			{
				if (value == _vuLevel) return;
				_vuLevel = value;
				NotifyPropertyChanged("VULevel");
			}
		}
	}

	public class Record : RootViewModel<FrameWork.Data.Network.Input.Record.feedback.Builder>
	{
        /// <summary>
        /// Binds to the fixed name Network.Input.Record.feedback rather than a caller-supplied
        /// name.
        /// </summary>
        public Record() : base("Network.Input.Record.feedback") { }

		public ThreadSafeObservableCollection<RecordFeedback> _recorders;
		[VmBinding("RecordersList")]
		public ThreadSafeObservableCollection<RecordFeedback> Recorders
		{
			get { return _recorders; }
			set
			{
				if (_recorders == value) return;
				_recorders = value;
                NotifyPropertyChanged("Recorders");
			}
		}
	}
}
