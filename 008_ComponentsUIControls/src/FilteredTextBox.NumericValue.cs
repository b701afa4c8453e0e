/*
 * Adds integer entry to the filtered text box: Value, bounded by MinValue and MaxValue, is shown
 * in Text through FormatString, where "{0}" marks the number and any other characters act as
 * decoration. Setting Value rewrites Text, and OnPreviewValueInput rejects keystrokes that would
 * leave a non-number or an out-of-range number. Losing focus parses Text back into Value. A
 * template element named "caret" is shown while the box has focus and hidden otherwise.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

namespace Components.UI.Controls
{
    public partial class FilteredTextBox : TextBox
    {
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
           name: "MaxValue",
           propertyType: typeof(int),
           ownerType: typeof(FilteredTextBox),
           typeMetadata: new PropertyMetadata(default(int)));

        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
            name: "MinValue",
            propertyType: typeof(int),
            ownerType: typeof(FilteredTextBox),
            typeMetadata: new PropertyMetadata(default(int)));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            name: "Value",
            propertyType: typeof(int),
            ownerType: typeof(FilteredTextBox),
            typeMetadata: new PropertyMetadata(default(int), TextPropertyChanged));

        /// <summary>
        /// A null or empty value is replaced by "{0}"; the replacing assignment re-enters this
        /// callback once with "{0}" and stops there. The default stays null until the property is
        /// set.
        /// </summary>
        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(
            name: "FormatString",
            propertyType: typeof(string),
            ownerType: typeof(FilteredTextBox),
            typeMetadata: new PropertyMetadata((sender, e) => ((FilteredTextBox)sender).FormatString = string.IsNullOrEmpty((string)e.NewValue) ? "{0}" : (string)e.NewValue));

        /// <summary>
        /// The template part named "caret", shown while a numeric box has focus; a template
        /// without one leaves a detached element.
        /// </summary>
        private UIElement caret = new UIElement();

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            caret = GetTemplateChild("caret") as UIElement ?? caret;
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void TextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var txtbx = d as FilteredTextBox;
            // Only positive values are displayed, and 0 or a negative value empties the box; with
            // FormatString "{0}%" and Value 42, Text becomes "42%".
            if ((int)e.NewValue > 0)
                txtbx.Text = String.Format(txtbx.FormatString ?? "{0}", e.NewValue);
            else
                txtbx.Text = "";
            txtbx.caret.Visibility = Visibility.Hidden;
        }

        public int MaxValue
        {
            get { return (int)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public int MinValue
        {
            get { return (int)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        /// <summary>
        /// Rejects input by setting e.Handled, so the keystroke is first simulated on a copy of
        /// Text. Trimming works on single characters, not on the decoration as a whole: with "{0}
        /// px", any leading or trailing space, p or x is removed.
        /// </summary>
        private void OnPreviewValueInput(TextCompositionEventArgs e)
        {
            int defaultval = Value;

            string currenttext = Text;
            // Characters that appear in FormatString outside its {0} are stripped from both ends,
            // leaving the numeric part.
            char[] formatChars = FormatString.Replace("{0}", "").ToCharArray();
            string currentvalstring = Text.TrimStart(formatChars);
            currentvalstring = currentvalstring.TrimEnd(formatChars);
            int currentval;
            if (Int32.TryParse(currentvalstring, out currentval) == false)
                currentval = defaultval;

            // Acts as overtype: as many characters as are typed (up to the end of the text) are
            // removed at the caret before the new text is inserted.
            currenttext = currenttext.Remove(this.CaretIndex, Math.Min(e.Text.Length, currenttext.Length - this.CaretIndex));
            // Trace with FormatString "{0}%", Text "42%", caret at 1 and "7" typed: one character
            // is removed to give "4%", the insert gives "47%", and trimming leaves 47.
            currenttext = currenttext.Insert(this.CaretIndex, e.Text);
            if (currenttext == FormatString)
                currenttext = "0";

            currentvalstring = currenttext.TrimStart(formatChars);
            currentvalstring = currentvalstring.TrimEnd(formatChars);
            if (Int32.TryParse(currentvalstring, out currentval) == false)
                e.Handled = true;

            // Both bounds are inclusive and both default to 0, so until MaxValue is raised only 0
            // passes this check.
            if (currentval < MinValue || currentval > MaxValue)
                e.Handled = true;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (FormatString == null)
                return;
            caret.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Text that does not parse becomes 0. Value is not clamped here, and if the parsed number
        /// equals the current Value no change callback fires, so Text keeps what was typed instead
        /// of being reformatted.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            if (FormatString == null)
                return;
            caret.Visibility = Visibility.Hidden;
            char[] formatChars = FormatString.Replace("{0}", "").ToCharArray();
            Value = Int32.TryParse(Text.TrimStart(formatChars).TrimEnd(formatChars), out int value) ? value : 0;
        }
    }
}
