/*
 * Holds the settings for still-frame grabs (which sources to capture, the base file name, a
 * comment, and whether to add each result to selected players, framebuffers or sharing) and
 * carries out a grab when the grab_still shortcut fires. The constructor builds a fixed list of
 * selectable sources. It then waits for the session to load, restores saved settings through
 * Deserialize, and waits in turn for shortcuts to initialize before attaching the grab handler.
 * Serialize writes the same settings back to the session. On a grab, the handler resolves the
 * target directory and sources, makes a unique file name per source with FindNextFilename, and
 * requests a snapshot from TeeManager. Each snapshot's completion callback passes the written path
 * to AddToCallback and AddNotificationMessage, which forward it through further shortcuts.
 */
using Framework.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.IO;
using Framework.UI.Video.Network;
using Framework.UI.Video.Network.Output;
using Output = Framework.UI.Video.Network.Output.Output;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Switcher;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using Framework.UI.Video.Switcher.Thumbnail;
using Components.UI.Services.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Record
{
    /// <summary>
    /// Setters raise change notifications only when the value actually differs, so reapplying the
    /// same saved value during Deserialize causes no extra notification.
    /// </summary>
    public sealed class GrabConfigurationData : INotifyPropertyChanged
    {
        /// <summary>
        /// The union of characters that are invalid in file names and in paths, with duplicates
        /// removed by Union.
        /// </summary>
        private static char[] InvalidChars = Path.GetInvalidFileNameChars().Union(Path.GetInvalidPathChars()).ToArray();
        private SnapshotSettings _snapshotSettings = new SnapshotSettings();
        private ResponseServer _responseServer;
        /// <summary>
        /// Suffix counter used by FindNextFilename, shared by every source and every grab. It only
        /// grows, except when BaseName is set to a new value, which resets it to 0 so the plain
        /// name without a "(n)" suffix is tried first.
        /// </summary>
        private int _increment = 1;
        /// <summary>
        /// Pending captures keyed by file name. ResponseServer locks on this dictionary, then
        /// removes and completes an entry when a matching reply arrives.
        /// </summary>
        private SortedDictionary<string, CaptureState> _captures = new SortedDictionary<string, CaptureState>();
        /// <summary>
        /// Serialises FindNextFilename so that two concurrent grabs cannot both claim the same free
        /// suffix.
        /// </summary>
        private object SyncObject = new object();

        /// <summary>
        /// Order matters: Serialize writes one selection flag per entry in this order and
        /// Deserialize reads them back by position. If the number of outputs or columns changes
        /// between runs, the saved flags shift onto different sources.
        /// </summary>
        public readonly GrabSourceItem[] GrabSources;

        private DataLinkDataProvider _DataProvider = new DataLinkDataProvider();
        private bool _AddGrabTo;
        private bool _AddToShare;
        private string _comment = "";

        private List<Column> _CurrentSelected;
        /// <summary>
        /// Static, so these are shared by every instance and filled once by InitializeCollections.
        /// They stay null until a non-empty column list has been seen.
        /// </summary>
        private static ObservableCollection<Column> _ColumnCollection;
        private static ObservableCollection<Column> _FBColumnCollection;
        private string _baseName;

        /// <summary>
        /// Stored for all instances by RegisterNetworkOutputs. They are not tied to the GrabSources
        /// list built in the constructor.
        /// </summary>
        private static Output[] _netoutputs;
        private static Output[] _netinputs;

        /// <summary>
        /// Wraps a communication server on a given receive point. It raises MessageReceived with
        /// the payload of each incoming XML message and sends XML either to an explicit end point
        /// or to a settable default.
        /// </summary>
        private sealed class FC3Server : FrameWork.Communication3.CLR.CommunicationsServerInterface
        {
            private FrameWork.Communication3.CLR.Server _Server;

            public event Action<string> MessageReceived;

            public string DefaultEndPoint
            {
                get { return _DefaultEndPoint; }
                // Only a changed value reaches SetDefaultResponsePoint. Calling
                // SetDefaultResponsePoint directly skips this comparison.
                set
                {
                    if (DefaultEndPoint != value)
                    {
                        SetDefaultResponsePoint(value);
                    }
                }
            }
            /// <summary>
            /// The end point used by Send(string) until it is changed.
            /// </summary>
            private string _DefaultEndPoint = "UI|shortcuts:response";

            public FC3Server(string recievePoint)
            {
                _Server = new FrameWork.Communication3.CLR.Server(recievePoint, this);
            }

            public void Send(string xmlData)
            {
                Send(xmlData, DefaultEndPoint);
            }

            /// <summary>
            /// The message object is disposed once the send returns, so it never outlives this
            /// call.
            /// </summary>
            public void Send(string xmlData, string endPoint)
            {
                using (var msg = new FrameWork.Communication3.CLR.Xml(xmlData))
                {
                    msg.Send(endPoint);
                }
            }

            public void SetDefaultResponsePoint(string endPoint)
            {
                _DefaultEndPoint = endPoint;
            }

            /// <summary>
            /// Does nothing when no handler is attached.
            /// </summary>
            public override void ProcessXml(FrameWork.Communication3.CLR.Xml message)
            {
                string data = message.GetDataString();
                if (MessageReceived != null)
                {
                    MessageReceived(data);
                }
            }

            /// <summary>
            /// Disposes the wrapped server before the base class, so no further messages are
            /// processed during base cleanup.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                _Server.Dispose();

                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// One outstanding snapshot request. Callback receives this state together with the written
        /// file name, a success flag and an error text taken from the reply.
        /// </summary>
        private class CaptureState
        {
            public string Name { get; set; }
            public string Path { get; set; }
            public int Index { get; set; }
            public Action<CaptureState, string, bool, string> Callback { get; set; }
        }

        /// <summary>
        /// Listens on "snapshot:response" for snapshot replies and completes the matching pending
        /// entry in the owning instance's _captures.
        /// </summary>
        private class ResponseServer : FrameWork.Communication3.CLR.CommunicationsServerInterface
        {
            private FrameWork.Communication3.CLR.Server _server;

            private GrabConfigurationData _grab;
            public ResponseServer(GrabConfigurationData grab)
            {
                _grab = grab;
                _server = new FrameWork.Communication3.CLR.Server("snapshot:response", this, true);
            }

            /// <summary>
            /// Replies whose "filename" attribute is missing or empty, or that match no pending
            /// entry, are ignored. A matching entry is removed under the lock before its callback
            /// runs, so a duplicate reply for the same name finds nothing and is dropped.
            /// </summary>
            public override void ProcessXml(FrameWork.Communication3.CLR.Xml p_msg)
            {
                var el = XElement.Parse(p_msg.GetDataString());

                var filenamePad = el.Attribute("filename") == null ? null : el.Attribute("filename").Value;

                if (String.IsNullOrEmpty(filenamePad))
                {
                    return;
                }

                CaptureState cs;

                lock (_grab._captures)
                {
                    if (!_grab._captures.ContainsKey(filenamePad))
                    {
                        return;
                    }

                    cs = _grab._captures[filenamePad];

                    _grab._captures.Remove(filenamePad);
                }

                var filename = el.Attribute("filename_write") == null ? null : el.Attribute("filename_write").Value;
                var error = el.Attribute("error") == null ? null : el.Attribute("error").Value;
                // A missing "success" attribute counts as failure. If the attribute is present, it
                // must parse as a boolean.
                var success = el.Attribute("success") != null && (bool)el.Attribute("success");

                // Invoked outside the lock, so the callback may touch _captures without
                // deadlocking.
                cs.Callback(cs, filename, success, error);
            }
        }

        /// <summary>
        /// Raised at the very start of every grab, before directories or sources are resolved.
        /// </summary>
        public event EventHandler GrabHappening;

        /// <summary>
        /// In design mode the constructor returns at once, leaving GrabSources, the response server
        /// and the session hookup unset.
        /// </summary>
        public GrabConfigurationData()
        {
            if (DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                return;
            }

            _responseServer = new ResponseServer(this);

            var fbColumnList = ColumnList.GetColumnList().GetColumnByType(ColumnType.Framebuffer);

            var ddrColumns = ColumnList.GetColumnList().Where(col => col.IsUserDdr);
            var meColumns = ColumnList.GetColumnList().GetColumnByType(ColumnType.Effects_Level);

            // Source list order: one network entry per network output (only output 0 preselected),
            // then effects-level columns, user DDR columns, framebuffer columns, and finally
            // program and preview. For example, 2 outputs, 1 ME, 2 DDRs and 1 framebuffer give 2 +
            // 1 + 2 + 1 + 2 = 8 entries.
            GrabSources = Enumerable.Range(0, Constants.NumberOfNetworkOutputs).Select(i => new GrabSourceItem(GrabSourceTypeEnum.SingleNetwork) { IsSelected = i == 0, OutputIndex = i }).
                            Concat(meColumns.Select((col, i) => new GrabSourceItem(GrabSourceTypeEnum.SingleTeeable) { Column = col })).
                            Concat(ddrColumns.Select((col, i) => new GrabSourceItem(GrabSourceTypeEnum.SingleTeeable) { Column = col })).
                            Concat(fbColumnList.Select((col, i) => new GrabSourceItem(GrabSourceTypeEnum.SingleTeeable) { Column = col })).
                            Concat(new[]{
                                new GrabSourceItem(GrabSourceTypeEnum.SingleProgram),
                                new GrabSourceItem(GrabSourceTypeEnum.SinglePreview)
                            }).ToArray();

            // Must run before OnSessionInitialized, which reads ColumnCollection when no saved
            // configuration exists.
            InitializeCollections();

            _CurrentSelected = new List<Column>();

            var session = SessionHandler.GetSessionHandler();

            // Loads settings immediately if the session is already up. Otherwise it defers to the
            // Initialized event, and the handler unsubscribes itself after running.
            if (session.IsInitialized())
            {
                OnSessionInitialized(session, new EventArgs());
            }
            else
            {
                session.Initialized += this.OnSessionInitialized;
            }
        }

        /// <summary>
        /// A collection providing information (suggestions) to autocompletion controls
        /// </summary>
        public DataLinkDataProvider AutoCompleteDataProvider
        {
            get { return _DataProvider; }
        }

        public bool AddGrabTo
        {
            get
            {
                return _AddGrabTo;
            }
            set
            {
                // Change-guarded, like the other settable properties, so only a real change
                // notifies bindings.
                if (value != _AddGrabTo)
                {
                    _AddGrabTo = value;
                    this.NotifyPropertyChanged("AddGrabTo");
                }
            }
        }

        public bool AddToShare
        {
            get
            {
                return _AddToShare;
            }
            set
            {
                if (value != AddToShare)
                {
                    _AddToShare = value;
                    this.NotifyPropertyChanged("AddToShare");
                }
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                if (value == _comment) return;

                _comment = value;

                this.NotifyPropertyChanged("Comment");
            }
        }

        /// <summary>
        /// Assigning a new name restarts suffix numbering at 0, so the first grab tries "Name
        /// (Source) " before "Name (Source) (1) ".
        /// </summary>
        public string BaseName
        {
            get { return _baseName; }
            set
            {
                if (value == _baseName) return;

                _baseName = value;

                _increment = 0;

                this.NotifyPropertyChanged("BaseName");
            }
        }

        public ObservableCollection<Column> ColumnCollection
        {
            get { return _ColumnCollection; }
        }

        public ObservableCollection<Column> FBColumnCollection
        {
            get { return _FBColumnCollection; }
        }

        public List<Column> CurrentSelected
        {
            get { return _CurrentSelected; }
        }

        /// <summary>
        /// Stores the arrays in static fields, so the latest call applies to all instances.
        /// </summary>
        public static void RegisterNetworkOutputs(Output[] outputs, Output[] inputs)
        {
            _netoutputs = outputs;
            _netinputs = inputs;
        }

        /// <summary>
        /// Saves under the same element name that OnSessionInitialized reads back. Each source
        /// stores only its selected flag, by position, and destinations store each selected
        /// column's Id. Null BaseName or Comment are written as empty strings.
        /// </summary>
        public void Serialize()
        {
            XElement el = new XElement(typeof(RecordConfiguration).Namespace + ".GrabConfiguration",
                new XElement("sources",
                    GrabSources.Select(x =>
                        new XElement("source",
                            new XAttribute("selected", x.IsSelected)
                            )
                        )
                    ),
                new XAttribute("addgrabto", AddGrabTo),
                new XAttribute("addtoshare", AddToShare),
                new XAttribute("base_name", String.IsNullOrEmpty(BaseName) ? String.Empty : BaseName),
                new XAttribute("comment", String.IsNullOrEmpty(Comment) ? String.Empty : Comment),
                new XElement("destinations", _CurrentSelected.Select(item => new XElement("item", new XAttribute("columnName", item.Id))))
                );
            SessionHandler.GetSessionHandler().SetXmlElement(el, false);
        }

        /// <summary>
        /// Keeps CurrentSelected free of duplicates: adding a column already present and removing
        /// one that is absent both do nothing.
        /// </summary>
        public void UpdateCurrentSelected(Column column, bool setValue)
        {
            if (!setValue)
            {
                if (_CurrentSelected.Contains(column))
                {
                    _CurrentSelected.Remove(column);
                }
            }
            else
            {
                if (!_CurrentSelected.Contains(column))
                {
                    _CurrentSelected.Add(column);
                }
            }
        }

        /// <summary>
        /// Runs only while either static collection is null and the column list is non-empty. A
        /// column that is a user DDR goes to ColumnCollection only, even if it is also a
        /// framebuffer, because that check comes first.
        /// </summary>
        private void InitializeCollections()
        {
            if (_ColumnCollection == null || _FBColumnCollection == null)
            {
                var colCollection = ColumnList.GetColumnList();

                // With an empty or null column list both collections can stay null, and a later
                // instance retries.
                if (colCollection != null && colCollection.Count > 0)
                {
                    if (_ColumnCollection == null)
                    {
                        _ColumnCollection = new ObservableCollection<Column>();
                    }

                    if (_FBColumnCollection == null)
                    {
                        _FBColumnCollection = new ObservableCollection<Column>();
                    }

                    foreach (Column col in colCollection)
                    {
                        if (col.IsUserDdr)
                        {
                            _ColumnCollection.Add(col);
                        }
                        else if (col.Type == ColumnType.Framebuffer)
                        {
                            _FBColumnCollection.Add(col);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Boolean flags are only ever switched on here, never off, so a saved false leaves the
        /// current value. Missing base_name or comment attributes become empty strings; setting
        /// BaseName this way also resets _increment to 0 on first load, since _baseName starts as
        /// null.
        /// </summary>
        private void Deserialize(XElement element)
        {
            var srcEl = element.Element("sources");

            if (srcEl != null)
            {
                var srcElArr = srcEl.Elements("source").ToArray();

                // Entries beyond the saved list, or without a "selected" attribute, keep their
                // constructed defaults.
                for (int i = 0; i < GrabSources.Length; i++)
                {
                    if (srcElArr.Length > i && srcElArr[i].Attribute("selected") != null)
                    {
                        GrabSources[i].IsSelected = (bool)srcElArr[i].Attribute("selected");
                    }
                }
            }

            if (element.Attribute("addgrabto") != null && (bool)element.Attribute("addgrabto"))
            {
                this.AddGrabTo = true;
            }

            if (element.Attribute("addtoshare") != null && (bool)element.Attribute("addtoshare"))
            {
                this.AddToShare = true;
            }

            this.BaseName = element.Attribute("base_name") == null ? "" : element.Attribute("base_name").Value;

            this.Comment = element.Attribute("comment") == null ? "" : element.Attribute("comment").Value;

            if (element.HasElements)
            {
                var destinationsEl = element.Element("destinations");

                if (destinationsEl != null && destinationsEl.HasElements)
                {
                    foreach (var xElement in destinationsEl.Elements())
                    {
                        if (xElement.HasAttributes)
                        {
                            // Each saved item is resolved through the column list, and names that
                            // no longer match a column are skipped.
                            string name = xElement.Attribute("columnName").Value;
                            Column col = ColumnList.GetColumnList().GetColumnByName(name);

                            if (col != null)
                            {
                                this.UpdateCurrentSelected(col, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes first so it runs once per instance. A saved configuration is used only if
        /// it has attributes; otherwise the first user DDR column becomes the default destination.
        /// Shortcut attachment is then chained the same way: now if shortcuts are ready, or on
        /// their initialized event.
        /// </summary>
        private void OnSessionInitialized(object session, EventArgs e)
        {
            if (session is SessionHandler && session != null)
            {
                SessionHandler sessionHandler = (SessionHandler)session;
                sessionHandler.Initialized -= this.OnSessionInitialized;

                var configEl = sessionHandler.GetXmlElement(typeof(RecordConfiguration).Namespace + ".GrabConfiguration");

                if (configEl != null && configEl.HasAttributes)
                {
                    this.Deserialize(configEl);
                }
                else if (ColumnCollection.Count > 0)
                {
                    this.UpdateCurrentSelected(ColumnCollection[0], true);
                }

                var shortcuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();

                if (shortcuts.IsInitialized)
                {
                    OnShortcutsSet(shortcuts, EventArgs.Empty);
                }
                else
                {
                    shortcuts.ShortcutsInitialized += OnShortcutsSet;
                }
            }
        }

        private void OnShortcutsSet(object sender, EventArgs e)
        {
            if (sender is Components.UI.Shortcuts.Shortcuts)
            {
                var shortcuts = ((Components.UI.Shortcuts.Shortcuts)sender);
                // Detaches itself so the grab_still handler is attached only once.
                shortcuts.ShortcutsInitialized -= OnShortcutsSet;

                shortcuts.AttachToShortcut("grab_still", this.OnGrabStillShortcutTriggered);
            }
        }

        /// <summary>
        /// Returns rootpath joined with the first free prefix, ending in a space and without an
        /// extension; the caller appends ".jpg". A prefix counts as taken if any file in rootpath
        /// starts with it.
        /// </summary>
        private string FindNextFilename(string rootpath, string filename)
        {
            if (filename != null)
            {
                // Slashes are stripped so a column or base name cannot add subdirectories.
                filename = filename.Replace("/", "").Replace("\\", "");
            }

            string currentFile;
            string ret;

            lock (SyncObject)
            {
                while (true)
                {
                    // Example: filename "Capture (Program)" with _increment 0 gives "Capture
                    // (Program) "; if files with that prefix exist, _increment becomes 1 and
                    // "Capture (Program) (1) " is tried next. The final file is then "Capture
                    // (Program) (1) .jpg".
                    currentFile = filename + (_increment == 0 ? String.Empty : " (" + _increment + ")") + " ";

                    // Loops until a free prefix is found. The counter is not reset afterwards, so
                    // the next call, even for another source, starts from the last used number.
                    if (Directory.GetFiles(rootpath, currentFile + "*.*").Length < 1)
                    {
                        ret = Path.Combine(rootpath, currentFile);
                        break;
                    }
                    else
                    {
                        _increment += 1;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Handles grab_still. Optional shortcut values "path", "addto" and "sources" override the
        /// stored directory, the AddGrabTo flag and the selected GrabSources for this grab only.
        /// </summary>
        private void OnGrabStillShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            GrabHappening?.Invoke(this, new EventArgs());

            string recordDir = SessionHandler.GetSessionHandler().GetDirectory();
            string drive = null;

            // DriveInfo failures are swallowed, leaving drive null, which forces the fallback
            // directory below.
            try
            {
                drive = new DriveInfo(recordDir).Name;
            }
            catch { }

            // Chooses the first configured still-record directory on the same drive as the session
            // directory, compared case-insensitively. If there is none, Stills\Capture under the
            // session directory is used.
            var allRecordDirectories = DirectoryProperties.GetAllRecordDirectories(DirectoryProperties.ShortcutType.Stills, true, true);
            var stillDirectory = String.IsNullOrEmpty(drive) ? null : allRecordDirectories.FirstOrDefault(x => x.StartsWith(drive, StringComparison.OrdinalIgnoreCase));

            if (String.IsNullOrEmpty(stillDirectory))
            {
                stillDirectory = Path.Combine(recordDir, @"Stills\Capture");
            }

            string writepath = stillDirectory;

            if (e.HasValue("path") && !String.IsNullOrEmpty((string)e.GetValue("path")))
            {
                writepath = (string)e.GetValue("path");
            }

            // A cast failure here throws if "addto" holds a non-boolean value.
            var addTo = e.HasValue("addto") ? (bool)e.GetValue("addto") : AddGrabTo;

            // Sorted by switcher input number so the 1-based indices in the "sources" value count
            // along that order.
            var inputColumns = ColumnList.GetColumnList().GetColumnByType(ColumnType.InputChannel).OrderBy(x => x.SwitcherInputNumber).ToArray(); 
            var ddrColumns = ColumnList.GetColumnList().Where(col => col.IsUserDdr).OrderBy(x => x.SwitcherInputNumber).ToArray();
            var fbColumns = ColumnList.GetColumnList().GetColumnByType(ColumnType.Framebuffer).OrderBy(x=>x.SwitcherInputNumber).ToArray();
            var meColumns = ColumnList.GetColumnList().GetColumnByType(ColumnType.Effects_Level).OrderBy(x => x.SwitcherInputNumber).ToArray();

            GrabSourceItem[] sources = null;

            // "sources" is a comma list of tokens such as "output2", "input3", "me1", "ddr1",
            // "framebuffer2", "program" and "preview". Numbers are 1-based; for example "input3"
            // picks inputColumns[2]. Inputs, MEs, DDRs and framebuffers are bounded by their list
            // length, while outputs are checked only for being positive.
            if (e.HasValue("sources") && !String.IsNullOrEmpty((string)e.GetValue("sources")))
            {
                sources = ((string)e.GetValue("sources")).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x =>
                {
                    int sourceNumber = -1;

                    if (x.StartsWith("output"))
                    {
                        // Output numbers are converted to the 0-based OutputIndex used by
                        // GrabSources; "output1" becomes index 0.
                        if (int.TryParse(x.RemoveStrFromBeginning("output"), out sourceNumber) && sourceNumber > 0)
                        {
                            return new GrabSourceItem(GrabSourceTypeEnum.SingleNetwork) { IsSelected = true, OutputIndex = sourceNumber - 1 };
                        }
                    }
                    else if (x.StartsWith("input"))
                    {
                        if (int.TryParse(x.RemoveStrFromBeginning("input"), out sourceNumber) && sourceNumber > 0 && sourceNumber <= inputColumns.Length)
                        {
                            return new GrabSourceItem(GrabSourceTypeEnum.SingleTeeable) { IsSelected = true, Column = inputColumns[sourceNumber - 1] };
                        }
                    }
                    else if (x.StartsWith("me"))
                    {
                        if (int.TryParse(x.RemoveStrFromBeginning("me"), out sourceNumber) && sourceNumber > 0 && sourceNumber <= meColumns.Length)
                        {
                            return new GrabSourceItem(GrabSourceTypeEnum.SingleTeeable) { IsSelected = true, Column = meColumns[sourceNumber - 1] };
                        }
                    }
                    else if (x.StartsWith("ddr"))
                    {
                        if (int.TryParse(x.RemoveStrFromBeginning("ddr"), out sourceNumber) && sourceNumber > 0 && sourceNumber <= ddrColumns.Length)
                        {
                            return new GrabSourceItem(GrabSourceTypeEnum.SingleTeeable) { IsSelected = true, Column = ddrColumns[sourceNumber - 1] };
                        }
                    }
                    else if (x.StartsWith("framebuffer"))
                    {
                        if (int.TryParse(x.RemoveStrFromBeginning("framebuffer"), out sourceNumber) && sourceNumber > 0 && sourceNumber <= fbColumns.Length)
                        {
                            return new GrabSourceItem(GrabSourceTypeEnum.SingleTeeable) { IsSelected = true, Column = fbColumns[sourceNumber - 1] };
                        }
                    }
                    else if (x.StartsWith("program"))
                    {
                        // Matched with StartsWith, so any token beginning with "program" or
                        // "preview" is accepted regardless of what follows.
                        return new GrabSourceItem(GrabSourceTypeEnum.SingleProgram) { IsSelected = true };
                    }
                    else if (x.StartsWith("preview"))
                    {
                        return new GrabSourceItem(GrabSourceTypeEnum.SinglePreview) { IsSelected = true };
                    }

                    // Duplicates are removed by type plus OutputIndex plus column, so only repeats
                    // of the same source are dropped.
                    return null;
                }).Where(x => x != null).GroupBy(x => x.Type.ToString() + "|" + x.OutputIndex.ToString() + "|" + (x.Column == null ? String.Empty : x.Column.Id)).Select(x => x.First()).ToArray();
            }
            else if(sources == null || sources.Length < 1)
            {
                // Only reached when no "sources" value was given. If nothing is selected, the
                // first network output is selected as a default and kept selected afterwards. A
                // "sources" value whose tokens all fail leaves an empty array, and no snapshot is
                // taken.
                if (!GrabSources.Any(s => s.IsSelected))
                {
                    GrabSources[0].IsSelected = true;
                }

                sources = GrabSources.Where(source => source.IsSelected).ToArray();
            }

            if (!Directory.Exists(writepath))
            {
                Directory.CreateDirectory(writepath);
            }

            // The stored BaseName is first passed through the data provider. Invalid characters in
            // the result are replaced with '-', and an empty result becomes "Capture".
            string baseName = this._DataProvider.GetFinalString(this.BaseName);

            if (!String.IsNullOrEmpty(baseName))
            {
                foreach (char invalidChar in RecordConfiguration.InvalidChars)
                {
                    baseName = baseName.Replace(invalidChar, '-');
                }
            }

            if (String.IsNullOrEmpty(baseName))
            {
                baseName = "Capture";
            }

            // Iterates over a copy of the array.
            foreach (var grabSource in sources.ToArray())
            {
                int inputNumber = -1;
                string filename;
                string name;

                GrabSourceItem tempSrcItem = grabSource;

                // A network output is replaced by whatever the output configuration panel reports
                // as feeding it, so the grab captures that underlying source. Without the record
                // service or its panel, the output is skipped.
                if (tempSrcItem.Type == GrabSourceTypeEnum.SingleNetwork)
                {
                    var srv = ServiceResolver.ResolveService<IRecordService>();

                    if (srv == null || srv.OutputConfigPanel == null)
                    {
                        continue;
                    }

                    object obj = null;
                    GrabSourceTypeEnum srcType = default(GrabSourceTypeEnum);
                    srv.OutputConfigPanel.GetOutputVideoSource(tempSrcItem.OutputIndex.Value, out srcType, out obj);

                    // A fresh item is built, so the entry in GrabSources or the parsed list is not
                    // modified.
                    tempSrcItem = new GrabSourceItem(srcType);

                    if (srcType == GrabSourceTypeEnum.SingleTeeable)
                    {
                        tempSrcItem.Column = obj as Column;
                    }
                }

                Thumbnail.VideoSourceType sourceType;
                if (tempSrcItem.Type == GrabSourceTypeEnum.SingleProgram)
                {
                    sourceType = Thumbnail.VideoSourceType.Program;
                    filename = FindNextFilename(writepath, baseName + " (Program)") + ".jpg";
                    name = "Program";
                }
                else if (tempSrcItem.Type == GrabSourceTypeEnum.SingleTeeable)
                {
                    // Input channels and framebuffers are grabbed as inputs; every other teeable
                    // column, such as ME or DDR, is grabbed as an ME source. The switcher input
                    // number identifies which one.
                    sourceType = (tempSrcItem.Column.Type == ColumnType.InputChannel
                        || tempSrcItem.Column.Type == ColumnType.Framebuffer) ?
                        Thumbnail.VideoSourceType.Input : Thumbnail.VideoSourceType.Me;

                    inputNumber = tempSrcItem.Column.SwitcherInputNumber.Value;
                    filename = FindNextFilename(writepath, baseName + " (" + tempSrcItem.Column.CustomLongName + ")") + ".jpg";
                    name = tempSrcItem.Column.CustomLongName;
                }
                else if (tempSrcItem.Type == GrabSourceTypeEnum.SinglePreview)
                {
                    sourceType = Thumbnail.VideoSourceType.Preview;
                    filename = FindNextFilename(writepath, baseName + " (Preview)") + ".jpg";
                    name = "Preview";
                }
                else if (tempSrcItem.Type == GrabSourceTypeEnum.SingleClean)
                {
                    // Clean is not in GrabSources or the token list; it is reached only when a
                    // network output reports a clean feed.
                    sourceType = Thumbnail.VideoSourceType.Clean;

                    filename = FindNextFilename(writepath, baseName + " (Clean)") + ".jpg";
                    name = "Clean";
                }
                else
                {
                    //invalid source type
                    continue;
                }

                // name, addTo and the file path are fixed per iteration, since they are declared
                // inside the loop. Comment, however, is read when the callback fires, so an edit
                // made between request and completion is used.
                TeeManager.SingletonInstance.TakeSnapshot(sourceType, inputNumber, filename, null, null, true, true, (_path, warning, error, data) =>
                {
                    if (addTo)
                    {
                        // Destinations and sharing are applied only when addTo is true; the
                        // notification below is added in either case.
                        this.AddToCallback(_path, name, !String.IsNullOrEmpty(Comment) ? this._DataProvider.GetFinalString(this.Comment) : String.Empty);
                    }

                    this.AddNotificationMessage(_path);
                }, null);
            }
        }

        /// <summary>
        /// Does nothing unless the file_notifications setting is exactly "true". The thumbnail is
        /// generated and the message added on a thread-pool task, so the snapshot callback does not
        /// wait for them.
        /// </summary>
        private void AddNotificationMessage(string path)
        {
            if (FrameWork.Versions.CLR.Access.Setting("/features/file_notifications") == "true")
            {
                Task.Run(() =>
                {
                    NotificationSystem.Instance.AddMessage(path, path, ThumbnailGenerator.GenerateThumbnail(path, 68, 118, false, SIIGBF.SIIGBF_RESIZETOFIT), false, true);
                });
            }
        }

        /// <summary>
        /// Forwards the written file to three kinds of destination through shortcuts: each selected
        /// user DDR playlist, each selected framebuffer, and sharing if enabled. The whole body
        /// runs inside the delegate passed to NetUtilities.InvokeIfNecessary.
        /// </summary>
        private void AddToCallback(string path, string name, string comment)
        {
            //add this path to main player playlist
            NetUtilities.InvokeIfNecessary(new Action(() =>
            {
                foreach (var column in ColumnCollection)
                {
                    if (this.CurrentSelected.Contains(column))
                    {
                        var shortcuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
                        var evenArgs = new ShortcutEventArgs();
                        // The shortcut name is derived from the column Id in lower case, for
                        // example an Id "DDR1" triggers "ddr1_add_to_playlist". The file is marked
                        // current and selected there.
                        evenArgs.ShortcutName = column.Id.ToLower() + "_add_to_playlist";

                        evenArgs.SetValue("filename", path);

                        if (!string.IsNullOrEmpty(comment))
                        {
                            evenArgs.SetValue("comment", comment);
                        }

                        evenArgs.SetValue("current", true);
                        evenArgs.SetValue("select", true);

                        if (shortcuts != null)
                        {
                            shortcuts.TriggerShortcut(evenArgs.ShortcutName, evenArgs, false);
                        }
                    }
                }

                // Framebuffers are addressed by 1-based position in _FBColumnCollection, so the
                // third framebuffer column sends index 3 to "framebuffer_add".
                for (int i = 0; i < _FBColumnCollection.Count; i++)
                {
                    var column = _FBColumnCollection[i];
                    if (this.CurrentSelected.Contains(column))
                    {
                        var shortcuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
                        var evenArgs = new ShortcutEventArgs();
                        evenArgs.SetValue("index", i + 1);
                        evenArgs.SetValue("filename", path);

                        if (shortcuts != null)
                        {
                            shortcuts.TriggerShortcut("framebuffer_add", evenArgs);
                        }
                    }
                }

                // Sharing requires both the share_social_media setting to equal "true" and
                // AddToShare. The still is sent with the source name as its title and the comment
                // if one is present.
                if (FrameWork.Versions.CLR.Access.Setting("/features/share_social_media").Equals("true") && this.AddToShare)
                {
                    var shortcuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
                    var eventArgs = new ShortcutEventArgs();

                    eventArgs.SetValue("filename", path);

                    eventArgs.SetValue("asstill", true);

                    if (!String.IsNullOrEmpty(name))
                    {
                        eventArgs.SetValue("title", name);
                    }

                    if (!String.IsNullOrEmpty(comment))
                    {
                        eventArgs.SetValue("comment", comment);
                    }

                    if (shortcuts != null)
                    {
                        shortcuts.TriggerShortcut("share_add", eventArgs, false);
                    }
                }
            }));
        }

        /// <summary>
        /// Uses the backing event directly, because the public PropertyChanged is implemented
        /// explicitly.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (this._PropertyChanged != null)
                this._PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        event PropertyChangedEventHandler _PropertyChanged;

        /// <summary>
        /// Explicit interface implementation, so handlers can subscribe only through an
        /// INotifyPropertyChanged reference, as bindings do. They are stored in _PropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { this._PropertyChanged += value; }
            remove { this._PropertyChanged -= value; }
        }
    }
}
