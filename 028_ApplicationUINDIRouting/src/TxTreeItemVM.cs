/*
 * Tree view models for sending sources and the container that holds both trees and the stats.
 * TxTreeItemVM pairs a display Label with the FullName used for routing, and TxHostTreeItemVM owns
 * a list of them whose Merge updates that list in place to match a new list by Label. ViewModels
 * is the set handed to Controllers in MainWindow.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace Application.UI.NDIRouting
{
    public class TxTreeItemVM : System.Windows.DependencyObject
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            "Label",
            typeof(string),
            typeof(TxTreeItemVM),
            new UIPropertyMetadata("")
            );

        public TxTreeItemVM(string fullName, string label)
        {
            FullName = fullName;
            Label = label;
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public string FullName { get; private set; }
    };

    public class TxHostTreeItemVM : System.Windows.DependencyObject
    {
        public static readonly DependencyProperty HostNameProperty = DependencyProperty.Register(
            "HostName",
            typeof(string),
            typeof(TxHostTreeItemVM),
            new UIPropertyMetadata("")
            );
        public TxHostTreeItemVM(string hostName)
        {
            HostName = hostName;
            _Senders = new ObservableCollection<TxTreeItemVM>();
        }

        public string HostName
        {
            get { return (string)GetValue(HostNameProperty); }
            set { SetValue(HostNameProperty, value); }
        }
        public override string ToString()
        {
            return HostName;
        }

        public void Merge(ObservableCollection<TxTreeItemVM> newSenders)
        {
            // first get rid of stale ones
            var staleIdxs = new System.Collections.Generic.List<int>();
            // Scanning from the end makes staleIdxs descending, so each RemoveAt below leaves the
            // indices still to be removed valid.
            for (int i = _Senders.Count; i > 0; i--)
            {
                int idx = i - 1;
                if (!newSenders.Any(s => s.Label == _Senders[idx].Label))
                    staleIdxs.Add(idx);
            }
            for (int i = 0; i < staleIdxs.Count; i++)
                _Senders.RemoveAt(staleIdxs[i]);

            // add whatever is new
            int idx0 = 0;
            // Walks both lists side by side and inserts the new item wherever labels differ;
            // matching items keep their existing object. Example: old [A, C], new [A, B, C]
            // inserts B at 1.
            for ( ; idx0 < _Senders.Count && idx0 < newSenders.Count; idx0++)
            {
                if (_Senders[idx0].Label != newSenders[idx0].Label)
                    _Senders.Insert(idx0, newSenders[idx0]);
            }
            while (idx0 < newSenders.Count)
                _Senders.Add(newSenders[idx0++]);
            // Drops leftovers the insert pass pushed past the end. Example: old [B, A], new [A,
            // B]: A is inserted at 0 giving [A, B, A], B matches, and this loop removes the
            // trailing A.
            while (_Senders.Count > newSenders.Count)
                _Senders.RemoveAt(_Senders.Count - 1);
        }

        public ObservableCollection<TxTreeItemVM> Senders
        {
            get { return _Senders; }
            private set { _Senders = value; }
        }
        ObservableCollection<TxTreeItemVM> _Senders;
    };

    /// <summary>
    /// Created in MainWindow and passed to Controllers; its three members are created once here and
    /// cannot be replaced from outside.
    /// </summary>
    public class ViewModels
    {
        public ViewModels()
        {
            RxHostTreeItems = new ObservableCollection<RxHostTreeItemVM>();
            TxHostTreeItems = new ObservableCollection<TxHostTreeItemVM>();
            Stats = new StatsVM();
        }

        public ObservableCollection<RxHostTreeItemVM> RxHostTreeItems { get; private set; }
        public ObservableCollection<TxHostTreeItemVM> TxHostTreeItems { get; private set; }
        public StatsVM Stats { get; private set; }
    }
}
