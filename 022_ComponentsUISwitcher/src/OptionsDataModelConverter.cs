/*
 * Hands the bound EffectMixTogglerModel's DSK model to a binding only while that model is in DSK
 * mode. Any other first value or mode gives null, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Components.UI.Switcher.Interfaces.Constants;

namespace Components.UI.Switcher
{
    public class OptionsDataModelConverter : IMultiValueConverter
    {
        



        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 1) return null;
            if ((values[0] as EffectMixTogglerModel) == null) return null;
            if ((values[0] as EffectMixTogglerModel).Mode != SwitcherConfigurationMode.Dsk) return null;

            return (values[0] as EffectMixTogglerModel).DskModel;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
