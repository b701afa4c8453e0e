/*
 * Holds one value of any type plus an optional name, and raises PropertyChanged with the name
 * "Value" whenever the value is assigned; changing Name raises nothing.
 */
using System.ComponentModel;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Value holder that notifies when its value changes
    /// </summary>
    public class Position_Value<TValue> : INotifyPropertyChanged
    {
        private TValue _value;
        private string _name;

        public TValue Value
        {
            get { return _value; }

            set
            {
                // No equality check: assigning the same value again still notifies listeners.
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Position_Value(TValue value)
        {
            // Goes through the setter, but no handler can be attached yet, so this first
            // notification reaches nobody.
            Value = value;
        }

        public static explicit operator TValue(Position_Value<TValue> position)
        {
            return position.Value;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string strPropertyName)
        {
            // check if anything has attached to the event
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
            }
        }
    }
}
