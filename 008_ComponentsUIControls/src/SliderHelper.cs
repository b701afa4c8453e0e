/*
 * An attached bool makes a Slider follow the pointer while the left button is held. Setting it to
 * true hooks mouse-move and button-up handlers on that slider. Each move with the button down
 * hides the cursor, captures the mouse and replays a preview left-button-down, so the slider
 * reacts as if clicked at the pointer. Button-up releases capture and sets the SizeWE cursor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Controls
{
    /// <summary>
    /// Provides helper properties that can be attached directly to a user control in the
    /// view to specify specific functionality for a control.
    /// </summary>
    public class SliderHelper : DependencyObject
    {
        public static readonly DependencyProperty MoveToPointOnDragProperty = DependencyProperty.RegisterAttached("MoveToPointOnDrag", typeof(bool), typeof(SliderHelper), new PropertyMetadata
        {
            PropertyChangedCallback = (obj, changeEvent) =>
            {
                // Only Slider targets are supported; the cast throws for any other element.
                var slider = ((Slider)obj);

                if ((bool)changeEvent.NewValue == true)
                {
                    slider.MouseMove += (sender, mouseEvent) =>
                    {
                        if (mouseEvent.LeftButton == MouseButtonState.Pressed)
                        {
                            slider.Cursor = Cursors.None;
                            slider.CaptureMouse();
                            slider.RaiseEvent(new MouseButtonEventArgs(mouseEvent.MouseDevice, mouseEvent.Timestamp, MouseButton.Left) { RoutedEvent = UIElement.PreviewMouseLeftButtonDownEvent, Source = mouseEvent.Source });
                        }
                    };

                    slider.MouseLeftButtonUp += (sender, mouseEvent) =>
                    {
                        // Releasing capture here ends the drag, and setting the SizeWE cursor
                        // makes the pointer visible again after the moves hid it.
                        slider.ReleaseMouseCapture();
                        slider.Cursor = Cursors.SizeWE;
                    };
                }
            }
        });
			
        public static bool GetMoveToPointOnDrag(DependencyObject obj)
        {
            return (bool)obj.GetValue(MoveToPointOnDragProperty);
        }

        public static void SetMoveToPointOnDrag(DependencyObject obj, bool value)
        {
            obj.SetValue(MoveToPointOnDragProperty, value);
        }
    }
}
