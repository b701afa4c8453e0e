/*
 * Root view model for output recording, holding an observable collection of Recorder entries bound
 * as RecordersList. Each Recorder mirrors one recorder's state: whether it can and does record,
 * file path, start and last timecode, frames written, frame-rate numerator and denominator, audio
 * level and VU, and automatic gain control. Most changes raise both a property notification and a
 * dedicated event for that value; CanRecord, the timecodes and AutoGainControl notify only through
 * the property.
 */
using System;
using Framework.UI;
using System.Collections.ObjectModel;

namespace Framework.UI.Video.Network.Output
{
	public class Record : RootViewModel<FrameWork.Data.Network.Output.record.Builder>
	{
	    /// <summary>
	    /// The data name comes from the caller.
	    /// </summary>
	    public Record(string fcName) : base(fcName) { }
		private ObservableCollection<Recorder> _Recorders;
		[VmBinding("RecordersList")]
		public ObservableCollection<Recorder> Recorders
		{
			get { return _Recorders; }
			set
			{
				// Compares collection references, so item additions raise only the collection's
				// own events, not this notification.
				if (value == _Recorders) return;
				_Recorders = value;
				NotifyPropertyChanged("Recorders");
			}
		}
	}

	public class Recorder : ViewModel
	{
        /// <summary>
        /// Each event is raised after its property's notification, with EventArgs.Empty, and only
        /// when the stored value changed.
        /// </summary>
        public event EventHandler IsRecordingChanged;
        public event EventHandler NumFramesWrittenChanged;
        public event EventHandler PathChanged;
        public event EventHandler AudioLevelChanged;
        public event EventHandler FrameRateDChanged;
        public event EventHandler FrameRateNChanged;
        public event EventHandler AudioVuChanged;

	    public Recorder(RootViewModel owner, ViewModel parent) : base(owner, parent) { }

	    public override void Init()
	    {
	        base.Init();

	    }

	    private bool _CanRecord;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseProtoDefault)]
		public bool CanRecord
		{
			get { return _CanRecord; }
			set
			{
				if (value == _CanRecord) return;
				_CanRecord = value;
				NotifyPropertyChanged("CanRecord");
			}
		}
		private bool _IsRecording;
		/// <summary>
		/// Bound as Enabled in the data, so the recording state arrives through the Enabled field.
		/// </summary>
		[VmBinding("Enabled")]
		[Fc4Default(Fc4Default.DefaultType.UseProtoDefault)]
		public bool IsRecording
		{
			get { return _IsRecording; }
			set
			{
				if (value == _IsRecording) return;
				_IsRecording = value;
				NotifyPropertyChanged("IsRecording");
				// The null check skips raising when nobody subscribed; handlers run synchronously
				// inside the setter.
				if (IsRecordingChanged != null)
					IsRecordingChanged(this, EventArgs.Empty);
			}
		}
		private string _Path;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseProtoDefault)]
		public string Path
		{
			get { return _Path; }
			set
			{
				if (value == _Path) return;
				_Path = value;
				NotifyPropertyChanged("Path");
				if (PathChanged != null)
					PathChanged(this, EventArgs.Empty);
			}
		}
		private long _StartTimecode;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType.UseProtoDefault)]
		public long StartTimecode
		{
			get { return _StartTimecode; }
			set
			{
				if (value == _StartTimecode) return;
				_StartTimecode = value;
				NotifyPropertyChanged("StartTimecode");
			}
		}
		private long _LastTimecode;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType.UseProtoDefault)]
		public long LastTimecode
		{
			get { return _LastTimecode; }
			set
			{
				if (value == _LastTimecode) return;
				_LastTimecode = value;
				NotifyPropertyChanged("LastTimecode");
			}
		}
		private long _NumFramesWritten;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseProtoDefault)]
		public long NumFramesWritten
		{
			get { return _NumFramesWritten; }
			set
			{
				if (value == _NumFramesWritten) return;
				_NumFramesWritten = value;
				NotifyPropertyChanged("NumFramesWritten");
                if (NumFramesWrittenChanged != null)
                    NumFramesWrittenChanged(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// The frame rate arrives as a fraction, e.g. N 25 and D 1 for 25 fps; a change to either
		/// side raises only its own event, so a listener needing the combined rate must handle
		/// both.
		/// </summary>
		private int _FrameRateN;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseProtoDefault)]
		public int FrameRateN
		{
			get { return _FrameRateN; }
			set
			{
				if (value == _FrameRateN) return;
				_FrameRateN = value;
				NotifyPropertyChanged("FrameRateN");
				if (FrameRateNChanged != null)
					FrameRateNChanged(this, EventArgs.Empty);
			}
		}
		private int _FrameRateD;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseProtoDefault)]
		public int FrameRateD
		{
			get { return _FrameRateD; }
			set
			{
				if (value == _FrameRateD) return;
				_FrameRateD = value;
				NotifyPropertyChanged("FrameRateD");
				if (FrameRateDChanged != null)
					FrameRateDChanged(this, EventArgs.Empty);
			}
		}
		private float _AudioLevel;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseProtoDefault)]
		public float AudioLevel
		{
			get { return _AudioLevel; }
			set
			{
				if (value == _AudioLevel) return;
				_AudioLevel = value;
				NotifyPropertyChanged("AudioLevel");
				if (AudioLevelChanged != null)
					AudioLevelChanged(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Unlike the other properties here, the default attribute carries an explicit 0.0
		/// alongside UseProtoDefault.
		/// </summary>
		private float _AudioVu;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType.UseProtoDefault, (float)0.0)]
		public float AudioVu
		{
			get { return _AudioVu; }
			set
			{
				// Float comparison is exact, so any small change in level raises a notification
				// and AudioVuChanged.
				if (value == _AudioVu) return;
				_AudioVu = value;
				NotifyPropertyChanged("AudioVu");
				if (AudioVuChanged != null)
					AudioVuChanged(this, EventArgs.Empty);
			}
		}
		private bool _AutoGainControl;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseProtoDefault)]
		public bool AutoGainControl
		{
			get { return _AutoGainControl; }
			set
			{
				if (value == _AutoGainControl) return;
				_AutoGainControl = value;
				NotifyPropertyChanged("AutoGainControl");
			}
		}
	}
}
