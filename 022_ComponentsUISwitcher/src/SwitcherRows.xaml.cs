/*
 * Code-behind for a XAML user control whose only job is to load its markup.
 */
using System.Windows;
using System.Windows.Controls;
using Framework.UI;

namespace Components.UI.Switcher
{
    public partial class SwitcherRows : UserControl
    {
        public SwitcherRows()
        {
            InitializeComponent();
        }
    }
}
