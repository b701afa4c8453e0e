/*
 * Holds the title, message, button caption and icon visibility shown by a warning dialog.
 */
namespace Components.UI.WindowedControls {
    using System.Windows;
    using Framework.UI;

    public class WarningDialogModel : DialogModel {

        public WarningDialogModel(string title, string message, string okbutton = "OK", Visibility bangvis = Visibility.Visible) {
            this.Title = title;
            this.Message = message;
            this.OKButton = okbutton;
            this.BangVis = bangvis;
        }

        public string Title { get; set; }
        public string Message { get; set; }
        public string OKButton { get; set; }
        public Visibility BangVis { get; set; }

        /// <summary>
        /// Only Title and Message are copied, so the clone gets OKButton "OK" and BangVis Visible
        /// from the defaults.
        /// </summary>
        public override object Clone() {
            return new WarningDialogModel(Title, Message);
        }
    }
}
