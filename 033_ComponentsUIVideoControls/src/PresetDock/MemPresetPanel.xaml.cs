/*
 * Shows a set of memory presets from a MemPresetDockModel and turns user actions on them into
 * requests to that model. Setting Model copies it into DataContext through OnModelChanged. Each
 * handler takes the clicked preset from the sender's DataContext and passes it to the matching
 * Process method on the panel's DataContext, cast to the model. A left click loads a preset when
 * CanLoadPreset allows it and otherwise saves into it. Rename reveals an inline text box found in
 * the preset's generated container, and a gear click can hold an enclosing popup open for
 * KeepPopupOpenMS milliseconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Components.UI.Controls;
using Components.UI.Styles;
using Framework.UI;

namespace Components.UI.VideoControls.PresetDock
{
    public partial class MemPresetPanel : UserControl
    {
        #region Model Handling
        /// <summary>
        /// ColumnsProperty defines the property mapping of Columns.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(int), typeof(MemPresetPanel), new PropertyMetadata(3));

        /// <summary>
        /// RowsProperty defines the property mapping of Rows.
        /// </summary>
        public static readonly DependencyProperty RowsProperty = DependencyProperty.Register("Rows", typeof(int), typeof(MemPresetPanel), new PropertyMetadata(3));

        /// <summary>
        /// ModelProperty defines the property mapping of Model.
        /// </summary>
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model", typeof(MemPresetDockModel), typeof(MemPresetPanel), new PropertyMetadata(null, OnModelChanged));

        /// <summary>
        /// The feature flags that follow all default to true except HasGear, which defaults to
        /// false.
        /// </summary>
        public static readonly DependencyProperty HasContextMenuProperty = DependencyProperty.Register("HasContextMenu", typeof(bool), typeof(MemPresetPanel), new PropertyMetadata(true));

        public static readonly DependencyProperty HasGearProperty = DependencyProperty.Register("HasGear", typeof(bool), typeof(MemPresetPanel), new PropertyMetadata(false));

        public static readonly DependencyProperty HasRenameMenuItemProperty = DependencyProperty.Register("HasRenameMenuItem", typeof(bool), typeof(MemPresetPanel), new PropertyMetadata(true));

        public static readonly DependencyProperty HasImportMenuItemProperty = DependencyProperty.Register("HasImportMenuItem", typeof(bool), typeof(MemPresetPanel), new PropertyMetadata(true));

        public static readonly DependencyProperty HasExportMenuItemProperty = DependencyProperty.Register("HasExportMenuItem", typeof(bool), typeof(MemPresetPanel), new PropertyMetadata(true));

        public static readonly DependencyProperty HasDefaultMenuItemProperty = DependencyProperty.Register("HasDefaultMenuItem", typeof(bool), typeof(MemPresetPanel), new PropertyMetadata(true));

        public static readonly DependencyProperty HasClearMenuItemProperty =
            DependencyProperty.Register("HasClearMenuItem", typeof(bool), typeof(MemPresetPanel), new PropertyMetadata(true));

        public MemPresetDockModel Model
        {
            get { return (MemPresetDockModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }

        public bool HasContextMenu
        {
            get { return (bool)GetValue(HasContextMenuProperty); }
            set { SetValue(HasContextMenuProperty, value); }
        }

        public bool HasGear
        {
            // The getter turns the stored value into text and parses it back with bool.Parse; for
            // a stored bool this gives the same result as a direct cast.
            get { return bool.Parse(GetValue(HasGearProperty).ToString()); }
            set { SetValue(HasGearProperty, value); }
        }

        public bool HasRenameMenuItem
        {
            get { return bool.Parse(GetValue(HasRenameMenuItemProperty).ToString()); }
            set { SetValue(HasRenameMenuItemProperty, value); }
        }

        public bool HasImportMenuItem
        {
            get { return bool.Parse(GetValue(HasImportMenuItemProperty).ToString()); }
            set { SetValue(HasImportMenuItemProperty, value); }
        }

        public bool HasExportMenuItem
        {
            get { return bool.Parse(GetValue(HasExportMenuItemProperty).ToString()); }
            set { SetValue(HasExportMenuItemProperty, value); }
        }

        public bool HasDefaultMenuItem
        {
            get { return bool.Parse(GetValue(HasDefaultMenuItemProperty).ToString()); }
            set { SetValue(HasDefaultMenuItemProperty, value); }
        }

        public bool HasClearMenuItem
        {
            get { return bool.Parse(GetValue(HasClearMenuItemProperty).ToString()); }
            set { SetValue(HasClearMenuItemProperty, value); }
        }

        public MemPresetPanel()
        {
            // A local null value stops a parent's DataContext from being inherited, so bindings
            // stay empty until Model is set and OnModelChanged puts the model here.
            DataContext = null;

            this.InitializeComponent();

        }
        /// <summary>
        /// When true, CanLoadPreset returns true even if the preset has no saved file, so a left
        /// click always loads instead of saving.
        /// </summary>
        public bool LoadOnEmptyPresets { get; set; }

        #endregion

        private void OnSaveClicked(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is the preset item it was generated for, while the
            // panel's own DataContext is the model, which is only there once Model has been set.
            MemPreset memPreset = (sender as FrameworkElement).DataContext as MemPreset;

            (DataContext as MemPresetDockModel).ProcessSaveRequested(memPreset);

            // Marking the event handled stops it from bubbling on to ancestor elements.
            e.Handled = true;
        }

        /// <summary>
        /// A time in milliseconds; zero or a negative value turns off the popup hold in
        /// OnGearClicked.
        /// </summary>
        public int KeepPopupOpenMS { get; set; }

        private void OnGearClicked(object sender, RoutedEventArgs e)
        {
            // An enclosing Popup is only searched for when a hold time is set; otherwise
            // popupParent stays null and the hold steps below are skipped.
            Popup popupParent = KeepPopupOpenMS <= 0 ? null : ControlsHelper.FindSpecificParent<Popup>(this);
            bool staysOpen = false;
            if (popupParent != null)
            {
                // The popup's own StaysOpen value is saved so it can be put back after the hold;
                // forcing it to true keeps the popup from closing on clicks outside it.
                staysOpen = popupParent.StaysOpen;
                popupParent.StaysOpen = true;
            }
            MemPreset memPreset = (sender as FrameworkElement).DataContext as MemPreset;

            (DataContext as MemPresetDockModel).ProcessGearRequested(memPreset);

            e.Handled = true;

            if (popupParent != null)
            {
                // A background task waits and then restores StaysOpen through InvokeIfNecessary,
                // since the popup belongs to the UI thread. For example, with KeepPopupOpenMS set
                // to 500, the popup ignores outside clicks for about half a second after the gear
                // click.
                new Task(new Action(() => 
                {
                    Thread.Sleep(KeepPopupOpenMS);
                    NetUtilities.InvokeIfNecessary(new Action(() => { popupParent.StaysOpen = staysOpen; }));
                })).Start();
            }
        }

        private void OnDefaultPresetClicked(object sender, RoutedEventArgs e)
        {
            MemPreset memPreset = (sender as FrameworkElement).DataContext as MemPreset;

            (DataContext as MemPresetDockModel).ProcessDefaultRequested(memPreset);

            e.Handled = true;
        }

        private void OnImportPresetClicked(object sender, RoutedEventArgs e)
        {
            MemPreset memPreset = (sender as FrameworkElement).DataContext as MemPreset;

            (DataContext as MemPresetDockModel).ProcessImportRequested(memPreset);

            e.Handled = true;
        }

        private void OnExportPresetClicked(object sender, RoutedEventArgs e)
        {
            MemPreset memPreset = (sender as FrameworkElement).DataContext as MemPreset;
            (DataContext as MemPresetDockModel).ProcessExportRequested(memPreset);

            e.Handled = true;
        }

        private void OnClearPresetClicked(object sender, RoutedEventArgs e)
        {
            MemPreset memPreset = (sender as FrameworkElement).DataContext as MemPreset;
            (DataContext as MemPresetDockModel).ProcessClearRequested(memPreset);

            e.Handled = true;
        }


        /// <summary>
        /// True when LoadOnEmptyPresets is set, or when a file exists at the preset's
        /// SavedXmlFilename.
        /// </summary>
        private bool CanLoadPreset(MemPreset memPreset)
        {
            return (LoadOnEmptyPresets) || (File.Exists(memPreset.SavedXmlFilename));
        }

        private void OnMemPresetMouseDown(object sender, MouseButtonEventArgs e)
        {
            MemPreset memPreset = (sender as FrameworkElement).DataContext as MemPreset;
            if (memPreset != null)
            {
                // Example: if LoadOnEmptyPresets is false and no file exists at the preset's
                // SavedXmlFilename, the click saves into that slot instead of loading it.
                if (CanLoadPreset(memPreset))
                {
                    (DataContext as MemPresetDockModel).ProcessLoadRequested(memPreset);
                }
                else
                {
                    (DataContext as MemPresetDockModel).ProcessSaveRequested(memPreset);
                }
            }

                // The event is marked handled even when the sender carries no preset.
                e.Handled = true;
        }
        private void OnMemPresetRightMouseDown(object sender, MouseButtonEventArgs e)
        {
            MemPreset memPreset = (sender as FrameworkElement).DataContext as MemPreset;

            // The context menu opens through the preset's IsContextMenuOpen property, which relies
            // on the sender's DataContext being a MemPreset.
            memPreset.IsContextMenuOpen = true;

            e.Handled = true;
        }

        private void OnRenamePresetClicked(object sender, RoutedEventArgs e)
        {
            MemPreset memPreset = (sender as FrameworkElement).DataContext as MemPreset;
            // The name editor lives inside the item's generated template, so it is looked up
            // through the items control rather than held in a field.
            ClickAwayTextBox nameTextBox = GetClickAwayTextBoxForMemPreset(memPreset);

            if (nameTextBox != null)
            {
                nameTextBox.Visibility = Visibility.Visible;
                nameTextBox.Focus();
                Keyboard.Focus(nameTextBox);
                // The handler variable is declared first so the lambda can unsubscribe itself. The
                // rename is then applied through Model.SpoofRenameShortcut exactly once, the first
                // time the box loses focus.
                RoutedEventHandler lostFocusHandler = null;
                lostFocusHandler = new RoutedEventHandler((lostFocusSender, lostFocusArgs) =>
                {
                    nameTextBox.LostFocus -= lostFocusHandler;
                    Model.SpoofRenameShortcut(memPreset);
                });
                nameTextBox.LostFocus += lostFocusHandler;
                // The event is marked handled only when a text box was found and shown.
                e.Handled = true;
            }
        }

        private ClickAwayTextBox GetClickAwayTextBoxForMemPreset(MemPreset memPreset)
        {
            ClickAwayTextBox clickAwayTextBox = null;
            // ContainerFromItem returns null when no container has been generated for the item,
            // and in that case the method returns null.
            ContentPresenter contentPresenter = TheItemsControl.ItemContainerGenerator.ContainerFromItem(memPreset) as ContentPresenter;
            if (contentPresenter != null)
            {
                IEnumerable<ClickAwayTextBox> clickAwayTextBoxes = WpfUtilities.FindVisualChildren<ClickAwayTextBox>(contentPresenter);
                // When the template holds more than one ClickAwayTextBox, the first one found by
                // the visual-tree search is used.
                if (clickAwayTextBoxes.Count() > 0)
                {
                    clickAwayTextBox = clickAwayTextBoxes.First();
                }
            }

            return clickAwayTextBox;
        }

        /// <summary>
        /// Hides the name box once editing ends; Hidden keeps its layout space, unlike Collapsed.
        /// Senders of any other type are ignored.
        /// </summary>
        public void OnTextEntryFinishedEditing(object sender, FinishedEditingEventArgs e)
        {
            if (sender is ClickAwayTextBox)
            {
                (sender as ClickAwayTextBox).Visibility = Visibility.Hidden;
            }
        }

        #region PrivateMethods

        /// <summary>
        /// Called when the ModelProperty has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnModelChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as MemPresetPanel).DataContext = (sender as MemPresetPanel).Model;
        }

        #endregion
    }
}
