/*
 * Holds the state of one bin slot for data binding: the assigned file, its alias, display index,
 * icon and tooltip, and flags derived from the file type that tell a view which actions apply.
 * Assigning Filename is the central step. It resets the per-file layer states and data presets,
 * and reclassifies the file by extension as a title, animated or layered kind. It also passes the
 * item to the shared BinThumbnailGenerator unless the name is empty. Notifying setters raise
 * PropertyChanged only when the value actually changes, and Clear empties the slot through the
 * same Filename setter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Media;

using System.Xml.Linq;
using Components.UI.VideoControls.CG;

namespace Components.UI.VideoControls
{
    public class FBBinDataItem : IBinDataItem, INotifyPropertyChanged
    {
        private string _alias = String.Empty;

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

        private string _filename = String.Empty;

        /// <summary>
        /// Assigning the current name again is a no-op, so re-selecting the same file neither
        /// resets presets nor asks for a new thumbnail; assigning empty or null is how the slot is
        /// cleared.
        /// </summary>
        public string Filename
        {
            get { return _filename; }
            set
            {
                if (value != _filename)
                {
                    _filename = value;
                    NotifyPropertyChanged("Filename");
                    // Layer states and presets are emptied in place on the current collections, so
                    // bindings keep the same collection instances; presets keep their entries and
                    // only each name and text list is reset.
                    foreach (CgState o in LayerStates)
                        o.Clear();
                    foreach (CgData i in DataPresets)
                    {
                        i.Name = String.Empty;
                        i.TextData = new List<string>();
                    }
                    
                    // ThumbnailFile follows the new name without raising a change event.
                    ThumbnailFile = Filename;
                    // HasConfigure and IsTitle return to false before classification; since the
                    // IsTitle setter acts only on a change, this reset lets a later IsTitle = true
                    // raise its event and set HasConfigure again, e.g. when switching from one
                    // .cgxml file to another.
                    HasConfigure = false;
                    IsTitle = false;
                    IsAnimated = false;
                    HasLayers = false;
                    // An empty name stops here, before any extension check and without adding the
                    // item to the thumbnail generator; ExtraData gets a fresh empty data element.
                    if (String.IsNullOrEmpty(_filename))
                    {
                        //no file 
                        HasClear = false;
                        IconImageSource = null;
                        ToolTipText = String.Empty;
                        IsSinglePlay = false;
                        IsAnimated = false;
                        HasLayers = false;
                        IsTitle = false;
                        ExtraData = new XElement("data");
                        return;
                    }
                    // For a real file the icon and tooltip are left as they were; only the flags
                    // are recomputed.
                    HasClear = true;

                    // Comparisons ignore case, so "Intro.CGXML" counts as .cgxml: title and
                    // configurable, not animated. ".livegfx" also sets animated and layers. Any
                    // other extension, or none, leaves all four flags false.
                    string ext = Path.GetExtension(Filename);
                    if (!String.IsNullOrEmpty(ext))
                    {
                        if (String.Compare(ext, ".cgxml", true) == 0)
                        {
                            IsTitle = true;
                            IsAnimated = false;
                        }
                        else if (String.Compare(ext, ".livegfx", true) == 0)
                        {
                            IsTitle = true;
                            IsAnimated = true;
                            HasLayers = true;
                        }
                        else
                        {
                            IsTitle = false;
                        }
                    }

                    // Reached for every non-empty file, titles included.
                    BinThumbnailGenerator.Instance.Add(this);
                }
            }
        }

        private string _thumbnailFile = String.Empty;

        public string ThumbnailFile
        {
            get { return _thumbnailFile; }
            set { _thumbnailFile = value; }
        }


        /// <summary>
        /// True when the field behind IsTitle is false, i.e. the last Filename assignment did not
        /// classify the file as .cgxml or .livegfx.
        /// </summary>
        public bool CacheThumbnails { get { return !_isTitle; } }

        private string _toolTipText = String.Empty;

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

        private int _index;

        public int Index
        {
            get { return _index; }
            set
            {
                if (value != _index)
                {
                    _index = value;
                    NotifyPropertyChanged("Index");
                }
            }
        }

        private ImageSource _iconImageSource;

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

        private bool _hasConfigure;

        public bool HasConfigure
        {
            get { return _hasConfigure; }
            set
            {
                if (value != _hasConfigure)
                {
                    _hasConfigure = value;
                    NotifyPropertyChanged("HasConfigure");
                }
            }
        }

        /// <summary>
        /// Starts true and is not touched by the Filename setter.
        /// </summary>
        private bool _hasAdd = true;

        public bool HasAdd
        {
            get { return _hasAdd; }
            set
            {
                if (value != _hasAdd)
                {
                    _hasAdd = value;
                    NotifyPropertyChanged("HasAdd");
                }
            }
        }

        private bool _hasClear;

        public bool HasClear
        {
            get { return _hasClear; }
            set
            {
                if (value != _hasClear)
                {
                    _hasClear = value;
                    NotifyPropertyChanged("HasClear");
                }
            }
        }

        /// <summary>
        /// If Filename is already empty the setter returns at once, so clearing an empty slot
        /// raises no events.
        /// </summary>
        public void Clear()
        {
            Filename = String.Empty; // this will also set depended aspects to default (clear)
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no handler attached nothing is raised.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        private bool _isSingleplay;

        public bool IsSinglePlay
        {
            get { return _isSingleplay; }
            set
            {
                if (value != _isSingleplay)
                {
                    _isSingleplay = value;
                    NotifyPropertyChanged("IsSinglePlay");
                }
            }
        }
        private bool _isAnimated;

        public bool IsAnimated
        {
            get { return _isAnimated; }
            set
            {
                if (value != _isAnimated)
                {
                    _isAnimated = value;
                    NotifyPropertyChanged("IsAnimated");
                }
            }
        }
        private bool _hasLayers;

        public bool HasLayers
        {
            get { return _hasLayers; }
            set
            {
                if (value != _hasLayers)
                {
                    _hasLayers = value;
                    NotifyPropertyChanged("HasLayers");
                }
            }
        }
        private bool _isTitle;

        public bool IsTitle
        {
            get { return _hasConfigure; } // title == configurable file type

            set
            {
                // Only a false-to-true change sets HasConfigure; setting IsTitle to false never
                // clears it, which is why the Filename setter resets HasConfigure itself.
                if (value != _isTitle)
                {
                    _isTitle = value;
                    NotifyPropertyChanged("IsTitle");
                    if (_isTitle)
                        HasConfigure = true;
                }
            }
        }

        public string Tag { get; set; }



        /// <summary>
        /// -1 is the starting value, before any state is selected.
        /// </summary>
        private int _selectedState = -1;

        public int SelectedState
        {
            get { return _selectedState; }
            set
            {
                if (value != _selectedState)
                {
                    _selectedState = value;
                    NotifyPropertyChanged("SelectedState");
                }
            }
        }

        /// <summary>
        /// The Filename setter clears whichever collection is assigned at that moment.
        /// </summary>
        private ObservableCollection<CgState> _layerStates = new ObservableCollection<CgState>();

        public ObservableCollection<CgState> LayerStates
        {
            get { return _layerStates; }
            set
            {
                if (value != _layerStates)
                {
                    _layerStates = value;
                    NotifyPropertyChanged("LayerStates");
                }
            }
        }
        private ObservableCollection<CgData> _cgDataPresets = new ObservableCollection<CgData>();

        public ObservableCollection<CgData> DataPresets
        {
            get { return _cgDataPresets; }
            set
            {
                if (value != _cgDataPresets)
                {
                    _cgDataPresets = value;
                    NotifyPropertyChanged("DataPresets");
                }
            }
        }

        /// <summary>
        /// ExtraData, like ThumbnailFile, raises no PropertyChanged, so bound views do not see a
        /// replacement.
        /// </summary>
        private XElement _extraData = new XElement("data");

        public XElement ExtraData
        {
            get { return _extraData; }
            set { _extraData = value; }
        }
    }

}
