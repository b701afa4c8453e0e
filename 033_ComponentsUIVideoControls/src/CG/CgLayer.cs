/*
 * Describes one layer of a CG item for display: a user-facing name, a visibility flag and an icon.
 * Each of these raises PropertyChanged only when its value really changes. The copy constructor
 * takes the name and visibility from another layer.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace Components.UI.VideoControls.CG
{
    public class CgLayer : INotifyPropertyChanged
    {
        private string _name;

        /// <summary>
        /// What the user gets to call this 
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        private bool _isVisible;
        /// <summary>
        /// Visibllity of the layer
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (value != _isVisible)
                {
                    _isVisible = value;
                    NotifyPropertyChanged("IsVisible");
                }
            }
        }
        
        public CgLayer() { }

        /// <summary>
        /// The icon is not copied, so a copy starts with a null IconImageSource. The setters called
        /// here fire no events, since the new object has no subscribers yet.
        /// </summary>
        public CgLayer(CgLayer srcLayer) 
        {
            Name = srcLayer.Name;
            IsVisible = srcLayer.IsVisible;
        }

        private ImageSource _iconImageSource = null;
        public ImageSource IconImageSource
        {
            get { return _iconImageSource; }
            set
            {
                // Compares by reference, so assigning a different ImageSource object that shows
                // the same picture still raises the event.
                if (value != _iconImageSource)
                {
                    _iconImageSource = value;
                    NotifyPropertyChanged("IconImageSource");
                }
            }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check skips raising the event when no handler is attached.
        /// </summary>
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
