namespace Components.UI.Switcher.Interfaces.Constants
{
	/// <summary>
	/// Whether the switcher is physical or simulated.
	/// </summary>
	public enum SwitcherType
	{
		Physical,
		Simulated,
		// The names the ISO monitors part uses: switcher 0 is the simulated one (its inputs show
		// the simulated video), switcher 1 the physical one.
		Switcher0 = Simulated,
		Switcher1 = Physical,
		// The main program's name: columns on an M/E (virtual inputs) are simulated.
		ME = Simulated
	}
}
