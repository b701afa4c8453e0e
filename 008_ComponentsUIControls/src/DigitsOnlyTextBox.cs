/*
 * On losing keyboard focus, the text box strips every non-digit character and replaces an empty
 * result with "0". For example, "a1b2" becomes "12" and "abc" becomes "0". The static constructor
 * points the default style key at this type.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Controls
{
  public class DigitsOnlyTextBox: TextBox
  {
    static DigitsOnlyTextBox()
    {
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                     typeof(DigitsOnlyTextBox),
                     new FrameworkPropertyMetadata(typeof(DigitsOnlyTextBox)));
    }

    public DigitsOnlyTextBox()
    {
      this.LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(OnLostKeyboardFocus);  
    }

    private void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      if(Text.Any(c => !Char.IsDigit(c)))
        Text = new string(Text.Where(c => Char.IsDigit(c)).ToArray());

      if (Text.Length == 0)
        Text = "0";
    }
  }
}
