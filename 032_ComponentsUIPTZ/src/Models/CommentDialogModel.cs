/*
 * Alias and Comment are dependency properties, so bound editors see their changes, and Clone
 * copies both along with the dialog result.
 */
using Framework.UI;
using System.Windows;

namespace Components.UI.PTZ.Models
{
    public class CommentDialogModel : DialogModel
    {
        /// <summary>
        /// Both properties default to an empty string when never set, but the constructor assigns
        /// them at once, so a null argument is stored as null.
        /// </summary>
        public static readonly DependencyProperty AliasProperty = DependencyProperty.Register("Alias", typeof(string), typeof(CommentDialogModel), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty CommentProperty = DependencyProperty.Register("Comment", typeof(string), typeof(CommentDialogModel), new PropertyMetadata(string.Empty));

        public CommentDialogModel(string alias, string comment)
        {
            Alias = alias;
            Comment = comment;
        }

        
        /// <summary>
        /// Header is a plain property with no change notification, and Clone does not copy it.
        /// </summary>
        public string Header { get; set; }
        public string Alias
        {
            get { return (string)GetValue(AliasProperty); }
            set { SetValue(AliasProperty, value); }
        }
        public string Comment
        {
            get { return (string)GetValue(CommentProperty); }
            set { SetValue(CommentProperty, value); }
        }

        public override object Clone()
        {
            return new CommentDialogModel(Alias, Comment)
                   {
                       DialogResult = DialogResult
                   };
        }
    }
}
