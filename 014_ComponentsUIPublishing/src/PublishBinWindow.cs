/*
 * Hosts the publishing queue list and turns button clicks, drag-and-drop, a context menu and
 * keyboard input into QueueManager and PublishingServices calls, recomputing which buttons are
 * enabled whenever the selection or accounts change. Items that enter the queue (browsed,
 * duplicated or pasted) go through SetThumbnails: media details are read right away on the calling
 * thread through a reflection-loaded reader, then thumbnails are built on a long-running
 * background task and handed back to the UI thread with Dispatcher.Invoke. Each .mov file is
 * checked for an in-progress recording; items still recording sit in a static list that a static
 * timer polls until recording stops. Two static events let code without a window reference ask the
 * window to scroll to an item or to refresh thumbnails. The constructor subscribes to one of them,
 * and OnInitialized hooks Loaded, whose handler does the rest of the wiring once.
 */
namespace Components.UI.Publishing
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using Components.UI.Controls;
    using Components.UI.Publishing.Data;
    using Components.UI.Shortcuts;
    using Framework.Publishing;
    using Framework.Publishing.Descriptors;
    using Framework.UI;
    using Framework.UI.Graphics;
    using Framework.UI.Localization;
    using Components.UI.Config;
    using Components.UI.FileBrowsers.FileBrowserHelper;
    using Processing.FileReader.Main.CLR.Base;
    using System.Threading;

    public partial class PublishBinWindow : Window
    {
        /// <summary>
        /// Pairs a queue item with a RecordingFileInfo for its source file. Update copies the
        /// recording flag and the current duration into the queue item. Dispose releases the file
        /// info, so an instance must not be updated after it is disposed.
        /// </summary>
        private sealed class RecordingItem : IDisposable
        {
            /// <summary>
            /// Created on the first Update from the item's source location and reused by every
            /// later poll, so the file is opened only once per item.
            /// </summary>
            private Processing.QuickTime.CLR.RecordingFileInfo _RecordingFileInfo;

            public QueueItem QueueItem { get; private set; }

            /// <summary>
            /// Only stores the item; no file is opened until Update runs.
            /// </summary>
            public RecordingItem(QueueItem item)
            {
                this.QueueItem = item;
            }

            /// <summary>
            /// Runs on thread-pool threads: once from CheckForRecording and then on each timer tick
            /// from UpdateRecordingInfo. It writes IsRecording and Duration straight onto the queue
            /// item.
            /// </summary>
            public void Update()
            {
                if (this.QueueItem != null && this.QueueItem != null)
                {
                    if (_RecordingFileInfo == null)
                        _RecordingFileInfo = new Processing.QuickTime.CLR.RecordingFileInfo(this.QueueItem.MediaInfo.SourceLocation);

                    if (_RecordingFileInfo != null)
                    {
                        this.QueueItem.IsRecording = _RecordingFileInfo.IsRecording();
                        this.QueueItem.MediaInfo.Duration = _RecordingFileInfo.Duration();
                    }
                }
            }

            /// <summary>
            /// Called either when the first check shows no recording, or after the item leaves the
            /// polling list because it has stopped recording.
            /// </summary>
            public void Dispose()
            {
                _RecordingFileInfo.Dispose();
            }
        }


        /// <summary>
        /// File name of the reader assembly. SetThumbnails loads it from the folder that holds the
        /// executing assembly.
        /// </summary>
        public const string FileReaderDllName = "Processing.FileReader.Main.CLR.x64.dll";

        /// <summary>
        /// Holds the list box's inner ScrollViewer. ApplyButtonStates looks it up the first time it
        /// runs, after the template exists, and the scroll and paging code reads it afterwards.
        /// </summary>
        protected static readonly DependencyProperty ListBoxScrollViewerProperty = DependencyProperty.Register("ListBoxScrollViewer", typeof(ScrollViewer), typeof(PublishBinWindow), new PropertyMetadata());
        protected ScrollViewer ListBoxScrollViewer
        {
            get { return (ScrollViewer)GetValue(ListBoxScrollViewerProperty); }
            private set { SetValue(ListBoxScrollViewerProperty, value); }
        }

        /// <summary>
        /// Returns QueueManager's own collection, so bindings and edits made through this property
        /// change the shared queue directly.
        /// </summary>
        public ObservableCollection<QueueItem> QueueList
        {
            get { return QueueManager.QueueItems; }
        }

        /// <summary>
        /// Static, so every window instance shares one lock, one polling list and one timer. The
        /// lock guards RecordingItems.
        /// </summary>
        private static object RecordingItemLock = new object();
        private static List<RecordingItem> RecordingItems = new List<RecordingItem>();
        /// <summary>
        /// Due time 0 and period -1 make the timer fire once at type initialization, when the list
        /// is empty and nothing happens, and then stay idle. AddRecordingItem reschedules it, and
        /// the callback runs on a thread-pool thread.
        /// </summary>
        private static Timer InfoRecordingTimer = new Timer((e) => UpdateRecordingInfo(), null, 0, -1);

        /// <summary>
        /// Window instances subscribe in OnLoaded. TriggerScrollViewerScrollChange raises the event
        /// with the target item as the sender.
        /// </summary>
        private static event EventHandler UpdateScrollViewer = null;


        /// <summary>
        /// Subscribing here, before the window loads, means ForceThumbnailUpdate reaches this
        /// instance even while it is not yet shown.
        /// </summary>
        public PublishBinWindow()
        {
            QueueItemListUpdated += OnForcedQueueItemListUpdated;
            InitializeComponent();
        }

        /// <summary>
        /// Add is always enabled. Remove and Duplicate need at least one selected item. Trim needs
        /// exactly one selected item that is a clip in the Parsed, AwaitingConversion, Error or
        /// Cancelled state, and then also depends on its selected accounts. With nothing selected,
        /// cell highlights are cleared.
        /// </summary>
        private void ApplyButtonStates()
        {
            // The ScrollViewer only exists once the list box template has been applied, which is
            // why this lookup is deferred until the first call from OnLoaded.
            if (ListBoxScrollViewer == null)
                ListBoxScrollViewer = QueueList_lb.GetFirstDescendantBreadthFirst<ScrollViewer>();

            Add_btn.IsEnabled = true;

            // These start disabled, and the checks below switch them back on.
            Remove_btn.IsEnabled = false;
            Duplicate_btn.IsEnabled = false;
            Trim_btn.IsEnabled = false;

            int selectItemCount = QueueManager.SelectedItems.Count;

            if (selectItemCount > 0)
            {
                Remove_btn.IsEnabled = Duplicate_btn.IsEnabled = true;

                if (selectItemCount == 1)
                {
                    var selectedQueueItem = QueueManager.SelectedItems[0];

                    if (selectedQueueItem.MediaInfo.IsClip &&
                        (selectedQueueItem.State == ProcessingState.Parsed ||
                         selectedQueueItem.State == ProcessingState.AwaitingConversion ||
                         selectedQueueItem.State == ProcessingState.Error ||
                         selectedQueueItem.State == ProcessingState.Cancelled))
                    {
                        // Trim is enabled unless exactly one account is selected. For one account,
                        // it is enabled when that account has no encoding group or the group's
                        // name is not "same as source" (case-insensitive). Examples: 0 or 2
                        // selected accounts give enabled; one account with group "Same As Source"
                        // gives disabled; one account that AccountManager.Find cannot resolve
                        // leaves Trim disabled.
                        var selectedAccounts = selectedQueueItem.Accounts.Where(account => account.IsSelected == true);

                        Trim_btn.IsEnabled = selectedAccounts.Count() != 1;

                        if (selectedAccounts.Count() == 1)
                        {
                            var primaryAccount = AccountManager.Find(selectedAccounts.First().ID);
                            if (primaryAccount != null)
                                Trim_btn.IsEnabled = primaryAccount.SelectedEncodingGroup == null || string.Compare(primaryAccount.SelectedEncodingGroup.Name, "same as source", true) != 0;
                        }
                    }
                }
            }
            else
            {
                // Runs only when the selection is empty, clearing any title or comment cell
                // highlight left on an unselected item.
                QueueManager.ResetHighlightSelections();
            }
        }

        /// <summary>
        /// Works in two phases. First, on the calling thread, each item gets IsClip, Framerate,
        /// Duration, HasError and ClipDuration from a MediaInfoReader and is marked initialized.
        /// Second, a background task builds the thumbnails and returns without waiting for them. An
        /// item whose reader type cannot be resolved keeps its old media info and stays
        /// uninitialized.
        /// </summary>
        private void SetThumbnails(IEnumerable<QueueItem> items)
        {
            foreach (QueueItem item in items)
            {
                BaseMediaInfoReader reader = null;
                Type type = null;

                try
                {
                    // The reader assembly is resolved again for every item in the loop, from the
                    // same folder as the executing assembly.
                    string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + FileReaderDllName;
                    // With throwOnError false, a missing type gives null, and any load exception
                    // is turned into null by the catch, so such items are simply skipped.
                    type = Assembly.LoadFrom(path).GetType("Processing.FileReader.Main.CLR.MediaInfoReader", false, true);
                }
                catch
                {
                    type = null;
                }

                if (type != null)
                {
                    // The source path is passed as the only constructor argument. Exceptions from
                    // this constructor are not caught here.
                    reader = (BaseMediaInfoReader)Activator.CreateInstance(type, new object[] { item.MediaInfo.SourceLocation });
                }

                if (reader != null)
                {
                    // The in and out points are read before any media fields are overwritten. They
                    // decide ClipDuration below.
                    var itemIn = item.MediaInfo.Inpoint;
                    var itemOut = item.MediaInfo.Outpoint;

                    item.MediaInfo.IsClip = reader.IsClip;
                    item.MediaInfo.Framerate = reader.Framerate;
                    item.MediaInfo.Duration = reader.Duration;
                    item.MediaInfo.HasError = reader.HasError;
                    // For a clip with a usable range (out >= in and out > 0), this is out minus
                    // in; otherwise it is the full duration. Example: in 10, out 25 gives 15. Out
                    // 0, or a non-clip, gives reader.Duration.
                    item.MediaInfo.ClipDuration = (reader.IsClip && itemOut >= itemIn && itemOut > 0) ? (itemOut - itemIn) : reader.Duration;
                    item.IsInitialized = true;
                }
            }

            Action task = () =>
            {
                // Runs on the UI thread through Dispatcher.Invoke. The item receives a copy of the
                // reader's current thumbnail, and only then are the reader's resources released. A
                // reader without a thumbnail leaves the item unchanged.
                Action<QueueItem, Data.MediaContentReader> addToQueueItems = (item, contentReader) =>
                {
                    if (contentReader != null && contentReader.ThumbnailSource != null)
                    {
                        item.MediaInfo.Thumbnail = contentReader.ThumbnailSource.CloneCurrentValue();
                        contentReader.ReleaseResources();
                    }
                };

                // If any item in the whole queue is initialized, this raises the accounts changed
                // notification and restores the arrow cursor at ApplicationIdle priority. That
                // ends the AppStarting cursor set by OnAddButtonClicked. Invoke blocks this task
                // until it finishes.
                if (QueueManager.QueueItems.Where(item => item.IsInitialized).Count() > 0)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        AccountManager.TriggerAccountsPropertyChanged();
                        Cursor = System.Windows.Input.Cursors.Arrow;
                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }

                // Thumbnails are decoded on this background thread at each item's frame position,
                // then handed to the UI thread one item at a time.
                foreach (QueueItem item in items)
                {
                    Data.MediaContentReader reader = new Data.MediaContentReader(item.MediaInfo.SourceLocation);
                    reader.SetThumbnail(item.MediaInfo.Frameposition);
                    Dispatcher.Invoke(addToQueueItems, item, reader);
                }
            };

            // LongRunning asks for a dedicated thread instead of a pool worker. The task is not
            // awaited, so SetThumbnails returns as soon as the first phase is done.
            System.Threading.Tasks.Task.Factory.StartNew(task, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).ConfigureAwait(false);
        }

        /// <summary>
        /// Centers a rectangle of the given size on the primary display; because placement is
        /// Absolute, the rectangle is in screen coordinates. Example: a display at 0,0 sized
        /// 1920x1080 with 500x400 gives left 710 and top 340.
        /// </summary>
        private void SetClippingPosition(double width, double height)
        {
            int screenTop = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Top;
            int screenLeft = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Left;

            double top = screenTop + ((float)(DisplayManager.PrimaryDisplay.CurrentDisplayMode.Height) / 2) - (height / 2);
            double left = screenLeft + ((float)(DisplayManager.PrimaryDisplay.CurrentDisplayMode.Width) / 2) - (width / 2);

            ClippingPanel_pu.PlacementRectangle = new Rect(left, top, width, height);
        }

        /// <summary>
        /// The mouse position is taken relative to the element, and both edges count as inside, so
        /// X equal to the rendered width still returns true.
        /// </summary>
        private bool IsMouseOverControl(UIElement element)
        {
            Point mousePosition = Mouse.GetPosition(element);

            if (mousePosition.X < 0 || mousePosition.X > element.RenderSize.Width)
                return false;

            if (mousePosition.Y < 0 || mousePosition.Y > element.RenderSize.Height)
                return false;

            return true;
        }


        /// <summary>
        /// Runs on the thread pool. Only an exact, case-sensitive ".mov" extension is checked. An
        /// item found recording is handed to the shared polling list; otherwise its RecordingItem
        /// is disposed straight away. Because this is asynchronous, IsRecording may be set after
        /// the item is already in the queue.
        /// </summary>
        private void CheckForRecording(QueueItem item)
        {
            Task.Run(() =>
            {
                if (Path.GetExtension(item.MediaInfo.SourceLocation) == ".mov")
                {
                    RecordingItem myRecordingItem = new RecordingItem(item);
                    myRecordingItem.Update();

                    if (item.IsRecording)
                        AddRecordingItem(myRecordingItem);
                    else
                        myRecordingItem.Dispose();
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Each add reschedules the timer: first tick after 1000 ms, then every 10000 ms. The timer
        /// is changed under the same lock as the list, so the list and the schedule stay
        /// consistent.
        /// </summary>
        private static void AddRecordingItem(RecordingItem item)
        {
            lock (RecordingItemLock)
            {
                RecordingItems.Add(item);
                InfoRecordingTimer.Change(1000, 10000);
            }
        }

        /// <summary>
        /// When the list becomes empty, Change(0, Infinite) schedules one immediate tick and no
        /// period. That tick finds an empty list, so polling ends until the next add.
        /// </summary>
        private static void RemoveRecordingItem(RecordingItem item)
        {
            lock (RecordingItemLock)
            {
                RecordingItems.Remove(item);
                if (RecordingItems.Count == 0)
                    InfoRecordingTimer.Change(0, System.Threading.Timeout.Infinite);
            }
        }

        /// <summary>
        /// Copies the list under the lock, then polls outside it. The file reads then do not hold
        /// the lock, and RemoveRecordingItem can change the real list without breaking this foreach
        /// over the copy.
        /// </summary>
        private static void UpdateRecordingInfo()
        {
            List<RecordingItem> recordingItems = new List<RecordingItem>();
            lock (RecordingItemLock)
                recordingItems.AddRange(RecordingItems);

            foreach (RecordingItem item in recordingItems)
            {
                item.Update();
                // The item is removed before it is disposed, so no later tick polls a disposed
                // reader.
                if (item.QueueItem.IsRecording == false)
                {
                    RemoveRecordingItem(item);
                    item.Dispose();
                }
            }
        }

        /// <summary>
        /// In the designer this skips the Loaded hook and the shortcut handlers, so they exist only
        /// at runtime.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.Loaded += OnLoaded;

                // The share shortcut selects the last queue item and starts on its comment cell.
                // Nothing happens if the queue is empty.
                ShortcutManager.OnShareShortcutTriggered += () =>
                {
                    QueueItem item = QueueManager.QueueItems.LastOrDefault();
                    if (item == null)
                        return;
                    // Clearing first makes the last item the only selection instead of adding it
                    // to the current one.
                    QueueManager.ClearSelections();
                    QueueManager.SelectItem(item);

                    item.IsCommentSelected = true;
                    TriggerScrollViewerScrollChange(item);
                };

                // Sets processing to the state the shortcut reports, mirrors it on the Publish
                // button and echoes it to the macro under "toggle_publishing". Unlike the Publish
                // button, this path does not queue Configured items first.
                ShortcutManager.OnTogglePublishingTriggered += (result) =>
                {
                    PublishingServices.IsProcessing = result;
                    Publish_btn.IsChecked = PublishingServices.IsProcessing;
                    Shortcuts.GetShortcuts().SendShortcutToMacro("toggle_publishing", PublishingServices.IsProcessing);
                };
            }

            base.OnInitialized(e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes this wiring run once even if Loaded fires again when the
            // window is shown again.
            this.Loaded -= OnLoaded;

            // Absolute placement makes PlacementRectangle screen-relative. The 500x400 default
            // matches the fallback size in OnTrimButtonClicked.
            ClippingPanel_pu.Placement = PlacementMode.Absolute;
            SetClippingPosition(500, 400);
            Add_btn.Click += OnAddButtonClicked;
            Remove_btn.Click += OnRemoveButtonClicked;
            Close_btn.Click += OnCloseButtonClicked;
            Publish_btn.Click += OnPublishButtonClicked;
            Duplicate_btn.Click += OnDuplicateButtonClicked;
            Trim_btn.Click += OnTrimButtonClicked;

            // The drag handlers below accept only queue-item data, used for reordering. Any other
            // payload shows the no-drop effect.
            QueueList_lb.AllowDrop = true;

            QueueList_lb.DragEnter += OnNullDragEnter;
            QueueList_lb.DragLeave += OnNullDragLeave;
            QueueList_lb.PreviewDragOver += OnNullDragOver;
            QueueList_lb.PreviewDrop += OnNullDragDrop;

            // Cut, Copy and Delete are always disabled. Paste, at index 2, is enabled on opening
            // only when the clipboard holds items; OnQueueListContextMenuOpening finds it by that
            // index, so the order of Items matters.
            ContextMenu contextMenu = new ContextMenu();

            MenuItem paste = new MenuItem() { Header = LocalizedString.GetStringResource("Paste"), IsEnabled = true };
            paste.Click += new RoutedEventHandler((obj, args) =>
            {
                if (QueueManager.ClipboardItems.Count > 0)
                {
					QueueManager.ClearSelections();
					// The queue is copied before pasting so that UpdateThumbnails can find the
					// added items by their IDs.
					var oldItems = new List<QueueItem>(QueueManager.QueueItems);
					QueueManager.AddCopiedItems();
					UpdateThumbnails(oldItems);
				}
            });

            contextMenu.Items.Add(new MenuItem() { Header = LocalizedString.GetStringResource("Cut"), IsEnabled = false });
            contextMenu.Items.Add(new MenuItem() { Header = LocalizedString.GetStringResource("Copy"), IsEnabled = false });
            contextMenu.Items.Add(paste);
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(new MenuItem() { Header = LocalizedString.GetStringResource("Delete"), IsEnabled = false });


            QueueList_lb.ContextMenu = contextMenu;
            QueueList_lb.ContextMenuOpening += OnQueueListContextMenuOpening;

            PreviewKeyDown += OnPreviewKeyDown;
            AccountManager.AccountsPropertyChanged += OnAccountsPropertyChanged;
            QueueManager.SelectedItems.CollectionChanged += OnSelectedBinItemsChanged;
            // A copy is passed because the background task enumerates the list again later, while
            // the live queue may change.
            SetThumbnails(new List<QueueItem>(QueueManager.QueueItems));
            // Runs after the template is applied, so the ScrollViewer lookup inside it succeeds.
            ApplyButtonStates();
            UpdateScrollViewer += OnScrollViewerScrollRequest;

            // Syncs the toggle with the current processing state, then follows later changes
            // through the event.
            Publish_btn.IsChecked = PublishingServices.IsProcessing;
            PublishingServices.ProcessingStateChanged += OnQueueManagerProcessingStateChanged;
        }
        
        /// <summary>
        /// Preview handler: foreign data is marked None and handled, which stops further
        /// processing. Queue-item data passes through with its effects unchanged.
        /// </summary>
        private void OnNullDragOver(object sender, DragEventArgs e)
        {
            if (!QueueReorderManager.IsQueueItemData(e.Data))
            {
                e.Effects = DragDropEffects.None;
            }

            e.Handled = (e.Effects == DragDropEffects.None);
        }

        /// <summary>
        /// Same rule as OnNullDragOver, applied on DragEnter.
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            if (!QueueReorderManager.IsQueueItemData(e.Data))
            {
                e.Effects = DragDropEffects.None;
            }

            e.Handled = (e.Effects == DragDropEffects.None);
        }

        /// <summary>
        /// For queue-item data, shows the bottom drop bar on the last item, clearing other
        /// indicators first, so a drop on the list lands at the end. The visibility check avoids
        /// resetting on every repeated enter. An empty queue shows nothing.
        /// </summary>
        private void OnNullDragEnter(object sender, DragEventArgs e)
        {
            if (QueueReorderManager.IsQueueItemData(e.Data))
            {
                var item = QueueManager.QueueItems.LastOrDefault();
                if (item != null && !item.IsBottombarVisible)
                {
                    QueueReorderManager.ResetDragIndicators();

                    item.IsBottombarVisible = true;
                }
            }
            else
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Leaving the list hides every drop indicator, so no stale bar marks a target.
        /// </summary>
        private void OnNullDragLeave(object sender, DragEventArgs e)
        {
            QueueReorderManager.ResetDragIndicators();
        }

        private void OnNullDragDrop(object sender, DragEventArgs e)
        {
            // The drop goes to the first item showing a top or bottom bar, otherwise to the last
            // item. With an empty queue, DoDragDrop receives null.
            var dropZoneItem = QueueManager.QueueItems.Where(item => 
                                    item.IsTopbarVisible || item.IsBottombarVisible).FirstOrDefault();

            QueueReorderManager.DoDragDrop(dropZoneItem ?? QueueManager.QueueItems.LastOrDefault(), e.Data);
            e.Handled = true;
        }

        private void OnQueueManagerProcessingStateChanged(object sender, EventArgs e)
            {
            // Keeps the toggle button in step when processing is started or stopped elsewhere.
            Publish_btn.IsChecked = PublishingServices.IsProcessing;
        }

        private void OnAddButtonClicked(object sender, RoutedEventArgs e)
        {
            // The cursor stays AppStarting until the callback, or the SetThumbnails task, sets it
            // back to Arrow.
            Cursor = Cursors.AppStarting;
            // The accounts handler is detached while items are added, so ApplyButtonStates is not
            // queued for each change. It is reattached at the end of the callback.
            AccountManager.AccountsPropertyChanged -= OnAccountsPropertyChanged;
            var parent = System.Windows.Application.Current.MainWindow;
            var browser = new XDFileBrowserController();
            browser.FileBrowserFinished += (s, ee) => 
            {
                if (!string.IsNullOrEmpty(ee.Error))
                {
                    // A browser error is only reported; the callback still processes whatever
                    // assets it received.
                    NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.Critical);
                }
                
                List<QueueItem> newQueueItems = new List<QueueItem>();

                foreach (var file in ee.ListOfAssets.Select(file => file.Uri))
                {
                    // A new item starts with just its source path and a title taken from the file
                    // name without its extension. Media details are filled in later by
                    // SetThumbnails.
                    var item = new QueueItem { MediaInfo = new Framework.Publishing.Descriptors.MediaInfo() { SourceLocation = file.LocalPath } };
                    item.Title = Path.GetFileNameWithoutExtension(file.LocalPath);

                    // The recording check starts before the item joins the queue, but it runs in
                    // the background, so its result can arrive afterwards.
                    if (Path.GetExtension(file.LocalPath) == ".mov")
                        CheckForRecording(item);

                    QueueManager.QueueItems.Add(item);
                    newQueueItems.Add(item);
                }

                if (newQueueItems.Count > 0)
                {
                    // All new items become the selection. The last one gets its comment cell
                    // highlighted and is scrolled into view.
                    var item = newQueueItems.Last();

                    QueueManager.ForceSelectedItems(newQueueItems);

                    SetThumbnails(newQueueItems);

                    item.IsCommentSelected = true;
                    TriggerScrollViewerScrollChange(item);
                }

                // Also runs when no files were chosen, so the cursor is restored in that case too.
                ApplyButtonStates();
                AccountManager.AccountsPropertyChanged += OnAccountsPropertyChanged;
                Cursor = System.Windows.Input.Cursors.Arrow;
            };


            browser.OpenFileBrowser(parent, System.Windows.Controls.SelectionMode.Multiple, DirectoryProperties.ShortcutType.MediaLastBrowsedLocation, DirectoryProperties.ShortcutType.MediaLastBrowsedLocation);
        }

        private void OnRemoveButtonClicked(object sender, RoutedEventArgs e)
        {
            // Deletes the selection, then recomputes button states straight away instead of
            // waiting for the delayed selection handler.
            QueueManager.DeleteSelections();
            ApplyButtonStates();
        }

        private void OnCloseButtonClicked(object sender, RoutedEventArgs e)
        {
            // Finishes any title or comment edit before saving. If an item has both flags set,
            // only the title edit is finalized.
            QueueList.ForEach(item =>
            {
                if (item.IsTitleEditing)
                {
                    item.TriggerFinalizeInputText();
                    item.IsTitleEditing = false;
                }
                else if (item.IsCommentEditing)
                {
                    item.TriggerFinalizeInputText();
                    item.IsCommentEditing = false;
                }
            });

            // The save runs on the thread pool and is not awaited. The window is hidden, not
            // closed, so the same instance can be shown again.
            Task.Run(() => PublishingServices.Save()).ConfigureAwait(false);

            if (IsVisible)
                this.Hide();
        }

        public void OnPublishButtonClicked(object sender, RoutedEventArgs e)
            {
            // AutoShutOff is only updated when starting, and is true when the queue has at least
            // one item.
            if (PublishingServices.IsProcessing == false)
                PublishingServices.AutoShutOff = QueueManager.QueueItems.Count > 0;

            // Starting queues the bin's configured items (new, added or shared) for the processor.
            if (PublishingServices.IsProcessing == false)
            {
                QueueManager.ForceSelectedItems(QueueManager.QueueItems.Where(item => item.State == ProcessingState.Configured).ToList());
                QueueManager.QueueSelections();
            }

            // The toggle comes after queueing, so processing starts with the Configured items
            // already queued. The button and the macro then mirror the new state.
            PublishingServices.IsProcessing = !PublishingServices.IsProcessing;
            Publish_btn.IsChecked = PublishingServices.IsProcessing;
            Shortcuts.GetShortcuts().SendShortcutToMacro("toggle_publishing", PublishingServices.IsProcessing);
        }

        private void OnDuplicateButtonClicked(object sender, RoutedEventArgs e)
        {
            // The selection is copied because adding and selecting the clones changes
            // SelectedItems during the loop.
            var selections = new List<QueueItem>(QueueManager.SelectedItems);

            if (selections.Count > 0)
            {
                var queueItems = new List<QueueItem>();

                foreach (var item in selections)
                {
                    var clone = new QueueItem();
                    // The clone's fresh ID is captured before Reload and assigned back afterwards,
                    // replacing whatever ID Reload set. TryAddID receives it by ref and may change
                    // it.
                    var queueItemID = clone.ID;
                    clone.Reload(item.Serialize());
                    QueueManager.TryAddID(ref queueItemID);
                    clone.ID = queueItemID; clone.IsPublishing = false;
                    // Each copy restarts from Parsed with zero progress and is not publishing,
                    // whatever state its source was in.
                    clone.State = ProcessingState.Parsed; clone.Progress = 0;

                    QueueManager.QueueItems.Add(clone);
                    queueItems.Add(clone);
                }

                // Saved before the selection changes, so the clones are stored even if a later
                // step throws.
                PublishingServices.Save();

                QueueManager.ForceSelectedItems(queueItems);
                QueueManager.ResetHighlightSelections();
                queueItems.Last().IsCommentSelected = true;
                TriggerScrollViewerScrollChange(queueItems.Last());
                SetThumbnails(queueItems);
            }
        }

        /// <summary>
        /// Ignored while the popup is open. It uses the first selected item; ApplyButtonStates only
        /// enables Trim for a single selection.
        /// </summary>
        private void OnTrimButtonClicked(object sender, RoutedEventArgs e)
        {
            if (ClippingPanel_pu.IsOpen)
                return;

            QueueItem selectedItem = QueueManager.SelectedItems.FirstOrDefault();

            if (selectedItem != null)
            {
                // Before the panel has rendered, its size is zero, so 500x400 is used for
                // centering.
                var width = MediaClippingPanel.RenderSize.Width == 0 ? 500 : MediaClippingPanel.RenderSize.Width;
                var height = MediaClippingPanel.RenderSize.Height == 0 ? 400 : MediaClippingPanel.RenderSize.Height;

                SetClippingPosition(width, height);

                // Binding the panel to the item's MediaInfo makes clipping edits go straight into
                // that item.
                this.MediaClippingPanel.DataContext = selectedItem.MediaInfo;
                ClippingPanel_pu.IsOpen = true;

                // Removing the handler before adding it keeps exactly one subscription across
                // repeated opens.
                ClippingPanel_pu.Closed -= ActivateMainWindowOnPopupClosed;
                ClippingPanel_pu.Closed += ActivateMainWindowOnPopupClosed;
            }
        }

        private void ActivateMainWindowOnPopupClosed(object sender, EventArgs e)
        {
            System.Windows.Application.Current.MainWindow.Activate();
        }

        private void OnAccountsPropertyChanged(object sender, EventArgs e)
        {
            // Waits 100 ms on the thread pool, then recomputes at ApplicationIdle priority, after
            // other handlers of the same change have run. Each event schedules its own recompute.
            Task.Run(() =>
            {
                // let the new information settle in
                Task.Delay(100).Wait();

                Dispatcher.Invoke(new Action(() =>
                {
                    ApplyButtonStates();
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

            }).ConfigureAwait(false);
        }

        private void OnSelectedBinItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same delayed recompute as OnAccountsPropertyChanged, triggered by selection changes.
            Task.Run(() =>
            {
                // let the new information settle in
                Task.Delay(100).Wait();

                Dispatcher.Invoke(new Action(() =>
                {
                    ApplyButtonStates();
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

            }).ConfigureAwait(false);
        }

        /// <summary>
        /// If the splitter itself holds keyboard focus, the focused element is made non-focusable.
        /// Whatever was focused is made focusable again about 10 ms later at idle priority.
        /// </summary>
        private void OnGridsplitterMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement)
            {
                var focusElement = Keyboard.FocusedElement;

                if (focusElement == sender)
                    focusElement.Focusable = false;

                Task.Run(() =>
                {
                    // let the new information settle in
                    Task.Delay(10).Wait();

                    Dispatcher.Invoke(() => focusElement.Focusable = true, System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                }).ConfigureAwait(false);
            }
        }

        private void OnScrollViewerScrollRequest(object sender, EventArgs e)
        {
            // Treats VerticalOffset and ViewportHeight as item counts. When ActualHeight is not a
            // multiple of 38, one fewer item counts as visible.
            var queueItem = sender as QueueItem;

            if (queueItem != null)
            {
                var index = QueueManager.QueueItems.IndexOf(queueItem);

                double viewportItemCount = ListBoxScrollViewer.ViewportHeight;
                double viewportOffset = ListBoxScrollViewer.VerticalOffset;

                if (ListBoxScrollViewer.ActualHeight % 38 != 0)
                    viewportItemCount -= 1;

                if (index >= 0)
                {
                    // Scrolls only when the item is outside the visible range: to the item when it
                    // is above, or so that it becomes the last visible row when it is below.
                    // Example: offset 5, visible 7. Index 3 scrolls to 3, index 14 scrolls to 7,
                    // and index 10 does not scroll.
                    if (index < viewportOffset || index > viewportOffset + viewportItemCount)
                    {
                        if (index < viewportOffset)
                            ListBoxScrollViewer.ScrollToVerticalOffset(index);
                        else
                            ListBoxScrollViewer.ScrollToVerticalOffset(index - viewportItemCount);
                    }
                }
            }
        }

        /// <summary>
        /// ForceThumbnailUpdate raises this with the pre-change queue snapshot as the sender. The
        /// constructor subscribes each window instance.
        /// </summary>
        private static event EventHandler QueueItemListUpdated = null;

        public static void TriggerScrollViewerScrollChange(QueueItem item)
        {
            // Does nothing until some window has loaded and subscribed.
            if (UpdateScrollViewer != null)
                UpdateScrollViewer(item, EventArgs.Empty);
        }

        public static void ForceThumbnailUpdate(List<QueueItem> oldItems)
        {
            // Lets code without a window reference pass its snapshot to every window subscribed,
            // so each one builds thumbnails for the items added since.
            if (QueueItemListUpdated != null)
                QueueItemListUpdated(oldItems, EventArgs.Empty);
        }

        private void OnForcedQueueItemListUpdated(object sender, EventArgs e)
        {
            // Any other sender type is ignored.
            if (sender is List<QueueItem>)
            {
                var list = sender as List<QueueItem>;
                UpdateThumbnails(list);
            }
        }

        /// <summary>
        /// Picks current queue items whose ID is not in the snapshot. Example: snapshot IDs {1,2}
        /// and queue IDs {1,2,5,6} give thumbnails for 5 and 6. An added item that reuses an
        /// existing ID is missed.
        /// </summary>
        public void UpdateThumbnails(List<QueueItem> oldItems)
        {
            var newItems = new List<QueueItem>();
            foreach (var item in QueueManager.QueueItems)
                if (oldItems.Where(nItem => nItem.ID == item.ID).FirstOrDefault() == null)
                    newItems.Add(item);

            SetThumbnails(newItems);
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete and Escape act only when no selected item is editing a title or comment.
            // While editing, those keys are left to the text editor.
            var potentialRenamingItem = QueueManager.SelectedItems.Where((item) => 
                    item.IsTitleEditing || item.IsCommentEditing).LastOrDefault();

            if (potentialRenamingItem == null && e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None)
            {
                QueueManager.DeleteSelections();
                return;
            }
            else if (potentialRenamingItem == null && e.Key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
            {
                // With the clipping popup open, Escape calls SetThumbnail on the panel and
                // returns. Otherwise Escape hides the window.
                if (ClippingPanel_pu.IsOpen)
            {
                    this.MediaClippingPanel.SetThumbnail();
                    return;
                    }

                this.Hide();
                return;
            }

            // Presses of a modifier key alone are ignored, so holding Ctrl or Shift neither starts
            // editing nor navigates.
            if (!new Key[] { Key.LeftAlt, Key.LeftCtrl, Key.LeftShift, Key.LWin, Key.RightAlt, Key.RightCtrl, Key.RightShift, Key.RWin, Key.System }.Contains(e.Key))
            {
                // ctrlModifiers are the Ctrl shortcut keys, and selectionModifiers are the keys
                // that move the cell selection. selectedItem is the last selected item with a
                // highlighted title or comment cell.
                var ctrlModifiers = new Key[] { Key.C, Key.V, Key.A, Key.X };
                var selectionModifiers = new Key[] { Key.Return, Key.Tab, Key.Home, Key.End, Key.Next, Key.Prior, Key.Up, Key.Down, Key.Left, Key.Right };
                var selectedItem = QueueManager.SelectedItems.Where((item) => item.IsCommentSelected || item.IsTitleSelected).LastOrDefault();

                // A plain key that is not a navigation key, pressed without Ctrl, turns a
                // highlighted cell into edit mode: the comment cell if highlighted, otherwise the
                // title cell. CapsLock and Insert are excluded.
                if (!selectionModifiers.Contains(e.Key) && Keyboard.Modifiers != ModifierKeys.Control)
                {
                    if (e.Key != Key.CapsLock && e.Key != Key.Capital && e.Key != Key.Insert && selectedItem != null)
                    {
                        if (selectedItem.IsCommentSelected && !selectedItem.IsCommentEditing)
                        {
                            QueueManager.ResetHighlightSelections();
                            selectedItem.IsCommentSelected = selectedItem.IsCommentEditing = true;
                            return;
                        }
                        else if (selectedItem.IsTitleSelected && !selectedItem.IsTitleEditing)
                        {
                            QueueManager.ResetHighlightSelections();
                            selectedItem.IsTitleSelected = selectedItem.IsTitleEditing = true;
                            return;
                        }
                    }
                }
                else
                {
                    if (selectionModifiers.Contains(e.Key))
                    {
                        if (selectedItem != null)
                        {
                            // Page and Home/End moves end any editing on the highlighted item
                            // first.
                            if (e.Key == Key.Home || e.Key == Key.End || e.Key == Key.Next || e.Key == Key.Prior)
                                selectedItem.IsCommentEditing = selectedItem.IsTitleEditing = false;
                        }

                        if (e.Key == Key.Home)
                        {
                            ListBoxScrollViewer.ScrollToHome();
                            QueueManager.SelectFirstItem();
                        }
                        else if (e.Key == Key.End)
                        {
                            ListBoxScrollViewer.ScrollToEnd();
                            QueueManager.SelectLastItem();
                        }
                        else if (e.Key == Key.Next)
                        {
                            QueueItem newSelectedItem = null;

                            // The index just past the visible rows, as offset plus viewport
                            // height, one less when the height is not a multiple of 38. If that
                            // item is already selected, the view moves down a page and the target
                            // moves one page further. Example: offset 0, viewport 10, that item
                            // selected: scroll to 10, target 20, or the last item when the queue
                            // is shorter.
                            int viewportItemCount = (int)(ListBoxScrollViewer.VerticalOffset + ListBoxScrollViewer.ViewportHeight);

                            if (ListBoxScrollViewer.ActualHeight % 38 != 0)
                                viewportItemCount -= 1;

                            // When the queue has no item at that index, for example 8 items and a
                            // target of 10, nothing is selected.
                            if (QueueManager.QueueItems.Count > viewportItemCount)
                            {
                                if (QueueManager.QueueItems[viewportItemCount].IsSelected)
                                {
                                    ListBoxScrollViewer.ScrollToVerticalOffset(viewportItemCount);
                                    viewportItemCount += (int)ListBoxScrollViewer.ViewportHeight;
                                    if (ListBoxScrollViewer.ActualHeight % 38 != 0)
                                        viewportItemCount -= 1;
                                }

                                newSelectedItem = QueueManager.QueueItems.Count > viewportItemCount ? QueueManager.QueueItems[viewportItemCount] : QueueManager.QueueItems.LastOrDefault();
                            }

                            if (newSelectedItem != null)
                            {
                                // Remembers whether the title or the comment column was
                                // highlighted, defaulting to title, so the new item highlights the
                                // same column. No modifier selects only the new item; Shift
                                // extends the selection.
                                var preCellSelection = QueueManager.SelectedItems.Where((sItem) => sItem.IsCommentSelected || sItem.IsTitleSelected).FirstOrDefault();
                                var wasTitleSelected = preCellSelection == null || preCellSelection.IsTitleSelected;

                                if (Keyboard.Modifiers == ModifierKeys.None)
                                    QueueManager.SelectItem(newSelectedItem);
                                else if (Keyboard.Modifiers == ModifierKeys.Shift)
                                    QueueManager.MultiselectItem(newSelectedItem);

                                if (newSelectedItem.IsSelected)
                                {
                                    QueueManager.ResetHighlightSelections();

                                    newSelectedItem.IsTitleSelected = wasTitleSelected;
                                    if (!newSelectedItem.IsTitleSelected)
                                        newSelectedItem.IsCommentSelected = true;
                                }
                            }
                        }
                        else if (e.Key == Key.Prior)
                        {
                            QueueItem newSelectedItem = null;

                            // The first visible index. If that item is already selected, the
                            // target moves one page up and the view scrolls there. A negative or
                            // out-of-range result falls back to the first item. Example: offset
                            // 12, viewport 10, item 12 selected gives 2; offset 3 gives -7, so the
                            // first item.
                            int itemCount = (int)ListBoxScrollViewer.VerticalOffset;

                            if (itemCount < QueueManager.QueueItems.Count && QueueManager.QueueItems[itemCount].IsSelected)
                            {
                                itemCount -= (int)ListBoxScrollViewer.ViewportHeight;
                                ListBoxScrollViewer.ScrollToVerticalOffset(itemCount);
                            }

                            newSelectedItem = itemCount >= 0 && itemCount < QueueManager.QueueItems.Count ? QueueManager.QueueItems[itemCount] : QueueManager.QueueItems.FirstOrDefault();

                            if (newSelectedItem != null)
                            {
                                var preCellSelection = QueueManager.SelectedItems.Where((sItem) => sItem.IsCommentSelected || sItem.IsTitleSelected).FirstOrDefault();
                                var wasTitleSelected = preCellSelection == null || preCellSelection.IsTitleSelected;

                                if (Keyboard.Modifiers == ModifierKeys.None)
                                    QueueManager.SelectItem(newSelectedItem);
                                else if (Keyboard.Modifiers == ModifierKeys.Shift)
                                    QueueManager.MultiselectItem(newSelectedItem);

                                if (newSelectedItem.IsSelected)
                                {
                                    QueueManager.ResetHighlightSelections();

                                    newSelectedItem.IsTitleSelected = wasTitleSelected;
                                    if (!newSelectedItem.IsTitleSelected)
                                        newSelectedItem.IsCommentSelected = true;
                                }
                            }
                        }
                        else if (e.Key == Key.Return)
                        {
                            // Enter on a highlighted cell starts editing it, or, if it is already
                            // editing, moves to the same cell on the next item. With no
                            // highlighted cell it selects the next cell.
                            var item = QueueManager.SelectedItems.Where(sItem => sItem.IsTitleSelected || sItem.IsCommentSelected).FirstOrDefault();

                            if (item != null)
                            {
                                if (item.IsCommentSelected)
                                {
                                    if (item.IsCommentEditing)
                                        QueueManager.SelectNextComment();
                                    else
                                        item.IsCommentEditing = true;
                                }
                                else
                                {
                                    if (item.IsTitleEditing)
                                        QueueManager.SelectNextTitle();
                                    else
                                        item.IsTitleEditing = true;
                                }
                            }
                            else
                            {
                                QueueManager.SelectNextCell();
                            }
                        }
                        else if (e.Key == Key.Tab)
                        {
                            QueueManager.SelectNextCell();
                        }
                        else if (e.Key == Key.Up)
                        {
                            // Up and Down move within the highlighted column, title or comment, to
                            // the previous or next item.
                            var item = QueueManager.SelectedItems.Where(sItem => sItem.IsTitleSelected || sItem.IsCommentSelected).FirstOrDefault();

                            if (item != null)
                            {
                                if (item.IsTitleSelected)
                                    QueueManager.SelectPreviousTitle();
                                else
                                    QueueManager.SelectPreviousComment();
                            }
                        }
                        else if (e.Key == Key.Down)
                        {
                            var item = QueueManager.SelectedItems.Where(sItem => sItem.IsTitleSelected || sItem.IsCommentSelected).FirstOrDefault();

                            if (item != null)
                            {
                                if (item.IsTitleSelected)
                                    QueueManager.SelectNextTitle();
                                else
                                    QueueManager.SelectNextComment();
                            }
                        }
                        else if (e.Key == Key.Left)
                        {
                            // Left acts only from a highlighted comment cell that is not editing;
                            // Right only from a highlighted title cell that is not editing. So
                            // they switch columns without disturbing text editing.
                            var item = QueueManager.SelectedItems.Where(sItem => sItem.IsCommentSelected).FirstOrDefault();

                            if (item != null && item.IsTitleEditing == false && item.IsCommentEditing == false)
                                QueueManager.SelectPreviousCell();
                        }
                        else if (e.Key == Key.Right)
                        {
                            var item = QueueManager.SelectedItems.Where(sItem => sItem.IsTitleSelected).FirstOrDefault();

                            if (item != null && item.IsTitleEditing == false && item.IsCommentEditing == false)
                                QueueManager.SelectNextCell();
                        }

                        // After any navigation key, the highlighted item is scrolled into view and
                        // the queue is saved on the UI thread.
                        var scrollControl = QueueManager.SelectedItems.Where(sItem => (sItem.IsCommentSelected || sItem.IsTitleSelected)).FirstOrDefault();

                        if (scrollControl != null)
                            TriggerScrollViewerScrollChange(scrollControl);

                        PublishingServices.Save();

                        // Left and Right stay unhandled, so an active text editor still receives
                        // them for caret movement.
                        e.Handled = (e.Key != Key.Left && e.Key != Key.Right);

                        return;
                    }
                    else if (ctrlModifiers.Contains(e.Key) && selectedItem != null)
                    {
                        // Requires Ctrl alone and no active edit. C copies and X cuts the
                        // selection. V pastes above the first selected item by index, below the
                        // last item when none is found, or appends to an empty queue. A selects
                        // all.
                        if (Keyboard.Modifiers == ModifierKeys.Control == true && selectedItem.IsTitleEditing == false && selectedItem.IsCommentEditing == false)
                        {
                            if (e.Key == Key.C)
                            {
                                QueueManager.CopySelections();
                                e.Handled = true;
                                return;
                            }
                            else if (e.Key == Key.X)
                            {
                                QueueManager.CutSelections();
                                e.Handled = true;
                                return;
                            }
                            else if (e.Key == Key.V)
                            {
                                if (QueueManager.ClipboardItems.Count > 0)
                                {
                                    // The snapshot taken before pasting lets UpdateThumbnails
                                    // build thumbnails only for the pasted items.
                                    var oldItems = new List<QueueItem>(QueueManager.QueueItems);

                                    var selectedCellItem = QueueManager.GetFirstSelectedItemByIndex();
                                    if (selectedCellItem == null)
                                    {
                                        if (QueueManager.QueueItems.Count > 0)
                                            QueueManager.PasteSelectionsBelow(QueueManager.QueueItems.Last());
                                        else
                                            QueueManager.AddCopiedItems();
                                    }
                                    else
                                        QueueManager.PasteSelectionsAbove(selectedCellItem);

                                    UpdateThumbnails(oldItems);
                                }
                                e.Handled = true;
                                return;
                            }
                            else if (e.Key == Key.A)
                            {
                                QueueManager.SelectAll();
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                    else if (ctrlModifiers.Contains(e.Key) && selectedItem == null)
                    {
                        // With no highlighted cell, only Ctrl+V (which appends the clipboard
                        // items) and Ctrl+A act. Ctrl+C and Ctrl+X fall through unhandled.
                        if (Keyboard.Modifiers == ModifierKeys.Control == true)
                        {
                            if (e.Key == Key.V)
                            {
                                if (QueueManager.ClipboardItems.Count > 0)
                                {
                                    var oldItems = new List<QueueItem>(QueueManager.QueueItems);
                                    QueueManager.AddCopiedItems();
                                    UpdateThumbnails(oldItems);
                                }

                                e.Handled = true;
                                return;
                            }
                            else if (e.Key == Key.A)
                            {
                                QueueManager.SelectAll();
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Index 2 is the Paste item built in OnLoaded. It is enabled only while the clipboard
        /// holds queue items.
        /// </summary>
        private void OnQueueListContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            (QueueList_lb.ContextMenu.Items[2] as MenuItem).IsEnabled = QueueManager.ClipboardItems.Count == 0 ? false : true;
        }
    }
}
