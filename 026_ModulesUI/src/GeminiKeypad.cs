/*
 * Turns key presses on a control-surface keypad into actions through the shared Shortcuts service.
 * The constructor wires every handler. With num lock on, the "_digit" shortcut collects key
 * indexes into a three-digit code that is sent as a "surface_macro". With num lock off, the same
 * keys fire recording, chopping and still-grab shortcuts directly. The lock modifier key either
 * adds index 7 to the code or drives the key lock, and other modifier changes or two idle seconds
 * clear a partial code. Record state is mirrored back onto the keypad, and the lock flags are
 * published as "gemini_numlock" and "gemini_keylock" states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Components.UI.Controls.Utilities;
using Components.UI.Services;
using Components.UI.Services.Services;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Modules.UI
{
	public class GeminiKeypad : IDisposable
	{
		#region Constants
		/// <summary>
		/// With num lock off, key indexes 1 to 4 fire record_start_and_chop and pass the index
		/// minus one, so key 1 sends 0 and key 4 sends 3.
		/// </summary>
		protected const int ReplayRangeMinimum = 1;
		protected const int ReplayRangeMaximum = 4;
		/// <summary>
		/// Indexes 7, 8 and 9 are the lock, grab-still and record keys; all three fall inside the 0
		/// to 9 range that the digit handler accepts.
		/// </summary>
		protected const int LockIndex = 7;
		protected const int GrabIndex = 8;
		protected const int RecordIndex = 9;
		/// <summary>
		/// Serves both as the idle time after which a partial code is dropped and as the interval
		/// handed to PeriodicTask.RunSuccessive for the shift blink.
		/// </summary>
		protected const int KeypadTimeoutMilliseconds = 2000; 
		#endregion

		#region Members
		protected string _Name;
		protected string _DisplayName;
		/// <summary>
		/// When true, the gemini_numlock and record_toggle handlers are never attached and
		/// IsNumLockOn always reports true.
		/// </summary>
		protected bool _IsNumLockAlwaysOn;
        public bool IsKeyLockOn 
        {
            get
            {
                return _IsKeyLockOn;
            }
            set
            {
				// Only a real change republishes the key states and sends the
				// disabled_keys_trigger command, so repeated assignments from the lock handler
				// send nothing.
				if (_IsKeyLockOn != value)
				{
					_IsKeyLockOn = value;
					SetKeyStates();
                    Shortcuts.GetShortcuts().SendSurfaceCommand(
                        new XElement("disabled_keys_trigger", new XAttribute("enable", _IsKeyLockOn)), false);
				}
            }
        }
        private bool _IsKeyLockOn = false;
		protected bool _IsNumLockOn;
		/// <summary>
		/// Holds key indexes 0 to 9, each one character long, so three entries form a code such as
		/// "123".
		/// </summary>
		protected Queue<int> _DigitsPressed = new Queue<int>();
		protected System.Windows.Forms.Timer _KeypadTimeoutTimer;
		protected ControlSurface _CS;
		private bool _Disposed = false;

		#endregion

		#region Construction & De-Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="GeminiKeypad" /> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="displayName">The display name.</param>
		/// <param name="isNumLockAlwaysOn">if set to <c>true</c> [is num lock always on].</param>
		public GeminiKeypad(string name, string displayName, bool isNumLockAlwaysOn)
		{
			_CS = LazySingleton<ControlSurface>.Instance;
			_KeypadTimeoutTimer = new System.Windows.Forms.Timer();
            _KeypadTimeoutTimer.Interval = KeypadTimeoutMilliseconds;
            // Each tick drops a partial code; EnqueueDigit restarts the timer on every digit, so a
            // code is lost after two seconds without a key.
            _KeypadTimeoutTimer.Tick += (object sender, EventArgs args) => { ResetDigits(); };
			_Name = name;
			_DisplayName = displayName;
			_IsNumLockAlwaysOn = isNumLockAlwaysOn;
            _IsKeyLockOn = false;
            _IsNumLockOn = true;
			  
            Shortcuts.GetShortcuts().SetState("gemini_numlock", _IsNumLockOn);
			if (!_IsNumLockAlwaysOn)
			{
				Shortcuts.GetShortcuts().AttachToShortcut("gemini_numlock", (object sender, ShortcutEventArgs e) =>
				{
					// Toggling also clears any partial code, so digits typed in one mode never
					// complete a code in the other.
					_IsNumLockOn = !_IsNumLockOn;
					ResetDigits();
				    SetKeyStates();
				});
			}

            // Handles selection shortcut
            Shortcuts.GetShortcuts().AttachToShortcut(_Name + "_digit", (object sender, ShortcutEventArgs e) =>
                {
                    // The value stays -1 when it is neither an int nor a parsable string.
                    int digit = -1;
                    if (e.Value is int)
                        digit = (int)e.Value;
                    else if (e.Value is string)
                        int.TryParse(e.Value as string, out digit);

                    // The value is read as a bit flag: 512 gives power 9, and a value that is not
                    // a power of two is floored, so 6 gives 2.
                    int power = (int)(Math.Log(digit, 2)); // Component powers of 2

                    // Only indexes 0 to 9 go on; 1024, which gives 10, is ignored.
                    if (power < 0 || power > 9)
                        return;

                    if (_IsNumLockOn)
                        EnqueueDigit(power);
                    else // No Num lock
                    {
                        // For example, a value of 4 gives power 2 and triggers
                        // record_start_and_chop with 1; indexes 0, 5, 6 and 7 do nothing while num
                        // lock is off.
                        if (power >= ReplayRangeMinimum && power <= ReplayRangeMaximum)
                            Shortcuts.GetShortcuts().TriggerShortcut("record_start_and_chop", power - 1);
                        else if (power == GrabIndex)
                            Shortcuts.GetShortcuts().TriggerShortcut("grab_still");
                        else if (power == RecordIndex)
                        {
                            // Holding shift turns the record key into a stop.
                            if (ControlSurface.IsShift)
                                Shortcuts.GetShortcuts().TriggerShortcut("record_stop");
                            else
                            {
                                object otbOn = Shortcuts.GetShortcuts().GetState("record_toggle");
                                // When record_toggle already holds a positive int, record_start is
                                // not triggered; instead two actions that set gemini_shift_blink
                                // on and then off are handed to PeriodicTask.RunSuccessive.
                                if (otbOn is int && (int)otbOn > 0)
                                {
                                    PeriodicTask.RunSuccessive(TimeSpan.FromMilliseconds(KeypadTimeoutMilliseconds), default(CancellationToken),
                                        () => { Shortcuts.GetShortcuts().SetState("gemini_shift_blink", true); },
                                        () => { Shortcuts.GetShortcuts().SetState("gemini_shift_blink", false); }
                                        );
                                }
                                else
                                    Shortcuts.GetShortcuts().TriggerShortcut("record_start");
                            }

                        }
                    }
                });

            // Handles selection reset shortcut
            Shortcuts.GetShortcuts().AttachToShortcut(_Name + "_reset", (object sender, ShortcutEventArgs e) =>
                {
                    ResetDigits();
                });

            // Handles modifier key changed events
            _CS.ModifierKeyChanged += (object o, ModifierKeyChangedEventArgs e) =>
                {
                    if (e.ModifierKey == _Name + "_lock")
                    {
						// While Alt is held, the lock key is ignored.
						if (_CS.Alt)
						{
							// do nothing
                        }
                        else if (IsNumLockOn)
                        {
                            // Under num lock the lock key acts as key 7 of a code: key lock is
                            // cleared, and only the press (NewValue true) adds the digit, not the
                            // release.
                            IsKeyLockOn = false;
                            if (e.NewValue)
							EnqueueDigit(LockIndex);
						}
						else
						{
                            // With num lock off, the key lock follows the surface's Lock flag.
                            IsKeyLockOn = _CS.Lock;
						}
                    }
                    else
                    {
                        // Pressing Alt keeps a partial code; releasing Alt or changing any other
                        // modifier clears it.
                        if (e.ModifierKey == "alt" && _CS.Alt)
                        {
                            // Alt modifier change shouldn't reset the digits
                            return;
                        }

                        ResetDigits();
                    }
                };

            // Attached only when num lock can be switched off, because OnRecordStateChanged acts
            // only in that mode.
            if (!isNumLockAlwaysOn)
            {
                Shortcuts.GetShortcuts().AttachToStateChange("record_toggle", OnRecordStateChanged);
            }
        }

        /// <summary>
        /// On Keypad state changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRecordStateChanged(object sender, FeedbackEventArgs e)
        {
            // Does nothing while num lock is on; otherwise it lights the record key from the
            // record state.
            if (!IsNumLockOn)
            {
                object otbOn = e.Value;

                //Gemini pro lookup table is based on powers of 2 rather than gemini 2 which is based on hex values
                if (otbOn is int)
                {
                    int keypadstate = 0;
                    if ((int)otbOn > 0)
                    {
                        // A positive record_toggle gives 2^9 = 512, the bit of key 9 in the same
                        // power-of-two encoding the digit handler reads; any other int sets 0.
                        var powerval = Math.Pow(2, RecordIndex);
                        keypadstate = keypadstate + (int)powerval;
                    }
                    Shortcuts.GetShortcuts().SetState(_Name + "_digit", keypadstate);
                }
            }
        }

		/// <summary>
		/// Gets a value indicating whether this instance is num lock on.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is num lock on; otherwise, <c>false</c>.
		/// </value>
		public bool IsNumLockOn
		{
			get { return _IsNumLockAlwaysOn || _IsNumLockOn; }
		}

		/// <summary>
		/// Enqueues the digit.
		/// </summary>
		/// <param name="digit">The digit.</param>
        public void EnqueueDigit(int digit)
        {
            // A full queue is cleared before the new digit is added, so a fourth digit starts a
            // new code.
            if (_DigitsPressed.Count >= 3)
                ResetDigits();

            _DigitsPressed.Enqueue(digit);
            if (_DigitsPressed.Count == 3)
            {
                // Digits join in press order, so 1, 2, 3 becomes "123" and is sent as "<display
                // name> 123"; without a display name the code is dropped unsent.
                string command = _DigitsPressed.Select(d => d.ToString()).Aggregate((string current, string next) => current + next);
                if (!string.IsNullOrEmpty(_DisplayName))
                    Shortcuts.GetShortcuts().TriggerShortcut("surface_macro", string.Format("{0} {1}", _DisplayName, command));
                ResetDigits();
            }
            else
            {
                // Stop followed by Start restarts the countdown, so the two seconds count from the
                // latest digit.
                _KeypadTimeoutTimer.Stop();
                _KeypadTimeoutTimer.Start();
            }
        }

		/// <summary>
		/// Resets the digits.
		/// </summary>
        public void ResetDigits()
        {
            _KeypadTimeoutTimer.Stop();
            _DigitsPressed.Clear();
		}
		#endregion

        #region IDisposable
        /// <summary>
        /// Releases unmanaged and - Optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - Optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // _Disposed turns later calls into no-ops, so the timer is disposed at most once.
            if (!_Disposed)
            {
                if (_KeypadTimeoutTimer != null)
                    _KeypadTimeoutTimer.Dispose();
                _Disposed = true;
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="T:Modules.UI.GeminiKeypad" /> class.
        /// </summary>
        ~GeminiKeypad()
        {
            Dispose(false);
        }

	    protected void SetKeyStates()
	    {
            // Publishes the toggled num-lock flag rather than IsNumLockOn, together with the key
            // lock.
            Shortcuts.GetShortcuts().SetState("gemini_numlock", _IsNumLockOn);
            Shortcuts.GetShortcuts().SetState("gemini_keylock", _IsKeyLockOn);
	    }

        #endregion
    }
}
