/*
 * Spreads transition shortcuts sent to one delegate prefix across the layers currently selected in
 * it (the main layer, DSK layers, fade-to-black, background) and keeps a T-bar position for each
 * layer. DelegateShortcut is the entry point: under a static lock it brackets each incoming
 * shortcut with begin/finish change shortcuts, then routes it by name to the T-bar handlers, the
 * effect and speed lineup helpers, or the base class. The T-bar handlers clamp positions to 0–100
 * and mirror them for layers that run reversed or flipped. They store the result in m_TbarStates,
 * send value/100 to each layer's "_value" macro and pass the batch to SwitcherViewModel.SetTBar
 * when one is assigned. State-change handlers wired in the constructor keep each layer's
 * direction, take flag and sync flag current, and SetTBarLights shows the main layer's sync state
 * on the top/bottom T-bar lights. IsBackground and IsZoom read the assigned SwitcherViewModel and
 * are false for every layer until one is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Framework.UI;
using Components.UI.Switcher.Interfaces.Constants;
using Delegate = Components.UI.Shortcuts.Delegate;

namespace Modules.UI
{
	public sealed class TransitionDelegate : Delegate, IDisposable
	{
		/// <summary>
		/// Flipped by Main_MEs_DelegateChanged each time the "main_mes_delegate" shortcut fires.
		/// </summary>
		private bool _isMEsOn = false;
		/// <summary>
		/// Last fade-to-black value recorded by CheckFTB; it is double.MinValue when that value was
		/// neither a double nor a non-empty string.
		/// </summary>
		private double m_LastFTBValue = 0d;
		/// <summary>
		/// Created at the end of the constructor to set a blink state on a shortcut, and disposed
		/// only through Dispose(true).
		/// </summary>
		private DeferAction<string, bool> _deferBlinkingFTB;
		/// <summary>
		/// When true, DelegateShortcut returns at once, so this instance delegates no shortcuts at
		/// all.
		/// </summary>
		private bool _IsStripe;

        /// <summary>
        /// LineupSpeedCycle appends these to each layer prefix to name that layer's speed-preset
        /// shortcuts, for example a layer prefix plus "_medium".
        /// </summary>
        private static readonly string SlowSuffix = "_slow";
        private static readonly string MediumSuffix = "_medium";
        private static readonly string FastSuffix = "_fast";
        /// <summary>
        /// Replaces the delegate prefix in the reverse-toggle name, so with prefix "main" the
        /// toggle is re-sent as "background_transition_toggle_reverse".
        /// </summary>
        private static readonly string LayerWithReverse = "background";
        /// <summary>
        /// Positions are kept on a 0–100 scale in which 0 is the top (TBarTopMessage goes to
        /// MIN_TBAR_VALUE). Values from outside are on a 0–1 scale and are multiplied by
        /// TBAR_FACTOR, so 0.25 becomes 25.
        /// </summary>
        private static readonly double MAX_TBAR_VALUE = 100.0;
        private static readonly double MID_TBAR_VALUE = 50.0;
        private static readonly double MIN_TBAR_VALUE = 0.0;
        /// <summary>
        /// Slack used by ProcessSurfaceTBarValue: a stored position up to 0.1 outside the span the
        /// lever just swept still counts as inside it.
        /// </summary>
        private static readonly double SYNC_TOLERANCE = 0.1;
        /// <summary>
        /// Step sizes on the 0–100 scale. "Up" shortcuts pass the negative step because up moves
        /// toward 0.
        /// </summary>
        private static readonly double LARGE_TBAR_CHANGE = 5.0;
        private static readonly double SMALL_TBAR_CHANGE = 1.0;
        private static readonly double TBAR_FACTOR = 100.0;
        /// <summary>
        /// LineupSpeed leaves out any layer whose adjusted speed is more than this far from the
        /// first layer's adjusted speed.
        /// </summary>
        private static readonly double SPEED_SNAP_DISTANCE = 0.066;
        /// <summary>
        /// Indexed by layer position in option order. Slot 0 is the Tbar layer, which IsBackground
        /// or IsZoom report depending on pane mode; slots 1–4 are overlays and slot 5 is
        /// fade-to-black. This matches the slot order of DirectionShortcuts.
        /// </summary>
        private static readonly TransitionType[] TransitionTypes = new TransitionType[]
        {
            TransitionType.Tbar,
            TransitionType.OverlayTransition,
            TransitionType.OverlayTransition,
            TransitionType.OverlayTransition,
            TransitionType.OverlayTransition,
            TransitionType.FadeToBlack
        };
        private bool _Disposed = false;
        /// <summary>
        /// Full option names in layer order. m_TbarStates, m_AutoStates and the base m_optionList
        /// are all walked with the same index, so their order must match.
        /// </summary>
        private string[] m_TransitionOptions = null;
        private string m_Prefix;
        public string Prefix { get { return m_Prefix; } }
        public string[] TransitionOptions { get { return m_TransitionOptions; } }
        private ISwitcherViewModel m_SwitcherViewModel = null;
        /// <summary>
        /// One state per option: stored position (TbarValue), last surface position
        /// (LastValueSent), position reported by the UI (UiValue), Flip and OutOfSync.
        /// </summary>
        private TBarState[] m_TbarStates = null;
        private bool[] m_AutoStates = null;
        /// <summary>
        /// Static, so DelegateShortcut calls on every instance of this class are serialized against
        /// each other.
        /// </summary>
        private static object m_LockObject = new object();
        /// <summary>
        /// Set by the first surface T-bar message, which seeds Flip for all layers; later messages
        /// leave that seeding alone.
        /// </summary>
        private bool m_ProcessedFirstSurfaceMessage = false;

        /// <summary>
        /// Each message property is the delegate prefix plus a fixed suffix. DelegateShortcut
        /// matches incoming names against them, and ReplaceFirst swaps the prefix for a layer's own
        /// prefix to build that layer's shortcut.
        /// </summary>
        public string TransitionShortcutSelect
        {
            get { return Prefix + "_delegate"; }
        }

        public string TBarMessage
        {
            get { return Prefix + "_value"; }
        }
        public string TBarHalfwayMessage
        {
            get { return Prefix + "_goto_halfway"; }
        }
        public string TBarTopMessage
        {
            get { return Prefix + "_goto_top"; }
        }
        public string TBarUpMessage
        {
            get { return Prefix + "_up"; }
        }
        public string TBarUpFastMessage
        {
            get { return Prefix + "_up_fast"; }
        }
        public string TBarDownMessage
        {
            get { return Prefix + "_down"; }
        }
        public string TBarDownFastMessage
        {
            get { return Prefix + "_down_fast"; }
        }
        public string TBarAutoWithBackgroundMessage
        {
            get { return Prefix + "_auto_with_background"; }
        }
        public string TBarTakeWithBackgroundMessage
        {
            get { return Prefix + "_take_with_background"; }
        }
        public string TBarAutoMessage
        {
            get { return Prefix + "_auto"; }
        }
        public string TBarPreviewAutoMessage
        {
            get { return Prefix + "_preview_auto"; }
        }
        public string TBarTakeMessage
        {
            get { return Prefix + "_take"; }
        }
        public string TBarReversedAutoMessage
        {
            get { return Prefix + "_reversed_auto"; }
        }


        public string SelectPreviousMessage
        {
            get { return Prefix + "_select_prev"; }
        }

        public string SelectNextMessage
        {
            get { return Prefix + "_select_next"; }
        }

        public string SwitchTransitionMessage
        {
            get { return Prefix + "_switch_transition"; }
        }


        public string AdjustSpeedMessage
        {
            get { return Prefix + "_adjust_speed"; }
        }

        public string NextSpeedPresetMessage
        {
            get { return Prefix + "_speed_next_preset"; }
        }

        public string SelectedIndexMessage
        {
            get { return Prefix + "_select_index"; }
        }

        public string ReverseToggleShortcut
        {
            get { return Prefix + "_transition_toggle_reverse"; }
        }
        public string FtbValueShortcut
        {
            get { return Prefix + "_ftb_value"; }
        }
        /// <summary>
        /// Slot i names the direction state that GetDirection reads for layer i. Slot 0 holds
        /// "NONE" for the Tbar layer. A new array is built on every access.
        /// </summary>
        public string[] DirectionShortcuts
        {
            get
            {
                return new string[]
                {
                    "NONE",
					m_Prefix + "_dsk1_direction",
                    m_Prefix + "_dsk2_direction",
                    m_Prefix + "_dsk3_direction",
					m_Prefix + "_dsk4_direction",
                    m_Prefix + "_ftb_direction",
                };
            }
        }
        /// <summary>
        /// Returned as ClientShortcuts, the set of names the base class routes to DelegateShortcut.
        /// A new array is built on every get.
        /// </summary>
        public string[] TransitionShortcuts
        {
            get
            {
                return new string[]
                {
                    Prefix + "_auto",
                    Prefix + "_reversed_auto",
                    Prefix + "_take",
                    Prefix + "_take_with_background",
                    Prefix + "_auto_with_background",
                    Prefix + "_up",
                    Prefix + "_down",
                    Prefix + "_up_fast",
                    Prefix + "_down_fast",
                    Prefix + "_goto_halfway",
                    Prefix + "_goto_top",
                    Prefix + "_value",
                    Prefix + "_toggle_reverse",
                    Prefix + "_toggle_autoreverse",
                    Prefix + "_select_index",
                    Prefix + "_select_next",
                    Prefix + "_select_prev",
                    Prefix + "_select_fade",
                    Prefix + "_slow",
                    Prefix + "_medium",
                    Prefix + "_fast",
                    Prefix + "_speed",
                    Prefix + "_speed_next_preset",
                    Prefix + "_speed_increase",
                    Prefix + "_speed_decrease",
                    Prefix + "_select_saved_nonfade_transition",
                    Prefix + "_switch_transition",
                    Prefix + "_adjust_speed" 
                };
            }
        }

        /// <summary>
        /// DelegateState hands none of these to the base class. The list has seven T-bar actions
        /// for the main layer and for each of dsk1–dsk4 and ftb.
        /// </summary>
        public string[] TbarRelatedShortcuts
        {
            get
            {
                return new string[]
                {
                    // main
                    Prefix + "_up",
                    Prefix + "_down",
                    Prefix + "_up_fast",
                    Prefix + "_down_fast",
                    Prefix + "_value",
                    Prefix + "_goto_halfway",
                    Prefix + "_goto_top",
					// dsk1
                    Prefix + "_dsk1_up",
                    Prefix + "_dsk1_down",
                    Prefix + "_dsk1_up_fast",
                    Prefix + "_dsk1_down_fast",
                    Prefix + "_dsk1_value",
                    Prefix + "_dsk1_goto_halfway",
                    Prefix + "_dsk1_goto_top",
					// dks2
                    Prefix + "_dsk2_up",
                    Prefix + "_dsk2_down",
                    Prefix + "_dsk2_up_fast",
                    Prefix + "_dsk2_down_fast",
                    Prefix + "_dsk2_value",
                    Prefix + "_dsk2_goto_halfway",
                    Prefix + "_dsk2_goto_top",
					// dsk3
                    Prefix + "_dsk3_up",
                    Prefix + "_dsk3_down",
                    Prefix + "_dsk3_up_fast",
                    Prefix + "_dsk3_down_fast",
                    Prefix + "_dsk3_value",
                    Prefix + "_dsk3_goto_halfway",
                    Prefix + "_dsk3_goto_top",
					// dsk4
                    Prefix + "_dsk4_up",
                    Prefix + "_dsk4_down",
                    Prefix + "_dsk4_up_fast",
                    Prefix + "_dsk4_down_fast",
                    Prefix + "_dsk4_value",
                    Prefix + "_dsk4_goto_halfway",
                    Prefix + "_dsk4_goto_top",
					// ftb
                    Prefix + "_ftb_up",
                    Prefix + "_ftb_down",
                    Prefix + "_ftb_up_fast",
                    Prefix + "_ftb_down_fast",
                    Prefix + "_ftb_value",
                    Prefix + "_ftb_goto_halfway",
                    Prefix + "_ftb_goto_top",
                };
            }
        }

        #region IDisposable implementation
        /// <summary>
        /// Standard dispose pattern: the managed release runs once, and the finalizer is suppressed
        /// afterward.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases the deferred blink action. _Disposed turns any later
        /// call, including the finalizer's, into a no-op.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    if (_deferBlinkingFTB != null)
                        _deferBlinkingFTB.Dispose();
                }

                _Disposed = true;
            }
        }

        /// <summary>
        /// The order of the options fixes each layer's index. The delegate shortcut name is the
        /// prefix plus "_delegate".
        /// </summary>
        public TransitionDelegate(string prefix, string[] options, bool IsStripe=false)
            : base(prefix, prefix + "_delegate")
        {
            m_Prefix = prefix;
            m_TransitionOptions = options;
            _IsStripe = IsStripe;

            // Runs after the prefix and options are stored, because the Options override returns
            // TransitionOptions.
            base.Init();

            m_TbarStates = new TBarState[TransitionOptions.Count()];
            m_AutoStates = new bool[TransitionOptions.Count()];

            for (int i = 0; i < m_TbarStates.Count(); i++)
            {
                // Derives the layer suffix that the Dsk*OnTake handlers match. For example, prefix
                // "main" and option "main_dsk1" give "_dsk1", then "dsk1" once underscores are
                // trimmed from both ends.
                string suffix = TransitionOptions[i].Replace(m_Prefix, "").Trim('_');
                m_TbarStates[i] = new TBarState(m_Prefix, suffix, i);
            }

            // Any change in which layers are selected can change which main layer drives the
            // lights, so they are refreshed.
            SelectionChanged += HandleSelectionChanged;

            m_LastFTBValue = 0;
            // Both names route to CheckFTB, but CheckFTB records a value only for
            // FtbValueShortcut.
            ms_shortcuts.AttachToStateChange(m_delegateFlaggedSelectShortcut, CheckFTB);
            ms_shortcuts.AttachToStateChange(FtbValueShortcut, CheckFTB);

            // When a layer's value reaches either end, these handlers set that layer's direction
            // and take states.
            ms_shortcuts.AttachToStateChange(m_Prefix + "_dsk1_value", Dsk1ValueChanged);
            ms_shortcuts.AttachToStateChange(m_Prefix + "_dsk2_value", Dsk2ValueChanged);
            ms_shortcuts.AttachToStateChange(m_Prefix + "_dsk3_value", Dsk3ValueChanged);
            ms_shortcuts.AttachToStateChange(m_Prefix + "_dsk4_value", Dsk4ValueChanged);
            ms_shortcuts.AttachToStateChange(m_Prefix + "_ftb_value", FtbValueChanged);

            // A take on a DSK marks that layer's stored position as no longer matching the lever.
            ms_shortcuts.AttachToStateChange(m_Prefix + "_dsk1_take", Dsk1OnTake);
            ms_shortcuts.AttachToStateChange(m_Prefix + "_dsk2_take", Dsk2OnTake);
            ms_shortcuts.AttachToStateChange(m_Prefix + "_dsk3_take", Dsk3OnTake);
            ms_shortcuts.AttachToStateChange(m_Prefix + "_dsk4_take", Dsk4OnTake);

            ms_shortcuts.AttachToShortcut("main_mes_delegate", Main_MEs_DelegateChanged);

            // Subscribes to each option's value state. "<prefix>_value" has the delegate prefix
            // swapped for the option, for example "main_dsk1_value". UpdateUITbarVisuals then
            // decides which layer each event belongs to.
            foreach (string option in Options)
            {
                string tbarMessage = TBarMessage.ReplaceFirst(m_delegatePrefix, option);
                ms_shortcuts.AttachToStateChange(tbarMessage, UpdateUITbarVisuals);
            }

            _deferBlinkingFTB = new DeferAction<string, bool>((shortcut, blink) => ms_shortcuts.SetState(shortcut, blink, string.Empty, true));
        }

        ~TransitionDelegate()
        {
            Dispose(false);
        }
        #endregion

        #region IsouThreadPool events and related methods

        /// <summary>
        /// Splits each option at '_' and checks whether the second token, such as "dsk1" in
        /// "main_dsk1", is among the grabbed delegates. A matching layer is marked out of sync and
        /// the lights are refreshed. Options without an underscore never match.
        /// </summary>
        private void HandleTbarGrabbed(object sender, Components.UI.Switcher.Interfaces.Models.TbarGrabbedEventArgs args)
        {
            for (int i = 0; i < TransitionOptions.Count(); i++)
            {
                string[] strings = TransitionOptions[i].Split('_');
                if (strings.Count() > 1)
                {
                    if (args.Delegates.Contains(strings[1]))
                    {
                        m_TbarStates[i].OutOfSync = true;
                        SetTBarLights();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// The setter unhooks the grab event from the old model before hooking the new one. The
        /// value must be a non-null SwitcherViewModel, because it is cast to that concrete type and
        /// subscribed to.
        /// </summary>
        public ISwitcherViewModel SwitcherViewModel
        {
            get
            {
                return m_SwitcherViewModel;
            }
            set
            {
                if (m_SwitcherViewModel != null)
                {
                    ((Components.UI.Switcher.SwitcherViewModel)m_SwitcherViewModel).TbarGrabbed -= HandleTbarGrabbed;
                }
                m_SwitcherViewModel = value;
                ((Components.UI.Switcher.SwitcherViewModel)m_SwitcherViewModel).TbarGrabbed += HandleTbarGrabbed;
            }
        }

        /// <summary>
        /// The delegate's options are exactly the transition layers passed to the constructor.
        /// </summary>
        public override string[] Options
        {
            get { return TransitionOptions; }
        }

        public override string[] ClientShortcuts
        {
            get { return TransitionShortcuts; }
        }

        /// <summary>
        /// Entry point for every client shortcut. It marks the event as delegated, drops keyboard
        /// repeats while the T-bar is at either end, then routes by shortcut name inside the lock.
        /// </summary>
        protected sealed override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            if (_IsStripe)
                return;

            if (e == null) return;
            // A null sender name becomes "", so the ToLower and IsNullOrEmpty checks below work
            // the same way on it.
            string senderName = string.IsNullOrEmpty(e.SenderName) ? "" : e.SenderName;
            e.Delegated = true;

            // Takes the position of the first selected layer in option order. If no layer is
            // selected it stays 0, which counts as "at top" below.
            double currentTBarValue = 0;
            //Filter for surface tbar moves while tbar at top or bottom
            for (int i = 0; i < TransitionOptions.Count(); i++)
            {
                var option = m_optionList[i];
                if (SelectedOptions.Contains(option))
                {
                    currentTBarValue = m_TbarStates[i].TbarValue;
                    break;
                }
            }

            // Exact comparison: only positions clamped to exactly 0 or 100 count as being at an
            // end.
            var isTBarAtTopOrBottom = currentTBarValue == MIN_TBAR_VALUE || currentTBarValue == MAX_TBAR_VALUE;
            // A "keyboard_repeat" sender whose value is not a double is treated as a repeated key
            // press. The same flag tells ProcessTBarChange to hold layers that are already at an
            // end.
            var isFromSurface = senderName.ToLower().Equals("keyboard_repeat") && (e.Value == null || !(e.Value is double));
            if (isTBarAtTopOrBottom && isFromSurface) return;

            // Only original events open and close a change batch. Shortcuts this class re-triggers
            // carry CreatedByDelegate, so they do not nest a second begin/finish pair.
            lock (m_LockObject)
            {
                if (!e.CreatedByDelegate)
                    ms_shortcuts.TriggerShortcut(SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(), ShortcutProcessing.LocalControlSystem, true);

                // The reverse toggle is not spread over the selected layers; it goes to the
                // background layer name alone.
                if (e.ShortcutName == ReverseToggleShortcut)
                {
                    //Directional transition backgound layer reverse toggle hot key
                    string replacedShortcut = ReverseToggleShortcut.ReplaceFirst(Prefix, LayerWithReverse);
                    ms_shortcuts.TriggerShortcut(replacedShortcut, new ShortcutEventArgs(replacedShortcut, e.Value), ShortcutProcessing.LocalControlSystem, e.IsLogged);
                }
                else if (e.ShortcutName == TBarAutoMessage ||
                       e.ShortcutName == TBarReversedAutoMessage ||
                       e.ShortcutName == TBarAutoWithBackgroundMessage)
                {
                    //Same logic as other overrideable Delegated transitions
                    //but overrideable delegates don't auto
                    object value = ms_shortcuts.GetState(TBarAutoMessage);
                    // The delegate's auto state counts as on when it is true or is a string that
                    // parses as "true". Boolean.Parse throws on any other non-empty string.
                    bool IsAutoOn = ((value is bool) && (bool)value) || (value is string) && (!String.IsNullOrEmpty((string)value)) && (Boolean.Parse((string)value));
                    
                    // Copied to a list so the background option can be added without changing the
                    // base selection.
                    var options = SelectedOptions.ToList();

                    //Have to fire for background as well
                    if (e.ShortcutName == TBarAutoWithBackgroundMessage)
                    {
                        DelegateOption backgroundOption = m_optionList.Where(opt => opt.Prefix.ToLowerInvariant().Contains("background")).FirstOrDefault();
                        if (backgroundOption != null && !options.Contains(backgroundOption))
                            options.Add(backgroundOption);
                    }

                    foreach (DelegateOption selectedOption in options)
                    {
                        // For example, "main_auto_with_background" for option "main_dsk1" becomes
                        // "main_dsk1_auto_with_background" and then "main_dsk1_auto". The layer's
                        // auto-state name is built the same way.
                        string replacedShortcut = e.ShortcutName.ReplaceFirst(Prefix, selectedOption.Prefix).Replace("_with_background", "");
                        string autoComparisonShortCut = TBarAutoMessage.ReplaceFirst(Prefix, selectedOption.Prefix);
                        object autoState = ms_shortcuts.GetState(autoComparisonShortCut);
                        bool fireCurrAutoState = ((autoState is bool) && (bool)autoState) || (autoState is string) && (!String.IsNullOrEmpty((string)autoState)) && (Boolean.Parse((string)autoState));

                        //Don't fire if the auto states aren't the same
                        if (fireCurrAutoState != IsAutoOn) continue;

                        // Cloned so that the caller's event keeps its own name while each layer
                        // receives its own copy.
                        ShortcutEventArgs args = e.Clone();
                        args.ShortcutName = replacedShortcut;
                        args.CreatedByDelegate = true;
                        ms_shortcuts.TriggerShortcut(replacedShortcut, args, ShortcutProcessing.LocalControlSystem, e.IsLogged);
                    }
                }
                else if (e.ShortcutName.Equals(TBarPreviewAutoMessage))
                {
                    base.DelegateShortcut(sender, e);
                }
                else if (e.ShortcutName == TBarMessage)
                {
                    // Accepts a double or a string that parses as a double; other value types are
                    // ignored. With no sender, the 0–1 value is scaled to 0–100. A surface sender
                    // passes the value unscaled, and only the sender "external" (any case) takes
                    // the surface-sync path.
                    switch (e.Value.GetType().ToString())
                    {
                        case "System.Double":
                            if (String.IsNullOrEmpty(senderName))
                            {
                                ProcessTBarValue((double)e.Value * TBAR_FACTOR);
                            }
                            else
                            {
                                ProcessSurfaceTBarValue((double)e.Value,
                                    string.Compare(e.SenderName, "external", true) == 0);
                            }
                            break;
                        case "System.String":
                            double newTransition;
                            if (double.TryParse((string)e.Value, out newTransition))
                            {
                                if (String.IsNullOrEmpty(senderName))
                                {
                                    ProcessTBarValue(newTransition * TBAR_FACTOR);
                                }
                                else
                                {
                                    ProcessSurfaceTBarValue(newTransition,
                                        string.Compare(e.SenderName, "external", true) == 0);
                                }
                            }
                            break;
                    }

                }
                else if (e.ShortcutName == TBarHalfwayMessage)
                {
                    // Halfway is 50 and top is 0 on the 0–100 scale.
                    ProcessTBarValue(MID_TBAR_VALUE);
                }
                else if (e.ShortcutName == TBarTopMessage)
                {
                    ProcessTBarValue(MIN_TBAR_VALUE);
                }
                else if (e.ShortcutName == TBarUpMessage)
                {
                    // A double value is used as the step itself. Otherwise up moves 1 toward 0 and
                    // down moves 1 toward 100.
                    ProcessTBarChange(e.Value != null && e.Value is double ? (double)e.Value : -SMALL_TBAR_CHANGE, isFromSurface);
                }
                else if (e.ShortcutName == TBarDownMessage)
                {
                    ProcessTBarChange(e.Value != null && e.Value is double ? (double)e.Value : SMALL_TBAR_CHANGE, isFromSurface);
                }
                else if (e.ShortcutName == TBarUpFastMessage)
                {
                    ProcessTBarChange(-LARGE_TBAR_CHANGE, isFromSurface);
                }
                else if (e.ShortcutName == TBarDownFastMessage)
                {
                    ProcessTBarChange(LARGE_TBAR_CHANGE, isFromSurface);

                }
                else if (e.ShortcutName == SelectPreviousMessage ||
                    e.ShortcutName == SelectNextMessage ||
                    e.ShortcutName == SwitchTransitionMessage)
                {
                    // Goes left for "previous", or when the value is a negative int. A switch with
                    // a positive or non-int value goes right.
                    bool goLeft = e.ShortcutName == SelectPreviousMessage || ((e.Value is int) && ((int)e.Value) < 0);
                    LineupEffectSelection(sender, e, goLeft);
                }
                else if (e.ShortcutName == AdjustSpeedMessage)
                {
                    LineupSpeed(sender, e);
                }
                else if (e.ShortcutName == NextSpeedPresetMessage)
                {
                    LineupSpeedCycle(sender, e);
                }
                else if (e.ShortcutName == TBarTakeWithBackgroundMessage)
                {
                    // Like the auto-with-background path, but it fires on every selected layer
                    // plus the background layer, without comparing auto states.
                    List<DelegateOption> options = SelectedOptions.ToList();

                    //Background is usually mixer - have to fire them
                    DelegateOption selectedOption = m_optionList.Where(opt => opt.Prefix.ToLowerInvariant().Contains("background")).FirstOrDefault();

                    if (selectedOption != null && !options.Contains(selectedOption))
                        options.Add(selectedOption);



                    if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
                    {
                        foreach (DelegateOption option in options)
                        {
                            // replace prefix
                            string replacedShortcut = e.ShortcutName.ReplaceFirst(m_delegatePrefix, option.Prefix).Replace("_with_background", "");

                            //do not change original shortcut, just changed the name
                            ShortcutEventArgs newArguments = e.Clone();
                            newArguments.ShortcutName = replacedShortcut;
                            newArguments.CreatedByDelegate = true;
                            e.Delegated = true;
                            ms_shortcuts.TriggerShortcut(replacedShortcut, newArguments, ShortcutProcessing.LocalControlSystem, e.IsLogged);
                        }
                    }
                    // Sent here in addition to the finish sent after the routing chain, this one
                    // not logged and carrying the finish name in its arguments.
                    ms_shortcuts.TriggerShortcut(SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(SWITCHER_FINISH_CHANGES, null), ShortcutProcessing.LocalControlSystem, false);
                }

                else if (e.ShortcutName == TBarTakeMessage)
                {
                    // Before the base class fans out the take, the switcher view model whose
                    // ShortcutPrefix equals this prefix is notified.
                    SwitcherViewModel currViewModel = Switcher.ListOfTheSwitcherViewModels.FirstOrDefault(svm => svm.ShortcutPrefix.Equals(Prefix));
                    if (currViewModel != null)
                    {
                        currViewModel.OnDelegateTakeShortcut();
                    }
                    base.DelegateShortcut(sender, e);
                }

                else
                {
                    base.DelegateShortcut(sender, e);
                }

                // Closes the batch opened before routing, again only for original events.
                if (!e.CreatedByDelegate)
                    ms_shortcuts.TriggerShortcut(SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(), ShortcutProcessing.LocalControlSystem, true);
            }
        }

        #region private methods

        /// <summary>
        /// Moves every layer by a step that GetDirection scales. For example, up (-1) on a layer
        /// with direction -1 at 30 gives 31, and the same step with direction 1 gives 29. Results
        /// are clamped to 0–100. Only selected layers are stored, marked out of sync, sent to their
        /// macro as value/100, and passed to SetTBar as one batch.
        /// </summary>
        private void ProcessTBarChange(double changeAmount, bool layersStopIfAtTop)
        {
            List<KeyValuePair<string, double>> tBarParameterChanges = new List<KeyValuePair<string, double>>();

            for (int i = 0; i < TransitionOptions.Count(); i++)
            {
                // With layersStopIfAtTop (keyboard repeats), layers already at 0 or 100 keep their
                // position.
                if (layersStopIfAtTop && (m_TbarStates[i].TbarValue == MIN_TBAR_VALUE || m_TbarStates[i].TbarValue == MAX_TBAR_VALUE))
                {
                    continue;
                }

                double change = changeAmount * GetDirection(i);
                double newValue = m_TbarStates[i].TbarValue + change;
                if (newValue < MIN_TBAR_VALUE) newValue = MIN_TBAR_VALUE;
                if (newValue > MAX_TBAR_VALUE) newValue = MAX_TBAR_VALUE;

                var option = m_optionList[i];
                // New positions for unselected layers are computed but left unused.
                if (SelectedOptions.Contains(option))
                {
                    var trace1 = Math.Abs((m_TbarStates[i].TbarValue) - newValue);
                    var trace2 = Math.Abs((MAX_TBAR_VALUE - m_TbarStates[i].TbarValue) - newValue);

                    m_TbarStates[i].TbarValue = newValue;
                    m_TbarStates[i].OutOfSync = true;
                    SetTBarLights();

                    var value = newValue / TBAR_FACTOR;
                    tBarParameterChanges.Add(new KeyValuePair<string, double>(option.Prefix, newValue / TBAR_FACTOR));
                    Shortcuts.GetShortcuts().SendShortcutToMacro(option.Prefix + "_value", newValue / TBAR_FACTOR);
                }
            }

            // SetTBar is skipped when no selected layer changed or no view model is assigned.
            if (tBarParameterChanges.Count > 0)
            {
                if (SwitcherViewModel != null)
                    SwitcherViewModel.SetTBar(false, tBarParameterChanges.ToArray());
            }
        }

        /// <summary>
        /// Sets every selected layer to one absolute position, clamped to 0–100 first. Layers with
        /// a negative direction get the mirrored position, so 30 becomes 70. Each layer is marked
        /// out of sync and sent as value/100.
        /// </summary>
        private void ProcessTBarValue(double tbarValue)
        {
            List<KeyValuePair<string, double>> tBarParameterChanges = new List<KeyValuePair<string, double>>();

            if (tbarValue < MIN_TBAR_VALUE) tbarValue = MIN_TBAR_VALUE;
            if (tbarValue > MAX_TBAR_VALUE) tbarValue = MAX_TBAR_VALUE;
            for (int i = 0; i < TransitionOptions.Count(); i++)
            {
                double value = tbarValue;
                var option = m_optionList[i];

                if (GetDirection(i) < 0)
                {
                    value = MAX_TBAR_VALUE - value;
                }

                // The mirror is worked out before this check, but only selected layers are stored
                // or sent.
                if (!SelectedOptions.Contains(option))
                    continue;

                var trace1 = Math.Abs((m_TbarStates[i].TbarValue) - value);
                var trace2 = Math.Abs((MAX_TBAR_VALUE - m_TbarStates[i].TbarValue) - value);


                m_TbarStates[i].TbarValue = value;
                m_TbarStates[i].OutOfSync = true;
                SetTBarLights();

                double transition = value / TBAR_FACTOR;
                tBarParameterChanges.Add(new KeyValuePair<string, double>(option.Prefix, value / TBAR_FACTOR));
                Shortcuts.GetShortcuts().SendShortcutToMacro(option.Prefix + "_value", value / TBAR_FACTOR);
            }

            if (tBarParameterChanges.Count > 0)
            {
                if (SwitcherViewModel != null)
                    SwitcherViewModel.SetTBar(false, tBarParameterChanges.ToArray());
            }
        }

        /// <summary>
        /// Public entry that follows lever movement without moving any layer. It only updates Flip
        /// on background layers at the ends and records LastValueSent; TbarValue, the macros and
        /// SetTBar are not touched.
        /// </summary>
        public void ProcessTbarChangedWithoutMe(double tbarValue)
        {
            // Same seeding as ProcessSurfaceTBarValue: a first position above 50 marks every layer
            // as flipped.
            if (!m_ProcessedFirstSurfaceMessage)
            {
                for (int i = 0; i < TransitionOptions.Count(); i++)
                {
                    m_TbarStates[i].Flip = tbarValue > MID_TBAR_VALUE;
                }
                SetTBarLights();
                m_ProcessedFirstSurfaceMessage = true;
            }

            List<KeyValuePair<string, double>> tBarParameterChanges = new List<KeyValuePair<string, double>>();

            if (tbarValue < MIN_TBAR_VALUE)
                tbarValue = MIN_TBAR_VALUE;
            if (tbarValue > MAX_TBAR_VALUE)
                tbarValue = MAX_TBAR_VALUE;

            for (int i = 0; i < TransitionOptions.Count(); i++)
            {
                double value = tbarValue;
                var option = m_optionList[i];

                if (IsZoom(i))
                {
                    m_TbarStates[i].Flip = true;
                }

                var flipped = false;
                var lastFlipState = m_TbarStates[i].Flip;
                var bail = false;
                
                //both layers stop here and both layer move again in unison downward
                if ((value == MAX_TBAR_VALUE && !m_TbarStates[i].Flip)    //tbar at top
                    || (value == MIN_TBAR_VALUE && m_TbarStates[i].Flip))  //tbar at bottom
                {
                    // Same bounce rule as the surface path. For example, an unflipped background
                    // layer at 100 becomes flipped, and its LastValueSent is then reset to 0.
                    if (IsBackground(i))
                    {
                        //reverse on background layers
                        m_TbarStates[i].Flip = !m_TbarStates[i].Flip;
                        flipped = true;
                    }
                }

                // The mirror uses the Flip value from before the bounce, so a flipped layer at 30
                // records 70.
                if (lastFlipState)
                {
                    value = MAX_TBAR_VALUE - value;
                }

                double lowerLimit = Math.Min(m_TbarStates[i].LastValueSent, value);
                double higherLimit = Math.Max(m_TbarStates[i].LastValueSent, value);
                var movingUp = value > m_TbarStates[i].LastValueSent;
                var bUserGrabbed = !(m_TbarStates[i].TbarValue != m_TbarStates[i].LastValueSent && m_TbarStates[i].TbarValue != MAX_TBAR_VALUE);
                bUserGrabbed |= m_TbarStates[i].TbarValue == MIN_TBAR_VALUE;
                
                if (flipped)
                {
                    m_TbarStates[i].LastValueSent = 0;  // reset for next use
                }
                else
                {
                    m_TbarStates[i].LastValueSent = value;
                }
            }
        }

        /// <summary>
        /// Applies a physical or external lever position, expected on the 0–100 scale. For the
        /// "external" sender it keeps each layer's stored position and the lever in step: flipping
        /// at the ends, refusing moves that do not cross the stored position, and showing the
        /// mismatch on the lights. Any other sender just mirrors the position onto the selected
        /// layers.
        /// </summary>
        private void ProcessSurfaceTBarValue(double tbarValue, bool fromSurface)
        {
            // The first message decides orientation: a lever above 50 marks every layer as
            // flipped.
            if (!m_ProcessedFirstSurfaceMessage)
            {
                for (int i = 0; i < TransitionOptions.Count(); i++)
                {
                    m_TbarStates[i].Flip = tbarValue > MID_TBAR_VALUE;
                }
                SetTBarLights();
                m_ProcessedFirstSurfaceMessage = true;
            }

            List<KeyValuePair<string, double>> tBarParameterChanges = new List<KeyValuePair<string, double>>();

            if (tbarValue < MIN_TBAR_VALUE)
                tbarValue = MIN_TBAR_VALUE;
            if (tbarValue > MAX_TBAR_VALUE)
                tbarValue = MAX_TBAR_VALUE;
            for (int i = 0; i < TransitionOptions.Count(); i++)
            {
                double value = tbarValue;
                var option = m_optionList[i];
                
                // A zoom layer is always treated as flipped, so its position is always mirrored.
                if (IsZoom(i))
                {
                    m_TbarStates[i].Flip = true;
                }

                // The sync logic below runs only for the "external" sender.
                if (fromSurface)
                {
                    bool FlippedDueToBounds = false;

                    bool lastFlipState = m_TbarStates[i].Flip;

                    // The bounce happens when the lever reaches the end it was heading for in the
                    // layer's current sense: 100 when not flipped, 0 when flipped. Only the
                    // background layer changes its Flip there.
                    if ((value == MAX_TBAR_VALUE && !m_TbarStates[i].Flip)
                        || (value == MIN_TBAR_VALUE && m_TbarStates[i].Flip))
                    {
                        if (IsBackground(i))
                        {
                            m_TbarStates[i].Flip = !m_TbarStates[i].Flip;
                            FlippedDueToBounds = true;
                        }
                    }

                    // Mirrors the lever using the orientation from before any bounce, so a flipped
                    // layer at 30 becomes 70.
                    if (lastFlipState)
                    {
                        value = MAX_TBAR_VALUE - value;
                    }

                    // The span between the last recorded lever position and the new one, that is,
                    // the range the lever swept on this message.
                    double lowerLimit = Math.Min(m_TbarStates[i].LastValueSent, value);
                    double higherLimit = Math.Max(m_TbarStates[i].LastValueSent, value);
                    var movingUp = value > m_TbarStates[i].LastValueSent;

                    // True when the stored position equals the previous LastValueSent, or is
                    // exactly 0 or 100. It is read before LastValueSent is updated below.
                    var bUserGrabbed = !(m_TbarStates[i].TbarValue != m_TbarStates[i].LastValueSent && m_TbarStates[i].TbarValue != MAX_TBAR_VALUE);
                    bUserGrabbed |= m_TbarStates[i].TbarValue == MIN_TBAR_VALUE;

                    // After a bounce, tracking restarts from 0; otherwise the new mirrored
                    // position is recorded, selected or not.
                    if (FlippedDueToBounds)
                    {
                        m_TbarStates[i].LastValueSent = 0;  // reset for next use
                    }
                    else
                    {
                        m_TbarStates[i].LastValueSent = value;
                    }

                    // Unselected layers keep their Flip and LastValueSent current but are not
                    // moved.
                    if (!SelectedOptions.Contains(option))
                        continue;


                    // Checks whether the stored position lies outside the swept span, allowing the
                    // tolerance. For example, stored 40 with a sweep from 10 to 20 is outside,
                    // because 39.9 > 20. A zoom layer also counts when it is more than 50 away.
                    if ((IsZoom(i) && Math.Abs(m_TbarStates[i].TbarValue - value) > 50) ||
                        (m_TbarStates[i].TbarValue + SYNC_TOLERANCE < lowerLimit) || (m_TbarStates[i].TbarValue - SYNC_TOLERANCE > higherLimit))
                    {
                        // Decides between staying out of sync and picking up the layer by
                        // flipping. Background and zoom layers always stay out of sync.
                        bool OutOfSync = false;

                        //sub takes priority
                        if (IsBackground(i) || IsZoom(i))
                            OutOfSync = true;

                        // The layer also stays out of sync when its mirrored position is outside
                        // the span. Stored 40 mirrors to 60, which lies outside 10–20, so it
                        // stays. Stored 85 mirrors to 15, which lies inside, so it can still be
                        // picked up.
                        if ((MAX_TBAR_VALUE - m_TbarStates[i].TbarValue + SYNC_TOLERANCE < lowerLimit) ||
                            (MAX_TBAR_VALUE - m_TbarStates[i].TbarValue - SYNC_TOLERANCE > higherLimit))
                            OutOfSync = true;

                        bool configuredDSKDirection = GetDirection(i) > 0;

                        // The layer also stays out of sync when the sweep runs the same way as its
                        // configured direction. Take stored 85 with a sweep from 10 to 20 on a
                        // direction -1 layer: moving up does not equal the configured direction
                        // (false), so the layer passes on to the flip.
                        if (movingUp == configuredDSKDirection)
                            OutOfSync = true;


                        if (OutOfSync)
                        {
                            // The layer keeps its position and is not sent. A bounce on this
                            // message leaves it marked in sync.
                            m_TbarStates[i].OutOfSync = !FlippedDueToBounds;
                            SetTBarLights();
                            continue;  //Do NOT update tbar with surface control
                        }
                        else
                        {
                            // Picks up the layer by reversing its orientation. In the example
                            // above, 20 becomes 80, and 80 is stored as both LastValueSent and
                            // TbarValue.
                            m_TbarStates[i].Flip = !m_TbarStates[i].Flip;
                            value = MAX_TBAR_VALUE - value;
                            m_TbarStates[i].LastValueSent = value;  // reset for next use
                        }
                    }
                    else if (!IsBackground(i) && !IsZoom(i))  // only update main trans tbar according to lights and movement
                    {
                        // For a main or DSK layer inside the span that is not counted as grabbed,
                        // only moves in its configured direction are applied.
                        if (!bUserGrabbed)
                        {
                            if (movingUp != (GetDirection(i) > 0))
                            {
                                continue;   //only overwrite moves to main trans tbar
                            }
                        }
                    }


                    // The stored position takes the recorded lever position, which is 0 right
                    // after a bounce.
                    m_TbarStates[i].TbarValue = m_TbarStates[i].LastValueSent;
                    // The lights are refreshed after a bounce, or when a layer that was out of
                    // sync has just been picked up.
                    if (FlippedDueToBounds)
                    {
                        SetTBarLights();
                    }
                    else if (m_TbarStates[i].OutOfSync)
                    {
                        m_TbarStates[i].OutOfSync = false;
                        SetTBarLights();
                    }
                }
                else
                {
                    // Non-external senders: each selected layer is set to the mirror of the lever,
                    // so 30 becomes 70, with no flip or direction logic.
                    if (!SelectedOptions.Contains(option))
                        continue;


                    value = MAX_TBAR_VALUE - value;
                    m_TbarStates[i].TbarValue = value;
                }


                // Sent as value/100, the 0–1 scale used by the layer's macro and by SetTBar.
                double transition = value / TBAR_FACTOR;
                tBarParameterChanges.Add(new KeyValuePair<string, double>(option.Prefix, value / TBAR_FACTOR));
                Shortcuts.GetShortcuts().SendShortcutToMacro(option.Prefix + "_value", value / TBAR_FACTOR);
            }

            if (tBarParameterChanges.Count > 0)
            {
                if (SwitcherViewModel != null)
                    SwitcherViewModel.SetTBar(false, tBarParameterChanges.ToArray());
            }
        }

        /// <summary>
        /// Drives the four T-bar lights from the first selected layer whose prefix starts with
        /// "main_". An out-of-sync layer blinks the end its orientation points to (top when not
        /// flipped) with the steady lights off; an in-sync layer lights that end steadily. If no
        /// such layer exists, the lights are left unchanged.
        /// </summary>
        private void SetTBarLights()
        {
            // With rotary index 1, every light is switched off and none of this delegate's layers
            // are consulted.
            if (MainTransitionDelegate.Instance.RotaryIndex == 1)
            {
                // Am not updating the lights when in Rotary Control for PGM or VIDPROC. They get updated by MainTransition.
                Delegate.ms_shortcuts.SetAndSendState("tbar_light_top", false);
                Delegate.ms_shortcuts.SetAndSendState("tbar_light_bottom", false);
                Delegate.ms_shortcuts.SetAndSendState("blink_tbar_light_top", false);
                Delegate.ms_shortcuts.SetAndSendState("blink_tbar_light_bottom", false);
                return;
            }
            for (int i = 0; i < TransitionOptions.Count(); i++)
            {
                var option = m_optionList[i];
                if (!option.Prefix.StartsWith("main_"))
                    continue;
                if (!SelectedOptions.Contains(option))
                    continue;

                bool showTop = !m_TbarStates[i].Flip;
                if (m_TbarStates[i].OutOfSync)
                {
                    Delegate.ms_shortcuts.SetAndSendState("tbar_light_top", false);
                    Delegate.ms_shortcuts.SetAndSendState("tbar_light_bottom", false);
                    Delegate.ms_shortcuts.SetAndSendState("blink_tbar_light_top", showTop);
                    Delegate.ms_shortcuts.SetAndSendState("blink_tbar_light_bottom", !showTop);
                }
                else
                {
                    Delegate.ms_shortcuts.SetAndSendState("blink_tbar_light_top", false);
                    Delegate.ms_shortcuts.SetAndSendState("blink_tbar_light_bottom", false);
                    Delegate.ms_shortcuts.SetAndSendState("tbar_light_top", showTop);
                    Delegate.ms_shortcuts.SetAndSendState("tbar_light_bottom", !showTop);
                }
                break;
            }
        }

        private void HandleSelectionChanged(object sender, EventArgs e)
        {
            SetTBarLights();
        }

        /// <summary>
        /// Two passes over the selected layers. The first finds the lowest and highest effect index
        /// among them; a missing or non-int index counts as -1. The second fires the move only on
        /// the layers at the highest index when going left, or at the lowest when going right. For
        /// example, indices 3,5,5 going left become 3,4,4 and then 3,3,3, so the layers converge.
        /// </summary>
        private void LineupEffectSelection(object sender, ShortcutEventArgs e, bool goLeft)
        {
            if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
            {
                int maxEffectIndex = int.MinValue;
                int minEffectIndex = int.MaxValue;
                foreach (DelegateOption selectedOption in SelectedOptions)
                {

                    // replace prefix
                    string replacedShortcut = e.ShortcutName.ReplaceFirst(m_delegatePrefix, selectedOption.Prefix);
                    string indexQueryChangeShortcut = SelectedIndexMessage.ReplaceFirst(m_delegatePrefix, selectedOption.Prefix);
                    // -1 stands in for a layer whose index state is missing or not an int, so it
                    // takes part in the min/max comparison.
                    int thisEffectIndex = -1;
                    object value = ms_shortcuts.GetState(indexQueryChangeShortcut);
                    if (value is int)
                        thisEffectIndex = (int)value;
                    if (thisEffectIndex < minEffectIndex) minEffectIndex = thisEffectIndex;
                    if (thisEffectIndex > maxEffectIndex) maxEffectIndex = thisEffectIndex;
                }

                //Prior separate setting of main and dsk had unique names. Had to fix to allow jamming them both into the hotkey queue.
                //Base_AutControlPanel_Mode.mamt

                foreach (DelegateOption selectedOption in SelectedOptions)
                {
                    // replace prefix
                    string replacedShortcut = e.ShortcutName.ReplaceFirst(m_delegatePrefix, selectedOption.Prefix);
                    string indexQueryChangeShortcut = SelectedIndexMessage.ReplaceFirst(m_delegatePrefix, selectedOption.Prefix);
                    int thisEffectIndex = -1;
                    object value = ms_shortcuts.GetState(indexQueryChangeShortcut);
                    if (value is int)
                        thisEffectIndex = (int)value;
                    // Only layers at the extreme index in the direction of travel move.
                    int thisTransition = goLeft ? maxEffectIndex : minEffectIndex;
                    if (thisTransition != thisEffectIndex) continue;

                    ShortcutEventArgs args = e.Clone();
                    args.ShortcutName = replacedShortcut;
                    args.CreatedByDelegate = true;
                    ms_shortcuts.TriggerShortcut(replacedShortcut, args, ShortcutProcessing.LocalControlSystem, true);
                }
            }
        }

        /// <summary>
        /// Spreads a speed change so the selected layers end on the same speed. A string delta is
        /// converted to double in place on the caller's event. While maxSpeed is still negative, a
        /// layer takes the first branch: it sets maxSpeed to its own adjusted speed and fires the
        /// delta unchanged. Each later layer fires a delta that lands it exactly on maxSpeed.
        /// </summary>
        private void LineupSpeed(object sender, ShortcutEventArgs e)
        {
            double maxSpeed = double.MinValue;
            if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
            {
                foreach (DelegateOption selectedOption in SelectedOptions)
                {
                    // replace prefix
                    string replacedShortcut = e.ShortcutName.ReplaceFirst(m_delegatePrefix, selectedOption.Prefix);
                    string speedQueryChangeShortcut = AdjustSpeedMessage.ReplaceFirst(m_delegatePrefix, selectedOption.Prefix);
                    double thisTransitionSpeed = double.MinValue;
                    double adjustedValue = double.MinValue;
                    object state = ms_shortcuts.GetState(speedQueryChangeShortcut);
                    // The conversion changes e itself, so every later clone in this loop carries
                    // the double.
                    if (e.Value is string)
                        e.Value = FixedConvert.ToDouble(e.Value);
                    if (state is double)
                        thisTransitionSpeed = (double)state;
                    if (state is double && e.Value is double)
                        adjustedValue = (double)state + (double)e.Value;

                    // For example, speeds 1.00 and 1.02 with delta 0.1: the first layer gives
                    // maxSpeed 1.1 and fires 0.1. The second adjusts to 1.12, which is within
                    // 0.066 of 1.1, so it fires 1.1 − 1.02 = 0.08.
                    if (maxSpeed < 0 && thisTransitionSpeed >= double.MinValue)
                    {
                        maxSpeed = adjustedValue;
                    }
                    else if (maxSpeed >= 0 && thisTransitionSpeed >= double.MinValue)
                    {
                        double setValue = maxSpeed - thisTransitionSpeed;
                        double diff = maxSpeed - adjustedValue;
                        if (Math.Abs(diff) > SPEED_SNAP_DISTANCE)
                        {
                            continue;
                        }
                        // Overwrites the shared event value, so the next layer starts from this
                        // delta unless it too reaches this line.
                        e.Value = setValue;
                    }
                    ShortcutEventArgs args = e.Clone();
                    args.ShortcutName = replacedShortcut;
                    args.CreatedByDelegate = true;
                    ms_shortcuts.TriggerShortcut(replacedShortcut, args, ShortcutProcessing.LocalControlSystem, true);
                }
            }
        }

        /// <summary>
        /// Cycles all selected layers to one speed preset chosen from the first layer's "_speed"
        /// state, matched within 0.01. A state of 2 or 20 is treated as slow and moves to medium, 1
        /// or 10 as medium and moves to fast, and anything else goes to slow. Each layer then
        /// triggers that preset on its own prefix.
        /// </summary>
        private void LineupSpeedCycle(object sender, ShortcutEventArgs e)
        {
            bool first = false;
            bool isSlow = false;
            bool isMedium = false;
            if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
            {
                foreach (DelegateOption selectedOption in SelectedOptions)
                {
                    string speedState = selectedOption.Prefix + "_speed";
                    string slow = selectedOption.Prefix + SlowSuffix;
                    string medium = selectedOption.Prefix + MediumSuffix;
                    string fast = selectedOption.Prefix + FastSuffix;

                    // Only the first selected layer's state is read, so every layer gets the same
                    // preset even if their speeds differ.
                    if (!first)
                    {
                        first = true;
                        object state = ms_shortcuts.GetState(speedState);
                        isSlow = ((state is double) && (Math.Abs((double)state - 2.0) < 0.01) || (state is double) && (Math.Abs((double)state - 20.0) < 0.01));
                        isMedium = ((state is double) && (Math.Abs((double)state - 1.0) < 0.01) || (state is double) && (Math.Abs((double)state - 10.0) < 0.01));
                    }

                    string speed = slow;

                    if (isSlow)
                    {
                        speed = medium;
                    }
                    else if (isMedium)
                    {
                        speed = fast;
                    }

                    ShortcutEventArgs args = new ShortcutEventArgs();
                    args.ShortcutName = speed;
                    args.CreatedByDelegate = true;
                    // UpdateUITbarVisuals ignores events from this sender name.
                    args.SenderName = "Transition Delegate";
                    ms_shortcuts.TriggerShortcut(speed, args, ShortcutProcessing.LocalControlSystem, true);
                }
            }
        }

        /// <summary>
        /// Filters feedback by the part of the name from the first '_' on, so "main_take" becomes
        /// "_take". Take feedback and value feedback are dropped; the state-change handlers cover
        /// values. T-bar related names are also kept from the base class, and all other feedback
        /// goes to it. Each name must contain an underscore, because Substring(-1) throws.
        /// </summary>
        protected sealed override void DelegateState(object sender, FeedbackEventArgs e)
        {
            string startsWith = e.ShortcutName.Substring(e.ShortcutName.IndexOf('_'));
            string TBarAutoMsg = TBarAutoMessage.Substring(TBarAutoMessage.IndexOf('_'));
            string TBarTakeMsg = TBarTakeMessage.Substring(TBarTakeMessage.IndexOf('_'));

            if (startsWith.Equals(TBarTakeMsg, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Values for the main layer and each sublayer are handled by the state-change
            // subscriptions made in the constructor, so their feedback is ignored here.
            if (startsWith.Equals("_value", StringComparison.OrdinalIgnoreCase)
                || startsWith.Equals("_dsk1_value", StringComparison.OrdinalIgnoreCase)
                || startsWith.Equals("_dsk2_value", StringComparison.OrdinalIgnoreCase)
                || startsWith.Equals("_dsk3_value", StringComparison.OrdinalIgnoreCase)
                || startsWith.Equals("_dsk4_value", StringComparison.OrdinalIgnoreCase)
                || startsWith.Equals("_ftb_value", StringComparison.OrdinalIgnoreCase))
            {
                // rely entirely on state changes
                return;
            }

            // call base if the shortcut is NOT tbar shortcut
            if (!TbarRelatedShortcuts.Contains(e.ShortcutName))
            {
                base.DelegateState(sender, e);
            }
        }

        /// <summary>
        /// Returns the direction multiplier for a layer: 1 for an index past either table, for the
        /// background or zoom layer, or when the state is missing or of another type. An int state
        /// is used as is, and a string is parsed, so "-1" gives -1 and an unparseable string gives
        /// 0.
        /// </summary>
        private int GetDirection(int layerIndex)
        {
            if (layerIndex >= TransitionTypes.Count() ||
                layerIndex >= DirectionShortcuts.Count() ||
                IsBackground(layerIndex) ||
                IsZoom(layerIndex)) return 1;
            // With no view model, layer 0 is neither background nor zoom, so its "NONE" slot is
            // read.
            object value = Shortcuts.GetShortcuts().GetState(DirectionShortcuts[layerIndex]);
            int result = 1;
            if (value is int)
                result = (int)value;
            else if (value is string)
                int.TryParse((string)value, out result);
            return result;
        }

        /// <summary>
        /// Only the Tbar slot (layer 0) can be background, and only with a view model whose pane is
        /// not in zoom mode. IsZoom is the same test for zoom mode, so the two are never both true.
        /// </summary>
        private bool IsBackground(int layerIndex)
        {
            return SwitcherViewModel != null && SwitcherViewModel.SwitcherPaneMode != SwitcherConfigurationMode.Zoom &&
                TransitionTypes[layerIndex] == TransitionType.Tbar;
        }
        private bool IsZoom(int layerIndex)
        {
            return SwitcherViewModel != null && SwitcherViewModel.SwitcherPaneMode == SwitcherConfigurationMode.Zoom &&
                TransitionTypes[layerIndex] == TransitionType.Tbar;
        }


        #endregion

        #region handlers to troll for take on individual dsks
        
        /// <summary>
        /// A take on this DSK marks the layer whose suffix is "dsk1" (any case) as out of sync. The
        /// lights are not refreshed here. The three handlers below do the same for dsk2–dsk4.
        /// </summary>
        private void Dsk1OnTake(object sender, FeedbackEventArgs e)
        {
            for (int i = 0; i < m_TbarStates.Length; i++)
                if (String.Equals(m_TbarStates[i].Suffix, "dsk1", StringComparison.OrdinalIgnoreCase))
                    m_TbarStates[i].OutOfSync = true;
        }
        private void Dsk2OnTake(object sender, FeedbackEventArgs e)
        {
            for (int i = 0; i < m_TbarStates.Length; i++)
                if (String.Equals(m_TbarStates[i].Suffix, "dsk2", StringComparison.OrdinalIgnoreCase))
                    m_TbarStates[i].OutOfSync = true;
        }
        private void Dsk3OnTake(object sender, FeedbackEventArgs e)
        {
            for (int i = 0; i < m_TbarStates.Length; i++)
                if (String.Equals(m_TbarStates[i].Suffix, "dsk3", StringComparison.OrdinalIgnoreCase))
                    m_TbarStates[i].OutOfSync = true;
        }
        private void Dsk4OnTake(object sender, FeedbackEventArgs e)
        {
            for (int i = 0; i < m_TbarStates.Length; i++)
                if (String.Equals(m_TbarStates[i].Suffix, "dsk4", StringComparison.OrdinalIgnoreCase))
                    m_TbarStates[i].OutOfSync = true;
        }
        #endregion

        #region handlers to troll for value change on individual dsks
        /// <summary>
        /// Near 0 (below 0.0001) the layer's direction becomes 1 and take becomes false; near 1
        /// (above 0.999) direction becomes -1 and take becomes true. Values in between change
        /// nothing. So each time the layer reaches an end, its next move runs back the other way.
        /// The handlers below apply the same rule to dsk2–dsk4 and ftb.
        /// </summary>
        private void Dsk1ValueChanged(object sender, FeedbackEventArgs e)
        {
            if (e.Value is double)
            {
                if (((double)e.Value) < 0.0001)
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk1_direction", 1);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk1_take", false);
                }
                else if (((double)e.Value) > 0.999)
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk1_direction", -1);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk1_take", true);
                }
            }
        }
        private void Dsk2ValueChanged(object sender, FeedbackEventArgs e)
        {
            if (e.Value is double)
            {
                if (((double)e.Value) < 0.0001)
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk2_direction", 1);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk2_take", false);
                }
                else if (((double)e.Value) > 0.999)
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk2_direction", -1);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk2_take", true);
                }

            }
        }
        private void Dsk3ValueChanged(object sender, FeedbackEventArgs e)
        {
            if (e.Value is double)
            {
                if (((double)e.Value) < 0.0001)
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk3_direction", 1);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk3_take", false);
                }
                else if (((double)e.Value) > 0.999)
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk3_direction", -1);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk3_take", true);
                }

            }
        }
        private void Dsk4ValueChanged(object sender, FeedbackEventArgs e)
        {
            if (e.Value is double)
            {
                if (((double)e.Value) < 0.0001)
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk4_direction", 1);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk4_take", false);
                }
                else if (((double)e.Value) > 0.999)
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk4_direction", -1);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_dsk4_take", true);
                }

            }
        }
        /// <summary>
        /// The same name is also subscribed to CheckFTB, so both handlers see each fade-to-black
        /// value change.
        /// </summary>
        private void FtbValueChanged(object sender, FeedbackEventArgs e)
        {
            if (e.Value is double)
            {
                if (((double)e.Value) < 0.0001)
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_ftb_direction", 1);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_ftb_take", false);
                }
                else if (((double)e.Value) > 0.999)
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_ftb_direction", -1);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(m_Prefix + "_ftb_take", true);
                }
            }
        }
        #endregion

        /// <summary>
        /// Every firing toggles the flag, whatever the event carries, then refreshes the lights.
        /// </summary>
        private void Main_MEs_DelegateChanged(object sender, ShortcutEventArgs e)
        {
            //flip.
            _isMEsOn = !_isMEsOn;
            SetTBarLights();
        }

        /// <summary>
        /// The string check rules out empty strings before conversion. Any other value type records
        /// double.MinValue.
        /// </summary>
        private void CheckFTB(object sender, FeedbackEventArgs e)
        {
            if (e.ShortcutName == FtbValueShortcut)
            {
                double newValue = double.MinValue;
                if (e.Value is string && !string.IsNullOrEmpty((string)(e.Value))) newValue = FixedConvert.ToDouble(e.Value);
                else if (e.Value is double) newValue = (double)(e.Value);
                m_LastFTBValue = newValue;
            }
        }

        /// <summary>
        /// Matches a value change to its layer by counting underscores. An option without '_' (such
        /// as "main") matches names with one underscore (such as "main_value"). An option with '_'
        /// (such as "main_dsk1") matches names with two underscores that start with its prefix.
        /// Only double values are accepted, and events from "Transition Delegate" are ignored.
        /// </summary>
        private void UpdateUITbarVisuals(object sender, FeedbackEventArgs e)
        {
            bool mainTransFTB = false;
            bool mainTransDsk = e.ShortcutName.ToCharArray().Count((ch) => ch.Equals('_')) == 1;
            bool subTransDsk = e.ShortcutName.ToCharArray().Count((ch) => ch.Equals('_')) == 2;
            bool dsk1Trans = false;

            for (int i = 0; i < TransitionOptions.Count(); i++)
            {
                mainTransFTB = m_optionList[i].Prefix.Contains('_');
                mainTransDsk = e.ShortcutName.ToCharArray().Count((ch) => ch.Equals('_')) == 1;
                subTransDsk = e.ShortcutName.ToCharArray().Count((ch) => ch.Equals('_')) == 2;
                dsk1Trans = e.ShortcutName.StartsWithPrefix(m_optionList[i].Prefix);
                // So "main_dsk1_value" starts with "main" but fails the one-underscore test for
                // option "main", and updates only "main_dsk1".
                if (((!mainTransFTB && mainTransDsk && dsk1Trans) || (mainTransFTB && subTransDsk && dsk1Trans)) &&
                        (e.Value.GetType().ToString() == "System.Double") && 
                        e.SenderName != "Transition Delegate")
                {
                    // Converts to the 0–100 scale: 0.4 becomes 40.
                    m_TbarStates[i].UiValue = (double)e.Value * TBAR_FACTOR;
                    // An out-of-sync layer follows the UI value. It counts as in sync again once
                    // UiValue equals LastValueSent, for example UI 0.4 with LastValueSent 40.
                    if (m_TbarStates[i].OutOfSync)
                    {
                        m_TbarStates[i].TbarValue = (double)e.Value * TBAR_FACTOR;
                        if (m_TbarStates[i].UiValue == m_TbarStates[i].LastValueSent)
                        {
                            m_TbarStates[i].OutOfSync = false;
                            SetTBarLights();
                        }
                    }
                }
            }
        }
    }
}
