using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Components.UI.Controls;
using System.Windows.Resources;


namespace Components.UI.VideoControls
{
    /// <summary>
    /// Interaction logic for AutoCompleteTextBox.xaml
    /// </summary>
    public partial class AutoCompleteTextBox : UserControl
    {
        #region Private Members

        /// <summary>
        /// Row height measured in SharedInit; ShowPopup sizes the popup with a fixed 22 per row
        /// instead.
        /// </summary>
        private double _itemHeight;
        /// <summary>
        /// Text as it was when the current suggestion list was built; arrow keys and clicks rebuild
        /// from this, not from the text the last pick wrote.
        /// </summary>
        private string _textBeforeChangedByCode;
        /// <summary>
        /// Set around edits made by this control so TextBox_TextChanged passes them on as events
        /// without starting a new lookup.
        /// </summary>
        private bool _textChangedByCode;
        private Thread _asyncThread;

        private bool _disabled;
        private bool _asynchronous;
        private bool _autoAppend;
        /// <summary>
        /// True when the last key was Delete or Backspace, so a deletion is not undone by appending
        /// the first suggestion again.
        /// </summary>
        private bool _supressAutoAppend;
        private bool _popupOnTop = true;
        private IAutoCompleteDataProvider _dataProvider = new DataLinkDataProvider();

        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string),
            typeof(AutoCompleteTextBox),
            new PropertyMetadata());

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Determines whether spell checking is enabled
        /// This will not cause an immediate update of the text box, and therefore
        /// will not reflect the effect of the spell check until text is changed
        /// </summary>
        public bool SpellCheck
        {
            get { return (bool)GetValue(SpellCheckProperty); }
            set { SetValue(SpellCheckProperty, value); }
        }


        public static readonly DependencyProperty SpellCheckProperty =
            DependencyProperty.Register("SpellCheck", typeof(bool), typeof(AutoCompleteTextBox),
                             new PropertyMetadata(false, OnSpellCheckChanged));


        /// <summary>
        /// Determines the alignment of the text inside of the textbox when it is not in focus
        /// </summary>
        public VerticalAlignment VerticalTextAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalTextAlignmentProperty); }
            set { SetValue(VerticalTextAlignmentProperty, value); }
        }


        public static readonly DependencyProperty VerticalTextAlignmentProperty =
            DependencyProperty.Register("VerticalTextAlignment", typeof(VerticalAlignment), typeof(AutoCompleteTextBox),
                             new PropertyMetadata(VerticalAlignment.Center));


        /// <summary>
        /// Index into <see cref="TextBox.Text"/> where the caret is placed.
        /// </summary>
        public int CaretIndex
        {
            get { return _textBox.CaretIndex; }
            set { _textBox.CaretIndex = value; }
        }

        /// <summary>
        /// The start of selection.
        /// </summary>
        public int SelectionStart
        {
            get { return _textBox.SelectionStart; }
            set { _textBox.SelectionStart = value; }
        }

        /// <summary>
        /// The length of selection.
        /// </summary>
        public int SelectionLength
        {
            get { return _textBox.SelectionLength; }
            set { _textBox.SelectionLength = value; }
        }

        public int MaxLength
        {
            get { return _textBox.MaxLength; }
            set { _textBox.MaxLength = value; }
        }

        public bool AcceptsReturn
        {
            get { return _textBox.AcceptsReturn; }
            set { _textBox.AcceptsReturn = value; }
        }

        public TextWrapping TextWrapping
        {
            get { return _textBox.TextWrapping; }
            set { _textBox.TextWrapping = value; }
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return _textBox.VerticalScrollBarVisibility; }
            set { _textBox.VerticalScrollBarVisibility = value; }
        }

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return _textBox.HorizontalScrollBarVisibility; }
            set { _textBox.HorizontalScrollBarVisibility = value; }
        }
        #endregion

        #region Events

        public event TextChangedEventHandler TextChanged;

        #endregion

        #region Constructor

        public AutoCompleteTextBox(string initialText)
        {
            Text = initialText;
            SharedInit();
        }

        public AutoCompleteTextBox()
        {
            SharedInit();
        }

        private void SharedInit()
        {
            InitializeComponent();
            try
            {
                // Custom cursor from the assembly resources; any failure keeps the default cursor.
                Uri fileUri = new Uri("pack://application:,,,/Components.UI.VideoControls;component/Resources/DataLink.cur", UriKind.RelativeOrAbsolute);
                _textBox.Cursor = new Cursor((Application.GetResourceStream(fileUri)).Stream);
            }
            catch
            {
                // Failed to set cursor, use the default
            }

            // Measures one item's height by adding a throwaway item and removing it again.
            ListBoxItem listBoxItem = new ListBoxItem { Content = "TEMP_ITEM_FOR_MEASUREMENT" };
            _listBox.Items.Add(listBoxItem);
            _itemHeight = listBoxItem.ActualHeight;
            _listBox.Items.Clear();
        }

        #endregion

        #region Public Properties



        /// <summary>
        /// Scripted access to the auto-complete list.
        /// </summary>
        public IAutoCompleteDataProvider DataProvider
        {
            get { return _dataProvider; }
            set { _dataProvider = value; }
        }

        /// <summary>
        /// Prevents the control from performing auto-complete actions.
        /// </summary>
        public bool Disabled
        {
            get { return _disabled; }
            set
            {
                _disabled = value;
                if (_disabled && _popup != null)
                {
                    _popup.IsOpen = false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether auto-complete options are already being presented.
        /// </summary>
        public bool AutoCompleting
        {
            get { return _popup.IsOpen; }
        }

        /// <summary>
        /// Determines whether the data provider is called from a background thread.
        /// </summary>
        public bool Asynchronous
        {
            get { return _asynchronous; }
            set { _asynchronous = value; }
        }

        #region AutoAppend

        /// <summary>
        /// Determines whether the control should automatically append to the user's text
        /// an auto completion option.  The default is false.
        /// </summary>
        public bool AutoAppend
        {
            get { return _autoAppend; }
            set { _autoAppend = value; }
        }
        #endregion

        /// <summary>
        /// Determines whether text should be selected when the textbox receives focus.
        /// </summary>
        public bool SelectAllOnFocus
        {
            get { return TextBoxProperties.GetSelectAllTextOnFocus(_textBox); }
            set { TextBoxProperties.SetSelectAllTextOnFocus(_textBox, value); }
        }


        #endregion

        #region Event Handlers

        private static void OnSpellCheckChanged
        (object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Right-click handler.  This works in conjunction with a MenuItem that
        /// has its ItemsSource="{Binding SpellingError.Suggestions}"
        /// </summary>
        private void txtBox_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Cast the object into a ContextMenu var
            ContextMenu contextMenu = this.Resources["ctxMenu"] as ContextMenu;
            // Check that the resource is a context menu
            if (contextMenu == null)
            {
                // We don't have a context menu
                return;
            }

            // Clear any spell check menus added earlier
            ClearSpellCheckMenuItems(contextMenu);

            // Check, where is the cursor currently
            int pos = _textBox.CaretIndex;
            // Get the spelling error (if there is one)
            SpellingError error = _textBox.GetSpellingError(pos);
            // Check have we found an spelling mistake
            if (error != null)
            {
                // Add a horizontal splitter (so ordinary ctxMenu is separated from the spelling error ctxMenu)
                Separator sep = new Separator();
                sep.Tag = "NTKSPELL";
                _textBox.ContextMenu.Items.Insert(0, sep);

                // Add the "Ignore All" item
                MenuItem item = GetMenu("Ignore All", EditingCommands.IgnoreSpellingError, _textBox);
                item.Tag = "NTKSPELL";
                _textBox.ContextMenu.Items.Insert(0, item);

                // Check, how many suggestions the mistake has
                if (error.Suggestions.Count() > 0)
                {
                    // Add a split before adding the suggestions
                    Separator s = new Separator();
                    s.Tag = "NTKSPELL";
                    _textBox.ContextMenu.Items.Insert(0, s);
                }

                // Now iterate the suggestions, each inserted at the top
                foreach (string suggestion in error.Suggestions)
                {
                    // Create a menu item for this suggestion
                    item = GetMenu(suggestion, EditingCommands.CorrectSpellingError, _textBox);
                    item.Tag = "NTKSPELL";
                    // Insert the menu item
                    _textBox.ContextMenu.Items.Insert(0, item);
                }
            }
        }

        /// <summary>
        /// Creates and initializes a MenuItem.
        /// </summary>
        /// <param name="header">MenuItem header, also passed as the command parameter</param>
        /// <param name="command">Command the item invokes</param>
        /// <param name="target">Element the command is executed on</param>
        /// <returns>A System.Windows.Controls.MenuItem type object</returns>
        private MenuItem GetMenu(string header, ICommand command, TextBoxBase target)
        {
            MenuItem menu = new MenuItem
            {
                // Set this property to the string you want to appear as the MenuItem header
                Header = header,
                Command = command,
                CommandParameter = header,
                CommandTarget = target
            };
            return menu;
        }

        /// <summary>
        /// Removes all the spell check menu items that we added last
        /// </summary>
        /// <param name="menu">ContextMenu to clear</param>
        private void ClearSpellCheckMenuItems(ContextMenu menu)
        {
            List<object> removeItems = new List<object>();

            // Iterate all menu items
            for (int index = 0; index < menu.Items.Count; index++)
            {
                FrameworkElement item = menu.Items[index] as FrameworkElement;
                // Do we have a spell check menu item?
                if (item != null && item.Tag != null
                && item.Tag.GetType() == typeof(string)
                && (item.Tag as string) == "NTKSPELL")
                {
                    // Add this item to our temporary deletion list
                    removeItems.Add(item);
                }
            }
            // Go through our temporary deletion list
            foreach (object itemToBeRemoved in removeItems)
            {
                // Remove the item from the ctxMenu
                menu.Items.Remove(itemToBeRemoved);
            }

            // Clear the temporary deletion list
            removeItems.Clear();
        }

        public void SelectAll()
        {
            _textBox.SelectAll();
        }

        public void Select(int start, int length)
        {
            _textBox.Select(start, length);
        }

        public void Paste()
        {
            _textBox.Paste();
        }

        /// <summary>
        /// Handles text changes to initiate an auto-complete options list.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Changes made in code, a disabled control or no provider still raise TextChanged but
            // never query suggestions.
            if (_textChangedByCode || Disabled || _dataProvider == null)
            {
                if (TextChanged != null)
                {
                    TextChanged(sender, e);
                }
                return;
            }

            string text = _textBox.Text;
            // Empty text closes the list rather than asking the provider to match nothing.
            if (string.IsNullOrEmpty(text))
            {
                _popup.IsOpen = false;
                if (TextChanged != null)
                {
                    TextChanged(sender, e);
                }
                return;
            }
            if (_asynchronous)
            {
                // Only the latest lookup matters, so a lookup still running is aborted before a
                // new one starts.
                if (_asyncThread != null && _asyncThread.IsAlive)
                    _asyncThread.Abort();
                // Caret and text are captured now, because the worker thread must not read the
                // TextBox.
                int caretIndex = _textBox.CaretIndex;
                _asyncThread = new Thread
                (
                    () =>
                    {
                        try
                        {
                            IEnumerable<string> items = _dataProvider.GetItems(text, caretIndex);
                            Dispatcher dispatcher = Application.Current.Dispatcher;
                            // Check that the text hasn't changed between the start of the async call and getting the items
                            // If it has, abort, because the suggestions list would be out of date
                            string currentText = dispatcher.Invoke(() => { return _textBox.Text; }).ToString();
                            if (text != currentText)
                            {
                                return;
                            }
                            dispatcher.Invoke(() => PopulatePopupList(items));
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.LogException(ex);
                        }
                    }
                );
                _asyncThread.Start();
            }
            else
            {
                IEnumerable<string> items = _dataProvider.GetItems(text, _textBox.CaretIndex);
                PopulatePopupList(items);
            }

            // Fire event in all other conditions
            if (TextChanged != null)
            {
                TextChanged(sender, e);
            }
        }

        /// <summary>
        /// Processes key down messages to provide navigation of the auto-complete options when present.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Worked out on every key, even while the list is closed, so PopulatePopupList knows
            // about the last key.
            _supressAutoAppend = e.Key == Key.Delete || e.Key == Key.Back;
            if (!_popup.IsOpen)
                return;
            // Both sides compare against Return, so only Enter closes the list here.
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                _popup.IsOpen = false;
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                _popup.IsOpen = false;
                e.Handled = true;
            }

            // Enter or Escape may have closed the list just above, so navigation is skipped.
            if (!_popup.IsOpen)
                return;
            int selected = _listBox.SelectedIndex;
            if (e.Key == Key.Up)
            {
                // Up from no selection wraps to the last item, while Down from no selection goes
                // to the first.
                if (selected == -1)
                    selected = _listBox.Items.Count - 1;
                else
                    selected--;
            }
            else if (e.Key == Key.Down)
            {
                selected++;
            }

            if (selected != _listBox.SelectedIndex)
            {
                string text;
                // A multipart provider splices the picked item into the text at the caret instead
                // of replacing the whole text.
                IAutoMultipartDataProvider dp = _dataProvider as IAutoMultipartDataProvider;
                if (dp != null)
                {
                    // The index is not range checked here, so Down past the last item goes out of
                    // range.
                    _listBox.SelectedIndex = selected;
                    _listBox.ScrollIntoView(_listBox.SelectedItem);
                    string suggest = _listBox.SelectedItem as string;
                    if (!string.IsNullOrEmpty(suggest))
                    {
                        int cursorPos = _textBox.CaretIndex;
                        // cursorPos goes in as the caret position and comes back as the caret
                        // position after the splice.
                        text = dp.GetText(_textBeforeChangedByCode, suggest, ref cursorPos);
                        // The text is set directly and not through UpdateText, because UpdateText
                        // would move the caret to the end.
                        _textChangedByCode = true;
                        // UpdateText sets the text pos to the end
                        _textBox.Text = text;
                        _textBox.CaretIndex = cursorPos;
                        _textChangedByCode = false;
                    }
                }
                else
                {
                    // Moving past either end selects nothing and puts back the typed text.
                    if (selected < 0 || selected > _listBox.Items.Count - 1)
                    {
                        text = _textBeforeChangedByCode;
                        _listBox.SelectedIndex = -1;
                    }
                    else
                    {
                        _listBox.SelectedIndex = selected;
                        _listBox.ScrollIntoView(_listBox.SelectedItem);
                        text = _listBox.SelectedItem as string;
                    }
                    UpdateText(text, false);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handling the press on an item keeps the ListBox from taking focus and mouse capture; the
        /// pick happens on button up.
        /// </summary>
        private void ListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point mousePos = e.GetPosition(_listBox);
            HitTestResult hit = VisualTreeHelper.HitTest(_listBox, mousePos);
            if (hit == null)
                return;
            for (DependencyObject current = hit.VisualHit; current != null;
                 current = VisualTreeHelper.GetParent(current))
                if (current is ListBoxItem)
                {
                    e.Handled = true;
                    return;
                }
        }

        private void ListBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // While something holds the mouse capture, hover does not change the selection.
            if (Mouse.Captured != null)
                return;
            Point mousePos = e.GetPosition(_listBox);
            HitTestResult hit = VisualTreeHelper.HitTest(_listBox, mousePos);
            if (hit == null)
                return;
            for (DependencyObject current = hit.VisualHit; current != null; current = VisualTreeHelper.GetParent(current))
                if (current is ListBoxItem)
                {
                    (current as ListBoxItem).IsSelected = true;
                    return;
                }
        }

        private void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem listBoxItem = null;

            // Walks up from the element clicked to find the ListBoxItem that holds it, if any.
            for (DependencyObject current = e.OriginalSource as DependencyObject; current != null;
                 current = VisualTreeHelper.GetParent(current))
            {
                if (current is ListBoxItem)
                {
                    listBoxItem = current as ListBoxItem;
                    break;
                }
            }

            if (listBoxItem != null)
            {
                _popup.IsOpen = false;
                string text;
                IAutoMultipartDataProvider dp = _dataProvider as IAutoMultipartDataProvider;
                if (dp != null)
                {
                    string suggest = listBoxItem.Content as string;
                    if (!string.IsNullOrEmpty(suggest))
                    {
                        int cursorPos = _textBox.CaretIndex;
                        text = dp.GetText(_textBeforeChangedByCode, suggest, ref cursorPos);
                        _textChangedByCode = true;
                        // UpdateText sets the text pos to the end
                        _textBox.Text = text;
                        _textBox.CaretIndex = cursorPos;
                        _textChangedByCode = false;
                    }
                }
                else
                {
                    UpdateText(listBoxItem.Content as string, true);
                }
            }

        }


        private void PopulatePopupList(IEnumerable<string> items)
        {
            if (_listBox == null)
                return;
            string tbText = _textBox.Text;
            // The provider's results are set as ItemsSource. A provider returning null leaves the
            // list empty.
            _listBox.ItemsSource = items;

            const int kMinAutoCompleteItemCount = 1;

            // kMinAutoCompleteItemCount - 1 is 0, so this only closes the list when there are no
            // items.
            if (_listBox.Items.Count == kMinAutoCompleteItemCount - 1)
            {
                _popup.IsOpen = false;
                return;
            }

            string firstElement = _listBox.Items[0] as string;

            // A single suggestion equal to the typed text, ignoring case, adds nothing, so the
            // list stays closed.
            if (_listBox.Items.Count == kMinAutoCompleteItemCount
                && tbText.Equals(firstElement, StringComparison.OrdinalIgnoreCase))
            {
                _popup.IsOpen = false;
                return;
            }

            _listBox.SelectedIndex = -1;
            // The text is saved before any auto append below changes it.
            _textBeforeChangedByCode = tbText;
            if (_listBox.Items.Count > 0)
                _listBox.ScrollIntoView(_listBox.Items[0]);

            ShowPopup();

            // Auto append only applies when the caret sits at the end of the text with nothing
            // selected.
            if (AutoAppend && !_supressAutoAppend && _textBox.SelectionLength == 0 &&
                _textBox.SelectionStart == _textBox.Text.Length)
            {
                _textChangedByCode = true;
                try
                {
                    string appendText;
                    IAutoAppendDataProvider dp = _dataProvider as IAutoAppendDataProvider;
                    if (dp != null)
                    {
                        // The provider decides the suffix. Otherwise the rest of the first item is
                        // appended only when it starts with the typed text.
                        appendText = dp.GetAppendText(tbText, firstElement);
                    }
                    else
                    {
                        appendText = firstElement != null && firstElement.StartsWith(_textBox.Text, StringComparison.OrdinalIgnoreCase)
                            ? firstElement.Substring(_textBox.Text.Length)
                            : null;
                    }
                    if (!string.IsNullOrEmpty(appendText))
                        _textBox.SelectedText = appendText;
                }
                finally
                {
                    _textChangedByCode = false;
                }
            }
        }

        #endregion

        #region Private Methods

        private bool PopupOnTop
        {
            get { return _popupOnTop; }
            set
            {
                if (_popupOnTop == value)
                    return;
                _popupOnTop = value;
            }
        }

        private void ShowPopup()
        {
            int itemCount;
            bool popupOnTop = false;
            // Shows at most 9 rows: with 3 items the height is 3 x 22 = 66, and with 40 items it
            // is 9 x 22 = 198.
            itemCount = Math.Min(10, _listBox.Items.Count + 1) - 1;
            PopupOnTop = popupOnTop;
            _popup.Height = itemCount * 22d;
            _popup.IsOpen = true;
            // Removed first so repeated calls leave only one Closed handler attached.
            _popup.Closed -= ActivateMainWindowOnPopupClosed;
            _popup.Closed += ActivateMainWindowOnPopupClosed;
        }

        private void ActivateMainWindowOnPopupClosed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Activate();
        }

        private void UpdateText(string text, bool selectAll)
        {
            // Mark the change as made in code so the TextChanged handler skips it
            _textChangedByCode = true;
            _textBox.Text = text;
            // Highlight the new name
            if (selectAll)
            {
                _textBox.SelectAll();
            }
            else
            {
                // Set the caret position to the end of the string
                _textBox.SelectionStart = text.Length;
            }
            _textChangedByCode = false;

        }
        #endregion

        #region Event Handlers

        private void _rootControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focus that lands on the UserControl is passed on to the inner TextBox.
            _textBox.Focus();
        }

        private void _rootControl_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _textBox.Focus();
        }

     

        private void _rootControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _textBox.Focus();
        }
        #endregion

        #region Focus Logic

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            FocusChanged(HasFocus());
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            FocusChanged(HasFocus());
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);

            // The popup holds the list outside the visual tree, so focus is checked again before
            // the list is closed.
            FocusChanged((bool)e.NewValue);
        }

        private void FocusChanged(bool hasFocus)
        {
            // The list closes only when focus has really left the control.
            if (!hasFocus && _popup != null && _popup.IsOpen)
                _popup.IsOpen = false;
        }


        protected bool HasFocus()
        {
            {
                DependencyObject parent;
                // Uses keyboard focus when it is inside this control, and logical focus otherwise.
                var current = IsKeyboardFocusWithin
                                   ? Keyboard.FocusedElement as DependencyObject
                                   : FocusManager.GetFocusedElement(this) as DependencyObject;
                while (current != null)
                {
                    if (current == this)
                        return true;
                    // When the visual parent is null, the logical parent is used, so elements
                    // inside the popup still count as within this control.
                    parent = VisualTreeHelper.GetParent(current);
                    if (parent == null)
                    {
                        var contentElement = current as FrameworkElement;
                        if (contentElement != null)
                            parent = contentElement.Parent;
                    }
                    current = parent;
                }
            }
            return false;
        }
        #endregion
    }
}
