using Components.UI.Shortcuts;

namespace Modules2.Replay.WPF
{
	public partial class MainWindow
	{
		/// <summary>
		/// Imports media into the clip list: the media browser picks the files, and the "import_file_clipslist" shortcut
		/// (which Operations handles, and macros record) brings them in; the clip-list twin of the playlist's import.
		/// </summary>
		private void OnImportMediaTriggered(object sender, ShortcutEventArgs e)
		{
			// Only one media browser is open at a time.
			if (m_MediaBrowser != null)
				return;

			m_MediaBrowser = new MediaBrowser(this);
			m_MediaBrowser.AllowMultiple = true;
			m_MediaBrowser.Clips = true;
			m_MediaBrowser.Stills = true;

			if (m_MediaBrowser.Show())
			{
				ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
				shortcutArgs.Value = m_controller_main.Ops.JoinStringWithDelimeter(m_MediaBrowser.SelectedClips);
				Shortcuts.GetShortcuts().TriggerShortcut("import_file_clipslist", shortcutArgs);
			}

			m_MediaBrowser = null;
		}
	}
}
