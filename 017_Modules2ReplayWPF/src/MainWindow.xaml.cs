/*
 * Declares the constants and instance state of the replay main window as one partial class, with
 * no methods of its own in this part. The state covers share names, the main model and controller
 * references, clip and playlist grids with their selections, preview window models, and flags for
 * tag editing, dual view, macros and shortcut states. Every field is an instance field except the
 * constants, so each window keeps its own copy. Apart from the two-slot clip grid array and the
 * explicit zeros, the fields start at their C# defaults: null for references, false for bools and
 * zero for numbers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Linq;

using Components.Ext.Devices;
using Components.Log;
using Components.UI;
using Components.UI.Commands;
using Components.UI.Config;
using Components.UI.Config.Config2;
using Components.UI.Config.Config2.Output;
using Components.UI.Controls;
using Components.UI.Controls.Pixel_maps;
using Components.UI.FileBrowsers;
using Components.UI.Macros;
using Components.UI.Notifications;
using Components.UI.Publishing;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Video;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Reference;
using Components.UI.WindowedControls;
using Components.UI.Ext;
using Components.UI.Ext.Controls;
using Components.Win32;
using Framework.Data;
using Framework.UI;
using Framework.Messaging.Messages;
using Framework.Messaging.MessageData;
using Framework.Publishing;
using Framework.UI.AutoStart;
using Framework.UI.AutoStart.ErrorHandling;
using Framework.UI.AutoStart.Window.UI;
using Framework.UI.Extensions;
using Framework.UI.Localization;
using Framework.UI.Video.UtilThreading;
using Framework.UI.Video.WebServer;
using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.Win32;
using Modules2.ListMedia;
using Modules2.Replay.WPF.Search;
using Modules2.Replay.WPF.Undo;
using Modules2.Replay.WPF.UndoRedo;
using Modules2.Replay.WPF.Utils;
using Utilities.Logs;
using Utilities.ProtocolBuffers;
using DataGrid = System.Windows.Controls.DataGrid;
using Grid = System.Windows.Controls.Grid;
using Size = System.Windows.Size;
using DrawingSize = System.Drawing.Size;
using DrawingSizeConverter = System.Drawing.SizeConverter;

namespace Modules2.Replay.WPF
{
    public partial class MainWindow : Window, INotifyPropertyChanged, ControlsHelper.IHasSwitcherHwnd
    {
        #region Constants

        /// <summary>
        /// These share-name strings never change. Only FRAME_BUFFER_SHARE_NAME is public, so other
        /// types can read it as MainWindow.FRAME_BUFFER_SHARE_NAME; the other three can be used
        /// only inside this class.
        /// </summary>
        private const string CLIPS_SHARE_NAME = "Clips";
        private const string STILLS_SHARE_NAME = "Stills";
        private const string AUDIO_SHARE_NAME = "Audio";
        public const string FRAME_BUFFER_SHARE_NAME = "Frame Buffer";

        #endregion


        /// <summary>
        /// The explicit null matches the default for a reference field, so any use of this field
        /// must cope with null until a Show is assigned.
        /// </summary>
        private Show m_the_show = null;

        private MainModel m_main_model;
        private MainController m_controller_main;

        /// <summary>
        /// Starts as null because it has no initializer, so code must assign a list before adding
        /// to it.
        /// </summary>
        private List<UndoRedo.ClipSelectionInfo> _selectionInfoList;

        #region Aero
        private HwndSourceHook m_hwndSourceHook;
        #endregion

        #region PublishPreview

        private PreviewWindowHandler m_PreviewHandler;

        #endregion

        #region Input worksapce menu
        private MenuItem m_InputWorkspacesMenu;
        #endregion

        #region VGA Display Menus

        /// <summary>
        /// Together with the menu and combo fields below, this starts at zero or null. m_CaseScreen
        /// is set to null explicitly, which is the same as its default.
        /// </summary>
        private int m_maxNumMultiviews;
        private MenuItem m_VgaResolutionMenu;
        private MenuItem m_DisplayColorSettingMenu;
        private ComboBox m_VgaResolutionCombo;
        private VGAScreen m_CaseScreen = null;

        #endregion

        #region Form event handling

        #region Serialize Timer

        private DispatcherTimer m_SerializingTimer;

        #endregion

        #region Read Share Data When Connection Changes
        /// <summary>
        /// The clip grid array is created with exactly two slots, both null until filled, so valid
        /// indexes are 0 and 1. The playlist grid and selection arrays below have no initializer,
        /// so the arrays themselves are null until assigned.
        /// </summary>
        private ReplayDataGrid[] m_clip_spreadsheets = new ReplayDataGrid[2];
        private ReplayDataGrid[] m_playlist_spreadsheets;
        private ClipGridSelection[] m_clip_grid_selections;
        private PlaylistGridSelection[] m_playlist_grid_selections;
        #endregion Read Share Data When Connection Changes

        #region Intre/Outro
        #region Play from marks state
        private TriggerBase m_cached_trigger_hide_dashboard;
        private TriggerBase m_cached_trigger_show_dashboard;
        #endregion Play from marks
        #endregion

        #region Inputs

        /// <summary>
        /// Because these fields are readonly, only field initializers or constructors of this class
        /// can set them, and the input and column counts stay fixed for the life of the window.
        /// </summary>
        private readonly int m_no_inputs;
        private readonly int m_num_camera_columns;

        private readonly int m_clip_column_offset_media;
        /// <summary>
        /// Fixed at 4. A const is implicitly static, so every instance shares this same value
        /// despite the instance-style prefix.
        /// </summary>
        private const int m_num_pages_per_bank = 4;

        private bool m_IsFiltering;
        private int m_LastActiveClipsTab;

        #endregion
        #endregion
        private MediaBrowser m_MediaBrowser;

        #region inputs

        private int m_recorded_inputs_count;
        private Popup m_InputConfigPopup;
        private Popup m_NetInputConfigPopup;

        #endregion

        #region transitions

        /// <summary>
        /// Fields declared here without an access modifier are private by C# default. The playback
        /// models use a two-dimensional array, so each element is reached with two separate
        /// indexes.
        /// </summary>
        PreviewWindowModel[] m_DSKPreviewModels;
        PreviewWindowModel[,] m_PlaybackPreviewModels;

        /// <summary>
        /// Starts at 0.0, the same as the default for a double.
        /// </summary>
        private double m_AngleJogDelta = 0.0;

        PlaylistTransition m_PlaylistTransition;
        #endregion

        #region Jog_Delayed Refresh

        private object m_DeferredPlaybackItemForRefresh = null;
        private DeferredAction m_DeferredPlaybackRefresh;

        #endregion Jog_Delayed Refresh

        #region Tag Editing

        /// <summary>
        /// The tag being edited starts null. All three flags below start false, so the window
        /// begins outside tag editing with no cancel pending.
        /// </summary>
        private Tags m_current_tag;
        private bool m_IsEditingTags;
        private bool m_TaggingBeforeEditingTags;
        private bool m_CancelTag;

        #endregion Tag Editing

        #region Dual-view

        /// <summary>
        /// Dual view and tag expansion both start off. The bound grid, cell and object references
        /// stay null until something binds them.
        /// </summary>
        private bool m_IsDualModeOn;
        private bool m_IsTagsExpanded;

        private DataGrid m_BoundDataGrid;
        private DataGridCell m_BoundDataGridCell;
        private object m_BoundObject;

        private GridLength m_TagRowHeight;
        private GridLength m_TagsPaneRestorePos;
        #endregion Dual-View

        #region UndoRedo

        private bool m_recue_on_selected_angle_change;
        #endregion UndoRedo

        #region Macros

        private MacrosSupport m_MacrosSupport;
        private Action m_MacroStateChangedAction;
        private Storyboard m_MacroAnimatedStoryboard;

        private Border m_Animation_Rectangle;
        private Border m_MacroPlayingBorder;
        private Border m_MacroRecordingBorder;

        /// <summary>
        /// Both macro flags start false, so neither playing nor recording is active when the window
        /// is created.
        /// </summary>
        private bool m_IsMacrosCurrentlyPlaying;
        private bool m_IsMacrosCurrentlyRecording;
        #endregion

        #region Web Server Shortcuts

        private ShortcutStateConfiguration _shortcutStateConfiguration;
        private XElement m_shortcut_states_xml;
        private XElement m_tally_states_xml;

        #endregion Web Server Shortcuts

        #region Headphone volume
        
        private double _HeadPhoneVolume;

        /// <summary>
        /// Public constant 0 that other types can read as MainWindow.DB_DEFAULT.
        /// </summary>
        public const double DB_DEFAULT = 0;
        #endregion

        private SerializedSettings m_Cereal;

        private bool m_bringingDatagridToFront;

        object m_lastComboSelection = null;

        PageDictionary m_webpage_dictionary;

        PreviewWindowModel[,] m_VgaPlaybackPreviewModels;

        private bool m_IgnoreMusicTrackChanges;

        /// <summary>
        /// The fixed width and height are 1600 and 1050.
        /// </summary>
        const int DEVMODE_WIDTH = 1600;
        const int DEVMODE_HEIGHT = 1050;

        private bool m_IgnoreSpoofedItemPropertyChanged;

        private bool m_lockMonitorResolutionChanged;
    }
}
