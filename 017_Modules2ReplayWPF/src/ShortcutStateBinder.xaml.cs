/*
 * Links one named shortcut's state two ways with three typed dependency properties. The
 * constructor copies the current state in and subscribes to later changes, and Set routes each
 * value to the property matching its runtime type. Every property change is pushed back through
 * SetState, and m_Changing marks that push so a state callback fired during it is ignored.
 */
namespace Modules2.Replay.WPF {
  using System;
  using System.Windows;
  using System.Windows.Controls;

  using Components.UI.Shortcuts;

  public class ShortcutStateBinder : DependencyObject {
    public static readonly DependencyProperty BoolValueProperty = DependencyProperty.Register("BoolValue", typeof(bool), typeof(ShortcutStateBinder), new UIPropertyMetadata(false));
    public static readonly DependencyProperty IntValueProperty = DependencyProperty.Register("IntValue", typeof(int), typeof(ShortcutStateBinder), new UIPropertyMetadata(0));
    public static readonly DependencyProperty StringValueProperty = DependencyProperty.Register("StringValue", typeof(string), typeof(ShortcutStateBinder), new UIPropertyMetadata(""));

    private bool m_Changing = false;

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
      m_Changing = true;
      // Name must already be set, which is why the constructor assigns it before its first Set.
      Shortcuts.GetShortcuts().SetState(Name, e.NewValue);
      m_Changing = false;

      base.OnPropertyChanged(e);
    }

    public ShortcutStateBinder(string name) {
      Name = name;

      Shortcuts instance = Shortcuts.GetShortcuts();
      Set(instance.GetState(name));
      instance.AttachToStateChange(name, OnShortcutStateChanged);
    }

    public string Name { get; private set; }

    private void OnShortcutStateChanged(object sender, FeedbackEventArgs e) {
      Set(e.Value);
    }

    /// <summary>
    /// Ignores null values, values arriving during a push from OnPropertyChanged, and types other
    /// than bool, int or string.
    /// </summary>
    public void Set(object value) {
      if (null == value || m_Changing)
        return;

      Type t = value.GetType();
      if (t == typeof(bool))
        SetValue(BoolValueProperty, value);

      else if (t == typeof(int))
        SetValue(IntValueProperty, value);

      else if (t == typeof(string))
        SetValue(StringValueProperty, value);
    }
  }
}
