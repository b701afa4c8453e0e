/*
 * Models a set of crosspoint rows. Each row picks a source by id, keeps that choice in the
 * session, and drives a native NDI routing handle that republishes the chosen source under the
 * row's display name. CrosspointModel builds the rows from per-row defaults, gives them one shared
 * remote-source state object and re-raises their source-change events. A row's Selection setter is
 * the hub: the constructor, shortcuts, IP source renames and outside callers all go through it. It
 * then raises change events, rebuilds the routing and updates shortcut state. GetCrosspointSource
 * turns a row's selection into a source type and index for previews.
 */
using System;
using System.ComponentModel;
using Config;
using Framework.UI;
using FrameWork.Data.RemoteSource;
using Framework.UI.Types;
using Components.UI.VideoControls;
using Components.UI.Config;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Interfaces;
using Framework.UI.Video;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Framework.UI.Localization;
using Constants = Components.UI.Switcher.Interfaces.Constants;

namespace Components.UI.Switcher
{
    /// <summary>
    /// One output row, holding its selection, display name and routing handle. The constructor must
    /// keep its order of steps, because setting Selection already calls SetNdiMapping and so needs
    /// the routing handle created first.
    /// </summary>
    public class CrosspointRowModel : INotifyPropertyChanged, ICrosspointRow, IDisposable
    {
        // Constructor, destructor, dispose
        public CrosspointRowModel(int index, string saveName, string rowDefault, 
            string defaultDisplayName, VmStateData<identify_sources.Builder> identifySourcesData) {
            {
                _Index = index;
                _SaveName = saveName;
                _DefaultSelection = rowDefault;

                // The display name is stored per row under a two-digit key, so row 3 reads
                // "CrosspointDisplayName03". An empty or missing value falls back to the default
                // passed in.
                string saved_display_name = SessionHandler.GetSessionHandler().GetAttribute("CrosspointDisplayName" + index.ToString("00"));
                if (string.IsNullOrEmpty(saved_display_name)) {
                    _DisplayName = defaultDisplayName;
                } else {
                    _DisplayName = saved_display_name;
                }

                _IdentifySourcesData = identifySourcesData;

                // The routing is created under the display name before Selection is assigned
                // below, because the Selection setter routes through _NdiMapping. Changing
                // DisplayName later does not touch this routing.
                NdiRoutingCreateDesc ndiCreateDesc = new NdiRoutingCreateDesc();
                ndiCreateDesc.p_ndi_name = _DisplayName;
                ndiCreateDesc.p_groups = null;
                _NdiMapping = NdiRoutingInterop.NDI_routing_create(ndiCreateDesc);

                // A saved selection takes precedence over the row default. Either assignment goes
                // through the Selection setter, so routing and shortcut state are set here.
                // _SpoofShortcuts is still false at this point, so nothing is sent to macros.
                SessionHandler session = SessionHandler.GetSessionHandler();
                string selectionValue = session.GetAttribute(SessionSaveName);
                if (!string.IsNullOrEmpty(selectionValue))
                {
                    Selection = selectionValue;
                }
                else
                {
                    Selection = _DefaultSelection;
                }

                // On exit, the current selection is written back to the session and the routing
                // handle is destroyed. A null selection leaves the saved value as it was.
                session.SaveForExit += (object sender, EventArgs args) => {
                    if (Selection != null) {
                        session.SetAttribute(SessionSaveName, Selection, false);
                    }
                    if (_NdiMapping != IntPtr.Zero) {
                        NdiRoutingInterop.NDI_routing_destroy(_NdiMapping);
                    }
                };
            }

            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(CrosspointShortcutName, OnCrosspointSourceShortcut);

            // From here on, Selection changes that do not come from the row's own shortcut are
            // also sent on to macros.
            _SpoofShortcuts = true;
        }

        ~CrosspointRowModel() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only lets go of the shared remote-source data, which the model owns and disposes. The
        /// routing handle and the shortcut attachment are left alone.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                if (_IdentifySourcesData != null) {
                    _IdentifySourcesData = null;
                }
            }
        }

        /// <summary>
        /// Points the routing at the selected source, checking cases in this order. An IP receiver
        /// column with a current address routes to that remote source by full name and address, or
        /// clears the routing if that name is "BLACK". A selection of "BLACK", in any case, clears
        /// the routing. Any other known column routes by name to the computer name plus its short
        /// name, e.g. "STUDIO (CAM1)". An unknown id is put in the brackets as it is. An empty
        /// selection leaves the routing unchanged.
        /// </summary>
        protected void SetNdiMapping() {
            string ndiMappingStr = Selection;
            if (string.IsNullOrEmpty(ndiMappingStr)) {
                return;
            }

            string RowSelection = Selection;
            Column col = ColumnList.GetColumnList().GetColumnById(RowSelection);
            // An IP receiver without a current address skips this branch and falls through to the
            // local naming below.
            if ((col != null) && (col.Type == Constants.ColumnType.IpVideoReceiver) && (!string.IsNullOrEmpty(col.CurrentIpSourceAddress))) {
                ndiMappingStr = col.CurrentIpSourceFullName;
                if (string.Equals(ndiMappingStr, "BLACK", StringComparison.OrdinalIgnoreCase)) {
                    NdiRoutingInterop.NDI_routing_clear(_NdiMapping);
                    return;
                }

                NdiRecvClientDesc ndiChangeDesc = new NdiRecvClientDesc();
                ndiChangeDesc.p_ndi_name = col.CurrentIpSourceFullName;
                ndiChangeDesc.p_ip_address = col.CurrentIpSourceAddress; 
                NdiRoutingInterop.NDI_routing_change(_NdiMapping, ndiChangeDesc);
                return;
            }
            
            if (string.Equals(ndiMappingStr, "BLACK", StringComparison.OrdinalIgnoreCase)) 
            {
                NdiRoutingInterop.NDI_routing_clear(_NdiMapping);
                return;
            }

            if (col != null) 
            {
                NdiRecvClientDesc ndiChangeDesc = new NdiRecvClientDesc();
                ndiChangeDesc.p_ndi_name = NetworkUtilities.GetComputerName() + " (" + col.CustomShortName + ")";
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Crosspoint generated NDI name for local source: " + ndiChangeDesc.p_ndi_name, "XPOINT");
                NdiRoutingInterop.NDI_routing_change(_NdiMapping, ndiChangeDesc);
                return;
            }

            NdiRecvClientDesc ndiChangeDesc2 = new NdiRecvClientDesc();
            ndiChangeDesc2.p_ndi_name = NetworkUtilities.GetComputerName() + " (" + RowSelection + ")";
            NdiRoutingInterop.NDI_routing_change(_NdiMapping, ndiChangeDesc2);
        }

        public int Index {
            get { return _Index; }
            set { _Index = value; }
        }

        /// <summary>
        /// The name is saved under the same per-row key the constructor reads, so it is restored on
        /// the next start.
        /// </summary>
        public string DisplayName {
            get { return _DisplayName; }
            set {
                _DisplayName = value;
                SessionHandler.GetSessionHandler().SetAttribute("CrosspointDisplayName" + Index.ToString("00"), value, false);

                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("DisplayName"));
            }
        }

        /// <summary>
        /// Assigning the current value does nothing. A real change raises PropertyChanged, then
        /// CrosspointSourceChanged with the old and new ids. It hooks the rename event of an IP
        /// receiver column so the routing follows the remote name, then re-routes and records the
        /// shortcut state. Finally it sends the value to macros unless the change came from the
        /// row's own shortcut.
        /// </summary>
        public string Selection {
            get { return _Selection; }
            set {
                if (value != _Selection) {
                    string oldValue = _Selection;
                    _Selection = value;
                    if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Selection"));
                    if (CrosspointSourceChanged != null) CrosspointSourceChanged(this, new CrosspointRowChangedSourceEventArgs(_Index, oldValue, _Selection));

                    string RowSelection = Selection;
                    Column col = ColumnList.GetColumnList().GetColumnById(RowSelection);
                    if ((col != null) && (col.Type == Constants.ColumnType.IpVideoReceiver) ) {
                        col.CurrentIpSourceNameChanged += OnCurrentIpSourceNameChanged;
                    }
                    SetNdiMapping();

                    Shortcuts.Shortcuts.GetShortcuts().SetState(CrosspointShortcutName, _Selection);
                    if (_SpoofShortcuts) {
                        Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(CrosspointShortcutName, _Selection);
                    }
                }
            }
        }

        public string DefaultSelection {
            get { return _DefaultSelection; }
            set { _DefaultSelection = value; }
        }

        public string SaveName {
            get { return _SaveName; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<CrosspointRowChangedSourceEventArgs> CrosspointSourceChanged;

        private int _Index;
        private string _DisplayName;
        private string _Selection;
        private string _DefaultSelection;
        private string _SaveName;
        private IntPtr _NdiMapping;

        private VmStateData<identify_sources.Builder> _IdentifySourcesData;

        /// <summary>
        /// False only while a shortcut-driven change is being applied, so that change is not echoed
        /// back to macros.
        /// </summary>
        private bool _SpoofShortcuts;

        /// <summary>
        /// Values that are not strings are ignored. A shortcut value of "CAM2" sets Selection to
        /// "CAM2" without sending it back out.
        /// </summary>
        private void OnCrosspointSourceShortcut(object sender, ShortcutEventArgs args) {
            if (args.Value is string) {
                _SpoofShortcuts = false;
                Selection = (string)args.Value;
                _SpoofShortcuts = true;
            }
        }

        private void OnCurrentIpSourceNameChanged(object sender, EventArgs args) {
            SetNdiMapping();
        }

        #region Utilities
        protected string UintToIp(uint ip) {
            uint byte1 = (ip & 4278190080U) >> 24;
            uint byte2 = (ip & 16711680U) >> 16;
            uint byte3 = (ip & 65280U) >> 8;
            uint byte4 = ip & 255U;
            return String.Format("{0}.{1}.{2}.{3}", byte1, byte2, byte3, byte4);
        }
        #endregion

        /// <summary>
        /// Session key for the selection; saveName "xp" at index 2 gives "xp2Selection".
        /// </summary>
        private string SessionSaveName { get { return string.Format("{0}{1}Selection", _SaveName, _Index); } }
        /// <summary>
        /// Shortcut names count from one, so row index 0 uses "out1_crosspoint_source".
        /// </summary>
        private string CrosspointShortcutName { get { return string.Format("out{0}_crosspoint_source", _Index + 1); } }
    }

    /// <summary>
    /// Owns the rows and the shared remote-source state. It is where row events and configuration
    /// requests from the pane are re-raised to outside listeners.
    /// </summary>
    public class CrosspointModel : IHasCrosspointRows, IDisposable
    {
        public event EventHandler<CrosspointRowChangedSourceEventArgs> CrosspointSourceChanged;
        public event EventHandler<ColumnEventArgs> RequestConfig;
        public event EventHandler RequestOutputConfig;

        private List<CrosspointRowModel> _Rows = new List<CrosspointRowModel>();

        /// <summary>
        /// Rows past the end of rowDefaults start with an empty default. displayFormat receives the
        /// one-based row number, so "Output {0}" names row 0 "Output 1". Each row's source-change
        /// event is re-raised with the row as sender.
        /// </summary>
        public CrosspointModel(int numRows, string saveName, string displayFormat, IList<string> rowDefaults) {
            _AllRemoteSources = new VmStateData<identify_sources.Builder>("RemoteSource.identify_sources");

            for (int i = 0; i < numRows; ++i) {
                string rowDefault = (i < rowDefaults.Count) ? rowDefaults[i] : "";

                CrosspointRowModel row = new CrosspointRowModel(i, saveName, rowDefault, string.Format(displayFormat, i + 1), _AllRemoteSources);
                Rows.Add(row);

                row.CrosspointSourceChanged += (object sender, CrosspointRowChangedSourceEventArgs args) => { if (CrosspointSourceChanged != null) CrosspointSourceChanged(sender, args); };
            }
        }

        ~CrosspointModel() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the shared remote-source state is disposed here; the rows themselves are not
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                if (_AllRemoteSources != null) {
                    _AllRemoteSources.Dispose();
                    _AllRemoteSources = null;
                }
            }
        }

        public List<CrosspointRowModel> Rows
        {
            get
            {
                return _Rows;
            }
            set { _Rows = value; }
        }

        /// <summary>
        /// An index out of range gives null instead of throwing.
        /// </summary>
        public ICrosspointRow GetRow(int index) {
            if (index < 0 || index >= _Rows.Count) return null;

            return _Rows[index];
        }

        /// <summary>
        /// An out-of-range row or a null selection yields type 0 and index 0. A selection that
        /// names a column yields 6 for a simulated switcher or 5 otherwise, with the column's
        /// switcher input number as the index. Any other selection is matched, case-sensitively,
        /// against hardware output display names. That gives the output's index, or -1 when no
        /// output matches.
        /// </summary>
        public void GetCrosspointSource(int rowIndex, out int sourceType, out int sourceIndex) {
            if (rowIndex < 0 || rowIndex >= _Rows.Count) {
                sourceType = 0;
                sourceIndex = 0;
                return;
            }

            Column col = ColumnList.GetColumnList().GetColumnById(_Rows[rowIndex].Selection);
            if (col != null) {
                if (col.SwitcherType == Constants.SwitcherType.Simulated) {
                    sourceType = 6;
                }
                else {
                    sourceType = 5;
                }
                sourceIndex = col.SwitcherInputNumber.Value;
            }
            else if (_Rows[rowIndex].Selection != null) {
                sourceType = OpenGLPreview.VideoSourceHwOutput;
                Output output = OutputList.Instance.Where((outp) => { return string.Equals(outp.DisplayName, _Rows[rowIndex].Selection); }).FirstOrDefault();
                if (output != null) {
                    sourceIndex = output.Index;
                }
                else {
                    sourceIndex = -1;
                }
            }
            else {
                sourceType = 0;
                sourceIndex = 0;
            }
        }

        /// <summary>
        /// Passes an output-configuration request on with its sender unchanged.
        /// </summary>
        public void ProcessRequestOutputConfig(object sender, EventArgs args) {
            if (RequestOutputConfig != null) {
                RequestOutputConfig(sender, args);
            }
        }

        public void ProcessRequestConfig(object sender, ColumnEventArgs args) {
            // The rows raise the request as themselves; the model's listeners take the column as its sender.
            sender = args.Column;
            if (RequestConfig != null) {
                RequestConfig(sender, args);
            }
        }

        private VmStateData<identify_sources.Builder> _AllRemoteSources;
    }
}
