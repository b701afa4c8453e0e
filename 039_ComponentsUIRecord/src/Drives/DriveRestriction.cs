namespace Components.UI.Record.Drives
{
	/// <summary>
	/// Ordered from least to most severe.
	/// </summary>
	public enum DriveRestriction
	{
		Ok, // 0,
		Warning, // 1
		PreFatal, // 2
		Fatal, //3,
		NotReady, //4
		// The names the remote-capture part uses: a drive not ready is recovering, a warning is low level.
		Recovering = NotReady,
		LevelLow = Warning
	}
}
