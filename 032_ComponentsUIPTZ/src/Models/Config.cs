/*
 * Keeps the PTZ camera list in step with the switcher's camera input columns, tracks program and
 * preview tally per camera, and manages which camera is selected. The static constructor loads the
 * config, sizes it to the columns and publishes it as Singleton before tally updates are hooked
 * up. Camera selection is mirrored both ways through the "ptzs_delegate_flags" state as a
 * one-bit-per-camera mask. When FollowPreview is on, the preview row can also select a camera.
 * Tally and preset changes rebuild a "ptz_presets" XML page on a debounced background task.
 */
using Components.UI.PTZ.Constants;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces.Constants;
using Commands = Components.UI.PTZ.Constants.Commands;
using FrameWork.Versions.CLR;
using Framework.UI;
using Framework.UI.Video;
using Framework.UI.Video.DataLink;
using Framework.UI.Video.Switcher.Thumbnail;
using Framework.UI.Video.WebServer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Components.UI.PTZ.Models
{
    /// <summary>
    /// The static constructor creates the instance stored in Singleton, and the static helpers
    /// GetCamera and UpdateXmlPage work through that instance.
    /// </summary>
    public class Config : RootViewModel<FrameWork.Data.PTZ.config.Builder>
    {
        private ObservableCollection<Protocol> _protocols;
        private ObservableCollection<Camera> _cameras;
        private bool _followPreview;
        public const int NUM_PRESET_PAGES = 1;
        public const int NUM_PRESETS_PER_PAGE = 16;
        private DataLinkStateData _dataLink;
        private static SettingsUI switcherSettings = new SettingsUI("Switcher.settings_ui");
        /// <summary>
        /// A value of -1 means no camera is selected; SelectedCamera returns null for this and for
        /// any index outside the list.
        /// </summary>
        private int _cameraIndex = -1;
        private PageDictionary _PageDictionary;
        /// <summary>
        /// These debounce flags are only read or written under the lock: _xml_page_wait records
        /// that a rebuild was requested, and _xml_page_thread is true while a rebuild task is
        /// pending.
        /// </summary>
        private object _xml_page_lock = new object();
        private bool _xml_page_wait = false;
        private bool _xml_page_thread = false;
        public static bool SupportsVirtualPTZ { get; private set; }
        public static Column[] InputColumns { get; private set; }
        public static Config Singleton { get; private set; }

        static Config()
        {
            // Union drops columns that appear in more than one list, and sorting by ColumnIndex
            // makes camera i correspond to InputColumns[i].
            InputColumns = ColumnList.GetColumnList(ColumnType.CAM)
                .Union(ColumnList.GetColumnList(ColumnType.VCAM))
                .Union(ColumnList.GetColumnList(ColumnType.AUTO))
                .OrderBy(x => x.ColumnIndex).ToArray();
            var cols = InputColumns.Length;
            
            var currentconfig = new Config("PTZ.config");
            using (new ChangeBlock(currentconfig))
            {
                for (var i = 0; i < cols; i++)
                {
                    // A shorter saved list is padded with default cameras. The second check keeps
                    // the index in range even if no item was added.
                    if (currentconfig.Cameras.Count <= i)
                        currentconfig.AddDefaultItemToList("Cameras");
                    if (currentconfig.Cameras.Count > i)
                        currentconfig.Cameras[i].InputIndex = i;
                }

                // Surplus cameras are removed from the end. For example, with 10 saved cameras and
                // 8 columns, index 8 is removed twice.
                while (currentconfig.Cameras.Count > cols)
                {
                    currentconfig.RemoveFromList(cols, "Cameras");
                }

                // Tally flags are cleared here and worked out again by the UpdateTally call at the
                // end of the constructor.
                foreach (var cam in currentconfig.Cameras)
                {
                    cam.IsEnabled = true;
                    cam.TallyPreview = false;
                    cam.TallyProgram = false;
                    cam.Column = InputColumns[cam.Index];
                }
            }

            // Singleton must be set before subscribing, because UpdateTallyStatic dereferences it.
            Singleton = currentconfig;

            switcherSettings.DataChanged += UpdateTallyStatic;
            currentconfig.UpdateTally();
        }

        private static void UpdateTallyStatic(object sender, EventArgs e)
        {
            Singleton.UpdateTally();
        }

        /// <summary>
        /// Updates the cached program and preview source indices from the switcher's video sources,
        /// then sets each camera's tally flags from them.
        /// </summary>
        internal void UpdateTally()
        {
            // The previous values are kept so that the XML page is rebuilt only when the program
            // or preview source actually changes.
            var prev_program = _tallyProgramSourceIndex;
            var prev_preview = _tallyPreviewSourceIndex;

            if (switcherSettings == null || switcherSettings.VideoSources == null)
                return;

            // The cached index is checked against the list size and for a null source or tally
            // before it is used; the search loop below also skips null entries.
            if (!_tallyProgramSourceIndex.HasValue
                || _tallyProgramSourceIndex.Value >= switcherSettings.VideoSources.Count
                || switcherSettings.VideoSources[_tallyProgramSourceIndex.Value] == null
                || switcherSettings.VideoSources[_tallyProgramSourceIndex.Value].Tally == null
                || !switcherSettings.VideoSources[_tallyProgramSourceIndex.Value].Tally.IsOnProgram)
            {
                // When the cached index is stale, the lowest-numbered source on program wins.
                _tallyProgramSourceIndex = null;
                for (int i = 0; i < switcherSettings.VideoSources.Count; i++)
                {
                    if (switcherSettings.VideoSources[i] == null) continue;
                    if (switcherSettings.VideoSources[i].Tally == null) continue;
                    if (switcherSettings.VideoSources[i].Tally.IsOnProgram)
                    {
                        _tallyProgramSourceIndex = i;
                        break;
                    }
                }
            }
            if (!_tallyPreviewSourceIndex.HasValue
                || _tallyPreviewSourceIndex.Value >= switcherSettings.VideoSources.Count
                || switcherSettings.VideoSources[_tallyPreviewSourceIndex.Value] == null
                || switcherSettings.VideoSources[_tallyPreviewSourceIndex.Value].Tally == null
                || !switcherSettings.VideoSources[_tallyPreviewSourceIndex.Value].Tally.IsOnPreview)
            {
                _tallyPreviewSourceIndex = null;
                for (var i = 0; i < switcherSettings.VideoSources.Count; i++)
                {
                    if (switcherSettings.VideoSources[i] == null) continue;
                    if (switcherSettings.VideoSources[i].Tally == null) continue;
                    if (switcherSettings.VideoSources[i].Tally.IsOnPreview)
                    {
                        _tallyPreviewSourceIndex = i;
                        break;
                    }
                }
            }

            // A camera's flags are set by comparing the video-source index with its column's
            // SwitcherInputNumber. For example, program source 3 turns on TallyProgram for the
            // camera whose column has input number 3. Cameras whose column has no input number
            // keep their old flags.
            foreach (var c in Cameras)
            {
                if (c.InputIndex >= 0 && c.InputIndex < InputColumns.Length)
                {
                    var col = InputColumns[c.InputIndex];
                    if (col.SwitcherInputNumber.HasValue)
                    {
                        c.TallyProgram = (_tallyProgramSourceIndex == col.SwitcherInputNumber.Value);
                        c.TallyPreview = (_tallyPreviewSourceIndex == col.SwitcherInputNumber.Value);
                    }
                }
            }

            if (prev_program != _tallyProgramSourceIndex || prev_preview != _tallyPreviewSourceIndex)
                UpdateXmlPage();
        }

        /// <summary>
        /// These caches are static, so they are shared by every Config instance.
        /// </summary>
        private static int? _tallyProgramSourceIndex;
        private static int? _tallyPreviewSourceIndex;

        public Config(string fc4name)
            :base(fc4name)
        {
            // Virtual PTZ support is read only outside the designer, and is true only when the
            // setting is exactly "true".
            if (!DesignerProperties.GetIsInDesignMode(this))
                SupportsVirtualPTZ = !string.IsNullOrEmpty(Access.Setting("/features/virtual_ptz")) && (Access.Setting("/features/virtual_ptz") == "true");

            Shortcuts.Shortcuts.GetShortcuts().AttachToStateChange("main_b_row_named_input", PreviewRowChanged);
            Shortcuts.Shortcuts.GetShortcuts().AttachToStateChange("ptzs_delegate_flags", DelegateChanged);
        }

        public override void Init()
        {
            base.Init();

            // A shortcut with no value toggles FollowPreview; any other value is converted to a
            // bool, and conversion errors are ignored.
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(Commands.FollowPreview, (s, e) =>
            {
                try
                {
                    if (e.Value == null)
                        FollowPreview = !FollowPreview;
                    else
                        FollowPreview = Convert.ToBoolean(e.Value);
                }
                catch
                {
                }
            });
        }

        [VmBinding("ProtocolsList")]
        public ObservableCollection<Protocol> Protocols
        {
            get { return _protocols; }
            set
            {
                if (value == _protocols) return;
                _protocols = value;
                NotifyPropertyChanged("Protocols");
            }
        }

        [VmBinding("CamerasList")]
        public ObservableCollection<Camera> Cameras
        {
            get { return _cameras; }
            set
            {
                if (value == _cameras) return;
                _cameras = value;
                NotifyPropertyChanged("Cameras");
            }
        }

        [VmBinding]
        public int CameraIndex
        {
            get { return _cameraIndex; }
            set
            {
                // The old camera is deselected before the index changes and the new one is
                // selected after it, so at most one camera here is marked selected.
                if (value == _cameraIndex) return;
                if (SelectedCamera != null)
                    SelectedCamera.IsSelected = false;

                _cameraIndex = value;

                if (SelectedCamera != null)
                    SelectedCamera.IsSelected = true;

                NotifyPropertyChanged("CameraIndex");
                NotifyPropertyChanged("SelectedCamera");

                // The selection is published as a single-bit mask, so index 2 gives 4. Index -1
                // gives 0.5, which Convert.ToInt64 rounds to 0.
                Shortcuts.Shortcuts.GetShortcuts().SetState("ptzs_delegate_flags", Convert.ToInt64(Math.Pow(2, value)));
            }
        }
        public Camera SelectedCamera
        {
            get
            {
                if (_cameraIndex >= 0 && _cameraIndex < Cameras.Count)
                    return Cameras[_cameraIndex];
                return null;
            }
        }

        [VmBinding]
        public bool FollowPreview
        {
            get { return _followPreview; }
            set
            {
                if (value == _followPreview) return;
                _followPreview = value;
                Shortcuts.Shortcuts.GetShortcuts().SetState(Commands.FollowPreview, value);
                Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(Commands.FollowPreview, value);
                NotifyPropertyChanged("FollowPreview");
            }
        }

        /// <summary>
        /// When FollowPreview is on, a preview value such as "Input3" (any case) selects the first
        /// enabled camera with InputIndex 2, because input numbers are one-based. The camera's bit
        /// is then triggered on the delegate shortcut.
        /// </summary>
        private void PreviewRowChanged(object sender, FeedbackEventArgs fb)
        {
            if (!FollowPreview || Cameras.Count < 1)
                return;

            string value = null;
            try
            {
                value = (string)fb.Value;
            }
            catch
            {
                return;
            }
            if (value == null)
                return;

            if (!value.StartsWith("input", StringComparison.OrdinalIgnoreCase))
                return;
                
            int inputNumber;
            if (!int.TryParse(value.Remove(0, "input".Length), out inputNumber))
                return;

            for (int i = 0 ; i < Cameras.Count ; i++)
            {
                if (Cameras[i].IsEnabled && Cameras[i].InputIndex == inputNumber-1)
                {
                    CameraIndex = i;
                    Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("ptzs_delegate_flags", Convert.ToInt64(Math.Pow(2, i)));
                    break;
                }
            }
        }

        /// <summary>
        /// Decodes the delegate mask into a selection. The highest set bit below the camera count
        /// wins: 5 (bits 0 and 2) selects index 2, and 0 selects -1. Negative or unconvertible
        /// values are ignored.
        /// </summary>
        private void DelegateChanged(object sender, FeedbackEventArgs fb)
        {
            int val = -1;
            try
            {
                val = Convert.ToInt32(fb.Value);
            }
            catch
            {
                return;
            }
            if (val < 0)
                return;

            var i = -1;
            for (var p = 0; p < Cameras.Count; p++)
            {
                if (((int)Math.Pow(2, p) & val) > 0) i = p;
            }
            CameraIndex = i;
        }

        internal DataLinkStateData DataLinkStateData
        {
            // The data-link state object is created on first access.
            get { return _dataLink ?? (_dataLink = new DataLinkStateData()); }
        }

        /// <summary>
        /// Returns the position of the column in InputColumns, which is also the camera index, or
        /// null when the column is absent.
        /// </summary>
        public static int? GetCameraIndex(Column col)
        {
            for (int i = 0; i < InputColumns.Length; i++)
            {
                if (col == InputColumns[i])
                    return i;
            }
            return null;
        }
        public static Camera GetCamera(Column col)
        {
            var index = GetCameraIndex(col);
            // Comparisons with a null index are false, so an unknown column returns null without
            // touching Value.
            if ((index >= 0) && (index < Singleton.Cameras.Count))
                return Singleton.Cameras[index.Value];
            return null;
        }

        public PageDictionary PageDictionary
        {
            get { return _PageDictionary; }
            // Setting a non-null dictionary publishes the page right away.
            set
            {
                _PageDictionary = value;
                if (value == null)
                    return;
                UpdateXmlPage();
            }
        }


        /// <summary>
        /// Every call sets the wait flag. If a task is already pending, the call returns and that
        /// task absorbs the request. The task sleeps in 20 ms steps until one step passes with no
        /// new request, then builds the page. The thread flag is cleared before building, so a
        /// request during the build starts a fresh task.
        /// </summary>
        private void UpdateXmlPageInternal()
        {
            if (PageDictionary == null)
                return;

            lock (_xml_page_lock)
            {
                _xml_page_wait = true;
                if (_xml_page_thread)
                    return;
                _xml_page_thread = true;
            }

            Task.Run(() =>
            {
                bool wait;
                do
                {
                    wait = false;
                    lock (_xml_page_lock)
                    {
                        wait = _xml_page_wait;
                        _xml_page_wait = false;
                    }
                    if (wait)
                        Thread.Sleep(20);
                }
                while (wait);

                lock (_xml_page_lock)
                    _xml_page_thread = false;

                // Each camera becomes an input element with its index. The column attributes are
                // left out when Column is null, because null content is skipped.
                PageDictionary.UpdatePage("ptz_presets", new XElement("inputs",
                    from camera in Cameras
                    select new XElement("input",
                        new XAttribute("index", camera.Index),
                        camera.Column != null ? new XAttribute("column_index", camera.Column.ColumnIndex) : null,
                        camera.Column != null ? new XAttribute("column_id", camera.Column.Id) : null,
                        camera.GetXmlPage())).ToString());
            });
        }

        /// <summary>
        /// Other classes call this entry point; it does nothing until Singleton has been assigned.
        /// </summary>
        internal static void UpdateXmlPage()
        {
            if (Singleton == null) return;
            Singleton.UpdateXmlPageInternal();
        }
    }
}
