using System.Collections.Generic;   //IEnumerable
using System.Windows.Input;         //Keys

namespace Components.UI.Shortcuts
{
    /// <summary>
    /// Represents a client EventArgs that has a Keys field and which also supports the ability
    /// to get and set values by string (similar to Dictionary) instead of by type. This makes
    /// it more dynamic than the original EventArgs.
    /// </summary>
    [System.Serializable]
    public partial class ShortcutEventArgs : System.EventArgs
    {
        #region public methods and properties

        public ShortcutEventArgs()
        {
            // Initialize the delegate to not be created by a delegate.
            CreatedByDelegate = false;
            // This will only be true for the delegate shortcuts(shortcuts going through the delegate stack) 
            Delegated = false;

            // Empty rather than null, so comparisons need no null checks.
            MirrorHost = "";

            // New events are logged unless the sender turns it off.
            IsLogged = true;
        }
        public ShortcutEventArgs(string shortcutName, object value = null)
        {
            CreatedByDelegate = false;
            Delegated = false;
            ShortcutName = shortcutName;
            Value = value;
            MirrorHost = "";

            IsLogged = true;
        }

        /// <summary>
        /// Sets the value for the specified key in a dictionary. This is the most common use of this class.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SetValue(string key, object value)
        {
            // Setting a key overwrites any non-dictionary Value, and only an exact
            // Dictionary<string, object> is kept.
            if ((Value == null) || (Value.GetType() != typeof(Dictionary<string, object>)))
                Value = new Dictionary<string, object>();
            ((Dictionary<string, object>)Value)[key] = value;
        }

        /// <summary>
        /// Sets the Value. This is the most common use of this class.
        /// </summary>
        /// <param name="value"></param>
        public void SetValue(object value)
        {
            Value = value;
        }

        /// <summary>
        /// Checks if the keyName exists in the dictionary value.
        /// </summary>
        /// <param name="keyName">The key to search for</param>
        /// <returns>True, if the dictionary (value) contains the key (keyName) and its value is not null. False, otherwise.</returns>
        public bool HasValue(string keyName)
        {
            if (Value == null)
                return false;

            var d = Value as Dictionary<string, object>;

            if (d == null)
            {
                return false;
            }

            // A key holding null counts as absent.
            return d.ContainsKey(keyName) && (d[keyName]) != null;
        }

        /// <summary>
        /// Gets the value for a specified key in a Dictionary. This is the most common use of this class.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object GetValue(string key)
        {
            var d = Value as Dictionary<string, object>;
            if (d != null)
                if (d.ContainsKey(key))
                    return d[key];
            return null;
        }

        /// <summary>
        /// Gets the value as an integer.
        /// </summary>
        /// <param name="e">Event to get the value from.</param>
        /// <param name="intref">Value from the object will be set to this reference.</param>
        /// <returns>True if the object value is of type int or double then the object value is set 
        /// to the intref param and true is returned. If it's not the right type of object value then
        /// intref is set to 0 and false is returned. Also the e object needs to be non-null.</returns>
        public static bool GetValueAsInteger(ShortcutEventArgs e, out int intref)
        {
            intref = 0;
            if (e != null && e.Value != null)
            {
                // Only int and double are accepted; doubles are rounded to even by
                // Convert.ToInt32, 2.5 giving 2.
                if (e.Value.GetType() == typeof(int) || e.Value.GetType() == typeof(double))
                {
                    //Cast the value into the out reference.
                    if (e.Value.GetType() == typeof(double))
                    {
                        intref = System.Convert.ToInt32((double)e.Value);
                    }
                    else if (e.Value.GetType() == typeof(int))
                    {
                        intref = (int)(e.Value);
                    }
                    else
                        return false;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public ShortcutEventArgs Clone()
        {
            // Shallow copy: a dictionary Value is shared with the original. Handled and
            // ShortcutHandlerPair are not copied.
            var args = new ShortcutEventArgs();
            args.Key = this.Key;
            args.ShortcutName = this.ShortcutName;
            args.SenderName = this.SenderName;
            args.Value = this.Value;
            args.CreatedByDelegate = this.CreatedByDelegate;
            args.Delegated = this.Delegated;
            args.MirrorHost = this.MirrorHost;
            args.IsLogged = this.IsLogged;
            args.Callback = this.Callback;

            return args;
        }

        #endregion public methods and properties

        #region private data and methods

        /// <summary>
        ///  Instance variables
        /// </summary>
        [System.NonSerialized]
        private System.Action _callback = null;
        /// <summary>
        /// Gets or sets the value of the event.
        /// </summary>
        public object Value
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the shortcut or state that was invoked.
        /// </summary>
        public string ShortcutName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the name of the sender.
        /// </summary>
        public string SenderName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Key
        /// </summary>
        public Key Key
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether or not this shortcut event is triggering as a result of delegation.
        /// </summary>
        public bool CreatedByDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Whether this has been handled
        /// </summary>
        public bool Handled
        {
            get;
            set;
        }

        /// <summary>
        /// Whether a shortcut was Delegated or not
        /// </summary>
        public bool Delegated
        {
            get;
            set;
        }

        /// <summary>
        /// Auto Mirror Host
        /// </summary>
        public string MirrorHost
        {
            get;
            set;
        }

        public bool IsLogged
        {
            get;
            set;
        }
        /// <summary>
        /// The <see cref="ShortcutHandlerPair"/> that raised the event.
        /// </summary>
        public ShortcutHandlerPair ShortcutHandlerPair
        {
            get;
            set;
        }

        /// <summary>
        /// Action that is performed after the handlers are completed.
        /// </summary>
        public System.Action Callback
        {
            get
            {
                return _callback;
            }
            set
            {
                _callback = value;
            }
        }

        #endregion private data and methods
    }
}
