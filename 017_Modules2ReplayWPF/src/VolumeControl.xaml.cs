/*
 * Code-behind for a volume strip that drives a two-channel VU meter and reports volume changes
 * made by the user. Level values passed to UpdateVU are mapped to fractions on a VUVisual, which
 * is located by name when the control loads, and UpdateRender asks that visual to draw. Slider and
 * mute handlers raise VolumeChanged for the owner. The bound IVolumeController's IsVolumeChanging
 * flag is used so that a drag reports once, at its end. Dependency properties let XAML set the
 * controller, the scale brushes and which parts are visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Components.UI.Controls;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Interaction logic for VolumeControl.xaml
    /// </summary>
    public partial class VolumeControl : UserControl
    {
        /// <summary>
        /// Null by default. With no controller, only slider value changes and mute clicks still
        /// raise VolumeChanged; the drag and double-click handlers return early.
        /// </summary>
        public static readonly DependencyProperty ControllerProperty =
            DependencyProperty.Register("Controller", typeof(IVolumeController), typeof(VolumeControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ScaleColorsProperty =
            DependencyProperty.Register("ScaleColors", typeof(ObservableCollection<Brush>), typeof(VolumeControl), new PropertyMetadata(null));

        /// <summary>
        /// All four visibility properties default to Visible, so every part shows unless XAML hides
        /// it.
        /// </summary>
        public static readonly DependencyProperty VuMeterVisibilityProperty =
            DependencyProperty.Register("VuMeterVisibility", typeof(Visibility), typeof(VolumeControl), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty SliderVisibilityProperty =
            DependencyProperty.Register("SliderVisibility", typeof(Visibility), typeof(VolumeControl), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty MuteVisibilityProperty =
            DependencyProperty.Register("MuteVisibility", typeof(Visibility), typeof(VolumeControl), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty TextVisibilityProperty =
            DependencyProperty.Register("TextVisibility", typeof(Visibility), typeof (VolumeControl), new PropertyMetadata(Visibility.Visible));


        /// <summary>
        /// Holds one timestamp per channel. ResizeChannels keeps it at exactly m_NumChannels
        /// entries, and UpdateVU stamps an entry even while the meter is hidden.
        /// </summary>
        List<DateTime> m_LastUpdates = new List<DateTime>();
        /// <summary>
        /// Null until OnLoaded finds the element named VuCover. Until then UpdateVU and
        /// UpdateRender draw nothing.
        /// </summary>
        VUVisual m_VuCover;
        const int m_NumChannels = 2;
        const int m_NumMaxChannels = 4;
        /// <summary>
        /// The controller volume captured when a drag starts, compared again when the drag ends.
        /// </summary>
        double m_ValueBeforeDrag = double.MinValue;
        public event RoutedEventHandler VolumeChanged;

        public VolumeControl ()
        {
            MixerVuNum = -1;
            MixerVuType = AudioMixer.MixerVuType.UnknownVuType;

            // The default scale brush list, set as a local value before the XAML is loaded. Its
            // first two entries are red.
            ScaleColors = new ObservableCollection<Brush> { Brushes.Red,
                                                            Brushes.Red,
                                                            (Brush) new BrushConverter().ConvertFrom("#FFFACB92"),
                                                            (Brush) new BrushConverter().ConvertFrom("#FFB3C9FC"),
                                                            (Brush) new BrushConverter().ConvertFrom("#FF3E79FF") };
            this.InitializeComponent();

            // Sizes m_LastUpdates to two entries so that UpdateVU can stamp channels 0 and 1.
            ResizeChannels();
        }

        public IVolumeController Controller
        {
            get { return (IVolumeController)GetValue(ControllerProperty); }
            set { SetValue(ControllerProperty, value); }
        }

        public ObservableCollection<Brush> ScaleColors
        {
            get { return (ObservableCollection<Brush>) GetValue(ScaleColorsProperty); }
            set { SetValue(ScaleColorsProperty, value); }
        }

        public Visibility VuMeterVisibility
        {
            get { return (Visibility) GetValue(VuMeterVisibilityProperty); }
            set { SetValue(VuMeterVisibilityProperty, value); }
        }

        public Visibility SliderVisibility
        {
            get { return (Visibility) GetValue(SliderVisibilityProperty); }
            set { SetValue(SliderVisibilityProperty, value); }
        }

        public Visibility MuteVisibility
        {
            get { return (Visibility) GetValue(MuteVisibilityProperty); }
            set { SetValue(MuteVisibilityProperty, value); }
        }

        public Visibility TextVisibility
        {
            get { return (Visibility) GetValue(TextVisibilityProperty); }
            set { SetValue(TextVisibilityProperty, value); }
        }

        public int MixerVuNum { get; set; }
        public AudioMixer.MixerVuType MixerVuType { get; set;  }

        public int NumChannels
        {
            get
            {
                return 2;
            }
        }

        public void UpdateVU (int index, double value)
        {
            // The timestamp is recorded before the visibility check, so a hidden control still
            // tracks when each channel was last fed.
            if (index < m_LastUpdates.Count)
            {
                m_LastUpdates[index] = DateTime.Now;
            }

            // Only channels 0 and 1 are drawn. Higher indices, and any call while the control is
            // invisible, return here.
            if (index >= m_NumChannels || !IsVisible)
            {
                return;
            }

            if (m_VuCover != null)
            {
                // At or below -59.8 the channel is set straight to 1.0, which is also what ResetVU
                // produces.
                if (value <= -59.8)
                {
                    m_VuCover.SetVu(index, 1.0);
                }
                else
                {
                    double adjustedValue = 0.0;

                    // these mappings are just rough approximations of the actual VU meter, accurate within a couple of pixels
                    if (value > 25.0)
                    {
                        // Every value above 20 saturates at 1.0, so SetVu receives 0.
                        adjustedValue = 1.0;
                    }
                    else if (value > 20.0)
                    {
                        adjustedValue = 1.0;
                    }
                    else if (value > -60.0)
                    {
                        // The mapping is linear between -60 and 20. For example, a value of -20
                        // gives (-20 + 60) / 80 = 0.5, and a value of 0 gives 60 / 80 = 0.75, so
                        // SetVu receives 0.25.
                        adjustedValue = (value - -60.0) / (20.0 - -60.0);
                    }
                    else if (value > -65.0)
                    {
                        adjustedValue = 0.0;
                    }
                    // SetVu receives the complement of the level fraction, so louder input gives a
                    // smaller number.
                    m_VuCover.SetVu(index, 1.0 - adjustedValue);
                }
            }
        }

        public void ResetVU()
        {
            for (int i = 0; i < m_NumChannels; i++)
            {
                // -59.8 takes the first branch of UpdateVU, which sets each drawn channel to 1.0
                // and refreshes its timestamp.
                this.UpdateVU(i, -59.8);
            }
        }

        public int UpdateRender()
        {
            // Returns 0 when no visual has been found yet. Otherwise it returns whatever
            // RenderRectangle reports.
            if (m_VuCover == null)
            {
                return 0;
            }

            return m_VuCover.RenderRectangle();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The lookup runs only once. Later Loaded events keep the visual already found.
            if (m_VuCover == null)
            {
                m_VuCover = this.FindName("VuCover") as VUVisual;

                if (m_VuCover != null)
                {
                    // Tells the visual to expect the same two channels that UpdateVU draws.
                    m_VuCover.NumChannels = m_NumChannels;
                }
            }
        }

        private void ResizeChannels()
        {
            if (m_LastUpdates.Count < m_NumChannels)
            {
                while (m_LastUpdates.Count < m_NumChannels)
                {
                    m_LastUpdates.Add(DateTime.Now);
                }
            }
            else if (m_NumChannels < m_LastUpdates.Count)
            {
                m_LastUpdates.RemoveRange(m_NumChannels, m_LastUpdates.Count - m_NumChannels);
            }
        }

        private void OnSliderDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.Controller == null)
            {
                return;
            }

            // Only a Shift+double-click resets the volume. A plain double-click is ignored.
            if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
            {
                return;
            }

            this.Controller.CurrentVolume = this.Controller.DefaultVolume;
        }

        private void OnSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // During a drag the controller's flag is set, so intermediate values raise nothing and
            // the end of the drag reports instead.
            if (this.Controller != null && this.Controller.IsVolumeChanging)
            {
                return;
            }

            if (VolumeChanged != null)
                VolumeChanged(this, e);
        }


        private void OnSliderDraggingStarted(object sender, DragStartedEventArgs e)
        {
            if (this.Controller == null)
            {
                return;
            }

            // While this flag is set, OnSliderValueChanged stays silent. OnSliderDraggingCompleted
            // clears it.
            this.Controller.IsVolumeChanging = true;
            this.m_ValueBeforeDrag = this.Controller.CurrentVolume;
        }

        private void OnSliderDraggingCompleted(object sender, DragCompletedEventArgs e)
        {
            if (this.Controller == null)
            {
                return;
            }

            this.Controller.IsVolumeChanging = false;

            // A drag that ends at its starting volume raises no event. For example, going from 0.5
            // to 0.5 is silent, while going from 0.5 to 0.7 raises one event.
            if (this.m_ValueBeforeDrag != this.Controller.CurrentVolume)
            {
                if (VolumeChanged != null)
                    VolumeChanged(this, e);
            }
        }

        private void OnMuteClicked(object sender, RoutedEventArgs e)
        {
            // Mute raises VolumeChanged unconditionally, passing the click's routed event args.
            if (VolumeChanged != null)
                VolumeChanged(this, e);
        }
    }
}
