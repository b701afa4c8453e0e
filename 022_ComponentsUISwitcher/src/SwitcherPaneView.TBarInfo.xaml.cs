/*
 * Holds state for one T-bar inside the switcher pane view, plus three static properties about the
 * first delegated T-bar that every instance shares. Instance properties track one bar's name,
 * delegation flags, direction, position and limit status. The statics let each bar compare its own
 * position and limit against the first delegate. Defaults puts one instance back to its starting
 * values and also clears two of the shared statics, so calling it on any instance changes what
 * every other instance sees.
 */
using System.Timers;
using System.Windows;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Dialogs;
using Components.UI.FileBrowsers;
using Components.UI.FileBrowsers.Interfaces;
using Components.UI.Services.Interfaces.Shortcut;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.UniServer;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.VideoControls.PresetDock;
using Components.UI.VideoControls.PresetDock.Models;
using Components.UI.Services;
using Framework.Data;
using Framework.UI.ApplicationViewSurface;
using Framework.UI.Controls;
using Framework.UI.Controls.Interfaces;
using Framework.UI.Dialogs;
using Framework.UI.Dialogs.Interfaces;
using Framework.UI.Input;
using Framework.UI.MenuSurface;
using Framework.UI.Services;
using Framework.UI.Services.Interfaces.PanelService;
using Framework.UI.Video.Controls;
using Framework.Versions;
using Framework.Versions.Base;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Interaction logic for SwitcherPaneView.xaml
    /// </summary>
    public sealed partial class SwitcherPaneView : Components.UI.Switcher.BaseSwitcherPaneView, ISwitcherView, ISwitcherPaneShortCuts, IVirtualInput, ISwticherViewPane
    {
        private class TBarInfo
        {
            public string TBarName { get; set; }
            public bool Is1stDelegated { get; set; }
            public bool IsDelegated { get; set; }
            public int? Direction { get; set; }
            /// <summary>
            /// Static, so it is shared by all TBarInfo instances, and Defaults leaves it untouched.
            /// </summary>
            public static int? Get1stDelegatedDirection { get; set; }
            public double TBarPosition { get; set; }
            public static double? TBarPositionFor1stDelegate { get; set; }
            public bool? IsTBarPositionEqualTo1stDelegated { get; set; }
            public bool? HasReachedLimit { get; set; }
            public static bool? Has1stDelegateReachedLimit { get; set; }
            public bool IsLastDelegate { get; set; }

            /// <summary>
            /// Keeps TBarName and TBarPosition, so the bar's identity and current position survive
            /// the reset.
            /// </summary>
            public void Defaults()
            {
                // Direction goes to 0 rather than null, even though the property is nullable.
                this.Direction = 0;
                this.Is1stDelegated = false;
                this.IsDelegated = false;
                this.IsTBarPositionEqualTo1stDelegated = null;
                this.HasReachedLimit = null;
                Has1stDelegateReachedLimit = null;
                this.IsLastDelegate = false;
                TBarPositionFor1stDelegate = null;
            }
        }
    }
}
