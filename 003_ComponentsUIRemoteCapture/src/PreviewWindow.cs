/*
 * Base WPF control for video previews that ties a region on screen to entries in the application's
 * switcher display settings. When the control is loaded, OnLoaded creates a VideoSource entry,
 * plus an optional picture-in-picture one, and attaches the shared Scopes. Later size and
 * visibility changes recompute the pixel rectangle through GetPreviewRect and UpdatePreviewRects.
 * UpdatePreviewSource picks the video, audio and scope source types from the concrete subclass and
 * its Tag. Each settings edit runs inside a RootViewModel.ChangeBlock loop that repeats until
 * ChangedAndSync succeeds. Mouse overrides drive the HUD storyboards, the bubbling Click event,
 * the context menu and the configuration popup, whose Tag records which preview owns it.
 */
using System.Windows;
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.ComponentModel;

using Components.UI.Controls;
using Components.UI.Config;
using static FrameWork.Data.Switcher.display_settings.Types;

using Framework.UI.Video;
using Framework.UI.Video.Switcher.DisplaySettings;
using FrameWork.Versions.CLR;
using Framework.UI.Graphics;
using Framework.UI.Video.AutoColor;
using Visibility = System.Windows.Visibility;

namespace Components.UI.RemoteCapture
{
    /// <summary>
    /// Base class that subclasses UserControl to extend VideoWindow functionality
    /// Descendants include InputVideoPreview, NetInputVideoPreview and FullFrameVideoPreview
    /// </summary>
    public class PreviewWindow : UserControl
    {
        // =================================================================
        //  Dependeny properties
        // =================================================================
        public static readonly DependencyProperty HasOverlaysProperty =
            DependencyProperty.Register("HasOverlays", typeof(bool), typeof(PreviewWindow),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Defaults to false. Together with HasOverlays it is a plain flag with no change callback,
        /// so it only affects whatever binds to it.
        /// </summary>
        public static readonly DependencyProperty ShowAlphaMatteToggleProperty =
            DependencyProperty.Register("ShowAlphaMatteToggle", typeof(bool), typeof(PreviewWindow),
            new UIPropertyMetadata(false));

        /// <summary>
        /// A bubbling routed event, so handlers on ancestor elements also receive a Click raised by
        /// any preview. It is raised from OnMouseLeftButtonUp through OnClick.
        /// </summary>
        public static readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PreviewWindow));
    
        /// <summary>
        /// CLR wrapper over ClickEvent. Handlers are stored by the routed event system through
        /// AddHandler and RemoveHandler, not in a delegate field.
        /// </summary>
        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }
        /// <summary>
        /// The running application cast to RemoteCaptureApp. It stays null in design mode because
        /// the constructor returns before assigning it.
        /// </summary>
        protected RemoteCaptureApp m_App;
        /// <summary>
        /// Row number used for the "Net" preview name in GetSwitcherPreviewNum. It is set to the
        /// application's input count, so net inputs number from just past the physical inputs.
        /// </summary>
        protected int m_NetInputOffset;
        public RemoteCaptureApp theApp { get { return m_App; } }

        public bool HasOverlays { get { return (bool)GetValue(HasOverlaysProperty); } set { SetValue(HasOverlaysProperty, value); } }
        public bool ShowAlphaMatteToggle { get { return (bool)GetValue(ShowAlphaMatteToggleProperty); } set { SetValue(ShowAlphaMatteToggleProperty, value); } }


        public static readonly DependencyProperty VideoSourceProperty = DependencyProperty.Register("VideoSource", typeof(VideoSource), typeof(PreviewWindow),
            new UIPropertyMetadata(default(VideoSource)));

        public static readonly DependencyProperty ScopesProperty = DependencyProperty.Register("Scopes", typeof(ScopesVisual), typeof(PreviewWindow),
            new UIPropertyMetadata(default(ScopesVisual)));
        public static readonly DependencyProperty CurrentScopesWindowProperty = DependencyProperty.Register("CurrentScopesWindow", typeof(ScopesWindow), typeof(PreviewWindow),
            new UIPropertyMetadata(default(ScopesWindow)));

        public static readonly DependencyProperty ProcampProperty = DependencyProperty.Register("Procamp", typeof(Procamp), typeof(PreviewWindow),
            new UIPropertyMetadata(default(Procamp)));

        public static readonly DependencyProperty AutoColorProperty = DependencyProperty.Register("AutoColor", typeof(InputAutoColorConfig), typeof(PreviewWindow),
            new UIPropertyMetadata(default(InputAutoColorConfig)));
        public static readonly DependencyProperty ConfigurationPopupProperty = DependencyProperty.Register("ConfigurationPopup", typeof(Popup), typeof(PreviewWindow),
            new FrameworkPropertyMetadata(default(Popup)));

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(PreviewWindow),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Defaults to true. Changing it, or HasExtraChannelsVuMeters, calls VuChannelsChanged,
        /// which reruns UpdatePreviewSource so the audio source type follows the VU meter layout.
        /// </summary>
        public static readonly DependencyProperty HasFourChannelsVuMetersProperty =
            DependencyProperty.Register("HasFourChannelsVuMeters", typeof(bool), typeof(PreviewWindow),
            new UIPropertyMetadata(true, VuChannelsChanged));

        /// <summary>
        /// Defaults to false. GetAudioType only honours it when AudioProperties.NoChannels is at
        /// least 8.
        /// </summary>
        public static readonly DependencyProperty HasExtraChannelsVuMetersProperty =
            DependencyProperty.Register("HasExtraChannelsVuMeters", typeof(bool), typeof(PreviewWindow),
            new UIPropertyMetadata(false, VuChannelsChanged));

        public static readonly DependencyProperty IsSmallPreviewProperty =
            DependencyProperty.Register("IsSmallPreview", typeof(bool), typeof(PreviewWindow),
            new UIPropertyMetadata(false));

        /// <summary>
        /// The visibility flags from here down default to true and have no change callback. They
        /// only take effect through bindings.
        /// </summary>
        public static readonly DependencyProperty ConfigurationButtonVisibleProperty =
            DependencyProperty.Register("ConfigurationButtonVisible", typeof(bool), typeof(PreviewWindow),
            new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty RecordToggleVisibleProperty =
            DependencyProperty.Register("RecordToggleVisible", typeof(bool), typeof(PreviewWindow),
            new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty StreamToggleVisibleProperty =
            DependencyProperty.Register("StreamToggleVisible", typeof(bool), typeof(PreviewWindow),
            new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty ShowIndicatorProperty =
            DependencyProperty.Register("ShowIndicator", typeof(bool), typeof(PreviewWindow),
            new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty ShowTransportControlProperty =
            DependencyProperty.Register("ShowTransportControl", typeof(bool), typeof(PreviewWindow),
            new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Holds a DynamicBindableObject that the stream controls bind to. It is exposed through
        /// the StreamController wrapper further down.
        /// </summary>
        public static readonly DependencyProperty StreamControllerProperty =
            DependencyProperty.Register("StreamController", typeof(DynamicBindableObject), typeof(PreviewWindow),
            new UIPropertyMetadata(default(DynamicBindableObject)));


        /// <summary>
        /// the property that holds the picture-in-picture video source
        /// </summary>
        public static readonly DependencyProperty PIPVideoSourceProperty = DependencyProperty.Register("PIPVideoSource", typeof(VideoSource), typeof(PreviewWindow),
            new UIPropertyMetadata(default(VideoSource)));

        // =================================================================
        //  PIP properties
        // =================================================================
        public static readonly DependencyProperty PIPTagProperty = DependencyProperty.Register("PIPTag", typeof(object), typeof(PreviewWindow),
            new UIPropertyMetadata(default(object)));

        /// <summary>
        /// Tells OnLoaded whether to create a PIPVideoSource entry. It is read only at load time,
        /// so setting it afterwards does not create one.
        /// </summary>
        public static readonly DependencyProperty PIPVideoWantedProperty =
            DependencyProperty.Register("PIPVideoWanted", typeof(bool), typeof(PreviewWindow),
            new UIPropertyMetadata(default(bool)));

        /// <summary>
        /// Empty static constructor. No metadata is overridden here.
        /// </summary>
        static PreviewWindow()
        {
        }
        #region Controls exposed in XAML

        /// <summary>
        /// VideoSource is the display-settings entry this preview drives. Until OnLoaded assigns
        /// it, UpdatePreviewSource and the size and visibility handlers do nothing.
        /// </summary>
        public VideoSource VideoSource { get { return (VideoSource)GetValue(VideoSourceProperty); } set { SetValue(VideoSourceProperty, value); } }
        /// <summary>
        /// Gets its rectangle from UpdatePreviewRects as a third-size inset in the main rectangle.
        /// Its row is set from PIPTag in UpdatePreviewSource.
        /// </summary>
        public VideoSource PIPVideoSource { get { return (VideoSource)GetValue(PIPVideoSourceProperty); } set { SetValue(PIPVideoSourceProperty, value); } }
        public object PIPTag { get { return GetValue(PIPTagProperty); } set { SetValue(PIPTagProperty, value); } }
        public bool PIPVideoWanted { get { return (bool)GetValue(PIPVideoWantedProperty); } set { SetValue(PIPVideoWantedProperty, value); } }
        public ScopesVisual Scopes { get { return (ScopesVisual)GetValue(ScopesProperty); } set { SetValue(ScopesProperty, value); } }
        public ScopesWindow CurrentScopesWindow { get { return (ScopesWindow)GetValue(CurrentScopesWindowProperty); } set { SetValue(CurrentScopesWindowProperty, value); } }
        public Procamp Procamp { get { return (Procamp)GetValue(ProcampProperty); } set { SetValue(ProcampProperty, value); } }
        public InputAutoColorConfig AutoColor { get { return (InputAutoColorConfig)GetValue(AutoColorProperty); } set { SetValue(AutoColorProperty, value); } }
        /// <summary>
        /// When this popup is open with its Tag set to this preview, ToggleMouseStoryboards refuses
        /// to play the leave storyboard.
        /// </summary>
        public Popup ConfigurationPopup { get { return (Popup)GetValue(ConfigurationPopupProperty); } set { SetValue(ConfigurationPopupProperty, value); } }
        public bool IsSelected { get { return (bool)GetValue(IsSelectedProperty); } set{ SetValue(IsSelectedProperty, value); } }
        public bool HasFourChannelsVuMeters { get { return (bool)GetValue(HasFourChannelsVuMetersProperty); } set { SetValue(HasFourChannelsVuMetersProperty, value); } }
        public bool HasExtraChannelsVuMeters { get { return (bool)GetValue(HasExtraChannelsVuMetersProperty); } set { SetValue(HasExtraChannelsVuMetersProperty, value); } }
        public bool IsSmallPreview { get { return (bool)GetValue(IsSmallPreviewProperty); } set { SetValue(IsSmallPreviewProperty, value); } }
        public bool ConfigurationButtonVisible { get { return (bool)GetValue(ConfigurationButtonVisibleProperty); } set { SetValue(ConfigurationButtonVisibleProperty, value); } }
        public bool RecordToggleVisible { get { return (bool)GetValue(RecordToggleVisibleProperty); } set { SetValue(RecordToggleVisibleProperty, value); } }
        public bool StreamToggleVisible { get { return (bool)GetValue(StreamToggleVisibleProperty); } set { SetValue(StreamToggleVisibleProperty, value); } }
        public bool ShowIndicator { get { return (bool)GetValue(ShowIndicatorProperty); } set { SetValue(ShowIndicatorProperty, value); } }
        public bool ShowTransportControl { get { return (bool)GetValue(ShowTransportControlProperty); } set { SetValue(ShowTransportControlProperty, value); } }
        #endregion

        #region Writable Dependency Properties
        #endregion

        #region Read-only Dependency Properties
        #endregion

        #region Constructors
        /// <summary>
        /// In the designer it returns immediately, so no application, handlers or net offset are
        /// set up there.
        /// </summary>
        public PreviewWindow()
        {
            // Skipping the rest keeps the designer from touching Application.Current, which is not
            // a RemoteCaptureApp at design time.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            m_App = Application.Current as RemoteCaptureApp;
            // Only when a subclass supplies a separate PreviewArea element does a resize of this
            // control force that element to re-measure. Otherwise PreviewArea is this control and
            // nothing is needed.
            SizeChanged += (sender, sizeInfo) =>
            {
                if (PreviewArea != this)
                    PreviewArea.InvalidateMeasure();
            };

            // m_App must be non-null here outside the designer, or this line throws.
            m_NetInputOffset = m_App.NumInputs;
            Focusable = true;
        }
        #endregion

        #region Virtuals
        /// <summary>
        /// this will be redefined(and fired) by the child classes in order to properly offer up the preview's coordinates in pixels.
        /// </summary>
        public virtual FrameworkElement PreviewArea { get { return this; } }

        /// <summary>
        /// this will be redefined by the child windows to return its relavent HUD areas.
        /// </summary>
        /// <returns></returns>
        public virtual FrameworkElement HudArea { get { return null; } }

        /// <summary>
        /// the gear configuration button on the hud
        /// </summary>
        public virtual ToggleButton ConfigurationButton { get { return null; } }

        /// <summary>
        /// the preview will define what it is, but for safety it will return null.
        /// </summary>
        public virtual Storyboard MouseEnterStoryboard { get { return null; } }

        /// <summary>
        /// the preview will define what it is, but for safety it will return null.
        /// </summary>
        public virtual Storyboard MouseLeaveStoryboard { get { return null; } }

        /// <summary>
        /// used for logic to not waste CPU if the preview is not even visible
        /// </summary>
        public bool IsPreviewEnabled { get { return IsVisible && ActualHeight > 0.01 && ActualWidth > 0.01; } }

        /// <summary>
        /// only used for Waveform/Vectorscope preview source update.
        /// for notifying application which input is currently using waveform or vectorscope scope
        /// </summary>
        public int PreviousScopeInput { get; set; }
        /// <summary>
        /// Subclasses return the templated control that the mouse storyboards animate. With null,
        /// ToggleMouseStoryboards plays nothing.
        /// </summary>
        public virtual ContentControl HUDContentControl { get { return null; } }
        #endregion

        #region Calculated Properties
        /// <summary>
        /// the binding container for the stream controls in xaml preview window
        /// </summary>
        public DynamicBindableObject StreamController { get { return (DynamicBindableObject)GetValue(StreamControllerProperty); } set { SetValue(StreamControllerProperty, value); } }

        #endregion

        #region Callbacks
        /// <summary>
        /// Raises the event args as given, so callers must set RoutedEvent to ClickEvent, as
        /// OnMouseLeftButtonUp does. Handlers can mark the args handled to stop the mouse event as
        /// well.
        /// </summary>
        public virtual void OnClick(RoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        /// <summary>
        /// Static change callback shared by both VU-meter properties. It ignores objects that are
        /// not a PreviewWindow and re-sends the whole preview source configuration.
        /// </summary>
        private static void VuChannelsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var t = d as PreviewWindow;
            if (t != null)
                t.UpdatePreviewSource();
        }
        #endregion

        #region Dependency property setters
        #endregion

        #region Private methods
        /// <summary>
        /// Subclasses call this to hook loading, resizing and visibility. It reads PreviewArea when
        /// called, so it must run after the subclass's PreviewArea points at its final element.
        /// Each call adds another set of subscriptions.
        /// </summary>
        protected void SetSubControlEvents()
        {
            Loaded += OnLoaded;
            SizeChanged += OnSizeChanged;
            IsVisibleChanged += OnIsVisibleChanged;
            // A separate preview area can resize without this control resizing, so its SizeChanged
            // is hooked too.
            if (PreviewArea != this)
            {
                PreviewArea.SizeChanged += OnSizeChanged;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// returns int value for input control, as can be 0, 1, ..., NumInputs -1, NumInputs, ..., NumInputs+MaxNetInputs-1,
        /// or "Net" when cheating with multiple Net-windows
        /// </summary>
        /// <returns></returns>
        public int GetSwitcherPreviewNum(string previewName)
        {
            // Null or empty names map to -1.
            if (String.IsNullOrEmpty(previewName))
                return -1;

            int previewNum;
            // Numeric tags are used directly: "3" gives row 3. The name "Net" gives
            // m_NetInputOffset, for example 8 with 8 inputs. Any other text falls back to
            // PreviousScopeInput.
            if (!int.TryParse(previewName, out previewNum))
            {
                previewNum = previewName == "Net" ? m_NetInputOffset : PreviousScopeInput;
            }
            return previewNum;
        }
        /// <summary>
        /// setting will be set for any system that has an inity file
        /// with "[features]" and "isos_for_virtual_inputs=true"
        /// </summary>
        public bool VirtualInputIsoMonitors
        {
            // Read on every access, so a change to the setting is seen by the next
            // UpdatePreviewSource call. Only a case-insensitive "true" enables it.
            get
            {
                var isVirtualInputSwitch = Access.Setting("/features/isos_for_virtual_inputs");
                return "true".Equals(isVirtualInputSwitch, StringComparison.OrdinalIgnoreCase);
            }
        }
        /// <summary>
        /// sets the video, audio and scope sources of this preview and updates its rects
        /// </summary>
        /// <returns></returns>
        public virtual bool UpdatePreviewSource()
        {
            // With no source or scopes yet there is nothing to configure. This counts as success,
            // so VuChannelsChanged firing before OnLoaded is harmless.
            if (VideoSource == null || Scopes == null)
                return true;
            bool success = true;
            // All edits to the owner's settings happen inside the change block. The loop repeats
            // the edits while ChangedAndSync returns false.
            using (var cb = new RootViewModel.ChangeBlock(VideoSource.Owner))
            {
                do
                {
                    // Input-style previews take their row from Tag. The video type switches to the
                    // virtual monitor fill when VirtualInputIsoMonitors is on.
                    if (this is InputVideoPreview || this is NetInputVideoPreview || this is FullFrameVideoPreview)
                    {
                        int previewNum = GetSwitcherPreviewNum(Tag.ToString());
                        VideoSource.VideoType = VirtualInputIsoMonitors ? video_source_type.Types.video_source_enum.VIDEO_SOURCE_MONITOR_FILL_VIRTUAL : video_source_type.Types.video_source_enum.VIDEO_SOURCE_INPUT_FILL;
                        VideoSource.VideoRowNum = previewNum;
                        // Full-frame previews always use the plain input mix. The other input
                        // previews derive the audio type from their VU meter flags through
                        // GetAudioType.
                        VideoSource.AudioType = this is FullFrameVideoPreview ? video_source_type.Types.audio_source_enum.AUDIO_SOURCE_INPUT_MIX : GetAudioType();
                        VideoSource.AudioRowNum = previewNum;

                        // The PIP row comes from PIPTag through the same name rules. It always
                        // uses input fill, even when the main source uses the virtual monitor
                        // fill.
                        if (PIPVideoSource != null && PIPTag != null)
                        {
                            int pipNum = GetSwitcherPreviewNum(PIPTag.ToString());
                            PIPVideoSource.VideoType = video_source_type.Types.video_source_enum.VIDEO_SOURCE_INPUT_FILL;
                            PIPVideoSource.VideoRowNum = pipNum;
                        }
                    }
                    else if (this is WaveformVectorscopeControl)
                    {
                        // Tag "waveform" selects the waveform. Any other tag, for example
                        // "vectorscope", selects the vectorscope.
                        string scopeType = Tag.ToString();
                        VideoSource.VideoType = scopeType == "waveform" ?
                            video_source_type.Types.video_source_enum.VIDEO_SOURCE_WAVEFORM : video_source_type.Types.video_source_enum.VIDEO_SOURCE_VECTORSCOPE;
                        // Scope windows are not tied to one row, so -1 is used for both video and
                        // audio rows.
                        VideoSource.VideoRowNum = -1;
                        VideoSource.AudioType = video_source_type.Types.audio_source_enum.AUDIO_SOURCE_INPUT_MIX;
                        VideoSource.AudioRowNum = -1;

                        // scopes are going to be set
                        CurrentScopesWindow = scopeType == "waveform" ? Scopes.Waveform : Scopes.Vectorscope;
                        Scopes.ScopesType = VirtualInputIsoMonitors ? scopes_visual_type.Types.scopes_source_enum.SCOPES_SOURCE_MONITOR_FILL_VIRTUAL : scopes_visual_type.Types.scopes_source_enum.SCOPES_SOURCE_INPUT_FILL;
                        // A negative PreviousScopeInput, such as one never set from a valid input,
                        // is clamped to input 0.
                        Scopes.ScopesRowNumber = (this as WaveformVectorscopeControl).PreviousScopeInput < 0 ? 0 : (this as WaveformVectorscopeControl).PreviousScopeInput;
                    }
                    else
                        success = false;
                    // Runs for every branch, including unknown subclasses that return false, so
                    // the rectangle is still refreshed.
                    UpdatePreviewRects();
                } while (!VideoSource.Owner.ChangedAndSync(cb));
            }
            return success;
        }

        /// <summary>
        /// Truth table: with both meter sets active it gives EXTENDED_MIX. With only the extra set
        /// it gives EXTENDED_MIX_NO_4CH, and with only the four-channel set it gives
        /// EXTENDED_MIX_NO_EXTRA. With neither it gives the plain INPUT_MIX.
        /// </summary>
        protected video_source_type.Types.audio_source_enum GetAudioType()
        {
            video_source_type.Types.audio_source_enum type = video_source_type.Types.audio_source_enum.AUDIO_SOURCE_INPUT_MIX;

            var haveFourChannels = HasFourChannelsVuMeters;
            // Extra channels count only when the audio configuration has at least 8 channels. With
            // 6 channels and extra meters enabled, the four-channel flag alone decides.
            var haveExtraChannels = HasExtraChannelsVuMeters && AudioProperties.NoChannels >= 8;

            if (!haveFourChannels && !haveExtraChannels)
                return type;

            type = video_source_type.Types.audio_source_enum.AUDIO_SOURCE_INPUT_EXTENDED_MIX;
            // Both adjustments can apply only in the mixed cases, because the early return already
            // covered the case where both flags are false.
            if (!haveFourChannels)
                type = video_source_type.Types.audio_source_enum.AUDIO_SOURCE_INPUT_EXTENDED_MIX_NO_4CH;
            if (!haveExtraChannels)
                type = video_source_type.Types.audio_source_enum.AUDIO_SOURCE_INPUT_EXTENDED_MIX_NO_EXTRA;
            return type;
        }

        /// <summary>
        /// gets the preview rect upon user action, its DPIs may have changed;
        /// to be used when its placement will change
        /// </summary>
        public void UpdatePreviewRects()
        {
            // GetPreviewRect's result is not checked. When the preview is disabled, the rectangle
            // stays at zero size at the origin, and the source rectangle is written as all zeros.
            Rect rect = new Rect();
            // Called with this and the application's main window, so coordinates are relative to
            // that window.
            GetPreviewRect(this, ref rect, m_App.Window);

            //minini to switcher settings
            double ratio = Display.PrimaryDpi / 100d;
            // Each edge is scaled by PrimaryDpi/100 and truncated. For example, with 125 a left
            // edge of 11 becomes (int)13.75 = 13 and a right edge of 211 becomes (int)263.75 =
            // 263.
            VideoSource.Rect.Top = (int)(rect.Top * ratio);
            VideoSource.Rect.Left = (int)(rect.Left * ratio);
            VideoSource.Rect.Right = (int)(rect.Right * ratio);
            VideoSource.Rect.Bottom = (int)(rect.Bottom * ratio);

            // update pips
            if (PIPVideoSource != null)
            {
                // The PIP gets a third of the main width and height and sits in the lower-right
                // quadrant. Its margin is half the difference between a half and a third.
                int PIPwidth = VideoSource.Rect.Right - VideoSource.Rect.Left;
                int PIPheight = VideoSource.Rect.Bottom - VideoSource.Rect.Top;
                int divideByThree_w = PIPwidth / 3, divideByThree_h = PIPheight / 3;
                int divideByTwo_w = PIPwidth / 2, divideByTwo_h = PIPheight / 2;
                int widthOffset = divideByTwo_w - divideByThree_w, heightOffset = divideByTwo_h - divideByThree_h;
                // Example with a main rectangle 300 by 180: the thirds are 100 and 60, the halves
                // 150 and 90, the offsets 50 and 30. The PIP top is Bottom-90+15 = Bottom-75 and
                // its bottom is Bottom-15. Its left is Right-150+25 = Right-125 and its right is
                // Right-25.
                PIPVideoSource.Rect.Top = VideoSource.Rect.Bottom - divideByTwo_h + heightOffset / 2;
                PIPVideoSource.Rect.Left = VideoSource.Rect.Right - divideByTwo_w + widthOffset / 2;
                PIPVideoSource.Rect.Bottom = PIPVideoSource.Rect.Top + divideByThree_h;
                PIPVideoSource.Rect.Right = PIPVideoSource.Rect.Left + divideByThree_w;
            }
        }

        /// <summary>
        /// engagement and disengagement of the primary preivew storyboards
        /// </summary>
        private bool m_MouseStoryboardEnabled;
        /// <summary>
        /// Tracks the last requested state so repeated mouse-move calls do not restart the enter
        /// storyboard on every pixel of movement.
        /// </summary>
        public void ToggleMouseStoryboards(bool enabled)
        {
            // A repeated request for the current state is ignored.
            if (m_MouseStoryboardEnabled == enabled)
                return;

            //just ignore this if this popup belongs to our preview
            if (!enabled && ConfigurationPopup != null && ConfigurationPopup.IsOpen && ConfigurationPopup.Tag == this)
                return;

            else if (enabled)
            {
                // Starting the storyboard on HUDContentControl with its Template lets the
                // storyboard target named parts inside that control's template.
                if (MouseEnterStoryboard != null && HUDContentControl != null)
                    MouseEnterStoryboard.Begin(HUDContentControl, HUDContentControl.Template);
            }
            else
            {
                if (MouseLeaveStoryboard != null && HUDContentControl != null)
                    MouseLeaveStoryboard.Begin(HUDContentControl, HUDContentControl.Template);
            }
            // Skipped on the early returns. A blocked leave therefore leaves the state as enabled,
            // and the next leave after the popup closes will still play.
            m_MouseStoryboardEnabled = enabled;
        }

        /// <summary>
        /// Opens the shared configuration popup for this preview. fromDoubleClick stops a
        /// DoubleClickPopup from reacting to the mouse activity of the opening double click.
        /// </summary>
        public void OpenConfigurationPopup(bool fromDoubleClick, UIElement placementTarget, PlacementMode placementMode)
        {
            if (ConfigurationPopup == null)
                return;
            // Removing before adding keeps exactly one Closed handler even when the popup is
            // opened repeatedly.
            ConfigurationPopup.Closed -= OnConfigPopupClosed;
            ConfigurationPopup.Closed += OnConfigPopupClosed;
            // Offsets and the placement rectangle are reset so placement from a previous opening
            // does not carry over.
            ConfigurationPopup.VerticalOffset = 0;
            ConfigurationPopup.HorizontalOffset = 0;
            ConfigurationPopup.PlacementRectangle = Rect.Empty;

            ConfigurationPopup.PlacementTarget = placementTarget;
            ConfigurationPopup.Placement = placementMode;
            // Marks this preview as the owner. ToggleMouseStoryboards checks this to keep its HUD
            // visible while the popup is open.
            ConfigurationPopup.Tag = this;
            UiUtils.BindPopupToToggleButton(ConfigurationButton, ConfigurationPopup);

            //set the double click flag so it doesn't get closed immediately
            var popup = ConfigurationPopup as DoubleClickPopup;
            if (popup != null)
                popup.IgnoreMouseActivity = fromDoubleClick;

            // Setting IsOpen only when closed avoids re-triggering opening logic on an already
            // open popup.
            if (!ConfigurationPopup.IsOpen)
                ConfigurationPopup.IsOpen = true;
        }


        #endregion

        #region Private Event Handlers

        /// <summary>
        /// Undoes the toggle-button binding and removes itself from Closed, so each opening pairs
        /// with exactly one close.
        /// </summary>
        protected void OnConfigPopupClosed(object sender, EventArgs e)
        {
            var popup = sender as Popup;
            if (popup == null)
                return;

            // Unbinds using this preview's ConfigurationPopup property rather than the sender
            // popup.
            UiUtils.UnbindPopupToToggleButton(ConfigurationButton, ConfigurationPopup);
            popup.Closed -= OnConfigPopupClosed;
        }
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            ToggleMouseStoryboards(true);
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Also enables on move, so the HUD reappears if the mouse is already inside when the
        /// control becomes interactive.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            ToggleMouseStoryboards(true);
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            ToggleMouseStoryboards(false);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            //base require to be first in order to not break any playback logic from within the keyboard navigation
            base.OnMouseLeftButtonUp(e);

            //then fire to update our video window logic
            var args = new RoutedEventArgs(ClickEvent, this);
            // Runs after the base handling. A Click handler that marks the args handled also marks
            // the mouse event handled, stopping its further bubbling.
            OnClick(args);
            if (args.Handled)
                e.Handled = true;

        }

        /// <summary>
        /// Always marks the right-click handled, so ancestors do not get it. The context menu opens
        /// only when the click landed directly on PreviewArea, not on HUD children.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            e.Handled = true;
            if (ContextMenu != null && e.OriginalSource == PreviewArea)
            {
                // A menu last placed on another element is closed first, then retargeted to this
                // preview before reopening.
                if (ContextMenu.PlacementTarget == null || ContextMenu.PlacementTarget != this)
                {
                    if (ContextMenu.IsOpen)
                        ContextMenu.IsOpen = false;
                    ContextMenu.PlacementTarget = this;
                }
                ContextMenu.IsOpen = true;
            }
            base.OnMouseRightButtonUp(e);
        }

        /// <summary>
        /// Double clicks on child elements such as HUD buttons are swallowed. Only those landing
        /// directly on PreviewArea reach the base class and its MouseDoubleClick handlers.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            if (e.OriginalSource != PreviewArea)
            {
                e.Handled = true;
                return;
            }
            
            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Only a checked state opens the popup, placed to the right of the toggled button.
        /// Unchecking does nothing here.
        /// </summary>
        protected void OnConfigButtonToggled(object sender, RoutedEventArgs e)
        {
            var button = sender as ToggleButton;
            if (button == null || !button.IsChecked.HasValue)
                return;
            // Reads ConfigurationButton rather than the sender, so the sender is expected to be
            // that same button.
            if (ConfigurationButton.IsChecked.Value)
            {
                OpenConfigurationPopup(false, button, PlacementMode.Right);
            }
        }

        /// <summary>
        /// _WindowSize_SizeChanged
        /// this should only come from a resize of the preview or its preview area.
        /// </summary>
        /// <param name="sender">_WindowSize</param>
        /// <param name="e"></param>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Acts only when the sender is a PreviewWindow with a source. It then recomputes the
            // rectangles inside a change block until ChangedAndSync succeeds.
            var win = sender as PreviewWindow;
            if (win != null && VideoSource != null)
            {
                using (var cb = new RootViewModel.ChangeBlock(VideoSource.Owner))
                {
                    do
                    {
                        UpdatePreviewRects();
                    } while (!VideoSource.Owner.ChangedAndSync(cb));
                }
            }
           
        }

        /// <summary>
        /// from the user-control, calculate the placement rect relative to the window.
        /// to be called every time the visibility changes or every size adjustment.
        /// the width is made a multiple of two.
        /// </summary>
        public bool GetPreviewRect(PreviewWindow preview, ref Rect rect, Window window)
        {
            // The early exit tests this control's IsPreviewEnabled, while the size and transform
            // come from the given preview's PreviewArea.
            FrameworkElement viewPort = preview.PreviewArea;
            //do nothing if the preview is not enabled
            if (!IsPreviewEnabled)
                return false;

            Rect rectSrc;
            try
            {
                rectSrc = new Rect();
                rectSrc.X = 0;
                rectSrc.Y = 0;
                rectSrc.Width = viewPort.ActualWidth;
                rectSrc.Height = viewPort.ActualHeight;

                // Maps the area's bounds into window coordinates, so transforms such as scaling
                // are applied. TransformToVisual throws when the two elements share no visual
                // tree, which the catch turns into false.
                Rect rectDest = viewPort.TransformToVisual(window).TransformBounds(rectSrc);
                // The origin is rounded up, and the size is shrunk by the amount rounded off. For
                // example, X = 10.4 and width 201.3 give X = 11 and width floor(200.7) = 200.
                rect.X = Math.Ceiling(rectDest.X);
                rect.Y = Math.Ceiling(rectDest.Y);

                //floor it to multiple of two off the bat.
                rect.Width = Math.Floor((rectDest.Width - (rect.X - rectDest.X)));
                // An odd width is raised by one, so 199 becomes 200. The height is not made even.
                rect.Width = (rect.Width % 2 != 0) ? ++rect.Width : rect.Width;
                rect.Height = Math.Floor((rectDest.Height - (rect.Y - rectDest.Y)));
                // A zero-sized result reports false even though rect has already been written.
                return rect.Width > 0 && rect.Height > 0;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// _WindowSize_IsVisibleChanged (occurs every visibility change)
        /// Sets Visible property to video source and updates preview rects
        /// </summary>
        /// <param name="sender">_WindowSize</param>
        /// <param name="e"></param>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Enables the video source exactly while the control is visible, then refreshes the
            // rectangles, which are zero while hidden.
            var win = sender as PreviewWindow;
            if (win != null && VideoSource != null)
            {
                // Set PTM on or off
                using (var cb = new RootViewModel.ChangeBlock(VideoSource.Owner))
                {
                    do
                    {
                        VideoSource.Enabled = IsVisible ? true : false;
                        UpdatePreviewRects();
                    } while (!VideoSource.Owner.ChangedAndSync(cb));
                }
            }
                
        }

        /// <summary>
        /// Window_Loaded
        /// </summary>
        /// <param name="sender">the UIWindow</param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Creates the settings entries this preview needs, inside a change block on the
            // application's switcher display settings.
            var win = sender as PreviewWindow;
            if (win != null)
            {
                using (var cb = new RootViewModel.ChangeBlock(m_App.SwitcherDisplaySettings))
                {
                    do
                    {

                        // The null checks keep a repeated pass of the loop from appending a second
                        // entry. Sources that were assigned before loading are reused as they are.
                        if (VideoSource == null)
                        {
                            // A default item is appended to the "Windows" list, and the last
                            // element, the one just added, is taken.
                            m_App.SwitcherDisplaySettings.AddDefaultItemToList("Windows");
                            int count = m_App.SwitcherDisplaySettings.Windows.Count - 1;
                            VideoSource = m_App.SwitcherDisplaySettings.Windows[count];
                            Scopes = m_App.SwitcherDisplaySettings.Scopes;
                        }
                        // The PIP entry is created only when wanted and not already present. It
                        // gets its own new item after the main one.
                        if (PIPVideoWanted && PIPVideoSource == null)
                        {
                            m_App.SwitcherDisplaySettings.AddDefaultItemToList("Windows");
                            int count = m_App.SwitcherDisplaySettings.Windows.Count - 1;
                            PIPVideoSource = m_App.SwitcherDisplaySettings.Windows[count];
                        }
                    } while (!m_App.SwitcherDisplaySettings.ChangedAndSync(cb));
                }
            }
        }

        #endregion

        #region GpuContent management
        #endregion
    }
}
