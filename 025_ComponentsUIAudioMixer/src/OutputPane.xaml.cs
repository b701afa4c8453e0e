using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace Components.UI.AudioMixer
{
    public partial class OutputPane : UserControl
    {

        public OutputPane()
        {
            InitializeComponent();
        }

        public OutputStream Output
        {
            get { return (OutputStream)GetValue(OutputProperty); }
            set { SetValue(OutputProperty, value); }
        }
        public static readonly DependencyProperty OutputProperty = DependencyProperty.Register("Output", typeof(OutputStream), typeof(OutputPane), new PropertyMetadata(null));

        /// <summary>
        /// Does not open the config panel itself; it raises a request on the stream so the mixer
        /// decides placement, with the gear as the anchor. Output must be set before the gear is
        /// clicked.
        /// </summary>
        protected void OnGearClicked(object sender, RoutedEventArgs args)
        {
            // ask the mixer if it want to use the default animated behavior
            Output.TriggerConfigRequest(new AudioConfigRequestEventArgs() { PlacementTarget = sender as FrameworkElement, AudioStream = Output });
        }

        protected void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Below 250 px of height the solo/talk row is collapsed so the fader row, the only
            // star-sized row, keeps its space.
            if (ActualHeight < 250.0)
            {
                solo_talk.Visibility = Visibility.Collapsed;                
            }
            else
            {
                solo_talk.Visibility = Visibility.Visible;
            }
        }

        //----------------------------------------------------------------------------
        /// <summary>
        /// called on render, updates all the faders tooltips an renders the analog vu, returns the number of rendered channels
        /// </summary>
        //----------------------------------------------------------------------------
        public int RenderVus()
        {
            // Returns the count reported by the fader control, which the render loop can use to
            // tally rendered channels.
            return Fader.UpdateRender();
        }
    }
}
