/*
 * Code-behind for a video format panel that fixes up the frame rate whenever its DataContext
 * becomes a VideoFormatController. If the current format lists session frame rates and its
 * Framerate is not among them, the highest-valued rate is selected.
 */
using Components.UI.VideoControls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Components.UI.Styles;

using System.Linq;
using Components.UI.RemoteStreaming.ViewModels;
using Framework.UI;

namespace Components.UI.RemoteStreaming.Controls
{
    /// <summary>
    /// Interaction logic for VideoFormatPanel.xaml
    /// </summary>
    public partial class VideoFormatPanel : UserControl
    {
        #region Constructors

        public VideoFormatPanel()
        {
            this.InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // The handler is attached in OnInitialized, so only DataContext changes after
            // initialization reach it.
            this.DataContextChanged += this.OnDataContextChanged;
        }

        #endregion Constructors

        #region Private Events

        private void OnFrameSizeLostFocus(object sender, RoutedEventArgs e)
        {
            if ((this.DataContext != null) && (this.DataContext.GetType() == typeof(StreamingVideoFormat)))
            {
                var context = (StreamingVideoFormat)this.DataContext;
                
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext is VideoFormatController)
            {
                VideoFormatController controller = (VideoFormatController)this.DataContext;
                // With an empty SessionFramerates list there is nothing to choose from, and the
                // current Framerate is left unchanged.
                if (controller.CurrentFormat.SessionFramerates.Count > 0)
                {
                    if (!controller.CurrentFormat.SessionFramerates.Contains(controller.CurrentFormat.Framerate))
                    {
                        // The rates are ordered by DecimalValue, highest first. Example: rates
                        // {25, 30, 60} with a current rate of 50 give 60.
                        VideoFramerate available = controller.CurrentFormat.SessionFramerates.OrderByDescending(frameRate => frameRate.DecimalValue).FirstOrDefault();
                        if (available != null)
                        {
                            controller.CurrentFormat.Framerate = available;
                        }
                    }
                }
            }
        }
        #endregion Private Events
    }
}
