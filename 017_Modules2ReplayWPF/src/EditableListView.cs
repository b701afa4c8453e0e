/*
 * A ListView with an IsEditing flag held in a dependency property, so bindings, styles and
 * triggers can read and set it.
 */
using System.Windows.Controls;
using System.Windows;

namespace Modules2.Replay.WPF
{
    public class EditableListView : ListView
    {
        static EditableListView()
        {
            PropertyMetadata metadata = new FrameworkPropertyMetadata( false );
            // Registered once, in the static constructor, with a default of false.
            IsEditingProperty = DependencyProperty.Register( "IsEditing", typeof( bool ), typeof( EditableListView ), metadata );
        }

        public static readonly DependencyProperty IsEditingProperty;

        public bool IsEditing
        {
            get { return (bool)GetValue( IsEditingProperty ); }
            set { SetValue( IsEditingProperty, value ); }
        }
    }
}
