/*
 * Partial TCHDLive window class. It builds the window's visual tree in code, seeds the session's
 * data-link keys, routes ME pane shortcuts, and releases its owned servers on dispose. The nested
 * TcWndproc hooks the window's message procedure and loads cursors. It also runs a background
 * thread that takes queued window messages from a blocking collection and posts each one back to
 * the UI dispatcher. On close, ClosingThreadProc may wait, then start a foreground thread that
 * launches a configured process after a delay, retrying with different creation flags if the first
 * attempt fails.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml.Linq;
using FrameWork.Communication4.CLR;
using static FrameWork.Data.WebServer.dictionary;
using FrameWork.Win32Utilities;
using FrameWork.Versions.CLR;
using Framework.UI;
using Framework.UI.Localization;
using FrameWork.Debug.CLR;
using Components.UI.AudioMixer;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Switcher;
using Components.UI.Styles;
using Components.UI.VideoControls;
using Components.UI.Shortcuts;
using Components.UI.Services.Views;
using Components.UI.IsoMonitors;
using Components.UI.CG;
using Components.UI.Ext;
using ICommand = Components.UI.Services.Interfaces.Entities.ICommand;

namespace Modules.UI
{
	// The namespace Utilities (020's Utilities.VideoEffect) would hide 002's class.
	using Utilities = FrameWork.Win32Utilities.Utilities;
	public partial class TCHDLive : Window, I_PreviewHandler, ITitleEditOwner, IShortcutProvider, ITCHDLiveService, IExtApp, ControlsHelper.IHasSwitcherHwnd, IDisposable
	{
		/// <summary>
		/// The value is read from TopBarControl on every get; the window keeps no copy of it.
		/// </summary>
		public double BoostNonNativeClipsDb
		{
			get { return TopBarControl.BoostNonNativeClipsDb; }
		}

		/// <summary>
		/// The explicit interface member hands out the same object as the public TimecodeServer
		/// property.
		/// </summary>
		ITimecodeServer ITCHDLiveService.TimecodeServer
		{
			get { return this.TimecodeServer; }
		}

		private void OnMEPaneShortcutTriggered(object sender, ShortcutEventArgs e)
		{
			// Names other than the two handled cases fall through and do nothing.
			switch (e.ShortcutName)
			{
				case "me_pane_show":

					// The value must be a boxed bool; null or any other type leaves the pane
					// unchanged.
					if (e.Value is bool)
					{
						var isVisible = (bool) e.Value;

						if (isVisible)
						{
							ShowMEPane();
						}
						else
						{
							HideMEPane();
						}
					}

					break;
				case "me_pane_toggle":

					// Flip switch.
					if (MePane.IsVisible)
					{
						HideMEPane();
					}
					else
					{
						ShowMEPane();
					}
					break;
			}
		}

		#region Undo Redo button code
		private void ME_Pane_Expander_Button_LayoutUpdated(object sender, EventArgs e)
		{
		}

		private void ME_Pane_Collapser_Button_LayoutUpdated(object sender, EventArgs e)
		{
		}

		private void MEPaneButtonRedoUndoSetup2(Button btn, ref OnyxButton BtnUndo, ref OnyxButton BtnRedo)
			{

			}

		private void OnUndoClicked(object sender, RoutedEventArgs e)
		{
			// Undo and redo are delegated to the switcher view model's actions; the window holds
			// no undo state.
			SwitcherViewModel.UndoAction.Invoke();
		}

 		private void OnRedoClicked(object sender, RoutedEventArgs e)
		{
			SwitcherViewModel.RedoAction.Invoke();
		}
		#endregion

		#region Methods

		/// <summary>
		/// The session is cleared first if it cannot be loaded. The method then builds a key/value
		/// map from the saved datalink_defaults, fills in the title defaults and blank web keys,
		/// and passes the whole map to DataLinkState.SetKeys in one call.
		/// </summary>
		private void InitIxteZoSession()
		{
			if (!SessionHandler.GetSessionHandler().SessionIsLoadable())
			{
				SessionHandler.GetSessionHandler().ClearSession();
			}

			var notReset = new Dictionary<string, string>();
			// The ?? fallback gives an empty element, so xml is never null here; an empty element
			// fails HasElements and the map starts out empty.
			XElement xml   = SessionHandler.GetSessionHandler().GetXmlElement("datalink_defaults") ?? new XElement("datalink_defaults");
			if (xml != null && xml.HasElements)
			{
				var elements = xml.Elements("default");
				if (elements != null)
				{
					string key = string.Empty;
					string value = string.Empty;
					{
						foreach (XElement element in elements)
						{
							if (element.Attribute("key") != null && element.Attribute("value") != null)
							{
								key = element.Attribute("key").Value;
								value = element.Attribute("value").Value;
								// Entries with an empty key are skipped, and duplicates keep the
								// first value. For example, defaults A=X then A=Y leave A=X.
								if (!string.IsNullOrEmpty(key) && !notReset.ContainsKey(key))
									notReset.Add(key, value);
							}
						}
					}
				}
			}

			if (!notReset.ContainsKey("Session Title Name"))
				notReset.Add("Session Title Name", LocalizedString.GetStringResource("DefaultSessionTitleName"));
			if (!notReset.ContainsKey("Session Title Description"))
				notReset.Add("Session Title Description", LocalizedString.GetStringResource("DefaultSessionTitleDescription"));
			if (!notReset.ContainsKey("Session Title Image"))
			{
				string sessionImageFile = string.Empty;

				var scratchDirs = Components.UI.Config.DirectoryProperties.GetDirectories(DirectoryProperties.ShortcutType.SCRATCH);

				foreach (string scratchDir in scratchDirs)
				{
					// The first scratch directory that contains the default title image wins. If
					// none has it, an empty path is stored.
					string tempImageFile = Path.Combine(scratchDir, @"Default\Default Title Image.png");
					if (File.Exists(tempImageFile))
					{
						sessionImageFile = tempImageFile;
						break;
					}
				}

				notReset.Add("Session Title Image", sessionImageFile);
			}

			//GET current webkey values
			var currentkeys = m_TCHDCommand.DataLinkState.GetCurrentKeys();

			// i runs from 1 to 12, and "{0:00}" yields "WebKey 01" through "WebKey 12". A key is
			// added blank only if it has neither a current value nor a saved default.
			for (var i = 1; i < 13; i++)
			{
				var key = string.Format("WebKey {0:00}", i);

				//IF the key has no current value
				if(!currentkeys.Contains(key) && !notReset.ContainsKey(key))
				{
					//Add blank key and value
					notReset.Add(key, "");
				}
			}

			//Run the webkey stuff
			m_TCHDCommand.DataLinkState.SetKeys(notReset);

		}
		#endregion

		#region properties

		/// <summary>
		/// The parent is stored by ShortcutsManager against this window rather than in a field
		/// here.
		/// </summary>
		public IShortcutProvider ParentShortcutsProvider
		{
			get { return ShortcutsManager.GetParent(this); }
			set { ShortcutsManager.SetParent(this, value); }
		}

		public TimecodeServer TimecodeServer
		{
			get { return m_TimecodeServer; }
		}

		public AudioMixer4 AudioMixer
		{
			set {  m_AudioMixer = value; }
			get {  return m_AudioMixer; }
		}
		#endregion //properties

		#region IShortcutProvider Members

		public string ShortcutPrefix
		{
			get { return ShortcutsManager.GetPrefix(this); }
			set { ShortcutsManager.SetPrefix(this, value); }
		}
		public IShortcutsService ShortcutsService { get; set; }

		/// <summary>
		/// The lower tab pane is the only child provider; a new array is built on each get.
		/// </summary>
		public IShortcutProvider[] ShortcutProviderChildren
		{
			get { return new IShortcutProvider[] { m_LowerTabPane}; }
		}

		public ICommand[] Commands
		{
			// Returns a new empty array on each call, so the window registers no commands of its
			// own.
			get { return new ICommand[0] { }; }
		}

		public void ShortcutsRegisterBegin()
		{
			return;
		}

		public void ShortcutsRegisterEnd()
		{
			return;
		}
		#endregion

		#region delegate methods

		#region ITCHDLiveService Members

		public IntPtr GetSwitcherHandle()
		{
			// The stored switcher preview handle is converted to IntPtr.
			return (IntPtr)_TcModel.DisplaySettings.SwitcherWindows.HwndPreviews;
		}

		#endregion

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		/// <summary>
		/// _Disposed makes repeat calls do nothing. Managed members are disposed only when
		/// disposing is true. The queues, model and dictionary are disposed without a null check,
		/// while the servers, command object and window hook are checked first.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_Disposed)
			{
				if (disposing)
				{
					_ShortcutStatesFc4Queue.Dispose();
					_TallyPageQueue.Dispose();
					_TcModel.Dispose();
					_pgDict.Dispose();

					if (m_TimecodeServer != null)
						m_TimecodeServer.Dispose();

					if (m_SwitcherEventsServer != null)
						m_SwitcherEventsServer.Dispose();
					
					if (m_ServiceDelegate != null)
						m_ServiceDelegate.Dispose();

					if (m_TCHDCommand != null)
						m_TCHDCommand.Dispose();

					if (m_HWOutResponseServer != null)
						m_HWOutResponseServer.Dispose();

					if (m_AudioEffectsResponseServer != null)
						m_AudioEffectsResponseServer.Dispose();

					if (_TcWndProc != null)
						_TcWndProc.Dispose();

				}
				_Disposed = true;
			}
		}

		/// <summary>
		/// The finalizer passes false, so it only marks the object disposed and touches no managed
		/// members.
		/// </summary>
		~TCHDLive()
		{
			Dispose(false);
		}

		#region Windows Functions

		public partial class TcWndproc : IDisposable
		{
			const int WM_DEVICECHANGE = 537;
			const int DBT_DEVICEARRIVAL = 0x8000;
			const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

			const int WM_SIZE = 5;
			const int WM_ACTIVATE = 6;
			const int WM_SETFOCUS = 7;
			const int WM_MOUSEMOVE = 0x200;
			const int WM_MOUSELEAVE = 0x2A3;
			const int WM_LBUTTONDOWN = 513;
			const int WM_LBUTTONDBLCLK = 0x0203;
			const int WM_RBUTTONDOWN = 516;
			const int WM_LBUTTONUP = 514;
			const int WM_RBUTTONUP = 517;
			const int WM_USER = 1024;
			const int WM_WELLEDEX_CONTEXT_MENU = WM_USER + 2000;
			const int WM_WELLEDEX_LBUTTONDOWN = WM_USER + 2001;
			const int WM_WELLEDEX_LBUTTONUP = WM_USER + 2002;
			const int WM_WINDOWPOSCHANGING = 0x0046;
			const int WELLEDEX_FORWARDED_MOUSEMOVE = 0x4000;
			const int WM_GESTURE = 0x0119;
			const int WM_POINTERDOWN = 0x0246;
			const int WM_TOUCH = 0x0240;

			HwndSourceHook _hwndSourceHook;

			Thread _WndProcessorThread;
			bool _Disposed = false;


			/// <summary>
			/// The hook side queues messages here, and WndProcessor blocks on Take until one
			/// arrives.
			/// </summary>
			BlockingCollection<WndProcMsg> _WindProcMsgs = new BlockingCollection<WndProcMsg>();
			bool _IsExiting = false;
			Point _mouseDownLocation = new Point(Double.MinValue, Double.MinValue);
			float _audioSliderAccumulatedDelta = 0.0f;

			DateTime _lastSliderUpdate = DateTime.MinValue;

			[DllImport("user32.dll")]
			private static extern IntPtr SetCapture(IntPtr hWnd);
			[DllImport("user32.dll")]
			private static extern bool ReleaseCapture();

			[DllImport("user32.dll")]
			private static extern bool RegisterTouchWindow(IntPtr hwnd, ulong flags);

			private TCHDLive _tchd = null;

			[DllImport("user32")]
			private static extern bool GetTouchInputInfo(IntPtr hTouchInput, int cInputs,
				[In, Out] TOUCHINPUT[] pInputs, int cbSize);

			[DllImport("user32.dll")]
			private static extern bool CloseTouchInputHandle(IntPtr hTouchInput);

			[DllImport("kernel32", SetLastError = true)]
			private static extern uint GetLastError();

			bool _isDraggingAnyAudioSlider = false;

			IntPtr _NSCursor = IntPtr.Zero;
			IntPtr _ArrowCursor = IntPtr.Zero;
			IntPtr _BlueArrowCursor = IntPtr.Zero;
			IntPtr _ComboCursor = IntPtr.Zero;

			const int IDC_SIZENS = 32645;
			const int IDC_ARROW = 32512;

			const int IDC_APPSTARTING = 32650;

			IntPtr _LastCursorSet = IntPtr.Zero;

			/// <summary>
			/// The embedded resource is copied to a temp file because LoadCursorFromFile takes a
			/// path. The file is deleted after loading. Any exception, including a missing resource
			/// whose null stream fails on CopyTo, is logged and yields IntPtr.Zero.
			/// </summary>
			public static IntPtr LoadCursorFromResource(string resourceName)
			{
				IntPtr hIdc = IntPtr.Zero;

				try
				{
					System.IO.Stream resStream =
						Assembly.GetExecutingAssembly().
							GetManifestResourceStream(resourceName);

					string tmpfile = System.IO.Path.GetTempFileName();
					using (var fs = System.IO.File.Create(tmpfile))
					{
						resStream.CopyTo(fs);
					}

					hIdc = LoadCursorFromFile(tmpfile);
					System.IO.File.Delete(tmpfile);
				}
				catch
				{
					Utilities.FrameworkDebugOutput
						("Unable to load cursor: " + resourceName, "WPF");

				}

				return hIdc;
			}

			[DllImport("User32.dll", CharSet = CharSet.Ansi, 
						BestFitMapping = false, ThrowOnUnmappableChar = true)]
			static extern IntPtr LoadCursorFromFile(String str);

			bool _doubleTouch = false;

			/// <summary>
			/// The window must already have a handle, since HwndSource.FromHwnd needs it to attach
			/// the hook. The processor thread is marked background, so it does not keep the process
			/// alive at exit.
			/// </summary>
			public TcWndproc(TCHDLive mainWindow)
			{
				_tchd = mainWindow;

				HwndSource _hwndWPF = HwndSource.FromHwnd
					(new WindowInteropHelper(_tchd).Handle);

				_hwndSourceHook = new HwndSourceHook(WndProc);
				_hwndWPF.AddHook(_hwndSourceHook);

				_NSCursor = Common.NativeMethods.LoadCursor(IntPtr.Zero, IDC_SIZENS);
				_ArrowCursor = Common.NativeMethods.LoadCursor(IntPtr.Zero, IDC_ARROW);
				_BlueArrowCursor = LoadCursorFromResource("Modules.UI.Cursors.TCBlueSingle.cur");
				_ComboCursor = Common.NativeMethods.LoadCursor
					(IntPtr.Zero, IDC_APPSTARTING);

				_WndProcessorThread = new Thread(WndProcessor);
				_WndProcessorThread.Name = "WndProccessor";

				_WndProcessorThread.IsBackground = true;
				_WndProcessorThread.Start();

			}

			public void CleanUpForExit()
			{
				// A zero handle means the window is already gone, so there is no hook to remove.
				if (new WindowInteropHelper(_tchd).Handle != IntPtr.Zero)
				{
					HwndSource _hwndWPF = HwndSource.FromHwnd(new WindowInteropHelper(_tchd).Handle);
					if (_hwndSourceHook != null)
						_hwndWPF.RemoveHook(_hwndSourceHook);
				}
			}

			public void HandleTcMouseUp()
			{
				// Clears the slider-drag and mouse-down flags on every preview window, along with
				// the shared drag flag.
				foreach (var thePreviewWindow in _tchd.m_PreviewRECTS)
				{
					thePreviewWindow.VideoSource.WindowSettings.IsDraggingAudioSlider = false;
					thePreviewWindow.VideoSource.WindowSettings.IsMousingDown = false;
					_isDraggingAnyAudioSlider = false;
				}
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}
			/// <summary>
			/// No resources are released here; the method only sets the disposed flag.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				if (!_Disposed)
				{
					if (disposing)
					{
					}
					_Disposed = true;
				}
			}

			~TcWndproc()
			{
				Dispose(false);
			}

			/// <summary>
			/// The message fields are copied into locals before being captured. BeginInvoke at
			/// Normal priority runs ProcessWindowsMessage on the UI thread in queue order. An
			/// exception is logged with its line number plus a high-priority notification, and the
			/// loop keeps running. _IsExiting is checked only between takes.
			/// </summary>
			private void WndProcessor()
			{
				while (!_IsExiting)
				{
					try
					{
						WndProcMsg msg = _WindProcMsgs.Take();
						IntPtr hWnd = msg.Hwnd;
						int Msg = msg.Msg;
						IntPtr wParam = msg.wParam;
						IntPtr lParam = msg.lParam;

						_tchd.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
							(Action)(() => ProcessWindowsMessage(Msg, wParam, lParam)));
					}
					catch (Exception exc) 
					{
						StackTrace m_st = new StackTrace(exc, true);
						int CIDX = 0;

						// The loop stops at the first frame that carries a line number; CIDX stays
						// 0 when no frame has line info.
						for (int x = 0; (CIDX < 1 && x < m_st.FrameCount); x++)
						{
							CIDX = m_st.GetFrame(x).GetFileLineNumber();
						}
						DebugOut.FrameworkDebugOutput("Exception on Line Number: " + CIDX, "WPF");
					
						Utilities.FrameworkDebugOutput(exc.ToString(), "WPF");
						NotificationSystem.Instance.AddMessage("Wndproc Exception Logged.", PriorityLevel.HIGH);
					}
				}
			}
		}

		#endregion

		#region Layout

		/// <summary>
		/// Builds the visual tree in code and wires the window events and title-edit command
		/// bindings. The expander templates are applied as each button is created. Each
		/// ItemsControl gets its own template from CreateIsoMonitorTemplate. The three popups are
		/// hosted in LayoutRoot, and LayoutRoot becomes the window content last.
		/// </summary>
		public void InitializeComponent()
		{
			IxteZo_HD = this;
			IxteZo_HD.Loaded += OnTCHDLoaded;
			IxteZo_HD.Unloaded += OnTCHDDestroyed;
			IxteZo_HD.Closed += OnClosed;
			IxteZo_HD.Closing += OnClosing;
			IxteZo_HD.PreviewMouseDown += TcPreviewMouseDown;
			IxteZo_HD.PreviewMouseUp += TcPreviewMouseUp;
			IxteZo_HD.KeyUp += OnIxteZoKeyUp;
			IxteZo_HD.ContentRendered += OnContentRendered;

			var titleEditOpenBinding = new CommandBinding(TitleEditCommands.Open);
			titleEditOpenBinding.CanExecute += TitleEditOpenCanExecute;
			titleEditOpenBinding.Executed += TitleEditOpenExecuted;
			CommandBindings.Add(titleEditOpenBinding);

			var titleEditCloseBinding = new CommandBinding(TitleEditCommands.Close);
			titleEditCloseBinding.CanExecute += TitleEditCloseCanExecute;
			titleEditCloseBinding.Executed += TitleEditCloseExecuted;
			CommandBindings.Add(titleEditCloseBinding);

			LayoutRoot = new Grid();

			MultiviewContainer = new Grid();
			WorkspaceMultiview1 = new ItemsControl { ItemTemplate = CreateIsoMonitorTemplate(OnMultiviewIsoMonitorLoaded) };
			MultiviewContainer.Children.Add(WorkspaceMultiview1);
			LayoutRoot.Children.Add(MultiviewContainer);

			MultiviewOutContainer2 = new Grid();
			WorkspaceMultiview2 = new ItemsControl { ItemTemplate = CreateIsoMonitorTemplate(OnMultiviewIsoMonitorLoaded) };
			MultiviewOutContainer2.Children.Add(WorkspaceMultiview2);
			LayoutRoot.Children.Add(MultiviewOutContainer2);

			MultiviewOutContainer3 = new Grid();
			WorkspaceMultiview3 = new ItemsControl { ItemTemplate = CreateIsoMonitorTemplate(OnMultiviewIsoMonitorLoaded) };
			MultiviewOutContainer3.Children.Add(WorkspaceMultiview3);
			LayoutRoot.Children.Add(MultiviewOutContainer3);

			CaseDisplayContainer = new Grid();
			WorkspaceCaseDisplay = new ItemsControl { ItemTemplate = CreateIsoMonitorTemplate(OnCaseDisplayMonitorLoaded) };
			CaseDisplayContainer.Children.Add(WorkspaceCaseDisplay);
			LayoutRoot.Children.Add(CaseDisplayContainer);

			TCXDLiveTab = new Grid();
			LayoutRoot.Children.Add(TCXDLiveTab);

			GridForTopBar = new Grid();
			TCXDLiveTab.Children.Add(GridForTopBar);

			Monitors_Grid = new Grid();
			WorkspaceMain = new ItemsControl { ItemTemplate = CreateIsoMonitorTemplate(OnMainIsoMonitorLoaded) };
			Monitors_Grid.Children.Add(WorkspaceMain);
			TCXDLiveTab.Children.Add(Monitors_Grid);

			var monitorsSplitter = new GridSplitter();
			monitorsSplitter.DragDelta += OnGridSplitterDragDelta;
			monitorsSplitter.MouseDoubleClick += OnGridSplitterDoubleClick;
			TCXDLiveTab.Children.Add(monitorsSplitter);

			UI_Dockpanel = new DockPanel();
			TCXDLiveTab.Children.Add(UI_Dockpanel);

			MEPane_Tabs_grid = new Grid();
			UI_Dockpanel.Children.Add(MEPane_Tabs_grid);

			ME_Pane_Expander_Button = new DraggableButton();
			// Its template holds the ghost tabs and the memory gauge that OnConfigProcessed and the Loaded handlers look up by name.
			ME_Pane_Expander_Button.Template = (ControlTemplate)FindResource("MePaneExpanderTemplate");
			ME_Pane_Expander_Button.ApplyTemplate();
			ME_Pane_Expander_Button.Click += OnMEExpandClicked;
			ME_Pane_Expander_Button.DragDelta += OnGridSplitterDragDelta;
			MEPane_Tabs_grid.Children.Add(ME_Pane_Expander_Button);

			ME_Pane_Collapser_Button = new DraggableButton();
			ME_Pane_Collapser_Button.Click += OnMECollapsedClicked;
			ME_Pane_Collapser_Button.DragDelta += OnGridSplitterDragDelta;
			MEPane_Tabs_grid.Children.Add(ME_Pane_Collapser_Button);

			SimpleStandardShow_Tabs_stack = new StackPanel();
			MEPane_Tabs_grid.Children.Add(SimpleStandardShow_Tabs_stack);

			SimpleStandardShow_tabs_grid = new Grid();
			SimpleStandardShow_Tabs_stack.Children.Add(SimpleStandardShow_tabs_grid);

			ParentTabControl_SimpleTabs = new TabControl();
			SimpleStandardShow_tabs_grid.Children.Add(ParentTabControl_SimpleTabs);

			StandardTab_grid = new Grid();
			Standard_Tab = new OnyxLowerTabItem { Content = StandardTab_grid };
			Standard_Tab.AddHandler(Selector.SelectedEvent, new RoutedEventHandler(SpoofTabShortcutII));
			Standard_Tab.PreviewMouseDown += OnSelectorClickedII;
			ParentTabControl_SimpleTabs.Items.Add(Standard_Tab);

			SimpleTab_grid = new Grid();
			Simple_Tab = new OnyxLowerTabItem { Content = SimpleTab_grid };
			Simple_Tab.AddHandler(Selector.SelectedEvent, new RoutedEventHandler(SpoofTabShortcutII));
			Simple_Tab.PreviewMouseDown += OnSelectorClickedII;
			ParentTabControl_SimpleTabs.Items.Add(Simple_Tab);

			ShowTab_grid = new Grid();
			Show_Tab = new OnyxLowerTabItem { Content = ShowTab_grid };
			Show_Tab.AddHandler(Selector.SelectedEvent, new RoutedEventHandler(SpoofTabShortcutII));
			Show_Tab.PreviewMouseDown += OnSelectorClickedII;
			ParentTabControl_SimpleTabs.Items.Add(Show_Tab);

			Undo_Redo_grid = new Grid();
			MEPane_Tabs_grid.Children.Add(Undo_Redo_grid);

			Undo_Redo_Stack = new StackPanel { Orientation = Orientation.Horizontal };
			Undo_Redo_grid.Children.Add(Undo_Redo_Stack);

			Undo = new OnyxButton();
			Undo.Click += OnUndoClicked;
			Undo_Redo_Stack.Children.Add(Undo);

			Redo = new OnyxButton();
			Redo.Click += OnRedoClicked;
			Undo_Redo_Stack.Children.Add(Redo);

			SimpleBorders_grid = new Grid();
			MEPane_Tabs_grid.Children.Add(SimpleBorders_grid);

			Show_border = new Border();
			SimpleBorders_grid.Children.Add(Show_border);
			Standard_border = new Border();
			SimpleBorders_grid.Children.Add(Standard_border);
			Simple_border = new Border();
			SimpleBorders_grid.Children.Add(Simple_border);

			this.MePane = new MePane();
			UI_Dockpanel.Children.Add(this.MePane);

			Main_Switcher_Area = new Grid();
			UI_Dockpanel.Children.Add(Main_Switcher_Area);

			Media_grid = new Grid();
			UI_Dockpanel.Children.Add(Media_grid);

			MEDIA_Pane_Expander_Button = new DraggableButton();
			// Its template holds the panels that OnConfigProcessed fills with the lower tabs' buttons;
			// applied now, so they are found before the first layout.
			MEDIA_Pane_Expander_Button.Template = (ControlTemplate)FindResource("MediaPaneExpanderTemplate");
			MEDIA_Pane_Expander_Button.ApplyTemplate();
			MEDIA_Pane_Expander_Button.Click += OnMediaExpanderClicked;
			MEDIA_Pane_Expander_Button.DragDelta += OnGridSplitterDragDelta;
			Media_grid.Children.Add(MEDIA_Pane_Expander_Button);

			MEDIA_Pane_Collapser_Button = new DraggableButton();
			MEDIA_Pane_Collapser_Button.Click += OnMediaExpanderClicked;
			MEDIA_Pane_Collapser_Button.DragDelta += OnGridSplitterDragDelta;
			Media_grid.Children.Add(MEDIA_Pane_Collapser_Button);

			MediaPane = new Grid();
			UI_Dockpanel.Children.Add(MediaPane);

			LowerTabContentControl = new ContentControl();
			UI_Dockpanel.Children.Add(LowerTabContentControl);

			TheOutputConfigPanel = new OutputConfigPanel();
			TheOutputConfigPopup = new Popup { Child = TheOutputConfigPanel };
			TheOutputConfigPopup.Opened += OnConfigPopupOpened;
			TheOutputConfigPopup.Closed += OnConfigPopupClosed;
			LayoutRoot.Children.Add(TheOutputConfigPopup);

			TheConfigPanel = new ConfigPanel();
			TheConfigPopup = new Popup { Child = TheConfigPanel };
			TheConfigPopup.Opened += OnConfigPopupOpened;
			TheConfigPopup.Closed += OnConfigPopupClosed;
			LayoutRoot.Children.Add(TheConfigPopup);

			TheWorkspacesProcampPanel = new MonitorProcampPanel();
			TheWorkspacesProcampPanel.SwitcherDisplaySettings = SwitcherDisplaySettings;
			TheWorkspacesProcampPopup = new Popup { Child = TheWorkspacesProcampPanel };
			LayoutRoot.Children.Add(TheWorkspacesProcampPopup);

			Content = LayoutRoot;
		}

		// Every monitor shares one freeze/live command set, which sends the inputs' frozen state to the switcher.
		private static readonly FreezeCommandMaster TheFreezeCommands = new FreezeCommandMaster("switcher:command");

		/// <summary>
		/// Called once per ItemsControl, so each gets its own template, but every generated
		/// IsoMonitorLayout gets the supplied Loaded handler and the same static freeze command
		/// set.
		/// </summary>
		private static DataTemplate CreateIsoMonitorTemplate(RoutedEventHandler loadedHandler)
		{
			var monitorFactory = new FrameworkElementFactory(typeof(IsoMonitorLayout));
			monitorFactory.AddHandler(FrameworkElement.LoadedEvent, loadedHandler);
			monitorFactory.SetValue(IsoMonitorLayout.FreezeCommandsProperty, TheFreezeCommands);
			// Each monitor takes its item (its DataContext) as its IsoMonitorData.
			monitorFactory.SetBinding(IsoMonitorLayout.IsoMonitorDataProperty, new System.Windows.Data.Binding());
			return new DataTemplate { VisualTree = monitorFactory };
		}

		#endregion

		/// <summary>
		/// Thin wrapper that runs session initialisation.
		/// </summary>
		private void InitIxteZoSessionTask() => InitIxteZoSession();

		private void ClosingThreadProc()
		{
			// The 2-second wait happens only when the setting is exactly "true".
			if (FrameWork.Versions.CLR.Access.Setting("/dwm_manager/is_enabled") == "true")
				Thread.Sleep(2000);

	// if we came from a launcher, start that app
	ExitFromLauncher();
	try
	{
				if (this.m_ProcessToLaunchOnExit != null)
				{
					// IsBackground is false so the process stays alive until the delayed launch
					// has run. Any exception while starting the thread is swallowed.
					Thread t = new Thread(GoodbyeCruelWorld);
					t.IsBackground = false;
					t.Name = "LiveTab Exit Thread";
					t.Start();

				}
			}
			catch
			{
			}
		}

		private void GoodbyeCruelWorld()
		{
			try
			{
				// Waits 2.5 seconds before trying to start the exit process.
				Thread.Sleep(2500);

				NativeProcess.PROCESS_INFORMATION pi;
				pi = new NativeProcess.PROCESS_INFORMATION();
				NativeProcess.STARTUPINFOEX sup;
				sup = new NativeProcess.STARTUPINFOEX();

				// The first attempt passes 0x01000000 as the creation flags. If it fails, the
				// launch is retried with no flags, and the retry's result is ignored. Exceptions
				// are swallowed.
				bool bSuccess1 = NativeProcess.CreateProcess(m_ProcessToLaunchOnExit, m_ExitProcessArgs, IntPtr.Zero, IntPtr.Zero,
																	false, 0x01000000u, IntPtr.Zero,
																	null, ref sup, ref pi);
				if (!bSuccess1)
				{
					NativeProcess.CreateProcess(m_ProcessToLaunchOnExit, m_ExitProcessArgs, IntPtr.Zero, IntPtr.Zero,
															false, 0u, IntPtr.Zero,
															null, ref sup, ref pi);
				}
		}
		catch
		{
			}
		}
		private void OnRequestStreamSourceSetup(object sender, EventArgs e)
		{
			// The output config is opened first, then its Outputs tab is selected.
			OnRequestOutputConfig(sender, e);
			TheOutputConfigPanel.SelectTab(OutputConfigPanel.OutputTabType.Outputs);
		}

		private void OnAudioMixerCreated(object sender, EventArgs e)
		{
			// Audio mixer setup runs only once the mixer reports that it has been created.
			SetUpAudiomixer();
		}

		#endregion
	}
}
