using System;
using System.Globalization;
using System.Windows.Data;

namespace Framework.UI.Converters
{
    /// <summary>
    /// Logical OR across bindings: true when some value is a bool true. Values that are not bool
    /// are ignored, and an empty set gives false. One-way only.
    /// </summary>
    public class MultibindingOrConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            foreach (object value in values)
            {
                if (value is bool && (bool)value)
                    return true;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
