/*
 * Control-surface submenus that turn presses into shortcut triggers: transition preset selection
 * for each main delegate, PIP source selection, PTZ preset store or recall, and PTZ camera
 * delegation. Handlers attached in the constructors copy shortcut state ("main_dsk1_select",
 * "ptzs_delegate_flags", "cs_alt_changed") into fields. The PIP and PTZ menus raise RequestRefresh
 * so their highlighted options follow that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Components.UI.PTZ.Models;
using Components.UI.Shortcuts;

namespace Modules.UI
{
    internal class TransPresetMenu : SurfaceMenu.SubMenu
    {
        public TransPresetMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType,
                               params object[] options)
            : base(selectedIndexFlags, buttonType, options)
        {
        }

        public override bool HandleOptionPressed(int optionIndex)
        {
            // For each delegate, apply the change
            string mainDelegate = Shortcuts.GetShortcuts().GetState("main_delegate") as string;
            // The "main_delegate" state is a '|'-separated list of shortcut prefixes; each prefix
            // gets its own "<prefix>_select_index" trigger.
            foreach (string del in mainDelegate.Split('|'))
            {
                string shortcutName = del + "_select_index";
                // The index is sent one-based: option 0 selects 1.
                ShortcutEventArgs e = new ShortcutEventArgs(shortcutName, optionIndex + 1);
                e.Delegated = true;
                Shortcuts.GetShortcuts().TriggerShortcut(shortcutName, e);
            }

            return true;
        }
    }

    internal class PipSubMenu : SurfaceMenu.SubMenu
    {
        public PipSubMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType,
                          params object[] options)
            : base(selectedIndexFlags, buttonType, options)
        {
            Shortcuts.GetShortcuts().AttachToStateChange("main_dsk1_select", (sender, args) =>
            {
                if (args.Value is int)
                {
                    // State value n becomes the one-bit mask 2^n, e.g. 3 gives 8, so option 3
                    // shows as selected.
                    int flags = (int)Math.Pow(2, (int)args.Value);

                    if (PipSourceFlags != flags)
                    {
                        PipSourceFlags = flags;
                        if (RequestRefresh != null) RequestRefresh(this, EventArgs.Empty);
                    }
                }
            });
        }

        public int PipSourceFlags { get; set; }
        public override event EventHandler RequestRefresh;

        public override int GetSelectedOptionFlags()
        {
            return PipSourceFlags;
        }

        public override bool HandleOptionPressed(int optionIndex)
        {
            // Only triggers the shortcut; the highlight changes when the state handler above sees
            // the new value.
            Shortcuts.GetShortcuts().TriggerShortcut("main_dsk1_select", optionIndex);
            return true;
        }
    }

    public class PtzPresetSubMenu : SurfaceMenu.SubMenu
    {
        public enum PresetMode { Store, Recall };

        private const int NumPresets = 100;
        protected int ptzsDelegateFlags = 0;
        protected PresetMode _presetMode = PresetMode.Recall;

        public PtzPresetSubMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType,
                                params object[] options)
                : base(selectedIndexFlags, buttonType, options)
        {
            // Option i reads "{del} P<i+1>"; the placeholder is filled from GetReplacementTable.
            for (int i = 0; i < NumPresets; i++)
                Options.Add(new SurfaceMenu.Option(i, "{del} P" + (i + 1), null));

            Shortcuts.GetShortcuts().AttachToStateChange("ptzs_delegate_flags", (sender, args) =>
            {
                // Only boxed long values are taken; other types leave the mask unchanged.
                if (args.Value is long && ptzsDelegateFlags != Convert.ToInt32(args.Value))
                {
                    ptzsDelegateFlags = Convert.ToInt32(args.Value);
                }
            });

            Shortcuts.GetShortcuts().AttachToShortcut("cs_alt_changed", (sender, args) =>
            {
                // The alt state changes what a press does: "true", in any casing, stores presets,
                // and anything else recalls them.
                if(String.Equals(args.Value as String, "true", StringComparison.OrdinalIgnoreCase))
                    _presetMode = PresetMode.Store;
                else
                    _presetMode = PresetMode.Recall;
            });
        }

        public override Dictionary<string, string> GetReplacementTable()
        {
            string delegatedCamNum = "";

            // Uses the lowest delegated camera, one-based: mask 6 has bits 1 and 2, giving "IN 2".
            // No delegation gives an empty prefix.
            if (delegatedPtzs.Count() > 0)
                delegatedCamNum = "IN " + (delegatedPtzs.First() + 1).ToString();

            return new Dictionary<string, string>() { { "{del}", delegatedCamNum } };
        }

        public override bool HandleOptionPressed(int selectedOption)
        {
            if (selectedOption >= 0)
            {
                // Sends the zero-based option index; the method returns false.
                Shortcuts.GetShortcuts().TriggerShortcut(_presetMode == PresetMode.Recall?
                    "ptzs_select_preset" : "ptzs_save_preset", selectedOption);
            }
            return false;
        }

        public IEnumerable<int> delegatedPtzs
        {
            get
            {
                // Only bits 0 to 7 are checked, one per camera input.
                for (int i = 0; i < 8; i++)
                {
                    int flag = (int)Math.Pow(2, i);
                    if ((ptzsDelegateFlags & flag) == flag)
                        yield return i;
                }
            }
        }
    }

    public class PtzSubMenu : SurfaceMenu.SubMenu
    {
        public PtzSubMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType,
                          params object[] options)
                : base(selectedIndexFlags, buttonType, options)
        {
            Shortcuts.GetShortcuts().AttachToStateChange("ptzs_delegate_flags", (sender, args) =>
            {
                if (args.Value is long && PtzDelegateFlags != Convert.ToInt32(args.Value))
                {
                    PtzDelegateFlags = Convert.ToInt32(args.Value);

                    if (RequestRefresh != null)
                    {
                        RequestRefresh(this, EventArgs.Empty);
                    }
                }
            });

            // Reads the current mask at construction so the highlight is right before any change
            // arrives; Convert.ToInt32 turns a null state into 0.
            var ptzDelegateFlags = Convert.ToInt32(Shortcuts.GetShortcuts().GetState("ptzs_delegate_flags"));
            if (ptzDelegateFlags != null)
            {
                PtzDelegateFlags = ptzDelegateFlags;

                if (RequestRefresh != null)
                    RequestRefresh(this, EventArgs.Empty);
            }
        }

        private int _PtzDelegateFlags = 0;
        public int PtzDelegateFlags {
            get
            {
                return _PtzDelegateFlags;
            }
            set
            {
                if (_PtzDelegateFlags != value)
                {
                    _PtzDelegateFlags = value;
                }
            }
        }

        public override int GetSelectedOptionFlags()
        {
            // Each delegated camera's bit doubles as the selection bit of its option.
            return PtzDelegateFlags;
        }

        public override event EventHandler RequestRefresh;

        public override void HandleOptionFlagsPressed(long newOptionFlags)
        {
            // Writes the whole new mask back to the shortcut; the local value changes only when
            // the state-change handler runs.
            Shortcuts.GetShortcuts().TriggerShortcut("ptzs_delegate_flags", newOptionFlags);
        }

    }

}
