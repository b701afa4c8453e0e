/*
 * Code-behind for a WPF control that edits a downstream-key overlay's position, scale and rotation
 * through QuadSpinner and TextSlider controls. The constructor attaches handlers to every
 * QuadSpinner and TextSlider inside the control. Slider changes are clamped or wrapped by
 * PositioningHelper and then sent to the matching spinner through QuadSpinner_ValueChanged, which
 * writes the values into the spinner with ApplySpinnerValues. Scale changes also recompute
 * PositioningAspectRatio, and each new ratio raises AspectRatioChanged. The bIgnoreMe and
 * bIgnoreUpdate flags are shared between these handlers and turn off some of their branches.
 */
using System;
using Components.UI.Controls;
using Components.UI.Ext;

namespace Components.UI.RemoteCapture
{
    /// <summary>
    /// Interaction logic for DSKPositioningControl.xaml
    /// </summary>
    public partial class DSKPositioningControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Dependency property for the view model, with a default of null.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DSKPositioningViewModelProperty =
              System.Windows.DependencyProperty.Register("DSKPositioningViewModel",
                                                         typeof(DSKPositioningViewModel),
                                                         typeof(DSKPositioningControl),
                                                         new System.Windows.UIPropertyMetadata(null));

        /// <summary>
        /// Raised from the PositioningAspectRatio setter, and only when the ratio actually changes.
        /// </summary>
        public event System.EventHandler AspectRatioChanged;
        
        #region Member Variables
        /// <summary>
        /// Backing field for PositioningAspectRatio; it starts at 1.0, and ResetScale sets it back
        /// to 1.0.
        /// </summary>
        private double dOverlay1AspectRatio = 1.0;
        private double dPreviousXValue = 0;
        private double dPreviousYValue = 0;
        private double dPreviousZValue = 0;
        private bool m_Loaded = false;
        /// <summary>
        /// Once this is set, QuadSpinner_ValueChanged returns at once and the ScaleX/ScaleY aspect
        /// branches of TextSlider_ValueChanged are skipped.
        /// </summary>
        private bool bIgnoreMe = false;
        private bool bIgnoreUpdate = false;
        /// <summary>
        /// True only while Reset_Click runs ResetScale and clears EnableCheckBox, so handlers
        /// triggered by those changes can see that a reset is in progress.
        /// </summary>
        public volatile bool bPositionResetPressed = false;
        #endregion

        #region Constructor
        public DSKPositioningControl()
        {
            // In the designer the control stays uninitialised and no handlers are attached.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                return;
            InitializeComponent();
            this.dPreviousXValue = 0;
            this.dPreviousYValue = 0;
            this.dPreviousZValue = 0;
            // Attaches one handler to each QuadSpinner and one to each TextSlider in the control,
            // so the handlers below must sort events by sender.
            ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<QuadSpinner>(this, quadSpinner => quadSpinner.ValueChanged += QuadSpinner_ValueChanged);
            ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<TextSlider>(this, textSlider => textSlider.ValueChanged += TextSlider_ValueChanged);
        }
        #endregion

        #region public properties
        public DSKPositioningViewModel DSKPositioningViewModel
        {
            get { return (DSKPositioningViewModel)GetValue(DSKPositioningViewModelProperty); }
            set { SetValue(DSKPositioningViewModelProperty, value); }
        }

        public double PositioningAspectRatio
        {
            get
            {
                return dOverlay1AspectRatio;
            }
            set
            {
                // Comparing for equality means that setting the same ratio again raises no event.
                if (dOverlay1AspectRatio == value)
                    return;

                dOverlay1AspectRatio = value;

                if (AspectRatioChanged != null)
                    AspectRatioChanged(this, new System.EventArgs());
            }
        }
        #endregion

        #region Events
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Do nothing while in design mode
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                return;

            // Later Loaded events, for example after the control is re-parented, find m_Loaded
            // already set and change nothing.
            if (m_Loaded)
                return;

            m_Loaded = true;            
        }

        private void OnDSKControlGridDataContextChanged(
            object sender,
            System.Windows.DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Controls.Grid grid = sender as System.Windows.Controls.Grid;

            if (grid == null)
                return;

            // Reads the grid's own DataContext, not the DSKPositioningViewModel dependency
            // property.
            DSKPositioningViewModel dskPositioningViewModel = grid.DataContext as DSKPositioningViewModel;

            if (dskPositioningViewModel == null)
                return;

            // The view model stores scale as a fraction and the sliders show percent, so a ScaleX
            // of 0.5 appears as 50.
            this.ScaleX.Value = dskPositioningViewModel.ScaleX * 100.0;
            this.ScaleY.Value = dskPositioningViewModel.ScaleY * 100.0;
        }
        #endregion

        #region Private Methods
        private void QuadSpinner_ValueChanged(object sender, QuadChangedEventArgs e)
        {
            if (bIgnoreMe)
                return;

            // A call that names the ScaleX or ScaleY slider is redirected to Scale_Spinner and
            // sets bIgnoreMe, which blocks every later call to this handler.
            if (sender == ScaleX || sender == ScaleY)
            {
                this.bIgnoreMe = true;
                sender = Scale_Spinner;
            }
            // Scale passes 0.0 for Z, so the scale spinner's Z value is always reset to zero.
            if (sender == Scale_Spinner)
                ApplySpinnerValues(Scale_Spinner, new QuadChangedEventArgs(e.X, e.Y, 0.0)); 
            else if (sender == Position_Spinner)
                ApplySpinnerValues(Position_Spinner, new QuadChangedEventArgs(e.X, e.Y, e.Z)); 
            else if (sender == Rotation_Spinner)
            {
                ApplySpinnerValues(Rotation_Spinner, new QuadChangedEventArgs(e.X, e.Y, e.Z));

                // Records the latest rotation Z value; nothing else in this control reads it.
                if (e.Z != dPreviousZValue)
                    dPreviousZValue = e.Z;
            }
        }

        /// <summary>
        /// Handles value changes of the position, scale and rotation text sliders.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextSlider_ValueChanged(object sender, TextSliderValueChangedEventArgs e)
        {
            // this protects the program from updating a quad spinner too many times.
            if (sender as QuadSpinner != null)
                return;

            bool rotationSpinnerLimited = false;
            // Rotation sliders are not clamped here, because they wrap around through
            // LimitRotationSpinner further down.
            if (!((TextSlider)sender).Name.Equals(RotX.Name) && !((TextSlider)sender).Name.Equals(RotY.Name) && !((TextSlider)sender).Name.Equals(RotZ.Name))
                rotationSpinnerLimited = PositioningHelper.LimitTextSlider((TextSlider)sender);
            
            // When clamping changed the value, for example a typed 600 against a maximum of 500
            // becoming 500, the handler stops here and the spinner is not updated.
            if (rotationSpinnerLimited)
                return;
            
            if (!this.bIgnoreUpdate)
            {
                // This branch runs whether or not the value was typed in.
                if (e.bValueSetFromKeyboardEntry || !e.bValueSetFromKeyboardEntry)
                {
                    // Grab the AspectRatio from the new scale values
                    if (((TextSlider)sender).Name.Equals("ScaleX"))
                        GrabAspectRatio(((TextSlider)sender).Value, ScaleY.Value);
                    // Opposite
                    else if (((TextSlider)sender).Name.Equals("ScaleY"))
                        GrabAspectRatio(ScaleX.Value, ((TextSlider)sender).Value);
                }
            }
            // x Position slider? update the quad spinner
            if (((TextSlider)sender).Name.Equals(PosX.Name))
            {
                // Position comes from the spinner and is clamped to the slider range divided by
                // 100; Z is always sent as 0.0.
                QuadSpinner_ValueChanged(this.Position_Spinner,
                     new QuadChangedEventArgs(PositioningHelper.GetXPosition(this),
                         PositioningHelper.GetYPosition(this), 0.0));
            }
            // y Position slider? udpate the quad spinner
            else if (((TextSlider)sender).Name.Equals(PosY.Name))
            {
                QuadSpinner_ValueChanged(this.Position_Spinner,
                        new QuadChangedEventArgs(PositioningHelper.GetXPosition(this),
                        PositioningHelper.GetYPosition(this), 0.0));
            }
            // x Scale text box? update the aspect ratio
            else if (((TextSlider)sender).Name.Equals(ScaleX.Name) && !this.bIgnoreMe)
            {
                // Runs after GrabAspectRatio and replaces its ratio: ScaleX 150 with a spinner Y
                // of 0.75 gives 1.5 / 0.75 = 2.0. Values outside 5 to 500 leave the ratio as it
                // is.
                if (e.TextSliderValue >= 5 && e.TextSliderValue <= 500)
                {
                    PositioningAspectRatio = Math.Abs(e.TextSliderValue / 100.0 / (this.Scale_Spinner.YValue));
                }
            }
            // y Scale text box? update the aspect ratio
            else if (((TextSlider)sender).Name.Equals(ScaleY.Name) && !this.bIgnoreMe)
            {
                if (e.TextSliderValue >= 5 && e.TextSliderValue <= 500)
                {
                    // ScaleY 50 with a spinner X of 1.0 gives 1.0 / 0.5 = 2.0; the result is taken
                    // as an absolute value.
                    PositioningAspectRatio = Math.Abs((this.Scale_Spinner.XValue / (e.TextSliderValue / 100.0)));
                }
            }
            // x Rotation? force an update on the rotation spinner
            else if (((TextSlider)sender).Name.Equals(RotX.Name))
            {
                // Wraps the spinner axis first, so the update below starts from a value inside the
                // range.
                PositioningHelper.LimitRotationSpinner(RotX, this.Rotation_Spinner);
                // The changed axis takes the value from the event and the other two are read from
                // their sliders.
                QuadSpinner_ValueChanged(this.Rotation_Spinner,
                    new QuadChangedEventArgs(e.TextSliderValue, RotY.Value, RotZ.Value));
            }
            // y Rotation? force an update on the rotation spinner
            else if (((TextSlider)sender).Name.Equals(RotY.Name))
            {
                PositioningHelper.LimitRotationSpinner(RotY, this.Rotation_Spinner);
                QuadSpinner_ValueChanged(this.Rotation_Spinner,
                    new QuadChangedEventArgs(RotX.Value, e.TextSliderValue, RotZ.Value));
            }
            // z Rotation? force an update on the rotation spinner
            else if (((TextSlider)sender).Name.Equals(RotZ.Name))
            {
                PositioningHelper.LimitRotationSpinner(RotZ, this.Rotation_Spinner);
                QuadSpinner_ValueChanged(this.Rotation_Spinner,
                    new QuadChangedEventArgs(RotX.Value, RotY.Value, e.TextSliderValue));
            }  
        }

        private void Reset_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The flag is set before ResetScale and the checkbox change and cleared after them.
            bPositionResetPressed = true;
            ResetScale();
            EnableCheckBox.IsChecked = false;
            bPositionResetPressed = false;
        }
        #endregion

        #region Helper Methods
        // if one is 0 then the aspect ratio resets to 100%, and the (0) will never be set
        private void GrabAspectRatio(double x, double y)
        {
            // the x axis is out of bounds and the yaxis is good
            // set it to max or min depending on its bounds and don't change y
            if ((x < ScaleX.Minimum || x > ScaleX.Maximum) && (y >= ScaleY.Minimum && y <= ScaleY.Maximum))
            {
                // With ScaleX.Minimum at 5, an x of 2 and a y of 100 set ScaleX to 5 and the
                // spinner X to its own minimum, which gives a ratio of 5 / 100 = 0.05.
                if (x < ScaleX.Minimum)
                {
                    ScaleX.Value = ScaleX.Minimum;
                    Scale_Spinner.XValue = Scale_Spinner.MinimumX;
                }
                else
                {
                    ScaleX.Value = ScaleX.Maximum;
                    Scale_Spinner.XValue = Scale_Spinner.MaximumX;
                }
                PositioningAspectRatio = ScaleX.Value / (double)y; 
            }
            // the yaxis is out of bounds and the x axis is good
            // set it to max or min depending on its bounds and don't change x
            else if ((y < ScaleY.Minimum || y > ScaleY.Maximum) && (x >= ScaleX.Minimum && x <= ScaleX.Maximum))
            {
                if (y < ScaleY.Minimum)
                {
                    ScaleY.Value = ScaleY.Minimum;
                    Scale_Spinner.YValue = Scale_Spinner.MinimumY;
                }
                else
                {
                    ScaleY.Value = ScaleY.Maximum;
                    Scale_Spinner.YValue = Scale_Spinner.MaximumY;
                }
                PositioningAspectRatio = ((double)x / ScaleY.Value);
            }
            // otherwise divide as you naturally should
            // if dividing by 0 reset to default
            else
            {
                // When both axes are out of range, the code also ends up in this branch and
                // divides the raw values. A y of 0 gives Infinity, or NaN when x is also 0.
                if (double.IsInfinity(x / y) || double.IsNaN(x / y))
                {
                    // BeginInvoke at Background priority queues the reset, so it runs after the
                    // current change handling returns instead of inside it.
                    Dispatcher.BeginInvoke(new System.Action(() => ResetScale()),
                                       System.Windows.Threading.DispatcherPriority.Background, null);
                }
                else
                {
                    PositioningAspectRatio = (double)x / (double)y; 
                }
            }
        }

        /// <summary>
        /// Sets the spinner to the values of e; its bindings carry them to the view model.
        /// </summary>
        private static void ApplySpinnerValues(QuadSpinner spinner, QuadChangedEventArgs e)
        {
            spinner.XValue = e.X;
            spinner.YValue = e.Y;
            spinner.ZValue = e.Z;
        }

        private void ResetScale()
        {
            // The ratio is reset before the sliders, so AspectRatioChanged fires before the scale
            // values revert.
            PositioningAspectRatio = 1.0;
            ScaleX.SetDefault();
            ScaleY.SetDefault();
            // Saves the spinner's scale after the defaults have been applied; nothing else in this
            // control reads these fields.
            dPreviousXValue = Scale_Spinner.XValue;
            dPreviousYValue = Scale_Spinner.YValue;
        }
        #endregion
    }
}
