namespace Components.UI.WindowedControls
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

        void OnWebViewLoaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow((DependencyObject)sender);
            if (window != null && ((WebViewModel)((FrameworkElement)sender).DataContext).NoResizing)
                window.ResizeMode = ResizeMode.NoResize;
        }
    }
}
