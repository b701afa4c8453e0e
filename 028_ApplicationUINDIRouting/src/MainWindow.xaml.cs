/*
 * Window chrome handlers: dragging by the header grid, minimize, close, and on closing an
 * "<exit/>" Xml message sent to "Application.Launcher".
 */
using System.Windows;
using System.Windows.Input;

namespace Application.UI.NDIRouting
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private void Header_grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void OnCloseClicked(object sender, RoutedEventArgs args)
        {
            Close();
        }
        private void OnMinimizeClicked(object sender, RoutedEventArgs args)
        {
            WindowState = WindowState.Minimized;
        }

        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs for every close, including one started by OnCloseClicked; the close is not
            // cancelled here.
            new FrameWork.Communication3.CLR.Xml("<exit/>").Send("Application.Launcher"); 
        }
    }
}
