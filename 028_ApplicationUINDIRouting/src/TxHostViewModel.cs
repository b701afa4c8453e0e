/*
 * Plain view model for one Tx host: its name, its output names, and TxOffset, the index in
 * RxRowViewModel.Senders where the host's entries start; it raises no change notifications.
 */
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace Application.UI.NDIRouting
{
    public class TxHostViewModel
    {
        ObservableCollection<string> _Senders = new ObservableCollection<string>();
        public TxHostViewModel(string hostName, int txOffset)
        {
            HostName = hostName;
            TxOffset = txOffset;
        }

        public string HostName { get; private set; }
        public int TxOffset { get; set; }
        public ObservableCollection<string> Senders
        {
            get { return _Senders; }
            set { _Senders = value; }
        }

        public override string ToString()
        {
            return HostName;
        }
    }
}
