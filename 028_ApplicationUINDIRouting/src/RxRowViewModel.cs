/*
 * Defines two small view models: SenderViewModel, whose Visibility changes notify bound WPF views,
 * and RxRowViewModel, which pairs an NDI name with a sender list.
 */
using Framework.UI.Video;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace Application.UI.NDIRouting
{
    //
    // Class to hold a row of data for the data grid.
    //
    public class SenderViewModel : INotifyPropertyChanged
    {
        public SenderViewModel(string ndiName)
        {
            NDIName = ndiName;
        }

        public string NDIName { get; private set; }

        public Visibility Visibility
        {
            get { return _Visibility; }
            set
            {
                // Raises PropertyChanged only when the value actually changes, so repeated sets
                // cause no rebinding.
                if (_Visibility != value)
                {
                    _Visibility = value;
                    NotifyPropertyChanged("Visibility");
                }
            }
        }
        /// <summary>
        /// Senders start hidden.
        /// </summary>
        private Visibility _Visibility = Visibility.Collapsed;

        #region INotifyPropertyChanged Interface
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        #endregion
    }

    /// <summary>
    /// A row carries only its name; its senders come from the shared static list below.
    /// </summary>
    public class RxRowViewModel
    {
        //---
        public RxRowViewModel(string ndiName)
        {
            NDIName = ndiName;
        }

        //---
        public string NDIName { get; private set; }

        /// <summary>
        /// Static, so every RxRowViewModel reads and replaces the same single Senders collection.
        /// </summary>
        public static ObservableCollection<SenderViewModel> Senders
        {
            get { return _Senders; }
            set { _Senders = value; }
        }
        private static ObservableCollection<SenderViewModel> _Senders = new ObservableCollection<SenderViewModel>();
    }
}
