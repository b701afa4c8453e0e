using System.Windows;

namespace Components.UI.VideoControls.Interfaces
{
	/// <summary>
	/// Explicit values keep each action's number fixed if members are reordered; ToggleAdd is
	/// distinct from Add, so callers must pick one rather than combine them.
	/// </summary>
	public enum DelegateAction
	{
		Select						= 0,
		Add							= 1,
		Remove						= 2,
		ToggleAdd					= 3,
		// The actions that DelegatedEventArgs passes on to whatever handles the event.
		Cut,
		CutQueue,
		CutTake,
		Fade,
		// The actions that the LiveSet model asks its delegate for.
		Default,
		Set,
		DelegateEditing,
		// The actions the switcher's DSK views ask for and the requests its view model handles.
		None,
		Take,
		Cancel,
		Transition,
		Delegate,
		BOTH,
		NONE_NO_TRANS,
		Req_Hide,
		Req_Show,
		Req_Toggle,
		Req_Cycle,
	};

    /// <summary>
    /// Every member works in two coordinate systems, screen and view data; scale and offsets passed
    /// as "InViewSystem" must already be converted with ConvertScale and ConvertOffset.
    /// </summary>
    public interface IPanAndZoomController
    {
        /// <summary>
        /// Constrains the value of <paramref name="scaleInViewSystem"/> to an acceptable scale. 
        /// If <paramref name="scaleInViewSystem"/> holds an acceptable value, returns false and leaves <paramref name="scaleInViewSystem"/> unchanged.
        /// </summary>
        /// <returns><c>true</c> if coercion was necessary, <c>false</c> otherwise</returns>
        bool CoerceScale(ref double scaleInViewSystem);

        /// <summary>
        /// Constrains <paramref name="offsetXInViewSystem"/> and <paramref name="offsetYInViewSystem"/> at <paramref name="scale"/>.
        /// If the values are coerced, returns true, otherwise returns false.
        /// </summary>
        /// <returns><c>true</c> if the offset values were modified, <c>false</c> if threy stayed the same</returns>
        bool CoerceOffset(double scaleInViewSystem, ref double offsetXInViewSystem, ref double offsetYInViewSystem);

        /// <summary>
        /// Converts the value of <paramref name="scale"/> from screnn system (true) to view data system (false).
        /// </summary>
        /// <returns>converted scale</returns>
        double ConvertScale(double scale, bool reverse);

        /// <summary>
        /// Converts the value of <paramref name="offset"/> from screnn system (true) to view data system (false).
        /// </summary>
        /// <returns>converted offset</returns>
        Point ConvertOffset(Point offset, double scaleInViewSystem, bool reverse);
    }

    /// <summary>
    /// Identifies one of possibly several combinator resources that a preset controls.
    /// Only one may be used per preset.
    /// </summary>
    public enum eLayerPrefix
    {
        /// <summary>
        /// Each output has five members in a fixed order, the base layer then dsk1 to dsk4, so
        /// reordering or inserting shifts every following underlying value.
        /// </summary>
        main,
        main_dsk1,
        main_dsk2,
        main_dsk3,
        main_dsk4,

        v1,
        v1_dsk1,
        v1_dsk2,
        v1_dsk3,
        v1_dsk4,

        v2,
        v2_dsk1,
        v2_dsk2,
        v2_dsk3,
        v2_dsk4,

        v3,
        v3_dsk1,
        v3_dsk2,
        v3_dsk3,
        v3_dsk4,

        v4,
        v4_dsk1,
        v4_dsk2,
        v4_dsk3,
        v4_dsk4,

        v5,
        v5_dsk1,
        v5_dsk2,
        v5_dsk3,
        v5_dsk4,

        v6,
        v6_dsk1,
        v6_dsk2,
        v6_dsk3,
        v6_dsk4,

        v7,
        v7_dsk1,
        v7_dsk2,
        v7_dsk3,
        v7_dsk4,

        v8,
        v8_dsk1,
        v8_dsk2,
        v8_dsk3,
        v8_dsk4,

        previz,
        previz_dsk1,
        previz_dsk2,
        previz_dsk3,
        previz_dsk4,

        /// <summary>
        /// NADA marks "no layer" and sits after all real layers, so its value equals the number of
        /// real layers.
        /// </summary>
        NADA,          //Sentinel
        // The switcher's names: none and Unknown are no layer; ME and SPGM are its views' defaults.
        none = NADA,
        Unknown = NADA,
        ME,
        SPGM,
        // The main window's switcher view; its own name, so that main (value 0) still prints as main.
        Main,
        // The switcher's view models are made with None (the main switcher), Ms1 to Ms8 (the virtual inputs) and
        // Previz; they take the layers main, v1 to v8 and previz (SwitcherViewModel).
        None,
        Ms1,
        Ms2,
        Ms3,
        Ms4,
        Ms5,
        Ms6,
        Ms7,
        Ms8,
        Previz,
        // The simulated input data the switcher's view model picks for the main layer and for previz.
        eLP_,
        eLP_PV1_
    };

    /// <summary>
    /// Determines which resource(s) of the preset dock the <see cref="Preset"/> uses.
    /// </summary>
    public enum eTransitionTypes
    {
        /// <summary>
        /// None is the only member with an explicit value; the rest follow in declaration order, so
        /// new kinds belong at the end.
        /// </summary>
        None = 0,               //Preset has no transition
        BACKGROUND,
        DSK,
        FTB,
        VI_OVERLAY,
        BACKGROUND_AND_ANIMATION,
        Overlay,
        Playlist,
        // The switcher's names: the first six are the same resources under other spellings.
        BKGD = BACKGROUND,
        Bkgd = BACKGROUND,
        Bg = BACKGROUND,
        Background = BACKGROUND,
        Dsk = DSK,
        TransitionType_DSK = DSK,
        Bin = Playlist + 1,
        EFFECT,
        Fade,
        LiveSet,
        OFF,
        Wipe,
        // The HLC100 and simple panes' names for the background DSK, whose take they flash.
        Delegated = BACKGROUND,
        TRANSITION = BACKGROUND
    };
}
