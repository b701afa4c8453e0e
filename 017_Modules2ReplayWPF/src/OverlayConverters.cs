using System;
using System.Globalization;
using System.Windows.Data;

namespace Modules2.Replay.WPF
{
	// The other output's key source decides whether this output's "Output" source can be picked: two outputs that
	// key each other would loop.
	public class Convert_IsOutputMenuEnabled : IValueConverter
	{
		public static Convert_IsOutputMenuEnabled Instance { get { return ms_instance; } }

		public object Convert(object value, Type targetType, object param, CultureInfo culture)
		{
			return !(value is DSKSource) || ((DSKSource)value).Type != DSKSource.TypeEnum.Output;
		}

		public object ConvertBack(object value, Type targetType, object param, CultureInfo culture)
		{
			return Binding.DoNothing;
		}

		private Convert_IsOutputMenuEnabled() { }
		private static readonly Convert_IsOutputMenuEnabled ms_instance = new Convert_IsOutputMenuEnabled();
	}

	// A frame buffer's menu header: its number, then the name of the file it holds, e.g. "2: Logo".
	public class Convert_FrameBufferHeader : IValueConverter
	{
		public static Convert_FrameBufferHeader Instance { get { return ms_instance; } }

		public object Convert(object value, Type targetType, object param, CultureInfo culture)
		{
			string name = value as string;
			return string.IsNullOrEmpty(name) ? string.Format("{0}", param) : string.Format("{0}: {1}", param, name);
		}

		public object ConvertBack(object value, Type targetType, object param, CultureInfo culture)
		{
			return Binding.DoNothing;
		}

		private Convert_FrameBufferHeader() { }
		private static readonly Convert_FrameBufferHeader ms_instance = new Convert_FrameBufferHeader();
	}

	// True when the key source (a DSKSource, or its "Type|Instance" text) is of the kind given as the parameter; ticks
	// the menu of that kind.
	public class Convert_DSKSourceIsType : IValueConverter
	{
		public static Convert_DSKSourceIsType Instance { get { return ms_instance; } }

		public object Convert(object value, Type targetType, object param, CultureInfo culture)
		{
			if (!(param is DSKSource.TypeEnum))
				return false;
			if (value is DSKSource)
				return ((DSKSource)value).Type == (DSKSource.TypeEnum)param;
			string text = value as string;
			DSKSource.TypeEnum type;
			return !string.IsNullOrEmpty(text) && Enum.TryParse(text.Split('|')[0], out type) && type == (DSKSource.TypeEnum)param;
		}

		public object ConvertBack(object value, Type targetType, object param, CultureInfo culture)
		{
			return Binding.DoNothing;
		}

		private Convert_DSKSourceIsType() { }
		private static readonly Convert_DSKSourceIsType ms_instance = new Convert_DSKSourceIsType();
	}
}
