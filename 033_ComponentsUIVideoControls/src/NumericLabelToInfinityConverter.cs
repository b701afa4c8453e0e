/*
 * Shows a value as its string unless that string is longer than three characters, which shows as
 * ∞: 999 stays "999", 1000 becomes "∞", and null shows 0. Converting back is not supported.
 */
#region

using System;
using System.Globalization;
using System.Windows.Data;

#endregion

namespace Components.UI.VideoControls
{
    [ValueConversion(typeof (string), typeof (string))]
    public class NumericLabelToInfinityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value.ToString().Length > 3)
            {
                return "∞";
            }
            return value == null ? (object)0 : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
