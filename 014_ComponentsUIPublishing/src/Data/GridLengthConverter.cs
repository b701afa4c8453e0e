/*
 * Turns a bound width number into a star-sized GridLength for a column definition, and turns a
 * GridLength back into a plain double.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Components.UI.Publishing.Data
{
    public sealed class GridLengthConverter : IValueConverter
    {
        #region Methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // This is an exact type test: 175.0 becomes 175*, while a boxed int such as 175,
                // or null, gives a default GridLength.
                if (value.GetType() == typeof(Double))
                {
                    return new GridLength((Double)value, GridUnitType.Star);
                }
            }

            return new GridLength();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double width = 0.0d;

            if (value != null)
            {
                if (value.GetType() == typeof(GridLength))
                {
                    // The unit type is dropped, so 2* and 2 pixels both give back 2.0; anything
                    // that is not a GridLength gives 0.0.
                    width = ((GridLength)value).Value;
                }
            }

            return width;
        }
        #endregion
    }
}
