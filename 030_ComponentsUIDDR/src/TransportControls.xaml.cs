/*
 * A WPF user control whose Play and Stop toggle buttons and Forward and Backward actions become
 * events for a host to handle. Its time, range and playback state are exposed as dependency
 * properties. Programmatic calls such as Play and Stop first check m_Enabled: when the control is
 * disabled they only raise ButtonsCleared. IsSilent suppresses most events from programmatic
 * calls, but mouse and click handlers raise events regardless. Clicking Play or Stop rebinds that
 * button's IsChecked one-way to IsPlaying or Stopped, so afterwards the checked state follows
 * those properties rather than the click.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

#endregion
namespace Components.UI.DDR
{
    /// <summary>
    /// Interaction logic for TransportControls.xaml
    /// </summary>
    public partial class TransportControls : UserControl
    {
        /// <summary>
        /// Set by Disable and Enable. While false, each transport method returns after
        /// ClearAllButtons.
        /// </summary>
        private bool m_Enabled = true;
        #region public properties
        #region dependency properties

        public bool UsePlaylistDuration
        {
            get { return (bool)GetValue(UsePlaylistDurationProperty); }
            set { SetValue(UsePlaylistDurationProperty, value); }
        }

        /// <summary>
        /// Registered with a default of true.
        /// </summary>
        public bool HasPlayback
        {
            get { return (bool)GetValue(HasPlaybackProperty); }
            set { SetValue(HasPlaybackProperty, value); }
        }
        #endregion
        /// <summary>
        /// When true, programmatic Play skips checking the button, and Stop, StopAndGoToBeginning,
        /// Forward, Backward and ClearAllButtons raise no events. The mouse handlers ignore it.
        /// </summary>
        public bool IsSilent { get; set; }

        /// <summary>
        /// Specifies the current minimum value for the time
        /// </summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Specifies the current maximum value for the time
        /// </summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Specifies the current time in seconds
        /// </summary>
        public double Seconds
        {
            get { return (double)GetValue(SecondsProperty); }
            set { SetValue(SecondsProperty, value); }
        }
        
        /// <summary>
        /// Lets us sum up more than one track's worth of time by adding the current playlist time to the playlist time
        /// </summary>
        public double PlaylistTimeToAdd
        {
            get { return (double)GetValue(PlaylistTimeToAddProperty); }
            set { SetValue(PlaylistTimeToAddProperty, value); }
        }

        /// <summary>
        /// Shares the OnSecondsChanged callback with Seconds and PlaylistTimeToAdd.
        /// </summary>
        public double TotalPlaylistTime
        {
            get { return (double)GetValue(TotalPlaylistTimeProperty); }
            set { SetValue(TotalPlaylistTimeProperty, value); }
        }
        /// <summary>
        /// countdown the clip or not
        /// </summary>
        public bool Countdown
        {
            get { return (bool)GetValue(CountDownProperty); }
            set { SetValue(CountDownProperty, value); }
        }

        public bool IsWarningColorOn
        {
            get { return (bool)GetValue(IsWarningColorOnProperty); }
            set { SetValue(IsWarningColorOnProperty, value); }
        }

        public bool WarningColorEnabled
        {
            get { return (bool)GetValue(WarningColorEnabledProperty); }
            set { SetValue(WarningColorEnabledProperty, value); }
        }

        public string ShortcutsPrefix
        {
            get { return (string)GetValue(ShortcutsPrefixProperty); }
            set { SetValue(ShortcutsPrefixProperty, value); }
        }

        /// <summary>
        /// After the first Play click, the Play button's IsChecked is bound one-way to IsPlaying on
        /// the element named TheTransportItself.
        /// </summary>
        public bool IsPlaying
        {
            get { return (bool)GetValue(IsPlayingProperty); }
            set { SetValue(IsPlayingProperty, value); }
        }

        /// <summary>
        /// After the first Stop click, the Stop button's IsChecked is bound one-way to this
        /// property in the same way.
        /// </summary>
        public bool Stopped
        {
            get { return (bool)GetValue(StoppedProperty); }
            set { SetValue(StoppedProperty, value); }
        }

        #endregion

        #region constructors

        public TransportControls()
        {
            // Set before InitializeComponent, so any handler that fires while the XAML loads sees
            // a defined value.
            IsSilent = false;
            InitializeComponent();
        }

        #endregion

        #region dependency property wiring

        /// <summary>
        /// Dependency properties
        /// </summary>
        public static DependencyProperty SecondsProperty;
        public static DependencyProperty MaximumProperty;
        public static DependencyProperty MinimumProperty;
        public static DependencyProperty PlaylistTimeToAddProperty;
        public static DependencyProperty TotalPlaylistTimeProperty;
        public static readonly DependencyProperty ShortcutsPrefixProperty;
        public static readonly DependencyProperty IsPlayingProperty;
        public static readonly DependencyProperty StoppedProperty;
        public static readonly DependencyProperty IsWarningColorOnProperty;
        public static readonly DependencyProperty WarningColorEnabledProperty;
        public static readonly DependencyProperty CountDownProperty;
        public static readonly DependencyProperty UsePlaylistDurationProperty;
        public static readonly DependencyProperty HasPlaybackProperty;

        /// <summary>
        /// Static initializer for the transport buttons portion of the control.
        /// </summary>
        static TransportControls()
        {
            ShortcutsPrefixProperty = DependencyProperty.Register("ShortcutsPrefix", typeof(string), typeof(TransportControls), new UIPropertyMetadata(""));
            IsPlayingProperty       = DependencyProperty.Register("IsPlaying", typeof(bool), typeof(TransportControls));
            StoppedProperty         = DependencyProperty.Register("Stopped", typeof(bool), typeof(TransportControls));

            IsWarningColorOnProperty = DependencyProperty.Register("IsWarningColorOn", typeof(bool), typeof(TransportControls));
            WarningColorEnabledProperty = DependencyProperty.Register("WarningColorEnabled", typeof(bool), typeof(TransportControls));
            CountDownProperty = DependencyProperty.Register("CountDown", typeof(bool), typeof(TransportControls), new PropertyMetadata(true));
            UsePlaylistDurationProperty = DependencyProperty.Register("UsePlaylistDuration", typeof(bool), typeof(TransportControls), new UIPropertyMetadata(false));
            HasPlaybackProperty = DependencyProperty.Register("HasPlayback", typeof(bool), typeof(TransportControls), new PropertyMetadata(true));

            // Each registration gets its own metadata instance, because WPF does not let one
            // metadata object be attached to two properties.
            PropertyMetadata metadata = new PropertyMetadata(0.0);
            MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(TransportControls), metadata);

            PropertyMetadata minMetadata = new PropertyMetadata(0.0);
            MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(TransportControls), minMetadata);

            // Seconds, PlaylistTimeToAdd and TotalPlaylistTime all default to 0.0 and share
            // OnSecondsChanged.
            PropertyMetadata secMetadata = new PropertyMetadata(0.0, OnSecondsChanged);
            SecondsProperty = DependencyProperty.Register("Seconds", typeof(double), typeof(TransportControls), secMetadata);

            PropertyMetadata playlistMetadata = new PropertyMetadata(0.0, OnSecondsChanged);
            PlaylistTimeToAddProperty = DependencyProperty.Register("PlaylistTimeToAdd", typeof(double), typeof(TransportControls), playlistMetadata);

            PropertyMetadata totalTimeMetadata = new PropertyMetadata(0.0, OnSecondsChanged);
            TotalPlaylistTimeProperty = DependencyProperty.Register("TotalPlaylistTime", typeof(double), typeof(TransportControls), totalTimeMetadata);
        }

        /// <summary>
        /// Static change callback for the three time properties. Its body is empty, so a change to
        /// them does no extra work in this class.
        /// </summary>
        protected static void OnSecondsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// Returns true only when neither Play nor Stop is checked. It reads IsChecked.Value, so it
        /// expects both buttons to hold a non-null checked state; Value on a null state throws.
        /// </summary>
        public bool IsDisabled()
        {
            if (PlayButton.IsChecked.Value || StopButton.IsChecked.Value)
                return false;
            return true;
        }

        public void Play()
        {
            // A disabled control turns every transport request into a ButtonsCleared notification.
            if (m_Enabled == false)
            {
                this.ClearAllButtons();
                return;
            }
            // Checks the Play button only if it is not already checked. Any reaction depends on
            // handlers wired to the button's checked state.
            if (!PlayButton.IsChecked.Value && !IsSilent)
            {
                PlayButton.IsChecked = true;
            }
        }

        public void Stop()
        {
            if (m_Enabled == false)
            {
                this.ClearAllButtons();
                return;
            }
            // Checking the Stop button is not gated by IsSilent. Only a second Stop while already
            // stopped raises StopReclickedEvent.
            if (!StopButton.IsChecked.Value)
            {
                StopButton.IsChecked = true;
            }
            else
            {
                if (StopReclickedEvent != null && !IsSilent)
                {
                    StopReclickedEvent(this, new EventArgs());
                }
            }
        }

        public void StopAndGoToBeginning()
        {
            if (m_Enabled == false)
            {
                this.ClearAllButtons();
                return;
            }
            if (!StopButton.IsChecked.Value)
            {
                StopButton.IsChecked = true;
            }
            // Unlike Stop, this raises StopReclickedEvent even on the call that has just checked
            // the button, so a host can rewind on every call.
            if (StopReclickedEvent != null && !IsSilent)
            {
                StopReclickedEvent(this, new EventArgs());
            }
        }

        public void Forward()
        {
            if (m_Enabled == false)
            {
                this.ClearAllButtons();
                return;
            }
            if (ForwardClickedEvent != null && !IsSilent)
            {
                ForwardClickedEvent(this, new EventArgs());
            }
        }

        public void Backward()
        {
            if (m_Enabled == false)
            {
                this.ClearAllButtons();
                return;
            }
            if (BackwardClickedEvent != null && !IsSilent)
            {
                BackwardClickedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Does not itself uncheck any button. It only notifies the host through ButtonsCleared,
        /// unless IsSilent is set.
        /// </summary>
        public void ClearAllButtons()
        {
            if (ButtonsCleared != null && !IsSilent)
            {
                ButtonsCleared(this, new EventArgs());
            }
        }

        /// <summary>
        /// Captures whether Play or Stop was checked before clearing, so the caller can restore
        /// playback later. Turning off hit testing stops mouse input to the two buttons, while
        /// Forward and Backward stay clickable.
        /// </summary>
        public bool Disable()
        {
            var retVal = PlayButton.IsChecked.Value || StopButton.IsChecked.Value;
            this.ClearAllButtons();

            m_Enabled = false;
            this.PlayButton.IsHitTestVisible = false;
            this.StopButton.IsHitTestVisible = false;

            return retVal;
        }
        
        /// <summary>
        /// Returns true only when the control actually switches from disabled to enabled. A
        /// repeated call returns false and changes nothing.
        /// </summary>
        public bool Enable()
        {
            if ( ! m_Enabled )
            {
                m_Enabled = true;
                this.PlayButton.IsHitTestVisible = true;
                this.StopButton.IsHitTestVisible = true;
                return true;
            }
            return false;
        }
        #region event forwarders
        /// <summary>
        /// Raised with this control as sender and an empty EventArgs. Each raise checks for null,
        /// so no subscriber is required.
        /// </summary>
        public event EventHandler PlayCheckedEvent;
        public event EventHandler StopCheckedEvent;
        public event EventHandler ForwardClickedEvent;
        public event EventHandler BackwardClickedEvent;
        public event EventHandler StopReclickedEvent;
        public event EventHandler ButtonsCleared;

        private void PlayChecked(object sender, RoutedEventArgs e)
        {
         
        }

        private void StopChecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Raises StopCheckedEvent whether or not the control is silent. Marking the event handled
        /// stops it bubbling to parent elements.
        /// </summary>
        private void StopMouseDown(object sender, RoutedEventArgs e)
        {
            if (StopCheckedEvent != null)
            {
                StopCheckedEvent(this, new EventArgs());
            }
            e.Handled = true;
        }

        private void PlayMouseDown(object sender, RoutedEventArgs e)
        {
            if (PlayCheckedEvent != null)
            {
                PlayCheckedEvent(this, new EventArgs());
            }
            e.Handled = true;
        }

        /// <summary>
        /// Each click replaces the button's IsChecked binding with a one-way binding to IsPlaying.
        /// The toggle then shows the bound state instead of its own click-toggled value.
        /// </summary>
        private void PlayClick(object sender, RoutedEventArgs e)
        {
            PlayButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsPlaying") { ElementName = "TheTransportItself", Mode = BindingMode.OneWay });
            if (PlayCheckedEvent != null)
            {
                PlayCheckedEvent(this, new EventArgs());
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same pattern as PlayClick: the Stop button's checked state is bound one-way to Stopped,
        /// then StopCheckedEvent is raised and the event is marked handled.
        /// </summary>
        private void StopClick(object sender, RoutedEventArgs e)
        {
            StopButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("Stopped") { ElementName = "TheTransportItself", Mode = BindingMode.OneWay });
            if (StopCheckedEvent != null)
            {
                StopCheckedEvent(this, new EventArgs());
            }
            e.Handled = true;
        }

        /// <summary>
        /// Raises ForwardClickedEvent without checking IsSilent or m_Enabled. The event is not
        /// marked handled, so it keeps bubbling.
        /// </summary>
        private void ForwardClicked(object sender, RoutedEventArgs e)
        {
            if (ForwardClickedEvent != null)
            {
                ForwardClickedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Mirrors ForwardClicked: raises BackwardClickedEvent regardless of IsSilent or m_Enabled,
        /// and leaves the event unhandled so it keeps bubbling.
        /// </summary>
        private void BackwardClicked(object sender, RoutedEventArgs e)
        {
            if (BackwardClickedEvent != null)
            {
                BackwardClickedEvent(this, new EventArgs());
            }
        }
        #endregion //event forwarders
    }
}
