/*
 * Extends the standard property-change event data with typed previous and current values, which
 * stay fixed once constructed since their setters are private.
 */
using System.ComponentModel;

namespace Components.UI.Switcher.SimulatedInputNS
{
    internal class PropertyChangedEventArgs<T> : PropertyChangedEventArgs
    {
        public T PreviousValue { get; private set; }
        public T CurrentValue { get; private set; }

        public PropertyChangedEventArgs(string propertyName, T previousValue, T currentValue)
                               : base(propertyName)
        {
            PreviousValue = previousValue;
            CurrentValue = currentValue;
        }
    }
}
