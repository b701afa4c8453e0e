/*
 * Fills the browser's per-category file expanders from disk and keeps the Recent expanders in step
 * with live capture collections. A background consumer takes queued ProcessFolder requests off
 * _processFolders and passes each to GetFilesPerFolder, which picks or builds a
 * CatTVINameFilesPerExpander and walks each listed directory with ProcessPath, up to four folder
 * levels deep, handing folders to ProcessFiles. Network directories are walked on the thread pool
 * and local ones inline, and the expander's processing counter is raised before each walk and
 * lowered when the walk ends. The two collection-changed handlers queue Add and Reset
 * notifications onto the application dispatcher and update the Recent expander lists, adding each
 * local path only once.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.BindableTreeView;
using Components.UI.Controls.Utilities;
using Path = System.IO.Path;
using Components.UI.FileBrowsers.WaitSpinners;
using Components.UI.Services;
using Components.UI.WindowedControls;
using FrameWork.CLR.EventService;
using Framework.UI;
using Framework.UI.Dragging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Components.UI.Controls.Utilities.ZipArchiveUtilities;
using Components.UI.Controls.Tabs.TabBindings;
using Components.UI.Controls.Notifications;
using System.Media;

namespace Components.UI.FileBrowsers
{
    /// <summary>
    /// Interaction logic for FileBrowser
    /// </summary>
    public partial class FileBrowser : ModalWindow
    {
        #region CLIPS

        /// <summary>
        /// Handles changes to the stills capture collection. Only the first new
        /// WriteableBitmapUriSource of an event is used, and its path, the action and the item are
        /// passed as arguments to BeginInvoke, so the queued work uses these values rather than the
        /// event. Nothing happens unless GetPreviousCTFPEifExist finds a Stills set for Recent, and
        /// Remove, Replace and Move actions are ignored.
        /// </summary>
        private void GrabsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var asyncObservableCollection = (AsyncObservableCollection<WriteableBitmapUriSource>)sender;
            WriteableBitmapUriSource newWBUs = null;
            var strWBUriLocalPath = string.Empty;
            var nCCA = e.Action;

            if (e.NewItems != null)
            {
                // OfType skips any item that is not a WriteableBitmapUriSource; with none, the
                // path stays empty and the Add branch below does nothing.
                newWBUs = e.NewItems.OfType<WriteableBitmapUriSource>().FirstOrDefault();
                strWBUriLocalPath = newWBUs == null ? string.Empty : newWBUs.uri.LocalPath;
            }

            CatTVINameFilesPerExpander CTNFPE;
            if (this.GetPreviousCTFPEifExist(DirectoryProperties.ShortcutType.Stills, "Recent", out CTNFPE, true))
            {
                // The Recent list box is shown first only when the user is viewing Stills under
                // Recent; a TaskCanceledException from showing it is swallowed, and the handler
                // stops if the window is closing.
                if (FileBrowser.CurrentCategory == DirectoryProperties.ShortcutType.Stills && UserHandlerFolder.FastEquals("Recent"))
                {

                    try
                    {
                        this.ShowExpanderListBox(0, "Recent", CTNFPE);
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    if (AreWeClosingDownShop()) return;
                }

                // Adds one capture to the Recent expander: its path goes into the file set, and
                // the item is inserted in sorted order unless an item with the same local path is
                // already listed, so repeated Add notifications for one file leave one entry. The
                // result of CheckIfRecording is not used here.
                Action<CatTVINameFilesPerExpander, string, WriteableBitmapUriSource> ActionMe = (ctnfpe, strWBUSUriLocalPath, wBus) =>
                {
                    if (AreWeClosingDownShop()) return;
                    var IAmMainThread = Thread.CurrentThread == StartupThread;
                    CheckIfRecording(strWBUSUriLocalPath, wBus);
                    ctnfpe.TheFilesPerExpander.AddOrUpdateList("Recent", strWBUSUriLocalPath);
                    var WBUSL = ctnfpe.TheWBUSListPerExpander["Recent"];
                    // Off the startup thread, the list is changed through the item's own
                    // Dispatcher with a synchronous Invoke, and the duplicate check runs inside
                    // that call too, so check and insert happen together.
                    if (IAmMainThread)
                    {
                        if (!WBUSL.Any(Wbus => Wbus.uri.LocalPath.FastEquals(wBus.uri.LocalPath)))
                            WBUSL.AddSorted(wBus);
                    }
                    else
                    {
                        wBus.Dispatcher.Invoke(() =>
                        {
                            if (!WBUSL.Any(Wbus => Wbus.uri.LocalPath.FastEquals(wBus.uri.LocalPath)))
                                WBUSL.AddSorted(wBus);
                            return;
                        });

                    }
                    return;
                };

                // The queued call receives the expander set and the captured values as arguments;
                // the window may be closing by the time it runs, so that is checked first.
                Application.Current.Dispatcher.BeginInvoke(new Action<CatTVINameFilesPerExpander, string, System.Collections.Specialized.NotifyCollectionChangedAction, WriteableBitmapUriSource>(
                    (ctfpE, strWBusUriLocalPath, NCCA, wBUs) =>
                    {
                        if (AreWeClosingDownShop()) return;

                        if (NCCA == System.Collections.Specialized.NotifyCollectionChangedAction.Add && !string.IsNullOrEmpty(strWBusUriLocalPath))
                        {
                            // Files whose directory is a network path are handled on the thread
                            // pool, where ActionMe is off the startup thread and takes the
                            // Dispatcher.Invoke route; local files are handled inline.
                            if (PathIsNetworkPath(Path.GetDirectoryName(strWBusUriLocalPath)))
                            {
                                Task.Run(() => ActionMe(ctfpE, strWBusUriLocalPath, wBUs)).ConfigureAwait(false);
                            }
                            else ActionMe(ctfpE, strWBusUriLocalPath, wBUs);
                        }
                        else if (NCCA == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                        {
                            // Reset empties every file set and every item list of the expander
                            // set, not only the Recent ones.
                            CTNFPE.TheFilesPerExpander.Values.ForEach(hs => hs.Clear());
                            CTNFPE.TheWBUSListPerExpander.Values.ForEach(wBUSL => wBUSL.Clear());
                        }
                        return;
                    }), CTNFPE, strWBUriLocalPath, nCCA, newWBUs);
            }
        }

        /// <summary>
        /// Same flow as GrabsCollectionChanged for the Clips capture collection, except that each
        /// new clip goes to one of two expanders: _inProgress when CheckIfRecording returns true,
        /// otherwise _complete.
        /// </summary>
        private void RecordingsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var asyncObservableCollection = (AsyncObservableCollection<WriteableBitmapUriSource>)sender;
            WriteableBitmapUriSource newWBUs = null;
            var strWBUriLocalPath = string.Empty;
            var nCCA = e.Action;

            if (e.NewItems != null)
            {
                newWBUs = e.NewItems.OfType<WriteableBitmapUriSource>().FirstOrDefault();
                strWBUriLocalPath = newWBUs == null ? string.Empty : newWBUs.uri.LocalPath;
            }

            CatTVINameFilesPerExpander CTNFPE;
            if (this.GetPreviousCTFPEifExist(DirectoryProperties.ShortcutType.Clips, "Recent", out CTNFPE, true))
            {
                if (FileBrowser.CurrentCategory == DirectoryProperties.ShortcutType.Clips && UserHandlerFolder.FastEquals("Recent"))
                {

                    try
                    {
                        // The in-progress list box is shown at index 0 and the complete one at
                        // index 1.
                        this.ShowExpanderListBox(0, _inProgress, CTNFPE);
                        this.ShowExpanderListBox(1, _complete, CTNFPE);
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    if (AreWeClosingDownShop()) return;
                }

                Action<CatTVINameFilesPerExpander, string, WriteableBitmapUriSource> ActionMe = (ctnfpe, strWBUSUriLocalPath, wBus) =>
                {
                    if (AreWeClosingDownShop()) return;
                    var IAmMainThread = Thread.CurrentThread == StartupThread;
                    // The duplicate check is per list, so a path can be in the _inProgress list
                    // and also, from a later Add where CheckIfRecording returns false, in the
                    // _complete list.
                    if (CheckIfRecording(strWBUSUriLocalPath, wBus))
                    {
                        ctnfpe.TheFilesPerExpander.AddOrUpdateList(_inProgress, strWBUSUriLocalPath);
                        var WBUSL = ctnfpe.TheWBUSListPerExpander[_inProgress];
                        if (IAmMainThread)
                        {
                            if (!WBUSL.Any(Wbus => Wbus.uri.LocalPath.FastEquals(wBus.uri.LocalPath)))
                                WBUSL.AddSorted(wBus);
                        }
                        else
                        {
                            wBus.Dispatcher.Invoke(() =>
                            {
                                if (!WBUSL.Any(Wbus => Wbus.uri.LocalPath.FastEquals(wBus.uri.LocalPath)))
                                    WBUSL.AddSorted(wBus);
                            });

                        }
                    }
                    else
                    {
                        ctnfpe.TheFilesPerExpander.AddOrUpdateList(_complete, strWBUSUriLocalPath);
                        var WBUSL = ctnfpe.TheWBUSListPerExpander[_complete];
                        if (IAmMainThread)
                        {
                            if (!WBUSL.Any(Wbus => Wbus.uri.LocalPath.FastEquals(wBus.uri.LocalPath)))
                                WBUSL.AddSorted(wBus);
                        }
                        else
                        {
                            wBus.Dispatcher.Invoke(() =>
                            {
                                if (!WBUSL.Any(Wbus => Wbus.uri.LocalPath.FastEquals(wBus.uri.LocalPath)))
                                    WBUSL.AddSorted(wBus);
                            });

                        }
                    }
                    return;
                };

                Application.Current.Dispatcher.BeginInvoke(new Action<CatTVINameFilesPerExpander, string, System.Collections.Specialized.NotifyCollectionChangedAction, WriteableBitmapUriSource>(
                    (ctfpE, strWBusUriLocalPath, NCCA, wBUs) =>
                    {
                        if (AreWeClosingDownShop()) return;

                        if (NCCA == System.Collections.Specialized.NotifyCollectionChangedAction.Add && !string.IsNullOrEmpty(strWBusUriLocalPath))
                        {
                            // As for stills, files in network directories go to the thread pool
                            // and local files are handled inline.
                            if (PathIsNetworkPath(Path.GetDirectoryName(strWBusUriLocalPath)))
                            {
                                Task.Run(() => ActionMe(ctfpE, strWBusUriLocalPath, wBUs)).ConfigureAwait(false);
                            }
                            else ActionMe(ctfpE, strWBusUriLocalPath, wBUs);
                        }
                        else if (NCCA == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                        {
                            // Reset clears the in-progress and complete lists along with every
                            // other list of the set.
                            CTNFPE.TheFilesPerExpander.Values.ForEach(hs => hs.Clear());
                            CTNFPE.TheWBUSListPerExpander.Values.ForEach(wBUSL => wBUSL.Clear());
                        }
                        return;
                    }), CTNFPE, strWBUriLocalPath, nCCA, newWBUs);
            }
        }

        #region THREAD PROCESSING

        /// <summary>
        /// Long-lived consumer of _processFolders: GetConsumingEnumerable waits for queued requests
        /// and ends when the collection is completed or _cancellationPF is cancelled. Cancellation
        /// surfaces as an exception that the catch logs like any other error, and PFTrulyDead is
        /// set in finally whenever the loop ends, for whatever reason.
        /// </summary>
        private void ProcessFoldersThread()
        {
            try
            {

                // Note that the Take method will block until there is something
                // to take in the collection but the blocking will be cancellable.
                foreach (var pf in _processFolders.GetConsumingEnumerable(_cancellationPF.Token))
                {
                    // A closing window ends the loop even while requests are still queued.
                    if (AreWeClosingDownShop()) return;

                    GetFilesPerFolder(pf);
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            finally
            {
                this.PFTrulyDead = true;
            }

        }

        /// <summary>
        /// Resolves one request into an expander set and a walk of each listed directory. The key
        /// of KV2Process is the category, First is the top-level name with any trailing backslash
        /// removed, and Second is the list of directories to walk.
        /// </summary>
        private void GetFilesPerFolder(ProcessFolder PF)
        {
            var TVIHeader = PF.treeViewItemNameLevel;
            var KV = PF.KV2Process;
            var TheCategory = KV.Key;
            var top = KV.Value.First.TrimIfEndsWith("\\");
            var dirsTopLevel = KV.Value.Second;
            var eras = PF.AllowedSubFolderNames;
            var aFolderPathCount = dirsTopLevel.Count;
            // A multi-folder session grab needs all three: the user is in the folder named by top,
            // top is the session name, and more than one directory is listed. IsMultiRecGrab2
            // needs only more than one directory.
            var IsMultiRecGrab = UserHandlerFolder.FastEquals(top) && top.FastEquals(SessionName) && aFolderPathCount > 1;
            var IsMultiRecGrab2 = aFolderPathCount > 1;
            // The combined Recent and Capture categories accept the extensions of every category,
            // flattened into one list; any other category uses its own list.
            var categories = TheCategory.HasFlag(DirectoryProperties.ShortcutType.RecentCombined) ||
                             TheCategory.HasFlag(DirectoryProperties.ShortcutType.CaptureCombined)
                ? this.CategoryExtensions.Values.SelectMany(t => t).ToList()
                : this.CategoryExtensions[TheCategory];

            // Because && binds tighter than ||, files are shown at once when the category is
            // current and the user's folder equals top (or, with an empty top, the first directory
            // without its trailing backslash), or when top is the session name and the user is in
            // Recent under Stills or Clips.
            var YeahProcessFiles = CurrentCategory == TheCategory && (top.IsNullOrEmpty() ? UserHandlerFolder.FastEquals(dirsTopLevel.FirstOrDefault().TrimIfEndsWith("\\")) : UserHandlerFolder.FastEquals(top)) ||
                       (!top.IsNullOrEmpty()
                       && (TheCategory == DirectoryProperties.ShortcutType.Stills && UserHandlerFolder.FastEquals("Recent")
                       || TheCategory == DirectoryProperties.ShortcutType.Clips && UserHandlerFolder.FastEquals("Recent"))
                       && top.FastEquals(SessionName));

            var CTNFPE = new CatTVINameFilesPerExpander();
            CTNFPE.TheCat = TheCategory;
            if (IsMultiRecGrab)
            {
                CatTVINameFilesPerExpander catTVINameFilesPerExpander = null;
                // Reuses the session's existing expander set for this folder's category, if there is
                // one, so that several capture folders fill a single tree item.
                if (LookUpMama()) catTVINameFilesPerExpander = LookUpMotherListByTreeViewItemName[SessionName].FirstOrDefault(CCC => CCC.TheCat == TheCategory);
                if (catTVINameFilesPerExpander == null) CTNFPE.TreeViewItemName = SessionName;
                else CTNFPE = catTVINameFilesPerExpander;
                // For a multi-folder grab, InitDir is the clips or stills capture root rather than
                // one of the listed folders.
                CTNFPE.InitDir = TheCategory == DirectoryProperties.ShortcutType.Clips ? CaptureClips : CaptureStills;
            }
            else CTNFPE.InitDir = top.OrDefault(dirsTopLevel.FirstOrDefault());
            // This increment holds the set while directories are dispatched and is released after
            // the loop. Each directory adds one more, which ProcessPath releases at its end, so
            // with three directories the counter first rises by four.
            CTNFPE.IncrementProcessingCounter();

            // Loop through Every Directory given by the Lookup Table.
            foreach (var strTLDir in dirsTopLevel)
            {
                // Closing stops further directories from being dispatched; walks already started
                // make their own closing checks.
                if (AreWeClosingDownShop()) break;
                var IsNetWorkpath = PathIsNetworkPath(strTLDir);
                CTNFPE.IncrementProcessingCounter();
                switch (IsNetWorkpath)
                {
                    case true:
                        // Each argument is copied into a fresh local captured by the task's
                        // closure, and the task is not awaited, so the loop moves on to the next
                        // directory while the network walk runs.
                        var TVINL = TVIHeader;
                        var theCat = TheCategory;
                        var tvin = top;
                        var AllowedNames = eras;
                        var isRecGrab = IsMultiRecGrab;
                        var isMultiRecGrab = IsMultiRecGrab2;
                        var categoryList = categories;
                        var yeahProcessFiles = YeahProcessFiles;
                        var ctnfpe = CTNFPE;
                        var dirtopLevel = strTLDir;
                        Task.Run(() => ProcessPath(TVINL, theCat, tvin, AllowedNames, isRecGrab, isMultiRecGrab, categoryList, yeahProcessFiles, ctnfpe, dirtopLevel)).ConfigureAwait(false);
                        break;
                    case false:
                        ProcessPath(TVIHeader, TheCategory, top, eras, IsMultiRecGrab, IsMultiRecGrab2, categories, YeahProcessFiles, CTNFPE, strTLDir);
                        break;
                }
            }// foreach (var strTLDir in dirsTopLevel)
            // Releases the hold taken before the loop; walks still running on the thread pool keep
            // their own increments.
            CTNFPE.DecrementProcessingCounter();

            // The tree view selection is deferred by TreeViewSelectItemDefer milliseconds and can
            // fire before network walks started above have finished.
            _deferTreeViewSelectItem.Defer(TimeSpan.FromMilliseconds(TreeViewSelectItemDefer));
        }

        /// <summary>
        /// Walks one directory up to four levels deep (the directory, its children, grandchildren
        /// and great-grandchildren), calling ProcessFiles on each folder that qualifies and
        /// carrying forward the expander set it returns. The walk enters holding one increment
        /// taken by GetFilesPerFolder and releases it from whichever set it holds at the end.
        /// </summary>
        private void ProcessPath(
            TreeViewItemNameLevel tvinl,
            DirectoryProperties.ShortcutType TheCat, 
            string TreeViewItemName,
            List<string> allowedSubFoldernames,
            bool IsRecGrab,
            bool aMultiRecGrab,
            List<string> Categories,
            bool YeahProcessFiles,
            CatTVINameFilesPerExpander CTNFPE,
            string dirTOPLevel
            )
        {
            if (Directory.Exists(dirTOPLevel))
            {
                if (AreWeClosingDownShop()) return;
                // Check if allowed then process top level folder, since top level ones are allowed to be dropped onto
                var shouldIprocNow = true;
                // The top folder is processed if the allowed list is null, if it ends with an
                // allowed name, or if any custom recording, newly received clip or newly received
                // still path starts with it; null lists count as no match.
                if (allowedSubFoldernames != null &&
                    !allowedSubFoldernames.Any(allowed => dirTOPLevel.EndsWith(allowed)))
                {
                    if (CustomRecordings == null ||
                        !CustomRecordings.Any(cust => cust.StartsWith(dirTOPLevel)))
                    {
                        if (NewlyReceivedClips == null ||
                            !NewlyReceivedClips.Any(newly => newly.StartsWith(dirTOPLevel)))
                        {
                            if (NewlyReceivedStills == null ||
                                !NewlyReceivedStills.Any(newly => newly.StartsWith(dirTOPLevel)))
                                shouldIprocNow = false;
                        }
                    }
                }
                // Check if qualified then load process expander
                if (shouldIprocNow)
                {
                    CTNFPE = ProcessFiles(TheCat, TreeViewItemName, Categories, YeahProcessFiles, CTNFPE, dirTOPLevel, dirTOPLevel);
                    // A rec grab keeps the capture root set by GetFilesPerFolder as InitDir;
                    // otherwise InitDir becomes this top directory.
                    if (CTNFPE != null && IsRecGrab == false) CTNFPE.InitDir = dirTOPLevel;
                }
                // Prepare the second level
                var dirsSubLevel = new string[0].ToList();
                var dirSUBLevel = dirsSubLevel.AsEnumerable();
                // The helper runs the enumeration and reports whether it succeeded; on false the
                // whole second level, and so everything below it, is skipped.
                var subFoldersListed = Components.UI.Controls.ControlsHelper.HandleEnumerateFilesDirectoriesTryCatch(
                        () => dirSUBLevel = Directory.EnumerateDirectories(dirTOPLevel, "*", SearchOption.TopDirectoryOnly));

                if (subFoldersListed)
                {
                    foreach (var Dir2ndLevel in dirSUBLevel)
                    {
                        if (AreWeClosingDownShop()) break;
                        // Outside multi-folder grabs, a Clips walk skips second-level folders that
                        // are session folders under Clips or Stills, or allowed subfolders under
                        // the session's Clips or Stills; for example, with session S1,
                        // ...\Clips\S1 and ...\S1\Stills\<allowed name> are both skipped.
                        var capinstream_m =
                            !aMultiRecGrab
                            && TheCat == DirectoryProperties.ShortcutType.Clips
                            && AllowedSessionSubFolderNames.Any(capinpstrm => Dir2ndLevel.EndsWith(SessionName + @"\Clips\" + capinpstrm));
                        var captureinstream_m =
                            !aMultiRecGrab
                            && TheCat == DirectoryProperties.ShortcutType.Clips
                            && AllowedSessionSubFolderNames.Any(capinpstrm => Dir2ndLevel.EndsWith(SessionName + @"\Stills\" + capinpstrm));
                        var capinsM =
                            !aMultiRecGrab
                            && TheCat == DirectoryProperties.ShortcutType.Clips
                            && Dir2ndLevel.EndsWith(@"\Clips\" + SessionName);
                        var captureinsM =
                            !aMultiRecGrab
                            && TheCat == DirectoryProperties.ShortcutType.Clips
                            && Dir2ndLevel.EndsWith(@"\Stills\" + SessionName);

                        if ((capinstream_m || capinsM || captureinstream_m || captureinsM) == false)
                        {
                            // Any other folder must end with an allowed name unless the allowed
                            // list is null.
                            var dirneeded = allowedSubFoldernames == null
                                            || allowedSubFoldernames.Any(allowed => Dir2ndLevel.EndsWith(allowed));

                            if (!dirneeded) continue;
                        }
                        else continue;
                        // Check if allowed then process 2nd folder, since 2nd level is also allowed to be dragged and dropped
                        switch (tvinl)
                        {
                            // In TopAndSubLevelFolders mode each second-level folder starts
                            // afresh: the held set is released and ProcessFiles receives null, and
                            // the set it returns is incremented below so it is held in turn.
                            case TreeViewItemNameLevel.TopAndSubLevelFolders:
                                if (CTNFPE != null) CTNFPE.DecrementProcessingCounter();
                                CTNFPE = null;
                                break;
                        }
                        // In that mode visibility is worked out per folder: the category must be
                        // current and the user's folder must equal the item name, or this folder's
                        // path when the name is empty.
                        if (tvinl == TreeViewItemNameLevel.TopAndSubLevelFolders)
                            YeahProcessFiles = CurrentCategory == TheCat && (string.IsNullOrEmpty(TreeViewItemName) ? UserHandlerFolder.FastEquals(Dir2ndLevel) : UserHandlerFolder.FastEquals(TreeViewItemName));

                        CTNFPE = ProcessFiles(TheCat, TreeViewItemName, Categories, YeahProcessFiles, CTNFPE, dirTOPLevel, Dir2ndLevel);
                        if (CTNFPE != null)
                        {
                            if (tvinl == TreeViewItemNameLevel.TopAndSubLevelFolders) CTNFPE.IncrementProcessingCounter();
                            if (IsRecGrab == false) CTNFPE.InitDir = dirTOPLevel;
                        }

                        // Third- and fourth-level folders are filed under the given item name,
                        // with the second-level path as the fallback.
                        var theNAme = TreeViewItemName.OrDefault(Dir2ndLevel);

                        // Is this a 2nd level grab and not only level at second level?
                        if (tvinl == TreeViewItemNameLevel.TopLevelFolderOnly) continue;

                        // Prepare the third level
                        var dir3rdLevel = string.Empty;
                        var dir3RDLevel = new string[0].ToList().AsEnumerable();
                        var totalLevel3_b = Components.UI.Controls.ControlsHelper.HandleEnumerateFilesDirectoriesTryCatch(
                                () => dir3RDLevel = Directory.EnumerateDirectories(Dir2ndLevel, "*", SearchOption.TopDirectoryOnly));

                        // An unreadable second-level folder skips its third and fourth levels, but
                        // the loop goes on with the next folder.
                        if (!totalLevel3_b) continue;

                        // Loop through every folder within the recent or capture path
                        foreach (var Dir3rdLevel in dir3RDLevel)
                        {
                            if (AreWeClosingDownShop()) break;
                            dir3rdLevel = Dir3rdLevel;
                            // CTNFPE can be null here after the TopAndSubLevelFolders reset if
                            // ProcessFiles returned null; a set first obtained at this level is
                            // then incremented once, and later folders reuse it without another
                            // increment.
                            var hadNoExpander = CTNFPE == null;
                            CTNFPE = ProcessFiles(TheCat, theNAme, Categories, YeahProcessFiles, CTNFPE, dirTOPLevel, Dir3rdLevel);
                            if (CTNFPE != null)
                            {
                                if (hadNoExpander && tvinl == TreeViewItemNameLevel.TopAndSubLevelFolders)
                                    CTNFPE.IncrementProcessingCounter();
                                if (IsRecGrab == false) CTNFPE.InitDir = dirTOPLevel;
                            }

                            // Prepare the 4th level
                            var dIR4THLevel = new string[0].ToList().AsEnumerable();
                            var totalLevel4_b = Components.UI.Controls.ControlsHelper.HandleEnumerateFilesDirectoriesTryCatch(
                                    () => dIR4THLevel = Directory.EnumerateDirectories(dir3rdLevel, "*", SearchOption.TopDirectoryOnly));

                            if (!totalLevel4_b) continue;

                            // Loop through every subfolder within the session path
                            foreach (var Dir4thLevel in dIR4THLevel)
                            {
                                if (AreWeClosingDownShop()) break;
                                // Same rule as the third level: bg records that no set was held
                                // before this call.
                                var bg = CTNFPE == null;
                                CTNFPE = ProcessFiles(TheCat, theNAme, Categories, YeahProcessFiles, CTNFPE, dirTOPLevel, Dir4thLevel);
                                if (CTNFPE != null)
                                {
                                    if (bg && tvinl == TreeViewItemNameLevel.TopAndSubLevelFolders)
                                        CTNFPE.IncrementProcessingCounter();
                                    if (IsRecGrab == false) CTNFPE.InitDir = dirTOPLevel;
                                }
                            }// foreach (var Dir4thLevel in dIR4THLevel)
                        }// foreach (var Dir3rdLevel in dir3RDLevel)
                    }// foreach (var Dir2ndLevel in dirSUBLevel)
                }
            }// if (Directory.Exists(dirTOPLevel))
            // Releases the increment this walk holds on the set it ended with; skipped when the
            // window is closing or no set is held.
            if (CTNFPE != null && !AreWeClosingDownShop()) CTNFPE.DecrementProcessingCounter();
        }
        #endregion
        #endregion
    }

}
