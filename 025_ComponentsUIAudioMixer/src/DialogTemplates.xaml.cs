namespace Components.UI.AudioMixer
{
    using System.Windows;
    using Framework.UI;

    /// <summary>
    /// The Close button of the mixer dialog closes it through its model.
    /// </summary>
    public partial class DialogTemplates
    {
        void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            ((DialogModel)((FrameworkElement)sender).DataContext).Close();
        }
    }
}
