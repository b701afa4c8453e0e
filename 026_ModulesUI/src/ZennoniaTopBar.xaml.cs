/*
 * Builds the main window's top bar: its menus, record, streaming, grab and publishing buttons, the
 * timecode popup, and the animated logo that reflects macro activity. The constructor wires
 * feature-gated menus, bindings and session events. The one-shot Loaded handler builds the
 * publishing and import windows, restores the automation options saved by the save-for-exit
 * handler, and can clip the cursor to the primary monitor. Menu option changes all reach
 * HandleTcOptionChanged, which either hands automation options to
 * OnAutomationOptionPropertyChanged or applies the option directly: media shares, cursor clipping,
 * autoplay flags, or the mutually exclusive boost levels. The publish gear rebuilds its preset
 * menu from the account manager on every click.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.DDR;
using Components.UI.IsoMonitors;
using Components.UI.Macros;
using Components.UI.Publishing;
using Components.UI.Publishing.Data;
using Components.UI.Record;
using Components.UI.Record.Models;
using Components.UI.RemoteStreaming;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher;
using Rectangle = System.Drawing.Rectangle;
using Components.UI.WindowedControls;
using FrameWork.Win32Utilities;
using TcpMessaging;
using HookableNetTypes;
using Framework.UI;
using Framework.UI.Graphics;
using Framework.UI.Localization;
using Framework.UI.Video;
using Framework.UI.Video.Events;
using FrameWork.Versions.CLR;
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Framework.Publishing.Utilities;
using Framework.UI.Utilities;
using Screen = System.Windows.Forms.Screen;
using Linq = System.Linq;
#endregion Using Directives


namespace Modules.UI
{
	// The namespace Utilities (020's Utilities.VideoEffect) would hide 002's class.
	using Utilities = FrameWork.Win32Utilities.Utilities;
	public partial class ZennoniaTopBar : TopBar
	{
		/// <summary>
		/// Share names used both to publish the media folders and to remove them. Share and unshare
		/// calls must use the same six names so that turning sharing off removes exactly what
		/// turning it on created.
		/// </summary>
		public const string FRAME_BUFFER_SHARE_NAME    = "Frame Buffer";
		public const string CLIPS_SHARE_NAME           = "Clips";
		public const string TITLES_SHARE_NAME          = "Titles";
		public const string STILLS_SHARE_NAME          = "Stills";
		public const string AUDIO_SHARE_NAME           = "Audio";
		public const string DATALINK_SHARE_NAME        = "DataLink Watch";

		private const string m_TimecodeResponse = "UI|timecode:response";
		private const string m_TimecodeCommand = "timecode:command";

		/// <summary>
		/// Looks the controller up in the resources on every access. It yields null if the resource
		/// is missing or is not a TcMenuController, so callers that run before InitializeComponent
		/// would fail.
		/// </summary>
		public override TcMenuController MenuController
		{
			get
			{
				return FindResource("TheMenuController") as TcMenuController;
			}
		}

		public override RecordConfiguration RecordConfig
		{
			get
			{
				return TheRecordConfig;
			}
		}

		public override System.Windows.Controls.MenuItem WorkspacesMenu
		{
			get
			{
				return TheWorkspacesMenu;
			}
		}

		public override OnyxToggleButton RecordButton
		{
			get
			{
				return TheRecordButton;
			}
		}

		public override StreamingButton StreamingButton
		{
			get
			{
				return TheStreamingButton;
			}
		}

		public double StreamFramerate
		{
			get
			{
				return (double)GetValue(StreamFramerateProperty);
			}
			set
			{
				SetValue(StreamFramerateProperty, value);
			}
		}

		/// <summary>
		/// Stream and record framerates share a change callback whose body is empty, so a change
		/// has no side effect here beyond the stored value.
		/// </summary>
		public static readonly DependencyProperty StreamFramerateProperty =
			DependencyProperty.Register("StreamFramerate", typeof(double), typeof(ZennoniaTopBar), new UIPropertyMetadata(0.0, OnFramerateChanged));

		public double RecordFramerate
		{
			get
			{
				return (double)GetValue(RecordFramerateProperty);
			}
			set
			{
				SetValue(RecordFramerateProperty, value);
			}
		}

		/// <summary>
		/// The constructor binds this property to TheRecordConfig's Framerate, so it follows the
		/// record configuration rather than being set directly.
		/// </summary>
		public static readonly DependencyProperty RecordFramerateProperty =
			DependencyProperty.Register("RecordFramerate", typeof(double), typeof(ZennoniaTopBar), new UIPropertyMetadata(0.0, OnFramerateChanged));

		public string MachineUrl
		{
			get
			{
				return (string)GetValue(MachineUrlProperty);
			}
			set
			{
				SetValue(MachineUrlProperty, value);
			}
		}

		public static readonly DependencyProperty MachineUrlProperty =
			DependencyProperty.Register("MachineUrl", typeof(string), typeof(ZennoniaTopBar),
			new PropertyMetadata(""));


		/// <summary>
		/// Backing property for the non-native clip boost in dB. HandleTcOptionChanged sets it to
		/// 0, 6, 10 or 20 when the matching boost menu item is checked.
		/// </summary>
		public static readonly DependencyProperty BoostNonNativeClipsDbProperty =
			  DependencyProperty.Register("BoostNonNativeClipsDb", typeof(double), typeof(ZennoniaTopBar),
			  new PropertyMetadata(0.0));

		public override double BoostNonNativeClipsDb
		{
			get
			{
				return (double)GetValue(BoostNonNativeClipsDbProperty);
			}
			set
			{
				SetValue(BoostNonNativeClipsDbProperty, value);
			}

		}

		/// <summary>
		/// The setter dereferences the new value, so it must not be null. It copies the current
		/// autoplay menu options onto the new object so the two agree from the start; later toggles
		/// are applied in HandleTcOptionChanged.
		/// </summary>
		public override ProcessAutoPlay ProcAutoPlay
		{
			get
			{
				return _procAutoPlay;
			}
			set
			{
				_procAutoPlay = value;
				// The menu option is phrased positively (enable output) while the property is a
				// disable flag, hence the negation: option checked gives DisableDDREndOfPlaylist
				// false.
				_procAutoPlay.DisableDDREndOfPlaylist = !MenuController.GetOption(MenuOption.EnableMeAutoplayOut);
				_procAutoPlay.ExtendPlay = MenuController.GetOption(MenuOption.ExtendPlay);
			}
		}

		public override SwitcherEventsServer SwitEventServer
		{
			get
			{
				return _switEventServer;
			}
			set
			{
				_switEventServer = value;
				// OutputOnly is static on SwitcherEventsServer, so assigning a server re-applies
				// the current output-only hotspot option for every instance.
				SwitcherEventsServer.OutputOnly = MenuController.GetOption(MenuOption.OutputOnlyHotspots);
			}
		}

		public override Components.UI.AudioMixer.IAudioMixer Audiomixer
		{
			get
			{
				return _Audiomixer;
			}
			set
			{
				_Audiomixer = value;
			}
		}
		private Components.UI.AudioMixer.IAudioMixer _Audiomixer;

		public SolidColorBrush SwitcherIndicatorColor
		{
			get
			{
				return (SolidColorBrush)GetValue(SwitcherIndicatorColorProperty);
			}
			set
			{
				SetValue(SwitcherIndicatorColorProperty, value);
			}
		}

		public static readonly DependencyProperty SwitcherIndicatorColorProperty =
			DependencyProperty.Register("SwitcherIndicatorColor", typeof(SolidColorBrush), typeof(ZennoniaTopBar),
			new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0, 72, 0x85))));

		IFileNotificationService FileNotificationService;
		/// <summary>
		/// Locations already posted to the notification system; OnRecentFilesChanged skips any path
		/// found here, so each path is announced at most once.
		/// </summary>
		private HashSet<string> RecentlyChangedFiles;

		private ProcessAutoPlay _procAutoPlay = null;
		private SwitcherEventsServer _switEventServer = null;
		/// <summary>
		/// Options in this list bypass the general checked and unchecked handling and are routed to
		/// OnAutomationOptionPropertyChanged instead.
		/// </summary>
		private List<MenuOption> AutomationOptionCollection = 
			new List<MenuOption>() { MenuOption.IncapacitateAllHotspotsAutomation, MenuOption.AudioLevelsAutomation, MenuOption.DDRAutomation,
				MenuOption.OutputOnlyHotspots, MenuOption.TallyAutomation};

		/// <summary>
		/// Found lazily inside the macros menu template the first time macro state changes, then
		/// cached.
		/// </summary>
		OnyxIndicatorButton Macro_Toggle;

		private Components.UI.Publishing.PublishBinWindow m_PublishingWindow;
		private Modules.UI.Importing.Controls.ImportBinWindow m_ImportBin;
		/// <summary>
		/// Set once the import or publish window has been given the switcher's native window as
		/// owner, so the reflection call in SetWindowOwner is not repeated on every open.
		/// </summary>
		private Boolean _InputWinSet = false;
		private Boolean _PublishWinSet = false;

		/// <summary>
		/// The static constructor and the instance constructor both guard on IsInitialized, so
		/// whichever runs first initializes the shortcut manager and the other does nothing.
		/// </summary>
		static ZennoniaTopBar()
		{
			if (!ShortcutManager.IsInitialized)
				ShortcutManager.Initialize();
		}

		public ZennoniaTopBar()
		{
			this.InitializeComponent();

			// In the designer only the XAML is loaded; none of the runtime services touched below
			// are needed there.
			if (DesignerProperties.GetIsInDesignMode(this))
				return;

			MachineUrl = "http://" + NetUtilities.GetLocalIPAddressString() ?? NetworkUtilities.GetComputerName();

			//Shortcut manager needs to be initialized after the translations have been loaded
			if (!ShortcutManager.IsInitialized)
				ShortcutManager.Initialize();

			// A feature setting that is anything other than the exact string "true" hides the
			// scheduling menu item, and the listening event is subscribed only when the feature is
			// on.
			if (!Access.Setting("/features/macros_automation").Equals("true"))
			{
				mi_SchduleMacros.Visibility = Visibility.Collapsed;
			}
			else
			{
				SchedulerController.IsListeningChanged += OnAutomationListeningChanged;
			}

			// Without the macros feature, the macros menu is hidden and a plain keyboard shortcut
			// configuration item is shown in its place, opening the same configuration editor.
			if (!Access.Setting("/features/enable_macros").Equals("true"))
			{
				MacrosMenu.Visibility = Visibility.Collapsed;
				Configure_Keyboard_Shortcuts.Visibility = Visibility.Visible;
				Configure_Keyboard_Shortcuts.Click += LaunchMacroConfiguration;
			}
			

			Binding binding = new Binding("Framerate");
			binding.Source = TheRecordConfig;
			SetBinding(RecordFramerateProperty, binding);

			// Every TcMenuItem in the menu tree gets this bar's controller, so checking an item
			// goes through the shared option store read by GetOption.
			ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<TcMenuItem>(
				IxteZo_Menu,
				(TcMenuItem item) => { item.MenuController = this.MenuController; });

			SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
			Session_Name.Text = sessionHandler.GetSessionName();
			Session_Tag.Text = sessionHandler.GetSessionTag();

			// Macro recording and playback state changes drive the macro indicator and the dark
			// logo animation through OnMacrosStateChanged.
			ConfigurationManager.IsPlayingChanged += OnMacrosStateChanged;
			ConfigurationManager.IsRecordingChanged += OnMacrosStateChanged;

			Grab_Button.Click += OnGrabButtonClicked;

			// Both settings popups get the same Opened handler from the shared controls library.
			Grab_Config_popup.Opened += Components.UI.Controls.AsiaPopupFix.PopupOpened;
			Record_Config_popup.Opened += Components.UI.Controls.AsiaPopupFix.PopupOpened;

			// check that one is checked
			if (!BoostNonNativeMenu.Items.OfType<TcMenuItem>().Any(item => item.IsChecked))
				BoostNonNative0.IsChecked = true;

			this.theTcConfigPanel.TcConfigUpdate += TcC_MiscEvents;
			this.Loaded += OnLoaded;
			sessionHandler.SaveForExit += OnSaveForExit;

			// Ties the streaming_toggle shortcut to OnStreamToggle, so both keyboard and external
			// triggers reach the streaming button through the same path.
			Shortcuts.GetShortcuts().AttachToShortcut("streaming_toggle", OnStreamToggle);

			// Each flag is true when a column of that name exists in the switcher's column list,
			// so notifications know which DDR and graphics channels are present.
			NotificationSystem.Instance.NotificationSystemConfig = 
				new NotificationSystemConfig(Components.UI.Switcher.Switcher.TheColumnList.GetColumnByName("ddr1") != null,
					Components.UI.Switcher.Switcher.TheColumnList.GetColumnByName("ddr2") != null,
					Components.UI.Switcher.Switcher.TheColumnList.GetColumnByName("ddr3") != null,
					Components.UI.Switcher.Switcher.TheColumnList.GetColumnByName("ddr4") != null,
					Components.UI.Switcher.Switcher.TheColumnList.GetColumnByName("gfx1") != null,
					Components.UI.Switcher.Switcher.TheColumnList.GetColumnByName("gfx2") != null,
					Components.UI.Switcher.Switcher.TheColumnList.GetColumnByName("gfx3") != null,
					Components.UI.Switcher.Switcher.TheColumnList.GetColumnByName("gfx4") != null);
		}

		public void OnAutomationListeningChanged(object sender, EventArgs e)
		{
		}

		public void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Loaded can fire again when the control is re-added to the visual tree; removing the
			// handler first makes everything below run once.
			this.Loaded -= OnLoaded;
			if (DesignerProperties.GetIsInDesignMode(this))
				return;

			// Builds the publishing and import windows. It needs the primary display mode and the
			// main window, which is why it runs here rather than in the constructor.
			InitializePublishing();

			theTcConfigPanel.LoadTimecode();

			var menuItemStyle = (ControlTemplate)MacrosMenu.FindResource("MenuItemControlTemplate_Macro");

			// The rotation storyboards are begun and paused straight away so that the later Resume
			// and Pause calls in the logo handlers act on a running clock.
			Storyboard sb = this.FindResource("flarerotate2") as Storyboard;
			sb.Begin();
			sb.Pause();

			Storyboard sb2 = this.FindResource("darkflarerotate2") as Storyboard;
			sb2.Begin();
			sb2.Pause();

			// The timecode panel gets its controllers from the enclosing TCHDLive. When no such
			// parent exists, the panel keeps whatever controllers it already had.
			TCHDLive tCHDLive = ControlsHelper.FindSpecificParent<TCHDLive>(this);
			if (tCHDLive != null)
			{
				theTcConfigPanel.ExternalAudioTimeCodeController =
					tCHDLive.ExternalAudioTimeCodeController;

				theTcConfigPanel.TimecodeController = tCHDLive.TimecodeController;
			}

			// Both options default to enabled and only an explicit saved attribute overrides them;
			// any stored value other than "true" disables the option. OnSaveForExit writes these
			// attributes in lower case, which matches this comparison.
			bool sessionTallyAutomationEnabled = true;
			bool sessionAudioLevelsAutomationEnabled = true;
			var sessionConfig = SessionHandler.GetSessionHandler();
			if (!string.IsNullOrEmpty(sessionConfig.GetAttribute("TallyAutomationEnabled")))
				sessionTallyAutomationEnabled = sessionConfig.GetAttribute("TallyAutomationEnabled").Equals("true");
			if (!string.IsNullOrEmpty(sessionConfig.GetAttribute("AudioLevelsAutomationEnabled")))
				sessionAudioLevelsAutomationEnabled = sessionConfig.GetAttribute("AudioLevelsAutomationEnabled").Equals("true");

			MenuController.SetOption(MenuOption.TallyAutomation, sessionTallyAutomationEnabled);
			MenuController.SetOption(MenuOption.AudioLevelsAutomation, sessionAudioLevelsAutomationEnabled);


			// The clip is applied after the dispatcher becomes context idle and then after a
			// further one-shot 1.5 second timer, so it runs once the display layout has settled.
			if (MenuController.GetOption(MenuOption.LockMouseToPrimaryMonitor))
			{
				// IxteZo 8200 bug DB-254: changing monitor count clears clip
				this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
				{
					// The handler is declared first so the lambda can remove itself from the
					// timer's Tick, leaving the timer with no handler after the single run.
					EventHandler handler = null;
					DispatcherTimer timer = new DispatcherTimer(DispatcherPriority.ContextIdle);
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

			// The record popup's content loads only when its gear opens it; its Loaded handler (run once) makes the
			// recorders now, so Record pressed first finds them.
			TheRecordConfig.RaiseEvent(new RoutedEventArgs(LoadedEvent));
		}

		/// <summary>
		/// Opens the import bin, creating it centred on the primary display if needed, and ties it
		/// to the switcher's native window when a TCHDLive parent provides one.
		/// </summary>
		private void OnImportMediaButtonClicked(object sender, RoutedEventArgs e)
		{
			TCHDLive parent = ControlsHelper.FindSpecificParent<TCHDLive>(this);
			IntPtr switcherHandle = IntPtr.Zero;
			if (parent != null)
			  switcherHandle = parent.GetSwitcherHandle();
			if (m_ImportBin == null)
			{
				int top = Framework.UI.Graphics.DisplayManager.PrimaryDisplay.CurrentDisplayMode.Top;
				int left = Framework.UI.Graphics.DisplayManager.PrimaryDisplay.CurrentDisplayMode.Left;
				// Fixed size: 50 × 15.92 truncates to 796 and 50 × 7.92 to 396. On a 1920×1080
				// display at the origin, left becomes 960 − 398 = 562 and top becomes 540 − 198 =
				// 342.
				int width = (int)(50 * 15.92);
				int height = (int)(50 * 7.92);
				float num = (float)top;
				float i = (float)left;
				num += Framework.UI.Graphics.DisplayManager.PrimaryDisplay.CurrentDisplayMode.Height / 2f;
				i += Framework.UI.Graphics.DisplayManager.PrimaryDisplay.CurrentDisplayMode.Width / 2f;
				num -= (float)(height / 2f);
				i -= (float)(width / 2f);
				Point point = new Point((double)i, (double)num);
				m_ImportBin = new Importing.Controls.ImportBinWindow()
				{
					Left = point.X,
					Top = point.Y,
					Width = width,
					Height = height,
					AllowsTransparency = false,
				};
				if (switcherHandle != IntPtr.Zero)
				{
					SetWindowOwner(switcherHandle, m_ImportBin);
					
				}
				m_ImportBin.Show();
			}
			// The owner is set once per session of this bar. On this path the handle may be zero,
			// and SetWindowOwner does nothing with a zero handle.
			if (!_InputWinSet)
			{
				SetWindowOwner(switcherHandle, m_ImportBin);
				_InputWinSet = true;
			}
			// The window is reused rather than recreated, so a bin that was hidden is simply made
			// visible again.
			if (m_ImportBin.Visibility == System.Windows.Visibility.Collapsed)
				m_ImportBin.Visibility = System.Windows.Visibility.Visible;
		}

		/// <summary>
		/// Lets other components observe boost changes on a given object through the dependency
		/// property descriptor instead of a CLR event.
		/// </summary>
		public override void AddValueChangedToBoostNonNative(object sender, EventHandler handler)
		{
			DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(ZennoniaTopBar.BoostNonNativeClipsDbProperty, typeof(ZennoniaTopBar));
			dpd.AddValueChanged(sender, handler);
		}

		/// <summary>
		/// With turnOn, the cursor is confined to the primary display's bounds, refreshing the
		/// display list first if the primary is not attached. Otherwise, when any case display is
		/// attached, the clip is the union of the primary screen with every attached non-case,
		/// non-primary display; with no case display it is an empty rectangle, which lifts the
		/// clip. The final bounds are also stored in application properties for other code to read.
		/// </summary>
		public override void ClipToPrimary(bool turnOn)
		{

			System.Drawing.Rectangle rc;//This is required for the cursor clip
			if (turnOn)
			{
				Application.Current.Properties["clip_to_primary"] = true;

				Rectangle primaryDisplay = default(Rectangle);
				if (!DisplayManager.PrimaryDisplay.IsAttached)
					DisplayManager.UpdateDisplays();
				primaryDisplay = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Bounds;
				rc = primaryDisplay;
			}
			else
			{
				IEnumerable<Display> displayCollection =
					DisplayManager.AttachedDisplays.Where<Display>(display => display.IsCaseDisplay());

				if (displayCollection.Count() == 0)
				{
					rc = new Rectangle();
				}
				else
				{
					IEnumerable<Display> nonCaseDisplays =
						DisplayManager.AttachedDisplays.Where<Display>(display => !display.IsCaseDisplay());
					Rectangle caseBounds = Screen.PrimaryScreen.Bounds;

					foreach (var display in nonCaseDisplays)
					{
						if (!display.IsPrimaryDisplay)
						{
							// Grows the box to enclose the display. Example: primary at 0,0
							// 1920×1080 and another at 1920,0 1280×1024 give left 0, right 3200,
							// top 0, bottom 1080, so the box is 3200×1080 at the origin.
							int left = (display.CurrentDisplayMode.Bounds.Left < caseBounds.Left ?
								display.CurrentDisplayMode.Bounds.Left : caseBounds.Left);
							int right = (display.CurrentDisplayMode.Bounds.Right > caseBounds.Right ?
								display.CurrentDisplayMode.Bounds.Right : caseBounds.Right);
							int top = (display.CurrentDisplayMode.Bounds.Top < caseBounds.Top ?
								display.CurrentDisplayMode.Bounds.Top : caseBounds.Top);
							int bottom = (display.CurrentDisplayMode.Bounds.Bottom > caseBounds.Bottom ?
								display.CurrentDisplayMode.Bounds.Bottom : caseBounds.Bottom);

							caseBounds = new Rectangle(left, top, right - left, bottom - top);
						}
					}
					rc = caseBounds;
				}
			}
			System.Windows.Forms.Cursor.Clip = rc;
			Application.Current.Properties["cursor_clip_left"] = rc.Left;
			Application.Current.Properties["cursor_clip_right"] = rc.Right;
			Application.Current.Properties["cursor_clip_top"] = rc.Top;
			Application.Current.Properties["cursor_clip_bottom"] = rc.Bottom;
		}

		/// <summary>
		/// Toggles the scheduler's visibility on each click.
		/// </summary>
		private void LaunchMacroScheduler(object sender, RoutedEventArgs e)
		{
			if (SchedulerController.IsVisible)
				SchedulerController.Hide();
			else
				SchedulerController.Show();
		}

		private void LaunchMacroConfiguration(object sender, RoutedEventArgs e)
		{
			// When the TCHDLive parent reports that it did not create the configuration editor,
			// the macro configuration window is shown directly instead.
			TCHDLive parent = ControlsHelper.FindSpecificParent<TCHDLive>(this);
			if (!parent.CreateMacroConfigurationEditor())
				ConfigurationManager.SetVisibility(Visibility.Visible);
		}

		private void IxteZo_Close(object sender, RoutedEventArgs e)
		{
			try
			{
				System.Windows.Application.Current.MainWindow.Close();
			}
			catch (InvalidOperationException)
			{ } // is happenig from calls made from TCHD WndProc
		}

		/// <summary>
		/// Stores the two automation options as lower-case "true" or "false" so that OnLoaded's
		/// comparison can restore them next session. It then detaches the timecode handler and
		/// saves the timecode settings.
		/// </summary>
		void OnSaveForExit(object sender, EventArgs e)
		{
			var sessionConfig = SessionHandler.GetSessionHandler();
			sessionConfig.SetAttribute("TallyAutomationEnabled", MenuController.GetOption(MenuOption.TallyAutomation).ToString().ToLower(), false);
			sessionConfig.SetAttribute("AudioLevelsAutomationEnabled", MenuController.GetOption(MenuOption.AudioLevelsAutomation).ToString().ToLower(), false);
			this.theTcConfigPanel.TcConfigUpdate -= TcC_MiscEvents;
			this.theTcConfigPanel.SaveTimecode();
		}

		/// <summary>
		/// Rebuilds the eject submenu each time the pointer enters it, so the list reflects the
		/// drives present at that moment.
		/// </summary>
		private void EjectMenuMouseEnter(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = e.Source as MenuItem;
			if (menuItem == null)
				return;

			if (menuItem == this.DriveEject_Menu_XD1)
			{
				List<int> drivesToExclude = new List<int>();
				DriveInfo[] allDrives = DriveInfo.GetDrives();
				
				// The drive holding the XD video files stays in the list but disabled, so it can
				// be seen and not ejected.
				string xdDrive = DirectoryProperties.GetDrive(DirectoryProperties.ShortcutType.ShortcutXDVideoFiles).ToLower();


				// Returning here leaves the submenu as it was built on the last visit, because the
				// clear below is not reached.
				if (string.IsNullOrEmpty(xdDrive))
				{
					return;
				}

				drivesToExclude.Add(Utilities.GetDriveNumber(xdDrive[0]));

				menuItem.Items.Clear();


				//Find the System Drive 
				string systemDriveRoot = Environment.GetEnvironmentVariable("SystemDrive");
				// System and install drives are compared by drive number, built from the first
				// character of each root, and are omitted from the list entirely.
				int systemDriveNumber = Utilities.GetDriveNumber(systemDriveRoot[0]);

				//Find the install drive
				string installDriveRoot = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Root.ToString();
				int installDriveNumber = Utilities.GetDriveNumber(installDriveRoot[0]);

				//Get all the removeable drives
				foreach (DriveInfo drive in allDrives)
				{
					bool networkDrive = (drive.DriveType == DriveType.Network);
					if (networkDrive)
						continue;

					// Just skip any not ready.
					if (!drive.IsReady)
						continue;

					if (drive.DriveType == DriveType.Removable ||
						 drive.DriveType == DriveType.Fixed)
					{
						//Exclude System drive and Install Drive
						int currentDriveNumber = Utilities.GetDriveNumber(drive.Name[0]);
						if (currentDriveNumber != systemDriveNumber && currentDriveNumber != installDriveNumber)
						{
							// Reading VolumeLabel can throw on some drives; the empty catch drops
							// only that drive and keeps building the list.
							try
							{
								MenuItem item = new MenuItem();
								item.Header = drive.VolumeLabel + " (" + drive.Name + ")";
								item.Tag = drive.Name;

								//FL-934 - The files regarding the media buffer are on the XDrive ext.  Don't allow ejecting it.
								if (drivesToExclude.Contains(currentDriveNumber))
								{
									item.IsEnabled = false;
								}

								menuItem.Items.Add(item);
							}
							catch
							{ }
						}
					}
				}

				//If no drives are on the list, add an item to note that.
				if (menuItem.Items.Count < 1)
				{
					MenuItem item = new MenuItem();
					item.Header = LocalizedString.GetStringResource("NoDrivesToEject");
					item.Tag = null;

					menuItem.Items.Add(item);
				}
			}
		}

		

		/// <summary>
		/// Runs the external RemoveDrive tool for the clicked drive and waits for it, then reports
		/// the result through the notification system. A click on the parent menu itself is
		/// ignored.
		/// </summary>
		private void OnEjectDriveClick(object sender, RoutedEventArgs e)
		{
			//Load the RemoveDrive Process
			MenuItem menuItem = e.Source as MenuItem;

			if (menuItem == null)
				return;

			if (menuItem != this.DriveEject_Menu_XD1)
			{
				string path = menuItem.Tag as string;
				if (!String.IsNullOrEmpty(path))
				{
					//Try to find the executable using current location and others
					string folder = @"C:\";
					DirectoryInfo dirInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
					if (dirInfo != null)
					{
						folder = dirInfo.FullName + "\\";
					}
					string pathClean = "RemoveDrive.exe";

					// Lookup order: working directory, Utilities, cmd, then a development build
					// path. If none exists the last path is still used, Process.Start fails and the
					// eject is reported as failed.
					if (!File.Exists(pathClean))
						pathClean = folder + @"Utilities\RemoveDrive.exe";
					if (!File.Exists(pathClean))
						pathClean = folder + @"cmd\RemoveDrive.exe";
					if (!File.Exists(pathClean))
						pathClean = folder + @"..\..\Common\Bin\Debug\Utilities\RemoveDrive.exe";

					//Set the Mouse
					Mouse.OverrideCursor = Cursors.Wait;

					// The tool receives the drive root without backslashes: a Tag of "E:\" becomes
					// the argument "E:". WindowStyle is assigned twice and the later Normal value
					// is the one used.
					ProcessStartInfo info = new ProcessStartInfo();
					info.WindowStyle = ProcessWindowStyle.Hidden;
					info.RedirectStandardOutput = true;
					info.UseShellExecute = false;
					info.CreateNoWindow = true;
					info.Arguments = path.Replace(@"\", "");
					info.FileName = pathClean;
					info.WindowStyle = ProcessWindowStyle.Normal;

					// WaitForExit blocks the UI thread until the tool finishes, which is why the
					// wait cursor is set above and cleared only after the message is posted.
					Process proc = null;
					try
					{
						proc = Process.Start(info);
					}
					catch (Win32Exception) { }
					if ((proc != null) && (!proc.HasExited))
						proc.WaitForExit();

					// ExitCode 0 is treated as success; any other code, or a tool that did not
					// start, reports the device is still in use.
					int exitCode = proc != null ? proc.ExitCode : -1;
					if (exitCode == 0)
					{
						Components.UI.Config.NotificationSystem.Instance.AddMessage("Your external device can now be safely removed from the system.", Components.UI.Config.PriorityLevel.High);
					}
					else
					{
						Components.UI.Config.NotificationSystem.Instance.AddMessage("Your external device could not be ejected.  Please check that it is not in use.", Components.UI.Config.PriorityLevel.VeryHigh);
					}

					Mouse.OverrideCursor = null;
				}
			}
		}



		private void About_Popup_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Shows the resource warning when sharing is checked; if the dialog comes back with
		/// DialogResult false, the option is turned back off and all six shares are removed.
		/// </summary>
		private void ShareMediaFolder_Checked(object sender, RoutedEventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item != null && item.IsChecked == true)
			{
				WarningDialogModel model = new WarningDialogModel("Warning", "Large file transfers consume significant system " +
					"resources, and may result in dropped frames or other issues if performed during live production.  See the User Guide for more detail.", "OK", Visibility.Visible);
				WarningDialogModel returnValue = (WarningDialogModel)DialogModel.OpenDialog(model, Application.Current.MainWindow);
				if (returnValue.DialogResult == false)
				{
					MenuController.SetOption(MenuOption.ShareMediaBuffersFolder, false);

					//FL-844 All the base share paths are now shared and can be accessed by any computer, as long as they know the host machine name and have proper credentials
					ShareUtilities.UnshareShareName(FRAME_BUFFER_SHARE_NAME);
					ShareUtilities.UnshareShareName(CLIPS_SHARE_NAME);
					ShareUtilities.UnshareShareName(STILLS_SHARE_NAME);
					ShareUtilities.UnshareShareName(TITLES_SHARE_NAME);
					ShareUtilities.UnshareShareName(AUDIO_SHARE_NAME);
					ShareUtilities.UnshareShareName(DATALINK_SHARE_NAME);
				}
			}
		}

		/// <summary>
		/// Central handler for menu option changes. Automation options are sent to
		/// OnAutomationOptionPropertyChanged; all other options branch on the item's new checked
		/// state.
		/// </summary>
		private void HandleTcOptionChanged(object sender, TcMenuOptionChangedArgs args)
		{
			TcMenuItem item = args.Item;



			if (AutomationOptionCollection.Contains(item.Option))
			{
				OnAutomationOptionPropertyChanged(item);
			}
			else
			{

				//When a flag is enabled or disabled
				if (item.IsChecked)
				{
					if (item.Option == MenuOption.ShareMediaBuffersFolder)
					{
						//Ensure I remove any that may have just been a different name
						//FL-844 All the base share paths are now shared and can be accessed by any computer, as long as they know the host machine name and have proper credentials
						
						ShareUtilities.UnshareShareName(FRAME_BUFFER_SHARE_NAME);
						ShareUtilities.UnshareShareName(CLIPS_SHARE_NAME);
						ShareUtilities.UnshareShareName(STILLS_SHARE_NAME);
						ShareUtilities.UnshareShareName(TITLES_SHARE_NAME);
						ShareUtilities.UnshareShareName(AUDIO_SHARE_NAME);
						ShareUtilities.UnshareShareName(DATALINK_SHARE_NAME);
						

						// Frame buffer and data link use GetDirectory while clips, stills, titles
						// and audio use GetShareDirectory.
						ShareUtilities.SharePath(
							DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.ShortcutFrameBuffer),
							FRAME_BUFFER_SHARE_NAME);
						ShareUtilities.SharePath(
							DirectoryProperties.GetShareDirectory(
								DirectoryProperties.ShortcutType.ShortcutClips),
								CLIPS_SHARE_NAME);
						ShareUtilities.SharePath(
							DirectoryProperties.GetShareDirectory(
								DirectoryProperties.ShortcutType.ShortcutStills), STILLS_SHARE_NAME);
						ShareUtilities.SharePath(
							DirectoryProperties.GetShareDirectory(DirectoryProperties.ShortcutType.ShortcutTitles),
							TITLES_SHARE_NAME);
						ShareUtilities.SharePath(
							DirectoryProperties.GetShareDirectory(DirectoryProperties.ShortcutType.ShortcutAudio),
							AUDIO_SHARE_NAME);
						ShareUtilities.SharePath(
							DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.ShortcutDataLink),
							DATALINK_SHARE_NAME);

						//Start up the File Notification Service
						//FL-168 Wrap this in a check to see if it's enabled in feature
						if (FileNotificationService == null && FrameWork.Versions.CLR.Access.Setting("/features/file_notifications") == "true")
						{ 
							ServiceResolver.AddServiceNotifier<IFileNotificationService>(
								service =>
								{
									RecentlyChangedFiles = new HashSet<string>();
									FileNotificationService = service;
									FileNotificationService.RecentFilesChanged += OnRecentFilesChanged;
								});
						}
					}
					else if (item.Option == MenuOption.TabsFollowPreview)
					{
						// Tabs following preview and tabs following virtual inputs are kept
						// mutually exclusive: checking the first clears the second.
						MenuController.SetOption(MenuOption.TabsFollowVirtualInputs, false);
					}
					else if (item.Option == MenuOption.LockMouseToPrimaryMonitor)
					{
						ClipToPrimary(true);
					}
					else if (item.Option == MenuOption.EnableMeAutoplayOut)
					{
						if (ProcAutoPlay != null)
							ProcAutoPlay.DisableDDREndOfPlaylist = false;
					}
					else if (item.Option == MenuOption.ExtendPlay)
					{
						if (ProcAutoPlay != null)
							ProcAutoPlay.ExtendPlay = true;
					}
					else if (item.Option == MenuOption.EnableKeyboardShortcuts)
					{
					}
					else if (item.Option == MenuOption.TabsFollowAllDelegates)
					{
						Shortcuts.GetShortcuts().SetState("virtualinputs_me_preview_current", true);
					}
					else if (item.Option == MenuOption.BoostNonNative0)
					{
						// The four boost items act as one radio group. Checking one clears the
						// other three and sets the boost level, so checking the 10 dB item leaves
						// only it checked and BoostNonNativeClipsDb at 10. Unchecking an item
						// changes neither the level nor the others.
						if (BoostNonNative6 != null)
							BoostNonNative6.IsChecked = false;

						if (BoostNonNative10 != null)
							BoostNonNative10.IsChecked = false;

						if (BoostNonNative20 != null)
							BoostNonNative20.IsChecked = false;

						BoostNonNativeClipsDb = 0.0;
					}
					else if (item.Option == MenuOption.BoostNonNative6)
					{
						if (BoostNonNative0 != null)
							BoostNonNative0.IsChecked = false;

						if (BoostNonNative10 != null)
							BoostNonNative10.IsChecked = false;

						if (BoostNonNative20 != null)
							BoostNonNative20.IsChecked = false;
						
						BoostNonNativeClipsDb = 6.0;
					}
					else if (item.Option == MenuOption.BoostNonNative10)
					{
						if (BoostNonNative0 != null)
							BoostNonNative0.IsChecked = false;

						if (BoostNonNative6 != null)
							BoostNonNative6.IsChecked = false;

						if (BoostNonNative20 != null)
							BoostNonNative20.IsChecked = false;
						
						BoostNonNativeClipsDb = 10.0;
					}
					else if (item.Option == MenuOption.BoostNonNative20)
					{
						if (BoostNonNative0 != null)
							BoostNonNative0.IsChecked = false;

						if (BoostNonNative6 != null)
							BoostNonNative6.IsChecked = false;

						if (BoostNonNative10 != null)
							BoostNonNative10.IsChecked = false;

						BoostNonNativeClipsDb = 20.0;
					}
				}
				else //when a flag is turned off
				{
					// Turning sharing off removes all six share names, matching the names created
					// when it was turned on.
					if (item.Option == MenuOption.ShareMediaBuffersFolder)
					{
						//FL-844 We now share the base share paths, which can be accessed by any computer that knows the host name and has proper credentials
						ShareUtilities.UnshareShareName(FRAME_BUFFER_SHARE_NAME);
						ShareUtilities.UnshareShareName(CLIPS_SHARE_NAME);
						ShareUtilities.UnshareShareName(STILLS_SHARE_NAME);
						ShareUtilities.UnshareShareName(TITLES_SHARE_NAME);
						ShareUtilities.UnshareShareName(AUDIO_SHARE_NAME);
						ShareUtilities.UnshareShareName(DATALINK_SHARE_NAME);
					}
					else if (item.Option == MenuOption.LockMouseToPrimaryMonitor)
					{
						ClipToPrimary(false);
					}
					else if (item.Option == MenuOption.EnableMeAutoplayOut)
					{
						if (ProcAutoPlay != null)
							ProcAutoPlay.DisableDDREndOfPlaylist = true;
					}
					else if (item.Option == MenuOption.ExtendPlay)
					{
						if (ProcAutoPlay != null)
							ProcAutoPlay.ExtendPlay = false;
					}
					else if (item.Option == MenuOption.EnableKeyboardShortcuts)
					{
					}
					else if (item.Option == MenuOption.TabsFollowAllDelegates)
					{
						Shortcuts.GetShortcuts().SetState("virtualinputs_me_preview_current", false);
					}
					
				}
			}
		}

		/// <summary>
		/// Runs on a background task so thumbnail generation does not block the caller. Each
		/// recently changed path not already in RecentlyChangedFiles is posted once, with a
		/// thumbnail and a flag for clip versus other media, and then added to the set.
		/// </summary>
		void OnRecentFilesChanged(object sender, EventArgs e)
		{
			if (FileNotificationService != null)
			{
				Task.Run(() =>
				{
					IEnumerable<IRecentFile> recentlyChanged = FileNotificationService.GetRecentlyChangedFiles();
					foreach (var recentFile in recentlyChanged)
					{
						if (!RecentlyChangedFiles.Contains(recentFile.FileLocation))
						{
							Components.UI.Config.NotificationSystem.Instance.AddMessage(recentFile.FileLocation,
								recentFile.FileLocation, 
								Components.UI.Controls.ThumbnailGenerator.GenerateThumbnail(recentFile.FileLocation,
								Components.UI.Controls.ThumbnailGenerator.ThumbWidth, Components.UI.Controls.ThumbnailGenerator.ThumbHeight, 
								false, default(Framework.UI.SIIGBF)), recentFile.IsClip, !recentFile.IsClip);
							
							RecentlyChangedFiles.Add(recentFile.FileLocation);
						}
							
					}
				});
			}
		}

		/// <summary>
		/// Reads straight from the shared menu controller, so the value always matches the menu's
		/// checked state.
		/// </summary>
		public override bool GetOption(MenuOption option)
		{
			return MenuController.GetOption(option);
		}

		/// <summary>
		/// Dispatcher.Invoke runs the update on the UI thread, so the macro events may be raised
		/// from any thread. The indicator shows recording, playing and listening, and the dark logo
		/// flare animates while any of the three is active.
		/// </summary>
		void OnMacrosStateChanged(object sender, EventArgs e)
		{
			this.Dispatcher.Invoke(new Action(() =>
			{
				if (Macro_Toggle == null)
					Macro_Toggle = (OnyxIndicatorButton)(MacrosMenu.Template.FindName("Macro_Toggle", MacrosMenu));
				Macro_Toggle.IsRecording = ConfigurationManager.IsRecording;
				Macro_Toggle.IsPlaying = ConfigurationManager.IsPlaying;
				Macro_Toggle.IsListening = SchedulerController.IsListening;

				Macro_Toggle.Animate = ConfigurationManager.IsRecording || ConfigurationManager.IsPlaying || SchedulerController.IsListening;

				if (Macro_Toggle.Animate)
				{
					LogoStartAnimate();
				}
				else
				{
					LogoStopAnimate();
				}
			}));
		}

		/// <summary>
		/// Reads the option's state from the controller rather than from the item. Disabling all
		/// hotspots also turns off output-only hotspots if it was on; changing output-only while
		/// hotspots are disabled sets the disable-all option to the opposite of the new output-only
		/// value. The audio level and tally options switch their triggers globally, and the DDR
		/// option has no effect here.
		/// </summary>
		private void OnAutomationOptionPropertyChanged(TcMenuItem menuItem)
		{
			bool isChecked = MenuController.GetOption(menuItem.Option);

			switch (menuItem.Option)
			{
				case MenuOption.IncapacitateAllHotspotsAutomation:
					ColumnList.InputSettings.AreHotSpotsEnabled = !isChecked;
					if (isChecked && SwitcherEventsServer.OutputOnly)
						MenuController.SetOption(MenuOption.OutputOnlyHotspots, !isChecked);
					SwitcherEventsServer.Disable = isChecked;
					break;
				case MenuOption.OutputOnlyHotspots:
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
				default:
					break;
			}
		}

		/// <summary>
		/// Fades the flare out unless the macro bar is playing. After 1.2 seconds, if the fade has
		/// brought the opacity to almost zero, the rotation and both fade storyboards are paused so
		/// nothing keeps animating an invisible image.
		/// </summary>
		public virtual void OnLogoMouseLeave(object sender, MouseEventArgs e)
		{
			if (!macroBar.IsPlaying)
			{
				Storyboard sb = FindResource("flareoff") as Storyboard;
				sb.Begin();

				Storyboard sbk = FindResource("flareon") as Storyboard;
				sbk.Pause();

				Task.Delay(1200).ContinueWith(_ =>
					this.Dispatcher.Invoke(new Action(() =>
					{
						if (flareimage.Opacity < .001)
						{
							Storyboard sbs = FindResource("flarerotate2") as Storyboard;
							sbs.Pause();

							sb.Pause();
							sbk.Pause();
						}
					}))
				);
			}
		}

		/// <summary>
		/// Same fade-out and delayed pause as OnLogoMouseLeave, applied to the dark flare that
		/// signals macro activity.
		/// </summary>
		public virtual void LogoStopAnimate()
		{
			Storyboard sb = FindResource("darkflareoff") as Storyboard;
			sb.Begin();

			Storyboard sbk = FindResource("darkflareon") as Storyboard;
			sbk.Pause();

			Task.Delay(1200).ContinueWith(_ =>
				this.Dispatcher.Invoke(new Action(() =>
				{
					if (darkflareimage.Opacity < .001)
					{
						Storyboard sbs = FindResource("darkflarerotate2") as Storyboard;
						sbs.Pause();

						sb.Pause();
						sbk.Pause();
					}
				}))
			);
		}

		/// <summary>
		/// Resumes the rotation that OnLoaded began and paused, and fades the dark flare in.
		/// </summary>
		public virtual void LogoStartAnimate()
		{
			Storyboard sbs = FindResource("darkflarerotate2") as Storyboard;
			sbs.Resume();

			Storyboard sbk = FindResource("darkflareon") as Storyboard;
			sbk.Begin();
		}

		public virtual void OnLogoMouseEnter(object sender, MouseEventArgs e)
		{
			if (!macroBar.IsPlaying)
			{
				Storyboard sbs = FindResource("flarerotate2") as Storyboard;
				sbs.Resume();

				Storyboard sb = FindResource("flareon") as Storyboard;
				sb.Begin();
			}
		}

		protected static void OnFramerateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Only an int value is handled, and 1 means a request to stream. Bit 2 of the button's
		/// state is set when streaming is requested while already active and cleared otherwise.
		/// Example: value 1 while idle clears bit 2 and starts streaming; value 1 while streaming
		/// sets bit 2 and stops nothing; value 0 clears bit 2 and stops an active stream.
		/// </summary>
		void OnStreamToggle(object sender, ShortcutEventArgs e)
		{
			if (e.Value != null && e.Value.GetType() == typeof(int))
			{
				var Streaming_Toggle_State = e.Value as int?;
				bool req_on = Streaming_Toggle_State.GetValueOrDefault() == 1;
				bool req_off = req_on && TheStreamingButton.IsStreaming;

				TheStreamingButton.Streaming_Toggle_State |= req_off ? 2 : 0;
				TheStreamingButton.Streaming_Toggle_State &= req_off ? ~0 : ~2;

				if (req_on && !TheStreamingButton.IsStreaming)
				{
					// IsChecked and IsStreaming both take StartStreaming's result, so a failed
					// start leaves the button unchecked.
					TheStreamingButton.IsChecked = TheStreamingButton.IsStreaming = TheStreamingButton.StartStreaming();
				}

				if (req_on == false && TheStreamingButton.IsStreaming)
					TheStreamingButton.StopStreaming();

				// To accommodate hybrid w/c fp's and .net shortcut templates we will manually 
				// conform the templated shortcut to reflect its actual state, as necessary.

				if (TheStreamingButton.Streaming_Toggle_State == 3)
					Shortcuts.GetShortcuts().SetState("streaming_toggle", 1);
				Shortcuts.GetShortcuts().SetState("streaming_toggle", TheStreamingButton.Streaming_Toggle_State);
			}
		}

		/// <summary>
		/// The grab button does no work itself; it fires the grab_still shortcut with an empty
		/// sources value, so clicks and keyboard grabs share one path.
		/// </summary>
		private void OnGrabButtonClicked(object sender, RoutedEventArgs e)
		{
			ShortcutEventArgs data = new ShortcutEventArgs();
			data.SetValue("sources", string.Empty);
			Shortcuts.GetShortcuts().TriggerShortcut("grab_still", data);
		}

		/// <summary>
		/// Default parameters let this be called directly or as an event handler. The button is
		/// shown checked and made unclickable, then after 500 ms it is unchecked and hit testing is
		/// bound to the inverse of the grab popup's IsOpen, so it stays unclickable while that
		/// popup is open.
		/// </summary>
		private void GrabHappeningHandler(object sender = null, System.EventArgs e = null)
		{
			NetUtilities.InvokeIfNecessary(() =>
			{
				Grab_Button.IsChecked = true;
				Grab_Button.IsHitTestVisible = false;
			});

			DeferredAction.Create(() =>
			{
				NetUtilities.InvokeIfNecessary(() =>
				{
					Grab_Button.IsChecked = false;

					Grab_Button.SetBinding(IsHitTestVisibleProperty, new Binding("IsOpen")
					{
						Source = Grab_Config_popup,
						Mode = BindingMode.OneWay,
						Converter = new Framework.UI.Converters.InvertedBoolConverter()
					});
				});
			}, null)
			.Defer(TimeSpan.FromMilliseconds(500));
		}


		/// <summary>
		/// Clearing the chosen DDR when the button is unchecked resets which DDR recording targets.
		/// </summary>
		private void TheRecordButton_Unchecked(object sender, RoutedEventArgs e)
		{
			RecordConfig.SetWhichDDR(null);
		}

		internal void TheRecordButton_PreviewMouseBtnDown(object sender, RoutedEventArgs e)
		{
			// Marking the event handled stops the toggle button from flipping itself; the shortcut
			// below decides between start and stop from RecordConfig.IsRecording.
			if (e != null)
				e.Handled = true;

			Shortcuts sc = Shortcuts.GetShortcuts();
			if (RecordConfig.IsRecording)
				sc.TriggerShortcut("record_stop", new ShortcutEventArgs(), true);
			else
				sc.TriggerShortcut("record_start", new ShortcutEventArgs(), true);

			// Setting a local IsChecked value replaces a one-way binding in WPF, so the binding to
			// IsRecording is reapplied on each press to keep the button tracking the real
			// recording state.
			TheRecordButton.SetBinding(OnyxToggleButton.IsCheckedProperty, new Binding("IsRecording")
			{
				Source = RecordConfig,
				Mode = BindingMode.OneWay
			});
		}

		private void TcC_GearClicked(object sender, RoutedEventArgs e)
		{
			TimecodeConfig_popup.IsOpen = true;
			// Removing the handler before adding it keeps exactly one Closed subscription however
			// many times the gear is clicked.
			TimecodeConfig_popup.Closed -= OnTimecodeConfigPopupClosed;
			TimecodeConfig_popup.Closed += OnTimecodeConfigPopupClosed;
			TimeConfig_Gear.IsChecked = true;
		}

		private void OnTimecodeConfigPopupClosed(object sender, EventArgs e)
		{
			// Returns activation to the main window and focus to the bar once the popup closes.
			Application.Current.MainWindow.Activate();
			this.Focus();
		}

		private void TcC_MiscEvents(object sender, TcConfigEventArgs e)
		{
			// Bit 0 is split off as a flag and the remaining bits name the event. Example:
			// whatEvent 0x05 gives what 0x04 with who true. Only Close is acted on; IsOpen is
			// matched and ignored.
			int what = e.whatEvent & 0xFE;
			bool who = ((e.whatEvent & 1) == 1);

			// for reasons we don't entirely understand, whatEvent captures 
			// ~ALL~ mouse events ordinarily targeted to the hd switcher ~~ which is nil but
			// for timecode config we needed to handle timing for op completion from the showcase.
			switch (what)
			{
				case (int)TcConfigEventArgs.Events.Close: // close popup
					TimecodeConfig_popup.IsOpen = false;
					break;
				case (int)TcConfigEventArgs.Events.IsOpen: // update gear button state
					break;
			}
		}

		/// <summary>
		/// Unchecks both gear buttons whenever a popup wired to this handler closes.
		/// </summary>
		private void PopupClosing(object sender, EventArgs e)
		{
			TimeConfig_Gear.IsChecked = false;
			Publish_gear.IsChecked = false;
		}

		//***************************************************************
		// RecordConfiguration
		//***************************************************************
		void RecordConfiguration_ReachedToWarningLevel(object sender, EventArgs e)
		{
			// The warning flash only makes sense during recording. It is begun as controllable so
			// that RecordConfiguration_StoppedRecording can stop it later.
			if (!RecordConfig.IsRecording)
				return;

			var flashSb = TheRecordButton.FindResource("Record_Flash") as Storyboard;
			if (flashSb == null)
				return;

			flashSb.Begin(TheRecordButton, TheRecordButton.Template, true);
		}

		void RecordConfiguration_StoppedRecording(object sender, EventArgs e)
		{
			var flashSb = TheRecordButton.FindResource("Record_Flash") as Storyboard;
			if (flashSb == null)
				return;

			// Stopping requires the same containing object the storyboard was begun with, here the
			// record button.
			flashSb.Stop(TheRecordButton);
		}

		//***************************************************************
		// Replay Button
		//***************************************************************
		private void ReplayItemButtonClicked(object sender, RoutedEventArgs e)
		{
			e.Handled = true; // Suppress bleed-thru of mouse events into switcher

			OnyxToggleButton btn = sender as OnyxToggleButton;

			// Binds the button to its row's recorder so that it shows that recorder's actual state
			// rather than the click.
			btn.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
				new Binding("Recorder.IsRecording")
				{
					Source = btn.DataContext,
					Mode = BindingMode.OneWay
				});

			// Discover the selected ddr #
			RecordRow row = (sender as FrameworkElement).DataContext as RecordRow;
			if (row == null || row.Recorder == null)
				return;

			ShortcutEventArgs data = new ShortcutEventArgs();
			// Ctrl held with no other modifier stops that replay recorder; any other click starts
			// it and chops. The value is the row's index in ReplayRecordRows, or −1 if the row is
			// not in that array.
			data.ShortcutName = (Keyboard.Modifiers == ModifierKeys.Control) ? "record_stop_index" : "record_start_and_chop";
			data.Value = Array.IndexOf(RecordConfig.ReplayRecordRows, row);
			Shortcuts.GetShortcuts().TriggerShortcut(data.ShortcutName, data, true); // don't log
		}

		protected void ShowWebTools(object sender, EventArgs e)
		{
			// Opens the machine URL set in the constructor through the shell, so the default
			// browser handles it.
			Process.Start(MachineUrl);
		}

		protected void VisitZennoNiaStore(object sender, RoutedEventArgs e)
		{
			Process.Start("https://store.vendor.example");
		}

		protected void VisitSupport(object sender, RoutedEventArgs e)
		{
			Process.Start("http://support.vendor.example/help");
	   }      

		/// <summary>
		/// Creates the publishing and import windows at the same fixed 796×396 size, centred on the
		/// primary display and owned by the main window, then ties the publish buttons to
		/// PublishingServices state and events. Because it runs from OnLoaded, the import button
		/// normally finds m_ImportBin already created.
		/// </summary>
		private void InitializePublishing()
		{
			int top = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Top;
			int left = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Left;
			int width = (int)(50 * 15.92);
			int height = (int)(50 * 7.92);
			float num = (float)top;
			float i = (float)left;
			num += DisplayManager.PrimaryDisplay.CurrentDisplayMode.Height / 2f;
			i += DisplayManager.PrimaryDisplay.CurrentDisplayMode.Width / 2f;
			num -= (float)(height / 2f);
			i -= (float)(width / 2f);
			Point point = new Point((double)i, (double)num);

			m_PublishingWindow = new Components.UI.Publishing.PublishBinWindow()
			{
				Left = point.X,
				Top = point.Y,
				Width = width,
				Height = height,
				AllowsTransparency = false,
				Topmost = false
			};
			m_PublishingWindow.Owner = Application.Current.MainWindow;

			m_ImportBin = new Modules.UI.Importing.Controls.ImportBinWindow()
			{
				Left = point.X,
				Top = point.Y,
				Width = width,
				Height = height,
				AllowsTransparency = false,
				Topmost = false,
			};
			m_ImportBin.Owner = Application.Current.MainWindow;

			
			Publish_Toggle_button.IsChecked = PublishingServices.IsProcessing;
			Publish_gear.IsChecked = PublishingServices.IsProcessingItems;

			// The toggle button's click is handled by the publishing window itself, while the gear
			// rebuilds the preset menu here.
			if (m_PublishingWindow != null)
				Publish_Toggle_button.Click += m_PublishingWindow.OnPublishButtonClicked;

			Publish_gear_toggle.Click += OnPublishGearButtonClicked;

			PublishingServices.ProcessingItemsChanged += (sender, args) =>
			{
				Publish_gear.IsChecked = PublishingServices.IsProcessingItems;
				Publish_gear.InvalidateVisual();
				// Forces the whole main window, including its frame and child windows, to repaint
				// immediately so the gear state shows at once.
				WindowDragger.RedrawWindow(Process.GetCurrentProcess().MainWindowHandle, IntPtr.Zero, IntPtr.Zero, 0x0001 // RDW_INVALIDATE
					| 0x0400                                                                                         // RDW_FRAME
					| 0x0100                                                                                         // RDW_UPDATENOW
					| 0x0080);                                                                                       // RDW_ALLCHILDREN
			};
			PublishingServices.ProcessingStateChanged += (sender, args)
				=> Publish_Toggle_button.IsChecked = PublishingServices.IsProcessing;

			// Only the account error update is marshalled to the UI thread with Dispatcher.Invoke;
			// the two handlers above change their controls directly.
			PublishingServices.AccountErrorsChanged += (sender, args)
				=> this.Dispatcher.Invoke(() => 
					publish_error_control.Visibility = PublishingServices.HasAccountErrors ? Visibility.Visible : Visibility.Collapsed);
		}

		private void OnPublishGearButtonClicked(object sender, RoutedEventArgs e)
		{
			GenerateMenuItems();
		}

		/// <summary>
		/// Rebuilds the preset menu on every gear click. The order is the export item, a separator,
		/// one item per account, an added default preset if needed, another separator, and the New
		/// Preset submenu. The export item's click handler is removed before clearing so repeated
		/// rebuilds do not build up subscriptions.
		/// </summary>
		private void GenerateMenuItems()
		{
			// Remove existing menu items
			foreach (var child in PublishConfiguration_menu.Items)
			{
				if (child is MenuItem)
				{
					MenuItem menuItem = child as MenuItem;
					menuItem.Click -= OnOpenPublishWindowButtonClicked;
				}
			}
			PublishConfiguration_menu.Items.Clear();

			// Generate "Publish" menu item
			MenuItem item = new MenuItem()
			{
				Name = "publish_bin",
				Header = LocalizedString.GetStringResource("ExportMediaEllipsis")
			};
			item.Click += OnOpenPublishWindowButtonClicked;
			PublishConfiguration_menu.Items.Add(item);

			// Generate separator
			PublishConfiguration_menu.Items.Add(new Separator() { IsHitTestVisible = false });

			// Generate preset menu items
			List<Framework.Publishing.Descriptors.Account> accounts =
				new List<Framework.Publishing.Descriptors.Account>(Framework.Publishing.AccountManager.Accounts);
			foreach (var preset in accounts)
			{
				var presetMenuItem = new PresetAccountMenuItem()
				{
					DataContext = preset,
					Margin = new Thickness(-16, -1, -20, -1),
					OnConfigureEventHandler = (sender, args) =>
					{
						WebViewModel model = new WebViewModel();
						model.Title = "Preset Configuration";
						model.URL = preset.ConfigureURL;
						model.DialogResult = false;
						model.HideDefaultResult = true;
						model.NoResizing = true;
						// The notification system is made visible before the web configuration
						// dialog opens on the UI context, and a separate task then restores the
						// visibility captured here.
						Visibility currentVis = NotificationSystem.Instance.IsVisible;
						Task.Factory.StartNew(
								() => Components.UI.Config.NotificationSystem.Instance.Visibility = Visibility.Visible)
								.ContinueWith(_task => DialogModel.OpenDialog(model, Application.Current.MainWindow), TaskScheduler.FromCurrentSynchronizationContext());
						Task.Factory.StartNew(
								() => Components.UI.Config.NotificationSystem.Instance.Visibility = currentVis);

						//When we are done configuring, reopen the account menu:
						PublishMenu_pu.IsOpen = true;
					},
					OnDeletedEventHandler = (sender, args) =>
					{
						// The plugin token is deleted only when the site is a regular plugin and
						// this preset is the last account for that site; the ID is used with web
						// authentication and the user name otherwise. The account is then removed,
						// saved, and the menu rebuilt so it disappears.
						Site correspondingSite = SiteManager.Find(preset.SiteID);
						if (correspondingSite != null)
						{
							if (correspondingSite.IsRegularPlugin)
							{
								var accountsWithSameSite =
									AccountManager.Accounts.Where(account => account.SiteName == correspondingSite.Name).ToList();
								if (accountsWithSameSite.Count == 1)
								{
									DirectoryInfo workingDirectory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
									string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, workingDirectory.Name, correspondingSite.AppLocation));
									Plugin plugin = new Plugin();
									if (correspondingSite.Metadata.UseWebAuthentication)
										plugin.DeleteToken(path, preset.ID.ToString());
									else
										plugin.DeleteToken(path, preset.UserName);
								}
							}
						}
						AccountManager.Accounts.Remove(preset);
						PublishingServices.Save();
						GenerateMenuItems();
					}
				};
				PublishConfiguration_menu.Items.Add(presetMenuItem);
			}

			bool hasExportMediaPreset = AccountManager.Find(PublishingServices.DefaultExportID) != null;

			//Add the default export preset if it doesn't already exist
			if (accounts.Count == 0 || !hasExportMediaPreset)
			{
				var defaultAccount = new Framework.Publishing.Descriptors.Account { PresetName = "Export Media File", IsDefault = true, IsReadOnly = true,
					ID = PublishingServices.DefaultExportID };
				// RemoteMediaLocation is set here and set again further down from
				// DefaultExportLocation, so the later value is the one stored.
				defaultAccount.RemoteMediaLocation = System.IO.Path.GetFullPath(
					DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.ShortcutXDVideoFiles) + @"/Export");
				defaultAccount.SiteName = "Transcode";
				defaultAccount.SiteID = new Guid("ABF11F03-D5B5-4B85-BCB7-EA4451D95579");
				defaultAccount.IsReadOnly = true;
				defaultAccount.IsAuthenticated = true;
				defaultAccount.IsAuthorized = true;
				defaultAccount.IsDefault = true;
				defaultAccount.RemoteMediaLocation = PublishingServices.DefaultExportLocation;
				defaultAccount.CanSetMediaType = true;
				// Looks up the render preset and encoding by exact name; if either is missing, the
				// corresponding selection stays null.
				defaultAccount.SelectedEncodingGroup =
					PublishingServices.RenderPresets.Where(rPreset => rPreset.Name == "M4V (H.264)").FirstOrDefault();
				if (defaultAccount.SelectedEncodingGroup != null)
					defaultAccount.SelectedEncoding =
						defaultAccount.SelectedEncodingGroup.Collection.Where(selection => selection.Name == "5 Mbps").FirstOrDefault();
				var defaultPreset = new PresetAccountMenuItem()
				{
					DataContext = defaultAccount,
					Margin = new Thickness(-16, -1, -20, -1),
					OnConfigureEventHandler = (sender, args) => { }
				};

				AccountManager.Accounts.Add(defaultAccount);
				AccountManager.TriggerAccountsPropertyChanged();
				PublishingServices.Save();

				if (accounts.Count == 0)
					PublishConfiguration_menu.Items.Add(defaultPreset);
				else
					PublishConfiguration_menu.Items.Insert(0, defaultPreset);
			}
			
			PublishConfiguration_menu.Items.Add(new Separator() { IsHitTestVisible = false });

			var newPresetMenuItem = new MenuItem()
			{
				Header = LocalizedString.GetStringResource("NewPreset"),
				IsCheckable = false
			};
			// Opening the submenu on hover and handling the left press keeps a click on the header
			// from closing the menu, so the user picks a site from the submenu.
			newPresetMenuItem.MouseEnter += (sender, args) =>
			{
				if (!newPresetMenuItem.IsSubmenuOpen)
					newPresetMenuItem.IsSubmenuOpen = true;
			};
			newPresetMenuItem.PreviewMouseLeftButtonDown += (sender, args) => args.Handled = true;

			var sitesList = new List<Site>(SiteManager.Sites);
			// Sites are sorted by name ignoring case. Each export plugin is inserted at the top
			// followed by a separator, so the last sorted export site ends up first. Example:
			// export sites E1 and E2 with a regular site R give E2, separator, E1, separator, R.
			sitesList.Sort((left, right) => String.Compare(left.Name, right.Name, true));
			foreach (var site in sitesList)
			{
				var menuItem = new MenuItem()
				{
					Header = string.Format("{0} ...", site.Name)
				};
				menuItem.Click += (sender, args) =>
				{
					PublishingServices.AddNewAccount(site);
				};

				if (site.IsExportPlugin)
				{
					newPresetMenuItem.Items.Insert(0, menuItem);
					newPresetMenuItem.Items.Insert(1, new Separator() { IsHitTestVisible = false });
				}
				else
					newPresetMenuItem.Items.Add(menuItem);
			}

			PublishConfiguration_menu.Items.Add(newPresetMenuItem);
		}

		/// <summary>
		/// Tries "Name Preset" first, then "Name Preset 1", "Name Preset 2" and so on, returning
		/// the first name no account already uses.
		/// </summary>
		private string GetUniquePresetName(string siteName)
		{
			int uniquifier = 1;
			string returnValue = siteName + " Preset";

			var accountCollection = AccountManager.Accounts;
			while (accountCollection.Where(account => account.PresetName == returnValue).FirstOrDefault() != null)
			{
				returnValue = string.Format("{0} Preset {1}", siteName, uniquifier++);
			}

			return returnValue;
		}
		
			
		/// <summary>
		/// The owner is set only once a TCHDLive parent is found, so the flag stays false and a
		/// later click tries again if the bar was not yet inside one. The publish menu is then
		/// closed and focus moved to the window.
		/// </summary>
		private void OnOpenPublishWindowButtonClicked(object sender, RoutedEventArgs e)
		{
			if (!_PublishWinSet)
			{
				TCHDLive parent = ControlsHelper.FindSpecificParent<TCHDLive>(this);
				if (parent != null)
				{
					SetWindowOwner(parent.GetSwitcherHandle(), m_PublishingWindow);
					_PublishWinSet = true;
				}
			}
			m_PublishingWindow.Visibility = Visibility.Visible;
			PublishMenu_pu.IsOpen = false;
			Keyboard.Focus(m_PublishingWindow);
		}

		/// <summary>
		/// Writes the native handle into the WPF window's non-public owner handle field through
		/// reflection, so a WPF window can be owned by a native window. A zero handle leaves the
		/// window untouched.
		/// </summary>
		private void SetWindowOwner(IntPtr handle, Window window)
		{

			if (handle != IntPtr.Zero)
			{
				typeof(System.Windows.Window).InvokeMember("_ownerHandle",
					BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetField, null,
					window, new object[] { handle });

				var blOwnerSet = window.Owner;
			}

		}
	}
}
