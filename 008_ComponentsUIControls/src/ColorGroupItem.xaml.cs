using System.Windows;
using System.Windows.Controls;

namespace Components.UI.Controls
{
    /// <summary>
    /// Shows the ColorPack it is given as DataContext: a box of its brush and its name.
    /// </summary>
    public partial class ColorGroupItem : UserControl
    {
        public static readonly DependencyProperty ColorBoxSizeProperty =
            DependencyProperty.Register("ColorBoxSize", typeof(double), typeof(ColorGroupItem), new PropertyMetadata(12.0));

        public ColorGroupItem()
        {
            InitializeComponent();
        }

        public double ColorBoxSize
        {
            get { return (double)GetValue(ColorBoxSizeProperty); }
            set { SetValue(ColorBoxSizeProperty, value); }
        }
    }
}
