using System.Windows;

namespace Components.UI.WindowedControls
{
    /// <summary>
    /// A message with a title and one OK button, which closes it.
    /// </summary>
    public partial class OKDialog : Window
    {
        public OKDialog()
        {
            InitializeComponent();
        }

        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
