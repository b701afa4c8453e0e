/*
 * Two-channel level meter that turns channel levels into a covered fraction of a VUVisual named
 * "VuCover". Setting Ch0–Ch3 runs OnVuLevelChanged, which passes the value through
 * AudioMixer.ToDecibels, maps it onto a -60 to +20 dB scale in UpdateVU, hands the cover fraction
 * to the visual, and then asks it to render. The cover and the per-channel borders VU_1 and VU_2
 * are looked up in OnLoaded, so level changes before then have no visible effect. Ch2 and Ch3 are
 * accepted but are never drawn. IsGrayscale swaps the two scale brushes between the normal and the
 * disabled theme resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Collections.ObjectModel;
using Framework.UI.Video;
using Components.UI.Controls;

namespace Modules2.Replay.WPF {
    public partial class VUMeterControl : UserControl {
        /// <summary>
        /// Kept after the first lookup that finds it; while it is null, UpdateVU and UpdateRender
        /// return without drawing.
        /// </summary>
        private VUVisual m_VuCover;
        /// <summary>
        /// Limits drawing and timestamp tracking to channels 0 and 1, even though four level
        /// properties exist.
        /// </summary>
        private const int m_NumChannels = 2;
        private const int m_NumMaxChannels = 4;
        /// <summary>
        /// Holds one timestamp per drawn channel, refreshed each time that channel's level is
        /// applied; ResizeChannels sizes it to NumChannels.
        /// </summary>
        private List<DateTime> m_LastUpdates = new List<DateTime>();
        private Border[] m_VUs = new Border[m_NumChannels];
        public VUMeterControl() {
            // Two default brushes fill the list first, so the themed resources below can overwrite
            // items by index; FindResource throws if a key is missing.
            ScaleColors = new ObservableCollection<Brush> { Brushes.Red, (Brush)new BrushConverter().ConvertFrom("#FFFACB92") };
            if(ScaleColors != null && ScaleColors.Count >= m_NumChannels) {
                ScaleColors[0] = (Brush)FindResource("AudiomixerFaderVuTopBrush");
                ScaleColors[1] = (Brush)FindResource("AudiomixerFaderVuBottomBrush");
            }
            this.InitializeComponent();
            // In the designer the method returns early, which leaves the timestamp list empty.
            if(DesignerProperties.GetIsInDesignMode(this)) {
                return;
            }
            ResizeChannels(); 
        }

        public static readonly DependencyProperty ScaleColorsProperty =
            DependencyProperty.Register("ScaleColors", typeof(ObservableCollection<Brush>), typeof(VUMeterControl), new PropertyMetadata(null));

        /// <summary>
        /// Levels start at -60, which falls in the fully covered range. Each change goes through
        /// OnVuLevelChanged.
        /// </summary>
        public static readonly DependencyProperty Ch0Property =
            DependencyProperty.Register("Ch0", typeof(double), typeof(VUMeterControl), new UIPropertyMetadata(-60.0, new PropertyChangedCallback(OnVuLevelChanged)));

        public static readonly DependencyProperty Ch1Property =
            DependencyProperty.Register("Ch1", typeof(double), typeof(VUMeterControl), new UIPropertyMetadata(-60.0, new PropertyChangedCallback(OnVuLevelChanged)));

        public static readonly DependencyProperty Ch2Property =
            DependencyProperty.Register("Ch2", typeof(double), typeof(VUMeterControl), new UIPropertyMetadata(-60.0, new PropertyChangedCallback(OnVuLevelChanged)));

        public static readonly DependencyProperty Ch3Property =
            DependencyProperty.Register("Ch3", typeof(double), typeof(VUMeterControl), new UIPropertyMetadata(-60.0, new PropertyChangedCallback(OnVuLevelChanged)));

        public static readonly DependencyProperty IsGrayscaleProperty =
            DependencyProperty.Register("IsGrayscale", typeof(bool), typeof(VUMeterControl), new UIPropertyMetadata(false, OnIsGrayscaleChanged));

        public double Ch0 {
            get { return (double)GetValue(Ch0Property); }
            set { SetValue(Ch0Property, value); }
        }

        public double Ch1 {
            get { return (double)GetValue(Ch1Property); }
            set { SetValue(Ch1Property, value); }
        }

        public double Ch2 {
            get { return (double)GetValue(Ch2Property); }
            set { SetValue(Ch2Property, value); }
        }

        public double Ch3 {
            get { return (double)GetValue(Ch3Property); }
            set { SetValue(Ch3Property, value); }
        }

        public ObservableCollection<Brush> ScaleColors {
            get { return (ObservableCollection<Brush>)GetValue(ScaleColorsProperty); }
            set { SetValue(ScaleColorsProperty, value); }
        }

        public bool IsGrayscale {
            get { return (bool)GetValue(IsGrayscaleProperty); }
            set { SetValue(IsGrayscaleProperty, value); }
        }

        public int NumChannels {
            get { return m_NumChannels; }
        }

        /// <summary>
        /// After the elements are found, the control subscribes to visibility changes, because
        /// UpdateVU ignores updates while the control is hidden.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e) {
            if(DesignerProperties.GetIsInDesignMode(this)) {
                return;
            }
            HandleSizeChange();
            IsVisibleChanged += new DependencyPropertyChangedEventHandler(VuMeterCtrlIsVisibleChanged);
        }

        private void HandleSizeChange() {
            // Element names are 1-based, so channel 0 uses "VU_1".
            for(int i = 0; i < m_VUs.Length; i++) {
                var name = "VU_" + (i + 1).ToString();
                m_VUs[i] = this.FindName(name) as Border;
            }
            if(m_VuCover == null) {
                m_VuCover = this.FindName("VuCover") as VUVisual;
                if(m_VuCover != null) {
                    m_VuCover.NumChannels = m_NumChannels;
                }
            }
            // Applies the current levels now that the elements exist; unlike OnVuLevelChanged,
            // this path does not call UpdateRender.
            HandleVUValueChanged(Ch0Property);
            HandleVUValueChanged(Ch1Property);
        }

        void VuMeterCtrlIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if(IsVisible) {
                // Redraws the stored levels that were skipped while the control was hidden.
                HandleVUValueChanged(Ch0Property);
                HandleVUValueChanged(Ch1Property);
            }
        }

        /// <summary>
        /// Replaces items 0 and 1 of ScaleColors in place, so the list must hold at least two
        /// brushes.
        /// </summary>
        private static void OnIsGrayscaleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            VUMeterControl control = o as VUMeterControl;
            if(control == null) {
                return;
            }

            if(control.IsGrayscale) {
                control.ScaleColors[0] = (Brush)control.FindResource("AudiomixerFaderVuTopBrushDisabled");
                control.ScaleColors[1] = (Brush)control.FindResource("AudiomixerFaderVuBottomBrushDisabled");
            }
            else {
                control.ScaleColors[0] = (Brush)control.FindResource("AudiomixerFaderVuTopBrush");
                control.ScaleColors[1] = (Brush)control.FindResource("AudiomixerFaderVuBottomBrush");
            }
        }

        private static void OnVuLevelChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            VUMeterControl control = o as VUMeterControl;
            if(control != null) {
                // e.Property tells which channel changed. A render follows every single level
                // change.
                control.HandleVUValueChanged(e.Property);
                control.UpdateRender();
            }
        }

        private void HandleVUValueChanged(DependencyProperty dp) {
            int chNo = -1;
            if(dp == Ch0Property) {
                chNo = 0;
            }
            else if(dp == Ch1Property) {
                chNo = 1;
            }
            else if(dp == Ch2Property) {
                chNo = 2;
            }
            else if(dp == Ch3Property) {
                chNo = 3;
            }
            else {
                return;
            }
            // The stored level is converted by AudioMixer.ToDecibels before it is mapped onto the
            // meter scale.
            double value = AudioMixer.ToDecibels((double)GetValue(dp));
            UpdateVU(chNo, value);
        }

        /// <summary>
        /// There is no bounds check here; UpdateVU only calls this for indices below NumChannels.
        /// </summary>
        private Border GetVuAtChannel(int channelNum) {
            if(m_VUs == null) {
                return null;
            }
            return m_VUs[channelNum];
        }
        
        private void UpdateVU(int index, double value) {
            // The timestamp is recorded before the visibility checks, so hidden updates still
            // count as updates; Ch2 and Ch3 are never stamped.
            if(index < m_LastUpdates.Count) {
                m_LastUpdates[index] = DateTime.Now;
            }

            // Channels 2 and 3 stop here, as does any update made before the cover is found or
            // while the control is hidden.
            if(index >= NumChannels || m_VuCover == null || !IsVisible) {
                return;
            }

            Border border = GetVuAtChannel(index);
            // A border narrower than 0.1 has not been laid out yet, so nothing is drawn.
            if(border == null || border.ActualWidth < 0.1) {
                return;
            }

            // SetVu receives the covered fraction: 1.0 hides the whole bar at or near the floor.
            if(value <= -59.8) {
                m_VuCover.SetVu(index, 1.0);
                return;
            }

            double percentage = 0;

            // At 20 dB and above the bar is full; for example 20 dB gives (20+60)/80 = 1.0.
            if(value > 25.0) {
                percentage = 1.0;            
            }
            else if(value > 20.0) {
                percentage = 1.0;
            }
            else if(value > -60.0) {
                // Linear over 80 dB; for example -20 dB gives (−20+60)/80 = 0.5, so the cover is
                // 0.5.
                percentage = (value - (-60.0)) / 80.0; 
            }
            else if(value > -65.0) {
                percentage = 0;
            }

            m_VuCover.SetVu(index, 1.0 - percentage);
        }

        /// <summary>
        /// Returns RenderRectangle's result, or 0 when there is no cover to render.
        /// </summary>
        private int UpdateRender() {
            if(m_VuCover == null) {
                return 0;
            }
            return m_VuCover.RenderRectangle();
        }

        private void ResetVU() {
            for(int i = 0; i < NumChannels; i++) {
                // -59.8 hits the floor branch in UpdateVU, so each drawn channel is fully covered.
                UpdateVU(i, -59.8);
            }
        }

        /// <summary>
        /// Pads the list with the current time, or trims it, until it holds exactly NumChannels
        /// entries.
        /// </summary>
        private void ResizeChannels() {
            int count = m_LastUpdates.Count;
            if(count < NumChannels) {
                while(m_LastUpdates.Count < NumChannels) {
                    m_LastUpdates.Add(DateTime.Now);
                }
            }
            else {
                if(NumChannels < count) {
                    m_LastUpdates.RemoveRange(NumChannels, count - NumChannels);
                }
            }
        }
    }
}
