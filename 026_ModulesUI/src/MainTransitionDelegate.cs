using System.Collections.Generic;
using Components.UI.Shortcuts;
using FrameWork.Win32Utilities;

namespace Modules.UI
{
    // The namespace Utilities (020's Utilities.VideoEffect) would hide 002's class.
    using Utilities = FrameWork.Win32Utilities.Utilities;
    /// <summary>
    /// Shortcut delegate for controlling transitions on the main and main ME buses
    /// by the selected user profile transition delegate
    /// </summary>
    public class MainTransitionDelegate : Components.UI.Shortcuts.Delegate
    {
        /// <summary>
        /// the selection shortcut for this delegate
        /// </summary>
        public static readonly string ShortcutSelect = "main_mes_delegate";

        /// <summary>
        /// shortcut prefix of this delegate
        /// </summary>
        public static readonly string Prefix = "main_mes";

        /// <summary>
        /// Constructor
        /// </summary>
        public MainTransitionDelegate()
            : base(Prefix, ShortcutSelect, true)
        {
            // store a singleton instance for access within the object
            Instance = this;

            // Init runs after Instance is set, so anything it triggers can already reach the
            // singleton.
            Init();

            // watch for main processing changes
            Shortcuts.GetShortcuts().AttachToStateChange("main_delegate_flags",
                (sender, e) => 
                {
                    // Main flag changes are mirrored only while the rotary is on "main" (index 0);
                    // otherwise the virtual-input flags own the mirrored state.
                    if (RotaryIndex != 0)
                        return;
                    Shortcuts.GetShortcuts().SetState("main_mes_select_delegate_flags", e.Value);
                });
        }

        /// <summary>
        /// Singleton instance of this class
        /// </summary> 
        public static MainTransitionDelegate Instance { get; private set; }

        /// <summary>
        /// Options of this delegate
        /// </summary> 
        public override string[] Options
        {
            // Order matters: index 0 is "main" and index 1 is "virtualinputs", matching the
            // RotaryIndex checks below.
            get { return new string[] { "main", "virtualinputs" }; }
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
            get 
            { 
                return new string[]
                {
                    "main_mes_select_delegate_flags",

                    "main_mes_value",

                    // do transition to preview
                    "main_mes_take",
                    "main_mes_auto",
                    "main_mes_reversed_auto",

                    // do key transition to preview
                    "main_mes_dsk1_take",
                    "main_mes_dsk1_auto",
                    "main_mes_dsk2_take",
                    "main_mes_dsk2_auto",
                    "main_mes_dsk3_take",
                    "main_mes_dsk3_auto",
                    "main_mes_dsk4_take",
                    "main_mes_dsk4_auto",

                    // do Fade To Black & key transition to preview
                    "main_mes_ftb_auto",

                    // selection transition and speed
                    "main_mes_select_fade",
                    "main_mes_select_saved_nonfade_transition",
                    "main_mes_switch_transition",

                    // transition speed control
                    "main_mes_adjust_speed",
                    "main_mes_speed_next_preset",
                    "main_mes_toggle_reverse",
                    "main_mes_toggle_autoreverse",
                    "main_mes_a_switch_color_group",
                    "main_mes_b_switch_color_group",

                    // fire and forget previz operations
                    "copy_main_mes_to_previz",
                    "copy_previz_to_main_mes"
                }; 
            }
        }

        /// <summary>
        /// the delegate instance that is handling transitions when the delegate selection is on "main"
        /// </summary>
        public TransitionDelegate TransitionDelegateOnMain
        {
            get { return _TransitionDelegateOnMain; }
            set { _TransitionDelegateOnMain = value; }
        }

        /// <summary>
        /// collection of delegate instances that are handling transitions when the delegate selection is on "me" or "ps" etc
        /// </summary>
        public List<TransitionDelegate> TransitionDelegatesOnMes
        {
            get { return _TransitionDelegatesOnMes; }
            set { _TransitionDelegatesOnMes = value; }
        }

        /// <summary>
        /// called when the delegate selection changes
        /// </summary>
        protected override void OnSelectionChanged(IEnumerable<DelegateOption> oldSelection, IEnumerable<DelegateOption> newSelection)
        {
            Shortcuts shortcuts = Shortcuts.GetShortcuts();

            // for any details about the selection and feedback
            shortcuts.SetState("main_mes_delegate",
                (RotaryIndex == 0) ? "main" : "virtualinputs");
            // Publishes a one-hot flag for the selection: index 0 gives 1 and index 1 gives 2.
            shortcuts.SetState("main_mes_delegate_flags", 
                (int)System.Math.Pow(2, RotaryIndex));

            // Re-seeds the mirrored flags from the newly selected bus so feedback is right
            // immediately after switching.
            object value = shortcuts.GetState((RotaryIndex == 0) ? "main_delegate_flags" : "virtualinputs_select_delegate_flags");
            shortcuts.SetState("main_mes_select_delegate_flags", value);

            // base class needs to notify the selected modules
            base.OnSelectionChanged(oldSelection, newSelection);
        }

        /// <summary>
        /// called by the base class to send a message to the client module
        /// </summary>
        protected override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            // this is the same as would be on the "main" button bank
            bool bForMain = false;
            // Tells whether "main" is among the selected options, compared case-insensitively,
            // which decides where the T-bar is routed.
            foreach (var v in SelectedOptions)
            {
                if (System.String.Equals("main", v.Prefix, System.StringComparison.OrdinalIgnoreCase))
                {
                    bForMain = true;
                    break;
                }
            }

            if (0 == System.String.Compare(e.ShortcutName, "main_mes_select_delegate_flags", true))
            {
                // Writes to the mirrored flags are redirected to the real flag shortcut of the
                // current bus, and the event is not passed to the base class.
                e.ShortcutName = (RotaryIndex == 0) ? "main_delegate_flags" : "virtualinputs_select_delegate_flags";

                Shortcuts.GetShortcuts().TriggerShortcut(e.ShortcutName, e, ShortcutProcessing.ModifySize, e.IsLogged);
            }
            else
            {
                if (e.ShortcutName.Equals("copy_main_mes_to_previz"))
                {
                    // Previz copies go to the main or the ME variant depending on the rotary, and
                    // are always logged.
                    e.ShortcutName = (RotaryIndex == 0) ? "copy_main_to_previz" : "copy_me_to_previz";

                    Shortcuts.GetShortcuts().TriggerShortcut(e.ShortcutName, e, ShortcutProcessing.ModifySize, true);
                }
                else if (e.ShortcutName.Equals("copy_previz_to_main_mes"))
                {
                    e.ShortcutName = (RotaryIndex == 0) ? "copy_previz_to_main" : "copy_previz_to_me";

                    Shortcuts.GetShortcuts().TriggerShortcut(e.ShortcutName, e, ShortcutProcessing.ModifySize, true);
                }
                // handle transition delegation
                else if (TransitionDelegateOnMain != null &&
                    System.String.Equals(e.ShortcutName, "main_mes_value", System.StringComparison.OrdinalIgnoreCase))
                {
                    // MinValue stays when the value is neither a double nor a parsable string; a
                    // failed TryParse sets it to 0. A null value throws on GetType.
                    double dblTbarValue = double.MinValue; 
                    
                    if(e.Value.GetType() == typeof(double))
                    {
                       dblTbarValue = (double)e.Value; 
                    }
                    else if (e.Value.GetType() == typeof(string))
                    {
                        double.TryParse((string)e.Value, out dblTbarValue); 
                    }

                    Utilities.FrameworkDebugOutput("tbar: " + dblTbarValue.ToString(), "TBAR"); 

                    // processes the T-bar to its destination if the current button isn't main, but
                    // excludes the transition that would naturally be handled because its btn selected
                    // is same as the current selection of the delegate. This is a workaround to the shortcut
                    // API which fires when IsSelected is true even if the bank is not turned on.
                    if (bForMain)
                    {
                        // With main selected, only the ME delegates are driven here, since main
                        // gets the T-bar through normal delegation; otherwise the main delegate is
                        // driven here.
                        foreach (var otherTransitionDelegate in _TransitionDelegatesOnMes)
                        {
                            otherTransitionDelegate.ProcessTbarChangedWithoutMe(dblTbarValue);
                        }
                    }
                    else
                    {
                        TransitionDelegateOnMain.ProcessTbarChangedWithoutMe(dblTbarValue);
                    }
                }

                // Every shortcut except the flags redirect, including the T-bar value and previz
                // copies, is also passed to the selected modules.
                base.DelegateShortcut(sender, e);
            }
        }

        private TransitionDelegate _TransitionDelegateOnMain = null; 
        private List<TransitionDelegate> _TransitionDelegatesOnMes = new List<TransitionDelegate>(); 
    }
}
