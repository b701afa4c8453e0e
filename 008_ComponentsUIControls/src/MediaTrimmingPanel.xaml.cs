/*
 * Loads the XAML-defined trimming panel UI; the constructor does nothing beyond
 * InitializeComponent, and ViewModel can be set only from inside the class.
 */
using Components.UI.Controls.MediaTrimming.Controls.Dynamic;
using Components.UI.Controls.MediaTrimming.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.Controls
{
    /// <summary>
    /// Interaction logic for MediaTrimmingPanel.xaml
    /// </summary>
    public partial class MediaTrimmingPanel : UserControl
    {
        #region DependancyObjectProperties

        public DynamicBindableObject ViewModel { get ; private set ; }
        #endregion DependancyObjectProperties

        public MediaTrimmingPanel()
        {
            InitializeComponent();
        }
    }
}
