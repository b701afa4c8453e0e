/*
 * Dialog model holding a display name and a comment; Clone returns a new model with the same two
 * values.
 */
namespace Components.UI.WindowedControls
{
    using Framework.UI;

    public class CommentDisplayNameDialogModel : DialogModel
    {
        public CommentDisplayNameDialogModel(string displayName, string comment)
        {
            this.DisplayName = displayName;
            this.Comment = comment;
        }

        public string DisplayName { get; set; }
        public string Comment { get; set; }

        public override object Clone()
        {
            // Strings are immutable, so sharing them leaves the copy independent of this model.
            return new CommentDisplayNameDialogModel(this.DisplayName, this.Comment);
        }
    }
} // namespace Components.UI.WindowedControls
