/*
 * Code-behind for a dialog user control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.DDR.Playlist
{
    public partial class SetDuration_Dialog : UserControl
    {
        public SetDuration_Dialog()
        {
            InitializeComponent();
        }
    }
}
