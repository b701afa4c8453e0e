using System;

using Components.UI.Shortcuts;

namespace Components.UI.Shortcuts
{
	/// <summary>
	/// ShortcutProperties provides a set of parameters that indicates the
	/// nature of the associated Shortcut.
	/// <remarks>
	/// - ShortcutType and StateType is used as an indication to GUI elements on how 
	/// they should respond in either a touch-selection or shortcut-toggled world.
	/// Some GUI elements may choose to not listen to ShortcutTypes that are 'Export', 
	/// for example
	/// One or the other property may be set to NotSpecified.
	/// - IsToggle is used as an indication to GUI elements that this ShortcutType will
	/// initiate a change of state.  For example, a button may bind to this Shortcut,
	/// and based on the value of IsToggle may not try to color itself if a Change
	/// of State event is sent to it.
	/// - SupportsLogging specifies whether a logger can log this UI event.  In general,
	/// if it is a Shortcut that is initiated by a custom GUI element, then it is a
	/// candidate for logging.  If it is a Shortcut that indicates a change of console
	/// state by a device (e.g. a fader has been moved - and that 'moving of the fader'
	/// is registered by the Console without surface activity), then it should be
	/// False.
	/// - DefaultProcessing indicates what processing should occur by default for a
	/// Shortcut.  It's initialization may be overridden by the Dispatcher when
	/// created.
	/// </remarks>
	/// <seealso cref="ShortcutProcessing"/>
	/// 
	/// </summary>
	public struct ShortcutProperties
	{
		/// <summary>
		/// Being a struct, an unset ShortcutProperties has every enum at its first member and every
		/// flag false.
		/// </summary>
		public ShortcutType ShortcutType;
		/// <summary>
		/// If both the ShortcutType and StateType are both NotSpecified,
		///  GUI elements would not be in a position to make any assumptions
		///  on how to color or display themselves.
		/// </summary>
		public ShortcutType StateType;
		/// <summary>
		/// When true, a bound button may skip coloring itself on a Change of State event.
		/// </summary>
		public bool IsToggle;
		/// <summary>
		/// Should be false for console state changes reported by a device without surface activity,
		/// such as a moved fader.
		/// </summary>
		public bool SupportsLogging;
		public bool HasWebAccess;
		/// <summary>
		/// May be overridden by the Dispatcher when the Shortcut is created, so it is only a
		/// default.
		/// </summary>
		public ShortcutProcessing DefaultProcessing;
	}
}
