/*
 * Panel for configuring a network input for one output, with its view model, output index and
 * title held in dependency properties so XAML can bind to them. On load it creates a
 * NetInputViewModel for OutputIndex if none was supplied and titles the panel by output. The close
 * button and user source changes are passed on, to the host through RequestCloseEvent and to the
 * view model respectively.
 */
namespace Modules2.Replay.WPF
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class NetInputConfigPanel : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised when the close button is clicked so the host can remove or hide the panel.
        /// </summary>
        public event EventHandler RequestCloseEvent;

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register( "ViewModel", typeof( NetInputViewModel ), typeof( NetInputConfigPanel ), new PropertyMetadata( null ) );
        public static readonly DependencyProperty OutputIndexProperty = DependencyProperty.Register( "OutputIndex", typeof( int ), typeof( NetInputConfigPanel ), new PropertyMetadata( 0 ) );
        /// <summary>
        /// The default title stays in place when OutputIndex is 2 or more.
        /// </summary>
        public static readonly DependencyProperty PanelDisplayNameProperty = DependencyProperty.Register( "PanelDisplayName", typeof( string ), typeof( NetInputConfigPanel ), new System.Windows.UIPropertyMetadata( "DSK Network Input" ) );

        public NetInputConfigPanel()
        {
            this.InitializeComponent( );
        }

        public NetInputViewModel ViewModel
        {
            get
            {
                return ( NetInputViewModel )GetValue( ViewModelProperty );
            }
            set
            {
                this.SetValue( ViewModelProperty, value );
            }
        }

        

        private void OnLoaded( object sender, System.EventArgs e )
        {
            if( this.ViewModel == null )
            {
                // The view model is built from OutputIndex as it is at load time, so OutputIndex
                // must be set before the panel loads.
                this.ViewModel = new NetInputViewModel( this.OutputIndex );
            }

            // For example, 0 gives "DSK A Network Input" and 1 gives "DSK B Network Input"; any
            // other value below 2, including a negative one, also gives B.
            if( this.OutputIndex < 2 )
            {
                this.PanelDisplayName = $"DSK {(this.OutputIndex == 0 ? "A" : "B" )} Network Input";
            }

        }

        private void OnCloseClicked( object sender, System.Windows.RoutedEventArgs e )
        {
            // With no subscribers the click does nothing.
            if( this.RequestCloseEvent != null )
            {
                this.RequestCloseEvent( this, System.EventArgs.Empty );
            }
        }

        public string PanelDisplayName
        {
            get
            {
                return (string)this.GetValue( PanelDisplayNameProperty );
            }
            set
            {
                this.SetValue( PanelDisplayNameProperty, value );
            }
        }

        public int OutputIndex
        {
            get
            {
                return (int)this.GetValue( OutputIndexProperty );
            }
            set
            {
                this.SetValue( OutputIndexProperty, value );
            }
        }

        private void OnVideoSourceChangedByUser( object sender, EventArgs e )
        {
            // A source change made before a view model exists is ignored.
            if( this.ViewModel != null )
            {
                this.ViewModel.NetInputSelectedByUser();
            }
        }
    }
}
