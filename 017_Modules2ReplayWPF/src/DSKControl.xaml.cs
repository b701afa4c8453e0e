/*
 * A user control whose child controls are bound two-way to a DSKViewModel, which is created on the
 * first Loaded event that finds the application model. OnLoaded builds the view model from the
 * model's overlays and the OutputIndex property. InitBindings then wires the speed presets,
 * checkboxes, position and scale spinners, crop sliders and reset commands, and the view model is
 * asked to refresh against the model. A separate handler closes the nearest enclosing Popup of the
 * element that raised it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Framework.UI.Converters;
using Components.UI.IsoMonitors;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Interaction logic for DSKControl.xaml
    /// </summary>
    public partial class DSKControl : UserControl
    {
        /// <summary>
        /// OutputIndex defaults to 0 and is read only when the view model is created, so changing
        /// it after that point does not move the control to another output.
        /// </summary>
        public static readonly DependencyProperty OutputIndexProperty = DependencyProperty.Register("OutputIndex", typeof(int), typeof(DSKControl), new PropertyMetadata(0));
        /// <summary>
        /// DSKLabel defaults to the text "DSK".
        /// </summary>
        public static readonly DependencyProperty DSKLabelProperty = DependencyProperty.Register("DSKLabel", typeof(string), typeof(DSKControl), new PropertyMetadata("DSK"));
        
        /// <summary>
        /// Stays null until OnLoaded succeeds, so ViewModel returns null before the control has
        /// loaded.
        /// </summary>
        private DSKViewModel m_ViewModel;

        public DSKControl()
        {
            InitializeComponent();


        }

        public DSKViewModel ViewModel
        {
            get
            {
                return m_ViewModel;
            }
        }

        private double m_aspect_ratio = 1.0;
        public double AspectRatio
        {
            get { return m_aspect_ratio;}
            set 
            { 
                // AspectRatio only stores the value; the equality check skips a redundant
                // assignment.
                if(m_aspect_ratio == value)
                    return;

                m_aspect_ratio = value;
                
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The null guard makes setup run once. If the App or its Model is missing at load
            // time, nothing is built and a later Loaded event tries again.
            if(m_ViewModel == null)
            {
                var app = System.Windows.Application.Current as App;
                if (app != null && app.Model != null)
                {
                    m_ViewModel = new DSKViewModel(app.Model.GetOverlays(), this.OutputIndex);
                }
                
               // Bindings and the refresh are skipped when no view model could be created, leaving
               // the controls unbound.
               if(m_ViewModel != null)
               {
                   this.InitBindings();
                   m_ViewModel.RefreshBindingsToModel();
               }
            }
        }

        private void Positioning_Close(object sender, EventArgs e)
        {
            // Walks up from the sender through parents or templated parents to a Popup and closes
            // it. The sender must be a FrameworkElement or the cast throws.
            Components.UI.Controls.ControlsHelper.FindSpecificParentOrTemplatedParentAndDoAction<Popup>((FrameworkElement)sender, pop =>
                pop.IsOpen = false);
        }

        #region DPs

        public int OutputIndex
        {
            get
            {
                return (int)GetValue(OutputIndexProperty);
            }
            set
            {
                SetValue(OutputIndexProperty, value);
            }
        }

        public string DSKLabel
        {
            get
            {
                return (string)GetValue(DSKLabelProperty);
            }
            set
            {
                SetValue(DSKLabelProperty, value);
            }
        }
        #endregion //DPs

        private void InitBindings()
        {
            // The speed presets are copied once as plain values rather than bound, so later
            // changes to the view model's FX speeds do not reach the slider.
            TransitionSpeedSlider.SlowSpeed = m_ViewModel.SlowFXSpeed;
            TransitionSpeedSlider.MediumSpeed = m_ViewModel.MediumFXSpeed;
            TransitionSpeedSlider.FastSpeed = m_ViewModel.FastFXSpeed;

            this.InitBinding(this.TransitionSpeedSlider, Components.UI.VideoControls.SpeedComboControl.SecondsProperty, "LengthMultiplier");
            this.InitBinding(this.TransitionSpeedSlider, Components.UI.VideoControls.SpeedComboControl.DisplayMultiplierProperty, "DefaultLength");
            this.InitBinding(this.Fade_CheckBox, CheckBox.IsCheckedProperty, "IsFadeOn");
            this.InitBinding(this.Positioner_CheckBox, CheckBox.IsCheckedProperty, "EnablePositioning");
            this.InitBinding(this.Edges_CheckBox, CheckBox.IsCheckedProperty, "EnableCrop");
            
            this.InitBinding(this.Position_Spinner, Components.UI.Controls.QuadSpinner.XValueProperty, "OffsetX");
            this.InitBinding(this.Position_Spinner, Components.UI.Controls.QuadSpinner.YValueProperty, "OffsetY");

            this.InitBinding(this.Scale_Spinner, Components.UI.Controls.QuadSpinner.XValueProperty, "ScaleX");
            this.InitBinding(this.Scale_Spinner, Components.UI.Controls.QuadSpinner.YValueProperty, "ScaleY");

            InitCropBindings(this.CropLeft, Components.UI.Controls.TextSlider.ValueProperty, "CropLeft");
            InitCropBindings(this.CropRight, Components.UI.Controls.TextSlider.ValueProperty, "CropRight");
            InitCropBindings(this.CropTop, Components.UI.Controls.TextSlider.ValueProperty, "CropTop");
            InitCropBindings(this.CropBottom, Components.UI.Controls.TextSlider.ValueProperty, "CropBottom");

            //Init the reset position and reset crop buttons
            this.Reset_Posn_Btn.Command = m_ViewModel.ResetPosCmd;
            this.Reset_Crop_Btn.Command = m_ViewModel.ResetCropCmd;
        }

        private void InitBinding(FrameworkElement control, DependencyProperty property, string path)
        {
            // Every plain binding is two-way with the view model as its explicit source, so it
            // does not depend on the DataContext.
            Binding binding = new Binding(path);
            binding.Mode = BindingMode.TwoWay;
            binding.Source = m_ViewModel;
            control.SetBinding(property, binding);
        }

        private void InitCropBindings(FrameworkElement control, DependencyProperty property, string path)
        {
            Binding binding = new Binding(path);
            binding.Mode = BindingMode.TwoWay;
            binding.Source = m_ViewModel;
            // Unlike InitBinding, crop values are pushed to the view model on every change and
            // pass through FloatToPercentageConverter in both directions.
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Converter = new FloatToPercentageConverter();
            control.SetBinding(property, binding);
        }

        private void OnScaleSpinnerPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
