/*
 * Holds the state of one preset slot for display and saving: its alias, tooltip, icon, thumbnail,
 * and the XML file it is saved to. The file paths are derived from the session directory,
 * PresetSaveName and Index. SaveXmlToPreset and LoadXmlFromPreset write and read that XML, posting
 * failures to NotificationSystem instead of throwing. Setters raise PropertyChanged so bound
 * controls such as CompBinItem follow the item. Clear, UpdateRequest and AnimateSelection raise
 * "Clear", "Update" and "AnimateSelection" so that listeners can react to those actions.
 */
using System;
using System.Linq;
using Components.UI.VideoControls;
using System.Windows.Media;
using Framework.Debug;
using System.Windows;
using Components.UI.Config;
using System.ComponentModel;
using System.Xml.Linq;
using System.Xml;
using System.IO;
using Framework.Versions;
using Framework.UI.Localization;

namespace Components.UI.Switcher
{
    public class CompDataItem : IBinDataItem, INotifyPropertyChanged
    {
        public enum CompItemStatus
        {
            Nada,
            New,
            Updated,
            Deleted
        };

        public event PropertyChangedEventHandler PropertyChanged;
        private string _PresetSaveName;

        /// <summary>
        /// Index starts at 0 and the path properties give null until PresetSaveName is non-empty.
        /// </summary>
        public CompDataItem(string presetSaveName)
        {
            IsSaving = false;
            PresetSaveName = presetSaveName;
        }

        /// <summary>
        /// Not set in the constructor, so a new item starts as Nada, the enum's first member; Clear
        /// sets it to Deleted.
        /// </summary>
        public CompItemStatus Status { get; set; }

        private string _filename = string.Empty;
        public string Filename
        {
            get
            {
                // When no filename is held, the getter falls back to SavedXmlFilename and stores
                // it through the setter, which raises a Filename change from inside a read. After
                // Clear empties it, the next read fills it again.
                if (string.IsNullOrEmpty(_filename))
                    Filename = SavedXmlFilename;
                return _filename;
            }
            set
            {
                if (value != _filename)
                {
                    _filename = value;
                    NotifyPropertyChanged("Filename");
                }
            }
        }

        public string PresetSaveName
        {
            get
            {
                return _PresetSaveName;
            }
            set
            {
                // Raises changes for the two derived paths that depend on this value, but none
                // under its own name.
                _PresetSaveName = value;
                NotifyPropertyChanged("SavedThumbFilename");
                NotifyPropertyChanged("SavedXmlFilename");
            }
        }

        public string SavedThumbFilename
        {
            get
            {
                if (string.IsNullOrEmpty(PresetSaveName) || Index < 0)
                    return null;

                // The parts are joined directly, with no separator added after the session
                // directory. Example: PresetSaveName "Mem" with Index 3 gives the directory
                // followed by presets\Mem\3.jpg.
                return SessionHandler.GetSessionHandler().GetDirectory() + @"presets\" + PresetSaveName + @"\" + Index.ToString() + ".jpg";
            }
        }

        public string SavedXmlFilename
        {
            get
            {
                if (string.IsNullOrEmpty(PresetSaveName) || Index < 0)
                    return null;

                // Same path as the thumbnail, but ending in .compbinitem.
                return SessionHandler.GetSessionHandler().GetDirectory() + @"presets\" + PresetSaveName + @"\" + Index.ToString() + ".compbinitem";
            }
        }

        /// <summary>
        /// Any failure, including a null path, is caught and posted as a notification, and the
        /// method returns normally either way.
        /// </summary>
        public void SaveXmlToPreset(XElement elementToSave)
        {
            try
            {
                XDocument doc = new XDocument(elementToSave);
                doc.Save(SavedXmlFilename);
            }
            catch
            {
                NotificationSystem.Instance.AddMessage("MemPreset failed to save to: " + SavedXmlFilename);
            }
        }

        /// <summary>
        /// Loads through XmlDocument and converts the result to an XElement with an XmlNodeReader.
        /// On any failure it posts a notification and returns null, so callers must check for null.
        /// </summary>
        public XElement LoadXmlFromPreset()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(SavedXmlFilename);
                return XElement.Load(new XmlNodeReader(doc));
            }
            catch
            {
                NotificationSystem.Instance.AddMessage("MemPreset failed to load from: " + SavedXmlFilename);
            }
            return null;
        }

        private string _alias = string.Empty;
        public string Alias
        {
            get
            {
                return _alias;
            }
            set
            {
                if (value != _alias)
                {
                    _alias = value;
                    NotifyPropertyChanged("Alias");
                }
            }
        }

        private int _index;
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                if (value != _index)
                {
                    _index = value;
                    NotifyPropertyChanged("Index");
                }
            }
        }

        private String _thumbnailFile = string.Empty;
        public string ThumbnailFile
        {
            get
            {
                return _thumbnailFile;
            }
            set
            {
                if (value != _thumbnailFile)
                {
                    _thumbnailFile = value;
                    NotifyPropertyChanged("ThumbnailFile");
                }

                //always call the thumbnail generator
                //it might be the same as its already seen, but it still
                //needs to know, so it can download it and such.
                //
                //also be sure to set the thumb here before this gets called,
                //the thumbgen uses it
                //
                BinThumbnailGenerator.Instance.Add(this);
            }
        }

        public bool CacheThumbnails
        {
            get
            {
                return false;
            }
        }

        private string _toolTipText = string.Empty;
        public string ToolTipText
        {
            get
            {
                return _toolTipText;
            }
            set
            {
                if (value != _toolTipText)
                {
                    _toolTipText = value;
                    NotifyPropertyChanged("ToolTipText");
                }
            }
        }

        private ImageSource _iconImageSource = null;
        public ImageSource IconImageSource
        {
            get
            {
                return _iconImageSource;
            }
            set
            {
                if (value != _iconImageSource)
                {
                    _iconImageSource = value;
                    NotifyPropertyChanged("IconImageSource");
                }
            }
        }

        private bool _isTitle = true;
        /// <summary>
        /// Backed by the field _isTitle; it defaults to true, as do HasAdd and HasClear.
        /// </summary>
        public bool HasConfigure
        {
            get
            {
                return _isTitle;
            }
            set
            {
                if (value != _isTitle)
                {
                    _isTitle = value;
                    NotifyPropertyChanged("HasConfigure");
                }
            }
        }

        private bool _hasAdd = true;
        public bool HasAdd
        {
            get
            {
                return _hasAdd;
            }
            set
            {
                if (value != _hasAdd)
                {
                    _hasAdd = value;
                    NotifyPropertyChanged("HasAdd");
                }
            }
        }

        private bool _hasClear = true;
        public bool HasClear
        {
            get
            {
                return _hasClear;
            }
            set
            {
                if (value != _hasClear)
                {
                    _hasClear = value;
                    NotifyPropertyChanged("HasClear");
                }
            }
        }

        public void Clear()
        {
            // Reading Filename here falls back to SavedXmlFilename when it is empty, so the saved
            // preset XML is what gets deleted. This has to happen before Filename is cleared
            // below.
            if (File.Exists(Filename))
                File.Delete(Filename);
            Status = CompItemStatus.Deleted;
            Filename = string.Empty;
            IconImageSource = null;
            ToolTipText = LocalizedString.GetStringResource("Empty");
            // The thumbnail file is deleted before ThumbnailFile is reset, and that reset also
            // queues the item with BinThumbnailGenerator again.
            if (File.Exists(ThumbnailFile))
                File.Delete(ThumbnailFile);
            ThumbnailFile = string.Empty;
            Alias = string.Empty;
            AnimateSelection = false;
            // "Clear" is not a property; it tells listeners that the slot was emptied.
            NotifyPropertyChanged("Clear");
        }

        private bool _animateMe;
        public bool AnimateSelection
        {
            get
            {
                return _animateMe;
            }
            set
            {
                // There is no equality check, so every assignment raises AnimateSelection even
                // when the value is unchanged.
                _animateMe = value;
                NotifyPropertyChanged("AnimateSelection");
            }
        }

        public bool IsSaving
        {
            get;
            set;
        }

        internal void UpdateRequest()
        {
            // "Update" is not a property; raising it is the whole effect of this call.
            NotifyPropertyChanged("Update");
        }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
