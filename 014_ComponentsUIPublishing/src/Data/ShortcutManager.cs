/*
 * Wires two application shortcuts to the publishing queue. When "share_add" fires with a
 * dictionary of parameters, a queue item is built from those parameters and added on the queue
 * dispatcher's thread. A background thread then loads a media reader by file path and sends the
 * media details, account selection and auto-queue decision back to the dispatcher, followed by a
 * thumbnail. Items whose ".mov" source is still recording join a shared list, and a timer polls
 * that list until each recording ends. The "toggle_publishing" shortcut passes its bool straight
 * to a subscriber event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Components.UI.Shortcuts;
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Processing.FileReader.Main.CLR.Base;
using Processing.QuickTime.CLR;

namespace Components.UI.Publishing.Data
{
    // Attaches to the application's shortcuts so that shortcut triggers can
    // add items to the publishing queue and toggle publishing.
    public static class ShortcutManager
    {
        /// <summary>
        /// Pairs a queue item with a lazily created RecordingFileInfo for its source file, so
        /// repeated polls reuse one reader. Every caller in this class calls Update before Dispose,
        /// and Dispose relies on the reader that Update creates.
        /// </summary>
        private sealed class RecordingItem : IDisposable
        {
            public QueueItem QueueItem { get; private set; }
            private RecordingFileInfo _RecordingFileInfo;

            public RecordingItem(QueueItem item)
            {
                QueueItem = item;
            }

            /// <summary>
            /// On the first call, opens the recording info for the item's source location. Each
            /// call then copies the current recording flag and duration onto the queue item.
            /// </summary>
            public void Update()
            {
                if (QueueItem != null)
                {
                    if (_RecordingFileInfo == null)
                        _RecordingFileInfo = new RecordingFileInfo(QueueItem.MediaInfo.SourceLocation);

                    if (_RecordingFileInfo != null)
                    {
                        QueueItem.IsRecording = _RecordingFileInfo.IsRecording();
                        QueueItem.MediaInfo.Duration = _RecordingFileInfo.Duration();
                    }
                }
            }

            public void Dispose()
            {
                _RecordingFileInfo.Dispose();
            }
        }

        /// <summary>
        /// The file name is joined to the directory of the executing assembly and loaded by path at
        /// run time.
        /// </summary>
        public const string FileReaderDllName = "Processing.FileReader.Main.CLR.x64.dll";
        public static event ShortcutTriggeredEvent OnShareShortcutTriggered;
        public static event ShortcutToggledEvent OnTogglePublishingTriggered;
        /// <summary>
        /// Guards RecordingItems and every timer reschedule, so adding or removing an item and the
        /// timer change happen as one step.
        /// </summary>
        private static object RecordingItemLock = new object();
        /// <summary>
        /// Guards only the initialization flag.
        /// </summary>
        private static object SyncContext = new object();
        private static bool _IsInitialized;
        /// <summary>
        /// Recording items still being polled; the timer runs periodically only while this list is
        /// non-empty.
        /// </summary>
        private static List<RecordingItem> RecordingItems = new List<RecordingItem>();
        /// <summary>
        /// Idle with no period until AddRecordingItem schedules it; RemoveRecordingItem stops it
        /// again when the list empties.
        /// </summary>
        private static System.Threading.Timer InfoRecordingTimer;

        public static bool IsInitialized
        {
            get
            {
                bool value = false;
                lock (SyncContext) { value = _IsInitialized; }
                return value;
            }
            private set
            {
                lock (SyncContext)
                    _IsInitialized = value;
            }
        }

        public static void Initialize()
        {
            // Later calls return here. The flag is set before the shortcuts are attached, so if
            // attaching fails, a second call does not try again.
            if (IsInitialized) return;

            IsInitialized = true;
            // Due time 0 and period -1 run the callback once at once on a pool thread, while the
            // list is still empty, and then leave the timer idle.
            InfoRecordingTimer = new System.Threading.Timer((o) => { 
                UpdateRecordingInfo();
            }, null, 0, -1);

            try
            {
                // Any exception from looking up or attaching the shortcuts is swallowed, and the
                // timer stays in place.
                Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("share_add", OnAddShareShortcut);
                Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("toggle_publishing", OnTogglePublishingShortcut);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only dictionary values are handled; any other shortcut value is ignored. The item is
        /// created and added on the dispatcher thread, and the slow probing of the file runs on a
        /// background thread that returns to the dispatcher for each update.
        /// </summary>
        private static void OnAddShareShortcut(object sender, ShortcutEventArgs args)
        {
            if (args.Value is Dictionary<string, object>)
            {
                var dispatcher = QueueManager.gDispatcher;
                var commandInvoker = (Action)delegate() {
                    string title = string.Empty;
                    string comment = string.Empty;
                    List<string> presetNames = new List<string>();

                    try
                    {
                        // Fills title, comment and presetNames from the dictionary, leaving them
                        // empty when a key is absent or has the wrong type.
                        MediaInfo mediaInfo = GetMediaInfo(args, ref title, ref comment, ref presetNames);

                        // Create and add the queue item with our initial media info
                        // settings.
                        QueueItem queueItem = new QueueItem
                        {
                            MediaInfo = mediaInfo,
                            Title = title,
                            Comment = comment
                        };

                        // Add the queue item to the manager
                        QueueManager.QueueItems.Add(queueItem);

                        // Trigger shortcut action
                        if (OnShareShortcutTriggered != null)
                            OnShareShortcutTriggered();

                        // Keeps file probing off the dispatcher thread. Setting IsBackground means
                        // the thread does not keep the process alive on exit.
                        Thread backgroundThread = new Thread(new ThreadStart(delegate()
                        {
                            // Runs on the dispatcher through Invoke. It copies the reader's
                            // results onto the item, builds the account list and decides whether
                            // to queue the item.
                            var action = new Action<QueueItem, BaseMediaInfoReader>((item, contentReader) =>
                            {
                                // These are the values GetMediaInfo set; they stay at their
                                // defaults when the shortcut sent no inpoint or outpoint.
                                double inpoint = item.MediaInfo.Inpoint;
                                double outpoint = item.MediaInfo.Outpoint;

                                // Update wrapper media info values
                                item.MediaInfo.IsClip = contentReader.IsClip;
                                item.MediaInfo.Framerate = contentReader.Framerate;
                                item.MediaInfo.Duration = contentReader.Duration;
                                item.MediaInfo.HasError = contentReader.HasError;
                                // A clip with inpoint 2 and outpoint 7 gets 5. An outpoint of 0,
                                // an outpoint below the inpoint, or a non-clip all fall back to
                                // the full duration.
                                item.MediaInfo.ClipDuration = (contentReader.IsClip && outpoint >= inpoint && outpoint > 0) ? (outpoint - inpoint) : contentReader.Duration;

                                // Notify the UI the initialization has completed.
                                item.IsInitialized = true;

                                // Create accounts from account manager
                                var clipAccounts = AccountManager.GetClipAccounts();
                                var stillAccounts = AccountManager.GetStillAccounts();
                                // Clip accounts apply only to a clip that is not published as a
                                // still; stills and clips-as-still use the still accounts.
                                List<Account> accountManagerList = null;

                                // Check if our item is a clip.
                                if (item.MediaInfo.IsClip && !item.MediaInfo.ClipAsStill)
                                    accountManagerList = clipAccounts;
                                else
                                    accountManagerList = stillAccounts;

                                if (accountManagerList.Count > 0)
                                {
                                    // If we have accounts in the manager, add these
                                    // to the item's account list.
                                    foreach (Account account in accountManagerList)
                                    {
                                        // Each account starts selected according to its default
                                        // flag.
                                        AccountInfo acct = new AccountInfo
                                        {
                                            ID = account.ID,
                                            PresetName = account.PresetName,
                                            IsSelected = account.IsDefault,
                                            SiteID = account.SiteID
                                        };
                                        item.Accounts.Add(acct);
                                    }

                                    // Supplied preset names replace the default selection. With
                                    // "A|B", only accounts whose preset is A or B are selected,
                                    // and default accounts outside that list are cleared.
                                    if (presetNames.Count > 0)
                                    {
                                        // If we've provided any preset names, only set those accounts as selected.
                                        foreach (AccountInfo accountInfo in item.Accounts)
                                        {
                                            if (presetNames.Contains(accountInfo.PresetName))
                                                accountInfo.IsSelected = true;
                                            else
                                                accountInfo.IsSelected = false;
                                        }
                                    }
                                }
                                else
                                {
                                    // Otherwise add a default export location account
                                    // as visual feedback for users to note where the media will
                                    // be exported to.
                                    item.Accounts.Add(new AccountInfo
                                    {
                                        PresetName = "Export Media File",
                                        IsReadOnly = true,
                                        IsSelected = true
                                    });
                                }

                                // Determine if the item needs to be automatically queued.
                                item.IsQueued = ((QueueManager.AutoUploadClips && item.MediaInfo.IsClip && !item.MediaInfo.ClipAsStill) || QueueManager.AutoUploadStills && (!item.MediaInfo.IsClip || item.MediaInfo.ClipAsStill));
                                // The state changes only for queued items; an item that is not
                                // queued keeps its existing state.
                                if (item.IsQueued)
                                    item.State = ProcessingState.Pending;

                                // Save the queue state to disk.
                                PublishingServices.Save();
                            });

                            // If the reader type is not found, the GetType call returns null
                            // instead of throwing, and the action is skipped. The item then never
                            // gets marked initialized or given accounts. Any load failure is
                            // swallowed, and the thumbnail step still runs.
                            try
                            {
                                // Make sure we're pointing to the directory where the LiveNews executable exists
                                // via the assembly's location. LiveNews dll's are all stored in that directory.
                                string programDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                                string filereaderAssemblypath = programDirectory + "\\" + FileReaderDllName;

                                Assembly fileReader = Assembly.LoadFrom(filereaderAssemblypath);
                                // The lookup ignores case, and a missing type returns null.
                                Type fileReaderType = fileReader.GetType("Processing.FileReader.Main.CLR.MediaInfoReader", false, true);
                                if (fileReaderType != null)
                                {
                                    // The reader is created through the constructor that takes the
                                    // source path.
                                    var contentReader = (BaseMediaInfoReader)Activator.CreateInstance(fileReaderType, queueItem.MediaInfo.SourceLocation);
                                    // Invoke blocks until the action finishes on the dispatcher,
                                    // so media info and accounts are set before the thumbnail step
                                    // below starts.
                                    dispatcher?.Invoke(action, queueItem, contentReader);
                                }
                            }
                            catch { }

                            // Initialize thumbnail and update media info
                            var action2 = new Action<QueueItem, MediaContentReader>((item, contentReader) =>
                            {
                                // The thumbnail is cloned first and the reader's resources are
                                // released afterwards. Resources are released only when a
                                // thumbnail was produced.
                                if (contentReader != null && contentReader.ThumbnailSource != null)
                                {
                                    item.MediaInfo.Thumbnail = contentReader.ThumbnailSource.CloneCurrentValue();
                                    contentReader.ReleaseResources(); // Dispose the media converter object.
                                }
                            });

                            // Raised on the dispatcher after the account lists above have been
                            // filled.
                            var triggerAccountsPropertyChanged = new Action(AccountManager.TriggerAccountsPropertyChanged);
                            dispatcher?.Invoke(triggerAccountsPropertyChanged);

                            try
                            {
                                // Extract the thumbnail bitmap
                                MediaContentReader reader = new MediaContentReader(queueItem.MediaInfo.SourceLocation);
                                // Extracts the frame at the item's frame position.
                                reader.SetThumbnail(queueItem.MediaInfo.Frameposition);
                                dispatcher?.Invoke(action2, queueItem, reader);
                                // This step is reached only if the thumbnail extraction did not
                                // throw.
                                CheckForRecording(queueItem);
                            }
                            catch
                            {
                            }
                        }))
                        {
                            IsBackground = true
                        };
                        backgroundThread.Start();

                    }
                    catch
                    {
                    }
                };

                // Runs inline when the caller is already on the dispatcher thread. Otherwise it
                // blocks the calling thread until the dispatcher has run it.
                if (dispatcher.CheckAccess())
                    commandInvoker();
                else
                    dispatcher.Invoke(commandInvoker);
            }
        }

        private static void OnTogglePublishingShortcut(object sender, ShortcutEventArgs args)
        {
            // Forwards the value only when it is a bool and a handler is attached; anything else
            // is dropped.
            if (args.Value is bool && OnTogglePublishingTriggered != null)
                OnTogglePublishingTriggered((bool)args.Value);
        }

        /// <summary>
        /// The caller has already checked that args.Value is a dictionary. A missing key, or a
        /// value of the wrong type, leaves the matching field at its default.
        /// </summary>
        private static MediaInfo GetMediaInfo(ShortcutEventArgs args, ref string title, ref string comment, ref List<string> presetNames)
        {
            MediaInfo mediaInfo = new MediaInfo();

            var dispatcherInstance = Dispatcher.CurrentDispatcher;
            var cmdLineParams = args.Value;

            var dictParams = args.Value as Dictionary<string, object>;

            // Properties
            object filename = null;
            object titleProp = null;
            object commentProp = null;
            object inpoint = null;
            object outpoint = null;
            object asStill = null;
            object presets = null;

            // Get the dictionary keys
            if (dictParams.ContainsKey("filename")) filename = dictParams["filename"];
            if (dictParams.ContainsKey("title")) titleProp = dictParams["title"];
            if (dictParams.ContainsKey("comment")) commentProp = dictParams["comment"];
            // The "as double?" test accepts only boxed doubles, so an int value of 5 is ignored
            // while 5.0 is used.
            if (dictParams.ContainsKey("inpoint")) inpoint = dictParams["inpoint"] as double?;
            if (dictParams.ContainsKey("outpoint")) outpoint = dictParams["outpoint"] as double?;
            if (dictParams.ContainsKey("asstill")) asStill = dictParams["asstill"] as bool?;
            if (dictParams.ContainsKey("presets")) presets = dictParams["presets"] as string;

            if (filename != null && filename is string)
                mediaInfo.SourceLocation = filename as string;
            if (inpoint != null && inpoint is double?)
                mediaInfo.Inpoint = (double)inpoint;
            if (outpoint != null && outpoint is double?)
                mediaInfo.Outpoint = (double)outpoint;
            if (asStill != null && asStill is bool?)
                mediaInfo.ClipAsStill = (bool)asStill;
            if (titleProp != null && titleProp is string)
                title = titleProp as string;
            if (commentProp != null && commentProp is string)
                comment = commentProp as string;
            if (presets != null && presets is string)
            {
                // The list is cleared before filling, so only presets from this call remain.
                presetNames.Clear();
                // Splitting on '|' and skipping empty entries turns "A||B|" into A and B.
                string[] presetList = (presets as string).Split('|');
                foreach (string presetName in presetList)
                {
                    if (!string.IsNullOrEmpty(presetName))
                        presetNames.Add(presetName);
                }
            }

            return mediaInfo;
        }

        /// <summary>
        /// Runs on the timer thread. It works on a copy taken under the lock, so the file checks
        /// run outside the lock and removals do not change the list being enumerated.
        /// </summary>
        private static void UpdateRecordingInfo()
        {
            List<RecordingItem> items = new List<RecordingItem>();

            lock (RecordingItemLock)
            {
                items.AddRange(RecordingItems);
            }

            foreach (RecordingItem item in items)
            {
                // Update recording item
                item.Update();

                // If the item is no longer recording, remove
                // the item from the collection.
                if (item.QueueItem.IsRecording == false)
                {
                    // The item is removed from the list before it is disposed, so a later tick
                    // cannot poll a disposed item.
                    RemoveRecordingItem(item);
                    item.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs on a pool task that is not awaited, so the background thread goes on without
        /// waiting for it. Only the exact extension ".mov" matches; the comparison is ordinal, so
        /// ".MOV" is skipped.
        /// </summary>
        private static void CheckForRecording(QueueItem item)
        {
            Task.Run(() =>
            {
                if (Path.GetExtension(item.MediaInfo.SourceLocation) == ".mov")
                {
                    RecordingItem recordingItem = new RecordingItem(item);
                    // One immediate check decides the outcome: a recording file joins the polling
                    // list, and any other file's reader is disposed at once.
                    recordingItem.Update();
                    if (item.IsRecording)
                        AddRecordingItem(recordingItem);
                    else
                        recordingItem.Dispose();
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Each addition reschedules the timer to fire after 1 second and then every 10 seconds.
        /// </summary>
        private static void AddRecordingItem(RecordingItem item)
        {
            lock (RecordingItemLock)
            {
                RecordingItems.Add(item);
                InfoRecordingTimer.Change(1000, 10 * 1000);
            }
        }

        /// <summary>
        /// When the last item leaves, Change(0, -1) fires the callback once more at once, on an
        /// empty list, and then stops the timer.
        /// </summary>
        private static void RemoveRecordingItem(RecordingItem item)
        {
            lock (RecordingItemLock)
            {
                RecordingItems.Remove(item);
                if (RecordingItems.Count == 0)
                    InfoRecordingTimer.Change(0, -1);
            }
        }
    }
}
