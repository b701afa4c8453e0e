/*
 * Implements a two-fader audio control with up to four VU meters. Dependency properties hold the
 * fader values, range, meter levels, brushes and flags, and their change callbacks route into
 * instance handlers that move thumbs, resize meter covers and swap brushes. A press on a track
 * only becomes a drag once the pointer moves more than 3 px; after that, vertical movement is
 * scaled by sensitivity and range into value changes. Parts are looked up by name in OnLoaded and
 * HandleSizeChange, so most layout work waits until loading. Meter levels are also forwarded to
 * registered slave controls, which then ignore their own VU property changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Components.UI.Controls;
using Components.UI.Styles;
using Components.UI.VideoControls;

namespace Components.UI.AudioMixer
{
	/// <summary>
	/// Carries the dependency property whose change raised an event, so VolumeChanged listeners can
	/// tell whether Value1 or Value2 moved.
	/// </summary>
	public class DpEventArgs : EventArgs
	{
		public DpEventArgs(DependencyProperty dp)
		{
			Property = dp;
		}

		public DependencyProperty Property { get; set; }
	}

	/// <summary>
	/// Interaction logic for FaderControl.xaml
	/// </summary>
	public partial class FaderControl : UserControl, IVUControl
	{ 

		/// <summary>
		/// Identifiers assigned once by the static constructor below; each backs the wrapper
		/// property of the same name.
		/// </summary>
		public static DependencyProperty ChannelCountProperty;
		public static DependencyProperty MouseSensitivityProperty;
		public static DependencyProperty MaximumProperty;
		public static DependencyProperty MinimumProperty;
		public static DependencyProperty Value1Property;
		public static DependencyProperty Value2Property;
		public static DependencyProperty IsFollowProperty;
		public static DependencyProperty IsGrayscaleProperty;
		public static DependencyProperty LeftIsGrayscaleProperty;
		public static DependencyProperty RightIsGrayscaleProperty;
		public static DependencyProperty VU1ValueProperty;
		public static DependencyProperty VU2ValueProperty;
		public static DependencyProperty VU3ValueProperty;
		public static DependencyProperty VU4ValueProperty;
		public static DependencyProperty LeftTopBrushProperty;
		public static DependencyProperty LeftBottomBrushProperty;
		public static DependencyProperty RightTopBrushProperty;
		public static DependencyProperty RightBottomBrushProperty;
		public static DependencyProperty LeftSliderBrushProperty;
		public static DependencyProperty RightSliderBrushProperty;
		public static DependencyProperty UseCompressedLayoutProperty;
		public static DependencyProperty IsLeftClippedProperty;
		public static DependencyProperty IsRightClippedProperty;

		/// <summary>
		/// Defaults to 4, and every change reruns channel layout and size handling. Values of 2 or
		/// less collapse the second and fourth meter borders, and a value of 1 also disables the
		/// second fader and the lock button.
		/// </summary>
		[Category("ZennoNia"), Description("Does the Slider have 4 VUs?")]
		public int ChannelCount
		{
			get { return (int)GetValue(ChannelCountProperty); }
			set { SetValue(ChannelCountProperty, value); }
		}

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
        /// Level of the first fader (track index 0). Once the parts exist, HandleValueChanged
        /// clamps it to Minimum..Maximum, and every change raises VolumeChanged.
        /// </summary>
        [Category("ZennoNia"), Description("Default value of slider")]
        public double Value1
		{
			get { return (double)GetValue(Value1Property);  }
			set { SetValue(Value1Property, value); }
		}

        /// <summary>
        /// Level of the second fader, driven by drags on m_Track[1]; it is clamped and reported the
        /// same way as Value1.
        /// </summary>
        [Category("ZennoNia"), Description("Default value of slider")]
        public double Value2
        {
            get { return (double)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

		/// <summary>
		/// Meter level with a default of -60. Changes are drawn by UpdateVU and relayed to slaves,
		/// but a control whose IsSlave is true skips drawing its own value.
		/// </summary>
		[Category("ZennoNia"), Description("VU1Value")]
		public double VU1Value
		{
			get { return (double)GetValue(VU1ValueProperty); }
			set { SetValue(VU1ValueProperty, value); }
		}

		[Category("ZennoNia"), Description("VU2Value")]
		public double VU2Value
		{
			get { return (double)GetValue(VU2ValueProperty); }
			set { SetValue(VU2ValueProperty, value); }
		}

		[Category("ZennoNia"), Description("VU3Value")]
		public double VU3Value
		{
			get { return (double)GetValue(VU3ValueProperty); }
			set { SetValue(VU3ValueProperty, value); }
		}

		[Category("ZennoNia"), Description("VU4Value")]
		public double VU4Value
		{
			get { return (double)GetValue(VU4ValueProperty); }
			set { SetValue(VU4ValueProperty, value); }
		}

		/// <summary>
		/// Multiplies the drag distance in OnMouseMove; the default is 1.0.
		/// </summary>
		[Category("ZennoNia"), Description("Mouse Sensitivity between 1.0 and 10.0")]
		public double MouseSensitivity
		{
			get { return (double)GetValue(MouseSensitivityProperty); }
			set { SetValue(MouseSensitivityProperty, value); }
		}

        /// <summary>
        /// Turns both sides to the disabled brushes. LeftIsGrayscale and RightIsGrayscale affect
        /// one side each, and all three share OnIsGrayscaleChanged.
        /// </summary>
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

		[Category("ZennoNia"), Description("Should this slider display in grayscale")]
		public bool LeftIsGrayscale
		{
			get { return (bool)GetValue(LeftIsGrayscaleProperty); }
			set { SetValue(LeftIsGrayscaleProperty, value); }
		}

		[Category("ZennoNia"), Description("Should this slider display in grayscale")]
		public bool RightIsGrayscale
		{
			get { return (bool)GetValue(RightIsGrayscaleProperty); }
			set { SetValue(RightIsGrayscaleProperty, value); }
		}

		/// <summary>
		/// The static defaults of the six brush properties are replaced in the constructor by
		/// resource brushes, and again by OnIsGrayscaleChanged.
		/// </summary>
		public Brush LeftTopBrush
		{
			get { return (Brush)GetValue(LeftTopBrushProperty); }
			set { SetValue(LeftTopBrushProperty, value); }
		}

		public Brush LeftBottomBrush
		{
			get { return (Brush)GetValue(LeftBottomBrushProperty); }
			set { SetValue(LeftBottomBrushProperty, value); }
		}

		public Brush RightTopBrush
		{
			get { return (Brush)GetValue(RightTopBrushProperty); }
			set { SetValue(RightTopBrushProperty, value); }
		}

		public Brush RightBottomBrush
		{
			get { return (Brush)GetValue(RightBottomBrushProperty); }
			set { SetValue(RightBottomBrushProperty, value); }
		}

		public Brush LeftSliderBrush
		{
			get { return (Brush)GetValue(LeftSliderBrushProperty); }
			set { SetValue(LeftSliderBrushProperty, value); }
		}

		public Brush RightSliderBrush
		{
			get { return (Brush)GetValue(RightSliderBrushProperty); }
			set { SetValue(RightSliderBrushProperty, value); }
		}

		/// <summary>
		/// Plain field, not a dependency property. A master's AddSlave, RemoveSlave and ClearSlaves
		/// set it; while it is true, the master's UpdateVU calls drive this control's meters.
		/// </summary>
		public bool IsSlave { get { return m_IsSlave; } set { m_IsSlave = value; } }

		/// <summary>
		/// When true, OnUseCompressedLayoutChanged collapses Lock_Grid.
		/// </summary>
		public bool UseCompressedLayout
		{
			get { return (bool)GetValue(UseCompressedLayoutProperty); }
			set { SetValue(UseCompressedLayoutProperty, value); }
		}

        /// <summary>
        /// UpdateVU sets this when a left-side level reaches 19.8, and a 3-second timer clears it
        /// again; IsRightClipped works the same way for the right side.
        /// </summary>
        public bool IsLeftClipped
        {
            get { return (bool)GetValue(IsLeftClippedProperty); }
            set { SetValue(IsLeftClippedProperty, value); }
        }

        public bool IsRightClipped
        {
            get { return (bool)GetValue(IsRightClippedProperty); }
            set { SetValue(IsRightClippedProperty, value); }
        }

		/// <summary>
		/// Raised after each Value1 or Value2 change, including double-click resets. Clamping
		/// inside HandleValueChanged sets the value again, which nests a second callback and so
		/// raises this event once more.
		/// </summary>
		public event EventHandler<DpEventArgs> VolumeChanged;

		/// <summary>
		/// Registers every property with its default and callback. Minimum -60 and Maximum 20 give
		/// an 80-unit range; UpdateVU maps meter levels with its own literal -60 and 20 rather than
		/// these properties.
		/// </summary>
		static FaderControl()
		{
			PropertyMetadata ChannelCountPropertyMetadata = new PropertyMetadata(4, OnChannelCountChanged);
			ChannelCountProperty = DependencyProperty.Register("ChannelCount", typeof(int), typeof(FaderControl), ChannelCountPropertyMetadata);

			PropertyMetadata MaximumPropertyMetadata = new PropertyMetadata(20.0);
			MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(FaderControl), MaximumPropertyMetadata);

			PropertyMetadata MinimumPropertyMetadata = new PropertyMetadata(-60.0);
			MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(FaderControl), MinimumPropertyMetadata);

            PropertyMetadata Value1PropertyMetadata = new PropertyMetadata(0.0, OnValueChanged);
            Value1Property = DependencyProperty.Register("Value1", typeof(double), typeof(FaderControl), Value1PropertyMetadata);

            PropertyMetadata Value2PropertyMetadata = new PropertyMetadata(0.0, OnValueChanged);
            Value2Property = DependencyProperty.Register("Value2", typeof(double), typeof(FaderControl), Value2PropertyMetadata);

			PropertyMetadata MouseSensitivityPropertyMetadata = new PropertyMetadata(1.0);
			MouseSensitivityProperty = DependencyProperty.Register("MouseSensitivity", typeof(double), typeof(FaderControl), MouseSensitivityPropertyMetadata);

			PropertyMetadata VU1ValuePropertyMetadata = new PropertyMetadata(-60.0, OnVUValueChanged);
			VU1ValueProperty = DependencyProperty.Register("VU1Value", typeof(double), typeof(FaderControl), VU1ValuePropertyMetadata);

			PropertyMetadata VU2ValuePropertyMetadata = new PropertyMetadata(-60.0, OnVUValueChanged);
			VU2ValueProperty = DependencyProperty.Register("VU2Value", typeof(double), typeof(FaderControl), VU2ValuePropertyMetadata);

			PropertyMetadata VU3ValuePropertyMetadata = new PropertyMetadata(-60.0, OnVUValueChanged);
			VU3ValueProperty = DependencyProperty.Register("VU3Value", typeof(double), typeof(FaderControl), VU3ValuePropertyMetadata);

			PropertyMetadata VU4ValuePropertyMetadata = new PropertyMetadata(-60.0, OnVUValueChanged);
			VU4ValueProperty = DependencyProperty.Register("VU4Value", typeof(double), typeof(FaderControl), VU4ValuePropertyMetadata);


			PropertyMetadata IsGrayscalePropertyMetadata = new PropertyMetadata(false, OnIsGrayscaleChanged);
			IsGrayscaleProperty = DependencyProperty.Register("IsGrayscale", typeof(bool), typeof(FaderControl), IsGrayscalePropertyMetadata);

            PropertyMetadata IsFollowPropertyMetadata = new PropertyMetadata(false, OnIsFollowChanged);
            IsFollowProperty = DependencyProperty.Register("IsFollow", typeof(bool), typeof(FaderControl), IsFollowPropertyMetadata);

			PropertyMetadata LeftIsGrayscalePropertyMetadata = new PropertyMetadata(false, OnIsGrayscaleChanged);
			LeftIsGrayscaleProperty = DependencyProperty.Register("LeftIsGrayscale", typeof(bool), typeof(FaderControl), LeftIsGrayscalePropertyMetadata);

			PropertyMetadata RightIsGrayscalePropertyMetadata = new PropertyMetadata(false, OnIsGrayscaleChanged);
			RightIsGrayscaleProperty = DependencyProperty.Register("RightIsGrayscale", typeof(bool), typeof(FaderControl), RightIsGrayscalePropertyMetadata);

			//Default Brushes
			PropertyMetadata LeftTopBrushPropertyMetadata = new PropertyMetadata(Brushes.Red);
			LeftTopBrushProperty = DependencyProperty.Register("LeftTopBrush", typeof(Brush), typeof(FaderControl), LeftTopBrushPropertyMetadata);

			PropertyMetadata LeftBottomBrushPropertyMetadata = new PropertyMetadata((Brush)new BrushConverter().ConvertFrom("#FFFACB92"));
			LeftBottomBrushProperty = DependencyProperty.Register("LeftBottomBrush", typeof(Brush), typeof(FaderControl), LeftBottomBrushPropertyMetadata);

			PropertyMetadata RightTopBrushPropertyMetadata = new PropertyMetadata(Brushes.Red);
			RightTopBrushProperty = DependencyProperty.Register("RightTopBrush", typeof(Brush), typeof(FaderControl), RightTopBrushPropertyMetadata);

			PropertyMetadata RightBottomBrushPropertyMetadata = new PropertyMetadata((Brush)new BrushConverter().ConvertFrom("#FFFACB92"));
			RightBottomBrushProperty = DependencyProperty.Register("RightBottomBrush", typeof(Brush), typeof(FaderControl), RightBottomBrushPropertyMetadata);

			PropertyMetadata LeftSliderBrushPropertyMetadata = new PropertyMetadata((Brush)new BrushConverter().ConvertFrom("#FF101010"));
			LeftSliderBrushProperty = DependencyProperty.Register("LeftSliderBrush", typeof(Brush), typeof(FaderControl), LeftSliderBrushPropertyMetadata);

			PropertyMetadata RightSliderBrushPropertyMetadata = new PropertyMetadata((Brush)new BrushConverter().ConvertFrom("#FF101010"));
			RightSliderBrushProperty = DependencyProperty.Register("RightSliderBrush", typeof(Brush), typeof(FaderControl), RightSliderBrushPropertyMetadata);

			UseCompressedLayoutProperty = DependencyProperty.Register("UseCompressedLayout", typeof(bool), typeof(FaderControl), new UIPropertyMetadata(false, OnUseCompressedLayoutChanged));

			IsLeftClippedProperty = DependencyProperty.Register("IsLeftClipped", typeof(bool), typeof(FaderControl), new UIPropertyMetadata(false));
			IsRightClippedProperty = DependencyProperty.Register("IsRightClipped", typeof(bool), typeof(FaderControl), new UIPropertyMetadata(false));
		}

		/// <summary>
		/// Meter borders VU_1 to VU_4, found by HandleSizeChange. UpdateVU assigns indices 0 and 1
		/// to the left cover and 2 and 3 to the right.
		/// </summary>
		Border[] m_VUs = new Border[4];

		/// <summary>
		/// Per-fader parts. OnLoaded fills only indices 0 and 1, which belong to Value1 and Value2
		/// respectively.
		/// </summary>
		Thumb[] m_ThumbControl = new Thumb[4];
		FrameworkElement[] m_SliderThumb = new FrameworkElement[4];
		FrameworkElement[] m_Track = new FrameworkElement[4];
		FrameworkElement[] m_HighlightCover = new FrameworkElement[4];
		/// <summary>
		/// Largest thumb height seen so far, kept so thumb placement still works when ActualHeight
		/// reads 0.
		/// </summary>
		int _storedThumbHeight = 0;

		/// <summary>
		/// Clip-reset timers; UpdateVU uses only slot 0 for the left side and slot 1 for the right.
		/// </summary>
		DispatcherTimer[] m_DispatcherTimer = new DispatcherTimer[4];
		/// <summary>
		/// Controls that mirror this control's meters; both UpdateRender and HandleVUValueChanged
		/// walk this list.
		/// </summary>
		List<IVUControl> m_SlaveList = new List<IVUControl>();

		VUVisual m_LeftVuCover;
		VUVisual m_RightVuCover;

		/// <summary>
		/// Pointer position within m_mouseDownSlider at the press. It is re-anchored after each
		/// applied drag step so every move is measured from the previous one, and null means there
		/// is no anchor.
		/// </summary>
		protected Point? m_mouseDownLocation = null;
		protected FrameworkElement m_mouseDownSlider = null;
		/// <summary>
		/// Snapshot of Value1 taken right after InitializeComponent. Values assigned later by the
		/// host don't change it, and a double-click resets either fader to it.
		/// </summary>
		private double m_DefaultValue = 0.0;
		/// <summary>
		/// Set in OnLoaded; HandleChannelCountChanged does nothing until it is true.
		/// </summary>
		private bool m_Loaded = false;
		private bool m_IsSlave = false;

		/// <summary>
		/// In design mode this returns right after InitializeComponent, so no handlers or resource
		/// brushes are set up. Marking ContextMenuOpening as handled stops any context menu from
		/// opening. FindResource throws if a named brush is not found.
		/// </summary>
		public FaderControl()
		{
			InitializeComponent();

			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}

			LostMouseCapture += OnLostMouseCapture;
			GotMouseCapture += OnGotMouseCapture;
			IsVisibleChanged += OnIsVisibleChanged;
			ContextMenuOpening += (sender, args) => { args.Handled = true; };

			m_DefaultValue = Value1;

			LeftTopBrush = (Brush)FindResource("AudiomixerFaderVuTopBrush");
			RightTopBrush = (Brush)FindResource("AudiomixerFaderVuTopBrush");
			LeftBottomBrush = (Brush)FindResource("AudiomixerFaderVuBottomBrush");
			RightBottomBrush = (Brush)FindResource("AudiomixerFaderVuBottomBrush");
			LeftSliderBrush = (Brush)FindResource("AudiomixerSliderBrush");
			RightSliderBrush = (Brush)FindResource("AudiomixerSliderBrush");
		}

		/// <summary>
		/// Sums the RenderRectangle results of both covers plus each slave's UpdateRender, and
		/// returns 0 until the covers have been found.
		/// </summary>
		public int UpdateRender()
		{
			if (m_LeftVuCover == null || m_RightVuCover == null)
				return 0;

			int render = 0;

			render += m_LeftVuCover.RenderRectangle();
			render += m_RightVuCover.RenderRectangle();

			foreach (var slave in m_SlaveList)
			{
				render += slave.UpdateRender();
			}

			return render;
		}

		/// <summary>
		/// Sets m_Loaded first, because HandleChannelCountChanged returns early without it. On the
		/// first load m_VUs is still empty, so that call returns early, and HandleSizeChange then
		/// fills the meters and runs it again.
		/// </summary>
		public void OnLoaded(object sender, EventArgs e)
		{
			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}

			m_Loaded = true;

			//Needed to pull in className references after a resource dictionary merge
			FindName("QF_Template");

			m_Track[0] = (FrameworkElement)FindName("FaderTrack1");
			m_Track[1] = (FrameworkElement)FindName("FaderTrack2");
			m_SliderThumb[0] = (FrameworkElement)FindName("SliderThumb1");
			m_SliderThumb[1] = (FrameworkElement)FindName("SliderThumb2");
			m_ThumbControl[0] = (Thumb)FindName("ThumbControl1");
			m_ThumbControl[1] = (Thumb)FindName("ThumbControl2");
			m_HighlightCover[0] = (FrameworkElement)FindName("HighlightCover1");
			m_HighlightCover[1] = (FrameworkElement)FindName("HighlightCover2");

			HandleChannelCountChanged();

			HandleSizeChange();

			this.SizeChanged += FaderControl_SizeChanged;
			this.IsVisibleChanged += FaderControl_IsVisibleChanged;
		}

		/// <summary>
		/// UpdateVU returns early while the control is hidden, so levels that arrived meanwhile
		/// were never drawn. Becoming visible redraws all four meters and relays them to slaves.
		/// </summary>
		void FaderControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (this.IsVisible)
			{
				HandleVUValueChanged(VU1ValueProperty);
				HandleVUValueChanged(VU2ValueProperty);
				HandleVUValueChanged(VU3ValueProperty);
				HandleVUValueChanged(VU4ValueProperty);
			}
		}

		/// <summary>
		/// HandleSizeChange also calls HandleChannelCountChanged itself, after it has re-found the
		/// meters and covers.
		/// </summary>
		void FaderControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			HandleChannelCountChanged();
			HandleSizeChange();
		}

		protected static void OnUseCompressedLayoutChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			(o as FaderControl).Lock_Grid.Visibility = (o as FaderControl).UseCompressedLayout ? Visibility.Collapsed : Visibility.Visible;
		}

        protected static void OnIsFollowChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

		/// <summary>
		/// Each side uses the disabled brushes if IsGrayscale or that side's flag is set. For
		/// example, IsGrayscale false with RightIsGrayscale true gives normal left brushes and
		/// disabled right ones. Recomputing both sides on any flag change keeps them consistent.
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
		/// Shared by Value1 and Value2; e.Property tells HandleValueChanged which fader to position
		/// and tells listeners which value changed.
		/// </summary>
		protected static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			(o as FaderControl).HandleValueChanged(e.Property);

            if ((o as FaderControl).VolumeChanged != null)
            {
                (o as FaderControl).VolumeChanged(o, new DpEventArgs(e.Property));
            }
		}

		/// <summary>
		/// A slave skips drawing its own VU properties, so only its master's UpdateVU calls update
		/// its meters.
		/// </summary>
		protected static void OnVUValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			if (!(o as FaderControl).IsSlave)
			{
				(o as FaderControl).HandleVUValueChanged(e.Property);
			}
		}

		/// <summary>
		/// The order matters: the layout is reapplied before sizes, thumbs and meters are
		/// recomputed.
		/// </summary>
		protected static void OnChannelCountChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			(o as FaderControl).HandleChannelCountChanged();
			(o as FaderControl).HandleSizeChange();
		}

		/// <summary>
		/// Records the press point and slider only for enabled senders. The sender is later
		/// compared with m_Track to choose a fader, and dragging starts only in OnMouseMove.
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
		/// Uses the slider from the last press. Anything other than m_Track[1], including null,
		/// resets Value1.
		/// </summary>
		public void OnMouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (m_mouseDownSlider == m_Track[1])
				Value2 = m_DefaultValue;
			else
				Value1 = m_DefaultValue;
		}

        /// <summary>
        /// If we lose mouse capture, forget the captured slider.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Mouse args</param>
		private void OnLostMouseCapture(object sender, MouseEventArgs e)
		{
            // Clearing the captured element lets OnMouseMove's threshold branch run again on the
            // next press.
            MouseCaptureHandler.SetCapturedElement(null);
            m_mouseDownSlider = null;
		}

		/// <summary>
		/// Capture arrives after StartDragging calls CaptureMouse; recording the slider here is
		/// what OnMouseMove's drag branch compares against.
		/// </summary>
		private void OnGotMouseCapture(object sender, MouseEventArgs e)
		{
			if (m_mouseDownSlider != null)
			{
				MouseCaptureHandler.SetCapturedElement(m_mouseDownSlider);
			}
		}

		/// <summary>
		/// If we become hidden stop dragging
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Dp args</param>
		private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (!(this.IsVisible) && MouseCaptureHandler.GetCapturedElement() == this)
			{
				StopDragging();
			}
		}

		/// <summary>
		/// Helper function to handle starting the dragging behavior for the slider
		/// </summary>
		/// <param name="location">The mouse position to base the drag off</param>
		private void StartDragging(Point location)
		{
			// Re-anchoring at the point where the threshold was crossed keeps the 3 px slack out
			// of the first value change.
			m_mouseDownLocation = location;
			if (m_mouseDownSlider != null)
			{
				m_mouseDownSlider.CaptureMouse();
			}
		}

		/// <summary>
		/// Helper function to handle ending dragging behavior for the slider
		/// </summary>
		private void StopDragging()
		{
			// Releasing capture raises LostMouseCapture, whose handler clears m_mouseDownSlider
			// and the captured element.
			m_mouseDownLocation = null;
			m_mouseDownSlider.ReleaseMouseCapture();
		}

        /// <summary>
        /// Handle mouse leave
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Mouse args</param>
		public virtual void OnMouseLeave(object sender, MouseEventArgs e)
		{
			// Ends a drag when the pointer leaves while the pressed slider holds capture, and
			// marks the event handled.
			if (m_mouseDownSlider != null && MouseCaptureHandler.GetCapturedElement() == m_mouseDownSlider)
			{
				StopDragging();
				e.Handled = true;
			}
		}

        /// <summary>
        /// Handle mouse left button up
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Mouse args</param>
		public void OnMouseLeftButtonUp(object sender, MouseEventArgs e)
		{
			if (m_mouseDownSlider != null && MouseCaptureHandler.GetCapturedElement() == m_mouseDownSlider)
			{
				StopDragging();
			}
		}

        /// <summary>
        /// Virtual mouse move handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Mouse args</param>
		public virtual void OnMouseMove(object sender, MouseEventArgs e)
		{
			// If we are not currently dragging, consider how much it took before the drag begins
			if ((MouseCaptureHandler.GetCapturedElement() == null) && (e.LeftButton == MouseButtonState.Pressed) && (m_mouseDownSlider != null) && (m_mouseDownLocation.HasValue))
			{
				// Either axis moving more than 3 px from the press point starts capture; this move
				// itself changes no value.
				if ((System.Math.Abs(m_mouseDownLocation.Value.X - e.GetPosition(m_mouseDownSlider).X) > 3) ||
					(System.Math.Abs(m_mouseDownLocation.Value.Y - e.GetPosition(m_mouseDownSlider).Y) > 3)) // 3 px movement
				{
					// exit early if we should start dragging the slider
					StartDragging(e.GetPosition(m_mouseDownSlider));
					return;
				}
			}

			// if we are dragging, we may want to change our value
			if ((MouseCaptureHandler.GetCapturedElement() == m_mouseDownSlider) && (e.LeftButton == MouseButtonState.Pressed) && (m_mouseDownSlider != null) && (m_mouseDownLocation.HasValue))
			{
				// Holding either Ctrl or either Shift key divides the step by ten for fine
				// adjustment.
				bool isShiftKeyDown = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

				Point mousePosition = e.GetPosition(m_mouseDownSlider);
				double mouseDisplacement = mousePosition.Y - m_mouseDownLocation.Value.Y; //Y
				double valueChange = 0;
				double actualValue = 0;
				// Example: a 40 px downward move on a 200 px track with sensitivity 1 gives 0.2.
				// Times the 80-unit range that is 16, so the value drops by 16, or by 1.6 with
				// Shift or Ctrl held.
				valueChange = mouseDisplacement * this.MouseSensitivity / m_mouseDownSlider.ActualHeight;

                if (isShiftKeyDown)
				{
					valueChange /= 10.0;
				}

				actualValue = valueChange * (Maximum - Minimum);

				// The change is subtracted because screen Y grows downward, so dragging up raises
				// the value. Any slider other than m_Track[0] drives Value2.
				if (m_mouseDownSlider == m_Track[0])
					Value1 = Value1 - actualValue;
				else
					Value2 = Value2 - actualValue;

				// if the element is not in a presentation source (not displayed), stop dragging
				if (PresentationSource.FromVisual(this) == null)
				{
					StopDragging();
					return;
				}

				// Re-anchoring here makes each later move incremental instead of cumulative.
				m_mouseDownLocation = e.GetPosition((FrameworkElement)sender);
			}
		}

		/// <summary>
		/// Returns the channelNum-th visible border. For example, with ChannelCount 2, VU_2 and
		/// VU_4 are collapsed, so channel 0 maps to VU_1, channel 1 to VU_3, and channels 2 and 3
		/// give null.
		/// </summary>
		Border GetVuAtChannel(int channelNum)
		{
			if (m_VUs == null)
				return null;

			int curr = 0;
			for (int i = 0; i < m_VUs.Length; i++)
			{
				if (m_VUs[i] != null && m_VUs[i].Visibility == Visibility.Visible)
				{
					if (curr == channelNum)
					{
						return m_VUs[i];
					}
					else
					{
						curr++;
					}
				}
			}

			return null;
		}
		
		/// <summary>
		/// Skips hidden controls and borders narrower than 0.1. It then picks the cover and the
		/// slot within it, so VU_3 becomes right-cover slot 0. It passes 1 minus the level's share
		/// of -60..20: for -20 that is (−20+60)/80 = 0.5, so SetVu receives 0.5, and levels above
		/// 20 receive 0.
		/// </summary>
		public void UpdateVU(int ind, double val)
		{
			if (!this.IsVisible)
				return;

			Border bord = GetVuAtChannel(ind);

			if (bord == null || bord.ActualWidth < 0.1)
				return;

			int cur = 0;
			VUVisual cover = null;

			for (int i = 0; i < m_VUs.Length; ++i)
			{
				if (m_VUs[i] == bord)
				{
					if (i >= 2)
					{
						cur = i - 2;
						cover = m_RightVuCover;
						break;
					}

					cur = i;
					cover = m_LeftVuCover;
					break;
				}
			}

			if (cover == null)
				return;

			// Levels at or below -59.8 pass 1.0; ClearVU uses exactly -59.8 to reach this branch.
			if (val <= -59.8)
			{
				cover.SetVu(cur, 1.0d);
			}
			else
			{
				double vuPercent = 0;

				if (val > 20.0)
				{
					vuPercent = 1.0;
				}
				else if (val > -60.0)
				{
					vuPercent = (val + 60.0) / (20.0 + 60.0);
				}

				//Set the vu size!
				cover.SetVu(cur, (1.0 - vuPercent));
			}

			// clipping
			if (val >= 19.8)
			{
				// start clip timer
				int channel = cover == m_LeftVuCover ? 0 : 1;

				// Every reading at or above 19.8 replaces that side's timer with a fresh 3-second
				// one. Stopping the old timer keeps it from clearing the flag early, so the flag
				// stays set until 3 s after the last clipped reading.
				if (m_DispatcherTimer[channel] != null && m_DispatcherTimer[channel].IsEnabled)
				{
					m_DispatcherTimer[channel].Stop();
				}

				m_DispatcherTimer[channel] = new DispatcherTimer(System.Windows.Threading.DispatcherPriority.Background);
				m_DispatcherTimer[channel].Interval = TimeSpan.FromSeconds(3.0);
				// The handler captures cover to choose the flag to clear, and stops its own timer
				// so it fires only once.
				m_DispatcherTimer[channel].Tick += (sndr, ee) =>
				{
					if (cover == m_LeftVuCover)
						IsLeftClipped = false;
					else
						IsRightClipped = false;

					(sndr as DispatcherTimer).Stop();
				};
				m_DispatcherTimer[channel].Start();

				if (cover == m_LeftVuCover)
					IsLeftClipped = true;
				else
					IsRightClipped = true;
			}
		}

		/// <summary>
		/// Ignores duplicates and controls already marked as slaves. Marking the slave stops its
		/// own VU property changes from redrawing its meters.
		/// </summary>
		public void AddSlave(IVUControl slave)
		{
			if (!m_SlaveList.Contains(slave) && !slave.IsSlave)
			{
				m_SlaveList.Add(slave);
				slave.IsSlave = true;
			}
		}

		/// <summary>
		/// Releases and blanks every slave before emptying the list.
		/// </summary>
		public void ClearSlaves()
		{
			foreach (var slave in m_SlaveList)
			{
				slave.IsSlave = false;
				slave.ClearVU();
			}
			m_SlaveList.Clear();
		}

		/// <summary>
		/// A control not in the list is left untouched, including its IsSlave flag.
		/// </summary>
		public void RemoveSlave(IVUControl slave)
		{
			if (m_SlaveList.Contains(slave))
			{
				m_SlaveList.Remove(slave);
				slave.IsSlave = false;
				slave.ClearVU();
			}
		}

		/// <summary>
		/// Sends -59.8 to each channel, which takes the floor branch and passes 1.0 to SetVu
		/// without triggering clipping. Channels with no visible border find no border and are
		/// skipped.
		/// </summary>
		public void ClearVU()
		{
			//Set all VU stuff here to black
			UpdateVU(0, -59.8);
			UpdateVU(1, -59.8);
			UpdateVU(2, -59.8);
			UpdateVU(3, -59.8);
		}

		/// <summary>
		/// Re-finds the borders and covers on every call, then reapplies channel layout, all four
		/// levels and both thumbs. The meters must be found first, because
		/// HandleChannelCountChanged returns while m_VUs[0] is null.
		/// </summary>
		private void HandleSizeChange()
		{
			for (int i = 0; i < m_VUs.Length; i++)
			{
				string vuvifader = "VU_" + (i + 1);
				m_VUs[i] = (Border)this.FindName(vuvifader);
			}

			m_LeftVuCover = (VUVisual)this.FindName("LeftVuCover");
			m_RightVuCover = (VUVisual)this.FindName("RightVuCover");

			HandleChannelCountChanged();

			HandleVUValueChanged(VU1ValueProperty);
			HandleVUValueChanged(VU2ValueProperty);
			HandleVUValueChanged(VU3ValueProperty);
			HandleVUValueChanged(VU4ValueProperty);
			HandleValueChanged(Value1Property);
			HandleValueChanged(Value2Property);
		}

		/// <summary>
		/// Maps VU1 to VU4 onto indices 0 to 3 and ignores any other property. It draws the level
		/// locally, then sends the same index and value to every slave.
		/// </summary>
		private void HandleVUValueChanged(DependencyProperty dp)
		{
			int ind = -1;

			if (dp == VU1ValueProperty)
				ind = 0;
			else if (dp == VU2ValueProperty)
				ind = 1;
			else if (dp == VU3ValueProperty)
				ind = 2;
			else if (dp == VU4ValueProperty)
				ind = 3;
			else
				return;

			double val = (double)GetValue(dp);
			UpdateVU(ind, val);

			foreach (var slave in m_SlaveList)
			{
				slave.UpdateVU(ind, val);
			}
		}

		/// <summary>
		/// Returns before the content is built or before OnLoaded has found the parts for this
		/// fader.
		/// </summary>
		private void HandleValueChanged(DependencyProperty value)
		{
			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}

			if (VisualChildrenCount < 1)
			{
				return;
			}

			int ind = (value == Value2Property) ? 1 : 0;

			FrameworkElement sliderThumb = m_SliderThumb[ind];
			Thumb thumbControl = m_ThumbControl[ind];
			FrameworkElement track = m_Track[ind];
			FrameworkElement highlightCover = m_HighlightCover[ind];

			if (sliderThumb == null || track == null || highlightCover == null)
			{
				return;
			}

			// Clamping through SetValue re-enters OnValueChanged with the clamped value before
			// this call continues.
			if ((double)GetValue(value) > Maximum)
				SetValue(value, Maximum);

			if ((double)GetValue(value) < Minimum)
				SetValue(value, Minimum);

			double valueRange = (double)GetValue(MaximumProperty) - (double)GetValue(MinimumProperty);

			Thickness thumbPosition = sliderThumb.Margin;
			// Falls back to 33 only when no non-zero height has ever been seen.
			int actualThumbheight = Math.Max((int)sliderThumb.ActualHeight, _storedThumbHeight);
			_storedThumbHeight = actualThumbheight;

			if (actualThumbheight == 0)
			{
				actualThumbheight = 33;
			}

			// Example: Maximum 20, Minimum -60, value 0, track 233 and thumb 33 give (20−0)×200/80
			// = 50. The highlight height is then 50 + 33/2 with integer division, which is 66.
			thumbPosition.Top = (((Maximum - (double)GetValue(value))) * (track.ActualHeight - actualThumbheight)) / (valueRange);
			thumbPosition.Bottom = actualThumbheight * -1;
			sliderThumb.Margin = thumbPosition;

			highlightCover.Height = thumbPosition.Top + (actualThumbheight / 2);

			// The thumb's Tag is "lit" only while the value is within 0.1 of zero.
			thumbControl.Tag = Math.Abs((double)GetValue(value) - 0.0) < 0.1 ? "lit" : null;
		}

		/// <summary>
		/// Sets the number of meters per side to ChannelCount divided by 2, or by 1 below 2
		/// channels. So 4 gives 2 per cover with VuWidth 16/2 = 8, while 2 or 1 gives 1 per cover
		/// with VuWidth 16.
		/// </summary>
		private void HandleChannelCountChanged()
		{
			if (m_VUs == null || m_VUs.Length < 2 || m_VUs[0] == null || !m_Loaded)
			{
				return;
			}

			int channelCount = ChannelCount;
			int divisions = 2;

			if (channelCount < 2)
			{
				divisions = 1;
			}

			int channelNum = channelCount / divisions;

			for (int i = 0; i < m_VUs.Length; i++)
			{
				// With 2 channels or fewer, the second and fourth borders are collapsed, leaving
				// one meter on each side.
				if ((i == 1 || i == 3) && channelCount <= 2)
				{
					m_VUs[i].Visibility = Visibility.Collapsed;
				}
				else
				{
					m_VUs[i].Visibility = Visibility.Visible;
				}
			}

			m_LeftVuCover.NumChannels = channelNum;
			m_RightVuCover.NumChannels = channelNum;

			m_LeftVuCover.VuWidth = 16 / channelNum;
			m_RightVuCover.VuWidth = 16 / channelNum;

			// In mono the second fader and lock button are disabled, the lock is unchecked and the
			// second fader is dimmed. Going back to more channels re-enables them but does not
			// re-check the lock.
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
		}
	}
}
