/*
 * Models one trigger for a macro, either a keyboard chord or another GestureType, and keeps two
 * forms of it: a normalized Value such as "CTRL+SHIFT+A" and a display string such as "CTRL +
 * SHIFT + A". For keyboard input, the constructor and SetGesture first call SetKeyboardValue,
 * which strips spaces, uppercases, renames and reorders the parts. They then pass its result to
 * SetUserFriendlyValue, which parses each part as a WPF Key to pick a printable symbol, so the
 * second step depends on the first one's output form. Flags are guarded by SyncObject, Triggered
 * and ConflictedChanged are raised on the UI dispatcher, and equality compares Type and the
 * normalized Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Components.UI.Macros
{
    public sealed class Gesture : BaseNotifier
    {
        #region Fields (7) 

        private string _Value;
        private string _UserFriendlyValue;
        private bool _IsRepeat;
        private bool _IsEnabled;
        private bool _IsConflicted;
        private GestureType _Type;
        private MacroController _Owner;

        #endregion Fields 

        #region Events (2) 

        /// <summary>
        /// Raised by Trigger on the UI thread, and only while IsEnabled is true.
        /// </summary>
        public event EventHandler Triggered;
        /// <summary>
        /// Raised right after the IsConflicted notification and under the same change test.
        /// </summary>
        public event EventHandler ConflictedChanged;

        #endregion Events 

        #region Properties (7) 

        public bool IsConflicted
        {
            get
            {
                bool state = false;

                lock (SyncObject)
                {
                    state = _IsConflicted;
                }

                return state;
            }
            set
            {
                bool state = IsConflicted;

                lock (SyncObject)
                {
                    _IsConflicted = value;
                }

                if (ForceNotification || IsConflicted != state)
                {
                    NotifyPropertyChanged("IsConflicted");

                    // Invoke is synchronous, so a setter called off the UI thread waits until
                    // every ConflictedChanged handler has finished.
                    if (ConflictedChanged != null)
                    {
                        EventArgs eventArgs = EventArgs.Empty;

                        if (UIDispatcher.CheckAccess())
                            ConflictedChanged(this, eventArgs);
                        else
                            UIDispatcher.Invoke(ConflictedChanged, this, eventArgs);
                    }
                }
            }
        }

        public bool IsRepeat
        {
            get
            {
                bool state = false;

                lock (SyncObject)
                {
                    state = _IsRepeat;
                }

                return state;
            }
            set
            {
                bool state = IsRepeat;

                lock (SyncObject)
                {
                    _IsRepeat = value;
                }

                if (ForceNotification || IsRepeat != state)
                    NotifyPropertyChanged("IsRepeat");
            }
        }

        public bool IsEnabled
        {
            get
            {
                bool state = false;

                lock (SyncObject)
                {
                    state = _IsEnabled;
                }

                return state;
            }
            set
            {
                bool state = IsEnabled;

                lock (SyncObject)
                {
                    _IsEnabled = value;
                }

                if (ForceNotification || IsEnabled != state)
                    NotifyPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Read-only from outside; it changes only through the constructor, SetGesture and Reset,
        /// which write the field directly.
        /// </summary>
        public string Value
        {
            get
            {
                string value = string.Empty;

                lock (SyncObject)
                {
                    value = _Value;
                }

                return value;
            }
        }

        public string UserFriendlyValue
        {
            get
            {
                string value = string.Empty;

                lock (SyncObject)
                {
                    value = _UserFriendlyValue;
                }

                return value;
            }
        }

        public GestureType Type
        {
            get
            {
                GestureType type = GestureType.Keyboard;

                lock (SyncObject)
                {
                    type = _Type;
                }

                return type;
            }
        }

        public MacroController Owner
        {
            get
            {
                MacroController owner = null;

                lock (SyncObject)
                {
                    owner = _Owner;
                }

                return owner;
            }
            set
            {
                MacroController owner = Owner;

                lock (SyncObject)
                {
                    _Owner = value;
                }

                if (ForceNotification || Owner != owner)
                    NotifyPropertyChanged("Owner");
            }
        }

        #endregion Properties 

        #region Constructors (1) 

        /// <summary>
        /// Writes the fields directly, so construction raises no notifications. Only a non-empty
        /// keyboard value is normalized; any other type, or an empty or null keyboard value, is
        /// stored as given in both forms. A keyboard "None" is normalized to empty in both forms.
        /// </summary>
        public Gesture(GestureType type, string value)
        {
            _Type = type;
            _IsEnabled = true;
            _IsConflicted = false;

            if (type == GestureType.Keyboard && !string.IsNullOrEmpty(value))
            {
                SetKeyboardValue(value);
                SetUserFriendlyValue(_Value);
            }
            else
            {
                _UserFriendlyValue = _Value = value;
            }
        }

        #endregion Constructors 

        #region Methods (8) 

        // Public Methods (6) 

        public void Reset()
        {
            // Writes the fields without taking SyncObject and notifies all three properties
            // unconditionally. IsEnabled, IsRepeat, IsConflicted and Owner keep their values.
            _UserFriendlyValue = _Value = string.Empty;
            _Type = GestureType.Keyboard;

            NotifyPropertyChanged("Type");
            NotifyPropertyChanged("Value");
            NotifyPropertyChanged("UserFriendlyValue");
        }

        public void Trigger()
        {
            // A disabled gesture raises nothing, so no handler runs.
            if (IsEnabled == false)
                return;

            if (Triggered != null)
            {
                EventArgs empty = EventArgs.Empty;

                // Handlers always run on the UI thread; from another thread, Invoke blocks until
                // they return.
                if (UIDispatcher.CheckAccess())
                    Triggered(this, empty);
                else
                    UIDispatcher.Invoke(Triggered, this, empty);
            }
        }

        public void SetGesture(GestureType type, string value)
        {
            _Type = type;
            // The raw value is stored first so that a non-keyboard type keeps it; for keyboard
            // input it is overwritten below.
            _Value = value;

            if (Type == GestureType.Keyboard)
            {
                // Both "None" and empty clear the gesture, so a keyboard gesture set to "None"
                // ends with empty Value and UserFriendlyValue.
                if (value != "None" && string.IsNullOrEmpty(value) == false)
                {
                    SetKeyboardValue(value);
                    SetUserFriendlyValue(_Value);
                }
                else
                {
                    _UserFriendlyValue = _Value = string.Empty;
                }
            }
            else
            {
                _UserFriendlyValue = _Value = value;
            }

            // All three properties are notified even when nothing changed.
            NotifyPropertyChanged("Type");
            NotifyPropertyChanged("Value");
            NotifyPropertyChanged("UserFriendlyValue");
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // For example, a keyboard gesture built from "Shift+Control+A" prints as "Keyboard:
            // CTRL+SHIFT+A".
            return Enum.GetName(typeof(GestureType), this.Type) + ": " + Value;
        }

        public override bool Equals(object obj)
        {
            // Only an exact Gesture can match. Because Value is normalized, gestures made from
            // "Shift+Control+A" and "Control+Shift+A" compare equal.
            if (obj == null || obj.GetType() != typeof(Gesture))
                return false;

            Gesture cast = obj as Gesture;
            return cast.Type == this.Type && cast.Value == this.Value;
        }

        // Private Methods (2) 

        private void SetKeyboardValue(string value)
        {
            // Produces the canonical text stored in _Value, which Equals relies on. For example,
            // "Shift + Control + 1" splits on '+' into "Shift ", " Control " and " 1". These lose
            // their spaces, map to SHIFT, CTRL and D1, and after sorting are joined as
            // "CTRL+SHIFT+D1".
            if (string.IsNullOrEmpty(value) == false && value != "None")
            {
                // Split it apart
                string[] splitValue = value.Split("+".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                // Normalize each key
                for (int i = 0; i < splitValue.Length; i++)
                {
                    // Spaces are removed before any matching, so "Page Up" becomes "PageUp".
                    splitValue[i] = splitValue[i].Replace(" ", "");

                    // Map alt, control, shift and windows to their short names
                    if (splitValue[i] == "Alt" || splitValue[i] == "Control" || splitValue[i] == "Shift" || splitValue[i] == "Windows")
                    {
                        // Only exact-case names are renamed here; a part such as "alt" still ends
                        // as ALT through the uppercasing below.
                        splitValue[i] = splitValue[i].Replace("Alt", "ALT");
                        splitValue[i] = splitValue[i].Replace("Control", "CTRL");
                        splitValue[i] = splitValue[i].Replace("Shift", "SHIFT");
                        splitValue[i] = splitValue[i].Replace("Windows", "WIN");
                    }
                    else
                    {
                        int test = 0;
                        // A bare number is prefixed to match the Key enum's digit names, so "1"
                        // becomes "D1".
                        if (int.TryParse(splitValue[i], out test))
                        {
                            splitValue[i] = "D" + splitValue[i];
                        }
                    }

                    // Map the OEM key names to their numbered form
                    string upper = splitValue[i].ToUpper();
                    // The comparison ignores case, so the uppercased part can be tested against
                    // mixed-case names. "OemPipe" and "OemBackslash" both map to OEM5, and "`" and
                    // "OemTilde" both map to OEM3.
                    if (string.Compare(upper, "OemSemicolon", true) == 0)
                    {
                        splitValue[i] = "OEM1";
                    }
                    else if (string.Compare(upper, "OemQuestion", true) == 0)
                    {
                        splitValue[i] = "OEM2";
                    }
                    else if (string.Compare(upper, "`", true) == 0)
                    {
                        splitValue[i] = "OEM3";
                    }
                    else if (string.Compare(upper, "OemTilde", true) == 0)
                    {
                        splitValue[i] = "OEM3";
                    }
                    else if (string.Compare(upper, "OemOpenBrackets", true) == 0)
                    {
                        splitValue[i] = "OEM4";
                    }
                    else if (string.Compare(upper, "OemPipe", true) == 0)
                    {
                        splitValue[i] = "OEM5";
                    }
                    else if (string.Compare(upper, "OemCloseBrackets", true) == 0)
                    {
                        splitValue[i] = "OEM6";
                    }
                    else if (string.Compare(upper, "OemQuotes", true) == 0)
                    {
                        splitValue[i] = "OEM7";
                    }
                    else if (string.Compare(upper, "OemBackslash", true) == 0)
                    {
                        splitValue[i] = "OEM5";
                    }
                    else
                    {
                        // Any other part, including the renamed modifiers, is kept in upper case,
                        // so "a" becomes "A".
                        splitValue[i] = upper;
                    }
                }

                // When there is more than 1 key sort the items so that they are order CTRL+ALT+SHIFT+WIN
                if (splitValue.Length > 1)
                {
                    // Modifiers fill the leading slots in CTRL, ALT, SHIFT, WIN order. The other
                    // keys follow them in their input order.
                    List<string> modifiers = new List<string>();
                    // Duplicates are kept, so "Control+Control+A" normalizes to "CTRL+CTRL+A".
                    foreach (string item in splitValue)
                    {
                        if (item == "ALT" || item == "CTRL" || item == "SHIFT" || item == "WIN")
                        {
                            modifiers.Add(item);
                        }
                    }
                    // The comparer returns -1 for a pair already in CTRL, ALT, SHIFT, WIN order,
                    // 1 for a pair the other way round and 0 for a modifier with itself.
                    modifiers.Sort((left, right) =>
                    {
                        if (left == "CTRL" && right == "ALT")
                            return -1;
                        else if (left == "CTRL" && right == "SHIFT")
                            return -1;
                        else if (left == "CTRL" && right == "WIN")
                            return -1;
                        else if (left == "ALT" && right == "SHIFT")
                            return -1;
                        else if (left == "ALT" && right == "WIN")
                            return -1;
                        else if (left == "SHIFT" && right == "WIN")
                            return -1;
                        // The same pairs the other way round: without this the sort may leave
                        // "Shift+Control" as it is.
                        else if (left != right)
                            return 1;

                        return 0;
                    });
                    // Non-modifier parts keep their input order, and the array is refilled in
                    // place with modifiers first, so its length is unchanged. For example, [A,
                    // SHIFT, CTRL] becomes [CTRL, SHIFT, A].
                    string[] keys = splitValue.Where(item => !modifiers.Contains(item)).ToArray();
                    for (int i = 0; i < modifiers.Count; i++)
                    {
                        splitValue[i] = modifiers[i];
                    }
                    keys.CopyTo(splitValue, modifiers.Count);
                }

                // A single part skips the reordering and is joined unchanged, so "F5" stays "F5".
                _Value = string.Join("+", splitValue);
            }
            else
            {
                _Value = string.Empty;
            }
        }

        /// <summary>
        /// Expects the output of SetKeyboardValue. Each non-modifier part is parsed as a Key name,
        /// ignoring case, and Enum.Parse throws for a name that Key does not have. Every part must
        /// therefore already be a valid Key name or one of the four modifier names.
        /// </summary>
        private void SetUserFriendlyValue(string value)
        {
            if (string.IsNullOrEmpty(value) == false && value != "None")
            {
                // Holds the display text of the non-modifier part; when there are several such
                // parts, only the last one's text is kept.
                string key = string.Empty;

                // Split it apart
                string[] splitValue = value.Split("+".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                // Create a user friendly version
                for (int i = 0; i < splitValue.Length; i++)
                {
                    splitValue[i] = splitValue[i].Replace(" ", "");

                    // Change special tags
                    if (splitValue[i] == "`") splitValue[i] = "OemTilde";

                    if (splitValue[i] != "ALT" && splitValue[i] != "CTRL" && splitValue[i] != "SHIFT" && splitValue[i] != "WIN")
                    {
                        // The Key enum has no names like 0 or 1, numbers are named D0, D1 and so on
                        int test = 0;
                        if (int.TryParse(splitValue[i], out test))
                        {
                            splitValue[i] = "D" + splitValue[i];
                        }

                        Key storedKey = (Key)Enum.Parse(typeof(Key), splitValue[i], true);

                        // Each case uses continue, which moves on to the next part and skips the
                        // name mapping below. For example, D1 shows as "1" and Oem4 as "[".
                        switch (storedKey)
                        {
                            case Key.Add:
                                {
                                    key = "+";
                                    continue;
                                }
                            case Key.D0:
                                {
                                    key = "0";
                                    continue;
                                }
                            case Key.D1:
                                {
                                    key = "1";
                                    continue;
                                }
                            case Key.D2:
                                {
                                    key = "2";
                                    continue;
                                }
                            case Key.D3:
                                {
                                    key = "3";
                                    continue;
                                }
                            case Key.D4:
                                {
                                    key = "4";
                                    continue;
                                }
                            case Key.D5:
                                {
                                    key = "5";
                                    continue;
                                }
                            case Key.D6:
                                {
                                    key = "6";
                                    continue;
                                }
                            case Key.D7:
                                {
                                    key = "7";
                                    continue;
                                }
                            case Key.D8:
                                {
                                    key = "8";
                                    continue;
                                }
                            case Key.D9:
                                {
                                    key = "9";
                                    continue;
                                }
                            case Key.Decimal:
                                {
                                    key = ".";
                                    continue;
                                }
                            case Key.Divide:
                                {
                                    key = "/";
                                    continue;
                                }
                            case Key.Escape:
                                {
                                    key = "ESC";
                                    continue;
                                }
                            case Key.Multiply:
                                {
                                    key = "*";
                                    continue;
                                }
                            case Key.Oem1:
                                {
                                    key = ";";
                                    continue;
                                }
                            case Key.Oem102:
                                {
                                    key = "\\";
                                    continue;
                                }
                            case Key.Oem2:
                                {
                                    key = "/";
                                    continue;
                                }
                            case Key.Oem3:
                                {
                                    key = "`";
                                    continue;
                                }
                            case Key.Oem4:
                                {
                                    key = "[";
                                    continue;
                                }
                            case Key.Oem5:
                                {
                                    key = "\\";
                                    continue;
                                }
                            case Key.Oem6:
                                {
                                    key = "]";
                                    continue;
                                }
                            case Key.Oem7:
                                {
                                    key = "'";
                                    continue;
                                }
                            case Key.OemComma:
                                {
                                    key = ",";
                                    continue;
                                }
                            case Key.OemMinus:
                                {
                                    key = "-";
                                    continue;
                                }
                            case Key.OemPeriod:
                                {
                                    key = ".";
                                    continue;
                                }
                            case Key.OemPlus:
                                {
                                    key = "=";
                                    continue;
                                }
                            case Key.Subtract:
                                {
                                    key = "-";
                                    continue;
                                }
                        }

                        // Reached only for keys without a case above. The name Enum.GetName
                        // returns picks the symbol, and any other key is shown by that name, such
                        // as "F5" or "A".
                        string keyName = Enum.GetName(typeof(Key), storedKey);

                        if (keyName == "OemSemicolon")
                        {
                            key = ";";
                            splitValue[i] = "Oem1";
                        }
                        else if (keyName == "OemQuestion")
                        {
                            key = "/";
                            splitValue[i] = "Oem2";
                        }
                        else if (keyName == "OemTilde")
                        {
                            key = "`";
                            splitValue[i] = "Oem3";
                        }
                        else if (keyName == "OemOpenBrackets")
                        {
                            key = "[";
                            splitValue[i] = "Oem4";
                        }
                        else if (keyName == "OemPipe")
                        {
                            key = "\\";
                            splitValue[i] = "Oem5";
                        }
                        else if (keyName == "OemCloseBrackets")
                        {
                            key = "]";
                            splitValue[i] = "Oem6";
                        }
                        else if (keyName == "OemQuotes")
                        {
                            key = "'";
                            splitValue[i] = "Oem7";
                        }
                        else if (keyName == "OemBackslash")
                        {
                            key = "\\";
                            splitValue[i] = "Oem5";
                        }
                        else
                        {
                            key = keyName;
                        }
                    }
                }

                // Rebuilds the text from the modifiers found, in fixed CTRL, ALT, SHIFT, WIN order
                // and each at most once. The array has one slot fewer than the parts, leaving room
                // for the key. Parts [CTRL, SHIFT, A] give "CTRL + SHIFT + A", while a chord of
                // modifiers alone leaves key empty and falls to the else branch, giving an empty
                // string.
                if (splitValue.Length > 1 && string.IsNullOrEmpty(key) == false)
                {
                    int index = 0;
                    string[] modifiers = new string[splitValue.Length - 1];
                    if (index < modifiers.Length)
                    {
                        if (splitValue.Contains("CTRL"))
                            modifiers[index++] = "CTRL";

                        if (splitValue.Contains("ALT"))
                            modifiers[index++] = "ALT";

                        if (splitValue.Contains("SHIFT"))
                            modifiers[index++] = "SHIFT";

                        if (splitValue.Contains("WIN"))
                            modifiers[index++] = "WIN";
                    }

                    _UserFriendlyValue = string.Join(" + ", modifiers.Take(index).Concat(new[] { key }));
                }
                else
                    _UserFriendlyValue = key;
            }
            else
            {
                _UserFriendlyValue = string.Empty;
            }
        }
         
        #endregion Methods 
    }
}
