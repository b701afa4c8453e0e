/*
 * Builds the main top bar of the live-production interface: session labels, menus, streaming and
 * grab controls, drive ejection, media-folder sharing, cursor clipping and a timecode popup. The
 * constructor wires menu items, session events and two keyboard shortcuts, and OnLoaded finishes
 * setup once the visual tree exists. Menu options live in the TcMenuController resource, and most
 * handlers read or write options there rather than keeping their own flags. Automation options are
 * saved to session attributes in OnSaveForExit and read back in OnLoaded, so the two must agree on
 * names and on the lowercase "true"/"false" format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Framework.UI.Converters;
using Framework.UI.Graphics;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Framework.UI;
using Framework.UI.Admin;
using Framework.UI.Localization;
using Framework.UI.Video.Events;
using Components.UI.AudioMixer;
using Components.UI.Config;
using Components.UI.Ext.ProcessRun;
using Components.UI.Macro.API;
using Components.UI.Macros;
using Components.UI.Record;
using Components.UI.RemoteStreaming;
using Components.UI.Scheduler;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.Controls;
using Components.UI.Services;
using Components.UI.LiveSetControls;
using Framework.UI.Services;
using Components.UI.Service.ServiceManagement;
using Components.UI.IsoMonitors;
using Components.UI.Publishing.Data;
using Components.UI.Service.ServiceProvider;
using Components.UI.WindowedControls;
using Framework.UI.Services.Commands;
using Rectangle = System.Drawing.Rectangle;


namespace Modules.UI
{
    public partial class LorvolinTopBar : TopBar
    {
        /// <summary>
        /// Network share names for the media folders; HandleTcOptionChanged removes and recreates
        /// shares under these names.
        /// </summary>
        public const string CLIPS_SHARE_NAME = "Clips";
        public const string TITLES_SHARE_NAME = "Titles";
        public const string STILLS_SHARE_NAME = "Stills";
        public const string AUDIO_SHARE_NAME = "Audio";
        public const string DATALINK_SHARE_NAME = "DataLink Watch";

        private const string m_TimecodeResponse = "UI|timecode:response";
        private const string m_TimecodeCommand = "timecode:command";

        /// <summary>
        /// Provides access to the MenuController for this TopBar by retrieving the controller resource
        /// from this instance of the Lorvolin Top Bar.
        /// </summary>
        public override TcMenuController MenuController { get { return FindResource("TheMenuController") as TcMenuController; } }
        /// <summary>
        /// This bar has no record configuration or record button, so callers of these two overrides
        /// must handle null.
        /// </summary>
        public override RecordConfiguration RecordConfig { get { return null; } }
        public override MenuItem WorkspacesMenu { get { return TheWorkspacesMenu; } }
        public override StreamingButton StreamingButton { get { return TheStreamingButton; } }
        public double StreamFramerate { get { return (double)GetValue(StreamFramerateProperty); } set { SetValue(StreamFramerateProperty, value); } }
        public double RecordFramerate { get { return (double)GetValue(RecordFramerateProperty); } set { SetValue(RecordFramerateProperty, value); } }
        public override OnyxToggleButton RecordButton { get { return null; } }
        public string MachineUrl { get { return (string)GetValue(MachineUrlProperty); } set { SetValue(MachineUrlProperty, value); } }

        public override double BoostNonNativeClipsDb { get { return (double)GetValue(BoostNonNativeClipsDbProperty); } set { SetValue(BoostNonNativeClipsDbProperty, value); } }

        private ProcessAutoPlay _procAutoPlay = null;
        /// <summary>
        /// The setter reads the value's properties right after storing it, so a null value throws;
        /// two menu options are copied onto the new instance as it is attached.
        /// </summary>
        public override ProcessAutoPlay ProcAutoPlay
        {
            get { return _procAutoPlay; }
            set
            {
                _procAutoPlay = value;
                _procAutoPlay.DisableDDREndOfPlaylist = !MenuController.GetOption(MenuOption.EnableMeAutoplayOut);
                _procAutoPlay.ExtendPlay = MenuController.GetOption(MenuOption.ExtendPlay);
            }
        }

        private SwitcherEventsServer _switEventServer = null;
        /// <summary>
        /// Setting the server also copies the OutputOnlyHotspots option into the static
        /// SwitcherEventsServer.OutputOnly flag, which affects every server, not just this
        /// instance.
        /// </summary>
        public override SwitcherEventsServer SwitEventServer
        {
            get { return _switEventServer; }
            set
            {
                _switEventServer = value;
                SwitcherEventsServer.OutputOnly = MenuController.GetOption(MenuOption.OutputOnlyHotspots);
            }
        }

        private IAudioMixer _Audiomixer;
        public override IAudioMixer Audiomixer
        {
            get { return _Audiomixer; }
            set { _Audiomixer = value; }
        }

        public SolidColorBrush SwitcherIndicatorColor
        {
            get { return (SolidColorBrush)GetValue(SwitcherIndicatorColorProperty); }
            set { SetValue(SwitcherIndicatorColorProperty, value); }
        }

        #region Automation Options
        /// <summary>
        /// Options in this list are routed to OnAutomationOptionPropertyChanged instead of the
        /// default and share-folder branches of HandleTcOptionChanged.
        /// </summary>
        private List<MenuOption> AutomationOptionCollection = new List<MenuOption>() { MenuOption.IncapacitateAllHotspotsAutomation, MenuOption.AudioLevelsAutomation, MenuOption.DDRAutomation, MenuOption.OutputOnlyHotspots, MenuOption.TallyAutomation };
        #endregion

        #region Constructors and Initialization
        public LorvolinTopBar()
        {
            // Everything after the design-mode check touches live services, which is why the
            // designer returns right after the XAML is built.
            InitializeComponent();

            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            MachineUrl = "http://" + (Framework.UI.NetUtilities.GetLocalIPAddressString() ?? Framework.UI.NetworkUtilities.GetComputerName());
            if (!ShortcutManager.IsInitialized)
                ShortcutManager.Initialize();

            // Every TcMenuItem under the menu gets the same controller, so all menu items read and
            // write a single option store.
            IxteZo_Menu.FindAllCntrlsOfTypeTAndDoAction((TcMenuItem item) => { item.MenuController = this.MenuController; });
            var sessionHandler = SessionHandler.GetSessionHandler();
            Session_Name.Text = sessionHandler.GetSessionName();
            Session_Tag.Text = sessionHandler.GetSessionTag();
            Grab_Button.Click += OnGrabButtonClicked;
            Grab_Config_popup.Opened += AsiaPopupFix.PopupOpened;

            // Add event listeners
            theTcConfigPanel.TcConfigUpdate += TcC_MiscEvents;
            Loaded += OnLoaded;
            sessionHandler.SaveForExit += OnSaveForExit;

            Shortcuts.GetShortcuts().AttachToShortcut("streaming_toggle", OnStreamToggle);
            // Shortcut handler for the mix output source; its name formats to
            // "mix2_output_source". The value is compared case-insensitively: "program" becomes
            // "output" with the program flag set, "preview" passes through unchanged, and any
            // other value is looked up as a column name.
            Shortcuts.GetShortcuts().AttachToShortcut(string.Format("mix{0}_output_source", 2), (s, e) =>
            {
                string valStr = e.Value as string;
                Column col = null;
                bool isProgram = false;
                if (string.Compare(valStr, "program", true) == 0)
                {
                    valStr = "output";
                    isProgram = true;
                }
                else if (string.Compare(valStr, "preview", true) == 0)
                    valStr = "preview";
                else
                    col = ColumnList.GetColumnList().GetColumnByName(valStr);

                // A matching column supplies its switcher module id; if no column matches, the raw
                // string is passed on unchanged.
                OutputConfigPanel.ConfigVideoOutput(
                    1,
                    col != null ? col.SwitcherModuleId : valStr,
                    null, null, null, null, null, isProgram);

                // Echoes the applied value back to the shortcut system so its stored state matches
                // the output.
                Shortcuts.GetShortcuts().SetState(e.ShortcutName, e.Value);
            });
        }
        
        /// <summary>
        /// Runs only once, because it unsubscribes itself first; handlers that need a loaded tree,
        /// parent controllers or session attributes are set up here rather than in the constructor.
        /// </summary>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;

            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            theTcConfigPanel.LoadTimecode();
            // Begin followed by Pause leaves the flare rotation started but frozen, so
            // OnLogoMouseEnter can Resume it instead of restarting it.
            var flareSb = (Storyboard)FindResource("flarerotate2");
            flareSb.Begin();
            flareSb.Pause();

            // The timecode controllers come from the nearest TCHDLive ancestor; with no such
            // parent the config panel keeps whatever controllers it had.
            TCHDLive tcHdLive = this.FindSpecificParent<TCHDLive>();
            if (tcHdLive != null)
            {
                theTcConfigPanel.ExternalAudioTimeCodeController = tcHdLive.ExternalAudioTimeCodeController;
                theTcConfigPanel.TimecodeController = tcHdLive.TimecodeController;
            }

            // Both automations default to on. A stored attribute only turns one off unless it is
            // exactly "true" (case-sensitive), so "True" would disable it; OnSaveForExit writes
            // lowercase, which keeps the round trip consistent.
            bool enableTallyAutomation = true;
            bool enableAudioAutomation = true;
            SessionHandler sHandler = SessionHandler.GetSessionHandler();
            if (!string.IsNullOrEmpty(sHandler.GetAttribute("TallyAutomationEnabled")))
                enableTallyAutomation = sHandler.GetAttribute("TallyAutomationEnabled").Equals("true");
            if (!string.IsNullOrEmpty(sHandler.GetAttribute("AudioLevelsAutomationEnabled")))
                enableAudioAutomation = sHandler.GetAttribute("AudioLevelsAutomationEnabled").Equals("true");

            MenuController.SetOption(MenuOption.TallyAutomation, enableTallyAutomation);
            MenuController.SetOption(MenuOption.AudioLevelsAutomation, enableAudioAutomation);

            // Cursor clipping is applied late: first at ContextIdle priority, then after a
            // one-shot 1.5 second timer, and only if the option was already set at load time.
            if (MenuController.GetOption(MenuOption.LockMouseToPrimaryMonitor))
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                    {
                        var timer = new System.Windows.Threading.DispatcherTimer(DispatcherPriority.ContextIdle);
                        EventHandler handler = null;

                        // The handler stops the timer and removes itself, so the clip is applied
                        // once; the timer is not reused.
                        handler = (owner, args) =>
                            {
                                timer.Stop();
                                timer.Tick -= handler;
                                MenuController.SetOption(MenuOption.LockMouseToPrimaryMonitor, true);
                                ClipToPrimary(true);
                            };

                        timer.Interval = TimeSpan.FromSeconds(1.5);
                        timer.Tick += handler;
                        timer.Start();
                    }));
            }
        }

        #endregion

        #region Data Binding Helper Methods

        // The following event handler is used by this TopBar itself to determine when the BoostNonNativeClipsDb DependencyProperty's value has changed,
        //      so that the ClipAudioAdjustController can be updated by the Workspace.  All TopBars must support the following method as a means
        //      of connecting to their ClipAudioAdjustControllers.
        //
        // To achieve this data binding, DependencyPropertyDescriptor's FromProperty() static method was used to get the
        //      DependencyPropertyDescriptor for our BoostNonNativeClipsDb property and to attach a value change event 
        //      handler to it.  All TopBars must use such a method to get notifications of changes to their properties so they can
        //      subsequently update their ClipAudioAdjustController.  

        public override void AddValueChangedToBoostNonNative(object sender, EventHandler handler)
        {
            // The sender is the component whose property change is watched. The descriptor keeps
            // the handler until RemoveValueChanged is called with the same sender and handler.
            DependencyPropertyDescriptor.FromProperty(BoostNonNativeClipsDbProperty, typeof(LorvolinTopBar)).AddValueChanged(sender, handler);
        }

        #endregion

        #region API Methods provided by TopBar


        /// <summary>
        /// Part of the API of this TopBar for cursor capture in other classes.
        /// </summary>
        /// <param name="turnOn">True to clip the cursor to the primary display.</param>
        public override void ClipToPrimary(bool turnOn)
        {
            // Turning the clip on confines the cursor to the primary display. Turning it off frees
            // the cursor when no case display is attached; otherwise it confines the cursor to the
            // bounding box of every display that is not a case display.
            Rectangle rect;

            if (turnOn)
            {
                System.Windows.Application.Current.Properties["clip_to_primary"] = true;
                rect = new Rectangle();
                // Refreshes the display list only when the primary display is not reported as
                // attached, so the bounds read next come from current data.
                if (!DisplayManager.PrimaryDisplay.IsAttached)
                    DisplayManager.UpdateDisplays();
                rect = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Bounds;
            }
            else
            {
                var caseDisplays = DisplayManager.AttachedDisplays.Where(display => display.IsCaseDisplay());
                if (caseDisplays.Count() == 0)
                {
                    // An empty rectangle assigned to Cursor.Clip releases any clip, so with no
                    // case displays the cursor moves freely.
                    rect = new Rectangle();
                }
                else
                {
                    var notCaseDisplays = DisplayManager.AttachedDisplays.Where(display => !display.IsCaseDisplay());
                    // Grows the primary screen's bounds to include each non-primary, non-case
                    // display. For example, a primary at 0,0 1920x1080 and a second display at
                    // 1920,0 1280x1024 give left 0, top 0, right 3200, bottom 1080, a 3200x1080
                    // box; gaps between displays that fall inside the box are included.
                    var combinedRect = System.Windows.Forms.Screen.PrimaryScreen.Bounds;

                    foreach (var nonCaseDisplay in notCaseDisplays)
                    {
                        if (!nonCaseDisplay.IsPrimaryDisplay)
                        {
                            var left = nonCaseDisplay.CurrentDisplayMode.Bounds.Left < combinedRect.Left ? nonCaseDisplay.CurrentDisplayMode.Bounds.Left : combinedRect.Left;
                            var right = nonCaseDisplay.CurrentDisplayMode.Bounds.Right > combinedRect.Right ? nonCaseDisplay.CurrentDisplayMode.Bounds.Right : combinedRect.Right;
                            var top = nonCaseDisplay.CurrentDisplayMode.Bounds.Top < combinedRect.Top ? nonCaseDisplay.CurrentDisplayMode.Bounds.Top : combinedRect.Top;
                            var bottom = nonCaseDisplay.CurrentDisplayMode.Bounds.Bottom > combinedRect.Bottom
                                             ? nonCaseDisplay.CurrentDisplayMode.Bounds.Bottom
                                             : combinedRect.Bottom;


                            combinedRect = new Rectangle(left, top, right - left, bottom - top);
                        }
                    }

                    rect = combinedRect;
                }
            }

            System.Windows.Forms.Cursor.Clip = rect;
            // The final clip edges are published in application properties for other code to read,
            // including the all-zero edges of an empty rectangle.
            System.Windows.Application.Current.Properties["cursor_clip_left"] = rect.Left;
            System.Windows.Application.Current.Properties["cursor_clip_right"] = rect.Right;
            System.Windows.Application.Current.Properties["cursor_clip_top"] = rect.Top;
            System.Windows.Application.Current.Properties["cursor_clip_bottom"] = rect.Bottom;
        }

        #endregion



        #region TopBarMenu Click Handlers

        /// <summary>
        /// Toggles the scheduler window between shown and hidden.
        /// </summary>
        private void LaunchMacroScheduler(object sender, RoutedEventArgs e)
        {
            if (SchedulerController.IsVisible)
                SchedulerController.Hide();
            else
                SchedulerController.Show();
        }

        private void ExitToWindows(object sender, RoutedEventArgs e)
        {
            // Closing can throw InvalidOperationException, for example while the window is already
            // closing; it is ignored here and in the other exit handlers.
            try { System.Windows.Application.Current.MainWindow.Close(); }
            catch (InvalidOperationException) { }
        }

        private void ExitToAdmin(object sender, RoutedEventArgs e)
        {
            var tcHdLive = this.FindSpecificParent<TCHDLive>();
            // Registers the admin executable from the current working directory to be launched
            // after the main window closes. This assumes a TCHDLive ancestor exists.
            tcHdLive.SetProcessToLaunchOnExit(Environment.CurrentDirectory + "\\" + "Application.HlcAdmin.exe");

            try { System.Windows.Application.Current.MainWindow.Close(); }
            catch (InvalidOperationException) { }
        }

        private void ExitAndShutdown(object sender, RoutedEventArgs e)
        {
            var tcHdLive = this.FindSpecificParent<TCHDLive>();
            // "/p" tells the Windows shutdown command to power off at once, so closing the main
            // window leads to a machine power-off.
            tcHdLive.SetProcessToLaunchOnExit(Environment.SystemDirectory + "\\" + "shutdown.exe", "shutdown.exe /p");

            try { System.Windows.Application.Current.MainWindow.Close(); }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// The field is only set while OpenDialog is running and is cleared once it returns, so
        /// each later click can build a new dialog. The dialog is owned by the switcher preview
        /// window handle.
        /// </summary>
        private void OnAudiomixerClicked(object sender, RoutedEventArgs e)
        {
            if (_AudioMixerDialog == null)
            {
                _AudioMixerDialog = new AudioMixerDialog(Audiomixer);
                var hlc = this.FindSpecificParent<TCHDLive>();
                IntPtr parent = (IntPtr)hlc.TcModel.DisplaySettings.SwitcherWindows.HwndPreviews;
                DialogModel.OpenDialog(_AudioMixerDialog, System.Windows.Application.Current.MainWindow, ClickAwayMode.DisableClickaway,
                                    modal: false, hwndOwner: parent, fixedPosition: true);
                _AudioMixerDialog = null;
            }
        }

        /// <summary>
        /// Saves both automation flags as lowercase "true"/"false" for OnLoaded to read back,
        /// detaches the config-panel handler and persists timecode settings.
        /// </summary>
        private void OnSaveForExit(object sender, EventArgs e)
        {
            var sHander = SessionHandler.GetSessionHandler();
            sHander.SetAttribute("TallyAutomationEnabled",     MenuController.GetOption(MenuOption.TallyAutomation).ToString().ToLower());
            sHander.SetAttribute("AudioLevelsAutomationEnabled", MenuController.GetOption(MenuOption.AudioLevelsAutomation).ToString().ToLower());
            theTcConfigPanel.TcConfigUpdate -= this.TcC_MiscEvents;
            theTcConfigPanel.SaveTimecode();
        }

        #endregion

        #region TC and Eqiptment Rack Menu Handlers

        /// <summary>
        /// Rebuilds the eject submenu each time the pointer enters it, so the list reflects drives
        /// present at that moment. The source check ignores enters that come from other menu items.
        /// </summary>
        private void EjectMenuMouseEnter(object sender, RoutedEventArgs e)
        {
            MenuItem parentMenu;
            if ((parentMenu = e.Source as MenuItem) == null)
                return;

            if (parentMenu == DriveEject_Menu_XD1) // if this is the Drive_Eject menu then build submenu items
            {
                DriveInfo[] nameList = DriveInfo.GetDrives();
                var driveNumberList = new List<int>();
                
                String drivePath = DirectoryProperties.GetDrive(DirectoryProperties.ShortcutType.Logo);
                // With no logo drive path the method returns before Items.Clear, so the previous
                // submenu contents stay in place.
                if (string.IsNullOrEmpty(drivePath))
                    return;
                drivePath = drivePath.ToLower();

                // The drive holding the logo path is still listed, but its item is disabled so it
                // cannot be ejected.
                driveNumberList.Add(FrameWork.Win32Utilities.Utilities.GetDriveNumber(drivePath[0]));

                parentMenu.Items.Clear();


                // The system drive and the drive the application runs from are never offered;
                // their numbers come from the first character of "SystemDrive" and of the base
                // directory's root, for example 'C' from "C:\".
                String systemDriveDriveLetter = Environment.GetEnvironmentVariable("SystemDrive");
                int systemDriveNumber = FrameWork.Win32Utilities.Utilities.GetDriveNumber(systemDriveDriveLetter[0]);
                String appDriveDriveLetter = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Root.ToString();
                int appDriveNumber = FrameWork.Win32Utilities.Utilities.GetDriveNumber(appDriveDriveLetter[0]);

                foreach (DriveInfo info in nameList)
                {
                    // Network drives and drives that are not ready are skipped; only removable and
                    // fixed drives are considered.
                    var remoteDrive = (info.DriveType == DriveType.Network);
                    if(remoteDrive)
                    {
                        continue;
                    }
                    if (!info.IsReady)
                    {
                        continue;
                    }
                    if ((info.DriveType == DriveType.Removable) ||
                        (info.DriveType == DriveType.Fixed))
                    {
                        var driveNum = FrameWork.Win32Utilities.Utilities.GetDriveNumber(info.Name[0]);
                        if ((driveNum != systemDriveNumber) && (driveNum != appDriveNumber))
                        {
                            // Reading VolumeLabel can throw for some drives; such a drive is left
                            // out of the menu without an error.
                            try
                            {
                                var miEjectSubMenuItem = new MenuItem();
                                miEjectSubMenuItem.Header = info.VolumeLabel + " (" + info.Name + ")";
                                // The tag keeps the root name, for example "E:\", which
                                // OnEjectDriveClick uses to choose the drive.
                                miEjectSubMenuItem.Tag = info.Name;
                                if (driveNumberList.Contains(driveNum))
                                    miEjectSubMenuItem.IsEnabled = false;
                                parentMenu.Items.Add(miEjectSubMenuItem);
                            }
                            catch { }
                        }
                    }
                }

                // When nothing qualified, a placeholder item with a null tag is added, and the
                // click handler ignores it.
                if (parentMenu.Items.Count < 1)
                {
                    var miEjectSubMenuItem = new MenuItem();
                    miEjectSubMenuItem.Header = LocalizedString.GetStringResource("NoDrivesToEject");
                    miEjectSubMenuItem.Tag = null;              
                    parentMenu.Items.Add(miEjectSubMenuItem);
                }
            }
        }

        /// <summary>
        /// Clicks bubble up from submenu items, so e.Source is the clicked item. The parent menu
        /// itself and items with an empty tag, such as the placeholder, do nothing.
        /// </summary>
        private void OnEjectDriveClick(object sender, RoutedEventArgs e)
        {
            MenuItem parentMenu;
            if ((parentMenu = e.Source as MenuItem) == null)
                return;

            if (parentMenu != DriveEject_Menu_XD1)
            {
                string tagvalue = parentMenu.Tag as string;

                if (!string.IsNullOrEmpty(tagvalue))
                    // if the item is not the parent then it must be a submenu item
                {
                    
                    var buildPath = "C:\\";     //shouldn't get here, but there are some possibilities that will need to be resolved.
                    var dirInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                    if (dirInfo != null)
                        buildPath = dirInfo.FullName + "\\";
                    // Looks for RemoveDrive.exe relative to the working directory first, then in
                    // the Utilities and cmd folders under the base directory, then in a
                    // build-output path. The last candidate is used even if it does not exist, in
                    // which case Process.Start throws and the failure message is shown.
                    var cmdString = "RemoveDrive.exe";
                        if (!System.IO.File.Exists(cmdString))
                            cmdString = buildPath + "Utilities\\RemoveDrive.exe";
                        if (!System.IO.File.Exists(cmdString))
                            cmdString = buildPath + "cmd\\RemoveDrive.exe";
                        if (!System.IO.File.Exists(cmdString))
                            cmdString = buildPath + "..\\..\\Common\\Bin\\Debug\\Utilities\\RemoveDrive.exe";
                    // The wait cursor covers the whole eject, because the UI thread blocks in
                    // WaitForExit until the tool finishes; the finally block always restores the
                    // cursor.
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                    ProcessStartInfo processStartInfo = new ProcessStartInfo();
                    processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processStartInfo.RedirectStandardOutput = true;
                    processStartInfo.UseShellExecute = false;
                    processStartInfo.CreateNoWindow = true;
                    // Backslashes are stripped from the tag, so "E:\" is passed as "E:".
                    processStartInfo.Arguments = tagvalue.Replace("\\", "");
                    processStartInfo.FileName = cmdString;
                    processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    Process emptyApp = Process.Start(processStartInfo);
                    if (emptyApp != null && !emptyApp.HasExited) emptyApp.WaitForExit();
                    int exitCode = emptyApp.ExitCode;
                    // Exit code 0 counts as success; any other code, or any exception, shows the
                    // same failure message at high priority.
                    if (exitCode == 0)
                    {
                        NotificationSystem.Instance.AddMessage("Your external device can now be safely removed from the system.",
                                                               PriorityLevel.Medium);
                    }
                    else
                    {
                        NotificationSystem.Instance.AddMessage("Your external device could not be ejected.  Please check that it is not in use.", 
                                                                PriorityLevel.High);
                    }

                    }
                    catch (Exception)
                    {
                        NotificationSystem.Instance.AddMessage("Your external device could not be ejected.  Please check that it is not in use.", 
                                                                PriorityLevel.High);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                }
            }
        }

        #endregion

        #region Help Menu Handlers
        private void About_Popup_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shows a resource warning when sharing is turned on. Only an explicit false result
        /// unchecks the item; a null result leaves it checked.
        /// </summary>
        private void ShareMediaFolder_Checked(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem != null && menuItem.IsChecked)
            {
                var warningModel = new WarningDialogModel("Warning", "Large file transfers consume significant system resources, and may result in dropped frames or other issues if performed during live production.  See the User Guide for more detail.", "OK", Visibility.Visible);
                var warningDialog = (WarningDialogModel)DialogModel.OpenDialog(warningModel, Application.Current.MainWindow);
                var result = warningDialog.DialogResult;
                if (result.HasValue && result == false)
                {
                    menuItem.IsChecked = false;
                }
            }
        }

        #endregion

        #region Automation Option Handling

        /// <summary>
        /// Automation options go to OnAutomationOptionPropertyChanged. Other options act only on
        /// specific ones: the two aux defaults are kept mutually exclusive, and the share option
        /// recreates or removes the media shares.
        /// </summary>
        private void HandleTcOptionChanged(object sender, TcMenuOptionChangedArgs args)
        {
            var menuItem = args.Item;
            if (AutomationOptionCollection.Contains(menuItem.Option))
            {
                OnAutomationOptionPropertyChanged(menuItem);
            }
            else if (menuItem.IsChecked)
            {
                if (menuItem.Option == MenuOption.AuxDefaultPreview)
                {
                    MenuController.SetOption(MenuOption.AuxDefaultProgram, false);
                    OnDefaultOutputChanged(new DefaultOutputChangedEventArgs(DefaultOutputChangedEventArgs.Output.Preview));
                }
                else if (menuItem.Option == MenuOption.AuxDefaultProgram)
                {
                    // Checking one aux default clears the other in the controller, then raises the
                    // static event with the chosen output.
                    MenuController.SetOption(MenuOption.AuxDefaultPreview, false);
                    OnDefaultOutputChanged(new DefaultOutputChangedEventArgs(DefaultOutputChangedEventArgs.Output.Program));
                }
                else if (menuItem.Option == MenuOption.ShareMediaBuffersFolder)
                {
                    // Existing shares are removed before being recreated, so re-checking the
                    // option rebinds each share name to the current directory.
                    ShareUtilities.UnshareShareName(CLIPS_SHARE_NAME);
                    ShareUtilities.UnshareShareName(STILLS_SHARE_NAME);
                    ShareUtilities.UnshareShareName(TITLES_SHARE_NAME);
                    ShareUtilities.UnshareShareName(AUDIO_SHARE_NAME);
                    ShareUtilities.SharePath(DirectoryProperties.GetShareDirectory(DirectoryProperties.ShortcutType.ClipsLink), CLIPS_SHARE_NAME);
                    ShareUtilities.SharePath(DirectoryProperties.GetShareDirectory(DirectoryProperties.ShortcutType.StillStore), STILLS_SHARE_NAME);
                    ShareUtilities.SharePath(DirectoryProperties.GetShareDirectory(DirectoryProperties.ShortcutType.TitlesLink), TITLES_SHARE_NAME);
                    ShareUtilities.SharePath(DirectoryProperties.GetShareDirectory(DirectoryProperties.ShortcutType.AudioStore), AUDIO_SHARE_NAME);
                    
                }
            }
            else
            {
                // Unchecking the share option removes all four media shares and creates none.
                if (menuItem.Option == MenuOption.ShareMediaBuffersFolder)
                {
                    ShareUtilities.UnshareShareName(CLIPS_SHARE_NAME);
                    ShareUtilities.UnshareShareName(STILLS_SHARE_NAME);
                    ShareUtilities.UnshareShareName(TITLES_SHARE_NAME);
                    ShareUtilities.UnshareShareName(AUDIO_SHARE_NAME);
                }
            }
        }

        private void OnDefaultOutputChanged(DefaultOutputChangedEventArgs e)
        {
            if (DefaultOutputChanged != null) DefaultOutputChanged(this, e);
        }

        /// <summary>
        /// The event is static, so subscribers receive default-output changes from any instance of
        /// this bar.
        /// </summary>
        public static event EventHandler<DefaultOutputChangedEventArgs> DefaultOutputChanged;

        public override bool GetOption(MenuOption option)
        {
            return MenuController.GetOption(option);
        }

        /// <summary>
        /// Reads the option's current value from the controller, not from the menu item, and
        /// applies it to the global switches of each automation feature.
        /// </summary>
        private void OnAutomationOptionPropertyChanged(TcMenuItem menuItem)
        {
            var isChecked = MenuController.GetOption(menuItem.Option);

            switch (menuItem.Option)
            {
                // Disabling hotspots also clears output-only mode if it was on, because the two
                // settings are kept from both being active.
                case MenuOption.IncapacitateAllHotspotsAutomation:
                    ColumnList.InputSettings.AreHotSpotsEnabled = !isChecked;
                    if (isChecked && SwitcherEventsServer.OutputOnly)
                        MenuController.SetOption(MenuOption.OutputOnlyHotspots, !isChecked);
                    SwitcherEventsServer.Disable = isChecked;
                    break;
                case MenuOption.OutputOnlyHotspots:
                    // While hotspots are disabled, turning output-only on clears the disable
                    // option, and turning it off sets the disable option again.
                    if (!ColumnList.InputSettings.AreHotSpotsEnabled)
                        MenuController.SetOption(MenuOption.IncapacitateAllHotspotsAutomation, !isChecked);
                    SwitcherEventsServer.OutputOnly = isChecked;
                    break;
                case MenuOption.AudioLevelsAutomation:
                    AudioMixerEventTrigger.SetGloballyEnabled(isChecked);
                    break;
                case MenuOption.DDRAutomation:
                    break;
                case MenuOption.TallyAutomation:
                    InputTallyEventTrigger.SetGloballyEnabled(isChecked);
                    break;
            }
        }
        #endregion

        #region Logo Flare
        /// <summary>
        /// Fades the flare out and freezes the fade-in. After 1.2 seconds it checks on the UI
        /// thread, because the delay continuation runs on a pool thread, and if the flare is fully
        /// faded (opacity under 0.001) it pauses all three storyboards so nothing animates while
        /// invisible.
        /// </summary>
        public virtual void OnLogoMouseLeave(object sender, MouseEventArgs e)
        {
            var flareoffSb = (Storyboard)FindResource("flareoff");
            flareoffSb.Begin();
            var flareonSb = (Storyboard)FindResource("flareon");
            flareonSb.Pause();

            System.Threading.Tasks.Task.Delay(1200).ContinueWith(_ =>
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (flareimage.Opacity < 0.001)
                    {
                        var flareSb = (Storyboard)FindResource("flarerotate2");
                        flareSb.Pause();
                        flareoffSb.Pause();
                        flareonSb.Pause();
                    }
                }));
            });
        }

        /// <summary>
        /// Resumes the rotation that OnLoaded or OnLogoMouseLeave left paused, and starts the
        /// fade-in.
        /// </summary>
        public virtual void OnLogoMouseEnter(object sender, MouseEventArgs e)
        {
            var flareSb = (Storyboard)FindResource("flarerotate2");
            flareSb.Resume();
            var flareonSb = (Storyboard)FindResource("flareon");
            flareonSb.Begin();
        }
        #endregion

        #region DependencyProperty Handling

        public static readonly DependencyProperty MachineUrlProperty = DependencyProperty.Register("MachineUrl", typeof(string), typeof(LorvolinTopBar), new PropertyMetadata(""));
        // This is the DependencyProperty definition for the BoostNonNativeClipsDb DependencyProperty that we use for data binding.
        // The property itself is specified as a double and is defaulted to a value of 0.
        // Using static fields FYI:
        //      http://blogs.msdn.com/b/wpfsdk/archive/2006/10/20/dp_guidelines_readonly_dependency_property_wrapper.aspx
        //      http://blogs.msdn.com/b/wpfsdk/archive/2006/10/06/WPF-Dependency-Properties.aspx 
        //
        public static readonly DependencyProperty BoostNonNativeClipsDbProperty =
            DependencyProperty.Register("BoostNonNativeClipsDb", typeof(double), typeof(LorvolinTopBar), new PropertyMetadata(0.0));

        /// <summary>
        /// Makes sure the shortcut manager is ready before any instance exists; the instance
        /// constructor repeats the check harmlessly.
        /// </summary>
        static LorvolinTopBar()
        {
            if (!ShortcutManager.IsInitialized)
                ShortcutManager.Initialize();
        }

        public static readonly DependencyProperty StreamFramerateProperty = DependencyProperty.Register("StreamFramerate", typeof (double), typeof (LorvolinTopBar), new UIPropertyMetadata(0.0, OnFramerateChanged));
        public static readonly DependencyProperty RecordFramerateProperty = DependencyProperty.Register("RecordFramerate", typeof (double), typeof (LorvolinTopBar), new UIPropertyMetadata(0.0, OnFramerateChanged));

        /// <summary>
        /// The single brush given in the metadata is the default value shared by every instance:
        /// fully opaque, RGB 0, 72, 133.
        /// </summary>
        public static readonly DependencyProperty SwitcherIndicatorColorProperty = DependencyProperty.Register(
            "SwitcherIndicatorColor", typeof (SolidColorBrush), typeof (LorvolinTopBar), new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 0, 72, 133))));

        protected static void OnFramerateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }


        #endregion

        #region GrabP and Record Event Handlers
        /// <summary>
        /// Accepts only int values: 1 means on, anything else means off. Bit 2 of
        /// Streaming_Toggle_State is set when an "on" request arrives while already streaming and
        /// cleared otherwise. For example, state 1 with value 1 while streaming becomes 3, which
        /// publishes 1 and then 3.
        /// </summary>
        private void OnStreamToggle(object sender, ShortcutEventArgs e)
        {
            if (e.Value != null && e.Value.GetType() == typeof(int))
            {
                int value;
                bool isSame, isOnValue;
                isOnValue = (value = (int)e.Value) == 1;
                isSame = isOnValue && this.TheStreamingButton.IsStreaming;
                this.TheStreamingButton.Streaming_Toggle_State |= isSame ? 2 : 0;
                this.TheStreamingButton.Streaming_Toggle_State &= isSame ? ~0 : ~2;
                // Starting stores the result of StartStreaming as the streaming flag; stopping
                // only happens if streaming is currently on, so repeated requests for the same
                // state do nothing.
                if (isOnValue && !this.TheStreamingButton.IsStreaming)
                {
                    this.TheStreamingButton.IsChecked = true;
                    this.TheStreamingButton.IsStreaming = this.TheStreamingButton.StartStreaming();
                }
                if (!isOnValue && this.TheStreamingButton.IsStreaming)
                    this.TheStreamingButton.StopStreaming();
                if (this.TheStreamingButton.Streaming_Toggle_State == 3)
                    Shortcuts.GetShortcuts().SetState("streaming_toggle", 1);
                Shortcuts.GetShortcuts().SetState("streaming_toggle", this.TheStreamingButton.Streaming_Toggle_State);
            }
        }

        /// <summary>
        /// The grab button does not capture directly; it fires the "grab_still" shortcut with an
        /// empty sources value, so the button and the shortcut share one path.
        /// </summary>
        private void OnGrabButtonClicked(object sender, RoutedEventArgs e)
        {
            var args = new ShortcutEventArgs();
            args.SetValue("sources", string.Empty);
            Shortcuts.GetShortcuts().TriggerShortcut("grab_still", args);
        }

        /// <summary>
        /// Both parameters are optional so the method can be called directly or used as an event
        /// handler, and InvokeIfNecessary lets it run from any thread.
        /// </summary>
        private void GrabHappeningHandler(object sender = null, EventArgs e = null)
        {
            NetUtilities.InvokeIfNecessary(() =>
            {
                Grab_Button.IsChecked = true;
                Grab_Button.IsHitTestVisible = false;
            });

            // After 500 ms the button is unchecked, and its hit-testing is bound to the inverse of
            // the config popup's IsOpen, so the button takes clicks only while the popup is
            // closed.
            DeferredAction.Create(() =>
            {
                NetUtilities.InvokeIfNecessary(() =>
                {
                    Grab_Button.IsChecked = false;
                    Grab_Button.SetBinding(IsHitTestVisibleProperty,new Binding("IsOpen")
                        {
                            Source = Grab_Config_popup,
                            Mode = BindingMode.OneWay,
                            Converter = new InvertedBoolConverter()
                        });
                });
            }).Defer(TimeSpan.FromMilliseconds(500));
        }

        #endregion

        #region Timecode
        private void TcC_GearClicked(object sender, RoutedEventArgs e)
        {
            TimecodeConfig_popup.IsOpen = true;
            // Removing the handler before adding it keeps repeated gear clicks from stacking
            // duplicate Closed handlers.
            TimecodeConfig_popup.Closed -= OnTimecodeConfigPopupClosed;
            TimecodeConfig_popup.Closed += OnTimecodeConfigPopupClosed;
            TimeConfig_Gear.IsChecked = true;
        }

        /// <summary>
        /// Returns activation to the main window and keyboard focus to this bar after the popup
        /// closes.
        /// </summary>
        private void OnTimecodeConfigPopupClosed(object sender, EventArgs e)
        {
            System.Windows.Application.Current.MainWindow.Activate();
            Focus();
        }

        /// <summary>
        /// Bit 0 of whatEvent carries a status and the other bits carry the event code. The mask
        /// 254 keeps only bits 1 to 7, so 3 gives code 2 with status true, which closes the popup,
        /// and 258 also gives code 2.
        /// </summary>
        private void TcC_MiscEvents(object sender, TcConfigEventArgs e)
        {
            int flags = e.whatEvent & 254; // start off by removing 1's bit
            bool status = (e.whatEvent & 1) == 1;

            switch (flags)
            {
                case 2:
                    TimecodeConfig_popup.IsOpen = false;
                    break;
                case 4:
                    break;
                default:
                    break;
            }
        }
        private void PopupClosing(object sender, EventArgs e)
        {
            TimeConfig_Gear.IsChecked = false;
        }
        #endregion

        /// <summary>
        /// Opens the machine's own web address built in the constructor, using the system's default
        /// handler.
        /// </summary>
        protected void ShowWebTools(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(MachineUrl);
        }

        /// <summary>
        /// Opens fixed external web pages with the system's default handler.
        /// </summary>
        protected void VisitZennoNiaStore(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://store.vendor.example");
        }

        protected void VisitSupport(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://help.vendor.example/help");
        }

        // A hack to allow owned gui to block owner via a different hwnd...
        private void SetWindowOwner(IntPtr handle, Window window)
        {
            // A zero handle leaves the window unchanged; otherwise the handle is written through
            // reflection into Window's non-public owner-handle field.
            if (handle != IntPtr.Zero)
            {
                typeof(Window).InvokeMember("_ownerHandle",
                    System.Reflection.BindingFlags.SetField | System.
                    Reflection.BindingFlags.Instance | System.
                    Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Public, null, window,
                    new object[] { handle });

                var o = window.Owner;
            }
        }

        /// <summary>
        /// Non-null only while OnAudiomixerClicked is opening the dialog; see that method.
        /// </summary>
        private Components.UI.AudioMixer.AudioMixerDialog _AudioMixerDialog = null;
    }
}
