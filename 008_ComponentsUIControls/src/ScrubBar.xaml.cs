using Framework.UI.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;

namespace Components.UI.Controls
{
    /*
	 * Message flow SendValueChanged == False, program sets value eg. Used with Video Player Gui Play head
	 *	1. User changes InPoint/OutPoint
	 *	2. Value is changed by Scrub Bar (can stay in or out point range), m_scrubValueChanged set to False
	 *	3. OnValueChanged, m_scrubValueChanged is True. event not sent, m_scrubValueChanged reset
	 * Message flow, SendValueChanged = True, User is scrubbing. Used with Title Scroller zooming
	 *  1. User scrubs,  m_scrubValueChanged set to True
	 *	2. OnValueChanged, m_scrubValueChanged, event sent, m_scrubValueChanged reset
	 *
	 * Final message flow. ValueChangedByUser event comes last, VideoPlayerGui should handle that
	 */

    /// <summary>
    /// Interaction logic for ScrubBar.xaml
    /// The width of the green line (the play range) is tied to the
    /// In and Out Points.
    /// </summary>
    public partial class ScrubBar : UserControl
    {
        #region Enums

        public enum OrientationType
        {
            Vertical = 0,
            Horizontal = 1
        }

        public event EventHandler<DeltaEventArgs> DeltaChanged;

        #endregion

        #region Globals
        public const double SmallestMaximum = 00.0;
        public const double DisableMaximum = 0D;

        public static DependencyProperty FlipProperty;
        public static DependencyProperty OrientationProperty;
        public static DependencyProperty MouseSensitivityProperty;
        public static DependencyProperty MaximumProperty;
        public static DependencyProperty MinimumProperty;
        public static DependencyProperty InPointProperty;
        public static DependencyProperty OutPointProperty;
        public static DependencyProperty ValueProperty;
        public static DependencyProperty IsWarningColorOnProperty;
        public static DependencyProperty IsInOutEnabledProperty;
        public static DependencyProperty WarningColorEnabledProperty;
        public static DependencyProperty WarningMultiplierProperty;


        public bool CheckValueRange { get; set; }
        public bool JustFinishedDragging;

        // 555 update: If we are reparenting player controls at all times, we will get flicker
        // just from resize events. When we want to do a drag, we can set to true. This along
        // with a few other adjustments allows us not use ListViewItems everywhere and get a
        // performance speed bump.
        private bool isVisualUpdatesDisabled = false;

        // 555 update: Fast way to determine if we are dragging.
        private bool _IsDragging = false;

        protected Nullable<Point> m_mouseDownLocation = null;
        private Grid m_ActiveRegion;
        private FrameworkElement m_PlayRange;
        private FrameworkElement m_BottomTrack;
        private Rectangle m_PlayHead;
        /// <summary>
        /// Raised only for the duration of user-driven Value assignments. OnValueChanged reads it
        /// to decide whether to report.
        /// </summary>
        private bool m_SendValueChangedMessages = false;  // F: don't send messages, T: send messages
        private bool m_ScrubWithIOChanges = true;
        private Brush m_tenBrush;
        private Brush m_fiveBrush;
        private Brush m_normalBrush;
        private Brush m_playheadTenBrush;
        private Brush m_playheadFiveBrush;
        private Brush m_playheadNormalBrush;
        /// <summary>
        /// Last value seen by OnValueChanged. It starts at -1 so that the first report
        /// always differs.
        /// </summary>
        private double m_LastScrubbarValue = -1;

        public event RoutedPropertyChangedEventHandler<double> ValueChangedByUser;

        // In/Out Point events
        public event RoutedPropertyChangedEventHandler<double> InChanged;
        public event RoutedPropertyChangedEventHandler<double> OutChanged;
        public event System.EventHandler StartedScrubbing;
        public event System.EventHandler FinishedScrubbing;
        #endregion

        #region Dependency properties handled by this control

        [Category("ZennoNia")]
        [Description("Switches bewteen horizontal and vertical slider")]
        public OrientationType Orientation
        {
            get { return (OrientationType)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Mouse Sensitivity defaults to 1.0 for drags with mouse")]
        public double MouseSensitivity
        {
            get { return (double)GetValue(MouseSensitivityProperty); }
            set { SetValue(MouseSensitivityProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Maximum value of slider")]
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Minimum value of slider")]
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("In Point of ScrubBar")]
        public double InPoint
        {
            get { return (double)GetValue(InPointProperty); }
            set { SetValue(InPointProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Out Point of ScrubBar")]
        public double OutPoint
        {
            get { return (double)GetValue(OutPointProperty); }
            set { SetValue(OutPointProperty, value); }
        }

        /// <summary>
        /// If set, the user can scrub point scrubbar, but it wont stay there if they let go if it
        /// is out of the In/Out range. It will snap back into in/out range. Default is false.
        /// </summary>
        public bool PreserveValueOnOutChange { get; set; }

        [Category("ZennoNia")]
        [Description("Default value of slider")]
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Should Slider be upside down/right to left?")]
        public bool Flip
        {
            get { return (bool)GetValue(FlipProperty); }
            set { SetValue(FlipProperty, value); }
        }

        public bool IsWarningColorOn
        {
            get { return (bool)GetValue(IsWarningColorOnProperty); }
            set { SetValue(IsWarningColorOnProperty, value); }
        }

        public bool WarningColorEnabled
        {
            get { return (bool)GetValue(WarningColorEnabledProperty); }
            set { SetValue(WarningColorEnabledProperty, value); }
        }

        public double WarningMultiplier
        {
            get { return (double)GetValue(WarningMultiplierProperty); }
            set { SetValue(WarningMultiplierProperty, value); }
        }

        /// <summary>
        /// Is the player enabled to set In and Out points?
        /// Note that this is different from Stop Editable, which is whether the edit node (if present
        /// in the graph) will respect the user's In/Out setting.
        /// </summary>
        public bool IsInOutEnabled
        {
            get { return (bool)GetValue(IsInOutEnabledProperty); }
            set { SetValue(IsInOutEnabledProperty, value); }
        }

        #endregion

        #region Construction / initialization
        /// <summary>
        /// Defaults: a horizontal bar, range 0 to 100, in/out 0 to 100, sensitivity 1 and warnings
        /// enabled.
        /// </summary>
        static ScrubBar()
        {
            PropertyMetadata om = new PropertyMetadata(OrientationType.Horizontal);
            OrientationProperty = DependencyProperty.Register("Orientation", typeof(OrientationType), typeof(ScrubBar), om);

            PropertyMetadata ms = new PropertyMetadata(1.0D);
            MouseSensitivityProperty = DependencyProperty.Register("MouseSensitivity", typeof(double), typeof(ScrubBar), ms);

            PropertyMetadata im = new PropertyMetadata(0D, OnInChanged);
            InPointProperty = DependencyProperty.Register("InPoint", typeof(double), typeof(ScrubBar), im);

            PropertyMetadata om2 = new PropertyMetadata(100D, OnOutChanged);
            OutPointProperty = DependencyProperty.Register("OutPoint", typeof(double), typeof(ScrubBar), om2);

            PropertyMetadata mm = new PropertyMetadata(100D, OnMinMaxChanged);
            MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(ScrubBar), mm);

            PropertyMetadata mnm = new PropertyMetadata(00.0, OnMinMaxChanged);
            MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(ScrubBar), mnm);

            PropertyMetadata vm = new PropertyMetadata(0D, OnValueChanged);
            ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(ScrubBar), vm);

            PropertyMetadata fl = new PropertyMetadata(false);
            FlipProperty = DependencyProperty.Register("Flip", typeof(bool), typeof(ScrubBar), fl);

            PropertyMetadata wm = new PropertyMetadata(false, OnWarningChanged);
            IsWarningColorOnProperty = DependencyProperty.Register("IsWarningColorOn", typeof(bool), typeof(ScrubBar), wm);
            PropertyMetadata em = new PropertyMetadata(true, OnWarningChanged);
            WarningColorEnabledProperty = DependencyProperty.Register("WarningColorEnabled", typeof(bool), typeof(ScrubBar), em);

            PropertyMetadata wmm = new PropertyMetadata(1.0, OnWarningChanged);
            WarningMultiplierProperty = DependencyProperty.Register("WarningMultiplier", typeof(double), typeof(ScrubBar), wmm);

            PropertyMetadata ioe = new PropertyMetadata(false);
            IsInOutEnabledProperty = DependencyProperty.Register("IsInOutEnabled", typeof(bool), typeof(ScrubBar), ioe);
        }

        public ScrubBar()
        {
            this.InitializeComponent();

            this.LostMouseCapture += new MouseEventHandler(this.OnLostMouseCapture);
            this.GotMouseCapture += new MouseEventHandler(this.OnGotMouseCapture);

            // Catch the visibility change so that if we lose this control while dragging, we'll release the mouse capture.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.OnIsVisibleChanged);
            // Clicks and drag ends are kept within the in/out range unless a caller turns this
            // off.
            CheckValueRange = true;

        }

        public void SetScrubWithIoChanges(bool set)
        {
            m_ScrubWithIOChanges = set;
        }

        public void OnLoaded(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Loaded can fire more than once, for example after reparenting. The template parts
            // and brushes are resolved only the first time.
            if (m_ActiveRegion != null)
                return;

            // These names must match the x:Name values in the control template, otherwise the
            // casts below get null parts.
            m_ActiveRegion = (Grid)this.Template.FindName("active_region", this);
            m_PlayRange = (FrameworkElement)this.Template.FindName("Play_Range", this);
            m_BottomTrack = (FrameworkElement)this.Template.FindName("Bottom_Track", this);
            m_PlayHead = (Rectangle)TheScrubBar.Template.FindName("play_head", this);
            // FindResource throws if any of these brushes is not in scope when the control loads.
            m_tenBrush = (Brush)FindResource("Gradient_10_Left");
            m_fiveBrush = (Brush)FindResource("Gradient_5_Left");
            m_normalBrush = (Brush)FindResource("Gradient_Normal");

            // m_PlayHead gradients
            m_playheadTenBrush = (Brush)FindResource("Playhead_Gradient_10_Left");
            m_playheadFiveBrush = (Brush)FindResource("Playhead_Gradient_5_Left");
            m_playheadNormalBrush = (Brush)FindResource("Playhead_Gradient_Normal");

            // Once the parts exist, the play head and play range are drawn for values that were
            // set before loading.
            HandleValueChanged();
            HandleIOPointsChanged();
            HandleNewWidth();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// A Maximum of zero or less turns off clicking and dragging.
        /// </summary>
        public void OnMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // detect click move and then play normal scrub bar message
            if (Maximum <= 0)
                return;

            // This is also the anchor that OnMouseMove checks against the 3 px drag threshold.
            m_mouseDownLocation = e.GetPosition(this);

            // Handle click and drag
            if (!m_PlayHead.IsMouseOver)
            {
                int playheadW = (int)m_PlayHead.ActualWidth;
                // Maps the click to a value, treating the play head width as an offset. For
                // example, with ActualWidth 404, a play head 4 wide and a click at X 204, xPos is
                // 200 / 400 = 0.5, so Minimum 0 and Maximum 100 give 50.
                double xPos = (e.GetPosition(this).X - m_PlayHead.ActualWidth) / (ActualWidth - playheadW);
                double range = Maximum - Minimum;
                double val = Minimum + (xPos * range);

                // When CheckValueRange is set, a click lands only inside the in/out range.
                if (CheckValueRange)
                {
                    if (val > OutPoint)
                        val = OutPoint;
                    if (val < InPoint)
                        val = InPoint;
                }

                // The flag is raised only around this assignment, so OnValueChanged sends
                // ValueChangedByUser for this change. Clearing it straight after keeps later
                // programmatic sets from being reported as user changes.
                m_SendValueChangedMessages = true;
                Value = val;
                m_SendValueChangedMessages = false;
            }
        }

        /// <summary>
        /// The shared MouseCaptureHandler record follows the real capture state, and the mouse
        /// handlers test it.
        /// </summary>
        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            MouseCaptureHandler.SetCapturedElement(null);
        }

        private void OnGotMouseCapture(object sender, MouseEventArgs e)
        {
            MouseCaptureHandler.SetCapturedElement(this);
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // If the control is hidden while it holds the capture, the drag is ended so that the
            // capture is released.
            if (!IsVisible && MouseCaptureHandler.GetCapturedElement() == this)
                StopDragging();
        }

        private void StartDragging(Point location)
        {
            m_mouseDownLocation = location;
            this.CaptureMouse();
            _IsDragging = true;

            StartedScrubbing?.Invoke(this, System.EventArgs.Empty);
        }

        private void StopDragging()
        {
            m_mouseDownLocation = null;
            if (PresentationSource.FromVisual(this) != null)
            {
                Point headCenter = m_PlayHead.PointToScreen(new Point(0, 0));
                headCenter.X += m_PlayHead.ActualWidth / 2;
                headCenter.Y += m_PlayHead.ActualHeight / 2;
            }
            // FinishedScrubbing is raised before the snap-back below, so its handlers see the
            // value where the drag left it.
            this.ReleaseMouseCapture();
            JustFinishedDragging = true;
            _IsDragging = false;

            FinishedScrubbing?.Invoke(this, System.EventArgs.Empty);
            // After a drag, a value outside the in/out range snaps to the nearer bound. This
            // counts as a user change.
            if (CheckValueRange)
            {
                m_SendValueChangedMessages = true;
                if (Value > OutPoint)
                    Value = OutPoint;
                else if (Value < InPoint)
                    Value = InPoint;
                m_SendValueChangedMessages = false;
            }
        }


        public virtual void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (MouseCaptureHandler.GetCapturedElement() == this)
            {
                StopDragging();
                e.Handled = true;
            }
        }

        public void OnMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            if (MouseCaptureHandler.GetCapturedElement() == this)
                StopDragging();
        }

        public virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Maximum <= 0)
                return;

            // JustFinishedDragging stays true only until the next mouse move after a drag.
            if (JustFinishedDragging)
                JustFinishedDragging = false;

            // If this slider does not have capture but is in the mouse"pre-drag" state  and the mouse is moved, and the mouse button is
            // down then start the drag by capturing the mouse and putting the slider into drag mode.
            if (MouseCaptureHandler.GetCapturedElement() == null && m_mouseDownLocation.HasValue && MouseButtonState.Pressed == e.LeftButton)
                if (Math.Abs(m_mouseDownLocation.Value.X - e.GetPosition(this).X) > 3 || Math.Abs(m_mouseDownLocation.Value.Y - e.GetPosition(this).Y) > 3)
                {
                    StartDragging(e.GetPosition(this));
                    return;
                }

            if (MouseCaptureHandler.GetCapturedElement() == this && MouseButtonState.Pressed == e.LeftButton && m_mouseDownLocation.HasValue)
            {
                // Either Ctrl or Shift selects the fine-step mode below.
                bool shift = true && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift));

                // Get the x offset from where we started dragging
                Point current = e.GetPosition(this);
                double horizontalDifference = 0.0;

                horizontalDifference = current.X - m_mouseDownLocation.Value.X;

                if (Flip)
                    horizontalDifference *= -1;

                double horizontalPercentDifference = 0.0;
                double thirtyPercentXOffset = 0.0;
                double offsetXWithSensitivity = 0.0;
                // Drag distance as a fraction of the control width, scaled by MouseSensitivity.
                // For example, a 40 px drag on a 400 px bar with sensitivity 1 gives 0.1.
                horizontalPercentDifference = horizontalDifference * MouseSensitivity / this.ActualWidth;
                thirtyPercentXOffset = horizontalPercentDifference * 30.0;
                // With that 0.1 and a range of 100, the two fine-step offsets are 3 and 1. With
                // the modifier held, the smaller of the two is used, so 1. Without the modifier
                // the full 0.1 * 100 = 10 is used.
                double secondPercent = horizontalPercentDifference * (Maximum - Minimum) / 10.0;

                if (shift && Math.Abs(thirtyPercentXOffset) < Math.Abs(secondPercent))
                    offsetXWithSensitivity = thirtyPercentXOffset;
                else if (shift)
                    offsetXWithSensitivity = secondPercent;
                else
                    offsetXWithSensitivity = horizontalPercentDifference * (Maximum - Minimum);

                // While visual updates are disabled, Value is left alone and the movement goes out
                // as a delta through DeltaChanged instead. Zero deltas are never raised.
                if (!isVisualUpdatesDisabled)
                {
                    m_SendValueChangedMessages = true;
                    Value += offsetXWithSensitivity;
                    m_SendValueChangedMessages = false;
                }
                else if (DeltaChanged != null)
                {
                    DeltaEventArgs args = new DeltaEventArgs();
                    args.Delta = offsetXWithSensitivity;

                    if (offsetXWithSensitivity != 0.0)
                        DeltaChanged.Invoke(this, args);
                }

                // sanity check that it hasn't been disconnected since we got mousemove
                if (PresentationSource.FromVisual(this) == null)
                {
                    StopDragging();
                    return;
                }

                // The mouse has moved and we're dragging so update our starting point so the slider follows the mouse.
                m_mouseDownLocation = e.GetPosition(this);
            }
        }

        #endregion

        #region Behaviours

        public void HandleValueChanged()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            if (m_ActiveRegion == null)
                return;

            if (isVisualUpdatesDisabled)
                return;

            // Don't let the player get over max
            if (Value > Maximum && Maximum > 0.0001)
            {
                this.Value = this.Maximum;
                return;
            }
            if (Value < Minimum && Maximum > 0.0001)
            {
                this.Value = this.Minimum;
                return;
            }

            if (m_BottomTrack == null)
                return;

            bool isWarning = IsWarningColorOn && WarningColorEnabled;
            double ten_second_warning = 10 * WarningMultiplier;
            double five_second_warning = 5 * WarningMultiplier;

            // Warning bands, measured as the distance left to the out point. With multiplier 1, a
            // distance in (5, 10] uses the ten brush, and a distance of 5 or less (with OutPoint >
            // 0) uses the five brush. A multiplier of 2 turns the bands into 20 and 10.
            if (isWarning && OutPoint - Value <= ten_second_warning && OutPoint - Value > five_second_warning)
            {
                // A brush is assigned only when the band changes, so repeated value updates don't
                // reset the backgrounds each tick.
                if (m_ActiveRegion.Background != m_tenBrush)
                {
                    m_ActiveRegion.Background = m_tenBrush;
                    m_PlayHead.Fill = m_playheadTenBrush;
                }
            }
            else if (isWarning && OutPoint - Value <= five_second_warning && OutPoint > 0)
            {
                if (m_ActiveRegion.Background != m_fiveBrush)
                {
                    m_ActiveRegion.Background = m_fiveBrush;
                    m_PlayHead.Fill = m_playheadFiveBrush;
                }
            }
            else
            {
                if (m_ActiveRegion.Background != m_normalBrush)
                {
                    m_ActiveRegion.Background = m_normalBrush;
                    m_PlayHead.Fill = m_playheadNormalBrush;
                }
            }

            double ratio = 0.0;
            double rangeValue = (double)GetValue(MaximumProperty) - (double)GetValue(MinimumProperty);
            if (rangeValue < 0.1)
                ratio = 0;
            else
                ratio = ((double)GetValue(ValueProperty) - (double)GetValue(MinimumProperty)) / rangeValue;

            double inOutDiff = OutPoint - InPoint;
            double valueDiff = Value - (double)InPoint;
            double valueBetweenRatio = valueDiff / inOutDiff;

            if (OutPoint > InPoint)
                ratio = ratio - ratio * valueBetweenRatio * (m_PlayHead.ActualWidth / 2 / m_ActiveRegion.ActualWidth);   // Correct for playhead width

            Thickness margin = m_PlayHead.Margin;
            int ww = (int)m_PlayHead.ActualWidth;
            margin.Left = 0;
            // For example, Value 50, a track 404 wide, a play head 4 wide and a range of 100 put
            // the play head's left margin at 50 * 400 / 100 = 200. When the range is close to zero
            // the margin stays 0.
            if (rangeValue > 0.0000001)
                margin.Left = (((Value - Minimum) * (m_BottomTrack.ActualWidth - ww)) / rangeValue);
            m_PlayHead.Margin = margin;
        }

        public void HandleIOPointsChanged()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            if (m_BottomTrack == null)
                return;

            // The track has no width until layout has run, and a zero range would divide by zero.
            // In both cases the play range keeps its old margins.
            if (m_BottomTrack.ActualWidth <= 0 || (Maximum - Minimum) <= 0)
                return;

            // For example, In 20, Out 80, a range of 100, a track 404 wide and a play head 4 wide
            // give left 0.2 * 400 = 80 and right 0.2 * 400 = 80.
            double outPercent = (OutPoint - Minimum) / (Maximum - Minimum);
            double inPercent = (InPoint - Minimum) / (Maximum - Minimum);
            double remainingWidthPercent = (1.0 - outPercent);

            // An out point of zero or less makes the play range run to the right end of the track.
            if (OutPoint <= 0)
                remainingWidthPercent = 0;

            int ww = (int)m_PlayHead.ActualWidth;

            double left = (inPercent) * (m_BottomTrack.ActualWidth - ww);
            double right = (remainingWidthPercent) * (m_BottomTrack.ActualWidth - ww);

            if (isVisualUpdatesDisabled == false)
            {
                m_PlayRange.Margin = new Thickness(left, 0, right, 0);
                // UpdateLayout makes the new margins take effect synchronously, before the value
                // handlers that follow measure widths.
                this.InvalidateArrange();
                this.InvalidateMeasure();
                this.UpdateLayout();
            }
        }

        #endregion

        #region Dependent property changed event handler

        public static void OnWarningChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ((ScrubBar)o).HandleValueChanged();
        }

        /// <summary>
        /// Margins for the in/out range are computed before the play head, so both use the new
        /// range.
        /// </summary>
        public static void OnMinMaxChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ((ScrubBar)o).HandleIOPointsChanged();
            ((ScrubBar)o).HandleNewWidth();
            ((ScrubBar)o).HandleValueChanged();
        }

        public static void OnInChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ((ScrubBar)o).HandleIOPointsChanged();
            ((ScrubBar)o).HandleNewWidth();

            // When scrubbing with in/out changes is on, moving the in point also moves the play
            // head onto it.
            if (((ScrubBar)o).m_ScrubWithIOChanges)
            {
                ((ScrubBar)o).Value = ((ScrubBar)o).InPoint;
            }

            if (((ScrubBar)o).InChanged != null)
            {
                RoutedPropertyChangedEventArgs<double> args = new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue);
                ((ScrubBar)o).InChanged.Invoke((ScrubBar)o, args);
            }
        }

        public static void OnOutChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // Value is read before the out point can move the play head, so that
            // PreserveValueOnOutChange can put it back after the OutChanged handlers have run.
            double val = ((ScrubBar)o).Value;
            // deliberately calling out changed before value changed so value gets the final say
            ((ScrubBar)o).HandleIOPointsChanged();

            // When scrubbing with in/out changes is on, moving the out point moves the play head
            // onto it, unless PreserveValueOnOutChange restores it below.
            if (((ScrubBar)o).m_ScrubWithIOChanges)
            {
                ((ScrubBar)o).Value = ((ScrubBar)o).OutPoint;
            }

            ((ScrubBar)o).HandleValueChanged();
            ((ScrubBar)o).HandleNewWidth();

            if (((ScrubBar)o).OutChanged != null)
            {
                RoutedPropertyChangedEventArgs<double> args = new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue);
                ((ScrubBar)o).OutChanged.Invoke((ScrubBar)o, args);
            }

            if (((ScrubBar)o).PreserveValueOnOutChange)
            {
                ((ScrubBar)o).Value = val;
            }
        }

        // Message flow SendValueChanged == False, program sets value eg. Used with Video Player Gui Play head
        //	1. User changes InPoint/OutPoint
        //	2. Value is changed by Scrub Bar (can stay in or out point range), m_scrubValueChanged set to False
        //	3. OnValueChanged, m_scrubValueChanged is True. event not sent, m_scrubValueChanged reset
        // Message flow, SendValueChanged = True, User is scrubbing. Used with Title Scroller zooming
        //  1. User scrubs,  m_scrubValueChanged set to True
        //	2. OnValueChanged, m_scrubValueChanged, event sent, m_scrubValueChanged reset

        public static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ((ScrubBar)o).HandleValueChanged();

            // 555 Update: Added extra check to make the ValueChangedByUser event only if the media is the correct size
            // for us to be scrubbing within. Fixes issues with changing to a clip and scrubbing before it fully loads.
            if (((ScrubBar)o).ValueChangedByUser != null && (double)e.NewValue <= ((ScrubBar)o).Maximum && (double)e.NewValue >= ((ScrubBar)o).Minimum)
            {
                // A report is sent only when the value moves more than 0.001 from the last
                // seen value. The starting value of -1 lets a first value of 0 through.
                if (Math.Abs((double)e.NewValue - ((ScrubBar)o).m_LastScrubbarValue) > 0.001)
                {
                    RoutedPropertyChangedEventArgs<double> args = new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue);
                    // Only changes made while the flag is raised, meaning clicks, drags and
                    // snap-backs, reach ValueChangedByUser. The last value is recorded for every
                    // change, reported or not.
                    if (((ScrubBar)o).m_SendValueChangedMessages)
                    {
                        ((ScrubBar)o).ValueChangedByUser.Invoke((ScrubBar)o, args);
                    }
                }
                ((ScrubBar)o).m_LastScrubbarValue = (double)e.NewValue;
            }
        }

        private void HandleNewWidth()
        {
        }
        #endregion

        #region Public member functions

        /// <summary>
        /// While set, drawing updates are skipped and drags report deltas through DeltaChanged
        /// instead of changing Value.
        /// </summary>
        public void SetVisualUpdatesDisabled(bool val)
        {
            isVisualUpdatesDisabled = val;
        }
        public bool GetIsDragging()
        {
            return _IsDragging;
        }

        #endregion

        #region Misc. event handlers

        /// <summary>
        /// A track resize moves both the play range and the play head, because both are sized from
        /// the track width.
        /// </summary>
        private void BottomTrack_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            HandleIOPointsChanged();
            HandleValueChanged();
            HandleNewWidth();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }

    /// <summary>
    /// Holds the kind of in/out change and whether it came from a drag.
    /// </summary>
    public class IoChangedEventArgs : EventArgs
    {
        public IoChangeType ChangeType { get; set; }
        public bool FromDrag { get; set; }

        public IoChangedEventArgs(IoChangeType changeType, bool fromDrag)
        {
            this.ChangeType = changeType;
            this.FromDrag = fromDrag;
        }
    }
}
