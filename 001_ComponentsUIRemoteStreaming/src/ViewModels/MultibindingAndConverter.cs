/*
 * Combines several bound values into one bool for a WPF multi-binding, as a logical AND. The
 * result is true unless some value is a bool false. Non-bool values, including null, are ignored.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Components.UI.RemoteStreaming.ViewModels
{
    public class MultibindingAndConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool returnValue = true;

            foreach (object value in values)
            {
                // Example: {true, null, false} gives false, while an empty array or {null, "x"}
                // gives true, because only a bool false changes the result.
                if (value is bool && !((bool)value))
                {
                    returnValue = false;
                }
            }

            return returnValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
