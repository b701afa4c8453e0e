/*
 * Fans shortcuts out from a generic delegate prefix to one or more selected option prefixes, and
 * folds the options' states back into a single delegate state. A derived class supplies Options
 * and ClientShortcuts and calls Init. Init subscribes the selection shortcut, the flags shortcut,
 * every client shortcut and, for each option, the matching state changes, then restores the last
 * selection from the session. A new selection arrives as a '|'-joined prefix string, an index or a
 * bit mask. Each path updates IsSelected on the option list, publishes it through SendStates and
 * raises SelectionChanged. On session exit the rotary index or the flags state is written back.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Reflection;// to use BindingFlags
using Microsoft.Win32;
using System.Collections; // for IDictionary
using System.ComponentModel;


namespace Components.UI.Shortcuts
{
    /// <summary>
    /// Base class for delegates
    /// </summary>
    public abstract class Delegate
    {
        /// <summary>
        /// Shared by every Delegate instance and taken from Shortcuts.GetShortcuts() when the class
        /// is first initialized.
        /// </summary>
        protected static Shortcuts ms_shortcuts = Shortcuts.GetShortcuts();
        /// <summary>
        /// Both names are triggered immediately and unlogged, one before and one after
        /// DelegateShortcut fans a shortcut out, so the per-option triggers sit between them.
        /// </summary>
        public static readonly string SWITCHER_BEGIN_CHANGES = "switcher_begin_changes";
        public static readonly string SWITCHER_FINISH_CHANGES = "switcher_finish_and_send_changes";

        /// <summary>
        /// Prefixes of the options. Duplicates are skipped when the option list is built, so a flag
        /// bit or index refers to the option list, not to this array.
        /// </summary>
        public abstract string[] Options
        {
            get;
        }

        /// <summary>
        /// Shortcut names that contain the delegate prefix; each one is forwarded to the selected
        /// options by swapping that prefix for the option's prefix.
        /// </summary>
        public abstract string[] ClientShortcuts
        {
            get;
        }

        /// <summary>
        /// Options listed here are left out of AvailableOptions and SelectDefaultOption.
        /// </summary>
        public virtual string[] DisabledOptions
        {
            get { return new string[] { }; }
        }

        /// <summary>
        /// Entries are compared with lower-cased prefixes when options are added, so they only
        /// match if written in lower case. A matching option gets CanBeMultiSelected = false.
        /// </summary>
        public virtual string[] ExcludeFromMultiSelect
        {
            get { return new string[] { }; }
        }

        public virtual void HandlePreviewRowChanged(string newPreviewColumnName) { }


        public event EventHandler<DelegateSelectionChangedArgs> SelectionChanged;

        /// <summary>
        /// When true, the Select methods return without changes, and SendStates publishes flags 0
        /// and the selection "none".
        /// </summary>
        protected bool Disabled = false;

        /// <summary>
        /// When true, Init skips the per-option state subscriptions and DelegateState does nothing.
        /// </summary>
        public virtual bool DisableDelegateState { get { return false; } }

        #region Delegate Index Methods
        /// <summary>
        /// IsRotary, whether this delegate is a default rotary switcher
        /// </summary>
        public bool IsRotary { get; private set; } = false;

        /// <summary>
        /// Position of a rotary delegate. HandleSelectDelegate advances it and OnTCHDExit saves it
        /// in place of flags; SelectDelegate(int) does not update it.
        /// </summary>
        public int RotaryIndex { get; protected set; }


        #endregion // Delegate Index Methods

        #region Class methods
        protected Delegate(string delegatePrefix, string delegateShortcut)
            : this(delegatePrefix, delegateShortcut, false)
        {
        }
        /// <summary>
        /// The order here defines both the bit used for an option in the flags state and the index
        /// used by SelectDelegate(int).
        /// </summary>
        protected List<DelegateOption> m_optionList = new List<DelegateOption>();
        /// <summary>
        /// The constructors only store the names. Subscriptions and session restore happen when the
        /// derived class calls Init.
        /// </summary>
        protected Delegate(string delegatePrefix, string delegateShortcut, bool isRotary)
        {
            m_delegatePrefix = delegatePrefix;
            m_delegateShortcut = delegateShortcut;
            IsRotary = isRotary;
        }

        /// <summary>
        /// Attach shortcut handlers
        /// </summary>
        protected void Init()
        {
            // This shortcut carries a '|'-joined prefix list; for a rotary delegate it only steps
            // to the next option.
            ms_shortcuts.AttachToShortcut(m_delegateShortcut, HandleSelectDelegate);
            // The '_add_selection' variant is optional. If it exists, it reuses
            // HandleSelectDelegate, which tells the two apart by the name's suffix.
            var ap = Shortcuts.GetShortcuts().FindShortcutHandlerPair(m_delegateShortcut + "_add_selection", true);
            if (ap != null)
                ap.AttachToShortcut(HandleSelectDelegate);

            m_delegateFlaggedSelectShortcut = m_delegateShortcut + "_flags";

            // Rotary delegates persist an index, so they never listen to the flags shortcut.
            if (IsRotary == false)
                ms_shortcuts.AttachToShortcut(m_delegateFlaggedSelectShortcut, HandleSelectDelegateFlags);

            // The option list must be filled before the loop below and before the session restore,
            // because the selection methods and SendStates read it.
            AddDelegateOptions(Options);

            foreach (var clientShortcutPrefix in ClientShortcuts.Distinct())
            {
                ms_shortcuts.AttachToShortcut(clientShortcutPrefix, DelegateShortcut);

                if (!DisableDelegateState)
                {
                    foreach (var option in Options)
                    {
                        // For example, client "cam_zoom" with delegate prefix "cam" and option "a"
                        // gives "a_zoom", whose state changes are folded back by DelegateState.
                        var client = clientShortcutPrefix.ReplaceFirst(m_delegatePrefix, option);
                        ms_shortcuts.AttachToStateChange(client, DelegateState);
                    }
                }
            }

            Components.UI.Config.SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;

            {
                if (IsRotary)
                {
                    int savedIndex;
                    // The rotary index is stored as text under the flags shortcut name. Missing or
                    // unparsable text selects option 0.
                    if (int.TryParse(Components.UI.Config.SessionHandler.GetSessionHandler().GetAttribute(m_delegateFlaggedSelectShortcut, "delegates"), out savedIndex))
                    {
                        // A saved index outside the current range falls back to 0; for example, 5
                        // with three options gives 0.
                        var index = savedIndex >= 0 && savedIndex < Options.Length ? savedIndex : 0;
                        RotaryIndex = index;
                        SelectDelegate(index);
                    }
                    else
                    {
                        SelectDelegate(0);
                    }
                }
                else
                {
                    // The flags mask is stored as text, and missing text selects the default
                    // option. A saved "0" selects nothing, because SelectDelegateFlags ignores
                    // zero. Convert.ToInt64 throws on text that is not a number.
                    var flags = Components.UI.Config.SessionHandler.GetSessionHandler().GetAttribute(m_delegateFlaggedSelectShortcut, "delegates");
                    if (!string.IsNullOrEmpty(flags))
                        SelectDelegateFlags(Convert.ToInt64(flags));
                    else
                        SelectDefaultOption();
                }
            }
        }

        /// <summary>
        /// Save Session
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTCHDExit(object sender, EventArgs e)
        {
            // Nothing is saved without a running application and main window, or in the designer.
            if (System.Windows.Application.Current == null || System.Windows.Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(System.Windows.Application.Current.MainWindow))
            {
                return;
            }

            if (IsRotary)
            {
                Components.UI.Config.SessionHandler.GetSessionHandler().SetAttribute(m_delegateFlaggedSelectShortcut, RotaryIndex.ToString(), "delegates");
            }
            else
            {
                // The flags state may come back as int or long. Any other type, including null,
                // saves nothing.
                var stateo = ms_shortcuts.GetState(m_delegateFlaggedSelectShortcut);

                if (stateo is int)
                {
                    int flags = (int)stateo;
                    Components.UI.Config.SessionHandler.GetSessionHandler().SetAttribute(m_delegateFlaggedSelectShortcut, flags.ToString(), "delegates");
                }
                else if (stateo is long)
                {
                    long flags = (long)stateo;
                    Components.UI.Config.SessionHandler.GetSessionHandler().SetAttribute(m_delegateFlaggedSelectShortcut, flags.ToString(), "delegates");
                }
            }
        }

        public void AddShortcut(string shortcut)
        {
        }

        /// <summary>
        /// The duplicate check compares the lower-cased prefix with the stored prefixes exactly,
        /// while the new option keeps the prefix as passed in.
        /// </summary>
        public void AddDelegateOption(string prefix)
        {
            if (ContainsPrefix(prefix.ToLower()))
                return;
            DelegateOption option = new DelegateOption(prefix);
            if (ExcludeFromMultiSelect.Contains(prefix.ToLower()))
                option.CanBeMultiSelected = false;
            m_optionList.Add(option);
        }

        /// <summary>
        /// Applies the rules of AddDelegateOption to each prefix in order. A skipped duplicate
        /// takes no position, so later options move down one bit.
        /// </summary>
        public void AddDelegateOptions(string[] prefixes)
        {
            foreach (var prefix in prefixes)
            {
                if (!ContainsPrefix(prefix.ToLower()))
                {
                    DelegateOption option = new DelegateOption(prefix);
                    if (ExcludeFromMultiSelect.Contains(prefix.ToLower()))
                        option.CanBeMultiSelected = false;
                    m_optionList.Add(option);
                }
            }
        }

        /// <summary>
        /// Selects the available options named in a '|'-joined list; for example, "a|c" selects a
        /// and c out of a, b and c. The selection is only rewritten if at least one available
        /// prefix appears. Otherwise, including for null or empty text, it stays as it was, but
        /// states are still sent and SelectionChanged is still raised. Disabled options keep their
        /// IsSelected value.
        /// </summary>
        public void SelectDelegate(string selectionString)
        {
            if (Disabled)
                return;

            // This compares the whole string, so "a|b" is not rejected when b is disabled; b is
            // simply not among AvailableOptions.
            if (DisabledOptions.Contains(selectionString))
                return;

            // Copied with ToList because SelectedOptions is lazy and would otherwise already show
            // the new selection.
            var oldSelection = SelectedOptions.ToList();

            bool changes = false;

            if (!string.IsNullOrEmpty(selectionString))
            {
                foreach (DelegateOption option in AvailableOptions)
                {
                    if (selectionString.Split('|').Contains(option.Prefix))
                        changes = true;
                }

                if (changes)
                {
                    foreach (DelegateOption option in AvailableOptions)
                    {
                        option.IsSelected = selectionString.Split('|').Contains(option.Prefix);

                        // The first selected option that cannot be multi-selected wins.
                        // SelectOptionSolo clears every other option, and the break keeps later
                        // prefixes from being selected.
                        if (option.IsSelected && !option.CanBeMultiSelected)
                        {
                            SelectOptionSolo(option);
                            break;
                        }
                    }
                }
            }

            var newSelection = SelectedOptions;
            SendStates();

            OnSelectionChanged(oldSelection, newSelection);
        }

        /// <summary>
        /// Selects at most the option at index and clears all others, disabled ones included. An
        /// out-of-range or disabled index clears the whole selection. An in-range option whose
        /// prefix contains "empty" leaves the selection untouched.
        /// </summary>
        public void SelectDelegate(int index)
        {
            if (Disabled)
                return;

            var oldSelection = SelectedOptions.ToList();
            if (0 <= index && index < m_optionList.Count)
            {
                if (m_optionList[index].Prefix.Contains("empty"))
                    return;
            }
            for (int i = 0; i < m_optionList.Count(); i++)
            {
                m_optionList[i].IsSelected = (index == i && AvailableOptions.Contains(m_optionList[i]));
                if (m_optionList[i].IsSelected && !m_optionList[i].CanBeMultiSelected)
                {
                    SelectOptionSolo(m_optionList[i]);
                    break;
                }
            }

            var newSelection = SelectedOptions;
            SendStates();
            OnSelectionChanged(oldSelection, newSelection);
        }

        /// <summary>
        /// Bit i of flags selects m_optionList[i]; for example, 5 (binary 101) selects options 0
        /// and 2. Bits for disabled options and for prefixes containing "empty" are ignored. If no
        /// usable bit is set, nothing changes, and unlike the other Select methods no states are
        /// sent and no event is raised. Disabled options keep their IsSelected value.
        /// </summary>
        public virtual void SelectDelegateFlags(long flags)
        {
            // Zero is ignored, so a received or restored 0 never clears the selection.
            if (flags == 0)
                return;
            if (Disabled)
                return;
            var oldSelection = SelectedOptions.ToList();

            bool changes = false;

            for (int i = 0; i < m_optionList.Count; i++)
            {
                if (AvailableOptions.Contains(m_optionList[i]))
                {
                    long delegateFlag = (long)Math.Pow(2, i);

                    if ((flags & delegateFlag) == delegateFlag && !m_optionList[i].Prefix.Contains("empty"))//to check if there is a change between old and new values
                    {
                        changes = true;
                        break;
                    }
                }
            }//choose option based on flag

            if (changes)
            {
                for (int i = 0; i < m_optionList.Count; i++)
                {
                    if (AvailableOptions.Contains(m_optionList[i]))
                    {
                        long delegateFlag = (long)Math.Pow(2, i);

                        m_optionList[i].IsSelected = ((flags & delegateFlag) == delegateFlag && !m_optionList[i].Prefix.Contains("empty"));
                        if (m_optionList[i].IsSelected && !m_optionList[i].CanBeMultiSelected)
                        {
                            SelectOptionSolo(m_optionList[i]);
                            break;
                        }
                    }
                }

                var newSelection = SelectedOptions;
                SendStates();
                OnSelectionChanged(oldSelection, newSelection);
            }
        }

        /// <summary>
        /// NewSelection is the lazy SelectedOptions sequence, so a handler that enumerates it later
        /// sees the selection at that moment, while OldSelection is a fixed copy.
        /// </summary>
        protected virtual void OnSelectionChanged(IEnumerable<DelegateOption> oldSelection, IEnumerable<DelegateOption> newSelection)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, new DelegateSelectionChangedArgs(oldSelection, newSelection));
        }

        /// <summary>
        /// Does nothing for a disabled option. Otherwise it clears every option in the list,
        /// disabled ones included, except the given one.
        /// </summary>
        private void SelectOptionSolo(DelegateOption optionToSelect)
        {
            if (!AvailableOptions.Contains(optionToSelect))
                return;

            foreach (DelegateOption option in m_optionList)
            {
                if (option == optionToSelect)
                    option.IsSelected = true;
                else
                    option.IsSelected = false;
            }
        }

        public IEnumerable<string> SelectedPrefixes
        {
            get
            {
                foreach (var option in m_optionList)
                    if (option.IsSelected)
                        yield return option.Prefix;
            }
        }

        public IEnumerable<DelegateOption> SelectedOptions
        {
            get
            {
                foreach (var option in m_optionList)
                    if (option.IsSelected)
                        yield return option;
            }
        }

        /// <summary>
        /// Only names that start with the delegate prefix plus the '_' separator are forwarded.
        /// Each selected option gets its own clone with the prefix swapped and CreatedByDelegate
        /// set, and the incoming event is marked Delegated. With no selection, only the begin and
        /// finish shortcuts fire.
        /// </summary>
        protected virtual void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            //Makes sure all Changes happen in the same frame
            ms_shortcuts.TriggerShortcut(SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(SWITCHER_BEGIN_CHANGES, null), ShortcutProcessing.Immediate, false);

            if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
            {
                foreach (var selectedOption in SelectedOptions)
                {
                    var newPrefix = e.ShortcutName.ReplaceFirst(m_delegatePrefix, selectedOption.Prefix);

                    var newE = e.Clone();
                    newE.ShortcutName = newPrefix;
                    newE.CreatedByDelegate = true;
                    e.Delegated = true;
                    // Passes the incoming event's IsLogged in the position where the begin and
                    // finish calls pass false.
                    ms_shortcuts.TriggerShortcut(newPrefix, newE, ShortcutProcessing.Immediate, e.IsLogged);
                }
            }

            //Makes sure all Changes occur in the same frame
            ms_shortcuts.TriggerShortcut(SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(SWITCHER_FINISH_CHANGES, null), ShortcutProcessing.Immediate, false);
        }

        /// <summary>
        /// Maps an option's state change back to the delegate-prefixed name and publishes one
        /// combined value. That value is the shared state if all selected options agree; otherwise
        /// it is -1 for int states, "" for string states and null for other types. For example,
        /// with a and b selected, a_zoom = 2 and b_zoom = 2 give cam_zoom = 2, while b_zoom = 3
        /// gives -1.
        /// </summary>
        protected virtual void DelegateState(object sender, FeedbackEventArgs e)
        {
            if (DisableDelegateState == false && SelectedOptions.Count() > 0)
            {
                var delegatedShortcutPrefix = e.ShortcutName;
                foreach (var option in SelectedOptions)
                {
                    // If several selected prefixes match, the last one in option-list order
                    // decides the mapped name.
                    if (e.ShortcutName.StartsWith(option.Prefix))
                        delegatedShortcutPrefix = e.ShortcutName.ReplaceFirst(option.Prefix, m_delegatePrefix);
                }

                // An unchanged name means the state did not come from a selected option, so it is
                // ignored.
                if (delegatedShortcutPrefix != e.ShortcutName)
                {
                    bool theyAreAllTheSame = true;
                    object ourValue = null;
                    foreach (var option in SelectedOptions)
                    {
                        var client = delegatedShortcutPrefix.ReplaceFirst(m_delegatePrefix, option.Prefix);

                        // A null state is not kept as the reference, so the first non-null state
                        // becomes the value the others are compared with.
                        if (ourValue == null)
                            ourValue = ms_shortcuts.GetState(client);
                        else if (!ourValue.Equals(ms_shortcuts.GetState(client)))
                        {
                            theyAreAllTheSame = false;
                            break;
                        }
                    }

                    var sp = sender as ShortcutHandlerPair;

                    object defaultValueForInitialState = null;
                    if (ourValue is int)
                        defaultValueForInitialState = -1;
                    else if (ourValue is string)
                        defaultValueForInitialState = "";
                    // The forced-update flag comes from the sender when it is a
                    // ShortcutHandlerPair, and is false otherwise.
                    ms_shortcuts.SetState(delegatedShortcutPrefix, theyAreAllTheSame ? ourValue : defaultValueForInitialState, null, sp != null ? sp.IsForcedUpdate : false);
                }
            }
        }


        private void HandleSelectDelegate(object sender, ShortcutEventArgs e)
        {
            if (e.ShortcutName.EndsWith("_add_selection"))
            {
                // Adding only works when the current delegate state is a string. For example,
                // value "c" with state "a" selects "c|a"; with an empty state the value alone is
                // used.
                if (ms_shortcuts.GetState(m_delegateShortcut) is string)
                {
                    string existingSelection = (string)ms_shortcuts.GetState(m_delegateShortcut);
                    string newSelection = (string)e.Value;
                    if (!string.IsNullOrEmpty(existingSelection))
                        newSelection = newSelection + "|" + existingSelection;
                    this.SelectDelegate(newSelection);
                }
            }
            else
            {
                if (IsRotary)
                {
                    // Rotary delegates ignore the event value and step forward, wrapping at the
                    // end; with three options, index 2 goes to 0.
                    var newIndex = RotaryIndex + 1;
                    if (newIndex >= Options.Length)
                        newIndex = 0;
                    RotaryIndex = newIndex;
                    this.SelectDelegate(newIndex);
                }
                else
                {
                    // The value is cast to string, so this shortcut is expected to carry a
                    // '|'-joined prefix list.
                    this.SelectDelegate((string)e.Value);
                }
            }
        }

        /// <summary>
        /// Accepts int, long or numeric text, and ignores values of any other type. Convert.ToInt64
        /// throws on text that is not a number.
        /// </summary>
        protected virtual void HandleSelectDelegateFlags(object sender, ShortcutEventArgs e)
        {
            if (e == null || e.Value == null)
                return;
            else if (e.Value.GetType() == typeof(int) || e.Value.GetType() == typeof(int))
            {
                SelectDelegateFlags(Convert.ToInt64(e.Value));
            }
            else if (e.Value.GetType() == typeof(long))
            {
                SelectDelegateFlags((long)e.Value);
            }
            else if (e.Value is string)
            {
                SelectDelegateFlags(Convert.ToInt64((string)e.Value));
            }
        }

        /// <summary>
        /// Picks the first option not listed in DisabledOptions. If every option is disabled,
        /// nothing is selected.
        /// </summary>
        protected virtual void SelectDefaultOption()
        {
            foreach (var option in m_optionList)
            {
                if (!DisabledOptions.Contains(option.Prefix))
                {
                    this.SelectDelegate(option.Prefix);
                    return;
                }
            }
        }

        /// <summary>
        /// Publishes the selection in two forms: a bit mask on the flags shortcut (options 0 and 2
        /// give 1 + 4 = 5) and the '|'-joined prefixes on the delegate shortcut, such as "a|c". It
        /// then re-folds the client states through DelegateState, so the delegate-prefixed states
        /// follow the new selection at once.
        /// </summary>
        protected virtual void SendStates()
        {
            if (Disabled)
            {
                ms_shortcuts.SetState(m_delegateFlaggedSelectShortcut, 0);
                ms_shortcuts.SetState(m_delegateShortcut, "none");
                return;
            }

            long flags = 0;

            for (int i = 0; i < m_optionList.Count(); i++)
            {
                if (m_optionList[i].IsSelected)
                {
                    flags += (long)Math.Pow(2, i);// Increasing amounts of 1, 2, 4, 8, 16, 32, etc.
                }
            }

            if (flags == long.MinValue || flags == long.MaxValue)
                return;

            ms_shortcuts.SetState(m_delegateFlaggedSelectShortcut, flags, "Delegate", true);
            ms_shortcuts.SetState(m_delegateShortcut, string.Join("|", this.SelectedPrefixes.ToArray()), "Delegate", true);

            if (SelectedOptions.Count() > 0)
            {
                foreach (var clientShortcutPrefix in ClientShortcuts)
                {
                    // Only the first selected option supplies the triggering state; DelegateState
                    // still compares all selected options.
                    var client = clientShortcutPrefix.ReplaceFirst(m_delegatePrefix, this.SelectedOptions.First().Prefix);
                    FeedbackEventArgs args = new FeedbackEventArgs();
                    args.Value = ms_shortcuts.GetState(client);
                    // Clients that have no state for that option are skipped.
                    if (args.Value != null)
                    {
                        args.ShortcutName = client;
                        args.SenderName = "Delegate.SendStates";
                        DelegateState(this, args);
                    }
                }
            }
        }

        protected DelegateOption GetDelegateOption(string prefix)
        {
            foreach (var option in m_optionList)
            {
                if (option.Prefix == prefix)
                    return option;
            }
            return null;
        }

        /// <summary>
        /// Uses an exact, case-sensitive comparison.
        /// </summary>
        protected bool ContainsPrefix(string prefix)
        {
            foreach (var option in m_optionList)
            {
                if (option.Prefix == prefix)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Built anew on each read, in option-list order, so its indexes differ from option-list
        /// indexes once an option is disabled.
        /// </summary>
        protected List<DelegateOption> AvailableOptions
        {
            get
            {
                return m_optionList.Where(o => DisabledOptions.Contains(o.Prefix) == false).ToList();
            }
        }
        #endregion

        #region Class privates
        protected string m_delegatePrefix;
        protected string m_delegateShortcut;
        protected string m_delegateFlaggedSelectShortcut;
        #endregion
    }

    public static class DelegateStringExtension
    {
        /// <summary>
        /// 처음나오는 부분문자열을 대체 문자열로 대체.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public static string ReplaceFirst(this string str, string oldValue, string newValue)
        {
            // Only the first occurrence is replaced; for example, ReplaceFirst("cam_zoom_cam",
            // "cam", "a") gives "a_zoom_cam". Without a match the string is returned unchanged.
            // string.IndexOf(string) compares culture-sensitively.
            int index = str.IndexOf(oldValue);

            if (index < 0) return str;

            return str.Substring(0, index) + newValue + str.Substring(index + oldValue.Length);
        }

        /// <summary>
        /// The <see cref="String.StartsWith(String)"/> method can cause issues if the Options include "categories" as it 
        /// will return true for "categories2_frame_on/off".  This was not the case before as all the shortcut strings were
        /// built using the postfix "_".  This is fine when you have longer options like "long_frame_cat_" but much easier to 
        /// deal with short names like "cat".  <br></br>
        /// Unfortunately this function <see cref="StartsWithPrefix(String, String)"/> is confusing as the string is the Prefix but the Prefix is the options passed in as paramter!
        /// This means we can no longer have spaces in our option prefixes.
        /// </summary>
        /// <param name="str">The shortcut string we want to check </param>
        /// <param name="prefixArg">The delegate prefix, sort of.</param>
        /// <returns>Returns true if the <see cref="str"/> argument begins with the <see cref="prefixArg"/>.</returns>
        public static bool StartsWithPrefix(this string str, string prefixArg)
        {
            var prefix = prefixArg;

            //append the separator if the prefix has none
            if (!prefix.Contains('_'))
            {
                // A prefix that already contains '_' anywhere, such as "long_cat", gets no
                // separator, so "long_category" still starts with it.
                prefix += "_";
            }

            return str.StartsWith(prefix);
        }
    }

    /// <summary>
    /// New options start unselected and multi-selectable. Delegate sets IsSelected, and sets
    /// CanBeMultiSelected for ExcludeFromMultiSelect entries.
    /// </summary>
    public class DelegateOption
    {
        public DelegateOption(string prefix)
        {
            this.Prefix = prefix;
            this.IsSelected = false;
            this.CanBeMultiSelected = true;
        }

        public string Prefix
        {
            get;
            set;
        }

        public bool IsSelected
        {
            get;
            set;
        }

        public bool CanBeMultiSelected
        {
            get;
            set;
        }
    }

    public class DelegateSelectionChangedArgs : EventArgs
    {
        public DelegateSelectionChangedArgs(IEnumerable<DelegateOption> oldSelection, IEnumerable<DelegateOption> newSelection)
        {
            OldSelection = oldSelection;
            NewSelection = newSelection;
        }

        public IEnumerable<DelegateOption> OldSelection
        {
            get;
            set;
        }

        public IEnumerable<DelegateOption> NewSelection
        {
            get;
            set;
        }
    }
}
