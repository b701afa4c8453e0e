/*
 * Handles keyboard navigation and Shift-range selection across a column of expanders, each holding
 * a ListBox of WriteableBitmapUriSource file items, plus helpers for the filter box and tree
 * categories of the FileBrowser window. When focus lands on an expander, it is redirected into the
 * first or last item of a neighbouring list. DoMultiSelect reads the two anchor items kept in
 * _dictSelectedListBoxIndex through ReturnListBoxItem and passes each range to SelectListBoxItems.
 * That method records file URIs in _listOfSelectedItems at once but adds the items to the
 * ListBoxes' SelectedItems later through the dispatcher. The shared bSelectionIsInReverse flag
 * decides whether those URIs are prepended or appended.
 */
using Components.UI.Controls;
using Components.UI.WindowedControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Components.UI.Config;
using System.Windows.Media;
using Framework.UI.Convertors;
using FrameWork.Win32Utilities;
using Framework.UI.Localization;
using System.Windows.Controls.Primitives;

namespace Components.UI.FileBrowsers
{
    public partial class FileBrowser : ModalWindow
    {

        /// <summary>
        /// Runs when an expander gains keyboard focus and turns that focus change into a move
        /// between the item lists.
        /// </summary>
        private void ExpanderGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Focus arriving while the left mouse button is held comes from a click and is left
            // alone; only keyboard-driven arrivals are redirected and marked handled.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                // Clears the selection in the list of the expander that held focus before, found
                // by walking up the visual or templated parents from the old focused element.
                e.Handled = true;
                (e.OldFocus is WriteableBitmapUriSource ? (ListBoxItem)e.OldFocus : (FrameworkElement)e.OldFocus).FindSpecificParentOrTemplatedParentUsingVisualTreeAndDoAction<Expander>(expOld =>
                {
                    ListBox lBox;
                    if ((lBox = expOld.Content as ListBox) != null)
                        lBox.SelectedItem = null;
                });
                // Up arrow moves into the expander above, selecting and focusing its last item.
                if (Keyboard.IsKeyDown(Key.Up) && sender is Expander)
                {
                    int index = _listOfExpanders.FindIndex(EXP => EXP == (Expander)sender);
                    if (index != 0)
                    {
                        Expander expanderAbove;
                        if ((expanderAbove = _listOfExpanders.ElementAt(index - 1)) != null)
                        {
                            ListBox lBox;
                            if ((lBox = expanderAbove.Content as ListBox) != null)
                            {
                                lBox.SelectedIndex = lBox.Items.Count - 1;
                                ListBoxItem lbi;
                                // ContainerFromIndex returns null when the item has no generated
                                // container, so focus is then skipped while the selection set just
                                // above stays.
                                if ((lbi = (ListBoxItem)lBox.ItemContainerGenerator.ContainerFromIndex(lBox.SelectedIndex)) != null)
                                    lbi.Focus();
                            }
                        }
                    }
                    else
                    {
                        // The top expander has none above it, so focus stays in its own list: when
                        // coming from a list item, its first item gets focus and selection.
                        ListBox lBox = _listOfExpanders.ElementAt(index).Content as ListBox;
                        if (lBox != null && lBox.Items.Count != 0 && e.OldFocus is ListBoxItem)
                        {
                            ListBoxItem lbi;
                            if ((lbi = (ListBoxItem)lBox.ItemContainerGenerator.ContainerFromIndex(0)) != null)
                            {
                                lbi.Focus();
                                lBox.SelectedIndex = 0;
                            }
                        }
                    }
                }
                else if (Keyboard.IsKeyDown(Key.Down))
                {
                    // Down arrow gives the expander now holding focus its first item, selected and
                    // focused, so focus passes from the header into the list.
                    e.Handled = true;
                    (e.NewFocus is WriteableBitmapUriSource ? (ListBoxItem)e.NewFocus : (FrameworkElement)e.NewFocus).FindSpecificParentOrTemplatedParentUsingVisualTreeAndDoAction<Expander>(expNew =>
                    {
                        ListBox lBox;
                        if ((lBox = expNew.Content as ListBox) != null)
                        {
                            lBox.SelectedIndex = 0;
                            ListBoxItem lbi;
                            if ((lbi = (ListBoxItem)lBox.ItemContainerGenerator.ContainerFromIndex(0)) != null)
                            { lbi.Focus(); }
                        }
                    });
                }
            }
        }

        #region Custom multi-select

        /// <summary>
        /// Ensures the selection of files spanning various listboxes respects the keyboard + shift to achieve contiguous selected files</summary>
        /// <param name="lbi">The list box item that is considered to be pivotal in the series of files to select
        /// (ie the file that lacks keyboard focus, is not the nearest file)</param>
        private void DoMultiSelect(ListBoxItem lbi)
        {
            // These two flags record whether lbi is one of the two stored anchors, for the
            // two-list layout and the one-list layout respectively.
            bool boolStatement1;
            bool boolStatement2;

            if (_dictSelectedListBoxIndex == null)
                return;

            // Only two anchor layouts produce a range: one list holding two anchors, or two lists
            // holding one anchor each; any other layout selects nothing here.
            if (_dictSelectedListBoxIndex.Count == 1 && _dictSelectedListBoxIndex.First().Value.Count() == 2 ||
            _dictSelectedListBoxIndex.Count == 2 && _dictSelectedListBoxIndex.Values.All(list => list.Count() == 1))
            {
                // Null means no direction chosen yet; only reversed ranges set it to true.
                bSelectionIsInReverse = null;

                if (_dictSelectedListBoxIndex.Count == 2 && _dictSelectedListBoxIndex.Values.All(list => list.Count() == 1))
                    boolStatement1 = _dictSelectedListBoxIndex.Values.Any(list => list.Any(LBI => LBI.Equals(lbi)));
                else
                    boolStatement1 = false;

                // Both anchors must be non-null before lbi is compared against them.
                if (_dictSelectedListBoxIndex.Count == 1 && _dictSelectedListBoxIndex.First().Value.Count() == 2 && _dictSelectedListBoxIndex.First().Value.All(LBI => LBI != null))
                    boolStatement2 = _dictSelectedListBoxIndex.First().Value.Any(LBI => LBI.Equals(lbi));
                else
                    boolStatement2 = false;

                if (boolStatement1 || boolStatement2)
                {
                    bool bThorough = false;

                    // Lists are walked in on-screen expander order, and bThorough turns true once
                    // the first anchor list is met, so later lists count as inside the range.
                    // Example: with expanders A,B,C,D and anchors in B and D, B is selected from
                    // its anchor to its end, C is selected whole, and D is selected from its start
                    // through its anchor, after which the loop breaks.
                    if (_dictSelectedListBoxIndex.Count == 2)
                        foreach (ListBox LB in _listOfExpanders.Select(ex => ex.Content as ListBox))
                        {
                            if (_dictSelectedListBoxIndex.ContainsKey(LB) || bThorough)
                            {
                                if (LB.Equals(_dictSelectedListBoxIndex.Keys.First()))
                                {
                                    if (!bThorough)
                                        SelectListBoxItems(LB, LB.Items.Cast<WriteableBitmapUriSource>().Skip(LB.ItemContainerGenerator.IndexFromContainer(ReturnListBoxItem(true))).ToList());
                                    else
                                        SelectListBoxItems(LB, LB.Items.Cast<WriteableBitmapUriSource>().Take(LB.ItemContainerGenerator.IndexFromContainer(ReturnListBoxItem(true)) + 1).ToList());
                                }
                                // If the key enumerated last is met first on screen, the range
                                // runs upward, so direction becomes reversed and later URIs are
                                // prepended.
                                if (LB.Equals(_dictSelectedListBoxIndex.Keys.Last()))
                                {
                                    if (!bThorough)
                                    {
                                        bSelectionIsInReverse = true;
                                        SelectListBoxItems(LB, LB.Items.Cast<WriteableBitmapUriSource>().Skip(LB.ItemContainerGenerator.IndexFromContainer(ReturnListBoxItem(false))).ToList());
                                    }
                                    else
                                        SelectListBoxItems(LB, LB.Items.Cast<WriteableBitmapUriSource>().Take(LB.ItemContainerGenerator.IndexFromContainer(ReturnListBoxItem(false)) + 1).ToList());
                                }
                                if (!LB.Equals(_dictSelectedListBoxIndex.Keys.First()) && !LB.Equals(_dictSelectedListBoxIndex.Keys.Last()))
                                {
                                    // SelectAll is deferred like the additions in
                                    // SelectListBoxItems, while this list's URIs are recorded
                                    // immediately.
                                    Dispatcher.BeginInvoke(new Action<ListBox>(listbox => listbox.SelectAll()), System.Windows.Threading.DispatcherPriority.Background, new object[] { LB });

                                    if (bSelectionIsInReverse.HasValue && bSelectionIsInReverse.Value == true)
                                        foreach (WriteableBitmapUriSource wbus in LB.Items)
                                            _listOfSelectedItems.Insert(0, new Uri(wbus.uri.LocalPath));
                                    else
                                        foreach (WriteableBitmapUriSource wbus in LB.Items)
                                            _listOfSelectedItems.Add(new Uri(wbus.uri.LocalPath));
                                }
                                if (bThorough)
                                {
                                    if (LB.Equals(_dictSelectedListBoxIndex.Keys.First()) || LB.Equals(_dictSelectedListBoxIndex.Keys.Last()))
                                    {
                                        bThorough = false;
                                        break;
                                    }
                                }
                                // Set after every anchor list or inner list; only the break above
                                // clears it.
                                bThorough = true;
                            }
                        }
                    else if (_dictSelectedListBoxIndex.Count == 1)
                    {
                        // One list with two anchors selects the inclusive span between their
                        // indexes, for example anchors at 5 and 2 select items 2,3,4,5 and mark
                        // the direction as reversed.
                        foreach (ListBox LB in _listOfExpanders.Select(ex => ex.Content as ListBox))
                        {
                            if (_dictSelectedListBoxIndex.ContainsKey(LB))
                            {
                                List<WriteableBitmapUriSource> lst;
                                // When the filter box shows its placeholder text, the raw
                                // ItemsSource is read; otherwise the default collection view is
                                // read, so positions follow the filtered order.
                                if (LB.ItemContainerGenerator.IndexFromContainer(ReturnListBoxItem(true)) <= LB.ItemContainerGenerator.IndexFromContainer(ReturnListBoxItem(false)))
                                    lst = (txtFilter.Text.Equals(LocalizedString.GetStringResource("Filter")) ? LB.ItemsSource.Cast<WriteableBitmapUriSource>() : (CollectionViewSource.GetDefaultView(LB.ItemsSource) as ListCollectionView).Cast<WriteableBitmapUriSource>()).Where((wbus, i) => i >= LB.ItemContainerGenerator.IndexFromContainer(ReturnListBoxItem(true)) && i <= LB.ItemContainerGenerator.IndexFromContainer(ReturnListBoxItem(false))).ToList();
                                else
                                {
                                    lst = (txtFilter.Text.Equals(LocalizedString.GetStringResource("Filter")) ? LB.ItemsSource.Cast<WriteableBitmapUriSource>() : (CollectionViewSource.GetDefaultView(LB.ItemsSource) as ListCollectionView).Cast<WriteableBitmapUriSource>()).Where((wbus, i) => i >= LB.ItemContainerGenerator.IndexFromContainer(ReturnListBoxItem(false)) && i <= LB.ItemContainerGenerator.IndexFromContainer(ReturnListBoxItem(true))).ToList();
                                    bSelectionIsInReverse = true;
                                }

                                SelectListBoxItems(LB, lst);
                            }
                        }
                    }
                }
            }

            // Queued at the same Background priority after the selection actions, so it runs after
            // them and leaves the direction false for the next call.
            Dispatcher.BeginInvoke(new Action(() => bSelectionIsInReverse = false), System.Windows.Threading.DispatcherPriority.Background, null);
        }

        /// <summary>
        /// Adds lst to the list's SelectedItems later on the dispatcher, clearing _gotKeyboardFocus
        /// once they are added, but records each file's local-path URI right away.
        /// </summary>
        private void SelectListBoxItems(ListBox LB, List<WriteableBitmapUriSource> lst)
        {
            Dispatcher.BeginInvoke(new Action<ListBox, List<WriteableBitmapUriSource>>((listbox, ListOfWBUS) =>
            {
                ListOfWBUS.ForEach(wbus => listbox.SelectedItems.Add(wbus));
                _gotKeyboardFocus = false;
            }), System.Windows.Threading.DispatcherPriority.Background, new object[] { LB, lst });

            // Every prepend goes to index 0, so a reversed range [a,b,c] ends up as c,b,a at the
            // front of _listOfSelectedItems.
            if (bSelectionIsInReverse.HasValue && bSelectionIsInReverse.Value == true)
                lst.ForEach(wbus => _listOfSelectedItems.Insert(0, new Uri(wbus.uri.LocalPath)));
            else
                lst.ForEach(wbus => _listOfSelectedItems.Add(new Uri(wbus.uri.LocalPath)));
        }

        /// <summary>
        /// With true this returns the first anchor: the first key's first item, or the single
        /// list's first item. With false it returns the second anchor: the last key's first item,
        /// or the single list's last item. Any other layout yields a new unattached ListBoxItem,
        /// for which IndexFromContainer gives -1.
        /// </summary>
        private ListBoxItem ReturnListBoxItem(bool bFirstLBI)
        {
            if (bFirstLBI)
            {
                if ((_dictSelectedListBoxIndex.Count == 2))
                    return _dictSelectedListBoxIndex.First().Value.First();
                else if ((_dictSelectedListBoxIndex.Count == 1))
                    if (_dictSelectedListBoxIndex.First().Value.Count() == 2)
                        return _dictSelectedListBoxIndex.First().Value.First();
            }
            else
            {
                if ((_dictSelectedListBoxIndex.Count == 2))
                    return _dictSelectedListBoxIndex.Last().Value.First();
                else if ((_dictSelectedListBoxIndex.Count == 1))
                    if (_dictSelectedListBoxIndex.First().Value.Count() == 2)
                        return _dictSelectedListBoxIndex.First().Value.Last();
            }

            return new ListBoxItem();
        }
        #endregion

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        #region Miscellaneous

        /// <summary>
        /// A string header is used as the folder name; any other header gives an empty string.
        /// </summary>
        private string RetrieveFolderNameFromExpanderHeader(object o)
        {
            if (o is string)
                return o as string;
            return string.Empty;
        }

        /// <summary>
        /// Walks logical parents from item until an element of type T, returning the Tag of the
        /// first TreeViewItem flagged as a root node; that Tag must hold a ShortcutType for the
        /// unboxing cast. A null item, or reaching T without meeting a root, gives home.
        /// </summary>
        public DirectoryProperties.ShortcutType GetCategoryFromTreeViewItem<T>(TreeViewItem item) where T : FrameworkElement
        {
            FrameworkElement fe = item;
            if (fe == null)
                return DirectoryProperties.ShortcutType.home;

            do
            {
                if (fe is TreeViewItem && TreeViewWithRoot.GetIsRootNode(fe))
                    return (DirectoryProperties.ShortcutType)fe.Tag;
                fe = (FrameworkElement)LogicalTreeHelper.GetParent(fe);
            } while (!(fe is T));

            return DirectoryProperties.ShortcutType.home;
        }

        /// <summary>
        /// Clears the filter by emptying _filterText and the box, then restores the gray
        /// placeholder that DoMultiSelect checks to decide that no filter is active. Focus then
        /// moves to the previous element and the list scrolls to the top.
        /// </summary>
        private void XIconMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _filterText.Length = 0;
            txtFilter.Text = string.Empty;
            txtFilter.Text = LocalizedString.GetStringResource("Filter");
            txtFilter.Foreground = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#FF969696");
            txtFilter.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
            scrollViewer1.ScrollToTop();
        }

        #endregion
    }
}
