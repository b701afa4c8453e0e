/*
 * Code-behind for a PTZ control panel that drives the camera matched to the Column in its
 * DataContext. Spinner drag handlers turn thumb positions into speed commands through MoveSpeed,
 * and releasing a thumb sends zero to stop the motion. The white balance, auto focus, auto iris
 * and AWB controls write straight to the Camera. The Camera setter resyncs the white-balance
 * selection while raising _isloading, so the handlers do not send those values back, and then
 * points the preset panel at the camera's first preset dock model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Components.UI.Controls;
using static FrameWork.Data.PTZ.config;
using Components.UI.PTZ.Models;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using System.ComponentModel;
using white_balance_enum = FrameWork.Data.PTZ.config.Types.white_balance_enum;
using ColumnType = Components.UI.Switcher.Interfaces.Constants.ColumnType;

namespace Components.UI.IsoMonitors
{
	using Config = Components.UI.PTZ.Models.Config;

	/// <summary>
	/// Interaction logic for PTZPresetsPanel.xaml
	/// </summary>
	public partial class PTZPresetsPanel : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// When this is null, every handler returns without sending anything.
		/// </summary>
		private Camera _camera = null;
		/// <summary>
		/// This flag is fixed at drag start, so a drag keeps the same mode even if the right button
		/// is released partway through.
		/// </summary>
		private bool _thumb_drag_zoom = false;


		/// <summary>
		/// This is true only while the Camera setter syncs the controls, which stops the AWB and
		/// auto checkbox handlers from echoing values back to the camera.
		/// </summary>
		private bool _isloading;

		public event PropertyChangedEventHandler PropertyChanged;

		public PTZPresetsPanel()
		{
			InitializeComponent();
			// A camera's slot is empty while it has no thumbnail (MemPreset.IsEmpty), not while it has no preset XML:
			// each click goes to the camera's load request, which saves into an empty slot and recalls a stored one.
			PresetPanel.LoadOnEmptyPresets = true;

			// Each of these menu items binds two-way by path to an invert flag, resolved against
			// the item's data context.
			AWB_checkmark_combo.AddMenuItem("Pan").SetBinding(MenuItem.IsCheckedProperty, new Binding("InvertPan")
			{
				Mode = BindingMode.TwoWay
			});
			AWB_checkmark_combo.AddMenuItem("Tilt").SetBinding(MenuItem.IsCheckedProperty, new Binding("InvertTilt")
			{
				Mode = BindingMode.TwoWay
			});
			AWB_checkmark_combo.AddMenuItem("Zoom").SetBinding(MenuItem.IsCheckedProperty, new Binding("InvertZoom")
			{
				Mode = BindingMode.TwoWay
			});

			DataContextChanged += (c, e) =>
			{
				var column = DataContext as Column;
				// Example: input number 3 with 4 cameras passes the check, while 4 with 4 cameras
				// clears Camera. GetCameraIndex may still return null.
				if (null != column && (column.Type == ColumnType.Follow || column.Type == ColumnType.ColorPicker ||
					column.Type == ColumnType.Source) && column.SwitcherInputNumber != null &&
					Config.Singleton.Cameras.Count > (int)(column.SwitcherInputNumber))
				{
					var index = Config.GetCameraIndex(column);
					Camera = index != null ? Config.Singleton.Cameras[index.Value] : null;
				}
				else
				{
					Camera = null;
				}
			};
		}

		public Config Model
		{
			get { return Config.Singleton; }
		}

		/// <summary>
		/// Gets or sets the camera.
		/// </summary>
		/// <value>The camera.</value>
		public Camera Camera
		{
			get { return _camera; }
			set
			{
				// Assigning the same camera again skips the notification, the control resync and
				// the preset panel update.
				if (value == _camera) return;
				_isloading = true;
				_camera = value;

				var handler = PropertyChanged;
				if (handler != null)
					handler(this, new PropertyChangedEventArgs("Camera"));

				// With no camera, the white-balance selection falls back to white_balance_off.
				AWB.SelectedValue = value != null ? value.WhiteBalance : white_balance_enum.white_balance_off;
				_isloading = false;
				// The preset panel is updated after _isloading is cleared and always uses dock
				// model 0.
				PresetPanel.Model = value == null ? null : value.MemPresetDockModels[0];
			}
		}

		private void Pan_Tilt_DragStarted(object sender, EventArgs e)
		{
			// Holding the right button when the drag starts makes the pan/tilt spinner zoom
			// instead.
			_thumb_drag_zoom = Mouse.RightButton == MouseButtonState.Pressed;
		}

		private void Pan_Tilt_Thumb_DragDelta(object sender, EventArgs e)
		{
			if (_thumb_drag_zoom)
			{
				// In zoom mode only the X axis is sent, as the zoom speed.
				MoveSpeed(null, null, PanTiltQuadSpinner.XValue, null, null, null);
				return;
			}
			MoveSpeed(PanTiltQuadSpinner.XValue, PanTiltQuadSpinner.YValue, null, null, null, null);
		}

		private void Pan_Tilt_Thumb_DragCompleted(object sender, EventArgs e)
		{
			// This stops pan, tilt and zoom together and re-centres the spinner.
			MoveSpeed(0.0, 0.0, 0.0, null, null, null);
			PanTiltQuadSpinner.XValue = 0;
			PanTiltQuadSpinner.YValue = 0;
			PanTiltQuadSpinner.ZValue = 0;
		}

		private void Zoom_Thumb_DragDelta(object sender, EventArgs e)
		{
			// The Y value is negated before being sent as the zoom speed.
			MoveSpeed(null, null, -ZoomQuadSpinner.YValue, null, null, null);
		}

		private void Zoom_Thumb_DragCompleted(object sender, EventArgs e)
		{
			MoveSpeed(null, null, 0.0, null, null, null);
			ZoomQuadSpinner.YValue = 0.0;
		}

		private void Focus_DragStarted(object sender, EventArgs e)
		{
			if (null == Model || null == Camera)
				return;
			Camera.SetAutoFocus(false, false);
		}

		/// <summary>
		/// After a drag, this rebinds YValue to Focus through RangeConverter so the spinner follows
		/// the camera's focus again.
		/// </summary>
		private void Focus_Finished(object sender, EventArgs e)
		{
			(sender as FrameworkElement).SetBinding(QuadSpinner.YValueProperty, new Binding("Focus")
			{
				Converter = new RangeConverter()
			});
		}

		private void Focus_Thumb_DragDelta(object sender, EventArgs e)
		{
			// The negated Y value goes in the focus_value slot, and MoveSpeed maps it into 0..1.
			MoveSpeed(null, null, null, null, -FocusQuadSpinner.YValue, null);
		}

		private void Iris_DragStarted(object sender, EventArgs e)
		{
			if (null == Model || null == Camera)
				return;
			Camera.SetAutoIris(false, false);
		}

		/// <summary>
		/// After a drag, this rebinds YValue to Iris through RangeConverter in the same way as
		/// focus.
		/// </summary>
		private void Iris_Finished(object sender, EventArgs e)
		{
			(sender as FrameworkElement).SetBinding(QuadSpinner.YValueProperty, new Binding("Iris")
			{
				Converter = new RangeConverter()
			});
		}

		private void Iris_Thumb_DragDelta(object sender, EventArgs e)
		{
			MoveSpeed(null, null, null, null, null, -IrisQuadSpinner.YValue);
		}

		private void MoveSpeed(double? pan = null, double? tilt = null, double? zoom = null, double? focus = null, double? focus_value = null, double? iris_value = null)
		{
			if (null == Camera)
				return;
			// Focus and iris values are mapped from -1..1 to 0..1, so -1 becomes 0, 0 becomes 0.5
			// and 1 becomes 1. For example, a spinner Y of 0.4 is sent as -0.4 and becomes 0.3,
			// and RangeConverter turns 0.3 back into 0.4.
			Camera.MoveSpeed(pan, tilt, zoom, focus, focus_value != null ? (focus_value / 2 + 0.5) : (double?)null,
				iris_value != null ? (iris_value / 2 + 0.5) : (double?)null);
		}

		private void AWB_SelectionChanged(object sender, EventArgs e)
		{
			if (_isloading)
				return;
			if (null == Camera)
				return;
			if (!(AWB.SelectedValue is white_balance_enum))
				return;
			// The chosen value is stored on the camera and then sent as its integer value.
			var eval = (white_balance_enum)(Convert.ToInt32(AWB.SelectedValue));
			Camera.WhiteBalance = eval;
			Camera.SetWB((int)eval);
		}

		private void bAutoFocus_Checked(object sender, RoutedEventArgs e)
		{
			// The command is sent only when the checkbox state differs from Camera.AutoFocus, so
			// syncing the checkbox from the camera sends nothing.
			if (!_isloading && null != Camera && Camera.AutoFocus != (bAutoFocus.IsChecked == true))
				Camera.SetAutoFocus(bAutoFocus.IsChecked == true, true);
		}

		private void bAutoIris_Checked(object sender, RoutedEventArgs e)
		{
			if (!_isloading && null != Camera && Camera.AutoIris != (bAutoIris.IsChecked == true))
				Camera.SetAutoIris(bAutoIris.IsChecked == true, true);
		}

		private void AWBExecute(object sender, RoutedEventArgs e)
		{
			// The event is marked handled even when nothing is sent, so it stops routing in every
			// case.
			e.Handled = true;
			if (_isloading || null == Camera)
				return;
			Camera.AWBExecute();
		}

	}
}
