/*
 * Editor meant to sit inside a Popup referenced by its Tag: once loaded it focuses the text box
 * and selects its content, and Return or Escape closes that popup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Components.UI.Controls
{
    /// <summary>
    /// Interaction logic for TextBoxPopup.xaml
    /// </summary>
    public partial class TextBoxPopup : UserControl
    {
        public TextBoxPopup()
        {
            InitializeComponent();
        }

        private void EnterKeyDown(object sender, KeyEventArgs e)
        {
            // Tag must hold the Popup or the cast fails; both keys take the same path and are
            // marked handled.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                e.Handled = true;
                ((Popup)Tag).IsOpen = false;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            txtbx.Focus();
            txtbx.SelectAll();
        }
    }
}
