/*
 * Hosts a WPF editor for a project made of a background image (optionally masked), up to four
 * video layers and eight view presets, and draws a live pan and zoom preview of it. Edits either
 * change the PreviewScale and PreviewOffset dependency properties or set m_newMove, and a 30 ms
 * DispatcherTimer redraws the preview bitmap when a redraw is pending. UpdateSettings copies
 * control values into fields and raises _settingsUpdated. A background thread, CubeMapThread, then
 * takes a snapshot of those fields, loads the image into a native cube map state and sends it to
 * HolosetPreview at rising resolutions. While _loading is true, UpdateSettings does nothing, so
 * bulk control changes cause at most one update. Projects are saved as XML with a PNG thumbnail,
 * read back by Open, and exported by Compile on a worker task.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.LiveSetControls;
using Components.UI.Styles;
using Components.UI.VideoControls;
using Components.UI.WindowedControls;
using Components.UI.FileBrowsers;
using Components.UI.Holoset.Models;
using FrameWork.Versions.Base.CLR;
using FrameWork.RemoteSource.IdentifySources.CLR;
using Framework.UI;
using Framework.UI.Localization;
using System.Xml;
using System.Threading.Tasks;

#endregion

namespace Components.UI.Holoset
{
    /// <summary>
    ///     Interaction logic for HolosetEditorControl.xaml
    /// </summary>

    public partial class HolosetEditorControl : UserControl
    {
        public const string VSE_PRODUCT = "VSE";
        public const string REGISTRATION_URL = "http://register.vendor.example/register.aspx?ProductID={0}&VersionId={1}&ToasterId={2}";
        public const string UPDATE_URL_USA = "http://support.vendor.example/updates/updates.aspx?p={0}&v={1}&s=1&l={2}";
        public const string UPDATE_URL_MULTISTANDARD = "http://support.vendor.example/updates/updates.aspx?p={0}&v={1}&s=2&l={2}";
        public const string PRODUCTID_VSE = "47";
        public const string REGISTRATION_VERSION_VSE = "67";
        public const string UPDATE_VERSION_VSE = "1";
        public const string UPDATE_LEVEL_VSE = "2";
        /// <summary>
        /// Guards Compile so that an export requested while another is running is ignored. The
        /// worker task clears it after HolosetPreview.Compile returns.
        /// </summary>
        private bool exportinprogress = false;
        private const string XML_OUT_ADDR = "vseprogress:command";
        /// <summary>
        /// Screen cursor position, in Windows Forms coordinates, taken when a drag starts. It is
        /// passed to the pan and zoom drag helper as the reference point for each move.
        /// </summary>
        private System.Drawing.Point m_cursorPosition;
        /// <summary>
        /// The button that started the current preview drag, or null when no drag is active. Mouse
        /// down and mouse up compare against it, so a second button can neither start a new drag
        /// nor end the current one.
        /// </summary>
        private MouseButton? m_mouseDown;
        /// <summary>
        /// Dirty flag. Edits set it; Save, CreateNewProject and Open clear it. OnClosing,
        /// OnFileRender and OnCreateInstaller read it to decide whether to offer a save.
        /// </summary>
        private bool projectChanged = false;
        /// <summary>
        /// Size of the output state registered as "thumbnail" in OnControlLoaded. Save renders into
        /// a bitmap of this size for the PNG written next to the project file.
        /// </summary>
        private const int ThumbnailWidth = 196;
        private const int ThumbnailHeight = 110;
        private const int HighresPreviewWidth = 960;
        private const int HighresPreviewHeight = 537;
        /// <summary>
        /// Number of preset slots. CreateNewProject builds exactly this many, and Open always fills
        /// this many, padding missing or unreadable entries with default items.
        /// </summary>
        private const int PRESETS_COUNT = 8;
        /// <summary>
        /// Host application. Most menu handlers forward to it and skip the call when it is null.
        /// Save, RequestFilename, OnCreateInstaller and the installer step of Compile use it
        /// without a null check.
        /// </summary>
        public IVSE_app ParentApp { get; set; }

        HolosetPreview _holosetPreview;
        public HolosetPreview HolosetPreview { get { return _holosetPreview; } set { _holosetPreview = value; } }

        /// <summary>
        /// Set while LoadRecentFiles fills the file browsers, so that SaveRecentFile and
        /// RemoveRecentFile return without touching the user data during that time.
        /// </summary>
        bool _lockRecentFilesChanges = false;

        /// <summary>
        /// While true, UpdateSettings returns at once. It is set around construction, project
        /// creation and loading, and around programmatic control writes, so that a batch of control
        /// changes applies settings only once, at the end.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Full-size preview bitmap created in OnControlLoaded. The timer and mouse-up handlers
        /// redraw into it and put it back as the image source if something else has replaced that
        /// source.
        /// </summary>
        private WriteableBitmap m_previewBitmapSource;
        /// <summary>
        /// Starting folder for the standalone save dialog. It is read from the
        /// "last_project_directory" user attribute on load and written back after a save location
        /// is chosen.
        /// </summary>
        private string _lastProjecDir;
        private string _fileName;
        /// <summary>
        /// Background and mask file names as last applied by UpdateSettings. CubeMapThread reads
        /// them, Save writes them to the project, and Background_Image_Mask_FileChanged restores
        /// them when a chosen file does not exist.
        /// </summary>
        private string _backgroundImageFileName;
        private string _backgroundAlphaImageFileName;
        /// <summary>
        /// Horizontal and vertical field of view, in degrees, sent to SetCubeMapImage. _y_fov comes
        /// from CalculateVFov, either derived from _x_fov or taken from the slider.
        /// </summary>
        private double _x_fov;
        private double _y_fov;
        /// <summary>
        /// Camera mode from cameraModeCombobox. Value 0 uses the tangent formula in CalculateVFov
        /// and is passed to SetCubeMapImage as true; any other value uses the linear formula. The
        /// grid background always forces mode 1.
        /// </summary>
        private int _cameraMode;

        /// <summary>
        /// Items source of CameraPresetCombo. CreateNewProject clears it under
        /// _lockSettingsPresetChange so the selection change caused by clearing does not apply a
        /// preset.
        /// </summary>
        private readonly ObservableCollection<SettingsModel> _settingsPresets;
        private bool _lockSettingsPresetChange;

        /// <summary>
        /// Fixed-interval redraw timer, together with the time of the last preview render and the
        /// pending-redraw flag. Property changes, drags, wheel steps, layer edits and the cube map
        /// thread set m_newMove; PreviewTimerHandler consumes it.
        /// </summary>
        DispatcherTimer m_previewTimer;
        DateTime m_lastRender;
        bool m_newMove = false;

        /// <summary>
        /// Popup window that CloseBrowser closes on unload if it is still active.
        /// </summary>
        private Window m_BrowserPopup;

        public HolosetEditorControl()
        {
            // _loading stays true during InitializeComponent so that value events raised while the
            // XAML builds the controls do not run UpdateSettings.
            _loading = true;
            InitializeComponent();
            // Both browsers share one set of handlers. Each handler tells them apart by comparing
            // the sender with backgroundImageBrowser.
            foreach (var combo in new[] { backgroundImageBrowser, Mask_combo })
            {
                combo.FileChanged += Background_Image_Mask_FileChanged;
                combo.RecentFileChanged += Background_Mask_Image_RecentFileChanged;
                combo.RecentFileRemoved += Background_Mask_Image_RecentFileRemoved;
            }
            _loading = false;
            // The user handler is initialised here so that LoadRecentFiles and the
            // last-project-directory lookup in OnControlLoaded can read user data.
            UserHandler.GetUserHandler().InitUserHandler();
            _settingsPresets = new ObservableCollection<SettingsModel>();
        }

        /// <summary>
        /// Current view as a point. X is pan and Y is tilt, as Compile reads them, and
        /// LayerModelChanged treats both as radians. The getter returns the effective value, which
        /// may be in the middle of an animation.
        /// </summary>
        public Point PreviewOffset
        {
            get
            {
                return new Point((double)GetValue(PreviewOffsetXProperty), (double)GetValue(PreviewOffsetYProperty));
            }
            // Starts a zero-length animation instead of calling SetValue. A HoldEnd animation
            // overrides the local value in WPF, so a plain SetValue would stay hidden behind an
            // earlier preset animation; replacing the animation is what makes the new value take
            // effect.
            set
            {
                BeginAnimation(PreviewOffsetXProperty, CreateAnimation(value.X, 0));
                BeginAnimation(PreviewOffsetYProperty, CreateAnimation(value.Y, 0));
            }
        }

        /// <summary>
        /// Zoom of the preview. It is set through a zero-length animation for the same reason as
        /// PreviewOffset, so it also replaces any running preset animation.
        /// </summary>
        public double PreviewScale
        {
            get
            {
                return (double)GetValue(PreviewScaleProperty);
            }
            set
            {
                BeginAnimation(PreviewScaleProperty, CreateAnimation(value, 0));
            }
        }

        /// <summary>
        /// All three properties share DP_PositionChanged. Every change, including each animation
        /// frame, therefore flags a redraw and refreshes _lastPreviewUpdate, which keeps
        /// IsAnimating on.
        /// </summary>
        public static DependencyProperty PreviewOffsetXProperty = DependencyProperty.Register("PreviewOffsetX", typeof(double), typeof(HolosetEditorControl), new PropertyMetadata(DP_PositionChanged));
        public static DependencyProperty PreviewOffsetYProperty = DependencyProperty.Register("PreviewOffsetY", typeof(double), typeof(HolosetEditorControl), new PropertyMetadata(DP_PositionChanged));
        public static DependencyProperty PreviewScaleProperty = DependencyProperty.Register("PreviewScale", typeof(double), typeof(HolosetEditorControl), new PropertyMetadata(DP_PositionChanged));

        /// <summary>
        /// Set by any layer change and cleared when the preset popup opens, so the preset
        /// thumbnails are refreshed at most once per batch of layer edits.
        /// </summary>
        bool _layersBeenUpdated;
        DateTime _lastPreviewUpdate;
        DispatcherTimer _animateTimer;
        /// <summary>
        /// Mirrors holosetCombo.IsAnimating. Turning it on starts a 10 ms timer that turns it off
        /// again once 100 ms pass without a position change. During a 2 second preset move each
        /// frame refreshes _lastPreviewUpdate, so the flag drops about 100 ms after the last frame.
        /// </summary>
        public bool IsAnimating
        {
            get { return holosetCombo.IsAnimating; }
            set
            {
                holosetCombo.IsAnimating = value;
                if (value)
                {
                    // The timer is created once and reused; later calls only restart it.
                    if (_animateTimer == null)
                    {
                        // NOTE: there is a bug with using Storyboard.Completed for the animations because the TemplatedParent seems
                        //  to have been lost by the time the code is called. This means a waste of memory and CPU but, for now I don't know
                        //  of another way to raise an event when those animations are complete.
                        _animateTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(10), DispatcherPriority.Normal, (d, e) =>
                        {
                            if ((DateTime.Now - _lastPreviewUpdate).TotalMilliseconds > 100)
                                IsAnimating = false;
                        }, this.Dispatcher);
                    }
                    _animateTimer.Start();
                }
                // When the tick sets IsAnimating to false, it reaches this line through the setter
                // and stops its own timer.
                if (!value && _animateTimer != null)
                    _animateTimer.Stop();
            }
        }

        public bool IsStandalone { get; set; }

        /// <summary>
        /// Setting the path also sets ProjectName and the title text. A null or empty path gives
        /// "Untitled", and a path such as C:\P\Studio.hsproj gives "Studio".
        /// </summary>
        private string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                ProjectName = string.IsNullOrEmpty(_fileName) ? "Untitled" : Path.GetFileNameWithoutExtension(_fileName);
                ProjectName_textblock.Text = this.ProjectName;
            }
        }
        /// <summary>
        /// Loaded can fire again whenever the control re-enters the visual tree, so m_initialized
        /// limits the one-time setup below to the first call.
        /// </summary>
        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            if (m_initialized)
                return;

            m_initialized = true;

			// The check-for-updates menu is shown only when the registration object reports the
			// product as registered.
			if (Registration.GetRegistrationObject().IsRegistered())
			{
				CheckUpdatesMenu.Visibility = System.Windows.Visibility.Visible;
			}
			else
			{
				CheckUpdatesMenu.Visibility = System.Windows.Visibility.Collapsed;
			}

            // Each of the four layer controls gets its own model with its index. The handler is
            // attached in code before SourceIndex is set; HolosetPreview is still null here, so
            // LayerModelChanged returns at once for that assignment.
            var layers = new VideoLayerControl[] { layer1, layer2, layer3, layer4 };
            for (var i = 0; i < layers.Length; i++)
            {
                var model = new VideoLayerModel(i);
                model.Changed += LayerModelChanged; // NOTE: this can't be changed in the XAML. If it is then the first time a property is set, the event is thrown twice!;
                layers[i].DataContext = model;
                model.SourceIndex = i;
            }

            var exeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // The preview must exist before CreateNewProject below, which calls its layer and
            // preset methods.
            HolosetPreview = new HolosetPreview();

            // The embedded grid image is copied out as 32-bit pixels, four bytes per pixel for the
            // stride. Its size becomes both the grid resolution and the starting cube map
            // resolution, so CalculateVFov has a valid aspect before any image is loaded.
            var bitmapImage = new BitmapImage(new Uri(@"pack://application:,,,/Components.UI.Holoset;component/DefaultImages/Grid.png"));
            _cubeMapResolution = _gridResolution = new System.Drawing.Size(bitmapImage.PixelWidth, bitmapImage.PixelHeight);
            var stride = bitmapImage.PixelWidth * 4;
            byte[] bitmapBytes = new byte[stride * bitmapImage.PixelHeight];
            bitmapImage.CopyPixels(bitmapBytes, stride, 0);
            // The pixel array is pinned only for the native call so the pointer stays valid while
            // the cube map state is built, and freed right after. _gridState is kept for the
            // control's lifetime.
            var pinnedHandle = GCHandle.Alloc(bitmapBytes, GCHandleType.Pinned);
            _gridState = HolosetPreview.LoadCubeMapImage(pinnedHandle.AddrOfPinnedObject(), bitmapImage.PixelWidth, bitmapImage.PixelHeight);
            pinnedHandle.Free();

            CameraPresetCombo.ItemsSource = _settingsPresets;
            // Adds a first entry labelled Grid with a null value; an empty background selection is
            // what CubeMapThread renders with the grid cube map.
            backgroundImageBrowser.InsertMenuItem(0, "Grid", null);
            Mask_combo.InsertMenuItem(0, "Empty", null);
            // Runs before the preview bitmap exists. The image source is still not a
            // WriteableBitmap, so the redraw inside CreateNewProject returns without drawing.
            CreateNewProject();

            // Clearing the combo's preview and assigning it again after the output states exist
            // makes the combo pick up the new outputs.
            holosetCombo.HolosetPreview = null; //reset, force update
            const double HOLOSET_DEFAULT_ASPECT = 16d / 9d;
            // Fits the largest 16:9 rectangle into the larger of the two render sizes. With
            // 1000×500 available, the height 1000/16×9 = 562 is too tall, so the size becomes
            // 888×500.
            int maxWidth = (int)Math.Max(Viewbox_grid.RenderSize.Width, holosetPreviewImage.RenderSize.Width);
            int maxHeight = (int)Math.Max(Viewbox_grid.RenderSize.Height, holosetPreviewImage.RenderSize.Height);
            int previewWidth = maxWidth;
            int previewHeight = (int)(maxWidth / HOLOSET_DEFAULT_ASPECT);
            if (previewHeight > maxHeight)
            {
                previewWidth = (int)(maxHeight * HOLOSET_DEFAULT_ASPECT);
                previewHeight = maxHeight;
            }
            holosetPreviewImage.Width = previewWidth;
            holosetPreviewImage.Height = previewHeight;
            // These names must match what other code requests: "preview" in UpdateHolosetPreview
            // and "thumbnail" in Save.
            HolosetPreview.AddOutputState("thumbnail", ThumbnailWidth, ThumbnailHeight);
            HolosetPreview.AddOutputState("preview", previewWidth, previewHeight);

            holosetCombo.HolosetPreview = HolosetPreview;
            holosetCombo.IsHoloset = true;

            // The bitmap uses the same size as the "preview" output state, in BGRA at 96 dpi.
            holosetPreviewImage.Source = m_previewBitmapSource = new WriteableBitmap(previewWidth, previewHeight, 96, 96, PixelFormats.Bgra32, null);
            UpdateHolosetPreview(0, new Point(0, 0));
            ((VideoLayerModel)layer1.DataContext).Enabled = true;



            // About 33 ticks per second; each tick redraws only if a move is pending or the idle
            // condition in PreviewTimerHandler holds.
            m_previewTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(30), DispatcherPriority.Normal, PreviewTimerHandler, this.Dispatcher);
            m_previewTimer.Start();
            _lastProjecDir = UserHandler.GetUserHandler().GetAttribute("last_project_directory", "holoset_app");

            LoadRecentFiles();

            // The minimize button is shown only when the editor runs as its own application.
            if (IsStandalone)
            {
                Minimize_Button.Visibility = Visibility.Visible;
            }

            // A background thread, so it does not keep the process alive; it loops for the
            // control's lifetime and polls for new settings.
            new System.Threading.Thread(CubeMapThread) { IsBackground = true, Priority = System.Threading.ThreadPriority.AboveNormal, Name = "progressive cube map setter" }.Start();
        }

        /// <summary>
        /// A change to the animation time replays the move to the selected preset using the new
        /// duration.
        /// </summary>
        private void AnimateZoomSpeedSlider_TimeChanged(object sender, TimeDisplayChangedEventArgs e)
        {
            MoveToSelectedPreset();
        }

        /// <summary>
        /// With a move pending, redraws at once. The fourth argument only decides, inverted,
        /// whether the camera mode is updated, so passing true skips that step during motion. After
        /// 500 ms without a render it redraws fully, but only when the image source has been
        /// replaced, and then puts m_previewBitmapSource back.
        /// </summary>
        void PreviewTimerHandler(object sender, EventArgs e)
        {
            if (m_newMove)
            {
                m_newMove = false;
                UpdateHolosetPreview(PreviewScale, PreviewOffset, m_previewBitmapSource, true);
                m_lastRender = System.DateTime.Now;
            }
            else if ((DateTime.Now - m_lastRender).TotalMilliseconds > 500)
            {
                if (holosetPreviewImage.Source != m_previewBitmapSource)
                {
                    UpdateHolosetPreview(PreviewScale, PreviewOffset, m_previewBitmapSource, false);
                    holosetPreviewImage.Source = m_previewBitmapSource;
                    m_lastRender = System.DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Sets both view properties through zero-length animations and flags a redraw for the next
        /// timer tick.
        /// </summary>
        void SetNewMove(double scale, Point offset)
        {
            PreviewScale = scale;
            PreviewOffset = offset;
            m_newMove = true;
        }

        /// <summary>
        /// Ignores presses while a drag is active. Only left or right starts one: the mouse is
        /// captured so moves outside the image still arrive, the cursor is hidden, and its screen
        /// position becomes the drag origin.
        /// </summary>
        void HolosetPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (m_mouseDown != null)
                return;

            if (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right)
            {
                m_mouseDown = e.ChangedButton;
                m_cursorPosition = System.Windows.Forms.Cursor.Position;
                holosetPreviewImage.CaptureMouse();
                System.Windows.Forms.Cursor.Hide();
                m_lastRender = System.DateTime.Now;
            }
        }

        /// <summary>
        /// Ends only the drag that the same button started. It draws once with the camera mode
        /// update and stores the final view into the selected preset, so that preset keeps the
        /// pose. Then it releases capture, shows the cursor and clears m_newMove because a frame
        /// has just been drawn.
        /// </summary>
        void HolosetPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (m_mouseDown != e.ChangedButton)
                return;

            if (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right)
            {
                m_mouseDown = null;

                UpdateHolosetPreview(PreviewScale, PreviewOffset, m_previewBitmapSource, false);

                if (holosetCombo.LiveSetsList.SelectedItem != null)
                    holosetCombo.LiveSetsList.SelectedItem.SetOffsetScale(PreviewOffset, PreviewScale);

                if (holosetPreviewImage.Source != m_previewBitmapSource)
                    holosetPreviewImage.Source = m_previewBitmapSource;

                holosetPreviewImage.ReleaseMouseCapture();
                System.Windows.Forms.Cursor.Show();
                m_newMove = false;
            }
        }

        /// <summary>
        /// The properties are copied to locals because ref arguments cannot take properties. The
        /// helper changes the locals and, through the callback, writes them back, flags a redraw
        /// and marks the project as changed.
        /// </summary>
        void HolosetPreviewDragDelta(object sender, MouseEventArgs e)
        {
            var offset = PreviewOffset;
            var scale = PreviewScale;
            HolosetPanAndZoomControl.DragDelta(m_mouseDown, m_cursorPosition, HolosetPreview, ref offset, ref scale, null, null, () => { PreviewOffset = offset; PreviewScale = scale; m_newMove = true; projectChanged = true; });
        }

        /// <summary>
        /// The step grows with zoom: Delta / (30000 / (1 + 3·scale)). A 120-unit notch adds 0.004
        /// at scale 0 and 0.016 at scale 1, and the result never drops below 0.
        /// </summary>
        private void holosetPreviewImage_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            PreviewScale = Math.Max(0, PreviewScale + (e.Delta / (30000.0 / (1.0 + (PreviewScale * 3)))));
            m_newMove = true;
            projectChanged = true;
        }

        /// <summary>
        /// Shortcut that draws into the currently shown bitmap with the camera mode update
        /// included.
        /// </summary>
        void UpdateHolosetPreview(double scale, Point offset)
        {
            UpdateHolosetPreview(scale, offset, false);
        }

        void UpdateHolosetPreview(double scale, Point offset, bool lowres)
        {
            UpdateHolosetPreview(scale, offset, holosetPreviewImage.Source as WriteableBitmap, lowres);
        }

        /// <summary>
        /// Resolutions that CubeMapThread sends in this rising order, so a coarse cube map appears
        /// first and sharper ones replace it.
        /// </summary>
        static int[] CubeMapResolutions = new int[] { 512, 1024, 2048 };

        void UpdateHolosetPreview(double scale, Point offset, WriteableBitmap wb, bool lowres)
        {
            // The lowres argument is turned into updateCameraMode and then forced to false, so the
            // output named "preview" is always requested.
            bool updateCameraMode = !lowres;
            lowres = false;
            // No drawing happens until the preview and a target bitmap exist; OnControlLoaded
            // relies on this before its bitmap is created.
            if (HolosetPreview == null || wb == null)
                return;

            // Get active "output" 
            HolosetOutputState output = null;
            output = _holosetPreview.GetOutputState(lowres ? "preview_low" : "preview");
            if (output == null)
                return;

            // Update live preview
            lock (_holosetPreview)
            {
                // The same lock guards SetCubeMapImage in CubeMapThread, so a render never
                // overlaps a cube map swap.
                _holosetPreview.Update(scale, offset, output, wb, updateCameraMode);
            }
            // Animate holoset background image
            holosetCombo.Preset.ApplyAnimation(PreviewOffset, PreviewScale, 0);

            m_lastRender = System.DateTime.Now;
        }

        /// <summary>
        /// Dispatches on the change-type string, so these literals must match what VideoLayerModel
        /// raises. After any change, including one of an unknown type, it flags a redraw, a
        /// thumbnail refresh and the dirty state.
        /// </summary>
        private void LayerModelChanged(object sender, VideoLayerModel.ChangeEventArgs e)
        {
            if (this.HolosetPreview == null)
                return;

            var layerModel = (VideoLayerModel)sender;

            if (e.ChangeType == "Enabled")
            {
                // NOTE: this is a hack - The HolosetPanAndZoomPreview updates the layer transforms. If nothing is happening with it (EG. IsAnimating == false || HolosetOffsetDragDelta(...) == false)
                //      then the transforms are not set. The layer code should be changed so updating the transform vars also sets the shader component transform.
                if (layerModel.Enabled && layerModel.IsFirstSetup)
                {
                    layerModel.RotationX = PreviewOffset.Y * 180 / Math.PI;
                    layerModel.RotationY = PreviewOffset.X * 180 / Math.PI;
                    HolosetPreview.SetVideoLayerPosition(layerModel.LayerIndex, (float)layerModel.Scale / 100d, -(float)layerModel.RotationX, -(float)layerModel.RotationY, (float)layerModel.RotationZ);
                    layerModel.IsFirstSetup = false;
                }
                HolosetPreview.SetVideoLayerEnabled(layerModel.LayerIndex, layerModel.Enabled);
            }
            if (e.ChangeType == "IsMasked")
                HolosetPreview.SetVideoLayerIsMasked(layerModel.LayerIndex, layerModel.IsMasked);
            // Both the keyed state and the source choose which embedded picture the layer shows,
            // so both reload the layer image.
            if (e.ChangeType == "IsKeyed")
                SetVideoLayerImage(layerModel.LayerIndex, layerModel.SourceIndex, layerModel.IsKeyed);
            if (e.ChangeType == "Source")
                SetVideoLayerImage(layerModel.LayerIndex, layerModel.SourceIndex, layerModel.IsKeyed);
            if (e.ChangeType == "Position")
            {
                HolosetPreview.SetVideoLayerPosition(layerModel.LayerIndex, (float)layerModel.Scale / 100d, -(float)layerModel.RotationX, -(float)layerModel.RotationY, (float)layerModel.RotationZ);
                layerModel.IsFirstSetup = false;
            }
            m_newMove = true;
            _layersBeenUpdated = true;
            projectChanged = true;
        }

        private void Background_Image_Mask_FileChanged(object sender, EventArgs e)
        {
            // check for file existance
            var filename = ((FileBrowseComboControl) sender).SelectedFile;
            // A chosen path that does not exist shows an error and puts back the last applied name
            // for the browser that raised the event. An empty selection passes this check.
            if (!string.IsNullOrEmpty(filename) && !File.Exists(filename))
            {
                var errordlg = new OKDialog
                {
                    Owner = Application.Current.MainWindow,
                    Dialog_Title =
                    {
                        Content = LocalizedString.GetStringResource("Error")
                    },
                    Dialog_Message =
                    {
                        Text = LocalizedString.GetStringResource("FileDoesNotExistEmark")
                    }
                };
                errordlg.ShowDialog();
                if (sender == backgroundImageBrowser)
                    ((FileBrowseComboControl)sender).SelectedFile = _backgroundImageFileName;
                else
                    ((FileBrowseComboControl)sender).SelectedFile = _backgroundAlphaImageFileName;
                return;
            }

            // Clearing the background also clears the mask and disables the mask panel; any other
            // change enables it.
            if (sender == backgroundImageBrowser && string.IsNullOrEmpty(backgroundImageBrowser.SelectedFile))
            {
                Mask_combo.SelectedFile = null;
                MaskPanel.IsEnabled = false;
            }
            else
                MaskPanel.IsEnabled = true;

            // Ignore double notifications - we dont need to update the setting twice just because some other part of the filebrowsers code
            //  is doing dumb things.
            if ((sender == backgroundImageBrowser && _backgroundImageFileName == filename) ||
                (sender == Mask_combo && _backgroundAlphaImageFileName == filename))
                return;
            
            // apply and update settings
            try
            {
                // Disables the background controls and shows the loading state before handing work
                // to CubeMapThread, which re-enables them when it finishes. Any exception from
                // these steps is discarded.
                this.Background_Controls_grid.IsEnabled = false;
                loadingIndicator.Visibility = Visibility.Visible;
                if (Application.Current != null && Application.Current.MainWindow != null)
                    Application.Current.MainWindow.Cursor = Cursors.Wait;
                UpdateSettings();
                projectChanged = true;
            }
            catch { }
        }

        private void MaskInvertCheckbox_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Inversion matters only when both an image and a mask are set, which matches the
                // condition under which CubeMapThread reloads for inversion. The project is marked
                // changed either way.
                if (!string.IsNullOrEmpty(_backgroundImageFileName) && !string.IsNullOrEmpty(_backgroundAlphaImageFileName))
                    UpdateSettings();
                projectChanged = true;
            }
            catch { }
        }

        private void ApplySettings_Click(object sender, RoutedEventArgs e)
        {
            // apply and update settings
            try
            {
                UpdateSettings();
                projectChanged = true;
            }
            catch { }
        }

        private void camera_fov_slidre_FinishedEditing(object sender, TextSliderFinishedEditingEventArgs e)
        {
            // apply and update settings
            try
            {
                // Ignore when nothing changed
                if ((sender == camer_x_fov_slidre && camer_x_fov_slidre.Value == _x_fov) || (sender == camer_y_fov_slidre && camer_y_fov_slidre.Value == _y_fov))
                    return;
                UpdateSettings();
                projectChanged = true;
            }
            catch { }
        }

        /// <summary>
        /// Produces _y_fov from _x_fov and the current cube map aspect, so it must run after
        /// _cubeMapResolution matches the loaded image; CubeMapThread calls it again after each
        /// load for this reason. With auto off, the slider value is taken as is.
        /// </summary>
        private void CalculateVFov()
        {
            // Calculate Y fov nessesary. Based upon user settings
            if (y_fov_auto_checkbox.IsChecked == true)
            {
                double y;
                if (_cameraMode == 0)
                {
                    // Rectilinear case: the tangent of half the horizontal angle is spread over
                    // half the image width and scaled by half the height. For example, a 90
                    // degree field of view on a 2:1 image gives a half-width tangent of 1. Scaled
                    // by the 1:2 aspect this becomes 0.5, and the vertical field is 2 times
                    // atan(0.5), about 53 degrees.
                    y = Math.Atan(Math.Tan(_x_fov * (float)Math.PI / 180 * .5) / _cubeMapResolution.Width * 2 * _cubeMapResolution.Height * .5) * 2;
                    _y_fov = y * 180 / (float)Math.PI;
                }
                else
                {
                    var h = _x_fov * (float)Math.PI / 180 / _cubeMapResolution.Width * _cubeMapResolution.Height;
                    _y_fov = h * 180 / (float)Math.PI;
                }
            }
            else
            {
                _y_fov = camer_y_fov_slidre.Value;
            }
        }

        /// <summary>
        /// The browser is set after CreateNewProject, because that call clears the background
        /// selection.
        /// </summary>
        public void NewFromImage(string filename)
        {
            CreateNewProject();
            backgroundImageBrowser.SetItem(filename, true); //MUST occur after CreateNewProject because Create is going to clear out the browser!
            UpdateSettings();
        }

        /// <summary>
        /// Copies control values into the fields that CubeMapThread reads, recomputes the vertical
        /// angle and writes it back to the slider, then raises _settingsUpdated last. force_update
        /// is not read in this body.
        /// </summary>
        private void UpdateSettings(bool force_update = false)
        {
            if (_loading)
                return;

            _backgroundImageFileName = backgroundImageBrowser.SelectedFile;
            _backgroundAlphaImageFileName = Mask_combo.SelectedFile;
            _cameraMode = Convert.ToInt32(cameraModeCombobox.SelectedValue);

            _x_fov = camer_x_fov_slidre.Value;
            CalculateVFov();
            camer_y_fov_slidre.Value = _y_fov;
            _maskInverted = MaskInvertCheckbox.IsChecked == true;

            // Create cube map from equi rect image
            _settingsUpdated = true;
        }

        /// <summary>
        /// Files behind the cube map that is currently loaded. The "-" start value differs from any
        /// real name and from null, so the first pass always loads.
        /// </summary>
        string _cubeMapImageFile = "-";
        string _cubeMapAlphaImageFile;
        bool _settingsUpdated;
        /// <summary>
        /// The mask inversion that is requested and the one the loaded cube map was built with; the
        /// thread compares the two to decide on a reload.
        /// </summary>
        bool _maskInverted = false, _cubeMaskInverted = false;
        System.Drawing.Size _gridResolution, _cubeMapResolution;
        /// <summary>
        /// Native state of the grid cube map. CubeMapThread uses it for an empty background and
        /// never releases it.
        /// </summary>
        System.IntPtr _gridState;

        /// <summary>
        /// Polls every 50 ms for _settingsUpdated, clears it and takes a snapshot of the file
        /// names. It reloads the cube map only when a file changed, or when the inversion changed
        /// with both an image and a mask set. It then sends the map to HolosetPreview at each entry
        /// of CubeMapResolutions and ends the loading state. A new request raised meanwhile makes
        /// it skip the remaining steps and start over.
        /// </summary>
        private void CubeMapThread()
        {
            // Native state currently in use; this thread alone assigns it and releases the
            // previous one.
            IntPtr lastCubeMap = IntPtr.Zero;
            // Ends the loading state that a chosen image or mask starts, unless a newer request
            // is pending: the background controls are enabled, the loading text hidden and the
            // wait cursor cleared.
            Action loadingDone = () =>
            {
                if (!_settingsUpdated)
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        this.Background_Controls_grid.IsEnabled = true;
                        loadingIndicator.Visibility = Visibility.Hidden;
                        if (Application.Current != null && Application.Current.MainWindow != null)
                            Application.Current.MainWindow.Cursor = null;
                    });
            };

            while (true)
            {
                if (!_settingsUpdated)
                {
                    System.Threading.Thread.Sleep(50);
                    continue;
                }
                else
                    _settingsUpdated = false;

                // The names are read once per pass, so the cache below is marked with the files
                // this pass loaded, not with a newer choice made while the load ran.
                string imageFile = _backgroundImageFileName, alphaImageFile = _backgroundAlphaImageFileName;
                bool maskInverted = _maskInverted;

                // The wait cursor is set on the UI thread at the start of every pass.
                NetUtilities.InvokeIfNecessary(() => { if (Application.Current != null && Application.Current.MainWindow != null) Application.Current.MainWindow.Cursor = Cursors.Wait; });

                if (_cubeMapImageFile != imageFile ||
                    _cubeMapAlphaImageFile != alphaImageFile ||
                    (!string.IsNullOrEmpty(imageFile) && !string.IsNullOrEmpty(alphaImageFile) && _cubeMaskInverted != maskInverted))
                {
                    // The previous state is kept so it can be released only after the new one has
                    // been assigned.
                    var lastCubeMapTemp = lastCubeMap;
                    if (String.IsNullOrEmpty(imageFile))
                    {
                        // An empty background uses the grid with fixed values: 360 by 180 degrees,
                        // auto vertical angle and mode 1. The camera controls are disabled so
                        // these values cannot be changed.
                        lastCubeMap = _gridState;
                        _cubeMapResolution = _gridResolution;
                        NetUtilities.InvokeIfNecessary(() =>
                        {
                            // _loading is raised around the control writes so that they do not
                            // call UpdateSettings and queue another pass; the earlier value is
                            // then restored.
                            var setLoading = _loading;
                            _loading = true;
                            camer_x_fov_slidre.Value = _x_fov = 360;
                            camer_y_fov_slidre.Value = _y_fov = 180;
                            y_fov_auto_checkbox.IsChecked = true;
                            cameraModeCombobox.SelectedValue = "1";
                            _cameraMode = 1;
                            _loading = setLoading;
                            this.camer_x_fov_slidre.IsEnabled = this.cameraModeCombobox.IsEnabled = this.y_fov_auto_checkbox.IsEnabled = false;
                        });
                    }
                    else
                    {
                        // A missing file or a failed load leaves the cached file names unchanged,
                        // so the same settings are retried on the next UpdateSettings rather than
                        // being marked as applied. The loading state still ends, so the user can
                        // choose again.
                        if (!File.Exists(imageFile))
                        {
                            loadingDone();
                            continue;
                        }
                        // The mask path is passed only if that file exists; otherwise the image
                        // loads without a mask.
                        var state = _holosetPreview.LoadCubeMapImage(imageFile, File.Exists(alphaImageFile) ? alphaImageFile : null, maskInverted);
                        if (Equals(state, System.IntPtr.Zero))
                        {
                            loadingDone();
                            continue;
                        }
                        lastCubeMap = state;
                        // The new image size feeds CalculateVFov on the UI thread, and the derived
                        // vertical angle is shown before the camera controls are enabled again.
                        _cubeMapResolution = _holosetPreview.CubeMapSize(lastCubeMap);
                        NetUtilities.InvokeIfNecessary(() =>
                        {
                            var setLoading = _loading;
                            _loading = true;
                            CalculateVFov();
                            camer_y_fov_slidre.Value = _y_fov;
                            _loading = setLoading;
                            this.camer_x_fov_slidre.IsEnabled = this.cameraModeCombobox.IsEnabled = this.y_fov_auto_checkbox.IsEnabled = true;
                        });
                    }

                    // Releases the replaced state unless there was none or it is the shared grid
                    // state.
                    if (lastCubeMapTemp != default(IntPtr) && lastCubeMapTemp != _gridState)
                        _holosetPreview.ReleaseCubeMapState(lastCubeMapTemp);
                }
                // Also reached when nothing was reloaded, for example after a field-of-view change
                // alone; the existing map is then simply sent again with the new angles.
                _cubeMapImageFile = imageFile;
                _cubeMapAlphaImageFile = alphaImageFile;
                _cubeMaskInverted = maskInverted;

                if (lastCubeMap != IntPtr.Zero)
                {
                    if (!_settingsUpdated)
                    {
                        // Each resolution step checks for a newer request and holds the preview
                        // lock while it runs. It then flags a redraw, so the timer shows each
                        // refinement as it arrives.
                        for (var i = 0; i < CubeMapResolutions.Length; i++)
                        {
                            if (!_settingsUpdated)
                            {
                                lock (_holosetPreview)
                                    _holosetPreview.SetCubeMapImage(lastCubeMap, false, _x_fov, _cameraMode == 0, _y_fov, CubeMapResolutions[i]);
                                m_newMove = true;
                            }
                        }

                        if (!_settingsUpdated)
                        {
                            NetUtilities.InvokeIfNecessary(() =>
                            {
                                // Reassigning the combo's preview after clearing it makes the
                                // combo refresh with the new background.
                                holosetCombo.HolosetPreview = null;
                                holosetCombo.HolosetPreview = HolosetPreview;
                                this.Background_Controls_grid.IsEnabled = true;
                                loadingIndicator.Visibility = Visibility.Hidden;
                                if (Application.Current != null && Application.Current.MainWindow != null)
                                    Application.Current.MainWindow.Cursor = null;
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a camera preset: it forces mode 1, copies the preset's angles into the sliders
        /// and applies them. It returns while the preset list is being cleared, or when the
        /// selection is empty.
        /// </summary>
        private void CameraPresetCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_lockSettingsPresetChange)
                return;
            if (CameraPresetCombo.SelectedItem == null)
                return;
            var preset = (SettingsModel)CameraPresetCombo.SelectedItem;
            cameraModeCombobox.SelectedValue = "1";
            camer_x_fov_slidre.Value = preset.XFov;
            camer_y_fov_slidre.Value = preset.YFov;
            UpdateSettings();
        }

        bool m_initialized = false;

        private void HolosetComboSelectionChanged(object sender, EventArgs e)
        {
            MoveToSelectedPreset();
        }

        /// <summary>
        /// Animates pan, tilt and zoom to the selected preset over the slider's duration; 1.5
        /// seconds becomes 1500 ms. _lastPreviewUpdate is stamped before IsAnimating is turned on,
        /// so the 100 ms idle timeout counts from the start of the move.
        /// </summary>
        private void MoveToSelectedPreset()
        {
            var selectedPreset = holosetCombo.LiveSetsList.SelectedItem;
            if (selectedPreset == null)
                return;


            var milisecs = AnimateZoomSpeedSlider.Seconds * 1000;
            BeginAnimation(PreviewOffsetXProperty, CreateAnimation(selectedPreset.Offset.X, milisecs));
            BeginAnimation(PreviewOffsetYProperty, CreateAnimation(selectedPreset.Offset.Y, milisecs));
            BeginAnimation(PreviewScaleProperty, CreateAnimation(selectedPreset.Scale, milisecs));

            // NOTE: this stops any periodic updates from overriding animation settings
            _lastPreviewUpdate = DateTime.Now;
            if (!IsAnimating)
                IsAnimating = true;
        }

        /// <summary>
        /// NaN or infinite targets become 1. The curve spends 10% of its time accelerating and 90%
        /// decelerating. HoldEnd keeps the end value as the effective value until the next
        /// BeginAnimation, and a zero duration jumps straight there. The animation is frozen, which
        /// makes it immutable.
        /// </summary>
        DoubleAnimation CreateAnimation(double toValue, double milisecs)
        {
            if (double.IsNaN(toValue) || double.IsInfinity(toValue))
                toValue = 1;

            var animation = new DoubleAnimation(toValue, new Duration(TimeSpan.FromMilliseconds(milisecs)))
            {
                AccelerationRatio = 0.1,
                DecelerationRatio = 0.9,
                FillBehavior = FillBehavior.HoldEnd
            };
            animation.Freeze();
            return animation;
        }

        private void Compile(string filename)
        {
            // Ignores a new export while one is running; the worker task clears the flag.
            if (exportinprogress)
                return;
            exportinprogress = true;

            // Update Holoset
            for (var i = 0; i < holosetCombo.PresetItems.Count; i++)
            {
                var item = holosetCombo.PresetItems[i];
                HolosetPreview.SetPreset(i, item.Offset.X, item.Offset.Y, item.Scale);
            }
            // The current view is read here on the UI thread, because dependency properties cannot
            // be read from the worker task; it becomes the pose passed to HolosetPreview.Compile.
            var thpan = PreviewOffset.X;
            var thtilt = PreviewOffset.Y;
            var thzoom = PreviewScale;

            // Input to the editor is blocked and a modeless dialog with no button stays up until
            // the worker task closes it.
            this.IsHitTestVisible = false;
            this.Focusable = false;

            OKDialog ok = new OKDialog();
            ok.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ok.Dialog_Title.Content = LocalizedString.GetStringResource("Exporting");
            ok.Button_1.Visibility = System.Windows.Visibility.Collapsed;
            ok.Dialog_Message.Text = LocalizedString.GetStringResource("PleaseWaitEllipsis");
            ok.ShowActivated = true;
            ok.Owner = Application.Current.MainWindow;
            ok.Show();
            if (Application.Current != null && Application.Current.MainWindow != null)
                Application.Current.MainWindow.Cursor = Cursors.Wait;
            Task.Run(delegate
            {
                HolosetPreview.Compile(filename, thpan, thtilt, thzoom);

                exportinprogress = false;
                NetUtilities.InvokeIfNecessary(() =>
                {
                    ok.Close();
                    this.IsHitTestVisible = true;
                    this.Focusable = true;
                    System.Windows.Application.Current.MainWindow.Cursor = null;
                });
                // makeInstaller is a one-shot request set by OnCreateInstaller. It builds the
                // installer from the exported .liveset path and then clears itself.
                if (makeInstaller)
                {
                    makeInstaller = false;
                    ParentApp.CreateEffectInstaller(Path.ChangeExtension(filename, ".liveset"));
                }
            });
        }

        /// <summary>
        /// Save As passes null so Save always asks for a name; Save passes the current name, which
        /// is null for an untitled project and so also asks.
        /// </summary>
        private void SaveAs_Click(object sender, RoutedEventArgs e) { Save(null); }
        private void Save_Click(object sender, RoutedEventArgs e) { Save(FileName); }

		/// <summary>
		/// Returns true only when the registration is valid and of the VirtualSetEditor product
		/// type; otherwise it shows a dialog and returns false. Both export paths stop on false.
		/// </summary>
		private bool CheckRegistered()
		{
			Registration reg = Registration.InitRegistrationObject(ProductCategory.LiveFX);

			if (!reg.IsRegistered() || reg.ProductType() != ProductType.VirtualSetEditor)
			{
				OKDialog ok = new OKDialog();
				ok.Dialog_Title.Content = LocalizedString.GetStringResource("VseNotRegistered");
				ok.Dialog_Message.Text = LocalizedString.GetStringResource("UntilRegisteredCommaExportWillBeDisabledPeriod");
				ok.Owner = Application.Current.MainWindow;
				ok.ShowDialog();
				return false;
			}
			return true; 
		}

        private void Save(string filename)
        {
            // Without a name, asks for one, saves under it by calling itself, and adds the result
            // to the host's recent projects.
            if (String.IsNullOrEmpty(filename))
            {
                if (RequestFilename("Save Project", ref filename))
                {
                    Save(filename);
                    ParentApp.AddMRUproject(filename);
                }
                return;
            }

            var videoLayers = new[] { layer1, layer2, layer3, layer4 };

            // Null file names are written as empty strings, and the four inputs follow layer
            // order. Open reads back the same element and attribute names.
            XElement elem =
                new XElement("holoset_project",
                    new XElement("background",
                        new XAttribute("image", _backgroundImageFileName ?? ""),
                        new XAttribute("mask", _backgroundAlphaImageFileName ?? ""),
                        new XAttribute("mask_inverted", _maskInverted),
                        new XAttribute("x_fov", _x_fov),
                        new XAttribute("y_fov", _y_fov),
                        new XAttribute("y_fov_auto", y_fov_auto_checkbox.IsChecked),
                        new XAttribute("mode", _cameraMode)),
                    new XElement("inputs",
                        from x in videoLayers.Select(x => (VideoLayerModel)x.DataContext)
                        select
                            new XElement("input",
                                new XAttribute("enabled", x.Enabled),
                                new XAttribute("source_index", x.SourceIndex),
                                new XAttribute("masked", x.IsMasked),
                                new XAttribute("keyed", x.IsKeyed),
                                new XAttribute("rotation_x", x.RotationX),
                                new XAttribute("rotation_y", x.RotationY),
                                new XAttribute("rotation_z", x.RotationZ),
                                new XAttribute("scale", x.Scale))),
                    new XElement("presets",
                        from x in holosetCombo.PresetItems
                        select
                            new XElement("preset",
                                new XAttribute("offset_x", x.Offset.X),
                                new XAttribute("offset_y", x.Offset.Y),
                                new XAttribute("scale", x.Scale))));

            // Only a rooted path gets its folder created when missing.
            if (Path.IsPathRooted(filename))
            {
                var path = Path.GetDirectoryName(filename);
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }
            File.WriteAllText(filename, elem.ToString());

            // The thumbnail uses the project's folder and base name: C:\P\Set.hsproj gives
            // C:\P\Set.png. It is rendered from the selected preset's pose into a new 196×110
            // bitmap, separate from the preview bitmap.
            using (var fileStream = new FileStream(Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + ".png"), FileMode.Create))
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                var outputState = HolosetPreview.GetOutputState("thumbnail");
                var previewBitmapSource = new WriteableBitmap(outputState.Width, outputState.Height, 96, 96, PixelFormats.Bgra32, null);
                HolosetPreview.Update(holosetCombo.LiveSetsList.SelectedItem.Scale, holosetCombo.LiveSetsList.SelectedItem.Offset, outputState, previewBitmapSource, false);
                encoder.Frames.Add(BitmapFrame.Create(previewBitmapSource));
                encoder.Save(fileStream);
            }
            // Records the file as recently used, adopts it as the project name and clears the
            // dirty flag.
            FileWasUsed(filename);
            FileName = filename;
            projectChanged = false;
        }

        private void New_Click(object sender, RoutedEventArgs e) { CreateNewProject(); }

        /// <summary>
        /// Resets the project to defaults. _loading is held for the whole reset, so the
        /// UpdateSettings call in the middle returns at once and only the final call applies the
        /// settings.
        /// </summary>
        public void CreateNewProject()
        {
            _loading = true;
            _lockSettingsPresetChange = true;
            try
            {
                _settingsPresets.Clear();
            }
            finally
            {
                _lockSettingsPresetChange = false;
            }
            // Clear project data
            camer_x_fov_slidre.Value = 360;
            y_fov_auto_checkbox.IsChecked = true;
            cameraModeCombobox.SelectedValue = "1";
            backgroundImageBrowser.SelectedFile = null;
            FileName = null;

            _backgroundImageFileName = null;
            _backgroundAlphaImageFileName = null;
            UpdateSettings();

            var videoLayers = new[] { layer1, layer2, layer3, layer4 }.Select(x => (VideoLayerModel)x.DataContext).ToArray();
            for (var i = 0; i < videoLayers.Length; i++)
            {
                var layer = videoLayers[i];

                // Layer 0 starts enabled and keyed, while layers 1 to 3 start disabled.
                // IsFirstSetup is true for those three, so enabling one later places it at the
                // current view. Scale 10 matches the 0.1 passed directly to the native side.
                layer.Enabled = i == 0;
                layer.IsMasked = false;
                layer.IsKeyed = true;
                layer.RotationX = 0;
                layer.RotationY = 0;
                layer.RotationZ = 0;
                layer.Scale = 10;
                layer.SourceIndex = i;
                layer.IsFirstSetup = i != 0;
                HolosetPreview.SetVideoLayerPosition(i, .1, 0, 0, 0);
                HolosetPreview.SetVideoLayerIsMasked(i, layer.IsMasked);
                // Layer i shows source i's picture; only the first layer uses the keyed variant
                // here.
                SetVideoLayerImage(i, i, i == 0);
            }

            // Create dummy presets
            var defaultPresets = new ObservableCollection<LiveSetItem>();
            // Builds the default presets: eight items with scales 0, 0.1 up to 0.7, titled 1 to 8,
            // each with the default offset. Each one is also sent to the native side.
            for (var i = 0; i < PRESETS_COUNT; i++)
            {
                var item = new LiveSetItem
                {
                    Scale = i / 10.0,
                    Title = (i + 1).ToString()
                };
                defaultPresets.Add(item);
                HolosetPreview.SetPreset(i, item.Offset.X, item.Offset.Y, item.Scale);
            }
            holosetCombo.PresetItems = defaultPresets;

            // Select preset
            holosetCombo.LiveSetsList.SelectedIndex = 0;
            // The view returns to origin and zoom 0, and the immediate redraw below makes a
            // pending move unnecessary.
            PreviewOffset = new Point(0, 0);
            PreviewScale = 0;
            m_newMove = false;
            UpdateHolosetPreview(PreviewScale, PreviewOffset);
            holosetCombo.Preset.Title = LocalizedString.GetStringResource("Num1");

            projectChanged = false;

            // With _loading cleared, this call copies the reset control values and starts
            // CubeMapThread's pass, which falls back to the grid.
            _loading = false;
            UpdateSettings();
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            if(ParentApp != null)
                ParentApp.OnOpenClick(sender, e);
        }

        /// <summary>
        /// Loads a project with _loading held, so each control write does not re-apply settings;
        /// the outer finally clears _loading and applies settings once if loading succeeded.
        /// Failures inside the inner block show one generic corrupted-file dialog.
        /// </summary>
        public void Open(string filename)
        {
            bool isSuccess = true;
            _loading = true;
            try
            {
                string error = null;
                try
                {
                    XElement xRoot;
                    // DTD processing is prohibited and no resolver is set, so the reader neither
                    // processes document type definitions nor fetches external resources.
                    using (var reader = XmlReader.Create(filename, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                        xRoot = XElement.Load(reader);
                    if (xRoot.Name != "holoset_project")
                    {
                        error = "Invalid Holoset project file";
                        return;
                    }

                    var xBackground = xRoot.Element("background");
                    if (xBackground == null)
                    {
                        isSuccess = false;
                        error = "project doesn't contain any background settings";
                        return;
                    }

                    // Load project settings
                    var path = Path.GetDirectoryName(filename);

                    // A relative image path is resolved against the project's folder: bg.jpg
                    // beside C:\P\Set.hsproj becomes C:\P\bg.jpg.
                    var image = (String)xBackground.Attribute("image");
                    if (!String.IsNullOrEmpty(image))
                    {
                        if (!Path.IsPathRooted(image))
                            image = Path.Combine(path, image);
                        // For a missing image the user may continue with the default grid (image
                        // becomes null) or cancel, which stops loading with isSuccess false.
                        if (!File.Exists(image))
                        {
                            var d = new Components.UI.WindowedControls.CancelDialog
                            {
                                Owner = Application.Current.MainWindow,
                                Dialog_Title =
                                {
                                    Content = LocalizedString.GetStringResource("Error")
                                },
                                Dialog_Message =
                                {
                                    Text = LocalizedString.GetStringResource("BackgroundImageDoesNotExistEmarkDoYouWantToOpenTheProjectWithTheDefaultBackgroundImageQmark")
                                }
                            };
                            d.CancelButton.Content = LocalizedString.GetStringResource("Cancel");
                            d.OKButton.Content = LocalizedString.GetStringResource("FileBrowser_Ok_Button");
                            var result = d.ShowDialog();
                            if (result == true)
                                image = null;
                            else
                            {
                                isSuccess = false;
                                return;
                            }
                        }
                    }
                    FileName = filename;
                    backgroundImageBrowser.SetItem(image, true);

                    // Missing attributes fall back to defaults. The mask is cleared first and set
                    // only if its resolved file exists.
                    MaskInvertCheckbox.IsChecked = xBackground.Attribute("mask_inverted") != null ? (Boolean)xBackground.Attribute("mask_inverted") : false;
                    Mask_combo.SelectedFile = null;
                    if (xBackground.Attribute("mask") != null)
                    {
                        var mask = (String)xBackground.Attribute("mask");
                        if (!String.IsNullOrEmpty(mask))
                        {
                            if (!Path.IsPathRooted(mask))
                                mask = Path.Combine(path, mask);
                            if (File.Exists(mask))
                                Mask_combo.SetItem(mask, true);
                        }
                    }

                    // Values are clamped: x_fov to 0..360, default 360; y_fov to 0..180, default
                    // 80, and read only when auto is off; mode to 0..1, default 0. A stored x_fov
                    // of 400 loads as 360.
                    camer_x_fov_slidre.Value = xBackground.Attribute("x_fov") != null ? Math.Max(0, Math.Min(360, (Double)xBackground.Attribute("x_fov"))) : 360;
                    y_fov_auto_checkbox.IsChecked = xBackground.Attribute("y_fov_auto") != null ? (Boolean)xBackground.Attribute("y_fov_auto") : true;
                    if (y_fov_auto_checkbox.IsChecked != true)
                        camer_y_fov_slidre.Value = xBackground.Attribute("y_fov") != null ? Math.Max(0, Math.Min(180, (Double)xBackground.Attribute("y_fov"))) : 80;
                    cameraModeCombobox.SelectedValue = (xBackground.Attribute("mode") != null ? Math.Max(0, Math.Min(1, (int)xBackground.Attribute("mode"))) : 0).ToString();
                    // Returns at once while _loading is true; the outer finally applies the loaded
                    // settings.
                    UpdateSettings();

                    var videoLayers = new[] { layer1, layer2, layer3, layer4 }.Select(x => (VideoLayerModel)x.DataContext).ToArray();
                    var videoSources = new List<VideoLayerModel>();
                    var xInputs = xRoot.Element("inputs");
                    // At most four inputs are read. Missing attributes fall back to defaults, and
                    // IsKeyed is always true whatever the file says.
                    if (xInputs != null)
                        videoSources.AddRange(xInputs.Elements("input").Take(videoLayers.Length).Select((x, i) => new VideoLayerModel(i)
                        {
                            Enabled = x.Attribute("enabled") != null ? (Boolean)x.Attribute("enabled") : false,
                            IsMasked = x.Attribute("masked") != null ? (Boolean)x.Attribute("masked") : false,
                            IsKeyed = true,
                            RotationX = x.Attribute("rotation_x") != null ? (Double)x.Attribute("rotation_x") : 0,
                            RotationY = x.Attribute("rotation_y") != null ? (Double)x.Attribute("rotation_y") : 0,
                            RotationZ = x.Attribute("rotation_z") != null ? (Double)x.Attribute("rotation_z") : 0,
                            Scale = x.Attribute("scale") != null ? (Double)x.Attribute("scale") : 0.5,
                            SourceIndex = x.Attribute("source_index") != null ? (Int32)x.Attribute("source_index") : 5
                        }));

                    // Layers with no saved input are disabled and reset; the others copy the
                    // parsed values into the live models.
                    for (var i = 0; i < videoLayers.Length; i++)
                    {
                        var layerModel = videoLayers[i];
                        if (i >= videoSources.Count)
                        {
                            layerModel.Enabled = false;
                            layerModel.IsMasked = false;
                            layerModel.IsKeyed = true;
                            layerModel.RotationX = 0;
                            layerModel.RotationY = 0;
                            layerModel.RotationZ = 0;
                            layerModel.Scale = 0;
                            layerModel.SourceIndex = 0;
                        }
                        else
                        {
                            var videoSource = videoSources[i];
                            layerModel.Enabled = videoSource.Enabled;
                            layerModel.IsMasked = videoSource.IsMasked;
                            layerModel.IsKeyed = true;
                            layerModel.RotationX = videoSource.RotationX;
                            layerModel.RotationY = videoSource.RotationY;
                            layerModel.RotationZ = videoSource.RotationZ;
                            layerModel.Scale = videoSource.Scale;
                            layerModel.SourceIndex = videoSource.SourceIndex;
                        }
                    }

                    var presets = new List<XElement>();
                    var xPresets = xRoot.Element("presets");
                    if (xPresets != null)
                        presets.AddRange(xPresets.Elements("preset"));

                    var savedPresets = new ObservableCollection<LiveSetItem>();
                    for (var i = 0; i < PRESETS_COUNT; i++)
                    {
                        if (i >= presets.Count)
                            savedPresets.Add(new LiveSetItem());
                        else
                        {
                            // Converting a missing attribute to double throws, so a preset without
                            // offset_x, offset_y or scale is replaced by a default item instead of
                            // failing the whole load.
                            try
                            {

                                savedPresets.Add(new LiveSetItem
                                {
                                    Offset = new Point((double)presets[i].Attribute("offset_x"), (double)presets[i].Attribute("offset_y")),
                                    Scale = (double)presets[i].Attribute("scale"),
                                    Title = (i + 1).ToString()
                                });
                            }

                            catch
                            {
                                savedPresets.Add(new LiveSetItem());
                            }
                        }
                    }
                    holosetCombo.PresetItems = savedPresets;

                    // Selects the first preset and jumps the view to its pose.
                    holosetCombo.LiveSetsList.SelectedIndex = 0;
                    PreviewOffset = savedPresets[0].Offset;
                    PreviewScale = savedPresets[0].Scale;
                    holosetCombo.Preset.Title = LocalizedString.GetStringResource("Num1");
                }
                catch (System.Exception ex)
                {
                    error = ex.Message;
                }
                finally
                {
                    if (!String.IsNullOrEmpty(error))
                    {
                        var dlg = new OKDialog
                        {
                            Owner = Application.Current.MainWindow,
                            Dialog_Title =
                            {
                                Content = LocalizedString.GetStringResource("Error")
                            },
                            Dialog_Message =
                            {
                                Text = LocalizedString.GetStringResource("HolosetsProjectFileIsCorruptedPeriod")
                            }
                        };
                        dlg.ShowDialog();
                    }
                }

                // Reached only when the inner block ends normally or its exception was caught; the
                // early returns skip this and go straight to the outer finally.
                projectChanged = false;

                FileWasUsed(filename);
            }
            finally 
            {
                _loading = false;
                if (isSuccess)
                {
                    UpdateSettings();
                }
            }
        }

        /// <summary>
        /// Shared callback for the three view properties: any change, including animation frames,
        /// requests a redraw and stamps the time that IsAnimating's timer checks.
        /// </summary>
        private static void DP_PositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((HolosetEditorControl)d).m_newMove = true;
            ((HolosetEditorControl)d)._lastPreviewUpdate = DateTime.Now;
        }

        /// <summary>
        /// Chooses an embedded picture by letter, source 0 being A and 1 being B. The plain variant
        /// is used only for source 0 when not keyed: (0, false) gives A_Graphic.png, (2, false)
        /// gives C_Graphic_a.png. The pixels are pinned for the native call as for the grid image.
        /// </summary>
        private void SetVideoLayerImage(int index, int sourceIndex, bool isKeyed)
		{
			if (HolosetPreview == null)
				return;
            // Set video layer
            var bitmap = new BitmapImage(new Uri(@"pack://application:,,,/Components.UI.Holoset;component/DefaultImages/" + ((Char)('A' + sourceIndex)) + (sourceIndex > 0 || isKeyed ? "_Graphic_a.png" : "_Graphic.png")));

            var stride = bitmap.PixelWidth * 4;
            byte[] bitmapBytes = new byte[stride * bitmap.PixelHeight];
            bitmap.CopyPixels(bitmapBytes, stride, 0);
            var pinnedHandle = GCHandle.Alloc(bitmapBytes, GCHandleType.Pinned);

            HolosetPreview.SetVideoLayerImage(index, pinnedHandle.AddrOfPinnedObject(), bitmap.PixelWidth, bitmap.PixelHeight);

            pinnedHandle.Free();

			return;
        }

        private void OnOpenHelp(object sender, RoutedEventArgs e)
		{
			if (ParentApp != null)
				ParentApp.OnOpenHelp(sender, e);
		}

		private void AboutBox_Open(object sender, RoutedEventArgs e)
		{
			if (ParentApp != null)
				ParentApp.OnAboutBoxOpen(sender, e);
		}

		private void OnUpdateClicked(object sender, RoutedEventArgs e)
		{
			if (ParentApp != null)
				ParentApp.OnUpdateClicked(sender, e);
		}

        /// <summary>
        /// Refreshes the preset thumbnails only when layers changed since the popup last opened.
        /// </summary>
        private void HolosetCombo_PopupOpened(object sender, EventArgs e)
        {
            if (_layersBeenUpdated)
                holosetCombo.RefreshPresets();
            _layersBeenUpdated = false;
        }

        /// <summary>
        /// A double click flips the background expander between open and closed.
        /// </summary>
        private void DoubleClick_Button_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Background_Parent_Expander_Toggle.IsChecked = Background_Parent_Expander_Toggle.IsChecked != true;
        }

        private void CloseBrowser()
        {
            if (m_BrowserPopup != null && m_BrowserPopup.IsActive)
                m_BrowserPopup.Close();
        }

        /// <summary>
        /// OnClosing returns true when the user cancelled, so the host's close runs only when it
        /// returns false.
        /// </summary>
        public void OnCloseClick(object sender, RoutedEventArgs e)
        {
            if (!OnClosing())
            {
                if (ParentApp != null)
                    ParentApp.OnCloseClick(sender, e);
            }
        }

        /// <summary>
        /// Returns true to cancel closing. With unsaved changes, it asks whether to save: anything
        /// other than a true result cancels, and DoSave saves first, prompting for a name if the
        /// project is untitled. Without changes, it asks for exit confirmation.
        /// </summary>
        bool OnClosing()
        {
            var canceled = false;

            if (projectChanged)
            {
                var saveDlg = new SaveCheckDialog();
                saveDlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                var result = saveDlg.ShowDialog();

                if (result != true)
                {
                    canceled = true;
                }
                else
                {
                    if (saveDlg.DoSave)
                        Save_Click(this, null);
                }
            }
            else
            {
                var msgbox = new ExitDialog
                {
                    Focusable = true,
                    Dialog_Title = { Content = LocalizedString.GetStringResource("VirtualSetEditor") },
                    Dialog_Message = { TextWrapping = TextWrapping.NoWrap, Text = LocalizedString.GetStringResource("AreYouSureThatYouWantToExit") }
                };
                msgbox.Button_1.Content = LocalizedString.GetStringResource("Cancel");
                msgbox.Button_2.Content = LocalizedString.GetStringResource("Exit");
                // Escape maps to Cancel and Enter to Exit. The Exit click finds the enclosing
                // window and sets its DialogResult to true, and Cancel receives the initial focus.
                msgbox.Button_1.IsCancel = true;
                msgbox.Button_2.IsDefault = true;
                msgbox.Button_2.Click += (zender, ee) => Components.UI.Controls.ControlsHelper.FindSpecificParentOrTemplatedParentAndDoAction<Window>((FrameworkElement)zender, window => { window.DialogResult = true; });
                msgbox.Width = 400;
                msgbox.Height = 200;
                msgbox.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                System.Media.SystemSounds.Beep.Play();
                msgbox.Button_1.Focus();
                var messageResponse = msgbox.ShowDialog();
                
                if (messageResponse != true)
                {
                    canceled = true;
                }
            }

            return canceled;
        }

        /// <summary>
        /// User data is saved before the user and session handlers are disposed.
        /// </summary>
        private void OnUnloaded(object sender, EventArgs e)
        {
            UserHandler.GetUserHandler().SaveUser();

            CloseBrowser();
            if (SessionHandler.GetSessionHandler() != null)
            {
                SessionHandler.GetSessionHandler().Dispose();
            }

            if (UserHandler.GetUserHandler() != null)
            {
                UserHandler.GetUserHandler().Dispose();
            }
        }

        /// <summary>
        /// Restores mode 1, auto vertical angle and 360 degrees. The controls are changed under
        /// _loading, and settings are applied and the project marked changed only if the angles or
        /// the mode actually differed.
        /// </summary>
        private void BackgroundSettingsReset_Click(object sender, RoutedEventArgs e)
        {
            var changedParams = false;
            try
            {
                _loading = true;
                var isMethodSame = Equals(cameraModeCombobox.SelectedValue, "1");
                cameraModeCombobox.SelectedValue = "1";
                y_fov_auto_checkbox.IsChecked = true;
                CalculateVFov();
                if (camer_x_fov_slidre.Value != 360 || camer_y_fov_slidre.Value != _y_fov || !isMethodSame)
                {
                    changedParams = true;
                    camer_x_fov_slidre.Value = 360;
                    camer_y_fov_slidre.Value = _y_fov;
                    cameraModeCombobox.SelectedValue = "1";
                }
            }
            finally
            {
                _loading = false;
                if (changedParams)
                {
                    UpdateSettings(true);
                    projectChanged = true;
                }
            }
        }

        /// <summary>
        /// Returns the user element "holoset_app", creating and storing it when it is absent.
        /// </summary>
        private XElement UserData //helper as a shortcut to the [user.myapp] element
        {
            get
            {
                var data = UserHandler.GetUserHandler().GetXmlElement("holoset_app");
                if (data == null)
                {
                    data = new XElement("holoset_app");
                    UserHandler.GetUserHandler().SetXmlElement(data, false);
                }
                return data;
            }
        }

        /// <summary>
        /// Returns null for a null root, and adds a missing child only when create is true.
        /// </summary>
        private XElement GetElement(XElement root, string name, bool create)
        {
            if (root == null)
                return null;
            var child = root.Element(name);
            if (child == null && create)
            {
                child = new XElement(name);
                root.Add(child);
            }
            return child;
        }

        /// <summary>
        /// Reads background/source_images and background/mask_images. Each image element with a
        /// path is added to its browser; a missing last_use uses DateTime's default value, which
        /// sorts as the oldest.
        /// </summary>
        private void LoadRecentFiles()
        {
            _lockRecentFilesChanges = true;

            var settings = GetElement(UserData, "background", false);
            if (settings != null)
            {
                var categories = new Dictionary<string, FileBrowseComboControl>
                {
                    {"source_images", backgroundImageBrowser },
                    {"mask_images", Mask_combo }
                };
                foreach (var category in categories.Keys)
                {
                    var categoryElem = GetElement(settings, category, false);
                    var browser = categories[category];

                    if (categoryElem != null)
                        foreach (var r in categoryElem.Elements("image").Where(x => x.Attribute("path") != null))
                            browser.AddItem(r.Attribute("path").Value, r.Attribute("last_use") == null ? new DateTime() : (DateTime)r.Attribute("last_use"), false);
                }
            }
            _lockRecentFilesChanges = false;
        }

        /// <summary>
        /// Rebuilds the submenu each time it opens. A header is the grandparent folder name, the
        /// parent folder name and the file name: C:\A\Cust\Dcc\Set.hsproj shows as Cust\Dcc\Set.
        /// The full path goes in Tag.
        /// </summary>
        private void OnRecentSubmenuOpened(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;
            if (mi == null || ParentApp == null)
                return;

            mi.Items.Clear();

            var recentProjects = ParentApp.GetRecentProjects();

            if (recentProjects.Count < 1)
            {
                var noneItem = new MenuItem();
                noneItem.Header = LocalizedString.GetStringResource("NoRecentItems");
                noneItem.IsEnabled = false;
                mi.Items.Add(noneItem);
                return;
            }

            foreach (var recent in recentProjects)
            {
                var directory = Path.GetDirectoryName(recent);
                var dcc = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(recent));
                var cust = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(directory));
                var name = Path.GetFileNameWithoutExtension(recent);
                var item = new MenuItem
                {
                    Header = cust + @"\" + dcc + @"\" + name,
                    Tag = recent
                };
                item.Click += RecentFile_Clicked;
                mi.Items.Add(item);
            }
        }

        /// <summary>
        /// Paths match without regard to case. A new path is added with the current time, and an
        /// existing one gets its last_use refreshed or added.
        /// </summary>
        private void SaveRecentFile(string elementName, string path)
        {
            if (_lockRecentFilesChanges) return;
            var user = GetElement(UserData, "background", true);
            var lastUsed = GetElement(user, elementName, true);
            var image = lastUsed.Elements("image").FirstOrDefault(x => x.Attribute("path") != null && String.Compare(x.Attribute("path").Value, path, true) == 0);
            if (image == null)
            {
                lastUsed.Add(new XElement("image", new XAttribute("path", path), new XAttribute("last_use", DateTime.Now)));
                return;
            }
            if (image.Attribute("last_use") == null)
            {
                image.Add(new XAttribute("last_use", DateTime.Now));
                return;
            }
            image.Attribute("last_use").SetValue(DateTime.Now);
        }

        /// <summary>
        /// Removes a case-insensitive match for the path, if one exists.
        /// </summary>
        private void RemoveRecentFile(string elementName, string path)
        {
            if (_lockRecentFilesChanges) return;
            var user = GetElement(UserData, "background", true);
            var lastUsed = GetElement(user, elementName, true);
            var image = lastUsed.Elements("image").FirstOrDefault(x => x.Attribute("path") != null && String.Compare(x.Attribute("path").Value, path, true) == 0);
            if (image != null)
                image.Remove();
        }
        /// <summary>
        /// Background browser events go to source_images and mask browser events go to mask_images.
        /// </summary>
        private void Background_Mask_Image_RecentFileChanged(object sender, FileBrowseComboControl.RecentFileEventArgs e)
        {
            SaveRecentFile(Equals(sender, backgroundImageBrowser) ? "source_images" : "mask_images", e.File.Path);
        }

        private void Background_Mask_Image_RecentFileRemoved(object sender, FileBrowseComboControl.RecentFileEventArgs e)
        {
            RemoveRecentFile(Equals(sender, backgroundImageBrowser) ? "source_images" : "mask_images", e.File.Path);
        }

        /// <summary>
        /// Keeps at most ten recent projects in app/recent_files. Entries are ordered oldest first,
        /// and a missing last_use counts as oldest. A new path added to a full list first removes
        /// the oldest entry along with its menu items and any untagged ones. Then the path's
        /// last_use is set to now.
        /// </summary>
        private void FileWasUsed(string path)
        {
            var user = GetElement(UserData, "app", true);
            var recents = GetElement(user, "recent_files", true);
            var fileUse = recents.Elements("file").Where(x => x.Attribute("path") != null).OrderBy(x => x.Attribute("last_use") == null ? new DateTime() : (DateTime)x.Attribute("last_use"));
            var file = fileUse.FirstOrDefault(x => String.Compare(x.Attribute("path").Value, path, true) == 0);
            if (file == null)
            {
                if (fileUse.Count() >= 10)
                {
                    var firstFile = fileUse.First();
                    firstFile.Remove();
                    var rpath = firstFile.Attribute("path").Value;
                    foreach (var oldItem in recentFilesMenuItem.Items.Cast<MenuItem>().Where(x => x.Tag == null || String.Compare(x.Tag as string, rpath, true) == 0).ToArray())
                        recentFilesMenuItem.Items.Remove(oldItem);
                }

                file = new XElement("file", new XAttribute("path", path));
                recents.Add(file);
                var mi = new MenuItem { Header = Path.GetFileNameWithoutExtension(path), Tag = path };
                mi.Click += RecentProjectClick;
                recentFilesMenuItem.Items.Add(mi);
            }
            if (file.Attribute("last_use") != null)
            {
                file.Attribute("last_use").SetValue(DateTime.Now);
                return;
            }
            file.Add(new XAttribute("last_use", DateTime.Now));
        }

        private void RecentProjectClick(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null)
                return;

            // Opens only when the tag holds a non-empty path.
            if (menu.Tag != null && (menu.Tag as String != String.Empty))
            {
                Open(menu.Tag as String);
            }

        }

        //to handle loading in the recent files menu.
        private void RecentFile_Clicked(object sender, EventArgs e)
        {
            if (sender is MenuItem)
            {
                Open((sender as MenuItem).Tag as String);
            }
        }

		/// <summary>
		/// Rebuilds the export targets. A "this machine" entry, tagged, appears when not
		/// standalone. Each remote source has no tag, with its description as the header. The
		/// separator appears only after the local entry, and the "none found" line only when
		/// standalone or when there is no host.
		/// </summary>
		private void OnExportToLiveSubmenuOpened(object sender, RoutedEventArgs e)
		{
			var mi = sender as MenuItem;
			if (mi == null)
				return;

			mi.Items.Clear();

			if (!IsStandalone)
			{
				var LocalMachineItem = new MenuItem();
				LocalMachineItem.Header = LocalizedString.GetStringResource("ThisMachine");
				LocalMachineItem.Tag = "###localmachine###";
				LocalMachineItem.Click += OnFileRender;
				mi.Items.Add(LocalMachineItem);			
			}

			List<RemoteSource> remotesources;
			if (ParentApp != null)
			{
				remotesources = ParentApp.GetRemoteSources();
				if (remotesources.Count > 0)
				{
					if (!IsStandalone && remotesources.Count > 0)
						mi.Items.Add(new Separator());
					foreach (RemoteSource source in remotesources)
					{
						var clientItem = new MenuItem();
						clientItem.Header = source.Description;
						clientItem.Tag = null;
						clientItem.Click += OnFileRender;
						mi.Items.Add(clientItem);
					}
				}
				else if (IsStandalone)
				{
					var NoClientItem = new MenuItem();
					NoClientItem.Header = LocalizedString.GetStringResource("NoMirroringClientsFound");
					NoClientItem.IsEnabled = false;
					mi.Items.Add(NoClientItem);
				}
			}
			else
			{
				var NoClientItem = new MenuItem();
				NoClientItem.Header = LocalizedString.GetStringResource("NoMirroringClientsFound");
				NoClientItem.IsEnabled = false;
				mi.Items.Add(NoClientItem);
			}
		}

		/// <summary>
		/// Receives overlay states from the host and shows them as menu checks; ViewMenuClick sends
		/// them back.
		/// </summary>
		public void SetOverlays(bool actionSafe, bool titleSafe, bool centerCross)
		{
			this.ActionSafeMenu.IsChecked = actionSafe;
			this.TitleSafeMenu.IsChecked = titleSafe;
			this.CenterCrossMenu.IsChecked = centerCross;
		}

		private void ViewMenuClick(object sender, RoutedEventArgs e)
		{
			if (this.ParentApp != null)
				this.ParentApp.SetOverlays(this.ActionSafeMenu.IsChecked,
											this.TitleSafeMenu.IsChecked,
											this.CenterCrossMenu.IsChecked);
		}

		/// <summary>
		/// Folder of the current export, reset for each one. Both export handlers append
		/// ProjectName.liveset to it.
		/// </summary>
		private string remoteExportLoc = string.Empty;

		private void OnFileRender(object sender, RoutedEventArgs e)
		{
			if (!CheckRegistered())
				return;

			var mi = sender as MenuItem;
			if (mi == null)
				return;

			// Offers a save when the project is dirty or unsaved. If it still has no file name
			// afterwards, the export stops.
			if (projectChanged || String.IsNullOrEmpty(FileName))
			{
				var saveDlg = new SaveCheckDialog();
				saveDlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
				var result = saveDlg.ShowDialog();
				if (result != true)
					return;

				if (saveDlg.DoSave)
					Save(FileName);
			}

			if (String.IsNullOrEmpty(FileName))
				return;

			remoteExportLoc = String.Empty;
			// Remote clients carry no tag
			if (mi.Tag == null)
			{
				Mouse.OverrideCursor = Cursors.Wait;

                OKDialog ok = new OKDialog();
                ok.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                ok.Dialog_Title.Content = LocalizedString.GetStringResource("ContactingRemoteMachine");
                ok.Dialog_Message.Text = LocalizedString.GetStringResource("PleaseWaitEllipsis");
                ok.Button_1.Visibility = System.Windows.Visibility.Collapsed;
                ok.ShowActivated = true;
                ok.Owner = Application.Current.MainWindow;
                ok.Show();

                string ClientsFolder = Path.GetFileName(Path.GetDirectoryName(this.ProjectName));
				remoteExportLoc = "\\\\" + mi.Header + "\\LiveSets" + "\\" + this.ProjectName;
                
				if (!Directory.Exists(remoteExportLoc))
				{
					try
					{
						Directory.CreateDirectory(remoteExportLoc);
					}
					catch
					{
						ok.Close();

						Mouse.OverrideCursor = null;
						remoteExportLoc = string.Empty;

						OKDialog ok2 = new OKDialog();
						ok2.Owner = Application.Current.MainWindow;
						ok2.Dialog_Title.Content = LocalizedString.GetStringResource("Error");
						ok2.Dialog_Message.Text = LocalizedString.GetStringResource("CommunicationFailurePeriod");
						ok2.ShowDialog();

						return;
					}
				}
                ok.Close();
				Mouse.OverrideCursor = null;
			}
			else
			{
				// The local target is the User subfolder of the assets directory, plus the project
				// name, created if missing.
				remoteExportLoc = Path.Combine(Path.Combine(DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Assets), "User"), this.ProjectName);
				if (!System.IO.Directory.Exists(remoteExportLoc))
					System.IO.Directory.CreateDirectory(remoteExportLoc);
			}
			Compile(Path.Combine(remoteExportLoc, ProjectName + ".liveset"));

		}

		bool makeInstaller = false;

		/// <summary>
		/// Like OnFileRender, but a project named "untitled" in any case also counts as unsaved.
		/// The host picks the output folder; an empty answer aborts, otherwise the export runs with
		/// the installer flag set.
		/// </summary>
		private void OnCreateInstaller(object sender, RoutedEventArgs e)
		{
			if (!CheckRegistered())
				return;

			// if the file is modified or has yet to be saved to disk, ensure it's saved first
			if (projectChanged || String.IsNullOrEmpty(FileName) || String.IsNullOrEmpty(ProjectName) || ProjectName.ToLower() == "untitled")
			{
				var saveDlg = new SaveCheckDialog();
				saveDlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
				var result = saveDlg.ShowDialog();
				if (result != true)
					return;

				if (saveDlg.DoSave)
					Save(FileName);
			}

			if (String.IsNullOrEmpty(FileName))
				return;

			// Display where to save the file
			remoteExportLoc = ParentApp.OpenInstallDialog(FileName);
			if (String.IsNullOrEmpty(remoteExportLoc))
				return;

			makeInstaller = true;

			Compile(Path.Combine(remoteExportLoc, ProjectName + ".liveset"));
		}

		/// <summary>
		/// Sizes the safe-area guides: 16:9 fitted to the new size, then 4:3 within that frame
		/// height, with inner shapes at 90% and outer ones at 98%. For 1920×1200, 16:9 gives
		/// 1920×1080 and 4:3 gives 1440×1080, so the inner 16:9 guide is 1728×972.
		/// </summary>
		private void ViewboxSizeChanged(object sender, SizeChangedEventArgs e)
		{
			double aspect;
			double width;
			double height;

			aspect = 16.0 / 9.0;
			width = e.NewSize.Width;
			height = width / aspect;
			if (height > e.NewSize.Height)
			{
				height = e.NewSize.Height;
				width = height * aspect;
			}
			var frameHeight = height;

			if (this.SafeArea169InnerShape != null)
			{
				this.SafeArea169InnerShape.Width = width * 0.9;
				this.SafeArea169InnerShape.Height = height * 0.9;
			}

			if (this.SafeArea169OuterShape != null)
			{
				this.SafeArea169OuterShape.Width = width * 0.98;
				this.SafeArea169OuterShape.Height = height * 0.98;
			}

			aspect = 4.0 / 3.0;
			width = e.NewSize.Width;
			height = width / aspect;
			if (height > frameHeight)
			{
				height = frameHeight;
				width = height * aspect;
			}

			if (this.SafeArea43InnerShape != null)
			{
				this.SafeArea43InnerShape.Width = width * 0.9;
				this.SafeArea43InnerShape.Height = height * 0.9;
			}

			if (this.SafeArea43OuterShape != null)
			{
				this.SafeArea43OuterShape.Width = width * 0.98;
				this.SafeArea43OuterShape.Height = height * 0.98;
			}
		}

        /// <summary>
        /// Returns true with a chosen path. Standalone uses a save dialog limited to .hsproj and
        /// remembers the chosen folder. Otherwise a text dialog asks for a name, which becomes the
        /// assets User folder plus name.hsproj; that folder part is lowercased.
        /// </summary>
        private bool RequestFilename(string DialogTitle, ref string name)
        {
            if (IsStandalone)
            {
                var saveDlgNW = new System.Windows.Forms.SaveFileDialog();
                saveDlgNW.InitialDirectory = _lastProjecDir;
                saveDlgNW.Title = LocalizedString.GetStringResource("SaveProject");
                saveDlgNW.DefaultExt = "hsproj";
                saveDlgNW.FileName = "Untitled.hsproj";
                saveDlgNW.Filter = "Holoset Project|*.hsproj";
                if (saveDlgNW.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    name = saveDlgNW.FileName;
                    _lastProjecDir = string.IsNullOrEmpty(name) ? "" : Path.GetDirectoryName(name);
                    UserHandler.GetUserHandler().SetAttribute("last_project_directory", _lastProjecDir, "holoset_app", false);
                    return true;
                }
                name = string.Empty;
                return false;
            }
            var txtEntryDlg = new TextEntryDialog();
            txtEntryDlg.Owner = (System.Windows.Window)ParentApp;
            txtEntryDlg.Dialog_Title.Content = DialogTitle;
            txtEntryDlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            txtEntryDlg.OKButton.Content = LocalizedString.GetStringResource("Ok");
            txtEntryDlg.CancelButton.Content = LocalizedString.GetStringResource("Cancel");
            txtEntryDlg.TextBoxLabel.Content = LocalizedString.GetStringResource("Filename");
            var tail = Path.GetFileNameWithoutExtension(Path.GetFileName(this.ProjectName));
            // NOTE:the raw assets of live fx are my documents!
            var myDocumentsPath = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Assets).ToLower();
            myDocumentsPath += @"User\";
            // Suggests "My " when the project already lies in that User folder, otherwise the
            // current project name.
            txtEntryDlg.TextEntryField = ProjectName.ToLower().Contains(myDocumentsPath) ? "My " : ProjectName ?? "";
            var dlgResult = txtEntryDlg.ShowDialog();
            if (dlgResult == true)
            {
                name = System.IO.Path.Combine(myDocumentsPath, txtEntryDlg.TextEntryField + ".hsproj");
                return true;
            }
            name = string.Empty;
            return false;
        }

        /// <summary>
        /// Display name derived by the FileName setter; export paths and the filename dialogs use
        /// it.
        /// </summary>
        private string ProjectName { get; set; }
        private void MinimizeButton_Clicked(object sender, EventArgs e)
        {
            if (Application.Current != null && Application.Current.MainWindow != null)
                Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Win32 declarations. The HWND_ values are the insert-after handles SetWindowPos accepts,
        /// and the SWP_ values are its flag bits, combined with bitwise OR.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr FindWindow(IntPtr strClassName, string strWindowName);
        [DllImport("user32")]
        private static extern int SetWindowPos(IntPtr hWnd, int hwndInsertAfter, int x, int y, int cx, int cy, uint wFlags);
        public const int HWND_TOP = 0;
        public const int HWND_BOTTOM = 1;
        public const int HWND_TOPMOST = -1;
        public const int HWND_NOTOPMOST = -2;
        const uint SWP_NOSIZE = 0x1;
        const uint SWP_NOMOVE = 0x2;
        const uint SWP_NOACTIVATE = 0x0010;
        [DllImport("user32.dll")]
        private static extern IntPtr SetFocus(IntPtr hWnd);
    }
}
