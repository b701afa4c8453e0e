/*
 * Builds the monitor tabs of a panel and lets the user pick each monitor's resolution. On first
 * load, and again on each DisplayManager.DisplaySettingChanged, ProcessMonitorsChange maps the
 * primary display and up to three multiview displays onto four tabs. Each usable display is paired
 * with the WindowProcamps entry of SwitcherDisplaySettings at that display's position in
 * DisplayManager.AttachedDisplays. MonitorTabData holds one such pair, lists the display's
 * resolutions and applies a picked one through ScreenUtilities. The close button shuts whatever
 * Popup hosts the panel.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Components.UI.Controls;
using Components.UI.Styles;
using Framework.UI.Graphics;
using Framework.UI.Video.Switcher.DisplaySettings;
using Framework.UI.Video;

namespace Components.UI.VideoControls
{
    public partial class MonitorProcampPanel : UserControl, INotifyPropertyChanged
    {
        public MonitorProcampPanel()
        {
            InitializeComponent();
            ProcessVersioning();
        }

        public static readonly DependencyProperty SwitcherDisplaySettingsProperty = DependencyProperty.Register("SwitcherDisplaySettings", typeof(DisplaySettings), typeof(MonitorProcampPanel), new PropertyMetadata());

        public DisplaySettings SwitcherDisplaySettings
        {
            get { return (DisplaySettings)GetValue(SwitcherDisplaySettingsProperty); }
            set { SetValue(SwitcherDisplaySettingsProperty, value); }
        }

        /// <summary>
        /// Loaded can be raised more than once, so the flag stops the handler from being subscribed
        /// again and counted twice on later setting changes.
        /// </summary>
        public void OnLoaded(object sender, EventArgs e)
        {
            if (_hasLoaded == false)
            {
                ProcessMonitorsChange();
                DisplayManager.DisplaySettingChanged += OnDisplaySettingsChanged;
                _hasLoaded = true;
            }
        }

        private void CloseClicked(object sender, RoutedEventArgs e)
        {
            // Walks up the visual tree to the nearest Popup; if the panel is not inside one, the
            // click does nothing.
            Popup parentPopup = ControlsHelper.FindSpecificParent<Popup>(this);
            if (parentPopup != null)
                parentPopup.IsOpen = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void OnDisplaySettingsChanged(Object sender, EventArgs e)
        {
            ProcessMonitorsChange();
        }

        private void ProcessVersioning()
        {
            return;  // Versioning is now handled in the stylesheet itself now
        }

        private void ProcessMonitorsChange()
        {
            // Tab positions line up with the Displays array below: slot 0 is the primary display,
            // slots 1 to 3 are multiview displays.
            List<OnyxTabItem> tabs = new List<OnyxTabItem>() { MultiviewTab1, MultiviewTab2, MultiviewTab3, MultiviewTab4 };

            // Missing multiview displays become null rather than shortening the array, so every
            // run visits all four tabs and clears those with no display.
            Display[] Displays = new Display[] {DisplayManager.PrimaryDisplay,
                                                DisplayManager.MultiviewDisplays.Count > 0 ? DisplayManager.MultiviewDisplays[0] : null,
                                                DisplayManager.MultiviewDisplays.Count > 1 ? DisplayManager.MultiviewDisplays[1] : null,
                                                DisplayManager.MultiviewDisplays.Count > 2 ? DisplayManager.MultiviewDisplays[2] : null};

            for (int index = 0; index < Displays.Count(); index++)
            {
                Display display = Displays[index];

                if (display != null && display.IsAttached && !display.IsCaseDisplay() && display.IndexOnDevice >= 0)
                {
                    // attachIndex, not the tab index, selects the procamp entry: if the first
                    // multiview display is third in AttachedDisplays, tab 1 gets
                    // WindowProcamps[2].
                    int attachIndex = DisplayManager.AttachedDisplays.IndexOf(display);

                    // When the display is not in AttachedDisplays or no settings are bound, the
                    // tab's visibility and content are left as they were.
                    if (attachIndex >= 0 && SwitcherDisplaySettings != null)
                    {
                        // Pads the list with default entries until attachIndex is valid: with a
                        // count of 1 and an attachIndex of 2, two entries are added.
                        while (attachIndex >= SwitcherDisplaySettings.WindowProcamps.Count())
                        {
                            SwitcherDisplaySettings.AddDefaultItemToList("WindowProcamps");
                        }

                        tabs[index].Visibility = Visibility.Visible;
                        MonitorTabData monitorData = new MonitorTabData(display, SwitcherDisplaySettings.WindowProcamps[attachIndex]);
                        tabs[index].Content = monitorData;
                    }
                }
                else
                {
                    // The primary tab is disabled instead of collapsed, so slot 0 keeps its place
                    // in the tab strip.
                    if (index > 0)
                        tabs[index].Visibility = Visibility.Collapsed;
                    else
                        tabs[index].IsEnabled = false;

                    tabs[index].Content = null;
                }
            }
        }

        private Display _Display { get; set; }

        #region Properties
        bool _hasLoaded = false;
        #endregion


    }

    /// <summary>
    /// View model for one monitor tab. SelectedDisplayMode changes the real screen mode, so
    /// assigning it is more than a field update.
    /// </summary>
    public class MonitorTabData : INotifyPropertyChanged
    {
        public MonitorTabData(Display display, Procamp procamp)
        {
            this.Display = display;
            this.Procamp = procamp;
            // Needs a non-null display. Any notification raised here has no subscribers yet, so it
            // has no effect.
            SetUpDisplayModes();
        }

        public Display Display { get; set; }

        public Procamp Procamp { get; set; }

        private List<DisplayMode> _DisplayModes;
        public List<DisplayMode> DisplayModes
        {
            get
            {
                return _DisplayModes;
            }
            set
            {
                _DisplayModes = value;
            }
        }


        private DisplayMode _SelectedDisplayMode;
        public DisplayMode SelectedDisplayMode
        {
            get
            {
                return _SelectedDisplayMode;
            }
            set
            {
                // Ignores an unchanged value or a missing display. On success it stores the mode
                // and notifies.
                if (_SelectedDisplayMode != value && this.Display != null)
                {
                    if (ScreenUtilities.SetMonitorFrequencyAndResolution(Display, value.Width, value.Height, value.Frequency))
                    {
                        _SelectedDisplayMode = value;
                        NotifyPropertyChanged("SelectedDisplayMode");
                    }
                    else
                    {
                        // On failure the field keeps the old mode. The notification is queued on
                        // the dispatcher, so it arrives after the current binding update and the
                        // bound control reads the unchanged selection again.
                        Config.NotificationSystem.Instance.AddMessage(string.Format("Screen resolution change failed. Screen res set to original setting."), Config.PriorityLevel.Northstar);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => NotifyPropertyChanged("SelectedDisplayMode")));
                    }
                }
            }
        }

        protected void SetUpDisplayModes()
        {
            // A null mode list gives an empty list, and a non-primary display offers every mode.
            // The primary display offers only modes at least 1600 wide and 1050 high.
            IEnumerable<DisplayMode> possibleDisplayModes = Display.SupportedDisplayModes == null ? new ThreadSafeList<DisplayMode>() :
                                                                !Display.IsPrimaryDisplay ? Display.SupportedDisplayModes :
                                                                Display.SupportedDisplayModes.Where(mode => mode.Width >= 1600 && mode.Height >= 1050);

            // Grouping by a "WxH" key leaves one mode per resolution, the first in each group, so
            // 1920x1080 at 60 and at 50 reduce to whichever came first.
            DisplayModes = possibleDisplayModes.GroupBy(x => string.Format("{0}x{1}", x.Width, x.Height)).Where(x => x.Count() > 0).Select(x => x.FirstOrDefault()).ToList();
            foreach (DisplayMode mode in DisplayModes)
            {
                // Keys are unique after grouping, so at most one mode matches the current
                // resolution. It is written to the backing field so ScreenUtilities is not called.
                if (mode.Width == this.Display.CurrentDisplayMode.Width && mode.Height == this.Display.CurrentDisplayMode.Height)
                {
                    _SelectedDisplayMode = mode;
                    NotifyPropertyChanged("SelectedDisplayMode");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
