/*
 * A transition-duration picker: Seconds holds the selected duration and can be set from three
 * presets (slow, medium, fast) or set to zero as a cut. The value can come from menu items, from a
 * rate name, or from stepping through the presets, and each of these raises RatePresetSelected
 * after Seconds is set. OnPropertyChanged runs whenever a preset, Seconds, the multiplier, the
 * frame rate or an IsSlow/IsMedium/IsFast flag changes. It rebuilds the three preset labels and
 * recomputes the flags from Seconds. OnOptionChanged turns the
 * HasCut/HasReverse/HasPingPong/HasAutoPlay options into the cut item's visibility, the separator
 * flag and the slider's timecode overrides, and the slider's own TimeChanged is forwarded.
 */
#region using

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Components.UI.Controls;

using Framework.UI;
using Components.UI.Styles;

#endregion

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Interaction logic for SpeedComboControl.xaml
    /// </summary>
    public partial class SpeedComboControl : UserControl
    {
        #region Properties

        /// <summary>
        /// These single-letter defaults have no change callback, so code here never reacts when
        /// they are replaced.
        /// </summary>
        public static readonly DependencyProperty SlowCharProperty = DependencyProperty.Register(
            "SlowChar", typeof(string),
            typeof(SpeedComboControl), new PropertyMetadata("S"));
        public static readonly DependencyProperty MediumCharProperty = DependencyProperty.Register(
            "MediumChar", typeof(string),
            typeof(SpeedComboControl), new PropertyMetadata("M"));
        public static readonly DependencyProperty FastCharProperty = DependencyProperty.Register(
            "FastChar", typeof(string),
            typeof(SpeedComboControl), new PropertyMetadata("F"));

        public string SlowChar { get { return (string)GetValue(SlowCharProperty); } set { SetValue(SlowCharProperty, value); } }
        public string MediumChar { get { return (string)GetValue(MediumCharProperty); } set { SetValue(MediumCharProperty, value); } }
        public string FastChar { get { return (string)GetValue(FastCharProperty); } set { SetValue(FastCharProperty, value); } }

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double),
            typeof(SpeedComboControl), new UIPropertyMetadata(0d));
        /// <summary>
        /// Only Maximum is read in this file: TrimTimeString uses it to decide how many leading
        /// timecode digits the preset labels drop.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double),
            typeof(SpeedComboControl), new UIPropertyMetadata(10d));

        public double Minimum { get { return (double)GetValue(MinimumProperty); } set { SetValue(MinimumProperty, value); } }
        public double Maximum { get { return (double)GetValue(MaximumProperty); } set { SetValue(MaximumProperty, value); } }

        /// <summary>
        /// Both trigger OnPropertyChanged. Seconds is the selected duration. DisplayMultiplier
        /// scales only the label text: with SlowSpeed 2 and multiplier 2, SlowText shows 4 seconds
        /// while Seconds stays 2.
        /// </summary>
        public static readonly DependencyProperty SecondsProperty = DependencyProperty.Register(
            "Seconds", typeof(double),
            typeof(SpeedComboControl), new UIPropertyMetadata(1D, new PropertyChangedCallback(OnPropertyChanged)));
        public static readonly DependencyProperty DisplayMultiplierProperty = DependencyProperty.Register(
            "DisplayMultiplier", typeof(double),
            typeof(SpeedComboControl), new UIPropertyMetadata(1d, new PropertyChangedCallback(OnPropertyChanged)));

        public double Seconds { get { return (double)GetValue(SecondsProperty); } set { SetValue(SecondsProperty, value); } }
        public double DisplayMultiplier { get { return (double)GetValue(DisplayMultiplierProperty); } set { SetValue(DisplayMultiplierProperty, value); } }

        public static readonly DependencyProperty TextSpanColumnsProperty = DependencyProperty.Register(
            "TextSpanColumns", typeof(int),
            typeof(SpeedComboControl), new UIPropertyMetadata(2));
        public static readonly DependencyProperty HaveAStrokeProperty = DependencyProperty.Register(
            "HaveAStroke", typeof(bool),
            typeof(SpeedComboControl), new UIPropertyMetadata(false));
        public static readonly DependencyProperty TransparentProperty = DependencyProperty.Register(
            "Transparent", typeof(bool),
            typeof(SpeedComboControl), new UIPropertyMetadata(false));

        public int TextSpanColumns { get { return (int)GetValue(TextSpanColumnsProperty); } set { SetValue(TextSpanColumnsProperty, value); } }
        public bool HaveAStroke { get { return (bool)GetValue(HaveAStrokeProperty); } set { SetValue(HaveAStrokeProperty, value); } }
        public bool Transparent { get { return (bool)GetValue(TransparentProperty); } set { SetValue(TransparentProperty, value); } }

        /// <summary>
        /// Overwritten with the slider's value each time the slider raises TimeChanged.
        /// </summary>
        public static readonly DependencyProperty DisplaySecondsProperty = DependencyProperty.Register(
            "DisplaySeconds", typeof(double),
            typeof(SpeedComboControl), new UIPropertyMetadata(1d));
        public double DisplaySeconds { get { return (double)GetValue(DisplaySecondsProperty); } set { SetValue(DisplaySecondsProperty, value); } }

        /// <summary>
        /// The defaults are 2, 1 and 0.5 seconds, so "slow" is the longest duration. Changing a
        /// preset reruns OnPropertyChanged, so its label updates and its Is flag becomes true if
        /// the new value equals the current Seconds.
        /// </summary>
        public static readonly DependencyProperty SlowSpeedProperty = DependencyProperty.Register(
            "SlowSpeed", typeof(double),
            typeof(SpeedComboControl), new UIPropertyMetadata(2d, new PropertyChangedCallback(OnPropertyChanged)));
        public static readonly DependencyProperty MediumSpeedProperty = DependencyProperty.Register(
            "MediumSpeed", typeof(double),
            typeof(SpeedComboControl), new UIPropertyMetadata(1d, new PropertyChangedCallback(OnPropertyChanged)));
        public static readonly DependencyProperty FastSpeedProperty = DependencyProperty.Register(
            "FastSpeed", typeof(double),
            typeof(SpeedComboControl), new UIPropertyMetadata(0.5, new PropertyChangedCallback(OnPropertyChanged)));

        public double SlowSpeed { get { return (double)GetValue(SlowSpeedProperty); } set { SetValue(SlowSpeedProperty, value); } }
        public double MediumSpeed { get { return (double)GetValue(MediumSpeedProperty); } set { SetValue(MediumSpeedProperty, value); } }
        public double FastSpeed { get { return (double)GetValue(FastSpeedProperty); } set { SetValue(FastSpeedProperty, value); } }

        /// <summary>
        /// Handled by OnOptionChanged, which shows or hides CutItem and sets or clears the slider's
        /// zero-to-"CUT" override.
        /// </summary>
        public static readonly DependencyProperty HasCutProperty = DependencyProperty.Register(
            "HasCut", typeof(bool),
            typeof(SpeedComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(OnOptionChanged)));

        public bool HasCut { get { return (bool)GetValue(HasCutProperty); } set { SetValue(HasCutProperty, value); } }

        /// <summary>
        /// Passed with each preset's seconds to TimeCodeUtilities.ConvertSecondsToString when the
        /// labels are built.
        /// </summary>
        public static readonly DependencyProperty FrameRateProperty = DependencyProperty.Register(
            "FrameRate", typeof(double),
            typeof(SpeedComboControl), new UIPropertyMetadata(29.97, new PropertyChangedCallback(OnPropertyChanged)));
        public double FrameRate { get { return (double)GetValue(FrameRateProperty); } set { SetValue(FrameRateProperty, value); } }

        #region Reverse

        /// <summary>
        /// HasReverse only feeds EnableSeparator. IsReversed has no effect here beyond raising
        /// ReversedChanged.
        /// </summary>
        public static readonly DependencyProperty HasReverseProperty = DependencyProperty.Register(
            "HasReverse", typeof(bool),
            typeof(SpeedComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(OnOptionChanged)));
        public static readonly DependencyProperty IsReversedProperty = DependencyProperty.Register(
            "IsReversed", typeof(bool),
            typeof(SpeedComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(DP_IsReversedChange)));

        public bool HasReverse { get { return (bool)GetValue(HasReverseProperty); } set { SetValue(HasReverseProperty, value); } }
        public bool IsReversed { get { return (bool)GetValue(IsReversedProperty); } set { SetValue(IsReversedProperty, value); } }

        /// <summary>
        /// WPF calls this only when the value actually changes, so setting IsReversed to its
        /// current value raises nothing. Subscribers receive the control as sender and empty
        /// EventArgs.
        /// </summary>
        private static void DP_IsReversedChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SpeedComboControl && ((SpeedComboControl)d).ReversedChanged != null)
            {
                ((SpeedComboControl)d).ReversedChanged(d, new EventArgs());
            }
        }

        #endregion

        /// <summary>
        /// Same pattern as reverse: HasAutoPlay feeds EnableSeparator, and changing IsAutoPlay
        /// raises AutoPlayChanged.
        /// </summary>
        public static readonly DependencyProperty HasAutoPlayProperty = DependencyProperty.Register(
            "HasAutoPlay", typeof(bool),
            typeof(SpeedComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(OnOptionChanged)));
        public static readonly DependencyProperty IsAutoPlayProperty = DependencyProperty.Register(
            "IsAutoPlay", typeof(bool),
            typeof(SpeedComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(DP_IsAutoPlayChange)));

        public bool HasAutoPlay { get { return (bool)GetValue(HasAutoPlayProperty); } set { SetValue(HasAutoPlayProperty, value); } }
        public bool IsAutoPlay { get { return (bool)GetValue(IsAutoPlayProperty); } set { SetValue(IsAutoPlayProperty, value); } }

        private static void DP_IsAutoPlayChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SpeedComboControl && ((SpeedComboControl)d).AutoPlayChanged != null)
            {
                ((SpeedComboControl)d).AutoPlayChanged(d, new EventArgs());
            }
        }

        /// <summary>
        /// HasPingPong feeds EnableSeparator, and changing IsPingPong raises PingPongChanged.
        /// </summary>
        public static readonly DependencyProperty HasPingPongProperty = DependencyProperty.Register(
            "HasPingPong", typeof(bool),
            typeof(SpeedComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(OnOptionChanged)));
        public static readonly DependencyProperty IsPingPongProperty = DependencyProperty.Register(
            "IsPingPong", typeof(bool),
            typeof(SpeedComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(DP_IsPingPongChange)));

        public bool HasPingPong { get { return (bool)GetValue(HasPingPongProperty); } set { SetValue(HasPingPongProperty, value); } }
        public bool IsPingPong { get { return (bool)GetValue(IsPingPongProperty); } set { SetValue(IsPingPongProperty, value); } }

        private static void DP_IsPingPongChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SpeedComboControl && ((SpeedComboControl)d).PingPongChanged != null)
            {
                ((SpeedComboControl)d).PingPongChanged(d, new EventArgs());
            }
        }

        /// <summary>
        /// Written by OnOptionChanged and true whenever any of HasReverse, HasPingPong or
        /// HasAutoPlay is true.
        /// </summary>
        public static readonly DependencyProperty EnableSeparatorProperty = DependencyProperty.Register(
            "EnableSeparator", typeof(bool),
            typeof(SpeedComboControl), new UIPropertyMetadata(false));

        public bool EnableSeparator { get { return (bool)GetValue(EnableSeparatorProperty); } set { SetValue(EnableSeparatorProperty, value); } }

        /// <summary>
        /// These "00.00" defaults remain until OnPropertyChanged first runs, at the latest in
        /// OnLoaded.
        /// </summary>
        public static readonly DependencyProperty SlowTextProperty = DependencyProperty.Register(
            "SlowText", typeof(string),
            typeof(SpeedComboControl), new UIPropertyMetadata("00.00"));
        public static readonly DependencyProperty MediumTextProperty = DependencyProperty.Register(
            "MediumText", typeof(string),
            typeof(SpeedComboControl), new UIPropertyMetadata("00.00"));
        public static readonly DependencyProperty FastTextProperty = DependencyProperty.Register(
            "FastText", typeof(string),
            typeof(SpeedComboControl), new UIPropertyMetadata("00.00"));

        public string SlowText { get { return (string)GetValue(SlowTextProperty); } set { SetValue(SlowTextProperty, value); } }
        public string MediumText { get { return (string)GetValue(MediumTextProperty); } set { SetValue(MediumTextProperty, value); } }
        public string FastText { get { return (string)GetValue(FastTextProperty); } set { SetValue(FastTextProperty, value); } }

        /// <summary>
        /// Setting one of these to true makes its preset the current Seconds. All three are then
        /// recomputed from Seconds, so more than one is true when presets share a value: with
        /// SlowSpeed and MediumSpeed both 1 and Seconds 1, IsSlow and IsMedium are both true.
        /// </summary>
        public static readonly DependencyProperty IsSlowProperty = DependencyProperty.Register(
            "IsSlow", typeof(bool),
            typeof(SpeedComboControl), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged)));
        public static readonly DependencyProperty IsMediumProperty = DependencyProperty.Register(
            "IsMedium", typeof(bool),
            typeof(SpeedComboControl), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged)));
        public static readonly DependencyProperty IsFastProperty = DependencyProperty.Register(
            "IsFast", typeof(bool),
            typeof(SpeedComboControl), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged)));

        public bool IsSlow { get { return (bool)GetValue(IsSlowProperty); } set { SetValue(IsSlowProperty, value); } }
        public bool IsMedium { get { return (bool)GetValue(IsMediumProperty); } set { SetValue(IsMediumProperty, value); } }
        public bool IsFast { get { return (bool)GetValue(IsFastProperty); } set { SetValue(IsFastProperty, value); } }

        public static readonly DependencyProperty ContentAlignmentProperty = DependencyProperty.Register(
            "ContentAlignment", typeof(HorizontalAlignment), typeof(SpeedComboControl), new UIPropertyMetadata(HorizontalAlignment.Center));

        public HorizontalAlignment ContentAlignment { get { return (HorizontalAlignment)GetValue(ContentAlignmentProperty); } set { SetValue(ContentAlignmentProperty, value); } }

        #endregion

        #region Events

        /// <summary>
        /// Carries the slider's own event args unchanged, with this control as sender.
        /// </summary>
        public event EventHandler<TimeDisplayChangedEventArgs> TimeChanged;
        /// <summary>
        /// Always raised after Seconds is assigned, with one of the names "slow", "medium", "fast"
        /// or "cut", so handlers read the new Seconds.
        /// </summary>
        public event EventHandler<RatePresetChangedEventArgs> RatePresetSelected;
        public event EventHandler ReversedChanged; // Less Generic, so I made this event
        public event EventHandler PingPongChanged; // Less Generic, so I made this event
        public event EventHandler AutoPlayChanged; // Less Generic, so I made this event

        #endregion

        /// <summary>
        /// Set by the first Loaded event so the initial label and flag refresh runs only once.
        /// </summary>
        private bool m_initialized;

        public SpeedComboControl()
        {
            InitializeComponent();

            // Here HasCut can only reflect a value applied during InitializeComponent. A value a
            // parent sets later reaches the slider through OnOptionChanged instead.
            if (this.HasCut == true)
            {
                Dictionary<double, string> dictionaryOfTimecodeOverrides = new Dictionary<double, string>();
                // Pairs the value 0 with the text "CUT" in the slider's TimeCodeOverrides map.
                dictionaryOfTimecodeOverrides.Add(0, "CUT");
                this.HeaderTransitionSpeedSlider.TimeCodeOverrides = dictionaryOfTimecodeOverrides;
            }

            // DisplaySeconds is copied before the event is forwarded so TimeChanged handlers that
            // read it see the slider's new value.
            HeaderTransitionSpeedSlider.TimeChanged += delegate(object ss, TimeDisplayChangedEventArgs ee)
            {
                this.DisplaySeconds = HeaderTransitionSpeedSlider.DisplaySeconds;
                // Route the event through
                if (TimeChanged != null) this.TimeChanged(this, ee);
            };
        } // End of Constructor

        #region SpeedCombo Controls

        /// <summary>
        /// Chooses the preset by the clicked MenuItem's Name. A sender that is not a MenuItem, or
        /// an unknown name, does nothing. Assigning Seconds reruns OnPropertyChanged when the value
        /// changes, which updates the Is flags.
        /// </summary>
        public void OnSpeedClicked(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;

            if (item == null)
            {
                return;
            }

            if (item.Name == "SlowItem")
            {
                Seconds = this.SlowSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("slow"));
                }
            }
            else if (item.Name == "MediumItem")
            {
                Seconds = this.MediumSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("medium"));
                }
            }
            else if (item.Name == "FastItem")
            {
                Seconds = this.FastSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("fast"));
                }
            }
            else if (item.Name == "CutItem")
            {
                // Sets zero even when HasCut is false. Visibility of CutItem is the only thing
                // tied to HasCut here.
                Seconds = 0d;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("cut"));
                }
            }
        }

        /// <summary>
        /// Loaded can be raised each time the control enters a visual tree, so the flag limits this
        /// to one refresh. The default args carry a null Property, so none of the preset branches
        /// in OnPropertyChanged match, and only the labels and flags are refreshed.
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
        /// Comparison is case-insensitive through ToLower, and "zero" is accepted as an alias for
        /// "cut". Unrecognised names change nothing and raise no event, and a null newRate throws a
        /// NullReferenceException on the first ToLower.
        /// </summary>
        public void SetRate(string newRate)
        {
            if (newRate.ToLower() == "slow")
            {
                Seconds = this.SlowSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("slow"));
                }
            }
            else if (newRate.ToLower() == "medium")
            {
                Seconds = this.MediumSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("medium"));
                }
            }
            else if (newRate.ToLower() == "fast")
            {
                Seconds = this.FastSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("fast"));
                }
            }
            else if (newRate.ToLower() == "cut" || newRate.ToLower() == "zero")
            {
                Seconds = 0.0d;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("cut"));
                }
            }
        }

        /// <summary>
        /// Cycles slow→medium→fast→cut (when HasCut) or back to slow. Any other Seconds, including
        /// 0 or a slider value, restarts at slow. With defaults and Seconds 1, repeated calls give
        /// 0.5, then 0 if HasCut (else 2), then 2. The comparisons use exact double equality and
        /// are tested in order, so if two presets share a value the earlier branch wins.
        /// </summary>
        public void NextPresetSpeed()
        {
            if (Seconds == SlowSpeed)
            {
                Seconds = MediumSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("medium"));
                }
            }
            else if (Seconds == MediumSpeed)
            {
                Seconds = FastSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("fast"));
                }
            }
            else if (Seconds == FastSpeed)
            {
                if (HasCut)
                {
                    Seconds = 0d;
                    if (RatePresetSelected != null)
                    {
                        this.RatePresetSelected(this, new RatePresetChangedEventArgs("cut"));
                    }
                }
                else
                {
                    Seconds = SlowSpeed;
                    if (RatePresetSelected != null)
                    {
                        this.RatePresetSelected(this, new RatePresetChangedEventArgs("slow"));
                    }
                }
            }
            else
            {
                Seconds = SlowSpeed;
                if (RatePresetSelected != null)
                {
                    this.RatePresetSelected(this, new RatePresetChangedEventArgs("slow"));
                }
            }
        }

        #endregion

        #region SpeedCombo DP Change Events

        /// <summary>
        /// Shared by all four Has* options. It recomputes every output from the current values, so
        /// the order in which the options are set does not affect the result.
        /// </summary>
        private static void OnOptionChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SpeedComboControl speedCombo = sender as SpeedComboControl;

            if (speedCombo == null)
            {
                return;
            }

            speedCombo.CutItem.Visibility = speedCombo.HasCut ? Visibility.Visible : Visibility.Collapsed;

            // A separator is only needed when at least one of the toggle items is offered.
            speedCombo.EnableSeparator = speedCombo.HasReverse || speedCombo.HasPingPong || speedCombo.HasAutoPlay;

            if (speedCombo.HasCut == true)
            {
                Dictionary<double, string> dictionaryOfTimecodeOverrides = new Dictionary<double, string>();
                dictionaryOfTimecodeOverrides.Add(0, "CUT");
                speedCombo.HeaderTransitionSpeedSlider.TimeCodeOverrides = dictionaryOfTimecodeOverrides;
            }
            else
            {
                // An empty map replaces the zero-to-"CUT" pairing when cut is turned off.
                speedCombo.HeaderTransitionSpeedSlider.TimeCodeOverrides = new Dictionary<double, string>();
            }
        }

        private static void OnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SpeedComboControl speedCombo = sender as SpeedComboControl;

            if (speedCombo == null)
            {
                return;
            }

            // The multiplier and frame rate only shape the label text. The presets and Seconds are
            // not scaled.
            double multiplier = speedCombo.DisplayMultiplier;
            double rate = speedCombo.FrameRate;

            // Each label is the scaled preset converted to a timecode string, with leading digits
            // blanked according to Maximum and the resulting leading spaces removed.
            speedCombo.SlowText = TrimTimeString(speedCombo.Maximum, TimeCodeUtilities.ConvertSecondsToString(speedCombo.SlowSpeed * multiplier, rate)).TrimStart(' ');
            speedCombo.MediumText = TrimTimeString(speedCombo.Maximum, TimeCodeUtilities.ConvertSecondsToString(speedCombo.MediumSpeed * multiplier, rate)).TrimStart(' ');
            speedCombo.FastText = TrimTimeString(speedCombo.Maximum, TimeCodeUtilities.ConvertSecondsToString(speedCombo.FastSpeed * multiplier, rate)).TrimStart(' ');

            // Only a flag that has just turned true selects its preset. Clearing a flag leaves
            // Seconds unchanged, and the recomputation below may set it back.
            if (args.Property == SpeedComboControl.IsSlowProperty && speedCombo.IsSlow)
            {
                speedCombo.Seconds = speedCombo.SlowSpeed;
            }
            else if (args.Property == SpeedComboControl.IsMediumProperty && speedCombo.IsMedium)
            {
                speedCombo.Seconds = speedCombo.MediumSpeed;
            }
            else if (args.Property == SpeedComboControl.IsFastProperty && speedCombo.IsFast)
            {
                speedCombo.Seconds = speedCombo.FastSpeed;
            }

            // Handle Out of Range
            speedCombo.IsSlow = speedCombo.Seconds == speedCombo.SlowSpeed;
            // The flags are recomputed from Seconds, so a Seconds matching no preset clears all
            // three. These assignments re-enter this callback only when a flag changes, and since
            // Seconds then already matches, the nesting settles. For example, setting IsFast true
            // sets Seconds to 0.5, whose nested call clears IsSlow and IsMedium.
            speedCombo.IsMedium = speedCombo.Seconds == speedCombo.MediumSpeed;
            speedCombo.IsFast = speedCombo.Seconds == speedCombo.FastSpeed;
        }

        /// <summary>
        /// Blanks the leading digits of a timecode to shorten labels. Maximum below 60 blanks four
        /// digits, below 3600 blanks two, and otherwise (including 0 or negative) returns the
        /// string unchanged. For an input such as "00:00:02.00" with Maximum 10, the four digits
        /// and the colon of "00:00" are blanked, the following ':' is blanked too, and TrimStart in
        /// the caller leaves "02.00".
        /// </summary>
        private static string TrimTimeString(double maxValue, string timecodeString)
        {
            StringBuilder builder = new StringBuilder(timecodeString);

            int count = 0;

            if (maxValue < 60.0 && maxValue > 0)
            {
                count = 4;
            }
            else if (maxValue < 3600.0 && maxValue > 0)
            {
                count = 2;
            }

            while (count > 0)
            {
                int index = 0;

                // Starting at the first character, the scan skips any non-digit prefix. The input
                // must hold at least count digits, because the indexing has no end check.
                char currentChar = builder[index];

                while (currentChar < '0' || currentChar > '9')
                {
                    index++;

                    currentChar = builder[index];
                }

                // Spaces and separators inside the blanked run are overwritten but only digits
                // reduce count. Once count reaches zero this loop ends, so the outer loop finishes
                // after one pass.
                while ((currentChar >= '0' && currentChar <= '9'
                    || currentChar == ' '
                    || currentChar == ':'
                    || currentChar == '.')
                    && count > 0 // This should stop at 00.00 for edit cards and not trim more
                    )
                {
                    builder[index] = ' ';

                    if (currentChar >= '0' && currentChar <= '9')
                    {
                        count--;
                    }

                    index++;

                    currentChar = builder[index];
                }

                // Blanks a separator left directly after the removed digits so the trimmed label
                // does not start with ':' or '.'.
                if (currentChar == ':' || currentChar == '.')
                {
                    builder[index] = ' ';
                }
            }

            return builder.ToString();
        }

        #endregion
    }
}
