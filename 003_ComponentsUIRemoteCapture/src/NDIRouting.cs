/*
 * Keeps an NDI routing for one switcher input, so that this machine's network output name points
 * at the standard NDI source selected on that input. The constructor subscribes to four events:
 * changes to the discovery list, source selection on the controller, property changes on the
 * matching network output, and the session's save-for-exit. A selection change retargets, tears
 * down or prepares the route. A discovery change creates the native mapping once this machine's
 * output description shows as unavailable, and an Id change renames it. The native handle is held
 * in _NdiMapping, and the chosen display name is stored in the session so a later run can recreate
 * the mapping.
 */
using Components.UI.Config;
using Components.UI.Ext;
using Framework.UI;
using Framework.UI.Input;
using Framework.UI.Video;
using Framework.UI.Video.Network;
using Framework.UI.Video.Network.Output;
using Output = Framework.UI.Video.Network.Output.Output;
using System;
using Framework.UI.Ext.NdiManager;


using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using FrameWork.Data.RemoteSource;

using System.Windows;
using Components.UI.Switcher;
using Framework.CaptureSDK;


namespace Components.UI.RemoteCapture
{
    public class NDIRouting : IDisposable
    {

        /// <summary>
        /// Snapshot of the discovered remote NDI sources, read through Sync and GetData whenever
        /// the list changes.
        /// </summary>
        private VmStateData<identify_sources.Builder> _AllRemoteSources = null;

        private Output _NetworkOutput = null;
        private ExternalInputSourceController _ExtInputSrcController = null;

        private RemoteCaptureApp _App = null;

        /// <summary>
        /// Switcher input this instance serves. Each handler returns early unless the controller's
        /// SwitcherIn equals it.
        /// </summary>
        private int _Index = 0;

        private bool _Disposed = false;

        /// <summary>
        /// Native routing handle. IntPtr.Zero means no mapping exists, and the create, change and
        /// destroy paths check it first.
        /// </summary>
        private IntPtr _NdiMapping = IntPtr.Zero;


        public NDIRouting(int index, ExternalInputSourceController controller)
        {
            //Monitor the list of NDI sources discovered.
            _AllRemoteSources = new VmStateData<identify_sources.Builder>("RemoteSource.identify_sources");
            _AllRemoteSources.DataChanged += _AllRemoteSourcesDataChanged;
            _App = Application.Current as RemoteCaptureApp;

            _Index = index;
            _ExtInputSrcController = controller;

            _ExtInputSrcController.SelectedSourceChanged += OnVideoSourceChanged;

            // Takes the network output at the same index as the switcher input, so output and
            // input numbering must line up.
            _NetworkOutput = _App.NetworkOutputConfiguration.Outputs[index];
            if (_NetworkOutput != null)
            {
                _NetworkOutput.PropertyChanged += OnCurrentIpSourceNameChanged;
            }

            //Check to see if the name is already set from a previous run.
            //This is separated from ndi routing source set to source mapping to allow routing to occur common source being routed in from a prior run, or from an outside producer.
            var lastNDIDisplayName = SessionHandler.GetSessionHandler().GetAttribute("NDIDisplayName" + index.ToString("00"));
            // The session key uses a two-digit index, so input 3 reads NDIDisplayName03. The
            // mapping is restored only when a stored name exists and the network output is not
            // enabled.
            if (!String.IsNullOrEmpty(lastNDIDisplayName) && !_NetworkOutput.IsEnabled && _NdiMapping == IntPtr.Zero)
            {
                //Create
                NdiRoutingCreateDesc createDesc = new NdiRoutingCreateDesc();
                createDesc.p_ndi_name = lastNDIDisplayName;
                createDesc.p_groups = null;
                _NdiMapping = NdiRoutingInterop.NDI_routing_create(createDesc);
            }

            // On session exit the native mapping is destroyed, while the stored display name stays
            // in the session for the next run.
            SessionHandler.GetSessionHandler().SaveForExit += OnNDIRoutingModelSaveForExit;
        }

        ~NDIRouting()
        {
            // The finalizer path only marks the object disposed; the discovery snapshot is
            // released only through Dispose().
            Dispose(false);
        }
        private void OnCurrentIpSourceNameChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of the output's Id matters here, because the routing is published
            // under that name.
            if (e.PropertyName != "Id")
            {
                return;
            }

            if (sender is Output)
            {
                Framework.UI.NetUtilities.InvokeIfNecessary(new Action(() =>
                {
                    SetNDIRoutedOutputNameChange();
                }));
            }
        }

        private void _AllRemoteSourcesDataChanged(object sender, EventArgs e)
        {
            if (Application.Current != null && Application.Current.Dispatcher != null)
            {
                // The discovery event is queued onto the dispatcher with BeginInvoke and skipped
                // once shutdown has started. A TaskCanceledException that arrives late in shutdown
                // is swallowed.
                if (Application.Current.Dispatcher.HasShutdownStarted == false)
                {
                    try
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            OnAllRemoteSourcesDataChanged();
                        }));

                    }
                    catch (TaskCanceledException)
                    {
                        /*  Sometimes during shutdown, this call comes way too late, Application Dispatcher shutdown... harmless everything is already shutdown, just catch the exception */
                    }
                }
            }
        }

        private void OnNDIRoutingModelSaveForExit(object sender, EventArgs e)
        {
            if (_NdiMapping != IntPtr.Zero)
            {
                NdiRoutingInterop.NDI_routing_destroy(_NdiMapping);
            }
        }

        private void OnVideoSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ProcessVideoSourceChanged(sender as ExternalInputSourceController);
        }

        private void OnAllRemoteSourcesDataChanged()
        {
            //Detect if the source is already present.
            if (_Index != _ExtInputSrcController.SwitcherIn)
                return;

            var currExtSource = _ExtInputSrcController.CurrentExternalSource;
            var currType = _ExtInputSrcController.GetSelectedSourceType();

            if (currExtSource == null)
            {
                return;
            }

            int index = _ExtInputSrcController.SwitcherIn;
            string name = _NetworkOutput.Id;
            // Inserts a space between a letter and a following digit, then uppercases. An Id of
            // Output1 becomes OUTPUT 1, and the description becomes the computer name followed by
            // (OUTPUT 1), which is compared with the discovered descriptions.
            name = Regex.Replace(name, "(?<=\\p{L})(?=\\d)", " ").ToUpper();
            String description = Framework.UI.NetworkUtilities.GetComputerName() + " (" + name + ")";
            
            // Sync refreshes the snapshot before the count and entries are read.
            _AllRemoteSources.Sync();
            for (int i = 0; i < _AllRemoteSources.GetData().SourcesCount; ++i)
            {
                var remoteSource = _AllRemoteSources.GetData().GetSources(i);
               
                // Acts only on this machine's own output entry, and only while it is reported
                // unavailable.
                if (String.Equals(remoteSource.Description, description) && remoteSource.Available == false)
                {
                    if (currType == InputSourceType.Network && (currExtSource as NDISourceModel).Type == ExternalSourceModel.TypeEnum.Standard)
                    {
                        //NDI routing is now available.
                        NdiRecvClientDesc invDesc = new NdiRecvClientDesc();

                        // The mapping is created here at most once, under the formatted output
                        // name. That name is saved in the session for the constructor of a later
                        // run.
                        if (_NdiMapping == IntPtr.Zero)
                        {
                            //Create
                            NdiRoutingCreateDesc createDesc = new NdiRoutingCreateDesc();
                            createDesc.p_ndi_name = name;
                            createDesc.p_groups = null;
                            _NdiMapping = NdiRoutingInterop.NDI_routing_create(createDesc);
                            SessionHandler.GetSessionHandler().SetAttribute("NDIDisplayName" + _Index.ToString("00"), name);

                        }
                        invDesc.p_ndi_name = (currExtSource as NDISourceModel).Name;
                        invDesc.p_ip_address = (currExtSource as NDISourceModel).URL;
                        NdiRoutingInterop.NDI_routing_change(_NdiMapping, invDesc);
                        // Returns after routing once, so any later matching entries are ignored.
                        return;
                    }
                    else
                    {
                        // For any other selection the network output is enabled again, and the
                        // loop goes on over the remaining entries.
                        EnableNetworkOutput(index, true);
                    }
                }
            }
        }

        private void ProcessVideoSourceChanged(ExternalInputSourceController controller)
        {
            if (_Index != controller.SwitcherIn)
                return;

            int index = controller.SwitcherIn;
            var currExtSource = controller.CurrentExternalSource;
            var currType = controller.GetSelectedSourceType();

            if (currExtSource == null)
            {
                return;
            }

            // A standard NDI network source either retargets the existing mapping to its name and
            // URL or, if there is no mapping yet, disables this network output. The mapping itself
            // is then created in OnAllRemoteSourcesDataChanged once the matching description shows
            // as unavailable.
            if (currType == InputSourceType.Network && (currExtSource as NDISourceModel).Type == ExternalSourceModel.TypeEnum.Standard)
            {
                if (_NdiMapping == IntPtr.Zero)
                {
                    EnableNetworkOutput(index, false);
                }
                else
                {
                    NdiRecvClientDesc invDesc = new NdiRecvClientDesc();

                    invDesc.p_ndi_name = (currExtSource as NDISourceModel).Name;
                    invDesc.p_ip_address = (currExtSource as NDISourceModel).URL;
                    NdiRoutingInterop.NDI_routing_change(_NdiMapping, invDesc);
                }
               
            }
            else
            {
                //Routing has been cleared. tear down the mapping...
                if (_NdiMapping != IntPtr.Zero)
                {
                    // Clears the route before destroying the handle, then zeroes the field so
                    // later checks treat the mapping as gone.
                    NdiRoutingInterop.NDI_routing_clear(_NdiMapping);
                    NdiRoutingInterop.NDI_routing_destroy(_NdiMapping);
                    _NdiMapping = IntPtr.Zero;
                }
            }
        }

        private void SetNDIRoutedOutputNameChange()
        {
            string name = _NetworkOutput.Id;
            // An empty Id leaves any existing mapping unchanged.
            if (String.IsNullOrEmpty(name))
            {
                return;
            }

            var currExtSource = _ExtInputSrcController.CurrentExternalSource;
            var currType = _ExtInputSrcController.GetSelectedSourceType();

            if (currExtSource == null)
            {
                return;
            }

            name = Regex.Replace(name, "(?<=\\p{L})(?=\\d)", " ").ToUpper();
            String description = Framework.UI.NetworkUtilities.GetComputerName() + " (" + name + ")";

            // A rename happens only when a mapping exists: it is destroyed and created again under
            // the new formatted name, which is also stored in the session.
            if (_NdiMapping != IntPtr.Zero)
            {
                NdiRoutingInterop.NDI_routing_destroy(_NdiMapping);
                _NdiMapping = IntPtr.Zero;

                NdiRoutingCreateDesc createDesc = new NdiRoutingCreateDesc();
                createDesc.p_ndi_name = name;
                createDesc.p_groups = null;
                _NdiMapping = NdiRoutingInterop.NDI_routing_create(createDesc);
                SessionHandler.GetSessionHandler().SetAttribute("NDIDisplayName" + _Index.ToString("00"), name);
            }

        }

        private void EnableNetworkOutput(int index, bool enable)
        {
            // validate index
            if (index < 0 || index >= _App.NetworkOutputConfiguration.Outputs.Count)
                return;

            using (var block = new RootViewModel.ChangeBlock(_App.NetworkOutputConfiguration))
            {
                // Repeats the assignment inside the change block for as long as ChangedAndSync
                // returns false, so the loop ends only once the change is accepted.
                do
                {
                    _App.NetworkOutputConfiguration.Outputs[index].IsEnabled = enable;
                }
                while (!_App.NetworkOutputConfiguration.Owner.ChangedAndSync(block));
            }

        }
       
        protected String UintToIp(uint ip)
        {
            uint A = (ip >> 24) & 0xff;
            uint B = (ip >> 16) & 0xff;
            uint C = (ip >> 8) & 0xff;
            uint D = ip & 0xff;

            return String.Format("{0}.{1}.{2}.{3}", A, B, C, D);
        }

        // Begin IDisposable implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // Note: when disposing == false, called from the finalizer
            if (!_Disposed)
            {
                if (disposing)
                {
                    // dispose of _AllRemoteSources
                    if (_AllRemoteSources != null)
                    {
                        _AllRemoteSources.Dispose();
                        _AllRemoteSources = null;
                    }
                }
                _Disposed = true;
            }
        }
        // End IDisposable implementation
    }
}
