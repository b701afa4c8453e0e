/*
 * Manages one numbered frame buffer: a folder under the emergent watch-folder root, a "BUFFER
 * n.lnkxml" file in it, and one FBBinDataItem holding the assigned file name, its title data XML
 * and its data presets. The item is filled from the lnkxml at construction, from a file by
 * PresetAssign (reached from the title editor's Load or the shared assign shortcut), or from a
 * snapshot element by LoadFromSnapshot, which also reloads the DSK model on its dispatcher from a
 * background task under writeLock. Per-buffer "bfrN_title_…" shortcuts edit line and image
 * attributes in the item's data element and store or select data presets. After each edit outside
 * a begin/end batch, the lnkxml is rewritten and a thumbnail is queued. Acting as ITitleHost, it
 * lets a title editor load, clear, export and retitle the buffer, but not duplicate or step
 * between titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Xml.Linq;
using System.IO;
using System.Windows;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using FrameWork.Versions.CLR;
using Components.UI.CG;
using Components.UI.Config;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

using Components.UI.Controls;
using Components.UI.VideoControls;
using Framework.UI;
using Components.UI.Shortcuts;
using System.ComponentModel;

using FrameWork.Data;
using Components.UI.VideoControls.CG;
using Processing.Text.CLR;

namespace Components.UI.Switcher.Models {
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;
    /// <summary>
    /// Acts as the ITitleHost for the buffer's single item and raises PropertyChanged for
    /// FbDataItem, IsSelected and IsLoading.
    /// </summary>
    class StaticFrameBuffer : ITitleHost, INotifyPropertyChanged {
        #region Persistence
        private const int XMLVER = 31;

        private const int NUMPRESETS = 0;
        private const int NOPRESET = 1;
        private const int NUM_LAYERPRESETS = 16;
        private const int CURRENT_LAYERPRESET = 17;

        /// <summary>
        /// The store-data-preset command pads DataPresets up to this count. LoadPresetData pads to
        /// the same count using a literal 16.
        /// </summary>
        private const int NUM_DATA_PRESETS = 16;

        #endregion

        private int _bufferNumber;

        /// <summary>
        /// Setting the number also derives ShortcutsPrefix. For example, 3 gives "bfr3", which
        /// names the session presets folder and is passed to every CgData created here. The
        /// shortcut names in AttachToShortcuts are built separately from BufferNumber with the same
        /// pattern.
        /// </summary>
        public int BufferNumber {
            get { return _bufferNumber; }
            set {
                _bufferNumber = value;
                ShortcutsPrefix = string.Format("bfr{0}",_bufferNumber);
            }
        }

        /// <summary>
        /// The buffer's only item. The setter notifies only when a different reference is assigned,
        /// so mutating the current item raises nothing here.
        /// </summary>
        private FBBinDataItem _fbDataItem = new FBBinDataItem();
        public FBBinDataItem FbDataItem {
            get { return _fbDataItem; }
            set {
                if (value != _fbDataItem) {
                    _fbDataItem = value;
                    NotifyPropertyChanged("FbDataItem");
                }
            }
        }

        /// <summary>
        /// PresetAssign sets this to true when asked to select. Nothing in this class sets it back
        /// to false.
        /// </summary>
        private bool _isSelected;
        public bool IsSelected {
            get { return _isSelected; }
            set {
                if (value != _isSelected) {
                    _isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }

        public string ShortcutsPrefix { get; set; }

        private DskModel _model;
        /// <summary>
        /// Holds the model's transition source index captured when Model is assigned.
        /// LoadFromSnapshot parks the source at -2 while reloading and then restores this value.
        /// </summary>
        private int switcherIndex = -2;

        public DskModel Model {
            get { return _model; }
            set {
                if (_model != value) {
                    _model = value;
                    // The new model's Transition is read straight away, so the value assigned here
                    // has to be a non-null model.
                    switcherIndex = _model.Transition.SourceIndex;
                }
            }
        }

        public ObservableCollection<FBBinDataItem> DataItems { get; set; }

        private bool _isLoading;
        public bool IsLoading {
            get { return _isLoading; }
            set {
                if (value != _isLoading) {
                    _isLoading = value;
                    NotifyPropertyChanged("IsLoading");
                }
            }
        }

        /// <summary>
        /// True between a begin-edit and an end-edit shortcut. While it is set, OnTitleShortcut
        /// skips rewriting the lnkxml and queuing a thumbnail after each command.
        /// </summary>
        private bool _isBatching;

        /// <summary>
        /// Held by each background task that LoadFromSnapshot starts, so two snapshot loads cannot
        /// interleave their clear, save and reload of the same item and file.
        /// </summary>
        private object writeLock = new object();

        private string _watchFolder = string.Empty;
        /// <summary>
        /// For buffer 2 these become "&lt;root&gt;\BUFFER 2" and "&lt;root&gt;\BUFFER 2\BUFFER
        /// 2.lnkxml". The lnkxml lives inside the folder that CleanFolder empties.
        /// </summary>
        private string _lnkXmlPath = string.Empty;
        /// <summary>
        /// BufferNumber is set first because ShortcutsPrefix, used for the presets folder, comes
        /// from its setter. Folder-creation failures are swallowed, so construction continues even
        /// when neither folder can be made.
        /// </summary>
        public StaticFrameBuffer(int bufferNumber) {
            BufferNumber = bufferNumber;

            string root = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.WatchFolderEmergent);
            _watchFolder = Path.Combine(root, "BUFFER " + bufferNumber);

            var filename = string.Format("BUFFER {0}.lnkxml", BufferNumber);
            _lnkXmlPath = Path.Combine(_watchFolder, filename);

            try {
                if (!Directory.Exists(_watchFolder)) {
                    Directory.CreateDirectory(_watchFolder);
                }
            } catch {
            }

            //Data Folders
            var sessionPresetsPath = SessionHandler.GetSessionHandler().GetDirectory() + @"presets\" + ShortcutsPrefix;
            // The path is joined by string concatenation rather than Path.Combine, so any
            // separator between the session directory and "presets" has to come from
            // GetDirectory's result.
            if (!Directory.Exists(sessionPresetsPath)) {
                try {
                    Directory.CreateDirectory(sessionPresetsPath);
                } catch {
                }
            }

            // Assigned through the property so listeners see the replacement. Index 0 is what
            // GetXml later writes as the "preset" attribute.
            FbDataItem = new FBBinDataItem {
                Index = 0,
                HasAdd = true
            };

            AttachToShortcuts();
            // Loading comes last, so an assignment saved by an earlier run is restored. A missing
            // or unreadable file leaves the item cleared.
            LoadLnkXml(_lnkXmlPath, ShortcutsPrefix, _fbDataItem);
        }

        /// <summary>
        /// Accepts either an lnkxml root or an element with an lnkxml child, each optionally
        /// carrying data/dsk. The dsk is normalised, and the method decides whether its positioning
        /// differs from the running model. The reload then happens on a background task, so the
        /// method returns before the item or model has changed.
        /// </summary>
        public void LoadFromSnapshot(XElement lnkElm) {
            if (lnkElm == null || _fbDataItem == null ||
                string.IsNullOrEmpty(ShortcutsPrefix))
                return;
            XElement dskElm = null;
            // Only the first data/dsk is considered. With no dsk, posChanged stays true but
            // LoadState later receives a null element.
            if (lnkElm.Element("data") != null) {
                dskElm = lnkElm.Element("data").Element("dsk");
                if (dskElm != null) {
                    //Workaround for borders.enabled not being initialised to false in CrawlModel
                    if (dskElm.Element("positioning") != null &&
                        dskElm.Element("positioning").Element("borders") != null) {
                        dskElm.Element("positioning").Element("borders").Remove();
                    }
                    //Hack for DSK elements horribly mistakenly being written with attributes
                    if (dskElm.Attributes() != null) {
                        // Every attribute on the dsk element is stripped before the element is
                        // handed to the model.
                        dskElm.Attributes().Remove();
                    }

                    XElement dataElm = lnkElm.Element("data");
                    if (dataElm != null) {
                        // Removing the dsk children detaches dskElm itself, so Add re-attaches the
                        // same element rather than a copy. The net effect is that it becomes the
                        // last child of data and any other dsk elements are dropped.
                        dataElm.Elements("dsk").Remove();
                        dataElm.Add(dskElm);
                    }
                }
            }
            XElement currentPosElm = null;
            if (dskElm != null) {
                XElement positioningElement = dskElm.Element("positioning");
                // Setting an attribute to null removes it, so the snapshot's positioning never
                // carries a tracking source into the model.
                if (positioningElement != null) {
                    //Deliberately wipe out tracking from the preset.
                    positioningElement.SetAttributeValue("trackingSource", null);

                    //Store position so that we don't reload for no good reason.
                    currentPosElm = positioningElement;
                }
            }
            // Starts true so the model is reloaded unless the comparison below proves the
            // positions identical.
            bool posChanged = true;

            //Don't need the presets, we're holding those in the LNKXML
            var saveState = Model.SaveState(true);
            
            // The running model's selected and last-selected preset attributes are copied onto the
            // snapshot dsk. Reading .Value means SaveState's result must carry both attributes
            // whenever this branch runs.
            if (dskElm != null && currentPosElm != null && saveState != null) {
                dskElm.SetAttributeValue("selected_preset_index", saveState.Attribute("selected_preset_index").Value);
                dskElm.SetAttributeValue("last_selected_preset", saveState.Attribute("last_selected_preset").Value);
                ControlsHelper.Add(dskElm.Elements(), saveState.Element("presets"));

                // The live positioning is normalised the same way as the snapshot (borders
                // removed, tracking source removed) so that DeepEquals compares like with like.
                if (saveState.Element("positioning") != null) {
                    var positioningElement = saveState.Element("positioning");
                    if (positioningElement != null) {
                        if (positioningElement.Element("borders") != null) {
                        positioningElement.Element("borders").Remove();
                        }
                        positioningElement.SetAttributeValue("trackingSource", null);

                    }

                    // For example, if the two positioning elements differ only in trackingSource,
                    // both lose it, they compare equal, posChanged becomes false, and the model is
                    // neither reloaded nor paused for.
                    posChanged = !XNode.DeepEquals(positioningElement, currentPosElm);
                }
            }

            // Everything below runs on a thread-pool thread. Dispatcher.Invoke blocks this task
            // until the model's thread has run each delegate, which keeps the steps in order.
            Task.Run(() => {
                //Only one load thread at a time
                lock (writeLock) {
                    // The item is emptied before the model reload and the file save, so during the
                    // task it shows nothing until LoadLnkXml refills it.
                    _fbDataItem.Clear();

                    //Load DSK into persistent running model.
                    if (posChanged) {
                        // Parking the source index at -2 before LoadState, and restoring it only
                        // after the reload and pause, keeps the source detached while the DSK
                        // state is replaced.
                        Model.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => {
                            Model.Transition.SourceIndex = -2;
                            Model.LoadState(dskElm, true, true, false, false, false, false, true);
                        }));
                    }
                    
                    //Update LNKXML data preset stuff
                    try {
                        // The name check is case-insensitive, so "LNKXML" and "lnkxml" roots are
                        // both saved whole. Save errors are swallowed, and the reload below then
                        // reads whatever file is already on disk.
                        if (string.Compare(lnkElm.Name.ToString(),"lnkxml", true) == 0) {
                            lnkElm.Save(_lnkXmlPath);
                        } else {
                            var lnkXml = lnkElm.Element("lnkxml");
                            // With no lnkxml child, nothing is saved and the steps below still
                            // run.
                            if (lnkXml != null)
                                lnkXml.Save(_lnkXmlPath);
                        }
                    } catch {
                    }

                    // The item is rebuilt from the file just written rather than from lnkElm, so
                    // it reflects exactly what is persisted.
                    LoadLnkXml(_lnkXmlPath, ShortcutsPrefix, _fbDataItem);

                    //Wait for infrequent options.
                    if (posChanged) {
                        // The 300 ms pause happens only when the model was reloaded. An unchanged
                        // position restores the source immediately.
                        Thread.Sleep(300);
                    }

                    //Send fresh populated FB back onto the GPU
                    Model.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => {
                        // switcherIndex is the value captured when Model was assigned, not the
                        // index in effect before this load.
                        Model.Transition.SourceIndex = switcherIndex;
                    }));

                    // Raises UpdateEditorRequest so any subscriber can rebind its editor to the
                    // refreshed item.
                    TriggerUpdateEditor();
                }
            });
        }
        #region LNKXML
        /// <summary>
        /// The item is cleared first, so a missing file, an unparsable file or an exception inside
        /// ApplyXml all leave it empty rather than stale.
        /// </summary>
        public static void LoadLnkXml(string lnkXmlPath, string shortcutsPrefix, FBBinDataItem dataItem) {
            dataItem.Clear();
            if (File.Exists(lnkXmlPath)) {
                try {
                    var xmlRoot = XElement.Load(lnkXmlPath);
                    ApplyXml(xmlRoot, shortcutsPrefix, dataItem);
                } catch {
                    //Silently fail for empty / non-existant files.
                }
            }
        }

        /// <summary>
        /// The root must carry a non-empty filename attribute; otherwise the item stays cleared.
        /// Non-titles keep the data element as is, and titles go on to LoadPresetData.
        /// </summary>
        public static void ApplyXml(XElement xmlRoot, string shortcutsPrefix, FBBinDataItem dataItem) {
            dataItem.Clear();
            if (xmlRoot == null)
                return;
            string filename = string.Empty;
            if (xmlRoot.Attribute("filename") != null)
                filename = xmlRoot.Attribute("filename").Value;
            if (string.IsNullOrEmpty(filename))
                return;
            dataItem.Filename = filename;

            var dataElm = xmlRoot.Element("data");
            // Animation is judged by FrameBufferItem.IsTargetAnimated from the file name alone.
            dataItem.IsAnimated = FrameBufferItem.IsTargetAnimated(filename);

            // For animated targets the item is cleared again and a low-priority notice is posted.
            // Execution then continues into the title check below.
            if (dataItem.IsAnimated) {
                dataItem.Clear();
                NotificationSystem.Instance.AddMessage("Unsupported file type.", PriorityLevel.Low);
            }

            // IsSinglePlay is reset on every apply, whatever type of file it is.
            dataItem.IsSinglePlay = false;
            //Not a title? Then we're an image and we don't need presets
            if (!dataItem.IsTitle) {
                dataItem.ExtraData = dataElm;
                if (!string.IsNullOrEmpty(dataItem.Filename))
                    dataItem.ToolTipText = Path.GetFileNameWithoutExtension(dataItem.Filename);
                return;
            }

            // Titles take their data from the lnkxml's data element when present. Otherwise the
            // data comes from PageUtilities.GetXMLData on the file itself, which is the path
            // PresetAssign uses.
            LoadPresetData(dataElm ?? PageUtilities.GetXMLData(filename), shortcutsPrefix, dataItem);
        }



        /// <summary>
        /// Builds a fresh lnkxml with the filename (empty if null), the item's Index as "preset",
        /// and ExtraData or an empty data element. XContainer.Add attaches a parentless element as
        /// is but copies one that already has a parent, so whether later edits to ExtraData show up
        /// in a returned element depends on where ExtraData came from. Returns null only for a null
        /// item.
        /// </summary>
        public static XElement GetXml(FBBinDataItem dataItem) {
            XElement lnkXml = null;
            if (dataItem == null)
                return lnkXml;

            //Store filename & preset
            lnkXml = new XElement("lnkxml",
                                  new XAttribute("filename", dataItem.Filename ?? string.Empty),
                                  new XAttribute("preset", dataItem.Index));

            //Store data
            if (dataItem.ExtraData != null)
                lnkXml.Add(dataItem.ExtraData);
            else
                lnkXml.Add(new XElement("data"));

            return lnkXml;
        }

        public XElement GetCurrentXml() {
            return GetXml(_fbDataItem);
        }
        #endregion
        #region ITitleHost calls

        public bool DuplicateEnabled(ITitleEditor titleEditor) {
            return false;
        }

        /// <summary>
        /// Looks up the switcher column named after the buffer, for example "BFR3", and sets the
        /// editor's title bar to that column's CustomLongName. The title is set only when the
        /// editor's current item is an FBBinDataItem, and it becomes empty when no column matches.
        /// </summary>
        public void SetWindowTitle(ITitleEditor titleEditor) {
            if (titleEditor == null || titleEditor.CurrentPlaylistItem == null)
                return;

            var shortcutName = string.Format("BFR{0}", BufferNumber);
            string custLongName = string.Empty;
            var myColumn = Switcher.TheColumnList.GetColumnByName(shortcutName);
            if (myColumn != null) {
                custLongName = myColumn.CustomLongName;
            }

            if (titleEditor.CurrentPlaylistItem is FBBinDataItem) {
                titleEditor.TitleBarText = string.Format("{0}", custLongName);
            }
        }

        /// <summary>
        /// -1 is returned for any editor, since the buffer has no playlist position to report.
        /// </summary>
        public int GetItemIndex(ITitleEditor titleEditor) {
            return -1;
        }

        //No duplicate or movement functionality for these presets.
        public bool DuplicateTitle(ITitleEditor titleEditor) {
            return false;
        }
        public bool NextTitle(ITitleEditor titleEditor) {
            return false;
        }
        public bool PreviousTitle(ITitleEditor titleEditor) {
            return false;
        }
        public bool IsPreviousTitleAvailable(ITitleEditor titleEditor) {
            return false;
        }
        public bool IsNextTitleAvailable(ITitleEditor titleEditor) {
            return false;
        }

        public bool IsLoadAvailable(ITitleEditor titleEditor) {
            return true;
        }
        /// <summary>
        /// The editor's filename is blanked before the assign and set to this buffer's lnkxml
        /// afterwards. The editor therefore ends up editing the buffer's file, not srcFileName.
        /// </summary>
        public bool Load(ITitleEditor titleEditor, string srcFileName) {
            titleEditor.Filename = string.Empty;
            // -1 is passed because PresetAssign does not use the preset number. The true flag
            // marks the buffer selected.
            PresetAssign(-1, srcFileName, true);

            //Also assign to Shortcuts for macros
            ShortcutEventArgs args = new ShortcutEventArgs();
            // The macro broadcast describes the same assign with preset_index 0 and select true,
            // keyed by this buffer's number.
            args.SetValue("index", _bufferNumber);
            args.SetValue("preset_index", 0);
            args.SetValue("filename", srcFileName);
            args.SetValue("select", true);
            Shortcuts.GetShortcuts().SendShortcutToMacro("framebuffer_preset_assign", args);

            // The editor is bound to the shared item instance, so edits made through shortcuts
            // change what the editor shows.
            titleEditor.CurrentPlaylistItem = _fbDataItem;
            titleEditor.TitleHost = this;

            titleEditor.Filename = _lnkXmlPath;
            SetWindowTitle(titleEditor);
            return true;
        }

        public bool IsClearAvailable(ITitleEditor titleEditor) {
            return true;
        }
        /// <summary>
        /// Empties the buffer and its folder, then rebinds the editor to the now-empty item with no
        /// filename. Only the buffer index is broadcast to macros.
        /// </summary>
        public bool Clear(ITitleEditor titleEditor) {
            ClearSelectedPreset();
            // ClearSelectedPreset has already emptied the folder, so this second pass normally
            // finds nothing to delete.
            CleanFolder();

            titleEditor.CurrentPlaylistItem = _fbDataItem;
            titleEditor.TitleHost = this;

            titleEditor.Filename = string.Empty;

            SetWindowTitle(titleEditor);

            //Also clear on Shortcuts for macros
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.SetValue("index", _bufferNumber);
            Shortcuts.GetShortcuts().SendShortcutToMacro("framebuffer_clear",args);
            return true;
        }
        /// <summary>
        /// Returns false when nothing is assigned. Otherwise it returns PageUtilities.Export's
        /// result for the lnkxml, the destination and this buffer's presets folder.
        /// </summary>
        public bool ExportTitle(ITitleEditor titleEditor, string destFileName) {
            if (_fbDataItem == null || string.IsNullOrWhiteSpace(_fbDataItem.Filename))
                return false;

            // Current edits are written to the lnkxml first, so the export copies the latest state
            // rather than whatever was last saved.
            WriteLnkXmlFromPreset();

            if(string.IsNullOrEmpty(_lnkXmlPath)) {
                var filename = string.Format("BUFFER {0}.lnkxml", BufferNumber);
                _lnkXmlPath = System.IO.Path.Combine(_watchFolder, filename);
            }
            // Unlike the constructor's version, this presets path ends with a separator before it
            // is passed to Export.
            var sessionPresetsPath = SessionHandler.GetSessionHandler().GetDirectory() + @"presets\" + ShortcutsPrefix + @"\";

            return PageUtilities.Export(_lnkXmlPath, destFileName, sessionPresetsPath);
        }
        #endregion  
        #region Custom Render Control

        public bool HasCustonControl() {
            return true;
        }

        /// <summary>
        /// The editor's custom area is bound to the model's Positioning. With no model assigned the
        /// grid is left untouched.
        /// </summary>
        public void AttachCustomControl(ITitleEditor titleEditor, Grid parentGrid) {
            if (Model == null)
                return;            
            parentGrid.DataContext = Model.Positioning;
        }
        #endregion

        #region Title batch endpoints

        public event EventHandler UpdatePreviewRequest;

        /// <summary>
        /// Raised after a data preset is selected, so a subscriber can re-render the preview from
        /// the edited data element.
        /// </summary>
        public void TriggerUpdatePreview() {
            if (UpdatePreviewRequest != null)
                UpdatePreviewRequest(this, EventArgs.Empty);
        }
        public event EventHandler UpdateEditorRequest;
        public void TriggerUpdateEditor() {
            if (UpdateEditorRequest != null)
                    UpdateEditorRequest(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs on the model's dispatcher and blocks until done. The editor's item is nulled first
        /// so that the rebind below counts as a change and the editor reloads the whole data model.
        /// </summary>
        public void UpdateEditor(ITitleEditor titleEditor) {
            if (titleEditor == null)
                return;

            Model.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => {
                //This wipes and reloads the entire datamodel, rather than specific values.
                titleEditor.CurrentPlaylistItem = null;

                titleEditor.Filename = string.Empty;
                // When the editor's title bar text equals this literal, the editor is left with no
                // item and no filename.
                if (!string.Equals(titleEditor.TitleBarText, "QwertyZxcvb")) {
                    titleEditor.CurrentPlaylistItem = _fbDataItem;
                    titleEditor.TitleHost = this;

                    titleEditor.Filename = _lnkXmlPath;
                }
                SetWindowTitle(titleEditor);
            }));
        }
        #endregion

        #region Transaction and Batch editing

        /// <summary>
        /// Two global names are shared by every buffer, and OnFBShortcutTrigger filters them by
        /// index. The per-buffer names carry this buffer's number and route to OnTitleShortcut. If
        /// no shortcuts instance exists, nothing is attached and the buffer reacts to no shortcuts.
        /// </summary>
        void AttachToShortcuts()
        {
            if (Shortcuts.GetShortcuts() == null)
                return;

            Shortcuts.GetShortcuts().AttachToShortcut("framebuffer_preset_assign", OnFBShortcutTrigger);
            Shortcuts.GetShortcuts().AttachToShortcut("framebuffer_clear", OnFBShortcutTrigger);

            Shortcuts.GetShortcuts().AttachToShortcut(string.Format("bfr{0}_title_set_line_property", BufferNumber), OnTitleShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut(string.Format("bfr{0}_title_set_image_property", BufferNumber), OnTitleShortcut);

            Shortcuts.GetShortcuts().AttachToShortcut(string.Format("bfr{0}_title_begin_edit", BufferNumber), OnTitleShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut(string.Format("bfr{0}_title_end_edit", BufferNumber), OnTitleShortcut);

            Shortcuts.GetShortcuts().AttachToShortcut(string.Format("bfr{0}_title_save_png", BufferNumber), OnTitleShortcut);

            Shortcuts.GetShortcuts().AttachToShortcut(string.Format("bfr{0}_title_store_data_preset", BufferNumber), OnTitleShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut(string.Format("bfr{0}_title_clear_data_preset", BufferNumber), OnTitleShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut(string.Format("bfr{0}_title_rename_data_preset", BufferNumber), OnTitleShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut(string.Format("bfr{0}_title_select_data_preset", BufferNumber), OnTitleShortcut);
        }


        /// <summary>
        /// Handles assign and clear for any buffer number and ignores those addressed to other
        /// buffers. The casts expect "index" as an int, "filename" as a string and "select" as a
        /// bool; other types throw.
        /// </summary>
        void OnFBShortcutTrigger(object sender, ShortcutEventArgs e) {
            //Do we actually handle this number?
            var index = e.HasValue("index") ? (int)e.GetValue("index") : -1;
            // A missing index becomes -1 and is rejected. Because indexes below 1 are rejected
            // too, a buffer numbered 0 never responds here.
            if (index < 1 || index != _bufferNumber)
                return;

            //Transaction commands only.
            switch (e.ShortcutName) {
                case "framebuffer_preset_assign":
                    {
                        var srcFilename = e.HasValue("filename") ? (string)e.GetValue("filename") : string.Empty;
                        var select = e.HasValue("select") ? (bool)e.GetValue("select") : false;

                        // The assign goes through NetUtilities.InvokeIfNecessary, while the clear
                        // below runs on whichever thread raised the shortcut.
                        NetUtilities.InvokeIfNecessary(() => PresetAssign(-1, srcFilename, select));
                        break;
                    }
                case "framebuffer_clear":
                    {
                        // ClearSelectedPreset already empties the watch folder, so the following
                        // CleanFolder normally has nothing left to remove.
                        ClearSelectedPreset();
                        //Remove all of it's files
                        CleanFolder();
                        break;
                    }
            }
        }

        /// <summary>
        /// Parses the optional arguments and applies at most one line or image property edit, then
        /// at most one command. Afterwards it persists unless a batch is open. It does nothing when
        /// the item has no data element or the data element has no children.
        /// </summary>
        void OnTitleShortcut(object sender, ShortcutEventArgs e) {
            if (_fbDataItem == null || _fbDataItem.ExtraData == null)
                return;

            //Root XML
            XElement dataElm = _fbDataItem.ExtraData;
            if (dataElm == null || !dataElm.HasElements)
                return;

            //Relevant property identifiers
            var commandName = e.ShortcutName;
            var lineIndex = -1;
            var imageIndex = -1;
            var propertyName = string.Empty;
            var value = string.Empty;
            var _tag = string.Empty;
            var _layerName = string.Empty;
            var enabled = true;
            var preset = -1;
            string _name = string.Empty;

            string exporPath = string.Empty;

            //Insert (or link if identical) relevant property
            #region Parse line and image properties
            if (e.HasValue("line_number") && e.GetValue("line_number").GetType() == typeof(int))
                lineIndex = (int)e.GetValue("line_number");
            else if (e.HasValue("image_number") && e.GetValue("image_number").GetType() == typeof(int))
                imageIndex = (int) e.GetValue("image_number");
            else if (e.HasValue("layer_name") && e.GetValue("layer_name").GetType() == typeof(string) &&
                     e.HasValue("value") && e.GetValue("value").GetType() == typeof(bool)) {
                // This branch is reached only when neither line_number nor image_number is an int.
                // A bool "value" here also means the string parse below leaves value empty.
                enabled = (bool) e.GetValue("value");
                _layerName = (string) e.GetValue("layer_name");
            }
                
            if (e.HasValue("changeable_only") && e.GetValue("changeable_only").GetType() == typeof(bool))
            {
                var changeableOnly = (bool)e.GetValue("changeable_only");
            }

            if (e.HasValue("tag") && e.GetValue("tag").GetType() == typeof(string))
                _tag = (string)e.GetValue("tag");

            if (e.HasValue("name") && e.GetValue("name").GetType() == typeof(string))
                _name = (string) e.GetValue("name");
            
            if (e.HasValue("property") && e.GetValue("property").GetType() == typeof(string))
                propertyName = (string) e.GetValue("property");

            // A value of any other type is ignored, and value stays empty.
            if (e.HasValue("value") && e.GetValue("value").GetType() == typeof(string)) {
                value = (string) e.GetValue("value");
                if (value == null)
                    value = string.Empty;
            }

            if (e.HasValue("destination") && e.GetValue("destination").GetType() == typeof(string))
                exporPath = (string)e.GetValue("destination");

            // Preset numbers arrive 1-based, and each command branch decrements before indexing.
            // So preset 1 addresses slot 0, and a missing preset (-1) becomes -2 and fails every
            // range check.
            if (e.HasValue("preset") && e.GetValue("preset").GetType() == typeof(int))
                preset = (int) e.GetValue("preset");
            #endregion

            //Insert the new properties into the relevant element
            #region Layer and image property search and insert

            if (commandName.Contains("_title_set_line_property")) {
                // A tag match wins over the index. Untagged lines read as null and never equal the
                // default empty tag, so without a tag, line_number picks the element, for example
                // 2 selects the third line.
                XElement lineElm = null;
                var lineElements = dataElm.Elements("line");
                var taggedLines = dataElm.Elements("line").Where(tagElm => (string) tagElm.Attribute("tag") == _tag);
                if (taggedLines.Count() > 0)
                    lineElm = taggedLines.First();
                else if (lineIndex > -1 && lineIndex < lineElements.Count())
                    lineElm = lineElements.ElementAt(lineIndex);

                if (lineElm != null) {
                    // Property names are matched case-insensitively. Unknown names fall through
                    // this chain without changing anything.
                    if (string.Compare(propertyName, "text", true) == 0) {
                        lineElm.SetAttributeValue("text", value);
                        //For now we hack this into the tooltip so we can see what's tracking where
                        if (lineElm == lineElements.ElementAt(0)) {
                            string textTest = value;
                            if (textTest.Contains("\r\n") || textTest.Contains("\n")) {
                                foreach (var str in textTest.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None)) {
                                    if (!string.IsNullOrEmpty(str)) {
                                        textTest = str;
                                        break;
                                    }
                                }
                            }
                            if (textTest.Length > 20) {
                                textTest = textTest.Substring(0, 20);
                            }
                            _fbDataItem.ToolTipText = textTest;
                        }

                    } else if (string.Compare(propertyName, "fontsize", true) == 0) {
                        var tempFontSize = 0.0;
                        if (FixedConvert.ToDoubleTry(value, out tempFontSize)) {
                            lineElm.SetAttributeValue("font_size", tempFontSize);
                        }
                    } else if (string.Compare(propertyName, "fontfamily", true) == 0) {
                        lineElm.SetAttributeValue("font_family", value);
                    } else if (string.Compare(propertyName, "fontweight", true) == 0) {
                        // This flag and the three below are strict two-way switches: any value
                        // other than the expected word, including an empty one, writes false.
                        if (string.Compare(value, "bold", true) == 0) {
                            lineElm.SetAttributeValue("bold", true);
                        } else {
                            lineElm.SetAttributeValue("bold", false);
                        }
                    } else if (string.Compare(propertyName, "fontstyle", true) == 0) {
                        if (string.Compare(value, "italic", true) == 0) {
                            lineElm.SetAttributeValue("italic", true);
                        } else {
                            lineElm.SetAttributeValue("italic", false);
                        }
                    } else if (string.Compare(propertyName, "fontunderline", true) == 0) {
                        if (string.Compare(value, "true", true) == 0) {
                            lineElm.SetAttributeValue("underline", true);
                        } else {
                            lineElm.SetAttributeValue("underline", false);
                        }
                    } else if (string.Compare(propertyName, "allcaps", true) == 0) {
                        if (string.Compare(value, "true", true) == 0) {
                            lineElm.SetAttributeValue("all_caps", true);
                        } else {
                            lineElm.SetAttributeValue("all_caps", false);
                        }
                    } else if (string.Compare(propertyName, "width", true) == 0) {
                        var tempWid = 0.0;
                        if (FixedConvert.ToDoubleTry(value, out tempWid)) {
                            lineElm.SetAttributeValue("width", tempWid);
                        }
                    }

                    // This is a separate if-chain from the one above. It handles line_fit, offsets
                    // and leading, and unrecognised line_fit values leave the attribute unchanged.
                    if (string.Compare(propertyName, "line_fit", true) == 0) {
                        if (string.Compare(value, "none", true) == 0) {
                            lineElm.SetAttributeValue("line_fit", "none");
                        } else if (string.Compare(value, "crop", true) == 0) {
                            lineElm.SetAttributeValue("line_fit", "crop");
                        } else if (string.Compare(value, "resize", true) == 0) {
                            lineElm.SetAttributeValue("line_fit", "resize");
                        }
                    } else if (string.Compare(propertyName, "xoffset", true) == 0) {
                        //xoffset is additive
                        var offset = 0.0;
                        // Offsets accumulate. With an existing xoffset of "10" and a value of
                        // "-2.5", the result is 7.5. A missing or unparsable existing value counts
                        // as 0, and an unparsable incoming value changes nothing.
                        if (lineElm.Attribute("xoffset") != null &&
                            !FixedConvert.ToDoubleTry(lineElm.Attribute("xoffset").Value, out offset)) {
                            offset = 0.0;
                        }

                        var tempOffset = 0.0;
                        if (FixedConvert.ToDoubleTry(value, out tempOffset)) {
                            offset += tempOffset;
                            lineElm.SetAttributeValue("xoffset", offset);
                        }
                    } else if (string.Compare(propertyName, "yoffset", true) == 0) {
                        //yoffset is additive
                        var offset = 0.0;
                        if (lineElm.Attribute("yoffset") != null &&
                            !FixedConvert.ToDoubleTry(lineElm.Attribute("yoffset").Value, out offset)) {
                            offset = 0.0;
                        }

                        var tempOffset = 0.0;
                        if (FixedConvert.ToDoubleTry(value, out tempOffset)) {
                            offset += tempOffset;
                            lineElm.SetAttributeValue("yoffset", offset);
                        }
                    } else if (string.Compare(propertyName, "leading", true) == 0) {
                        // Leading, unlike the offsets, replaces the stored value.
                        var tempLead = 0.0;
                        if (FixedConvert.ToDoubleTry(value, out tempLead)) {
                            lineElm.SetAttributeValue("leading", tempLead);
                        }
                    }
                }
            } else if (commandName.Contains("_title_set_image_property")) {
                // Images are found the same way as lines: a tag match first, otherwise the
                // image_number position.
                XElement imageElm = null;
                var imageElements = dataElm.Elements("image");
                var taggedImages = dataElm.Elements("image").Where(tagElm => (string) tagElm.Attribute("tag") == _tag);
                if (taggedImages.Count() > 0)
                    imageElm = taggedImages.First();
                else if (imageIndex > -1 && imageIndex < imageElements.Count())
                    imageElm = imageElements.ElementAt(imageIndex);
                if (imageElm != null) {
                    if (string.Compare(propertyName, "fillfilename", true) == 0) {
                        imageElm.SetAttributeValue("filename", value);
                    } else if (string.Compare(propertyName, "imagestretch", true) == 0) {
                        // Maps fill to stretch, uniform to fit and uniformtofill to crop. Any
                        // other value leaves fill_mode unchanged.
                        if (string.Compare(value, "fill", true) == 0) {
                            imageElm.SetAttributeValue("fill_mode", "stretch");
                        } else if (string.Compare(value, "uniform", true) == 0) {
                            imageElm.SetAttributeValue("fill_mode", "fit");
                        } else if (string.Compare(value, "uniformtofill", true) == 0) {
                            imageElm.SetAttributeValue("fill_mode", "crop");
                        }
                    } else if (string.Compare(propertyName, "isclickable", true) == 0) {
                        // Unlike the line flags, clickable changes only for the exact words true
                        // or false, ignoring case.
                        if (string.Compare(value, "true", true) == 0) {
                            imageElm.SetAttributeValue("clickable", true);
                        } else if (string.Compare(value, "false", true) == 0) {
                            imageElm.SetAttributeValue("clickable", false);
                        }
                    }
                }
            }
            #endregion

            #region Command event search and insert

            //Separated for readability
            //Commands in order of anticipated relevancy
            //Line & Image Edits - see above
            if (commandName.Contains("_title_save_png")) {
                // Renders the current title at 1920x1080 to the destination and reports failure or
                // a missing destination through a notice. This check matches case-sensitively,
                // while the branches below lowercase the command name first.
                if (!string.IsNullOrEmpty(exporPath)) {
                    // The rendered document carries the filename and the data element but no
                    // preset attribute.
                    var myXml = new XElement("lnkxml", new XAttribute("filename", _fbDataItem.Filename ?? string.Empty));
                    if (_fbDataItem.ExtraData != null)
                        myXml.Add(_fbDataItem.ExtraData);
                    if (!PageEditor.RenderPng(myXml.ToString(), exporPath, 1920, 1080)) {
                        NotificationSystem.Instance.AddMessage("Title failed to save png.");
                    }
                } else {
                    NotificationSystem.Instance.AddMessage("Title save png: missing destination filename.");
                }
            } else if (commandName.ToLower().Contains("_title_begin_edit")) {
                // A second begin-edit while batching does not nest. It saves and queues a
                // thumbnail, closes the batch and returns early, so the shared persist step at the
                // end is bypassed here.
                if (_isBatching) {
                    NotificationSystem.Instance.AddMessage("Title batch edit: nesting detected.");
                    WriteLnkXmlFromPreset();
                    BinThumbnailGenerator.Instance.Add(_fbDataItem);
                    _isBatching = false;
                    return;
                }
                // From here until end-edit, the trailing persist step is skipped for every
                // command.
                _isBatching = true;
            } else if (commandName.ToLower().Contains("_title_end_edit")) {
                // Clearing the flag lets the persist step at the end of this call write the
                // batched edits once.
                _isBatching = false;
            } else if (commandName.ToLower().Contains("_title_set_layer_enabled")) {
                // The last LayerStates entry acts as the live state. Visibility changes only with
                // more than 16 entries, and only on the first layer whose name matches.
                if (_fbDataItem.LayerStates != null &&
                    _fbDataItem.LayerStates.Count > NUM_LAYERPRESETS) {
                    var cgState = _fbDataItem.LayerStates.Last();
                    if (cgState != null && cgState.Layers != null && cgState.Layers.Count() > 0) {
                        IEnumerable<CgLayer> layers = cgState.Layers.Where(namedGroup => namedGroup.Name == _layerName);
                        if (layers != null && layers.Count() > 0) {
                            layers.First().IsVisible = enabled;
                        } else {
                            NotificationSystem.Instance.AddMessage(string.Format("Title set layer enabled: can't find layer {0}", _layerName));
                        }
                    } else {
                        NotificationSystem.Instance.AddMessage(string.Format("Title set layer enabled: can't find preset {0}", preset));
                    }
                }
            } else if (commandName.ToLower().Contains("_title_store_anim_preset")) {
                // Copies the live (last) layer state into the chosen slot, layer by layer via the
                // CgLayer copy constructor, and applies the alias when a name is given.
                preset--;

                if (_fbDataItem.LayerStates != null && _fbDataItem.LayerStates.Count > 0
                    && preset >= 0 && preset < _fbDataItem.LayerStates.Count()) {
                    // The source is always the last entry, so storing into the last slot copies it
                    // onto itself after clearing its own layers.
                    var source = _fbDataItem.LayerStates.Last();
                    var dest  = _fbDataItem.LayerStates[preset];
                    dest.Layers.Clear();
                    for(int i=0; i<source.Layers.Count; i++) {
                        var curLayer = source.Layers[i];
                        dest.Layers.Add(new CgLayer(curLayer));
                    }
                    if (!string.IsNullOrEmpty(_name)) {  
                        dest.Alias = _name;
                    }
                    dest.HasClear = true;

                    //Also store a preview image while we're here, because waiting for it to generate whenever
                    //the user selects it is a drag
                    try {
                        // Failure to create the thumbnail directory is ignored. The render below
                        // then decides whether a thumbnail is queued.
                        var thumbPath = System.IO.Path.GetDirectoryName(dest.ThumbnailFile);
                        if (!System.IO.Directory.Exists(thumbPath))
                            System.IO.Directory.CreateDirectory(thumbPath);
                    } catch {
                    }
                    
                    var myXml = new XElement("lnkxml", new XAttribute("filename", _fbDataItem.Filename ?? string.Empty));
                    if (_fbDataItem.ExtraData != null)
                        myXml.Add(_fbDataItem.ExtraData);
                    // The 160x90 preview is queued for the bin only when the render succeeds.
                    if(PageEditor.RenderPng(myXml.ToString(), dest.ThumbnailFile, 160, 90)) {
                        BinThumbnailGenerator.Instance.Add(dest);
                    }
                }
            } else if (commandName.ToLower().Contains("_title_select_anim_preset")) {
                // Copies the reverse way of the store branch, from the chosen slot into the live
                // last entry, then asks for a preview refresh.
                preset--;

                if (_fbDataItem.LayerStates != null && _fbDataItem.LayerStates.Count > 0
                    && preset >= 0 && preset < _fbDataItem.LayerStates.Count()) {
                    // Each layer is copied with new CgLayer, so later changes to the live state do
                    // not alter the stored slot.
                    var source = _fbDataItem.LayerStates[preset];
                    var dest = _fbDataItem.LayerStates.Last();
                    dest.Layers.Clear();
                    for (int i = 0; i < source.Layers.Count; i++) {
                        var curLayer = source.Layers[i];
                        dest.Layers.Add(new CgLayer(curLayer));
                    }
                    TriggerUpdatePreview();
                }
            } else if (commandName.ToLower().Contains("_title_clear_anim_preset")) {
                // When a name is given, the first layer state whose Alias matches replaces the
                // numeric preset.
                preset--;

                //Convert alias to preset ID if required
                if (!string.IsNullOrEmpty(_name)) {
                    // The loop bound is the data-preset count while the index goes into
                    // LayerStates.
                    for (int i = 0; i < _fbDataItem.DataPresets.Count(); i++) {
                        if (_fbDataItem.LayerStates[i].Alias == _name) {
                            preset = i;
                            break;
                        }
                    }
                }

                // Only the matched or numbered slot is cleared. The number of layer states is
                // unchanged.
                if (_fbDataItem.LayerStates != null && _fbDataItem.LayerStates.Count > 0
                    && preset >= 0 && preset < _fbDataItem.LayerStates.Count()) { 
                    _fbDataItem.LayerStates[preset].Clear();
                }
            } else if (commandName.ToLower().Contains("_title_rename_anim_preset")) {
                // Renaming requires both a valid slot and a non-empty name.
                preset--;

                if (_fbDataItem.LayerStates != null && _fbDataItem.LayerStates.Count > 0
                    && preset >= 0 && preset < _fbDataItem.LayerStates.Count() && !string.IsNullOrEmpty(_name)) {
                    _fbDataItem.LayerStates[preset].Alias = _name;
                }
            } else if (commandName.ToLower().Contains("_title_store_data_preset")) {
                // Snapshots every line's text and every image's filename, in document order, into
                // the chosen data preset.
                preset--;
                //Fill data nodes up to the full preset count
                while (_fbDataItem.DataPresets.Count < NUM_DATA_PRESETS) {
                    // Padding keeps numbering continuous: with 3 presets present, slots numbered 4
                    // through 16 are added.
                    var tempIndex = _fbDataItem.DataPresets.Count + 1;
                    _fbDataItem.DataPresets.Add(new CgData(ShortcutsPrefix, tempIndex));
                }

                // Padding runs even when the preset number turns out to be out of range.
                if (preset >= 0 && preset < _fbDataItem.DataPresets.Count) {

                    _fbDataItem.DataPresets[preset].TextData.Clear();
                    _fbDataItem.DataPresets[preset].ImageData.Clear();

                    // A line without a text attribute, or an image without a filename, stores an
                    // empty string, so positions stay aligned with the elements for the select
                    // command's count check.
                    IEnumerable<XElement> lineElements = dataElm.Elements("line");
                    if (lineElements != null) {
                        foreach (var tempElement in lineElements) {
                            string tempString = string.Empty;
                            if (tempElement.Attribute("text") != null) {
                                tempString = tempElement.Attribute("text").Value;
                            }
                            _fbDataItem.DataPresets[preset].TextData.Add(tempString);
                        }
                    }
                    IEnumerable<XElement> imageElements = dataElm.Elements("image");
                    if (imageElements != null) {
                        foreach (var tempElement in imageElements) {
                            string tempString = string.Empty;
                            if (tempElement.Attribute("filename") != null) {
                                tempString = tempElement.Attribute("filename").Value;
                            }
                            _fbDataItem.DataPresets[preset].ImageData.Add(tempString);
                        }
                    }
                    // The name is chosen in order: the given name, then the existing name, then
                    // the first non-blank stored text, then the stem of the first non-blank image
                    // path, then "Unnamed".
                    if (!string.IsNullOrWhiteSpace(_name )) {
                        _fbDataItem.DataPresets[preset].Name = _name;
                    }
                    else if (!string.IsNullOrEmpty(_fbDataItem.DataPresets[preset].Name)) {
                        _name = _fbDataItem.DataPresets[preset].Name;
                    }
                    else {
                        // For example, stored texts "", "Weather Update" with no given or existing
                        // name produce the name "Weather Update".
                        foreach (var line in _fbDataItem.DataPresets[preset].TextData) {
                        if (!string.IsNullOrWhiteSpace(line)) {
                                _name = line;
                            break;
                        }
                    }
                        if (string.IsNullOrWhiteSpace(_name)) {
                            foreach (var image in _fbDataItem.DataPresets[preset].ImageData) {
                            if ( !string.IsNullOrWhiteSpace( image))
                            {
                                    _name = Path.GetFileNameWithoutExtension(image);
                                break;
                            }
                        }
                        }
                        if (string.IsNullOrWhiteSpace(_name)) {
                            _name = "Unnamed";
                        }
                    }

                    // Longer names go through Truncate(20) before being stored, so even an
                    // explicitly given name can be shortened here.
                    if (_name.Length > 20) {
                        _name = _name.Truncate( 20);
                    }
                    _fbDataItem.DataPresets[preset].Name = _name;
                }
            } else if (commandName.ToLower().Contains("_title_select_data_preset")) {
                // Writes a stored preset back into the data element. Text is applied only when the
                // stored count equals the number of lines, and images only when their counts
                // match, independently of each other.
                preset--;

                if (_fbDataItem.DataPresets != null && _fbDataItem.DataPresets.Count > 0
                    && preset >= 0 && preset < _fbDataItem.DataPresets.Count()) {
                    var dp = _fbDataItem.DataPresets[preset];

                    var lineElements = dataElm.Elements("line");
                    // For example, a preset holding 3 texts against a title that now has 4 lines
                    // leaves every line unchanged, while matching image data is still applied.
                    if (dp.TextData.Count == lineElements.Count()) {
                        for (int i = 0; i < dp.TextData.Count; i++) {
                            lineElements.ElementAt(i).SetAttributeValue("text", dp.TextData[i] ?? string.Empty);

                            if (i == 0) {
                                string textTest = dp.TextData[i] ?? string.Empty;
                                if (textTest.Contains("\r\n") || textTest.Contains("\n"))
                                {
                                    foreach(var str in textTest.Split( new string[] { "\r\n", "\n" }, StringSplitOptions.None))
                                    {
                                        if (!string.IsNullOrEmpty(str))
                                        {
                                            textTest = str;
                                            break;
                                        }
                                    }
                                }

                                if (textTest.Length > 20) {
                                    textTest = textTest.Substring(0, 20);
                                }
                                _fbDataItem.ToolTipText = textTest;
                            }
                        }
                    }

                    var imageElements = dataElm.Elements("image");
                    // The preview request below fires even when neither count matched and nothing
                    // changed.
                    if (dp.ImageData.Count == imageElements.Count()) {
                        for (int i = 0; i < dp.ImageData.Count; i++){
                            imageElements.ElementAt(i).SetAttributeValue("filename", dp.ImageData[i] ?? string.Empty);
                        }
                    }
                    // TriggerUpdatePreview raises UpdatePreviewRequest so subscribers can
                    // re-render from the edited data element.
                    TriggerUpdatePreview();
                }
            } else if (commandName.ToLower().Contains("_title_clear_data_preset")) {
                // Clearing keeps the slot in place with empty text, image lists and name, so the
                // preset count and the numbering of the other slots do not shift.
                preset--;

                if (_fbDataItem.DataPresets != null && _fbDataItem.DataPresets.Count > 0) {
                    //Convert alias to preset ID if required
                    if (!string.IsNullOrEmpty(_name)) {
                        // When a name is given, the first preset with that exact name overrides
                        // the numeric preset.
                        for (int i = 0; i < _fbDataItem.DataPresets.Count(); i++) {
                            if (_fbDataItem.DataPresets[i].Name == _name) {
                                preset = i;
                                break;
                            }
                        }
                    }
                    // An unmatched name with no valid number clears nothing.
                    if (preset >= 0 && preset < _fbDataItem.DataPresets.Count()) {
                        _fbDataItem.DataPresets[preset].TextData.Clear();
                        _fbDataItem.DataPresets[preset].ImageData.Clear();
                        _fbDataItem.DataPresets[preset].Name = "";
                    }
                }
            } else if (commandName.ToLower().Contains("_title_rename_data_preset")) {
                // Renaming changes only the name, and only when a name is supplied; the stored
                // text and images stay.
                preset--;

                if (_fbDataItem.DataPresets != null && _fbDataItem.DataPresets.Count > 0
                    && preset >= 0 && preset < _fbDataItem.DataPresets.Count()  && !string.IsNullOrEmpty(_name)) {
                    _fbDataItem.DataPresets[preset].Name = _name;
                }
            }
            #endregion

            // Outside a batch, every handled shortcut ends by rewriting the lnkxml and queuing a
            // thumbnail, including ones whose branch changed nothing.
            if (!_isBatching) {
                WriteLnkXmlFromPreset();
                BinThumbnailGenerator.Instance.Add(_fbDataItem);
            }
        }

        /// <summary>
        /// Does nothing without an item or a watch folder. Otherwise it persists GetCurrentXml to
        /// the buffer's lnkxml.
        /// </summary>
        private void WriteLnkXmlFromPreset() {

            if (_fbDataItem == null || string.IsNullOrEmpty(_watchFolder))
                return;
            //gotta write .lnkxml first so the tracking codes know it's time to update.
            var lnkElm = GetCurrentXml();
            if (lnkElm == null)
                return;

            // The document is saved to a temporary file and then copied over the lnkxml with
            // overwrite, rather than being saved onto the target path directly.
            var tempPath = System.IO.Path.GetTempFileName();

            // Up to three attempts are made, 10 ms apart. After the third failure the method
            // returns without any report.
            for (int i = 0; i < 3; i++) {
                try {
                    lnkElm.Save(tempPath);
                    System.IO.File.Copy(tempPath, _lnkXmlPath, true);
                    System.IO.File.Delete(tempPath);
                } catch {
                    System.Threading.Thread.Sleep(10);
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Deletes every file directly inside the watch folder, including the lnkxml, but leaves
        /// subfolders alone. All errors are swallowed.
        /// </summary>
        public void CleanFolder() {
            try {
                var watchFolder = new DirectoryInfo(_watchFolder);
                if (watchFolder.Exists) {
                    // The directory listing is taken once, so files added during the loop are not
                    // removed.
                    foreach (var file in watchFolder.GetFiles()) {
                        var filePath = System.IO.Path.Combine(_watchFolder, file.Name);
                        // Each file gets up to three delete attempts 10 ms apart, and then the
                        // loop moves on to the next file.
                        for (int i = 0; i < 3; i++) {
                            try {
                                System.IO.File.Delete(filePath);
                            } catch {
                                System.Threading.Thread.Sleep(10);
                                continue;
                            }
                            break;
                        }
                    }
                }
            } catch {
            }
        }

        /// <summary>
        /// Rebuilds the item's title data: ExtraData becomes the source data element, and
        /// DataPresets are parsed from its data_presets children. The list is then padded to 16
        /// slots, so a title always ends up with at least 16 data presets.
        /// </summary>
        private static void LoadPresetData(XElement srcDataElm, string shortcutsPrefix, FBBinDataItem dataItem) {
            if (dataItem.ExtraData == null) {
                dataItem.ExtraData = new XElement("data");
            } else {
                // RemoveAll empties the existing element in place, so any other holder of that
                // same element also sees it emptied, even though it is replaced just below.
                dataItem.ExtraData.RemoveAll();
            }

            // The collections are cleared through NetUtilities.InvokeIfNecessary, while the
            // refilling below runs on the caller's thread.
            NetUtilities.InvokeIfNecessary(() => {
            dataItem.LayerStates.Clear();
            dataItem.DataPresets.Clear();
            });

            if (srcDataElm != null) {
                // The source element is used directly, not copied, so it keeps its parent and
                // later shortcut edits change it in place.
                dataItem.ExtraData = srcDataElm;

                var dataPresetsElm = srcDataElm.Element("data_presets");
                if (dataPresetsElm != null) {
                    // Presets are numbered from 1 in document order. For example, two data_preset
                    // elements become CgData 1 and 2, and padding then adds 3 to 16.
                    int i = 1;
                    foreach (var dataPresetElm in dataPresetsElm.Elements("data_preset")) {
                        //Prepare datapreset from current dataNode
                        CgData tempData = new CgData(shortcutsPrefix, i);
                        i++;
                        //Probably not necessary to grab as they're writing the name to the text strings
                        if (dataPresetElm.Attribute("name") != null && 
                            !string.IsNullOrEmpty(dataPresetElm.Attribute("name").Value)) {
                            tempData.Name = dataPresetElm.Attribute("name").Value;
                        }

                        // The name falls back to the first non-empty text. If the first text
                        // element is empty, the name becomes "Unnamed" and later texts no longer
                        // replace it.
                        foreach( var textPresetElm in dataPresetElm.Elements("text") ) {
                            var tempString =  string.Empty;
                            if (textPresetElm.Attribute("text") != null &&
                                !string.IsNullOrEmpty(textPresetElm.Attribute("text").Value)) {
                                    tempString = textPresetElm.Attribute("text").Value;
                                    if (string.IsNullOrEmpty(tempData.Name)) {
                                    tempData.Name = tempString;
                                }
                            } 
                            if( string.IsNullOrEmpty( tempData.Name)){
                                tempData.Name = "Unnamed";
                            }

                            tempData.TextData.Add(tempString);
                        }
                            // Empty filenames are kept as empty strings, so image positions match
                            // the title's image elements.
                            foreach (var imagePresetElm in dataPresetElm.Elements("image")) {
                            var tempString = string.Empty;
                            if (imagePresetElm.Attribute("filename") != null &&
                                !string.IsNullOrEmpty(imagePresetElm.Attribute("filename").Value)) {
                                tempString = imagePresetElm.Attribute("filename").Value;
                            }
                            tempData.ImageData.Add(tempString);
                        }

                        dataItem.DataPresets.Add(tempData);
                    }
                }
            } else {
                dataItem.ExtraData = new XElement("data"); 
            }

            // This literal 16 matches NUM_DATA_PRESETS, which the store command pads to.
            while (dataItem.DataPresets.Count < 16) {
                var tempIndex = dataItem.DataPresets.Count + 1;
                dataItem.DataPresets.Add(new CgData(shortcutsPrefix,tempIndex));
            }
        }
        #endregion

        /// <summary>
        /// Add a file to the watchfolder
        /// </summary>
        /// <param name="filename"></param>
        public void AddFile(string filename) {
            // An empty name empties the watch folder instead of copying anything.
            if (string.IsNullOrEmpty(filename)) {
                CleanFolder();
                return;
            }

            // Don't try to copy in .lnkxml files
            var fileType = System.IO.Path.GetExtension(filename).ToLower();
            // The match is on the lowercased extension, so .lnkxml and .cgxml2 files are never
            // copied into the folder.
            if (fileType.Contains(@"lnkxml") || fileType.Contains(@"cgxml2"))
                return;

            // Only the file name is kept, so files with the same name from different folders
            // overwrite each other here.
            var filepath = System.IO.Path.Combine(_watchFolder, System.IO.Path.GetFileName(filename));

            // A failed copy is swallowed. PresetAssign still goes on to apply and record the file.
            try {
                System.IO.File.Copy(filename, filepath, true);
            } catch {
                return;
            }
        }

        /// <summary>
        /// Stores a file in this buffer: it is copied into the watch folder, the item is filled
        /// from it as from an lnkxml naming it (a title's presets come from the file), and the
        /// lnkxml is written so the assignment is picked up again. An empty filename empties the
        /// buffer. The buffer holds one item, so the preset number is not used; select marks the
        /// buffer selected.
        /// </summary>
        public void PresetAssign(int preset, string filename, bool select) {
            // Nothing happens without an item. The preset argument is not read anywhere in this
            // method.
            if (_fbDataItem == null)
                return;

            // The copy goes into the watch folder, but the filename recorded below is still the
            // caller's original path.
            AddFile(filename);
            // The synthetic lnkxml has no data element. A title therefore reloads its lines,
            // images and presets from the file via PageUtilities.GetXMLData, discarding earlier
            // edits.
            ApplyXml(new XElement("lnkxml", new XAttribute("filename", filename ?? string.Empty)), ShortcutsPrefix, _fbDataItem);
            // Rewriting the lnkxml after the apply records the new assignment, so the constructor
            // restores it next time.
            WriteLnkXmlFromPreset();
            BinThumbnailGenerator.Instance.Add(_fbDataItem);

            // Selection is only ever turned on here; a false flag leaves IsSelected as it was.
            if (select)
                IsSelected = true;
        }

        /// <summary>
        /// Empties the folder, including the lnkxml, then clears the item and queues a thumbnail
        /// for it.
        /// </summary>
        public void ClearSelectedPreset() {
            if(_fbDataItem == null)
                return;

            // Because the lnkxml is deleted here, the next construction of this buffer starts with
            // an empty item.
            CleanFolder();

            _fbDataItem.Clear();
            // The cleared item is still queued, so the bin thumbnail is regenerated for the empty
            // buffer.
            BinThumbnailGenerator.Instance.Add(_fbDataItem);
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised synchronously on the thread that set the property.
        /// </summary>
        private void NotifyPropertyChanged(String info) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private static readonly bool _supportsPsdConversion = Access.Setting("/features/psd_conversion").Equals("true", StringComparison.OrdinalIgnoreCase) ||
                                                              Access.Setting("/features/animated_titles").Equals("true", StringComparison.OrdinalIgnoreCase);

        #region Localization
        static internal ColumnList m_ColumnList = Switcher.TheColumnList;
        #endregion
    }
}
