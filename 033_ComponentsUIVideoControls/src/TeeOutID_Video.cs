namespace Components.UI.VideoControls
{
	public enum TeeOutID_Video
	{
		/// <summary>
		/// None is -1 so that every real output keeps a zero-based index usable in arrays sized by
		/// Count.
		/// </summary>
		None = -1,
		Swit_1 = 0,
		Swit_2 = 1,
		Swit_3 = 2,
		Swit_4 = 3,
		Swit_5 = 4,
		Swit_6 = 5,
		Swit_7 = 6,
		Swit_8 = 7,
		Swit_9 = 8,
		ExtHWOut1 = 9,
		ExtHWOut2 = 10,
		ExtHWOut3 = 11,
		ExtHWOut4 = 12,
		ExtHWOut5 = 13,
		ExtHWOut6 = 14,
		ExtHWOut7 = 15,
		ExtHWOut8 = 16,
		/// <summary>
		/// Count equals the number of real outputs (0 to 16) and is a bound, not an output; it must
		/// change whenever an output is added.
		/// </summary>
		Count = 17,
		// The range starts that TeeConfig names: switcher inputs from 0, external outputs from 9.
		SWITCHER_IN = Swit_1,
		EXTERNAL_OUT = ExtHWOut1,
	}
}
