/*
 * Routes one set of row-toggle controls to several rows, where each shortcut carries an '_ac' or
 * '_bd' tag that decides which selected row options receive it. Init builds the lookup tables,
 * hooks the delegate shortcuts and their feedback, and restores the saved row pair through
 * SelectDelegateFlags, which selects the a/b options for flag 1 or the c/d options for flag 2. A
 * press arrives in DelegateShortcut, which renames it for each matching option between switcher
 * begin and finish markers. Named-input feedback from an option comes back through DelegateState
 * and is mirrored onto the tagged delegate name. Every selection change ends in SendStates, and
 * OnTCHDExit stores the resulting flag value in the session for the next start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.UI.Shortcuts;
using Components.UI.Config;
using System.Windows;
using System.ComponentModel;

namespace Modules.UI
{
    public sealed class GeminiRowToggleDelegate : Components.UI.Shortcuts.Delegate
    {
        private string m_Prefix;
        public string Prefix
        {
            get { return m_Prefix; }
        }
        /// <summary>
        /// Option names put in place of m_RowName inside Prefix to build the option prefixes; see
        /// RowToggleOptions.
        /// </summary>
        private string[] m_Options = null;
        private string m_RowName = null;
        /// <summary>
        /// Row-pair flag (1 or 2) to the option-prefix endings it selects; the keys double as the
        /// bit masks tested in SelectDelegateFlags.
        /// </summary>
        private Dictionary<Int32, List<String>> RowsDelegateMappings = null;
        /// <summary>
        /// Maps an option-relative named-input suffix to the tagged delegate suffix, so
        /// DelegateState can carry feedback from an option back to its '_ac' or '_bd' delegate
        /// shortcut.
        /// </summary>
        private Dictionary<String, String> RowMapping = null;
        /// <summary>
        /// Maps an option prefix to the tag fragment its named-input client shortcut contains, so
        /// SendStates can push each option's current input onto the matching delegate shortcut.
        /// </summary>
        private Dictionary<String, String> RowMapping2 = null;

        /// <summary>
        /// The fields are set before Init because Init reads Options and ClientShortcuts, which are
        /// built from Prefix, m_Options and m_RowName.
        /// </summary>
        public GeminiRowToggleDelegate(string prefix, string[] options, string rowName) : base(prefix, prefix + "_delegate")
        {
            m_Prefix = prefix;
            m_Options = options;
            m_RowName = rowName;
            Init();
        }

        public string[] RowToggleOptions
        {
            get
            {
                List<string> suffixes = new List<string>();
                foreach (string option in this.m_Options)
                {
                    // Every occurrence of m_RowName in Prefix is replaced; for example Prefix
                    // 'row_x' with m_RowName 'row' and option 'm1' gives 'm1_x'.
                    suffixes.Add(Prefix.Replace(m_RowName, option));

                }
                return suffixes.ToArray();
            }
        }

        public string[] RowToggleShortcuts
        {
            // The '_ac' names reach options whose prefix ends in 'a' or 'c', and the '_bd' names
            // reach those ending in 'b' or 'd'. The tag is three characters right after the
            // prefix, which the substring arithmetic in Init and DelegateShortcut relies on.
            get { return new string[] { 
                Prefix + "_ac_row", 
                Prefix + "_bd_row", 
                Prefix + "_ac_row_named_input",
                Prefix + "_bd_row_named_input", 
                Prefix + "_ac_select_color_group", 
                Prefix + "_bd_select_color_group"
            }; 
            }
        }

        public override string[] Options
        {
            get { return RowToggleOptions; }
        }

        public override string[] ClientShortcuts
        {
            get { return RowToggleShortcuts; }
        }

        // For Gemini, we require individual namings for rows according to a/b or c/d versions
        // Hence, we map the same shortcuts to their associated delegates but with different namings
        // and via the dictionaries above, and map these shortcuts appropriately
        private void Init()
        {
            RowsDelegateMappings = new Dictionary<Int32, List<string>>(){
                {1, new List<string>(){"_a", "_b"}},
                {2, new List<string>(){"_c","_d"}}   
            };

            RowMapping = new Dictionary<string, string>
            {
                {"_a_row_named_input", "_rowtoggle_acbd_ac_row_named_input"  },   
                {"_b_row_named_input", "_rowtoggle_acbd_bd_row_named_input"  },   
                {"_c_row_named_input", "_rowtoggle_acbd_ac_row_named_input"  },   
                {"_d_row_named_input", "_rowtoggle_acbd_bd_row_named_input"  }  
            };

            // Keys take the first two characters of Prefix, so Prefix must be at least two
            // characters long or Substring throws. A value only matches a client shortcut in
            // SendStates when Prefix places '_rowtoggle_acbd' just before the tag, for example
            // when Prefix ends with it.
            RowMapping2 = new Dictionary<string, string>
            {
                {Prefix.Substring(0,2) + "_a", "_rowtoggle_acbd_ac"  },   
                {Prefix.Substring(0,2) + "_b", "_rowtoggle_acbd_bd"  },   
                {Prefix.Substring(0,2) + "_c", "_rowtoggle_acbd_ac"  },   
                {Prefix.Substring(0,2) + "_d", "_rowtoggle_acbd_bd"  }  
            };

            // The '_flags' shortcut carries the row-pair flag value. It is an input through
            // HandleSelectDelegateFlags and also the state that SendStates writes and OnTCHDExit
            // saves.
            m_delegateFlaggedSelectShortcut = m_delegateShortcut + "_flags";
            ms_shortcuts.AttachToShortcut(m_delegateFlaggedSelectShortcut, this.HandleSelectDelegateFlags);

            AddDelegateOptions(Options);


            foreach (string s in ClientShortcuts)
            {
                ms_shortcuts.AttachToShortcut(s, this.DelegateShortcut);
                if (!DisableDelegateState)
                {
                    foreach (string option in Options)
                    {
                        // Cuts the first m_delegatePrefix.Length + 3 characters, which is the
                        // prefix plus its '_ac' or '_bd' tag when the delegate prefix is Prefix.
                        // Each option then listens to its own untagged name: Prefix + '_ac_row'
                        // becomes option + '_row'.
                        String prefix = s.Substring(0, m_delegatePrefix.Length + 3);
                        string stateSetShortcutName = s.ReplaceFirst(prefix, option);
                        ms_shortcuts.AttachToStateChange(stateSetShortcutName, this.DelegateState);
                    }
                }
            }
            SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;
            // The restored value takes the same path as a live flag press. With nothing stored the
            // a/b rows (flag 1) are selected, and a stored value that is not an integer string
            // makes Convert.ToInt32 throw.
            string delegateRestoreState = SessionHandler.GetSessionHandler().GetAttribute(m_delegateFlaggedSelectShortcut, "delegates");
            if (!String.IsNullOrEmpty(delegateRestoreState))
                SelectDelegateFlags(Convert.ToInt32(delegateRestoreState));
            else
                SelectDelegateFlags(1);
        }

        protected sealed override void HandleSelectDelegateFlags(object sender, ShortcutEventArgs e)
        {
            // Only int and string values select rows; null and any other type are ignored.
            if (e == null || e.Value == null) return;
            if (e.Value.GetType() == typeof(Int32) || e.Value.GetType() == typeof(Int32))
            {
                SelectDelegateFlags((Int32)e.Value);
            }
            else if (e.Value is string)
            {
                SelectDelegateFlags(Convert.ToInt32((string)e.Value));
            }
        }

        protected sealed override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            // All forwarded shortcuts sit between the switcher begin and finish triggers, and the
            // finish is sent even when no option matches.
            ms_shortcuts.TriggerShortcut(
                SWITCHER_BEGIN_CHANGES,
                new ShortcutEventArgs(SWITCHER_BEGIN_CHANGES, null),
                ShortcutProcessing.ProcessWhilePaused
                );

            if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
            {
                foreach (DelegateOption selectedOption in SelectedOptions)
                {
                    // Reads the two tag letters after the prefix and its underscore, for example
                    // 'ac' from Prefix + '_ac_row'. An option receives the shortcut when its
                    // prefix ends in either letter, so 'm1_a' and 'm1_c' both get '_ac' shortcuts.
                    char[] op = e.ShortcutName.Substring(m_delegatePrefix.Length + 1, 2).ToCharArray();
                    if (op.Any(ch => selectedOption.Prefix.EndsWith(ch.ToString())))
                    {
                        // Swaps prefix and tag for the option prefix: Prefix +
                        // '_bd_select_color_group' sent to option 'm1_d' becomes
                        // 'm1_d_select_color_group'.
                        String op_ = e.ShortcutName.Substring(0, m_delegatePrefix.Length + 3);
                        string del_shortcutName = e.ShortcutName.ReplaceFirst(op_, selectedOption.Prefix);
                        ShortcutEventArgs del_e = e.Clone();

                        // Picking the colour group a row already has sends -1 to that row instead,
                        // so repeating the choice clears it; other rows get the original value.
                        if (del_shortcutName.Contains("color_group"))
                        {
                            object state = Shortcuts.GetShortcuts().GetState(del_shortcutName);
                            if (state is int && e.Value is int && (int)state == (int)e.Value)
                                del_e.Value = -1;
                        }
                        
                        del_e.ShortcutName = del_shortcutName;
                        del_e.CreatedByDelegate = true;
                        e.Delegated = true;

                        ms_shortcuts.TriggerShortcut(
                            del_shortcutName,
                            del_e,
                            ShortcutProcessing.ProcessWhilePaused,
                            e.IsLogged
                        );
                    }
                }
            }

            ms_shortcuts.TriggerShortcut(
                SWITCHER_FINISH_CHANGES,
                new ShortcutEventArgs(SWITCHER_FINISH_CHANGES, null),
                ShortcutProcessing.ProcessWhilePaused
                );
        }

        protected sealed override void DelegateState(object sender, FeedbackEventArgs e)
        {
            if (!DisableDelegateState)
            {
                if (SelectedOptions.Count() > 0)
                {
                    string DelegateShortcut = e.ShortcutName;
                    foreach (DelegateOption p in SelectedOptions)
                    {
                        if (e.ShortcutName.StartsWith(p.Prefix))
                        {
                            bool IsPreviz = p.Prefix.StartsWith("previz");
                            // Strips the option's leading part, six characters for 'previz'
                            // prefixes and two otherwise, so 'm1_c_row_named_input' leaves
                            // '_c_row_named_input'. RowMapping turns that into
                            // '_rowtoggle_acbd_ac_row_named_input', giving
                            // 'm1_rowtoggle_acbd_ac_row_named_input'. Only named-input suffixes
                            // have entries, so row and colour-group feedback is not mirrored.
                            String temp = e.ShortcutName.Substring(IsPreviz ? 6 : 2);
                            string conv = string.Empty;
                            if (RowMapping.TryGetValue(temp, out conv))
                            {
                                DelegateShortcut = e.ShortcutName.Replace(temp, conv);
                                ms_shortcuts.SetState(DelegateShortcut, e.Value, null, true);
                            }
                            // The loop stops at the first selected option whose prefix starts the
                            // feedback name, whether or not its suffix was mapped.
                            break;
                        }
                    }
                }
            }
        }

        protected sealed override void SendStates()
        {
            // whichOne becomes 1 when the first and last a/b options are both selected, and 2 for
            // the c/d pair. It stays null when neither pair is fully selected, and when both are,
            // the key visited later wins. Each row needs at least one matching option, since
            // First() throws on an empty sequence.
            int? whichOne = null;
            foreach (var map in RowsDelegateMappings)
            {
                if(map.Key == 1){
                    var delegates = m_optionList.Where(opt => map.Value.Any(row => opt.Prefix.EndsWith(row)));
                    if(delegates.First().IsSelected && delegates.Last().IsSelected) whichOne = 1;
                }
                else if(map.Key == 2){
                    var delegates = m_optionList.Where(opt => map.Value.Any(row => opt.Prefix.EndsWith(row)));
                    if(delegates.First().IsSelected && delegates.Last().IsSelected) whichOne = 2;
                } else whichOne = -1;
            }
            // The flag state is what OnTCHDExit later saves, and the '|'-joined selected prefixes
            // become the delegate shortcut's state.
            ms_shortcuts.SetState(m_delegateFlaggedSelectShortcut, whichOne, "Delegate", true);
            ms_shortcuts.SetState(
                m_delegateShortcut, string.Join("|", SelectedPrefixes.ToArray()), "Delegate", true);

            foreach (var opt in SelectedOptions)
            {
                string converted = string.Empty;
                // For each selected option found in RowMapping2, the option's own
                // '_row_named_input' state is copied onto the matching tagged client shortcut, so
                // the delegate shows the input already set on that row. Null states are skipped.
                if (RowMapping2.TryGetValue(opt.Prefix, out converted))
                {
                    foreach (string sc in ClientShortcuts)
                    {
                        if (sc.Contains(converted) && sc.EndsWith("_named_input"))
                        {
                            string comparingShortcutBase = opt.Prefix + "_row_named_input";
                            var fb  = new FeedbackEventArgs();
                            fb.ShortcutName = sc;
                            fb.Value = ms_shortcuts.GetState(comparingShortcutBase);
                            fb.SenderName = "Delegate.SendStates";
                            if (fb.Value != null)
                            {
                                ms_shortcuts.SetState(fb.ShortcutName, fb.Value, fb.SenderName, true);
                            }

                        }
                    }
                }
            }
        }

        private void SelectOptionSolo(DelegateOption optionToSelect)
        {
            // Does nothing for an option that is not available; otherwise it becomes the only
            // selected option.
            if (!AvailableOptions.Contains(optionToSelect)) return;

            foreach (DelegateOption delOption in m_optionList)
            {
                if (delOption == optionToSelect)
                {
                    delOption.IsSelected = true;
                }
                else
                {
                    delOption.IsSelected = false;
                }
            }
        }

        public void SelectDelegate(int index)
        {
            if (Disabled) return;

            // ToList fixes the previous selection before the loop changes IsSelected, so
            // OnSelectionChanged receives both the before and after sets.
            IEnumerable<DelegateOption> old_opts = SelectedOptions.ToList();

            // Picking an 'empty' option leaves the selection untouched, while an index out of
            // range clears every option.
            if (index >= 0 && index < m_optionList.Count && m_optionList[index].Prefix.Contains("empty"))
                return;

            for (int i = 0; i < m_optionList.Count; i++)
            {
                m_optionList[i].IsSelected =
                        (index == i) &&
                        AvailableOptions.Contains(m_optionList[i]);
                // Only the option at index can become selected here. For a single-select option,
                // SelectOptionSolo also clears the later entries and the loop stops.
                if (m_optionList[i].IsSelected && !m_optionList[i].CanBeMultiSelected)
                {
                    SelectOptionSolo(m_optionList[i]);
                    break;
                }
            }

            IEnumerable<DelegateOption> new_opts = SelectedOptions;
            SendStates();
            OnSelectionChanged(old_opts, new_opts);
        }

        public void SelectDelegateFlags(long flags)
        {
            // A zero flag and the disabled state both leave the selection unchanged.
            if (flags == 0)
                return;
            if (Disabled) return;

            IEnumerable<DelegateOption> old_opts = SelectedOptions.ToList();
            bool anySelected = false;
            // Guard pass: the method goes on only if some available, non-'empty' option sits at a
            // bit position set in flags. Here bit idx is tested against option index idx, so flags
            // 2 needs option 1 to qualify.
            for (int idx = 0; idx < m_optionList.Count; ++idx)
            {
                if (!AvailableOptions.Contains(m_optionList[idx]))
                    continue;
                int mask = (int)Math.Pow(2, idx);
                if ((flags & mask) == mask && !m_optionList[idx].Prefix.Contains("empty"))
                {
                    anySelected = true;
                    break;
                }
            }
            if (anySelected)
            {
                // Only bits 0 and 1 (masks 1 and 2) are applied, and each rewrites IsSelected of
                // every available option to match that row's endings. With flags 3 the mask 2 pass
                // runs last, so the c/d options end up selected and a/b cleared.
                for (int j = 0; j < 2; ++j)
                {
                    for (int i = 0; i < m_optionList.Count; ++i)
                    {
                        if (!AvailableOptions.Contains(m_optionList[i]))
                            continue;
                        int mask = (int)Math.Pow(2, j);
                        List<string> op;
                        if ((flags & mask) == mask) {
                            if(RowsDelegateMappings.TryGetValue(mask, out op))
                                m_optionList[i].IsSelected = op.Any((del) => m_optionList[i].Prefix.EndsWith(del)) && !m_optionList[i].Prefix.Contains("empty");
                        }
                    }
                }

                IEnumerable<DelegateOption> new_opts = SelectedOptions;
                SendStates();
                OnSelectionChanged(old_opts, new_opts);
            }
        }

        private void OnTCHDExit(object sender, EventArgs e)
        {
            // Nothing is saved without a running application or in the designer.
            if (Application.Current == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow)) return;

            object state =
                ms_shortcuts.GetState(m_delegateFlaggedSelectShortcut);
            // Only an int flag is stored. A null flag, which SendStates sets when no row pair is
            // fully selected, saves nothing.
            if (state is Int32)
            {
                var value = (Int32)state;
                SessionHandler.GetSessionHandler().SetAttribute(m_delegateFlaggedSelectShortcut, value.ToString(), "delegates", false);
            }
        }
    }
}
