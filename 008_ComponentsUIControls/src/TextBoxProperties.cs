using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Controls
{
    /// <summary>
    /// Attached behaviour for text boxes: with SelectAllTextOnFocus set, the whole text is selected
    /// when the box takes keyboard focus, so typing replaces it.
    /// </summary>
    public static class TextBoxProperties
    {
        public static readonly DependencyProperty SelectAllTextOnFocusProperty =
            DependencyProperty.RegisterAttached("SelectAllTextOnFocus", typeof(bool), typeof(TextBoxProperties), new PropertyMetadata(false, OnSelectAllTextOnFocusChanged));

        public static bool GetSelectAllTextOnFocus(DependencyObject textBox) { return (bool)textBox.GetValue(SelectAllTextOnFocusProperty); }
        public static void SetSelectAllTextOnFocus(DependencyObject textBox, bool value) { textBox.SetValue(SelectAllTextOnFocusProperty, value); }

        static void OnSelectAllTextOnFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox textBox = d as TextBox;
            if (textBox == null)
                return;
            textBox.GotKeyboardFocus -= OnGotKeyboardFocus;
            if ((bool)e.NewValue)
                textBox.GotKeyboardFocus += OnGotKeyboardFocus;
        }

        static void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
    }
}
