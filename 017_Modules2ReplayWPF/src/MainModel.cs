using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// The replay program's model: its outputs, clip lists, playlists and tag lists, which output is active, and the
	/// recording state. The controller and the window read and change it; the views bind to it.
	/// </summary>
	public partial class MainModel : ObservableObject
	{
		/// <summary>Why a recording was started: the mark that started it.</summary>
		public enum RecordReasonEnum
		{
			eMarkIn,
			eMarkOut
		}

		public delegate void StartedRecordCallback(int track_no, double timecode, RecordReasonEnum reason);

		/// <summary>Told when a mark starts a recording: the track, the time code reached and the mark.</summary>
		public StartedRecordCallback m_started_record_cb;

		/// <summary>The level, in dB, that a recorded clip's audio gets.</summary>
		public static double RecordedAudioLevelOffset = 0.0;

		private readonly int m_NumInputs;
		private readonly int m_NumSelectLists;
		private readonly OutputModel[] m_Outputs;
		private readonly Overlays m_Overlays;
		private readonly FrameBuffers m_FrameBuffers;

		private int m_ActiveOutput;
		private bool m_SynchronizedOutputs;
		private bool m_Recording;
		private int m_TrackNo;
		private double m_RecordedSeconds;
		private bool m_CanExit;

		public MainModel(int numInputs, int numOutputs, int numCols, int numSelectLists)
		{
			m_NumInputs = numInputs;
			m_NumSelectLists = numSelectLists;
			m_Outputs = new OutputModel[Math.Max(numOutputs, 1)];
			for (int i = 0; i < m_Outputs.Length; i++)
				m_Outputs[i] = new OutputModel();
			m_Overlays = new Overlays(m_Outputs.Length);
			m_FrameBuffers = new FrameBuffers(m_Outputs.Length);

			Clips = new ObservableCollection<ClipsModel>();
			Playlists = new ObservableCollection<PlaylistModel>();
			TagsCollection = new ObservableCollection<Tags>();
			MusicFiles = new ObservableCollection<MusicFileModel>();
			PreviewWindowModels = new Dictionary<string, PreviewWindowModel>();
			AutoTransParams = new AutoTransitionParams();
			CaptureStill = new CaptureStillModel();
		}

		#region Counts and outputs
		public int NumInputs { get { return m_NumInputs; } }

		public int NumOutputs { get { return m_Outputs.Length; } }

		public OutputModel Output(int index)
		{
			return m_Outputs[index];
		}

		public OutputModel[] OutputModels { get { return m_Outputs; } }

		/// <summary>The output the controls act on. An index outside the outputs is refused.</summary>
		public int ActiveOutput
		{
			get { return m_ActiveOutput; }
			set
			{
				if (value == m_ActiveOutput || value < 0 || value >= m_Outputs.Length)
					return;
				m_ActiveOutput = value;
				OnPropertyChanged("ActiveOutput");
			}
		}

		/// <summary>When true, the controls act on every output at once.</summary>
		public bool SynchronizedOutputs
		{
			get { return m_SynchronizedOutputs; }
			set
			{
				if (value == m_SynchronizedOutputs)
					return;
				m_SynchronizedOutputs = value;
				OnPropertyChanged("SynchronizedOutputs");
			}
		}

		public Overlays GetOverlays()
		{
			return m_Overlays;
		}

		public FrameBuffers GetFrameBuffers()
		{
			return m_FrameBuffers;
		}
		#endregion

		#region Lists
		public ObservableCollection<ClipsModel> Clips { get; private set; }

		public ObservableCollection<PlaylistModel> Playlists { get; private set; }

		public ObservableCollection<Tags> TagsCollection { get; private set; }

		/// <summary>The previews' models by the previews' tags; previews with the same tag share one.</summary>
		public Dictionary<string, PreviewWindowModel> PreviewWindowModels { get; private set; }

		/// <summary>Adds an empty clip list named "Clips n", n one more than the lists there are.</summary>
		public void AddNewClipsList()
		{
			int id = NextId(Clips.Select(c => c.ID));
			Clips.Add(new ClipsModel("Clips " + (Clips.Count + 1), id, m_Show, ClipsEntity(id)));
		}

		/// <summary>Adds an empty playlist named "Playlist n".</summary>
		public void AddNewPlaylist()
		{
			int id = NextId(Playlists.Select(p => p.ID));
			Playlists.Add(new PlaylistModel("Playlist " + (Playlists.Count + 1), id, m_Show, PlaylistEntity(id)));
		}

		/// <summary>Adds an empty tag list named "Tags n".</summary>
		public void AddNewTagsList()
		{
			TagsCollection.Add(new Tags("Tags " + (TagsCollection.Count + 1), NextId(TagsCollection.Select(t => t.ID))));
		}

		// One more than the highest id in use, so ids stay unique after lists are removed.
		private static int NextId(IEnumerable<int> ids)
		{
			return ids.DefaultIfEmpty(-1).Max() + 1;
		}
		#endregion

		#region Music
		public ObservableCollection<MusicFileModel> MusicFiles { get; private set; }

		/// <summary>The music file model of a path (case ignored); when there is none and create is set, one is added.</summary>
		public MusicFileModel GetMusicFileModel(string path, bool create)
		{
			MusicFileModel file = MusicFiles.FirstOrDefault(m => string.Equals(m.Path, path, StringComparison.OrdinalIgnoreCase));
			if (file == null && create && !string.IsNullOrEmpty(path))
			{
				file = new MusicFileModel(path);
				MusicFiles.Add(file);
			}
			return file;
		}
		#endregion

		#region Transitions and stills
		public AutoTransitionParams AutoTransParams { get; private set; }

		public CaptureStillModel CaptureStill { get; private set; }
		#endregion

		#region Recording
		/// <summary>True while the inputs are being recorded.</summary>
		public bool Recording
		{
			get { return m_Recording; }
			set
			{
				if (value == m_Recording)
					return;
				m_Recording = value;
				OnPropertyChanged("Recording");
			}
		}

		/// <summary>The number of the track being recorded, or last recorded.</summary>
		public int TrackNo
		{
			get { return m_TrackNo; }
			set
			{
				if (value == m_TrackNo)
					return;
				m_TrackNo = value;
				OnPropertyChanged("TrackNo");
			}
		}

		/// <summary>
		/// A mark asks for a recording: when none runs, recording starts and the callback is told the track and the
		/// time code recorded so far.
		/// </summary>
		public void Record(RecordReasonEnum reason)
		{
			if (Recording)
				return;
			Recording = true;
			if (m_started_record_cb != null)
				m_started_record_cb(TrackNo, m_RecordedSeconds, reason);
		}
		#endregion

		#region Settings read and written by the window and the controller
		private TC_Src m_TimeCodeSource = TC_Src.Internal;
		private int m_TimeCodeInputNum;
		private TimeSpan m_TimeCodeOffset = TimeSpan.Zero;
		private double m_OutPointPadding;
		private bool m_OutPointPaddingEnabled;
		private OutputModel.ConnectionType m_AuxAnalogConnection = OutputModel.ConnectionType.eComponent;
		private bool m_HWOut_FailsafeEnabled;

		/// <summary>Where the time code comes from.</summary>
		public TC_Src TimeCodeSource { get { return m_TimeCodeSource; } set { Set(ref m_TimeCodeSource, value, "TimeCodeSource"); } }

		/// <summary>The audio input that carries the time code (LTC), counted from 0.</summary>
		public int TimeCodeInputNum { get { return m_TimeCodeInputNum; } set { Set(ref m_TimeCodeInputNum, value, "TimeCodeInputNum"); } }

		/// <summary>Added to the time code the program shows.</summary>
		public TimeSpan TimeCodeOffset { get { return m_TimeCodeOffset; } set { Set(ref m_TimeCodeOffset, value, "TimeCodeOffset"); } }

		/// <summary>Seconds added after a clip's out point, while OutPointPaddingEnabled.</summary>
		public double OutPointPadding { get { return m_OutPointPadding; } set { Set(ref m_OutPointPadding, value, "OutPointPadding"); } }

		public bool OutPointPaddingEnabled { get { return m_OutPointPaddingEnabled; } set { Set(ref m_OutPointPaddingEnabled, value, "OutPointPaddingEnabled"); } }

		/// <summary>The signal the auxiliary analog output carries.</summary>
		public OutputModel.ConnectionType AuxAnalogConnection { get { return m_AuxAnalogConnection; } set { Set(ref m_AuxAnalogConnection, value, "AuxAnalogConnection"); } }

		/// <summary>When true, the hardware outputs fall back to their failsafe camera.</summary>
		public bool HWOut_FailsafeEnabled { get { return m_HWOut_FailsafeEnabled; } set { Set(ref m_HWOut_FailsafeEnabled, value, "HWOut_FailsafeEnabled"); } }

		private readonly List<List<string>> m_RecordPaths = new List<List<string>>();
		/// <summary>For each camera angle, the paths its recordings are written to ("{0}" stands for the track).</summary>
		public List<List<string>> RecordPaths { get { return m_RecordPaths; } }

		private readonly List<Framework.UI.Video.Network.Output.Output> m_NetoutHwInputs = new List<Framework.UI.Video.Network.Output.Output>();
		private readonly List<Framework.UI.Video.Network.Output.Output> m_NetoutDirtyOutputs = new List<Framework.UI.Video.Network.Output.Output>();
		private readonly List<Framework.UI.Video.Network.Output.Output> m_NetoutCleanOutputs = new List<Framework.UI.Video.Network.Output.Output>();
		/// <summary>The network outputs the engine offers, by kind: hardware inputs, program with and without overlays.</summary>
		public List<Framework.UI.Video.Network.Output.Output> NetoutHwInputs { get { return m_NetoutHwInputs; } }
		public List<Framework.UI.Video.Network.Output.Output> NetoutDirtyOutputs { get { return m_NetoutDirtyOutputs; } }
		public List<Framework.UI.Video.Network.Output.Output> NetoutCleanOutputs { get { return m_NetoutCleanOutputs; } }

		private void Set<T>(ref T field, T value, string name)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			OnPropertyChanged(name);
		}
		#endregion

		/// <summary>Set once the program may close: the controller has finished with the engine.</summary>
		public bool CanExit
		{
			get { return m_CanExit; }
			set
			{
				if (value == m_CanExit)
					return;
				m_CanExit = value;
				OnPropertyChanged("CanExit");
			}
		}
	}
}
