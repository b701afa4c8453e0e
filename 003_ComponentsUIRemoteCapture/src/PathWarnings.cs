using System.Windows;

namespace Components.UI.RemoteCapture
{
    /// <summary>
    /// The warnings shown when a grab or a recording is asked for and the input has no folder or
    /// file to write to.
    /// </summary>
    public partial class NDIViewerWindow
    {
        public void ShowGrabPathNotSetWarningDialog(string inputId)
        {
            MessageBox.Show(this, string.Format("No grab folder is set for {0}. Please choose one in the input's settings.", inputId),
                "Grab", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Asks whether to record although some inputs have no record path: true to record the
        /// others, false to not start.
        /// </summary>
        public bool? ShowRecordPathNotSetWarningDialog()
        {
            return MessageBox.Show(this, "Some inputs have no record path set and will not be recorded. Start recording the others?",
                "Record", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
        }
    }

    public partial class InputVideoPreview
    {
        protected void ShowRecordPathNotSetWarningDialog(string inputId)
        {
            MessageBox.Show(string.Format("No record path is set for {0}. Please choose one in the input's settings.", inputId),
                "Record", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
