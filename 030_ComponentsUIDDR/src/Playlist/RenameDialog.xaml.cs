/*
 * Inline rename editor hosted in a Popup. On load it focuses and selects the text box and
 * remembers the current FieldValue. Enter closes the enclosing popup and keeps the edit. Escape
 * puts the remembered text back and then closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Components.UI.DDR.Playlist
{
    public partial class RenameDialog : UserControl
    {
        public RenameDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// FieldValue defaults to an empty string when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty FieldValueProperty =
            DependencyProperty.Register("FieldValue", typeof(string), typeof(RenameDialog), new UIPropertyMetadata(""));
        public string FieldValue
        {
            get { return (string)GetValue(FieldValueProperty); }
            set { SetValue(FieldValueProperty, value); }
        }

        private string m_UndoString;

        private void EnterKeyDown(object sender, KeyEventArgs e)
        {
            // Marking Enter or Escape handled stops the key from also reaching parent elements
            // while the popup closes.
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                var popup = Components.UI.Controls.ControlsHelper.FindSpecificParent<System.Windows.Controls.Primitives.Popup>(this);
                popup.IsOpen = false;
            }
            if(e.Key == Key.Escape)
            {
                e.Handled = true;
                var popup = Components.UI.Controls.ControlsHelper.FindSpecificParent<System.Windows.Controls.Primitives.Popup>(this);
                // The text captured when the dialog loaded goes back into the text box before
                // closing, so the edit is dropped.
                TheTextBox.Text = m_UndoString;
                popup.IsOpen = false;
            }
        }

        private void OnDialogLoaded(object sender, RoutedEventArgs e)
        {
            // Deferred through the dispatcher so focus and selection happen after the load pass
            // finishes; the undo text is taken at that moment, not at construction.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                TheTextBox.Focus();
                m_UndoString = FieldValue;
                TheTextBox.SelectAll();
            }));
        }
    }
}
