/*
 * Declares a file-notification contract: folders are added to or cleared from watching, a
 * recent-files list is read, cleared or extended, and events signal recent-list and file-name
 * changes.
 */
using System;
using System.Collections.Generic;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Interfaces.Services
{
    public delegate void FileNameChangedEventHandler(object sender, FileNameChangedEventArgs args);

    public interface IFileNotificationService
    {
        #region Events
        event EventHandler RecentFilesChanged;
        event FileNameChangedEventHandler FileNameChanged;
        #endregion

        #region Property

        /// <summary>
        /// An int, not a collection; GetRecentlyChangedFiles returns the items themselves.
        /// </summary>
        int RecentlyChangedFiles { get; }

        #endregion

        #region Methods
        void ClearRecentList();
        void AddWatchFolder(string folderLocation);
        bool ClearWatchFolder(string folderLocation);
        IEnumerable<IRecentFile> GetRecentlyChangedFiles();
        /// <summary>
        /// Returns an IRecentFile for the location; isClip defaults to false.
        /// </summary>
        IRecentFile NotifyRecentlyChangedFile(string fileLocation, bool isClip = false);
        #endregion
    }
}
