using System.Windows;
using Framework.UI;

namespace PrisaDex.NdiSourceManager
{
    /// <summary>
    /// The OK and Cancel buttons of the camera edit dialogs close the dialog through its model.
    /// </summary>
    public partial class CameraDialogs
    {
        void OnOkClicked(object sender, RoutedEventArgs e)
        {
            ((DialogModel)((FrameworkElement)sender).DataContext).Ok();
        }

        void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            ((DialogModel)((FrameworkElement)sender).DataContext).Cancel();
        }
    }
}
