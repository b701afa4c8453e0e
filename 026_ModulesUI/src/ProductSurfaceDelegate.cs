/*
 * Connects the switcher's shortcut and state system to the hardware control surfaces, mostly the
 * gemini panels. Surface button shortcuts become UI shortcuts, and UI state changes become
 * per-surface button indices, LCD text and OLED bitmaps. InitLookupDictionary loads an XML mapping
 * that keys product, surface, row type and bank to an ordered source list; a button index is a
 * position in that list. Surface connections announced before that call are queued and replayed
 * afterwards. Each strip's delegate state and the modifier keys of the shared ControlSurface
 * decide what a gemini strip shows. A static constructor builds bit maps that translate delegate
 * flags between surface positions and packed virtual input bits, in both directions.
 */
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.Services.Services;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls;
using Components.UI.VideoControls.PresetDock;
using FrameWork.Debug.CLR;
using FrameWork.Versions.CLR;
using Framework.UI;
using Framework.UI.Video;
using Framework.UI.Video.Network;
using Framework.UI.Video.Network.Output;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using System.IO;
using Path = System.IO.Path;
using System.Collections;


namespace Modules.UI
{
	public  class ProductSurfaceDelegate
	{
		/// <summary>
		/// Static, so it is shared by all instances. It is set when a surface whose translated name
		/// contains "gemini" connects, and the LCD senders return early while it is false.
		/// </summary>
		public static bool GeminiConnected = false;
		protected const int MaxNumStrips = 4;
		protected const int NumSourcesPerLed = 8;
		protected const int NumLedsPerRow = 3;
		/// <summary>
		/// Also the width of _blank_ddr_lcd, which blanks the media LCDs on close.
		/// </summary>
		protected const int MaxTextPerLed = 80;
		protected const int MaxTextPerLedTopBotSection = 40;
		private enum Stripe
		{
			strip1,
			strip2,
			strip3,
			strip4
		}
		/// <summary>
		/// Strip prefixes in order. Position + 1 is the 1-based strip index passed to the LCD panel
		/// methods. The constructor attaches the per-strip delegate handlers only for these four
		/// names.
		/// </summary>
		private static string[] _stripes_prefix  = {"strip1","strip2","strip3","strip4"};
		/// <summary>
		/// A strip prefix plus this suffix gives the layer flag state, e.g.
		/// strip1_select_rowtoggle_ac_delegate_flags. The a and c rows read the ac flag and the b
		/// and d rows the bd flag (see rowLayerflag).
		/// </summary>
		private static string _ac_layer_select_suffix = "_select_rowtoggle_ac_delegate_flags";
		private static string _bd_layer_select_suffix = "_select_rowtoggle_bd_delegate_flags";
		/// <summary>
		/// Strip prefix plus this names the DSK selection flags, whose one-hot bits are listed in
		/// dskSelectedflag.
		/// </summary>
		private static string dskDelegateSelect =       "_select_dskrow_delegate_flags";
		private static string _a_row = "_a_row";
		private static string _b_row = "_b_row";
		private static string _c_row = "_c_row";
		private static string _d_row = "_d_row";
		private static string _dsk1_select = "_dsk1_select";
		private static string _dsk2_select = "_dsk2_select";
		private static string _dsk3_select = "_dsk3_select";
		private static string _dsk4_select = "_dsk4_select";
		
		/// <summary>
		/// Ordered, lowercased source list per product, surface, row type and bank, taken from the
		/// mapping file. A list index is the button index exchanged with a surface. It stays null
		/// until InitLookupDictionary finds its config file, and several senders return early on
		/// null.
		/// </summary>
		protected Dictionary<SurfaceBank, List<string>> _lookupDictionary;
		/// <summary>
		/// Default mappings. Only PrepareMacroSurfaceNames reads them, to build the macro name
		/// slots. When no default file exists they are a copy of _lookupDictionary.
		/// </summary>
		protected Dictionary<SurfaceBank, List<string>> _defLookupDictionary;
		protected string _currentProduct;

		/// <summary>
		/// Scratch key, reassigned on every loop pass of the LCD senders and of the grab-still
		/// handler.
		/// </summary>
		private SurfaceBank _surfBank;
		private Dictionary<string, List<string>> dictStripesMapped2GeminiCSes;
		/// <summary>
		/// One object per gemini hardware model, each holding two strips, its connection flag and
		/// its last bitmap. SetGeminiBitmapForStripe uses them to decide whether a bitmap must be
		/// sent.
		/// </summary>
		private GeminiSurface gemini26;
		private GeminiSurface gemini23;
		private GeminiSurface gemini;
		private GeminiSurface geminijr;



		/// <summary>
		/// Written into a macro LCD slot that has no macro name, so the later slots keep their
		/// positions.
		/// </summary>
		private const string _emptyField =       "     "; //5 spaces - empty fields
		private const string _pipe =             "|";
		private const string _gemini =           "gemini";
		private const string _geminiJR =         "geminijr";


		
		/// <summary>
		/// MaxTextPerLed spaces, written to both media LCD states when the main window closes.
		/// </summary>
		private static readonly string _blank_ddr_lcd = new string(' ', MaxTextPerLed);

		/// <summary>
		/// Read by the static constructor to replace MIX display names with configured output
		/// labels.
		/// </summary>
		public static Framework.UI.Video.Network.Output.Configuration cpNetworkOutputConfiguration = new   Framework.UI.Video.Network.Output.Configuration("Network.Output.configuration");
		
		/// <summary>
		/// Delegate names that SetGeminiSwitcherSourcesLitStates treats as mix/out. The list is
		/// fixed at four mixes and eight outs, whereas IsDelegateMixOut follows TheMixOutNames.
		/// </summary>
		private static readonly string[] _stripe_mix_out_middle = {"mix4", "mix3", "mix2", "mix1", "out8", "out7", "out6", "out5", "out4", "out3", "out2", "out1"};
		/// <summary>
		/// Index 0 is used for delegates starting with "mix" and index 1 for all others, e.g. mix1
		/// gives mix1_output_source and out3 gives out3_crosspoint_source.
		/// </summary>
		private static readonly string[] _stripe_output_crosspoint_suffix =  {"_output_source", "_crosspoint_source"};
		private static readonly string _underline = "_";
		private static readonly string _mix = "mix";
		/// <summary>
		/// Appended to a strip name by SetGeminiEffectState, e.g. strip2_mix_effect_bin_index.
		/// </summary>
		private static readonly string _MixFXBinIndex = "_mix_effect_bin_index";





		/// <summary>
		/// Maps UI source names to the surface's short codes. Mix/out lighting reads it forwards. A
		/// mix/out button press reads it backwards (value to first matching key), so "fx" goes back
		/// to whichever color key FirstOrDefault meets first.
		/// </summary>
		private static Dictionary<string, string> dictUI2SurfaceMappings = new Dictionary<string, string>
		{
			{"Program", "prog"},
			{"program_clean", "progc"},
			{"Preview", "prev"},
			{"color:0", "fx"},
			{"color:1", "fx"},
			{"color:2", "fx"},
			{"color:3", "fx"},
			{"MIX 1", "mix1"},
			{"MIX 2", "mix2"},
			{"MIX 3", "mix3"},
			{"MIX 4", "mix4"},
		};

		/// <summary>
		/// Keys are "MIX n" and "OUT n"; values are display labels. The keys with whitespace
		/// removed and lowercased ("mix1", "out3") are the delegate names that count as mix/out.
		/// They also form the prefixes of the MixOutShortCuts states.
		/// </summary>
		public static Dictionary<string, string> TheMixOutNames = new Dictionary<string, string>();
		
		/// <summary>
		/// Refreshes the macro LCD text. It is created in the constructor, and
		/// OnSurfaceMacroStateChanged defers it by 55 ms while a macro mode is active.
		/// </summary>
		public Framework.UI.DeferredAction DeferSendUIMacroNamesToGeminiLCDs = null;

		#region MacroSurfaceNames Dictionary

		//dictionary keyed by "{gemini type}|{strip}" - the values are the macro names to send to the gemini for lcd display
		private System.Collections.Concurrent.ConcurrentDictionary<string, HashSet<string>> m_GeminiMacroNamesPerGeminiTypePIPEdStripe = new System.Collections.Concurrent.ConcurrentDictionary<string, HashSet<string>>();
		#endregion

		#region Current Bank
		/// <summary>
		///     0 = Bank 1
		///     1 = Bank 2
		///     2 = Bank 3
		///     3 = Bank 4
		/// </summary>
		private int _CurrentBank = -1;

		/// <summary>
		/// The lookups add 1 to this value because the XML banks are 1-based. OnSurfaceBankChanged
		/// converts the surface's one-hot mask back into this index.
		/// </summary>
		public int CurrentBank
		{
			get { return _CurrentBank; }
			set
			{
				// Acts only on a change. The field starts at -1, so the constructor's assignment
				// of 0 runs this refresh once. The bank is published as a one-hot mask: 0 gives 1,
				// 1 gives 2, 2 gives 4 and any other value gives 8.
				if (_CurrentBank != value)
				{
					_CurrentBank = value;
					SendSourcesToLcds();
					SetGeminiSwitcherSourcesLitStates();
					m_shortKuts.SetState("switcher_surface_bank", 
						_CurrentBank == 0 ? 1 :
						_CurrentBank == 1 ? 2 :
						_CurrentBank == 2 ? 4 : 8);
				}
			}
		}
		#endregion

		#region SharedData
		/// <summary>
		/// TranslateStateChange and HandleShortcut test these as prefixes in array order, and the
		/// first match wins. "main_dskrow" comes before "main", so it is found first. A name like
		/// strip1_dskrow_select_named_input resolves to "strip1", which comes earlier.
		/// PrepareMacroSurfaceNames takes position 4 ("strip1") with Skip(4).
		/// </summary>
		protected string[] _rowTypes = { "main_dskrow",
											"main",
											"virtualinputs_dskrow",
											"virtualinputs",
											"strip1",
											"strip2",
											"strip3",
											"strip4",
											"strip1_dskrow",
											"strip2_dskrow",
											"strip3_dskrow",
											"strip4_dskrow",
											"strip1_mix",
											"strip2_mix",
											"strip3_mix",
											"strip4_mix",
											"strip1_out",
											"strip2_out",
											"strip3_out",
											"strip4_out"
		};
		/// <summary>
		/// Button suffixes per row type. InitLookupDictionary attaches surface shortcuts
		/// ("{surface}_bank{n}_{row}_{suffix}") and named-input states
		/// ("{row}_{suffix}_named_input") for them. Row types missing here, such as the _mix and
		/// _out rows, get no handlers.
		/// </summary>
		protected Dictionary<string, List<string>> _supportedShortcuts = new Dictionary<string, List<string>>
		{
			{"main_dskrow", new List<string> {"select"}},
			{"main", new List<string> {"a_row", "b_row","toggle_livematte", "toggle_procamp"}},  
			{"virtualinputs_dskrow", new List<string> {"select"}},
			{"virtualinputs", new List<string> {"a_row", "b_row", "c_row", "d_row", "dsk1_select", "dsk2_select", "dsk3_select", "dsk4_select","dskrow_select", "rowtoggle_ac_row", "rowtoggle_bd_row", "rowtoggle_acbd_ac_row", "rowtoggle_acbd_bd_row"}},
			{"strip1", new List<string> {"a_row", "b_row", "c_row", "d_row", "dsk1_select", "dsk2_select", "dsk3_select", "dsk4_select","dskrow_select", "rowtoggle_ac_row", "rowtoggle_bd_row"}},
			{"strip2", new List<string> {"a_row", "b_row", "c_row", "d_row", "dsk1_select", "dsk2_select", "dsk3_select", "dsk4_select","dskrow_select", "rowtoggle_ac_row", "rowtoggle_bd_row"}},
			{"strip3", new List<string> {"a_row", "b_row", "c_row", "d_row", "dsk1_select", "dsk2_select", "dsk3_select", "dsk4_select","dskrow_select", "rowtoggle_ac_row", "rowtoggle_bd_row"}},
			{"strip4", new List<string> {"a_row", "b_row", "c_row", "d_row", "dsk1_select", "dsk2_select", "dsk3_select", "dsk4_select","dskrow_select", "rowtoggle_ac_row", "rowtoggle_bd_row"}},
			{"strip1_dskrow", new List<string> {"select"}},
			{"strip2_dskrow", new List<string> {"select"}},
			{"strip3_dskrow", new List<string> {"select"}},
			{"strip4_dskrow", new List<string> {"select"}}
		};

		/// <summary>
		/// Sources with these names are sent as color_group numbers instead of named inputs, except
		/// from rowtoggle buttons.
		/// </summary>
		protected Dictionary<string, int> _colorGroupTranslations = new Dictionary<string, int>
		{
			{"fx", 0},
			{"gold", 1},
			{"blue", 2},
			{"red", 3},
		};
		
		/// <summary>
		/// Running sum of keypad flags during PTZ entry. It is null while no entry is in progress
		/// and is reset after an entry is committed on Alt release.
		/// </summary>
		private int? iGeminiKeypadFlag = null;
		private StringBuilder sbGeminiKeypadShortCut = new StringBuilder();
		
		/// <summary>
		/// Keypad section (the number in the keypad shortcut name) and the entered digits,
		/// collected while Alt is held. Releasing Alt commits the entry only when both are
		/// non-empty.
		/// </summary>
		private StringBuilder sbPTZKeypadSectionIndex = new StringBuilder();
		private StringBuilder sbPTZKeypadOrderedDigits = new StringBuilder();

		/// <summary>
		/// Bit i holds the auto focus or auto iris state of PTZ number i + 1. The whole mask is
		/// published as one integer state.
		/// </summary>
		private BitArray arrPtzAutoFocus = new BitArray(16);
		private BitArray arrPtzAutoIris = new BitArray(16);
		#endregion

		#region surface input layout


		//these dictionaries map the surface delegate bit locations to the virtual input delegate bits
        public static Dictionary<int, int> VirtualInputsDelegatesCSLocation4Gemini = null;
		/// <summary>
		/// Filled by SetupVirtualInputDelegates4GeminiCS. MAMEsPreviz maps each Main, ME and previz
		/// position to itself. MIX and OUT map a surface position to the packed bit two places
		/// lower. The OR of their values classifies a strip's delegate flags in
		/// SetupStripShortcutFiltering.
		/// </summary>
		public static Dictionary<int, int> VIsDelegatesCSLocation4GeminiMAMEsPreviz = null;
        public static Dictionary<int, int> VIsDelegatesCSLocation4GeminiMIX = null;
        public static Dictionary<int, int> VIsDelegatesCSLocation4GeminiOUT = null;

		#endregion


		/// <summary>
		/// SendSourcesToLcd expects 8 sources per LED, so a gemini list needs 24 entries and a
		/// geminijr list 16.
		/// </summary>
		private Dictionary<string, int> dictSurfNumLedsPerRow = new Dictionary<string, int>
		{
			{_gemini, 3},  //24 sources
			{_geminiJR, 2},//16 sources
		};
		/// <summary>
		/// Translated (mapping-file) names of the connected surfaces, compared case-insensitively.
		/// Button states are sent only to these.
		/// </summary>
		protected HashSet<string> _connectedSurfaces = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Surfaces announced before InitLookupDictionary. They are replayed with a forced refresh
		/// once it finishes and then cleared.
		/// </summary>
		protected HashSet<string> _startupConnectedSurfaces = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Limits the "no surface connected" debug message to one per instance.
		/// </summary>
		protected bool _HasFailedDueToMissingSurface = false;


		protected bool _IsInitialized = false;

		/// <summary>
		/// Maps the module_name, module_name2 and module_name3 attributes to the surface name used
		/// in the mapping file.
		/// </summary>
		protected Dictionary<string, string> _surfaceNameTranslations = new Dictionary<string, string>();


		/// <summary>
		/// When surfaces are connected/disconnected the features can get more or less surface shortcuts to respond to
		/// When this happens we will want to immediately restore state for the shortcut, but have no mechanism in place to target the
		/// surface name (instead the shortcuts themselves just alter the state for all surfaces). So we should jut store them off if we get any.
		/// 
		/// This is a dictionary on the surface-name, of a dictionary on the bank and button requested, we will store off the value
		/// </summary>
		protected ConcurrentDictionary<string, Dictionary<string, int>> _surfaceStateCache = new ConcurrentDictionary<string, Dictionary<string, int>>();


		/// <summary>
		/// LCD text buffers per connected gemini surface name, created on first connect. Every LCD
		/// sender loops over this, so a strip update reaches all connected gemini types.
		/// </summary>
		private Dictionary<string, ControlSurfaceLCDPanels> _cSLCDPanelsPerGeminiType = new Dictionary<string, ControlSurfaceLCDPanels>();


		private ControlSurface _cS = LazySingleton<ControlSurface>.Instance;
		private StringBuilder Panel0LcdString = new StringBuilder(80);
		private StringBuilder Panel1LcdString = new StringBuilder(80);
		private StringBuilder Panel2LcdString = new StringBuilder(80);
        
        
		private Shortcuts m_shortKuts = Shortcuts.GetShortcuts();


		/// <summary>
		/// Gemini hardware objects per strip. Strips 1 and 2 are shared by three models, and strips
		/// 3 and 4 belong to gemini23. A bitmap update goes to each connected object listed for the
		/// strip.
		/// </summary>
		private Dictionary<string, List<GeminiSurface>> GeminiSurfacesPerStrip = new Dictionary<string, List<GeminiSurface>>();
		
		/// <summary>
		/// Serialises SetGeminiSwitcherSourcesLitStates, whose StringBuilder fields are shared
		/// across calls.
		/// </summary>
		private object objGemini = new object();
		
		/// <summary>
		/// Order checked for each strip: the four layer rows, then the four DSK selects.
		/// </summary>
		private string[] _source_middle = new string[] { _a_row, _b_row, _c_row, _d_row, _dsk1_select, _dsk2_select, _dsk3_select, _dsk4_select };
		private string[] _layer_select_suffix = new string[] { "_a", "_b", "_c", "_d" };
		private string _named_input_suffix = "_named_input"; //named input suffix
		private string _main = "main";
		private string _delegate_suffix = "_delegate";//named delegate suffix
		
		private string _row = "_row";
		/// <summary>
		/// Bit that the row's layer flag must contain: the a and b rows need bit 1, the c and d
		/// rows bit 2.
		/// </summary>
		private Dictionary<string, long> rowLayerIndex = new Dictionary<string, long> { { _a_row, 1 }, { _b_row, 1 }, { _c_row, 2 }, { _d_row, 2 } };
		private Dictionary<string, string> rowLayerflag = new Dictionary<string, string>
													{ { _a_row, _ac_layer_select_suffix },
													  { _b_row, _bd_layer_select_suffix }, 
													  { _c_row, _ac_layer_select_suffix }, 
													  { _d_row, _bd_layer_select_suffix }};
		
		/// <summary>
		/// One-hot DSK bits, dsk1 = 1 up to dsk4 = 8, tested against
		/// {strip}_select_dskrow_delegate_flags.
		/// </summary>
		private Dictionary<string, long> dskSelectedflag = new Dictionary<string, long>
		                              	{ 
			                              		{ _dsk1_select, 1 }, 
			                              		{ _dsk2_select, 2 }, 
			                              		{ _dsk3_select, 4 }, 
			                              		{ _dsk4_select, 8 }
			                              	};

		private string _gemini_bank_prefix = "_bank_";
		/// <summary>
		/// Gemini toggle row per source row. The a and c rows share the ac toggle and the b and d
		/// rows the bd one, e.g. gemini_bank_strip1_rowtoggle_ac_row.
		/// </summary>
		private Dictionary<string, string> rowToggle = new Dictionary<string, string> { { _a_row, "_rowtoggle_ac_row" }, { _b_row, "_rowtoggle_bd_row" }, { _c_row, "_rowtoggle_ac_row" }, { _d_row, "_rowtoggle_bd_row" } };

		/// <summary>
		/// Reused builders. Append adds to the existing text, so each one is cleared with Length =
		/// 0 before it is used again.
		/// </summary>
		private StringBuilder _sbDelegateShortCut = new StringBuilder(); 
		private StringBuilder _sbDelegateState = new StringBuilder(); 
		private StringBuilder _sbShortCut = new StringBuilder();
		private StringBuilder _sbState = new StringBuilder();
		private StringBuilder _sbLayerFlagShortCut = new StringBuilder();
		private StringBuilder _sbDskDelegateSelectShortCUt = new StringBuilder();
		private StringBuilder _sbDskDelegateSelectState = new StringBuilder();
		private StringBuilder _sbGeminiBankShortcut = new StringBuilder();
		private string _dskrow_select_suffix = "_dskrow_select";

		#region Track the MIX / OUT states for the MIX OUT GEMNI rows
		private StringBuilder sbMixOutShortcut = new StringBuilder();
		private StringBuilder sbMixOutState = new StringBuilder();
		private StringBuilder sbMixOutName = new StringBuilder();
		/// <summary>
		/// State names such as mix1_output_source. The constructor attaches each one to
		/// HandleMixOutStateChanges.
		/// </summary>
		List<string> MixOutShortCuts = new List<string>();
		#endregion Track the MIX / OUT states for the MIX OUT GEMNI rows

		/// <summary>
		/// Added to the shortcut filters. Strips whose delegate is a mix/out have their switcher
		/// shortcuts added to it.
		/// </summary>
		private ShortcutTranslator _shortcutFilter = new ShortcutTranslator();

		#region SendSources
        
		private StringBuilder _sbBitmap = new StringBuilder();

		private string _cS_PROG_row = " CS PROG row: ";
        
        #endregion SendSources

		/// <summary>
		/// Runs once, before the type is first used. It builds TheMixOutNames from settings and
		/// network output labels, then sizes the delegate bit maps from the ME count.
		/// </summary>
		static ProductSurfaceDelegate()
		{
			VirtualInputsDelegatesCSLocation4Gemini = new Dictionary<int, int>();
			VIsDelegatesCSLocation4GeminiMAMEsPreviz = new Dictionary<int, int>();
			VIsDelegatesCSLocation4GeminiMIX = new Dictionary<int, int>();
			VIsDelegatesCSLocation4GeminiOUT = new Dictionary<int, int>();

			var sNumStandardOutputs = Access.Setting("/product/num_standard_outputs");
			var numStandardOutputs = 0;
			// A missing or non-numeric setting leaves 0, because TryParse writes 0 on failure, so
			// no MIX names are added.
			int.TryParse(sNumStandardOutputs, out numStandardOutputs);
			Enumerable.Range(0, numStandardOutputs).ForEach(outIndex =>
			{
				TheMixOutNames.AddOrUpdate("MIX " + (outIndex + 1).ToString(), "MIX " + (outIndex + 1).ToString());
			});

			// Only outputs whose Id matches an existing MIX value get their non-blank label as the
			// display name.
			foreach (var output in cpNetworkOutputConfiguration.Outputs.Where(output => TheMixOutNames.Values.Any(mix => mix.FastEquals(output.Id))))
			{
				if (!string.IsNullOrEmpty(output.Label) && !string.IsNullOrWhiteSpace(output.Label))
				{
					TheMixOutNames.AddOrUpdate(output.Id, output.Label);
				}
			}
			// Counted before any OUT entries are added, so it counts only the MIX side.
			var mixCount = TheMixOutNames.Count;

			var sNumCrosspointOutputs = Access.Setting("/product/num_crosspoint_outputs");
			var numCrosspointOutputs = 0;
			int.TryParse(sNumCrosspointOutputs, out numCrosspointOutputs);
			Enumerable.Range(0, numCrosspointOutputs).ForEach(outIndex =>
			{
				TheMixOutNames.AddOrUpdate("OUT " + (outIndex + 1).ToString(), "OUT " + (outIndex + 1).ToString());
			});

			// Later crosspoint model loads overwrite the OUT display names. The bit maps built
			// below are not rebuilt.
			Switcher.CrossPointModelSet += (s, e) =>
			{
				Switcher.CrosspointModel.Rows.ForEach(cpMod =>
				{
					TheMixOutNames.AddOrUpdate("OUT " + (cpMod.Index + 1).ToString(), cpMod.DisplayName);
				});
			};

			var meCount = ColumnList.GetColumnList().GetColumnByType(ColumnType.ME).Count;
			// Eight MEs are laid out over 24 LCD sections, any other count over 16. With 8 MEs,
			// Main, the MEs and previz fill positions 0 to 9.
			if (meCount == 8)
			{
				var maxLCDSections = 24;
				SetupVirtualInputDelegates4GeminiCS(mixCount, numCrosspointOutputs, meCount, maxLCDSections);
			}
			else
			{
				var maxLCDSections = 16;
				SetupVirtualInputDelegates4GeminiCS(mixCount, numCrosspointOutputs, meCount, maxLCDSections);
			}
		}

		/// <summary>
		/// Attaches all shortcut and state handlers, creates the gemini objects and selects bank 0.
		/// Lookup-based handling starts only once InitLookupDictionary has run.
		/// </summary>
		public ProductSurfaceDelegate()
		{
			m_shortKuts.SurfaceOledRequest += SurfaceOledRequest;
			
			m_shortKuts.AddFilter(_shortcutFilter);
			m_shortKuts.AttachToShortcut("surface_connected", OnSurfaceConnected);
			m_shortKuts.AttachToShortcut("surface_disconnected", OnSurfaceDisconnected);
			m_shortKuts.AttachToShortcut("switcher_surface_bank", OnSurfaceBankChanged);
			m_shortKuts.AttachToShortcut("surface_macro", OnSurfaceMacroChanged);
			m_shortKuts.AttachToShortcut("surface_delete_macro", OnSurfaceDeleteMacroChanged);
			m_shortKuts.AttachToStateChange("surface_macro", OnSurfaceMacroStateChanged);
			
			// The delegate string of each strip (e.g. strip1_delegate = "me1|me2") drives that
			// strip's OLED bitmap.
			_stripes_prefix.ForEach(strip => { m_shortKuts.AttachToStateChange(strip + _delegate_suffix, GeminiDelegateStateChanged2); });//strip1_delegate
			// The surface writes layout positions to the _dummy shortcut.
			// GeminiDelegateShortcutChanged translates them to packed bits.
			_stripes_prefix.ForEach(strip =>
													{
			                          					m_shortKuts.AttachToShortcut(strip + "_delegate_flags_dummy", GeminiDelegateShortcutChanged);
								                  	});//strip1|2|3|4_delegate_flags_dummy
			// The real flags get the shortcut handler, which updates filtering, and the state
			// handler, which writes positions back to the _dummy state.
			_stripes_prefix.ForEach(strip =>
			                          		{
				                                   	m_shortKuts.AttachToShortcut(strip + "_delegate_flags", GeminiDelegateShortcutChanged);
				                                   	m_shortKuts.AttachToStateChange(strip + "_delegate_flags", GeminiDelegateStateChanged);
			                          		});//strip1|2|3|4_delegate_flags

			m_shortKuts.AttachToShortcut("geminikeypad1_digits", GeminiPTZKeypadShortcutChanged);
			m_shortKuts.AttachToShortcut("geminikeypad2_digits", GeminiPTZKeypadShortcutChanged);
			// Only InitLookupDictionary sets _IsInitialized, and it cannot have run yet, so this
			// only queues the surface for replay.
			if(!string.IsNullOrEmpty(m_shortKuts.CurrentSurfaceName)) HandleSurfaceConnected(m_shortKuts.CurrentSurfaceName);

			WatchProcampAndLiveMatteChanges();
			
			dictStripesMapped2GeminiCSes =	new Dictionary<string, List<string>>(){
				                              	{"strip1", new List<string>{"CS-gemini", "CS-gemini_Jr", "CS-gemini_26"}},
				                              	{"strip2", new List<string>{"CS-gemini", "CS-gemini_Jr", "CS-gemini_26"}},
												{"strip3", new List<string>{"CS-gemini_23"}},
												{"strip4", new List<string>{"CS-gemini_23"}}
			                              		
			                              };
			
			gemini26 			= new GeminiSurface("CS-gemini_26","strip1","strip2");
			gemini23	 		= new GeminiSurface("CS-gemini_23","strip3","strip4");
			gemini	 			= new GeminiSurface("CS-gemini","strip1","strip2");
			geminijr	 		= new GeminiSurface("CS-gemini_Jr","strip1","strip2");
			
			GeminiSurfacesPerStrip.Add("strip1", new List<GeminiSurface>{ gemini26, gemini, geminijr});
			GeminiSurfacesPerStrip.Add("strip2", new List<GeminiSurface>{gemini26, gemini, geminijr});
			GeminiSurfacesPerStrip.Add("strip3", new List<GeminiSurface>{gemini23});
			GeminiSurfacesPerStrip.Add("strip4", new List<GeminiSurface>{gemini23});
			
			// One state handler per MIX/OUT name, e.g. "MIX 1" gives mix1_output_source and "OUT
			// 3" gives out3_crosspoint_source.
			TheMixOutNames.Select(KV => KV.Key.RemoveWhitespace().ToLower()).ToList().ForEach(mixout => 
				{
				                             	var strShortcutSuffix = mixout.StartsWith(_mix) ? _stripe_output_crosspoint_suffix[0] : _stripe_output_crosspoint_suffix[1];
				                             	MixOutShortCuts.Add(mixout + strShortcutSuffix);
				                             	m_shortKuts.AttachToStateChange(MixOutShortCuts.Last(), HandleMixOutStateChanges);
		                              	});
			
			// Any column short-name change redraws the LCDs in the current modifier mode. Unlike
			// GeminiDisplay, the show-effects modes fall through to the source names.
			ColumnList.GetColumnList().ForEach(col => col.ShortNameChanged += (sender, args) =>
			                        		{
					                             	//if CS is memory key state we show mem preset names, else show sources
						                             	if (_cS.Mem)
						                             	{
							                             	ShowMemPresets();
						                             	}
						                             	else if (_cS.Comp)
						                             	{
							                             	ShowMaMEComps();
						                             	}
						                             	else if (_cS.DlgtStripe)
						                             	{
							                             	SendMAMEnames();
						                             	}
						                             	else if (_cS.Macro)
						                             	{
						                                    SendUIMacroNamesToGeminiLCDs(false);
						                             	}
						                             	else if (_cS.MacroJr)
						                             	{
						                                    SendUIMacroNamesToGeminiLCDs(true);
						                             	}
						                             	else
						                             	{
							                             	SendSourcesToLcds();
						                             	}
			                        		});

			_cS.ModifierKeyChanged += (o, e) =>
			{
				// Ignored until all switcher presets are loaded. Each modifier change redraws the
				// LCDs and then handles PTZ keypad entry. Holding Alt replays the stored PTZ
				// delegate as keypad blinks; releasing Alt commits the typed digits.
				if (Switcher.bLoadedAllSwitcherPreset)
				{
					var dude = o as ControlSurface;
					if (dude != null)
					{
                        GeminiDisplay();

						if (e.ModifierKey.FastEquals("dlgt_stripe"))
						{
							if (_cS.DlgtStripe)
							{
							}
						}
#region PTZ 7 8 keypad support
						if (dude.Alt)
						{
#region PTZ 7 8 LOCK or Alt toggle
							// Both PTZ mode toggles and both ptzN_delegate strings are read on
							// every Alt change.
							var isStrip1PTZMode = (bool) m_shortKuts.GetState("geminijoystickme1_ptz_mode_toggle");
							var isStrip2PTZMode = (bool) m_shortKuts.GetState("geminijoystickme2_ptz_mode_toggle");
							var sbStrip1PTZDelegateState = (string) m_shortKuts.GetState("ptz1_delegate");
							var sbStrip2PTZDelegateState = (string) m_shortKuts.GetState("ptz2_delegate");
							if (isStrip1PTZMode && !string.IsNullOrEmpty(sbStrip1PTZDelegateState))
							{
								// Each digit lights its key (flag 2^digit) and then clears it, in
								// 777 ms steps from 333 ms. Digits 1 and 2 light at 333, clear at
								// 1110, light at 1887 and clear at 2664. Digit 7 on keypad 1
								// blinks gemini_7lock_blink instead.
								var iTaskMilisecondsDelay = 333;
								var iDigits = sbStrip1PTZDelegateState.ExtractNumbersAsInt();
								foreach (var ichar in iDigits.Digits())
								{

									long longDelegateFlag = (long) Math.Pow(2,ichar);
									if (ichar == 7)
										Task.Delay(iTaskMilisecondsDelay).ContinueWith(
											_ =>
											Shortcuts.GetShortcuts().
												SetState("gemini_7lock_blink", true));
									else
										Task.Delay(iTaskMilisecondsDelay).ContinueWith(
											_ => 
												m_shortKuts.SetState("geminikeypad1_digits", longDelegateFlag));
									
									iTaskMilisecondsDelay += 777;
									if (ichar == 7)
										Task.Delay(iTaskMilisecondsDelay).ContinueWith(
											_ =>
											Shortcuts.GetShortcuts().
												SetState("gemini_7lock_blink", false));
									else
										Task.Delay(iTaskMilisecondsDelay).ContinueWith(
											_ => m_shortKuts.SetState("geminikeypad1_digits", 0));
									iTaskMilisecondsDelay += 777;
								}
							}
							if (isStrip2PTZMode && !string.IsNullOrEmpty(sbStrip2PTZDelegateState))
							{
								// Keypad 2 replays the same way, without the digit-7 case.
								var iTaskMilisecondsDelay = 333;
								var iDigits = sbStrip2PTZDelegateState.ExtractNumbersAsInt();
								foreach (var ichar in iDigits.Digits())
								{
									long longDelegateFlag = (long) Math.Pow(2, ichar);
									Task.Delay(iTaskMilisecondsDelay).ContinueWith(
										_ => m_shortKuts.SetState("geminikeypad2_digits", longDelegateFlag));
									iTaskMilisecondsDelay += 777;
									Task.Delay(iTaskMilisecondsDelay).ContinueWith(
										_ => m_shortKuts.SetState("geminikeypad2_digits", 0));
									iTaskMilisecondsDelay += 777;
								}
							}
							#endregion PTZ 7 8 LOCK

						}
						else
						{
							if (!string.IsNullOrEmpty(sbPTZKeypadSectionIndex.ToString()) && !string.IsNullOrEmpty(sbPTZKeypadOrderedDigits.ToString()))
							{
								// The digits form the input number, e.g. "1" then "2" gives 12.
								var iActualValue = sbPTZKeypadOrderedDigits.ToString().ToInteger();
								if (iActualValue <= ColumnList.GetColumnList().GetColumnByType(ColumnType.INPUT).Count)
								{
									// Inputs 1 to 8 map to bits 0 to 7, and higher inputs skip
									// four bits: 5 gives bit 4, 12 gives bit 15. A number above
									// the input count is dropped, but the buffers are still
									// cleared.
									var bIsRow2 = iActualValue > 8;
									var longDelegateFlag = (long) Math.Pow(2, iActualValue > 8 ? (iActualValue + 4) - 1 : iActualValue - 1);
									// The section digit picks the joystick, e.g. section 1 gives
									// geminijoystickme1_delegate_flags.
									var sKeypadDelegate = "geminijoystickme" + sbPTZKeypadSectionIndex.ToString() + "_delegate_flags";
									var SAEDelegate = new ShortcutEventArgs();
									SAEDelegate.ShortcutName = sKeypadDelegate;
									SAEDelegate.Value = longDelegateFlag;
									m_shortKuts.TriggerShortcut(sKeypadDelegate, SAEDelegate);
								}
								sbPTZKeypadSectionIndex.Clear();
								sbPTZKeypadOrderedDigits.Clear();
								sbGeminiKeypadShortCut.Clear();
								iGeminiKeypadFlag = null;
							}
							else
							{
								// Alt released with no pending entry only turns off both keypad
								// lights.
								m_shortKuts.SetState("geminikeypad1_digits", 0);
								m_shortKuts.SetState("geminikeypad2_digits", 0);
							}
						}
						if (dude.Alt && dude.Keypad2Lock)
						{
							// Alt with keypad 2 lock enters digit 7 on keypad 1 as if it had been
							// pressed (flag 128).
							PreparePTZKeypad((int) Math.Pow(2, 7), "geminikeypad1_digits");
						}
#endregion PTZ 7 8 keypad support
					}
                }
			};
			

			// Runs the setter's first refresh and publishes bank mask 1.
			CurrentBank = 0; 
			
			if (GeminiConnected) {
				GeminiDisplay();
			}

			_stripes_prefix.ForEach(strip => m_shortKuts.AttachToShortcut(strip + "_grab_still", HandleStripeGrabStillsShortcut));
            // The macro refresh blanks that gemini type's LCDs first, so slots without a macro do
            // not keep text from before.
            DeferSendUIMacroNamesToGeminiLCDs = Framework.UI.DeferredAction.Create(new Action(() => {
				if (_cS.Macro)
				{
					ControlSurfaceLCDPanels geministates;
					if (_cSLCDPanelsPerGeminiType.TryGetValue(_gemini, out geministates))
					{
						geministates.BlankAllLCDs();
						SendUIMacroNamesToGeminiLCDs(false, true);
					}

				}
				else if (_cS.MacroJr)
				{
					ControlSurfaceLCDPanels geministates;
					if (_cSLCDPanelsPerGeminiType.TryGetValue(_geminiJR, out geministates))
					{
						geministates.BlankAllLCDs();
						SendUIMacroNamesToGeminiLCDs(true, true);
					}
				}
            }), null);
            System.Windows.Application.Current.MainWindow.Closing += MainWindow_Closing;
		}


        private bool _exiting = false;
		/// <summary>
		/// Sends blank bitmaps and blank LCDs on close. _exiting is passed to SendSurfaceCommand
		/// for this and every later bitmap send.
		/// </summary>
		private void MainWindow_Closing(object sender, CancelEventArgs e)
		{
			_exiting = true;
			foreach (var keyvalue in GeminiSurfacesPerStrip)
			{
				foreach (var geminiSurf in keyvalue.Value)
				{

					var Strip = keyvalue.Key;
					var Del = Strip + _delegate_suffix;
					SetGeminiBitmapForStripe(Strip, geminiSurf, "blank");
				}
			}
			
            _cSLCDPanelsPerGeminiType.ForEach(geminiType => { geminiType.Value.BlankAllLCDs(); });

			m_shortKuts.SetState("lcd_media_gemini", _blank_ddr_lcd, string.Empty, true);
			m_shortKuts.SetState("lcd_media2_gemini", _blank_ddr_lcd, string.Empty, true);

		}

	    /// <summary>
	    /// Lays out the surface delegate positions: Main, the MEs and previz at 0 to MEs + 1, then
	    /// two unplaced positions, then MIX outputs, then OUT crosspoints. Positions at or beyond
	    /// MaxLCDSections are dropped. Each placed MIX or OUT also records the packed bit two
	    /// places lower.
	    /// </summary>
	    private static void SetupVirtualInputDelegates4GeminiCS(int MIXCount, int numCrosspointOuts, int MEsCount, int MaxLCDSections)
	    {
            var numOfLCDCSDelegatesNotNeededToPlace = 2;

            var bitsOfCSDelgateLayout = new BitArray(MaxLCDSections);
            //MEs + Main + previz are placed in order first
            var indexOfPvwMainBg = MEsCount + 2;
	        // Each Main, ME and previz position maps to itself, e.g. positions 0 to 9 with 8 MEs.
	        Enumerable.Range(0, indexOfPvwMainBg).ForEach(i =>
	        {
	            if(i < MaxLCDSections)
	            {
				    bitsOfCSDelgateLayout[i] = true;

				    var bAMAMEBitArray = new BitArray(MaxLCDSections);
				    bAMAMEBitArray[i] = true;

				    var bAMAMEvalue = new BitArray(MaxLCDSections);
				    bAMAMEvalue[i] = true;

					VIsDelegatesCSLocation4GeminiMAMEsPreviz.Add(bAMAMEBitArray.ToInt(), bAMAMEvalue.ToInt());
	            }
	        });

		    //MIX outs follow the MEs in order
	        Enumerable.Range(indexOfPvwMainBg + numOfLCDCSDelegatesNotNeededToPlace, MIXCount).ForEach(i =>
	        {
	            if(i < MaxLCDSections)
	            {
				    bitsOfCSDelgateLayout[i] = true;
				    var bMix = new BitArray(MaxLCDSections);
				    bMix[i] = true;
				    var bMixValue = new BitArray(MaxLCDSections);
				    bMixValue[i - numOfLCDCSDelegatesNotNeededToPlace] = true;

				    VIsDelegatesCSLocation4GeminiMIX.Add(bMix.ToInt(), bMixValue.ToInt());                    
	            }
	        });

		    //OUT Crosspoints follow the MIXs in their order
	        Enumerable.Range(indexOfPvwMainBg + numOfLCDCSDelegatesNotNeededToPlace + MIXCount, numCrosspointOuts).ForEach(i =>
	        {
	            if(i < MaxLCDSections)
	            {
				    bitsOfCSDelgateLayout[i] = true;
				    var bOut = new BitArray(MaxLCDSections);
				    bOut[i] = true;
				    var bOutValue = new BitArray(MaxLCDSections);
				    bOutValue[i - numOfLCDCSDelegatesNotNeededToPlace] = true;

				    VIsDelegatesCSLocation4GeminiOUT.Add(bOut.ToInt(), bOutValue.ToInt());                    
	            }
	        });
	        // Full map for every position: used positions get consecutive packed bits, and unused
	        // ones map to 0. Positions 10 and 11 are unused, so position 12 packs to bit 10, which
	        // agrees with the MIX map.
	        var iValueIndex = 0;
            Enumerable.Range(0,MaxLCDSections).ForEach(bit =>
            {
				var ClonedVirtualInputDelegateThatIsNeverChanged = new BitArray(MaxLCDSections);
				ClonedVirtualInputDelegateThatIsNeverChanged[bit] = true;
                
				var DisplayArray = new BitArray(MaxLCDSections);
	            if (bitsOfCSDelgateLayout.Get(bit))
	            {
		            DisplayArray[iValueIndex] = true;
	            }

	            VirtualInputsDelegatesCSLocation4Gemini.Add(ClonedVirtualInputDelegateThatIsNeverChanged.ToInt(), DisplayArray.ToInt());

				//increments only if the location is used by the layout
				if (bitsOfCSDelgateLayout.Get(bit))
				{
					iValueIndex++;
				}
            });
	    }
		
		private void SurfaceOledRequest(object sender, EventArgs e)
		{
			ResetGemini();
		}

		private void ResetGemini()
		{
			// Resets each gemini object, then resends the bitmaps, the LCD source text and the lit
			// button states.
			if (gemini != null) gemini.Reset();
			if (gemini23 != null) gemini23.Reset();
			if (gemini26 != null) gemini26.Reset();
			if (geminijr != null) geminijr.Reset();
			SetGeminiBitmapsForAllStripes();
			SendSourcesToLcds();
			SetGeminiSwitcherSourcesLitStates();
		}

		protected void GeminiDelegateStateChanged2(object sender, FeedbackEventArgs e)
		{

			// "strip1_delegate" yields "strip1", whose connected gemini objects get a new bitmap
			// for the delegate string.
			var strip = e.ShortcutName.Split('_').FirstOrDefault();
			GeminiSurfacesPerStrip[strip].ForEach(geminiSurf =>
                       	{ 
                       		if (geminiSurf.Connected && geminiSurf.GetStripes().Any(Strip => Strip.FastEquals(strip)))
                       		{
                       			SetGeminiBitmapForStripe(strip, geminiSurf, (string) e.Value);
                       		}
                       	});


		}

		/// <summary>
		/// Surface to UI. The dummy value carries layout positions; each is mapped to its packed
		/// bit and the results are OR-ed. The value is sent as the real _delegate_flags shortcut,
		/// marked as created by a delegate. With 8 MEs, position 12 (the first MIX) becomes bit 10,
		/// and positions that map to 0 add nothing. Filtering is then updated from the original
		/// name and value.
		/// </summary>
		private void GeminiDelegateShortcutChanged(object sender, ShortcutEventArgs e)
		{
			if (e.ShortcutName.EndsWith("_delegate_flags_dummy"))
			{
				var Value = (int) e.Value;
				var VIDelegate = 0;
				foreach (var VIsDelegate in VirtualInputsDelegatesCSLocation4Gemini)
				{
					//cumulate virtual input delegates in VIDelegate

					if (((VIsDelegate.Key & Value) != 0) && (VIsDelegate.Value != 0))
					{
						VIDelegate |= VIsDelegate.Value;
					}
				}
				
				var React2HereName = e.ShortcutName.RemoveStrFromEnd("_dummy");
				
				var SAEDelegate = e.Clone();
				SAEDelegate.ShortcutName = React2HereName;
				SAEDelegate.Value = VIDelegate;
				SAEDelegate.CreatedByDelegate = true;
				e.Delegated = true;
				m_shortKuts.TriggerShortcut(React2HereName, SAEDelegate, true);
				
			}
			SetupStripShortcutFiltering(e.ShortcutName, e.Value);
		}

		private void GeminiPTZKeypadShortcutChanged(object sender, ShortcutEventArgs e)
		{
			var ActualValue = (int) e.Value;
			var ShortcutName = e.ShortcutName;
			// Keypad presses count as PTZ entry only while Alt is held.
			if (_cS.Alt)
			{
				PreparePTZKeypad(ActualValue, ShortcutName);
			}
		}

		private void PreparePTZKeypad(int ActualValue, string ShortcutName)
		{
			// Records one press only when that keypad's strip is in PTZ mode. The flag is one-hot,
			// so log2 gives the digit, e.g. flag 8 appends "3". The key lights for 333 ms. The
			// section and shortcut name are overwritten on each press, so the last keypad used
			// decides the section.
			var isStrip1PTZMode = (bool) m_shortKuts.GetState("geminijoystickme1_ptz_mode_toggle");
			var isStrip2PTZMode = (bool) m_shortKuts.GetState("geminijoystickme2_ptz_mode_toggle");
			
			if ((isStrip1PTZMode && ShortcutName.FastEquals("geminikeypad1_digits")) || (isStrip2PTZMode && ShortcutName.FastEquals("geminikeypad2_digits")))
			{
				if (!iGeminiKeypadFlag.HasValue) iGeminiKeypadFlag = 0;
				var powerOfTwo = (int) Math.Log((double)ActualValue, 2); 
				iGeminiKeypadFlag += ActualValue;
				//append the next digit
				sbPTZKeypadOrderedDigits.Append(powerOfTwo);
				sbPTZKeypadSectionIndex.Clear().Append(ShortcutName.ExtractNumbersAsStr());
				sbGeminiKeypadShortCut.Clear().Append(ShortcutName);
				var shortcut = ShortcutName;
				m_shortKuts.SetState(shortcut, ActualValue);
				Task.Delay(333).ContinueWith(_ => m_shortKuts.SetState(shortcut, 0));
			}
		}

		/// <summary>
		/// UI to surface. Each packed bit in the real flags expands to every layout position whose
		/// map value shares it, e.g. bit 10 gives position 12, and the result is written to the
		/// _dummy state. Only int values are translated; all values still go to filtering.
		/// </summary>
		protected void GeminiDelegateStateChanged(object sender, FeedbackEventArgs e)
		{
			if (e.Value is int)
			{
				var Value = (int) e.Value;
				var VIsDelegatesDelegate = 0;
                VirtualInputsDelegatesCSLocation4Gemini.ForEach(VIDelegate =>
				   {
					   if (((VIDelegate.Value & Value) != 0))
					   {
						   VIsDelegatesDelegate |= VIDelegate.Key;
					   }
				   });
				//store the surface delegate locations of the strip in the dummy shortcut
				m_shortKuts.SetState(e.ShortcutName + "_dummy", VIsDelegatesDelegate);
			}
			SetupStripShortcutFiltering(e.ShortcutName, e.Value);
		}
		
		private void SetupStripShortcutFiltering(string ShortcutName, object Value)
		{
			// Acts only on names whose first segment is strip1 to strip4. The value is used when
			// it is an int or a long below Int32.MaxValue; strings and larger values change
			// nothing. Any Main, ME or previz bit removes the strip's filter; otherwise any
			// MIX/OUT bit adds it.
			if (string.IsNullOrEmpty(ShortcutName) || Value == null) return;
			
			var shortcutStripeDel = ShortcutName.Split('_')[0];
			var isStrip = _stripes_prefix.Any(strip => strip.Equals(shortcutStripeDel));

			if (isStrip)
			{
                
				var longStripeDelegatesflags = 
                                (Value is int)? (int?)((int)Value): 
                                (Value is long && (long)Value < Int32.MaxValue)? (Convert.ToInt32(Value)): 
                                /*is string or out of range*/(int?)null;
				
				if (longStripeDelegatesflags.HasValue)
				{
                    
					if ((GetMaMEsPrevEnums() & longStripeDelegatesflags.Value) != 0)
					{
						RemoveShortcutStripeFiltering(shortcutStripeDel);
					}
					else if ((GetMixOutEnums() & longStripeDelegatesflags.Value) != 0)
					{
						AddShortcutStripeFiltering(shortcutStripeDel);
					}
				}
			}
		}
		
		
		private void AddShortcutStripeFiltering(string shortcutStripeDel)
		{
			// Clears the strip's select flags, DSK row state and row-toggle flags, then adds its
			// shortcuts to the filter. For strip2 and strip4 a joystick delegate flag is also
			// filtered with the value 1024.
			m_shortKuts.SetState(shortcutStripeDel + "_select_delegate_flags", 0, string.Empty, true);
			m_shortKuts.SetState(shortcutStripeDel + "_select_dskrow_delegate_flags", 0, string.Empty, true);
			m_shortKuts.SetState("gemini_bank_" + shortcutStripeDel + "_dskrow_select", -1, string.Empty, true);
			m_shortKuts.SetState(shortcutStripeDel + "_select_rowtoggle_ac_delegate_flags", 0, string.Empty, true);
			m_shortKuts.SetState(shortcutStripeDel + "_select_rowtoggle_bd_delegate_flags", 0, string.Empty, true);
			_shortcutFilter.Add2Filter(GetStripShortcuts2Ignore(shortcutStripeDel));
			if (shortcutStripeDel.Equals("strip2"))
			{
				_shortcutFilter.Add2Filter("geminijoystickme1_delegate_flags", 1024);
			}
			if (shortcutStripeDel.Equals("strip4"))
			{
				_shortcutFilter.Add2Filter("geminijoystickme2_delegate_flags", 1024);
			}
		}
		
		
		private void RemoveShortcutStripeFiltering(string shortcutStripeDel)
		{
			// Removes the entries that AddShortcutStripeFiltering added. The states it cleared are
			// not restored.
			_shortcutFilter.RemoveFromFilter(GetStripShortcuts2Ignore(shortcutStripeDel));
			if (shortcutStripeDel.Equals("strip2"))
			{
				_shortcutFilter.RemoveFromFilter("geminijoystickme1_delegate_flags");
			}
			if (shortcutStripeDel.Equals("strip4"))
			{
				_shortcutFilter.RemoveFromFilter("geminijoystickme2_delegate_flags");
			}
		}

		public static int GetMaMEsPrevEnums()
		{
			// The map holds MEs + 2 entries, all below the section limit, so it is never empty and
			// Aggregate has a first element.
			return VIsDelegatesCSLocation4GeminiMAMEsPreviz.Values.Aggregate((a, b) => a | b);
			
		}

		public static int GetMixOutEnums()
		{
			return GetMixEnums() | GetOutEnums();
		}
		
		public static int GetMixEnums()
		{
			// Returns 0 when no MIX position fit, because Aggregate throws on an empty sequence.
			return VIsDelegatesCSLocation4GeminiMIX.Count == 0 ? 0 : VIsDelegatesCSLocation4GeminiMIX.Values.Aggregate((a, b) => a | b);
			
		}
		
		public static int GetOutEnums()
		{
			return VIsDelegatesCSLocation4GeminiOUT.Count == 0 ? 0 :  VIsDelegatesCSLocation4GeminiOUT.Values.Aggregate((a, b) => a | b);
			
		}
		
		private List<string> GetStripShortcuts2Ignore(string Strip)
		{
			// Strip shortcut names suppressed while the strip's delegate is a mix/out, e.g.
			// strip1_take, strip1_dsk1_auto and gemini_bank_strip1_dskrow_select.
			var IgnoreMe = new List<string>();
			
			IgnoreMe.Add("gemini_bank_" + Strip + "_rowtoggle_bd_row");
			IgnoreMe.Add("gemini_bank_" + Strip + "_dskrow_select");
			IgnoreMe.Add("cs_" + Strip + "_show_effects");
			IgnoreMe.Add(Strip + "_select_rowtoggle_ac_delegate_flags");
			IgnoreMe.Add(Strip + "_select_rowtoggle_bd_delegate_flags");
			IgnoreMe.Add(Strip + "_select_dskrow_delegate_flags");
			IgnoreMe.Add(Strip + "_copy_to_previz");
			IgnoreMe.Add(Strip + "_load_from_previz");
			IgnoreMe.Add(Strip + "_select_delegate_flags");
			IgnoreMe.Add(Strip + "_dsk1_take");
			IgnoreMe.Add(Strip + "_dsk1_auto");
			IgnoreMe.Add(Strip + "_dsk2_take");
			IgnoreMe.Add(Strip + "_dsk2_auto");
			IgnoreMe.Add(Strip + "_dsk3_take");
			IgnoreMe.Add(Strip + "_dsk3_auto");
			IgnoreMe.Add(Strip + "_dsk4_take");
			IgnoreMe.Add(Strip + "_dsk4_auto");
			IgnoreMe.Add(Strip + "_select_fade");
			IgnoreMe.Add(Strip + "_select_saved_nonfade_transition");
			IgnoreMe.Add(Strip + "_ftb_blink");
			IgnoreMe.Add(Strip + "_ftb_auto");
			IgnoreMe.Add(Strip + "_take");
			IgnoreMe.Add(Strip + "_auto");
			IgnoreMe.Add(Strip + "_value");
			IgnoreMe.Add(Strip + "_speed_next_preset");
			IgnoreMe.Add(Strip + "_adjust_speed");
			IgnoreMe.Add(Strip + "_load_compbin");
			IgnoreMe.Add(Strip + "_save_compbin");
			IgnoreMe.Add(Strip + "_delete_compbin");
			IgnoreMe.Add(Strip + "_load_from_emem");
			IgnoreMe.Add(Strip + "_save_to_emem");
			IgnoreMe.Add(Strip + "_clear_emem");
			return IgnoreMe;
		}

		#region Grab Stills

		protected void HandleStripeGrabStillsShortcut(object sender, ShortcutEventArgs e)
		{
			// The value is a button index into the current bank's strip1 list. ME columns are
			// skipped, and other columns request grab_still with their lowercased id. One request
			// is sent per gemini type in the panel dictionary.
			if (GeminiConnected && e.Value != null) {
				foreach (var MappedCSLCD in _cSLCDPanelsPerGeminiType) //for each type of gemini connected
				{
					_surfBank = new SurfaceBank(_currentProduct, MappedCSLCD.Key, "strip1",
						CurrentBank+ 1);

					if(_lookupDictionary == null)
						return;

					List<string> dataSources;
					if (_lookupDictionary.TryGetValue(_surfBank, out dataSources))
					{
						var i = (int)e.Value;
						var sSrcName = dataSources.ElementAt(i);
						var srcCol = ColumnList.GetColumnList().GetColumnByName(sSrcName);
						if(srcCol != null && srcCol.Type != ColumnType.ME)
						{
							var SAEThumbRq = new ShortcutEventArgs();
							SAEThumbRq.ShortcutName = "grab_still";
							SAEThumbRq.SetValue("sources", srcCol.Id.ToLower());
							m_shortKuts.TriggerShortcut(SAEThumbRq.ShortcutName, SAEThumbRq);
						}
						
					}
				}
			}
		}                               
		
		#endregion Grab Stills

		#region public methods

		
		/// <summary>
		///     shows on the gemini LCDs what the current modifier keys of the surface ask for - memory presets, comps,
		///     delegates, effects, macros or sources
		/// </summary>
		private void GeminiDisplay()
		{
			// Checks the modes in this order: Mem, Comp, DlgtStripe, show-effects for strips 1 to
			// 4, Macro, MacroJr, then sources; the first flag that is set wins. With Shift and
			// Ctrl held and no mode set, the LCDs are left as they are.
			if(_cS.Mem)
			{
				ShowMemPresets();
			}
			else if (_cS.Comp)
			{
				ShowMaMEComps();
			}
			else if (_cS.DlgtStripe)
			{
				SendMAMEnames();
			}
			else if (_cS.Stripe1ShwFX) 
			{
				OnShortCutShowEffects (Stripe.strip1);
			}
			else if (_cS.Stripe2ShwFX) 
			{
				OnShortCutShowEffects (Stripe.strip2);
			}
			else if (_cS.Stripe3ShwFX) 
			{
				OnShortCutShowEffects (Stripe.strip3);
			}
			else if (_cS.Stripe4ShwFX) 
			{
				OnShortCutShowEffects (Stripe.strip4);
			}
			else if (_cS.Macro)
			{
				SendUIMacroNamesToGeminiLCDs(false);
			}
			else if (_cS.MacroJr)
			{
				SendUIMacroNamesToGeminiLCDs(true);
			}
			else //default
			{
				if (_cS.Shift && _cS.Ctrl)
				{
					return;
				}

				else
				{
					SendSourcesToLcds();
					SetGeminiSwitcherSourcesLitStates();
				}
			}
		}
		 
		#endregion

		private bool IsDelegateMixOut(string stripDel, out List<string> firstDel)
		{
			bool bIsMixOut = false;
			// Reads {strip}_delegate, splits it on '|', sorts it and tests the alphabetically
			// first name against the normalised TheMixOutNames keys. "out2|mix1" sorts to [mix1,
			// out2] and returns true. firstDel is null for an empty state and the sorted list
			// otherwise, even when the result is false.
			var psDStriped = (string)m_shortKuts.GetState(stripDel + _delegate_suffix);
			firstDel = null;
			if (!string.IsNullOrEmpty(psDStriped))
			{
				var IsMultiple = psDStriped.Contains(_pipe);
				firstDel = psDStriped.Split(_pipe[0]).ToList();
				firstDel.Sort();
				bIsMixOut = TheMixOutNames.Select(KV => KV.Key.RemoveWhitespace().ToLower()).Contains(firstDel.First());
			}

			return bIsMixOut;
		}

		protected void HandleMixOutStateChanges(object sender, FeedbackEventArgs args)
		{
			List<string> strip1stDelegate;
			var sStriped = args.ShortcutName.Split('_').FirstOrDefault();
			// Any MIX/OUT source change refreshes every strip whose delegate is a mix/out.
			_stripes_prefix.ForEach(strip =>
			{
				if (IsDelegateMixOut(strip, out strip1stDelegate))
				{
					SetMixOutGeminiState(strip, strip1stDelegate);
				}
			});
		}

		protected void DskRowDelegateFlags(object sender, FeedbackEventArgs args)
		{
			var Shortcut = args.ShortcutName;
			var value = (((long?) args.Value) ?? -1);
			// One-shot handler. On the first value other than null or -1 it refreshes the lit
			// states and detaches itself. SendSourcesToLcds attaches it again on each call.
			if (value != -1)
			{
				SetGeminiSwitcherSourcesLitStates();
				m_shortKuts.RemoveFromStateChange(Shortcut, DskRowDelegateFlags);

			}
		}
		protected void DskSelectNamedInput(object sender, FeedbackEventArgs args)
		{
			var Shortcut = args.ShortcutName;
			var state = args.Value as string;
			// One-shot, like DskRowDelegateFlags: it detaches after the first non-empty named
			// input.
			if (!string.IsNullOrEmpty(state))
			{
				SetGeminiSwitcherSourcesLitStates();
				m_shortKuts.RemoveFromStateChange(Shortcut, DskSelectNamedInput);
			}
		}

		#region private implementation
		/// <summary>
		///     the lookup dictionary is based on product, surface bank info, and shortcut name suffix
		/// </summary>
		/// <param name="configFilename"></param>
		public void InitLookupDictionary(string configFilename)
		{
			_currentProduct = Access.ProductName();
            
			// Without the config file nothing is attached, _IsInitialized stays false and
			// connections keep being queued.
			if (File.Exists(configFilename))
			{
				_lookupDictionary = new Dictionary<SurfaceBank, List<string>>();
				BuildLookupDictionary(_lookupDictionary, configFilename);
				// Default mappings come from the product's mapping file in the program data
				// configuration folder. Failing that they come from the same file of a fixed
				// fallback product, and failing that from a copy of the main lookup.
				string default_filename = string.Format("C:\\ProgramData\\ZennoNia\\{0}\\Configuration\\product_surface_mappings.xml", _currentProduct);
				if (File.Exists(default_filename))
				{
					_defLookupDictionary = new Dictionary<SurfaceBank, List<string>>();
					BuildLookupDictionary(_defLookupDictionary, default_filename);
				}
				else
				{
					default_filename = string.Format("C:\\ProgramData\\ZennoNia\\{0}\\Configuration\\product_surface_mappings.xml","IxteZo");
					if (File.Exists(default_filename))
					{
						_defLookupDictionary = new Dictionary<SurfaceBank, List<string>>();
						BuildLookupDictionary(_defLookupDictionary, default_filename);
					}
					else
					{
						default_filename = string.Format("C:\\ProgramData\\ZennoNia\\{0}\\Configuration\\product_surface_mappings.xml", _currentProduct);
						_defLookupDictionary = new Dictionary<SurfaceBank, List<string>>(_lookupDictionary);
					}
				}
				
				var supportedShortcutsNames = new HashSet<string>();
				var namedInputShortcutNames = new HashSet<string>();

				// Attaches button handlers for every surface, row type and bank combination taken
				// from any key, e.g. cs850_bank2_strip1_a_row. Gemini names omit the bank
				// (gemini_bank_strip1_a_row). main_toggle buttons attach as e.g.
				// cs850_bank1_toggle_procamp.
				foreach (var surf in _lookupDictionary.Keys.Select(k => k.Surface).Distinct())
				{
					foreach (var rowtype in _lookupDictionary.Keys.Select(k => k.RowType).Distinct())
					{
						foreach (int bank in _lookupDictionary.Keys.Select(k => k.Bank).Distinct())
						{
							if (_supportedShortcuts.ContainsKey(rowtype))
							{
								foreach (var suffix in _supportedShortcuts[rowtype])
								{
									bool isGemini = surf.StartsWith(_gemini);
									var name = string.Format("{0}_bank{1}_{2}_{3}", surf, isGemini ? string.Empty : bank.ToString(), rowtype, suffix);
									// A gemini name is the same for every bank, so this set stops
									// it from being attached once per bank.
									if (!supportedShortcutsNames.Contains(name))
									{
										name = name.Replace("main_toggle", "toggle");
										m_shortKuts.AttachToShortcut(name, HandleShortcut);
										supportedShortcutsNames.Add(name);
									}
								}
							}
						}
					}
				}
				
				// cs850 and cs450 surfaces also get separate dsk1 and dsk2 select buttons, e.g.
				// cs450_bank1_main_dsk1_select.
				foreach (var surf in _lookupDictionary.Keys.Select(k => k.Surface).Distinct().Where(k => k.FastEquals("cs850")|| k.FastEquals("cs450")))
				{
					foreach (var rowtype in _lookupDictionary.Keys.Select(k => k.RowType).Distinct().Where(k => k.FastEquals("main_dskrow")))
					{
						foreach (int bank in _lookupDictionary.Keys.Select(k => k.Bank).Distinct())
						{
							if (_supportedShortcuts.ContainsKey(rowtype))
							{
								foreach (var suffix in new []{_dsk1_select, _dsk2_select})
								{
									var strDskRowType = rowtype.Replace("_dskrow", suffix);
									var name = string.Format("{0}_bank{1}_{2}", surf, bank.ToString(),  strDskRowType);
									m_shortKuts.AttachToShortcut(name, HandleShortcut);
									supportedShortcutsNames.Add(name);
								}
							}
						}
					}
				}

				// Preset selects from these two surfaces are passed on without their prefix by
				// TranslateCSesShortcutChange.
				foreach (var interfacepresetsurf in new []{"cs8000","tc1l"})
				{
					m_shortKuts.AttachToShortcut(interfacepresetsurf+"_framebuffer_title_select_anim_preset", TranslateCSesShortcutChange);
					m_shortKuts.AttachToShortcut(interfacepresetsurf+"_framebuffer_title_select_data_preset", TranslateCSesShortcutChange);
					
				}

				// UI to surface. Named-input states such as strip1_a_row_named_input feed
				// TranslateStateChange.
				foreach (var rowtype in _lookupDictionary.Keys.Select(k => k.RowType))
				{
					if (_supportedShortcuts.ContainsKey(rowtype))
					{
						foreach (var suffix in _supportedShortcuts[rowtype])
						{
							var name = string.Join("_", new string[] { rowtype, suffix, "named_input" });
							if (!supportedShortcutsNames.Contains(name))
							{
								m_shortKuts.AttachToStateChange(name, TranslateStateChange);
								namedInputShortcutNames.Add(name);
							}
						}
					}
				}

				m_shortKuts.AttachToStateChange("main_dsk1_select_named_input", TranslateMainDSKStateChange);
				m_shortKuts.AttachToStateChange("main_dsk2_select_named_input", TranslateMainDSKStateChange);
				m_shortKuts.AttachToStateChange("framebuffer_select", TranslateFrameBufferStateChange);
				foreach (var PTZFocusIrisStatePrefix in "ptz_input".RepeatStringWithIndexAppended(16, 1))
				{
					m_shortKuts.AttachToStateChange(PTZFocusIrisStatePrefix + "_set_auto_focus", TranslatePTZStateChange);
					m_shortKuts.AttachToStateChange(PTZFocusIrisStatePrefix + "_set_auto_iris", TranslatePTZStateChange);
				}

				// Set before the queued surfaces are replayed; otherwise HandleSurfaceConnected
				// would queue them again.
				_IsInitialized = true;

				foreach (var surfMod in _startupConnectedSurfaces.ToList())
				{
					HandleSurfaceConnected(surfMod, true);
				}
				_startupConnectedSurfaces.Clear();
				
				HandleSurfaceConnected("Keyboard");
			}
		}
  
		private void BuildLookupDictionary(Dictionary<SurfaceBank, List<string>> TheLookUp, string configFilename)
		{
			// Reads product, surface, surface_bank and source elements, for the current product
			// only (case-insensitive). A later entry with the same key replaces an earlier one.
			var products = XElement.Load(configFilename);

			foreach (var product in products.Elements("product").Where(el => string.Equals(_currentProduct, (string)el.Attribute("name"), StringComparison.OrdinalIgnoreCase)))
			{
				foreach (var surface in product.Elements("surface"))
				{
					foreach (var surveBank in surface.Elements("surface_bank"))
					{
						var sProduct = (string)product.Attribute("name");
						var sSurface = (string)surface.Attribute("name");
						
						// Module names are recorded even for surfaces that are skipped below.
						if(surface.HasAttribute("module_name")) _surfaceNameTranslations[(string) surface.Attribute("module_name")] = sSurface;
						if(surface.HasAttribute("module_name2")) _surfaceNameTranslations[(string)surface.Attribute("module_name2")] = sSurface;
						if(surface.HasAttribute("module_name3")) _surfaceNameTranslations[(string)surface.Attribute("module_name3")] = sSurface;
						if (string.IsNullOrEmpty(sProduct) || string.IsNullOrEmpty(sSurface))
						{
							continue;
						}

						var sBankIndex = (string)surveBank.Attribute("bank");
						var iBankIndex = 1;
						// TryParse writes 0 on failure, so a missing or non-numeric bank attribute
						// becomes bank 0, not 1.
						Int32.TryParse(sBankIndex,out iBankIndex);
						
						var sources = new List<string>();
						
						var bkKey = new SurfaceBank(sProduct, sSurface, (string)surveBank.Attribute("rowtype"), iBankIndex);
						
						foreach (var source in surveBank.Elements("source"))
						{
							// Lowercased so that IndexOf matches the lowercased states in
							// TranslateStateChange and the senders.
							sources.Add(source.Value.ToLower());
						}

						//hack for keys that need to apply to all rows
						if (bkKey.RowType.Contains("stripX"))
						{
							// A stripX row expands to strip1 to strip4 and to main, and all five
							// keys share one list instance, e.g. stripX_dskrow gives strip1_dskrow
							// to strip4_dskrow and main_dskrow.
							for (int i = 0; i < 4; i++)
							{
								var newRowType = bkKey.RowType.Replace("stripX", "strip" + (i + 1));
								var newBKKey = new SurfaceBank(bkKey.Product, bkKey.Surface, newRowType, bkKey.Bank);
								TheLookUp[newBKKey] = sources;
							}
							var mainKey = new SurfaceBank(bkKey.Product, bkKey.Surface, bkKey.RowType.Replace("stripX", "main"), bkKey.Bank);
							TheLookUp[mainKey] = sources;
						}
						else
						{
							TheLookUp[bkKey] = sources;
						}
					}
				}
			}
		}

		#region translateShortcutsToDeviceCommands
		protected void TranslateMainDSKStateChange(object sender, FeedbackEventArgs args)
		{
			// Only surfaces whose name starts with cs450 are updated. main_dsk2_select_named_input
			// = "cam3" sets cs450_bank{n}_main_dsk2_select to the index of "cam3" in that bank's
			// main_dskrow list, or -1. It is sent only to connected surfaces and is not cached.
			if (!(args.Value is string)) return;
			var state = ((string)args.Value).ToLower();
			var rowType = "main_dskrow";
			int? iDskNum = args.ShortcutName.Contains("dsk1") ? 1 : args.ShortcutName.Contains("dsk2") ? 2 : (int?)null; 
			if (string.IsNullOrEmpty(rowType) && !iDskNum.HasValue) return;

			if (_supportedShortcuts.ContainsKey(rowType) && iDskNum.HasValue)
			{
				foreach (var surf in _lookupDictionary.Keys.Select(k => k.Surface).Distinct())
				{

					var iscs450 = surf.StartsWith("cs450");
					var isVMIX400 = false;
					if (iscs450 || isVMIX400)
					{  
						foreach (int bank in _lookupDictionary.Keys.Select(k => k.Bank).Distinct())
						{
							var bkKey = new SurfaceBank(_currentProduct, surf, rowType, bank);

						   

							if (_lookupDictionary.ContainsKey(bkKey)) //lookup source to index translation
							{
								var flag = _lookupDictionary[bkKey].IndexOf(state);
								var bankIndex = bank;
								var oledSourcesSelOrRowSel = (iscs450 || isVMIX400) && rowType.FastEquals("main_dskrow")
									? rowType.Replace("dskrow", "dsk" + iDskNum.Value)
									: rowType;
								var isOLEDSource = oledSourcesSelOrRowSel + "_select";
								var name = string.Format("{0}_bank{1}_{2}", surf, bankIndex.ToString(), isOLEDSource);

								if (_connectedSurfaces.Count == 0 && !_HasFailedDueToMissingSurface)
								{
									DebugOut.FrameworkDebugOutput( "Tried to send product/surface states but there was no surface connected","UISURF");
									_HasFailedDueToMissingSurface = true;
								}

								if (_connectedSurfaces.Contains(surf))
								{
									m_shortKuts.SetState(name, flag);
								}
							}
						}
					}
				}
			}
		}

		protected void TranslateFrameBufferStateChange(object sender, FeedbackEventArgs args)
		{
			// Copies the integer state of framebuffer_select to cs8000_framebuffer_select and
			// tc1l_framebuffer_select.
			var state = args.ShortcutName;
			int value = (int)args.Value;
			
			var interfacepresetsurf = new StringBuilder();
			foreach (var interfacepresetsurfStr in new []{"cs8000_","tc1l_"})
			{
				ShortcutEventArgs SAEInterface = new ShortcutEventArgs();
            
				SAEInterface.ShortcutName = interfacepresetsurfStr + state;
				SAEInterface.Value = value;
				m_shortKuts.SetState(SAEInterface.ShortcutName, SAEInterface.Value, null, true);
			}
		}

		protected void TranslatePTZStateChange(object sender, FeedbackEventArgs args)
		{
			var state = args.ShortcutName;
			var value = (bool)args.Value;
			// The number in the name, minus 1, is the bit: ptz_input3_set_auto_focus = true sets
			// bit 2 and publishes the whole mask as ptzs_flags_set_auto_focus. BitArray.Set throws
			// for numbers outside 1 to 16.
			var iPTZNumber = state.ExtractNumbersAsInt() - 1;
			if (args.ShortcutName.EndsWith("_set_auto_focus"))
			{
				arrPtzAutoFocus.Set(iPTZNumber, value);
				ShortcutEventArgs SAEPTZAutoFocus = new ShortcutEventArgs();
				SAEPTZAutoFocus.Value = arrPtzAutoFocus.ToInt();
				SAEPTZAutoFocus.ShortcutName = "ptzs_flags_set_auto_focus";

				m_shortKuts.SetState(SAEPTZAutoFocus.ShortcutName, SAEPTZAutoFocus.Value, null, true);
			}
			else if (args.ShortcutName.EndsWith("_set_auto_iris"))
			{
				arrPtzAutoIris.Set(iPTZNumber,value);
				ShortcutEventArgs SAEPTZAutoIris = new ShortcutEventArgs();
				SAEPTZAutoIris.Value =arrPtzAutoIris.ToInt();
				SAEPTZAutoIris.ShortcutName = "ptzs_flags_set_auto_iris";
            
				m_shortKuts.SetState(SAEPTZAutoIris.ShortcutName, SAEPTZAutoIris.Value, null, true);
				
			}
		}
		
		protected void TranslateStateChange(object sender, FeedbackEventArgs args)
		{
			if (!(args.Value is string)) return;
            if (string.Equals((string)args.Value, "framebuffer")) return;
			var state = ((string) args.Value).ToLower();

			// The first matching _rowTypes prefix wins, e.g. strip1_b_row_named_input gives row
			// "strip1" and button "b_row".
			var rowType = _rowTypes.Where(rtype => args.ShortcutName.StartsWith(rtype)).FirstOrDefault();
			string buttonName = null;
			if (string.IsNullOrEmpty(rowType)) return;
			if (_supportedShortcuts.ContainsKey(rowType))
				buttonName = _supportedShortcuts[rowType].Where(scut => args.ShortcutName.StartsWith(string.Join("_", new string[] { rowType, scut }))).FirstOrDefault();

			if (!string.IsNullOrEmpty(buttonName))
			{
				List<string> strip1stDelegate;
				// When the row's delegate is a mix/out, the row shows the crosspoint state instead
				// of this named input.
				if (IsDelegateMixOut(rowType, out strip1stDelegate))
				{
					SetMixOutGeminiState(rowType, strip1stDelegate);
				}
				else
				{
					foreach (var surf in _lookupDictionary.Keys.Select(k => k.Surface).Distinct())
					{
						bool isGemini = surf.StartsWith(_gemini);
						if(!_surfaceStateCache.ContainsKey(surf)) _surfaceStateCache[surf] = new Dictionary<string, int>();
						foreach (int bank in _lookupDictionary.Keys.Select(k => k.Bank).Distinct())
						{
							var bkKey = new SurfaceBank(_currentProduct, surf, rowType, bank);

							if (_lookupDictionary.ContainsKey(bkKey)) //lookup source to index translation
							{
								// The button index is the position of the lowercased state in the
								// bank's list, and -1 when it is absent. State "cam2" with list
								// [cam1, cam2, …] sends 1 to cs850_bank2_strip1_a_row.
								var flag = _lookupDictionary[bkKey].IndexOf(state);
								var bankIndex = bank;

								var name = string.Format("{0}_bank{1}_{2}", surf, isGemini ? string.Empty : bankIndex.ToString(),
								                         string.Join("_", rowType, buttonName));
								//gemini only works for the current bank
								if (isGemini && bkKey.Bank != CurrentBank + 1)
								{
									continue;
								}
								
								// Cached before the connection check, so HandleSurfaceConnected
								// can replay the value when the surface appears.
								_surfaceStateCache[surf][name] = flag;
								if (_connectedSurfaces.Count == 0 && !_HasFailedDueToMissingSurface)
								{
									DebugOut.FrameworkDebugOutput("Tried to send product/surface states but there was no surface connected", "UISURF");
									_HasFailedDueToMissingSurface = true;
								}


								if (_connectedSurfaces.Contains(surf))
								{
									m_shortKuts.SetState(name, flag, null, true);
								}
							}
						}
					}
				}
			}
		}
		#endregion
		#region SendSources
		private void SetGeminiSwitcherSourcesLitStates()
		{
			// Lights the gemini row buttons of each strip from the UI's current selections.
			// Mix/out delegates go to SetMixOutGeminiState. Otherwise, each row whose layer bit is
			// set, and the first selected DSK, publish the index of their named input in each
			// connected gemini list.
			lock (objGemini)
			{
				_sbDskDelegateSelectShortCUt.Length = 0;
				_sbLayerFlagShortCut.Length = 0;
				_sbShortCut.Length = 0;
				_sbState.Length = 0;
				_sbGeminiBankShortcut.Length = 0;
				_sbDelegateShortCut.Length = 0;
				_sbDelegateState.Length = 0;
				if (GeminiConnected)
				{
					foreach (var Strip in _stripes_prefix)
					{
						_sbDelegateState.Append((string)m_shortKuts.GetState(_sbDelegateShortCut.Append(Strip).Append(_delegate_suffix).ToString()));
						if (!string.IsNullOrEmpty(_sbDelegateState.ToString()))
						{
							// A delegate that is exactly "main" counts as layer 1 below. It lights
							// the a and b rows whatever the layer flag holds, provided that flag
							// is non-null.
							bool isMultiple = _sbDelegateState.ToString().Equals(_main);
							var strip1stDelegate = _sbDelegateState.ToString().Split(_pipe[0]).ToList();
							strip1stDelegate.Sort();
							var firstDelegate = strip1stDelegate.First();
							var isMixOut = _stripe_mix_out_middle.Contains(firstDelegate);

							if (isMixOut)
							{
								SetMixOutGeminiState(Strip, strip1stDelegate);
							}
							else
							{

								bool isDskSelected = false;
								foreach (string row in _source_middle)
								{

									bool isRowProperty = row.EndsWith(_row);

									if (isRowProperty)
									{
										string LayerState = _sbLayerFlagShortCut.Append(Strip).Append(rowLayerflag[row]).ToString();
										object LayerValue = m_shortKuts.GetState(LayerState);
										if (LayerValue != null)
										{

											long index = (isMultiple ? 1 : (long)LayerValue);
											// Layer flag 2 lights only c and d, and 3 lights all
											// four rows. The a and c rows both write the ac
											// toggle, so with 3 the c row's index is the one left.
											if ((rowLayerIndex[row] & index) == rowLayerIndex[row]) //rowLayerIndex[row] is always 1 or 2
											{
												_sbShortCut.Append(Strip).Append(row).Append(_named_input_suffix).ToString();
												_sbState.Append(m_shortKuts.GetState(_sbShortCut.ToString()));
												if (!string.IsNullOrEmpty(_sbState.ToString()))
												{
													foreach (var bank in GetGeminiLookupDictList(Strip))
													{
														var strList = bank.Value;
														if (strList.Count() != 0)
														{
															var index2 = strList.IndexOf(_sbState.ToString().ToLower());
															// Builds e.g. gemini_bank_strip1_rowtoggle_ac_row
															// from the surface name, "_bank_", the strip and the
															// toggle suffix.
															_sbGeminiBankShortcut.Append(bank.Key).Append(_gemini_bank_prefix).Append(Strip).Append(rowToggle[row]);
															m_shortKuts.SetState(_sbGeminiBankShortcut.ToString(), index2);
															_sbGeminiBankShortcut.Length = 0;
														}
													}
												}
											}
										}
									}
									else
									{
										var DskSelState = _sbDskDelegateSelectShortCUt.Append(Strip).Append(dskDelegateSelect).ToString();
										var DskSelValue = m_shortKuts.GetState(DskSelState);
										if (DskSelValue != null)
										{

											var index = (long) DskSelValue;
											// Only the first set bit in dsk1 to dsk4 order lights,
											// e.g. flags 6 light dsk2.
											if ((dskSelectedflag[row] & index) == dskSelectedflag[row] && !isDskSelected)
											{
												_sbShortCut.Append(Strip).Append(row).Append(_named_input_suffix).ToString();
												_sbState.Append(m_shortKuts.GetState(_sbShortCut.ToString()));
												if (!string.IsNullOrEmpty(_sbState.ToString()))
												{
													foreach(var bank in GetGeminiLookupDictList(Strip))
													{
														var strList = bank.Value;
														if (strList.Count() != 0)
														{
															var index2 = strList.IndexOf(_sbState.ToString().ToLower());
															_sbGeminiBankShortcut.Append(bank.Key).Append(_gemini_bank_prefix).Append(Strip).Append(_dskrow_select_suffix);
															m_shortKuts.SetState(_sbGeminiBankShortcut.ToString(), index2);
															_sbGeminiBankShortcut.Length = 0;
														}
													}
												}
												isDskSelected = true;
											}
										}
									}


									// Reset after every row, because each builder above is
									// appended to and not replaced.
									_sbDskDelegateSelectShortCUt.Length = 0;
									_sbLayerFlagShortCut.Length = 0;
									_sbShortCut.Length = 0;
									_sbState.Length = 0;
									_sbGeminiBankShortcut.Length = 0;
								}
							}
						}
						_sbDelegateShortCut.Length = 0;
						_sbDelegateState.Length = 0;
					}
				}
			}
		}

		private void SetMixOutGeminiState(string strip, List<string> StripeDelegates)
		{
			// Shows a single source on a mix/out strip. Each selected delegate's output or
			// crosspoint state is read, and a source is lit only when all of them agree and are
			// non-null; otherwise "-1" is looked up. mix1 and mix2 both on "Program" light "prog".
			string psMixOutFlag = string.Empty;
			// The first three letters of the first delegate, "mix" or "out", choose the strip1_mix
			// or strip1_out list.
			var strStripNoWhitespaces = new string(StripeDelegates.First().Take(3).ToArray());
			List<string> DelStateValues = new List<string>();
			StripeDelegates.ForEach(del =>
			{
				var strShortcutSuffix = del.StartsWith(_mix) ? _stripe_output_crosspoint_suffix[0] : _stripe_output_crosspoint_suffix[1];
				sbMixOutShortcut.Length = 0;
				sbMixOutShortcut.Append(del).Append(strShortcutSuffix);

				DelStateValues.Add((string)m_shortKuts.GetState(sbMixOutShortcut.ToString()));
			});
			
			if (DelStateValues.All(item => item == DelStateValues.First()) && (DelStateValues.First() != null))
				psMixOutFlag = DelStateValues.First();

			sbMixOutName.Length = 0;
			string strMixOutDictVal;
			if (dictUI2SurfaceMappings.TryGetValue(psMixOutFlag, out strMixOutDictVal))
			{
				sbMixOutName.Append(strMixOutDictVal);
			}
			else if (string.IsNullOrEmpty(psMixOutFlag))
			{
				sbMixOutName.Append("-1");
			}
			else
			{
				// Other sources are looked up as column ids and lowercased.
				var ColPV = ColumnList.GetColumnList().GetColumnById(psMixOutFlag);
				if (ColPV != null)
					sbMixOutName.Append(ColPV.Id.ToLower());
			}

			var ShortCutPrefix = strip + _underline + strStripNoWhitespaces;
			foreach (var langKV in GetGeminiLookupDictList(ShortCutPrefix))
			{
				var strList = langKV.Value;
				if (strList.Count() != 0)
				{
					var index2 = strList.IndexOf(sbMixOutName.ToString().ToLower());

					//selecting a mix or out lights it on the ac rows and clears the bd rows
					_sbGeminiBankShortcut.Length = 0;
					_sbGeminiBankShortcut.Append(langKV.Key).Append(_gemini_bank_prefix).Append(strip).Append(rowToggle[_a_row]);
					m_shortKuts.SetState(_sbGeminiBankShortcut.ToString(), index2);

					_sbGeminiBankShortcut.Length = 0;
					_sbGeminiBankShortcut.Append(langKV.Key).Append(_gemini_bank_prefix).Append(strip).Append(rowToggle[_b_row]);
					m_shortKuts.SetState(_sbGeminiBankShortcut.ToString(), -1);

					_sbGeminiBankShortcut.Length = 0;
					_sbGeminiBankShortcut.Append(langKV.Key).Append(_gemini_bank_prefix).Append(strip).Append(rowToggle[_c_row]);
					m_shortKuts.SetState(_sbGeminiBankShortcut.ToString(), index2);

					_sbGeminiBankShortcut.Length = 0;
					_sbGeminiBankShortcut.Append(langKV.Key).Append(_gemini_bank_prefix).Append(strip).Append(rowToggle[_d_row]);
					m_shortKuts.SetState(_sbGeminiBankShortcut.ToString(), -1);
				}
			}
			sbMixOutName.Length = sbMixOutShortcut.Length;
		}
		
		#endregion
		protected void HandleShortcut(object sender, ShortcutEventArgs args)
		{
			// Surface to UI for source buttons. cs850_bank2_strip1_a_row with value 3 gives
			// surface cs850, bank 2 from the last character of "bank2", and name strip1_a_row.
			// Gemini names carry no bank digit and use CurrentBank + 1. Negative and non-int
			// values are ignored.
			var split = args.ShortcutName.Split('_');
			if (split.Length <= 2) return;
			if (!(args.Value is int) || (int)args.Value < 0) return;
			var keyIndex = (int)args.Value;
			var surf = split[0];
			var bank = 1;
			string rowType = null;
			Int32.TryParse(split[1].Last().ToString(), out bank);


			var name = string.Join("_", split.Skip(2));
			if (name.StartsWith("toggle")) name = "main_" + name; //fix for legacy naming
			//resolve rowType
			foreach (var type in _rowTypes)
			{
				if (name.StartsWith(type))
				{
					rowType = type;
					break;
				}
			}
			bool isGemini = surf.StartsWith(_gemini);
			if (!string.IsNullOrEmpty(rowType))
			{
				List<string> strip1stDelegate;
				if (IsDelegateMixOut(rowType, out strip1stDelegate))
				{
                    // On a mix/out strip only ac-row presses act: the pressed source is sent to
                    // each selected delegate's output or crosspoint shortcut.
                    if (args.ShortcutName.EndsWith("rowtoggle_ac_row")) {
						strip1stDelegate.ForEach(mixoutDel =>
						{
							var LookUpDictKey = rowType + _underline + new string(mixoutDel.Take(3).ToArray());
							foreach (var bank2 in GetGeminiLookupDictList(LookUpDictKey))
							{
								var strList = bank2.Value;
								if (strList.Count() != 0)
								{
									var source = strList.ElementAt(keyIndex);
									if (!string.IsNullOrEmpty(source))
									{
										var strShortcutSuffix = mixoutDel.StartsWith(_mix)
											? _stripe_output_crosspoint_suffix[0]
											: _stripe_output_crosspoint_suffix[1];
										var sbShortcut = new StringBuilder();
										// Surface codes map back to UI names, e.g. prog gives
										// Program. Any other entry is looked up as a column id.
										var pairZoom = dictUI2SurfaceMappings.FirstOrDefault(KV => KV.Value.Equals(source));
										if (pairZoom.IsKeyValuePairNotDefault())
										{
											sbShortcut.Append(pairZoom.Key);
										}
										else
										{
											var ColPV = ColumnList.GetColumnList().GetColumnById(source);
											if (ColPV != null)
												sbShortcut.Append(ColPV.Id.ToLower());
										}

										var SAEDelegate = args.Clone();
										SAEDelegate.ShortcutName = mixoutDel + strShortcutSuffix;
										SAEDelegate.CreatedByDelegate = true;
										SAEDelegate.Value = sbShortcut.ToString();
										args.Delegated = true;
										m_shortKuts.TriggerShortcut(SAEDelegate.ShortcutName, SAEDelegate,
											ShortcutProcessing.ACTION, args.IsLogged);
										sbShortcut.Length = 0;
									}
								}
							}
						});
                    }
				}
				else
				{
					var bkKey = new SurfaceBank(_currentProduct, surf, rowType, isGemini ? CurrentBank + 1 : bank);
					if (_lookupDictionary.ContainsKey(bkKey))
					{
						var isToggleProcamp = name.EndsWith("_toggle_procamp");
						var isToggleLiveMatte = name.EndsWith("_toggle_livematte");
						if (isToggleProcamp || isToggleLiveMatte)
						{
							// Toggle buttons send a one-hot flag, e.g. 8 means column 3. The
							// column's procamp or matte enable is flipped, and the lit state
							// returns through WatchProcampAndLiveMatteChanges.
							var iColumnIndex = (int)Math.Log((double)keyIndex, 2);
							if (iColumnIndex >= _lookupDictionary[bkKey].Count || iColumnIndex < 0) return;

							var srcKey = _lookupDictionary[bkKey][iColumnIndex];

							var col = ColumnList.GetColumnList().GetColumnByName(srcKey);
							if (col != null && col.Input != null)
							{
								if (isToggleProcamp) col.Input.Procamp.IsUiEnabled = !col.Input.Procamp.IsUiEnabled;
								else if (isToggleLiveMatte) col.Input.Matte.IsUiEnabled = !col.Input.Matte.IsUiEnabled;							}
							return;
						}

						// An index beyond the list is ignored.
						if (_lookupDictionary[bkKey].Count > keyIndex)
						{
							var srcKey = _lookupDictionary[bkKey][keyIndex];
							
							object val = srcKey;
							string attr = "named_input";
							// Source "gold" on strip1_a_row sends strip1_a_select_color_group = 1.
							// Pressing the color that is already selected sends -1.
							if (_colorGroupTranslations.ContainsKey(srcKey) && !name.Contains("rowtoggle")) //if its one of the colors translate it to color shortcut
							{
								val = _colorGroupTranslations[srcKey];
								attr = "color_group";
								if (!name.Contains("rowtoggle")) name = name.Replace("_row", "_select");
								var color = m_shortKuts.GetState(string.Join("_", new string[]{name, attr}));
								if (color is int && val is int && (int)color == (int)val) val = -1;
							}

							// Otherwise the source goes out as a named input, e.g.
							// strip1_a_row_named_input = "cam3", and the original args are marked
							// as delegated.
							var SAEDelegate = args.Clone();
							SAEDelegate.ShortcutName = string.Join("_", new string[] { name, attr });
							SAEDelegate.CreatedByDelegate = true;
							SAEDelegate.Value = val;
							args.Delegated = true;
							m_shortKuts.TriggerShortcut(SAEDelegate.ShortcutName, SAEDelegate, ShortcutProcessing.ACTION, args.IsLogged);
						}
					}
				}
			}
		}

		
		#region SendSources
		protected void TranslateCSesShortcutChange(object sender, ShortcutEventArgs args)
		{
			var state = args.ShortcutName;

			// cs8000_framebuffer_title_select_anim_preset becomes
			// framebuffer_title_select_anim_preset, with the value passed as "preset". Non-int
			// values are ignored.
			if (args.Value is int)
			{
				int? value = (int?) args.Value;

				StringBuilder sbShortcut = new StringBuilder();
				foreach (var interfacepresetsurf in new []{"cs8000_","tc1l_"})
				{
					if (state.StartsWith(interfacepresetsurf))
					{
						ShortcutEventArgs SAEInterface = new ShortcutEventArgs();
						SAEInterface.ShortcutName = state.ReplaceFirst(interfacepresetsurf,string.Empty);
						if (state.Contains("framebuffer")) SAEInterface.SetValue("preset", value);
						else SAEInterface.Value = value;
						m_shortKuts.TriggerShortcut(SAEInterface.ShortcutName, SAEInterface);
						
						break;
					}
					
				}
			}
		}

		/// <summary>
		///     this method should query the latest state of the product, surface bank, and let the surface know about the state
		///     of its many indicators
		/// </summary>
		protected void SendSourcesToLcds()
		{
			// Resends every strip's bitmap, then the LCD text per strip from its delegate. Strips
			// without a delegate state are skipped.
			if (!GeminiConnected) return;
			SetGeminiBitmapsForAllStripes();
			_stripes_prefix.ForEach(strip =>
			                        	{
												var knobDel = strip + _delegate_suffix;
												var strState = (string)m_shortKuts.GetState(knobDel);
												if (!string.IsNullOrEmpty(strState))
												{
													var isMultiple = strState.Contains(_pipe);
													var strip1stDelegate = strState.Split(_pipe[0]).ToList();
													strip1stDelegate.Sort();
													var firstDelegate = strip1stDelegate.First();

                                                    var isMixOut = TheMixOutNames.Select(KV => KV.Key.RemoveWhitespace().ToLower()).Contains(firstDelegate);
													int stripeIndex = strip.ExtractNumbersAsInt();
													if (isMixOut)
													{
														var strStripNoWhitespaces = new string(firstDelegate.Take(3).ToArray());
														var ShortCutPrefix = strip + _underline + strStripNoWhitespaces;
														
														foreach (var langKV in GetGeminiLookupDictList(ShortCutPrefix))
														{
															var strList = langKV.Value;
															if (strList.Count() != 0)
															{
																// Text for each entry: a MIX/OUT label, else the
																// surface code itself (e.g. "prog"), else the
																// column's short name, else empty.
																var ThaList = strList.Select(src =>
															                         	{
															                         		Column col = null;
															                         		var pair = TheMixOutNames.FirstOrDefault(KV => KV.Key.RemoveWhitespace().ToLower().Equals(src));
															                         		var pairZoom = dictUI2SurfaceMappings.FirstOrDefault(KV => KV.Value.Equals(src));
															                         		if (pair.IsKeyValuePairNotDefault())
															                         			return pair.Value;
															                         		else if (pairZoom.IsKeyValuePairNotDefault())
															                         			return pairZoom.Value;
															                         		else if ((col = ColumnList.GetColumnList().GetColumnById(src)) != null)
																                         		return col.CustomShortName;
															                         		else return string.Empty;
															                         	});
																_cSLCDPanelsPerGeminiType.ForEach(geminiType => { geminiType.Value.FillByStripFromList(stripeIndex, ThaList.ToList()); });
																_cSLCDPanelsPerGeminiType.ForEach(geminiType => { geminiType.Value.SendLCDStateForStrip(stripeIndex); });
															}
														}
													}
													else
													{
														SendSourcesToLcd(strip);
														// Reattaches the one-shot handlers. The DSK name
														// uses the strip's own number, e.g.
														// strip3_dsk3_select_named_input.
														m_shortKuts.AttachToStateChange(strip + "_select_dskrow_delegate_flags", DskRowDelegateFlags);
														m_shortKuts.AttachToStateChange(strip + "_dsk" +stripeIndex + "_select_named_input", DskSelectNamedInput);
													}
												}
			                        	});

		}


		private void SetGeminiBitmapsForAllStripes()
		{
			// Only connected gemini objects with a non-empty delegate state for their strip are
			// updated.
			GeminiSurfacesPerStrip.ForEach(keyvalue => { keyvalue.Value.ForEach(geminiSurf =>
			                                                                    	{
																						if(geminiSurf.Connected)
																						{
																							var strip = keyvalue.Key;
																							var strDel = strip + _delegate_suffix;
																							var strState = (string) m_shortKuts.GetState(strDel);
																							if (!string.IsNullOrEmpty(strState))
																							{
																								SetGeminiBitmapForStripe(strip, geminiSurf, strState);
																							}
																						}
			                                                                    	});});

		}

		private void SetGeminiBitmapForStripe(string strip, GeminiSurface geminiSurf, string selectedDel)
		{
			// Odd strips get stripe index 2 and even strips 1, e.g. strip3 gives 2. The bitmap id
			// comes from the alphabetically first delegate and whether several are selected. A
			// command is sent only when SetStripeBitmap reports a change, and it carries a clone
			// of the surface state.
			var stripIndex = strip.ExtractNumbersAsInt();
			var isMultiple = selectedDel.Contains(_pipe);
			var strip1stDelegate = selectedDel.Split(_pipe[0]).ToList();
			strip1stDelegate.Sort();
			var firstDelegate = strip1stDelegate.First();
			var strBMPId = new GeminiBitmap(firstDelegate, stripIndex % 2 == 0 ? 1 : 2, isMultiple).GetBase16();
			var strBitmap = geminiSurf.SetStripeBitmap(strip, strBMPId);
			geminiSurf.BitmapId = firstDelegate;
			geminiSurf.StripeIndex = (stripIndex % 2 == 0 ? 1 : 2);
			geminiSurf.SelectedStripe = strip;
			if (strBitmap) //this means the bitmap id is different from the last state of that bitmap id
			{
				Action<GeminiSurface> DoTheSend = gemSurf =>
				                                  	{
				              	var SAESendBitmap = new XElement("oled_bitmap",
				              		new XAttribute("surface_name", gemSurf.SurfaceName),
				              		new XAttribute("data", gemSurf.GetStripeBitmap()));
				              	m_shortKuts.SendSurfaceCommand(SAESendBitmap, _exiting);
								};
                    DoTheSend(geminiSurf.CloneMe());
				}
		}
		protected void SendSourcesToLcd(string stripe)
		{
			if (!GeminiConnected) return;
			foreach (var MappedCSLCD in _cSLCDPanelsPerGeminiType) //for each type of gemini connected
			{
				// The current bank's strip1 list is read for every requested strip and shown on
				// that strip's LCDs, e.g. strip3 goes to LCD strip 3.
				_surfBank = new SurfaceBank(_currentProduct, MappedCSLCD.Key, "strip1",
					CurrentBank+ 1);

				// A null lookup ends the whole loop, not just this pass.
				if(_lookupDictionary == null)
					return;

				List<string> dataSources;
				int stripeZerIndex = _stripes_prefix.ToList().IndexOf(stripe);
				if (stripeZerIndex != -1 && _lookupDictionary.TryGetValue(
						_surfBank,
						out dataSources)) //get full PANEL NAMES List
				{
				    // Since we are assinging panels here, we need the 1 based index
                    stripeZerIndex++;

					//number of sources currently add to rows on CS
					var iNumLedsPerRow = dictSurfNumLedsPerRow[MappedCSLCD.Key];

					// The list must hold 8 × LEDs per row entries (24 for gemini, 16 for
					// geminijr). Columns not found show as empty text.
					if (dataSources != null && dataSources.Count == 8 * iNumLedsPerRow)
					{
						var ColumnsInOrder = new List<Column>();
						dataSources.ForEach(source => ColumnsInOrder.Add(ColumnList.GetColumnList().GetColumnByName(source)));

						var geministates = MappedCSLCD.Value;
						geministates.FillByStripFromList(stripeZerIndex, ColumnsInOrder.Select(Col => Col == null ? "" : Col.CustomShortName).ToList());
						geministates.SendLCDStateForStrip(stripeZerIndex);
					}
					else
					{
						Switcher.DebuggerBreak();
					}
				}
			}
		}

		protected void SendUIMacroNamesToGeminiLCDs(bool IsJr, bool IsMacroStateChange = false)
		{
			// Keys of the macro name map look like "gemini|strip1". Only entries of the requested
			// gemini type are sent. Each stored slot that starts with the strip and " CS PROG row:
			// " is resolved by GetMacroNameForSurfaceButton, and an empty result shows five
			// spaces. Slots follow the set's enumeration order.
			if (!GeminiConnected) return;
			var Sources_CS_RowA_Macro = new StringBuilder();
			var PIPStrShortCutPerGem = new StringBuilder();
			var geminitype = new StringBuilder();
			var strpSTRIPEK = new StringBuilder();
			HashSet<string> PIPedStripesMacros = null;
			var LCDStringList = new List<string>();
			foreach (var kvGM in m_GeminiMacroNamesPerGeminiTypePIPEdStripe)
			{
				geminitype.Append(kvGM.Key.Split('|')[0]);
				strpSTRIPEK.Append(kvGM.Key.Split('|')[1]);


				PIPedStripesMacros = kvGM.Value;
				if (IsJr && geminitype.ToString().FastEquals(_geminiJR) || !IsJr && geminitype.ToString().FastEquals(_gemini))
				{
					foreach (var sPipedMacrosPerStripe in PIPedStripesMacros)
					{
						if (sPipedMacrosPerStripe.StartsWith(PIPStrShortCutPerGem.Append(strpSTRIPEK.ToString()).Append(_cS_PROG_row).ToString()))
						{
							Sources_CS_RowA_Macro.Append(Components.UI.Macros.Macros.InputHandler.GetMacroNameForSurfaceButton(sPipedMacrosPerStripe, false));

							if (!string.IsNullOrEmpty(Sources_CS_RowA_Macro.ToString()))
							{
								LCDStringList.Add(Sources_CS_RowA_Macro.ToString());
							}
							else
							{
								LCDStringList.Add(_emptyField);
							}
							Sources_CS_RowA_Macro.Length = 0;
						}
						PIPStrShortCutPerGem.Length = 0;
					}
					ControlSurfaceLCDPanels geministates = null;
					if (_cSLCDPanelsPerGeminiType.TryGetValue(geminitype.ToString(), out geministates))
					{
						// The 0-based strip position plus 1 gives the LCD strip index.
						geministates.FillByStripFromList(((_stripes_prefix.ToList().IndexOf(strpSTRIPEK.ToString())) +
						                                  1), LCDStringList);
						geministates.SendLCDStateForStrip(_stripes_prefix.ToList().IndexOf(strpSTRIPEK.ToString()) + 1);
					}
					LCDStringList.Clear();
				}
				geminitype.Length = 0;
				strpSTRIPEK.Length = 0;
			}
		}

		protected void SendDefaultSourcesToLcds()
		{
			// Fills all panels from the current bank's strip1 list using default column names, but
			// only when that list has exactly 24 entries.
			if (!GeminiConnected) return;
			foreach (var MappedCSLCD in _cSLCDPanelsPerGeminiType) //for each type of gemini connected
			{
				_surfBank = new SurfaceBank(_currentProduct, MappedCSLCD.Key, "strip1",
				                            CurrentBank+ 1);
				
				if(_lookupDictionary == null)
					return;
				
				List<string> defaultSources;
				if (_lookupDictionary.TryGetValue(
					_surfBank,
					out defaultSources)) //get full PANEL NAMES List
				{
					
					if (defaultSources != null && defaultSources.Count == 24)
					{

						var ColumnsInOrder = new List<Column>();
						defaultSources.ForEach(source => ColumnsInOrder.Add(ColumnList.GetColumnList().GetColumnByName(source)));

						var geministates = MappedCSLCD.Value;
						geministates.FillAllPanelsFromList(ColumnsInOrder.Select(Col => Col.DefaultName).ToList());
						geministates.SendLCDStateForAll();
					}
				}
			}
		}




		
		/// <summary>
		/// Shows the effect names of the strip's delegate on the gemini LCDs
		/// </summary>
		/// <param name="stripe"></param>
		private void OnShortCutShowEffects(Stripe stripe)
		{
			// The strip's alphabetically first delegate names the switcher; previz is tried when
			// no other switcher matches. The first channel of that switcher's own delegate state
			// chooses the effect list, and its preset index minus 1 becomes the strip's effect bin
			// index.
			if (!GeminiConnected) return;
			var switName =
				m_shortKuts.GetState(stripe == Stripe.strip1 ? "strip1_delegate" :
					stripe == Stripe.strip2 ? "strip2_delegate" :
						stripe == Stripe.strip3 ? "strip3_delegate" :
							"strip4_delegate") as string;
			var index = stripe == Stripe.strip1 ? 1 :
				stripe == Stripe.strip2 ? 2 :
					stripe == Stripe.strip3 ? 3 :
						4;
			if(string.IsNullOrEmpty(switName)) return;
			List<string> channels = switName.Split('|').ToList();
			channels.Sort();
			switName = channels.First();

			var SwitcherPaneInclusiveOfStrip1Delegate = Switcher.ListOfTheSwitcherViewModels.FirstOrDefault(svm => svm.TheSwitcherPaneData.SwitcherName.ToString().Equals(switName));
			if(SwitcherPaneInclusiveOfStrip1Delegate == null)
                if(Switcher.PREVIZSwitcherVIewModel.TheSwitcherPaneData.SwitcherName.ToString().Equals(switName))
                    SwitcherPaneInclusiveOfStrip1Delegate = Switcher.PREVIZSwitcherVIewModel;
			if(SwitcherPaneInclusiveOfStrip1Delegate != null)
			{
				var DskObject = m_shortKuts.GetState(switName + _delegate_suffix);
				if (DskObject != null)
				{
					List<string> theFXList;
					var chnnlString = (string) DskObject;
					var chnnl = chnnlString.Split('|').FirstOrDefault();
					// main_background must be tested first, because it also contains "background".
					if(chnnl.StartsWith("main_background"))
					{
						var MEBGModel = SwitcherPaneInclusiveOfStrip1Delegate.TheSwitcherPaneData.FXMIXModel.DskModel;
						var PresetItems = MEBGModel.CompPresets; 
						SetGeminiEffectState(stripe.ToString(), MEBGModel.PresetIndex - 1);
						theFXList = PresetItems.Select(fx => {
							            var fxn = Path.GetFileNameWithoutExtension(fx.Filename);
							            // Presets without a file name show as Fade.
							            if(string.IsNullOrWhiteSpace(fxn)) fxn = "Fade";
							            return fxn;
						            }).ToList();
					}
                    else if(chnnl.Contains("background"))
					{
						var BgModel = SwitcherPaneInclusiveOfStrip1Delegate.TheSwitcherPaneData.FXMIXModel; 
						var PresetItems = BgModel.CompPresets; 
						SetGeminiEffectState(stripe.ToString(), BgModel.PresetIndex - 1);
						theFXList = PresetItems.Select(fx => {
							            var fxn = Path.GetFileNameWithoutExtension(fx.Filename);
							            if(string.IsNullOrWhiteSpace(fxn)) fxn = "Fade";
							            return fxn;
						            }).ToList();
					}
					else
					{
						// Any other channel selects the DSK at the channel's trailing number.
						var DskModel = SwitcherPaneInclusiveOfStrip1Delegate.TheSwitcherPaneData.DSKs.ElementAtOrDefault(chnnl.ExtractNumberAtEnd());
						var PresetItems = DskModel.CompPresets;
						SetGeminiEffectState(stripe.ToString(), DskModel.PresetIndex - 1);
						theFXList = PresetItems.Select(fx => {
							            var fxn = Path.GetFileNameWithoutExtension(fx.Filename);
							            if(string.IsNullOrWhiteSpace(fxn)) fxn = "Fade";
							            return fxn;
						            }).ToList();
					}

					_cSLCDPanelsPerGeminiType.ForEach(geminiType => { geminiType.Value.FillByStripFromList(index, theFXList); });
					
					_cSLCDPanelsPerGeminiType.ForEach(geminiType => { geminiType.Value.SendLCDStateForStrip(index); });
					
				}
			}
		}
		
		internal static void SetGeminiEffectState(string strip, int Value)
		{
			// Writes {strip}_mix_effect_bin_index, but only when the strip has a delegate state.
			string psStripDel = (string)Shortcuts.GetShortcuts().GetState(strip + "_delegate");
			if (!string.IsNullOrEmpty(psStripDel))
			{
				var channels = psStripDel.Split('|').ToList();
				channels.Sort();
				psStripDel = channels.FirstOrDefault();

				var shortCut = strip + _MixFXBinIndex;
				Shortcuts.GetShortcuts().SetState(shortCut, Value);

			}
		}


		private void SendMAMEnames()
		{
			if (!GeminiConnected) return;
			Panel0LcdString.Length = Panel1LcdString.Length = Panel2LcdString.Length = 0;
			// The order matches the delegate layout: Main at 0, the MEs, previz, two blank slots
			// for the unplaced positions, then the MIX/OUT labels. With 8 MEs the first MIX label
			// lands on position 12.
			var ListOfMEs = ColumnList.GetColumnList().GetColumnByType(ColumnType.ME).Select(me => me.CustomShortName).ToList();
			ListOfMEs.Insert(0, "Main");
			ListOfMEs.Add("PrVz");
			ListOfMEs.Add(string.Empty);
			ListOfMEs.Add(string.Empty);
			
			if (TheMixOutNames.Count > 0)
			{
				ListOfMEs.AddRange(TheMixOutNames.Select(kv => kv.Value));
			}


			_cSLCDPanelsPerGeminiType.ForEach(geminiType => { geminiType.Value.FillAllPanelsFromList(ListOfMEs); });
			
			_cSLCDPanelsPerGeminiType.ForEach(geminiType => { geminiType.Value.SendLCDStateForAll(); });
		}


		protected void ShowMemPresets()
		{
			if (!GeminiConnected) return;
			// For each strip, shows the memory preset names of the switcher its delegate names. A
			// name falls back to the preset's display index when empty.
			new Dictionary<string, int> {{"strip1", 1}, {"strip2", 2}, {"strip3", 3}, {"strip4", 4}}.ForEach(stripeDel =>
			{
				var switName = m_shortKuts.GetState(stripeDel.Key + _delegate_suffix) as string;
				if(string.IsNullOrEmpty(switName)) return;
				List<string> channels = switName.Split('|').ToList();
				channels.Sort();
				switName = channels.FirstOrDefault();
				var isMixOut = TheMixOutNames.Select(KV => KV.Key.RemoveWhitespace().ToLower()).ToList().Any(mixOut => mixOut.FastEquals(switName));
				var SwitcherPaneInclusiveOfStripModuleDelegate = Switcher.ListOfTheSwitcherViewModels.FirstOrDefault(svm => svm.TheSwitcherPaneData.SwitcherName.ToString().Equals(switName));
                if(SwitcherPaneInclusiveOfStripModuleDelegate == null)
                    if(Switcher.PREVIZSwitcherVIewModel.TheSwitcherPaneData.SwitcherName.ToString().Equals(switName))
                        SwitcherPaneInclusiveOfStripModuleDelegate = Switcher.PREVIZSwitcherVIewModel;
				if (SwitcherPaneInclusiveOfStripModuleDelegate != null)
				{
					List<string> theMemList = null;
					theMemList = SwitcherPaneInclusiveOfStripModuleDelegate.MemPresetDockModel.MemPresets.Select(mem =>
					{
						return string.IsNullOrEmpty(mem.DisplayName) ? mem.DisplayIndexString.ToString() : mem.DisplayName;
					})
					.ToList();
					
					_cSLCDPanelsPerGeminiType.ForEach(geminiType => { geminiType.Value.FillByStripFromList(stripeDel.Value, theMemList); });
					_cSLCDPanelsPerGeminiType.ForEach(geminiType => { geminiType.Value.SendLCDStateForStrip(stripeDel.Value); });


					// The modifier decides which emem action state is armed with -1: Shift clears,
					// Ctrl saves, otherwise load.
					if (_cS.Shift)
                        m_shortKuts.SetState(stripeDel.Key + "_clear_emem", -1);
                    else if(_cS.Ctrl)
					    m_shortKuts.SetState(stripeDel.Key + "_save_to_emem", -1);
                    else
                        m_shortKuts.SetState(stripeDel.Key + "_load_from_emem", -1);
				}
			});
		}
		#endregion
		protected void ShowMaMEComps()
		{
			if (!GeminiConnected) return;
			// Same path as ShowMemPresets for comp bin names; the modifiers arm delete, save or
			// load.
			new Dictionary<string, int>{{"strip1",1}, {"strip2",2}, {"strip3",3}, {"strip4",4}}.ForEach(stripeDel =>
			{
				var switName = m_shortKuts.GetState(stripeDel.Key + _delegate_suffix) as string;
				if(string.IsNullOrEmpty(switName)) return;
				List<string> channels = switName.Split('|').ToList();
				channels.Sort();
				switName = channels.First();
				var SwitcherPaneInclusiveOfStripModuleDelegate = Switcher.ListOfTheSwitcherViewModels.FirstOrDefault(svm => svm.TheSwitcherPaneData.SwitcherName.ToString().Equals(switName));
                if (SwitcherPaneInclusiveOfStripModuleDelegate == null)
                    if(Switcher.PREVIZSwitcherVIewModel.TheSwitcherPaneData.SwitcherName.ToString().Equals(switName))
                        SwitcherPaneInclusiveOfStripModuleDelegate = Switcher.PREVIZSwitcherVIewModel;
				if (SwitcherPaneInclusiveOfStripModuleDelegate != null)
				{
					List<string> theCompList = null;
					theCompList = SwitcherPaneInclusiveOfStripModuleDelegate.TheSwitcherPaneData.CompDataItems.Select(comp => {
						                                                                                        // Aliases or indices are padded to 10 characters.
						                                                                                        return string.IsNullOrEmpty(comp.Alias) ? comp.Index.ToString().PadRight(10) : comp.Alias.PadRight(10);
					                                                                                        }).ToList();

					_cSLCDPanelsPerGeminiType.ForEach(geminiType => { geminiType.Value.FillByStripFromList(stripeDel.Value, theCompList); });
					_cSLCDPanelsPerGeminiType.ForEach(geminiType => { geminiType.Value.SendLCDStateForStrip(stripeDel.Value); });
					if (_cS.Shift)
                        m_shortKuts.SetState(stripeDel.Key + "_delete_compbin", -1);
                    else if(_cS.Ctrl)
					    m_shortKuts.SetState(stripeDel.Key + "_save_compbin", -1);
                    else
                        m_shortKuts.SetState(stripeDel.Key + "_load_compbin", -1);

				}
			});
		}
		
		
		protected void WatchProcampAndLiveMatteChanges()
		{
			// Subscribes only for columns that exist at construction; each change republishes the
			// enable masks.
			foreach (var col in ColumnList.GetColumnList())
			{
				if (col.Input != null)
				{
					col.Input.Procamp.PropertyChanged += (sender, e) => { if (e.PropertyName == "IsUiEnabled") SetProcampAndLiveMatteEnableStates(); };
					col.Input.Matte.IsUiEnabledChanged += (sender, e) => { SetProcampAndLiveMatteEnableStates(); };
				}
			}
		}

		protected void SetProcampAndLiveMatteEnableStates(SurfaceBank? restrictToSurfaceBank = null)
		{
			// For each connected surface and bank, builds masks from the "main" row list.
			// restrictToSurfaceBank limits the work to one key.
			if (_lookupDictionary != null)
				foreach (string surface in _lookupDictionary.Keys.Select(k => k.Surface).Distinct())
				{
					if (!_connectedSurfaces.Contains(surface)) continue;
					if (!_surfaceStateCache.ContainsKey(surface)) _surfaceStateCache[surface] = new Dictionary<string, int>();
					foreach (int bank in _lookupDictionary.Keys.Select(k => k.Bank).Distinct())
					{
						SurfaceBank sourceDataLookupKey = new SurfaceBank(_currentProduct, surface, "main", bank);
						if (restrictToSurfaceBank.HasValue && restrictToSurfaceBank.Value != sourceDataLookupKey) continue;

						int procampValueForBank = 0;
						int livematteValueForBank = 0;

						if (_lookupDictionary.ContainsKey(sourceDataLookupKey))
						{
                            // Runs on the UI thread when needed. Bit i is set when the i-th column
                            // of the list is enabled, e.g. columns 0 and 2 give 5, published as
                            // {surface}_bank{n}_toggle_procamp.
                            NetUtilities.BeginInvokeIfNecessary(() =>
                            {
                                for (int i = 0; i < _lookupDictionary[sourceDataLookupKey].Count; ++i)
                                {
                                    string srcKey = _lookupDictionary[sourceDataLookupKey][i];
                                    var col = ColumnList.GetColumnList().GetColumnByName(srcKey);
                                    if (col != null && col.Input != null)
                                    {
                                        procampValueForBank += col.Input.Procamp.IsUiEnabled ? (int)Math.Pow(2, i) : 0;
                                        livematteValueForBank += col.Input.Matte.IsUiEnabled ? (int)Math.Pow(2, i) : 0;
                                    }
                                }

                                string procamp_shortcut = string.Format("{0}_bank{1}_{2}", surface, bank.ToString(), "toggle_procamp");
                                m_shortKuts.SetState(procamp_shortcut, procampValueForBank);
                                string livematte_shortcut = string.Format("{0}_bank{1}_{2}", surface, bank.ToString(), "toggle_livematte");
                                m_shortKuts.SetState(livematte_shortcut, livematteValueForBank);
                            });
							
						}



					}
				}
		}
		
		public static string[] GetStripeNames()
		{
			return _stripes_prefix;
		}


		private void HandleSurfaceConnected(string newSurface, bool forceRefreshState = false)
		{
			// Before initialisation the raw name is only queued.
			if(!_IsInitialized)
			{
				_startupConnectedSurfaces.Add(newSurface);
				return;
			}

			var surface = newSurface;
			if(_surfaceNameTranslations.ContainsKey(surface))
				surface = _surfaceNameTranslations[surface];

			// Runs on first connect, or when startup surfaces are replayed with forceRefreshState.
			if(!_connectedSurfaces.Contains(surface) | forceRefreshState)
			{
				if (!_connectedSurfaces.Contains(surface))
				{
					_connectedSurfaces.Add(surface);
					DebugOut.FrameworkDebugOutput( surface + "connected","UISURF" );					
					if (surface.Contains(_gemini))
					{
						// geminijr gets the (2, 2, …) panel set, and every other surface
						// containing "gemini" gets the (4, 3, …) one.
						_cSLCDPanelsPerGeminiType[surface] = surface.FastEquals(_geminiJR)
							? new ControlSurfaceLCDPanels(2, 2, "panel{0}_row{1}_geminijr")
							: new ControlSurfaceLCDPanels(4, 3, "panel{0}_row{1}_gemini");
						GeminiConnected = true;
					}

				}

				Dictionary<string, int> valuesToWrite;
				if(_surfaceStateCache.TryGetValue(surface, out valuesToWrite))
				{
					// Replays cached button states from a copy, so handlers that write to the
					// cache while SetState runs do not change the collection being enumerated.
					foreach(KeyValuePair<string, int> kvPair in new Dictionary<string, int>(valuesToWrite))
					{
						m_shortKuts.SetState(kvPair.Key, kvPair.Value);
					}
				}
				
				SetProcampAndLiveMatteEnableStates();
			}
			
			if (surface.Contains(_gemini))
			{
				// The gemini objects are matched on the untranslated module name, e.g.
				// CS-gemini_26.
				if (gemini26.SurfaceName.Equals(newSurface)) gemini26.Connected = true;
				else if (gemini23.SurfaceName.Equals(newSurface)) gemini23.Connected = true;
				else if (gemini.SurfaceName.Equals(newSurface)) gemini.Connected = true;
				else if (geminijr.SurfaceName.Equals(newSurface)) geminijr.Connected = true;

                PrepareMacroSurfaceNames();

				ResetGemini();
			}
			
			if (surface.Contains(_gemini))
			{
				Switcher.GeminiConnect(GeminiEventArgs.Geminis.IS_CONNECTED);
			}
		}

        private void PrepareMacroSurfaceNames()
        {
            // Fills the macro name map with one slot per strip and column of the default bank 1
            // strip1 list, e.g. "strip1 CS PROG row: Cam 1" under "gemini|strip1". These are the
            // prefixes SendUIMacroNamesToGeminiLCDs matches.
            if (GeminiConnected)
            {
                foreach (var MappedCSLCD in _cSLCDPanelsPerGeminiType) //for each type of gemini connected
                {
                    _surfBank = new SurfaceBank(_currentProduct, MappedCSLCD.Key,
                        _rowTypes.Skip(4).First(),
                        1);
                    List<string> dataSources = null;

                    if (_defLookupDictionary.TryGetValue(
                        _surfBank,
                        out dataSources)) //get full PANEL NAMES List
                    {
                        StringBuilder sbpanel = new StringBuilder();
                        foreach (var stripe in _stripes_prefix)
                        {
                            foreach (var scribblePadSource in dataSources)
                            {
                                var col = ColumnList.GetColumnList().GetColumnByName(scribblePadSource);
                                if (col == null)
                                    continue;
                                sbpanel.Append(stripe).Append(_cS_PROG_row).Append(col.DefaultName);
                                ControlsHelper.AddOrUpdateList(m_GeminiMacroNamesPerGeminiTypePIPEdStripe, MappedCSLCD.Key + "|" + stripe, sbpanel.ToString());
                                sbpanel.Length = 0;
                            }
                        }
                    }
                }
            }
        }
        
		private void HandleSurfaceDisconnected(string oldSurface)
		{
			// Only translated names are logged. The gemini objects are matched on the translated
			// name.
			var surface = oldSurface;
			if(_surfaceNameTranslations.ContainsKey(surface))
			{
				surface = _surfaceNameTranslations[surface];
				DebugOut.FrameworkDebugOutput( surface + "disconnected", "UISURF" );
			}
			
			_connectedSurfaces.Remove(surface);
			if (gemini26.SurfaceName.Equals(surface))
			{
				gemini26.Connected = false;
			}
			else if (gemini23.SurfaceName.Equals(surface))
			{
				gemini23.Connected = false;
			}
			else if (gemini.SurfaceName.Equals(surface))
			{
				gemini.Connected = false;
			}
			else if (geminijr.SurfaceName.Equals(surface))
			{
				geminijr.Connected = false;
			}

			// GeminiConnected is cleared only when no surface named exactly "gemini" remains and
			// the surface that left has "gemini" in its name.
			if (!_connectedSurfaces.Contains(_gemini) && surface.Contains(_gemini))
			{
				GeminiConnected = false;
                Switcher.GeminiConnect(GeminiEventArgs.Geminis.IS_NOT_CONNECTED);
			}
		}



		private void OnSurfaceConnected(object sender, ShortcutEventArgs e)
		{
			HandleSurfaceConnected(e.Value as string);
		}

		private void OnSurfaceDisconnected(object sender, ShortcutEventArgs e)
		{
			HandleSurfaceDisconnected(e.Value as string);
		}

		private void OnSurfaceBankChanged(object sender, ShortcutEventArgs e)
		{

			var imask = (int) e.Value;
			// Masks 1, 2 and 4 select banks 0 to 2, and any other value selects bank 3.
			CurrentBank = (imask == 1 ? 0 : imask == 2 ? 1 : imask == 4 ? 2 : 3);
		}

		private void OnSurfaceMacroStateChanged(object sender, FeedbackEventArgs e)
		{
			if (e.Value != null && e.Value is string && !string.IsNullOrEmpty((string) e.Value))
			{
                // A non-empty macro state redraws macro names after the 55 ms defer, but only in a
                // macro mode.
                if(_cS.Macro || _cS.MacroJr)
                {
                    DeferSendUIMacroNamesToGeminiLCDs.Defer(TimeSpan.FromMilliseconds(55));
                }
				var SurfaceLongMacroNames = ((string)e.Value).Trim('|');
				SurfaceLongMacroNames.Split('|').ForEach(macroName =>
				                                         	{
				                                         	});
			}
		}

		private void OnSurfaceDeleteMacroChanged(object sender, ShortcutEventArgs e)
		{
			var ssurfaceMacroValue = (string)e.Value;
			if (!string.IsNullOrEmpty(ssurfaceMacroValue))
			{
				// The button's macro is looked up and its gesture cleared; the macro states are
				// refreshed only when clearing succeeds.
				var macroNameAction = Components.UI.Macros.Macros.InputHandler.GetMacroNameForSurfaceButton(ssurfaceMacroValue,false);
				if (!string.IsNullOrEmpty(macroNameAction))
				{
					var result = Components.UI.Macros.Macros.InputHandler.TryClearGestureAssignment(macroNameAction, ssurfaceMacroValue);
					if (result)
					{
						Components.UI.Macros.Macros.InputHandler.UpdateStates();
					}
				}
			}
		}
		private void OnSurfaceMacroChanged(object sender, ShortcutEventArgs e)
		{
		}

		
		private Dictionary<string, List<string>> GetGeminiLookupDictList (string RowType)
		{
			// Keyed by the name of each connected gemini surface, which callers use as the start
			// of the shortcut ("gemini" + "_bank_" + …). A surface with no list for this row type
			// in the current bank is left out.
			var dictGeminiBanks = new Dictionary<string, List<string>>();
			foreach (var surface in _connectedSurfaces)
			{

				if (surface.StartsWith(_gemini))
				{
					SurfaceBank bkKey = new SurfaceBank(_currentProduct, surface, RowType, CurrentBank + 1);
					List<string> strList = null;
					if (_lookupDictionary.TryGetValue(bkKey, out strList))
					{
						dictGeminiBanks[surface] = strList;
					}
				}
			}
			return dictGeminiBanks;
		}
		#endregion
	}
	
}
