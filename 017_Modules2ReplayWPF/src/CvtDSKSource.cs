using System;
using System.Windows;
using System.Windows.Data;
using DpRecorder;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Converts DSK sources to text as "Type" for singleton types or "Type|Instance" otherwise,
	/// after the base converter has run.
	/// </summary>
	public class CvtDSKSource : System.Windows.Data.IValueConverter
	{
		private DpRecorder.ViewModelDataModelConverter m_base_converter = null;
		
		public CvtDSKSource(DpRecorder.ViewModelDataModelConverter base_converter)
		{
			m_base_converter = base_converter;
		}
		
		/// <summary>
		/// Returns whether a DSKSource.TypeEnum is a singleton type, e.g., only one source of that type exists on the switcher
		/// </summary>
		public static bool IsSingletonSourceType(DSKSource.TypeEnum type)
		{
			return (type == DSKSource.TypeEnum.Black || type == DSKSource.TypeEnum.Output || type == DSKSource.TypeEnum.NetInputs);
		}

		public static string ConvertToString(DSKSource dskSrc)
		{
			// If this is a singleton type, then we don't need to store an instance number.
			if (IsSingletonSourceType(dskSrc.Type))
			{
				return dskSrc.Type.ToString();
			}
			else
			{
				// This is a non-singleton source on the switcher, so convert with it's instance number.
				if (dskSrc.InstanceNum < 0)
					dskSrc.InstanceNum = 0;

				// For example, a source of a non-singleton type with instance 2 becomes "Type|2".
				// A negative instance is stored as 0, and the passed struct is changed too.
				return String.Format("{0}|{1}", dskSrc.Type.ToString(), dskSrc.InstanceNum.ToString());
			}
		}
		
		public static DSKSource ConvertFromString(string str)
		{
			string[] vals = str.Split('|');

			DSKSource dskSrc;
			dskSrc.InstanceNum = -1;

			// With no '|', the whole string is parsed as the type name and InstanceNum stays -1. A
			// bad type name or instance number makes Parse throw.
			if (vals == null || vals.Length < 2) // Singleton case.
			{
				dskSrc.Type = (DSKSource.TypeEnum) Enum.Parse(typeof(DSKSource.TypeEnum), str);
			}
			else
			{
				dskSrc.InstanceNum = int.Parse(vals[1]);
				dskSrc.Type = (DSKSource.TypeEnum) Enum.Parse(typeof(DSKSource.TypeEnum), vals[0]);
			}

			return dskSrc;
		}
		
#region IValueConverter Implementation
		
		public object Convert(object value, System.Type TargetType, object param, System.Globalization.CultureInfo Culture)
		{
			// The base converter runs first, so its output must be a DSKSource.
			value = m_base_converter.Convert(value, TargetType, param, Culture);

			return ConvertToString((DSKSource)value);
		}
		
		public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
		{
			value = m_base_converter.ConvertBack(value, TargetType, param, Culture);

			return ConvertFromString((string)value);
		}
		
#endregion		
	}
}
