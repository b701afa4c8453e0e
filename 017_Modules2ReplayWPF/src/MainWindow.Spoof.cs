using System.Linq;
using System.Reflection;
using Components.UI.Shortcuts;

namespace Modules2.Replay.WPF
{
	// Edits and drops made with the mouse are also recorded into macros. An edit made in a data grid is handed to the macro recorder as the "set_item_prop" shortcut that Operations
	// plays back: type "clipslist" or "playlist", the property, its new value and, for one item, its id
	// ("list-clipID" for a clip, "list-position" for a playlist item).
	public partial class MainWindow
	{
		void SpoofDataGridItemShortcut(object item, int columnIndex, string propertyName)
		{
			string type = null, itemId = null;
			ReplayDataGrid grid = null;
			Clip clip = item as Clip;
			PlayListItem playlistItem = item as PlayListItem;
			if (clip != null)
			{
				ClipsModel clips = m_main_model.Clips.FirstOrDefault(l => l.Contains(clip));
				if (clips == null)
					return;
				type = "clipslist";
				itemId = string.Format("{0}-{1}", m_main_model.Clips.IndexOf(clips), clip.ID);
				grid = m_clip_spreadsheets[m_main_model.ActiveOutput];
			}
			else if (playlistItem != null)
			{
				PlaylistModel playlist = m_main_model.Playlists.FirstOrDefault(l => l.Contains(playlistItem));
				if (playlist == null)
					return;
				type = "playlist";
				itemId = string.Format("{0}-{1}", m_main_model.Playlists.IndexOf(playlist), playlist.IndexOf(playlistItem));
				grid = m_playlist_spreadsheets == null ? null : m_playlist_spreadsheets[m_main_model.ActiveOutput];
			}
			if (type == null)
				return;

			// With no name, the edited column names the property.
			if (string.IsNullOrEmpty(propertyName) && grid != null && columnIndex >= 0 && columnIndex < grid.Columns.Count)
				propertyName = grid.Columns[columnIndex].SortMemberPath;
			PropertyInfo property = string.IsNullOrEmpty(propertyName) ? null : item.GetType().GetProperty(propertyName);
			if (property == null || !property.CanRead)
				return;

			ShortcutEventArgs args = new ShortcutEventArgs();
			args.ShortcutName = "set_item_prop";
			args.SetValue("type", type);
			args.SetValue("prop", propertyName);
			args.SetValue("value", property.GetValue(item, null));
			args.SetValue("item_id", itemId);
			Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
		}

		// A drop on a tab is handed to the macro recorder as the shortcut Operations plays back: clips go by
		// "add_to_clips_tab" (type "playlist" when the tab is a playlist), playlist items by "add_to_playlist_tab",
		// with the items' ids joined by '|'.
		void AddClipsToTabShortcut(int tabIndex, bool isPlaylist, ReplayDataGrid.DragDropData data)
		{
			ShortcutEventArgs args = new ShortcutEventArgs();
			string ids;
			if (data.ClipsData.Count != 0)
			{
				ids = string.Join("|", data.ClipsData.Select(d => string.Format("{0}-{1}",
					m_main_model.Clips.IndexOf(m_main_model.Clips.FirstOrDefault(l => l.Contains(d.Item))), d.Item.ID)));
				args.ShortcutName = "add_to_clips_tab";
				args.SetValue("type", isPlaylist ? "playlist" : "clipslist");
			}
			else if (data.PlaylistData.Count != 0 && isPlaylist)
			{
				ids = string.Join("|", data.PlaylistData.Select(d =>
				{
					PlaylistModel playlist = m_main_model.Playlists.FirstOrDefault(l => l.Contains(d.Item));
					return playlist == null ? string.Empty : string.Format("{0}-{1}", m_main_model.Playlists.IndexOf(playlist), playlist.IndexOf(d.Item));
				}));
				args.ShortcutName = "add_to_playlist_tab";
			}
			else
			{
				return;
			}
			args.SetValue("tab_index", tabIndex);
			args.SetValue("item_id", ids);
			Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
		}

		// The same shortcut without an item: played back, it changes the selected items.
		void SpoofItemPropertyChange(string type, string propertyName, object value)
		{
			ShortcutEventArgs args = new ShortcutEventArgs();
			args.ShortcutName = "set_item_prop";
			args.SetValue("type", type);
			args.SetValue("prop", propertyName);
			args.SetValue("value", value);
			Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
		}
	}
}
