/*
 * Keeps one video layer's state in WPF dependency properties so that it can take part in bindings,
 * and turns each effective change into a single Changed event. Every registered property shares
 * the static callback DP_Changed. That callback maps the property to a change-type string and
 * raises Changed through OnChanged, passing the new value. Listeners subscribe to Changed and
 * switch on ChangeType instead of watching each property separately.
 */
using System;
using System.Windows;

namespace Components.UI.Holoset.Models
{
	public class VideoLayerModel : FrameworkElement
	{
		/// <summary>
		/// LayerIndex is set only here, so a layer's index stays fixed for the life of the object.
		/// </summary>
		public VideoLayerModel(int layerIndex)
		{
			LayerIndex = layerIndex;
		}

        public int LayerIndex { get; private set; }

        public bool Enabled
		{
			get { return (bool)GetValue(EnabledProperty); }
			set { SetValue(EnabledProperty, value); }
		}

		/// <summary>
		/// No default is given here, so WPF uses false. The callback runs only when the effective
		/// value actually changes; assigning the same value again raises nothing.
		/// </summary>
		public static DependencyProperty EnabledProperty = DependencyProperty.Register("Enabled", typeof(bool), typeof(VideoLayerModel), new PropertyMetadata(DP_Changed));

		public bool IsMasked
		{
			get { return (bool)GetValue(IsMaskedProperty); }
			set { SetValue(IsMaskedProperty, value); }
		}

		public static DependencyProperty IsMaskedProperty = DependencyProperty.Register("IsMasked", typeof(bool), typeof(VideoLayerModel), new PropertyMetadata(false, DP_Changed));

		public bool IsKeyed
		{
			get { return (bool)GetValue(IsKeyedProperty); }
			set { SetValue(IsKeyedProperty, value); }
		}

		public static DependencyProperty IsKeyedProperty = DependencyProperty.Register("IsKeyed", typeof(bool), typeof(VideoLayerModel), new PropertyMetadata(false, DP_Changed));

		public double RotationX
		{
			get { return (double)GetValue(RotationXProperty); }
			set { SetValue(RotationXProperty, value); }
		}

		public static DependencyProperty RotationXProperty =
			DependencyProperty.Register("RotationX", typeof(double), typeof(VideoLayerModel), new PropertyMetadata(0.0, DP_Changed));

		public double RotationY
		{
			get { return (double)GetValue(RotationYProperty); }
			set { SetValue(RotationYProperty, value); }
		}

		public static DependencyProperty RotationYProperty =
			DependencyProperty.Register("RotationY", typeof(double), typeof(VideoLayerModel), new PropertyMetadata(0.0, DP_Changed));

		public double RotationZ
		{
			get { return (double)GetValue(RotationZProperty); }
			set { SetValue(RotationZProperty, value); }
		}

		public static DependencyProperty RotationZProperty =
			DependencyProperty.Register("RotationZ", typeof(double), typeof(VideoLayerModel), new PropertyMetadata(0.0, DP_Changed));

		public double Scale
		{
			get { return (double)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}

		public static DependencyProperty ScaleProperty =
			DependencyProperty.Register("Scale", typeof(double), typeof(VideoLayerModel), new PropertyMetadata(10.0, DP_Changed));

		public int SourceIndex
		{
			get { return (int)GetValue(SourceIndexProperty); }
			set { SetValue(SourceIndexProperty, value); }
		}


		/// <summary>
		/// Starts at -1. A change is reported with the type "Source", not "SourceIndex".
		/// </summary>
		public static DependencyProperty SourceIndexProperty = DependencyProperty.Register("SourceIndex", typeof(int), typeof(VideoLayerModel), new PropertyMetadata(-1, DP_Changed));


		/// <summary>
		/// Changed is raised synchronously on the calling thread. Nothing is raised while there are
		/// no subscribers.
		/// </summary>
		protected void OnChanged(string changeType, object value)
		{
			if (Changed != null)
				Changed(this, new VideoLayerModel.ChangeEventArgs(changeType, value));
		}

		/// <summary>
		/// The property is tested by reference against each registered field. Each property matches
		/// one branch, so one change produces one event.
		/// </summary>
		static void DP_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var layerModel = (VideoLayerModel)d;
			if (e.Property == EnabledProperty)
                layerModel.OnChanged("Enabled", e.NewValue);

			if (e.Property == IsMaskedProperty)
                layerModel.OnChanged("IsMasked", e.NewValue);

			if (e.Property == IsKeyedProperty)
                layerModel.OnChanged("IsKeyed", e.NewValue);

			if (e.Property == SourceIndexProperty)
                layerModel.OnChanged("Source", e.NewValue);

			// All four geometry properties share the change type "Position", and Value holds only
			// the property that changed. A listener cannot tell from the event which axis or the
			// scale moved, so it must read the properties back.
			if (e.Property == RotationXProperty || e.Property == RotationYProperty || e.Property == RotationZProperty || e.Property == ScaleProperty)
                layerModel.OnChanged("Position", e.NewValue);
		}

		public event EventHandler<VideoLayerModel.ChangeEventArgs> Changed;

		public class ChangeEventArgs : EventArgs
		{
			public ChangeEventArgs(string changeType, object value)
			{
				ChangeType = changeType;
				Value = value;
			}

			public string ChangeType { get; set; }

			public object Value { get; set; }
		}

        /// <summary>
        /// This is a plain CLR property, not a dependency property, so setting it never raises
        /// Changed.
        /// </summary>
        public bool IsFirstSetup { get; set; }
    }
}
