/*
 * Mirrors the replay UI's model onto a video switcher process. It does this by sending XML
 * "switcher_update" messages on "switcher:command" and by reading the replies that arrive through
 * the server it registers. The constructor reads the input offsets from model constants, hooks
 * output, playback and DSK change events, and picks four simulated input rows: one reverse keyer
 * row and one bus row per output. Refresh sends the whole state at once, while the event handlers
 * and the fade, T-bar and DSK methods send partial updates. ProcessXml pushes fader feedback back
 * into the models. When a take or auto completes, it swaps the main and preview bus row numbers
 * that every builder reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;

using Components.UI.Config;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Controls;

using Framework.UI;
using Framework.UI.Video;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Also serves as the message handler for its own server, so incoming switcher replies reach
	/// ProcessXml on the communication thread, not the UI thread.
	/// </summary>
	public class SwitcherConfig : FrameWork.Communication3.CLR.CommunicationsServerInterface
	{
		/// <summary>
		/// Used as the per-output stride between playback preview inputs, and as the number of
		/// inputs whose colour picking CreateSettings links.
		/// </summary>
		public readonly static int MAX_HW_INPUTS = 8;
		/// <summary>
		/// None means no preview-to-program swap is pending. Take or Auto is set by
		/// PreviewOntoProgram and tells PushToProgramComplete which kind of swap finished.
		/// </summary>
		public enum BusSwapEnum { BusSwap_None, BusSwap_Take, BusSwap_Auto };
		private readonly int m_NumPhysicalInputs, m_NumSimulatedInputs;
		private readonly int m_PlaybackSwitcherInputOffset;
		/// <summary>
		/// Indexed by playback controller ID. It holds the first switcher input number of that
		/// playback's preview thumbnails.
		/// </summary>
		private readonly int[] m_PlaybackPreviewOffset;
		private readonly int m_BufferInputOffset;
		private readonly int m_DSKNDIInputOffset;

		private App m_App;
		private MainModel m_Model;
		private MainController m_MainController;
		private PreviewWindowHandler m_PreviewHandler;
		/// <summary>
		/// Created lazily per output. The action switches the output to playback once its project
		/// becomes active.
		/// </summary>
		private DeferredAction[] m_DeferredSwitch;
		/// <summary>
		/// Set when an output leaves live mode, and consumed when that output's playback project
		/// reports ProjectActive.
		/// </summary>
		private bool[] m_ActiveModeChanged;
		private OutputModel.Mode[] m_LastActiveMode;

		/// <summary>
		/// Output 0 is the preview output, named "A", and output 1 is the main output, named "B".
		/// Every per-output branch in this class treats only these two numbers specially.
		/// </summary>
		private static readonly int m_main_output_num = 1;
		private static readonly int m_preview_output_num = 0;
		private const string m_preview_output_name = "A", m_main_output_name = "B", m_DSK_NDI_input_name = "Net";

		/// <summary>
		/// These are simulated input numbers of the bus rows that carry each output's DSK overlay.
		/// They trade places when ProcessXml sees a completed swap.
		/// </summary>
		private int m_src_main_bus, m_src_preview_bus;
		/// <summary>
		/// These are simulated input numbers of the rows fed by each output's camera or playback.
		/// After a completed swap they are recomputed as the matching bus number minus 2.
		/// </summary>
		private int m_src_reverse_keyer_main, m_src_reverse_keyer_preview;
		/// <summary>
		/// Indexed by output number. True means the DSK is shown through the row's own reverse
		/// keyer effect instead of the overlay.
		/// </summary>
		private bool[ ] m_reverse_key_on;
		/// <summary>
		/// Stays empty unless the Reverse Keyer LiveSet file exists when CreateSettings runs.
		/// </summary>
		private string m_reverse_liveset_path = string.Empty;

		private readonly bool m_thumb_previews_feature;
		/// <summary>
		/// Indexed by playback ID. True while that playback plays a multi-camera clip, which makes
		/// its thumbnail preview name depend on the requested angle.
		/// </summary>
		private bool[] m_multi_clip_thumbs;

		/// <summary>
		/// -1 means no duplication. Any other value makes Refresh route that output's bus to both
		/// main and preview, and forces the fade-to-black position to 0.
		/// </summary>
		private int m_duplicating_output_num = -1;

		private string m_primaryFXPath = "";

		/// <summary>
		/// Maps a bus row number to the DSK model on that output, so that ProcessXml can route DSK
		/// T-bar feedback by simulated input number.
		/// </summary>
		Dictionary<int, DSKModel> m_DSKOnME = new Dictionary<int, DSKModel>();

		/// <summary>
		/// Starts true so that the first Refresh sends. Refresh clears it after sending, and
		/// DuplicateOutputOnAll and a "refresh" message set it again.
		/// </summary>
		private bool m_NeedsRefresh = true;

		private BusSwapEnum m_swapping_busses;

		/// <summary>
		/// The first "refresh" from the switcher only sets this flag. Any later "refresh" means the
		/// switcher restarted while running.
		/// </summary>
		private bool m_b_switcher_initialized = false;

		public SwitcherConfig(MainController parent, MainModel theModel)
		{
			// The feature is on only when the setting string is exactly "true".
			m_thumb_previews_feature = FrameWork.Versions.CLR.Access.Setting("/features/record_thumbnails") == "true";
			m_App = Application.Current as App;
			m_MainController = parent;
			m_Model = theModel;

			int phyInputs = MAX_HW_INPUTS;
			int numOutputs = m_Model.NumOutputs;

			// Both counts only size the settings lists that CreateSettings pads.
			m_NumPhysicalInputs = theModel.Constants.GetConstantIntValue("#PHY_COUNT");
			m_NumSimulatedInputs = theModel.Constants.GetConstantIntValue("#SIM_COUNT");

			m_PlaybackPreviewOffset = new int[numOutputs];
			m_DeferredSwitch = new DeferredAction[numOutputs];
			m_ActiveModeChanged = new bool[numOutputs];
			m_LastActiveMode = new OutputModel.Mode[numOutputs];
			m_multi_clip_thumbs = new bool[numOutputs];
			m_reverse_key_on = new bool[numOutputs];

			m_PlaybackSwitcherInputOffset = theModel.Constants.GetConstantIntValue("#PHY_DDR1A");
			int playbackPreviewOffset = theModel.Constants.GetConstantIntValue("#PHY_DDRA_PVW1");

			for (int i = 0; i < numOutputs; i++)
			{
				// Each output's playback thumbnails start one block of MAX_HW_INPUTS further on.
				// For example, a base of 20 gives 20 for output 0 and 28 for output 1.
				m_PlaybackPreviewOffset[i] = playbackPreviewOffset + (phyInputs * i);

				// These subscriptions drive the incremental switching: output mode and camera
				// changes, and playback project and thumbnail angle changes.
				theModel.Output(i).PropertyChanged += OnOutputModelPropertyChanged;
				m_MainController.Playa(i).PropertyChanged += OnPlaybackControllerPropertyChanged;
				m_DeferredSwitch[i] = null;
				m_ActiveModeChanged[i] = false;
				// Seeded from the current mode so that the first ActiveMode change can tell
				// whether the output is leaving live mode.
				m_LastActiveMode[i] = theModel.Output(i).ActiveMode;
				m_multi_clip_thumbs[i] = false;
				m_reverse_key_on[i] = false;
			}

			m_DSKNDIInputOffset = theModel.Constants.GetConstantIntValue("#PHY_DSK01");
			m_BufferInputOffset = theModel.Constants.GetConstantIntValue("#PHY_BFR01");

			PrimaryFXPath = "";

			// The rows must be read before the server exists, because ProcessXml compares incoming
			// input numbers with them.
			InitilizeSwitcherRows();
			// Runs last, after every field that ProcessXml reads has been set.
			CreateServer();
		}

		/// <summary>
		/// Grows each settings list with default items until it holds the constant-defined count.
		/// Lists that are already long enough are left as they are.
		/// </summary>
		public void CreateSettings()
		{
			while (m_Model.SwitcherInputSettings.PhysicalInputs.Count < m_NumPhysicalInputs)
				m_Model.SwitcherInputSettings.AddDefaultItemToList("PhysicalInputs");
			while (m_Model.SwitcherInputSettings.SimulatedInputs.Count < m_NumSimulatedInputs)
				m_Model.SwitcherInputSettings.AddDefaultItemToList("SimulatedInputs");

			while (m_Model.SwitcherPlaybackSettings.PhysicalInputs.Count < m_NumPhysicalInputs)
				m_Model.SwitcherPlaybackSettings.AddDefaultItemToList("PhysicalInputs");

			while (m_Model.AutoColorSettings.InputTypes.Count < m_NumPhysicalInputs)
				m_Model.AutoColorSettings.AddDefaultItemToList("InputTypes");

			if(null != m_Model.SwitcherInputPriority)
			{
				// The padding is repeated inside the change block until ChangedAndSync accepts it,
				// so a concurrent change to the priority list is padded again.
				using (RootViewModel.ChangeBlock block = new RootViewModel.ChangeBlock(m_Model.SwitcherInputPriority))
				{
					do
					{
						while (m_Model.SwitcherInputPriority.Inputs.Count < m_NumPhysicalInputs)
						{
							m_Model.SwitcherInputPriority.AddDefaultItemToList("Inputs");
						}
					} while (!m_Model.SwitcherInputPriority.Owner.ChangedAndSync(block));
				}
			}

			// Needs at least MAX_HW_INPUTS entries in both PhysicalInputs and
			// AutoColorSettings.InputConfigs. It links each pair's IsColorPicking in both
			// directions.
			for (int i = 0; i < MAX_HW_INPUTS; i++)
			{
				// A C# for-loop variable is shared by every lambda, so each handler needs its own
				// copy to keep its input number.
				int index = i;
				m_Model.SwitcherInputSettings.PhysicalInputs[index].Procamp.IsColorPickingChanged +=
					(s, e) => m_Model.AutoColorSettings.InputConfigs[index].IsColorPicking = m_Model.SwitcherInputSettings.PhysicalInputs[index].Procamp.IsColorPicking;

				m_Model.AutoColorSettings.InputConfigs[index].IsColorPickingChanged +=
					(s, e) => m_Model.SwitcherInputSettings.PhysicalInputs[index].Procamp.IsColorPicking = m_Model.AutoColorSettings.InputConfigs[index].IsColorPicking;
			}

			// The LiveSet path is resolved before the mattes are hooked, because a reverse-key
			// toggle sends that path as the row effect.
			LoadReverseKeyerLiveset();
			SetupLiveMatteForOutputs();
		}

		public bool ThumbsPreviewFeature { get { return m_thumb_previews_feature; } }
		public int MainOutputNum { get { return m_main_output_num; } }
		public int PreviewOutputNum { get { return m_preview_output_num; } }

		/// <summary>
		/// Null is stored as an empty string. A switcher_update carrying only the effect is sent
		/// only when the value actually changes.
		/// </summary>
		public string PrimaryFXPath
		{
			get { return m_primaryFXPath; }
			set
			{
				string new_value = value == null ? "" : value;

				if (new_value == m_primaryFXPath) return;

				m_primaryFXPath = new_value;

				XElement xml = new XElement("switcher_update",
					new XAttribute("effect", m_primaryFXPath));
				SendXml(xml);
			}
		}

		public BusSwapEnum SwappingBuses { get { return m_swapping_busses; } }

		/// <summary>
		/// Each output shares the Matte of its reverse keyer row's simulated input settings. The
		/// main output uses the main row and every other output uses the preview row. Toggling the
		/// matte's UI enable then drives OnReverseKeyEnabledChanged.
		/// </summary>
		private void SetupLiveMatteForOutputs()
		{
			for (int i = 0; i < m_Model.NumOutputs; ++i)
			{
				int inputNumber = i == m_main_output_num ? m_src_reverse_keyer_main : m_src_reverse_keyer_preview;
				m_reverse_key_on[i] = m_Model.SwitcherInputSettings.SimulatedInputs[inputNumber].Matte.IsUiEnabled;
				m_Model.Output(i).LiveMatte = m_Model.SwitcherInputSettings.SimulatedInputs[inputNumber].Matte;
				// Shortcut prefixes are one-based, so output 0 gets "output1" and output 1 gets
				// "output2".
				m_Model.Output(i).LiveMatte.ShortcutsPrefix = string.Format("output{0}", i + 1);
				m_Model.Output(i).LiveMatte.IsUiEnabledChanged += OnReverseKeyEnabledChanged;
			}
		}

		private void LoadReverseKeyerLiveset()
		{
			string path = System.IO.Path.Combine(DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.eLiveSets), "Reverse Keyer.LiveSet");

			if (System.IO.File.Exists(path))
				m_reverse_liveset_path = path;
		}

		/// <summary>
		/// Exchanges the reverse-key flags of two outputs. A call with either index out of range is
		/// ignored.
		/// </summary>
		public void SwapReverseKey(int outputA, int outputB)
		{
			if (outputA >= 0 && outputA < m_reverse_key_on.Length && outputB >= 0 && outputB < m_reverse_key_on.Length)
			{
				bool temp = m_reverse_key_on[outputA];
				m_reverse_key_on[outputA] = m_reverse_key_on[outputB];
				m_reverse_key_on[outputB] = temp;
			}
		}

		/// <summary>
		/// Maps "A" to "preview" and "B" to "output". A non-negative integer maps to its plain
		/// form, so "07" becomes "7". Anything else returns null.
		/// </summary>
		public string GetSwitcherPreviewName(string previewName)
		{
			if (previewName == "A")
			{
				return "preview";
			}
			else if (previewName == "B")
			{
				return "output";
			}

			int number;
			if (!int.TryParse(previewName, out number) || number < 0)
			{
				return null;
			}

			return number.ToString();
		}

		/// <summary>
		/// The array is indexed by the playback controller's ID, not by outputNum. For example,
		/// with an offset of 28 and a previewName of "2", a multi-clip playback gives "30".
		/// Otherwise the result is "28" for any valid number.
		/// </summary>
		public string GetPlaybackPreviewName(string previewName, int outputNum)
		{
			int number;
			if (!int.TryParse(previewName, out number) || number < 0)
			{
				return null;
			}

			int selected_playback = m_MainController.Playa(outputNum).ID;

			return (m_multi_clip_thumbs[selected_playback]
				? (m_PlaybackPreviewOffset[selected_playback] + number)
				: m_PlaybackPreviewOffset[selected_playback]).ToString();
		}

		/// <summary>
		/// For example, "A" gives "out0", "B" gives "out1", "3" gives "in3", and text that is not a
		/// number gives null.
		/// </summary>
		public string GetSwitcherVUMarkerName(string previewName)
		{
			// handle output previews, since the VU meters name them with 'out' prefix.
			int out_num = GetSwitcherOutputNum(previewName);
			if (0 <= out_num) return string.Format("out{0}", out_num);

			// other previews are named with the 'in' prefix
			string input_name = GetSwitcherPreviewName(previewName);
			return null == input_name ? null : "in" + input_name;
		}

		/// <summary>
		/// A frame buffer number becomes a switcher input number by adding the buffer offset, so
		/// buffer 2 with an offset of 40 gives "40" plus 2, that is "42".
		/// </summary>
		public string GetBufferPreviewName(string previewName)
		{
			int number;
			if (!int.TryParse(previewName, out number) || number < 0)
			{
				return null;
			}

			return (m_BufferInputOffset + number).ToString();
		}

		/// <summary>
		/// Parses previewName as an output number and names the source of that output's DSK. The
		/// result is an empty string when there is no DSK or the source type is unlisted, and null
		/// when an inner name lookup fails.
		/// </summary>
		public string GetDSKsPreviewName(string previewName)
		{
			int number;
			if (!int.TryParse(previewName, out number) || number < 0)
			{
				return null;
			}

			string dsksPreviewName = string.Empty;
			// DSK status -> rough solution 
			DSKModel dskModel = m_Model.GetOverlays().GetDSKOnOutput(number);
			if (dskModel != null)
			{
				switch (dskModel.Source.Type)
				{
					case DSKSource.TypeEnum.LiveCamera:
						dsksPreviewName = GetSwitcherPreviewName(dskModel.Source.InstanceNum.ToString());
						break;

					case DSKSource.TypeEnum.LowRezPlayback:
						dsksPreviewName = GetPlaybackPreviewName(dskModel.Source.InstanceNum.ToString(), number);
						break;

					case DSKSource.TypeEnum.FrameBuffer:
						dsksPreviewName = GetBufferPreviewName(dskModel.Source.InstanceNum.ToString());
						break;

					case DSKSource.TypeEnum.NetInputs:
						// Net inputs are offset by the DSK's own InstanceNum, not by its Source's.
						dsksPreviewName = (m_DSKNDIInputOffset + dskModel.InstanceNum).ToString();
						break;

					case DSKSource.TypeEnum.Output:
						// An Output-type DSK shows the other output: output 0 names the main
						// output ("output"), and any other output names the preview ("preview").
						dsksPreviewName = number == m_preview_output_num
							? GetSwitcherPreviewName(m_main_output_name)
							: GetSwitcherPreviewName(m_preview_output_name);
						break;

					case DSKSource.TypeEnum.Black:
						dsksPreviewName = "black";
						break;
				}
			}
			return dsksPreviewName;
		}

		/// <summary>
		/// Uses the same mapping as the string overload but takes the output number directly.
		/// GetSimulatedInputXmlForOutput and SendOverlayXml use it for source_b.
		/// </summary>
		public string GetDSKsPreviewName(int outputNum)
		{
			if (outputNum < 0) { return null; }

			// DSK status -> rough solution 
			string dsksPreviewName = string.Empty;
			DSKModel dskModel = m_Model.GetOverlays().GetDSKOnOutput(outputNum);
			if (dskModel != null)
			{
				switch (dskModel.Source.Type)
				{
					case DSKSource.TypeEnum.LiveCamera:
						dsksPreviewName = GetSwitcherPreviewName(dskModel.Source.InstanceNum.ToString());
						break;

					case DSKSource.TypeEnum.LowRezPlayback:
						dsksPreviewName = GetPlaybackPreviewName(dskModel.Source.InstanceNum.ToString(), outputNum);
						break;

					case DSKSource.TypeEnum.FrameBuffer:
						dsksPreviewName = GetBufferPreviewName(dskModel.Source.InstanceNum.ToString());
						break;

					case DSKSource.TypeEnum.NetInputs:
						dsksPreviewName = (m_DSKNDIInputOffset + dskModel.InstanceNum).ToString();
						break;

					case DSKSource.TypeEnum.Output:
						dsksPreviewName = outputNum == m_preview_output_num
							? GetSwitcherPreviewName(m_main_output_name)
							: GetSwitcherPreviewName(m_preview_output_name);
						break;

					case DSKSource.TypeEnum.Black:
						dsksPreviewName = "black";
						break;
				}
			}
			return dsksPreviewName;
		}

		/// <summary>
		/// Returns -1 for any name other than "A" or "B". GetSwitcherVUMarkerName relies on this to
		/// tell output previews from input previews.
		/// </summary>
		public int GetSwitcherOutputNum(string previewName)
		{
			if (previewName == "A")
			{
				return m_preview_output_num;
			}
			else if (previewName == "B")
			{
				return m_main_output_num;
			}

			return -1;
		}

		public void SetPreviewHandler(PreviewWindowHandler previewWindowHandler)
		{
			m_PreviewHandler = previewWindowHandler;
		}

		/// <summary>
		/// Forces a full resend, because duplication changes the bus routing and the fade-to-black
		/// position that Refresh builds.
		/// </summary>
		public void DuplicateOutputOnAll(int outputNum)
		{
			m_duplicating_output_num = outputNum;
			m_NeedsRefresh = true;
			Refresh();
		}

		/// <summary>
		/// Rows ME_1 and ME_2 are the reverse keyer rows for preview and main, and ME_3 and ME_4
		/// are the bus rows. Only the DSKs on outputs 0 and 1 are hooked and mapped.
		/// </summary>
		private void InitilizeSwitcherRows()
		{
			m_src_reverse_keyer_preview = m_Model.Constants.GetConstantIntValue("#SIM_ME_1");
			m_src_reverse_keyer_main = m_Model.Constants.GetConstantIntValue("#SIM_ME_2");

			m_src_preview_bus = m_Model.Constants.GetConstantIntValue("#SIM_ME_3");
			m_src_main_bus = m_Model.Constants.GetConstantIntValue("#SIM_ME_4");

			Overlays overlays = m_Model.GetOverlays();
			if (overlays != null)
			{
				DSKModel dskModelPreview = overlays.GetDSKOnOutput(m_preview_output_num);
				if (dskModelPreview != null)
				{
					dskModelPreview.PropertyChanged += OnDSKModelPropertyChanged;
					m_DSKOnME[m_src_preview_bus] = dskModelPreview;
				}

				DSKModel dskModelMain = overlays.GetDSKOnOutput(m_main_output_num);
				if (dskModelMain != null)
				{
					dskModelMain.PropertyChanged += OnDSKModelPropertyChanged;
					m_DSKOnME[m_src_main_bus] = dskModelMain;
				}
			}
		}

		/// <summary>
		/// Sends the complete switcher state in one message: simulated inputs, clean outputs, bus
		/// routing, primary effect and the fade-to-black overlay. It does nothing unless
		/// m_NeedsRefresh is set.
		/// </summary>
		public void Refresh()
		{
			if (!m_NeedsRefresh)
				return;

			XElement inputObjects = new XElement("inputs");
			// Simulated inputs 0 and 1 each pair two consecutive playback inputs, offset and
			// offset+1, then offset+2 and offset+3.
			inputObjects.Add(new XElement("simulated_input",
				new XAttribute("simulated_input_number", 0),
				new XAttribute("default_effect", "fade"),
				new XElement("source_a", new XAttribute("source", m_PlaybackSwitcherInputOffset)),
				new XElement("source_b", new XAttribute("source", m_PlaybackSwitcherInputOffset + 1))));

			inputObjects.Add(new XElement("simulated_input",
				new XAttribute("simulated_input_number", 1),
				new XAttribute("default_effect", "fade"),
				new XElement("source_a", new XAttribute("source", m_PlaybackSwitcherInputOffset + 2)),
				new XElement("source_b", new XAttribute("source", m_PlaybackSwitcherInputOffset + 3))));

			// A live output is named by its bare camera number and a playback output by "v" plus
			// the playback ID. For example, camera 3 gives "3" and playback 0 gives "v0".
			int main = 0;
			bool mainIsLive = false;
			if (m_App.Model.Output(m_main_output_num).ActiveMode == OutputModel.Mode.eLive)
			{
				main = m_App.Model.Output(m_main_output_num).LiveCamera;
				mainIsLive = true;
			}
			else
			{
				main = m_MainController.Playa(m_main_output_num).ID;
			}

			int preview = 0;
			bool previewIsLive = false;
			if (m_App.Model.Output(m_preview_output_num).ActiveMode == OutputModel.Mode.eLive)
			{
				preview = m_App.Model.Output(m_preview_output_num).LiveCamera;
				previewIsLive = true;
			}
			else
			{
				preview = m_MainController.Playa(m_preview_output_num).ID;
			}

			string outputMainSource = (mainIsLive ? string.Empty : "v");
			string outputPreviewSource = (previewIsLive ? string.Empty : "v");

			outputMainSource += main;
			outputPreviewSource += preview;

			// Each reverse keyer row takes its output's current camera or playback as source_a.
			inputObjects.Add(new XElement("simulated_input",
				new XAttribute("simulated_input_number", m_src_reverse_keyer_preview),
				new XAttribute("default_effect", "fade"),
				new XElement("source_a", new XAttribute("source", outputPreviewSource))));

			inputObjects.Add(new XElement("simulated_input",
				new XAttribute("simulated_input_number", m_src_reverse_keyer_main),
				new XAttribute("default_effect", "fade"),
				new XElement("source_a", new XAttribute("source", outputMainSource))));

			// The bus rows are built on top of the reverse keyer rows, with a refresh so their
			// T-bars are positioned from the current fader states.
			inputObjects.Add(GetSimulatedInputXmlForOutput(new XElement("simulated_input", new XAttribute("simulated_input_number", m_src_preview_bus)), m_preview_output_num, true));
			inputObjects.Add(GetSimulatedInputXmlForOutput(new XElement("simulated_input", new XAttribute("simulated_input_number", m_src_main_bus)), m_main_output_num, true));

			XElement outputObjects = new XElement("outputs");
			AddCleanOutputXml(outputObjects, m_preview_output_num, outputPreviewSource);
			AddCleanOutputXml(outputObjects, m_main_output_num, outputMainSource);

			string main_source = "v" + m_src_main_bus;
			string preview_source = "v" + m_src_preview_bus;
			// For example, with a main bus of 14 and a preview bus of 13, duplicating output 0
			// sends "v13" for both sources, and duplicating output 1 sends "v14" for both.
			XElement xml = new XElement("switcher_update",
				new XAttribute("main_source", (m_preview_output_num == m_duplicating_output_num) ? preview_source : main_source),
				new XAttribute("preview_source", (m_main_output_num == m_duplicating_output_num) ? main_source : preview_source),
				new XAttribute("effect", PrimaryFXPath),
				GetXmlForFadeToBlackTbar().Element("switcher_overlays"),
				inputObjects,
				outputObjects);

			SendXml(xml);

			if (m_PreviewHandler != null)
			{
				m_PreviewHandler.UpdatePreviews(refreshSourcePreviews: true, refreshOutputPreviews: true);
			}

			// Cleared only after the message is built and sent, so an exception while building
			// leaves the refresh pending.
			m_NeedsRefresh = false;
		}

		/// <summary>
		/// Clean outputs are numbered after the regular ones. With two outputs, output 0 becomes
		/// output_number 2 and output 1 becomes output_number 3.
		/// </summary>
		private void AddCleanOutputXml(XElement xml, int outputNum, string inputSource)
		{
			int numOutputs = m_Model.NumOutputs;

			xml.Add(new XElement("output",
				new XAttribute("output_number", outputNum + numOutputs),
				new XAttribute("source", inputSource)));
		}

		/// <summary>
		/// Fills a bus row with source_a from the output's reverse keyer row, and source_b as the
		/// DSK source with its position. The overlay is then appended. A DSK must exist on the
		/// output, because it is dereferenced without a check. Negative outputNum or null xml
		/// returns null.
		/// </summary>
		private XElement GetSimulatedInputXmlForOutput(XElement xml, int outputNum, bool refresh = false)
		{
			if (outputNum < 0 || xml == null) { return null; }

			bool revkey = m_reverse_key_on[outputNum];

			// Output 0 uses the preview reverse keyer row and every other output uses the main
			// one.
			string reverseKeyerSource = outputNum == 0
				? string.Format("v{0}", m_src_reverse_keyer_preview)
				: string.Format("v{0}", m_src_reverse_keyer_main);

			string outputPreview = GetDSKsPreviewName(outputNum);

			DSKModel dsk = m_Model.GetOverlays().GetDSKOnOutput(outputNum);

			// With the reverse key on, the row itself keys through the LiveSet effect. Otherwise
			// it uses a plain fade.
			if (revkey)
			{
				xml.Add(new XAttribute("effect", m_reverse_liveset_path));
			}
			else
			{
				xml.Add(new XAttribute("default_effect", "fade"));
			}
			xml.Add(
				new XElement("source_a", new XAttribute("source", reverseKeyerSource)),
				new XElement("source_b",
					new XAttribute("source", outputPreview),
					GetReverseKeyerPositionXml(outputNum)));

			xml = GetOverlayXml(xml, outputNum, refresh);

			XElement tbarXml = new XElement("tbar");
			xml.Add(tbarXml);
			if (refresh)
			{
				// The row T-bar is at 1.0 only when the reverse key is on and the DSK is on or
				// fading on. GetOverlayXml sets the overlay T-bar to 0.0 whenever the reverse key
				// is on, so at most one of the two shows the key.
				tbarXml.SetAttributeValue("position", m_reverse_key_on[outputNum] && (dsk.Fader.State == FaderState.On || dsk.Fader.State == FaderState.FadingOn) ? 1.0 : 0.0);
			}

			return xml;
		}

		/// <summary>
		/// Disabled positioning gives identity scale 1 and offset 0. Disabled crop gives zero crop
		/// on every edge.
		/// </summary>
		private XElement GetReverseKeyerPositionXml(int outputNum)
		{
			DSKModel dsk = m_Model.GetOverlays().GetDSKOnOutput(outputNum);
			return new XElement("position",
				new XAttribute("scale_x", (dsk.EnablePositioning ? dsk.ScaleX : 1.0)),
				new XAttribute("scale_y", (dsk.EnablePositioning ? dsk.ScaleY : 1.0)),
				new XAttribute("offset_x", (dsk.EnablePositioning ? dsk.OffsetX : 0.0)),
				new XAttribute("offset_y", (dsk.EnablePositioning ? dsk.OffsetY : 0.0)),
				new XAttribute("crop_left", (dsk.EnableCrop ? dsk.CropLeft : 0.0)),
				new XAttribute("crop_right", (dsk.EnableCrop ? dsk.CropRight : 0.0)),
				new XAttribute("crop_top", (dsk.EnableCrop ? dsk.CropTop : 0.0)),
				new XAttribute("crop_bottom", (dsk.EnableCrop ? dsk.CropBottom : 0.0)));
		}

		/// <summary>
		/// Appends one overlay at z-order 0 carrying the DSK's effect, source, position and T-bar,
		/// then returns the same element. The T-bar gets a position only on refresh, and otherwise
		/// leaves the current position alone.
		/// </summary>
		private XElement GetOverlayXml(XElement xml, int outputNum, bool isRefresh)
		{
			DSKModel dsk = m_Model.GetOverlays().GetDSKOnOutput(outputNum);

			XElement positionXml = new XElement("position",
				new XAttribute("scale_x", (dsk.EnablePositioning ? dsk.ScaleX : 1.0)),
				new XAttribute("scale_y", (dsk.EnablePositioning ? dsk.ScaleY : 1.0)),
				new XAttribute("offset_x", (dsk.EnablePositioning ? dsk.OffsetX : 0.0)),
				new XAttribute("offset_y", (dsk.EnablePositioning ? dsk.OffsetY : 0.0)),
				new XAttribute("crop_left", (dsk.EnableCrop ? dsk.CropLeft : 0.0)),
				new XAttribute("crop_right", (dsk.EnableCrop ? dsk.CropRight : 0.0)),
				new XAttribute("crop_top", (dsk.EnableCrop ? dsk.CropTop : 0.0)),
				new XAttribute("crop_bottom", (dsk.EnableCrop ? dsk.CropBottom : 0.0)));

			XElement tbarXml = new XElement("tbar");
			if (isRefresh)
				tbarXml.SetAttributeValue("position", m_reverse_key_on[outputNum] ? 0.0 : (dsk.Fader.State == FaderState.On || dsk.Fader.State == FaderState.FadingOn) ? 1.0 : 0.0);

			string outputSource = null;
			switch (dsk.Source.Type)
			{
				case DSKSource.TypeEnum.LiveCamera:
					outputSource = GetSwitcherPreviewName(dsk.Source.InstanceNum.ToString());
					break;

				case DSKSource.TypeEnum.LowRezPlayback:
					// A playback DSK shows that playback's thumbnail angle, offset by the preview
					// base for its ID.
					PlaybackController playa = m_MainController.Playa(outputNum);
					{
						int thumb_angle = playa.OutputThumbAngle;
						if (-1 < thumb_angle)
						{
							outputSource = (m_PlaybackPreviewOffset[playa.ID] + thumb_angle).ToString();
						}

						OutputModel.Mode mode = m_Model.Output(outputNum).ActiveMode;
						// With no thumbnail angle, or with the output in any mode other than clips
						// or delayed, the overlay is hidden by collapsing its scale to zero
						// instead of being removed.
						if (null == outputSource || (mode != OutputModel.Mode.eClips && mode != OutputModel.Mode.eDelayed))
						{
							positionXml.SetAttributeValue("scale_x", 0.0);
							positionXml.SetAttributeValue("scale_y", 0.0);
						}
					}
					break;

				case DSKSource.TypeEnum.Output:
					// An Output-type overlay on the main output shows the preview bus, and the
					// reverse on the preview output. Any other output gets no source.
					outputSource = outputNum == m_main_output_num
						? string.Format("v{0}", m_src_preview_bus)
						: outputNum == m_preview_output_num
							? string.Format("v{0}", m_src_main_bus)
							: null;
					break;

				case DSKSource.TypeEnum.NetInputs:
					outputSource = (m_DSKNDIInputOffset + dsk.InstanceNum).ToString();
					break;

				case DSKSource.TypeEnum.FrameBuffer:
					outputSource = GetBufferPreviewName(dsk.Source.InstanceNum.ToString());
					break;

				case DSKSource.TypeEnum.Black:
					outputSource = "black";
					break;

				default:
					break;
			}

			XElement overlay = new XElement("overlay",
				new XAttribute("z_order_position", 0),
				new XAttribute("effect", dsk.FXPath),
				new XAttribute("show_on_preview", "true"));

			// A null source, from an unlisted type or a failed lookup, omits the source attribute
			// entirely.
			if (outputSource != null)
			{
				overlay.Add(new XAttribute("source", outputSource));
			}

			overlay.Add(tbarXml);
			overlay.Add(positionXml);

			xml.Add(overlay);
			return xml;
		}

		/// <summary>
		/// Points the output's reverse keyer row and its clean output at a camera number. Outputs
		/// other than 0 and 1 are ignored.
		/// </summary>
		private void SetToLive(int outputNum, int inputNum)
		{
			int number;
			if (outputNum == m_main_output_num)
			{
				number = m_src_reverse_keyer_main;
			}
			else if (outputNum == m_preview_output_num)
			{
				number = m_src_reverse_keyer_preview;
			}
			else
			{
				return;
			}

			XElement inputObjects = new XElement("inputs");
			inputObjects.Add(new XElement("simulated_input",
				new XAttribute("simulated_input_number", number),
				new XElement("source_a", new XAttribute("source", inputNum))));

			XElement outputObjects = new XElement("outputs");
			AddCleanOutputXml(outputObjects, outputNum, inputNum.ToString());

			XElement xml = new XElement("switcher_update", inputObjects, outputObjects);

			SendXml(xml);
		}

		/// <summary>
		/// Same as SetToLive, but the source is "v" plus the playback ID of the output's
		/// controller.
		/// </summary>
		private void SetToPlayback(int outputNum)
		{
			int playbackId = m_MainController.Playa(outputNum).ID;

			int number;
			if (outputNum == m_main_output_num)
			{
				number = m_src_reverse_keyer_main;
			}
			else if (outputNum == m_preview_output_num)
			{
				number = m_src_reverse_keyer_preview;
			}
			else
			{
				return;
			}

			string inputNum = "v" + playbackId;

			XElement inputObjects = new XElement("inputs");
			inputObjects.Add(new XElement("simulated_input",
				new XAttribute("simulated_input_number", number),
				new XElement("source_a", new XAttribute("source", inputNum))));

			XElement outputObjects = new XElement("outputs");
			AddCleanOutputXml(outputObjects, outputNum, inputNum);

			XElement xml = new XElement("switcher_update", inputObjects, outputObjects);
			SendXml(xml);
		}

		/// <summary>
		/// Starts a take or an auto transition. A positive duration gives speed 1/duration, for
		/// example 2 seconds gives 0.5. A take, or a duration of zero or less, uses 100. The bus
		/// swap finishes only when ProcessXml sees the swapped sources.
		/// </summary>
		public void PreviewOntoProgram(bool bAuto)
		{
			double fadeSpeed = 100.0;
			if (bAuto && 0.0 < m_MainController.Model.AutoTransParams.Duration) { fadeSpeed = 1.0 / m_MainController.Model.AutoTransParams.Duration; }

			m_Model.AutoTransParams.Fader.UserSetSpeed = fadeSpeed;
			m_swapping_busses = bAuto ? BusSwapEnum.BusSwap_Auto : BusSwapEnum.BusSwap_Take;

			XElement xml = new XElement("switcher_update",
				new XElement("tbar", new XAttribute("speed", fadeSpeed), new XAttribute("reverse", m_Model.AutoTransParams.Reverse)));

			SendXml(xml);
		}

		/// <summary>
		/// Manual T-bar moves zero the speed so later feedback is treated as a position, not as a
		/// running fade.
		/// </summary>
		public void MainTbar(double pos)
		{
			m_MainController.Model.AutoTransParams.Fader.UserSetSpeed = 0.0;
			m_MainController.Model.AutoTransParams.Fader.UserSetPosn = pos;

			XElement xml = new XElement("switcher_update",
				new XElement("tbar", new XAttribute("position", pos)));

			SendXml(xml);
		}

		/// <summary>
		/// Toggles the DSK on the output's bus row. The speed is negated when the DSK is on or
		/// fading on, so a duration of 0.5 gives 2 when fading up and -2 when fading down.
		/// </summary>
		public void FadeOnDSK(int forOutput, bool bAuto)
		{
			int number;
			if (forOutput == m_main_output_num)
			{
				number = m_src_main_bus;
			}
			else if (forOutput == m_preview_output_num)
			{
				number = m_src_preview_bus;
			}
			else
			{
				return;
			}

			DSKModel dskModel = m_MainController.Model.GetOverlays().GetDSKOnOutput(forOutput);

			//If source DskModel is FrameBuffer, we must make sure its running before we enable the FX overlay
			if (dskModel.Source.Type == DSKSource.TypeEnum.FrameBuffer && dskModel.Fader.State != FaderState.On)
			{
				int fbIndex = dskModel.Source.InstanceNum + 1;
				FrameBufferModel fbModel = m_MainController.Model.GetFrameBuffers().GetCurrentFrameBuffer(fbIndex);

				if (fbModel != null) DSKBuffer(dskModel.Source.InstanceNum, fbModel.IsSingleShot);
			}

			double fadeSpeed = 100.0;
			if (bAuto && 0.0 < dskModel.Duration) fadeSpeed = 1.0 / dskModel.Duration;

			if (dskModel.Fader.State == FaderState.FadingOn || dskModel.Fader.State == FaderState.On) fadeSpeed = -fadeSpeed;

			dskModel.Fader.UserSetSpeed = fadeSpeed;

			XElement inputObjects = new XElement("inputs");
			XElement inputObject = new XElement("simulated_input",
				new XAttribute("simulated_input_number", number),
				(m_reverse_key_on[forOutput] ? new XAttribute("effect", m_reverse_liveset_path) : new XAttribute("default_effect", "fade")));
			// With the reverse key on, the fade drives the row's own T-bar. Otherwise it drives
			// the z-order 0 overlay T-bar.
			if (m_reverse_key_on[forOutput])
			{
				inputObject.Add(new XElement("tbar", new XAttribute("speed", fadeSpeed)));
			}
			else
			{
				inputObject.Add(new XElement("overlay",
					new XAttribute("z_order_position", 0),
					new XElement("tbar", new XAttribute("speed", fadeSpeed))));
			}
			inputObjects.Add(inputObject);

			XElement xml = new XElement("switcher_update", inputObjects);

			SendXml(xml);
		}

		/// <summary>
		/// The position always goes to the overlay T-bar of the output's bus row, whatever the
		/// reverse-key state.
		/// </summary>
		public void DSKTbar(int forOutput, double pos)
		{
			int number;
			if (forOutput == m_main_output_num)
			{
				number = m_src_main_bus;
			}
			else if (forOutput == m_preview_output_num)
			{
				number = m_src_preview_bus;
			}
			else
			{
				return;
			}

			DSKModel dskModel = m_MainController.Model.GetOverlays().GetDSKOnOutput(forOutput);

			dskModel.Fader.UserSetSpeed = 0.0;
			dskModel.Fader.UserSetPosn = pos;

			XElement xml = new XElement("switcher_update",
				new XElement("inputs",
					new XElement("simulated_input",
				new XAttribute("simulated_input_number", number),
						new XElement("overlay",
							new XAttribute("z_order_position", 0),
							new XElement("tbar", new XAttribute("position", pos))))));

			SendXml(xml);
		}

		/// <summary>
		/// Restarts a frame buffer from position 0. A single-shot buffer plays at speed 2 and a
		/// looping one at speed 1. The buffer's settings index is the buffer offset plus
		/// bufferNumber.
		/// </summary>
		public void DSKBuffer(int bufferNumber, bool isSingleShot)
		{
			float buffer_play_speed = isSingleShot ? 2.0f : 1.0f;
			int buffer_input_number = m_BufferInputOffset + bufferNumber;

			if (isSingleShot)
			{
				// so that it bumps the speed value refresh to the player
				m_Model.SwitcherPlaybackSettings.PhysicalInputs[buffer_input_number].Speed = 0;
			}
			m_Model.SwitcherPlaybackSettings.PhysicalInputs[buffer_input_number].Position = 0;
			m_Model.SwitcherPlaybackSettings.PhysicalInputs[buffer_input_number].Speed = buffer_play_speed;
		}

		/// <summary>
		/// Toggles fade to black with the same speed rule as PreviewOntoProgram. The sign is
		/// negated when the fader is on or fading on, so the same call fades in and out.
		/// </summary>
		public void FadeToBlack(bool bAuto)
		{
			double fadeSpeed = 100.0;
			if (bAuto && 0.0 < m_MainController.Model.AutoTransParams.Duration) fadeSpeed = 1.0 / m_MainController.Model.AutoTransParams.Duration;

			if (m_Model.FaderToBlack.State == FaderState.On || m_Model.FaderToBlack.State == FaderState.FadingOn) fadeSpeed = -fadeSpeed;

			m_Model.FaderToBlack.UserSetSpeed = fadeSpeed;

			XElement xml = new XElement("switcher_update",
				new XElement("switcher_overlays",
					new XElement("overlay", new XAttribute("source", "black"),
						new XElement("tbar", new XAttribute("speed", fadeSpeed)))));

			SendXml(xml);
		}

		public void SetFadeToBlackTbar(double position)
		{
			m_Model.FaderToBlack.UserSetSpeed = 0.0;
			m_Model.FaderToBlack.UserSetPosn = position;

			SendXml(GetXmlForFadeToBlackTbar());
		}

		/// <summary>
		/// Duplication forces position 0. While the fader has a non-zero user speed, the position
		/// snaps to 1.0 if on or fading on, and to 0.0 otherwise. If not, the last manual position
		/// is used. Refresh uses only the switcher_overlays child.
		/// </summary>
		public XElement GetXmlForFadeToBlackTbar()
		{
			double position = m_Model.FaderToBlack.UserSetPosn;

			if (m_duplicating_output_num != -1)
			{
				position = 0;
			}
			else if (m_Model.FaderToBlack.UserSetSpeed != 0.0)
			{
				position = (m_Model.FaderToBlack.State == FaderState.On || m_Model.FaderToBlack.State == FaderState.FadingOn) ? 1.0 : 0.0;
			}

			return new XElement("switcher_update",
				new XElement("switcher_overlays",
					new XElement("overlay", new XAttribute("source", "black"),
						new XElement("tbar", new XAttribute("position", position)))));
		}

		/// <summary>
		/// Finds the output by identity in the model's output list, and ignores senders that are
		/// not one of them.
		/// </summary>
		private void OnOutputModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OutputModel outputModel = sender as OutputModel;
			if (outputModel == null || e == null)
			{
				return;
			}

			int outputNum = -1;
			for (int i = 0; i < m_Model.NumOutputs; ++i)
			{
				if (m_Model.Output(i) == outputModel)
				{
					outputNum = i;
					break;
				}
			}

			if (outputNum == -1)
			{
				return;
			}

			if ("ActiveMode" == e.PropertyName)
			{
				// During an output swap nothing is sent, but the last mode is still recorded below
				// so the next change compares against it.
				if (!m_MainController.DoingOutputSwap)
				{
					// Leaving live mode only flags the output. The switch to playback waits until
					// its project reports ProjectActive.
					if (m_LastActiveMode[outputNum] == OutputModel.Mode.eLive && outputModel.ActiveMode != OutputModel.Mode.eLive)
					{
						m_ActiveModeChanged[outputNum] = true;
					}
					else if (outputModel.ActiveMode == OutputModel.Mode.eLive)
					{
						// Entering live mode cancels any pending switch to playback before
						// switching immediately, so a late deferred action cannot override the
						// camera.
						if (m_DeferredSwitch[outputNum] != null)
						{
							m_DeferredSwitch[outputNum].Cancel();
						}

						SetToLive(outputNum, outputModel.LiveCamera);
						m_ActiveModeChanged[outputNum] = false;
					}
				}

				m_LastActiveMode[outputNum] = outputModel.ActiveMode;
				return;
			}

			// A camera change is applied only while the output is live and no output swap is under
			// way.
			if ("LiveCamera" == e.PropertyName)
			{
				if (m_MainController.DoingOutputSwap)
				{
					return;
				}

				if (outputModel.ActiveMode != OutputModel.Mode.eLive)
				{
					return;
				}

				SetToLive(outputNum, outputModel.LiveCamera);
			}
		}

		/// <summary>
		/// Resolves the output from the controller itself. A flagged output gets its switch to
		/// playback once its project is active, and multi-clip thumbnail state is tracked by
		/// playback ID.
		/// </summary>
		private void OnPlaybackControllerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			PlaybackController playbackController = sender as PlaybackController;
			if (playbackController == null || e == null) { return; }

			int outputNum = playbackController.OutputNum;
			int playbackId = playbackController.ID;

			if (e.PropertyName == "ProjectActive")
			{
				if (playbackController.ProjectActive)
				{
					if (m_ActiveModeChanged[outputNum])
					{
						if (m_DeferredSwitch[outputNum] == null)
						{
							// One action is created per output and reused. Defer is called on
							// every activation, which presumably restarts the 50 ms wait.
							m_DeferredSwitch[outputNum] = DeferredAction.Create(() =>
							{
								SetToPlayback(outputNum);
							});
						}

						m_DeferredSwitch[outputNum].Defer(TimeSpan.FromMilliseconds(50));
						m_ActiveModeChanged[outputNum] = false;
					}

					if (m_thumb_previews_feature)
					{
						ItemPlayer item = playbackController.CurrentProject != null ? playbackController.CurrentProject.GetCurrentItem() : null;
						if (item != null)
						{
							ClipPlayer clipPlayer = item as ClipPlayer;

							if (clipPlayer != null)
							{
								// A clip counts as multi-clip when the project's current camera is
								// 0 or more. Previews are refreshed only when this state changes.
								bool now_playing_multi_clip = 0 <= playbackController.CurrentProject.CurrentCamera;
								if (now_playing_multi_clip != m_multi_clip_thumbs[playbackId])
								{
									m_multi_clip_thumbs[playbackId] = now_playing_multi_clip;
									if (m_PreviewHandler != null)
									{
										m_PreviewHandler.UpdatePreviews(refreshSourcePreviews: true, refreshOutputPreviews: true);
									}
								}
							}
						}
					}
				}
			}
			else if (e.PropertyName == "OutputThumbAngle")
			{
				SendOverlayXml(outputNum);
			}
		}

		/// <summary>
		/// Finds the output whose LiveMatte raised the event and moves the DSK between the overlay
		/// T-bar and the row's reverse keyer T-bar. For example, with the DSK on and the reverse
		/// key turned on, the row T-bar gets speed 100 and the overlay gets -100.
		/// </summary>
		private void OnReverseKeyEnabledChanged(object sender, System.EventArgs e)
		{
			Matte matte = sender as Matte;
			if (matte == null) { return; }

			int outputNum = -1;
			for (int i = 0; i < m_Model.OutputModels.Length; i++)
			{
				if (matte == m_Model.OutputModels[i].LiveMatte)
				{
					outputNum = i;
					break;
				}
			}

			m_reverse_key_on[outputNum] = matte.IsUiEnabled;
			DSKModel dskModel = m_Model.GetOverlays().GetDSKOnOutput(outputNum);
			// Output 0 maps to the preview bus row and every other output to the main bus row.
			int inputNum = outputNum == 0 ? m_src_preview_bus : m_src_main_bus;

			double fadeSpeed = 100.0;
			bool isOn = (dskModel.Fader.State == FaderState.On || dskModel.Fader.State == FaderState.FadingOn);
			XElement inputObjects = new XElement("inputs");
			XElement inputObject = new XElement("simulated_input",
				new XAttribute("simulated_input_number", inputNum),
				(m_reverse_key_on[outputNum] ? new XAttribute("effect", m_reverse_liveset_path) : new XAttribute("default_effect", "fade")));
			inputObject.Add(new XElement("tbar", new XAttribute("speed", (isOn && m_reverse_key_on[outputNum] ? fadeSpeed : -fadeSpeed))));
			inputObject.Add(new XElement("overlay",
				new XAttribute("z_order_position", 0),
				new XElement("tbar", new XAttribute("speed", (isOn && !m_reverse_key_on[outputNum] ? fadeSpeed : -fadeSpeed)))));
			inputObjects.Add(inputObject);

			XElement xml = new XElement("switcher_update", inputObjects);

			SendXml(xml);
		}

		/// <summary>
		/// Resends the DSK source, its position and the overlay for the output's bus row without a
		/// refresh, so the overlay T-bar carries no position and is not moved.
		/// </summary>
		private void SendOverlayXml(int forOutput)
		{
			int number;
			if (forOutput == m_main_output_num)
			{
				number = m_src_main_bus;
			}
			else if (forOutput == m_preview_output_num)
			{
				number = m_src_preview_bus;
			}
			else
			{
				return;
			}

			XElement inputObjects = new XElement("inputs");
			XElement inputObject = new XElement("simulated_input",
				new XAttribute("simulated_input_number", number),
				new XElement("source_b",
					new XAttribute("source", GetDSKsPreviewName(forOutput)),
					GetReverseKeyerPositionXml(forOutput)));
			XElement overlayXml = GetOverlayXml(inputObject, forOutput, false);
			if (overlayXml != null)
			{
				inputObjects.Add(overlayXml);
				XElement xml = new XElement("switcher_update", inputObjects);

				SendXml(xml);
			}
		}

		/// <summary>
		/// Resends only the clean outputs, with the same source naming as Refresh.
		/// </summary>
		public void RefreshCleanOutputs()
		{
			int main = 0;
			bool mainIsLive = false;
			if (m_App.Model.Output(m_main_output_num).ActiveMode == OutputModel.Mode.eLive)
			{
				main = m_App.Model.Output(m_main_output_num).LiveCamera;
				mainIsLive = true;
			}
			else
			{
				main = m_MainController.Playa(m_main_output_num).ID;
			}

			int preview = 0;
			bool previewIsLive = false;
			if (m_App.Model.Output(m_preview_output_num).ActiveMode == OutputModel.Mode.eLive)
			{
				preview = m_App.Model.Output(m_preview_output_num).LiveCamera;
				previewIsLive = true;
			}
			else
			{
				preview = m_MainController.Playa(m_preview_output_num).ID;
			}

			string outputMainSource = (mainIsLive ? string.Empty : "v");
			string outputPreviewSource = (previewIsLive ? string.Empty : "v");

			outputMainSource += main;
			outputPreviewSource += preview;

			XElement outputObjects = new XElement("outputs");
			AddCleanOutputXml(outputObjects, m_preview_output_num, outputPreviewSource);
			AddCleanOutputXml(outputObjects, m_main_output_num, outputMainSource);

			XElement xml = new XElement("switcher_update", outputObjects);
			SendXml(xml);
		}

		/// <summary>
		/// Resends the reverse keyer rows and both bus rows as Refresh builds them, without
		/// simulated inputs 0 and 1, the clean outputs, bus routing, effect or fade to black.
		/// </summary>
		public void RefreshReverseVirtualInputs()
		{
			int main = 0;
			bool mainIsLive = false;
			if (m_App.Model.Output(m_main_output_num).ActiveMode == OutputModel.Mode.eLive)
			{
				main = m_App.Model.Output(m_main_output_num).LiveCamera;
				mainIsLive = true;
			}
			else
			{
				main = m_MainController.Playa(m_main_output_num).ID;
			}

			int preview = 0;
			bool previewIsLive = false;
			if (m_App.Model.Output(m_preview_output_num).ActiveMode == OutputModel.Mode.eLive)
			{
				preview = m_App.Model.Output(m_preview_output_num).LiveCamera;
				previewIsLive = true;
			}
			else
			{
				preview = m_MainController.Playa(m_preview_output_num).ID;
			}

			string outputMainSource = (mainIsLive ? string.Empty : "v");
			string outputPreviewSource = (previewIsLive ? string.Empty : "v");

			outputMainSource += main;
			outputPreviewSource += preview;

			XElement inputObjects = new XElement("inputs");
			inputObjects.Add(new XElement("simulated_input",
				new XAttribute("simulated_input_number", m_src_reverse_keyer_preview),
				new XAttribute("default_effect", "fade"),
				new XElement("source_a", new XAttribute("source", outputPreviewSource))));

			inputObjects.Add(new XElement("simulated_input",
				new XAttribute("simulated_input_number", m_src_reverse_keyer_main),
				new XAttribute("default_effect", "fade"),
				new XElement("source_a", new XAttribute("source", outputMainSource))));

			inputObjects.Add(GetSimulatedInputXmlForOutput(new XElement("simulated_input", new XAttribute("simulated_input_number", m_src_preview_bus)), m_preview_output_num, true));
			inputObjects.Add(GetSimulatedInputXmlForOutput(new XElement("simulated_input", new XAttribute("simulated_input_number", m_src_main_bus)), m_main_output_num, true));

			XElement xml = new XElement("switcher_update", inputObjects);
			SendXml(xml);
		}

		/// <summary>
		/// Changes to DefaultLength, LengthMultiplier and TbarState send nothing. Any other change
		/// resends the overlay, and a Source change first updates the playback thumbnail.
		/// </summary>
		private void OnDSKModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			DSKModel dsk = sender as DSKModel;
			if (dsk == null) return;

			int outputNum = dsk.OutputIndex;
			if (e.PropertyName != "DefaultLength" && e.PropertyName != "LengthMultiplier" && e.PropertyName != "TbarState")
			{
				if (e.PropertyName == "Source") HandlePlaybackDSKSourceChange(dsk);
				SendOverlayXml(outputNum);
			}
		}

		/// <summary>
		/// A playback-sourced DSK sets the controller's thumbnail to its instance, and any other
		/// source clears it to -1. The project is updated immediately only in clips or delayed
		/// mode.
		/// </summary>
		private void HandlePlaybackDSKSourceChange(DSKModel dskModel)
		{
			int outputNum = dskModel.OutputIndex;
			PlaybackController playbackController = m_MainController.Playa(outputNum);

			if (dskModel.Source.Type == DSKSource.TypeEnum.LowRezPlayback)
			{
				playbackController.Environment.OutputThumbnail = dskModel.Source.InstanceNum;
			}
			else
			{
				playbackController.Environment.OutputThumbnail = -1;
			}

			if (m_Model.Output(outputNum).ActiveMode == OutputModel.Mode.eClips || m_Model.Output(outputNum).ActiveMode == OutputModel.Mode.eDelayed)
			{
				playbackController.UpdateProjectNow();
			}
		}

		/// <summary>
		/// Idempotent. It registers this object as the handler for replies addressed to
		/// "UI|switcher:response".
		/// </summary>
		private void CreateServer()
		{
			if (m_XmlServer != null) return;

			m_XmlServer = new FrameWork.Communication3.CLR.Server("UI|switcher:response", this);
		}

		/// <summary>
		/// Every update is serialized to text and sent as a new message. Replies arrive
		/// asynchronously through ProcessXml.
		/// </summary>
		private void SendXml(XElement xml)
		{
			var xmlMsg = new FrameWork.Communication3.CLR.Xml(xml.ToString());
			xmlMsg.Send("switcher:command");
		}

		private FrameWork.Communication3.CLR.Server m_XmlServer;

		/// <summary>
		/// Runs on the communication thread. The work that touches the UI is marshalled to the
		/// dispatcher: Invoke waits for the refresh, and BeginInvoke queues the bus swap.
		/// </summary>
		public override void ProcessXml(FrameWork.Communication3.CLR.Xml message)
		{
			XElement root = XElement.Parse(message.GetDataString());
			if (root.Name == "refresh")
			{
				if (m_b_switcher_initialized)
				{
					// crash interface if the switcher crashed in the middle.  the interface can't handle changing the black frame (when video passes), and would produce snow.
					new FrameWork.Communication3.CLR.Xml("<switcher_crash/>").Send("playback|displayed:frame");
				}
				else { m_b_switcher_initialized = true; }

				// Invoke blocks this thread until the full refresh has been sent from the UI
				// thread.
				m_App.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
				{
					m_NeedsRefresh = true;
					Refresh();
				});
			}
			else if (root.Name == "switcher_notification")
			{
				string type = (string)root.Attribute("type");
				if (type != null && type == "heat")
				{
					NotificationSystem.Instance.AddMessage("Warning. Your system is overheating, improve ventilation immediately.", PriorityLevel.HIGH);
				}
			}
			else if (root.Name == "switcher_response")
			{
				double position = m_Model.AutoTransParams.Fader.PosnFeedback;
				double speed = m_Model.AutoTransParams.Fader.SpeedFeedback;

				// take or auto
				XElement tbar = root.Element("tbar");
				if (tbar != null)
				{
					// A missing attribute keeps the fader's current feedback value instead of
					// resetting it.
					position = (double?)tbar.Attribute("position") ?? position;
					speed = (double?)tbar.Attribute("speed") ?? speed;

					m_Model.AutoTransParams.Fader.AsyncUpdate(position, speed);
				}

				string mainSource = (string)root.Attribute("main_source");
				string previewSource = (string)root.Attribute("preview_source");

				// Bus routing is read only when both sources are "v"-prefixed simulated inputs.
				// The rest must parse as an integer or int.Parse throws.
				if (!string.IsNullOrEmpty(mainSource) && !string.IsNullOrEmpty(previewSource) && mainSource.StartsWith("v") && previewSource.StartsWith("v"))
				{
					int main_source = int.Parse(mainSource.Substring(1));
					int preview_source = int.Parse(previewSource.Substring(1));
					// A pending swap completes only once the T-bar has returned to exactly 0.
					if (BusSwapEnum.BusSwap_None != m_swapping_busses && 0.0 == position)
					{
						m_App.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
						{
							// For example, with a main bus of 14 and a preview bus of 13, a reply
							// of main "v13" and preview "v14" gives main bus 13, preview bus 14,
							// and reverse keyer rows 11 and 12.
							if (preview_source == m_src_main_bus && main_source == m_src_preview_bus)
							{
								m_src_main_bus = main_source;
								m_src_preview_bus = preview_source;
								m_src_reverse_keyer_main = m_src_main_bus - 2;
								m_src_reverse_keyer_preview = m_src_preview_bus - 2;

								m_MainController.PushToProgramComplete(BusSwapEnum.BusSwap_Auto == m_swapping_busses);
								m_swapping_busses = BusSwapEnum.BusSwap_None;
							}
						});
					}
				}

				// DSKs
				XElement inputs = root.Element("inputs");
				if (inputs != null)
				{
					foreach (XElement input in inputs.Elements("simulated_input"))
					{
						int input_number = int.Parse((string)input.Attribute("simulated_input_number"));

						if (m_DSKOnME.ContainsKey(input_number))
						{
							XElement tbarElement = null;
							// Index 0 is the preview output and 1 the main output. It decides
							// whether the DSK's T-bar is read from the row itself (reverse key on)
							// or from its overlay.
							int key_index = input_number == m_src_preview_bus ? 0 : 1;
							if (m_reverse_key_on[key_index])
							{
								tbarElement = input.Element("tbar");
							}
							else
							{
								XElement overlayElement = input.Element("overlay");
								if (overlayElement != null)
								{
									tbarElement = overlayElement.Element("tbar");
								}
							}
							if (tbarElement != null)
							{
								// Missing DSK T-bar attributes are reported as 0, unlike the
								// transition and fade-to-black feedback, which keep their current
								// values.
								double position2 = (double?)tbarElement.Attribute("position") ?? 0.0;
								double speed2 = (double?)tbarElement.Attribute("speed") ?? 0.0;

								m_DSKOnME[input_number].Fader.AsyncUpdate(position2, speed2);
							}
						}
					}
				}

				// fade to black
				XElement overlays = root.Element("switcher_overlays");
				if (overlays != null)
				{
					XElement overlay = overlays.Element("overlay");
					if (overlay != null)
					{
						XElement tbarElement2 = overlay.Element("tbar");
						if (tbarElement2 != null)
						{
							// position = 0.0, speed = 0.0 means input wasn't active, which it isn't so so we should use current properties id tbar
							// not yet updated due to socket delays.. not ideal solution..
							double position3 = (double?)tbarElement2.Attribute("position") ?? m_Model.FaderToBlack.PosnFeedback;
							double speed3 = (double?)tbarElement2.Attribute("speed") ?? m_Model.FaderToBlack.SpeedFeedback;

							m_Model.FaderToBlack.AsyncUpdate(position3, speed3);
						}
					}
				}
			}
		}
	}
}
