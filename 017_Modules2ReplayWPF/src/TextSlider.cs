using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

using Framework.UI;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Slider control that allows the user to set the Value property by typing in a Text box, using arrow
    /// keys or the scroll wheel, dragging horizontally with the mouse, or single clicking on the left and
    /// right sides of the Slider for minor and major value changes
    /// </summary>
    [TemplatePart(Name = "PART_Text", Type = typeof(TextBox))]
    public class TextSlider : RangeBase
    {
        /// <summary>
        /// Dependency property for the default value of the RangeBase, used when double clicking on the Slider
        /// control with the shift key pressed
        /// </summary>
        public static readonly DependencyProperty DefaultValueProperty;

        /// <summary>
        /// Dependency property to turn on or off dragging of the RangeBase
        /// </summary>
        public static readonly DependencyProperty AllowDraggingProperty;

        /// <summary>
        /// Dependency property for how many pixels of mouse movement are required for a single Value increment
        /// when dragging - set this to a negative value to make the dragging direction reversed
        /// </summary>
        public static readonly DependencyProperty PixelsPerChangeProperty;

        /// <summary>
        /// Dependency property for the Text property that is displayed in the Slider control
        /// </summary>
        public static readonly DependencyProperty TextProperty;

        /// <summary>
        /// Event that is signaled when the value is set directly by
        /// user input - changing the Value property in other
        /// ways will not signal this event
        /// </summary>
        public event EventHandler ValueSetByUser;

        /// <summary>
        /// Default control constructor
        /// </summary>
        public TextSlider()
        {
            // Keeps the control itself out of keyboard focus; input goes through the templated
            // text part and the mouse handlers.
            Focusable = false;

            // Runs before any client sets Value, so Text starts as the text for the
            // double.MinValue default.
            UpdateText();
        }

        /// <summary>
        /// Static constructor for this class
        /// </summary>
        static TextSlider()
        {
            // Set the default slider ranges to the extreme double values - clients of this control
            // should set these to their own ranges, using these is just safer than having values
            // of 0 or the like
            FrameworkPropertyMetadata default_min = new FrameworkPropertyMetadata(double.MinValue);
            // Minimum and Maximum default to the full double range, so Value is not coerced until
            // a client sets its own range.
            RangeBase.MinimumProperty.OverrideMetadata(typeof(TextSlider), default_min);

            FrameworkPropertyMetadata default_max = new FrameworkPropertyMetadata(double.MaxValue);
            RangeBase.MaximumProperty.OverrideMetadata(typeof(TextSlider), default_max);

            // Set the default value to the min double value (clients will probably want to use a different default, but this is safe)
            FrameworkPropertyMetadata default_value = new FrameworkPropertyMetadata(double.MinValue);
            // double.MinValue doubles as an "unset" marker: IsValidValue rejects it, so derived
            // sliders show empty or placeholder text until a real value is set.
            RangeBase.ValueProperty.OverrideMetadata(typeof(TextSlider), default_value);

            // Set the default small and large values to 1 - these will be used with arrow keys
            FrameworkPropertyMetadata default_small_change = new FrameworkPropertyMetadata(1.0);
            // With FrameRate set, TimeCodeSlider overwrites both steps with one frame, e.g. 1/25 =
            // 0.04 s at 25 fps.
            RangeBase.SmallChangeProperty.OverrideMetadata(typeof(TextSlider), default_small_change);

            FrameworkPropertyMetadata default_large_change = new FrameworkPropertyMetadata(1.0);
            RangeBase.LargeChangeProperty.OverrideMetadata(typeof(TextSlider), default_large_change);

            // Create the default value dependency property, to be used with shift-double-clicking the slider
            // control - defaults to the min double value - clients should change this (res37134)
            PropertyMetadata default_double = new PropertyMetadata(double.MinValue);
            // Defaults to double.MinValue, which IsValidValue rejects, so shift-double-click does
            // nothing until a client sets DefaultValue.
            DefaultValueProperty = DependencyProperty.Register(
                "DefaultValue",
                typeof(double),
                typeof(TextSlider),
                default_double);

            // Create the enable dragging dependency property
            PropertyMetadata default_bool = new PropertyMetadata(true);
            AllowDraggingProperty = DependencyProperty.Register(
                "AllowDragging",
                typeof(bool),
                typeof(TextSlider),
                default_bool);

            // Create the pixels per change dependency property
            PropertyMetadata default_pixels = new PropertyMetadata(5.0);
            // Sign sets the drag direction; at 5 pixels a 12 pixel move gives (int)(12 / 5) = 2
            // steps. Zero would make the division infinite or NaN.
            PixelsPerChangeProperty = DependencyProperty.Register(
                "PixelsPerChange",
                typeof(double),
                typeof(TextSlider),
                default_pixels);

            // Create the text dependency property - update the value from the string when this gets changed
            PropertyMetadata default_string = new PropertyMetadata(string.Empty, OnTextPropertyChanged);
            // Text changes flow back into Value through OnTextPropertyChanged unless UpdateText is
            // the writer.
            TextProperty = DependencyProperty.Register(
                "Text",
                typeof(string),
                typeof(TextSlider),
                default_string);
        }

        /// <summary>
        /// Default value that is used for resetting the control (ie. shift-double-clicking on the control),
        /// which defaults to the min double value if not set - clients should set this to a meaningful
        /// value (res37134)
        /// </summary>
        public double DefaultValue
        {
            get { return (double)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        /// <summary>
        /// Turns on or off dragging of the RangeBase
        /// </summary>
        public bool AllowDragging
        {
            get { return (bool)GetValue(AllowDraggingProperty); }
            set { SetValue(AllowDraggingProperty, value); }
        }

        /// <summary>
        /// How many pixels of mouse movement are required for a single Value increment when
        /// dragging - set this to a negative value to make the dragging direction reversed
        /// </summary>
        public double PixelsPerChange
        {
            get { return (double)GetValue(PixelsPerChangeProperty); }
            set { SetValue(PixelsPerChangeProperty, value); }
        }

        /// <summary>
        /// String displayed in the control
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Whether the user is currently dragging the control
        /// </summary>
        public bool IsDragging { get { return m_IsDragging; } }

        /// <summary>
        /// When valid templates are applied, setup things like our bindings
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Remove the old binding
            if (m_TextBlock != null)
                BindingOperations.ClearBinding(m_TextBlock, TextBlock.TextProperty);
            if (m_TextBox != null)
                BindingOperations.ClearBinding(m_TextBox, TextBox.TextProperty);

            // Get/validate our template objects
            m_TextBlock = GetTemplateChild(TextBlockTemplateName) as TextBlock;
            m_TextBox = GetTemplateChild(TextBlockTemplateName) as TextBox;

            // Add a new binding to any bound text box
            if (m_TextBlock != null)
            {
                // Two-way binding so edits in the template part reach Text, then Value through
                // OnTextPropertyChanged.
                Binding binding = new Binding("Text");
                binding.Source = this;
                binding.Mode = BindingMode.TwoWay;
                m_TextBlock.SetBinding(TextBlock.TextProperty, binding);
            }
            else if (m_TextBox != null)
                m_TextBox.SetBinding(TextBox.TextProperty, new Binding("Text") { Source = this, Mode = BindingMode.TwoWay });
        }

        /// <summary>
        /// Called when a mouse button is pressed - start capturing if we should
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Reset needs a second click, a held shift and a valid DefaultValue; any other press
            // is treated as the start of a possible drag.
            if (e.ClickCount > 1 && IsShiftPressed() && IsValidValue(DefaultValue))
            {
                // Shift-double-clicking sets the value to the default value defined for this control
                Value = DefaultValue;

                // A reset counts as user input, unlike Value changes made in code.
                if (ValueSetByUser != null)
                    ValueSetByUser(this, new EventArgs());
            }
            else if (AllowDragging)
            {
                // Otherwise, start for possible dragging later
                m_IsDragging = false;
                // Anchor for the drag; each move is measured from here and the cursor is put back
                // here after every step.
                m_MouseDownPoint = e.GetPosition(this);
                m_MouseDownTriggered = true;
            }

            // Always calls the base class so the press still reaches the template part.
            base.OnPreviewMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Called when the mouse is moved over the control
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            // Make sure we started capture first
            if (!m_MouseDownTriggered || e.LeftButton != MouseButtonState.Pressed)
                return;

            // Make sure we moved beyond the required stream deadzone, around the starting mouse point (this is
            // so that people can click on the control to change the value, without causing a super tiny move,
            // which would change the tooltip display)
            Point mouse_pos = e.GetPosition(this);
            // Measured against the fixed anchor, not the last move, because the cursor is moved
            // back to the anchor after every change.
            Vector mouse_delta = mouse_pos - m_MouseDownPoint;

            if (!m_IsDragging)
            {
                // Motion within the system drag distance is treated as a click, so a small jitter
                // does not start a drag or change the value.
                if (Math.Abs(mouse_delta.X) <= SystemParameters.MinimumHorizontalDragDistance)
                    return;

                // Capture and an undo snapshot are taken once, on the first move past the dead
                // zone.
                StartMouseCapture();
            }

            // Adjust the value based on horizontal mouse movement
            int value_adjust = (int)(mouse_delta.X / PixelsPerChange);
            if (value_adjust == 0)
                return;

            // Use small or large changes, depending on whether control is pressed
            // Note that when we change the value, dot-s no longer lines up with dot-m, so
            // we need to move the mouse back to dot-m
            Value = Value + (value_adjust) * (IsCtrlPressed() ? SmallChange : LargeChange);

            // The anchor is in control coordinates and SetCursorPos takes screen coordinates, so
            // convert first.
            mouse_pos = PointToScreen(m_MouseDownPoint);
            NativeMethods.SetCursorPos((int)mouse_pos.X, (int)mouse_pos.Y);
        }

        /// <summary>
        /// Called when a mouse button is released - possibly stop any capturing we've set up
        /// </summary>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Handles the release that ends a drag, so a drag is not also taken as a click by
            // handlers further along the route.
            if (IsDragging)
                e.Handled = true;

            // Runs on every release, also after a plain click, so the drag state is always
            // cleared.
            StopMouseCapture();
            base.OnPreviewMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Called when the mouse first enters this control - re-style the cursor to indicate
        /// that we can drag around
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // Hint that horizontal dragging is available; the override is global, so OnMouseLeave
            // clears it.
            if (AllowDragging)
                Mouse.OverrideCursor = Cursors.SizeWE;

            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Called when the mouse leaves the control - stop any capture we've setup the cursor back to normal if necessary
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // During a drag the subtree capture keeps the mouse events here, so this mainly ends a
            // drag that loses capture some other way.
            StopMouseCapture();
            Mouse.OverrideCursor = null;

            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Called when the value property has changed - update the string
        /// </summary>
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            // Keeps Text in step with every Value change, including ones made in code or by
            // coercion.
            UpdateText();

            base.OnValueChanged(oldValue, newValue);
        }

        /// <summary>
        /// Retrieves the string that should be displayed based on the current value
        /// </summary>
        protected virtual string GetUpdatedText()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Updates the value with a new string
        /// </summary>
        protected virtual double GetUpdatedValue()
        {
            return Value;
        }

        /// <summary>
        /// Updates the text from the Value property
        /// </summary>
        protected void UpdateText()
        {
            // The flag stops OnTextPropertyChanged from parsing text we just made from Value,
            // which would loop back and raise ValueSetByUser.
            m_IgnoreTextChanged = true;
            Text = GetUpdatedText();
            m_IgnoreTextChanged = false;
        }

        /// <summary>
        /// Updates the Value from the current Text
        /// </summary>
        protected void UpdateValue()
        {
            double value = GetUpdatedValue();
            // Only assigns when different, so an unchanged parse raises no ValueChanged.
            if (value != Value)
                Value = value;

            // Update text every time - this makes sure the text updates if
            // the value falls outside of the allowable range
            UpdateText();
        }

        /// <summary>
        /// Verifies a value - checks that the value is not double.MaxValue or double.MinValue
        /// </summary>
        protected virtual bool IsValidValue(double value)
        {
            // Treats the double.MinValue and double.MaxValue defaults as "not set".
            return (value != double.MaxValue && value != double.MinValue);
        }

        /// <summary>
        /// Verifies the current text
        /// </summary>
        protected virtual bool IsValidText(string text)
        {
            // Throws if text is null; the Text property defaults to an empty string.
            return (text.Length > 0);
        }

        /// <summary>
        /// Retrieves the status of a shift key being pressed or released
        /// </summary>
        protected bool IsShiftPressed()
        {
            return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        }

        /// <summary>
        /// Retrieves the status of a control key being pressed or released
        /// </summary>
        protected bool IsCtrlPressed()
        {
            return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        }

        /// <summary>
        /// Enables capture of mouse events after a drag operation
        /// </summary>
        private void StartMouseCapture()
        {
            // Save a snapshot before the drag
            AddToUndoList();

            // Setup mouse cursor and capture
            Mouse.Capture(this, CaptureMode.SubTree);
            // Hides the cursor while dragging, since it is moved back to the anchor after every
            // step.
            Mouse.OverrideCursor = Cursors.None;
            m_IsDragging = true;
        }

        /// <summary>
        /// Shuts down capture of mouse events after a drag operation
        /// </summary>
        private void StopMouseCapture()
        {
            // Clean up after dragging
            if (m_IsDragging)
            {
                // Restore the cursor and release capture
                if (Mouse.Captured == this)
                    Mouse.Capture(null);

                // Back to the resize cursor, since the mouse is still over the control after the
                // drag.
                Mouse.OverrideCursor = Cursors.SizeWE;
                Value = Value; // Why this? to pick up any changes leftover from the previous Value setting made when dragging

                // One user event per finished drag; the steps during the drag raise only
                // ValueChanged.
                if (ValueSetByUser != null)
                    ValueSetByUser(this, new EventArgs());
            }

            // Reset drag mouse info
            m_MouseDownPoint = new Point();
            m_MouseDownTriggered = false;
            // Clearing the flags after the event keeps IsDragging true for handlers of
            // ValueSetByUser.
            m_IsDragging = false;
        }

        /// <summary>
        /// Adds a snapshot of the main model to the undo list on the main window, provided main window has been registered
        /// </summary>
        private void AddToUndoList()
        {
            // Get/save the main window instance
            MainWindow main_window = Application.Current.MainWindow as MainWindow;

            // Snapshot only when the main window is the app's MainWindow type; otherwise the drag
            // has no undo point.
            if (main_window != null)
                main_window.SaveColumnInfoStates();
        }

        /// <summary>
        /// Callback called when the Text property has changed - update the value with the given text
        /// </summary>
        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextSlider textSlider = d as TextSlider;
            if (textSlider == null)
                return;

            // Skips changes made by UpdateText, so only outside edits of Text are parsed.
            if (textSlider.m_IgnoreTextChanged)
                return;

            // Parses the text and writes the text back, so input that was clipped or could not be
            // parsed is replaced by the actual value.
            textSlider.UpdateValue();

            // Also signal we've set a new value, via a sneaky back door
            if (textSlider.ValueSetByUser != null)
                textSlider.ValueSetByUser(textSlider, new EventArgs());
        }

        // Name of the TextBlock child of this control
        private const string TextBlockTemplateName = "PART_Text";

        // Flag that tells us to ignore a text changed event
        private bool m_IgnoreTextChanged;

        // Variables that keep track of how the user is interacting with the dragging
        private bool m_IsDragging;
        private Point m_MouseDownPoint;
        private bool m_MouseDownTriggered = false;

        // Local object used to bind to a textbox
        private TextBlock m_TextBlock;
        private TextBox m_TextBox;
    }
}
