using System;
using System.IO;
using System.Xml.Linq;
using Components.UI.Config.Config2;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Stores information about a music file that has been imported.  This implementation is lightweight, so while
	/// we may store quite a few of these items in a list, there is minimal processing overhead involved.
	/// </summary>
	[Serializable]
	public class MusicFileModel : ObservableObject
	{
		/// <summary>
		/// Changed only through Interlocked by MusicTrackModel.FileModel and counts the tracks that
		/// currently use this file.
		/// </summary>
		public int ReferenceCount;

		private String m_FileName = String.Empty;
		private String m_Path = String.Empty;
		private double m_Duration = 0.0;
		private DateTime m_TimeStamp = DateTime.MinValue;
		private bool m_Imported = false;

		//---------------------------------------------------------------------
		/// <summary>
		/// Default constructor, necessary for serialization
		/// </summary>
		public MusicFileModel()
		{
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Creates an instance of a music file model
		/// </summary>
		/// <param name="path">The local path to the file</param>
		public MusicFileModel(String path)
		{
			this.Path = path;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Creates an instance of a music file model
		/// </summary>
		/// <param name="path">The local path to the file</param>
		public MusicFileModel(String path, double duration)
		{
			this.Path = path;
			this.Duration = duration;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// This is the file name with extension stripped off for use in the UI
		/// </summary>
		public String FileName
		{
			get { return m_FileName; }
			private set
			{
				if (m_FileName == value)
					return;

				m_FileName = value;
				OnPropertyChanged("FileName");
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the path to this file on the local machine
		/// </summary>
		public String Path
		{
			get { return m_Path; }
			set
			{
				// Paths that differ only in case count as the same, so no change event is raised
				// and FileName is kept. A null value throws here.
				if (m_Path.Equals(value, StringComparison.OrdinalIgnoreCase))
					return;

				m_Path = value;

				OnPropertyChanged("Path");

				// Automatically set the file name to the file without the extension.
				FileName = System.IO.Path.GetFileNameWithoutExtension(m_Path);
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the time duration of the media which this path refers to, used publicly as a 
		/// performance optimization
		/// </summary>
		public double Duration
		{
			get { return m_Duration; }
			set
			{
				if (m_Duration == value)
					return;

				m_Duration = value;
				OnPropertyChanged("Duration");
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Gets or sets if this file has been imported into the engine or not
		/// </summary>
		public bool Imported
		{
			// Raises no change event; each set, even to the same value, refreshes TimeStamp.
			get { return m_Imported; }
			set
			{
				m_Imported = value;
				UpdateTimeStamp();
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Gets the timestap, in local time, that this instance was created
		/// </summary>
		public DateTime TimeStamp
		{
			get { return m_TimeStamp; }
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Updates the timestamp to the current local time
		/// </summary>
		public void UpdateTimeStamp()
		{
			m_TimeStamp = DateTime.Now;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Saves the file model
		/// </summary>
		/// <param name="show">The show the file belongs to</param>
		/// <param name="xml">The xml to store to</param>
		/// <returns>True on success, false otherwise</returns>
		public bool Store(Show show, XElement xml)
		{
			if (show == null || xml == null)
				return false;

			// The show turns the path into its saved form, and ToNativePath undoes this in
			// Restore.
			xml.SetAttributeValue("path", show.ToSerializePath(this.Path));
			xml.SetAttributeValue("duration", this.Duration);

			return true;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Restores the file model
		/// </summary>
		/// <param name="show">The show the file belongs to</param>
		/// <param name="xml">The xml to restore from</param>
		/// <returns>True on success, false otherwise</returns>
		public bool Restore(Show show, XElement xml)
		{
			// A file restored from a show counts as already imported without asking the engine
			// again.
			if (show == null || xml == null)
				return false;

			// Restore sets Path before Duration because setting Path also derives FileName.
			this.Path = show.ToNativePath((string) xml.Attribute("path"));
			this.Duration = (double?)xml.Attribute("duration") ?? 0.0;
			m_Imported = true;
			m_TimeStamp = DateTime.Now;

			return true;
		}
	}
}
