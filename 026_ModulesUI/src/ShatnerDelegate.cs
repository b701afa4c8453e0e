/*
 * Routes shortcuts with the shatner prefix to the ddr1 and ddr2 options and feeds their state back
 * under this delegate's own prefix. DelegateShortcut handles two local toggles (both and fast),
 * drives play speed and play or stop from a T-bar value, rewrites record and filtered shortcuts,
 * and either forwards the rest through the base class or copies them to both ddr1 and ddr2.
 * DelegateState overrides feedback for the toggles with the stored flags. The two toggles persist
 * as one bit field in the session handler; getSessionState loads it lazily the first time feedback
 * needs it, and putSessionState writes it after each toggle.
 */
using System;
using System.Linq;
using Components.UI.Config;
using Components.UI.Shortcuts;
using FrameWork.Win32Utilities;

namespace Modules.UI
{
    // The namespace Utilities (020's Utilities.VideoEffect) would hide 002's class.
    using Utilities = FrameWork.Win32Utilities.Utilities;
    /// <summary>
    /// Delegate class for Shatner
    /// </summary>
    public class ShatnerDelegate : Components.UI.Shortcuts.Delegate
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ShatnerDelegate() : base(prefix, delegateName)
        {
            // Registers this delegate after the base constructor has been given the shatner prefix
            // and the shatner_delegate name.
            Init();
        }

        #endregion
    
        #region Overrides

        /// <summary>
        /// delegate options associated with this delegate
        /// </summary> 
        public override string[] Options
        {
            get { return ShatnerOptions; }
        }

        /// <summary>
        /// ClientShortcuts the delegate relies on for registration and feedback logic 
        /// </summary>
        /// <remarks>
        /// Only needed by those delegates which have a non trivial state to synchronize
        /// with the switcher
        /// </remarks>
        public override string[] ClientShortcuts
        {
             get { return ShatnerShortcuts; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Feed back any shortcut changes to all the active delegates 
        /// </summary> 
        /// <param name="sender"> Parameter not used but required by the call back signature</param>
        /// <param name="e">Feedback event arguments</param> 
        protected override void DelegateState(object sender, FeedbackEventArgs e)
        {
            // No feedback is relayed while state delegation is disabled or while no option is
            // selected, so First() below always has an element.
            if (DisableDelegateState || SelectedOptions.Count() == 0)
                return;

            // Only the first selected option's prefix is matched, even if both options are
            // selected.
            String delegatePrefix = SelectedOptions.First().Prefix;

            if (SelectedOptions.Count() > 0 && e.ShortcutName.StartsWithPrefix(delegatePrefix))
            {
                // Feedback for the toggles is replaced with this delegate's own flag, so the
                // device shows the local toggle rather than a value from the selected option.
                if (e.ShortcutName.Contains("_both"))
                {
                    // The flags come from the session on first use; until a load succeeds, each
                    // such feedback tries again.
                    if (!bStateLoaded)
                        getSessionState();
                    e.Value = m_both;
                }

                if (e.ShortcutName.Contains("_fast"))
                {
                    if (!bStateLoaded)
                        getSessionState();
                    e.Value = m_fast;
                }

                // The name moves from the option's prefix to m_delegatePrefix before the state is
                // set, so feedback lands on this delegate's shortcut.
                string modifiedShortcutName = e.ShortcutName.ReplaceFirst(delegatePrefix, m_delegatePrefix);
                ms_shortcuts.SetState(modifiedShortcutName, e.Value);
            }
        }
	    
        /// <summary>
        /// This is where we handle the outgoing traffic from the VisionBox 
        ///   to the currently selected switcher
        /// </summary> 
        /// <param name="sender"> Parameter not used but required by the call back signature</param>
        /// <param name="e">ShortcutEvent to trigger to the selected switchers</param> 
        protected override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            // Each press flips the flag, shows the new value as the shortcut's state and saves
            // both flags to the session.
            if (e.ShortcutName.StartsWith("shatner_both"))
            {
                m_both = !m_both;
                ms_shortcuts.SetState(e.ShortcutName, m_both);
                putSessionState();
            }
            else if (e.ShortcutName.StartsWith("shatner_fastjog"))
            {
                m_fast = !m_fast;
                ms_shortcuts.SetState(e.ShortcutName, m_fast);
                putSessionState();
            }
            else if (e.ShortcutName.StartsWith("shatner_tbar"))
            {
                // The T-bar drives the first option when it is selected or when both is on; the
                // second block does the same for the second option.
                if (m_both || m_optionList[0].IsSelected)
                {
                    // The speed is read before the new one is triggered, so it holds the previous
                    // speed; it counts as 100 when the state is not an int.
                    int playspeed1 = 100;
                    Object spvalue1 = ms_shortcuts.GetState("ddr_playspeed");
                    if (spvalue1 is Int32)
                        playspeed1 = (int)spvalue1;
                    ShortcutEventArgs e1 = e.Clone();
                    e1.ShortcutName = "ddr_playspeed";
                    e1.CreatedByDelegate = true;
                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(e1.ShortcutName, e1, e.IsLogged);
                    // Playback starts when stopped, the new value is non-zero and the previous
                    // speed was 0; it stops when playing and the new value is 0.
                    if (ms_shortcuts.GetState("ddr_play") is bool && !((bool)ms_shortcuts.GetState("ddr_play")) && (Int32)(e.Value) != 0 && playspeed1 == 0)
                    {
                        ms_shortcuts.TriggerShortcut("ddr_play");
                    }
                    else if (ms_shortcuts.GetState("ddr_play") is bool && (bool)ms_shortcuts.GetState("ddr_play") && (Int32)(e.Value) == 0)
                    {
                        ms_shortcuts.TriggerShortcut("ddr_stop");
                    }
                }
                if (m_both || m_optionList[1].IsSelected)
                {
                    int playspeed2 = 100;
                    Object spvalue2 = ms_shortcuts.GetState("ddr2_playspeed");
                    if (spvalue2 is Int32)
                        playspeed2 = (int)spvalue2;
                    ShortcutEventArgs e2 = e.Clone();
                    e2.ShortcutName = "ddr2_playspeed";
                    e2.CreatedByDelegate = true;
                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(e2.ShortcutName, e2, e.IsLogged);
                    if (ms_shortcuts.GetState("ddr2_play") is bool && !((bool)ms_shortcuts.GetState("ddr2_play")) && (Int32)(e.Value) != 0 && playspeed2 == 0)
                    {
                        ms_shortcuts.TriggerShortcut("ddr2_play");
                    }
                    else if (ms_shortcuts.GetState("ddr2_play") is bool && (bool)ms_shortcuts.GetState("ddr2_play") && (Int32)(e.Value) == 0)
                    {
                        ms_shortcuts.TriggerShortcut("ddr2_stop");
                    }
                }
            }
            else if(e.ShortcutName.StartsWith("shatner_esc"))
            {
                // Sends virtual key 0x1B to the system instead of forwarding a shortcut.
                Utilities.SendVirtualKey(0x1B);
            }
            else
            {
                // Shortcuts in this set act on one option at a time and are the ones copied to
                // both options when both is on; shatner_play must match exactly, the others only
                // need to contain the fragment.
                bool isSingleDDR = (e.ShortcutName.Equals("shatner_play") ||
                    e.ShortcutName.Contains("_stop") ||
                    e.ShortcutName.Contains("_back") ||
                    e.ShortcutName.Contains("_forward") ||
                    e.ShortcutName.Contains("_playspeed") ||
                    e.ShortcutName.Contains("_relative_") ||
                    e.ShortcutName.Contains("_scrub_to_time_from_end"));

                if (e.ShortcutName.StartsWith("shatner_record_"))
                {
                    // Removing the 8-character shatner_ prefix turns shatner_record_reset into
                    // record_reset.
                    string s = e.ShortcutName.Substring(8);
                    ShortcutEventArgs e1 = new ShortcutEventArgs();
                    e1.ShortcutName = s;
                    e1.CreatedByDelegate = true;
                    e1.Value = e.Value;
                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(s, e1, e.IsLogged);
                }
                else if (e.ShortcutName.StartsWith("shatner_filtered_"))
                {
                    // Same cut, then record_ is added: shatner_filtered_x becomes
                    // record_filtered_x.
                    string s = "record_" + e.ShortcutName.Substring(8);
                    ShortcutEventArgs e1 = new ShortcutEventArgs();
                    e1.ShortcutName = s;
                    e1.CreatedByDelegate = true;
                    e1.Value = e.Value;
                    e.Delegated = true;
                    ms_shortcuts.TriggerShortcut(s, e1, e.IsLogged);
                }
                else
                {
                    // In fast mode a relative jog is scaled by 8, so a value of 3 is sent as 24.
                    if (m_fast && e.ShortcutName.StartsWith("shatner_relative_"))
                        e.Value = ((Int32)(e.Value)) * 8;

                    // Unless both is on and the shortcut is in the single set, the base class
                    // forwards it to the selected options.
                    if (!m_both || !isSingleDDR)
                    {
                        base.DelegateShortcut(sender, e);
                    }
                    else
                    {
                        // Sends one copy to each option by replacing m_delegatePrefix with ddr1 or
                        // ddr2; if that prefix were shatner, shatner_stop would become ddr1_stop
                        // and ddr2_stop.
                        ShortcutEventArgs e1 = e.Clone();
                        string s1 = e.ShortcutName.ReplaceFirst(m_delegatePrefix, "ddr1");
                        e1.ShortcutName = s1;
                        e1.CreatedByDelegate = true;
                        e.Delegated = true;
                        ms_shortcuts.TriggerShortcut(s1, e1, e.IsLogged);

                        ShortcutEventArgs e2 = e.Clone();
                        string s2 = e.ShortcutName.ReplaceFirst(m_delegatePrefix, "ddr2");
                        e2.ShortcutName = s2;
                        e2.CreatedByDelegate = true;
                        e.Delegated = true;
                        ms_shortcuts.TriggerShortcut(s2, e2, e.IsLogged);
                    }
                }
            }

        }
        #endregion

        #region Session state methods

        /// <summary>
        /// Both flags are cleared first, so a missing or non-numeric attribute leaves them false. A
        /// null attribute returns before bStateLoaded is set, while a non-numeric one still marks
        /// the state as loaded.
        /// </summary>
        private void getSessionState()
        {
            m_both = m_fast = false;
            SessionHandler sHandler = SessionHandler.GetSessionHandler();
            string state = sHandler.GetAttribute("buttons", "shatner");
            if (state == null) 
                return;
            int value;
            if (int.TryParse(state, out value))
            {
                // Bit 1 holds both and bit 2 holds fast; the string "3" turns on both flags.
                m_both = (value & 1) != 0;
                m_fast = (value & 2) != 0;
            }
            bStateLoaded = true;
        }

        /// <summary>
        /// Packs the flags the way getSessionState reads them: both on and fast off is stored as
        /// "1".
        /// </summary>
        private void putSessionState()
        {
            int value = 0;
            if (m_both)
                value |= 1;
            if (m_fast)
                value |= 2;
            string state = value.ToString();
            SessionHandler sHandler = SessionHandler.GetSessionHandler();
            sHandler.SetAttribute("buttons", state, "shatner", false);
        }
        #endregion

        #region Private fields

        private bool m_both;
        private bool m_fast;
        /// <summary>
        /// Static, so one successful load on any instance stops every instance from loading again.
        /// </summary>
        static bool bStateLoaded;
        static readonly string prefix = "shatner";
        static readonly String delegateName = "shatner_delegate";
        static readonly string[] ShatnerOptions = { "ddr1", "ddr2" };
        /// <summary>
        /// Returned by ClientShortcuts, so these are the names the base class registers for this
        /// delegate.
        /// </summary>
        static readonly string[] ShatnerShortcuts =
		{
			"shatner_playspeed",
			"shatner_tbar",
			"shatner_play",
			"shatner_stop",
			"shatner_back",
			"shatner_forward",
			"shatner_fastjog",
			"shatner_single_mode_toggle",
            "shatner_scrub_to_time_from_end",
			"shatner_loop_mode_toggle",
			"shatner_autoplay_mode_toggle",
			"shatner_relative_frame",
			"shatner_relative_frame_full",
			"shatner_select_preset",
			"shatner_mark_in",
			"shatner_mark_out",	
			"shatner_remove_currently_selected_clips",
			"shatner_copy_selected",
			"shatner_paste_selected",
            "shatner_record_reset",
            "shatner_record_chop",
            "shatner_both",
            "shatner_esc",
		};
        #endregion
    }
}
