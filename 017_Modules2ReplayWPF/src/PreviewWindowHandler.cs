using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Framework.UI.Graphics;
using Framework.UI.Video;
using Framework.UI.Video.Switcher.DisplaySettings;
using VideoSourceType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Keeps the preview windows of the main window and refreshes them when their models, sources or layout change; each
	/// shown preview is published for the engine as a window of the switcher's display settings (as 003's previews are):
	/// its rectangle in its window and its source, named by SwitcherConfig.
	/// </summary>
	public class PreviewWindowHandler : IEnumerable<PreviewWindowHandler.PreviewWindowData>
	{
		public class PreviewWindowData
		{
			public PreviewWindow preview;
			/// <summary>True for the previews of the main window's own layout, false for workspace copies.</summary>
			public bool main;
			/// <summary>Its window in the switcher's display settings, once it has been shown.</summary>
			public VideoSource source;
		}

		private readonly MainController m_Controller;
		private readonly List<PreviewWindowData> m_Previews = new List<PreviewWindowData>();
		private readonly DisplaySettings m_DisplaySettings = new DisplaySettings();

		public PreviewWindowHandler(MainController controller)
		{
			m_Controller = controller;
		}

		/// <summary>The window the previews live in.</summary>
		public Window WpfWindow { get; set; }

		public void AddPreview(PreviewWindow preview, bool main)
		{
			if (preview == null)
				return;
			PreviewWindowData data = m_Previews.Find(d => d.preview == preview);
			if (data == null)
				m_Previews.Add(data = new PreviewWindowData { preview = preview });
			data.main = main;
			preview.Handler = this;
			preview.NeedsLoading = true;
			UpdatePreviews(false, false);
		}

		/// <summary>
		/// Refreshes each visible preview that asks for it (first load, changed sub-control or overlay), and also every
		/// source preview and every output preview when asked.
		/// </summary>
		public void UpdatePreviews(bool refreshSourcePreviews, bool refreshOutputPreviews)
		{
			foreach (PreviewWindowData data in m_Previews.ToArray())
			{
				PreviewWindow preview = data.preview;
				bool isOutput = preview is OutputVideoPreview;
				bool refresh = preview.NeedsLoading || preview.NeedsUpdate || preview.OverlayChanged
					|| (isOutput ? refreshOutputPreviews : refreshSourcePreviews);
				if (!refresh)
					continue;
				if (!preview.IsVisible)
				{
					// A hidden preview's window is switched off once.
					if (data.source != null && data.source.Enabled)
						Publish(data, false);
					continue;
				}
				Publish(data, true);
				preview.PreviewArea.InvalidateMeasure();
				preview.InvalidateVisual();
				preview.NeedsLoading = false;
				preview.NeedsUpdate = false;
				preview.OverlayChanged = false;
			}
		}

		/// <summary>
		/// Publishes the preview's window: on or off, and when shown its source and its rectangle in its window in pixels.
		/// </summary>
		private void Publish(PreviewWindowData data, bool shown)
		{
			string name = shown ? SourceName(data.preview) : null;
			using (RootViewModel.ChangeBlock block = new RootViewModel.ChangeBlock(m_DisplaySettings))
			{
				do
				{
					if (data.source == null)
					{
						m_DisplaySettings.AddDefaultItemToList("Windows");
						data.source = m_DisplaySettings.Windows[m_DisplaySettings.Windows.Count - 1];
					}
					data.source.Enabled = shown;
					if (!shown)
						continue;
					// The switcher's names: "preview" and "output" its buses, a number a physical input, else nothing.
					int row = 0;
					data.source.VideoType = name == "preview" ? VideoSourceType.video_source_preview
						: name == "output" ? VideoSourceType.video_source_output
						: int.TryParse(name, out row) ? VideoSourceType.video_source_physical : VideoSourceType.video_source_none;
					data.source.VideoRowNum = row;
					FrameworkElement area = data.preview.PreviewArea;
					Rect rect = area.TransformToVisual(Window.GetWindow(area)).TransformBounds(new Rect(0, 0, area.ActualWidth, area.ActualHeight));
					double ratio = Display.PrimaryDpi / 100d;
					data.source.Rect.Left = (int)(rect.Left * ratio);
					data.source.Rect.Top = (int)(rect.Top * ratio);
					data.source.Rect.Right = (int)(rect.Right * ratio);
					data.source.Rect.Bottom = (int)(rect.Bottom * ratio);
				} while (!m_DisplaySettings.ChangedAndSync(block));
			}
		}

		/// <summary>The switcher's name for what the preview shows, by its kind and tag.</summary>
		private string SourceName(PreviewWindow preview)
		{
			SwitcherConfig switcher = m_Controller.GetSwitcherConfig();
			string tag = preview.Tag as string;
			InputVideoPreview input = preview as InputVideoPreview;
			if (switcher == null)
				return null;
			if (preview is PlaybackVideoPreview)
				return switcher.GetPlaybackPreviewName(tag, ((PlaybackVideoPreview)preview).PlaybackNum);
			if (input != null && input.ActAsPlaybackPreview)
				return switcher.GetPlaybackPreviewName(tag, input.PlaybackPreviewNum);
			if (preview is DSKInputVideoPreview)
				return switcher.GetDSKsPreviewName(tag);
			return switcher.GetSwitcherPreviewName(tag);
		}

		public IEnumerator<PreviewWindowData> GetEnumerator()
		{
			return m_Previews.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
