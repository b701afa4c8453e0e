/*
 * Filters characters out of a WPF text box by checking typed text, the space key and pasted
 * clipboard text against the InvalidChars string. Typed input that matches is marked handled so
 * the box never receives it. Pasted text has each listed character removed before it replaces the
 * current selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;

namespace Components.UI.Controls
{
    public partial class FilteredTextBox : TextBox
    {
        static FilteredTextBox()
        {
            // The default is an empty string, so InvalidChars starts out blocking nothing.
            InvalidCharProperty =
              DependencyProperty.Register("InvalidChars", typeof(string), typeof(FilteredTextBox), new PropertyMetadata(string.Empty,
                  new PropertyChangedCallback(InvalidChar_Changed)));
        }
        public FilteredTextBox()
        {
            // The binding is registered on this instance; OnPaste still reads its target
            // from sender.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, new ExecutedRoutedEventHandler(OnPaste)));
        }

        protected override void OnPreviewKeyDown( KeyEventArgs e )
        {
            base.OnPreviewKeyDown(e);
            // Space is checked here at key-down, separately from the text-input check below.
            if (InvalidChars.Contains(" ") && e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            // This is a substring test: with InvalidChars "abc", input "b" is blocked.
            if (InvalidChars.Contains(e.Text))
            {
                e.Handled = true;
            }
            // A box given a FormatString also takes only numbers from MinValue to MaxValue.
            if (FormatString != null)
                OnPreviewValueInput(e);
        }

        /// <summary>
        /// Called when [paste].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs" /> instance containing the event data.</param>
        private void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                TextBox textBox = (TextBox)sender;
                FilteredTextBox filteredTextBox = sender as FilteredTextBox;
                // If the sender is a plain TextBox, this instance's InvalidChars is used.
                string invalidChars = filteredTextBox != null ? filteredTextBox.InvalidChars : InvalidChars;
                string textToPaste = Clipboard.GetText();
                for (int idx = 0; idx < textToPaste.Length; idx++)
                {
                    if (invalidChars.Contains(textToPaste[idx]))
                    {
                        textToPaste = textToPaste.Remove(idx, 1);
                        // Stepping back rechecks the character that shifted into this slot. For
                        // example, "a;;b" with ";" invalid becomes "a;b", is rechecked at index 1,
                        // and ends as "ab".
                        idx--;
                    }
                }
                textBox.SelectedText = textToPaste;
                // Collapses the selection so the caret sits just after the pasted text.
                textBox.Select(textBox.SelectionStart + textBox.SelectionLength, 0);
            }
        }
        #region DependencyProperties
        /// <summary>
        /// Identifies the InvalidChars dependency property.
        /// </summary>
        public static readonly DependencyProperty InvalidCharProperty;
        public string InvalidChars 
        {
            get 
            {
                string strInvChars = string.Empty;

                // GetValue must run on the control's owning thread, so the read is marshalled
                // there and the getter can be called from other threads.
                Dispatcher.Invoke(() =>
                {
                    strInvChars = GetValue(InvalidCharProperty) as string;
                }, System.Windows.Threading.DispatcherPriority.Normal);

                return strInvChars;
                
            }
            set { SetValue(InvalidCharProperty, value); }
        }

        static private void InvalidChar_Changed(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
    }
}
