/*
 * Immutable event data holding a changed attribute's name with its new and old values.
 */
using System;

namespace Components.UI.Switcher.SimulatedInputNS
{
    public class AttributeChangedEventArgs : EventArgs
    {
        public readonly string attrChgd;
        public readonly object NewValue;
        public readonly object OldValue;

        /// <summary>
        /// Takes the new value before the old one, unlike the old-then-new order the setters in
        /// these classes pass to OnPropertyChanged.
        /// </summary>
        public AttributeChangedEventArgs(string AttrChgd, object newValue, object oldValue)
        {
            this.attrChgd = AttrChgd;
            this.NewValue = newValue;
            this.OldValue = oldValue;
        }
    }
}
