/*
 * Lets the user choose a watermark file path from a combo box that lists a localized None entry,
 * at most one recent path and a Browse ... entry, and keeps the Location dependency property in
 * step with that choice. Setting Location through its property goes to SetLocationPropertyValue,
 * which stores the value, remembers an unknown path as the recent one and rebuilds the list with
 * UpdateWatermarkCombobox. Item clicks are caught by OnComboBoxItemPreviewMouseDown, which opens a
 * file browser, clears Location for None, or takes the clicked item's text. Loading replays a
 * Location set beforehand and builds the list.
 */
using Components.UI.Config;
using Components.UI.FileBrowsers;
using FileBrowserHelper = Components.UI.FileBrowsers.FileBrowserHelper;
using Framework.UI.Localization;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Publishing
{
    /// <summary>
    /// Interaction logic for AccountConfigurationWatermarkControl.
    /// </summary>
    public partial class AccountConfigurationWatermarkControl : UserControl
    {
        /// <summary>
        /// Only this setter runs the list logic; writes made straight to LocationProperty, as
        /// bindings do, skip it.
        /// </summary>
        public string Location
        {
            get { return (string)GetValue(LocationProperty); }
            set { SetLocationPropertyValue(value); }
        }

        // Using a DependencyProperty as the backing store for Location.
        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.Register
            ("Location",
            typeof(string),
            typeof(AccountConfigurationWatermarkControl),
            new PropertyMetadata("None"));

        /// <summary>
        /// Holds the remembered path; SetLocationPropertyValue replaces it with each unmatched
        /// value, and only index 0 is shown.
        /// </summary>
        private ObservableCollection<string> RecentWatermarks;

        static AccountConfigurationWatermarkControl()
        {
        }

        public AccountConfigurationWatermarkControl()
        {
            RecentWatermarks = new ObservableCollection<string>();

            // Required to initialize variables
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) == false)
            {
                Loaded += OnLoaded;
            }

            InitializeComponent();
        }

        /// <summary>
        /// Update the combobox with the recent watermark items
        /// </summary>
        private void UpdateWatermarkCombobox()
        {
            foreach (var item in WatermarkItems_cbb.Items)
            {
                if (item is ComboBoxItem)
                {
                    (item as ComboBoxItem).PreviewMouseLeftButtonDown -= OnComboBoxItemPreviewMouseDown;
                }
            }

            WatermarkItems_cbb.Items.Clear();

            // Final order is None, then a separator and the recent path when there is one, then a
            // separator and Browse ...: five entries with a recent path, three without.
            ComboBoxItem noneItem = new ComboBoxItem() { Content = LocalizedString.GetStringResource("None") };
            // This literal must match the check in OnComboBoxItemPreviewMouseDown, which
            // recognises the browse entry by its text.
            ComboBoxItem browserItem = new ComboBoxItem() { Content = "Browse ..." };
            Separator firstSeperator = new Separator();
            Separator secondSeperator = new Separator();

            bool HandledCurrentChoice = false;
            string currentLocation = Location;

            noneItem.PreviewMouseLeftButtonDown += OnComboBoxItemPreviewMouseDown;
            browserItem.PreviewMouseLeftButtonDown += OnComboBoxItemPreviewMouseDown;

            WatermarkItems_cbb.Items.Add(noneItem);
            if (RecentWatermarks.Count > 0)
            {
                WatermarkItems_cbb.Items.Add(firstSeperator);
                ComboBoxItem watermarkItem = new ComboBoxItem() { Content = RecentWatermarks[0] };
                watermarkItem.PreviewMouseDown += OnComboBoxItemPreviewMouseDown;
                WatermarkItems_cbb.Items.Add(watermarkItem);
                if (HandledCurrentChoice == false && watermarkItem.Content as String == currentLocation)
                {
                    WatermarkItems_cbb.SelectedItem = watermarkItem;
                    HandledCurrentChoice = true;
                }
            }
            WatermarkItems_cbb.Items.Add(secondSeperator);
            WatermarkItems_cbb.Items.Add(browserItem);

            // When Location is not the recent path, for example when it is empty, None at index 0
            // is selected.
            if (HandledCurrentChoice == false)
            {
                WatermarkItems_cbb.SelectedIndex = 0;
            }
        }

        private void SetLocationPropertyValue(string value)
        {
            // The value is stored first; the remaining steps only adjust the list around it.
            SetValue(LocationProperty, value);

            ComboBoxItem foundMatch = null;
            // An empty value means None: the first item is taken and the recent path is dropped.
            if (value != string.Empty)
            {
                foreach (var item in WatermarkItems_cbb.Items)
                {
                    if (item is ComboBoxItem)
                    {
                        ComboBoxItem itemToCheck = item as ComboBoxItem;
                        if (itemToCheck.Content as String == value)
                        {
                            foundMatch = itemToCheck;
                            break;
                        }
                    }
                }
            }
            else
            {
                foundMatch = WatermarkItems_cbb.Items.GetItemAt(0) as ComboBoxItem;
            }

            // A path that is not in the list becomes the only recent entry, for example one chosen
            // through Browse.
            if (foundMatch == null)
            {
                RecentWatermarks.Clear();
                RecentWatermarks.Add(value);
            }
            else
            {
                if (value == string.Empty)
                {
                    RecentWatermarks.Clear();
                }

                WatermarkItems_cbb.SelectedItem = foundMatch;
            }

            // The rebuild decides the final selection: the recent entry if it equals Location,
            // otherwise None.
            UpdateWatermarkCombobox();
        }

        /// <summary>
        /// Selects the first ComboBoxItem whose text equals name; if nothing matches, the current
        /// selection stays.
        /// </summary>
        private void SelectItemByName(string name)
        {
            ComboBoxItem foundMatch = null;

            foreach (var item in WatermarkItems_cbb.Items)
            {
                if (item is ComboBoxItem)
                {
                    ComboBoxItem itemToCheck = item as ComboBoxItem;
                    if (itemToCheck.Content as String == name)
                    {
                        foundMatch = itemToCheck;
                        break;
                    }
                }
            }

            if (foundMatch != null)
            {
                WatermarkItems_cbb.SelectedItem = foundMatch;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs once; a Location set before load gets its list entry here, and the list is then
            // built.
            Loaded -= OnLoaded;

            // if we are supposed the show a given watermark overlay, add the given overlay to list
            if (string.IsNullOrEmpty(Location) == false)
            {
                SetLocationPropertyValue(Location);
            }

            // initialize combobox
            UpdateWatermarkCombobox();
        }

        private void OnComboBoxItemPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is ComboBoxItem)
            {
                ComboBoxItem item = sender as ComboBoxItem;

                if (item.Content as String == "Browse ...")        // if the user chooses to browse, launch a file browser dialog
                {
                    DirectoryProperties.ShortcutType shortcut = DirectoryProperties.ShortcutType.Desktop;

                    var results = FileBrowserHelper.XDFileBrowserController.StartFileBrowser
                        (this,
                        System.Windows.Controls.SelectionMode.Single,
                        shortcut,
                         shortcut);

                    // A cancelled or empty browse changes nothing; otherwise each path is assigned
                    // in turn, so the last one ends up as Location.
                    if (results != null && results.Count > 0)
                    {
                        foreach (Uri uri in results)
                        {
                            RecentWatermarks.Add(uri.LocalPath);
                            Location = uri.LocalPath;
                        }
                    }
                }
                else if (object.Equals(item.Content, LocalizedString.GetStringResource("None")))
                {
                    Location = string.Empty;
                }
                else
                {
                    Location = item.Content as string;
                }

                // Marking the preview handled keeps the combo box's own click selection from
                // running, so selection comes only from the Location logic.
                e.Handled = true;
            }
        }
    }
}
