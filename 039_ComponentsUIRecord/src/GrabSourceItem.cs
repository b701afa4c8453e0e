/*
 * Holds one selectable grab source of a fixed type, optionally tied to an output index and a
 * switcher column, and raises a change notification only when its selection flag actually flips.
 */
using System.ComponentModel;

namespace Components.UI.Record
{
    public class GrabSourceItem : INotifyPropertyChanged
    {
        public GrabSourceItem(Services.Interfaces.Entities.GrabSourceTypeEnum type)
        {
            Type = type;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// This setter raises no notification, unlike IsSelected.
        /// </summary>
        public Services.Interfaces.Entities.GrabSourceTypeEnum Type { get; internal set; }
        public int? OutputIndex { get; set; }
        public Switcher.Column Column { get; set; }

        private bool _selected;
        public bool IsSelected
        {
            get { return _selected; }
            set
            {
                // Setting the current value again returns early, so listeners see no
                // PropertyChanged event.
                if (value == _selected)
                {
                    return;
                }

                _selected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
