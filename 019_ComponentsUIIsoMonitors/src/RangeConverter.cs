/*
 * Maps a value in 0..1 to 1..-1 as (v-0.5)*-2, so 0 becomes 1, 0.5 becomes 0 and 1 becomes -1. A
 * value that cannot convert to double is returned unchanged.
 */
using System;
using System.Windows.Data;

namespace Components.UI.IsoMonitors
{
	public class RangeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{ 
				return (System.Convert.ToDouble(value)-0.5)*-2;
			}
			catch
			{
				return value;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
