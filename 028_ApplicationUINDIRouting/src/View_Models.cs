/*
 * Receiver tree host and the stats panel view model. RxHostTreeItemVM.Merge brings its receiver
 * list in line with a new list while keeping the objects it already holds, matching by CompareTo
 * and relying on both lists being in the same CompareTo order, with FindIndexOf doing a
 * forward-only search. StatsVM holds eight float timing and audio values and raises
 * PropertyChanged for each real change so bound views update.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Application.UI.NDIRouting
{
    public class RxHostTreeItemVM
    {
        public RxHostTreeItemVM(string hostName)
        {
            HostName = hostName;
            _Receivers = new ObservableCollection<RxTreeItemVM>();
        }

        public string HostName { get; private set; }
        public override string ToString()
        {
            return HostName;
        }

        /// <summary>
        /// Searches forward from startIdx only. A hit moves startIdx past the match so the next
        /// call continues after it; a miss moves it to the end, so later calls in the same pass
        /// also miss.
        /// </summary>
        static bool FindIndexOf(ObservableCollection<RxTreeItemVM> sorted, ref int startIdx, RxTreeItemVM item)
        {
            for (int i = startIdx; i < sorted.Count; i++)
                if (sorted[i].CompareTo(item) == 0)
                {
                    startIdx = i + 1;
                    return true;
                }

            startIdx = sorted.Count;
            return false;
        }

        public void Merge(ObservableCollection<RxTreeItemVM> newReceivers)
        {
            // find all stale receivers to remove from list before anything else
            var staleIdxs = new System.Collections.Generic.List<int>();
            var newReceiversIdx = 0;
            // newReceiversIdx is shared across iterations, so each old receiver is looked for only
            // after the previous match.
            for (int oldRcvrIdx = 0; oldRcvrIdx < _Receivers.Count; oldRcvrIdx++)
            {
                if (!FindIndexOf(newReceivers, ref newReceiversIdx, _Receivers[oldRcvrIdx]))
                    staleIdxs.Add(oldRcvrIdx);
            }
            // staleIdxs was filled in ascending order, so removing from its end keeps the earlier
            // indices valid.
            for (int i = staleIdxs.Count; i > 0; i--)
                _Receivers.RemoveAt(staleIdxs[i - 1]);

            // now the remaining original receivers can only be a subset of the new receivers
            int idx = 0;
            // After an insert the list grows by one and the old item moves to idx + 1, where it
            // meets the next new item. Kept items get UpdateParams with their new counterpart
            // instead of being replaced. Example: old [A, C, D], new [A, B, C]: D is stale, then A
            // updates, B is inserted before C, C updates, giving [A, B, C].
            for ( ; idx < _Receivers.Count; idx++)
            {
                if (_Receivers[idx].CompareTo(newReceivers[idx]) != 0)
                    _Receivers.Insert(idx, newReceivers[idx]);
                else
                    _Receivers[idx].UpdateParams(newReceivers[idx]);
            }
            // copy whatever is left of the new receivers
            while (idx < newReceivers.Count)
                _Receivers.Add(newReceivers[idx++]);
        }

        public ObservableCollection<RxTreeItemVM> Receivers
        {
            get { return _Receivers; }
            private set { _Receivers = value; }
        }
        ObservableCollection<RxTreeItemVM> _Receivers;
    };

    public class StatsVM : INotifyPropertyChanged
    {
        public float AveFrameTime
        {
            get { return _aveFrameTime; }
            set
            {
                // Exact float comparison: only a different value is stored and notified, so
                // setting the same value twice raises nothing. Each setter here follows this
                // pattern with its own name string, which must match the property name for
                // bindings to update.
                if (value != _aveFrameTime)
                {
                    _aveFrameTime = value;
                    NotifyPropertyChanged("AveFrameTime");
                }
            }
        }

        public float MinFrameTime
        {
            get { return _minFrameTime; }
            set
            {
                if (value != _minFrameTime)
                {
                    _minFrameTime = value;
                    NotifyPropertyChanged("MinFrameTime");
                }
            }
        }

        public float MaxFrameTime
        {
            get { return _maxFrameTime; }
            set
            {
                if (value != _maxFrameTime)
                {
                    _maxFrameTime = value;
                    NotifyPropertyChanged("MaxFrameTime");
                }
            }
        }

        public float StdDevFrameTime
        {
            get { return _stdDevFrameTime; }
            set
            {
                if (value != _stdDevFrameTime)
                {
                    _stdDevFrameTime = value;
                    NotifyPropertyChanged("StdDevFrameTime");
                }
            }
        }

        public float AudioLatency
        {
            get { return _audioLatency; }
            set
            {
                if (value != _audioLatency)
                {
                    _audioLatency = value;
                    NotifyPropertyChanged("AudioLatency");
                }
            }
        }

        public float AudioUnderrunMax
        {
            get { return _audioUnderrunMax; }
            set
            {
                if (value != _audioUnderrunMax)
                {
                    _audioUnderrunMax = value;
                    NotifyPropertyChanged("AudioUnderrunMax");
                }
            }
        }

        public float AudioOverrunMax
        {
            get { return _audioOverrunMax; }
            set
            {
                if (value != _audioOverrunMax)
                {
                    _audioOverrunMax = value;
                    NotifyPropertyChanged("AudioOverrunMax");
                }
            }
        }

        public float AudioJitter
        {
            get { return _audioJitter; }
            set
            {
                if (value != _audioJitter)
                {
                    _audioJitter = value;
                    NotifyPropertyChanged("AudioJitter");
                }
            }
        }

        protected void NotifyPropertyChanged(String property) 
        {
            // With no handler attached nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Data
        /// <summary>
        /// Backing fields start at 0 until a setter assigns them.
        /// </summary>
        private float _aveFrameTime;
        private float _minFrameTime;
        private float _maxFrameTime;
        private float _stdDevFrameTime;
        private float _audioLatency;
        private float _audioUnderrunMax;
        private float _audioOverrunMax;
        private float _audioJitter;
        #endregion
    }
}
