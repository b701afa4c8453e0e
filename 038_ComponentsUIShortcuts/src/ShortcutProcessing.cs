using System;

namespace Components.UI.Shortcuts
{
	/// <summary>
	/// This enum gives you the option of specifying that a Shortcut should occur
	/// on a background thread or not.
	/// <remarks>
	/// - Immediate will invoke the Shortcut directly, blocking the UI until
	/// the Shortcut has been completed.  The Shortcut does not kick off a thread
	/// or use the Dispatcher.
	/// - Threaded will kick off a background thread, but make any UI-related methods
	/// used by the Shortcut invoke the Dispatcher.
	/// - ThreadedAndInvoke assumes that the Shortcut will be kicked off in a thread,
	/// and that the Shortcut will pass off its invocation to the Dispatcher.
	/// - NotSpecified gives control of this to the Shortcut.
	/// </remarks>
	/// <seealso cref="ShortcutProperties"/>
	/// </summary>
	public enum ShortcutProcessing
	{
		/// <summary>
		/// NotSpecified leaves the choice between immediate and threaded execution to the Shortcut
		/// itself.
		/// </summary>
		NotSpecified,
		Immediate,
		ThreadedAndInvoke,
		Threaded,
		Asynchronous,
		Discard,
		TriggeredFromAnother,
		/// <summary>
		/// GroupSequential, Normal and Streaming are queued and run in turn, as Threaded is.
		/// </summary>
		GroupSequential,
		Normal,
		Streaming,
		/// <summary>
		/// Modes named by the control-surface delegates (026); like any mode other than Immediate
		/// and ThreadedAndInvoke they are queued and run as Threaded is.
		/// </summary>
		ModifySize,
		Unrestricted,
		// Modes that run at once on the UI thread, as Immediate does: model commands (023), the
		// panes' takes and row changes (022) and the delegates' re-triggered shortcuts (026);
		// the row picks of 022 (a source button's, a colour group's, a row button's), whose
		// handlers read the switcher's controls and send within the caller's begin and finish; so
		// too a surface's row press (026 ProductSurfaceDelegate, ACTION) and the row-toggle and
		// media delegates' re-triggered shortcuts (ProcessWhilePaused, for the base's Immediate).
		Delegate = Immediate,
		Synchron = Immediate,
		SynchronousSuppressive = Immediate,
		AppThread = Immediate,
		Local = Immediate,
		MacroRoller = Immediate,
		Post = Immediate,
		Standard = Immediate,
		ACTION = Immediate,
		ProcessWhilePaused = Immediate,
		// Other spellings of the members above, used by 026's delegates.
		Full = Immediate,
		PROCESS_IMMEDIATELY = Immediate,
		AllHandlersSync = Synchron,
		LocalControlSystem = Local,
		Delegation = Delegate,
		DelegatedFlags = Delegate,
		DelegatedNoLoggingFlags = Delegate,
		EnforceDelegateOptions = Delegate
	}

	/// <summary>
	/// Bundles a Shortcut name with its arguments and the processing mode to run it under.
	/// </summary>
	public struct ShortcutCommand
	{
		public String Shortcut;
		public ShortcutEventArgs Args;
		/// <summary>
		/// Holds the mode for this one command, as opposed to the Shortcut's DefaultProcessing.
		/// </summary>
		public ShortcutProcessing SProcessing;
	}
}
