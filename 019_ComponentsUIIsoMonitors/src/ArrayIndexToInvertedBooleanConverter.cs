/*
 * Turns a list of boolean flags and an integer index parameter into the negated flag at that
 * index, for one-way bindings. A null value, a null or non-int parameter, or a value that is not
 * an ObservableCollection<bool> all yield null.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using Components.UI.Controls;

namespace Components.UI.IsoMonitors
{
    public class ArrayIndexToInvertedBooleanConverter : IValueConverter
    {
        public object Convert(object value, System.Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            if (value != null)
            {
                if (param != null)
                {
                    int? n = param as int?;
                    if (n != null)
                    {
                        var v = value as ObservableCollection<bool>;
                        if (v != null)
                        {
                            while (n >= v.Count) v.Add(false);

                            // The loop above pads the bound collection itself with false entries.
                            // For example, index 3 on an empty list adds four items and then
                            // returns true.
                            return !v[n.Value];
                        }
                    }
                }
            }
            return null;
        }

        public object ConvertBack(object value, System.Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {

            return null;
        }
    }
}
