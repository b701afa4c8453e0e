namespace Components.UI.Switcher
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SimpleSwitcherRow.xaml
    /// </summary>
    public partial class SimpleSwitcherRow : UserControl
    {
        public SimpleSwitcherRow()
        {
            // Loads the layout from the XAML, which holds only an empty grid.
            this.InitializeComponent();
        }
    }
}
