using System;
using System.Xml.Linq;
using Components.UI.Config.Config2;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// A simple model for storing the track information to be imported into the playback engine
	/// </summary>
	[Serializable]
	public class MusicTrackModel : ObservableObject
	{
		/// <summary>
		/// Assigning this through FileModel keeps the file's ReferenceCount equal to the number of
		/// tracks using it.
		/// </summary>
		private MusicFileModel m_FileModel;
		private double m_Volume;
		private double m_TimeOffset;
		private bool m_IsEnabled;

		//---------------------------------------------------------------------
		/// <summary>
		/// Default constructor, required for serialization
		/// </summary>
		public MusicTrackModel()
		{

		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Creates an instance of a music track with a copy of the passed parameters
		/// </summary>
		/// <param name="rhs">The music track to copy the parameters from</param>
		public MusicTrackModel(MusicTrackModel rhs)
		{
			// Copy goes through the FileModel setter, so the copy adds a reference to the shared
			// file model; it does not clone it.
			this.Copy(rhs);
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Copies the parameters from the supplied models data
		/// </summary>
		/// <param name="rhs">The music track to copy the parameters from</param>
		public void Copy(MusicTrackModel rhs)
		{
			this.FileModel = rhs.FileModel;
			this.Volume = rhs.Volume;
			this.TimeOffset = rhs.TimeOffset;
			this.IsEnabled = rhs.IsEnabled;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the volume that this track will play at
		/// </summary>
		public double Volume
		{
			get { return m_Volume; }
			set
			{
				if (m_Volume == value)
					return;

				m_Volume = value;
				OnPropertyChanged("Volume");
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the time offset, in seconds, that this track will play at
		/// </summary>
		public double TimeOffset
		{
			get { return m_TimeOffset; }
			set
			{
				if (m_TimeOffset == value)
					return;

				m_TimeOffset = value;
				OnPropertyChanged("TimeOffset");
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the enabled state of this music track
		/// </summary>
		public bool IsEnabled
		{
			get { return m_IsEnabled; }
			set
			{
				if (m_IsEnabled == value)
					return;

				m_IsEnabled = value;
				OnPropertyChanged("IsEnabled");
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the file model of this music track
		/// </summary>
		public MusicFileModel FileModel
		{
			get { return m_FileModel; }
			set
			{
				// Reassigning the same model does nothing, so the count is never raised twice for
				// one track.
				if (m_FileModel == value)
					return;

				if (m_FileModel != null)
				{
					// The outgoing file is touched and released before the new one is taken, so
					// swapping between two files moves one reference each way.
					m_FileModel.UpdateTimeStamp();	// Mark as dirty
					System.Threading.Interlocked.Decrement(ref m_FileModel.ReferenceCount);
				}

				m_FileModel = value;
				OnPropertyChanged("FileModel");

				if (m_FileModel != null)
					System.Threading.Interlocked.Increment(ref m_FileModel.ReferenceCount);
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Gets this music track model in XML string format.  If the track has no file model or is not 
		/// enabled, the return value will be null.
		/// </summary>
		public string ToXMLString()
		{
			// Disabled tracks and tracks without a file produce no XML, so callers must handle
			// null.
			if (this.FileModel == null || this.IsEnabled == false)
				return null;

			var xml = new XElement("music_track");
			// A null show makes Store write the local path unchanged instead of the saved form.
			Store(null, xml);

			return xml.ToString();
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Saves the music track model
		/// </summary>
		/// <param name="show">The show the file belongs to</param>
		/// <param name="xml">The xml to store to</param>
		/// <returns>True on success, false otherwise</returns>
		public bool Store(Show show, XElement xml)
		{
			// Unlike MusicFileModel.Store, a null show is allowed here.
			if (xml == null)
				return false;

			xml.SetAttributeValue("enabled", this.IsEnabled);
			xml.SetAttributeValue("volume", this.Volume);
			xml.SetAttributeValue("offset", this.TimeOffset);

			if (this.FileModel != null)
			{
				if (show != null)
					xml.SetAttributeValue("path", show.ToSerializePath(this.FileModel.Path));
				else
					xml.SetAttributeValue("path", this.FileModel.Path);
			}

			return true;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Restores the music track model
		/// </summary>
		/// <param name="show">The show the file belongs to</param>
		/// <param name="xml">The xml to restore from</param>
		/// <returns>True on success, false otherwise</returns>
		public bool Restore(Show show, XElement xml)
		{
			// Only the enabled flag, volume and offset are read back. The path written by Store is
			// not, so FileModel must be set by the caller. Missing attributes become false or
			// zero.
			if (show == null || xml == null)
				return false;

			this.IsEnabled = (bool?) xml.Attribute("enabled") ?? false;
			this.Volume = (double?) xml.Attribute("volume") ?? 0.0;
			this.TimeOffset = (double?) xml.Attribute("offset") ?? 0.0;

			return true;
		}
	}
}
