/*
 * A vertical audio fader control: the user drags a thumb to set Value between Minimum and Maximum,
 * and up to two level meters show Vu1Value and Vu2Value through a VUVisual cover. Value changes
 * clamp the value, move the thumb by margin, light a highlight and then raise VolumeChanged. Meter
 * changes go through HandleVUValueChanged into UpdateVU, which is also pushed to any slave
 * controls; slaves ignore their own meter properties while flagged. OnLoaded must run before the
 * thumb, track and meter parts are cached, and until then UpdateRender returns 0. A reading near
 * the top of the scale sets IsClipped for three seconds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.ComponentModel;
using System.Windows.Threading;
using Components.UI.Controls;
using Components.UI.VideoControls;
using Components.UI.Macros;
using FrameWork.Versions;

namespace Components.UI.AudioMixer
{
    public partial class SingleFaderControl : UserControl, Components.UI.VideoControls.IVUControl
    {
        //The Dependency Properties

        public event EventHandler<DpEventArgs> VolumeChanged;
        /// <summary>
        /// Default 2. Changing it reruns the channel layout and the size handling, so meter widths
        /// and visibility follow at once.
        /// </summary>
        public static DependencyProperty ChannelCountProperty;
        public static DependencyProperty MouseSensitivityProperty;
        public static DependencyProperty MaximumProperty;
        public static DependencyProperty MinimumProperty;
        /// <summary>
        /// Default 0.0. Its callback clamps the value, moves the thumb and only then raises
        /// VolumeChanged.
        /// </summary>
        public static DependencyProperty ValueProperty;
        public static DependencyProperty IsFollowProperty;
        public static DependencyProperty IsGrayscaleProperty;
        /// <summary>
        /// Both meter properties default to -60, which UpdateVU treats as silence because it is at
        /// or below -59.8.
        /// </summary>
        public static DependencyProperty Vu1ValueProperty;
        public static DependencyProperty Vu2ValueProperty;
        public static DependencyProperty TopBrushProperty;
        public static DependencyProperty BottomBrushProperty;
        public static DependencyProperty SliderBrushProperty;
        public static DependencyProperty UseCompressedLayoutProperty;
        /// <summary>
        /// Set to true by UpdateVU when a meter reads 19.8 or more. A three-second timer sets it
        /// back to false.
        /// </summary>
        public static DependencyProperty IsClippedProperty;

        /// <summary>
        /// A value of 1 collapses the second meter. The meter width comes from the integer division
        /// 17 / count, so 2 gives 8 and 1 gives 17. A count of 0 makes that division throw
        /// DivideByZeroException.
        /// </summary>
        [Category("ZennoNia"), Description("Does the Slider have 4 VUs?")]
        public int ChannelCount
        {
            get { return (int)GetValue(ChannelCountProperty); }
            set { SetValue(ChannelCountProperty, value); }
        }

        /// <summary>
        /// Default 20. Maximum minus Minimum is the range used both to place the thumb and to scale
        /// drag movement.
        /// </summary>
        [Category("ZennoNia"), Description("Maximum value of slider")]
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        [Category("ZennoNia"), Description("Minimum value of slider")]
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// A double click restores the value captured in the constructor, and HandleValueChanged
        /// clamps it into Minimum..Maximum once the template parts are cached.
        /// </summary>
        [Category("ZennoNia"), Description("Default value of slider")]
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        [Category("ZennoNia"), Description("Vu11Value")]
        public double Vu1Value
        {
            get { return (double)GetValue(Vu1ValueProperty); }
            set { SetValue(Vu1ValueProperty, value); }
        }

        [Category("ZennoNia"), Description("Vu2Value")]
        public double Vu2Value
        {
            get { return (double)GetValue(Vu2ValueProperty); }
            set { SetValue(Vu2ValueProperty, value); }
        }

        /// <summary>
        /// Multiplies the drag distance before it is turned into a change of value. The code does
        /// not enforce the range in the description.
        /// </summary>
        [Category("ZennoNia"), Description("Mouse Sensitivity between 1.0 and 10.0")]
        public double MouseSensitivity
        {
            get { return (double)GetValue(MouseSensitivityProperty); }
            set { SetValue(MouseSensitivityProperty, value); }
        }

        [Category("ZennoNia"), Description("Should this slider display in grayscale")]
        public bool IsGrayscale
        {
            get { return (bool)GetValue(IsGrayscaleProperty); }
            set { SetValue(IsGrayscaleProperty, value); }
        }

        [Category("ZennoNia"), Description("Should this show a highlight for follow")]
        public bool IsFollow
        {
            get { return (bool)GetValue(IsFollowProperty); }
            set { SetValue(IsFollowProperty, value); }
        }

        public Brush TopBrush
        {
            get { return (Brush)GetValue(TopBrushProperty); }
            set { SetValue(TopBrushProperty, value); }
        }

        public Brush BottomBrush
        {
            get { return (Brush)GetValue(BottomBrushProperty); }
            set { SetValue(BottomBrushProperty, value); }
        }

        public Brush SliderBrush
        {
            get { return (Brush)GetValue(SliderBrushProperty); }
            set { SetValue(SliderBrushProperty, value); }
        }

        /// <summary>
        /// A plain field, not a dependency property. While it is true, OnVUValueChanged ignores
        /// this control's own Vu1/Vu2 changes, so a master drives the meters through UpdateVU
        /// instead.
        /// </summary>
        public bool IsSlave
        {
            get { return m_IsSlave;}
            set { m_IsSlave = value; }
        }

        public bool UseCompressedLayout
        {
            get { return (bool)GetValue(UseCompressedLayoutProperty); }
            set { SetValue(UseCompressedLayoutProperty, value); }
        }

        public bool IsClipped
        {
            get { return (bool)GetValue(IsClippedProperty); }
            set { SetValue(IsClippedProperty, value); }
        }

        //END - The Dependency Properties

        private int _storedThumbHeight;
        /// <summary>
        /// Index 0 and 1 are channel numbers. HandleSizeChange refills them each time from the
        /// elements named VU_1 and VU_2.
        /// </summary>
        Border[] m_VUs = new Border[2];
        /// <summary>
        /// Null until HandleSizeChange finds the element named VuCover. Until then UpdateRender and
        /// UpdateVU do nothing.
        /// </summary>
        VUVisual m_VuCover = null;
        DateTime m_LastUpdate = new DateTime();
        /// <summary>
        /// Controls that receive this control's meter values and are rendered from UpdateRender.
        /// Membership is managed by AddSlave, RemoveSlave and ClearSlaves.
        /// </summary>
        List<IVUControl> m_SlaveList = new List<IVUControl>();

        /// <summary>
        /// The four cached parts are filled by OnLoaded. HandleValueChanged returns early while the
        /// thumb, track or highlight is still null.
        /// </summary>
        Thumb m_ThumbControl = null;
        FrameworkElement m_SliderThumb = null;
        FrameworkElement m_Track = null;
        FrameworkElement m_HighlightCover = null;

        /// <summary>
        /// Replaced by a new one-shot timer each time a meter reading is high enough to clip.
        /// </summary>
        DispatcherTimer m_DispatcherTimer = null;

        /// <summary>
        /// Holds the position at press time, relative to the pressed element. During a drag it is
        /// refreshed on each move, so each step adds only the distance since the last event. It is
        /// null after StopDragging.
        /// </summary>
        protected Point? m_mouseDownLocation;
        /// <summary>
        /// The element that was pressed. It takes mouse capture when the drag starts and is cleared
        /// when capture is lost.
        /// </summary>
        protected FrameworkElement m_mouseDownSlider;
        double m_DefaultValue;

        bool m_IsSlave = false;
        /// <summary>
        /// Set only in OnLoaded. Until then UpdateRender reports nothing drawn.
        /// </summary>
        bool m_Loaded = false;

        /// <summary>
        /// Registers every dependency property with its default and change callback.
        /// </summary>
        static SingleFaderControl()
        {

            PropertyMetadata cc = new PropertyMetadata(2, new PropertyChangedCallback(OnChannelCountChanged));
            ChannelCountProperty = DependencyProperty.Register("ChannelCount", typeof(int), typeof(SingleFaderControl), cc);

            PropertyMetadata pmMax = new PropertyMetadata(20.0);
            MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(SingleFaderControl), pmMax);

            PropertyMetadata pmMin = new PropertyMetadata(-60.0);
            MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(SingleFaderControl), pmMin);

            PropertyMetadata pmValue = new PropertyMetadata(0.0, OnValueChanged);
            ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(SingleFaderControl), pmValue);

            PropertyMetadata pmMouseSensitivity = new PropertyMetadata(1.0);
            MouseSensitivityProperty = DependencyProperty.Register("MouseSensitivity", typeof(double), typeof(SingleFaderControl), pmMouseSensitivity);

            PropertyMetadata pmVu1 = new PropertyMetadata(-60.0, OnVUValueChanged);
            Vu1ValueProperty = DependencyProperty.Register("Vu1Value", typeof(double), typeof(SingleFaderControl), pmVu1);

            PropertyMetadata pmVu2 = new PropertyMetadata(-60.0, OnVUValueChanged);
            Vu2ValueProperty = DependencyProperty.Register("Vu2Value", typeof(double), typeof(SingleFaderControl), pmVu2);

            PropertyMetadata pmIsGrayScale = new PropertyMetadata(false, OnIsGrayscaleChanged);
            IsGrayscaleProperty = DependencyProperty.Register("IsGrayscale", typeof(bool), typeof(SingleFaderControl), pmIsGrayScale);

            PropertyMetadata pmIsFollow = new PropertyMetadata(false, OnIsFollowChanged);
            IsFollowProperty = DependencyProperty.Register("IsFollow", typeof(bool), typeof(SingleFaderControl), pmIsFollow);

            PropertyMetadata topBrush = new PropertyMetadata(System.Windows.Media.Brushes.Red);
            TopBrushProperty = DependencyProperty.Register("TopBrush", typeof(Brush), typeof(SingleFaderControl), topBrush);

            // These brush defaults are replaced in the instance constructor by brushes looked up
            // from resources.
            PropertyMetadata bottomBrush = new PropertyMetadata((Brush)new BrushConverter().ConvertFrom("#FFFACB92"));
            BottomBrushProperty = DependencyProperty.Register("BottomBrush", typeof(Brush), typeof(SingleFaderControl), bottomBrush);

            PropertyMetadata sliderBrush = new PropertyMetadata((Brush)new BrushConverter().ConvertFrom("#FF101010"));
            SliderBrushProperty = DependencyProperty.Register("SliderBrush", typeof(Brush), typeof(SingleFaderControl), sliderBrush);

            UseCompressedLayoutProperty = DependencyProperty.Register("UseCompressedLayout", typeof(bool), typeof(SingleFaderControl), new UIPropertyMetadata(false, OnUseCompressedLayoutChanged));
            IsClippedProperty = DependencyProperty.Register("IsClipped", typeof(bool), typeof(SingleFaderControl), new UIPropertyMetadata(false));

        }

        /// <summary>
        /// In design mode it returns right after InitializeComponent, so no handlers are wired and
        /// the brush defaults stay.
        /// </summary>
        public SingleFaderControl()
        {
            InitializeComponent();

            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            this.LostMouseCapture += new MouseEventHandler(OnLostMouseCapture);
            this.GotMouseCapture += new MouseEventHandler(OnGotMouseCapture);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnIsVisibleChanged);

            // no more context menu
            this.ContextMenuOpening += (sender, args) =>
            {
                args.Handled = true;
            };

            // Reads Value as it stands after InitializeComponent. OnMouseDoubleClick resets to
            // this value.
            m_DefaultValue = this.Value;
            m_LastUpdate = DateTime.MinValue;

            // FindResource throws if a key is not found in the resource lookup chain.
            this.TopBrush = (Brush)this.FindResource("AudiomixerFaderVuTopBrush");
            this.BottomBrush = (Brush)this.FindResource("AudiomixerFaderVuBottomBrush");
            this.SliderBrush = (Brush)this.FindResource("AudiomixerSliderBrush");
        }

        /// <summary>
        /// Adds up the counts from RenderRectangle on this control's cover and from UpdateRender on
        /// each slave, so nested slaves are included.
        /// </summary>
        public int UpdateRender()
        {
            if (m_VuCover == null || !m_Loaded)
            {
                return 0;
            }
            int amount = 0;
            amount += m_VuCover.RenderRectangle();

            foreach (IVUControl ctrl in m_SlaveList)
            {
                amount += ctrl.UpdateRender();
            }
            return amount;
        }

        /// <summary>
        /// Caches the template parts by name, then lays out the channels and sizes.
        /// HandleSizeChange calls HandleChannelCountChanged again after it finds the meter borders.
        /// The size and visibility handlers are attached only here, so they never run before the
        /// parts exist.
        /// </summary>
        public void OnLoaded(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            m_Loaded = true;
            FindName("QF_Template");
            m_Track = (FrameworkElement)FindName("FaderTrack1");
            m_SliderThumb = (FrameworkElement)FindName("SliderThumb1");
            m_ThumbControl = (Thumb)FindName("ThumbControl1");
            m_HighlightCover = (FrameworkElement)FindName("HighlightCover1");

            HandleChannelCountChanged();
            HandleSizeChange();

            this.SizeChanged += new SizeChangedEventHandler(FaderControl_SizeChanged);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(FaderControl_IsVisibleChanged);
        }

        /// <summary>
        /// UpdateVU skips hidden controls, so when the control shows again the current Vu1 and Vu2
        /// values are replayed onto the meters.
        /// </summary>
        private void FaderControl_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                HandleVUValueChanged(SingleFaderControl.Vu1ValueProperty);
                HandleVUValueChanged(SingleFaderControl.Vu2ValueProperty);
            }
        }

        /// <summary>
        /// A new size changes the track and meter heights, so channel layout, meters and thumb
        /// position are all recomputed.
        /// </summary>
        private void FaderControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {

            HandleChannelCountChanged();
            HandleSizeChange();
        }

        protected static void OnUseCompressedLayoutChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        protected static void OnIsFollowChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        } 

        /// <summary>
        /// Swaps all three brushes between the normal resource keys and the keys ending in
        /// Disabled.
        /// </summary>
        protected static void OnIsGrayscaleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            //Set the brushes in here
            SingleFaderControl ctrl = o as SingleFaderControl;
            if (ctrl == null) 
                return;

            if (ctrl.IsGrayscale)
            {
                ctrl.TopBrush = (Brush)ctrl.FindResource("AudiomixerFaderVuTopBrushDisabled");
                ctrl.BottomBrush = (Brush)ctrl.FindResource("AudiomixerFaderVuBottomBrushDisabled");
                ctrl.SliderBrush = (Brush)ctrl.FindResource("AudiomixerSliderBrushDisabled");
            }
            else
            {
                ctrl.TopBrush = (Brush)ctrl.FindResource("AudiomixerFaderVuTopBrush");
                ctrl.BottomBrush = (Brush)ctrl.FindResource("AudiomixerFaderVuBottomBrush");
                ctrl.SliderBrush = (Brush)ctrl.FindResource("AudiomixerSliderBrush");
            }
        }

        /// <summary>
        /// When clamping is needed, HandleValueChanged calls SetValue, which reenters this
        /// callback. For example, setting 30 with Maximum 20 raises VolumeChanged once from the
        /// nested call at 20 and once from the outer call.
        /// </summary>
        protected static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as SingleFaderControl).HandleValueChanged(e.Property);

            if ((o as SingleFaderControl).VolumeChanged != null)
            {
                (o as SingleFaderControl).VolumeChanged(o, new DpEventArgs(e.Property));
            }
        }

        /// <summary>
        /// A slave ignores changes to its own meter properties. Its meters change only when a
        /// master calls UpdateVU.
        /// </summary>
        protected static void OnVUValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if(!(o as SingleFaderControl).IsSlave)
                (o as SingleFaderControl).HandleVUValueChanged(e.Property);
        }

        protected static void OnChannelCountChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as SingleFaderControl).HandleChannelCountChanged();
            (o as SingleFaderControl).HandleSizeChange();
        }

        /// <summary>
        /// Only records where the press happened and on which element. Dragging starts in
        /// OnMouseMove once the pointer has moved more than 3 units.
        /// </summary>
        public void OnMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            if (!((FrameworkElement)sender).IsEnabled)
                return;

            this.m_mouseDownLocation = e.GetPosition((FrameworkElement)sender);
            this.m_mouseDownSlider = (FrameworkElement)sender;
        }

        public void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            Value = m_DefaultValue;
        }

        /// <summary>
        /// Clears the shared record of the captured element and forgets the pressed slider. A new
        /// press is needed before another drag can begin.
        /// </summary>
        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            MouseCaptureHandler.SetCapturedElement(null);
            m_mouseDownSlider = null;
        }

        /// <summary>
        /// The shared capture record is set only when capture came from a press on a slider, not
        /// from other captures.
        /// </summary>
        private void OnGotMouseCapture(object sender, MouseEventArgs e)
        {
            if (m_mouseDownSlider != null)
                MouseCaptureHandler.SetCapturedElement(m_mouseDownSlider);
        }

        /// <summary>
        /// If the control is hidden while it holds the shared capture, the drag ends so the capture
        /// is not left behind.
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
            {
                if (MouseCaptureHandler.GetCapturedElement() == this)
                    StopDragging();
            }
        }

        /// <summary>
        /// The location passed in is relative to the slider, which matches how OnMouseMove measures
        /// movement during the drag.
        /// </summary>
        private void StartDragging(Point location)
        {
            m_mouseDownLocation = location;
            if (m_mouseDownSlider != null)
                m_mouseDownSlider.CaptureMouse();
        }

        /// <summary>
        /// Clears the location first, so further move events fail the drag checks, then releases
        /// capture.
        /// </summary>
        private void StopDragging()
        {
            m_mouseDownLocation = null;

            m_mouseDownSlider.ReleaseMouseCapture();
        }

        public virtual void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (m_mouseDownSlider != null && MouseCaptureHandler.GetCapturedElement() == m_mouseDownSlider)
            {
                StopDragging();
                e.Handled = true;
            }
        }

        public void OnMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            if (m_mouseDownSlider != null && MouseCaptureHandler.GetCapturedElement() == m_mouseDownSlider)
            {
                StopDragging();
            }
        }

        /// <summary>
        /// Works in two phases. With no capture yet, the button held and a press recorded, moving
        /// more than 3 units on either axis starts the drag and returns. While the pressed slider
        /// holds the shared capture, each move changes Value by the vertical distance since the
        /// last event.
        /// </summary>
        public virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (MouseCaptureHandler.GetCapturedElement() == null && MouseButtonState.Pressed == e.LeftButton && m_mouseDownSlider != null && m_mouseDownLocation.HasValue)
            {
                // The threshold compares the press position against the current position relative
                // to this control.
                if ((3.0 < Math.Abs(m_mouseDownLocation.Value.X - e.GetPosition(this).X)) || (3.0 < Math.Abs(m_mouseDownLocation.Value.Y - e.GetPosition(this).Y)))
                {
                    StartDragging(e.GetPosition(m_mouseDownSlider));
                    return;
                }
            }

            if (MouseCaptureHandler.GetCapturedElement() == m_mouseDownSlider && MouseButtonState.Pressed == e.LeftButton && m_mouseDownSlider != null && m_mouseDownLocation.HasValue)
            {
                // Either Ctrl or Shift gives fine control by dividing the movement by 10.
                bool isShiftPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
                Point mouseCurrrent = e.GetPosition(m_mouseDownSlider);
                double trackLen = mouseCurrrent.Y - m_mouseDownLocation.Value.Y;
                double fractionOfRange = 0;
                double valueMovement = 0;
                // Worked example: with a slider 200 high, sensitivity 1 and a drag of 20 downward,
                // fraction is 0.1. Over the default range of 80 that lowers Value by 8, or by 0.8
                // with Shift. Dragging upward gives a negative distance and raises Value.
                fractionOfRange = trackLen * this.MouseSensitivity / m_mouseDownSlider.ActualHeight;
                if (isShiftPressed)
                {
                    fractionOfRange = fractionOfRange / 10;
                }
                valueMovement = fractionOfRange * (Maximum - Minimum);
                Value -= valueMovement;
                // A control with no presentation source is no longer attached to a window, so the
                // drag is stopped.
                if (PresentationSource.FromVisual(this) == null)
                {
                    StopDragging();
                    return;
                }
                m_mouseDownLocation = e.GetPosition((FrameworkElement)sender);
                return;
            }
        }

        Border GetVuAtChannel(int channelNum)
        {
            if (m_VUs == null) return null;
            return m_VUs[channelNum];
        } //GetVuAtChannel

        /// <summary>
        /// Does nothing while hidden, while the channel's border is not laid out (width under 0.1),
        /// or before the cover exists. The value is also always recorded in m_LastUpdate at the
        /// end, except after those early returns.
        /// </summary>
        public void UpdateVU(int ind, double val)
        {
            if(!IsVisible)
                return;

            Border border = GetVuAtChannel(ind);
            if (border == null || border.ActualWidth < 0.1)
            {
                return;
            }

            int x = ind;
            VUVisual vu = m_VuCover;
            if (vu == null)
                return;
            // Readings at or below -59.8 pass 1 to SetVu, the value used for silence. ClearVU
            // relies on this.
            if (val <= -59.8)
            {
                vu.SetVu(x, 1);
            }
            else
            {
                double vuHeight = m_SliderThumb.ActualHeight / 2;
                double vuRel = 0;
                double vuHalfSliderEquivalent = 0;
                if (val > 25)
                {
                    vuRel = 1;
                    vuHalfSliderEquivalent = (vuHeight) * 2;
                }
                else if (val > 20)
                {
                    vuRel = 1;
                    vuHalfSliderEquivalent = vuHeight + (vuHeight) * (val - 20) / (25 - 20);
                }
                else
                    if (val > -60)
                {
                    // Maps the -60..20 scale onto 0..1. For example, -20 gives 40 / 80 = 0.5, and
                    // readings above 20 give 1.
                    vuRel = (val - (-60)) / (20 - (-60));
                    vuHalfSliderEquivalent = vuHeight;
                }
                else if (val > -65)
                {
                    vuRel = 0;
                    vuHalfSliderEquivalent = (vuHeight) * (val - (-65)) / (-60 - (-65));
                }

                double thumbSkip = (border.ActualHeight - m_SliderThumb.ActualHeight);
                double valueRel = (1.0 - vuRel) * thumbSkip;
                valueRel += vuHeight * 2 - vuHalfSliderEquivalent;

                if (valueRel < 0)
                    valueRel = 0;
                if (valueRel > border.ActualHeight)
                    valueRel = border.ActualHeight;

                // The cover receives one minus the level, so -20 passes 0.5 and full scale passes
                // 0.
                vu.SetVu(x, 1 - vuRel);
            }

            // Each reading at 19.8 or above stops the running timer and starts a new one.
            // IsClipped therefore clears three seconds after the last clipping reading, not the
            // first.
            if (val >= 19.8)
            {
                if (m_DispatcherTimer != null && m_DispatcherTimer.IsEnabled)
                    m_DispatcherTimer.Stop();

                m_DispatcherTimer = new DispatcherTimer(DispatcherPriority.Background);
                m_DispatcherTimer.Interval = TimeSpan.FromSeconds(3);
                // The tick handler stops its own timer, so it fires only once.
                m_DispatcherTimer.Tick += new EventHandler(
                    (sndr, ee) =>
                    {
                        this.IsClipped = false;
                        (sndr as DispatcherTimer).Stop();
                    });
                m_DispatcherTimer.Start();

                this.IsClipped = true;

            }

            m_LastUpdate = DateTime.Now;
        }

        /// <summary>
        /// A control already in the list, or already a slave of any master, is not added. Setting
        /// its flag makes it ignore its own meter property changes.
        /// </summary>
        public void AddSlave(IVUControl slave)
        {
            if(!m_SlaveList.Contains(slave) && !slave.IsSlave)
            {
                m_SlaveList.Add(slave);
                slave.IsSlave = true;
            }
        }

        /// <summary>
        /// Resets each slave's flag but leaves its meters as they were, unlike RemoveSlave.
        /// </summary>
        public void ClearSlaves()
        {
            foreach (IVUControl slave in m_SlaveList)
                slave.IsSlave = false;
            m_SlaveList.Clear();
        }

        /// <summary>
        /// Removing a slave also clears its meter, so it does not keep showing the master's last
        /// level.
        /// </summary>
        public void RemoveSlave(IVUControl slave)
        {
            if(m_SlaveList.Contains(slave))
            {
                m_SlaveList.Remove(slave);
                slave.IsSlave = false;
                slave.ClearVU();
            }
        }

        /// <summary>
        /// Passes -59.8 to hit the silence branch of UpdateVU. Only channel 0 is reset.
        /// </summary>
        public void ClearVU()
        {
            UpdateVU(0, -59.8);
        }

        /// <summary>
        /// Below a height of 150 the meter row is given zero height and the meters are collapsed.
        /// At 120, for example, only the fader shows. After relocating the meter borders and cover,
        /// it re-applies channel count, both meters and the thumb position for the new size.
        /// </summary>
        private void HandleSizeChange()
        {
            if (ActualHeight < 150)
            {
                VuRow.Height = new GridLength(0);
                VUZeroGrid.Visibility = Visibility.Collapsed;
                LeftFadersAndCover.Visibility = Visibility.Collapsed;
            }
            else
            {
                VuRow.Height = new GridLength(335, GridUnitType.Star);
                VUZeroGrid.Visibility = Visibility.Visible;
                LeftFadersAndCover.Visibility = Visibility.Visible;
            }

            for (int i = 0; i < m_VUs.Length; i++)
            {
                string vuName = "VU_" + (i + 1).ToString();
                m_VUs[i] = (Border)FindName(vuName);
            }

            m_VuCover = (VUVisual)FindName("VuCover");

            HandleChannelCountChanged();
            HandleVUValueChanged(SingleFaderControl.Vu1ValueProperty);
            HandleVUValueChanged(SingleFaderControl.Vu2ValueProperty);
            HandleValueChanged(SingleFaderControl.ValueProperty);
        }

        /// <summary>
        /// Any property other than Vu2Value is treated as channel 0. The same value is pushed to
        /// every slave.
        /// </summary>
        private void HandleVUValueChanged(DependencyProperty dp)
        {
            int i = 0;
            if (dp == SingleFaderControl.Vu1ValueProperty)
            {
                i = 0;
            }
            else if (dp == SingleFaderControl.Vu2ValueProperty)
            {
                i = 1;
            }

            double val = (double)GetValue(dp);
            this.UpdateVU(i, val);

            foreach(IVUControl slave in m_SlaveList)
            {
                slave.UpdateVU(i, val);
            }
        }

        /// <summary>
        /// Positions the thumb by its top margin and sizes the highlight to match, after clamping
        /// the value into Minimum..Maximum.
        /// </summary>
        private void HandleValueChanged(DependencyProperty value)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // No visual children means the template is not built yet, so there is nothing to
            // position.
            if( VisualChildrenCount < 1 )
            {
                return;
            }

            FrameworkElement slider = m_SliderThumb;
            Thumb thumbControl = m_ThumbControl;
            FrameworkElement track = m_Track;
            FrameworkElement highlight = m_HighlightCover;

            if (slider == null || track == null || highlight == null || track.ActualHeight < 0.0001)
            {
                return;
            }

            if ((double)GetValue(value) > this.Maximum)
            {
                SetValue(value, Maximum);
            }

            if ((double)GetValue(value) < this.Minimum)
            {
                SetValue(value, Minimum);
            }

            double range = (double)GetValue(MaximumProperty) - (double)GetValue(MinimumProperty);

            Thickness position = slider.Margin;
            // Keeps the largest thumb height seen, so a temporary zero ActualHeight does not move
            // the thumb. If no height was ever measured, 33 is used.
            int thumbHeight = Math.Max((int)slider.ActualHeight, _storedThumbHeight);
            _storedThumbHeight = thumbHeight;

            if (thumbHeight == 0) { thumbHeight = 33; }
            // Worked example: with a track 300 high, thumb 30, Value 0, Maximum 20 and Minimum
            // -60, top is 20 * 270 / 80 = 67.5. The negative bottom margin lets the thumb extend
            // past its row.
            position.Top = ((double)Maximum - (double)GetValue(value)) * (track.ActualHeight - thumbHeight) / range;
            position.Bottom = thumbHeight * -1;

            slider.Margin = position;
            // thumbHeight / 2 is integer division, so a thumb of 33 adds 16. With the example
            // above the highlight is 67.5 + 15 = 82.5.
            highlight.Height = position.Top + thumbHeight / 2;

            // The thumb is tagged "lit" when the value is within 0.1 of zero, and the tag is
            // cleared otherwise.
            thumbControl.Tag = Math.Abs((double)GetValue(value) - 0.0) < 0.1 ? "lit" : null;
        }

        /// <summary>
        /// Uses the named elements VuCover and VU_2 directly rather than the cached fields, so it
        /// works before m_VuCover is set.
        /// </summary>
        private void HandleChannelCountChanged()
        {
            var channelCount = ChannelCount;

            VuCover.NumChannels = channelCount;
            VuCover.VuWidth = 17 / channelCount;
            VU_2.Visibility = channelCount > 1 ? Visibility.Visible : Visibility.Collapsed;
        } //HandleChannelCountChanged
    }

    /// <summary>
    /// Pairs a mute flag with an auto-pressed flag. Both are set by the constructor and can be
    /// changed afterwards.
    /// </summary>
    public class SourceFollowInfo
    {
        public SourceFollowInfo(bool isMuted, bool isAutoPressed)
        {
            IsMuted = isMuted;
            AutoPressed = isAutoPressed;
        }

        public bool IsMuted
        {
            get;
            set;
        }

        public bool AutoPressed
        {
            get;
            set;
        }
    }
}
