/*
 * Extends Slider so that a double-click on its thumb resets the value, and so that dragging with
 * the left button can replay mouse-down events. Each preview mouse-down records which element was
 * under the pointer for the first and the second click. The double-click handler compares those
 * two records and then clears them for the next gesture. A Default of NaN means no default is set,
 * and the reset value is then 0.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Framework.UI;

namespace Components.UI.RemoteCapture
{
    public class ProcampSlider : Slider
    {
        public static DependencyProperty MoveToPointOnDragProperty;
        public static DependencyProperty DefaultProperty;

        /// <summary>
        /// Slot 0 holds the element under the pointer on the first click of a sequence, and slot 1
        /// the element on the second click.
        /// </summary>
        private IInputElement[] m_MouseDownControl = new IInputElement[2];

        static ProcampSlider()
        {
            PropertyMetadata moveToDragProperty = new UIPropertyMetadata(false, OnMoveToPointOnDragChanged);
            MoveToPointOnDragProperty = DependencyProperty.Register("MoveToPointOnDrag", typeof(bool), typeof(ProcampSlider), moveToDragProperty);

            PropertyMetadata defaultMetadata = new PropertyMetadata(double.NaN);

            DefaultProperty = DependencyProperty.Register("Default", typeof(double), typeof(ProcampSlider), defaultMetadata);
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            // A third or later click in a quick sequence has a ClickCount above 2 and is not
            // recorded.
            if (e.ClickCount <= m_MouseDownControl.Length)
            {
                m_MouseDownControl[e.ClickCount - 1] = Mouse.DirectlyOver;
            }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            // The reset needs both presses on the same element, inside a Thumb, so double-clicking
            // the track leaves the value alone.
            if ((m_MouseDownControl[0] == m_MouseDownControl[1])
                && UiUtils.GetVisualParent<System.Windows.Controls.Primitives.Thumb>(m_MouseDownControl[0] as DependencyObject) != null)
            {
                if (!double.IsNaN(Default))
                {
                    Value = Default;
                }
                else
                {
                    Value = 0;
                }
            }

            // Clearing both slots keeps a later double-click from being matched against the
            // presses of an earlier one.
            for (int i = 0; i < m_MouseDownControl.Length; i++)
            {
                m_MouseDownControl[i] = null;
            }
        }

        public bool MoveToPointOnDrag
        {
            get { return (bool)GetValue(MoveToPointOnDragProperty); }
            set { SetValue(MoveToPointOnDragProperty, value); }
        }

        public double Default
        {
            get { return (double)GetValue(DefaultProperty); }
            set { SetValue(DefaultProperty, value); }
        }

        protected static void OnMoveToPointOnDragChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Slider slider = (Slider)d;
            if ((bool)e.NewValue)
            {
                // While the left button is held, each mouse move raises a synthetic
                // PreviewMouseLeftButtonDown from the move's source, so the slider reacts as if
                // pressed again at the pointer.
                slider.MouseMove += new MouseEventHandler((obj2, mouseEvent) =>
                {
                    if (mouseEvent.LeftButton == MouseButtonState.Pressed)
                        slider.RaiseEvent(new MouseButtonEventArgs(mouseEvent.MouseDevice, mouseEvent.Timestamp, MouseButton.Left)
                        {
                            RoutedEvent = PreviewMouseLeftButtonDownEvent,
                            Source = mouseEvent.Source
                        });
                });
            }
        }
    }
}
