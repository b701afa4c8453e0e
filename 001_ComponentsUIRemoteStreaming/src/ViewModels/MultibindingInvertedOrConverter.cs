/*
 * Turns several bound values into one bool for a WPF multi-binding by negating a logical OR. It
 * yields false when any value is a bool true and true otherwise, so non-bool values never count.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Components.UI.RemoteStreaming.ViewModels
{
    public class MultibindingInvertedOrConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool returnValue = false;

            foreach (object value in values)
            {
                if (value is bool && (bool)value)
                {
                    returnValue = true;
                }
            }

            // Example: {false, null} gives true, {false, true} gives false, and an empty array
            // gives true.
            return !returnValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
