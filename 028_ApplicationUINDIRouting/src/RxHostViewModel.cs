/*
 * Holds one host name and its receiver row view models; HostName is fixed at construction, while
 * the Receivers collection can be read or replaced.
 */
using System.Collections.ObjectModel;

namespace Application.UI.NDIRouting
{
    public class RxHostViewModel
    {
        public RxHostViewModel(string hostName)
        {
            HostName = hostName;
        }

        public string HostName { get; private set; }

        public ObservableCollection<RxRowViewModel> Receivers
        {
            get { return _Receivers; }
            set { _Receivers = value; }
        }

        private ObservableCollection<RxRowViewModel> _Receivers = new ObservableCollection<RxRowViewModel>();
    }
}
