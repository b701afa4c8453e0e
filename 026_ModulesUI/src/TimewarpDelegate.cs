/*
 * Routes timewarp shortcuts for two DDR options. Reset and chop shortcuts are re-sent once per
 * selected option under the record name, with the option's index as the value, between switcher
 * begin-changes and finish-changes shortcuts. Every other shortcut goes to the base Delegate.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Components.UI.Shortcuts;
using Components.UI.CG;

namespace Modules.UI
{
    public class TimewarpDelegate : Components.UI.Shortcuts.Delegate
    {
        //members
        static readonly string Prefix = "timewarp";
        static readonly string TimewarpShortcutSelect = "timewarp_delegate";

        /// <summary>
        /// Each option's position in this array is its numeric id: ddr1 is 0 and ddr2 is 1,
        /// matching the enum values.
        /// </summary>
        static readonly string[] TimewarpOptions =
        {
            "ddr1",
            "ddr2"
        };

        enum eTimewarpOptions
        {
            eDDR = 0,
            eDDR2 = 1
        }

        /// <summary>
        /// Of these names, only timewarp_reset and timewarp_chop end in the suffixes handled
        /// specially in DelegateShortcut.
        /// </summary>
        static readonly string[] TimewarpShortcuts =
        {
            "timewarp_playspeed",
            "timewarp_play",
            "timewarp_stop",
            "timewarp_back",
            "timewarp_forward",
            "timewarp_relative_time",
            "timewarp_relative_frame",
            "timewarp_relative_frame_full",
            "timewarp_single_mode_toggle",
            "timewarp_autoplay_mode_toggle",
            "timewarp_mark_in",
            "timewarp_mark_out",
            "timewarp_shuttle",
            "timewarp_scrub_to_time_from_beginning",
            "timewarp_scrub_to_time_from_end",
            "timewarp_reset",
            "timewarp_chop",
            "timewarp_remove_currently_selected_clips",
        };

        //ctor
        public TimewarpDelegate()
            : base(Prefix, TimewarpShortcutSelect)
        {
            Init();
        }

        //properties
        public override string[] Options
        {
            get
            {
                return TimewarpOptions;
            }
        }
        public override string[] ClientShortcuts
        {
            get
            {
                return TimewarpShortcuts;
            }
        }

        //methods
        private eTimewarpOptions As_TimewarpOptions(string TimewarpName)
        {
            // Stays -1 when the name matches no option, so an unknown prefix is sent as Value -1;
            // ddr2 gives 1.
            eTimewarpOptions newTimewarpOptions = (eTimewarpOptions)(-1);

            for (int i = 0; i < TimewarpOptions.Length; ++i)
            {
                if (TimewarpOptions[i] == TimewarpName)
                {
                    newTimewarpOptions = (eTimewarpOptions)i;
                    break;
                }
            }
            return newTimewarpOptions;
        }

        protected override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.ShortcutName.EndsWith("_reset") || e.ShortcutName.EndsWith("_chop"))
            {

                // The begin-changes and finish-changes shortcuts bracket the delegated ones and
                // are triggered even when the prefix test fails or no option is selected.
                ms_shortcuts.TriggerShortcut(SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(SWITCHER_BEGIN_CHANGES), ShortcutProcessing.Normal);

                if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
                {
                    foreach (DelegateOption option in this.SelectedOptions)
                    {
                        eTimewarpOptions Index = As_TimewarpOptions(option.Prefix);
                        int id = (int)Index;
                        // With a delegate prefix of timewarp, timewarp_chop becomes record_chop.
                        string delegatedShortcutName = e.ShortcutName.ReplaceFirst(m_delegatePrefix, "record");
                        // The clone carries the new name, the delegate flag and the option id, so
                        // the incoming arguments are left unchanged except for Delegated.
                        ShortcutEventArgs newShortcutEventArgs = e.Clone();
                        newShortcutEventArgs.ShortcutName = delegatedShortcutName;
                        newShortcutEventArgs.CreatedByDelegate = true;
                        newShortcutEventArgs.Value = id;
                        // Set only inside the loop, so the original shortcut is marked delegated
                        // only when at least one option is selected.
                        e.Delegated = true;

                        // Passes the incoming shortcut's logging flag on to each delegated
                        // trigger.
                        ms_shortcuts.TriggerShortcut(delegatedShortcutName, newShortcutEventArgs, ShortcutProcessing.Normal, e.IsLogged);
                    }
                }
                ms_shortcuts.TriggerShortcut(SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(SWITCHER_FINISH_CHANGES), ShortcutProcessing.Normal);

            }
            else
                base.DelegateShortcut(sender, e);
        }
    }
}
