/*
 * A WPF user control that holds a playback speed as a percentage (DisplaySpeed) and keeps it
 * reciprocally in step with Duration, so that 100 percent matches a duration of 1. Preset speeds
 * are picked from menu items, by name through SetRate, or by cycling with NextPresetSpeed. Each of
 * these sets DisplaySpeed first and then raises RatePresetSelected with a lowercase preset name,
 * so handlers already see the new Duration. The Has* flags only drive EnableSeparator, while
 * changes to the Is* flags raise ReversedChanged, AutoPlayChanged or PingPongChanged. The
 * m_ManualChange flag, shared by the two speed callbacks, stops each one from re-triggering the
 * other.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Interaction logic for PercentageComboControl.xaml
    /// </summary>
    public partial class PercentageComboControl : System.Windows.Controls.UserControl
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(PercentageComboControl), new UIPropertyMetadata((double)0));
        /// <summary>
        /// Fallback value for both sides of the speed/duration link: a zero Duration sets
        /// DisplaySpeed to Maximum, and a DisplaySpeed of zero or below sets Duration to Maximum
        /// (10 by default).
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(PercentageComboControl), new UIPropertyMetadata((double)10));
        /// <summary>
        /// Default 1 matches the DisplaySpeed default of 100, so the two start consistent. WPF runs
        /// OnDurationChanged only when the stored value actually changes.
        /// </summary>
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(double), typeof(PercentageComboControl), new PropertyMetadata((double)1, new PropertyChangedCallback(OnDurationChanged)));
        /// <summary>
        /// Percent speed, where 100 means normal rate; OnDisplaySpeedChanged recomputes Duration as
        /// 100 / DisplaySpeed whenever it changes.
        /// </summary>
        public static readonly DependencyProperty DisplaySpeedProperty = DependencyProperty.Register("DisplaySpeed", typeof(double), typeof(PercentageComboControl), new UIPropertyMetadata((double)100, new PropertyChangedCallback(OnDisplaySpeedChanged)));
        public static readonly DependencyProperty TextSpanColumnsProperty = DependencyProperty.Register("TextSpanColumns", typeof(int), typeof(PercentageComboControl), new UIPropertyMetadata(2));
        public static readonly DependencyProperty HaveAStrokeProperty = DependencyProperty.Register("HaveAStroke", typeof(bool), typeof(PercentageComboControl), new UIPropertyMetadata(false));
        public static readonly DependencyProperty TransparentProperty = DependencyProperty.Register("Transparent", typeof(bool), typeof(PercentageComboControl), new UIPropertyMetadata(false));
        /// <summary>
        /// The three preset percentages used by OnSpeedClicked, SetRate and NextPresetSpeed, with
        /// defaults 50, 100 and 200.
        /// </summary>
        public static readonly DependencyProperty SlowSpeedProperty = DependencyProperty.Register("SlowSpeed", typeof(double), typeof(PercentageComboControl), new UIPropertyMetadata((double)50, new PropertyChangedCallback(OnPropertyChanged)));
        public static readonly DependencyProperty MediumSpeedProperty = DependencyProperty.Register("MediumSpeed", typeof(double), typeof(PercentageComboControl), new UIPropertyMetadata((double)100, new PropertyChangedCallback(OnPropertyChanged)));
        public static readonly DependencyProperty FastSpeedProperty = DependencyProperty.Register("FastSpeed", typeof(double), typeof(PercentageComboControl), new UIPropertyMetadata((double)200, new PropertyChangedCallback(OnPropertyChanged)));
        /// <summary>
        /// The HasReverse, HasAutoPlay and HasPingPong flags share OnOptionChanged, which
        /// recomputes EnableSeparator from all three.
        /// </summary>
        public static readonly DependencyProperty HasReverseProperty = DependencyProperty.Register("HasReverse", typeof(bool), typeof(PercentageComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(OnOptionChanged)));
        /// <summary>
        /// The IsReversed, IsAutoPlay and IsPingPong changes each raise their own plain event.
        /// Setting a flag to the value it already holds raises nothing.
        /// </summary>
        public static readonly DependencyProperty IsReversedProperty = DependencyProperty.Register("IsReversed", typeof(bool), typeof(PercentageComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(DP_IsReversedChange)));
        public static readonly DependencyProperty HasAutoPlayProperty = DependencyProperty.Register("HasAutoPlay", typeof(bool), typeof(PercentageComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(OnOptionChanged)));
        public static readonly DependencyProperty IsAutoPlayProperty = DependencyProperty.Register("IsAutoPlay", typeof(bool), typeof(PercentageComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(DP_IsAutoPlayChange)));
        public static readonly DependencyProperty HasPingPongProperty = DependencyProperty.Register("HasPingPong", typeof(bool), typeof(PercentageComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(OnOptionChanged)));
        public static readonly DependencyProperty IsPingPongProperty = DependencyProperty.Register("IsPingPong", typeof(bool), typeof(PercentageComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(DP_IsPingPongChange)));
        /// <summary>
        /// Written by OnOptionChanged; setting it directly holds only until the next change to one
        /// of the Has* flags.
        /// </summary>
        public static readonly DependencyProperty EnableSeparatorProperty = DependencyProperty.Register("EnableSeparator", typeof(bool), typeof(PercentageComboControl), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ContentAlignmentProperty = DependencyProperty.Register("ContentAlignment", typeof(HorizontalAlignment), typeof(PercentageComboControl), new UIPropertyMetadata(HorizontalAlignment.Center));
        /// <summary>
        /// Raised after DisplaySpeed (and so Duration) has been updated, carrying one of "slow",
        /// "medium", "fast" or "cut".
        /// </summary>
        public event EventHandler<RatePresetChangedEventArgs> RatePresetSelected;
        public event EventHandler ReversedChanged;
        public event EventHandler PingPongChanged;
        public event EventHandler AutoPlayChanged;

        /// <summary>
        /// Set by OnLoaded so that its one-time step runs only for the first Loaded event.
        /// </summary>
        bool m_initialized = false;
        /// <summary>
        /// Re-entrancy guard for the speed/duration pair: while it is true, OnDurationChanged and
        /// OnDisplaySpeedChanged return at once. Without it, each callback's write would re-enter
        /// the other.
        /// </summary>
        bool m_ManualChange = false;

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Duration
        {
            get { return (double)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public double DisplaySpeed
        {
            get { return (double)GetValue(DisplaySpeedProperty); }
            set { SetValue(DisplaySpeedProperty, value); }
        }

        public int TextSpanColumns
        {
            get { return (int)GetValue(TextSpanColumnsProperty); }
            set { SetValue(TextSpanColumnsProperty, value); }
        }

        public bool HaveAStroke
        {
            get { return (bool)GetValue(HaveAStrokeProperty); }
            set { SetValue(HaveAStrokeProperty, value); }
        }

        public bool Transparent
        {
            get { return (bool)GetValue(TransparentProperty); }
            set { SetValue(TransparentProperty, value); }
        }

        public double SlowSpeed
        {
            get { return (double)GetValue(SlowSpeedProperty); }
            set { SetValue(SlowSpeedProperty, value); }
        }

        public double MediumSpeed
        {
            get { return (double)GetValue(MediumSpeedProperty); }
            set { SetValue(MediumSpeedProperty, value); }
        }

        public double FastSpeed
        {
            get { return (double)GetValue(FastSpeedProperty); }
            set { SetValue(FastSpeedProperty, value); }
        }

        public bool HasReverse
        {
            get { return (bool)GetValue(HasReverseProperty); }
            set { SetValue(HasReverseProperty, value); }
        }

        public bool IsReversed
        {
            get { return (bool)GetValue(IsReversedProperty); }
            set { SetValue(IsReversedProperty, value); }
        }

        /// <summary>
        /// Raises ReversedChanged with the control as sender; nothing happens when d is not this
        /// control type or when no handler is attached.
        /// </summary>
        static void DP_IsReversedChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PercentageComboControl pcc = d as PercentageComboControl;
            if (pcc != null && pcc.ReversedChanged != null)
            {
                pcc.ReversedChanged(d, new EventArgs());
            }
        }

        public bool HasAutoPlay
        {
            get { return (bool)GetValue(HasAutoPlayProperty); }
            set { SetValue(HasAutoPlayProperty, value); }
        }

        public bool IsAutoPlay
        {
            get { return (bool)GetValue(IsAutoPlayProperty); }
            set { SetValue(IsAutoPlayProperty, value); }
        }

        static void DP_IsAutoPlayChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PercentageComboControl pcc = d as PercentageComboControl;
            if (pcc != null && pcc.AutoPlayChanged != null)
            {
                pcc.AutoPlayChanged(d, new EventArgs());
            }
        }

        public bool HasPingPong
        {
            get { return (bool)GetValue(HasPingPongProperty); }
            set { SetValue(HasPingPongProperty, value); }
        }

        public bool IsPingPong
        {
            get { return (bool)GetValue(IsPingPongProperty); }
            set { SetValue(IsPingPongProperty, value); }
        }

        static void DP_IsPingPongChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PercentageComboControl pcc = d as PercentageComboControl;
            if(pcc != null && pcc.PingPongChanged != null)
            {
                pcc.PingPongChanged(d, new EventArgs());
            }
        }

        public bool EnableSeparator
        {
            get { return (bool)GetValue(EnableSeparatorProperty); }
            set { SetValue(EnableSeparatorProperty, value); }
        }

        public HorizontalAlignment ContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(ContentAlignmentProperty); }
            set { SetValue(ContentAlignmentProperty, value); }
        }

        public PercentageComboControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles a preset menu click by matching the clicked item's Name. Senders that are not a
        /// MenuItem, and unknown names, change nothing and raise nothing.
        /// </summary>
        public void OnSpeedClicked(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if(item == null)
            {
                return;
            }

            if (item.Name == "SlowItem") {
                DisplaySpeed = SlowSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("slow"));
                }
            }
            else if (item.Name == "MediumItem") {
                DisplaySpeed = MediumSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("medium"));
                }

            }
            else if (item.Name == "FastItem") {
                DisplaySpeed = FastSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("fast"));
                }

            }
            else if (item.Name == "CutItem") {
                // The "cut" preset sets a zero speed, which OnDisplaySpeedChanged turns into
                // Duration = Maximum rather than dividing by zero.
                DisplaySpeed = 0.0;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("cut"));
                }

            }
        }

        /// <summary>
        /// Guarded by m_initialized, so repeated Loaded events (for example after the control is
        /// re-added to a visual tree) do nothing more.
        /// </summary>
        private void OnLoaded(object sender, EventArgs e)
        {
            if (!m_initialized)
            {
                m_initialized = true;

                OnPropertyChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        /// <summary>
        /// Same presets as OnSpeedClicked, but picked by a case-insensitive name: "Fast" and "FAST"
        /// both match. newRate must not be null, because ToLower is called on it. Any unmatched
        /// name is ignored without raising an event.
        /// </summary>
        public void SetRate(string newRate)
        {
            if (newRate.ToLower() == "slow")
            {
                DisplaySpeed = SlowSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("slow"));
                }
            }
            else if (newRate.ToLower() == "medium")
            {
                DisplaySpeed = MediumSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("medium"));
                }

            }
            else if (newRate.ToLower() == "fast")
            {
                DisplaySpeed = FastSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("fast"));
                }
            }
            else if(newRate.ToLower() == "cut" || newRate.ToLower() == "zero")
            {
                // "zero" is accepted as an alias, but the event always reports "cut".
                DisplaySpeed = 0d;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("cut"));
                }

            }
        }

        /// <summary>
        /// Cycles slow → medium → fast → slow by comparing the current DisplaySpeed with the preset
        /// values.
        /// </summary>
        public void NextPresetSpeed()
        {
            // This is exact double equality, so a speed set by hand or derived from Duration (for
            // example 100/3) matches no preset and falls through to slow. If two presets hold the
            // same value, the earlier branch wins.
            if (DisplaySpeed == SlowSpeed)
            {
                DisplaySpeed = MediumSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("medium"));
                }

            }
            else if (DisplaySpeed == MediumSpeed)
            {
                DisplaySpeed = FastSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("fast"));
                }
            }
            else
            {
                // Covers fast, cut (0) and any custom value, so for example 0 or 75 both move to
                // SlowSpeed.
                DisplaySpeed = SlowSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("slow"));
                }
            }
        }

        /// <summary>
        /// Turns the separator on when at least one optional toggle is offered: HasReverse alone
        /// gives true, and all three false gives false.
        /// </summary>
        static void OnOptionChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            PercentageComboControl comboControl = sender as PercentageComboControl;
            if (comboControl == null)
            {
                return;
            }

            comboControl.EnableSeparator = (comboControl.HasReverse || comboControl.HasPingPong || comboControl.HasAutoPlay);
        }

        static void OnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Derives DisplaySpeed = 100 / Duration; for example, Duration 4 gives 25 and Duration 0.5
        /// gives 200. The flag is set around the write so that OnDisplaySpeedChanged skips its
        /// reverse computation.
        /// </summary>
        static void OnDurationChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            PercentageComboControl comboControl = sender as PercentageComboControl;
            if (comboControl == null || comboControl.m_ManualChange)
            {
                return;
            }

            // Avoids dividing by zero by pinning the speed to Maximum. A negative Duration is not
            // caught here and gives a negative speed.
            if (comboControl.Duration == 0)
            {
                comboControl.m_ManualChange = true;
                comboControl.DisplaySpeed = comboControl.Maximum;
                comboControl.m_ManualChange = false;
                return;
            }

            double temp = (1.0d / comboControl.Duration);
            comboControl.m_ManualChange = true;
            comboControl.DisplaySpeed = temp * 100d;
            comboControl.m_ManualChange = false;
        }

        /// <summary>
        /// Derives Duration = 1 / (DisplaySpeed / 100); for example, 200 gives 0.5 and 50 gives 2.
        /// </summary>
        static void OnDisplaySpeedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            PercentageComboControl comboControl = sender as PercentageComboControl;
            if (comboControl == null || comboControl.m_ManualChange)
            {
                return;
            }

            // Raised before Duration is written, so the resulting OnDurationChanged returns early
            // instead of recomputing DisplaySpeed.
            comboControl.m_ManualChange = true;
            double temp = (comboControl.DisplaySpeed / 100d);
            // Zero and negative speeds both map to Duration = Maximum; for example, cut (0) with
            // the default Maximum gives a Duration of 10.
            if (temp <= 0)
            {
                comboControl.Duration = comboControl.Maximum;
            }
            else
            {
                comboControl.Duration = 1.0d / temp;
            }
            comboControl.m_ManualChange = false;
        }
    }
}
