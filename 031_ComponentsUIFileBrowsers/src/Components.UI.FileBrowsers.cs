/*
 * Handles the results of a background folder traversal and builds the file browser's views from
 * them. Each progress report carries a CatTVINameFilesPerExpander. It is appended to TheMotherList
 * under the write lock, then turned into a child TreeViewItem under its category's root in the
 * left pane. The shared _stringBuilder is cleared by the progress handler and then filled and read
 * by CreateLeftPaneFolder, so the two must run in that order. The right pane is a column of
 * Expander/ListBox pairs held in _listOfExpanders. Touch drags on those lists scroll the outer
 * scrollViewer1, and context-menu handlers hide or suppress rename and delete options for
 * read-only, recording or protected files.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.Config.PathsAndXML;
using Components.UI.Config.CurrentUserConfig;
using Components.UI.Config.BackGroundConfig;
using BackgroundWorker = System.ComponentModel.BackgroundWorker;
using ListBox = System.Windows.Controls.ListBox;
using Path = System.IO.Path;
using static Components.UI.Config.DirectoryProperties;
using Framework.UI.Localization;
using Components.UI.Config.PathsAndXML.UserXML;
using MessageBox = Classes.MessageBox;
using Framework.Win32Utilities;

namespace Components.UI.FileBrowsers {
    public partial class FileBrowser {
        
        #region BakGrndProgressChanged
        /// <summary>
        /// Takes one traversal report and merges it into the shared state. The shutdown check runs
        /// before and again after taking the write lock, because shutdown can begin while this call
        /// is waiting for the lock. Any exception raised inside the lock is caught and discarded,
        /// so a bad report ends only this call.
        /// </summary>
        private void BakGrndProgressChanged(object sender, ProgressChangedEventArgs e){
            if (AreWeClosingDownShop()){
                return;
            }
            using(rwlock.Write()){
                if (AreWeClosingDownShop()){
                    return;
                }
                try {
                    var thr = e.UserState as CatTVINameFilesPerExpander;
                    TheMotherList.Add(thr);
                    LookUpMama();
                    // Reads Last() after LookUpMama has run, so it marks whichever entry is last
                    // at that point.
                    TheMotherList.Last().CameFrom = eCameFrom.CameFromNada;
                    // When FolderName has not been set yet, it is seeded from UserHandlerFolder
                    // after passing it through TrimIfEndsWith with a backslash; it becomes empty
                    // when there is no handler folder.
                    if (string.IsNullOrEmpty(FolderName)){
                        FolderName = (!string.IsNullOrEmpty(UserHandlerFolder)
                                         ? ControlsHelper.TrimIfEndsWith(UserHandlerFolder, "\\")
                                         : string.Empty);
                    }
                    if (string.IsNullOrEmpty(_contentVerticalOffset)){
                        _contentVerticalOffset = (!string.IsNullOrEmpty(UserHandlerContentVerticalOffset)
                                                      ? UserHandlerContentVerticalOffset
                                                      : string.Empty);
                    }
                    if (e.UserState == null){
                        return;
                    }
                    if (thr.TheFilesPerExpander == null){
                        return;
                    }
                    var cnt = thr.TheFilesPerExpander.Count;
                    // _maxListboxes only ever grows. It grows only for the report whose tree item
                    // name equals FolderName and whose group count is non-zero. For example,
                    // counts of 3 then 5 leave 5, and a later 2 still leaves 5.
                    if (FolderName.Equals(TheMotherList.Last().TreeViewItemName) && cnt != 0 && _maxListboxes < cnt){
                        if (_maxListboxes < cnt){
                            _maxListboxes = cnt;
                        }
                    }

                    var cat = thr.TheCat;
                    // Once the cancel signal's handle is closed, the report is dropped before the
                    // tree is touched.
                    if (_cancelTraversalSignal.SafeWaitHandle.IsClosed){
                        return;
                    }

                    // Cleared here because CreateLeftPaneFolder appends this report's item name
                    // and then treats the whole builder contents as the item's path.
                    _stringBuilder.Length = 0;

                    // Looks for the category's existing root by comparing header TextBlock texts
                    // with the category header. Null means this is the category's first report,
                    // and CreateLeftPaneFolder then creates the root. The cast requires every root
                    // header to be a TextBlock.
                    TreeViewItem tvi = treeView1.Items.Cast<TreeViewItem>().FirstOrDefault(item => ((TextBlock)item.Header).Text.Equals(_dictCategoryHeaders[cat]));
                    CreateLeftPaneFolder(tvi, cat, thr);
                }
                catch (Exception){}
            }
        }
        #endregion //BakGrndProgressChanged

        #region AddListBoxAndExpander
        /// <summary>
        /// Builds one ListBox wrapped in an Expander and appends the pair to both _listOfExpanders
        /// and stackPanel1. Names are built from the count before the add. For example, with 2
        /// expanders already present the new pair is "lb2" and "exp2". The expander starts
        /// collapsed in visibility but expanded in state.
        /// </summary>
        private void AddListBoxAndExpander(){
            ListBox lb = new ListBox
            {
                Name = "lb" + _listOfExpanders.Count.ToString(),
                SelectedItem = null
            };
            lb.PreviewMouseRightButtonDown += ListBoxMouseRightButtonDown;
            lb.ItemContainerStyle = (Style)TheFileBrowser.Resources["ContainerStyle"];
            lb.Focusable = true;
            lb.IsSynchronizedWithCurrentItem = true;
            lb.SelectionMode = _selectMode;
            lb.IsSynchronizedWithCurrentItem = true;
            lb.PreviewMouseLeftButtonDown += ListBoxPreviewMouseLeftButtonDown;
            lb.PreviewMouseDoubleClick += ListBoxPreviewMouseDoubleClick;
            lb.SelectionChanged += ListBox_SelectionChanged;
            // bIsUsingShift follows the physical Shift keys. It is set on key down of either Shift
            // and cleared on key up, so selection handlers can read it.
            lb.PreviewKeyDown += (zender, i) => {
                if (i.Key == Key.LeftShift || i.Key == Key.RightShift){
                    bIsUsingShift = true;
                }
            };
            lb.PreviewKeyUp += (zender, i) => {
                if (i.Key == Key.LeftShift || i.Key == Key.RightShift){
                    bIsUsingShift = false;
                }
            };

            #region comment
            // The ScrollViewer comes from the ListBox template and so can only be found once the
            // control has loaded. Manipulation is switched off so that touch moves reach
            // lstbx_TouchMove instead of built-in panning.
            lb.Loaded += (ss, ee) => {
                ScrollViewer scrv = (((ListBox)ss).GetDescendantByType<ScrollViewer>());
                if (scrv != null){
                    scrv.CanContentScroll = true;
                    scrv.PanningMode = PanningMode.VerticalOnly;
                    scrv.TouchMove += lstbx_TouchMove;
                    scrv.IsManipulationEnabled = false;
                }
            };
            #endregion //comment
            KeyboardNavigation.SetDirectionalNavigation(lb, KeyboardNavigationMode.Continue);

            Expander e = new Expander
            {
                Name = "exp" + _listOfExpanders.Count.ToString(),
                Content = lb,
                Style = (Style)TheFileBrowser.Resources["ExpanderStyle"],
                FontSize = 13,
                IsExpanded = true,
                Visibility = Visibility.Collapsed,
                ContextMenu = new ContextMenu()
            };
            // The two menu items are later reached by index, so Rename must stay at index 0 and
            // Delete at index 1.
            e.ContextMenu.Items.Add(new MenuItem());
            e.ContextMenuOpening += RenameFolder_ContextMenuOpening;
            e.GotKeyboardFocus += ExpanderGotKeyboardFocus;
            KeyboardNavigation.SetDirectionalNavigation(e, KeyboardNavigationMode.Continue);

            // El contextmenu voor de expander
            ((MenuItem)e.ContextMenu.Items.GetItemAt(0)).Header = LocalizedString.GetStringResource("RenameFolder");
            ((MenuItem)e.ContextMenu.Items.GetItemAt(0)).IsCheckable = false;
            ((MenuItem)e.ContextMenu.Items.GetItemAt(0)).Click += RenameFolder;
            e.ContextMenu.Items.Add(new MenuItem());
            ((MenuItem)e.ContextMenu.Items.GetItemAt(1)).Header = LocalizedString.GetStringResource("DeleteFolder");
            ((MenuItem)e.ContextMenu.Items.GetItemAt(1)).IsCheckable = false;
            ((MenuItem)e.ContextMenu.Items.GetItemAt(1)).Click += RemoveFolder;

            // Every expander added here must hold a ListBox as Content, because
            // StackPanelMouseLeftButtonDown and RenameFolder_ContextMenuOpening cast it back.
            _listOfExpanders.Add(e);
            stackPanel1.Children.Add(e);
        }
        #endregion //AddListBoxAndExpander

        #region lstbx_TouchMove
        /// <summary>
        /// Scrolls the outer scrollViewer1 by the vertical change since the last touch point, with
        /// diff holding the previous Y. For example, a previous Y of 200 and a current Y of 190
        /// give 10, and the offset grows by 10. A jump of 35.5 or more in either direction is
        /// ignored, but diff is still updated.
        /// </summary>
        void lstbx_TouchMove(object sender, TouchEventArgs e){
            ScrollViewer sv = scrollViewer1;
            if (sv == null){
                return;
            }
            TouchPoint t = e.GetTouchPoint(sv);
            // A diff of 0 is taken as "no previous point", so the first move after a reset only
            // records its position.
            if (diff != 0){
                double calcDiff = diff-t.Position.Y;
                if (calcDiff != 0 && calcDiff > -35.5 && calcDiff < 35.5){
                    sv.ScrollToVerticalOffset(sv.VerticalOffset + calcDiff);
                }
            }
            diff = t.Position.Y;
        } 
        #endregion //lstbx_TouchMove

        #region CreateLeftPaneFolder
        /// <summary>
        /// Adds one child item for report cf under the root of category cat. It creates the root
        /// when tvi is null; firstRun records that case. The child's text and Tag come from the
        /// path held in _stringBuilder.
        /// </summary>
        private void CreateLeftPaneFolder(TreeViewItem tvi, ShortcutType cat, CatTVINameFilesPerExpander cf){
            
            bool firstRun = false;
            bool asZeroItem = false;
            bool bisVid = false;
            bool askListLastLoop = (cat == ShortcutType.ShortcutFavorites);
            TreeViewItem rootItem = tvi;
            if (firstRun = rootItem == null){
                rootItem = new TreeViewItem();
                // The root header is always a TextBlock showing the category header text, which
                // the lookups by header text depend on.
                rootItem.Header = new TextBlock {
                    Width = 155,
                    Tag = 155d,
                    Height = 25,
                    TextAlignment = TextAlignment.Center,
                    Text = _dictCategoryHeaders[cat]
                };
                
                rootItem.Padding = new Thickness(0, 0, 0, 2);
                rootItem.Tag = cat;
            }
            // Even an empty name is appended, so _stringBuilder then holds an empty path.
            if (!string.IsNullOrEmpty(cf.TreeViewItemName)){
                _stringBuilder.Append(cf.TreeViewItemName);
            }else{
                _stringBuilder.Append(string.Empty);
            }
            TreeViewItem tvit = new TreeViewItem();
            tvit.PreviewMouseLeftButtonDown += TreeViewItemPreviewMouseLeftButtonDown;
            // All Favorites children share the single _cm context menu instance.
            if (cat == ShortcutType.ShortcutFavorites){
                tvit.ContextMenu = _cm;
            }

            // A bare drive root such as "C:\" equals its own GetPathRoot, so the full string is
            // shown instead of a last segment.
            if (_stringBuilder.ToString().Equals(Path.GetPathRoot(_stringBuilder.ToString()))){
                tvit.Header = new TextBlock { Text = _stringBuilder.ToString() };
            } else{
                // The "Recent" child of the Scene category gets a badge: a hidden 15x15 green
                // ellipse with a count text laid over it. The count text is shifted left by a -15
                // margin and bound one-way to RecentClipFileNum. The badge parts are kept in
                // ClipEllipse and RecentClipTB so other code can show them.
                if (ControlsHelper.FastEquals(_stringBuilder.ToString(), "Recent") && cat == ShortcutType.ShortcutScene){
                    StackPanel p = new StackPanel{
                        Orientation = Orientation.Horizontal
                    };
                    tvit.Header = p;
                    p.Children.Add(new TextBlock() { Text = "Recent".PadRight(35), HorizontalAlignment = HorizontalAlignment.Stretch });

                    p.Children.Add(ClipEllipse = new Ellipse() {
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        Margin              = new Thickness(0),
                        Height              = 15,
                        Width               = 15,
                        Fill                = Brushes.Green,
                        Stroke              = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF000000"),
                        Visibility          = Visibility.Collapsed
                    });
                    p.Children.Add(RecentClipTB = new TextBlock(){
                        Text                = "1",
                        FontSize            = 10,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        Margin              = new Thickness(-15,-1.5,0,0),
                        VerticalAlignment   = VerticalAlignment.Center,
                        Foreground      = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFC8C8C8"),
                        Visibility      = Visibility.Collapsed
                    });
                    var b = new Binding{
                        Source = this,
                        Mode = BindingMode.OneWay,
                        Path = new PropertyPath("RecentClipFileNum"),
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    };
                    RecentClipTB.SetBinding(TextBlock.TextProperty, b);
                } else if (ControlsHelper.FastEquals(_stringBuilder.ToString(), "Recent") && cat == ShortcutType.ShortcutLogos){
                    StackPanel p = new StackPanel {
                        Orientation = Orientation.Horizontal
                    };
                    tvit.Header = p;
                    p.Children.Add(new TextBlock() { Text = "Recent".PadRight(35), HorizontalAlignment = HorizontalAlignment.Stretch });

                    p.Children.Add(StillEllipse = new Ellipse() {
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        Margin              = new Thickness(0),
                        Height              = 15,
                        Width               = 15,
                        Fill                = Brushes.Green,
                        Stroke              = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF000000"),
                        Visibility          = Visibility.Collapsed
                    });
                    p.Children.Add(RecentStillTB = new TextBlock() {
                        Text                = "1",
                        FontSize            = 10,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        Margin              = new Thickness(-15, -1.5, 0, 0),
                        VerticalAlignment   = VerticalAlignment.Center,
                        Foreground          = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFC8C8C8"),
                        Visibility          = Visibility.Collapsed
                    });
                    var b = new Binding{
                        Source = this,
                        Mode = BindingMode.OneWay,
                        Path = new PropertyPath("RecentStillFileNum"),
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    };
                    RecentStillTB.SetBinding(TextBlock.TextProperty, b);
                } else{
                    // Other paths show their last non-empty segment. For example, "D:\Media\Show\"
                    // shows "Show".
                    tvit.Header = new TextBlock { Text = _stringBuilder.ToString().Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Last() };
                    if (cat == ShortcutType.ShortcutScene || cat == ShortcutType.ShortcutLogos){
                        // A Scene or Logos folder inside the session folder shows the session name
                        // instead. For example, with SessionName "S1", the name "D:\X\S1\Scene\"
                        // is trimmed to "D:\X\S1\Scene", which ends with "S1\Scene", so the header
                        // reads "S1".
                        if (cf.TheCat == ShortcutType.ShortcutScene && cf.TreeViewItemName.TrimEnd(new char[] { '\\' }).EndsWith((SessionName + "\\" + "Scene"))
                            || cf.TheCat == ShortcutType.ShortcutLogos && cf.TreeViewItemName.TrimEnd(new char[] { '\\' }).EndsWith((SessionName + "\\" + "Logos"))){
                            tvit.Header = new TextBlock { Text = SessionName };
                        }
                    }
                }
            }
            // The header may be a StackPanel or a TextBlock, so it is passed as a
            // DependencyObject.
            TextBlockUtils.SetAutoTooltip((DependencyObject)tvit.Header, true);
            // Each pass stores the full path in Tag and attaches tvit to the root. The loop only
            // goes on when bisVid is true. A second pass then inserts a "Recent" item at index 0
            // and ends.
            while (true){
                tvit.Foreground = Brushes.LightGray;
                tvit.Tag = _stringBuilder.ToString();
                if(asZeroItem){
                    rootItem.Items.Insert(0, tvit);
                }else{
                    rootItem.Items.Add(tvit);
                }

                // Root existence is judged by header text, so the root is added to the tree only
                // once, on the pass that created it.
                bool rootExists = treeView1.Items.Cast<TreeViewItem>().Any(item => ((TextBlock)item.Header).Text.Equals(((TextBlock)rootItem.Header).Text));
                if (firstRun && !rootExists && !asZeroItem){
                    // For Favorites, if the Recent category root is already present, the new root
                    // is inserted one place before the last item. For example, with 3 roots it
                    // goes to index 2, so it does not end up after the final root.
                    if (askListLastLoop){
                        string RecentFolderHeader = _dictCategoryHeaders[ShortcutType.ShortcutRecent];
                        if (treeView1.Items.Cast<TreeViewItem>().Any(item => ((TextBlock)item.Header).Text.Equals(RecentFolderHeader))){
                            treeView1.Items.Insert(treeView1.Items.Count - 1, rootItem);
                        } else{
                            treeView1.Items.Add(rootItem);
                        }
                    } else{
                        treeView1.Items.Add(rootItem);
                    }
                }

                // Matches FolderName with or without a trailing backslash. When the match is in
                // the current category, the item is selected and the completion handler is run
                // directly.
                if (FolderName.Equals(_stringBuilder.ToString()) || _stringBuilder.ToString().Equals(FolderName + "\\")){
                    if (!asZeroItem && !bisVid){
                        if (cat == CurrentCategory){
                            treeView1.SelectItem(tvit);
                            BakGrndRunWorkerCompleted();
                        }
                    }
                }
                if (asZeroItem || !bisVid){
                    break;
                }
                tvit = new TreeViewItem
                {
                    Header = (cat == ShortcutType.ShortcutScene ? "Recent" : "Recent")
                };
                asZeroItem = true;
            }
        }
        #endregion //CreateLeftPaneFolder

        #region ListBoxItemContextMenuOpening
        /// <summary>
        /// Hides the "Rename..." entry for files whose type forbids renaming when a companion file
        /// exists. It reaches the menu through the item's visual tree (Border, then
        /// ContentPresenter), then the template's "topgrid" StackPanel. An empty local path
        /// suppresses the menu altogether.
        /// </summary>
        private void ListBoxItemContextMenuOpening(object sender, ContextMenuEventArgs e){
            var li = sender as ListBoxItem;
            if (li != null && li.Content is WriteableBitmapUriSource){
                string file = ((WriteableBitmapUriSource)li.Content).uri.LocalPath;
                if (string.IsNullOrEmpty(file)){
                    e.Handled = true;
                    return;
                }
                string ext = Path.GetExtension(file.ToLower());
            
                MenuItem mi = null;
                var dt = li.ContentTemplate;

                var v = System.Windows.Media.VisualTreeHelper.GetChild(li, 0); // Border
                var border = v as Border;
                if (border != null){
                    var o = ((Border)v).Child; // ContentPresenter
                    var containing = o as ContentPresenter;
                    if (containing != null){
                        var grid = dt.FindName("topgrid", containing) as StackPanel;
                        if (grid != null){
                            var r = grid.ContextMenu;
                            if (r != null && r.Items.OfType<MenuItem>().Count() != 0){
                                // Matches the header text exactly; a differently worded header
                                // leaves mi null and nothing is hidden.
                                if (r.Items.Cast<MenuItem>().Any(_mi => (_mi.Header is string) && ((string)_mi.Header).Equals("Rename..."))){
                                    mi = r.Items.OfType<MenuItem>().FirstOrDefault(_mi => (_mi.Header is string) && ((string)_mi.Header).Equals("Rename..."));
                                }
                            }
                        }
                    }
                }

                // The loop stops at the first type whose suffix matches. For a ".png" file, it
                // instead stops at the first type with pngicon and checks for that type's file
                // next to the png. For example, with "x.abc" and "x.png" both present, an ".abc"
                // type with pngicon and dontAllowRename hides Rename.
                if (mi != null && ListFileType != null && ListFileType.Count > 0){
                    if (ext.Equals(".png") || ListFileType.Any(ft=>ft.suffix.Equals(ext))){
                        foreach (var type in ListFileType){
                            if (type != null){
                                if (type.suffix == ext){
                                    if (type.pngicon && File.Exists(Path.ChangeExtension(file, ".png")) && type.dontAllowRename){
                                        mi.Visibility = Visibility.Collapsed;
                                    }
                                    break;
                                }
                                if (ext.Equals(".png") && type.pngicon){
                                    if (File.Exists(Path.ChangeExtension(file, type.suffix)) && type.dontAllowRename){
                                        mi.Visibility = Visibility.Collapsed;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion //ListBoxItemContextMenuOpening

        #region StackPanelMouseLeftButtonDown
        /// <summary>
        /// A click on the panel clears the selection in every list box, but only when something is
        /// selected.
        /// </summary>
        private void StackPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e){
            if (_listOfSelectedItems.Count() != 0){
                _listOfExpanders.ForEach(le=>((ListBox)le.Content).SelectedItem = null);
            }
        }
        #endregion //StackPanelMouseLeftButtonDown

        #region (expander, item).ContextMenuOpening
        /// <summary>
        /// Decides whether the rename/delete menu may open. Setting e.Handled to true stops it from
        /// showing. For an expander, the menu is blocked when it has no content or when any listed
        /// file is read-only.
        /// </summary>
        private void RenameFolder_ContextMenuOpening(object sender, ContextMenuEventArgs e){
            if (e.Source is Expander){
                if (((Expander) sender).Content == null ||
                    ((ListBox) ((Expander) sender).Content).Items.Cast<WriteableBitmapUriSource>().ToList().Any(
                        wbus => (new FileInfo(wbus.uri.LocalPath).Attributes & FileAttributes.ReadOnly) != 0)){
                    e.Handled = true;
                    return;
                }
                e.Handled = false;
                return;
            }
            var FilePath = string.Empty;
            // The path is taken from an Image Tag Uri under the enclosing "topgrid" panel. When
            // there are several images, the last one visited sets FilePath.
            if (e.OriginalSource is TextBlock){ // we clicked on a videostill
                ((DependencyObject) e.OriginalSource).FindSpecificParentByNameAndDoAction<StackPanel>("topgrid",
                                                                                                      stackpanel => stackpanel
                                                                                                                        .FindAllCntrlsOfTypeTAndDoAction
                                                                                                                        <Image>
                                                                                                                        (img =>
                                                                                                                         FilePath =
                                                                                                                         ((Uri) img.
                                                                                                                               Tag)
                                                                                                                             .LocalPath));
            } else if (e.OriginalSource is Image){
                FilePath = ((Uri) ((Image) e.OriginalSource).Tag).LocalPath;
            } else{
                e.Handled = true;
                return;
            }
            if (string.IsNullOrEmpty(FilePath)){
                e.Handled = true;
                return;
            }
            // A read-only file blocks the menu.
            FileInfo fi = new FileInfo(FilePath);
            if (fi.IsReadOnly){
                e.Handled = true;
                return;
            }
            var source = e.OriginalSource as FrameworkElement;
            // For an item whose data context is a WriteableBitmapUriSource, the menu opens only
            // while its IsRecording is Visible.
            if (source != null && source.DataContext is WriteableBitmapUriSource && ((WriteableBitmapUriSource)source.DataContext).IsRecording != Visibility.Visible){
                e.Handled = true;
                return;
            }
        } 
        #endregion //(expander, item).ContextMenuOpening
    }
}
