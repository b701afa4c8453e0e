/*
 * Code-behind for a WPF control that edits an object-tracking settings object held in the
 * TrackerData dependency property. Slider, crop and combo handlers mark the tracking or its crop
 * limit as UI-enabled once the user changes a value, and the aspect combo is kept in step with the
 * stored ratio. Edits also start a short preview that stays on while a slider is being dragged.
 * m_SessionLoaded, m_IsEditing, _listenForChanges and previewTimer are shared between these
 * handlers and decide when a change is acted on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Components.UI.Controls;
using static FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types;
using Framework.UI;
using Framework.UI.Video;

namespace Components.UI.VideoControls
{
	/// <summary>
	/// Interaction logic for Tracker.xaml
	/// </summary>
	public partial class Tracker : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Entries are written as "W:H"; the list is both the combo's item source and the table
		/// SetAspectCombo searches, and only entries that split into exactly two parts are used.
		/// </summary>
		private List<string> aspect_values;
		public static readonly DependencyProperty TrackerDataProperty = DependencyProperty.Register("TrackerData", typeof(Framework.UI.Video.ObjectTracking), typeof(Tracker), new UIPropertyMetadata(OnTrackerDataChanged));
		public static readonly DependencyProperty IsAdjustingTrackingPreperty = DependencyProperty.Register("IsAdjustingTracking", typeof(bool), typeof(Tracker), new UIPropertyMetadata(false));
		/// <summary>
		/// AutoPreview and PreviewMode share OnPreviewChanged, so changing either one recomputes
		/// TrackerData.Preview.
		/// </summary>
		public static readonly DependencyProperty AutoPreviewProperty = DependencyProperty.Register("AutoPreview", typeof(bool), typeof(Tracker), new UIPropertyMetadata(false, OnPreviewChanged));
		public static readonly DependencyProperty PreviewModeProperty = DependencyProperty.Register("PreviewMode", typeof(string), typeof(Tracker), new UIPropertyMetadata("all", OnPreviewChanged));
		public Framework.UI.Video.ObjectTracking TrackerData
		{
			get { return (Framework.UI.Video.ObjectTracking)GetValue(TrackerDataProperty); }
			set { SetValue(TrackerDataProperty, value); }
		}


		public bool IsAdjustingTracking
		{
			get { return (bool)GetValue(IsAdjustingTrackingPreperty); }
			set { SetValue(IsAdjustingTrackingPreperty, value); }
		}

		public EventHandler TrackerEnableChanged;
		[Category("ZennoNia"), Description("Internal use, enables the preview when changing settings function.")]
		public bool AutoPreview
		{
			get { return (bool)GetValue(AutoPreviewProperty); }
			set { SetValue(AutoPreviewProperty, value); }
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Cleared only while SetAspectCombo changes the selection, so OnTrackerAspectChanged does
		/// not write that selection back as a new ratio.
		/// </summary>
		private bool _listenForChanges = true;
		private DispatcherTimer previewTimer;

		/// <summary>
		/// Set on the first Loaded event; until then the aspect and constraint handlers ignore
		/// changes, so the constructor's initial selection writes nothing into TrackerData.
		/// </summary>
		private bool m_SessionLoaded;

		public string PreviewMode
		{
			get { return (string)GetValue(PreviewModeProperty); }
			set { SetValue(PreviewModeProperty, value); }
		}

		public Tracker()
		{
			this.InitializeComponent();

			if (DesignerProperties.GetIsInDesignMode(this))
				return;
			aspect_values = new List<string>();
			aspect_values.Add("1:1");
			aspect_values.Add("4:3");
			aspect_values.Add("16:9");
			Aspect_Combo.ItemsSource = aspect_values;
			// Index 2 is "16:9"; SetAspectCombo then moves the selection if TrackerData is set and
			// holds a ratio that matches another entry.
			Aspect_Combo.SelectedIndex = 2;
			SetAspectCombo();
		}

		/// <summary>
		/// True from a slider's first delta until its finished-editing event; the preview timer
		/// reads it to decide whether to keep the preview on.
		/// </summary>
		private bool m_IsEditing;
		private bool m_bNoEnable = false;

		private void OnLoaded(object sender, EventArgs e)
		{
			if (DesignerProperties.GetIsInDesignMode(this))
				return;
			//Loads the first time the window is opened
			if (!m_SessionLoaded)
			{
				m_SessionLoaded = true;
			}
		}
		/// <summary>
		/// Runs each time a new tracking object is assigned, so the combo shows that object's
		/// aspect ratio.
		/// </summary>
		private static void OnTrackerDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Tracker instance = d as Tracker;
			instance.SetAspectCombo();
		}

		/// <summary>
		/// Example: PreviewMode "outline" with AutoPreview true sets OUTLINE_ENUM; with AutoPreview
		/// false the result is OFF_ENUM whatever the mode. "all" and any other unmatched string
		/// fall through to ALL_ENUM.
		/// </summary>
		private static void OnPreviewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			preview_enum preview = preview_enum.OFF_ENUM;

			if ((d as Tracker).PreviewMode == "alpha")
				preview = preview_enum.ALPHA_ENUM;
			else if ((d as Tracker).PreviewMode == "outline")
				preview = preview_enum.OUTLINE_ENUM;
			else preview = preview_enum.ALL_ENUM;

			(d as Tracker).TrackerData.Preview = (d as Tracker).AutoPreview ? preview : preview_enum.OFF_ENUM;
		}

		private void RestoreTrackerDefaults(object sender, RoutedEventArgs e)
		{
			this.TrackerData.RestoreDefaults(false);
		}

		private void RestoreCropDefaults(object sender, RoutedEventArgs e)
		{
			this.TrackerData.Limit.RestoreDefaults(false);
		}

		private void OnTrackerMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			this.TrackerData.IsUiEnabled = true;
		}

		/// <summary>
		/// Turns the preview on and replaces any running timer with a new 1.5 second one, so each
		/// slider delta pushes the switch-off back by another full interval.
		/// </summary>
		private void TogglePreviewMode()
		{
			AutoPreview = true;
			IsAdjustingTracking = true;

			if (null != previewTimer && previewTimer.IsEnabled)
			{
				previewTimer.Stop();
			}

			previewTimer = new DispatcherTimer(DispatcherPriority.Background);

			previewTimer.Interval = TimeSpan.FromSeconds(1.5);
			// While an edit is still in progress, Stop then Start restarts the full interval; once
			// editing has finished, the next tick turns the preview off and the timer stops for
			// good.
			previewTimer.Tick += (sndr, ee) =>
			{
				if (!m_IsEditing)
				{
					AutoPreview = false;
					IsAdjustingTracking = false;
					(sndr as DispatcherTimer).Stop();
				}
				else
				{
					(sndr as DispatcherTimer).Stop();
					(sndr as DispatcherTimer).Start();
				}
			};

			previewTimer.Start();
		}

		/// <summary>
		/// A slider delta enables the tracking UI if needed, marks an edit as in progress and
		/// restarts the preview countdown.
		/// </summary>
		private void OnTrackerDeltaChanged(object sender, EventArgs e)
		{
			if (!this.TrackerData.IsUiEnabled)
				this.TrackerData.IsUiEnabled = true;


			m_IsEditing = true;
			TogglePreviewMode();
		}

		/// <summary>
		/// Ends the edit so the next timer tick can turn the preview off; IsUiEnabled is only
		/// forced on when the value actually changed.
		/// </summary>
		private void OnTrackerFinishedEditing(object sender, TextSliderFinishedEditingEventArgs e)
		{
			if (e.ValueChanged)
			{
				if (!this.TrackerData.IsUiEnabled)
					this.TrackerData.IsUiEnabled = true;
			}
			m_IsEditing = false;
		}

		private void OnTrackerConstraintChanged(object sender, RoutedEventArgs e)
		{
			if (this.m_SessionLoaded)
			{
				if (!this.TrackerData.IsUiEnabled)
					this.TrackerData.IsUiEnabled = true;
			}
		}

		/// <summary>
		/// Example: selecting "4:3" splits into "4" and "3" and stores 4/3 ≈ 1.333 as a float, then
		/// enables the UI unless m_bNoEnable is set.
		/// </summary>
		private void OnTrackerAspectChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.m_SessionLoaded && _listenForChanges)
			{
				String[] ratios = (sender as System.Windows.Controls.ComboBox).SelectedItem.ToString().Split(':');
				if (ratios.Count() == 2)
				{
					this.TrackerData.Constraints.AspectRatio = (float)((ratios[0].ToDouble() / ratios[1].ToDouble()));
					if (!this.TrackerData.IsUiEnabled && !m_bNoEnable)
						this.TrackerData.IsUiEnabled = true;
				}

			}
		}

		/// <summary>
		/// Example: a stored ratio of 1.333 is within 0.01 of 4/3, so index 1 is selected. If no
		/// entry is that close, the current selection is left as it is.
		/// </summary>
		private void SetAspectCombo()
		{
			if (this.TrackerData != null)
			{
				foreach (string aspect in aspect_values)
				{
					String[] ratios = aspect.Split(':');
					if (ratios.Count() == 2 && Math.Abs(ratios[0].ToDouble() / ratios[1].ToDouble() - this.TrackerData.Constraints.AspectRatio) < .01)
					{
						_listenForChanges = false;
						Aspect_Combo.SelectedIndex = aspect_values.IndexOf(aspect);
						_listenForChanges = true;
					}
				}
			}
		}

		/// <summary>
		/// Enables only the crop limit, and only when the value changed and both TrackerData and
		/// Limit are present.
		/// </summary>
		private void OnCropFinishedEditing(object sender, TextSliderFinishedEditingEventArgs e)
		{
			if (e.ValueChanged && this.TrackerData != null && this.TrackerData.Limit != null && !this.TrackerData.Limit.IsUiEnabled)
				TrackerData.Limit.IsUiEnabled = true;
		}

		/// <summary>
		/// Each colour-default handler restores one named channel of TrackerData.Color.
		/// </summary>
		private void OnTrackerRequestRedDefault(object sender, EventArgs args)
		{
			this.TrackerData.Color.RestoreDefault("Red", false);
		}

		private void OnTrackerRequestGreenDefault(object sender, EventArgs args)
		{
			this.TrackerData.Color.RestoreDefault("Green", false);
		}

		private void OnTrackerRequestBlueDefault(object sender, EventArgs args)
		{
			this.TrackerData.Color.RestoreDefault("Blue", false);
		}

		/// <summary>
		/// Unlike the finished-editing handler, any crop delta enables the limit, whether or not
		/// the value ended up changed.
		/// </summary>
		private void OnCropDeltaChanged(object sender, System.EventArgs e)
		{
			if (this.TrackerData != null && this.TrackerData.Limit != null)
			{
				if (!this.TrackerData.Limit.IsUiEnabled)
					this.TrackerData.Limit.IsUiEnabled = true;
			}
		}

		private void NotifyPropertyChanged(string property)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(property));
		}

	}

}
