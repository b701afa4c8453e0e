/*
 * Drives two clock indicators in a control by seeking paused storyboards whenever a shared time
 * client reports a change, and supplies the small value converters its bindings use. On first load
 * the control finds the time client, starts both storyboards as controllable, pauses them at once
 * and subscribes to the client's change notifications. From then on the storyboards never run
 * freely: each relevant notification seeks them to a position computed from the client's time
 * values. The production indicator and its grid column are also shown or collapsed on each
 * notification, depending on the client's indicator label.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

using Framework.UI.Video;

namespace Components.UI.VideoControls
{
	/// <summary>
	/// Interaction logic for ClockIndicators.xaml
	/// </summary>
	public partial class ClockIndicatorPanel : UserControl
	{
		#region locals
		/// <summary>
		/// Stays null unless a time client was found on load; the handler checks it before seeking.
		/// </summary>
		private Storyboard m_ProductionStoryboard = null;
		private Storyboard m_Timecode_Animation = null;
		private TimeClient m_TimeClient = null;
		/// <summary>
		/// Loaded can fire again when the control is re-added to a visual tree, so this flag keeps
		/// the handler from subscribing to the time client twice.
		/// </summary>
		bool m_Loaded = false;
		#endregion
		
		public ClockIndicatorPanel()
		{
			this.InitializeComponent();
		}
		
		void OnLoaded(object sender, RoutedEventArgs e)
		{
			if(!m_Loaded)
			{
				// The resource may be the client itself or an ObjectDataProvider that wraps it; in
				// the second case the provider's instance is used.
				if(this.FindResource("TheTimeClient") is TimeClient client)
					m_TimeClient = client;
				else if(this.FindResource("TheTimeClient") is ObjectDataProvider provider)
					m_TimeClient = provider.ObjectInstance as TimeClient;
				
				if(m_TimeClient != null)
				{
					m_ProductionStoryboard = this.FindResource("Production Time Animation") as Storyboard;
					// Passing true makes the storyboard controllable, which Pause and the later
					// Seek calls on the same target require.
					m_ProductionStoryboard.Begin(this.ProdTime_Indicator, true);
					m_ProductionStoryboard.Pause(this.ProdTime_Indicator);
					
					m_Timecode_Animation = this.FindResource("Timecode_Animation") as Storyboard;
					m_Timecode_Animation.Begin(this.Timecode_Indicator, true);
					m_Timecode_Animation.Pause(this.Timecode_Indicator);
					
					m_TimeClient.PropertyChanged += new PropertyChangedEventHandler(Onm_TimeClientPropertyChanged);
				}
				
				m_Loaded = true;
			}
		}
		
		void Onm_TimeClientPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Other property changes are ignored, so this notification alone sets the pace of the
			// indicator updates.
			if(e.PropertyName != "TimeUntilNextMilestoneString")
				return;
			
			TimeSpan timespan;
			
			if(m_Timecode_Animation != null)
			{
				// Only the seconds component (0 to 59, negative for a negative span, hence Abs) is
				// used, scaled by ten: 37 seconds seeks to 3.7 s into the storyboard.
				timespan = TimeSpan.FromSeconds(Math.Abs(m_TimeClient.CurrentTS.Seconds / 10d));
				m_Timecode_Animation.Seek(Timecode_Indicator, timespan, TimeSeekOrigin.BeginTime);
			}
			
			if(m_ProductionStoryboard != null)
			{
				// With an empty label the production indicator is hidden and its column shrunk to
				// zero pixels; otherwise the column takes star width again.
				if(m_TimeClient.IndicatorLabel == "")
				{
					ProdTime_Indicator.Visibility = Visibility.Collapsed;
					TheProductionColumn.Width = new GridLength(0,GridUnitType.Pixel);
					global::System.Diagnostics.Debug.Print("Production Time Column has width:" + TheProductionColumn.ActualWidth.ToString());
				}
				else
				{
					timespan = TimeSpan.FromSeconds(Math.Abs(m_TimeClient.MilestoneTS.Seconds / 10d));
					m_ProductionStoryboard.Seek(ProdTime_Indicator, timespan, TimeSeekOrigin.BeginTime);
					ProdTime_Indicator.Visibility = Visibility.Visible;
					TheProductionColumn.Width = new GridLength(1,GridUnitType.Star);
					global::System.Diagnostics.Debug.Print("Production Time Column has width:" + TheProductionColumn.ActualWidth.ToString());
				}
			}
		}
	}
	
	/// <summary>
	/// Null passes through unchanged, and any other value is cast to bool, so a non-bool value
	/// throws.
	/// </summary>
	public class BooleanInverterConverter : IValueConverter
	{	
		public object Convert(object value, System.Type TargetType, object param, CultureInfo Culture)
		{
			if(value == null)
				return null;
			if((bool)value == false)
				return true;
			else
				return false;
		}
		
		/// <summary>
		/// Inverts in the same way as Convert, so a two-way binding round-trips the value.
		/// </summary>
		public object ConvertBack(object value, System.Type TargetType, object param, CultureInfo Culture)
		{
			if(value == null)
				return null;
			if((bool)value == false)
				return true;
			else
				return false;
		}
	}
	
	/// <summary>
	/// Only exactly zero maps to false, and every other double maps to true; the value must be a
	/// boxed double.
	/// </summary>
	public class DoubleToBoolean : IValueConverter
	{
		public object Convert(object value, System.Type TargetType, object param, CultureInfo Culture)
		{
			if(value == null)
				return null;
			if((double)value == 0)
				return false;
			else
				return true;
		}
		public object ConvertBack(object value, System.Type TargetType, object param, CultureInfo Culture)
		{
			return null;
		}
	}
	
	/// <summary>
	/// The parameter picks the mapping: "TOGGLEBUTTON" shows on true, "BUTTON" shows on false, and
	/// any other parameter yields null.
	/// </summary>
	public class BooleanToVisibility : IValueConverter
	{
		public object Convert(object value, System.Type TargetType, object param, CultureInfo Culture)
		{
			if(value == null)
				return null;
			if((bool)value == true && ((string)param).Equals("TOGGLEBUTTON") == true)
				return Visibility.Visible;
			else if((bool)value == true && ((string)param).Equals("BUTTON") == true)
				return Visibility.Collapsed;
			else if((bool)value == false && ((string)param).Equals("TOGGLEBUTTON") == true)
				return Visibility.Collapsed;
			else if((bool)value == false && ((string)param).Equals("BUTTON") == true)
				return Visibility.Visible;
			else
				return null;
		}
		
		public object ConvertBack(object value, System.Type TargetType, object param, CultureInfo Culture)
		{
			return null;
		}
	}
	
	/// <summary>
	/// DSK maps to Visible and BACKGROUND to Collapsed, while every other transition type yields
	/// null.
	/// </summary>
	public class TypeToVisibility : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, System.Type TargetType, object param, CultureInfo Culture)
		{
			if(value == null)
				return null;
			if((Interfaces.eTransitionTypes)value == Interfaces.eTransitionTypes.DSK)
				return Visibility.Visible;
			else if((Interfaces.eTransitionTypes)value == Interfaces.eTransitionTypes.BACKGROUND)
				return Visibility.Collapsed;
			else
				return null;
		}
		public object ConvertBack(object value, System.Type TargetType, object param, CultureInfo Culture)
		{
			return null;
		}
	}
}
