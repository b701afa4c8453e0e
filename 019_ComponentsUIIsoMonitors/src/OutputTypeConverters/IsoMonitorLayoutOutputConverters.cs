using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Components.UI.IsoMonitors.OutputTypeConverters
{
    /// <summary>The label of a monitor's output source: the source's name, as given.</summary>
    public class IsoMonitorLayoutOutputToLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? "" : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The image of a monitor's output source: an image as is, or one loaded from the path or URI given.</summary>
    public class IsoMonitorLayoutOutputToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ImageSource)
                return value;
            string path = value as string;
            Uri uri;
            if (string.IsNullOrEmpty(path) || !Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out uri))
                return null;
            return new BitmapImage(uri);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The image shown while the mouse is over the source: the same image as the output's.</summary>
    public class IsoMonitorLayoutOutputToMouseOverImageConverter : IsoMonitorLayoutOutputToImageConverter
    {
    }
}
