using System.Windows.Input;

namespace Components.UI.CG
{
	/// <summary>
	/// Routed commands for opening and closing the title editor; handlers are bound by whoever uses
	/// them.
	/// </summary>
	public static class Commands
	{
		public static RoutedCommand TitleEditOpen = new RoutedCommand();
		public static RoutedCommand TitleEditClose = new RoutedCommand();
	}

	/// <summary>
	/// The same two commands under the names the main window binds them by.
	/// </summary>
	public static class TitleEditCommands
	{
		public static RoutedCommand Open { get { return Commands.TitleEditOpen; } }
		public static RoutedCommand Close { get { return Commands.TitleEditClose; } }
	}
}
