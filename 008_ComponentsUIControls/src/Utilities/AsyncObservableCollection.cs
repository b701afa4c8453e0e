using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Threading;

namespace Components.UI.Controls.Utilities
{
    /// <summary>
    /// Observable collection that worker threads fill (the file browser's lists): its change events are
    /// raised on the dispatcher of the thread that created it, where the bound list boxes live.
    /// </summary>
    public class AsyncObservableCollection<T> : ObservableCollection<T>
    {
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_dispatcher.CheckAccess())
                base.OnCollectionChanged(e);
            else
                _dispatcher.Invoke(() => base.OnCollectionChanged(e));
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_dispatcher.CheckAccess())
                base.OnPropertyChanged(e);
            else
                _dispatcher.Invoke(() => base.OnPropertyChanged(e));
        }
    }
}
