/*
 * Asks whether to save before continuing and records the answer in DoSave. Both buttons set
 * DialogResult to true, which closes the window. The caller therefore reads DoSave to tell "save"
 * from "don't save", and a false or null result from ShowDialog means the window was closed some
 * other way.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Holoset
{
	/// <summary>
	/// Interaction logic for SaveCheck.xaml
	/// </summary>
	public partial class SaveCheckDialog : Window
	{
		public bool DoSave;

		public SaveCheckDialog()
		{
			InitializeComponent();
		}

		private void SaveClick(object sender, RoutedEventArgs e)
		{
			DoSave = true;
			this.DialogResult = true;
		}

		private void NoSaveClick(object sender, RoutedEventArgs e)
		{
			DoSave = false;
			this.DialogResult = true;
		}

		/// <summary>
		/// DragMove lets the user move the window by dragging its body. It runs from a
		/// left-button-down handler because DragMove needs the left button to be pressed.
		/// </summary>
		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			DragMove();
		}
	}
}
