/*
 * Drives a two-fader mixer strip with four VU meters. Fader positions come from the Value1 and
 * Value2 dependency properties, which are clamped to Minimum..Maximum and turned into thumb
 * margins and highlight heights, and each change raises VolumeChanged. VU1Value to VU4Value are
 * linear ratios that are converted to decibels and drawn on a left VUVisual (meters 1 and 2) or a
 * right one (meters 3 and 4), with a clip flag per side that a three-second timer clears. Mouse
 * dragging works in steps: a press records the track and the point, a move of more than 3 units
 * captures the mouse, and each captured move changes the value. Named template parts are only
 * looked up from OnLoaded onward, so most layout work is skipped until then.
 */
namespace Components.UI.RemoteCapture
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Components.UI.Controls;

    public partial class FaderControl : UserControl
    {
        #region Events
        /// <summary>Occurs when volume changes.</summary>
        public event System.EventHandler<DpEventArgs> VolumeChanged;

        #endregion

        #region DependencyProperty Definitions

        /// <summary>Identifies the ChannelCount dependency property.</summary>
        public static DependencyProperty ChannelCountProperty = DependencyProperty.Register("ChannelCount", typeof(Int32), typeof(FaderControl), new PropertyMetadata(4, new PropertyChangedCallback(OnChannelCountChanged)));

        /// <summary>Determine Mouse Sensitivity between 1.0 and 10.0.</summary>
        public static DependencyProperty MouseSensitivityProperty = DependencyProperty.Register("MouseSensitivity", typeof(double), typeof(FaderControl), new PropertyMetadata(1.0));

        /// <summary>Identifies the Maximum dependency property.</summary>
        public static DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(FaderControl), new PropertyMetadata(20.0));

        /// <summary>Identifies the Minimum dependency property.</summary>
        public static DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(FaderControl), new PropertyMetadata(-60.0));

        /// <summary>Identifies the Value1 dependency property.</summary>
        public static DependencyProperty Value1Property = DependencyProperty.Register("Value1", typeof(double), typeof(FaderControl), new PropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged)));

        /// <summary>Identifies the Value2 dependency property.</summary>
        public static DependencyProperty Value2Property = DependencyProperty.Register("Value2", typeof(double), typeof(FaderControl), new PropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged)));

        /// <summary>Identifies the VU1Value dependency property.</summary>
        public static DependencyProperty VU1ValueProperty = DependencyProperty.Register("VU1Value", typeof(float), typeof(FaderControl), new PropertyMetadata((float)0.0, new PropertyChangedCallback(OnVUValueChanged)));

        /// <summary>Identifies the VU2Value dependency property.</summary>
        public static DependencyProperty VU2ValueProperty = DependencyProperty.Register("VU2Value", typeof(float), typeof(FaderControl), new PropertyMetadata((float)0.0, new PropertyChangedCallback(OnVUValueChanged)));

        /// <summary>Identifies the VU3Value dependency property.</summary>
        public static DependencyProperty VU3ValueProperty = DependencyProperty.Register("VU3Value", typeof(float), typeof(FaderControl), new PropertyMetadata((float)0.0, new PropertyChangedCallback(OnVUValueChanged)));

        /// <summary>Identifies the VU4Value dependency property.</summary>
        public static DependencyProperty VU4ValueProperty = DependencyProperty.Register("VU4Value", typeof(float), typeof(FaderControl), new PropertyMetadata((float)0.0, new PropertyChangedCallback(OnVUValueChanged)));

        // ------------------------------------
        // EXTRA THINGS ADDED FOR MIXER
        // ------------------------------------

        /// <summary>Identifies the IsGrayscale dependency property.</summary>
        public static DependencyProperty IsGrayscaleProperty = DependencyProperty.Register("IsGrayscale", typeof(bool), typeof(FaderControl), new PropertyMetadata(false, new PropertyChangedCallback(OnIsGrayscaleChanged)));

        public static DependencyProperty IsFollowProperty = DependencyProperty.Register("IsFollow", typeof(bool), typeof(FaderControl), new PropertyMetadata(false, new PropertyChangedCallback(OnIsFollowChanged)));

        /// <summary>Identifies the LeftIsGrayscale dependency property.</summary>
        public static DependencyProperty LeftIsGrayscaleProperty = DependencyProperty.Register("LeftIsGrayscale", typeof(bool), typeof(FaderControl), new PropertyMetadata(false, new PropertyChangedCallback(OnIsGrayscaleChanged)));

        /// <summary>Identifies the RightIsGrayscale dependency property.</summary>
        public static DependencyProperty RightIsGrayscaleProperty = DependencyProperty.Register("RightIsGrayscale", typeof(bool), typeof(FaderControl), new PropertyMetadata(false, new PropertyChangedCallback(OnIsGrayscaleChanged)));

        /// <summary>
        /// The metadata default only lasts until the constructor runs: the constructor replaces
        /// this brush and the other five VU and slider brushes with resources, and
        /// OnIsGrayscaleChanged later swaps them between the normal and Disabled resources.
        /// </summary>
        public static DependencyProperty LeftTopBrushProperty = DependencyProperty.Register("LeftTopBrush", typeof(Brush), typeof(FaderControl), new PropertyMetadata(Brushes.Red));
        public Brush LeftTopBrush
        {
            get { return (Brush)GetValue(LeftTopBrushProperty); }
            set { SetValue(LeftTopBrushProperty, value); }
        }

        public static DependencyProperty LeftBottomBrushProperty = DependencyProperty.Register("LeftBottomBrush", typeof(Brush), typeof(FaderControl), new PropertyMetadata(new BrushConverter().ConvertFrom("#FFFACB92") as Brush));
        public Brush LeftBottomBrush
        {
            get { return (Brush)GetValue(LeftBottomBrushProperty); }
            set { SetValue(LeftBottomBrushProperty, value); }
        }

        public static DependencyProperty RightTopBrushProperty = DependencyProperty.Register("RightTopBrush", typeof(Brush), typeof(FaderControl), new PropertyMetadata(Brushes.Red));
        public Brush RightTopBrush
        {
            get { return (Brush)GetValue(RightTopBrushProperty); }
            set { SetValue(RightTopBrushProperty, value); }
        }

        public static DependencyProperty RightBottomBrushProperty = DependencyProperty.Register("RightBottomBrush", typeof(Brush), typeof(FaderControl), new PropertyMetadata(new BrushConverter().ConvertFrom("#FFFACB92") as Brush));
        public Brush RightBottomBrush
        {
            get { return (Brush)GetValue(RightBottomBrushProperty); }
            set { SetValue(RightBottomBrushProperty, value); }
        }

        public static DependencyProperty LeftSliderBrushProperty = DependencyProperty.Register("LeftSliderBrush", typeof(Brush), typeof(FaderControl), new PropertyMetadata(new BrushConverter().ConvertFrom("#FF101010") as Brush));
        public Brush LeftSliderBrush
        {
            get { return (Brush)GetValue(LeftSliderBrushProperty); }
            set { SetValue(LeftSliderBrushProperty, value); }
        }

        public static DependencyProperty RightSliderBrushProperty = DependencyProperty.Register("RightSliderBrush", typeof(Brush), typeof(FaderControl), new PropertyMetadata(new BrushConverter().ConvertFrom("#FF101010") as Brush));
        public Brush RightSliderBrush
        {
            get { return (Brush)GetValue(RightSliderBrushProperty); }
            set { SetValue(RightSliderBrushProperty, value); }
        }

        /// <summary>
        /// When true, OnUseCompressedLayoutChanged collapses Lock_Grid; false shows it again.
        /// </summary>
        public static DependencyProperty UseCompressedLayoutProperty =
            DependencyProperty.Register("UseCompressedLayout", typeof(bool), typeof(FaderControl), new UIPropertyMetadata(false, OnUseCompressedLayoutChanged));

        public bool UseCompressedLayout
        {
            get { return (bool)GetValue(UseCompressedLayoutProperty); }
            set { SetValue(UseCompressedLayoutProperty, value); }
        }

        /// <summary>
        /// UpdateVU sets this to true when a left-side reading reaches 19.8 dB, and that side's
        /// timer resets it to false three seconds after the last such reading; IsRightClipped works
        /// the same way for meters 3 and 4.
        /// </summary>
        public static DependencyProperty IsLeftClippedProperty =
            DependencyProperty.Register("IsLeftClipped", typeof(bool), typeof(FaderControl), new UIPropertyMetadata(false));

        public bool IsLeftClipped
        {
            get { return (bool)GetValue(IsLeftClippedProperty); }
            set { SetValue(IsLeftClippedProperty, value); }
        }

        public static DependencyProperty IsRightClippedProperty =
            DependencyProperty.Register("IsRightClipped", typeof(bool), typeof(FaderControl), new UIPropertyMetadata(false));

        public bool IsRightClipped
        {
            get { return (bool)GetValue(IsRightClippedProperty); }
            set { SetValue(IsRightClippedProperty, value); }
        }

        /// <summary>
        /// Largest thumb height HandleValueChanged has seen so far; it keeps the thumb geometry
        /// stable when the thumb reports an ActualHeight of 0, for example before layout.
        /// </summary>
        int _storedThumbHeight = 0;

        #endregion

        #region Properties

        /// <summary>Does the Slider have 4 VUs?</summary>
        [Category("ZennoNia")]
        [Description("Does the Slider have 4 VUs?")]
        public Int32 ChannelCount
        {
            get { return (Int32)GetValue(ChannelCountProperty); }
            set { SetValue(ChannelCountProperty, value); }
        }

        /// <summary>Maximum value of slider.</summary>
        [Category("ZennoNia")]
        [Description("Maximum value of slider")]
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>Minimum value of slider.</summary>
        [Category("ZennoNia")]
        [Description("Minimum value of slider")]
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>Default value of slider.</summary>
        [Category("ZennoNia")]
        [Description("Default value of slider")]
        public double Value1
        {
            get { return (double)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        /// <summary>Default value of slider.</summary>
        [Category("ZennoNia")]
        [Description("Default value of slider")]
        public double Value2
        {
            get { return (double)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

        /// <summary>VU1Value.</summary>
        [Category("ZennoNia")]
        [Description("VU1Value")]
        public float VU1Value
        {
            get { return (float)GetValue(VU1ValueProperty); }
            set { SetValue(VU1ValueProperty, value); }
        }

        /// <summary>VU2Value.</summary>
        [Category("ZennoNia")]
        [Description("VU2Value")]
        public float VU2Value
        {
            get { return (float)GetValue(VU2ValueProperty); }
            set { SetValue(VU2ValueProperty, value); }
        }

        /// <summary>VU3Value.</summary>
        [Category("ZennoNia")]
        [Description("VU3Value")]
        public float VU3Value
        {
            get { return (float)GetValue(VU3ValueProperty); }
            set { SetValue(VU3ValueProperty, value); }
        }

        /// <summary>VU4Value.</summary>
        [Category("ZennoNia")]
        [Description("VU4Value")]
        public float VU4Value
        {
            get { return (float)GetValue(VU4ValueProperty); }
            set { SetValue(VU4ValueProperty, value); }
        }

        /// <summary>Mouse Sensitivity.</summary>
        [Category("ZennoNia")]
        [Description("Mouse Sensitivity between 1.0 and 10.0")]
        public double MouseSensitivity
        {
            get { return (double)GetValue(MouseSensitivityProperty); }
            set { SetValue(MouseSensitivityProperty, value); }
        }

        // ------------------------------------
        // EXTRA THINGS ADDED FOR MIXER
        // ------------------------------------

        /// <summary>Grayscale.</summary>
        [Category("ZennoNia")]
        [Description("Should this slider display in grayscale")]
        public bool IsGrayscale
        {
            get { return (bool)GetValue(IsGrayscaleProperty); }
            set { SetValue(IsGrayscaleProperty, value); }
        }

        /// <summary>Highlight.</summary>
        [Category("ZennoNia")]
        [Description("Should this show a highlight for follow")]
        public bool IsFollow
        {
            get { return (bool)GetValue(IsFollowProperty); }
            set { SetValue(IsFollowProperty, value); }
        }

        /// <summary>Grayscale.</summary>
        [Category("ZennoNia")]
        [Description("Should this slider display in grayscale")]
        public bool LeftIsGrayscale
        {
            get { return (bool)GetValue(LeftIsGrayscaleProperty); }
            set { SetValue(LeftIsGrayscaleProperty, value); }
        }

        /// <summary>Grayscale.</summary>
        [Category("ZennoNia")]
        [Description("Should this slider display in grayscale")]
        public bool RightIsGrayscale
        {
            get { return (bool)GetValue(RightIsGrayscaleProperty); }
            set { SetValue(RightIsGrayscaleProperty, value); }
        }

        #endregion

        #region Private Member

        /// <summary>
        /// HandleSizeChange fills this from the elements named VU_1 to VU_4. Array slots 0 and 1
        /// feed the left VU cover and slots 2 and 3 the right one, while callers of UpdateVU
        /// address meters by visible order (see GetVuAtChannel).
        /// </summary>
        private Border[] m_VUs = new Border[4];
        private DateTime[] m_LastUpdates = new DateTime[4];
        /// <summary>
        /// OnLoaded sets only slots 0 and 1 of this array and the next three, one per fader.
        /// HandleValueChanged uses slot 0 for Value1 and slot 1 for Value2.
        /// </summary>
        private Thumb[] m_ThumbControl = new Thumb[4];
        private FrameworkElement[] m_SliderThumb = new FrameworkElement[4];
        private FrameworkElement[] m_Track = new FrameworkElement[4];
        private FrameworkElement[] m_HighlightCover = new FrameworkElement[4];
        /// <summary>
        /// One clip-reset timer per side: slot 0 for the left VU cover and slot 1 for the right, as
        /// UpdateVU chooses them.
        /// </summary>
        private DispatcherTimer[] m_DispatcherTimer = new DispatcherTimer[4];
        Components.UI.Controls.VUVisual m_LeftVuCover;
        Components.UI.Controls.VUVisual m_RightVuCover;
        /// <summary>
        /// Point of the last press or drag step, in the pressed track's coordinates; null when no
        /// drag is pending. OnMouseMove measures each step from it and then moves it to the current
        /// point.
        /// </summary>
        protected Point? m_mouseDownLocation = null;
        /// <summary>
        /// Track that received the last enabled left-button press. It is cleared when this control
        /// loses mouse capture, and it decides whether a drag or a double click targets Value1 or
        /// Value2.
        /// </summary>
        protected FrameworkElement m_mouseDownSlider = null;
        /// <summary>
        /// Value a double click restores. It is taken from Value1 in the constructor, so values
        /// assigned to Value1 after construction do not change it.
        /// </summary>
        private double m_DefaultValue = 0;
        /// <summary>
        /// Set in OnLoaded; HandleChannelCountChanged does nothing until it is true.
        /// </summary>
        private bool m_Loaded = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the object.
        /// </summary>
        public FaderControl()
        {
            this.InitializeComponent();

            // In the designer no handlers are attached and the brushes are not replaced, so the
            // control shows its metadata defaults.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Capture events bubble up from the track that captures the mouse. These handlers keep
            // MouseCaptureHandler and m_mouseDownSlider in step with the actual capture.
            this.LostMouseCapture += new MouseEventHandler(OnLostMouseCapture);
            this.GotMouseCapture += new MouseEventHandler(OnGotMouseCapture);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnIsVisibleChanged);

            // Marking the event handled keeps any context menu from opening over the control.
            this.ContextMenuOpening += (sender, args) => { args.Handled = true; };

            m_DefaultValue = this.Value1;
            for (int i = 0; i < m_LastUpdates.Length; i++)
                m_LastUpdates[i] = DateTime.MinValue;

            // Set defaults
            this.LeftTopBrush = (Brush)this.FindResource("AudiomixerFaderVuTopBrush");
            this.RightTopBrush = (Brush)this.FindResource("AudiomixerFaderVuTopBrush");
            this.LeftBottomBrush = (Brush)this.FindResource("AudiomixerFaderVuBottomBrush");
            this.RightBottomBrush = (Brush)this.FindResource("AudiomixerFaderVuBottomBrush");
            this.LeftSliderBrush = (Brush)this.FindResource("AudiomixerSliderBrush");
            this.RightSliderBrush = (Brush)this.FindResource("AudiomixerSliderBrush");
        }

        /// <summary>
        /// Asks both VU covers to redraw and returns the sum of their RenderRectangle results. It
        /// returns 0 before HandleSizeChange has found the covers, and OnVUValueChanged calls it
        /// after every meter value change.
        /// </summary>
        public int UpdateRender()
        {
            if (m_LeftVuCover == null || m_RightVuCover == null)
                return 0;

            return 0 + m_LeftVuCover.RenderRectangle() + m_RightVuCover.RenderRectangle();
        }

        /// <summary>
        /// Sets m_Loaded and looks up the named fader parts that HandleValueChanged needs. Until
        /// this runs, value changes are stored but neither clamped nor drawn.
        /// </summary>
        public void OnLoaded(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            m_Loaded = true;

            // Only the first two slots of each part array are filled, one per fader.
            m_Track[0] = (FrameworkElement)this.FindName("FaderTrack1");
            m_Track[1] = (FrameworkElement)this.FindName("FaderTrack2");
            m_SliderThumb[0] = (FrameworkElement)this.FindName("SliderThumb1");
            m_SliderThumb[1] = (FrameworkElement)this.FindName("SliderThumb2");
            m_ThumbControl[0] = (Thumb)this.FindName("ThumbControl1");
            m_ThumbControl[1] = (Thumb)this.FindName("ThumbControl2");

            m_HighlightCover[0] = (FrameworkElement)this.FindName("HighlightCover1");
            m_HighlightCover[1] = (FrameworkElement)this.FindName("HighlightCover2");

            // On the first load m_VUs is still empty, so this call returns at its guard. The
            // effective pass is the one HandleSizeChange makes after it looks up the meters.
            HandleChannelCountChanged();
            HandleSizeChange();

            // These handlers are attached here rather than in the constructor, so size and
            // visibility changes are ignored until the named parts exist.
            this.SizeChanged += FaderControl_SizeChanged;
            this.IsVisibleChanged += FaderControl_IsVisibleChanged;
        }

        /// <summary>
        /// UpdateVU ignores readings while the control is hidden. When the control becomes visible,
        /// the current VU1Value to VU4Value are pushed again to bring the meters up to date.
        /// </summary>
        void FaderControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                HandleVUValueChanged(FaderControl.VU1ValueProperty);
                HandleVUValueChanged(FaderControl.VU2ValueProperty);
                HandleVUValueChanged(FaderControl.VU3ValueProperty);
                HandleVUValueChanged(FaderControl.VU4ValueProperty);
            }
        }

        /// <summary>
        /// A new size changes track and meter sizes, so meter visibility, meter levels and thumb
        /// positions are all recomputed.
        /// </summary>
        void FaderControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            HandleChannelCountChanged();
            HandleSizeChange();
        }

        #endregion

        #region Dependency Property Callbacks

        /// <summary>
        /// Collapsed removes Lock_Grid from layout, so the compressed layout frees its space rather
        /// than only hiding it.
        /// </summary>
        protected static void OnUseCompressedLayoutChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as FaderControl).Lock_Grid.Visibility = (o as FaderControl).UseCompressedLayout ? Visibility.Collapsed : Visibility.Visible;
        }

        protected static void OnIsFollowChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Shared by IsGrayscale, LeftIsGrayscale and RightIsGrayscale. Each side is recomputed
        /// from scratch and uses the Disabled resources when either the shared flag or its own flag
        /// is set, so clearing LeftIsGrayscale while IsGrayscale is true keeps the left side gray.
        /// </summary>
        protected static void OnIsGrayscaleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            FaderControl fc = o as FaderControl;

            if (fc == null)
                return;

            if (fc.IsGrayscale || fc.LeftIsGrayscale)
            {
                fc.LeftTopBrush = (Brush)fc.FindResource("AudiomixerFaderVuTopBrushDisabled");
                fc.LeftBottomBrush = (Brush)fc.FindResource("AudiomixerFaderVuBottomBrushDisabled");
                fc.LeftSliderBrush = (Brush)fc.FindResource("AudiomixerSliderBrushDisabled");
            }
            else
            {
                fc.LeftTopBrush = (Brush)fc.FindResource("AudiomixerFaderVuTopBrush");
                fc.LeftBottomBrush = (Brush)fc.FindResource("AudiomixerFaderVuBottomBrush");
                fc.LeftSliderBrush = (Brush)fc.FindResource("AudiomixerSliderBrush");
            }


            if (fc.IsGrayscale || fc.RightIsGrayscale)
            {
                fc.RightTopBrush = (Brush)fc.FindResource("AudiomixerFaderVuTopBrushDisabled");
                fc.RightBottomBrush = (Brush)fc.FindResource("AudiomixerFaderVuBottomBrushDisabled");
                fc.RightSliderBrush = (Brush)fc.FindResource("AudiomixerSliderBrushDisabled");
            }
            else
            {
                fc.RightTopBrush = (Brush)fc.FindResource("AudiomixerFaderVuTopBrush");
                fc.RightBottomBrush = (Brush)fc.FindResource("AudiomixerFaderVuBottomBrush");
                fc.RightSliderBrush = (Brush)fc.FindResource("AudiomixerSliderBrush");
            }
        }

        /// <summary>
        /// Runs for both Value1 and Value2: it first repositions the thumb, then raises
        /// VolumeChanged with the property that changed. When HandleValueChanged clamps an
        /// out-of-range value, its SetValue re-enters this callback, so subscribers get one event
        /// for the clamped value before the outer call raises its own.
        /// </summary>
        protected static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as FaderControl).HandleValueChanged(e.Property);

            if ((o as FaderControl).VolumeChanged != null)
                (o as FaderControl).VolumeChanged(o, new DpEventArgs(e.Property));
        }

        /// <summary>
        /// Redraws the meter for the changed VU property, then re-renders both covers.
        /// </summary>
        protected static void OnVUValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (o is FaderControl)
            {
                (o as FaderControl).HandleVUValueChanged(e.Property);
                (o as FaderControl).UpdateRender();
            }
        }

        /// <summary>
        /// The channel count changes which meters are visible and how wide they are, so the
        /// size-dependent layout is redone as well.
        /// </summary>
        protected static void OnChannelCountChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as FaderControl).HandleChannelCountChanged();
            (o as FaderControl).HandleSizeChange();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Records the pressed track and the press point relative to it; no value changes until
        /// OnMouseMove sees the pointer move far enough. Presses on disabled tracks are ignored,
        /// such as the second track when ChannelCount is 1.
        /// </summary>
        public void OnMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            if (((FrameworkElement)sender).IsEnabled)
            {
                m_mouseDownLocation = e.GetPosition((FrameworkElement)sender);
                m_mouseDownSlider = (FrameworkElement)sender;
            }
        }

        /// <summary>
        /// Resets the fader pressed last: Value2 if that was the second track, otherwise Value1,
        /// including when no press is recorded.
        /// </summary>
        public void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (m_mouseDownSlider == m_Track[1])
                Value2 = m_DefaultValue;
            else
                Value1 = m_DefaultValue;
        }

        /// <summary>
        /// Capture ends both on StopDragging and when WPF takes capture away. Clearing the shared
        /// captured element and the pressed track here returns OnMouseMove to its pre-drag branch.
        /// </summary>
        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            Components.UI.Controls.MouseCaptureHandler.SetCapturedElement(null);
            m_mouseDownSlider = null;
        }

        /// <summary>
        /// Registers the pressed track, not this control, as the captured element. OnMouseMove
        /// compares against that element to recognise an active drag.
        /// </summary>
        private void OnGotMouseCapture(object sender, MouseEventArgs e)
        {
            if (m_mouseDownSlider != null)
                Components.UI.Controls.MouseCaptureHandler.SetCapturedElement(m_mouseDownSlider);
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //stop dragging if no longer visible
            if (!IsVisible && Components.UI.Controls.MouseCaptureHandler.GetCapturedElement() == this)
                StopDragging();
        }

        #endregion

        #region Framework Element Overrides

        /// <summary>
        /// Start dragging the thumb element.
        /// </summary>
        /// <param name="location">starting location</param>
        private void StartDragging(Point location)
        {
            // Capturing the mouse on the track raises GotMouseCapture, which registers the track
            // with MouseCaptureHandler and moves OnMouseMove into its dragging branch.
            m_mouseDownLocation = location;

            //element capture mouse if it is not the control
            if (m_mouseDownSlider != null)
                m_mouseDownSlider.CaptureMouse();
        }

        /// <summary>
        /// Stop dragging the thumb element.
        /// </summary>
        private void StopDragging()
        {
            m_mouseDownLocation = null;

            // Expects a pressed track in m_mouseDownSlider. Releasing capture raises
            // LostMouseCapture, which clears the captured element and the pressed track.
            m_mouseDownSlider.ReleaseMouseCapture();
        }

        /// <summary>
        /// Dragging ends if the mouse leaves the bounding rectangle
        /// </summary>
        /// <param name="sender">originating sender</param>
        /// <param name="e">args</param>
        public virtual void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Only a capture recorded as this control ends here, and the event is marked handled
            // so it goes no further.
            if (Components.UI.Controls.MouseCaptureHandler.GetCapturedElement() == this)
            {
                StopDragging();
                e.Handled = true;
            }
        }

        public void OnMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            if (m_mouseDownSlider != null)
            {
                // Ends the drag only when the pressed track holds the capture. A release without a
                // drag leaves the press recorded, which OnMouseDoubleClick relies on to pick the
                // fader.
                if (Components.UI.Controls.MouseCaptureHandler.GetCapturedElement() == m_mouseDownSlider)
                    StopDragging();
            }
        }

        /// <summary>
        /// Works in two phases. With no captured element, it waits for the pressed pointer to move
        /// more than 3 units from the press point and then starts a drag. Once the pressed track
        /// holds capture, each move shifts the matching value by the vertical distance since the
        /// previous move.
        /// </summary>
        public virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Components.UI.Controls.MouseCaptureHandler.GetCapturedElement() == null)
            {
                if (MouseButtonState.Pressed == e.LeftButton)
                {
                    if (m_mouseDownSlider != null && m_mouseDownLocation.HasValue == true)
                    {
                        // Either axis counts, so a sideways move of 4 units also starts the drag,
                        // although only vertical movement changes the value afterwards.
                        if (3 < Math.Abs(m_mouseDownLocation.Value.X - e.GetPosition(m_mouseDownSlider).X)
                          || 3 < Math.Abs(m_mouseDownLocation.Value.Y - e.GetPosition(m_mouseDownSlider).Y))
                            this.StartDragging(e.GetPosition(m_mouseDownSlider));
                    }
                }
            }
            else if (Components.UI.Controls.MouseCaptureHandler.GetCapturedElement() == m_mouseDownSlider)
            {
                if (MouseButtonState.Pressed == e.LeftButton)
                {
                    if (m_mouseDownSlider != null)
                    {
                        bool ctrl = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
                        bool shift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

                        Point position = e.GetPosition(m_mouseDownSlider);

                        double dy = position.Y - m_mouseDownLocation.Value.Y;
                        double dValue = 0;
                        double newValue = 0;

                        // The step is a fraction of the track height, scaled by MouseSensitivity.
                        // Example: a 200-unit track, sensitivity 1 and a 10-unit downward move
                        // give 0.05.
                        dValue = dy * MouseSensitivity / m_mouseDownSlider.ActualHeight;

                        // Ctrl or Shift gives fine control: the same 10-unit move becomes 0.005.
                        if (ctrl == true || shift == true)
                            dValue /= 10;

                        // The fraction becomes a change over the whole range; with the default -60
                        // to 20 range, 0.05 gives 4 and 0.005 gives 0.4.
                        newValue = dValue * (Maximum - Minimum);

                        // The value is decreased because screen Y grows downward, so dragging down
                        // lowers the fader and dragging up raises it. Any track other than the
                        // first changes Value2, and an out-of-range result is clamped back by
                        // HandleValueChanged.
                        if (m_mouseDownSlider == m_Track[0])
                            Value1 -= newValue;
                        else
                            Value2 -= newValue;

                        // Moving the reference point makes every step relative to the previous
                        // move rather than to the press. A control that is no longer connected to
                        // a presentation source ends the drag instead.
                        if (PresentationSource.FromVisual(this) != null)
                            m_mouseDownLocation = e.GetPosition((FrameworkElement)sender);
                        else
                            StopDragging();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the channelNum-th meter among those that are present and visible, or null when
        /// fewer are visible. Example: with ChannelCount 2, VU_2 and VU_4 are collapsed, so channel
        /// 0 gives VU_1 and channel 1 gives VU_3.
        /// </summary>
        Border GetVuAtChannel(int channelNum)
        {
            if (m_VUs == null)
                return null;

            int vusPlaced = 0;

            for (int i = 0; i < m_VUs.Length; i++)
                if (m_VUs[i] != null && m_VUs[i].Visibility == Visibility.Visible)
                {
                    if (vusPlaced == channelNum)
                        return m_VUs[i];

                    vusPlaced++;
                }

            return null;
        }

        /// <summary>
        /// Update the VU.
        /// </summary>
        /// <param name="ind">Index of VU</param>
        /// <param name="val">The decibels</param>
        public void UpdateVU(int ind, double val)
        {
            // Readings are dropped while the control is hidden; FaderControl_IsVisibleChanged
            // replays the current values once it is shown again.
            if (!IsVisible)
                return;

            // ind is a visible-order index, so a position with no visible meter is ignored. The
            // zero-width check also drops readings before layout has sized the meters.
            Border vu = GetVuAtChannel(ind);
            if (vu == null || vu.ActualWidth < 0.1)
                return;

            int channel = 0;
            Components.UI.Controls.VUVisual cover = null;
            // Maps the found meter back to its array slot to pick the cover and the channel within
            // it. Slots 0 and 1 become left channels 0 and 1, and slots 2 and 3 become right
            // channels 0 and 1.
            for (int i = 0; i < m_VUs.Length; i++)
                if (m_VUs[i] == vu)
                {
                    channel = i;

                    if (i >= 2)
                    {
                        channel = i - 2;
                        cover = m_RightVuCover;
                        break;
                    }
                    else
                    {
                        channel = i;
                        cover = m_LeftVuCover;
                        break;
                    }
                }

            if (cover == null)
                return;

            // The value passed to SetVu is one minus the level fraction, so it falls from 1.0 at
            // the floor to 0 at full scale. Readings at or below -59.8 dB pass 1.0 directly; this
            // covers ClearVU and a zero VU ratio.
            if (val <= -59.8)
            {
                cover.SetVu(channel, 1.0);
            }
            else
            {
                // Calculate percentage
                double percent = 0;

                // Above 20 dB the level fraction is capped at 1, which gives SetVu 0.
                if (val > 25)
                {
                    percent = 1;
                }
                else if (val > 20)
                {
                    percent = 1;
                }
                else if (val > -60)
                {
                    // The level is linear in decibels over the 80 dB span from -60 to 20. Example:
                    // -20 dB gives 40 / 80 = 0.5 and SetVu 0.5, while 0 dB gives 0.75 and SetVu
                    // 0.25.
                    percent = (val - -60.0) / (80);
                }
                else if (val > -65)
                {
                    percent = 0;
                }

                cover.SetVu(channel, 1.0 - percent);
            }

            // Update the clipped state of the affected side
            if (val >= 19.8)
            {
                // Clip state is kept per side, not per meter: header 0 tracks the left cover and 1
                // the right, and header also selects the timer slot.
                int header = cover == m_LeftVuCover ? 0 : 1;

                // Stopping the previous timer before replacing it keeps an older timer from
                // clearing the flag early.
                if (m_DispatcherTimer[header] != null)
                    if (m_DispatcherTimer[header].IsEnabled)
                        m_DispatcherTimer[header].Stop();

                // Each reading at 19.8 dB or more starts a fresh three-second timer, so the flag
                // stays true until three seconds pass without another such reading. Example: a VU
                // ratio of 10 converts to 20 dB and sets the flag.
                m_DispatcherTimer[header] = new DispatcherTimer(DispatcherPriority.Background);
                m_DispatcherTimer[header].Interval = TimeSpan.FromSeconds(3);
                // The tick clears the flag of the side that clipped and stops its own timer, so it
                // fires only once.
                m_DispatcherTimer[header].Tick += (sndr, ee) => {
                    if (cover == m_LeftVuCover)
                        IsLeftClipped = false;
                    else
                        IsRightClipped = false;

                    ((DispatcherTimer)sndr).Stop();
                };
                m_DispatcherTimer[header].Start();

                if (cover == m_LeftVuCover)
                    IsLeftClipped = true;
                else
                    IsRightClipped = true;
            }

            m_LastUpdates[ind] = DateTime.Now;
        }

        /// <summary>
        /// Clear all the VUs to -59.8
        /// </summary>
        public void ClearVU()
        {
            // Pushes -59.8 dB to visible positions 0 to 3, which hands each visible meter 1.0 in
            // SetVu. UpdateVU ignores positions beyond the visible meters and does nothing while
            // the control is hidden.
            UpdateVU(0, -59.8);
            UpdateVU(1, -59.8);
            UpdateVU(2, -59.8);
            UpdateVU(3, -59.8);
        }

        /// <summary>
        /// Handle the changes in the rendering size.
        /// </summary>
        private void HandleSizeChange()
        {
            // Look up the VU meters
            for (int i = 0; i < m_VUs.Length; i++)
            {
                // Meters are looked up by name on every size change, so HandleChannelCountChanged
                // and UpdateVU work on the current template elements.
                string name = "VU_" + (i + 1).ToString();
                m_VUs[i] = (Border)this.FindName(name);
            }

            m_LeftVuCover = (Components.UI.Controls.VUVisual)this.FindName("LeftVuCover");
            m_RightVuCover = (Components.UI.Controls.VUVisual)this.FindName("RightVuCover");

            // Order matters here. Meter visibility is set first because the VU updates choose
            // meters by visible order and skip zero-width ones; the thumb positions then use the
            // new track heights.
            HandleChannelCountChanged();
            HandleVUValueChanged(FaderControl.VU1ValueProperty);
            HandleVUValueChanged(FaderControl.VU2ValueProperty);
            HandleVUValueChanged(FaderControl.VU3ValueProperty);
            HandleVUValueChanged(FaderControl.VU4ValueProperty);
            HandleValueChanged(FaderControl.Value1Property);
            HandleValueChanged(FaderControl.Value2Property);
        }

        /// <summary>
        /// Maps VU1Value to VU4Value onto positions 0 to 3 and ignores any other property. The
        /// position reaches UpdateVU as a visible-order index, so with ChannelCount 2, VU2Value
        /// drives VU_3, the first right meter.
        /// </summary>
        private void HandleVUValueChanged(DependencyProperty dp)
        {
            int channel = -1;

            if (dp == FaderControl.VU1ValueProperty)
                channel = 0;
            else if (dp == FaderControl.VU2ValueProperty)
                channel = 1;
            else if (dp == FaderControl.VU3ValueProperty)
                channel = 2;
            else if (dp == FaderControl.VU4ValueProperty)
                channel = 3;
            else
                return;

            // VU values are linear ratios; the decibel conversion turns them into the -60 to 20
            // scale that UpdateVU maps onto the meter.
            float value = (float)this.GetValue(dp);
            double decibels = ToDecibels(Convert.ToDouble(value));
            UpdateVU(channel, decibels);
        }

        /// <summary>
        /// Converts a linear ratio to decibels as 20 times log10. Examples: 1 gives 0 dB, 0.1 gives
        /// -20 dB and 10 gives 20 dB.
        /// </summary>
        double ToDecibels(double ratio)
        {
            // Zero maps to -60 dB instead of the negative infinity Math.Log10 returns for 0, so
            // silence lands on the meter floor.
            if (ratio == 0)
                return -60;

            return 20 * Math.Log10(ratio);
        }

        /// <summary>
        /// Position the thumb and highlight for a fader value.
        /// </summary>
        private void HandleValueChanged(DependencyProperty value)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Before the visual tree exists there is nothing to position.
            if (this.VisualChildrenCount < 1)
                return;

            // Any property other than Value2Property is treated as Value1.
            int ind = (value == Value2Property) ? 1 : 0;
            FrameworkElement thumbSlider = m_SliderThumb[ind];
            Thumb thumbControl = m_ThumbControl[ind];
            FrameworkElement track = m_Track[ind];
            FrameworkElement highlight = m_HighlightCover[ind];

            // These parts are null before OnLoaded, so values set earlier are neither clamped nor
            // drawn until HandleSizeChange runs.
            if (thumbSlider == null || track == null || highlight == null)
                return;

            //handle out of range.
            if ((double)this.GetValue(value) > this.Maximum)
                this.SetValue(value, this.Maximum);
            // Clamping calls SetValue, which re-enters OnValueChanged and this method for the
            // clamped value before this call continues.
            if ((double)this.GetValue(value) < this.Minimum)
                this.SetValue(value, this.Minimum);

            double rangeDistance = (double)this.GetValue(MaximumProperty) - (double)this.GetValue(MinimumProperty);

            Thickness sliderMargin = thumbSlider.Margin;

            // Uses the largest thumb height seen so far. It falls back to
            // AudioMixerConstants.DEFAULT_THUMB_HEIGHT only while no height has ever been
            // measured.
            int thumbHeight = Math.Max((int)thumbSlider.ActualHeight, _storedThumbHeight);
            _storedThumbHeight = thumbHeight;
            if (thumbHeight == 0)
                thumbHeight = AudioMixerConstants.DEFAULT_THUMB_HEIGHT;
            // The top margin maps Maximum to 0 and Minimum to the track height minus the thumb.
            // Example: a 300-unit track, a 20-unit thumb, the range -60 to 20 and value 0 give (20
            // - 0) * 280 / 80 = 70.
            sliderMargin.Top = (Maximum - (double)GetValue(value)) * (track.ActualHeight - thumbHeight) / rangeDistance;
            sliderMargin.Bottom = thumbHeight * -1;

            thumbSlider.Margin = sliderMargin;

            // The highlight reaches the centre of the thumb. thumbHeight / 2 is integer division,
            // so the 70-unit example gives 80, and a 21-unit thumb would add 10.
            highlight.Height = sliderMargin.Top + thumbHeight / 2;

            // The thumb is tagged "lit" only while the value is within 0.1 of 0, so 0.05 is lit
            // and 0.2 is not; otherwise the tag is cleared.
            thumbControl.Tag = Math.Abs((double)GetValue(value) - 0) < 0.1 ? "lit" : null;
        }

        /// <summary>
        /// Handle the changes in the channel count.
        /// </summary>
        private void HandleChannelCountChanged()
        {
            // Needs OnLoaded and HandleSizeChange to have run first, because the meters and the
            // two VU covers used below come from their lookups.
            if (m_VUs == null || m_VUs.Length < 2 || m_VUs[0] == null || !m_Loaded)
                return;

            int numVisible = this.ChannelCount;
            int numVus = 2;
            if (numVisible < 2)
                numVus = 1;

            // Meters per side: ChannelCount 4 gives 2, ChannelCount 2 gives 1, and 1 also gives 1
            // because numVus drops to 1. Integer division makes 3 give 1 as well.
            int vusPerFader = numVisible / numVus;

            // Toggle meter visibility
            for (int i = 0; i < m_VUs.Length; i++)
            {
                // The second meter on each side (VU_2 and VU_4) collapses for two channels or
                // fewer; any higher count shows all four meters.
                if ((i == 1 || i == 3) && numVisible <= 2)
                {
                    m_VUs[i].Visibility = Visibility.Collapsed;
                }
                else
                {
                    m_VUs[i].Visibility = Visibility.Visible;
                }
            }

            m_LeftVuCover.NumChannels = vusPerFader;
            m_RightVuCover.NumChannels = vusPerFader;

            // Integer split of 16 units among the meters on a side: 8 each for two meters, 16 for
            // one.
            m_LeftVuCover.VuWidth = 16 / vusPerFader;
            m_RightVuCover.VuWidth = 16 / vusPerFader;

            // With one channel, the second fader is disabled and dimmed and the lock toggle is
            // disabled and unchecked. Any other count re-enables them but leaves the lock state as
            // it was.
            if (ChannelCount == 1)
            {
                FaderTrack2.IsEnabled = false;
                LockButton.IsEnabled = false;
                LockButton.IsChecked = false;

                FaderTrack2.Opacity = 0.2;
                SliderThumb2.Opacity = 0.2;
            }
            else
            {
                FaderTrack2.IsEnabled = true;
                LockButton.IsEnabled = true;

                FaderTrack2.Opacity = 1.0;
                SliderThumb2.Opacity = 1.0;
            }

            // Forcing a synchronous layout pass makes the new visibility show up in ActualWidth
            // right away. UpdateVU checks that width when HandleSizeChange pushes meter values
            // next.
            this.InvalidateMeasure();
            this.UpdateLayout();
        }

        #endregion
    }

    /// <summary>
    /// Event data for VolumeChanged. It names the dependency property that changed, which is
    /// Value1Property or Value2Property where it is raised here.
    /// </summary>
    public class DpEventArgs : RoutedEventArgs
    {
        public DependencyProperty Property { get; private set; }

        public DpEventArgs(DependencyProperty dp)
        {
            Property = dp;
        }
    }
}
