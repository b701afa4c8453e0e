using System.Windows;

namespace Components.UI.RemoteStreaming.Controls
{
    /// <summary>
    /// Window in which a connection preset (its DataContext) is set up: sign-in, address, stream
    /// ID and record path. Closing applies the changes through the preset's CancelCommand.
    /// </summary>
    public partial class ConnectionConfigurationWindow : Window
    {
        public ConnectionConfigurationWindow()
        {
            InitializeComponent();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
