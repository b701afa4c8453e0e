using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Config;
using Framework.Publishing.Descriptors;

namespace Framework.Publishing
{
    /// <summary>
    /// Starts the publishing back end: loads the sites and render presets shipped in
    /// Configuration/Publishing, loads and saves the accounts, queue and import items in
    /// Publishing.xml in the local application-data folder, and runs the processor that
    /// transcodes each queued item and hands it to every selected account's site.
    /// </summary>
    public static class PublishingServices
    {
        #region Members
        private static object SyncObject = new object();
        private static Thread _Processor;
        private static bool _IsProcessing;
        private static bool _IsProcessingItems;

        /// <summary>
        /// ID of the "Export Media File" account that the programs create when it is missing.
        /// </summary>
        public static readonly Guid DefaultExportID = new Guid("a6ef863c-23db-4468-9519-dc87988deffd");

        /// <summary>
        /// Render preset groups shared by every account (AccountInfo.EncodingGroup).
        /// </summary>
        public static ObservableCollection<RenderPresetGroup> RenderPresets { get; private set; }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Set when publishing starts with items in the queue: the processor then turns publishing
        /// off once nothing is left to process.
        /// </summary>
        public static bool AutoShutOff { get; set; }

        public static bool HasAccountErrors { get; private set; }
        #endregion

        #region Events
        public static event EventHandler ProcessingStateChanged;
        public static event EventHandler ProcessingItemsChanged;
        public static event EventHandler AccountErrorsChanged;
        #endregion

        #region Properties
        /// <summary>
        /// Publishing switched on or off; switching it on starts the processor.
        /// </summary>
        public static bool IsProcessing
        {
            get { lock (SyncObject) { return _IsProcessing; } }
            set
            {
                lock (SyncObject)
                {
                    if (_IsProcessing == value)
                        return;
                    _IsProcessing = value;
                }
                Raise(ProcessingStateChanged);
                LaunchProcessor();
            }
        }

        /// <summary>
        /// True while the processor works on an item.
        /// </summary>
        public static bool IsProcessingItems
        {
            get { lock (SyncObject) { return _IsProcessingItems; } }
            private set
            {
                lock (SyncObject)
                {
                    if (_IsProcessingItems == value)
                        return;
                    _IsProcessingItems = value;
                }
                Raise(ProcessingItemsChanged);
            }
        }

        /// <summary>
        /// The processor changes the states on its own thread; their handlers set the windows'
        /// buttons, so they are raised on the queue's dispatcher (the UI thread).
        /// </summary>
        private static void Raise(EventHandler handler)
        {
            if (handler == null)
                return;
            if (QueueManager.gDispatcher.CheckAccess())
                handler(null, EventArgs.Empty);
            else
                QueueManager.gDispatcher.BeginInvoke(DispatcherPriority.Normal, handler, null, EventArgs.Empty);
        }

        public static string DefaultExportLocation
        {
            get { return Path.GetFullPath(Path.Combine(DataDirectory, "Export")); }
        }

        /// <summary>
        /// The local application-data folder the launcher sets, else the program's folder.
        /// </summary>
        private static string DataDirectory
        {
            get
            {
                string directory = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.eAppData_local_dir);
                return string.IsNullOrEmpty(directory) ? AssemblyResolver.BaseDirectory : directory;
            }
        }

        private static string ConfigurationDirectory
        {
            get { return Path.Combine(AssemblyResolver.BaseDirectory, "Configuration", "Publishing"); }
        }
        #endregion

        static PublishingServices()
        {
            RenderPresets = new ObservableCollection<RenderPresetGroup>();
        }

        #region Methods
        /// <summary>
        /// Loads the sites and render presets, then the saved accounts, queue and import items.
        /// </summary>
        public static void Initialize()
        {
            SiteManager.Clear();
            string sites = Path.Combine(ConfigurationDirectory, "Sites.xml");
            if (File.Exists(sites))
                SiteManager.Load(XElement.Load(sites));

            RenderPresets.Clear();
            string presets = Path.Combine(ConfigurationDirectory, "RenderPresets.xml");
            if (File.Exists(presets))
            {
                foreach (XElement groupElement in XElement.Load(presets).Elements("group"))
                {
                    var group = new RenderPresetGroup(groupElement.GetValueFromAttribute<string>("name"));
                    if (groupElement.HasAttribute("clips"))
                        group.SupportsClips = groupElement.GetValueFromAttribute<bool>("clips");
                    if (groupElement.HasAttribute("stills"))
                        group.SupportsStills = groupElement.GetValueFromAttribute<bool>("stills");
                    foreach (XElement format in groupElement.Elements("format"))
                        group.Collection.Add(RenderPreset.Create(format));
                    RenderPresets.Add(group);
                }
            }

            AccountManager.Clear();
            QueueManager.Clear();
            ImportManager.Clear();
            string state = Path.Combine(DataDirectory, "Publishing.xml");
            if (File.Exists(state))
            {
                XElement root = XElement.Load(state);
                AccountManager.Load(root.Element("Accounts"));
                QueueManager.Load(root.Element("QueueItems"));
                ImportManager.Load(root.Element("ImportItems"));
            }
            IsInitialized = true;
            UpdateErrorState();
        }

        /// <summary>
        /// Writes the accounts, queue and import items; nothing is written before Initialize has
        /// loaded them, so a save cannot wipe the saved state.
        /// </summary>
        public static bool Save()
        {
            if (!IsInitialized)
                return false;
            try
            {
                lock (SyncObject)
                {
                    Directory.CreateDirectory(DataDirectory);
                    new XElement("Publishing", AccountManager.Serialize(), QueueManager.Serialize(), ImportManager.Serialize())
                        .Save(Path.Combine(DataDirectory, "Publishing.xml"));
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a preset account for the site with a free "Site Preset n" name; export sites go
        /// first in the list.
        /// </summary>
        public static Account AddNewAccount(Site site)
        {
            if (site == null)
                return null;

            string name = site.Name + " Preset";
            for (int suffix = 1; AccountManager.Accounts.Any(item => item.PresetName == name); suffix++)
                name = string.Format("{0} Preset {1}", site.Name, suffix);

            var account = new Account() { PresetName = name, SiteName = site.Name, SiteID = site.Identifier, ConfigureURL = site.ConfigureURL };
            account.MediaType = site.Formats.ClipsSupported && site.Formats.StillsSupported ? MediaType.Both
                : site.Formats.ClipsSupported ? MediaType.Clips : MediaType.Stills;
            account.CanSetMediaType = site.Formats.ClipsSupported && site.Formats.StillsSupported;

            if (site.IsExportPlugin)
                AccountManager.Accounts.Insert(0, account);
            else
                AccountManager.Accounts.Add(account);
            AccountManager.TriggerAccountsPropertyChanged();
            Save();
            return account;
        }

        /// <summary>
        /// Re-reads whether any queue item has an account error and tells listeners when that
        /// changed.
        /// </summary>
        public static void UpdateErrorState()
        {
            bool hadErrors = HasAccountErrors;
            HasAccountErrors = QueueManager.QueueItems.ToList().Any(item => item.HasAccountError);
            if (hadErrors != HasAccountErrors && AccountErrorsChanged != null)
                AccountErrorsChanged(null, EventArgs.Empty);
        }

        public static void TriggerUpdateErrorState()
        {
            HasAccountErrors = QueueManager.QueueItems.ToList().Any(item => item.HasAccountError);
            if (AccountErrorsChanged != null)
                AccountErrorsChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Starts the processor thread while publishing is on, unless it already runs.
        /// </summary>
        public static void LaunchProcessor()
        {
            if (!IsProcessing)
                return;
            lock (SyncObject)
            {
                if (_Processor != null && _Processor.IsAlive)
                    return;
                _Processor = new Thread(Process) { IsBackground = true, Name = "Publishing" };
                _Processor.Start();
            }
        }
        #endregion

        #region Processor
        /// <summary>
        /// While publishing is on, takes each queued item (a share queues one without calling
        /// LaunchProcessor) and waits for more when none is left; AutoShutOff turns it off then.
        /// </summary>
        private static void Process()
        {
            while (IsProcessing)
            {
                QueueItem item = QueueManager.QueueItems.ToList().FirstOrDefault(queueItem => (queueItem.IsQueued || queueItem.IsPublishing)
                    && (queueItem.State == ProcessingState.Configured || queueItem.State == ProcessingState.Pending));
                ImportItem import = item == null ? ImportManager.ImportItems.ToList().FirstOrDefault(importItem => importItem.State == ProcessingState.Configured) : null;
                if (item == null && import == null)
                {
                    if (AutoShutOff)
                    {
                        AutoShutOff = false;
                        IsProcessing = false;
                    }
                    else
                        Thread.Sleep(250);
                    continue;
                }

                IsProcessingItems = true;
                QueueManager.SetProcessingState(true);
                if (item != null)
                    Publish(item);
                else
                    Import(import);
                QueueManager.SetProcessingState(false);
                IsProcessingItems = false;
                UpdateErrorState();
                Save();
            }
        }

        private static void Publish(QueueItem item)
        {
            item.State = ProcessingState.Processing;
            item.IsPublishing = true;
            item.TranscodingProgress = 0;

            bool success = true;
            foreach (AccountInfo info in item.Accounts.Where(account => account.IsSelected).ToList())
                success &= Publish(info, item.MediaInfo.SourceLocation, item.Title, item.Comment, progress => item.TranscodingProgress = progress);

            item.IsPublishing = false;
            item.Progress = item.GetCompleteProgress();
            item.State = success ? ProcessingState.Complete : ProcessingState.Failed;
            item.CheckForAccountErrors();
        }

        /// <summary>
        /// An export site gets the file (transcoded, or copied as it is when the preset has no
        /// encoder) in the account's folder; any other site gets it through its plugin.
        /// </summary>
        public static bool Publish(AccountInfo info, string source, string title, string comment, Action<double> transcodingProgress)
        {
            info.State = ProcessingState.Processing;
            // The read-only "Export Media File" entry that stands in when no account fits the item
            // exports it as it is to the default export folder.
            Account account = AccountManager.Find(info.ID) ?? (info.IsReadOnly ? new Account { RemoteMediaLocation = DefaultExportLocation } : null);
            if (account == null || !File.Exists(source))
            {
                info.State = ProcessingState.Failed;
                return false;
            }

            Site site = SiteManager.Find(account.SiteID);
            RenderPreset preset = account.SelectedEncoding;
            bool transcode = preset != null && !string.IsNullOrEmpty(preset.Encoding);
            string extension = transcode ? "." + preset.Ext.TrimStart('.') : Path.GetExtension(source);
            bool export = site == null || site.IsExportPlugin;
            string directory = export ? account.RemoteMediaLocation : Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string processed = Path.Combine(directory, Path.GetFileNameWithoutExtension(source) + extension);

            bool success = false;
            try
            {
                Directory.CreateDirectory(directory);
                if (transcode)
                    success = new Transcoder().Start(string.Format("\"{0}\" \"{1}\" {2}", source, processed, preset.Options),
                        progress => transcodingProgress(progress / 100.0));
                else
                {
                    File.Copy(source, processed, true);
                    success = true;
                }
                transcodingProgress(1.0);
                // Only a file that stays is named: an upload's copy is deleted below.
                if (success && export)
                    info.ProcessedLocation = processed;

                if (success && !export)
                {
                    info.State = ProcessingState.Uploading;
                    string arguments = string.Format("-mode \"Upload\" -user \"{0}\" -auth \"{1}\" -file \"{2}\" -title \"{3}\" -comment \"{4}\"",
                        Quote(site.Metadata.UseWebAuthentication ? account.ID.ToString() : account.UserName), Quote(account.Auth),
                        Quote(processed), Quote(title), Quote(comment));
                    if (!string.IsNullOrEmpty(account.RemoteMediaLocation))
                        arguments += string.Format(" -export \"{0}\"", Quote(account.RemoteMediaLocation));
                    success = new Plugin().Start(Path.GetFullPath(Path.Combine(AssemblyResolver.BaseDirectory, "Configuration", site.AppLocation)),
                        arguments, progress => info.Progress = progress / 100.0);
                    Directory.Delete(directory, true);
                }
            }
            catch
            {
                success = false;
            }

            if (success)
                info.Progress = 1.0;
            info.State = success ? ProcessingState.Complete : ProcessingState.Failed;
            return success;
        }

        /// <summary>
        /// Transcodes an imported file into its export folder.
        /// </summary>
        private static void Import(ImportItem item)
        {
            item.State = ProcessingState.Processing;
            bool success = new Transcoder().Start(string.Format("\"{0}\" \"{1}\"", item.FileLocation, item.ExportLocation),
                progress => item.Progress = progress / 100.0);
            item.State = success ? ProcessingState.Complete : ProcessingState.Failed;
        }

        private static string Quote(string value)
        {
            return (value ?? string.Empty).Replace("\"", "\\\"");
        }
        #endregion
    }
}
