/*
 * Handles the context-menu actions on folder expanders (rename and delete), mouse input in the
 * expanders' list boxes, OK/Cancel closing, and simulated right-Ctrl for multi-select. Rename and
 * delete both take the parent directory from the selected tree view item's Tag and the folder name
 * from the expander Header. They change the disk first, then update the matching category entry in
 * TheMotherList and call LookUpMama to rebuild the lookups the next action will index.
 * RemoveFolder sets _ignoreEnter, and OK_Click clears it, so the Enter that confirms a delete does
 * not also close the browser.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

using WindowsInput;
using WindowsInput.Native;

using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Path = System.IO.Path;
using Components.UI.Config;
using Components.UI.WindowedControls;
using Components.UI.Services;
using Framework.UI.Localization;
using Framework.UI.Graphics;
using DP=Components.UI.Config.DirectoryProperties;

using Components.UI.Controls.FileNETDictionaries.Concurrent;
using Microsoft.Win32;
using Framework.Win32Interop;
using Components.UI.Controls.Extensions;

namespace Components.UI.FileBrowsers
{
    public partial class FileBrowser : Components.UI.WindowedControls.ModalWindow
    {
        //Happens when the user selects "Rename" from the Context Menu for an Expander
        private void RenameFolder(object sender, RoutedEventArgs e)
        {
            // The expander is reached through the ContextMenu that owns the clicked MenuItem;
            // PlacementTarget is the element the menu was opened on.
            Expander exp = ((ContextMenu)((MenuItem)sender).Parent).PlacementTarget as Expander;

            TextBoxPopup tbpp = new TextBoxPopup();
            List<char> invchrs = Path.GetInvalidPathChars().ToList();
            invchrs.Remove('\0');//Remove the null character, because Linq converts that to a string we can't easily strip-out of the Popup.
            invchrs.Add('/');//Add the normal directory separator character since that will muck-up the textbox being a pseudo Label
            // The rejected characters are assigned through InvokeIfRequired so the text box
            // property is set on its own dispatcher thread.
            ControlsHelper.InvokeIfRequired(tbpp.txtbx, () =>
                tbpp.txtbx.InvalidChars = new string(invchrs.ToArray()), DispatcherPriority.Normal);
            // The box starts with the current folder name, so an unchanged name gives NewPath
            // equal to OldPath and nothing is moved.
            tbpp.txtbx.Text = exp.Header as string;
            System.Windows.Controls.Primitives.Popup p = new System.Windows.Controls.Primitives.Popup();
            tbpp.Tag = p;
            p.PlacementTarget = exp;
            p.Child = tbpp;
            p.Placement = PlacementMode.Top;
            p.AllowsTransparency = true;
            p.PopupAnimation = PopupAnimation.Scroll;
            // StaysOpen false makes a click outside close the popup; closing is what runs both
            // Closed handlers below, so it is the only way a rename is committed.
            p.StaysOpen = false;
            p.IsOpen = true;
            // The first Closed handler gives activation back to the application's main window once
            // the popup is gone.
            p.Closed += (s, ee) =>
            {
                Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        Application.Current.MainWindow.Activate();
                    }));
            };
            tbpp.txtbx.Focus();
            // The second Closed handler does the rename: Escape still held at close means cancel,
            // and an empty name means do nothing.
            p.Closed += (zender, ee) =>
            {
                if (Keyboard.IsKeyDown(Key.Escape))
                    return;
                if(string.IsNullOrEmpty(((TextBoxPopup)(((Popup)zender).Child)).txtbx.Text))
                    return;
                // SourceKey is the parent folder path. For example, Tag "C:\Media" and Header
                // "Old" give OldPath "C:\Media\Old".
                string SourceKey = ((TreeViewItem)treeView1.SelectedItem).Tag as string;
                string OldPath = System.IO.Path.Combine(SourceKey, exp.Header as string);
                DirectoryInfo oldPathDirInfo = new DirectoryInfo(OldPath);
                if (Directory.Exists(OldPath) && !oldPathDirInfo.Attributes.HasFlag(FileAttributes.ReadOnly))
                {
                    string NewPath = Path.Combine(SourceKey, ((TextBoxPopup)(((Popup)zender).Child)).txtbx.Text);
                    // Among the entries for this tree item, only the one for CurrentCategory is
                    // changed. An ILookup returns an empty sequence for an unknown key, so qq is
                    // then null and the rename is skipped.
                    CatTVINameFilesPerExpander qq = LookUpMotherListByTreeViewItemName[SourceKey].FirstOrDefault(CCC => CCC.TheCat == CurrentCategory);
                    if (null != qq && qq.TheFilesPerExpander != null)
                        if (!OldPath.Equals(NewPath))
                            if (qq.TheFilesPerExpander[OldPath].ToList().TrueForAll(filePath => !(new FileInfo(filePath)).Attributes.HasFlag(FileAttributes.ReadOnly)))
                            {
                                DirectoryProperties.ShortcutType Category = qq.TheCat;
                                string TreeViewItemName = qq.TreeViewItemName;
                                HashSet<string> files = qq.TheFilesPerExpander[OldPath];
                                try
                                {
                                    // If the move fails with an IO or access error, the handler
                                    // returns before the header, the maps or the thumbnails are
                                    // touched.
                                    Directory.Move(OldPath, NewPath);
                                }
                                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                                {
                                    return;
                                }
                                exp.Header = ((TextBoxPopup)(((Popup)zender).Child)).txtbx.Text;
                                // The entry is removed here and added back below, its maps rekeyed
                                // from the old folder path to the new one.
                                TheMotherList.Remove(qq);
                                Dictionary<string, string> NewFileLocation = new Dictionary<string, string>();
                                StringBuilder sberZ = new StringBuilder();
                                // Each file now in the new folder is matched to a tracked old path
                                // with the same file name, ignoring case. Any stops at the first
                                // match, so sberZ still holds that old path when the pair is
                                // added. Example: "C:\Media\Old\a.jpg" maps to
                                // "C:\Media\New\A.JPG". Files that were not tracked are ignored.
                                Directory.GetFiles(NewPath).ForEach(newFile =>
                                {
                                    if (files.Any(file =>
                                        {
                                            sberZ.Length = 0;
                                            return string.Equals(Path.GetFileName(sberZ.Append(file).ToString()), Path.GetFileName(newFile), StringComparison.OrdinalIgnoreCase);
                                        }))
                                    {
                                        NewFileLocation.Add(sberZ.ToString(), newFile);//old=>new, The filename is the same
                                    }
                                });
                                ConcurrentDictionary<string, HashSet<string>> qqq = qq.TheFilesPerExpander;
                                // The old key is dropped so that the map holds only the new folder
                                // path for this expander.
                                HashSet<string> oldFiles; qqq.TryRemove(OldPath, out oldFiles);
                                // The renamed folder's entry in the expander map is keyed by the
                                // new folder path and holds only the matched new file paths.
                                qqq.AddOrUpdate(NewPath, new HashSet<string>(NewFileLocation.Values));
                                AsyncObservableCollection<WriteableBitmapUriSource> wbusList;
                                // The expander's thumbnail collection, if any, is moved to the new
                                // key unchanged.
                                if (null != qq.TheWBUSListPerExpander && qq.TheWBUSListPerExpander.TryRemove(OldPath, out wbusList))
                                    qq.TheWBUSListPerExpander[NewPath] = wbusList;
                                TheMotherList.Add(qq);
                                // The thumbnails bound to the expander's ListBox still point at
                                // old paths. Each one whose LocalPath equals an old path gets a
                                // Uri built from the matching new path. sb is cleared after every
                                // pair.
                                IEnumerable<WriteableBitmapUriSource> wbuss = ((ListBox)exp.Content).Items.SourceCollection.Cast<WriteableBitmapUriSource>();
                                StringBuilder sb = new StringBuilder(250);
                                NewFileLocation.ForEach(filePath =>
                                    {
                                        sb.Append(filePath.Value);
                                        WriteableBitmapUriSource w = wbuss.FirstOrDefault(wbus => wbus.uri.LocalPath.Equals(filePath.Key));
                                        if (null != w)
                                            w.uri = new Uri(sb.ToString());
                                        sb.Length = 0;
                                    });
                                // The lookups are snapshots of TheMotherList, so they are rebuilt
                                // after the entry was removed and added back.
                                LookUpMama();
                            }
                }
            };
        }
        //Happens when the user selects "Delete" from the Context Menu for an Expander
        void RemoveFolder(object sender, RoutedEventArgs e)
        {
            _ignoreEnter = true;//We need to have this here because although we can catch the KeyDown - Enter here, even if we cancel it... the KeyDown - Up - Enter in the FileBrowser proper gets through
            // A modal confirmation dialog that shows the full folder path, trimmed with an
            // ellipsis if it is too long.
            CustomizableDialog cd = new CustomizableDialog() {
                Focusable = true};
            cd.Alert_Stack.Visibility = Visibility.Visible;
            cd.Dialog_Alert1.Text = LocalizedString.GetStringResource("YouCannotUndoThisOperationPeriod");
            cd.Dialog_Alert2.Text = LocalizedString.GetStringResource("AreYouSureYouWantToDeleteFolderQmark");
            cd.Dialog_Title.Content = LocalizedString.GetStringResource("DeleteFolder");
            StringBuilder sberZ = new StringBuilder(200);
            Expander Exp = ((ContextMenu)((MenuItem)sender).Parent).PlacementTarget as Expander;
            TreeViewItem Parent = ((TreeViewItem)treeView1.SelectedItem);
            sberZ.Append(System.IO.Path.Combine(Parent.Tag as string,Exp.Header as string));
            cd.Dialog_Message.TextWrapping = TextWrapping.NoWrap;
            cd.Dialog_Message.TextTrimming = TextTrimming.CharacterEllipsis;
            cd.Dialog_Message.Text = sberZ.ToString();
            cd.Button_1.Content = LocalizedString.GetStringResource("Cancel");
            cd.Button_2.Content = LocalizedString.GetStringResource("Delete");
            // Delete is the default button, so Enter confirms. Cancel is the cancel button, so
            // Escape closes without deleting.
            cd.Button_2.IsDefault = true;
            cd.Button_1.IsCancel = true;
            cd.Width = 325;
            cd.Height = 150;

            cd.Width = 325;
            cd.Height = 150;

            cd.Owner = this;
            cd.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            DisplayMode du = DisplayManager.PrimaryDisplay.CurrentDisplayMode;
            // The dialog is centred on the primary display. On a 1920-wide display at Left 0, Left
            // = 0 + 960 - 162.5 = 797.5.
            cd.Left = du.Left + du.Width / 2 - cd.Width / 2;
            cd.Top = du.Top + du.Height / 2 - cd.Height / 2;

            // Clicking Delete removes the expander's folder if it exists and is writable.
            // Otherwise it removes the whole media location behind the selected tree item,
            // provided that location exists and is writable.
            cd.Button_2.Click += (zender, ee) =>
            {
                Expander exp = Exp;
                string SourceKey = ((TreeViewItem)treeView1.SelectedItem).Tag as string;
                string FurtherParentPath = System.IO.Path.Combine(((TreeViewItem)treeView1.SelectedItem).Tag as string, exp.Header as string);
                DirectoryInfo FurtherParentPathDirInfo = new DirectoryInfo(FurtherParentPath);
                if (Directory.Exists(FurtherParentPath) && !FurtherParentPathDirInfo.Attributes.HasFlag(FileAttributes.ReadOnly))
                {
                    CatTVINameFilesPerExpander CatTVINFPE = LookUpMotherListByTreeViewItemName[SourceKey].FirstOrDefault(CCC => CCC.TheCat == CurrentCategory);
                    if (null != CatTVINFPE && CatTVINFPE.TheFilesPerExpander != null)
                        if (CatTVINFPE.TheFilesPerExpander[FurtherParentPath].ToList().TrueForAll(filePath => !(new FileInfo(filePath)).Attributes.HasFlag(FileAttributes.ReadOnly)))
                        {
                            try
                            {
                                // The delete is recursive. On an IO or access error the handler
                                // returns before DialogResult is set, so the dialog stays open.
                                Directory.Delete(FurtherParentPath, true);
                            }
                            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                            {
                                return;
                            }
                            // The folder's file set and thumbnail collection are dropped from the
                            // category entry, then the lookups are rebuilt.
                            HashSet<string> trash; CatTVINFPE.TheFilesPerExpander.TryRemove(FurtherParentPath, out trash);
                            AsyncObservableCollection<WriteableBitmapUriSource> TrashHeap; CatTVINFPE.TheWBUSListPerExpander.TryRemove(FurtherParentPath, out TrashHeap);
                            LookUpMama();
                            ((ListBox)exp.Content).ItemsSource.Cast<WriteableBitmapUriSource>().ToList().ForEach(wbus =>
                                {
                                    wbus.uri = null;
                                    wbus.writeablebitmap = null;
                                    wbus = null;
                                });
                            ((ListBox)exp.Content).ItemsSource = null;
                            exp.Header = string.Empty;
                            exp.Visibility = Visibility.Collapsed;
                        }
                }
                else if (Directory.Exists(SourceKey) && !new DirectoryInfo(SourceKey).Attributes.HasFlag(FileAttributes.ReadOnly))
                {
                    // The selected tree item is removed from the top-level node whose header text
                    // is the current category's header.
                    treeView1.Items.Cast<TreeViewItem>().First(item => ((TextBlock)item.Header).Text.Equals(_dictCategoryHeaders[CurrentCategory])).Items.Remove((TreeViewItem)treeView1.SelectedItem);
                    //SourceKey may or may not carry the trailing '\', so the other form is tried when the first one isn't found.
                    if (!DictCategoryMappedToDirectory[DP.ShortcutType.MediaLocations].Remove(SourceKey))
                        DictCategoryMappedToDirectory[DP.ShortcutType.MediaLocations].Remove(SourceKey.EndsWith("\\") ? SourceKey.TrimEnd(new char[] { '\\' }) : SourceKey+"\\");
                    // The visited-directory pair for this media location is found and removed. A
                    // second lookup with the trailing '\' toggled is tried in the else branch.
                    Pair<DP.ShortcutType, string> itemToRemove = _directoriesVisited.FirstOrDefault(paer => paer.First.Equals(DP.ShortcutType.MediaLocations) && paer.Second.Equals(SourceKey));
                    if (null != itemToRemove && !_directoriesVisited.Remove(itemToRemove))
                    {
                        itemToRemove = _directoriesVisited.FirstOrDefault(paer => paer.First.Equals(DP.ShortcutType.MediaLocations) && paer.Second.Equals(SourceKey.EndsWith("\\") ? SourceKey.TrimEnd(new char[] { '\\' }) : SourceKey + "\\"));
                        if (null != itemToRemove)
                            _directoriesVisited.Remove(itemToRemove);
                    }
                    // The media location list gets the same trailing-'\' retry as the category map
                    // above.
                    if (!ListMediaLocations.Remove(SourceKey))
                        ListMediaLocations.Remove(SourceKey.EndsWith("\\") ? SourceKey.TrimEnd(new char[] { '\\' }) : SourceKey + "\\");
                    // The location's category entry is dropped and the lookups are rebuilt before
                    // another tree item is selected by default.
                    CatTVINameFilesPerExpander qq = LookUpMotherListByTreeViewItemName[SourceKey].FirstOrDefault(CCC => CCC.TheCat == CurrentCategory);
                    if (qq != null) 
                        TheMotherList.Remove(qq);
                    LookUpMama();
                    SetDefaultTreeViewItem();
                    _removeAddMediaFolder = false;
                }
                (zender as FrameworkElement).FindSpecificParentOrTemplatedParentAndDoAction<Window>(window =>
                {
                    // Setting DialogResult on the window that holds the button closes the dialog.
                    window.DialogResult = true;
                });
                ee.Handled = true;
            };
            // ShowDialog blocks until the Delete handler sets DialogResult or the dialog is
            // cancelled.
            bool? yes = cd.ShowDialog();
        }
        private string Get1stLevelDirPath(string Path, bool bAddTrailSlash)
        {
            // Goes up two levels. "C:\A\B\f.jpg" gives "C:\A", or "C:\A\" with bAddTrailSlash.
            return System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(Path)) + (bAddTrailSlash == true ? @"\" : string.Empty);
        }
        private string Get2ndLevelDirPath(string Path, bool bAddTrailSlash)
        {
            // Goes up one level. "C:\A\B\f.jpg" gives "C:\A\B", or "C:\A\B\" with bAddTrailSlash.
            return System.IO.Path.GetDirectoryName(Path) + (bAddTrailSlash == true ? @"\" : string.Empty);
        }
        void TreeViewItemPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        void BakGrndRunWorkerCompleted()
        {
            try
            {
                // In multiple-selection mode, the rubber-banding attached properties are set false
                // and then true, so their change handling runs again on stackPanel1.
                if (_selectMode == SelectionMode.Multiple && null != stackPanel1)
                {
                    stackPanel1.SetValue(FileBrowserRubberBanding.MultiSelectProperty, false);
                    stackPanel1.SetValue(FileBrowserRubberBanding.PreviewDragProperty, false);
                    stackPanel1.SetValue(FileBrowserRubberBanding.MultiSelectProperty, true);
                    stackPanel1.SetValue(FileBrowserRubberBanding.PreviewDragProperty, true);
                }
            }
            catch (ObjectDisposedException) { }
        }
        /// <summary>
        /// Rebuilds both lookups from TheMotherList, keyed by tree item name and by category. When
        /// the list is null or empty it returns false and leaves the previous lookups in place.
        /// </summary>
        bool LookUpMama()
        {
            if (null != TheMotherList && TheMotherList.Count != 0)
            {
                LookUpMotherListByTreeViewItemName = TheMotherList.ToLookup(ks => ks.TreeViewItemName);
                LookUpMotherListByCategory = TheMotherList.ToLookup(ks => ks.TheCat);
                return true;
            }
            else
                return false;
        }
        //Happens when the user uses the right mouse button on an item within the Expander to multi-select (if that property is set)
        void ListBoxMouseRightButtonDown(object sender,MouseButtonEventArgs e)
        {
            // Right-clicking an image in a multi-select ListBox finds the item whose LocalPath
            // equals the image's Tag. If no selected item's path ends with that Tag, the selection
            // is cleared first, then the item is added and the event marked handled.
            ListBox lbsender = sender as ListBox;
            if (null != lbsender)
                if (lbsender.SelectionMode != SelectionMode.Single && e.MouseDevice.DirectlyOver is Image)
                {
                    WriteableBitmapUriSource WBUS = null;
                    if (lbsender.Items.Cast<WriteableBitmapUriSource>().Any(wbus =>
                        {
                            if (!wbus.uri.LocalPath.Equals(((Image)e.MouseDevice.DirectlyOver).Tag))
                                return false;
                            WBUS = wbus;
                            return true;
                        }))
                    {
                        if (!lbsender.SelectedItems.Cast<WriteableBitmapUriSource>().Any(rf => rf.uri.LocalPath.EndsWith(((Image)e.MouseDevice.DirectlyOver).Tag as string)))
                            lbsender.SelectedItems.Clear();
                        lbsender.SelectedItems.Add(WBUS);
                        e.Handled = true;
                    }
                }
        }
        void SetDefaultTreeViewItem()
        {
            TreeViewItem item = null;
            // myItem is the top-level node whose header matches the MyMedia header, ignoring case.
            TreeViewItem myItem = treeView1.Items.Cast<TreeViewItem>().FirstOrDefault(item1 => string.Equals(((TextBlock)item1.Header).Text, _dictCategoryHeaders[DP.ShortcutType.MyMedia], StringComparison.OrdinalIgnoreCase));
            // Under the "Titles" parent with a non-empty MyMedia node, its first child is selected
            // and _category is set as well. Otherwise the first top-level node with children
            // supplies the selection.
            if (_parentFrameWorkName.Equals("Titles") && null != myItem && null != myItem.Items && myItem.Items.Count > 0)
            {
                item = treeView1.Items.Cast<TreeViewItem>().FirstOrDefault(item1 => string.Equals(((TextBlock)item1.Header).Text, _dictCategoryHeaders[DP.ShortcutType.MyMedia], StringComparison.OrdinalIgnoreCase));
                if (null != item)
                {
                    treeView1.SelectItem(item.Items[0]);
                    CurrentCategory = GetCategoryFromTreeViewItem<TreeViewWithRoot>(item);
                    _category = CurrentCategory.ToString();
                }
            }
            else if (treeView1.Items.Count > 0)
            {
                item = treeView1.Items.Cast<TreeViewItem>().FirstOrDefault(treeviewitem => treeviewitem.Items.Count > 0 );
                if (null != item)
                {
                    treeView1.SelectItem(item.Items[0]);
                    CurrentCategory = GetCategoryFromTreeViewItem<TreeViewWithRoot>(item);
                }
            }
            // The view always scrolls to the top, even when nothing was selected.
            scrollViewer1.ScrollToTop();
        }
        //Happens when the user clicks on the OK button
        void OK_Click(object sender, RoutedEventArgs e)
        {
            // FileBrowserClosing is raised before any of the early returns below, so it fires even
            // when the browser stays open.
            FileBrowserClosing?.Invoke(null, EventArgs.Empty);
            // A key is always either up or down, so the browser does not close from here while the
            // filter box has keyboard focus.
            if (txtFilter.IsKeyboardFocused)
                if (Keyboard.IsKeyUp(Key.Return) || Keyboard.IsKeyDown(Key.Return))
                    return;
            // _ignoreEnter is consumed once: one OK after a folder delete is swallowed, and the
            // next one closes.
            if (this._ignoreEnter)
            {
                _ignoreEnter = false;
                return;
            }
            DialogResult = true;
        }
        void Cancel_Click(object sender, RoutedEventArgs e)
        {
            FileBrowserClosing?.Invoke(null, EventArgs.Empty);
            // UserCancelled is set and the browser's cancellation source is cancelled before the
            // dialog result is set to false.
            UserCancelled = true;
            this._cancellationFileBrowser.Cancel();
            DialogResult = false;
        }
        static void MyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property-changed callback reacts only to MultiSelect. True holds down right Ctrl
            // through the input simulator; false releases it.
            if (e.Property.Name.Equals("MultiSelect"))
                if ((bool)e.NewValue)
                    ((FileBrowser)d).TurnOnRCntrl((FileBrowser)d, (bool)e.NewValue);
                else
                    ((FileBrowser)d).LetGoOfRCntrl((FileBrowser)d, true);//ALWAYS
        }
        internal void LetGoOfRCntrl(FileBrowser fb, bool IsMultiSelect)
        {
            // A key-up is sent only when right Ctrl is currently down and an instance is given.
            if (IsMultiSelect)
                if (Keyboard.IsKeyDown(Key.RightCtrl) && null != fb)
                    fb.TheInputSimulator.Keyboard.KeyUp(VirtualKeyCode.RCONTROL);
        }
        internal void TurnOnRCntrl(FileBrowser fb, bool IsMultiSelect)
        {
            // A key-down is sent only when right Ctrl is not already down, so repeated calls do
            // not stack presses.
            if (IsMultiSelect)
                if (!Keyboard.IsKeyDown(Key.RightCtrl) && null != fb)
                    fb.TheInputSimulator.Keyboard.KeyDown(VirtualKeyCode.RCONTROL);
        }
        //Marks the right mouse button press on an item in the ListBox as handled
        void OnListViewItemPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled in the preview phase keeps it from reaching the list item.
            e.Handled = true;
        }
        //Double-clicking on an item in the ListBox in the Expander will close the FileBrowser, provided the FileBrowser is visible.
        void ListBoxPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The element under the mouse decides where the file Uri comes from: an Image's
            // DataContext; the ListBoxItem templating a Border named "Bd"; a TextBlock's Tag;
            // TextBlocks inside the "NotSoTop" grid for a "b2" Border; or the "t2" TextBlock in
            // the parent StackPanel for other Borders. A non-empty path closes the browser through
            // CloseFileBrowserWhenDblClicked.
            if (_fileBrowserUnLoading)
                return;
            if (e.MouseDevice.DirectlyOver is Image)
            {
                if (!IsVisible)
                    return;
                Image im = e.MouseDevice.DirectlyOver as Image;
                if (null != im)
                {
                    if (im.DataContext == null)
                        return;
                    e.Handled = true;
                    WriteableBitmapUriSource wbuSRC = im.DataContext as WriteableBitmapUriSource;
                    if (null != wbuSRC)
                        CloseFileBrowserWhenDblClicked(e, wbuSRC.uri);
                }
            }
            else if (e.MouseDevice.DirectlyOver is Border && ((Border)e.MouseDevice.DirectlyOver).Name.Equals("Bd"))// if there's enough items to scroll down through the ListBox, one might get a Border instead of an image if double-clicked
            {
                // The Border must be templated by a ListBoxItem, because the item's DataContext
                // supplies the Uri.
                if (((Border)e.MouseDevice.DirectlyOver).TemplatedParent != null && ((Border)e.MouseDevice.DirectlyOver).TemplatedParent is ListBoxItem)
                {
                    if (!IsVisible)
                        return;
                    Border im = e.MouseDevice.DirectlyOver as Border;
                    if (null != im)
                    {
                        ListBoxItem lvi = im.TemplatedParent as ListBoxItem;
                        if (null != lvi && lvi.DataContext != null)
                        {
                            e.Handled = true;
                            WriteableBitmapUriSource wbu = lvi.DataContext as WriteableBitmapUriSource;
                            if (null != wbu)
                                CloseFileBrowserWhenDblClicked(e, wbu.uri);
                        }
                    }
                }
            }
                //This is where the TextBlock can be used if the Thumbnail Images weren't there for one reason or another...
            else if (e.MouseDevice.DirectlyOver is TextBlock)
            {
                if (!IsVisible)
                    return;
                Uri uri = ((TextBlock)e.MouseDevice.DirectlyOver).Tag as Uri;
                if (null != uri)
                {
                    if (string.IsNullOrEmpty(uri.LocalPath))
                        return;
                    e.Handled = true;
                    CloseFileBrowserWhenDblClicked(e, uri);
                }
            }
            else if (e.MouseDevice.DirectlyOver is Border && ((Border)e.MouseDevice.DirectlyOver).Name.Equals("b2"))
                ((Border)e.MouseDevice.DirectlyOver).FindSpecificParentByNameAndDoAction<Grid>("NotSoTop", grid =>
                {
                    // Every TextBlock in the grid whose Tag Uri has a non-empty LocalPath triggers
                    // the close call with its own Uri.
                    grid.FindAllCntrlsOfTypeTAndDoAction<TextBlock>(tb =>
                    {
                        if (string.IsNullOrEmpty(((Uri)tb.Tag).LocalPath))
                            return;
                        e.Handled = true;
                        CloseFileBrowserWhenDblClicked(e, (Uri)tb.Tag);
                    });
                });
            else if (e.MouseDevice.DirectlyOver is Border)
            {
                // Both the "Background1" and "Background1_onstate" Borders read the Uri from the
                // "t2" TextBlock in the nearest StackPanel parent.
                if (((Border)e.MouseDevice.DirectlyOver).Name.Equals("Background1_onstate") || ((Border)e.MouseDevice.DirectlyOver).Name.Equals("Background1"))
                {
                    (e.MouseDevice.DirectlyOver as Border).FindSpecificParentAndDoAction<StackPanel>(stack =>
                    {
                        TextBlock t2 = stack.FindChild<TextBlock>("t2");
                        if (null != t2)
                            if (!string.IsNullOrEmpty(((Uri)t2.Tag).LocalPath))
                            {
                                e.Handled = true;
                                CloseFileBrowserWhenDblClicked(e, (Uri)t2.Tag);
                            }
                    });
                }
                else if (string.IsNullOrEmpty(((Border)e.MouseDevice.DirectlyOver).Name))
                    (e.MouseDevice.DirectlyOver as Border).FindSpecificParentAndDoAction<StackPanel>(stack =>
                    {
                        TextBlock t2 = stack.FindChild<TextBlock>("t2");
                        if (null != t2)
                            if (!string.IsNullOrEmpty(((Uri)t2.Tag).LocalPath))
                            {
                                e.Handled = true;
                                CloseFileBrowserWhenDblClicked(e, (Uri)t2.Tag);
                            }
                    });
            }
            //Workaround for when the FileBrowser is unloading and the mouse is over nothing
            else if (null == e.MouseDevice.DirectlyOver && _fileBrowserUnLoading)
                    e.Handled = true;
        }
    }
}
