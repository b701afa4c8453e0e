/*
 * Keeps the receiver tree of the NDI routing tab in step with receiver records in a VmStateData
 * store, and writes route choices back to it. DataChanged runs PostDataChanged, which either
 * refreshes receiver view models in place or queues a full rebuild on the WPF dispatcher, and that
 * rebuild then drains further syncs. The _pending_update flag, set with Interlocked, allows one
 * update at a time, and _protoLock keeps route edits and change handling apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

using Framework.UI.Video;

using FrameWork.Communication4.CLR;
using FrameWork.Data.Network.NDI;
using Builder = FrameWork.Data.Network.NDI.router.Builder;
using receiver_type = FrameWork.Data.Network.NDI.router.Types.receiver_type;
using Google.ProtocolBuffers;

namespace Application.UI.NDIRouting
{
    //
    // Handles communication to and from backend server, used in NDI routing tab.
    // 
    public class RxController
    {
        /// <summary>
        /// Builds the tree from the store's current data before subscribing, so the view is filled
        /// without waiting for a change event.
        /// </summary>
        public RxController(ObservableCollection<RxHostTreeItemVM> viewModel)
        {
            _ViewModel = viewModel;
            UpdateHostTreeViewModel();

            _State.DataChanged += PostDataChanged;
        }

        /// <summary>
        /// Sets WantedSender on the record that has the receiver's full name and a matching stream
        /// type, with video taking precedence when the view model has both flags. Records can share
        /// a name, so the walk steps forward over equal names until the type matches; if none
        /// matches, nothing is changed.
        /// </summary>
        public void AssignRoute(RxTreeItemVM receiverVM, string srcFullName)
        {
            int ix = -1;
            bool ready2Update;

            lock (_protoLock)
            {
            // Lookup and edit repeat until ChangedAndSync returns true; ix starts at -1, so only
            // retries try the index found on the previous pass before searching again.
            do
            {
                ready2Update = false;

                if ((ix > -1) && (ix < _State.GetData().ReceiverCount) && (_State.GetData().ReceiverList[ix].RxId.Name == receiverVM.FullName))
                {
                    while (_State.GetData().ReceiverList[ix].RxId.Name == receiverVM.FullName)
                    {
                        if (receiverVM.ForVideo)
                        {
                            if (_State.GetData().ReceiverList[ix].RxBasicNfo.ForVideo)
                            {
                                ready2Update = true;
                                break;
                            }
                        }
                        else if (receiverVM.ForAudio)
                        {
                            if (_State.GetData().ReceiverList[ix].RxBasicNfo.ForAudio)
                            {
                                ready2Update = true;
                                break;
                            }
                        }

                        ix = ix + 1;
                        if (ix >= _State.GetData().ReceiverCount)
                            break;
                    }
                }

                if (!ready2Update)
                {
                    // Needs ReceiverList sorted by name. Example: names [A, B, B, C] and 'B' give
                    // 1; if record 1 is not for video and the receiver is, the walk moves to 2.
                    ix = _State.GetData().ReceiverList.BinarySearch(i => i.RxId.Name, receiverVM.FullName);
                    if ((ix > -1) && (ix < _State.GetData().ReceiverCount) && (_State.GetData().ReceiverList[ix].RxId.Name == receiverVM.FullName))
                    {
                        while (_State.GetData().ReceiverList[ix].RxId.Name == receiverVM.FullName)
                        {
                            if (receiverVM.ForVideo)
                            {
                                if (_State.GetData().ReceiverList[ix].RxBasicNfo.ForVideo)
                                {
                                    ready2Update = true;
                                    break;
                                }
                            }
                            else if (receiverVM.ForAudio)
                            {
                                if (_State.GetData().ReceiverList[ix].RxBasicNfo.ForAudio)
                                {
                                    ready2Update = true;
                                    break;
                                }
                            }

                            ix = ix + 1;
                            if (ix >= _State.GetData().ReceiverCount)
                                break;
                        }
                    }
                }

                if (ready2Update)
                {
                    // The record is copied into builders, given the new sender, and stored back at
                    // the same index.
                    var rcvr = _State.GetData().ReceiverList[ix];
                    var basicNfo = rcvr.RxBasicNfo.ToBuilder();
                    basicNfo.SetWantedSender(srcFullName);

                    var rcvrBuild = rcvr.ToBuilder();
                    rcvrBuild.SetRxBasicNfo(basicNfo);

                    _State.GetData().SetReceiver(ix, rcvrBuild);
                }
            }
            while(!_State.ChangedAndSync());
            }
        }

        /// <summary>
        /// An empty sender name clears the route.
        /// </summary>
        public void ClearRoute(RxTreeItemVM receiverVM)
        {
            AssignRoute(receiverVM, "");
        }

        public receiver_type GetDataModel(RxTreeItemVM viewModel)
        {
            return null;
        }

        /// <summary>
        /// Runs on the thread raising DataChanged. It acts only while a WPF application is running
        /// and not shutting down, and only if it switches _pending_update from 0 to 1; otherwise
        /// another update holds the flag and this event is skipped.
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
                    _State.Sync();
                    // A new RepeatedChangeTime leads to a full rebuild on the dispatcher, and the
                    // flag stays 1 until that work clears it.
                    if (_State.GetData().RepeatedChangeTime != _repeatedChangeTime)
                    {
                        _repeatedChangeTime = _State.GetData().RepeatedChangeTime;
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                        {
                            DoPendingUpdate();
                        }));
                    }
                    else
                    {
                        // Otherwise ix walks all hosts' receivers in tree order and pairs each
                        // with the next ReceiverList entry, so the tree must hold receivers in the
                        // list's order and number.
                        var ix = 0;
                        for (int outer = 0; outer < _ViewModel.Count; outer++)
                        {
                            for (int inner = 0; inner < _ViewModel[outer].Receivers.Count; inner++)
                                _ViewModel[outer].Receivers[inner].UpdateParams(_State.GetData().ReceiverList[ix++]);
                        }
                        Interlocked.CompareExchange(ref _pending_update, 0, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the dispatcher without taking _protoLock: while SyncNeeded reports more data it
        /// syncs, rebuilds or refreshes, and calls itself again; when nothing is left it clears the
        /// flag.
        /// </summary>
        protected void DoPendingUpdateInternal()
        {
            if (!_State.SyncNeeded())
            {
                Interlocked.CompareExchange(ref _pending_update, 0, 1);
            }
            else
            {
                _State.Sync();
                if (_State.GetData().RepeatedChangeTime != _repeatedChangeTime)
                {
                    _repeatedChangeTime = _State.GetData().RepeatedChangeTime;
                    UpdateHostTreeViewModel();
                }
                else
                {
                    var ix = 0;
                    for (int outer = 0; outer < _ViewModel.Count; outer++)
                    {
                        for (int inner = 0; inner < _ViewModel[outer].Receivers.Count; inner++)
                            _ViewModel[outer].Receivers[inner].UpdateParams(_State.GetData().ReceiverList[ix++]);
                    }
                }

                DoPendingUpdateInternal();
            }
        }

        protected void DoPendingUpdate()
        {
            UpdateHostTreeViewModel();
            DoPendingUpdateInternal();
        }

        /// <summary>
        /// Builds fresh host items from ReceiverList, then merges them into the bound collection so
        /// that hosts which remain keep their existing items.
        /// </summary>
        protected void UpdateHostTreeViewModel()
        {
            //--- First add missing data

            List<RxHostTreeItemVM> hostItems = new List<RxHostTreeItemVM>();

            RxHostTreeItemVM lastItem = new RxHostTreeItemVM("");
            string lastHostName = "";
            // Hosts are grouped by consecutive records, so a host name that returns after another
            // starts a second host item.
            for (int ix = 0; ix < _State.GetData().ReceiverCount; ix++)
            {
                var receiver = _State.GetData().ReceiverList[ix];
                var rcvrName = receiver.RxId.Name;
                var openIx = rcvrName.IndexOf(" (");
                // Only names shaped 'Host (Label)' are kept. Example: 'PC1 (Cam 2)' has openIx 3
                // and ')' at 10, so the host is 'PC1' and the label is the 5 characters from index
                // 5, 'Cam 2'.
                var openIx2 = openIx > 0 ? rcvrName.IndexOf(")", openIx + 2) : -1;
                if (openIx2 > openIx)
                {
                    var hostName = rcvrName.Substring(0, openIx);
                    if (hostName != lastHostName)
                    {
                        lastHostName = hostName;
                        lastItem = new RxHostTreeItemVM(lastHostName);
                        hostItems.Add(lastItem);
                    }
                    var ixLen = openIx2 - (openIx + 2);
                    var rxLabel = rcvrName.Substring(openIx + 2, ixLen);
                    lastItem.Receivers.Add(new RxTreeItemVM(rcvrName, rxLabel, _State.GetData().ReceiverList[ix]));
                }
            }

            //--- Now remove unwanted items

            List<int> removedIndices = new List<int>();
            // Indices are collected from the end, so removing them in that order never shifts one
            // still pending, e.g. 3 then 1.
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

            //--- At this point _viewModel should contain all the items we want, so iterative through merging them in

            int jx;
            // After removal every remaining host also appears in hostItems; a differing name at a
            // position gets the new host inserted there, and a matching one is given the new
            // receivers through Merge.
            for (jx = 0; jx < _ViewModel.Count; jx++)
            {
                if (_ViewModel[jx].HostName != hostItems[jx].HostName)
                {
                    _ViewModel.Insert(jx, hostItems[jx]);
                }
                else
                {
                    _ViewModel[jx].Merge(hostItems[jx].Receivers);
                }
            }

            while (jx < hostItems.Count)
            {
                _ViewModel.Add(hostItems[jx++]);
            }
        }

        //---
        private IList<RxHostTreeItemVM> _ViewModel;

        //--- Following only to be used in critical section
        private int _pending_update;
        private VmStateData<Builder> _State = new VmStateData<Builder>("Network.ndi_routing_server");
        /// <summary>
        /// Stays -1 until a rebuild check records a value, so the first different
        /// RepeatedChangeTime counts as a change.
        /// </summary>
        private long _repeatedChangeTime = -1;

        /// <summary>
        /// Held by AssignRoute and PostDataChanged so that a route edit and a change sync never
        /// interleave on _State.
        /// </summary>
        internal object _protoLock = new object();
    }
}
