/*
 * Multi-binding converter that returns the bound clip's IsPlaying only when no bound bool is false
 * and every bound int equals 1; otherwise it returns false.
 */
namespace Components.UI.DDR
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using Components.UI.DDR.Models;

    public class SplitEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ClipModel clip = null;
            bool valid = true;

            if (values.Count() == 0)
                return false;

            // The last ClipModel seen wins; values of other types are ignored.
            foreach (var val in values)
            {
                if (val is ClipModel)
                    clip = val as ClipModel;
                else if (val is bool && (bool)val == false)
                    valid = false;
                else if (val is int && (int)val != 1)
                    valid = false;
            }

            if ((clip == null) || !valid)
                return false;
            return clip.IsPlaying;
        }

        /// <summary>
        /// One-way only; converting back always throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
