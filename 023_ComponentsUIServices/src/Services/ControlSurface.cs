/*
 * Tracks the on/off states of control-surface modifier keys and toggles that arrive as named
 * shortcut notifications. The constructor subscribes one handler per shortcut name, each
 * forwarding a fixed internal key name and the notification's value to SetModifierKey. That method
 * parses the value and updates the matching property, and for ctrl, shift, alt, macro and macroJr
 * also the static Is* copy. It asks the shortcuts service to handle an OLED request when the
 * Ctrl+Alt+Shift combination is broken, and then raises ModifierKeyChanged.
 */
using System;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;

namespace Components.UI.Services.Services
{
    public class LazyControlSurface : Controls.Utilities.LazySingleton<ControlSurface> { }
    
    public class ControlSurface : IControlSurface
    {
        public bool Ctrl { get; private set; }
        public bool Shift { get; private set; }
        public bool Alt { get; private set; }
        public bool Macro { get; private set; }
        public bool MacroJr { get; private set; }
        public bool Comp { get; private set; }
        public bool Mem { get; private set; }
        public bool DlgtStripe { get; private set; }
        /// <summary>
        /// The four stripe flags and Keypad2Lock have public setters; assigning them directly
        /// bypasses SetModifierKey, so no ModifierKeyChanged event is raised for such changes.
        /// </summary>
        public bool Stripe1ShwFX { get; set; }
        public bool Stripe2ShwFX { get; set; }
        public bool Stripe3ShwFX { get; set; }
        public bool Stripe4ShwFX { get; set; }

        public bool Keypad2Lock { get; set; }

        /// <summary>
        /// Read-only alias for Keypad2Lock.
        /// </summary>
        public bool Lock
        {
            get
            {
                return Keypad2Lock;
            }
        }

        /// <summary>
        /// Static copies of five of the instance flags, written together with them in
        /// SetModifierKey; being static, they hold the value from whichever instance changed that
        /// key last.
        /// </summary>
        public static bool IsShift;
        public static bool IsCtrl;
        public static bool IsAlt;
        public static bool IsMacro;
        public static bool IsMacroJr;

        public ControlSurface()
        {
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_ctrl_changed", (sender, e) => SetModifierKey("ctrl", e.Value as string));
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_shift_changed", (sender, e) => SetModifierKey("shift", e.Value as string));
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_alt_changed", (sender, e) => SetModifierKey("alt", e.Value as string));
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_macro_changed", (sender, e) => SetModifierKey("macro", e.Value as string));
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_macro_changed_jr", (sender, e) => SetModifierKey("macroJr", e.Value as string));
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_comp_changed", (sender, e) => SetModifierKey("comp", e.Value as string));
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_mem_changed", (sender, e) => SetModifierKey("mem", e.Value as string));
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_dlgt_stripe_changed", (sender, e) => SetModifierKey("dlgt_stripe", e.Value as string));
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_strip1_show_effects", (sender, e) => SetModifierKey("strip1_show_effects", e.Value as string));
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_strip2_show_effects", (sender, e) => SetModifierKey("strip2_show_effects", e.Value as string));
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_strip3_show_effects", (sender, e) => SetModifierKey("strip3_show_effects", e.Value as string));
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_strip4_show_effects", (sender, e) => SetModifierKey("strip4_show_effects", e.Value as string));

            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("cs_keypad2_lock_changed", (sender, e) => SetModifierKey("geminikeypad2_lock", e.Value as string));
        }

        public event EventHandler<ModifierKeyChangedEventArgs> ModifierKeyChanged;
        private void SetModifierKey(string modifierKey, string value)
        {
            // Only "true" or "false", in any letter case, are recognised; null (including a
            // non-string value turned into null by the "as" cast) or any other text ends up as
            // false. For example "TRUE" gives true and "yes" gives false.
            var boolValue = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) ? true : (bool?)null;
            boolValue = string.Equals(value, "false", StringComparison.OrdinalIgnoreCase) ? false : boolValue;
            var v = boolValue ?? false;

            // Snapshot of whether Ctrl, Alt and Shift were all held before this change, compared
            // with the state after the switch.
            var OledRequest = Ctrl && Alt && Shift;

            switch (modifierKey)
            {
                case "ctrl":
                    // Each case skips the assignment when the value is unchanged, but the event
                    // below is still raised.
                    if (Ctrl == v) break;
                    Ctrl = IsCtrl = v;
                    break;
                case "shift":
                    if (Shift == v) break;
                    Shift = IsShift = v;
                    break;
                case "alt":
                    if (Alt == v) break;
                    Alt = IsAlt = v;
                    break;
                case "macro":
                    if (Macro == v) break;
                    Macro = IsMacro = v;
                    break;
                case "macroJr":
                    if (MacroJr == v) break;
                    MacroJr = IsMacroJr = v;
                    break;
                case "comp":
                    if (Comp == v) break;
                    Comp = v;
                    break;
                case "mem":
                    if (Mem == v) break;
                    Mem = v;
                    break;
                case "dlgt_stripe":
                    if (DlgtStripe == v) break;
                    DlgtStripe = v;
                    break;
                case "strip1_show_effects":
                    if (Stripe1ShwFX == v) break;
                    Stripe1ShwFX = v;
                    break;
                case "strip2_show_effects":
                    if (Stripe2ShwFX == v) break;
                    Stripe2ShwFX = v;
                    break;
                case "strip3_show_effects":
                    if (Stripe3ShwFX == v) break;
                    Stripe3ShwFX = v;
                    break;
                case "strip4_show_effects":
                    if (Stripe4ShwFX == v) break;
                    Stripe4ShwFX = v;
                    break;

                case "geminikeypad2_lock":
                    if (Keypad2Lock != v)
                        Keypad2Lock = v;
                    break;
                default:
                    break;
            }


            // HandleOledRequest fires only on the transition out of the three-key combination:
            // with Ctrl, Alt and Shift all true, a "shift" "false" notification makes OledRequest
            // true and Oled2 false. Pressing the third key, or repeating a value, does not trigger
            // it.
            var Oled2 = Ctrl && Alt && Shift;
            if (OledRequest && !Oled2)
            {
                Shortcuts.Shortcuts.GetShortcuts().HandleOledRequest();
            }

            // The event is raised on every call, including unchanged values and unknown key names
            // that hit the default case, and carries the internal key name and the parsed value;
            // copying the delegate to a local first means a handler removed after the null check
            // cannot cause a null invocation.
            var shuttle = ModifierKeyChanged;
            if (shuttle != null)
                shuttle(this, new ModifierKeyChangedEventArgs(modifierKey,v));
        }
    }
}
