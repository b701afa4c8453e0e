/*
 * Holds a static list of import jobs, each pairing a source file with an export location and a
 * ProcessingState, and exposes it read-only as ImportItems. Create queues new file/export pairs as
 * Configured and, when the count changed, has PublishingServices launch the processor and save.
 * Load and Serialize convert the list to and from an "ImportItems" element. RemoveCompletedItems
 * drops finished items, reports failures through NotificationSystem and saves when something was
 * removed. Find and RemoveCompletedItems take SyncObject.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Framework.Publishing.Descriptors;
using System.Xml.Linq;
using System.IO;
using System.Windows;
using Components.UI.Config;

namespace Framework.Publishing
{
    public sealed class ImportManager : BaseNotifier
    {
        #region Member Declarations
        static object SyncObject = new object();
        static ObservableCollection<ImportItem> _ImportItems = new ObservableCollection<ImportItem>();
        /// <summary>
        /// Wraps _ImportItems, so it reflects every change and forwards collection events while
        /// denying callers add and remove.
        /// </summary>
        static ReadOnlyObservableCollection<ImportItem> _ReadOnlyImportItems = new ReadOnlyObservableCollection<ImportItem>(_ImportItems);
        #endregion

        #region Member Properties
        /// <summary>
        /// Set true by Load when a loaded item is in any state other than Waiting. Nothing in this
        /// class sets it back to false.
        /// </summary>
        public static bool IsDirty
        {
            get;
            set;
        }

        public static ReadOnlyObservableCollection<ImportItem> ImportItems
        {
            get { return _ReadOnlyImportItems; }
        }
        #endregion

        #region Getters and Setters
        #endregion

        #region Constructors and Destructors
        #endregion

        #region Events, Event Handling and Delegates
        #endregion

        #region Public Methods
        public static ImportItem Find(Guid ID)
        {
            ImportItem result = null;
            lock (SyncObject)
            {
                // Returns null when no item has that ID.
                result = _ImportItems.Where(item => item.ID == ID).FirstOrDefault();
            }
            return result;
        }

        /// <summary>
        /// Removes all items within the Import Controller, this is 
        /// typically called when recreating the import controller upon
        /// each reload of the file
        /// </summary>
        public static void Clear()
        {
            _ImportItems.Clear();
        }

        public static void Create(string fileLocation, string exportLocation)
        {
            // Wraps the single path in an array and uses the multi-path overload.
            Create(new string[] { fileLocation }, exportLocation);
        }

        public static void Create(IEnumerable<string> filelocations, string exportLocation)
        {
            // An empty export location ends the whole call, even when the file paths are valid.
            if (string.IsNullOrEmpty(exportLocation))
                return;

            // Compares counts instead of tracking adds. With 3 items and two paths, one already
            // queued for this export location, the count becomes 4 and the processor is launched
            // and the list saved. If both are already queued, the count stays 3 and nothing
            // happens.
            int previousCount = ImportItems.Count;
            foreach (string location in filelocations)
            {
                if (!string.IsNullOrEmpty(location))
                {
                    // Uniqueness is by the file/export pair, so the same file with another export
                    // location becomes a second item.
                    ImportItem item = _ImportItems.Where(i => i.FileLocation == location && i.ExportLocation == exportLocation).FirstOrDefault();
                    if (item == null)
                        _ImportItems.Add(new ImportItem(location, exportLocation) { State = ProcessingState.Configured });
                }
            }
            if (previousCount != ImportItems.Count)
            {
                PublishingServices.LaunchProcessor();
                PublishingServices.Save();
            }
        }

        public static void Load(XElement element)
        {
            // The name must match exactly, with case, unlike AccountManager.Load.
            if (element == null || element.Name.LocalName != "ImportItems")
                return;

            if (element.HasElements)
            {
                // Snapshot taken so the catch can put back items if ImportItem.Create or Add
                // throws part way through.
                List<ImportItem> previous = new List<ImportItem>(_ImportItems);
                try
                {
                    IEnumerable<XElement> itemElements = element.Elements("import_item");
                    // If the element has children but none named "import_item", the current list
                    // stays as it is.
                    if (itemElements != null && itemElements.Count() > 0)
                    {
                        // Cleared only once at least one "import_item" exists.
                        _ImportItems.Clear();
                        foreach (XElement itemElement in itemElements)
                        {
                            ImportItem item = ImportItem.Create(itemElement);
                            // Items missing either path are dropped.
                            if (item != null && !string.IsNullOrEmpty(item.FileLocation) && !string.IsNullOrEmpty(item.ExportLocation))
                            {
                                // Complete items are not reloaded, but they still set IsDirty
                                // because Complete is not Waiting.
                                if (item.State != ProcessingState.Complete)
                                    _ImportItems.Add(item);
                                if (item.State != ProcessingState.Waiting)
                                    IsDirty = true;
                            }
                        }
                    }
                }
                catch
                {
                    // Re-adds earlier items that are not present. Items parsed before the failure
                    // also stay, so the result is a merge.
                    foreach (ImportItem i in previous)
                    {
                        if (!_ImportItems.Contains(i))
                            _ImportItems.Add(i);
                    }
                }
            }
            else
            {
                // An element with no children empties the list.
                _ImportItems.Clear();
            }
        }

        public static string Serialize(SaveOptions options)
        {
            return Serialize().ToString(options);
        }

        public static XElement Serialize()
        {
            XElement result = new XElement("ImportItems");
            // Writes every item, including Complete ones, which Load then skips.
            foreach (ImportItem item in _ImportItems)
            {
                result.Add(item.Serialize());
            }

            return result;
        }

        public static void RemoveCompletedItems()
        {
            bool isDirty = false;
            lock (SyncObject)
            {
                // Failed items are reported but not removed, so they are reported again on each
                // call while they remain.
                List<ImportItem> failedItems = _ImportItems.Where(item => item.State == ProcessingState.Failed).ToList();
                List<ImportItem> partialItems = _ImportItems.Where(item => item.State == ProcessingState.Complete).ToList();
                if (partialItems != null && partialItems.Count > 0)
                    partialItems.ForEach((item) => _ImportItems.Remove(item));

                // Save runs after the lock is released and only when Complete items were removed.
                // Failures alone do not save.
                isDirty = partialItems != null && partialItems.Count > 0;
                if (failedItems.Count > 0)
                {
                    // One failure names its file, e.g. "clip.mov failed to import". Two or more
                    // give "(2) items failed to import".
                    if (failedItems.Count == 1)
                    {
                        string failedItemsStringCollection = string.Empty;
                        failedItems.ForEach(item => failedItemsStringCollection += string.Format("{0} ", Path.GetFileName(item.FileLocation)));
                        NotificationSystem.Instance.AddMessage(failedItemsStringCollection + "failed to import", PriorityLevel.High);
                    }
                    else
                        NotificationSystem.Instance.AddMessage(string.Format("({0}) items failed to import", failedItems.Count), PriorityLevel.High);
                }
            }
            if (isDirty)
                PublishingServices.Save();
        }
        #endregion

        #region Private Methods
        #endregion
    }
}
