/*
 * Connects a transport bar and four gesture slots to ConfigurationManager. Loaded wires everything
 * once. Play, Stop, Record and Loop raise cancellable events whose handlers can veto the default
 * call, and play-speed choices are forwarded as text. Each slot's listen and reset requests are
 * mapped by sender to the matching primary, secondary, alternate or second-alternate call. A
 * listen request goes to a subscriber of the matching event or, when there is none, straight to
 * ConfigurationManager.
 */
using Components.UI.Styles;
using Framework.UI.Localization;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.Macros
{
    public partial class TransportControl : UserControl
    {
        /// <summary>
        /// In this class's code it is read only by OnPlayspeedSelectionChanged, which forwards no
        /// selections while it is true.
        /// </summary>
        public static readonly DependencyProperty HideGesturesProperty = DependencyProperty.Register("HideGestures", typeof(bool), typeof(TransportControl), new UIPropertyMetadata(false));

        /// <summary>
        /// Cancellable: a handler that sets Cancel suppresses the matching ConfigurationManager
        /// call.
        /// </summary>
        public event CancelEventHandler PlayClicked;
        public event CancelEventHandler StopClicked;
        public event CancelEventHandler RecordClicked;
        public event CancelEventHandler LoopClicked;
        /// <summary>
        /// When one of these four has a subscriber, it replaces the default record call for its
        /// slot rather than running before it.
        /// </summary>
        public event EventHandler PrimaryGestureClicked;
        public event EventHandler SecondaryGestureClicked;
        public event EventHandler AlternateGestureClicked;
        public event EventHandler SecondAlternateGestureClicked;

        public bool HideGestures
        {
            get
            {
                return (bool)GetValue(HideGesturesProperty);
            }
            set
            {
                SetValue(HideGesturesProperty, value);
            }
        }

        public TransportControl()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.Loaded += OnLoaded;
            }
            this.InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler keeps the wiring and combo items from being added twice if
            // Loaded fires again.
            this.Loaded -= OnLoaded;

            Gesture_1.IsListeningModeChanged += OnIsListeningModeChanged;
            Gesture_2.IsListeningModeChanged += OnIsListeningModeChanged;
            Gesture_3.IsListeningModeChanged += OnIsListeningModeChanged;
            Gesture_4.IsListeningModeChanged += OnIsListeningModeChanged;
            
            // The items are plain strings, so SelectedItem reaches SetPlayspeed as text such as
            // "50%" or the localized Snapshot label.
            this.Playspeed_Combobox.Items.Add("25%");
            this.Playspeed_Combobox.Items.Add("50%");
            this.Playspeed_Combobox.Items.Add("75%");
            this.Playspeed_Combobox.Items.Add("100%");
            this.Playspeed_Combobox.Items.Add("200%");
            this.Playspeed_Combobox.Items.Add("400%");
            this.Playspeed_Combobox.Items.Add(Strings.Snapshot);
            // The selection handler is attached only after the list is filled.
            this.Playspeed_Combobox.SelectionChanged += OnPlayspeedSelectionChanged;
            
            // Play acts on mouse release, Loop and Record on press; Stop's click mode is not set
            // here.
            Play_Toggle_Button.ClickMode = System.Windows.Controls.ClickMode.Release;
            Loop_Toggle_Button.ClickMode = System.Windows.Controls.ClickMode.Press;
            Rec_Toggle_Button.ClickMode = System.Windows.Controls.ClickMode.Press;
            
            this.Play_Toggle_Button.Click += OnPlayClicked;
            this.Loop_Toggle_Button.Click += OnLoopClicked;
            this.Rec_Toggle_Button.Click += OnRecordButtonClicked;
            this.Stop_Toggle_Button.Click += OnStopClicked;
            
            // reset button
            this.Gesture_1.CancelResetClicked += OnGestureResetClicked;
            this.Gesture_2.CancelResetClicked += OnGestureResetClicked;
            this.Gesture_3.CancelResetClicked += OnGestureResetClicked;
            this.Gesture_4.CancelResetClicked += OnGestureResetClicked;
            // Unlike the transport buttons, the global reset has no cancellable event and always
            // calls ConfigurationManager directly.
            this.reset_Button.Click += OnResetButtonClicked;
        }

        private void OnResetButtonClicked(object sender, RoutedEventArgs e)
        {
            ConfigurationManager.ResetToDefaultGestures();
        }

        private void OnPlayClicked(object sender, RoutedEventArgs e)
        {
            // Cancel starts false, so the call goes ahead unless a handler sets it. With no
            // subscribers Play runs directly; if a subscriber sets Cancel to true, Play is
            // skipped.
            CancelEventArgs eventArgs = new CancelEventArgs(false);

            if (PlayClicked != null)
            {
                PlayClicked(this, eventArgs);

                if (!eventArgs.Cancel)
                {
                    ConfigurationManager.Play();
                }
            }
            else
            {
                ConfigurationManager.Play();
            }
        }

        private void OnRecordButtonClicked(object sender, RoutedEventArgs e)
        {
            CancelEventArgs eventArgs = new CancelEventArgs(false);

            if (RecordClicked != null)
            {
                RecordClicked(this, eventArgs);

                if (!eventArgs.Cancel)
                {
                    // This button always calls Record with false.
                    ConfigurationManager.Record(false);
                }
            }
            else
            {
                ConfigurationManager.Record(false);
            }
        }

        private void OnStopClicked(object sender, RoutedEventArgs e)
        {
            CancelEventArgs eventArgs = new CancelEventArgs(false);

            if (this.StopClicked != null)
            {
                this.StopClicked(this, eventArgs);

                if (!eventArgs.Cancel)
                {
                    ConfigurationManager.Stop();
                }
            }
            else
            {
                ConfigurationManager.Stop();
            }
        }

        private void OnLoopClicked(object sender, RoutedEventArgs e)
        {
            // Detached while handling and re-attached afterwards, so a Click raised on the button
            // during this work is not handled reentrantly.
            Loop_Toggle_Button.Click -= OnLoopClicked;

            CancelEventArgs eventArgs = new CancelEventArgs(false);

            if (this.LoopClicked != null)
            {
                this.LoopClicked(this, eventArgs);

                if (!eventArgs.Cancel)
                {
                    // IsChecked is nullable; comparing with true maps both false and indeterminate
                    // to not looped.
                    ConfigurationManager.SetLooped(Loop_Toggle_Button.IsChecked == true);
                }
            }
            else
            {
                ConfigurationManager.SetLooped(Loop_Toggle_Button.IsChecked == true);
            }

            Loop_Toggle_Button.Click += OnLoopClicked;
        }

        private void OnPlayspeedSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.HideGestures)
            {
                // Detached around SetPlayspeed so a selection change made during that call does
                // not re-enter this handler.
                Playspeed_Combobox.SelectionChanged -= OnPlayspeedSelectionChanged;

                // A disabled combo box can still change selection programmatically; such changes
                // are not forwarded.
                if (Playspeed_Combobox.IsEnabled)
                {
                    // The "as string" cast yields null when nothing is selected.
                    ConfigurationManager.SetPlayspeed(Playspeed_Combobox.SelectedItem as string);
                }

                Playspeed_Combobox.SelectionChanged += OnPlayspeedSelectionChanged;
            }
        }

        private void OnIsListeningModeChanged(object sender, EventArgs e)
        {
            // The sender identifies the slot. The events are raised with this control as sender,
            // so subscribers can tell the slots apart only by which event fires.
            if (sender == this.Gesture_1)
            {
                if (PrimaryGestureClicked != null)
                {
                    PrimaryGestureClicked(this, EventArgs.Empty);
                }
                else
                {
                    ConfigurationManager.RecordPrimaryGesture();
                }
            }
            else if (sender == this.Gesture_2)
            {
                if (SecondaryGestureClicked != null)
                {
                    SecondaryGestureClicked(this, EventArgs.Empty);
                }
                else
                {
                    ConfigurationManager.RecordSecondaryGesture();
                }
            }
            else if (sender == this.Gesture_3)
            {
                if (AlternateGestureClicked != null)
                {
                    AlternateGestureClicked(this, EventArgs.Empty);
                }
                else
                {
                    ConfigurationManager.RecordAlternateGesture();
                }
            }
            else if (sender == this.Gesture_4)
            {
                if (SecondAlternateGestureClicked != null)
                {
                    SecondAlternateGestureClicked(this, EventArgs.Empty);
                }
                else
                {
                    ConfigurationManager.RecordSecondAlternateGesture();
                }
            }
        }

        private void OnGestureResetClicked(object sender, EventArgs e)
        {
            // No event can override a reset: each slot maps straight to its ConfigurationManager
            // call, and any other sender is ignored.
            if (sender == this.Gesture_1)
            {
                ConfigurationManager.CancelOrResetPrimaryGesture();
            }
            else if (sender == this.Gesture_2)
            {
                ConfigurationManager.CancelOrResetSecondaryGesture();
            }
            else if (sender == this.Gesture_3)
            {
                ConfigurationManager.CancelOrResetAlternateGesture();
            }
            else if (sender == this.Gesture_4)
            {
                ConfigurationManager.CancelOrResetSecondAlternateGesture();
            }
        }
    }
}
