/*
 * Forwards media transport shortcuts from one delegate prefix to whichever media channels are
 * selected, and folds their feedback back into a single delegate state. Channel options and client
 * shortcut names are built from fixed suffix lists, and the constructor renames the two graphics
 * channels for one product type. The four mode toggles are handled separately when pressed without
 * a value: all selected channels are set together, and when their states disagree the delegate
 * shows -1 or an empty string.
 */
#region Usings

using System;
using System.IO.Ports;
using System.Linq;
using Components.UI.Shortcuts;
using Components.UI.Config;
using Components.UI.Record;
using FrameWork.Versions.Base.CLR;
using FrameWork.Versions.CLR;

#endregion

namespace Modules.UI
{
    public class MediaDelegate : Components.UI.Shortcuts.Delegate
    {
        private const string GFX1 = "gfx1";
        private const string GFX2 = "gfx2";
        private const string DDR3 = "ddr3";
        private const string DDR4 = "ddr4";

        /// <summary>
        /// Mode toggles whose selected channels are kept in step; a press on any of them without a
        /// value goes through the custom branch of DelegateShortcut.
        /// </summary>
        private readonly string[] SyncedShortcutSuffixes = new[]
        {
            "_loop_mode_toggle", 
            "_single_mode_toggle", 
            "_playlist_mode_toggle", 
            "_autoplay_mode_toggle"
        };

        public String[] SyncedShortcuts
        {
            get { return SyncedShortcutSuffixes.Select(suffix => Prefix + suffix).ToArray(); }
        }

        #region Media Delegate Options



        /// <summary>
        /// Static and returned directly by Options, so the constructor's renaming changes it for
        /// every instance. After the first rename, IndexOf finds no 'gfx' entry and later
        /// constructors change nothing.
        /// </summary>
        private static readonly String[] DefaultMediaOptions = new[]
        {
            "ddr1",
            "ddr2",
            "gfx1",
            "gfx2",
            "sound",
        };

        private static readonly String[] MediaShortcutSuffixes = new[]
        {
            "_playspeed", 
            "_play",
            "_stop", 
            "_back", 
            "_forward", 
            "_relative_time",
            "_relative_frame",
            "_relative_frame_full",
            "_single_mode_toggle", 
            "_playlist_mode_toggle", 
            "_loop_mode_toggle",
            "_autoplay_mode_toggle",
            "_shuttle",
            "_scrub_to_time_from_beginning",
            "_scrub_to_time_from_end",
            "_next_preset",
            "_previous_preset",
            "_mark_in",
            "_mark_out",
            "_mark_in_reset",
            "_mark_out_reset",
            "_show_on_switcher"
        };

        #endregion

        public String MediaShortcutSelect
        {
            get { return Prefix + "_delegate"; }
        }

        private string _Prefix;
        public String Prefix
        {
            get { return _Prefix; }
            set { _Prefix = value; }
        }


        public MediaDelegate(string prefix)
            : base(prefix, prefix + "_delegate")
        {
            Prefix = prefix;

            ProductType Product = FrameWork.Versions.CLR.Access.ProductType();

            bool IsLive1 = Product == ProductType.Live1;
            if (IsLive1)
            {
                int index = DefaultMediaOptions.ToList().IndexOf(GFX1);
                if (index != -1)
                    DefaultMediaOptions[index] = DDR3;
                index = DefaultMediaOptions.ToList().IndexOf(GFX2);
                if (index != -1)
                    DefaultMediaOptions[index] = DDR4;
            }

            Init();
        }

        public override String[] Options
        {
            get { return DefaultMediaOptions; }
        }

        public override string[] ClientShortcuts
        {
            get { return MediaShortcutSuffixes.Select(suffix => Prefix + suffix).ToArray(); }
        }

        protected override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            // A null value means a plain toggle press. If every selected channel's boolean state
            // is true they all get false, otherwise they all get true, and non-boolean states are
            // not counted. For example, with ddr1 on and ddr2 off, both are switched on.
            if (SyncedShortcuts.Contains(e.ShortcutName) && e.Value == null)
            {
                var state = true;
                foreach (var p in SelectedOptions)
                {
                    // The sound channel takes no part in autoplay toggles, both when reading
                    // states and when sending.
                    if (p.Prefix.Equals("sound") && e.ShortcutName.Contains("autoplay")) continue;
                    string del_shortcutName = e.ShortcutName.ReplaceFirst(m_delegatePrefix, p.Prefix);
                    object currentState = ms_shortcuts.GetState(del_shortcutName);
                    if (currentState is Boolean && !((Boolean)currentState))
                        state = false;
                }
                foreach (var p in SelectedOptions)
                {
                    if (p.Prefix.Equals("sound") && e.ShortcutName.Contains("autoplay")) continue;
                    string del_shortcutName = e.ShortcutName.ReplaceFirst(m_delegatePrefix, p.Prefix);
                    ShortcutEventArgs del_e = e.Clone();
                    del_e.ShortcutName = del_shortcutName;
                    del_e.CreatedByDelegate = true;
                    del_e.Value = !state;
                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(
                        del_shortcutName,
                        del_e,
                        ShortcutProcessing.ProcessWhilePaused, e.IsLogged
                        );
                }
            }
            else
            {
                base.DelegateShortcut(sender, e);
            }
        }

        protected override void DelegateState(object sender, FeedbackEventArgs e)
        {
            if (!DisableDelegateState)
            {
                if (SelectedOptions.Count() > 0)
                {
                    string DelegateShortcut = e.ShortcutName;
                    // Maps feedback from a channel back to the delegate name; if several selected
                    // prefixes match, the last one wins.
                    foreach (DelegateOption p in SelectedOptions)
                    {
                        if (e.ShortcutName.StartsWith(p.Prefix))
                        {
                            DelegateShortcut = e.ShortcutName.ReplaceFirst(p.Prefix, m_delegatePrefix);
                        }
                    }
                    if (DelegateShortcut != e.ShortcutName)
                    {
                        var state = true;
                        object toState = null;

                        // The first non-null state is the reference. Any selected channel that
                        // differs marks the set as mixed and stops the scan, but a differing sound
                        // channel on autoplay feedback stops the scan without marking it mixed.
                        foreach (DelegateOption p in SelectedOptions)
                        {
                            string del_shortcutName = DelegateShortcut.ReplaceFirst(m_delegatePrefix, p.Prefix);
                            if (toState == null)
                            {
                                toState = ms_shortcuts.GetState(del_shortcutName);
                            }
                            else if (!toState.Equals(ms_shortcuts.GetState(del_shortcutName)))
                            {
                                if (!p.Prefix.Equals("sound") || !e.ShortcutName.Contains("autoplay"))
                                    state = false;
                                break;
                            }
                        }
                        // A common state is shown as it is. A mixed one becomes -1 when the
                        // reference is an int and an empty string otherwise.
                        ms_shortcuts.SetState(DelegateShortcut, state ? toState : toState is int ? -1 : "");
                    }
                }
            }
        }
    }
}
