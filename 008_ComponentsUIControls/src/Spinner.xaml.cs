/*
 * Lets the user change Value by dragging horizontally across the control. A left-button press
 * records a position, and a move of more than 3 pixels on either axis with the button still down
 * captures the mouse. Each later move adds the horizontal distance since the previous move to
 * Value and shows the back or forward template visual for its direction. The drag ends on button
 * release, mouse leave, hiding, or loss of the presentation source. Capture changes are mirrored
 * into MouseCaptureHandler, whose captured element decides which branch of the move handler runs.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Controls;

namespace Components.UI.Controls
{
    public partial class Spinner
    {
        #region member dependency properties
        [System.ComponentModel.Category("ZennoNia"
            )]
        [System.ComponentModel.Description("Mouse Sensitivity defaults to 1.0"
            )]
        public double MouseSensitivity
        {
            get { return (double)GetValue(MouseSensitivityProperty); }
            set { SetValue(MouseSensitivityProperty, value); }
        }
        [System.ComponentModel.Category("ZennoNia"
            )]
        [System.ComponentModel.Description("Default value of spinner"
            )]
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public static DependencyProperty MouseSensitivityProperty;
        public static DependencyProperty ValueProperty;
        #endregion

        #region member variables
        /// <summary>
        /// Null when no press is pending; holds the press point until the drag starts, then the
        /// last processed move position.
        /// </summary>
        protected System.Windows.Point? m_mouseDownLocation = null;
        #endregion

        #region dependency property metadata setup
        /// <summary>
        /// Registers both properties before any instance exists, with defaults of 1.0 for
        /// MouseSensitivity and 50 for Value.
        /// </summary>
        static Spinner()
        {
            var MouseSensitivityMetaData = new PropertyMetadata(1.0d);
            MouseSensitivityProperty = DependencyProperty.Register("MouseSensitivity", typeof(double),
                typeof(Spinner), MouseSensitivityMetaData);

            var ValueMetaData = new PropertyMetadata(50.0);
            ValueProperty = DependencyProperty.Register("Value", typeof(double),
                typeof(Spinner), ValueMetaData);
        }
        #endregion

        public Spinner()
        {
            InitializeComponent();
            this.LostMouseCapture += new MouseEventHandler(this.OnLostMouseCapture);
            this.GotMouseCapture += new MouseEventHandler(this.OnGotMouseCapture);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.OnIsVisibleChanged);

        }
           
        /// <summary>
        /// Also raised by ReleaseMouseCapture in StopDragging, so the handler's record is cleared
        /// on every path that ends a drag.
        /// </summary>
        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            MouseCaptureHandler.SetCapturedElement(null);
        }

        private void OnGotMouseCapture(object sender, MouseEventArgs e)
        {
            MouseCaptureHandler.SetCapturedElement(this);
        }

        /// <summary>
        /// Ends a drag when the control becomes hidden while it is the recorded captured element.
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible && MouseCaptureHandler.GetCapturedElement() == this)
            {
                StopDragging();
            }
        }

        private void StartDragging(System.Windows.Point location)
        {
            m_mouseDownLocation = location;
            CaptureMouse();
        }

        /// <summary>
        /// The template must contain elements named DefaultVisual, BackVisual and ForwardVisual, or
        /// these lines throw. This restores the resting look before clearing the press point and
        /// releasing capture.
        /// </summary>
        private void StopDragging()
        {
            ((FrameworkElement)this.Template.FindName("DefaultVisual", this)).Visibility = System.Windows.Visibility.Visible;
            ((FrameworkElement)this.Template.FindName("BackVisual", this)).Visibility = System.Windows.Visibility.Collapsed;
            ((FrameworkElement)this.Template.FindName("ForwardVisual", this)).Visibility = System.Windows.Visibility.Collapsed;
            m_mouseDownLocation = null;
            ReleaseMouseCapture();
        }

        #region MouseCallbacks

        public virtual void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (MouseCaptureHandler.GetCapturedElement() == this)
            {
                StopDragging();
                e.Handled = true;
            }
        }

        public virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only while no element is recorded as captured, so no second drag can
            // begin while one is in progress. The threshold is strict: a move of exactly 3 pixels
            // does not start it.
            if (MouseCaptureHandler.GetCapturedElement() == null &&
                MouseButtonState.Pressed == e.LeftButton &&
                m_mouseDownLocation != null)
            {
                if (m_mouseDownLocation.Value.X - e.GetPosition(this).X > 3.0 ||
                    m_mouseDownLocation.Value.X - e.GetPosition(this).X < -3.0 ||
                    m_mouseDownLocation.Value.Y - e.GetPosition(this).Y > 3.0 ||
                    m_mouseDownLocation.Value.Y - e.GetPosition(this).Y < -3.0)
                {
                    // The move that starts the drag changes no value; it only resets the reference
                    // point to the current position.
                    StartDragging(e.GetPosition(this));
                    return;
                }
            }
            if (MouseCaptureHandler.GetCapturedElement() == this &&
                MouseButtonState.Pressed == e.LeftButton &&
                m_mouseDownLocation != null)
            {
                // Control Key CTRL
                bool bCTRL = (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift));
                // mouse x movement time:

                double dx = e.GetPosition(this).X - m_mouseDownLocation.Value.X;

                // A move with dx of exactly 0 leaves the visuals as they were.
                if (dx < 0d)
                {
                    ((FrameworkElement)this.Template.FindName("DefaultVisual", this)).Visibility = System.Windows.Visibility.Collapsed;
                    ((FrameworkElement)this.Template.FindName("BackVisual", this)).Visibility = System.Windows.Visibility.Visible;
                    ((FrameworkElement)this.Template.FindName("ForwardVisual", this)).Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (dx > 0d)
                {
                    ((FrameworkElement)this.Template.FindName("DefaultVisual", this)).Visibility = System.Windows.Visibility.Collapsed;
                    ((FrameworkElement)this.Template.FindName("BackVisual", this)).Visibility = System.Windows.Visibility.Collapsed;
                    ((FrameworkElement)this.Template.FindName("ForwardVisual", this)).Visibility = System.Windows.Visibility.Visible;
                }

                double keyframePosition = 0d;

                double offset = 0d;
                // Every 3 pixels of horizontal travel adds 1 to Value, since dx / 300 * 100 equals
                // dx / 3, and holding Ctrl or Shift divides that by 10. For example, dx 30 adds
                // 10, or 1 with a modifier, and dragging left gives a negative step; Value has no
                // bounds here.
                offset = dx / 300.0;

                if (bCTRL)
                {
                    offset /= 10.0;
                }

                keyframePosition = offset * 100.0;

                // set new value
                Value += keyframePosition;

                // If the control is no longer connected to a presentation source after the Value
                // change, the drag is ended instead of tracked further.
                if (PresentationSource.FromVisual(this) == null)
                {
                    StopDragging();
                    return;
                }
                    // Resetting the reference point makes each step relative to the previous move
                    // event rather than to the original press.
                    m_mouseDownLocation = e.GetPosition(this);
            }
        }

        /// <summary>
        /// Only records the press; capture waits for the drag threshold in OnMouseMove.
        /// </summary>
        public void OnMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            m_mouseDownLocation = e.GetPosition(this);
        }

        /// <summary>
        /// A release without a drag leaves the recorded press point in place.
        /// </summary>
        public void OnMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            if (MouseCaptureHandler.GetCapturedElement() == this)
            {
                StopDragging();
            }
        }
        #endregion

        private void TheSpinner_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
