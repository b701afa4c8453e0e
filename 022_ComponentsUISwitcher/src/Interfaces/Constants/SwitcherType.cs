namespace Components.UI.Switcher.Interfaces.Constants
{
	/// <summary>
	/// Whether the switcher is physical or simulated.
	/// </summary>
	public enum SwitcherType
	{
		Physical,
		Simulated
	}
}
