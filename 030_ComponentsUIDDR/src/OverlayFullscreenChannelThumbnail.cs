using System.Windows;
using System.Windows.Controls;

namespace Components.UI.DDR
{
	/// <summary>Shown over a monitor while its channel is on the fullscreen output: the input number and its video format.</summary>
	public class OverlayFullscreenChannelThumbnail : TextBlock
	{
		public static readonly DependencyProperty InputProperty = Register("Input", typeof(object), null);
		public static readonly DependencyProperty VideoFormatProperty = Register("VideoFormat", typeof(object), null);
		public static readonly DependencyProperty ActiveProperty = Register("Active", typeof(bool), false);

		public object Input { get { return GetValue(InputProperty); } set { SetValue(InputProperty, value); } }
		public object VideoFormat { get { return GetValue(VideoFormatProperty); } set { SetValue(VideoFormatProperty, value); } }
		public bool Active { get { return (bool)GetValue(ActiveProperty); } set { SetValue(ActiveProperty, value); } }

		static DependencyProperty Register(string name, System.Type type, object defaultValue)
		{
			return DependencyProperty.Register(name, type, typeof(OverlayFullscreenChannelThumbnail), new PropertyMetadata(defaultValue, (d, e) => ((OverlayFullscreenChannelThumbnail)d).Update()));
		}

		public OverlayFullscreenChannelThumbnail()
		{
			Foreground = System.Windows.Media.Brushes.White;
			HorizontalAlignment = HorizontalAlignment.Center;
			VerticalAlignment = VerticalAlignment.Center;
			Visibility = Visibility.Collapsed;
		}

		void Update()
		{
			Visibility = Active ? Visibility.Visible : Visibility.Collapsed;
			Text = Input + (VideoFormat != null ? "  " + VideoFormat : "");
		}
	}
}
