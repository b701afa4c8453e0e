namespace Components.UI.Record
{
    using System;
    using System.Linq;
    using System.Windows;
    using Framework.UI;
    using Components.UI.Record.Models;

    /// <summary>
    /// The choices the recorder options offer, without the separators of their UIItems (one shared
    /// Separator can't stand in two dialogs), and the OK and Cancel buttons, which close the dialog
    /// through its model.
    /// </summary>
    public partial class DialogTemplates
    {
        public static MP4ProfileType[] Mp4Profiles { get { return MP4ProfileType.UIItems.OfType<MP4ProfileType>().ToArray(); } }

        public static GPUSignalType[] GpuSignalTypes { get { return GPUSignalType.UIItems.OfType<GPUSignalType>().ToArray(); } }

        public static Array GpuCodecs { get { return Enum.GetValues(typeof(GPUCodecEnum)); } }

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
