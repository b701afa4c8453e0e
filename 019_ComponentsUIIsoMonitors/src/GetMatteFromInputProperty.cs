/*
 * Binding converter that extracts the Matte of an IInput value and returns null for any other
 * value.
 */
using Framework.UI.Video;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace Components.UI.IsoMonitors
{
    public class GetMatteFromInputProperty : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            // Returns null when there is no running application or the main window is in design
            // mode, so design-time rendering never reads a matte.
            if (Application.Current == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow)) return null;

            if (value is IInput) return (value as IInput).Matte;

            return null;
        }

        public object ConvertBack(object value, System.Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            // One-way only: binding back throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
