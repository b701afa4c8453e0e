/*
 * Keeps the sender tree of the NDI routing tab in step with the remote source list held in a
 * VmStateData store. Each DataChanged event queues one update on the WPF dispatcher, guarded by
 * the _pending_update flag so only one is queued at a time; the update syncs the store, rebuilds
 * the host tree from the NDI sources, and repeats while SyncNeeded reports more data. Unlike the
 * receiver side, nothing is built in the constructor, so the tree stays empty until the first
 * change event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.Collections.ObjectModel;

using Framework.UI.Video;

using FrameWork.Communication4.CLR;
using Builder = FrameWork.Data.RemoteSource.identify_sources.Builder;
using source_type = FrameWork.Data.RemoteSource.identify_sources.Types.source_type;

namespace Application.UI.NDIRouting
{
    //
    // Handles communication to and from backend server, used in NDI routing tab.
    // 
    public class TxController
    {
        public TxController(ObservableCollection<TxHostTreeItemVM> viewModel)
        {
            _ViewModel = viewModel;

            _State.DataChanged += PostDataChanged;
        }

        /// <summary>
        /// Skips the event when no WPF application is running or it is shutting down, or when the
        /// flag is already 1 because an update is queued or running.
        /// </summary>
        protected void PostDataChanged(object sender, EventArgs e)
        {
            lock (_protoLock)
            {
                if (System.Windows.Application.Current != null
                        && System.Windows.Application.Current.Dispatcher != null
                        && !System.Windows.Application.Current.Dispatcher.HasShutdownStarted
                        && Interlocked.CompareExchange(ref _pending_update, 1, 0) == 0)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                    {
                        DoPendingUpdate();
                    }));
                }
            }
        }

        /// <summary>
        /// Runs on the dispatcher thread and recurses until no sync is needed, clearing the flag
        /// only then; events skipped meanwhile rely on SyncNeeded to report their data.
        /// </summary>
        protected void DoPendingUpdate()
        {
            _State.Sync();
            UpdateHostTreeViewModel();
            if (!_State.SyncNeeded())
            {
                Interlocked.CompareExchange(ref _pending_update, 0, 1);
            }
            else
            {
                DoPendingUpdate();
            }
        }

        protected void UpdateHostTreeViewModel()
        {
            //--- First add missing data

            List<TxHostTreeItemVM> hostItems = new List<TxHostTreeItemVM>();

            TxHostTreeItemVM lastItem = new TxHostTreeItemVM("");
            string lastHostName = "";
            // Only NDI_SOURCE entries whose Description reads 'Host (Label)' are shown; e.g. 'PC1
            // (Cam 2)' gives host 'PC1' and label 'Cam 2', and consecutive entries with the same
            // host share a host item.
            for (int ix = 0; ix < _State.GetData().SourcesCount; ix++)
            {
                if (_State.GetData().SourcesList[ix].SourceType == source_type.Types.source_category.NDI_SOURCE)
                {
                    var sourceName = _State.GetData().SourcesList[ix].Description;
                    var openIx = sourceName.IndexOf(" (");
                    var openIx2 = openIx > 0 ? sourceName.IndexOf(")", openIx + 2) : -1;
                    if (openIx2 > openIx)
                    {
                        var hostName = sourceName.Substring(0, openIx);
                        if (hostName != lastHostName)
                        {
                            lastHostName = hostName;
                            lastItem = new TxHostTreeItemVM(lastHostName);
                            hostItems.Add(lastItem);
                        }
                        var ixLen = openIx2 - (openIx + 2);
                        var srcLabel = sourceName.Substring(openIx + 2, ixLen);
                        lastItem.Senders.Add(new TxTreeItemVM(sourceName, srcLabel));
                    }
                }
            }

            //--- Now remove unwanted items

            List<int> removedIndices = new List<int>();
            // Scans from the end so the collected indices are in descending order and RemoveAt
            // never shifts one still pending.
            for (int ix = _ViewModel.Count; ix > 0; ix--)
            {
                var _i = ix - 1;
                if (!hostItems.Exists(j => j.HostName == _ViewModel[_i].HostName))
                {
                    // If _viewModel item doesn't match any in hostItems, remove it
                    removedIndices.Add(_i);
                }
            }

            for (int ix = 0; ix < removedIndices.Count; ix++)
                _ViewModel.RemoveAt(removedIndices[ix]);

            //--- At this point _viewModel should contain all the items we want, so iteratively 'merging' them in

            int jx;
            // Inserts or merges by position, moving surviving hosts into the new order.
            for (jx = 0; jx < _ViewModel.Count && jx < hostItems.Count; jx++)
            {
                if (_ViewModel[jx].HostName != hostItems[jx].HostName)
                {
                    // A host that moved further down is found after jx, moved up to jx and merged,
                    // rather than a second item being inserted for it.
                    var existing = _ViewModel.Skip(jx + 1).FirstOrDefault(v => v.HostName == hostItems[jx].HostName);
                    if (existing != null)
                    {
                        _ViewModel.Remove(existing);
                        _ViewModel.Insert(jx, existing);
                        existing.Merge(hostItems[jx].Senders);
                    }
                    else
                    {
                        _ViewModel.Insert(jx, hostItems[jx]);
                    }
                }
                else
                {
                    _ViewModel[jx].Merge(hostItems[jx].Senders);
                }
            }

            // Any hosts beyond the bound collection's length are appended in order.
            while (jx < hostItems.Count)
            {
                _ViewModel.Add(hostItems[jx++]);
            }
        }

        //---
        private IList<TxHostTreeItemVM> _ViewModel;

        //--- Following only to be used in critical section
        private int _pending_update;
        /// <summary>
        /// Source list store opened under the given key; its DataChanged event drives every update.
        /// </summary>
        private VmStateData<Builder> _State = new VmStateData<Builder>("RemoteSource.identify_sources");

        internal object _protoLock = new object();
    }
}
