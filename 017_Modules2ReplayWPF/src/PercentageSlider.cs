using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Controls.Primitives;

using Framework.UI;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// TextSlider that displays its value as a percentage, with "%" appended to the text
    /// </summary>
    public class PercentageSlider : TextSlider
    {
        /// <summary>
        /// Gets the string that's displayed based on current value
        /// </summary>
        protected override string GetUpdatedText()
        {
            if (false == IsValidValue(Value))
                return string.Empty;

            // Casting truncates toward zero, so 49.9 shows "49%".
            return string.Format("{0}%", (int)Value);
        }

        /// <summary>
        /// Gets the updated value when text changes - used to extract the Value from the text
        /// </summary>
        protected override double GetUpdatedValue()
        {
            double value = Value;

            // Splitting on '%' too lets "50%" and "50 %" both parse as 50; blank text keeps the
            // current Value.
            string[] words = Text.Split(new char[] { ' ', '%' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && !double.TryParse(words[0], NumberStyles.Float, null, out value))
                return Value;

            // Clip the new value based on minimum and maximum
            if (value < Minimum)
                value = Minimum;
            else if (value > Maximum)
                value = Maximum;

            return value;
        }
    }
}
