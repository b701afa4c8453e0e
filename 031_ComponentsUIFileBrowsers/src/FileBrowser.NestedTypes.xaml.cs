/*
 * Holds the helper types used by the file browser window, plus two top-level classes.
 * CatTVINameFilesPerExpander keeps, for each folder path key, a set of file names and an
 * observable collection of bitmap sources. It lets a caller attach one change handler per folder
 * and tracks pending work with a lock-guarded counter; when that counter falls to zero,
 * ProcessedAlready is set. NaturalStringComparer hands ordering to the Windows shell's logical
 * string compare. ProcessFolder bundles fixed inputs for one folder job, and OldWindow lets a raw
 * window handle be passed where WinForms expects an IWin32Window.
 */
#region Using Directives

using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Security.Policy;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections.Specialized;
using Framework.UI;
using Framework.UI.Globals;
using Components.UI.Core;
using Components.UI.Constants;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.Config;
using Components.UI.Styles;
using Components.UI.Globals;
using Components.UI.WindowedControls;
using Framework.UI.Localization;
using Components.UI.ValueConverters;
using System.Windows.Shell;
using System.Timers;
using Components.UI.VisualHelpers;
using Components.UI.Events;
using Components.UI.SubTypeConverters;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using VisualHelpers;
using System.Windows.Forms;

#endregion

namespace Components.UI.FileBrowsers
{
    public partial class FileBrowser : ModalWindow
    {
        /// <summary>
        /// Values start at 1, so default(ResizeDirection), which is 0, matches no named member.
        /// </summary>
        public enum ResizeDirection
        {
            Left = 1,
            Right = 2,
            Top = 3,
            TopLeft = 4,
            TopRight = 5,
            Bottom = 6,
            BottomLeft = 7,
            BottomRight = 8
        }

        /// <summary>
        /// Sequential layout keeps the fields in the same order and size as the native Win32
        /// WINDOWPOS structure, so it can be marshaled from a window message pointer; reordering or
        /// retyping fields would break that mapping.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct WINDOWPOS
        {
            public IntPtr hwnd;
            public IntPtr hwndInsertAfter;
            public int x;
            public int y;
            public int cx;
            public int cy;
            public int flags;
        }

        /// <summary>
        /// Only CameFromNada is given a value (0); the other two follow implicitly as 1 and 2.
        /// </summary>
        public enum eCameFrom { CameFromNada = 0, CameFromConstructor, CameFromAddMediaDlg };
        
        /// <summary>
        /// Event payload telling listeners whether work on the given Path has started or completed.
        /// </summary>
        public class TreeViewItemDataProcess : EventArgs
        {
            public string Path { get; set; }
            public enum ProcessData { Started, Completed };
            public ProcessData process;
        }

        public class CatTVINameFilesPerExpander
        {
            public List<string> ListOfKeys = new List<string>();
            Dictionary<String, NotifyCollectionChangedEventHandler> _notifyCollChgdEventHandlerDict;
            /// <summary>
            /// Pending-work counter that starts at 0; once it is set to null, the work counts as
            /// finished, and later increments and decrements are ignored.
            /// </summary>
            Nullable<int> _initProcessingComplete = 0;
            /// <summary>
            /// Guards the counter; DisposeResources sets it to null, after which both counter
            /// methods return at once.
            /// </summary>
            ReaderWriterLockSlim CTFPErwLock = new ReaderWriterLockSlim();

            public CatTVINameFilesPerExpander()
            {
                this.ProcessedAlready = false;
                this._notifyCollChgdEventHandlerDict = new Dictionary<string, NotifyCollectionChangedEventHandler>();
            }

            public DirectoryProperties.ShortcutType TheCat { set; get; }
            public String InitDir { set; get; }
            public bool ProcessedAlready { set; get; }
            public String TreeViewItemName { set; get; }
            public ConcurrentDictionary<String, HashSet<String> /* files */> TheFilesPerExpander { set; get; }

            public ConcurrentDictionary<String, AsyncObservableCollection<WriteableBitmapUriSource>> TheWBUSListPerExpander { set; get; }

            public eCameFrom CameFrom { set; get; }
            
            /// <summary>
            /// Adding the same path a second time does nothing, because ListOfKeys is checked
            /// first. Both dictionaries are created on first use, so the first call for any path
            /// also sets up the storage that SubscribeToTheWBUSListPerExpander reads.
            /// </summary>
            public void AddFilePath(String Path)
            {
                if (ListOfKeys.Contains(Path)) return;
                ListOfKeys.Add(Path);
                if (TheFilesPerExpander == null) TheFilesPerExpander = new ConcurrentDictionary<string, HashSet<String>>();
                ControlsHelper.Init<String, String>(TheFilesPerExpander, Path);

                if (TheWBUSListPerExpander == null) TheWBUSListPerExpander = new ConcurrentDictionary<string, AsyncObservableCollection<WriteableBitmapUriSource>>();
                // The key check is kept; TryAdd would not replace an existing collection either
                // way.
                if(!TheWBUSListPerExpander.ContainsKey(Path))
                    TheWBUSListPerExpander.TryAdd(Path, new AsyncObservableCollection<WriteableBitmapUriSource>());
            }


            /// <summary>
            /// AddFilePath must have run at least once first, since TheWBUSListPerExpander is only
            /// created there. The method returns true whenever the folder has a collection, even if
            /// the handler was already attached before or an exception was swallowed. It returns
            /// false only when the folder is unknown.
            /// </summary>
            public bool SubscribeToTheWBUSListPerExpander(String FolderName, Action<Object, NotifyCollectionChangedEventArgs> subscribeAction)
            {
                bool success = false;
                AsyncObservableCollection<WriteableBitmapUriSource> WBUSL;
                if (TheWBUSListPerExpander.TryGetValue(FolderName, out WBUSL))
                {
                    try
                    {
                        // The handler is recorded per folder, so a second subscription for the
                        // same folder keeps the first action and quietly drops the new one.
                        if (!_notifyCollChgdEventHandlerDict.ContainsKey(FolderName))
                            WBUSL.CollectionChanged += _notifyCollChgdEventHandlerDict[FolderName] = new NotifyCollectionChangedEventHandler(subscribeAction);
                    }
                    catch { }
                    success = true;
                }
                return success;
            }

            /// <summary>
            /// Each call marks the work as not yet done and raises the count, but only until the
            /// count has become null. Example: two increments give 2, one decrement gives 1, and a
            /// second decrement gives 0, which then becomes null.
            /// </summary>
            public void IncrementProcessingCounter()
            {
                if (CTFPErwLock == null) return;
                using (CTFPErwLock.Write())
                {
                    if (_initProcessingComplete != null)
                    {
                        this.ProcessedAlready = false;
                        this._initProcessingComplete += 1;
                    }
                }
            }

            public void DecrementProcessingCounter()
            {
                if (CTFPErwLock == null) return;
                using (CTFPErwLock.Write())
                {
                    if (this._initProcessingComplete != null) this._initProcessingComplete -= 1;
                }
                // When the count reaches 0 or goes below, it is frozen to null and
                // ProcessedAlready becomes true; this happens only once, because later calls see
                // null.
                using (CTFPErwLock.Read())
                {
                    if (this._initProcessingComplete != null && this._initProcessingComplete <= 0)
                    {
                        this._initProcessingComplete = null;

                        this.ProcessedAlready = true;
                    }
                }
            }

            /// <summary>
            /// After this call the counter methods do nothing, since they test for a null lock.
            /// </summary>
            public void DisposeResources()
            {
                if (CTFPErwLock != null)
                {
                    CTFPErwLock.Dispose();
                    CTFPErwLock = null;
                }
            }
        }

        /// <summary>
        /// Orders strings as Windows Explorer does, treating digit runs as numbers, so "file2"
        /// sorts before "file10".
        /// </summary>
        public sealed class NaturalStringComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                return SafeNativeMethods.StrCmpLogicalW(x, y);
            }
        }

        /// <summary>
        /// The attribute skips the runtime's stack-walk permission check on each call into shlwapi.
        /// </summary>
        [System.Security.SuppressUnmanagedCodeSecurity]
        internal static class SafeNativeMethods
        {
            [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
            public static extern Int32 StrCmpLogicalW(String psz1, String psz2);
        }

        /// <summary>
        /// Plain holder for a thumbnail job: the source path, the bitmap to fill and a ForceNormal
        /// flag.
        /// </summary>
        public class ThumbnailRequest
        {
            private String _Path;
            public String Path
            {
                get { return _Path; }
                set { _Path = value; }
            }

            private WriteableBitmap _Bmp;
            public WriteableBitmap Bmp
            {
                get { return _Bmp; }
                set { _Bmp = value; }
            }

            private bool _ForceNormal;
            public bool ForceNormal
            {
                get { return _ForceNormal; }
                set { _ForceNormal = value; }
            }
        }

        private bool IsPFTrulyDead() { return PFTrulyDead; }
        private bool IsWBTrulyDead() { return WBTrulyDead; }
    }

    /// <summary>
    /// Every field is readonly and set once by the constructor; AllowedSubFolderNames stays null
    /// when the argument is left out.
    /// </summary>
    public class ProcessFolder
    {
        public readonly String InitDir;
        public readonly TreeViewItemNameLevel treeViewItemNameLevel;
        public readonly KeyValuePair<DirectoryProperties.ShortcutType, Pair<String, List<String>>> KV2Process;
        public readonly List<String> AllowedSubFolderNames;

        public ProcessFolder(String initDir, TreeViewItemNameLevel tvinl, KeyValuePair<DirectoryProperties.ShortcutType, Pair<String, List<String>>> kv2process,
                                                                                                                                                List<String> allowedSubFolderNames = null)
        {
            this.InitDir = initDir;
            this.treeViewItemNameLevel = tvinl;
            this.KV2Process = kv2process;
            this.AllowedSubFolderNames = allowedSubFolderNames;
        }
    }

    /// <summary>
    /// Explicit interface implementation, so Handle is reachable only through an IWin32Window
    /// reference.
    /// </summary>
    public class OldWindow : System.Windows.Forms.IWin32Window
    {
        private IntPtr _handle;

        public OldWindow(IntPtr handle) { _handle = handle; }

        IntPtr System.Windows.Forms.IWin32Window.Handle { get { return _handle; } }
    }

}
