/*
 * A one-way binding converter that turns any non-null value into true and null into false;
 * ConvertBack throws NotSupportedException.
 */
using System;
using System.Windows.Data;

namespace Components.UI.VideoControls
{
    public class NullToFalseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
