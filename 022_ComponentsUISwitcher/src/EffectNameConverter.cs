/*
 * Turns a preset offset and a DskModel, which a multi-binding supplies in that order, into the
 * display name of a transition effect. Offset 0 always gives "Cut" and offset 1 "Fade". Any other
 * offset reads the Alias of that entry in the model's CompPresets. Missing or wrongly typed inputs
 * give null, and converting back is not supported.
 */
namespace Components.UI.Switcher
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Data;

    using Components.UI.Switcher.Models;

    [SuppressMessage("ReSharper", "CSharpWarnings::CS1591")]
    public class EffectNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2 || !(values[0] is int) || !(values[1] is DskModel))
            {
                return null;
            }

            var presetfxOffset = System.Convert.ToInt32(values[0]);
            var model = values[1] as DskModel;

            // default
            if (presetfxOffset == 0)
            {
                return "Cut";
            }

            if (presetfxOffset == 1)
            {
                return "Fade";
            }

            return model.CompPresets[presetfxOffset].Alias;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
