/*
 * Holds one set of live-matte and crop parameters as dependency properties, whose registered
 * metadata values serve as the defaults. Every property change goes through a static callback into
 * the DataChanged delegate, carrying the property, its old value and its new value. A change to
 * LiveMatteEnabled also raises EnableChanged first. The two restore methods clear local values, so
 * the properties fall back to those defaults, and any value that actually changes fires the same
 * callbacks. The save name passed to the constructor goes to the DpRecorder base.
 */
using Components.UI.Config;
using Components.UI.Shortcuts;
using System;
using System.Windows;
using System.Windows.Media;

namespace Components.UI.VideoControls
{
	public class LiveMatteData : DpRecorder
	{
		public static readonly DependencyProperty CropFeatheringProperty = DependencyProperty.Register("CropFeathering", typeof(Double), typeof(LiveMatteData), new UIPropertyMetadata(0.00, OnDataChanged));
		public static readonly DependencyProperty LiveMatteEnabledProperty = DependencyProperty.Register("LiveMatteEnabled", typeof(bool), typeof(LiveMatteData), new UIPropertyMetadata(false, OnEnableChanged));
		public static readonly DependencyProperty CropEnabledProperty = DependencyProperty.Register("CropEnabled", typeof(bool), typeof(LiveMatteData), new UIPropertyMetadata(false, OnDataChanged));
		/// <summary>
		/// RestoreLivematteDefaults returns properties to these metadata defaults because it clears
		/// local values rather than assigning constants, so editing a default here also changes
		/// what a reset produces.
		/// </summary>
		public static readonly DependencyProperty MatteToleranceProperty = DependencyProperty.Register("MatteTolerance", typeof(Double), typeof(LiveMatteData), new UIPropertyMetadata(0.226190476190476, OnDataChanged));
		public static readonly DependencyProperty MatteToleranceYProperty = DependencyProperty.Register("MatteToleranceY", typeof(Double), typeof(LiveMatteData), new UIPropertyMetadata(0.0, OnDataChanged));
		public static readonly DependencyProperty MatteSmoothnessProperty = DependencyProperty.Register("MatteSmoothness", typeof(Double), typeof(LiveMatteData), new UIPropertyMetadata(0.212857142857143, OnDataChanged));
		public static readonly DependencyProperty SpillToleranceProperty = DependencyProperty.Register("SpillTolerance", typeof(Double), typeof(LiveMatteData), new UIPropertyMetadata(0.268571428571429, OnDataChanged));
		public static readonly DependencyProperty SpillSmoothnessProperty = DependencyProperty.Register("SpillSmoothness", typeof(Double), typeof(LiveMatteData), new UIPropertyMetadata(0.201904761904761, OnDataChanged));
		public static readonly DependencyProperty CropLeftProperty = DependencyProperty.Register("CropLeft", typeof(Double), typeof(LiveMatteData), new UIPropertyMetadata(0.00, OnDataChanged));
		public static readonly DependencyProperty CropTopProperty = DependencyProperty.Register("CropTop", typeof(Double), typeof(LiveMatteData), new UIPropertyMetadata(0.00, OnDataChanged));
		public static readonly DependencyProperty CropRightProperty = DependencyProperty.Register("CropRight", typeof(Double), typeof(LiveMatteData), new UIPropertyMetadata(0.00, OnDataChanged));
		public static readonly DependencyProperty CropBottomProperty = DependencyProperty.Register("CropBottom", typeof(Double), typeof(LiveMatteData), new UIPropertyMetadata(0.00, OnDataChanged));
		public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(LiveMatteData), new UIPropertyMetadata(Color.FromRgb(84, 130, 54), OnDataChanged));
		public static readonly DependencyProperty IsColorPickingProperty = DependencyProperty.Register("IsColorPicking", typeof(bool), typeof(LiveMatteData), new UIPropertyMetadata(false, OnDataChanged));
		/// <summary>
		/// AlphaString defaults to an empty string, and neither restore method resets it.
		/// </summary>
		public static readonly DependencyProperty AlphaStringProperty = DependencyProperty.Register("AlphaString", typeof(String), typeof(LiveMatteData), new UIPropertyMetadata("", OnDataChanged));
		/// <summary>
		/// FrameSyncEnabled defaults to true; like AlphaString and IsColorPicking, both restore
		/// methods leave it untouched.
		/// </summary>
		public static readonly DependencyProperty FrameSyncEnabledProperty = DependencyProperty.Register("FrameSyncEnabled", typeof(bool), typeof(LiveMatteData), new UIPropertyMetadata(true, OnDataChanged));

		public String AlphaString
		{
			get { return (String)GetValue(AlphaStringProperty); }
			set { SetValue(AlphaStringProperty, value); }
		}

		public bool FrameSyncEnabled
		{
			get { return (bool)GetValue(FrameSyncEnabledProperty); }
			set { SetValue(FrameSyncEnabledProperty, value); }
		}

		public bool LiveMatteEnabled
		{
			get { return (bool)GetValue(LiveMatteEnabledProperty); }
			set { SetValue(LiveMatteEnabledProperty, value); }
		}

		public bool CropEnabled
		{
			get { return (bool)GetValue(CropEnabledProperty); }
			set { SetValue(CropEnabledProperty, value); }
		}

		public Double MatteTolerance
		{
			get { return (Double)GetValue(MatteToleranceProperty); }
			set { SetValue(MatteToleranceProperty, value); }
		}

		public Double MatteToleranceY
		{
			get { return (Double)GetValue(MatteToleranceYProperty); }
			set { SetValue(MatteToleranceYProperty, value); }
		}

		public Double MatteSmoothness
		{
			get { return (Double)GetValue(MatteSmoothnessProperty); }
			set { SetValue(MatteSmoothnessProperty, value); }
		}

		public Double SpillTolerance
		{
			get { return (Double)GetValue(SpillToleranceProperty); }
			set { SetValue(SpillToleranceProperty, value); }
		}

		public Double SpillSmoothness
		{
			get { return (Double)GetValue(SpillSmoothnessProperty); }
			set { SetValue(SpillSmoothnessProperty, value); }
		}

		public Double CropLeft
		{
			get { return (Double)GetValue(CropLeftProperty); }
			set { SetValue(CropLeftProperty, value); }
		}

		public Double CropTop
		{
			get { return (Double)GetValue(CropTopProperty); }
			set { SetValue(CropTopProperty, value); }
		}

		public Double CropRight
		{
			get { return (Double)GetValue(CropRightProperty); }
			set { SetValue(CropRightProperty, value); }
		}

		public Double CropBottom
		{
			get { return (Double)GetValue(CropBottomProperty); }
			set { SetValue(CropBottomProperty, value); }
		}

		public Double CropFeathering
		{
			get { return (Double)GetValue(CropFeatheringProperty); }
			set { SetValue(CropFeatheringProperty, value); }
		}

		public Color SelectedColor
		{
			get { return (Color)GetValue(SelectedColorProperty); }
			set { SetValue(SelectedColorProperty, value); }
		}

		public bool IsColorPicking
		{
			get { return (bool)GetValue(IsColorPickingProperty); }
			set { SetValue(IsColorPickingProperty, value); }
		}

		/// <summary>
		/// These are plain delegate fields rather than events; LiveMatteDataList attaches its
		/// handler to DataChanged with += whenever it creates an instance.
		/// </summary>
		public EventHandler EnableChanged;
		public DependencyPropertyChangedEventHandler DataChanged;

		/// <summary>
		/// LiveMatteDataList builds this save name as livematte_&lt;name&gt;_&lt;index&gt; before
		/// passing it on to the DpRecorder base.
		/// </summary>
		public LiveMatteData(String saveName)
			: base(saveName)
		{ }

		public LiveMatteData()
		{ }

		/// <summary>
		/// EnableChanged fires before DataChanged, so enable listeners run before the general data
		/// listeners, and both see the value that is already stored.
		/// </summary>
		private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			LiveMatteData data = d as LiveMatteData;
			if (data.EnableChanged != null)
				data.EnableChanged(data, new EventArgs());

			// Forwarding the same property and values to DataChanged means a list holding this
			// object treats an enable toggle like any other edit.
			DependencyPropertyChangedEventArgs de = new DependencyPropertyChangedEventArgs(e.Property, e.OldValue, e.NewValue);
			if (data.DataChanged != null)
				data.DataChanged(data, de);
		}

		private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The incoming property, old value and new value are copied into fresh args and passed
			// on unchanged, so subscribers can tell which parameter moved.
			DependencyPropertyChangedEventArgs de = new DependencyPropertyChangedEventArgs(e.Property, e.OldValue, e.NewValue);
			LiveMatteData data = d as LiveMatteData;
			if (data.DataChanged != null)
				data.DataChanged(data, de);
		}

		/// <summary>
		/// Clearing removes the local value, so each property reads its registered default again.
		/// For example, if MatteTolerance was set to 0.5, ClearValue makes it read
		/// 0.226190476190476, and OnDataChanged fires with 0.5 as the old value and the default as
		/// the new one.
		/// </summary>
		public void RestoreLivematteDefaults()
		{
			ClearValue(LiveMatteEnabledProperty);
			ClearValue(MatteToleranceProperty);
			ClearValue(MatteToleranceYProperty);
			ClearValue(MatteSmoothnessProperty);
			ClearValue(SpillToleranceProperty);
			ClearValue(SpillSmoothnessProperty);
			ClearValue(SelectedColorProperty);
		}

		/// <summary>
		/// This is the crop counterpart of RestoreLivematteDefaults: every crop edge and the
		/// feathering return to 0 and cropping is disabled, and each cleared value that differed
		/// raises DataChanged.
		/// </summary>
		public void RestoreCropDefaults()
		{
			ClearValue(CropEnabledProperty);
			ClearValue(CropLeftProperty);
			ClearValue(CropTopProperty);
			ClearValue(CropRightProperty);
			ClearValue(CropBottomProperty);
			ClearValue(CropFeatheringProperty);
		}

	}
}
