namespace Components.UI.WindowedControls {
    using Framework.UI;

    /// <summary>
    /// A web page shown in a dialog: the page at URL under a title, closed when the user is done with it.
    /// </summary>
    public class WebViewModel : DialogModel {

        public string Title { get; set; }
        public string URL { get; set; }

        /// <summary>Hides the OK button: the page does the work and the dialog is only closed.</summary>
        public bool HideDefaultResult { get; set; }

        /// <summary>The dialog window cannot be resized.</summary>
        public bool NoResizing { get; set; }

        public override object Clone() {
            return new WebViewModel() { Title = Title, URL = URL, HideDefaultResult = HideDefaultResult, NoResizing = NoResizing };
        }
    }
}
