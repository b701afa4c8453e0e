/*
 * Holds one CG data slot. Its name and index raise PropertyChanged when they actually change. Its
 * text list, image list and shortcuts prefix can be replaced silently.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Components.UI.VideoControls.CG
{
    public class CgData : INotifyPropertyChanged
    {
        private int _index;
        private string _name = string.Empty;
        private List<string> _textData = new List<string>();
        private List<string> _imageData = new List<string>();

        /// <summary>
        /// Setting Index here raises no event, because nothing can be subscribed to a new object
        /// yet.
        /// </summary>
        public CgData(string scutsPrefix, int index)
        {
            ShortcutsPrefix = scutsPrefix;
            Index = index;
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // The comparison makes assigning an equal value silent, so listeners hear only
                // real changes.
                if (value != _name)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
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
        /// <summary>
        /// Replacing or editing this list raises no PropertyChanged, so bindings are not told about
        /// it.
        /// </summary>
        public List<string> TextData
        {
            get { return _textData; }
            set { _textData = value; }
        }
        public List<string> ImageData
        {
            get { return _imageData; }
            set { _imageData = value; }
        }
        /// <summary>
        /// Always true. Assignments are accepted but ignored.
        /// </summary>
        public bool HasAdd 
        {  
            get { return true; }
            set { } 
        }
        public string ShortcutsPrefix { get; set; }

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
    }
}
