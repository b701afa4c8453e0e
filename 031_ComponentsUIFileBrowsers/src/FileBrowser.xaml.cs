/*
 * Holds the state of a modal file-browser window, split across the partial class. It declares WPF
 * dependency properties for the recent clip and still counts and for multi-select. It also
 * declares the category and folder settings, worker-thread and deferred-action handles, and Win32
 * interop entry points. Category, tree-view item name and hidden-extension tables live in static
 * fields, so every FileBrowser instance in the process reads and writes the same values. The
 * static constructor registers the dependency properties and seeds the category-to-extension pairs
 * before any instance is created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Shapes;
using Components.UI.Config;
using Components.UI.Styles;
using Components.UI.WindowedControls;
using Framework.UI;

namespace Components.UI.FileBrowsers
{
    /// <summary>
    /// Inherits from ModalWindow as to act like a popup, with a fading overlay.
    /// This window is the file browser for all sessions.
    /// This window has the ability to switch most recently used directories, to mark
    /// directories as media locations, and to browse files.These categories are based
    /// off of the media locations under the media tab in the config/preferences.
    /// </summary>
    public partial class FileBrowser : ModalWindow
    {
        /// <summary>
        /// These dependency properties are registered in the static constructor, and their values
        /// live in the WPF property system. The CLR properties below only box and unbox through
        /// GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty RecentClipFileNumProperty;
        public static readonly DependencyProperty RecentStillFileNumProperty;
        public static readonly DependencyProperty MultiSelectProperty;
        /// <summary>
        /// This flag is public and volatile, so a write made on one thread is seen by other threads
        /// without a stale cached read.
        /// </summary>
        public volatile bool UserCancelled;
        private bool buggerBreak;
        /// <summary>
        /// This field is static, so it is shared by every FileBrowser instance. It is read and
        /// written through the static CurrentCategory property and the instance UserHandlerCategory
        /// property.
        /// </summary>
        private static DirectoryProperties.ShortcutType _currentCategory;
        private static string CurrentTreeViewItemName;
        public static readonly DependencyProperty IsCurrentTreeViewItemMediaProperty;
        /// <summary>
        /// Both lists are created empty in the static constructor. Readonly fixes only the list
        /// references, so their contents can still change.
        /// </summary>
        public static readonly List<string> ListOfHiddenExtensions;
        public static readonly List<DirectoryProperties.ShortcutType> PreferredCategoryOrder;
        /// <summary>
        /// This is a list of pairs rather than a Dictionary so that one category can carry several
        /// extensions. The static constructor adds PhotoshopFiles twice, which a Dictionary would
        /// reject with a duplicate-key exception.
        /// </summary>
        internal static readonly List<KeyValuePair<DirectoryProperties.ShortcutType, string>> DictOfFilterHiddenExtensions;
        private volatile bool PFTrulyDead;
        private volatile bool WBTrulyDead;
        private bool scrollviewer1Schrolling;
        private bool scrollviewer1Sizing;
        private bool scrollviewer1MouseWheeling;
        private volatile bool bIsUsingShift;
        private double diff;
        private RecentFilesChangedEventArgs _rfceaStored;
        private bool _fileBrowserLoaded;
        /// <summary>
        /// These are Win32 message identifiers written in decimal: 274 is 0x0112, 70 is 0x0046 and
        /// 562 is 0x0232.
        /// </summary>
        private const int WM_SYSCOMMAND = 274;
        private const int WM_WINDOWPOSCHANGING = 70;
        private const int WM_EXITSIZEMOVE = 562;
        private HwndSource _hwndSource;
        private const int _mediaRecursionDepth = 1;
        private const int _maxTimeToRecurse = 5000;
        private const string _sessionRecording = "Recent";
        private const string _inProgress = "In Progress";
        private const string _complete = "Complete";
        private const string _sessionGrabs = "Recent";
        private const string _capture = "Capture";
        private const string _custom = "Custom";
        private const string _recent = "Received";
        private SelectionMode _selectMode;
        private DirectoryProperties.ShortcutType _categoriesWithCorrespondingPNG;
        private string _parentFrameWorkName;
        private static StringBuilder _loadedFirstTimeAlready;
        private int _maxListboxes;
        private static SourceLevels _level;
        private ContextMenu _cm;
        private bool _removeAddMediaFolder;
        private DirectoryProperties.ShortcutType _primaryCategories;
        /// <summary>
        /// This counter is static and volatile, and the static constructor starts it at -1 before
        /// any instance exists.
        /// </summary>
        private static volatile int _currentDir;
        private DeferredAction _deferScrollViewer;
        private DeferredAction _deferTreeViewSelectItem;
        private DeferredAction _deferThumbnailCreation;
        private DeferredAction _deferThumbnailCreationFlooding;
        private DeferredAction _deferFiltering;
        private volatile bool _fileBrowserUnLoading;
        private volatile bool _gotKeyboardFocus;
        private bool _ignoreEnter;
        /// <summary>
        /// This flag is shared across instances and starts as true, set in the static constructor.
        /// </summary>
        private static volatile bool _isFiltering;
        public Dictionary<DirectoryProperties.ShortcutType, List<string>> DictShowEvenIfEmpty;
        /// <summary>
        /// An ILookup can map one key to several entries, and looking up a key it lacks returns an
        /// empty sequence rather than throwing.
        /// </summary>
        private ILookup<string, CatTVINameFilesPerExpander> LookUpMotherListByTreeViewItemName;
        private ILookup<DirectoryProperties.ShortcutType, CatTVINameFilesPerExpander> LookUpMotherListByCategory;
        private Thread _processWBsThread;
        private Thread _processFoldersAndFilesThread;
        public static Thread StartupThread;
        private Ellipse ClipEllipse;
        private Ellipse StillEllipse;
        private TextBlock RecentClipTB;
        private TextBlock RecentStillTB;
        private DeferAction<CatTVINameFilesPerExpander, DirectoryProperties.ShortcutType, string> DeferEventFBNewlyReceived;
        private DeferAction<object> deferMediaBrowserClose;

        [DllImport("shlwapi.dll", EntryPoint = "PathIsNetworkPath")]
        private static extern bool PathIsNetworkPath(string pszPath);

        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Passing IntPtr.Zero as lpRect marks the whole client area for repaint, and bErase
        /// controls whether the background is erased first.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "InvalidateRect")]
        private static extern bool InvalidateRect(IntPtr hWnd, IntPtr lpRect, bool bErase);

        /// <summary>
        /// UpdateWindow paints at once if the window has a pending update region, so it is
        /// typically paired with InvalidateRect to force an immediate repaint.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "UpdateWindow")]
        private static extern bool UpdateWindow(IntPtr hWnd);

        /// <summary>
        /// CharSet.Auto picks the Unicode form of SendMessage on modern Windows. The call blocks
        /// until the target window has processed the message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        public Dictionary<DirectoryProperties.ShortcutType, List<string>> DictCategoryMappedToDirectory { get; set; }

        public List<FileType> ListFileType { get; set; }

        public Dictionary<DirectoryProperties.ShortcutType, List<string>> CategoryExtensions { get; set; }

        public List<string> ListMediaLocations { get; set; }

        public QueueSizeLimited<string> ListRecentFolders { get; set; }

        public string SessionName { get; set; }

        public string SessionClips { get; set; }

        public string SessionGrabs { get; set; }

        public HashSet<string> AllRecordDirectories { get; set; }

        public HashSet<string> AllGrabDirectories { get; set; }

        public int ImageWidth { get; set; }

        public int ImageHeight { get; set; }

        public int MediaLocationCount { get; set; }

        public Window TheWinOwner { get; set; }

        public Popup ThePopOwner { get; set; }

        /// <summary>
        /// This property wraps the static CurrentTreeViewItemName, so setting it on one instance
        /// changes FolderName and UserHandlerFolder for all instances.
        /// </summary>
        public string FolderName
        {
            get { return CurrentTreeViewItemName; }
            set { CurrentTreeViewItemName = value; }
        }

        public string UserHandlerCategory
        {
            get { return CurrentCategory.ToString(); }
            // The raw string is stored first. CurrentCategory changes only when the string exactly
            // matches a defined ShortcutType name, and both Enum.IsDefined and Enum.Parse compare
            // with case sensitivity here. For example, setting "Effects" switches the category,
            // but "effects", "" or null leave the previous category in place. The getter then
            // still reports that previous category, not the rejected text.
            set
            {
                _category = value;
                if (!string.IsNullOrEmpty(_category) && Enum.IsDefined(typeof(DirectoryProperties.ShortcutType), _category))
                {
                    CurrentCategory = (DirectoryProperties.ShortcutType)Enum.Parse(typeof(DirectoryProperties.ShortcutType), _category);
                }
            }
        }

        public string UserHandlerFolder
        {
            get { return FolderName; }
            set { FolderName = value; }
        }

        /// <summary>
        /// The getter casts the boxed value back to int; the registered default is 0.
        /// </summary>
        public int RecentClipFileNum
        {
            get { return (int)GetValue(RecentClipFileNumProperty); }
            set { SetValue(RecentClipFileNumProperty, value); }
        }

        public int RecentStillFileNum
        {
            get { return (int)GetValue(RecentStillFileNumProperty); }
            set { SetValue(RecentStillFileNumProperty, value); }
        }

        /// <summary>
        /// Changing this value runs MyValueChanged, which is attached in the metadata of the
        /// registration.
        /// </summary>
        public bool MultiSelect
        {
            get { return (bool)GetValue(MultiSelectProperty); }
            set { SetValue(MultiSelectProperty, value); }
        }

        public string UserHandlerContentVerticalOffset { get; set; }

        public Dictionary<int, double> ListOfScrollViewerPos { get; set; }

        public Dictionary<DirectoryProperties.ShortcutType, string> TopDirectory { get; set; }

        /// <summary>
        /// This property is static and simply passes through to _currentCategory.
        /// </summary>
        public static DirectoryProperties.ShortcutType CurrentCategory
        {
            get { return _currentCategory; }
            set { _currentCategory = value; }
        }

        public event EventHandler FileBrowserClosing;

        public event EventHandler<RecentFilesChangedEventArgs> FileBrowserNewReceived;

        /// <summary>
        /// This runs once per process before the first FileBrowser is used. The dependency
        /// properties must be registered here, because the instance wrappers call GetValue and
        /// SetValue on these static fields.
        /// </summary>
        static FileBrowser()
        {
            RecentClipFileNumProperty = DependencyProperty.Register("RecentClipFileNum", typeof(int), typeof(FileBrowser), new PropertyMetadata(0));
            RecentStillFileNumProperty = DependencyProperty.Register("RecentStillFileNum", typeof(int), typeof(FileBrowser), new PropertyMetadata(0));
            // Only MultiSelect gets a change callback. The two counters default to 0 and have no
            // callback.
            MultiSelectProperty = DependencyProperty.Register("MultiSelect", typeof(bool), typeof(FileBrowser), new PropertyMetadata(false, MyValueChanged));
            _loadedFirstTimeAlready = new StringBuilder();
            _currentDir = -1;
            _isFiltering = true;
            StartupThread = null;
            DictOfFilterHiddenExtensions = new List<KeyValuePair<DirectoryProperties.ShortcutType, string>>();
            // This property uses UIPropertyMetadata with a default of false.
            IsCurrentTreeViewItemMediaProperty = DependencyProperty.Register("IsCurrentTreeViewItemMedia", typeof(bool), typeof(FileBrowser), new UIPropertyMetadata(false));
            ListOfHiddenExtensions = new List<string>();
            PreferredCategoryOrder = new List<DirectoryProperties.ShortcutType>();
            // Each pair ties a category to one file extension. A category may appear more than
            // once: PhotoshopFiles is added for both ".psd" and ".psdz", so a search by category
            // returns two entries for it.
            DictOfFilterHiddenExtensions.Add(new KeyValuePair<DirectoryProperties.ShortcutType, string>(DirectoryProperties.ShortcutType.Transitions, ".trans"));
            DictOfFilterHiddenExtensions.Add(new KeyValuePair<DirectoryProperties.ShortcutType, string>(DirectoryProperties.ShortcutType.OfxPlugins, ".ofx"));
            DictOfFilterHiddenExtensions.Add(new KeyValuePair<DirectoryProperties.ShortcutType, string>(DirectoryProperties.ShortcutType.LiveSets, ".liveset"));
            DictOfFilterHiddenExtensions.Add(new KeyValuePair<DirectoryProperties.ShortcutType, string>(DirectoryProperties.ShortcutType.PhotoshopFiles, ".psd"));
            DictOfFilterHiddenExtensions.Add(new KeyValuePair<DirectoryProperties.ShortcutType, string>(DirectoryProperties.ShortcutType.PhotoshopFiles, ".psdz"));
            DictOfFilterHiddenExtensions.Add(new KeyValuePair<DirectoryProperties.ShortcutType, string>(DirectoryProperties.ShortcutType.Effects, ".effect"));
            DictOfFilterHiddenExtensions.Add(new KeyValuePair<DirectoryProperties.ShortcutType, string>(DirectoryProperties.ShortcutType.Flares, ".flare"));
        }
    }
}
