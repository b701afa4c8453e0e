using System;
using System.Collections.Generic;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// The recorded tracks: for each track number the engine reports, the time code (seconds of the day) it started
	/// at and the last one reported.
	/// </summary>
	public partial class MainModel
	{
		private readonly SortedDictionary<int, double[]> m_Tracks = new SortedDictionary<int, double[]>();

		/// <summary>The number of inputs the show records.</summary>
		public int NumRecordedInputs { get; private set; }

		/// <summary>The engine reports that the track has reached the time code.</summary>
		public void RecordingUpdate(int track_no, double seconds)
		{
			double[] track;
			if (m_Tracks.TryGetValue(track_no, out track))
				track[1] = seconds;
			else
				m_Tracks[track_no] = new[] { seconds, seconds };
			m_RecordedSeconds = seconds;
			TrackNo = track_no;
			m_TracksChanged = true;
		}

		/// <summary>The start and last time code of a track; false, with both 0, for a track never reported.</summary>
		public bool GetTrackInfo(int track_no, out double start, out double end)
		{
			double[] track;
			bool found = m_Tracks.TryGetValue(track_no, out track);
			start = found ? track[0] : 0;
			end = found ? track[1] : 0;
			return found;
		}

		/// <summary>The current track, its start time code and the last time code recorded on it.</summary>
		public void GetRecordingStatus(out int track_no, out double track_start, out double current)
		{
			track_no = TrackNo;
			double end;
			GetTrackInfo(track_no, out track_start, out end);
			current = m_RecordedSeconds;
		}
	}
}
