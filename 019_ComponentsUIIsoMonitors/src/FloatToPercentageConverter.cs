using System;
using System.Windows.Data;

namespace Components.UI.IsoMonitors
{
	public class FloatToPercentageConverter : IValueConverter
	{
		public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
		{
			if (value != null)
			{
				double newval;
				if (value is float)
				{
					// Example: 0.25f becomes 25.0 before the zero check and FixedConvert.
					newval = ((float)value * 100);
				}
				else
				{
					newval = ((double)value * 100);

				}
				// Zero is shown as 0.
				if (newval == 0)
				{
					// Zero returns a plain 0.0 and skips FixedConvert.
					return 0.0;
				}
				return Framework.UI.FixedConvert.ToDouble(newval);
			}
			return null;
		}

		public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
		{
			if (value != null)
			{
				double newval;
				if (value is float)
				{
					// Example: an edited 25.0 goes back as 0.25.
					newval = ((float)value / 100);
				}
				else
				{
					newval = ((double)value / 100);

				}
				return Framework.UI.FixedConvert.ToDouble(newval);
			}
			return null;
		}
	}
}
