/*
 * Menu options, autoplay actions and transition kinds for the UI module, each held as an enum
 * whose members take default values counting up from zero.
 */
namespace Modules.UI
{
	public enum MenuOption
	{
		TabsFollowPreview,
		TabsFollowVirtualInputs,
		TabsFollowAllDelegates,
		ShareMediaBuffersFolder,
		EnableKeyboardShortcuts,
		LockMouseToPrimaryMonitor,
		ViewportBkgdSwitching,
		EnableMeAutoplayOut,
		ExtendPlay,
		TallyAutomation,
		DDRAutomation,
		AudioLevelsAutomation,
		IncapacitateAllHotspotsAutomation,
		OutputOnlyHotspots,
		ConfigureKeyboardShortcuts,
		BoostNonNative0,
		BoostNonNative6,
		BoostNonNative10,
		BoostNonNative20,
		AuxDefaultProgram,
		AuxDefaultPreview,
	}

	public enum AutoPlayAction
    {
        DoNothing,
        TurnOn,
        TurnOff,
        IsOn,
        IsOff,
    }

    public enum TransitionType
    {
        Tbar,
        OverlayTransition,
        FadeToBlack,
        /// <summary>
        /// Count comes last, so its value, 3, equals the number of transition kinds declared before
        /// it.
        /// </summary>
        Count
    }
}
