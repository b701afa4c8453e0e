/*
 * Shows a time value held in seconds as timecode text in a WPF user control, with a proportional
 * bar, mouse-drag scrubbing, a popup text box for typed entry, warning colours near the maximum
 * and an optional flashing storyboard. A change to Seconds, its bounds, the multipliers, the frame
 * rate or several display settings funnels through SecondsChangedCallBack into UpdateTCD, which
 * picks a brush band, sizes the bar and calls GenerateOutputString, which formats the text and
 * writes it through SetText. Displays added with AddSlave get IsSlave set, skip their own updates,
 * and take their text and brushes from the master. UpdateTCD does nothing until UserControl_Loaded
 * has loaded the brush resources for this display or one of its slaves. Two static flags are
 * shared by every instance.
 */
using Components.UI.Config;
using Framework.Platform;
using Framework.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Components.UI.Controls
{
    /// <summary>
    /// Interaction logic for TimeCodeDisplay.xaml
    /// </summary>
    public partial class TimeCodeDisplay : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Records which warning band's brush is applied, so UpdateTCD reassigns colours only when
        /// the band changes. Slaves copy the master's value.
        /// </summary>
        private TimecodeBrush _TimecodeBrush = TimecodeBrush.None;
        public TimecodeBrush TimecodeBrush
        {
            get { return _TimecodeBrush; }
            private set { _TimecodeBrush = value; }
        }

        #region SlaveList
        /// <summary>
        /// Displays that mirror this one. Filled by AddSlave. UpdateTCD pushes brushes to every
        /// entry and GenerateOutputString pushes text to every entry.
        /// </summary>
        private List<TimeCodeDisplay> m_SlaveList = new List<TimeCodeDisplay>();
        #endregion

        #region DependencyProperties
        // Using a DependencyProperty as the backing store for MouseSensitivity.  This enables animation, styling, binding, etc...
        public static DependencyProperty MouseSensitivityProperty;
        /// <summary>
        /// Most of these fields are assigned in the static constructor, not in initialisers, so
        /// each is null until that constructor has run.
        /// </summary>
        public static DependencyProperty FrameRateProperty;
        public static DependencyProperty SecondsProperty;                                                    // This property is bound to the string output.  All calcs have been done (i.e. multipler etc)
        public static DependencyProperty OutputStringProperty;
        public static DependencyProperty MaximumProperty;
        public static DependencyProperty MinimumProperty;
        public static DependencyProperty IsCountdownProperty;
        public static DependencyProperty CanCountdownProperty;                               // Whether countdown is locked or not.
        public static DependencyProperty HasSliderProperty;

        public static DependencyProperty TrimWhiteSpaceProperty;                             // Default is false
        public static DependencyProperty CanScrubProperty;                                   // Default is true

        public static DependencyProperty WarningColorEnabledProperty;
        public static DependencyProperty IsWarningColorOnProperty;
        public static DependencyProperty DisplayOnlyProperty;
        public static DependencyProperty CountsUpFromMinimumProperty;
        public static DependencyProperty AlwaysDisplaysFullTimeCodeProperty;
        public static DependencyProperty IsSlaveProperty;
        public static DependencyProperty AllowsTextEntryProperty;
        public static DependencyProperty UsePlaylistDurationProperty;
        public static DependencyProperty FlashDisplayProperty;

        public static readonly DependencyProperty CurrentForegroundColorProperty =
            DependencyProperty.Register("CurrentForegroundColor", typeof(Brush), typeof(TimeCodeDisplay),
                                        new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(231, 231, 231)),
                                                               CurrentForegroundColorChanged));

        public static DependencyProperty HasContextMenuProperty;

        /// <summary>
        /// Set only by GenerateOutputString: true when a positive frame rate produced text or an
        /// override matched.
        /// </summary>
        public static readonly DependencyProperty IsTimeValidProperty =
            DependencyProperty.Register("IsTimeValid", typeof(bool), typeof(TimeCodeDisplay), new PropertyMetadata(false));

        public static readonly DependencyProperty AllowTextSpeedProperty =
            DependencyProperty.Register("AllowTextSpeed", typeof(bool), typeof(TimeCodeDisplay), new UIPropertyMetadata(false));

        public static DependencyProperty DisplayMultiplierProperty;                         // Adjusts the time by dividing the time by this number (ie. modified for clock where 1 frame clock tick counts as 2 frames)
        public static DependencyProperty WarningMultiplierProperty;                            // Changes the color to warning based

        /// <summary>
        /// The default Dictionary in this metadata is a single object, shared by every instance
        /// that does not assign its own. Keys are matched exactly against the raw Seconds value,
        /// before countdown, offset or multiplier are applied.
        /// </summary>
        public static readonly DependencyProperty TimeCodeOverridesProperty =
            DependencyProperty.Register("TimeCodeOverrides", typeof(Dictionary<double, string>), typeof(TimeCodeDisplay),
                                        new UIPropertyMetadata(new Dictionary<double, string>()));
        // Using a DependencyProperty as the backing store for FSize.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FSizeProperty =
            DependencyProperty.Register("FSize", typeof(int), typeof(TimeCodeDisplay), new UIPropertyMetadata(11));
        #endregion

        #region Properties
        /// <summary>
        /// Read-back of the validity flag. IsTimeValidChanged is raised only when
        /// GenerateOutputString flips it.
        /// </summary>
        public bool IsTimeValid
        {
            get { return (bool)GetValue(IsTimeValidProperty); }
            set { SetValue(IsTimeValidProperty, value); }
        }

        /// <summary>
        /// When true, TheTextBox_LostKeyboardFocus maps the single letters s, m and f to fixed
        /// strings before parsing.
        /// </summary>
        public bool AllowTextSpeed
        {
            get { return (bool)GetValue(AllowTextSpeedProperty); }
            set { SetValue(AllowTextSpeedProperty, value); }
        }

        // Temporary string used when escape is pressed
        private string m_EscapeString;

        // Where the mouse was last seen while pressed
        private Point? m_mouseDownLocation;
        /// <summary>
        /// True from StartDragging until StopDragging.
        /// </summary>
        private bool m_isDragging;
        /// <summary>
        /// Set once brush resources are loaded and cleared by Cleanup. IsThisOrAnySlaveLoaded reads
        /// it to decide whether UpdateTCD may run.
        /// </summary>
        private bool m_Loaded;
        #endregion

        #region Static members
        /// <summary>
        /// Shared by every instance. OnMouseButtonDown flips it on each middle-button press.
        /// </summary>
        private static bool ms_AreAllCountingDown = true;
        /// <summary>
        /// Shared starting value, copied into UsePlaylistDuration by every new instance's
        /// constructor.
        /// </summary>
        private static bool ms_DoAllUsePlaylistDuration = true;

        /// <summary>
        /// Lets GenerateOutputString show a fixed string in place of computed timecode for exact
        /// Seconds values.
        /// </summary>
        public Dictionary<double, string> TimeCodeOverrides
        {
            get { return (Dictionary<double, string>)GetValue(TimeCodeOverridesProperty); }
            set { SetValue(TimeCodeOverridesProperty, value); }
        }

        // Static Constructor
        static TimeCodeDisplay()
        {
            // Maximum, Minimum, DisplayMultiplier and WarningMultiplier all use
            // SecondsChangedCallBack. Moving a bound therefore re-clamps Seconds and redraws the
            // text and bar.
            PropertyMetadata maxPM = new PropertyMetadata(Double.MaxValue, SecondsChangedCallBack);
            MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(TimeCodeDisplay), maxPM);

            PropertyMetadata minPM = new PropertyMetadata(0.0, SecondsChangedCallBack);
            MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(TimeCodeDisplay), minPM);

            // No callback: OnMouseMove reads MouseSensitivity on each drag step.
            PropertyMetadata mousePM = new PropertyMetadata(5.0);
            MouseSensitivityProperty = DependencyProperty.Register("MouseSensitivity", typeof(double), typeof(TimeCodeDisplay), mousePM);

            // The default of -1 makes GenerateOutputString produce empty text with IsTimeValid
            // false until a positive rate is set. A later change to the rate calls ForceUpdate.
            PropertyMetadata frPM = new PropertyMetadata(-1.0, FrameRateChangedCallBack);
            FrameRateProperty = DependencyProperty.Register("FrameRate", typeof(double), typeof(TimeCodeDisplay), frPM);

            // CoerceSeconds clamps every value written to Seconds, and SecondsChangedCallBack then
            // redraws.
            PropertyMetadata secondsPM = new PropertyMetadata(0.0d, SecondsChangedCallBack, CoerceSeconds);
            SecondsProperty = DependencyProperty.Register("Seconds", typeof(double), typeof(TimeCodeDisplay), secondsPM);

            PropertyMetadata outputPM = new PropertyMetadata("");
            OutputStringProperty = DependencyProperty.Register("OutputString", typeof(string), typeof(TimeCodeDisplay), outputPM);

            // IsCountdown, WarningColorEnabled, UsePlaylistDuration and IsWarningColorOn are
            // routed through OnSettingsChanged, which reruns the whole Seconds update.
            PropertyMetadata countdownPM = new PropertyMetadata(true, OnSettingsChanged);
            IsCountdownProperty = DependencyProperty.Register("IsCountdown", typeof(bool), typeof(TimeCodeDisplay), countdownPM);

            PropertyMetadata warningPM = new PropertyMetadata(true, OnSettingsChanged);
            WarningColorEnabledProperty = DependencyProperty.Register("WarningColorEnabled", typeof(bool), typeof(TimeCodeDisplay), warningPM);

            PropertyMetadata multPM = new PropertyMetadata(true, OnSettingsChanged); // for consistency
            UsePlaylistDurationProperty = DependencyProperty.Register("UsePlaylistDuration", typeof(bool), typeof(TimeCodeDisplay), multPM);

            PropertyMetadata sliderPM = new PropertyMetadata(true);
            HasSliderProperty = DependencyProperty.Register("HasSlider", typeof(bool), typeof(TimeCodeDisplay), sliderPM);

            PropertyMetadata trimPM = new PropertyMetadata(false);
            TrimWhiteSpaceProperty = DependencyProperty.Register("TrimWhiteSpace", typeof(bool), typeof(TimeCodeDisplay), trimPM);

            PropertyMetadata autoPM = new PropertyMetadata(true);
            CanScrubProperty = DependencyProperty.Register("CanScrub", typeof(bool), typeof(TimeCodeDisplay), autoPM);

            // Defaults to false, so countdown display is off even though IsCountdown defaults to
            // true. GenerateOutputString needs both flags.
            PropertyMetadata canCountPM = new PropertyMetadata(false);
            CanCountdownProperty = DependencyProperty.Register("CanCountdown", typeof(bool), typeof(TimeCodeDisplay), canCountPM);

            PropertyMetadata displayOnlyPM = new PropertyMetadata(false);
            DisplayOnlyProperty = DependencyProperty.Register("DisplayOnly", typeof(bool), typeof(TimeCodeDisplay), displayOnlyPM);

            PropertyMetadata isWarningPM = new PropertyMetadata(false, OnSettingsChanged);
            IsWarningColorOnProperty = DependencyProperty.Register("IsWarningColorOn", typeof(bool), typeof(TimeCodeDisplay), isWarningPM);

            PropertyMetadata countsUpPM = new PropertyMetadata(false);
            CountsUpFromMinimumProperty = DependencyProperty.Register("CountsUpFromMinimum", typeof(bool), typeof(TimeCodeDisplay), countsUpPM);

            // Defaults to true, which turns off the leading-digit hiding in GenerateOutputString.
            PropertyMetadata alwaysPM = new PropertyMetadata(true);
            AlwaysDisplaysFullTimeCodeProperty = DependencyProperty.Register("AlwaysDisplaysFullTimeCode", typeof(bool), typeof(TimeCodeDisplay), alwaysPM);

            PropertyMetadata slavePM = new PropertyMetadata(false);
            IsSlaveProperty = DependencyProperty.Register("IsSlave", typeof(bool), typeof(TimeCodeDisplay), slavePM);

            PropertyMetadata textPM = new PropertyMetadata(true);
            AllowsTextEntryProperty = DependencyProperty.Register("AllowsTextEntry", typeof(bool), typeof(TimeCodeDisplay), textPM);

            // Starts or stops the storyboard found in the constructor.
            PropertyMetadata flashPM = new PropertyMetadata(false, FlashChangedCallBack);
            FlashDisplayProperty = DependencyProperty.Register("FlashDisplay", typeof(bool), typeof(TimeCodeDisplay), flashPM);


            PropertyMetadata contextPM = new PropertyMetadata(false);
            HasContextMenuProperty = DependencyProperty.Register("HasContextMenu", typeof(bool), typeof(TimeCodeDisplay), contextPM);

            // A multiplier of 1 leaves displayed and stored seconds equal.
            PropertyMetadata display = new PropertyMetadata(1d, SecondsChangedCallBack);
            DisplayMultiplierProperty = DependencyProperty.Register("DisplayMultiplier", typeof(double), typeof(TimeCodeDisplay), display);

            PropertyMetadata warning = new PropertyMetadata(1d, SecondsChangedCallBack);
            WarningMultiplierProperty = DependencyProperty.Register("WarningMultiplier", typeof(double), typeof(TimeCodeDisplay), warning);
        }
        #endregion

        #region Constructors
        // Initialize timecode control
        public TimeCodeDisplay()
        {
            // Runs before InitializeComponent. Any callback it raises hits UpdateTCD while
            // m_Loaded is false and there are no slaves, so UpdateTCD returns at once.
            UsePlaylistDuration = ms_DoAllUsePlaylistDuration;
            // initialize screen component
            InitializeComponent();

            // Wire up some events
            this.LostMouseCapture += new MouseEventHandler(OnLostMouseCapture);
            // The two capture handlers keep MouseCaptureHandler in step with this control's mouse
            // capture. OnMouseMove uses that registration to tell the pre-drag phase from the
            // dragging phase.
            this.GotMouseCapture += new MouseEventHandler(OnGotMouseCapture);
            // Hiding the control while it holds capture ends the drag.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnIsVisibleChanged);

            // The as cast leaves FlashStoryboard null when the resource is missing or is not a
            // Storyboard.
            FlashStoryboard = this.TheStaticTextBox.TryFindResource("TimeCodeDisplay_Pulse_Storyboard") as Storyboard;
        }
        #endregion
        // brushes to use for the text of the timecode UI
        private Brush m_tenBrush;
        /// <summary>
        /// These brush fields are filled from resources in UserControl_Loaded and nulled by
        /// Cleanup. When the master's brush is null, a slave falls back to its own.
        /// </summary>
        private Brush m_fiveBrush;
        private Brush m_normalBrush;

        // [properties] ///////////////////////////////////////////////////////
        [Category("ZennoNia")]
        [Description("Should this only be used for display?  Prevents control from greying out when not HitTestVisible")]
        public bool DisplayOnly
        {
            // Blocks double-click, button-down and button-up handling, and clears the cursor in
            // OnMouseEnter.
            get { return (bool)GetValue(DisplayOnlyProperty); }
            set { SetValue(DisplayOnlyProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Minimum value of timecode in seconds")]
        public double Minimum
        {
            // Stored in displayed units. CalculatedMinimum divides it by DisplayMultiplier before
            // use.
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Maximum value of timecode in seconds")]
        public double Maximum
        {
            // Stored in displayed units. The default of Double.MaxValue leaves Seconds unbounded
            // above.
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Mouse Sensitivity normally between 1.0 and 10.0")]
        public double MouseSensitivity
        {
            get { return (double)GetValue(MouseSensitivityProperty); }
            set { SetValue(MouseSensitivityProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Set the FrameRate to convert to the proper timecode")]
        public double FrameRate
        {
            get { return (double)GetValue(FrameRateProperty); }
            set { SetValue(FrameRateProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Set the current time in seconds.")]
        public double Seconds
        {
            get { return (double)GetValue(SecondsProperty); }
            set
            {
                // The stored value is clamped by CoerceSeconds and is in internal units, which
                // DisplayMultiplier scales for display.
                SetValue(SecondsProperty, value);
            }
        }

        [Category("ZennoNia")]
        [Description("Time Displayed.")]
        public string OutputString
        {
            get { return (string)GetValue(OutputStringProperty); }
            // Written only through SetText, which compares before assigning.
            set { SetValue(OutputStringProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Should this have a textslider?")]
        public bool HasSlider
        {
            // Controls the bar width update in UpdateTCD and, with no bar, collapses it at load.
            // It also disables the context menu.
            get { return (bool)GetValue(HasSliderProperty); }
            set { SetValue(HasSliderProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Is whitespace trimmed to center the text?")]
        public bool TrimWhiteSpace
        {
            // Trimming removes the leading blanks left by digit hiding in GenerateOutputString.
            get { return (bool)GetValue(TrimWhiteSpaceProperty); }
            set { SetValue(TrimWhiteSpaceProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Should this scrub-a-dub?")]
        public bool CanScrub
        {
            // Needed for drag scrubbing and for a left press to be recorded. It also picks the
            // horizontal-resize cursor over the I-beam.
            get { return (bool)GetValue(CanScrubProperty); }
            set { SetValue(CanScrubProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Can the user right click this control to make it countdown?")]
        public bool CanCountdown
        {
            get { return (bool)GetValue(CanCountdownProperty); }
            set { SetValue(CanCountdownProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Should we start counting up at 0:00 from the minimum?")]
        public bool CountsUpFromMinimum
        {
            // When set and countdown is off, the text shows Seconds minus CalculatedMinimum, and
            // typed entry adds the minimum back.
            get { return (bool)GetValue(CountsUpFromMinimumProperty); }
            set { SetValue(CountsUpFromMinimumProperty, value); }
        }

        public bool AlwaysDisplaysFullTimeCode
        {
            get { return (bool)GetValue(AlwaysDisplaysFullTimeCodeProperty); }
            set { SetValue(AlwaysDisplaysFullTimeCodeProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Is this TimecodeDisplay a Slave of another?  If true, will ignore SecondsChanged")]
        public bool IsSlave
        {
            // While true, SecondsChangedCallBack and GenerateOutputString return early, so the
            // master's SetText calls supply the text.
            get { return (bool)GetValue(IsSlaveProperty); }
            set { SetValue(IsSlaveProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Does this TimecodeDisplay allow entering timecode with the keyboard?")]
        public bool AllowsTextEntry
        {
            // Gates double-click restore and opening the entry popup on a left click.
            get { return (bool)GetValue(AllowsTextEntryProperty); }
            set { SetValue(AllowsTextEntryProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Is the time display flashing? If true, flashing animation is turned on.")]
        public bool FlashDisplay
        {
            get { return (bool)GetValue(FlashDisplayProperty); }
            set { SetValue(FlashDisplayProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Linking font size")]
        public int FSize
        {
            get { return (int)GetValue(FSizeProperty); }
            set { SetValue(FSizeProperty, value); }
        }

        public bool HasContextMenu
        {
            get { return (bool)GetValue(HasContextMenuProperty); }
            set { SetValue(HasContextMenuProperty, value); }
        }

        public bool IsCountdown
        {
            get { return (bool)GetValue(IsCountdownProperty); }
            set { SetValue(IsCountdownProperty, value); }
        }

        public bool IsWarningColorOn
        {
            get { return (bool)GetValue(IsWarningColorOnProperty); }
            set { SetValue(IsWarningColorOnProperty, value); }
        }

        public bool UsePlaylistDuration
        {
            get { return (bool)GetValue(UsePlaylistDurationProperty); }
            set { SetValue(UsePlaylistDurationProperty, value); }
        }

        public bool WarningColorEnabled
        {
            get { return (bool)GetValue(WarningColorEnabledProperty); }
            set { SetValue(WarningColorEnabledProperty, value); }
        }

        public Brush CurrentForegroundColor
        {
            get { return (Brush)GetValue(CurrentForegroundColorProperty); }
            // CurrentForegroundColorChanged copies this brush to the static text block.
            set { SetValue(CurrentForegroundColorProperty, value); }
        }

        public double DisplayMultiplier
        {
            get { return (double)GetValue(DisplayMultiplierProperty); }
            set { SetValue(DisplayMultiplierProperty, value); }
        }

        public double WarningMultiplier
        {
            get { return (double)GetValue(WarningMultiplierProperty); }
            set { SetValue(WarningMultiplierProperty, value); }
        }

        /// <summary>
        /// Plain CLR property, so SecondsChangedCallBack raises PropertyChanged for it after each
        /// update.
        /// </summary>
        public double DisplaySeconds
        {
            get
            {
                return (double)GetValue(DisplayMultiplierProperty) * (double)GetValue(SecondsProperty);
            }
        }

        /// <summary>
        /// Converts Maximum into internal units. For example, a Maximum of 120 with
        /// DisplayMultiplier 2 gives 60, which shows as 120 once GenerateOutputString multiplies
        /// back. A zero multiplier leaves Maximum unchanged.
        /// </summary>
        public double CalculatedMaximum
        {
            get
            {
                if (DisplayMultiplier != 0)
                    return Maximum / DisplayMultiplier;
                else
                    return Maximum;

            }
        }

        /// <summary>
        /// Same conversion for Minimum. Both the coercion and the drag and text-entry clamps use
        /// these values, not the raw bounds.
        /// </summary>
        public double CalculatedMinimum
        {
            get
            {
                if (DisplayMultiplier != 0)
                    return Minimum / DisplayMultiplier;
                else
                    return Minimum;

            }
        }

        // [public interface] /////////////////////////////////////////////////
        // Helps with animations (don't change state if we are dragging the control)
        public bool GetIsDragging()
        {
            // Lets callers skip state changes while a drag is in progress.
            return m_isDragging;
        }

        public void ForceUpdate()
        {
            // The empty event args are never read by SecondsChangedCallBack. This reruns coercion,
            // brush selection, bar sizing and text generation for the current value.
            SecondsChangedCallBack(this, new DependencyPropertyChangedEventArgs());

        }

        private void UpdateFlashState()
        {
            if (FlashDisplay)
            {
                // Starting it as controllable is what allows Stop(this) below to halt it.
                FlashStoryboard.Begin(this, true);
            }
            else
            {
                FlashStoryboard.Stop(this);
            }
        }

        // [event delegation/notification]
        // our public event
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised only when GenerateOutputString changes IsTimeValid.
        /// </summary>
        public event EventHandler IsTimeValidChanged;
        /// <summary>
        /// Raised when the text of this display or any slave changed, or when the brush band
        /// changed.
        /// </summary>
        public event EventHandler<TimeDisplayChangedEventArgs> TimeChanged;
        /// <summary>
        /// Raised after a shift double-click or plain double-click, at the end of each drag, and
        /// after typed entry is committed.
        /// </summary>
        public event EventHandler TimeSetByUser;

        // translates adapts events to make it easier to use
        protected void NotifyPropertyChanged(string property)
        {
            // Notify the world
            if (PropertyChanged != null)
            {
                // Raised here only for DisplaySeconds, which has no dependency property of its
                // own.
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Casts the sender and delegates to UpdateFlashState.
        /// </summary>
        private static void FlashChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            ((TimeCodeDisplay)sender).UpdateFlashState();
        }

        /// <summary>
        /// Assigned once in the constructor from TheStaticTextBox's resources.
        /// </summary>
        private Storyboard FlashStoryboard = null;

        #region privateFunctions
        // Set the GenerateOutputString property 
        private void GenerateOutputString(double seconds, bool forceChange)
        {
            // Stays empty when the frame rate is not positive or the value is Double.MaxValue, so
            // the display blanks.
            String temp = "";

            // A slave receives its text from the master's loop at the end of this method.
            if (IsSlave == true)
            {
                return;
            }

            bool newTimeValid = false;

            // A positive frame rate is required both for formatting and for the result to count as
            // valid.
            if ((FrameRate > 0) && (seconds != Double.MaxValue))
            {
                // An exact key match bypasses countdown, offset, multiplier and digit hiding.
                // TrimWhiteSpace still applies afterwards.
                if (TimeCodeOverrides != null && TimeCodeOverrides.Count > 0 && TimeCodeOverrides.ContainsKey(seconds))
                {
                    temp = TimeCodeOverrides[seconds];
                    newTimeValid = true;
                }
                else
                {
                    // Countdown is used only when both IsCountdown and CanCountdown are true.
                    bool tempBool = (IsCountdown && CanCountdown);

                    double tempSeconds = 0;
                    if (tempBool)
                    {
                        // Shows time remaining. For example, CalculatedMaximum 90 and seconds 30
                        // give 60.
                        tempSeconds = CalculatedMaximum - seconds;
                    }
                    else if (CountsUpFromMinimum )
                    {
                        // Shows time elapsed since the minimum. For example, CalculatedMinimum 10
                        // and seconds 25 give 15.
                        tempSeconds = seconds - CalculatedMinimum;
                    }
                    else
                    {
                        tempSeconds = seconds;
                    }

                    // Do the multiply
                    tempSeconds *= DisplayMultiplier;

                    // The offset is computed in internal units and scaled by DisplayMultiplier
                    // just before formatting. For example, 15 with multiplier 2 is formatted as
                    // 30.
                    StringBuilder temp2 = new StringBuilder(TimeCodeUtilities.ConvertSecondsToString(tempSeconds, FrameRate));

                    // Number of leading digits to hide when the maximum is short enough
                    int digitsToHide = 0;
                    // Under 60 internal seconds, four leading digits are blanked; under 3600, two.
                    // Both need a positive maximum and AlwaysDisplaysFullTimeCode off. For
                    // example, a CalculatedMaximum of 45 hides four digits.
                    if (CalculatedMaximum < 60.0 && CalculatedMaximum > 0 && !AlwaysDisplaysFullTimeCode)
                    {
                        digitsToHide = 4;   // hide hours and minutes
                    }
                    else if (CalculatedMaximum < 60.0 * 60.0 && CalculatedMaximum > 0 && !AlwaysDisplaysFullTimeCode)
                    {
                        digitsToHide = 2;   // hide hours
                    }

                    // Each pass scans from the start to the first digit still shown, then blanks
                    // digits, spaces and separators, counting only digits. It then blanks the
                    // separator that follows. For an input such as 01:02:03 with four to hide, the
                    // result is six blanks followed by 03, so the string keeps its length.
                    while (digitsToHide > 0)
                    {
                        // skip to the first digit still shown
                        int i = 0;
                        char ch = temp2[i];
                        while (ch < '0' || ch > '9')
                        {
                            i++;
                            ch = temp2[i];
                        }

                        // blank digits and separators until enough digits are hidden
                        while (digitsToHide > 0 && ((ch >= '0' && ch <= '9') || ch == ' ' || ch == ':' || ch == '.'))
                        {
                            temp2[i] = ' ';
                            if (ch >= '0' && ch <= '9')
                            {
                                digitsToHide--;
                            }
                            i++;
                            ch = temp2[i];
                        }

                        // blank the separator that follows the hidden part
                        if (ch == ':' || ch == '.')
                        {
                            temp2[i] = ' ';
                        }
                    }

                    if (tempBool)
                    {
                        // The first character is dropped and replaced with a minus, so the
                        // countdown text stays the same width.
                        temp = "-" + temp2.ToString().Substring(1);
                    }
                    else
                    {
                        temp = temp2.ToString();
                    }
                    newTimeValid = true;
                }
            }
            else
            {
                temp = "";
            }

            // The event is raised only on an actual flip, not on every redraw.
            if (newTimeValid != IsTimeValid)
            {
                IsTimeValid = newTimeValid;
                if (IsTimeValidChanged != null)
                {
                    IsTimeValidChanged(this, System.EventArgs.Empty);
                }
            }

            // Trimming comes after the validity check and before SetText, so the master and every
            // slave get the same trimmed string.
            if (TrimWhiteSpace)
            {
                temp = temp.Trim();
            }

            // SetText is called before the || in the loop, so each slave is updated even after one
            // change has made stringChanged true. With the operands swapped, short-circuiting
            // would skip later slaves.
            bool stringChanged = SetText(temp);
            foreach (TimeCodeDisplay tcdslave in m_SlaveList)
            {
                stringChanged = tcdslave.SetText(temp) || stringChanged;
            }

            // forceChange comes from UpdateTCD when the brush band changed, so listeners hear a
            // colour change even when the text is identical.
            if ((stringChanged || forceChange) && TimeChanged != null)
            {
                var args = new TimeDisplayChangedEventArgs(temp);
                TimeChanged(this, args);
            }
        }

        // Coerce Seconds into bounds
        private static object CoerceSeconds(DependencyObject d, object value)
        {
            // Clamps to the bounds in internal units. The maximum is checked first, so when the
            // minimum exceeds the maximum the minimum wins. For example, minimum 10, maximum 5 and
            // value 7 give 5, then 10.
            TimeCodeDisplay t = (TimeCodeDisplay)d;
            double temp = (double)value;

            if (temp > t.CalculatedMaximum)
                temp = t.CalculatedMaximum;
            if (temp < t.CalculatedMinimum)
                temp = t.CalculatedMinimum;
            return temp;
        }


        // When the Seconds Property changes, update the OutputString to the ConvertSecondsToString value
        private static void SecondsChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // Serves Seconds and also the bounds and multipliers, which is why Seconds is coerced
            // again here: moving a bound must pull the value inside.
            TimeCodeDisplay t = (TimeCodeDisplay)sender;
            t.CoerceValue(SecondsProperty);

            // Double.MinValue marks that no value has been seen yet. The first value seen is kept
            // for shift double-click to restore.
            if (t.m_DefaultValue == Double.MinValue)
                t.m_DefaultValue = t.Seconds;

            // Slaves stop here and are redrawn through their master.
            if (t.IsSlave == true)
                return;

            // The argument is the already-coerced value, not the value passed in the event args.
            UpdateTCD(t, t.Seconds);

            t.NotifyPropertyChanged("DisplaySeconds");

        }

        private static void CurrentForegroundColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            TimeCodeDisplay tcd = (TimeCodeDisplay)sender;
            // The foreground is set on the text block directly rather than bound.
            tcd.TheStaticTextBox.Foreground = tcd.CurrentForegroundColor;
        }

        bool IsThisOrAnySlaveLoaded()
        {
            // The check recurses through slaves of slaves, so a master that is not loaded still
            // updates when any display it drives has loaded.
            if (m_Loaded)
                return true;
            else
            {
                foreach (TimeCodeDisplay slave in m_SlaveList)
                {
                    if (slave.IsThisOrAnySlaveLoaded())
                        return true;
                }
            }
            return false;
        }

        // The guts of updating the time code display.
        private static void UpdateTCD(TimeCodeDisplay tcd, double seconds)
        {
            // Before any display in the chain has loaded, the brushes are still null, so nothing
            // is drawn.
            if (tcd.IsThisOrAnySlaveLoaded() == false)
                return;
            // IF WarningColor is on, check to see if it is time to change the color
            // from normal to warning

            bool BlahBlahBlahBlah = (tcd.IsWarningColorOn == true && tcd.WarningColorEnabled == true);

            // Both thresholds scale with WarningMultiplier and are compared with the time left,
            // CalculatedMaximum minus Seconds. With multiplier 1 and maximum 60, seconds 52 leave
            // 8 (ten-band) and seconds 57 leave 3 (five-band). A multiplier of 2 moves the
            // thresholds to 20 and 10.
            double ten = 10.0 * tcd.WarningMultiplier;
            double five = 5.0 * tcd.WarningMultiplier;

            // Here this flag means the brush band changed. It is passed on as forceChange so
            // TimeChanged fires.
            bool stringChanged = false;

            // Warning colours need both IsWarningColorOn and WarningColorEnabled. Otherwise the
            // normal brush is used.
            if (BlahBlahBlahBlah)
            {
                // if the time to go is between ten and five seconds, use the ten seconds color
                if (tcd.CalculatedMaximum - tcd.Seconds <= ten && tcd.CalculatedMaximum - tcd.Seconds > five)
                {
                    // Reassigning only on a band change, or when no foreground is set yet, avoids
                    // resetting the brush on every tick.
                    if (tcd._TimecodeBrush != TimecodeBrush.TenBrush || tcd.CurrentForegroundColor == null)
                    {
                        tcd._TimecodeBrush = TimecodeBrush.TenBrush;
                        tcd.CurrentForegroundColor = tcd.m_tenBrush;

                        foreach (TimeCodeDisplay slave in tcd.m_SlaveList)
                        {
                            // A slave falls back to its own loaded brush when the master's is
                            // still null.
                            slave.CurrentForegroundColor = tcd.m_tenBrush ?? slave.m_tenBrush;
                            slave._TimecodeBrush = TimecodeBrush.TenBrush;
                        }
                        stringChanged = true;
                    }

                }
                // if the time to go is five seconds or less, use the five seconds color
                else if (tcd.CalculatedMaximum - tcd.Seconds <= five)
                {
                    // The five-band covers every remaining time at or below five, including
                    // negative values when Seconds passes the maximum.
                    if (tcd._TimecodeBrush != TimecodeBrush.FiveBrush || tcd.CurrentForegroundColor == null)
                    {
                        tcd._TimecodeBrush = TimecodeBrush.FiveBrush;
                        tcd.CurrentForegroundColor = tcd.m_fiveBrush;

                        foreach (TimeCodeDisplay slave in tcd.m_SlaveList)
                        {
                            slave.CurrentForegroundColor = tcd.m_fiveBrush ?? slave.m_fiveBrush;
                            slave._TimecodeBrush = TimecodeBrush.FiveBrush;
                        }
                        stringChanged = true;
                    }

                }
                else
                {
                    // More than ten remaining uses the normal brush.
                    if (tcd._TimecodeBrush != TimecodeBrush.NormalBrush || tcd.CurrentForegroundColor == null)
                    {
                        tcd._TimecodeBrush = TimecodeBrush.NormalBrush;

                        tcd.CurrentForegroundColor = tcd.m_normalBrush;

                        foreach (TimeCodeDisplay slave in tcd.m_SlaveList)
                        {
                            slave.CurrentForegroundColor = tcd.m_normalBrush ?? slave.m_normalBrush;
                            slave._TimecodeBrush = TimecodeBrush.NormalBrush;

                        }
                        stringChanged = true;
                    }
                }
            }
            else
            {
                // The same normal-brush assignment is made when warnings are off, so turning
                // warnings off restores the normal colour.
                if (tcd._TimecodeBrush != TimecodeBrush.NormalBrush || tcd.CurrentForegroundColor == null)
                {
                    tcd._TimecodeBrush = TimecodeBrush.NormalBrush;

                    tcd.CurrentForegroundColor = tcd.m_normalBrush;

                    foreach (TimeCodeDisplay slave in tcd.m_SlaveList)
                    {
                        slave.CurrentForegroundColor = tcd.m_normalBrush ?? slave.m_normalBrush;
                        slave._TimecodeBrush = TimecodeBrush.NormalBrush;
                    }
                    stringChanged = true;
                }
            }

            // The bar fills rectangle1's width in proportion to Seconds over CalculatedMaximum.
            // For example, width 200, seconds 30 and maximum 120 give 50. It is empty for a
            // non-positive maximum or negative seconds, and full beyond the maximum.
            if (tcd.HasSlider)
            {
                // Maximum less than zero or seconds less than 0 
                if ((tcd.CalculatedMaximum <= 0) || tcd.Seconds < 0)
                    tcd.rectangle2.Width = 0;
                // Maximum Greater Than zero, and (seconds > max)......
                else if (tcd.Seconds > tcd.CalculatedMaximum && tcd.CalculatedMaximum >= 0)
                    tcd.rectangle2.Width = tcd.rectangle1.ActualWidth;

                else
                    tcd.rectangle2.Width = tcd.rectangle1.ActualWidth * (tcd.Seconds / tcd.CalculatedMaximum);
            }

            // end update slider position

            tcd.GenerateOutputString(seconds, stringChanged);


            // forces the popup control to close if it is open
            if (tcd.ThePopup.IsOpen == true)
            {
                // Any update, including one from outside, closes an open entry popup.
                tcd.ThePopup.IsOpen = false;
            }
        }

        // If the frame rate changes, calculate the new OutputString
        private static void FrameRateChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            TimeCodeDisplay t = (TimeCodeDisplay)sender;
            // The rate changes the formatting and validity, so the full update is rerun.
            t.ForceUpdate();
        }

        #endregion

        // [event delegation] /////////////////////////////////////////////////
        public System.Windows.Controls.TextBlock GetTextBox()
        {
            // Returns the read-only text block, not the entry text box.
            return (TheStaticTextBox);
        }

        // Motion events
        // Handling mouse enter
        // Changing Cursor according to property
        public void OnMouseEnter(
          object sender
        , MouseEventArgs e)
        {
            // No cursor is shown when the control cannot be hit or is display-only.
            if (IsHitTestVisible == false || DisplayOnly == true)
            {
                Cursor = null;
                return;
            }

            if (CanScrub == true)
            {
                // Scrubbing takes priority, so a control that allows both shows the resize cursor.
                Cursor = Cursors.SizeWE;
            }
            else if (AllowsTextEntry == true)
            {
                Cursor = Cursors.IBeam;
            }
        }

        public void OnMouseDoubleClick(
          object sender
        , MouseEventArgs e)
        {
            // Both the restore and the TimeSetByUser event are skipped when text entry is off.
            if (DisplayOnly == true || AllowsTextEntry == false)
            {
                return;
            }

            // Shift restores the first value this display saw. Without Shift, only TimeSetByUser
            // is raised.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                // restore value we started with   
                Seconds = m_DefaultValue;
            }

            if (TimeSetByUser != null)
                TimeSetByUser(this, new EventArgs());
        }


        /// <summary>
        /// fires when the MouseCapture is released
        /// </summary>
        /// <param name="sender">Mouse Device that changed capture</param>
        /// <param name="e">Mouse Event Argument</param>
        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            // Clearing the registration lets OnMouseMove fall back to its pre-drag branch.
            MouseCaptureHandler.SetCapturedElement(null);

        }

        /// <summary>
        /// fires when the element receives the MouseCapture
        /// </summary>
        /// <param name="sender">Mouse Device that recieved capture</param>
        /// <param name="e">Mouse Event Argument</param>
        private void OnGotMouseCapture(object sender, MouseEventArgs e)
        {
            // Capture taken while the entry popup is open is not registered, so it cannot start
            // scrubbing.
            if (ThePopup.IsOpen == false)
            {
                MouseCaptureHandler.SetCapturedElement(this);
            }

        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a display that is both hidden and registered as captured ends its drag here.
            if (IsVisible == false && MouseCaptureHandler.GetCapturedElement() == this)
            {
                StopDragging();
            }

        }

        /// <summary>
        /// CaptureMouse raises GotMouseCapture, which registers this control. The dragging branch
        /// of OnMouseMove depends on that registration.
        /// </summary>
        private void StartDragging(Point location)
        {
            m_mouseDownLocation = location;
            CaptureMouse();
            m_isDragging = true;
        }

        private void StopDragging()
        {
            // The direction visuals are reset before capture is released. The as casts would leave
            // null when a named element is absent.
            FrameworkElement fe = this.FindName("DefaultVisual") as FrameworkElement;
            fe.Visibility = Visibility.Visible;
            FrameworkElement feBack = this.FindName("BackVisual") as FrameworkElement;
            feBack.Visibility = Visibility.Collapsed;
            FrameworkElement feForward = this.FindName("ForwardVisual") as FrameworkElement;
            feForward.Visibility = Visibility.Collapsed;

            m_mouseDownLocation = null;
            // Releasing capture raises LostMouseCapture, which clears the registration.
            ReleaseMouseCapture();
            m_isDragging = false;

            // finalize last locations
            if (TimeSetByUser != null)
                TimeSetByUser(this, new EventArgs());
        }

        /// <summary>
        /// Only the display holding capture reacts. Others let the leave event pass.
        /// </summary>
        public virtual void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // stop if we are running
            if (MouseCaptureHandler.GetCapturedElement() == this)
            {
                StopDragging();

                // prevent mouse leave propagation
                e.Handled = true;
            }
        }

        // Handling left mouse button up
        public void OnMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            // StopDragging() should have been triggered by the lostmousecapture event, but that is maybe not always possible
            if (DisplayOnly)
            {
                return;
            }
            // A release while captured ends a drag. Otherwise a plain click without Shift opens
            // the entry popup and focuses its text box.
            if (MouseCaptureHandler.GetCapturedElement() == this)
            {
                StopDragging();
            }
            else
            {
                if (AllowsTextEntry && !ThePopup.IsOpen && !(Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
                {
                    // Show TextBox for editing
                    ThePopup.IsOpen = true;
                    TheTextBox.Focus();
                }
            }
        }

        // load stuff when the control is loaded
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped in the designer, where the brush resources may not resolve.
            if (DesignerProperties.GetIsInDesignMode(this) == true)
                return;

            // Find our resources for later use
            if (m_Loaded == false)
            {
                // FindResource throws when a key is missing, so these three resources must be
                // reachable from the control.
                m_tenBrush = (Brush)FindResource("10SecsLeftBrush");
                m_fiveBrush = (Brush)FindResource("5SecsLeftBrush");
                m_normalBrush = (Brush)FindResource("NormalTimecodeBrush");
                // If this TimeCodeDisplay does not have the slider, no need to show it.
                if (!HasSlider)
                {
                    // Without a bar, its fill is zeroed and its track made transparent.
                    rectangle2.Width = 0;
                    rectangle1.Opacity = 0;
                }

                // Set once, so later Loaded events skip the lookups and only refresh.
                m_Loaded = true;
            }

            // Update the time code display
            ForceUpdate();
        }

        /// <summary>
        /// Clearing m_Loaded stops UpdateTCD for this display until the next Loaded event reloads
        /// the brushes.
        /// </summary>
        public void Cleanup()
        {
            m_tenBrush = null;
            m_fiveBrush = null;
            m_normalBrush = null;
            m_Loaded = false;
        }

        // load stuff when the control is unloaded
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Cleanup runs only once the control has no parent. An unload that leaves the parent
            // set keeps the brushes.
            if (Parent == null)
            {
                Cleanup();
            }
        }

        // Handling mouse left button down
        public void OnMouseButtonDown(object sender, MouseEventArgs e)
        {
            // Display-only controls ignore presses entirely.
            if (DisplayOnly)
            {
                return;
            }

            // if it is a left button down and we are not CanScrub than return.    This eliminates the middle mouse button
            if ((e.LeftButton == MouseButtonState.Pressed) && !CanScrub)
            {
                // A left press without scrubbing is dropped before any position is recorded.
                return;
            }

            // If this is a middle mouse button, then do the countdown toggle
            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                // The middle button flips the static flag shared by all instances rather than
                // anything on this display.
                ms_AreAllCountingDown = !ms_AreAllCountingDown;
                e.Handled = true;
            }
            else
            {
                // This recorded point is what OnMouseMove measures the 3-pixel drag threshold
                // against.
                m_mouseDownLocation = e.GetPosition(TheTimeCodeDisplay);
            }

            e.Handled = true;
        }
        /// <summary>
        /// Double.MinValue is the sentinel SecondsChangedCallBack checks before storing the first
        /// value.
        /// </summary>
        private double m_DefaultValue = Double.MinValue;
        // Handling mouse motion
        public virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            // this if is seperate because it only gets called on the first mouse move after a press
            if (MouseCaptureHandler.GetCapturedElement() == null && e.LeftButton == MouseButtonState.Pressed && m_mouseDownLocation != null)
            {
                // if we are drawing a marquee, then allow us to continue
                Point mouseMove = e.GetPosition(TheTimeCodeDisplay);
                // This first branch runs only before capture, while the left button is held after
                // a recorded press.
                Point mouseDown = (Point)m_mouseDownLocation;

                // Reduce the motion sensitivity (lower to 3 from 5) so
                // that the mousedown + up dosen't always trigger the drag
                // or at least only on purpose.
                if ((3 < System.Math.Abs(mouseDown.X - mouseMove.X))
                    || (3 < System.Math.Abs(mouseDown.Y - mouseMove.Y)))
                {
                    // Only start dragging the timecode's if we are suppose to.
                    // If not, the user can still type the value directly.
                    if ((CanScrub == true) && (TheTextBox.IsVisible == false))
                    {
                        // Dragging starts only with scrubbing allowed and no entry box showing.
                        // Otherwise the press is left for a click to open text entry.
                        StartDragging(e.GetPosition(TheTimeCodeDisplay));
                        return;
                    }
                }
            }

            // we are capturing the mouse, let's do some work!
            if (MouseCaptureHandler.GetCapturedElement() == this && e.LeftButton == MouseButtonState.Pressed && m_mouseDownLocation != null)
            {
                // tracks whether ctrl is being held
                bool ctrlPressed = (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift));
                // where the mouse is right now
                Point mouseMove = e.GetPosition(TheTimeCodeDisplay);
                // where the mouse has traveled since previos MouseMove
                double mouseMoveDelta = mouseMove.X - ((Point)m_mouseDownLocation).X;

                // Which direction is the mouse moving? 
                // -1 means visiblized back / less seconds
                if (mouseMoveDelta < 0)
                {
                    // If the mouseMoveDelta is less than zero, toggle the three visual display elements
                    FrameworkElement fe = this.FindName("DefaultVisual") as FrameworkElement;
                    // Leftward motion shows the back visual, rightward motion the forward visual.
                    // No motion leaves them unchanged.
                    fe.Visibility = Visibility.Collapsed;
                    FrameworkElement feBack = this.FindName("BackVisual") as FrameworkElement;
                    feBack.Visibility = Visibility.Visible;
                    FrameworkElement feForward = this.FindName("ForwardVisual") as FrameworkElement;
                    feForward.Visibility = Visibility.Collapsed;
                }
                // +1 means forward / more seconds
                else if (mouseMoveDelta > 0)
                {
                    FrameworkElement fe = this.FindName("DefaultVisual") as FrameworkElement;
                    fe.Visibility = Visibility.Collapsed;
                    FrameworkElement feBack = this.FindName("BackVisual") as FrameworkElement;
                    feBack.Visibility = Visibility.Collapsed;
                    FrameworkElement feForward = this.FindName("ForwardVisual") as FrameworkElement;
                    feForward.Visibility = Visibility.Visible;
                }

                // Initalize variables
                double secondsDelta = 0;
                // The delta is measured from the previous move event, not from the original press,
                // because the stored point is updated at the end of each step.
                double secondsPos = 0;

                // v6.0 behavior.  Scaling is based on the length of the bar
                // (which is based on its width) plus the MouseSensitivity Multiplier
                secondsDelta = mouseMoveDelta * MouseSensitivity / (this.ActualWidth * 5 * 60);
                // if ctrl is down we slow it down.
                if (ctrlPressed == true)
                {
                    secondsDelta = secondsDelta / 10;
                }

                // The step in seconds is delta × MouseSensitivity × 100 / (ActualWidth × 300). For
                // example, width 200, sensitivity 5 and a 12-pixel move give 0.1 seconds. Holding
                // Ctrl or Shift divides it by 10, giving 0.01.
                secondsPos = secondsDelta * 100;
                // Update time
                double newSeconds = Seconds + secondsPos;
                // round the second to integral frame time so selecting up will advance by a frame even if current timecode is in the middle of frame interval
                newSeconds = (long)(newSeconds * FrameRate + 0.5) / FrameRate;

                // Before this, the value is rounded to the nearest whole frame. For example, 10.03
                // at 25 fps becomes 251 / 25 = 10.04. The clamps then keep the rounded value
                // within bounds.
                if (newSeconds < CalculatedMinimum)
                {
                    newSeconds = CalculatedMinimum;
                }

                // The upper clamp is skipped for a negative maximum. The Seconds coercion still
                // applies afterwards.
                if (newSeconds > CalculatedMaximum && CalculatedMaximum >= 0)
                {
                    newSeconds = CalculatedMaximum;
                }

                Seconds = newSeconds;

                // When the control is no longer presented, the drag is ended here because capture
                // may have gone without a LostMouseCapture event.
                if (PresentationSource.FromVisual(this) == null)
                {
                    // Sometimes the MouseCapture is lost internally,  
                    // so we need to release our own references.  
                    // To determine this we check to ensure we are still rendering 
                    // to the screen.  If not we release everything.
                    StopDragging();
                    return;
                }

                // New mouse position now becomes "old" mouse position, prepare for next mouse move
                m_mouseDownLocation = e.GetPosition(TheTimeCodeDisplay);

            } // if mouse is being dragged
        }

        public bool SetText(string text)
        {
            // The return value tells GenerateOutputString whether this display's text changed.
            bool stringChanged = OutputString != text;
            if (stringChanged)
                OutputString = text;

            // While hidden, only OutputString is updated. OnVisibilityChanged copies it to the
            // text block once visible.
            if (this.IsVisible)
            {
                TheStaticTextBox.Text = text;
                if (TheTextBox.IsVisible)
                {
                    TheTextBox.Text = text;
                    // An open entry box is kept matched to the control's current size.
                    ThePopup.Width = this.ActualWidth;
                    ThePopup.Height = this.ActualHeight;
                }
            }

            return stringChanged;
        }

        // load stuff when the popup is opend
        private void ThePopup_Opened(object sender, EventArgs e)
        {
            TheTextBox.SelectAll();
            // The text at open time is kept so Escape or an empty entry can restore it.
            m_EscapeString = TheTextBox.Text;
        }

        private void ThePopup_Closed(object sender, EventArgs e)
        {
        }

        private void TheTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return, Escape and Tab all close the popup. Escape first puts back the text saved on
            // opening.
            if (e.Key == Key.Return || e.Key == Key.Escape || e.Key == Key.Return || e.Key == Key.Tab)
            {
                if (e.Key == Key.Escape)
                {
                    TheTextBox.Text = m_EscapeString;
                }

                // Close Popup
                ThePopup.IsOpen = false;
            }
        }

        private void TheTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            string str = ((TextBox)(sender)).Text;

            // Empty input puts back the saved text and applies nothing.
            if (str.Length <= 0)
            {
                TheTextBox.Text = m_EscapeString;
                return;
            }

            // The letter shortcuts are replaced by fixed strings before parsing.
            if (AllowTextSpeed)
            {
                if (str.ToLower() == "s")
                {
                    str = "2.00";
                }
                else if (str.ToLower() == "m")
                {
                    str = "1.00";
                }
                else if (str.ToLower() == "f")
                {
                    str = "0.15";
                }
            }

            // The countdown text carries a leading minus, which is stripped so the entry is read
            // as time remaining.
            if (IsCountdown && CanCountdown)
            {
                str = str.Replace("-", "");
            }


            // Counting up, relative text ("+1") and text that is no time code start from the
            // shown offset, since the minimum is added back below.
            double newSeconds = TimeCodeUtilities.ConvertStringToSeconds(str,
                                                                         FrameRate,
                                                                         (CountsUpFromMinimum && !(IsCountdown && CanCountdown)) ? Seconds - CalculatedMinimum : Seconds);
            // Converts displayed units back to internal ones. For example, 30 typed with
            // multiplier 2 stores 15. A zero or negative multiplier leaves the value as parsed.
            if (DisplayMultiplier > 0)
            {
                newSeconds /= DisplayMultiplier;
            }

            // Countdown entry is converted back from time remaining. For example, maximum 90 with
            // 60 entered stores 30. Counting up adds the minimum back instead.
            if (IsCountdown && CanCountdown)
            {
                newSeconds = CalculatedMaximum - newSeconds;
            }
            else if (CountsUpFromMinimum)
            {
                newSeconds += CalculatedMinimum;
            }

            if (newSeconds < CalculatedMinimum)
            {
                newSeconds = CalculatedMinimum;
            }

            // As in dragging, the upper clamp applies only to a non-negative maximum.
            if (newSeconds > CalculatedMaximum && CalculatedMaximum >= 0)
            {
                newSeconds = CalculatedMaximum;
            }
            // Writing an equal value would raise no change callback, so ForceUpdate redraws over
            // any edit the user made to the text.
            if (Seconds == newSeconds)
                ForceUpdate();
            else
                Seconds = newSeconds;

            if (TimeSetByUser != null)
                TimeSetByUser(this, new EventArgs());

            // The event is marked handled and the popup closed only after the value is committed.
            e.Handled = true;
            ThePopup.IsOpen = false;
        }

        // Settings have changed, so uppdate based on new setttings
        private static void OnSettingsChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any of these settings can change colour or text, so the whole Seconds update is
            // rerun.
            SecondsChangedCallBack(sender as TimeCodeDisplay, new DependencyPropertyChangedEventArgs());
        }

        // if we become visible again, reform our textblock w/ the last timecode string
        public void OnVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The value is read as a nullable bool, so anything other than true leaves the text
            // alone.
            bool? isVisable = e.NewValue as System.Nullable<bool>;

            if (isVisable == true)
            {
                // reform our text with the latest timecode string
                SetText(OutputString);
            }
        }

        private void OnMenuOpen(object sender, ContextMenuEventArgs e)
        {
            // The menu is enabled only when HasContextMenu is set, there is no bar, the control is
            // hit-testable and the menu has items.
            bool enable = !(!HasContextMenu || HasSlider || !IsHitTestVisible || TheContextMenu.Items.Count == 0);

            TheContextMenu.IsEnabled = enable;
        }

        public void AddSlave(TimeCodeDisplay slaveToAdd)
        {
            // IsSlave is set even when the display is already in the list. A duplicate is not
            // added twice.
            slaveToAdd.IsSlave = true;
            if (!m_SlaveList.Contains(slaveToAdd))
            {
                m_SlaveList.Add(slaveToAdd);
                // A new slave takes the master's current brush and band at once, and ForceUpdate
                // then pushes the current text.
                slaveToAdd.CurrentForegroundColor = CurrentForegroundColor;
                slaveToAdd._TimecodeBrush = _TimecodeBrush;
            }
            ForceUpdate();
        }
        public void RemoveSlave(TimeCodeDisplay slaveToAdd)
        {
            if (slaveToAdd != null)
            {
                // A null argument is ignored. A removed display keeps its last text until its own
                // Seconds changes.
                slaveToAdd.IsSlave = false;
                if (m_SlaveList.Contains(slaveToAdd))
                {
                    m_SlaveList.Remove(slaveToAdd);
                }
            }
        }
        public void ClearSlaves(TimeCodeDisplay slaveToAdd)
        {
            // Every slave is released and the list emptied. Their shown text and colours stay as
            // last set.
            foreach (TimeCodeDisplay slave in m_SlaveList)
            {
                slave.IsSlave = false;
            }
            m_SlaveList.Clear();
        }

    }

}
