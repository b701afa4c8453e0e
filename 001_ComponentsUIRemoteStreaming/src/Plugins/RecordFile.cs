namespace Components.UI.RemoteStreaming.Plugins
{
    using Components.UI.RemoteStreaming.Items;
    using Components.UI.RemoteStreaming.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Framework.UI.Video.DataLink;
    using System.IO;
    using FrameWork.Versions.CLR;
    using Components.UI.Config;
    using Framework.UI.Localization;

    /// <summary>
    /// This plugin records a stream to a local video file
    /// </summary>
    public sealed class RecordFile : Plugin
    {
        /// <summary>
        /// Default folder for recorded files
        /// </summary>
        private string _default_path;
        /// <summary>
        /// Used to merge dates into a filename/path
        /// </summary>
        private Framework.UI.Video.DataLink.DataLinkStateData DataLink;

        /// <summary>
        /// The title of this plugin is File Capture
        /// </summary>
        public override string Name { get { return "File Capture"; } }

        public override bool IsTCDefault { get { return true; } }

        /// <summary>
        /// The Username label is File Name
        /// </summary>
        public override string UsernameLabel { get { return "File Name"; } }

        /// <summary>
        /// The Password label is Destination
        /// </summary>
        public override string PasswordLabel { get { return "Destination"; } }

        public override bool IsRecorder { get { return true; } }

        public override bool AllowMultiChannelSelections { get { return false; } }

        /// <summary>
        /// The identifier is 88C0F39B-8069-415C-AE0F-D8C889E46F5D
        /// </summary>
        public override Guid Identifier { get { return new Guid("88C0F39B-8069-415C-AE0F-D8C889E46F5D"); } }

        /// <summary>
        /// Sets or gets the selection list
        /// </summary>
        public override ObservableCollection<SelectableItem> SelectableItemCollection { get; protected set; }

        public override string OptionName { get { return LocalizedString.GetStringResource("UseSessionClipsSlashCaptureFolder"); } }

        /// <summary>
        /// Initializes a new instace of this class
        /// </summary>
        public RecordFile()
        {
            DataLink = new DataLinkStateData();
            SelectableItemCollection = new ObservableCollection<SelectableItem>();

            // IXTEZO products record under a fixed subfolder of the user's Videos folder. Other
            // products use the saved streams directory.
            if (Access.ProductType() == FrameWork.Versions.Base.CLR.ProductType.IXTEZO)
            {
                _default_path = System.IO.Path.GetFullPath(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), "ZennoNia"));
                return;
            }
            _default_path = DirectoryProperties.GetSavedStreamsDirectory();
        }
        public override string GenerateBroadcastUrl(StreamConnectionPreset preset)
        {
            if (preset is null)
                return string.Empty;

            var extension = "mp4";
            var filename = string.IsNullOrEmpty(preset.FileName) ? "VideoFile_" + DateTime.Now.ToFileTime() : preset.FileName;
            // When Option is set, the default folder is used even if a destination was given.
            var recordPath = string.IsNullOrEmpty(preset.RecordPath) || preset.Option ? _default_path : preset.RecordPath;
            // This fallback path ignores the user's file name. It is returned whenever the try
            // block below throws before outputFile is reassigned.
            string outputFile = Path.GetFullPath(recordPath + "/" + "VideoFile_" + DateTime.Now.ToFileTime() + "." + extension);

            try
            {
                try
                {
                    if (!Directory.Exists(recordPath))
                        Directory.CreateDirectory(recordPath);
                }
                catch
                {
                    NotificationSystem.Instance.AddMessage("Unable to create a directory for the given path", Components.UI.Config.PriorityLevel.MEDIUM);
                    // "#ERROR#" is returned in place of a URL when the folder cannot be created or
                    // the name is invalid.
                    return "#ERROR#";
                }

                // If the merged name is not a valid file name, the key text is stripped out. The
                // rest of the name is then used without being checked again.
                if (ContainsDataLinkKey(filename))
                {
                    var updated = DataLink.GetFinalString(filename);
                    if (IsValidFilePath(recordPath, updated))
                    {
                        filename = updated;
                    }
                    else
                    {
                        filename = CleanupFilename(filename);
                    }

                    outputFile = IncrementFilename(recordPath, filename, extension);
                }
                else if (IsValidFilePath(recordPath, filename))
                {
                    outputFile = IncrementFilename(recordPath, filename, extension);
                }
                else
                {
                    return "#ERROR#";
                }
            }
            catch
            {
            }

            // If the path cannot form an absolute URI, the name is rebuilt with the key text
            // removed. This rebuilt path is also numbered past existing files.
            if (!Uri.TryCreate(outputFile, UriKind.Absolute, out _))
            {
                filename = CleanupFilename(filename);
                return $"file://{IncrementFilename(recordPath, filename, extension)}";
            }

            return $"file://{outputFile}";
        }

        /// <summary>
        /// A data link key needs '%' on both sides, so any text with an even, nonzero number of '%'
        /// characters counts as holding keys. "50%" has one and counts as a plain name.
        /// </summary>
        private bool ContainsDataLinkKey(string name) => name.Where(_ => _ == '%').Count() is int count && count != 0 && count % 2 == 0;

        private string CleanupFilename(string name)
        {
            var startIndex = name.IndexOf('%') - 1;
            var endIndex = name.LastIndexOf('%') - 1;

            if (startIndex < 0) 
                return name;

            // Removes from the character before the first '%' through the last '%'. Example: "Clip
            // %Date%" gives startIndex 4 and endIndex 9, so 7 characters go and "Clip" remains. A
            // name that starts with '%' gives startIndex -1 and is returned unchanged.
            return name.Remove(startIndex, ((endIndex - startIndex) + 2)).Trim(); // add one to get the 'last' character index + 1 for the next additional char to remove
        }

        private bool IsValidFilePath(string recordPath, string filename)
        {
            // Null, empty and whitespace-only names are rejected before any path is built.
            if (string.IsNullOrEmpty(filename) || string.IsNullOrWhiteSpace(filename))
                return false;

            if (filename.Where(item => Path.GetInvalidFileNameChars().Contains(item)).Count() > 0)
                return false;

            const string EXTENSION = "mp4";
            var name = !string.IsNullOrEmpty(filename) ? filename : $"VideoFile_{DateTime.Now.ToFileTime()}";

            var directory = string.IsNullOrEmpty(recordPath) ? _default_path : recordPath;

            if (ContainsDataLinkKey(name))
                name = this.DataLink.GetFinalString(name);

            int duplicateCount = 1;

            try
            {
                string recordPath_file = Path.GetFullPath($"{directory}/{name}.{EXTENSION}");
                // The search mirrors IncrementFilename, so the check is run on the same path that
                // recording will use.
                while (File.Exists(recordPath_file))
                    recordPath_file = Path.GetFullPath($"{directory}/{name} ({duplicateCount++}).{EXTENSION}");

                return Uri.TryCreate(recordPath_file, UriKind.Absolute, out _);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns the first path that does not yet exist, so an existing file is never
        /// overwritten. Copies are numbered from 1: "name.ext", then "name (1).ext", "name (2).ext"
        /// and so on.
        /// </summary>
        private string IncrementFilename(string directory, string filename, string extension)
        {
            int duplicateCount = 1;
            string filePath = Path.GetFullPath($"{directory}/{filename}.{extension}");
            while (File.Exists(filePath))
                filePath = Path.GetFullPath($"{directory}/{filename} ({duplicateCount++}).{extension}");

            return filePath;
        }
    }
}
