/*
 * Presents one editable gesture slot. A click on its area asks the owner to start listening for a
 * new gesture, a click on its conflict label jumps to the next conflicting gesture, and its reset
 * button reports a cancel or reset request. The control records nothing itself: it only raises
 * IsListeningModeChanged and CancelResetClicked, and the values it shows, such as IsListening and
 * GestureText, are set from outside. Property-changed callbacks keep CanCancelOrReset in step with
 * the text and listening state. They also re-arm the press handler once IsListening returns to
 * false, because the release path removes it.
 */
using Components.UI.Styles;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Macros
{
    public partial class GestureControl : UserControl
    {
        /// <summary>
        /// Every change to the text reruns the CanCancelOrReset rule in
        /// OnGestureTextPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty GestureTextProperty = DependencyProperty.Register("GestureText", typeof(string), typeof(GestureControl), new UIPropertyMetadata(string.Empty, OnGestureTextPropertyChanged));
        public static readonly DependencyProperty IsConflictedProperty = DependencyProperty.Register("IsConflicted", typeof(bool), typeof(GestureControl), new UIPropertyMetadata(false));
        public static readonly DependencyProperty LearningTextProperty = DependencyProperty.Register("LearningText", typeof(string), typeof(GestureControl), new UIPropertyMetadata("Listening ..."));
        public static readonly DependencyProperty LearnErrorTextProperty = DependencyProperty.Register("LearnErrorText", typeof(string), typeof(GestureControl), new UIPropertyMetadata("Invalid Key Combo"));
        /// <summary>
        /// The metadata default is a single Gesture object created once at registration, so every
        /// instance that never sets Gesture reads that same object.
        /// </summary>
        public static readonly DependencyProperty GestureProperty = DependencyProperty.Register("Gesture", typeof(Gesture), typeof(GestureControl), new UIPropertyMetadata(new Gesture(GestureType.Keyboard, string.Empty)));
        /// <summary>
        /// Its callback recomputes CanCancelOrReset and, on a change to false, restores the press
        /// handler that the release path removed.
        /// </summary>
        public static readonly DependencyProperty IsListeningProperty = DependencyProperty.Register("IsListening", typeof(bool), typeof(GestureControl), new UIPropertyMetadata(false, OnIsListeningPropertyChanged));
        /// <summary>
        /// The callback reruns the same CanCancelOrReset rule; HasLearnError's own value does not
        /// enter that rule.
        /// </summary>
        public static readonly DependencyProperty HasLearnErrorProperty = DependencyProperty.Register("HasLearnError", typeof(bool), typeof(GestureControl), new UIPropertyMetadata(false,OnLearnErrorPropertyChanged));
        public static readonly DependencyProperty CanCancelOrResetProperty = DependencyProperty.Register("CanCancelOrReset", typeof(bool), typeof(GestureControl), new UIPropertyMetadata(false));
        /// <summary>
        /// False by default, so both mouse handlers ignore clicks until the owner enables
        /// listening.
        /// </summary>
        public static readonly DependencyProperty CanListenProperty = DependencyProperty.Register("CanListen", typeof(bool), typeof(GestureControl), new UIPropertyMetadata(false));
        /// <summary>
        /// Press and Hover act on mouse down; any other mode, such as Release, defers the listen
        /// request to the mouse-up handler.
        /// </summary>
        public static readonly DependencyProperty ClickModeProperty = DependencyProperty.Register("ClickMode", typeof(ClickMode), typeof(GestureControl), new UIPropertyMetadata(ClickMode.Press));
        /// <summary>
        /// Passed with GestureText to ConfigurationManager when the conflict label is clicked.
        /// </summary>
        public static readonly DependencyProperty GestureTypeProperty = DependencyProperty.Register("GestureType", typeof(GestureType), typeof(GestureControl), new UIPropertyMetadata(GestureType.Keyboard));

        /// <summary>
        /// Raised from OnCancelResetClicked on a left mouse down over Clear_X_button; that mouse
        /// event is not marked handled.
        /// </summary>
        public event EventHandler CancelResetClicked;
        /// <summary>
        /// Raised when a click asks to start listening; the control itself does not set
        /// IsListening.
        /// </summary>
        public event EventHandler IsListeningModeChanged;

        public string GestureText
        {
            get
            {
                return (string)GetValue(GestureTextProperty);
            }
            set
            {
                SetValue(GestureTextProperty, value);
            }
        }

        public bool IsConflicted
        {
            get
            {
                return (bool)GetValue(IsConflictedProperty);
            }
            set
            {
                SetValue(IsConflictedProperty, value);
            }
        }

        public string LearningText
        {
            get
            {
                return (string)GetValue(LearningTextProperty);
            }
            set
            {
                SetValue(LearningTextProperty, value);
            }
        }

        public string LearnErrorText
        {
            get
            {
                return (string)GetValue(LearnErrorTextProperty);
            }
            set
            {
                SetValue(LearnErrorTextProperty, value);
            }
        }

        public bool IsListening
        {
            get
            {
                return (bool)GetValue(IsListeningProperty);
            }
            set
            {
                SetValue(IsListeningProperty, value);
            }
        }

        public bool HasLearnError
        {
            get
            {
                return (bool)GetValue(HasLearnErrorProperty);
            }
            set
            {
                SetValue(HasLearnErrorProperty, value);
            }
        }

        public bool CanCancelOrReset
        {
            get
            {
                return (bool)GetValue(CanCancelOrResetProperty);
            }
            set
            {
                SetValue(CanCancelOrResetProperty, value);
            }
        }

        public bool CanListen
        {
            get
            {
                return (bool)GetValue(CanListenProperty);
            }
            set
            {
                SetValue(CanListenProperty, value);
            }
        }

        public ClickMode ClickMode
        {
            get
            {
                return (ClickMode)GetValue(ClickModeProperty);
            }
            set
            {
                SetValue(ClickModeProperty, value);
            }
        }

        public GestureType GestureType
        {
            get
            {
                return (GestureType)GetValue(GestureTypeProperty);
            }
            set
            {
                SetValue(GestureTypeProperty, value);
            }
        }

        public GestureControl()
        {
            // Handlers are wired only at run time, so the designer never runs the mouse logic;
            // OnLoaded runs after InitializeComponent has created the named elements it uses.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.Loaded += OnLoaded;
            }
            this.InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the wiring run once even if the control is unloaded and
            // loaded again, which would otherwise stack duplicate mouse handlers.
            this.Loaded -= OnLoaded;

            // A preview (tunnelling) event reaches the click area before its descendants can
            // handle the click.
            this.control_clickarea.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;

            // reset button
            this.Clear_X_button.PreviewMouseLeftButtonDown += OnCancelResetClicked;
        }

        private void OnCancelResetClicked(object sender, MouseButtonEventArgs e)
        {
            if (CancelResetClicked != null)
            {
                CancelResetClicked(this, EventArgs.Empty);
            }
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If already listening or if the element is disabled, ignore the event
            if (IsListening || !CanListen)
            {
                return;
            }

            // Release mode arms the mouse-up handler and does nothing else. For example, with
            // ClickMode.Release nothing is raised until the button goes up.
            if (ClickMode != ClickMode.Press && ClickMode != ClickMode.Hover)
            {
                control_clickarea.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
            }
            else
            {
                // Covers a switch from Release to Press or Hover after an earlier press armed the
                // release handler; removing a handler that is not attached does nothing.
                control_clickarea.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;

                // A press that lands on the conflict label moves to the next conflict instead of
                // starting to listen.
                if (!IsMouseTruelyOver(this.lbl_Conflict, e))
                {
                    if (IsListeningModeChanged != null)
                    {
                        IsListeningModeChanged(this, EventArgs.Empty);
                    }
                }
                else
                {
                    ConfigurationManager.GotoNextGestureConflictFromLastSelected(this.GestureType, this.GestureText);
                    // Marking the event handled keeps the click from travelling on to elements
                    // below the click area.
                    e.Handled = true;
                }
            }
        }

        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // If already listening or if the element is disabled, ignore the event
            if (IsListening || !CanListen)
            {
                return;
            }

            // Both handlers come off, so further clicks do nothing until IsListening changes to
            // false and OnIsListeningPropertyChanged re-adds the press handler.
            control_clickarea.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            control_clickarea.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;

            if (IsListeningModeChanged != null)
            {
                IsListeningModeChanged(this, EventArgs.Empty);
            }
        }

        private bool IsMouseTruelyOver(UIElement element, MouseButtonEventArgs e)
        {
            // A null element counts as not under the mouse.
            if (element != null)
            {
                // See if the event originated within the bounds of the element, because of the mouse capture,
                // the event may be routed to an element out of its bounds
                Point point = e.GetPosition(element);

                // The bounds are inclusive on all four edges: for an 80 by 20 label, (80, 20)
                // counts as over it and (80.5, 10) does not.
                if (point.X >= 0 &&
                    point.Y >= 0 &&
                    point.X <= element.RenderSize.Width &&
                    point.Y <= element.RenderSize.Height)
                {
                    return true;
                }
            }

            return false;
        }

        #region Property Changed Callbacks
        public static void OnGestureTextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is GestureControl)
            {
                GestureControl gestureCtrl = (GestureControl)sender;

                // CanCancelOrReset is true when there is a gesture to reset or a listen to cancel.
                // Empty text while not listening gives false; empty text while listening gives
                // true.
                if (!string.IsNullOrEmpty(gestureCtrl.GestureText) ||
                    gestureCtrl.IsListening)
                {
                    gestureCtrl.CanCancelOrReset = true;
                }
                else
                {
                    gestureCtrl.CanCancelOrReset = false;
                }
            }
        }

        public static void OnIsListeningPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is GestureControl)
            {
                GestureControl gestureCtrl = (GestureControl)sender;

                // Once listening ends, the press handler is attached again (removed first so it is never doubled).
                if (!gestureCtrl.IsListening && gestureCtrl.control_clickarea != null)
                {
                    gestureCtrl.control_clickarea.PreviewMouseLeftButtonDown -= gestureCtrl.OnPreviewMouseLeftButtonDown;
                    gestureCtrl.control_clickarea.PreviewMouseLeftButtonDown += gestureCtrl.OnPreviewMouseLeftButtonDown;
                }

                // Same rule as for GestureText, evaluated with the new IsListening value.
                if (!string.IsNullOrEmpty(gestureCtrl.GestureText) ||
                    gestureCtrl.IsListening)
                {
                    gestureCtrl.CanCancelOrReset = true;
                }
                else
                {
                    gestureCtrl.CanCancelOrReset = false;
                }
            }
        }

        public static void OnLearnErrorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is GestureControl)
            {
                GestureControl gestureCtrl = (GestureControl)sender;

                // Recomputed from text and listening state only, exactly as in the other two
                // callbacks.
                if (!string.IsNullOrEmpty(gestureCtrl.GestureText) ||
                    gestureCtrl.IsListening)
                {
                    gestureCtrl.CanCancelOrReset = true;
                }
                else
                {
                    gestureCtrl.CanCancelOrReset = false;
                }
            }
        }
        #endregion
    }
}
