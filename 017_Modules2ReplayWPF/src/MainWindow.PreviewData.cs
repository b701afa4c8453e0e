using System.Collections.Generic;

namespace Modules2.Replay.WPF
{
	// The models of the playback (clip angle) previews, one per output and input, and of the DSK previews, one per
	// output: made once, on the first preview that loads, and switched to the active output's when it changes.
	public partial class MainWindow
	{
		void LoadPlaybackPreviewData()
		{
			if (m_PlaybackPreviewModels == null)
				m_PlaybackPreviewModels = NewPlaybackPreviewModels();
		}

		void LoadVgaPlaybackPreviewData()
		{
			if (m_VgaPlaybackPreviewModels == null)
				m_VgaPlaybackPreviewModels = NewPlaybackPreviewModels();
		}

		void LoadDSKsPreviewData()
		{
			if (m_DSKPreviewModels != null)
				return;
			m_DSKPreviewModels = new PreviewWindowModel[m_main_model.NumOutputs];
			for (int output = 0; output < m_DSKPreviewModels.Length; output++)
				m_DSKPreviewModels[output] = new PreviewWindowModel(OutputLabelForPreviewWindow(output)) { Name = OutputLabelForPreviewWindow(output) };
		}

		// Each playback preview is named as the input preview of its angle, when that one is known.
		PreviewWindowModel[,] NewPlaybackPreviewModels()
		{
			var models = new PreviewWindowModel[m_main_model.NumOutputs, m_main_model.NumInputs];
			for (int output = 0; output < m_main_model.NumOutputs; output++)
			{
				for (int input = 0; input < m_main_model.NumInputs; input++)
				{
					PreviewWindowModel inputModel = input < m_InputPreviewModels.Count ? m_InputPreviewModels[input] : null;
					models[output, input] = new PreviewWindowModel(input.ToString()) { Name = inputModel != null ? inputModel.Name : (input + 1).ToString() };
				}
			}
			return models;
		}

		/// <summary>Asks for a new look at the DSK previews of the output.</summary>
		void UpdateDSKPreviews(int outputIndex)
		{
			LoadDSKsPreviewData();
			if (outputIndex < 0 || outputIndex >= m_DSKPreviewModels.Length)
				return;
			foreach (DSKInputVideoPreview preview in m_DSKPreviewWindows)
			{
				if (preview.Model == m_DSKPreviewModels[outputIndex])
					preview.NeedsUpdate = true;
			}
			UpdatePreviewMonitors(false);
		}

		/// <summary>The playback previews follow the active output: its player and its models.</summary>
		void UpdatePlaybackPreviews()
		{
			LoadPlaybackPreviewData();
			SwitchPlaybackPreviews(m_PlaybackPreviewWindows, m_PlaybackPreviewModels);
			UpdatePreviewMonitors(false);
		}

		void UpdateVgaPlaybackPreviews()
		{
			LoadPlaybackPreviewData();
			LoadVgaPlaybackPreviewData();
			SwitchPlaybackPreviews(m_VgaPlaybackPreviewWindows, m_PlaybackPreviewModels);
			int output = m_main_model.ActiveOutput;
			for (int index = 0; index < m_VgaPlaybackPreviewAngleWindows.Count; index++)
			{
				InputVideoPreview preview = m_VgaPlaybackPreviewAngleWindows[index];
				if (preview == null)
					continue;
				preview.PlaybackPreviewNum = output;
				preview.Model = index < m_main_model.NumInputs ? m_VgaPlaybackPreviewModels[output, index] : null;
				preview.NeedsUpdate = true;
			}
			UpdatePreviewMonitors(false);
		}

		void SwitchPlaybackPreviews(List<PlaybackVideoPreview> windows, PreviewWindowModel[,] models)
		{
			int output = m_main_model.ActiveOutput;
			for (int index = 0; index < windows.Count; index++)
			{
				PlaybackVideoPreview preview = windows[index];
				if (preview == null)
					continue;
				preview.PlaybackNum = output;
				preview.Model = index < m_main_model.NumInputs ? models[output, index] : null;
				preview.NeedsUpdate = true;
			}
		}
	}
}
