namespace Framework.UI.Admin
{
    using System.Windows;

    /// <summary>
    /// The Cancel buttons of the dialog templates close the dialog through its model.
    /// </summary>
    public partial class DialogTemplates
    {
        void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            ((DialogModel)((FrameworkElement)sender).DataContext).Cancel();
        }
    }
}
