using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Modules2.Replay.WPF
{
	public partial class MainWindow
	{
		/// <summary>
		/// Shows the clip's angle previews when the menu asks for them and the clip list is the grid in front (the
		/// playlist in front hides them, as SetCurrentActiveMode does), then refreshes the previews.
		/// </summary>
		void ShowAnglePreviews()
		{
			bool clipsInFront = Panel.GetZIndex(ClipList_Transport_Grid) >= Panel.GetZIndex(Playlist);
			AnglePreview_Content_grid.Visibility = (ShowAnglePreview.IsChecked && clipsInFront) ? Visibility.Visible : Visibility.Collapsed;
			UpdatePreviewMonitors(true);
		}

		/// <summary>The engine renders the clip angle previews only while they can be seen.</summary>
		void SetupRenderClipAnglePreviewsBinding()
		{
			SetBinding(RenderClipAnglePreviewsProperty, new Binding("IsVisible") { Source = AnglePreview_Content_grid, Mode = BindingMode.OneWay });
		}

		static void OnRenderClipAnglePreviewsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MainWindow window = d as MainWindow;
			if (window != null && window.m_controller_main != null)
				window.m_controller_main.EnableClipAnglePreviewRendering((bool)e.NewValue);
		}
	}
}
