using System;
using System.Linq;
using Components.UI.Shortcuts;

namespace Modules.UI
{
	#region AuxBusDelegate Class
	/// <summary>
	/// Sends one "auxbus" shortcut to every selected bus (fx, auxout, overlay0, overlay1) by
	/// swapping the prefix.
	/// </summary>
	public class AuxBusDelegate : Components.UI.Shortcuts.Delegate
	{
		private static readonly string Prefix                = "auxbus";
		private static readonly string AuxBusShortcutSelect  = "auxbus_delegate";


		/// <summary>
		/// The order must match eAuxBusOptions, because As_AuxBusOptions casts the array index to
		/// the enum.
		/// </summary>
		private static readonly string[] AuxBusOptions      = {"fx", "auxout", "overlay0", "overlay1"};

		// The last one for setting by input name instead of index.
		private static readonly string[] AuxBusShortcuts    = { "auxbus_select",
		                                                      "auxbus_select_named_input" };

		internal enum eAuxBusOptions
		{
			eFx = 0,
			eAuxOut,
			eOverlay0,
			eOverlay1
		}

		public AuxBusDelegate()
			: base(Prefix, AuxBusShortcutSelect)
		{
			Init();
		}

		public override string[] Options
		{
			get { return AuxBusOptions; }
		}

		public override string[] ClientShortcuts
		{
			get { return AuxBusShortcuts; }
		}

		private int Manage_Shortcut_Value(int InputValue, eAuxBusOptions AuxBus_index)
		{
			int ReturnValue = InputValue;

			return (ReturnValue);
		}

		private int Manage_State_Value(int InputValue, eAuxBusOptions AuxBus_index)
		{
			int ReturnValue = InputValue;

			return (ReturnValue);
		}

		private eAuxBusOptions As_AuxBusOptions(string AuxBusName)
		{
			// An unknown name yields (eAuxBusOptions)(-1), and that bus gets the 16-input limit.
			eAuxBusOptions ReturnValue = (eAuxBusOptions)(-1);

			for (int Loop = 0; Loop < this.Options.Length; Loop++)
			{
				if (this.Options[Loop] == AuxBusName)
				{
					ReturnValue = (eAuxBusOptions)Loop;
					break;
				}
			}

			return (ReturnValue);
		}

		// gets from source to our delegates.
		protected override void DelegateShortcut(object sender, ShortcutEventArgs e)
		{
			// The begin and finish markers bracket all per-bus triggers so they form one batch,
			// and they are sent even when no prefix matches.
			ms_shortcuts.TriggerShortcut(SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(SWITCHER_BEGIN_CHANGES, null), ShortcutProcessing.Full, false);

			if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
			{
				// clone the message for each of our delegate targets
				// and pipe it back to the named delegate target
				foreach (DelegateOption LoopOption in this.SelectedOptions)
				{
					eAuxBusOptions CurrentBus = As_AuxBusOptions(LoopOption.Prefix);
					// Aux out accepts inputs 0-31 and the other buses 0-15. A larger index is not
					// forwarded to that bus, and negative ints pass this check.
					int LooperCount = (CurrentBus == eAuxBusOptions.eAuxOut) ? 32 : 16;
					int Input = 0;

					// rename the oublished shortcut
					string shortcutName = e.ShortcutName.ReplaceFirst(m_delegatePrefix, LoopOption.Prefix);

					ShortcutEventArgs cloneMsg = e.Clone() as ShortcutEventArgs;
					cloneMsg.ShortcutName = shortcutName;
					cloneMsg.CreatedByDelegate = true;

					// verify that we are under the allowable limit
					if ((e.Value is Int32) && (Input = ((int)e.Value)) < LooperCount)
					{
							cloneMsg.Value = Manage_Shortcut_Value(Input, CurrentBus);
							e.Delegated = true;
							ms_shortcuts.TriggerShortcut(shortcutName, cloneMsg, ShortcutProcessing.Full, e.IsLogged);
					}

					// shortcuts that set the input by name instead of index
					// are set by strings instead of ints.
					else if ((e.Value is string) && (!String.IsNullOrEmpty((string)e.Value)))
					{
						cloneMsg.Value = (string)e.Value;
						e.Delegated = true;
						ms_shortcuts.TriggerShortcut(shortcutName, cloneMsg, ShortcutProcessing.Full, e.IsLogged);
					}

				} // foreach (DelegateOption LoopOption in this.SelectedOptions)
			} // if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
			ms_shortcuts.TriggerShortcut(SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(SWITCHER_FINISH_CHANGES, null), ShortcutProcessing.Full, false);

			return;
		}
	} // class AuxBusDelegate : Delegate
	#endregion
}
