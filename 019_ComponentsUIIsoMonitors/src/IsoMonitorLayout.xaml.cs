/*
 * Drives one monitor tile in WPF. It keeps an IsoMonitorData record, the OpenGLPreview video
 * surface and a swappable ControlTemplate in step with whatever the user picked: an input, bus,
 * output, crosspoint, scope, clock or image. Picks arrive through the context menu
 * (OnSourceMenuItemChecked), SetSource, SetImage and the row, output and colour-group
 * notifications; most of them write IsoMonitorData and then reach ProcessSource. ProcessSource
 * works out the preview's input, video and audio type, the labels, IsoType, tally indicators and
 * template. HandlePreviewRefresh then pushes overlay and window settings onto the preview's
 * VideoSource. Six layout properties are TwoWay-bound to IsoMonitorData, and the SwitcherIoIndex
 * change callback re-runs ProcessSource, so index writes can re-enter it; tally lists and routed
 * output sources sit in static arrays shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Linq;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Constants = Components.UI.Switcher.Interfaces.Constants;
using Components.UI.VideoControls;
using FrameWork.Versions.CLR;
using Framework.UI;
using Framework.UI.Converters;
using Framework.UI.Localization;
using Framework.UI.Video;
using Framework.UI.Video.AutoColor;
using Framework.UI.Video.Switcher.DisplaySettings;
using scopes_visual_type = FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type;
using VideoControlConstants = Components.UI.VideoControls.Interfaces.Constants;

namespace Components.UI.IsoMonitors
{
    public partial class IsoMonitorLayout : IHasIsoBar
    {
        /// <summary>
        /// Name of the shortcut state that AttachToShortcuts subscribes to. Its Int32 feedback
        /// value becomes m_mePreviewIndex, which picks the M/E column and the M/E PREVIEW or M/E
        /// PROGRAM label text.
        /// </summary>
        public const string ME_PREVIEW_SHORTCUT = "me_preview_index";

        #region Private Fields
        /// <summary>
        /// Set on the first Loaded so that Init runs once per load. OnUnloaded clears it, so a
        /// later Loaded attaches shortcuts, refreshes labels and raises IsoInitialized again.
        /// </summary>
        private bool m_initialized;
        /// <summary>
        /// Backing field of ScopesVisual. Cleanup unhooks its three PropertyChanged subscriptions
        /// and nulls it. After that CurrentScopesSource reports "none" and CurrentScopesWindow
        /// returns null.
        /// </summary>
        private ScopesVisual m_scopesVisual;
        /// <summary>
        /// Zero-based M/E row taken from the shortcut feedback. ProcessSource treats any value
        /// outside 0 to (number of M/E columns − 1) as the "(P)" case and sets SwitcherIoIndex to
        /// -1.
        /// </summary>
        private int m_mePreviewIndex;
        /// <summary>
        /// Menu last opened by OpenContextMenu. While this layout owns it, its SourceSelected,
        /// refresh, config, scopes and Closed events are wired to this layout's handlers.
        /// </summary>
        private IsoContextMenu m_CurrentContextMenu;
        /// <summary>
        /// Menu given through the write-only IdleContextMenu property and opened by OnRightClicked.
        /// While it is null, right clicks do nothing.
        /// </summary>
        private IsoContextMenu m_IdleContextMenu;
        /// <summary>
        /// Time of the last left double-click on the DDR timecode. MinValue means none is pending,
        /// so the one-second test in OnDdrTimecodeMouseUp cannot pass.
        /// </summary>
        private DateTime m_LastTimecodeDoubleClick = DateTime.MinValue;
        /// <summary>
        /// Static column indexes reported as on program. Every layout instance shares the array,
        /// SetInputsVisibleOnOutput replaces it whole, and ProcessProgramIndicator reads it; while
        /// it is empty no input tile shows program tally.
        /// </summary>
        private static int[] m_inputsVisibleOnProgram = new int[0];
        /// <summary>
        /// Static column indexes reported as on preview, shared by every instance.
        /// SetInputsVisibleOnPreview replaces it whole and ProcessPreviewIndicator reads it for
        /// input tiles.
        /// </summary>
        private static int[] m_inputsVisibleOnPreview = new int[0];
        /// <summary>
        /// Static four-slot table of the Source routed to each output, shared by every instance.
        /// ProcessOutputChanged fills a slot only when it is given a non-null source, and readers
        /// skip null slots or slots with a null Column; indexes outside 0..3 throw.
        /// </summary>
        private static Source[] m_outputSources = new Source[4];
        /// <summary>
        /// Static audio input per output, written through InitializeAudioOutput and read by
        /// ProcessSource for output tiles. Slots that were never set stay 0.
        /// </summary>
        private static int[] m_outputAudioSources = new int[4];
        /// <summary>
        /// Last program row index from ProcessProgramRowChanged, -1 until the first notification.
        /// ProcessSource copies it into SwitcherIoIndex when the tile follows program or program
        /// clean.
        /// </summary>
        private int m_storedProgramIndex = -1;
        /// <summary>
        /// Last preview row index from ProcessPreviewRowChanged, -1 until set. ProcessSource uses
        /// it for the preview-following SwitcherIoIndex and audio input, and GetAudioType uses it
        /// to decide whether preview has meters.
        /// </summary>
        private int m_storedPreviewIndex = -1;
        /// <summary>
        /// Template part found by name on the first HighlightIsoBar or DarkenIsoBar call and reused
        /// from then on.
        /// </summary>
        private UIElement m_GrabButton;
        /// <summary>
        /// Template part found by name, like m_GrabButton, and cached on first use; only its
        /// Opacity is changed here.
        /// </summary>
        private FrameworkElement m_BrightnessToggle;
        /// <summary>
        /// One dialog reused for every add-item click in the network list. Before reuse its
        /// ResultName and ResultAddress are blanked, so earlier entries do not show up in the next
        /// popup.
        /// </summary>
        private IpCameraDialog ipDialog;
        /// <summary>
        /// True while a config opened by OpenConfig is showing. HandlePreviewRefresh forces the
        /// tracking and hotspot overlays on in that state, and HandleConfigClosed clears the flag.
        /// </summary>
        private bool m_IsConfigOpen;


        #endregion


        #region Events

        /// <summary>
        /// Raised from Init after shortcuts and labels are set up, once per load cycle.
        /// </summary>
        public event EventHandler IsoInitialized;
        /// <summary>
        /// Raised from OnUnloaded after Cleanup, and only when no Window ancestor is left.
        /// </summary>
        public event EventHandler IsoUnloaded;
        /// <summary>
        /// Passes on the OpenGLPreview's Loaded event, with the preview itself as sender.
        /// </summary>
        public event EventHandler PreviewLoaded;
        /// <summary>
        /// Raised near the end of every ProcessSource run. At that point audio routing is set, but
        /// IsoType, indicators and the template are not yet updated.
        /// </summary>
        public event EventHandler SwitcherIndexChanged;
        /// <summary>
        /// Raised by OpenConfig for program, program clean and output tiles, unless the output
        /// panel setting is "false".
        /// </summary>
        public event EventHandler RequestOutputConfig;
        /// <summary>
        /// Raised by OpenConfig for every other tile, and only when IsoType is neither Other nor
        /// Unknown.
        /// </summary>
        public event EventHandler<RequestIsoConfigArgs> RequestConfig;
        /// <summary>
        /// Raised from GrabClicked; IsDontAddToRequested is true when either Shift key is held.
        /// </summary>
        public event EventHandler<GrabArgs> RequestGrab;
        #endregion

        /// <summary>
        /// Outside the designer, creates the preview surface and hooks its refresh, loaded and gear
        /// events before InitializeComponent. The colour-source subscriptions at the end are made
        /// even in design mode; Cleanup is what removes them.
        /// </summary>
        public IsoMonitorLayout()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                OpenGLPreview = new OpenGLPreview();
                OpenGLPreview.OnRefresh += OnRequestPreviewRefresh;
                OpenGLPreview.Loaded += OnPreviewLoaded;
                OpenGLPreview.OnGearClicked += OpenGLPreviewGearClicked;
                OpenGLPreview.Background =Brushes.Black;

                // Label width follows the tile height minus 30: a tile 200 pixels high allows 170.
                // Below 30 pixels the value goes negative.
                SizeChanged += (sender, args) =>
                {
                    MaxLabelWidth = ActualHeight - 30;
                };
                Loaded += OnLoaded;
                Unloaded += OnUnloaded;
                IsRadioSilent = false;
            }

            InitializeComponent();
            // Any colour source change re-checks which input the colour group followed by this
            // tile points at.
            foreach (ColorInputSource colorInputSource in ColorGroupInputs.Instance.ColorSources)
            {
                colorInputSource.SourceChanged += ColorSourceChanged;
            }

        }

        /// <summary>
        /// The gear on the preview opens config with eatFirstMouseUp left false.
        /// </summary>
        public void OpenGLPreviewGearClicked(object sender, EventArgs e)
        {
            OpenConfig();
        }


        /// <summary>
        /// Detaches this layout from shortcuts, bindings, the timecode overlord, scopes and colour
        /// sources, so these no longer reference it. It is called from OnUnloaded once no Window
        /// ancestor remains; a layout cleaned up this way only regains its shortcut subscription
        /// when a later Loaded runs Init.
        /// </summary>
        public void Cleanup()
        {
            RemoveFromShortcuts();

            Loaded -= OnLoaded;
            Unloaded -= OnUnloaded;

            // Clearing these bindings lets go of the Column and OutputList sources that
            // ProcessSource bound the labels to.
            BindingOperations.ClearBinding(this, IsoMonitorLayout.PanelDisplayNameProperty);
            BindingOperations.ClearBinding(this, IsoMonitorLayout.MonitorDisplaySuffixProperty);
            BindingOperations.ClearBinding(this, IsoMonitorLayout.MonitorDisplayPrefixProperty);
            BindingOperations.ClearBinding(this, IsoMonitorLayout.SwitcherIoNameProperty);

            // The slave is removed while the overlord is still set. Nulling
            // TimecodeControlOverlord below also runs TimecodeOverlordChanged, which passes the
            // null overlord on to IsoDeck.
            if (TimecodeControlOverlord != null && TimecodeControlOverlord != null)
            {
                TimecodeControlOverlord.RemoveSlave(IsoTimeCodeDisplay);
            }
            if (IsoTimeCodeDisplay != null)
            {
                IsoTimeCodeDisplay.Cleanup();
            }

            this.DeckOverlord = null;
            TimecodeControlOverlord = null;
            // All three PropertyChanged handlers added in the ScopesVisual setter are removed
            // here, before the reference is dropped.
            if (m_scopesVisual != null)
            {
                m_scopesVisual.PropertyChanged -= ProcessScopesVisualPropertyChanged;
                m_scopesVisual.Waveform.PropertyChanged -= ProcessCurrentScopesWindowPropertyChanged;
                m_scopesVisual.Vectorscope.PropertyChanged -= ProcessCurrentScopesWindowPropertyChanged;
                m_scopesVisual = null;
            }
            NetList = null;
            foreach (ColorInputSource colorInputSource in ColorGroupInputs.Instance.ColorSources)
            {
                colorInputSource.SourceChanged -= ColorSourceChanged;
            }
        }

        /// <summary>
        /// Colour sources notify from the shared ColorGroupInputs singleton; each notification
        /// re-runs the whole colour scan.
        /// </summary>
        private void ColorSourceChanged(object sender, EventArgs e)
        {
            ProcessColorSource();
        }

        /// <summary>
        /// Finds the input each colour source follows: SelectedInput if it is set, else the column
        /// named by AvailableNamedInput, else -1. When the brush colour's string equals "#" plus
        /// the BusFollowing name and that input differs from SwitcherIoIndex, the index moves; if
        /// several sources match, the last one wins.
        /// </summary>
        private void ProcessColorSource()
        {
            bool changed = false;

            foreach (ColorInputSource colorInputSource in ColorGroupInputs.Instance.ColorSources)
            {
                int index = -1;
                if (!colorInputSource.SelectedInput.HasValue)
                {
                    Column c = ColumnList.GetColumnList().GetColumnByName(colorInputSource.AvailableNamedInput);
                    if (c != null)
                    {
                        index = c.ColumnIndex;
                    }
                }
                else
                {
                    index = colorInputSource.SelectedInput.Value;
                }

                // compare the color of the source's brush to the color group being followed
                // and follow its input if it matches
                SolidColorBrush b = colorInputSource.Color.Brush as SolidColorBrush;
                if ((b.Color.ToString() == "#" + BusFollowing) && (IsoMonitorData.SwitcherIoIndex != index))
                {
                    IsoMonitorData.SwitcherIoIndex = index;
                    changed = true;
                }
            }
            // Only HandlePreviewRefresh is called here. ProcessSource runs through the
            // SwitcherIoIndex binding if IsoMonitorData reports the index change.
            if (changed)
            {
                HandlePreviewRefresh();
            }
        }

        /// <summary>
        /// Always stores the new row, because ProcessSource and GetAudioType read it later even
        /// when this tile follows something else. A tile that does not follow preview may still
        /// show an input that has just gone onto preview, so its preview tally is recomputed.
        /// </summary>
        public void ProcessPreviewRowChanged(int newIndex)
        {
            m_storedPreviewIndex = newIndex;
            if (IsoMonitorData.BusFollowing == IsoBus.Preview)
            {
                // Reading AudioInput before and after the index write shows whether that write
                // reached ProcessSource through the binding and changed the audio routing. Only
                // then is a refresh needed.
                int oldAudioInput = OpenGLPreview.AudioInput;
                IsoMonitorData.SwitcherIoIndex = newIndex;
                if (oldAudioInput != OpenGLPreview.AudioInput)
                {
                    HandlePreviewRefresh();
                }
            }
            else
            {
                ProcessPreviewIndicator();
            }
        }

        /// <summary>
        /// Stores the program row for later ProcessSource runs. Program and program-clean tiles
        /// retarget at once through SwitcherIoIndex; any other tile only recomputes its program
        /// tally, and no explicit refresh is made.
        /// </summary>
        public void ProcessProgramRowChanged(int newIndex)
        {
            m_storedProgramIndex = newIndex;
            if (IsoMonitorData.BusFollowing == IsoBus.Program || IsoMonitorData.BusFollowing == IsoBus.ProgramClean)
            {
                IsoMonitorData.SwitcherIoIndex = newIndex;
            }
            else
            {
                ProcessProgramIndicator();
            }
        }

        /// <summary>
        /// With a non-null newSource, outputNum must be 0..3 to fit the static table. A null
        /// newSource re-applies the stored slot, which is how SetSource and menu picks use it after
        /// changing IsoSourceIndex.
        /// </summary>
        public void ProcessOutputChanged(int outputNum, Source newSource = null)
        {
            bool changed = false;
            if (newSource != null)
            {
                m_outputSources[outputNum] = newSource;
            }
            // Only a tile showing this output copies the routed column and clean flag and re-runs
            // ProcessSource. ProcessScopesFollowingOutput runs for every tile, so a scope tracking
            // the output is retargeted too.
            if (IsoSource == IsoSource.Output && IsoSourceIndex == outputNum)
            {
                if (m_outputSources[outputNum] != null && m_outputSources[outputNum].Column != null)
                {
                    IsoMonitorData.SwitcherIoIndex = m_outputSources[outputNum].Column.ColumnIndex;
                    IsoMonitorData.ShowsMesClean = m_outputSources[outputNum].Clean;
                }
                ProcessSource();
                changed = true;
            }
            ProcessScopesFollowingOutput();

            if (changed)
            {
                HandlePreviewRefresh();
            }
        }

        /// <summary>
        /// Static, so one call updates the audio mapping for every layout instance. An outputNum
        /// outside 0..3, for example 4, is ignored with no error.
        /// </summary>
        public static void InitializeAudioOutput(int outputNum, int audioOutputIndex)
        {
            if (outputNum >= 0 && outputNum < m_outputAudioSources.Count())
            {
                m_outputAudioSources[outputNum] = audioOutputIndex;
            }
        }

        /// <summary>
        /// When the scope follows an independent output, the tile is set to that output. For
        /// example, ScopesVisual.OutputNum 1 gives CurrentScopesSource "output2", which matches k =
        /// 1. The loop stops at the first match and copies the routed column and clean flag when
        /// that slot holds a source with a column.
        /// </summary>
        private void ProcessScopesFollowingOutput()
        {
            for (int k = 0; k < VideoControlConstants.NumberOfNetworkOutputs; ++k)
            {
                if (VideoControlConstants.IsOutputIndependent(k) && CurrentScopesSource.Equals("output" + (k + 1)))
                {
                    IsoMonitorData.IsoSource = IsoSource.Output;
                    IsoMonitorData.IsoSourceIndex = k;
                    if (IsoMonitorData.IsoSourceIndex >= 0 && IsoMonitorData.IsoSourceIndex < m_outputSources.Count() && m_outputSources[IsoMonitorData.IsoSourceIndex] != null && m_outputSources[IsoMonitorData.IsoSourceIndex].Column != null)
                    {
                        IsoMonitorData.SwitcherIoIndex = m_outputSources[IsoMonitorData.IsoSourceIndex].Column.ColumnIndex;
                        IsoMonitorData.ShowsMesClean = m_outputSources[IsoMonitorData.IsoSourceIndex].Clean;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the list into the static array shared by all instances, then recomputes only this
        /// tile's program tally. Other tiles pick up the new list on their next indicator pass.
        /// </summary>
        public void SetInputsVisibleOnOutput(IList<int> visibleOnOutput)
        {
            m_inputsVisibleOnProgram = visibleOnOutput.ToArray();
            ProcessProgramIndicator();
        }

        /// <summary>
        /// Preview counterpart of SetInputsVisibleOnOutput: it replaces the shared static array and
        /// recomputes only this tile's preview tally.
        /// </summary>
        public void SetInputsVisibleOnPreview(IList<int> visibleOnOutput)
        {
            m_inputsVisibleOnPreview = visibleOnOutput.ToArray();
            ProcessPreviewIndicator();
        }

        /// <summary>
        /// A rehearsal change only affects tiles tied to preview or M/E sources, by source or by
        /// followed bus, so only those re-run ProcessSource.
        /// </summary>
        public void ProcessRehearsalChanged()
        {
            if (IsoSource == IsoSource.MePreview || IsoSource == IsoSource.Preview || IsoSource == IsoSource.MeFollow || BusFollowing == IsoBus.MePreview || BusFollowing == IsoBus.Preview || BusFollowing == IsoBus.MeFollow)
            {
                ProcessSource();
            }
        }

        /// <summary>
        /// Preview tally: a preview tile shows it whenever it is not a scope; an input tile shows
        /// it when its column is on preview. For example, an input tile at SwitcherIoIndex 5 with
        /// the preview list {2, 5} shows it, and any other source type clears it. The drawn
        /// indicator also needs ShowTally.
        /// </summary>
        private void ProcessPreviewIndicator()
        {
            if (IsoMonitorData.IsoSource == IsoSource.Preview)
            {
                PrevIndicatorIsVisible = IsoMonitorData.ScopeType == ScopeType.NotScope;
            }
            else if (IsoMonitorData.IsoSource == IsoSource.Input)
            {
                PrevIndicatorIsVisible = IsoMonitorData.ScopeType == ScopeType.NotScope && m_inputsVisibleOnPreview.Contains(IsoMonitorData.SwitcherIoIndex);
            }
            else
            {
                PrevIndicatorIsVisible = false;
            }
            OpenGLPreview.ShowPreviewIndicator = ShowTally && PrevIndicatorIsVisible;
        }

        /// <summary>
        /// Program tally, the same as the preview tally but for program or program-clean tiles and
        /// for inputs in the program list. It is gated by ShowTally on the preview surface.
        /// </summary>
        private void ProcessProgramIndicator()
        {
            if (IsoMonitorData.IsoSource == IsoSource.Program || IsoMonitorData.IsoSource == IsoSource.ProgramClean)
            {
                ProgIndicatorIsVisible =  IsoMonitorData.ScopeType == ScopeType.NotScope;
            }
            else if (IsoMonitorData.IsoSource == IsoSource.Input)
            {
                ProgIndicatorIsVisible = IsoMonitorData.ScopeType == ScopeType.NotScope && (m_inputsVisibleOnProgram.Contains(IsoMonitorData.SwitcherIoIndex));
            }
            else
            {
                ProgIndicatorIsVisible = false;
            }
            OpenGLPreview.ShowProgramIndicator = ShowTally && ProgIndicatorIsVisible;
        }

        /// <summary>
        /// Mouse-enter feedback: the grab button and brightness toggle become fully opaque. Either
        /// part may be missing from the current template, in which case it is skipped.
        /// </summary>
        public void HighlightIsoBar()
        {
            if (m_GrabButton == null)
            {
                m_GrabButton = IsoContentControl.Template.FindName("GrabButton", IsoContentControl) as UIElement;
            }
            if (m_GrabButton != null)
            {
                m_GrabButton.Opacity = 1;
            }
            if (m_BrightnessToggle == null)
            {
                m_BrightnessToggle = IsoContentControl.Template.FindName("Brightness_Toggle", IsoContentControl) as FrameworkElement;
            }
            if (m_BrightnessToggle != null)
            {
                m_BrightnessToggle.Opacity = 1;
            }
        }

        /// <summary>
        /// Mouse-leave counterpart. Opacity 0 hides the parts but leaves them in layout and still
        /// able to be hit.
        /// </summary>
        public void DarkenIsoBar()
        {
            if (m_GrabButton == null)
            {
                m_GrabButton = IsoContentControl.Template.FindName("GrabButton", IsoContentControl) as UIElement;
            }
            if (m_GrabButton != null)
            {
                m_GrabButton.Opacity = 0;
            }

            if (m_BrightnessToggle == null)
            {
                m_BrightnessToggle = IsoContentControl.Template.FindName("Brightness_Toggle", IsoContentControl) as FrameworkElement;
            }
            if (m_BrightnessToggle != null)
            {
                m_BrightnessToggle.Opacity = 0;
            }
        }

        /// <summary>
        /// Clears the edit-mode flag and sets tracking and hotspot overlays straight back to their
        /// saved visibility, without a full HandlePreviewRefresh.
        /// </summary>
        public void HandleConfigClosed()
        {
            m_IsConfigOpen = false;
            if (OpenGLPreview.VideoSource != null)
            {
                OpenGLPreview.VideoSource.WindowSettings.IsMouseOver = false;
                OpenGLPreview.VideoSource.WindowSettings.Tracking = IsoMonitorData.IsTrackingVisible;
                OpenGLPreview.VideoSource.WindowSettings.HotSpots = IsoMonitorData.AreHotSpotsVisible;
            }
        }

        /// <summary>
        /// A context menu can move between layouts. The handlers and data of the previous owner
        /// (IsoParent) are detached first, so the earlier tile stops receiving its selections. Each
        /// handler is removed before it is added, so reopening from the same layout leaves one
        /// subscription. IsoMonitorData must be set, because CurrentScopesSource is written into it
        /// before the menu opens.
        /// </summary>
        public void OpenContextMenu(IsoContextMenu menu)
        {
            if (menu.IsoParent != null)
            {
                menu.SourceSelected -= menu.IsoParent.OnSourceMenuItemChecked;
                menu.RequestPreviewRefresh -= menu.IsoParent.OnRequestPreviewRefresh;
                menu.RequestOpenConfig -= menu.IsoParent.OnRequestOpenConfig;
                menu.ScopesChanged -= menu.IsoParent.OnScopesChanged;
                menu.Closed -= menu.IsoParent.OnContextMenuClosed;
                menu.CurrentScopesWindow = null;
                menu.IsoMonitorData = null;
            }
            m_CurrentContextMenu = menu;
            m_CurrentContextMenu.IsoParent = this;
            m_CurrentContextMenu.IsoMonitorData = IsoMonitorData;
            m_CurrentContextMenu.IsoMonitorData.CurrentScopesSource = CurrentScopesSource;
            m_CurrentContextMenu.CurrentScopesWindow = CurrentScopesWindow;
            m_CurrentContextMenu.SourceSelected += OnSourceMenuItemChecked;
            m_CurrentContextMenu.RequestPreviewRefresh -= OnRequestPreviewRefresh;
            m_CurrentContextMenu.RequestPreviewRefresh += OnRequestPreviewRefresh;
            m_CurrentContextMenu.RequestOpenConfig -= OnRequestOpenConfig;
            m_CurrentContextMenu.RequestOpenConfig += OnRequestOpenConfig;
            m_CurrentContextMenu.ScopesChanged -= OnScopesChanged;
            m_CurrentContextMenu.ScopesChanged += OnScopesChanged;
            m_CurrentContextMenu.Closed -= OnContextMenuClosed;
            m_CurrentContextMenu.Closed += OnContextMenuClosed;
            m_CurrentContextMenu.IsOpen = true;
        }

        private void OnContextMenuClosed(object sender, RoutedEventArgs e)
        {
        }

        public void CloseContextMenu()
        {
        }

        /// <summary>
        /// The preview fills the available space once the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            OpenGLPreview.VerticalAlignment = VerticalAlignment.Stretch;
            OpenGLPreview.HorizontalAlignment = HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// Refresh requests from the preview and the context menu both lead here.
        /// </summary>
        void OnRequestPreviewRefresh(object sender, EventArgs e)
        {
            HandlePreviewRefresh();
        }

        /// <summary>
        /// Static, worked out once when the type is first used. In the designer it is "v";
        /// otherwise it is the SwitcherModuleId of the PREVIEW column.
        /// </summary>
        public static readonly string PreviewBusString = DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow) ? "v" : ColumnList.GetColumnList().GetColumnByName("PREVIEW").SwitcherModuleId;
        /// <summary>
        /// Falls back to an empty string when there is no ME_PREVIEW column; the designer gets "v".
        /// </summary>
        public static readonly string MePreviewBusString = DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow) ? "v" : (ColumnList.GetColumnList().GetColumnByName("ME_PREVIEW") == null ? String.Empty : ColumnList.GetColumnList().GetColumnByName("ME_PREVIEW").SwitcherModuleId);
        /// <summary>
        /// Same lookup for ME_FOLLOW, with the empty-string fallback when the column is absent.
        /// </summary>
        public static readonly string MeFollowBusString = DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow) ? "v" : (ColumnList.GetColumnList().GetColumnByName("ME_FOLLOW") == null ? String.Empty : ColumnList.GetColumnList().GetColumnByName("ME_FOLLOW").SwitcherModuleId);
        /// <summary>
        /// Same lookup for WEB_FOLLOW, with the empty-string fallback when the column is absent.
        /// </summary>
        public static readonly string WebFollowBusString = DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow) ? "v" : (ColumnList.GetColumnList().GetColumnByName("WEB_FOLLOW") == null ? String.Empty : ColumnList.GetColumnList().GetColumnByName("WEB_FOLLOW").SwitcherModuleId);

        /// <summary>
        /// Chooses which audio meters the preview draws. For example, HasVuMeters true and extra
        /// meters off gives osc_main or output_main; both on gives the "both" values; extra only
        /// gives the "extra" values. Scopes always get none.
        /// </summary>
        FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum GetAudioType()
        {
            FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum audioType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.enum_none;
            bool hasMeters = IsoMonitorData.HasVuMeters;
            // Extra-channel meters also need at least 8 audio channels; with 6 channels the extra
            // flag counts as off.
            bool hasExtraMeters = IsoMonitorData.HasExtraChannelsVuMeters && AudioProperties.NoChannels >= 8;
            if (!hasMeters && !hasExtraMeters)
            {
                return audioType;
            }
            FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum oscAudioType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.enum_osc_both;
            FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum outputAudioType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.enum_output_both;
            // The two checks narrow "both" down to main or extra. With both flags true, neither
            // check fires.
            if (!hasMeters)
            {
                oscAudioType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.enum_osc_extra;
                outputAudioType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.enum_output_extra;
            }
            if (!hasExtraMeters)
            {
                oscAudioType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.enum_osc_main;
                outputAudioType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.enum_output_main;
            }
            if (IsoMonitorData.ScopeType == ScopeType.NotScope)
            {
				// Preview following draws meters only when the stored preview row maps to a
				// column. Before the first preview notification the row is -1, which gives none.
				if (IsoMonitorData.BusFollowing == IsoBus.Preview)
                {
					audioType = ColumnList.GetColumnList().GetColumn(m_storedPreviewIndex) == null ? FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.enum_none : oscAudioType;
                }
                else if (IsoMonitorData.BusFollowing == IsoBus.Program || IsoMonitorData.BusFollowing == IsoBus.ProgramClean || IsoSource == IsoSource.Output)
                {
                    audioType = outputAudioType;
                }
                else if (IsoMonitorData.BusFollowing == IsoBus.FF244C24 || IsoMonitorData.BusFollowing == IsoBus.FF476F94 || IsoMonitorData.BusFollowing == IsoBus.FF643030 || IsoMonitorData.BusFollowing == IsoBus.FF917646 || IsoMonitorData.BusFollowing == IsoBus.MeFollow || IsoMonitorData.BusFollowing == IsoBus.MePreview)
                {
                    audioType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.enum_none;
                }
                else
                {
                    audioType = oscAudioType;
                }
            }
            return audioType;
        }

        /// <summary>
        /// Pushes the overlay and window flags onto the preview's VideoSource; nothing happens
        /// until a VideoSource exists. Almost every state change ends here, including the
        /// overlay-related property callbacks.
        /// </summary>
        private void HandlePreviewRefresh()
        {
            if (OpenGLPreview.VideoSource != null)
            {
                // While colour picking, overlays and audio meters are turned off; tally borders
                // keep their saved setting.
                if (IsColorPicking)
                {
                    OpenGLPreview.VideoSource.WindowSettings.Checkerboard = false;
                    OpenGLPreview.VideoSource.WindowSettings.TitleSafe = false;
                    OpenGLPreview.VideoSource.WindowSettings.SafeArea43 = false;
                    OpenGLPreview.VideoSource.WindowSettings.CentreCross = false;
                    OpenGLPreview.VideoSource.WindowSettings.ShowIllegal = false;
                    OpenGLPreview.VideoSource.WindowSettings.BlueOnly = false;
                    OpenGLPreview.VideoSource.AudioType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.enum_none;
                    OpenGLPreview.VideoSource.WindowSettings.Tracking = false;
                    OpenGLPreview.VideoSource.WindowSettings.HotSpots = false;
                    OpenGLPreview.VideoSource.WindowSettings.FlipLeftRight = false;
                    OpenGLPreview.VideoSource.WindowSettings.ShowAlpha = false;
                    OpenGLPreview.VideoSource.WindowSettings.AreTallyOverlaysEnabled = IsoMonitorData.HasTallyBorders;
                }
                else
                {
                    OpenGLPreview.VideoSource.WindowSettings.Checkerboard = IsoMonitorData.HasCheckerboard;
                    OpenGLPreview.VideoSource.WindowSettings.TitleSafe = IsoMonitorData.HasTitleSafe;
                    OpenGLPreview.VideoSource.WindowSettings.SafeArea43 = IsoMonitorData.Has43Safe;
                    OpenGLPreview.VideoSource.WindowSettings.SafeAreaSquare = IsoMonitorData.HasSquareSafe;
                    OpenGLPreview.VideoSource.WindowSettings.CentreCross = IsoMonitorData.HasCenterCross;
                    OpenGLPreview.VideoSource.WindowSettings.ShowIllegal = IsoMonitorData.ShowsIllegalColors;
                    OpenGLPreview.VideoSource.WindowSettings.BlueOnly = IsoMonitorData.BlueOnly;
                    OpenGLPreview.VideoSource.WindowSettings.AreTallyOverlaysEnabled = IsoMonitorData.HasTallyBorders;
                    // For direct inputs only, and only when the current type is one of the two
                    // input kinds, the type is switched to match ShowsMesClean. For example,
                    // ShowsMesClean true on a simulated input gives physical_input_clean. Other
                    // video types are left alone.
                    if (BusFollowing == IsoBus.None)
                    {
                        if (OpenGLPreview.VideoSource.VideoType == FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum.enum_physical_input_clean ||
                            OpenGLPreview.VideoSource.VideoType == FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum.enum_simulated_input)
                        {
                            OpenGLPreview.VideoSource.VideoType = IsoMonitorData.ShowsMesClean
                                                                      ? FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum.
                                                                            enum_physical_input_clean
                                                                      : FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum.
                                                                            enum_simulated_input;
                        }
                    }
                    // Meters are drawn only in windowed, non-scope tiles; full screen or a scope
                    // forces none.
                    OpenGLPreview.VideoSource.AudioType = !IsoMonitorData.IsFullScreen && IsoMonitorData.ScopeType == ScopeType.NotScope ? GetAudioType() : FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.enum_none;
                    OpenGLPreview.IsFullScreen = IsoMonitorData.IsFullScreen;
                    // The tracking overlay shows while the input's tracking UI is enabled and a
                    // config is open, while it is saved as visible, or while tracking is being
                    // adjusted.
                    bool isTrackingInEditMode = Input != null && Input.ObjectTracking != null && (Input.ObjectTracking.IsUiEnabled && m_IsConfigOpen);
                    OpenGLPreview.VideoSource.WindowSettings.Tracking = isTrackingInEditMode || IsoMonitorData.IsTrackingVisible || IsAdjustingTracking;
                    // Hotspots follow the same rule, using IsAtLeastOneHotspotEnabled in place of
                    // the tracking UI flag.
                    bool isHotSpotsInEditMode = Input != null && Input.HotSpots != null && (IsAtLeastOneHotspotEnabled && m_IsConfigOpen);
                    OpenGLPreview.VideoSource.WindowSettings.HotSpots = isHotSpotsInEditMode || IsoMonitorData.AreHotSpotsVisible || IsAdjustingHotspots;
                    OpenGLPreview.VideoSource.WindowSettings.FlipLeftRight = IsoMonitorData.IsHorizontalFlipped;
                    if (IsoMonitorData.IsoMode == IsoMode.PreviewMonitor && IsoMonitorData.IsoSource == IsoSource.Output && IsoMonitorData.IsoSourceIndex == 1)
                    {
                        OpenGLPreview.VideoSource.WindowSettings.ShowAlpha = IsoMonitorData.ShowsAlpha;
                    }
                    else
                    {
                        OpenGLPreview.VideoSource.WindowSettings.ShowAlpha = IsoMonitorData.ShowsAlpha;
                    }
                }
                // When the output panel setting is "false", program, program-clean and output
                // tiles lose the rollover gear. This matches OpenConfig, which returns early for
                // those tiles under the same setting.
                if (string.Equals(FrameWork.Versions.CLR.Access.Setting("/output_panel/enabled"), "false"))
                {
                    bool isProgram = IsoMonitorData.IsoSource == IsoSource.Program || IsoMonitorData.IsoSource == IsoSource.ProgramClean || IsoMonitorData.IsoSource == IsoSource.Output;
                    if (OpenGLPreview.VideoSource != null)
                    {
                        OpenGLPreview.VideoSource.WindowSettings.HasRolloverGear = !isProgram;
                    }
                }

            }
        }

        void OnRequestOpenConfig(object sender, EventArgs e)
        {
            OpenConfig();
        }

        /// <summary>
        /// Applies the colour or monochrome choice from the menu to the scope shown now, then
        /// copies its brightness into the slider. Tiles that are not scopes have no current window
        /// and ignore it.
        /// </summary>
        void OnScopesChanged(object sender, ScopeDataChangedEventArgs e)
        {

            if (CurrentScopesWindow != null)
            {
                CurrentScopesWindow.ShowSourceVideoColors = !e.IsMonochrome;
                CurrentScopesWindow.Color.NetColor = e.Col;
                UpdateScopesUi();
            }
        }

        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            HighlightIsoBar();
        }

        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            DarkenIsoBar();
        }

        /// <summary>
        /// Holding Shift on a grab click sets IsDontAddToRequested; subscribers to RequestGrab
        /// decide what that means.
        /// </summary>
        private void GrabClicked(object sender, RoutedEventArgs e)
        {
            bool showingDlog = System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) ||
                               System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift);
            if (RequestGrab != null)
            {
                RequestGrab.Invoke(this, new GrabArgs { IsDontAddToRequested = showingDlog });
            }
        }

        /// <summary>
        /// Opens config without eating a mouse-up, but only if a double-click was seen less than a
        /// second ago. The timestamp is reset so later mouse-ups do not open it again.
        /// </summary>
        private void OnDdrTimecodeMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (DateTime.Now.Subtract(m_LastTimecodeDoubleClick) < TimeSpan.FromSeconds(1))
            {
                OpenConfig(false);
                m_LastTimecodeDoubleClick = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Only a left double-click arms the timer. The event is marked handled so the click does
        /// not reach elements underneath.
        /// </summary>
        private void OnDdrTimecodeMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left && e.ClickCount == 2)
            {
                m_LastTimecodeDoubleClick = DateTime.Now;
                e.Handled = true;
            }
        }


        /// <summary>
        /// The clicked button sits inside a ComboBoxItem whose content is a DisplayNetItem. Its
        /// Item is edited in a fresh dialog, and EditCameraResults gets the outcome.
        /// </summary>
        private void EditItem_Click(object sender, RoutedEventArgs e)
        {
            ComboBoxItem item = WpfUtilities.FindVisualParent<ComboBoxItem>(sender as DependencyObject);
            IpCameraDialog dialog = new IpCameraDialog();
            dialog.EditIpCamera(((Components.UI.VideoControls.DisplayNetItem)(item.Content)).Item, NetList, EditCameraResults);
            e.Handled = true;
        }

        /// <summary>
        /// On an accepted edit the network list is reloaded. The live connection is refreshed only
        /// when the edited item is the one currently selected.
        /// </summary>
        private void EditCameraResults(IpCameraDialog dialog)
        {
            if (dialog.PopupResult)
            {
                NetList.UpdateLiveCollection();
                if (NetList.Current.Item == dialog.SelectedItem)
                {
                    NetList.RefreshCurrentConnection();
                }
            }
        }


        /// <summary>
        /// Removes the network item whose button was clicked; the call is skipped when no
        /// ComboBoxItem ancestor is found.
        /// </summary>
        private void RemoveItem_Click(object sender, RoutedEventArgs e)
        {
            ComboBoxItem item = WpfUtilities.FindVisualParent<ComboBoxItem>(sender as DependencyObject);
            if (item != null)
            {
                NetServer.g_instance.RemoveIPCamera(((Components.UI.VideoControls.DisplayNetItem)(item.Content)).Item);
            }
        }


        /// <summary>
        /// Passes the preview's loaded notification on to PreviewLoaded subscribers, keeping the
        /// original sender.
        /// </summary>
        private void OnPreviewLoaded(object sender, EventArgs e)
        {
            if (PreviewLoaded != null)
            {
                PreviewLoaded(sender, e);
            }
        }


        /// <summary>
        /// Same effect as OnRequestPreviewRefresh: it re-applies window settings to the preview.
        /// </summary>
        private void OnOpenGlRequestRefresh(object sender, EventArgs e)
        {
            HandlePreviewRefresh();
        }

        /// <summary>
        /// Runs Init only on the first Loaded after construction or after an unload. It copies the
        /// data's SaveName first, while IsoMonitorData is available.
        /// </summary>
        private void OnLoaded(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            if (!m_initialized)
            {
                m_initialized = true;
                if (IsoMonitorData != null)
                {
                    SaveName = IsoMonitorData.SaveName;
                }
                Init();

                // Every Popup inside the tile is registered with PopupHelper on each initial load.
                ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<Popup>(this, popup => PopupHelper.SetAttach(popup, true));

            }
        }

        /// <summary>
        /// An unload while still under a Window only clears the init flag. Full Cleanup and
        /// IsoUnloaded happen only once the tile has no Window ancestor.
        /// </summary>
        private void OnUnloaded(object sender, EventArgs e)
        {
            m_initialized = false;
            if (WpfUtilities.FindVisualParent<Window>(this) == null)
            {
                Cleanup();
                if (IsoUnloaded != null)
                {
                    IsoUnloaded(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Subscribes to the M/E shortcut state, refreshes the bound labels, then tells listeners
        /// the tile is ready.
        /// </summary>
        private void Init()
        {
            AttachToShortcuts();
            InitLabels();
            if (IsoInitialized != null)
            {
                IsoInitialized(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Mirrors the dropdown's open state into NetList; nothing happens while NetList is null.
        /// </summary>
        protected void OnNetDropdownOpen(object sender, EventArgs e)
        {
            if (NetList != null)
            {
                NetList.DropDownIsOpen = true;
            }
        }

        protected void OnNetDropdownClosed(object sender, EventArgs e)
        {
            if (NetList != null)
            {
                NetList.DropDownIsOpen = false;
            }
        }

        /// <summary>
        /// Turns a menu item's internal name into tile state. Examples: "crosspoint3" gives
        /// crosspoint index 2, "output2" gives output k = 1, "scope_output2" points the scope at
        /// output 2, "#" plus an IsoBus name picks a colour group, and any other text is looked up
        /// as a column name. It always ends with a forced ProcessSource when needed and a refresh.
        /// </summary>
        protected void OnSourceMenuItemChecked(object sender, IsoSourceChangedEventArgs e)
        {
            int oldInput = IsoMonitorData.SwitcherIoIndex;
            string selectedString = e.SourceInternalName;
            // Any choice that is not an output clears the scope's output target first;
            // ScopesVisual must be set for this.
            if (!selectedString.Contains("output"))
            {
                SetScopeSourceForOutput(-1);
            }

            // The number after "crosspoint" is 1-based: "crosspoint3" routes index 2. Text that
            // does not parse, or 0, leaves temp at 0 or less, and the crosspoint state is not
            // changed.
            if (selectedString.StartsWith("crosspoint"))
            {
                int temp = -1;
                int.TryParse(selectedString.Substring("crosspoint".Length), out temp);
                if (temp > 0)
                {
 
                    IsoMonitorData.BusFollowing = IsoBus.None;
                    IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                    IsoMonitorData.IsoSource = IsoSource.Crosspoint;
                    OpenGLPreview.VideoType = OpenGLPreview.VideoSourceRoutedOutput;
                    OpenGLPreview.Input = temp - 1;
                    IsoMonitorData.IsoSourceIndex = temp - 1;
                    SwitcherIoIndex = -1;                   

                }
            }
            // An output pick goes down only this path. A crosspoint string is not excluded from
            // the else chain below, so it also reaches the last branch's lookup by column name.
            if (selectedString.Contains("output"))
            {
                for (int k = 0; k < VideoControlConstants.NumberOfNetworkOutputs; ++k)
                {
                    // "output" plus (k + 1) selects live output k. ProcessOutputChanged copies the
                    // routed column, then ProcessSource rebuilds the labels.
                    if (VideoControlConstants.IsOutputIndependent(k) && selectedString.Equals("output" + (k + 1)))
                    {

                        IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                        IsoMonitorData.IsoSource = IsoSource.Output;
                        IsoMonitorData.IsoSourceIndex = k;
                        ProcessOutputChanged(IsoMonitorData.IsoSourceIndex);
                        ProcessSource();
                    }
                    else if (VideoControlConstants.IsOutputIndependent(k) && selectedString.Equals("scope_output" + (k + 1)))
                    {
                        SetScopeSourceForOutput(k);
                        IsoMonitorData.IsoSource = IsoSource.Output;
                        IsoMonitorData.IsoSourceIndex = k;
                        ProcessOutputChanged(IsoMonitorData.IsoSourceIndex);
                        ProcessScopesFollowingOutput();
                        ProcessSource();
                    }
                }
            }
            else if (selectedString.Equals("program"))
            {
                
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.BusFollowing = IsoBus.Program;
                IsoMonitorData.IsoSource = IsoSource.Program;
            }
            else if (selectedString.Equals("program_clean"))
            {
                
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.BusFollowing = IsoBus.ProgramClean;
                IsoMonitorData.IsoSource = IsoSource.ProgramClean;
            }
            else if (selectedString.Equals("preview"))
            {
                
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.BusFollowing = IsoBus.Preview;
                IsoMonitorData.IsoSource = IsoSource.Preview;
            }
            else if (selectedString.Equals("me_preview"))
            {
                
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.BusFollowing = IsoBus.MePreview;
                IsoMonitorData.IsoSource = IsoSource.MePreview;
            }
            else if (selectedString.Equals("me_follow"))
            {
                
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.BusFollowing = IsoBus.MeFollow;
                IsoMonitorData.IsoSource = IsoSource.MeFollow;
            }
            else if (selectedString.Equals("clock"))
            {
                // Clock only changes the mode; ProcessSource, which runs when the index is
                // unchanged, swaps in IsoClockTemplate.
                IsoMonitorData.IsoMode = IsoMode.Clock;
            }
            else if (selectedString.Equals("image"))
            {
                // Switches the tile to image mode and loads the stored ImagePath, if that file
                // exists.
                DisplayImage();
            }
            else if (selectedString.Equals("scope_preview"))
            {
                
                // A preview scope uses the DDR scope type on the PREVIEW column's input number.
                // CurrentScopesSource then resolves back to "preview".
                ScopesVisual.ScopesType = scopes_visual_type.Types.scopes_source_enum.enum_scope_ddr;
                ScopesVisual.ScopesRowNumber = DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("PREVIEW").SwitcherInputNumber.Value;
                IsoMonitorData.IsoSource = IsoSource.Preview;
            }
            else if (selectedString.Equals("scope_program"))
            {
                
                // Program scopes need no row number; the scope type alone makes
                // CurrentScopesSource report "program".
                ScopesVisual.ScopesType = scopes_visual_type.Types.scopes_source_enum.enum_scope_program;
                IsoMonitorData.IsoSource = IsoSource.Program;
            }
            else if (selectedString.Equals("scope_program_clean"))
            {
                
                // Program-clean counterpart; CurrentScopesSource reports "program_clean".
                ScopesVisual.ScopesType = scopes_visual_type.Types.scopes_source_enum.enum_scope_program_clean;
                IsoMonitorData.IsoSource = IsoSource.ProgramClean;
            }
            else if (selectedString.Equals("scope_me_preview"))
            {
                // M/E preview scope: DDR type on the ME_PREVIEW input number, which
                // CurrentScopesSource maps to "me_preview".
                ScopesVisual.ScopesType = scopes_visual_type.Types.scopes_source_enum.enum_scope_ddr;
                ScopesVisual.ScopesRowNumber = DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("ME_PREVIEW").SwitcherInputNumber.Value;
                IsoMonitorData.IsoSource = IsoSource.MePreview;
            }
            else if (selectedString.Equals("scope_me_follow"))
            {
                // M/E follow scope: DDR type on the ME_FOLLOW input number, which
                // CurrentScopesSource maps to "me_follow".
                ScopesVisual.ScopesType = scopes_visual_type.Types.scopes_source_enum.enum_scope_ddr;
                ScopesVisual.ScopesRowNumber = DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("ME_FOLLOW").SwitcherInputNumber.Value;
                IsoMonitorData.IsoSource = IsoSource.MeFollow;
            }
            else if (selectedString.Contains("scope_"))
            {
                
                // Removing "scope_" leaves a column name. A Switcher0 column is scoped as DDR, any
                // other column as a physical input, and an unknown name changes nothing.
                Column c = ColumnList.GetColumnList().GetColumnByName(selectedString.Replace("scope_", ""));
                if (c != null)
                {
                    ScopesVisual.ScopesRowNumber = c.SwitcherInputNumber.Value;
                    ScopesVisual.ScopesType = c.SwitcherType == Constants.SwitcherType.Switcher0
                                                  ? scopes_visual_type.Types.scopes_source_enum.enum_scope_ddr
                                                  : scopes_visual_type.Types.scopes_source_enum.enum_scope_input;
                    IsoMonitorData.IsoSource = IsoSource.Input;
                    IsoMonitorData.SwitcherIoIndex = c.ColumnIndex;
                }
            }
            else if (selectedString.Equals("full_timecode_enabled"))
            {
                // The full-screen timecode and thumbnail toggles only need ProcessSource to choose
                // the matching template; the flags themselves are read from IsoMonitorData.
                ProcessSource();
            }
            else if (selectedString.Equals("full_timecode_disabled"))
            {
                ProcessSource();
            }
            else if (selectedString.Equals("full_thumbnail_enabled"))
            {
                ProcessSource();
            }
            else if (selectedString.Equals("full_thumbnail_disabled"))
            {
                ProcessSource();
            }
            else if (selectedString.StartsWith("#") && Enum.IsDefined(typeof(IsoBus), selectedString.Replace("#","")))
            {
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.BusFollowing = (IsoBus)Enum.Parse(typeof(IsoBus), selectedString.Replace("#", ""));
                IsoMonitorData.IsoSource = IsoSource.ColorGroup;
                IsoMonitorData.IsoSourceIndex = (int)Enum.Parse(typeof(IsoColorGroup), selectedString.Replace("#", ""));
                ProcessColorSource();
            }
            else
            {
                // Any other name is treated as a column: the tile becomes a direct input monitor
                // on it. Names with no column are ignored.
                Column c = ColumnList.GetColumnList().GetColumnByName(selectedString);
                if (c != null)
                {
                    IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                    IsoMonitorData.BusFollowing = IsoBus.None;
                    IsoMonitorData.IsoSource = IsoSource.Input;
                    IsoMonitorData.IsoSourceIndex = c.ColumnIndex;
                    IsoMonitorData.SwitcherIoIndex = c.ColumnIndex;
                }
            }

            // Any choice other than "image" drops the stored path, so IsoMonitorDataChanged will
            // not bring the image back later.
            if (selectedString != "image")
            {
                IsoMonitorData.ImagePath = null;
            }
            // The SwitcherIoIndex callback fires only when the value changes. When the pick kept
            // the same index, ProcessSource is run here so the new mode, bus or scope still takes
            // effect.
            if (IsoMonitorData.SwitcherIoIndex == oldInput)
            {
                ProcessSwitcherIoIndexChanged();
            }
            HandlePreviewRefresh();
        }

        /// <summary>
        /// Sets image mode and clears bus following, then loads the stored path as an absolute URI
        /// into the Image part of the current template. A missing file or missing part leaves the
        /// image unchanged.
        /// </summary>
        private void DisplayImage()
        {
            IsoMonitorData.IsoMode = IsoMode.Image;
            IsoMonitorData.BusFollowing = IsoBus.None;
            if (IsoMonitorData.ImagePath != null && File.Exists(IsoMonitorData.ImagePath))
            {
                if (IsoImage != null)
                {
                    ImageSource source = new BitmapImage(new Uri(IsoMonitorData.ImagePath, UriKind.Absolute));
                    IsoImage.Source = source;
                }
            }
            SaveData();
        }

        /// <summary>
        /// Handles clicks on the add entries of the network dropdown. It closes the dropdown and
        /// opens the shared dialog as IP input, media, or window input, depending on the item type.
        /// Clicks on ordinary items pass through unhandled.
        /// </summary>
        private void OnNetItemMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ComboBoxItem item = WpfUtilities.FindVisualParent<ComboBoxItem>(sender as DependencyObject);
            Components.UI.VideoControls.DisplayNetItem di = (Components.UI.VideoControls.DisplayNetItem)item.Content;
            if ((di != null) && (di.Item.Type == Components.UI.VideoControls.NetItem.ItemType.EditBox || di.Item.Type == Components.UI.VideoControls.NetItem.ItemType.EditBigBox || di.Item.Type == Components.UI.VideoControls.NetItem.ItemType.EditFileMediaBox))
            {
                if (ipDialog == null)
                {
                    ipDialog = new IpCameraDialog();
                }
                else
                {
                    ipDialog.ResultName = "";
                    ipDialog.ResultAddress = "";
                }
                // The dropdown is closed and NetList told so before the popup opens, because the
                // ComboBox does not report this closing through OnNetDropdownClosed.
                ComboBox cb = System.Windows.Controls.ItemsControl.ItemsControlFromItemContainer(item) as ComboBox;
                if (cb != null)
                {

                    cb.IsDropDownOpen = false;
                    NetList.DropDownIsOpen = false;

                }
                if (di.Item.Type == Components.UI.VideoControls.NetItem.ItemType.EditBox)
                {
                    ipDialog.ShowPopup(new IpCameraDialog.CompletedResults(AddDialogComplete), NetList, IpCameraDialog.DialogType.InputIp);
                }
                else if (di.Item.Type == Components.UI.VideoControls.NetItem.ItemType.EditFileMediaBox)
                {
                    ipDialog.ShowPopup(new IpCameraDialog.CompletedResults(AddDialogComplete), NetList, IpCameraDialog.DialogType.Media);

                }
                else
                {
                    ipDialog.ShowPopup(new IpCameraDialog.CompletedResults(AddDialogComplete), NetList, IpCameraDialog.DialogType.InputWindow);

                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// The dialog's results are passed to the network server, which adds the new item.
        /// </summary>
        void AddDialogComplete(IpCameraDialog dialog)
        {

            NetServer.g_instance.AddIpCameraItem(dialog);

        }

        /// <summary>
        /// Clicking the item that is already current refreshes its connection. Every click on an
        /// item sends its name as a shortcut value to the macro system.
        /// </summary>
        protected void OnNetItemMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ComboBoxItem item = WpfUtilities.FindVisualParent<ComboBoxItem>(sender as DependencyObject);
            Components.UI.VideoControls.DisplayNetItem di = (Components.UI.VideoControls.DisplayNetItem)item.Content;
            if (di != null)
            {
                if ((NetList != null) && (NetList.Current != null) && (NetList.Current.Item != null) && NetList.Current.Item.Name == ((Components.UI.VideoControls.DisplayNetItem)item.Content).Item.Name)

                {
                    NetList.RefreshCurrentConnection();
                }
                ShortcutEventArgs args = new ShortcutEventArgs();
                args.Value = di.Item.Name;
                Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The slider drives the brightness of the scope shown now. Tiles that are not scopes have
        /// no current window and ignore it.
        /// </summary>
        private void WfmBrightnessChanged(object sender, Components.UI.Controls.RangeAnimatorChangedEventArgs e)
        {
            if (CurrentScopesWindow != null)
            {
                CurrentScopesWindow.Brightness = (float)ScopeBrightnessSlider.Value;
            }
        }

        #region Static Stuff

        /// <summary>
        /// Id of the column shown, set by ProcessSource; Cleanup clears any binding on it.
        /// </summary>
        public static readonly DependencyProperty SwitcherIoNameProperty =
            DependencyProperty.Register("SwitcherIoName", typeof(string), typeof(IsoMonitorLayout), new UIPropertyMetadata(""));

        /// <summary>
        /// Mirror of IsoMonitorData.IsoSource through a TwoWay binding; it starts at None until
        /// data is attached.
        /// </summary>
        public static readonly DependencyProperty IsoSourceProperty =
            DependencyProperty.Register("IsoSource", typeof(IsoSource), typeof(IsoMonitorLayout), new UIPropertyMetadata(IsoSource.None));

        public static readonly DependencyProperty GearOpacityProperty =
            DependencyProperty.Register("GearOpacity", typeof(double), typeof(IsoMonitorLayout), new UIPropertyMetadata(0.0));

        /// <summary>
        /// Mirror of IsoMonitorData.IsoSourceIndex, -1 by default. It holds an output number,
        /// crosspoint row, column index or colour group, depending on IsoSource.
        /// </summary>
        public static readonly DependencyProperty IsoSourceIndexProperty =
            DependencyProperty.Register("IsoSourceIndex", typeof(int), typeof(IsoMonitorLayout), new UIPropertyMetadata(-1));

        /// <summary>
        /// Changes re-run HandlePreviewRefresh, because the hotspot overlay in edit mode depends on
        /// this flag.
        /// </summary>
        public static readonly DependencyProperty IsAtLeastOneHotspotEnabledProperty =
            DependencyProperty.Register("IsAtLeastOneHotspotEnabled", typeof(bool), typeof(IsoMonitorLayout), new UIPropertyMetadata(false, OverlayCriteriaChanged));

        /// <summary>
        /// Also refreshes the preview when it changes, through OverlayCriteriaChanged.
        /// </summary>
        public static readonly DependencyProperty TrackingEnabledProperty =
            DependencyProperty.Register("TrackingEnabled", typeof(bool), typeof(IsoMonitorLayout), new UIPropertyMetadata(false, OverlayCriteriaChanged));

        

        /// <summary>
        /// Network input list behind the tile's dropdown. The handlers in this class check it for
        /// null, and Cleanup nulls it.
        /// </summary>
        public static readonly DependencyProperty NetListProperty =
             DependencyProperty.Register("NetList", typeof(NetInput), typeof(IsoMonitorLayout),
            new UIPropertyMetadata(null));

        /// <summary>
        /// The default text is only a placeholder. ProcessSource binds the property to the shown
        /// column's CustomLongName.
        /// </summary>
        public static readonly DependencyProperty PanelDisplayNameProperty =
                DependencyProperty.Register("PanelDisplayName", typeof(string), typeof(IsoMonitorLayout),
               new UIPropertyMetadata("IsoMonitorLayoutPanelDisplayName"));

        public static readonly DependencyProperty MonitorDisplayPrefixProperty =
            DependencyProperty.Register("MonitorDisplayPrefix", typeof(string), typeof(IsoMonitorLayout),
           new UIPropertyMetadata(""));

        public static readonly DependencyProperty MonitorDisplaySuffixProperty =
                DependencyProperty.Register("MonitorDisplaySuffix", typeof(string), typeof(IsoMonitorLayout),
               new UIPropertyMetadata(""));

        /// <summary>
        /// Changing the overlord moves the tile's timecode display from the old overlord to the new
        /// one, and hands the new overlord to IsoDeck.
        /// </summary>
        public static readonly DependencyProperty TimecodeControlOverlordProperty =
            DependencyProperty.Register("TimecodeControlOverlord", typeof(TimeCodeDisplay), typeof(IsoMonitorLayout),
      new UIPropertyMetadata(null, TimecodeOverlordChanged));

        public static readonly DependencyProperty DeckOverlordProperty =
            DependencyProperty.Register("DeckOverlord", typeof(IHasDeck), typeof(IsoMonitorLayout),
      new UIPropertyMetadata(null));

        public static readonly DependencyProperty FreezeCommandsProperty =
            DependencyProperty.Register("FreezeCommands", typeof(FreezeCommandMaster), typeof(IsoMonitorLayout),
      new UIPropertyMetadata(null));

        /// <summary>
        /// True by default. When false, OpenConfig does nothing.
        /// </summary>
        public static readonly DependencyProperty IsInteractiveProperty =
            DependencyProperty.Register("IsInteractive", typeof(bool), typeof(IsoMonitorLayout), new UIPropertyMetadata(true));


        /// <summary>
        /// Each new Input rebuilds the preview's automation, matte or crop, and procamp bindings.
        /// </summary>
        public static readonly DependencyProperty InputProperty =
                DependencyProperty.Register("Input", typeof(IInput), typeof(IsoMonitorLayout),
                new UIPropertyMetadata(null, OnInputPropertyChanged));


        /// <summary>
        /// While tracking is being adjusted, the tracking overlay is forced on; a change refreshes
        /// the preview.
        /// </summary>
        public static readonly DependencyProperty IsAdjustingTrackingProperty =
            DependencyProperty.Register("IsAdjustingTracking", typeof(bool), typeof(IsoMonitorLayout), new UIPropertyMetadata(false, OverlayCriteriaChanged));

        /// <summary>
        /// While hotspots are being adjusted, the hotspot overlay is forced on; a change refreshes
        /// the preview.
        /// </summary>
        public static readonly DependencyProperty IsAdjustingHotspotsProperty =
            DependencyProperty.Register("IsAdjustingHotspots", typeof(bool), typeof(IsoMonitorLayout), new UIPropertyMetadata(false, OverlayCriteriaChanged));

        /// <summary>
        /// Bound one-way from the input's Procamp. Its change callback refreshes the preview, which
        /// turns overlays off during picking.
        /// </summary>
        public static readonly DependencyProperty IsColorPickingProperty =
            DependencyProperty.Register("IsColorPicking", typeof(bool), typeof(IsoMonitorLayout), new UIPropertyMetadata(false, OverlayCriteriaChanged));

        public static readonly DependencyProperty SaveNameProperty =
                DependencyProperty.Register("SaveName", typeof(string), typeof(IsoMonitorLayout), new UIPropertyMetadata(null));

        /// <summary>
        /// Attaching data binds six layout properties TwoWay to it and rebuilds the tile.
        /// </summary>
        public static readonly DependencyProperty IsoMonitorDataProperty =
            DependencyProperty.Register("IsoMonitorData", typeof(IsoMonitorData), typeof(IsoMonitorLayout),
            new UIPropertyMetadata(null, IsoMonitorDataChanged));

        /// <summary>
        /// Has no explicit default; the metadata only registers IsoModeChanged.
        /// </summary>
        public static readonly DependencyProperty IsoModeProperty =
            DependencyProperty.Register("IsoMode", typeof(IsoMode), typeof(IsoMonitorLayout),  new UIPropertyMetadata(IsoModeChanged));

        public static readonly DependencyProperty IsoTypeProperty =
            DependencyProperty.Register("IsoType", typeof(IsoType), typeof(IsoMonitorLayout),
            new UIPropertyMetadata(IsoType.Unknown, IsoTypeChanged));

        /// <summary>
        /// The default of Int32.MinValue means the first real index bound in, including -1, differs
        /// from it and fires SwitcherIoIndexChanged.
        /// </summary>
        public static readonly DependencyProperty SwitcherIoIndexProperty =
            DependencyProperty.Register("SwitcherIoIndex", typeof(int), typeof(IsoMonitorLayout), new UIPropertyMetadata(Int32.MinValue, SwitcherIoIndexChanged));

        /// <summary>
        /// Has no change callback, so changing the followed bus alone does not re-run
        /// ProcessSource.
        /// </summary>
        public static readonly DependencyProperty BusFollowingProperty =
            DependencyProperty.Register("BusFollowing", typeof(IsoBus), typeof(IsoMonitorLayout), new UIPropertyMetadata(IsoBus.None));

        public static readonly DependencyProperty OpenGLPreviewProperty =
            DependencyProperty.Register("OpenGLPreview", typeof(OpenGLPreview), typeof(IsoMonitorLayout), new UIPropertyMetadata(null));

        /// <summary>
        /// Result of ProcessProgramIndicator before ShowTally gating.
        /// </summary>
        public static readonly DependencyProperty ProgIndicatorIsVisibleProperty =
            DependencyProperty.Register("ProgIndicatorIsVisible", typeof(bool), typeof(IsoMonitorLayout), new UIPropertyMetadata(false));

        /// <summary>
        /// Result of ProcessPreviewIndicator before ShowTally gating.
        /// </summary>
        public static readonly DependencyProperty PrevIndicatorIsVisibleProperty =
            DependencyProperty.Register("PrevIndicatorIsVisible", typeof(bool), typeof(IsoMonitorLayout), new UIPropertyMetadata(false));

        /// <summary>
        /// Set by ProcessSource from ColumnList.AutoColorConfig for the shown input, or null when
        /// the input number is out of range.
        /// </summary>
        public static readonly DependencyProperty InputAutoColorConfigProperty =
                DependencyProperty.Register("InputAutoColorConfig", typeof(InputAutoColorConfig), typeof(IsoMonitorLayout), new UIPropertyMetadata(null));

        public static readonly DependencyProperty MaxLabelWidthProperty =
            System.Windows.DependencyProperty.Register("MaxLabelWidth", typeof(double), typeof(IsoMonitorLayout), new System.Windows.UIPropertyMetadata(0.0));
        /// <summary>
        /// Height-based label limit kept up to date by the SizeChanged handler in the constructor.
        /// </summary>
        public double MaxLabelWidth
        {
            get { return (double)GetValue(MaxLabelWidthProperty); }
            set { SetValue(MaxLabelWidthProperty, value); }
        }

        /// <summary>
        /// Set at the end of every ProcessSource run; it is true for camera input tiles, outputs,
        /// program or preview following, and M/E row tiles.
        /// </summary>
        public bool SupportsGrab
        {
            get { return (bool)GetValue(SupportsGrabProperty); }
            set { SetValue(SupportsGrabProperty, value); }
        }

        public static readonly DependencyProperty SupportsGrabProperty =
                    DependencyProperty.Register("SupportsGrab", typeof(bool), typeof(IsoMonitorLayout), new PropertyMetadata(false));

        /// <summary>
        /// True by default. When false, both tally indicators on the preview stay off whatever the
        /// indicator properties say.
        /// </summary>
        public static readonly DependencyProperty ShowTallyProperty =
            System.Windows.DependencyProperty.Register("ShowTally", typeof(bool), typeof(IsoMonitorLayout), new System.Windows.PropertyMetadata(true));

        public bool ShowTally
        {
            get { return (bool)GetValue(ShowTallyProperty); }
            set { SetValue(ShowTallyProperty, value); }
        }


        public bool IsRadioSilent { get; set; }

        public bool ProgIndicatorIsVisible
        {
            get { return (bool)GetValue(ProgIndicatorIsVisibleProperty); }
            set { SetValue(ProgIndicatorIsVisibleProperty, value); }
        }

        public bool PrevIndicatorIsVisible
        {
            get { return (bool)GetValue(PrevIndicatorIsVisibleProperty); }
            set { SetValue(PrevIndicatorIsVisibleProperty, value); }
        }

        public bool TrackingEnabled
        {
            get { return (bool)GetValue(TrackingEnabledProperty); }
            set { SetValue(TrackingEnabledProperty, value); }
        }

        public bool IsAtLeastOneHotspotEnabled
        {
            get { return (bool)GetValue(IsAtLeastOneHotspotEnabledProperty); }
            set { SetValue(IsAtLeastOneHotspotEnabledProperty, value); }
        }

        public IsoSource IsoSource
        {
            get { return (IsoSource)GetValue(IsoSourceProperty); }
            set { SetValue(IsoSourceProperty, value); }
        }

        public int IsoSourceIndex
        {
            get { return (int)GetValue(IsoSourceIndexProperty); }
            set { SetValue(IsoSourceIndexProperty, value); }
        }

        public double GearOpacity
        {
            get { return (double)GetValue(GearOpacityProperty); }
            set { SetValue(GearOpacityProperty, value); }
        }

        public bool IsMatteEnabled
        {
            get { return (bool)GetValue(IsMatteEnabledProperty); }
            set { SetValue(IsMatteEnabledProperty, value); }
        }
        public static readonly DependencyProperty IsMatteEnabledProperty =
            DependencyProperty.Register("IsMatteEnabled", typeof(bool), typeof(IsoMonitorLayout));


        public NetInput NetList
        {
            get { return (NetInput)GetValue(NetListProperty); }
            set { SetValue(NetListProperty, value); }
        }

        public IInput Input
        {
            get { return (IInput)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        public bool IsAdjustingTracking
        {
            get { return (bool)GetValue(IsAdjustingTrackingProperty); }
            set { SetValue(IsAdjustingTrackingProperty, value); }
        }

        public bool IsAdjustingHotspots
        {
            get { return (bool)GetValue(IsAdjustingHotspotsProperty); }
            set { SetValue(IsAdjustingHotspotsProperty, value); }
        }

        public bool IsColorPicking
        {
            get { return (bool)GetValue(IsColorPickingProperty); }
            set { SetValue(IsColorPickingProperty, value); }
        }

        public string SaveName
        {
            get { return (string)GetValue(SaveNameProperty); }
            set { SetValue(SaveNameProperty, value); }
        }
        public string PanelDisplayName
        {
            get { return (string)GetValue(PanelDisplayNameProperty); }
            set { SetValue(PanelDisplayNameProperty, value); }
        }
        public string MonitorDisplaySuffix
        {
            get { return (string)GetValue(MonitorDisplaySuffixProperty); }
            set { SetValue(MonitorDisplaySuffixProperty, value); }
        }
        public string MonitorDisplayPrefix
        {
            get { return (string)GetValue(MonitorDisplayPrefixProperty); }
            set { SetValue(MonitorDisplayPrefixProperty, value); }
        }

        public string SwitcherIoName //Column ID
        {
            get { return (string)GetValue(SwitcherIoNameProperty); }
            set { SetValue(SwitcherIoNameProperty, value); }
        }

        public TimeCodeDisplay TimecodeControlOverlord
        {
            get { return (TimeCodeDisplay)GetValue(TimecodeControlOverlordProperty); }
            set { SetValue(TimecodeControlOverlordProperty, value); }
        }

        public IHasDeck DeckOverlord
        {
            get { return (IHasDeck)GetValue(DeckOverlordProperty); }
            set { SetValue(DeckOverlordProperty, value); }
        }

        public FreezeCommandMaster FreezeCommands
        {
            get { return (FreezeCommandMaster)GetValue(FreezeCommandsProperty); }
            set { SetValue(FreezeCommandsProperty, value); }
        }

        public bool IsInteractive
        {
            get { return (bool)GetValue(IsInteractiveProperty); }
            set { SetValue(IsInteractiveProperty, value); }
        }

        public IsoMonitorData IsoMonitorData
        {
            get { return (IsoMonitorData)GetValue(IsoMonitorDataProperty); }
            set { SetValue(IsoMonitorDataProperty, value); }
        }

        public IsoMode IsoMode
        {
            get { return (IsoMode)GetValue(IsoModeProperty); }
            set { SetValue(IsoModeProperty, value); }
        }

        public IsoBus BusFollowing
        {
            get { return (IsoBus)GetValue(BusFollowingProperty); }
            set { SetValue(BusFollowingProperty, value); }
        }

        public int SwitcherIoIndex
        {
            get { return (int)GetValue(SwitcherIoIndexProperty); }
            set { SetValue(SwitcherIoIndexProperty, value); }
        }

        public IsoType IsoType
        {
            get { return (IsoType)GetValue(IsoTypeProperty); }
            set { SetValue(IsoTypeProperty, value); }
        }

        public InputAutoColorConfig InputAutoColorConfig
        {
            get { return (InputAutoColorConfig)GetValue(InputAutoColorConfigProperty); }
            set { SetValue(InputAutoColorConfigProperty, value); }
        }

        

        /// <summary>
        /// Assigning wires the scope source into the tile: it syncs the brightness slider,
        /// subscribes to scope changes, follows any output target, and re-runs ProcessSource for
        /// scope tiles. The value and IsoMonitorData must be non-null.
        /// </summary>
        public ScopesVisual ScopesVisual
        {
            get { return m_scopesVisual; }
            set
            {
                m_scopesVisual = value;
                UpdateScopesUi();
                m_scopesVisual.PropertyChanged += ProcessScopesVisualPropertyChanged;
                m_scopesVisual.Waveform.PropertyChanged += ProcessCurrentScopesWindowPropertyChanged;
                m_scopesVisual.Vectorscope.PropertyChanged += ProcessCurrentScopesWindowPropertyChanged;
                ProcessScopesFollowingOutput();
                if (IsoMonitorData.ScopeType != ScopeType.NotScope)
                {
                    ProcessSource();
                }
            }
        }

        /// <summary>
        /// Write-only; OnRightClicked opens this menu.
        /// </summary>
        public IsoContextMenu IdleContextMenu
        {
            set { m_IdleContextMenu = value; }
        }

        /// <summary>
        /// Created in the constructor outside the designer. Most methods dereference it without a
        /// null check.
        /// </summary>
        public OpenGLPreview OpenGLPreview
        {
            get { return (OpenGLPreview)GetValue(OpenGLPreviewProperty); }
            set { SetValue(OpenGLPreviewProperty, value); }
        }

        /// <summary>
        /// Looked up fresh on each read, in whatever template ProcessSource last applied. It
        /// returns null before any template is set or when the template has no such part.
        /// </summary>
        public TimeCodeDisplay IsoTimeCodeDisplay
        {
            get
            {
                if (IsoContentControl.Template == null)
                {
                    return null;
                }
                return IsoContentControl.Template.FindName("TheIsoTimeCodeDisplay", IsoContentControl) as TimeCodeDisplay;
            }
        }

        /// <summary>
        /// Template part that ProcessSource gives a 0-pixel border in full screen and a 1-pixel
        /// border otherwise.
        /// </summary>
        public Border GreyBorder
        {
            get
            {
                if (IsoContentControl.Template == null)
                {
                    return null;
                }
                return IsoContentControl.Template.FindName("GreyBorder", IsoContentControl) as Border;
            }
        }

        /// <summary>
        /// Template part that receives TimecodeControlOverlord whenever the overlord or the
        /// template changes.
        /// </summary>
        public IsoDeck IsoDeck
        {
            get
            {
                if (IsoContentControl.Template == null)
                {
                    return null;
                }
                return IsoContentControl.Template.FindName("TheIsoDeck", IsoContentControl) as IsoDeck;
            }
        }

        /// <summary>
        /// Target of DisplayImage; it exists only while the image template is applied.
        /// </summary>
        public Image IsoImage
        {
            get
            {
                if (IsoContentControl.Template == null)
                {
                    return null;
                }
                return IsoContentControl.Template.FindName("TheImage", IsoContentControl) as Image;
            }
        }

        /// <summary>
        /// Brightness slider in scope templates; UpdateScopesUi writes to it and
        /// WfmBrightnessChanged reads from it.
        /// </summary>
        public RangeAnimator ScopeBrightnessSlider
        {
            get
            {
                if (IsoContentControl.Template == null)
                {
                    return null;
                }
                return IsoContentControl.Template.FindName("ScopeBrightnessSlider", IsoContentControl) as RangeAnimator;
            }
        }

        public Popup Brightness_Popup
        {
            get
            {
                if (IsoContentControl.Template == null)
                {
                    return null;
                }
                return IsoContentControl.Template.FindName("Brightness_Popup", IsoContentControl) as Popup;
            }
        }

        /// <summary>
        /// Hidden in full screen by ProcessSource.
        /// </summary>
        public Grid LabelBar
        {
            get
            {
                if (IsoContentControl.Template == null)
                {
                    return null;
                }
                return IsoContentControl.Template.FindName("Labelbar", IsoContentControl) as Grid;
            }
        }

        /// <summary>
        /// The slave registration moves only when the current template has a timecode display. If
        /// it has none, ProcessSource registers the display later, when the template swaps.
        /// </summary>
        private static void TimecodeOverlordChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            TimeCodeDisplay newTimecodeOverlord = e.NewValue as TimeCodeDisplay;
            TimeCodeDisplay oldTimecodeOverlord = e.OldValue as TimeCodeDisplay;
            IsoMonitorLayout pnl = o as IsoMonitorLayout;
            if (pnl.IsoTimeCodeDisplay != null)
            {
                if (newTimecodeOverlord != null)
                {
                    newTimecodeOverlord.AddSlave(pnl.IsoTimeCodeDisplay);
                }
                if (oldTimecodeOverlord != null)
                {
                    oldTimecodeOverlord.RemoveSlave(pnl.IsoTimeCodeDisplay);
                }
            }
            if (pnl.IsoDeck != null)
            {
                pnl.IsoDeck.TimeCodeOverlord = newTimecodeOverlord;
            }
        }

        private static void IsoTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Leaving PreviewMonitor mode sets the index to -1. The TwoWay binding writes that back to
        /// the data, and SwitcherIoIndexChanged re-runs ProcessSource if the value changed.
        /// </summary>
        private static void IsoModeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            IsoMonitorLayout p = o as IsoMonitorLayout;
            if (p.IsoMode != IsoMode.PreviewMonitor)
            {
                p.SwitcherIoIndex = -1;
            }
        }

        /// <summary>
        /// Builds OR bindings onto the preview. Automation is on if hotspots or any tally events
        /// are enabled; matte-or-crop is on if either UI is enabled; procamp is on if its UI or
        /// auto colour is enabled. A missing piece clears the matching binding.
        /// </summary>
        private static void OnInputPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            IsoMonitorLayout pnl = o as IsoMonitorLayout;
            if (pnl.Input != null)
            {
                MultiBinding hotspotsAndTallyMultiBinding = new MultiBinding();
                hotspotsAndTallyMultiBinding.Converter = new MultibindingOrConverter();
                hotspotsAndTallyMultiBinding.Bindings.Add(new Binding("HotspotsEnabled") { Source = pnl.Input });
                hotspotsAndTallyMultiBinding.Bindings.Add(new Binding("AreAnyTallyEventsEnabled") { Source = pnl.Input });
                pnl.OpenGLPreview.SetBinding(OpenGLPreview.IsAutomationEnabledProperty, hotspotsAndTallyMultiBinding);
            }
            else
            {
                BindingOperations.ClearBinding(pnl.OpenGLPreview, OpenGLPreview.IsAutomationEnabledProperty);
            }
            if (pnl.Input != null && pnl.Input.Matte != null)
            {
                MultiBinding matteMultiBinding = new MultiBinding();
                matteMultiBinding.Converter = new MultibindingOrConverter();
                matteMultiBinding.Bindings.Add(new Binding("IsUiEnabled") { Source = pnl.Input.Matte });
                if (pnl.Input.Crop != null)
                    matteMultiBinding.Bindings.Add(new Binding("IsUiEnabled") { Source = pnl.Input.Crop });
                pnl.OpenGLPreview.SetBinding(OpenGLPreview.IsMatteOrCropEnabledProperty, matteMultiBinding);
            }
            else
            {
                BindingOperations.ClearBinding(pnl.OpenGLPreview, OpenGLPreview.IsMatteOrCropEnabledProperty);
            }
            if (pnl.Input != null && pnl.Input.Procamp != null)
            {
                MultiBinding procampMultiBinding = new MultiBinding();
                procampMultiBinding.Converter = new MultibindingOrConverter();
                procampMultiBinding.Bindings.Add(new Binding("IsUiEnabled") { Source = pnl.Input.Procamp });
                // The auto-colour term uses whatever InputAutoColorConfig holds at the moment
                // Input changes. A later config change does not rebuild this binding.
                if (pnl.InputAutoColorConfig != null)
                    procampMultiBinding.Bindings.Add(new Binding("IsEnabled") { Source = pnl.InputAutoColorConfig });
                pnl.OpenGLPreview.SetBinding(OpenGLPreview.IsProcampEnabledProperty, procampMultiBinding);

                // IsColorPicking follows the procamp one-way. Its change callback then refreshes
                // the preview overlays.
                Binding procampColorPickingBinding = new Binding("IsColorPicking")
                { Source = pnl.Input.Procamp, Mode = BindingMode.OneWay };
                pnl.SetBinding(IsoMonitorLayout.IsColorPickingProperty, procampColorPickingBinding);
            }
            else
            {
                BindingOperations.ClearBinding(pnl, IsoMonitorLayout.IsColorPickingProperty);
                BindingOperations.ClearBinding(pnl.OpenGLPreview, OpenGLPreview.IsProcampEnabledProperty);
            }
        }

        #endregion


        #region Private Methods



        /// <summary>
        /// Binds mode, type, source, source index, bus and index TwoWay to the new data, so writes
        /// on either side stay in step. It reloads a saved image only for a tile that is not a
        /// scope, follows no bus and has an existing image file. A null new value leaves the
        /// earlier bindings in place.
        /// </summary>
        private static void IsoMonitorDataChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            IsoMonitorLayout pnl = o as IsoMonitorLayout;
            if (e.NewValue != null && e.NewValue is IsoMonitorData)
            {
                IsoMonitorData d = e.NewValue as IsoMonitorData;
                Binding binding = new Binding("IsoMode");
                binding.Source = d;
                binding.Mode = BindingMode.TwoWay;
                pnl.SetBinding(IsoModeProperty, binding);

                binding = new Binding("IsoType");
                binding.Source = d;
                binding.Mode = BindingMode.TwoWay;
                pnl.SetBinding(IsoTypeProperty, binding);

                

                binding = new Binding("IsoSource");
                binding.Source = d;
                binding.Mode = BindingMode.TwoWay;
                pnl.SetBinding(IsoSourceProperty, binding);

                binding = new Binding("IsoSourceIndex");
                binding.Source = d;
                binding.Mode = BindingMode.TwoWay;
                pnl.SetBinding(IsoSourceIndexProperty, binding);

                binding = new Binding("BusFollowing");
                binding.Source = d;
                binding.Mode = BindingMode.TwoWay;
                pnl.SetBinding(BusFollowingProperty, binding);

                binding = new Binding("SwitcherIoIndex");
                binding.Source = d;
                binding.Mode = BindingMode.TwoWay;
                pnl.SetBinding(SwitcherIoIndexProperty, binding);

                if (pnl.IsoMonitorData.ScopeType == ScopeType.NotScope && pnl.IsoMonitorData.BusFollowing == IsoBus.None && !string.IsNullOrEmpty(pnl.IsoMonitorData.ImagePath) && System.IO.File.Exists(pnl.IsoMonitorData.ImagePath))
                {
                    pnl.DisplayImage();
                }
                pnl.ProcessSource();
                pnl.OnRequestPreviewRefresh(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Any overlay-related flag change re-applies the preview window settings.
        /// </summary>
        private static void OverlayCriteriaChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {

            (o as IsoMonitorLayout).HandlePreviewRefresh();
        }

        /// <summary>
        /// Fires only when the index actually changes; OnSourceMenuItemChecked forces a run when it
        /// does not.
        /// </summary>
        private static void SwitcherIoIndexChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as IsoMonitorLayout).ProcessSwitcherIoIndexChanged();
        }

        /// <summary>
        /// Does nothing on non-interactive tiles. Program, program-clean and output tiles ask for
        /// output config, unless the output panel setting is "false", in which case the method
        /// returns before refreshing. Other tiles need a known IsoType and a RequestConfig
        /// subscriber; the edit-mode flag is set before the event is raised, so the refresh below
        /// shows tracking and hotspots.
        /// </summary>
        public void OpenConfig(bool eatFirstMouseUp = false)
        {
            if (!IsInteractive)
                return;

            if (IsoMonitorData.IsoSource == IsoSource.Program || IsoMonitorData.IsoSource == IsoSource.ProgramClean || IsoMonitorData.IsoSource == IsoSource.Output)
            {
                if (string.Equals(Access.Setting("/output_panel/enabled"), "false"))
                {
                    return;
                }

                if (RequestOutputConfig != null)
                {
                    RequestOutputConfig(this, EventArgs.Empty);
                }
            }
            else
            {
                if (IsoMonitorData.IsoType != IsoType.Other && IsoMonitorData.IsoType != IsoType.Unknown && RequestConfig != null)
                {
                    m_IsConfigOpen = true;
                    RequestConfig(this, new RequestIsoConfigArgs()
                    {
                        EatFirstMouseUp = eatFirstMouseUp
                    });
                }
            }
            HandlePreviewRefresh();
        }

        /// <summary>
        /// Ignores empty or missing paths. Mode and bus are set, then ProcessSource applies the
        /// image template, because DisplayImage can only load into the Image part once that
        /// template is in place.
        /// </summary>
        public void SetImage(string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath) || !System.IO.File.Exists(imagePath)) return;

            IsoMonitorData.ImagePath = imagePath;
            IsoMonitorData.IsoMode = IsoMode.Image;
            IsoMonitorData.ScopeType = ScopeType.NotScope;
            IsoMonitorData.BusFollowing = IsoBus.None;
            ProcessSource();
            HandlePreviewRefresh();
            DisplayImage();
        }

        /// <summary>
        /// Maps a Source to tile state by bus first, then by internal name, then by column. A
        /// "program" bus marked Clean follows ProgramClean but keeps IsoSource Program. "output2"
        /// gives output index 1 and "crosspoint3" gives routed row 2. Every path ends with
        /// ProcessSource and a refresh.
        /// </summary>
        public void SetSource(Source src)
        {
            if (src.Bus != null && src.Bus.InternalName.Equals("preview", StringComparison.OrdinalIgnoreCase))
            {
                IsoMonitorData.ScopeType = ScopeType.NotScope;
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.BusFollowing = IsoBus.Preview;
                IsoMonitorData.IsoSource = IsoSource.Preview;
            }
            else if (src.Bus != null && src.Bus.InternalName.Equals("program", StringComparison.OrdinalIgnoreCase))
            {
                IsoMonitorData.ScopeType = ScopeType.NotScope;
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                if (src.Clean)
                {
                    IsoMonitorData.BusFollowing = IsoBus.ProgramClean;
                }
                else
                {
                    IsoMonitorData.BusFollowing = IsoBus.Program;
                }
                IsoMonitorData.IsoSource = IsoSource.Program;
            }
            else if (src.Bus != null && src.Bus.InternalName.Equals("program_clean", StringComparison.OrdinalIgnoreCase))
            {
                IsoMonitorData.ScopeType = ScopeType.NotScope;
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.BusFollowing = IsoBus.ProgramClean;
                IsoMonitorData.IsoSource = IsoSource.ProgramClean;
            }
            else if (src.InternalName.Equals("m/e preview", StringComparison.OrdinalIgnoreCase))
            {
                IsoMonitorData.ScopeType = ScopeType.NotScope;
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.BusFollowing = IsoBus.MePreview;
                IsoMonitorData.IsoSource = IsoSource.MePreview;
            }
            else if (src.InternalName.Equals("m/e follow", StringComparison.OrdinalIgnoreCase))
            {
                IsoMonitorData.ScopeType = ScopeType.NotScope;
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.BusFollowing = IsoBus.MeFollow;
                IsoMonitorData.IsoSource = IsoSource.MeFollow;
            }
            else if (src.InternalName == "clock")
            {
                IsoMonitorData.ScopeType = ScopeType.NotScope;
                IsoMonitorData.IsoMode = IsoMode.Clock;
            }
            else if (src.InternalName == "vectorscope")
            {
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.ScopeType = ScopeType.Vectorscope;
            }
            else if (src.InternalName == "waveform")
            {
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.ScopeType = ScopeType.Waveform;
            }
            else if (src.InternalName.StartsWith("output"))
            {
                // The number after "output" is 1-based, so "output2" becomes IsoSourceIndex 1.
                int tempint = 0;
                int.TryParse(src.InternalName.Substring("output".Length), out tempint);

                IsoMonitorData.BusFollowing = IsoBus.None;

                IsoMonitorData.IsoSource = IsoSource.Output;
                IsoMonitorData.IsoSourceIndex = tempint - 1;
                IsoMonitorData.ShowsMesClean = src.Clean;
                ProcessOutputChanged(IsoMonitorData.IsoSourceIndex);
            }
            else if (src.InternalName.StartsWith("crosspoint"))
            {
                // The number after "crosspoint" is 1-based, so "crosspoint3" routes preview row 2.
                int tempint = 0;
                int.TryParse(src.InternalName.Substring("crosspoint".Length), out tempint);
                IsoMonitorData.BusFollowing = IsoBus.None;

                IsoMonitorData.IsoSource = IsoSource.Crosspoint;
                IsoMonitorData.IsoSourceIndex = tempint -1;
                IsoMonitorData.ShowsMesClean = src.Clean;
                SwitcherIoIndex = -1;
                OpenGLPreview.Input = tempint - 1;
                OpenGLPreview.VideoType = OpenGLPreview.VideoSourceRoutedOutput;
            }
            else if (src.Column != null)
            {
                IsoMonitorData.IsoMode = IsoMode.PreviewMonitor;
                IsoMonitorData.ScopeType = ScopeType.NotScope;
                IsoMonitorData.BusFollowing = IsoBus.None;
                IsoMonitorData.IsoSource = IsoSource.Input;
                // A direct column shows its switcher input, and its column index becomes
                // SwitcherIoIndex.
                OpenGLPreview.Input = src.Column.SwitcherInputNumber.Value;
                SwitcherIoIndex = src.Column.ColumnIndex;                
            }

            ProcessSource();
            HandlePreviewRefresh();
        }

        /// <summary>
        /// Central rebuild. For scopes it first resolves CurrentScopesSource. It then labels and
        /// routes the column at SwitcherIoIndex, picks the audio input, classifies IsoType, and
        /// re-derives bus state for output tiles. Finally it picks and applies the ControlTemplate.
        /// Writes to IsoMonitorData.SwitcherIoIndex in here can re-enter it through the binding
        /// when the data reports the change.
        /// </summary>
        private void ProcessSource()
        {
            if (IsoMonitorData.ScopeType != ScopeType.NotScope)
            {
                // An output target makes the tile an output tile. Its prefix is bound to
                // OutputList.Instance[k].DisplayName through the indexed path "Item[(0)]" with k
                // as parameter, after the list is grown to index k.
                if (CurrentScopesSource.StartsWith("output"))
                {
                    for (int k = 0; k < VideoControlConstants.NumberOfNetworkOutputs; ++k)
                    {
                        if (VideoControlConstants.IsOutputIndependent(k) && CurrentScopesSource.Equals("output" + (k + 1)))
                        {
                            IsoMonitorData.BusFollowing = IsoBus.None;
                            IsoMonitorData.IsoSource = IsoSource.Output;
                            IsoMonitorData.IsoSourceIndex = k;
                            OutputList.Instance.GrowToIndex(k);
                            Binding bindingLabel = new Binding();
                            bindingLabel.Path = new PropertyPath("Item[(0)].DisplayName", k);
                            bindingLabel.Source = OutputList.Instance;
                            bindingLabel.Mode = BindingMode.OneWay;
                            BindingOperations.SetBinding(this, IsoMonitorLayout.MonitorDisplayPrefixProperty, bindingLabel);
                            // The routed column and clean flag are copied only when this tile's
                            // bound source already matches that output and a routed source with a
                            // column is stored.
                            if (IsoSource == IsoSource.Output && IsoSourceIndex == IsoMonitorData.IsoSourceIndex && m_outputSources[IsoMonitorData.IsoSourceIndex] != null && m_outputSources[IsoMonitorData.IsoSourceIndex].Column != null)
                            {
                                IsoMonitorData.SwitcherIoIndex = m_outputSources[IsoMonitorData.IsoSourceIndex].Column.ColumnIndex;
                                IsoMonitorData.ShowsMesClean = m_outputSources[IsoMonitorData.IsoSourceIndex].Clean;
                            }

                        }

                    }

                }
                else if (CurrentScopesSource.Equals("preview"))
                {
                    // A preview scope shows the stored preview row, -1 until the first preview
                    // notification.
                    IsoMonitorData.BusFollowing = IsoBus.Preview;
                    IsoMonitorData.IsoSource = IsoSource.Preview;
                    MonitorDisplayPrefix = LocalizedString.GetStringResource("PreviewAllCaps");
                    SwitcherIoIndex = m_storedPreviewIndex;
                }
                else if (CurrentScopesSource.Equals("program"))
                {
                    IsoMonitorData.BusFollowing = IsoBus.Program;
                    IsoMonitorData.IsoSource = IsoSource.Program;
                    MonitorDisplayPrefix = LocalizedString.GetStringResource("ProgramAllCaps");
                    SwitcherIoIndex = m_storedProgramIndex;
                }
                else if (CurrentScopesSource.Equals("program_clean"))
                {
                    IsoMonitorData.BusFollowing = IsoBus.ProgramClean;
                    IsoMonitorData.IsoSource = IsoSource.ProgramClean;
                    MonitorDisplayPrefix = LocalizedString.GetStringResource("ProgramCleanAllCaps");
                    SwitcherIoIndex = m_storedProgramIndex;
                }
                else if (CurrentScopesSource.Equals("me_preview"))
                {
                    IsoMonitorData.BusFollowing = IsoBus.MePreview;
                    IsoMonitorData.IsoSource = IsoSource.MePreview;
                    MonitorDisplayPrefix = LocalizedString.GetStringResource("MePreviewAllCaps");
                }
                else if (CurrentScopesSource.Equals("me_follow"))
                {
                    IsoMonitorData.BusFollowing = IsoBus.MeFollow;
                    IsoMonitorData.IsoSource = IsoSource.MeFollow;
                    MonitorDisplayPrefix = LocalizedString.GetStringResource("MeProgramAllCaps");
                    
                }
                else if (ScopesVisual != null)
                {
                    // Scope row numbers resolve to a Switcher0 column for DDR scopes and a
                    // Switcher1 column otherwise. No match gives index -1.
                    Column c = ColumnList.GetColumnList().GetColumnBySwitcherInputNumber(ScopesVisual.ScopesRowNumber, ScopesVisual.ScopesType == scopes_visual_type.Types.scopes_source_enum.enum_scope_ddr ? Constants.SwitcherType.Switcher0 : Constants.SwitcherType.Switcher1);

                    IsoMonitorData.BusFollowing = IsoBus.None;
                    IsoMonitorData.IsoSource = IsoSource.Input;
                    IsoMonitorData.IsoSourceIndex = c == null ? -1 : c.ColumnIndex;
                    SwitcherIoIndex = c == null ? -1 : c.ColumnIndex;
                }
                IsoMonitorData.CurrentScopesSource = CurrentScopesSource;
                // Waveform and vectorscope views do not draw a video input: Input and AudioInput
                // become -1, the view is kept square, and the tally indicators are turned off.
                if (IsoMonitorData.ScopeType == ScopeType.Waveform)
                {
                    MonitorDisplayPrefix = LocalizedString.GetStringResource("WaveformAllCaps");
                    OpenGLPreview.AudioInput = -1;
                    OpenGLPreview.AudioType = GetAudioType();
                    OpenGLPreview.Input = -1;
                    OpenGLPreview.VideoType = OpenGLPreview.VideoSourceWaveform;
                    OpenGLPreview.ConstrainToSquare = true;
                    OpenGLPreview.ShowPreviewIndicator = false;
                    OpenGLPreview.ShowProgramIndicator = false;
                }
                else if (IsoMonitorData.ScopeType == ScopeType.Vectorscope)
                {
                    MonitorDisplayPrefix = LocalizedString.GetStringResource("VectorscopeAllCaps");
                    OpenGLPreview.AudioInput = -1;
                    OpenGLPreview.AudioType = GetAudioType();
                    OpenGLPreview.Input = -1;
                    OpenGLPreview.VideoType = OpenGLPreview.VideoSourceVectorscope;
                    OpenGLPreview.ConstrainToSquare = true;
                    OpenGLPreview.ShowPreviewIndicator = false;
                    OpenGLPreview.ShowProgramIndicator = false;
                }
            }
            // GetColumn is given the bound index even when it is -1 or another negative value;
            // only an index of 0 or more with a matching column takes the branch below.
            Column column = ColumnList.GetColumnList().GetColumn(IsoMonitorData.SwitcherIoIndex);
            if (IsoMonitorData.SwitcherIoIndex >= 0 && column != null)
            {
                Binding bindingLabel = new Binding("CustomLongName");
                bindingLabel.Source = column;
                SetBinding(IsoMonitorLayout.PanelDisplayNameProperty, bindingLabel);

                SwitcherIoName = column.Id;
                // Auto colour is indexed by input number; DDR inputs use their A source when one
                // is set. For example, switcher input 3 with DdrSourceA 7 uses InputConfigs[7] if
                // there are more than 7 configs, else null.
                Int32? sourceIndex = column.SwitcherInputNumber;
                if (column.Type == Constants.ColumnType.DDRInput)
                {
                    if (column.DdrSourceA.HasValue)
                    {
                        sourceIndex = column.DdrSourceA;
                    }
                }
                InputAutoColorConfig = sourceIndex != null && sourceIndex.Value >= 0 && sourceIndex.Value < ColumnList.AutoColorConfig.InputConfigs.Count ? ColumnList.AutoColorConfig.InputConfigs[sourceIndex.Value] : null;
                // Only direct inputs and the four colour-group buses route the column's own input
                // into the preview. The video type is simulated (clean when ShowsMesClean) for
                // Switcher0 columns and physical for all others; crosspoints and scopes keep their
                // routing.
                if (IsoMonitorData.IsoSource != IsoSource.Crosspoint && IsoMonitorData.ScopeType != ScopeType.Waveform && IsoMonitorData.ScopeType != ScopeType.Vectorscope && (IsoMonitorData.BusFollowing == IsoBus.None || IsoMonitorData.BusFollowing == IsoBus.FF244C24 || IsoMonitorData.BusFollowing == IsoBus.FF476F94 || IsoMonitorData.BusFollowing == IsoBus.FF643030 || IsoMonitorData.BusFollowing == IsoBus.FF917646))
                {
                    OpenGLPreview.Input = column.SwitcherInputNumber.Value;
                    OpenGLPreview.AudioType = GetAudioType();
                    if (IsoMonitorData.ShowsMesClean && column.SwitcherType == Constants.SwitcherType.Switcher0)
                    {
                        OpenGLPreview.VideoType = OpenGLPreview.VideoSourceSimulatedClean;
                    }
                    else if (column.SwitcherType == Constants.SwitcherType.Switcher0)
                    {
                        OpenGLPreview.VideoType = OpenGLPreview.VideoSourceSimulated;
                    }
                    else
                    {
                        OpenGLPreview.VideoType = OpenGLPreview.VideoSourcePhysical;
                    }
                }
                if (IsoMonitorData.IsoMode == IsoMode.PreviewMonitor && IsoMonitorData.IsoSource == IsoSource.Output && IsoMonitorData.IsoSourceIndex == 1)
                {
                    if (OpenGLPreview.VideoSource != null)
                    {
                        OpenGLPreview.VideoSource.WindowSettings.ShowAlpha = IsoMonitorData.ShowsAlpha;
                    }
                }
                else
                {
                    if (OpenGLPreview.VideoSource != null)
                    {
                        OpenGLPreview.VideoSource.WindowSettings.ShowAlpha = IsoMonitorData.ShowsAlpha;
                    }
                }
            }
            else if (SwitcherIoIndex < 0 && IsoMonitorData.ScopeType != ScopeType.Waveform && IsoMonitorData.ScopeType != ScopeType.Vectorscope)
            {
                MonitorDisplayPrefix = null;
                MonitorDisplaySuffix = null;
                OpenGLPreview.Input = -1;
                OpenGLPreview.AudioInput = -1;
                OpenGLPreview.AudioType = GetAudioType();
                OpenGLPreview.VideoType = OpenGLPreview.VideoSourceNone;
            }
            // Direct input tiles show only the column name, so the bus or output prefix is
            // dropped.
            if (IsoMonitorData.IsoSource == IsoSource.Input && IsoMonitorData.ScopeType != ScopeType.Waveform && IsoMonitorData.ScopeType != ScopeType.Vectorscope)
            {
                MonitorDisplayPrefix = null;
            }
            // M/E tiles drop the suffix; every other tile binds it to the column's CustomLongName,
            // even when the column lookup returned null.
            if (IsoMonitorData.IsoSource == IsoSource.MePreview || IsoMonitorData.IsoSource == IsoSource.MeFollow)
            {
                MonitorDisplaySuffix = null;
            }
            else
            {
                Binding bindingSuffix = new Binding("CustomLongName");
                bindingSuffix.Source = column;
                SetBinding(IsoMonitorLayout.MonitorDisplaySuffixProperty, bindingSuffix);
            }
            // Audio routing: outputs use the static per-output table (if the index is in range),
            // program and program clean use input 0, preview uses the stored preview row's audio,
            // M/E uses -1, and anything else uses the column's audio. The meter type is recomputed
            // on each path.
            if (IsoMonitorData.IsoSource == IsoSource.Output)
            {
                if (IsoMonitorData.IsoSourceIndex >= 0 && IsoMonitorData.IsoSourceIndex < m_outputAudioSources.Count())
                {
                    OpenGLPreview.AudioInput = m_outputAudioSources[IsoMonitorData.IsoSourceIndex];
                }
                OpenGLPreview.AudioType = GetAudioType();
            }
            else if (IsoMonitorData.BusFollowing == IsoBus.Program)
            {
				OpenGLPreview.AudioInput = 0;
				OpenGLPreview.AudioType = GetAudioType();
			}
            else if (IsoMonitorData.BusFollowing == IsoBus.ProgramClean)
            {
				OpenGLPreview.AudioInput = 0;
				OpenGLPreview.AudioType = GetAudioType();
			}
			else if (IsoMonitorData.BusFollowing == IsoBus.Preview)
            {
                Column c = ColumnList.GetColumnList().GetColumn(m_storedPreviewIndex);
                OpenGLPreview.AudioInput = c == null ? -1 : c.AudioNum;
                OpenGLPreview.AudioType = GetAudioType();
            }
            else if (IsoMonitorData.BusFollowing == IsoBus.MePreview || IsoMonitorData.BusFollowing == IsoBus.MeFollow)
            {
                OpenGLPreview.AudioInput = -1;
                OpenGLPreview.AudioType = GetAudioType();
            }
            else if (column != null)
            {
                OpenGLPreview.AudioInput = column.AudioNum;
                OpenGLPreview.AudioType = GetAudioType();
            }
            if (SwitcherIndexChanged != null)
            {
                SwitcherIndexChanged(this, EventArgs.Empty);
            }

            // The order matters: a user DDR with no audio (AudioNum below 0) must be tested before
            // the general DDR case. M/E rows count only when the "/iso_monitors/mes" setting is
            // "true"; everything unmatched is Other, which hides config.
            if (column != null && column.IsUserDdr && column.AudioNum < 0)
            {
                IsoMonitorData.IsoType = IsoType.SilentDdr;
            }
            else if (column != null && column.IsUserDdr)
            {
                IsoMonitorData.IsoType = IsoType.Ddr;
            }
            else if (column != null && column.Type == Constants.ColumnType.NetworkInput)
            {
                IsoMonitorData.IsoType = IsoType.Network;
            }
            else if (column != null && column.Type == Constants.ColumnType.InputIsland)
            {
                IsoMonitorData.IsoType = IsoType.Camera;
            }
            else if (column != null && column.Type == Constants.ColumnType.MeInput && FrameWork.Versions.CLR.Access.Setting("/iso_monitors/mes").Equals("true"))
            {
                IsoMonitorData.IsoType = IsoType.MeRow;
            }
            else if (column != null && column.Type == Constants.ColumnType.FrameBufferInput)
            {
                IsoMonitorData.IsoType = IsoType.FrameBuffer;
            }
            else
            {
                IsoMonitorData.IsoType = IsoType.Other;
            }
            ProcessPreviewIndicator();
            ProcessProgramIndicator();
            // In preview-monitor mode, an output tile takes on the bus of whatever is routed to
            // its output, and its scope settings follow that routing when the tile is a scope.
            if (IsoMonitorData.IsoMode == IsoMode.PreviewMonitor)
            {
                
                Source source = null;
                if (IsoMonitorData.IsoSource == IsoSource.Output)
                {
                    source = m_outputSources[IsoMonitorData.IsoSourceIndex];
                }
                if (source != null)
                {
                   
                    if (source.Bus != null && source.Bus.InternalName.Equals("preview", StringComparison.OrdinalIgnoreCase))
                    {
                        IsoMonitorData.BusFollowing = IsoBus.Preview;
                        if (IsoMonitorData.ScopeType != ScopeType.NotScope)
                        {
                            ScopesVisual.ScopesType = scopes_visual_type.Types.scopes_source_enum.enum_scope_ddr;
                            ScopesVisual.ScopesRowNumber = DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("PREVIEW").SwitcherInputNumber.Value;
                        }
                    }
                    else if (source.Bus != null && source.Bus.InternalName.Equals("program", StringComparison.OrdinalIgnoreCase))
                    {
                        if (source.Clean)
                        {
                            IsoMonitorData.BusFollowing = IsoBus.ProgramClean;
                            if (IsoMonitorData.ScopeType != ScopeType.NotScope)
                            {
                                ScopesVisual.ScopesType = scopes_visual_type.Types.scopes_source_enum.enum_scope_program_clean;
                            }
                        }
                        else
                        {
                            IsoMonitorData.BusFollowing = IsoBus.Program;
                            if (IsoMonitorData.ScopeType != ScopeType.NotScope)
                            {
                                ScopesVisual.ScopesType = scopes_visual_type.Types.scopes_source_enum.enum_scope_program;
                            }
                        }
                    }
                    else if (source.Bus != null && source.Bus.InternalName.Equals("program_clean", StringComparison.OrdinalIgnoreCase))
                    {
                        IsoMonitorData.BusFollowing = IsoBus.ProgramClean;
                        if (IsoMonitorData.ScopeType != ScopeType.NotScope)
                        {
                            ScopesVisual.ScopesType = scopes_visual_type.Types.scopes_source_enum.enum_scope_program_clean;
                        }
                    }
                    else if (source.InternalName.Equals("m/e preview", StringComparison.OrdinalIgnoreCase))
                    {
                        IsoMonitorData.BusFollowing = IsoBus.MePreview;
                        if (IsoMonitorData.ScopeType != ScopeType.NotScope)
                        {
                            ScopesVisual.ScopesType = scopes_visual_type.Types.scopes_source_enum.enum_scope_ddr;
                            ScopesVisual.ScopesRowNumber = DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("ME_PREVIEW").SwitcherInputNumber.Value;
                            IsoMonitorData.IsoSource = IsoSource.MePreview;
                        }
                    }
                    else if (source.InternalName.Equals("m/e program", StringComparison.OrdinalIgnoreCase))
                    {
                        IsoMonitorData.BusFollowing = IsoBus.MeFollow;
                        if (IsoMonitorData.ScopeType != ScopeType.NotScope)
                        {
                            ScopesVisual.ScopesType = scopes_visual_type.Types.scopes_source_enum.enum_scope_ddr;
                            ScopesVisual.ScopesRowNumber = DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("ME_FOLLOW").SwitcherInputNumber.Value;
                            IsoMonitorData.IsoSource = IsoSource.MeFollow;
                        }
                    }
                    else if (source.Column != null)
                    {
                        // A column routed to the output is shown directly. Its scope row uses the
                        // switcher input number of that column's index.
                        IsoMonitorData.BusFollowing = IsoBus.None;
                        OpenGLPreview.Input = source.Column.SwitcherInputNumber.Value;
                        if (IsoMonitorData.ScopeType != ScopeType.NotScope)
                        {
                            ScopesVisual.ScopesType = source.Column.SwitcherType == Constants.SwitcherType.Switcher0 ? scopes_visual_type.Types.scopes_source_enum.enum_scope_ddr : scopes_visual_type.Types.scopes_source_enum.enum_scope_input;
                            ScopesVisual.ScopesRowNumber = ColumnList.GetColumnList().GetSwitcherInputNumber(source.Column.ColumnIndex);
                        }
                        if (IsoMonitorData.ScopeType != ScopeType.Waveform && IsoMonitorData.ScopeType != ScopeType.Vectorscope)
                        {
                            if (source.Column.SwitcherType == Constants.SwitcherType.Switcher0)
                            {
                                OpenGLPreview.VideoType = IsoMonitorData.ShowsMesClean ? OpenGLPreview.VideoSourceSimulatedClean : OpenGLPreview.VideoSourceSimulated;
                            }
                            else
                            {
                                OpenGLPreview.VideoType = OpenGLPreview.VideoSourcePhysical;
                            }
                        }

                    }
                    
                }

                if (IsoMonitorData.ScopeType != ScopeType.Vectorscope && IsoMonitorData.ScopeType != ScopeType.Waveform)
                {
                    // Following program shows output video on input 0 and takes the stored program
                    // row as SwitcherIoIndex. The "program" prefix is set only when the tile's own
                    // source is Program, so output tiles keep their output name.
                    if (IsoMonitorData.BusFollowing == IsoBus.Program)
                    {
                        if (OpenGLPreview != null)
                        {
							OpenGLPreview.Input = 0;
							OpenGLPreview.VideoType = OpenGLPreview.VideoSourceOutput;
                        }
                        IsoMonitorData.SwitcherIoIndex = m_storedProgramIndex;
                        if (IsoMonitorData.IsoSource == IsoSource.Program)
                        {
                            MonitorDisplayPrefix = LocalizedString.GetStringResource("ProgramAllCaps");
                        }
                    }
                    else if (IsoMonitorData.BusFollowing == IsoBus.ProgramClean)
                    {
                        if (OpenGLPreview != null)
                        {
							OpenGLPreview.Input = 0;
							OpenGLPreview.VideoType = OpenGLPreview.VideoSourceClean;
                        }
                        IsoMonitorData.SwitcherIoIndex = m_storedProgramIndex;
                        if (IsoMonitorData.IsoSource == IsoSource.ProgramClean)
                        {
                            MonitorDisplayPrefix = LocalizedString.GetStringResource("ProgramCleanAllCaps");
                        }
                    }
                    else if (IsoMonitorData.BusFollowing == IsoBus.Preview)
                    {
                        if (OpenGLPreview != null)
                        {
                            // The preview scope with a known stored preview column shows that
                            // column, clean or simulated for Switcher0 and physical otherwise. In
                            // every other case the tile shows the PREVIEW column's simulated feed.
                            if (IsoMonitorData.ScopeType == ScopeType.ScopePreview && ColumnList.GetColumnList().GetColumn(m_storedPreviewIndex) != null)
                            {
                                Column c = ColumnList.GetColumnList().GetColumn(m_storedPreviewIndex);
                                OpenGLPreview.Input = c.SwitcherInputNumber.Value;
                                if (IsoMonitorData.ShowsMesClean && c.SwitcherType == Constants.SwitcherType.Switcher0)
                                {
                                    OpenGLPreview.VideoType = OpenGLPreview.VideoSourceSimulatedClean;
                                }
                                else if (c.SwitcherType == Constants.SwitcherType.Switcher0)
                                {
                                    OpenGLPreview.VideoType = OpenGLPreview.VideoSourceSimulated;
                                }
                                else
                                {
                                    OpenGLPreview.VideoType = OpenGLPreview.VideoSourcePhysical;
                                }
                            }
                            else
                            {
                                OpenGLPreview.Input = DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("PREVIEW").SwitcherInputNumber.Value;
                                OpenGLPreview.VideoType = OpenGLPreview.VideoSourceSimulated;
                            }
                        }
                        IsoMonitorData.SwitcherIoIndex = m_storedPreviewIndex;
                        if (IsoMonitorData.IsoSource == IsoSource.Preview)
                        {
                            MonitorDisplayPrefix = LocalizedString.GetStringResource("PreviewAllCaps");
                        }
                    }
                    else if (IsoMonitorData.BusFollowing == IsoBus.MePreview)
                    {
                        if (OpenGLPreview != null)
                        {
                            int meInput = DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("ME_PREVIEW").SwitcherInputNumber.Value;
                            // Input is written only when it differs, so an unchanged M/E input is
                            // not reassigned.
                            if (OpenGLPreview.Input != meInput)
                            {
                                OpenGLPreview.Input = meInput;
                            }
                            OpenGLPreview.VideoType = OpenGLPreview.VideoSourceSimulated;
                        }
                        // m_mePreviewIndex picks among the M/E columns in list order. For example,
                        // index 1 with three M/E columns gives the second one's ColumnIndex and
                        // the label "M/E PREVIEW (2)". Any out-of-range index gives -1 and "(P)".
                        List<Column> columns = ColumnList.GetColumnList().Where(Col => Col.Type == Constants.ColumnType.MeInput).ToList();
                        int index = -1;
                        String meindex = String.Empty;
                        if ((m_mePreviewIndex >= 0) && (m_mePreviewIndex < columns.Count()))
                        {
                            index = columns[m_mePreviewIndex].ColumnIndex;
                            meindex = "M/E PREVIEW (" + ((m_mePreviewIndex >= 0) ? (m_mePreviewIndex + 1).ToString() : "") + ")";
                        }
                        else
                        {
                            meindex = "M/E PREVIEW (P)";
                        }
                        IsoMonitorData.SwitcherIoIndex = index;
                        if (IsoMonitorData.IsoSource == IsoSource.MePreview)
                        {
                            MonitorDisplayPrefix = meindex;
                        }
                    }
                    else if (IsoMonitorData.BusFollowing == IsoBus.MeFollow)
                    {
                        if (OpenGLPreview != null)
                        {
                            int meInput = DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("ME_FOLLOW").SwitcherInputNumber.Value;
                            if (OpenGLPreview.Input != meInput)
                            {
                                OpenGLPreview.Input = meInput;
                            }
                            OpenGLPreview.VideoType = OpenGLPreview.VideoSourceSimulated;
                        }

                        // Same selection as M/E preview, but the label reads M/E PROGRAM; it also
                        // uses m_mePreviewIndex.
                        List<Column> columns = ColumnList.GetColumnList().Where(Col => Col.Type == Constants.ColumnType.MeInput).ToList();
                        int index = -1;
                        String meindex = String.Empty;
                        if ((m_mePreviewIndex >= 0) && (m_mePreviewIndex < columns.Count()))
                        {
                            index = columns[m_mePreviewIndex].ColumnIndex;
                            meindex = "M/E PROGRAM (" + ((m_mePreviewIndex >= 0) ? (m_mePreviewIndex + 1).ToString() : "") + ")";
                        }
                        else
                        {
                            meindex = "M/E PROGRAM (P)";
                        }
                        IsoMonitorData.SwitcherIoIndex = index;
                        if (IsoMonitorData.IsoSource == IsoSource.MeFollow)
                        {
                            MonitorDisplayPrefix = meindex;
                        }
                    }
                    else if (IsoMonitorData.BusFollowing == IsoBus.FF244C24 || IsoMonitorData.BusFollowing == IsoBus.FF476F94 || IsoMonitorData.BusFollowing == IsoBus.FF643030 || IsoMonitorData.BusFollowing == IsoBus.FF917646)
                    {
                        Type type = typeof(IsoBus);
                        // The colour-group prefix is the DescriptionAttribute on the IsoBus
                        // member. Each of these four members must carry one, or the [0] lookup
                        // throws.
                        string desc = ((DescriptionAttribute)type.GetMember(IsoMonitorData.BusFollowing.ToString())[0].GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description;
                        MonitorDisplayPrefix = desc;
                    }
                    if (IsoMonitorData.IsoSource == IsoSource.Output)
                    {

                        // Output tiles are relabelled with the output's display name through the
                        // same indexed OutputList binding as in the scope path.
                        OutputList.Instance.GrowToIndex(IsoMonitorData.IsoSourceIndex);
                        Binding bindingLabel = new Binding();
                        bindingLabel.Path = new PropertyPath("Item[(0)].DisplayName", IsoMonitorData.IsoSourceIndex);
                        bindingLabel.Source = OutputList.Instance;
                        bindingLabel.Mode = BindingMode.OneWay;
                        BindingOperations.SetBinding(this, IsoMonitorLayout.MonitorDisplayPrefixProperty, bindingLabel);
                    }

                    // Crosspoint tiles show routed output row IsoSourceIndex and have no column.
                    // The label binds to that crosspoint row's DisplayName, and when Crosspoints
                    // is not attached yet the binding is deferred until OnCrosspointsAttached
                    // fires.
                    if (IsoMonitorData.IsoSource == IsoSource.Crosspoint)
                    {
                        IsoMonitorData.BusFollowing = IsoBus.None;
                        OpenGLPreview.VideoType = OpenGLPreview.VideoSourceRoutedOutput;
                        OpenGLPreview.Input = IsoMonitorData.IsoSourceIndex;
                        SwitcherIoIndex = -1;

                        if (OpenGLPreview.Crosspoints == null)
                        {
                            OpenGLPreview.OnCrosspointsAttached += (object sender, EventArgs args) =>
                            {
                                Binding bindingLabel = new Binding("DisplayName");
                                bindingLabel.Source = OpenGLPreview.Crosspoints.GetRow(OpenGLPreview.Input);
                                bindingLabel.Mode = BindingMode.OneWay;
                                BindingOperations.SetBinding(this, IsoMonitorLayout.MonitorDisplayPrefixProperty, bindingLabel);

                                MonitorDisplaySuffix =  null;

                            };
                        }
                        else
                        {
                            Binding bindingLabel = new Binding("DisplayName");
                            bindingLabel.Source = OpenGLPreview.Crosspoints.GetRow(OpenGLPreview.Input);
                            bindingLabel.Mode = BindingMode.OneWay;
                            BindingOperations.SetBinding(this, IsoMonitorLayout.MonitorDisplayPrefixProperty, bindingLabel);

                            MonitorDisplaySuffix = null;
                        }
                    }
                    ProcessPreviewIndicator();
                    ProcessProgramIndicator();
                }
            }
            // Template priority: DDR timecode-and-thumbnail, thumbnail, timecode, clock, image,
            // DDR, network, scopes, then the plain monitor. For example, a DDR input tile
            // following no bus, in preview mode, with full-screen timecode on and thumbnail off,
            // gets IsoTimecodeTemplate.
            ControlTemplate template = null;
			bool isOutput =     IsoMonitorData.IsoSource == IsoSource.Output;
			bool isInputMonitor = (IsoMonitorData.BusFollowing == IsoBus.None) && !isOutput && IsoMonitorData.ScopeType == ScopeType.NotScope;
			bool hideOverlords = IsoMonitorData.IsoType == IsoType.Unknown || IsoMonitorData.IsoType == IsoType.Other;
			bool showDdrTimecode = (IsoMonitorData.IsoType == IsoType.Ddr || IsoMonitorData.IsoType == IsoType.SilentDdr) && isInputMonitor;
			// The network template is picked for Network-typed tiles that monitor an input
			// directly.
			bool showsTimecode = (IsoMonitorData.IsoType == IsoType.Network || IsoMonitorData.IsoType == IsoType.Network) && isInputMonitor;
			bool showsDeck = isInputMonitor && IsoMonitorData.IsoType == IsoType.Camera;
			bool hitTestVisibleForProgram = (this.IsoMonitorData.BusFollowing == IsoBus.Program || this.IsoMonitorData.BusFollowing == IsoBus.ProgramClean || !hideOverlords) && IsInteractive;
			bool hitTestVisibleForScopes = IsoMonitorData.ScopeType != ScopeType.NotScope;
            bool hitTestVisibleForDdrTimecode = (IsoMonitorData.IsoType == IsoType.Ddr || IsoMonitorData.IsoType == IsoType.SilentDdr) && this.IsoMonitorData.IsoMode == IsoMode.PreviewMonitor && isInputMonitor && this.IsoMonitorData.IsFullScreenTimecode;
            bool hitTestVisibleForDdrThumbnail = (IsoMonitorData.IsoType == IsoType.Ddr || IsoMonitorData.IsoType == IsoType.SilentDdr) && this.IsoMonitorData.IsoMode == IsoMode.PreviewMonitor && isInputMonitor && this.IsoMonitorData.IsFullScreenThumbnail;
			
			if (hitTestVisibleForDdrThumbnail && hitTestVisibleForDdrTimecode)
            {
				template = FindResource("IsoTimecodeAndThumbnailTemplate") as ControlTemplate;
			}
            else if (hitTestVisibleForDdrThumbnail)
            {
				template = FindResource("IsoThumbnailTemplate") as ControlTemplate;
			}
            else if (hitTestVisibleForDdrTimecode)
            {
				template = FindResource("IsoTimecodeTemplate") as ControlTemplate;
			}
			else if (IsoMonitorData.IsoMode == IsoMode.Clock)
            {
                template =  FindResource("IsoClockTemplate") as ControlTemplate;
            }
            else if (IsoMonitorData.IsoMode == IsoMode.Image)
            {
                template =  FindResource("IsoImageTemplate") as ControlTemplate;    
            }
            else if (showDdrTimecode)
            {
                template = FindResource("IsoDdrTemplate") as ControlTemplate;
            }
            else if (showsTimecode)
            {
                template = FindResource("IsoNetTemplate") as ControlTemplate;
            }
            else if (hitTestVisibleForScopes)
            {
                template =  FindResource("IsoScopesTemplate") as ControlTemplate;
            }
            else
            {
                template = FindResource("IsoMonitorTemplate") as ControlTemplate;
            }
            // Grab is offered for camera input tiles, outputs, program or preview following, and
            // M/E row tiles.
            SupportsGrab = showsDeck || isOutput || IsoMonitorData.BusFollowing == IsoBus.Program || IsoMonitorData.BusFollowing == IsoBus.Preview || IsoMonitorData.IsoType == IsoType.MeRow;

            // The timecode display is taken from the template before and after the swap, so the
            // overlord's slave list follows the swap. ApplyTemplate and UpdateLayout make the new
            // parts findable at once, so IsoDeck and the accessors below see the new template.
            if (template != null && template != IsoContentControl.Template)
            {
                var r = IsoTimeCodeDisplay;

                IsoContentControl.Template = template;
                IsoContentControl.ApplyTemplate();
                IsoContentControl.UpdateLayout();

                var t2 = IsoTimeCodeDisplay;

                if (r != t2 && TimecodeControlOverlord != null)
                {
                    if (r != null)
                    {
                        TimecodeControlOverlord.RemoveSlave(r);
                    }
                    if (t2 != null)
                    {
                        TimecodeControlOverlord.AddSlave(t2);
                    }

                }
                if (IsoDeck != null)
                {
                    IsoDeck.TimeCodeOverlord = TimecodeControlOverlord;
                }
            }
            // The preview scope has no brightness window (CurrentScopesWindow is null), so its
            // brightness toggle is collapsed.
            if (hitTestVisibleForScopes && IsoMonitorData.ScopeType == ScopeType.ScopePreview)
            {
                FrameworkElement el = IsoContentControl.Template.FindName("Brightness_Toggle", IsoContentControl) as FrameworkElement;
                if (el != null)
                {
                    el.Visibility = Visibility.Collapsed;
                }
            }
            if (LabelBar != null)
            {
                LabelBar.Visibility = IsoMonitorData.IsFullScreen ? Visibility.Collapsed : Visibility.Visible;
            }
            if (GreyBorder != null)
            {
                GreyBorder.BorderThickness = IsoMonitorData.IsFullScreen ? new Thickness(0) : new Thickness(1);
            }
            // Hit testing stays on for interactive tiles, or when the program or config conditions
            // in hitTestVisibleForProgram hold.
            IsHitTestVisible = hitTestVisibleForProgram || IsInteractive;
            // After a template swap the slider is a new control, so scope brightness is copied
            // into it again.
            if (IsoMonitorData.ScopeType != ScopeType.NotScope)
            {
                UpdateScopesUi();
            }
        }

        /// <summary>
        /// The SwitcherIoIndex callback and the forced call in OnSourceMenuItemChecked both lead
        /// here.
        /// </summary>
        private void ProcessSwitcherIoIndexChanged()
        {
            ProcessSource();
        }

        /// <summary>
        /// Subscribes to the M/E shortcut state on each Init; RemoveFromShortcuts in Cleanup undoes
        /// it.
        /// </summary>
        private void AttachToShortcuts()
        {
            Shortcuts.Shortcuts.GetShortcuts().AttachToStateChange(ME_PREVIEW_SHORTCUT, OnMePreviewStateChanged);
        }

        /// <summary>
        /// Removes the M/E shortcut subscription so the shared Shortcuts object no longer calls
        /// this tile.
        /// </summary>
        private void RemoveFromShortcuts()
        {
            Shortcuts.Shortcuts.GetShortcuts().RemoveFromStateChange(ME_PREVIEW_SHORTCUT, OnMePreviewStateChanged);
        }

        /// <summary>
        /// Feedback values that are not Int32, or that equal the current index, are ignored. Only
        /// the label is updated here; the M/E column index follows on the next ProcessSource. For
        /// example, with two M/E columns, value 0 gives "(1)" and value 2 gives "(P)".
        /// </summary>
        void OnMePreviewStateChanged(object sender, FeedbackEventArgs e)
        {
            if (e.Value is Int32 && (Int32)e.Value != m_mePreviewIndex)
            {
                m_mePreviewIndex = (Int32)e.Value;
                if (IsoMonitorData.BusFollowing == IsoBus.MePreview)
                {
                    int meCount = ColumnList.GetColumnList().Count(Col => Col.Type == Constants.ColumnType.MeInput);
                    String meindex = String.Empty;
                    if (m_mePreviewIndex != meCount)
                    {
                        meindex = "M/E PREVIEW (" + ((m_mePreviewIndex >= 0) ? (m_mePreviewIndex + 1).ToString() : "") + ")";
                    }
                    else
                    {
                        meindex = "M/E PREVIEW (P)";
                    }
                    MonitorDisplayPrefix = meindex;
                }
                else if (IsoMonitorData.BusFollowing == IsoBus.MeFollow)
                {
                    int meCount = ColumnList.GetColumnList().Count(Col => Col.Type == Constants.ColumnType.MeInput);
                    String meindex = String.Empty;
                    if (m_mePreviewIndex != meCount)
                    {
                        meindex = "M/E PROGRAM (" + ((m_mePreviewIndex >= 0) ? (m_mePreviewIndex + 1).ToString() : "") + ")";
                    }
                    else
                    {
                        meindex = "M/E PROGRAM (P)";
                    }
                    MonitorDisplayPrefix = meindex;
                }
            }
        }

        /// <summary>
        /// Forces the name and suffix bindings to re-read their sources when the tile initialises;
        /// properties with no binding are skipped.
        /// </summary>
        private void InitLabels()
        {
            BindingExpression b = GetBindingExpression(IsoMonitorLayout.PanelDisplayNameProperty);
            if (b != null)
            {
                b.UpdateTarget();
            }
            b = GetBindingExpression(IsoMonitorLayout.MonitorDisplaySuffixProperty);
            if (b != null)
            {
                b.UpdateTarget();
            }
        }


        private void SaveData()
        {
        }

        /// <summary>
        /// Scope row or type changes re-run ProcessSource on scope tiles only. The check runs
        /// through NetUtilities.InvokeIfNecessary, and senders other than ScopesVisual are ignored.
        /// </summary>
        private void ProcessScopesVisualPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NetUtilities.InvokeIfNecessary(() =>
            {
                if (!(sender is ScopesVisual))
                {
                    return;
                }
                if (IsoMonitorData.ScopeType != ScopeType.NotScope && e.PropertyName == "ScopesRowNumber")
                {
                    ProcessSource();
                }
                if (IsoMonitorData.ScopeType != ScopeType.NotScope && e.PropertyName == "ScopesType")
                {
                    ProcessSource();
                }
            });
        }

        /// <summary>
        /// Waveform and vectorscope share this handler, so events from the window this tile is not
        /// showing are dropped. Brightness, colour and source-colour changes all resync the slider.
        /// </summary>
        private void ProcessCurrentScopesWindowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NetUtilities.InvokeIfNecessary(() =>
            {
                ScopesWindow window = sender as ScopesWindow;
                if (window == null || window != CurrentScopesWindow)
                {
                    return;
                }
                if (e.PropertyName == "Brightness")
                {
                    UpdateScopesUi();
                }
                else if (e.PropertyName == "Color")
                {
                    UpdateScopesUi();
                }
                else if (e.PropertyName == "ShowSourceVideoColors")
                {
                    UpdateScopesUi();
                }
            });
        }

        /// <summary>
        /// Right clicks open the idle menu and take it over from whichever layout used it last.
        /// </summary>
        private void OnRightClicked(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (m_IdleContextMenu != null)
            {
                OpenContextMenu(m_IdleContextMenu);
            }
        }

        /// <summary>
        /// Copies the shown scope's brightness into the slider. It does nothing without a scopes
        /// visual, a current window or a slider part.
        /// </summary>
        private void UpdateScopesUi()
        {
            if (ScopesVisual == null || CurrentScopesWindow == null)
            {
                return;
            }
            if (ScopeBrightnessSlider != null)
            {
                ScopeBrightnessSlider.Value = CurrentScopesWindow.Brightness;
            }
        }

        /// <summary>
        /// Waveform and Vectorscope types return their window; ScopePreview and non-scope tiles get
        /// null.
        /// </summary>
        private ScopesWindow CurrentScopesWindow
        {
            get
            {
                if (ScopesVisual == null)
                {
                    return null;
                }
                if (IsoMonitorData.ScopeType == ScopeType.Waveform)
                {
                    return ScopesVisual.Waveform;
                }
                if (IsoMonitorData.ScopeType == ScopeType.Vectorscope)
                {
                    return ScopesVisual.Vectorscope;
                }
                return null;
            }
        }
        
        /// <summary>
        /// Resolves the scope source into a name. For a scope tile with OutputNum 0 or more it is
        /// "output" plus (OutputNum + 1). Otherwise the program types give their name, and DDR row
        /// numbers are matched against the PREVIEW, ME_PREVIEW and ME_FOLLOW inputs before falling
        /// back to the Switcher0 column's Id. Input scopes use the Switcher1 column's Id, unmatched
        /// rows give "preview", and no visual or no known type gives "none".
        /// </summary>
        private string CurrentScopesSource
        {
            get
            {
                if (ScopesVisual == null)
                {
                    return "none";
                }
                if (IsoMonitorData.ScopeType != ScopeType.NotScope && ScopesVisual.OutputNum >= 0)
                {
                    return "output" + (ScopesVisual.OutputNum + 1); ;
                }
                if (ScopesVisual.ScopesType == scopes_visual_type.Types.scopes_source_enum.enum_scope_program_clean)
                {
                    return "program_clean";
                }
                if (ScopesVisual.ScopesType == scopes_visual_type.Types.scopes_source_enum.enum_scope_program)
                {
                    return "program";
                }
                if (ScopesVisual.ScopesType == scopes_visual_type.Types.scopes_source_enum.enum_scope_preview)
                {
                    return "preview";
                }
                if (ScopesVisual.ScopesType == scopes_visual_type.Types.scopes_source_enum.enum_scope_ddr)
                {
                    if (ScopesVisual.ScopesRowNumber == (DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("PREVIEW").SwitcherInputNumber.Value))
                    {
                        return "preview";
                    }
                    if (ScopesVisual.ScopesRowNumber == (DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("ME_PREVIEW").SwitcherInputNumber.Value))
                    {
                        return "me_preview";
                    }
                    if (ScopesVisual.ScopesRowNumber == (DesignerProperties.GetIsInDesignMode(this) ? 0 : ColumnList.GetColumnList().GetColumnByName("ME_FOLLOW").SwitcherInputNumber.Value))
                    {
                        return "me_follow";
                    }
                    int number = ScopesVisual.ScopesRowNumber;
                    Column c = ColumnList.GetColumnList().GetColumnBySwitcherInputNumber(number, Constants.SwitcherType.Switcher0);
                    if (c != null)
                    {
                        return c.Id;
                    }
                    return "preview";
                }
                if (ScopesVisual.ScopesType == scopes_visual_type.Types.scopes_source_enum.enum_scope_input)
                {
                    int number = ScopesVisual.ScopesRowNumber;
                    Column c = ColumnList.GetColumnList().GetColumnBySwitcherInputNumber(number, Constants.SwitcherType.Switcher1);
                    if (c != null)
                    {
                        return c.Id;
                    }
                    return "preview";
                }
                return "none";
            }
        }

        /// <summary>
        /// Sets which output the scope follows; -1 clears it. ScopesVisual must already be set.
        /// </summary>
        private void SetScopeSourceForOutput(int index)
        {
            ScopesVisual.OutputNum = index;
        }

        #endregion


    }
}
