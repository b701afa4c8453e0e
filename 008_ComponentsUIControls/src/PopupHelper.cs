using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Components.UI.Controls
{
    /// <summary>
    /// A popup does not follow its window when the window moves. With Attach set, an open popup is
    /// moved along whenever the window it sits over moves or resizes.
    /// </summary>
    public static partial class PopupHelper
    {
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(PopupHelper), new PropertyMetadata(false, OnAttachChanged));

        public static bool GetAttach(DependencyObject popup) { return (bool)popup.GetValue(AttachProperty); }
        public static void SetAttach(DependencyObject popup, bool value) { popup.SetValue(AttachProperty, value); }

        static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Popup popup = d as Popup;
            if (popup == null)
                return;
            popup.Opened -= OnOpened;
            if ((bool)e.NewValue)
            {
                popup.Opened += OnOpened;
                if (popup.IsOpen)
                    OnOpened(popup, EventArgs.Empty);
            }
        }

        static void OnOpened(object sender, EventArgs e)
        {
            Popup popup = (Popup)sender;
            ReportOpened(popup);
            Window window = Window.GetWindow(popup.PlacementTarget ?? popup);
            if (window == null)
                return;
            EventHandler follow = (s, a) => Reposition(popup);
            SizeChangedEventHandler resized = (s, a) => Reposition(popup);
            window.LocationChanged += follow;
            window.SizeChanged += resized;
            EventHandler closed = null;
            closed = (s, a) =>
            {
                window.LocationChanged -= follow;
                window.SizeChanged -= resized;
                popup.Closed -= closed;
            };
            popup.Closed += closed;
        }

        // Changing the offset makes the popup place itself again against its target.
        static void Reposition(Popup popup)
        {
            double offset = popup.HorizontalOffset;
            popup.HorizontalOffset = offset + 1;
            popup.HorizontalOffset = offset;
        }
    }
}
