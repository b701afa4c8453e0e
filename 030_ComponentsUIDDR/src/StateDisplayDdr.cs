using System.Windows;
using System.Windows.Controls;

namespace Components.UI.DDR
{
	/// <summary>The status line in a monitor's upper right corner: status, GPI, temperature, drop frame, embedded timecode, mute and solo.</summary>
	public class StateDisplayDdr : TextBlock
	{
		public static readonly DependencyProperty StatusProperty = Register("Status", typeof(object), null);
		public static readonly DependencyProperty ShowGpiProperty = Register("ShowGpi", typeof(bool), false);
		public static readonly DependencyProperty ShowTempProperty = Register("ShowTemp", typeof(bool), false);
		public static readonly DependencyProperty ShowDropFrameProperty = Register("ShowDropFrame", typeof(bool), false);
		public static readonly DependencyProperty ShowEmbeddedTimecodeProperty = Register("ShowEmbeddedTimecode", typeof(bool), false);
		public static readonly DependencyProperty TemperatureProperty = Register("Temperature", typeof(object), null);
		public static readonly DependencyProperty TimeCodeProperty = Register("TimeCode", typeof(object), null);
		public static readonly DependencyProperty ShowMuteProperty = Register("ShowMute", typeof(bool), false);
		public static readonly DependencyProperty ShowSoloProperty = Register("ShowSolo", typeof(bool), false);
		public static readonly DependencyProperty UseTinySizeProperty = Register("UseTinySize", typeof(bool), false);

		public object Status { get { return GetValue(StatusProperty); } set { SetValue(StatusProperty, value); } }
		public bool ShowGpi { get { return (bool)GetValue(ShowGpiProperty); } set { SetValue(ShowGpiProperty, value); } }
		public bool ShowTemp { get { return (bool)GetValue(ShowTempProperty); } set { SetValue(ShowTempProperty, value); } }
		public bool ShowDropFrame { get { return (bool)GetValue(ShowDropFrameProperty); } set { SetValue(ShowDropFrameProperty, value); } }
		public bool ShowEmbeddedTimecode { get { return (bool)GetValue(ShowEmbeddedTimecodeProperty); } set { SetValue(ShowEmbeddedTimecodeProperty, value); } }
		public object Temperature { get { return GetValue(TemperatureProperty); } set { SetValue(TemperatureProperty, value); } }
		public object TimeCode { get { return GetValue(TimeCodeProperty); } set { SetValue(TimeCodeProperty, value); } }
		public bool ShowMute { get { return (bool)GetValue(ShowMuteProperty); } set { SetValue(ShowMuteProperty, value); } }
		public bool ShowSolo { get { return (bool)GetValue(ShowSoloProperty); } set { SetValue(ShowSoloProperty, value); } }
		public bool UseTinySize { get { return (bool)GetValue(UseTinySizeProperty); } set { SetValue(UseTinySizeProperty, value); } }

		static DependencyProperty Register(string name, System.Type type, object defaultValue)
		{
			return DependencyProperty.Register(name, type, typeof(StateDisplayDdr), new PropertyMetadata(defaultValue, (d, e) => ((StateDisplayDdr)d).Update()));
		}

		public StateDisplayDdr()
		{
			Foreground = System.Windows.Media.Brushes.White;
			FontSize = 10;
		}

		void Update()
		{
			FontSize = UseTinySize ? 8 : 10;
			var parts = new System.Collections.Generic.List<string>();
			if (Status != null) parts.Add(Status.ToString());
			if (ShowGpi) parts.Add("GPI");
			if (ShowTemp && Temperature != null) parts.Add(Temperature + "\u00B0C");
			if (ShowDropFrame) parts.Add("DF");
			if (ShowEmbeddedTimecode && TimeCode != null) parts.Add(TimeCode.ToString());
			if (ShowMute) parts.Add("M");
			if (ShowSolo) parts.Add("S");
			Text = string.Join("  ", parts);
		}
	}
}
