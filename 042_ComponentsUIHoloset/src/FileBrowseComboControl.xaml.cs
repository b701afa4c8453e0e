/*
 * Implements a WPF control whose menu lists recently used files and shows the chosen file's name
 * in its header, or a placeholder when nothing is chosen. Each recent entry is a MenuItem tagged
 * with a RecentFile that carries its path and last-use time. New entries go to the top, and the
 * entry with the oldest last-use time is dropped once the list reaches its cap. SetItem reuses an
 * entry whose path matches and adds one only when asked to, while the file browser and shift-click
 * both end up calling SetItem.
 */
using Components.UI.Config;
using Components.UI.FileBrowsers;
using Components.UI.Holoset.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.IO;

namespace Components.UI.Holoset
{
    /// <summary>
    /// Interaction logic for FileBrowseComboControl.xaml
    /// </summary>
    public partial class FileBrowseComboControl : UserControl
    {
        /// <summary>
        /// Default header text shown while no file is selected; the header reads it only at the
        /// moment the selection becomes null, so changing it later does not refresh the header.
        /// </summary>
        public static DependencyProperty EmptyTextProperty = DependencyProperty.Register("EmptyText", 
            typeof(string), typeof(FileBrowseComboControl), new PropertyMetadata("Select"));

        private string _selectedFile;

        public event System.EventHandler FileChanged;

        public event System.EventHandler<RecentFileEventArgs> RecentFileChanged;

        public event System.EventHandler<RecentFileEventArgs> RecentFileRemoved;

        public class RecentFileEventArgs : System.EventArgs
        {
            public RecentFileEventArgs(RecentFile file)
            {
                this.File = file;
            }
            public RecentFile File { get; set; }
        }

        public FileBrowseComboControl()
        {
            // Cap on recent entries, set before InitializeComponent so XAML-assigned values
            // override it.
            RecentFilesCount = 10;
            InitializeComponent();
        }

        public Components.UI.Config.DirectoryProperties.ShortcutType Category { get; set; }

        public Components.UI.Config.DirectoryProperties.ShortcutType CorrespondingCategory { get; set; }

        public string EmptyText
        {
            get { return (string)GetValue(EmptyTextProperty); }
            set { SetValue(EmptyTextProperty, value); }
        }

        public int RecentFilesCount { get; set; }

        public string SelectedFile
        {
            get
            {
                return _selectedFile;
            }
            set
            {
                // Assigning the same path again leaves the header alone and raises no FileChanged.
                if (_selectedFile == value)
                {
                    return;
                }
                _selectedFile = value;
                // Only the file name appears in the header, e.g. C:\data\a.txt shows as a.txt.
                this.menuItem.Header = value == null ? EmptyText : System.IO.Path.GetFileName(value);
                if (this.FileChanged != null)
                {
                    this.FileChanged(this, new System.EventArgs());
                }
            }
        }

        public MenuItem AddItem(string path)
        {
            return AddItem(path, System.DateTime.Now, true);
        }

        /// <summary>
        /// Does not check for an existing entry with the same path; SetItem does that search before
        /// calling here.
        /// </summary>
        public MenuItem AddItem(string path, System.DateTime lastUse, bool select)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            MenuItem[] items = this
                .menuItem
                .Items
                .Cast<object>()
                .Where(x => x is MenuItem && (x as MenuItem).Tag is RecentFile)
                .OrderBy(x => ((x as MenuItem).Tag as RecentFile).LastUse)
                .Cast<MenuItem>()
                .ToArray();
            // Only one entry is removed per call, the one with the earliest LastUse: with a cap of
            // 10 and ten entries, adding an eleventh drops the oldest and leaves ten.
            if (items.Length >= this.RecentFilesCount)
            {
                MenuItem toRemove = items.First();
                this
                    .menuItem.Items.Remove(toRemove);
                if (this.RecentFileRemoved != null)
                {
                    this.RecentFileRemoved(this, 
                        new RecentFileEventArgs(toRemove.Tag as RecentFile));
                }
            }
            // When exactly two items are present, a separator goes between them before the new
            // entry is put on top; at any other count no separator is added.
            if (this.menuItem.Items.Count == 2)
            {
                this.menuItem.Items.Insert(1, new Separator());
            }
            MenuItem item = new MenuItem()
            {
                Header = System.IO.Path.GetFileName(path),
                Tag = new RecentFile(path)
                {
                    LastUse = lastUse
                }
            };
            // Clicking an entry selects it and refreshes its last-use time, so it is the last one
            // removed by the cap.
            item.Click += (object d, RoutedEventArgs e) =>
            {
                this.SelectedFile = (item.Tag as RecentFile).Path;
                (item.Tag as RecentFile).LastUse = DateTime.Now;
                if (this.RecentFileChanged != null)
                {
                    this.RecentFileChanged(this, new RecentFileEventArgs(new RecentFile(path))); 
                }
            };
            // Index 0 keeps the newest entry at the top of the menu.
            this.menuItem.Items.Insert(0, item);
            if (select)
            {
                SelectedFile = path;
            }
            if (this.RecentFileChanged != null)
            {
                this.RecentFileChanged(this, new RecentFileEventArgs(new RecentFile(path)));
            }
            return item;
        }

        public void SetItem(string path, bool add)
        {
            // A null or empty path clears the selection instead of searching.
            if (string.IsNullOrEmpty(path))
            {
                SelectedFile = null;
                return;
            }
            MenuItem item = null;
            // Paths are matched with exact, case-sensitive string equality, so the first match
            // refreshes its last-use time and raises RecentFileChanged.
            foreach (object current in this.menuItem.Items)
            {
                if (current is MenuItem && (current as MenuItem).Tag is RecentFile && 
                    object.Equals(((current as MenuItem).Tag as RecentFile).Path, path))
                {
                    item = (MenuItem)current;
                    (item.Tag as RecentFile).LastUse = DateTime.Now;
                    if (this.RecentFileChanged != null)
                    {
                        this.RecentFileChanged(this, new RecentFileEventArgs(new RecentFile(path)));
                        break;
                    }
                    break;
                }
            }
            if (item != null)
            {
                this.SelectedFile = (item.Tag as RecentFile).Path;
                return;
            }
            // With add false, an unknown path leaves both the list and the selection unchanged.
            if (add)
            {
                item = this.AddItem(path, DateTime.Now, true);
            }
        }

        public void InsertMenuItem(int index, string text, System.EventHandler click)
        {
            MenuItem item = new MenuItem()
            {
                Header = text
            };
            item.Click += (object d, RoutedEventArgs e) =>
            {
                // Clearing the selection first sets the header to EmptyText, and the next line
                // replaces it with this item's text.
                this.SelectedFile = null;
                this.menuItem.Header = text;
                if (click != null)
                {
                    // The caller's handler receives null for both sender and event args.
                    click(null, null);
                }
            };
            this.menuItem.Items.Insert(index, item);
        }

        private void BrowseClicked(object sender, RoutedEventArgs e)
        {
            List<System.Uri> result = Components.UI.FileBrowsers.FileBrowserHelper.XDFileBrowserController
                .StartFileBrowser(this, System.Windows.Controls.SelectionMode.Single, this.Category, this.CorrespondingCategory);
            // A cancelled browse returns an empty list and changes nothing; otherwise the first
            // chosen file is selected and added to the recent list if it is new.
            if (result.Count < 1)
            {
                return;
            }
            this.SetItem(result[0].LocalPath, true);
        }

        private void mainMenu_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shift-click skips the menu and opens the file browser directly.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                this.BrowseClicked(this, null);
                // Marking the preview event handled keeps the click from reaching the menu, so the
                // menu does not open as well.
                e.Handled = true;
                return;
            }
        }
    }
}
