namespace Components.UI.Switcher.Interfaces.Constants
{
    /// <summary>
    /// Column definitions for switcher source buttons
    /// </summary>
	public enum SwitcherColumn
	{
		/// <summary>
		/// The order defines the button columns.
		/// </summary>
		Stills,
		BFR1,
		Titles,
		BFR2,
		DDR,
		DDR2

    }
}
