/*
 * Shows four crosspoint rows, each with a live preview and a button row, plus a preset dock that
 * stores the rows' selections. Once CrosspointParent is set, the previews show routed outputs from
 * that model and the button rows' configuration requests go to it. Any change to the Crosspoints
 * collection maps each preview to its row's index. Presets are saved and loaded as one XML element
 * with attributes keyed by row index, plus a numbered PNG thumbnail. Previews are attached to the
 * video service only while the control is loaded and has a non-zero size.
 */
using Framework.Debug;
using FrameWork.Win32Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Components.UI.Services.Interfaces.Services;
using Components.UI.VideoControls;
using Components.UI.Config;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.VideoControls.PresetDock;
using FrameWork.Data.RemoteSource;
using Framework.UI;
using System.Xml.Linq;
using System.IO;
using Framework.UI.Types;
using Components.UI.Switcher.Interfaces;
using Framework.UI.Video;
using FrameWork.Win32Utilities.Tcp;

namespace Components.UI.Switcher {
    /// <summary>
    /// Interaction logic for CrosspointPane.xaml
    /// </summary>
    public partial class CrosspointPane : UserControl {
        #region Members

        #region Dependency Properties
        /// <summary>
        /// Pane tint, which is red unless set.
        /// </summary>
        public System.Windows.Media.Brush CpPaneColor {
            get { return (System.Windows.Media.Brush)GetValue(CpPaneColorProperty); }
            set { SetValue(CpPaneColorProperty, value); }
        }
        public static readonly DependencyProperty CpPaneColorProperty = DependencyProperty.Register( "CpPaneColor", typeof(System.Windows.Media.Brush),  typeof(CrosspointPane), new PropertyMetadata(System.Windows.Media.Brushes.Red));

        public static DependencyProperty CpRowStartProperty = DependencyProperty.Register("CpRowStart", typeof(int), typeof(CrosspointPane));
        public int CpRowStart {
            get { return (int)GetValue(CpRowStartProperty); }
            set { SetValue(CpRowStartProperty, value); }
        }

        /// <summary>
        /// Defaults to 3, which no bank button selects: the buttons choose 0 to 2, and
        /// CpSwitchBanks only toggles between 0 and 1. The change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty CpCurrentBankProperty = DependencyProperty.Register("CpCurrentBank", typeof(int), typeof(CrosspointPane),new PropertyMetadata(3, CpCurrentBankChanged));
        public int CpCurrentBank {
            get { return (int)GetValue(CpCurrentBankProperty); }
            set { SetValue(CpCurrentBankProperty, value); }
        }
        private static void CpCurrentBankChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Replacing the collection moves the change handler to the new one. The previews are
        /// remapped only when the new collection next changes.
        /// </summary>
        public ObservableCollection<CrosspointRowModel> Crosspoints {
            get { return _Crosspoints; }
            set {
                if (_Crosspoints != null) _Crosspoints.CollectionChanged -= OnCrosspointsCollectionChanged;
                _Crosspoints = value;
                if (_Crosspoints != null) _Crosspoints.CollectionChanged += OnCrosspointsCollectionChanged;
            }
        }
        /// <summary>
        /// Four null slots, one for each preview; the collection handler skips nulls.
        /// </summary>
        private ObservableCollection<CrosspointRowModel> _Crosspoints = new ObservableCollection<CrosspointRowModel>() { null, null, null, null };

        private List<string> cpList = new List<string>();

        private List<string> cpRows = new List<string>();

        public CrosspointModel CrosspointParent {
            get { return _CrosspointParent; }
            // Each preview switches to routed-output video and takes its sources from the model.
            // Setting null leaves the previews as they were.
            set {
                _CrosspointParent = value;
                if (_CrosspointParent != null) {
                    for (int i = 0; i < _Previews.Count; ++i) {
                        _Previews[i].VideoType = OpenGLPreview.VideoSourceRoutedOutput;
                        _Previews[i].Crosspoints = CrosspointParent;
                    }
                }
            }
        }
        private CrosspointModel _CrosspointParent;

        /// <summary>
        /// Replaced in the constructor by the four named previews from the markup.
        /// </summary>
        private List<OpenGLPreview> _Previews = new List<OpenGLPreview>() {  null, null, null, null };

        public MemPresetDockModel MemPresetDockModel {
            get { return _MemPresetDockModel; }
            set { _MemPresetDockModel = value; }
        }
        private MemPresetDockModel _MemPresetDockModel;

        private bool _Loaded;
        private bool _Initialized;
        #endregion

        #region Construction
        /// <summary>
        /// The lambdas read CrosspointParent only when a request arrives, so it must be set before
        /// any row control raises one.
        /// </summary>
        public CrosspointPane() {
            InitializeComponent();

            _Previews = new List<OpenGLPreview>() { Preview01, Preview02, Preview03, Preview04 };

            // Subscribed here because the initial collection comes from the field initializer, not
            // from the setter.
            Crosspoints.CollectionChanged += OnCrosspointsCollectionChanged;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            List<CrosspointButtonRow> rowControls = new List<CrosspointButtonRow>() { CPRowControl1, CPRowControl2, CPRowControl3, CPRowControl4 };
            foreach (var rowControl in rowControls) {
                rowControl.RequestConfig += (object sender, ColumnEventArgs args) => { CrosspointParent.ProcessRequestConfig(sender, args); };
                rowControl.RequestOutputConfig += (object sender, EventArgs args) => { CrosspointParent.ProcessRequestOutputConfig(sender, args); };
            }
        }
        /// <summary>
        /// Loaded can fire more than once. The preset dock is built only the first time, keyed on
        /// the lower-cased control name, so Name "Left" gives "crosspoints_left".
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) {
            if (_Initialized == false) {
                MemPresetDockModel = new MemPresetDockModel("crosspoints_" + this.Name.ToLower(), "", 9, null);
                this.Preset_Dock.Model = MemPresetDockModel;

                MemPresetDockModel.MemPresetSaveRequest += OnMemPresetSave;
                MemPresetDockModel.MemPresetLoadRequest += OnMemPresetLoad;
                MemPresetDockModel.MemPresetRequestDefault += OnMemPresetDefault;
                MemPresetDockModel.MemPresetImportFinished += OnMemPresetImportFinished;

                _Initialized = true;
            }

            _Loaded = true;
            HandleOnVisibleChanged();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e) {
            _Loaded = false;
            HandleOnVisibleChanged();
        }

        /// <summary>
        /// The dock animation runs only while the pointer is over the slide-out and is cleared
        /// otherwise.
        /// </summary>
        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (PresetDock_Slideout.IsMouseOver)
            {
                Preset_Dock.OnPresetBinMouseMove(sender, e);
            }
            else
            {
                Preset_Dock.ClearDockAnim();
            }
        }

        public void OnMouseLeave(object sender, MouseEventArgs e)
        {
            Preset_Dock.ClearDockAnim();
        }

        /// <summary>
        /// Without a video service nothing changes. Otherwise each preview is attached while the
        /// pane is loaded and the preview has a non-zero size, and removed in every other case.
        /// </summary>
        protected void HandleOnVisibleChanged() {
            ITCHDLiveService videoService = ServiceResolver.ResolveService<ITCHDLiveService>();
            if (videoService == null) return;

            for (int i = 0; i < _Previews.Count; ++i) {
                if (_Loaded && _Previews[i].ActualHeight > 0 && _Previews[i].ActualWidth > 0) {
                    videoService.AttachPreviewToOpenGL(_Previews[i]);
                    if (_Previews[i].VideoSource != null && _Previews[i].VideoSource.WindowSettings != null) {
                        _Previews[i].VideoSource.WindowSettings.HasRolloverGear = false;
                    }
                }
                else {
                    videoService.RemovePreviewFromOpenGL(_Previews[i]);
                }
            }
        }

        /// <summary>
        /// Preview i shows the Index of row i. Empty slots and rows past the fourth are skipped.
        /// </summary>
        protected void OnCrosspointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            for (int i = 0; i < Crosspoints.Count; ++i) {
                if (i < _Previews.Count && _Previews[i] != null && Crosspoints[i] != null) {
                    _Previews[i].Input = Crosspoints[i].Index;
                }
            }
        }

        #endregion

        #region
        /// <summary>
        /// Stores the current selections. A thumbnail is drawn only if none exists yet, labelled
        /// with the one-based preset number.
        /// </summary>
        private void OnMemPresetSave(object sender, MemPresetEventArgs e) {
            MemPreset preset = e.MemPreset;

            e.MemPreset.SaveXmlToPreset(Serialize(false));

            if (!File.Exists(preset.SavedThumbFilename)) {
                WriteThumbnail(preset.Index + 1, preset.SavedThumbFilename);
                preset.RefreshThumbnail();
            }
        }

        /// <summary>
        /// Every row named in the XML goes through the Selection setter, so routing, shortcut state
        /// and macros follow the load.
        /// </summary>
        private void OnMemPresetLoad(object sender, MemPresetEventArgs e) {
            MemPreset preset = e.MemPreset;

            Deserialize(e.MemPreset.LoadXmlFromPreset());
        }

        /// <summary>
        /// Same as saving, but records each row's default selection instead of its current one.
        /// </summary>
        private void OnMemPresetDefault(object sender, MemPresetEventArgs e) {
            MemPreset preset = e.MemPreset;

            e.MemPreset.SaveXmlToPreset(Serialize(true));

            if (!File.Exists(preset.SavedThumbFilename)) {
                WriteThumbnail(preset.Index + 1, preset.SavedThumbFilename);
                preset.RefreshThumbnail();
            }
        }

        /// <summary>
        /// Copies imported attributes onto this pane's rows in string order, so "crosspoint_row_10"
        /// comes before "crosspoint_row_2". The k-th attribute is stored under the Index of this
        /// pane's k-th row, and attributes past the row count are counted but dropped. Any
        /// exception stops the copy and keeps what was already copied. With no matching attributes
        /// the preset is cleared; otherwise its thumbnail is always redrawn.
        /// </summary>
        private void OnMemPresetImportFinished(object sender, MemPresetEventArgs e) {
            MemPreset memPreset = e.MemPreset;
            XElement xml = memPreset.LoadXmlFromPreset();

            XElement newRows = new XElement(string.Format("crosspoints_{0}", this.Name.ToLower()));

            int numberToLoad = 0;
            try {
                foreach (var attr in xml.Attributes().Where((attr) => { return attr.Name.LocalName.StartsWith("crosspoint_row"); }).OrderBy((attr) => { return attr.Name.LocalName; })) {
                    if (Crosspoints.Count > numberToLoad) {
                        newRows.SetAttributeValue(string.Format("crosspoint_row_{0}", Crosspoints[numberToLoad].Index), attr.Value);
                    }
                    numberToLoad++;
                }
            }
            catch (Exception) {
            }

            if (numberToLoad == 0) {
                memPreset.Clear();
                return;
            }

            memPreset.SaveXmlToPreset(newRows);
            WriteThumbnail(memPreset.Index + 1, memPreset.SavedThumbFilename);
            memPreset.RefreshThumbnail();
        }

        /// <summary>
        /// Writes one attribute per row, e.g. row Index 2 becomes crosspoint_row_2.
        /// SetAttributeValue with null removes the attribute, so rows with no selection are left
        /// out.
        /// </summary>
        public XElement Serialize(bool serializeDefaults = false) {
            XElement xml = new XElement(string.Format("crosspoints_{0}", this.Name.ToLower()));
            foreach (var crosspoint in Crosspoints) {
                xml.SetAttributeValue(string.Format("crosspoint_row_{0}", crosspoint.Index), serializeDefaults ? crosspoint.DefaultSelection : crosspoint.Selection);
            }

            return xml;
        }

        /// <summary>
        /// Rows without a matching attribute keep their current selection.
        /// </summary>
        public void Deserialize(XElement xmlToLoad) {
            foreach (var crosspoint in Crosspoints) {
                var resolve_attr = xmlToLoad.Attribute(string.Format("crosspoint_row_{0}", crosspoint.Index));
                if (resolve_attr != null) {
                    crosspoint.Selection = resolve_attr.Value;
                }
            }
        }

        /// <summary>
        /// Draws a 320 by 180 PNG filled with a solid colour, with the number centred in 96-point
        /// Verdana, and creates the folder first if it is missing.
        /// </summary>
        private void WriteThumbnail(int index, string thumbPath) {
            int width = 320;
            int height = 180;
            int labelSize = 96;
            using (Bitmap bmp = new Bitmap(width, height)) {
                using (Graphics g = Graphics.FromImage(bmp)) {
                    using (SolidBrush sb_bg = new SolidBrush( System.Drawing.Color.FromArgb(56, 92, 127))) {
                        g.FillRectangle(sb_bg, 0, 0, width, height);
                    }

                    StringFormat format = new StringFormat();
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Center;

                    g.DrawString(index.ToString(),
                        new System.Drawing.Font(new System.Drawing.FontFamily("Verdana"), labelSize),
                        new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(29, 31, 31)),
                        new RectangleF(0, 0, width, height),
                        format);
                }

                string dir = Path.GetDirectoryName(thumbPath);
                if (Directory.Exists(dir) == false) {
                    Directory.CreateDirectory(dir);
                }
                bmp.Save(thumbPath, ImageFormat.Png);
            }
        }
        /// <summary>
        /// Maps the bank buttons by name to banks 0 to 2; any other sender leaves the bank
        /// unchanged. The press is marked handled in every case.
        /// </summary>
        private void CpBank_PreviewDown(object sender, MouseButtonEventArgs e)
        {
            OnyxToggleButton cpSender = (OnyxToggleButton)sender;
            if (cpSender.Name == "CpBank1")
            {
                CpCurrentBank = 0;
            }
            else if (cpSender.Name == "CpBank2")
            {
                CpCurrentBank = 1;
            }
            else if (cpSender.Name == "CpBank3")
            {
                CpCurrentBank = 2;
            }
            e.Handled = true;
        }
        #endregion
        /// <summary>
        /// Toggles between banks 0 and 1; a bank of 2 or the default 3 stays unchanged.
        /// </summary>
        public void CpSwitchBanks()
        {
            if (CpCurrentBank == 0)
            {
                CpCurrentBank = 1;
            }
            else if (CpCurrentBank == 1)
            {
                CpCurrentBank = 0;
            }
        }
    }
}
