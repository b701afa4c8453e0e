using System.Linq;
using System.Xml.Linq;
using Show = Components.UI.Config.Config2.Show;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Keeps the replay program's state in the show. The show's entity "replay" lists the clip lists, playlists
	/// and tag lists (id and name), the music files and the capture-still settings; each clip list is kept under
	/// "clips_&lt;id&gt;", each playlist under "playlist_&lt;id&gt;", each output under "output_&lt;n&gt;", the
	/// recorded tracks under "recording"; the tag lists go to the show's tag list CSV.
	/// </summary>
	public partial class MainModel
	{
		private const string ReplayEntity = "replay";
		private const string RecordingEntity = "recording";

		private Show m_Show;
		// Loads and writes the show's tag CSV for the whole collection.
		private Tags m_TagsWriter;
		private bool m_TracksChanged;

		private static string ClipsEntity(int id) { return "clips_" + id; }
		private static string PlaylistEntity(int id) { return "playlist_" + id; }
		private static string OutputEntity(int index) { return "output_" + index; }

		/// <summary>
		/// Loads the show: its lists (a show that has none starts with NumSelectLists clip lists, one playlist and
		/// one tag list), outputs, music files, capture-still settings and recorded tracks.
		/// </summary>
		public void Restore(Show show, int recorded_inputs_count)
		{
			m_Show = show;
			NumRecordedInputs = recorded_inputs_count;
			Clips.Clear();
			Playlists.Clear();
			TagsCollection.Clear();
			MusicFiles.Clear();

			// With no show drive and no saved show there is no show: the lists start as a new show's, kept nowhere.
			XElement xml = null;
			if (show != null)
				xml = show.LoadState(ReplayEntity);
			if (xml != null)
			{
				foreach (XElement elt in xml.Elements("clips"))
				{
					var clips = new ClipsModel((string)elt.Attribute("name"), (int)elt.Attribute("id"));
					clips.LoadFromDisk(show, ClipsEntity(clips.ID));
					Clips.Add(clips);
				}
				foreach (XElement elt in xml.Elements("playlist"))
				{
					var playlist = new PlaylistModel((string)elt.Attribute("name"), (int)elt.Attribute("id"));
					playlist.LoadFromDisk(show, PlaylistEntity(playlist.ID), this);
					Playlists.Add(playlist);
				}
				foreach (XElement elt in xml.Elements("tags"))
					TagsCollection.Add(new Tags((string)elt.Attribute("name"), (int)elt.Attribute("id")));
				foreach (XElement elt in xml.Elements("music_file"))
				{
					var music = new MusicFileModel();
					if (music.Restore(show, elt))
						MusicFiles.Add(music);
				}
				CaptureStill.Restore(show, xml.Element("capture_still"));
			}
			else
			{
				for (int i = 0; i < m_NumSelectLists; i++)
					Clips.Add(new ClipsModel("Clips " + (i + 1), i, show, ClipsEntity(i)));
				Playlists.Add(new PlaylistModel("Playlist 1", 0, show, PlaylistEntity(0)));
				TagsCollection.Add(new Tags("Tags 1", 0));
			}
			// Each output starts on the show's first lists, as a list tab's first selection gives output A.
			foreach (OutputModel output in m_Outputs)
			{
				output.Clips = Clips.FirstOrDefault();
				output.Playlist = Playlists.FirstOrDefault();
			}

			if (show == null)
				return;

			// A list of its own, outside the collection, so that it writes the CSV whichever lists are added or removed.
			m_TagsWriter = new Tags(string.Empty, -1);
			m_TagsWriter.LoadFromDisk(show, TagsCollection);
			for (int i = 0; i < m_Outputs.Length; i++)
				m_Outputs[i].LoadFromDisk(show, OutputEntity(i), this);
			RestoreRecordingState(show.LoadState(RecordingEntity));
		}

		/// <summary>Saves everything the show keeps: the lists, the outputs and the recorded tracks.</summary>
		public void Store(Show show)
		{
			if (show == null || show != m_Show)
				return;
			foreach (ClipsModel clips in Clips)
				clips.SaveToDisk(null);
			foreach (PlaylistModel playlist in Playlists)
				playlist.SaveToDisk();
			if (m_TagsWriter != null)
				m_TagsWriter.SaveToDisk(TagsCollection);
			foreach (OutputModel output in m_Outputs)
				output.SaveToDisk();
			SaveIndex();
			StoreRecordingState(false);
		}

		/// <summary>
		/// The periodic save of what the clip and playlist saves leave out: the list of lists with the music files
		/// and capture-still settings, the tag lists when one changed, and the outputs.
		/// </summary>
		public void SaveBucket()
		{
			if (m_Show == null)
				return;
			SaveIndex();
			if (m_TagsWriter != null && TagsCollection.Any(t => t.Modified))
				m_TagsWriter.SaveToDisk(TagsCollection);
			foreach (OutputModel output in m_Outputs)
				output.SaveToDisk();
		}

		/// <summary>Writes the recorded tracks to the show; when changedOnly is set, only if a track changed since.</summary>
		public void StoreRecordingState(bool changedOnly)
		{
			if (m_Show == null || (changedOnly && !m_TracksChanged))
				return;
			var xml = new XElement(RecordingEntity);
			xml.SetAttributeValue("track_no", TrackNo);
			foreach (var track in m_Tracks)
				xml.Add(new XElement("track", new XAttribute("no", track.Key),
					new XAttribute("start", track.Value[0]), new XAttribute("end", track.Value[1])));
			if (m_Show.SaveState(RecordingEntity, xml))
				m_TracksChanged = false;
		}

		private void RestoreRecordingState(XElement xml)
		{
			m_Tracks.Clear();
			if (xml == null)
				return;
			foreach (XElement elt in xml.Elements("track"))
				m_Tracks[(int)elt.Attribute("no")] = new[] { (double)elt.Attribute("start"), (double)elt.Attribute("end") };
			TrackNo = (int?)xml.Attribute("track_no") ?? 0;
			double[] last;
			m_RecordedSeconds = m_Tracks.TryGetValue(TrackNo, out last) ? last[1] : 0;
		}

		private void SaveIndex()
		{
			var xml = new XElement(ReplayEntity);
			foreach (ClipsModel clips in Clips)
				xml.Add(new XElement("clips", new XAttribute("id", clips.ID), new XAttribute("name", clips.Name ?? string.Empty)));
			foreach (PlaylistModel playlist in Playlists)
				xml.Add(new XElement("playlist", new XAttribute("id", playlist.ID), new XAttribute("name", playlist.Name ?? string.Empty)));
			foreach (Tags tags in TagsCollection)
				xml.Add(new XElement("tags", new XAttribute("id", tags.ID), new XAttribute("name", tags.Name ?? string.Empty)));
			foreach (MusicFileModel music in MusicFiles)
			{
				var elt = new XElement("music_file");
				if (music.Store(m_Show, elt))
					xml.Add(elt);
			}
			var still = new XElement("capture_still");
			CaptureStill.Store(m_Show, still);
			xml.Add(still);
			m_Show.SaveState(ReplayEntity, xml);
		}
	}
}
