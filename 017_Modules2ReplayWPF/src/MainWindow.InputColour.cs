using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using Components.UI.Ext;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Each input's colour settings (procamp and auto colour, from the switcher's input settings) on its previews and
	/// in its configuration popup, and the headphones level.
	/// </summary>
	public partial class MainWindow
	{
		private ExternalOutputPhoneController m_ExternalOutputPhoneController;

		/// <summary>An input's preview (its Tag is the input number) shows that input's procamp and auto colour.</summary>
		private void SetPreviewWindowProcamp(PreviewWindow preview)
		{
			int input_num;
			if (!(preview is InputVideoPreview) || !Int32.TryParse(preview.Tag as string, out input_num))
				return;
			var settings = m_main_model.SwitcherInputSettings;
			if (settings != null && input_num >= 0 && input_num < settings.PhysicalInputs.Count)
				preview.Procamp = settings.PhysicalInputs[input_num].Procamp;
			var auto_color = m_main_model.AutoColorSettings;
			if (auto_color != null && input_num >= 0 && input_num < auto_color.InputConfigs.Count)
				preview.AutoColor = auto_color.InputConfigs[input_num];
		}

		/// <summary>The input previews loaded before the settings were connected get their colour settings.</summary>
		private void SetUpCaseDisplayProcamps()
		{
			foreach (PreviewWindowHandler.PreviewWindowData data in m_PreviewHandler)
				SetPreviewWindowProcamp(data.preview);
		}

		/// <summary>The input configuration popup shows the input's name, procamp, auto colour, preview and external sources.</summary>
		private void SetupInputConfigPopupDataContext(Popup popup, int inputNum)
		{
			m_InputConfigViewModel.Reset();
			m_InputConfigViewModel.InputNum = inputNum;
			var settings = m_main_model.SwitcherInputSettings;
			if (settings != null && inputNum >= 0 && inputNum < settings.PhysicalInputs.Count)
			{
				m_InputConfigViewModel.PhysicalInput = settings.PhysicalInputs[inputNum];
				m_InputConfigViewModel.Procamp = settings.PhysicalInputs[inputNum].Procamp;
			}
			var auto_color = m_main_model.AutoColorSettings;
			if (auto_color != null && inputNum >= 0 && inputNum < auto_color.InputConfigs.Count)
				m_InputConfigViewModel.AutoColor = auto_color.InputConfigs[inputNum];
			// The popup's video and audio source menus show this input's external sources.
			List<ExternalInputSourceController> video = m_controller_main.ExtInputVideoSourceControllerList, audio = m_controller_main.ExtInputAudioSourceControllerList;
			m_InputConfigViewModel.ExtInputVideoSourceController = (inputNum >= 0 && inputNum < video.Count) ? video[inputNum] : null;
			m_InputConfigViewModel.ExtInputAudioSourceController = (inputNum >= 0 && inputNum < audio.Count) ? audio[inputNum] : null;
			if (inputNum >= 0 && inputNum < m_InputPreviewModels.Count && m_InputPreviewModels[inputNum] != null)
			{
				m_InputConfigViewModel.PreviewWindowModel = m_InputPreviewModels[inputNum];
				m_InputConfigViewModel.Title = m_InputPreviewModels[inputNum].Name;
			}
			popup.DataContext = m_InputConfigViewModel;
		}

		/// <summary>Sets the headphones output's gain from HeadPhoneVolume, and keeps the level in the session.</summary>
		private void SetExtOutAudioLevels()
		{
			if (m_ExternalOutputPhoneController == null)
				m_ExternalOutputPhoneController = new ExternalOutputPhoneController(m_controller_main);
			if (m_ExternalOutputPhoneController.HeadPhoneVolume != HeadPhoneVolume)
				m_ExternalOutputPhoneController.HeadPhoneVolume = HeadPhoneVolume;
			else
				m_ExternalOutputPhoneController.SetExtOutAudioLevels();
		}
	}
}
