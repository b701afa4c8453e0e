/*
 * Holds MainWindow's static members: a shared default gain, computed window-border sizes, a routed
 * command and a dependency property. It also holds two private structs that pair a selected clip
 * or playlist item with a column and an empty flag.
 */
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Ext;
using Components.UI.FileBrowsers;
using Components.UI.Macros;
using Components.UI.Shortcuts;
using Components.UI.Shortcuts.UserInterface;
using Components.UI.Styles;
using Components.UI.Volume;
using Components.UI.VideoControls;
using Components.UI.WindowedControls;
using Framework.Editing;
using Framework.Graphics.Interactive;
using Framework.Graphics.Stock;
using Framework.Idmb;
using Framework.Island.Network;
using Framework.Island.Network.LiveSync;
using Framework.Orchestrate;
using Framework.Orchestrate.Macros;
using Framework.Orchestrate.Programs.Event;
using Framework.Orchestrate.Programs.Event.Filters;
using Framework.Orchestrate.Programs.Event.Harness;
using Framework.Orchestrate.Programs.Event.K3;
using Framework.Orchestrate.Programs.Event.Search;
using Framework.Orchestrate.Programs.Threaded;
using Framework.Orchestrate.Threading;
using Framework.Publishing;
using Framework.UI;
using Framework.UI.Cast;
using Framework.UI.Dynamic;
using Framework.UI.Dynamic.NDT;
using Framework.UI.Events;
using Framework.UI.Graph;
using Framework.UI.HttpServer;
using Framework.UI.IDMB;
using Framework.UI.Localization;
using Framework.UI.MediaControl;
using Framework.UI.Net;
using Framework.UI.Playlist;
using Framework.UI.Publishing;
using Framework.UI.Publishing.UIHttpServerRequest;
using Framework.UI.Publishing.UISocialMediaRequest;
using Framework.UI.TimeCodes;
using Framework.UI.Timers;
using Framework.UI.Utility;
using Framework.UI.Video;
using Framework.UI.Widgets.Shared;
using Framework.Versions.Versions;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, Components.UI.Controls.ControlsHelper.IHasSwitcherHwnd
    {
        /// <summary>
        /// Static but not readonly, so a single value is shared by every MainWindow and can be
        /// changed at runtime.
        /// </summary>
        private static float _DefaultOutputGaindB = 20;
        /// <summary>
        /// Computed once at type initialisation as eight times the system 3D border width; for
        /// example, a 2-pixel border gives 16.
        /// </summary>
        private static readonly int DEVMODE_WINDOWBORDER_WIDTH = System.Windows.Forms.SystemInformation.Border3DSize.Width * 8;
        /// <summary>
        /// Adds the caption height to eight border heights; for example, a 2-pixel border and a
        /// 23-pixel caption give 39.
        /// </summary>
        private static readonly int DEVMOVE_WINDOWBORDER_HEIGHT = System.Windows.Forms.SystemInformation.Border3DSize.Height * 8 + System.Windows.Forms.SystemInformation.CaptionHeight;

        /// <summary>
        /// A single static instance, so every window and binding refers to the same command object.
        /// </summary>
        public static RoutedCommand AddToSocialMediaCommand = new RoutedCommand();


        /// <summary>
        /// Defaults to true, and every value change calls OnRenderClipAnglePreviewsChanged.
        /// </summary>
        public static readonly DependencyProperty RenderClipAnglePreviewsProperty =
            DependencyProperty.Register(
                "RenderClipAnglePreviews",
                typeof(bool),
                typeof(MainWindow),
                new UIPropertyMetadata(true, OnRenderClipAnglePreviewsChanged)
                );

        /// <summary>
        /// Being a struct, it is copied on assignment, and its default value has a null m_clip,
        /// column 0 and m_empty false.
        /// </summary>
        private struct ClipGridSelection
        {
            public Clip m_clip;
            public int m_col;
            public bool m_empty;
        }

        /// <summary>
        /// Mirrors ClipGridSelection for playlist items, with the same default of a null m_item,
        /// column 0 and m_empty false.
        /// </summary>
        private struct PlaylistGridSelection
        {
            public PlayListItem m_item;
            public int m_col;
            public bool m_empty;
        }
    }
}
