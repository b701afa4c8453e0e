/*
 * Holds playback status for one indexed unit and raises PropertyChanged only when a public value
 * actually changes. UpdateFromNLE applies a whole snapshot in one call and derives IsPlaying from
 * the speed. UpdatePlaybackSpeed changes only the speed.
 */
using System.ComponentModel;

namespace Components.UI.Ext
{
    public class DDRModel : INotifyPropertyChanged
	{
		private double m_PlaybackSpeed;
		private double m_ProjectTime;
		private double m_ProjectEnd;
		private double m_CurrentItemTC;
		private bool m_IsPlaying;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the event only when there is at least one subscriber, passing the property name
		/// as given.
		/// </summary>
		private void NotifyPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
			private int m_DDRIndex = -1;
        /// <summary>
        /// The constructor sets this without an event. Later assignments notify only when the value
        /// differs.
        /// </summary>
        public int DDRIndex
        {   
	       get{return m_DDRIndex;}
	       set
	        {
		        if (m_DDRIndex == value)
				{
					return;
				}
				m_DDRIndex= value;
				NotifyPropertyChanged ("DDRIndex");
	 
	        }
        }
		public bool IsPlaying
		{
			get { return m_IsPlaying; }
			set
			{
				if (m_IsPlaying == value)
				{
					return;
				}
				m_IsPlaying = value;
				NotifyPropertyChanged("IsPlaying");
			}
		}
		/// <summary>
		/// PlaybackSpeed, ProjectTime and ProjectEnd have no setters. They change only in
		/// UpdateFromNLE, and PlaybackSpeed also changes in UpdatePlaybackSpeed.
		/// </summary>
		public double PlaybackSpeed
		{
			get { return m_PlaybackSpeed; }
		}
		public double ProjectTime
		{
			get { return m_ProjectTime; }
		}
		public double ProjectEnd
		{
			get { return m_ProjectEnd; }
		}
		public double CurrentItemTimecode
		{
			get { return m_CurrentItemTC; }
			set
			{
				if (m_CurrentItemTC == value)
				{
					return;
				}
				m_CurrentItemTC = value; 
				NotifyPropertyChanged("CurrentItemTimecode");
			}
		}
		private double m_CurrentItemFrameRate = 29.97002997002997;
		public double CurrentItemFrameRate
		{
			get { return m_CurrentItemFrameRate;}
			set
			{
				if (m_CurrentItemFrameRate == value)
				{
					return;
				}
				m_CurrentItemFrameRate = value; NotifyPropertyChanged("CurrentItemFrameRate");
			}
			
		}
  
		
		public DDRModel(int index)
		{
			m_DDRIndex = index;
		}
		/// <summary>
		/// Applies a full status snapshot. ProjectEnd and ProjectTime raise a change event when
		/// their values change.
		/// </summary>
		public void UpdateFromNLE (
			double playbackSpeed,
			double projectTime,
			double projectEnd,
			double currentItemFrameRate,
			double currentItemTC)
		{
			if (playbackSpeed != m_PlaybackSpeed)
			{
				m_PlaybackSpeed = playbackSpeed;
				NotifyPropertyChanged("PlaybackSpeed");
			}
			// Any nonzero speed counts as playing, including a negative one.
			IsPlaying = playbackSpeed == 0 ? false : true;
			if (projectEnd != m_ProjectEnd)
			{
				m_ProjectEnd = projectEnd;
				NotifyPropertyChanged("ProjectEnd");
			}
			if (projectTime != m_ProjectTime)
			{
				m_ProjectTime = projectTime;
				NotifyPropertyChanged("ProjectTime");
			}
			CurrentItemFrameRate = currentItemFrameRate;
			// A negative timecode leaves the current one unchanged and raises no event.
			if (currentItemTC >= 0 && (currentItemTC != m_CurrentItemTC))
			{
				CurrentItemTimecode = currentItemTC;
			}
		}
		/// <summary>
		/// Stores the speed directly, so no PlaybackSpeed event is raised. Only IsPlaying may
		/// notify, for example when the speed goes from 1 to 0.
		/// </summary>
		public void UpdatePlaybackSpeed(double playbackSpeed)
		{
			m_PlaybackSpeed = playbackSpeed;
			IsPlaying = playbackSpeed == 0 ? false : true;
		}
    }
}
