using System;

namespace Components.UI.Switcher.Interfaces.Models
{
    /// <summary>
    /// Event args describing a position change
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the <see cref="PositionChangedEventArgs"/> class
        /// </summary>
        /// <param name="oldValue">Position value before the change</param>
        /// <param name="newValue">Position value after the change</param>
        public PositionChangedEventArgs(double oldValue, double newValue)
        {
            // Both values are stored unchecked, so OldValue may equal NewValue, and the properties
            // stay writable after construction.
            OldValue = oldValue;
            NewValue = newValue;
        }
        
        /// <summary>
        /// Position value before the change
        /// </summary>
        public double OldValue { get; set; }
        /// <summary>
        /// Positioning value after the change
        /// </summary>
        public double NewValue { get; set; }
    }
}
