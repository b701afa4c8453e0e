/*
 * Delegate for the joystick mode buttons, with three fixed options: position, rotation and crop.
 * It handles axis shortcuts in coarse, fine and alt forms, plus a reset. Fine shortcuts lose their
 * "_fine" suffix, and their value is pulled toward the centre 128 by a divisor. Any shortcut under
 * the delegate prefix is then renamed for each selected option and triggered synchronously. A
 * change of the "joystick_delegate" state re-enables this delegate, unless the new value contains
 * the shuttle or virtual zoom prefix.
 */
using System;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using System.Linq;

using Delegate = Components.UI.Shortcuts.Delegate;

namespace Modules.UI
{
    public class JoystickModeDelegate : Delegate
	{
		private static readonly string Prefix = "joystickmode";
        private static readonly string JoystickModeShortcutSelect = "joystickmode_delegate";


		readonly static string[] JoystickModeOptions = new string[]
		{
            "joystick_position",
            "joystick_rotation",
            "joystick_crop"
		};

		/// <summary>
		/// Each axis has a coarse and a "_fine" form. The fine form is folded into the coarse name
		/// in DelegateShortcut.
		/// </summary>
		readonly static string[] JoystickModeShortcuts = new string[]
		{
			"joystickmode_x",
            "joystickmode_x_fine",
			"joystickmode_y",
            "joystickmode_y_fine",
			"joystickmode_z",
            "joystickmode_z_fine",
			"joystickmode_x_alt",
            "joystickmode_x_alt_fine",
			"joystickmode_y_alt",
            "joystickmode_y_alt_fine",
			"joystickmode_z_alt",
            "joystickmode_z_alt_fine",
            "joystickmode_reset"
		};

		#region Ctor

        private JoystickDelegate _joystickDelegate;

        /// <summary>
        /// Init runs before _joystickDelegate is assigned, so the field is still null during Init.
        /// </summary>
        public JoystickModeDelegate(JoystickDelegate joystickDelegate)
			: base(Prefix, JoystickModeShortcutSelect)
		{
			Init();

		    _joystickDelegate = joystickDelegate;

            // the option buttons shouldn't be passthrough, so explicitely turn them off
            foreach (var option in m_optionList)
                option.CanBeMultiSelected = false;

            // Watches the "joystick_delegate" state so this delegate can be re-enabled when the
            // joystick switches away from shuttle or virtual zoom.
            Shortcuts.GetShortcuts().AttachToStateChange("joystick_delegate", OnJoystickDelegateChanged);
		}
		#endregion

		#region Delegate Overloads

		public override string[] Options
		{
			get
			{
				return JoystickModeOptions;
				}
		}

		public override string[] ClientShortcuts
		{
			get
			{
				return JoystickModeShortcuts;
			}
		}

        /// <summary>
        /// needRefresh holds Disabled as it was on entry. This handler only ever clears Disabled,
        /// so SendStates runs only when the value flips from true to false.
        /// </summary>
        private void OnJoystickDelegateChanged(object sender, FeedbackEventArgs e)
        {
            bool needRefresh = Disabled;
            string strVal = "";

            // A non-string value is treated as an empty string.
            if (e.Value is string)
                strVal = (string)e.Value;

            // For shuttle or virtual zoom values the empty branch leaves Disabled unchanged.
            if (strVal.Contains(JoystickDelegate.SHUTTLE_PREFIX) || strVal.Contains(JoystickDelegate.VIRTUAL_ZOOM_PREFIX))
            {
            }
            else
            {
                Disabled = false;
            }

            if (Disabled != needRefresh)
            {
                SendStates();
            }
        }
        protected override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            if(e.ShortcutName.EndsWith("_fine"))
            {
                // Every "_fine" in the name is removed, so "joystickmode_x_fine" becomes
                // "joystickmode_x".
                e.ShortcutName = e.ShortcutName.Replace("_fine", "");
                // If the value cannot be converted, the catch keeps the original value. The name
                // has already been stripped.
                try
                {
                    double shortcutValue = Convert.ToDouble(e.Value);
                    // The divisor is 2 when PTZ is delegated and 10 otherwise.
                    double fineDivder = _joystickDelegate.PTZDelegated ? 2 : 10;

                    // The offset from 128 is divided and truncated. With divisor 10, 28 becomes
                    // 128-(int)(100/10)=118 and 228 becomes 138. With divisor 2, 28 becomes 78.
                    if (shortcutValue < 128)
                        e.Value = 128 - (int)((128 - shortcutValue) / fineDivder);
                    else
                        e.Value = 128 + (int)((shortcutValue - 128) / fineDivder);
                }
                catch { }
            }

            if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
            {
                foreach (var option in SelectedOptions)
                {
                    // The delegate prefix is replaced once with each selected option's prefix,
                    // giving one target name per option.
                    string shortcutName = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix);
                    
                    var shortcutHandlers = ms_shortcuts.FindShortcutHandlerPair(shortcutName, true);
                    // Options with no handler for the rewritten name are skipped.
                    if (shortcutHandlers == null)
                        continue;

                    // Each option gets its own clone of the event. The original is marked
                    // Delegated once any option takes it.
                    var shortcut = e.Clone();
                    shortcut.ShortcutName = shortcutName;
                    shortcut.CreatedByDelegate = true;
                    e.Delegated = true;

                    ms_shortcuts.TriggerShortcut(shortcutName, shortcut, ShortcutProcessing.AllHandlersSync, true);

                    // if it's a _position_reset also trigger a _scale_reset
                    if (shortcutName.Equals("joystick_position_reset"))
                    {
                        // A position reset also resets scale, using a separate clone of the event.
                        string secondReset = "joystick_scale_reset";
                        var reset2 = e.Clone();
                        reset2.ShortcutName = secondReset;
                        reset2.CreatedByDelegate = true;
                        e.Delegated = true;

                        ms_shortcuts.TriggerShortcut(secondReset, reset2, ShortcutProcessing.AllHandlersSync, true);
                    }
                }
            }
        }
		#endregion
	}
}
