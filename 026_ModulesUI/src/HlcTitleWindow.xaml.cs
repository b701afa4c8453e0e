/*
 * Window for editing a title. Most of its properties pass through to EditControl and write only
 * when the new value differs. A title host with a custom control attaches it to PositioningGrid,
 * and the grid's data context then supplies Positioning for the reset button. Picking from the
 * presets combo triggers a titlesbin shortcut with a zero-based index. Tab choices are saved in
 * the session per column, and closing the window lets EditControl clean up.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Framework.UI;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.CG;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using System.Collections.ObjectModel;

namespace Modules.UI
{
    /// <summary>
    /// Interaction logic for HlcTitleWindow.xaml
    /// </summary>
    public partial class HlcTitleWindow : Window, ITitleEditor
    {
        /// <summary>
        /// The column keys the saved tab selection, and while it is null no selection is saved.
        /// </summary>
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.Register("Column", typeof(Column), typeof(HlcTitleWindow), new PropertyMetadata(null));
        /// <summary>
        /// Set when a custom title host control leaves an IPositioning as the data context of
        /// PositioningGrid.
        /// </summary>
        public static readonly DependencyProperty PositioningProperty = DependencyProperty.Register("Positioning", typeof(IPositioning), typeof(HlcTitleWindow));

        public object CurrentPlaylistItem
        {
            get
            {
                return EditControl.CurrentPlaylistItem;
            }
            set
            {
                // For object values, != compares references, so an equal but different instance is
                // still written.
                if (value != EditControl.CurrentPlaylistItem)
                {
                    EditControl.CurrentPlaylistItem = value;
                }
            }
        }
        public string Filename
        {
            get { return EditControl.Filename; }
            set
            {
                if (value != EditControl.Filename)
                {
                    EditControl.Filename = value;
                }
            }
        }
        public string TitleBarText
        {
            get { return this.Title; }
            set
            {
                if (value != this.Title)
                {
                    this.Title = value;
                }
            }
        }
        public ITitleHost TitleHost
        {
            get
            {
                return EditControl.TitleHost;
            }
            set
            {
                if (value != EditControl.TitleHost)
                {
                    EditControl.TitleHost = value;
                    // The check runs on the host after it is assigned, and a null host skips
                    // attaching.
                    if (value != null && EditControl.TitleHost.HasCustonControl())
                    {
                        EditControl.TitleHost.AttachCustomControl(this,PositioningGrid);
                        // If the data context is not an IPositioning, the previous Positioning
                        // value stays in place.
                        if (PositioningGrid.DataContext != null && PositioningGrid.DataContext is IPositioning)
                        {
                            Positioning = PositioningGrid.DataContext as IPositioning;
                        }
                    }
                }
            }
        }
        public bool UseDataLink
        {
            get { return EditControl.UseDataLink; }
            set
            {
                if (value != EditControl.UseDataLink)
                {
                    EditControl.UseDataLink = value;
                }
            }
        }
        public bool OpenedPlaying
        {
            get { return EditControl.OpenedPlaying; }
            set
            {
                if (value != EditControl.OpenedPlaying)
                {
                    EditControl.OpenedPlaying = value;
                }
            }
        }

        /// <summary>
        /// Read only in OnLoaded, so it must be set before the window loads. Replacing it later
        /// does not update the combo.
        /// </summary>
        public ObservableCollection<FBBinDataItem> SimplePresets
        {
            get;set;
        }
        

        public Column Column
        {
            get { return (Column)GetValue(ColumnProperty); }
            set { SetValue(ColumnProperty, value); }
        }

        public IPositioning Positioning
        {
            get { return (IPositioning)GetValue(PositioningProperty); }
            set { SetValue(PositioningProperty, value); }
        }
        /// <summary>
        /// Lets ITitleEditor users subscribe to the window's own Closed event.
        /// </summary>
        event EventHandler ITitleEditor.Closed
        {
            add
            {
                this.Closed += value;
            }
            remove
            {
                this.Closed -= value;
            }
        }        

        public HlcTitleWindow()
        {
            InitializeComponent();
        }

        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.Focus();
            HlcPresetsCombo.ItemsSource = SimplePresets;
        }

        protected void OnTheTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes made while the tab control reports that it is normalizing are not
            // saved.
            if (TheTabControl.IsNormalizing)
            {
                return;
            }

            if (e.AddedItems.Count < 1 || !(e.AddedItems[0] is TabItem))
            {
                return;
            }

            // For a column with Id 3, the key is input_config_tab_selection_3 and the value is the
            // selected tab's Name.
            if (Column != null)
                SessionHandler.GetSessionHandler().SetAttribute("input_config_tab_selection_" + Column.Id, (e.AddedItems[0] as TabItem).Name);
        }

        private void ResetPositioningClicked(object sender, System.EventArgs e)
        {
            if (Positioning != null)
                Positioning.ResetPositionAndCropData();
        }

        private void Close_Window(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SaveToCompBinItem(object sender)
        {
            FBBinDataItem dataItem = sender as FBBinDataItem;
            if (dataItem == null) return;
            
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = "titlesbin_save";
            // The shortcut takes the item's Index minus one, so an item with Index 1 is sent as 0.
            args.SetValue(dataItem.Index-1);
            Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
        }

        private void OnClearClicked(object sender)
        {
            FBBinDataItem dataItem = sender as FBBinDataItem;
            if (dataItem == null) return;

            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = "titlesbin_clear";
            // This uses the same index shift as the save and select shortcuts.
            args.SetValue(dataItem.Index-1);
            Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
        }

        private void BinCombo_AliasEdited(object sender)
        {
        }

        private void BinCombo_SelectionChanged(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo == null) return;

            FBBinDataItem selectedItem = combo.SelectedItem as FBBinDataItem;
            if (selectedItem == null) return;

            // If file name does not exist, it must be a save presets on fly
            if (string.IsNullOrEmpty(selectedItem.Filename) == true)
            {
                // The empty slot is filled by saving the current title into it.
                SaveToCompBinItem(selectedItem);
            }
            else
            {
                ShortcutEventArgs args = new ShortcutEventArgs();
                args.ShortcutName = "titlesbin_select";
                args.SetValue(selectedItem.Index-1);
                Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
            }
            // Clearing the selection lets the same item be picked again. It also raises this
            // handler once more with no selected item, which returns early.
            combo.SelectedIndex = -1;
        }

        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // EditControl cleans up before the window closes.
            if (EditControl != null)
                EditControl.CleanUpClose();
        }
    }
}
