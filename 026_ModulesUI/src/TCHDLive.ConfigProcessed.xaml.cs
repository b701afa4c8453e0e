/*
 * Finishes building the main window once the configuration script has been processed, and keeps
 * track of which simple-UI tab is selected. The config handler runs in a fixed order. It registers
 * file-server columns as network inputs and starts the scheduler, macros, publishing and import.
 * It then picks the lower tab pane and workspace layouts from the product type and the number of
 * network-input columns, wires panel and workspace events, shows the window, and seeds the
 * procamp, crosspoint and streaming-profile models. It raises ConfigProcessed last. The tab
 * handlers save the 1-based position of the clicked tab among the visible tabs in the session,
 * LoadSimpleTab restores it, and SimpleTabHandler switches the pane view to match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Components.UI.CG;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.DDR;
using Components.UI.Ext;
using Components.UI.FileBrowsers;
using Components.UI.Macros;
using Components.UI.PTZ;
using Components.UI.RemoteStreaming;
using Components.UI.RemoteStreaming.ViewModels;
using Components.UI.Services;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Services;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Constants = Components.UI.Switcher.Interfaces.Constants;
using Components.UI.VideoControls;
using FrameWork.Display.CLR.Access;
using FrameWork.Win32Utilities.Delegates;
using Framework.Communication.CLR.Access;
using Framework.Communication.CLR.Wrapping;
using Framework.Data.CLR.Access;
using Framework.Debug.CLR.Access;
using Framework.Debug.CLR.Wrapping;
using Framework.Publishing;
using Framework.UI;
using Framework.UI.Admin;
using Framework.UI.Graphics;
using Framework.UI.Localization;
using Framework.UI.Video;
using Framework.UI.Video.Macros;
using Framework.UI.Video.Switcher;
using Framework.UI.Window;
using FrameWork.Versions.Base.CLR;
using Microsoft.Win32;
using Modules.UI.Importing;
using Utilities.ProtocolBuffers.CLR;

namespace Modules.UI
{
	public partial class TCHDLive : Window, I_PreviewHandler, ITitleEditOwner,
			IShortcutProvider, ITCHDLiveService, IExtApp, ControlsHelper.IHasSwitcherHwnd, IDisposable
	{
		/// <summary>
		/// A PTZ configuration request from the lower tab pane puts the control surface's menu on its PTZ page.
		/// </summary>
		private void OnMainControlSurfacesToConfig(object sender, EventArgs e)
		{
			// Either link may be null, for example before the surface menu exists; in that case
			// the request is dropped without changing any menu.
			if (DelegateManager != null && DelegateManager.SurfaceMenu != null)
				DelegateManager.SurfaceMenu.SelectMenu(SurfaceMenu.Mode.Ptz);
		}

	    /// <summary>
	    /// Steps after the design-mode return are skipped in the designer, including Show() and the
	    /// ConfigProcessed event; the order of the remaining steps matters because later ones read
	    /// objects the earlier ones create.
	    /// </summary>
	    private void OnConfigProcessed(DateTime startupTime)
	    {
	        Title = FrameWork.Versions.CLR.Access.Setting("/product/verbose_name");
			WindowsUtilities.CleanFileDialogPositioning();
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("UI has processed config script.  Now rendering UI.", "UI");

			m_Columns = Components.UI.Switcher.Switcher.TheColumnList;

			// Set up NetInput for local NetServer
	        new NetServer(true);
	        List<NetInput> inputList = new List<NetInput>();
	        // 1-based counter over file-server columns only, in column-list order; with columns
	        // [NetInput, FileServer, FileServer] the two file servers get 1 and 2.
	        int fileServP = 1;
	        foreach (Column column in m_Columns)
	        {
	            if (column.Type == Constants.ColumnType.FileServer)
	            {
	                inputList.Add(new NetInput(column.ResponseName, column.CommandName, column.ColumnIndex, fileServP));
                    NetServer.g_instance.AddNetInput(inputList.Last());
	                fileServP++;
	            }
	        }

			// Setup scheduler
		    Modules.UI.SchedulerController.InitializeComponents();

            // Setup macros
            ConfigurationManager.Load();

            // Setup Publishing
            Framework.Publishing.PublishingServices.Initialize();
			ImportConfiguration.Initialize();

			// Cleared first so the field stays null when no lower-pane template is found below.
			m_LowerTabPane = null;

			Brush brush = (Brush)new BrushConverter().ConvertFrom("#FF9b2222");
			brush.Freeze();
			Brush brush2 = (Brush)new BrushConverter().ConvertFrom("#FF398422");
			brush2.Freeze();
			Brush brush3 = (Brush)new BrushConverter().ConvertFrom("#FF455B00");
			brush3.Freeze();

			// Setup 3rd Party Module instance
			ServiceResolver.Register<IFC3ThirdParty>(new FC3ThirdPartyService());

			ME_Pane_Expander_Button.LayoutUpdated += ME_Pane_Expander_Button_LayoutUpdated;
			ME_Pane_Collapser_Button.LayoutUpdated += ME_Pane_Collapser_Button_LayoutUpdated;

			m_TimecodeServer = new TimecodeServer("UI|tc_server:response", _pgDict);

			var theTimeClient = TopBarControl.FindResource("TheTimeClient") as TimeClient;
            if (theTimeClient != null)
				theTimeClient.DataLinkState = m_TCHDCommand.DataLinkState;

		    SetDataLinkFields();

			ControlTemplate lowerTabPaneTemplate = null;
			// Any product other than LPC or XD_4_DDR takes the last branch, not only XD_2_DDR.
			ProductType product = FrameWork.Versions.CLR.Access.ProductType();
			if (product == ProductType.LPC)
			{
				// FindResource throws when the key is missing; the 'as' cast yields null only when
				// the resource has another type.
				lowerTabPaneTemplate = FindResource("HlcEmptyLowerTabPaneTemplate") as ControlTemplate;
			}
			else if (product == ProductType.XD_4_DDR)
			{
				lowerTabPaneTemplate = FindResource("XdFourDdrLowerTabPaneTemplate") as ControlTemplate;
			}
			else // product==XD_2_DDR
			{
				lowerTabPaneTemplate = FindResource("XdTwoDdrLowerTabPaneTemplate") as ControlTemplate;
			}

			if (lowerTabPaneTemplate != null)
			{
				LowerTabContentControl.Template = lowerTabPaneTemplate;
				LowerTabContentControl.ApplyTemplate();
				// The applied template must contain an element named "LowerTabPane", or the
				// handler hookup on the next line fails; the ghost-tab setup further down also
				// dereferences m_LowerTabPane without a check.
				m_LowerTabPane = (LowerTabPane) LowerTabContentControl.Template.FindName("LowerTabPane", LowerTabContentControl);
				m_LowerTabPane.RequestPtzConfig += OnMainControlSurfacesToConfig;
			}

			// The font cache fails with a NULL exception if it isn't fully instantiated,
			// so do this (again) late.
			Dispatcher.BeginInvoke(new Action(() =>
			                                  	{
			                                  		// Only the access to Instance matters; the local is
			                                  		// discarded, and Background priority lets
			                                  		// higher-priority dispatcher work run first.
			                                  		FontHandler f = FontHandler.Instance;
			                                  	}), System.Windows.Threading.DispatcherPriority.Background);

			// Get the Tee Mangers happy.
			m_TeeConfig = new IxteZoTeeConfiguration();
			if (TopBarControl.RecordConfig != null)
				ZennoNiaTopBar.RecordConfig.TeeManager = m_TeeConfig.MainTeeMgr;

			TheOutputConfigPanel.TeeManager = m_TeeConfig.MainTeeMgr;
			process_Incoming_MainANDPreview_Changes = ProcessSourceChanges.Instance(ProcessSourceChanges.xml_direction.receiving);
			m_SwitcherEventsServer = new SwitcherEventsServer(this, "UI|switcher:events");
			m_ServiceDelegate = new Fc3ServiceDelegate();

			if (!DesignerProperties.GetIsInDesignMode(this)) // So we get the Design preview pattern...
			{
				// Runs about 20 ms later so the window managers see the finished configuration;
				// each manager is told the config is processed before it rebuilds from its
				// buffer-type settings.
				_WaitForLoadedDeferredAction = DeferredAction.Create(() => 
				{
					foreach (IWinManager manager in WinManager.g_instance)
					{
				    manager.WinManagerConfigProcessed();
						manager.RebuildFromBuftypeSettings();
				}
				});
				_WaitForLoadedDeferredAction.Defer(TimeSpan.FromMilliseconds(20));
			}

			// Be sure that we have inputs mixed down...
			Components.UI.Switcher.Switcher.SwitcherLoadedEvent += SwitcherLoadedEvent;
			Components.UI.Switcher.Switcher.RequestConfig += OnSwitcherRequestInputConfig;

			if (DesignerProperties.GetIsInDesignMode(this)) return;

		    if (!DesignerProperties.GetIsInDesignMode(this))
		    {
		        // Only the exact string "true" enables it; otherwise m_DwmManager stays as it was
		        // and is passed to each multiview workspace.
		        if (FrameWork.Versions.CLR.Access.Setting("/dwm_manager/is_enabled") == "true")
		            m_DwmManager = new DwmManager();

		        var wItem = new ItemsControl[] { WorkspaceMultiview1, WorkspaceMultiview2, WorkspaceMultiview3 };

                string interfaceWsXaml;
		        string tallInterfaceWsXaml;
		        string vgaXaml;
                // LPC wins regardless of input count; otherwise more than 16 network inputs
                // selects the IP layouts, exactly 16 or 12 select those sets, and any other count,
                // such as 8, 10 or 14, falls back to the 8-input layouts.
                if (product == ProductType.LPC)
                {
                    interfaceWsXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/LpcInterfaceWorkspaces.xaml";
                    tallInterfaceWsXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/LpcInterfaceWorkspaces-Tall.xaml";
                    vgaXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/LpcVgaWorkspaces.xaml";
                }
                else if (Components.UI.Switcher.Switcher.TheColumnList.CountOfType(Constants.ColumnType.NetInput) > 16)
                {
                    interfaceWsXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/IpInterfaceWorkspaces.xaml";
                    tallInterfaceWsXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/IpInterfaceWorkspaces-Tall.xaml";
                    vgaXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/IpVgaWorkspaces.xaml";
                }
                else if (Components.UI.Switcher.Switcher.TheColumnList.CountOfType(Constants.ColumnType.NetInput) == 16)
                {
                    interfaceWsXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/16InputInterfaceWorkspaces.xaml";
                    tallInterfaceWsXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/16InputInterfaceWorkspaces-Tall.xaml";
                    vgaXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/16InputVgaWorkspaces.xaml";
                }
                else if (Components.UI.Switcher.Switcher.TheColumnList.CountOfType(Constants.ColumnType.NetInput) == 12)
                {
                    interfaceWsXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/12InputInterfaceWorkspaces.xaml";
                    tallInterfaceWsXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/12InputInterfaceWorkspaces-Tall.xaml";
                    vgaXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/12InputVgaWorkspaces.xaml";
                }
                else
                {
                    interfaceWsXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/8InputInterfaceWorkspaces.xaml";
                    tallInterfaceWsXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/8InputInterfaceWorkspaces-Tall.xaml";
                    vgaXaml = "pack://application:,,,/Modules.UI;Component/Workspaces/8InputVgaWorkspaces.xaml";
                }

                // Capped by the three multiview item controls and, when the setting parses as an
                // integer, by max_num_multiviews; an unparsable setting leaves the cap unchanged.
                int numMultiviewDisplays = Math.Min(DisplayManager.MultiviewDisplays.Count, wItem.Count());
                int maxMultiviewDisplaysSetting;
                if (Int32.TryParse(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/max_num_multiviews"), out maxMultiviewDisplaysSetting))
                    numMultiviewDisplays = Math.Min(numMultiviewDisplays, maxMultiviewDisplaysSetting);
                // Integer division then clamped to 2..4: 0 displays gives 8, clamped to 4; 1 gives
                // 4; 2 gives 2; 3 gives 2.
                int zoomIncrement = 8 / (numMultiviewDisplays + 1);

				if (zoomIncrement > 4) zoomIncrement = 4;
				else if (zoomIncrement < 2) zoomIncrement = 2;

                System.Windows.Controls.MenuItem wsMenu = TopBarControl.WorkspacesMenu;
                // Without a workspaces menu no workspace is created, so the hookup loop below has
                // nothing to wire.
                if (wsMenu != null)
                {
                    // The interface workspace uses a 16:3 aspect and is labelled "MultiviewSpace"
                    // plus "1"; the tall layout URI is optional and becomes null when empty.
                    interfaceWorkspace = new WorkspaceManager(WorkspaceMain, wsMenu, (16.0 / 3.0), "interface",
                        LocalizedString.GetStringResource("MultiviewSpace") + "1",
                        new Uri(interfaceWsXaml), null, zoomIncrement, String.IsNullOrEmpty(tallInterfaceWsXaml) ? null : new Uri(tallInterfaceWsXaml));
                    Workspaces.Add(interfaceWorkspace);
                    interfaceWorkspace.AllIsosLoaded += OnAllIsosLoaded;
                    wsMenu.Items.Add(new System.Windows.Controls.Separator());

                    // Multiview workspaces are labelled from 2 upward (desktop + 2), following the
                    // interface workspace, and each one is followed by a menu separator.
                    for (int desktop = 0; desktop < numMultiviewDisplays; desktop++)
                    {
                        multiviewWorkspaces.Add(new WorkspaceManager(wItem[desktop], wsMenu, (16.0 / 9.0),
                            "multiview" + desktop, LocalizedString.GetStringResource("MultiviewSpace") +
                                                   (desktop + 2),
                            new Uri(vgaXaml), m_DwmManager, zoomIncrement));

                        Workspaces.Add(multiviewWorkspaces.Last());
                        multiviewWorkspaces.Last().AllIsosLoaded += OnAllIsosLoaded;
                        wsMenu.Items.Add(new System.Windows.Controls.Separator());
                    }

                    // The case display gets a throwaway MenuItem, so it never appears in the
                    // workspaces menu, and it is given -1 as its zoom increment.
                    caseDisplayWorkspace = new WorkspaceManager(WorkspaceCaseDisplay, new System.Windows.Controls.MenuItem(), (16.0 / 9.0),
                        "case_display", LocalizedString.GetStringResource("CaseDisplay"),
                        new Uri("pack://application:,,,/Modules.UI;Component/Workspaces/CaseDisplayWorkspace.xaml"), null, -1);
                    Workspaces.Add(caseDisplayWorkspace);
                    caseDisplayWorkspace.AllIsosLoaded += OnAllIsosLoaded;

                    var displaySettings = new System.Windows.Controls.MenuItem { Header = LocalizedString.GetStringResource("DisplaySettingsEllipsis") };
                    displaySettings.Click += RequestDisplaySettingsDialog;
                    wsMenu.Items.Add(displaySettings);

                    DisplayManager.DisplaySettingChanged += OnDisplaySettingsChanged;

                    // Every workspace, the case display included, shares the same request handlers
                    // and the scopes setting from the display settings.
                    foreach (var iso in Workspaces)
                    {
                        iso.RequestOutputConfig += OnRequestOutputConfig;
                        iso.RequestConfig += OnRequestConfig;
                        iso.RequestGrab += OnRequestGrab;

                        iso.ScopesVisual = _TcModel.DisplaySettings.Scopes;
                    }
                }

            }

		    _TcModel.DisplaySettings.DeveloperModeChanged += OnModuleDeveloperModeChanged;
			TheOutputConfigPanel.OutputSourceChanged += OnOutputSourceChanged;
			TheOutputConfigPanel.RequestClose += OnRequestConfigClose;
			TheConfigPanel.RequestClose += OnRequestConfigClose;

			SetupDynamicDDRsAndVirtualInputs();

			// Window state, placement and style are set before AdjustDisplaySettings and Show so
			// the first render uses the borderless manual layout.
			WindowState = WindowState.Normal;
			WindowStartupLocation = WindowStartupLocation.Manual;
			WindowStyle = WindowStyle.None;

			AdjustDisplaySettings();
			Show();

			if (TopBarControl.RecordConfig != null)
			{
                TopBarControl.RecordConfig.IsRecordingChanged += (sender, args) => Process2RecordingHelper.CaptureProgramPreview();
			}

			// Pads the procamp list so there is at least one entry per attached display; the loop
			// below indexes it by display position.
			while (_TcModel.DisplaySettings.WindowProcamps.Count() < DisplayManager.AttachedDisplays.Count())
			{
				_TcModel.DisplaySettings.AddDefaultItemToList("WindowProcamps");
			}

			foreach (var displayCase in DisplayManager.AttachedDisplays.Where(disp =>  disp.IsCaseDisplay()))
			{
				// check the case displays and handle the appropriate procamps
				var caseIndex = DisplayManager.AttachedDisplays.IndexOf(displayCase);
				// Skips a display whose position has no procamp entry, which also covers IndexOf
				// returning -1.
				if (caseIndex >= _TcModel.DisplaySettings.WindowProcamps.Count() || caseIndex < 0) continue;

				_TcModel.DisplaySettings.WindowProcamps[caseIndex].IsModuleEnabled = true;
				_TcModel.DisplaySettings.WindowProcamps[caseIndex].IsUiEnabled = true;
				_TcModel.DisplaySettings.WindowProcamps[caseIndex].Brightness = 0.15f;
				_TcModel.DisplaySettings.WindowProcamps[caseIndex].Contrast = 0.5f;
				_TcModel.DisplaySettings.WindowProcamps[caseIndex].Saturation = 0.8f;
			}

			// Setup initial callbacks in the surface registry.
			Components.UI.Shortcuts.Shortcuts shortcuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();

			// All four delegate state names route to the same handler, which has to tell them
			// apart itself.
			shortcuts.AttachToStateChange("media_delegate", OnMediaDelegateChanged);
			shortcuts.AttachToStateChange("media2_delegate", OnMediaDelegateChanged);
			shortcuts.AttachToStateChange("timewarp_delegate", OnMediaDelegateChanged);
			shortcuts.AttachToStateChange("shatner_delegate", OnMediaDelegateChanged);
			
			// A surface connected before these callbacks were attached would otherwise go
			// unhandled, so the current one is processed now.
			if (Components.UI.Shortcuts.Shortcuts.GetShortcuts().CurrentSurfaceName != null)
				HandleSurfaceConnected(Components.UI.Shortcuts.Shortcuts.GetShortcuts().CurrentSurfaceName);

			// May be null, so each use, including the one inside the lambda below, checks before
			// writing.
			TimeClient timeClient = TopBarControl.FindResource("TheTimeClient") as TimeClient;

			// The handler only fires on changes, so the current genlock state is copied once right
			// after subscribing.
			m_HWOutResponseServer.GenlockFrameLockedChanged += (sender, args) =>
			                              {
			                              	TheOutputConfigPanel.IsGenlockFrameLocked = m_HWOutResponseServer.IsGenlockFrameLocked;
			                              	
                                            if (timeClient != null)
			                              		timeClient.IsGenlockFrameLocked = m_HWOutResponseServer.IsGenlockFrameLocked;
			                              };
			TheOutputConfigPanel.IsGenlockFrameLocked = m_HWOutResponseServer.IsGenlockFrameLocked;
			if (timeClient != null) 
				timeClient.IsGenlockFrameLocked = m_HWOutResponseServer.IsGenlockFrameLocked;
			ProcessSourceChanges.Instance(ProcessSourceChanges.xml_direction.receiving).SetupHWOutputs(_TcModel.NetoutHwInputs);
			m_AudioMixer.StartWatchingInputChanges();
			// Any mixer property change re-evaluates the mix-minus output; the direct call sets
			// the initial state.
			m_AudioMixer.PropertyChanged += (sender, e) => { ToggleMixMinusNdiOutput(); };
			ToggleMixMinusNdiOutput();

			MacrosWebInterface.Initialize();

			// A missing or non-numeric setting leaves xpointOutputs at 0, which hides the fake
			// crosspoint tabs below.
			string s = FrameWork.Versions.CLR.Access.Setting("/product/num_crosspoint_outputs");
		    var xpointOutputs = 0;
		    int.TryParse(s, out xpointOutputs);
			_CrosspointModel = new CrosspointModel(xpointOutputs, "Crosspoint", "OUT {0}", new List<string> { "MIX 1", "MIX 2", "MIX 3", "MIX 4", "MIX 1", "MIX 2", "MIX 3", "MIX 4" });
			// The same crosspoint model instance is shared by the switcher and the ME pane.
			Components.UI.Switcher.Switcher.CrosspointModel = MePane.CrosspointModel = _CrosspointModel;
			if (xpointOutputs < 1)
			{
				var fakeCpTabs = ME_Pane_Expander_Button.Template.FindName("Fake_CP_Tabs", ME_Pane_Expander_Button) as UIElement;
				var fakeMeTabs = ME_Pane_Expander_Button.Template.FindName("Fake_ME_Tabs", ME_Pane_Expander_Button) as StackPanel;
				if (fakeCpTabs != null) fakeCpTabs.Visibility = Visibility.Collapsed;
				if (fakeMeTabs != null) fakeMeTabs.Margin = new Thickness(0);
			}
			// The sender is cast to Column, so this event must be raised with a Column as sender.
			_CrosspointModel.RequestConfig += (s2,e2) => ShowSwitcherGroupConfig(((Column) s2).SwitcherName);
			_CrosspointModel.RequestOutputConfig += (s2, e2) => ShowOutputConfigPanel();

			// Anchor virtual tabs
			var tabsPanelLeft = MEDIA_Pane_Expander_Button.Template.FindName("LeftAligned_tabs", MEDIA_Pane_Expander_Button) as StackPanel;
			var tabsPanelCenter = MEDIA_Pane_Expander_Button.Template.FindName("CenterAligned_tabs", MEDIA_Pane_Expander_Button) as StackPanel;
			var tabsPanelRight = MEDIA_Pane_Expander_Button.Template.FindName("RightAligned_tabs", MEDIA_Pane_Expander_Button) as StackPanel;
			var tabGhosts = new List<Tuple<StackPanel, List<OnyxLowerTabItem>, TabControl>>
			                	{
			                		new Tuple<StackPanel, List<OnyxLowerTabItem>, TabControl>(tabsPanelLeft, m_LowerTabPane.LeftTabItems, m_LowerTabPane.TabControlLeft),
			                		new Tuple<StackPanel, List<OnyxLowerTabItem>, TabControl>(tabsPanelRight, m_LowerTabPane.RightTabItems, m_LowerTabPane.TabControlRight),
			                		new Tuple<StackPanel, List<OnyxLowerTabItem>, TabControl>(tabsPanelCenter, new List<OnyxLowerTabItem>{m_LowerTabPane.AudioMixerTabControl}, m_LowerTabPane.TabControlAudio)
			                	};
			foreach (var ghostTuple in tabGhosts)
			{
				foreach (var tabItem in ghostTuple.Item2)
				{
					// Null tab items are skipped and get no button.
					if (tabItem == null) ;
					else
					{
						var stButton = new OnyxButton
						               	{
						               		HorizontalAlignment = ghostTuple.Item1.HorizontalAlignment,
						               		VerticalAlignment = VerticalAlignment.Bottom,
						               		Width = 88,
						               		Height = 36,
						               		BorderBrush = null,
						               		OnColor = Brushes.Black,
						               		Foreground = FindResource("ForegroundBrush") as Brush,
						               		Background = (Brush) new BrushConverter().ConvertFrom("#00000000"),
						               		RoColor =(Brush) new BrushConverter().ConvertFrom("#FF323232"),
						               		Tag = "V1",
						               		BorderThickness = new Thickness(0),
						               		Margin = new Thickness(0),
						               		Content = tabItem.Header
						               	};
						// Each foreach iteration has its own tabItem variable, so each button
						// selects the tab it was made for.
						stButton.Click += (sender, routedEventArgs) => tabItem.IsSelected = true;
						ghostTuple.Item1.Children.Add(stButton);
					}
				}
			}

			// Runs on a thread-pool thread, not the UI thread, and is not awaited, so
			// ConfigProcessed can fire before the profiles exist.
			Task.Run(() =>
			         	{
			         		StreamingConfiguration.Initialize(2);
					        // Adds default profiles until two custom ones exist: with none, it
					        // adds "Main Profile" then "Aux Profile"; with one, it adds only "Aux
					        // Profile".
					        while (StreamingConfiguration.StreamingProfileCollection.Where(item => item.IsCustom).Count() < 2)
					        {
						        var newProfile = new StreamingProfile();
						        newProfile.SetToDefaults();
						        if (StreamingConfiguration.StreamingProfileCollection.Where(item => item.IsCustom).Count() < 1)
						        	newProfile.DisplayName = "Main Profile";
						        else
						        	newProfile.DisplayName = "Aux Profile";
								StreamingConfiguration.StreamingProfileCollection.Add(newProfile);
						        
					        }
							// Controllers 0 and 1 receive the first and second custom profiles in
							// collection order; the loop above guarantees at least two.
							StreamingConfiguration.GetControllerFromIndex(0).SelectedProfile = StreamingConfiguration.StreamingProfileCollection.Where(item => item.IsCustom).ToList()[0];
							StreamingConfiguration.GetControllerFromIndex(1).SelectedProfile = StreamingConfiguration.StreamingProfileCollection.Where(item => item.IsCustom).ToList()[1];
			         	});

			// Make sure Skype tally images are properly made.
			_TcModel.UpdateSkypeTallyImage();

		    // Raised only after all setup above, and not in design mode because of the earlier
		    // return.
		    if (ConfigProcessed != null)
		        ConfigProcessed(this, new EventArgs());
	    }

	    /// <summary>
	    /// Restores the 1-based tab position saved by OnSelectorClickedII; only stored values 1 and
	    /// 2 are restored (e.g. "2" selects index 1), and anything else, including "3", empty or
	    /// missing, selects the first tab.
	    /// </summary>
	    internal void LoadSimpleTab()
		{
		    var session = SessionHandler.GetSessionHandler();
		    string tabIndex = session.GetAttribute("simple_tab_index");
            if (!String.IsNullOrEmpty(tabIndex))
            {
                int notUsedColumns = Components.UI.Switcher.ColumnList.GetColumnList().Count(col => col.Type == Constants.ColumnType.NotInUse);
                if (tabIndex.ToInteger() > 0 && tabIndex.ToInteger() < 3)
                    ParentTabControl_SimpleTabs.SelectedIndex = Int16.Parse(tabIndex) - 1;
                else
                    ParentTabControl_SimpleTabs.SelectedIndex = 0;
            }
            else
                ParentTabControl_SimpleTabs.SelectedIndex = 0;
		}

		/// <summary>
		/// Forwards to SimpleTabHandler, which switches the pane view for the clicked tab.
		/// </summary>
		private void SpoofTabShortcutII(object sender, RoutedEventArgs e)
		{
			SimpleTabHandler(sender);
		}

		/// <summary>
		/// Acts only in simple UI mode and only for TabItem senders.
		/// </summary>
		private void OnSelectorClickedII(object sender, RoutedEventArgs e)
		{
			if (Components.UI.Switcher.Entities.Versioning.SimpleUI && sender is TabItem)
			{
				// Hidden tabs are excluded so the stored number is the tab's position among
				// visible ones; a tab not in the list gives IndexOf -1, so 0 is stored, which
				// LoadSimpleTab treats as the first tab.
				var tabItemList = ParentTabControl_SimpleTabs.Items.OfType<TabItem>().Where(ti => ti.Visibility == Visibility.Visible).ToList();
				var tabIndex = tabItemList.IndexOf((TabItem)sender) + 1;
				var session = SessionHandler.GetSessionHandler();
				// The session is saved right away so the choice survives a restart.
				session.SetAttribute("simple_tab_index", tabIndex.ToString(), false);
				session.SaveSession();
			}
		}

		/// <summary>
		/// Uses the same visible-tab position as OnSelectorClickedII to choose a view: 1 main
		/// switcher, 2 simple switcher, 3 show view.
		/// </summary>
		private void SimpleTabHandler(object sender)
		{
			if (Components.UI.Switcher.Entities.Versioning.SimpleUI && sender is TabItem)
			{
				var tabItemList = ParentTabControl_SimpleTabs.Items.OfType<TabItem>().Where(ti => ti.Visibility == Visibility.Visible).ToList();
				var tabIndex = tabItemList.IndexOf((TabItem)sender) + 1;
				// ReSharper disable PossibleNullReferenceException
				var win = Application.Current.MainWindow as TCHDLive;
                if (win != null)
				{
					// Monitor sizes are reprocessed before every view switch; a position outside
					// 1..3 gets only this step.
					win.ProcessMonitorsSizeChange();
					if (tabIndex == 1) win.SetupMainSwitcherPaneView();
					else if (tabIndex == 2) win.SetupSimpleSwitcherPaneView();
					else if (tabIndex == 3) win.SetupShowView();
				}
				// ReSharper restore PossibleNullReferenceException
			}
		}
	}
}
