/*
 * Turns a bound value into display text. With FormatString set, the value is formatted under the
 * binding's culture; otherwise ToString is used, and null becomes an empty string. Converting back
 * returns the value unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Components.UI.Controls
{
    public class ContentConverter : IValueConverter
    {
        public string FormatString { get; set; }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!string.IsNullOrEmpty(this.FormatString))
                return string.Format(culture, FormatString, value);
            else if (!object.Equals(value, null))
                return value.ToString();
            else return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
