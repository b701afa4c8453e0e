namespace Components.UI.WindowedControls
{
    using System.Windows;

    /// <summary>
    /// Shows a message and a percentage while a download runs. Its Cancel button only raises the
    /// cancel flag: the caller reads it, stops its work and closes the dialog.
    /// </summary>
    public partial class ProgressDialog : Window
    {
        public bool cancel;

        public ProgressDialog()
        {
            this.InitializeComponent();
        }

        public string Message
        {
            get { return this.Message_Text.Text; }
            set { this.Message_Text.Text = value; }
        }

        public Visibility ProgressVisibility
        {
            get { return this.Progress_Bar.Visibility; }
            set { this.Progress_Bar.Visibility = value; }
        }

        public double Percent
        {
            get { return this.Progress_Bar.Value; }
            set { this.Progress_Bar.Value = value; }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.cancel = true;
        }
    } // class ProgressDialog
} // namespace Components.UI.WindowedControls
