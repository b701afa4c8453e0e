using System;
using System.Windows.Data;

namespace Modules2.Replay.WPF
{
  /// <summary>
  /// IValueConverter implementation that converts between an int and its string form.
  /// </summary>
  public class Convert_IntToString : System.Windows.Data.IValueConverter
  {
    private Convert_IntToString()
    {
    }

    public static Convert_IntToString Instance
    {
      get { return ms_instance; }
    }

    public object Convert(object value, System.Type TargetType,
                          object param, System.Globalization.CultureInfo Culture)
    {
      // Null gives null in both directions; the casts throw if the value is not an int or a
      // string.
      if (value != null)
      {
        return System.Convert.ToString((int)value);
      }
      return null;
    }

    public object ConvertBack(object value, Type TargetType,
                              object param, System.Globalization.CultureInfo Culture)
    {
      if (value != null)
      {
        // Text that is not a number, such as partial input, gives no value; the source is kept.
        int number;
        return int.TryParse((string)value, out number) ? (object)number : System.Windows.DependencyProperty.UnsetValue;
      }
      return null;
    }

    private static Convert_IntToString ms_instance = new Convert_IntToString();
  }
}
