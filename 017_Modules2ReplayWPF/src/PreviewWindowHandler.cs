using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Keeps the preview windows of the main window and refreshes them when their models, sources or layout change.
	/// </summary>
	public class PreviewWindowHandler : IEnumerable<PreviewWindowHandler.PreviewWindowData>
	{
		public class PreviewWindowData
		{
			public PreviewWindow preview;
			/// <summary>True for the previews of the main window's own layout, false for workspace copies.</summary>
			public bool main;
		}

		private readonly MainController m_Controller;
		private readonly List<PreviewWindowData> m_Previews = new List<PreviewWindowData>();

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
				if (!refresh || !preview.IsVisible)
					continue;
				preview.PreviewArea.InvalidateMeasure();
				preview.InvalidateVisual();
				preview.NeedsLoading = false;
				preview.NeedsUpdate = false;
				preview.OverlayChanged = false;
			}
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
