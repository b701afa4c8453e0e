using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Modules.UI.Importing.ViewModels;

namespace Modules.UI.Importing
{
    /// <summary>
    /// Watches the import folders and keeps the files that arrived in them (or were reported) as the
    /// recently changed files. Its events are raised on the dispatcher of the thread that created it.
    /// </summary>
    public sealed class FileNotificationService : IFileNotificationService
    {
        private readonly object SyncContext = new object();
        private readonly Dispatcher g_Dispatcher = Dispatcher.CurrentDispatcher;
        private readonly Dictionary<string, FileSystemWatcher> Watchers = new Dictionary<string, FileSystemWatcher>(StringComparer.OrdinalIgnoreCase);
        private readonly List<RecentChangedFile> RecentFiles = new List<RecentChangedFile>();

        public event EventHandler RecentFilesChanged;
        public event FileNameChangedEventHandler FileNameChanged;

        public int RecentlyChangedFiles
        {
            get { lock (SyncContext) return RecentFiles.Count; }
        }

        public void ClearRecentList()
        {
            lock (SyncContext)
                RecentFiles.Clear();
            Raise(() => RecentFilesChanged?.Invoke(this, EventArgs.Empty));
        }

        public void AddWatchFolder(string folderLocation)
        {
            lock (SyncContext)
            {
                if (Watchers.ContainsKey(folderLocation))
                    return;
                var watcher = new FileSystemWatcher(folderLocation);
                watcher.Created += (sender, e) => NotifyRecentlyChangedFile(e.FullPath, IsClip(e.FullPath));
                watcher.Renamed += OnRenamed;
                watcher.EnableRaisingEvents = true;
                Watchers.Add(folderLocation, watcher);
            }
        }

        public bool ClearWatchFolder(string folderLocation)
        {
            FileSystemWatcher watcher;
            lock (SyncContext)
            {
                if (!Watchers.TryGetValue(folderLocation, out watcher))
                    return false;
                Watchers.Remove(folderLocation);
            }
            watcher.Dispose();
            return true;
        }

        public IEnumerable<IRecentFile> GetRecentlyChangedFiles()
        {
            lock (SyncContext)
                return RecentFiles.ToList();
        }

        /// <summary>
        /// A file reported twice keeps one entry.
        /// </summary>
        public IRecentFile NotifyRecentlyChangedFile(string fileLocation, bool isClip = false)
        {
            RecentChangedFile file;
            lock (SyncContext)
            {
                file = RecentFiles.FirstOrDefault(item => string.Equals(item.FileLocation, fileLocation, StringComparison.OrdinalIgnoreCase));
                if (file != null)
                    return file;
                file = new RecentChangedFile(fileLocation);
                file.Initialize(isClip);
                RecentFiles.Add(file);
            }
            Raise(() => RecentFilesChanged?.Invoke(this, EventArgs.Empty));
            return file;
        }

        private void OnRenamed(object sender, RenamedEventArgs e)
        {
            lock (SyncContext)
                foreach (var file in RecentFiles.Where(item => string.Equals(item.FileLocation, e.OldFullPath, StringComparison.OrdinalIgnoreCase)))
                    file.FileLocation = e.FullPath;
            Raise(() => FileNameChanged?.Invoke(this, new FileNameChangedEventArgs(e.OldFullPath, e.FullPath)));
        }

        /// <summary>
        /// A file whose type is not an image is taken as a clip.
        /// </summary>
        private static bool IsClip(string fileLocation)
        {
            return !System.Web.MimeMapping.GetMimeMapping(fileLocation).StartsWith("image/", StringComparison.OrdinalIgnoreCase);
        }

        private void Raise(Action action)
        {
            if (g_Dispatcher.CheckAccess())
                action();
            else
                g_Dispatcher.BeginInvoke(action);
        }
    }
}
