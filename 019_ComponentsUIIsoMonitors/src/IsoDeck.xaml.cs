using Components.UI.Controls;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Components.UI.IsoMonitors
{
    /// <summary>
    /// Interaction logic for IsoDeck.xaml
    /// </summary>
    public partial class IsoDeck : UserControl
    {
        /// <summary>
        /// <para>
        /// Because this progress bar has to be really fine-grained,
        /// (the default frame period is 1/30 second)
        /// but we still only want to update it after the decimal point
        /// stops changing, because there's no reason to update the
        /// seconds before the number of elapsed seconds have changed,
        /// we want to make sure not to keep updating it constantly.
        /// </para>
        /// <para>
        /// It's tempting to just defer the update, but then it doesn't
        /// update for a while and you get the jerky motion that we're
        /// trying to get away from this in the first place.
        /// </para>
        /// <para>
        /// So the odd-looking constant 16 below establishes a reasonable
        /// maximum frequency that we know will be less that the 30fps
        /// full frame rate (60i) and which will give the apppearance
        /// of reasonably smooth progress down to the double in
        /// the backend of the deck.
        /// </para>
        /// </summary>
        public const int ProgressUpdatesPerSecond = 16;
        
        /// <summary>
        /// the seconds the progress bar should be fully removed after getting to the end
        /// </summary>
        public const int ClearProgressSeconds = 10;

        /// <summary>
        /// Set through TimeCodeOverlord so the TimeChanged subscription follows it.
        /// </summary>
        private TimeCodeDisplay _TimeCodeOverlord;
        /// <summary>
        /// Lower-cased prefix of the currently attached play/stop states, or null when nothing is
        /// attached.
        /// </summary>
        private string _AttachedToState;

        // brushes
        private Brush _TenFgdBrush;
        private Brush _FiveFgdBrush;
        private Brush _NormalFgdBrush;
        private Brush _TenBkgdBrush;
        private Brush _FiveBkgdBrush;
        private Brush _NormalBkgdBrush;

        // Timer keeping track of the last time we updated that we can check to make sure we don't clear too soon
        DispatcherTimer _ClearProgressTimer;

        // just for a little bit
        DispatcherTimer _DeferProcessTimer;

        // fade of the progress when we complete
        Storyboard _FadeOffStoryboard;

        // last time we updated the progress - we can use this to make sure that
        // we don't update too much and lock the manual clip selector
        private DateTime _LastProgressUpdate = DateTime.MinValue;

        public IsoDeck()
        {
            InitializeComponent();            
            _TenFgdBrush = (Brush)FindResource("10SecsProgressForegroundBrush");
            _FiveFgdBrush = (Brush)FindResource("5SecsProgressForegroundBrush");
            _NormalFgdBrush = (Brush)FindResource("NormalProgressForegroundBrush");

            _TenBkgdBrush = (Brush)FindResource("10SecsProgressBackgroundBrush");
            _FiveBkgdBrush = (Brush)FindResource("5SecsProgressBackgroundBrush");
            _NormalBkgdBrush = (Brush)FindResource("NormalProgressBackgroundBrush");

            // The interval is set each time the timer starts, in ProcessTimeChanged.
            _ClearProgressTimer = new DispatcherTimer();
            _ClearProgressTimer.Tick += new EventHandler(ProcessClearProgress);
        }
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(IsoDeck), new PropertyMetadata(""));
       public string Title
       {
           get { return (string)GetValue(TitleProperty); }
           set { SetValue(TitleProperty, value); }
       }

        public static readonly DependencyProperty SwitcherIoNameProperty =
            DependencyProperty.Register(
                                        "SwitcherIoName",
                                        typeof(string),
                                        typeof(IsoDeck),
            new UIPropertyMetadata(
                                        "",
                                        SwitcherIoNameChanged
                                       )
            );

        public string SwitcherIoName
        {
            get { return (string)GetValue(SwitcherIoNameProperty); }

            set
            {
                SetValue(SwitcherIoNameProperty, value);
            }
        }

        /// <summary>
        /// Every button handler does nothing unless a MediaBin is set.
        /// </summary>
        public bool ControlsMediaBin
        {
            get { return (MediaBin != null); }
        }

        public static readonly DependencyProperty MediaBinProperty =
            DependencyProperty.Register(
                                        "MediaBin",
                                        typeof(IHasDeck),
                                        typeof(IsoDeck),

                                        new UIPropertyMetadata(
                                                                null
                                                              )
                                       );

        public IHasDeck MediaBin
        {
            get { return (IHasDeck)GetValue(MediaBinProperty); }
            set
            {
                SetValue(MediaBinProperty, value);
            }
        }

        /// <summary>
        /// Time Code display for the deck overlording
        /// </summary>
        public TimeCodeDisplay TimeCodeOverlord
        {
            get
            {
                return _TimeCodeOverlord;
            }
            set
            {
                TimeCodeDisplay prev = _TimeCodeOverlord;
                _TimeCodeOverlord = value;
                if (prev != null)
                {
                    // Unhooks the previous display so it no longer drives this progress bar.
                    prev.TimeChanged -= OnTimeChanged;
                }

                if (_TimeCodeOverlord != null)
                {
                    _TimeCodeOverlord.TimeChanged += OnTimeChanged;
                    // Draws the progress for the new display at once, without waiting for its
                    // first TimeChanged.
                    ProcessTimeChanged();
                }
            }
        }

        /// <summary>
        /// External play action - can use this to keep the toggle button in sync
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PlayChanged(object sender, UI.Shortcuts.FeedbackEventArgs e)
        {
            bool value = false;
            // Accepts bool or int, where any non-zero int means on. Other types give false.
            if (e.Value.GetType() == typeof(bool))
            {
                value = (bool)e.Value;
            }
            else if (e.Value.GetType() == typeof(int))
            {
                value = ((int)e.Value) != 0;
            }
            
            // Unchecked is detached so an external "off" can clear the box. Otherwise
            // PlayUnchecked would re-check it straight away.
            PlayButton.Unchecked -= PlayUnchecked;
            PlayButton.IsChecked = value;
            PlayButton.Unchecked += PlayUnchecked;
        }

        /// <summary>
        /// External stop action - can use this to keep the toggle button in sync
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void StopChanged(object sender, UI.Shortcuts.FeedbackEventArgs e)
        {
            bool value = false;
            if (e.Value.GetType() == typeof(bool))
            {
                value = (bool)e.Value;
            }
            else if (e.Value.GetType() == typeof(int))
            {
                value = ((int)e.Value) != 0;
            }
            // Same detach as PlayChanged, so PauseUnchecked does not undo the external state.
            PauseButton.Unchecked -= PauseUnchecked;
            PauseButton.IsChecked = value;
            PauseButton.Unchecked += PauseUnchecked;
        }

        /// <summary>
        /// Detaches the play/stop state listeners. Call it before dropping the control.
        /// </summary>
        public void Cleanup()
        {
            // on switch of switcherio state prefix, change tally listener
            if (!String.IsNullOrEmpty(SwitcherIoName))
            {
                RemoveFromStates(SwitcherIoName);
            }
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            // on switch of switcherio state prefix, change tally listener
            if (!String.IsNullOrEmpty(SwitcherIoName)
              && !String.Equals(_AttachedToState, SwitcherIoName, StringComparison.OrdinalIgnoreCase))
            {
                AttachToStates(SwitcherIoName);
            }
        }

        private void OnTimeChanged(object sender, TimeDisplayChangedEventArgs args)
        {
            ProcessTimeChanged();
        }

        /// <summary>
        /// Returns true when the bar was actually updated or hidden. It returns false when
        /// throttled, and the deferred timer keys off that result.
        /// </summary>
        private bool ProcessTimeChanged( bool deferIfThrottled = true )
        {
            if(TimeCodeOverlord == null)
            {
                return false;
            }

            // Seconds elapsed from the display's minimum.
            double elapsedSeconds = TimeCodeOverlord.Seconds - TimeCodeOverlord.CalculatedMinimum;
            // Throttles to one update per 1000/16 ms, which is 62 ms after integer division. At
            // zero or negative elapsed time the throttle is skipped, so a reset always draws at
            // once.
            if((_LastProgressUpdate+TimeSpan.FromMilliseconds(1000/IsoDeck.ProgressUpdatesPerSecond))>DateTime.Now && elapsedSeconds>0)
            {
                // too frequent - to keep the experience as smooth as possible, defer this update
               
                // if we have a timer and it's waiting, wait some more - the following code will always re-run and restart
                if(_DeferProcessTimer == null)
                {
                    // create a new one
                    _DeferProcessTimer = new DispatcherTimer();
                    // The timer keeps ticking at the throttle period until an update goes through.
                    // Only then does it stop and clear itself.
                    _DeferProcessTimer.Interval = TimeSpan.FromMilliseconds(1000/IsoDeck.ProgressUpdatesPerSecond);
                    _DeferProcessTimer.Tick += delegate(object obj, EventArgs send)
                    {
                        if (ProcessTimeChanged(false))
                        {
                            _DeferProcessTimer.Stop();
                            _DeferProcessTimer = null;
                        }
                    };
                    _DeferProcessTimer.Start();
                }
                else
                {
                    // existing timer - restart it - basically debounce
                    _DeferProcessTimer.Stop();
                    _DeferProcessTimer.Start();
                }

                return false;
            }

            // Hides the bar when there is no timecode text or no positive maximum. This also keeps
            // a zero maximum out of the division below.
            if (string.IsNullOrEmpty(TimeCodeOverlord.OutputString) || TimeCodeOverlord.CalculatedMaximum <= 0)
            {
                ProgressContainer.Opacity = 0;
                return true;
            }
            // The finished fade keeps holding Opacity at 0. It must be removed, or setting Opacity
            // to 1 would have no visible effect.
            if (_FadeOffStoryboard != null)
            {
                _FadeOffStoryboard.Remove();
                _FadeOffStoryboard = null;
            }
            ProgressContainer.Opacity = 1;

            // For example, 15 s elapsed of a 60 s maximum gives 0.25. On a 200 px background that
            // is a 50 px foreground.
            double progressRatio = (double)elapsedSeconds / TimeCodeOverlord.CalculatedMaximum;

            ProgressForeground.Width = Math.Max(0, ProgressBackground.ActualWidth * progressRatio);

            if (TimeCodeOverlord.TimecodeBrush == TimecodeBrush.TenSeconds)
            {
                ProgressForeground.Background = _TenFgdBrush;
                ProgressBackground.Background = _TenBkgdBrush;
            }
            else if (TimeCodeOverlord.TimecodeBrush == TimecodeBrush.FiveSeconds)
            {
                ProgressForeground.Background = _FiveFgdBrush;
                ProgressBackground.Background = _FiveBkgdBrush;
            }
            else
            {
                ProgressForeground.Background = _NormalFgdBrush;
                ProgressBackground.Background = _NormalBkgdBrush;
            }

            // The time is only recorded once the bar is at least 1 px wide. Near-zero updates are
            // therefore not throttled and do not push back the fade.
            if (ProgressForeground.Width >= 1)
            {
                _LastProgressUpdate = DateTime.Now;
            }


            // if we aren't already set up to clear the progress, do so - otherwise don't bother
            if (!_ClearProgressTimer.IsEnabled)
            {
                _ClearProgressTimer.Interval = TimeSpan.FromSeconds(ClearProgressSeconds);
                _ClearProgressTimer.Start();
            }
            return true;
        }

        private void ProcessClearProgress(object sender, EventArgs args)
        {
            // The fade starts only after ClearProgressSeconds with no visible update.
            if (_LastProgressUpdate + TimeSpan.FromSeconds(ClearProgressSeconds) <= DateTime.Now )
            {
                _FadeOffStoryboard = FindResource("FadeOffProgress") as Storyboard;
                if (_FadeOffStoryboard != null)
                {
                    _FadeOffStoryboard.Begin();
                }
                _ClearProgressTimer.Stop();
            }
            else
            {   // keep going until enough time has elapsed since the last update
                // Waits only the remaining time. For example, a last update 4 s ago gives a 6 s
                // interval.
                _ClearProgressTimer.Interval = TimeSpan.FromSeconds(ClearProgressSeconds)-DateTime.Now.Subtract(_LastProgressUpdate);
            }
        }

        /// <summary>
        /// Handling the preview mouse-down runs the deck command on the press and keeps the button
        /// from also raising Click. The other MouseDown handlers follow the same pattern.
        /// </summary>
        private void BackMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if(ControlsMediaBin)
            {
                MediaBin.DeckPrevClip();
                e.Handled = true;
            }
        }

        private void ForwardMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ControlsMediaBin)
            {
                MediaBin.DeckNextClip();
                e.Handled = true;
            }
        }

        private void PauseMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ControlsMediaBin)
            {
                MediaBin.DeckStop();
                e.Handled = true;
            }
        }

        private void PlayMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ControlsMediaBin)
            {
                MediaBin.DeckPlay();
                e.Handled = true;
            }
        }

        private void LabelMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ControlsMediaBin)
            {
                // IsChecked is nullable. Null counts as not playing, so a click on the label
                // starts playback.
                if ((PlayButton.IsChecked.HasValue) && (PlayButton.IsChecked.Value))
                {
                    MediaBin.DeckStop();
                }
                else
                {
                    MediaBin.DeckPlay();
                }
                e.Handled = true;
            }
        }

        private void PlayClick(object sender, RoutedEventArgs e)
        {
            if (ControlsMediaBin)
            {
                MediaBin.DeckPlay();
                e.Handled = true;
            }
        }

        /// <summary>
        /// The box cannot be unchecked by the user. Only PlayChanged, with this handler detached,
        /// can clear it.
        /// </summary>
        private void PlayUnchecked(object sender, RoutedEventArgs e)
        {
            PlayButton.IsChecked = true;
        }


        /// <summary>
        /// Same rule as PlayUnchecked, for the pause box.
        /// </summary>
        private void PauseUnchecked(object sender, RoutedEventArgs e)
        {
            PauseButton.IsChecked = true;
        }

        private void PauseClick(object sender, RoutedEventArgs e)
        {
            if (ControlsMediaBin)
            {
                MediaBin.DeckStop();
                e.Handled = true;
            }
        }

        private void BackClick(object sender, RoutedEventArgs e)
        {
            if (ControlsMediaBin)
            {
                MediaBin.DeckPrevClip();
                e.Handled = true;
            }
        }

        private void ForwardClick(object sender, RoutedEventArgs e)
        {
            if (ControlsMediaBin)
            {
                MediaBin.DeckNextClip();
                e.Handled = true;
            }
        }

        private static void SwitcherIoNameChanged(
                                                    DependencyObject o,
                                                    DependencyPropertyChangedEventArgs e
                                                 )
        {
            string newValue = e.NewValue as string;
            string oldValue = e.OldValue as string;
            IsoDeck ctrl = o as IsoDeck;
            if (ctrl == null)
            {
                return;
            }

            // on switch of switcherio state prefix, change tally listener
            if (!string.IsNullOrEmpty(oldValue))
            {
                ctrl.RemoveFromStates(oldValue);
            }
            if (!string.IsNullOrEmpty(newValue))
            {
                ctrl.AttachToStates(newValue);
            }
        }
        
        private void AttachToStates(string prefix)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {   
                // Default behaviour set for design mode
                return;
            }

            // State names are lower-cased, giving "<prefix>_play" and "<prefix>_stop".
            // RemoveFromStates builds the names the same way, so they match.
            prefix = prefix.ToLower();
            string playIoName = prefix  + "_play";
            string stopIoName = prefix  + "_stop";
            
            Shortcuts.Shortcuts shortcuts = Shortcuts.Shortcuts.GetShortcuts();
            shortcuts.AttachToStateChange(playIoName, PlayChanged);
            shortcuts.AttachToStateChange(stopIoName, StopChanged);

            _AttachedToState = prefix;
        }

        private void RemoveFromStates(string oldPrefix)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {   
                // Default behaviour set for design mode
                return;
            }

            oldPrefix = oldPrefix.ToLower();
            string playIoName = oldPrefix  + "_play";
            string stopIoName = oldPrefix  + "_stop";

            Shortcuts.Shortcuts shortcuts = Shortcuts.Shortcuts.GetShortcuts();
            shortcuts.RemoveFromStateChange(playIoName, PlayChanged);
            shortcuts.RemoveFromStateChange(stopIoName, StopChanged);

            _AttachedToState = null;
        }
    }
}
