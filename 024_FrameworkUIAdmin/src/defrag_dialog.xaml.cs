/*
 * Runs the system defragmenter with its "-c" argument while a waiting animation plays, then
 * switches the window to a finished state. Window_Loaded starts the process and the storyboard,
 * then hands the wait to a worker thread. That thread marshals Complete onto the UI thread when
 * the process exits. Closing the window early only asks a still-running defragmenter to close.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Framework.UI.Localization;

#endregion

namespace Framework.UI.Admin
{
	/// <summary>
	///   Interaction logic for Defrag_Dialog.xaml
	/// </summary>
	public partial class Defrag_Dialog : Window
	{
		/**********************************************************************************/

		#region Constructor

		/**********************************************************************************/

		public Defrag_Dialog()
		{
			InitializeComponent();
		}

		#endregion

		private Process m_proc;
		private Storyboard m_DefragStoryboard;

		/**********************************************************************************/

		#region Public Functions

		/**********************************************************************************/

		public void Complete()
		{
			// Updates UI elements, so it must run on the dispatcher thread; the worker thread
			// reaches it only through Dispatcher.Invoke.
			Window_Label.Text = LocalizedString.GetStringResource("DefraggingCompletedPeriod");
			Button_1.Content = LocalizedString.GetStringResource("FileBrowser_Ok_Button");
			if(m_DefragStoryboard != null)
			{
				m_DefragStoryboard.Stop();
			}
			Anim_Stack.Visibility = Visibility.Collapsed;
		}

		#endregion

		#region Events

		/**********************************************************************************/

		private void Button_1_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			var startInfo = new ProcessStartInfo();

			startInfo.FileName = "defrag.exe";
			startInfo.Arguments = "-c";

			startInfo.WindowStyle = ProcessWindowStyle.Minimized;
			m_proc = Process.Start(startInfo);

			m_DefragStoryboard = FindResource("Defrag Animation") as Storyboard;
			if(m_DefragStoryboard != null)
			{
				m_DefragStoryboard.Begin();
			}

			// WaitForExit blocks until defrag ends, so it runs off the UI thread to keep the
			// window responsive.
			var WaitForDefrag = new System.Threading.Thread(() =>
			                                                {
				                                                m_proc.WaitForExit();

				                                                Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { Complete(); }));
			                                                });

			WaitForDefrag.Start();
			// As a background thread it does not keep the application alive if the user quits
			// mid-defrag.
			WaitForDefrag.IsBackground = true;
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if(m_proc != null && m_proc.HasExited == false)
			{
				// CloseMainWindow only requests a close; this window's own closing is not
				// cancelled either way.
				m_proc.CloseMainWindow();
			}
		}

		#endregion
	}
}
