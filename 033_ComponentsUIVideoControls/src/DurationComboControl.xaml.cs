/*
 * A WPF control that picks a transition duration from three presets (short, medium, long) plus an
 * optional zero "cut" preset, stored in Seconds, and raises RatePresetSelected with a preset name.
 * The preset labels LongText, MediumText and ShortText are rebuilt in OnPropertyChanged: each
 * duration is scaled by DisplayMultiplier, turned into a timecode at FrameRate, and leading fields
 * are blanked by TrimTimeString according to Maximum. OnOptionChanged keeps the cut menu item, the
 * separator flag and the slider's label for zero in step with HasCut, HasReverse, HasPingPong and
 * HasAutoPlay. The header slider's TimeChanged is relayed outward after its DisplaySeconds is
 * copied, and the IsReversed, IsAutoPlay and IsPingPong changes are re-raised as plain events.
 */
using Components.UI.Controls;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.VideoControls
{
    public partial class DurationComboControl : UserControl
    {
        /// <summary>
        /// Raised from the header slider's handler with the slider's own event args, after
        /// DisplaySeconds has already been updated.
        /// </summary>
        public event EventHandler<TimeDisplayChangedEventArgs> TimeChanged;
        /// <summary>
        /// Preset label strings with default values and no change callback.
        /// </summary>
        public static readonly DependencyProperty ShortCharProperty = DependencyProperty.Register("ShortChar", typeof(String), typeof(DurationComboControl), new PropertyMetadata("SD"));
        public String ShortChar
        {
            get { return (String)GetValue(ShortCharProperty); }
            set { SetValue(ShortCharProperty, value); }
        }
        public static readonly DependencyProperty MediumCharProperty = DependencyProperty.Register("MediumChar", typeof(String), typeof(DurationComboControl), new PropertyMetadata("MD"));
        public String MediumChar
        {
            get { return (String)GetValue(MediumCharProperty); }
            set { SetValue(MediumCharProperty, value); }
        }
        public static readonly DependencyProperty LongCharProperty = DependencyProperty.Register("LongChar", typeof(String), typeof(DurationComboControl), new PropertyMetadata("LD"));
        public String LongChar
        {
            get { return (String)GetValue(LongCharProperty); }
            set { SetValue(LongCharProperty, value); }
        }
        /// <summary>
        /// Minimum has no change callback and is not read anywhere in this class.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(Double), typeof(DurationComboControl), new UIPropertyMetadata(0D));
        public Double Minimum
        {
            get { return (Double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        /// <summary>
        /// Maximum has no change callback, so changing it alone does not refresh the preset texts;
        /// they pick up the new value only on the next OnPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(Double), typeof(DurationComboControl), new UIPropertyMetadata(10D));
        public Double Maximum
        {
            get { return (Double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        /// <summary>
        /// The duration currently chosen, written by OnSpeedClicked, SetRate and NextPresetSpeed;
        /// NextPresetSpeed also compares it against the presets to find the next one.
        /// </summary>
        public static readonly DependencyProperty SecondsProperty = DependencyProperty.Register("Seconds", typeof(Double), typeof(DurationComboControl), new UIPropertyMetadata(1D));
        public Double Seconds
        {
            get { return (Double)GetValue(SecondsProperty); }
            set { SetValue(SecondsProperty, value); }
        }
        /// <summary>
        /// Multiplies each preset duration before it is formatted, so the labels can show scaled
        /// times while Seconds keeps the unscaled value; for example, 2.0 shows a 0.5 s short
        /// preset as 1 s.
        /// </summary>
        public static readonly DependencyProperty DisplayMultiplierProperty = DependencyProperty.Register("DisplayMultiplier", typeof(Double), typeof(DurationComboControl), new UIPropertyMetadata(1D, new PropertyChangedCallback(OnPropertyChanged)));
        public Double DisplayMultiplier
        {
            get { return (Double)GetValue(DisplayMultiplierProperty); }
            set { SetValue(DisplayMultiplierProperty, value); }
        }
        public static readonly DependencyProperty TextSpanColumnsProperty = DependencyProperty.Register("TextSpanColumns", typeof(Int32), typeof(DurationComboControl), new UIPropertyMetadata(2));
        public Int32 TextSpanColumns
        {
            get { return (Int32)GetValue(TextSpanColumnsProperty); }
            set { SetValue(TextSpanColumnsProperty, value); }
        }
        public static readonly DependencyProperty HaveAStrokeProperty = DependencyProperty.Register("HaveAStroke", typeof(Boolean), typeof(DurationComboControl), new UIPropertyMetadata(false));
        public Boolean HaveAStroke
        {
            get { return (Boolean)GetValue(HaveAStrokeProperty); }
            set { SetValue(HaveAStrokeProperty, value); }
        }
        public static readonly DependencyProperty TransparentProperty = DependencyProperty.Register("Transparent", typeof(Boolean), typeof(DurationComboControl), new UIPropertyMetadata(false));
        public Boolean Transparent
        {
            get { return (Boolean)GetValue(TransparentProperty); }
            set { SetValue(TransparentProperty, value); }
        }

        /// <summary>
        /// Copied from the header slider every time it raises TimeChanged.
        /// </summary>
        public static readonly DependencyProperty DisplaySecondsProperty = DependencyProperty.Register("DisplaySeconds", typeof(Double), typeof(DurationComboControl), new UIPropertyMetadata(1D));
        public Double DisplaySeconds
        {
            get { return (Double)GetValue(DisplaySecondsProperty); }
            set { SetValue(DisplaySecondsProperty, value); }
        }
        /// <summary>
        /// LongDuration, MediumDuration and ShortDuration all share OnPropertyChanged, so changing
        /// any one of them rebuilds all three labels.
        /// </summary>
        public static readonly DependencyProperty LongDurationProperty = DependencyProperty.Register("LongDuration", typeof(Double), typeof(DurationComboControl), new UIPropertyMetadata(2D, new PropertyChangedCallback(OnPropertyChanged)));
        public Double LongDuration
        {
            get { return (Double)GetValue(LongDurationProperty); }
            set { SetValue(LongDurationProperty, value); }
        }
        public static readonly DependencyProperty MediumDurationProperty = DependencyProperty.Register("MediumDuration", typeof(Double), typeof(DurationComboControl), new UIPropertyMetadata(1D, new PropertyChangedCallback(OnPropertyChanged)));
        public Double MediumDuration
        {
            get { return (Double)GetValue(MediumDurationProperty); }
            set { SetValue(MediumDurationProperty, value); }
        }
        public static readonly DependencyProperty ShortDurationProperty = DependencyProperty.Register("ShortDuration", typeof(Double), typeof(DurationComboControl), new UIPropertyMetadata(.5D, new PropertyChangedCallback(OnPropertyChanged)));
        public Double ShortDuration
        {
            get { return (Double)GetValue(ShortDurationProperty); }
            set { SetValue(ShortDurationProperty, value); }
        }
        /// <summary>
        /// HasCut, HasReverse, HasAutoPlay and HasPingPong share OnOptionChanged, which recomputes
        /// the whole option state instead of handling just the property that changed.
        /// </summary>
        public static readonly DependencyProperty HasCutProperty = DependencyProperty.Register("HasCut", typeof(Boolean), typeof(DurationComboControl), new UIPropertyMetadata(false, OnOptionChanged));
        public Boolean HasCut
        {
            get { return (Boolean)GetValue(HasCutProperty); }
            set { SetValue(HasCutProperty, value); }
        }

        /// <summary>
        /// Passed to the timecode converter as the frame rate, so the frame part of each label
        /// depends on it.
        /// </summary>
        public static readonly DependencyProperty FrameRateProperty = DependencyProperty.Register("FrameRate", typeof(Double), typeof(DurationComboControl), new UIPropertyMetadata(29.97D, new PropertyChangedCallback(OnPropertyChanged)));
        public double FrameRate
        {
            get { return (double)GetValue(FrameRateProperty); }
            set { SetValue(FrameRateProperty, value); }
        }

        public static readonly DependencyProperty HasReverseProperty = DependencyProperty.Register("HasReverse", typeof(Boolean), typeof(DurationComboControl), new UIPropertyMetadata(false, OnOptionChanged));
        public Boolean HasReverse
        {
            get { return (Boolean)GetValue(HasReverseProperty); }
            set { SetValue(HasReverseProperty, value); }
        }
        public static readonly DependencyProperty IsReversedProperty = DependencyProperty.Register("IsReversed", typeof(Boolean), typeof(DurationComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(DP_IsReversedChange)));
        public Boolean IsReversed
        {
            get { return (Boolean)GetValue(IsReversedProperty); }
            set { SetValue(IsReversedProperty, value); }
        }
        /// <summary>
        /// WPF calls this only when the effective value actually changes, so setting the same value
        /// again raises no ReversedChanged.
        /// </summary>
        private static void DP_IsReversedChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as DurationComboControl;
            if (s != null && s.ReversedChanged != null)
                s.ReversedChanged(d, new EventArgs());
        }
        public event EventHandler ReversedChanged;

        public static readonly DependencyProperty HasAutoPlayProperty = DependencyProperty.Register("HasAutoPlay", typeof(Boolean), typeof(DurationComboControl), new UIPropertyMetadata(false, OnOptionChanged));
        public Boolean HasAutoPlay
        {
            get { return (Boolean)GetValue(HasAutoPlayProperty); }
            set { SetValue(HasAutoPlayProperty, value); }
        }
        public static readonly DependencyProperty IsAutoPlayProperty = DependencyProperty.Register("IsAutoPlay", typeof(Boolean), typeof(DurationComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(DP_IsAutoPlayChange)));
        public Boolean IsAutoPlay
        {
            get { return (Boolean)GetValue(IsAutoPlayProperty); }
            set { SetValue(IsAutoPlayProperty, value); }
        }
        /// <summary>
        /// Same relay pattern as DP_IsReversedChange; the sender passed on is the control itself.
        /// </summary>
        private static void DP_IsAutoPlayChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as DurationComboControl;
            if (s != null && s.AutoPlayChanged != null)
                s.AutoPlayChanged(d, new EventArgs());
        }
        public event EventHandler AutoPlayChanged;

        public static readonly DependencyProperty HasPingPongProperty = DependencyProperty.Register("HasPingPong", typeof(Boolean), typeof(DurationComboControl), new UIPropertyMetadata(false, OnOptionChanged));
        public Boolean HasPingPong
        {
            get { return (Boolean)GetValue(HasPingPongProperty); }
            set { SetValue(HasPingPongProperty, value); }
        }
        public static readonly DependencyProperty IsPingPongProperty = DependencyProperty.Register("IsPingPong", typeof(Boolean), typeof(DurationComboControl), new UIPropertyMetadata(false, new PropertyChangedCallback(DP_IsPingPongChange)));
        public Boolean IsPingPong
        {
            get { return (Boolean)GetValue(IsPingPongProperty); }
            set { SetValue(IsPingPongProperty, value); }
        }
        private static void DP_IsPingPongChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as DurationComboControl;
            if (s != null && s.PingPongChanged != null)
                s.PingPongChanged(d, new EventArgs());
        }
        public event EventHandler PingPongChanged;

        /// <summary>
        /// Set by OnOptionChanged to true when at least one of HasReverse, HasPingPong or
        /// HasAutoPlay is on.
        /// </summary>
        public static readonly DependencyProperty EnableSeparatorProperty = DependencyProperty.Register("EnableSeparator", typeof(Boolean), typeof(DurationComboControl), new UIPropertyMetadata(false));
        public Boolean EnableSeparator
        {
            get { return (Boolean)GetValue(EnableSeparatorProperty); }
            set { SetValue(EnableSeparatorProperty, value); }
        }

        /// <summary>
        /// The three text properties are outputs of OnPropertyChanged and keep the "00.00" default
        /// until it first runs, at the latest on first load.
        /// </summary>
        public static readonly DependencyProperty LongTextProperty = DependencyProperty.Register("LongText", typeof(String), typeof(DurationComboControl), new UIPropertyMetadata("00.00"));
        public String LongText
        {
            get { return (String)GetValue(LongTextProperty); }
            set { SetValue(LongTextProperty, value); }
        }
        public static readonly DependencyProperty MediumTextProperty = DependencyProperty.Register("MediumText", typeof(String), typeof(DurationComboControl), new UIPropertyMetadata("00.00"));
        public String MediumText
        {
            get { return (String)GetValue(MediumTextProperty); }
            set { SetValue(MediumTextProperty, value); }
        }
        public static readonly DependencyProperty ShortTextProperty = DependencyProperty.Register("ShortText", typeof(String), typeof(DurationComboControl), new UIPropertyMetadata("00.00"));
        public String ShortText
        {
            get { return (String)GetValue(ShortTextProperty); }
            set { SetValue(ShortTextProperty, value); }
        }

        public static readonly DependencyProperty ContentAlignmentProperty = DependencyProperty.Register("ContentAlignment", typeof(HorizontalAlignment), typeof(DurationComboControl), new UIPropertyMetadata(HorizontalAlignment.Center));
        public HorizontalAlignment ContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(ContentAlignmentProperty); }
            set { SetValue(ContentAlignmentProperty, value); }
        }


        /// <summary>
        /// Keeps OnLoaded from rebuilding the labels more than once, since Loaded can fire again
        /// when the control is re-added to the visual tree.
        /// </summary>
        bool m_initialized = false;
        public DurationComboControl()
        {
            this.InitializeComponent();

            // Setup the 0 transition value to look cleaner in the menu
            if (this.HasCut)
            {
                var customCodes = new Dictionary<double, string>();
                customCodes.Add(0, "CUT");
                HeaderTransitionSpeedSlider.TimeCodeOverrides = customCodes;
            }

            // Copies DisplaySeconds before re-raising, so TimeChanged subscribers read the updated
            // value.
            HeaderTransitionSpeedSlider.TimeChanged += new EventHandler<TimeDisplayChangedEventArgs>((ss, ee) =>
            {
                this.DisplaySeconds = HeaderTransitionSpeedSlider.DisplaySeconds;

                if (this.TimeChanged != null)
                    this.TimeChanged(this, ee);
            });
        }

        /// <summary>
        /// Carries a preset name; the names depend on the caller: OnSpeedClicked sends "slow",
        /// "medium", "fast" or "cut", while SetRate and NextPresetSpeed send "long", "medium",
        /// "short" or "cut".
        /// </summary>
        public event EventHandler<RatePresetChangedEventArgs> RatePresetSelected;

        /// <summary>
        /// Menu click handler that finds the preset by the clicked MenuItem's Name; a sender that
        /// is not a MenuItem, or any other name, changes nothing and raises no event.
        /// </summary>
        public void OnSpeedClicked(Object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;

            if (mi == null)
                return;

            if (mi.Name == "LongItem")
            {
                this.Seconds = this.LongDuration;
                if (this.RatePresetSelected != null)
                    this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("slow"));
            }
            else if (mi.Name == "MediumItem")
            {
                this.Seconds = this.MediumDuration;
                if (this.RatePresetSelected != null)
                    this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("medium"));
            }
            else if (mi.Name == "ShortItem")
            {
                this.Seconds = this.ShortDuration;
                if (this.RatePresetSelected != null)
                    this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("fast"));
            }
            else if (mi.Name == "CutItem")
            {
                this.Seconds = 0;
                if (this.RatePresetSelected != null)
                    this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("cut"));
            }
        }

        /// <summary>
        /// Dependency property callbacks do not fire for default values, so this one-time call
        /// builds the labels from the defaults or from values set before load.
        /// </summary>
        private void OnLoaded(object sender, EventArgs e)
        {
            if (!m_initialized)
            {
                m_initialized = true;
                // The empty event args are never read by OnPropertyChanged, which works only from
                // the control's current property values.
                OnPropertyChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        /// <summary>
        /// Matches case-insensitively through ToLower, and "zero" is accepted as a synonym for
        /// "cut"; unknown strings are ignored, and a null string throws a NullReferenceException at
        /// the first ToLower.
        /// </summary>
        public void SetRate(string newRate)
        {
            if (newRate.ToLower() == "long")
            {
                this.Seconds = this.LongDuration;
                if (this.RatePresetSelected != null)
                    this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("long"));
            }
            else if (newRate.ToLower() == "medium")
            {
                this.Seconds = this.MediumDuration;
                if (this.RatePresetSelected != null)
                    this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("medium"));
            }
            else if (newRate.ToLower() == "short")
            {
                this.Seconds = this.ShortDuration;
                if (this.RatePresetSelected != null)
                    this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("short"));
            }
            else if (newRate.ToLower() == "cut" || newRate.ToLower() == "zero")
            {
                this.Seconds = 0;
                if (this.RatePresetSelected != null)
                    this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("cut"));
            }
        }

        /// <summary>
        /// Steps long → medium → short → cut (only when HasCut) → long; from cut, or from any value
        /// matching no preset, it goes to long.
        /// </summary>
        public void NextPresetSpeed()
        {
            // Uses exact double equality, so Seconds must hold exactly a preset value, as the
            // setters in this class assign it, to advance from it. If two presets are equal, the
            // earlier branch wins.
            if(this.Seconds == this.LongDuration)
            {
                this.Seconds = this.MediumDuration;
                if (this.RatePresetSelected != null)
                    this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("medium"));
            }
            else if (this.Seconds == this.MediumDuration)
            {
                this.Seconds = this.ShortDuration;
                if (this.RatePresetSelected != null)
                    this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("short"));
            }
            else if (this.Seconds == this.ShortDuration)
            {
                if (this.HasCut)
                {
                    this.Seconds = 0;
                    if (this.RatePresetSelected != null)
                        this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("cut"));
                }
                else
                {
                    this.Seconds = this.LongDuration;
                    if (this.RatePresetSelected != null)
                        this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("long"));
                }
            }
            else
            {
                this.Seconds = this.LongDuration;
                if (this.RatePresetSelected != null)
                    this.RatePresetSelected.Invoke(this, new RatePresetChangedEventArgs("long"));
            }
        }

        /// <summary>
        /// Rebuilds the whole option state from the current flags, so the order in which HasCut and
        /// the other flags are set does not matter.
        /// </summary>
        private static void OnOptionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var s = sender as DurationComboControl;

            if (s == null)
                return;

            // CutItem is a menu item from the XAML; hiding it removes the cut choice from the
            // menu, although SetRate("cut") still sets Seconds to 0.
            s.CutItem.Visibility = (s.HasCut) ? Visibility.Visible : Visibility.Collapsed;

            s.EnableSeparator = (s.HasReverse || s.HasPingPong || s.HasAutoPlay);

            if (s.HasCut)
            {
                var customCodes = new Dictionary<double, string>();
                customCodes.Add(0, "CUT");
                s.HeaderTransitionSpeedSlider.TimeCodeOverrides = customCodes;
            }
            else
            {
                // Set empty Dictionary to fix the 0 value from disabled transition.
                s.HeaderTransitionSpeedSlider.TimeCodeOverrides = new Dictionary<double, string>();
            }
        }

        /// <summary>
        /// Rebuilds all three labels. For example, with LongDuration 2, DisplayMultiplier 1.5 and
        /// FrameRate 29.97, the long label is built from 3 seconds of timecode, trimmed according
        /// to Maximum.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var s = sender as DurationComboControl;

            if (s == null)
                return;

            var multiplier = s.DisplayMultiplier;
            var fps = s.FrameRate;

            // TrimTimeString blanks the dropped fields to spaces, and TrimStart removes those
            // leading spaces to leave the shortened label.
            s.LongText = TrimTimeString(s.Maximum, Framework.UI.TimeCodeUtilities.ConvertSecondsToString(s.LongDuration * multiplier, fps)).TrimStart(new char[] { ' ' });
            s.MediumText = TrimTimeString(s.Maximum, Framework.UI.TimeCodeUtilities.ConvertSecondsToString(s.MediumDuration * multiplier, fps)).TrimStart(new char[] { ' ' });
            s.ShortText = TrimTimeString(s.Maximum, Framework.UI.TimeCodeUtilities.ConvertSecondsToString(s.ShortDuration * multiplier, fps)).TrimStart(new char[] { ' ' });
        }

        /// <summary>
        /// Blanks leading timecode fields by replacing digits and separators with spaces until
        /// maxLength digits are gone, then also blanks the separator that follows them. For
        /// example, with Maximum 10, "00:00:01:15" becomes "      01:15".
        /// </summary>
        private static String TrimTimeString(Double maxValue, String timecodeString)
        {
            var sb = new StringBuilder(timecodeString);

            var maxLength = 0;

            // 0 < Maximum < 60 drops four digits, 60 ≤ Maximum < 3600 drops two, and Maximum ≤ 0
            // or ≥ 3600 drops none, so the string is returned unchanged.
            if (maxValue < 60 && maxValue > 0)
                maxLength = 4;
            else if (maxValue < 3600 && maxValue > 0)
                maxLength = 2;

            while (maxLength > 0)
            {
                var i = 0;

                // Find the first number in the string
                while (sb[i] < '0' || sb[i] > '9')
                    ++i;

                var c = sb[i];
                // Only digits count toward maxLength; separators and spaces met along the way are
                // blanked without being counted.
                while ((c == ' ' || c == ':' || c == '.' || (c >= '0' && c <= '9')) && maxLength > 0)
                {
                    sb[i] = ' ';
                    if (c >= '0' && c <= '9')
                        maxLength--;

                    c = sb[++i];
                }

                // After the last counted digit, a separator directly following it is blanked too,
                // so the label does not start with ':' or '.'. For example, with Maximum 100,
                // "00:01:30:00" becomes "01:30:00" rather than ":01:30:00".
                if (c == ':' || c == '.')
                    sb[i] = ' ';
            }

            return sb.ToString();
        }
    }
}
