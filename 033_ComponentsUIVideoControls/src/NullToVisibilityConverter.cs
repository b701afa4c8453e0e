/*
 * A one-way binding converter that shows an element when the bound value is null and collapses it
 * otherwise, giving up its layout space; ConvertBack throws NotSupportedException.
 */
using System;
using System.Windows.Data;

namespace Components.UI.VideoControls
{
    public class NullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
