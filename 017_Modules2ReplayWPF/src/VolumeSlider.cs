using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Controls.Primitives;

using Framework.UI;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// TextSlider that displays the volume of its value in decibels, with "dB" appended to the text
    /// </summary>
    public class VolumeSlider : TextSlider
    {
        /// <summary>
        /// Gets the string that's displayed based on current value
        /// </summary>
        protected override string GetUpdatedText()
        {
            if (false == IsValidValue(Value))
                return string.Empty;

            // Casting truncates toward zero, so -3.7 shows "-3 dB" while Value keeps the fraction.
            return string.Format("{0} dB", (int)Value);
        }

        /// <summary>
        /// Gets the updated value when text changes - used to extract the Value from the text
        /// </summary>
        protected override double GetUpdatedValue()
        {
            double value = Value;

            string[] words = Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Only the first word is parsed, so "-6 dB" gives -6; blank text keeps the current
            // Value; a parse failure returns Value.
            if (words.Length > 0 && !double.TryParse(words[0], NumberStyles.Float, null, out value))
                return Value;

            // Clip the new percentage based on minimum and maximum
            if (value < Minimum)
                value = Minimum;
            else if (value > Maximum)
                value = Maximum;

            return value;
        }
    }
}
