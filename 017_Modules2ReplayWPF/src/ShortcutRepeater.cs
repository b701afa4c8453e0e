using System;
using System.Windows.Threading;
using Components.UI.Shortcuts;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Fires a held shortcut again and again: first after the delay, then at every interval, until cancelled.
	/// </summary>
	public class ShortcutRepeater : IDisposable
	{
		private readonly ShortcutEventArgs m_Args;
		private readonly TimeSpan m_Interval;
		private DispatcherTimer m_Timer;

		public ShortcutRepeater(string name, ShortcutEventArgs args, TimeSpan delay, TimeSpan interval)
		{
			Name = name;
			m_Args = args;
			m_Interval = interval;
			m_Timer = new DispatcherTimer { Interval = delay };
			m_Timer.Tick += OnTick;
		}

		public string Name { get; private set; }

		/// <summary>The value the shortcut is fired with; null stands for every value.</summary>
		public object Value { get { return m_Args == null ? null : m_Args.Value; } }

		public void Start()
		{
			if (m_Timer != null)
				m_Timer.Start();
		}

		public void Cancel()
		{
			if (m_Timer != null)
				m_Timer.Stop();
		}

		public void Dispose()
		{
			Cancel();
			if (m_Timer != null)
				m_Timer.Tick -= OnTick;
			m_Timer = null;
		}

		private void OnTick(object sender, EventArgs e)
		{
			m_Timer.Interval = m_Interval;
			Shortcuts.GetShortcuts().TriggerShortcut(Name, m_Args);
		}
	}
}
