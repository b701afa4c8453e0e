using System;
using System.Windows;

namespace Components.UI.Controls
{
    /// <summary>
    /// Raised by TextSlider whenever its value changes, with the old and the new value.
    /// </summary>
    public partial class TextSliderValueChangedEventArgs : RoutedEventArgs
    {
        public TextSliderValueChangedEventArgs(RoutedEvent routedEvent, double oldValue, double newValue)
            : base(routedEvent)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public double OldValue { get; private set; }

        public double NewValue { get; private set; }

        /// <summary>Whether the value was typed in; a TextSlider is only dragged, so false.</summary>
        public bool bValueSetFromKeyboardEntry { get; set; }
    }

    public partial class TextSlider
    {
        public static new readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",
            RoutingStrategy.Bubble, typeof(EventHandler<TextSliderValueChangedEventArgs>), typeof(TextSlider));

        public new event EventHandler<TextSliderValueChangedEventArgs> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }
    }
}
