/*
 * Routes joystick and control-surface shortcuts to the selected PTZ inputs. Axis values from 0 to
 * 255 become speeds from -1 to 1, which are sent as pan, tilt, zoom or focus shortcuts to every
 * selected option; a repeated value is not sent again. Focus axis values are only stored in
 * _focusDelta. A timer ticks every 150 ms, and each tick lets a background thread send the scaled
 * delta back through DelegateShortcut. Shift, Ctrl and joystick-button toggles track modifier
 * state and can switch auto focus. Flag shortcuts toggle auto focus or auto iris for each input
 * whose bit is set. Session exit or Dispose ends the thread loop.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Timers;

using Delegate = Components.UI.Shortcuts.Delegate;


namespace Modules.UI
{
    public sealed class PtzDelegate : Delegate, IDisposable
    {


        #region Ctors

        /// <summary>
        /// A null ptzIndex adds nothing to the string. For example, "ptz" with index 3 gives base
        /// names "ptz3" and "ptz3_delegate".
        /// </summary>
        public PtzDelegate(string prefix, int? ptzIndex = null, GeminiJoystickModeDelegate gjmd = null)
            : base(prefix + ptzIndex, prefix + ptzIndex + PTZsShortcutSelect)
        {
            if (gjmd != null)
            {
                gjmd.SelectionChanged += gjmd_SelectionChanged;
                // Called once at once so FocusMode matches the current selection before any event
                // arrives.
                gjmd_SelectionChanged(gjmd, null);
            }
            
            Prefix = prefix;
            _pTzIndex = ptzIndex;
            // Prefix and _pTzIndex are set before Init because ClientShortcuts builds its names
            // from them.
            Init();
            SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;


            // Background thread so it never keeps the process alive; it loops until the exit event
            // or disposal sets IsExiting.
            var deltasThread = new Thread(UpdateDeltasThreadProc)
            {
                IsBackground = true,
                Name = "UI.PTZDelegateThread"
            };
            // The thread blocks on _ThrottleResetEvent, so it does no work until the timer starts.
            deltasThread.Start();


            // Each tick sets the event, releasing one pass of UpdateDeltas.
            _ThrottleTimer.Elapsed += ProcessTimer;
            _ThrottleTimer.Start();

            JoystickButtonIsDown = false;
        }

        /// <summary>
        /// FocusMode is true when any selected option's prefix equals "focus", ignoring case. The
        /// event args are not used, which is why a null can be passed.
        /// </summary>
        void gjmd_SelectionChanged(object sender, DelegateSelectionChangedArgs e)
        {
            FocusMode = (sender as Delegate).SelectedOptions.Any(x => String.Compare(x.Prefix, "focus", true) == 0);
        }
        #endregion


        #region Fields

        private bool _Disposed = false;
        /// <summary>
        /// System.Timers.Timer repeats by default, so this ticks every 150 ms until it is disposed.
        /// </summary>
        private System.Timers.Timer _ThrottleTimer = new System.Timers.Timer { Interval = MillisecondsBetweenUpdates };

        /// <summary>
        /// An AutoResetEvent releases one WaitOne per Set, so ticks do not pile up into bursts.
        /// </summary>
        private AutoResetEvent _ThrottleResetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Holds the last normalised value for each axis shortcut name, so unchanged values are not
        /// sent again.
        /// </summary>
        private Dictionary<string, double> _CachedPtzAxisValues = new Dictionary<string, double>();
        
        #endregion


        #region Delegate Overloads

        private const string PTZsShortcutSelect = "_delegate";
        private readonly string Prefix;


        private const int MillisecondsBetweenUpdates = 150;
        /// <summary>
        /// Scales each tick's focus step. Full deflection of 1.0 gives 0.03 per tick, about 0.2 per
        /// second at 150 ms.
        /// </summary>
        private const double DeltaFactor = .03;

        /// <summary>
        /// Ranges from -1 to 1. Shortcut handlers write it and the delta thread reads it, always
        /// through Interlocked.
        /// </summary>
        private double _focusDelta;
        private int? _pTzIndex;

        /// <summary>
        /// Releasing Shift also releases the joystick button state.
        /// </summary>
        private bool ShiftIsDown
        {
            get { return Shift; }
            set
            {
                if (Shift == value)
                    return;

                Shift = value;
                if (!value)
                    JoystickButtonIsDown = false;
            }
        }

        /// <summary>
        /// A Ctrl change alone does not re-evaluate auto focus. That happens only when it clears
        /// the joystick button.
        /// </summary>
        private bool CtrlIsDown
        {
            get { return Ctrl; }
            set
            {
                if (Ctrl == value)
                    return;

                Ctrl = value;
                if (!value)
                    JoystickButtonIsDown = false;
            }
        }

        /// <summary>
        /// A real change publishes "hlc_joystick_button_down" and re-evaluates auto focus through
        /// ModifierKeysChanged.
        /// </summary>
        private bool JoystickButtonIsDown
        {
            get { return Joystickbutton; }
            set
            {
                if (Joystickbutton == value)
                    return;

                Joystickbutton = value;
                Shortcuts.GetShortcuts().SetState("hlc_joystick_button_down", value);
                // entering/exiting auto focus mode should pass through ctrl state
                ModifierKeysChanged();
            }
        }

        /// <summary>
        /// A new array of 44 inputs, ptz_input1 to ptz_input44, is built on every read.
        /// </summary>
        public override string[] Options
        {
            get
            {
                return new string[]
                {
                    "ptz_input1",
                    "ptz_input2",
                    "ptz_input3",
                    "ptz_input4",
                    "ptz_input5",
                    "ptz_input6",
                    "ptz_input7",
                    "ptz_input8",


                    "ptz_input9",
                    "ptz_input10",
                    "ptz_input11",
                    "ptz_input12",
                    "ptz_input13",
                    "ptz_input14",
                    "ptz_input15",
                    "ptz_input16",




                    "ptz_input17",
                    "ptz_input18",
                    "ptz_input19",
                    "ptz_input20",
                    "ptz_input21",
                    "ptz_input22",
                    "ptz_input23",
                    "ptz_input24",




                    "ptz_input25",
                    "ptz_input26",
                    "ptz_input27",
                    "ptz_input28",
                    "ptz_input29",
                    "ptz_input30",
                    "ptz_input31",
                    "ptz_input32",


                    "ptz_input33",
                    "ptz_input34",
                    "ptz_input35",
                    "ptz_input36",
                    "ptz_input37",
                    "ptz_input38",
                    "ptz_input39",
                    "ptz_input40",


                    "ptz_input41",
                    "ptz_input42",
                    "ptz_input43",
                    "ptz_input44"
                    
                };
            }
        }

        /// <summary>
        /// The two "_flags_set_auto_*" entries are real names only when Prefix is "ptzs". Otherwise
        /// they are empty strings.
        /// </summary>
        public override string[] ClientShortcuts
        {
            get
            {
                return new string[]
                {
                    Prefix + _pTzIndex + "_select_preset",
                    Prefix + _pTzIndex + "_set_speed_delta_value",
                    Prefix + _pTzIndex + "_save_preset",
                    "joystick_reset_vectors",
                    Prefix + _pTzIndex + "_x_value",
                    Prefix + _pTzIndex + "_y_value",
                    Prefix + _pTzIndex + "_z_value",
                    Prefix + _pTzIndex + "_z_alt_value",
                    Prefix + _pTzIndex + "_save_to_emem",
                    Prefix + _pTzIndex + "_load_from_emem",
                    Prefix + _pTzIndex + "_restore_default_emem",
                    Prefix + _pTzIndex + "_clear_emem",
                    Prefix + _pTzIndex + "_rename_emem",
                    Prefix + _pTzIndex + "_preset_focus_select",
                    Prefix + _pTzIndex + "_preset_select",


                    "cs_shift_changed", 
                    "cs_ctrl_changed", 
                    Prefix + _pTzIndex + "_joystick_reset_vectors", 

                    Prefix.Equals("ptzs") ? Prefix + "_flags_set_auto_focus" : String.Empty ,
                    Prefix.Equals("ptzs") ? Prefix + "_flags_set_auto_iris" : String.Empty ,

                    "_preset_focus_select",
                    "_preset_select",
                    Prefix + _pTzIndex + "_set_auto_focus",
                    Prefix + _pTzIndex + "_set_auto_iris",
                    Prefix + _pTzIndex + "_set_focus_value_delta",
                    Prefix + _pTzIndex + "_set_iris_value_delta",

                    Prefix + _pTzIndex + "_set_zoom_speed"
                };
            }
        }

        /// <summary>
        /// The first eight inputs are listed as excluded from multi-select.
        /// </summary>
        public override string[] ExcludeFromMultiSelect
        {
            get
            {
                return new string[]
                {
                "ptz_input1",
                "ptz_input2",
                "ptz_input3",
                "ptz_input4",
                "ptz_input5",
                "ptz_input6",
                "ptz_input7",
                "ptz_input8",
                };
            }
        }

        /// <summary>
        /// The first currently selected option gets "_reset_speeds" before the base handles the new
        /// flags.
        /// </summary>
        public override void SelectDelegateFlags(long flags)
        {

            if (SelectedOptions.Count() > 0)
                Shortcuts.GetShortcuts().TriggerShortcut(SelectedOptions.First().Prefix + "_reset_speeds");
            base.SelectDelegateFlags(flags);
        }
        protected sealed override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            // "_z_alt_value" always drives focus. "_z_value" drives focus when the Gemini is
            // connected and FocusMode is set, or when it is not connected and the joystick button
            // is down.
            if (e.ShortcutName == Prefix + _pTzIndex + "_z_alt_value" ||
                (
                (ProductSurfaceDelegate.GeminiConnected && FocusMode) ||
                (!ProductSurfaceDelegate.GeminiConnected && JoystickButtonIsDown)) && e.ShortcutName == Prefix + _pTzIndex + "_z_value"
                )
            {
                // There is no centre dead zone here. For example, 192 gives 0.5, 0 gives -1, and
                // 127 gives about -0.008.
                Interlocked.Exchange(ref _focusDelta, ((Convert.ToDouble(e.Value) - 128) / 128));
            }
            else if (e.ShortcutName == "cs_shift_changed")
            {
                // Each event flips the Shift state rather than reading the value. Focus drift
                // stops, and on release the selected options' speeds are reset.
                ShiftIsDown = !ShiftIsDown;
                Interlocked.Exchange(ref _focusDelta, 0d);
                if (!ShiftIsDown)
                    DelegateResetSpeeds(e);
            }
            else if (e.ShortcutName == "cs_ctrl_changed")
            {
                Interlocked.Exchange(ref _focusDelta, 0);
                CtrlIsDown = !CtrlIsDown;
            }
            else if (e.ShortcutName == Prefix + _pTzIndex + "_joystick_reset_vectors")
            {
                // Zoom is stopped and focus drift cleared before the joystick button state flips.
                Shortcuts.GetShortcuts().TriggerShortcut(Prefix + _pTzIndex + "_set_zoom_speed", (double)0);
                Interlocked.Exchange(ref _focusDelta, 0d);
                JoystickButtonIsDown = !JoystickButtonIsDown;
            }
            else if (e.ShortcutName == "joystick_reset_vectors")
            {
                Shortcuts.GetShortcuts().TriggerShortcut(Prefix + _pTzIndex + "_set_zoom_speed", (double)0);
                Interlocked.Exchange(ref _focusDelta, 0d);
                JoystickButtonIsDown = !JoystickButtonIsDown;
            }
            else if (e.ShortcutName.EndsWith("_flags_set_auto_focus"))
            {
                // The unboxing cast needs a boxed int or null. A null value does nothing.
                int? val = (int?)e.Value;
                if (val.HasValue)
                {
                    // Set bits become 1-based input numbers. For example, 5 (bits 0 and 2) gives
                    // ptz_input1 and ptz_input3.
                    var bitArray = new BitArray(new int[] { val.Value });
                    var indexList = GetListOfIndexesForBitsSetTrue(bitArray, false);

                    foreach (var x in RepeatStringWithListOfIndexesAppended("ptz_input", indexList))
                    {
                        // "ptzs_flags_set_auto_focus" becomes, for example,
                        // "ptz_input1_set_auto_focus".
                        var shortcutEventArgs = new ShortcutEventArgs() { ShortcutName = e.ShortcutName.Replace("ptzs_flags", x) };
                        bool? stateVal = (bool?)Shortcuts.GetShortcuts().GetState(shortcutEventArgs.ShortcutName);
                        // Only inputs with a known boolean state are toggled. Others are skipped.
                        if (stateVal.HasValue)
                        {
                            // toggle the state
                            shortcutEventArgs.Value = !stateVal.Value;
                            Shortcuts.GetShortcuts().TriggerShortcut(shortcutEventArgs.ShortcutName, shortcutEventArgs);
                        }
                    }
                }
            }
            else if (e.ShortcutName.EndsWith("_flags_set_auto_iris"))
            {
                // Works like the auto focus branch, but for auto iris.
                int? val = (int?)e.Value;
                if (val.HasValue)
                {
                    var bitArray = new BitArray(new int[] { val.Value });
                    var indexList = GetListOfIndexesForBitsSetTrue(bitArray, false);

                    foreach (var x in RepeatStringWithListOfIndexesAppended("ptz_input", indexList))
                    {
                        var shortcutEventArgs = new ShortcutEventArgs() { ShortcutName = e.ShortcutName.Replace("ptzs_flags", x) };
                        bool? stateVal = (bool?)Shortcuts.GetShortcuts().GetState(shortcutEventArgs.ShortcutName);
                        if (stateVal.HasValue)
                        {
                            // toggle the state
                            shortcutEventArgs.Value = !stateVal.Value;
                            Shortcuts.GetShortcuts().TriggerShortcut(shortcutEventArgs.ShortcutName, shortcutEventArgs);
                        }
                    }
                }
            }
            
            else
            {
                // Pan, tilt and zoom values are fully handled here. Anything else goes to the
                // base.
                if (DelegatePanTiltZoomEvents(e))
                    return;
                base.DelegateShortcut(sender, e);
            }
        }

        /// <summary>
        /// A BitArray built from one int has 32 bits, so indices run from 0 to 31, or 1 to 32 when
        /// ZeroBased is false.
        /// </summary>
        public List<int> GetListOfIndexesForBitsSetTrue(BitArray theBitArray, bool ZeroBased = true)
        {
            var returnList = new List<int>();
            for (int i = 0; i < theBitArray.Length; i++)
            {
                if (theBitArray[i] == true)
                {
                    returnList.Add(i + (ZeroBased ? 0 : 1));
                }
            }
            return returnList;
        }

        /// <summary>
        /// For example, "ptz_input" with [1, 3] gives ["ptz_input1", "ptz_input3"].
        /// </summary>
        public static List<string> RepeatStringWithListOfIndexesAppended(string RepeatedString, List<int> ListOfIndexes)
        {
            return ListOfIndexes.Select(i => RepeatedString + i).ToList<string>();
        }
        /// <summary>
        /// Every selected option is sent "_reset_speeds". The result is always true.
        /// </summary>
        bool DelegateResetSpeeds(ShortcutEventArgs e)
        {
            foreach (var option in SelectedOptions)
            {
                var vectorArgs = e.Clone();
                vectorArgs.ShortcutName = option.Prefix + "_reset_speeds";
                ms_shortcuts.TriggerShortcut(vectorArgs.ShortcutName, vectorArgs, ShortcutProcessing.AllHandlersSync, true);
            }
            return true;
        }
        protected sealed override void HandleSelectDelegateFlags(object sender, ShortcutEventArgs e)
        {
            // Null args or a null value are ignored without calling the base.
            if (e == null || e.Value == null)
                return;

            if(ShiftIsDown)
                DelegateResetSpeeds(e);
            base.HandleSelectDelegateFlags(sender, e);
        }

        private bool DelegatePanTiltZoomEvents(ShortcutEventArgs e)
        {
            string[] sXYZ = new string[] { "x", "y", "z" };

            foreach (string item in sXYZ)
            {
                // A conversion failure is swallowed, and the next axis name is tried.
                try
                {
                    string s = string.Format(Prefix + _pTzIndex + "_{0}_value", item);
                    if (e.ShortcutName == s)
                    {
                        double val = 0;
                        double shortcutValue = Convert.ToDouble(e.Value);

                        // A value of 127 or 128 counts as center and gives 0. A value of 255 gives
                        // 1. Anything else maps as (v - 128) / 128; for
                        // example 64 gives -0.5.
                        if (shortcutValue >= 127 && shortcutValue <= 128) // work around devices that send 128 for a center value instead of the 127 in the spec
                            val = 0;
                        else if (shortcutValue == 255)
                            val = 1.0;
                        else
                            val = (shortcutValue - 128.0) / 128.0;
                        // make sure the value has actually changed
                        if (_CachedPtzAxisValues.ContainsKey(e.ShortcutName) && val == _CachedPtzAxisValues[e.ShortcutName])
                        {
                            // An unchanged value moves on to the other axis names, which cannot
                            // match. The method then returns false, and the caller passes the
                            // event to the base.
                            continue;
                        }
                        // The cache is updated before the option loop, so a value dropped below in
                        // focus mode still counts as seen.
                        _CachedPtzAxisValues[e.ShortcutName] = val; // remember the value for next time

                        foreach (var option in SelectedOptions)
                        {
                            var shortcut = e.Clone();
                            switch (item)
                            {
                                case "x":
                                    // ignore x, while focusing
                                    if (FocusMode)
                                        return false;

                                    // pan
                                    shortcut.ShortcutName = option.Prefix + "_set_pan_speed";
                                    break;
                                case "y":
                                    // ignore y, while focusing
                                    if (FocusMode)
                                        return false;

                                    // Inverted so that pushing the joystick forward tilts in the
                                    // expected direction. The sign is applied when the value
                                    // is set, so every selected option gets the same sign.
                                    shortcut.ShortcutName = option.Prefix + "_set_tilt_speed";
                                    break;
                                // The z axis drives focus delta while focusing and zoom speed
                                // otherwise.
                                default: shortcut.ShortcutName = option.Prefix + (FocusMode ? "_set_focus_delta" : "_set_zoom_speed");
                                    break;
                            }
                            shortcut.Value = item == "y" ? -val : val;
                            shortcut.CreatedByDelegate = true;
                            e.Delegated = true;

                            ms_shortcuts.TriggerShortcut(shortcut.ShortcutName, shortcut, ShortcutProcessing.AllHandlersSync, true);
                        }
                        // Returns true for a matched axis even when no option is selected.
                        return true;
                    }
                }
                catch { }
            }

            return false;
        }

        private void UpdateDeltasThreadProc()
        {
            while (!IsExiting)
            {
                // Exceptions are logged on each pass, so the loop keeps running until IsExiting is
                // set.
                ExceptionLogger.PerformActionAndLogExceptions(UpdateDeltas);
            }
        }



        private void UpdateDeltas()
        {
            // deal with cumulative deltas
            _ThrottleResetEvent.WaitOne();

            // Exchanging the field with its own value reads the current delta without clearing it,
            // so a held axis keeps sending a step on every tick.
            double val = Interlocked.Exchange(ref _focusDelta, _focusDelta);
            if (val != 0)
            {
                // The step goes back through DelegateShortcut. For example, a delta of 0.5 sends
                // 0.015.
                DelegateShortcut(this, new ShortcutEventArgs(Prefix + _pTzIndex + "_set_focus_value_delta", val * DeltaFactor));
            }

        }

        private void ProcessTimer(object sender, ElapsedEventArgs e)
        {
            _ThrottleResetEvent.Set();
        }

        private void OnTCHDExit(object sender, EventArgs args)
        {
            IsExiting = true;
        }

        private void ModifierKeysChanged()
        {
            if (JoystickButtonIsDown && ((!ProductSurfaceDelegate.GeminiConnected && ShiftIsDown) || (ProductSurfaceDelegate.GeminiConnected && FocusMode)))
            {
                // Auto focus is turned on when Ctrl is up and off when Ctrl is down. This only
                // happens while the joystick button is down, with Shift (no Gemini) or FocusMode
                // (Gemini).
                DelegateShortcut(this, new ShortcutEventArgs(Prefix + _pTzIndex + "_set_auto_focus", (!CtrlIsDown)));
            }
        }


        private bool IsExiting { get; set; }

        private bool Shift { get; set; }

        private bool Ctrl { get; set; }

        private bool Joystickbutton { get; set; }

        private bool FocusMode { get; set; }
        #endregion


        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both handles are released on either path. On Dispose the waiting thread is released
        /// first, so it sees IsExiting and ends; the session-exit handler stays attached.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                }
                IsExiting = true;
                _ThrottleTimer.Dispose();
                if (disposing)
                    _ThrottleResetEvent.Set();
                _ThrottleResetEvent.Dispose();
                _Disposed = true;
            }
        }

        ~PtzDelegate()
        {
            Dispose(false);
        }
        #endregion
    }
}
