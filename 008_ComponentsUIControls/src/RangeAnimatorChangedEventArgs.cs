using System;

namespace Components.UI.Controls
{
    /// <summary>Value change of a RangeAnimator, raised by its ValueChanged event.</summary>
    public class RangeAnimatorChangedEventArgs : EventArgs
    {
        public RangeAnimatorChangedEventArgs(double oldValue, double newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public double OldValue { get; private set; }

        public double NewValue { get; private set; }
    }
}
