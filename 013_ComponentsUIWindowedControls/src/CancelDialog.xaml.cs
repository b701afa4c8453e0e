/*
 * Dialog window whose save button ends it with a true result and hides it.
 */
namespace Components.UI.WindowedControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CancelDialog.xaml
    /// </summary>
    public partial class CancelDialog : Window
    {
        public CancelDialog()
        {
            this.InitializeComponent();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult ends a ShowDialog call with true; Hide then removes the window
            // from the screen.
            this.DialogResult = true;
            this.Hide();
        }
    } // class CancelDialog
} // namespace Components.UI.WindowedControls
