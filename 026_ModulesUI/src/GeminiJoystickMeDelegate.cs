using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Components.UI.Services;
using Components.UI.Shortcuts;
using Components.UI.Config;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;

namespace Modules.UI
{
	/// <summary>
	/// One selection delegate per joystick mixing bus; keeps separate remembered selections for PTZ
	/// mode and normal mode and switches between them when the PTZ toggle state changes.
	/// </summary>
	public class GeminiJoystickMeDelegate : Components.UI.Shortcuts.Delegate
	{
        public const string BaseName = "geminijoystickme";
		/// <summary>
		/// Indexes the joystick ME delegate.
		/// </summary>
		private int _Index = 0;

		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		/// <value>
		/// The index.
		/// </value>
		public int Index
		{
			get { return _Index; }
			set { _Index = value; }
		}

		/// <summary>
		/// Gets the prefix.
		/// </summary>
		/// <value>
		/// The prefix.
		/// </value>
		public string Prefix
		{
			get
			{
				// Index 0 gives "geminijoystickme0"; this is also the shortcut name passed to the
				// base constructor, so the two must stay in step.
				return BaseName + Index.ToString();
			}
		}

		/// <summary>
		/// Gets the PTZ prefix.
		/// </summary>
		/// <value>
		/// The PTZ prefix.
		/// </value>
		public string PtzPrefix
		{
			get
			{
				// Shortcuts built on this prefix, such as "ptz0_delegate", carry the camera choice
				// to the PTZ side.
				return "ptz" + Index.ToString();
			}
		}

		/// <summary>
		/// Gets the gemini joystick me options.
		/// </summary>
		/// <value>
		/// The gemini joystick me options.
		/// </value>
		public List<string> GeminiJoystickMeOptions
		{
			get
			{
                // The first eight camera inputs are fixed as v1 to v8; any further camera feeds
                // are appended by ExtendedPTZCameras.
                var options = new List<string>
                {
                    "v1", "v2", "v3", "v4", "v5", "v6", "v7", "v8", "main", "previz",
                    "follow", "ptz"
                };
                options.AddRange(ExtendedPTZCameras);
                return options;
			}
		}

        public List<string> ExtendedPTZCameras
        {
            get
            {
                // Rebuilt from the column list on every read, so Options follows camera feeds
                // added or removed at run time.
                List<Column> cameraColumns = ColumnList.GetColumnList().GetColumnByType(Components.UI.Switcher.Interfaces.Constants.ColumnType.camerafeed);
                // Skips the eight fixed inputs and numbers the rest from their 1-based column
                // index, e.g. ColumnIndex 9 gives "v10".
                return
                    cameraColumns.Skip(8)
                        .Select(hw => "v" + (hw.ColumnIndex + 1))
                        .ToList();
            }
        }

		/// <summary>
		/// Gets the gemini joystick me shortcuts.
		/// </summary>
		/// <value>
		/// The gemini joystick me shortcuts.
		/// </value>
		public string[] GeminiJoystickMeShortcuts
		{
			get
			{
				return new string[] {};
			}
		}

        /// <summary>
        /// Gets the ptz mode toggle shortcut.
        /// </summary>
        /// <value>
        /// The ptz mode toggle shortcut.
        /// </value>
        public string PtzModeToggleShortcut
        {
            get
            {
                return Prefix + "_ptz_mode_toggle";
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [in PTZ mode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [in PTZ mode]; otherwise, <c>false</c>.
        /// </value>
        public bool InPtzMode
        {
            // Reads the shared shortcut state, so any other writer of this state is seen here; a
            // missing or non-bool state counts as normal mode.
            get { return (Shortcuts.GetShortcuts().GetState(PtzModeToggleShortcut) as bool?) ?? false; }
            set { Shortcuts.GetShortcuts().SetState(PtzModeToggleShortcut, value); }
        }

        protected string _SelectionForPtzMode = "v1";
        protected string _SelectionForNormalMode = "v1";

		/// <summary>
		/// Initializes a new instance of the <see cref="GeminiJoystickMeDelegate"/> class.
		/// </summary>
		/// <param name="index">The index.</param>
		public GeminiJoystickMeDelegate(int index)
			: base(BaseName + index.ToString(), BaseName + index.ToString() + "_delegate")
		{
			Index = index;
            // Restores both remembered selections saved by OnTCHDExit; an empty or missing
            // attribute falls back to "v1" below.
            _SelectionForPtzMode = SessionHandler.GetSessionHandler().GetAttribute(m_delegateShortcut + "_in_ptz_mode", "delegates");
            _SelectionForNormalMode = SessionHandler.GetSessionHandler().GetAttribute(m_delegateShortcut + "_in_reg_mode", "delegates");
            //Safeguard the user.
            if (string.IsNullOrEmpty(_SelectionForNormalMode)) { _SelectionForNormalMode = "v1"; }
            if (string.IsNullOrEmpty(_SelectionForPtzMode)) { _SelectionForPtzMode = "v1"; }
            bool val;
            string val_enabled = SessionHandler.GetSessionHandler().GetAttribute(PtzModeToggleShortcut, "delegates");
            // Only a parsable saved value restores PTZ mode; anything else starts the bus in
            // normal mode.
            if (!string.IsNullOrEmpty(val_enabled) && bool.TryParse(val_enabled, out val)) { Shortcuts.GetShortcuts().SetState(PtzModeToggleShortcut, val); }
            else { Shortcuts.GetShortcuts().SetState(PtzModeToggleShortcut, false); }
			// Init runs only after the restored states are set and before the handlers are
			// attached, so those initial states reach no handler here.
			Init();
            SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;
            SelectionChanged += OnSelectionChanged;
            Shortcuts.GetShortcuts().AttachToStateChange(PtzModeToggleShortcut, OnPtzModeStateChanged);

            Shortcuts.GetShortcuts().AttachToShortcut(PtzModeToggleShortcut, OnPtzModeShortcut);
		}

        private void OnPtzModeShortcut(object sender, ShortcutEventArgs e)
        {
            // A bool value sets the mode directly; any other value, including null, flips it.
            if (e.Value is bool) { InPtzMode = (bool)e.Value; }
            else { InPtzMode = !InPtzMode; }
        }

        private void OnPtzModeStateChanged(object sender, FeedbackEventArgs e)
        {
            // Entering or leaving PTZ mode reselects whatever was last chosen in that mode.
            if (InPtzMode) { SelectDelegate(_SelectionForPtzMode); }
            else { SelectDelegate(_SelectionForNormalMode); }
        }

        /// <summary>
        /// Called when [tchd exit].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnTCHDExit(object sender, EventArgs e)
        {
            var stateRaw = Shortcuts.GetShortcuts().GetState(PtzModeToggleShortcut) as bool?;
            if(stateRaw.HasValue) { SessionHandler.GetSessionHandler().SetAttribute(PtzModeToggleShortcut, stateRaw.Value.ToString(), "delegates", false); }
            SessionHandler.GetSessionHandler().SetAttribute(m_delegateShortcut + "_in_ptz_mode", _SelectionForPtzMode, "delegates", false);
            SessionHandler.GetSessionHandler().SetAttribute(m_delegateShortcut + "_in_reg_mode", _SelectionForNormalMode, "delegates", false);
        }

		/// <summary>
		/// Called when [selection changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DelegateSelectionChangedArgs"/> instance containing the event data.</param>
		private void OnSelectionChanged(object sender, DelegateSelectionChangedArgs e)
		{
			//If zero then we are deleting an extra (not a valid option)
			if ((SelectedOptions.Count() == 0) || (SelectedOptions.First() == null)) { return; }
			//Only process if options selected are valid options
			var OptionSel = SelectedOptions.First().Prefix;
			// The PTZ branch runs only when the first selected option is a listed "v" option
			// ending in a digit; picking main, previz, follow or ptz falls through to normal
			// handling.
			if (InPtzMode && Options.Any(option => option.StartsWith("v") && Char.IsDigit(option.ToCharArray().Last()) && option.Equals(OptionSel)))
			{
				var newSel = string.Join("|", SelectedOptions.Select(so => so.Prefix));
                // Reselecting the same PTZ camera does nothing, which also stops the
                // SelectDelegate call below from re-entering this path endlessly.
                if (_SelectionForPtzMode.Equals(newSel)) return;
			    _SelectionForPtzMode = newSel;
				//Coerce into a single selection
                var delegatedSelection = "";
                foreach (var delegateOption in e.NewSelection)
				{
					// Keeps only "v" prefixes of two or three characters, i.e. v1 to v99, joined
					// with "|" when several are selected.
					if (delegateOption.Prefix.StartsWith("v") && (delegateOption.Prefix.Length == 2 || delegateOption.Prefix.Length == 3))
					{
					    if (delegatedSelection.Length == 0) delegatedSelection = delegateOption.Prefix;
					    else delegatedSelection = delegatedSelection + "|" + delegateOption.Prefix;
					}
				}
				// With no camera in the new selection, falls back to the old cameras; this
				// fallback accepts only two-character prefixes, v1 to v9.
				if (delegatedSelection.Length == 0)
				{
                    foreach (var delegateOption in e.OldSelection)
					{
						if (delegateOption.Prefix.StartsWith("v") && delegateOption.Prefix.Length == 2)
						{
                            if (delegatedSelection.Length == 0) delegatedSelection = delegateOption.Prefix;
                            else delegatedSelection = delegatedSelection + "|" + delegateOption.Prefix;
						}
					}
				}
				//Drop out of the selection change event thread so our select call doesn't get cancelled while in the middle of the delegate enumeration
                Task.Run(() => {
                     // The short delay lets the current selection event finish before
                     // SelectDelegate runs again.
                     System.Threading.Thread.Sleep(10);
                    if (delegatedSelection.Length > 0)
					{
                        SelectDelegate(delegatedSelection);
                        // "v3" becomes "ptz_input3" for the PTZ delegate, and "v1|v2" becomes
                        // "ptz_input1|ptz_input2".
                        Shortcuts.GetShortcuts().TriggerShortcut(PtzPrefix + "_delegate", delegatedSelection.Replace("v", "ptz_input"));
					}
					else
					{
						SelectDelegate("v1");
                        Shortcuts.GetShortcuts().TriggerShortcut(PtzPrefix + "_delegate", delegatedSelection.Replace("v", "ptz_input"));
					}
                });
			}
			else
			{
                // Non-camera picks, or any pick outside PTZ mode, are remembered as the
                // normal-mode selection.
                _SelectionForNormalMode = string.Join("|", SelectedOptions.Select(so => so.Prefix));
                if (InPtzMode)
                {
                    // Picking a non-camera option while in PTZ mode drops out of it after 55 ms;
                    // the state change then reselects the normal-mode choice.
                    Task.Delay(55).ContinueWith(x => Shortcuts.GetShortcuts().SetState(PtzModeToggleShortcut, false));
                }
			}
            // When new and old selections hold the same items, the selection is resent to the PTZ
            // delegate.
            if (e.NewSelection.Except(e.OldSelection).Count() == 0 && e.OldSelection.Except(e.NewSelection).Count() == 0)
			{
                Shortcuts.GetShortcuts().TriggerShortcut(PtzPrefix + "_delegate", (string.Join("|", SelectedOptions.Select(so => so.Prefix))));
			}
		}

		public override string[] Options
		{
			get { return GeminiJoystickMeOptions.ToArray(); }
		}

		public override string[] ClientShortcuts
		{
			get { return GeminiJoystickMeShortcuts; }
		}
	}
}
