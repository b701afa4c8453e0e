using System.Linq;
using Components.UI.Shortcuts;
using Microsoft.Win32;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// The web pages of shortcut states ("shortcut_states", and "state.&lt;shortcut&gt;" per shortcut, with the
	/// ShortcutState.configuration entries) that the web control surfaces read, and the window's own shortcuts.
	/// </summary>
	public partial class MainWindow
	{
		/// <summary>Publishes the states of every shortcut once; OnShortcutStateChanged keeps the page current.</summary>
		private void AddShortcutStatesToWebPage()
		{
			m_shortcut_states_xml = Shortcuts.GetShortcuts().GetShortcutStatesInfo();
			if (m_shortcut_states_xml != null)
				m_shortcut_pgDic.UpdatePage("shortcut_states", m_shortcut_states_xml.ToString());
		}

		// Shortcuts report states on their own threads: the states are queued for ShortcutStatesProcessor.
		private void OnUpdateStateWebPage(object sender, FeedbackEventArgs fargs)
		{
			_ShortcutStatesFc4Queue.Add(fargs);
		}

		/// <summary>The background thread that publishes each queued shortcut state.</summary>
		private void ShortcutStatesProcessor()
		{
			foreach (FeedbackEventArgs fargs in _ShortcutStatesFc4Queue.GetConsumingEnumerable())
				Components.UI.Controls.ExceptionLogger.PerformActionAndLogExceptions(() => ProcessUpdateStateWebPage(fargs));
		}

		private void ProcessUpdateStateWebPage(FeedbackEventArgs fargs)
		{
			m_shortcut_pgDic.UpdatePage("state." + fargs.ShortcutName, ShortcutsServer.GenerateShortcutStateTag(fargs));
			OnShortcutStateChanged(this, fargs);

			lock (_ShortcutStatesFc4Lock)
			{
				if (_shortcutStateConfiguration == null)
					_shortcutStateConfiguration = new Framework.UI.Video.WebServer.ShortcutStateConfiguration("ShortcutState.configuration");

				using (var change = new Framework.UI.Video.RootViewModel.ChangeBlock(_shortcutStateConfiguration))
				{
					do
					{
						// One entry per shortcut name, added the first time the shortcut reports.
						var entry = _shortcutStateConfiguration.Entries.FirstOrDefault(item => item != null && item.Name == fargs.ShortcutName);
						if (entry == null)
						{
							_shortcutStateConfiguration.AddDefaultItemToList("Entries");
							entry = _shortcutStateConfiguration.Entries.Last();
						}
						entry.Name = fargs.ShortcutName;
						entry.Sender = fargs.SenderName ?? "null";
						entry.Type = fargs.Value == null ? "" : fargs.Value.GetType().ToString();
						entry.Value = fargs.Value == null ? "" : fargs.Value.ToString();
					} while (!_shortcutStateConfiguration.Owner.ChangedAndSync(change));
				}
			}
		}

		/// <summary>
		/// Opens the web control surface alert unless its "Show Alert" box was cleared (OnCSShowAlertPopupChecked
		/// stores show_webcs_alert, 0 for no more alerts).
		/// </summary>
		private void ShowWebCSAlert()
		{
			object show = null;
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\ZennoNia\Version"))
				{
					if (key != null)
						show = key.GetValue("show_webcs_alert");
				}
			}
			catch { }
			if (!(show is int) || (int)show != 0)
				ControlSurfaceAlert_popup.IsOpen = true;
		}

		private void AttachToShortcuts()
		{
			Shortcuts.GetShortcuts().AttachToShortcut(@"change_main_workspace", OnSelectWorkspaceShortcutTriggered);
		}
	}
}
