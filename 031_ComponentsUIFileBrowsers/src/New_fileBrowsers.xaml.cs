/*
 * Sets up and tears down a modal file browser window. On first load it checks the category and
 * directory inputs and builds a right-click menu for AddMedia tree entries. It then fills
 * DictCategoryMappedToDirectory from the media and recent-folder lists, starts the background
 * worker with a copy of that dictionary, and wires the filter box and window key handlers. Unload
 * runs once: it cancels work, empties the UI containers, disposes timers and deferrals, releases
 * each bitmap held in TheMotherList, and waits a bounded time for the folder and bitmap threads
 * before disposing their queues. A warning dialog resumes or cancels traversal through two
 * signals.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using VR = Framework.UI.Graphics.DisplayManager;
using VQ = Framework.UI.Localization;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.IO;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Path = System.IO.Path;
using Components.UI.Styles;
using Components.UI.WindowedControls;
using Framework.UI;
using Framework.UI.Localization;

namespace Components.UI.FileBrowsers
{
    public partial class FileBrowser : ModalWindow
    {

        private void TheFileBrowser_Loaded(Object Sender, RoutedEventArgs E)
        {

            // Loaded can fire more than once for a window, so this flag keeps the handlers, the
            // context menu and the background worker from being set up a second time.
            if (_fileBrowserLoaded)
            {
                return;
            }
            _fileBrowserLoaded = true;

            LocationChanged += FileBrowser_LocationChanged;


            // OK stays disabled until something turns it on, for example the Ctrl+A handler
            // further down, which enables it after selecting all items.
            Ok_Button.IsEnabled = false;

            // Every one of these must be non-null and, except ListMediaLocations, non-empty;
            // ListMediaLocations may hold zero entries.
            if (DictCategoryMappedToDirectory == null ||
                DictCategoryMappedToDirectory.Count() == 0 ||
                CategoryExtensions == null ||
                CategoryExtensions.Count() == 0 ||
                ListMediaLocations == null)
            {
                throw new ArgumentException("Argument is NULL");
            }


            #region Remove and OpenBrowser rightclick menu stuff

            // One context menu is shared by all AddMedia entries. The Remove item only raises a
            // flag, and the real removal happens in Closed, where PlacementTarget still names the
            // entry that was right-clicked.
            _cm = new ContextMenu();


            var miRemove = new MenuItem()
            {
                Header = LocalizedString.GetStringResource("Remove")
            };
            miRemove.Click += (zender, ee) =>
            {
                _removeAddMediaFolder = true;
            };


            var miBrowse = new MenuItem()
            {
                Header = LocalizedString.GetStringResource("BrowseLocationEllipsis")
            };

            miBrowse.Click += (zender, ee) =>
            {
                var AddMediaTreeViewItem = (from item in treeView1.Items.Cast<TreeViewItem>() where ((TextBlock)item.Header).Text.Equals(_dictCategoryHeaders[DirectoryProperties.ShortcutType.AddMedia]) select item).First();


                var parent = ((MenuItem)zender).Parent as ContextMenu;
                if (parent != null)
                {
                    // The right-clicked TreeViewItem keeps its path in Tag; with no Tag the
                    // browser starts from the enum name string "MyComputer".
                    var path = ((TreeViewItem)parent.PlacementTarget).Tag as string;

                    var startingDirectory = path == null ? Environment.SpecialFolder.MyComputer.ToString() : path;
                    OpenBrowser(startingDirectory);
                }
            };

            _cm.Closed += (object sender, RoutedEventArgs e) =>
            {
                // Closed fires however the menu closes, so this flag is what tells a Remove click
                // apart from Browse or a dismissal.
                if (_removeAddMediaFolder == true)
                {
                    var AddMediaTreeViewItem = (from item in treeView1.Items.Cast<TreeViewItem>() where ((TextBlock)item.Header).Text.Equals(_dictCategoryHeaders[DirectoryProperties.ShortcutType.AddMedia]) select item).First();
                    TreeViewItem vici = (TreeViewItem)((ContextMenu)sender).PlacementTarget;
                    AddMediaTreeViewItem.Items.Remove(vici);
                    // remove from the dict and collection
                    string strToRemove = vici.Tag as string;

                    // we have to remove it from three different collections     
                    if (!DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.AddMedia].Remove(strToRemove))
                    {
                        // The stored path may differ from the Tag by a trailing backslash, so the
                        // toggled form is tried next: a Tag of "D:\Media\" is retried as
                        // "D:\Media".
                        if (!DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.AddMedia].Remove(strToRemove.EndsWith("\\") == true ? strToRemove.TrimEnd('\\') : strToRemove + "\\"))
                        {
                            // If both spellings miss, the parent is tried with and without a
                            // slash: GetDirectoryName("D:\Media\") gives "D:\Media" and
                            // GetDirectoryName("D:\Media") gives "D:\".
                            string maybeadirtoremove = Path.GetDirectoryName(strToRemove);
                            if (!DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.AddMedia].Remove(maybeadirtoremove))
                            {
                                DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.AddMedia].Remove(maybeadirtoremove + "\\");
                            }
                        }
                    }
                    // Entries in _directoriesVisited pair a category (First) with a path (Second).
                    // The second search, with the toggled slash, runs only when the first pair was
                    // found but Remove returned false.
                    var pair = _directoriesVisited.FirstOrDefault(paer => paer.First.Equals(DirectoryProperties.ShortcutType.AddMedia) && paer.Second.Equals(strToRemove));
                    if (pair != null)
                    {
                        if (!_directoriesVisited.Remove(pair))
                        {
                            pair = _directoriesVisited.FirstOrDefault(paer => paer.First.Equals(DirectoryProperties.ShortcutType.AddMedia) && paer.Second.Equals(strToRemove.EndsWith("\\") == true ? strToRemove.TrimEnd('\\') : strToRemove + "\\"));
                            if (pair != null)
                            {
                                _directoriesVisited.Remove(pair);
                            }
                        }
                    }

                    // there are two different collections here, one is just a list used for loading up
                    // the other is a dict
                    if (!ListMediaLocations.Remove(strToRemove))
                    {
                        // Same slash-toggling retry for the plain list that AddMedia is loaded
                        // from.
                        ListMediaLocations.Remove(strToRemove.EndsWith("\\") == true ? strToRemove.TrimEnd('\\') : strToRemove + "\\");
                    }

                    // also only one copy of the root directory that was removed should exist in the mother list
                    if (LookUpMotherListByTreeViewItemName.Contains(strToRemove))
                    {
                        // Only the AddMedia entry under this path is taken out of TheMotherList;
                        // entries of other categories that share the path stay. LookUpMama is then
                        // called after the list has changed.
                        var asdf = LookUpMotherListByTreeViewItemName[(strToRemove)].FirstOrDefault(ccc => ccc.TheCat == DirectoryProperties.ShortcutType.AddMedia);
                        if (asdf != null)
                        {
                            TheMotherList.Remove(asdf);
                        }
                        LookUpMama();
                    }


                    SetDefaultTreeViewItem();
                    // Reset so a later close of the menu without Remove does nothing.
                    _removeAddMediaFolder = false;

                }
            };

            #endregion
            if (ListMediaLocations.Count > 0)
            {
                // Saved media locations are loaded through AddMedia, tagged as coming from the
                // constructor path.
                AddMedia(eCameFrom.CameFromConstructor, ListMediaLocations.ToArray());
            }

            if (ListRecentFolders != null && ListRecentFolders.Count > 0)
            {
                // Dictionary.Add throws if a RecentFolders key is already present, so this relies
                // on the caller not supplying one.
                DictCategoryMappedToDirectory.Add(DirectoryProperties.ShortcutType.RecentFolders, new List<string>());
                ListRecentFolders.ForEach(recFolder =>
                {
                    DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.RecentFolders].Add(recFolder);
                });
            }



            _cm.Items.Add(miRemove);
            _cm.Items.Add(miBrowse);

            GetMediaReady2();


            // The worker gets a new dictionary, but its List values are the same instances the UI
            // thread edits, for example when Remove or the warning dialog's Cancel changes the
            // AddMedia list.
            Dictionary<string, object> argDictPass = new Dictionary<string, object>() { { "dictCategoryMappedToDirectoryKey", new Dictionary<DirectoryProperties.ShortcutType, List<string>>(DictCategoryMappedToDirectory) },
                                                                                      { "eCameFrom", eCameFrom.CameFromNada } };
            _backgroundWorkerThread.RunWorkerAsync(argDictPass);


            // AutoReset false makes this a one-shot 5000 ms timer: Elapsed fires once per Start.
            _addMediaWarningTimer.Interval = 5000;
            _addMediaWarningTimer.AutoReset = false;
            _addMediaWarningTimer.Elapsed += (object sender, ElapsedEventArgs e) =>
            {
            };

            // While the filter box has focus the right-Ctrl handling is released. SelectAll is
            // queued on the dispatcher so it runs after the focus change has finished, letting the
            // whole text be selected and replaced by typing.
            txtFilter.GotFocus += (s1, e1) =>
            {
                LetGoOfRCntrl(this, MultiSelect);
                ((TextBox)s1).Dispatcher.BeginInvoke(new Action(() => { ((TextBox)s1).SelectAll(); }), DispatcherPriority.Normal, null);
            };
            txtFilter.LostFocus += (s1, e1) =>
            {
                TurnOnRCntrl(this, MultiSelect);
            };
            txtFilter.PreviewKeyDown += (zender, ee) =>
            {
                // Return in the filter box sends focus to OK at Background priority and marks the
                // key handled so it does not travel further.
                if (ee.Key == System.Windows.Input.Key.Return)
                {
                    ((TextBox)zender).Dispatcher.BeginInvoke(new Action(() => { Ok_Button.Focus(); }), DispatcherPriority.Background, null);
                    ee.Handled = true;
                    TurnOnRCntrl(this, MultiSelect);
                }
            };

            txtFilter.TextChanged += (zender, ee) =>
            {
                // The placeholder text counts as "no filter". Returning here also stops the
                // placeholder set below from starting another filter pass when it raises
                // TextChanged again.
                if (((TextBox)zender).Text.Equals(LocalizedString.GetStringResource("Filter")))
                {
                    TurnOnRCntrl(this, MultiSelect);
                    return;
                }

                if (String.IsNullOrEmpty(((TextBox)zender).Text))
                {

                    ((TextBox)zender).Dispatcher.BeginInvoke(new Action<TextBox>(textbox =>
                            {
                                // Restoring the placeholder is queued rather than done inline
                                // because changing Text inside its own TextChanged handler would
                                // re-enter this handler at once.
                                _filterText.Length = 0;
                                textbox.Text = LocalizedString.GetStringResource("Filter");
                                textbox.SelectAll();
                                textbox.Foreground = (Brush)new BrushConverter().ConvertFrom("#FFA0A0A0");
                                Ok_Button.Focus();
                                // All() with a lambda that always returns true is used only to
                                // visit every expander's ListBox. Refreshing each default view
                                // re-runs its filter against the now-empty _filterText.
                                _listOfExpanders.ConvertAll<ListBox>(le => (ListBox)le.Content).All(lb =>
                                {
                                    var defview = CollectionViewSource.GetDefaultView(lb.ItemsSource);
                                    if (defview != null)
                                    {
                                        ((ListCollectionView)defview).Refresh();
                                    }
                                    return true;
                                });
                                textbox.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // Thumbnail creation is requested with zero delay, but only
                                    // once the dispatcher is idle after the refreshes.
                                    _deferThumbnailCreation.Defer(TimeSpan.FromMilliseconds(0));
                                }), DispatcherPriority.ApplicationIdle);
                            }), DispatcherPriority.Normal, (TextBox)zender);

                }
                else
                {
                    _filterText.Length = 0;
                    // _filterText is reused and not replaced: its length is reset and the new text
                    // appended, so readers of the same builder see the current filter.
                    _filterText.Append(((TextBox)zender).Text);
                    ((TextBox)zender).Foreground = Brushes.White;

                    if (String.IsNullOrEmpty(((TextBox)zender).Text))
                    {
                        Magnifying_Glass.Visibility = Visibility.Visible;
                        X_icon.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        X_icon.Visibility = Visibility.Visible;
                        Magnifying_Glass.Visibility = Visibility.Collapsed;
                        scrollViewer1.ScrollToTop();
                    }
                    // Filtering is handed to _deferFiltering with a 355.5 ms delay rather than run
                    // on every keystroke.
                    _deferFiltering.Defer(TimeSpan.FromMilliseconds(355.5));
                }
            };

            PreviewKeyDown += (sender, e) =>
            {
                // Return anywhere in the window, during the tunnelling preview, triggers OK with
                // no sender arguments.
                if (e.Key == System.Windows.Input.Key.Return)
                {
                    OK_Click(this, null);
                    e.Handled = true;
                }

            };

            PreviewKeyUp += (sender, e) =>
            {
                if (e.Key == System.Windows.Input.Key.Return)
                {
                    OK_Click(this, null);
                    e.Handled = true;
                    return;
                }
                // Select-all fires on two key orders. In the first, Ctrl is held and A is
                // released, and only in Multiple mode. In the second, A is still down when left or
                // right Ctrl is released, and this branch does not check _selectMode.
                if ((_selectMode == SelectionMode.Multiple && Keyboard.Modifiers == ModifierKeys.Control && e.Key == System.Windows.Input.Key.A) || (Keyboard.IsKeyDown(Key.A) && (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)))
                {
                    // ConvertAll maps each expander's Content to its ListBox, so this count is the
                    // number of expanders.
                    if (_listOfExpanders.ConvertAll<ListBox>(le => (ListBox)le.Content).Count() > 0)
                    {
                        _listOfExpanders.ConvertAll<ListBox>(le => (ListBox)le.Content).All(lb =>
                        {
                            lb.SelectAll();
                            return true;
                        });
                        // OK is enabled at Background priority, after the SelectAll calls have
                        // been processed.
                        Ok_Button.Dispatcher.BeginInvoke(new Action(() => { Ok_Button.IsEnabled = true; }), DispatcherPriority.Background, null);
                    }
                }


            };



            stackPanel1.MouseLeftButtonDown += StackPanelMouseLeftButtonDown;



            // Data-binding tracing is lowered to Critical for the window's lifetime;
            // UnLoad_FileBrowser restores it.
            SuppressFalseDataBindingTraceEvents();
        }

        /// <summary>
        /// Same check as the load-time guard, minus the ListMediaLocations null test.
        /// </summary>
        bool LoadedProperly()
        {
            return (DictCategoryMappedToDirectory != null && DictCategoryMappedToDirectory.Count() != 0 && CategoryExtensions != null && CategoryExtensions.Count() != 0);
        }

        private void InitializeWindowSource(object sender, EventArgs e)
        {
            _hwndSource = PresentationSource.FromVisual((Window)sender) as HwndSource;
            if (_hwndSource != null)
            {
                // The WndProc hook is added only when the source is found here. In the other
                // branch a handle is forced into being with EnsureHandle and stored, but no hook
                // is added.
                _hwndSource.AddHook(WndProc);
            }
            else
            {
                WindowInteropHelper helper = new WindowInteropHelper(this);
                if (helper != null)
                {
                    _hwndSource = HwndSource.FromHwnd(helper.EnsureHandle());
                }
            }
        }

        private void TheFileBrowser_Unloaded(object sender, RoutedEventArgs e)
        {
            UnLoad_FileBrowser((Visual)sender);
        }

        /// <summary>
        /// Bubbling routed event carrying an old and new string value, registered once for the
        /// FileBrowser type.
        /// </summary>
        private static readonly RoutedEvent _ButtonContentChangeEvent = EventManager.RegisterRoutedEvent("ButtonContentChange",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(FileBrowser));

        /// <summary>
        /// Raised by a button that tells a directory when the directory it shows changes. Nothing
        /// in the browser raises it or handles it; the unload takes the handler off.
        /// </summary>
        public RoutedEvent ButtonContentChangeEvent { get { return _ButtonContentChangeEvent; } }

        private void ButtonThatTellsDirectory_ContentChangeHandler(object sender, RoutedPropertyChangedEventArgs<string> e)
        {
        }

        /// <summary>
        /// Teardown runs at most once, whether it is reached from Unloaded or called directly. fb
        /// is null in a direct call, and then the WndProc hook is left in place.
        /// </summary>
        private void UnLoad_FileBrowser(System.Windows.Media.Visual fb = null)
        {
            if (_fileBrowserUnLoading)
            {
                return;
            }
            _fileBrowserUnLoading = true;

            LetGoOfRCntrl(this, true);
            RemoveHandler(this.ButtonContentChangeEvent, new RoutedPropertyChangedEventHandler<string>(ButtonThatTellsDirectory_ContentChangeHandler));

            if (fb != null)
            {
                _hwndSource = PresentationSource.FromVisual(fb) as HwndSource;
                if (_hwndSource != null)
                {
                    _hwndSource.RemoveHook(WndProc);
                }
            }


            if (_cancellationFileBrowser != null)
            {
                // The token is cancelled before the queues are closed, so loops watching it can
                // stop before they next wait on a queue.
                _cancellationFileBrowser.Cancel();
            }

            if (_processFolders != null)
            {
                // After CompleteAdding the queues take no further items.
                _processFolders.CompleteAdding();
            }
            if (_processWriteableBitmaps != null)
            {
                _processWriteableBitmaps.CompleteAdding();
            }
            if (_listOfExpanders != null)
            {
                // Each expander's Content, its ListBox, is detached before the list is cleared and
                // set to null. After this, GetListBox rebuilds the list from scratch.
                _listOfExpanders.ForEach(exp => { exp.Content = null; });
                _listOfExpanders.Clear();
                _listOfExpanders = null;
            }
            if (stackPanel1 != null)
            {
                stackPanel1.Children.Clear();
                stackPanel1.Resources.Clear();
                stackPanel1 = null;
            }

            scrollViewer1.Content = null;
            scrollViewer1.Resources.Clear();


            UnSuppressFalseDataBindingTraceEvents();

            _holdTraversalSignal.Close();
            _cancelTraversalSignal.Close();
            _addMediaWarningTimer.Dispose();
            _deferThumbnailCreation.Dispose();
            _deferThumbnailCreationFlooding.Dispose();
            _deferScrollViewer.Dispose();
            _deferTreeViewSelectItem.Dispose();
            // Each bitmap in every per-expander list of every TheMotherList entry is frozen and
            // its reference dropped, the list is cleared, and then the entry's own resources are
            // released.
            TheMotherList.ForEach(CTFPE =>
            {

                CTFPE.TheWBUSListPerExpander.Values.ForEach(WBUSL =>
                {
                    WBUSL.ForEach(wbus =>
                    {
                        if (wbus.writeablebitmap != null)
                        {
                            wbus.writeablebitmap.Freeze();
                            wbus.writeablebitmap = null;
                        }
                        if (wbus.uri != null)
                        {
                            wbus.uri = null;
                        }

                    });
                    WBUSL.Clear();
                });
                CTFPE.DisposeResources();
            });

            if (_cancellationFileBrowser != null)
            {
                // The token source is disposed only after Cancel and the bitmap cleanup above,
                // then nulled so a later null check skips it.
                _cancellationFileBrowser.Dispose();
                _cancellationFileBrowser = null;
            }



            if (_processFolders != null && _processFoldersAndFilesThread != null)
            {
                // SpinUntil waits up to YouSpinMeRightRound for the folder thread to report
                // PFTrulyDead. On success the thread reference and queue are released; on timeout
                // a second token is cancelled and the queue is kept.
                if (SpinWait.SpinUntil(() => { return PFTrulyDead; }, YouSpinMeRightRound))
                {
                    _processFoldersAndFilesThread = null;
                    _processFolders.Dispose();
                    _processFolders = null;
                }
                else
                {
                    _cancellationPF.Cancel();
                }
            }

            if (_processWriteableBitmaps != null && _processWBsThread != null)
            {
                // Same bounded wait for the bitmap thread, using WBTrulyDead and _cancellationWB.
                if (SpinWait.SpinUntil(() => { return WBTrulyDead; }, YouSpinMeRightRound))
                {
                    _processWBsThread = null;
                    _processWriteableBitmaps.Dispose();
                    _processWriteableBitmaps = null;
                }
                else
                {
                    _cancellationWB.Cancel();
                }
            }

            rwlock.Dispose();         // shouldn't matter anymore
        }

        private void TheFileBrowser_Closed(object sender, EventArgs e)
        {

        }

        public bool IsCurrentTreeViewItemMedia
        {
            // CLR wrapper over the IsCurrentTreeViewItemMedia dependency property, so bindings and
            // styles see the same value.
            get { return (bool)GetValue(IsCurrentTreeViewItemMediaProperty); }
            set { SetValue(IsCurrentTreeViewItemMediaProperty, value); }
        }

        #region SuppressSomeTracing
        // Suppress unnecessary tracing from BindingExpressions
        internal static void SuppressFalseDataBindingTraceEvents()
        {
            // The previous level lives in one static field, so calls must pair: two Suppress calls
            // in a row store Critical, and UnSuppress then restores Critical instead of the
            // original level.
            _level = PresentationTraceSources.DataBindingSource.Switch.Level;
            PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Critical;
        }

        internal static void UnSuppressFalseDataBindingTraceEvents()
        {
            PresentationTraceSources.DataBindingSource.Switch.Level = _level;
        }


        #endregion



        private string AddTrailingSlash(string Path)
        {
            // "C:\Data" becomes "C:\Data\"; "C:\Data\" is returned unchanged. Insert at Length is
            // an append. A null path throws.
            if (Path.EndsWith("\\"))
            {
                return Path;
            }
            return Path.Insert(Path.Length, "\\");
        }

        /// <summary>
        /// Modal yes/no prompt shown when a location holds many files. It lets a waiting traversal
        /// continue, or cancel it, through _holdTraversalSignal and _cancelTraversalSignal.
        /// </summary>
        public void ShowWarningDialog()
        {
            CustomizableDialog myDialog = new CustomizableDialog();
            myDialog.Focusable = true;
            myDialog.Dialog_Title.Content = LocalizedString.GetStringResource("Warning");
            myDialog.Dialog_Title.Foreground = System.Windows.Media.Brushes.Orange;
            myDialog.Dialog_Message.TextWrapping = System.Windows.TextWrapping.NoWrap;
            myDialog.Dialog_Message.Text = LocalizedString.GetStringResource("ThereAreALotOfFilesInThisLocationPeriodThisMaytakeAWhileCommaDoYouWantToContinueQmark");
            myDialog.Button_1.Content = LocalizedString.GetStringResource("Cancel");
            myDialog.Button_2.Content = LocalizedString.GetStringResource("FileBrowser_Ok_Button");
            myDialog.Button_1.IsCancel = true;
            myDialog.Button_2.IsDefault = true;
            myDialog.Width = 325;
            myDialog.Height = 150;
            myDialog.Width = 325;
            myDialog.Height = 150;


            myDialog.Owner = this;
            myDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;   // need this AFTER the setting of the owner
            var vr = global::Framework.UI.Graphics.DisplayManager.PrimaryDisplay.CurrentDisplayMode;
            // Centred on the primary display: with Left 0 and Width 1920, Left = 0 + (960 - 162.5)
            // = 797.5.
            myDialog.Left = vr.Left + ((vr.Width / 2) - (myDialog.Width / 2));
            myDialog.Top = vr.Top + ((vr.Height / 2) - (myDialog.Height / 2));


            myDialog.Button_2.Click += (zender, ee) =>
            {
                // OK only releases the hold, so the traversal continues.
                _holdTraversalSignal.Set();
                ee.Handled = true;
                // Setting DialogResult on the enclosing Window closes the modal dialog.
                ControlsHelper.FindSpecificParentOrTemplatedParentAndDoAction<Window>((FrameworkElement)zender, window => { window.DialogResult = true; });
            };

            myDialog.Button_1.Click += (zender, ee) =>
            {
                // Cancel sets the cancel signal before releasing the hold, so a thread woken by
                // the hold already sees the cancellation.
                _cancelTraversalSignal.Set();
                _holdTraversalSignal.Set();
                // The last AddMedia path in the dictionary is dropped; an empty list here throws
                // ArgumentOutOfRangeException.
                DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.AddMedia].RemoveAt(DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.AddMedia].Count() - 1);
                ee.Handled = true;
                ControlsHelper.FindSpecificParentOrTemplatedParentAndDoAction<Window>((FrameworkElement)zender, window => { window.DialogResult = true; });
            };
            // ShowDialog blocks until one of the buttons sets DialogResult or the dialog is
            // closed.
            bool canthappen = myDialog.ShowDialog() == true ? true : false;
        }

        /// <summary>
        /// Walks up the logical tree, starting at <CODE>dpParent</CODE>, until it finds an element of type <CODE>T</CODE> and invokes the action on it
        /// </summary>
        /// <param name="dpParent"></param>
        /// <param name="action"></param>
        public void FindSpecificParentAndDoAction<T>(DependencyObject dpParent, Action<T> action)
          where T : DependencyObject
        {
            // The starting element itself counts as a match. If no ancestor is of type T, the
            // action is never called.
            if (dpParent == null) return;

            // check if the parent matches the type we're looking for
            while (dpParent != null && !(dpParent is T))
            {
                dpParent = LogicalTreeHelper.GetParent(dpParent);
            }
            if (dpParent != null)
            {
                action(dpParent as T);
            }
        }


        private void OnDragStarted(object sender, DragStartedEventArgs e)
        {
            // Start capturing the mouse
            Thumb t = (Thumb)sender;
            // The cast throws for a sender that is not a Thumb, so the null check only covers a
            // null sender. Capture keeps mouse events going to the thumb while the pointer leaves
            // it.
            if (t != null)
                Mouse.Capture(t, CaptureMode.Element);
        }

        private void OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Stop Capturing the mouse
            Thumb t = (Thumb)sender;
            // Capturing with CaptureMode.None releases the capture taken in OnDragStarted.
            if (t != null)
                Mouse.Capture(t, CaptureMode.None);
        }

        /// <summary>
        /// Grows the expander list on demand so the requested index exists, by calling
        /// AddListBoxAndExpander enough times. With a null list and index 2 it calls it 3 times;
        /// with 2 expanders and index 4 it calls it 3 times, giving indices 0 through 4.
        /// </summary>
        private Expander GetListBox(int iListBoxIndex)
        {
            if (_listOfExpanders == null)
            {
                Enumerable.Range(0, iListBoxIndex + 1).ForEach(i => { AddListBoxAndExpander(); });
            }
            else if (_listOfExpanders.Count <= iListBoxIndex)
            {
                Enumerable.Range(0, ((iListBoxIndex + 1) - _listOfExpanders.Count)).ForEach(i => { AddListBoxAndExpander(); });
            }
            // An index of -1 returns null without touching the list. With a null list and an index
            // of 0 or more, the ElementAt call relies on AddListBoxAndExpander having created the
            // list.
            return iListBoxIndex == -1 ? null : _listOfExpanders.ElementAt(iListBoxIndex);
        }

    }
}
