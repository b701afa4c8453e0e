/*
 * Code-behind for a digit-only text box that clamps its value into MinimumValue..MaximumValue as
 * the user types. PreviewTextInput blocks compositions that do not start with a digit. TextChanged
 * rewrites empty or below-range text to the minimum and above-range text to the maximum, leaving
 * the caret at the end. Rewriting the text raises TextChanged again, and that second pass finds an
 * in-range value and stops.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.RemoteStreaming.Controls
{
    /// <summary>
    /// Interaction logic for RangedIntegerTextInputControl.xaml
    /// </summary>
    public partial class RangedIntegerTextInputControl : UserControl
    {
        public static readonly DependencyProperty MinimumValueProperty;
        public static readonly DependencyProperty MaximumValueProperty;
        public static readonly DependencyProperty TextProperty;

        static RangedIntegerTextInputControl()
        {
            // Defaults are 0 for the minimum, int.MaxValue for the maximum and an empty string for
            // Text.
            MinimumValueProperty = DependencyProperty.Register(nameof(MinimumValue), typeof(int), typeof(RangedIntegerTextInputControl), new PropertyMetadata(0));
            MaximumValueProperty = DependencyProperty.Register(nameof(MaximumValue), typeof(int), typeof(RangedIntegerTextInputControl), new PropertyMetadata(int.MaxValue));
            TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(RangedIntegerTextInputControl), new PropertyMetadata(string.Empty));
        }

        public RangedIntegerTextInputControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        public int MinimumValue
        {
            get { return (int)this.GetValue(MinimumValueProperty); }
            set { this.SetValue(MinimumValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        public int MaximumValue
        {
            get { return (int)this.GetValue(MaximumValueProperty); }
            set { this.SetValue(MaximumValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the first character of each composition is tested, so a multi-character
            // composition is accepted when its first character is a digit.
            e.Handled = !char.IsDigit(e.Text[0]);
        }

        private void OnNumericalInputTextChanged(object sender, TextChangedEventArgs e)
        {
            int value = 0;
            bool textIsEmpty = string.IsNullOrEmpty(this.NumericalInput_tb.Text);

            // Empty text becomes the minimum, so the box is never left blank. Example: with
            // MinimumValue 5, typing "3" gives "5".
            if (textIsEmpty || (int.TryParse(this.NumericalInput_tb.Text, out value) && (value < this.MinimumValue)))
            {
                this.NumericalInput_tb.Text = this.MinimumValue.ToString();
                this.NumericalInput_tb.CaretIndex = this.NumericalInput_tb.Text.Length;
                e.Handled = true;
            }
            else if(!textIsEmpty && (int.TryParse(this.NumericalInput_tb.Text, out value) && (value > this.MaximumValue)))
            {
                this.NumericalInput_tb.Text = this.MaximumValue.ToString();
                // The caret moves to the end so that further typing appends after the clamped
                // value.
                this.NumericalInput_tb.CaretIndex = this.NumericalInput_tb.Text.Length;
                e.Handled = true;
            }
        }
    }
}
