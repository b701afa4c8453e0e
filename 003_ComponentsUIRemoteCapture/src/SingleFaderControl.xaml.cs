/*
 * Implements a vertical decibel fader with one or two VU meter channels: dragging the thumb
 * changes Value, and incoming linear levels are drawn as meter fill. A change to Value goes
 * through OnValueChanged to HandleValueChanged, which clamps it to Minimum..Maximum and positions
 * the thumb and highlight, and then VolumeChanged is raised. Vu1Value and Vu2Value are converted
 * to decibels, pushed through UpdateVU to this control and to every registered slave, and then
 * drawn by UpdateRender. The named parts are only looked up in OnLoaded and HandleSizeChange, so
 * thumb positioning and meter drawing do nothing until those have run. Dragging uses
 * MouseCaptureHandler's captured element as shared state: a press records a point, a move beyond 3
 * pixels captures the mouse, and later moves turn vertical pixels into dB.
 */
namespace Components.UI.RemoteCapture
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    using Components.UI.Controls;

    /// <summary>
    /// Interaction logic for SingleFaderControl.xaml
    /// </summary>
    public partial class SingleFaderControl : UserControl, IVUControl
    {
        /// <summary>
        /// The number of channels the SingleFader has
        /// </summary>
        public static DependencyProperty ChannelCountProperty = DependencyProperty.Register(
            "ChannelCount",
            typeof(int),
            typeof(SingleFaderControl),
            new PropertyMetadata(2, OnChannelCountChanged));

        /// <summary>
        /// The mouse sensitivity used while dragging
        /// </summary>
        public static DependencyProperty MouseSensitivityProperty = DependencyProperty.Register(
            "MouseSensitivity",
            typeof(double),
            typeof(SingleFaderControl),
            new PropertyMetadata(1.0));

        /// <summary>
        /// The Maximum volume in dB
        /// </summary>
        public static DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum",
            typeof(double),
            typeof(SingleFaderControl),
            new PropertyMetadata(20.0));

        /// <summary>
        /// The Minimum volume in dB
        /// </summary>
        public static DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum",
            typeof(double),
            typeof(SingleFaderControl),
            new PropertyMetadata(-60.0));

        /// <summary>
        /// The value of the volume.
        /// </summary>
        public static DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(double),
            typeof(SingleFaderControl),
            new PropertyMetadata(0.0, OnValueChanged));

        /// <summary>
        /// Channel 0 level as a linear amplitude ratio; HandleVUValueChanged converts it with
        /// ToDecibels before drawing, so 1.0 shows as 0 dB and 0 shows as -60 dB.
        /// </summary>
        public static DependencyProperty Vu1ValueProperty = DependencyProperty.Register(
          "Vu1Value",
          typeof(double),
          typeof(SingleFaderControl),
          new PropertyMetadata(-60.0, OnVUValueChanged));

        /// <summary>
        /// Channel 1 level, handled like Vu1Value; its meter is only visible when ChannelCount is
        /// above 1.
        /// </summary>
        public static DependencyProperty Vu2ValueProperty = DependencyProperty.Register(
            "Vu2Value",
            typeof(double),
            typeof(SingleFaderControl),
            new PropertyMetadata(-60.0, OnVUValueChanged));

        /// <summary>
        /// Switches TopBrush, BottomBrush and SliderBrush between the normal resource brushes and
        /// the ones whose keys end in "Disabled".
        /// </summary>
        public static DependencyProperty IsGrayscaleProperty = DependencyProperty.Register(
            "IsGrayscale",
            typeof(bool),
            typeof(SingleFaderControl),
            new PropertyMetadata(false, OnIsGrayscaleChanged));

        public static DependencyProperty IsFollowProperty = DependencyProperty.Register(
            "IsFollow",
            typeof(bool),
            typeof(SingleFaderControl),
            new PropertyMetadata(false, OnIsFollowChanged));

        /// <summary>
        /// Like BottomBrush and SliderBrush, this default is replaced in the constructor by a
        /// resource brush, and again whenever IsGrayscale changes.
        /// </summary>
        public static DependencyProperty TopBrushProperty = DependencyProperty.Register(
            "TopBrush",
            typeof(Brush),
            typeof(SingleFaderControl),
            new PropertyMetadata(Brushes.Red));

        public static DependencyProperty BottomBrushProperty = DependencyProperty.Register(
            "BottomBrush",
            typeof(Brush),
            typeof(SingleFaderControl),
            new PropertyMetadata((Brush)new BrushConverter().ConvertFrom("#FFFACB92")));

        public static DependencyProperty SliderBrushProperty = DependencyProperty.Register(
            "SliderBrush",
            typeof(Brush),
            typeof(SingleFaderControl),
            new PropertyMetadata((Brush)new BrushConverter().ConvertFrom("#FF101010")));

        public static DependencyProperty UseCompressedLayoutProperty = DependencyProperty.Register(
            "UseCompressedLayout",
            typeof(bool),
            typeof(SingleFaderControl),
            new UIPropertyMetadata(false, OnUseCompressedLayoutChanged));

        /// <summary>
        /// Set true by UpdateVU when a drawn level reaches 19.8 dB, and reset by the clip-hold
        /// timer 3 seconds after the last such level.
        /// </summary>
        public static DependencyProperty IsClippedProperty = DependencyProperty.Register(
            "IsClipped",
            typeof(bool),
            typeof(SingleFaderControl),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Largest thumb height seen so far; HandleValueChanged takes the maximum of this and the
        /// current ActualHeight, so the stored value never shrinks and a zero ActualHeight does not
        /// replace a height already measured.
        /// </summary>
        private int _storedThumbHeight;
        /// <summary>
        /// Meter drawing surface, found by name in HandleSizeChange; while it is null, UpdateRender
        /// returns 0 and UpdateVU does nothing.
        /// </summary>
        private VUVisual m_VuCover;
        private DateTime m_LastUpdate;
        private Thumb m_ThumbControl;
        /// <summary>
        /// Element whose Margin.Top positions the thumb; it is cached in OnLoaded, and
        /// HandleValueChanged does nothing until it, m_Track and m_HighlightCover are all set.
        /// </summary>
        private FrameworkElement m_SliderThumb;
        private FrameworkElement m_Track;
        private FrameworkElement m_HighlightCover;
        /// <summary>
        /// Clip-hold timer, replaced on each update at or above 19.8 dB, so IsClipped clears only 3
        /// seconds after the last such update.
        /// </summary>
        private DispatcherTimer m_DispatcherTimer;
        /// <summary>
        /// Pointer position relative to m_mouseDownSlider, taken at the press or at the last
        /// processed drag step; null when no drag is pending.
        /// </summary>
        protected Point? m_mouseDownLocation;
        /// <summary>
        /// Element pressed with the left button; it takes mouse capture while dragging and is
        /// cleared when capture is lost.
        /// </summary>
        protected FrameworkElement m_mouseDownSlider;
        /// <summary>
        /// Value as it stands right after construction, restored by a double-click.
        /// </summary>
        private double m_DefaultValue;
        /// <summary>
        /// When true, this control's own Vu1Value and Vu2Value changes are ignored, and its meters
        /// are driven by a master through UpdateVU and UpdateRender.
        /// </summary>
        private bool m_IsSlave;
        /// <summary>
        /// Meter borders for channels 0 and 1, filled from the elements named VU_1 and VU_2 by
        /// HandleSizeChange; both entries are null before that.
        /// </summary>
        private Border[] m_VUs = new Border[2];
        /// <summary>
        /// Controls that mirror this control's meters; AddSlave keeps duplicates out.
        /// </summary>
        private List<IVUControl> m_SlaveList = new List<IVUControl>();

        /// <summary>
        /// Raised from OnValueChanged after the thumb has been repositioned; the args carry only
        /// the Value property, not the number.
        /// </summary>
        public event EventHandler<DpEventArgs> VolumeChanged;

        /// <summary>
        /// Gets or sets the number of channels this SingleFader has.  Legal values are 1 and 2, defaults to 2
        /// </summary>
        [Category("ZennoNia")]
        [Description("Does the Slider have 4 VUs?")]
        public int ChannelCount
        {
            get
            {
                return (int)this.GetValue(SingleFaderControl.ChannelCountProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.ChannelCountProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the double Maximum value of the slider.  Default is 20.0dB
        /// </summary>
        [Category("ZennoNia")]
        [Description("Maximum value of slider")]
        public double Maximum
        {
            get
            {
                return (double)this.GetValue(SingleFaderControl.MaximumProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.MaximumProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the double Minimum value of the slider.  Default is -60.0dB
        /// </summary>
        [Category("ZennoNia")]
        [Description("Minimum value of slider")]
        public double Minimum
        {
            get
            {
                return (double)this.GetValue(SingleFaderControl.MinimumProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.MinimumProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the double Volume.
        /// </summary>
        [Category("ZennoNia")]
        [Description("Default value of slider")]
        public double Value
        {
            get
            {
                return (double)this.GetValue(SingleFaderControl.ValueProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.ValueProperty, value);
            }
        }

        /// <summary>
        /// Gets the double VU1Value.
        /// </summary>
        [Category("ZennoNia")]
        [Description("Vu11Value")]
        public double Vu1Value
        {
            get
            {
                return (double)this.GetValue(SingleFaderControl.Vu1ValueProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.Vu1ValueProperty, value);
            }
        }

        /// <summary>
        /// Gets the double VU2Value.
        /// </summary>
        [Category("ZennoNia")]
        [Description("Vu2Value")]
        public double Vu2Value
        {
            get
            {
                return (double)this.GetValue(SingleFaderControl.Vu2ValueProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.Vu2ValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the multiplier applied to mouse movement while dragging the slider.  Default is 1.0
        /// </summary>
        [Category("ZennoNia")]
        [Description("Mouse Sensitivity between 1.0 and 10.0")]
        public double MouseSensitivity
        {
            get
            {
                return (double)this.GetValue(SingleFaderControl.MouseSensitivityProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.MouseSensitivityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets interior vu colors to greyscale if true
        /// </summary>
        [Category("ZennoNia")]
        [Description("Should this slider display in grayscale")]
        public bool IsGrayscale
        {
            get
            {
                return (bool)this.GetValue(SingleFaderControl.IsGrayscaleProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.IsGrayscaleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets large highlight above vu if true
        /// </summary>
        [Category("ZennoNia")]
        [Description("Should this show a highlight for follow")]
        public bool IsFollow
        {
            get
            {
                return (bool)this.GetValue(SingleFaderControl.IsFollowProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.IsFollowProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets interior color above zero DB
        /// </summary>
        public Brush TopBrush
        {
            get
            {
                return (Brush)this.GetValue(SingleFaderControl.TopBrushProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.TopBrushProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets interior color below zero db
        /// </summary>
        public Brush BottomBrush
        {
            get
            {
                return (Brush)this.GetValue(SingleFaderControl.BottomBrushProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.BottomBrushProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets slider brush.
        /// </summary>
        public Brush SliderBrush
        {
            get
            {
                return (Brush)this.GetValue(SingleFaderControl.SliderBrushProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.SliderBrushProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether or not this vu is slaved to another control
        /// </summary>
        public bool IsSlave
        {
            get
            {
                return m_IsSlave;
            }

            set
            {
                m_IsSlave = value;
            }
        }

        public bool UseCompressedLayout
        {
            get
            {
                return (bool)this.GetValue(SingleFaderControl.UseCompressedLayoutProperty);
            }

            set
            {
                this.SetValue(SingleFaderControl.UseCompressedLayoutProperty, value);
            }
        }

        public bool IsClipped
        {
            get
            {
                return (bool)this.GetValue(IsClippedProperty);
            }

            set
            {
                this.SetValue(IsClippedProperty, value);
            }
        }

        public SingleFaderControl()
        {
            this.InitializeComponent();

            // In the designer only the XAML is loaded; no handlers, default value or resource
            // brushes are set up.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            this.LostMouseCapture += this.OnLostMouseCapture;
            this.GotMouseCapture += this.OnGotMouseCapture;
            this.IsVisibleChanged += this.OnIsVisibleChanged;

            // Marking the event handled stops any context menu from opening over the fader.
            this.ContextMenuOpening += ((sender, args) =>
            {
                args.Handled = true;
            });

            // Takes the Value present right after InitializeComponent as the double-click reset
            // target; with nothing set, that is the 0 dB default.
            this.m_DefaultValue = this.Value;

            m_LastUpdate = DateTime.MinValue;

            // FindResource walks the resource lookup chain and throws if a key is missing, so
            // these three keys must be reachable from the control.
            this.TopBrush = (Brush)this.FindResource("AudiomixerFaderVuTopBrush");
            this.BottomBrush = (Brush)this.FindResource("AudiomixerFaderVuBottomBrush");
            this.SliderBrush = (Brush)this.FindResource("AudiomixerSliderBrush");
        }

        /// <summary>
        /// Renders itself, and all slaved fader vus
        /// </summary>
        /// <returns>Number of changes</returns>
        public int UpdateRender()
        {
            // Before HandleSizeChange has found VuCover, nothing is drawn (slaves included) and 0
            // is returned.
            if (null == m_VuCover)
            {
                return 0;
            }

            int numchanged = 0;

            // The count each VUVisual returns is added up across this control and every slave,
            // recursively through the slaves' own UpdateRender.
            numchanged += m_VuCover.RenderRectangle();
            foreach (var slave in m_SlaveList)
            {
                numchanged += slave.UpdateRender();
            }

            return numchanged;
        }

        public void OnLoaded(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            FindName("QF_Template");

            // These parts are cached once; HandleValueChanged returns early until the track, the
            // thumb and the highlight cover are found.
            this.m_Track = (FrameworkElement)this.FindName("FaderTrack1");
            this.m_SliderThumb = (FrameworkElement)this.FindName("SliderThumb1");

            this.m_ThumbControl = (Thumb)this.FindName("ThumbControl1");

            this.m_HighlightCover = (FrameworkElement)this.FindName("HighlightCover1");

            // Sets VU_2's visibility and VuCover's channel width before HandleSizeChange reads
            // sizes; HandleSizeChange applies the channel layout again itself.
            HandleChannelCountChanged();

            HandleSizeChange();

            // Subscribed only after the parts above are cached, so later size and visibility
            // changes recompute with them available.
            SizeChanged += this.FaderControl_SizeChanged;
            IsVisibleChanged += this.FaderControl_IsVisibleChanged;
        }

        private void FaderControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // UpdateVU ignores levels while the control is hidden, so both channels are reapplied
            // from the stored properties when it becomes visible again.
            if (IsVisible)
            {
                HandleVUValueChanged(Vu1ValueProperty);
                HandleVUValueChanged(Vu2ValueProperty);
            }
        }

        /// <summary>
        /// Handles control size change
        /// </summary>
        private void FaderControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A new size changes the pixel heights that the thumb and meters are computed from, so
            // channels, meters and thumb are all recomputed.
            this.HandleChannelCountChanged();
            this.HandleSizeChange();
        }

        /// <summary>
        /// Called when the UseCompressedLayout dependency property changes
        /// </summary>
        /// <param name="o">dependencyobject</param>
        /// <param name="e">event args</param>
        protected static void OnUseCompressedLayoutChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Called when the IsFollow dependency property changes
        /// </summary>
        /// <param name="o">dependencyobject</param>
        /// <param name="e">event args</param>
        protected static void OnIsFollowChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Called when the greyscale property changes. Updates brushes to greyscale or color
        /// </summary>
        /// <param name="o">dependencyobject</param>
        /// <param name="e">event args</param>
        protected static void OnIsGrayscaleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // Brushes are looked up by key on every change, so the normal and "Disabled" resources
            // must both be reachable.
            SingleFaderControl obj = (o as SingleFaderControl);

            if (null == obj)
            {
                return;
            }

            if (obj.IsGrayscale)
            {
                obj.TopBrush = (Brush)obj.FindResource("AudiomixerFaderVuTopBrushDisabled");
                obj.BottomBrush = (Brush)obj.FindResource("AudiomixerFaderVuBottomBrushDisabled");
                obj.SliderBrush = (Brush)obj.FindResource("AudiomixerSliderBrushDisabled");
            }
            else
            {
                obj.TopBrush = (Brush)obj.FindResource("AudiomixerFaderVuTopBrush");
                obj.BottomBrush = (Brush)obj.FindResource("AudiomixerFaderVuBottomBrush");
                obj.SliderBrush = (Brush)obj.FindResource("AudiomixerSliderBrush");
            }
        }

        /// <summary>
        /// Called when the value of the dependency property changes.  Handler internally
        /// </summary>
        /// <param name="o">dependency object</param>
        /// <param name="e">event args</param>
        protected static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as SingleFaderControl).HandleValueChanged(e.Property);
            // Runs after HandleValueChanged, so subscribers see the thumb already moved; when
            // clamping changes the value, a nested callback raises this event first, so
            // subscribers can be told twice, both times reading the clamped Value.
            if ((o as SingleFaderControl).VolumeChanged != null)
            {
                (o as SingleFaderControl).VolumeChanged(o, new DpEventArgs(e.Property));
            }
        }

        protected static void OnVUValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // Slaves skip their own level properties; their meters change only when a master calls
            // UpdateVU and UpdateRender on them.
            if (false == (o as SingleFaderControl).IsSlave)
            {
                (o as SingleFaderControl).HandleVUValueChanged(e.Property);
                (o as SingleFaderControl).UpdateRender();
            }
        }

        /// <summary>
        /// Called when channel count changes.  Handle internally.
        /// </summary>
        /// <param name="o">dependency object</param>
        /// <param name="e">event args</param>
        protected static void OnChannelCountChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as SingleFaderControl).HandleChannelCountChanged();
            (o as SingleFaderControl).HandleSizeChange();
        }

        /// <summary>
        /// Records the press point and element only when that element is enabled; a drag does not
        /// start until OnMouseMove sees the pointer travel more than 3 pixels.
        /// </summary>
        public void OnMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            if ((sender as FrameworkElement).IsEnabled)
            {
                this.m_mouseDownLocation = e.GetPosition(sender as FrameworkElement);
                this.m_mouseDownSlider = sender as FrameworkElement;
            }
        }

        /// <summary>
        /// Resets to the value taken in the constructor; the change goes through OnValueChanged and
        /// VolumeChanged like any other.
        /// </summary>
        public void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.Value = m_DefaultValue;
        }

        /// <summary>
        /// Capture ends both on a release in StopDragging and when the system takes it away, so the
        /// shared capture record and the pressed element are cleared here in either case.
        /// </summary>
        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            MouseCaptureHandler.SetCapturedElement(null);
            this.m_mouseDownSlider = null;
        }

        /// <summary>
        /// Capture taken by m_mouseDownSlider in StartDragging bubbles up to this control, and
        /// publishing that element to MouseCaptureHandler is what lets OnMouseMove treat the moves
        /// as an active drag.
        /// </summary>
        private void OnGotMouseCapture(object sender, MouseEventArgs e)
        {
            if (this.m_mouseDownSlider != null)
            {
                MouseCaptureHandler.SetCapturedElement(this.m_mouseDownSlider);
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A drag is stopped on hiding only when MouseCaptureHandler reports this control
            // itself as the captured element.
            if (!this.IsVisible)
            {
                if (MouseCaptureHandler.GetCapturedElement() == this)
                {
                    this.StopDragging();
                }
            }
        }

        private void StartDragging(Point location)
        {
            // Moving the reference point to the current position keeps the 3-pixel threshold
            // travel from being applied as a volume change.
            this.m_mouseDownLocation = location;
            if (this.m_mouseDownSlider != null)
            {
                this.m_mouseDownSlider.CaptureMouse();
            }
        }

        private void StopDragging()
        {
            var thumb = m_SliderThumb as FrameworkElement;

            // With the start point cleared, OnMouseMove cannot start another drag until the next
            // button press records a new one.
            this.m_mouseDownLocation = null;

            var source = PresentationSource.FromVisual(this);
            if (source != null)
            {
                Point p = thumb.PointToScreen(new Point(0, 0));
                p.X += thumb.ActualWidth / 2;
                p.Y += thumb.ActualHeight / 2;
            }

            if (this.m_mouseDownSlider != null)
            {
                // Releasing capture raises LostMouseCapture, whose handler clears
                // MouseCaptureHandler's element and m_mouseDownSlider.
                this.m_mouseDownSlider.ReleaseMouseCapture();
            }
        }

        public virtual void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Ends the drag and marks the event handled only when MouseCaptureHandler holds this
            // control itself.
            if (MouseCaptureHandler.GetCapturedElement() == this)
            {
                this.StopDragging();

                e.Handled = true;
            }
        }

        public void OnMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            // Ends the drag only if the pressed element is the one recorded as captured; a click
            // with no movement leaves the press point set.
            if (this.m_mouseDownSlider != null && MouseCaptureHandler.GetCapturedElement() == this.m_mouseDownSlider)
            {
                this.StopDragging();
            }
        }

        public virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Phase one: with nothing captured and the button still down, movement of more than 3
            // pixels on either axis from the press point starts a drag; smaller moves are ignored,
            // so a plain click does not change the value.
            if (MouseCaptureHandler.GetCapturedElement() == null
                && MouseButtonState.Pressed == e.LeftButton
                && this.m_mouseDownSlider != null
                && this.m_mouseDownLocation != null)
            {
                if (3 < Math.Abs(this.m_mouseDownLocation.Value.X - e.GetPosition(this.m_mouseDownSlider).X)
                    || 3 < Math.Abs(this.m_mouseDownLocation.Value.Y - e.GetPosition(this.m_mouseDownSlider).Y))
                {
                    this.StartDragging(e.GetPosition(this.m_mouseDownSlider));
                    return;
                }
            }

            // Phase two: while the pressed element holds capture, each move changes Value by the
            // vertical travel since the previous move.
            if (MouseCaptureHandler.GetCapturedElement() == this.m_mouseDownSlider
                && MouseButtonState.Pressed == e.LeftButton
                && this.m_mouseDownSlider != null)
            {
                // Use keyboard modifiers for gross and fine control
                bool grossControl = (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift));

                // Current mouse pointer location
                Point mousePoint = e.GetPosition(this.m_mouseDownSlider);

                // Vertical distance between mouse down location and current mouse pointer location
                double deltaY = mousePoint.Y - this.m_mouseDownLocation.Value.Y;

                // Total ratio of vertical change of mouse location over the distance scaling
                double deltaRatio = 0.0;

                // Amount it actually has moved in DB
                double deltaDecibel = 0.0;

                // Travel is scaled by the pressed element's height, so at sensitivity 1 a
                // full-height drag spans Maximum - Minimum; for example, 10 px on a 200 px element
                // gives 0.05.
                deltaRatio = deltaY * this.MouseSensitivity / this.m_mouseDownSlider.ActualHeight;

                if (grossControl)
                {
                    // Holding Ctrl or Shift divides the step by ten, so those same 10 px move
                    // Value by 0.4 dB instead of 4.
                    deltaRatio /= 10.0;
                }

                // With the defaults of 20 and -60 the range is 80 dB, so 0.05 becomes 4 dB.
                deltaDecibel = deltaRatio * ((this.Maximum - this.Minimum));

                // Moving down (positive deltaY) lowers Value; HandleValueChanged clamps the result
                // to Minimum..Maximum.
                this.Value = this.Value - deltaDecibel;

                if (PresentationSource.FromVisual(this) == null)
                {
                    // our mouse moved someplace where we can't get a screenpoint
                    StopDragging();  // escape gracefully
                }
                else
                {
                    // our control may have changed locations (slaving for example)
                    // reset out mouseDownLocation for the next iteration
                    this.m_mouseDownLocation = e.GetPosition(sender as FrameworkElement);
                }
            }
        }

        // utility function
        // parameter channelNum: m_VUs[0] or m_VUs[1]
        private Border GetVuAtChannel(int channelNum)
        {
            // Entries stay null until HandleSizeChange fills them, and an index other than 0 or 1
            // throws.
            if (null == this.m_VUs)
            {
                return null;
            }

            return this.m_VUs[channelNum];
        }

        /// <summary>
        /// Draws one channel from a level already in dB (ind 0 or 1); a hidden control, a collapsed
        /// meter border (width under 0.1) or a missing VuCover skips both the drawing and the clip
        /// check.
        /// </summary>
        public void UpdateVU(int ind, double val)
        {
            if (this.IsVisible == false)
            {
                return;
            }

            Border b = this.GetVuAtChannel(ind);

            if (null == b)
            {
                return;
            }

            if (b.ActualWidth < 0.1)
            {
                return;
            }

            int cc = ind;

            VUVisual vu = this.m_VuCover;

            if (null == vu)
            {
                return;
            }

            // -59.8 / dB is minimum value
            if (val <= -59.8)
            {
                // SetVu receives 1 minus the filled fraction in the other branch, so 1.0 here
                // matches an empty meter; the -60 dB that ToDecibels gives for a zero ratio lands
                // here.
                vu.SetVu(cc, 1.0);
            }
            else
            {
                // Math
                double half_thumb_height = this.m_SliderThumb.ActualHeight / 2.0;

                double height_of_vu = 0.0;

                double vu_clip_amount = 0.0;

                // VU goes from -60db, to +20db wide
                if (val > 25.0)
                {
                    // Levels above 20 dB fill the whole meter, as does the 20 to 25 dB branch
                    // below.
                    height_of_vu = 1.0;
                    vu_clip_amount = half_thumb_height * 2.0;
                }
                else if (val > 20.0)
                {
                    height_of_vu = 1.0;
                    vu_clip_amount = half_thumb_height + half_thumb_height * (val - 20) / 5.0;
                }
                else if (val > -60.0)
                {
                    // Maps -60..20 dB linearly onto 0..1: 0 dB gives 60 / 80 = 0.75, and -20 dB
                    // gives 0.5.
                    height_of_vu = (val - -60) / (20 - -60);
                    vu_clip_amount = half_thumb_height;
                }
                else if (val > -65.0)
                {
                    height_of_vu = 0.0;
                    vu_clip_amount = half_thumb_height * (val - -65) / (-60 - -65);
                }

                // Convert tha proper ranges into pixels to crop the max and min to
                double height_of_audiomixer_control = b.ActualHeight - this.m_SliderThumb.ActualHeight;

                // Where (in pixels) we should crop the vu meter rect.  We want the positive parts to start
                // outside the hole
                double positiveheight = (1.0 - height_of_vu) * height_of_audiomixer_control;

                // Clipping nudge amount
                positiveheight += (half_thumb_height * 2.0) - vu_clip_amount;

                if (positiveheight < 0.0)
                {
                    positiveheight = 0.0;
                }

                if (positiveheight > b.ActualHeight)
                {
                    positiveheight = b.ActualHeight;
                }

                // A 0 dB level therefore passes 0.25, and a 20 dB level passes 0.
                vu.SetVu(cc, 1.0 - height_of_vu);
            }

            // Clip detection runs after either drawing branch; any level at or above 19.8 dB
            // counts.
            if (val >= 19.8)
            {
                if (null != m_DispatcherTimer && m_DispatcherTimer.IsEnabled)
                {
                    // Stopping the previous timer keeps its Tick from clearing IsClipped early, so
                    // the 3-second hold restarts from this update.
                    m_DispatcherTimer.Stop();
                }

                m_DispatcherTimer = new DispatcherTimer(DispatcherPriority.Background);

                m_DispatcherTimer.Interval = TimeSpan.FromSeconds(3);

                // The handler stops its own timer, so IsClipped is reset once per hold.
                m_DispatcherTimer.Tick += delegate(object s, EventArgs ea)
                    {
                        this.IsClipped = false;
                        (s as DispatcherTimer).Stop();
                    };

                m_DispatcherTimer.Start();

                this.IsClipped = true;
            }

            this.m_LastUpdate = DateTime.Now;
        }

        public void AddSlave(IVUControl slave)
        {
            // A control already in the list, or already marked as a slave, is ignored, so a slave
            // cannot be added to a second master through this method.
            if (!this.m_SlaveList.Contains(slave))
            {
                if (!slave.IsSlave)
                {
                    this.m_SlaveList.Add(slave);
                    slave.IsSlave = true;
                }
            }
        }

        public void ClearSlaves()
        {
            // Each slave is unmarked and its channel 0 meter emptied before the list is cleared.
            foreach (IVUControl slave in this.m_SlaveList)
            {
                slave.IsSlave = false;
                slave.ClearVU();
            }
            this.m_SlaveList.Clear();
        }

        public void RemoveSlave(IVUControl slave)
        {
            // Controls not in the list are ignored; a removed slave reacts to its own level
            // properties again and has channel 0 emptied.
            if (this.m_SlaveList.Contains(slave))
            {
                this.m_SlaveList.Remove(slave);
                slave.IsSlave = false;
                slave.ClearVU();
            }
        }

        public void ClearVU()
        {
            // Only channel 0 is emptied, using UpdateVU's -59.8 dB empty threshold; nothing
            // happens while the control is hidden, since UpdateVU returns early.
            this.UpdateVU(0, -59.8);
        }

        // Event when Control size changes
        private void HandleSizeChange()
        {
            // VU_1 and VU_2 are looked up by name again on every call, followed by VuCover.
            for (int i = 0; i < this.m_VUs.Length; i++)
            {
                string qwer = "VU_" + (i + 1).ToString();
                this.m_VUs[i] = (Border)this.FindName(qwer);
            }

            this.m_VuCover = (VUVisual)this.FindName("VuCover");

            // Channel layout and its forced layout pass come first, so the meters and thumb below
            // are computed from current sizes.
            HandleChannelCountChanged();
            HandleVUValueChanged(Vu1ValueProperty);
            HandleVUValueChanged(Vu2ValueProperty);
            HandleValueChanged(ValueProperty);
        }

        // two channels of vu values
        private void HandleVUValueChanged(DependencyProperty dp)
        {
            int channels = 0;
            // Any property other than Vu2Value maps to channel 0.
            if (dp == Vu1ValueProperty)
            {
                channels = 0;
            }
            else if (dp == Vu2ValueProperty)
            {
                channels = 1;
            }

            // The stored level is a linear ratio: a ratio of 10 becomes 20 dB, which fills the
            // meter and also sets IsClipped.
            double convertedVal = ToDecibels((double)this.GetValue(dp));

            this.UpdateVU(channels, convertedVal);

            // Slaves receive the same channel and dB value but are not redrawn here;
            // OnVUValueChanged follows with UpdateRender.
            foreach (IVUControl gg in m_SlaveList)
            {
                gg.UpdateVU(channels, convertedVal);
            }
        }

        /// <summary>
        /// Positions the thumb and highlight for the property passed in, which is ValueProperty at
        /// both call sites.
        /// </summary>
        private void HandleValueChanged(DependencyProperty value)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // With no visual child yet, there is nothing to position.
            if (this.VisualChildrenCount < 1)
            {
                return;
            }

            var thumb = m_SliderThumb;
            Thumb thumbControl = m_ThumbControl;
            var fader = m_Track;
            var highlightCover = this.m_HighlightCover;

            // hack to prevent awkward slider behavior on init
            if (null == thumb || null == fader || null == highlightCover)
            {
                return;
            }

            // Clamping calls SetValue, which re-enters OnValueChanged for the clamped value before
            // this call continues; clamping only happens once the parts are cached.
            if ((double)this.GetValue(value) > this.Maximum)
            {
                this.SetValue(value, this.Maximum);
            }

            if ((double)this.GetValue(value) < this.Minimum)
            {
                this.SetValue(value, this.Minimum);
            }

            double diff = ((double)this.GetValue(MaximumProperty) - (double)this.GetValue(MinimumProperty));

            double scaleduservalue = 0.0;

            if (!(diff < 0.1))
            {
                scaleduservalue = ((double)this.GetValue(value) - (double)this.GetValue(SingleFaderControl.MinimumProperty)) / diff;
            }

            Thickness temp = thumb.Margin;

            // Keeps the largest thumb height seen; if none has been measured yet,
            // AudioMixerConstants.DEFAULT_THUMB_HEIGHT is used.
            int heightOfThumb = Math.Max((int)(thumb.ActualHeight), this._storedThumbHeight);
            this._storedThumbHeight = heightOfThumb;

            if (heightOfThumb == 0)
            {
                heightOfThumb = AudioMixerConstants.DEFAULT_THUMB_HEIGHT;
            }

            // The top margin moves the thumb down from the top of the track in proportion to
            // Maximum minus the value: with Maximum 20, Minimum -60, a 200 px track and a 20 px
            // thumb, 0 dB gives 20 × 180 / 80 = 45 px, 20 dB gives 0 and -60 dB gives 180.
            temp.Top = (this.Maximum - (double)this.GetValue(value)) * (fader.ActualHeight - heightOfThumb) / diff;

            temp.Bottom = heightOfThumb * -1;

            thumb.Margin = temp;

            // The highlight reaches down to the thumb's centre; heightOfThumb / 2 is integer
            // division, so the example gives 45 + 10 = 55 px.
            highlightCover.Height = temp.Top + (heightOfThumb / 2);

            // Tag is "lit" only within 0.1 dB of 0 dB, and null otherwise.
            thumbControl.Tag = Math.Abs((double)this.GetValue(value) - 0.0) < 0.1 ? "lit" : null;
        }

        private void HandleChannelCountChanged()
        {
            // VuCover and VU_2 are used here directly by their XAML names rather than through
            // m_VuCover and m_VUs.
            VuCover.NumChannels = ChannelCount;

            // Integer division splits 17 units between the channels: 2 channels give 8 each, 1
            // channel gives 17.
            VuCover.VuWidth = (17 / ChannelCount);

            // Any count above 1 shows the second meter; only two meters exist.
            if (ChannelCount > 1)
            {
                VU_2.Visibility = Visibility.Visible;
            }
            else
            {
                VU_2.Visibility = Visibility.Collapsed;
            }

            // UpdateLayout forces a synchronous layout pass, so the ActualWidth and ActualHeight
            // that UpdateVU and HandleValueChanged read afterwards reflect the new layout.
            this.InvalidateMeasure();
            this.UpdateLayout();
        }

        public double ToRatio(double dB)
        {
            // The same conversion as AudioUtilities.DBToRatio: 0 dB gives 1.0, and 20 dB gives 10.
            return Math.Pow(10, dB * 0.05);
        }

        public double ToDecibels(double ratio)
        {
            // A zero ratio maps to -60 dB here, not the -59.8 of AudioUtilities.RatioToDB; both
            // are at or below UpdateVU's -59.8 empty threshold.
            if (ratio == 0)
            {
                return -60;
            }
            return 20.0 * Math.Log10(ratio);
        }
    }
}
