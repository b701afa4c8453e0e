using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Framework.UI.Converters
{
    /// <summary>
    /// Compares the bound value with the converter parameter, as the kind of value CompareType
    /// names, and gives the result as a bool or as Visible/Collapsed (ResultType).
    /// </summary>
    public class CompareToBooleanOrVisibilityConverter : IValueConverter
    {
        public enum CompareTypeEnum
        {
            Int,
            String
        }

        public enum ResultTypeEnum
        {
            Boolean,
            Visibility
        }

        public CompareTypeEnum CompareType { get; set; }

        public ResultTypeEnum ResultType { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool equal;
            if (CompareType == CompareTypeEnum.Int)
            {
                int left, right;
                equal = value != null && parameter != null
                    && int.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out left)
                    && int.TryParse(System.Convert.ToString(parameter, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out right)
                    && left == right;
            }
            else
            {
                equal = string.Equals(value == null ? null : value.ToString(), parameter == null ? null : parameter.ToString());
            }

            if (ResultType == ResultTypeEnum.Visibility)
                return equal ? Visibility.Visible : Visibility.Collapsed;
            return equal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
