/*
 * Holds an ordered playlist of clips plus one music track and keeps every item's EndTime equal to
 * the running total of durations up to and including that item. After any insert, move, remove or
 * replace, and after in/out point edits, UpdateEndsAt recomputes end times from the first affected
 * index onward. Persistence goes through a show object that LoadFromDisk or the four-argument
 * constructor supplies. Until one of them has run, SaveToDisk and RemoveFromDisk do nothing. Clip
 * import is handed to a controller created on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Components.UI.Config;
using Config2 = Components.UI.Config.Config2;
using Components.UI.FileBrowsers;
using FileBrowserHelper = Components.UI.FileBrowsers.FileBrowserHelper;
using Modules2.ListMedia;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// The controller, show and serialize id are NonSerialized, so a deserialized copy has no show
	/// until LoadFromDisk sets one.
	/// </summary>
	[Serializable]
	public class PlaylistModel : PlayableCollection<PlayListItem>
	{
		#region Constructors
		public PlaylistModel()
		{
			m_name = "Untitled";
			m_music_track = new MusicTrackModel();
			// Any change on the music track marks the playlist as Modified through
			// OnMusicTrackPropertyChanged.
			m_music_track.PropertyChanged += OnMusicTrackPropertyChanged;
			// Every constructor adds two false entries to IsOnOutput.
			InitPlayStateIndicators();
		}

		public PlaylistModel(string name)
		{
			m_name = name;
			m_music_track = new MusicTrackModel();
			m_music_track.PropertyChanged += OnMusicTrackPropertyChanged;
			InitPlayStateIndicators();
		}

		public PlaylistModel(string name, int id)
		{
			m_name = name;
			m_id = id;
			m_music_track = new MusicTrackModel();
			m_music_track.PropertyChanged += OnMusicTrackPropertyChanged;
			InitPlayStateIndicators();
		}

		public PlaylistModel(string name, int id, Config2.Show show, string serialize_id)
		{
			m_name = name;
			m_id = id;
			m_show = show;
			m_serialize_id = serialize_id;
			m_music_track = new MusicTrackModel();
			m_music_track.PropertyChanged += OnMusicTrackPropertyChanged;
			InitPlayStateIndicators();
		}

		~PlaylistModel()
		{
			m_controller = null;
		}
		#endregion

		public string Name
		{
			get { return m_name; }
			set
			{
				if (m_name != value)
				{
					m_name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		public int ID
		{
			get { return m_id; }
			set
			{
				if (m_id != value)
				{
					m_id = value;
					OnPropertyChanged("ID");
				}
			}
		}

		public MusicTrackModel MusicTrack
		{
			get { return m_music_track; }
		}

		/// <summary>
		/// This class only stores the flag; nothing here reads it.
		/// </summary>
		public bool IsMusicTrackChanging
		{
			get { return m_is_music_track_changing; }
			set { m_is_music_track_changing = value; }
		}

		private string m_name;
		private int m_id;
		private MusicTrackModel m_music_track;
		private bool m_is_music_track_changing;

		[NonSerialized] private ImportController m_controller;
		[NonSerialized] private Config2.Show m_show;
		[NonSerialized] private string m_serialize_id;

		#region Overrides
		protected override void InsertItem(int index, PlayListItem item)
		{
			// Items before the insertion point keep their end times, so recomputation starts at
			// the new item.
			base.InsertItem(index, item);

			// Update end times.
			UpdateEndsAt(index);
		}

		protected override void MoveItem(int oldIndex, int newIndex)
		{
			base.MoveItem(oldIndex, newIndex);

			// Update end times.
			int updateIndex = Math.Min(oldIndex, newIndex);
			// Everything between the two positions shifts. For example, a move from 5 to 2 changes
			// positions 2 through 5, so recomputation starts at 2.
			UpdateEndsAt(updateIndex);
		}

		protected override void RemoveItem(int index)
		{
			// The item now at index is the one that followed the removed item. If the last item
			// was removed, UpdateEndsAt returns at once.
			base.RemoveItem(index);

			// Update end times.
			UpdateEndsAt(index);
		}

		protected override void SetItem(int index, PlayListItem item)
		{
			base.SetItem(index, item);

			// Update end times.
			UpdateEndsAt(index);
		}
		#endregion

		#region Public Methods
		public double GetDuration()
		{
			// An empty playlist lasts 0. Otherwise the last EndTime is the total, because end
			// times accumulate.
			if (1 > Count)
				return 0;

			return Items[Count - 1].EndTime;
		}

		public void UpdateEndsAt(int start_idx = 0)
		{
			if (start_idx >= Count)
				return;

			// Durations 3, 5 and 2 give end times 3, 8 and 10. A call with start_idx 1 seeds
			// startTime with 3 from item 0, so earlier items are not walked again.
			double startTime = 0;
			if (start_idx > 0)
			{
				startTime = Items[start_idx - 1].EndTime;
			}

			for (int i = start_idx; i < Count; i++)
			{
				PlayListItem item = Items[i];
				item.EndTime = startTime + item.GetDuration();
				startTime = item.EndTime;
			}
		}

		public void UpdateIn(int idx, double in_timecode, bool b_signal_param_set)
		{
			// An index past the end is ignored. A changed in point changes the item's duration, so
			// this item and all later end times are recomputed.
			if (idx >= Count)
				return;

			Items[idx].UpdateIn(in_timecode, b_signal_param_set);
			UpdateEndsAt(idx);
		}

		public void UpdateOut(int idx, double out_timecode, bool b_signal_param_set)
		{
			if (idx >= Count)
				return;

			Items[idx].UpdateOut(out_timecode, b_signal_param_set);
			UpdateEndsAt(idx);
		}

		public void import_clips(ArrayList paths, bool boostAudioLevel)
		{
			// One controller is created lazily and shared by all three import overloads.
			if (null == m_controller)
				m_controller = new ImportController(this);
			m_controller.import_clips(paths, boostAudioLevel);
		}

		public void import_clips(List<FileBrowserHelper.Asset> assets, bool boostAudioLevel)
		{
			if (null == m_controller)
				m_controller = new ImportController(this);
			m_controller.import_clips(assets, boostAudioLevel);
		}

		public void import_clips(ArrayList paths, double in_timecode, bool boostAudioLevel)
		{
			if (null == m_controller)
				m_controller = new ImportController(this);

			m_controller.import_clips(paths, in_timecode, boostAudioLevel);
		}
		#endregion 

		private void InitPlayStateIndicators()
		{
			for (int i = 0; i < 2; ++i)
			{
				IsOnOutput.Add(false);
			}
		}

		#region Persistence
		public bool LoadFromDisk(Config2.Show show, string serialize_id, MainModel mainModel)
		{
			// We cannot load this if we have already loaded it. This caused the
			// recorded audio level offset to be added multiple times.
			if (null != m_show)
				return false;
			// Make sure the shortcut directory includes our temp mplc directory. We need to it.
			// It is used when we call the element's MediaPath property below.
			PlayListItem.GetCameraStateMask(0, show);

			// These are set before the state lookup. A missing state therefore still leaves the
			// model bound to this id for later saves.
			m_show = show;
			m_serialize_id = serialize_id;

			XElement root = show.LoadState(serialize_id);
			if (null == root)
				return false;

			string name = (string)root.Attribute("name");
			if (name != "Untitled")
				m_name = name;

			// Clear existing items.
			Clear();

			// load the items
			bool boostAudioLevel = (bool?) root.Attribute("boost_audio_level") ?? true;
			XElement music_track = root.Element("music_track");
			if (music_track != null)
			{
				m_music_track.Restore(show, music_track);
				string musicTrackPath = (string)music_track.Attribute("path");
				if (string.IsNullOrEmpty(musicTrackPath) == false)
					m_music_track.FileModel = mainModel.GetMusicFileModel(show.ToNativePath(musicTrackPath), true);
			}
			foreach (XElement element_node in root.Elements("playlist_item"))
			{
				PlayListItem new_item = PlayListItem.Load(show, element_node);
				// A missing boost_audio_level attribute counts as true. SaveToDisk always writes
				// false, so after one save the offset is not added again on reload.
				if (boostAudioLevel && new_item.IsNative)
				{
					new_item.FrontAudioVolume += MainModel.RecordedAudioLevelOffset;
					new_item.RearAudioVolume += MainModel.RecordedAudioLevelOffset;
				}

				// Add goes through InsertItem, so end times build up as items load.
				Add(new_item);
			}
			return true;
		}

		public bool SaveToDisk(bool saveEdl = false)
		{
			// Modified is cleared even when there is no show and nothing is saved.
			Modified = false;
			if (null == m_show)
				return false;

			XElement root = new XElement("playlist");
			root.SetAttributeValue("name", m_name);
			// Stored volumes already include any offset added on load, so a later load must not
			// add it again.
			root.SetAttributeValue("boost_audio_level", false);

			XElement music_track = new XElement("music_track");
			m_music_track.Store(m_show, music_track);
			root.Add(music_track);

			for (int i = 0; i < Count; ++i)
			{
				XElement element_node = new XElement("playlist_item");
				this[i].Save(m_show, element_node);
				root.Add(element_node);
			}

			// write the EDL
			if (saveEdl)
			{
				// The EDL file is named after the serialize id and is written before the state.
				// The method's result reflects only SaveState.
				EdlWriter.Write(m_show, Path.Combine(EdlWriter.EdlDirectory, m_serialize_id + ".edl"), this);
			}

			return m_show.SaveState(m_serialize_id, root);
		}

		public void RemoveFromDisk()
		{
			if (null == m_show)
				return;

			m_show.RemoveState(m_serialize_id);
		}
		#endregion

		#region Event Handlers
		private void OnMusicTrackPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any music track property change counts as a playlist modification.
			Modified = true;
		}
		#endregion
	}
}
