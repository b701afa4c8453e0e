/*
 * Keeps the UI-wide state of a video switcher in static members: debug flags, default source
 * names, page and bank state, one SwitcherViewModel per switcher pane, and paired
 * outgoing/incoming SimulatedInputData objects. The static constructor reads the DSK counts and
 * the column list, builds the simulated input twins and the list of available DSKs, and, outside
 * the designer, attaches its shortcut handlers. Construct then builds the main, virtual-input and
 * PREVIZ view models and raises the view-models-created events. Outgoing edits are sent as XML
 * once RefreshAlreadyCalled is set. Incoming switcher updates pass through IncomingMessage,
 * CopyLatest and SetSimulatedInputData into the incoming twins. The first such update marks the
 * preset loaded and publishes the web page XML built by UpdatePage and GetSwitcherXML.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Services;
using Components.UI.Styles;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Switcher.Models;
using FrameWork.Communication3.CLR;
using FrameWork.Versions.Base.CLR;
using FrameWork.Versions.CLR;
using Framework.UI;
using Framework.UI.Video.WebServer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace Components.UI.Switcher
{
	/// <summary>
	/// Every member of Switcher is static, so all panes, handlers and background tasks in the
	/// process share the same flags, lists and simulated input data.
	/// </summary>
	public class Switcher
	{
		#region constants

		//PrintVariables
		internal static bool bPrindOutgoingXML = false;
		/// <summary>
		/// These print flags all start false; of them, bPrindOutgoingXML above is read here, copied
		/// into ControlsHelper.CheckForAnyErrors by the static constructor.
		/// </summary>
		internal static bool bPrintIncomingXML = false;
		internal static bool bPrintLoadedSession = false;
		internal static bool bPrintSavedSession = false;
		internal static bool bPringProcessSrcChanges = false;
		internal static bool bPreVizTAKE = false;
		internal static bool DebugSendingXML = false;

		public static bool bPrintAutoPlay = false;
		public static bool bPrintAudioFollow = false;
		internal static bool bPrintColorGroup = false;

		internal static bool PrintCSSwitcherButtons = false;
		internal static bool PrintColumnInfo = false;
		internal static bool bPrintOutUndoRedoChange = false;
		internal static bool bPrintLiveSetSetPreview = false;
		internal static bool ShowSwitcherBtnUI = false;             // Toggles visibility of switcher page button
		internal static bool bUITBarValue = false;
		internal static bool bPrintCompBinLiveSet = false;
		internal static bool bMRE = false;
		internal static bool RequestedPage = false;
		internal static bool ShowCompBinAction = false;
		internal static bool bPrintDSKsLoadState = false;

		public static bool bStartStopWatch = false;
		public static bool bPrintWebSwitcherXML = false;
		// Set to true if any InOut column is an IP source
		internal static bool IPSourcesExist = false;
		//END_PrintVariables

		internal static bool bIgnoreResetRefCount = false;       //ignore ResetRefCount
		public static bool PrintPresetLoading = false;
		public static double SwitcherTBarBrightness = 1.05;

		public static int iMain_num_dsks = 0;                    // Value 0 prevents problems before set in constructor...
		public static int iME_num_dsks = 0;                      // Value 0 prevents problems before set in constructor...
		/// <summary>
		/// Set by the static constructor as background + keys + fade to black, so 4 main DSKs give
		/// 6. Stays 0 in the designer or without an Application, because the constructor returns
		/// before computing it.
		/// </summary>
		public static int iTotalMainTBars = 0;
		public static int iTotalMETBarsPerSwitcherPane = 0;

		internal static readonly int DEFAULT_DECIMATION_FACTOR = 4;
		internal static readonly int SET_DECIMATION_FACTOR = 1;

		/// <summary>
		/// Assigned in Construct with the "UI|switcher:response" name; holding the reference here
		/// keeps that server object reachable.
		/// </summary>
		private static SwitcherServer m_SwitcherServer = null;

		/// <summary>
		/// Set to true under objLock by whichever of SendXMLRefresh or
		/// SwitcherdAskedToBuildXMLStateAndSend runs first. Until then IncomingMessage discards
		/// every message and the parameterless SendXML sends nothing; no code here sets it back to
		/// false.
		/// </summary>
		public static volatile bool RefreshAlreadyCalled = false;     //indicates that libUI has already communicated switcher status
		public static volatile bool StartCheckingRefCount = false;
		public static volatile bool ModuleRefreshCalled = false;      //indicates that switcher module has already been asked to communicate its switcher status
		/// <summary>
		/// Set by OnSwitcherModuleReady, but only when at least one SwitcherModuleReady handler is
		/// attached at that moment.
		/// </summary>
		public static volatile bool IsSwitcherModuleReady = false;    //SwitcherModuleReady event has been raised by the switcher module

		/// <summary>
		/// Set by Switcher_FinishedLoading, the handler the static constructor attaches to
		/// FinishedLoading.
		/// </summary>
		public static volatile bool bFinishedLoading = false;         //Standard data load has been performed
		/// <summary>
		/// Set to true by DoFirstTimeOnly when the first incoming switcher update is applied. It
		/// gates SwitchToPage, UpdatePage and the alt-key handler, so none of them acts before the
		/// module has reported its state.
		/// </summary>
		public static volatile bool bLoadedAllSwitcherPreset = false;
		/// <summary>
		/// Becomes true about 555 ms after bLoadedAllSwitcherPreset, from a continuation on a
		/// thread-pool thread.
		/// </summary>
		public static volatile bool bLoadedAllSwitcherPresetSpecial = false;
		/// <summary>
		/// Set by OnSwitcherLoadedEvent only when SwitcherLoadedEvent has a subscriber.
		/// </summary>
		public static volatile bool SwitcherLoaded = false;
		#endregion

		#region Properties
		// GPU memory trackers
		public static Position_Value<double> GPUMemory1 = new Position_Value<double>(0.0);
		public static Position_Value<double> GPUMemory2 = new Position_Value<double>(0.0);

		public static bool bMETabOpenedFirstTime = false;

		// Indicates whether the Gemini surface is connected
		public static bool IsGeminiConnected = false;

		/// <summary>
		/// Held true while SwitchToPage updates the bank buttons and view pages, then cleared
		/// before BankChanged is raised.
		/// </summary>
		public static bool IgnoreBanks = false;
		#endregion

		/// <summary>
		/// Assigned SwitcherOutXmlMsg.Instance by the static constructor, after the designer check,
		/// so it stays null in design mode; CutToBlack tests it for null for that reason.
		/// </summary>
		public static SwitcherOutXmlMsg switcher_outgoing_xml_msgs = null;
		public static volatile bool IsSwitcherViewModelsCreated = false;            //We want the Shortcuts system to know when our viewmodels are complete and initialised

		/// <summary>
		/// Both processors are assigned in Construct, not in the static constructor, so they are
		/// null until Construct has run. The delayed action in DoFirstTimeOnly uses the incoming
		/// one.
		/// </summary>
		public static ProcessSourceChanges process_Outgoing_Source_Changes;         //established for messages going OUT of libUI and into the switcher
		public static ProcessSourceChanges process_Incoming_Source_Changes;         //established for messages coming IN of the switcher and into the libUI
		public static bool DebugAUTOPLAY = false;
		/// <summary>
		/// Created in Construct just before the view-models-created events are raised.
		/// </summary>
		public static ProcessTally processTallyLights = null;

		/// <summary>
		/// Set by SwitcherExit before any view model is told to save its state.
		/// </summary>
		public static volatile bool bSwitcherExiting = false;		//indicates that libUI has been asked to exit

		/// <summary>
		/// Assigned by the static constructor as 1 + main keys + (1 + ME keys) per virtual input
		/// column. With 4 main keys, 4 ME keys and 2 virtual inputs that is 1 + 4 + 5 * 2 = 15.
		/// Stays 0 in design mode.
		/// </summary>
		public static readonly int iTotalNumberOfDSKs;
		public static readonly int MA_COMP_A;
		public static readonly int MA_COMP_B;
		public static readonly int ME_COMP_A;
		public static readonly int ME_COMP_B;

		/// <summary>
		/// Construct adds the main view model first and then V1 to V8 in that order, when present.
		/// UpdatePage relies on this: index 0 is the main pane, and Skip(1) yields the virtual
		/// inputs. The PREVIZ model is kept in PREVIZSwitcherVIewModel instead.
		/// </summary>
		public static List<SwitcherViewModel> ListOfTheSwitcherViewModels = new List<SwitcherViewModel>();
		/// <summary>
		/// SwitchToPage walks this list to set each view's bank buttons and button page.
		/// </summary>
		public static List<ISwticherViewPane> ListOfTheSwitcherViews = new List<ISwticherViewPane>();
		public static List<Brush> METabColors = null;
		public static List<Brush> CPTabColors = null;
		public static Dictionary<eDSK, SwitcherViewModel> eDskToSVModel = new Dictionary<eDSK, SwitcherViewModel>();
		/// <summary>
		/// Scratch bits for swap detection. Bit 0 marks a changed A/main source and bit 1 a changed
		/// B/preview source. Bit 2 means the returned speed is 0, and bit 3 means the other data's
		/// speed is not 0. CopyLatest and each SetSimulatedInputData call clear all four first, so
		/// the bits describe only the element being processed.
		/// </summary>
		private static BitArray SpecialCaseWhereSourcesSwappedAndSpeedNotReturned = new BitArray(4, false);
		public static OnyxButton BtnExpanderUndo;
		public static OnyxButton BtnExpanderRedo;

		/// <summary>
		/// The static constructor replaces DefSourceBSource, DefOvr1Source and DefOvr2Source with
		/// DDR names for the YP300_VF product type.
		/// </summary>
		public static string DefSourceASource = "DDR1";
		public static string DefSourceBSource = "GFX1";
		public static string DefSourceCSource = "Net1";
		public static string DefSourceDSource = "Net2";
		public static string DefOvr1Source = "GFX1";
		public static string DefOvr2Source = "GFX2";
		public static string DefOvr3Source = "BFR1";
		public static string DefOvr4Source = "BFR2";
		public static string DefFTBSource = "Black";

		/// <summary>
		/// HandleGeminiCSBanks sets this to 1, 2 or 3.
		/// </summary>
		public static int GeminiBank = 0;
		public static Switcher.SwitBtnPage SwitcherBtnCurrentPage = Switcher.SwitBtnPage.None;
		/// <summary>
		/// UpdatePage publishes the switcher XML through this dictionary under the "switcher" key.
		/// </summary>
		public static PageDictionary pgDic = new PageDictionary();
		/// <summary>
		/// Filled once by VirtualInputSetup: main DSKs and FTB first, then one block per virtual
		/// input, then the PREVIZ block.
		/// </summary>
		public static List<eDSK> ListOfAvaileDSKs = new List<eDSK>();

		private static int _CurrentPage;
		/// <summary>
		/// Starts at 1 so SwitchToPage has a valid range (max page 0) until the static constructor
		/// copies SwitcherInputs.NumberOfPages.
		/// </summary>
		private static int _NumberOfPages = 1;
		private static CrosspointModel _CrosspointModel;

		/// <summary>
		/// Shared by both refresh methods, so checking and setting RefreshAlreadyCalled cannot
		/// interleave between them.
		/// </summary>
		private static object objLock = new object();
		private static List<string> IgnorePrevNum = new List<string> { "preview_number" };
		/// <summary>
		/// Holds the built change string between building and sending in the parameterless SendXML;
		/// it is cleared after each send.
		/// </summary>
		private static Stack<string> XmlMsgStack = new Stack<string>();

		//Event that is raised when the Bank is changed either via datamodel or afterwards programatically
		public static event EventHandler BankChanged;

		#region Bus List
		/// <summary>
		/// Created by the static constructor after the designer check, so Buses returns null in
		/// design mode.
		/// </summary>
		private static BusList m_BusList;

		public static BusList Buses
		{
			get
			{
				return m_BusList;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Raised by OnModuleRefresh, which SwitcherdAskedToBuildXMLStateAndSend calls after
		/// sending the full state.
		/// </summary>
		public static event EventHandler ModuleRefresh;
		public static event EventHandler SwitcherModuleReady;
		public static event EventHandler SwitcherLoadedEvent;
		public static event EventHandler<SwitcherEffectLoaded> SwitcherEffectLoadedEvent;
		/// <summary>
		/// The static constructor subscribes Switcher_FinishedLoading here. SetFinishedLoading
		/// invokes the event without a null check, so it depends on that subscription having been
		/// made.
		/// </summary>
		public static event EventHandler FinishedLoading;

		/// <summary>
		/// Raised by RequestInputConfig with the requesting control as sender and the resolved
		/// column in the arguments.
		/// </summary>
		public static event EventHandler<ColumnEventArgs> RequestConfig;

		/// <summary>
		/// The static constructor attaches Switcher_GeminiChanged as its first step, before the
		/// designer check, so IsGeminiConnected follows GeminiConnect in every mode.
		/// </summary>
		public static event EventHandler<GeminiEventArgs> GeminiChanged;
		#endregion

		#region Properties

		public static SourceData XDSourceData { get; set; }
		#endregion

		#region Setup UI

		public static ColumnList TheColumnList { get; set; }

		/// <summary>
		/// The first entry is the main outgoing data, followed by one outgoing entry per DDR,
		/// virtual-input and preview column. The incoming data is reached only through each entry's
		/// Twin.
		/// </summary>
		public static List<SimulatedInputData> ListOfAllOutSimulatedInputData { get; set; }

		public static Visibility MediaPane { get; set; }

		/// <summary>
		/// Set by Construct when a PREVIZ column exists; otherwise stays null.
		/// </summary>
		public static SwitcherViewModel PREVIZSwitcherVIewModel { get; set; }

		/// <summary>
		/// Builds a new dictionary on every read, so code that reads this several times in one
		/// method walks the whole list each time.
		/// </summary>
		public static Dictionary<eSimInpDataType, SimulatedInputData> AllSimulatedInputData
		{
			get
			{
				// Null before SimulatedInputDataSetup has filled the list; GetMainSource,
				// GetPrevSource and CutToBlack test for this.
				if (ListOfAllOutSimulatedInputData == null)
					return null;
				// ToLookup groups entries by type and First keeps the earliest, so if two entries
				// report the same type, the one added first wins.
				Dictionary<eSimInpDataType, SimulatedInputData> SimInpData = ListOfAllOutSimulatedInputData.ToLookup(simInpData => simInpData.SimInpDataType)
					.ToDictionary(kv => kv.Key, kv => kv.First());
				return SimInpData;
			}
		}

		/// <summary>
		/// The order of steps matters. The columns must be loaded before the simulated input data
		/// is built from them. The DSK counts must be read before VirtualInputSetup and the T-bar
		/// totals use them. The event subscriptions must exist before Construct and the load
		/// methods raise those events.
		/// </summary>
		static Switcher()
		{
			try
			{
				//register event handlers
				GeminiChanged += new EventHandler<GeminiEventArgs>(Switcher_GeminiChanged);

				// Read first because the T-bar totals, VirtualInputSetup and GetSwitcherXML all
				// size their DSK lists from these two counts.
				iMain_num_dsks = Versioning.MainNumDSKs;
				iME_num_dsks = Versioning.MENumDSKs;

				// SimulatedInputDataSetup and the IP-source check below both iterate
				// TheColumnList, so it must be set here first.
				TheColumnList = ColumnList.GetColumnList();

				// Runs before the designer check, so the simulated input data also exists in
				// design mode.
				SimulatedInputDataSetup();

				if (Access.ProductType() == ProductType.YP300_VF)
				{
					DefSourceBSource = "DDR2";
					DefOvr1Source = "DDR3";
					DefOvr2Source = "DDR4";
				}

				// Fixes the page range that SwitchToPage clamps or wraps against.
				NumberOfPages = SwitcherInputs.NumberOfPages;

				// Check to see if any InOut column is an IP source (true/false)
				IPSourcesExist = TheColumnList.Any(col => (col.Type == ColumnType.InOut) && (col.IsIPSource == true));

				// The null test short-circuits, so MainWindow is not read without an Application.
				// The return leaves the whole constructor, skipping every step below it, including
				// the shortcut attachments after the catch block.
				if (Application.Current == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
				{
					return;
				}
				// The outgoing-XML debug flag also switches ControlsHelper's error checking.
				ControlsHelper.CheckForAnyErrors = bPrindOutgoingXML;

				// With 4 main keys this gives 6; the ME line below gives 1 + iME_num_dsks + 1 in
				// the same way.
				iTotalMainTBars = 1 + iMain_num_dsks + 1;           //bkgd + keys + ftb
				iTotalMETBarsPerSwitcherPane = 1 + iME_num_dsks + 1;//bkgd + keys + ftb

				// Attached here so SetFinishedLoading has a subscriber and bFinishedLoading gets
				// set.
				FinishedLoading += new EventHandler(Switcher_FinishedLoading);

				// Needs iMain_num_dsks and iME_num_dsks from the lines above to know how many DSKs
				// to take from each block.
				VirtualInputSetup();

				switcher_outgoing_xml_msgs = SwitcherOutXmlMsg.Instance;
				// Construct on the singleton must run before any outgoing state is built or sent
				// through it.
				switcher_outgoing_xml_msgs.Construct();                  //Construct the SwitcherOutXmlMsg

				// Created after the designer check, so the bus list exists only in a running
				// application.
				m_BusList = new BusList();

				// Worked example: with 4 main keys, 4 ME keys and 3 virtual input columns the
				// total is 1 + 4 + 5 * 3 = 20.
				iTotalNumberOfDSKs = 1 + iMain_num_dsks + ((1 + iME_num_dsks) * TheColumnList.Count(col => col.Type == ColumnType.VirtualInput));

				// Handle Modifier key changes for the menu
				Components.UI.Controls.Utilities.LazySingleton<ControlSurface>.Instance.ModifierKeyChanged += delegate
					(Object o, ModifierKeyChangedEventArgs e)
				{
					// Acts only after the first incoming state has been applied and only for the
					// "alt" modifier; other keys are ignored.
					if (bLoadedAllSwitcherPreset == true && e.ModifierKey.Equals("alt") == true)
					{
						ControlSurface control = o as ControlSurface;
						if (control != null)
						{
							bool altPressed = control.Alt;
						}
					}
				};

				// Create ViewModels once the preset is loaded as there are events that will be firing on load the ViewModels need to operate
				SwitcherViewModelsCreated += new EventHandler(Switcher_SwitcherViewModelsCreated);
			}
			catch (Exception e)
			{
				// Logs the exception to both the framework debug output and Trace. Fields assigned
				// after the failing step keep their defaults, and execution continues to the
				// shortcut attachments below.
				FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(e.ToString(), "Switcher:Contructor");
				Trace.WriteLine(e.ToString(), "Switcher:Contructor");
			}

			// These attachments also run after a caught exception, but not after the designer
			// return, because that return leaves the constructor.
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("switcher_ui_bank", HandleSwitcherBank);
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToStateChange("switcher_surface_bank", HandleGeminiCSBanks);

			// Web Video follow is along with the preview switcher
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("web_preview_index", HandleWebFollowChanged);
		}


		/// <summary>
		/// The static constructor subscribes Switcher_SwitcherViewModelsCreated to
		/// SwitcherViewModelsCreated. That event is raised while IsSwitcherViewModelsCreated is
		/// still false, so the handler registers the shortcuts. Only then is the flag set and
		/// SwitcherViewModelsCreatedCompleted raised, so Completed handlers can rely on the
		/// registration. A second call raises both events again but skips the registration.
		/// </summary>
		internal static void OnSwitcherViewModelsCreated()
		{
			if (SwitcherViewModelsCreated != null)
			{
				SwitcherViewModelsCreated(null, EventArgs.Empty);
			}

			IsSwitcherViewModelsCreated = true;
			if (SwitcherViewModelsCreatedCompleted != null)
			{
				SwitcherViewModelsCreatedCompleted(null, EventArgs.Empty);
			}
		}

		private static void Switcher_SwitcherViewModelsCreated(object sender, EventArgs e)
		{
			// Guards against registering the view models with the shortcuts system more than once.
			if (IsSwitcherViewModelsCreated == false)
			{
				RegisterShortcuts4SwitcherViewModels();
			}
		}

		/// <summary>
		/// One ShortcutsService wraps the global shortcuts. Each listed view model is registered as
		/// a provider, then PREVIZ, which is not in ListOfTheSwitcherViewModels and needs its own
		/// call.
		/// </summary>
		private static void RegisterShortcuts4SwitcherViewModels()
		{
			ShortcutsService shortcutsService = new ShortcutsService(Components.UI.Shortcuts.Shortcuts.GetShortcuts());
			ListOfTheSwitcherViewModels.ForEach(svm =>
			{
				shortcutsService.RegisterProvider(svm, true);
			});

			if (PREVIZSwitcherVIewModel != null)
			{
				shortcutsService.RegisterProvider(PREVIZSwitcherVIewModel, true);
			}
		}

		/// <summary>
		/// Creates the outgoing and incoming simulated input data for the main switcher and for
		/// every DDR, virtual input and preview column.
		/// </summary>
		private static void SimulatedInputDataSetup()
		{
			// The main pair has a null column; GetSwitcherXML's overlay builder uses a null column
			// to mean this main data.
			var OutSimInpData = new SimulatedInputData(null, ProcessSourceChanges.xml_direction.Outgoing);
			var InSimInpData = new SimulatedInputData(null, ProcessSourceChanges.xml_direction.Incoming);

			OutSimInpData.Setup();
			InSimInpData.Setup();

			// Linked both ways, so either side reaches the other. The list below holds only the
			// outgoing side.
			OutSimInpData.Twin = InSimInpData;
			InSimInpData.Twin = OutSimInpData;

			// The list is replaced rather than appended to, so this setup defines its whole
			// content.
			ListOfAllOutSimulatedInputData = new List<SimulatedInputData>();
			ListOfAllOutSimulatedInputData.Add(OutSimInpData);

			TheColumnList.ForEach(col =>
			{
				// Only DDR, virtual-input and preview columns get simulated data; other columns
				// keep whatever SimInpData they had.
				if (col.Type == ColumnType.DDR || col.Type == ColumnType.VirtualInput || col.Type == ColumnType.Previews)
				{
					// The column's SimInpData is the outgoing side; the incoming one is reachable
					// only as its Twin.
					col.SimInpData = new SimulatedInputData(col, ProcessSourceChanges.xml_direction.Outgoing);
					var InSimInpData2 = new SimulatedInputData(col, ProcessSourceChanges.xml_direction.Incoming);

					// Per-column pairs are linked before Setup runs; the main pair above is set up
					// first and linked afterwards.
					col.SimInpData.Twin = InSimInpData2;
					InSimInpData2.Twin = col.SimInpData;
					col.SimInpData.Setup();
					col.SimInpData.Twin.Setup();
					ListOfAllOutSimulatedInputData.Add(col.SimInpData);
				}
			});

			#region Setup Look Aheads
			// Now that the list is filled, set up the main preview look aheads.

			OutSimInpData.LookAheadPreview = AllSimulatedInputData[eSimInpDataType.PREVIEW];
			// Needs the list filled first. Outgoing main looks ahead to the outgoing PREVIEW data
			// and incoming main to its twin. If no column produced a PREVIEW entry, the dictionary
			// indexer throws KeyNotFoundException, which the static constructor's catch logs.
			InSimInpData.LookAheadPreview = AllSimulatedInputData[eSimInpDataType.PREVIEW].Twin;

			SimulatedInputData.PostIncSetup();	//Call this when all InSimInpData is setup but pointers not setup prior to any processing.

			#endregion
		}
		#endregion

		#region Gemini handling

		/// <summary>
		/// Handler for changes to the Gemini connection state.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void Switcher_GeminiChanged(object sender, GeminiEventArgs e)
		{
			// Any state other than Connected, including unknown values, leaves IsGeminiConnected
			// false.
			IsGeminiConnected = (e.GeminiConnected == GeminiEventArgs.Geminis.Connected);
		}

		#endregion

		#region WebVideo Changes

		private static void HandleWebFollowChanged(object obj, Shortcuts.ShortcutEventArgs e)
		{
			// The shortcut value is a zero-based index into the virtual-input columns, in
			// column-list order.
			int selectedIndex = (int)e.Value;
			var sourceList = TheColumnList.GetColumnByType(ColumnType.VirtualInput).Select(col => { return col.SwitcherModuleId; });
			var testList = sourceList.Concat(new string[] { TheColumnList.GetColumnByName("PREVIZ").SwitcherModuleId });

			// An index at or past the number of virtual-input columns changes nothing: with three
			// columns, indices 0 to 2 select a column and 3 is ignored. A negative index makes
			// ElementAt throw.
			if (selectedIndex < sourceList.Count())
			{
				// The web-follow source change is made inside a BeginChanges/FinishChanges block,
				// like the other outgoing edits in this class.
				SwitcherOutXmlMsg.BeginChanges();
				AllSimulatedInputData[eSimInpDataType.WEB_FOLLOW].SourceASource = sourceList.ElementAt(selectedIndex);
				SwitcherOutXmlMsg.FinishChanges();

				// Save Web Follow State
				SessionHandler.GetSessionHandler().SetAttribute("WEB_FOLLOW", sourceList.ElementAt(selectedIndex), false);
			}
		}

		#endregion

		#region Handle CS Banks Changes
		/// <summary>
		/// Goes through the shortcut system instead of calling SwitchToPage directly, so
		/// HandleSwitcherBank, attached in the static constructor, performs the switch with
		/// wraparound on.
		/// </summary>
		public static void TriggerSwitcherBank(int ibank)
		{
			string shortcut = "switcher_ui_bank";
			Shortcuts.ShortcutEventArgs e = new Shortcuts.ShortcutEventArgs(shortcut, ibank);
			Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcut, e, false);
		}
		private static void HandleSwitcherBank(object obj, Shortcuts.ShortcutEventArgs e)
		{
			// The shortcut value is the page index and is passed to SwitchToPage unchanged, with
			// wraparound on.
			SwitchToPage((int)e.Value, true);
		}

		/// <summary>
		/// Handler from libControl Gemini State changes.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="e"></param>
		private static void HandleGeminiCSBanks(object obj, Shortcuts.FeedbackEventArgs e)
		{
			// Feedback values 1 and 2 map straight through; every other value, including 0 and 3
			// or more, becomes bank 3.
			switch ((int)e.Value)
			{
				case 1:
					{
						GeminiBank = 1;
					}
					break;
				case 2:
					{
						GeminiBank = 2;
					}
					break;
				default:
					{
						GeminiBank = 3;
					}
					break;
			}
		}
		#endregion

		#region Bank handling

		/// <summary>
		/// Switches to the requested page.
		/// </summary>
		/// <param name="requestedPage">Requested Page.</param>
		/// <param name="wraparound">Wrap around when the page is out of range.</param>
		public static void SwitchToPage(int requestedPage, bool wraparound = true)
		{
			IgnoreBanks = true;

			int NewPage = requestedPage;
			// Worked example with NumberOfPages 3, so maxPage is 2. A request for 3 becomes 0 with
			// wraparound and 2 without. A request for -1 becomes 2 with wraparound and 0 without.
			var maxPage = NumberOfPages - 1;

			if (NewPage > maxPage)
			{
				NewPage = wraparound ? 0 : maxPage;
			}
			else if (NewPage < 0)
			{
				NewPage = wraparound ? maxPage : 0;
			}

			// Before the first incoming state, or when the page is already current, no view is
			// touched. IgnoreBanks is still toggled and BankChanged is still raised below.
			if (bLoadedAllSwitcherPreset && CurrentPage != NewPage)
			{
				CurrentPage = NewPage;

				ListOfTheSwitcherViews.ForEach((switcherView) =>
				{
					// Checked per view; DST178 excludes Simple views from the bank radio buttons.
					bool isDST178 = Access.ProductType() == ProductType.DST178;

					// Standard views always get their radio buttons set, and Simple views do on
					// every product except DST178. Every view, whichever type, gets
					// ShowSwitcherBtnPage below.
					if ((switcherView.TheSwitcherViewType == SwitcherViewType.Standard) || (!isDST178 && switcherView.TheSwitcherViewType == SwitcherViewType.Simple))
					{
						//set the bank radiobuttons accordingly
						if (NewPage <= 0)
						{
							// Exactly one bank button is checked. The matching "switcher_ui_bank"
							// state is set once per qualifying view, so it may be set several
							// times with the same value.
							switcherView.Bank1.IsChecked = true;
							switcherView.Bank2.IsChecked = false;
							switcherView.Bank3.IsChecked = false;

							Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState("switcher_ui_bank", 0);
						}
						else if (NewPage == 1)
						{
							switcherView.Bank1.IsChecked = false;
							switcherView.Bank2.IsChecked = true;
							switcherView.Bank3.IsChecked = false;

							Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState("switcher_ui_bank", 1);
						}
						else if (NewPage >= 2)
						{
							// Every page from 2 upward shows Bank3. Page 3 on a four-page setup
							// checks Bank3 and sets state 2, while its button page below is still
							// Page4.
							switcherView.Bank1.IsChecked = false;
							switcherView.Bank2.IsChecked = false;
							switcherView.Bank3.IsChecked = true;

							Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState("switcher_ui_bank", 2);
						}
					}
					// Casts the page number straight to SwitBtnPage: 0 to 3 give Page1 to Page4.
					switcherView.ShowSwitcherBtnPage((Switcher.SwitBtnPage)NewPage, false);
				});
			}

			// Cleared before BankChanged is raised, so BankChanged handlers see IgnoreBanks false.
			IgnoreBanks = false;

			// Raised on every call, even when the page did not change or the preset was not loaded
			// yet.
			if (Switcher.BankChanged != null)
			{
				BankChanged(null, EventArgs.Empty);
			}
		}
		#endregion

		//Public enum used to synchronize the current switcher preset button page with its current iconic display.
		public enum SwitBtnPage
		{
			/// <summary>
			/// Numbered from 0 so SwitchToPage can cast a page index straight to a value. None is 4
			/// and is the initial SwitcherBtnCurrentPage.
			/// </summary>
			Page1, 
			Page2, 
			Page3, 
			Page4, 
			None};

		//enum for callbacks from module on effects loaded
		public enum eSwitcherCache
		{
			/// <summary>
			/// Numbered 0 to 4 from gpu_ready to error. The three aliases below share gpu_ready's
			/// value 0, so a comparison with gpu_ready also matches them.
			/// </summary>
			gpu_ready,			//gpu ready for this effect, via cache or upload
			gpu_cache,			//gpu cache effect - so no gpu upload - emit all signals for the ready state, and don't call upload
			mem_cache,			//mem cache - so no gpu upload - emit all signals for the ready state, and don't call upload
			mem_upload,			//ready from memory, and has been uploaded from mem to GPU
			error,				//Failed to do all of the above
			// The panes' names for the ready state, which stops the loading animation.
			fs_copy = gpu_ready,
			/// <summary>
			/// Shares the value 0 with gpu_ready and fs_copy, so Enum.ToString on that value may
			/// return any of these names.
			/// </summary>
			localDisk = gpu_ready,
			mem_off = gpu_ready
		};

		public enum previewIncTBarAttrMsg
		{
			speed,
			position
		};

		public enum previewIncTBarElemMsg
		{
			tbar,
			overlay1,
			overlay2,
			overlay3,
			overlay4
		};

		#region Lazy-Data-Driven-Sessions

		/// <summary>
		/// Starts at 0 and is changed here only by SwitchToPage, which keeps it inside 0 to
		/// NumberOfPages - 1.
		/// </summary>
		public static int CurrentPage
		{
			get
			{
				return _CurrentPage;
			}
			protected set
			{
				_CurrentPage = value;
			}
		}

		/// <summary>
		/// Copied from SwitcherInputs.NumberOfPages by the static constructor.
		/// </summary>
		public static int NumberOfPages
		{
			get
			{
				return _NumberOfPages;
			}
			protected set
			{
				_NumberOfPages = value;
			}
		}
		#endregion

		#region Exit
			// Primary EXIT function for the SwitcherViewModel(s).  Handles all SwitcherViewModel(s)
			public static void SwitcherExit()
			{
			// Set before the view models save, so code running during the save can see that the UI
			// is exiting. PREVIZ is not in the list and is not asked to save here.
			bSwitcherExiting = true;
			ListOfTheSwitcherViewModels.ForEach(switMod =>
				{
				switMod.ExitingSoSaveCurrentState();
				});
			}
		#endregion

		public static void GeminiConnect(GeminiEventArgs.Geminis g)
		{
			// Switcher_GeminiChanged is subscribed first, so IsGeminiConnected is updated
			// synchronously by this call.
			if (Switcher.GeminiChanged != null)
			{
				GeminiChanged(null, new GeminiEventArgs(g));
			}
		}

		/// <summary>
		/// Needs Application.Current.MainWindow to implement IShortcutProvider, because each model
		/// construction casts it and a failed cast throws InvalidCastException. The
		/// view-models-created events are raised last, after every model, the server and the tally
		/// manager exist.
		/// </summary>
		public static void Construct()
		{
			// Created before any view model, so source-change processing exists when the models
			// are built.
			process_Outgoing_Source_Changes = ProcessSourceChanges.Instance(ProcessSourceChanges.xml_direction.Outgoing);
			process_Incoming_Source_Changes = ProcessSourceChanges.Instance(ProcessSourceChanges.xml_direction.Incoming);

			// Number 0 is the main pane, with Main and Preview as its A and B sources and no C or
			// D.
			var mainViewModel = new SwitcherViewModel(0, eSwitcherPaneType.SwitcherMain, Components.UI.VideoControls.Interfaces.eLayerPrefix.None, eAllSwitcherSources.Main, eAllSwitcherSources.Preview, eAllSwitcherSources.None, eAllSwitcherSources.None, eDSK.Bkgd, eDSK.Dsk1, eDSK.Dsk2, eDSK.Dsk3, eDSK.Dsk4, eDSK.FTB, (IShortcutProvider)Application.Current.MainWindow)
			{
				eDSK1Source = eAllSwitcherSources.Dsk1,
				eDSK2Source = eAllSwitcherSources.Dsk2,
				eDSK3Source = eAllSwitcherSources.Dsk3,
				eDSK4Source = eAllSwitcherSources.Dsk4,
			};
			// Called after the object initializer, so SetupDSKEnums sees the eDSK1Source to
			// eDSK4Source values just assigned.
			mainViewModel.SetupDSKEnums();
			ListOfTheSwitcherViewModels.Add(mainViewModel);

			// A virtual-input pane is built only when its column id exists, so numbering follows
			// the ids, not the count of columns.
			if (ColumnList.GetColumnList().GetColumnById("V1") != null)    //check if required to create these SwitcherViewModel(s)
			{
				var v1ViewModel = new SwitcherViewModel(1, eSwitcherPaneType.SwitcherVI,
				Components.UI.VideoControls.Interfaces.eLayerPrefix.Ms1,
				eAllSwitcherSources.V1_InputA, eAllSwitcherSources.V1_InputB, eAllSwitcherSources.V1_InputC, eAllSwitcherSources.V1_InputD,
				eDSK.V1_Bkgd, eDSK.V1_Dsk1, eDSK.V1_Dsk2, eDSK.V1_Dsk3, eDSK.V1_Dsk4, eDSK.V1_FTB, (IShortcutProvider)Application.Current.MainWindow)
				{
					eDSK1Source = eAllSwitcherSources.V1_Dsk1,
					eDSK2Source = eAllSwitcherSources.V1_Dsk2,
					eDSK3Source = eAllSwitcherSources.V1_Dsk3,
					eDSK4Source = eAllSwitcherSources.V1_Dsk4
				};
				v1ViewModel.SetupDSKEnums();
				ListOfTheSwitcherViewModels.Add(v1ViewModel);
			}
			if (ColumnList.GetColumnList().GetColumnById("V2") != null)
			{
				var v2ViewModel = new SwitcherViewModel(2, eSwitcherPaneType.SwitcherVI,
				Components.UI.VideoControls.Interfaces.eLayerPrefix.Ms2,
				eAllSwitcherSources.V2_InputA, eAllSwitcherSources.V2_InputB, eAllSwitcherSources.V2_InputC, eAllSwitcherSources.V2_InputD,
				eDSK.V2_Bkgd, eDSK.V2_Dsk1, eDSK.V2_Dsk2, eDSK.V2_Dsk3, eDSK.V2_Dsk4, eDSK.V2_FTB, (IShortcutProvider)Application.Current.MainWindow)
				{
					eDSK1Source = eAllSwitcherSources.V2_Dsk1,
					eDSK2Source = eAllSwitcherSources.V2_Dsk2,
					eDSK3Source = eAllSwitcherSources.V2_Dsk3,
					eDSK4Source = eAllSwitcherSources.V2_Dsk4
				};
				v2ViewModel.SetupDSKEnums();
				ListOfTheSwitcherViewModels.Add(v2ViewModel);
			}
			if (ColumnList.GetColumnList().GetColumnById("V3") != null)
			{
				var v3ViewModel = new SwitcherViewModel(3, eSwitcherPaneType.SwitcherVI, 
				Components.UI.VideoControls.Interfaces.eLayerPrefix.Ms3, 
				eAllSwitcherSources.V3_InputA, eAllSwitcherSources.V3_InputB, eAllSwitcherSources.V3_InputC, eAllSwitcherSources.V3_InputD, 
				eDSK.V3_Bkgd, eDSK.V3_Dsk1, eDSK.V3_Dsk2, eDSK.V3_Dsk3, eDSK.V3_Dsk4, eDSK.V3_FTB, (IShortcutProvider)Application.Current.MainWindow)
				{
					eDSK1Source = eAllSwitcherSources.V3_Dsk1,
					eDSK2Source = eAllSwitcherSources.V3_Dsk2,
					eDSK3Source = eAllSwitcherSources.V3_Dsk3,
					eDSK4Source = eAllSwitcherSources.V3_Dsk4
				};
				v3ViewModel.SetupDSKEnums();
				ListOfTheSwitcherViewModels.Add(v3ViewModel);
			}
			if (ColumnList.GetColumnList().GetColumnById("V4") != null)
			{
				var v4ViewModel = new SwitcherViewModel(4, eSwitcherPaneType.SwitcherVI, 
				Components.UI.VideoControls.Interfaces.eLayerPrefix.Ms4, 
				eAllSwitcherSources.V4_InputA, eAllSwitcherSources.V4_InputB, eAllSwitcherSources.V4_InputC, eAllSwitcherSources.V4_InputD, 
				eDSK.V4_Bkgd, eDSK.V4_Dsk1, eDSK.V4_Dsk2, eDSK.V4_Dsk3, eDSK.V4_Dsk4, eDSK.V4_FTB, (IShortcutProvider)Application.Current.MainWindow)
				{
					eDSK1Source = eAllSwitcherSources.V4_Dsk1,
					eDSK2Source = eAllSwitcherSources.V4_Dsk2,
					eDSK3Source = eAllSwitcherSources.V4_Dsk3,
					eDSK4Source = eAllSwitcherSources.V4_Dsk4
				};
				v4ViewModel.SetupDSKEnums();
				ListOfTheSwitcherViewModels.Add(v4ViewModel);
			}

			// V5 to V8 are checked only when there are more than four virtual-input columns. With
			// exactly four, a V5 column would get no view model.
			if (ColumnList.GetColumnList ().CountOfType (ColumnType.VirtualInput) > 4) {
				if (ColumnList.GetColumnList ().GetColumnById ("V5") != null) {
					var v5ViewModel = new SwitcherViewModel (5, eSwitcherPaneType.SwitcherVI, 
							Components.UI.VideoControls.Interfaces.eLayerPrefix.Ms5, 
							eAllSwitcherSources.V5_InputA, eAllSwitcherSources.V5_InputB, eAllSwitcherSources.V5_InputC, eAllSwitcherSources.V5_InputD, 
							eDSK.V5_Bkgd, eDSK.V5_Dsk1, eDSK.V5_Dsk2, eDSK.V5_Dsk3, eDSK.V5_Dsk4, eDSK.V5_FTB, (IShortcutProvider)Application.Current.MainWindow) {
						eDSK1Source = eAllSwitcherSources.V5_Dsk1,
						eDSK2Source = eAllSwitcherSources.V5_Dsk2,
						eDSK3Source = eAllSwitcherSources.V5_Dsk3,
						eDSK4Source = eAllSwitcherSources.V5_Dsk4
					};
					v5ViewModel.SetupDSKEnums ();
					ListOfTheSwitcherViewModels.Add (v5ViewModel);
				}
				if (ColumnList.GetColumnList ().GetColumnById ("V6") != null) {
					var v6ViewModel = new SwitcherViewModel (6, eSwitcherPaneType.SwitcherVI, 
						Components.UI.VideoControls.Interfaces.eLayerPrefix.Ms6, 
						eAllSwitcherSources.V6_InputA, eAllSwitcherSources.V6_InputB, eAllSwitcherSources.V6_InputC, eAllSwitcherSources.V6_InputD, 
						eDSK.V6_Bkgd, eDSK.V6_Dsk1, eDSK.V6_Dsk2, eDSK.V6_Dsk3, eDSK.V6_Dsk4, eDSK.V6_FTB, (IShortcutProvider)Application.Current.MainWindow) {
						eDSK1Source = eAllSwitcherSources.V6_Dsk1,
						eDSK2Source = eAllSwitcherSources.V6_Dsk2,
						eDSK3Source = eAllSwitcherSources.V6_Dsk3,
						eDSK4Source = eAllSwitcherSources.V6_Dsk4
					};
					v6ViewModel.SetupDSKEnums ();
					ListOfTheSwitcherViewModels.Add (v6ViewModel);
				}
				if (ColumnList.GetColumnList ().GetColumnById ("V7") != null) {
					var v7ViewModel = new SwitcherViewModel (7, eSwitcherPaneType.SwitcherVI, 
						Components.UI.VideoControls.Interfaces.eLayerPrefix.Ms7, 
						eAllSwitcherSources.V7_InputA, eAllSwitcherSources.V7_InputB, eAllSwitcherSources.V7_InputC, eAllSwitcherSources.V7_InputD, 
						eDSK.V7_Bkgd, eDSK.V7_Dsk1, eDSK.V7_Dsk2, eDSK.V7_Dsk3, eDSK.V7_Dsk4, eDSK.V7_FTB, (IShortcutProvider)Application.Current.MainWindow) {
						eDSK1Source = eAllSwitcherSources.V7_Dsk1,
						eDSK2Source = eAllSwitcherSources.V7_Dsk2,
						eDSK3Source = eAllSwitcherSources.V7_Dsk3,
						eDSK4Source = eAllSwitcherSources.V7_Dsk4
					};
					v7ViewModel.SetupDSKEnums ();
					ListOfTheSwitcherViewModels.Add (v7ViewModel);
				}
				if (ColumnList.GetColumnList ().GetColumnById ("V8") != null) {
					var v8ViewModel = new SwitcherViewModel (8, eSwitcherPaneType.SwitcherVI, 
						Components.UI.VideoControls.Interfaces.eLayerPrefix.Ms8, 
						eAllSwitcherSources.V8_InputA, eAllSwitcherSources.V8_InputB, eAllSwitcherSources.V8_InputC, eAllSwitcherSources.V8_InputD, 
						eDSK.V8_Bkgd, eDSK.V8_Dsk1, eDSK.V8_Dsk2, eDSK.V8_Dsk3, eDSK.V8_Dsk4, eDSK.V8_FTB, (IShortcutProvider)Application.Current.MainWindow) {
						eDSK1Source = eAllSwitcherSources.V8_Dsk1,
						eDSK2Source = eAllSwitcherSources.V8_Dsk2,
						eDSK3Source = eAllSwitcherSources.V8_Dsk3,
						eDSK4Source = eAllSwitcherSources.V8_Dsk4
					};
					v8ViewModel.SetupDSKEnums ();
					ListOfTheSwitcherViewModels.Add (v8ViewModel);
				}
			}

			if (ColumnList.GetColumnList().GetColumnById("PREVIZ") != null)
			{
				// Numbered one past the virtual-input count; with four virtual inputs PREVIZ is
				// number 5.
				var previzViewModel = new SwitcherViewModel(ColumnList.GetColumnList().CountOfType(ColumnType.VirtualInput) + 1, eSwitcherPaneType.PreViz, 
				Components.UI.VideoControls.Interfaces.eLayerPrefix.Previz,
				eAllSwitcherSources.PREVIZ_InputA, eAllSwitcherSources.PREVIZ_InputB, eAllSwitcherSources.PREVIZ_InputC, eAllSwitcherSources.PREVIZ_InputD,
				eDSK.Previz_Bkgd, eDSK.Previz_Dsk1, eDSK.Previz_Dsk2, eDSK.Previz_Dsk3, eDSK.Previz_Dsk4, eDSK.Previz_FTB, (IShortcutProvider)Application.Current.MainWindow)
				{
					eDSK1Source = eAllSwitcherSources.PREVIZ_Dsk1,
					eDSK2Source = eAllSwitcherSources.PREVIZ_Dsk2,
					eDSK3Source = eAllSwitcherSources.PREVIZ_Dsk3,
					eDSK4Source = eAllSwitcherSources.PREVIZ_Dsk4
				};
				previzViewModel.SetupDSKEnums();
				// Kept outside ListOfTheSwitcherViewModels, so UpdatePage, SwitcherExit and
				// UpdateSwitcherDatalink do not process it.
				PREVIZSwitcherVIewModel = previzViewModel;
			}

			m_SwitcherServer = new SwitcherServer("UI|switcher:response");

			// Tally light manager
			processTallyLights = new ProcessTally();
			// Raised last, so handlers see the complete view model list and PREVIZ.
			OnSwitcherViewModelsCreated();
		}

		/// <summary>
		/// The event is raised, and SwitcherLoaded set, only when SwitcherLoadedEvent has a
		/// subscriber.
		/// </summary>
		public static void SetSwitcherLoaded()
		{
			OnSwitcherLoadedEvent(EventArgs.Empty);
		}

		public static string GetMainSource()
		{
			// Returns an empty string before SimulatedInputDataSetup has run, instead of failing
			// on the lookup.
			if (AllSimulatedInputData == null)
			{
				return string.Empty;
			}
			// Reads the outgoing main data; source A is the programme source.
			return AllSimulatedInputData[eSimInpDataType.Main].SourceASource;
		}

		public static string GetPrevSource()
		{
			if (AllSimulatedInputData == null)
			{
				return string.Empty;
			}
			// Source B of the outgoing main data is the preview source, mirroring GetMainSource.
			return AllSimulatedInputData[eSimInpDataType.Main].SourceBSource;
		}

		private static void OnModuleRefresh(EventArgs e)
		{
			// Without subscribers neither the debug line nor the event happens.
			if (ModuleRefresh != null)
			{
				FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(@"Switcher Module Refreshed");
				ModuleRefresh(null, EventArgs.Empty);
			}
		}

		//Switcher Module is Ready for Communication with UI now
		internal static void OnSwitcherModuleReady(EventArgs e)
		{
			if (SwitcherModuleReady != null)
			{
				// The ready flag is tied to a subscriber being present: with none attached it
				// stays false.
				IsSwitcherModuleReady = true;
				FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Switcher Module Ready");
				SwitcherModuleReady(null, EventArgs.Empty);
			}
		}

		//Called after SwitcherViewModel.cs sets up ALL switcher variables
		private static void OnSwitcherLoadedEvent(EventArgs e)
		{
			if (SwitcherLoadedEvent != null)
			{
				// As with the ready flag, SwitcherLoaded stays false when nobody subscribes.
				SwitcherLoaded = true;
				SwitcherLoadedEvent(null, EventArgs.Empty);
			}
		}

		//Sends a command message to the switcher module
		public static void SendXML(string message)
		{
			// Null or empty messages are dropped without sending.
			if (string.IsNullOrEmpty(message))
				return;

			// Sends synchronously to "switcher:command" and disposes the Xml wrapper afterwards.
			using (var xml = new Xml(message))
				xml.Send(_switcherCmd);
		}

		/// <summary>
		/// Applies a state message coming from the switcher module to the incoming data.
		/// </summary>
		/// <param name="xe_inc_msg">Incoming message.</param>
		internal static void IncomingMessage(XElement xe_inc_msg)
		{
			// Messages arriving before the first refresh are discarded, not queued.
			if (RefreshAlreadyCalled)
			{
				// The root is renamed to switcher_update, the same root name GetSwitcherXML
				// produces.
				xe_inc_msg.Name = _switcherUpd;
				// The incoming copy is bracketed by BeginChanges/FinishChanges, like the outgoing
				// edits elsewhere in this class.
				SwitcherOutXmlMsg.BeginChanges();
				CopyLatest(xe_inc_msg);
				SwitcherOutXmlMsg.FinishChanges();
				// Subscribers are told that incoming processing finished only after CopyLatest has
				// applied the whole message.
				OnFinishedProcessingMsgs(new FinishedProcessingMsgsEventArgs(ProcessSourceChanges.xml_direction.Incoming));
				// Runs after every applied message, but its body acts only on the first one.
				DoFirstTimeOnly();
			}
		}

		private static void DoFirstTimeOnly()
		{
			// The check and set are not under a lock.
			if (bLoadedAllSwitcherPreset == false)
			{
				// The Special flag follows about 555 ms later on a thread-pool continuation, while
				// the main flag is set at once.
				Task.Delay(555).ContinueWith(x => bLoadedAllSwitcherPresetSpecial = true);
				bLoadedAllSwitcherPreset = true;

				// About 355 ms later the incoming processor is told the Main source changed. This
				// needs Construct to have assigned process_Incoming_Source_Changes by then.
				DeferOneTimeActionDelay.DoDelayAction<bool>(b =>
				{
					process_Incoming_Source_Changes.TriggerSourceChange(eAllSwitcherSources.Main);
				}, false, TimeSpan.FromMilliseconds(355));

				// Runs after the flag is set, because UpdatePage returns early while
				// bLoadedAllSwitcherPreset is false.
				UpdatePage();

				SwitcherViewModel firstViewModel = ListOfTheSwitcherViewModels.FirstOrDefault();
				if (firstViewModel != null)
				{
					firstViewModel.UpdateEffectBingPage();
				}
				// Any change blocks still open when loading finishes are closed here.
				SwitcherOutXmlMsg.CloseAllChangesBlocks();
			}
		}

		private static void CopyLatest(XElement xeSource)
		{
			// Cleared first so bits from an earlier message cannot trigger the swap case.
			SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.SetAll(false);
			// mainData is the outgoing side; every value below is written to its Twin, the
			// incoming side.
			SimulatedInputData mainData = AllSimulatedInputData[eSimInpDataType.Main];

			// Worked example: incoming main "DDR1" and preview "GFX1", then a message with
			// main_source "GFX1" and preview_source "DDR1". Both differ, so bits 0 and 1 are set.
			XAttribute mainSourceAttr = xeSource.Attribute(main_source);
			if (mainSourceAttr != null)
			{
				if (mainData.Twin.SourceASource != mainSourceAttr.Value)
				{
					SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Set(0, true);
				}
				mainData.Twin.SourceASource = mainSourceAttr.Value;
			}

			XAttribute previewSourceAttr = xeSource.Attribute(preview_source);
			if (previewSourceAttr != null)
			{
				if (mainData.Twin.SourceBSource != previewSourceAttr.Value)
				{
					SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Set(1, true);
				}
				mainData.Twin.SourceBSource = previewSourceAttr.Value;
			}

			// Overlays of the main switcher sit inside a switcher_overlays wrapper; the per-input
			// overlays read in SetSimulatedInputData do not.
			XElement xeOverlays = xeSource.Element(switcher_overlays);
			if (xeOverlays != null)
			{
				foreach (XElement xeOverlay in xeOverlays.Elements())
				{
					CopyOverlay(xeOverlay, mainData.Twin);
				}
			}

			// Tracks whether the message carried a background T-bar speed; only a missing speed
			// can lead to the swap-clearing case below.
			bool speedReturned = false;
			XElement xeTBar = xeSource.Element(tbar);
			if (xeTBar != null)
			{
				if (xeTBar.Attribute(position) != null)
				{
					mainData.Twin.BKGDTBarPositionDbl = (double)xeTBar.Attribute(position);
				}
				if (xeTBar.Attribute(speed) != null)
				{
					mainData.Twin.BKGDTBarSpeedDbl = (double)xeTBar.Attribute(speed);
					speedReturned = true;
				}
			}
			// Only when main and preview both changed and no speed arrived is the outgoing speed
			// checked for clearing.
			if (speedReturned == false && SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Get(0) && SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Get(1))
			{
				ClearSpeedWhenSourcesSwapped(mainData.Twin, mainData);
			}

			// Each simulated_input element is routed to the incoming twin of the column with that
			// simulated input number.
			XElement xeInputs = xeSource.Element(_inputs);
			if (xeInputs != null && xeInputs.Elements(simulated_input).Count() > 0)
			{
				foreach (XElement xeSimInp in xeInputs.Elements(simulated_input))
				{
					// A simulated_input without simulated_input_number makes this cast throw.
					int simInpNumber = (int)xeSimInp.Attribute(simulated_input_number);
					Column col = ColumnList.GetColumnList().GetColumnBySwitcherInputNumber(simInpNumber, SwitcherType.Simulated);
					if (col != null)
					{
						SimulatedInputData simInpData = null;
						// Only DDR, virtual-input and preview columns carry simulated data, so for
						// those the incoming twin is the target.
						if (col.Type == ColumnType.VirtualInput || col.Type == ColumnType.Previews || col.Type == ColumnType.DDR)
						{
							simInpData = col.SimInpData.Twin;
						}
						SetSimulatedInputData(xeSimInp, simInpData);
					}
				}
			}
		}

		/// <summary>
		/// Copies the source and tbar values of one overlay element into the simulated input data.
		/// </summary>
		private static void CopyOverlay(XElement xeOverlay, SimulatedInputData simInpData)
		{
			// Overlays without z_order_position are ignored entirely.
			XAttribute zOrderAttr = xeOverlay.Attribute(z_order_position);
			if (zOrderAttr == null)
				return;

			if (xeOverlay.Attribute(source) != null)
			{
				// The DSK index is z_order + 1 because index 0 is the background. With 4 keys,
				// z_order 0 to 3 are the keys and z_order 4 is the FTB at index 5, the slot
				// CutToBlack drives.
				simInpData.SetDSKSourceByIndex((int)zOrderAttr + 1, xeOverlay.Attribute(source).Value);
			}

			// Position and speed are each applied only when their attribute is present, so a tbar
			// carrying just a position leaves the speed unchanged.
			XElement xeTBar = xeOverlay.Element(tbar);
			if (xeTBar != null)
			{
				if (xeTBar.Attribute(position) != null)
				{
					simInpData.SetDSKTBarPositionByIndex((int)zOrderAttr + 1, (double)xeTBar.Attribute(position), false);
				}
				if (xeTBar.Attribute(speed) != null)
				{
					simInpData.SetDSKTBarSpeedByIndex((int)zOrderAttr + 1, (double)xeTBar.Attribute(speed), false);
				}
			}
		}

		/// <summary>
		/// When the sources were swapped but no speed was returned, silently reset the speed of the other data.
		/// </summary>
		private static void ClearSpeedWhenSourcesSwapped(SimulatedInputData returnedData, SimulatedInputData otherData)
		{
			// The speeds are nullable doubles. A null returned speed does not equal 0.0 and leaves
			// bit 2 clear, while a null other speed counts as not 0 and sets bit 3.
			SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Set(2, returnedData.BKGDTBarSpeedDbl == 0.0);
			SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Set(3, otherData.BKGDTBarSpeedDbl != 0.0);
			// Worked example: returned speed 0.0 and other speed 0.5 set both bits, so the other
			// speed becomes 0.0. A returned speed of 0.25 leaves the other speed unchanged.
			if (SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Get(2) && SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Get(3))
			{
				// Uses the Silent setter to reset the speed.
				otherData.BKGDTBarSpeedDblSilent = 0.0;
			}
		}

		private static void SetSimulatedInputData(XElement xeSimInp, SimulatedInputData simInpData)
		{
			// Reset per input, so each simulated_input is judged on its own A/B changes.
			SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.SetAll(false);

			XElement xeSourceA = xeSimInp.Element(source_a);
			if (xeSourceA != null && xeSourceA.Attribute(source) != null)
			{
				// A and B changes are tracked only in Dsk mode; in any other mode the swap case is
				// never triggered.
				if (simInpData.SwitcherPaneMode == SwitcherConfigurationMode.Dsk && simInpData.SourceASource != xeSourceA.Attribute(source).Value)
				{
					SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Set(0, true);
				}
				simInpData.SourceASource = xeSourceA.Attribute(source).Value;
			}

			XElement xeSourceB = xeSimInp.Element(source_b);
			if (xeSourceB != null && xeSourceB.Attribute(source) != null)
			{
				if (simInpData.SwitcherPaneMode == SwitcherConfigurationMode.Dsk && simInpData.SourceBSource != xeSourceB.Attribute(source).Value)
				{
					SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Set(1, true);
				}
				simInpData.SourceBSource = xeSourceB.Attribute(source).Value;
			}

			// Sources C and D are copied without any swap tracking.
			XElement xeSourceC = xeSimInp.Element(source_c);
			if (xeSourceC != null && xeSourceC.Attribute(source) != null)
			{
				simInpData.SourceCSource = xeSourceC.Attribute(source).Value;
			}

			XElement xeSourceD = xeSimInp.Element(source_d);
			if (xeSourceD != null && xeSourceD.Attribute(source) != null)
			{
				simInpData.SourceDSource = xeSourceD.Attribute(source).Value;
			}

			// Per-input overlays sit directly under the input, not in a wrapper, and use the same
			// z_order rule as the main overlays.
			foreach (XElement xeOverlay in xeSimInp.Elements(overlay))
			{
				CopyOverlay(xeOverlay, simInpData);
			}

			XElement xeTBar = xeSimInp.Element(tbar);
			if (xeTBar != null)
			{
				XAttribute positionAttr = xeTBar.Attribute(position);
				// An empty position string is skipped, leaving the previous position in place.
				if (positionAttr != null && ControlsHelper.FastNotEquals(positionAttr.Value, string.Empty))
				{
					// A comma-containing value goes to the string property, because the XAttribute
					// cast to double would not parse it.
					if (positionAttr.Value.Contains(','))
					{
						simInpData.BKGDTBarPositionStr = positionAttr.Value;
					}
					else
					{
						simInpData.BKGDTBarPositionDbl = (double)positionAttr;
					}
				}

				XAttribute speedAttr = xeTBar.Attribute(speed);
				if (speedAttr != null && ControlsHelper.FastNotEquals(speedAttr.Value, string.Empty))
				{
					if (speedAttr.Value.Contains(','))
					{
						simInpData.BKGDTBarSpeedStr = speedAttr.Value;
					}
					else
					{
						simInpData.BKGDTBarSpeedDbl = (double)speedAttr;
					}
					// Once a speed has been applied, the method returns here, skipping the swap
					// check. A tbar whose speed attribute is missing or empty falls through to it.
					return;
				}
			}

			// Here the returned data is the incoming input and the other data is its outgoing
			// Twin.
			if (simInpData.SwitcherPaneMode == SwitcherConfigurationMode.Dsk && SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Get(0) && SpecialCaseWhereSourcesSwappedAndSpeedNotReturned.Get(1))
			{
				ClearSpeedWhenSourcesSwapped(simInpData, simInpData.Twin);
			}
		}


		/// <summary>
		/// Message target for every SendXML(string) call.
		/// </summary>
		private const string _switcherCmd = "switcher:command";
		/// <summary>
		/// Root name given to incoming messages and to the XML that GetSwitcherXML builds.
		/// </summary>
		private const string _switcherUpd = "switcher_update";

		#region Current Switcher XML and XML Accessors   

		/// <summary>
		/// Element and attribute names shared by the incoming parser (CopyLatest,
		/// SetSimulatedInputData) and the web XML builder (GetSwitcherXML, UpdatePage).
		/// </summary>
		public const string main_source = "main_source";
		public const string preview_source = "preview_source";
		public const string switcher_overlays = "switcher_overlays";
		public const string z_order_position = "z_order_position";
		public const string source = "source";
		public const string tbar = "tbar";
		public const string position = "position";
		public const string speed = "speed";


		private const string _inputs = "inputs";
		public const string simulated_input = "simulated_input";
		public const string simulated_input_number = "simulated_input_number";

		public const string source_a = "source_a";
		public const string source_b = "source_b";
		public const string source_c = "source_c";
		public const string source_d = "source_d";
		public const string overlay = "overlay";

		/// <summary>
		/// These attribute names are added only by UpdatePage, to the web page XML.
		/// </summary>
		private const string _current_speed = "current_speed";
		private const string _slow_speed = "slow_speed";
		private const string _medium_speed = "medium_speed";
		private const string _fast_speed = "fast_speed";
		private const string _iso_label = "iso_label";
		private const string _button_label = "button_label";
		private const string _physical_input_number = "physical_input_number";
		private const string _physical_input = "physical_input";
		public const string effect = "effect";
		#endregion

		//******** Refresh methods ************

		/// <summary>
		///     Sends the entire switcher state to the switcher module, only once.
		/// </summary>
		/// 
		public static void SendXMLRefresh()
		{
			// Holds the same lock as SwitcherdAskedToBuildXMLStateAndSend, so only one of the two
			// ever runs its body.
			lock (objLock)
			{
				if (RefreshAlreadyCalled == false)               //make sure this function is called only once...to prevent redundant calls for the same data.
					{
					RefreshAlreadyCalled = true;
					var outgoing_xml_msgs2 = new StringBuilder();
					outgoing_xml_msgs2.Length = 0;
					// BuildAndGetSwitcherUpdate2 builds the full state, not just the pending
					// changes.
					outgoing_xml_msgs2.Append(switcher_outgoing_xml_msgs.BuildAndGetSwitcherUpdate2());
					// The Outgoing notification is raised before the message is actually sent.
					OnFinishedProcessingMsgs(new FinishedProcessingMsgsEventArgs(ProcessSourceChanges.xml_direction.Outgoing));

						SendXML(outgoing_xml_msgs2.ToString());
						// After sending, the local XML is cleared so later change builds do not
						// resend this state.
						switcher_outgoing_xml_msgs.ClearXML();
						if (ModuleRefreshCalled == false)
						{
							// While the module has not been asked to refresh, the sent state is
							// parsed and applied as if it had come back. RefreshAlreadyCalled is
							// already true, so IncomingMessage accepts it, and DoFirstTimeOnly can
							// run from here.
							if (outgoing_xml_msgs2.Length > 0)
							{
								IncomingMessage(XElement.Parse(outgoing_xml_msgs2.ToString()));
							}
						}
						outgoing_xml_msgs2.Length = 0;
					}
				}
		}

		public static void SwitcherdAskedToBuildXMLStateAndSend()
		{
			lock (objLock)
			{
				if (RefreshAlreadyCalled == false)               //make sure this function is called only once...to prevent redundant calls for the same data.
				{
					RefreshAlreadyCalled = true;
					// Unlike SendXMLRefresh, this path wraps the build in a change block and ends
					// it silently. It raises no FinishedProcessingMsgs and does not feed the state
					// back as incoming.
					SwitcherOutXmlMsg.BeginChanges();

					var outgoing_xml_msgs2 = new StringBuilder();
					outgoing_xml_msgs2.Append(switcher_outgoing_xml_msgs.BuildAndGetSwitcherUpdate2());	// Builds the 'current switcher state' message.
					SendXML(outgoing_xml_msgs2.ToString());
					SwitcherOutXmlMsg.FinishChangesSilently();

					SendFrmWrkCom3("pgm_aux_record_tee:command", "<tee_refresh_all/>") ;		// Asks the tee nodes to report their names.

					switcher_outgoing_xml_msgs.ClearXML();            //clear local XML 
					// ModuleRefresh is raised only after the state and the tee refresh request
					// have been sent.
					OnModuleRefresh(EventArgs.Empty);
					outgoing_xml_msgs2.Length = 0;
				}
			}
		}

		//Fades the main switcher to black
		public static void CutToBlack()
		{
			// Does nothing before the outgoing message builder and the simulated input data exist,
			// for example in design mode.
			if (switcher_outgoing_xml_msgs != null && AllSimulatedInputData != null)
			{
				SwitcherOutXmlMsg.BeginChanges();
				// The FTB is the DSK slot right after the keys, so index iMain_num_dsks + 1 points at
				// it. Position and speed 1.0 run it fully.
				AllSimulatedInputData[eSimInpDataType.Main].SetDSKTBarPositionByIndex(iMain_num_dsks + 1, 1.0, false /*checked by caller*/);
				AllSimulatedInputData[eSimInpDataType.Main].SetDSKTBarSpeedByIndex(iMain_num_dsks + 1, 1.0, false /*checked by caller*/);
				SwitcherOutXmlMsg.FinishChanges();
			}
		}
		
		//look up and create column config request event
		public static void RequestInputConfig(Column col, FrameworkElement cntrl)
		{
			// A null column or no subscribers means no event; the control is passed as sender.
			if (col != null && RequestConfig != null)
			{
				RequestConfig(cntrl, new ColumnEventArgs()
				{
					Column = col
				});
			}
		}

		//look up and create column config request event
		public static void RequestInputConfig(string ColumnName, FrameworkElement cntrl, bool bUseSwitcherNum)
		{
			// Null or empty names are ignored.
			if (String.IsNullOrEmpty(ColumnName))
				return;
			int iColumnName = -1;
			Column col;
			// With a switcher number, "12" looks up GetColumn(12) and a non-numeric text looks up
			// the name, then the custom long name if nothing matched. Without one, newlines become
			// spaces ("Cam\nOne" becomes "Cam One") and the custom short name is tried before the
			// long name.
			if (bUseSwitcherNum)
			{
				if (int.TryParse(ColumnName, out iColumnName) == true)
				{
					//Switcher input number
					col = TheColumnList.GetColumn(iColumnName);
				}
				else
				{
					//Switcher input name
					col = TheColumnList.GetColumnByName(ColumnName);
				}

				//IC API delivers long names, so look for this also.
				if (col == null)
				{
					col = TheColumnList.GetColumnByCustomLongName(ColumnName);
				}
			}
			else
			{
				//we have no switcher number, and we know this is a long name off of the web.
				col = TheColumnList.GetColumnByCustomShortName(ColumnName.Replace('\n',' '));
				if (col == null)
				{
					col = TheColumnList.GetColumnByCustomLongName(ColumnName.Replace('\n', ' '));
				}
			}
			// If no lookup matched, col is null and no event is raised.
			RequestInputConfig(col, cntrl);
		}

		public static void RenameAudioColumn(FrameworkElement cntrl)
		{
			// Uses the first Audio column; with none, nothing is raised.
			RequestInputConfig(TheColumnList.FirstOrDefault(col => col.Type == ColumnType.Audio), cntrl);
		}


		public static void RaiseEffectLoaded(eSwitcherCache eSwitCache, string file)
		{
			SwitcherEffectLoaded sel = new SwitcherEffectLoaded();
			sel.strEFXPath = file;
			sel.eSC = eSwitCache;

			// The event arguments are built even when nobody is subscribed.
			if (Switcher.SwitcherEffectLoadedEvent != null)
			{
				SwitcherEffectLoadedEvent(null, sel);
			}
		}


		/// <summary>
		/// Raised with Outgoing by SendXMLRefresh and the parameterless SendXML, and with Incoming
		/// by IncomingMessage.
		/// </summary>
		public static event EventHandler<FinishedProcessingMsgsEventArgs> FinishedProcessingMsgs;

		/// <summary>
		/// The directions FinishedProcessingMsgs reports, under the switcher's names.
		/// </summary>
		public static class eXmlDirection
		{
			public const ProcessSourceChanges.xml_direction Incomming = ProcessSourceChanges.xml_direction.Incoming;
		}

		/// <summary>
		/// Notifies subscribers that processing messages is finished.
		/// </summary>
		/// <param name="arg">Direction of the processed messages.</param>
		public static void OnFinishedProcessingMsgs(FinishedProcessingMsgsEventArgs arg)
		{
			// Raised synchronously on the caller's thread with a null sender.
			if (Switcher.FinishedProcessingMsgs != null)
			{
				FinishedProcessingMsgs(null, arg);
			}
		}

		public static event EventHandler SwitcherViewModelsCreated;
		public static event EventHandler SwitcherViewModelsCreatedCompleted;

		public static event EventHandler CrossPointModelSet;
		public static CrosspointModel CrosspointModel
		{
			get
			{
				return _CrosspointModel;
			}

			// CrossPointModelSet is raised on every assignment, including a repeated value or
			// null.
			set
			{
				_CrosspointModel = value;

				if (CrossPointModelSet != null)
				{
					CrossPointModelSet(null, EventArgs.Empty);
				}
			}
		}

		public static void FinishedSwitcherLoading()
		{
			SetFinishedLoading();
		}

		private static void SetFinishedLoading()
		{
			// Invoked without a null check; the static constructor's own subscription is what
			// makes it non-null.
			FinishedLoading(null, EventArgs.Empty);
		}

		private static void Switcher_FinishedLoading(object sender, EventArgs e)
		{
			bFinishedLoading = true;
		}

		public static void SendTriggersToScheduler(string schedulerXml)
		{
			// Sends synchronously to the scheduler server.
			using (var xml = new Xml (schedulerXml.ToString()))
				xml.Send("UI|Scheduler:server");
		}

		public static void SendXML()
		{
			// Nothing is sent before the first refresh or while SwitcherOutXmlMsg is holding XML.
			if (RefreshAlreadyCalled == true && SwitcherOutXmlMsg.IsHoldingXml == false)
				{
				// Only the changes pending since the last build are collected here.
				XmlMsgStack.Push(switcher_outgoing_xml_msgs.BuildAndGetChanges());
				// With no changes, the method returns before raising FinishedProcessingMsgs.
				if (String.IsNullOrEmpty(XmlMsgStack.Peek())) return;

				// As in SendXMLRefresh, subscribers are notified before the message goes out.
				OnFinishedProcessingMsgs(new FinishedProcessingMsgsEventArgs(ProcessSourceChanges.xml_direction.Outgoing));

				if (XmlMsgStack.Count > 0 && !String.IsNullOrEmpty(XmlMsgStack.Peek()))
					{
					SendXML(XmlMsgStack.Pop());

					// Clearing after the send leaves nothing stale for the next call.
					XmlMsgStack.Clear();
					}
				}
		}

		/// <summary>
		/// Sends a message to the named server in the background.
		/// </summary>
		/// <param name="ServerName">Name of the receiving server.</param>
		/// <param name="Message">Xml message.</param>
		public static void SendFrmWrkCom3(string ServerName, string Message)
		{
			// The arguments are copied into locals, which the background task then captures.
			string commandName = ServerName;
			string xmlMessages = Message;
			// Task.Run returns at once and the task is not awaited, so callers get neither
			// completion nor any exception from the send.
			Task.Run(() =>
			{
				using (var xml = new Xml(xmlMessages))
					xml.Send(commandName);
			});
		}

		/// <summary>
		/// This is a hook function for a debug break.
		/// </summary>
		/// 
		public static void DebuggerBreak()
		{
		}

		#region Initial setup of the switcher

		public static void UpdateSwitcherDatalink()
		{
			foreach (var svm in ListOfTheSwitcherViewModels)
			{
				// Walks every row of every listed view model; PREVIZ is not in the list.
				for (int r = 0; r < svm.ListOfSwitcherRows.Count; ++r)
				{
					svm.UpdateSwitcherDatalink(r);
				}
			}
		}
		#endregion

		/// <summary>
		/// Determines if the UI Switcher number is the main switcher or a virtual input.
		/// </summary>
		/// <param name="iSwitcherNum">Switcher number.</param>
		/// <returns>Main switcher or virtual input or not.</returns>
		public static bool IsUISwitcherNum(int iSwitcherNum)
		{
			var col = TheColumnList.GetColumnByColumnIndex(iSwitcherNum);
			// && binds tighter than ||, so 0 is always accepted. Any other number must map to a
			// virtual-input column: 3 with a VirtualInput column at index 3 returns true, and with
			// any other column or none it returns false.
			return iSwitcherNum == 0 || col != null && col.Type == ColumnType.VirtualInput;
		}

		public static SimulatedInputData.SaveSourceAsInputName IsSaveSourceAsInputName()
		{
			// Maps the Versioning flag onto the SimulatedInputData enum.
			if (Versioning.SaveSourceAsInputName == false)
			{
				return SimulatedInputData.SaveSourceAsInputName.No;
			}
			else
			{
				return SimulatedInputData.SaveSourceAsInputName.Yes;
			}
		}

		/// <summary>
		/// Fills the list of available DSKs for the main switcher, each virtual input and the previz switcher.
		/// </summary>
		private static void VirtualInputSetup()
		{
			// The virtual-input count limits how many per-input blocks are added below, up to
			// eight.
			int virtualInputCount = ColumnList.GetColumnList().Count(col => col.Type == ColumnType.VirtualInput);
			var allDSKs = ControlsHelper.EnumToList<eDSK>();

			// Takes the first 1 + iMain_num_dsks entries of the eDSK list; with 4 main DSKs that
			// is entries 0 to 4. The FTB is then added by name.
			ListOfAvaileDSKs.AddRange(allDSKs.Take(1 + iMain_num_dsks));
			ListOfAvaileDSKs.Add(eDSK.FTB);

			eDSK[] virtualInputFTBs = new eDSK[] { eDSK.V1_FTB, eDSK.V2_FTB, eDSK.V3_FTB, eDSK.V4_FTB, eDSK.V5_FTB, eDSK.V6_FTB, eDSK.V7_FTB, eDSK.V8_FTB };
			// Stops at eight or at the number of virtual-input columns, whichever is smaller.
			for (int viIndex = 0; viIndex < virtualInputFTBs.Length && viIndex < virtualInputCount; viIndex++)
			{
				// Block n starts at entry 6 * n: V1 at 6, V2 at 12, up to V8 at 48. With
				// iME_num_dsks 2, V1 contributes entries 6, 7 and 8, then V1_FTB by name.
				ListOfAvaileDSKs.AddRange(allDSKs.Skip(6 * (viIndex + 1)).Take(1 + iME_num_dsks));
				ListOfAvaileDSKs.Add(virtualInputFTBs[viIndex]);
			}

			// Entry 54 is 6 * 9, the block after the eighth virtual input; the PREVIZ FTB is added
			// by name as for the others.
			ListOfAvaileDSKs.AddRange(allDSKs.Skip(54).Take(1 + iME_num_dsks));
			ListOfAvaileDSKs.Add(eDSK.Previz_FTB);
		}

		/// <summary>
		/// Builds the current switcher state with effects, speeds and labels and publishes it to the web page.
		/// </summary>
		public static void UpdatePage()
		{
			// Nothing is published before the first incoming state or without a view model.
			if (bLoadedAllSwitcherPreset && ListOfTheSwitcherViewModels.Count > 0)
			{
				XElement XE = GetSwitcherXML();
				List<XElement> elementsToRemove = new List<XElement>();
				// Simulated inputs with these internal names, or with no internal name, are
				// removed from the page XML.
				List<string> hiddenSimulatedInputs = new List<string> { "PRV", "MEPRV", "MEFOLLOW", "FXVIEW", "PRVAUTO" };

				var mainOutSimInpData = ListOfTheSwitcherViewModels.ElementAt(0).TheSwitcherPaneData.OutSimInpData;
				// One effect per main key; keys beyond MainNumDSKs get empty strings, so the list
				// always has four entries.
				List<string> ListOfMainDSKEffects = new List<string>
				{
					mainOutSimInpData.DSK1Effect,
					Versioning.MainNumDSKs > 1 ? mainOutSimInpData.DSK2Effect : string.Empty,
					Versioning.MainNumDSKs > 2 ? mainOutSimInpData.DSK3Effect : string.Empty,
					Versioning.MainNumDSKs > 3 ? mainOutSimInpData.DSK4Effect : string.Empty
				};

				Tuple<double, double, double, double> tupleOfDurations = null;
				SwitcherViewModel switMainMEModel = ListOfTheSwitcherViewModels.First();
				DskModel dskModel = switMainMEModel.TheSwitcherPaneData.DSKs.First();
				// The slow, medium and fast durations are 2x, 1x and 0.5x the transition duration.
				// With a duration of 1.5 that gives 3.0, 1.5 and 0.75; Item1 is the current speed.
				double Slow = 2.0;
				double Medium = 1.0;
				double Fast = 0.5;

				// Reads the captured dskModel variable, so each call uses whichever DSK model was
				// last assigned to it.
				Action readDskDurations = () =>
				{
					tupleOfDurations = new Tuple<double, double, double, double>(dskModel.Transition.Speed, dskModel.Transition.Duration * Slow, dskModel.Transition.Duration * Medium, dskModel.Transition.Duration * Fast);
				};

				Action<XElement> writeDurations = xeTBar =>
				{
					xeTBar.SetAttributeValue(_current_speed, tupleOfDurations.Item1);
					xeTBar.SetAttributeValue(_slow_speed, tupleOfDurations.Item2);
					xeTBar.SetAttributeValue(_medium_speed, tupleOfDurations.Item3);
					xeTBar.SetAttributeValue(_fast_speed, tupleOfDurations.Item4);
				};

				// Overlay i takes effect i and DSK model i + 1, since model 0 is the background.
				// The durations are written only when the tbar and that model exist.
				Action<XElement, int> updateOverlay = (xeOverlay, overlayIndex) =>
				{
					xeOverlay.SetAttributeValue(effect, ListOfMainDSKEffects.ElementAt(overlayIndex));
					if (xeOverlay.Element(tbar) != null && overlayIndex + 1 < switMainMEModel.TheSwitcherPaneData.DSKs.Count && switMainMEModel.TheSwitcherPaneData.DSKs.ElementAt(overlayIndex + 1) != null)
					{
						dskModel = switMainMEModel.TheSwitcherPaneData.DSKs.ElementAt(overlayIndex + 1);
						NetUtilities.InvokeIfNecessary(readDskDurations);
						writeDurations(xeOverlay.Element(tbar));
					}
				};

				// The first read is for the main background DSK; if the tuple is still null
				// afterwards, nothing is published.
				NetUtilities.InvokeIfNecessary(readDskDurations);
				if (tupleOfDurations == null)
					return;

				// The effect is replaced only when the attribute is already there; GetSwitcherXML
				// adds it as a placeholder.
				if (XE.Attributes().Any(attr => ControlsHelper.FastEquals(attr.Name.LocalName, effect)))
				{
					XE.SetAttributeValue(effect, switMainMEModel.TheSwitcherPaneData.OutSimInpData.BCKDEffect);
				}

				foreach (XElement xeLevel1 in XE.Elements())
				{
					if (ControlsHelper.FastEquals(xeLevel1.Name.LocalName, tbar))
					{
						writeDurations(xeLevel1);
					}
					else if (ControlsHelper.FastEquals(xeLevel1.Name.LocalName, switcher_overlays))
					{
						// Only the first MainNumDSKs overlays are updated. With 4 keys, the fifth
						// overlay, the FTB, keeps its placeholder values.
						foreach (var dskOverlay in xeLevel1.Elements().Select((x, i) => new { Value = x, Index = i }).Take(Versioning.MainNumDSKs))
						{
							updateOverlay(dskOverlay.Value, dskOverlay.Index);
						}
					}
					else if (ControlsHelper.FastEquals(xeLevel1.Name.LocalName, _inputs))
					{
						// Switcher input numbers of the virtual-input columns, used to pick their
						// simulated_input elements.
						List<int> ListOfMEs = new List<int>(TheColumnList.Where(col => col.Type == ColumnType.VirtualInput).Select(col => col.SwitcherInputNumber.Value));

						// Matching inputs are re-indexed from 0 in XML order.
						var meInputs = xeLevel1.Elements(simulated_input)
							.Where(xeLevel2 => ListOfMEs.Any(me => me == (int)xeLevel2.Attribute(simulated_input_number)))
							.Select((x, i) => new { Value = x, Index = i });

						foreach (var ME in meInputs)
						{
							// Index i pairs with ListOfTheSwitcherViewModels[i + 1], so the second
							// matching input uses model 2. Inputs without such a model are
							// skipped.
							if (ME.Index + 1 >= ListOfTheSwitcherViewModels.Count)
								continue;

							switMainMEModel = ListOfTheSwitcherViewModels.Skip(1).ElementAt(ME.Index);
							if (ME.Value.Attributes().Any(attr => ControlsHelper.FastEquals(attr.Name.LocalName, effect)))
							{
								ME.Value.SetAttributeValue(effect, switMainMEModel.TheSwitcherPaneData.OutSimInpData.BCKDEffect);
							}

							var meOutSimInpData = switMainMEModel.TheSwitcherPaneData.OutSimInpData;
							// Reassigned, not refilled, because updateOverlay reads this variable.
							// From here on the overlays get this ME's effects and, via
							// switMainMEModel, this ME's DSK models.
							ListOfMainDSKEffects = new List<string>
							{
								meOutSimInpData.DSK1Effect,
								Versioning.MENumDSKs > 1 ? meOutSimInpData.DSK2Effect : string.Empty,
								Versioning.MENumDSKs > 2 ? meOutSimInpData.DSK3Effect : string.Empty,
								Versioning.MENumDSKs > 3 ? meOutSimInpData.DSK4Effect : string.Empty
							};

							if (ME.Value.Element(tbar) != null)
							{
								dskModel = switMainMEModel.TheSwitcherPaneData.DSKs.ElementAt(0);
								// In Dsk mode the background durations come from model 0. LiveSet
								// uses the LiveSet speed with multipliers 20, 10 and 5, and any
								// other mode reuses the previous tuple.
								if (switMainMEModel.SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
								{
									NetUtilities.InvokeIfNecessary(readDskDurations);
								}
								else if (switMainMEModel.SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
								{
									NetUtilities.InvokeIfNecessary(new Action(() =>
									{
										tupleOfDurations = new Tuple<double, double, double, double>(switMainMEModel.TheSwitcherPaneData.FXMIXModel.LiveSetModel.TransitionSpeed, dskModel.Transition.Duration * 20.0, dskModel.Transition.Duration * 10.0, dskModel.Transition.Duration * 5.0);
									}));
								}
								writeDurations(ME.Value.Element(tbar));
							}

							// Take comes before Select here, so the indexes run 0 to MENumDSKs - 1
							// over the first overlays.
							foreach (var dskOverlay in ME.Value.Elements(overlay).Take(Versioning.MENumDSKs).Select((x, i) => new { Value = x, Index = i }))
							{
								updateOverlay(dskOverlay.Value, dskOverlay.Index);
							}
						}
					}
				}

				// Second pass over the whole tree, rewriting numbers and module ids into names and
				// labels.
				foreach (XElement element in XE.DescendantsAndSelf())
				{
					foreach (XAttribute attribute in element.Attributes())
					{
						string attributeName = attribute.Name.LocalName;
						if (ControlsHelper.FastEquals(attributeName, source) || ControlsHelper.FastEquals(attributeName, main_source) || ControlsHelper.FastEquals(attributeName, preview_source))
						{
							if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(attribute.Value))
							{
								string sourceValue = attribute.Value;
								int columnIndex = -1;
								Column column = null;
								// A numeric source is a column index; anything else is looked up
								// as an internal switcher module id.
								if (int.TryParse(sourceValue, out columnIndex))
								{
									column = TheColumnList.GetColumnByColumnIndex(columnIndex);
								}
								else
								{
									column = TheColumnList.GetColumnByInternalSwitcherModuleId(sourceValue);
								}

								if (column != null)
								{
									// A matched source is replaced by the column Id, and both
									// labels get the column's custom long name. Unmatched values
									// stay as they were.
									attribute.SetValue(column.Id);
									element.SetAttributeValue(_iso_label, column.CustomLongName);
									element.SetAttributeValue(_button_label, column.CustomLongName);
								}
							}
						}
						else if (ControlsHelper.FastEquals(attributeName, simulated_input_number))
						{
							if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(attribute.Value))
							{
								int simInpNumber = (int)attribute;
								// Numbers at or beyond the simulated input count are left as they
								// are.
								if (simInpNumber < SwitcherInputs.GetSimulatedInputs().Count)
								{
									SimulatedInputSwitcher simInp = SwitcherInputs.GetSimulatedInputs().ElementAt(simInpNumber);
									if (simInp != null && ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(simInp.InternalName))
									{
										attribute.SetValue(simInp.InternalName);
									}
									// Elements are collected and removed after the walk, so the
									// tree is not changed while DescendantsAndSelf is being
									// enumerated.
									if (string.IsNullOrEmpty(simInp.InternalName) || hiddenSimulatedInputs.Any(name => ControlsHelper.FastEquals(name, simInp.InternalName)))
									{
										elementsToRemove.Add(element);
									}
								}
							}
						}
						else if (ControlsHelper.FastEquals(attributeName, _physical_input_number) && ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(attribute.Value))
						{
							// Physical input numbers become internal names, and the labels come
							// from the column with that name.
							int phyInpNumber = (int)attribute;
							if (phyInpNumber < SwitcherInputs.GetPhysicalInputs().Count)
							{
								PhysicalInputSwitcher phyInp = SwitcherInputs.GetPhysicalInputs().ElementAt(phyInpNumber);
								if (phyInp != null && ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(phyInp.InternalName))
								{
									attribute.SetValue(phyInp.InternalName);
									Column column = TheColumnList.GetColumnByName(phyInp.InternalName);
									if (column != null)
									{
										element.SetAttributeValue(_iso_label, column.CustomLongName);
										element.SetAttributeValue(_button_label, column.CustomLongName);
									}
								}
							}
						}
					}
				}

				// Removing an element also drops everything nested in it.
				foreach (XElement elementToRemove in elementsToRemove)
				{
					elementToRemove.Remove();
				}

				// Publishing, including serialising XE, runs on the thread pool, so UpdatePage
				// returns before the page is updated.
				Task.Run(() =>
				{
					pgDic.UpdatePage("switcher", XE.ToString());
				});
			}
		}

		/// <summary>
		/// Creates the XML that describes the current incoming switcher state.
		/// </summary>
		/// <returns>Switcher update element.</returns>
		private static XElement GetSwitcherXML()
		{
			// A null column selects the main incoming data. The source is read from its Twin, the
			// outgoing side, while position and speed come from the incoming side. z_index 0 maps
			// to DSK index 1.
			Func<int, Column, XElement> createOverlayXml = (z_index, col) =>
			{
				SimulatedInputData simInpData = col == null ? AllSimulatedInputData[eSimInpDataType.Main].Twin : col.SimInpData.Twin;
				string dskSource = simInpData.Twin.GetDSKSourceByIndex(z_index + 1);
				double tbarPosition = simInpData.GetDSKTBarPositionByIndex(z_index + 1);
				double tbarSpeed = simInpData.GetDSKSpeedByIndex(z_index + 1);
				return new XElement(overlay,
					new XAttribute(z_order_position, z_index),
					new XAttribute(source, dskSource),
					new XElement(tbar,
						new XAttribute(position, tbarPosition),
						new XAttribute(speed, tbarSpeed)));
			};

			// Missing position or speed values are written as 0.0.
			Func<Column, XElement> createBkgdTBarXml = col =>
			{
				SimulatedInputData simInpData = col.SimInpData.Twin;
				double tbarPosition = simInpData.BKGDTBarPositionDbl.HasValue ? simInpData.BKGDTBarPositionDbl.Value : 0.0;
				double tbarSpeed = simInpData.BKGDTBarSpeedDbl.HasValue ? simInpData.BKGDTBarSpeedDbl.Value : 0.0;
				return new XElement(tbar,
					new XAttribute(position, tbarPosition),
					new XAttribute(speed, tbarSpeed));
			};

			// "a", "b" and "c" pick sources A to C; any other letter picks D.
			Func<string, Column, XElement> createSourceXml = (sourceLetter, col) =>
			{
				SimulatedInputData simInpData = col.SimInpData.Twin;
				string sourceValue = sourceLetter == "a" ? simInpData.SourceASource
					: sourceLetter == "b" ? simInpData.SourceBSource
					: sourceLetter == "c" ? simInpData.SourceCSource
					: simInpData.SourceDSource;
				return new XElement("source_" + sourceLetter, new XAttribute(source, sourceValue));
			};

			// Keyed by physical input number, so the lookups below return the element for each
			// number.
			Dictionary<int, XElement> ListOfPhyInps = new Dictionary<int, XElement>();
			Action<int> addPhysicalInputXml = i =>
			{
				ControlsHelper.AddOrUpdate(ListOfPhyInps, i, new XElement(_physical_input,
					new XAttribute(_physical_input_number, i),
					new XElement("playback",
						new XAttribute(speed, 0.0),
						new XAttribute(position, 0.0))));
			};

			// InOut, network, virtual-input and frame-buffer columns are numbered 0 to count - 1,
			// each with a zero playback speed and position.
			int physicalInputCount = TheColumnList.Count(col => col.Type == ColumnType.InOut || col.Type == ColumnType.Network || col.Type == ColumnType.VirtualInput || col.Type == ColumnType.FrameBuffer);
			List<Column> simulatedColumns = TheColumnList.Where(col => col.Type == ColumnType.DDR || col.Type == ColumnType.VirtualInput || col.Type == ColumnType.Previews).ToList();

			ListOfPhyInps.Clear();
			foreach (int i in Enumerable.Range(0, physicalInputCount))
			{
				addPhysicalInputXml(i);
			}

			Func<Column, XElement> createSimulatedInputXml = col =>
			{
				int simInpNumber = col.SwitcherInputNumber.Value;
				// The column sharing PREVIEW's input number gets the main key count and the others
				// the ME count. A column named PREVIEW must exist.
				int dskCount = col.SwitcherInputNumber == TheColumnList.GetColumnByName("PREVIEW").SwitcherInputNumber ? iMain_num_dsks : iME_num_dsks;
				// Null children are ignored by the XElement constructor. With dskCount 2 this
				// yields overlays z 0 and 1, then the FTB at z 2.
				return new XElement(simulated_input,
					new XAttribute(simulated_input_number, simInpNumber),
					new XAttribute(effect, " "),
					createSourceXml("a", col),
					createSourceXml("b", col),
					createSourceXml("c", col),
					createSourceXml("d", col),
					createOverlayXml(0, col),
					dskCount > 1 ? createOverlayXml(1, col) : null,
					dskCount > 2 ? createOverlayXml(2, col) : null,
					dskCount > 3 ? createOverlayXml(3, col) : null,
					createOverlayXml(dskCount, col),
					createBkgdTBarXml(col));
			};

			// Main and preview sources are read from the main view model's outgoing data's Twin,
			// the incoming side, like the background T-bar.
			SwitcherViewModel mainViewModel = ListOfTheSwitcherViewModels.First();
			SimulatedInputData mainIncomingData = AllSimulatedInputData[eSimInpDataType.Main].Twin;

			return new XElement(_switcherUpd,
				new XAttribute(main_source, mainViewModel.TheSwitcherPaneData.OutSimInpData.Twin.SourceASource),
				new XAttribute(preview_source, mainViewModel.TheSwitcherPaneData.OutSimInpData.Twin.SourceBSource),
				new XAttribute(effect, " "),
				new XElement(tbar,
					new XAttribute(position, mainIncomingData.BKGDTBarPositionDbl ?? 0.0),
					new XAttribute(speed, mainIncomingData.BKGDTBarSpeedDbl ?? 0.0)),
				new XElement(switcher_overlays,
					createOverlayXml(0, null),
					iMain_num_dsks > 1 ? createOverlayXml(1, null) : null,
					iMain_num_dsks > 2 ? createOverlayXml(2, null) : null,
					iMain_num_dsks > 3 ? createOverlayXml(3, null) : null,
					createOverlayXml(iMain_num_dsks, null)),
				new XElement(_inputs,
					Enumerable.Range(0, physicalInputCount).Select(i => ListOfPhyInps[i]),
					simulatedColumns.Select(col => createSimulatedInputXml(col))));
		}

		//******************************

		#region FixedSizeStack for GPUMAnagement

		public class FixedSizeStack<T> : LinkedList<T>
		{
			/// <summary>
			/// Push never lets the list grow beyond this size.
			/// </summary>
			private readonly int _maxSize;

			public FixedSizeStack(int maxSize)
			{
				_maxSize = maxSize;
			}

			/// <summary>
			/// Pushes the item to the front.
			/// </summary>
			/// <param name="item">Item to push.</param>
			public void Push(T item)
			{
				// Worked example with a maximum of 3: pushing a, b, c, d leaves d, c, b, because
				// the oldest entry falls off the back. With a maximum of 0 every push is removed
				// at once.
				AddFirst(item);
				if (Count > _maxSize)
				{
					RemoveLast();
				}
			}

			/// <summary>
			/// Pops item from the front of the stack.
			/// </summary>
			/// <returns></returns>
			public T Pop()
			{
				// On an empty stack First is null, so Pop and Peek throw NullReferenceException.
				var result = First.Value;
				RemoveFirst();

				return result;
			}

			/// <summary>
			/// Returns the item on the top of the stack.
			/// </summary>
			/// <returns>Item in front.</returns>
			public T Peek()
			{
				return First.Value;
			}
		}
		#endregion
	}
}
