/*
 * Keeps a file browser's selection in step across several list boxes, each the content of an
 * expander in _listOfExpanders. Three pieces of state are shared by the handlers:
 * _listOfSelectedItems, the uri list that GetSelectedPaths hands out; _dictSelectedListBoxIndex,
 * which maps each list box to the item containers being tracked; and the WPF selection of each
 * ListBox. The mouse-down handler either swallows a click on the one tracked item, collapses a
 * two-item selection to the clicked item, or clears everything. The keyboard-focus handler
 * rebuilds the tracked state for Shift, arrow-key and plain focus changes. The Selected and
 * Unselected handlers add and remove uris, and the Selected handler can call the focus handler
 * itself. Double-clicking an item passes its uri to a deferred close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Framework.UI;
using Framework.Types;
using Framework.Types.Attributes;
using Framework.UI.InputControl;
using Framework.UI.Services;
using Framework.Win32Utilities;
using Framework.Win32Utilities.Enums;
using Components.UI.ViewModels.Configuration;
using Components.UI.Controls.Services;
using Components.UI.DropControls.ViewModels;
using Components.UI.Controls;
using Components.UI.WindowedControls;

namespace Components.UI.FileBrowsers
{
    /// <summary>
    /// Interaction logic for FileBrowser.xaml
    /// </summary>
    public partial class FileBrowser : ModalWindow
    {
        /// <summary>
        /// Both branches take the same steps: ignore the click when the window is hidden or the
        /// item has no data, mark it handled, and pass the item's uri on. The Image branch does not
        /// check the sender's type before casting it to ListBoxItem.
        /// </summary>
        private void ListBoxItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.DirectlyOver is Image)
            {
                if (!IsVisible) return;
                if (((ListBoxItem)sender).DataContext == null) return;
                e.Handled = true;
                CloseFileBrowserWhenDblClicked(e, ((WriteableBitmapUriSource)((ListBoxItem)sender).DataContext).uri);
            }
            else if (sender is ListBoxItem)
            {
                if (!IsVisible) return;
                if (((ListBoxItem)sender).DataContext == null) return;
                e.Handled = true;
                CloseFileBrowserWhenDblClicked(e, ((WriteableBitmapUriSource)((ListBoxItem)sender).DataContext).uri);
            }
        }
       
        /// <summary>
        /// The event args are not used. Only the uri and a span of 333.33 ms reach
        /// deferMediaBrowserClose.
        /// </summary>
        private void CloseFileBrowserWhenDblClicked(MouseButtonEventArgs e, Uri uri)
        {
            deferMediaBrowserClose.Defer(TimeSpan.FromMilliseconds(333.33), uri);
        }

        private void ListBoxPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {   
            // The check is queued with BeginInvoke, so it runs after this handler returns. The OK
            // button is enabled when any expander's list has at least one selected item.
            Ok_Button.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (_listOfExpanders != null && _listOfExpanders.Count() > 0)
                    Ok_Button.IsEnabled = _listOfExpanders.Any(delegate(Expander le)
                    {
                        return ((ListBox) le.Content).SelectedItems != null
                               && ((ListBox) le.Content).SelectedItems.Count != 0;
                    });
            }));

            // This handles the case where exactly one item in one list box is tracked. A click
            // that lands on that same item, matched by LocalPath, is marked handled. Every path in
            // this block returns, so the code below runs only for other tracked states.
            if (_dictSelectedListBoxIndex.Count() == 1)
            {
                var e1 = _dictSelectedListBoxIndex.First();
                if (e1.Value.Count() == 1)
                {
                    e1 = _dictSelectedListBoxIndex.First();
                    object o = e1.Value.First().Content;
                    string ListBoxItemImagePath = string.Empty;
                    if (o is WriteableBitmapUriSource)
                        ListBoxItemImagePath = ((WriteableBitmapUriSource)o).uri.LocalPath;

                    // Each branch finds the path of the item under the pointer in its own way. An
                    // Image or TextBlock carries its Uri in Tag. The Bd border reaches the item
                    // through TemplatedParent. The named background borders go up to a StackPanel,
                    // or down from outerborder, and read the Tag of the TextBlock named t2.
                    if (e.MouseDevice.DirectlyOver is Image
                        && ListBoxItemImagePath.Equals(
                                ((Uri)((Image)(e.MouseDevice.DirectlyOver)).Tag).LocalPath))
                    {
                        e.Handled = true;
                        return;
                    }
                    else if (e.MouseDevice.DirectlyOver is Border
                             && ((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("Bd")
                             && ListBoxItemImagePath.Equals(
                                ((WriteableBitmapUriSource)(((Border)(e.MouseDevice.DirectlyOver)).TemplatedParent as ListBoxItem).Content).uri.LocalPath))
                    {
                        e.Handled = true;
                        return;
                    }
                    else if (e.MouseDevice.DirectlyOver is TextBlock
                        && ListBoxItemImagePath.Equals(
                                ((Uri)((TextBlock)(e.MouseDevice.DirectlyOver)).Tag).LocalPath))
                    {
                        e.Handled = true;
                        return;
                    }
                    else if (e.MouseDevice.DirectlyOver is Border
                            && (((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("Background1_onstate") || ((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("Background1") || ((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("b2")))
                    {
                        (e.MouseDevice.DirectlyOver as Border).FindSpecificParentAndDoAction<StackPanel>(delegate(StackPanel stack)
                        {
                            TextBlock tblk = stack.FindChild<TextBlock>("t2");
                            if (tblk != null && ListBoxItemImagePath.Equals(((Uri)(tblk.Tag)).LocalPath))
                                e.Handled = true;
                        });
                    }
                    else if (e.MouseDevice.DirectlyOver is Border && ((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("outerborder"))
                    {
                        TextBlock tblk = (e.MouseDevice.DirectlyOver as Border).FindChild<TextBlock>("t2");
                        if (tblk != null && ListBoxItemImagePath.Equals(((Uri)(tblk.Tag)).LocalPath))
                            e.Handled = true;
                    }
                    return;
                }
            }

            // Clicks on the Bd border, on a TextBlock or on the b2 border end here and change no
            // state. Only other targets reach the collapse-or-clear logic below.
            if (e.MouseDevice.DirectlyOver is Border
                  && ((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("Bd")
                  && ((Border)(e.MouseDevice.DirectlyOver)).TemplatedParent != null
                  && ((Border)(e.MouseDevice.DirectlyOver)).TemplatedParent is ListBoxItem)
            {
                if (!IsVisible) return;
                var o = ((ListBoxItem)(((Border)(e.MouseDevice.DirectlyOver)).TemplatedParent)).DataContext;
            }
            else if (e.MouseDevice.DirectlyOver is TextBlock)
            {
                if (!IsVisible) return;
                var s = ((Uri)((TextBlock)(e.MouseDevice.DirectlyOver)).Tag).LocalPath;
                if (!string.IsNullOrEmpty(s))
                {/* Do nothing */}
            }
            else if (e.MouseDevice.DirectlyOver is Border && ((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("b2"))
            {
                (e.MouseDevice.DirectlyOver as Border).FindSpecificParentByNameAndDoAction<Grid>("NotSoTop", delegate(Grid grid)
                {
                    grid.FindAllCntrlsOfTypeTAndDoAction<TextBlock>(delegate(TextBlock tb)
                    {
                        var s = ((Uri)tb.Tag).LocalPath;
                        if (!string.IsNullOrEmpty(s))
                        { }
                    });
                });
            }
            else
            {
                // Two items are tracked here, either two in one list box or one in each of two
                // list boxes. These are the two shapes that the Shift branch of
                // ListBoxItemGotKeyboardFocus builds. For example, two selected items in a single
                // list give Count 1 with Value.Count() 2.
                if ((_dictSelectedListBoxIndex.Count == 1 && _dictSelectedListBoxIndex.First().Value.Count() == 2)
                    || (_dictSelectedListBoxIndex.Count == 2
                        && _dictSelectedListBoxIndex.Values.All(delegate(List<ListBoxItem> list) { return list.Count() == 1; })))
                {
                    // The test is for an exact match, so Ctrl+Shift together does not return here.
                    if (Keyboard.Modifiers == ModifierKeys.Control || Keyboard.Modifiers == ModifierKeys.Shift)
                        return;

                    string ListBoxItemImagePath = string.Empty;
                    if (e.MouseDevice.DirectlyOver is Image)
                        ListBoxItemImagePath = ((Uri)((Image)(e.MouseDevice.DirectlyOver)).Tag).LocalPath;
                    else if (e.MouseDevice.DirectlyOver is Border && ((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("Bd"))
                        ListBoxItemImagePath = ((WriteableBitmapUriSource)((ListBoxItem)((Border)(e.MouseDevice.DirectlyOver)).TemplatedParent).Content).uri.LocalPath;
                    else if (e.MouseDevice.DirectlyOver is TextBlock)
                        ListBoxItemImagePath = ((Uri)((TextBlock)(e.MouseDevice.DirectlyOver)).Tag).LocalPath;
                    else if (e.MouseDevice.DirectlyOver is Border
                            && (((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("Background1_onstate") || ((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("Background1") || ((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("b2")))
                    {
                        (e.MouseDevice.DirectlyOver as Border).FindSpecificParentAndDoAction<StackPanel>(delegate(StackPanel stack)
                        {
                            TextBlock tblk = stack.FindChild<TextBlock>("t2");
                            if (tblk != null)
                                ListBoxItemImagePath = ((Uri)(tblk.Tag)).LocalPath;
                        });
                    }
                    else if (e.MouseDevice.DirectlyOver is Border && ((Border)(e.MouseDevice.DirectlyOver)).Name.Equals("outerborder"))
                    {
                        TextBlock tblk = (e.MouseDevice.DirectlyOver as Border).FindChild<TextBlock>("t2");
                        if (tblk != null)
                            ListBoxItemImagePath = ((Uri)(tblk.Tag)).LocalPath;
                    }

                    // If the target could not be resolved to a path, nothing changes.
                    if (string.IsNullOrEmpty(ListBoxItemImagePath))
                        return;

                    bool bFound = false;
                    ListBox lbx = null;
                    WriteableBitmapUriSource wbus = null;
                    // Only a list box under the mouse with a selection is searched, and only until
                    // the first matching path. Every list box still gets SelectedItem set to null.
                    // That happens after the search, because clearing first would empty the
                    // SelectedItems being searched.
                    _listOfExpanders.ForEach(delegate(Expander Exp)
                    {
                        ListBox lb = Exp.Content as ListBox;
                        if (!bFound && lb.IsMouseOver && lb.SelectedItems.Count != 0)
                        {
                            foreach (WriteableBitmapUriSource item in lb.SelectedItems.Cast<WriteableBitmapUriSource>())
                            {
                                if (item.uri.LocalPath.Equals(ListBoxItemImagePath))
                                {
                                    lbx = lb;
                                    wbus = item;
                                    bFound = true;
                                    break;
                                }
                            }
                        }
                        lb.SelectedItem = null;
                    });

                    if (!bFound || lbx == null || wbus == null)
                        return;

                    // Tracking is reset to the clicked container alone, so the next mouse-down is
                    // handled by the single-item block above.
                    _dictSelectedListBoxIndex.Clear();
                    ListBoxItem lbiSelected = lbx.ItemContainerGenerator.ContainerFromItem(wbus) as ListBoxItem;
                    _dictSelectedListBoxIndex.Add(lbx, new List<ListBoxItem>() { lbiSelected });
                    // Reselection is queued on the list box's dispatcher rather than set now, so
                    // it takes effect after this handler has returned.
                    lbx.Dispatcher.BeginInvoke(new Action<ListBox, WriteableBitmapUriSource>(delegate(ListBox LB, WriteableBitmapUriSource WBUS)
                    {
                        LB.SelectedItem = WBUS;
                    }), lbx, wbus);

                    // The loop runs over a copy because removing from a List<Uri> while
                    // enumerating it throws. Only wbus.uri is kept.
                    foreach (Uri u in new List<Uri>(_listOfSelectedItems))
                    {
                        if (!u.Equals(wbus.uri))
                            _listOfSelectedItems.Remove(u);
                    }
                }
                else if (Keyboard.Modifiers != ModifierKeys.Control)
                {
                    // Any other click without Ctrl clears every list's selection and both tracking
                    // collections. All is used as a loop here; its delegate always returns true,
                    // so every expander is visited.
                    if (_listOfExpanders != null && _listOfExpanders.Count() > 0)
                        _listOfExpanders.All(delegate(Expander Exp) { (Exp.Content as ListBox).SelectedItem = null; return true; });
                    _listOfSelectedItems.Clear();
                    _dictSelectedListBoxIndex.Clear();
                }
            }
        }

        /// <summary>
        /// The live list is returned, not a copy, so changes the caller makes affect the browser's
        /// own state.
        /// </summary>
        public List<Uri> GetSelectedPaths()
        {
            return _listOfSelectedItems;
        }

        /// <summary>
        /// _gotKeyboardFocus stays true while this runs. The Selected handler calls back in here
        /// only when it is false, which keeps selections made below from re-entering this method.
        /// </summary>
        private void ListBoxItemGotKeyboardFocus(object sender, RoutedEventArgs e)
        {
            _gotKeyboardFocus = true;

            // A focus change that comes while the mouse is over a context menu leaves the
            // selection untouched.
            bool bCameHereFromContextMenu = false;
            (System.Windows.Input.Mouse.DirectlyOver as FrameworkElement).FindSpecificParentOrTemplatedParentAndDoAction<ContextMenu>
                (delegate(ContextMenu cm) { bCameHereFromContextMenu = true; });
            if (bCameHereFromContextMenu)
                return;

            // In Multiple mode with Shift held, acting also needs bIsUsingShift. The tracked state
            // is trimmed to its first entry before the newly focused item is added.
            if (Keyboard.Modifiers == ModifierKeys.Shift && _selectMode == SelectionMode.Multiple)
            {
                if (bIsUsingShift)
                {
                    if (_dictSelectedListBoxIndex.Count() == 1)
                    {
                        if (_dictSelectedListBoxIndex.First().Value.Count() >= 2)
                        {
                            // For example, three tracked items in one list give RemoveRange(1, 2),
                            // which leaves just the first.
                            _dictSelectedListBoxIndex.First().Value.RemoveRange(1, _dictSelectedListBoxIndex.First().Value.Count() - 1);
                        }
                    }
                    else if (_dictSelectedListBoxIndex.Count() == 2)
                    {
                        // With two list boxes tracked and one item in the first, the entry
                        // enumerated last is dropped.
                        if (_dictSelectedListBoxIndex.First().Value.Count() == 1)
                            _dictSelectedListBoxIndex.Remove(_dictSelectedListBoxIndex.Last().Key);
                    }
                    ((ListBoxItem)sender).FindSpecificParentOrTemplatedParentUsingVisualTreeAndDoAction<ListBox>(delegate(ListBox listbox)
                    {
                        // If the item is in the same list as the kept entry, that list now holds
                        // two items. Otherwise there are two keys with one item each.
                        if (_dictSelectedListBoxIndex.ContainsKey(listbox))
                        {
                            _dictSelectedListBoxIndex[listbox].Add((ListBoxItem)sender);
                        }
                        else { _dictSelectedListBoxIndex.Add(listbox, new List<ListBoxItem>() { (ListBoxItem)sender }); }
                        // Every list's selection and the uri list are emptied before DoMultiSelect
                        // is given the focused item.
                        _listOfExpanders.All(delegate(Expander Exp)
                        {
                            (Exp.Content as ListBox).SelectedItems.Clear();
                            return true;
                        });
                        _listOfSelectedItems.Clear();
                        DoMultiSelect((ListBoxItem)sender);
                    });

                }
            }
            else if (Keyboard.IsKeyDown(Key.Down) || Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Left) || Keyboard.IsKeyDown(Key.Right))
            {
                // An arrow key that is down moves to single selection of the focused item.
                var lbi1 = sender as ListBoxItem;
                var data1 = (lbi1.Content as WriteableBitmapUriSource);
                ((ListBoxItem)sender).FindSpecificParentOrTemplatedParentUsingVisualTreeAndDoAction<ListBox>(delegate(ListBox listbox)
                {
                    if (_selectMode == SelectionMode.Multiple)
                        _listOfExpanders.All(delegate(Expander Exp)
                        {
                            (Exp.Content as ListBox).SelectedItem = null;
                            return true;
                        });

                    // The uri list is cleared before SelectedItem is set, so any uri the Selected
                    // handler adds is the only one in the list.
                    _listOfSelectedItems.Clear();

                    listbox.SelectedItem = data1;

                    _dictSelectedListBoxIndex.Clear();
                    _dictSelectedListBoxIndex.Add(listbox, new List<ListBoxItem>() { (ListBoxItem)sender });

                    // The flag is reset only after SelectedItem is set, so the Selected handler
                    // does not call back in here.
                    _gotKeyboardFocus = false;
                });
                bIsUsingShift = false;
            }
            else
            {
                Focus();

                // Focus returning to the item that is already the only tracked one changes
                // nothing, and the event is not marked handled.
                if (_dictSelectedListBoxIndex.Count() == 1)
                {
                    if(_dictSelectedListBoxIndex.First().Value.Any(delegate(ListBoxItem lbi){ return lbi == sender as ListBoxItem; }))
                        return;
                }
                // This simplifies to clearing every list unless Ctrl is held in Multiple mode.
                // SelectedItem and SelectedIndex are both reset.
                if ((_selectMode == SelectionMode.Multiple && Keyboard.Modifiers != ModifierKeys.Control) || _selectMode != SelectionMode.Multiple)
                {
                    _listOfExpanders.All(delegate(Expander ex)
                    {
                        ListBox lb = (ListBox) ex.Content;

                        lb.SelectedItem = null;
                        lb.SelectedIndex = -1;

                        return true;
                    });

                    _gotKeyboardFocus = false;
                }

                // Tracking is reset to the focused item alone, even with Ctrl held, so a later
                // Shift selection starts from it.
                _dictSelectedListBoxIndex.Clear();
                ((ListBoxItem) sender).FindSpecificParentOrTemplatedParentUsingVisualTreeAndDoAction<ListBox>(delegate(ListBox lb)
                    {
                        _dictSelectedListBoxIndex.Add(lb, new List<ListBoxItem>() {(ListBoxItem) sender});
                    });
                bIsUsingShift = false;
                
            }

            // e is null when this is called from ListBoxItemSelected.
            if (e != null)
                e.Handled = true;
        }

        private void ListBoxItemSelected(object sender, RoutedEventArgs e)
        {
            // bSelectionIsInReverse is tested against null as well as against false, so a null
            // value skips this block.
            if (bSelectionIsInReverse != null && bSelectionIsInReverse == false)
            {                
                // The stored entry is a new Uri built from the item's LocalPath, while the
                // Contains check uses the item's own uri.
                Uri uri = ((WriteableBitmapUriSource)((ListBoxItem)sender).Content).uri;
                if (!_listOfSelectedItems.Contains(uri))
                    _listOfSelectedItems.Add(new Uri(uri.LocalPath));
                // A selection made outside keyboard focus, and not during a rubber-band drag, goes
                // through the focus handler with null args so that the tracked state is updated
                // too.
                if (!_gotKeyboardFocus && !FileBrowserRubberBanding.GetIsDragging(stackPanel1))
                    ListBoxItemGotKeyboardFocus((ListBoxItem)sender, null);
            }

            // The OK button is updated at Background priority, so this runs after queued
            // dispatcher work of higher priority.
            Ok_Button.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (_listOfExpanders != null && _listOfExpanders.Count() > 0)
                    Ok_Button.IsEnabled = _listOfExpanders.Any(delegate(Expander exp)
                    {
                        ListBox lb = exp.Content as ListBox;
                        return lb.SelectedItems != null && lb.SelectedItems.Count != 0;
                    });
            }), System.Windows.Threading.DispatcherPriority.Background, null);
        }

        private void ListBoxItemUnselected(object sender, RoutedEventArgs e)
        {
            // While bIsUsingShift is set, unselection is ignored so that clearing lists during a
            // Shift selection does not touch the uri list or tracking.
            if (bIsUsingShift)
                return;

            // The uri is looked up by LocalPath and removed at the index IndexOf finds for the
            // item's uri. While _fileBrowserUnLoading is set, the list is left as it is.
            WriteableBitmapUriSource wbus = ((ListBoxItem)sender).Content as WriteableBitmapUriSource;
            if (!_fileBrowserUnLoading && wbus != null && wbus.uri != null
                && _listOfSelectedItems.Any(delegate(Uri uri) { return uri.LocalPath.Equals(((WriteableBitmapUriSource)((ListBoxItem)sender).Content).uri.LocalPath); }))
            {
                _listOfSelectedItems.RemoveAt(_listOfSelectedItems.IndexOf(((WriteableBitmapUriSource)((ListBoxItem)sender).Content).uri));                
            }

            // If the unselected item was the only one tracked, tracking is emptied, so the next
            // mouse-down does not treat it as still selected.
            if (_dictSelectedListBoxIndex.Count() == 1)
            {
                if (_dictSelectedListBoxIndex.First().Value.Count() == 1)
                {
                    if (_dictSelectedListBoxIndex.First().Value.First() == (ListBoxItem)sender)
                    {
                        _dictSelectedListBoxIndex.Clear();
                    }
                }
            }
        }
    }
}
