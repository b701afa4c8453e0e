/*
 * Wraps the HierarchicalCombo named combo and a gear element declared in XAML, and forwards the
 * combo's events and members to callers. TBMultiSelection switches the presentation: true shows
 * only the gear, with the combo hidden at width 22, while false shows the full combo at width 212
 * and hides the gear.
 */
using System.Windows;
using System.Windows.Controls;
using Components.UI.Styles;
using Framework.UI.Localization;

namespace Components.UI.Controls
{
    /// <summary>
    /// Interaction logic for TopBarGearStyleHierarchicalCombo.xaml
    /// </summary>
    public partial class TopBarGearStyleHierarchicalCombo : UserControl
    {
        /// <summary>
        /// Subscribers are attached to the inner combo itself, so the combo raises these events
        /// directly.
        /// </summary>
        public event System.EventHandler SelectedItemChanged
        {
            add { combo.SelectedItemChanged += value; }
            remove { combo.SelectedItemChanged -= value; }
        }

        public event System.EventHandler ChecksChanged
        {
            add { combo.ChecksChanged += value; }
            remove { combo.ChecksChanged -= value; }
        }

        public TopBarGearStyleHierarchicalCombo()
        {
            InitializeComponent();
        }

        public void Close()
        {
            Combo.TheToggleButton.IsChecked = false;
        }

        /// <summary>
        /// Registered under the name TBMultiSelection, matching the CLR wrapper. The change
        /// callback runs only when the value actually changes, not for the default of true.
        /// </summary>
        public static readonly DependencyProperty MultiSelectionProperty = DependencyProperty.Register(
            "TBMultiSelection",
            typeof(bool),
            typeof(TopBarGearStyleHierarchicalCombo),
            new PropertyMetadata(true, new PropertyChangedCallback(MultiSelectionPropertyChanged)));

        public bool TBMultiSelection
        {
            get { return (bool)GetValue(MultiSelectionProperty); }
            set { SetValue(MultiSelectionProperty, value); }
        }

        public void AddSeparator()
        {
            Combo.TheMenu.Items.Add(new MenuItem()
            {
                Header = new Separator(),
                IsEnabled = false,
                Margin = new Thickness(-16, 0, -30, 0)
            });
        }

        public HierarchicalCombo Combo
        {
            get
            {
                return combo;
            }
        }

        /// <summary>
        /// Every item must be a MenuItem with a non-null Tag. Items whose Tag text equals the
        /// localized WebBrowser resource keep their current enabled state.
        /// </summary>
        public void menuEnableItems(bool enable)
        {
            foreach (MenuItem item in Combo.Items)
            {
                if (item.Tag.ToString() != LocalizedString.GetStringResource("WebBrowser"))
                {
                    item.IsEnabled = enable;
                }
            }
        }

        private void ToggleButton_CheckChanged(object sender, RoutedEventArgs e)
        {
            // Flips the toggle; an indeterminate (null) state becomes true.
            Combo.TheToggleButton.IsChecked = Combo.TheToggleButton.IsChecked == true ? false : true;
        }

        private static void MultiSelectionPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // For example, setting the property to false gives the combo a width of 212, shows it
            // and hides the gear.
            if (sender != null)
            {
                ((TopBarGearStyleHierarchicalCombo)sender).combo.MultiSelection = (bool)e.NewValue;
                ((TopBarGearStyleHierarchicalCombo)sender).combo.Width = ((bool)e.NewValue) ? 22 : 212;
                ((TopBarGearStyleHierarchicalCombo)sender).combo.Visibility = ((bool)e.NewValue) ? Visibility.Hidden : Visibility.Visible;
                ((TopBarGearStyleHierarchicalCombo)sender).gear.Visibility = ((bool)e.NewValue) ? Visibility.Visible : Visibility.Hidden;
            }
        }

    }
}
