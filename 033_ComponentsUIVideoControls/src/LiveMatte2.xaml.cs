/*
 * Code-behind for a user control that edits a bound Matte object. Edits made through the
 * eyedropper, through delta changes, or through a slider that finished with a changed value turn
 * the matte's IsUiEnabled on if it is off. The reset handlers restore either the whole matte or a
 * single red, green or blue channel, passing false to each restore call. On the first load outside
 * the designer, the luma stack is hidden unless the luma_limit feature setting is exactly "true".
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FrameWork.Versions.CLR;
using Framework.UI.Video;

namespace Components.UI.VideoControls
{
	/// <summary>
	///     LiveMatte2.xaml 的交互逻辑。提供 Livematte 功能。
	/// </summary>
	public partial class LiveMatte2 : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Every handler below reads and modifies the Matte held here and dereferences it without a
		/// null check, so it must be set before any of them run.
		/// </summary>
		public static readonly DependencyProperty LiveMatteProperty = DependencyProperty.Register("LiveMatte", typeof(Matte), typeof(LiveMatte2), new UIPropertyMetadata());

		public Matte LiveMatte
		{
			get { return (Matte)GetValue(LiveMatteProperty); }
			set { SetValue(LiveMatteProperty, value); }
		}

		/// <summary>
		/// True only when the setting equals "true" in a case-sensitive comparison, so "True" or
		/// "TRUE" reads as false.
		/// </summary>
		public bool SupportReverseKey { get { return (String.Compare(Access.Setting("/features/enable_reverse_keying"), "true") == 0); } }


		public EventHandler LiveMatteEnableChanged;

		private bool m_SessionLoaded;

		public LiveMatte2()
		{
			InitializeComponent();
		}

		private void OnLoaded(object sender, EventArgs e)
		{
			if (DesignerProperties.GetIsInDesignMode(this))
				return;

			// The flag limits the setting lookup to one run per control instance, because WPF can
			// raise Loaded again when the control re-enters the visual tree.
			if (!m_SessionLoaded)
			{
				m_SessionLoaded = true;
				if (!Access.Setting("/features/luma_limit").Equals("true"))
				{
					Luma_stack.Visibility = Visibility.Collapsed;
				}
			}
		}
		private void OnEyeDropperMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (!LiveMatte.IsUiEnabled)
			{
				LiveMatte.IsUiEnabled = true;

			}
		}

		private void OnMatteDeltaChanged(object sender, EventArgs e)
		{
			if (!LiveMatte.IsUiEnabled)
			{
				LiveMatte.IsUiEnabled = true;
			}
		}

		/// <summary>
		/// Unlike the delta handler, this one enables the UI only when the finished edit actually
		/// changed the value, so finishing without a change leaves it off.
		/// </summary>
		private void OnMatteFinishedEditing(object sender, Components.UI.Controls.TextSliderFinishedEditingEventArgs e)
		{
			if (e.ValueChanged && !LiveMatte.IsUiEnabled)
			{
				LiveMatte.IsUiEnabled = true;
			}
		}

		private void RestoreDefaults(object sender, RoutedEventArgs e)
		{
			LiveMatte.RestoreDefaults(false);
		}

		private void OnLivematteRequestRedDefault(object sender, EventArgs args)
		{
			LiveMatte.Color.RestoreDefault("Red", false);
		}

		private void OnLivematteRequestGreenDefault(object sender, EventArgs args)
		{
			LiveMatte.Color.RestoreDefault("Green", false);
		}

		private void OnLivematteRequestBlueDefault(object sender, EventArgs args)
		{
			LiveMatte.Color.RestoreDefault("Blue", false);
		}

		
		#region INotifyPropertyChanged Members

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(String property)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(property));
		}

		#endregion



	}
}
