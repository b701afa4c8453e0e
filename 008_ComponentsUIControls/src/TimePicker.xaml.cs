namespace Components.UI.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Framework.UI;
    using System.Globalization;
    using System.Threading;

    /// <summary>
    /// Interaction logic for TimePicker.xaml
    /// </summary>
    public partial class TimePicker : UserControl
    {
        private string m_EscapeString;

        Point? m_mouseDownLocation;        // Track the position of these so we can create movement based on delta
        Boolean m_isDragging;              // Are we dragging
        Boolean m_Loaded;

        Double m_DragMovementMomentum;     // How much mouse movement didn't make the slider move last time

        /// <summary>
        /// Shift-double-click restores this value of 12:00. The property callback still clamps it
        /// to Minimum and Maximum.
        /// </summary>
        private TimeSpan m_DefaultValue = TimeSpan.FromHours(12); // So we can restore to a default time on double click

        public static DependencyProperty TimeProperty = null; // Full Time
        public static DependencyProperty OutputStringProperty = null; // Visible time string

        public static DependencyProperty MaximumProperty = null;
        public static DependencyProperty MinimumProperty = null;

        //Sensitivity of the mouse
        public static DependencyProperty MouseSensitivityProperty = null;

        // Should the hours hand roll over?
        public static DependencyProperty WrapProperty = null;

        /// <summary>
        /// A generic event that is thrown after the user did any kind of change to the value of the control
        /// </summary>
        public event EventHandler TimeSetByUser;

        /// <summary>
        /// Used to notify that something has changed, the in-UI string only has to change if this control is directly
        /// being displayed, that would be the case if someone goes from frames to miliseconds
        /// </summary>
        public event EventHandler TimeChanged;

        /// <summary>
        /// Init static DependencyProperties and PropertyMetadatas
        /// </summary>
        static TimePicker()
        {
            // The default Maximum is 23:59:59. Changing Maximum, Minimum or Time runs
            // TimeChangedCallBack.
            PropertyMetadata maxMetadata = new PropertyMetadata(((TimeSpan.FromHours(23)) +
                                                                (TimeSpan.FromMinutes(59)) +
                                                                (TimeSpan.FromSeconds(59))),
                                                                new PropertyChangedCallback(TimeChangedCallBack));

            MaximumProperty = DependencyProperty.Register("Maximum", typeof(TimeSpan), typeof(TimePicker), maxMetadata);

            PropertyMetadata minMetadata = new PropertyMetadata(TimeSpan.FromHours(0),
                                                                new PropertyChangedCallback(TimeChangedCallBack));

            MinimumProperty = DependencyProperty.Register("Minimum", typeof(TimeSpan), typeof(TimePicker), minMetadata);

            PropertyMetadata timeMetadata = new PropertyMetadata(TimeSpan.FromHours(0),
                                                            new PropertyChangedCallback(TimeChangedCallBack));

            TimeProperty = DependencyProperty.Register("Time", typeof(TimeSpan), typeof(TimePicker), timeMetadata);

            PropertyMetadata dispMetadata = new PropertyMetadata("--:--");

            OutputStringProperty = DependencyProperty.Register("OutputString", typeof(string), typeof(TimePicker), dispMetadata);

            PropertyMetadata mouseSensMetadata = new PropertyMetadata(100.0);

            MouseSensitivityProperty = DependencyProperty.Register("MouseSensitivity", typeof(double), typeof(TimePicker), mouseSensMetadata);

            PropertyMetadata wrapMetadata = new PropertyMetadata(false);

            WrapProperty = DependencyProperty.Register("Wrap", typeof(bool), typeof(TimePicker), wrapMetadata);
        }

        #region DependencyProperties

        /// <summary>
        /// Minimum Time
        /// </summary>
        [Category("ZennoNia")]
        [Description("Minimum Time")]
        public TimeSpan Minimum
        {
            get
            {
                return (TimeSpan)this.GetValue(MinimumProperty);
            }
            set
            {
                this.SetValue(MinimumProperty, value);
            }
        }

        /// <summary>
        /// Maximum time
        /// </summary>
        [Category("ZennoNia")]
        [Description("Maximum Time")]
        public TimeSpan Maximum
        {
            get
            {
                return (TimeSpan)this.GetValue(MaximumProperty);
            }
            set
            {
                this.SetValue(MaximumProperty, value);
            }
        }

        /// <summary>
        /// Actual time
        /// </summary>
        [Category("ZennoNia")]
        [Description("Time value of this control")]
        public TimeSpan Time
        {
            get
            {
                return (TimeSpan)this.GetValue(TimeProperty);
            }
            set
            {
                this.SetValue(TimeProperty, value);
            }
        }

        /// <summary>
        /// Speed which affects relative movement of analog hands
        /// </summary>
        [Category("ZennoNia")]
        [Description("Mouse Sensitivity normally between 1.0 and 10.0")]
        public double MouseSensitivity
        {
            get
            {
                return (System.Double)this.GetValue(MouseSensitivityProperty);
            }
            set
            {
                this.SetValue(MouseSensitivityProperty, value);
            }
        }

        /// <summary>
        /// When the limits are reached do we wrap around to the other side
        /// </summary>
        [Category("ZennoNia")]
        [Description("Should Slider wrap to other side")]
        public bool Wrap
        {
            get
            {
                return (bool)this.GetValue(WrapProperty);
            }
            set
            {
                this.SetValue(WrapProperty, value);
            }
        }

        /// <summary>
        /// Visible string
        /// </summary>
        [Category("ZennoNia")]
        [Description("The visible string")]
        public string OutputString
        {
            get
            {
                return (string)this.GetValue(OutputStringProperty);
            }
            set
            {
                this.SetValue(OutputStringProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// Most common control initialization
        /// </summary>
        public TimePicker()
        {
            InitializeComponent();

            this.LostMouseCapture += new MouseEventHandler(OnLostMouseCapture);
            this.GotMouseCapture += new MouseEventHandler(OnGotMouseCapture);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnIsVisibleChanged);
        }

        /// <summary>
        /// When something changes we always check we are above, below
        /// the limit times. We also generate the output strings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void TimeChangedCallBack(DependencyObject sender,
                                                DependencyPropertyChangedEventArgs args)
        {
            TimePicker control = (TimePicker)sender;

            // Each branch either fixes one limit or clamps Time. The property set inside a branch
            // re-enters this callback, so the output string is built only once the values pass
            // every check. A negative Maximum turns off the upper limit.
            if (control.Minimum > control.Maximum && control.Maximum >= TimeSpan.Zero)
            {
                control.Maximum = (TimeSpan.FromHours(23)) + (TimeSpan.FromMinutes(59)) + (TimeSpan.FromSeconds(59));
            }
            else if (control.Time < control.Minimum)
            {
                control.Time = control.Minimum;
            }
            else if (control.Time > control.Maximum && control.Maximum >= TimeSpan.Zero)
            {
                control.Time = control.Maximum;
            }
            else
            {
                // Only this branch regenerates OutputString and raises TimeChanged.
                control.GenerateOutputString(control.Time);
            }
        }

        //
        // Mouse interface
        //

        /// <summary>
        /// Has this been dragged and not clicked?
        /// </summary>
        /// <returns></returns>
        public Boolean GetIsDragging()
        {
            return m_isDragging;
        }

        /// <summary>
        /// The textbox we use to edit by hand only.
        /// </summary>
        private void TheTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Empty input puts back the text saved when the editor opened. It leaves Time
            // unchanged and raises no event.
            String l_strDurationValue = TheTextBox.Text;

            //we removed all chars so nothing should happen, restore the old value
            if (l_strDurationValue.Length < 1)
            {
                TheTextBox.Text = m_EscapeString;
                return;
            }

            // The typed value is clamped the same way as in the property callback: never below
            // Minimum, and capped at Maximum only when Maximum is zero or more.
            TimeSpan l_FullTime = TimeUtilities.ConvertStringToTimeSpan(l_strDurationValue);

            if (l_FullTime < Minimum)
            {
                l_FullTime = Minimum;
            }

            if (l_FullTime > Maximum && Maximum >= TimeSpan.Zero)
            {
                l_FullTime = Maximum;
            }

            // Assigning an unchanged TimeSpan raises no property change. ForceUpdate is needed so
            // the typed text is replaced by the formatted string.
            if (Time == l_FullTime)
            {
                ForceUpdate();
            }
            else
            {
                Time = l_FullTime;
            }

            TimeSetByUserFired();
            e.Handled = true;
            ExitTextbox();
        }

        /// <summary>
        /// Handle some keyboard input like escape, enter and tab for the duration display textbox
        /// </summary>
        private void TheTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return, Escape and Tab all close the editor. Escape first restores the saved text,
            // so a later commit on focus loss parses the old value rather than the edit.
            if (e.Key == System.Windows.Input.Key.Return ||
                e.Key == System.Windows.Input.Key.Escape ||
                e.Key == System.Windows.Input.Key.Return ||
                e.Key == System.Windows.Input.Key.Tab)
            {
                if (e.Key == System.Windows.Input.Key.Escape)
                {
                    TheTextBox.Text = m_EscapeString;
                }
                ExitTextbox();
            }
        }

        /// <summary>
        /// On mouse up we check for hit so we can deal with mouse capture
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            // So we can be interacted with
            if (TheTextBoxGrid.Visibility == Visibility.Visible && TheTextBoxGrid.IsMouseOver)
            {
                return;
            }

            // MouseCaptureHandler records which element holds capture. A release while this
            // control holds it ends a drag instead of opening the editor.
            if (MouseCaptureHandler.GetCapturedElement() == this)
            {
                StopDragging();
                ExitTextbox();
                e.Handled = true;
            }
            //is the mouse not captured by this widget
            else if (this != Mouse.Captured)
            {
                // A plain click without a drag opens the text editor.
                EnterTextbox();
            }
            else
            {
                Point location = e.GetPosition(this);

                if (location.X >= 0 &&
                          location.Y >= 0 &&
                          location.X < ActualWidth &&
                          location.Y < ActualHeight)
                {
                    //do nothing
                }
                else
                {
                    ExitTextbox();
                }
            }
        }

        /// <summary>
        /// Change the cursor when we enter the widget, compare to OnMouseLeave
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMouseEnter(object sender, MouseEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.SizeWE;
        }

        /// <summary>
        /// If someone shift-double-clicks we reset the value to default
        /// </summary>
        public void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Either Shift key turns a double-click into a reset to m_DefaultValue, and that
            // counts as a user change.
            if (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) ||
                Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift))
            {
                Time = m_DefaultValue;
                TimeSetByUserFired();
            }
        }

        /// <summary>
        /// On mouse down we remember the location, dragging later sets the capture so all mouse messages
        /// will be directed to this control, reminiscent of a thick client win32 app
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMouseButtonDown(object sender, MouseEventArgs e)
        {
            //make sure we don;t deal with an innere textbox property
            if (TheTextBoxGrid.Visibility == Visibility.Visible && TheTextBoxGrid.IsMouseOver)
            {
                return;
            }

            // Mouse down only records the anchor point. Capture and dragging start in OnMouseMove
            // once the pointer has moved far enough.
            m_mouseDownLocation = e.GetPosition(this);

            e.Handled = true;
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            // This keeps MouseCaptureHandler in step with the actual WPF capture, which the mouse
            // handlers check.
            MouseCaptureHandler.SetCapturedElement(null);
        }

        private void OnGotMouseCapture(object sender, MouseEventArgs e)
        {
            MouseCaptureHandler.SetCapturedElement(this);
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding the control mid-drag ends the drag and releases capture.
            if (!IsVisible && MouseCaptureHandler.GetCapturedElement() == this)
            {
                StopDragging();
            }
        }

        private void StartDragging(Point location)
        {
            m_mouseDownLocation = location;

            CaptureMouse();

            m_isDragging = true;
        }

        private void StopDragging()
        {
            // Clearing the anchor and the carried remainder keeps the next drag from inheriting
            // leftovers.
            m_mouseDownLocation = null;

            m_DragMovementMomentum = 0;

            ReleaseMouseCapture();

            m_isDragging = false;

            //Since we have been 'adjusted' via mouse drag it is up to whatever user
            //of us is, to decide if that was user entered or not so now is the time.
            TimeSetByUserFired();
        }

        public virtual void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (MouseCaptureHandler.GetCapturedElement() == this)
            {
                StopDragging();
                e.Handled = true;
            }
        }

        private void ExitTextbox()
        {
            // Closing the editor also drops any capture this control holds.
            ReleaseMouseCapture();
            TheTextBox.IsHitTestVisible = false;
            TheTextBoxGrid.Visibility = Visibility.Hidden;
        }

        private void EnterTextbox()
        {
            TheTextBoxGrid.Visibility = Visibility.Visible;
            TheTextBox.Focus();
            TheTextBox.SelectAll();

            TheTextBox.IsHitTestVisible = true;
            // This is the text shown when the editor opened. Escape and empty input both restore
            // it.
            m_EscapeString = TheTextBox.Text;
        }

        /// <summary>
        /// Let people know that the user changed something
        /// </summary>
        private void TimeSetByUserFired()
        {
            if (TimeSetByUser != null)
            {
                TimeSetByUser(this, new EventArgs());
            }
        }

        /// <summary>
        /// Move the time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            //make sure we don;t deal with an innere textbox property
            if (TheTextBoxGrid.Visibility == Visibility.Visible && TheTextBoxGrid.IsMouseOver)
            {
                return;
            }

            // A drag starts only if no element holds capture and the pointer has moved more than 3
            // pixels on either axis. The return means this first move only resets the anchor and
            // does not change Time.
            if (MouseCaptureHandler.GetCapturedElement() == null &&
                MouseButtonState.Pressed == e.LeftButton &&
                m_mouseDownLocation != null)
            {
                Double deltaX = Math.Abs((double)(m_mouseDownLocation.Value.X - e.GetPosition(this).X)),
                       deltaY = Math.Abs((double)(m_mouseDownLocation.Value.Y - e.GetPosition(this).Y));

                if (deltaX > 3 || deltaY > 3)
                {
                    StartDragging(e.GetPosition(this));
                    return;
                }
            }

            if (MouseCaptureHandler.GetCapturedElement() == this &&
                        MouseButtonState.Pressed == e.LeftButton &&
                        m_mouseDownLocation != null)
            {
                // Holding Ctrl or Shift gives fine control: the movement is divided by 10 and not
                // rounded to whole minutes.
                bool l_Override = Keyboard.IsKeyDown(Key.LeftCtrl) ||
                                    Keyboard.IsKeyDown(Key.RightCtrl) ||
                                    Keyboard.IsKeyDown(Key.LeftShift) ||
                                    Keyboard.IsKeyDown(Key.RightShift);

                Point currentPosition = e.GetPosition(this);

                double deltaX = currentPosition.X - m_mouseDownLocation.Value.X;

                // Movement is determined by two sub movements, the first is the direct mouse movement ranging from -1.0 to 1.0, the second is
                // a ratio of the direct mouse movement time the acelerated movement, this is affected by the mouse sensitivity.

                Double fDirectMovement = 0;
                Double fAcceleratedMovement = 0;

                // Example with width 100, sensitivity 100 and deltaX 30: 30 * 100 / (100 * 300) =
                // 0.1, which times 100 gives 10 minutes. With the modifier the same move gives 1
                // minute.
                fDirectMovement = deltaX * MouseSensitivity / (ActualWidth * 5 * 60);

                if (l_Override)
                {
                    fDirectMovement = fDirectMovement / 10;
                }

                fAcceleratedMovement = fDirectMovement * 100;

                if (!l_Override)
                {
                    // The rounding remainder carries over, so slow drags still add up. Three moves
                    // of 0.333 minutes yield 0, 1 and 0 minutes, for 1 minute in total.
                    fAcceleratedMovement += m_DragMovementMomentum;

                    m_DragMovementMomentum = fAcceleratedMovement - ((int)Math.Round(fAcceleratedMovement));

                    fAcceleratedMovement = (int)Math.Round(fAcceleratedMovement);
                }

                TimeSpan NewTime = Time + TimeSpan.FromMinutes(fAcceleratedMovement);

                // Clamping here means Time receives a single in-range value instead of being set
                // and then corrected by the callback.
                if (NewTime < Minimum)
                {
                    NewTime = Minimum;
                }

                if (NewTime > Maximum && Maximum >= TimeSpan.Zero)
                {
                    NewTime = Maximum;
                }

                Time = NewTime;

                // Capture is only meaningful while the control is attached to a presentation
                // source.
                if (PresentationSource.FromVisual(this) == null)
                {
                    //If for some reason we get disconnected from the Visual Layout, we need to not-re-param the capture call.
                    StopDragging();
                }
                else
                {
                    // The anchor moves to the current point, so each delta measures only the
                    // movement since the previous event.
                    m_mouseDownLocation = e.GetPosition(this);
                }
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Assigning default property values raises no change callback. OutputString therefore
            // keeps "--:--" until ForceUpdate runs here. m_Loaded stops repeated Loaded events
            // from doing this again, and in design mode the flag is never set.
            if (!m_Loaded)
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }

                ForceUpdate();

                m_Loaded = true;
            }
        }

        /// <summary>
        /// We change the visual time string to match the local time format
        /// </summary>
        /// <param name="timeSpan"></param>
        private void GenerateOutputString(TimeSpan timeSpan)
        {
            // The format follows the current thread culture's long time pattern. The editor text
            // is overwritten too, and TimeChanged fires even when the value is unchanged.
            CultureInfo info = Thread.CurrentThread.CurrentCulture;
            OutputString = TimeUtilities.ConvertTimeToString(timeSpan, info.DateTimeFormat.LongTimePattern);

            TheTextBox.Text = OutputString;

            if (TimeChanged != null)
            {
                TimeChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Sometimes in our data wrapper we can overwrite something and need the widget to repaint, for example
        /// seconds always replaced timecode frames with zeros and setting that causes an apply to happen that generates
        /// no event for the widget.
        /// </summary>
        public void ForceUpdate()
        {
            // The callback ignores its event args, so empty args are enough.
            TimeChangedCallBack(this, new DependencyPropertyChangedEventArgs());
        }
    }
}
