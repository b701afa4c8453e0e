namespace Components.UI.RemoteStreaming
{
    using System.Windows;
    using Framework.UI;

    /// <summary>
    /// The OK and Cancel buttons of the dialog templates close the dialog through its model.
    /// </summary>
    public partial class DialogTemplates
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
