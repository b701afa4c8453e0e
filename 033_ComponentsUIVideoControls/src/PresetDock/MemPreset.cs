/*
 * Represents one numbered preset slot, stored under the session directory as an XML file plus an
 * optional thumbnail image, and exposes its state to WPF bindings through PropertyChanged. The
 * slot's paths derive from PresetSaveName and Index, so changing the name rebuilds the thumbnail
 * and reloads the display name kept in the session's mem_preset_display_names attributes, while
 * changing the index rebuilds the thumbnail. Save, load and clear read or write those files and
 * report failures through NotificationSystem instead of throwing. RefreshThumbnail picks the
 * slot's own image, DefaultThumbUri or EmptyThumbUri according to what exists on disk.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;
using Components.UI.Config;

namespace Components.UI.VideoControls.PresetDock
{
    public class MemPreset : INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public string ThumbExtension { get; set; }

        public readonly string EmptyThumbUri = "pack://application:,,,/Components.UI.VideoControls;component/Images/Empty.png";
        public const string PresetExtension = "emem";
        public const string XmlExtension = "xml";


        /// <summary>
        /// Index is set before PresetSaveName, so the first RefreshThumbnail runs with no name and
        /// no paths. The PresetSaveName setter then refreshes again and loads the display name.
        /// </summary>
        public MemPreset(int index, string presetSaveName, string ext = "png")
        {
            Index = index;
            PresetSaveName = presetSaveName;
            ThumbExtension = ext;
        }

        /// <summary>
        /// -1 means no slot, and any negative Index makes both saved file names null.
        /// </summary>
        private int _Index = -1;
        public int Index
        {
            get { return _Index; }
            set
            {
                if(_Index != value)
                {
                    _Index = value;
                    RefreshThumbnail();
                    NotifyPropertyChanged("SavedThumbFilename");
                    NotifyPropertyChanged("SavedXmlFileName");
                }
            }
        }


        private string _PresetSaveName;
        public string PresetSaveName
        {
            get
            {
                return _PresetSaveName;
            }
            set
            {
                if(_PresetSaveName != value)
                {
                    _PresetSaveName = value;

                    RefreshThumbnail();

                    // Reads the name keyed by PresetSaveName plus the one-based index, so name
                    // "Cam" at Index 2 uses the key "Cam3". Assigning DisplayName writes the value
                    // back through its setter when it differs.
                    DisplayName = SessionHandler.GetSessionHandler().GetAttribute(PresetSaveName + DisplayIndexString, "mem_preset_display_names");

                    NotifyPropertyChanged("SavedThumbFilename");
                    NotifyPropertyChanged("SavedXmlFileName");
                }
            }
        }

        private string _DisplayName = "";
        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                if (_DisplayName != value)
                {
                    _DisplayName = value;
                   
                    
                
                    // Stored under the same name-plus-index key that the PresetSaveName setter
                    // reads.
                    SessionHandler.GetSessionHandler().SetAttribute(PresetSaveName + DisplayIndexString, _DisplayName,"mem_preset_display_names",false);
                    
                    NotifyPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// This is one-based for display: Index 0 gives "1", and the default -1 gives "0".
        /// </summary>
        public string DisplayIndexString { get { return (_Index + 1).ToString(); } }

        /// <summary>
        /// Null when there is no name or the index is negative. Otherwise it is the session
        /// directory followed by presets\&lt;name&gt;\Preset&lt;Index&gt;.&lt;ThumbExtension&gt;,
        /// for example presets\Cam\Preset2.png.
        /// </summary>
        public string SavedThumbFilename
        {
            get
            {
                if(String.IsNullOrEmpty(PresetSaveName) || Index < 0)
                    return null;
                else
                    return SessionHandler.GetSessionHandler().GetDirectory() + @"presets\" + PresetSaveName + "\\Preset" + Index + "." + ThumbExtension;
            }
        }

        /// <summary>
        /// Uses the thumbnail's layout with the xml extension, for example presets\Cam\Preset2.xml,
        /// and is null under the same conditions.
        /// </summary>
        public string SavedXmlFilename
        {
            get
            {
                if(String.IsNullOrEmpty(PresetSaveName) || Index < 0)
                    return null;
                else
                    return SessionHandler.GetSessionHandler().GetDirectory() + @"presets\" + PresetSaveName + "\\Preset" + Index + "." + XmlExtension;
            }
        }

        private bool _IsContextMenuOpen = false;
        public bool IsContextMenuOpen
        {
            get
            {
                return _IsContextMenuOpen;
            }
            set
            {
                if (value == _IsContextMenuOpen)
                {
                    return;
                }

                _IsContextMenuOpen = value;
                NotifyPropertyChanged("IsContextMenuOpen");
            }
        }

        private bool _IsHighlighted = false;
        public bool IsHighlighted
        {
            get
            {
                return _IsHighlighted;
            }
            set
            {
                if (_IsHighlighted != value)
                {
                    _IsHighlighted = value;
                    NotifyPropertyChanged("IsHighlighted");
                }
            }
        }

        /// <summary>
        /// Shown when preset data exists but the thumbnail file does not. While this stays empty,
        /// such a refresh leaves the current image in place.
        /// </summary>
        private string _DefaultThumbUri = "";
        public string DefaultThumbUri{
            get
            {
                return _DefaultThumbUri;
            }
            set
            {
                _DefaultThumbUri = value;
            }
        }

        public void RefreshThumbnail(bool forceDefaultThumbnail = false)
        {
            var thumbnail = new BitmapImage();

            string newAddress = String.Format("file://{0}", this.SavedThumbFilename);

            if(String.IsNullOrEmpty(PresetSaveName) || Index < 0 || !File.Exists(SavedThumbFilename))
            {
                if (forceDefaultThumbnail || File.Exists(SavedXmlFilename))
                    newAddress = DefaultThumbUri;
                else
                    newAddress = EmptyThumbUri;
            }


            if (!String.IsNullOrEmpty(newAddress))
            {
                string targetFile = newAddress;
                if (string.IsNullOrEmpty(targetFile) || (targetFile.StartsWith("file://") && !File.Exists(targetFile.Substring("file://".Length))))
                {
                    targetFile = EmptyThumbUri;
                }
                thumbnail.BeginInit();
                thumbnail.UriSource = new Uri(targetFile);
                // OnLoad reads the whole image during EndInit and releases the file, and
                // IgnoreImageCache skips WPF's image cache, so a thumbnail rewritten at the same
                // path is read fresh.
                thumbnail.CacheOption = BitmapCacheOption.OnLoad;
                thumbnail.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                thumbnail.EndInit();

                _ThumbnailImage = thumbnail;
                // Freezing makes the image immutable, so it can be used from threads other than
                // the one that built it.
                _ThumbnailImage.Freeze();

                NotifyPropertyChanged("ThumbnailImage");
                NotifyPropertyChanged("IsEmpty");
            }

        }

        /// <summary>
        /// Writes the element as the slot's XML file, creating the folder first. A null
        /// SavedXmlFilename makes the directory steps throw. That, like any I/O error, is caught
        /// and reported as a notification rather than rethrown.
        /// </summary>
        public void SaveXmlToPreset(XElement elementToSave)
        {
            try
            {
                XDocument doc = new XDocument(elementToSave);
                string folderName = Path.GetDirectoryName(SavedXmlFilename);
                if (!Directory.Exists(folderName))
                    Directory.CreateDirectory(folderName);

                doc.Save(SavedXmlFilename);

                NotifyPropertyChanged("IsEmpty");
                
            }
            catch
            {
                NotificationSystem.Instance.AddMessage("MemPreset failed to save to: " + SavedXmlFilename);

            }
        }

        /// <summary>
        /// Returns null when the file is missing or zero-length, and also after reporting a load or
        /// parse failure, so callers must handle null.
        /// </summary>
        public XElement LoadXmlFromPreset()
        {
            try
            {
                XElement ele = null;
                if (File.Exists(SavedXmlFilename) && new System.IO.FileInfo(SavedXmlFilename).Length != 0)
                {

                    XmlDocument doc = new XmlDocument(); //used to load and validate xml rather than xelement because errors are messy in xelement.
                    // With no resolver, DTDs and external entities referenced by the file are not
                    // fetched while loading.
                    doc.XmlResolver = null;
                    doc.Load(SavedXmlFilename);
                    ele = XElement.Load(new XmlNodeReader(doc));
                }
                return ele;
            }
            catch
            {
                NotificationSystem.Instance.AddMessage("MemPreset failed to load from: " + SavedXmlFilename);
            }

            return null;
        }

        /// <summary>
        /// Deleting the slot's own thumbnail makes RefreshThumbnail fall back to DefaultThumbUri
        /// while the XML still exists. Any error is swallowed without a message.
        /// </summary>
        public void LoadDefaultThumb()
        {
            try
            {
                if (File.Exists(SavedThumbFilename))
                    File.Delete(SavedThumbFilename);

                RefreshThumbnail();
            }
            catch { }
        }

        /// <summary>
        /// Removes both files, then refreshes; with the XML gone and no forcing, the slot shows
        /// EmptyThumbUri. DisplayName is reset last, which also clears the stored session name. If
        /// a delete throws, the name is kept and a notification is raised.
        /// </summary>
        public void Clear()
        {
            try
            {
                //delete xml
                if (File.Exists(SavedXmlFilename))
                    File.Delete(SavedXmlFilename);

                if(File.Exists(SavedThumbFilename))
                    File.Delete(SavedThumbFilename);

                RefreshThumbnail();

                NotifyPropertyChanged("SavedThumbFilename");
                NotifyPropertyChanged("SavedXmlFileName");
                NotifyPropertyChanged("IsEmpty");

                DisplayName = "";
            }
            catch
            {
                NotificationSystem.Instance.AddMessage("Failed to Clear Preset From Disk", PriorityLevel.Medium);
            }
        }

        #region Getters, Setters
        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        private BitmapImage _ThumbnailImage = null;
        public BitmapImage ThumbnailImage
        {
            get { return _ThumbnailImage; }
        }

        /// <summary>
        /// Always the opposite of IsEmpty, since File.Exists reports false for a null path.
        /// </summary>
        public bool HasFile
        {
            // True when the XML file exists.
            get { return File.Exists(this.SavedXmlFilename); }
        }

        /// <summary>
        /// Recomputed from disk on every read. The protected setter discards its value, so derived
        /// classes can change the result only by overriding the getter.
        /// </summary>
        public virtual bool IsEmpty
        {
            get { return String.IsNullOrEmpty(this.SavedXmlFilename) || !File.Exists(SavedXmlFilename); }
            protected set { }
        }
        #endregion
    }


    public class MemPresetEventArgs : EventArgs
    {
        private MemPreset _MemPreset;
        public MemPresetEventArgs(MemPreset memPreset)
        {
            this.MemPreset = memPreset;
        }

        public MemPreset MemPreset
        {
            get
            {
                return _MemPreset;
            }
            set
            {
                _MemPreset = value;
            }
        }
    }


    public class MemPresetChangedEventArgs : EventArgs
    {
        #region Constructors
        public MemPresetChangedEventArgs(int index, MemPresetChangeType changeType)
        {
            this.MemPresetChangeType = changeType;
            this.MemPresetIndex = index;
        }
        #endregion

        #region Properties
        public int MemPresetIndex { get; set; }

        public MemPresetChangeType MemPresetChangeType { get; set; }
        #endregion

    }

    /// <summary>
    /// Maps change kinds to lowercase words for messages, and any other value gives an empty
    /// string.
    /// </summary>
    public static class MemPresetChangeTypeExtensions
    {
        public static string ToFriendlyString(this MemPresetChangeType me)
        {
            switch (me)
            {
                case MemPresetChangeType.Added: return "new";
                case MemPresetChangeType.Removed: return "deleted";
                case MemPresetChangeType.Updated: return "updated";
                default: return "";
            }
        }
    }
}
