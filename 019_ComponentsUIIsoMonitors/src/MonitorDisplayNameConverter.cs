/*
 * Joins the non-empty string values into one display name, bracketing every one after the first:
 * ["Cam 1", 5, "ISO 2"] gives "Cam 1 [ISO 2]". Other values are skipped; ConvertBack throws, so
 * bindings must be one-way.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Components.UI.IsoMonitors
{
	public class MonitorDisplayNameConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			string name = "";

			foreach (var val in values)
			{
				if (val is string && !string.IsNullOrEmpty(val as string))
				{
					if (name.Length > 0)
						name += " [" + val + "]";
					else
						name += val as string;
				}
			}

			return name;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
