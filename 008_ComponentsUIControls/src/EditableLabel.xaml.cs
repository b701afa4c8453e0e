using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Components.UI.Controls
{
    /// <summary>
    ///     Editable Label.  
    /// </summary>
    public partial class EditableLabel : UserControl
    {
        #region DEPENDENCY PROPERTIES
        /// <summary>
        /// The maximum characters
        /// </summary>
        public static readonly DependencyProperty MaxCharactersProperty;

        /// <summary>
        /// The maximum lines
        /// </summary>
        public static readonly DependencyProperty MaxLinesProperty;

        /// <summary>
        /// Text Dependency Property.
        /// </summary>
        public static readonly DependencyProperty TextProperty;

        /// <summary>
        /// if editing label
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty;
        #endregion
        /// <summary>
        /// DispatcherTimer is locally created to delay the setting of the Textbox.
        /// </summary>
        private DispatcherTimer _DispatcherTimer;

        /// <summary>
        /// label text changed.
        /// </summary>
        public event DependencyPropertyChangedEventHandler TextChanged;

        /// <summary>
        /// the user clicked the text label
        /// </summary>
        public event MouseButtonEventHandler Clicked;

        /// <summary>
        /// Editable Text
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// if label is being edited.
        /// </summary>
        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            private set { SetValue(IsEditingProperty, value); }
        }

        /// <summary>
        /// Maximum Characters that the editbox can contain.
        /// </summary>
        public int MaxCharacters
        {
            get { return (int)GetValue(MaxCharactersProperty); }
            set { SetValue(MaxCharactersProperty, value); }
        }

        /// <summary>
        /// Maximum Lines that the  editbox can contain.
        /// </summary>
        public int MaxLines
        {
            get { return (int)GetValue(MaxLinesProperty); }
            set { SetValue(MaxLinesProperty, value); }
        }

        [SuppressMessage( "Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline" )]
        static EditableLabel()
        {
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(EditableLabel), new UIPropertyMetadata(string.Empty));
            IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(bool), typeof(EditableLabel), new UIPropertyMetadata(false));
            MaxCharactersProperty = DependencyProperty.Register("MaxCharacters", typeof(int), typeof(EditableLabel), new UIPropertyMetadata(int.MaxValue));
            MaxLinesProperty = DependencyProperty.Register("MaxLines", typeof(int), typeof(EditableLabel), new UIPropertyMetadata(int.MaxValue));
        }

        /// <summary>
        /// Editing depends on the timer created in OnInitalized. Outside design mode,
        /// BeginLabelEdit must not be called before Initialized, and in design mode the timer is
        /// never created.
        /// </summary>
        public EditableLabel()
        {
            //prevent binding errors at design time.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Attached before InitializeComponent so the handler is already in place when
                // loading the XAML raises Initialized.
                Initialized += OnInitalized;
                Loaded += OnLoaded;
                Unloaded += OnUnloaded;
            }
            InitializeComponent();   
        }

        /// <summary>
        /// Snapshot of Text taken when editing starts. EndLabelEdit raises TextChanged only when
        /// Text differs from it.
        /// </summary>
        private string _OldText = "";

        /// <summary>
        /// Starts the label editing.
        /// </summary>
        public void BeginLabelEdit()
        {
            // Editing starts on the next timer tick, about 16 ms later, not at once, so IsEditing
            // is still false when this returns.
            if (!IsEditing)
            {
                _DispatcherTimer.Tick += OnDispatcherTimerTick;
                _DispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Ends the label editing.
        /// </summary>
        public void EndLabelEdit()
        {
            // The guard turns a second call into a no-op, so pressing Return and then losing focus
            // raises TextChanged at most once.
            if (IsEditing)
            {
                IsEditing = false;
                Edit_Textbox.PreviewKeyDown -= OnEditBoxKeyDown;
                Edit_Textbox.LostKeyboardFocus -= OnLostKeyboardFocus;
                Edit_Textbox.PreviewMouseLeftButtonDown -= OnTextboxPreviewMouseLeftButtonDown;
                //must set mouse capture otherwise the click causes textchange to fire twice
                //not sure why but this fixes it.
                ReleaseMouseCapture();
                
                //fire event to notify listeners of text change
                if (TextChanged != null && _OldText != Text)
                {
                    // The old value is the snapshot and the new value is the current Text. An edit
                    // that ends on the original text raises nothing.
                    TextChanged.Invoke(this, new DependencyPropertyChangedEventArgs(TextProperty, _OldText, Text));
                }
            }
        }

        /// <summary>
        /// Runs once because it detaches itself. A 16 ms interval is roughly one frame at 60 frames
        /// per second.
        /// </summary>
        private void OnInitalized(object sender, System.EventArgs e)
        {
            Initialized -= OnInitalized;
            Edit_Textbox.AllowDrop = false;
            _DispatcherTimer = new DispatcherTimer();
            _DispatcherTimer.Interval = System.TimeSpan.FromMilliseconds(16);
            Header_Label.MouseLeftButtonDown += OnMouseLeftButtonDown;
        }

        /// <summary>
        /// Called when [dispatcher timer tick].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnDispatcherTimerTick(object sender, System.EventArgs e)
        {
            // Stopping and detaching first keeps the timer from firing again for this edit.
            DispatcherTimer timer = sender as DispatcherTimer;
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= OnDispatcherTimerTick;
                //set textbox to entire string when selected
                _OldText = Text;  
                IsEditing = true;
                Keyboard.Focus(Edit_Textbox);
                Edit_Textbox.SelectAll();
                Edit_Textbox.PreviewKeyDown += OnEditBoxKeyDown;
                Edit_Textbox.LostKeyboardFocus += OnLostKeyboardFocus;
                Edit_Textbox.PreviewMouseLeftButtonDown += OnTextboxPreviewMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// Called when [editbox mouse left button down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs" /> instance containing the event data.</param>
        void OnTextboxPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var textbox = sender as TextBox;
            // The position is relative to the textbox, so a coordinate below zero or past its
            // render size means the press landed outside it.
            var position = e.GetPosition(sender as IInputElement);
            if (textbox != null)
            {
                //mouse outside bounds of the textbox, ignore and carry on.
                if (position.Y < 0 || position.Y > textbox.RenderSize.Height ||
                    position.X < 0 || position.X > textbox.RenderSize.Width)
                {
                    // Marked handled so the textbox does not act on a press outside it. Editing
                    // then ends and the text is committed.
                    e.Handled = true;  
                    OnPreviewMouseLeftButtonDown(e); 
                    EndLabelEdit();
                    return;
                }

                if (textbox.SelectionLength > 0)
                {
                    // The character index is estimated as X divided by FontSize, as if each
                    // character were one font size wide: X = 60 with FontSize 12 gives 5.
                    int charIdx = (int)(e.GetPosition(textbox).X / textbox.FontSize);
                    // A press estimated to fall inside the current selection clears it, moving the
                    // caret to the start, before the textbox handles the press.
                    if (charIdx > textbox.SelectionStart && charIdx <= (textbox.SelectionStart + textbox.SelectionLength))
                    {
                        textbox.Select(0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Called when [editbox key down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs" /> instance containing the event data.</param>
        void OnEditBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Return commits the edit and is handled, so the textbox never receives it.
            if (e.Key == Key.Return)
            {
                e.Handled = true;   
                EndLabelEdit();
            }
        }

        /// <summary>
        /// Called when [lost keyboard focus].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyboardFocusChangedEventArgs" /> instance containing the event data.</param>
        void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Losing focus also commits. No key here restores the old text.
            EndLabelEdit();
        }


        /// <summary>
        /// Manages Mouse Left Button Events
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs" /> instance containing the event data.</param>
        void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press only arms the click. Clicked fires on release over the label, and leaving
            // the label first disarms it.
            Header_Label.MouseLeave += OnMouseLeave;
            Header_Label.MouseLeftButtonUp += OnMouseLeftButtonUp;
        }

        /// <summary>
        /// Called when [mouse left button up].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs" /> instance containing the event data.</param>
        void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Both handlers are detached before Clicked, so each press raises it at most once.
            Header_Label.MouseLeave -= OnMouseLeave;
            Header_Label.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            //  fire Clicked event.
            if (Clicked != null)
            {
                Clicked.Invoke(this, e);
            }
        }
        /// <summary>
        /// Called when [mouse leave].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        void OnMouseLeave(object sender, MouseEventArgs e)
        {
            Header_Label.MouseLeave -= OnMouseLeave;
            Header_Label.MouseLeftButtonUp -= OnMouseLeftButtonUp;
        }

        /// <summary>
        /// Called when [unloaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // With the tick handler detached, an edit scheduled by BeginLabelEdit cannot start
            // after the control is unloaded.
            Initialized -= OnInitalized;
            Unloaded -= OnUnloaded;
            Header_Label.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            Header_Label.MouseLeave -= OnMouseLeave;
            Header_Label.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            _DispatcherTimer.Tick -= OnDispatcherTimerTick;
        }    

        /// <summary>
        /// Called when [loaded]. Reattaches the handlers removed in OnUnloaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;
            Unloaded += OnUnloaded;
            Header_Label.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            Header_Label.MouseLeftButtonDown += OnMouseLeftButtonDown;
        }
    }
}
