/*
 * A combo box that keeps the caret of its editable text box at the end of the text after each
 * selection change, after SetText, and before every key press except Backspace. The text box is
 * taken from the template in OnApplyTemplate and is null until then.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Controls
{
    public class IPSourceCompletionCombo : ComboBox
    {
        public bool AllowFilter { get; set; }
        public bool SnapShot { get; set; }

        public IPSourceCompletionCombo() : base()
        {
            AllowFilter = true;
        }

        public TextBox IPSourceTextBox;

        /// <summary>
        /// Reset at the start of each key press; only Backspace sets it.
        /// </summary>
        private bool allowBack = false;

        /// <summary>
        /// The base handler is not called, and the Handled=false assignments leave the event
        /// unhandled. Only Backspace behaves differently, keeping the caret where it is. Any other
        /// key first moves the caret to the end, so a typed character lands at the end even if the
        /// caret was elsewhere.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            allowBack = false;
            switch (e.Key)
            {

                case Key.Return:
                case Key.Up:
                case Key.Down:
                    e.Handled = false;
                    break;
                case Key.Back:
                    e.Handled = false;
                    allowBack = true;
                    break;
                default:
                    break;
            }

            if (allowBack == false)
            {
                try
                {
                    // Exceptions are swallowed, including the one from a null IPSourceTextBox
                    // before the template is applied.
                    IPSourceTextBox.Select(IPSourceTextBox.Text.Length, 0);
                }
                catch (Exception)
                { }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Null when the template has no part with that name.
            IPSourceTextBox = (TextBox)this.Template.FindName("PART_EditableTextBox", this);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            if (IPSourceTextBox != null)
            {
                IPSourceTextBox.Select(IPSourceTextBox.Text.Length, 0);
            }
        }

        public void SetText(String label)
        {
            if (IPSourceTextBox != null)
            {
                // Writes straight to the inner text box; does nothing before the template is
                // applied.
                IPSourceTextBox.Text = label;
                IPSourceTextBox.Select(IPSourceTextBox.Text.Length, 0);
            }
        }
    }
}
