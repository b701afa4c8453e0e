using System;
using System.Globalization;
using System.Windows.Data;

namespace Framework.UI.Converters
{
    /// <summary>
    /// Binds a bool to its opposite, both ways.
    /// </summary>
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }
    }

    /// <summary>
    /// The same converter under the name the remote capture's and replay's code use.
    /// </summary>
    public class NegationConverter : InvertedBoolConverter
    {
    }
}
