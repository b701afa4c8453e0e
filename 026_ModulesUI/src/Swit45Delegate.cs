/*
 * Fans shortcuts addressed to the swit45 prefix out to every selected switcher option (main, v1 to
 * v8), and mirrors the state of the first selected option back onto swit45 shortcuts. The
 * constructor subscribes OnStateChange to each option's row and delegate states and to the
 * named-input states in ChildStates. Any such change reruns SendStates, which publishes the
 * selection bitmask and prefix list and copies one named input before calling the base.
 * DelegateShortcut rewrites each incoming swit45 name through the parallel Suffixes and
 * SwitcherSuffixes tables and retriggers it per option. It also hands T-bar values to the
 * transition delegates of unselected options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Components.UI.Shortcuts;
using Components.UI.Config;
using FrameWork.Win32Utilities;
using FrameWork.Win32Utilities.HelperClasses;


namespace Modules.UI
{
    // The namespace Utilities (020's Utilities.VideoEffect) would hide 002's class.
    using Utilities = FrameWork.Win32Utilities.Utilities;
    public class Swit45Delegate : Components.UI.Shortcuts.Delegate
    {
        /// <summary>
        /// Named-input states watched for changes and scanned by SendStates. Each name sits at an
        /// index divisible by three, with null padding between. Order matters because SendStates
        /// copies only the first qualifying entry, and main_dsk1, main_dsk2 and main_fx are checked
        /// before the v1 to v8 entries.
        /// </summary>
        private static readonly string[] ChildStates = new string[]
        {
            "main_dsk1_select_named_input",
            null,
            null,

            "main_dsk2_select_named_input",
            null,
            null,

            "main_fx_select_named_input",
            null,
            null,

            "v1_dsk1_select_named_input",
            null,
            null,

            "v1_dsk2_select_named_input",
            null,
            null,

            "v2_dsk1_select_named_input",
            null,
            null,

            "v2_dsk2_select_named_input",
            null,
            null,

            "v3_dsk1_select_named_input",
            null,
            null,

            "v3_dsk2_select_named_input",
            null,
            null,

            "v4_dsk1_select_named_input",
            null,
            null,

            "v4_dsk2_select_named_input",
            null,
            null,

            "v5_dsk1_select_named_input",
            null,
            null,

            "v5_dsk2_select_named_input",
            null,
            null,

            "v6_dsk1_select_named_input",
            null,
            null,

            "v6_dsk2_select_named_input",
            null,
            null,

            "v7_dsk1_select_named_input",
            null,
            null,

            "v7_dsk2_select_named_input",
            null,
            null,

            "v8_dsk1_select_named_input",
            null,
            null,

            "v8_dsk2_select_named_input"
        };

        /// <summary>
        /// Prefix of the shortcuts this delegate owns; DelegateShortcut swaps it for an option
        /// prefix with ReplaceFirst, so swit45_take becomes v3_take for option v3.
        /// </summary>
        private static readonly string Prefix = "swit45";
        private static readonly string delegateName = "swit45_delegate";
        /// <summary>
        /// Lists every suffix with and without _named_input, plus the two overlay shortcuts, giving
        /// 21 × 2 + 2 = 44 names.
        /// </summary>
        public override string[] ClientShortcuts
        {
            get
            {
                List<string> shortcuts = new List<string>();
                foreach (string s in Suffixes)
                {
                    shortcuts.Add(Swit45Delegate.Prefix + s);
                    shortcuts.Add(Swit45Delegate.Prefix + s + "_named_input");
                }
                shortcuts.Add(Swit45Delegate.Prefix + "_overlay_take");
                shortcuts.Add(Swit45Delegate.Prefix + "_overlay_auto");
                return shortcuts.ToArray();
            }
        }

        /// <summary>
        /// Placeholder produced by SwitcherSuffixes[0]. DelegateShortcut replaces it with
        /// dsk1_select or dsk2_select depending on the current transition delegate, or redirects to
        /// main_fx_select_named_input.
        /// </summary>
        private static readonly string overlaySelectSuffix = "%overlay_select%";

        /// <summary>
        /// Parallel to SwitcherSuffixes: entry i of an incoming swit45 name is rewritten to entry i
        /// of the option name, so both arrays must keep the same length (21) and order.
        /// </summary>
        private static readonly string[] Suffixes = new string[]
        {
            "_toprow",
            "_a_row",
            "_b_row",
            "_take",
            "_auto",
            "_background_take",
            "_dsk1_take",
            "_dsk2_take",
            "_ftb_take",
            "_background_auto",
            "_dsk1_auto",
            "_dsk2_auto",
            "_ftb_auto",
            "_reversed_auto",
            "_transition_delegate_flags",
            "_transition_delegate",
            "_switch_transition",
            "_adjust_speed",
            "_toggle_reverse",
            "_speed_next_preset",
            "_value"
        };

        /// <summary>
        /// Most entries equal their Suffixes counterpart, but _toprow becomes the overlay
        /// placeholder and the transition entries lose the word transition, so
        /// swit45_transition_delegate becomes v2_delegate for option v2.
        /// </summary>
        private static readonly string[] SwitcherSuffixes = new string[]
        {
            "_" + overlaySelectSuffix,
            "_a_row",
            "_b_row",
            "_take",
            "_auto",
            "_background_take",
            "_dsk1_take",
            "_dsk2_take",
            "_ftb_take",
            "_background_auto",
            "_dsk1_auto",
            "_dsk2_auto",
            "_ftb_auto",
            "_reversed_auto",
            "_delegate_flags",
            "_delegate",
            "_switch_transition",
            "_adjust_speed",
            "_toggle_reverse",
            "_speed_next_preset",
            "_value"
        };
        /// <summary>
        /// Option prefixes returned by Options; the constructor subscribes to the _a_row, _b_row
        /// and _delegate state of each one.
        /// </summary>
        private static readonly string[] Swit45Options = new string[]
        {
            "main",
            "v1",
            "v2",
            "v3",
            "v4",
            "v5",
            "v6",
            "v7",
            "v8"
        };
        /// <summary>
        /// Overlay names tested against the swit45_transition_delegate string to decide which
        /// X_select shortcuts a top-row press turns into.
        /// </summary>
        private static readonly string[] OverlayPrefixes = new string[]
        {
            "dsk1",
            "dsk2"
        };

        /// <summary>
        /// While this is null, DelegateShortcut skips T-bar forwarding entirely, including to the
        /// entries in TransitionDelegatesOnMes.
        /// </summary>
        private TransitionDelegate _TransitionDelegateOnMain = null;
        public TransitionDelegate TransitionDelegateOnMain
        {
            get
            {
                return _TransitionDelegateOnMain;
            }
            set
            {
                _TransitionDelegateOnMain = value;
            }
        }

        /// <summary>
        /// Further transition delegates that receive T-bar values when their prefix is not among
        /// the selected options; the setter replaces the list reference.
        /// </summary>
        private List<TransitionDelegate> _TransitionDelegatesOnMes = new List<TransitionDelegate>();
        public List<TransitionDelegate> TransitionDelegatesOnMes
        {
            get
            {
                return _TransitionDelegatesOnMes;
            }
            set
            {
                _TransitionDelegatesOnMes = value;
            }
        }

        public Swit45Delegate()
            : base(Prefix, delegateName)
        {
            foreach (string renderer in Swit45Options)
            {
                ms_shortcuts.AttachToStateChange(renderer + "_a_row", OnStateChange);
                ms_shortcuts.AttachToStateChange(renderer + "_b_row", OnStateChange);
                ms_shortcuts.AttachToStateChange(renderer + "_delegate", OnStateChange);
            }

            // Null padding entries in ChildStates are skipped, so only real state names are
            // subscribed.
            foreach (string input in ChildStates)
            {
                if (input != null)
                    ms_shortcuts.AttachToStateChange(input, OnStateChange);
            }

            Init();
        }

        /// <summary>
        /// Any watched state change republishes all derived states rather than only the one that
        /// changed.
        /// </summary>
        protected virtual void OnStateChange(object sender, FeedbackEventArgs e)
        {
            SendStates();
        }

        /// <summary>
        /// Publishes in a fixed order: the first selected option's delegate and flags, then the
        /// selection bitmask and prefix list, then one named input, then the base states. It
        /// returns early, without calling base.SendStates, when the mirrored transition delegate is
        /// null or the delegate is disabled.
        /// </summary>
        protected override void SendStates()
        {
            string childStateDelegate = ms_shortcuts.GetState("swit45_delegate") as string;

            if (SelectedOptions.Count() > 0)
            {

                // Only the first selected option is mirrored; with main and v2 selected,
                // main_delegate and main_delegate_flags are copied.
                ms_shortcuts.SetState("swit45_transition_delegate", ms_shortcuts.GetState(SelectedOptions.First().Prefix + "_delegate"));
                ms_shortcuts.SetState("swit45_transition_delegate_flags", ms_shortcuts.GetState(SelectedOptions.First().Prefix + "_delegate_flags"));
            }

            if (ms_shortcuts.GetState("swit45_transition_delegate") == null)
                return;

            if (Disabled)
            {
                // When disabled, an empty selection is published: mask 0 and the literal none.
                ms_shortcuts.SetState(m_delegateFlaggedSelectShortcut, 0);
                ms_shortcuts.SetState(m_delegateShortcut, "none");
                return;
            }
            else
            {
                // Bit i is set when m_optionList[i] is selected; with entries 0 and 2 selected the
                // mask is 1 + 4 = 5. The next state joins SelectedPrefixes with a pipe.
                int selsectFlags = 0;
                for (int i = 0; i < m_optionList.Count(); i++)
                    if (m_optionList[i].IsSelected)
                        selsectFlags += (int)Math.Pow(2, i);

                ms_shortcuts.SetState(m_delegateFlaggedSelectShortcut, selsectFlags, "Delegate", false);
                ms_shortcuts.SetState(m_delegateShortcut, string.Join("|", SelectedPrefixes.ToArray()), "Delegate", false);
            }

            if (SelectedOptions.Count() > 0)
            {
                int flags = 0;

                // flags records which target slots have already been written, so later qualifying
                // entries for the same slot are skipped.
                for (int j = 0; j < ChildStates.Count(); j++)
                {
                    string childState = ChildStates[j];
                    if (String.IsNullOrEmpty(childState))
                        continue;

                    // Every named entry sits at an index divisible by three, so inputIndex is 0
                    // and thisFlagValue is 2. The target is therefore swit45_toprow_named_input,
                    // and once one entry is handled every later one is skipped.
                    int inputIndex = j % (3);

                    int thisFlagValue = (int)(Math.Pow(2, inputIndex + 1));

                    if ((flags & thisFlagValue) != 0)
                        continue;

                    bool needsTransitionNumberSuffix = false;

                    DelegateOption prefixThatMatchesCurrentTransitionDelegate = SelectedOptions.First();
                    bool bsk1IsAssigned = (ms_shortcuts.GetState("swit45_transition_delegate") as string).Contains("dsk1");
                    bool bsk2IsAssigned = (ms_shortcuts.GetState("swit45_transition_delegate") as string).Contains("dsk2");
                    bool inputMustMatchTransitionMe = (childState.Contains("a_row") || childState.Contains("b_row"));

                    // The option part of the state name, for example v3 from
                    // v3_dsk2_select_named_input.
                    string prefix = childState.Split('_')[0];
                    // A dsk entry qualifies only when the transition delegate names that overlay
                    // and the entry belongs to the first selected option. For example, with v3
                    // first and a delegate containing dsk2, v3_dsk2_select_named_input is the one
                    // copied.
                    if ((childState.Contains("dsk1") && bsk1IsAssigned) ||
                        (childState.Contains("dsk2") && bsk2IsAssigned) ||
                        (inputMustMatchTransitionMe))
                    {
                        if (prefixThatMatchesCurrentTransitionDelegate.Prefix.Equals(prefix))
                            needsTransitionNumberSuffix = true;
                    }

                    // main_fx qualifies whenever neither overlay is in the transition delegate,
                    // whatever option is selected. Because it precedes every v entry, it is then
                    // always the entry copied.
                    if (childState.Equals("main_fx_select_named_input"))
                    {
                        if (!bsk1IsAssigned && !bsk2IsAssigned)
                            needsTransitionNumberSuffix = true;
                    }
                    
                    // The flag is set even when the source value is null, so a null source still
                    // blocks later entries and leaves the target unchanged.
                    if (needsTransitionNumberSuffix)
                    {
                        flags += thisFlagValue;

                        FeedbackEventArgs fea = new FeedbackEventArgs();
                        fea.Value = ms_shortcuts.GetState(childState);
                        if (fea.Value != null)
                        {
                            fea.ShortcutName = Prefix + Suffixes[inputIndex] + "_named_input";
                            fea.SenderName = "Delegate.SendStates";
                            ms_shortcuts.SetState(fea.ShortcutName, fea.Value, fea.SenderName, false);
                        }                      
                    }
                }
            }
            base.SendStates();
        }

        /// <summary>
        /// Hands T-bar values to unselected options' transition delegates. Then it retriggers each
        /// matching swit45 shortcut once per selected option, on a cloned event marked
        /// CreatedByDelegate, with EnforceDelegateOptions.
        /// </summary>
        protected override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            if (TransitionDelegateOnMain != null && e.ShortcutName.Equals("swit45_value", StringComparison.OrdinalIgnoreCase))
            {
                // tbar stays Double.MinValue for values that are neither double nor string; a
                // string that fails to parse yields 0, since TryParse writes 0 on failure.
                double tbar = Double.MinValue;
                if (e.Value.GetType() == typeof(double))
                {
                    tbar = (double)e.Value;
                }
                else if (e.Value.GetType() == typeof(string))
                {
                    double.TryParse((string)e.Value, out tbar);
                }
                Utilities.FrameworkDebugOutput("tbar: " + tbar.ToString(), "TBAR");
                foreach (TransitionDelegate td in _TransitionDelegatesOnMes)
                {
                    // Selected options receive the value through the suffix loop below as their
                    // own _value shortcut; only unselected ones go through
                    // ProcessTbarChangedWithoutMe.
                    if(!SelectedOptions.Select(opt => opt.Prefix).Contains(td.Prefix))
                        td.ProcessTbarChangedWithoutMe(tbar);
                }
                //If NOT selected then still process tbar change
                if (!SelectedOptions.Select(opt => opt.Prefix).Contains(TransitionDelegateOnMain.Prefix))
                    TransitionDelegateOnMain.ProcessTbarChangedWithoutMe(tbar);
            }
            // Matching is by substring, so each suffix whose swit45 form occurs in the name gets
            // its own pass. For example, swit45_transition_delegate_flags matches both the _flags
            // entry and _transition_delegate.
            for (int i = 0; i < Suffixes.Count(); i++)
            {
                if (e.ShortcutName.Contains(Prefix + Suffixes[i]))
                {
                    foreach (DelegateOption o in SelectedOptions)
                    {
                        // Trace for option v2: swit45_toprow_named_input becomes
                        // v2_toprow_named_input, then v2_%overlay_select%_named_input.
                        string shortcutName = e.ShortcutName.ReplaceFirst(Prefix, o.Prefix);
                        shortcutName = shortcutName.Replace(Suffixes[i], SwitcherSuffixes[i]);
                        

                        if (shortcutName.Contains(overlaySelectSuffix))
                        {
                            // With a delegate containing dsk1 the name becomes
                            // v2_dsk1_select_named_input; if both overlays are named, both are
                            // triggered.
                            foreach(string overlayPrefix in OverlayPrefixes)
                            {
                                if (((ms_shortcuts.GetState("swit45_transition_delegate") as string) ?? "").Contains(overlayPrefix))
                                {
                                    string overlaySelectShortcutName = shortcutName.Replace(overlaySelectSuffix, overlayPrefix + "_select");
                                    ShortcutEventArgs newEvent = e.Clone();
                                    newEvent.ShortcutName = overlaySelectShortcutName;
                                    newEvent.CreatedByDelegate = true;
                                    ms_shortcuts.TriggerShortcut(overlaySelectShortcutName, newEvent, ShortcutProcessing.EnforceDelegateOptions, false);
                                }
                            }
                            // Background or ftb in the delegate triggers the fixed name
                            // main_fx_select_named_input, once per selected option, whatever the
                            // option prefix and whether or not the incoming name had _named_input.
                            if (((ms_shortcuts.GetState("swit45_transition_delegate") as string) ?? "").Contains("background") ||
                                ((ms_shortcuts.GetState("swit45_transition_delegate") as string) ?? "").Contains("ftb"))
                            {
                                string backgroundDelegateShortcutName = "main_fx_select_named_input";
                                ShortcutEventArgs newEvent = e.Clone();
                                newEvent.ShortcutName = backgroundDelegateShortcutName;
                                newEvent.CreatedByDelegate = true;
                                ms_shortcuts.TriggerShortcut(backgroundDelegateShortcutName, newEvent, ShortcutProcessing.EnforceDelegateOptions, false);
                            }
                        }
                        else
                        {
                            ShortcutEventArgs newEvent = e.Clone();
                            newEvent.ShortcutName = shortcutName;
                            newEvent.CreatedByDelegate = true;
                            ms_shortcuts.TriggerShortcut(shortcutName, newEvent, ShortcutProcessing.EnforceDelegateOptions, false);
                        }
                    }
                }
                else if (i == 0 && (e.ShortcutName.Contains("_overlay_take") ||
                    e.ShortcutName.Contains("_overlay_auto")))
                {
                    foreach (DelegateOption o in SelectedOptions)
                    {
                        string shortcutName = e.ShortcutName.ReplaceFirst(m_delegatePrefix, o.Prefix);
                        ShortcutEventArgs newEvent = e.Clone();
                        newEvent.ShortcutName = shortcutName;
                        newEvent.CreatedByDelegate = true;
                        ms_shortcuts.TriggerShortcut(shortcutName, newEvent, ShortcutProcessing.EnforceDelegateOptions, false);
                    }


                }
            }
        }

        /// <summary>
        /// The nine Swit45Options prefixes are the options offered to the base class.
        /// </summary>
        public override string[] Options
        {
            get { return Swit45Options; }
        }
    }
}
