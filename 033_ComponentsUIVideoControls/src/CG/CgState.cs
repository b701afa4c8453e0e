/*
 * Represents one numbered CG preset slot shown in a bin. It tracks the preset file, alias,
 * tooltip, icon and loaded layers, and raises PropertyChanged when they change. The thumbnail path
 * is fixed at construction from the session directory, the shortcuts prefix and the index. Clear
 * resets the slot, deletes its thumbnail and hands the slot to BinThumbnailGenerator. The Layers
 * collection is registered for cross-thread access under a private lock.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using Components.UI.Config;

namespace Components.UI.VideoControls.CG
{
    public class CgState : IBinDataItem, INotifyPropertyChanged
    {
        #region variables

        private int _index;
        private string _alias = string.Empty;
        private string _thumbnailFile = string.Empty;
        private string _filename = string.Empty;
        private string _toolTipText = string.Empty;
        private ImageSource _iconImageSource;
        private string _shortcutsPrefix = string.Empty;
        private bool _hasClear = false;
        
		/// <summary>
		/// Hold the loaded layers
		/// </summary>
		private ObservableCollection<CgLayer> _layers = new ObservableCollection<CgLayer>();

        /// <summary>
        /// To protect from multi-threaded collection modifications
        /// </summary>
        private readonly object _layersCollectionLock = new object();

        #endregion

        private FBBinDataItem _parent;

        /// <summary>
        /// After registration, WPF takes _layersCollectionLock before reading _layers for a
        /// binding, so code on other threads must lock the same object while changing it. Only the
        /// collection created by the field initializer is registered; one assigned later through
        /// Layers is not. Thumbnail example: prefix "cg" and index 3 give the session directory
        /// plus presets\cg\anim_preset_3.png. The directory is appended to directly, so it must end
        /// with a separator.
        /// </summary>
        public CgState(string scutsPrefix, int index, FBBinDataItem parent)
        {
            // set the cross thread collection to syncronize on teh lock
            BindingOperations.EnableCollectionSynchronization(_layers, _layersCollectionLock);

            _parent = parent;
            _shortcutsPrefix = scutsPrefix;
            _index = index;
            _thumbnailFile = SessionHandler.GetSessionHandler().GetDirectory() + @"presets\" + ShortcutsPrefix + "\\anim_preset_" + Index.ToString() + ".png";
        }

        /// <summary>
        /// The setter ignores its value, so the index fixed in the constructor never changes.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set {}
        }
        public string Alias
        {
            get { return _alias; }
            set
            {
                if (value != _alias)
                {
                    _alias = value;
                    NotifyPropertyChanged("Alias");
                }
            }
        }
        /// <summary>
        /// A changed filename empties Layers, since the loaded layers came from the old file.
        /// Setting the same name keeps them.
        /// </summary>
        public string Filename
        {
            get { return _filename; }
            set
            {
                if (value != _filename)
                {
                    _filename = value;
                    Layers.Clear();
                    NotifyPropertyChanged("Filename");
                }
            }
        }

        /// <summary>
        /// Fixed at construction. The setter does nothing.
        /// </summary>
        public string ThumbnailFile
        {
            get { return _thumbnailFile; }
            set {}
        }
        /// <summary>
        /// Always false, so this slot's thumbnail is not cached.
        /// </summary>
        public bool CacheThumbnails { get { return false; } }

        public string ToolTipText
        {
            get { return _toolTipText; }
            set
            {
                if (value != _toolTipText)
                {
                    _toolTipText = value;
                    NotifyPropertyChanged("ToolTipText");
                }
            }
        }
        public ImageSource IconImageSource
        {
            get { return _iconImageSource; }
            set
            {
                if (value != _iconImageSource)
                {
                    _iconImageSource = value;
                    NotifyPropertyChanged("IconImageSource");
                }
            }
        }

        public bool HasConfigure
        {
             get { return false; }
             set{}
        }
        public bool HasAdd 
        {
            get { return true; }
            set {}
        }
        public bool HasClear 
        {
            get { return _hasClear; }
            set
            {
                if(value != _hasClear)
                {
                    _hasClear = value;
                    NotifyPropertyChanged("HasClear");
                }
            }
        }

        /// <summary>
        /// Setting Filename to empty already clears Layers when the name was non-empty. The
        /// explicit Layers.Clear that follows covers the case where it was already empty. HasClear
        /// is reset last, even if removing the thumbnail failed.
        /// </summary>
        public void Clear()
        {
            Filename = string.Empty;
            Layers.Clear();
            IconImageSource = null;
            this.ToolTipText = string.Empty;
            this.Alias = string.Empty;
            // Clear the thumbnail, to the position does not stay highlighted
            if (File.Exists(ThumbnailFile))
            {
                // Any error while deleting or queuing is swallowed, so Clear still finishes and
                // resets HasClear.
                try
                {
                    File.Delete(ThumbnailFile);
                    BinThumbnailGenerator.Instance.Add(this);
                }
                catch
                {

                }
            }
            HasClear = false;
        }

        public string ShortcutsPrefix
        {
            get
            {
                return _shortcutsPrefix;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        /// <summary>
        /// Replacing the collection raises "Layers". Filename and Clear act on whichever collection
        /// is current.
        /// </summary>
        public ObservableCollection<CgLayer> Layers
        {
            get { return _layers; }
            set
            {
                if (value != _layers)
                {
                    _layers = value;
                    NotifyPropertyChanged("Layers");
                }
            }
        }
        

        /// <summary>
        /// Plain field with no change notification.
        /// </summary>
        public int BufferNumber
        {
            get { return _bufferNumber; }
            set { _bufferNumber = value; }
        }

        #region variables
        private int _bufferNumber; 
        #endregion
    }
}
