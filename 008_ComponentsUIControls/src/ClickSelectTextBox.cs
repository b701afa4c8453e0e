/*
 * Makes a text box select all of its text when it gains keyboard focus or is double-clicked. A
 * first click into an unfocused box only gives it focus, so the focus handler's select-all is not
 * undone by that click. All three handlers are registered with handledEventsToo set to true, so
 * they still run when the base text box has already marked the event handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Components.UI.Controls
{
    public class ClickSelectTextBox : FilteredTextBox
    {
        public ClickSelectTextBox()
            : base()
        {
            // Select the text in a TextBox when it receives focus.

            this.AddHandler(ClickSelectTextBox.PreviewMouseLeftButtonDownEvent,
                new MouseButtonEventHandler(SelectivelyIgnoreMouseButton), true);
            this.AddHandler(ClickSelectTextBox.GotKeyboardFocusEvent,
                new RoutedEventHandler(SelectAllText), true);
            this.AddHandler(ClickSelectTextBox.MouseDoubleClickEvent,
                new RoutedEventHandler(SelectAllText), true);
        }

        /// <summary>
        /// A set-only property that hides the inherited MaxLength and forwards the value to
        /// base.MaxLength; reading MaxLength needs a reference typed as the base class.
        /// </summary>
        public int MaxLength
        {
            set
            {
                base.MaxLength = value;
            }
        }

        /// <summary>
        /// Walks up the visual tree from the clicked element to the nearest TextBox, because the
        /// original source may be an element inside the text box's template.
        /// </summary>
        private static void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            // Find the TextBox 
            DependencyObject parent = e.OriginalSource as UIElement;
            while (parent != null && !(parent is TextBox))
                parent = VisualTreeHelper.GetParent(parent);

            if (parent != null)
            {
                TextBox textBox = (TextBox)parent;
                if (!textBox.IsKeyboardFocusWithin)
                {
                    // If the text box is not yet focussed, give it the focus and
                    // stop further processing of this click event.
                    textBox.Focus();
                    // Only the click that brings focus is swallowed; once the box has focus, later
                    // clicks pass through normally and place the caret.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Uses OriginalSource rather than sender, so the selection happens in whichever TextBox
        /// raised the event; any other source is ignored.
        /// </summary>
        private static void SelectAllText(object sender, RoutedEventArgs e)
        {
            TextBox textBox = e.OriginalSource as TextBox;
            if (textBox != null)
                textBox.SelectAll();
        }
    }
}
