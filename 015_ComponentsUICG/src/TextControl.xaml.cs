/*
 * Lets the user edit the text of one TextLine in place. Hovering the highlight rectangle outlines
 * it, and clicking a Grid sender opens a popup holding a newly built AutoCompleteTextBox seeded
 * with the line's text. Key handlers on that box close the popup on Enter, Tab, Shift+Tab, Escape
 * and, for single-line text, Up or Down, then return focus to this control or move it to a
 * neighbour. When the box unloads, its handler writes the text back to TextLine, raises the
 * bubbling TextUpdated event and clears IsEditing so a later click can open the editor again. A
 * drag handler resizes the control and raises WidthUpdated when the drag ends.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using Components.UI.Controls;
using Components.UI.VideoControls;
using Processing.Text.CLR;

namespace Components.UI.CG
{
    /// <summary>
    /// Interaction logic for TextControl.xaml
    /// </summary>
    public partial class TextControl : UserControl
    {
        /// <summary>
        /// The line being edited. While it is null, OpenInputPopup returns at once. The key
        /// handlers read its IsParagraph and Text without a null check, so it has to stay set while
        /// the popup is open.
        /// </summary>
        public TextLine TextLine;

        #region Properties

        /// <summary>
        /// Defaults to false. As a dependency property it can be bound or used in styles and
        /// triggers.
        /// </summary>
        public static readonly DependencyProperty SelectedProperty = DependencyProperty.Register("Selected", typeof(bool), typeof(TextControl), new UIPropertyMetadata(false));
        public bool Selected
        {
            get { return (bool)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }

        /// <summary>
        /// Defaults to false. When it is false, each new input box gets its DataProvider set to
        /// null before it is shown.
        /// </summary>
        public static readonly DependencyProperty UseDataLinkProperty = DependencyProperty.Register("UseDataLink", typeof(bool), typeof(TextControl), new PropertyMetadata(false));
        public bool UseDataLink
        {
            get { return (bool)GetValue(UseDataLinkProperty); }
            set { SetValue(UseDataLinkProperty, value); }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// HighlightRect and SelectedGrid are assigned by InitializeComponent, so the handlers can
        /// only be attached after it runs. Each is checked for null before use.
        /// </summary>
        public TextControl()
        {
            this.InitializeComponent();
            if (HighlightRect != null)
            {
                this.HighlightRect.MouseEnter += Rectangle_MouseEnter;
                this.HighlightRect.MouseLeave += Rectangle_MouseLeave;
                this.HighlightRect.MouseLeftButtonUp += Rectangle_MouseClick;
            }
            if (SelectedGrid != null)
            {
                this.SelectedGrid.MouseLeftButtonUp += Rectangle_MouseClick;
            }
        }

        #endregion

        #region Edit

        /// <summary>
        /// True from the moment OpenInputPopup starts building the box until CloseInputPopup runs.
        /// While it is true, further calls to OpenInputPopup do nothing.
        /// </summary>
        private bool _IsEditing;
        public bool IsEditing
        {
            get { return _IsEditing; }
            private set { _IsEditing = value; }
        }

        /// <summary>
        /// Paints a white stroke and stores a black brush in Tag; MouseLeave sets both back to
        /// transparent. The hard cast requires the sender to be a Rectangle.
        /// </summary>
        private void Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            Rectangle r = (Rectangle)sender;
            if (r != null)
            {
                r.Tag = Brushes.Black;
                r.Stroke = Brushes.White;
            }
        }

        private void Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            Rectangle r = (Rectangle)sender;
            if (r != null)
            {
                r.Tag = Brushes.Transparent;
                r.Stroke = Brushes.Transparent;
            }
        }
        /// <summary>
        /// Opens the editor with the whole text selected, but only for a Grid sender. A click
        /// coming from the Rectangle reaches this handler and does nothing.
        /// </summary>
        private void Rectangle_MouseClick(object sender, MouseEventArgs e)
        {
            if (sender is Grid)
                OpenInputPopup(string.Empty, 0, true);
        }

        private AutoCompleteTextBox inputbox;
        private System.Windows.Controls.Primitives.Popup inputpopup;
        /// <summary>
        /// A non-empty press replaces the seeded text. CursorPos is used only when SelectAll is
        /// false. For example, OpenInputPopup("x", 1, false) shows "x" with the caret after it.
        /// </summary>
        public void OpenInputPopup(string press, int CursorPos, bool SelectAll)
        {
            if (TextLine == null)
                return;
            if (IsEditing == false)
            {
                IsEditing = true;
                // Clearing the reference makes the null check below always pass, so every opening
                // builds a fresh box from the current TextLine.Text.
                inputbox = null;

                if (inputbox == null)
                {
                    inputbox = new AutoCompleteTextBox(TextLine.Text);
                    inputbox.SpellCheck = true;
                    inputbox.VerticalTextAlignment = System.Windows.VerticalAlignment.Top;
                    inputbox.SelectAllOnFocus = false;
                    if (!UseDataLink)
                        inputbox.DataProvider = null;
                    // Reads the non-public static UserDefaultCulture property of CultureInfo
                    // through reflection. Its IETF tag sets the box's Language, which affects the
                    // spell checker. A right-to-left culture switches the box to RightToLeft flow.
                    CultureInfo ci = typeof(CultureInfo).GetProperty("UserDefaultCulture", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetProperty).GetValue(null, new object[0]) as CultureInfo;
                    inputbox.Language = XmlLanguage.GetLanguage(ci.IetfLanguageTag);
                    inputbox.FlowDirection = ci.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

                    inputbox.FontSize = 24;
                    inputbox.Background = Brushes.Transparent;
                    inputbox.Foreground = Brushes.Black;
                    inputbox.FontFamily = new System.Windows.Media.FontFamily("Arial");
                    inputbox.FontStyle = System.Windows.FontStyles.Normal;

                    inputbox.TextChanged += InputBox_TextChanged;
                    inputbox.KeyDown += OnKeyDown;
                    inputbox.PreviewKeyDown += OnPreviewKeyDown;
                    // Text is written back only from this Unloaded handler. It runs when the box
                    // leaves the tree, for example after the popup closes.
                    inputbox.Unloaded += PopupClosed;



                    // A paragraph gets a fixed 500 by 300 box that wraps, scrolls and accepts
                    // Return. A single line has only a 200 minimum width and no wrapping.
                    if (TextLine.IsParagraph)
                    {
                        inputbox.MinWidth = inputbox.Width = inputbox.MaxWidth = 500;
                        inputbox.MinHeight = inputbox.Height = inputbox.MaxHeight = 300;
                        inputbox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                        inputbox.TextWrapping = TextWrapping.Wrap;
                        inputbox.AcceptsReturn = true;
                    }
                    else
                    {
                        inputbox.MinWidth = 200;
                        inputbox.TextWrapping = TextWrapping.NoWrap;
                        inputbox.AcceptsReturn = false;
                    }

                    // The key handlers find the popup through the parent chain box → Grid → Popup.
                    // Changing this nesting stops them from closing it.
                    Grid g = new Grid();
                    g.Background = Brushes.White;

                    g.Children.Add(inputbox);

                    // The popup is created once and reused across openings; only its Child is
                    // replaced. Its Opened handler is added again on every opening.
                    if (inputpopup == null)
                        inputpopup = new System.Windows.Controls.Primitives.Popup();

                    inputpopup.PlacementTarget = this;
                    inputpopup.Opened += Components.UI.Controls.AsiaPopupFix.PopupOpened;
                    inputpopup.Child = g;
                    // With StaysOpen false, a click outside the popup closes it, and that close
                    // also commits the text.
                    inputpopup.StaysOpen = false;
                }

                // update contents every time panel is opened
                if (string.IsNullOrEmpty(press) == false)
                    inputbox.Text = press;
                // The contents and selection are set before IsOpen, so the box appears with the
                // requested selection or caret position.
                if (SelectAll)
                    inputbox.SelectAll();
                else
                {
                    inputbox.Select(0, 0);
                    inputbox.CaretIndex = CursorPos;
                }

                inputpopup.IsOpen = true;



                // Because the popup is reused, removing the handler before adding it leaves
                // exactly one subscription.
                inputpopup.Closed -= ActivateMainWindowOnPopupClosed;
                inputpopup.Closed += ActivateMainWindowOnPopupClosed;

                // Gives the box keyboard focus so typing and the key handlers take effect
                // immediately.
                inputbox.Focus();
            }
        }


        /// <summary>
        /// Can be called from outside to close the editor. IsEditing is reset even when no popup
        /// has been created yet.
        /// </summary>
        public void CloseInputPopup()
        {
            if (inputpopup != null)
            {
                inputpopup.IsOpen = false;

            }
            IsEditing = false;
        }

        /// <summary>
        /// Writes the text back and raises TextUpdated. It does this on every close, including
        /// Escape, where the box was first reset to the old text. The box reference is cleared
        /// before IsEditing is reset, so the next opening starts clean.
        /// </summary>
        private void PopupClosed(object sender, EventArgs e)
        {
            AutoCompleteTextBox tb = sender as AutoCompleteTextBox;
            if (tb != null && TextLine != null)
            {
                TextLine.Text = tb.Text;
                this.RaiseTextUpdatedEvent();
                inputbox = null;
                CloseInputPopup();
            }
        }

        /// <summary>
        /// Activating the main window returns window activation to it after the popup closes.
        /// </summary>
        private void ActivateMainWindowOnPopupClosed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Activate();
        }

        /// <summary>
        /// The preview event runs before the box processes the key, and marking it handled keeps
        /// the box from acting on it. That is how plain Enter closes even a paragraph box instead
        /// of inserting a line break.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            AutoCompleteTextBox acText = sender as AutoCompleteTextBox;
            if (acText == null)
                return;
            bool isShiftDown = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            bool isCtrlDown = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                // With Shift or Ctrl held, or while the box reports AutoCompleting, Enter is left
                // to the box and to OnKeyDown.
                if (!isShiftDown && !isCtrlDown && !inputbox.AutoCompleting)
                {
                    e.Handled = true;
                    if (acText.Parent.GetType() == typeof(Grid))
                    {
                        Grid g = acText.Parent as Grid;
                        if (g.Parent.GetType() == typeof(System.Windows.Controls.Primitives.Popup))
                        {
                            e.Handled = true;
                            System.Windows.Controls.Primitives.Popup p = g.Parent as System.Windows.Controls.Primitives.Popup;
                            if (p != null)
                            {
                                p.IsOpen = false;
                                this.Focus();
                            }
                            return;
                        }
                    }
                }
            }


            // Up and Down close a single-line box when no auto-completion is in progress. A
            // paragraph box keeps them for moving the caret between lines.
            switch (e.Key)
            {
                case Key.Up:
                    if (!TextLine.IsParagraph && !inputbox.AutoCompleting)
                    {
                        if (acText.Parent.GetType() == typeof(Grid))
                        {
                            Grid g = acText.Parent as Grid;
                            if (g.Parent.GetType() == typeof(System.Windows.Controls.Primitives.Popup))
                            {
                                e.Handled = true;
                                System.Windows.Controls.Primitives.Popup p = g.Parent as System.Windows.Controls.Primitives.Popup;
                                if (p != null)
                                {
                                    p.IsOpen = false;
                                    this.Focus();
                                }
                            }
                        }
                    }
                    break;
                case Key.Down:
                    if (!TextLine.IsParagraph && !inputbox.AutoCompleting)
                    {
                        if (acText.Parent.GetType() == typeof(Grid))
                        {
                            Grid g = acText.Parent as Grid;
                            if (g.Parent.GetType() == typeof(System.Windows.Controls.Primitives.Popup))
                            {
                                e.Handled = true;
                                System.Windows.Controls.Primitives.Popup p = g.Parent as System.Windows.Controls.Primitives.Popup;
                                if (p != null)
                                {
                                    p.IsOpen = false;
                                    this.Focus();
                                }
                            }
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// Only handles keys while the box is not auto-completing. Enter with Shift or Ctrl in a
        /// paragraph inserts a line break; any other Enter closes the popup. Tab and Shift+Tab
        /// close it and move focus on; Escape discards the edit and closes.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            AutoCompleteTextBox acText = sender as AutoCompleteTextBox;
            if (acText == null)
                return;
            bool isShiftDown = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            bool isCtrlDown = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);



            if (!acText.AutoCompleting)
            {
                if (e.Key == Key.Return || e.Key == Key.Return)
                {
                    if ((TextLine.IsParagraph) && (isShiftDown || isCtrlDown))
                    {
                        // The line break is inserted at the caret, and the caret moves past it.
                        // With text "ab", caret 1 and Environment.NewLine of length 2, the text
                        // becomes "a", newline, "b", and the caret goes to 3.
                        if (acText.CaretIndex > -1)
                        {
                            var orig = acText.CaretIndex;
                            acText.Text = acText.Text.Insert(orig,Environment.NewLine);
                            acText.CaretIndex = orig + Environment.NewLine.Length;
                        }
                        return;
                    }
                    else
                    {
                        if (acText.Parent.GetType() == typeof(Grid))
                        {
                            Grid g = acText.Parent as Grid;
                            if (g.Parent.GetType() == typeof(System.Windows.Controls.Primitives.Popup))
                            {
                                e.Handled = true;
                                System.Windows.Controls.Primitives.Popup p = g.Parent as System.Windows.Controls.Primitives.Popup;
                                if (p != null)
                                {
                                    p.IsOpen = false;

                                    this.Focus();
                                }
                            }
                        }
                    }
                }
                else if (e.Key == Key.Tab && !isShiftDown)
                {
                    if (acText.Parent.GetType() == typeof(Grid))
                    {
                        Grid g = acText.Parent as Grid;
                        if (g.Parent.GetType() == typeof(System.Windows.Controls.Primitives.Popup))
                        {
                            e.Handled = true;
                            System.Windows.Controls.Primitives.Popup p = g.Parent as System.Windows.Controls.Primitives.Popup;
                            if (p != null)
                            {
                                p.IsOpen = false;
                                this.Focus();
                                // Focus is first moved back to this control, so the traversal
                                // starts here and lands on the next or previous focusable element.
                                MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                                return;
                            }
                        }
                    }

                }
                else if ((e.Key == Key.Tab) & (isShiftDown))
                {
                    if (acText.Parent.GetType() == typeof(Grid))
                    {
                        Grid g = acText.Parent as Grid;
                        if (g.Parent.GetType() == typeof(System.Windows.Controls.Primitives.Popup))
                        {
                            e.Handled = true;
                            System.Windows.Controls.Primitives.Popup p = g.Parent as System.Windows.Controls.Primitives.Popup;
                            if (p != null)
                            {
                                p.IsOpen = false;
                                this.Focus();
                                MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                                return;
                            }
                        }
                    }

                }
                else if (e.Key == Key.Escape)
                {
                    if (acText.Parent.GetType() == typeof(Grid))
                    {
                        Grid g = acText.Parent as Grid;
                        if (g.Parent.GetType() == typeof(System.Windows.Controls.Primitives.Popup))
                        {
                            e.Handled = true;
                            // Restores the stored text before closing, so the commit in
                            // PopupClosed writes back the unchanged value. TextUpdated is still
                            // raised.
                            acText.Text = TextLine.Text;
                            System.Windows.Controls.Primitives.Popup p = g.Parent as System.Windows.Controls.Primitives.Popup;
                            if (p != null)
                            {
                                
                                p.IsOpen = false;
                                this.Focus();
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Once the box holds any text, its explicit Width is cleared to NaN, which means automatic
        /// sizing. MinWidth and MaxWidth still bound the result, so a paragraph box stays at 500.
        /// </summary>
        private void InputBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            if (textbox != null)
            {
                if (textbox.Text != "")
                {
                    textbox.Width = Double.NaN;
                }
            }
        }
        #endregion

        #region Resizing
        /// <summary>
        /// Needs an explicit Width. If Width is NaN (automatic), the sum is NaN and Math.Max
        /// returns NaN, so the width does not change.
        /// </summary>
        private void Width_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // The width is clamped at zero so a drag cannot make it negative. WidthUpdated is
            // raised only once, on release, not on every delta.
            this.Width = Math.Max(0, this.Width + e.HorizontalChange);
        }
        private void Width_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            RaiseWidthUpdatedEvent();
        }

        public event RoutedEventHandler WidthUpdated
        {
            add { AddHandler(WidthUpdatedEvent, value); }
            remove { RemoveHandler(WidthUpdatedEvent, value); }
        }

        /// <summary>
        /// Bubble routing lets any ancestor of this control handle the event by attaching a
        /// handler, without a reference to the control. WidthUpdatedEvent below is registered the
        /// same way.
        /// </summary>
        public static readonly RoutedEvent TextUpdatedEvent = EventManager.RegisterRoutedEvent("TextUpdated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextControl));

        public event RoutedEventHandler TextUpdated
        {
            add { AddHandler(TextUpdatedEvent, value); }
            remove { RemoveHandler(TextUpdatedEvent, value); }
        }

        private void RaiseTextUpdatedEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(TextUpdatedEvent);
            RaiseEvent(args);
        }

        public static readonly RoutedEvent WidthUpdatedEvent = EventManager.RegisterRoutedEvent("WidthUpdated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextControl));

        private void RaiseWidthUpdatedEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(WidthUpdatedEvent);
            RaiseEvent(args);
        }
        #endregion
    }
}
