/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Components.UI.VideoControls
{
    public partial class TextSlider_BasicControl : UserControl
    {
        public TextSlider_BasicControl()
        {
            InitializeComponent();
        }
    }
}
