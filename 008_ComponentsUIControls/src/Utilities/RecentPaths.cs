/*
 * Keeps a short history of files or folders the user picked and exposes it as a list for a
 * drop-down. Paths live in a queue, oldest first, capped at a set count. LastPaths builds a
 * newest-first list each time it is read and appends separator, optional Default and Browse
 * entries. Selecting Browse opens a folder or file dialog, and a chosen path is queued, made the
 * selection and saved. The queue and the selection's position in LastPaths are stored as an XML
 * element through UserHandler and read back by the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace Components.UI.Controls.Utilities
{
    public class RecentPaths : INotifyPropertyChanged
    {
        private Path _SelectedPath = null;

        private string _SerializeName;
        private bool _HasDefaultItem;

        /// <summary>
        /// Everything and EverythingExcludingSystemDrive open a folder dialog. The other values
        /// open a file dialog, with an image filter for Images and any file otherwise.
        /// </summary>
        public enum PathType
        {
            Images,
            AllFiles,
            Everything,
            EverythingExcludingSystemDrive,
            // 026's output config lists the case display's custom images under this name: each is an
            // image file (the ISO monitor shows only an existing file), so it is picked like Images.
            Folder = Images
        }


        /// <summary>
        /// Oldest path at the head; new picks are enqueued at the tail, and the head is dropped
        /// once the count passes _NumberOfSavedRecentPaths.
        /// </summary>
        private Queue<Path> _LastPaths = new Queue<Path>();
        private int _NumberOfSavedRecentPaths = 5;
        /// <summary>
        /// One shared instance, so IndexOf on a freshly built LastPaths still finds it when it is
        /// selected; separators and Browse are rebuilt on every read.
        /// </summary>
        private Path _DefaultItem = new Path("Default") { IsDefault = true };
        private PathType _PathType = PathType.AllFiles;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler SelectedPathChanged;
        public event EventHandler LastPathsChanged;

        /// <summary>
        /// Loads the saved element, queues each path_item in stored order, and restores the
        /// selection from selected_index. That index is a position in LastPaths, not in the queue.
        /// Restoring goes through the SelectedPath setter, so it raises the change events and saves
        /// again.
        /// </summary>
        public RecentPaths(string serializeName, bool hasDefaultItem, PathType pathType = PathType.Images, int numberOfSavedRecentPaths = 5)
        {
            _PathType = pathType;
            _NumberOfSavedRecentPaths = numberOfSavedRecentPaths;
            _HasDefaultItem = hasDefaultItem;
            _SerializeName = serializeName;

            // Read our saved Recent Paths.
            var lastPaths = Components.UI.Config.UserHandler.GetUserHandler().GetXmlElement(SerializeElementName);

            int selectedIndex = -1;
            if (lastPaths != null)
            {
                lastPaths.Elements("path_item").ToList().ForEach((pathElement) =>
                {
                    // A path_item without a path attribute becomes a Path whose FullPath is null.
                    _LastPaths.Enqueue(new Path(pathElement.Attribute("path")?.Value));
                });

                // Notify the UI...
                NotifyPropertyChanged("LastPaths");

                if (Int32.TryParse((string)lastPaths.Attribute("selected_index"), out selectedIndex))
                {
                    // Only an in-range index is used, and a Browse entry is never restored; a
                    // separator would be ignored by the setter.
                    if (selectedIndex < LastPaths.Count && selectedIndex >= 0 && !LastPaths[selectedIndex].IsBrowse)
                        SelectedPath = LastPaths[selectedIndex];
                }
                else
                {
                    selectedIndex = -1;
                }
            }
            else
            {
                NotifyPropertyChanged("LastPaths");
                NotifyPropertyChanged("SelectedPath");
            }

            // Set a default...
            if (selectedIndex < 0 || (selectedIndex >= LastPaths.Count && hasDefaultItem))
            {
                // Runs when no valid index was stored, or when the index is past the end and a
                // Default item exists. The only IsDefault entry in LastPaths is _DefaultItem, so
                // without it nothing is selected here.
                foreach (var path in LastPaths)
                {
                    if (path.IsDefault)
                    {
                        SelectedPath = path;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Leaves the defaults: nothing loaded, no Default item, and no name, so Serialize never
        /// writes.
        /// </summary>
        public RecentPaths()
        {
        }
        /// <summary>
        /// Example: with the queue a, b, c (a oldest) and a Default item, the list is c, b, a,
        /// separator, Default, separator, Browse; with an empty queue it is Default, separator,
        /// Browse. Without a Default item it is c, b, a, separator, Browse, or Browse alone.
        /// </summary>
        public List<Path> LastPaths
        {
            get
            {
                if (_HasDefaultItem)
                {
                    return _LastPaths.Reverse().Concat(_LastPaths.Count > 0 ? new Path[] {
                        new Path()
                        {
                            IsSeparator = true
                        },
                        _DefaultItem,
                        new Path()
                        {
                            IsSeparator = true
                        },
                        new Path("Browse...") { IsBrowse = true }
                    }
                    : new Path[] {
                        _DefaultItem,
                        new Path()
                        {
                            IsSeparator = true
                        },
                        new Path("Browse...") { IsBrowse = true }
                    }).ToList();
                }
                else
                {
                    return _LastPaths.Reverse().Concat(_LastPaths.Count > 0 ? new Path[] {
                        new Path()
                        {
                            IsSeparator = true
                        },
                        new Path("Browse...") { IsBrowse = true }
                    }
                    : new Path[] {
                        new Path("Browse...") { IsBrowse = true }
                    }).ToList();
                }

            }
        }

        public Path SelectedPath
        {
            get { return _SelectedPath; }
            set
            {
                // A null value is ignored. Browse opens the dialog and leaves the selection as it
                // is unless the dialog sets it. A separator is dropped without any event.
                if (value == null)
                    return;

                if (value.IsBrowse)
                {
                    OpenFileBrowser();
                    return;
                }
                else if (!value.IsSeparator)
                {
                    _SelectedPath = value;
                    NotifyPropertyChanged("SelectedPath");

                    if (SelectedPathChanged != null)
                        SelectedPathChanged(this, new EventArgs());

                    // Every accepted selection is written out at once, including ones made while
                    // the constructor restores state.
                    Serialize();
                }
            }
        }
        /// <summary>
        /// Writes nothing when there is no name. The queue is written oldest first, the order the
        /// constructor reads it back in. selected_index is the selection's position in the current
        /// LastPaths, or -1 if it is not there. Example: with two saved paths and Default selected,
        /// the list is p2, p1, separator, Default, separator, Browse, and the stored index is 3.
        /// </summary>
        private void Serialize()
        {
            if (SerializeElementName != null)
            {
                // Save our Recent Paths.
                var saveElement = new System.Xml.Linq.XElement(SerializeElementName);

                if (this.SelectedPath != null)
                    saveElement.SetAttributeValue("selected_index",
                        (this.LastPaths.IndexOf(this.SelectedPath)));

                _LastPaths.ToList().ForEach((pathItem) =>
                {
                    saveElement.Add(new System.Xml.Linq.XElement("path_item",
                        new System.Xml.Linq.XAttribute("path", pathItem.FullPath)));
                });

                Components.UI.Config.UserHandler.GetUserHandler().SetXmlElement(saveElement, false);
            }
        }
        private void OpenFileBrowser()
        {

            // The main window's handle becomes the owner of whichever dialog is shown.
            IntPtr hwnd = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).Handle;
            if (_PathType == PathType.Everything || _PathType == PathType.EverythingExcludingSystemDrive)
            {
                using (System.Windows.Forms.FolderBrowserDialog fb = new System.Windows.Forms.FolderBrowserDialog())
                {
                    fb.RootFolder = Environment.SpecialFolder.Desktop;
                    fb.Description = "Record Folder...";

                    // The folder dialog is shown only when the main window has a handle; otherwise
                    // nothing happens.
                    if (hwnd != IntPtr.Zero)
                    {
                        
                        var owner = new FormsWindow(hwnd);
                        if (fb.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                        {
                            if (Directory.Exists(fb.SelectedPath))
                            {
                                bool cancelled = false;
                                if (_PathType == PathType.EverythingExcludingSystemDrive)
                                {
                                    // No recording to system drive...
                                    DirectoryInfo diSelected = new DirectoryInfo(fb.SelectedPath);
                                    DirectoryInfo diSystem = new DirectoryInfo(Environment.GetEnvironmentVariable("SystemRoot"));

                                    // Compares drive roots, so any folder on the drive holding
                                    // SystemRoot is refused. The refusal still falls through to
                                    // the notifications and save below.
                                    if (diSelected.Root.FullName == diSystem.Root.FullName)
                                    {
                                        cancelled = true;
                                        MessageBox.Show("Recording to the System Drive is not supported.");
                                    }
                                }

                                if (!cancelled)
                                {
                                    var path = new Path(fb.SelectedPath);
                                    // The same path chosen again is queued again rather than
                                    // moved, so duplicates can appear. With the cap at 5 and five
                                    // saved paths, a sixth pick drops the oldest.
                                    _LastPaths.Enqueue(path);

                                    while (_LastPaths.Count > _NumberOfSavedRecentPaths)
                                        _LastPaths.Dequeue();

                                    this.SelectedPath = path;

                                }
                                // Raised after both an accepted and a refused folder, so bound
                                // controls read the list and selection back even when nothing
                                // changed.
                                NotifyPropertyChanged("LastPaths");
                                if (LastPathsChanged != null)
                                    LastPathsChanged(this, new EventArgs());
                                NotifyPropertyChanged("SelectedPath");
                                if (SelectedPathChanged != null)
                                    SelectedPathChanged(this, new EventArgs());

                                Serialize();
                            }
                        }
                        else
                        {
                            // A cancelled dialog re-raises both properties so bound controls can
                            // re-read the real selection after moving onto Browse.
                            NotifyPropertyChanged("LastPaths");
                            NotifyPropertyChanged("SelectedPath");
                        }
                    }
                }
            }
            else
            {
             
                // Images gets a long semicolon-separated list of image patterns, other types *.*;
                // the trailing null character ends the pattern in the null-separated Win32
                // open-file filter format.
                var filter = _PathType == PathType.Images ? "*.3fr;*.arw;*.bay;*.bmq;*.bmp;*.cap;*.cine;*.cr2;*.crw;*.cs1;*.cut;*.dc2;*.dcr;*.dds;*.drf;*.dsc;*.dng;*.erf;*.exr;*.fff;*.g3;*.gif;*.hdr;*.ia;*.ico;*.iff;*.iiq;*.lbm;*.j2k;*.j2c;*.jp2;*.jpg;*.jif;*.jpeg;*.jpe;*.k25;*.kc2;*.kdc;*.koa;*.mdc;*.mef;*.mng;*.mos;*.mrw;*.nef;*.nrw;*.orf;*.pcd;*.pct;*.pcx;*.pic;*.pict;*.pbm;*.pef;*.pfm;*.pgm;*.png;*.ppm;*.psd;*.psdz;*.ptx;*.pxn;*.qtk;*.raf;*.ras;*.raw;*.rdc;*.rw2;*.rwz;*.sgi;*.sr2;*.srf;*.sti;*.tga;*.targa;*.tif;*.tiff;*.wap;*.wbmp;*.wbm;*.xbm\0" : "*.*\0";
                Action<List<string>> doneAction = new Action<List<string>>((files) =>
                    {
                        // Only the first returned file is used, and only if it still exists.
                        if (File.Exists(files.First()))
                        {
                            var path = new Path(files.First());
                            _LastPaths.Enqueue(path);

                            while (_LastPaths.Count > _NumberOfSavedRecentPaths)
                                _LastPaths.Dequeue();

                            this.SelectedPath = path;
                            // Notifies after the setter's own event so the list shows the new
                            // entry; the repeated names raise the same events more than once.
                            NotifyPropertyChanged("LastPaths");
                            NotifyPropertyChanged("SelectedPath");
                            NotifyPropertyChanged("LastPaths");
                            if (LastPathsChanged != null)
                                LastPathsChanged(this, new EventArgs());
                            NotifyPropertyChanged("SelectedPath");
                            if (SelectedPathChanged != null)
                                SelectedPathChanged(this, new EventArgs());
                            Serialize();
                        }
                    });
                Action cancelAction = new Action(() =>
                {
                    NotifyPropertyChanged("LastPaths");
                    NotifyPropertyChanged("SelectedPath");
                });
                DialogFlags flags = DialogFlags.OFS_PATHMUSTEXIST | DialogFlags.OFS_FILEMUSTEXIST | DialogFlags.OFS_EXPLORER 
                    | DialogFlags.OFS_NODEREFERENCELINKS | DialogFlags.OFS_ENABLESIZING;
                string dlgCaption = Framework.UI.Localization.LocalizedString.GetStringResource("SelectSingleFile");
                // The filter pairs a display name with the pattern list, joined by a null
                // character.
                UseGetOpenFileName.ShowOpenFileDialog(hwnd, dlgCaption, null, "Media Files\0" + filter, flags, doneAction, cancelAction, System.Windows.Forms.Screen.PrimaryScreen);
            }
        }

        protected void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        private string SerializeElementName
        {
            get
            {
                // A missing name disables saving; a non-empty one is prefixed with recent_paths_,
                // so each name keeps its own element.
                return !string.IsNullOrEmpty(_SerializeName) ? "recent_paths_" + _SerializeName : null;
            }
        }
    }

    /// <summary>
    /// One entry of the drop-down: either a real path or a Browse, Default or separator marker,
    /// told apart by the flags.
    /// </summary>
    public class Path
    {
        private string _FullPath;

        public Path(string path)
        {
            _FullPath = path;
        }

        public Path()
        {

        }

        public string FullPath
        {
            get { return _FullPath; }
        }

        public bool IsBrowse
        {
            get;
            set;
        }

        public bool IsDefault
        {
            get;
            set;
        }

        public bool IsSeparator
        {
            get;
            set;
        }

        /// <summary>
        /// Checks the marker flags first, then shows a directory's full path and only the name of
        /// anything else.
        /// </summary>
        public override string ToString()
        {
            if (IsBrowse)
                return "Browse...";

            if (IsDefault)
                return "Default";

            if (IsSeparator)
                return "";

            if (Directory.Exists(_FullPath))
            {
                return _FullPath;
            }
            else
            {
                return System.IO.Path.GetFileName(_FullPath);
            }
        }

        /// <summary>
        /// Directories more than one level below the root are shortened to the root, a tilde and
        /// the folder's own name. A root, or a folder directly under it, is shown in full; files
        /// show only their name.
        /// </summary>
        public string TruncatedPath
        {
            get
            {
                if (IsBrowse)
                    return "Browse...";

                if (IsDefault)
                    return "Default";

                if (IsSeparator)
                    return "";

                if (Directory.Exists(_FullPath))
                {
                    var info = new DirectoryInfo(_FullPath);
                    // Parent is null for a root; the other two tests catch the root itself and a
                    // folder whose parent is the root.
                    if (info.Parent == null || info.Root.FullName == info.FullName || info.Root.FullName == info.Parent.FullName)
                        return _FullPath;
                    return string.Format(@"{0}\~\{1}", info.Root, info.Name);
                }
                else
                {
                    return System.IO.Path.GetFileName(_FullPath);
                }
            }
        }
    }

    /// <summary>
    /// Wraps a raw window handle as a Windows Forms IWin32Window so a WPF window can own a WinForms
    /// dialog. Handle is implemented explicitly, so it is reachable only through the interface.
    /// </summary>
    public class FormsWindow : System.Windows.Forms.IWin32Window
    {
        IntPtr _handle;
        public FormsWindow(IntPtr handle)
        {
            _handle = handle;
        }

        #region IWin32Window Members

        IntPtr System.Windows.Forms.IWin32Window.Handle
        {
            get { return _handle; }
        }

        #endregion
    }
}
