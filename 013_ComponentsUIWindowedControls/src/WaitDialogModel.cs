namespace Components.UI.WindowedControls {
    using Framework.UI;

    public class WaitDialogModel : DialogModel {

        public WaitDialogModel(string title, string message) {
            this.Title = title;
            this.Message = message;
        }

        public string Title { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Produces a WaitDialogModel carrying the same title and message.
        /// </summary>
        public override object Clone() {
            return new WaitDialogModel(Title, Message);
        }
    }
}
