/*
 * Code-behind for a tabbed panel of title presets bound to an FBBinDataItem, with one list of
 * animation presets (CgState) and one of data presets (CgData). Clicks read the preset from the
 * clicked element's DataContext and turn it into a named shortcut, fired through the shared
 * Shortcuts registry. The name is built from the preset's ShortcutsPrefix plus a fixed action
 * suffix and carries the preset Index. HasEdit gates storing presets and the context menu, and
 * selecting an empty slot falls back to storing. Renaming reveals the item's in-template text box
 * and hides it again when editing finishes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Serialization;

using Framework.UI;

using Components.UI.VideoControls;
using Components.UI.VideoControls.CG;
using Components.UI.Shortcuts;

namespace Components.UI.CG
{
    public partial class TitlePresetsTabs : UserControl
    {
        /// <summary>
        /// Defaults to true. When false, both store handlers return early and the context menu is
        /// suppressed, while the select, clear and rename handlers still run.
        /// </summary>
        public static readonly DependencyProperty HasEditProperty = DependencyProperty.Register("HasEdit", typeof(bool), typeof(TitlePresetsTabs), new PropertyMetadata(true));
        [System.ComponentModel.Category("ZennoNia")]
        [System.ComponentModel.Description("Do the items in this panel allow editing?")]
        public bool HasEdit
        {
            get { return (bool)GetValue(HasEditProperty); }
            set { SetValue(HasEditProperty, (value)); }
        }

        public static readonly DependencyProperty PresetWidthProperty = DependencyProperty.Register("PresetWidth", typeof(Double), typeof(TitlePresetsTabs), new PropertyMetadata(110.0)); 
        public Double PresetWidth
        {
            get { return (Double)GetValue(PresetWidthProperty); }
            set { SetValue(PresetWidthProperty, (value)); }
        }
        
        public static readonly DependencyProperty DataPresetHeightProperty = DependencyProperty.Register("DataPresetHeight", typeof(Double), typeof(TitlePresetsTabs), new PropertyMetadata(36.0)); 
        public Double DataPresetHeight
        {
            get { return (Double)GetValue(DataPresetHeightProperty); }
            set { SetValue(DataPresetHeightProperty, (value)); }
        }

        public TitlePresetsTabs ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs whenever visibility changes in either direction. For a bound item that is not
        /// animated, it selects the data presets tab. Contexts that are not an FBBinDataItem are
        /// ignored.
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FBBinDataItem item = DataContext as FBBinDataItem;
            if (item == null)
                return;
            if (item.IsAnimated == false) DataPresets_tab.IsSelected = true;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the thumbnail requests happen once per control, because
            // WPF can raise Loaded again each time the control is re-added to the visual tree.
            Loaded -= OnLoaded;
            FBBinDataItem item = DataContext as FBBinDataItem;
            if (item == null)
                return;
            // Queues every layer state of the item with the shared thumbnail generator; an item
            // with no states queues nothing.
            foreach (var state in item.LayerStates)
            {
                BinThumbnailGenerator.Instance.Add(state);
            }
        }

        // preset snapshot buttons for animation presets
        private void OnSnapshotAnimClicked(object sender, RoutedEventArgs e)
        {
            // Storing is refused in read-only panels. OnSelectAnimClicked also routes empty slots
            // here, so with HasEdit false such a click does nothing.
            if (!this.HasEdit)
                return;
            FrameworkElement element = (FrameworkElement)sender;
            if (element == null)
                return;
            var cgState = (CgState)element.DataContext;
            if (cgState == null || string.IsNullOrEmpty(cgState.ShortcutsPrefix))
                return;
            var args = new ShortcutEventArgs();
            // The shortcut name is the prefix plus a fixed action suffix; for example, prefix "t1"
            // gives "t1_title_store_anim_preset". The handler under that name receives the preset
            // index and an empty name.
            args.ShortcutName = cgState.ShortcutsPrefix + "_title_store_anim_preset";
            args.SetValue("preset", cgState.Index);
            args.SetValue("name", string.Empty);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
        }


        public ICommand AliasEditFinishedCommand
        {
            get
            {
                // Each read builds a new command wrapping AliasEditFinished, so whatever the
                // binding supplies as command parameter arrives as its sender.
                return new Framework.UI.Commands.DelegateCommandWithParameter(new Action<object>(AliasEditFinished));
            }
        }

        private void AliasEditFinished(object sender) // for anim presetes data presets 
        {
            // Dispatch compares exact runtime types, so objects of any other type, including
            // subclasses of CgState or CgData, send nothing.
            if (sender.GetType() == typeof(CgState))
            {
                CgState cgState = (CgState)sender;
                if (cgState == null || string.IsNullOrEmpty(cgState.ShortcutsPrefix))
                    return;
                var args = new ShortcutEventArgs();
                // The rename request carries the preset index and an empty name; the edited alias
                // text is not passed along here.
                args.ShortcutName = cgState.ShortcutsPrefix + "_title_rename_anim_preset";
                args.SetValue("preset", cgState.Index);
                args.SetValue("name", string.Empty);
                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
            }
            else if (sender.GetType() == typeof(CgData))
            {
                CgData cgData = (CgData)sender;
                if (cgData == null || string.IsNullOrEmpty(cgData.ShortcutsPrefix))
                    return;
                var args = new ShortcutEventArgs();
                args.ShortcutName = cgData.ShortcutsPrefix + "_title_rename_data_preset";
                args.SetValue("preset", cgData.Index);
                args.SetValue("name", string.Empty);
                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
            }
        }

        private void OnSelectAnimClicked(object sender, RoutedEventArgs e) // animated presets only
        {
            FrameworkElement element = (FrameworkElement)sender;
            if (element == null)
                return;
            var cgState = (CgState)element.DataContext;
            if (cgState == null || string.IsNullOrEmpty(cgState.ShortcutsPrefix))
                return;
            // When HasClear is false, the click becomes a store request for that slot instead of a
            // select, still subject to the HasEdit check there.
            if (!cgState.HasClear)
            {
                this.OnSnapshotAnimClicked(sender, e);
                return;
            }
            var args = new ShortcutEventArgs();
            args.ShortcutName = cgState.ShortcutsPrefix + "_title_select_anim_preset";
            args.SetValue("preset", cgState.Index);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);

        }

        // preset snapshot buttons for presets
        private void OnSnapshotDataClicked(object sender, RoutedEventArgs e)
        {
            if (!HasEdit)
                return;
            FrameworkElement element = (FrameworkElement)sender;
            if (element == null)
                return;
            var cgData = (CgData)element.DataContext;
            if (cgData == null || string.IsNullOrEmpty(cgData.ShortcutsPrefix))
                return;
            var args = new ShortcutEventArgs();
            args.ShortcutName = cgData.ShortcutsPrefix + "_title_store_data_preset";
            // Data preset stores always send playlist index 0 from this panel.
            args.SetValue("playlist_index", 0);
            args.SetValue("preset", cgData.Index);
            args.SetValue("name", string.Empty);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
        }

        // clear preset buttons
        public void OnClearAnimClicked(object sender, RoutedEventArgs e)
        {
            // Unlike storing, clearing is not gated by HasEdit.
            FrameworkElement element = (FrameworkElement)sender;
            if (element == null)
                return;
            var cgState = (CgState)element.DataContext;
            if (cgState == null || string.IsNullOrEmpty(cgState.ShortcutsPrefix))
                return;
            var args = new ShortcutEventArgs();
            args.ShortcutName = cgState.ShortcutsPrefix + "_title_clear_anim_preset";
            args.SetValue("preset", cgState.Index);
            args.SetValue("name", string.Empty);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
        }

        // clear preset buttons
        private void OnClearDataClicked(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            if (element == null)
                return;
            var cgData = (CgData)element.DataContext;
            if (cgData == null || string.IsNullOrEmpty(cgData.ShortcutsPrefix))
                return;
            var args = new ShortcutEventArgs();
            args.ShortcutName = cgData.ShortcutsPrefix + "_title_clear_data_preset";
            args.SetValue("preset", cgData.Index);
            args.SetValue("name", string.Empty);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
        }

        private void OnSelectDataClicked(object sender, RoutedEventArgs e) // presets only, animated presets are handled by OnSelectAnimClicked
        {
            FrameworkElement element = (FrameworkElement)sender;
            if (element == null)
                return;
            var cgData = (CgData)element.DataContext;
            if (cgData == null || string.IsNullOrEmpty(cgData.ShortcutsPrefix))
                return;

            // A data preset with no Name turns the click into a store request, which HasEdit can
            // still block; only named presets are selected.
            if (string.IsNullOrEmpty(cgData.Name))
            {
                this.OnSnapshotDataClicked(sender, e);
                return;
            }
            var args = new ShortcutEventArgs();
            args.ShortcutName = cgData.ShortcutsPrefix + "_title_select_data_preset";
            args.SetValue("preset", cgData.Index);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
        }

        public void OnRenameClicked(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            if (element == null)
                return;
            if (element.DataContext == null)
                return;

            // Each branch looks up the item's index in its own list and fetches the generated
            // ListBoxItem. ContainerFromIndex returns null when that container has not been
            // generated, and the method then stops.
            ListBoxItem listBoxItem = null;
            if (element.DataContext.GetType() == typeof(CgState))
            {
                CgState cgState = (CgState)element.DataContext;
                if (cgState == null)
                    return;
                int ix = this.AnimationStateListView.Items.IndexOf(cgState);
                if (ix < 0)
                    return;
                listBoxItem = (ListBoxItem)AnimationStateListView.ItemContainerGenerator.ContainerFromIndex(ix);
            }
            else if (element.DataContext.GetType() == typeof(CgData))
            {
                CgData cgData = (CgData)element.DataContext;
                if (cgData == null)
                    return;
                int ix = this.TextDataListView.Items.IndexOf(cgData);
                if (ix < 0)
                    return;
                listBoxItem = (ListBoxItem)TextDataListView.ItemContainerGenerator.ContainerFromIndex(ix);
            }

            if (listBoxItem == null)
                return;

            // The rename box lives inside the item's DataTemplate, so it is found by name through
            // the template applied to the item's ContentPresenter, not through this control's own
            // namescope.
            ContentPresenter contentPresenter = WpfUtilities.FindVisualChild<ContentPresenter>(listBoxItem);
            if (contentPresenter == null)
                return;
            DataTemplate template = contentPresenter.ContentTemplate;
            if (template == null)
                return;
            Components.UI.Controls.ClickAwayTextBox textEntryBox = (Components.UI.Controls.ClickAwayTextBox)template.FindName("TheTextEntryBox", contentPresenter);
            if (textEntryBox == null)
                return;

            // OnTextEntryFinishedEditing hides the box again and detaches this handler.
            textEntryBox.FinishedEditing += OnTextEntryFinishedEditing;
            textEntryBox.Visibility = Visibility.Visible;
            // Focus() sets logical focus; Keyboard.Focus also directs keyboard input to the box,
            // so typing goes straight into it.
            textEntryBox.Focus();
            System.Windows.Input.Keyboard.Focus(textEntryBox);
        }


        public void OnTextEntryFinishedEditing(object sender, Components.UI.Controls.FinishedEditingEventArgs e)
        {
            Components.UI.Controls.ClickAwayTextBox textEntryBox = (Components.UI.Controls.ClickAwayTextBox)sender;
            if (textEntryBox == null)
                return;

            // Only hides the box and unhooks the handler; the edited text is not read here.
            textEntryBox.Visibility = Visibility.Collapsed;
            textEntryBox.FinishedEditing -= OnTextEntryFinishedEditing;
        }

        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled stops the context menu from opening when the panel is not
            // editable.
            if (!HasEdit)
                e.Handled = true;
        }
    }

    /// <summary>
    /// Two-way Visibility/bool converter. Inverted picks which side is the source, and Not flips
    /// the polarity.
    /// </summary>
    public class VisToBool : System.Windows.Data.IValueConverter
    {
        private bool _inverted; // invert mapping
        public bool Inverted { get { return _inverted; } set { _inverted = value; } }

        private bool _not; // not in addition to or instead of invert mapping
        public bool Not { get { return _not; } set { _not = value; } }

        private object VisibilityToBool(object value)
        {
            // UnsetValue for a non-Visibility input makes the binding use its fallback or default
            // value instead of a wrong type.
            if (!(value is Visibility))
                return System.Windows.DependencyProperty.UnsetValue;
            // Only Visible counts as true, so Hidden and Collapsed both give false before Not is
            // applied; with Not set, Visible gives false and Collapsed gives true.
            return ((Visibility)value == Visibility.Visible) ^ Not;
        }

        private object BoolToVisibility(object value)
        {
            if (!(value is bool))
                return System.Windows.DependencyProperty.UnsetValue;
            // Never yields Hidden: (value XOR Not) true gives Visible, otherwise Collapsed. For
            // example, true with Not false gives Visible, and true with Not true gives Collapsed.
            return ((bool)value) ^ Not ? Visibility.Visible : Visibility.Collapsed;
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // With Inverted false, the source is a Visibility and the target a bool; Inverted true
            // swaps the roles, and ConvertBack mirrors whichever direction is chosen.
            if (!Inverted)
                return VisibilityToBool(value);
            else
                return BoolToVisibility(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!Inverted)
                return BoolToVisibility(value);
            else
                return VisibilityToBool(value);
        }

        #endregion
    }
}
