/*
 * Builds the per-category folder lists shown in the browser's expanders and fills their thumbnails
 * lazily. ProcessFiles runs on a background worker. It checks a folder for files whose extensions
 * match the category, then finds or creates the CatTVINameFilesPerExpander entry for that folder.
 * It registers the folder key and collection subscriptions, then marshals blank
 * WriteableBitmapUriSource placeholders onto the dispatcher. The scroll, size and wheel handlers
 * set flags and push back deferred actions, and CreateWB4Visible posts the visible placeholders
 * that still lack a bitmap as one dictionary to _processWriteableBitmaps. ProcessWBsThread
 * consumes those dictionaries, generates shell thumbnails and hands each one to
 * CreateWriteableBitmap. ProcessedThumbnails is read and changed both by the UI side and by that
 * thread.
 */
using Framework.UI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Resources;
using System.Windows.Threading;
using Components.UI.WindowedControls;
using Components.UI.Config;
using Components.UI.Controls;
using Framework.UI.Graphics;
using Components.UI.Controls.Utilities;
using Path = System.IO.Path;

namespace Components.UI.FileBrowsers
{
    /// <summary>
    /// Interaction logic for FileBrowser.xaml
    /// </summary>
    public partial class FileBrowser : ModalWindow
    {
        // Used in the BackGroundWorker, does it's own work , returns with both expander and CatTVINameFilesPerExpander private members initialized.
        private CatTVINameFilesPerExpander ProcessFiles(
            DirectoryProperties.ShortcutType TheCat,
            string TreeViewItemName,
            List<string> Categories,
            bool YeahProcessFiles,
            // dir means directory in it's English language form here
            CatTVINameFilesPerExpander CTNFPE,
            string dirTOPLevel,
            string dirSubLevel
        )
        {
            // Returns the entry the folder was merged into, or created for. It returns the
            // incoming CTNFPE unchanged when no file matches or the enumeration helper reports
            // failure. It returns null only when shutdown is detected at one of the checkpoints.
            if (AreWeClosingDownShop()) return null;

            // Stays 0 in the branch that creates a new entry, so a list box shown later for that
            // entry uses the first key.
            int Index = 0;

            bool FoundAtLeastOne = false;
            // This first pass only asks whether any file matches, so the lambda's return ends the
            // enumeration at the first hit. The branch below runs only when the helper returns
            // true and a hit was found.
            if (ControlsHelper.HandleEnumerateFilesDirectoriesTryCatch(() =>
            {
                foreach (var theFile in Directory.EnumerateFiles(dirSubLevel, "*", SearchOption.TopDirectoryOnly))
                {
                    if (AreWeClosingDownShop()) return;
                    // EndsWith is called with ignoreCase true, so "Take1.R3D" matches a category
                    // entry ".r3d".
                    if (Categories.Any((string ext) => theFile.ToLower().EndsWith(ext, true, null)))
                    {
                        FoundAtLeastOne = true;
                        return;
                    }
                }
            })
            )
            {
                if (FoundAtLeastOne)
                {
                    // Session recordings and grabs are keyed by the InitDir already held in
                    // CTNFPE. Every other category uses ControlsHelper.OrDefault over the tree
                    // view item name and dirSubLevel.
                    if (AreWeClosingDownShop()) return null;
                    //Instead of using DirSubLevel and it's entire path just use the end items name in the treeview when making the list box
                    //Listbox items don't need the entire path, treeview does.
                    string sInitDir = (TheCat.HasFlag(DirectoryProperties.ShortcutType.SessionRecordings) || TheCat.HasFlag(DirectoryProperties.ShortcutType.Grabs)) ? CTNFPE.InitDir : ControlsHelper.OrDefault(TreeViewItemName, dirSubLevel);
                    // True only for the Recent handler folder when the item is the current
                    // session. When true, the list box is not shown from this method further down.
                    var bCanAddToCTNFPE = !string.IsNullOrEmpty(TreeViewItemName) && 
                        (
                        ( UserHandlerFolder.FastEquals("Recent") && TreeViewItemName.FastEquals(SessionName) )                        
                        );
                    // Marks the current session being browsed from its own handler folder or from
                    // Recent. It is passed as the CanAddToCTNFPE argument of every subscription
                    // call and also stops InitDir being set on a new entry.
                    var bCurrentSessionExpanded = sInitDir.FastEquals(SessionName) && 
                        (UserHandlerFolder.FastEquals(SessionName) || (UserHandlerFolder.FastEquals("Recent") || UserHandlerFolder.FastEquals("Recent")));
                    // Plain prefix test on full paths. For example, a custom recording
                    // "D:\Rec\S1\a.mov" makes dirSubLevel "D:\Rec\S1" count as custom.
                    bool CustomOne = (CustomRecordings != null) ? CustomRecordings.Any((cust) => cust.StartsWith(dirSubLevel)) : false;
                    bool NewlyReceivedOne = ((NewlyReceivedClips != null) ? NewlyReceivedClips.Any((newly) => newly.StartsWith(dirSubLevel)) : false) || ((NewlyReceivedStills != null) ? NewlyReceivedStills.Any((newly) => newly.StartsWith(dirSubLevel)) : false);
                    // A folder whose path ends with _capture is treated as the recording being
                    // written, which is the condition for subscribing to its list changes in the
                    // allowed-subfolder branches.
                    bool CurrentRecording = dirSubLevel.EndsWith(_capture);

                    //dirSubLevel - so it doesn't get displayed in the tree data
                    string DirSubLevel = NewlyReceivedOne ? _recent : (CustomOne ? _custom : dirSubLevel);
                    // The key used for lookups below is DirSubLevel. Newly received wins over
                    // custom, so a folder that is both is keyed as _recent.
                    CatTVINameFilesPerExpander TheCTNFPE;
                    // Looks first by tree view item name and then by InitDir, both with sInitDir.
                    // A hit replaces whatever entry the caller passed in.
                    if (GetPreviousCTFPEifExist(TheCat, sInitDir, out TheCTNFPE, true) || GetPreviousCTFPEifExist(TheCat, sInitDir, out TheCTNFPE, false))//Search by treeview item name, then by initial directory
                    {
                        if (CTNFPE != TheCTNFPE) CTNFPE = TheCTNFPE;

                        // Newly received content is grouped under the single _recent key in the
                        // existing entry.
                        if (NewlyReceivedOne) CTNFPE.AddFilePath(_recent);
                        Index = CTNFPE.ListOfKeys.IndexOf(DirSubLevel);
                        // -1 means the key is not yet part of the entry. If neither condition
                        // below holds, nothing is added and Index stays -1.
                        if (Index == -1)
                        {
                            // Only folders whose path ends with one of
                            // AllowedSessionSubFolderNames become new keys here.
                            if(AllowedSessionSubFolderNames.Any((EndingPath) => DirSubLevel.EndsWith(EndingPath)))
                            {
                                CTNFPE.AddFilePath(DirSubLevel);
                                // A plain session subfolder is subscribed only while it is the
                                // current recording.
                                if (CurrentRecording)
                                    SubscribeToCTNFPEwbuslChangedEvent(TheCat, CTNFPE, bCurrentSessionExpanded, CustomOne || NewlyReceivedOne, CurrentRecording, DirSubLevel);
                                Index = CTNFPE.ListOfKeys.IndexOf(DirSubLevel);
                            }
                            else if(CustomOne && DirSubLevel.FastEquals(_custom))
                            {
                                // Custom content gets its single _custom key and is always
                                // subscribed, because CustomOne makes the subscription's IsSpecial
                                // argument true.
                                CTNFPE.AddFilePath(DirSubLevel);
                                SubscribeToCTNFPEwbuslChangedEvent(TheCat, CTNFPE, bCurrentSessionExpanded, CustomOne || NewlyReceivedOne, CurrentRecording, DirSubLevel);
                                Index = CTNFPE.ListOfKeys.IndexOf(DirSubLevel);
                            }
                        }
                        else
                        {
                            // The key already exists, so only the subscription is requested again.
                            SubscribeToCTNFPEwbuslChangedEvent(TheCat, CTNFPE, bCurrentSessionExpanded, CustomOne || NewlyReceivedOne, CurrentRecording, DirSubLevel);
                        }
                    }
                    else if (CTNFPE == null)
                    {
                        // No matching entry exists and none was passed in, so a fresh entry is
                        // built from this folder.
                        Debug.Assert(TreeViewItemName != null);
                        CTNFPE = new CatTVINameFilesPerExpander();
                        CTNFPE.TheCat = TheCat;
                        CTNFPE.TreeViewItemName = ControlsHelper.OrDefault(TreeViewItemName, dirSubLevel);
                        CTNFPE.AddFilePath(dirSubLevel);
                        CTNFPE.CameFrom = eCameFrom.CameFromNada;
                        // The current session keeps InitDir unset.
                        if (!bCurrentSessionExpanded)
                            CTNFPE.InitDir = dirTOPLevel;//Also this is the same dir that some entries when not the current session also use.
                        // Posted at Send priority with progress -1 and the new entry as the user
                        // state, so the UI side picks up the entry ahead of normal-priority work.
                        // The sender is null.
                        Dispatcher.BeginInvoke(new Action(() => BakGrndProgressChanged(null, new ProgressChangedEventArgs(-1, CTNFPE))), DispatcherPriority.Send, null);
                    }
                    else if (CTNFPE != null && CTNFPE.TheFilesPerExpander == null)//This element exist and only if it was a firstORfast pass in
                    {
                        // The caller passed an entry from an earlier fast pass that has no file
                        // dictionary yet. It is completed here instead of being replaced.
                        CTNFPE.TheCat = TheCat;
                        // Session recordings and grabs are named after sInitDir. Other categories
                        // use the same name rule as sInitDir.
                        CTNFPE.TreeViewItemName = (TheCat.HasFlag(DirectoryProperties.ShortcutType.SessionRecordings) || TheCat.HasFlag(DirectoryProperties.ShortcutType.Grabs)) ? sInitDir : ControlsHelper.OrDefault(TreeViewItemName, dirSubLevel);
                        CTNFPE.CameFrom = eCameFrom.CameFromNada;
                        Index = CTNFPE.ListOfKeys.IndexOf(DirSubLevel);
                        //Extended user initiated browsing, if there is already a session/custom/recent display that in the second tree structure
                        if (Index == -1)
                        {
                            if(AllowedSessionSubFolderNames.Any((EndingPath) => DirSubLevel.EndsWith(EndingPath)))
                            {
                                CTNFPE.AddFilePath(DirSubLevel);
                                if (CurrentRecording)
                                    SubscribeToCTNFPEwbuslChangedEvent(TheCat, CTNFPE, bCurrentSessionExpanded, CustomOne || NewlyReceivedOne, CurrentRecording, DirSubLevel);
                                Index = CTNFPE.ListOfKeys.IndexOf(DirSubLevel);
                                Dispatcher.BeginInvoke(new Action(() => BakGrndProgressChanged(null, new ProgressChangedEventArgs(-1, CTNFPE))), DispatcherPriority.Send, null);
                            }
                            else if (CustomOne && DirSubLevel.FastEquals(_custom))
                            {
                                CTNFPE.AddFilePath(DirSubLevel);
                                SubscribeToCTNFPEwbuslChangedEvent(TheCat, CTNFPE, bCurrentSessionExpanded, CustomOne || NewlyReceivedOne, CurrentRecording, DirSubLevel);
                                Index = CTNFPE.ListOfKeys.IndexOf(DirSubLevel);
                            }
                            else
                            {
                                // Fallback for folders that are neither allowed session subfolders
                                // nor custom. The full path is added and the UI is notified.
                                CTNFPE.AddFilePath(dirSubLevel);
                                SubscribeToCTNFPEwbuslChangedEvent(TheCat, CTNFPE, bCurrentSessionExpanded, CustomOne || NewlyReceivedOne, CurrentRecording, DirSubLevel);
                                Dispatcher.BeginInvoke(new Action(() => BakGrndProgressChanged(null, new ProgressChangedEventArgs(-1, CTNFPE))), DispatcherPriority.Send, null);
                                Index = CTNFPE.ListOfKeys.IndexOf(DirSubLevel);
                            }
                        }
                        else
                        {
                            // The key is already present, yet the full path is added again,
                            // subscribed and the UI notified.
                            CTNFPE.AddFilePath(dirSubLevel);
                            SubscribeToCTNFPEwbuslChangedEvent(TheCat, CTNFPE, bCurrentSessionExpanded, CustomOne || NewlyReceivedOne, CurrentRecording, DirSubLevel);
                            Dispatcher.BeginInvoke(new Action(() => BakGrndProgressChanged(null, new ProgressChangedEventArgs(-1, CTNFPE))), DispatcherPriority.Send, null);
                            Index = CTNFPE.ListOfKeys.IndexOf(DirSubLevel);
                        }
                    }
                    else
                    {
                        // The caller's entry already has files. Only the key is added, using the
                        // same custom-over-recent precedence as the lookups, but with raw paths in
                        // place of DirSubLevel.
                        if (CustomOne) CTNFPE.AddFilePath(_custom);
                        else if (NewlyReceivedOne) CTNFPE.AddFilePath(_recent);
                        else CTNFPE.AddFilePath(dirSubLevel);
                        SubscribeToCTNFPEwbuslChangedEvent(TheCat, CTNFPE, bCurrentSessionExpanded, CustomOne || NewlyReceivedOne, CurrentRecording, DirSubLevel);
                        Index = CTNFPE.ListOfKeys.IndexOf(DirSubLevel);
                    }

                    // The second, full pass fills the list with placeholder items. A first pass
                    // with YeahProcessFiles false only builds the entries.
                    if (YeahProcessFiles)
                    {
                        AsyncObservableCollection<WriteableBitmapUriSource> WBUSL;
                        // Both dictionaries must hold DirSubLevel. Otherwise the optional debugger
                        // break fires and no items are added.
                        if (CTNFPE.TheFilesPerExpander != null && CTNFPE.TheFilesPerExpander.TryGetValue(DirSubLevel, out var HashedWBUS)
                            &&
                            CTNFPE.TheWBUSListPerExpander.TryGetValue(DirSubLevel, out WBUSL))
                        {
                            if (AreWeClosingDownShop()) return null;
                            if (!bCanAddToCTNFPE)
                            {
                                // Invoke is synchronous, so the expander's list box is shown
                                // before any placeholders are queued for it.
                                Dispatcher.Invoke(new Action<CatTVINameFilesPerExpander>((ctnfpe) =>
                                {
                                    ShowExpanderListBox(Index, DirSubLevel, ctnfpe);//Works for all Classes
                                }), CTNFPE);
                            }
                            if (AreWeClosingDownShop()) return null;

                            // Session content, recordings and grabs go through FileInfo and sorted
                            // insertion. All other categories go through plain paths ordered by
                            // file name.
                            if (bCurrentSessionExpanded || TheCat.HasFlag(DirectoryProperties.ShortcutType.SessionRecordings) || TheCat.HasFlag(DirectoryProperties.ShortcutType.Grabs))
                            {
                                ControlsHelper.HandleEnumerateFilesDirectoriesTryCatch(() =>
                                {
                                    bool HasFile = false;
                                    foreach (FileInfo TheFileInfo in new DirectoryInfo(dirSubLevel).EnumerateFiles("*", SearchOption.TopDirectoryOnly))
                                    {
                                        if (AreWeClosingDownShop()) break;
                                        // FileInfo.Extension keeps the leading dot, so here only
                                        // category entries written with the dot match, for example
                                        // ".mov".
                                        if (Categories.Any(ext => TheFileInfo.Extension.ToLower().FastEquals(ext)))
                                        {
                                            if (AreWeClosingDownShop()) break;
                                            // The list and file are passed as arguments to the
                                            // queued delegate. The lambda works only on its
                                            // parameters, and it runs at LoadWBUS priority.
                                            this.Dispatcher.BeginInvoke(new Action<AsyncObservableCollection<WriteableBitmapUriSource>, FileInfo>((theWBUSList, theFileInfo) =>
                                            {
                                                //We Want Loaded Dispatcher Priority
                                                if (AreWeClosingDownShop()) return;
                                                // A repeat run over the same folder must not add a
                                                // second item for a file already listed.
                                                if (theWBUSList.Any((Wbus) => Wbus.TheFileInfo.FullName.Equals(theFileInfo.FullName))) return;
                                                // A blank Bgra32 bitmap of ImageWidth by ImageHeight
                                                // at the primary display DPI stands in until the
                                                // thumbnail thread fills it.
                                                WriteableBitmapUriSource WBUS = new WriteableBitmapUriSource(new WriteableBitmap(
                                                              ImageWidth,
                                                              ImageHeight,
                                                              Display.PrimaryDpi,
                                                              Display.PrimaryDpi,
                                                              System.Windows.Media.PixelFormats.Bgra32,
                                                              null/*Palette*/
               ), theFileInfo);
                                                WriteableBitmapUriSourceListHelper.AddSorted(theWBUSList, WBUS);//Has to be in a specific order.
                                            }), LoadWBUS, WBUSL, TheFileInfo);
                                            HasFile = true;
                                        }
                                    }
                                    // The deferred tree view selection is pushed back only when
                                    // this folder produced at least one item.
                                    if (HasFile)
                                    {
                                        _deferTreeViewSelectItem.Defer(TimeSpan.FromMilliseconds(TreeViewSelectItemDefer));
                                    }
                                });
                            }
                            else
                            {
                                ControlsHelper.HandleEnumerateFilesDirectoriesTryCatch(() =>
                                {
                                    bool HasFile = false;
                                    // Sorted by file name only, for example "a.jpg" before "b.jpg"
                                    // whatever their folder enumeration order.
                                    foreach (var TheFile in Directory.EnumerateFiles(dirSubLevel, "*", SearchOption.TopDirectoryOnly).OrderBy((f) => Path.GetFileName(f)))
                                    {
                                        if (AreWeClosingDownShop()) break;
                                        if (Categories.Any((string ext)=>TheFile.ToLower().EndsWith(ext)))
                                        {
                                            if (AreWeClosingDownShop()) break;
                                            // This BeginInvoke overload queues at normal priority.
                                            // The dispatcher runs same-priority items in order, so
                                            // the plain Add below keeps the file-name order of
                                            // this batch.
                                            this.Dispatcher.BeginInvoke(new Action<AsyncObservableCollection<WriteableBitmapUriSource>, string>((theWBUSList, theFile) =>
                                            {
                                                if (AreWeClosingDownShop()) return;
                                                // Duplicates are detected by the item's local path
                                                // here, rather than by FileInfo as in the other
                                                // branch.
                                                if (theWBUSList.Any((Wbus) => Wbus.uri.LocalPath.FastEquals(theFile))) return;
                                                WriteableBitmapUriSource WBUS = new WriteableBitmapUriSource(new WriteableBitmap(
                                                                ImageWidth,
                                                                ImageHeight,
                                                                Display.PrimaryDpi,
                                                                Display.PrimaryDpi,
                                                                System.Windows.Media.PixelFormats.Bgra32,
                                                                null/*Palette*/
                 ), theFile);
                                                // Appended rather than inserted, relying on the
                                                // sorted enumeration.
                                                theWBUSList.Add(WBUS);
                                            }), new object[] { WBUSL, TheFile });
                                            HasFile = true;
                                        }
                                    }
                                    if (HasFile)
                                    {
                                        _deferTreeViewSelectItem.Defer(TimeSpan.FromMilliseconds(TreeViewSelectItemDefer));
                                    }
                                });
                            }
                        }
                        else BuggerBreak();
                    }
                }
            }
            // Callers must handle null, which means shutdown was detected part way through.
            return CTNFPE;
        }

        /// <summary>
        /// Hooks the list for DirSubLevel to the recordings or grabs collection-change handler. It
        /// breaks into the debugger, when enabled, if the entry refuses the subscription.
        /// </summary>
        private void SubscribeToCTNFPEwbuslChangedEvent(
            DirectoryProperties.ShortcutType TheCat, 
            CatTVINameFilesPerExpander CTNFPE, 
            bool CanAddToCTNFPE,
            bool IsSpecial,
            bool CurrentRecording,
            string DirSubLevel)
        {
            // && binds tighter than ||, so special (custom or newly received) folders always
            // qualify. Other folders qualify only when they are both expanded-current-session and
            // the current recording.
            if (CanAddToCTNFPE && CurrentRecording || IsSpecial)
            {
                // Exact equality, so a category value with several flags set matches neither
                // branch and nothing is subscribed.
                if (TheCat == DirectoryProperties.ShortcutType.SessionRecordings)
                {
                    if (!CTNFPE.SubscribeToTheWBUSListPerExpander(DirSubLevel, RecordingsCollectionChanged))
                    {
                        BuggerBreak();
                    }
                }
                else if (TheCat == DirectoryProperties.ShortcutType.Grabs)
                {
                    if (!CTNFPE.SubscribeToTheWBUSListPerExpander(DirSubLevel, GrabsCollectionChanged))
                    {
                        BuggerBreak();
                    }
                }
            }
        }

        /// <summary>
        /// No-op unless buggerBreak is set. It marks states the code does not expect, without
        /// throwing.
        /// </summary>
        private void BuggerBreak()
        {
            if (buggerBreak) Debugger.Break();
        }

         /// <summary>
         /// Returns the first entry in the category's list whose TreeViewItemName (UseTVIN) or
         /// InitDir equals the given name. CTFPE is null whenever false is returned.
         /// </summary>
         private bool GetPreviousCTFPEifExist (DirectoryProperties.ShortcutType TheCat, string TheTreeViewItemName, out CatTVINameFilesPerExpander CTFPE, bool UseTVIN = true)
        {
            CatTVINameFilesPerExpander TheCTFPE = null;
            // With no lookup table at all, the result is false.
            var bFoundEntry = LookUpMotherListByCategory != null;
            if (bFoundEntry)
            {
                bFoundEntry = false;
                foreach (CatTVINameFilesPerExpander _CTFPE in LookUpMotherListByCategory[TheCat])
                {
                    // Only entries already processed are candidates, except when searching for the
                    // current session, which matches processed or not.
                    if((_CTFPE.ProcessedAlready || TheTreeViewItemName.FastEquals(SessionName))
                        )
                    {
                        if (UseTVIN)
                        {
                            // A name mismatch skips the entry. The block that follows is an
                            // ordinary block run on a match.
                            if (!_CTFPE.TreeViewItemName.FastEquals(TheTreeViewItemName)) continue;
                            {
                                TheCTFPE = _CTFPE;
                                bFoundEntry = true;
                                break;
                            }
                        }
                        else
                        {
                            if (_CTFPE.InitDir.FastEquals(TheTreeViewItemName))
                            {
                                TheCTFPE = _CTFPE;
                                bFoundEntry = true;
                                break;
                            }
                        }
                    }
                }
            }
            CTFPE = TheCTFPE;
            return bFoundEntry;
        }

         #region [ ProcessWB Thread ]

        /// <summary>
        /// Consumer thread for thumbnail work. Each item is a dictionary from file path to the
        /// placeholder bitmap to fill.
        /// </summary>
        private void ProcessWBsThread()
        {
            try
            {
                // Blocks until CreateWB4Visible adds a batch. It ends when _cancellationWB is
                // cancelled, which surfaces as OperationCanceledException, or when the collection
                // is completed.
                foreach (var thisDic in _processWriteableBitmaps.GetConsumingEnumerable(_cancellationWB.Token))
                {
                    if (AreWeClosingDownShop()) break;
                    // The builders are reused for every pair by resetting Length to 0.
                    StringBuilder thisKey = new StringBuilder(200);
                    StringBuilder thumbnailKey = new StringBuilder(200);
                    StringBuilder pngKey = new StringBuilder(200);
                    SIZE sz = new SIZE(ImageWidth, ImageHeight);
                    // True when every flag of CurrentCategory lies within
                    // _categoriesWithCorrespondingPNG. For example, Grabs against a mask holding
                    // Grabs gives true, while any flag outside the mask gives false. A zero
                    // category also gives true.
                    var areweintheright = (CurrentCategory & _categoriesWithCorrespondingPNG) == CurrentCategory;
                    foreach (var thisPair in thisDic)
                    {
                        if (AreWeClosingDownShop()) break;
                        thisKey.Length = 0;
                        thisKey.Append(thisPair.Key);
                        thumbnailKey.Length = 0;
                        pngKey.Length = 0;
                        var pngexist = false;
                        // For recordings and grabs, the file type table decides per extension
                        // whether a PNG companion is used. The loop does not stop, so the last
                        // matching suffix wins.
                        if (CurrentCategory.HasFlag(DirectoryProperties.ShortcutType.SessionRecordings) || CurrentCategory.HasFlag(DirectoryProperties.ShortcutType.Grabs))
                        {
                            var extension = Path.GetExtension(thisKey.ToString().ToLower());
                            foreach(var item in ListFileType)
                            {
                                if(item != null && item.suffix == extension)
                                {
                                    pngexist = item.pngicon;
                                }
                            }
                        }
                        if (areweintheright || pngexist)//For CatMedia we want both the MOV and R3D at the same time
                        {
                            // "clip.mov" becomes "clip.png". That PNG is used only if it exists,
                            // otherwise the file itself is the thumbnail source.
                            pngKey.Append(Path.ChangeExtension(thisKey.ToString(), "png"));
                            if (File.Exists(pngKey.ToString()))//R3D doesn't have a PNG like MOV
                                thumbnailKey.Append(pngKey.ToString());
                            else
                                thumbnailKey.Append(thisKey.ToString());
                        }
                        else
                        {
                            thumbnailKey.Append(thisKey.ToString());
                        }

                        BitmapSource thumbnailBM = null;
                        try
                        {
                            // Off NTFS the source name gets ".Thumbnail" appended. This mutates
                            // thumbnailKey, so the Remove and CreateWriteableBitmap calls below
                            // see the suffixed name.
                            thumbnailBM = ThumbnailGenerator.GenerateThumbnail(
                                !Framework.UI.IoPathUtilities.DriveIsNTFS(thisKey.ToString(), true) ? thumbnailKey.Append(".Thumbnail").ToString() : thumbnailKey.ToString(),
                                sz.cx, sz.cy,
                                false,
                                SIIGBF.SIIGBF_RESIZETOFIT);

                            // With no thumbnail, the entry under the current thumbnail key is
                            // dropped from ProcessedThumbnails and the pair is skipped.
                            if (thumbnailBM == null)
                            {
                                ProcessedThumbnails.Remove(thumbnailKey.ToString());
                                continue;
                            }

                            if (AreWeClosingDownShop()) break;

                            // Frame and panel are both 0. The finished image goes into the
                            // placeholder bitmap taken from the batch.
                            CreateWriteableBitmap(
                                thumbnailKey,
                                0/*frame*/,
                                sz,
                                thumbnailBM,
                                thisPair.Value,
                                0/*panel*/,
                                true);

                            if (AreWeClosingDownShop()) break;
                        }
                        catch (Exception)
                        {
                            //File may have been moved/deleted, skip it.
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                //presumably this is a stop
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex);
            }
            finally
            {
                // Set on every exit path, whether by cancel, shutdown, error or end of the
                // collection, so other code can tell the consumer has stopped.
                WBTrulyDead = true;
            }
        }

        #endregion

        //This event should be on GUI - Works.
        private void scrollViewer1_LayoutUpdated(object sender, EventArgs e)
        {
            // Ignored during unload or cancel, and while there are no expanders to fill.
            if (_fileBrowserUnLoading || UserCancelled) return;
            if (_listOfExpanders == null || _listOfExpanders.Count == 0) return;
            //This checks against any events from scrolling up and down
            //Events happen on startup, but shouldn't be considered as a change.
            if (scrollviewer1Sizing || scrollviewer1Schrolling || scrollviewer1MouseWheeling)
                _deferThumbnailCreation.Defer(TimeSpan.FromMilliseconds(ThumbnailDefer));
        }

        /// <summary>
        /// Each of the three handlers below sets its own flag and pushes _deferScrollViewer back by
        /// 100 ms, so a burst of events yields one deferred action.
        /// </summary>
        private void ScrollViewer1ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Skips change events that carry no extent at all, as happens before any content is
            // laid out.
            if ((e.ExtentHeight == 0.0) && (e.ExtentHeightChange == 0.0)) return;
            scrollviewer1Schrolling = true;
            _deferScrollViewer.Defer(TimeSpan.FromMilliseconds(100));
        }

        private void scrollViewer1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            scrollviewer1Sizing = true;
            _deferScrollViewer.Defer(TimeSpan.FromMilliseconds(100));
        }

        private void scrollViewer1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            scrollviewer1MouseWheeling = true;
            _deferScrollViewer.Defer(TimeSpan.FromMilliseconds(100));
        }

        /// <summary>
        /// Collects the placeholders visible in scrollViewer1 that still need a thumbnail and
        /// queues them for ProcessWBsThread. IgnProcessedThumbnails true also requeues items
        /// already recorded but not yet frozen.
        /// </summary>
        private void CreateWB4Visible(bool IgnProcessedThumbnails = false)
        {
            if (_fileBrowserUnLoading || UserCancelled) return;
            if (AreWeClosingDownShop()) return;
            Dictionary<string, WriteableBitmap> NewThumbs = new Dictionary<string, WriteableBitmap>();
            // Only visible expanders are searched, and each one's Content is cast to ListBox.
            var ListOfExpanders = _listOfExpanders.Where ((exp) => exp.Visibility == System.Windows.Visibility.Visible).ToList ().ConvertAll ((le) => (System.Windows.Controls.ListBox)le.Content);
            foreach (var listBox in this.GetVisibleListBoxesFromScrollViewer<ListBox, ScrollViewer>(ListOfExpanders, scrollViewer1))
            {
                if (UserCancelled) break;
                foreach (WriteableBitmapUriSource wbus in this.GetVisibleItemsFromListbox<ListBox, FrameworkElement, WriteableBitmapUriSource>(listBox, scrollViewer1))
                {
                    if (UserCancelled) break;
                    // A frozen bitmap on the item is treated as already finished.
                    if (wbus == null || wbus.writeablebitmap.IsFrozen ) continue;
                    // The path has been handed to the thread before.
                    if (ProcessedThumbnails.TryGetValue(wbus.uri.LocalPath, out var setWB))
                    {
                        // Not frozen means no finished bitmap has been recorded yet, so it is
                        // requeued only when forced.
                        if (!setWB.IsFrozen)
                        {
                            //Don't Build a List of WB until your sure they aren't frozen
                            if (IgnProcessedThumbnails)
                            {
                                NewThumbs.AddOrUpdate(wbus.uri.LocalPath, wbus.writeablebitmap);//AddOrUpdate - I can't deal with dupes of the same item.
                            }
                        }
                        else
                        {
                            // A frozen recorded bitmap is reused, so the item shows it without new
                            // thumbnail work.
                            wbus.writeablebitmap = setWB;
                        }
                    }
                    else
                    {
                        // First sighting: the path is queued and recorded at once. This makes
                        // later passes skip it unless forced.
                        NewThumbs.AddOrUpdate(wbus.uri.LocalPath, wbus.writeablebitmap);
                        ProcessedThumbnails.Add(wbus.uri.LocalPath, wbus.writeablebitmap);
                    }
                }
                if (UserCancelled) break;
            }
            // The scroll offset is remembered per folder, keyed by the hash code of FolderName.
            ListOfScrollViewerPos.AddOrUpdate (FolderName.GetHashCode (), scrollViewer1.VerticalOffset);

            if (NewThumbs.Count != 0)
            {
                //Dictionary of Writeable Bitmap should be sent to a BlockingCollection that starts the thread in consumer mode
                _processWriteableBitmaps.Add (NewThumbs);
            }
        }

    }
}
