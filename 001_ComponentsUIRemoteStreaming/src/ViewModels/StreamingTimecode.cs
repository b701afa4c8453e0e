/*
 * Converts a frame count and a rational frame rate into seconds for binding, with the counts and
 * rate terms held in the base property store. Derived values are recomputed on each read, and the
 * NotifyPropertyChanged override re-announces them when their inputs change.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Components.UI.RemoteStreaming.Items;
using Components.UI.Controls;
using Framework.UI.Commands;
using Components.UI.VideoControls;
using Components.UI.Tools;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Framework.UI.Data;

namespace Components.UI.RemoteStreaming.ViewModels
{
    public sealed class StreamingTimecode : DynamicBindableObject
	{
		#region Public Properties
		/// <summary>
		/// Seconds = frames × denominator ÷ numerator, e.g. 300 frames at 30000/1001 gives 300300 /
		/// 30000 = 10.01. A zero term returns 0 instead of dividing.
		/// </summary>
		public double CurrentTime
		{
			get {
				if (FrameCount != 0 && FramerateD != 0 && FramerateN != 0)
				{
					return (double)(FrameCount * FramerateD) / (double)FramerateN;
				}
				return 0;
			}
		}
		public double OffsetTime {
			get {
				if (FrameCountOffset != 0 && FramerateD != 0 && FramerateN != 0)
				{
					return (double)(FrameCountOffset * FramerateD) / (double)FramerateN;
				}
				return 0;
			}
		}
		public double Framerate {
			get {
				if (FramerateD != 0 && FramerateN != 0)
				{
					return (double)FramerateN / (double)FramerateD;
				}
				return 0;
			}
		}
		public long FrameCount { get { return GetPropertyValue<long>(); } set { SetPropertyValue(value); } }
		public long FrameCountOffset { get { return GetPropertyValue<long>(); } set { SetPropertyValue(value); } }
		public int FramerateN { get { return GetPropertyValue<int>(); } set { SetPropertyValue(value); } }
		public int FramerateD { get { return GetPropertyValue<int>(); } set { SetPropertyValue(value); } }
		#endregion
		#region constructor
		public StreamingTimecode()
		{
			FrameCount = 0;
			FramerateD = 1001;
			FramerateN = 30000;
			FrameCountOffset = 0;
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Re-raising CurrentTime and Framerate passes back through this override, but those names
		/// match none of the three inputs, so the recursion stops there.
		/// </summary>
		protected override void NotifyPropertyChanged(string propertyName)
		{
			base.NotifyPropertyChanged(propertyName);
			if (String.Compare(propertyName, "FrameCount") == 0 ||
				String.Compare(propertyName, "FramerateN") == 0 ||
				String.Compare(propertyName, "FramerateD") == 0)
			{
				NotifyPropertyChanged("CurrentTime");
				NotifyPropertyChanged("Framerate");
			}
		}
		#endregion
	}
}
