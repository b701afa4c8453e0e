/*
 * Builds and maintains the window's external source controllers: it reads the video and audio
 * input counts from settings, pads the combine-video and input-priority configurations to match,
 * and creates one controller per input. Each controller's current selection is processed once, and
 * again on every SelectedSourceChanged event. Processing sets the source's combo format type,
 * marks black sources on their switcher column, enables the matching network-out entry, and copies
 * the video selection into the audio controller at the same index. Output audio selections become
 * tee mappings chosen by the controller's SaveName prefix. The rest exposes the counts and lists
 * through properties and handles popups, tabs, the network output configuration and the media pane
 * splitter.
 */
using Components.UI.AudioMixer;
using Components.UI.CG;
using Components.UI.Controls;
using Components.UI.Controls.Switcher.Adapters;
using Components.UI.DDR.Interfaces;
using Components.UI.DDREditor;
using Components.UI.Devices;
using Components.UI.Devices.Wirecast;
using Components.UI.Ext;
using Components.UI.FileBrowsers;
using Components.UI.IsoMonitors;
using Components.UI.Macros;
using Components.UI.Macros.Adapters;
using Components.UI.PTZ;
using Components.UI.PTZ.Controls;
using Components.UI.Publishing;
using Components.UI.RemoteStreaming;
using Components.UI.Services.Interfaces;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Events;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Interfaces.Services.Communication;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.Switcher.Adapters;
using Components.UI.Switcher.Interfaces;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Entities;
using Components.UI.WindowedControls;
using FrameWork.Communication.CLR;
using FrameWork.Communication4.CLR;
using FrameWork.Data;
using FrameWork.Display.CLR;
using FrameWork.Versions.Base.CLR;
using Framework.Publishing;
using Framework.UI;
using Framework.UI.Admin;
using Framework.UI.Admin.AdminProtocol;
using Framework.UI.CombineViews;
using Framework.UI.Converters;
using Framework.UI.Localization;
using Framework.UI.Monitors;
using Framework.UI.Network;
using Framework.UI.Video;
using Framework.UI.Video.Color;
using Framework.UI.Video.Controls;
using Framework.UI.Video.Network.Output;
using Framework.UI.Video.Network.Twoline;
using Framework.UI.Video.RemoteControl.Entities;
using Framework.UI.Video.Switcher.InputPriority;
using Framework.UI.Video.TallyLed;
using Framework.UI.Video.Tsl;
using Google.ProtocolBuffers.Collections;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Contexts;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Shell;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Modules.UI
{
    /// <summary>
    /// Interaction logic for TCHDLive.xaml
    /// </summary>
	public partial class TCHDLive : Window, I_PreviewHandler, ITitleEditOwner, IShortcutProvider, ITCHDLiveService, IExtApp, ControlsHelper.IHasSwitcherHwnd
	{
		/// <summary>
		/// 
		/// </summary>
		private void InitExternalSourceControllers()
		{
			// The two input lists are created together, and only when both are null; existing
			// lists are kept and the loops below add to them.
			if ((m_ExtInputVideoSourceControllerList == null) && (m_ExtInputAudioSourceControllerList == null))
			{
				m_ExtInputVideoSourceControllerList = new List<ExternalInputSourceController>();
				m_ExtInputAudioSourceControllerList = new List<ExternalInputSourceController>();
			}

			if (m_ExtOutputAudioSourceControllerList == null)
				m_ExtOutputAudioSourceControllerList = new List<ExternalOutputSourceController>();

			// An empty or missing setting leaves the current count as it is, but a non-numeric
			// value makes Int32.TryParse write 0 into the field, which then disables the loops
			// below.
			if (!String.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/external_inputs/num_video_inputs")))
				Int32.TryParse(FrameWork.Versions.CLR.Access.Setting("/external_inputs/num_video_inputs"), out m_num_video_inputs);
			if (!String.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/external_inputs/num_audio_inputs")))
				Int32.TryParse(FrameWork.Versions.CLR.Access.Setting("/external_inputs/num_audio_inputs"), out m_num_audio_inputs);
			if (!String.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/external_inputs/timecode_index")))
				Int32.TryParse(FrameWork.Versions.CLR.Access.Setting("/external_inputs/timecode_index"), out m_timecode_index);

			if (m_combineVideoConfiguration == null)
			{
				m_combineVideoConfiguration = new Framework.UI.Video.CombineVideo.Configuration("CombineVideo.configuration");
			}

			// The combine-video configuration holds two entries per video input, so 4 video inputs
			// need 8 entries.
			int expected_combine_video_count = m_num_video_inputs * 2;
			ExternalInputSourceController video_ext_aud_source_ctrl = null;

			if (m_combineVideoConfiguration.Inputs.Count < expected_combine_video_count)
			{
				// Default items are appended until the count is reached, and the fill is repeated
				// for as long as ChangedAndSync reports false, so a failed sync does not leave the
				// list short.
				using (var ch_blk = new RootViewModel.ChangeBlock(m_combineVideoConfiguration))
				{
					do
					{
						while (m_combineVideoConfiguration.Inputs.Count < expected_combine_video_count)
						{
							m_combineVideoConfiguration.AddDefaultItemToList("Inputs", null );
						}
					} while (!m_combineVideoConfiguration.Owner.ChangedAndSync(ch_blk));
				}
			}

						if (m_switcherInputPriority == null)
						{
								m_switcherInputPriority = new InputPriority("Switcher.input_priority");
						}

						// The input priority list is padded the same way as the combine-video
						// list, but to one entry per video input.
						if (m_switcherInputPriority.Inputs.Count < m_num_video_inputs)
						{
								using (var ch_blk = new RootViewModel.ChangeBlock(m_switcherInputPriority))
								{
										do
										{
												while (m_switcherInputPriority.Inputs.Count < m_num_video_inputs)
												{
														m_switcherInputPriority.AddDefaultItemToList("Inputs", null);
												}
										} while (!m_switcherInputPriority.Owner.ChangedAndSync(ch_blk));
								}
						}

			// Each video controller gets its own index i, which later serves as its switcher input
			// and column index.
			for (int i = 0; i < m_num_video_inputs; i++)
			{
				ExternalInputSourceController ext_ctrl = new ExternalInputSourceController(this, i, "Video", ExternalInputSourceController.ExtInModelType.Video, true, false, false, null);
				// On SWITCHER_4P products the act-as-alpha option is turned off and hidden. On
				// other products it is available, and the saved state is restored only for odd
				// indexes.
				if (FrameWork.Versions.CLR.Access.ProductType() == ProductType.SWITCHER_4P)
				{
					ext_ctrl.ActAsAlphaBool = false;
					ext_ctrl.HasActAsAlpha = false;
				}
				else
				{
					ext_ctrl.ActAsAlphaBool = true;

					if (i % 2 != 0)//this is the second source of the channel
					{
						// For i = 3 the session key is "Input3_ActAsAlpha", and any casing of
						// "true" turns alpha on.
						string saveKey = String.Format("Input{0}_ActAsAlpha", i);
						string saveValue = Components.UI.Config.SessionHandler.GetSessionHandler().GetAttribute(saveKey);
						if (!String.IsNullOrEmpty(saveValue) && (String.Compare(saveValue, "true", true) == 0))
						{
							ext_ctrl.SetActAsAlpha(true);
						}
					}
				}
				m_ExtInputVideoSourceControllerList.Add(ext_ctrl);
			}

			for (int i = 0; i < m_num_audio_inputs; i++)
			{
				// The last two audio inputs are flagged, and the flag is passed negated to the
				// controller. With 6 audio inputs this is indexes 4 and 5; with 1 input, index 0
				// is flagged.
				bool ddr_input = (i == m_num_audio_inputs - 2) || (i == m_num_audio_inputs - 1);
				video_ext_aud_source_ctrl = new ExternalInputSourceController(this, i, "Audio", ExternalInputSourceController.ExtInModelType.Audio, !ddr_input, false, false, null);
				m_ExtInputAudioSourceControllerList.Add(video_ext_aud_source_ctrl);
			}

			// The last audio controller created becomes the timecode controller, or null when no
			// audio inputs are configured.
			m_ExternalAudioTimeCodeController = video_ext_aud_source_ctrl;

			if (m_TimecodeController == null) m_TimecodeController = new TimecodeController();


			// The handlers are wired only after both lists are filled, because processing a video
			// selection reads the audio controller at the same index.
			HandleExtInputVideoSourceChanges();
			HandleExtInputAudioSourceChanges();

			// A tally setup failure is reported as a critical notification and logged, so the rest
			// of initialization is kept.
			try
			{
				SetupHWExtInputs4Tally();
			}
			catch (Exception ex)
			{
				Components.UI.Config.NotificationSystem.Instance.AddMessage("Exception Logged Setting up Tally.", Components.UI.Config.PriorityLevel.CRITICAL);
				FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ex.ToString(), "WPF");
			}
		}

		/// <summary>
		/// SetupHWExtInputs4Tally
		/// . Find HW Input from ExternalInputs set hw_model list expandder dropdown - for tally
		/// . Create tally configuration parameter for INIT message  
		/// </summary>
		private void SetupHWExtInputs4Tally()
		{
			// Only the first video controller's source list is scanned, so the hardware sources it
			// offers are the ones that get tally mappings.
			if (m_ExtInputVideoSourceControllerList != null)
			{
				var extSrc = m_ExtInputVideoSourceControllerList.FirstOrDefault();
				if (extSrc != null && extSrc.ExternalSources != null)
				{
					// Tally candidates are network-input video sources that are not follow
					// entries.
					var hwList = extSrc.ExternalSources.Where(x => x != null && x.InputSourceType == InputSourceType.NetInput && x.IsFollow == false && x.IsVideoSource == true);
					if (hwList != null)
					{
						m_HW_ExternalInputModel = new Dictionary<int, ExternalSourceModel>();
						foreach (var hw in hwList)
						{
							// A source is matched to a video column whose Id equals its name with
							// spaces removed and upper-cased, so "Net In 1" matches the column
							// "NETIN1".
							Components.UI.Switcher.Column col = m_ColumnList.FirstOrDefault(Col => Col.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.Video
																								   && Components.UI.Controls.ControlsHelper.FastEquals(Col.Id, hw.Name.Replace(" ", string.Empty).ToUpper()));
							if (col != null)
							{
								// When two sources match the same column index, the first one is
								// kept.
								if (m_HW_ExternalInputModel.ContainsKey(col.ColumnIndex))
								{
								}
								else
								{
									m_HW_ExternalInputModel.Add(col.ColumnIndex, hw);
								}
							}
						}
					}
				}
				else
				{
					Components.UI.Config.NotificationSystem.Instance.AddMessage("SetupHWExtInputs4Tally() initialization failed.", Components.UI.Config.PriorityLevel.CRITICAL);
					FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("SetupHWExtInputs4Tally() initialization failed.", "WPF");
				}
			}
			// The tally element is rebuilt even when no hardware mapping was made: it has one
			// child per video column, named row0, row1 and so on, each with color NONE.
			int num_tallies = m_ColumnList.CountOfType(Components.UI.Switcher.Interfaces.Constants.ColumnType.Video);
			xeTally = new XElement("tally", Enumerable.Select(Enumerable.Range(0, num_tallies), i => new XElement("row" + i,
																													new XAttribute("color", TSLColor.NONE))));
		}

		/// <summary>
		/// 
		/// </summary>
		private void HandleExtInputVideoSourceChanges()
		{
			// For each controller, the current selection is applied first. Then the handler is
			// removed and added again, so repeated calls leave exactly one subscription, since
			// delegates for the same method and target compare equal.
			for (int i = 0; i < m_ExtInputVideoSourceControllerList.Count; i++)
			{
				ExternalInputSourceController ext_in_ctrl = m_ExtInputVideoSourceControllerList[i];
				ProcessVideoSourceChanged(ext_in_ctrl);
				ext_in_ctrl.SelectedSourceChanged -= new EventHandler<DependencyPropertyChangedEventArgs>(OnVideoSourceChanged);
				ext_in_ctrl.SelectedSourceChanged += new EventHandler<DependencyPropertyChangedEventArgs>(OnVideoSourceChanged);
			}
		}//end HandleExtInputVideoSourceChanges()

		/// <summary>
		/// 
		/// </summary>
		private void HandleExtInputAudioSourceChanges()
		{
			// Same pattern as the video list: apply the current selection, then subscribe once.
			for (int i = 0; i < m_ExtInputAudioSourceControllerList.Count; i++)
			{
				ExternalInputSourceController ext_in_ctrl = m_ExtInputAudioSourceControllerList[i];
				ProcessAudioSourceChanged(ext_in_ctrl);
				ext_in_ctrl.SelectedSourceChanged -= new EventHandler<DependencyPropertyChangedEventArgs>(OnAudioSourceChanged);
				ext_in_ctrl.SelectedSourceChanged += new EventHandler<DependencyPropertyChangedEventArgs>(OnAudioSourceChanged);
			}
		}

		protected void HandleExtOutputAudioSourceChanges()
		{
			// Unlike the input lists, the output list is only created here and gets its
			// controllers elsewhere; this method applies their selections and subscribes once per
			// controller.
			for (int i = 0; i < m_ExtOutputAudioSourceControllerList.Count; i++)
			{
				ExternalOutputSourceController ext_in_ctrl = m_ExtOutputAudioSourceControllerList[i];
				ProcessOutputAudioSourceChanged(ext_in_ctrl);
				ext_in_ctrl.SelectedSourceChanged -= new EventHandler<DependencyPropertyChangedEventArgs>(OnOutputAudioSourceChanged);
				ext_in_ctrl.SelectedSourceChanged += new EventHandler<DependencyPropertyChangedEventArgs>(OnOutputAudioSourceChanged);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnVideoSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The handlers only forward to the matching Process method, which does the same work
			// as the initial pass.
			ProcessVideoSourceChanged(sender as ExternalInputSourceController);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnAudioSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			ProcessAudioSourceChanged(sender as ExternalInputSourceController);
		}

		private void OnOutputAudioSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			ProcessOutputAudioSourceChanged(sender as ExternalOutputSourceController);
		}

		/// <summary>
		/// SwitcherIn is used both as the column index and as the index into the audio and
		/// network-out lists.
		/// </summary>
		private void ProcessVideoSourceChanged(ExternalInputSourceController video_ctrl)
		{
			int switcher_in = video_ctrl.SwitcherIn;
			object current_ext_source = video_ctrl.CurrentExternalSource;
			InputSourceType cur_source_type = video_ctrl.GetSelectedSourceType();

			// Without a selected source or with type None, no column, network-out or audio state
			// is touched.
			if (current_ext_source == null || cur_source_type == InputSourceType.None)
			{
				return;
			}

			Components.UI.Switcher.Column col = m_ColumnList.GetColumnByColumnIndex(switcher_in);
			ExternalSourceModel hw_src = current_ext_source as ExternalSourceModel;
			if (col != null && hw_src != null && hw_src.DisplayItemLabel != null)
			{
				// The comparison is an exact, case-sensitive match on the display label.
				bool isExterenalSourceBlack = hw_src.DisplayItemLabel.Equals("Black");
				col.IsExternalSourceBlack = isExterenalSourceBlack;
				if (Components.UI.Switcher.Switcher.process_Incoming_Source_Changes != null)
					Components.UI.Switcher.Switcher.process_Incoming_Source_Changes.TriggerSourceChange(eAllSwitcherSources.ExternalInput);
			}
			int localHardwareInNumber = -1;

			bool input_video_to_net_out = false;
			// Only a Local source of Local type gives a hardware number, converted from one-based
			// to zero-based (1 becomes 0); every other case stays -1.
			if (cur_source_type == InputSourceType.Local)
			{
				if (hw_src != null)
					localHardwareInNumber = (hw_src.Type == ExternalSourceModel.TypeEnum.Local) ? hw_src.LocalHardwareInNumber - 1 : -1;
			}
			else if (cur_source_type == InputSourceType.NetInput)
			{
				// Only network inputs enable the matching network-out entry; any other source type
				// disables it.
				input_video_to_net_out = true;
			}

			video_ctrl.ProcessLatencyChanges(true);
			ConfigureInputVideoConnectionType(video_ctrl, localHardwareInNumber);
			//Enable/Disable Network Input (In/Out Page) and Edit Source
			if (switcher_in < NetoutHwInputs.Count())
				NetoutHwInputs[switcher_in].IsEnabled = input_video_to_net_out;
		

			// Video inputs beyond the audio list have no paired audio controller, so audio follow
			// is skipped for them.
			if (switcher_in < 0 || switcher_in >= m_ExtInputAudioSourceControllerList.Count)
				return;

			var audio_ctrl = m_ExtInputAudioSourceControllerList[switcher_in];
			if (audio_ctrl == null)
				return;

			ConfigureInputAudioConnectionType(audio_ctrl, localHardwareInNumber);
			if (audio_ctrl.ExternalSources.Count > 0)
			{
				// The follow entry whose FollowingIndex equals this input takes on the video
				// source's type. Only the first such entry is updated, and the format code later
				// reads this type for Follow selections.
				List<ExternalSourceModel> follow_input_sources = audio_ctrl.ExternalSources.Where(x => x != null && x.GetType() == typeof(FollowInputModel) && x.IsFollow).ToList();
				for (int i = 0; i < follow_input_sources.Count; i++)
				{
					var model = follow_input_sources[i] as FollowInputModel;
					if (model != null && model.FollowingIndex != switcher_in) continue;
					model.InputSourceType = cur_source_type;
					break;
				}
			}

			// Slot 0 of FollowedSourceSelections always holds the paired video selection; it is
			// added on first use and replaced by reference comparison afterwards.
			if (audio_ctrl.FollowedSourceSelections.Count <= 0)
			{
				audio_ctrl.FollowedSourceSelections.Add(current_ext_source);
			}
			else if (audio_ctrl.FollowedSourceSelections[0] != current_ext_source)
			{
				audio_ctrl.FollowedSourceSelections[0] = current_ext_source;
			}
		}

		private void ToggleMixMinusNdiOutput()
		{
			// Each network output with Id "TSD RET" is enabled exactly when the audio mixer
			// reports NeedsTsdMixMinus.
			foreach (Framework.UI.Video.Network.Output.Output output in this.NetworkOutputConfiguration.Outputs)
			{
				if (output.Id == "TSD RET")
				{
					output.IsEnabled = m_AudioMixer.NeedsTsdMixMinus;
				}
			}
		}

		private void ProcessAudioSourceChanged(ExternalInputSourceController audio_ctrl)
		{
			// Unlike the video path, a null controller from a failed cast is ignored here.
			if (audio_ctrl == null)
				return;
			ExternalSourceModel current_ext_source = audio_ctrl.CurrentExternalSource as ExternalSourceModel;
			InputSourceType cur_source_type = audio_ctrl.GetSelectedSourceType();
			if (current_ext_source == null || cur_source_type == InputSourceType.None)
				return;

			audio_ctrl.ProcessLatencyChanges(false);

			int localHardwareInNumber = -1;

			// Follow selections also give a hardware number here, taken from the follow model's
			// own Type and LocalHardwareInNumber.
			if (cur_source_type == InputSourceType.Local || cur_source_type == InputSourceType.Follow)
				localHardwareInNumber = (current_ext_source.Type == ExternalSourceModel.TypeEnum.Local) ? current_ext_source.LocalHardwareInNumber - 1 : -1;

			ConfigureInputAudioConnectionType(audio_ctrl, localHardwareInNumber);
		}

		/// <summary>
		/// Virtual, so a derived window can replace the tee mapping rules.
		/// </summary>
		protected virtual void ProcessOutputAudioSourceChanged(ExternalOutputSourceController audio_ctrl)
		{
			if (audio_ctrl == null)
				return;
			ExternalSourceModel current_ext_source = audio_ctrl.CurrentExternalSource as ExternalSourceModel;
			InputSourceType cur_source_type = audio_ctrl.GetSelectedSourceType();

			// The SaveName prefix picks the tee source and destination: "input", "ddr", "effects"
			// and "sound" each have a pair. Any other name keeps TCHD_PROGRAM for both, so "ddr1"
			// maps TCHD_INPUT5 to AUDIO_DDR.
			TeeSourceType sourceToServiceAt = TeeSourceType.TCHD_PROGRAM;
			TeeSourceType comboToServiceAt = TeeSourceType.TCHD_PROGRAM;
			if( audio_ctrl.SaveName.StartsWith("input")) {
				sourceToServiceAt = TeeSourceType.TCHD_VIDEO;
				comboToServiceAt = TeeSourceType.AUDIO_INPUT0;
			} else if( audio_ctrl.SaveName.StartsWith("ddr")) {
				sourceToServiceAt = TeeSourceType.TCHD_INPUT5;
				comboToServiceAt = TeeSourceType.AUDIO_DDR;
			} else if( audio_ctrl.SaveName.StartsWith("effects")) {
				sourceToServiceAt = TeeSourceType.TCHD_INPUT7;
				comboToServiceAt = TeeSourceType.AUDIO_EFFECTS;
			} else if( audio_ctrl.SaveName.StartsWith("sound")) {
				sourceToServiceAt = TeeSourceType.TCHD_INPUT6;
				comboToServiceAt = TeeSourceType.AUDIO_SOUND;
			}

			if( sourceToServiceAt != 0 && comboToServiceAt != 0 ) {
				// Both branches address the same destination, at the controller's TeeIndex. A
				// cleared selection sends a null source so the mapping is removed, and a selection
				// sends the source-to-destination pair.
				if (current_ext_source == null || cur_source_type == InputSourceType.None)
				{
					// Clear the mapping
					TeeManager.SingletonInstance.SetAndSendMapping("audio", null, new TeeSource(comboToServiceAt, audio_ctrl.TeeIndex));
				} else {
					// Setup the needed map.
					TeeManager.SingletonInstance.SetAndSendMapping("audio", new TeeSource(sourceToServiceAt, audio_ctrl.TeeIndex), new TeeSource(comboToServiceAt, audio_ctrl.TeeIndex));
				}
			}
		}

		private void ConfigureInputVideoConnectionType(ExternalInputSourceController videoCtrl, int localHardwareInNumber)
		{
			var current_ext_source = videoCtrl.CurrentExternalSource as ExternalSourceModel;
			if (current_ext_source == null)
				return;

			// The connection type comes entirely from SetInputSourceComboFormatType; the hardware
			// number argument is not read here.
			SetInputSourceComboFormatType(videoCtrl);
		}

		private void SetInputSourceComboFormatType(ExternalInputSourceController extInputSrcController)
		{
			var currentSrc = extInputSrcController.CurrentExternalSource as ExternalSourceModel;
			InputSourceType srcType = extInputSrcController.GetSelectedSourceType();
			if (currentSrc == null || srcType == InputSourceType.None)
				return;
			// The selected source type decides the format. NetInput and TSlate map directly. Local
			// depends on whether the model's Type is Local. Follow uses the type copied into the
			// follow model by ProcessVideoSourceChanged. Any other type gives Null.
			switch (srcType)
			{
				case InputSourceType.NetInput:
					currentSrc.ComboFormatType = ComboFormatType.NetworkToSwitcher;
					break;
				case InputSourceType.Local:
					NDISourceModel ndiModel = extInputSrcController.CurrentExternalSource as NDISourceModel;
					ndiModel.ComboFormatType = ndiModel.Type == ExternalSourceModel.TypeEnum.Local ? ComboFormatType.SwitcherToProgram : ComboFormatType.InternalToSwitcher;
					break;
				case InputSourceType.TSlate:
					currentSrc.ComboFormatType = ComboFormatType.TSlate;
					break;
				case InputSourceType.Follow:
					FollowInputModel followInputModel = currentSrc as FollowInputModel;
					// A follow model whose copied type matches none of these three keeps its
					// previous format.
					if(followInputModel.InputSourceType == InputSourceType.NetInput)
						followInputModel.ComboFormatType = ComboFormatType.NetworkToSwitcher;
					else if(followInputModel.InputSourceType == InputSourceType.TSlate)
						followInputModel.ComboFormatType = ComboFormatType.TSlate;
					else if(followInputModel.InputSourceType == InputSourceType.Local)
						followInputModel.ComboFormatType = followInputModel.Type == ExternalSourceModel.TypeEnum.Local ? ComboFormatType.SwitcherToProgram : ComboFormatType.InternalToSwitcher;
					break;
				default:
					currentSrc.ComboFormatType = ComboFormatType.Null;
					break;
			}
		}

		private void ConfigureInputAudioConnectionType(ExternalInputSourceController audioCtrl, int localHardwareInNumber)
		{
			var current_ext_source = audioCtrl.CurrentExternalSource as ExternalSourceModel;
			if (current_ext_source == null)
				return;
			// Audio uses the same format rules as video; the hardware number is not read here
			// either.
			SetInputSourceComboFormatType(audioCtrl);
		}


		/// <summary>
		/// NumInputs, NumSwitcherInputs and GetNumTotalIOChannels all report the video input count
		/// parsed in InitExternalSourceControllers.
		/// </summary>
		public int NumInputs
		{
			get { return m_num_video_inputs; }
		}

		/// <summary>
		/// These properties return fixed zero or null values rather than reading any window state.
		/// </summary>
		public int NumNetInOffsetIndex
		{
			get { return 0; }

		}
		public int NumNetInputMediaOffsetIndex
		{
			get { return 0; }

		}

		public int NumSwitcherInputs
		{
			get { return m_num_video_inputs; }
		}

		public int NumOverlayInputs
		{
			get { return 0; }
		}

		public TeeConfig TeeConfig
		{
			get { return null; }
		}

		public Framework.UI.Video.Playback.Configuration PlaybackSettings
		{
			get { return null; }
		}

		/// <summary>
		/// Null until InitExternalSourceControllers creates the configuration.
		/// </summary>
		public Framework.UI.Video.CombineVideo.Configuration CombineVideoConfiguration
		{
			get { return m_combineVideoConfiguration; }
		}

		public Controllers Controllers
		{
			get { return null; }
		}

		/// <summary>
		/// The controller lists are returned by reference, so callers see and share the same
		/// instances that the handlers above update.
		/// </summary>
		public List<ExternalInputSourceController> ExtInputVideoSourceControllerList
		{
			get { return m_ExtInputVideoSourceControllerList; }
		}

		public List<ExternalInputSourceController> ExtInputAudioSourceControllerList
		{
			get { return m_ExtInputAudioSourceControllerList; }
		}

		public List<ExternalOutputSourceController> ExtOutputAudioSourceControllerList
		{
			get { return m_ExtOutputAudioSourceControllerList; }
		}

		public InputPriority SwitcherInputPriority
		{
			get { return m_switcherInputPriority; }
		}

		public Framework.UI.Video.CombInputSettings SwitcherInputSettings
		{
			get { return null; }
		}

		public int GetNumTotalIOChannels()
		{
			return m_num_video_inputs;
		}

		private void ConfigureIPOutputs()
		{
			// Every output up to NumberOfNetworkOutputs is enabled and named "Channel i". Existing
			// entries are rewritten in place, and missing ones are appended, so with 2 stored and
			// 4 required, "Channel 2" and "Channel 3" are added.
			int num_outputs = Components.UI.VideoControls.Interfaces.Constants.NumberOfNetworkOutputs;
			StateData<FrameWork.Data.Network.Output.configuration.Builder> builder = new StateData<FrameWork.Data.Network.Output.configuration.Builder>("Network.Output.configuration",
																									FrameWork.Data.Network.Output.configuration.CreateBuilder());

			// The whole pass is redone from the builder's current data until ChangedAndSync
			// succeeds.
			do
			{
				for (int i = 0; i < num_outputs; i++)
				{
					if (i < builder.GetData().OutputsCount)
					{
						FrameWork.Data.Network.Output.configuration.Types.output_type.Builder ob = builder.GetData().GetOutputs(i).ToBuilder();
						ob.Enabled = true;
						ob.Name = string.Format("Channel {0}", i);
						builder.GetData().SetOutputs(i, ob);

					}
					else
					{
						FrameWork.Data.Network.Output.configuration.Types.output_type.Builder ob = FrameWork.Data.Network.Output.configuration.Types.output_type.CreateBuilder();
						ob.Enabled = true;
						ob.Name = string.Format("Channel {0}", i);
						builder.GetData().AddOutputs(ob);
					}
				}
			} while (!builder.ChangedAndSync());
		}

		private void VirtualInputsDelegateSelectionChanged(object sender, DelegateSelectionChangedArgs e)
		{
			// Nothing happens unless tabs are set to follow delegates and the switcher has
			// finished loading.
			if (!TopBarControl.MenuController.GetOption(MenuOption.TabsFollowAllDelegates))
				return;
			if (!m_SwitcherLoaded) return;


			// The change flag is taken before the empty check, but an empty new selection leaves
			// the tabs as they are.
			bool changedSelection = !e.OldSelection.SequenceEqual<DelegateOption>(e.NewSelection);
			bool hasNewSelection = e.NewSelection.Count() > 0;
			if (!hasNewSelection) return;

			string channel = e.NewSelection.First<DelegateOption>().Prefix;
			int inputIndex = this.m_Columns.GetColumnNumber(channel);
			if (inputIndex < 0) return;

			// Tab pages are counted from the "v1" column, so if "v1" is column 2 and the selected
			// channel is column 5, page 3 is wanted.
			int timelinePageIndex = inputIndex - m_Columns.GetColumnNumber("v1");
			if (this.MePane.SelectedIndex != timelinePageIndex)
			{
				OpenTabForInputNumber(inputIndex);
			}

			// A different selection always shows the pane, while reselecting the same delegates
			// toggles it.
			if (changedSelection)
				ShowMEPane();
			else
				ToggleMEPane();
		}

		private void RemoveMenuItem_Clicked(object sender, RoutedEventArgs e)
		{
			// The clicked item's Popup ancestor supplies the element the menu was opened on.
			ControlsHelper.FindSpecificParentOrTemplatedParentAndDoAction<Popup>(sender as MenuItem,
			pop =>
			{
				var fe = pop.PlacementTarget as FrameworkElement;
				if (fe != null)
				{
					// The sound tab is renamed in place. Other tabs first collapse the context
					// menu, then request input configuration using their Tag string.
					if (fe.Name == "Sound_Tab")
						Components.UI.Switcher.Switcher.RenameAudioColumn(fe);
					else
					{
						((ContextMenu)((MenuItem)sender).Parent).Visibility = Visibility.Collapsed;

						Components.UI.Switcher.Switcher.RequestInputConfig(fe.Tag as string, fe, true);
					}
				}
			});
		}//end RemoveMenuItem_Clicked()

		private void RequestClose(object sender, EventArgs e)
		{
			CloseTitleEditWindow();
		}

		private void OnRequestConfigClose(object sender, EventArgs e)
		{
			// The popup to close is chosen by the sender's type; any other sender closes nothing.
			Popup popup = null;
			if (sender is OutputConfigPanel)
				popup = this.TheOutputConfigPopup;
			else if (sender is ConfigPanel)
				popup = this.TheConfigPopup;

			if (popup != null)
				popup.IsOpen = false;
		}

		private void OnConfigPopupClosed(object sender, EventArgs e)
		{

			// Every iso monitor layout in every workspace is told that configuration closed.
			// IsRadioSilent is set to true only while its tracking and hotspot bindings are
			// cleared, then set back to false.
			foreach (WorkspaceManager ws in Workspaces)
			{
				foreach (IsoMonitorLayout layout in ws.IsoMonitors)
				{
					layout.HandleConfigClosed();

					layout.IsRadioSilent = true;
					System.Windows.Data.BindingOperations.ClearBinding(layout, IsoMonitorLayout.IsAdjustingTrackingProperty);
					System.Windows.Data.BindingOperations.ClearBinding(layout, IsoMonitorLayout.IsAdjustingHotspotsProperty);
					layout.IsRadioSilent = false;
				}
			}

			// Monitor sizes are recomputed on both open and close, since the popup changes the
			// available space.
			ProcessMonitorsSizeChange();

			// Positioning is stopped when the popup closes.
			if (TheConfigPanel.Positioning != null)
				TheConfigPanel.Positioning.IsPositioningStarted = false;

			FocusIxteZoWindow(false);
		}

		private void FocusIxteZoWindowOnPopupClose(object sender, EventArgs e)
		{
			FocusIxteZoWindow(false); //restore focus to TC window
		}

		private void OnConfigPopupOpened(object sender, EventArgs e)
		{
			ProcessMonitorsSizeChange();
		}

		private void IxteZo_Close(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void OnGridSplitterDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
		{
			// Dragging up gives a negative VerticalChange, which grows the pane: a height of 200
			// with a change of -50 becomes 250. The resize is applied only if the pane stays at
			// least 30 high and the monitors grid height plus the change stays non-negative.
			if (MediaPane.Visibility == Visibility.Visible)
			{
				if (MediaPane.Height - e.VerticalChange >= 30 && Monitors_Grid.ActualHeight + e.VerticalChange >= 0)
				{
					MediaPane.Height -= e.VerticalChange;
				}
			}
			else
			{
				// While the pane is hidden, any drag just shows it without resizing.
				ShowMediaPane();
			}
			e.Handled = true;
		}

		private void OnGridSplitterDoubleClick(object sender, RoutedEventArgs e)
		{
			// A double-click restores the default height, whether the pane was grown or shrunk.
			MediaPane.Height = MEDIA_PANE_DEFAULT_HEIGHT;
			e.Handled = true;
		}
	}
}
