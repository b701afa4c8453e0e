/*
 * Appends one text line per shortcut or sleep to the file at LogFilePath; both public methods
 * build the line and pass it to LogLine, which serializes writes under a lock and returns false
 * instead of throwing on any failure.
 */
using System.IO;

namespace Components.UI.Shortcuts
{
	public class ShortcutsLogger
	{
		private object m_LockObject = new object();

		public readonly static string SleepName = "Sleep";

		public ShortcutsLogger(string logPath)
		{
			LogFilePath = logPath;
		}

		public string LogFilePath { get; set; }

		public bool LogShortcut(ShortcutEventArgs e)
		{
			string line = e.ShortcutName;
			if (e.Value != null)
				line += " " + e.Value.ToString();

			return LogLine(line);
		}

		public bool LogSleep(long milliseconds)
		{
			// Zero or negative durations write nothing and return false; LogSleep(250) writes
			// "Sleep 250".
			if (milliseconds <= 0)
				return false;

			string line = SleepName;
			line += " " + milliseconds.ToString();

			return LogLine(line);
		}

		private bool LogLine(string line)
		{
			lock(m_LockObject)
			{
				try
				{
					// An empty directory part means a bare file name, so no directory is created.
					if (!string.IsNullOrEmpty(Path.GetDirectoryName(LogFilePath)) && !Directory.Exists(Path.GetDirectoryName(LogFilePath)))
						Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));

					if (!File.Exists(LogFilePath))
						File.Create(LogFilePath).Dispose();

					using (StreamWriter w = File.AppendText(LogFilePath))
						w.WriteLine(line);
				}
				catch
				{
					return false;
				}
			}

			return true;
		}
	}
}
