using System;
using System.Text;
using System.Windows;

using Framework.UI;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Specialization of the TextSlider control that is represents values in time codes
    /// </summary>
    public class TimeCodeSlider : TextSlider
    {
        /// <summary>
        /// Dependency property for the framerate - time codes need to know this in order to get ...well, time when it changes
        /// </summary>
        public static readonly DependencyProperty FrameRateProperty;

        /// <summary>
        /// Bool that controls whether to display the entire timecode
        /// </summary>
        public static readonly DependencyProperty ShowFullTimeCodeProperty;

        /// <summary>
        /// Default string used when displaying a bad timecode
        /// </summary>
        static readonly string ms_DefaultTimeCodeText = "--:--:--:--";

        /// <summary>
        /// Default constructor
        /// </summary>
        public TimeCodeSlider() {}

        /// <summary>
        /// Static constructor for this class
        /// </summary>
        static TimeCodeSlider()
        {
            // Change the default text metadata
            PropertyMetadata default_string = new PropertyMetadata(ms_DefaultTimeCodeText);
            // Until a valid value and frame rate are set, the text is the placeholder.
            TextProperty.OverrideMetadata(typeof(TimeCodeSlider), default_string);

            // Create the time code dependency property
            PropertyMetadata time_code_prop = new PropertyMetadata(double.MinValue, OnFrameRateChanged);
            // Defaults to double.MinValue, which IsValidValue rejects, so the placeholder shows
            // until a frame rate is set.
            FrameRateProperty = DependencyProperty.Register(
                "FrameRate",
                typeof(double),
                typeof(TimeCodeSlider),
                time_code_prop);

            // Create the show full time code dependency property
            PropertyMetadata full_time_code_prop = new PropertyMetadata(true, OnShowFullTimeCodeChanged);
            ShowFullTimeCodeProperty = DependencyProperty.Register(
                "ShowFullTimeCode",
                typeof(bool),
                typeof(TimeCodeSlider),
                full_time_code_prop);
        }

        /// <summary>
        /// Rate defines the resolution of the time code (framerate)
        /// </summary>
        public double FrameRate
        {
            get { return (double)GetValue(FrameRateProperty); }
            set { SetValue(FrameRateProperty, value); }
        }

        /// <summary>
        /// Controls whether to display the entire timecode or to display units 
        /// that scale downwards depending on Maximum value.
        /// </summary>
        public bool ShowFullTimeCode
        {
            get { return (bool)GetValue(ShowFullTimeCodeProperty); }
            set { SetValue(ShowFullTimeCodeProperty, value); }
        }

        /// <summary>
        /// Gets the string that's displayed based on current value
        /// </summary>
        protected override string GetUpdatedText()
        {
            // An unset value or frame rate shows the placeholder instead of a converted timecode.
            if (false == IsValidValue(Value) || false == IsValidValue(FrameRate))
                return ms_DefaultTimeCodeText;

            // Get the time code
            StringBuilder time_code_string = new StringBuilder(TimeCodeUtilities.ConvertSecondsToString(Value, FrameRate));

            // This block of code blanks out some of the displayed digits based on the max time code value,
            // that way if we have a really big time code, we don't always have to show the leading tens of hour digits.
            // A maximum of zero or less means the number of digits displayed is not under our control
            int digits_to_mask = 0;
            // Under a minute, four digits (hours and minutes) are blanked; under an hour, two
            // (hours). A Maximum of zero or less, or ShowFullTimeCode, blanks nothing.
            if (Maximum < 60.0 && Maximum > 0.0 && ShowFullTimeCode == false)
                digits_to_mask = 4; // need to mask off hours and minutes
            else if (Maximum < 3600.0 && Maximum > 0.0 && ShowFullTimeCode == false)
                digits_to_mask = 2; // need to mask off hours

            // Blanked digits become spaces, which the later Trim removes, so "00:01:23:12" with
            // Maximum 90 shows as "01:23:12".
            while (digits_to_mask > 0)
            {
                // Find where the first digit occurance is
                int count = 0;
                char character = time_code_string[count];
                // Skips leading characters such as a sign; a string with no digits would run past
                // the end and throw.
                while (character < '0' || character > '9')
                    character = time_code_string[++count];

                // Mask off the digit characters, and the separators between them
                while (digits_to_mask > 0 &&
                    ((character >= '0' && character <= '9') || character == ' ' || character == ':' || character == '.'))
                {
                    time_code_string[count] = ' ';
                    if (character >= '0' && character <= '9')
                        digits_to_mask--;

                    // Reading past the last character throws, so the string needs more digits
                    // after the masked ones.
                    character = time_code_string[++count];
                }

                // Mask off the separator following the masked digits
                if (character == ':' || character == '.')
                    time_code_string[count] = ' ';
            }

            return time_code_string.ToString().Trim();
        }

        /// <summary>
        /// Updates the Value by the Text property
        /// </summary>
        protected override double GetUpdatedValue()
        {
            // Make our best effort in updating the value - could fail if the kind of text isn't what we're expecting, for example
            if (false == IsValidText(Text))
                return Value;

            // The current Value is passed as a fallback for the conversion.
            double new_seconds = TimeCodeUtilities.ConvertStringToSeconds(Text, FrameRate, Value);

            // Clip the new seconds bases on minimum and maximum
            if (new_seconds < Minimum)
                new_seconds = Minimum;
            else if (new_seconds > Maximum)
                new_seconds = Maximum;

            return new_seconds;
        }

        /// <summary>
        /// Checks that the text is a valid timecode (for example, it contains only digits, dashes and colons)
        /// </summary>
        protected override bool IsValidText(string text)
        {
            if (false == base.IsValidText(text))
                return false;

            for (int i = 0; i < text.Length; ++i)
            {
                // A sign is accepted only as the first character.
                if (i == 0 && (text[i] == '+' || text[i] == '-'))
                    continue;

                // Letters are rejected, so unit suffixes such as "s" or "f" are not accepted here.
                if (Char.IsDigit(text[i]) == false && text[i] != '.' && text[i] != ':' && text[i] != ' ')
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Callback that is called when the FrameRate property has changed - update our small and large step sizes
        /// </summary>
        private static void OnFrameRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimeCodeSlider slider = d as TimeCodeSlider;
            if (slider == null)
                return;

            // One drag step moves one frame, e.g. 1/30 ≈ 0.0333 s at 30 fps; a zero frame rate
            // gives infinite steps.
            slider.SmallChange = (1.0 / slider.FrameRate);
            slider.LargeChange = (1.0 / slider.FrameRate);
            // Text depends on the frame rate, so it is redrawn even though Value did not change.
            slider.UpdateText();
        }

        /// <summary>
        /// Callback that is called when the ShowFullTimeCode property has changed - update the displayed text
        /// </summary>
        private static void OnShowFullTimeCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimeCodeSlider slider = d as TimeCodeSlider;
            if (slider == null)
                return;

            slider.UpdateText();
        }
    }
}
