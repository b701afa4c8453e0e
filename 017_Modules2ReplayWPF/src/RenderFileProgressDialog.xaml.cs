/*
 * Runs a render of the active output's playlist to a file through the active playback controller
 * and shows its progress by widening a bar. The constructor subscribes to controller property
 * changes and HUD updates before and after starting the render. HUD updates drive the bar, and the
 * controller reporting that rendering stopped sets ExitCode to 1 and completes the dialog.
 * Complete and Window_Closing share the same cleanup, which runs only while m_pb_controller is
 * non-null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.IO;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Interaction logic for RenderFileProgressDialog.xaml
    /// </summary>
    public partial class RenderFileProgressDialog : Window
    {
        Storyboard m_manual_storyboard = null;
        PlaylistModel m_playlist = null;
        PlaybackController m_pb_controller = null;
        HeadsUpDisplayModel m_hud = null;

        public int ExitCode { get; set; }

        /// <summary>
        /// Below zero means no HUD update has arrived yet; the first project time seen becomes the
        /// start point for progress.
        /// </summary>
        double m_start_time = -1;

        public RenderFileProgressDialog(MainModel theModel, MainController theController, string path)
        {
            // ExitCode stays 0 on cancel or close and becomes 1 only when the controller reports
            // rendering ended.
            this.ExitCode = 0;
            int idx = theModel.ActiveOutput;
            OutputModel output = theModel.Output(idx);
            PlaylistModel playlist = output.Playlist;
            HeadsUpDisplayModel hud = output.HUD;
            PlaybackController pb_controller = theController.GetActivePlaya();
            m_pb_controller = pb_controller;
            m_hud = hud;
            m_playlist = playlist;

            InitializeComponent();
                      
            string theText = this.Resources["txt_RenderingToFileContent"] as string;
            // Only the file name, not the full path, is inserted into the message.
            string filename = System.IO.Path.GetFileName(path);
            theText = String.Format(theText, filename);
            this.Dialog_Text.Text = theText;

            // Subscribing before StartFileRender lets a change raised while the render starts
            // reach the handler.
            pb_controller.PropertyChanged += PropertyChangedNotification_pbc;
            pb_controller.StartFileRender(playlist, path);

            hud.UpdatedEvent += UpdatedEvent_hud;
        }

        public RenderFileProgressDialog()
        {
            this.ExitCode = 0;
            InitializeComponent();
        }

        private void PropertyChangedNotification_pbc(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the switch of IsRenderingToFile to false counts as finished.
            if ("IsRenderingToFile" == e.PropertyName && false == m_pb_controller.IsRenderingToFile)
            {
                this.ProgressRect.Width = this.ProgressGrid.ActualWidth;
                this.ExitCode = 1;
                this.Complete();
            }
        }

        private void UpdatedEvent_hud(object sender, EventArgs e)
        {
            if (m_start_time < 0)
            {
                m_start_time = m_hud.ProjectTime;
                return;
            }

            double cur = m_hud.ProjectTime;
            double end = m_hud.ProjectEnd;
            // For example, start 10, end 110 and current 35 give 0.25, so a 400-pixel grid gets a
            // 100-pixel bar; the check also avoids dividing by zero when end equals start.
            if (end > cur && cur > m_start_time)
            {
                double pct = (cur - m_start_time) / (end - m_start_time);
                double numPixelsWide = this.ProgressGrid.ActualWidth * pct;
                int bar_width = (int)numPixelsWide ;

                this.ProgressRect.Width = bar_width;
            }
        }

        public void Complete()
        {
            if (null != m_pb_controller)
            {
                m_pb_controller.PropertyChanged -= PropertyChangedNotification_pbc;
                m_hud.UpdatedEvent -= UpdatedEvent_hud;
                // Unsubscribing first keeps a property change raised by EndFileRender from
                // re-entering Complete.
                m_pb_controller.EndFileRender(m_playlist);
                // Clearing this makes Window_Closing, raised by Close, skip a second cleanup.
                m_pb_controller = null;
            }

            this.Close();
        }

        /// <summary>
        /// When we're shown, fire off the storyboard for the animation.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m_manual_storyboard = this.FindResource("Zip Animation") as Storyboard;
            if (null != m_manual_storyboard)
            {
                m_manual_storyboard.Begin();
            }
        }

        /// <summary>
        /// Make sure we don't maintain references to objects that do not exist when we've closed (otherwise we might leak these models into absurdity).
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing the window directly bypasses Complete, so the same cleanup is done here.
            if (null != m_pb_controller)
            {
                m_pb_controller.PropertyChanged -= PropertyChangedNotification_pbc;
                m_hud.UpdatedEvent -= UpdatedEvent_hud;
                m_pb_controller.EndFileRender(m_playlist);
            }
            m_playlist = null;
            m_pb_controller = null;
            m_hud = null;
        }
        
        private void OnClick_Cancel(object sender, RoutedEventArgs e)
        {
            Complete();
        }
    }
}
