/*
 * Picks the transition speed from multi-binding values by type, whatever their order. A double
 * value wins; otherwise the first DSK model's Transition.Speed is used, and null is returned when
 * neither is present.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Components.UI.Switcher.Models;

namespace Components.UI.Switcher
{
    public class SpeedConverter : IMultiValueConverter
    {
        /// <summary>
        /// One shared instance, reused by code in this assembly.
        /// </summary>
        internal static SpeedConverter Instance = new SpeedConverter();
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null) return null;
            var dsk = values.FirstOrDefault(x => x is DskModel) as DskModel;
            var preset = values.FirstOrDefault(x => x is DskModel.TransitionPreset);
            var speed = values.FirstOrDefault(x => x is double?) as double?;
            return speed == null ? (dsk != null ? (double?)dsk.Transition.Speed : null) : (double?)speed.Value;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
