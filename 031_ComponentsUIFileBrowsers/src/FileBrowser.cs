#region Using directives

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.WindowedControls;

using Framework.UI;
using Framework.UI.Graphics;
using Framework.UI.Localization;

using Components.UI.Styles;

using FrameWork.Win32Utilities;

#endregion

namespace Components.UI.FileBrowsers {
    /// <summary>
    /// Interaction logic for FileBrowser.xaml
    /// </summary>
    public partial class FileBrowser : ModalWindow {

        public System.Collections.Generic.List<string> AllowedSessionSubFolderNames = new System.Collections.Generic.List<string>() { "Capture", "Import", "Encodings" };

        #region Private NoReader

        #region class priv ConstData

        private DispatcherPriority LoadWBUS = DispatcherPriority.Input;
        private double ThumbnailDefer = 111.3;
        private double TreeViewSelectItemDefer = 255.3;

        private int YouSpinMeRightRound = 155;
        #endregion
        private Dictionary<string, WriteableBitmap> ProcessedThumbnails = new Dictionary<string, WriteableBitmap>();
        #endregion
        StringBuilder subFolder = new StringBuilder(355);
        private readonly ReaderWriterLockSlim rwlock = new ReaderWriterLockSlim();
        bool? bSelectionIsInReverse = false;
        StringBuilder sbFiles = new StringBuilder(250);
        string ExpandFolder = string.Empty;
        private List<ThumbnailRequest> _ThumbnailRequests = new List<ThumbnailRequest>();
        private Object _ThumbnailRequestsLock = new Object();
        private List<Expander> _listOfExpanders = new List<Expander>();
        private List<double> _listOfHeighsForEachExpander = new List<double>();
        private BackgroundWorker _backgroundWorkerThread = new BackgroundWorker();
        private List<Pair<DirectoryProperties.ShortcutType, string>> _directoriesVisited = new List<Pair<DirectoryProperties.ShortcutType, string>>();
        string _category = string.Empty;
        string _contentVerticalOffset = string.Empty;
        StringBuilder _filterText = new StringBuilder(100);
        List<string> _listOfDeletedFiles = new List<string>();
        System.Timers.Timer _addMediaWarningTimer = new System.Timers.Timer();
        private EventWaitHandle _holdTraversalSignal = new EventWaitHandle(true, EventResetMode.ManualReset);
        private EventWaitHandle _cancelTraversalSignal = new EventWaitHandle(false, EventResetMode.ManualReset);
        StringBuilder _imageDblClicked = new StringBuilder(150);
        private Dictionary<string, WriteableBitmap> _listOfFilesToProcess = new Dictionary<string, WriteableBitmap>();
        private List<int> _listOfProcessedFiles = new List<int>();
        private System.Windows.Threading.DispatcherTimer _mouseTimer = new System.Windows.Threading.DispatcherTimer();
        private List<Uri> _listOfSelectedItems = new List<Uri>();
        private List<double> _lstOfHeighsForEachExpander2 = new List<double>();
        Dictionary<ListBox, List<ListBoxItem>> _dictSelectedListBoxIndex = new Dictionary<ListBox, List<ListBoxItem>>();
        string _pathjBusy = string.Empty;
        string _doubleClickedThumbnail = string.Empty;
        #region private properties

        StringBuilder _stringBuilder = new StringBuilder();
        private List<IEnumerable> _listOfRecordingsGrabWBUSL = new List<IEnumerable>();
        private Dictionary<DirectoryProperties.ShortcutType, string> _dictCategoryHeaders = new Dictionary<DirectoryProperties.ShortcutType, string> {
                { DirectoryProperties.ShortcutType.Video, LocalizedString.GetStringResource("Clips") }, //"Clips"
                { DirectoryProperties.ShortcutType.Image, LocalizedString.GetStringResource("Stills") }, // "Stills"},
                { DirectoryProperties.ShortcutType.PSD, LocalizedString.GetStringResource("Titles") }, //"Titles"},
                { DirectoryProperties.ShortcutType.MyMediaLocations, LocalizedString.GetStringResource("MyMediaLocations") }, //"MyMediaLocations"},
                { DirectoryProperties.ShortcutType.Wav, LocalizedString.GetStringResource("Audio") }, // "Audio"},
                { DirectoryProperties.ShortcutType.Wipe, LocalizedString.GetStringResource("Transitions") }, //"Transitions"},
                { DirectoryProperties.ShortcutType.LiveEvents, LocalizedString.GetStringResource("LiveSets") }, //"Live Sets"},
                { DirectoryProperties.ShortcutType.CustomTransitions, LocalizedString.GetStringResource("OverlayEffects") }, // "Overlay Effects"},
                { DirectoryProperties.ShortcutType.Flow, LocalizedString.GetStringResource("AnimationStores") }, //"Animation Stores"},
                { DirectoryProperties.ShortcutType.FlowFiles, LocalizedString.GetStringResource("FramebufferAnimations") }, //"Framebuffer Animations"},
                { DirectoryProperties.ShortcutType.BVTStyles, LocalizedString.GetStringResource("Borders") }, //"Borders"},
                { DirectoryProperties.ShortcutType.LensFlare, LocalizedString.GetStringResource("LensFlares") }, //"Lens Flares"},
                { DirectoryProperties.ShortcutType.TV3DPowerFX, LocalizedString.GetStringResource("AnimatedTitleEffects") }, //"Animation Title Effects"},
                { DirectoryProperties.ShortcutType.Recents, LocalizedString.GetStringResource("RecentFolders") } //"Recent Folders"}
        };

        // A hashSet of CatTVINameFilesPerExpanders is added to a HashSet, so the distinct GetHashCode combined with the distinct CompareTo
        // allows that TreeViewItems to be added AND their next level subFolders to be handled quick as possible.
        public HashSet<CatTVINameFilesPerExpander> TheMotherList = new HashSet<CatTVINameFilesPerExpander>();

        private BlockingCollection<Dictionary<string, WriteableBitmap>> _processWriteableBitmaps = new BlockingCollection<Dictionary<string,WriteableBitmap>>();

        readonly CancellationTokenSource _cancellationWB = new CancellationTokenSource();
        private CancellationTokenSource _cancellationFileBrowser = new CancellationTokenSource();
        private BlockingCollection<ProcessFolder> _processFolders = new BlockingCollection<ProcessFolder>();
        readonly CancellationTokenSource _cancellationPF = new CancellationTokenSource();
        private bool UserSelectionFound = true;
        #endregion

        #region Constructor
        public FileBrowser(
            string framework,
            SelectionMode selectmode,
            DirectoryProperties.ShortcutType flags,
            DirectoryProperties.ShortcutType flagsWithCorrespondingPNG,
            Window ParentWindow = null,
            Popup ParentPopup = null)
        {

            if (ParentWindow == null) {
                // When no parent is given, the application main window becomes the owner. A Popup
                // owner still takes priority below.
                ParentWindow = ParentWindow = Application.Current.MainWindow;
            }
            TheInputSimulator = new WindowsInput.InputSimulator();
            ImageWidth = 210;
            ImageHeight = 118;
            MediaLocationCount = 0;
            ListOfScrollViewerPos = new Dictionary<int, double>();
            TheWinOwner = ParentWindow;
            ThePopOwner = ParentPopup;
            // InitializeComponent must run before the owner handling, because the named controls
            // such as scrollViewer1 and treeView1 are used later in the constructor.
            InitializeComponent();
            if (ThePopOwner != null) {
                // PresentationSource is null until the popup's child is shown. In that case no
                // owner handle is set, but the dialog still centres on an owner.
                var myHwndSource = (HwndSource)PresentationSource.FromVisual(ThePopOwner.Child);
                if (myHwndSource != null) {
                    IntPtr thePopIntPtr = myHwndSource.Handle;
                    // Window has no public way to take a raw HWND as owner, so the private
                    // owner-handle field is set by reflection. This lets a Popup's HWND own the
                    // dialog, and it ties the dialog to the owner for z-order and minimize.
                    typeof(Window).InvokeMember("_ownerHandle",
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetField,
                        null,
                        this,
                        new object[] { thePopIntPtr });
                    Utilities.FrameworkDebugOutput("ParentSet@Owner", "MEDIA.BROWSER.3");
                }
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else if (TheWinOwner != null) {
                Owner = TheWinOwner;
                Utilities.FrameworkDebugOutput("ParentSet@Owner", "MEDIA.BROWSER.1");
                IntPtr switcherHandle = IntPtr.Zero;
                var hasSwitcherWindow = Application.Current.MainWindow as Controls.ControlsHelper.IHasSwitcherHwnd;
                if (hasSwitcherWindow != null) {
                    switcherHandle = hasSwitcherWindow.GetSwitcherHandle();
                } else {
                    // This fallback is used only when the main window does not expose a switcher
                    // HWND.
                    switcherHandle = new WindowInteropHelper(TheWinOwner).Handle; // This does not work too well w/ MD VideoParent wind - freezes the m/c.
                }
                if (switcherHandle != IntPtr.Zero) {
                    // The switcher HWND overrides the owner handle just set through Owner. Setting
                    // Owner must come first, because Owner writes the same private field. Done the
                    // other way round, the switcher handle would be overwritten.
                    typeof(Window).InvokeMember("_ownerHandle",
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetField,
                        null,
                        this,
                        new object[] { switcherHandle });
                    SwitcherWindowIntPrt = switcherHandle;
                    Utilities.FrameworkDebugOutput("ParentSet@" + switcherHandle.ToString(), "MEDIA.BROWSER.2");
                }
                // Manual placement is needed so that SetWindowScreen can put the dialog on the
                // same monitor as the owner. CenterOwner would override that placement.
                WindowStartupLocation = WindowStartupLocation.Manual;
                var theOwnerScreen = ControlsHelper.GetWindowScreen(new WindowInteropHelper(TheWinOwner).Handle);
                ControlsHelper.SetWindowScreen(TheWinOwner, this, theOwnerScreen);
            }
            this._selectMode = selectmode;
            // Both category masks pass through the same validation. Invalid flag combinations are
            // normalised here, before any folder work starts.
            _primaryCategories = ValidateCategoryEnum(flags);
            _categoriesWithCorrespondingPNG = ValidateCategoryEnum(flagsWithCorrespondingPNG);

            if (DisplayManager.PrimaryDisplay != null &&
                DisplayManager.PrimaryDisplay.CurrentDisplayMode != null) {
                // The 100 pixel margin keeps the dialog smaller than the primary display mode. For
                // example, a 1920x1080 mode caps the window at 1820x980. Both caps are skipped
                // when no display mode is known.
                this.MaxWidth = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Width - 100;    //1748;- Multi Display may shut this down //HAS TO BE THE ACTIVE ONE
                this.MaxHeight = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Height - 100;  //807
            }

            this.SourceInitialized += new EventHandler(InitializeWindowSource);
            _parentFrameWorkName = framework;

            // Thumbnail creation is debounced. Repeated Defer calls push the work back, and only
            // the last call runs, on the UI dispatcher.
            _deferThumbnailCreation = DeferredAction.Create(() =>
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                            {
                                CreateWB4Visible(false); // no defer for FileBrowserVisibleSizeChanged
                            }));
            });

            #region _deferScrollViewer
            // Each flag is cleared only after scrolling, sizing or wheel input has been quiet for
            // the defer interval. Handlers use these flags to hold back work while the user is
            // still moving.
            _deferScrollViewer = DeferredAction.Create(() => {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => {
                    if (scrollviewer1Schrolling) {
                        scrollviewer1Schrolling = false; // Left to right scrolling handler
                    }
                    if (scrollviewer1Sizing) {
                        scrollviewer1Sizing = false; // Image enlargement Handler
                    }
                    if (scrollviewer1MouseWheeling) {
                        scrollviewer1MouseWheeling = false; // Up and down scolling handler
                    }
                }));
            });
            #endregion

            #region _deferThumbnailCreationFlooding
            _deferThumbnailCreationFlooding = DeferredAction.Create(() =>
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                            {
                                CreateWB4Visible(false);
                            }));
            });
            #endregion

            #region _deferTreeViewSelectItem
            _deferTreeViewSelectItem = DeferredAction.Create(() => {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => {
                    // The deferred action can fire after the window has begun to close. Returning
                    // here avoids touching the tree view while it is being torn down.
                    if (AreWeClosingDownShop()) {
                        return;
                    }
                    if (TheMotherList.Count > 0) {
                        // A default tree item is chosen only once every category entry has
                        // finished processing. Choosing earlier could select a node whose files
                        // are not listed yet. An empty list never reaches this point.
                        if (TheMotherList.ToList().TrueForAll((CTFPE) => { return CTFPE.ProcessedAlready; })) {
                            if (treeView1.SelectedItem == null) {
                                // Clearing this flag marks the selection as automatic rather than
                                // chosen by the user.
                                UserSelectionFound = false;
                                SetDefaultTreeViewItem();
                            }
                            _deferThumbnailCreationFlooding.Defer(TimeSpan.FromMilliseconds(ThumbnailDefer));
                        }
                    }
                }));
            });
            #endregion

            #region _deferFiltering
            // Invoke is used instead of BeginInvoke so the filter is in place before the deferred
            // callback returns. Cancelling _cancellationPF makes Invoke throw
            // TaskCanceledException, which is swallowed during shutdown.
            _deferFiltering = DeferredAction.Create(delegate {
                try {
                    this.Dispatcher.Invoke(new Action(delegate {
                        _listOfExpanders.ForEach(le => {
                            var listBox = (le.Content as ListBox); // this could be a listBox of listBoxes
                            // Expanders whose ItemsSource has no default view are skipped. Only
                            // views that exist get a filter.
                            if ((ListCollectionView)CollectionViewSource.GetDefaultView(listBox.ItemsSource) != null) {
                                ((ListCollectionView)CollectionViewSource.GetDefaultView(listBox.ItemsSource)).Filter = lbitem => { // is item, is the new type, has .uri, .LocalPath & .ToLower
                                    // The match is a case-insensitive substring test on the file
                                    // name only, not the folder. For example, filter "cam" matches
                                    // C:\Media\Camera1.mov. An empty filter matches every item.
                                    return System.IO.Path.GetFileName(((WriteableBitmapUriSource)lbitem).uri.LocalPath.ToLower()).Contains(_filterText.ToString().ToLower());
                                };
                            }
                        });
                    }), DispatcherPriority.Normal, _cancellationPF.Token);
                } catch (TaskCanceledException) {
                }
            });
            #endregion

            // The starting category comes from UserHandlerCategory only when that value names a
            // defined ShortcutType. Otherwise CurrentCategory keeps its default.
            if (String.IsNullOrEmpty(_category)) {
                _category = !String.IsNullOrEmpty(UserHandlerCategory) ? UserHandlerCategory : string.Empty;
                if (!String.IsNullOrEmpty(_category) && (Enum.IsDefined(typeof(DirectoryProperties.ShortcutType), _category))) {
                    CurrentCategory = (DirectoryProperties.ShortcutType)Enum.Parse(typeof(DirectoryProperties.ShortcutType), _category);
                }
            }

            #region DefferEventFBNewlyReceived
            // When new media arrives, the controls and every per-expander file list and bitmap
            // list are cleared before reprocessing. Skipping the clear would show stale and
            // duplicate thumbnails.
            DeferEventFBNewlyReceived = new DeferAction<CatTVINameFilesPerExpander, DirectoryProperties.ShortcutType, string>((ctnfpe, cat, path) => {
                this.Dispatcher.Invoke(new Action(() => {
                    // Set to true so the arriving path counts as a user choice and the
                    // default-selection logic does not replace it.
                    UserSelectionFound = true;
                    ClearControls(true, false);
                    ControlsHelper.ForEach(ctnfpe.TheFilesPerExpander, (kv) => { kv.Value.Clear(); });
                    ControlsHelper.ForEach(ctnfpe.TheWBUSListPerExpander, (kv) => { kv.Value.Clear(); });
                    ExpandFolder = path;
                    ProcessNewMedia(cat, path);
                }));
            });
            #endregion

            FileBrowserNewReceived += FileBrowser_FileBrowserNewReceived;

            #region Make friends with _deferScrollViewer
            this.scrollViewer1.LayoutUpdated += scrollViewer1_LayoutUpdated;
            this.scrollViewer1.ScrollChanged += ScrollViewer1ScrollChanged;
            this.scrollViewer1.MouseWheel += scrollViewer1_MouseWheel;
            this.scrollViewer1.SizeChanged += scrollViewer1_SizeChanged;
            this.scrollViewer1.PanningMode = PanningMode.VerticalOnly;
            #endregion

            #region Process Folders Thread
            // This consumer thread drains _processFolders. It is a background thread, so it cannot
            // keep the process alive after the dialog closes.
            _processFoldersAndFilesThread = new Thread(ProcessFoldersThread);
            _processFoldersAndFilesThread.Name = "UI.ProcessFoldersThread";
            _processFoldersAndFilesThread.Priority = ThreadPriority.Normal;
            _processFoldersAndFilesThread.IsBackground = true;
            _processFoldersAndFilesThread.Start();
            #endregion


            #region Process WBs Thread // was LIFO Thread
            // This second background consumer builds the WriteableBitmaps. Splitting it from
            // folder traversal keeps a slow thumbnail decode from blocking directory listing.
            _processWBsThread = new Thread(ProcessWBsThread);
            _processWBsThread.Name = "UI.ProcessWBsThread";
            _processWBsThread.Priority = ThreadPriority.Normal;
            _processWBsThread.IsBackground = true;
            _processWBsThread.Start();
            #endregion

            // A double-click closes the dialog with that item. It becomes the result only when
            // nothing else is selected, so an existing multi-selection takes priority. Setting
            // DialogResult to true ends ShowDialog.
            deferMediaBrowserClose = new DeferAction<object>((ObjValue) => {
                var theChosenMedia = (Uri)ObjValue;
                if (_listOfSelectedItems.Count() == 0) {
                    _listOfSelectedItems.Add(theChosenMedia);
                }
                _doubleClickedThumbnail = theChosenMedia.LocalPath;
                base.DialogResult = true;
            });
        }
        #endregion

        /// <summary>
        /// BackGround Process loads thumbnails into ListBox which uses "List" visualization
        /// </summary>
        #region only BackgroundApplication notified version
        private void GetMediaReady2() {
            // create a list of all the media files so the WBUSList can be created move to the BackgroundWorker Thread
            for (int i = 0; i < DictCategoryMappedToDirectory.Count; i++) {
                // ElementAt(i) walks the dictionary on every call, so this loop is quadratic in
                // the number of categories. The categories are few.
                var kv = DictCategoryMappedToDirectory.ElementAt(i);
                DirectoryProperties.ShortcutType cat = kv.Key;
                var listOfDirectories = kv.Value;
                foreach (var dir in listOfDirectories) {
                    // This exits only the inner folder loop. The outer loop goes on to the next
                    // category and checks again there.
                    if (AreWeClosingDownShop()) { break; }
                    if (!string.IsNullOrEmpty(dir) && !string.IsNullOrWhiteSpace(dir)) {
                        ProcessNewMedia(cat, dir);
                    }
                }
            }
        }

        /// <summary>
        /// User Selected 'MY MEDIA LOCATIONS'
        /// BackGround Process loads a custom IEnumerable List into ListBox which uses "WrapPanel" visualization
        /// </summary>
        // In any case, the signalling paradigm fires off a string and I can tweak it to add more features
        private void ProcessNewMedia(DirectoryProperties.ShortcutType theCat, string dir) {
            // Blank or whitespace-only paths are ignored, so no request is queued for them.
            if (string.IsNullOrEmpty(dir) || string.IsNullOrWhiteSpace(dir)) {
                return;
            }
            ProcessFolder pf;
            // MyMedia and Recents are queued as single top-level folders with no sub-folder
            // watching. They return before the session-capture checks below.
            if (theCat == DirectoryProperties.ShortcutType.MyMediaLocations) {
                pf = new ProcessFolder(dir, // if cat is myMedia, dir is the entire list and each folder has a dir, else dir is one of the MyMedia dirs
                   TreeViewItemNameLevel.TopLevelFolderOnly, // expects only top level folders - supresses watching for a sub folder change
                   new KeyValuePair<DirectoryProperties.ShortcutType, Pair<string, List<string>>>(theCat, // special
                       new Pair<string, List<string>>(string.Empty, // the second arg is for capture recordings - LIST is not used with MyMedia
                            new List<string> { ControlsHelper.TrimIfEndsWith(dir, @"\") })));
                _processFolders.Add(pf);
                return;
            }
            if (theCat == DirectoryProperties.ShortcutType.Recents) {
                pf = new ProcessFolder(dir, // dir is the [ALREADY] UserHandlerFolder which is either Capture or Import as in MEDIA CATEGORY = RECENTS; UserHandlerFolder == Capture | UserHandlerFolder == Import
                   TreeViewItemNameLevel.TopLevelFolderOnly, // expects only top level folders single ended - supresses watching files from 2nd level folders
                   new KeyValuePair<DirectoryProperties.ShortcutType, Pair<string, List<string>>>(theCat, // special
                   new Pair<string, List<string>>(string.Empty, // the second arg is for capture recordings - LIST is not used with RECENTS
                        new List<string> { ControlsHelper.TrimIfEndsWith(dir, @"\") })));
                _processFolders.Add(pf);
                return;
            }

            // The Count > 1 test means this branch runs only after the initial load has produced
            // more than one entry and all of them are processed. Otherwise the first-load branch
            // below is used.
            if (TheMotherList.Count > 1 && TheMotherList.ToList().TrueForAll((CTFPE) => { return CTFPE.ProcessedAlready; })) {
                var condCaptureSession = (theCat == DirectoryProperties.ShortcutType.Video || theCat == DirectoryProperties.ShortcutType.Image) && ControlsHelper.FastEquals(UserHandlerFolder, SessionName);
                // These names are crossed over on purpose. The Image category with Recent pairs
                // with the recordings check, and Video with Recent pairs with the grabs check.
                var condCaptureClipsRecent = theCat == DirectoryProperties.ShortcutType.Image && ControlsHelper.FastEquals(UserHandlerFolder, @"Recent");
                var condCaptureStillsRecent = theCat == DirectoryProperties.ShortcutType.Video && ControlsHelper.FastEquals(UserHandlerFolder, @"Recent");
                // StartsWith compares by prefix, so the capture folder must lie under dir for its
                // session recordings to be listed instead of a normal folder scan.
                if ((condCaptureSession || condCaptureStillsRecent) && !String.IsNullOrEmpty(CaptureClips) && AllRecordDirectories != null && CaptureClips.StartsWith(dir)) {

                    AddSessionRecordings();

                    // The session name replaces the folder name. The list of record directories is
                    // walked only through the allowed Capture, Import and Encodings sub-folders.
                    pf = new ProcessFolder(dir, // sent from GetMedia/StatusProvider if cat is myMedia, dir is the entire list and each folder has a dir, else dir is one of the MyMedia dirs
                       TreeViewItemNameLevel.TopLevelFolderOnly, // expects only top level folders - supresses watching for a sub folder change
                       new KeyValuePair<DirectoryProperties.ShortcutType, Pair<string, List<string>>>(theCat,
                           new Pair<string, List<string>>(SessionName,
                                AllRecordDirectories.ToList())), // to save space, just supress the folder Name and let he WBUSL know to use it's header
                       AllowedSessionSubFolderNames);
                    _processFolders.Add(pf);
                    return;
                }
                // Grabs follow the same rule as recordings, but use CaptureStills and the grab
                // directories.
                if ((condCaptureSession || condCaptureClipsRecent) && !String.IsNullOrEmpty(CaptureStills) && AllGrabDirectories != null && CaptureStills.StartsWith(dir)) {

                    AddSessionGrabs();

                    pf = new ProcessFolder(dir, // sent from GetMedia/StatusProvider if cat is myMedia, dir is the entire list and each folder has a dir, else dir is one of the MyMedia dirs
                       TreeViewItemNameLevel.TopLevelFolderOnly, // expects only top level folders - supresses watching for a sub folder change
                       new KeyValuePair<DirectoryProperties.ShortcutType, Pair<string, List<string>>>(theCat,
                           new Pair<string, List<string>>(SessionName,
                                AllGrabDirectories.ToList())), // to save space, just supress the folder Name and let he WBUSL know to use it's header
                       AllowedSessionSubFolderNames);
                    _processFolders.Add(pf);
                    return;
                }

                pf = new ProcessFolder(dir, // if cat is myMedia, dir is the entire list and each folder has a dir, else dir is one of the MyMedia dirs
                   TreeViewItemNameLevel.TopAndSubLevelFolders, // expects only top level folders - interacts with watch to know when a sub folder changed & reports back
                   new KeyValuePair<DirectoryProperties.ShortcutType, Pair<string, List<string>>>(theCat, // special
                            new Pair<string, List<string>>(string.Empty,
                                new List<string> { dir })));
                _processFolders.Add(pf);
                return;

            } else {
                // On first load, a session folder is queued in addition to the normal folder scan
                // that follows. Because nothing returns here, both requests are added.
                if (theCat == DirectoryProperties.ShortcutType.Video &&
                    !String.IsNullOrEmpty(CaptureClips) && AllRecordDirectories != null && CaptureClips.StartsWith(dir)) {

                    AddSessionRecordings();

                    pf = new ProcessFolder(dir, // sent from GetMedia/StatusProvider if cat is myMedia, dir is the entire list and each folder has a dir, else dir is one of the MyMedia dirs
                       TreeViewItemNameLevel.TopLevelFolderOnly, // expects only top level folders - supresses watching for a sub folder change
                       new KeyValuePair<DirectoryProperties.ShortcutType, Pair<string, List<string>>>(theCat,
                           new Pair<string, List<string>>(SessionName,
                                AllRecordDirectories.ToList())), // to save space, just supress the folder Name and let he WBUSL know to use it's header
                       AllowedSessionSubFolderNames);
                    _processFolders.Add(pf);
                } else if (theCat == DirectoryProperties.ShortcutType.Image &&
                                !String.IsNullOrEmpty(CaptureStills) && AllGrabDirectories != null && CaptureStills.StartsWith(dir)) {

                    AddSessionGrabs();

                    pf = new ProcessFolder(dir, // sent from GetMedia/StatusProvider if cat is myMedia, dir is the entire list and each folder has a dir, else dir is one of the MyMedia dirs
                       TreeViewItemNameLevel.TopLevelFolderOnly, // expects only top level folders - supresses watching for a sub folder change
                       new KeyValuePair<DirectoryProperties.ShortcutType, Pair<string, List<string>>>(theCat,
                           new Pair<string, List<string>>(SessionName,
                                AllGrabDirectories.ToList())), // to save space, just supress the folder Name and let he WBUSL know to use it's header
                       AllowedSessionSubFolderNames);
                    _processFolders.Add(pf);
                }
                pf = new ProcessFolder(dir, // sent from GetMedia/StatusProvider if cat is myMedia, dir is the entire list and each folder has a dir, else dir is one of the MyMedia dirs
                       TreeViewItemNameLevel.TopAndSubLevelFolders, // expects only top level folders - interacts with watch to know when a sub folder changed & reports back
                       new KeyValuePair<DirectoryProperties.ShortcutType, Pair<string, List<string>>>(theCat, // special
                                new Pair<string, List<string>>(string.Empty,
                                    new List<string> { dir })));
                _processFolders.Add(pf);
            }
        }

        private void AddSessionRecordings() {
            CatTVINameFilesPerExpander CTNFPE = null;
            // The Recent entry is created only once. When it is new, its header is posted at Send
            // priority so it comes ahead of pending normal-priority UI work.
            if (!GetPreviousCTFPEifExist(DirectoryProperties.ShortcutType.Video, @"Recent", out CTNFPE, true)) {
                CTNFPE = new CatTVINameFilesPerExpander();
                CTNFPE.TheCat = DirectoryProperties.ShortcutType.Video;
                CTNFPE.InitDir = @"Recent";
                CTNFPE.ProcessedAlready = true;
                CTNFPE.TreeViewItemName = @"Recent";
                // The two file paths become two expanders. Index 0 holds the recording in progress
                // and index 1 holds the completed recordings, which matches the
                // ShowExpanderListBox indices below.
                CTNFPE.AddFilePath(_inProgress); // first Recent record in progress
                CTNFPE.AddFilePath(_complete); // second  Recent record complete
                // should be done already, otherwise second Grab Header will be missing
                this.Dispatcher.BeginInvoke((Action)(() => {
                    BakGrndProgressChanged(null, new ProgressChangedEventArgs(-1, CTNFPE)); // this should only happen once since it is part of an IF
                }), DispatcherPriority.Send);
            }

            // The list boxes are refreshed right away only while the user is viewing Video and
            // Recent. Otherwise they fill when that node is selected.
            if (CurrentCategory == DirectoryProperties.ShortcutType.Video && ControlsHelper.FastEquals(UserHandlerFolder, @"Recent")) {
                try {
                    this.Dispatcher.Invoke(new Action(() => {
                        ShowExpanderListBox(0, _inProgress, CTNFPE); // this was from the first position of the bg wklist
                    }), DispatcherPriority.Normal, _cancellationPF.Token); // for the CaptureRecord this updates the ListBox without invoking the listbox to show the expander headers which are underneath
                    this.Dispatcher.Invoke(new Action(() =>
                   {
                       ShowExpanderListBox(1, _complete, CTNFPE); // this was from the first position of the bg wklist
                   }), DispatcherPriority.Normal, _cancellationPF.Token); // for the CaptureRecord this updates the ListBox without invoking the listbox to show the expander headers which are underneath
                } catch (TaskCanceledException) {
                }
            }
        }

        private void AddSessionGrabs() {
            CatTVINameFilesPerExpander CTNFPE = null;
            if (!GetPreviousCTFPEifExist(DirectoryProperties.ShortcutType.Image, @"Recent", out CTNFPE, true)) {
                CTNFPE = new CatTVINameFilesPerExpander();
                CTNFPE.TheCat = DirectoryProperties.ShortcutType.Image;
                CTNFPE.InitDir = @"Recent";
                CTNFPE.ProcessedAlready = true;
                CTNFPE.TreeViewItemName = @"Recent"; // should = what TreeView thinks it is..
                // Grabs have no in-progress state, yet two paths are still added so the entry
                // keeps the same two-slot shape as recordings.
                CTNFPE.AddFilePath(@"Recent"); // no complete / in progress for CaptureGRAB
                CTNFPE.AddFilePath(@"Recent"); // no complete / in progress for CaptureGRAB
                // should be done already, otherwise second Grab Header will be missing
                this.Dispatcher.BeginInvoke((Action)(() => {
                    BakGrndProgressChanged(null, new ProgressChangedEventArgs(-1, CTNFPE)); // this should only happen once since it is part of an IF
                }), DispatcherPriority.Send);
            }

            if (CurrentCategory == DirectoryProperties.ShortcutType.Image && ControlsHelper.FastEquals(UserHandlerFolder, @"Recent")) {
                try {
                    this.Dispatcher.Invoke(new Action(() => { 
                        // Only expander 0 is refreshed, because every grab is shown under one
                        // header.
                        ShowExpanderListBox(0, "Recent", CTNFPE); 
                    }), DispatcherPriority.Normal, _cancellationPF.Token); // returns nothing; is what it is
                } catch (TaskCanceledException) {
                }
            }
        }
        #endregion
    }
}
