namespace Components.UI.WindowedControls {
    using Framework.UI;

    /// <summary>
    /// A title and a message shown with one OK button.
    /// </summary>
    public class MessageDialogModel : DialogModel {

        public MessageDialogModel(string title, string message) {
            this.Title = title;
            this.Message = message;
        }

        public string Title { get; set; }
        public string Message { get; set; }

        public override object Clone() {
            return new MessageDialogModel(Title, Message);
        }
    }
}
