/*
 * Channel strip for one InputStream, set through the Input dependency property. It turns gear
 * clicks into config requests on the stream and toggles the stream's solo state. When solo turns
 * on, it asks the stream's ClearAllSolosButThis delegate to clear the other solos. It also exposes
 * its fader height and a VU render call, which AudioMixerPane uses for layout and for its redraw
 * timer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.AudioMixer
{
    /// <summary>
    /// Interaction logic for InputPane.xaml
    /// </summary>
    public partial class InputPane : UserControl
    {
        public InputPane()
        {
            InitializeComponent();
        }

        public InputStream Input
        {
            get { return (InputStream)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        public static readonly DependencyProperty InputProperty =
            DependencyProperty.Register("Input", typeof(InputStream), typeof(InputPane), new PropertyMetadata(null));

        protected void OnGearClicked(object sender, RoutedEventArgs args)
        {

            // The clicked element becomes the placement target, so the popup can be placed next to
            // that gear button.
            Input.TriggerConfigRequest(new AudioConfigRequestEventArgs { PlacementTarget = sender as FrameworkElement, AudioStream = Input });

        }

        /// <summary>
        /// Returns the fader's own result; AudioMixerPane discards it.
        /// </summary>
        public int RenderVus()
        {
            return Fader.UpdateRender();
        }

        private void OnSoloClicked(object sender, RoutedEventArgs e)
        {
            bool soloAll = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            // Solo is toggled before the check below, so others are cleared only when this input
            // has just turned solo on; turning it off clears nothing.
            Input.Solo = !Input.Solo;
            if (Input.Solo && Input.ClearAllSolosButThis != null)      // this input is already asserting a solo
            {
                var solo = new ClearSoloEventArgs();
                // With Ctrl held, the request is ClearOutputOnly; otherwise it is ClearAll.
                solo.ClearType = soloAll ? ClearSoloEventArgs.ClearSoloType.ClearOutputOnly : ClearSoloEventArgs.ClearSoloType.ClearAll;

                Input.ClearAllSolosButThis(Input, solo);
            }
        }

        /// <summary>
        /// AudioMixerPane reads this from its first input pane and hides the VU row when it is
        /// below 150.
        /// </summary>
        public double FaderActualHeight
        {
            get { return Fader.ActualHeight; }
        }

        protected void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Matches AudioMixerPane's 250 px solo row threshold.
            if (this.ActualHeight < 250)
            {
                solo_talk.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                solo_talk.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
