using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace Components.UI.Controls
{
	/// <summary>
	/// Closes the open popups that close when clicked away from (StaysOpen false), in every window of
	/// the program: a popup's content sits in a window of its own, whose root's parent is the popup.
	/// </summary>
	public static class PopupCloser
	{
		/// <summary>True when a popup was closed.</summary>
		public static bool CloseAllClickAwayPopups()
		{
			var popups = PresentationSource.CurrentSources.OfType<HwndSource>()
				.Select(source => source.RootVisual is FrameworkElement root ? root.Parent as Popup : null)
				.Where(popup => popup != null && popup.IsOpen && !popup.StaysOpen).ToList();
			foreach (Popup popup in popups)
				popup.IsOpen = false;
			return popups.Count > 0;
		}
	}
}
