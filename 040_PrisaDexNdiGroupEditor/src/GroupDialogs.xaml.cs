using System.Windows;
using Framework.UI;

namespace PrisaDex.NdiGroupEditor
{
    /// <summary>
    /// The OK and Cancel buttons of the group and network edit dialogs close the dialog through its model.
    /// </summary>
    public partial class GroupDialogs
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
