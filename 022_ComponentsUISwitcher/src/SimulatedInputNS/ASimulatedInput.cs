/*
 * Base for every node of a simulated input tree. OnPropertyChanged raises PropertyChanged with a
 * typed argument that carries the old and new values. Subclasses subscribe to their own event in
 * their constructors and pass each change to PropertyChangedHandler together with a dotted path.
 * That handler hands the change to the root's OnAttributeChanged, so a change made on a nested
 * node surfaces at the root under its full path.
 */
using System.ComponentModel;

namespace Components.UI.Switcher.SimulatedInputNS
{
  public abstract class ASimulatedInput
  {
    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged<T>(string propertyName, T previousValue, T currentValue)
    {
      // The handler is copied to a local first, so a handler removed between the null check and
      // the call cannot leave a null delegate to invoke.
      PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
      if (propertyChanged == null)
        return;
      // The generic argument type keeps both the previous and the current value, which
      // PropertyChangedHandler reads back; a plain PropertyChangedEventArgs would carry only the
      // name.
      propertyChanged(this, new PropertyChangedEventArgs<T>(propertyName, previousValue, currentValue));
    }

    /// <summary>
    /// Forwards a typed change to Parent under a dotted path such as
    /// "simulated_input.overlay#0.tbar.position". Only string, double, int and bool are mapped; any
    /// other type breaks into the debugger and reports nothing. Without a Parent nothing is reported.
    /// </summary>
    protected void PropertyChangedHandler(ISimulatedInput Parent, string AccumulatedPropChgName, PropertyChangedEventArgs e)
    {
      if (Parent == null)
        return;
      if (e is PropertyChangedEventArgs<string>)
      {
        PropertyChangedEventArgs<string> propertyChangedEventArgs = e as PropertyChangedEventArgs<string>;
        // AttributeChangedEventArgs takes the current value before the previous one, the reverse
        // order of the incoming arguments.
        Parent.OnAttributeChanged(new AttributeChangedEventArgs(AccumulatedPropChgName, propertyChangedEventArgs.CurrentValue, propertyChangedEventArgs.PreviousValue));
      }
      else if (e is PropertyChangedEventArgs<double>)
      {
        PropertyChangedEventArgs<double> propertyChangedEventArgs = e as PropertyChangedEventArgs<double>;
        Parent.OnAttributeChanged(new AttributeChangedEventArgs(AccumulatedPropChgName, propertyChangedEventArgs.CurrentValue, propertyChangedEventArgs.PreviousValue));
      }
      else if (e is PropertyChangedEventArgs<int>)
      {
        PropertyChangedEventArgs<int> propertyChangedEventArgs = e as PropertyChangedEventArgs<int>;
        Parent.OnAttributeChanged(new AttributeChangedEventArgs(AccumulatedPropChgName, propertyChangedEventArgs.CurrentValue, propertyChangedEventArgs.PreviousValue));
      }
      else if (e is PropertyChangedEventArgs<bool>)
      {
        PropertyChangedEventArgs<bool> propertyChangedEventArgs = e as PropertyChangedEventArgs<bool>;
        Parent.OnAttributeChanged(new AttributeChangedEventArgs(AccumulatedPropChgName, propertyChangedEventArgs.CurrentValue, propertyChangedEventArgs.PreviousValue));
      }
      else
        Switcher.DebuggerBreak();
    }
  }
}
