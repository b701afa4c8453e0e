using System;

namespace Components.UI.Switcher.Interfaces.Constants
{
    /// <summary>
    /// Available switcher pane configurations
    /// </summary>
    [Flags]
	public enum SwitcherConfigurationMode
	{
		/// <summary>
		/// Dsk and LiveSet are separate bits, so both can be set together (value 6); 0x01 is not
		/// used.
		/// </summary>
		None = 0x00,
		Dsk = 0x02,
		LiveSet = 0x04,
		Aux = 0x08,
		Background = 0x10,
		InputX2 = 0x20,
		Preset = 0x40,
		// 026's main window: the zoom pane mode, and the main switcher's allowed modes (name changes).
		Zoom = 0x80,
		ExpressNameChanges = 0x100,
		// No pane is in an alpha-key mode yet.
		AlphaKey = 0x200
	}
}
