/*
 * Creates a hidden macros editor owned by the main window and shows it on request. It closes the
 * editor when the session handler raises SaveForExit.
 */
using Components.UI.Macros;
using System;
using System.Windows;

namespace Modules2.Replay.WPF
{
    public class MacrosSupport
    {
        private MacrosExplorer m_Editor;

        public MacrosSupport()
        {
			m_Editor = new MacrosExplorer();
			m_Editor.Owner = Application.Current.MainWindow;
			m_Editor.Visibility = Visibility.Hidden;

			Components.UI.Config.SessionHandler.GetSessionHandler().SaveForExit += OnSaveForExit;
		}

		public void ShowEditor()
		{
			if ( m_Editor != null )
			{
				m_Editor.Show();
			}
		}

		void OnSaveForExit(object sender, EventArgs e)
		{
			if ( m_Editor != null )
			{
				m_Editor.Close();
			}
		}
	}
}
