/*
 * Shows Seconds as a time code in parentheses, converted with FrameRate, and can parse edited text
 * back into Seconds. Changes to Seconds, FrameRate, Minimum and Maximum all run one static
 * callback that redraws through UpdateDisplay. MinimizeDisplayedDigits has no callback, so
 * toggling it takes effect only at the next redraw. UpdateSeconds goes the other way: it parses
 * Text, clamps the value to Minimum and Maximum, stores it, redraws and then raises
 * TimeCodeUpdated.
 */
namespace Modules2.Replay.WPF
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Text;

    public class TimeCodeTextBlock : TextBlock
    {
        //--------------------------------------------------
        // Properties
        //--------------------------------------------------
        #region Properties

        public double Seconds
        {
            get { return (double)GetValue(SecondsProperty); }
            set { SetValue(SecondsProperty, value); }
        }
        public double FrameRate
        {
            get { return (double)GetValue(FrameRateProperty); }
            set { SetValue(FrameRateProperty, value); }
        }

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
        public bool MinimizeDisplayedDigits
        {
            get { return (bool)GetValue(MinimizeDisplayedDigitsProperty); }
            set { SetValue(MinimizeDisplayedDigitsProperty, value); }
        }
        #endregion

        //--------------------------------------------------
        // Dependency Properties
        //--------------------------------------------------
        #region DependencyProperties
        
        public static readonly DependencyProperty SecondsProperty;
        public static readonly DependencyProperty FrameRateProperty;

        public static readonly DependencyProperty MinimumProperty;
        public static readonly DependencyProperty MaximumProperty;
        public static readonly DependencyProperty MinimizeDisplayedDigitsProperty;
        #endregion

        //--------------------------------------------------
        // Static Constructor
        //--------------------------------------------------
        #region StaticConstructor

        static TimeCodeTextBlock()
        {
            // Seconds and FrameRate both default to 0, and with FrameRate 0 UpdateDisplay draws
            // nothing, so a frame rate must be set before any time code appears.
            PropertyMetadata metaSeconds = new FrameworkPropertyMetadata(0.0, PropertyChangedCallBack);
            SecondsProperty = DependencyProperty.Register(
                                                "Seconds", 
                                                typeof(double), 
                                                typeof(TimeCodeTextBlock), 
                                                metaSeconds);

            PropertyMetadata metaFrameRate = new FrameworkPropertyMetadata(0.0, PropertyChangedCallBack);
            FrameRateProperty = DependencyProperty.Register(
                                                "FrameRate", 
                                                typeof(double), 
                                                typeof(TimeCodeTextBlock), 
                                                metaFrameRate);

            
            
            // Minimum defaults to double.MinValue and Maximum to double.MaxValue, so UpdateSeconds
            // clamps nothing and UpdateDisplay trims no digits until real bounds are set.
            PropertyMetadata metaMinimum = new FrameworkPropertyMetadata(
                                                    double.MinValue, 
                                                    PropertyChangedCallBack);
            MinimumProperty = DependencyProperty.Register(
                                        "Minimum", 
                                        typeof(double), 
                                        typeof(TimeCodeTextBlock), 
                                        metaMinimum);
            
            PropertyMetadata metaMaximum = new FrameworkPropertyMetadata(
                                                    double.MaxValue, 
                                                    PropertyChangedCallBack);
            MaximumProperty = DependencyProperty.Register(
                                        "Maximum", 
                                        typeof(double), 
                                        typeof(TimeCodeTextBlock), 
                                        metaMaximum);

            // Registered without the redraw callback; changing only this flag leaves the current
            // Text as it is.
            PropertyMetadata metaMinimizeDisplay = new FrameworkPropertyMetadata(false);
            MinimizeDisplayedDigitsProperty = DependencyProperty.Register(
                                                        "MinimizeDisplayedDigits",
                                                        typeof(bool),
                                                        typeof(TimeCodeTextBlock),
                                                        metaMinimizeDisplay);
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Raised at the end of every UpdateSeconds call, after Seconds and Text hold the parsed
        /// value, even when the value did not change.
        /// </summary>
        public event EventHandler TimeCodeUpdated;
        #endregion

        //--------------------------------------------------
        // Event Handlers
        //--------------------------------------------------
        #region EventHandlers
        private static void PropertyChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // Guards the cast because the callback is static and shared by all four redrawing
            // properties.
            TimeCodeTextBlock textBlock = sender as TimeCodeTextBlock;

            if (textBlock == null)
                return;

            textBlock.UpdateDisplay();
        }
        #endregion

        //--------------------------------------------------
        // Public Methods
        //--------------------------------------------------
        #region PublicMethods
        public void UpdateDisplay()
        {
            // Leaves Text untouched rather than converting with a zero or negative frame rate.
            if (FrameRate <= 0)
                return;

            if (!MinimizeDisplayedDigits)
            {
                this.Text = Framework.UI.TimeCodeUtilities.ConvertSecondsToString(Seconds, FrameRate).Trim();
            }
            else
            {
                StringBuilder builder = new StringBuilder(
                    Framework.UI.TimeCodeUtilities.ConvertSecondsToString(Seconds, FrameRate));

                int numDigits = 0;

                // Picks how many leading digits to blank from the range of Maximum. A Maximum of
                // 45 gives 4 and 600 gives 2. A Maximum of 0, below 0, or 3600 and above gives 0,
                // so the string is only trimmed.
                if ((Maximum < 60) && (Maximum > 0) && (MinimizeDisplayedDigits))
                    numDigits = 4;
                else if ((Maximum < 3600) && (Maximum > 0) && (MinimizeDisplayedDigits))
                    numDigits = 2;

                // Blanks the first numDigits digits, together with any spaces, colons or dots
                // between them, scanning from the first digit. For a string such as 00:00:12:05
                // with numDigits 4, the inner loop blanks 0, 0, colon, 0, 0 and stops on the next
                // colon with numDigits at 0. That colon is then blanked too, leaving 12:05 after
                // Trim.
                while (numDigits > 0)
                {
                    int index = 0;
                    char currentChar = builder[index];

                    // Skips any leading characters that are not digits, including blanks written
                    // by an earlier pass of the outer loop.
                    while (!(currentChar >= '0' && currentChar <= '9'))
                    {
                        index++;
                        currentChar = builder[index];
                    }

                    while (((currentChar >= '0' && currentChar <= '9') ||
                            (currentChar == ' ') ||
                            (currentChar == ':') ||
                            (currentChar == '.')) &&
                            (numDigits > 0))
                    {
                        builder[index] = ' ';

                        if (currentChar >= '0' && currentChar <= '9')
                            numDigits--;

                        index++;
                        currentChar = builder[index];
                    }

                    // Removes the separator right after the last blanked digit, so the shortened
                    // text does not start with it.
                    if ((currentChar == ':') ||
                        (currentChar == '.'))
                    {
                        builder[index] = ' ';
                    }
                }

                // Trim drops the leading blanks left by the digit removal.
                this.Text = builder.ToString().Trim();
            }

            // Both branches end here, so every drawn value is wrapped in one pair of parentheses.
            this.Text = "(" + this.Text + ")";
        }

        public void UpdateSeconds()
        {
            // Parses the displayed text with the current frame rate; the current Seconds is passed
            // as the converter's third argument.
            double timeSeconds = Framework.UI.TimeCodeUtilities.ConvertStringToSeconds(this.Text, FrameRate, this.Seconds);
            
            // Clamp time between min and max.
            if (timeSeconds < Minimum)
                timeSeconds = Minimum;
            else if (timeSeconds > Maximum)
                timeSeconds = Maximum;
                    
            // Setting Seconds redraws the text through the property callback only when it changes,
            // so the display is redrawn here too and the edited text is replaced by its normalised
            // form before listeners are told.
            Seconds = timeSeconds;
            UpdateDisplay();

            if (TimeCodeUpdated != null)
                TimeCodeUpdated(this, new EventArgs());
        }
        #endregion
    }
}
