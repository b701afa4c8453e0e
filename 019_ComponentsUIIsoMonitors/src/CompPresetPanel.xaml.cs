/*
 * Wires itself to a simulated-input column's switcher view model when the DataContext becomes such
 * a column, mirroring the model's CompSpeed and PresetLiveSet mode into two dependency properties
 * and handing its memory preset model to PresetPanel. CompSpeed flows both ways: model events
 * update the property, and each value change is pushed back through SetCompSpeed. The speed combo
 * is bound one-way to CompSpeed. Pan, tilt and zoom drags forward spinner values to the model's
 * LiveSet_TBarSpeedChanged and send zeros on release, while the focus, iris and white-balance
 * handlers only write trace lines.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using System.Diagnostics;

using Components.UI.Controls;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Components.UI.VideoControls.PresetDock;

using System.Windows.Media;

namespace Components.UI.IsoMonitors
{
    /// <summary>
    /// Interaction logic for CompPresetPanel.xaml
    /// </summary>
    public partial class CompPresetPanel : UserControl
    {
        /// <summary>
        /// Stays null until a simulated-input column with SimInpData is assigned, so the drag and
        /// speed-combo handlers check it before use.
        /// </summary>
        private SwitcherViewModel _model;

        /// <summary>
        /// Captured from the sender in SpeedComboInitialized; Loaded and
        /// TransitionSpeedSlider_TimeChanged bind its Seconds to CompSpeed only when it is
        /// non-null.
        /// </summary>
        public SpeedComboControl TransitionSpeedSlider;

        /// <summary>
        /// Defaults to 1.0; every change of value runs OnCompSpeedChanged, which writes the new
        /// value back to SwitModel.
        /// </summary>
        public static readonly DependencyProperty CompSpeedProperty = DependencyProperty.Register("CompSpeed", typeof(double), typeof(CompPresetPanel),
                                                                                                  new PropertyMetadata(1.0, OnCompSpeedChanged));

        public double CompSpeed
        {
            get { return (double)GetValue(CompSpeedProperty); }
            set { SetValue(CompSpeedProperty, value); }
        }

        /// <summary>
        /// True while the pane mode is PresetLiveSet; refreshed on DataContext change and by
        /// SwitModel_SwitcherPaneModeChanged, with no change callback of its own.
        /// </summary>
        public static readonly DependencyProperty IsLiveSetModeProperty =
            DependencyProperty.Register("IsLiveSetMode", typeof(bool), typeof(CompPresetPanel), new PropertyMetadata(false));

        public bool IsLiveSetMode
        {
            get { return (bool) GetValue(IsLiveSetModeProperty); }
            set { SetValue(IsLiveSetModeProperty, value); }
        }

        public MemPresetDockModel MemPresetDockModels { get; private set; }

        public SwitcherViewModel SwitModel
        {
            get { return _model; }
            set
            {
                _model = value;
            }
        }

        public CompPresetPanel()
        {
            InitializeComponent();

            // Options start collapsed, and all model wiring waits for the DataContextChanged
            // handler below.
            Options_Expander.Visibility = Visibility.Collapsed;
            DataContextChanged += (c, e) =>
            {
                var column = DataContext as Column;
				// Any other DataContext, including null, leaves the previous SwitModel,
				// subscriptions and preset model in place.
				if ((column != null) && (column.Type == Switcher.Interfaces.Constants.ColumnType.SimulatedInput) && (column.SimInpData != null))
				{
					SwitModel = column.SimInpData.SwitModel;

                    // SwitModel is assigned first, so if this changes the value, the callback's
                    // SetCompSpeed call has a model to reach.
                    CompSpeed = SwitModel.TheSwitcherPaneData.CompSpeed.Value;

					// Removing before adding means a column with the same model, assigned again,
					// does not subscribe the handler twice.
					SwitModel.CompSpeedChanged -= SwitModel_CompSpeedChanged;
					SwitModel.CompSpeedChanged += SwitModel_CompSpeedChanged;

					IsLiveSetMode = (SwitModel.TheSwitcherPaneData.SwitcherPaneMode == Switcher.Interfaces.Constants.SwitcherConfigurationMode.PresetLiveSet);

					SwitModel.SwitcherPaneModeChanged -= SwitModel_SwitcherPaneModeChanged;
					SwitModel.SwitcherPaneModeChanged += SwitModel_SwitcherPaneModeChanged;

					PresetPanel.Model = SwitModel.CompMemPresetModel;

                    // The newly assigned preset model's thumbnails are refreshed, each with false
                    // as the argument.
                    PresetPanel.Model.MemPresets.ForEach(memPreset => memPreset.RefreshThumbnail(false));
				}
			};//DataContextChanged
			
			Loaded += CompPresetPanel_Loaded; 
        }

	    private void CompPresetPanel_Loaded(object sender, RoutedEventArgs e)
	    {
		    // One-way binding: Seconds follows CompSpeed, and user edits reach CompSpeed only
		    // through TransitionSpeedSlider_TimeChanged.
		    if (TransitionSpeedSlider != null)
                TransitionSpeedSlider.SetBinding(SpeedComboControl.SecondsProperty,
                    new Binding("CompSpeed") { Source = this, Mode = BindingMode.OneWay });
	    }

	    private void SwitModel_SwitcherPaneModeChanged(object sender, SimulatedInputNumChangedEventArgs e)
	    {
			IsLiveSetMode = (SwitModel.TheSwitcherPaneData.SwitcherPaneMode == Switcher.Interfaces.Constants.SwitcherConfigurationMode.PresetLiveSet);
	    }

	    private void SwitModel_CompSpeedChanged(object sender, EventArgs e)
	    {
			CompSpeed = SwitModel.TheSwitcherPaneData.CompSpeed.Value;
	    }


	    /// <summary>
	    /// Runs for value changes from either the model event or the speed combo, and sends the new
	    /// value through SwitModel.SetCompSpeed.
	    /// </summary>
	    private static void OnCompSpeedChanged(DependencyObject dependency, DependencyPropertyChangedEventArgs args)
        {
            if (dependency is CompPresetPanel)
            {
                var mv = dependency as CompPresetPanel;
                if (mv != null) mv.SwitModel.SetCompSpeed(mv.CompSpeed);
            }
        }

        private void SpeedComboInitialized(object sender, EventArgs e)
        {
            TransitionSpeedSlider = sender as SpeedComboControl;
        }

        /// <summary>
        /// Caps the combo at 30 seconds: with DisplayMultiplier 2 and Seconds 20 the product is 40,
        /// so Seconds is reset to 15 and the method returns without touching CompSpeed.
        /// </summary>
        private void TransitionSpeedSlider_TimeChanged(object sender, TimeDisplayChangedEventArgs e)
        {
            var c = sender as SpeedComboControl;
            if (c == null) return;
            // Enforce Max Speed of 30 sec
            if (c.Seconds * c.DisplayMultiplier > 30.0)
            {
                c.Seconds = 30.0 / c.DisplayMultiplier;
                return;
            }

            // Without a model, the combo value is not copied into CompSpeed.
            if (SwitModel == null) return;

            // Seconds is stored without applying DisplayMultiplier; the property callback then
            // forwards it to SwitModel.
            CompSpeed = c.Seconds; // ie Duration in Seconds
            
            // In WPF a local write to Seconds replaces a OneWay binding, so the binding to
            // CompSpeed is applied again here.
            if (TransitionSpeedSlider != null)
                TransitionSpeedSlider.SetBinding(SpeedComboControl.SecondsProperty,
                    new Binding("CompSpeed") { Source = this, Mode = BindingMode.OneWay });
        }

        private void Pan_Tilt_DragStarted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each drag step sends XValue and YValue as the third and fourth arguments, with 0 as the
        /// second.
        /// </summary>
        private void Pan_Tilt_Thumb_DragDelta(object sender, EventArgs e)
        {
            if (SwitModel != null)
                SwitModel.LiveSet_TBarSpeedChanged(null, new TBarSpeedChangedEventArgs(false, 0, PanTiltQuadSpinner.XValue, PanTiltQuadSpinner.YValue));
        }

        /// <summary>
        /// Releasing zeroes all three spinner axes and sends an all-zero event to the model.
        /// </summary>
        private void Pan_Tilt_Thumb_DragCompleted(object sender, EventArgs e)
        {
            PanTiltQuadSpinner.XValue = 0;
            PanTiltQuadSpinner.YValue = 0;
            PanTiltQuadSpinner.ZValue = 0;
            if (SwitModel != null)
                SwitModel.LiveSet_TBarSpeedChanged(null, new TBarSpeedChangedEventArgs(false, 0, 0, 0));
        }

        private void Zoom_Thumb_DragDelta(object sender, EventArgs e)
        {
            // The Y value is negated before sending, so a YValue of 0.5 goes out as -0.5 in the
            // second argument.
            if (SwitModel != null)
                SwitModel.LiveSet_TBarSpeedChanged(null, new TBarSpeedChangedEventArgs(false, -ZoomQuadSpinner.YValue, 0, 0));
        }

        private void Zoom_Thumb_DragCompleted(object sender, EventArgs e)
        {
             ZoomQuadSpinner.YValue = 0;
            if (SwitModel != null)
                SwitModel.LiveSet_TBarSpeedChanged(null, new TBarSpeedChangedEventArgs(false, 0, 0, 0));
        }

        private void Focus_DragStarted(object sender, EventArgs e)
        {
            // The focus, iris, white-balance and checkbox handlers only write a trace line; the
            // DragStarted ones skip it when there is no model.
            if (SwitModel == null) return;
            Trace.WriteLine("Focus_DragStarted");
        }

        private void Focus_Finished(object sender, EventArgs e)
        {
            Trace.WriteLine("Focus_Finished");
        }

        private void Focus_Thumb_DragDelta(object sender, EventArgs e)
        {
            Trace.WriteLine("Focus_Thumb_DragDelta");
        }

        private void Iris_DragStarted(object sender, EventArgs e)
        {
            if (SwitModel == null) return;
            Trace.WriteLine("Iris_DragStarted");
        }

        private void Iris_Finished(object sender, EventArgs e)
        {
            Trace.WriteLine("Iris_Finished");
        }

        private void Iris_Thumb_DragDelta(object sender, EventArgs e)
        {
            Trace.WriteLine("Iris_Thumb_DragDelta");
        }

        private void AWB_SelectionChanged(object sender, EventArgs e)
        {
            Trace.WriteLine("AWB_SelectionChanged");
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
			Trace.WriteLine("CheckBox_Checked");
        }

		void bAutoFocus_Checked(object sender, RoutedEventArgs e)
		{
			Trace.WriteLine("bAutoFocus_Checked");
		}

		void bAutoIris_Checked(object sender, RoutedEventArgs e)
		{
			Trace.WriteLine("AWBExecute");
		}

        #region AWB value

        private void AWBExecute(object sender, RoutedEventArgs e)
        {
			Trace.WriteLine("AWBExecute");
        }

        #endregion	

		#region Helpers
		/// <summary>
		/// Encodes the image into memory in formatTarget, decodes it back, and writes that decoded
		/// image to SaveTo as PNG whatever formatTarget was. If the target directory exists, any
		/// existing file is deleted first; otherwise the directory is created. Returns true once
		/// the bytes are written, and exceptions from encoding or file access propagate to the
		/// caller.
		/// </summary>
		private static bool ConvertImage(System.Drawing.Image imageOriginal, ImageFormat formatTarget, string SaveTo)
        {
            var conversionSuccessfull = false;

            System.Drawing.Image imgConverted = null;
            using (var msStream = new MemoryStream())
            {
                // Convert the image
                imageOriginal.Save(msStream, formatTarget);
                // Rewinds so FromStream reads from the start of the bytes just written.
                msStream.Position = 0;
                imgConverted = System.Drawing.Image.FromStream(msStream);

                if (imgConverted != null) 
                {
				    using (var whichImage = new MemoryStream())
				    {
					    if (Directory.Exists(Path.GetDirectoryName(SaveTo)))
					    {
						    File.Delete(SaveTo);
					    }
					    else
					    {
						    Directory.CreateDirectory(Path.GetDirectoryName(SaveTo));
					    }

					    using (var fileStream = new FileStream(SaveTo, FileMode.Create, FileAccess.ReadWrite))
					    {
						    imgConverted.Save(whichImage, ImageFormat.Png);
						    var BinaryImage = whichImage.ToArray();
						    fileStream.Write(BinaryImage, 0, BinaryImage.Length);
						    conversionSuccessfull = true;
						    return conversionSuccessfull;
					    }
				    }
                }
            }

            return conversionSuccessfull;
        }
        #endregion
    }
}
