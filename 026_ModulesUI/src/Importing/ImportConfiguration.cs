/*
 * Keeps one process-wide list of media import items and takes each item from session restore to a
 * finished file. Initialize restores items and bin choices from the session XML, drops completed
 * items, sets up folder watching and an exit hook. Background threads then read each file's media
 * properties and thumbnail and pass the results to a dispatcher. BeginProcessing or
 * BeginFastProcessing start a worker loop that copies or transcodes pending items into import
 * directories, removes finished ones and queues bin shortcuts for a paced consumer. Selection,
 * range selection, keyboard moves and drag reordering all work on the same static collection,
 * which ImportSyncContext guards and SaveContent writes back to the session.
 */
using System;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Framework.UI.Admin;
using Modules.UI.Importing.Controls;
using Modules.UI.Importing.ViewModels;
using Processing.FileReader.Main.CLR.Base;
using Constants = Components.UI.Services.Interfaces.Constants;

namespace Modules.UI.Importing
{
    /// <summary>
    /// Every member that carries state is static, so each instance is a thin bindable view over the
    /// same shared collection, flags and events; creating several instances does not create
    /// separate queues.
    /// </summary>
    public class ImportConfiguration : DynamicBindableObject
    {
        #region Constants
        /// <summary>
        /// File name of the media reader library. AddItems and LoadContent load it with
        /// Assembly.LoadFrom from the folder of the executing assembly and look up the
        /// MediaInfoReader type in it by name.
        /// </summary>
        public const string FileReaderDllName = "Processing.FileReader.Main.CLR.x64.dll";
        #endregion

        #region Static Values
        /// <summary>
        /// Upper bound on concurrent import tasks in FastProcessingThreadFunction, which also uses
        /// it to choose the transcoder priority. BeginProcessing sets it to 1. BeginFastProcessing
        /// sets it to ProcessorCount - 1 with a floor of 1: 8 logical processors give 7, and a
        /// single processor gives Max(1, 0) = 1.
        /// </summary>
        private static int TotalParallelProcesses = 1;
        /// <summary>
        /// Set by the session's SaveForExit handler. The metadata and thumbnail loops in AddItems
        /// and LoadContent check it after each item and stop early, so shutdown does not wait for
        /// the remaining files to be probed.
        /// </summary>
        private static bool IsExiting = false;
        /// <summary>
        /// Initialize returns at once when either flag is set, so its load, pruning and service
        /// registration run on the first call.
        /// </summary>
        private static bool IsInitialized = false;
        private static bool IsInitializing = false;
        /// <summary>
        /// Set while either processing loop runs. Both loops return immediately on entry when it is
        /// already set, so a Begin call made while a loop is active starts no second loop.
        /// </summary>
        private static bool IsThreadProcessRunning = false;
        /// <summary>
        /// Taken around ProcessShortcuts so that concurrent TriggerShortcut callers test and set
        /// IsShortcutTriggerRunning one at a time.
        /// </summary>
        private static object ShortcutSyncObject    = new object ();
        /// <summary>
        /// Fetched lazily by the processing loops before items finish, because the shortcut
        /// consumer calls TriggerShortcut on it.
        /// </summary>
        private static Shortcuts gShortcuts;

        /// <summary>
        /// Dispatcher of the thread that first touched this class. RemoveCompletedItems runs its
        /// removals through it.
        /// </summary>
        private static Dispatcher g_Dispatcher;
        /// <summary>
        /// Main lock for _ImportItemCollection, _SelectedItems, _IsImporting and _IsFastProcessing.
        /// The static constructor also hands it to WPF binding, so collection views take the same
        /// lock while worker threads change the collection.
        /// </summary>
        private static object ImportSyncContext     = new object ();
        /// <summary>
        /// Taken around collection removals in RemoveItem and DeleteSelections.
        /// </summary>
        private static object RemovalSyncContext    = new object ();
        /// <summary>
        /// Serialises CreateAutoIncrementedFile so that two parallel import tasks cannot both find
        /// the same free name before one of them creates the placeholder file.
        /// </summary>
        private static object FileLockSyncContext   = new object ();
        /// <summary>
        /// Per-item import job, built lazily by FastProcessingThreadFunction and reused by later
        /// runs. Because it is cached, the timer it reads for log times is the one from the run
        /// that created it.
        /// </summary>
        private static Action<ImportItem> ImportAction;
        /// <summary>
        /// Bins offered for clips, filled once in the static constructor. Their IsSelected flags
        /// decide which bins receive shortcuts, and SaveContent stores those flags in the session.
        /// </summary>
        private static List<ImportBin> _AvailableClipBins;
        /// <summary>
        /// Bins offered for stills. Every user column lands here, while only some also land in the
        /// clip list.
        /// </summary>
        private static List<ImportBin> _AvailableStillBins;
        /// <summary>
        /// True while importing is requested. Worker loops repeat only while it stays set, and the
        /// copy and transcode progress callbacks cancel their job once it is cleared.
        /// </summary>
        private static bool _IsImporting = false;
        /// <summary>
        /// Marks the parallel mode started by BeginFastProcessing; IsFastProcessing exposes it.
        /// </summary>
        private static bool _IsFastProcessing = false;
        #endregion

        #region Action Values
        /// <summary>
        /// Persisted as the ImportClipsToLocations attribute. When true, a finished clip triggers
        /// the add shortcut of every selected clip bin.
        /// </summary>
        public static bool AllowImportClipToLocations { get; set; }
        /// <summary>
        /// Persisted as the ImportStillsToLocations attribute. When true, finished items trigger
        /// the add shortcut of every selected still bin.
        /// </summary>
        public static bool AllowImportStillToLocations { get; set; }
        #endregion

        #region Private Values
        /// <summary>
        /// Anchor of the selection. A Shift range runs from it to the clicked item, and keyboard
        /// navigation moves the selection edge opposite it. Null means there is no anchor.
        /// </summary>
        private static ImportItem LastSelectedItem;
        #endregion

        #region Collection Values
        /// <summary>
        /// Selected items in the order they were added. The selection methods keep each item's
        /// IsSelected flag in step with this list.
        /// </summary>
        private static ObservableCollection<ImportItem>     _SelectedItems;
        /// <summary>
        /// Items in display order. The UI binds to it and worker threads change it, so writes go
        /// through ImportSyncContext.
        /// </summary>
        private static ObservableCollection<ImportItem>     _ImportItemCollection;
        #endregion

        #region Constructor 
        /// <summary>
        /// Runs once, on first use of the class, before Initialize. The dispatcher captured here
        /// belongs to whatever thread causes that first use, and RemoveCompletedItems later runs
        /// its removals on that thread. Each user column from ColumnList becomes a bin: columns
        /// flagged UserDrive whose Id does not start with gfx (in any case) go into both lists, and
        /// all others go into the still list only. For example, a UserDrive column with Id GFX2
        /// lowercases to gfx2, so it becomes a still bin only.
        /// </summary>
        static ImportConfiguration()
        {
            g_Dispatcher                = Dispatcher.CurrentDispatcher;
            _SelectedItems              = new ObservableCollection<ImportItem>();
            _ImportItemCollection       = new ObservableCollection<ImportItem>();
            _AvailableClipBins          = new List<ImportBin>();
            _AvailableStillBins         = new List<ImportBin>();

            // Lets WPF bind to the collection on the UI thread while worker threads add or remove
            // items under ImportSyncContext. Without it, changes made from other threads raise an
            // exception in the bound collection view.
            BindingOperations.EnableCollectionSynchronization(_ImportItemCollection, ImportSyncContext);

            // Only columns marked IsUserDdr become bins; all other columns are not offered.
            List<Column> userDirs = ColumnList.GetColumnList().Where(item => item.IsUserDdr).ToList();
            foreach (Column dir in userDirs)
            {
                string binName = dir.Id;
                // Lowercasing makes the gfx prefix test case-insensitive.
                if (dir.SourceUsage.HasFlag(Constants.SourceUsage.UserDrive) && !binName.ToLower().StartsWith("gfx"))
                {
                    _AvailableClipBins.Add(new ImportBin(binName, dir.CustomShortName, false));
                    _AvailableStillBins.Add(new ImportBin(binName, dir.CustomShortName, false));
                }
                else
                    _AvailableStillBins.Add(new ImportBin(binName, dir.CustomShortName, false));
            }
        }
        #endregion

        #region Static Public Methods
        public static IReadOnlyList<ImportBin> AvailableClipBins
        {
            // Wraps the live list, so later changes show through. The ImportBin objects are
            // shared, so setting IsSelected on one changes what SaveContent writes.
            get { return _AvailableClipBins.AsReadOnly(); }
        }

        public static IReadOnlyList<ImportBin> AvailableStillBins
        {
            get { return _AvailableStillBins.AsReadOnly(); }
        }

        /// <summary>
        /// Call once at start-up. The order matters: items are loaded, completed ones are pruned,
        /// and the pruned state is saved straight away. As a result, items that already finished or
        /// whose files no longer exist vanish from the session. Processing resumes here only if
        /// _IsImporting was set before the call, because LoadContent does not set it.
        /// </summary>
        public static void Initialize()
        {
            if(IsInitializing || IsInitialized)
                return;

            LoadContent();
            // RemoveCompletedItems removes items through a blocking Invoke on g_Dispatcher and
            // then saves as well.
            RemoveCompletedItems();
            SaveContent();
            IsInitialized = true;
            IsInitializing = false;

            // Makes a FileNotificationService available to other code through ServiceResolver.
            Components.UI.Services.Interfaces.Services.ServiceResolver.Register<IFileNotificationService>(new FileNotificationService());
            // The callback receives the registered service and adds the DDrive and GFXDrive share
            // directories as watch folders. Each folder has its own try, so a failure on one still
            // lets the other be watched, and the outer try keeps any other failure from leaving
            // the callback.
            Components.UI.Services.Interfaces.Services.ServiceResolver.AddServiceNotifier<IFileNotificationService>(service =>
                                                                                                                        {
                                                                                                                            try
                                                                                                                            {
                                                                                                                                List<string> watchers = new List<string>();
                                                                                                                                List<string> importDirectories = new List<string>();

                                                                                                                                watchers.Add(DirectoryProperties.GetShareDirectory(DirectoryProperties.ShortcutType.DDrive));
                                                                                                                                watchers.Add(DirectoryProperties.GetShareDirectory(DirectoryProperties.ShortcutType.GFXDrive));

                                                                                                                                foreach (string watcher in watchers)
                                                                                                                                {
                                                                                                                                    try
                                                                                                                                    {
                                                                                                                                        string importDir = watcher;
                                                                                                                                        // A missing share directory is created so that
                                                                                                                                        // AddWatchFolder gets a path that exists.
                                                                                                                                        if (!Directory.Exists(importDir))
                                                                                                                                            Directory.CreateDirectory(importDir);

                                                                                                                                        service.AddWatchFolder(importDir);
                                                                                                                                    }
                                                                                                                                    catch { }
                                                                                                                                }
                                                                                                                            }
                                                                                                                            catch { }
                                                                                                                        });

            // On exit, IsExiting is set before saving, so background probing loops stop after
            // their current item and the final save holds the current list.
            SessionHandler.GetSessionHandler().SaveForExit += (sender, e) =>
                                                              {
                                                                  IsExiting = true;
                                                                  SaveContent();
                                                              };

            bool doProcessing = false;
            // The flag is read under the same lock that the Begin and Stop methods write it under.
            lock(ImportSyncContext)
                doProcessing = _IsImporting;

            if(doProcessing)
                Task.Run(() => ProcessingThreadFunction()).ConfigureAwait(false);
        }

        #region Processing Control
        /// <summary>
        /// Shared flag read under ImportSyncContext, so every instance reports the same value.
        /// </summary>
        public bool IsProcessing
        {
            get
            {
                bool val = false;
                lock(ImportSyncContext)
                    val = _IsImporting;
                return val;
            }
        }

        public bool IsFastProcessing
        {
            get
            {
                bool val = false;
                lock(ImportSyncContext)
                    val = _IsFastProcessing;
                return val;
            }
        }

        /// <summary>
        /// Static, so handlers see changes made through any instance. Raised with the calling
        /// instance as sender after the flags change.
        /// </summary>
        public static event EventHandler ImportStateChanged;

        /// <summary>
        /// Writes the shared session element, so every instance saves the same data.
        /// </summary>
        public void Save()
        {
            SaveContent();
        }

        /// <summary>
        /// Turns importing on in single-task mode. The parallel loop runs with one slot on a
        /// lowest-priority background thread, and because the slot count is 1, the transcoder runs
        /// at BelowNormal.
        /// </summary>
        public void BeginProcessing()
        {
            lock(ImportSyncContext)
            {
                _IsImporting = true;
                _IsFastProcessing = false;
            }

            // Written before the thread starts, so the loop reads the new slot count from its
            // first round.
            TotalParallelProcesses = 1;
            new Thread(() => FastProcessingThreadFunction())
                {
                    IsBackground = true,
                    Priority     = ThreadPriority.Lowest,
                    Name         = "Importing: Processing"
                }.Start();

            if(ImportStateChanged != null)
                ImportStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Parallel mode: one slot per logical processor less one, a worker thread at AboveNormal,
        /// and transcoders started at AboveNormal whenever there is more than one slot. If a loop
        /// is already running, the new thread returns at once, and the running loop uses the new
        /// slot count from its next round.
        /// </summary>
        public void BeginFastProcessing()
        {
            lock(ImportSyncContext)
            {
                _IsImporting = true;
                _IsFastProcessing = true;
            }

            TotalParallelProcesses = Math.Max(1, Environment.ProcessorCount - 1);
            new Thread(() => FastProcessingThreadFunction())
                {
                    IsBackground = true,
                    Priority     = ThreadPriority.AboveNormal,
                    Name         = "Importing: Processing"
                }.Start();

            if(ImportStateChanged != null)
                ImportStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clears both flags. Running copies see the cleared flag in their next progress callback
        /// and cancel, running transcodes call Stop, and the loops exit at their next
        /// loop-condition check. When importing was not on, it does nothing, not even raise
        /// ImportStateChanged.
        /// </summary>
        public void StopProcessing()
        {
            if(!IsProcessing)
                return;

            lock(ImportSyncContext)
            {
                _IsImporting = false;
                _IsFastProcessing = false;
            }

            if(ImportStateChanged != null)
                ImportStateChanged(this, EventArgs.Empty);
        } 
        #endregion
        #endregion

        #region Public-Private Methods

        #region Item Collection Management
        /// <summary>
        /// Instance accessor over the static collection, so it can be bound as an ordinary
        /// property.
        /// </summary>
        public ObservableCollection<ImportItem> ImportItemCollection
        {
            get { return _ImportItemCollection; }
        }

        /// <summary>
        /// Fills in media properties and thumbnails for the given items on a pool task, then saves
        /// the session; it does not insert the items into _ImportItemCollection. The enumerable is
        /// walked once per pass, so a lazy sequence is evaluated twice.
        /// </summary>
        public static void AddItems(IEnumerable<ImportItem> items, bool forceSelection = true)
        {
            // Runs on the caller's dispatcher, because item properties are bound to the UI. It
            // copies the reader's flags, frame rate and sizes, and resets the edit-field flags.
            Action<ImportItem, BaseMediaInfoReader> mediaUpdateAction = (importItem, contentReader) =>
            {
                // Read before any reader values are written, so ClipDuration is based on the
                // item's own in and out points.
                double inpoint  = importItem.Inpoint;
                double outpoint = importItem.Outpoint;

                if (contentReader != null)
                {
                    importItem.IsClip       = contentReader.IsClip;
                    importItem.IsProRes     = contentReader.IsProRes;
                    importItem.HasAlpha     = contentReader.HasAlpha;
                    importItem.IsAudio      = contentReader.IsAudio;
                    importItem.IsMov        = contentReader.IsMov;
                    importItem.IsSHQ        = contentReader.IsSHQ;
                    importItem.Framerate    = contentReader.Framerate;

                    // The ClipDuration step below uses the stored points for a clip when the out
                    // point is positive and not before the in point, and the reader's Duration
                    // otherwise. For example, in 10 and out 25 give 15, while out 0 gives
                    // Duration.
                    importItem.FullDuration = contentReader.Duration;
                    importItem.FrameWidth   = contentReader.Width;
                    importItem.FrameHeight  = contentReader.Height;

                    // De-select editing fields
                    importItem.IsTitleFieldSelected     = importItem.IsTitleFieldInEdit
                                                        = importItem.IsCommentFieldSelected
                                                        = importItem.IsCommentFieldInEdit
                                                        = false;

                    // If it is a clip, set duration to inpoints, outpoints as per mxf
                    importItem.ClipDuration = contentReader.IsClip && (outpoint >= inpoint) && (outpoint > 0)
                                ? outpoint - inpoint
                                : contentReader.Duration;
                }
            };

            // Runs on the dispatcher. The item is updated only when the reader produced a
            // thumbnail. CloneCurrentValue gives the item its own copy of the image, and the
            // reader's resources are released in either case.
            Action<ImportItem, MediaContentReader> contentUpdateAction = (importItem, contentReader) =>
            {
                if(contentReader != null)
                {
                    if (contentReader.ThumbnailSource != null)
                    {
                        importItem.FrameHeight = contentReader.Height;
                        importItem.FrameWidth  = contentReader.Width;

                        importItem.Thumbnail = contentReader.ThumbnailSource.CloneCurrentValue();
                    }
                    contentReader.ReleaseResources();
                }
            };


            // Captured on the calling thread before Task.Run, because inside the task
            // Dispatcher.CurrentDispatcher would belong to the pool thread.
            Dispatcher currentDispatcher = Dispatcher.CurrentDispatcher;
            // Two passes: all metadata first, then thumbnails. The second pass skips items based
            // on the IsProRes and IsAudio values that the first pass sets.
            Task.Run(() =>
                     {
                         foreach(ImportItem importItem in items)
                         {
                             BaseMediaInfoReader mReader = null;
                             Type mType = null;
                             // The reader assembly is loaded by path, and the type is looked up
                             // without throwing and ignoring case. Any load failure leaves mType
                             // null, and the item then gets no metadata update.
                             try
                             {
                                 // Load an instance of the dll
                                 mType = Assembly.LoadFrom(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + FileReaderDllName)
                                                 .GetType("Processing.FileReader.Main.CLR.MediaInfoReader",
                                                          false,
                                                          true
                                                 );
                             }
                             catch
                             {
                                 mType = null;
                             }

                             if (mType != null)
                             {
                                 // The reader is built through its constructor that takes the file
                                 // path and a bool, passed here as true.
                                 mReader = (BaseMediaInfoReader) Activator.CreateInstance(mType,
                                                                                          new object[] {importItem.FileLocation, true}
                                 );
                             }

                             if(mReader != null)
                                 currentDispatcher.Invoke(mediaUpdateAction, importItem, mReader);

                             // Checked after each item, so an exit stops probing at the next item
                             // boundary.
                             if (IsExiting)
                             {
                                 break;
                             }
                         }

                         // Build the initial views
                         foreach(ImportItem importItem in items)
                         {
                             // ProRes and audio items get no thumbnail. For every other item, the
                             // frame at Frameposition is rendered and handed to the dispatcher.
                             if(!importItem.IsProRes && !importItem.IsAudio)
                             {
                                 MediaContentReader contentReader = new MediaContentReader(importItem.FileLocation);
                                 contentReader.UpdateCurrentFrame((float) importItem.Frameposition);
                                 contentReader.SetThumbnail(importItem.Frameposition);

                                 currentDispatcher.Invoke(contentUpdateAction, importItem, contentReader);
                             }

                             if (IsExiting)
                             {
                                 break;
                             }
                         }

                         // Saves after both passes, including when an exit cut them short, so the
                         // probed values reach the session.
                         SaveContent();
                     }).ConfigureAwait(false);
        }
        #endregion

        #region Selection Control
        /// <summary>
        /// Clears drop highlights, empties _SelectedItems and clears IsSelected on every item in
        /// the list, not just those in _SelectedItems, so stray flags are reset too. The flags are
        /// cleared outside the lock on a snapshot, and the anchor is dropped.
        /// </summary>
        public static void ClearSelections()
        {
            ResetHighlights();
            List<ImportItem> copySelections = new List<ImportItem>();
            lock(ImportSyncContext)
            {
                copySelections.AddRange(_ImportItemCollection);
                _SelectedItems.Clear();
            }
            copySelections.ForEach(item => item.IsSelected = false);
            LastSelectedItem = null;
        }

        /// <summary>
        /// Makes item the only selection and the new anchor.
        /// </summary>
        public static void SelectItem(ImportItem item)
        {
            ClearSelections();

            lock(ImportSyncContext)
            {
                _SelectedItems.Add(item);
                item.IsSelected  = true;
                LastSelectedItem = item;
            }
        }

        /// <summary>
        /// Handles a click that may extend the selection. With nothing selected, it acts as
        /// SelectItem. Ctrl alone toggles the item without moving the anchor. Shift alone selects
        /// the range from the anchor to the item. Any other modifier combination changes nothing.
        /// </summary>
        public static void MultiselectItem(ImportItem item)
        {
            if(item == null)
                return;

            if(_SelectedItems.Count > 0)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if(item.IsSelected)
                        RemoveItemSelection (item);
                    else
                        ForceItemSelection (item);
                }
                else if(Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    int lastIndex    = 0;
                    int currentIndex = 0;

                    lock(ImportSyncContext)
                    {
                        // With no anchor, the range starts at index 0.
                        lastIndex    = (LastSelectedItem != null) ? _ImportItemCollection.IndexOf(LastSelectedItem) : 0;
                        currentIndex = _ImportItemCollection.IndexOf(item);
                    }

                    // Drop-target bars are cleared before the range changes.
                    ResetHighlights ();

                    // Shift-clicking the anchor itself leaves the selection unchanged.
                    if(lastIndex != currentIndex)
                    { 
                        // Example: with the anchor at 2 and a click at 5 in a list of 8, start is
                        // 2 and end is 5. Items 0 to 1 and 7 down to 6 are deselected, then items
                        // 2 through 5 are selected.
                        int start = Math.Min(lastIndex, currentIndex);
                        int end   = Math.Max(lastIndex, currentIndex);
                        
                        // Deselect elements before start and after end
                        for (int i = 0; i < start; i++)
                            RemoveItemSelection(_ImportItemCollection[i]);

                        for (int i = _ImportItemCollection.Count - 1; i > end; i--)
                            RemoveItemSelection(_ImportItemCollection[i]);

                        // Select the range of items based upon direction
                        if (lastIndex > currentIndex)
                        {
                            // Anchor below the click: items from the click up to the anchor are
                            // added in ascending order, so click 1 with anchor 4 adds 1, 2, 3, 4.
                            // In both branches _SelectedItems starts at the clicked item and ends
                            // at the anchor. LastSelectedItem is left unchanged, so later Shift
                            // clicks keep pivoting on the same anchor.
                            lock(ImportSyncContext)
                            {
                                _SelectedItems.Clear ();
                                for(int i = currentIndex; i <= lastIndex; i++)
                                {
                                    ImportItem rangeMember = _ImportItemCollection[i];
                                    _SelectedItems.Add(rangeMember);
                                    if(rangeMember.IsSelected == false)
                                        rangeMember.IsSelected = true;
                                }
                            }
                        }
                            
                        // Anchor above the click: items are added from the click down to the
                        // anchor, so click 5 with anchor 2 adds 5, 4, 3, 2.
                        if(lastIndex < currentIndex)
                        {
                            lock(ImportSyncContext)
                            {
                                _SelectedItems.Clear();
                                for(int i = currentIndex; i >= lastIndex; i--)
                                {
                                    ImportItem rangeMember = _ImportItemCollection[i];
                                    _SelectedItems.Add(rangeMember);
                                    if(rangeMember.IsSelected == false)
                                        rangeMember.IsSelected = true;
                                }
                            }
                        }
                    }
                }
            }
            else
                SelectItem(item);
        }

        /// <summary>
        /// Replaces the selection with the non-null items given, in order. The last non-null item
        /// becomes the anchor.
        /// </summary>
        public static void ForceSelectedItems(IEnumerable<ImportItem> items)
        {
            ClearSelections();

            lock(ImportSyncContext)
            {
                foreach(ImportItem item in items)
                {
                    if(item != null)
                    {
                        _SelectedItems.Add(item);
                        item.IsSelected = true;
                        LastSelectedItem = item;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selection to the first item. With Shift, the range extends from the anchor to
        /// the first item; with no modifier, only the first item is selected; any other modifier
        /// does nothing. An empty list does nothing.
        /// </summary>
        public static void SelectFirstItem()
        {
            ImportItem firstItem = _ImportItemCollection.FirstOrDefault();
            if(firstItem != null)
            {
                if (Keyboard.Modifiers == ModifierKeys.Shift)
                    MultiselectItem(firstItem);
                else if (Keyboard.Modifiers == ModifierKeys.None)
                    SelectItem(firstItem);
            }
        }

        /// <summary>
        /// Moves the selection edge opposite the anchor one step down. The pivot is the last
        /// selected index when the anchor is the first selected item, and the first selected index
        /// otherwise. With no anchor, the first item is selected only when the last flagged item
        /// sits at index 0 or 1; index 0 also covers the case where nothing is flagged.
        /// </summary>
        public static void SelectNextItem()
        {
            if(LastSelectedItem == null)
            {
                int lastSelectionIndex = GetLastSelectionIndex();
                if(lastSelectionIndex <= 1)
                    SelectFirstItem();
            }
            else
            {
                int first = GetFirstSelectionIndex();
                int last = GetLastSelectionIndex();
                int pivotIndex = _ImportItemCollection.IndexOf(LastSelectedItem);

                // With a single selection, first, last and anchor coincide, so the pivot is the
                // anchor and the item below it is used.
                if(pivotIndex == first)
                    pivotIndex = last;
                else
                    pivotIndex = first;

                // No move when the pivot is already the last item.
                if(pivotIndex < _ImportItemCollection.Count - 1)
                {
                    if (Keyboard.Modifiers == ModifierKeys.None)
                        SelectItem(_ImportItemCollection[pivotIndex + 1]);
                    else if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        // The Shift case where the moving edge sits directly above the anchor, for
                        // example anchor 5 with selection 4 to 5. The next index is the anchor's
                        // own, so the selection collapses to the anchor alone, and the anchor is
                        // restored after the clear.
                        if (pivotIndex + 1 == _ImportItemCollection.IndexOf(LastSelectedItem))
                        {
                            ImportItem prevItem = LastSelectedItem;
                            ClearSelections();
                            MultiselectItem(_ImportItemCollection[pivotIndex + 1]);
                            LastSelectedItem = prevItem;
                        }
                        else
                            MultiselectItem(_ImportItemCollection[pivotIndex + 1]);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of SelectNextItem, moving one step up. The same pivot rule, first-item fallback
        /// and collapse onto the anchor apply, with index - 1.
        /// </summary>
        public static void SelectPreviousItem()
        {
            if(LastSelectedItem == null)
            {
                int lastSelectionIndex = GetLastSelectionIndex();
                if(lastSelectionIndex <= 1)
                    SelectFirstItem();
            }
            else
            {
                int first = GetFirstSelectionIndex ();
                int last = GetLastSelectionIndex ();
                int pivotIndex = _ImportItemCollection.IndexOf(LastSelectedItem);

                if (pivotIndex == first)
                    pivotIndex = last;
                else
                    pivotIndex = first;

                // No move when the pivot is already the first item.
                if(pivotIndex > 0)
                {
                    if (Keyboard.Modifiers == ModifierKeys.None)
                        SelectItem(_ImportItemCollection[pivotIndex - 1]);
                    else if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        // Example: with anchor 4 and selection 4 to 5, the pivot is 5 and the
                        // previous index 4 is the anchor, so the selection shrinks back to item 4
                        // alone.
                        if(pivotIndex - 1 == _ImportItemCollection.IndexOf (LastSelectedItem))
                        {
                            ImportItem prevItem = LastSelectedItem;
                            ClearSelections();
                            MultiselectItem(_ImportItemCollection[pivotIndex - 1]);
                            LastSelectedItem = prevItem;
                        }
                        else
                            MultiselectItem (_ImportItemCollection[pivotIndex - 1]);
                    }
                }
            }
        }

        /// <summary>
        /// Works from the IsSelected flags, not _SelectedItems. It returns 0 both when nothing is
        /// flagged and when the last flagged item is at index 0, so callers cannot tell these cases
        /// apart.
        /// </summary>
        private static int GetLastSelectionIndex()
        {
            int index = 0;
            ImportItem lastSelection = _ImportItemCollection.Where(item => item.IsSelected).LastOrDefault();
            if(lastSelection != null)
                index = _ImportItemCollection.IndexOf(lastSelection);
            return index;
        }

        /// <summary>
        /// Same rule for the first flagged item; returns 0 when none is flagged.
        /// </summary>
        private static int GetFirstSelectionIndex()
        {
            int index = 0;
            ImportItem firstSelection = _ImportItemCollection.Where(item => item.IsSelected).FirstOrDefault();
            if(firstSelection != null)
                index = _ImportItemCollection.IndexOf(firstSelection);
            return index;
        }

        /// <summary>
        /// Moves the selection to the last item, mirroring SelectFirstItem.
        /// </summary>
        public static void SelectLastItem()
        {
            ImportItem lastItem = _ImportItemCollection.LastOrDefault();
            if(lastItem != null)
            {
                if (Keyboard.Modifiers == ModifierKeys.Shift)
                    MultiselectItem(lastItem);
                else if (Keyboard.Modifiers == ModifierKeys.None)
                    SelectItem(lastItem);
            }
        }

        public static ImportItem GetLastSelectedItem()
        {
            return LastSelectedItem;
        }

        /// <summary>
        /// Sets the anchor directly without touching the selection.
        /// </summary>
        public static void SetLastSelectedItem(ImportItem item)
        {
            LastSelectedItem = item;
        }

        /// <summary>
        /// Deselects everything in _SelectedItems while leaving the items in the list. The list is
        /// copied and cleared under the lock first, so RemoveItemSelection then only clears each
        /// IsSelected flag. It resets the anchor to null when the anchor was among the removed
        /// items.
        /// </summary>
        public static void RemoveSelections()
        {
            List<ImportItem> copySelections = new List<ImportItem>();
            lock(ImportSyncContext)
            {
                copySelections.AddRange(_SelectedItems);
                _SelectedItems.Clear();
            }
            copySelections.ForEach(item => RemoveItemSelection(item));
        } 

        /// <summary>
        /// Returns a copy, so callers can iterate while the selection changes.
        /// </summary>
        public static IEnumerable<ImportItem> GetSelectedItems()
        {
            List<ImportItem> selectedItems = new List<ImportItem>();
            lock(ImportSyncContext)
                selectedItems.AddRange(_SelectedItems);
            return selectedItems;
        }
        #endregion

        #region Session
        /// <summary>
        /// Restores state from the ImportConfigurationItems session element and does nothing when
        /// that element is absent. Bin flags are restored by matching each saved location against a
        /// bin ID; a saved location with no matching bin is ignored. An item is restored only when
        /// its file still exists, and a background thread then reprobes every restored item the way
        /// AddItems does.
        /// </summary>
        private static void LoadContent()
        {
            XElement session = SessionHandler.GetSessionHandler().GetXmlElement("ImportConfigurationItems");
            if (session != null)
            {
                if (session.HasAttribute("ImportClipsToLocations"))
                    AllowImportClipToLocations = session.GetValueFromAttribute<bool>("ImportClipsToLocations");

                if (session.HasAttribute("ImportStillsToLocations"))
                    AllowImportStillToLocations = session.GetValueFromAttribute<bool>("ImportStillsToLocations");

                if (session.HasElement("clipbins"))
                {
                    XElement clipBins = session.Element("clipbins");
                    IEnumerable<XElement> drills = clipBins?.Elements("bin");
                    if (drills != null)
                    {
                        foreach (XElement drill in drills)
                        {
                            string location = string.Empty;
                            if (drill.TryGetValueFromAttribute("location", out location) && !string.IsNullOrEmpty(location))
                            {
                                lock (ImportSyncContext)
                                {
                                    // The lookup goes through the read-only wrapper over the same
                                    // bins, so setting IsSelected changes _AvailableClipBins.
                                    var bin = AvailableClipBins.FirstOrDefault(item => item.ID == location);
                                    if (bin != null)
                                        bin.IsSelected = true;
                                }
                            }
                        }
                    }
                }

                if (session.HasElement("stillbins"))
                {
                    XElement stillBins = session.Element("stillbins");
                    IEnumerable<XElement> drills = stillBins?.Elements("bin");
                    if (drills != null)
                    {
                        foreach (XElement drill in drills)
                        {
                            string location = string.Empty;
                            if (drill.TryGetValueFromAttribute("location", out location) && !string.IsNullOrEmpty(location))
                            {
                                lock (ImportSyncContext)
                                {
                                    var bin = AvailableStillBins.FirstOrDefault(item => item.ID == location);
                                    if (bin != null)
                                        bin.IsSelected = true;
                                }
                            }
                        }
                    }
                }
                // Items are read from direct children named item, and each is rebuilt through
                // ImportItem.Create.
                IEnumerable<XElement> ImportElements = session.Elements("item");
                List<XElement> importElements = ImportElements.ToList();

                if (importElements.Any())
                {
                    //Import Items
                    foreach (XElement serializedItem in importElements)
                    {
                        XElement importXml = serializedItem;
                        if (importXml == null)
                            continue;

                        ImportItem importItem = ImportItem.Create(importXml);
                        // Items whose file no longer exists are dropped here, and the save that
                        // Initialize makes straight afterwards removes them from the session too.
                        if ((importItem != null) && !string.IsNullOrEmpty(importItem.FileLocation) && File.Exists(importItem.FileLocation))
                        {
                            lock(ImportSyncContext)
                               _ImportItemCollection.Add(importItem);
                        }
                    }

                    // Captured here so the background thread below can pass updates to the thread
                    // that called Initialize.
                    Dispatcher currentDispatcher = Dispatcher.CurrentDispatcher;
                    // Same update as in AddItems, except that IsAudio, IsMov and IsSHQ are not
                    // copied from the reader; those keep the values ImportItem.Create restored.
                    Action<ImportItem, BaseMediaInfoReader> mediaUpdateAction = (importItem, contentReader) =>
                        {
                            double inpoint  = importItem.Inpoint;
                            double outpoint = importItem.Outpoint;
                            if (contentReader != null)
                            {
                                importItem.IsClip       = contentReader.IsClip;
                                importItem.Framerate    = contentReader.Framerate;
                                importItem.IsProRes     = contentReader.IsProRes;
                                importItem.HasAlpha     = contentReader.HasAlpha;

                                importItem.FrameWidth   = contentReader.Width;
                                importItem.FrameHeight  = contentReader.Height;
                                importItem.FullDuration = contentReader.Duration;

                                // De-select editing fields
                                importItem.IsTitleFieldSelected     = importItem.IsTitleFieldInEdit
                                                                    = importItem.IsCommentFieldSelected
                                                                    = importItem.IsCommentFieldInEdit
                                                                    = false;

                                // If it is a clip, set duration to inpoints, outpoints as per mxf
                                importItem.ClipDuration = contentReader.IsClip && (outpoint >= inpoint) && (outpoint > 0)
                                                        ? outpoint - inpoint
                                                        : contentReader.Duration;
                            }
                        };

                    // Same thumbnail update as in AddItems.
                    Action<ImportItem, MediaContentReader> contentUpdateAction = (importItem, contentReader) =>
                        {
                            if (contentReader != null)
                            {
                                if (contentReader.ThumbnailSource != null)
                                {
                                    importItem.FrameHeight = contentReader.Height;
                                    importItem.FrameWidth = contentReader.Width;

                                    importItem.Thumbnail = contentReader.ThumbnailSource.CloneCurrentValue();
                                }
                                contentReader.ReleaseResources();
                            }
                        };

                    // A background thread, so probing does not keep the process alive at exit. It
                    // copies the list under the lock and walks the copy, so items added or removed
                    // in the meantime do not disturb the walk.
                    new Thread(() =>
                                    {
                                        List<ImportItem> items = new List<ImportItem>();
                                        lock (ImportSyncContext)
                                        {
                                            items.AddRange(_ImportItemCollection);
                                        }

                                        foreach (ImportItem importItem in items)
                                        {
                                            BaseMediaInfoReader mReader = null;
                                            Type mType = null;
                                            try
                                            {
                                                // Load an instance of the dll
                                                mType = Assembly.LoadFrom(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + FileReaderDllName)
                                                                .GetType("Processing.FileReader.Main.CLR.MediaInfoReader",
                                                                         false,
                                                                         true
                                                                );
                                            }
                                            catch
                                            {
                                                mType = null;
                                            }

                                            if (mType != null)
                                            {
                                                mReader = (BaseMediaInfoReader)Activator.CreateInstance(mType,
                                                                                                        new object[] { importItem.FileLocation, true }
                                                );
                                            }

                                            if(mReader != null)
                                                currentDispatcher.Invoke(mediaUpdateAction, importItem, mReader);

                                            if (IsExiting)
                                            {
                                                break;
                                            }
                                        }

                                        // Build the initial views
                                        foreach (ImportItem importItem in items)
                                        {
                                            // Only ProRes items are skipped for thumbnails here;
                                            // audio items are not excluded as they are in
                                            // AddItems.
                                            if (!importItem.IsProRes)
                                            {
                                                MediaContentReader contentReader = new MediaContentReader(importItem.FileLocation);
                                                contentReader.UpdateCurrentFrame ((float) importItem.Frameposition);
                                                contentReader.SetThumbnail(importItem.Frameposition);

                                                currentDispatcher.Invoke(contentUpdateAction, importItem, contentReader);
                                            }

                                            if (IsExiting)
                                            {
                                                break;
                                            }
                                        }

                                        // Saves the probed values once both passes end or an exit
                                        // cuts them short.
                                        SaveContent();
                                    }){IsBackground = true}.Start();
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole ImportConfigurationItems element from memory and hands it to the
        /// session handler, so each call replaces what was saved before. The flags are written in
        /// lower case, as true or false. It is called from the UI thread and from worker threads
        /// alike, and it takes ImportSyncContext itself.
        /// </summary>
        private static void SaveContent()
        {
            XElement  session = new XElement("ImportConfigurationItems",
                                             new XAttribute("ImportClipsToLocations", AllowImportClipToLocations.ToString().ToLower()),
                                             new XAttribute("ImportStillsToLocations", AllowImportStillToLocations.ToString().ToLower())
                                            );
            
            lock(ImportSyncContext)
            {
                // A bin list element is written only when bins exist, and LoadContent checks for
                // the element before reading it. Inside it, only selected bins appear, each
                // identified by its ID in the location attribute.
                if (_AvailableClipBins.Count > 0)
                {
                    XElement clipBins = new XElement("clipbins");
                    foreach(ImportBin bin in _AvailableClipBins)
                    {
                        if(bin.IsSelected)
                            clipBins.Add (new XElement("bin", new XAttribute("location", bin.ID)));
                    }
                    session.Add(clipBins);
                }

                if (_AvailableStillBins.Count > 0)
                {
                    XElement stillBins = new XElement("stillbins");
                    foreach(ImportBin bin in _AvailableStillBins)
                    {
                        if (bin.IsSelected)
                            stillBins.Add(new XElement("bin", new XAttribute("location", bin.ID)));
                    }
                    session.Add(stillBins);
                }
            } 
            
            
            // The list is snapshotted under the lock and serialised outside it, so serialising
            // items does not hold the lock.
            List<ImportItem> items = new List<ImportItem>();
            lock(ImportSyncContext)
                items.AddRange(_ImportItemCollection);
            
            foreach (ImportItem item in items)
                session.Add(item.Serialize());

            // The element is passed to SetXmlElement together with true as its second argument.
            SessionHandler.GetSessionHandler().SetXmlElement(session, true);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Clears one item's selection. If that item was the anchor, the anchor falls back to the
        /// last item still in _SelectedItems, or to null.
        /// </summary>
        private static void RemoveItemSelection(ImportItem item)
        {
            lock(ImportSyncContext)
            {
                // Remove from selected collection
                _SelectedItems.Remove(item);
                item.IsSelected = false;

                // Reconfigure last item
                if(LastSelectedItem == item)
                    LastSelectedItem = _SelectedItems.LastOrDefault();
            }
        }

        /// <summary>
        /// Adds an item to the selection without changing the anchor. An item already present is
        /// left alone, so no duplicates form.
        /// </summary>
        private static void ForceItemSelection(ImportItem item)
        {
            lock(ImportSyncContext)
            {
                // Add to selected collection
                if(!_SelectedItems.Contains(item))
                {
                    _SelectedItems.Add(item);
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Removes items in the Completed state from the list. Their selection is cleared first, so
        /// no finished item stays in _SelectedItems. The removal itself runs through a blocking
        /// Invoke on g_Dispatcher, followed by a save, so a worker that calls this waits until the
        /// dispatcher thread has done it.
        /// </summary>
        private static void RemoveCompletedItems()
        {
            // Cache items to remove
            List<ImportItem> items = new List<ImportItem>();
            lock(ImportSyncContext)
            {
                items.AddRange(_ImportItemCollection.Where(item => item.State == ImportProcessingState.Completed));
            }

            items.ForEach(item =>
                          {
                              _SelectedItems.Remove(item);
                              item.IsSelected = false;

                              if(LastSelectedItem == item)
                                  LastSelectedItem = _SelectedItems.LastOrDefault();
                          });

            //Remove item from collection externally
            if (items.Count > 0)
            {
                g_Dispatcher.Invoke(() => 
                                    {
                                        foreach (var item in items)
                                        {
                                            lock(ImportSyncContext)
                                            {
                                                _ImportItemCollection.Remove(item);
                                            }
                                        }
                                        SaveContent();
                                    });
            }
        }


        /// <summary>
        /// Sequential worker started by Initialize. Each round takes the first item that is not
        /// Completed, Stopped or Processing, copies or transcodes it, prunes finished items and
        /// triggers bin shortcuts. It ends when no such item remains or importing is switched off,
        /// and a Stopped item is not picked again.
        /// </summary>
        private static void ProcessingThreadFunction()
        {
            if(IsThreadProcessRunning)
                return;

            // The shortcuts object is needed by the shortcut consumer once items finish.
            if(gShortcuts == null)
                gShortcuts = Shortcuts.GetShortcuts();

            Stopwatch timer = new Stopwatch();
            long freq = Stopwatch.Frequency;

            WriteToLog("Starting Sequential Importer", 0);
            timer.Start();
            IsThreadProcessRunning = true;

            ImportItem nextItem     = null;
            DirectoryProperties.ShortcutType stillType = DirectoryProperties.ShortcutType.GFXDrive;
            DirectoryProperties.ShortcutType clipType = DirectoryProperties.ShortcutType.DDrive;

            do
            {
                lock(ImportSyncContext)
                    nextItem = _ImportItemCollection.Where(item => item.State != ImportProcessingState.Completed && (item.State != ImportProcessingState.Stopped) && (item.State != ImportProcessingState.Processing)).FirstOrDefault();

                if((nextItem != null) && _IsImporting)
                {
                    var importItem = nextItem;
                    // Reset each round, because the copy branch may have set it to AudioDrive for
                    // the previous item.
                    clipType       = DirectoryProperties.ShortcutType.DDrive;

                    WriteToLog(String.Format("Starting item '{0}'", importItem.Title), (float) timer.ElapsedTicks / (float) freq);

                    // Elements that only need to be copied over
                    if ((importItem.IsSHQ && !importItem.ClipAsStill) || importItem.IsAudio)
                    {
                        // Copy path, used for SHQ files not imported as stills and for audio.
                        // Audio goes to the AudioDrive import directory and everything else to
                        // DDrive. For SHQ files, the copy reports 0 to 50 and the preview fills
                        // the other half: preview progress 40 maps to 50 + 40 / 2 = 70.
                        try
                        {
                            clipType = (importItem.IsAudio) ? DirectoryProperties.ShortcutType.AudioDrive : DirectoryProperties.ShortcutType.DDrive;
                            // The directory and file name are joined by plain formatting, so the
                            // separator has to come from the import directory string.
                            string exportLocation = Path.GetFullPath(String.Format("{0}{1}", DirectoryProperties.GetImportDirectory(clipType), Path.GetFileName(importItem.FileLocation)));
                            // Picks a free name such as name (1).ext when the base name is taken,
                            // and reserves it with an empty file.
                            exportLocation = CreateAutoIncrementedFile(exportLocation);

                            PerformFileCopy(importItem.FileLocation, exportLocation, importItem, importItem.IsSHQ);
                            // The preview is skipped when the copy ended in Stopped.
                            if ((importItem.State != ImportProcessingState.Stopped) && importItem.IsSHQ)
                            {
                                Transcoder transcoder = new Transcoder(false);
                                transcoder.CreatePreview(exportLocation, progress => importItem.Progress = 50.0 + (progress / 2.0), ProcessPriorityClass.BelowNormal);
                            }
                        }
                        catch
                        {
                            // Any exception marks the item Stopped, unless the copy had already
                            // completed, for example when only the preview failed.
                            if (importItem.State != ImportProcessingState.Completed)
                                importItem.State = ImportProcessingState.Stopped;
                        }
                    }
                    // Otherwise we need to convert the file
                    else
                    {
                        // Output format: a clip kept as a clip becomes avi when it has alpha and
                        // mov otherwise; stills and clips imported as stills become png. For
                        // example, a clip with HasAlpha set and ClipAsStill false gives avi.
                        string extension = (importItem.IsClip && !importItem.ClipAsStill)
                                            ? ((importItem.HasAlpha) ? "avi" : "mov")
                                            : "png";

                        // The directory depends on IsClip alone, so a clip imported as a still
                        // lands in the clip directory as a png.
                        string exportLocation = Path.GetFullPath(String.Format("{0}{1}.{2}",
                                                                          DirectoryProperties.GetImportDirectory(importItem.IsClip ? clipType : stillType),
                                                                          Path.GetFileNameWithoutExtension(importItem.FileLocation),
                                                                          extension
                                                                         )
                                                            );

                        exportLocation = CreateAutoIncrementedFile(exportLocation);

                        // When the target path resolves to the source file, compared
                        // case-insensitively, the item is marked complete without transcoding.
                        if(importItem.FileLocation.ToLower() == exportLocation.ToLower())
                        {
                            importItem.Progress = 100;
                            importItem.State = ImportProcessingState.Completed;
                        }
                        else
                            PerformTranscoding(importItem.FileLocation, exportLocation, importItem, ProcessPriorityClass.BelowNormal);
                    }

                    // Finished items leave the list after each item, before the shortcuts are
                    // triggered. importItem stays usable here because this method still holds the
                    // reference.
                    RemoveCompletedItems();
                    WriteToLog(String.Format("Finshed item '{0}'", importItem.Title), (float) timer.ElapsedTicks / (float) freq);

                    // When clip import to locations is on, a clip goes to every selected clip bin.
                    // Otherwise, when still import is on, every selected still bin gets the item.
                    // Each trigger carries the item's ImportLocation.
                    var shouldAdd = importItem.IsClip;
                    var importLocation = importItem.ImportLocation;

                    if (shouldAdd && AllowImportClipToLocations)
                    {
                        foreach(ImportBin bin in _AvailableClipBins)
                        {
                            if(bin.IsSelected)
                            {
                                // Both bin lists use the same shortcut pattern, the bin ID
                                // followed by _add_clips; a bin with ID Main gives Main_add_clips.
                                string shortcutName = String.Format("{0}_add_clips", bin.ID);
                                ShortcutEventArgs eventArgs = new ShortcutEventArgs(shortcutName, importItem.ImportLocation);
                                TriggerShortcut(shortcutName, eventArgs);
                            }
                        }
                    }
                    else if (AllowImportStillToLocations)
                    {
                        foreach (ImportBin bin in _AvailableStillBins)
                        {
                            if (bin.IsSelected)
                            {
                                string shortcutName = String.Format("{0}_add_clips", bin.ID);
                                ShortcutEventArgs eventArgs = new ShortcutEventArgs(shortcutName, importItem.ImportLocation);
                                TriggerShortcut(shortcutName, eventArgs);
                            }
                        }
                    }
                }
            }
            while(_IsImporting && nextItem != null);

            // Cleared so that a later Begin call can start a new loop.
            IsThreadProcessRunning = false;
            float time = (float)timer.ElapsedTicks / (float)freq;
            WriteToLog(String.Format("Finished Sequential Processing in {0:0.00} seconds", time), time);
            timer.Stop();
        }

        /// <summary>
        /// Parallel worker used by both Begin methods. Each round it collects pending items, starts
        /// tasks until TotalParallelProcesses are running, and waits for any task to finish. It
        /// then drops entries whose item is no longer Processing, which frees their slots. It
        /// repeats while importing stays on, and leaves early when nothing is running.
        /// </summary>
        private static void FastProcessingThreadFunction()
        {
            if(IsThreadProcessRunning)
                return;

            if(gShortcuts == null)
                gShortcuts = Shortcuts.GetShortcuts();

            Stopwatch timer = new Stopwatch();
            long freq = Stopwatch.Frequency;

            WriteToLog("Starting Parallel Importer", 0);
            timer.Start();
            IsThreadProcessRunning = true;

            // InProcessingList feeds WaitAny. workList pairs each running task with its item, so
            // the item's state decides when a slot frees. processList collects candidates across
            // rounds.
            List<Task> InProcessingList = new List<Task>();
            List<ImportItem> processList = new List<ImportItem>();
            List<KeyValuePair<ImportItem, Task>> workList = new List<KeyValuePair<ImportItem, Task>>();

            do
            {
                lock(ImportSyncContext)
                {
                    // Count before this round's additions, used for the log message.
                    int processStart = processList.Count;
                    foreach(ImportItem item in _ImportItemCollection)
                    {
                        // Skip items that are completed, stopped or already processing
                        if((item.State == ImportProcessingState.Completed) || (item.State == ImportProcessingState.Stopped) || (item.State == ImportProcessingState.Processing))
                            continue;

                        // Items carried over from earlier rounds are not added twice.
                        if(!processList.Contains(item))
                            processList.Add(item);
                    }
                    WriteToLog(String.Format("Build Parallel {0} Tasks", processList.Count - processStart), (float)timer.ElapsedTicks / (float) freq);
                }

                foreach (ImportItem processItem in processList)
                {
                    // Slot limit: with 3 slots and 3 running tasks, no new task starts this round.
                    if (workList.Count >= TotalParallelProcesses)
                        break;

                    // Skips an item that an earlier round already started.
                    if(processItem.State == ImportProcessingState.Processing)
                        continue;
                    // Marked on this thread before the task starts, so later rounds skip the item
                    // both here and when scanning the collection.
                    processItem.State = ImportProcessingState.Processing;

                    // Built once and kept in the static field for later runs.
                    if(ImportAction == null)
                    {
                        ImportAction = (item) =>
                                       {
                                           item.IsProcessing = true;
                                           WriteToLog(String.Format("Starting item '{0}'", item.Title), (float)timer.ElapsedTicks / (float) freq);

                                           // Elements that only need to be copied over
                                           if ((item.IsSHQ && !item.ClipAsStill) || item.IsAudio)
                                           {
                                               try
                                               {
                                                   DirectoryProperties.ShortcutType clipType = (item.IsAudio) ? DirectoryProperties.ShortcutType.AudioDrive : DirectoryProperties.ShortcutType.DDrive;
                                                   string exportLocation = Path.GetFullPath(String.Format("{0}{1}", DirectoryProperties.GetImportDirectory(clipType), Path.GetFileName(item.FileLocation)));
                                                   exportLocation = CreateAutoIncrementedFile(exportLocation);

                                                   PerformFileCopy(item.FileLocation, exportLocation, item, item.IsSHQ);
                                                   if ((item.State != ImportProcessingState.Stopped) && item.IsSHQ)
                                                   {
                                                       Transcoder transcoder = new Transcoder(false);
                                                       transcoder.CreatePreview(exportLocation, progress => item.Progress = 50.0 + (progress / 2.0), ProcessPriorityClass.BelowNormal);
                                                   }
                                               }
                                               catch
                                               {
                                                   if (item.State != ImportProcessingState.Completed)
                                                       item.State = ImportProcessingState.Stopped;
                                                   // On failure, IsProcessing is cleared here; on
                                                   // success, PerformFileCopy clears it.
                                                   item.IsProcessing = false;
                                               }

                                               // Unlike the sequential loop, shortcuts fire only
                                               // for completed items, and still bins only receive
                                               // non-clips.
                                               if (item.State == ImportProcessingState.Completed)
                                               {
                                                   var shouldAdd = item.IsClip;
                                                   var importLocation = item.ImportLocation;

                                                   if (shouldAdd && AllowImportClipToLocations)
                                                   {
                                                       foreach (ImportBin bin in _AvailableClipBins)
                                                       {
                                                           if (bin.IsSelected)
                                                           {
                                                               string shortcutName = String.Format("{0}_add_clips", bin.ID);
                                                               ShortcutEventArgs eventArgs = new ShortcutEventArgs(shortcutName, item.ImportLocation);
                                                               TriggerShortcut(shortcutName, eventArgs);
                                                           }
                                                       }
                                                   }
                                                   else if (!shouldAdd && AllowImportStillToLocations)
                                                   {
                                                       foreach (ImportBin bin in _AvailableStillBins)
                                                       {
                                                           if (bin.IsSelected)
                                                           {
                                                               string shortcutName = String.Format("{0}_add_clips", bin.ID);
                                                               ShortcutEventArgs eventArgs = new ShortcutEventArgs(shortcutName, item.ImportLocation);
                                                               TriggerShortcut(shortcutName, eventArgs);
                                                           }
                                                       }
                                                   }
                                               }

                                               // Runs on the task thread; RemoveCompletedItems
                                               // makes it wait for the dispatcher thread to remove
                                               // the item.
                                               RemoveCompletedItems();

                                               WriteToLog(String.Format("Finshed item '{0}'", item.Title), (float)timer.ElapsedTicks / (float) freq);
                                           }
                                           else
                                           {
                                               DirectoryProperties.ShortcutType stillType = DirectoryProperties.ShortcutType.GFXDrive;
                                               DirectoryProperties.ShortcutType clipType = DirectoryProperties.ShortcutType.DDrive;

                                               string extension = (item.IsClip && !item.ClipAsStill)
                                                                   ? ((item.HasAlpha) ? "avi" : "mov")
                                                                   : "png";

                                               string exportLocation = Path.GetFullPath(String.Format("{0}{1}.{2}",
                                                                                                       DirectoryProperties.GetImportDirectory(item.IsClip ? clipType : stillType),
                                                                                                       Path.GetFileNameWithoutExtension(item.FileLocation),
                                                                                                       extension
                                                                                                      )
                                                                                          );

                                               exportLocation = CreateAutoIncrementedFile(exportLocation);

                                               // Same source-equals-target check as in the
                                               // sequential loop. Otherwise the transcoder priority
                                               // is BelowNormal with one slot and AboveNormal with
                                               // more, so a run with 7 slots transcodes at
                                               // AboveNormal.
                                               if(item.FileLocation.ToLower() == exportLocation.ToLower())
                                               {
                                                   item.Progress = 100;
                                                   item.State = ImportProcessingState.Completed;
                                               }
                                               else
                                                   PerformTranscoding(item.FileLocation, exportLocation, item, (TotalParallelProcesses == 1) ? ProcessPriorityClass.BelowNormal : ProcessPriorityClass.AboveNormal);

                                               // Completed transcodes trigger bin shortcuts by the
                                               // same rule as the copy path.
                                               if (item.State == ImportProcessingState.Completed)
                                               {
                                                   var shouldAdd = item.IsClip;
                                                   var importLocation = item.ImportLocation;

                                                   if (shouldAdd && AllowImportClipToLocations)
                                                   {
                                                       foreach (ImportBin bin in _AvailableClipBins)
                                                       {
                                                           if (bin.IsSelected)
                                                           {
                                                               string shortcutName = String.Format("{0}_add_clips", bin.ID);
                                                               ShortcutEventArgs eventArgs = new ShortcutEventArgs(shortcutName, item.ImportLocation);
                                                               TriggerShortcut(shortcutName, eventArgs);
                                                           }
                                                       }
                                                   }
                                                   else if (!shouldAdd && AllowImportStillToLocations)
                                                   {
                                                       foreach (ImportBin bin in _AvailableStillBins)
                                                       {
                                                           if (bin.IsSelected)
                                                           {
                                                               string shortcutName = String.Format("{0}_add_clips", bin.ID);
                                                               ShortcutEventArgs eventArgs = new ShortcutEventArgs(shortcutName, item.ImportLocation);
                                                               TriggerShortcut(shortcutName, eventArgs);
                                                           }
                                                       }
                                                   }
                                               }

                                               RemoveCompletedItems();

                                               WriteToLog(String.Format("Finshed item '{0}'", item.Title), (float)timer.ElapsedTicks / (float) freq);
                                           }
                                       };
                    }

                    // LongRunning asks the default scheduler for a dedicated thread, since each
                    // job blocks for a whole copy or transcode. The foreach variable is fresh on
                    // each iteration in C# 5 and later, so each task gets its own item.
                    Task transferTask = Task.Factory.StartNew(() => ImportAction(processItem),
                                                               CancellationToken.None,
                                                               TaskCreationOptions.LongRunning,
                                                               TaskScheduler.Default
                                                              );

                    InProcessingList.Add(transferTask);
                    workList.Add(new KeyValuePair<ImportItem, Task>(processItem, transferTask));
                }

                // With nothing running and nothing started, the queue is empty, so the loop ends
                // even while importing stays on.
                if(InProcessingList.Count == 0)
                    break;

                // Blocks until at least one task ends; tasks that have already finished make it
                // return at once.
                Task.WaitAny(InProcessingList.ToArray());
                // Walks backwards so that RemoveAt leaves the indices still to be visited
                // unchanged. A slot is freed when the item's state leaves Processing, not when the
                // task itself ends.
                for(int i = workList.Count - 1; i >= 0; i--)
                {
                    ImportItem item = workList[i].Key;
                    Task task = workList[i].Value;

                    if (item.State != ImportProcessingState.Processing)
                    {
                        InProcessingList.Remove(task);
                        processList.Remove(item);
                        workList.RemoveAt(i);
                    }
                }
            }
            while(_IsImporting);

            // Cleared so that the next Begin call can start a loop; tasks still running are not
            // awaited.
            IsThreadProcessRunning = false;
            float time = (float)timer.ElapsedTicks / (float)freq;
            WriteToLog(String.Format("Finished Parallel Processing in {0:0.00} seconds", time), time);
            timer.Stop();
        }

        /// <summary>
        /// Copies item.FileLocation to exportLocation with Robocopy and blocks until its completion
        /// event. Any existing file at the target is deleted first, including the placeholder that
        /// CreateAutoIncrementedFile made. With multipleSteps, the copy fills only the first half
        /// of the progress.
        /// </summary>
        private static void PerformFileCopy(string inputFileLocation, string exportLocation, ImportItem importItem, bool multipleSteps = false)
        {
            ImportItem item = importItem;
            if (File.Exists(exportLocation))
                File.Delete(exportLocation);

            //Setup
            ManualResetEvent       resetEvent = new ManualResetEvent(false);
            Robocopy fileCopy  = new Robocopy();
            bool                   halfProgress = multipleSteps;
            Stopwatch              timer        = new Stopwatch();
            long                   freq         = Stopwatch.Frequency;
            // Zero at this point because the stopwatch has not started. Progress then updates at
            // most once every 0.167 seconds, about six times a second.
            float                  lastUpdate   = (float)timer.ElapsedTicks;                       

            //attach handlers
            fileCopy.CopyProgress += (sender, args) =>
            {
                // Setting pbCancel to 1 makes the copier abort once importing has been switched
                // off.
                if(!_IsImporting)
                    fileCopy.pbCancel = 1;
                else if((((float)timer.ElapsedTicks / (float)freq) >= (lastUpdate + 0.167f)))
                {
                    // Example: 60 percent copied with multipleSteps gives progress 30.
                    item.Progress = (double) args.percentage * ((halfProgress) ? 0.5f : 1);
                    lastUpdate = (float)timer.ElapsedTicks / (float)freq;
                }
            };

            fileCopy.FileCopyCompleted += (sender, args) =>
            {
                // The flag tells a user stop apart from a copy failure. If importing is still on,
                // the copy failed, so the item becomes Stopped and an alert is posted. If
                // importing is off, the item becomes PendingRemoval and the partial target is
                // deleted, ignoring errors.
                if(!_IsImporting || !args.Successful)
                {
                    item.Progress      = 0;
                    item.State         = (_IsImporting) ? ImportProcessingState.Stopped : ImportProcessingState.PendingRemoval;

                    if(item.State == ImportProcessingState.PendingRemoval)
                    {
                        try
                        {
                            File.Delete(exportLocation);
                        }
                        catch
                        { }
                    }
                    else
                        NotificationSystem.Instance.AddMessage("Unable to copy file to target location", PriorityLevel.Alert);
                }
                else
                {
                    // On success, progress is 100, or 50 when a second step follows, and the item
                    // records where the file went.
                    item.Progress      = 100 * ((halfProgress) ? 0.5f : 1);
                    item.State         = ImportProcessingState.Completed;
                    item.IsProcessing  = false;
                    item.ImportLocation = exportLocation;
                }
                
                // Releases the WaitOne below.
                resetEvent.Set();
           };

            timer.Start();
            fileCopy.CopyFile(item.FileLocation, exportLocation);
            // Holds the calling worker until FileCopyCompleted has run, so callers see the final
            // state when this returns.
            resetEvent.WaitOne();
            timer.Stop();
        }


        /// <summary>
        /// Runs the transcoder from the item's file to exportLocation and sets the final state from
        /// its result. Both paths are quoted in the argument string, the transcoder is built with
        /// the item's ProRes flag, and non-SHQ clips get the -pipe_reader argument. Progress is
        /// throttled as in the copy, and each progress callback stops the transcoder once importing
        /// is switched off.
        /// </summary>
        private static void PerformTranscoding(string inputFileLocation, string exportLocation, ImportItem importItem, ProcessPriorityClass priority = ProcessPriorityClass.BelowNormal)
        {
            ImportItem item = importItem;
            Transcoder transcoder = new Transcoder(item.IsProRes);

            // Setup the transcode
            string args = string.Format("\"{0}\" \"{1}\"", item.FileLocation, exportLocation);
            item.IsProcessing = true;
            if (!importItem.IsSHQ && importItem.IsClip)
                args += " -pipe_reader";

            //Setup
            Stopwatch   timer        = new Stopwatch();
            long        freq         = Stopwatch.Frequency;
            float       lastUpdate   = timer.ElapsedTicks;

            timer.Start();
            // Start receives the argument string, the progress callback and the priority, and its
            // bool result decides between success and failure below.
            bool state = transcoder.Start(args, progress =>
                                                {
                                                    if(((float)timer.ElapsedTicks / (float)freq) >= (lastUpdate + 0.167f))
                                                    {
                                                        item.Progress = progress;
                                                        lastUpdate = (float)timer.ElapsedTicks / (float)freq;
                                                    }

                                                    if(!_IsImporting)
                                                        transcoder.Stop();
                                                }, priority);

            // A failure while importing marks the item Stopped and keeps the output. A failure
            // after a stop marks it PendingRemoval and deletes the output, ignoring errors.
            if(!state)
            {
                item.Progress = 0;
                item.State = (_IsImporting) ? ImportProcessingState.Stopped : ImportProcessingState.PendingRemoval;
                if (item.State != ImportProcessingState.Stopped)
                {
                    try
                    {
                        File.Delete(exportLocation);
                    }
                    catch
                    { }
                }
            }
            else
            {
                // On success, the item points at the new file and is Completed, which lets
                // RemoveCompletedItems drop it.
                item.Progress = 100;
                item.ImportLocation = exportLocation;
                item.State = ImportProcessingState.Completed;
            }

            item.IsProcessing = false;
            timer.Stop();
        }



        /// <summary>
        /// Returns the first free name and reserves it by creating an empty file. It tests the base
        /// name, then name (1).ext, name (2).ext and so on: if clip.mov and clip (1).mov exist,
        /// clip (2).mov is returned. The directory is created first if missing, and the search and
        /// file creation run under FileLockSyncContext, so parallel tasks get distinct names.
        /// </summary>
        private static string CreateAutoIncrementedFile(string baseFilename)
        {
            string importFile = baseFilename;
            lock(FileLockSyncContext)
            {
                string directory = Path.GetDirectoryName(baseFilename);
                if(!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);


                bool incrementNeeded = false;
                int increment = 0;
                try
                {
                    string[] existingFiles = null;
                    string baseName = Path.GetFileNameWithoutExtension(baseFilename);
                    string baseExtension = Path.GetExtension(baseFilename);
                    string autoFormat = "{0} ({1}){2}";

                    do
                    {
                        // Directory.GetFiles with the exact file name as the pattern returns a
                        // match when that name already exists.
                        if(increment == 0)
                            existingFiles = Directory.GetFiles(directory, Path.GetFileName(baseFilename));
                        else
                            existingFiles = Directory.GetFiles(directory, String.Format(autoFormat, baseName, increment, baseExtension));

                        incrementNeeded = existingFiles.Length > 0;
                        if (!incrementNeeded)
                        { 
                            if (increment == 0)
                                importFile = baseFilename;
                            else
                                importFile = Path.Combine(directory, String.Format(autoFormat, baseName, increment, baseExtension));
                        }
                        increment++;
                    } while(incrementNeeded);
                }
                catch(Exception)
                {
                    // Any failure during the search falls back to the base name.
                    importFile = baseFilename;
                }

                // Claim the file so that it does not get used by other processes
                if(!File.Exists(importFile))
                    File.Create(importFile).Dispose();
            }

            return importFile;
        }

        private static void WriteToLog(string message, float timeCode)
        {
        }

        /// <summary>
        /// Queues the trigger and makes sure the consumer is running. The shortcut itself fires
        /// later on the consumer, so the caller does not wait for it.
        /// </summary>
        private static void TriggerShortcut(string shortcutName, ShortcutEventArgs shortcutEvent)
        {
            _ShortcutTriggers.Add(new KeyValuePair<string, ShortcutEventArgs>(shortcutName, shortcutEvent));
            lock(ShortcutSyncObject)
                ProcessShortcuts();
        }

        /// <summary>
        /// Set when the consumer starts and never cleared, so at most one consumer is started.
        /// </summary>
        private static bool IsShortcutTriggerRunning = false;
        /// <summary>
        /// Concurrent queue between the import workers and the shortcut consumer.
        /// </summary>
        private static BlockingCollection<KeyValuePair<string, ShortcutEventArgs>> _ShortcutTriggers = new BlockingCollection<KeyValuePair<string, ShortcutEventArgs>>();
        /// <summary>
        /// Starts the consumer on first use. It polls the queue with a 150 ms timeout in an endless
        /// loop, runs each trigger through gShortcuts on a pool task, and waits 200 ms before
        /// taking the next one. As a result, three queued triggers fire about 200 ms apart.
        /// </summary>
        private static void ProcessShortcuts()
        {
            if(IsShortcutTriggerRunning)
                return;

            IsShortcutTriggerRunning = true;
            Task.Factory.StartNew(() =>
            {
                KeyValuePair<string, ShortcutEventArgs> trigger = new KeyValuePair<string, ShortcutEventArgs>();
                while(true)
                {
                    if (_ShortcutTriggers.TryTake (out trigger, 150))
                    {
                        Task.Run(() => gShortcuts.TriggerShortcut(trigger.Key, trigger.Value, false)).ConfigureAwait(false);
                        Task.Delay(200).Wait();
                    }
                }
            }, TaskCreationOptions.LongRunning).ConfigureAwait(false);
        }


        /// <summary>
        /// Clears the item's selection and removes it from the list. Returns false when the item
        /// was not in the list.
        /// </summary>
        private static bool RemoveItem(ImportItem item)
        {
            bool removeItem = false;

            RemoveItemSelection(item);
            
            lock (RemovalSyncContext)
            {
                removeItem = _ImportItemCollection.Remove(item);
            }

            return removeItem;
        }

        #region Drag-Drop
        /// <summary>
        /// Handles a drop of dragged items onto item. Whether they go above or below is read from
        /// the item's top bar before ResetHighlights clears it, so this order matters. Only
        /// ImportList data is handled. The moved items end up selected with the last one as anchor,
        /// and that last item is passed to ImportBinWindow.TriggerScrollViewerChange.
        /// </summary>
        public static void DoDragDrop(ImportItem item, IDataObject data)
        {
            if (item == null)
                return;

            bool isAbove = item.IsTopbarVisible;
            ResetHighlights();

            if(data.GetDataPresent("ImportList"))
            {
                List<ImportItem> draggedItems = (List<ImportItem>)data.GetData("ImportList");
                ClearSelections();

                if((draggedItems != null) && (draggedItems.Count > 0))
                {
                    // Insert an element
                    if(isAbove)
                        MoveCollectionAboveItem(draggedItems, item);
                    else
                        MoveCollectionBelowItem(draggedItems, item);

                    ClearSelections();
                    ForceSelectedItems(draggedItems);

                    ImportBinWindow.TriggerScrollViewerChange(draggedItems.Last());
                }
            }
        }

        /// <summary>
        /// Starts a drag carrying a copy of the current selection under the ImportList format,
        /// which DoDragDrop and IsImportData look for. An empty selection starts no drag.
        /// DragDrop.DoDragDrop returns only when the drag ends.
        /// </summary>
        public static void ConfigureDrag(UIElement itemControl)
        {
            lock(ImportSyncContext)
            {
                if(_SelectedItems.Count > 0)
                {
                    List<ImportItem> dragData = new List<ImportItem>(_SelectedItems);
                    DragDrop.DoDragDrop(itemControl, new DataObject("ImportList", dragData), DragDropEffects.All);
                }
            }
        }

        /// <summary>
        /// True only for non-null data that offers the ImportList format.
        /// </summary>
        public static bool IsImportData(IDataObject data)
        {
            return (data != null) && data.GetDataPresent("ImportList");
        }
        #endregion

        /// <summary>
        /// Removes every selected item from the list (not from disk), clears the selection and
        /// anchor, and saves. The nested locks are taken in the order ImportSyncContext, then
        /// RemovalSyncContext. SaveContent takes ImportSyncContext again, which a lock allows on
        /// the same thread.
        /// </summary>
        public static void DeleteSelections()
        {
            lock(ImportSyncContext)
            {
                foreach(ImportItem item in _SelectedItems)
                {
                    item.IsSelected = false;
                    lock(RemovalSyncContext)
                        _ImportItemCollection.Remove(item);
                }
                _SelectedItems.Clear();
                LastSelectedItem = null;

                SaveContent();
            }
        }

        /// <summary>
        /// Hides the top and bottom drop bars on every item.
        /// </summary>
        public static void ResetHighlights()
        {
            lock(ImportSyncContext)
            {
                _ImportItemCollection.ForEach(item =>
                                              {
                                                  if (item.IsTopbarVisible || item.IsBottombarVisible)
                                                      item.IsTopbarVisible = item.IsBottombarVisible = false;
                                              });
            }
        }
        #endregion

        #region Copy-cut-paste
        public static void AddCopiedItems()
        {

        }

        /// <summary> Move all the elements to be above the prescribed element </summary>
        public static void MoveCollectionAboveItem(IEnumerable<ImportItem> collection, ImportItem item)
        {
            // The target slot is computed once, and the items are placed in reverse order so that
            // they keep their order. Example: for the list T, A, B with A and B dropped above T,
            // indexOfMove is -1. B moves to 0, giving B, T, A; then A moves to 0, giving A, B, T.
            lock(ImportSyncContext)
            {
                int indexOfMove = _ImportItemCollection.IndexOf(item) - 1;

                 collection.Reverse().ForEach(cItem =>
                                              {
                                                  int indexOfCollectionItem = _ImportItemCollection.IndexOf(cItem);
                                                  if(indexOfMove != indexOfCollectionItem)
                                                  {
                                                      // cItem appears after item
                                                      if (indexOfMove < indexOfCollectionItem)
                                                          _ImportItemCollection.Move(indexOfCollectionItem, indexOfMove + 1);
                                                      // cItem appears before item
                                                      else if(indexOfMove != indexOfCollectionItem)
                                                          _ImportItemCollection.Move(indexOfCollectionItem, indexOfMove);
                                                  }
                                              });
            }
            // Saved outside the lock, because SaveContent takes the lock itself.
            SaveContent ();
        }

        /// <summary> Move all the elements to be below the prescribed element </summary>
        public static void MoveCollectionBelowItem(IEnumerable<ImportItem> collection, ImportItem item)
        {
            // Items are moved in order, and the target index is not recomputed between moves.
            // Example: for the list A, B, T with A and B dropped below T, A moves from 0 to 2,
            // giving B, T, A; then B moves from 0 to 2, giving T, A, B. A dropped item that is the
            // target itself stops the loop.
            lock(ImportSyncContext)
            {
                int indexOfMove = _ImportItemCollection.IndexOf(item);

                foreach (ImportItem cItem in collection)
                {
                    int indexOfCollectionItem = _ImportItemCollection.IndexOf(cItem);

                    if(indexOfMove < indexOfCollectionItem)
                        _ImportItemCollection.Move(indexOfCollectionItem, indexOfMove + 1);
                    else if (indexOfMove != indexOfCollectionItem)
                        _ImportItemCollection.Move(indexOfCollectionItem, indexOfMove);
                    else
                        break;
                }
            }
            SaveContent ();
        }
        #endregion

        #region Context Menu
        public static void CutSelections()
        {
        }

        public static void CopySelections()
        {
        }

        public static void DuplicateSelections()
        {
        }

        public static void PasteItemsAbove(ImportItem item)
        {
        }

        public static void PasteItemsBelow(ImportItem item)
        {
        }

        public static void ClearClipboard()
        {
        }

        #endregion

        #region Multiple Editing
        /// <summary>
        /// Sets the title on every selected item under the lock; the session is not saved here.
        /// </summary>
        public static void SetTitle(string title)
        {
            lock(ImportSyncContext)
                _SelectedItems.ForEach(item => item.Title = title);
        }

        /// <summary>
        /// Sets the comment on every selected item under the lock; the session is not saved here.
        /// </summary>
        public static void SetComment(string comment)
        {
            lock(ImportSyncContext)
                _SelectedItems.ForEach(item => item.Comment = comment);
        } 
        #endregion
        #endregion
    }
}
