/*
 * Decides whether the bound camera is a lorvolin model and turns that flag into whatever the
 * converter parameter asks for. The flag comes from the first IRemoteSource among the bound
 * values, or from the first Protocol when there is no source. The parameter picks a white-balance
 * label, a Visibility, an inverted Visibility or the bool itself.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Components.UI.PTZ.Models;
using Components.UI.Services.Interfaces.Entities;
using Framework.UI.Localization;

namespace Components.UI.IsoMonitors
{
	public class IsLorvolinConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (null == values)
				return false;
			// Only the first value of each type counts, and values of any other type are ignored.
			var protocol = values.FirstOrDefault(x => (x is Protocol))as Protocol;
			var device = values.FirstOrDefault(x => (x is IRemoteSource)) as IRemoteSource;

			var isLorvolin = false;
			// A bound device always takes precedence, and the protocol id is checked only when no
			// device is present.
			if (null != device)
				isLorvolin = device.GetCaps("ntk_ptz_custom")=="lorvolin";
			else if (protocol != null)
			{
				if (protocol.Id == "7EA00BA3-E7CC-4478-B437-1840430B0AA0") //special lorvolin id
					isLorvolin = true;
			}

			// A missing parameter or one that is not recognised yields the bool flag itself.
			if (null == parameter)
				return isLorvolin;
			if (parameter.Equals("auto_label"))
				return isLorvolin?"ATW":"Auto White Balance";
			if (parameter.Equals("indoor_label"))
				return isLorvolin?Strings.P3200K:Strings.Indoor;
			if (parameter.Equals("outdoor_label"))
				return isLorvolin?Strings.P5600K:Strings.Outdoor;
			if (parameter.Equals("visibility"))
				return isLorvolin ? Visibility.Visible : Visibility.Collapsed;
			if (parameter.Equals("inverted_visibility"))
				return isLorvolin ? Visibility.Collapsed : Visibility.Visible;
			return isLorvolin;
		}

		/// <summary>
		/// The converter only supports one-way bindings.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
