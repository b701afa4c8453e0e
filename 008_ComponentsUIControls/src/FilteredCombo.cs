/*
 * An editable combo box that filters its items as the user types and keeps a separate committed
 * selection. Key-up compares the text with the text saved at key-down. If the text is long enough,
 * it becomes the filter and the default view of ItemsSource is refreshed. FilterPredicate is
 * attached to that view while the drop-down is open and also applies any filter the view already
 * had. A selection made while the list is closed, or the one in place when it closes, is copied to
 * TrueSelectedItem. Losing focus or being hidden clears the text and filter and restores the
 * selection.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Data;

using FrameWork.Win32Utilities;

namespace Components.UI.Controls
{
    public class FilteredCombo : ComboBox
    {
        static FilteredCombo()
        {
            // MinimumSearchLength defaults to 3.
            MinimumSearchLengthProperty = DependencyProperty.Register("MinimumSearchLength",
                typeof(int), typeof(FilteredCombo), new UIPropertyMetadata(3));

            TrueSelectedItemProperty = DependencyProperty.Register("TrueSelectedItem",
                typeof(object), typeof(FilteredCombo),
                new PropertyMetadata(null, new PropertyChangedCallback(OnTrueSelectedItemChanged)));

            BlockChangesProperty = DependencyProperty.Register("BlockChanges",
                typeof(bool), typeof(FilteredCombo),
                new PropertyMetadata(false));

            UpAndDownShouldTraverseGroupsProperty = DependencyProperty.Register("UpAndDownShouldTraverseGroups",
                typeof(bool), typeof(FilteredCombo), new PropertyMetadata(false));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(FilteredCombo),
                new FrameworkPropertyMetadata(typeof(FilteredCombo)));
        }

        public static readonly DependencyProperty MinimumSearchLengthProperty;
        public static readonly DependencyProperty TrueSelectedItemProperty;
        public static readonly DependencyProperty BlockChangesProperty;
        
        /// <summary>
        /// Text as it stood at the end of the last OnPreviewKeyDown, so OnKeyUp can tell whether
        /// the key changed the text.
        /// </summary>
        private string _OldFilter = String.Empty;

        /// <summary>
        /// The string FilterPredicate matches against; an empty value lets every item through.
        /// </summary>
        private string _CurrentFilter = String.Empty;

        /// <summary>
        /// The two reasons for BlockChanges; ProcessBlockChanges combines them with OR, so one
        /// reason ending does not clear the other.
        /// </summary>
        bool _BlockChangesForResetText;
        bool _BlockChangesForDropDownOpen;

        public FilteredCombo()
        {
            IsVisibleChanged += OnIsVisibleChanged;

            DropDownOpened += new EventHandler(OnDropDownOpened);
            DropDownClosed += new EventHandler(OnDropDownClosed);

            // Built-in text search is off so that typing only filters; IsEditable brings in the
            // PART_EditableTextBox this class works with.
            IsTextSearchEnabled = false;
            IsEditable = true;
        }

        public object TrueSelectedItem
        {
            get
            {
                return GetValue(TrueSelectedItemProperty);
            }
            set
            {
                SetValue(TrueSelectedItemProperty, value);
            }
        }

        public bool BlockChanges
        {
            get
            {
                return (bool)GetValue(BlockChangesProperty);
            }
            set
            {
                SetValue(BlockChangesProperty, value);
            }
        }

        public static readonly DependencyProperty UpAndDownShouldTraverseGroupsProperty;
        public bool UpAndDownShouldTraverseGroups
        {
            get
            {
                return (bool)GetValue(UpAndDownShouldTraverseGroupsProperty);
            }
            set
            {
                SetValue(UpAndDownShouldTraverseGroupsProperty, value);
            }
        }

        [Description("Length of the search string that triggers filtering."), Category("Filtered ComboBox"), DefaultValue(3)]
        public int MinimumSearchLength
        {
            [DebuggerStepThrough]
            get { return (int)this.GetValue(MinimumSearchLengthProperty); }
            [DebuggerStepThrough]
            set { this.SetValue(MinimumSearchLengthProperty, value); }
        }

        /// <summary>
        /// Looked up from the template on every access; it is null until the template has been
        /// applied.
        /// </summary>
        protected TextBox EditableTextBox
        {
            get
            {
                return GetTemplateChild("PART_EditableTextBox") as TextBox;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Tab || e.Key == Key.Return)
            {
                // Tab and Return only close the list, which commits the selection in
                // OnDropDownClosed; the base handler does not see them.
                IsDropDownOpen = false;
            }
            else if (e.Key == Key.Escape)
            {
                // Escape discards browsing and returns to the committed item before closing, as
                // closing commits the selected item. A committed item that the filter hides cannot
                // be selected while open, so the browsed one is let go first and the committed one
                // is selected again once closing has taken the filter off.
                SelectedItem = null;
                SelectedItem = TrueSelectedItem;
                IsDropDownOpen = false;
                SelectedItem = TrueSelectedItem;
            }
            else if (e.Key == Key.Right && IsDropDownOpen && SelectedIndex >= 0 && SelectedIndex < Items.Count - 1)
            {
                // While the list is open, Right and Left step one item. At either end the
                // condition fails and the key falls through to the base handler; for example, with
                // 5 items, Right at index 4 does not step.
                SelectedIndex++;
            }
            else if (e.Key == Key.Left && IsDropDownOpen && SelectedIndex >= 1 && SelectedIndex < Items.Count)
            {
                SelectedIndex--;
            }
            else if (e.Key == Key.Up && IsDropDownOpen && UpAndDownShouldTraverseGroups)
            {
                // Up and Down jump to the first item of the previous or next group, but only when
                // group traversal is on.
                object newSelection = GetFirstItemInNewGroup(-1);
                if (newSelection != null)
                    SelectedItem = newSelection;
            }
            else if (e.Key == Key.Down && IsDropDownOpen && UpAndDownShouldTraverseGroups)
            {
                object newSelection = GetFirstItemInNewGroup(1);
                if (newSelection != null)
                    SelectedItem = newSelection;
            }
            else
            {
                // A Down that none of the branches above took opens the list and still goes to the
                // base handler.
                if (e.Key == Key.Down)
                    IsDropDownOpen = true;

                base.OnPreviewKeyDown(e);
            }

            // Runs for every key, whichever branch was taken.
            _OldFilter = Text;
        }

        /// <summary>
        /// Finds the group of the default view that holds SelectedItem and returns the first item
        /// of the group groupIndexDelta places away, wrapping at both ends. With 3 groups, -1 from
        /// group 0 gives group 2 and +1 from group 2 gives group 0. Returns null when no group
        /// holds the selection or the target group is empty. It also replaces _FilteredView with
        /// the current default view.
        /// </summary>
        protected Object GetFirstItemInNewGroup(int groupIndexDelta)
        {
            object returnValue = null;

            _FilteredView = CollectionViewSource.GetDefaultView(this.ItemsSource);
            
            foreach (CollectionViewGroup group in _FilteredView.Groups)
            {
                if (group.Items.Contains(this.SelectedItem))
                {
                    int groupIndex = _FilteredView.Groups.IndexOf(group) + groupIndexDelta;
                    if (groupIndex < 0)
                        groupIndex = _FilteredView.Groups.Count - 1;
                    if (groupIndex >= _FilteredView.Groups.Count)
                        groupIndex = 0;

                    var newGroup = _FilteredView.Groups[groupIndex] as CollectionViewGroup;

                    if (newGroup.Items.Count > 0)
                        returnValue = newGroup.Items[0];
                }
            }

            return returnValue;
        }
        
        protected override void OnKeyUp(KeyEventArgs e)
        {
            bool appliedFilter = false;

            switch (e.Key)
            {
                // Arrow keys neither filter nor reach the base key-up handler.
                case Key.Up:
                case Key.Down:
                    break;
                case Key.Tab:
                case Key.Return:
                    // Tab and Return drop the typed filter; the base handler is not called.
                    ClearFilter();
                    break;
                default:
                    // Only a key that changed the text counts; keys that leave the text as it was
                    // go to the base handler.
                    if (Text != _OldFilter)
                    {
                        // Filtering runs for empty text or text of at least MinimumSearchLength
                        // characters, and only if the text before the key was not empty. With the
                        // default of 3, "ab" does not filter and closes the list, "abc" does
                        // filter, and the first character typed into an empty box never filters.
                        if (Text.Length == 0 || Text.Length >= MinimumSearchLength)
                        {
                            // Apply filter on text other than the first character.
                            if (!String.IsNullOrEmpty(_OldFilter))
                            {
                                string newFilter = Text;
                                int oldItemsCount = this.Items.Count;
                                int oldCaretIndex = EditableTextBox.CaretIndex;

                                // The selection is cleared before the refresh, and Text is set
                                // back to the typed filter after it, so the box ends up holding
                                // what was typed.
                                SelectedItem = null;
                                // The flag stops OnPreviewLostKeyboardFocus from resetting the
                                // text while focus moves to the combo itself. The queued action
                                // later returns focus to the inner text box, clears the flag and
                                // puts the caret back where it was.
                                _IgnoreLostFocus = true;
                                Focus();
                                Application.Current.Dispatcher.BeginInvoke(
                                    new Action(
                                        delegate()
                                        {
                                            Keyboard.Focus(EditableTextBox);
                                            _IgnoreLostFocus = false;
                                            EditableTextBox.SelectionStart = Int32.MaxValue;
                                            EditableTextBox.CaretIndex = oldCaretIndex;
                                        }
                                    ));

                                _CurrentFilter = newFilter;
                                RefreshFilter();

                                Text = newFilter;

                                EditableTextBox.SelectionStart = Int32.MaxValue;

                                // The list opens only with enough text and at least one item left
                                // after filtering.
                                bool shouldOpenDropDown = Text.Length >= MinimumSearchLength && Items.Count > 0;
                                // Reopening happens only when the list was already open, the
                                // filter got shorter and the item count changed. For example,
                                // going from "abcd" to "abc" while 4 items grow to 9 qualifies.
                                if (IsDropDownOpen && shouldOpenDropDown && oldItemsCount > 0 && oldItemsCount != Items.Count 
                                    && newFilter != null && newFilter.Length < _OldFilter.Length)
                                {
                                    // refresh the dropdown display
                                    IsDropDownOpen = false;
                                    IsDropDownOpen = true;
                                }
                                if (!IsDropDownOpen && shouldOpenDropDown)
                                {
                                    IsDropDownOpen = true;
                                }

                                e.Handled = true;
                            }
                        }
                        // Text that is too short closes the list, whether or not a filter was
                        // applied.
                        if (Text.Length < MinimumSearchLength)
                            IsDropDownOpen = false;

                        // Any text change skips the base key-up handler, even when the text was
                        // too short to filter.
                        appliedFilter = true;
                    }
                    if (!appliedFilter)
                        base.OnKeyUp(e);
                    break;
            }
        }

        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (!_IgnoreLostFocus)
            {
                // Focus leaving resets the text, unless the move was started by the refocus in
                // OnKeyUp.
                ResetText();
            }

            base.OnPreviewLostKeyboardFocus(e);
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible == false)
            {
                ResetText();
                // Dispatcher.Invoke in ResetText returns only after the restore has run, so
                // clearing this afterwards only stops later resets from falling back to it.
                _LastSelectedItem = null;
            }
        }

        void OnDropDownOpened(object sender, EventArgs e)
        {
            _BlockChangesForDropDownOpen = true;
            ProcessBlockChanges();

            if (this.ItemsSource != null)
            {
                // The predicate is removed before it is added, so reopening does not attach it
                // twice. The view's existing filter is saved in _CachedViewFilter. Adding with +=
                // builds a combined delegate whose result is that of the last member,
                // FilterPredicate, which applies the saved filter itself.
                _FilteredView = CollectionViewSource.GetDefaultView(this.ItemsSource);
                try
                {
                    if (_FilteredView != null)
                        _FilteredView.Filter -= FilterPredicate;
                }
                catch(Exception exc)
                {
                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ControlsHelper.FlattenException(exc), "WPF");
                }

                _CachedViewFilter = _FilteredView.Filter;
                _FilteredView.Filter += FilterPredicate;
            }
        }

        void OnDropDownClosed(object sender, EventArgs e)
        {
            // Commits first; SetTrueSelectedItem requires IsDropDownOpen to be false, which it is
            // by the time this event is raised.
            SetTrueSelectedItem();

            if (_FilteredView != null)
            {
                if (_FilteredView.Filter != null)
                {
                    // The text and selection are saved here and put back after the view's filter
                    // has been restored.
                    string oldText = Text;
                    int oldSelectionStart = EditableTextBox.SelectionStart;
                    int oldSelectionLength = EditableTextBox.SelectionLength;

                    // Removes FilterPredicate and the saved filter, then adds the saved filter
                    // back, so the view ends with only the filter it had before opening, or null
                    // if it had none. A failure in any step is logged and the next step still
                    // runs.
                    try
                    {
                        if (_FilteredView.Filter != null)
                            _FilteredView.Filter -= FilterPredicate;
                    }
                    catch(Exception exc)
                    {
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ControlsHelper.FlattenException(exc), "WPF");
                    }

                    try
                    {
                        if (_FilteredView.Filter != null)
                            _FilteredView.Filter -= _CachedViewFilter;
                    }
                    catch(Exception exc)
                    {
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ControlsHelper.FlattenException(exc), "WPF");
                    }
        
                    try
                    {
                        _FilteredView.Filter += _CachedViewFilter;
                    }
                    catch(Exception exc)
                    {
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ControlsHelper.FlattenException(exc), "WPF");
                    }
        
                    Text = oldText;
                    EditableTextBox.SelectionStart = oldSelectionStart;
                    EditableTextBox.SelectionLength = oldSelectionLength;
                }
            }

            // Lifts only the drop-down block; a pending ResetText block stays in force.
            _BlockChangesForDropDownOpen = false;
            ProcessBlockChanges();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            
            e.Handled = true;

            SetTrueSelectedItem();
        }

        /// <summary>
        /// Setting TrueSelectedItem from outside moves SelectedItem to it, and a null value clears
        /// the selection.
        /// </summary>
        protected static void OnTrueSelectedItemChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as FilteredCombo).SelectedItem = (sender as FilteredCombo).TrueSelectedItem;
        }

        protected void SetTrueSelectedItem()
        {
            // Browsing an open list or clearing the selection leaves TrueSelectedItem unchanged;
            // _LastSelectedItem keeps a copy for ResetText.
            if(!IsDropDownOpen && SelectedItem != null)
            {
                _LastSelectedItem = SelectedItem;
                TrueSelectedItem = SelectedItem;
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("True Selected Item Changed", "FILT");
            }            
        }

        private void ProcessBlockChanges()
        {
            // BlockChanges is written only when the combined value differs, so each transition
            // produces a single change.
            bool newBlockChanges = _BlockChangesForDropDownOpen || _BlockChangesForResetText;
            if (BlockChanges != newBlockChanges)
            {
                BlockChanges = newBlockChanges;
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("BlockChanges == " + BlockChanges.ToString(), "FILT");
            }
        }

        private void RefreshFilter()
        {
            // The selection is cleared across the refresh and set back afterwards.
            object oldSelectedItem = SelectedItem;

            SelectedItem = null;
            if (this.ItemsSource != null)
            {
                // Refresh runs the view's filter again; FilterPredicate takes part only while it
                // is attached, between drop-down open and close.
                ICollectionView view = CollectionViewSource.GetDefaultView(this.ItemsSource);

                if (view != null)
                    view.Refresh();
            }
            SelectedItem = oldSelectedItem;
        }

        private void ClearFilter()
        {
            _CurrentFilter = String.Empty;
            RefreshFilter();
        }

        /// <summary>
        /// Clears the text and filter at once. Through Dispatcher.Invoke it then restores the
        /// earlier selection, or _LastSelectedItem if there was none, and lifts the reset block.
        /// When called with _IgnoreLostFocus set, _OldFilter is kept, and neither the selection nor
        /// the reset block is restored here.
        /// </summary>
        private void ResetText()
        {
            object currentlySelectedItem = SelectedItem;

            if (!_IgnoreLostFocus)
            {
                _OldFilter = "";
            }

            Text = String.Empty;
            _BlockChangesForResetText = true;
            ProcessBlockChanges();

            ClearFilter();
            SelectedItem = null;

            if (!_IgnoreLostFocus)
            {
                Application.Current.Dispatcher.Invoke(
                    new Action(
                        delegate()
                        {
                            SelectedItem = currentlySelectedItem ?? _LastSelectedItem;
                            _BlockChangesForResetText = false;
                            ProcessBlockChanges();
                        }
                ), System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// True only while OnKeyUp moves focus and hands it back.
        /// </summary>
        private bool _IgnoreLostFocus = false;
        /// <summary>
        /// The last item committed by SetTrueSelectedItem; ResetText falls back to it.
        /// </summary>
        private object _LastSelectedItem = null;
        private ICollectionView _FilteredView = null;
        /// <summary>
        /// The view's own filter as found when the drop-down opened.
        /// </summary>
        private Predicate<object> _CachedViewFilter = null;

        /// <summary>
        /// Rejects null items and those the saved filter rejects; an empty filter accepts the rest.
        /// Otherwise it keeps items whose DisplayMemberPath property value, or ToString(), contains
        /// the filter ignoring case, so "new" matches "New York" and "Renew".
        /// </summary>
        private bool FilterPredicate(object value)
        {
            if (_CachedViewFilter != null && !_CachedViewFilter(value))
                return false;

            if (value == null)
                return false;

            if (String.IsNullOrEmpty(_CurrentFilter))
                return true;

            bool returnValue = false;

            try
            {
                if (!String.IsNullOrEmpty(this.DisplayMemberPath))
                    returnValue = (value.GetType().GetProperty(this.DisplayMemberPath).GetValue(value, null).ToString().ToLower().Contains(_CurrentFilter.ToLower()));
                else
                    returnValue = (value.ToString().ToLower().Contains(_CurrentFilter.ToLower()));

            }
            catch
            {
                // Reached when the property read fails, for example when DisplayMemberPath is a
                // nested path such as "Address.City" that GetProperty cannot find, or the value is
                // null.
                returnValue = (value.ToString().ToLower().Contains(_CurrentFilter.ToLower()));
            }

            return returnValue;
        }
    }
}
