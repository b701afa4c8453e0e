/*
 * A serialisable set of dependency properties holding tracker and crop settings: tolerance,
 * smoothness, rotation, scale and aspect locks, the aspect ratio as a string, crop edges, a
 * selected colour and auto-preview. Every change to a registered property is forwarded
 * synchronously to the public DataChanged delegate. TrackerEnabled also raises EnableChanged
 * first, so a listener can react to enabling without filtering DataChanged by property.
 * PreviewMode is a plain field and raises neither delegate. The parameterless constructor seeds
 * the aspect ratio from SwitcherProperties, while the named constructor passes the save name to
 * DpSerializer.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Components.UI.Config;

namespace Components.UI.VideoControls
{
	public class TrackerData : DpSerializer
	{
		/// <summary>
		/// TrackerEnabled is the only property routed through OnEnableChanged; all the others use
		/// OnDataChanged.
		/// </summary>
		public static readonly DependencyProperty TrackerEnabledProperty =
			DependencyProperty.Register("TrackerEnabled", typeof(bool), typeof(TrackerData), new UIPropertyMetadata(false, OnEnableChanged));
		public static readonly DependencyProperty TrackerToleranceProperty =
			DependencyProperty.Register("TrackerTolerance", typeof(double), typeof(TrackerData), new UIPropertyMetadata(.226190476190476, OnDataChanged));
		public static readonly DependencyProperty TrackerSmoothnessProperty =
			DependencyProperty.Register("TrackerSmoothness", typeof(double), typeof(TrackerData), new UIPropertyMetadata(0.212857142857143, OnDataChanged));
		public static readonly DependencyProperty LockTrackerRotationProperty =
			DependencyProperty.Register("LockTrackerRotation", typeof(bool), typeof(TrackerData), new UIPropertyMetadata(false, OnDataChanged));
		public static readonly DependencyProperty LockTrackerScaleProperty =
			DependencyProperty.Register("LockTrackerScale", typeof(bool), typeof(TrackerData), new UIPropertyMetadata(false, OnDataChanged));
		public static readonly DependencyProperty LockTrackerAspectProperty =
			DependencyProperty.Register("LockTrackerAspect", typeof(bool), typeof(TrackerData), new UIPropertyMetadata(false, OnDataChanged));
		/// <summary>
		/// Kept as a string rather than a number; the parameterless constructor overwrites this
		/// default with an invariant-culture string.
		/// </summary>
		public static readonly DependencyProperty TrackerAspectRatioProperty =
			DependencyProperty.Register("TrackerAspectRatio", typeof(string), typeof(TrackerData), new UIPropertyMetadata("1.77777777777778", OnDataChanged));
		public static readonly DependencyProperty CropEnabledProperty =
			DependencyProperty.Register("CropEnabled", typeof(bool), typeof(TrackerData), new UIPropertyMetadata(false, OnDataChanged));
		public static readonly DependencyProperty CropLeftProperty =
			DependencyProperty.Register("CropLeft", typeof(double), typeof(TrackerData), new UIPropertyMetadata(0.0, OnDataChanged));
		public static readonly DependencyProperty CropTopProperty =
			DependencyProperty.Register("CropTop", typeof(double), typeof(TrackerData), new UIPropertyMetadata(0.0, OnDataChanged));
		public static readonly DependencyProperty CropRightProperty =
			DependencyProperty.Register("CropRight", typeof(double), typeof(TrackerData), new UIPropertyMetadata(0.0, OnDataChanged));
		public static readonly DependencyProperty CropBottomProperty =
			DependencyProperty.Register("CropBottom", typeof(double), typeof(TrackerData), new UIPropertyMetadata(0.0, OnDataChanged));
		public static readonly DependencyProperty SelectedColorProperty =
			DependencyProperty.Register("SelectedColor", typeof(Color), typeof(TrackerData), new UIPropertyMetadata(Color.FromRgb(200, 137, 119), OnDataChanged));
		public static readonly DependencyProperty AutoPreviewProperty =
			DependencyProperty.Register("AutoPreview", typeof(bool), typeof(TrackerData), new UIPropertyMetadata(false, OnDataChanged));

		public bool TrackerEnabled
		{
			get { return (bool)GetValue(TrackerEnabledProperty); }
			set { SetValue(TrackerEnabledProperty, value); }
		}

		public double TrackerTolerance
		{
			get { return (double)GetValue(TrackerToleranceProperty); }
			set { SetValue(TrackerToleranceProperty, value); }
		}

		public double TrackerSmoothness
		{
			get { return (double)GetValue(TrackerSmoothnessProperty); }
			set { SetValue(TrackerSmoothnessProperty, value); }
		}

		public bool LockTrackerRotation
		{
			get { return (bool)GetValue(LockTrackerRotationProperty); }
			set { SetValue(LockTrackerRotationProperty, value); }
		}

		public bool LockTrackerScale
		{
			get { return (bool)GetValue(LockTrackerScaleProperty); }
			set { SetValue(LockTrackerScaleProperty, value); }
		}

		public bool LockTrackerAspect
		{
			get { return (bool)GetValue(LockTrackerAspectProperty); }
			set { SetValue(LockTrackerAspectProperty, value); }
		}

		public string TrackerAspectRatio
		{
			get { return (string)GetValue(TrackerAspectRatioProperty); }
			set { SetValue(TrackerAspectRatioProperty, value); }
		}

		public bool CropEnabled
		{
			get { return (bool)GetValue(CropEnabledProperty); }
			set { SetValue(CropEnabledProperty, value); }
		}

		public double CropLeft
		{
			get { return (double)GetValue(CropLeftProperty); }
			set { SetValue(CropLeftProperty, value); }
		}

		public double CropTop
		{
			get { return (double)GetValue(CropTopProperty); }
			set { SetValue(CropTopProperty, value); }
		}

		public double CropRight
		{
			get { return (double)GetValue(CropRightProperty); }
			set { SetValue(CropRightProperty, value); }
		}

		public double CropBottom
		{
			get { return (double)GetValue(CropBottomProperty); }
			set { SetValue(CropBottomProperty, value); }
		}

		public Color SelectedColor
		{
			get { return (Color)GetValue(SelectedColorProperty); }
			set { SetValue(SelectedColorProperty, value); }
		}

		public bool AutoPreview
		{
			get { return (bool)GetValue(AutoPreviewProperty); }
			set { SetValue(AutoPreviewProperty, value); }
		}

		/// <summary>
		/// Ordinary field-backed property, not a dependency property, so changing it notifies no
		/// listener and raises no callback.
		/// </summary>
		private string m_PreviewMode = "all";
		public string PreviewMode
		{
			get { return m_PreviewMode; }
			set { m_PreviewMode = value; }
		}

		/// <summary>
		/// Public delegate fields rather than events, so any holder can replace or clear them; a
		/// single assignment with = drops every listener added earlier.
		/// </summary>
		public EventHandler EnableChanged;
		public DependencyPropertyChangedEventHandler DataChanged;
		/// <summary>
		/// Passes the save name to DpSerializer and sets AutoPreview to false; it does not touch
		/// TrackerAspectRatio, which keeps its registered default.
		/// </summary>
		public TrackerData(String saveName)
			: base(saveName)
		{
			this.AutoPreview = false;
		}


		public TrackerData()
		{
			// Cast to double before dividing so that integer division cannot truncate the ratio,
			// for example 16/9 giving 1. The result is written using the invariant culture's decimal
			// format.
			this.TrackerAspectRatio = ((double)SwitcherProperties.AspectRatioX / (double)SwitcherProperties.AspectRatioY).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Calls EnableChanged with EventArgs.Empty, so listeners must read TrackerEnabled
		/// themselves. It then calls DataChanged with a copy of the property, old value and new
		/// value.
		/// </summary>
		private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TrackerData data = d as TrackerData;
			if (null != data.EnableChanged)
				data.EnableChanged(data, EventArgs.Empty);
			DependencyPropertyChangedEventArgs args = new DependencyPropertyChangedEventArgs(e.Property, e.OldValue, e.NewValue);
			if (data.DataChanged != null) data.DataChanged(data, args);
		}

		/// <summary>
		/// Copies the change into new event args and passes them to DataChanged on the thread that
		/// set the property; nothing happens when no delegate is attached.
		/// </summary>
		private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DependencyPropertyChangedEventArgs args = new DependencyPropertyChangedEventArgs(e.Property, e.OldValue, e.NewValue);
			TrackerData data = d as TrackerData;
			if (data.DataChanged != null)
				data.DataChanged.Invoke(data, args);
		}
	}
}
