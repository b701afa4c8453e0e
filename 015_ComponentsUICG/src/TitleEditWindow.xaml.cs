/*
 * Runs a WPF editor window for one title page. It loads the page named by Filename into a preview
 * renderer, places a TextControl over each text line and an ImageControl over each image on
 * PreviewCanvas, and redraws after edits. Changes to text, width, style, position, leading, images
 * and layer visibility are applied to the renderer's objects and also sent as named shortcuts
 * built from the host's ShortcutsPrefix, while an ITitleHost handles loading, clearing,
 * navigation, export and duplication. ChangePage rebuilds everything for a new Filename, and the
 * loadingState and newselection flags stop handlers from acting while a page loads or while a
 * selection's style is copied into the Style properties. A background thread renders layer
 * thumbnails when UpdatePreview signals it, a lock-guarded key map lets data link notifications
 * trigger redraws, and a window hook keeps the window on the primary screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;

using Components.UI.VideoControls;
using Components.UI.VideoControls.CG;
using Components.UI.CG;
using Components.UI.CG.GDI;
using Components.UI.Config;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Shortcuts;

using NotificationSystem = Components.UI.Config.NotificationSystem;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Framework.UI;

using System.Collections.ObjectModel;
using System.Windows.Shapes;
using System.Linq;
using System.Xml.Linq;
using FrameWork.Communication4.CLR;
using FrameWork.Versions.CLR;
using FrameWork.Data.DataLink;



namespace Components.UI.CG
{
    public partial class TitleEditWindow : Window, ITitleEditor, IHasDatalink
    {
        #region statics
        /// <summary>
        /// Used only by ResizeWindow, which sends a system command to this window's own handle so
        /// that the system runs an interactive resize of the borderless window.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState, [Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszBuff, int cchBuff, uint wFlags);

        [DllImport("user32.dll")]
        public static extern bool GetKeyboardState(byte[] lpKeyState);

        /// <summary>
        /// IsPrintableChar calls this with MAPVK_VK_TO_CHAR to turn a WPF key, converted to a
        /// virtual key, into the character it produces, or a control character when it produces
        /// none.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern uint MapVirtualKey(uint uCode, MapType uMapType);
        /// <summary>
        /// The member values are passed unchanged to MapVirtualKey as its translation mode, so they
        /// must keep the numbers declared here.
        /// </summary>
        public enum MapType : uint
        {
            MAPVK_VK_TO_VSC = 0x0,
            MAPVK_VSC_TO_VK = 0x1,
            MAPVK_VK_TO_CHAR = 0x2,
            MAPVK_VSC_TO_VK_EX = 0x3,
        }

        /// <summary>
        /// ResizeWindow adds the numeric value of a member to a base system command, so each number
        /// picks the edge or corner the system drags; renumbering a member changes which edge is
        /// resized.
        /// </summary>
        public enum ResizeDirection : int
        {
            Left = 1,
            Right = 2,
            Top = 3,
            TopLeft = 4,
            TopRight = 5,
            Bottom = 6,
            BottomLeft = 7,
            BottomRight = 8,
        }

        /// <summary>
        /// WndProc copies this struct from the message's lParam with Marshal.PtrToStructure and
        /// writes it back after clamping, so the field order and field types must match the native
        /// layout; x and y are the proposed window position.
        /// </summary>
        internal struct WINDOWPOS
        {
            public IntPtr hwnd;
            public IntPtr hwndInsertAfter;
            public int x;
            public int y;
            public int cx;
            public int cy;
            public int flags;
        }

        /// <summary>
        /// Read once, when the type is first used, and compared without regard to case; when true,
        /// the load browser offers animated graphics as well as titles.
        /// </summary>
        private static readonly bool _supportsAnimatedTitles = Access.Setting("/features/animated_titles").Equals("true", StringComparison.OrdinalIgnoreCase);
        #endregion

        #region dependencies
        /// <summary>
        /// Typed as object; the code treats it as a page item only when its runtime type is exactly
        /// FBBinDataItem, so a subclass is handled like any other item.
        /// </summary>
        public static readonly DependencyProperty CurrentPlaylistItemProperty =
            DependencyProperty.Register("CurrentPlaylistItem", typeof(object), typeof(TitleEditWindow));

        /// <summary>
        /// Defaults to an empty string, which ChangePage treats as "no page". Changes go through
        /// OnFilenameChanged, which rebuilds only once the first render has happened.
        /// </summary>
        public static readonly DependencyProperty FilenameProperty =
            DependencyProperty.Register("Filename", typeof(String), typeof(TitleEditWindow),
                new UIPropertyMetadata("", new PropertyChangedCallback(OnFilenameChanged)));

        /// <summary>
        /// The Style properties hold the selected line's style for the bindings; each change runs
        /// Properties_Changed, which writes to the selected line unless a new selection is being
        /// copied in. The defaults are Arial and 72.
        /// </summary>
        public static readonly DependencyProperty StyleFontFamilyProperty =
            DependencyProperty.Register("StyleFontFamily", typeof(string), typeof(TitleEditWindow),
                new UIPropertyMetadata("Arial", new PropertyChangedCallback(Properties_Changed)));

        public static readonly DependencyProperty StyleFontSizeProperty =
            DependencyProperty.Register("StyleFontSize", typeof(double), typeof(TitleEditWindow),
                new UIPropertyMetadata(72.0, new PropertyChangedCallback(Properties_Changed)));

        public static readonly DependencyProperty StyleItalicProperty =
            DependencyProperty.Register("StyleItalic", typeof(bool), typeof(TitleEditWindow),
                new UIPropertyMetadata(false, new PropertyChangedCallback(Properties_Changed)));

        public static readonly DependencyProperty StyleBoldProperty =
            DependencyProperty.Register("StyleBold", typeof(bool), typeof(TitleEditWindow),
                new UIPropertyMetadata(false, new PropertyChangedCallback(Properties_Changed)));

        public static readonly DependencyProperty StyleUnderlineProperty =
              DependencyProperty.Register("StyleUnderline", typeof(bool), typeof(TitleEditWindow),
                  new UIPropertyMetadata(false, new PropertyChangedCallback(Properties_Changed)));

        public static readonly DependencyProperty StyleAllCapsProperty =
              DependencyProperty.Register("StyleAllCaps", typeof(bool), typeof(TitleEditWindow),
                  new UIPropertyMetadata(false, new PropertyChangedCallback(Properties_Changed)));

        /// <summary>
        /// True only while a text line is selected; the selection handlers set it and ChangePage
        /// and clicks on a CGPath clear it.
        /// </summary>
        public static readonly DependencyProperty TextControlEnableProperty =
                DependencyProperty.Register("TextControlEnable", typeof(bool), typeof(TitleEditWindow),
                    new UIPropertyMetadata(false));

        public static readonly DependencyProperty TitleBarTextProperty =
            DependencyProperty.Register("TitleBarText", typeof(string), typeof(TitleEditWindow),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Switching this runs UpdateSimpleEdit through OnSimpleEditChanged, which swaps the full
        /// and simple layouts.
        /// </summary>
        public static readonly DependencyProperty IsSimpleEditProperty =
            DependencyProperty.Register("IsSimpleEdit", typeof(bool),
                typeof(TitleEditWindow), new PropertyMetadata(false, OnSimpleEditChanged));

        /// <summary>
        /// Holds the layers of the item's last layer state, or null when the page has none;
        /// ChangePage resets it before each load.
        /// </summary>
        public static readonly DependencyProperty LayersProperty =
                        DependencyProperty.Register("Layers", typeof(ObservableCollection<CgLayer>),
                                               typeof(TitleEditWindow), new PropertyMetadata(null));

        /// <summary>
        /// Raised by Close_Window and by Escape; the window only raises this bubbling event and
        /// leaves closing to whoever handles it.
        /// </summary>
        public static readonly RoutedEvent RequestCloseEvent = EventManager.RegisterRoutedEvent("SelectImage", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TitleEditWindow));
        #endregion
        #region fields
        /// <summary>
        /// Null when nothing is selected. Only the selection handlers assign it, and DeselectAll
        /// clears it and undoes the extra WidthUpdated subscription made at selection time.
        /// </summary>
        public TextControl SelectedCGText = null;		//The selected caption graphic
        /// <summary>
        /// Set by ChangePage from the item; ExportTitle uses it to pick the file type and
        /// extension.
        /// </summary>
        private bool _isAnimated = false;
        private ObservableCollection<Processing.Text.CLR.MappedFont> allfonts;
        /// <summary>
        /// True only while a selection copies its line's style into the Style properties, so
        /// Properties_Changed does not write those same values back or send shortcuts for them.
        /// </summary>
        private bool newselection = false;

        /// <summary>
        /// Set after the first ChangePage in OnContentRendered; until then Filename changes do not
        /// rebuild the page.
        /// </summary>
        private bool _windowInitialized = false;
        /// <summary>
        /// 274 equals 0x112, the same value as the local constant declared inside ResizeWindow.
        /// </summary>
        private const int WM_SYSCOMMAND = 274;
        /// <summary>
        /// The only message the WndProc hook acts on; every other message passes through untouched.
        /// </summary>
        private const int WINDOWPOSCHANGING = 70;

        /// <summary>
        /// Assigned in InitializeWindowSource and set to null in CloseTitleEdit; ResizeWindow and
        /// CloseTitleEdit read its handle, so both need the source to exist.
        /// </summary>
        private HwndSource hwndSource; //to hook in window procedures	
        /// <summary>
        /// Change it through TitleHost so the event subscriptions and the custom positioning
        /// control follow the host.
        /// </summary>
        private ITitleHost m_TitleHost = null;
        /// <summary>
        /// Data link state; Sync is called before each GetData so DatabaseList holds current key
        /// and value pairs.
        /// </summary>
        private StateData<FrameWork.Data.DataLink.settings.Builder> m_dlState;

        /// <summary>
        /// The renderer shared by all pages: ChangePage points it at a new file, the overlays edit
        /// its lines and images, and UpdatePreview redraws it and shows its ImageSource.
        /// </summary>
        private Processing.Text.CLR.Preview m_preview = new Processing.Text.CLR.Preview(854, 480);
        /// <summary>
        /// Filled by ChangePage and by CloseTitleEdit from the first text line's text.
        /// </summary>
        private string m_sampleText = "";
        private TextControl m_firstTextItem = null;
        private IntPtr retInt = IntPtr.Zero;
        /// <summary>
        /// True only when the "dev_only" setting is exactly "false"; any other value turns off the
        /// window clamping in WndProc.
        /// </summary>
        private bool lockmouse = (Access.Setting("dev_only") == "false") ? true : false;


        /// <summary>
        /// Snapshot of data link key to value for keys referenced by image filenames; rebuilt by
        /// AttachDataLinkHandlers and read by OnDataLinkChanged, all under
        /// m_imageKeyNamesLockObject.
        /// </summary>
        Dictionary<string, string> m_imageKeyNamesList = new Dictionary<string, string>();
        object m_imageKeyNamesLockObject = new object();


        /// <summary>
        /// Set to the first tab index handed out in ChangePage, which is 500.
        /// </summary>
        private int m_firstindex = int.MaxValue;

        #endregion
        #region Properties
        /// <summary>
        /// Copied into each TextControl when ChangePage builds it, so changing this later only
        /// affects pages built afterwards.
        /// </summary>
        public bool UseDataLink { get; set; }
        public bool OpenedPlaying { get; set; }
        public string SampleText
        {
            get
            {
                return m_sampleText;
            }
            set
            {
                m_sampleText = value;
            }
        }


        public ITitleHost TitleHost
        {
            get
            {
                return m_TitleHost;
            }
            set
            {
                // Assigning the same host again does nothing, so its handlers are not subscribed
                // twice.
                if (value != m_TitleHost)
                {
                    // Unsubscribe from the old host before the swap so its preview and editor
                    // requests stop reaching this window.
                    if (m_TitleHost != null)
                    {
                        m_TitleHost.UpdatePreviewRequest -= OnUpdatePreviewRequest;
                        m_TitleHost.UpdateEditorRequest -= OnUpdateEditorRequest;
                    }

                    // The positioning area is emptied and hidden on each change of host, including
                    // a change to null.
                    PositioningGrid.Children.Clear();
                    PositioningGrid.Visibility = Visibility.Collapsed;
                    m_TitleHost = value;

                    if (m_TitleHost != null)
                    {
                        // Only a host that reports a custom control gets the positioning area
                        // shown and filled.
                        if (m_TitleHost.HasCustonControl())
                        {
                            m_TitleHost.AttachCustomControl(this, PositioningGrid);
                            PositioningGrid.Visibility = Visibility.Visible;
                        }
                        m_TitleHost.UpdatePreviewRequest += OnUpdatePreviewRequest;
                        m_TitleHost.UpdateEditorRequest += OnUpdateEditorRequest;
                    }

                }
            }
        }

        public bool IsAnimated
        {
            get { return _isAnimated; }
            set { _isAnimated = value; }
        }

        private void OnUpdatePreviewRequest(object sender, EventArgs e)
        {
            NetUtilities.InvokeIfNecessary(() =>
            {
                // Requests for items that are not FBBinDataItem are ignored, including the redraw.
                var item = CurrentPlaylistItem as FBBinDataItem;

                if (item == null)
                    return;

                if (item.ExtraData != null)
                {
                    // loadingState is held true around ApplyXml so LayerMenuClicked ignores clicks
                    // that arrive while the page XML is reapplied.
                    loadingState = true;
                    m_preview.ApplyXml(item.ExtraData.ToString());
                    loadingState = false;
                }

                // The last entry of LayerStates is the current state; each layer's group in the
                // renderer gets the negated IsVisible, so a hidden layer passes true.
                if (item.HasLayers)
                {
                    foreach (var l in item.LayerStates.Last().Layers)
                        m_preview.UpdateGroup(l.Name, !l.IsVisible);
                }

                UpdatePreview();
            });
        }
        #endregion

        #region dependency props

        public object CurrentPlaylistItem
        {
            get { return GetValue(CurrentPlaylistItemProperty); }
            set { SetValue(CurrentPlaylistItemProperty, value); }
        }

        public String Filename
        {
            get { return (String)GetValue(FilenameProperty); }
            set { SetValue(FilenameProperty, value); }
        }

        public string StyleFontFamily
        {
            get { return (string)GetValue(StyleFontFamilyProperty); }
            set { SetValue(StyleFontFamilyProperty, value); }
        }

        public double StyleFontSize
        {
            get { return (double)GetValue(StyleFontSizeProperty); }
            set { SetValue(StyleFontSizeProperty, value); }
        }

        public bool StyleItalic
        {
            get { return (bool)GetValue(StyleItalicProperty); }
            set { SetValue(StyleItalicProperty, value); }
        }

        public bool StyleBold
        {
            get { return (bool)GetValue(StyleBoldProperty); }
            set { SetValue(StyleBoldProperty, value); }
        }

        public bool StyleUnderline
        {
            get { return (bool)GetValue(StyleUnderlineProperty); }
            set { SetValue(StyleUnderlineProperty, value); }
        }

        public bool StyleAllCaps
        {
            get { return (bool)GetValue(StyleAllCapsProperty); }
            set { SetValue(StyleAllCapsProperty, value); }
        }


        public bool TextControlEnable
        {
            get { return (bool)GetValue(TextControlEnableProperty); }
            set { SetValue(TextControlEnableProperty, value); }
        }

        public string TitleBarText
        {
            get { return (string)GetValue(TitleBarTextProperty); }
            set { SetValue(TitleBarTextProperty, value); }
        }

        public bool IsSimpleEdit
        {
            get { return (bool)GetValue(IsSimpleEditProperty); }
            set { SetValue(IsSimpleEditProperty, value); }
        }

        /// <summary>
        /// Bound as the presets list in simple mode by OnLoaded.
        /// </summary>
        public ObservableCollection<FBBinDataItem> SimplePresets { get; set; }
        public ObservableCollection<CgLayer> Layers
        {
            get { return (ObservableCollection<CgLayer>)GetValue(LayersProperty); }
            set { SetValue(LayersProperty, value); }
        }
        #endregion dependency props

        #region ITitleEditor
        /// <summary>
        /// These explicit ITitleEditor members forward to the Window's own members, letting the
        /// host move, own, show and close the editor through the interface.
        /// </summary>
        event EventHandler ITitleEditor.Closed
        {
            add { Closed += value; }
            remove { Closed -= value; }
        }

        double ITitleEditor.Top
        {
            get { return Top; }
            set { Top = value; }
        }

        double ITitleEditor.Left
        {
            get { return Left; }
            set { Left = value; }
        }

        Window ITitleEditor.Owner
        {
            get { return Owner; }
            set { Owner = value; }
        }

        void ITitleEditor.Show()
        {
            Show();
        }

        void ITitleEditor.Close()
        {
            Close();
        }
        #endregion ITitleEditor



        /// <summary>
        /// Used as the starting folder of the export dialog in ExportTitle.
        /// </summary>
        String _lastExportDir = String.Empty;
        /// <summary>
        /// Starts true, so layer clicks are ignored until ChangePage has applied the first page and
        /// cleared it.
        /// </summary>
        bool loadingState = true;


        #region constructor
        public TitleEditWindow()
        {
            // Built before InitializeComponent, so the data link state exists before any page is
            // loaded; the callback object is given this window.
            m_dlState = new StateData<FrameWork.Data.DataLink.settings.Builder>("DataLink.settings", FrameWork.Data.DataLink.settings.CreateBuilder(),
                new DataLinkCallback(this));

            OpenedPlaying = false;
            UseDataLink = false;
            InitializeComponent();
            // Shows the renderer's current image; UpdatePreview assigns it again after each
            // redraw.
            PreviewImage.Source = m_preview.ImageSource;


            // FontComboChanged reads a MappedFont from this list and sets StyleFontFamily to its
            // GDIName.
            allfonts = FontHandler.Instance.FontCollection();
            Font_Combobox.ItemsSource = allfonts;

            // An HwndSource exists only once the native window is created, so the WndProc hook is
            // added from SourceInitialized rather than here.
            SourceInitialized += InitializeWindowSource;
            // A background thread does not keep the process alive; it waits for signals from
            // UpdateLayerThumbs and ends after OnClosed.
            Thread th = new Thread(UpdateLayerThumbsProc) { IsBackground = true, Name = "UI:TitleEditWindowLayerThumbnails" };
            th.Start();
        }
        #endregion

        #region Events
        #region commands
        private void OnLoadButtonClicked(object sender, RoutedEventArgs e)
        {
            // Loading is done by the host, so without one the button does nothing.
            if (m_TitleHost == null)
                return;

            Window parent = Application.Current.MainWindow;
            var fileController = new XDFileBrowserController();
            // An error is reported but the result is still examined; the host loads a file only
            // when exactly one asset was chosen, so zero or several selections load nothing.
            fileController.FileBrowserFinished += (s, ee) =>
            {
                if (!string.IsNullOrEmpty(ee.Error))
                {
                    NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.Medium);
                }

                if (ee.ListOfAssets.Count() == 1)
                {
                    m_TitleHost.Load(this, ee.ListOfAssets.FirstOrDefault().Uri.LocalPath);
                }
            };

            // With animated titles enabled, both the Animg and Titles shortcut types are offered
            // and shown; otherwise only Titles.
            if (_supportsAnimatedTitles)
                fileController.OpenFileBrowser(parent, SelectionMode.Single,
                    (DirectoryProperties.ShortcutType.Animg | DirectoryProperties.ShortcutType.Titles),
                    (DirectoryProperties.ShortcutType.Animg | DirectoryProperties.ShortcutType.Titles));
            else
                fileController.OpenFileBrowser(parent, SelectionMode.Single, DirectoryProperties.ShortcutType.Titles, DirectoryProperties.ShortcutType.Titles);
        }

        private void OnClearButtonClicked(object sender, RoutedEventArgs e)
        {
            if (m_TitleHost == null)
                return;

            // The host decides whether clearing is allowed; when it says no, nothing happens.
            if (m_TitleHost.IsClearAvailable(this) == false)
                return;

            m_TitleHost.Clear(this);
        }

        private void LayerMenuClicked(object sender, RoutedEventArgs e)
        {
            // Ignored while a page is loading, with no host, or with an empty ShortcutsPrefix,
            // because the shortcut name below needs the prefix.
            if (loadingState || TitleHost == null || string.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
                return;

            FrameworkElement item = sender as FrameworkElement;

            // Only a DataContext whose type is exactly CgLayer is accepted; subclasses are
            // rejected here.
            if (item == null || item.DataContext == null || item.DataContext.GetType() != typeof(CgLayer))
                return;

            CgLayer layer = item.DataContext as CgLayer;

            if (layer == null)
                return;

            // The visibility flips even when the current item is not an FBBinDataItem; the
            // following return then skips only the preview update and the shortcut.
            layer.IsVisible = !layer.IsVisible;
            if (CurrentPlaylistItem as FBBinDataItem == null)
                return;

            // This calls Redraw which should trigger updated thumbnails on all layers
            // Doing it there instead of duplicating the behavior
            m_preview.UpdateGroup(layer.Name, !layer.IsVisible);
            UpdatePreview();

            var itemIndex = TitleHost.GetItemIndex(this);

            // Example: a visible layer becomes hidden by the toggle above, so the shortcut carries
            // the layer's name and a value of true.
            ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
            shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_layer_enabled";
            shortcutArgs.SetValue("layer_name", layer.Name);
            shortcutArgs.SetValue("value", !layer.IsVisible);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

            // Marking the click handled stops it from bubbling on to the enclosing menu.
            e.Handled = true;
        }
        #endregion

        private void InitializeWindowSource(object sender, EventArgs e)
        {
            // The sender is this window, so the source found is the window's own HwndSource.
            hwndSource = PresentationSource.FromVisual((Visual)sender) as HwndSource;
            hwndSource.AddHook(new HwndSourceHook(WndProc));
        }

        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            // UpdateSimpleEdit runs first so the visibility set below for full mode is applied on
            // top of the layout.
            UpdateSimpleEdit();
            this.Focus();
            if (IsSimpleEdit == false)
            {

                // For page items, title navigation and duplication are hidden and export stays;
                // for any other item only export is hidden.
                if (CurrentPlaylistItem != null && CurrentPlaylistItem.GetType() == typeof(FBBinDataItem))
                {
                    NextTitleButton.Visibility = Visibility.Hidden;
                    PreviousTitleButton.Visibility = Visibility.Hidden;
                    Save_and_Duplicate.Visibility = Visibility.Hidden;
                }
                else
                {

                    TitleExportButton.Visibility = Visibility.Hidden;
                }

                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
            else
            {
                // In simple mode the presets combo is filled instead of moving focus.
                HlcPresetsCombo.ItemsSource = SimplePresets;
            }
        }

        /// <summary>
        /// Button states are refreshed on each render, but the page itself is built only once here;
        /// later rebuilds come from Filename changes.
        /// </summary>
        private void OnContentRendered(object sender, EventArgs e)
        {
            if (m_TitleHost != null)
            {
                // PreviousTitleButton is not updated here; ChangePage sets it.
                NextTitleButton.IsEnabled = m_TitleHost.IsNextTitleAvailable(this);
                LoadButton.Visibility = m_TitleHost.IsLoadAvailable(this) ? Visibility.Visible : Visibility.Collapsed;
                ClearButton.Visibility = m_TitleHost.IsClearAvailable(this) ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                PreviousTitleButton.IsEnabled = false;
                NextTitleButton.IsEnabled = false;
                LoadButton.IsEnabled = false;
                ClearButton.IsEnabled = false;
            }

            if (_windowInitialized)
                return;

            ChangePage();
            _windowInitialized = true;
        }

        private static void OnFilenameChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TitleEditWindow tew = (TitleEditWindow)sender;

            if (tew == null)
                return;

            // Before the first render the change is ignored, because OnContentRendered builds the
            // page from whatever Filename holds then.
            if (tew._windowInitialized == false)
                return;

            tew.ChangePage();
        }

        /// <summary>
        /// Rebuilds the editor for the current Filename. Data link tracking and the selection are
        /// dropped first, and loadingState stays true while the page XML is applied. This keeps
        /// layer clicks and style callbacks from acting on a half-loaded page.
        /// </summary>
        private void ChangePage()
        {
            DetachDataLinkHandlers();
            loadingState = true;
            // Clearing Layers first hides the previous page's layers if the new item has none.
            Layers = null;
            DeselectAll();
            TextControlEnable = false;
            m_preview.Filename = Filename;
            LayersMenu.Visibility = Visibility.Collapsed;

            // The old overlays are removed before new ones are built from the renderer's lines and
            // images.
            PreviewCanvas.Children.Clear();

            // With an empty Filename no overlays are built and the data link map stays empty; only
            // the redraw and button updates below run.
            if (Filename.Length > 0)
            {
                IsAnimated = false;
                // Page XML is applied only for an item whose type is exactly FBBinDataItem and
                // that has ExtraData; other items rely on the renderer loading its Filename.
                if (CurrentPlaylistItem != null && CurrentPlaylistItem.GetType() == typeof(FBBinDataItem))
                {
                    PresetsPopupButton.Visibility = IsSimpleEdit ? Visibility.Collapsed : Visibility.Visible;
                    FBBinDataItem item = CurrentPlaylistItem as FBBinDataItem;

                    if (item != null && item.ExtraData != null)
                    {
                        loadingState = true;
                        m_preview.ApplyXml(item.ExtraData.ToString());
                        // Underline is disabled for animated items, and IsAnimated later picks the
                        // export format.
                        Underline_button.IsEnabled = !item.IsAnimated;
                        IsAnimated = item.IsAnimated;

                        // The layers menu appears only when the last layer state holds at least
                        // one layer.
                        if (item.LayerStates.Count > 0 && item.LayerStates.Last().Layers.Count > 0)
                        {
                            Layers = item.LayerStates.Last().Layers;
                            LayersMenu.Visibility = Visibility.Visible;
                        }
                    }
                }

                // loadingState is cleared before the overlays are built, so later layer clicks are
                // acted on.
                loadingState = false;

                // Images are numbered in the order the renderer lists them; that number is sent as
                // image_number in image shortcuts.
                int index = 0;
                foreach (Processing.Text.CLR.Image image in m_preview.Images)
                {
                    // The match ignores case because the name is lowered first, so
                    // "Logo_PLACEHOLDER.png" is made clickable too.
                    if (image.Filename.ToLower().Contains("_placeholder"))
                        image.IsClickable = true;

                    ImageControl cgImage = new ImageControl();
                    cgImage.Image = image;
                    cgImage.Index = index++;

                    cgImage.ImageChanged += OnImageUpdated;
                    cgImage.FillChanged += OnImageFillUpdated;

                    PreviewCanvas.Children.Add(cgImage);
                }

                // Text lines get consecutive tab indexes from 500: with three lines they get 500,
                // 501 and 502, following the renderer's order.
                int tabindex = 500;
                m_firstindex = tabindex;

                foreach (Processing.Text.CLR.TextLine textLine in m_preview.Lines)
                {
                    TextControl cgText = new TextControl();
                    cgText.UseDataLink = UseDataLink;
                    cgText.TextLine = textLine;
                    cgText.TabIndex = tabindex++;
                    cgText.IsTabStop = true;
                    cgText.Focusable = true;
                    // RemoveKeydown takes off this same set of handlers when the window is closed.
                    cgText.PreviewKeyDown += OnKeyDown;
                    cgText.PreviewTextInput += thechild_PreviewTextInput;
                    cgText.TextUpdated += OnTextUpdated;
                    cgText.WidthUpdated += OnWidthUpdated;
                    cgText.GotFocus += OnSelected;
                    cgText.MouseUp += ItemPreviewMouseUp;
                    PreviewCanvas.Children.Add(cgText);
                }

                // SampleText takes the first text item's text only when that item and its text
                // exist; otherwise it is emptied.
                if (m_firstTextItem != null && m_firstTextItem.TextLine != null && !String.IsNullOrEmpty(m_firstTextItem.TextLine.Text))
                {
                    SampleText = m_firstTextItem.TextLine.Text;
                }
                else
                {
                    SampleText = String.Empty;
                }

                // The data link map is built after the renderer holds the new page, since it is
                // read from the page's image filenames.
                AttachDataLinkHandlers();
            }

            UpdatePreview();

            // Navigation and load or clear availability are asked of the host again because they
            // can depend on the new item.
            if (m_TitleHost != null)
            {
                PreviousTitleButton.IsEnabled = m_TitleHost.IsPreviousTitleAvailable(this);
                NextTitleButton.IsEnabled = m_TitleHost.IsNextTitleAvailable(this);
                LoadButton.Visibility = m_TitleHost.IsLoadAvailable(this) ? Visibility.Visible : Visibility.Collapsed;
                ClearButton.Visibility = m_TitleHost.IsClearAvailable(this) ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                PreviousTitleButton.IsEnabled = false;
                NextTitleButton.IsEnabled = false;
                LoadButton.IsEnabled = false;
                ClearButton.IsEnabled = false;
            }

            // Focus moves to the window and then to its first tab stop so keyboard handling works
            // right after a page change.
            this.Focus();
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }

        private void AttachDataLinkHandlers()
        {
            lock (m_imageKeyNamesLockObject)
            {
                // The map is cleared first so keys from the previous page cannot trigger redraws
                // for this one.
                m_imageKeyNamesList.Clear();

                if (m_preview == null)
                    return;

                Dictionary<String, String> m_imageKeyNamesListAll = new Dictionary<String, String>();
                // Sync refreshes the data link state before DatabaseList is read.
                m_dlState.Sync();
                var dlList = m_dlState.GetData().DatabaseList;

                foreach (var t in dlList)
                {
                    m_imageKeyNamesListAll[t.Key] = t.Value;
                }

                // Only image filenames containing "%" refer to data link keys. Example: "%Score%"
                // becomes "Score", matches the key "score" without regard to case, and is stored
                // under "score" with its current value.
                foreach (Processing.Text.CLR.Image image in m_preview.Images)
                {
                    if (!image.Filename.Contains("%"))
                        continue;

                    string imageName = image.Filename.Replace("%", "");
                    foreach (var t in dlList)
                    {
                        if (String.Compare(t.Key, imageName, true) != 0)
                            continue;

                        // When several images refer to the same key, the entry is overwritten with
                        // the same current value rather than added twice.
                        if (m_imageKeyNamesList.ContainsKey(t.Key))
                        {
                            m_imageKeyNamesList[t.Key] = t.Value;
                            break;
                        }
                        m_imageKeyNamesList.Add(t.Key, t.Value);
                        break;
                    }
                }
            }
        }

        private void DetachDataLinkHandlers()
        {
            lock (m_imageKeyNamesLockObject)
            {
                // With the map empty, OnDataLinkChanged returns at once, so no redraws happen
                // while a page is being rebuilt or after closing.
                m_imageKeyNamesList.Clear();

            }
        }

        /// <summary>
        /// Called by the data link. It redraws only when a tracked key's value differs from the
        /// snapshot taken at attach time. With nothing tracked it returns at once. The redraw is
        /// sent to the UI thread after the lock is released.
        /// </summary>
        public void OnDataLinkChanged()
        {
            bool changed = false;
            lock (m_imageKeyNamesLockObject)
            {
                if (m_imageKeyNamesList.Count < 1)
                    return;

                m_dlState.Sync();
                var dlList = m_dlState.GetData().DatabaseList;
                // Only keys in the snapshot are compared; keys added later are ignored. Example:
                // snapshot {"score":"1"} and current "2" gives a redraw. The snapshot is not
                // updated here, so it keeps differing until AttachDataLinkHandlers runs again.
                foreach (var t in dlList)
                {
                    if (m_imageKeyNamesList.ContainsKey(t.Key) &&
                        m_imageKeyNamesList[t.Key] != t.Value)
                    {
                        changed = true;
                        break;
                    }
                }
            }
            // The redraw is handed to the UI thread after the lock is released, so the lock is not
            // held while the renderer draws.
            if (changed)
            {
                NetUtilities.InvokeIfNecessary(() =>
                {
                    UpdatePreview();
                });

            }
        }

        private void UpdatePreview()
        {
            // UpdatePreview redraws the renderer, then moves each overlay onto its object's
            // rectangle and hides overlays of disabled objects, then updates host-driven state,
            // the All layers marker and the thumbnail signal.
            if (m_preview == null)
                return;

            m_preview.Redraw();

            PreviewImage.Source = m_preview.ImageSource;

            if (PreviewCanvas == null)
                return;

            // Example: a line whose Rect is left 100, top 50, width 300, height 40 gets a
            // TextControl at canvas 100,50 sized 300 by 40.
            foreach (object o in PreviewCanvas.Children)
            {
                if (o is TextControl)
                {
                    TextControl cgText = o as TextControl;

                    if (cgText == null || cgText.TextLine == null)
                        continue;

                    cgText.Visibility = cgText.TextLine.Enabled ? Visibility.Visible : Visibility.Collapsed;
                    cgText.Width = cgText.TextLine.Rect.Width;
                    cgText.Height = cgText.TextLine.Rect.Height;
                    Canvas.SetLeft(cgText, cgText.TextLine.Rect.Left);
                    Canvas.SetTop(cgText, cgText.TextLine.Rect.Top);
                }
                else if (o is ImageControl)
                {
                    ImageControl cgImage = o as ImageControl;

                    if (cgImage == null || cgImage.Image == null)
                        continue;

                    cgImage.Visibility = cgImage.Image.Enabled ? Visibility.Visible : Visibility.Collapsed;
                    cgImage.Width = cgImage.Image.Rect.Width;
                    cgImage.Height = cgImage.Image.Rect.Height;
                    Canvas.SetLeft(cgImage, cgImage.Image.Rect.Left);
                    Canvas.SetTop(cgImage, cgImage.Image.Rect.Top);
                }
            }

            // The host sets the window title and decides whether duplicating is available; without
            // a host duplicating is off.
            if (TitleHost != null)
            {
                TitleHost.SetWindowTitle(this);
                Save_and_Duplicate.IsEnabled = TitleHost.DuplicateEnabled(this);
            }
            else
            {
                Save_and_Duplicate.IsEnabled = false;
            }

            // The All layers marker and a thumbnail refresh follow each redraw.
            UpdateAllState();
            UpdateLayerThumbs();
        }

        private void DeselectAll()
        {
            // The extra WidthUpdated subscription made at selection time is removed;
            // TextControlEnable is left for the callers to clear.
            if (SelectedCGText != null)
            {
                SelectedCGText.Selected = false;
                SelectedCGText.WidthUpdated -= OnWidthUpdated;
            }

            SelectedCGText = null;
        }

        private void RemoveKeydown(Visual myVisual)
        {
            // Walks the whole visual tree below myVisual, depth first, and removes the handlers
            // ChangePage added; only exact TextControl and ImageControl types are matched.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(myVisual, i);

                if (child.GetType() == typeof(TextControl))
                {
                    (child as TextControl).PreviewKeyDown -= OnKeyDown;
                    (child as TextControl).PreviewTextInput -= thechild_PreviewTextInput;
                    (child as TextControl).TextUpdated -= OnTextUpdated;
                    (child as TextControl).WidthUpdated -= OnWidthUpdated;
                    (child as TextControl).GotFocus -= OnSelected;
                    (child as TextControl).MouseUp -= ItemPreviewMouseUp;
                }
                else if (child.GetType() == typeof(ImageControl))
                {
                    (child as ImageControl).ImageChanged -= OnImageUpdated;
                    (child as ImageControl).FillChanged -= OnImageFillUpdated;
                }

                RemoveKeydown(child);
            }
        }

        public void CloseTitleEdit()
        {
            // Data link tracking and the selection are dropped before the overlays are removed.
            DetachDataLinkHandlers();
            DeselectAll();
            LayersMenuHeader.ItemsSource = null;
            m_sampleText = "";

            if (m_preview != null && PreviewCanvas != null)
            {
                // Only the first TextControl in the canvas is used; the loop stops there even when
                // that control has no TextLine, leaving the sample text empty.
                foreach (Visual child in PreviewCanvas.Children)
                {
                    if (child.GetType() == typeof(TextControl))
                    {
                        TextControl control = child as TextControl;

                        if (control != null && control.TextLine != null)
                        {
                            m_sampleText = control.TextLine.Text;
                        }
                        break;
                    }
                }

                // Handlers are removed before the children are cleared, while the controls are
                // still in the visual tree for RemoveKeydown to find.
                RemoveKeydown(PreviewCanvas);
                PreviewCanvas.Children.Clear();
            }

            // The hook is removed and the source released; this needs hwndSource to be set, which
            // it is once SourceInitialized has run.
            SourceInitialized -= InitializeWindowSource;
            hwndSource.RemoveHook(new HwndSourceHook(WndProc));
            hwndSource = null;
        }

        private void Close_Window(object sender, RoutedEventArgs e)
        {
            // Closing is left to the handlers of RequestClose; nothing is closed here.
            RaiseRequestCloseEvent();
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WINDOWPOSCHANGING)
            {
                // Constrain window movements on the monitor. 
                // Otherwise, the mouse pointer disassociates from the window's title bar and window looks like it has frozen.
                if (lockmouse)
                {
                    // The proposed position is read from the message, each edge is checked on its
                    // own, and a clamped position is written back into lParam so the move uses it.
                    var pos = (WINDOWPOS)Marshal.PtrToStructure(lParam, typeof(WINDOWPOS));
                    // Example: with a primary screen 1920 wide and a window 800 wide, maxwidth is
                    // 1120, so a proposed x of 1200 becomes 1120.
                    int maxwidth = Convert.ToInt32(System.Windows.SystemParameters.PrimaryScreenWidth - this.Width);
                    int maxheight = Convert.ToInt32(System.Windows.SystemParameters.PrimaryScreenHeight - this.Height);
                    // A window pushed past the left edge is placed at 0, and a cursor left of the
                    // screen is moved back to 0 so it stays on the title bar.
                    if (pos.x < 0)
                    {
                        pos.x = 0;
                        Marshal.StructureToPtr(pos, lParam, true);
                        handled = true;

                        System.Drawing.Point cp = System.Windows.Forms.Cursor.Position;
                        if (cp.X < 0)
                        {
                            cp.X = 0;
                            System.Windows.Forms.Cursor.Position = cp;
                        }
                    }
                    if (pos.x >= maxwidth)
                    {
                        pos.x = maxwidth;
                        Marshal.StructureToPtr(pos, lParam, true);
                        handled = true;

                        // The cursor limit keeps 16 units from the right edge: on a 1920-wide
                        // screen a cursor at 1910 is moved to 1904.
                        maxwidth = Convert.ToInt32(System.Windows.SystemParameters.PrimaryScreenWidth - 16);
                        System.Drawing.Point cp = System.Windows.Forms.Cursor.Position;
                        if (cp.X >= maxwidth)
                        {
                            cp.X = maxwidth;
                            System.Windows.Forms.Cursor.Position = cp;
                        }
                    }

                    // The top edge works like the left one: y is clamped to 0 and the cursor is
                    // pulled back onto the screen.
                    if (pos.y < 0)
                    {
                        pos.y = 0;
                        Marshal.StructureToPtr(pos, lParam, true);
                        handled = true;

                        System.Drawing.Point cp = System.Windows.Forms.Cursor.Position;
                        if (cp.Y < 0)
                        {
                            cp.Y = 0;
                            System.Windows.Forms.Cursor.Position = cp;
                        }
                    }
                    // The bottom edge works like the right one, with the cursor limit 16 units
                    // above the bottom of the screen.
                    if (pos.y >= maxheight)
                    {
                        pos.y = maxheight;
                        Marshal.StructureToPtr(pos, lParam, true);
                        handled = true;

                        maxheight = Convert.ToInt32(System.Windows.SystemParameters.PrimaryScreenHeight - 16);
                        System.Drawing.Point cp = System.Windows.Forms.Cursor.Position;
                        if (cp.Y >= maxheight)
                        {
                            cp.Y = maxheight;
                            System.Windows.Forms.Cursor.Position = cp;
                        }
                    }
                }
            }

            // Zero is returned in all cases; handled is what tells WPF that the message was dealt
            // with.
            return IntPtr.Zero;
        }

        private void ResizeWindow(ResizeDirection direction)
        {
            //based on http://stackoverflow.com/questions/3175577/wpf-manually-performing-resize-of-window-with-windowstyle-set-tonone
            const int WM_SYSCOMMAND = 0x112;

            // Example: BottomRight is 8, so wParam is 61440 + 8 = 61448.
            SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(61440 + (int)direction), IntPtr.Zero);
        }

        //bodge to avoid the resize cursor sticking
        private void ResetCursor(object sender, MouseEventArgs e)
        {
            // Once the mouse button is released the polling timer stops and the arrow cursor
            // returns.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                MouseTimer.Stop();
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// Runs on the timer started in Resize: while the left button stays down it keeps polling,
        /// and when it is released it stops and restores the arrow.
        /// </summary>
        private void MouseTimerEvent(object sender, EventArgs e)
        {
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                MouseTimer.Stop();
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
            else
            {
                MouseTimer.Start();
            }
        }

        /// <summary>
        /// Polls the mouse button once a second, as set in Resize, so the resize cursor is reset
        /// after a drag.
        /// </summary>
        private DispatcherTimer MouseTimer = new DispatcherTimer();

        private void Resize(object sender, MouseButtonEventArgs e)
        {
            // Presses on a Rectangle within 10 units of an edge start a system resize. Corners are
            // tested before edges, so a point near a corner resizes diagonally; a press in the
            // middle does nothing.
            if (sender is Rectangle)
            {
                MouseTimer.Stop();
                MouseTimer.Tick += MouseTimerEvent;
                MouseTimer.Interval = new TimeSpan(0, 0, 1);
                MouseTimer.Start();
                // The position is taken relative to the window while width and height come from
                // the Rectangle, so the zones assume the Rectangle spans the window.
                Point mousePos = e.GetPosition(this);
                double height = ((Rectangle)sender).ActualHeight;
                double width = ((Rectangle)sender).ActualWidth;
                double offset = 10;

                // Example: on a 400 by 300 rectangle, a press at 395,150 misses the corners and
                // the top and bottom bands, then matches the right band, so the window resizes
                // from the right.
                if (mousePos.X <= offset && mousePos.Y <= offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                    ResizeWindow(ResizeDirection.TopLeft);
                }
                else if (mousePos.X >= width - offset && mousePos.Y <= offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNESW;
                    ResizeWindow(ResizeDirection.TopRight);
                }
                else if (mousePos.X <= offset && mousePos.Y >= height - offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNESW;
                    ResizeWindow(ResizeDirection.BottomLeft);
                }
                else if (mousePos.X >= width - offset && mousePos.Y >= height - offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                    ResizeWindow(ResizeDirection.BottomRight);
                }
                else if (mousePos.X > offset && mousePos.X > offset && mousePos.Y <= offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNS;
                    ResizeWindow(ResizeDirection.Top);
                }
                else if (mousePos.X > offset && mousePos.X > offset && mousePos.Y >= height - offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNS;
                    ResizeWindow(ResizeDirection.Bottom);
                }
                else if (mousePos.X <= offset && mousePos.Y > offset && mousePos.Y < height - offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeWE;
                    ResizeWindow(ResizeDirection.Left);
                }
                else if (mousePos.X >= width - offset && mousePos.Y > offset && mousePos.Y < height - offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeWE;
                    ResizeWindow(ResizeDirection.Right);
                }
            }
        }

        private void DisplayResizeCursor(object sender, MouseEventArgs e)
        {
            // Only sets the hover cursor, using a 5-unit band, which is narrower than the 10-unit
            // band Resize uses: a point 7 units inside the edge shows no resize cursor yet still
            // resizes when pressed.
            if (sender is Rectangle)
            {
                Point mousePos = e.GetPosition(this);
                double height = ((Rectangle)sender).ActualHeight;
                double width = ((Rectangle)sender).ActualWidth;
                double offset = 5;

                if (mousePos.X <= offset && mousePos.Y <= offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                }
                else if (mousePos.X >= width - offset && mousePos.Y <= offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNESW;
                }
                else if (mousePos.X <= offset && mousePos.Y >= height - offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNESW;
                }
                else if (mousePos.X >= width - offset && mousePos.Y >= height - offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                }
                else if (mousePos.X > offset && mousePos.X > offset && mousePos.Y <= offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNS;
                }
                else if (mousePos.X > offset && mousePos.X > offset && mousePos.Y >= height - offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNS;
                }
                else if (mousePos.X <= offset && mousePos.Y > offset && mousePos.Y < height - offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeWE;
                }
                else if (mousePos.X >= width - offset && mousePos.Y > offset && mousePos.Y < height - offset)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeWE;
                }
            }
        }

        private void CheckerboardBackground_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Zero or NaN sizes are skipped so the ratio below never divides by zero.
            if (Double.IsNaN(ViewBox_LetterboxFill.ActualWidth) || Double.IsNaN(ViewBox_LetterboxFill.ActualHeight) || ViewBox_LetterboxFill.ActualWidth == 0 || ViewBox_LetterboxFill.ActualHeight == 0)
                return;

            double scaleW = ViewBox_LetterboxFill.ActualWidth;
            double scaleH = ViewBox_LetterboxFill.ActualHeight;

            // The checkerboard is fitted to 16:9 inside the view box. Example: 1920 by 800 has a
            // ratio of 2.4, above 1.78, so the height is 800 and the width 1422.2; 800 by 800
            // gives width 800 and height 450.
            if (scaleW / scaleH > (1.0 * 16.0) / 9.0)
            {
                CheckerboardBackground.Height = scaleH;
                CheckerboardBackground.Width = scaleH * 16.0 / 9.0;
            }
            else
            {
                CheckerboardBackground.Width = scaleW;
                CheckerboardBackground.Height = scaleW * 9.0 / 16.0;
            }
        }

        private void thechild_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextControl tc = sender as TextControl;
            // Text input is acted on only for the selected line; input to any other TextControl
            // passes on.
            if ((tc == null) || (tc != SelectedCGText)) return;
            if (e.ControlText.Length > 0 && e.ControlText[0] == 22) //Ctrl + V
            {
                IDataObject clipData = System.Windows.Clipboard.GetDataObject();
                String cText = String.Empty;
                // Unicode text is preferred, with plain text used only when no Unicode text is on
                // the clipboard; empty clipboard text leaves the key press unhandled.
                if (clipData.GetDataPresent(System.Windows.DataFormats.UnicodeText))
                {
                    cText = (String)clipData.GetData(System.Windows.DataFormats.UnicodeText);
                    if (cText != String.Empty)
                    {
                        e.Handled = true;
                        SelectedCGText.OpenInputPopup(cText, 1, false);
                    }
                }
                else if (clipData.GetDataPresent(System.Windows.DataFormats.Text))
                {
                    cText = (String)clipData.GetData(System.Windows.DataFormats.Text);
                    if (cText != String.Empty)
                    {
                        e.Handled = true;
                        SelectedCGText.OpenInputPopup(cText, 1, false);
                    }
                }
            }
            else
            {
                // Any other typed text opens the input popup with that text and a position of 1,
                // placing it after the first typed character.
                e.Handled = true;
                SelectedCGText.OpenInputPopup(e.Text, 1, false);
            }
        }
        #region Keyboard commands
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Only events from a TextControl are handled; the Delete, Back, Home and End cases use
            // SelectedCGText directly, so they assume a line is selected.
            if (sender is TextControl)
            {
                KeyConverter kc = new KeyConverter();
                Key key = e.Key;

                switch (key)
                {
                    case Key.Delete:
                        e.Handled = true;
                        SelectedCGText.OpenInputPopup("", 0, false);
                        break;
                    // Backspace drops the last character and puts the position at the end.
                    // Example: "Hello" opens the popup with "Hell" and position 4; empty text
                    // opens it with "" and position 0.
                    case Key.Back:
                        e.Handled = true;
                        string str = string.Empty;
                        if (SelectedCGText.TextLine != null && !string.IsNullOrEmpty(SelectedCGText.TextLine.Text))
                        {
                            str = SelectedCGText.TextLine.Text.Remove(SelectedCGText.TextLine.Text.Length - 1);
                        }

                        SelectedCGText.OpenInputPopup(str, str.Length, false);
                        break;
                    // Home and End open the popup with the whole text and the position at 0 or at
                    // the text length.
                    case Key.Home:
                        e.Handled = true;
                        SelectedCGText.OpenInputPopup(SelectedCGText.TextLine.Text, 0, false);
                        break;
                    case Key.End:
                        e.Handled = true;
                        SelectedCGText.OpenInputPopup(SelectedCGText.TextLine.Text, SelectedCGText.TextLine.Text.Length, false);
                        break;
                    case Key.Left:
                        e.Handled = true;
                        KeyboardSelectLine(e.Key);
                        break;
                    case Key.Right:
                        e.Handled = true;
                        KeyboardSelectLine(e.Key);
                        break;

                    // Escape asks to close only when no line is being edited; while editing it is
                    // still marked handled.
                    case Key.Escape:
                        if (SelectedCGText == null)
                        {
                            // Close editor if no text box is selected
                            RaiseRequestCloseEvent();
                        }
                        else
                        {
                            if (!SelectedCGText.IsEditing)
                            {
                                // If a text box is selected, but not editing, close the editor
                                RaiseRequestCloseEvent();
                            }
                        }
                        e.Handled = true;
                        break;
                    // Return opens the popup with empty text, position 0 and the flag set to true.
                    case Key.Return:
                        e.Handled = true;
                        if (SelectedCGText != null)
                        {
                            // Display the editing window
                            SelectedCGText.OpenInputPopup(string.Empty, 0, true);
                        }
                        break;
                    // Key.Next and Key.Prior are WPF's PageDown and PageUp, used here to move to
                    // the next or previous title.
                    case Key.Next:
                        e.Handled = true;
                        NextTitle();
                        break;
                    case Key.Prior:
                        e.Handled = true;
                        PreviousTitle();
                        break;
                    // Ctrl+S alone is only marked handled; Ctrl+Shift+S saves and duplicates; a
                    // plain S focuses the selected line.
                    case Key.S:
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                            {
                                SaveAndClone();
                            }
                            e.Handled = true;
                        }
                        else
                        {
                            if (SelectedCGText != null)
                            {
                                SelectedCGText.Focus();
                            }
                        }
                        break;
                    // Tab, Up and Down are left unhandled so WPF's own focus navigation runs.
                    case Key.Tab:
                        break;
                    case Key.Up:
                        break;
                    case Key.Down:
                        break;
                    // IsPrintableChar decides whether the key produces a character; keys such as
                    // F1 or Enter do not.
                    default:
                        {
                            // Whenever the user types any printable character it should automatically switch to editing
                            if (IsPrintableChar(e.Key) && SelectedCGText != null)
                            {
                                SelectedCGText.Focus();
                            }
                            break;
                        }
                }
            }
        }

        private void KeyboardSelectLine(Key key)
        {
            Visual myVisual = PreviewCanvas;

            if (myVisual == null)
                return;

            // With no selection, the first TextControl in canvas order gets focus, whatever the
            // direction.
            if (SelectedCGText == null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
                {
                    var child = (Visual)VisualTreeHelper.GetChild(myVisual, i);

                    if (child.GetType() == typeof(TextControl))
                    {
                        (child as TextControl).Focus();
                        return;
                    }
                }
                return;
            }

            // Candidates are scored by squared distance from the selected line's top-left;
            // candidate holds the best score so far, starting at double.MaxValue so any valid
            // candidate wins.
            TextControl best_candidate = null;
            double left = Canvas.GetLeft(SelectedCGText);
            double top = Canvas.GetTop(SelectedCGText);
            double candidate = double.MaxValue;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
            {
                var child = (Visual)VisualTreeHelper.GetChild(myVisual, i);

                // Skip if not text control, or self
                if (child.GetType() != typeof(TextControl) || child == SelectedCGText)
                    continue;

                TextControl tc = child as TextControl;

                switch (key)
                {
                    // Left: only lines further left whose vertical offset is smaller than the
                    // horizontal gap count. Example: selected at 100,50; a line at 40,60 scores
                    // 3600 + 100 = 3700; a line at 80,90 is rejected because 40 is not below 20.
                    case Key.Left:
                        double left_delta = left - Canvas.GetLeft(tc);

                        if (left_delta <= 0)
                            break;

                        double top_delta = Canvas.GetTop(tc) - top;

                        // Only look for candidates with close to same height
                        if (Math.Abs(top_delta) >= left_delta)
                            break;

                        // Score each candidate based on linear distance
                        var score = left_delta * left_delta + top_delta * top_delta;
                        if (score >= candidate)
                            break;

                        best_candidate = tc;
                        candidate = score;

                        break;
                    // Right mirrors Left, using the gap to lines further right.
                    case Key.Right:
                        double right_delta = Canvas.GetLeft(tc) - left;

                        if (right_delta <= 0)
                            break;

                        top_delta = Canvas.GetTop(tc) - top;

                        // Only look for candidates with close to same height
                        if (Math.Abs(top_delta) >= right_delta)
                            break;

                        // Score each candidate based on linear distance
                        score = right_delta * right_delta + top_delta * top_delta;
                        if (score >= candidate)
                            break;

                        best_candidate = tc;
                        candidate = score;

                        break;
                }
            }

            // When no line lies in that direction, the selection stays where it is.
            if (best_candidate != null)
            {
                // Do not start editing on tab/arrow navigation
                // Editing will start on typing of char/button push, or center-click of remote
                best_candidate.Focus();
            }
        }

        private void OnWindowKeyDown(object sender, KeyEventArgs e)
        {
            // While the font size slider has the mouse captured, keys are left to the slider.
            if (FontSize_TS.IsMouseCaptureWithin)
                return;

            // Ignore Preset selection in simpleUI preset selector box
            if (e.Source != null && e.Source.GetType() == typeof(TitlePresetsPanel))
                return;

            // Handle Alt-keys
            if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
            {
                if (SelectedCGText != null)
                {
                    if (TitleHost != null && !string.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
                    {
                        ShortcutEventArgs shortcutArgs = null;
                        // ShortcutsPrefix is set when the lnkxml is loaded, this class doesn't know the current template column
                        switch (e.SystemKey)
                        {
                            //--------------------Position the row------------------------
                            case Key.Down:
                                {
                                    // Alt+arrow nudges the selected line by 1, or by 5 with Shift,
                                    // and sends the same offset as a yoffset or xoffset line
                                    // property.
                                    float offset = 1f;
                                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                                    {
                                        offset = 5f;
                                    }
                                    SelectedCGText.TextLine.NudgeY(offset);
                                    var itemIndex = TitleHost.GetItemIndex(this);
                                    shortcutArgs = new ShortcutEventArgs();
                                    shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
                                    shortcutArgs.SetValue("playlist_index", itemIndex);
                                    shortcutArgs.SetValue("line_number", SelectedCGText.TextLine.Index);
                                    shortcutArgs.SetValue("property", "yoffset");
                                    shortcutArgs.SetValue("value", (offset).ToString());
                                    if (SelectedCGText.Tag != null)
                                        shortcutArgs.SetValue("tag", SelectedCGText.Tag.ToString());

                                    Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

                                    break;
                                }
                            case Key.Up:
                                {
                                    float offset = -1f;
                                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                                    {
                                        offset = -5f;
                                    }
                                    SelectedCGText.TextLine.NudgeY(offset);
                                    var itemIndex = TitleHost.GetItemIndex(this);
                                    shortcutArgs = new ShortcutEventArgs();
                                    shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
                                    shortcutArgs.SetValue("playlist_index", itemIndex);
                                    shortcutArgs.SetValue("line_number", SelectedCGText.TextLine.Index);
                                    shortcutArgs.SetValue("property", "yoffset");
                                    shortcutArgs.SetValue("value", (offset).ToString());
                                    if (SelectedCGText.Tag != null)
                                        shortcutArgs.SetValue("tag", SelectedCGText.Tag.ToString());

                                    Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

                                    break;
                                }
                            case Key.Left:
                                {
                                    float offset = -1f;
                                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                                    {
                                        offset = -5f;
                                    }

                                    SelectedCGText.TextLine.NudgeX(offset);
                                    var itemIndex = TitleHost.GetItemIndex(this);
                                    shortcutArgs = new ShortcutEventArgs();
                                    shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
                                    shortcutArgs.SetValue("playlist_index", itemIndex);
                                    shortcutArgs.SetValue("line_number", SelectedCGText.TextLine.Index);
                                    shortcutArgs.SetValue("property", "xoffset");
                                    shortcutArgs.SetValue("value", (offset).ToString());
                                    if (SelectedCGText.Tag != null)
                                        shortcutArgs.SetValue("tag", SelectedCGText.Tag.ToString());

                                    Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);


                                    break;
                                }
                            case Key.Right:
                                {
                                    float offset = 1f;
                                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                                    {
                                        offset = 5f;
                                    }

                                    SelectedCGText.TextLine.NudgeX(offset);
                                    var itemIndex = TitleHost.GetItemIndex(this);
                                    shortcutArgs = new ShortcutEventArgs();
                                    shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
                                    shortcutArgs.SetValue("playlist_index", itemIndex);
                                    shortcutArgs.SetValue("line_number", SelectedCGText.TextLine.Index);
                                    shortcutArgs.SetValue("property", "xoffset");
                                    shortcutArgs.SetValue("value", (offset).ToString());
                                    if (SelectedCGText.Tag != null)
                                        shortcutArgs.SetValue("tag", SelectedCGText.Tag.ToString());

                                    Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

                                    break;

                                }
                        }

                        // With a selection and a prefix, any Alt key ends here with a redraw,
                        // arrows or not; otherwise Alt presses fall through to the checks below.
                        UpdatePreview();
                        return;
                    }
                }
            }


            // Handle some Ctrl-keys
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && SelectedCGText != null)
            {
                // Ctrl+Up and Ctrl+Down change the leading of the selected paragraph line and send
                // the new value as its leading property.
                if (TitleHost != null && !string.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
                {
                    ShortcutEventArgs shortcutArgs = null;
                    switch (e.Key)
                    {
                        case Key.Up:
                            // Non-paragraph lines return without changing anything or redrawing.
                            if (SelectedCGText.TextLine.IsParagraph == false)
                                return;

                            double leadingUp = SelectedCGText.TextLine.Leading;

                            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                            {
                                leadingUp -= 1;
                            }
                            else
                            {
                                leadingUp -= 0.2;
                            }

                            // Leading steps by 0.2, or 1 with Shift, and cannot go below minus the
                            // font size. Example: font size 72 and leading -71.9 with
                            // Ctrl+Shift+Up gives -72.9, clamped to -72.
                            leadingUp = Math.Max(-SelectedCGText.TextLine.FontSize, leadingUp);
                            SelectedCGText.TextLine.Leading = leadingUp;
                            var itemIndexUp = TitleHost.GetItemIndex(this);
                            shortcutArgs = new ShortcutEventArgs();
                            shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
                            shortcutArgs.SetValue("playlist_index", itemIndexUp);
                            shortcutArgs.SetValue("line_number", SelectedCGText.TextLine.Index);
                            shortcutArgs.SetValue("property", "leading");
                            shortcutArgs.SetValue("value", (leadingUp).ToString());
                            if (SelectedCGText.Tag != null)
                                shortcutArgs.SetValue("tag", SelectedCGText.Tag.ToString());

                            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);
                            break;
                        case Key.Down:
                            if (SelectedCGText.TextLine.IsParagraph == false)
                                return;

                            double leadingDown = SelectedCGText.TextLine.Leading;

                            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                            {
                                leadingDown += 1;
                            }
                            else
                            {
                                leadingDown += 0.2;
                            }

                            leadingDown = Math.Max(-SelectedCGText.TextLine.FontSize, leadingDown);
                            SelectedCGText.TextLine.Leading = leadingDown;
                            var itemIndexDown = TitleHost.GetItemIndex(this);
                            shortcutArgs = new ShortcutEventArgs();
                            shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
                            shortcutArgs.SetValue("playlist_index", itemIndexDown);
                            shortcutArgs.SetValue("line_number", SelectedCGText.TextLine.Index);
                            shortcutArgs.SetValue("property", "leading");
                            shortcutArgs.SetValue("value", (leadingDown).ToString());
                            if (SelectedCGText.Tag != null)
                                shortcutArgs.SetValue("tag", SelectedCGText.Tag.ToString());
                            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);
                            break;
                        default:
                            break;
                    }
                    // With a selection and a prefix, Ctrl keys end here with a redraw, including
                    // Ctrl+S, which therefore never reaches the switch below in that case.
                    UpdatePreview();
                    return;
                }
            }

            KeyConverter kc = new KeyConverter();
            Key key = e.Key;


            // Keys not handled above: arrows move the selection, Page keys change title, Ctrl+S
            // duplicates, and the rest go to OnKeyDown for the selected line.
            switch (key)
            {
                case Key.Left:
                    e.Handled = true;
                    KeyboardSelectLine(e.Key);
                    break;
                case Key.Right:
                    e.Handled = true;
                    KeyboardSelectLine(e.Key);
                    break;
                case Key.Next:
                    e.Handled = true;
                    NextTitle();
                    break;
                case Key.Prior:
                    e.Handled = true;
                    PreviousTitle();

                    break;
                case Key.S:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        {
                            SaveAndClone();
                        }
                        e.Handled = true;
                    }
                    break;
                case Key.Up:
                    break;
                case Key.Down:
                    break;
                case Key.End:
                case Key.Home:
                default:
                    if (SelectedCGText != null)
                    {
                        OnKeyDown(SelectedCGText, e);
                    }
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Called when an image's file changes: the new filename is sent as FillFilename, and the
        /// data link map is rebuilt since the new name may hold a "%" key reference.
        /// </summary>
        private void OnImageUpdated(object sender, EventArgs e)
        {
            ImageControl imageControl = sender as ImageControl;

            if (imageControl == null)
                return;

            // Unlike the text handlers, this one does not check ShortcutsPrefix, so an empty
            // prefix still triggers a shortcut named from the suffix alone.
            if (TitleHost != null)
            {
                var itemIndex = TitleHost.GetItemIndex(this);
                ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
                shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_image_property";
                shortcutArgs.SetValue("playlist_index", itemIndex);
                shortcutArgs.SetValue("image_number", imageControl.Index);
                shortcutArgs.SetValue("property", "FillFilename");
                shortcutArgs.SetValue("value", imageControl.Image.Filename);
                if (!string.IsNullOrEmpty(imageControl.Image.Tag))
                    shortcutArgs.SetValue("tag", imageControl.Image.Tag);

                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);
            }

            AttachDataLinkHandlers();
            UpdatePreview();
        }

        /// <summary>
        /// Sends the image's fill mode as ImageStretch: FILL becomes "Fill", UNIFORM becomes
        /// "Uniform", and any other mode "UniformToFill".
        /// </summary>
        private void OnImageFillUpdated(object sender, EventArgs e)
        {
            ImageControl imageControl = sender as ImageControl;

            if (imageControl == null)
                return;

            if (TitleHost != null)
            {
                var itemIndex = TitleHost.GetItemIndex(this);
                ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
                shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_image_property";
                shortcutArgs.SetValue("playlist_index", itemIndex);
                shortcutArgs.SetValue("image_number", imageControl.Index);
                shortcutArgs.SetValue("property", "ImageStretch");

                if (imageControl.Image.FillMode == Processing.Text.CLR.Image.fill_mode.FILL)
                {
                    shortcutArgs.SetValue("value", "Fill");
                }
                else if (imageControl.Image.FillMode == Processing.Text.CLR.Image.fill_mode.UNIFORM)
                {
                    shortcutArgs.SetValue("value", "Uniform");
                }
                else
                    shortcutArgs.SetValue("value", "UniformToFill");

                if (imageControl.Tag != null)
                    shortcutArgs.SetValue("tag", imageControl.Tag.ToString());

                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);
            }

            AttachDataLinkHandlers();
            UpdatePreview();
        }

        //For instant update of click settings
        private void OnImageClickagleUpdated(object sender, EventArgs e)
        {
            ImageControl imageControl = sender as ImageControl;

            if (imageControl == null)
                return;

            if (TitleHost != null)
            {
                var itemIndex = TitleHost.GetItemIndex(this);
                ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
                shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_image_property";
                shortcutArgs.SetValue("playlist_index", itemIndex);
                shortcutArgs.SetValue("image_number", imageControl.Index);
                shortcutArgs.SetValue("property", "IsClickable");
                shortcutArgs.SetValue("value", imageControl.Image.IsClickable.ToString());
                if (imageControl.Tag != null)
                    shortcutArgs.SetValue("tag", imageControl.Tag.ToString());

                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);
            }

            UpdatePreview();
        }
        /// <summary>
        /// Sends the line's whole new text as its Text property, then redraws whether or not a
        /// shortcut was sent.
        /// </summary>
        private void OnTextUpdated(object sender, RoutedEventArgs e)
        {
            TextControl textControl = sender as TextControl;


            if (textControl != null && TitleHost != null && textControl.TextLine != null &&
                !string.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
            {
                var itemIndex = TitleHost.GetItemIndex(this);
                ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
                shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
                shortcutArgs.SetValue("playlist_index", itemIndex);
                shortcutArgs.SetValue("line_number", textControl.TextLine.Index);
                shortcutArgs.SetValue("property", "Text");
                shortcutArgs.SetValue("value", textControl.TextLine.Text);
                if (textControl.Tag != null)
                    shortcutArgs.SetValue("tag", textControl.Tag.ToString());

                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

            }

            UpdatePreview();
        }

        /// <summary>
        /// Sends the control's current width, as text, as the line's Width property.
        /// </summary>
        private void OnWidthUpdated(object sender, RoutedEventArgs e)
        {
            TextControl textControl = sender as TextControl;

            if (textControl != null && TitleHost != null && textControl.TextLine != null &&
                !string.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
            {
                var itemIndex = TitleHost.GetItemIndex(this);
                ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
                shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
                shortcutArgs.SetValue("playlist_index", itemIndex);
                shortcutArgs.SetValue("line_number", textControl.TextLine.Index);
                shortcutArgs.SetValue("property", "Width");
                shortcutArgs.SetValue("value", textControl.Width.ToString());
                if (textControl.Tag != null)
                    shortcutArgs.SetValue("tag", textControl.Tag.ToString());
                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

            }

            UpdatePreview();
        }

        private void FontSize_FinishedEditing(object sender, Components.UI.Controls.TextSliderFinishedEditingEventArgs textSliderFinishedEditingEventArgs)
        {
            Components.UI.Controls.TextSlider textSlider = sender as Components.UI.Controls.TextSlider;

            if (textSlider != null && SelectedCGText != null)
            {
                // The slider value is clamped to 6 through 999: 1200 becomes 999 and 3 becomes 6.
                // It is written to the control and its line before the shortcut is sent.
                SelectedCGText.FontSize = Math.Max(6.0, Math.Min(999.0, textSlider.Value));
                SelectedCGText.TextLine.FontSize = SelectedCGText.FontSize;

                if (TitleHost != null && !string.IsNullOrEmpty(TitleHost.ShortcutsPrefix) && SelectedCGText.TextLine != null)
                {
                    var itemIndex = TitleHost.GetItemIndex(this);
                    ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
                    shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
                    shortcutArgs.SetValue("playlist_index", itemIndex);
                    shortcutArgs.SetValue("line_number", SelectedCGText.TextLine.Index);
                    shortcutArgs.SetValue("property", "FontSize");
                    shortcutArgs.SetValue("value", SelectedCGText.FontSize.ToString());
                    if (textSlider.Tag != null)
                        shortcutArgs.SetValue("tag", textSlider.Tag.ToString());

                    Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);
                }
            }

            UpdatePreview();
        }

        private static void OnSimpleEditChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TitleEditWindow tew = (TitleEditWindow)sender;

            if (tew == null)
                return;

            tew.UpdateSimpleEdit();
        }

        /// <summary>
        /// Simple mode shows load, clear, the title and position tabs and the presets combo, and
        /// hides navigation, export, duplication, resizing and the add button; full mode does the
        /// reverse.
        /// </summary>
        private void UpdateSimpleEdit()
        {
            PreviousTitleButton.Visibility = IsSimpleEdit ? Visibility.Collapsed : Visibility.Visible;
            NextTitleButton.Visibility = IsSimpleEdit ? Visibility.Collapsed : Visibility.Visible;

            // The presets button appears only in full mode and only for an exact FBBinDataItem.
            if (CurrentPlaylistItem != null && CurrentPlaylistItem.GetType() == typeof(FBBinDataItem))
                PresetsPopupButton.Visibility = IsSimpleEdit ? Visibility.Collapsed : Visibility.Visible;
            else
                PresetsPopupButton.Visibility = Visibility.Collapsed;

            TitleExportButton.Visibility = IsSimpleEdit ? Visibility.Collapsed : Visibility.Visible;

            Save_and_Duplicate.Visibility = IsSimpleEdit ? Visibility.Collapsed : Visibility.Visible;
            LoadButton.Visibility = IsSimpleEdit ? Visibility.Visible : Visibility.Collapsed;
            ClearButton.Visibility = IsSimpleEdit ? Visibility.Visible : Visibility.Collapsed;

            TitleTabItem.Visibility = IsSimpleEdit ? Visibility.Visible : Visibility.Collapsed;
            PositionTabItem.Visibility = IsSimpleEdit ? Visibility.Visible : Visibility.Collapsed;

            ResizeRectangle.Visibility = IsSimpleEdit ? Visibility.Collapsed : Visibility.Visible;

            Add_Button.Visibility = IsSimpleEdit ? Visibility.Collapsed : Visibility.Visible;
            HlcPresetsComboStack.Visibility = IsSimpleEdit ? Visibility.Visible : Visibility.Hidden;

            // Entering simple mode shrinks the window to its minimum size and shows the tab
            // borders.
            if (IsSimpleEdit)
            {
                this.Width = this.MinWidth;
                this.Height = this.MinHeight;

                PositionTabBorder.Height = 6;
                EditTabBorder.Height = 6;
            }
            else
            {
                PositionTabBorder.Height = 0;
                EditTabBorder.Height = 0;
            }
        }

        private static void Properties_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            TitleEditWindow tew = (TitleEditWindow)sender;

            if (tew != null)
            {
                // Nothing is written back while a new selection copies its style in, or when no
                // line is selected; the redraw at the end still runs.
                if (tew.newselection == false && tew.SelectedCGText != null && tew.SelectedCGText.TextLine != null)
                {
                    var titleHost = tew.TitleHost;
                    var prefix = string.Empty;
                    var itemIndex = -1;
                    // Without a host the prefix stays empty and the index -1, so the changes below
                    // apply to the line but send no shortcut.
                    if (titleHost != null)
                    {
                        prefix = titleHost.ShortcutsPrefix;
                        itemIndex = titleHost.GetItemIndex(tew);
                    }

                    switch (e.Property.Name)
                    {
                        case "StyleFontFamily":
                            // The new family is set on both the control and its line; the shortcut
                            // sends the control's FontFamily as text.
                            tew.SelectedCGText.FontFamily = new FontFamily(e.NewValue.ToString());
                            tew.SelectedCGText.TextLine.FontFamily = e.NewValue.ToString();

                            if (titleHost != null && !string.IsNullOrEmpty(prefix))
                            {
                                var shortcutArgs = new ShortcutEventArgs();
                                shortcutArgs.ShortcutName = prefix + "_title_set_line_property";
                                shortcutArgs.SetValue("playlist_index", itemIndex);
                                shortcutArgs.SetValue("line_number", tew.SelectedCGText.TextLine.Index);
                                shortcutArgs.SetValue("property", "FontFamily");
                                shortcutArgs.SetValue("value", tew.SelectedCGText.FontFamily.ToString());
                                if (tew.SelectedCGText.Tag != null)
                                    shortcutArgs.SetValue("tag", tew.SelectedCGText.Tag.ToString());

                                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

                            }

                            break;

                        // Font size is only clamped to 6 through 999 and set on the line here;
                        // FontSize_FinishedEditing sends the font size shortcut.
                        case "StyleFontSize":
                            {
                                tew.SelectedCGText.TextLine.FontSize = Math.Max(6.0, Math.Min(999.0, (double)e.NewValue));
                                break;
                            }

                        // Italic is sent as FontStyle "Italic" or "Normal".
                        case "StyleItalic":
                            {
                                bool isItalic = false;
                                if ((bool)e.NewValue)
                                {
                                    tew.SelectedCGText.TextLine.Italic = true;
                                    isItalic = true;
                                }
                                else
                                    tew.SelectedCGText.TextLine.Italic = false;

                                if (titleHost != null && !string.IsNullOrEmpty(prefix))
                                {
                                    var shortcutArgs = new ShortcutEventArgs();
                                    shortcutArgs.ShortcutName = prefix + "_title_set_line_property";
                                    shortcutArgs.SetValue("playlist_index", itemIndex);
                                    shortcutArgs.SetValue("line_number", tew.SelectedCGText.TextLine.Index);
                                    shortcutArgs.SetValue("property", "FontStyle");
                                    if (isItalic)
                                        shortcutArgs.SetValue("value", "Italic");
                                    else
                                        shortcutArgs.SetValue("value", "Normal");

                                    if (tew.SelectedCGText.Tag != null)
                                        shortcutArgs.SetValue("tag", tew.SelectedCGText.Tag.ToString());
                                    Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

                                }
                                break;
                            }

                        // Bold is sent as FontWeight "Bold" or "Normal".
                        case "StyleBold":
                            {
                                bool isBold = false;
                                if ((bool)e.NewValue)
                                {
                                    tew.SelectedCGText.TextLine.Bold = true;
                                    isBold = true;
                                }
                                else
                                    tew.SelectedCGText.TextLine.Bold = false;

                                if (titleHost != null && !string.IsNullOrEmpty(prefix))
                                {
                                    var shortcutArgs = new ShortcutEventArgs();
                                    shortcutArgs.ShortcutName = prefix + "_title_set_line_property";
                                    shortcutArgs.SetValue("playlist_index", itemIndex);
                                    shortcutArgs.SetValue("line_number", tew.SelectedCGText.TextLine.Index);
                                    shortcutArgs.SetValue("property", "FontWeight");
                                    if (isBold)
                                        shortcutArgs.SetValue("value", "Bold");
                                    else
                                        shortcutArgs.SetValue("value", "Normal");

                                    if (tew.SelectedCGText.Tag != null)
                                        shortcutArgs.SetValue("tag", tew.SelectedCGText.Tag.ToString());
                                    Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

                                }
                                break;
                            }

                        // Underline and AllCaps are sent as the line's boolean value in text form.
                        case "StyleUnderline":
                            {
                                tew.SelectedCGText.TextLine.Underline = (bool)e.NewValue;

                                if (titleHost != null && !string.IsNullOrEmpty(prefix))
                                {
                                    var shortcutArgs = new ShortcutEventArgs();
                                    shortcutArgs.ShortcutName = prefix + "_title_set_line_property";
                                    shortcutArgs.SetValue("playlist_index", itemIndex);
                                    shortcutArgs.SetValue("line_number", tew.SelectedCGText.TextLine.Index);
                                    shortcutArgs.SetValue("property", "FontUnderline");
                                    shortcutArgs.SetValue("value", tew.SelectedCGText.TextLine.Underline.ToString());
                                    if (tew.SelectedCGText.Tag != null)
                                        shortcutArgs.SetValue("tag", tew.SelectedCGText.Tag.ToString());

                                    Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

                                }
                                break;
                            }

                        case "StyleAllCaps":
                            tew.SelectedCGText.TextLine.AllCaps = (bool)e.NewValue;


                            if (titleHost != null && !string.IsNullOrEmpty(prefix))
                            {
                                var shortcutArgs = new ShortcutEventArgs();
                                shortcutArgs.ShortcutName = prefix + "_title_set_line_property";
                                shortcutArgs.SetValue("playlist_index", itemIndex);
                                shortcutArgs.SetValue("line_number", tew.SelectedCGText.TextLine.Index);
                                shortcutArgs.SetValue("property", "AllCaps");
                                shortcutArgs.SetValue("value", tew.SelectedCGText.TextLine.AllCaps.ToString());
                                if (tew.SelectedCGText.Tag != null)
                                    shortcutArgs.SetValue("tag", tew.SelectedCGText.Tag.ToString());

                                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

                            }

                            break;
                    }
                }

                // The preview is redrawn for each Style property change, including those made
                // while copying a new selection.
                tew.UpdatePreview();
            }
        }

        private void TitleBarDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking the title bar toggles maximized and normal, except in simple mode.
            if (IsSimpleEdit) return;

            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                if (e.ClickCount == 2)
                {
                    if (WindowState == WindowState.Normal)
                    {
                        this.WindowState = WindowState.Maximized;
                    }
                    else
                    {
                        this.WindowState = WindowState.Normal;
                    }
                }
            }
        }

        private void ItemPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A click on a CGPath clears the selection.
            if (sender.GetType() == typeof(CGPath))
            {
                TextControlEnable = false;
                DeselectAll();
            }
            else if (sender.GetType() == typeof(TextControl))
            {
                // A second click on the selected line opens its input popup with the position at
                // the end of its text.
                if (SelectedCGText == (TextControl)sender && SelectedCGText.TextLine != null)
                {
                    SelectedCGText.OpenInputPopup(SelectedCGText.TextLine.Text, SelectedCGText.TextLine.Text.Length, true);
                    return;
                }

                // Close editing box, if open
                if (SelectedCGText != null)
                    SelectedCGText.CloseInputPopup();

                // Selecting another line closes the old popup, clears the old selection, then adds
                // an extra WidthUpdated subscription for the new line that DeselectAll later
                // removes.
                DeselectAll();
                SelectedCGText = (TextControl)sender;
                SelectedCGText.WidthUpdated += OnWidthUpdated;

                if (SelectedCGText == null)
                {
                    TextControlEnable = false;
                    DeselectAll();
                    newselection = false;
                    return;
                }

                // newselection stays true while the line's style is copied into the Style
                // properties so Properties_Changed does not send it back.
                newselection = true;
                SelectedCGText.Selected = true;
                SelectedCGText.Focus();
                StyleFontFamily = SelectedCGText.TextLine.FontFamily;
                Font_Combobox.SelectedItem = GDIFontHandler.GetHandler().GetMapped(StyleFontFamily);
                // The font size shown is clamped to 6 through 999, though the line's own size is
                // only changed if Properties_Changed acts later.
                StyleFontSize = Math.Max(6.0, Math.Min(999.0, SelectedCGText.TextLine.FontSize));
                StyleItalic = SelectedCGText.TextLine.Italic;
                StyleBold = SelectedCGText.TextLine.Bold;
                StyleUnderline = SelectedCGText.TextLine.Underline;
                StyleAllCaps = SelectedCGText.TextLine.AllCaps;
                TextControlEnable = true;

                newselection = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same flow as ItemPreviewMouseUp but driven by focus, as with keyboard navigation; the
        /// font combo is cleared when the family has no mapped font.
        /// </summary>
        private void OnSelected(object sender, EventArgs e)
        {
            if (sender.GetType() == typeof(CGPath))
            {
                TextControlEnable = false;
                DeselectAll();
            }
            else if (sender.GetType() == typeof(TextControl))
            {
                if (SelectedCGText == (TextControl)sender && SelectedCGText.TextLine != null)
                {
                    SelectedCGText.OpenInputPopup(SelectedCGText.TextLine.Text, SelectedCGText.TextLine.Text.Length, true);
                    return;
                }

                // Close editing box, if open
                if (SelectedCGText != null)
                    SelectedCGText.CloseInputPopup();

                DeselectAll();
                SelectedCGText = (TextControl)sender;
                SelectedCGText.WidthUpdated += OnWidthUpdated;

                if (SelectedCGText == null)
                {
                    TextControlEnable = false;
                    DeselectAll();
                    newselection = false;
                    return;
                }

                newselection = true;
                SelectedCGText.Selected = true;
                SelectedCGText.Focus();
                StyleFontFamily = SelectedCGText.TextLine.FontFamily.ToString();
                var mappedFont = GDIFontHandler.GetHandler().GetMapped(StyleFontFamily);

                if (mappedFont == null)
                {
                    Font_Combobox.SelectedIndex = -1;
                }
                else
                {
                    Font_Combobox.SelectedValue = mappedFont;
                }
                StyleFontSize = Math.Max(6.0, Math.Min(999.0, SelectedCGText.TextLine.FontSize));
                StyleItalic = SelectedCGText.TextLine.Italic;
                StyleBold = SelectedCGText.TextLine.Bold;
                StyleUnderline = SelectedCGText.TextLine.Underline;
                StyleAllCaps = SelectedCGText.TextLine.AllCaps;
                TextControlEnable = true;

                newselection = false;
            }
        }

        private void OnUpdateTemplate(object sender, RoutedEventArgs e)
        {
            CGPath cgPath = sender as CGPath;

            // Only a CGPath whose fill changed sends its ImageStretch value, under the path's own
            // index.
            if (cgPath != null && cgPath.FillChanged && TitleHost != null && !string.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
            {
                var itemIndex = TitleHost.GetItemIndex(this);
                ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
                shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_image_property";
                shortcutArgs.SetValue("playlist_index", itemIndex);
                shortcutArgs.SetValue("image_number", cgPath.Index);
                shortcutArgs.SetValue("property", "ImageStretch");
                shortcutArgs.SetValue("value", cgPath.ImageStretch.ToString());
                if (cgPath.Tag != null)
                    shortcutArgs.SetValue("tag", cgPath.Tag.ToString());
                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);
            }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            // Changing the offset and setting it back makes an open popup recompute its placement,
            // so it follows the moved window.
            if (PresetsPopup != null && PresetsPopup.IsOpen)
            {
                PresetsPopup.HorizontalOffset += 1;
                PresetsPopup.HorizontalOffset -= 1;
            }

            base.OnLocationChanged(e);
        }

        /// <summary>
        /// While true, font combo changes are ignored.
        /// </summary>
        bool ignoreFontCombo = false;

        private void FontComboChanged(object sender, RoutedEventArgs args)
        {
            if (ignoreFontCombo) return;
            ComboBox c = (ComboBox)sender;
            // Setting StyleFontFamily to the mapped font's GDIName goes through
            // Properties_Changed, which applies it to the selected line.
            if (c.SelectedValue != null)
            {
                var mappedFont = c.SelectedValue as Processing.Text.CLR.MappedFont;
                if (mappedFont != null)
                {
                    StyleFontFamily = mappedFont.GDIName;
                }
            }
        }
        private void OnTitleExportClicked(object sender, RoutedEventArgs e)
        {
            ExportTitle();
        }

        private void OnSaveAndCloneClicked(object sender, RoutedEventArgs e)
        {
            SaveAndClone();
        }

        private void SaveAndClone()
        {
            if (TitleHost != null)
                TitleHost.DuplicateTitle(this);
        }

        private void OnNextTitle(object sender, RoutedEventArgs e)
        {
            NextTitle();
        }

        private void OnPreviousTitle(object sender, RoutedEventArgs e)
        {
            PreviousTitle();
        }

        private void NextTitle()
        {
            if (TitleHost != null)
                TitleHost.NextTitle(this);
        }

        private void PreviousTitle()
        {
            if (TitleHost != null)
                TitleHost.PreviousTitle(this);
        }

        private void ExportTitle()
        {
            if (TitleHost == null)
                return;

            // Use a custom SaveFileDialog instead of the FileBrowser to improve BBUI integration with User's last export folder (i.e. use Alt-P to bring up the File Open dialog, which will save based on last export, not last play)
            string media = _isAnimated ? "Animated CG Files" : "CG Files";
            string ext = _isAnimated ? "livegfx" : "cgxml";
            string filename = System.IO.Path.GetFileName(Filename);
            if (string.IsNullOrWhiteSpace(filename))
                filename = "Untitled";
            filename = System.IO.Path.ChangeExtension(filename, ext);

            System.Windows.Forms.SaveFileDialog savedialog = new System.Windows.Forms.SaveFileDialog();
            savedialog.DefaultExt = ext;
            savedialog.Filter = string.Format("{0} (*.{1})|*.{1}", media, ext);
            savedialog.Title = Framework.UI.Localization.LocalizedString.GetStringResource("TitleExport");
            savedialog.FileName = filename;
            savedialog.CheckFileExists = false;
            savedialog.OverwritePrompt = true;
            savedialog.InitialDirectory = _lastExportDir;
            // The chosen path is handed to the host, which does the export; a cancelled dialog
            // exports nothing.
            if (savedialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                TitleHost.ExportTitle(this, savedialog.FileName);
            }
        }

        /// <summary>
        /// Wraps RequestCloseEvent with AddHandler and RemoveHandler so handlers receive the
        /// bubbling event.
        /// </summary>
        public event RoutedEventHandler RequestClose
        {
            add { AddHandler(RequestCloseEvent, value); }
            remove { RemoveHandler(RequestCloseEvent, value); }
        }

        void RaiseRequestCloseEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(TitleEditWindow.RequestCloseEvent);
            RaiseEvent(newEventArgs);

        }

        private void BinCombo_SelectionChanged(object sender, System.EventArgs e)
        {
            ComboBox combo = sender as ComboBox;

            if (combo == null)
                return;

            // Selecting a bin slot with no file saves into it; selecting a filled slot loads it.
            FBBinDataItem item = combo.SelectedItem as FBBinDataItem;
            if (item == null)
                return;

            if (string.IsNullOrEmpty(item.Filename))
                SaveToCompBinItem(item);
            else
            {
                ShortcutEventArgs args = new ShortcutEventArgs();
                args.ShortcutName = "titlesbin_select";
                // Index is one-based while the shortcut takes a zero-based slot: Index 3 sends 2.
                args.SetValue(item.Index - 1);
                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
            }

            // Resetting the selection lets the same slot be picked again; the change event it
            // fires finds no selected item and returns early.
            combo.SelectedIndex = -1;
        }

        private void OnClearClicked(object sender)
        {
            FBBinDataItem item = sender as FBBinDataItem;

            if (item == null)
                return;

            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = "titlesbin_clear";
            // Clears the bin slot, again passing Index minus one.
            args.SetValue(item.Index - 1);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
        }


        private void SaveToCompBinItem(object sender)
        {
            FBBinDataItem item = sender as FBBinDataItem;

            if (item == null)
                return;

            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = "titlesbin_save";
            // Saves into the bin slot, passing Index minus one.
            args.SetValue(item.Index - 1);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
        }

        private void BinCombo_AliasEdited(object sender)
        {

        }

        public static bool IsPrintableChar(Key key)
        {
            // Keys are printable when their virtual key maps to a non-control character. Example:
            // Key.A maps to 'A' and is printable; Enter maps to 13 and F1 to 0, both control
            // characters, so not printable. Conversion errors also give false.
            try
            {
                uint virtualKey = (uint)KeyInterop.VirtualKeyFromKey(key);
                if (!char.IsControl((char)MapVirtualKey(virtualKey, MapType.MAPVK_VK_TO_CHAR)))
                    return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Based on the uniformity of the inner layers, updates the state of the color for the button on the menu item.
        /// </summary>
        private void UpdateAllState()
        {
            if (Layers == null || Layers.Count == 0)
                return;

            // Example: visibilities true, true give true; true, false, true give null.
            bool? value = Layers[0].IsVisible;

            foreach (var layer in Layers)
            {
                if (layer.IsVisible != value)
                {
                    value = null;
                    break;
                }
            }

            // Tag is true, false or null for all visible, all hidden or mixed.
            AllLayersMenuItem.Tag = value;
        }

        private void OnAllClick(object sender, RoutedEventArgs e)
        {
            // Reads Layers[0], so it expects at least one layer.
            if (Layers == null || TitleHost == null)
                return;

            if (CurrentPlaylistItem as FBBinDataItem == null)
                return;

            // Find the current uniformity of the layers, and toggle the state from there.
            // On partial, turn on, else, just turn the opposite.
            bool valueInit = false;
            bool currState = Layers[0].IsVisible;

            foreach (var layer in Layers)
            {
                if (layer.IsVisible != currState)
                {
                    valueInit = true;
                    break;
                }
            }


            // Mixed layers are all turned on; uniform ones flip. Example: all visible sends false;
            // all hidden sends true; mixed sends true.
            bool value = valueInit || !currState;

            ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
            shortcutArgs.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_all_layers_enabled";
            shortcutArgs.SetValue("value", value);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutArgs.ShortcutName, shortcutArgs);

            e.Handled = true;
        }

        /// <summary>
        /// When the popup/flyout opens, update the "All" menu item to match the state of the Layers.
        /// </summary>
        private void LayersMenuOpening(object sender, RoutedEventArgs e)
        {
            UpdateAllState();
        }

        /// <summary>
        /// An AutoResetEvent releases one wait per Set, so several UpdateLayerThumbs calls before
        /// the thread wakes lead to one render.
        /// </summary>
        AutoResetEvent _thumbWaitHandle = new AutoResetEvent(false);
        bool _thumbThreadExit;
        bool _thumbsDirty;

        /// <summary>
        /// Sets the dirty flag before signalling so the woken thread finds work to do.
        /// </summary>
        private void UpdateLayerThumbs()
        {
            _thumbsDirty = true;
            _thumbWaitHandle.Set();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Setting the exit flag and signalling wakes the thread so it leaves its loop instead
            // of waiting forever.
            _thumbThreadExit = true;
            _thumbWaitHandle.Set();
            base.OnClosed(e);
        }

        // this method intentionally does not rely on UI thread for anything thread-intensive
        private void UpdateLayerThumbsProc()
        {
            // The thread sleeps until signalled, then renders only if thumbnails were marked
            // dirty; a wake for exit alone skips rendering and ends the loop.
            while (!_thumbThreadExit)
            {
                _thumbWaitHandle.WaitOne();

                if (_thumbsDirty)
                {
                    _thumbsDirty = false;
                    CgState state = null;
                    string fileName = string.Empty;
                    string extraDataString = string.Empty;

                    // UI thread only
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        try
                        {
                            FBBinDataItem item = CurrentPlaylistItem as FBBinDataItem;
                            if (item != null && item.HasLayers)
                            {
                                fileName = item.Filename ?? string.Empty;
                                extraDataString = item.ExtraData == null ? string.Empty : item.ExtraData.ToString();
                                state = item.LayerStates.Last();
                            }
                        }
                        catch { _thumbsDirty = true; }
                    });

                    if (state != null && !string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(extraDataString))
                    {
                        try
                        {
                            // The page XML is wrapped as <lnkxml filename="..."> around the parsed
                            // ExtraData before rendering each layer with the arguments 80 and 45.
                            var fullXml = new XElement("lnkxml",
                                                       new XAttribute("filename", fileName),
                                                       XElement.Parse(extraDataString));

                            ImageSource[] images = Processing.Text.CLR.PageEditor.RenderLnkXmlLayers(fullXml.ToString(), 80, 45);

                            // Thumbnails are assigned only when one image came back per layer,
                            // matched by position; otherwise the layers keep their old thumbnails.
                            if (images != null && images.Count() == state.Layers.Count)
                            {
                                int i = 0;
                                foreach (var layer in state.Layers)
                                {
                                    layer.IconImageSource = images[i];
                                    // Freezing makes the image usable from the UI thread, since it
                                    // was created on this background thread.
                                    if (layer.IconImageSource != null)
                                        layer.IconImageSource.Freeze();
                                    i++;
                                }
                            }
                        }
                        catch { _thumbsDirty = true; }
                    }
                }
            }
        }

        private void OnUpdateEditorRequest(object sender, EventArgs e)
        {
            if (m_TitleHost == null)
                return;

            // The host updates the editor itself; without a host the request is ignored.
            m_TitleHost.UpdateEditor(this);
        }
        #endregion events
    }// class
}
