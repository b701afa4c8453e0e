extern alias QuickTime;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using FrameWork.Win32Utilities;
using FrameWork.UI;
using FrameWork.UI.GraphicsUtilities;
using FrameWork.UI.Versions;
using FrameWork.UI.Windowed_Controls;
using ValroNo.Commands;
using QuickTime::Processing.QuickTime.CLR;
using AsyncWPFUtilities.CLR.x64;
using UserActions.Controls;
using Processing.Quicktime.Utility;
using Framework.Fundamentals.UtilityMethodsEtc;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Path = System.IO.Path;
using Components.UI.WindowedControls;
using Image = System.Windows.Controls.Image;
using Framework.UI.Localization;
using Framework.UI;
using Framework.UI.Graphics;
using Framework.Graphics;
using static Components.UI.Config.DirectoryProperties;
using System.Diagnostics;
using WindowsInput;
using Processing.Configuration;
using FrameworkUtilities;

namespace Components.UI.FileBrowsers
{
    /// <summary>
    /// Interaction logic for FileBrowser.xaml
    /// </summary>
    public partial class FileBrowser : ModalWindow
    {
        #region Functions
        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            // Marking the routed Expanded event handled stops it bubbling to the ancestor
            // TreeViewItems. Without this, each parent would run this handler again and reload the
            // view for its own folder.
            e.Handled = true;
            // check to see if the PreView finsihed loading BEFORE we try to navigate the user to another folder
            if (TheMotherList.Count > 0 && TheMotherList.ToList().TrueForAll(CTFPE => CTFPE.ProcessedAlready))
            {
            }
            else
            {
                // kill ongoing tasks and revivie new cts
                _cancellationFileBrowser.Cancel();
                // The old source stays cancelled, so tasks holding its token still see the cancel
                // and stop. A fresh source is put in place so AreWeClosingDownShop, which treats a
                // null or cancelled source as shutting down, lets the new folder's work run.
                _cancellationFileBrowser = null;
                _cancellationFileBrowser = new CancellationTokenSource();
            }


            // This is cleared on every expand so that a reveal folder from the previous navigation
            // is never reused. It is set again only on the full-load path below.
            ExpandFolder = string.Empty;

            // The handler is attached where child items raise Expanded, so the TreeViewItem is
            // taken from Source rather than sender.
            var treeViewItemCurrent = e.Source as TreeViewItem;

            // if user clicks on root folder, ignore it
            if (TreeViewWithRoot.GetIsRootNode(treeViewItemCurrent))
                return;

            // The category and folder name are stored in fields before any early return.
            // ShowExpanderListBox and the filter compare later work against them to drop results
            // meant for a folder the user has since left.
            CurrentCategory = this.GetCategoryFromTreeViewItem<TreeViewWithRoot>(treeViewItemCurrent);
            // The trailing backslash is removed so that comparisons with SessionName, "Recent" and
            // the scroll-offset key match, whether or not the tag was stored with one.
            FolderName = treeViewItemCurrent.Tag.ToString().TrimIfEndsWith("\\");

            // is the path we are about to look for recording or finshed recording/session
            bool bIsRecent = FolderName.FastEquals("Recent") || FolderName.FastEquals("Recent");

            // is the path we are about to look if user clicks current sesison
            bool bIsSessionPath = FolderName.FastEquals(SessionName);

            // This flag is updated for every non-root expand, including the ones that bail out
            // below.
            IsCurrentTreeViewItemMedia = CurrentCategory == ShortcutType.MEDIA ? true : false;

            // Any exception inside this block is only traced. The Ok-button refresh after the
            // block still runs, except when one of the early returns inside the try is hit.
            try
            {
                // Returning here, like the other returns inside the try, also skips the Ok-button
                // refresh queued at the end of the method.
                if (string.IsNullOrEmpty(FolderName))
                    return; // at least two letters b/c a folder that starts with 
                            //a number will put a space on the index and it will appear on top of the list

                // temp variable to hold the index value for selected directory treeviewitem back for us in PreviousSelection
                _currentDir = GetTreeViewItemIndex(FolderName);

                // determine if we have already visited the navigated to folder sucessfully before
                var bFastCheck = bIsRecent || bIsSessionPath ? false : _directoriesVisited.Any(dir => dir.First.Equals(CurrentCategory)
                                                        && dir.Second.FastEquals(CurrentTreeViewItemName));


                // get the last verical ScrollOffset and store it back for later reuse below
                var dScrollViewerOffset =  ListOfScrollViewerPos.Count() != 0 && ListOfScrollViewerPos.ContainsKey(FolderName.GetHashCode()) ? ListOfScrollViewerPos[FolderName.GetHashCode()] : 0.0;

                // go through the full blown route for the frirst time the folder hasn't been visited before 
                // or if we are trying to reveal the current status inside the recent project folder
                if (!bFastCheck)
                {
                    // update the directories viewed for future reference
                    if (!bIsRecent)
                        _directoriesVisited.Add(new Pair<ShortcutType, string>(CurrentCategory, CurrentTreeViewItemName));

                    // Bail out when the category has no entry in the lookup, since nothing below
                    // can be resolved without it.
                    if (LookUpMama() == false)
                        return; // check to see if the Category key exists in the MotherList

                    // The lookup is tried with the plain name first and then with a trailing
                    // backslash appended, because entries may have been registered in either form.
                    CatTVINameFilesPerExpander CTFPE = null;
                    // does the TVIname have a trailing back slash?
                    if (!CurrentTreeViewItemName.EndsWith("\\") && LookUpMotherListByTreeViewItemName[CurrentTreeViewItemName].FirstOrDefault() != null)
                        CTFPE = LookUpMotherListByTreeViewItemName[CurrentTreeViewItemName].FirstOrDefault(CCC => CCC.TheCat == CurrentCategory);
                    // if not check to see if the tvitem name with a trailing back slash exists in the lookup directory
                    else if (LookUpMotherListByTreeViewItemName[CurrentTreeViewItemName + "\\"].FirstOrDefault() != null)
                        CTFPE = LookUpMotherListByTreeViewItemName[CurrentTreeViewItemName + "\\"].FirstOrDefault(CCC => CCC.TheCat == CurrentCategory);

                    //  if TreeviewItem doesn't exist, then bailout  Bad hack because sometimes folders appear that do not get populated in list below???
                    if (CTFPE == null || CTFPE.TheFilesPerExpander is null) return;
                    // TheFilesPerExpander maps each expander's folder key to the file paths
                    // collected for it. The code below assumes at least one key exists, because of
                    // the First() calls.
                    ConcurrentDictionary<string, HashSet<string>> valueFiles = CTFPE.TheFilesPerExpander;

                    // A reload happens only for a user-driven expand (mouse, keyboard focus, or a
                    // media folder add or remove) when the first expander has no files yet or the
                    // folder is Recent or session. It also happens on the very first expand, when
                    // nothing has been selected and no expanders exist.
                    if ((treeViewItemCurrent.IsMouseOver || treeViewItemCurrent.IsKeyboardFocused || _removeAddMediaFolder) && (valueFiles.First().Value.Count == 0 || bIsRecent | bIsSessionPath) || (UserSelectionFound == false && _listOfExpanders.Count == 0))
                    {
                        // Setting this flag makes the first-time branch of the condition above
                        // fire only once.
                        UserSelectionFound = true;
                        // The existing expander and listbox controls are reused, so they must be
                        // emptied before the new content is loaded.
                        ClearControls(true); // clear existing items from listbox / expander controls

                        // b/c user has double clicked on an item in the treeview like the root folder, we need to clear the count so the new items will
                        // be displayed in the listbox. iow, we are trying to dump the existing content and are reusing the controls
                        if (bIsSessionPath)
                        {
                            // For the session folder, both the path sets and the bitmap lists are
                            // emptied so that the reload rebuilds them instead of appending to
                            // stale entries.
                            valueFiles.ForEach(kv => kv.Value.Clear());
                            CTFPE.TheWBUSListPerExpander.ForEach(kv => kv.Value.Clear());
                        }

                        // if current folder is session, recent clips, or recent stills then we want to reveal the entire session
                        var revealFolder = bIsRecent | bIsSessionPath ? CurrentCategory == ShortcutType.VIDEOS ? CaptureClips : CaptureStills : CTFPE.InitDir;
                        // This is kept so that later processing knows which folder the reveal
                        // targets.
                        ExpandFolder = revealFolder; // save the folder for processing down the road

                        // ProcessNewMedia receives the category taken from the lookup entry, not
                        // CurrentCategory, though the lookup above only returns entries whose
                        // category matches.
                        ProcessNewMedia(CTFPE.TheCat, revealFolder);
                    }

                    // save the filterText away until we are ready to process the filter onc the target control has been matches with the corresponding media type
                    if (_filterText.ToString().NotNullAndEmpty() && _filterText.ToString().NotEquals(LocalizedString.GetStringResource("Filter")))
                        _deferFiltering.Defer(TimeSpan.FromMilliseconds(55.5));

                    // identify the first expander
                    var first = valueFiles.First().Key;

                    // only reset the scrollviewer if this click has nothing to do with updating titles for the preview, keep position in one area
                    if (!_parentFrameWorkName.FastEquals("Titles"))
                    {
                        // update place to show where we were before mouse click reset the scrollviewer to the last Offset
                        scrollViewer1.ScrollToVerticalOffset(dScrollViewerOffset);
                        // UpdateLayout forces the offset to be applied now, before the bitmaps are
                        // created for whatever is visible.
                        scrollViewer1.UpdateLayout();
                    }
                    else
                        scrollViewer1.ScrollToTop();

                    // process recorded media that we recieved before the user clicked on the current session folder
                    // using a stored eventargs approach
                    if (_rfceaStored != null)
                        OnFileBrowserNewReceived(_rfceaStored);
                }
                else // if already visited for WriteableBitmap creation
                {
                    // This cached path reuses the bitmap lists built on a previous visit and only
                    // rebinds them to the controls.
                    ClearControls(true); // clear existing items from listbox / expander controls

                    CatTVINameFilesPerExpander CTFPE = null;
                    // does the TVIname have a trailing back slash?
                    if (!CurrentTreeViewItemName.EndsWith("\\") && LookUpMotherListByTreeViewItemName[CurrentTreeViewItemName].FirstOrDefault() != null)
                        CTFPE = LookUpMotherListByTreeViewItemName[CurrentTreeViewItemName].FirstOrDefault(CCC => CCC.TheCat == CurrentCategory);
                    // if not check to see if the tvitem name with a trailing back slash exists in the lookup directory
                    else if (LookUpMotherListByTreeViewItemName[CurrentTreeViewItemName + "\\"].FirstOrDefault() != null)
                        CTFPE = LookUpMotherListByTreeViewItemName[CurrentTreeViewItemName + "\\"].FirstOrDefault(CCC => CCC.TheCat == CurrentCategory);


                    //  only load the expanders if the TreeviewItem exists
                    if (CTFPE != null && CTFPE.TheWBUSListPerExpander != null)
                    {
                        // Expanders are matched to list entries by position, so entry i always
                        // lands in expander i.
                        var file = CTFPE.TheWBUSListPerExpander;

                        // load each expander with the correct WriteableBitmaps and their corresponding correct Names in the ItemContainer.Header
                        for (int i = 0; i < file.Count; i++)
                        {
                            var currentKV = file.ElementAt(i);
                            var currentAKV = currentKV.Value;

                            // Stop rebinding as soon as the window is closing or the current load
                            // is cancelled.
                            if (AreWeClosingDownShop())
                                break;

                            // The Content is cast to ListBox without a null check, so every
                            // expander returned here is expected to hold one.
                            var expander = GetListBox(i);
                            var listbox = expander.Content as ListBox;
                            // assign the WriteableBitmaps
                            if (currentAKV.Count() == 0)
                            {
                                // for an empty directory we'll show the Expander header and make it visible if it's the first listbox
                                if(i == 0)
                                {
                                    // Show new listboxes  // b/c of assignment below all other accordion expanders will be cleared
                                    expander.Visibility = Visibility.Visible;
                                    // reset the Header's information b/c we don't know the folder information
                                    var DirPath = Path.GetFileName(Path.GetDirectoryName(FolderName));
                                    // For a folder directly under a drive root, the parent's file
                                    // name is empty. For example, "C:\Clips" has parent "C:\", so
                                    // the header falls back to "Clips".
                                    if (string.IsNullOrEmpty(DirPath))
                                        DirPath = Path.GetFileName(FolderName);

                                    // Only the first expander of an empty folder stays visible,
                                    // showing the folder name. The rest are hidden below.
                                    expander.Header = DirPath;
                                }
                                else
                                {
                                    // hide all other listboxes from displaying
                                    expander.Visibility = Visibility.Hidden;
                                    // The header is cleared so that a hidden expander carries no
                                    // name from the previous folder.
                                    expander.Header = string.Empty;
                                }
                            }
                            else
                            {
                                // Show new listboxes  // b/c of assignment below all other accordion expanders will be cleared
                                expander.Visibility = Visibility.Visible;
                                // root has to be handled special b/c we can't tell where it with the LINQ below
                                if (System.IO.Path.GetDirectoryName(currentAKV.First().uri.LocalPath).FastEquals(Path.GetPathRoot(Path.GetDirectoryName(currentAKV.First().uri.LocalPath))))
                                    expander.Header = Path.GetDirectoryName(currentAKV.First().uri.LocalPath);
                                else
                                {
                                    // In a capture folder that holds nested session folders, the
                                    // header comes from the first tracked folder key that starts
                                    // with this path, not from the file's own folder.
                                    string DirPath = Path.GetDirectoryName(currentAKV.First().uri.LocalPath);
                                    // Caching has a session folder that has two session folders under it
                                    if (DirPath.Split('\\').Last().EndsWith(_capture) && CTFPE.TheFilesPerExpander != null)
                                    {
                                        var cf = CTFPE.TheFilesPerExpander.Keys.FirstOrDefault(key => key.StartsWith(DirPath));
                                        expander.Header = cf.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Last();
                                    }
                                    else
                                        expander.Header = DirPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Last();
                                }
                            }


                            // The collection is bound before the placeholder bitmaps are assigned,
                            // so the items fill in as they are created.
                            listbox.ItemsSource = currentAKV;

                            // Items that have no bitmap yet get an empty Bgra32 placeholder at
                            // ImageWidth×ImageHeight and the primary display DPI.
                            // CreateWriteableBitmap later writes into it and freezes it.
                            foreach (var item in currentAKV)
                                // only take the WBUS that has the preconfigured size
                                if (item.writeablebitmap == null)
                                    item.writeablebitmap = new WriteableBitmap(ImageWidth, ImageHeight, Display.PrimaryDpi, Display.PrimaryDpi, PixelFormats.Bgra32, null);

                            // process the filter if the filterText has text in it
                            if (_filterText.ToString().NotNullAndEmpty() && _filterText.ToString().FastNotEquals(LocalizedString.GetStringResource("Filter")))
                                _deferFiltering.Defer(TimeSpan.FromMilliseconds(55.5));
                        }
                    }

                    // only reset the scrollviewer if this click has nothing to do with updating titles for the preview, keep position in one area
                    if (!_parentFrameWorkName.FastEquals("Titles"))
                    {
                        // update place to show where we were before mouse click reset the scrollviewer to the last Offset
                        scrollViewer1.ScrollToVerticalOffset(dScrollViewerOffset);
                        // The layout is brought up to date before CreateWB4Visible runs, so the
                        // visibility tests see the restored scroll position.
                        scrollViewer1.UpdateLayout();
                    }
                    else
                        scrollViewer1.ScrollToTop();

                    // Only the items now on screen get their pixels generated.
                    CreateWB4Visible(true);
                }
            }
            catch (Exception ex) // just in case, prevents crashes
            {
                Trace.WriteLine(ex.Message);
            }

            // The Ok button is refreshed at Background priority so that it runs after the binding
            // and selection changes above have been processed. It stays enabled only while some
            // expander's listbox has a selected item.
            Ok_Button.Dispatcher.BeginInvoke(()=> {
                if (_listOfExpanders is not null && _listOfExpanders.Count() > 0)
                    Ok_Button.IsEnabled = _listOfExpanders.Any(ex =>
                    {
                            // Every expander's Content is assumed to be a ListBox.
                            var lb = ex.Content as ListBox;
                            return lb.SelectedItems is not null && lb.SelectedItems.Count != 0;
                    });
            }
            , DispatcherPriority.Background, null );
            
        }

        /// <summary>
        /// This binds one expander's bitmap list to the expander at position count. It does nothing
        /// when the result belongs to another category or to a folder that is no longer current, so
        /// late background results cannot overwrite the view the user is looking at.
        /// </summary>
        private void ShowExpanderListBox(int count, string ExpanderName, CatTVINameFilesPerExpander CTFPE)
        {
            if (AreWeClosingDownShop())
                return;

            AsyncObservableCollection<WriteableBitmapUriSource> currentAKV = null;
            try
            {
                // make sure that the item that we are about to show is still the item we want to show
                if (CTFPE.TheCat == CurrentCategory)
                {
                    // determine if this item has a TreeViewItem associated with it just it's corresponding treeview item name (parent)
                    if (CTFPE.TreeViewItemName.FastEquals(ExpanderName) ||
                        // or if the LocalPath string is found under under this session(parent)
                        FolderName.FastEquals(SessionName) ||
                        ((!string.IsNullOrEmpty(CTFPE.InitDir) && CTFPE.InitDir.FastEquals(FolderName)) ||    // check to see if the InitDir is null before making this comparison since name is ancestor
                         (!string.IsNullOrEmpty(CTFPE.InitDir) && FolderName.StartsWith(CTFPE.InitDir))))   // check to see if the InitDir is null before making this comparison since name is ancestor
                    {
                        // Nothing is shown when the bitmap list for this expander key has not been
                        // created yet.
                        if (CTFPE.TheWBUSListPerExpander.TryGetValue(ExpanderName, out currentAKV))
                        {
                            var expander = GetListBox(count);
                            if (expander == null)
                                return;

                            var listbox = expander.Content as ListBox;
                            // assign the WriteableBitmaps
                            listbox.ItemsSource = currentAKV;
                            // Selection is cleared on rebinding, so a selection from a previous
                            // folder never carries over.
                            listbox.SelectedItem = null;

                            // process the filter if the filterText has text in it
                            if (_filterText.ToString().NotNullAndEmpty() && _filterText.ToString().FastNotEquals(LocalizedString.GetStringResource("Filter")))
                                _deferFiltering.Defer(TimeSpan.FromMilliseconds(55.5));


                            expander.Visibility = Visibility.Visible;
                            // root has to be handled specialy b/c we can't tell where it is with the LINQ below
                            if (ExpanderName.FastEquals(Path.GetPathRoot(ExpanderName)))
                                expander.Header = ExpanderName;
                            else
                            {
                                // get a string from the processedPath instead of the texual path the user clicked on b/c we want
                                // to normalize it in case it contained wildcards, etc
                                string DirPath = ExpanderName;
                                // check if this directory is a custom directory to remap the Expander to a shortened name
                                if (DirPath.FastEquals(_complete))
                                    expander.Header = _complete;
                                else if (DirPath.FastEquals(_inProgress))
                                    expander.Header = _inProgress;
                                // this if statement combines the sub folder name and its drive in the expander header, as the
                                // session records into a folder on each drive set for the kind.
                                else if (FolderName.FastEquals(SessionName) && AllowedSessionSubFolderNames.Count() != 0 && AllowedSessionSubFolderNames.Any(folderName => DirPath.Split('\\').Last().EndsWith(folderName)))
                                    expander.Header = DirPath.Split('\\').Last() +  " on " + DirPath.Split('\\').First();
                                // otherwise just show the folder name for the header's title
                                else
                                    expander.Header = DirPath.ToString().Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Last();
                            }
                        }
                    }
                }
            }
            catch (ArgumentNullException)
            {
            }
        }

        /// <summary>
        /// This builds the fixed expander keys for a category. VIDEOS gets _inProgress and
        /// _complete, RECENT gets "Recent", and any other category gets null.
        /// </summary>
        private ConcurrentDictionary<string, HashSet<string>> AddRecGrab(ShortcutType theCat)
        {
            ConcurrentDictionary<string, HashSet<string>> newCTFPE = null;
            if (theCat == ShortcutType.VIDEOS)
            {
                newCTFPE = new ConcurrentDictionary<string, HashSet<string>>();
                newCTFPE.AddOrUpdate(_inProgress, new HashSet<string>());
                newCTFPE.AddOrUpdate(_complete, new HashSet<string>());
            }
            else if(theCat == ShortcutType.RECENT)
            {
                newCTFPE = new ConcurrentDictionary<string, HashSet<string>>();
                newCTFPE.AddOrUpdate("Recent", new HashSet<string>());
            }
            
            return newCTFPE;
        }

        /// <summary>
        /// This sets the recording and newly-received markers on a thumbnail and returns whether
        /// the file is recording. Both markers are reset first so that stale marks never survive. A
        /// recording clip is never also marked as new, and the stills list is checked only when the
        /// path is not in the clips list.
        /// </summary>
        private bool CheckIfRecording(string LocalPath, WriteableBitmapUriSource wbus)
        {
            var bIsRecording = false;
                string FilePath = LocalPath;

                if (!string.IsNullOrEmpty(FilePath))
                {
                    // Initialize
                    if (wbus != null)
                    {
                        // The markers are reset before the lookups, so the thumbnail stays
                        // unmarked if a lookup throws.
                        wbus.IsRecording = System.Windows.Visibility.Collapsed;
                        wbus.IsNewlyReceived = System.Windows.Visibility.Collapsed;
                    }

                    try
                    {
                        if (wbus != null)
                        {
                            // which clip is recording and which are new
                            bIsRecording = IsFileRecording(FilePath);
                            wbus.IsRecording = bIsRecording ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                            if (wbus.IsRecording is System.Windows.Visibility.Collapsed)
                            {
                                wbus.IsNewlyReceived = NewlyReceivedClips != null && NewlyReceivedClips.Contains(FilePath) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                                // just in case this is a newly taken snapshot
                                if (wbus.IsNewlyReceived is System.Windows.Visibility.Collapsed)
                                    wbus.IsNewlyReceived = NewlyReceivedStills != null && NewlyReceivedStills.Contains(FilePath) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // ignore it
                        // file doesn't exist
                    }
                }

            return bIsRecording;

        }

        /// <summary>
        /// This is like CheckIfRecording but only sets the newly-received marker, without probing
        /// whether the file is recording.
        /// </summary>
        private bool CheckIfRecent(string LocalPath, WriteableBitmapUriSource wbus)
        {
            var bIsRecording = false;
                string FilePath = LocalPath;

                if (!string.IsNullOrEmpty(FilePath))
                {
                    // Initialize
                    if (wbus != null)
                        wbus.IsNewlyReceived = System.Windows.Visibility.Collapsed;

                    try
                    {
                        if (wbus != null)
                        {
                            // which clip is recording and which are new
                            wbus.IsNewlyReceived = NewlyReceivedClips != null && NewlyReceivedClips.Contains(FilePath) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                            // just in case this is a newly taken snapshot
                            if (wbus.IsNewlyReceived is System.Windows.Visibility.Collapsed)
                                wbus.IsNewlyReceived = NewlyReceivedStills != null && NewlyReceivedStills.Contains(FilePath) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                        }
                    }
                    catch (Exception)
                    {
                        // ignore it
                        // file doesn't exist
                    }
                }

            return bIsRecording;

        }

        private bool IsFileRecording(string filename)
        {
            try
            {
                // The info object is disposed after the query. Any failure, such as a missing
                // file, is reported as not recording.
                using (RecordingFileInfo info = new RecordingFileInfo(filename))
                    return info.IsRecording();
            }
            catch (Exception)
            {
                // do nothing: file not found
            }

            return false;
        }

        /// <summary>
        /// This returns the items whose generated containers are at least partly inside the given
        /// parent. Items without a container, for example when they are virtualized away, are
        /// skipped.
        /// </summary>
        private List<V> GetVisibleItemsFromListbox<T, U, V>(T listBox, U parentToTestVisibility) where T : ItemsControl
                                                                                                 where U : FrameworkElement
        {
            var visibleItemsOnViewablePage = new List<V>();
            try
            {
                // The items are copied first, so that changes to the collection during the loop
                // cannot break the enumeration.
                var ItemCopiedListBoxItemList = new V[listBox.Items.Count];
                listBox.Items.CopyTo(ItemCopiedListBoxItemList, 0);
                var copyOfItemList = new List<V>(ItemCopiedListBoxItemList);
                foreach (var item in copyOfItemList)
                {
                    try
                    {
                        if (listBox.ItemContainerGenerator.ContainerFromItem(item) is FrameworkElement container)
                        {
                            if (container.IsUserControlPartiallyVisible(parentToTestVisibility))
                                visibleItemsOnViewablePage.Add(item);
                        }
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }    
            catch (InvalidOperationException)
            {
            }
            return visibleItemsOnViewablePage;
        }

        /// <summary>
        /// This returns the listboxes that are inside the parent and at least partly visible in it.
        /// The caller's list is copied before it is walked.
        /// </summary>
        private List<T> GetVisibleListBoxesFromScrollViewer<T,U>(List<T> listBoxes, U parentToTestVisibility) where T: ItemsControl
                                                                                                               where U: FrameworkElement
        {
            var visibleItemsOnViewablePage = new List<T>();
            try
            {
                var copyOfListBoxList = new List<T>(listBoxes);
                foreach (var item in copyOfListBoxList)
                {
                    try
                    {
                        var asItemsControl = item as ItemsControl;
                        if (parentToTestVisibility.IsAncestorOf(asItemsControl))
                            if (asItemsControl.IsUserControlPartiallyVisible(parentToTestVisibility))
                                visibleItemsOnViewablePage.Add(item);
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            return visibleItemsOnViewablePage;
        }

        /// <summary>
        /// This counts the child items of all top-level nodes that come before the one whose Tag
        /// equals Path. Any stops at the first match. When nothing matches, the total number of
        /// children is returned.
        /// </summary>
        private int GetTreeViewItemIndex(string Path)
        {
            int iIndex = 0;

            treeView1.Items.Cast<TreeViewItem>().Any(item => 
            {
                 return item.Items.Cast<TreeViewItem>().Any(treeitem =>
                {
                    if (((string)treeitem.Tag).Equals(Path))
                        return true;
                    iIndex++;
                    return false;
                });
            });

            return iIndex;
        }

        /// <summary>
        /// This returns a new, detached TreeViewItem instead of null when no child's Tag matches,
        /// so callers can use the result without a null check.
        /// </summary>
        private TreeViewItem GetTreeViewItemFromPath(string Path)
        {
            TreeViewItem tvi = null;

             treeView1.Items.Cast<TreeViewItem>().Any(item =>
            {
                return item.Items.Cast<TreeViewItem>().Any(treeitem =>
                {
                    if (((string)treeitem.Tag).Equals(Path))
                    {
                        tvi = treeitem;
                        return true;
                    }
                    return false;
                });
            });

            if (tvi != null)
                return tvi;
            return new TreeViewItem();
        }

        /// <summary>
        /// This writes a decoded frame into the preallocated bitmap, centered, and then freezes it.
        /// The write happens only when iThreadsCurrentID equals TheID, so a frame decoded for a
        /// clip that is no longer current is dropped.
        /// </summary>
        private bool CreateWriteableBitmap(StringBuilder sbFilePath, int iThreadsCurrentID, SIZE size, BitmapSource bs, WriteableBitmap writeableBitmap, int TheID, bool TheForceNormal)
        {
            var bSuccess = true;

            // Only a frame larger than the target in either dimension is scaled down. Smaller
            // frames are centered at their own size.
            if (size.cx < bs.Width || size.cy < bs.Height)
            {
                TransformedBitmap tb = ScaleBitmapSource(ref size, bs);
                bs = null;
                bs = tb;
            }

            // start with the smallest
            int[] pixelData = new int[bs.PixelWidth * bs.PixelHeight];
            // This is the stride in bytes of one row. For Bgra32 it is (32+7)/8 = 4 bytes per
            // pixel, so a width of 160 gives 640.
            int widthInBytes = bs.PixelWidth * ((bs.Format.BitsPerPixel + 7) / 8);

            // get data
            bs.CopyPixels(pixelData, widthInBytes, 0);

            // These are the centering offsets, with negatives clamped to 0 below. For example, a
            // 120-wide frame in a 160-wide target starts at x = 20.
            int newWidth = (size.cx - bs.PixelWidth) / 2;
            int newHeight = (size.cy - bs.PixelHeight) / 2;
            // create the correct empty size for the writable bitmap which matches the size of the expander so that we can do aspect ration data-less color padding to the sides
            // of the image depending upon it's original orientation, Left-to-Right we need horizontal padding and Top-to-Bottom we need vertical padding
            var newInt32Rect = new Int32Rect(newWidth > 0 ? newWidth : 0, newHeight > 0 ? newHeight : 0, bs.PixelWidth, bs.PixelHeight);

            WriteableBitmap wb = writeableBitmap;

            // On background thread, send WriteableBitmap to UI thread without blocking the background thread
            // and write pixels on the UI thread - if the current canceltokensrc was cancelled, bail out early, main thread is broken so don't bother message UI thread
            if (!AreWeClosingDownShop())
            {
                try
                {
                    if (AreWeClosingDownShop())
                        bSuccess = false;
                    else if (!AreWeClosingDownShop() && iThreadsCurrentID == TheID)
                    {
                        // Check to see if we are in the right thread i.e., are we looking at the right clip?
                        if (!AreWeClosingDownShop())
                        {
                            try
                            {
                                // WritePixels and Freeze must run on the thread that owns the
                                // bitmap. BeginInvoke queues them and returns without waiting.
                                this.Dispatcher.BeginInvoke(() =>
                                {
                                    if (AreWeClosingDownShop())
                                    {
                                        bSuccess = false;
                                        return;
                                    }

                                    // A frozen bitmap can no longer be written, so a bitmap that
                                    // is already frozen keeps its first image.
                                    if (!wb.IsFrozen)
                                    {
                                        wb.WritePixels(newInt32Rect, pixelData, widthInBytes, 0);
                                        wb.Freeze();
                                    }
                                }, null);
                            }
                            catch
                            {
                                bSuccess = false;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    bSuccess = false;
                }
            }

            return bSuccess;
        }

        private bool AreWeClosingDownShop()
        {
            // A null file-browser token source also counts as shutting down. Every background step
            // checks this before touching the UI.
            return UserCancelled || _fileBrowserUnLoading || _cancellationPF.IsCancellationRequested || _cancellationWB.IsCancellationRequested || _cancellationFileBrowser is null || _cancellationFileBrowser.IsCancellationRequested || this.Dispatcher.HasShutdownStarted || this.Dispatcher.HasShutdownFinished;
        }

        private static TransformedBitmap ScaleBitmapSource(ref SIZE size, BitmapSource inputBitmapSource)
        {
            // Source bitmap size
            // Even if the RenderTransform is modified the original render transform constraints all positional relationships to it's original size
            var sourceBitmapHeight = inputBitmapSource.PixelHeight;
            var sourceBitmapWidth = inputBitmapSource.PixelWidth;

            // Calculate ratios for later comparison
            var destinationAspectRatio = (double)size.cx / (double)size.cy;
            var sourceAspectRatio = (double)sourceBitmapWidth / (double)sourceBitmapHeight;

            // if the two ratios are close enough then we don't have to do any empty padding on the top/bottom or left/right, we'll send back the more accurate ratio regardless of the size
            var isSameAspectRatio = destinationAspectRatio.roundValue(0.1) == sourceAspectRatio.roundValue(0.1);

            // Size of our destination -- expander - perhaps allow several scaling sizes
            var destinationHeight = size.cy;

            // no longer do we preserve the aspect ration here - since we have two defined points and we do not want to preserve the aspect ratio since
            // we will do it manually 
            var fitScale = Math.Min((double)size.cx / sourceBitmapWidth, (double)destinationHeight / sourceBitmapHeight);
            var scaleFactorX = isSameAspectRatio ? (double)size.cx / sourceBitmapWidth : fitScale;

            // but we do need to preserve the aspect ratio - otherwise it just looks like hel
            var scaleFactorY = isSameAspectRatio ? (double)destinationHeight / sourceBitmapHeight : fitScale;

            var TheImage = new TransformedBitmap(inputBitmapSource, new ScaleTransform(scaleFactorX, scaleFactorY));

            return TheImage;
        }

        private bool IsUserVisible(FrameworkElement element, FrameworkElement container)
        {
            if (!element.IsVisible)
                return false;

            Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
            // The element counts as visible when either its top-left or bottom-right corner lies
            // inside the container. An element larger than the container on both ends counts as
            // not visible.
            return rect.Contains(bounds.TopLeft) || rect.Contains(bounds.BottomRight);
        }
        #endregion
    }
}
