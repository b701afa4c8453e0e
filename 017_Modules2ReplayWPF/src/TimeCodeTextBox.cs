using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Framework.UI;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// A TextBox that allows the user to set a timecode
    /// Allows a timecode string to be set in the format [-]hh:mm:ss.cc or verbose e.g., 3m4s, 1:15, 1:20s, 1:1:15s
    /// as well as plain seconds or frames (with appended 's' or 'f'
    /// </summary>
    public class TimeCodeTextBox : TextBox
    {
        /// <summary>
        /// Dependency property for the Seconds property
        /// </summary>
        public static readonly DependencyProperty SecondsProperty;

        /// <summary>
        /// Dependency property for the FrameRate property - timecodes need the frame rate to be able to figure out actual time
        /// </summary>
        public static readonly DependencyProperty FrameRateProperty;

        /// <summary>
        /// Dependency property for the Minimum property
        /// </summary>
        public static readonly DependencyProperty MinimumProperty;

        /// <summary>
        /// Dependency property for the Maximum property
        /// </summary>
        public static readonly DependencyProperty MaximumProperty;

        /// <summary>
        /// Dependency property for the MinimizeDisplayedDigits property; when set to true, this control
        /// will, from the left to the right, only display digits that are necessary plus the frame rate
        /// </summary>
        public static readonly DependencyProperty MinimizeDisplayedDigitsProperty;

        /// <summary>
        /// Event that is signaled when the time code has been updated by a user
        /// </summary>
        public event EventHandler TimeCodeUpdated;

        /// <summary>
        /// Static constructor for this class
        /// </summary>
        static TimeCodeTextBox()
        {
            // Create the property for the seconds that we work off of
            PropertyMetadata default_seconds = new FrameworkPropertyMetadata(
                0.0,
                PropertyChangedCallBack);
            // The frame rate, range and seconds all share one callback that redraws the text.
            SecondsProperty = DependencyProperty.Register(
                "Seconds",
                typeof(double),
                typeof(TimeCodeTextBox),
                default_seconds);

            // Create the property for the framerate, used for converting seconds into time
            PropertyMetadata default_frame_rate = new FrameworkPropertyMetadata(
                0.0,
                PropertyChangedCallBack);
            FrameRateProperty = DependencyProperty.Register(
                "FrameRate",
                typeof(double),
                typeof(TimeCodeTextBox),
                default_frame_rate);

            // Create the dependency property for the minimum value allowed for input
            PropertyMetadata default_minimum = new FrameworkPropertyMetadata(
                double.MinValue,
                PropertyChangedCallBack);
            MinimumProperty = DependencyProperty.Register(
                "Minimum",
                typeof(double),
                typeof(TimeCodeTextBox),
                default_minimum);

            // Create the dependency property for the maximum value allowed for input
            PropertyMetadata default_maximum = new FrameworkPropertyMetadata(
                double.MaxValue,
                PropertyChangedCallBack);
            MaximumProperty = DependencyProperty.Register(
                "Maximum",
                typeof(double),
                typeof(TimeCodeTextBox),
                default_maximum);

            // Create the property for the minimum digits property
            PropertyMetadata default_minimum_digits_displayed = new FrameworkPropertyMetadata(
                false);
            // Has no change callback, so toggling it alone does not redraw until another property
            // changes.
            MinimizeDisplayedDigitsProperty = DependencyProperty.Register(
                "MinimizeDisplayedDigits",
                typeof(bool),
                typeof(TimeCodeTextBox),
                default_minimum_digits_displayed);
        }

        /// <summary>
        /// Seconds is the value that we use to base all operations on - this is how the property should
        /// be set, the display will set these as Text changes
        /// </summary>
        public double Seconds
        {
            get { return (double)GetValue(SecondsProperty); }
            set { SetValue(SecondsProperty, value); }
        }

        /// <summary>
        /// Frame rate is needed to convert the current Seconds value into TimeCode text
        /// </summary>
        public double FrameRate
        {
            get { return (double)GetValue(FrameRateProperty); }
            set { SetValue(FrameRateProperty, value); }
        }

        /// <summary>
        /// Minimum allowed timecode
        /// </summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Maximum allowed timecode
        /// </summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Whether to display with all digits (false), or to compress time to display, based on the max value
        /// </summary>
        public bool MinimizeDisplayedDigits
        {
            get { return (bool)GetValue(MinimizeDisplayedDigitsProperty); }
            set { SetValue(MinimizeDisplayedDigitsProperty, value); }
        }

        /// <summary>
        /// Converts the current value in Seconds into Text
        /// </summary>
        public void UpdateDisplay()
        {
            // We have no way of making any conversion at all when the frame rate is invalid
            if (FrameRate <= 0.0)
                return;

            // If we're not blanking out some digits, don't bother with the rest of this
            if (false == MinimizeDisplayedDigits)
            {
                // Setting Text here does not call UpdateSeconds; the typed text is parsed only
                // when a caller runs UpdateSeconds.
                Text = TimeCodeUtilities.ConvertSecondsToString(Seconds, FrameRate);
                return;
            }

            // Get the time code
            StringBuilder time_code_string = new StringBuilder(TimeCodeUtilities.ConvertSecondsToString(Seconds, FrameRate));

            // This block of code blanks out some of the displayed digits based on the max time code value,
            // that way if we have a really big time code, we don't always have to show the leading tens of hour digits.
            // A maximum of zero or less means the number of digits displayed is not under our control
            int digits_to_mask = 0;
            // Same masking rule as TimeCodeSlider: under 60 blanks hours and minutes, under 3600
            // blanks hours; a Maximum of zero or less blanks nothing.
            if (Maximum < 60.0 && Maximum > 0.0 && MinimizeDisplayedDigits == true)
                digits_to_mask = 4; // need to mask off hours and minutes
            else if (Maximum < 3600.0 && Maximum > 0.0 && MinimizeDisplayedDigits == true)
                digits_to_mask = 2; // need to mask off hours

            while (digits_to_mask > 0)
            {
                // Find where the first digit occurance is
                int count = 0;
                char character = time_code_string[count];
                // Assumes a digit exists; a string with none would run past the end and throw.
                while (character < '0' || character > '9')
                    character = time_code_string[++count];

                // Mask off the digit characters, and the separators between them
                while (digits_to_mask > 0 &&
                    ((character >= '0' && character <= '9') || character == ' ' || character == ':' || character == '.'))
                {
                    time_code_string[count] = ' ';
                    if (character >= '0' && character <= '9')
                        digits_to_mask--;

                    character = time_code_string[++count];
                }

                // Mask off the separator following the masked digits
                if (character == ':' || character == '.')
                    time_code_string[count] = ' ';
            }

            // Set the text to the display
            Text = time_code_string.ToString().Trim();
        }

        /// <summary>
        /// Called when the user types - will try to update the Seconds value by that text
        /// </summary>
        public void UpdateSeconds()
        {
            // Try to compute a new seconds, may fail if the user input isn't correct in some way
            double new_seconds = TimeCodeUtilities.ConvertStringToSeconds(Text, FrameRate, Seconds);

            // Clip the value to the min and max allowed values
            if (new_seconds < Minimum)
                new_seconds = Minimum;
            else if (new_seconds > Maximum)
                new_seconds = Maximum;

            // Actually set the new value for seconds
            Seconds = new_seconds;
            UpdateDisplay();

            // The text has been redrawn from Seconds, so listeners see
            // the clipped, reformatted value.
            if (TimeCodeUpdated != null)
                TimeCodeUpdated(this, new EventArgs());
        }

        /// <summary>
        /// Callback for listening for when any of the dependency properties have changed - update the display at that point
        /// </summary>
        private static void PropertyChangedCallBack(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            TimeCodeTextBox time_code = sender as TimeCodeTextBox;
            if (time_code == null)
                return;

            time_code.UpdateDisplay();
        }
    }
}
